using System;
using System.
Xml.Serialization;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Path convert settings for program group.
    /// 编程组的数据集合。
    /// </summary>
    /// 
    [Serializable()]
    public class PathConvertSettings
    {
        /// <summary>
        /// Public fields so that XML serialization includes them; _childs does the same for nested
        /// settings.
        /// </summary>
        public TargetConfigSetting _targetConfigSettings = null;

        public StationSetting _robotConfigSettings = null;

        /// <summary>
        /// [AllowNull]
        /// </summary>
        [NonSerialized]
        private RsToolData _toolData = null;
        /// <summary>
        /// Gets or sets the tool of robot.
        /// </summary>
        [XmlIgnore]
        public RsToolData ToolData
        {
            get
            {
                // Reads the current task on every get while no tool is set, so the result follows
                // the station.
                if (_toolData != null)
                    return _toolData;
                else
                    return StationEntity.GetCurrentTask().ActiveTool;
            }
            set { _toolData = value; }
        }

        public List<PathConvertSettings> _childs = new List<PathConvertSettings>();

        /// <summary>
        /// Initializes a new instance of the PathConvertSettings class.
        /// </summary>
        /// <param name="targetConfigSettings">Target configuration setting.</param>
        /// <param name="robotConfigSettings">Robot station setting.</param>
        /// <param name="tool">Tool</param>
        public PathConvertSettings(TargetConfigSetting targetConfigSettings, StationSetting robotConfigSettings, RsToolData tool)
        {
            _targetConfigSettings = targetConfigSettings;
            _robotConfigSettings = robotConfigSettings;
            _toolData = tool;
        }

        /// <summary>
        /// Needed by XmlSerializer; gives empty settings with no tool.
        /// </summary>
        public PathConvertSettings()
        {
            _targetConfigSettings = new TargetConfigSetting();
            _robotConfigSettings = new StationSetting();
        }
    }
}

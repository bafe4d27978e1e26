/*
 * Serializable settings for tool roll interpolation, defaulting to Z-axis rotation by 180.
 */
using System;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable()]
    public class ToolRollSetting
    {
        /// <summary>
        /// Skipped by both binary and XML serialization, so only FirstMatInfo survives a round
        /// trip.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        public Matrix4 FirstMatInWobj0;

        public string FirstMatInfo;

        public ToolRollInterpolationType Type = ToolRollInterpolationType.Z_AXIS_ROTATION;
        public bool NoZRotation = false;
        public double AngleZ = 180;

        public ToolRollSetting()
        {
        }

        public ToolRollSetting(ToolRollSetting oldConfig)
        {
            Type = oldConfig.Type;
            NoZRotation = oldConfig.NoZRotation;
            AngleZ = oldConfig.AngleZ;
            FirstMatInWobj0 = oldConfig.FirstMatInWobj0;
            FirstMatInfo = oldConfig.FirstMatInfo;
        }

        public ToolRollSetting Clone()
        {
            return new ToolRollSetting(this);
        }

        /// <summary>
        /// Equality ignores FirstMatInWobj0 and compares FirstMatInfo instead. object.Equals on the
        /// boxed doubles matches == except that two NaN values count as equal. A null argument
        /// throws.
        /// </summary>
        public bool Equals(ToolRollSetting setting)
        {
            return (Type == setting.Type) &&
                NoZRotation == setting.NoZRotation &&
                object.Equals(AngleZ, setting.AngleZ) &&
                (FirstMatInfo == setting.FirstMatInfo);
        }
    }
}

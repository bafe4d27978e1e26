/*
 * Holds machining preferences in serializable public fields and properties. Several getters fill
 * in a default the first time they find their backing value null, empty or zero. SpeedList joins a
 * fixed set of system speeds with the custom speed list, and FindSpeedInfoByName searches that
 * joined list. GetSelectedColumns seeds the navigation tree columns from kSelectedItems in the
 * same lazy way. RotaryTableSpeed is a small record pairing a circle name and a radius with a
 * speed.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.Machining;
using System;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [Serializable]
    public class MachiningPreferences
    {
        public MachiningPreferences()
        {
        }

        public bool IsApplyRotaryTableSpeed
        {
            get
            {
                return _isApplyRotaryTableSpeed;
            }
            set
            {
                _isApplyRotaryTableSpeed = value;
            }
        }

        /// <summary>
        /// Public, so XML serialization stores the custom speeds through this field; the
        /// CustomSpeedList property wrapping it is marked XmlIgnore.
        /// </summary>
        public List<Speedinfo> _customSpeedList;
        public bool ExtendProjectCurve = true;
        public bool AutoGenerateGeom = false;
        public bool AutoZoomToPath = false;
        public PathPreviewType PathPreviewType = PathPreviewType.Robot_Paths;
        public bool PathPreviewShowFrame = false;
        public bool PathPreviewShowPath = true;
        public bool InterpolateCircleAsLinear = false;
        public const string kPrefixCustom = "vNC_UDSPEED";
        public double ZoomRadius = 0.5;


        /// <summary>
        /// Built anew on every get: the eleven system speeds v5 to v200 in this order, then the
        /// custom entries. Adding to or removing from the returned list does not change the
        /// preferences.
        /// </summary>
        [XmlIgnore]
        public List<Speedinfo> SpeedList
        {
            get
            {
                List<Speedinfo> speedInfoList = new List<Speedinfo>();
                string[] systemSpeedDatas = new string[] { "v5", "v10", "v20", "v30", "v40", "v50", "v60", "v80", "v100", "v150", "v200" };

                foreach (string name in systemSpeedDatas)
                    speedInfoList.Add(Speedinfo.CreateSystemSpeedInfo(name));

                // Goes through the CustomSpeedList getter, so an unset custom list is seeded with
                // its defaults here.
                speedInfoList.AddRange(CustomSpeedList);

                return speedInfoList;
            }
        }

        [XmlIgnore]
        public List<Speedinfo> CustomSpeedList
        {
            get
            {
                // A null or empty list is replaced by six default entries, so assigning an empty
                // list does not last: the next get seeds it again.
                if (_customSpeedList == null || _customSpeedList.Count == 0)
                {
                    _customSpeedList = new List<Speedinfo>();
                    _customSpeedList.Add(new Speedinfo("vNC_UDSPEED0", 50, 100));
                    _customSpeedList.Add(new Speedinfo("vNC_UDSPEED1", 100, 200));
                    _customSpeedList.Add(new Speedinfo("vNC_UDSPEED2", 200, 400));
                    _customSpeedList.Add(new Speedinfo("vNC_UDSPEED3", 400, 400));
                    _customSpeedList.Add(new Speedinfo("vNC_UDSPEED4", 800, 400));
                    _customSpeedList.Add(new Speedinfo("vNC_UDSPEED5", 800, 400));
                }

                return _customSpeedList;
            }
            set
            {
                _customSpeedList = value;
            }
        }

        private Speedinfo _motionSpeed;
        public Speedinfo MotionSpeed
        {
            get
            {
                // A null speed reads back as the system speed v100 and is then kept.
                if (_motionSpeed == null)
                    _motionSpeed = Speedinfo.CreateSystemSpeedInfo("v100");

                return _motionSpeed;
            }
            set
            {
                _motionSpeed = value;
            }
        }

        private Speedinfo _nonProcessMotionSpeed;
        public Speedinfo NonProcessMotionSpeed
        {
            get
            {
                // A null speed reads back as the system speed v200 and is then kept.
                if (_nonProcessMotionSpeed == null)
                    _nonProcessMotionSpeed = Speedinfo.CreateSystemSpeedInfo("v200");

                return _nonProcessMotionSpeed;
            }
            set
            {
                _nonProcessMotionSpeed = value;
            }
        }

        private double _simTolerance;
        public double SimTolerance
        {
            get
            {
                // Zero counts as unset, so setting 0 reads back as 0.001; other values, negative
                // ones included, are returned unchanged.
                if (_simTolerance == 0) _simTolerance = 0.001;
                return _simTolerance;
            }
            set
            {
                _simTolerance = value;
            }
        }


        public Speedinfo FindSpeedInfoByName(string name)
        {
            // Returns the first entry whose name matches exactly, or null if none does. System
            // speeds come first in SpeedList, so a custom entry with a system name such as "v100"
            // is never returned.
            return SpeedList.Find(item => item.Name == name);
        }

        private bool _isApplyRotaryTableSpeed;

        private bool _largeJointChangePositionUnreachability;
        public bool ConsiderLargeJointChangeAsUnreachability
        {
            get { return _largeJointChangePositionUnreachability; }
            set { _largeJointChangePositionUnreachability = value; }
        }

        /// <summary>
        /// Both arrays hold the same four column names. Being static, they are shared by every
        /// instance and are not part of a serialized preferences object.
        /// </summary>
        public static readonly string[] kAvailableItems = new string[] { "Object", "Reachability", "Target Number", "ID" };
        public static readonly string[] kSelectedItems = new string[] { "Object", "Reachability", "Target Number", "ID" };

        private List<string> _naviTreeSelectedColumns;

        public List<string> NaviTreeSelectedColumns
        {
            get { return _naviTreeSelectedColumns; }
            set { _naviTreeSelectedColumns = value; }
        }

        #region Safe planes

        private double _safePlaneDefaultHeight;
        public double SafePlaneDefaultHeight
        {
            get { return _safePlaneDefaultHeight; }
            set { _safePlaneDefaultHeight = value; }
        }

        private double _safePlaneDefaultLengthOfMoveL;
        public double SafePlaneDefaultLengthOfMoveL
        {
            get { return _safePlaneDefaultLengthOfMoveL; }
            set { _safePlaneDefaultLengthOfMoveL = value; }
        }

        private double _safePathInterpolationDistance;
        public double SafePathInterpolationDistance
        {
            get { return _safePathInterpolationDistance; }
            set { _safePathInterpolationDistance = value; }
        }

        public List<string> GetSelectedColumns()
        {
            // A null or empty selection is replaced by a new list filled from kSelectedItems. The
            // list receives copies of the entries, so later edits to it do not change the static
            // array.
            if (NaviTreeSelectedColumns == null || NaviTreeSelectedColumns.Count == 0)
            {
                NaviTreeSelectedColumns = new List<string>();
                NaviTreeSelectedColumns.AddRange(kSelectedItems);
            }
            return NaviTreeSelectedColumns;
        }

        #endregion

        private List<NameComponent> _instructionNameComponents;
        public List<NameComponent> InstructionNameComponents
        {
            get { return _instructionNameComponents; }
            set { _instructionNameComponents = value; }
        }
    }

    [Serializable]
    public class RotaryTableSpeed
    {
        public string Circle;
        public int Radius;
        public Speedinfo SpeedInfo;

        /// <summary>
        /// Stores each argument as given, with no checks.
        /// </summary>
        public RotaryTableSpeed(string circle, int radius, Speedinfo speedInfo)
        {
            Circle = circle;
            Radius = radius;
            SpeedInfo = speedInfo;
        }
    }
}

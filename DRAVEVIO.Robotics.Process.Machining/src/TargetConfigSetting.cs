/*
 * Holds per-target external-axis settings: six angles, six flags and six interpolation-setting
 * slots, along with the robot configuration, tool-roll settings and the Inherit flag. UpdateExAxis
 * rebuilds the slots from a unit array laid out by StationSetting's slot constants. Slot
 * kRotaryTable gets a PositionerInterpolationSetting, and each track joint gets a
 * TrackInterpolationSetting from slot kTrack up. CopyFrom and Clone copy by calling Clone on the
 * configuration, the tool-roll settings and each interpolation setting.
 */
using System;
using System.Xml.Serialization;

using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class TargetConfigSetting
    {
        private const int kExternalAxisCount = 6;

        private double[] _ExAngles = new double[kExternalAxisCount];
        private bool[] _ExFlags = new bool[kExternalAxisCount];
        private ExtAxisInterplationSetting[] _exAxisSetting;

        /// <summary>
        /// whether inherit last target
        /// </summary>
        public bool Inherit = false;
        private RobotConfig _RobotConfig = null;
        private ToolRollSetting _AxisSettings = null;

        /// <summary>
        /// The getter returns the internal array itself, so callers can change single angles in
        /// place, as UpdateExAxis does. The setter copies the first six values into that array, so
        /// the value must have at least six elements; ExFlags behaves the same way.
        /// </summary>
        public double[] ExAngle
        {
            get
            {
                return _ExAngles;
            }
            set
            {
                for (int i = 0; i < kExternalAxisCount; i++)
                {
                    _ExAngles[i] = value[i];
                }
            }
        }
        public bool[] ExFlags
        {
            get
            {
                return _ExFlags;
            }
            set
            {
                for (int i = 0; i < kExternalAxisCount; i++)
                {
                    _ExFlags[i] = value[i];
                }
            }
        }

        /// <summary>
        /// All six interpolation slots start empty, while angles and flags start at zero and false
        /// from their field initializers.
        /// </summary>
        public TargetConfigSetting()
        {
            //add ext axis settings
            _exAxisSetting = new ExtAxisInterplationSetting[kExternalAxisCount];
            for (int i = 0; i < _exAxisSetting.Length; i++)
                _exAxisSetting[i] = null;
        }

        /// <summary>
        /// The field initializers run before CopyFrom, so the angle and flag arrays already exist
        /// for it to fill.
        /// </summary>
        public TargetConfigSetting(TargetConfigSetting setting)
        {
            CopyFrom(setting);
        }

        /// <summary>
        /// Clears every angle and flag, then fills the slots from exAxisList, which is read at
        /// kRotaryTable and kTrack and so needs at least two entries. Settings already held in a
        /// slot are kept where they still fit, so they survive repeated updates.
        /// </summary>
        public void UpdateExAxis(RsMechanicalUnit[] exAxisList)
        {
            //reset
            int i = 0;
            for (; i < kExternalAxisCount; i++)
            {
                ExFlags[i] = false;
                ExAngle[i] = 0;
            }

            //add ext axis settings
            if (_exAxisSetting == null || _exAxisSetting.Length != kExternalAxisCount)
            {
                // Rebuilds the slot array when it is missing or not six entries long.
                _exAxisSetting = new ExtAxisInterplationSetting[kExternalAxisCount];
                for (i = 0; i < _exAxisSetting.Length; i++)
                    _exAxisSetting[i] = null;
            }

            RsMechanicalUnit mech;
            string name;
            int index;

            //Position
            if (exAxisList[StationSetting.kRotaryTable] != null)
            {
                mech = exAxisList[StationSetting.kRotaryTable];
                name = mech.Mechanism.Name;
                // The flag index is the unit's first logical axis minus 7, so logical axis 7 gives
                // 0 and logical axis 8 gives 1.
                index = mech.GetLogicalAxis()[0] - 7;
                if (index >= 0 && index < ExAngle.Length)
                {
                    if (ExAngle[index] == RobotTarget.INVALID_EXAXIS_VALUE)
                    {
                        ExAngle[index] = 0.0;
                    }
                }

                ExFlags[index] = true;
                // A positioner setting already in slot 0 is kept; a new one is named after the
                // mechanism.
                if (_exAxisSetting[StationSetting.kRotaryTable] == null)
                    _exAxisSetting[StationSetting.kRotaryTable] = new PositionerInterpolationSetting(name);
            }
            else
            {
                _exAxisSetting[StationSetting.kRotaryTable] = null;
            }

            //track
            if (exAxisList[StationSetting.kTrack] != null)
            {
                mech = exAxisList[StationSetting.kTrack];
                int[] indexList = mech.GetLogicalAxis();

                // Track joint j goes to slot 1 + j, with joint index j and external index equal to
                // its logical axis minus 7. For example, a track on logical axis 8 gives slot 1,
                // joint 0, index 1. A slot is replaced only when it is empty or its setting has
                // another name.
                for (int j = 0; j < indexList.Length; j++)
                {
                    index = 1 + j;
                    string jointName = RAHelper.GetJointName(mech, j);

                    if (_exAxisSetting[index] == null || (_exAxisSetting[index].Name != jointName))
                    {
                        TrackInterpolationSetting exaxisSetting
                            = new TrackInterpolationSetting(jointName, j, indexList[j] - 7);
                        _exAxisSetting[index] = exaxisSetting;
                    }
                }
            }
            else
            {
                _exAxisSetting[StationSetting.kTrack] = null;
            }
        }

        public TargetConfigSetting Clone()
        {
            return new TargetConfigSetting(this);
        }

        /// <summary>
        /// Config and AxisSettings are read through their getters, which create defaults when
        /// unset, so Clone always has an object to work on. Each source slot is cloned, or left
        /// null when the source holds nothing there.
        /// </summary>
        public void CopyFrom(TargetConfigSetting setting)
        {
            Inherit = setting.Inherit;
            Config = setting.Config.Clone();
            AxisSettings = setting.AxisSettings.Clone();
            int i = 0;
            for (; i < setting.ExAngle.Length; i++)
            {
                ExAngle[i] = setting.ExAngle[i];
            }

            for (i = 0; i < setting.ExFlags.Length; i++)
            {
                ExFlags[i] = setting.ExFlags[i];
            }

            //Ext axis setting
            _exAxisSetting = new ExtAxisInterplationSetting[kExternalAxisCount];
            for (i = 0; i < _exAxisSetting.Length; i++)
            {
                if ((setting.ExAxisSetting != null) && i < setting.ExAxisSetting.Length && (setting.ExAxisSetting[i] != null))
                    _exAxisSetting[i] = setting.ExAxisSetting[i].Clone();
                else
                    _exAxisSetting[i] = null;
            }
        }

        #region properties
        /// <summary>
        /// Created on first read when unset, so the getter never returns null.
        /// </summary>
        public RobotConfig Config
        {
            get
            {
                if (_RobotConfig == null)
                {
                    _RobotConfig = new RobotConfig();
                }

                return _RobotConfig;
            }
            set
            {
                _RobotConfig = value;
            }
        }

        public ToolRollSetting AxisSettings
        {
            get
            {
                if (_AxisSettings == null)
                {
                    _AxisSettings = new ToolRollSetting();
                }
                return _AxisSettings;
            }
            set
            {
                _AxisSettings = value;
            }
        }

        public ExtAxisInterplationSetting[] ExAxisSetting
        {
            get
            {
                return _exAxisSetting;
            }
            set
            {
                _exAxisSetting = value;
            }
        }
        #endregion

    }
}

/*
 * Linear-track interpolation setting. mode chooses which stored value formateCurrent copies into
 * CurrentValue, and JointIndex and ExternalAxisIndex record which track joint and external axis
 * the setting applies to.
 */
using System;
using System.
Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable()]
    public class TrackInterpolationSetting : ExtAxisInterplationSetting
    {
        /// <summary>
        /// mode has no initializer, so a new setting starts with the enum's zero value.
        /// </summary>
        public LinearTrackInterpolationMode mode;
        public double FixedValue = 0;
        public double DistanceValue = 0;
        public double StartDis = 0;
        public double EndDis = 0;
        public double ReturnValve = 0;
        private int _jointIndex;
        public int JointIndex { get { return _jointIndex; } set { _jointIndex = value; } }
        private int _externalAxisIndex;
        public int ExternalAxisIndex { get { return _externalAxisIndex; } set { _externalAxisIndex = value; } }
        /// <summary>
        /// The parameterless constructor keeps SettingType NONE and both indices at 0; the named
        /// constructor marks the setting TRACK.
        /// </summary>
        public TrackInterpolationSetting()
        {
            JointIndex = 0;
            ExternalAxisIndex = 0;
        }
        public TrackInterpolationSetting(string name, int jointIndexInTrack, int externalAxisIndex)
        {
            SettingType = SettingType.TRACK;
            Name = name;
            JointIndex = jointIndexInTrack;
            ExternalAxisIndex = externalAxisIndex;
        }
        /// <summary>
        /// Copies every field, the indices included, so Clone gives a separate setting with the
        /// same values.
        /// </summary>
        public TrackInterpolationSetting(TrackInterpolationSetting oldConfig)
        {
            mode = oldConfig.mode;
            SettingType = oldConfig.SettingType;
            CurrentValue = oldConfig.CurrentValue;
            FixedValue = oldConfig.FixedValue;
            DistanceValue = oldConfig.DistanceValue;
            StartDis = oldConfig.StartDis;
            EndDis = oldConfig.EndDis;
            ReturnValve = oldConfig.ReturnValve;
            Name = oldConfig.Name;
            JointIndex = oldConfig.JointIndex;
            ExternalAxisIndex = oldConfig.ExternalAxisIndex;
        }
        public override ExtAxisInterplationSetting Clone()
        {
            return new TrackInterpolationSetting(this);
        }
        public void formateCurrent()
        {
            // EXACT_TRACK takes FixedValue and POSE takes DistanceValue; no other stored value
            // reaches CurrentValue here.
            switch (mode)
            {
                case LinearTrackInterpolationMode.EXACT_TRACK:
                    CurrentValue = FixedValue;
                    break;
                case LinearTrackInterpolationMode.POSE:
                    CurrentValue = DistanceValue;
                    break;
                // MINIMUM_BOUNDING and any unknown mode set CurrentValue to 0.
                case LinearTrackInterpolationMode.MINIMUM_BOUNDING:
                default:
                    CurrentValue = 0;
                    break;
            }
        }
    }
}

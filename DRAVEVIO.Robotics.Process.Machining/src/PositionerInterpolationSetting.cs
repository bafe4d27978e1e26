/*
 * Positioner interpolation setting holding three candidate values, with type choosing which one
 * becomes CurrentValue.
 */
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable()]
    public class PositionerInterpolationSetting : ExtAxisInterplationSetting
    {
        public int type = 0;
        public double FixedValue = 0;
        public double PositionValue = 0;
        public double orientationValue = 0;
        public PositionerInterpolationSetting()
        {
        }
        /// <summary>
        /// The name-only constructor marks the setting as POSITIONER, while the parameterless one
        /// keeps the base default NONE.
        /// </summary>
        public PositionerInterpolationSetting(string name)
        {
            SettingType = SettingType.POSITIONER;
            Name = name;
        }
        /// <summary>
        /// Copies every field, so Clone returns a separate setting with the same values.
        /// </summary>
        public PositionerInterpolationSetting(PositionerInterpolationSetting oldConfig)
        {
            type = oldConfig.type;
            SettingType = oldConfig.SettingType;
            CurrentValue = oldConfig.CurrentValue;
            FixedValue = oldConfig.FixedValue;
            PositionValue = oldConfig.PositionValue;
            orientationValue = oldConfig.orientationValue;
            Name = oldConfig.Name;
        }
        public void formateCurrent()
        {
            // type 0, 1 and 2 pick FixedValue, PositionValue and orientationValue; any other type
            // leaves CurrentValue unchanged.
            if (type == 0)
                CurrentValue = FixedValue;
            else if (type == 1)
                CurrentValue = PositionValue;
            else if (type == 2)
                CurrentValue = orientationValue;
        }
        public override ExtAxisInterplationSetting Clone()
        {
            return new PositionerInterpolationSetting(this);
        }
    }
}

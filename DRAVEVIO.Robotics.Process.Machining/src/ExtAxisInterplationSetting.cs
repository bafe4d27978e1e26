/*
 * Base for serializable external-axis interpolation settings. XmlInclude lets the XML serializer
 * handle the positioner and track subclasses through this type.
 */
using System;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable()]
    [XmlInclude(typeof(PositionerInterpolationSetting))]
    [XmlInclude(typeof(TrackInterpolationSetting))]
    public class ExtAxisInterplationSetting
    {
        public SettingType SettingType = SettingType.NONE;
        public double CurrentValue = 0;
        public string Name = string.Empty;
        /// <summary>
        /// Returns null here; only an overriding subclass produces a copy.
        /// </summary>
        public virtual ExtAxisInterplationSetting Clone()
        {return null;
        }
        /// <summary>
        /// Compares type, current value and name only, not subclass fields. A null argument throws.
        /// </summary>
        public bool Equals(ExtAxisInterplationSetting setting)
        {
            return (SettingType == setting.SettingType) &&
                CurrentValue == setting.CurrentValue &&
                (Name == setting.Name);
        }
        public override string ToString()
        {
            return Name;
        }       
    }
}

using System;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// A user-defined key and value that an operation or point passes on to each of its robot
    /// instructions.
    /// </summary>
    [Serializable]
    public class UserField
    {
        /// <summary>
        /// The key.
        /// </summary>
        public string key;

        /// <summary>
        /// The value.
        /// </summary>
        public string value;

        /// <summary>
        /// A copy of this field.
        /// </summary>
        public UserField Clone()
        {
            return new UserField { key = key, value = value };
        }
    }
}

/*
 * Holds a three-element integer configuration that starts as zeros. Clone writes the three values
 * into the copy's own array, so changing the copy does not change the source.
 */
using System;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable()]
    public class RobotConfig
    {
        public int[] config = new int[3];
        /// <summary>
        /// Initializes a new instance of the RobotConfig class.
        /// </summary>
        public RobotConfig()
        {
            config[0] = 0;
            config[1] = 0;
            config[2] = 0;
        }
        public RobotConfig(RobotConfig oldConfig)
        {
            config[0] = oldConfig.config[0];
            config[1] = oldConfig.config[1];
            config[2] = oldConfig.config[2];
        }
        public RobotConfig Clone()
        {
            return new RobotConfig(this);
        }
    }
}

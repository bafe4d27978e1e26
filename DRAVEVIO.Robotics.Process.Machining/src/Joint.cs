using System;
using System.
Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Describe a joint of external axis.
    /// </summary>
    public class Joint
    {
        private int _index;
        /// <summary>
        /// Gets or sets the index of a joint in external axis.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        private string _name;
        /// <summary>
        /// Gets or sets the name of a joint in external axis.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private Axis _axis;
        /// <summary>
        /// Gets or sets the axis name of a joint in external axis.
        /// </summary>
        public Axis Axis
        {
            get { return _axis; }
            set { _axis = value; }
        }

        private bool _reverse;
        /// <summary>
        /// Gets or sets the state of reverse. if true, means joint is reverse.
        /// </summary>
        public bool Reverse
        {
            get { return _reverse; }
            set { _reverse = value; }
        }

        /// <summary>
        /// Axis stays Axis's default value and Reverse stays false until they are set.
        /// </summary>
        public Joint(int index, string name)
        {
            Index = index;
            Name = name;
        }

        /// <summary>
        /// Returns Name so a joint shows by name in lists and combo boxes.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}

using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// A named approach or depart move: frames in mm relative to the cut point where the move
    /// starts or ends, in the order the robot passes them.
    /// </summary>
    [Serializable]
    public class NonProcessTemplate
    {
        /// <summary>
        /// The name, by which an operation picks the template.
        /// </summary>
        public string Name;

        /// <summary>
        /// The frames of the move.
        /// </summary>
        public List<Matrix4> posList = new List<Matrix4>();

        /// <summary>
        /// A copy with its own list of frames.
        /// </summary>
        public NonProcessTemplate Copy()
        {
            return new NonProcessTemplate { Name = Name, posList = new List<Matrix4>(posList) };
        }
    }
}

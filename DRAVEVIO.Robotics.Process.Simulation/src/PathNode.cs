using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// The shown targets of one path.
    /// </summary>
    public class PathNode
    {
        /// <summary>
        /// The path's name.
        /// </summary>
        public string Title;

        /// <summary>
        /// The targets, in order.
        /// </summary>
        public List<EditPoint> Points = new List<EditPoint>();
    }
}

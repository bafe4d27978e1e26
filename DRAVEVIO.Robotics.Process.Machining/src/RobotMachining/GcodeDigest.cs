/*
 * Holds what PreProcess finds in a G-code file: used work offset indexes, axis letters as
 * character codes, and TCP mode.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining.RobotMachining
{
    public class GcodeDigest
    {
        public List<int> SubCoords = new List<int>();
        public List<int> AxisList = new List<int>();
        public bool TcpMode = false;
    }
}

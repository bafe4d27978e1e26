/*
 * Carries an AxisList of characters, a TcpMode flag and a SubCoords list of integers. The
 * constructor starts with empty lists and TcpMode off, and the setters accept any list, including
 * null.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class GcodeDigest
    {
        List<char> axislist;
        public List<char> AxisList
        {
            get { return axislist; }
            set { axislist = value; }
        }

        bool tcpmode;

        public bool TcpMode
        {
            get { return tcpmode; }
            set { tcpmode = value; }
        }
        List<int> subcoordlist;

        public List<int> SubCoords
        {
            get { return subcoordlist; }
            set { subcoordlist = value; }
        }
        public GcodeDigest()
        {
            AxisList = new List<char>();
            TcpMode = false;
            SubCoords = new List<int>();
        }
    }
}

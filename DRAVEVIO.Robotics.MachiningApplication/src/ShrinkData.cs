/*
 * Holds the working state for shortening a path at its start. The list fields hold one entry per
 * segment that is cut, and the scalar fields describe the current cut. Unlike ExtendData it also
 * keeps actual cut path lengths per segment and overall. It has no lists of bodies, wire faces or
 * new lengths.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public class ShrinkData
    {
        public List<int> _numSeparate;
        public List<double> _distance;
        public List<int> _cutWireNumSeparate;
        public List<double> _realLengthSeparate;
        public List<double> _paraShrinkSeparate;
        public List<Vector3> _newPointPosShrink;
        public List<bool> _flagWipeout;

        public int cutWireNum;
        public int cutEdgeNum; //点所在的精确边段编号（从0开始）
        public double paraShrink;
        public Vector3 newPointPosShrink;

        public bool _flagAtVertex;
        public bool flagWipeout;
        public bool jumpout;
        public bool separate;
        public double _offsetValue;
        public double realLength; //实际剪切路径长度

        /// <summary>
        /// Every list starts empty, and jumpout is cleared here. newPointPosShrink is the only
        /// field left at its type default.
        /// </summary>
        public ShrinkData()
        {
            _numSeparate = new List<int>();
            _distance = new List<double>();
            _cutWireNumSeparate = new List<int>();
            _realLengthSeparate = new List<double>();
            _paraShrinkSeparate = new List<double>();
            _newPointPosShrink = new List<Vector3>();
            _flagWipeout = new List<bool>();//存储布尔类型的列表

            cutWireNum = 0;
            cutEdgeNum = 0;
            paraShrink = 0.0;
            realLength = 0.0;

            _flagAtVertex = false;
            flagWipeout = false;
            jumpout = false;
            separate = false;
            _offsetValue = 0.0;
        }
    }
}

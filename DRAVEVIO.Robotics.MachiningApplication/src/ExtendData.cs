/*
 * Holds the working state for extending a path at its start. The list fields hold one entry per
 * segment that is cut. The scalar fields describe the cut currently being processed. The
 * constructor only allocates the lists and zeroes or clears the scalars; it runs no geometry
 * itself.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Collections.Generic;
using Vector3 = DRAVEVIO.Robotics.Math.Vector3;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public class ExtendData
    {
        public List<int> _numSeparate;//存储的是起点切割之后的点，所在的线段编号（开始为0）
        public List<double> _distance;//起点切割允许的裕量
        public List<int> _cutWireNumSeparate; //起点切割的时候，线段编号
        public List<double> _paraShrinkSeparate;//起点切割的时候，线段参数
        public List<Vector3> _newPointPosExtend;//起点切割的时候，点的位置
        public List<double> _newLength;//新的延长距离
        public List<bool> _flagWipeout;
        public List<Body> _newBodyExtend;
        public List<WireFace> _newWireFaceExtend;

        public int cutWireNum;
        public int cutEdgeNum; //点所在的精确边段编号（从0开始）
        public double paraShrink;
        public Vector3 newPointPosExtend;

        public bool _flagAtVertex;
        public bool flagWipeout;
        public bool jumpout;
        public bool separate;

        public double newLength;//新的延长距离
        public double _offsetValue;

        /// <summary>
        /// Every list starts empty, so callers can Add without null checks. jumpout and
        /// newPointPosExtend are not assigned here and keep their type defaults.
        /// </summary>
        public ExtendData()
        {
            _numSeparate = new List<int>();
            _distance = new List<double>();
            _cutWireNumSeparate = new List<int>();
            _paraShrinkSeparate = new List<double>();
            _newPointPosExtend = new List<Vector3>();
            _newLength = new List<double>();
            _flagWipeout = new List<bool>();
            _newBodyExtend = new List<Body>();
            _newWireFaceExtend = new List<WireFace>();

            cutWireNum = 0;
            cutEdgeNum = 0;
            paraShrink = 0.0;

            _flagAtVertex = false;
            flagWipeout = false;
            separate = false;

            newLength = 0.0;
            _offsetValue = 0.0;
        }
    }
}

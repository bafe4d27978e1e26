//cnc数学计算数据
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using System.Diagnostics;
namespace DRAVEVIO.Robotics.Process.Machining
{   
    /// <summary>
    /// Tracks the modal and per-block state of a G-code interpreter and turns each motion block
    /// into a cutter-location record. Keywords of a block are stored through UpdateGBehavior and
    /// the UDE methods. UpdateNoModalState then applies the height offset, work-offset and G92
    /// changes once the block is read. SkipFlag tells whether the block yields a move, Execute
    /// builds a CLBaseInfo for rapid, linear or arc moves, and PrepareNext clears the per-block
    /// word flags before the next block. Machine and program positions are kept in parallel arrays,
    /// and every update keeps machine = program + program-origin offset on each axis. One-shot path
    /// attributes (new path, tool number, work offset, 3+2) are attached to the next record
    /// produced and then reset.
    /// </summary>
    public class GCStateData
    {
        //子坐标存储
        private List<double[]> _listSubCoordSys; //参考坐标X Y Z
        #region 状态参数声明
        //机床当前坐标值 数组存放 XYZABC
        private double[] _MachCoordPos = new double[3];
        private double[] _MachCoordRot = new double[3];//关节位置
        //程序当前编程坐标系坐标值 数组存放 XYZABC
        private double[] _CurProgCoordSys = new double[3];
        /// <summary>
        /// Position in the current program coordinate system, paired with _CurProgCoordSys (the
        /// program origin in machine coordinates). After every update on every axis, _MachCoordPos
        /// equals this plus that origin.
        /// </summary>
        private double[] _CurProgCoordPos = new double[3];
        //刀具头方向
        private DRAVEVIO.Robotics.Math.Vector3 _InitToolVector = DRAVEVIO.Robotics.Math.Vector3.ZVector;//一开始指定刀具方向，如果是5轴机器人 始终追踪该方向
        //指令相关变量声明
        //某一指令坐标值 数组存放 XYZABC
        private double _CommRadius = 0.0;
        /// <summary>
        /// R word of the current block, in millimetres. The flag marks that the block carried one
        /// and is cleared by PrepareNext.
        /// </summary>
        private bool _CommFlagRadius = false;
        /// <summary>
        /// X, Y, Z words of the current block in millimetres. The values are never cleared, so each
        /// one counts only while its flag is set; pvUpdateMachineCoordinatePos and PrepareNext
        /// clear the flags.
        /// </summary>
        private double[] _CommPos = new double[3];
        private bool[] _CommFlagPos = new bool[3];
        /// <summary>
        /// A, B, C words as read, with no unit conversion. They are used only as the joint input to
        /// 5-axis forward kinematics and keep their last values across blocks.
        /// </summary>
        private double[] _CommRot = new double[3];
        private bool[] _CommFlagRot = new bool[3];
        /// <summary>
        /// Arc centre offsets indexed 0..2 for I, J, K, in millimetres. pvIsSetAnyIJK and
        /// pvGetIJKValue look only at the two that lie in the active plane.
        /// </summary>
        private double[] _CommIJK = new double[3];//IJK方向
        private bool[] _CommFlagIJK = new bool[3];
        //5轴机器人
        private bool _Is5Axis = false;
        //其它相关状态标志
        private bool _IsMotion = false;
        /// <summary>
        /// Set by G92 handling in UpdateNoModalState so that SkipFlag reports the block as
        /// producing no move.
        /// </summary>
        private bool _skipflag = false;//置此标志位 该指令块不处理
        ///刀具高度补偿（H=）
        private bool _ToolHeightCompEnabled = false;//上次使用的刀具高度补偿H值
        /// <summary>
        /// H number and the offset stored for it. Both are zeroed by Init and by a compensation
        /// cancel.
        /// </summary>
        private int _H = 0;
        private double _toolHeightComp = 0.0;
        #endregion
        #region 模态设置声明
        // 绝对/相对编程标记 true:绝对;false:相对  
        private bool AbsoluteMode = true;
        // 英制公制 true:mm;false: inch
        private bool MMUnit = true;
        //插补平面参考向量
        private DRAVEVIO.Robotics.Math.Axis PlaneNormalAxis = Axis.Z;        //XY平面法向
        //进给速度:1:G93;2:G94;3:G95 0：G0
        private NC_MoveType PreMotionMode = NC_MoveType.None;
        /// <summary>
        /// MotionMode is modal and persists across blocks. Execute copies it to PreMotionMode
        /// before building a record, so SkipFlag on the next block sees the previous block's mode.
        /// </summary>
        private NC_MoveType MotionMode = NC_MoveType.None;
        /// <summary>
        /// Feed interpretation chosen by SPEED1..SPEED3 (1, 2 or 3) and read by pvCalculateFeed;
        /// the default is 2.
        /// </summary>
        private int FederateType = 2;
        //跟进过的最新一次的进给值
        private double _CommFederate = 0.0;
        /// <summary>
        /// True only for a block that carried an F word; otherwise pvCalculateFeed keeps the
        /// previous feed rate.
        /// </summary>
        private bool _IsSetFederate = false;
        
        //主轴速度
        //主轴方向:1--CW;2--CCW
        private float _feedRate = 0.0f;
        /// <summary>
        /// 0 until a spindle word sets it, then 1 after SPINDLE_CW and 2 after SPINDLE_CCW.
        /// _CommSpindle keeps the last S value across blocks.
        /// </summary>
        private int SpindleType = 0;
        private double _CommSpindle = 0.0;
        private bool _IsSetSpindle = false;
        //工件零点是机床坐标系还是工件坐标系
        private bool _InMachineCoord = false;//在机床坐标系
        /// <summary>
        /// Index into the sub-coordinate list, set to 0..5 by SubCoord0..SubCoord5. The list
        /// therefore needs an entry with at least three values for every index a program selects.
        /// </summary>
        private int _CoordIndex = 0;//工作坐标系 0--5
        /// <summary>
        /// Set by a SubCoord behavior and consumed by the next UpdateNoModalState call.
        /// </summary>
        private bool _ChangeSubCoord = false;//是否改变子坐标系
        //G92设置工件零偏后清0
        private bool _IsSetG92 = false;//是否设置G92
        #endregion

        /// <summary>
        /// Both lists are attached to every record Execute produces; this class only appends to
        /// them.
        /// </summary>
        public List<UDE> UDElist = new List<UDE>();
        public List<UDEAtt> UDEAttList = new List<UDEAtt>();

        /// <summary>
        /// One-shot markers for the next record. A value of -1 means no tool or sub-coordinate
        /// change is pending.
        /// </summary>
        private bool _newPath = true;
        private int _newToolNumber = 0;
        private int _newSubCoord = 0;
        private bool _new3_2 = false;

        /// <summary>
        /// The sub-coordinate list is stored by reference, not copied. The is5Axis flag makes every
        /// move go through forward kinematics.
        /// </summary>
        public GCStateData(List<double[]> listSubCoord, bool is5Axis)
        {
            _listSubCoordSys = listSubCoord;
            _Is5Axis = is5Axis;
            Init();

        }
        /// <summary>
        /// Tool direction returned for moves on a non-5-axis setup. On a 5-axis setup each move
        /// overwrites it with the kinematic result.
        /// </summary>
        public DRAVEVIO.Robotics.Math.Vector3 InitToolVector
        {
            set
            {
                _InitToolVector = value;
            }
        }
        //分析数据
        private void Init()
        {
            // Restores modal defaults: absolute, millimetres, XY plane and G94 feed. The tool and
            // sub-coordinate markers start at 0 rather than -1, so the first record carries a
            // change to tool 0 and to work offset 0 unless a block sets others first.
            AbsoluteMode = true;
            MMUnit = true;            
            _IsMotion = false;
            PlaneNormalAxis = DRAVEVIO.Robotics.Math.Axis.Z;
            FederateType = 2;
            SpindleType = 0;
            _newPath = true;
            _newToolNumber = 0;
            _newSubCoord = 0;
            _new3_2 = false;
            _ToolHeightCompEnabled = false;
            _H = 0;
            _toolHeightComp = 0.0;
        }
        /// <summary>
        /// Tests are checked in order. _IsMotion is never cleared after the first motion code, so
        /// afterwards a block is skipped only through G92, through the lack of any target word, or
        /// through the fourth test. For example, an F-only block after G01 is skipped, and an
        /// A-only block with no earlier move is skipped because rotation is ignored by the fourth
        /// test.
        /// </summary>
        public bool SkipFlag
        {
            get
            {
                if (!_IsMotion)
                    return true;//非运动指令
                else if (_skipflag)
                    return true;
                else if (!pvIsSetAnyIJK() && !pvIsSetPosition() && !pvIsSetRotation() && !_CommFlagRadius)
                {//该指令块无目标点指令
                    return true;
                }
		        else if (PreMotionMode == NC_MoveType.None && !pvIsSetAnyIJK() && !pvIsSetPosition() && !_CommFlagRadius)
                {//上次无运动模式并且该指令块无目标点指令
                    return true;
                }

                return false;
            }

        }
        public NC_MoveType GetMotionMode
        {
            get
            {
                return MotionMode;
            }
        }
        /// <summary>
        /// Must run between blocks. Without it, word flags from one block would count as words of
        /// the next, and a G53 would carry into later blocks.
        /// </summary>
        public void PrepareNext()
        {
            _InMachineCoord = false;
            _skipflag = false;
            _CommFlagIJK[0] = _CommFlagIJK[1] = _CommFlagIJK[2] = false;
            _CommFlagRadius = false;
            _CommFlagPos[0] = _CommFlagPos[1] = _CommFlagPos[2] = false;
            _CommFlagRot[0] = _CommFlagRot[1] = _CommFlagRot[2] = false;
            _IsSetFederate = false;
            _IsSetSpindle = false;
        }
        /// <summary>
        ///生成下一个CL点
        ///单段按M00、M02、M30换行:本质上1行可能包含多个机器运动语句 
        ///ps:AXSIS 3平面 参考AbstractTopCoord ICNCProcessor
        /// </summary>
        /// <returns></returns>
        public CLBaseInfo Execute()
        {
            // Saved first so that SkipFlag on the next block sees this block's mode.
            PreMotionMode = MotionMode;
            CLBaseInfo info = null;
            // An exception anywhere in the block is caught, and info is returned as it stood at
            // that point.
            try
            {
                switch (MotionMode)
                {
                    case NC_MoveType.Rapid:
                        info = pvGetRapidLinearCL(true);
                        info.AddUDEAtts(UDEAttList);
                        info.AddUDEs(UDElist);
                        break;
                    case NC_MoveType.Linear:
                        info = pvGetRapidLinearCL(false);
                        info.AddUDEAtts(UDEAttList);
                        info.AddUDEs(UDElist);
                        break;
                    case NC_MoveType.CW_Arc:
                        info = pvGetCircularCL(true);
                        info.AddUDEAtts(UDEAttList);
                        info.AddUDEs(UDElist);
                        break;
                    case NC_MoveType.CCW_Arc:
                        info = pvGetCircularCL(false);
                        info.AddUDEAtts(UDEAttList);
                        info.AddUDEs(UDElist);
                        break;
                    default:
                        break;//非运动指令
                }
                //计算进给值
                pvCalculateFeed();
                if (info != null)
                {
                    info.Feed = _feedRate;
                    // Set by Init and by each RAPID code, so the first record after a G00 is
                    // marked as a rapid move.
                    if (_newPath)
                    {
                        info.AddPathAttr(PathAttribute.rapidMove());
                        _newPath = false;
                    }

                    // Attributes are added in a fixed order: rapid move, tool change, plane
                    // change, then 3+2. Each one-shot is reset after use, so it appears on one
                    // record only.
                    if (_newToolNumber >= 0)
                    {
                        info.AddPathAttr(PathAttribute.toolChange(_newToolNumber));
                        _newToolNumber = -1;
                    }
                    if (_newSubCoord >= 0)
                    {
                        info.AddPathAttr(PathAttribute.planeChange(_newSubCoord));
                        _newSubCoord = -1;
                    }
                    if (_new3_2)
                    {
                        info.AddPathAttr(PathAttribute.planeChange3_2());
                        _new3_2 = false;
                    }
                }

            }
            catch
            {

            }

            return info;
        }
        /// <summary>
        /// 计算进给值
        /// </summary>
        private void pvCalculateFeed()
        {
            // Per-minute values are divided by 60. For example, G94 F1200 in millimetres gives 20,
            // and F10 in inch mode gives 254 / 60 ≈ 4.23. G93 uses 1/F. G95 multiplies F by the
            // last S value, but only after SPINDLE_CCW.
            if (_IsSetFederate)
            {
                switch (FederateType)
                {
                    case 1://G93
                        _feedRate = (float)GetMillimeterValue(1.0 / _CommFederate) / 60;
                        break;
                    case 2://1G94
                        _feedRate = (float)GetMillimeterValue(_CommFederate) / 60;
                        break;
                    case 3://G95
                        if (SpindleType == 2) _feedRate = (float)GetMillimeterValue(_CommFederate * _CommSpindle) / 60;
                        break;
                }

            }

            if (_IsSetSpindle && SpindleType == 1)
            {
                _feedRate = (float)GetMillimeterValue(_CommSpindle) / 60;
            }

        }
        public void UpdateNoModalState()
        {
            // The height offset is added to an absolute Z only when it is programmed, so a
            // compensation change takes effect at the next Z word; it is added once the whole
            // block is read, so G90/G91 and G43/G49 count wherever they stand in it.
            if (_CommFlagPos[2] && this._ToolHeightCompEnabled && AbsoluteMode) _CommPos[2] += this._toolHeightComp;
            //非模态状态数据处理，
            if (_ChangeSubCoord)
            {
                // The work offset comes from the list, and the program position is recomputed from
                // the unchanged machine position, so the tool does not move. For example, machine
                // X 100 with offset X 30 gives program X 70. If G92 is in the same block, this
                // branch wins and the G92 request stays pending for a later call.
                _ChangeSubCoord = false;
                //工件零点相对所有机床坐标系位置偏移量数组
                double[] subCoordPos = _listSubCoordSys[_CoordIndex];
                //被程序使用的相对于机床坐标系的程序坐标系XYZ
                for (int index = 0; index < 3; index++)
                {
                    _CurProgCoordSys[index] = subCoordPos[index];
                    _CurProgCoordPos[index] = _MachCoordPos[index] - _CurProgCoordSys[index];
                }
            }
            else if (_IsSetG92)
            {
                // For each flagged axis, the new origin is placed so that the current machine
                // point reads as the commanded value; for example, machine X 100 with G92 X10
                // gives origin 90 and program X 10. An unflagged axis gets its origin at the
                // machine position and program value 0. A Z word has already had the height offset
                // added above.
                _IsSetG92 = false;
                _skipflag = true;//置此标志位 该指令块不处理
                //工件零点相对所有机床坐标系位置偏移量数组
                //公式 XYZ程序当前坐标值-XYZ程序坐标系偏移量=XYZ程序二次偏移量+XYZ机床坐标系值 
                //令G92指令块值为x,G92指令队中(xyz)都为0可看公式需满足的条件
                for (int index = 0; index < 3; index++)
                {
                    _CurProgCoordSys[index] = _CommFlagPos[index] ? _MachCoordPos[index] - _CommPos[index] : _MachCoordPos[index];
                    _CurProgCoordPos[index] = _CommFlagPos[index] ? _CommPos[index] : 0.0;
                }
            }

        }
        //更新机床坐标XYZ和程序编程坐标XYZ
        private Vector3 pvUpdateMachineCoordinatePos()
        {
            // G53 (_InMachineCoord) treats each word as a machine coordinate; otherwise the word
            // is a program coordinate and the other array is derived from it. In incremental mode,
            // with program X 5, origin 10 and X2, the result is program 7 and machine 17. Each
            // flag is cleared after use, so a repeated call does not apply an increment twice.
            for (int index = 0; index < 3; index++)
            {
                if (_CommFlagPos[index])
                {
                    if (_InMachineCoord)//G53
                    {
                        _MachCoordPos[index] = AbsoluteMode ? _CommPos[index] : _MachCoordPos[index] + _CommPos[index];
                        _CurProgCoordPos[index] = _MachCoordPos[index] - _CurProgCoordSys[index];
                    }
                    else
                    {
                        _CurProgCoordPos[index] = AbsoluteMode ? _CommPos[index] : _CurProgCoordPos[index] + _CommPos[index];
                        _MachCoordPos[index] = _CurProgCoordPos[index] + _CurProgCoordSys[index];
                    }
                    _CommFlagPos[index] = false;
                }
            }
            return new Vector3(_MachCoordPos[0], _MachCoordPos[1], _MachCoordPos[2]);
        }
        //更新机床绝对和程序相对姿态
        private Vector3 pvUpdateMachineCoordinateRot()
        {
            //无论如何 计算刀具方向
            //刀具相对于机床坐标系默认与Z轴同向
            Vector3 toolVector = _InitToolVector;
            return toolVector;
        }
        //刀具位置姿态转换
        private void pvGetWCSPosDir(out Vector3 position, out Vector3 direction)
        {
            //获得绝对位置
            position = pvUpdateMachineCoordinatePos();            
            direction = pvUpdateMachineCoordinateRot();
            if (_Is5Axis)
            {//正运动学解算获得刀具中心点坐标与方向
                DRAVEVIO.Robotics.Math.Matrix4 trans = Kin5AxisCNCM.shared5AxisCNCM.ForwardKin(position, new DRAVEVIO.Robotics.Math.Vector3(_CommRot));
                position = trans.Translation;
                direction = trans.GetAxisVector(DRAVEVIO.Robotics.Math.Axis.Z);
                //记下刀具初始方向
                this._CommFlagRot[0] = false;
                this._CommFlagRot[1] = false;
                this._CommFlagRot[2] = false;
                this._InitToolVector = direction;
            }
        }

        //处理进给运动
        private CLBaseInfo pvGetRapidLinearCL(bool isRapid)
        {
            CLBaseInfo cldata = new CLBaseInfo();

            pvGetWCSPosDir(out cldata.Position, out cldata.Direction);

            // G00 maps to a joint move, and G01 maps to a linear move.
            cldata.Type = isRapid ? CL_MoveType.Joint : CL_MoveType.Linear;
            return cldata;
        }
        private bool pvIsSetPosition()
        {
            return (_CommFlagPos[0] || _CommFlagPos[1] || _CommFlagPos[2]);
        }
        private bool pvIsSetRotation()
        {
            return (_CommFlagRot[0] || _CommFlagRot[1] || _CommFlagRot[2]);
        }
        private bool pvIsSetAnyIJK()
        {
            int iIndex0 = 0;
            int iIndex1 = 1;
            //参考ICNCProcessor.AbstractTopCoord
            switch (PlaneNormalAxis)
            {
                case DRAVEVIO.Robotics.Math.Axis.Z:
                    break;
                case DRAVEVIO.Robotics.Math.Axis.Y:
                    iIndex1 = 2;
                    break;
                case DRAVEVIO.Robotics.Math.Axis.X:
                    iIndex0 = 2;
                    break;
                default:
                    break;
            }
            return _CommFlagIJK[iIndex0] || _CommFlagIJK[iIndex1];
        }
        //注意 G02 G03 联系Plane X--I;Y--J;Z--K （FANUC 系统里面 有特殊指令G17 G18 G19）
        private double pvGetIJKValue(int index)
        {
            double d = 0.0;
            if (_CommFlagIJK[index])
            {
                switch (index)
                {
                    case 0:
                        if (PlaneNormalAxis != Axis.X) d = _CommIJK[0];
                        break;
                    case 1:
                        if (PlaneNormalAxis != Axis.Y) d = _CommIJK[1];
                        break;
                    case 2:
                        if (PlaneNormalAxis != Axis.Z) d = _CommIJK[2];
                        break;
                    default:
                        break;
                }
            }
            return d;
        }
        //处理原型运动
        private CLBaseInfo pvGetCircularCL(bool isCW)
        {
            // An arc block with neither in-plane offsets nor R yields no record.
            if (!pvIsSetAnyIJK() && !_CommFlagRadius)
            {
                return null;
            }
            else
            {
                CLCircleInfo clInfo = new CLCircleInfo();
                pvGetWCSPosDir(out clInfo.Position, out clInfo.Direction);
                // R takes precedence when both R and offsets are given; IJKOffset is then left at
                // its default.
                if (_CommFlagRadius)
                {
                    clInfo.Radius = _CommRadius;
                }
                else
                {//参考AbstractTopCoord ICNCProcessor 圆弧绘制 必定IJK在某平面上 圆心偏移计算确定半径 IJK方向皆为图时方向
                    double iv = pvGetIJKValue(0);
                    double jv = pvGetIJKValue(1);
                    double kv = pvGetIJKValue(2);
                    // The radius is the length of the centre offset; for example, I3 J4 gives 5.
                    // IsIJKFlag is false when that length is almost zero.
                    clInfo.Radius = System.Math.Sqrt(iv * iv + jv * jv + kv * kv);
                    clInfo.IsIJKFlag = !Globals.AlmostEquals(clInfo.Radius, 0.0);
                    clInfo.IJKOffset = new Vector3(iv, jv, kv);
                }

                // Taken from MotionMode; Execute passes true only for CW_Arc, so the two agree.
                clInfo.IsClockwise = MotionMode == NC_MoveType.CW_Arc;
                // The column of the identity matrix for the plane normal is the unit vector of
                // that axis.
                clInfo.RefNormal = DRAVEVIO.Robotics.Math.Matrix4.Identity.GetAxisVector(PlaneNormalAxis);

                return clInfo;
            }
        }
        //以下为分析关键词G00 X10 Y10 F10数据  情况很多 从关键词入手打算

        public bool UpdateUDEAtt(StructKeyword keyword, string behavior)
        {
            bool ok = false;
            // The new UDEAtt is never null here, so the method always returns true. The parser
            // clears the lists for each line.
            UDEAtt att = new UDEAtt(behavior, keyword.Decimal.ToString());
            this.UDEAttList.Add(att);
            if (att != null) ok = true;
            return ok;
        }

        /// <summary>
        /// Appends a UDE named by behavior, with the keyword's decimal as text and a null third
        /// argument; always returns true.
        /// </summary>
        public bool UpdataUDE(StructKeyword keyword, string behavior)
        {
            bool ok = false;
            UDE ude = new UDE(behavior, keyword.Decimal.ToString(),null);
            this.UDElist.Add(ude);
            if (ude != null) ok = true;
            return ok;
        }

        //更新G指令
        public bool UpdateGBehavior(StructKeyword keyword, e_CNCBehavior behavior)
        {
            // Routes one keyword either to a modal setting or to a per-block word. It returns
            // false for a behavior with no case, or when the word update reports failure.
            // TOOL_CHANGE and TCPMode are accepted without changing state.
            bool ok = true;
            //改变运动插补模式
            switch (behavior)
            {
                //G00 G01 G02 G03可以公用X Y Z IJK
                case e_CNCBehavior.RAPID:
                    // Marks a new path, so the next record gets a rapid-move attribute.
                    MotionMode = NC_MoveType.Rapid;
                    _IsMotion = true;
                    this._newPath = true;
                    break;
                case e_CNCBehavior.LINEAR:
                    MotionMode = NC_MoveType.Linear;
                    _IsMotion = true;
                    break;
                case e_CNCBehavior.CW_ARC:
                    MotionMode = NC_MoveType.CW_Arc;
                    _IsMotion = true;
                    break;
                case e_CNCBehavior.CCW_ARC:
                    MotionMode = NC_MoveType.CCW_Arc;
                    _IsMotion = true;
                    break;
                case e_CNCBehavior.PLANE_XY:
                    PlaneNormalAxis = Axis.Z;
                    break;
                case e_CNCBehavior.PLANE_ZX:
                    PlaneNormalAxis = Axis.Y;
                    break;
                case e_CNCBehavior.PLANE_ZY:
                    PlaneNormalAxis = Axis.X;
                    break;
                // Holds only for the current block, because PrepareNext clears it.
                case e_CNCBehavior.MachineCoord:
                    _InMachineCoord = true;
                    break;
                // The offset itself is applied later by UpdateNoModalState, and the index also
                // becomes a plane-change attribute on the next record.
                case e_CNCBehavior.SubCoord0:
                    _CoordIndex = 0;
                    _ChangeSubCoord = true;
                    this._newSubCoord = 0;
                    break;
                case e_CNCBehavior.SubCoord1:
                    _CoordIndex = 1;
                    _ChangeSubCoord = true;
                    this._newSubCoord = 1;
                    break;
                case e_CNCBehavior.SubCoord2:
                    _CoordIndex = 2;
                    _ChangeSubCoord = true;
                    this._newSubCoord = 2;
                    break;
                case e_CNCBehavior.SubCoord3:
                    _CoordIndex = 3;
                    _ChangeSubCoord = true;
                    this._newSubCoord = 3;
                    break;
                case e_CNCBehavior.SubCoord4:
                    _CoordIndex = 4;
                    _ChangeSubCoord = true;
                    this._newSubCoord = 4;
                    break;
                case e_CNCBehavior.SubCoord5:
                    _CoordIndex = 5;
                    _ChangeSubCoord = true;
                    this._newSubCoord = 5;
                    break;
                // Only values read after this code are converted; stored positions keep their
                // values. F is converted later, using the unit mode in force when pvCalculateFeed
                // runs.
                case e_CNCBehavior.UNIT_INCH:
                    MMUnit = false;
                    break;
                case e_CNCBehavior.UNIT_MM:
                    MMUnit = true;
                    break;

                case e_CNCBehavior.ABSOLUTE:
                    AbsoluteMode = true;
                    break;
                case e_CNCBehavior.INCREMENTAL:
                    AbsoluteMode = false;
                    break;
                case e_CNCBehavior.ZERORESET:
                    _IsSetG92 = true;
                    break;
                case e_CNCBehavior.SPEED1:
                    FederateType = 1;
                    break;
                case e_CNCBehavior.SPEED2:
                    FederateType = 2;
                    break;
                case e_CNCBehavior.SPEED3:
                    FederateType = 3;
                    break;
                case e_CNCBehavior.SPINDLE_CW:
                    SpindleType = 1;
                    break;
                case e_CNCBehavior.SPINDLE_CCW:
                    SpindleType = 2;
                    break;
                case e_CNCBehavior.TOOL_CHANGE:
                    break;
                // The number becomes a tool-change attribute on the next record Execute builds.
                case e_CNCBehavior.TOOL_NUMBER:
                    this._newToolNumber = keyword.IntValue;
                    break;

                case e_CNCBehavior.X:
                case e_CNCBehavior.Y:
                case e_CNCBehavior.Z:
                    ok = UpdateXYZKeyword(behavior, ref keyword);
                    break;
                case e_CNCBehavior.A:
                case e_CNCBehavior.B:
                case e_CNCBehavior.C:
                    ok = UpdateABCKeyword(behavior, ref keyword);
                    break;
                case e_CNCBehavior.I:
                case e_CNCBehavior.J:
                case e_CNCBehavior.K:
                    ok = UpdateIJKKeyword(ref keyword);
                    break;
                case e_CNCBehavior.RADIUS_ARC:
                    ok = UpdateRKeyword(ref keyword);
                    break;
                case e_CNCBehavior.F:
                    ok = UpdateFeedKeyword(ref keyword);
                    break;
                case e_CNCBehavior.S:
                    ok = UpdateSpindleKeyword(ref keyword);
                    break;
                // The returned offset is not unit-converted, and it is added to Z only while
                // compensation is enabled.
                case e_CNCBehavior.H:
                    _H = keyword.IntValue;
                    _toolHeightComp = GCodeParser.GetToolHeightCompByNumber(_H);
                    break;
                case e_CNCBehavior.TOOL_HEIGHT_COMP:
                    _ToolHeightCompEnabled = true;
                    break;
                // Cancelling clears the number and offset as well as the enable flag.
                case e_CNCBehavior.TOOL_HEIGHT_COMP_CANCEL:
                    _ToolHeightCompEnabled = false;
                    _H = 0;
                    _toolHeightComp = 0.0;
                    break;
                case e_CNCBehavior.FANUC_3_2:
                    this._new3_2 = true;
                    break;
                case e_CNCBehavior.TCPMode:
                    break;

                default:
                    ok = false;
                    break;

            }
            return ok;
        }
        public bool UpdateIJKKeyword(ref StructKeyword keyword)
        {
            _CommIJK[keyword.Key - 'I'] = GetMillimeterValue(keyword.DoubleValue);
            _CommFlagIJK[keyword.Key - 'I'] = true;
            return true;
        }
        private static double MM_PER_INCH = 25.4;
        private double GetMillimeterValue(double val)
        {
            // Uses the unit mode in force when the word is read; for example, after G20, X1 is
            // stored as 25.4.
            return MMUnit ? val : val * MM_PER_INCH;
        }
        public bool UpdateXYZKeyword(e_CNCBehavior behavior, ref StructKeyword keyword)
        {
            switch (behavior)
            {
                case e_CNCBehavior.X:
                    _CommPos[0] = GetMillimeterValue(keyword.DoubleValue);
                    _CommFlagPos[0] = true;
                    break;
                case e_CNCBehavior.Y:
                    _CommPos[1] = GetMillimeterValue(keyword.DoubleValue);
                    _CommFlagPos[1] = true;
                    break;
                case e_CNCBehavior.Z:
                    _CommPos[2] = GetMillimeterValue(keyword.DoubleValue);
                    _CommFlagPos[2] = true;
                    break;
                default:
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Angles are stored as read, because inch or millimetre mode does not apply to them.
        /// </summary>
        public bool UpdateABCKeyword(e_CNCBehavior behavior, ref StructKeyword keyword)
        {
            switch (behavior)
            {
                case e_CNCBehavior.A:
                    _CommRot[0] = keyword.DoubleValue;
                    _CommFlagRot[0] = true;
                    break;
                case e_CNCBehavior.B:
                    _CommRot[1] = keyword.DoubleValue;
                    _CommFlagRot[1] = true;
                    break;
                case e_CNCBehavior.C:
                    _CommRot[2] = keyword.DoubleValue;
                    _CommFlagRot[2] = true;
                    break;
                default:
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Stored raw; pvCalculateFeed converts the value and the per-minute rate.
        /// </summary>
        public bool UpdateFeedKeyword(ref StructKeyword keyword)
        {
            _CommFederate = keyword.DoubleValue;
            _IsSetFederate = true;
            return true;
        }
        /// <summary>
        /// Stored raw; it is used as a spindle factor in G95 feed and in pvCalculateFeed.
        /// </summary>
        public bool UpdateSpindleKeyword(ref StructKeyword keyword)
        {
            _CommSpindle = keyword.DoubleValue;
            _IsSetSpindle = true;
            return true;
        }
        /// <summary>
        /// Converted at read time, as positions are.
        /// </summary>
        public bool UpdateRKeyword(ref StructKeyword keyword)
        {
            _CommRadius = GetMillimeterValue(keyword.DoubleValue);
            _CommFlagRadius = true;
            return true;
        }
    }        
}

/*
 * Describes one robot move instruction: a move type, one target (or two for circular moves), a
 * speed, user-defined entries and naming state. A subclass also carries CAM position data.
 * Assigning a target links that target back to the node through its Instruction property. The
 * node's name is derived from NumberName, cached as InsiteName on first read, and cleaned into
 * ExportName, which in turn names the targets. Clone and CopyTo duplicate nodes, cloning the
 * targets but sharing the user-defined entry objects.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System;
using System.Linq;
using ProtoBuf;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Tag 0x10 lets protobuf write and read CAMInstructionNode values through this base type.
    /// </summary>
    [ProtoContractAttribute]
    [ProtoIncludeAttribute(0x10, typeof(CAMInstructionNode))]
    public class RobotInstructionNode
    {
        public const string NAME_PREFIX = "Instruction_";
        /// <summary>
        /// Bit in StatusInt that KeyNode reads and writes.
        /// </summary>
        public const int kStatusKeyNodeInInterpolation = 0x1;

        [ProtoMemberAttribute(1)]
        public MoveType MotionType;
        
        [ProtoMemberAttribute(4)]
        public double Speed;

        [ProtoMemberAttribute(5)]
        public System.Collections.Generic.List<UDE> UDElist = new System.Collections.Generic.List<UDE>();

        [ProtoMemberAttribute(6)]
        public System.Collections.Generic.List<UDEAtt> UDEAttList = new System.Collections.Generic.List<UDEAtt>();

        [ProtoMemberAttribute(7)]
        public string NumberName;

        [ProtoMemberAttribute(8)]
        public bool CustomizedName = false;

        [ProtoMemberAttribute(9)]
        public string SpeedName;

        [ProtoMemberAttribute(10)]
        public ProcessType ProcessType;

        [ProtoMemberAttribute(11)]
        public double ToolContactHeight;

        [ProtoMemberAttribute(12)]
        public int StatusInt;

        [ProtoMemberAttribute(13)]
        public double ToolContactAngle;

        /// <summary>
        /// Backing field for InsiteName, public so protobuf stores it. Null means it will be filled
        /// from Name on the next read.
        /// </summary>
        [ProtoMemberAttribute(14)]
        public string _insiteName;

        /// <summary>
        /// The setter also points the target's Instruction at this node, so a target assigned to
        /// two nodes refers only to the last one.
        /// </summary>
        [ProtoMemberAttribute(2)]
        public RobotTarget Target1
        {
            get
            {
                return _target1;
            }
            set
            {
                _target1 = value;
                if (_target1 != null)
                    _target1.Instruction = this;

            }
        }

        [ProtoMemberAttribute(3)]
        public RobotTarget Target2
        {
            get
            {
                return _target2;
            }
            set
            {
                _target2 = value;
                if (_target2 != null)
                    _target2.Instruction = this;
            }
        }

        public void AddUDE(UDE ude)
        {
            UDElist.Add(ude);
        }

        public void AddUDEAtt(UDEAtt att)
        {
            UDEAttList.Add(att);
        }

        public void AddUDEs(List<UDE> udes)
        {
            UDElist.AddRange(udes);
        }
        public void AddUDEAtts(List<UDEAtt> atts)
        {
            UDEAttList.AddRange(atts);
        }



        private RobotTarget _target1;
        private RobotTarget _target2;

        #region Advance function

        public RobotInstructionNode()
        {
        }

        public RobotInstructionNode(MoveType type, RobotTarget t1, RobotTarget t2, double speed)
        {
            MotionType = type;
            Target1 = t1;
            Target2 = t2;
            Speed = speed;
        }

        /// <summary>
        /// Single-target form, so Target2 stays null.
        /// </summary>
        public RobotInstructionNode(MoveType type, RobotTarget t1, double speed)
            : this(type, t1, null, speed)
        {
        }
        #endregion

        #region Get and Set property

        /// <summary>
        /// NumberName is used as is when CustomizedName is set. Otherwise it gets the prefix, so
        /// NumberName 5 gives Instruction_5.
        /// </summary>
        public string Name
        {
            get
            {
                if (CustomizedName)
                    return NumberName;
                else
                    return NAME_PREFIX + NumberName;
            }
        }

        /// <summary>
        /// Once read or set, the stored value no longer follows later changes to NumberName or
        /// CustomizedName until UpdataInsiteName copies Name again.
        /// </summary>
        public string InsiteName
        {
            get
            {
                if (_insiteName == null)
                    _insiteName = this.Name;
                return _insiteName;
            }
            set
            {
                _insiteName = value;
            }
        }

        /// <summary>
        /// Replaces every character outside 0-9, a-z, A-Z and underscore with an underscore.
        /// Replace swaps all copies of that character at once and keeps the length, so the loop
        /// index stays valid. Example: "Op 1.a" becomes "Op_1_a".
        /// </summary>
        public string ExportName
        {
            get
            {
                string s = InsiteName;
                for (int i = 0; i < s.Length; i++)
                {
                    if (
                        (s[i] < '0' || s[i] > '9')
                        && (s[i] < 'a' || s[i] > 'z')
                        && (s[i] < 'A' || s[i] > 'Z')
                        && s[i] != '_')
                        s = s.Replace(s[i], '_');
                }
                return s;
            }
        }

        public void UpdataInsiteName()
        {
            InsiteName = Name;
        }

        /// <summary>
        /// Targets get ExportName with T1 or T2 appended, so call this after the name is final.
        /// </summary>
        public void UpdataTargetName()
        {
            if (Target1 != null)
            {
                Target1.TargetName = this.ExportName + "T1";
            }
            if (Target2 != null)
            {
                Target2.TargetName = this.ExportName + "T2";
            }
        }
        
        /// <summary>
        /// Returns a new list on each call, holding only the targets that are set.
        /// </summary>
        public List<RobotTarget> Targets
        {
            get
            {
                System.Collections.Generic.List<RobotTarget> list = new System.Collections.Generic.List<RobotTarget>();
                if (Target1 != null)
                    list.Add(Target1);
                if (Target2 != null)
                    list.Add(Target2);
                return list;
            }
        }

        private Speedinfo _speedinfo;

        /// <summary>
        /// Keeps SpeedName in step with the assigned info's Name, or null when the info is cleared.
        /// </summary>
        public Speedinfo SpeedInfo
        {
            get
            {
                return _speedinfo;
            }
            set
            {
                _speedinfo = value;
                if (_speedinfo != null)
                    SpeedName = _speedinfo.Name;
                else
                    SpeedName = null;
            }
        }

        /// <summary>
        /// Example: StatusInt 6 reads false. Setting true makes it 7, and setting false restores 6,
        /// leaving other bits alone.
        /// </summary>
        public bool KeyNode
        {
            get
            {
                return ((StatusInt & kStatusKeyNodeInInterpolation) != 0);
            }
            set
            {
                if (value)
                    StatusInt |= kStatusKeyNodeInInterpolation;
                else
                    StatusInt &= ~kStatusKeyNodeInInterpolation;
            }
        }

        #endregion

        #region Public function
        /// <summary>
        /// Compares move type, exact speed and Target1. Target2 is compared only for circular moves
        /// and ignored for other types. A null on one side but not the other counts as different.
        /// </summary>
        public bool Equals(RobotInstructionNode n)
        {
            bool re = false;
            if (n == null)
                return re;
            if (this.MotionType != n.MotionType)
                return re;
            if (this.Speed != n.Speed)
                return re;
            if (this.Target1 != null)
            {
                re = this.Target1.Equals(n.Target1);
                if (!re)
                    return false;
            }
            else if (n.Target1 != null)
                return false;
            if (this.MotionType == MoveType.Circular)
            {
                if (this.Target2 != null)
                {
                    re = this.Target2.Equals(n.Target2);
                    if (!re)
                        return false;
                }
                else if (n.Target2 != null)
                    return false;
            }
            return true;
        }
        public virtual RobotInstructionNode Clone()
        {
            RobotInstructionNode node = new RobotInstructionNode();
            this.CopyTo(node);
            return node;
        }
        public void CopyTo(RobotInstructionNode node)
        {
            node.MotionType = this.MotionType;
            node.Speed = this.Speed;
            // The SpeedInfo setter overwrites SpeedName, so SpeedName is copied after it to keep
            // the source's own value.
            node.SpeedInfo = this.SpeedInfo;
            node.SpeedName = this.SpeedName;
            node.NumberName = this.NumberName;
            node.CustomizedName = this.CustomizedName;
            // Reading InsiteName on the source caches Name there if it was still null.
            node.InsiteName = this.InsiteName;
            if (this.Target1 != null)
                node.Target1 = this.Target1.Clone();
            if (this.Target2 != null)
                node.Target2 = this.Target2.Clone();
            // The new lists hold the same UDE and UDEAtt objects as the source.
            if (this.UDElist != null)
            {
                node.UDElist = new List<UDE>();
                node.UDElist.AddRange(UDElist);
            }
            if (this.UDEAttList != null)
            {
                node.UDEAttList = new List<UDEAtt>();
                node.UDEAttList.AddRange(UDEAttList);
            }
            node.ProcessType = this.ProcessType;
            node.ToolContactHeight = this.ToolContactHeight;
            node.StatusInt = this.StatusInt;
            node.ToolContactAngle = this.ToolContactAngle;
        }
        #endregion

    }
    /// <summary>
    /// Adds one or two PosInfo records to a node. For circular moves, PositionInfo2 holds the
    /// second point.
    /// </summary>
    [Serializable()]
    [ProtoContractAttribute(SkipConstructor = true)]
    public class CAMInstructionNode : RobotInstructionNode
    {

        [ProtoMemberAttribute(1, IsRequired = true)]
        public PosInfo PositionInfo = new PosInfo();

        [ProtoMemberAttribute(2)]
        public PosInfo PositionInfo2 = new PosInfo();

        #region Advance function

        /// <summary>
        /// Copies the node's fields, and copies pi into this node's own PosInfo instance rather
        /// than keeping pi itself.
        /// </summary>
        public CAMInstructionNode(RobotInstructionNode node, PosInfo pi)
        {
            node.CopyTo(this);
            pi.CopyTo(this.PositionInfo);
        }

        public CAMInstructionNode(RobotInstructionNode node, PosInfo p1, PosInfo p2)
        {
            node.CopyTo(this);
            p1.CopyTo(this.PositionInfo);
            p2.CopyTo(this.PositionInfo2);
        }

        /// <summary>
        /// Goes through the two-point constructor, so the PosInfo data is copied into new PosInfo
        /// objects.
        /// </summary>
        public override RobotInstructionNode Clone()
        {
            return new CAMInstructionNode((RobotInstructionNode)this, this.PositionInfo, this.PositionInfo2);
        }

        /// <summary>
        /// Starts from a Joint move with speed 0 through the base constructor, then sets MotionType
        /// to move. All three frames of PositionInfo take rtarg1.Mat, so rtarg1 must not be null.
        /// </summary>
        public CAMInstructionNode(RobotTarget rtarg1, ProcessType process, MoveType move)
            : base(MoveType.Joint, rtarg1, 0)
        {
            PositionInfo = new PosInfo();
            Matrix4 pTCSMat = PositionInfo.TCSMat = PositionInfo.RCSMat = PositionInfo.CCSMat = rtarg1.Mat;
            PositionInfo.Type = process;
            this.ProcessType = process;
            MotionType = move;
        }
        #endregion

        /// <summary>
        /// Finds this node by reference, since Equals(object) is not overridden, and returns the
        /// node before it. Returns null if this node is first or absent. NextNode does the same for
        /// the following node. Each call scans the list twice.
        /// </summary>
        public CAMInstructionNode PreviousNode(List<CAMInstructionNode> nodes)
        {
            if (nodes.Contains(this))
            {
                int index = nodes.IndexOf(this);
                index--;
                if (index >= 0 && index < nodes.Count)
                    return nodes[index];
            }
            return null;
        }

        public CAMInstructionNode NextNode(List<CAMInstructionNode> nodes)
        {
            if (nodes.Contains(this))
            {
                int index = nodes.IndexOf(this);
                index++;
                if (index >= 0 && index < nodes.Count)
                    return nodes[index];
            }
            return null;
        }

        /// <summary>
        /// Each present target's MatInActiveWobj premultiplied by matWobj, in Target1, Target2
        /// order.
        /// </summary>
        public List<Matrix4> GetPreviewNodeList(Matrix4 matWobj)
        {
            System.Collections.Generic.List<Matrix4> matList = new System.Collections.Generic.List<Matrix4>();
            if (Target1 != null)
                matList.Add(matWobj * Target1.MatInActiveWobj);
            if (Target2 != null)
                matList.Add(matWobj * Target2.MatInActiveWobj);
            return matList;
        }
    }
}

/*
 * Holds the per-point frame data of a machining path and saves it with protobuf-net.
 * CAMInstructionNode attaches a PosInfo to a robot instruction. PosInfo keeps the robot,
 * compensation and tool frames plus the process type and direction. It flattens the three frames
 * into one array of 18 doubles just before serialization and rebuilds them just after
 * deserialization. PosInfoCollection is an ArrayList-backed list of PosInfo that can also map
 * every entry from work-object to global coordinates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using ProtoBuf;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// A RobotInstructionNode carrying the position info of its point
    /// </summary>
    [Serializable, ProtoContract(SkipConstructor=true)]
    public class CAMInstructionNode:RobotInstructionNode
    {
        /// <summary>
        /// With SkipConstructor set, protobuf-net does not run this initializer when loading, so
        /// the field depends on member 1 being present in the data; IsRequired makes sure it is
        /// always written.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public PosInfo PositionInfo = new PosInfo(); /**< The position info of the current point in global CS. */
        /// <summary>
        /// Create a CAMInstructionNode from PosInfo and RobotInstructionNode
        /// </summary>
        /// <param name="pi">PosInfo</param>
        /// <param name="node">RobotInstructionNode</param>
        public CAMInstructionNode(PosInfo pi, RobotInstructionNode node)
        {
            //Assign Local variable
            pi.CopyTo(PositionInfo);           
            //Generate Instruction
            node.CopyTo(this);
        }
        /// <summary>overload Clone method</summary>
        public override RobotInstructionNode Clone()
        {
            // Passing this object as both sources gives the clone its own PosInfo object, filled
            // from this one's values, plus whatever node.CopyTo copies from the instruction.
            CAMInstructionNode camIns = new CAMInstructionNode(PositionInfo, this);
            return camIns;
        }
        /// <summary>
        /// Create a Process instruction
        /// </summary>
        /// <param name="rtarg1">RobotTarget</param>
        /// <param name="process">Process Type</param>
        /// <param name="move">Movetype</param>
        public CAMInstructionNode(RobotTarget rtarg1, ProcessType process, MoveType move)
            : base(MoveType.JOINT, rtarg1, 0.0)
        {
            // All three frames start equal to the target's matrix, and IsCCW and HValue keep their
            // defaults of false and 0. The base is built with MoveType.JOINT, and MotionType is
            // then set from move.
            PositionInfo = new PosInfo();
            PositionInfo.TCSMat = PositionInfo.RCSMat = PositionInfo.CCSMat = rtarg1.Mat;
            PositionInfo.Type = process;
            this.ProcessType = process;

            this.MotionType = move;
        }
    }
    /// <summary>
    /// Save the position information. 
    /// </summary>
    [Serializable, ProtoContract(SkipConstructor=true)]
    public class PosInfo
    {
        /// <summary>
        /// The RCS matrix in global CS.
        /// </summary>
        public Matrix4 RCSMat;

        /// <summary>
        /// The CCS matrix in global CS.
        /// </summary>
        public Matrix4 CCSMat;

        /// <summary>
        /// The TCS matrix in global CS.
        /// </summary>
        public Matrix4 TCSMat;
        /// <summary>
        /// Only this buffer carries the frames in saved data: the three Matrix4 fields have no
        /// ProtoMember and are rebuilt from it after loading. Tags 1 to 4 identify members in
        /// stored data and must stay unchanged for existing data to load.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        private double[] Buf
        {
            get;
            set;
        }
        /// <summary>
        /// The Height of the matrix.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public double HValue;

        /// <summary>
        /// The Tool Direction
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public bool IsCCW;
        /// <summary>
        /// The Process Type.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public ProcessType Type
        {
            get;
            set;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public PosInfo() { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Process Type</param>
        /// <param name="rcsMtx">Robot Coordinate System's Matrix</param>
        /// <param name="ccsMtx">Compensation Coordinate System's Matrix</param>
        /// <param name="tcpMtx">Tool Coordinate System's Matrix</param>
        /// <param name="ccwDirection">Indicate whether CCW direction or not</param>
        public PosInfo(ProcessType type, Matrix4 rcsMtx, Matrix4 ccsMtx, Matrix4 tcpMtx, bool ccwDirection)
        {
            // HValue is not set here and stays 0.
            Type = type;
            RCSMat = rcsMtx;
            CCSMat = ccsMtx;
            TCSMat = tcpMtx;
            IsCCW = ccwDirection;
        }
        /// <summary>
        /// Complete the information saving. 
        /// </summary>
        [ProtoBeforeSerialization()]
        public void ProtoBeforeSerialization()
        {
            // Layout: 0-2 hold the RCS translation and 3-5 its EulerZYX angles, 6-11 hold the same
            // pair for CCS, and 12-17 hold it for TCS. For example, TCS's third Euler angle lands
            // at 15 + 2 = 17. Any change here must be mirrored in ProtoAfterDeserialization.
            Buf = new double[18];
            var trans = RCSMat.Translation;
            var euler = RCSMat.EulerZYX;
            int num = 0;

            for (num = 0; num < 3; num++) { Buf[num] = trans[num]; }
            for(num = 0; num < 3;num++){Buf[num + 3] = euler[num];}

            trans = CCSMat.Translation;
            euler = CCSMat.EulerZYX;
            num = 0;

            for (num = 0; num < 3; num++) { Buf[num + 6] = trans[num]; }
            for (num = 0; num < 3; num++) { Buf[num + 9] = euler[num]; }

            trans = TCSMat.Translation;
            euler = TCSMat.EulerZYX;
            num = 0;
            for (num = 0; num < 3; num++) { Buf[num + 12] = trans[num]; }
            for (num = 0; num < 3; num++) { Buf[num + 15] = euler[num]; }
        }
        /// <summary>
        /// Complete the information Deserialization needed.
        /// </summary>
        [ProtoAfterDeserialization()]
        public void ProtoAfterDeserialization()
        {
            // Reads the same offsets written before serialization and builds each frame from its
            // translation vector and its Euler vector, so Buf must hold all 18 values.
            RCSMat = new Matrix4(new Vector3(Buf[0],Buf[1],Buf[2]),new Vector3(Buf[3],Buf[4],Buf[5]));
            CCSMat = new Matrix4(new Vector3(Buf[6], Buf[7], Buf[8]), new Vector3(Buf[9], Buf[10], Buf[11]));
            TCSMat = new Matrix4(new Vector3(Buf[12], Buf[13], Buf[14]), new Vector3(Buf[15], Buf[16], Buf[17]));
        }

        /// <summary>
        /// copy itself to another PosInfo.
        /// </summary>
        /// <param name="pi">PosInfo</param>
        public void CopyTo(PosInfo pi)
        {
            // Copies every member except HValue and Buf, so the target keeps its own values for
            // those.
            pi.RCSMat = RCSMat;
            pi.CCSMat = CCSMat;
            pi.TCSMat = TCSMat;
            pi.Type = Type;
            pi.IsCCW = IsCCW;
        }

        /// <summary>
        /// Whether is departing
        /// </summary>
        /// <returns>True if it is departing part</returns>
        public bool IsDeparting()
        {
            // Departing, SlewDeparting and JetRetreat count as departing. No type counts as both
            // departing and approaching, and every other type returns false from both checks.
            if (Type == ProcessType.Departing || Type == ProcessType.SlewDeparting ||
                Type == ProcessType.JetRetreat)
                return true;

            return false;
        }
        /// <summary>
        /// Whether is approaching
        /// </summary>
        /// <returns>True if it is approaching part</returns>
        public bool IsApproach()
        {
            // UsedToMove is grouped with the approach types here.
            if (Type == ProcessType.UsedToMove || Type == ProcessType.Approaching ||
                Type == ProcessType.JetApproach)
                return true;

            return false;
        }
    }
    /// <summary>
    /// Collection containing list of PosInfo objects.
    /// </summary>
    [Serializable, ProtoContract(SkipConstructor = true)]
    public class PosInfoCollection : ICollection
    {
        /// <summary>The storage of the collection.</summary>
        [ProtoMember(1)]
        private System.Collections.ArrayList DataArray = new System.Collections.ArrayList();
        /// <summary>
        /// The getter uses as, so an element that is not a PosInfo, including null, which Add and
        /// the setter accept, reads back as null.
        /// </summary>
        public PosInfo this[int index]
        {
            get { return DataArray[index] as PosInfo; }
            set{DataArray[index]=value;}
        }
        /// <summary>Constructor</summary>
        public PosInfoCollection() { }
        /// <summary>Ensures the storage exists after loading, since the initializer is skipped.</summary>
        [ProtoAfterDeserialization()]
        private void EnsureDataArray()
        {
            if (DataArray == null)
                DataArray = new System.Collections.ArrayList();
        }
        /// <summary>
        /// The is Synchronized to be true or false.  This property cannot be assigned to in user code. 
        /// </summary>
        /// <returns>False|True</returns>///
        public bool IsSynchronized { get { return false; } }
        /// <summary>
        /// The SyncRoot to be object.  This property cannot be assigned to in user code. 
        /// </summary>
        /// <returns>object</returns>
        public object SyncRoot { get { return this; } }
        /// <summary>
        /// The add method to add a PosInfo 
        /// </summary>
        /// <param name="Positions">PosInfo</param>
        public void Add(PosInfo Positions)
        {
            DataArray.Add(Positions);
        }
        /// <summary>
        /// The add method to add a Collection 
        /// </summary>
        /// <param name="Positions">PosInfoCollection</param>
        public void AddRange(PosInfoCollection Positions)
        {
            // ArrayList.AddRange takes any ICollection, so the items of the given collection are
            // enumerated and appended in order.
            DataArray.AddRange(Positions);
        }
        /// <summary>
        /// The insert method to insert a PosInfo by an index
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="Position">PosInfo</param>
        public void Insert(int index, PosInfo Position)
        {
            // An index outside 0..Count, or a null position, is ignored without error, whereas
            // RemoveAt and the indexer let ArrayList throw for a bad index. An index equal to
            // Count appends.
            if (index >= 0 && index <= DataArray.Count && Position != null)
                DataArray.Insert(index, Position);
        }
        /// <summary>
        /// RemoveAt method to remove a PosInfo with a specified index
        /// </summary>
        /// <param name="index">The index</param>
        public void RemoveAt(int index)
        {
            DataArray.RemoveAt(index);
        }
        /// <summary>
        /// read only. 
        /// </summary>
        /// <returns>DataArray.Count</returns>
        public int Count { get { return DataArray.Count; } }
        /// <summary>
        /// Method to Clear the data collection
        /// </summary>
        public void Clear()
        {
            DataArray.Clear();
        }
        /// <summary>
        /// The IEnumerator is needed for ICollection
        /// </summary>
        /// <returns>IEnumerator</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return DataArray.GetEnumerator();
        }
        /// <summary>method to copy to an Array</summary> 
        public void CopyTo(Array array, Int32 index)
        {
            DataArray.CopyTo(array, index);
        }
        /// <summary>method to convert Collection's local matrix to Global one</summary>
        public PosInfoCollection ToGlobal(Matrix4 Wobj)
        {
            // Builds a new collection and leaves this one unchanged. Each frame is premultiplied
            // by Wobj to express a work-object-local point globally. For example, with Wobj a pure
            // translation by (100,0,0), a local RCS origin at (0,0,0) becomes (100,0,0). HValue is
            // not carried over.
            PosInfoCollection temp = new PosInfoCollection();
            foreach (PosInfo Pos in this)
            {
                temp.Add(new PosInfo(Pos.Type, Wobj.Multiply(Pos.RCSMat), Wobj.Multiply(Pos.CCSMat), Wobj.Multiply(Pos.TCSMat), Pos.IsCCW));
            }
            return temp;
        }
    }
}

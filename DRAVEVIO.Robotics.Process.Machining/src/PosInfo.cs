/*
 * Holds one path point as three frames with a process type and arc direction, plus a collection of
 * such points that can be reversed or moved into another frame. For protobuf, each PosInfo
 * flattens its three matrices into an 18-double buffer before writing and rebuilds them after
 * reading. Name and MotionType have no proto member, so they are not carried through
 * serialization. PosInfoCollection keeps its points in an ArrayList. Its Reverse rewrites process
 * and motion types so that a reversed path still opens segments and arcs in the expected order.
 */
using System;
using System.Collections;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using ProtoBuf;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// SkipConstructor means a deserialized instance does not get the Linear MotionType set by the
    /// parameterless constructor.
    /// </summary>
    [System.SerializableAttribute]
    [ProtoContractAttribute(SkipConstructor = true)]
    public class PosInfo
    {
        /// <summary>
        /// The three frames are serialized only through Buf, not directly.
        /// </summary>
        public Matrix4 RCSMat;
        public Matrix4 CCSMat;
        public Matrix4 TCSMat;

        [ProtoMemberAttribute(3, IsRequired = true)]
        public double HValue;

        [ProtoMemberAttribute(4, IsRequired = true)]
        public bool IsCCW;

        #region Get and Set property

        [ProtoMemberAttribute(1, IsRequired = true)]
        private double[] Buf { get; set; }

        [ProtoMemberAttribute(2, IsRequired = true)]
        public ProcessType Type { get; set; }

        public string Name { get; set; }

        public e_MotionType MotionType { get; set; }

        #endregion

        #region Advance function
        public PosInfo()
        {
            MotionType = e_MotionType.Linear;
        }
        public PosInfo(e_MotionType motionType, ProcessType type, Matrix4 rcsMtx, Matrix4 ccsMtx,
            Matrix4 tcpMtx, bool ccwDirection)
        {
            MotionType = motionType;
            this.Type = type;
            this.RCSMat = rcsMtx;
            this.CCSMat = ccsMtx;
            this.TCSMat = tcpMtx;
            this.IsCCW = ccwDirection;
        }
        #endregion

        #region Public function

        /// <summary>
        /// Layout per matrix is translation, then ZYX Euler angles: RCSMat at 0-5, CCSMat at 6-11,
        /// TCSMat at 12-17.
        /// </summary>
        [ProtoBeforeSerializationAttribute()]
        public void ProtoBeforeSerialization()
        {
            //Copy the matrix in to a common array
            this.Buf = new double[18];
            Vector3 r = RCSMat.Translation;
            Vector3 e = RCSMat.EulerZYX;
            for (int i = 0; i < 3; i++) this.Buf[i] = r[i];
            for (int i = 0; i < 3; i++) this.Buf[i + 3] = e[i];
            r = CCSMat.Translation;
            e = CCSMat.EulerZYX;
            for (int i = 0; i < 3; i++) this.Buf[i + 6] = r[i];
            for (int i = 0; i < 3; i++) this.Buf[i + 9] = e[i];
            r = TCSMat.Translation;
            e = TCSMat.EulerZYX;
            for (int i = 0; i < 3; i++) this.Buf[i + 12] = r[i];
            for (int i = 0; i < 3; i++) this.Buf[i + 15] = e[i];
        }
        /// <summary>
        /// Reverses ProcessBeforeSerialization's layout. Buf must hold all 18 values, and each
        /// frame is rebuilt from its translation and Euler vectors.
        /// </summary>
        [ProtoAfterDeserializationAttribute()]
        public void ProtoAfterDeserialization()
        {
            RCSMat = new Matrix4(
                new Vector3(Buf[0], Buf[1], Buf[2]),
                new Vector3(Buf[3], Buf[4], Buf[5]));
            CCSMat = new Matrix4(
                new Vector3(Buf[6], Buf[7], Buf[8]),
                new Vector3(Buf[9], Buf[10], Buf[11]));
            TCSMat = new Matrix4(
                new Vector3(Buf[12], Buf[13], Buf[14]),
                new Vector3(Buf[15], Buf[16], Buf[17]));
        }
        /// <summary>
        /// Copies frames, type, direction and name by assignment. MotionType and HValue of pi are
        /// left as they were.
        /// </summary>
        public void CopyTo(PosInfo pi)
        {
            pi.RCSMat = RCSMat;
            pi.CCSMat = CCSMat;
            pi.TCSMat = TCSMat;
            pi.Type = Type;
            pi.IsCCW = IsCCW;
            pi.Name = Name;
        }

        /// <summary>
        /// True for any of the three departing process types. IsApproach does the same for the
        /// approach types.
        /// </summary>
        public bool IsDeparting()
        {
            if (this.Type == ProcessType.DepartEnd ||
                this.Type == ProcessType.DepartStart ||
                this.Type == ProcessType.DepartVia)
                return true;
            else
                return false;
        }

        public bool IsApproach()
        {
            if (this.Type == ProcessType.ApproachEnd ||
                this.Type == ProcessType.ApproachStart ||
                this.Type == ProcessType.ApproachVia)
                return true;
            else
                return false;
        }
        #endregion
    }

    [System.SerializableAttribute]
    [ProtoContractAttribute(SkipConstructor = true)]
    public class PosInfoCollection : ICollection
    {
        /// <summary>
        /// Motion types of the arc pattern: a linear lead point followed by via and end point
        /// pairs. ReverseCircularMotionTypes reads its first, last and middle entries.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public static e_MotionType[] CircularMotionOrder =
        {
            e_MotionType.Linear, e_MotionType.CircularVia, e_MotionType.Circular,
            e_MotionType.CircularVia, e_MotionType.Circular
        };

        [ProtoMemberAttribute(1)]
        private ArrayList DataArray = new ArrayList();
        #region Advance function
        public PosInfoCollection()
        {
        }
        #endregion

        #region Get and Set property
        /// <summary>
        /// Reads with an as-cast, which yields null for an element that is not a PosInfo.
        /// </summary>
        public PosInfo this[int index]
        {
            get { return DataArray[index] as PosInfo; }
            set { DataArray[index] = value; }
        }

        #region ICollection interface implement
        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }
        #endregion
        #endregion

        #region ICollection Function
        public IEnumerator GetEnumerator()
        {
            return DataArray.GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            DataArray.CopyTo(array, index);
        }

        public int IndexOf(object obj)
        {
            return DataArray.IndexOf(obj);
        }

        public ArrayList GetRange(int index, int count)
        {
            return DataArray.GetRange(index, count);
        }
        #endregion

        /// <summary>
        /// The type rewrites run before DataArray.Reverse so that ReverseCircularMotionTypes works
        /// on the original indices. Start and end markers swap so the reversed path still begins at
        /// a ProcStart. Every element must be a PosInfo for the foreach cast to succeed.
        /// </summary>
        public void Reverse()
        {
            foreach (PosInfo item in this)
            {
                if (item.Type == ProcessType.ProcStart)
                    item.Type = ProcessType.ProcEnd;
                else if (item.Type == ProcessType.ProcEnd)
                    item.Type = ProcessType.ProcStart;
            }

            ReverseCircularMotionTypes();
            DataArray.Reverse();
        }

        /// <summary>
        /// Scans backward for a Linear point that opens an arc pattern and swaps the Linear and
        /// Circular at the pattern's two ends, so the reversed list again reads Linear first.
        /// Example: indices 2 to 6 holding Linear, CircularVia, Circular, CircularVia, Circular get
        /// Circular at 2 and Linear at 6. After reversal they read Linear, CircularVia, Circular,
        /// CircularVia, Circular.
        /// </summary>
        private void ReverseCircularMotionTypes()
        {
            e_MotionType[] arr = new e_MotionType[CircularMotionOrder.Count()];
            CircularMotionOrder.CopyTo(arr, 0);
            arr.Reverse();

            int count = CircularMotionOrder.Count();
            e_MotionType first = CircularMotionOrder[0];
            e_MotionType last = CircularMotionOrder[count - 1];
            for (int i = this.Count - 1; i >= 0; i--)
            {
                if (this[i].MotionType == first)
                {
                    // Full five-entry pattern. The check i + count - 1 < Count keeps every index
                    // tested here in range.
                    if (i + count - 1 < this.Count && this[i + count - 1].MotionType == last
                        && this[i + count - 2].MotionType == CircularMotionOrder[count - 2]
                        && this[i + count - 3].MotionType == CircularMotionOrder[count - 3]
                        && this[i + count - 4].MotionType == CircularMotionOrder[count - 4])
                    {
                        this[i].MotionType = last;
                        this[i + count - 1].MotionType = first;
                    }
                    else if (i + count - 3 < this.Count && this[i + count - 3].MotionType == last
                        && this[i + count - 4].MotionType == CircularMotionOrder[count - 4])
                    {
                        // Shorter three-entry pattern (Linear, CircularVia, Circular), so its ends
                        // are at i and i + 2.
                        this[i].MotionType = last;
                        this[i + 2].MotionType = first;
                    }
                }
            }
        }

        public void Add(PosInfo Positions)
        {
            DataArray.Add(Positions);
        }

        /// <summary>
        /// Appends the same PosInfo references, not copies.
        /// </summary>
        public void AddRange(PosInfoCollection Positions)
        {
            DataArray.AddRange(Positions);
        }

        /// <summary>
        /// Does nothing for a null Position or an index outside 0..Count.
        /// </summary>
        public void Insert(int index, PosInfo Position)
        {
            if (index >= 0 && index <= DataArray.Count && Position != null)
                DataArray.Insert(index, Position);
        }

        public void RemoveAt(int index)
        {
            DataArray.RemoveAt(index);
        }

        public int Count
        {
            get { return DataArray.Count; }
        }

        public void Clear()
        {
            DataArray.Clear();
        }


        /// <summary>
        /// Builds a new collection whose frames are Wobj times the originals. Motion type, process
        /// type and direction carry over, while Name and HValue start unset.
        /// </summary>
        public PosInfoCollection ToGlobal(Matrix4 Wobj)
        {
            PosInfoCollection re = new PosInfoCollection();
            foreach (PosInfo info in this)
            {
                re.Add(new PosInfo(info.MotionType, info.Type,
                    Wobj.Multiply(info.RCSMat),
                    Wobj.Multiply(info.CCSMat),
                    Wobj.Multiply(info.TCSMat), info.IsCCW));
            }
            return re;
        }
    }
}

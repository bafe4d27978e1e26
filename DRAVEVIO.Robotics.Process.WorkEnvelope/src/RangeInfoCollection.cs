/*
 * Keeps an ordered list of RangeInfo rows, a list of column names and a display name. Rows sit in
 * an untyped ArrayList, and CopyTo, Count and GetEnumerator expose that list through ICollection.
 * RobotWorkspace fills one with contour points and names it after the robot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public class RangeInfoCollection : ICollection
    {
        List<string> _paraNames = new List<string>();
        ArrayList _rangeInfos = new ArrayList();
        string _name = string.Empty;


        public RangeInfoCollection()
        {}
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The first token loses everything up to and including its first '%', so a title of %X,
        /// tab, Z gives the names X and Z. Without a '%', IndexOf returns -1, Substring(0) keeps
        /// the token whole, and a null or empty line leaves no names.
        /// </summary>
        public RangeInfoCollection(string titleLine)
        {
            _paraNames.Clear();
            if (string.IsNullOrEmpty(titleLine)) return;
            var tokens = titleLine.Split('\t');
            if (tokens.Length <= 0) return;
            var index = tokens[0];
            tokens[0] = index.Substring(index.IndexOf('%') + 1);
            _paraNames.AddRange(tokens.ToArray());
        }
        public List<string> ParaNames
        {
            get { return _paraNames; }
            set { _paraNames = value; }
        }

        /// <summary>
        /// Casts back from the ArrayList; Add and Insert accept only RangeInfo, so rows put in
        /// through them cast without error.
        /// </summary>
        public RangeInfo this[int index]
        {
            get { return (RangeInfo) _rangeInfos[index]; }
        }
        #region ICollection Interface Implementation
        public void CopyTo(System.Array a, int index)
        {
            _rangeInfos.CopyTo(a, index);
        }
        public int Count
        {
            get
            {
                return _rangeInfos.Count;
            }
        }

        /// <summary>
        /// The collection itself serves as the lock object; nothing here locks it.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return this;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }
        public System.Collections.IEnumerator GetEnumerator()
        {
            return _rangeInfos.GetEnumerator();
        }
        #endregion

        public void Add(RangeInfo newObject)
        {
            _rangeInfos.Add(newObject);
        }

        public void Clear()
        {
            _rangeInfos.Clear();
        }

        /// <summary>
        /// RangeInfo does not override Equals, so IndexOf and Remove match by reference; IndexOf
        /// gives -1 when the row is absent.
        /// </summary>
        public int IndexOf(RangeInfo rangeInfo)
        {
            return _rangeInfos.IndexOf(rangeInfo);
        }

        public void Insert(int index, RangeInfo rangeInfo)
        {
            _rangeInfos.Insert(index, rangeInfo);
        }

        public void Remove(RangeInfo rangeInfo)
        {
            _rangeInfos.Remove(rangeInfo);
        }

        public void RemoveAt(int index)
        {
            _rangeInfos.RemoveAt(index);
        }

        public RangeInfo[] ToArray()
        {
            var infos = new RangeInfo[_rangeInfos.Count];
            _rangeInfos.CopyTo(infos);
            return infos;
        }
    }
}

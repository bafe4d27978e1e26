/*
 * Keeps a list of inclusive index ranges ordered by start, joining a new range to a neighbour when
 * one ends right where the other begins. Add walks the list and asks MergeTwoRangeDatas whether
 * the new range touches the current entry and on which side it lies. It then widens that entry,
 * inserts before it, or appends at the end. Ranges that overlap without touching are stored as
 * separate entries.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// contain start index and end index of node collection
    /// </summary>
    public struct IndexRangeData
    {
        public int StartIndex;
        public int EndIndex;
        public IndexRangeData(int start, int end)
        {
            StartIndex = start;
            EndIndex = end;
        }
        /// <summary>
        /// Both ends count, so start 3 and end 7 give 5.
        /// </summary>
        public int IndexLength
        {
            get
            {
                return EndIndex - StartIndex + 1;
            }
        }
    }
    public class IndexRangeCollection
    {
        private List<IndexRangeData> _listRangeData;
        public IndexRangeCollection()
        {
            _listRangeData = new List<IndexRangeData>();
        }

        /// <summary>
        /// Example: with [0..4] and [10..14] stored, adding [5..9] first widens entry 0 to [0..9].
        /// It then joins [10..14] to give [0..14] and removes the second entry.
        /// </summary>
        public void Add(IndexRangeData rangeData)
        {
            if (_listRangeData.Count == 0)
            {
                _listRangeData.Add(rangeData);
            }
            else
            {
                bool indexInFront = false;
                for (int i = 0; i < _listRangeData.Count; i++)
                {
                    IndexRangeData front = _listRangeData[i];
                    if (MergeTwoRangeDatas(ref front, rangeData, out indexInFront))
                    {
                        // Extending forward can close the gap to the next entry, so that entry is
                        // tried as well and dropped if joined.
                        if (indexInFront && i < _listRangeData.Count - 1)
                        {
                            IndexRangeData otherSideRange = _listRangeData[i + 1];
                            if (MergeTwoRangeDatas(ref front, otherSideRange, out indexInFront))
                            {
                                _listRangeData.RemoveAt(i + 1);
                            }
                        }
                        _listRangeData[i] = front;
                        return;
                    }
                    else if (!indexInFront)
                    {
                        // The current entry starts at or after the new range, so inserting here
                        // keeps the list ordered by start.
                        _listRangeData.Insert(i, rangeData);
                        return;
                    }
                    else if (i == _listRangeData.Count - 1)
                    {
                        _listRangeData.Add(rangeData);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Widens firstRange in place when otherRange ends just before it or starts just after it.
        /// isFirstRangeInFront is true when firstRange grew forward, or, without a merge, when
        /// firstRange starts earlier.
        /// </summary>
        private bool MergeTwoRangeDatas(ref IndexRangeData firstRange, IndexRangeData otherRange, out bool isFirstRangeInFront)
        {
            bool isMerge = false;
            isFirstRangeInFront = false;
            if (firstRange.StartIndex == otherRange.EndIndex + 1)
            {
                firstRange.StartIndex = otherRange.StartIndex;
                isMerge = true;
                isFirstRangeInFront = false;
            }
            else if (firstRange.EndIndex == otherRange.StartIndex - 1)
            {
                firstRange.EndIndex = otherRange.EndIndex;
                isMerge = true;
                isFirstRangeInFront = true;
            }
            else
            {
                isFirstRangeInFront = firstRange.StartIndex < otherRange.StartIndex;
            }
            return isMerge;
        }

        public int Count
        {
            get
            {
                return _listRangeData.Count;
            }
        }

        public IndexRangeData this[int index]
        {
            get
            {
                return _listRangeData[index];
            }
        }
    }
}

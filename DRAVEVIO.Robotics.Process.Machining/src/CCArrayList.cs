/*
 * Wraps a non-generic ArrayList as a generic ICollection<T>. Items are stored as objects and cast
 * back to T on every read. The companion enumerator walks the collection by index through the
 * public indexer and Count, so each MoveNext reads the live list rather than a snapshot. Contains
 * and Remove call T.Equals, so they match by whatever equality T defines.
 */
using System.Diagnostics;
using System.Collections;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class CCArrayList<T> : ICollection<T>
    {
        public T this[int index]
        {
            get { return (T)LsArray[index]; }
        }

        /// <summary>
        /// Scans from the front and stops at the first match. obj must not be null because Equals
        /// is called on it.
        /// </summary>
        public bool Contains(T obj)
        {
            for (int i = 0; i < LsArray.Count; ++i)
            {
                T tObj = (T)LsArray[i];
                if (obj.Equals(tObj))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Removes only the first element equal to obj, so later duplicates stay. Returns false
        /// when nothing matched.
        /// </summary>
        public bool Remove(T obj)
        {
            bool isRemove = false;
            for (int i = 0; i < LsArray.Count; i++)
            {
                if (((T)LsArray[i]).Equals(obj))
                {
                    LsArray.RemoveAt(i);
                    isRemove = true;
                    break;
                }
            }
            return isRemove;
        }

        public void RemoveAt(int index)
        {
            LsArray.RemoveAt(index);
        }
        public int Count
        {
            get { return LsArray.Count; }
        }

        public void Add(T obj)
        {
            LsArray.Add(obj);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new LsEnumerator<T>(this);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new LsEnumerator<T>(this);
        }

        #region Array List Function
        /// <summary>
        /// Backing store exposed to callers as a public field. Items added here directly skip the T
        /// typing and throw on the cast when read back if they are not a T.
        /// </summary>
        public ArrayList LsArray = new ArrayList();

        public void Clear()
        {
            LsArray.Clear();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
        }

        public bool IsReadOnly
        {
            get { return false; }
        }
        #endregion
    }


    public class LsEnumerator<T> : IEnumerator<T>
    {
        CCArrayList<T> _collection;
        int curIndex;
        T curBox;


        public LsEnumerator(CCArrayList<T> collection)
        {
            _collection = collection;
            curIndex = -1;
            curBox = default(T);
        }

        /// <summary>
        /// curIndex starts at -1, so the first call moves to index 0. Past the end it returns false
        /// and leaves Current at the last item read.
        /// </summary>
        public bool MoveNext()
        {
            //Avoids going beyond the end of the collection.
            if (++curIndex >= _collection.Count)
            {
                return false;
            }
            else
            {
                // Set current box to next item in collection.
                curBox = _collection[curIndex];
            }
            return true;
        }

        public void Reset() { curIndex = -1; }


        void System.IDisposable.Dispose()
        {
        }

        public T Current { get { return curBox; } }
        object System.Collections.IEnumerator.Current { get { return Current; } }
    }
}

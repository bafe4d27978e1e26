/*
 * Wraps an ArrayList as a non-generic collection of wire faces, giving typed add, insert, remove
 * and lookup. Helpers pull out each face's wire, or find the face that owns a given wire.
 * Contains, IndexOf and Remove go through ArrayList, which compares items with Equals.
 */
using System;
using System.Collections;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.MachiningApplication
{
	[Serializable]
	public class WireFaceCollection: ICollection
	{
		public WireFaceCollection()
		{
		}
		private ArrayList _wireFaces=new ArrayList();

		public WireFace this[int index]
		{
			get
			{
				return _wireFaces[index] as WireFace;
			}
			set
			{
				_wireFaces[index]=value;
			}
		}

		public int Count
		{
			get
			{
				return _wireFaces.Count;
			}
		}
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public object SyncRoot
		{
			get
			{
				return this;
			}
		}

		public void Add(WireFace wireFace)
		{
			_wireFaces.Add(wireFace);
		}

		/// <summary>
		/// Accepts any ICollection with no type check, so items that are not WireFace objects can
		/// enter the list. The indexer then reads them as null.
		/// </summary>
		public void AddRange(ICollection c)
		{
			_wireFaces.AddRange(c);
		}

		public int IndexOf(WireFace wireFace)
		{
			return _wireFaces.IndexOf(wireFace);
		}

		public void Clean()
		{
			_wireFaces.Clear();
		}

		public bool Contains(WireFace wireFace)
		{
			return _wireFaces.Contains(wireFace);
		}

		public void CopyTo(Array array, int index)
		{
			_wireFaces.CopyTo(array,index);
		}
		
		public IEnumerator GetEnumerator()
		{
			return _wireFaces.GetEnumerator();
		}

		/// <summary>
		/// Returns the wires in list order, one wire per face.
		/// </summary>
		public Wire[] GetWires()
		{
			List<Wire> wires=new List<Wire>();
			foreach(object obj in _wireFaces)
			{
				WireFace wireFace=obj as WireFace;
				wires.Add(wireFace.Wire);
			}
			return wires.ToArray();
		}

		/// <summary>
		/// Returns the first face whose wire Equals the given wire, or null if none does.
		/// </summary>
		public WireFace GetWireFaceByWire(Wire wire)
		{
			foreach(object obj in _wireFaces)
			{
				WireFace face=obj as WireFace;
				if(face.Wire.Equals(wire))
					return face;
			}
			return null;
		}

		public void Insert(int index, WireFace wireFace)
		{
			_wireFaces.Insert(index,wireFace);
		}

		public void Remove(WireFace wireFace)
		{
			_wireFaces.Remove(wireFace);
		}

		public void RemoveAt(int index)
		{
			_wireFaces.RemoveAt(index);
		}

		/// <summary>
		/// The foreach casts each entry to WireFace, so an entry of another type throws
		/// InvalidCastException.
		/// </summary>
		public WireFace[] ToArray()
		{
			List<WireFace> wireFaces=new List<WireFace>();
			foreach(WireFace wireFace in _wireFaces)
				wireFaces.Add(wireFace);
			return wireFaces.ToArray();
		}
	}
}

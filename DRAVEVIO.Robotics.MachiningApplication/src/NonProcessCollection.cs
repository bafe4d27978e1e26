/*
 * Wraps an ArrayList as a non-generic collection of non-process templates, with list-style add,
 * insert, remove and lookup. IndexOf and Contains compare references, not values. FindTemplate
 * walks the list in order and returns the first template with a matching name, or null if none
 * matches.
 */
using System;
using System.Collections;

namespace DRAVEVIO.Robotics.MachiningApplication
{
	[Serializable]
	public class NonProcessCollection: ICollection
	{
		public NonProcessCollection()
		{}

		private ArrayList DataArray=new ArrayList();
		/// <summary>
		/// Reads use 'as', so an entry that is not a NonProcessTemplate comes back as null instead
		/// of throwing.
		/// </summary>
		public NonProcessTemplate this [int index]
		{
			get
			{
				return DataArray[index] as NonProcessTemplate ;
				
			}
			set
			{
				DataArray[index]=value;
			}
		}

		public int Add(object temp)
		{
			DataArray.Add(temp);
			return 0;
		}

		public void RemoveAt(int index)
		{
			DataArray.RemoveAt(index);
		}

		public void Remove(object value)
		{
			RemoveAt(IndexOf(value));	
		}

		/// <summary>
		/// The comparison is == on object, so only the very same instance matches. The result is -1
		/// when no entry matches.
		/// </summary>
		public int IndexOf (object  value)
		{
			int index=-1;
			for (int i=0;i<this.Count;i++)
			{
				if (this.DataArray[i]==value)
				{
					index=i;
					break;
				}
			}
			return index;
		}

		/// <summary>
		/// An index equal to Count appends to the end. Any index outside 0..Count is ignored
		/// without error.
		/// </summary>
		public void Insert (int index,object value)
		{
			if(index<=this.Count && index>=0)
				this.DataArray.Insert(index,value);
		}

		public bool Contains (object value)
		{
			bool  blStatus=false;
			for (int i=0;i<this.Count;i++)
			{
				if (this.DataArray[i]==value)
				{
					blStatus=true;
					break;
				}
			}
			return blStatus;
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public int Count
		{
			get
			{ 
				return DataArray.Count;
			}
		}

		public void Clear ( )
		{
			this.DataArray.Clear ( );
		}

		/// <summary>
		/// Returns the internal list itself, so changes made through it change this collection.
		/// </summary>
		public ArrayList ArrayObj
		{
			get
			{
				return DataArray;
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

		public System.Collections.IEnumerator GetEnumerator()
		{
			return DataArray.GetEnumerator();
		}
		
		public void CopyTo(System.Array array, int index)
		{
			DataArray.CopyTo(array,index);
		}
		public NonProcessTemplate FindTemplate(string name)
		{
			for(int i=0;i<Count;i++)
			{
				if(this[i].Name==name)
					return this[i];
			}
			return null;
		}
	}
}

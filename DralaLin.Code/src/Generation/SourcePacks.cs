/*
 * Keeps SourcePack objects in an ArrayList and exposes them, in insertion order, as a non-generic
 * ICollection. It is not synchronized and its SyncRoot is the collection itself, so callers
 * sharing it across threads must lock on SyncRoot.
 */
using System;
using System.Collections;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// A collection of source packs.
	/// </summary>
	public class SourcePacks : ICollection
	{
		private ArrayList items;
		
		public SourcePacks()
		{
			items = new ArrayList();
		}

		public SourcePacks(SourcePack sp)
		{
			items = new ArrayList();
			this.Add(sp);
		}

		public SourcePacks(SourcePacks sps)
		{
			items = new ArrayList();
			this.AddRange(sps);
		}
		
		public void Add(SourcePack source)
		{
			items.Add(source);
		}

		public void AddRange(SourcePacks sps)
		{
			// ArrayList.AddRange appends the packs of sps in their enumeration order; a null sps
			// throws ArgumentNullException.
			items.AddRange(sps);
		}
		
		public int Count
		{
			get
			{
				return items.Count;
			}
		}
		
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
		
		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
		
		public void CopyTo(Array array, int index)
		{
			items.CopyTo(array, index);
		}
	}
}

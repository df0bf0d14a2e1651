/*
 * A typed, serializable list of LogCategory items built on CollectionBase; every operation goes
 * through the base List, and the indexer casts entries back to LogCategory.
 */
using System;
using System.Collections;

namespace PseudoPad {
	[Serializable()]
	internal class LogCategories:CollectionBase {
		#region Constructors
		public LogCategories() : base() { }
		/// <summary>
		/// Copies the items of the given collection one by one, in order; a null argument throws
		/// when AddRange reads its Count.
		/// </summary>
		public LogCategories(LogCategories value) {
			this.AddRange(value);
		}
		public LogCategories(LogCategory[] value) {
			this.AddRange(value);
		}
		#endregion
		#region Properties
		public LogCategory this[int index] {
			get { return ((LogCategory)(base.List[index])); }
			set { base.List[index] = value; }
		}
		#endregion
		#region Methods
		/// <summary>
		/// Returns the index where the item was appended.
		/// </summary>
		public int Add(LogCategory value) { return base.List.Add(value); }
		public void AddRange(LogCategory[] value) {
			for (int i = 0; (i < value.Length); i = (i + 1))
				this.Add(value[i]);
		}
		public void AddRange(LogCategories value) {
			for (int i = 0; (i < value.Count); i = (i + 1))
				this.Add(value[i]);
		}
		public bool Contains(LogCategory value) { return base.List.Contains(value); }
		public void CopyTo(LogCategory[] array, int index) { ((System.Collections.ICollection)(base.List)).CopyTo(array, index); }
		public int IndexOf(LogCategory value) { return base.List.IndexOf(value); }
		public void Insert(int index, LogCategory value) { base.List.Insert(index, value); }
		/// <summary>
		/// Removes only the first matching occurrence.
		/// </summary>
		public void Remove(LogCategory value) { base.List.Remove(value); }
		#endregion
	}
}

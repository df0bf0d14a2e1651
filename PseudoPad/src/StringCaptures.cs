/*
 * Holds StringCapture items in a CollectionBase list in the order Add receives them; the indexer
 * casts each stored item back to StringCapture.
 */
using System;
using System.Collections;

namespace PseudoPad {
	/// <summary>
	/// The captures SetResult takes, oldest first.
	/// </summary>
	[Serializable()]
	public class StringCaptures:CollectionBase {
		#region Properties
		public StringCapture this[int index] {
			get { return ((StringCapture)(base.List[index])); }
			set { base.List[index] = value; }
		}
		#endregion
		#region Methods
		public int Add(StringCapture value) { return base.List.Add(value); }
		#endregion
	}
}

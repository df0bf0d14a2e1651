/*
 * Keeps an ordered, serializable list of EnumeratorValue items by routing every add, insert,
 * lookup and removal through the base class's List, so all items sit in one inner list and are
 * read back by casting.
 */
namespace DralaLin.Code {
	[System.Serializable]
	public class EnumeratorValues : System.Collections.CollectionBase {
		public EnumeratorValues() {}
		public EnumeratorValues(EnumeratorValues value) {
			AddRange(value);
		}
		public EnumeratorValues(EnumeratorValue[] value) {
			AddRange(value);
		}

		public EnumeratorValue this[int index] {
			get { return ((EnumeratorValue)List[index]); }
			set { List[index] = value; }
		}

		public int Add(EnumeratorValue value) {
			return List.Add(value);
		}
		/// <summary>
		/// Adds the items one at a time in array order; a null array throws as soon as its Length
		/// is read.
		/// </summary>
		public void AddRange(EnumeratorValue[] value) {
			for (int c = 0;c < value.Length;c++) {
				Add(value[c]);
			}
		}
		public void AddRange(EnumeratorValues value) {
			for (int c = 0;c < value.Count;c++) {
				Add(value[c]);
			}
		}

		public bool Contains(EnumeratorValue value) {
			return List.Contains(value);
		}

		public void CopyTo(EnumeratorValue[] array, int index) {
			((System.Collections.ICollection)List).CopyTo(array, index);
		}

		/// <summary>
		/// Returns -1 when the value is not in the list.
		/// </summary>
		public int IndexOf(EnumeratorValue value) {
			return List.IndexOf(value);
		}

		public void Insert(int index, EnumeratorValue value) {
			List.Insert(index, value);
		}

		public void Remove(EnumeratorValue value) {
			List.Remove(value);
		}
	}
}

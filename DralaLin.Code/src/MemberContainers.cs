/*
 * Holds member containers as a typed list over CollectionBase; unlike the owned collections of
 * this model, adding an item leaves its container as it is.
 */
namespace DralaLin.Code {
	[System.Serializable]
	public class MemberContainers : System.Collections.CollectionBase {
		public MemberContainers() {}

		public MemberContainer this[int index] {
			get { return ((MemberContainer)List[index]); }
			set { List[index] = value; }
		}

		public int Add(MemberContainer value) {
			return List.Add(value);
		}

		/// <summary>
		/// Appends the items one by one in their order through Add.
		/// </summary>
		public void AddRange(MemberContainers value) {
			for (int c = 0;c < value.Count;c++) {
				Add(value[c]);
			}
		}

		public void Remove(MemberContainer value) {
			List.Remove(value);
		}
	}
}

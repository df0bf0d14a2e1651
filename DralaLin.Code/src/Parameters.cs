/*
 * Holds parameters as a typed list; Add returns the new item's index and, unlike the owned
 * collections, sets no container.
 */
namespace DralaLin.Code {
	[System.Serializable]
	public class Parameters : System.Collections.CollectionBase {
		public Parameters() {}

		public Parameter this[int index] {
			get { return ((Parameter)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Parameter value) {
			return List.Add(value);
		}
	}
}

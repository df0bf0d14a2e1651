namespace DralaLin.Code {
	[System.Serializable]
	public class Namespaces : System.Collections.CollectionBase {
		private Package owner;

		public Namespaces() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public Namespaces(Package owner) {
			this.owner = owner;
		}

		public Namespace this[int index] {
			get { return ((Namespace)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Namespace value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

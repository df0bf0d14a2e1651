namespace DralaLin.Code {
	[System.Serializable]
	public class Structs : System.Collections.CollectionBase {
		private Namespace owner;

		public Structs() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public Structs(Namespace owner) {
			this.owner = owner;
		}

		public Struct this[int index] {
			get { return ((Struct)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Struct value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

namespace DralaLin.Code {
	[System.Serializable]
	public class TypedCollections : System.Collections.CollectionBase {
		private Namespace owner;

		public TypedCollections() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public TypedCollections(Namespace owner) {
			this.owner = owner;
		}

		public TypedCollection this[int index] {
			get { return ((TypedCollection)List[index]); }
			set { List[index] = value; }
		}

		public int Add(TypedCollection value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

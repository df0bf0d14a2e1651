namespace DralaLin.Code {
	[System.Serializable]
	public class Indexers : System.Collections.CollectionBase {
		private MemberContainer owner;

		public Indexers() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public Indexers(MemberContainer owner) {
			this.owner = owner;
		}

		public Indexer this[int index] {
			get { return ((Indexer)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Indexer value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

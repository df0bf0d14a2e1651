namespace DralaLin.Code {
	[System.Serializable]
	public class Enumerators : System.Collections.CollectionBase {
		private Namespace owner;

		public Enumerators() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public Enumerators(Namespace owner) {
			this.owner = owner;
		}

		public Enumerator this[int index] {
			get { return ((Enumerator)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Enumerator value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

namespace DralaLin.Code {
	[System.Serializable]
	public class Classes : System.Collections.CollectionBase {
		private Namespace owner;

		public Classes() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public Classes(Namespace owner) {
			this.owner = owner;
		}

		public Class this[int index] {
			get { return ((Class)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Class value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

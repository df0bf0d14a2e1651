namespace DralaLin.Code {
	[System.Serializable]
	public class Fields : System.Collections.CollectionBase {
		private MemberContainer owner;

		public Fields() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public Fields(MemberContainer owner) {
			this.owner = owner;
		}

		public Field this[int index] {
			get { return ((Field)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Field value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

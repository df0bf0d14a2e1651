namespace DralaLin.Code {
	[System.Serializable]
	public class Properties : System.Collections.CollectionBase {
		private MemberContainer owner;

		public Properties() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public Properties(MemberContainer owner) {
			this.owner = owner;
		}

		public Property this[int index] {
			get { return ((Property)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Property value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

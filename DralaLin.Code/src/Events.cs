namespace DralaLin.Code {
	[System.Serializable]
	public class Events : System.Collections.CollectionBase {
		private MemberContainer owner;

		public Events() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public Events(MemberContainer owner) {
			this.owner = owner;
		}

		public Event this[int index] {
			get { return ((Event)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Event value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

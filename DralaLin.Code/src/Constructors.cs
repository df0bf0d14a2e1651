namespace DralaLin.Code {
	[System.Serializable]
	public class Constructors : System.Collections.CollectionBase {
		private MemberContainer owner;

		public Constructors() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public Constructors(MemberContainer owner) {
			this.owner = owner;
		}

		public Constructor this[int index] {
			get { return ((Constructor)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Constructor value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

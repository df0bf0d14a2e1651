namespace DralaLin.Code {
	[System.Serializable]
	public class Methods : System.Collections.CollectionBase {
		private MemberContainer owner;

		public Methods() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public Methods(MemberContainer owner) {
			this.owner = owner;
		}

		public Method this[int index] {
			get { return ((Method)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Method value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

namespace DralaLin.Code {
	[System.Serializable]
	public class OperatorConverters : System.Collections.CollectionBase {
		private MemberContainer owner;

		public OperatorConverters() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public OperatorConverters(MemberContainer owner) {
			this.owner = owner;
		}

		public OperatorConverter this[int index] {
			get { return ((OperatorConverter)List[index]); }
			set { List[index] = value; }
		}

		public int Add(OperatorConverter value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

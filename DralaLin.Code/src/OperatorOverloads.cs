namespace DralaLin.Code {
	[System.Serializable]
	public class OperatorOverloads : System.Collections.CollectionBase {
		private MemberContainer owner;

		public OperatorOverloads() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public OperatorOverloads(MemberContainer owner) {
			this.owner = owner;
		}

		public OperatorOverload this[int index] {
			get { return ((OperatorOverload)List[index]); }
			set { List[index] = value; }
		}

		public int Add(OperatorOverload value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

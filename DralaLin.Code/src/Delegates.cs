namespace DralaLin.Code {
	[System.Serializable]
	public class Delegates : System.Collections.CollectionBase {
		private Namespace owner;

		public Delegates() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public Delegates(Namespace owner) {
			this.owner = owner;
		}

		public Delegate this[int index] {
			get { return ((Delegate)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Delegate value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

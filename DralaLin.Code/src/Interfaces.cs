namespace DralaLin.Code {
	[System.Serializable]
	public class Interfaces : System.Collections.CollectionBase {
		private Namespace owner;

		public Interfaces() {}
		/// <summary>
		/// Items added later get the owner as their container; a null owner leaves them as they are.
		/// </summary>
		public Interfaces(Namespace owner) {
			this.owner = owner;
		}

		public Interface this[int index] {
			get { return ((Interface)List[index]); }
			set { List[index] = value; }
		}

		public int Add(Interface value) {
			if (owner != null)
				value.Container = owner;
			return List.Add(value);
		}
	}
}

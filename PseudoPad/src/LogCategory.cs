using System;
using System.Windows.Forms;

namespace PseudoPad {
	/// <summary>
	/// One channel of the progress window: its name and the list that shows its messages.
	/// </summary>
	internal class LogCategory {
		private string name;
		private ListBox list = new ListBox();

		public LogCategory(string name) {
			this.name = name;
			list.Dock = DockStyle.Fill;
			list.HorizontalScrollbar = true;
		}

		public string Name {
			get { return name; }
		}

		/// <summary>
		/// The messages of the channel, in the order they came.
		/// </summary>
		public ListBox List {
			get { return list; }
		}
	}
}

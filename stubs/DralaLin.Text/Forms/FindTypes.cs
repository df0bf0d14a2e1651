// Stand-in for the maker's DralaLin.Text library (not available): the find/replace types the app
// names only as field and parameter types (MenuHandlers.cs, Form1.cs); nothing creates them.
using System;

namespace DralaLin.Text.Forms {
	public class SearchBox {
	}

	public class ReplaceBox {
	}

	public class TextFind {
	}
}

// Stand-in for the maker's DralaLin.Text library (not available): the typed token list that
// CustomTokenizer fills and the pseudo-code parser rebuilds.
using System;
using System.Collections;
using System.Text;

namespace DralaLin.Text.Parse {
	/// <summary>
	/// A collection of Token.
	/// </summary>
	public class Tokens : CollectionBase {
		public int Add(Token token) {
			return List.Add(token);
		}

		/// <summary>
		/// The texts of all tokens joined in order.
		/// </summary>
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			foreach (Token t in List) {
				sb.Append(t.Text);
			}
			return sb.ToString();
		}
	}
}

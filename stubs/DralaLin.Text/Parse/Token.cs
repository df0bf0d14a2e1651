// Stand-in for the maker's DralaLin.Text library (not available): the token that CustomTokenizer
// produces, written from what the HTML generators and the pseudo-code parser read of it.
using System;

namespace DralaLin.Text.Parse {
	/// <summary>
	/// What kind of text a token holds.
	/// </summary>
	public enum TokenType {
		/// <summary>Letters, digits and underscores: identifiers, keywords and numbers.</summary>
		Word,
		/// <summary>Spaces and tabs.</summary>
		Whitespace,
		/// <summary>One "\r" or one "\n".</summary>
		Linebreak,
		/// <summary>A bracket: ( ) { } [ ].</summary>
		Symbol,
		/// <summary>Any other sign, such as @ # $ \ or a stray quote.</summary>
		SpecialSymbol,
		/// <summary>One of + - * / % = &lt; &gt; ! &amp; | ^ ~ ? :.</summary>
		Operator,
		/// <summary>One of ; , .</summary>
		Separator,
		/// <summary>A quoted literal, quotes included.</summary>
		String,
		/// <summary>The text of one line of a comment.</summary>
		Comment
	}

	/// <summary>
	/// Where a token stands. Highlighting (the tokenizer's flag false) uses Complete for code,
	/// Comment for comments, and for markup Tag inside &lt;...&gt; and Content between tags.
	/// Filtering (flag true) uses Allowed for everything but comments, which are Skipped.
	/// </summary>
	public enum TokenState {
		Complete,
		Comment,
		Tag,
		Content,
		Start,
		End,
		Allowed,
		Skipped
	}

	/// <summary>
	/// A piece of text with its place in the source.
	/// </summary>
	public class Token {
		private int start;
		private int end;
		private string text;
		private TokenType type;
		private TokenState state = TokenState.Complete;

		/// <param name="startPosition">Index of the first character in the source.</param>
		/// <param name="endPosition">Index just past the last character.</param>
		public Token(int startPosition, int endPosition, string text, TokenType type) {
			this.start = startPosition;
			this.end = endPosition;
			this.text = text;
			this.type = type;
		}

		public int StartPosition {
			get {return start;}
		}

		public int EndPosition {
			get {return end;}
		}

		public string Text {
			get {return text;}
		}

		public TokenType TokenType {
			get {return type;}
		}

		public TokenState TokenState {
			get {return state;}
			set {state = value;}
		}
	}
}

// Stand-in for the maker's DralaLin.Text library (not available): a small working tokenizer
// written from its callers (the HTML generators, PseudoCodeHTMLRenderer, PseudoCodeRegexParser).
using System;

namespace DralaLin.Text.Parse {
	/// <summary>
	/// Splits text into tokens whose texts, joined, give the text back exactly. Every "\r" and
	/// every "\n" is a token of its own, so callers can count lines by "\n" tokens. Text whose
	/// first non-blank character is '&lt;' is read as markup (tags, content, &lt;!-- --&gt;
	/// comments); any other text as code ("//" and "/* */" comments, quoted strings).
	/// </summary>
	public class CustomTokenizer {
		private const string Operators = "+-*/%=<>!&|^~?:";
		private const string Separators = ";,.";
		private const string Brackets = "(){}[]";

		private string text;
		private bool filter;
		private Tokens tokens = new Tokens();

		/// <summary>
		/// Tokenizes for a parser: comments are Skipped, all else Allowed.
		/// </summary>
		public CustomTokenizer(string text) : this(text, true) {
		}

		/// <param name="filter">True marks tokens Allowed or Skipped (comments); false marks
		/// them for highlighting: Complete, Comment, Tag or Content.</param>
		public CustomTokenizer(string text, bool filter) {
			this.text = text == null ? string.Empty : text;
			this.filter = filter;
			Tokenize();
		}

		public Tokens Tokens {
			get {return tokens;}
		}

		private void Tokenize() {
			string trimmed = text.TrimStart();
			bool markup = trimmed.Length > 0 && trimmed[0] == '<';
			bool intag = false;
			int i = 0;
			while (i < text.Length) {
				char c = text[i];
				TokenState state = markup ? (intag ? TokenState.Tag : TokenState.Content) : TokenState.Complete;
				if (c == '\r' || c == '\n') {
					Add(i, i + 1, TokenType.Linebreak, state);
					i++;
				} else if (!intag && markup && At(i, "<!--")) {
					i = Comment(i, 4, "-->");
				} else if (!markup && At(i, "//")) {
					i = Comment(i, 2, null);
				} else if (!markup && At(i, "/*")) {
					i = Comment(i, 2, "*/");
				} else if (char.IsWhiteSpace(c)) {
					int j = i;
					while (j < text.Length && char.IsWhiteSpace(text[j]) && text[j] != '\r' && text[j] != '\n') {j++;}
					Add(i, j, TokenType.Whitespace, state);
					i = j;
				} else if (char.IsLetterOrDigit(c) || c == '_') {
					int j = i;
					while (j < text.Length && (char.IsLetterOrDigit(text[j]) || text[j] == '_')) {j++;}
					Add(i, j, TokenType.Word, state);
					i = j;
				} else if ((c == '"' || c == '\'') && (intag || !markup)) {
					int j = i + 1;
					while (j < text.Length && text[j] != c && text[j] != '\r' && text[j] != '\n') {
						// A backslash in code escapes the next character, as in "a\"b".
						if (text[j] == '\\' && !markup && j + 1 < text.Length && text[j + 1] != '\r' && text[j + 1] != '\n') {j++;}
						j++;
					}
					if (j < text.Length && text[j] == c) {j++;}
					Add(i, j, TokenType.String, state);
					i = j;
				} else {
					if (markup && !intag && c == '<' && i + 1 < text.Length && (char.IsLetter(text[i + 1]) || "/?!_".IndexOf(text[i + 1]) > -1)) {
						intag = true;
						state = TokenState.Tag;
					} else if (intag && c == '>') {
						intag = false;
					}
					TokenType type = TokenType.SpecialSymbol;
					if (Operators.IndexOf(c) > -1) {
						type = TokenType.Operator;
					} else if (Separators.IndexOf(c) > -1) {
						type = TokenType.Separator;
					} else if (Brackets.IndexOf(c) > -1) {
						type = TokenType.Symbol;
					}
					Add(i, i + 1, type, state);
					i++;
				}
			}
		}

		/// <summary>
		/// Adds the comment whose opener of the given length starts at start: one Comment token per
		/// line, with its line breaks between them. A null close ends it before the line break.
		/// Returns the index after it.
		/// </summary>
		private int Comment(int start, int open, string close) {
			int end;
			if (close == null) {
				end = text.IndexOfAny(new char[] {'\r', '\n'}, start);
				if (end < 0) {end = text.Length;}
			} else {
				end = text.IndexOf(close, start + open, StringComparison.Ordinal);
				end = end < 0 ? text.Length : end + close.Length;
			}
			int i = start;
			while (i < end) {
				if (text[i] == '\r' || text[i] == '\n') {
					Add(i, i + 1, TokenType.Linebreak, TokenState.Comment);
					i++;
				} else {
					int j = i;
					while (j < end && text[j] != '\r' && text[j] != '\n') {j++;}
					Add(i, j, TokenType.Comment, TokenState.Comment);
					i = j;
				}
			}
			return end;
		}

		private bool At(int index, string s) {
			return string.CompareOrdinal(text, index, s, 0, s.Length) == 0;
		}

		private void Add(int start, int end, TokenType type, TokenState state) {
			Token t = new Token(start, end, text.Substring(start, end - start), type);
			t.TokenState = filter ? (state == TokenState.Comment ? TokenState.Skipped : TokenState.Allowed) : state;
			tokens.Add(t);
		}
	}
}

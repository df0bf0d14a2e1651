// Stand-in for the maker's DralaLin.Text library (not available): the colour sets the HTML
// generators and PseudoCodeHTMLRenderer read, one per language.
using System;
using System.Collections.Specialized;
using System.Drawing;

namespace DralaLin.Text.Forms {
	/// <summary>
	/// Highlighting colours for one language. Each static property gives a new instance. Only
	/// PseudoCode carries word lists: the code generators take theirs from LanguageDescription.
	/// </summary>
	public class SyntaxConfig {
		private Color commentcolor;
		private Color keywordcolor;
		private Color specialwordcolor;
		private Color operatorcolor;
		private bool operatorbold;
		private StringCollection keywords = new StringCollection();
		private StringCollection specialwords = new StringCollection();

		private SyntaxConfig(Color comment, Color keyword, Color special, Color op, bool bold, string[] keywords, string[] specialwords) {
			this.commentcolor = comment;
			this.keywordcolor = keyword;
			this.specialwordcolor = special;
			this.operatorcolor = op;
			this.operatorbold = bold;
			if (keywords != null) {this.keywords.AddRange(keywords);}
			if (specialwords != null) {this.specialwords.AddRange(specialwords);}
		}

		public static SyntaxConfig CSharp {
			get {return new SyntaxConfig(Color.Green, Color.Blue, Color.Teal, Color.Navy, false, null, null);}
		}

		public static SyntaxConfig Java {
			get {return new SyntaxConfig(Color.Green, Color.Blue, Color.Teal, Color.Navy, false, null, null);}
		}

		public static SyntaxConfig VB {
			get {return new SyntaxConfig(Color.Green, Color.Blue, Color.Teal, Color.Navy, false, null, null);}
		}

		public static SyntaxConfig SQL {
			get {return new SyntaxConfig(Color.Green, Color.Blue, Color.Magenta, Color.Gray, false, null, null);}
		}

		public static SyntaxConfig XML {
			get {return new SyntaxConfig(Color.Green, Color.Maroon, Color.Red, Color.Blue, false, null, null);}
		}

		/// <summary>
		/// The shorthand's type and member letters as keywords, the primitive types as special
		/// words (the words PseudoCodeRegexParser reads).
		/// </summary>
		public static SyntaxConfig PseudoCode {
			get {
				return new SyntaxConfig(Color.Green, Color.Blue, Color.DarkCyan, Color.Red, true,
					new string[] {"ns", "namespace", "u", "using", "c", "i", "s", "e", "ev", "ef", "col", "d", "v", "o", "this", "params"},
					new string[] {"bool", "byte", "char", "decimal", "double", "float", "int", "long", "object", "short", "string", "void"});
			}
		}

		public Color CommentColor {
			get {return commentcolor;}
		}

		public Color KeywordColor {
			get {return keywordcolor;}
		}

		public Color SpecialWordColor {
			get {return specialwordcolor;}
		}

		public Color OperatorColor {
			get {return operatorcolor;}
		}

		public bool OperatorBold {
			get {return operatorbold;}
		}

		public StringCollection Keywords {
			get {return keywords;}
		}

		public StringCollection SpecialWords {
			get {return specialwords;}
		}
	}
}

/*
 * Turns one SourcePack into a single highlighted HTML page or fragment, all inside one table cell
 * within code and pre tags. The source is tokenized, and each token is escaped and wrapped in a
 * span whose class joins the file extension with Comment, Operator, KeyWord or Special. Setting
 * LanguageDescription picks the SyntaxConfig whose colours fill the style block. For any
 * non-markup extension it also switches on line numbers, which are written at the start of each
 * line. Render fires progress events and, in compact mode, strips the coloured spans and tabs.
 */
using System;
using System.Drawing;
using System.Text;
using DralaLin.Code.Generation;
using DralaLin.Text.Parse;
using DralaLin.Text.Forms;

namespace DralaLin.Code.Html {
	internal class SimpleHtmlCodeGenerator : ICodeGenerator {
		public event ProgressHandler Progress;

		private bool fullbody = true;
		private bool compact = false;
		private bool linenumbers = false;

		public LanguageDescription LanguageDescription {
			get {return lang;}
			set {
				this.lang = value;
				if (lang.FileExtension.Equals("xml") || lang.FileExtension.Equals("xsd") || lang.FileExtension.Equals("html") || lang.FileExtension.Equals("htm")) {
					syntax = SyntaxConfig.XML;
				} else {
					linenumbers = true;
					switch(lang.FileExtension) {
						case "cs":
							syntax = SyntaxConfig.CSharp;
							break;
						case "java":
							syntax = SyntaxConfig.Java;
							break;
						case "psc":
							syntax = SyntaxConfig.PseudoCode;
							break;
						case "sql":
							syntax = SyntaxConfig.SQL;
							break;
						case "vb":
							syntax = SyntaxConfig.VB;
							break;
						default:
							syntax = SyntaxConfig.CSharp;
							break;	
					}
				}
			}
		}

		public SourcePack Code {
			get {return code;}
			set {this.code = value;}
		}

		public bool GenerateFullHTML {
			get{return fullbody;}
			set{fullbody = value;}
		}
		public bool CompactHTML {
			get{return compact;}
			set{compact = value;}
		}


		public RenderMode RenderMode {
			get{return RenderMode.ByPackage;}
			set {if (value!=RenderMode.ByPackage) {throw new ArgumentException("This renderer only supports render ByPackage.");}}
		}

		private void FireEvent(int max, int val, string msg) {
			if (Progress!=null) {Progress.Invoke(this, new ProgressArgs(max, val, msg));}
		}

		private LanguageDescription lang;
		private SourcePack code;
		private SyntaxConfig syntax;

		private string DoHex(Color c) {
			string s = string.Empty;
			s += DoHex(c.R);
			s += DoHex(c.G);
			s += DoHex(c.B);
			return "#" + s;
		}
		/// <summary>
		/// Gives two upper-case hex digits per byte, padded with a leading zero below 16: 8 gives
		/// 08 and 255 gives FF, so Color (255, 8, 0) becomes #FF0800.
		/// </summary>
		private string DoHex(byte xor) {
			string s = xor.ToString("x");
			if (xor < 16) {s = "0" + s;}
			if (xor == 0) {s = "00";}
			return s.ToUpper();
		}
		
		public SourcePacks Render() {
			SourcePack target = new SourcePack();
			// A missing pack or an empty name gives the output the name HTML.
			if (code==null || code.Name==null || code.Name.Equals(string.Empty)) {
				target.Name = "HTML";
			} else {
				target.Name = code.Name;
			}
			target.LanguageDescription = lang;
			int max = 1;
			StringBuilder sb = new StringBuilder();

			if (code!=null) {
				code.Code.Replace("\n",string.Empty);

				CustomTokenizer ct = new CustomTokenizer(code.Code, false);
				Tokens t = ct.Tokens;
				TokenState tstate = TokenState.Complete;

				if (fullbody) {
					sb.Append("<html>\r\n");
					sb.Append("\t<head>\r\n");
					sb.Append("\t\t<title></title>\r\n");
					sb.Append("\t\t<style>\r\n");
					sb.Append("\t\t\t.code {\r\n");
					sb.Append("\t\t\t\tfont-family: Courier New;\r\n");
					sb.Append("\t\t\t\tfont-size: 8pt;\r\n");
					sb.Append("\t\t\t\tbackground-color: #EEEEEE;\r\n");
					sb.Append("\t\t\t\tborder: solid 1px #CCCCCC;\r\n");
					sb.Append("\t\t\t}\r\n");
					sb.Append("\t\t\tpre {\r\n");
					sb.Append("\t\t\t\tfont-family: Courier New;\r\n");
					sb.Append("\t\t\t}\r\n");
					// Class names are the file extension plus a kind, e.g. csComment for cs, and
					// must match the names written in the token loop and in UnwrapSpans.
					sb.AppendFormat("\t\t\tspan.{0}Comment {{\r\n", lang.FileExtension);
					sb.AppendFormat("\t\t\t\tcolor: {0};\r\n", DoHex(syntax.CommentColor));
					sb.Append("\t\t\t}\r\n");
					sb.AppendFormat("\t\t\tspan.{0}KeyWord {{\r\n", lang.FileExtension);
					sb.AppendFormat("\t\t\t\tcolor: {0};\r\n", DoHex(syntax.KeywordColor));
					sb.Append("\t\t\t}\r\n");
					sb.AppendFormat("\t\t\tspan.{0}Special {{\r\n", lang.FileExtension);
					sb.AppendFormat("\t\t\t\tcolor: {0};\r\n", DoHex(syntax.SpecialWordColor));
					sb.Append("\t\t\t}\r\n");
					sb.AppendFormat("\t\t\tspan.{0}Operator {{\r\n", lang.FileExtension);
					sb.AppendFormat("\t\t\t\tcolor: {0};\r\n", DoHex(syntax.OperatorColor));
					if (syntax.OperatorBold) {sb.Append("\t\t\t\tfont-weight: bold;\r\n");}
					sb.Append("\t\t\t}\r\n");
					sb.Append("\t\t\tspan.Number {\r\n");
					sb.Append("\t\t\t\tcolor: #AAAAAA;\r\n");
					sb.Append("\t\t\t}\r\n");
					sb.Append("\t\t</style>\r\n");
					sb.Append("\t</head>\r\n");
					sb.Append("\t<body>\r\n");
				}
				sb.Append("\t\t<table class=\"code\"><!-- width=\"100%\" -->\r\n");
				sb.Append("\t\t\t<tr><td>\r\n");
				sb.Append(@"<code><pre>");

				// Progress runs on a scale of 2: 1 while building, 2 when finalizing, then 0 at
				// completion. With no pack, only the completion event (and the compact one) fires,
				// on a scale of 1.
				max = 2;
				FireEvent(max, 1, "Building HTML...");
				int lineNums = 0;
				int currLine = 1;

				if (linenumbers) {
					foreach (Token x in t) {
						if (x.Text.Equals("\n")) {
							lineNums++;
						}
					}
				}

				bool start = true;
				string lnFormat = string.Empty;
				if (linenumbers) {
					// Adds one zero per digit of the newline count: 120 newlines give the format
					// 000.
					for (int i = 0; i<lineNums.ToString().Length; i++) {
						lnFormat = "0" + lnFormat;
					}
				}

				foreach (Token tok in t) {
					string lineNum = string.Empty;
					if (linenumbers) {
						if (start) {
							string s = currLine.ToString(lnFormat);
							string s2 = string.Empty;
							bool zeros = false;
							foreach (char c in s) {
								if (!zeros && c=='0') {s2 += " ";} else {zeros = true;s2 += c;}
							}
							lineNum = "<span class=\"Number\">" + s2 + ":</span> ";
							currLine++;
						}
					}
					switch (tok.TokenState) {
						case TokenState.Comment:
							// A comment span opens on the first comment token and stays open
							// across consecutive comment tokens; the next non-comment token closes
							// it.
							if (tstate!=TokenState.Comment) {
								sb.AppendFormat(@"<span class=""{0}Comment"">", lang.FileExtension);
							}
							// The line number is written after the comment span opens, so on a
							// line starting in a comment the number span sits inside that span.
							if (start) {sb.Append(lineNum);}
							sb.Append(Clean(tok.Text));
							tstate = TokenState.Comment;
							break;
						default:
							if (tstate==TokenState.Comment) {
								sb.Append(@"</span>");
							}
							if (start) {sb.Append(lineNum);}
							if (tok.TokenType==TokenType.Symbol || tok.TokenType==TokenType.SpecialSymbol) {
								sb.AppendFormat(@"<span class=""{0}Operator"">", lang.FileExtension);
								sb.Append(Clean(tok.Text));
								sb.Append(@"</span>");
							} else if (tok.TokenType==TokenType.Word) {
								// Case-sensitive lookups test the escaped text, while
								// case-insensitive ones test the lower-cased raw text; the output
								// keeps the original case in both paths.
								if (lang.CaseSensative) {
									if (lang.Keywords.Contains(Clean(tok.Text))) {
										sb.AppendFormat(@"<span class=""{0}KeyWord"">", lang.FileExtension);
										sb.Append(Clean(tok.Text));
										sb.Append(@"</span>");
									} else if (lang.SpecialWords.Contains(Clean(tok.Text))) {
										sb.AppendFormat(@"<span class=""{0}Special"">", lang.FileExtension);
										sb.Append(Clean(tok.Text));
										sb.Append(@"</span>");
									} else {
										sb.Append(Clean(tok.Text));
									}
								} else {
									if (lang.Keywords.Contains(tok.Text.ToLower())) {
										sb.AppendFormat(@"<span class=""{0}KeyWord"">", lang.FileExtension);
										sb.Append(Clean(tok.Text));
										sb.Append(@"</span>");
									} else if (lang.SpecialWords.Contains(tok.Text.ToLower())) {
										sb.AppendFormat(@"<span class=""{0}Special"">", lang.FileExtension);
										sb.Append(Clean(tok.Text));
										sb.Append(@"</span>");
									} else {
										sb.Append(Clean(tok.Text));
									}	
								}
							} else {
								sb.Append(Clean(tok.Text));
							}
							tstate = TokenState.Complete;
							break;
					}

					if (linenumbers && tok.Text.Equals("\n")) {start = true;} else {start = false;}
				}
				FireEvent(max, max, "Finalizing HTML...");
				sb.Append(@"</pre></code>");
				sb.Append("\r\n\t\t\t</td></tr>");
				sb.Append("\r\n\t\t</table>");
				if (fullbody) {
					sb.Append("\r\n\t</body>\r\n</html>");
				}
			} 
			target.Code = sb.ToString();
			// Compact mode works on the whole finished string, so the head and table indentation
			// tabs are converted too.
			if (compact) {
				FireEvent(max, max, "Compacting HTML...");
				target.Code = HtmlCodeGenerator.UnwrapSpans(target.Code, lang.FileExtension);
				// Comment and number spans keep both their opening and closing tags.
				// Tabs become two plain spaces, which pre keeps.
				target.Code = target.Code.Replace("\t", "  ");
			}
			FireEvent(max, 0, "HTML Generation complete.");
			SourcePacks packs = new SourcePacks();
			packs.Add(target);
			return packs;
		}

		/// <summary>
		/// Ampersands and angle brackets are escaped.
		/// </summary>
		private string Clean(string text) {
			// The ampersand is replaced first so the entities made for angle brackets are not
			// escaped again.
			text = text.Replace("&", "&amp;");
			text = text.Replace("<", "&lt;");
			text = text.Replace(">", "&gt;");
			return text;
		}
	}
}

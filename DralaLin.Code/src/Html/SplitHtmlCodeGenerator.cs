/*
 * Renders one SourcePack as a split HTML table with three cells: line numbers in a right-aligned
 * first cell, a dotted divider cell, and the highlighted code in the third. Setting
 * LanguageDescription picks the SyntaxConfig for the style block and turns on line numbers for
 * every extension except xml, xsd, html and htm. Render tokenizes the source once and walks the
 * tokens twice. The first pass counts newlines into a number buffer. The second escapes each token
 * into a code buffer, wrapping it in a span whose class joins the file extension with Comment,
 * Operator, KeyWord or Special. Both buffers are joined into the table at the end.
 */
using System;
using System.Drawing;
using System.Text;
using DralaLin.Code.Generation;
using DralaLin.Text.Parse;
using DralaLin.Text.Forms;

namespace DralaLin.Code.Html {
	internal class SplitHtmlCodeGenerator : ICodeGenerator {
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
		/// Gives a byte as two upper-case hex digits, zero-padded below 16: 10 gives 0A and 200
		/// gives C8, so Color (200, 10, 0) becomes #C80A00.
		/// </summary>
		private string DoHex(byte xor) {
			string s = xor.ToString("x");
			if (xor < 16) {s = "0" + s;}
			if (xor == 0) {s = "00";}
			return s.ToUpper();
		}
		
		public SourcePacks Render() {
			SourcePack target = new SourcePack();
			// A missing pack or an empty name falls back to the name HTML.
			if (code==null || code.Name==null || code.Name.Equals(string.Empty)) {
				target.Name = "HTML";
			} else {
				target.Name = code.Name;
			}
			target.LanguageDescription = lang;
			int max = 1;
			StringBuilder sb = new StringBuilder();
			// Numbers and code are built in their own buffers and appended to sb only after both
			// loops, once the header and the first cell's opening are written.
			StringBuilder sbNumbers = new StringBuilder();
			StringBuilder sbCode = new StringBuilder();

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
					// Class names join the extension and a kind, e.g. javaKeyWord for java; the
					// token loop and UnwrapSpans build the same names.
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
				// The first cell is right-aligned so numbers of different widths line up on their
				// last digit.
				sb.Append("\t\t\t<tr><td align=\"right\">\r\n");
				sb.Append("<pre><code>");

				max = 2;
				FireEvent(max, 1, "Building HTML...");

				int lineNums = 0;
				// Writes one number per newline token, each on its own line, then one more for the
				// text after the last newline: 2 newlines give 1, 2, 3. Without line numbers the
				// first cell stays empty.
				if (linenumbers) {
					sbNumbers.Append("<span class=\"number\">");
					bool first = true;
					foreach (Token x in t) {
						if (x.Text.Equals("\n")) {
							lineNums++;
							if (!first) {sbNumbers.Append("\r\n");} else {first = false;}
							sbNumbers.Append(lineNums.ToString());
						}
					}
					sbNumbers.AppendFormat("\r\n{0}", lineNums+1);
					sbNumbers.Append("</span>");
				}
				foreach (Token tok in t) {
					// Unlike the simple renderer, no line number is interleaved here; the code
					// column holds only the escaped tokens.
					switch (tok.TokenState) {
						case TokenState.Comment:
							// One comment span covers a run of comment tokens: it opens on the
							// first, and the next non-comment token closes it.
							if (tstate!=TokenState.Comment) {
								sbCode.AppendFormat(@"<span class=""{0}Comment"">", lang.FileExtension);
							}
							sbCode.Append(Clean(tok.Text));
							tstate = TokenState.Comment;
							break;
						default:
							if (tstate==TokenState.Comment) {
								sbCode.Append(@"</span>");
							}
							if (tok.TokenType==TokenType.Symbol || tok.TokenType==TokenType.SpecialSymbol) {
								sbCode.AppendFormat(@"<span class=""{0}Operator"">", lang.FileExtension);
								sbCode.Append(Clean(tok.Text));
								sbCode.Append(@"</span>");
							} else if (tok.TokenType==TokenType.Word) {
								// Case-sensitive lookups test the escaped text; otherwise the
								// lower-cased raw text is tested. The output keeps the original
								// case either way.
								if (lang.CaseSensative) {
									if (lang.Keywords.Contains(Clean(tok.Text))) {
										sbCode.AppendFormat(@"<span class=""{0}KeyWord"">", lang.FileExtension);
										sbCode.Append(Clean(tok.Text));
										sbCode.Append(@"</span>");
									} else if (lang.SpecialWords.Contains(Clean(tok.Text))) {
										sbCode.AppendFormat(@"<span class=""{0}Special"">", lang.FileExtension);
										sbCode.Append(Clean(tok.Text));
										sbCode.Append(@"</span>");
									} else {
										sbCode.Append(Clean(tok.Text));
									}
								} else {
									if (lang.Keywords.Contains(tok.Text.ToLower())) {
										sbCode.AppendFormat(@"<span class=""{0}KeyWord"">", lang.FileExtension);
										sbCode.Append(Clean(tok.Text));
										sbCode.Append(@"</span>");
									} else if (lang.SpecialWords.Contains(tok.Text.ToLower())) {
										sbCode.AppendFormat(@"<span class=""{0}Special"">", lang.FileExtension);
										sbCode.Append(Clean(tok.Text));
										sbCode.Append(@"</span>");
									} else {
										sbCode.Append(Clean(tok.Text));
									}	
								}
							} else {
								sbCode.Append(Clean(tok.Text));
							}
							tstate = TokenState.Complete;
							break;
					}
				}
				// Progress runs on a scale of 2: 1 while building, 2 at finalizing, then 0 at
				// completion.
				FireEvent(max, max, "Finalizing HTML...");
				
				sb.Append(sbNumbers.ToString());
				// Closes the number cell, adds a narrow dotted-border cell as a divider, and opens
				// the code cell in a new pre so each code line sits level with its number.
				sb.Append("</code></pre>\r\n\t\t\t\t</td><td style=\"border-left: 1px dotted #5F9EA0; font-size: 2pt;\">&nbsp;</td><td>\r\n\t\t\t\t\t<pre><code>");
				sb.Append(sbCode.ToString());
				sb.Append(@"</code></pre>");
				sb.Append("\r\n\t\t\t</td></tr>");
				sb.Append("\r\n\t\t</table>");
				if (fullbody) {
					sb.Append("\r\n\t</body>\r\n</html>");
				}
			} 
			target.Code = sb.ToString();
			// Compaction works on the whole string, so tab replacement also reaches the head and
			// table indentation.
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

		private string Clean(string text) {
			// The ampersand goes first so the &lt; and &gt; entities made next are not escaped
			// again.
			text = text.Replace("&", "&amp;");
			text = text.Replace("<", "&lt;");
			text = text.Replace(">", "&gt;");
			return text;
		}
	}
}

/*
 * Turns the code of one SourcePack into syntax-coloured HTML. The LanguageDescription setter
 * chooses the colour set and whether line numbers are written, so it has to be set before Render,
 * which reads both. Render splits the code into tokens with CustomTokenizer and wraps each
 * comment, operator, keyword and special word in a span whose class is prefixed by the file
 * extension. When asked, it also adds the surrounding page with a matching style block. It then
 * rewrites tabs and spaces, optionally unwraps spans through HtmlCodeGenerator.UnwrapSpans, and
 * reports its steps through the Progress event.
 */
using System;
using System.Text;
using DralaLin.Code.Generation;
using DralaLin.Text.Parse;
using DralaLin.Text.Forms;
using System.Drawing;

namespace DralaLin.Code.Html {
    /// <summary>
    /// Holds its settings in fields that callers set through properties before calling Render;
    /// Render itself changes none of them.
    /// </summary>
    internal class TightHtmlCodeGenerator: ICodeGenerator {
        /// <summary>
        /// Raised only through FireEvent, so a generator with no subscribers renders without
        /// reporting anything.
        /// </summary>
        public event ProgressHandler Progress;
        /// <summary>
        /// When true, Render writes the html, head, style and body wrapper around the code table.
        /// </summary>
        private bool fullbody = true;
        private bool compact = false;
        private LanguageDescription lang = null;
        /// <summary>
        /// Set to true by the LanguageDescription setter for every extension other than xml, xsd,
        /// html and htm.
        /// </summary>
        private bool linenumbers = false;
        private SourcePack code = null;
        /// <summary>
        /// Supplies the colours for the style block, so it must be set before Render runs with
        /// GenerateFullHTML true.
        /// </summary>
        private SyntaxConfig syntax = null;

        /// <summary>
        /// Gets or sets the language description that is to be used to render the output.
        /// </summary>
        public LanguageDescription LanguageDescription {
            set {
                this.lang = value; 
                // Both value and its FileExtension must be non-null, because Equals is called on
                // the extension right away. Markup extensions skip the switch and fall through to
                // the XML colours without line numbers.
                if(!lang.FileExtension.Equals("xml") && !lang.FileExtension.Equals("xsd") && !lang.FileExtension.Equals("html") && !lang.FileExtension.Equals("htm")) {
                    this.linenumbers = true;

                    //Standard Syntax Configurations:
                    switch(lang.FileExtension) {
                        case "cs":
                            this.syntax = DralaLin.Text.Forms.SyntaxConfig.CSharp;
                            return;
                        case "java":
                            this.syntax = DralaLin.Text.Forms.SyntaxConfig.Java;
                            return;
                        case "psc":
                            this.syntax = DralaLin.Text.Forms.SyntaxConfig.PseudoCode;
                            return;
                        case "sql":
                            this.syntax = DralaLin.Text.Forms.SyntaxConfig.SQL;
                            return;
                        case "vb":
                            this.syntax = DralaLin.Text.Forms.SyntaxConfig.VB;
                            return;
                        // An extension with no entry, such as "py", still gets line numbers and
                        // uses the C# colours.
                        default:
                            this.syntax = DralaLin.Text.Forms.SyntaxConfig.CSharp;
                            return;
                    }
                }

                this.syntax = DralaLin.Text.Forms.SyntaxConfig.XML;
            }
            get {
                return this.lang;
            }
        }

        /// <summary>
        /// Gets or sets code to render.
        /// </summary>
        public SourcePack Code {
            set {
                this.code = value ;
            }
            get {
                return this.code;
            }
        }

        /// <summary>
        /// Get or sets whether or not to generate a full html result of just the body.
        /// </summary>
        public bool GenerateFullHTML {
            set {
                fullbody = value;
            }
            get {
                return fullbody;
            }
        }

        /// <summary>
        /// Get or sets whether or not to generate with unneeded tags removed.
        /// </summary>
        public bool CompactHTML {
            set {
                compact = value;
            }
            get {
                return compact;
            }
        }

        /// <summary>
        /// The setter throws ArgumentException for anything but ByPackage, and the getter always
        /// reports ByPackage.
        /// </summary>
        public DralaLin.Code.Generation.RenderMode RenderMode {
            set {
                if(value!=RenderMode.ByPackage) {
                    throw(new System.ArgumentException("This renderer only supports render ByPackage."));
                }
            }
            get {
                return DralaLin.Code.Generation.RenderMode.ByPackage;
            }
        }

        /// <summary>
        /// Fires the progress event.
        /// </summary>
        private void FireEvent(int max, int val, string msg) {
            // Copying to a local is not done, so this relies on no subscriber being removed
            // between the check and the call.
            if(Progress != null) {
                Progress(this, new ProgressArgs(max, val, msg));
            }
        }

        /// <summary>
        /// Translates the color to a HTML code.
        /// </summary>
        private string DoHex(Color c) {
            // Alpha is ignored. For example, R=255, G=0, B=10 gives "FF", "00" and "0A", so the
            // result is "#FF000A".
            string val = string.Empty;
            val += DoHex(c.R);
            val += DoHex(c.G);
            val += DoHex(c.B);
            return("#" + val);
        }

        /// <summary>
        /// Translates a byte to a two digit hex string.
        /// </summary>
        private string DoHex(byte xor) {
            // "x" gives lowercase hex without padding, so values below 16 need a leading zero. For
            // example, 10 gives "a", then "0a", and after ToUpper "0A".
            string val = xor.ToString("x");
            if(xor < 16) {
                val = "0" + val;
            }
            if(xor == 0) {
                val = "00";
            }
            return(val.ToUpper());
        }
         
        #region ICodeGenerator Members

        /// <summary>
        /// Renders the output.
        /// </summary>
        public SourcePacks Render() {
            SourcePack ret = new SourcePack();

            // A missing code pack or an empty name gives the output pack the name "HTML";
            // otherwise the input name is kept.
            if(code == null || code.Name == null || code.Name.Equals(string.Empty)) {
                ret.Name = "HTML";
            } else {
                ret.Name = code.Name;
            }
            ret.LanguageDescription = lang;

            // Used as the maximum in progress events. It stays 1 when there is no code and becomes
            // 2 once rendering starts.
            int timeMax = 1;

            StringBuilder html = new StringBuilder();
            Tokens tokens;
            TokenState last;

            // With no code pack, none of the page is built, so the result is an empty string after
            // the replacements below.
            if(code != null) {
                code.Code.Replace("\n", string.Empty);
                CustomTokenizer tokenizer = new CustomTokenizer(code.Code, false);
                tokens = tokenizer.Tokens;
                // Starting from Tag means the first Comment token always opens a comment span.
                last = TokenState.Tag;


                if(fullbody) {
                    html.Append("<html>\r\n");
                    html.Append("\t<head>\r\n");
                    html.Append("\t\t<title></title>\r\n");
                    html.Append("\t\t<style>\r\n");
                    html.Append("\t\t\t.code {\r\n");
                    html.Append("\t\t\t\tfont-family: Courier New;\r\n");
                    html.Append("\t\t\t\tfont-size: 8pt;\r\n");
                    html.Append("\t\t\t\tbackground-color: #EEEEEE;\r\n");
                    html.Append("\t\t\t\tborder: solid 1px #CCCCCC;\r\n");
                    html.Append("\t\t\t}\r\n");
                    html.Append("\t\t\tpre {\r\n");
                    html.Append("\t\t\t\tfont-family: Courier New;\r\n");
                    html.Append("\t\t\t}\r\n");
                    // Class names combine the extension with a role, for example "csComment" or
                    // "csKeyWord". They must match the class attributes written for each token
                    // further down. Number has no prefix.
                    html.AppendFormat("\t\t\tspan.{0}Comment {{\r\n", lang.FileExtension);
                    html.AppendFormat("\t\t\t\tcolor: {0};\r\n", DoHex(syntax.CommentColor));
                    html.Append("\t\t\t}\r\n");
                    html.AppendFormat("\t\t\tspan.{0}KeyWord {{\r\n", lang.FileExtension);
                    html.AppendFormat("\t\t\t\tcolor: {0};\r\n", DoHex(syntax.KeywordColor));
                    html.Append("\t\t\t}\r\n");
                    html.AppendFormat("\t\t\tspan.{0}Special {{\r\n", lang.FileExtension);
                    html.AppendFormat("\t\t\t\tcolor: {0};\r\n", DoHex(syntax.SpecialWordColor));
                    html.Append("\t\t\t}\r\n");
                    html.AppendFormat("\t\t\tspan.{0}Operator {{\r\n", lang.FileExtension);
                    html.AppendFormat("\t\t\t\tcolor: {0};\r\n", DoHex(syntax.OperatorColor));
                    // Only operators can be bold; the other token colours never set a font weight.
                    if(syntax.OperatorBold) {
                        html.Append("\t\t\t\tfont-weight: bold;\r\n");
                    }
                    html.Append("\t\t\t}\r\n");
                    html.Append("\t\t\tspan.Number {\r\n");
                    html.Append("\t\t\t\tcolor: #AAAAAA;\r\n");
                    html.Append("\t\t\t}\r\n");
                    html.Append("\t\t</style>\r\n");
                    html.Append("\t</head>\r\n");
                    html.Append("\t<body>\r\n");
                }
                // The code sits in a single-cell table whether or not the full page is written, so
                // GenerateFullHTML false still yields a self-contained table.
                html.Append("\t\t<table class=\"code\"><!-- width=\"100%\" -->\r\n");
                html.Append("\t\t\t<tr><td>\r\n");
                html.Append("<code>");
                            
                timeMax = 2;

                FireEvent(timeMax, 1, "Building HTML...");
                int lineCount = 0;
                int line = 1;
                // Lines are counted as tokens whose text is exactly "\n", which assumes the
                // tokenizer emits each newline as its own token.
                if(linenumbers) {
                    foreach(Token token in tokens) {
                        if(token.Text.Equals("\n")) {
                            lineCount++;
                        }
                    }
                }

                bool prepend = true;
            
                string template = string.Empty;

                // The template has one zero per digit of the line count. For example, 120 newlines
                // give "000". With no newlines the template stays empty and numbers use default
                // formatting.
                if(linenumbers) {
                    for(int i=0; i<lineCount.ToString().Length; i++) {
                        template = "0" + template;
                    }
                }

                // Each token is written in source order. Comment tokens keep their span open
                // across tokens, and every other token closes any open comment span before writing
                // itself.
                foreach(Token token in tokens) {
                    string aPrepend = string.Empty;
                    if(linenumbers) {
                        // A number is built only for the first token of a line. The flag starts
                        // true and is reset after each token below.
                        if(prepend) {
                            // Leading zeros are turned into non-breaking spaces so the numbers
                            // stay right-aligned. For example, line 7 with template "000" gives
                            // "007", which becomes "&nbsp;&nbsp;7".
                            string cnt = line.ToString(template);
                            string adjCnt = string.Empty;
                            bool noPad = false;
                            foreach(char c in cnt) {
                                if(!noPad && c=='0') {
                                    adjCnt += "&nbsp;";
                                } else {
                                    noPad = true;
                                    adjCnt += c;
                                }
                            }
                            // The colon and the trailing space are outside the padding, so the
                            // code column starts right after them.
                            aPrepend = string.Format("<span class=\"Number\">{0}:</span> ", adjCnt);

                            line++;
                        }
                    }
                
                    // Consecutive Comment tokens share one comment span. The span is closed only
                    // when a non-Comment token follows.
                    if(token.TokenState == TokenState.Comment) {
                        if(last != TokenState.Comment) {
                            html.AppendFormat("<span class=\"{0}Comment\">", lang.FileExtension);
                        }
                        if(prepend) {
                            // When a line starts inside a comment, the number span is nested
                            // inside the still-open comment span.
                            html.Append(aPrepend);
                        }
                        html.Append(Clean(token.Text));
                        last = TokenState.Comment;
                    } else {
                        if(last == TokenState.Comment) {
                            html.Append("</span>");
                        }
                        if(prepend) {
                            html.Append(aPrepend);
                        }

                        // Operators and separators share the Operator class and so get the same
                        // colour and weight.
                        if(token.TokenType == TokenType.Operator || token.TokenType == TokenType.Separator) {
                            html.AppendFormat("<span class=\"{0}Operator\">", lang.FileExtension);
                            html.Append(Clean(token.Text));
                            html.Append("</span>");
                        } else if(token.TokenType == TokenType.Word) {
                            // In case-sensitive languages the escaped text is what gets looked up.
                            // In the other branch the raw text is lowercased first, so matches
                            // there succeed only for list entries stored in lowercase.
                            if(lang.CaseSensative) {
                                // Keywords are checked before special words, so a word in both
                                // lists is coloured as a keyword.
                                if(lang.Keywords.Contains(Clean(token.Text))) {
                                    html.AppendFormat("<span class=\"{0}KeyWord\">", lang.FileExtension);
                                    html.Append(Clean(token.Text));
                                    html.Append("</span>");
                                } else if(lang.SpecialWords.Contains(Clean(token.Text))) {
                                    html.AppendFormat("<span class=\"{0}Special\">", lang.FileExtension);
                                    html.Append(Clean(token.Text));
                                    html.Append("</span>");
                                } else {
                                    html.Append(Clean(token.Text));
                                }
                            } else {
                                if(lang.Keywords.Contains(token.Text.ToLower())) {
                                    html.AppendFormat("<span class=\"{0}KeyWord\">", lang.FileExtension);
                                    html.Append(Clean(token.Text));
                                    html.Append("</span>");
                                } else if(lang.SpecialWords.Contains(token.Text.ToLower())) {
                                    html.AppendFormat("<span class=\"{0}Special\">", lang.FileExtension);
                                    html.Append(Clean(token.Text));
                                    html.Append("</span>");
                                } else {
                                    html.Append(Clean(token.Text));
                                }
                            }
                        } else {
                            // Tokens that are neither operators, separators nor words are written
                            // escaped but without a span.
                            html.Append(Clean(token.Text));
                        }
                        // Any non-comment token resets the state, so the next comment token opens
                        // a new span.
                        last = TokenState.Tag;
                    }
                    if(linenumbers) {
                        // The flag follows the token just written, so the token after a newline
                        // receives the next line number.
                        if(token.Text.Equals("\n")) {
                            prepend = true;
                        } else {
                            prepend = false;
                        }
                    }
                }

                FireEvent(timeMax, timeMax, "Finalizing HTML...");
                html.Append("</code>");
                html.Append("\r\n\t\t\t</td></tr>");
                html.Append("\r\n\t\t</table>");
                if(fullbody) {
                    html.Append("\r\n\t</body>\r\n</html>");
                }
            }

            ret.Code = html.ToString();
            // Tabs in the code were already expanded by Clean, so the remaining tabs are the layout
            // indentation of the page template; they are dropped. Each run of four spaces ends up
            // as four non-breaking spaces.
            ret.Code = ret.Code.Replace("\t", string.Empty);
            // Runs shorter than four spaces stay plain. For example, six spaces become four
            // non-breaking spaces followed by two ordinary spaces.
            ret.Code = ret.Code.Replace("    ", "&nbsp;&nbsp;&nbsp;&nbsp;");

            if(compact) {
                FireEvent(timeMax, timeMax, "Compacting HTML...");
                // Compacting unwraps the operator, keyword and special spans; comment and number
                // spans keep both their tags. After that, four non-breaking spaces become two, so
                // the indentation is halved.
                ret.Code = HtmlCodeGenerator.UnwrapSpans(ret.Code, lang.FileExtension);
                ret.Code = ret.Code.Replace("&nbsp;&nbsp;&nbsp;&nbsp;", "&nbsp;&nbsp;");
                ret.Code = ret.Code.Replace("\t", "&nbsp;&nbsp;");
            }

            // The final event reports a value of 0 rather than the maximum, together with the
            // completion message.
            FireEvent(timeMax, 0, "HTML Generation complete.");
            // The collection always holds exactly one pack, which matches the ByPackage-only
            // render mode.
            SourcePacks packs = new SourcePacks();
            packs.Add(ret);
            return(packs);
        }

        /// <summary>
        /// Escapes ampersands and angle brackets and turns tabs into four non-breaking spaces. Each newline
        /// becomes "&lt;br&gt;" followed by the newline, so line breaks survive inside the code
        /// element.
        /// </summary>
        private string Clean(string text) {
            // Ampersands are escaped first; if this ran after the angle brackets, "&lt;" would
            // turn into "&amp;lt;". For example, "a<b & c" becomes "a&lt;b &amp; c".
            text = text.Replace("&", "&amp;");
            text = text.Replace("<", "&lt;");
            text = text.Replace(">", "&gt;");
            text = text.Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;");
            // The br tag is added after escaping, so it stays real markup instead of being turned
            // into "&lt;br&gt;".
            text = text.Replace("\n", "<br>\n");
            return(text);
        }

        #endregion
    }
}

/*
 * Renders a PseudoCode model as highlighted HTML. The model is written as pseudo-code text and
 * split into tokens, and each token is appended inside a pre/code block, wrapped in a span class
 * when it is part of a comment, a keyword, a special word or an operator.
 */
using System;
using System.Collections.Specialized;

using DralaLin.Code.Pseudo;
using DralaLin.Code;
using DralaLin.Text.Parse;

namespace DralaLin.Code.Pseudo
{
	internal class PseudoCodeHTMLRenderer : AbstractPseudoCodeRenderer
	{
		private StringCollection keywords = new StringCollection();
		private StringCollection specials = new StringCollection();

        public PseudoCodeHTMLRenderer() { }
		public PseudoCodeHTMLRenderer( PseudoCode pcode ) { pseudocode = pcode; }
		
		public StringCollection Keywords
		{
			get { return keywords; }
			set { keywords = value; }
		}

		public StringCollection SpecialWords
		{
			get { return specials; }
			set { specials = value; }
		}
		
		public override string Render( PseudoCode pcode ) 
		{
			pseudocode = pcode;
			return Render();
		}
		
		/// <summary>
		/// Keywords and SpecialWords are reloaded from SyntaxConfig.PseudoCode on every call,
		/// replacing any lists set through the properties.
		/// </summary>
		public override string Render()
		{
			if ( pseudocode == null )
				return string.Empty;
			string s = pseudocode.ToString();
            DralaLin.Text.Forms.SyntaxConfig config = DralaLin.Text.Forms.SyntaxConfig.PseudoCode;
            keywords = config.Keywords;
            specials = config.SpecialWords;

            DralaLin.Text.Parse.CustomTokenizer tokenizer = new DralaLin.Text.Parse.CustomTokenizer(s, false);
            return BuildHtml(tokenizer.Tokens);
		}

		private string BuildHtml( DralaLin.Text.Parse.Tokens tokens )
		{
            bool incomment = false;
			System.Text.StringBuilder b = new System.Text.StringBuilder();

			b.Append("<pre><code>");

			foreach ( Token t in tokens )
			{
                // A Start token opens the comment span before its own text is written, and an End
                // token closes it before its text. The end marker itself therefore sits outside
                // the span and can be highlighted as a word or operator.
                if (t.TokenState == TokenState.Start && !incomment)
                {
                    incomment = true;
					b.Append("<span class=PseudoComment>");
                }
                else if (t.TokenState == TokenState.End)
                {
                    if ( incomment )
                    {
                        incomment = false;
                        b.Append("</span>");							
                    }
                }

				bool span = false;
                if (t.TokenType == TokenType.Word && !incomment)
				{
					if ( keywords.Contains(t.Text) )
					{
						b.Append("<span class=PseudoKeyWord>");
						span = true;
					}					
					else if ( specials.Contains(t.Text) )
					{
						b.Append("<span class=PseudoSpecial>");
						span = true;
					}
				}
                else if (t.TokenType == TokenType.Operator && !incomment)
				{
					b.Append("<span class=PseudoOperator>");
					span = true;
				}
				
				string s = t.Text;

				// Ampersands are escaped first; otherwise the & in the &lsaquo; and &rsaquo;
				// entities added next would be escaped again.
				s = s.Replace("&", "&amp;");
				s = s.Replace("<", "&lsaquo;");
				s = s.Replace(">", "&rsaquo;");

				b.Append(s);

				if ( span && !incomment)
					b.Append("</span>");					
			}
			
			b.Append("</code></pre>");

			return b.ToString();
		}
	}
}

using System;
using System.Text;
using System.Text.RegularExpressions;

namespace DralaLin.Code.Utilities
{
	/// <summary>
	/// Indents XML by its tokens, one tag a line, without parsing it; an element holding only
	/// text stays on one line.
	/// </summary>
	public class XmlTokenFormater : CodeFormater
	{
		private static Regex tokens = new Regex(@"<!--.*?-->|<!\[CDATA\[.*?\]\]>|<[^>]*>|[^<]+", RegexOptions.Singleline);

		public XmlTokenFormater() : base()
		{
		}

		public override string FormatCode( string code )
		{
			MatchCollection matches = tokens.Matches( code );
			StringBuilder sb = new StringBuilder();
			int depth = 0;
			for( int i=0; i<matches.Count; i++ )
			{
				string token = matches[i].Value.Trim();
				// Whitespace between tags is replaced by the indentation.
				if( token.Length == 0 ) continue;
				if( token.StartsWith( "</" ) ) depth--;
				for( int t=0; t<depth; t++ ) sb.Append( this.tabchar );
				sb.Append( token );
				if( IsOpen( token ) )
				{
					// <a>text</a> and <a></a> stay on one line.
					string next = i + 1 < matches.Count? matches[i + 1].Value : string.Empty;
					if( !next.StartsWith( "<" ) && next.Trim().Length > 0 && i + 2 < matches.Count && matches[i + 2].Value.StartsWith( "</" ) )
					{
						sb.Append( next.Trim() ).Append( matches[i + 2].Value );
						i += 2;
					}
					else if( next.StartsWith( "</" ) )
					{
						sb.Append( next );
						i++;
					}
					else depth++;
				}
				sb.Append( "\r\n" );
			}
			return sb.ToString();
		}

		private bool IsOpen( string token )
		{
			return token.StartsWith( "<" ) && !token.StartsWith( "</" ) && !token.StartsWith( "<?" ) && !token.StartsWith( "<!" ) && !token.EndsWith( "/>" );
		}
	}
}

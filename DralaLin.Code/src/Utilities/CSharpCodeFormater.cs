/*
 * Reshapes C# text in two passes: regular expressions first pull opening braces, catch, finally
 * and else onto the line of the preceding code or brace, then each line is re-indented by how
 * deeply it sits in braces. The tab unit comes from the inherited tabchar. The private matching
 * helpers also find blocks by counting braces from a regex match.
 */
using System;

namespace DralaLin.Code.Utilities
{
	/// <summary>
	/// Reflows and indents C# source code.
	/// </summary>
	public class CSharpCodeFormater : CodeFormater
	{
		public CSharpCodeFormater() : base()
		{
		}

		public override string FormatCode( string code )
		{
			// Only CRLF endings are joined here, so "if (x)\r\n\t{" becomes "if (x) {"; an LF-only
			// file keeps its braces on their own lines.
			string results = System.Text.RegularExpressions.Regex.Replace( code, @"\r\n(\s)*{", " {", System.Text.RegularExpressions.RegexOptions.IgnoreCase );
			// \s* also matches line breaks, so "}\r\n  catch" collapses to "} catch".
			results = System.Text.RegularExpressions.Regex.Replace( results, @"}\s*catch", "} catch", System.Text.RegularExpressions.RegexOptions.IgnoreCase );
			results = System.Text.RegularExpressions.Regex.Replace( results, @"}\s*finally\s*{", "} finally {", System.Text.RegularExpressions.RegexOptions.IgnoreCase );
			results = System.Text.RegularExpressions.Regex.Replace( results, @"}\s*else", "} else", System.Text.RegularExpressions.RegexOptions.IgnoreCase );
		
			// Indent
			results = IndentCode( results );
	
			return results;
		}

		string IndentCode( string code )
		{
			// Remove any leading white spaces
			string result = System.Text.RegularExpressions.Regex.Replace( code, @"^(?:[ \t])+", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline );

			int cc = 0;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			bool addtab = false;
			bool insidequotes = false;

			// cc is updated for the current character before its tabs are written. For "{\nx;\n}",
			// the opening brace makes cc 1, so "x;" gets one tab. The closing brace drops cc to 0
			// first, so it gets none. Braces between double quotes are not counted.
			for( int i=0; i<result.Length; i++ )
			{
				if( result[i] == '"' ) insidequotes = ( !insidequotes );
				if( !insidequotes )
				{
					// Brace open
					if( result[i] == '{' ) cc++;

					// Brace close
					if( result[i] == '}' ) cc--;
				}

				// Indent
				if( addtab )
				{
					sb.Append( GetTabs( cc ) );
					addtab = false;
				}
				sb.Append( result[i] );

				// Previous character was a newline, so tab on the next loop
				if( result[i] == '\n' ) addtab = true;
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns an empty string when number is zero or negative.
		/// </summary>
		string GetTabs( int number )
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for( int i=0; i<number; i++ )
			{
				sb.Append( this.tabchar );
			}
			return sb.ToString();
		}

		Finds GetMatches( string regex, string text )
		{
			Finds f = new Finds();

			System.Text.RegularExpressions.Regex rxStructure = new System.Text.RegularExpressions.Regex( regex );
			for( System.Text.RegularExpressions.Match matchStructure = rxStructure.Match( text ); matchStructure.Success; matchStructure = matchStructure.NextMatch() )
			{
				f.Add( new Find( matchStructure, matchStructure.Value ) );
			}

			return f;
		}
		Finds GetMatches( string regex, string text, bool includeblankblock )
		{
			Finds f = new Finds();

			System.Text.RegularExpressions.Regex rxStructure = new System.Text.RegularExpressions.Regex( regex );
			for( System.Text.RegularExpressions.Match matchStructure = rxStructure.Match( text ); matchStructure.Success; matchStructure = matchStructure.NextMatch() )
			{
				// The match is expected to end at or just before an opening brace. For a match
				// "class A {" at index 0 in "class A { x; }", the block starts at 8 and the
				// closing brace is at 13, so the text kept is "{ x; }".
				if( matchStructure.Value.Length > 0 )
				{
					// This assumes structures do not contain anonymous & local delegates/interfaces
					int braceclosepos = LastBracePosition( matchStructure.Index + matchStructure.Length - 1, text );
					if( braceclosepos > 0 )
					{
						f.Add( new Find(
							matchStructure,
							text.Substring( matchStructure.Index + matchStructure.Length - 1, braceclosepos - ( matchStructure.Index + matchStructure.Length - 1 ) + 1)
						));
					}
					else
					{
						// With no matching brace, an empty-text Find is kept only when
						// includeblankblock is true.
						if( includeblankblock ) f.Add( new Find( matchStructure, "" ) );
					}
				}
			}

			return f;
		}

		int LastBracePosition( int startindex, string code )
		{
			// Immediately find the first opening brace
			int beginposition = code.IndexOf( "{", startindex ) + 1;
			int result = 1;
	
			for( int i=beginposition; i<code.Length; i++ )
			{
				if( code[i] == '{' ) result++;
				else if( code[i] == '}' ) result--;
	
				if( result == 0 ) return i;
			}

			return -1;
		}

		/// <summary>
		/// Copies code up to and including the first '{' after startindex, then every character
		/// through the matching brace. After any nested '{', characters become spaces until the
		/// next '}', so positions still line up with the input. Returns null if the braces never
		/// balance.
		/// </summary>
		string Level( int startindex, string code )
		{
			// Immediately find the first opening brace
			int beginposition = code.IndexOf( "{", startindex ) + 1;

			int result = 1;
			bool inner = false;
			System.Text.StringBuilder sb = new System.Text.StringBuilder( code.Substring(0, beginposition) );

			// Begin drilling into the code
			for( int i=beginposition; i<code.Length; i++ )
			{
				if( code[i] == '{' )
				{
					result++;
					inner = true;
					sb.Append( '{' );
				}
				else if( code[i] == '}' )
				{
					result--;
					inner = false;
					sb.Append( '}' );
				}
				else
				{
					sb.Append( inner ? ' ' : code[i] );
				}

				if( result == 0 ) return sb.ToString();
			}

			return null;
		}
	}
}

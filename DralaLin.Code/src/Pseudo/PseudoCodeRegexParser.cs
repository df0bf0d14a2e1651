/*
 * Turns pseudo-code text into a PseudoCode model holding enums, types, collections, delegates,
 * members, imports and a namespace. Parse first runs the text through CustomTokenizer and rebuilds
 * it from the allowed tokens. It then extracts every enum declaration with one multiline regex and
 * cuts those matches out of the text. The rest is split into lines, and each line is tested
 * against a fixed sequence of regexes, where the first match decides what the line is. Member
 * lines attach to the most recently declared class, interface or struct; a member with no such
 * type, or any non-blank line no pattern recognizes, raises ArgumentException.
 */
using System;
using System.Text.RegularExpressions;

using DralaLin.Text.Parse;

namespace DralaLin.Code.Pseudo
{
	/// <summary>
	/// This is a parser for pseudo-code that usings regular expressions.  The pseudo-code expressions
	/// are parsed in two ways.  An expression could be line-based or block-based.  A bock is generally
	/// a collection of one or more lines that should be treated as a single pseudo-code component of
	/// expressions.  For example: blah {s
	/// hello
	/// } is a block and is treated as a single component.  In contrast, blah s is written as
	/// having a single expression that taks up an entire line, and the earliest closed
	/// statement marker denotes the end of the expression.
	/// </summary>
	/// <remarks>
	/// This class handles the task of pseudo-code tokenization and token identification.  As such,
	/// token spacing doesn't matter (except in special cases).
	/// </remarks>
	internal class PseudoCodeRegexParser : IPseudoCodeParser
	{
		#region Variables

		/// <summary>
		/// Stores the pseudo-code model.
		/// </summary>
		private PseudoCode pc;
		/// <summary>
		/// Raw text most recently passed to Parse, stored before the tokenizer pass rewrites the
		/// local copy.
		/// </summary>
		private string pcode;

		#endregion Variables



		#region Properties

		/// <summary>
		/// Gets or sets the PseudoCode object.
		/// </summary>
		public PseudoCode PseudoCode
		{
			get { return pc; }
			// Parse replaces this with a fresh model on every call, so a model assigned here is
			// not extended by parsing.
			set { pc = value; }
		}

		/// <summary>
		/// Gets or sets the pseudo-code as a string.
		/// </summary>
		public string PCode
		{
			get { return pcode; }
			set { pcode = value; }
		}

		#endregion Properties



		#region Functions

		/// <summary>
		/// Parses the pseudocode as a string and returns a PseudoCode
		/// object.
		/// </summary>
		/// <param name="pcode">The pseudocode.</param>
		/// <returns>A PseudoCode object.</returns>
		public PseudoCode Parse( string pcode )
		{
			// Stores the raw input in the field; the parameter itself is reassigned below to the
			// rebuilt text.
			this.pcode = pcode;
			pc = new PseudoCode();
			PseudoTypes pt = new PseudoTypes();
			PseudoEnums pe = new PseudoEnums();
			PseudoMethods pm = new PseudoMethods();
			// The locals pt, pe and pm stay wired into the model, so adding to them below fills
			// the returned object; delegates go into the PseudoMethods collection exposed as
			// PseudoDelegates.
			pc.PseudoTypes = pt;
			pc.PseudoEnums = pe;
			pc.PseudoDelegates = pm;

			CustomTokenizer ctok = new CustomTokenizer( pcode );
			Tokens toks = new Tokens();
			// Tracks whether one or more Skipped tokens came since the last allowed token, so the
			// run can be replaced by a single line break.
			bool skipped = false;
			foreach ( Token tok in ctok.Tokens )
			{
				if ( tok.TokenState == TokenState.Allowed ) 
				{
					if ( skipped ) 
					{
						// Inserts one "\n" Linebreak token before the next allowed token, so the
						// text removed by skipping still leaves a line boundary for the
						// line-anchored patterns below; tokens that are neither Allowed nor
						// Skipped are dropped with no break.
						toks.Add( new Token( tok.StartPosition -1, tok.EndPosition -1, "\n", TokenType.Linebreak ) );
						skipped = false;
					}
					toks.Add( tok );
				}
				if ( tok.TokenState == TokenState.Skipped ) 
				{
					skipped = true;
				}
			}
			ctok = null;

			// All later matching runs on the text rebuilt from the kept tokens, not on the raw
			// input.
			pcode = toks.ToString();

			// First we read the enum lines.
			Regex enumPC;
			// Every pattern here uses IgnorePatternWhitespace, so spaces outside character classes
			// are ignored and only \s matches whitespace. Groups: 1 leading modifier symbols, 2
			// the keyword e, ev or ef, 3 the name, 4 an optional parent after a colon, 5 an
			// optional brace body. Because the body class allows \s, a body may span several
			// lines.
			enumPC = new Regex( "^([!@#$%^&*\\-+~|]*)\\s*(e|ev|ef)\\s+(\\w+)(?:\\s*\\:\\s*([^{} ]*)?|)(?:\\s*\\{\\s*([\\w|\\s|,]*)?\\s*\\}|)\\s*$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			MatchCollection enumPCMatches = enumPC.Matches( pcode );
			foreach ( Match enumMatch in enumPCMatches )
			{
				PseudoEnum pseudoEnum = new PseudoEnum();

				// Each symbol of the leading run becomes its own modifier string, so "+#" yields
				// "+" and "#"; the other branches below apply the same rule.
				foreach ( char modifier in enumMatch.Groups[1].Value.ToCharArray() )
				{
					pseudoEnum.Modifiers.Add( Convert.ToString( modifier ) );
				}

				// ev marks a valued enum and ef a flagged one; a plain e sets neither flag.
				if ( enumMatch.Groups[2].Value.Equals( "ev" ) )
				{
					pseudoEnum.Valued = true;
				}
				else if ( enumMatch.Groups[2].Value.Equals( "ef" ) )
				{
					pseudoEnum.Flagged = true;
				}
				pseudoEnum.Name = enumMatch.Groups[3].Value;
				if ( enumMatch.Groups[4].Value != null && !enumMatch.Groups[4].Value.Equals( string.Empty ) )
				{pseudoEnum.Parent = enumMatch.Groups[4].Value;}
				// Strips spaces, carriage returns, newlines and tabs so a multi-line body
				// collapses. For example, "ev Color : byte { Red,\n Green }" gives Valued, Name
				// "Color", Parent "byte" and Values "Red" and "Green".
				string enumStatements = enumMatch.Groups[5].Value.Replace( " ", "" ).Replace( "\r", "").Replace( "\n", "").Replace( "\t", "" );
				pseudoEnum.Values.AddRange( enumStatements.Split( ',' ) );
				pc.PseudoEnums.Add( pseudoEnum );
			}

			// Remove the enum lines from the code.
			while ( enumPC.IsMatch( pcode ) )
			{
				Match enumPCMatch = enumPC.Match( pcode );
				if ( enumPCMatch != null )
				{
					pcode = pcode.Remove( enumPCMatch.Index, enumPCMatch.Length );
				}
			}

			// Now tokenize lines of text.
			pcode = pcode.Replace( "\r", "" ).Trim();
			string[] lines = pcode.Split( '\n' );
			// With IgnorePatternWhitespace the alternatives read "ns" or "namespace", and likewise
			// "u" or "using" in the next pattern.
			Regex nsPC = new Regex( "^\\s*(?:ns | namespace)\\s+(.*)$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			Regex usingPC = new Regex( "^\\s*(?:u | using)\\s+(.*)$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			// Holds the current type. It is set by a type or collection line and read by every
			// member branch; delegate, using and namespace lines leave it unchanged.
			PseudoType pseudoType = null;
			Regex spacePC = new Regex( "^\\s*$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			Regex typePC = new Regex( "^([!@#$%^&*\\-+~|]*)\\s* \\s* ([c|i|s]) \\s+ (\\w+) (?:\\s*\\:\\s*(.*)|)\\s*$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			Regex collectionPC = new Regex( "^([!@#$%^&*\\-+~|]*)\\s*(?:col)\\s+(\\w+)(?:\\s+(\\w+)|)\\s*$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			// Member patterns for properties, indexers, methods, events, operators and
			// constructors start with ^\s+, so member lines must be indented; type, collection and
			// delegate lines need not be.
			Regex propertyPC = new Regex( "^\\s+([!@#$%^&*\\-+~|]*)\\s*([\\w|.]+)\\s*(\\[\\]|)\\s+(\\w+) (?:\\s*\\{(.+)?\\}|) (?:\\s*\\[(.+)?\\]|)\\s*$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			Regex indexerPC = new Regex( "^\\s+([!@#$%^&*\\-+~|]*)\\s*([\\w|.]+)\\s*(\\[\\]|)\\s+(this\\s*\\[\\s*[\\w|.]+\\s+\\w+\\s*\\]) (?:\\s*\\{(.+)?\\}|)\\s*$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			Regex methodPC = new Regex( "^\\s+([!@#$%^&*\\-+~|]*)\\s*([\\w|.]+)\\s*(\\[\\]|)\\s+(\\w+) \\s*\\( (.*)? \\)\\s*$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			Regex delegatePC = new Regex( "^([!@#$%^&*\\-+~|]*)\\s*(?:[d])\\s+([\\w|.]+)\\s*(\\[\\]|)\\s+(\\w+) \\s*\\( (.*)? \\)\\s*$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			Regex eventPC = new Regex( "^\\s+([!@#$%^&*\\-+~|]*)\\s*(?:[v])\\s+([\\w|.]+)\\s+(\\w+)\\s*$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			Regex operatorPC = new Regex( "^\\s+([!@#$%^&*\\-+~|<>]*)\\s*(?:[o])\\s+(?:([\\w|.]+)\\s+|)([^\\s]+) \\s*\\( (.*)? \\)\\s*$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			Regex constructorPC = new Regex( "^\\s+([!@#$%^&*\\-+~|]*)\\s*\\( (.*)? \\)\\s*$", RegexOptions.IgnorePatternWhitespace|RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.Compiled );
			// One-based count of lines in the trimmed, enum-free text. The numbers in error
			// messages count those lines, not lines of the original input.
			int p = 0;
			foreach ( string line in lines )
			{
				p++;
				// The else-if order decides classification, because the first pattern that matches
				// wins.
				if ( typePC.IsMatch( line ) )
				{
					Match typeMatch = typePC.Match( line );
					pseudoType = new PseudoType();

					foreach ( char modifier in typeMatch.Groups[1].Value.ToCharArray() )
					{
						pseudoType.Modifiers.Add( Convert.ToString( modifier ) );
					}

					// Any value other than lowercase c, i or s, including an uppercase letter that
					// IgnoreCase lets through, falls to the default and becomes a class.
					switch ( typeMatch.Groups[2].Value )
					{
						case "c":
							pseudoType.Flavor = PseudoTypeFlavor.Class;
							break;
						case "i":
							pseudoType.Flavor = PseudoTypeFlavor.Interface;
							break;
						case "s":
							pseudoType.Flavor = PseudoTypeFlavor.Struct;
							break;
						default:
							pseudoType.Flavor = PseudoTypeFlavor.Class;
							break;
					}
					pseudoType.Name = typeMatch.Groups[3].Value;
					// For example, "c Customer : Person, IComparable" yields the parents "Person"
					// and "IComparable". Empty pieces left by stray commas are skipped below.
					string typeStatements = typeMatch.Groups[4].Value.Replace( " ", "" ).Replace( "\r", "").Replace( "\n", "").Replace( "\t", "" ).Trim();
					foreach ( string parent in typeStatements.Split( ',' ) )
					{
						if ( parent != null && !parent.Equals( string.Empty ) )
						{
							pseudoType.Parents.Add( parent );
						}
					}

					pt.Add( pseudoType );
				}
				else if ( collectionPC.IsMatch( line ) )
				{
					Match propMatch = collectionPC.Match( line );
					// "col Orders Order" uses the two-argument constructor, while "col Orders"
					// uses the one-argument form. A collection then becomes the current type, and
					// later member lines throw until a type line follows.
					if ( propMatch.Groups[3].Value != null && !propMatch.Groups[3].Value.Equals( string.Empty ) )
					{pseudoType = new PseudoCollection( propMatch.Groups[2].Value, propMatch.Groups[3].Value );}
					else
					{pseudoType = new PseudoCollection( propMatch.Groups[2].Value );}

					foreach ( char modifier in propMatch.Groups[1].Value.ToCharArray() )
					{
						pseudoType.Modifiers.Add( Convert.ToString( modifier ) );
					}

					pt.Add( pseudoType );
				}
				else if ( delegatePC.IsMatch( line ) )
				{
					Match delegateMatch = delegatePC.Match( line );
					PseudoMethod pseudoDelegate = new PseudoMethod();
					
					foreach ( char modifier in delegateMatch.Groups[1].Value.ToCharArray() )
					{
						pseudoDelegate.Modifiers.Add( Convert.ToString( modifier ) );
					}

					// The optional "[]" group is appended to the return type, so "d int[]
					// Handler(...)" gives the type "int[]".
					pseudoDelegate.Type = delegateMatch.Groups[2].Value + delegateMatch.Groups[3].Value;
					pseudoDelegate.Name = delegateMatch.Groups[4].Value;
					string paramStatements = delegateMatch.Groups[5].Value.Replace( "\r", "").Replace( "\n", "").Replace( "\t", " " );
					foreach ( string parameter in paramStatements.Split( ',' ) )
					{
						string statement = parameter.Trim();
						string[] paramInfo = statement.Split( ' ' );
						// Only two-word parameters such as "int count" are kept, passed as the
						// second word then the first. Anything else is dropped without error,
						// including the empty piece left by "()" or a "params" parameter.
						if ( paramInfo.Length == 2 )
						{
							pseudoDelegate.Parameters.Add( new PseudoParameter( paramInfo[1], paramInfo[0] ) );
						}
					}
					pm.Add( pseudoDelegate );
				}
				else if ( constructorPC.IsMatch( line ) )
				{
					// Checked before the indexer, property and method patterns. The constructor
					// takes the name of the current type.
					if ( pseudoType == null || pseudoType is PseudoCollection )
					{
						throw new ArgumentException( "No type was recognized to apply this indexer to.  Line " + p );
					}

					Match constructorMatch = constructorPC.Match( line );
					PseudoMethod pseudoConstructor = new PseudoMethod();

					foreach ( char modifier in constructorMatch.Groups[1].Value.ToCharArray() )
					{
						pseudoConstructor.Modifiers.Add( Convert.ToString( modifier ) );
					}
					pseudoConstructor.Name = pseudoType.Name;

					string paramStatements = constructorMatch.Groups[2].Value.Replace( "\r", "").Replace( "\n", "").Replace( "\t", " " );
					foreach ( string parameter in paramStatements.Split( ',' ) )
					{
						string statement = parameter.Trim();
						string[] paramInfo = statement.Split( ' ' );
						if ( paramInfo.Length == 2 )
						{
							pseudoConstructor.Parameters.Add( new PseudoParameter( paramInfo[1], paramInfo[0] ) );
						}
						else if ( paramInfo.Length == 3 && paramInfo[0].Equals( "params" ) )
						{
							pseudoConstructor.Parameters.Add( new PseudoParameter( paramInfo[2], paramInfo[0] + " " + paramInfo[1] ) );
						}
					}

					pseudoType.Constructors.Add( pseudoConstructor );
				}
				else if ( indexerPC.IsMatch( line ) )
				{
					if ( pseudoType == null || pseudoType is PseudoCollection )
					{
						throw new ArgumentException( "No type was recognized to apply this indexer to.  Line " + p );
					}

					Match indexerMatch = indexerPC.Match( line );
					PseudoProperty indexerProperty = new PseudoProperty();

					foreach ( char modifier in indexerMatch.Groups[1].Value.ToCharArray() )
					{
						indexerProperty.Modifiers.Add( Convert.ToString( modifier ) );
					}

					indexerProperty.Type =  indexerMatch.Groups[2].Value + indexerMatch.Groups[3].Value;
					indexerProperty.Name = indexerMatch.Groups[4].Value;
					// An empty or missing brace group gives both accessors. Otherwise only the
					// letters g and s are looked for, so "{g}" means get only and "{gs}" means
					// both.
					if ( indexerMatch.Groups[5].Value == null || indexerMatch.Groups[5].Value.Equals( string.Empty ) )
					{
						indexerProperty.GetAccessor = true;
						indexerProperty.SetAccessor = true;
					}
					else
					{
						indexerProperty.GetAccessor = false;
						indexerProperty.SetAccessor = false;
						if ( indexerMatch.Groups[5].Value.IndexOf( "g" ) > -1 )
						{indexerProperty.GetAccessor = true;}
						if ( indexerMatch.Groups[5].Value.IndexOf( "s" ) > -1 )
						{indexerProperty.SetAccessor = true;}
					}
					// The private name comes from the element type, so an indexer of type int gets
					// "ndxr_int".
					indexerProperty.PrivateName = "ndxr_" + indexerMatch.Groups[2].Value;

					pseudoType.Properties.Add( indexerProperty );
				}
				else if ( propertyPC.IsMatch( line ) )
				{
					if ( pseudoType == null || pseudoType is PseudoCollection )
					{
						throw new ArgumentException( "No type was recognized to apply this property to.  Line " + p );
					}

					Match propMatch = propertyPC.Match( line );
					PseudoProperty pseudoProperty = new PseudoProperty();

					foreach ( char modifier in propMatch.Groups[1].Value.ToCharArray() )
					{
						pseudoProperty.Modifiers.Add( Convert.ToString( modifier ) );
					}

					pseudoProperty.Type =  propMatch.Groups[2].Value + propMatch.Groups[3].Value;
					pseudoProperty.Name = propMatch.Groups[4].Value;
					if ( propMatch.Groups[5].Value == null || propMatch.Groups[5].Value.Equals( string.Empty ) )
					{
						pseudoProperty.GetAccessor = true;
						pseudoProperty.SetAccessor = true;
					}
					else
					{
						pseudoProperty.GetAccessor = false;
						pseudoProperty.SetAccessor = false;
						if ( propMatch.Groups[5].Value.IndexOf( "g" ) > -1 )
						{pseudoProperty.GetAccessor = true;}
						if ( propMatch.Groups[5].Value.IndexOf( "s" ) > -1 )
						{pseudoProperty.SetAccessor = true;}
					}
					// Without a bracketed private name, the lower-cased property name is used, so
					// "  string Title" gets "title" and "  string Title [_t]" gets "_t".
					if ( propMatch.Groups[6].Value == null || propMatch.Groups[6].Value.Equals( string.Empty ) )
					{
						pseudoProperty.PrivateName = pseudoProperty.Name.ToLower();
						if ( pseudoProperty.Name.IndexOf( " " ) > -1 )
						{
							string[] nameParts = pseudoProperty.Name.Split( ' ' );
							pseudoProperty.PrivateName = nameParts[0];
						}
						else
						{pseudoProperty.PrivateName = pseudoProperty.Name.ToLower();}
					}
					else
					{
						pseudoProperty.PrivateName = propMatch.Groups[6].Value;
					}

					pseudoType.Properties.Add( pseudoProperty );
				}
				else if ( operatorPC.IsMatch( line ) )
				{
					if ( pseudoType == null || pseudoType is PseudoCollection )
					{
						throw new ArgumentException( "No type was recognized to apply this method to.  Line " + p );
					}

					Match methodMatch = operatorPC.Match( line );
					PseudoMethod pseudoMethod = new PseudoMethod();

					foreach ( char modifier in methodMatch.Groups[1].Value.ToCharArray() )
					{
						pseudoMethod.Modifiers.Add( Convert.ToString( modifier ) );
					}

					pseudoMethod.Type = methodMatch.Groups[2].Value;
					pseudoMethod.Name = methodMatch.Groups[3].Value;
					string paramStatements = methodMatch.Groups[4].Value.Replace( "\r", "").Replace( "\n", "").Replace( "\t", " " );
					foreach ( string parameter in paramStatements.Split( ',' ) )
					{
						string statement = parameter.Trim();
						string[] paramInfo = statement.Split( ' ' );
						if ( paramInfo.Length == 2 )
						{
							pseudoMethod.Parameters.Add( new PseudoParameter( paramInfo[1], paramInfo[0] ) );
						}
						else if ( paramInfo.Length == 3 && paramInfo[0].Equals( "params" ) )
						{
							pseudoMethod.Parameters.Add( new PseudoParameter( paramInfo[2], paramInfo[0] + " " + paramInfo[1] ) );
						}
					}
					pseudoMethod.Operator = true;

					pseudoType.Methods.Add( pseudoMethod );
				}
				else if ( methodPC.IsMatch( line ) )
				{
					if ( pseudoType == null || pseudoType is PseudoCollection )
					{
						throw new ArgumentException( "No type was recognized to apply this method to.  Line " + p );
					}

					Match methodMatch = methodPC.Match( line );
					PseudoMethod pseudoMethod = new PseudoMethod();

					foreach ( char modifier in methodMatch.Groups[1].Value.ToCharArray() )
					{
						pseudoMethod.Modifiers.Add( Convert.ToString( modifier ) );
					}

					// As for properties, a "[]" after the return type is folded into Type.
					pseudoMethod.Type =  methodMatch.Groups[2].Value + methodMatch.Groups[3].Value;
					pseudoMethod.Name = methodMatch.Groups[4].Value;
					string paramStatements = methodMatch.Groups[5].Value.Replace( "\r", "").Replace( "\n", "").Replace( "\t", " " );
					foreach ( string parameter in paramStatements.Split( ',' ) )
					{
						string statement = parameter.Trim();
						string[] paramInfo = statement.Split( ' ' );
						if ( paramInfo.Length == 2 )
						{
							pseudoMethod.Parameters.Add( new PseudoParameter( paramInfo[1], paramInfo[0] ) );
						}
						else if ( paramInfo.Length == 3 && paramInfo[0].Equals( "params" ) )
						{
							pseudoMethod.Parameters.Add( new PseudoParameter( paramInfo[2], paramInfo[0] + " " + paramInfo[1] ) );
						}
					}

					pseudoType.Methods.Add( pseudoMethod );
				}
				else if ( eventPC.IsMatch( line ) )
				{
					if ( pseudoType == null || pseudoType is PseudoCollection )
					{
						throw new ArgumentException( "No type was recognized to apply this event to.  Line " + p );
					}

					Match eventMatch = eventPC.Match( line );
					PseudoEvent pseudoEvent = new PseudoEvent();

					foreach ( char modifier in eventMatch.Groups[1].Value.ToCharArray() )
					{
						pseudoEvent.Modifiers.Add( Convert.ToString( modifier ) );
					}

					pseudoEvent.Type = eventMatch.Groups[2].Value;
					pseudoEvent.Name = eventMatch.Groups[3].Value;

					pseudoType.Events.Add( pseudoEvent );
				}
				else if ( usingPC.IsMatch( line ) )
				{
					Match usingMatch = usingPC.Match( line );
					// Everything after the keyword is taken as the import, such as "System.Text"
					// from "u System.Text".
					pc.AddImport( usingMatch.Groups[1].Value );
				}
				else if ( nsPC.IsMatch( line ) )
				{
					Match nsMatch = nsPC.Match( line );
					// Each namespace line overwrites the previous one, so the last one in the text
					// wins.
					pc.NameSpace = nsMatch.Groups[1].Value;
				}
				else if ( !spacePC.IsMatch( line ) )
				{
					throw new ArgumentException( "Unrecognized statement.  Line " + p );
				}
			}
			return pc;
		}

		#endregion Functions
	}
}

namespace PseudoPad
{
	using System;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;
	using ActiproSoftware.SyntaxEditor;

	/// <summary>
	/// Builds the outlining nodes of a language's blocks. The pattern's matches are read in order:
	/// a group "open" starts a block, a group "close" ends the nearest open block with the same
	/// Key (blocks left open inside it are dropped), anything else (comments, strings) is
	/// skipped. Only blocks that span more than one line become nodes.
	/// </summary>
	internal abstract class SemanticBlockParser : SemanticParser
	{
		private Regex tokens;

		protected SemanticBlockParser(string pattern, RegexOptions options)
		{
			tokens = new Regex(pattern, options | RegexOptions.Multiline);
		}

		public override void Parse(Document document)
		{
			string text = document.Text;
			List<KeyValuePair<string, int>> open = new List<KeyValuePair<string, int>>();
			foreach (Match m in tokens.Matches(text))
			{
				if (m.Groups["open"].Success)
				{
					open.Add(new KeyValuePair<string, int>(Key(m.Groups["open"].Value), m.Index));
				}
				else if (m.Groups["close"].Success)
				{
					string key = Key(m.Groups["close"].Value);
					int i = open.FindLastIndex(delegate(KeyValuePair<string, int> o) { return o.Key == key; });
					if (i < 0) continue;
					int start = open[i].Value;
					open.RemoveRange(i, open.Count - i);
					if (text.IndexOf('\n', start, m.Index - start) >= 0)
						document.Outlining.RootNode.Add(start, m.Index + m.Length);
				}
			}
		}

		/// <summary>
		/// The name that pairs an opening with its closing; by default every block pairs with any.
		/// </summary>
		protected virtual string Key(string token)
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Blocks in braces, past // and /* */ comments and quoted strings (C#, Java, JScript, P#).
	/// </summary>
	internal class SemanticCSharpParser : SemanticBlockParser
	{
		internal const string Pattern = @"//[^\n]*|/\*.*?\*/|""(?:\\.|[^""\\\n])*""|'(?:\\.|[^'\\\n])*'|(?<open>\{)|(?<close>\})";

		public SemanticCSharpParser() : base(Pattern, RegexOptions.Singleline) { }
	}

	internal class SemanticJavaParser : SemanticBlockParser
	{
		public SemanticJavaParser() : base(SemanticCSharpParser.Pattern, RegexOptions.Singleline) { }
	}

	internal class SemanticJScriptParser : SemanticBlockParser
	{
		public SemanticJScriptParser() : base(SemanticCSharpParser.Pattern, RegexOptions.Singleline) { }
	}

	/// <summary>
	/// Rule blocks in braces; CSS has only /* */ comments.
	/// </summary>
	internal class SemanticCssParser : SemanticBlockParser
	{
		public SemanticCssParser() : base(@"/\*.*?\*/|""[^""\n]*""|'[^'\n]*'|(?<open>\{)|(?<close>\})", RegexOptions.Singleline) { }
	}

	/// <summary>
	/// Elements from start tag to end tag, past comments; empty and self-closed elements have none.
	/// </summary>
	internal class SemanticHtmlParser : SemanticBlockParser
	{
		public SemanticHtmlParser() : base(@"<!--.*?-->|<(?<open>[A-Za-z][\w:.-]*)(?:[^>""']|""[^""]*""|'[^']*')*(?<!/)>|</(?<close>[A-Za-z][\w:.-]*)\s*>", RegexOptions.Singleline) { }

		protected override string Key(string token)
		{
			return token.ToLowerInvariant();
		}
	}

	/// <summary>
	/// BEGIN ... END and CASE ... END, past -- and /* */ comments and strings; BEGIN TRAN is no block.
	/// </summary>
	internal class SemanticSqlParser : SemanticBlockParser
	{
		public SemanticSqlParser() : base(@"--[^\n]*|/\*.*?\*/|'(?:''|[^'])*'|(?<open>\b(?:BEGIN\b(?![ \t]+(?:TRAN|TRANSACTION|DISTRIBUTED)\b)|CASE\b))|(?<close>\bEND\b)", RegexOptions.Singleline | RegexOptions.IgnoreCase) { }
	}

	/// <summary>
	/// VB.NET statement blocks: a line starting (after modifiers) with Namespace, Class, Sub,
	/// If ... Then, For, Do, #Region ... up to its End X, Next, Loop, Wend or #End Region.
	/// Declarations without a body (MustOverride, interface members) pair with nothing and drop.
	/// </summary>
	internal class SemanticVBDotNetParser : SemanticBlockParser
	{
		public SemanticVBDotNetParser() : base(@"'[^\n]*|""(?:""""|[^""\n])*""" +
			@"|^[ \t]*(?:(?:Public|Private|Protected|Friend|Shared|Static|Overrides|Overridable|NotOverridable|MustOverride|MustInherit|NotInheritable|Partial|Shadows|Overloads|ReadOnly|WriteOnly|Default)[ \t]+)*" +
			@"(?<open>Namespace|Class|Module|Structure|Interface|Enum|Sub|Function|Property|Get|Set|Select|Try|While|With|Using|SyncLock|For|Do|#Region)\b" +
			@"|^[ \t]*(?<open>If)\b[^\n']*\bThen(?=[ \t]*(?:'|\r?$))" +
			@"|^[ \t]*(?:End[ \t]+(?<close>\w+)|#End[ \t]+(?<close>Region)|(?<close>Next|Loop|Wend))\b", RegexOptions.IgnoreCase) { }

		protected override string Key(string token)
		{
			switch (token.ToLowerInvariant())
			{
				case "next": return "for";
				case "loop": return "do";
				case "wend": return "while";
				case "#region": return "region";
				default: return token.ToLowerInvariant();
			}
		}
	}
}

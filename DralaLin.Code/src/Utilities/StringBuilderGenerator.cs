using System;
using System.Text;

namespace DralaLin.Code.Utilities
{
	/// <summary>
	/// Turns text into a C# snippet that builds the same text line by line with a StringBuilder.
	/// </summary>
	public class StringBuilderGenerator : AbstractSourceGenerator
	{
		private string text;

		/// <summary>
		/// Use this constructor to generate the snippet for the text.
		/// </summary>
		/// <param name="classname">The name of the snippet.</param>
		/// <param name="package">The namespace, unused by a snippet.</param>
		/// <param name="directory">The directory to create the source code file in.</param>
		/// <param name="text">The text the snippet builds.</param>
		public StringBuilderGenerator(string classname, string package, string directory, string text) : base(classname, package, directory)
		{
			this.text = text;
		}

		/// <summary>
		/// Creates the snippet: a StringBuilder named sb and one Append a line, each keeping its line break.
		/// </summary>
		public override string GetSource()
		{
			StringBuilder buf = new StringBuilder();
			buf.Append("StringBuilder sb = new StringBuilder();\r\n");
			string[] lines = text.Replace("\r\n", "\n").Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				bool last = i == lines.Length - 1;
				// The text after the last line break is appended only when there is some.
				if (last && lines[i].Length == 0)
					break;
				string line = lines[i].Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\t", "\\t").Replace("\r", "\\r");
				buf.Append("sb.Append(\"" + line + (last? "" : "\\r\\n") + "\");\r\n");
			}
			return buf.ToString();
		}

		/// <summary>
		/// Returns the name of the snippet.
		/// </summary>
		public override string GetSourceName()
		{
			return TypeName;
		}
	}
}

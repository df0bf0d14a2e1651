using System;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// A named piece of generated source code.
	/// </summary>
	public class SourcePack
	{
		protected Namespace ns;
		protected string code;
		private LanguageDescription lang;
		private string name;
		
		public SourcePack(string name, LanguageDescription lang)
		{
			this.name = name;
			this.lang = lang;
		}
		
		/// <summary>
		/// Defaults to C# when no language is given.
		/// </summary>
		public SourcePack(string name)
		{
			this.name = name;
			this.lang = LanguageDescription.CSharp;
		}
		
		/// <summary>
		/// Uses the C# default and also records the namespace the code belongs to.
		/// </summary>
		public SourcePack(string name, Namespace ns) : this(name)
		{
			this.ns = ns;
		}
		
		/// <summary>
		/// Write-only; LanguageName reads the name back and throws if no language was ever set.
		/// </summary>
		public LanguageDescription LanguageDescription
		{
			set
			{
				lang = value;
			}
		}
		
		public string Name
		{
			get
			{
				return name;
			}
		}
		
		public Namespace Namespace
		{
			get
			{
				return ns;
			}
		}

		public string Code
		{
			get
			{
				return code;
			}
			set
			{
				// Leading blank lines are removed so a pack never starts with an empty line.
				// Assigning null throws.
				code = value.TrimStart('\r', '\n');
			}
		}
		
		public string LanguageName
		{
			get
			{
				return lang.Name;
			}
		}
		
		public override string ToString()
		{
			return code;
		}
	}
}

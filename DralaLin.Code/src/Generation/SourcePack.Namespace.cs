using System;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// A named piece of generated source code.
	/// </summary>
	public partial class SourcePack
	{
		protected Namespace ns;
		
		public SourcePack(string name, LanguageDescription lang)
		{
			this.name = name;
			this.languagedescription = lang;
		}
		
		/// <summary>
		/// Also records the namespace the code belongs to.
		/// </summary>
		public SourcePack(string name, Namespace ns) : this(name)
		{
			this.ns = ns;
		}
		
		public Namespace Namespace
		{
			get
			{
				return ns;
			}
		}
		
		public string LanguageName
		{
			get
			{
				return languagedescription.Name;
			}
		}
		
		public override string ToString()
		{
			return code;
		}
	}
}

namespace DralaLin.Code.Xslt
{
	/// <summary>
	/// A linear let of languages to which this renderer can transform a container.
	/// </summary>
	public enum OutputLanguage
	{		
		/// <summary>
		/// C# in its classic form.
		/// </summary>
		CSharp,
		/// <summary>
		/// C# 2.0.  Includes generics, partial classes, etc.
		/// </summary>
		CSharp2,
		/// <summary>
		/// VB.Net in its classic form.
		/// </summary>
		VBNet,
		/// <summary>
		/// VB.Net 2.0.  Includes generics, partial classes, etc.
		/// </summary>
		VBNet2,
		/// <summary>
		/// Java.
		/// </summary>
		Java,
		/// <summary>
		/// Pseudo.Net.
		/// </summary>
		PseudoNet,
		/// <summary>
		/// SQL.
		/// </summary>
		SQL,
		/// <summary>
		/// XML.
		/// </summary>
		XML,
		/// <summary>
		/// Standard text.
		/// </summary>
		Text
	}
}

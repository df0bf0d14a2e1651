namespace DralaLin.Code.Html
{
	/// <summary>
	/// The page layout an HTML generator produces.
	/// </summary>
	public enum HtmlGeneratorType
	{
		/// <summary>
		/// Simple is zero, so it is the layout of an unset value.
		/// </summary>
		Simple = 0,
		FitToPage = 1,
		SplitPanel = 2
	}
}

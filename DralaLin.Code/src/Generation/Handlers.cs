namespace DralaLin.Code.Generation
{
	/// <summary>
	/// Handles a parser error.
	/// </summary>
	public delegate void ErrorHandler(ParserError pe);

	/// <summary>
	/// Handles a message.
	/// </summary>
	public delegate void MessageHandler(string msg);

	/// <summary>
	/// Handles a progress report.
	/// </summary>
	public delegate void ProgressHandler(object sender, ProgressArgs args);

	/// <summary>
	/// Determines how an object model is split into rendered outputs.
	/// </summary>
	public enum RenderMode
	{
		/// <summary>
		/// Ordered from the coarsest split, one output per package, to the finest, one per type.
		/// </summary>
		ByPackage = 0,
		ByNamespace = 1,
		ByMemberContainer = 2,
		ByType = 3
	}
}

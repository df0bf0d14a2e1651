using System;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// Code generation defined.
	/// </summary>
	public partial interface ICodeGenerator
	{
		/// <summary>
		/// An event that fires on progress messages.
		/// </summary>
		event ProgressHandler Progress;

		/// <summary>
		/// The language to which you wish to render your object model.
		/// </summary>
		LanguageDescription LanguageDescription { get; set; }

		/// <summary>
		/// Determines how we're to generate our object model.
		/// </summary>
		RenderMode RenderMode { get; set; }
	}
}

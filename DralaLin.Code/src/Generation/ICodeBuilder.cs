using System;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// Code building defined.
	/// </summary>
	public interface ICodeBuilder
	{
		/// <summary>
		/// Event which reports progress between our input and output cycles.
		/// </summary>
		event ProgressHandler Progress;

		/// <summary>
		/// Obtains our data, builds our representative model, and returns it.
		/// </summary>
		/// <returns>The build results.</returns>
		Package Build();
	}
}

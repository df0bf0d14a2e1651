using System;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// Code transformation defined.
	/// </summary>
	public interface ICodeTransformer
	{
		/// <summary>
		/// An event that fires on progress messages.
		/// </summary>
		event ProgressHandler Progress;

		/// <summary>
		/// Transforms a package.
		/// </summary>
		/// <param name="pkg">The package to transform.</param>
		/// <returns>The transformed package.</returns>
		Package Transform(Package pkg);

		/// <summary>
		/// Transforms a namespace.
		/// </summary>
		/// <param name="ns">The namespace to transform.</param>
		/// <returns>The transformed namespace.</returns>
		Namespace Transform(Namespace ns);
	}
}

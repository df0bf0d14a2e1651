using DralaLin.Data;

namespace DralaLin.Code.Pseudo
{
	/// <summary>
	/// This is a pseudo-code renderer.
	/// </summary>
	internal class PseudoCodeRenderer : AbstractPseudoCodeRenderer
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public PseudoCodeRenderer () {}

		/// <summary>
		/// Constructor that takes a PseudoCode object.
		/// </summary>
		/// <param name="pcode">A pseudocode object (PseudoCode).</param>
		public PseudoCodeRenderer( PseudoCode pcode )
		{
			// Stores the model on the base class, so a later call to Render() without an argument
			// uses it.
			pseudocode = pcode;
		}

		#endregion Constructors



		#region Functions

		/// <summary>
		/// Renders the currently set pseudo-code object (PseudoCode) into this engine's native
		/// language.
		/// </summary>
		/// <param name="pcode">The pseudocode object (PseudoCode).</param>
		/// <returns>The string representation.</returns>
		public override string Render( PseudoCode pcode )
		{
			// This replaces the stored model, so later calls to Render() without an argument
			// render this one too.
			pseudocode = pcode;
			return Render();
		}

		/// <summary>
		/// Renders the currently set pseudo-code object (PseudoCode) into a legal form.
		/// </summary>
		/// <returns>The string representation.</returns>
		public override string Render ()
		{
			// With no model set, the result is an empty string rather than an exception.
			if ( pseudocode == null )
			{return string.Empty;}
			// The text form comes entirely from PseudoCode.ToString.
			return pseudocode.ToString();
		}

		#endregion Functions
	}
}

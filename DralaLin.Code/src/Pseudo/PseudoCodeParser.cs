using DralaLin.Text.Parse;

namespace DralaLin.Code.Pseudo
{
	/// <summary>
	/// This is a base parser for pseudo-code.
	/// </summary>
	internal class PseudoCodeParser : IPseudoCodeParser
	{
		#region Variables

		private PseudoCode pseudocode;
		private string pcode;

		#endregion Variables



		#region Properties

		/// <summary>
		/// Gets or sets the PseudoCode object.
		/// </summary>
		public PseudoCode PseudoCode
		{
			get { return pseudocode; }
			set { pseudocode = value; }
		}

		/// <summary>
		/// Gets or sets the pseudo-code as a string.
		/// </summary>
		public string PCode
		{
			get { return pcode; }
			set { pcode = value; }
		}

		#endregion Properties



		#region Functions

		/// <summary>
		/// Parses the pseudocode.
		/// </summary>
		/// <param name="pcode">The pseudocode in string format.</param>
		/// <returns>A new PseudoCode object.</returns>
		public PseudoCode Parse( string pcode )
		{
			// The argument is only stored in PCode; no model is built, so callers always get null
			// back.
			this.pcode = pcode;
			return null;
		}

		#endregion Functions
	}
}

namespace DralaLin.Code.Utilities
{
	/// <summary>
	/// Specifies how code will be formated.
	/// </summary>
	public interface ICodeFormater
	{
		/// <summary>
		/// Formats code.
		/// </summary>
		/// <param name="code">The code to format.</param>
		/// <returns>The resulting code.</returns>
		string FormatCode(string code);
	}
}

namespace DralaLin.Code.Utilities
{
	/// <summary>
	/// Determines the debug information a compiler emits.
	/// </summary>
	public enum CompilerDebug
	{
		/// <summary>
		/// Full is zero, so an unset CompilerDebug means full debug information.
		/// </summary>
		Full = 0,
		PdbOnly = 1
	}

	/// <summary>
	/// Determines the kind of output a compiler produces.
	/// </summary>
	public enum CompilerTarget
	{
		/// <summary>
		/// Numbering starts at 1, so zero, the value of an unset CompilerTarget, matches no named
		/// member.
		/// </summary>
		Exe = 1,
		WinExe = 2,
		Library = 3,
		Module = 4
	}

	/// <summary>
	/// Writes generated source to a file.
	/// </summary>
	public interface ISourceFileWriter
	{
		/// <summary>
		/// The name of the type being written.
		/// </summary>
		string TypeName { get; set; }

		/// <summary>
		/// The directory to write into.
		/// </summary>
		string OutputDirectory { get; set; }

		/// <summary>
		/// Writes the file.
		/// </summary>
		/// <param name="contents">The file contents.</param>
		void WriteFile(string contents);
	}

	/// <summary>
	/// Generates source for a type.
	/// </summary>
	public interface ISourceGenerator
	{
		/// <summary>
		/// The name of the type to generate.
		/// </summary>
		string TypeName { get; set; }

		/// <summary>
		/// The namespace of the type to generate.
		/// </summary>
		string Namespace { get; set; }

		/// <summary>
		/// The directory to write into.
		/// </summary>
		string OutputDirectory { get; set; }

		/// <summary>
		/// Generates the source and hands it to a writer.
		/// </summary>
		/// <param name="writer">The writer to use.</param>
		void GenerateSource(ISourceFileWriter writer);

		/// <summary>
		/// Gets the generated source.
		/// </summary>
		/// <returns>The source.</returns>
		string GetSource();

		/// <summary>
		/// Gets the name of the generated source.
		/// </summary>
		/// <returns>The source name.</returns>
		string GetSourceName();
	}
}

namespace DralaLin.Code.Pseudo
{
	/// <summary>
	/// The kind of output produced from pseudo code.
	/// </summary>
	public enum CodeType
	{
		/// <summary>
		/// Code is zero, the default kind of output.
		/// </summary>
		Code = 0,
		Spec = 1,
		CodeFromSpec = 2
	}

	/// <summary>
	/// The symbols that stand for modifiers in pseudo code.
	/// </summary>
	public enum PseudoModifier
	{
		/// <summary>
		/// Each value is the character code of its symbol, so casting to char gives the symbol:
		/// Public (43) gives '+'. Values must stay distinct, or two modifiers would share one
		/// symbol.
		/// </summary>
		Public = 43,
		Protected = 35,
		Internal = 42,
		Private = 45,
		New = 33,
		Abstract = 64,
		Sealed = 94,
		Virtual = 37,
		Override = 38,
		Static = 36,
		Const = 124,
		ReadOnly = 126,
		Implicit = 60,
		Explicit = 62
	}

	/// <summary>
	/// The flavor of a pseudo code type.
	/// </summary>
	public enum PseudoTypeFlavor
	{
		/// <summary>
		/// Class is zero, the flavor of an unset value.
		/// </summary>
		Class = 0,
		Interface = 1,
		Struct = 2
	}

	/// <summary>
	/// Generates code from pseudo code.
	/// </summary>
	public interface IPseudoCodeGenerator
	{
		/// <summary>
		/// The renderer in use.
		/// </summary>
		IPseudoCodeRenderer Renderer { get; set; }

		/// <summary>
		/// The parser in use.
		/// </summary>
		IPseudoCodeParser Parser { get; set; }

		/// <summary>
		/// Generates code from pseudo code.
		/// </summary>
		/// <param name="pcode">The pseudo code.</param>
		/// <param name="nspace">The target namespace.</param>
		/// <returns>The resulting code.</returns>
		string Code(string pcode, string nspace);

		/// <summary>
		/// Generates code from pseudo code.
		/// </summary>
		/// <param name="pcode">The pseudo code.</param>
		/// <param name="nspace">The target namespace.</param>
		/// <param name="type">The kind of output.</param>
		/// <returns>The resulting code.</returns>
		string Code(string pcode, string nspace, CodeType type);
	}

	/// <summary>
	/// Parses pseudo code.
	/// </summary>
	public interface IPseudoCodeParser
	{
		/// <summary>
		/// The parsed model.
		/// </summary>
		PseudoCode PseudoCode { get; set; }

		/// <summary>
		/// The pseudo code text.
		/// </summary>
		string PCode { get; set; }

		/// <summary>
		/// Parses pseudo code.
		/// </summary>
		/// <param name="pcode">The pseudo code text.</param>
		/// <returns>The parsed model.</returns>
		PseudoCode Parse(string pcode);
	}

	/// <summary>
	/// Renders pseudo code.
	/// </summary>
	public interface IPseudoCodeRenderer
	{
		/// <summary>
		/// The model to render.
		/// </summary>
		PseudoCode PseudoCode { get; set; }

		/// <summary>
		/// Renders a model.
		/// </summary>
		/// <param name="pcode">The model to render.</param>
		/// <returns>The resulting code.</returns>
		string Render(PseudoCode pcode);

		/// <summary>
		/// Renders the current model.
		/// </summary>
		/// <returns>The resulting code.</returns>
		string Render();
	}
}

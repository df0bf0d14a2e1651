using System;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// Code rendering defined.
	/// </summary>
	public interface ICodeRenderer
	{
		/// <summary>
		/// An event that fires on progress messages.
		/// </summary>
		event ProgressHandler Progress;

		/// <summary>
		/// Determines how we're to render our object model.
		/// </summary>
		RenderMode RenderMode { get; set; }

		/// <summary>
		/// The string used for one level of indentation.
		/// </summary>
		string IndentString { get; set; }

		/// <summary>
		/// Renders a package.
		/// </summary>
		/// <param name="pkg">The package to render.</param>
		/// <returns>The resulting code in SourcePacks.</returns>
		SourcePacks Render(Package pkg);

		/// <summary>
		/// Renders a namespace.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>The resulting code in SourcePacks.</returns>
		SourcePacks Render(Namespace ns);

		/// <summary>
		/// Renders a single type.
		/// </summary>
		/// <param name="itp">The type to render.</param>
		/// <returns>The resulting code in a SourcePack.</returns>
		SourcePack Render(IType itp);

		/// <summary>
		/// Renders a member scope modifier.
		/// </summary>
		string RenderMemberScopeModifier(MemberScopeModifier smod);

		/// <summary>
		/// Renders an operation modifier.
		/// </summary>
		string RenderOperationModifier(OperationModifier omod);

		/// <summary>
		/// Renders a field modifier.
		/// </summary>
		string RenderFieldModifier(FieldModifier fmod);

		/// <summary>
		/// Renders an operator modifier.
		/// </summary>
		string RenderOperatorModifier(OperatorModifier omod);

		/// <summary>
		/// Renders a parameter modifier.
		/// </summary>
		string RenderParameterModifier(ParameterModifier pmod);

		/// <summary>
		/// Renders visibility modifiers.
		/// </summary>
		string[] RenderVisibilityModifiers(VisibilityModifiers vmods);

		/// <summary>
		/// Renders inheritance modifiers.
		/// </summary>
		string[] RenderInheritanceModifiers(InheritanceModifiers imods);

		/// <summary>
		/// Renders a primative.
		/// </summary>
		string RenderPrimative(PrimativeType pt);
	}
}

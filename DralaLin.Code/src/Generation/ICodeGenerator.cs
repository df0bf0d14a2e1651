/*
 * Declares Render, which returns generated code as source packs.
 */
namespace DralaLin.Code.Generation
{
	public partial interface ICodeGenerator
	{
		SourcePacks Render();
	}
}

/*
 * Chooses how generated code is split into source packs.
 */
namespace DralaLin.Code.Generation
{
	public enum RenderMode
	{
		OnePiece = 0,
		ByPackage = 1,
		ByMemberContainer = 2,
		ByType = 3
	}
}

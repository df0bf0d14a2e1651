// Stand-in for the maker's DralaLin.Data library (not available): a database connection description.
namespace DralaLin.Data
{
	/// <summary>
	/// A database connection; ToString gives its connection string.
	/// </summary>
	public interface IDbString
	{
	}
}

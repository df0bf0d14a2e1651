// Stand-in for the maker's DralaLin.Data library (not available). SQL Server cannot be had here,
// so this stand-in reads from MariaDB/MySQL through the MySqlConnector package.
namespace DralaLin.Data
{
	/// <summary>
	/// A database connection. Its ToString() is the connection string, in the keys that
	/// DralaLin.Code.Database.DatabaseString.Parse reads.
	/// </summary>
	public interface IDbString
	{
	}
}

// Stand-in for the maker's DralaLin.Data library (not available). SQL Server cannot be had here,
// so this stand-in reads from MariaDB/MySQL through the MySqlConnector package.
namespace DralaLin.Data
{
	using System;
	using System.Data;

	/// <summary>
	/// Owns one database connection and closes it when disposed.
	/// </summary>
	public interface IConnectionManager : IDisposable
	{
		/// <summary>
		/// The connection, opened on first use.
		/// </summary>
		IDbConnection Connection { get; }
	}
}

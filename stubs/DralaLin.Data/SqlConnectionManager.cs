// Stand-in for the maker's DralaLin.Data library (not available). SQL Server cannot be had here,
// so this stand-in reads from MariaDB/MySQL through the MySqlConnector package: it connects to
// the server, port and database the user entered, with the user's name and password.
namespace DralaLin.Data
{
	using System.Data;
	using MySqlConnector;

	/// <summary>
	/// Manages the connection described by an MsSqlDbString.
	/// </summary>
	public class SqlConnectionManager : IConnectionManager
	{
		private MySqlConnection cn;

		public SqlConnectionManager(MsSqlDbString dbs)
		{
			MySqlConnectionStringBuilder csb = new MySqlConnectionStringBuilder();
			csb.Server = dbs.Server;
			if (dbs.Port != 0)
				csb.Port = (uint)dbs.Port;
			csb.Database = dbs.Database;
			csb.UserID = dbs.User;
			csb.Password = dbs.Password;
			cn = new MySqlConnection(csb.ConnectionString);
		}

		/// <summary>
		/// The connection, opened on first use; a server or database that cannot be reached
		/// throws here.
		/// </summary>
		public IDbConnection Connection
		{
			get
			{
				if (cn.State != ConnectionState.Open)
					cn.Open();
				return cn;
			}
		}

		public void Dispose()
		{
			cn.Dispose();
		}
	}
}

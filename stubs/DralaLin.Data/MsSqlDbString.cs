// Stand-in for the maker's DralaLin.Data library (not available). SQL Server cannot be had here,
// so this stand-in reads from MariaDB/MySQL through the MySqlConnector package: the connection
// the user enters (server, port, database, user, password) is used as it is.
namespace DralaLin.Data
{
	/// <summary>
	/// The connection to a database server, as entered in the connection dialog.
	/// </summary>
	public class MsSqlDbString : IDbString
	{
		private string server;
		private int port;
		private string database;
		private string user;
		private string password;

		/// <summary>
		/// The host name or address of the server.
		/// </summary>
		public string Server
		{
			get
			{
				return server;
			}
			set
			{
				server = value;
			}
		}

		/// <summary>
		/// The TCP port; zero means the server's default.
		/// </summary>
		public int Port
		{
			get
			{
				return port;
			}
			set
			{
				port = value;
			}
		}

		public string Database
		{
			get
			{
				return database;
			}
			set
			{
				database = value;
			}
		}

		public string User
		{
			get
			{
				return user;
			}
			set
			{
				user = value;
			}
		}

		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		/// <summary>
		/// The connection string: Server, Port (when set), Database, User Id and Password.
		/// </summary>
		public override string ToString()
		{
			string s = "Server=" + server + ";";
			if (port != 0)
				s += "Port=" + port + ";";
			return s + "Database=" + database + ";User Id=" + user + ";Password=" + password + ";";
		}
	}
}

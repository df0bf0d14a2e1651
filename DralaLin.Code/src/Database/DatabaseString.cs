/*
 * Holds the parts of a database connection string and converts between those parts and text. Parse
 * splits a string into provider, server, database, credentials, network library and port,
 * inferring the database and connection kind from the keys it finds. ToSQLString rebuilds a string
 * in OLE DB or native SQL Server form, and ToString uses the stored ConnectionType. Parse followed
 * by ToSQLString(ConnectionType.OleDB) turns a native string into an OLE DB one.
 */
using System;
using DralaLin.Data;
namespace DralaLin.Code.Database
{
	internal class DatabaseString
	{

		private DralaLin.Code.Database.DatabaseType databasetype;
		private DralaLin.Code.Database.ConnectionType connectiontype;
		private string provider;
		private string server;
		private string database;
		private string user;
		private string password;
		private string netlib;
		/// <summary>
		/// Zero means no port, and ToSQLString then leaves out the ",port" suffix and the network
		/// library. Parse leaves it at 0 when the text fails short.Parse, which includes values
		/// above 32767.
		/// </summary>
		private short port;

		public DralaLin.Code.Database.DatabaseType DatabaseType
		{
			get
			{
				return this.databasetype;
			}
			set
			{
				this.databasetype = value;
			}
		}

		public DralaLin.Code.Database.ConnectionType ConnectionType
		{
			get
			{
				return this.connectiontype;
			}
			set
			{
				this.connectiontype = value;
			}
		}


		public string Provider
		{
			get
			{
				return this.provider;
			}
			set
			{
				this.provider = value;
			}
		}


		public string Server
		{
			get
			{
				return this.server;
			}
			set
			{
				this.server = value;
			}
		}


		public string Database
		{
			get
			{
				return this.database;
			}
			set
			{
				this.database = value;
			}
		}


		public string User
		{
			get
			{
				return this.user;
			}
			set
			{
				this.user = value;
			}
		}


		public string Password
		{
			get
			{
				return this.password;
			}
			set
			{
				this.password = value;
			}
		}


		public string NetLib
		{
			get
			{
				return this.netlib;
			}
			set
			{
				this.netlib = value;
			}
		}


		public short Port
		{
			get
			{
				return this.port;
			}
			set
			{
				this.port = value;
			}
		}


		public override string ToString()
		{
			return this.ToSQLString(this.ConnectionType);
		}


		public string ToSQLString(DralaLin.Code.Database.ConnectionType ct)
		{
			return ToSQLString(this, ct);
		}


		/// <summary>
		/// Chooses a template by connection kind, database type, nonzero Port and null Password. A
		/// null password selects integrated or OS authentication instead of user and password.
		/// Returns null for a non-OleDB kind whose type is not SQL, and for any type without a
		/// case.
		/// </summary>
		public static string ToSQLString(DatabaseString dbs, ConnectionType ct)
		{
			if (ct == ConnectionType.OleDB)
			{
				switch (dbs.DatabaseType)
				{
					case DatabaseType.Access:
						if (dbs.Password == null)
						{
							return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};", dbs.Database);
						}
						else
						{
							return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Database Password={1};", dbs.Database, dbs.Password);
						}
					case DatabaseType.MySQL:
						// Server falls back to Database because Parse stores a Data Source that is
						// not an IPv4 address in Database.
						return string.Format("Provider=MySQLProv;Data Source={0};User Id={1};Password={2};", dbs.Server ?? dbs.Database, dbs.User, dbs.Password);
					case DatabaseType.Oracle:
						if (dbs.Password == null)
						{
							return string.Format("Provider=OraOLEDB.Oracle;Data Source={0};OSAuthent=1;", dbs.Server ?? dbs.Database);
						}
						else
						{
							return string.Format("Provider=msdaora;Data Source={0};User Id={1};Password={2};", dbs.Server ?? dbs.Database, dbs.User, dbs.Password);
						}
					case DatabaseType.SQL:
						if (dbs.Port != 0)
						{
							if (dbs.Password == null)
							{
								return string.Format("Provider=sqloledb;Data Source={0},{1};Network Library=DBMSSOCN;Initial Catalog={2};Integrated Security=SSPI;", dbs.Server, dbs.Port, dbs.Database);
							}
							else
							{
								return string.Format("Provider=sqloledb;Data Source={0},{1};Network Library=DBMSSOCN;Initial Catalog={2};User ID={3};Password={4};", dbs.Server, dbs.Port, dbs.Database, dbs.User, dbs.Password);
							}
						}
						else
						{
							if (dbs.Password == null)
							{
								return string.Format("Provider=sqloledb;Data Source={0};Initial Catalog={1};Integrated Security=SSPI;", dbs.Server, dbs.Database);
							}
							else
							{
								return string.Format("Provider=sqloledb;Data Source={0};Initial Catalog={1};User Id={2};Password={3};", dbs.Server, dbs.Database, dbs.User, dbs.Password);
							}
						}
				}
			}
			else
			{
				if (dbs.DatabaseType == DatabaseType.SQL)
				{
					if (dbs.Port != 0)
					{
						if (dbs.Password == null)
						{
							return string.Format("Data Source={0},{1};Network Library=DBMSSOCN;Initial Catalog={2};User ID={3};Trusted_Connection=True;", dbs.Server, dbs.Port, dbs.Database, dbs.User);
						}
						else
						{
							return string.Format("Data Source={0},{1};Network Library=DBMSSOCN;Initial Catalog={2};User ID={3};Password={4};", dbs.Server, dbs.Port, dbs.Database, dbs.User, dbs.Password);
						}
					}
					else
					{
						if (dbs.Password == null)
						{
							return string.Format("Data Source={0};Initial Catalog={1};User Id={2};Integrated Security=SSPI;", dbs.Server, dbs.Database, dbs.User);
						}
						else
						{
							return string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};", dbs.Server, dbs.Database, dbs.User, dbs.Password);
						}
					}
				}
			}
			return null;
		}


		/// <summary>
		/// Starts as a native SQL Server string, and a Provider key switches it to OleDB. Segments
		/// without = are skipped, keys match case-insensitively, and one quote is stripped from
		/// each end of a value.
		/// </summary>
		public static DatabaseString Parse(string dbs)
		{
			string[] ss = dbs.Split(';');
			DatabaseString ds = new DatabaseString();
			ds.ConnectionType = ConnectionType.SQL;
			ds.DatabaseType = DatabaseType.SQL;
			foreach (string s in ss)
			{
				if (s.IndexOf("=") >= 0)
				{
					string name = s.Substring(0, s.IndexOf("=")).Trim();
					string val = s.Substring(s.IndexOf("=") + 1).Trim();
					if (val.StartsWith("\""))
					{
						val = val.Substring(1);
					}
					if (val.EndsWith("\""))
					{
						val = val.Substring(0, val.Length - 1);
					}
					switch (name.ToLower())
					{
						case "provider":
							ds.Provider = val;
							ds.ConnectionType = ConnectionType.OleDB;
							switch (val.ToLower())
							{
								case "sqloledb":
									ds.DatabaseType = DatabaseType.SQL;
									break;
								case "microsoft.jet.oledb.4.0":
									ds.DatabaseType = DatabaseType.Access;
									break;
								case "msdaora":
									ds.DatabaseType = DatabaseType.Oracle;
									break;
								case "oraoledb.oracle":
									ds.DatabaseType = DatabaseType.Oracle;
									break;
								case "mysqlprov":
									ds.DatabaseType = DatabaseType.MySQL;
									break;
							}
							break;
						case "data source":
							bool ip = false;
							string[] subs = val.Split('.');
							if (subs.Length == 4)
							{
								try
								{
									int.Parse(subs[0]);
									int.Parse(subs[1]);
									int.Parse(subs[2]);
									ip = true;
								}
								catch
								{
								}
							}
							if (ip)
							{
								subs = val.Split(new char[] { ',', ':' });
								if (subs.Length > 0)
								{
									ds.Server = subs[0];
								}
								if (subs.Length == 2)
								{
									try
									{
										ds.Port = short.Parse(subs[1]);
									}
									catch
									{
									}
								}
							}
							else
							{
								// A host name or file path is kept in Database, and a later
								// Initial Catalog or Database key moves it to Server.
								ds.Database = val;
							}
							break;
						case "initial catalog":
						case "database":
							// Example: Data Source=myhost;Initial Catalog=mydb ends with Server
							// myhost and Database mydb. With the keys in the opposite order, Data
							// Source overwrites Database and Server stays null.
							if (ds.Database != null)
							{
								ds.Server = ds.Database;
							}
							ds.Database = val;
							break;
						case "user id":
						case "uid":
							ds.User = val;
							break;
						case "password":
						case "pwd":
							ds.Password = val;
							break;
						case "network library":
							ds.NetLib = val;
							break;
						case "server":
							ds.Server = val;
							break;
						case "jet oledb:database password":
							ds.Password = val;
							// This key alone marks the string as Access, even without a Jet
							// provider key.
							ds.DatabaseType = DatabaseType.Access;
							break;
						case "port":
							try
							{
								ds.Port = short.Parse(val);
							}
							catch
							{
							}
							break;
					}
				}
			}
			return ds;
		}
	}
}

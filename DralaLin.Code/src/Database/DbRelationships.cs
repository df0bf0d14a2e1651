using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using DralaLin.Data;
using DralaLin.Code.Database;

namespace DralaLin.Code.Database
{
	/// <summary>
	/// Handles the database relation parsing for the associated
	/// database type (e.g. Microsoft SQL Server, Oracle, etc.).
	/// </summary>
	internal class DbRelationships
	{
		/// <summary>
		/// Shared by every caller; when false, GetSchema loads table schemas only and adds no
		/// DataRelations.
		/// </summary>
		public static bool InferRelationships = true;
		/// <summary>
		/// Holds the OLE DB string from the last GetSchema call made through a parsed connection;
		/// the plain-string overload does not set it.
		/// </summary>
		public static string OledbString;


		/// <summary>
		/// Reads the database schema from the structure-defining database.
		/// </summary>
		/// <param name="idb">
		/// A <see cref="T:System.Data.IDbConnection"/> that references the database.
		/// </param>
		/// <returns></returns>
		public static DataSet GetSchema(System.Data.IDbConnection idb)
		{
			// Any connection string is rewritten to OLE DB form, because the schema is read with
			// OleDbConnection.
			string oledbs = idb.ConnectionString;
			DatabaseString dbs = DatabaseString.Parse(oledbs);
			OledbString = dbs.ToSQLString(ConnectionType.OleDB);
			return GetSchema(OledbString);
		}


		/// <summary>
		/// Reads the database schema from the structure-defining database.
		/// </summary>
		/// <param name="provider">
		/// The OLEDB provider name. For example: <i>SQLOLEDB</i>
		/// </param>
		/// <param name="database">
		/// The database name.
		/// </param>
		/// <param name="host">
		/// The host name or IP address.
		/// </param>
		/// <param name="userId">
		/// The user ID.
		/// </param>
		/// <param name="password">
		/// The password.
		/// </param>
		/// <returns></returns>
		public static DataSet GetSchema(string provider, string database, string host, string userId, string password)
		{
			// Values go into the string unescaped, so a value containing ';' or '=' changes the
			// string's meaning.
			return GetSchema(string.Format("Provider={0};Data Source={1};Initial Catalog={2};User Id={3};Password={4};", provider, host, database, userId, password));
		}


		/// <summary>
		/// Reads the database schema from the structure-defining database.
		/// </summary>
		/// <param name="dbs">
		/// The structure-defining database declared as an object
		/// implementing the <see cref="T:DralaLin.Data.IDbString"/>
		/// interface to abstract databasing information.
		/// </param>
		/// <returns></returns>
		public static DataSet GetSchema(IDbString dbs)
		{
			DatabaseString ds = DatabaseString.Parse(dbs.ToString());
			OledbString = ds.ToSQLString(ConnectionType.OleDB);
			return GetSchema(OledbString);
		}


		/// <summary>
		/// Reads the database schema from the structure-defining database.
		/// </summary>
		/// <param name="oledbs">
		/// An OLEDB connection string to be used to read the structure.
		/// </param>
		/// <returns></returns>
		public static DataSet GetSchema(string oledbs)
		{
			using (OleDbConnection cn = new OleDbConnection(oledbs))
			{
				DataSet ds = new DataSet("Infered");
				// Relations run first so that tables already loaded through foreign keys are skipped
				// by GetOthers.
				if (InferRelationships)
				{
					InferRelations(ds, cn);
				}
				GetOthers(ds, cn);
				return ds;
			}
		}


		private static void GetOthers(DataSet ds, OleDbConnection cn)
		{
			// The restriction array is catalog, schema, table name, table type; only user tables
			// of type TABLE are listed.
			object[] restrictions = new object[] { null, null, null, "TABLE" };
			OleDbDataAdapter adp = new OleDbDataAdapter("", cn);
			if (cn.State != ConnectionState.Open)
			{
				cn.Open();
			}
			DataTable dt = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, restrictions);
			foreach (DataRow dr in dt.Rows)
			{
				// The SQL Server diagram table is left out of the schema.
				if (dr[2].ToString().Equals("sysdiagrams"))
				{
					continue;
				}
				bool loaded = false;
				string tablename = dr[2].ToString();
				// Compared case-insensitively, so a table differing only in case from one already
				// loaded is not loaded again.
				foreach (DataTable dt1 in ds.Tables)
				{
					if (dt1.TableName.ToLower().Equals(tablename.ToLower()))
					{
						loaded = true;
						break;
					}
				}
				if (loaded == false)
				{
					CreateAndFillSchema(ds, adp, tablename);
				}
			}
		}


		public static void InferRelations(DataSet ds, OleDbConnection cn)
		{
			// No restrictions are given, so every foreign key row in the database is returned; a
			// key spanning several columns comes back as one row per column.
			object[] restrictions = new object[] { null, null, null, null };
			OleDbDataAdapter adp = new OleDbDataAdapter("", cn);
			if (cn.State != ConnectionState.Open)
			{
				cn.Open();
			}
			DataTable dt = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys, restrictions);
			foreach (DataRow dr in dt.Rows)
			{
				if (Convert.ToInt32(dr["ORDINAL"]) != 1)
				{
					continue;
				}
				string pktablename = dr["PK_TABLE_NAME"].ToString();
				string fktablename = dr["FK_TABLE_NAME"].ToString();
				string pkcolumnname = dr["PK_COLUMN_NAME"].ToString();
				string fkcolumnname = dr["FK_COLUMN_NAME"].ToString();
				// The name includes the first column pair; all column pairs of a composite key
				// are gathered into one relation.
				string relationname = fktablename + "." + fkcolumnname + " references " + pktablename + "." + pkcolumnname;
				bool pkok = CreateAndFillSchema(ds, adp, pktablename);
				bool fkok = CreateAndFillSchema(ds, adp, fktablename);
				if (pkok)
				{
					if (fkok)
					{
						// Adding a relation can fail, for example on a duplicate name or
						// mismatched column types; the error is written to the console and the key
						// is skipped.
						try
						{
							int count = 0;
							foreach (DataRow r in dt.Rows)
							{
								if (SameKey(r, dr))
								{
									count++;
								}
							}
							DataColumn[] pkcs = new DataColumn[count];
							DataColumn[] fkcs = new DataColumn[count];
							foreach (DataRow r in dt.Rows)
							{
								if (SameKey(r, dr))
								{
									int i = Convert.ToInt32(r["ORDINAL"]) - 1;
									pkcs[i] = ds.Tables[pktablename].Columns[r["PK_COLUMN_NAME"].ToString()];
									fkcs[i] = ds.Tables[fktablename].Columns[r["FK_COLUMN_NAME"].ToString()];
								}
							}
							ds.Relations.Add(relationname, pkcs, fkcs);
						}
						catch (Exception ex)
						{
							Console.WriteLine(ex.Message);
						}
					}
				}
			}
		}


		private static bool SameKey(DataRow a, DataRow b)
		{
			return a["FK_NAME"].ToString() == b["FK_NAME"].ToString()
				&& a["FK_TABLE_SCHEMA"].ToString() == b["FK_TABLE_SCHEMA"].ToString()
				&& a["FK_TABLE_NAME"].ToString() == b["FK_TABLE_NAME"].ToString()
				&& a["PK_TABLE_NAME"].ToString() == b["PK_TABLE_NAME"].ToString();
		}


		/// <summary>
		/// Loads only the column schema, without rows, and only once per table name. Returns false
		/// when the table cannot be read, so no relation is built on it.
		/// </summary>
		private static bool CreateAndFillSchema(DataSet ds, OleDbDataAdapter adp, string tablename)
		{
			try
			{
				if (!ds.Tables.Contains(tablename))
				{
					// Closing brackets are doubled so that a table name containing ']' stays
					// inside the bracketed identifier.
					adp.SelectCommand.CommandText = "select * from [" + tablename.Replace("]", "]]") + "]";
					adp.FillSchema(ds, SchemaType.Source, tablename);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				return false;
			}
			return true;
		}


		/// <summary>
		/// The call and its arguments are compiled away outside DEBUG builds.
		/// </summary>
		[Conditional("DEBUG")]
		private static void LogException(Exception ex)
		{
			try
			{
				string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location.Replace("file:///", string.Empty)) + "\\";
				using (StreamWriter sw = new StreamWriter(path + "DbRelationships.cs.log", true))
				{
					for (Exception e = ex; e != null; e = e.InnerException)
					{
						sw.WriteLine(DateTime.Now.ToString());
						sw.WriteLine(e.Message);
						sw.WriteLine(e.StackTrace);
						sw.WriteLine();
					}
					sw.Flush();
					sw.Close();
				}
			}
			catch
			{
			}
		}
	}
}

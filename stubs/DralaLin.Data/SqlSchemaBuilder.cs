// Stand-in for the maker's DralaLin.Data library (not available). SQL Server cannot be had here,
// so this stand-in reads the schema from MariaDB/MySQL (information_schema) through the
// MySqlConnector package, giving each column the .NET type SQL Server's schema would give.
namespace DralaLin.Data
{
	using System;
	using System.Collections;
	using System.Data;

	/// <summary>
	/// Reads the schema of the connected database.
	/// </summary>
	public class SqlSchemaBuilder
	{
		private const string Query =
			"select c.TABLE_NAME, c.COLUMN_NAME, c.DATA_TYPE, c.CHARACTER_MAXIMUM_LENGTH, c.IS_NULLABLE, c.EXTRA, k.ORDINAL_POSITION " +
			"from information_schema.COLUMNS c " +
			"join information_schema.TABLES t on t.TABLE_SCHEMA = c.TABLE_SCHEMA and t.TABLE_NAME = c.TABLE_NAME " +
			"left join information_schema.KEY_COLUMN_USAGE k on k.TABLE_SCHEMA = c.TABLE_SCHEMA and k.TABLE_NAME = c.TABLE_NAME " +
			"and k.COLUMN_NAME = c.COLUMN_NAME and k.CONSTRAINT_NAME = @key " +
			"where c.TABLE_SCHEMA = @schema and t.TABLE_TYPE = @type " +
			"order by c.TABLE_NAME, c.ORDINAL_POSITION";

		private IConnectionManager cm;

		public SqlSchemaBuilder(IConnectionManager cm)
		{
			this.cm = cm;
		}

		/// <summary>
		/// Builds a DataSet with a table for every user table of the database, holding its
		/// columns (type, maximum length of text, nullability, identity) and its primary key. No
		/// rows are read.
		/// </summary>
		public DataSet BuildSchema()
		{
			IDbConnection cn = cm.Connection;
			DataSet ds = new DataSet(cn.Database);
			// Primary key columns of each table, by their position in the key.
			Hashtable keys = new Hashtable();
			using (IDbCommand cmd = cn.CreateCommand())
			{
				cmd.CommandText = Query;
				AddParameter(cmd, "@key", "PRIMARY");
				AddParameter(cmd, "@schema", cn.Database);
				AddParameter(cmd, "@type", "BASE TABLE");
				using (IDataReader dr = cmd.ExecuteReader())
				{
					while (dr.Read())
					{
						string tableName = dr.GetString(0);
						DataTable dt = ds.Tables[tableName];
						if (dt == null)
						{
							dt = ds.Tables.Add(tableName);
							keys[dt] = new SortedList();
						}
						DataColumn dc = new DataColumn(dr.GetString(1), GetType(dr.GetString(2)));
						if (dc.DataType == typeof(string) && !dr.IsDBNull(3))
							dc.MaxLength = (int)Math.Min(Convert.ToInt64(dr.GetValue(3)), int.MaxValue);
						dc.AllowDBNull = dr.GetString(4) == "YES";
						dc.AutoIncrement = dr.GetString(5).ToLower().IndexOf("auto_increment") >= 0;
						dt.Columns.Add(dc);
						if (!dr.IsDBNull(6))
							((SortedList)keys[dt]).Add(Convert.ToInt64(dr.GetValue(6)), dc);
					}
				}
			}
			foreach (DataTable dt in ds.Tables)
			{
				SortedList key = (SortedList)keys[dt];
				DataColumn[] pk = new DataColumn[key.Count];
				key.Values.CopyTo(pk, 0);
				dt.PrimaryKey = pk;
			}
			return ds;
		}

		private static void AddParameter(IDbCommand cmd, string name, object value)
		{
			IDbDataParameter p = cmd.CreateParameter();
			p.ParameterName = name;
			p.Value = value;
			cmd.Parameters.Add(p);
		}

		/// <summary>
		/// The .NET type of a MariaDB/MySQL data type, as SQL Server's nearest type would read.
		/// </summary>
		private static Type GetType(string dataType)
		{
			switch (dataType.ToLower())
			{
				case "int":
				case "mediumint":
					return typeof(int);
				case "bigint":
					return typeof(long);
				case "smallint":
					return typeof(short);
				case "tinyint":
					return typeof(byte);
				case "bit":
					return typeof(bool);
				case "decimal":
					return typeof(decimal);
				case "double":
					return typeof(double);
				case "float":
					return typeof(float);
				case "date":
				case "datetime":
				case "timestamp":
					return typeof(DateTime);
				case "time":
					return typeof(TimeSpan);
				case "binary":
				case "varbinary":
				case "tinyblob":
				case "blob":
				case "mediumblob":
				case "longblob":
					return typeof(byte[]);
			}
			// char, varchar, the text types, enum, set, json and the rest are read as text.
			return typeof(string);
		}
	}
}

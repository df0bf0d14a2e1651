/*
 * Reads a SQL Server schema through the connection string given at construction, then writes T-SQL
 * batches ended by GO: an insert procedure for every table and an update procedure for every table
 * with a primary key. Render opens a connection, builds the schema as a DataSet and reports
 * progress twice per table through the Progress event. It gathers the scripts into one pack, or
 * one pack per table, depending on RenderMode. ScriptAdd and ScriptUpd each build one procedure
 * from a DataTable's columns and primary key.
 */
using System;
using System.Data;
using System.Text;
using DralaLin.Code;
using DralaLin.Code.Generation;
using DralaLin.Data;

namespace DralaLin.Code.Sql
{
	/// <summary>
	/// Generates insert and update stored procedure scripts for the tables of a database.
	/// </summary>
	public class SqlStoredProcGenerator : ICodeGenerator
	{
		private IDbString	dbs;
		private ProgressHandler	ph;
		private LanguageDescription lang = LanguageDescription.SQL;
		/// <summary>
		/// ByPackage by default, which puts every table's scripts into one pack named StoredProcs.
		/// </summary>
		private RenderMode mode = RenderMode.ByPackage;

		public event ProgressHandler Progress
		{
			add
			{
				ph += value;
			}
			remove
			{
				ph -= value;
			}
		}
		
		public SqlStoredProcGenerator(IDbString dbs)
		{
			this.dbs = dbs;
		}
		
		public LanguageDescription LanguageDescription
		{
			set
			{
				lang = value;
			}
			get
			{
				return lang;
			}
		}
		
		public RenderMode RenderMode
		{
			set
			{
				mode = value;
			}
			get
			{
				return mode;
			}
		}
		
		public SourcePacks Render()
		{
			SourcePacks sps = new SourcePacks();
			SourcePack sp = new SourcePack("StoredProcs");
			// Packs are marked with the built-in SQL description in both render modes.
			LanguageDescription ld = LanguageDescription.SQL;

			StringBuilder outSQL = new StringBuilder();
			
			// The cast needs dbs to be an MsSqlDbString, or it throws InvalidCastException; the
			// using block disposes the connection manager even if scripting fails.
			using(IConnectionManager cm = new SqlConnectionManager((MsSqlDbString)dbs))
			{
				SqlSchemaBuilder ssb = new SqlSchemaBuilder(cm);
				DataSet ds = ssb.BuildSchema();

				bool isFirst = true;
				
				// Progress counts two steps per table, the Add and the Upd script, so three tables
				// give max 6 and steps 1 to 6, followed by a final call with step 0.
				int max = ds.Tables.Count * 2;
				int num = 0;
				
				foreach(DataTable dbt in ds.Tables)
				{
					foreach(DataColumn dc in dbt.Columns)
					{
						// A column whose lower-cased name is in the keyword list is renamed with
						// square brackets; the script methods strip those brackets wherever the
						// name becomes an @ parameter.
						if(ld.Keywords.Contains(dc.ColumnName.ToLower ()))
							dc.ColumnName = "[" + dc.ColumnName + "]";
					}

					// In the per-table modes each table gets its own pack named after the table,
					// and the StoredProcs pack made above is dropped; otherwise the tables share
					// one builder, separated by a blank line.
					if(mode == RenderMode.ByMemberContainer || mode == RenderMode.ByType)
					{
						sp = new SourcePack(dbt.TableName);
						sp.LanguageDescription = LanguageDescription.SQL;
					}
					else
						if(!isFirst)
							outSQL.Append("\r\n\r\n");
						else
							isFirst = false;
					
					Fire(max, ++num, "Scripting sp" + dbt.TableName + "Add...");
					outSQL.Append(ScriptAdd(dbt));

					Fire(max, ++num, "Scripting sp" + dbt.TableName + "Upd...");
					string upd = ScriptUpd(dbt);
					// An empty string means the table has no primary key, so no update procedure
					// is added.
					if(!upd.Equals(string.Empty))
					{
						outSQL.Append("\r\n\r\n");
						outSQL.Append(upd);
					}
						
					if(mode == RenderMode.ByMemberContainer || mode == RenderMode.ByType)
					{
						sp.Code = outSQL.ToString();
						sps.Add(sp);
						// A new builder for each table keeps each pack to that table's scripts.
						outSQL = new StringBuilder();
					}
				}
				
				Fire(max, 0, "Script complete.");
			}

			if(mode != RenderMode.ByMemberContainer && mode != RenderMode.ByType)
			{
				sp.Code = outSQL.ToString();
				sp.LanguageDescription = ld;
				sps.Add(sp);
			}
			
			return sps;
		}
		
		
		private void Fire(int max, int now, string msg)
		{
			if(ph != null)
				ph(this, new ProgressArgs(max, now, msg));
		}
		
		private string ScriptAdd(DataTable tbl)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("create procedure ");
			sb.Append("sp");
			sb.Append(tbl.TableName);
			sb.Append("Add\r\n");
			
			bool first = true;
			bool ident = false;

			foreach (System.Data.DataColumn dc in tbl.Columns) 
			{
				// ident becomes true when the table has any auto-increment column and at least one
				// primary key column; the procedure then returns @@IDENTITY instead of @@ROWCOUNT.
				foreach(DataColumn fdc in tbl.PrimaryKey) 
				{
					if(dc.AutoIncrement)
					{
						ident = true;
					}
					
				}
				
				// An identity column is left out of the parameters, since the server fills that
				// value itself.
				if(!dc.AutoIncrement)
				{
					if (!first)
					{	sb.Append(", \r\n");}
					string dataType = SqlDbTypeConverter.GetDbDataType(dc);
					if (dataType.Equals("varchar"))
						dataType = dataType + " (" + (dc.MaxLength < 0 ? "max" : dc.MaxLength.ToString()) + ")";
					sb.AppendFormat("@{0} {1}", dc.ColumnName.Replace("[","").Replace("]",""), dataType);
					
					first = false;
				}
			}
			sb.Append("\r\n");

			sb.Append("as\r\n\t");

			sb.AppendFormat("insert into [{0}] (", tbl.TableName);

			first = true;
			foreach (DataColumn dc in tbl.Columns)
			{
				if (!dc.AutoIncrement)
				{
					if (!first)
					{
						sb.Append(", ");
					}
					sb.Append(dc.ColumnName);
					first = false;
				}
			}

			sb.Append(")");
			sb.Append("\r\n");
			sb.Append("\t values (");
			first = true;
			foreach (DataColumn dc in tbl.Columns)
			{
				if (!dc.AutoIncrement)
				{
					if (!first)
					{
						sb.Append(", ");
					}
					sb.Append("@" + dc.ColumnName.Replace("[","").Replace("]",""));
					first = false;
				}
			}
			sb.Append(")\r\n");
			if(ident)
				sb.Append("return @@IDENTITY\r\n");
			else
				sb.Append("return @@ROWCOUNT\r\n");
			sb.Append("GO");
			return sb.ToString();
		}
		
		/// <summary>
		/// Every column, key and auto-increment ones included, becomes a parameter, while the set
		/// clause leaves out key and auto-increment columns.
		/// </summary>
		private string ScriptUpd(DataTable tbl)
		{
			StringBuilder sb = new StringBuilder();
			if(tbl.PrimaryKey.Length < 1) return string.Empty;

			sb.Append("create procedure ");
			sb.Append("sp");
			sb.Append(tbl.TableName);
			sb.Append("Upd\r\n");
			
			bool first = true;

			foreach (DataColumn dc in tbl.Columns) 
			{
				if (!first)
				{	sb.Append(", \r\n");}
				string dataType = SqlDbTypeConverter.GetDbDataType(dc);
				if (dataType.Equals("varchar"))
					dataType = dataType + " (" + (dc.MaxLength < 0 ? "max" : dc.MaxLength.ToString()) + ")";
				sb.AppendFormat("@{0} {1}", dc.ColumnName.Replace("[","").Replace("]",""), dataType);
					
				first = false;
			}
			sb.Append("\r\n");

			sb.Append("as\r\n\t");

			sb.AppendFormat("update [{0}] set\r\n", tbl.TableName);

			first = true;
			foreach (DataColumn dc in tbl.Columns)
			{
				bool infkey = false;
				foreach(DataColumn fdc in tbl.PrimaryKey) 
				{
					if (dc.ColumnName.Equals(fdc.ColumnName))
						infkey = true;
				}

				if (!infkey && !dc.AutoIncrement)
				{
					if (!first)
					{
						sb.Append(", \r\n");
					}
					sb.AppendFormat("\t\t{0} = @{1}", dc.ColumnName, dc.ColumnName.Replace("[","").Replace("]",""));
					first = false;
				}
			}
			sb.Append("\r\n");
			// Every primary key column is used in the where clause, so only the target row is
			// updated.
			for(int i = 0; i < tbl.PrimaryKey.Length; i++)
				sb.AppendFormat(i == 0 ? "\t\twhere {0} = @{1}" : " and {0} = @{1}", tbl.PrimaryKey[i].ColumnName, tbl.PrimaryKey[i].ColumnName.Replace("[","").Replace("]",""));
			sb.Append("\r\n");
			sb.Append("return @@ROWCOUNT\r\n");
			sb.Append("GO");
			return sb.ToString();
		}
	}
}

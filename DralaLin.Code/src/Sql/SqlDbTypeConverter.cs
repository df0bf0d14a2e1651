using System;
using System.Data;

namespace DralaLin.Code.Sql
{
	/// <summary>
	/// Converts the data type of a data column to an SQL data type name.
	/// </summary>
	public partial class SqlDbTypeConverter
	{
		/// <summary>
		/// Gets the SQL data type name for a data column.
		/// </summary>
		/// <param name="col">The data column whose data type is converted.</param>
		public string GetDbType(DataColumn col)
		{
			return GetDbDataType(col);
		}

		// Gets the SQL data type for a net data type.
		public static string GetDbDataType(DataColumn col)
		{
			// Types are compared exactly, so a subclass or other CLR type falls through to binary.
			Type datatype = col.DataType;
			if (datatype == typeof(string))
			{
				// A MaxLength above 256 switches to text. The default MaxLength of -1, which means
				// no limit, stays varchar with no size.
				if (col.MaxLength > 256)
					return "text";
				return "varchar";
			}

			else if (datatype == typeof(int))
				return "int";

			else if (datatype == typeof(long))
				return "bigint";

			else if (datatype == typeof(byte[]))
				return "varbinary(max)";

			else if (datatype == typeof(bool))
				return "bit";

			else if (datatype == typeof(DateTime))
				return "datetime";

			else if (datatype == typeof(double))
				return "float";

			// A scale keeps the fractional digits that numeric alone, numeric(18, 0), would drop.
			else if (datatype == typeof(decimal))
				return "numeric(38, 10)";

			else if (datatype == typeof(float))
				return "real";

			else if (datatype == typeof(short))
				return "smallint";

			else if (datatype == typeof(object))
				return "sql_variant";

			else if (datatype == typeof(Guid))
				return "uniqueidentifier";

			// Any type not listed, such as byte or char, is mapped to binary.
			return "binary";
		}
	}
}

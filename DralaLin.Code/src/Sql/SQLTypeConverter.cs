/*
 * Maps a type name, compared case-insensitively, to an SQLType value, and reports whether the
 * mapping knows that name.
 */
using System;
using System.Collections.Specialized;

using DralaLin.Code;

namespace DralaLin.Code.Sql
{
	/// <summary>
	/// This converts programming types to SQL types.
	/// </summary>
	internal class SQLTypeConverter
	{
		/// <summary>
		/// Fills the lookup set once with the same lowercase names that Convert handles, so
		/// IsPrimitive and Convert agree on which names are known.
		/// </summary>
		static SQLTypeConverter()
		{
			types = new StringCollection();
			types.AddRange(new string[]
					{
						"long", "int64", "bool", "boolean", "char", "datetime",
						"decimal", "float", "int", "int32", "short", "int16",
						"byte", "string"
					}
				);
		}

		private static StringCollection types;

		public static bool IsPrimitive(string type)
		{
			// Lowercases the input so "Int32" matches "int32"; a null type throws when ToLower is
			// called.
			return types.Contains(type.ToLower());
		}

		/// <summary>
		/// Converts a string to an SQL type.
		/// </summary>
		/// <param name="type">The original type.</param>
		public SQLType Convert(string type, SQLType defaultstring)
		{
			switch (type.ToLower())
			{
				case "long":
				case "int64":
					return SQLType.BigInt;
				case "bool":
				case "boolean":
					return SQLType.Bit;
				case "char":
					return SQLType.Char;
				case "datetime":
					return SQLType.DateTime;
				case "decimal":
					return SQLType.Decimal;
				case "float":
					return SQLType.Float;
				case "int":
				case "int32":
					return SQLType.Int;
				case "short":
				case "int16":
					return SQLType.SmallInt;
				case "byte":
					return SQLType.TinyInt;
				// Strings and unknown names both fall back to the caller's default, so the result
				// never signals an unmapped type.
				case "string":
					return defaultstring;
				default:
					return defaultstring;
			}
		}
	}
}

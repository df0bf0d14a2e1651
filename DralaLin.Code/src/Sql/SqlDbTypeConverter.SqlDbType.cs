/*
 * Translates between .NET types, SqlDbType values and the SQL Server type names used in scripts.
 * GetSqlDbType matches a Type by its full-name text, GetCsType goes the other way from a
 * SqlDbType, and the static GetDbDataType gives the lower-case SQL type name. The two directions
 * are not inverses: several .NET types share one SqlDbType, and some SqlDbType values map to a
 * type that maps back to a different value.
 */
namespace DralaLin.Code.Sql 
{
using System;
#region Class SqlDbTypeConverter

/// <summary>
/// Type converter class
/// </summary>
public partial class SqlDbTypeConverter
{
#region	Public Methods
	/// <summary>Converts a value of type System.Type to a value of type System.Data.SqlDbType.
	/// </summary>
	/// <param name="sourceType">The type to convert to a SqlDbType</param>
	/// <returns>Value of DbType
	/// </returns>
	/// <exception cref="ArgumentException">In case an invalid type has been passed.</exception>
	public System.Data.SqlDbType GetSqlDbType(System.Type sourceType)
	{
		// Matching on Type.ToString() compares full names, so typeof(int) matches "System.Int32"
		// and arrays match with their brackets, as in "System.Byte[]". A null sourceType throws
		// NullReferenceException here before any case is tried.
		switch(sourceType.ToString())
		{
			case "System.Int64":
				return System.Data.SqlDbType.BigInt;
			// Array types act as markers for SQL types that share a scalar .NET type: DateTime
			// gives DateTime but DateTime[] gives SmallDateTime, and String gives NChar but
			// String[] gives NText.
			case "System.Object[]":
				return System.Data.SqlDbType.Binary;
			case "System.Boolean":
				return System.Data.SqlDbType.Bit;
			case "System.Char[]":
				return System.Data.SqlDbType.Char;
			case "System.DateTime":
				return System.Data.SqlDbType.DateTime;
			case "System.Decimal":
				return System.Data.SqlDbType.Decimal;
			case "System.Double":
				return System.Data.SqlDbType.Float;
			// Stacked case labels send several type names to one SqlDbType, such as XmlDocument
			// and Byte[], which both give Image.
			case "System.Xml.XmlDocument":
			case "System.Byte[]":
				return System.Data.SqlDbType.Image;
			case "System.Int32":
				return System.Data.SqlDbType.Int;
			// The SqlMoney, SqlNumeric and SqlTimeStamp cases also accept the same type name under
			// a second namespace.
			case "System.Data.SqlTypes.SqlMoney":
			case "Interfaces.LLBLGen.Sample.ObjectModel.SqlTypes.SqlMoney":
				return System.Data.SqlDbType.Money;
			case "System.Char":
			case "System.String":
				return System.Data.SqlDbType.NChar;
			case "System.String[]":
				return System.Data.SqlDbType.NText;
			case "System.Data.SqlTypes.SqlNumeric":
			case "Interfaces.LLBLGen.Sample.ObjectModel.SqlTypes.SqlNumeric":
				return System.Data.SqlDbType.Decimal;
			case "System.Single":
				return System.Data.SqlDbType.Real; 
			case "System.DateTime[]": 
				return System.Data.SqlDbType.SmallDateTime;
			case "System.Int16":
				return System.Data.SqlDbType.SmallInt;
			case "System.Data.SqlTypes.SqlMoney[]":
			case "Interfaces.LLBLGen.Sample.ObjectModel.SqlTypes.SqlMoney[]":
				return System.Data.SqlDbType.SmallMoney;
			case "System.Boolean[]":
				return System.Data.SqlDbType.Text;
			case "System.Data.SqlDataTypes.SqlTimeStamp":
			case "Interfaces.LLBLGen.Sample.ObjectModel.SqlTypes.SqlTimeStamp":
				return System.Data.SqlDbType.Timestamp;
			case "System.Byte":
				return System.Data.SqlDbType.TinyInt;
			case "System.Guid":
				return System.Data.SqlDbType.UniqueIdentifier;
			// StringBuilder and String[][] both give VarChar, unlike String, which gives NChar.
			case "System.Text.StringBuilder":
			case "System.String[][]":
				return System.Data.SqlDbType.VarChar;
			case "System.Object":
				return System.Data.SqlDbType.Variant;		
			default:
			{
				// The message uses the short Name, so an unmatched System.UInt32 is reported as
				// UInt32.
				throw new ArgumentException(System.String.Format("Type: {0} can't be converted into an equal SqlDbType value. Type is unknown.", sourceType.Name));
			}
		}
	}

	/// <summary>Converts a System.Data.SqlDbType value to it's equal .NET framework type value.
	/// </summary>
	/// <param name="sourceType">The DbType to convert to a type</param>
	/// <returns>Matching .NET framework type</returns>
	/// <exception cref="ArgumentException">In case an invalid SqlDbType has been passed.</exception>
	public System.Type GetCsType(System.Data.SqlDbType sourceType)
	{
		// Several SqlDbType values collapse onto one .NET type, so DateTime, SmallDateTime and
		// Timestamp all give DateTime, and Decimal, Money and SmallMoney all give Decimal.
		switch(sourceType)
		{
			case System.Data.SqlDbType.BigInt:
				return typeof(System.Int64);
			case System.Data.SqlDbType.Binary:
				return typeof(System.Int64);
			case System.Data.SqlDbType.Bit:
				return typeof(System.Boolean);
			case System.Data.SqlDbType.Char:
				return typeof(System.Char);
			case System.Data.SqlDbType.DateTime:
			case System.Data.SqlDbType.SmallDateTime:
				return typeof(System.DateTime);
			case System.Data.SqlDbType.Decimal:
			case System.Data.SqlDbType.Money:
			case System.Data.SqlDbType.SmallMoney:
				return typeof(System.Decimal);
			case System.Data.SqlDbType.Float:
				return typeof(System.Double);
			case System.Data.SqlDbType.VarBinary:
			case System.Data.SqlDbType.Image:
				return typeof(System.Object[]);
			case System.Data.SqlDbType.Int:
				return typeof(System.Int32);
			case System.Data.SqlDbType.NChar:
			case System.Data.SqlDbType.VarChar:
				return typeof(System.String);
			case System.Data.SqlDbType.NText:
			case System.Data.SqlDbType.Variant:
				return typeof(System.Object);
			case System.Data.SqlDbType.Real:
				return typeof(System.Single);
			case System.Data.SqlDbType.SmallInt:
				return typeof(System.Int16);
			case System.Data.SqlDbType.Text:
				return typeof(System.Boolean[]);
			case System.Data.SqlDbType.TinyInt:
				return typeof(System.SByte);
			case System.Data.SqlDbType.Timestamp:
				return typeof(System.DateTime);
			case System.Data.SqlDbType.NVarChar:
				return typeof(System.String);
			case System.Data.SqlDbType.UniqueIdentifier:
				return typeof(System.Guid);
			default:
			{
				// Values without a case here, such as Xml or Udt, throw, and the message names the
				// enum value.
				throw new ArgumentException(System.String.Format("Type: {0} can't be converted into an equal .Net Csharp/VB.Net type value. Type is unknown.", sourceType));
			}
		}
	}
#endregion

	#region Memberss for SQL Reverse engineering

	/// <summary>
	/// These are public, static and not readonly, so any code can reassign them.
	/// </summary>
	public static System.String CurrentDataTypeString ="Current TypeName";
	public static System.String CurrentMaxLengthString ="Current MaxLength";

	#region System

	/// <summary>
	/// Returns the bare lower-case type name for use in T-SQL text, with no length or precision, so
	/// VarChar gives "varchar" and the caller appends any "(50)". Variant is the one case whose
	/// name differs from the enum name, giving "sql_variant".
	/// </summary>
	public static System.String GetDbDataType(System.Data.SqlDbType dbType)
	{
		System.String _dataType;
		switch(dbType)
		{
			case System.Data.SqlDbType.BigInt:
				_dataType = "bigint";
				break;
			case System.Data.SqlDbType.Binary:
				_dataType = "binary";
				break;
			case System.Data.SqlDbType.Bit :
				_dataType = "bit";
				break;
			case System.Data.SqlDbType.Char:
				_dataType = "char";
				break;
			case System.Data.SqlDbType.DateTime:
				_dataType = "datetime";
				break;
			case System.Data.SqlDbType.Decimal:
				_dataType = "decimal";
				break;
			case System.Data.SqlDbType.Float:
				_dataType = "float";
				break;
			case System.Data.SqlDbType.Image:
				_dataType = "image";
				break;
			case System.Data.SqlDbType.Int:
				_dataType = "int";
				break;
			case System.Data.SqlDbType.Money:
				_dataType = "money";
				break;
			case System.Data.SqlDbType.NChar:
				_dataType = "nchar";
				break;
			case System.Data.SqlDbType.NText:
				_dataType = "ntext";
				break;
			case System.Data.SqlDbType.NVarChar:
				_dataType = "nvarchar";
				break;
			case System.Data.SqlDbType.Real:
				_dataType = "real";
				break;
			case System.Data.SqlDbType.SmallDateTime:
				_dataType = "smalldatetime";
				break;
			case System.Data.SqlDbType.SmallInt:
				_dataType = "smallint";
				break;
			case System.Data.SqlDbType.SmallMoney:
				_dataType = "smallmoney";
				break;
			case System.Data.SqlDbType.Text:
				_dataType= "text" ;
				break;
			case System.Data.SqlDbType.Timestamp:
				_dataType = "timestamp" ;
				break;
			case System.Data.SqlDbType.TinyInt:
				_dataType = "tinyint";
				break;
			case System.Data.SqlDbType.UniqueIdentifier:
				_dataType = "uniqueidentifier";
				break;
			case System.Data.SqlDbType.VarBinary:
				_dataType = "varbinary";
				break;
			case System.Data.SqlDbType.VarChar:
				_dataType = "varchar";
				break;
			case System.Data.SqlDbType.Variant:
				_dataType = "sql_variant";
				break;
			default:
				// Values without a case, such as Xml or Udt, throw ArgumentException naming the
				// value.
				throw new ArgumentException("Unknown data type id [" + dbType.ToString() + "]");
		}

		return _dataType;
	}
	#endregion


	#endregion
}
#endregion
}

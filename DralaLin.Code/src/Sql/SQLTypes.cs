using System;

namespace DralaLin.Code.Sql
{
	/// <summary>
	/// An SQL string type.
	/// </summary>
	public enum SQLStringType
	{
		Char = 0,
		Varchar = 1,
		Text = 2
	}

	/// <summary>
	/// An SQL column type.
	/// </summary>
	public enum SQLType
	{
		/// <summary>
		/// Values are set explicitly, so reordering the members does not renumber them.
		/// </summary>
		Binary = 0,
		BigInt = 1,
		Bit = 2,
		Char = 3,
		DateTime = 4,
		Decimal = 5,
		Float = 6,
		Int = 7,
		Numeric = 8,
		Real = 9,
		SmallInt = 10,
		Text = 11,
		TinyInt = 12,
		Varchar = 13
	}
}

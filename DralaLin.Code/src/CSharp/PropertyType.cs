using System;

namespace DralaLin.Code.CSharp
{
	/// <summary>
	/// The kind of a property's type.
	/// </summary>
	internal enum PropertyType
	{
		/// <summary>
		/// Primative is zero, so an unset PropertyType reads as Primative.
		/// </summary>
		Primative = 0,
		Type = 1,
		Enumerator = 2,
		Collection = 3
	}
}

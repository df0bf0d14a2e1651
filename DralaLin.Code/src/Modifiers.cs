using System;

namespace DralaLin.Code
{
	/// <summary>
	/// Determines which constructor a constructor chains to.
	/// </summary>
	public enum ConstructorBaseType : short
	{
		/// <summary>
		/// Stored as a short.
		/// </summary>
		This = 0,
		Base = 1
	}

	/// <summary>
	/// Determines how an enumerator's values are declared.
	/// </summary>
	public enum EnumeratorType
	{
		Normal = 0,
		Valued = 1,
		Flagged = 2
	}

	/// <summary>
	/// A field modifier.
	/// </summary>
	public enum FieldModifier
	{
		/// <summary>
		/// Not flags, so a field takes at most one of these.
		/// </summary>
		None = 0,
		Const = 1,
		ReadOnly = 2,
		Volatile = 3
	}

	/// <summary>
	/// Inheritance modifiers.
	/// </summary>
	[Flags]
	public enum InheritanceModifiers
	{
		/// <summary>
		/// None is 1, not 0. It is a real bit that can combine with others, and a zero value has no
		/// name.
		/// </summary>
		None = 1,
		New = 2,
		Abstract = 4,
		Sealed = 8,
		Virtual = 16,
		Override = 32
	}

	/// <summary>
	/// A member scope modifier.
	/// </summary>
	public enum MemberScopeModifier
	{
		None = 0,
		Static = 1
	}

	/// <summary>
	/// An operation modifier.
	/// </summary>
	public enum OperationModifier
	{
		None = 0,
		Extern = 1
	}

	/// <summary>
	/// An operator conversion modifier.
	/// </summary>
	public enum OperatorModifier
	{
		Implicit = 0,
		Explicit = 1
	}

	/// <summary>
	/// Determines how a parameter is passed.
	/// </summary>
	public enum ParameterModifier
	{
		Value = 0,
		Ref = 1,
		Out = 2
	}

	/// <summary>
	/// A primative type.
	/// </summary>
	public enum PrimativeType
	{
		Void = 0,
		Bool = 1,
		Decimal = 2,
		SByte = 3,
		Byte = 4,
		Short = 5,
		UShort = 6,
		Int = 7,
		UInt = 8,
		Long = 9,
		ULong = 10,
		Char = 11,
		String = 12,
		Null = 13,
		Object = 14,
		Double = 15,
		Date = 16,
		Float = 17
	}

	/// <summary>
	/// Visibility modifiers.
	/// </summary>
	[Flags]
	public enum VisibilityModifiers
	{
		/// <summary>
		/// None is 0, so it combines with nothing and a flag test for it is always false.
		/// </summary>
		None = 0,
		Public = 1,
		Protected = 2,
		Internal = 4,
		Private = 8
	}
}

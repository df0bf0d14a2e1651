namespace DralaLin.Code
{
	/// <summary>
	/// Marks the types that are passed by value: structs and enumerators.
	/// </summary>
	public interface IValueType : IType
	{
	}
}

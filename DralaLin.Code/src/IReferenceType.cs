namespace DralaLin.Code
{
	/// <summary>
	/// Marks the types that are passed by reference: classes, interfaces and delegates.
	/// </summary>
	public interface IReferenceType : IType
	{
	}
}

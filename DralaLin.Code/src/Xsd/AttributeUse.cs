namespace DralaLin.Code.Xsd
{
	/// <summary>
	/// The use of an XSD attribute.
	/// </summary>
	public enum AttributeUse
	{
		/// <summary>
		/// Lower-case names match the values of the XSD use attribute, where optional is also the
		/// default.
		/// </summary>
		optional = 0,
		required = 1
	}
}

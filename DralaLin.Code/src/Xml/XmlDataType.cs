namespace DralaLin.Code.Xml
{
	/// <summary>
	/// A data type found in XML content.
	/// </summary>
	public enum XmlDataType
	{
		/// <summary>
		/// Integer is zero, so an unset XmlDataType reads as Integer.
		/// </summary>
		Integer = 0,
		Number = 1,
		Text = 2,
		Bool = 3,
		Date = 4
	}
}

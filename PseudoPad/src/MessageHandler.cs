namespace PseudoPad
{
	/// <summary>
	/// Handler of AutoFillControl's insert requests.
	/// </summary>
	public delegate void MessageHandler(MessageArgs ma);

	/// <summary>
	/// What an AutoFillControl request inserts: a modifier symbol or a code template.
	/// </summary>
	public enum MessageType
	{
		Modifier,
		Template
	}
}

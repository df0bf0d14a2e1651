namespace PseudoPad
{
	/// <summary>
	/// The box a StringCapture was taken from, and the box it goes back to.
	/// </summary>
	public enum CaptureType
	{
		Input,
		Output
	}
}

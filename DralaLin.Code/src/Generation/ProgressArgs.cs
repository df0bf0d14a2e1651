using System;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// Progress report: how far a job has come out of its maximum, and a message for the user.
	/// </summary>
	public class ProgressArgs : EventArgs
	{
		private int maximum;
		private int value;
		private string message;

		public ProgressArgs(int maximum, int value, string message)
		{
			this.maximum = maximum;
			this.value = value;
			this.message = message;
		}

		public int Maximum
		{
			get { return maximum; }
		}

		public int Value
		{
			get { return value; }
		}

		public string Message
		{
			get { return message; }
		}
	}
}

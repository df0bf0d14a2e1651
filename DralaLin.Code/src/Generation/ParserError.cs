using System;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// A mistake found by a parser, at its line and column (both counted from 1).
	/// </summary>
	public class ParserError
	{
		private int line;
		private int column;
		private string message;

		public ParserError(int line, int column, string message)
		{
			this.line = line;
			this.column = column;
			this.message = message;
		}

		public int Line
		{
			get { return line; }
		}

		public int Column
		{
			get { return column; }
		}

		public string Message
		{
			get { return message; }
		}

		public override string ToString()
		{
			return "(" + line + "," + column + ") " + message;
		}
	}
}

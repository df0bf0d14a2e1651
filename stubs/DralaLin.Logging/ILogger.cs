// Stand-in for the maker's DralaLin.Logging library (not available): the logger contract Form1
// writes its errors through.
using System;

namespace DralaLin.Logging {
	/// <summary>
	/// Records log entries somewhere.
	/// </summary>
	public interface ILogger {
		void Log(Log entry);
	}
}

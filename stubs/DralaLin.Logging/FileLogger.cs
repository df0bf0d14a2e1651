// Stand-in for the maker's DralaLin.Logging library (not available): a logger that appends each
// entry to a text file (Form1 uses Errors.log beside the executable).
using System;
using System.IO;

namespace DralaLin.Logging {
	/// <summary>
	/// Appends "time [type] message" lines to a file, creating it when missing.
	/// </summary>
	public class FileLogger : ILogger {
		private string path;

		public FileLogger(string path) {
			this.path = path;
		}

		public void Log(Log entry) {
			string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", entry.Time, entry.Type, entry.Message, Environment.NewLine);
			File.AppendAllText(path, line);
		}
	}
}

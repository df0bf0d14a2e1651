// Stand-in for the maker's DralaLin.Logging library (not available): one log entry, as Form1
// makes them for an exception or a message.
using System;

namespace DralaLin.Logging {
	public enum LogType {
		Information,
		Warning,
		Error
	}

	/// <summary>
	/// A log entry stamped with the time it was made.
	/// </summary>
	public class Log {
		private DateTime time = DateTime.Now;
		private LogType type;
		private string message;

		/// <summary>
		/// An Error entry holding the exception with its stack trace.
		/// </summary>
		public Log(Exception ex) {
			this.type = LogType.Error;
			this.message = ex.ToString();
		}

		public Log(LogType type, string message) {
			this.type = type;
			this.message = message;
		}

		internal DateTime Time {
			get {return time;}
		}

		internal LogType Type {
			get {return type;}
		}

		internal string Message {
			get {return message;}
		}
	}
}

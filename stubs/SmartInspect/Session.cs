// Stand-in for Gurock.SmartInspect.Session (SmartInspect logging), only the members the
// libraries call: LogString, WatchInt, LogException. How far it goes: each entry is appended as
// plain text to the log file given to the constructor (no viewer protocol, no levels).
// Each entry starts with a header line "time<TAB>session<TAB>kind<TAB>title", followed by its
// data lines, if any.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Gurock.SmartInspect
{
	public class Session
	{
		private readonly object sync = new object();

		public Session(string name, string fileName)
		{
			Name = name;
			FileName = fileName;
		}

		public string Name { get; private set; }

		public string FileName { get; private set; }

		public void LogString(string name, string value)
		{
			Write("String", name, value);
		}

		public void WatchInt(string name, int value)
		{
			Write("Watch", name + " = " + value.ToString(CultureInfo.InvariantCulture), null);
		}

		public void LogException(Exception e)
		{
			Write("Exception", e.GetType().FullName + ": " + e.Message, e.ToString());
		}

		private void Write(string kind, string title, string data)
		{
			var entry = new StringBuilder();
			entry.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture))
				.Append('\t').Append(Name).Append('\t').Append(kind).Append('\t').Append(title).AppendLine();
			if (data != null)
				entry.AppendLine(data);
			lock (sync)
			{
				File.AppendAllText(FileName, entry.ToString(), Encoding.UTF8);
			}
		}
	}
}

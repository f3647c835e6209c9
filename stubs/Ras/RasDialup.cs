// Stand-in for Windows' dial-up networking (RAS phone-book entries and RasDial). No dial-up exists
// here: the entries are the lines of ras_entries.txt beside the program ("Stand-in dial-up" when
// the file is missing), and dialing an entry connects it at once.
using System;
using System.Collections.Generic;
using System.IO;

namespace MainExe
{
	public static class RasDialup
	{
		static readonly List<string> connected_ = new List<string>();

		public static string[] GetEntries()
		{
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ras_entries.txt");
			if (!File.Exists(file))
				return new string[] { "Stand-in dial-up" };
			List<string> entries = new List<string>();
			foreach (string line in File.ReadAllLines(file))
				if (line.Trim() != "")
					entries.Add(line.Trim());
			return entries.ToArray();
		}

		public static bool Dial(string entry)
		{
			lock (connected_)
			{
				if (Array.IndexOf(GetEntries(), entry) < 0)
					return false;
				if (!connected_.Contains(entry))
					connected_.Add(entry);
				return true;
			}
		}

		public static bool IsConnected(string entry)
		{
			lock (connected_) { return connected_.Contains(entry); }
		}
	}
}

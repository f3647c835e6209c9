// Stand-in for the host system's own services that the OS options ask for: starting the program
// with the user's session and shutting the machine down. It does neither; it records each
// request, one line each, in host_requests.log beside the program.
using System;
using System.IO;

namespace MainExe
{
	public static class HostSystem
	{
		public static string LogFile
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "host_requests.log"); }
		}

		static void record(string request)
		{
			File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + request + Environment.NewLine);
		}

		public static void SetAutoStart(string program, bool on)
		{
			record((on ? "autostart on: " : "autostart off: ") + program);
		}

		public static void Shutdown()
		{
			record("shutdown");
		}
	}
}

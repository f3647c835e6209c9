// Stand-in for WMI (System.Management), which Mono does not implement. It answers only the class
// the program asks for, Win32_NetworkAdapterConfiguration, from Linux's /sys/class/net: one
// object per network interface, with MacAddress ("00:1A:2B:3C:4D:5E") and IPEnabled (the
// interface is up and is not the loopback).
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
	public class ManagementClass
	{
		string className_;

		public ManagementClass(string className)
		{
			className_ = className;
		}

		public ManagementObjectCollection GetInstances()
		{
			List<ManagementObject> list = new List<ManagementObject>();
			string root = "/sys/class/net";
			// A class other than Win32_NetworkAdapterConfiguration gives an empty collection in
			// this stub, while WMI throws a ManagementException for a class it does not know.
			if (className_ == "Win32_NetworkAdapterConfiguration" && Directory.Exists(root))
			{
				string[] adapters = Directory.GetDirectories(root);
				Array.Sort(adapters, StringComparer.Ordinal);
				foreach (string dir in adapters)
				{
					ManagementObject mo = new ManagementObject();
					mo.properties_["Description"] = Path.GetFileName(dir);
					mo.properties_["MacAddress"] = readLine(Path.Combine(dir, "address")).ToUpperInvariant();
					mo.properties_["IPEnabled"] = Path.GetFileName(dir) != "lo" && readLine(Path.Combine(dir, "operstate")) == "up";
					list.Add(mo);
				}
			}
			return new ManagementObjectCollection(list);
		}

		static string readLine(string path)
		{
			try { return File.ReadAllText(path).Trim(); }
			catch (IOException) { return ""; }
		}
	}

	public class ManagementObjectCollection : IEnumerable
	{
		List<ManagementObject> items_;

		internal ManagementObjectCollection(List<ManagementObject> items)
		{
			items_ = items;
		}

		public int Count { get { return items_.Count; } }

		public IEnumerator GetEnumerator()
		{
			return items_.GetEnumerator();
		}
	}

	public class ManagementObject : IDisposable
	{
		internal Dictionary<string, object> properties_ = new Dictionary<string, object>();

		public object this[string propertyName]
		{
			get
			{
				object value;
				if (!properties_.TryGetValue(propertyName, out value))
					throw new ManagementException("Not found: " + propertyName);
				return value;
			}
		}

		public void Dispose()
		{
		}
	}

	public class ManagementException : Exception
	{
		public ManagementException(string message) : base(message) { }
	}
}

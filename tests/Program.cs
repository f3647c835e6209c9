using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MainExe;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MainExe.Tests
{
	/// <summary>
	/// The program, started once as its start command starts it (Main_Parent.AppRun on a thread
	/// of its own), on a new database and stand-in folder.
	/// </summary>
	public class ProgramFixture : IDisposable
	{
		public static string Folder;
		Thread uiThread_;

		public ProgramFixture()
		{
			Folder = Path.Combine(Path.GetTempPath(), "mainexe-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			DataBase.DB_PATH = Path.Combine(Folder, "MainExe.db");
			CaptureCards.StubFolder = Path.Combine(Folder, "capture");
			Environment.SetEnvironmentVariable("CAPTURE_STUB_DIR", CaptureCards.StubFolder);
			// A second board without cameras gives the digital lines a card after the first.
			for (int i = 1; i <= 4; i++)
				Directory.CreateDirectory(Path.Combine(CaptureCards.StubFolder, "cam" + i));
			File.WriteAllText(Path.Combine(CaptureCards.StubFolder, "boards.txt"),
				"BOARD_SERIES_MPJV 4 4 4\nBOARD_SERIES_MPJV 0 2 2\nUSB 1 Stand-in USB camera\n");
			Environment.SetEnvironmentVariable("DIRECTX_STUB_DIR", Path.Combine(Folder, "sound"));
			// Recordings go to a folder of the run, kept as Settings > Recordings keeps it.
			Directory.CreateDirectory(Path.Combine(Folder, "recordings"));
			DataBase.CreateTable("Recording_Folders", new string[] { "[name]", "[value]" }, new string[] { "text", "text" }, false);
			DataBase.setParameter("Recording_Folders", "RecFolder_0_Pars", Path.Combine(Folder, "recordings").PadRight(256));
			DataBase.setParameter("Recording_Folders", "MaxFolders", "002_0");
			uiThread_ = new Thread(delegate () { Main_Parent.AppRun(); });
			uiThread_.SetApartmentState(ApartmentState.STA);
			uiThread_.IsBackground = true;
			uiThread_.Start();
			Wait(() => Main_Parent.Interface_Sent != null && Main_Parent.Interface_Sent.IsHandleCreated, 60000);
		}

		/// <summary>Runs the action on the program's UI thread.</summary>
		public static void Ui(Action action)
		{
			Main_Parent.Interface_Sent.Invoke((MethodInvoker)delegate { action(); });
		}

		public static T Ui<T>(Func<T> func)
		{
			T result = default(T);
			Ui(() => { result = func(); });
			return result;
		}

		public static void Wait(Func<bool> condition, int milliseconds)
		{
			int until = Environment.TickCount + milliseconds;
			while (!condition())
			{
				if (Environment.TickCount - until > 0)
					throw new TimeoutException("condition not met in " + milliseconds + " ms");
				Thread.Sleep(100);
			}
		}

		/// <summary>A private member of an object of the program.</summary>
		public static T Get<T>(object target, string name)
		{
			Type type = target as Type ?? target.GetType();
			object instance = target is Type ? null : target;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo field = type.GetField(name, flags);
			if (field != null)
				return (T)field.GetValue(instance);
			return (T)type.GetProperty(name, flags).GetValue(instance, null);
		}

		public static object Call(object target, string name, params object[] args)
		{
			Type type = target as Type ?? target.GetType();
			object instance = target is Type ? null : target;
			MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			return method.Invoke(instance, args);
		}

		/// <summary>Opens a dialog through its menu item's handler, as a click does (its ShowDialog runs on).</summary>
		public static void Open(string menuHandler, Form dialog)
		{
			Main_Parent.Interface_Sent.BeginInvoke((MethodInvoker)delegate { Call(Main_Parent.Interface_Sent, menuHandler, null, EventArgs.Empty); });
			Wait(() => Ui(() => dialog.Visible), 10000);
		}

		/// <summary>Closes a dialog as its close box does.</summary>
		public static void Close(Form dialog)
		{
			Ui(() => dialog.Close());
			Wait(() => Ui(() => !dialog.Visible), 10000);
		}

		/// <summary>Types text into a grid's cell as the user does: the grid's own edit, ended as Return ends it.</summary>
		public static void Type(DataGridView grid, int col, int row, string text)
		{
			Ui(() =>
			{
				grid.CurrentCell = grid[col, row];
				grid.BeginEdit(true);
				if (grid.EditingControl is ComboBox)
					((ComboBox)grid.EditingControl).SelectedItem = text;
				else
					grid.EditingControl.Text = text;
				grid.EndEdit();
			});
		}

		/// <summary>A TCP port on 127.0.0.1 that nothing listens on.</summary>
		public static int FreePort()
		{
			System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			free.Start();
			int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			return port;
		}

		/// <summary>The stand-ins' folder of the checkout.</summary>
		public static string Stubs
		{
			get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs")); }
		}

		/// <summary>True when a line of the log viewer ends with text.</summary>
		public static bool Logged(string text)
		{
			ListBox log = Get<ListBox>(Sent_Main.S_LogViewer, "LogList");
			return Ui(() => System.Linq.Enumerable.Any(System.Linq.Enumerable.Cast<object>(log.Items), l => l.ToString().EndsWith(text)));
		}

		/// <summary>Adds a rule through the editor's Add and its stored options (all day, enabled unless given).</summary>
		public static void Rule(string name, string elements, string options = "01_1111111_01_31_00:00_24:00_00_00")
		{
			Ui(() =>
			{
				Sent_Main.S_Relations.AddRelation(name, elements, options);
				Sent_Main.S_Relations.SaveDataStructures(Sent_Main.Relation.Count - 1);
			});
		}

		public static void ClearRules()
		{
			Ui(() =>
			{
				DataBase.setParameter("Input_Output_Relations", "MaxRelations", "0");
				Sent_Main.S_Relations.LoadDataStructures();
			});
		}

		/// <summary>A combo's choice committed, as the user's pick raises it.</summary>
		public static void Commit(ComboBox combo)
		{
			typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { EventArgs.Empty });
		}

		public void Dispose()
		{
			Ui(() => Main_Parent.Interface_Sent.StopSystem());
		}
	}

	[CollectionDefinition("Program")]
	public class ProgramCollection : ICollectionFixture<ProgramFixture> { }
}

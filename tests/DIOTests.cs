/*
 * Drives the digital I/O settings dialog and checks how the program reacts to line files under
 * CaptureCards.StubFolder/io, where each file's text is that line's state, "0" or "1". The helpers
 * pick card and line counts in the dialog's combos and replay its close handler, write input
 * files, and read output files back. The tests then poll those files, the log, the database and
 * Sent_Main.InstalledDO. All tests share the "Program" collection, so they run one after another
 * against the same program state.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	[Collection("Program")]
	public class DIOTests
	{
		static DIO_Settings_Form form { get { return Sent_Main.S_DIO_Settings; } }

		internal static string line(string name) { return Path.Combine(CaptureCards.StubFolder, "io", name); }

		/// <summary>
		/// A file that does not exist reads as "0", so a line never written counts as off. Trim
		/// ignores surrounding whitespace such as a trailing newline.
		/// </summary>
		internal static string state(string name) { return File.Exists(line(name)) ? File.ReadAllText(line(name)).Trim() : "0"; }

		internal static void set(string name, string value)
		{
			// The io folder is created first, so the very first write works before any line file
			// exists.
			Directory.CreateDirectory(Path.GetDirectoryName(line(name)));
			File.WriteAllText(line(name), value);
		}

		/// <summary>Chooses the card and its line counts in the dialog's combos.</summary>
		internal static void lines(int card, int inputs, int outputs)
		{
			ProgramFixture.Ui(() =>
			{
				ProgramFixture.Get<ComboBox>(form, "BoardCombo").SelectedIndex = card;
				ProgramFixture.Get<ComboBox>(form, "InputsCombo").SelectedIndex = inputs;
				ProgramFixture.Get<ComboBox>(form, "OutputsCombo").SelectedIndex = outputs;
				// The FormClosed handler is called directly, with null sender and args, so the
				// selections are taken up as when the dialog closes, without showing it.
				ProgramFixture.Call(form, "DIO_Settings_Form_FormClosed", null, null);
			});
		}

		[Fact]
		public void AnInputIsLoggedAndItsRuleSwitchesAnOutput()
		{
			// The arguments are combo indexes: card 0, inputs index 1, outputs index 2.
			lines(0, 1, 2);
			set("board0_in0", "0");
			set("board0_out1", "0");
			// Both lines were set to "0" first, so the input goes from off to on. The rule is
			// cleared in finally so it cannot fire in later tests.
			ProgramFixture.Rule("input", "I000#O001#");
			try
			{
				set("board0_in0", "1");
				// The output file changes only through the program, so this polls for up to 5 s.
				ProgramFixture.Wait(() => state("board0_out1") == "1", 5000);
				string description = Sent_Main.S_Relations.GetDescriptionToken("I000#");
				// The input's description token must be non-empty and must then be found in the
				// log.
				Assert.NotEqual("", description);
				Assert.True(ProgramFixture.Logged(description));
			}
			finally
			{
				set("board0_in0", "0");
				ProgramFixture.ClearRules();
			}
		}

		[Fact]
		public void OutputsOfTheSecondCardAreNamedPulsedAndToggledByTheirOwnRow()
		{
			// Card 0 keeps two output rows, so card 1's two outputs follow at grid rows 2 and 3.
			lines(0, 1, 2);
			lines(1, 0, 2);
			DataGridView grid = ProgramFixture.Get<DataGridView>(form, "OutputsGrid");
			// edit sets a cell and then fires CellEndEdit, as after a user edit. click fires
			// CellClick on column 4, the status column.
			Action<int, int, object> edit = (col, row, value) => ProgramFixture.Ui(() =>
			{
				grid[col, row].Value = value;
				ProgramFixture.Call(form, "OutputsGrid_CellEndEdit", null, new DataGridViewCellEventArgs(col, row));
			});
			Action<int> click = row => ProgramFixture.Ui(() =>
				ProgramFixture.Call(form, "OutputsGrid_CellClick", null, new DataGridViewCellEventArgs(4, row)));

			// Row 2 is the second card's first line.
			edit(1, 2, "Siren");
			// After reload, this row reads back as type "P" with working time 1, as the asserts
			// below check.
			edit(3, 2, 1);
			edit(1, 3, "Light");
			// Editing card 1's rows leaves card 0's first output with its default name.
			Assert.Equal("DO_0_1", Sent_Main.InstalledDO[0].Name);
			Assert.StartsWith("Siren", DataBase.getParameter("Input_Output", "Card_1_Output_0_Pars").Trim());

			// A pulse output falls back after its working time.
			click(2);
			Assert.Equal("1", state("board1_out0"));
			ProgramFixture.Wait(() => state("board1_out0") == "0", 3000);

			// A switch output follows its status cell.
			click(3);
			Assert.Equal("1", state("board1_out1"));
			// Column 4 of row 3 is expected to show "ON" once the switch output is on.
			ProgramFixture.Wait(() => ProgramFixture.Ui(() => grid[4, 3].Value.ToString()) == "ON", 3000);
			click(3);
			Assert.Equal("0", state("board1_out1"));

			// Names, types and times come back from the database.
			ProgramFixture.Ui(() => ProgramFixture.Call(form, "LoadDataStructures"));
			Assert.Equal(new[] { "DO_0_1", "DO_0_2", "Siren", "Light" }, Sent_Main.InstalledDO.Select(o => o.Name));
			Assert.Equal("P", Sent_Main.InstalledDO[2].Type);
			Assert.Equal(1, Sent_Main.InstalledDO[2].WorkingTime);
		}

		[Fact]
		public void ACameraWithoutItsPictureSourceRaisesItsDisconnection()
		{
			string camera = Path.Combine(CaptureCards.StubFolder, "cam2");
			// Renaming the cam2 folder takes away the second camera's picture source. Cameras[1]
			// must then report disconnection within 5 s.
			Directory.Move(camera, camera + ".off");
			try
			{
				ProgramFixture.Wait(() => Main_Parent.Cameras[1].isCameraConnected == 0, 5000);
				Assert.True(ProgramFixture.Logged(Sent_Main.S_Relations.GetDescriptionToken("B001#")));
			}
			finally
			{
				// The folder is restored in finally. The wait after it makes later tests start
				// with the camera connected again.
				Directory.Move(camera + ".off", camera);
			}
			ProgramFixture.Wait(() => Main_Parent.Cameras[1].isCameraConnected == 1, 5000);
		}

		[Fact]
		public void WithAutoResetTheWatchdogIsFed()
		{
			string log = Path.Combine(CaptureCards.StubFolder, "watchdog.log");
			CheckBox autoReset = ProgramFixture.Get<CheckBox>(Sent_Main.S_Settings_OS, "autoResetCheck");
			try
			{
				ProgramFixture.Ui(() => autoReset.Checked = true);
				// Auto reset must get the program to write "fed" into watchdog.log within 8 s.
				ProgramFixture.Wait(() => File.Exists(log) && File.ReadAllText(log).Contains("fed"), 8000);
			}
			finally
			{
				// Unchecked in finally, so later tests start with auto reset off.
				ProgramFixture.Ui(() => autoReset.Checked = false);
			}
		}
	}
}

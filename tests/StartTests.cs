/*
 * Reads the start-up state of the program shared by the "Program" collection, with control
 * properties read on the UI thread through ProgramFixture.Ui.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	[Collection("Program")]
	public class StartTests
	{
		/// <summary>The main window starts titled, in English, with the four cameras in 2x2.</summary>
		[Fact]
		public void StartShowsTheMainWindowWithTheStandInCameras()
		{
			Sent_Main main = Main_Parent.Interface_Sent;
			Assert.Equal("MainExe", ProgramFixture.Ui(() => main.Text));
			Assert.Equal("Display mode", ProgramFixture.Ui(() => ProgramFixture.Get<ToolStripMenuItem>(main, "Menu_DisplayMode").Text));
			Assert.Equal(4, Main_Parent.MaxCamerasFun);
			Assert.Equal(4, Sent_Main.DisplayMode_);
			// Sorting the cameras of the first four sectors checks that each of 0 to 3 is shown
			// exactly once, in any sector order.
			Assert.Equal(new[] { 0, 1, 2, 3 }, main.Sector.Take(4).Select(s => s.camera).OrderBy(c => c));
			Assert.All(Main_Parent.Cameras, c => Assert.True(c.isInitialized));
			Assert.Contains(LogView_Form.LogStr[48].ToString(), ProgramFixture.Ui(() => ProgramFixture.Get<ListBox>(Main_Parent.S_Loading, "outputList").Items.Cast<object>()));
		}
	}
}

/*
 * Switches the interface language through the main window's private menu handlers and checks
 * labels in several windows, a message text and the stored language parameter; English is restored
 * in finally. The second test checks every language's text files against the English ones.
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
	public class LanguageTests
	{
		static void choose(string button)
		{
			// Calls the named private handler of the main window on the UI thread.
			ProgramFixture.Ui(() => ProgramFixture.Call(Main_Parent.Interface_Sent, button, null, EventArgs.Empty));
		}

		[Fact]
		public void EachLanguageRelabelsTheWindowsAndIsKept()
		{
			Sent_Main main = Main_Parent.Interface_Sent;
			Func<string> settings = () => ProgramFixture.Ui(() => ProgramFixture.Get<ToolStripMenuItem>(main, "Menu_Settings").Text);
			Func<string> monday = () => ProgramFixture.Ui(() => ProgramFixture.Get<CheckBox>(Sent_Main.S_Relations, "mondayCheck").Text);
			try
			{
				choose("ContMenu_Italiano_Click");
				Assert.Equal("Impostazioni", settings());
				Assert.Equal("Lunedì", monday());
				Assert.Equal("Sei sicuro?", Main_Parent.Main_Language.Messages.areYouSure);
				// The choice is stored as the application parameter "language"; Italian stores
				// "1".
				Assert.Equal("1", DataBase.getParameter("application", "language"));
				choose("ContMenu_Francais_Click");
				Assert.Equal("Paramètres", settings());
				Assert.Equal("Supprimer", ProgramFixture.Ui(() => ProgramFixture.Get<Button[]>(Sent_Main.S_SmartKeyboard, "keys")[2].Text));
				choose("ContMenu_Espanol_Click");
				Assert.Equal("Configuración", settings());
				Assert.Equal("Lunes", monday());
			}
			finally
			{
				choose("ContMenu_English_Click");
			}
			// After English is restored, the menu reads "Settings" again.
			Assert.Equal("Settings", settings());
		}

		[Fact]
		public void EveryLanguageHasEveryFileLineForLineWithItsByteOrderMark()
		{
			string languages = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Languages");
			foreach (string english in Directory.GetFiles(Path.Combine(languages, "English"), "*.txt"))
				foreach (string language in new[] { "Italian", "French", "Spanish" })
				{
					byte[] bytes = File.ReadAllBytes(Path.Combine(languages, language, Path.GetFileName(english)));
					// Every translated file must start with the UTF-8 byte order mark and have as
					// many lines as its English file.
					Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, bytes.Take(3));
					Assert.Equal(File.ReadAllLines(english).Length, File.ReadAllLines(Path.Combine(languages, language, Path.GetFileName(english))).Length);
				}
		}
	}
}

/*
 * Builds groups and users through the grids of the users settings form, then checks how they are
 * saved, reloaded, turned into permissions and used at login. A group gets its rights when its row
 * is chosen and items are ticked in the form's internal and external privilege lists. twoGroups
 * creates the VIEWERS and OPERATORS groups only once and is shared by the tests, so they can run
 * in any order.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	[Collection("Program")]
	public class UsersTests
	{
		static Settings_Users_Form form { get { return Sent_Main.S_Settings_Users; } }
		static DataGridView groups { get { return ProgramFixture.Get<DataGridView>(form, "groupDataGrid"); } }
		static DataGridView users { get { return ProgramFixture.Get<DataGridView>(form, "userDataGrid"); } }

		/// <summary>
		/// Returns the row of the name in the groups grid, or a negative value when it is absent.
		/// </summary>
		static int groupRow(string name)
		{
			return ProgramFixture.Ui(() => Main_Parent.ExistsInGrid(groups, name));
		}

		/// <summary>
		/// A group typed into the list's last row (after the admin and installer rows), chosen and
		/// given its rights by ticking them in the internal and external lists.
		/// </summary>
		internal static void group(string name, params string[] rights)
		{
			// Makes sure rows 0 and 1 hold something before a new group goes after them: while the
			// row count leaves no row past the given index, an X is typed into that row.
			for (int row = 0; row < 2; row++)
				if (ProgramFixture.Ui(() => groups.RowCount) <= row + 1)
					ProgramFixture.Type(groups, 1, row, "X");
			// Names are looked up in capitals, since a group typed as "viewers" is found as
			// VIEWERS.
			if (groupRow(name.ToUpper()) < 0)
				ProgramFixture.Type(groups, 1, ProgramFixture.Ui(() => groups.RowCount) - 1, name);
			int r = groupRow(name.ToUpper());
			ProgramFixture.Ui(() =>
			{
				// The click handler is called by hand after the current cell is set, so the
				// privilege lists show the chosen group before any item is ticked.
				groups.CurrentCell = groups[0, r];
				ProgramFixture.Call(form, "groupDataGrid_CellClick", groups, new DataGridViewCellEventArgs(0, r));
				foreach (string list in new[] { "Privileges_Int_List", "Privileges_Ext_List" })
				{
					CheckedListBox rightsList = ProgramFixture.Get<CheckedListBox>(form, list);
					for (int i = 0; i < rightsList.Items.Count; i++)
						if (rights.Contains(((Sent_Main.PrivilegeToken)rightsList.Items[i]).ID))
							rightsList.SetItemChecked(i, true);
				}
			});
		}

		/// <summary>VIEWERS and OPERATORS, each given its own rights in one opening of the dialog.</summary>
		static void twoGroups()
		{
			// OPERATORS is created last, so finding it means both groups exist and the dialog is
			// not opened again.
			if (groupRow("OPERATORS") >= 0)
				return;
			ProgramFixture.Open("SubMenu_Users_Click", form);
			group("viewers", "#MN1#", "#C_0_V#");
			group("operators", "#MN24#", "#C_1_V#");
			ProgramFixture.Close(form);
		}

		internal static void user(string name, string group)
		{
			// Fills rows by typing into the last one until the grid has at least three rows.
			while (ProgramFixture.Ui(() => users.RowCount) < 3)
				ProgramFixture.Type(users, 1, ProgramFixture.Ui(() => users.RowCount) - 1, "X");
			int row = ProgramFixture.Ui(() => Main_Parent.ExistsInGrid(users, name));
			if (row < 0)
			{
				row = ProgramFixture.Ui(() => users.RowCount) - 1;
				ProgramFixture.Type(users, 1, row, name);
			}
			// The group column is set for an existing user too, so the user's group is replaced.
			ProgramFixture.Type(users, 3, row, group);
		}

		[Fact]
		public void GroupsUsersAndRightsAreKeptAndComeBack()
		{
			// With the group list as a first start leaves it (no groups table: a row without values),
			// the save that closing the dialog runs stores the administrators' group.
			ProgramFixture.Ui(() => { foreach (DataGridViewCell cell in groups.Rows[0].Cells) cell.Value = null; form.SaveGroupData(0, 1); });
			Assert.Equal("_ADMIN_GROUP", ProgramFixture.Ui(() => groups[1, 0].Value));
			twoGroups();
			user("BOB", "VIEWERS");
			user("OLGA", "OPERATORS");
			// InitData reloads the grids from storage, so the checks below see what was saved, not
			// what was typed.
			ProgramFixture.Ui(() => form.InitData());
			Assert.Equal("Group list", ProgramFixture.Ui(() => ProgramFixture.Get<Label>(form, "groupListLabel").Text));
			Assert.Equal("_ADMIN_GROUP", ProgramFixture.Ui(() => groups[1, 0].Value));
			Assert.Equal("_INST_GROUP", ProgramFixture.Ui(() => groups[1, 1].Value));
			Assert.Equal("VIEWERS", ProgramFixture.Ui(() => form.GetUserGroup("BOB")));
			Assert.True(ProgramFixture.Ui(() => form.GetUserPermission("BOB", "#MN1#")));
			Assert.True(ProgramFixture.Ui(() => form.GetUserPermission("BOB", "#C_0_V#")));
			Assert.False(ProgramFixture.Ui(() => form.GetUserPermission("BOB", "#MN24#")));
			Assert.False(ProgramFixture.Ui(() => form.GetUserPermission("BOB", "#C_1_V#")));
			Assert.True(ProgramFixture.Ui(() => form.GetUserPermission("OLGA", "#MN24#")));
			Assert.True(ProgramFixture.Ui(() => form.GetUserPermission("OLGA", "#C_1_V#")));
			Assert.False(ProgramFixture.Ui(() => form.GetUserPermission("OLGA", "#MN1#")));
		}

		[Fact]
		public void TheInstallerGroupIsStoredWithOnlyItsOwnRights()
		{
			twoGroups();
			ProgramFixture.Type(groups, 1, 1, "X");
			System.Collections.ArrayList[] stored = DataBase.GetAllRecords("UsersGroups", " Order By ID", false);
			// Columns are indexed as used here: 1 holds the names, 2 the external rights and 3 the
			// internal ones. The installer's entry is found by its name's position.
			string intRights = stored[3][stored[1].IndexOf("_INST_GROUP")].ToString();
			string extRights = stored[2][stored[1].IndexOf("_INST_GROUP")].ToString();
			Assert.Equal("", extRights);
			Assert.Contains("#MN211#;", intRights);
			Assert.DoesNotContain("#MN231#;", intRights);
			Assert.DoesNotContain("#MN24#;", intRights);
		}

		[Fact]
		public void PermissionsFollowTheGroupAndAdminHasAll()
		{
			twoGroups();
			Assert.True(ProgramFixture.Ui(() => form.GetUserPermission("_ADMIN", "#MN231#")));
			// A user saved without a group has no rights.
			while (ProgramFixture.Ui(() => users.RowCount) < 3)
				ProgramFixture.Type(users, 1, ProgramFixture.Ui(() => users.RowCount) - 1, "X");
			// A row that gets only a name stores a user with no group.
			ProgramFixture.Type(users, 1, ProgramFixture.Ui(() => users.RowCount) - 1, "nogroup");
			Assert.False(ProgramFixture.Ui(() => form.GetUserPermission("NOGROUP", "#MN1#")));
			Assert.False(ProgramFixture.Ui(() => form.GetUserPermission("NOBODY", "#MN1#")));
			// Each token ends with a semicolon and is found anywhere in the list; an empty list
			// holds none.
			Assert.True(ProgramFixture.Ui(() => form.TokenInPrivileges("#MN1#;", "#MN24#;#MN1#;")));
			Assert.False(ProgramFixture.Ui(() => form.TokenInPrivileges("#MN1#;", "")));
		}

		[Fact]
		public void LoginChecksThePasswordLogsAndLogsOutAfterTheExpiry()
		{
			twoGroups();
			user("CAROL", "VIEWERS");
			LogIN_Form login = Sent_Main.S_LogIN;
			string password = ProgramFixture.Ui(() => form.GetUserPassword("CAROL"));
			Assert.Equal("User name", ProgramFixture.Ui(() => ProgramFixture.Get<GroupBox>(login, "User_Box").Text));

			// A wrong password is refused with its message, which is closed here.
			Thread closer = new Thread(delegate ()
			{
				ProgramFixture.Wait(() => ProgramFixture.Ui(() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm")), 10000);
				ProgramFixture.Ui(() => Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "MessageBoxForm").Close());
			});
			closer.Start();
			Main_Parent.LoggedUser = "";
			ProgramFixture.Ui(() => { login.User_Text.Text = "carol"; login.PWD_Text.Text = "wrong"; login.LogIn_Button_Click(null, EventArgs.Empty); });
			closer.Join();
			Assert.Equal("", Main_Parent.LoggedUser);

			ProgramFixture.Ui(() => Main_Parent.Interface_Sent.AutoLogin("carol", password));
			Assert.Equal("CAROL", Main_Parent.LoggedUser);
			ListBox log = ProgramFixture.Get<ListBox>(Sent_Main.S_LogViewer, "LogList");
			string[] lines = ProgramFixture.Ui(() => log.Items.Cast<object>().Select(o => o.ToString()).ToArray());
			// Both log strings 37 and 36 must appear in the log viewer, each followed by the
			// user's name.
			Assert.Contains(lines, l => l.EndsWith(LogView_Form.LogStr[37] + "CAROL"));
			Assert.Contains(lines, l => l.EndsWith(LogView_Form.LogStr[36] + "CAROL"));

			// The language button follows the right #MN53#, and only while registered.
			Assert.False(ProgramFixture.Ui(() => ProgramFixture.Get<ToolStripDropDownButton>(Main_Parent.Interface_Sent, "ContMenu_Language").Enabled));

			// No activity for the user's expiry minutes: logged out.
			int period = ProgramFixture.Get<int>(typeof(LogIN_Form), "LogIN_Thread_PERIOD");
			Assert.Equal(2 * 60000, period);
			// LastTime is moved back by a full period, 2 * 60000 ms. The login form's next check
			// then finds the inactivity has expired and logs the user out within the wait.
			typeof(LogIN_Form).GetField("LastTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.SetValue(login, Environment.TickCount - period);
			ProgramFixture.Wait(() => Main_Parent.LoggedUser == "", 5000);
		}
	}
}

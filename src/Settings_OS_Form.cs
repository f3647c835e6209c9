/*
 * Builds the four option controls, gives them texts in the current language, then reads the stored
 * Settings_OS values into them and copies the three check boxes into Sent_Main's statics. A change
 * the user makes goes through Option_Changed, which stores all four options and applies them: it
 * updates the session start entry, the watchdog and the interface lock. The loading_ flag keeps
 * the event handler from storing or applying anything while code fills the controls. Closing only
 * hides the form, so the same instance and its public controls stay in use.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// Settings > OS options: start with the session (Settings_OS/AutoStart: 0 no, 1 yes, 2 yes
	/// after 20 s), auto reset with the watchdog, lock the interface, shut down on exit. Loaded when
	/// the form is created, so the main window starts with them.
	/// </summary>
	public class Settings_OS_Form : Form
	{
		/// <summary>
		/// The members index the list loadFormStrings returns for this form's Name, so their order
		/// must match the order of the strings stored for it.
		/// </summary>
		enum StringIndices { Title, AutoStart, AutoStartNo, AutoStartYes, AutoStartDelayed, AutoReset, LockInterface, ShutdownOnExit };

		private System.ComponentModel.IContainer components = null;
		private Label autoStartLabel;
		public ComboBox autoStartCombo;
		public CheckBox autoResetCheck;
		public CheckBox lockInterfaceCheck;
		public CheckBox shutdownOnExitCheck;
		private ArrayList Strings;
		/// <summary>
		/// True while code fills the controls; Option_Changed returns at once then, so loading or
		/// relabelling the form neither writes to the database nor reapplies the options.
		/// </summary>
		private bool loading_;

		public Settings_OS_Form()
		{
			InitializeComponent();
			// This has to run before LoadDataStructures: it adds the three combo items, and
			// setting SelectedIndex to 0, 1 or 2 on an empty ComboBox throws.
			setFormLanguage();
			LoadDataStructures();
			Main_Parent.setFormStyle(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.autoStartLabel = new System.Windows.Forms.Label();
			this.autoStartCombo = new System.Windows.Forms.ComboBox();
			this.autoResetCheck = new System.Windows.Forms.CheckBox();
			this.lockInterfaceCheck = new System.Windows.Forms.CheckBox();
			this.shutdownOnExitCheck = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			this.autoStartLabel.Location = new System.Drawing.Point(12, 15);
			this.autoStartLabel.Size = new System.Drawing.Size(140, 20);
			this.autoStartCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.autoStartCombo.Location = new System.Drawing.Point(160, 12);
			this.autoStartCombo.Name = "autoStartCombo";
			this.autoStartCombo.Size = new System.Drawing.Size(160, 21);
			this.autoStartCombo.SelectedIndexChanged += new System.EventHandler(this.Option_Changed);
			this.autoResetCheck.Location = new System.Drawing.Point(12, 45);
			this.autoResetCheck.Name = "autoResetCheck";
			this.autoResetCheck.Size = new System.Drawing.Size(300, 20);
			this.autoResetCheck.CheckedChanged += new System.EventHandler(this.Option_Changed);
			this.lockInterfaceCheck.Location = new System.Drawing.Point(12, 70);
			this.lockInterfaceCheck.Name = "lockInterfaceCheck";
			this.lockInterfaceCheck.Size = new System.Drawing.Size(300, 20);
			this.lockInterfaceCheck.CheckedChanged += new System.EventHandler(this.Option_Changed);
			this.shutdownOnExitCheck.Location = new System.Drawing.Point(12, 95);
			this.shutdownOnExitCheck.Name = "shutdownOnExitCheck";
			this.shutdownOnExitCheck.Size = new System.Drawing.Size(300, 20);
			this.shutdownOnExitCheck.CheckedChanged += new System.EventHandler(this.Option_Changed);
			this.BackColor = System.Drawing.Color.FromArgb(200, 205, 210);
			this.ClientSize = new System.Drawing.Size(334, 126);
			this.Controls.Add(this.autoStartLabel);
			this.Controls.Add(this.autoStartCombo);
			this.Controls.Add(this.autoResetCheck);
			this.Controls.Add(this.lockInterfaceCheck);
			this.Controls.Add(this.shutdownOnExitCheck);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Settings_OS_Form";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Settings_OS_Form_FormClosing);
			this.ResumeLayout(false);
		}

		public void setFormLanguage()
		{
			if (Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage))
				this.RightToLeft = RightToLeft.Yes;
			else
				this.RightToLeft = RightToLeft.No;

			Strings = Language.loadFormStrings(this.Name, Main_Parent.Main_Language.CurrentLanguage);
			this.Text = Strings[(int)StringIndices.Title].ToString();
			autoStartLabel.Text = Strings[(int)StringIndices.AutoStart].ToString();
			autoResetCheck.Text = Strings[(int)StringIndices.AutoReset].ToString();
			lockInterfaceCheck.Text = Strings[(int)StringIndices.LockInterface].ToString();
			shutdownOnExitCheck.Text = Strings[(int)StringIndices.ShutdownOnExit].ToString();

			// Clearing the items drops the selection, so the index is saved and put back; a
			// language switch with "yes" chosen restores index 1, and loading_ stops both changes
			// from being stored.
			loading_ = true;
			int selected = autoStartCombo.SelectedIndex;
			autoStartCombo.Items.Clear();
			autoStartCombo.Items.Add(Strings[(int)StringIndices.AutoStartNo].ToString());
			autoStartCombo.Items.Add(Strings[(int)StringIndices.AutoStartYes].ToString());
			autoStartCombo.Items.Add(Strings[(int)StringIndices.AutoStartDelayed].ToString());
			autoStartCombo.SelectedIndex = selected;
			loading_ = false;
		}

		/// <summary>Reads the options and hands them to the main window's statics.</summary>
		public void LoadDataStructures()
		{
			loading_ = true;
			int autoStart;
			// A missing or non-numeric value leaves autoStart at 0, since TryParse sets it to 0 on
			// failure; a stored 5 is also turned into 0 on the next line.
			int.TryParse(DataBase.getParameter("Settings_OS", "AutoStart"), out autoStart);
			autoStartCombo.SelectedIndex = (autoStart >= 0 && autoStart <= 2) ? autoStart : 0;
			// Only the exact text "1" checks a box; a missing value or anything else leaves it
			// unchecked.
			autoResetCheck.Checked = DataBase.getParameter("Settings_OS", "AutoReset") == "1";
			lockInterfaceCheck.Checked = DataBase.getParameter("Settings_OS", "LockInterface") == "1";
			shutdownOnExitCheck.Checked = DataBase.getParameter("Settings_OS", "ShutdownOnExit") == "1";
			loading_ = false;
			Sent_Main.autoResetCheck = autoResetCheck.Checked;
			Sent_Main.lockInterfaceCheck = lockInterfaceCheck.Checked;
			Sent_Main.shutdownOnExitCheck = shutdownOnExitCheck.Checked;
		}

		/// <summary>Stores an option changed and applies it at once.</summary>
		private void Option_Changed(object sender, EventArgs e)
		{
			if (loading_)
				return;
			// All four options are written on every change, not only the one changed, so the
			// stored set always matches the controls.
			DataBase.setParameter("Settings_OS", "AutoStart", autoStartCombo.SelectedIndex.ToString());
			DataBase.setParameter("Settings_OS", "AutoReset", autoResetCheck.Checked ? "1" : "0");
			DataBase.setParameter("Settings_OS", "LockInterface", lockInterfaceCheck.Checked ? "1" : "0");
			DataBase.setParameter("Settings_OS", "ShutdownOnExit", shutdownOnExitCheck.Checked ? "1" : "0");

			// The session start entry is touched only when the combo raised the event; choices 1
			// and 2 both turn it on, and this call gets no delay.
			if (sender == autoStartCombo)
				HostSystem.SetAutoStart(Application.ExecutablePath, autoStartCombo.SelectedIndex > 0);
			Sent_Main.autoResetCheck = autoResetCheck.Checked;
			Sent_Main.lockInterfaceCheck = lockInterfaceCheck.Checked;
			Sent_Main.shutdownOnExitCheck = shutdownOnExitCheck.Checked;
			// The watchdog is set again on every change, whichever control raised it:
			// WATCH_DOG_TIME_SECS while auto reset is checked, -1 when it is not.
			CaptureCards.SetWatchdog(Sent_Main.autoResetCheck ? Main_Parent.WATCH_DOG_TIME_SECS : -1);
			if (Main_Parent.Interface_Sent != null)
				Main_Parent.Interface_Sent.LockInterface();
		}

		private void Settings_OS_Form_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancelling the close and hiding keeps the instance and its controls alive for the
			// next time it is shown.
			e.Cancel = true;
			this.Hide();
		}
	}
}

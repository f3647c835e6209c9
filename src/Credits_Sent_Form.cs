/*
 * Shows the program name, the running assembly's version and the localized title and credits in a
 * fixed tool window that hides instead of closing, so the same instance can be shown again.
 */
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// Help > About: the program's name and version, and the credits.
	/// </summary>
	public class Credits_Sent_Form : Form
	{
		/// <summary>
		/// The order matches the position of each text in the list that Language.loadFormStrings
		/// returns for this form's Name.
		/// </summary>
		enum StringIndices { Title, Version, Credits };

		private System.ComponentModel.IContainer components = null;
		private Label nameLabel;
		public Label versionLabel;
		private Label creditsLabel;

		public Credits_Sent_Form()
		{
			InitializeComponent();
			setFormLanguage();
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
			this.nameLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.creditsLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.nameLabel.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
			this.nameLabel.Location = new System.Drawing.Point(12, 12);
			this.nameLabel.Size = new System.Drawing.Size(300, 28);
			this.versionLabel.Location = new System.Drawing.Point(12, 44);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(300, 20);
			this.creditsLabel.Location = new System.Drawing.Point(12, 70);
			this.creditsLabel.Size = new System.Drawing.Size(300, 60);
			this.BackColor = System.Drawing.Color.FromArgb(200, 205, 210);
			this.ClientSize = new System.Drawing.Size(324, 140);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.creditsLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Credits_Sent_Form";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Credits_Sent_Form_FormClosing);
			this.ResumeLayout(false);
		}

		public void setFormLanguage()
		{
			if (Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage))
				this.RightToLeft = RightToLeft.Yes;
			else
				this.RightToLeft = RightToLeft.No;

			ArrayList Strings = Language.loadFormStrings(this.Name, Main_Parent.Main_Language.CurrentLanguage);
			this.Text = Strings[(int)StringIndices.Title].ToString();
			nameLabel.Text = Main_Parent.AppName;
			// The Version text is followed by a space and the executing assembly's version as
			// Major.Minor.Build.Revision.
			versionLabel.Text = Strings[(int)StringIndices.Version].ToString() + " " + Assembly.GetExecutingAssembly().GetName().Version;
			creditsLabel.Text = Strings[(int)StringIndices.Credits].ToString();
		}

		private void Credits_Sent_Form_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancelling the close keeps the form and its labels alive; Hide only makes it
			// invisible.
			e.Cancel = true;
			this.Hide();
		}
	}
}

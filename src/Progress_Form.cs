/*
 * A small topmost window with a progress bar and an Abort button; the button only sets the public
 * abortFlag, which nothing here reads, and progressBar is public and never moved here.
 */
using System;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// The export's progress: a bar, and an Abort button that sets abortFlag.
	/// </summary>
	public class Progress_Form : Form
	{
		public ProgressBar progressBar;
		public bool abortFlag;
		private Button abortButton;

		public Progress_Form()
		{
			InitializeComponent();
			Main_Parent.setFormStyle(this);
		}

		private void InitializeComponent()
		{
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.abortButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.progressBar.Location = new System.Drawing.Point(12, 12);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(300, 23);
			this.abortButton.Location = new System.Drawing.Point(237, 44);
			this.abortButton.Name = "abortButton";
			this.abortButton.Size = new System.Drawing.Size(75, 23);
			this.abortButton.Text = "Abort";
			this.abortButton.Click += new System.EventHandler(this.abortButton_Click);
			this.ClientSize = new System.Drawing.Size(324, 76);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.abortButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Progress_Form";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		private void abortButton_Click(object sender, EventArgs e)
		{
			abortFlag = true;
		}
	}
}

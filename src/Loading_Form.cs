/*
 * A borderless, topmost splash window centred on the screen, with a title and a list of progress
 * lines; writeInLoading selects each new line so the list scrolls to it.
 */
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// The splash shown while the system starts and stops: one line for each step.
	/// </summary>
	public class Loading_Form : Form
	{
		public ListBox outputList;
		private Label titleLabel;

		public Loading_Form()
		{
			InitializeComponent();
			titleLabel.Text = Main_Parent.AppName;
			Text = Main_Parent.AppName;
			Main_Parent.setFormStyle(this);
		}

		private void InitializeComponent()
		{
			this.outputList = new System.Windows.Forms.ListBox();
			this.titleLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// titleLabel
			// 
			this.titleLabel.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
			this.titleLabel.ForeColor = System.Drawing.Color.White;
			this.titleLabel.Location = new System.Drawing.Point(10, 8);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(400, 28);
			// 
			// outputList
			// 
			this.outputList.BackColor = System.Drawing.Color.FromArgb(40, 40, 48);
			this.outputList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.outputList.ForeColor = System.Drawing.Color.White;
			this.outputList.Location = new System.Drawing.Point(10, 40);
			this.outputList.Name = "outputList";
			this.outputList.Size = new System.Drawing.Size(400, 150);
			// 
			// Loading_Form
			// 
			this.BackColor = System.Drawing.Color.FromArgb(25, 20, 20);
			this.ClientSize = new System.Drawing.Size(420, 200);
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.outputList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "Loading_Form";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Adds a line, shows it at once and lets the form paint.
		/// </summary>
		public void writeInLoading(string text)
		{
			outputList.Items.Add(text);
			outputList.SelectedIndex = outputList.Items.Count - 1;
			Refresh();
			// DoEvents lets the form paint while startup work holds the UI thread.
			Application.DoEvents();
		}
	}
}

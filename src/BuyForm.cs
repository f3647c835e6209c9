/*
 * Shows a small always-on-top tool window with two centered text lines above a clickable link.
 * Clicking the link tries to open its text, and an error box appears if that fails. Closing only
 * hides the window, so the same instance can be shown again.
 */
using System;
using System.Windows.Forms;

namespace MainExe {
	public class BuyForm : Form {
		System.ComponentModel.IContainer components;
		public System.Windows.Forms.Label label_line_1;
		System.Windows.Forms.LinkLabel companyLinkLabel;
		public System.Windows.Forms.Label label_line_0;

		// A list of all indices to the strings storable in Main_Language.
		enum StringIndices {
			Title,
			LogIN,
			UserName,
			Password,
			LogIN_Submit,
			InvalidLogin
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent() {
			this.label_line_1 = new System.Windows.Forms.Label();
			this.companyLinkLabel = new System.Windows.Forms.LinkLabel();
			this.label_line_0 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label_line_1
			// 
			this.label_line_1.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label_line_1.BackColor = System.Drawing.Color.Transparent;
			this.label_line_1.Location = new System.Drawing.Point(12, 25);
			this.label_line_1.Name = "label_line_1";
			this.label_line_1.Size = new System.Drawing.Size(504, 22);
			this.label_line_1.TabIndex = 0;
			this.label_line_1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// companyLinkLabel
			// 
			this.companyLinkLabel.BackColor = System.Drawing.Color.Transparent;
			this.companyLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.companyLinkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(120)))), ((int)(((byte)(188)))));
			this.companyLinkLabel.Location = new System.Drawing.Point(70, 50);
			this.companyLinkLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
			this.companyLinkLabel.Name = "companyLinkLabel";
			this.companyLinkLabel.Size = new System.Drawing.Size(377, 18);
			this.companyLinkLabel.TabIndex = 25;
			this.companyLinkLabel.TabStop = true;
			this.companyLinkLabel.Text = "www.shop.example/buy";
			this.companyLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.companyLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.companyLinkLabel_LinkClicked);
			// 
			// label_line_0
			// 
			this.label_line_0.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label_line_0.BackColor = System.Drawing.Color.Transparent;
			this.label_line_0.Location = new System.Drawing.Point(12, 3);
			this.label_line_0.Name = "label_line_0";
			this.label_line_0.Size = new System.Drawing.Size(504, 22);
			this.label_line_0.TabIndex = 26;
			this.label_line_0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// BuyForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(528, 80);
			this.Controls.Add(this.label_line_0);
			this.Controls.Add(this.companyLinkLabel);
			this.Controls.Add(this.label_line_1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BuyForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "BuyForm";
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BuyForm_FormClosing);
			this.ResumeLayout(false);
		}
		
		public BuyForm() {
			InitializeComponent();
			setFormLanguage();
			Main_Parent.setFormStyle(this);
		}
		
		public void setFormLanguage() {
		}

		void companyLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			try {
				// Process.Start hands the URL text to the shell, and any failure falls into the
				// catch below.
				System.Diagnostics.Process.Start(companyLinkLabel.Text);
			} catch (Exception) {
				MessageBox.Show(this, Main_Parent.Main_Language.Messages.Error + " " + companyLinkLabel.Text, Main_Parent.Main_Language.Messages.applicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, Main_Parent.Main_Language.MyMsgBoxOptions());
			}
		}

		void BuyForm_FormClosing(object sender, FormClosingEventArgs e) {
			// Cancelling keeps the form and its controls alive. Hide makes it invisible so callers
			// can reuse it.
			e.Cancel = true;
			this.Hide();		
		}		
	}
}

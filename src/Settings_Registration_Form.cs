/*
 * Each time the form is shown, it reloads the box code and the name from the database and shows
 * the remaining trial days, never below zero. The register button checks that the three trimmed
 * fields are not blank and stores the box code and the name. It then calls
 * Main_Parent.confirmRegistration and reports the outcome in a message box and in the log viewer.
 * After either outcome, the main window's menu privileges are set again. askRegistrationServer is
 * a static one-line TCP exchange with a 5 second limit on connecting and on each read.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// Help > Registration: takes the box code, the registration code and the name, keeps the box
	/// code and the name with the registration data, and asks the registration server, whose
	/// answer alone makes the program registered.
	/// </summary>
	public class Settings_Registration_Form : Form
	{
		/// <summary>
		/// Indexes into the strings loaded for this form's Name; the order must match the stored
		/// strings.
		/// </summary>
		enum StringIndices { Title, BoxCode, RegistrationCode, Name, Register, DaysRemaining };

		private System.ComponentModel.IContainer components = null;
		private Label boxCodeLabel;
		private Label regCodeLabel;
		private Label nameLabel;
		public TextBox boxCodeText;
		public TextBox regCodeText;
		public TextBox nameText;
		public Button registerButton;
		private Label trialLabel;
		private ArrayList Strings;

		/// <summary>
		/// Milliseconds; used both as the wait for the connection and as the socket's receive
		/// timeout.
		/// </summary>
		const int TIMEOUT = 5000;

		public Settings_Registration_Form()
		{
			InitializeComponent();
			// Strings is loaded here, before the form can be shown, because the VisibleChanged
			// handler reads the DaysRemaining string from it.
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
			this.boxCodeLabel = new System.Windows.Forms.Label();
			this.regCodeLabel = new System.Windows.Forms.Label();
			this.nameLabel = new System.Windows.Forms.Label();
			this.boxCodeText = new System.Windows.Forms.TextBox();
			this.regCodeText = new System.Windows.Forms.TextBox();
			this.nameText = new System.Windows.Forms.TextBox();
			this.registerButton = new System.Windows.Forms.Button();
			this.trialLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labels
			// 
			this.boxCodeLabel.Location = new System.Drawing.Point(12, 15);
			this.boxCodeLabel.Size = new System.Drawing.Size(120, 20);
			this.regCodeLabel.Location = new System.Drawing.Point(12, 45);
			this.regCodeLabel.Size = new System.Drawing.Size(120, 20);
			this.nameLabel.Location = new System.Drawing.Point(12, 75);
			this.nameLabel.Size = new System.Drawing.Size(120, 20);
			// 
			// text boxes
			// 
			this.boxCodeText.Location = new System.Drawing.Point(140, 12);
			this.boxCodeText.Name = "boxCodeText";
			this.boxCodeText.Size = new System.Drawing.Size(220, 20);
			this.regCodeText.Location = new System.Drawing.Point(140, 42);
			this.regCodeText.Name = "regCodeText";
			this.regCodeText.Size = new System.Drawing.Size(220, 20);
			this.nameText.Location = new System.Drawing.Point(140, 72);
			this.nameText.Name = "nameText";
			this.nameText.Size = new System.Drawing.Size(220, 20);
			// 
			// registerButton
			// 
			this.registerButton.Location = new System.Drawing.Point(260, 104);
			this.registerButton.Name = "registerButton";
			this.registerButton.Size = new System.Drawing.Size(100, 24);
			this.registerButton.Click += new System.EventHandler(this.registerButton_Click);
			// 
			// trialLabel
			// 
			this.trialLabel.Location = new System.Drawing.Point(12, 108);
			this.trialLabel.Size = new System.Drawing.Size(240, 20);
			// 
			// Settings_Registration_Form
			// 
			this.BackColor = System.Drawing.Color.FromArgb(200, 205, 210);
			this.ClientSize = new System.Drawing.Size(374, 140);
			this.Controls.Add(this.boxCodeLabel);
			this.Controls.Add(this.regCodeLabel);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.boxCodeText);
			this.Controls.Add(this.regCodeText);
			this.Controls.Add(this.nameText);
			this.Controls.Add(this.registerButton);
			this.Controls.Add(this.trialLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Settings_Registration_Form";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Settings_Registration_Form_FormClosing);
			this.VisibleChanged += new System.EventHandler(this.Settings_Registration_Form_VisibleChanged);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public void setFormLanguage()
		{
			if (Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage))
				this.RightToLeft = RightToLeft.Yes;
			else
				this.RightToLeft = RightToLeft.No;

			Strings = Language.loadFormStrings(this.Name, Main_Parent.Main_Language.CurrentLanguage);
			this.Text = Strings[(int)StringIndices.Title].ToString();
			boxCodeLabel.Text = Strings[(int)StringIndices.BoxCode].ToString();
			regCodeLabel.Text = Strings[(int)StringIndices.RegistrationCode].ToString();
			nameLabel.Text = Strings[(int)StringIndices.Name].ToString();
			registerButton.Text = Strings[(int)StringIndices.Register].ToString();
		}

		private void Settings_Registration_Form_VisibleChanged(object sender, EventArgs e)
		{
			// VisibleChanged is raised on hiding as well; the fields are refreshed only when the
			// form appears, so each opening shows what the database holds.
			if (!Visible)
				return;
			boxCodeText.Text = DataBase.getBoxCode();
			nameText.Text = DataBase.getParameter("Registration", "Name");
			// Math.Max keeps a negative count off the label: -3 remaining days is shown as 0.
			trialLabel.Text = Strings[(int)StringIndices.DaysRemaining].ToString() + " " + Math.Max(0, Main_Parent.TrialDaysRemaining());
		}

		/// <summary>
		/// Checks the fields, keeps the box code and the name, and asks the registration server;
		/// the answer is shown and logged.
		/// </summary>
		public void registerButton_Click(object sender, EventArgs e)
		{
			Language.ErrorMessages msg = Main_Parent.Main_Language.Messages;
			string error = null;
			// The fields are checked in the order box code, registration code, name, and only the
			// first blank one is reported; a field of spaces counts as blank.
			if (boxCodeText.Text.Trim() == "")
				error = msg.invalidBoxCode;
			else if (regCodeText.Text.Trim() == "")
				error = msg.enterRegCode;
			else if (nameText.Text.Trim() == "")
				error = msg.invalidName;
			if (error != null)
			{
				MessageBox.Show(this, error, msg.registration, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, Main_Parent.Main_Language.MyMsgBoxOptions());
				return;
			}
			// Both values are stored before anything is confirmed, so they are kept even when
			// registration fails.
			DataBase.setParameter("Registration", "BoxCode", boxCodeText.Text.Trim());
			DataBase.setParameter("Registration", "Name", nameText.Text.Trim());

			if (Main_Parent.confirmRegistration(boxCodeText.Text.Trim(), regCodeText.Text.Trim(), nameText.Text.Trim()))
			{
				Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Registration_Successful].ToString());
				MessageBox.Show(this, msg.softwareRegistered, msg.registration, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, Main_Parent.Main_Language.MyMsgBoxOptions());
				// Registration settings are reloaded only on success, after the user has been
				// told.
				Main_Parent.loadRegistrationSettings();
			}
			else
			{
				Sent_Main.S_LogViewer.AddToLog(msg.errRegisteringSoftware);
				MessageBox.Show(this, msg.errRegisteringSoftware, msg.registration, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, Main_Parent.Main_Language.MyMsgBoxOptions());
			}
			// Called after both outcomes, so the menus follow whatever registration state results.
			Main_Parent.Interface_Sent.setMenuPrivileges();
		}

		/// <summary>
		/// Sends "REGISTER box code, registration code, name" (each Base64) to the registration
		/// server set in the database (Registration/Server, "host:port"); true only when it answers
		/// "OK".
		/// </summary>
		public static bool askRegistrationServer(string boxCode, string registrationCode, string name)
		{
			string address = DataBase.getParameter("Registration", "Server");
			// The split is at the last colon. A value with a host name, a colon and 7000 gives
			// port 7000, while a value with no colon (-1) or with nothing before it (0) is
			// rejected. A port above 65535 passes TryParse but makes BeginConnect throw, which the
			// catch below turns into false.
			int colon = address.LastIndexOf(':');
			int port;
			if (colon <= 0 || !int.TryParse(address.Substring(colon + 1), out port))
				return false;
			try
			{
				using (TcpClient client = new TcpClient())
				{
					// BeginConnect with a bounded wait limits the connection time, because
					// TcpClient.Connect itself takes no timeout.
					IAsyncResult ar = client.BeginConnect(address.Substring(0, colon), port, null, null);
					// On timeout the using block disposes the client, which drops the pending
					// attempt.
					if (!ar.AsyncWaitHandle.WaitOne(TIMEOUT))
						return false;
					client.EndConnect(ar);
					client.ReceiveTimeout = TIMEOUT;
					NetworkStream stream = client.GetStream();
					// Base64 keeps spaces and newlines in the fields from breaking the
					// space-separated, single-line request, and its output is pure ASCII, so the
					// ASCII encoding below loses nothing.
					string request = "REGISTER " + Convert.ToBase64String(Encoding.UTF8.GetBytes(boxCode)) + " " +
						Convert.ToBase64String(Encoding.UTF8.GetBytes(registrationCode)) + " " +
						Convert.ToBase64String(Encoding.UTF8.GetBytes(name)) + "\n";
					byte[] data = Encoding.ASCII.GetBytes(request);
					stream.Write(data, 0, data.Length);
					// ReadLine returns null when the server closes without a line; a server that
					// stays silent past ReceiveTimeout makes the read throw, and the catch below
					// returns false.
					string answer = new StreamReader(stream, Encoding.ASCII).ReadLine();
					return answer != null && answer.Trim() == "OK";
				}
			}
			catch (Exception ex)
			{
				Main_Parent.MyConsoleWriteLine("Registration server: " + ex.Message);
				return false;
			}
		}

		private void Settings_Registration_Form_FormClosing(object sender, FormClosingEventArgs e)
		{
			// As in the other settings forms, the close is cancelled and the form hidden so the
			// instance is reused.
			e.Cancel = true;
			this.Hide();
		}
	}
}

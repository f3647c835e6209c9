/*
 * Keeps the e-mail and SMS alert settings and recipient lists in the "SMS_Email" parameter table,
 * and throttles and sends alert messages. On construction it loads the strings for the current
 * language. It then reads the recipient counts and the fixed-width recipient records from the
 * database into two grids, and copies the sender settings into Mail_Sender's static fields. Grid
 * edits and text-box Leave events write changes back at once, and closing the form re-saves the
 * email and SMS parameters before hiding it. SendEmailToRecipientList and SendSMSToRecipientList
 * check a minimum interval and a daily cap before queueing messages through Communication or
 * sending mail directly.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;

namespace MainExe
{
	public class Email_SMS_Form : System.Windows.Forms.Form
	{
        /// <summary>
        /// Text copies of the interval boxes, in minutes. The send methods parse them and use 30
        /// when parsing fails.
        /// </summary>
        public string Interval_SMS_Var = "";
        public string Interval_EMAIL_Var = "";
        /// <summary>
        /// Value of the grid cell when it was entered, recorded by both CellEnter handlers.
        /// saveEmailCell and saveSMSCell write it back when an edit is rejected, so both grids
        /// share this one slot.
        /// </summary>
        string ExValue = "";

        /// <summary>
        /// Environment.TickCount values in milliseconds for the last accepted send. They are
        /// compared by int subtraction, and Load*Settings or the interval Leave handlers replace
        /// these starting values.
        /// </summary>
        int Last_SMS_Sent_Time = Environment.TickCount;
        int Last_Email_Sent_Time = Environment.TickCount;

		/// <summary>
		/// Positions in the Strings list returned by Language.loadFormStrings. The order must match
		/// the order of this form's entries in the language data.
		/// </summary>
		private enum StringIndices
		{
			EmailSMSSettings = 0,
			EmailSender = 1,
			SystemEmail = 2,
			SMTPServer = 3,
			Authentication = 4,
			Username = 5,
			Password = 6,
			EmailRecipients = 7,
			IDSMS = 8,
			Email = 9,
			EnableEmail = 10,
			DeleteEmail = 11,
			SMSRecipients = 12,
			IDCell = 13,
			CellNumber = 14,
			EnableSMS = 15,
			DeleteSMS = 16,
			SMS_Interval = 17,
			Max_SMS_Day = 18,
            NextSMS_Label = 19,
            Mail_Interval = 20,
            Max_Mail_Day = 21,
            NextMail_Label = 22,
            MailThroughServer = 23,
            SMSThroughServer = 24
		}

		System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label sysEmailAddressLabel;
		private System.Windows.Forms.Label smtpServerLabel;
		private System.Windows.Forms.Label usernameLabel;
		private System.Windows.Forms.Label passwordLabel;
		private System.Windows.Forms.TextBox SenderEmailText;
		private System.Windows.Forms.TextBox SmtpServerText;
		private System.Windows.Forms.GroupBox authGroupBox;
		private System.Windows.Forms.TextBox PassWordEmailAuth;
		private System.Windows.Forms.TextBox UserNameEmailAuth;
		private System.Windows.Forms.CheckBox EmailAuthCheck;
		private System.Windows.Forms.GroupBox EmailRecipientsBox;
		private System.Windows.Forms.GroupBox senderGroupBox;
		private System.Windows.Forms.GroupBox SmsRecipientsBox;
		private System.Windows.Forms.Button DeleteEmail;
		private DataGridView EmailGridView;
		private DataGridView SmsGridView;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.Button DeleteSMS;
		private System.Windows.Forms.TextBox Interval_SMS;
		private System.Windows.Forms.Label SMS_Interval_Label;
		private System.Windows.Forms.Label Max_SMS_Day_Label;
		private System.Windows.Forms.TextBox Max_SMS_Day;
		private System.Windows.Forms.Label NextSMS_Label;
        private System.Windows.Forms.Label NextMail_Label;
		private System.Windows.Forms.Label Max_Mail_Day_Label;
		private System.Windows.Forms.TextBox Max_Mail_Day;
		private System.Windows.Forms.Label Mail_Interval_Label;
		private System.Windows.Forms.TextBox Interval_Mail;
        private CheckBox MailThroughServer;
        private CheckBox SMSThroughServer;

		/// <summary>
		/// SMS_Sent_Time and Email_Sent_Time each hold one tick count per allowed send per day,
		/// oldest first. A send is allowed only when the oldest entry is at least 24 hours minus 5
		/// minutes old.
		/// </summary>
		ArrayList Strings = new ArrayList();
		ArrayList SMS_Sent_Time = new ArrayList();
		ArrayList Email_Sent_Time = new ArrayList();

        public bool MailThroughtServerFlag;
        public bool SMSThroughtServerFlag;

        /// <summary>
        /// InitializeComponent must run first, because setFormLanguage and InitData write into the
        /// controls. InitData sets checkbox states, which can fire their change handlers and write
        /// the same flags back to the database.
        /// </summary>
        public Email_SMS_Form()
		{
			InitializeComponent();
			setFormLanguage();
            InitData();
            Main_Parent.setFormStyle(this);
		}

		public void setFormLanguage()
		{
			// Every index below assumes the list has at least 25 entries; a shorter list makes the
			// indexer throw.
			Strings = Language.loadFormStrings(this.Name, Main_Parent.Main_Language.CurrentLanguage);

			this.Text = Strings[(int)StringIndices.EmailSMSSettings].ToString().Trim();
			senderGroupBox.Text = Strings[(int)StringIndices.EmailSender].ToString().Trim();
			sysEmailAddressLabel.Text = Strings[(int)StringIndices.SystemEmail].ToString().Trim();
			smtpServerLabel.Text = Strings[(int)StringIndices.SMTPServer].ToString().Trim();
			EmailAuthCheck.Text = Strings[(int)StringIndices.Authentication].ToString().Trim();
			usernameLabel.Text = Strings[(int)StringIndices.Username].ToString().Trim();
			passwordLabel.Text = Strings[(int)StringIndices.Password].ToString().Trim();
			EmailRecipientsBox.Text = Strings[(int)StringIndices.EmailRecipients].ToString().Trim();
			// Column 0 is the hidden read-only ID column and column 1 holds the address or number;
			// all grid access in this form uses column 1.
			EmailGridView.Columns[0].HeaderText = Strings[(int)StringIndices.IDSMS].ToString().Trim();
			EmailGridView.Columns[1].HeaderText = Strings[(int)StringIndices.Email].ToString().Trim();
			DeleteEmail.Text = Strings[(int)StringIndices.DeleteEmail].ToString().Trim();
			SmsRecipientsBox.Text = Strings[(int)StringIndices.SMSRecipients].ToString().Trim();
			SmsGridView.Columns[0].HeaderText = Strings[(int)StringIndices.IDCell].ToString().Trim();
			SmsGridView.Columns[1].HeaderText = Strings[(int)StringIndices.CellNumber].ToString().Trim();
			DeleteSMS.Text = Strings[(int)StringIndices.DeleteSMS].ToString().Trim();
			SMS_Interval_Label.Text = Strings[(int)StringIndices.SMS_Interval].ToString().Trim();
			Max_SMS_Day_Label.Text = Strings[(int)StringIndices.Max_SMS_Day].ToString().Trim();
            NextSMS_Label.Text = Strings[(int)StringIndices.NextSMS_Label].ToString().Trim();
            Mail_Interval_Label.Text = Strings[(int)StringIndices.Mail_Interval].ToString().Trim();
            Max_Mail_Day_Label.Text = Strings[(int)StringIndices.Max_Mail_Day].ToString().Trim();
            NextMail_Label.Text = Strings[(int)StringIndices.NextMail_Label].ToString().Trim();
            MailThroughServer.Text = Strings[(int)StringIndices.MailThroughServer].ToString().Trim();
            SMSThroughServer.Text = Strings[(int)StringIndices.SMSThroughServer].ToString().Trim();       
		}

        /// <summary>
        /// Splits the remaining seconds into minutes and seconds and formats each part against the
        /// "00" template. For example, 125 seconds gives 2 and 5 after the localized label text.
        /// Any failure, such as Strings not yet loaded, is only written to the console, so the send
        /// path never throws from here.
        /// </summary>
        public void setNextSMS(int sec)
        {
            try
            {
                int minutes = sec / 60;
                int seconds = sec % 60;
                NextSMS_Label.Text = Strings[(int)StringIndices.NextSMS_Label].ToString().Trim() + ":" +
                MainExe.Sent_Main.MyFormatString("00", minutes.ToString()) + ":" + MainExe.Sent_Main.MyFormatString("00", seconds.ToString());
            }
            catch (Exception ex)
            {
                Main_Parent.MyConsoleWriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Same formatting as setNextSMS, applied to the mail countdown label.
        /// </summary>
        public void setNextEmail(int sec)
        {
            try
            {
                int minutes = sec / 60;
                int seconds = sec % 60;
                NextMail_Label.Text = Strings[(int)StringIndices.NextMail_Label].ToString().Trim() + ":" +
                MainExe.Sent_Main.MyFormatString("00", minutes.ToString()) + ":" + MainExe.Sent_Main.MyFormatString("00", seconds.ToString());
            }
            catch (Exception ex)
            {
                Main_Parent.MyConsoleWriteLine(ex.Message);
            }
        }

        private void InitData()
        {
            LoadDataStructures();
        }

        /// <summary>
        /// The lists are loaded before the settings. The delete handlers call this again to rebuild
        /// the grids and the Sent_Main recipient arrays from the database.
        /// </summary>
        private void LoadDataStructures()
        {
            LoadEmailList();
            LoadSMSList();

            LoadEmailSettings();
            LoadSMSSettings();
        }

        /// <summary>
        /// Reads the fifth character of a count record such as "003_1". The "0" prefix keeps
        /// int.Parse working on that single digit, and records shorter than 4 characters give 0.
        /// </summary>
        private int getMailEnable(string inString)
        {
            if (inString.Length < 4) return 0;

            return int.Parse("0" + inString.Substring(4, 1));
        }

        private int getSMSEnable(string inString)
        {
            if (inString.Length < 4) return 0;

            return int.Parse("0" + inString.Substring(4, 1));
        }

        /// <summary>
        /// Reads the first three characters as the recipient count: "003_0" becomes "0003", which
        /// parses to 3. Records shorter than 2 characters give 0.
        /// </summary>
        private int getNumberSMSRecip(string inString)
        {
            if (inString.Length < 2) return 0;

            return int.Parse("0" + inString.Substring(0, 3));
        }

        private int getNumberMailRecip(string inString)
        {
            if (inString.Length < 2) return 0;

            return int.Parse("0" + inString.Substring(0, 3));
        }

        /// <summary>
        /// Recipient records are stored in a 64-character field. Anything shorter counts as empty,
        /// and the load loops skip it.
        /// </summary>
        private string getSMSNumb(string inString)
        {
            if (inString.Length < 64) return "";

            return inString.Substring(0, 64).Trim();
        }

        private string getMailAddr(string inString)
        {
            if (inString.Length < 64) return "";

            return inString.Substring(0, 64).Trim();
        }

        //#############################
        // SAVE LISTS
        //#############################

        private void saveEmailCell(int iCol, int iRow)
        {

            // Validation always looks at column 1, whatever column was edited. A null value puts
            // the value from before the edit back, and that value is registered again with
            // Mail_Sender.
            if (EmailGridView[1, iRow].Value == null)
            {
                EmailGridView[iCol, iRow].Value = ExValue;
                Mail_Sender.addRecipient(EmailGridView[iCol, iRow].Value.ToString());
            }
            else
            {
                EmailGridView[1, iRow].Value = EmailGridView[1, iRow].Value.ToString().Trim();
                // The trimmed address must match Services.EmailAddressRegex. A non-matching
                // address, or one that trims to empty, is replaced by ExValue and nothing is
                // written to the database.
                bool result = Services.EmailAddressRegex.Match(EmailGridView[1, iRow].Value.ToString()).Success;
                if (!result)
                {
                    EmailGridView[iCol, iRow].Value = ExValue;
                    Mail_Sender.addRecipient(EmailGridView[iCol, iRow].Value.ToString());
                }
                else if (EmailGridView[1, iRow].Value.ToString() == "")
                {
                    EmailGridView[iCol, iRow].Value = ExValue;
                    Mail_Sender.addRecipient(EmailGridView[iCol, iRow].Value.ToString());
                }
                else
                {
                    Mail_Sender.addRecipient(EmailGridView[iCol, iRow].Value.ToString());
                    // The last grid row is kept empty for the next entry, so it is not counted as
                    // a recipient; an entry typed into it gets a new empty row below.
                    if (iRow == EmailGridView.RowCount - 1) EmailGridView.RowCount++;
                    // Number of recipients, leaving out the trailing empty row.
                    int numEmail = EmailGridView.RowCount - 1;

                    // A 64-space template is used, matching the 64-character read in getMailAddr,
                    // which trims the padding on load.
                    string sPar = new string(' ', 64);
                    sPar = MainExe.Sent_Main.MyFormatString(sPar, EmailGridView[1, iRow].Value.ToString());

                    // The row index is part of the key, so Email_<i>_Pars follows grid position.
                    // This is why deletions re-save every row under its new index.
                    DataBase.setParameter("SMS_Email", "Email_" + iRow + "_Pars", sPar);                   
                                        
                    string flag = "1";
                    // The count is formatted against "000" and followed by "_" and a flag, so
                    // getNumberMailRecip can read the count back from the first three characters.
                    sPar = MainExe.Sent_Main.MyFormatString("000", numEmail.ToString()) + "_" + flag;
                    DataBase.setParameter("SMS_Email", "MaxEmail", sPar);
                }
            }
        }

        /// <summary>
        /// An empty cell becomes "" and the text is passed through Sent_Main.OnlyNumbers. A
        /// non-empty result is saved under its row index, as for e-mail, but with flag "0" and
        /// without registering anything with Mail_Sender. An empty result puts back the value from
        /// before the edit.
        /// </summary>
        private void saveSMSCell(int iCol, int iRow)
        {
            if (SmsGridView[1, iRow].Value == null)
			{
                SmsGridView[1, iRow].Value = "";
            }

            string CP = SmsGridView[1, iRow].Value.ToString().Trim();
            CP = Sent_Main.OnlyNumbers(CP);
            SmsGridView[1, iRow].Value = CP;      

            if (CP != "")
            {
                // Typing into the trailing empty row adds a new empty row, so the last row stays
                // blank for the next entry.
                if (iRow == SmsGridView.RowCount - 1) SmsGridView.RowCount++;
                int numSMS = SmsGridView.RowCount - 1;

                string sPar = new string(' ', 64);
                sPar = Sent_Main.MyFormatString(sPar, CP); 

                DataBase.setParameter("SMS_Email", "SMS_" + iRow + "_Pars", sPar);
                                              
				string flag = "0";
				sPar = Sent_Main.MyFormatString("000", numSMS.ToString()) + "_" + flag;
				DataBase.setParameter("SMS_Email", "MaxSMS", sPar);                
            }
            else
            {
                SmsGridView[1, iRow].Value = ExValue;
            }
        }

        private void EmailGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            saveEmailCell(e.ColumnIndex, e.RowIndex);
        }

        private void SmsGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            saveSMSCell(e.ColumnIndex, e.RowIndex);
        }

        /// <summary>
        /// A blank current row, such as the trailing one, is ignored. Otherwise its key is deleted
        /// and the row removed. Each remaining row is then re-saved under its new index so the keys
        /// stay contiguous from 0, and the grid and arrays are reloaded.
        /// </summary>
        private void DeleteSMS_Click(object sender, System.EventArgs e)
        {
            if (SmsGridView[1, SmsGridView.CurrentRow.Index].Value == null) return;

            if (SmsGridView[1, SmsGridView.CurrentRow.Index].Value.ToString().Trim() == "") return;

            DataBase.delParameter("SMS_Email", "SMS_" + SmsGridView.CurrentRow.Index + "_Pars");
            SmsGridView.Rows.RemoveAt(SmsGridView.CurrentRow.Index);

			int Len = SmsGridView.RowCount - 1;

			for(int i=0; i<Len; i++)
			{
				saveSMSCell(1, i);
			}

			LoadDataStructures();
        }

        /// <summary>
        /// Main_Parent.ExistsInGrid finds the row, and its result is passed to DeleteMail_By_Index
        /// unchecked.
        /// </summary>
        public void DeleteMail_by_Name(string EmailAddress)
        {
            int Index=Main_Parent.ExistsInGrid(EmailGridView, EmailAddress);
            DeleteMail_By_Index(Index);
        }

        /// <summary>
        /// Removes the database key, the Mail_Sender recipient and the grid row, in that order. The
        /// address is read before the row is removed. The remaining rows are then re-saved, which
        /// shifts their keys down by one.
        /// </summary>
        private void DeleteMail_By_Index(int Index)
        {
            DataBase.delParameter("SMS_Email", "Email_" + Index + "_Pars");
            Mail_Sender.removeRecipient(EmailGridView[1, Index].Value.ToString());
            EmailGridView.Rows.RemoveAt(Index);

            int Len = EmailGridView.RowCount - 1;

            for (int i = 0; i < Len; i++)
            {
                saveEmailCell(1, i);
            }
        }

        private void DeleteEmail_Click(object sender, System.EventArgs e)
        {
            // Null or blank current rows, including the trailing empty row, cannot be deleted.
            if (EmailGridView[1, EmailGridView.CurrentRow.Index].Value == null) return;

            if (EmailGridView[1, EmailGridView.CurrentRow.Index].Value.ToString().Trim() == "") return;

            DeleteMail_By_Index(EmailGridView.CurrentRow.Index);
            LoadDataStructures();
        }

        /// <summary>
        /// Stores the daily cap, with 3 when the box does not parse. It refills the window with one
        /// back-dated slot per allowed send, so the cap never blocks the next send, and clears
        /// Communication.SMSList.
        /// </summary>
        private void SaveSMSParameters()
        {
            int val = 0;
            if (!int.TryParse(Max_SMS_Day.Text, out val)) val = 3;

            DataBase.setParameter("SMS_Email", "Max_SMS_Day", val.ToString());
            SMS_Sent_Time.Clear();
            for (int i = 0; i < val; i++)
            {
                // (24*60-5)*60*1000 is 86,100,000 ms, or 23 h 55 min, which is exactly the age at
                // which the check in SendSMSToRecipientList lets a slot pass.
                SMS_Sent_Time.Add(Environment.TickCount - (24 * 60 - 5) * 60 * 1000);
            }
            Communication.SMSList.Clear();
        }

		/// <summary>
		/// Run when the form closes; email first, then SMS.
		/// </summary>
		void SaveDataStructures()
		{
            SaveEmailParameters();
            SaveSMSParameters();
		}

		#region Handlers
		/// <summary>
		/// Each sender field is validated and saved as soon as focus leaves its control.
		/// </summary>
		private void SystemEmailText_Leave(object sender, System.EventArgs e)
		{
			SaveSystemMail();
		}

		private void SmtpServerText_Leave(object sender, System.EventArgs e)
		{
			SaveSmtpServer();
		}

		private void EmailAuthCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			SaveAuthenticationEnable();
		}

		private void UserNameEmailAuth_Leave(object sender, System.EventArgs e)
		{
			SaveAuthenticationUserName();
		}

		private void PassWordEmailAuth_Leave(object sender, System.EventArgs e)
		{
			SaveAuthenticationPassword();
		}

		/// <summary>
		/// Records the cell's value before editing so saveEmailCell can put it back. It resets to
		/// "" first, and any exception from the indexer is swallowed, leaving "".
		/// </summary>
		private void EmailGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            ExValue = "";
            try
            {
                if (EmailGridView[e.ColumnIndex, e.RowIndex].Value != null)
                    ExValue = EmailGridView[e.ColumnIndex, e.RowIndex].Value.ToString();
            }
            catch
            {};
        }

        private void SmsGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            ExValue = "";
            try
            {
                if (SmsGridView[e.ColumnIndex, e.RowIndex].Value != null)
                    ExValue = SmsGridView[e.ColumnIndex, e.RowIndex].Value.ToString();
            }
            catch
            {};
        }
		#endregion

       /// <summary>
       /// If reading MaxEmail throws, the table is taken to be missing: it is created with text
       /// name and value columns, and a zero count is used. Valid records are packed into
       /// consecutive rows, with k counting them, so blank records leave no gaps in the grid. The
       /// Sent_Main array keeps length numMail.
       /// </summary>
       public ArrayList LoadEmailList()
       {
           ArrayList outArr = new ArrayList();

           string sPar = "0";
           try
           {
               sPar = DataBase.getParameter("SMS_Email", "MaxEmail");
           }
           catch
           {
               string[] columnNames ={ "[name]", "[value]" };
               string[] columnTypes ={ "text", "text" };
               DataBase.CreateTable("SMS_Email", columnNames, columnTypes, false);
               sPar = "000_0";
           }       
           int numMail = getNumberMailRecip(sPar);
           Sent_Main.RecipientsEmailAdresses = new string[numMail];
           int k = 0;

           // The grid is sized before the loop so that index k is valid, then trimmed to k + 1
           // rows to leave one empty row.
           EmailGridView.RowCount = numMail + 1;

           for (int i = 0; i < numMail; i++)
           {
               sPar = DataBase.getParameter("SMS_Email", "Email_" + i + "_Pars");
               if (getMailAddr(sPar) != "")
               {
                   Sent_Main.RecipientsEmailAdresses[k] = getMailAddr(sPar);
                   EmailGridView[1, k].Value = Sent_Main.RecipientsEmailAdresses[k]; 
                   outArr.Add(EmailGridView[1, k].Value.ToString());
                   // Each loaded address is registered with Mail_Sender, including on every reload
                   // after a delete.
                   Mail_Sender.addRecipient(EmailGridView[1, k].Value.ToString());
                   k++;
               }
           }
           EmailGridView.RowCount = k + 1;

           return outArr;
       }

        /// <summary>
        /// Same load and fallback as LoadEmailList, but the numbers go only to the grid and
        /// Sent_Main.RecipientsSMSAdresses.
        /// </summary>
        private ArrayList LoadSMSList()
        {
            ArrayList outArr = new ArrayList();
            
			string sPar="0";
			try
			{
				sPar = DataBase.getParameter("SMS_Email", "MaxSMS");
			}
			catch
			{
                string[] columnNames = { "[name]", "[value]" };
                string[] columnTypes = { "text", "text" };
				DataBase.CreateTable("SMS_Email", columnNames, columnTypes, false);
				sPar = "000_0";
			}

			int numSMS = getNumberSMSRecip(sPar);        
            Sent_Main.RecipientsSMSAdresses = new string[numSMS];
            int k = 0;

            SmsGridView.RowCount = numSMS + 1;
			
			for(int i=0; i<numSMS; i++)
			{
                sPar = DataBase.getParameter("SMS_Email", "SMS_" + i + "_Pars");
                if (getSMSNumb(sPar) != "")
                {
                    Sent_Main.RecipientsSMSAdresses[k] = getSMSNumb(sPar);
                    SmsGridView[1, k].Value = Sent_Main.RecipientsSMSAdresses[k];
                    outArr.Add(SmsGridView[1, k].Value.ToString());

                    k++;
                }
			}
            SmsGridView.RowCount = k + 1;
            return outArr;
        }

        /// <summary>
        /// An address that fails the regex is blanked before it is stored. Mail_Sender is updated
        /// together with the database so sending uses the new value without a reload.
        /// </summary>
        private void SaveSystemMail()
        {
            bool result = Services.EmailAddressRegex.Match(SenderEmailText.Text).Success;
            if (!result) SenderEmailText.Text = "";            
            DataBase.setParameter("SMS_Email", "System_Email", SenderEmailText.Text);
            Mail_Sender.sender = SenderEmailText.Text;
        }

        /// <summary>
        /// Same as SaveSystemMail, checked against Services.ServerNameRegex.
        /// </summary>
        private void SaveSmtpServer()
        {
            bool result = Services.ServerNameRegex.Match(SmtpServerText.Text).Success;
            if (!result) SmtpServerText.Text = "";
            DataBase.setParameter("SMS_Email", "Smtp_Server", SmtpServerText.Text);
            Mail_Sender.smtpServer = SmtpServerText.Text;               
        }

        /// <summary>
        /// Stored as "1" or "0"; the credential boxes are enabled only while authentication is on.
        /// </summary>
        private void SaveAuthenticationEnable()
        {
            string sPar = "0";

            if (EmailAuthCheck.Checked) sPar = "1";
            authGroupBox.Enabled = EmailAuthCheck.Checked;
            DataBase.setParameter("SMS_Email", "Need_Authentication", sPar);
            Mail_Sender.useAuthentication = EmailAuthCheck.Checked;
        }

        private void SaveAuthenticationUserName()
        {
            DataBase.setParameter("SMS_Email", "UserName_EmailAuth", UserNameEmailAuth.Text);
            Mail_Sender.username = UserNameEmailAuth.Text;
        }

        private void SaveAuthenticationPassword()
        {
            DataBase.setParameter("SMS_Email", "PassWord_EmailAuth", PassWordEmailAuth.Text);
            Mail_Sender.password = PassWordEmailAuth.Text;
        }

        /// <summary>
        /// Copies the Mail_Sender fields back into the boxes first, then re-validates and stores
        /// them through the Save* methods, so Mail_Sender's current values are what get persisted.
        /// It resets Email_Sent_Time the same way SaveSMSParameters resets the SMS window, and
        /// clears Communication.EmailList.
        /// </summary>
        public void SaveEmailParameters()
        {
            EmailAuthCheck.Checked = Mail_Sender.useAuthentication;
            UserNameEmailAuth.Text = Mail_Sender.username;
            PassWordEmailAuth.Text = Mail_Sender.password;
            SenderEmailText.Text = Mail_Sender.sender;
            SmtpServerText.Text = Mail_Sender.smtpServer;

            int val = 0;
            if (!int.TryParse(Max_Mail_Day.Text, out val)) val = 3;

            DataBase.setParameter("SMS_Email", "Max_Mail_Day", val.ToString());
            Email_Sent_Time.Clear();
            for (int i = 0; i < val; i++)
            {
                Email_Sent_Time.Add(Environment.TickCount - (24 * 60 - 5) * 60 * 1000);
            }
            Communication.EmailList.Clear();

            SaveSystemMail();
            SaveSmtpServer();
            SaveAuthenticationEnable();
            SaveAuthenticationUserName();
            SaveAuthenticationPassword();
        }

        /// <summary>
        /// Stores the count and appends it in parentheses to the localized checkbox text; 12 gives
        /// " (12)".
        /// </summary>
        public void UpdateSMSLeft(int newSMSVal)
        {
            DataBase.setParameter("SMS_Email", "SMS_Left", newSMSVal.ToString());
            SMSThroughServer.Text = Strings[(int)StringIndices.SMSThroughServer].ToString().Trim() + " (" + newSMSVal.ToString() + ")";
        }

        /// <summary>
        /// A missing SMS_Left counts as 0 and a missing interval as 30. Last_SMS_Sent_Time is
        /// back-dated by the interval minus 2 minutes, so the first send is allowed about 2 minutes
        /// after loading. For example, 30 gives a back-date of 28 minutes.
        /// </summary>
        public void LoadSMSSettings()
        {
            string sPar = "";
                       
            sPar = DataBase.getParameter("SMS_Email", "SMS_Left");
            if (sPar == "") sPar = "0";
            int SMSLeftCount = 0;
            int.TryParse(sPar, out SMSLeftCount);
            UpdateSMSLeft(SMSLeftCount);


            sPar = DataBase.getParameter("SMS_Email", "Interval_SMS");
            if (sPar == "") sPar = "30";
            Interval_SMS.Text = sPar;
            Interval_SMS_Var = Interval_SMS.Text;
            int val = 0;
            if (!int.TryParse(Interval_SMS_Var, out val)) val = 30;
            Last_SMS_Sent_Time = System.Environment.TickCount - (val - 2) * 60000;

            sPar = DataBase.getParameter("SMS_Email", "Max_SMS_Day");
            if (sPar == "") sPar = "3";
            Max_SMS_Day.Text = sPar;

            // The stored value is parsed with int.Parse, which throws if the text is not numeric.
            int numDay = int.Parse(sPar);
            SMS_Sent_Time.Clear();
            for (int i = 0; i < numDay; i++)
            {
                SMS_Sent_Time.Add(Environment.TickCount - (24 * 60 - 5) * 60 * 1000);
            }
        }

        /// <summary>
        /// Fills the boxes and the Mail_Sender fields from the database. Both grids are enabled,
        /// and the server flags and interval and cap for mail are loaded.
        /// </summary>
        public void LoadEmailSettings()
        {
            SenderEmailText.Text = DataBase.getParameter("SMS_Email", "System_Email");
            Mail_Sender.sender = SenderEmailText.Text;
            SmtpServerText.Text = DataBase.getParameter("SMS_Email", "Smtp_Server");
            Mail_Sender.smtpServer = SmtpServerText.Text;

            string sPar = DataBase.getParameter("SMS_Email", "Need_Authentication");
            if (sPar == "1")
            {
                authGroupBox.Enabled = true;
            }
            else
            {
                authGroupBox.Enabled = false;
            }

            // the stored flag, as the box reads disabled while its sender group is
            Mail_Sender.useAuthentication = (sPar == "1");
            UserNameEmailAuth.Text=DataBase.getParameter("SMS_Email", "UserName_EmailAuth");
            Mail_Sender.username = UserNameEmailAuth.Text;
            PassWordEmailAuth.Text=DataBase.getParameter("SMS_Email", "PassWord_EmailAuth");
            Mail_Sender.password = PassWordEmailAuth.Text;
            
			EmailGridView.Enabled = true;
			SmsGridView.Enabled = true;

			// When this changes the state, EmailAuthCheck_CheckedChanged runs and writes the same
			// flag back through SaveAuthenticationEnable.
			EmailAuthCheck.Checked = (sPar == "1");

            sPar = DataBase.getParameter("SMS_Email", "Mail_Through_Server");
            // When the stored value is "1", this fires MailThroughServer_CheckedChanged, which
            // disables the sender group and rewrites the flag.
            MailThroughServer.Checked = (sPar == "1");
            MailThroughtServerFlag = MailThroughServer.Checked;

            sPar = DataBase.getParameter("SMS_Email", "SMS_Through_Server");
            // SMSThroughServer's handler is attached to Click, so setting Checked here does not
            // run it; the flag is copied directly instead.
            SMSThroughServer.Checked = (sPar == "1");
            SMSThroughtServerFlag = SMSThroughServer.Checked;

            sPar = DataBase.getParameter("SMS_Email", "Interval_Mail");
            if (sPar == "") sPar = "30";
            Interval_Mail.Text = sPar;
            Interval_EMAIL_Var = Interval_Mail.Text;
            int val = 0;
            if (!int.TryParse(Interval_EMAIL_Var, out val)) val = 30;
            // Same back-dating as for SMS: the first mail is allowed about 2 minutes after
            // loading.
            Last_Email_Sent_Time = System.Environment.TickCount - (val - 2) * 60000;

            sPar = DataBase.getParameter("SMS_Email", "Max_Mail_Day");
            if (sPar == "") sPar = "3";
            Max_Mail_Day.Text = sPar;

            int numDay = int.Parse(sPar);
            Email_Sent_Time.Clear();
            for (int i = 0; i < numDay; i++)
            {
                Email_Sent_Time.Add(Environment.TickCount - (24 * 60 - 5) * 60 * 1000);
            }
        }

        /// <summary>
        /// Reads the checkbox itself, which MailThroughServer_CheckedChanged keeps equal to
        /// MailThroughtServerFlag.
        /// </summary>
        public bool getEmailThroughServer()
        {
            return MailThroughServer.Checked;
        }

        public void AddEmailAddress(string emailAddress)
        {
            // written into the empty last row, which gets a new empty row after it
            EmailGridView.RowCount++;
            // RowCount - 2 is the row that was empty before the increment. saveEmailCell then
            // validates and persists the address, so the rules for typed entries apply.
            EmailGridView[1, EmailGridView.RowCount - 2].Value = emailAddress;
            saveEmailCell(1, EmailGridView.RowCount - 2);
        }

        /// <summary>
        /// Processes one alert. It returns early when mail goes through the server while offline,
        /// when the interval has not passed (updating the countdown), or when the daily cap is
        /// reached (logging Too_Email). Otherwise it records the send and either queues messages or
        /// sends directly.
        /// </summary>
        public void SendEmailToRecipientList(string Elements, bool Alerts_HQ)
        {
            int ActTime = Environment.TickCount;

            int inter = 0;

            if (!Communication.isOnLine && Sent_Main.S_Email_SMS.MailThroughtServerFlag)
            {
                return;
            }

            if (!int.TryParse(Interval_EMAIL_Var, out inter)) inter = 30;

            // tt is negative while the interval is still running. For example, with a 30-minute
            // interval and a last send 10 minutes ago, tt is -1,200,000 ms and restSec is 1200,
            // shown as 20 and 0.
            int tt = ActTime - (Last_Email_Sent_Time + inter * 60 * 1000);

            if (tt < 0)
            {
                int restSec = -tt / 1000;
                setNextEmail(restSec);
                return;
            }
             
            int numDay = 3;
            if (!int.TryParse(Max_Mail_Day.Text, out numDay)) numDay = 3;

            // Slot 0 is the oldest send in the daily window. With a cap of 3 and three sends in
            // the last 23 h 55 min, it is too recent and the alert is dropped.
            int tMailSent = (int)Email_Sent_Time[0];

            Main_Parent.MyConsoleWriteLine("" + (ActTime - tMailSent)); 
                    
            if ((ActTime - tMailSent) / 1000 < ((24 * 60 - 5) * 60))
            {
                Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Too_Email].ToString());
                return;
            }
                                
            // The slots shift left, dropping the oldest, and the current time goes into the last
            // slot, keeping the window sorted oldest first.
            Last_Email_Sent_Time = ActTime;

            for (int i = 0; i < Email_Sent_Time.Count - 1; i++)
            {
                Email_Sent_Time[i] = Email_Sent_Time[i + 1];
            }
            Email_Sent_Time[Email_Sent_Time.Count - 1] = ActTime;

            // One queued message is built from the alert elements, with the first camera frame as
            // an attachment, instead of one per grid row.
            if (Alerts_HQ)
            {
                string body = createBody(Elements);
                string subject = Main_Parent.registrationSettings.machineId + ":" + Main_Parent.Main_Language.Messages.SentinelAlarm;
                string sender = "info@alerts.example";
                string recipient = "dummy";
                byte[] attachmentBytes = prepareEmailAttachment(Elements);
                Communication.Add_Email_To_Queue(recipient, sender, subject, Elements, body,attachmentBytes);
                
            }
            else
            {
                if (Sent_Main.S_Email_SMS.MailThroughtServerFlag)
                {
                    // One queued message per grid row, leaving out the trailing empty row. The
                    // body and attachment are rebuilt for each recipient.
                    for (int i = 0; i < EmailGridView.RowCount - 1; i++)
                    {
                        string body = createBody(Elements);
                        string subject = Main_Parent.registrationSettings.machineId + ":" + Main_Parent.Main_Language.Messages.SentinelAlarm;
                        string sender = "info@alerts.example";
                        string recipient = EmailGridView[1, i].Value.ToString();
                        byte[] attachmentBytes = prepareEmailAttachment(Elements);
                        Communication.Add_Email_To_Queue(recipient, sender, subject, Elements, body, attachmentBytes);
                    }                    
                }
                else
                {
                    // Mail_Sender.initialize returns null when no sender can be built, and then
                    // nothing is sent.
                    Mail_Sender mailSender = Mail_Sender.initialize(Elements);
                    if (mailSender != null)
                    {
                        mailSender.setSubject(Main_Parent.Main_Language.Messages.SentinelAlarm);
                        mailSender.setBody(createBody(Elements));
                        prepareAttachments(mailSender, Elements);
                        mailSender.send();
                        mailSender.getException();
                    }
                }
            }

            // On a dial-up connection this blocks until Communication.waitForDialupConnection
            // returns.
            if (Main_Parent.connectionSettings.connectionType == Communication.ConnectionType.Dial_Up)
            {
                Communication.waitForDialupConnection();
            }
        }

        public string createBody(string relation)
        {
            string ret = "";

            DateTime now = DateTime.Now;

            ret = now + "\n\n";

            int j=0;

            while(j<relation.Length)
            {
                int len = relation.IndexOf("#", j)-j+1;
                string precod=relation.Substring(j, 1);
                int numb = int.Parse(relation.Substring(j+1, 3));

                switch(precod)
                {
                    case "M":
                    {
                        string camName = Main_Parent.Cameras[numb].Title;
                        ret += "* " + camName + ": " + Main_Parent.Main_Language.Messages.motionDetected + "\n";
                        break;
                    }
                    case "I":
                    {
						string inputN="Input"+Services.rightSubstring("00"+(numb+1), 2);
                        ret += "* " + inputN + ": ON\n";
                        break;
                    }
                }

                j+=len;
			}
			
			return ret;
        }

        /// <summary>
        /// Walks the same records as createBody. Each M record attaches a JPEG frame from that
        /// camera, and the method returns how many were attached.
        /// </summary>
        private int prepareAttachments(Mail_Sender mailSender,string relation)
        {
            int numCam = 0;

            int j = 0;

            while (j < relation.Length)
            {
                int len = relation.IndexOf("#", j) - j + 1;
                string precod = relation.Substring(j, 1);
                int numb = int.Parse(relation.Substring(j + 1, 3));

                switch (precod)
                {
                    case "M":
                        {
                            string camName = "Cam" + Services.rightSubstring("00" + (numb + 1), 2);
                            Services.ImageBuffer buffer = new Services.ImageBuffer();
                            buffer.Width = Main_Parent.Cameras[numb].Width;
                            buffer.Height = Main_Parent.Cameras[numb].Height;
                            // The buffer holds 3 bytes per pixel, width times height, and getFrame
                            // fills it.
                            buffer.Buffer = new byte[Main_Parent.Cameras[numb].Width * Main_Parent.Cameras[numb].Height * 3];
                            Main_Parent.Cameras[numb].getFrame(ref buffer);
                            mailSender.addJpegAttachment(camName, Services.encodeFrame(buffer));
                            numCam++;
                            break;
                        }
                }

                j += len;
            }
            return numCam;
        }

        /// <summary>
        /// Returns the encoded frame of only the first M record found, or null when the elements
        /// contain no M record.
        /// </summary>
        private byte[] prepareEmailAttachment(string relation)
        {
            int j = 0;

            while (j < relation.Length)
            {
                int len = relation.IndexOf("#", j) - j + 1;
                string precod = relation.Substring(j, 1);
                int numb = int.Parse(relation.Substring(j + 1, 3));

                switch (precod)
                {
                    case "M":
                        {
                            string camName = "Cam" + Services.rightSubstring("00" + (numb + 1), 2);
                            Services.ImageBuffer buffer = new Services.ImageBuffer();
                            buffer.Width = Main_Parent.Cameras[numb].Width;
                            buffer.Height = Main_Parent.Cameras[numb].Height;
                            buffer.Buffer = new byte[buffer.Width * buffer.Height * 3];
                            Main_Parent.Cameras[numb].getFrame(ref buffer);
                            MemoryStream ms = Services.encodeFrame(buffer);
                            return ms.ToArray();
                        }
                }

                j += len;
            }

            return null;
        }

        /// <summary>
        /// Uses the same offline check, interval, countdown and daily-window logic as
        /// SendEmailToRecipientList, with Too_SMS logged at the cap. It queues one SMS per grid
        /// row, leaving out the trailing empty row, and waits for dial-up only when SMS goes
        /// through the server.
        /// </summary>
        public void SendSMSToRecipientList(string Elements)
        {
            int ActTime = Environment.TickCount;

            int inter = 0;
            if (!Communication.isOnLine && Sent_Main.S_Email_SMS.SMSThroughtServerFlag)
            {
                return;
            }

            if (!int.TryParse(Interval_SMS_Var, out inter)) inter = 30;

            int tt = ActTime - (Last_SMS_Sent_Time + inter * 60 * 1000);

            if (tt < 0)
            {
                int restSec = -tt / 1000; 
                setNextSMS(restSec);
                return;
            }

            int numDay=3;
            if(!int.TryParse(Max_SMS_Day.Text, out numDay))numDay=3;

            int tSMSSent = (int)SMS_Sent_Time[0];

            if ((ActTime - tSMSSent) / 1000 < ((24 * 60 - 5) * 60))
            {
                Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Too_SMS].ToString());
                return;
            }

            Last_SMS_Sent_Time = ActTime;

            for (int i = 0; i < SMS_Sent_Time.Count - 1; i++)
            {
                SMS_Sent_Time[i] = SMS_Sent_Time[i + 1];
            }
            SMS_Sent_Time[SMS_Sent_Time.Count - 1] = ActTime;

            for (int i = 0; i < SmsGridView.RowCount - 1; i++)
            {
                Communication.Add_SMS_To_Queue(SmsGridView[1, i].Value.ToString(), Main_Parent.registrationSettings.machineId + ":" + Main_Parent.Main_Language.Messages.SentinelAlarm, Elements);
            }

            if (Main_Parent.connectionSettings.connectionType == Communication.ConnectionType.Dial_Up && Sent_Main.S_Email_SMS.SMSThroughtServerFlag)
            {
                Communication.waitForDialupConnection();
            }
        }

		/// <summary>
		/// The value is clamped to 2–300 minutes, with 30 when it does not parse. It is then
		/// back-dated like on load, so at 2 the next SMS waits the full 2 minutes. The value is
		/// stored at once.
		/// </summary>
		private void Interval_SMS_Leave(object sender, System.EventArgs e)
		{
			int val=0;
			if (!int.TryParse(Interval_SMS.Text, out val)) val=30;
            if (val < 2) val = 2;
            if (val > 300) val = 300;

			Interval_SMS.Text=val.ToString();
            Interval_SMS_Var = Interval_SMS.Text;
			if (!int.TryParse(Interval_SMS.Text, out val)) val=30;
			Last_SMS_Sent_Time=System.Environment.TickCount-(val-2)*60000;

			DataBase.setParameter("SMS_Email", "Interval_SMS", val.ToString());
		}

		/// <summary>
		/// Only clamps the text to 1–10. It is stored, and the window rebuilt, by SaveSMSParameters
		/// when the form closes.
		/// </summary>
		private void Max_SMS_Day_Leave(object sender, System.EventArgs e)
		{
			int val=0;
			if (!int.TryParse(Max_SMS_Day.Text, out val)) val=3;
            if (val < 1) val = 1;
            if (val > 10) val = 10;

            Max_SMS_Day.Text = val.ToString();
		}

		/// <summary>
		/// The mail interval is clamped to 2–10 minutes, then handled like Interval_SMS_Leave.
		/// </summary>
		private void Interval_Mail_Leave(object sender, System.EventArgs e)
		{
			int val=0;
			if (!int.TryParse(Interval_Mail.Text, out val)) val=30;
            if (val < 2) val = 2;
            if (val > 10) val = 10;

			Interval_Mail.Text=val.ToString();
            Interval_EMAIL_Var = Interval_Mail.Text;
			if (!int.TryParse(Interval_Mail.Text, out val)) val=30;
			Last_Email_Sent_Time=System.Environment.TickCount-(val-2)*60000;

			DataBase.setParameter("SMS_Email", "Interval_Mail", val.ToString());
		}

		/// <summary>
		/// Clamps to 1–20; it is persisted by SaveEmailParameters on close.
		/// </summary>
		private void Max_Mail_Day_Leave(object sender, System.EventArgs e)
		{
			int val=0;
			if (!int.TryParse(Max_Mail_Day.Text, out val)) val=3;
            if (val < 1) val = 1;
            if (val > 20) val = 20;

			Max_Mail_Day.Text=val.ToString();
		}

        /// <summary>
        /// The sender group is disabled while mail goes through the server, because only the direct
        /// Mail_Sender path uses those settings.
        /// </summary>
        private void MailThroughServer_CheckedChanged(object sender, EventArgs e)
        {
            senderGroupBox.Enabled = !MailThroughServer.Checked;

            if (MailThroughServer.Checked)
            {
                DataBase.setParameter("SMS_Email", "Mail_Through_Server", "1");
            }
            else
            {
                DataBase.setParameter("SMS_Email", "Mail_Through_Server", "0");
            }
            MailThroughtServerFlag = MailThroughServer.Checked;
        }

        /// <summary>
        /// Attached to SMSThroughServer's Click event in InitializeComponent, so it runs on user
        /// clicks only.
        /// </summary>
        private void SMSThroughServer_CheckedChanged(object sender, EventArgs e)
        {
            if (SMSThroughServer.Checked)
            {
                DataBase.setParameter("SMS_Email", "SMS_Through_Server", "1");
            }
            else
            {
                DataBase.setParameter("SMS_Email", "SMS_Through_Server", "0");
            }
            SMSThroughtServerFlag = SMSThroughServer.Checked;
        }

		#region Web Form Designer generated code

		/// <summary>
		/// Moving focus raises Leave on whichever box was being edited, so its save handler runs.
		/// DoEvents processes pending messages before the bulk save. The form is only hidden, so
		/// this instance keeps its state.
		/// </summary>
		private void Email_SMS_Form_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			this.Cursor=Cursors.WaitCursor;

			MailThroughServer.Focus();
			Application.DoEvents();
			SaveDataStructures();

			this.Cursor=Cursors.Default;

			this.Hide();
		}

		
		/// <summary>
		/// Disposes the designer container's components when disposing is true, then the base form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.sysEmailAddressLabel = new System.Windows.Forms.Label();
            this.smtpServerLabel = new System.Windows.Forms.Label();
            this.usernameLabel = new System.Windows.Forms.Label();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.SenderEmailText = new System.Windows.Forms.TextBox();
            this.SmtpServerText = new System.Windows.Forms.TextBox();
            this.authGroupBox = new System.Windows.Forms.GroupBox();
            this.PassWordEmailAuth = new System.Windows.Forms.TextBox();
            this.UserNameEmailAuth = new System.Windows.Forms.TextBox();
            this.EmailAuthCheck = new System.Windows.Forms.CheckBox();
            this.EmailRecipientsBox = new System.Windows.Forms.GroupBox();
            this.NextMail_Label = new System.Windows.Forms.Label();
            this.Max_Mail_Day_Label = new System.Windows.Forms.Label();
            this.Max_Mail_Day = new System.Windows.Forms.TextBox();
            this.Mail_Interval_Label = new System.Windows.Forms.Label();
            this.Interval_Mail = new System.Windows.Forms.TextBox();
            this.DeleteEmail = new System.Windows.Forms.Button();
            this.EmailGridView = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.senderGroupBox = new System.Windows.Forms.GroupBox();
            this.SmsRecipientsBox = new System.Windows.Forms.GroupBox();
            this.NextSMS_Label = new System.Windows.Forms.Label();
            this.Max_SMS_Day_Label = new System.Windows.Forms.Label();
            this.Max_SMS_Day = new System.Windows.Forms.TextBox();
            this.Interval_SMS = new System.Windows.Forms.TextBox();
            this.DeleteSMS = new System.Windows.Forms.Button();
            this.SmsGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SMS_Interval_Label = new System.Windows.Forms.Label();
            this.MailThroughServer = new System.Windows.Forms.CheckBox();
            this.SMSThroughServer = new System.Windows.Forms.CheckBox();
            this.authGroupBox.SuspendLayout();
            this.EmailRecipientsBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EmailGridView)).BeginInit();
            this.senderGroupBox.SuspendLayout();
            this.SmsRecipientsBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SmsGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // sysEmailAddressLabel
            // 
            this.sysEmailAddressLabel.AutoSize = true;
            this.sysEmailAddressLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysEmailAddressLabel.Location = new System.Drawing.Point(6, 16);
            this.sysEmailAddressLabel.Name = "sysEmailAddressLabel";
            this.sysEmailAddressLabel.Size = new System.Drawing.Size(119, 14);
            this.sysEmailAddressLabel.TabIndex = 1;
            this.sysEmailAddressLabel.Text = "System E-mail Address";
            // 
            // smtpServerLabel
            // 
            this.smtpServerLabel.AutoSize = true;
            this.smtpServerLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.smtpServerLabel.Location = new System.Drawing.Point(6, 57);
            this.smtpServerLabel.Name = "smtpServerLabel";
            this.smtpServerLabel.Size = new System.Drawing.Size(70, 14);
            this.smtpServerLabel.TabIndex = 2;
            this.smtpServerLabel.Text = "SMTP Server";
            // 
            // usernameLabel
            // 
            this.usernameLabel.AutoSize = true;
            this.usernameLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.usernameLabel.Location = new System.Drawing.Point(4, 11);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new System.Drawing.Size(56, 14);
            this.usernameLabel.TabIndex = 3;
            this.usernameLabel.Text = "Username";
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.passwordLabel.Location = new System.Drawing.Point(6, 51);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(57, 14);
            this.passwordLabel.TabIndex = 4;
            this.passwordLabel.Text = "Password";
            // 
            // SenderEmailText
            // 
            this.SenderEmailText.Location = new System.Drawing.Point(6, 33);
            this.SenderEmailText.MaxLength = 60;
            this.SenderEmailText.Name = "SenderEmailText";
            this.SenderEmailText.Size = new System.Drawing.Size(174, 20);
            this.SenderEmailText.TabIndex = 7;
            this.SenderEmailText.Leave += new System.EventHandler(this.SystemEmailText_Leave);
            // 
            // SmtpServerText
            // 
            this.SmtpServerText.Location = new System.Drawing.Point(6, 74);
            this.SmtpServerText.MaxLength = 60;
            this.SmtpServerText.Name = "SmtpServerText";
            this.SmtpServerText.Size = new System.Drawing.Size(174, 20);
            this.SmtpServerText.TabIndex = 8;
            this.SmtpServerText.Leave += new System.EventHandler(this.SmtpServerText_Leave);
            // 
            // authGroupBox
            // 
            this.authGroupBox.Controls.Add(this.PassWordEmailAuth);
            this.authGroupBox.Controls.Add(this.UserNameEmailAuth);
            this.authGroupBox.Controls.Add(this.usernameLabel);
            this.authGroupBox.Controls.Add(this.passwordLabel);
            this.authGroupBox.Location = new System.Drawing.Point(6, 119);
            this.authGroupBox.Name = "authGroupBox";
            this.authGroupBox.Size = new System.Drawing.Size(174, 93);
            this.authGroupBox.TabIndex = 9;
            this.authGroupBox.TabStop = false;
            // 
            // PassWordEmailAuth
            // 
            this.PassWordEmailAuth.Location = new System.Drawing.Point(6, 67);
            this.PassWordEmailAuth.MaxLength = 32;
            this.PassWordEmailAuth.Name = "PassWordEmailAuth";
            this.PassWordEmailAuth.Size = new System.Drawing.Size(158, 20);
            this.PassWordEmailAuth.TabIndex = 6;
            this.PassWordEmailAuth.Leave += new System.EventHandler(this.PassWordEmailAuth_Leave);
            // 
            // UserNameEmailAuth
            // 
            this.UserNameEmailAuth.Location = new System.Drawing.Point(7, 28);
            this.UserNameEmailAuth.MaxLength = 32;
            this.UserNameEmailAuth.Name = "UserNameEmailAuth";
            this.UserNameEmailAuth.Size = new System.Drawing.Size(158, 20);
            this.UserNameEmailAuth.TabIndex = 5;
            this.UserNameEmailAuth.Leave += new System.EventHandler(this.UserNameEmailAuth_Leave);
            // 
            // EmailAuthCheck
            // 
            this.EmailAuthCheck.AutoSize = true;
            this.EmailAuthCheck.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EmailAuthCheck.Location = new System.Drawing.Point(6, 103);
            this.EmailAuthCheck.Name = "EmailAuthCheck";
            this.EmailAuthCheck.Size = new System.Drawing.Size(95, 18);
            this.EmailAuthCheck.TabIndex = 10;
            this.EmailAuthCheck.Text = "Authentication";
            this.EmailAuthCheck.UseVisualStyleBackColor = true;
            this.EmailAuthCheck.CheckedChanged += new System.EventHandler(this.EmailAuthCheck_CheckedChanged);
            // 
            // EmailRecipientsBox
            // 
            this.EmailRecipientsBox.BackColor = System.Drawing.Color.Transparent;
            this.EmailRecipientsBox.Controls.Add(this.NextMail_Label);
            this.EmailRecipientsBox.Controls.Add(this.Max_Mail_Day_Label);
            this.EmailRecipientsBox.Controls.Add(this.Max_Mail_Day);
            this.EmailRecipientsBox.Controls.Add(this.Mail_Interval_Label);
            this.EmailRecipientsBox.Controls.Add(this.Interval_Mail);
            this.EmailRecipientsBox.Controls.Add(this.DeleteEmail);
            this.EmailRecipientsBox.Controls.Add(this.EmailGridView);
            this.EmailRecipientsBox.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EmailRecipientsBox.Location = new System.Drawing.Point(196, 9);
            this.EmailRecipientsBox.Name = "EmailRecipientsBox";
            this.EmailRecipientsBox.Size = new System.Drawing.Size(238, 220);
            this.EmailRecipientsBox.TabIndex = 14;
            this.EmailRecipientsBox.TabStop = false;
            this.EmailRecipientsBox.Text = "E-mail Recipients";
            // 
            // NextMail_Label
            // 
            this.NextMail_Label.AutoSize = true;
            this.NextMail_Label.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NextMail_Label.Location = new System.Drawing.Point(6, 198);
            this.NextMail_Label.Name = "NextMail_Label";
            this.NextMail_Label.Size = new System.Drawing.Size(95, 14);
            this.NextMail_Label.TabIndex = 38;
            this.NextMail_Label.Text = "Next Mail (min) :00";
            // 
            // Max_Mail_Day_Label
            // 
            this.Max_Mail_Day_Label.AutoSize = true;
            this.Max_Mail_Day_Label.Location = new System.Drawing.Point(54, 151);
            this.Max_Mail_Day_Label.Name = "Max_Mail_Day_Label";
            this.Max_Mail_Day_Label.Size = new System.Drawing.Size(82, 14);
            this.Max_Mail_Day_Label.TabIndex = 37;
            this.Max_Mail_Day_Label.Text = "Max_Email_Day";
            // 
            // Max_Mail_Day
            // 
            this.Max_Mail_Day.Location = new System.Drawing.Point(157, 148);
            this.Max_Mail_Day.Name = "Max_Mail_Day";
            this.Max_Mail_Day.Size = new System.Drawing.Size(75, 20);
            this.Max_Mail_Day.TabIndex = 36;
            this.Max_Mail_Day.Leave += new System.EventHandler(this.Max_Mail_Day_Leave);
            // 
            // Mail_Interval_Label
            // 
            this.Mail_Interval_Label.AutoSize = true;
            this.Mail_Interval_Label.Location = new System.Drawing.Point(54, 170);
            this.Mail_Interval_Label.Name = "Mail_Interval_Label";
            this.Mail_Interval_Label.Size = new System.Drawing.Size(94, 14);
            this.Mail_Interval_Label.TabIndex = 35;
            this.Mail_Interval_Label.Text = "Time Interval (min)";
            // 
            // Interval_Mail
            // 
            this.Interval_Mail.Location = new System.Drawing.Point(157, 167);
            this.Interval_Mail.Name = "Interval_Mail";
            this.Interval_Mail.Size = new System.Drawing.Size(75, 20);
            this.Interval_Mail.TabIndex = 34;
            this.Interval_Mail.Leave += new System.EventHandler(this.Interval_Mail_Leave);
            // 
            // DeleteEmail
            // 
            this.DeleteEmail.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DeleteEmail.Location = new System.Drawing.Point(157, 124);
            this.DeleteEmail.Name = "DeleteEmail";
            this.DeleteEmail.Size = new System.Drawing.Size(75, 20);
            this.DeleteEmail.TabIndex = 27;
            this.DeleteEmail.Text = "Delete";
            this.DeleteEmail.UseVisualStyleBackColor = true;
            this.DeleteEmail.Click += new System.EventHandler(this.DeleteEmail_Click);
            // 
            // EmailGridView
            // 
            this.EmailGridView.AllowUserToAddRows = false;
            this.EmailGridView.AllowUserToDeleteRows = false;
            this.EmailGridView.AllowUserToResizeRows = false;
            this.EmailGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.EmailGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.EmailGridView.Location = new System.Drawing.Point(6, 19);
            this.EmailGridView.MultiSelect = false;
            this.EmailGridView.Name = "EmailGridView";
            this.EmailGridView.RowHeadersVisible = false;
            this.EmailGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.EmailGridView.Size = new System.Drawing.Size(225, 102);
            this.EmailGridView.TabIndex = 26;
            this.EmailGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.EmailGridView_CellEndEdit);
            this.EmailGridView.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.EmailGridView_CellEnter);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Column1.HeaderText = "ID";
            this.Column1.MaxInputLength = 16;
            this.Column1.MinimumWidth = 25;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column1.Visible = false;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Column2.HeaderText = "E-mail";
            this.Column2.MaxInputLength = 60;
            this.Column2.MinimumWidth = 200;
            this.Column2.Name = "Column2";
            this.Column2.Width = 200;
            // 
            // senderGroupBox
            // 
            this.senderGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.senderGroupBox.Controls.Add(this.SmtpServerText);
            this.senderGroupBox.Controls.Add(this.SenderEmailText);
            this.senderGroupBox.Controls.Add(this.smtpServerLabel);
            this.senderGroupBox.Controls.Add(this.sysEmailAddressLabel);
            this.senderGroupBox.Controls.Add(this.EmailAuthCheck);
            this.senderGroupBox.Controls.Add(this.authGroupBox);
            this.senderGroupBox.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.senderGroupBox.Location = new System.Drawing.Point(2, 9);
            this.senderGroupBox.Name = "senderGroupBox";
            this.senderGroupBox.Size = new System.Drawing.Size(188, 220);
            this.senderGroupBox.TabIndex = 15;
            this.senderGroupBox.TabStop = false;
            this.senderGroupBox.Text = "E-Mail Sender";
            // 
            // SmsRecipientsBox
            // 
            this.SmsRecipientsBox.BackColor = System.Drawing.Color.Transparent;
            this.SmsRecipientsBox.Controls.Add(this.NextSMS_Label);
            this.SmsRecipientsBox.Controls.Add(this.Max_SMS_Day_Label);
            this.SmsRecipientsBox.Controls.Add(this.Max_SMS_Day);
            this.SmsRecipientsBox.Controls.Add(this.Interval_SMS);
            this.SmsRecipientsBox.Controls.Add(this.DeleteSMS);
            this.SmsRecipientsBox.Controls.Add(this.SmsGridView);
            this.SmsRecipientsBox.Controls.Add(this.SMS_Interval_Label);
            this.SmsRecipientsBox.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SmsRecipientsBox.Location = new System.Drawing.Point(440, 9);
            this.SmsRecipientsBox.Name = "SmsRecipientsBox";
            this.SmsRecipientsBox.Size = new System.Drawing.Size(226, 220);
            this.SmsRecipientsBox.TabIndex = 16;
            this.SmsRecipientsBox.TabStop = false;
            this.SmsRecipientsBox.Text = "SMS Recipients";
            // 
            // NextSMS_Label
            // 
            this.NextSMS_Label.AutoSize = true;
            this.NextSMS_Label.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NextSMS_Label.Location = new System.Drawing.Point(6, 198);
            this.NextSMS_Label.Name = "NextSMS_Label";
            this.NextSMS_Label.Size = new System.Drawing.Size(99, 14);
            this.NextSMS_Label.TabIndex = 33;
            this.NextSMS_Label.Text = "Next SMS (min) :00";
            // 
            // Max_SMS_Day_Label
            // 
            this.Max_SMS_Day_Label.AutoSize = true;
            this.Max_SMS_Day_Label.Location = new System.Drawing.Point(49, 151);
            this.Max_SMS_Day_Label.Name = "Max_SMS_Day_Label";
            this.Max_SMS_Day_Label.Size = new System.Drawing.Size(80, 14);
            this.Max_SMS_Day_Label.TabIndex = 32;
            this.Max_SMS_Day_Label.Text = "Max_SMS_Day";
            // 
            // Max_SMS_Day
            // 
            this.Max_SMS_Day.Location = new System.Drawing.Point(143, 148);
            this.Max_SMS_Day.Name = "Max_SMS_Day";
            this.Max_SMS_Day.Size = new System.Drawing.Size(74, 20);
            this.Max_SMS_Day.TabIndex = 31;
            this.Max_SMS_Day.Leave += new System.EventHandler(this.Max_SMS_Day_Leave);
            // 
            // Interval_SMS
            // 
            this.Interval_SMS.Location = new System.Drawing.Point(143, 167);
            this.Interval_SMS.Name = "Interval_SMS";
            this.Interval_SMS.Size = new System.Drawing.Size(74, 20);
            this.Interval_SMS.TabIndex = 29;
            this.Interval_SMS.Leave += new System.EventHandler(this.Interval_SMS_Leave);
            // 
            // DeleteSMS
            // 
            this.DeleteSMS.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DeleteSMS.Location = new System.Drawing.Point(143, 124);
            this.DeleteSMS.Name = "DeleteSMS";
            this.DeleteSMS.Size = new System.Drawing.Size(75, 20);
            this.DeleteSMS.TabIndex = 28;
            this.DeleteSMS.Text = "Delete";
            this.DeleteSMS.UseVisualStyleBackColor = true;
            this.DeleteSMS.Click += new System.EventHandler(this.DeleteSMS_Click);
            // 
            // SmsGridView
            // 
            this.SmsGridView.AllowUserToAddRows = false;
            this.SmsGridView.AllowUserToDeleteRows = false;
            this.SmsGridView.AllowUserToResizeRows = false;
            this.SmsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SmsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            this.SmsGridView.Location = new System.Drawing.Point(6, 19);
            this.SmsGridView.MultiSelect = false;
            this.SmsGridView.Name = "SmsGridView";
            this.SmsGridView.RowHeadersVisible = false;
            this.SmsGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.SmsGridView.Size = new System.Drawing.Size(211, 102);
            this.SmsGridView.TabIndex = 27;
            this.SmsGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.SmsGridView_CellEndEdit);
            this.SmsGridView.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.SmsGridView_CellEnter);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "ID";
            this.dataGridViewTextBoxColumn1.MaxInputLength = 16;
            this.dataGridViewTextBoxColumn1.MinimumWidth = 25;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.Visible = false;
            this.dataGridViewTextBoxColumn1.Width = 25;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn2.HeaderText = "Cell Number";
            this.dataGridViewTextBoxColumn2.MaxInputLength = 32;
            this.dataGridViewTextBoxColumn2.MinimumWidth = 140;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 140;
            // 
            // SMS_Interval_Label
            // 
            this.SMS_Interval_Label.AutoSize = true;
            this.SMS_Interval_Label.Location = new System.Drawing.Point(49, 170);
            this.SMS_Interval_Label.Name = "SMS_Interval_Label";
            this.SMS_Interval_Label.Size = new System.Drawing.Size(94, 14);
            this.SMS_Interval_Label.TabIndex = 30;
            this.SMS_Interval_Label.Text = "Time Interval (min)";
            // 
            // MailThroughServer
            // 
            this.MailThroughServer.AutoSize = true;
            this.MailThroughServer.BackColor = System.Drawing.Color.Transparent;
            this.MailThroughServer.Location = new System.Drawing.Point(196, 235);
            this.MailThroughServer.Name = "MailThroughServer";
            this.MailThroughServer.Size = new System.Drawing.Size(148, 18);
            this.MailThroughServer.TabIndex = 17;
            this.MailThroughServer.Text = "Send Mail through Server";
            this.MailThroughServer.UseVisualStyleBackColor = false;
            this.MailThroughServer.CheckedChanged += new System.EventHandler(this.MailThroughServer_CheckedChanged);
            // 
            // SMSThroughServer
            // 
            this.SMSThroughServer.AutoSize = true;
            this.SMSThroughServer.BackColor = System.Drawing.Color.Transparent;
            this.SMSThroughServer.Location = new System.Drawing.Point(440, 235);
            this.SMSThroughServer.Name = "SMSThroughServer";
            this.SMSThroughServer.Size = new System.Drawing.Size(152, 18);
            this.SMSThroughServer.TabIndex = 18;
            this.SMSThroughServer.Text = "Send SMS through Server";
            this.SMSThroughServer.UseVisualStyleBackColor = false;
            this.SMSThroughServer.Click += new System.EventHandler(this.SMSThroughServer_CheckedChanged);
            // 
            // Email_SMS_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
            this.ClientSize = new System.Drawing.Size(669, 254);
            this.Controls.Add(this.SMSThroughServer);
            this.Controls.Add(this.MailThroughServer);
            this.Controls.Add(this.SmsRecipientsBox);
            this.Controls.Add(this.EmailRecipientsBox);
            this.Controls.Add(this.senderGroupBox);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "Email_SMS_Form";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "E-mail - SMS";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Email_SMS_Form_FormClosed);
            this.authGroupBox.ResumeLayout(false);
            this.authGroupBox.PerformLayout();
            this.EmailRecipientsBox.ResumeLayout(false);
            this.EmailRecipientsBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EmailGridView)).EndInit();
            this.senderGroupBox.ResumeLayout(false);
            this.senderGroupBox.PerformLayout();
            this.SmsRecipientsBox.ResumeLayout(false);
            this.SmsRecipientsBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SmsGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}

/*
 * Shows the program's log in a tool window list and keeps it in a four-column Log_File database
 * table. AddToLog is the entry point: it waits on the static inUse flag, then runs AddToLogRun on
 * the window's thread through Invoke when the window exists, or else directly. The first run fills
 * the list with up to the 2500 newest stored records. Every run then trims the list and the stored
 * rows once the list holds over 2400 lines, sets a status line, and adds the message to both list
 * and table. Closing the window only hides it, so the same instance keeps logging.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Threading;


namespace MainExe
{
    public class LogView_Form : Form
    {
        private System.ComponentModel.IContainer components;
        private object LogLock_ = new object();
        private System.Windows.Forms.ListBox LogList;
        /// <summary>
        /// True until the first AddToLogRun, which then loads the stored records into the list
        /// once.
        /// </summary>
        bool FirstAdd = true;
        /// <summary>
        /// Shared by all instances: set while an AddToLog call runs, so calls from other threads
        /// wait in its loop.
        /// </summary>
        public static bool inUse;
        public int exTimeToDeleteLog;
        /// <summary>
        /// Localised strings indexed by LogStrInd values; null until setFormLanguage assigns it.
        /// </summary>
        public static ArrayList LogStr;

        protected override void Dispose(bool disposing)
        {
          if (disposing && (components != null))
          {
            components.Dispose();
          }
          base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.LogList = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // LogList
            // 
            this.LogList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LogList.FormattingEnabled = true;
            this.LogList.Location = new System.Drawing.Point(2, 3);
            this.LogList.Name = "LogList";
            this.LogList.Size = new System.Drawing.Size(494, 327);
            this.LogList.TabIndex = 0;
            // 
            // LogView_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
            this.ClientSize = new System.Drawing.Size(499, 333);
            this.Controls.Add(this.LogList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "LogView_Form";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LogViewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LogView_Form_FormClosing);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Positions of entries in LogStr; each name is cast to an int index, so the order must
        /// match the loaded "LogStr" strings.
        /// </summary>
        public enum LogStrInd
        {
            Title,
            InitDatabase,
            Database_Initialized,
            Video_Format_Initialized,
            Recordings_Initialized,
            Cards_Initialized,
            All_Forms_Initialized,
            Structures_Initialized,
            Cam_Thread_Started,
            Auth_Failed,
            Auth_Successful, 
            Client_Conn,
            Client_Disc,
            Sending_NameVer,
            Sending_MachineId,
            Sending_MachinePwd,
            Sending_Ver, 
            Sending_Pwd, 
            Sending_Name_User, 
            Sending_Email_User,
            Sending_Installer_Name,
            Sending_boxCode,
            Changing_Pwd_to,
            Sending_newPwd_to_Server,
            Using_proxy,
            Proxy_detected,
            Sending_SMS,
            Sending_SMS_Failed,
            Sending_SMS_Successful,
            Sending_Email_Throught_Server,
            Sending_Email_Throught_Server_Failed,
            Sending_Email_Throught_Server_Successful,
            Connecting_to_Router,
            Connecting_to_Server,
            Too_Email,
            Too_SMS,
            Logged_In,
            Try_to_LogIn,
            Sending_Email,
            Sending_Email_Successful,
            Sending_Email_Failed,
            Start_Rec,
            Start_Rec_FTP,
            Show_Cam,
            Play_Audio_Alarm_Cam,
            Move_Cam,
            System_Closing,
            Cam_Thread_Stopping,
            System_Starting,
            Registration_Successful,
            Switch_On,
            Switch_Off,
        }
        /// <summary>
        /// InitDBLog runs in the constructor, so Log_File exists before any AddToLog call reads or
        /// writes it.
        /// </summary>
        public LogView_Form()
        {
            InitializeComponent();
            InitTextFile();
            InitDBLog();

            Main_Parent.setFormStyle(this);
        }
        public void InitDBLog()
        {
            // If CheckTable throws, Log_File is taken as missing and created with four text
            // columns: date, time, user and text.
            try
            {
                DataBase.CheckTable("Log_File", true);
            }
            catch
            {
                string[] ColName = { "[date]", "[time]", "[user]", "[text]" };
                string[] ColTypes = { "text", "text", "text", "text" };
                DataBase.CreateTable("Log_File", ColName, ColTypes, true);
            }
        }
        public void setFormLanguage()
        {
            if (Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage))
                this.RightToLeft = RightToLeft.Yes;
            else this.RightToLeft = RightToLeft.No;
            // Reloads the strings for the current language and sets the window title from the
            // Title entry at index 0.
            LogStr = Language.loadFormStrings("LogStr", Main_Parent.Main_Language.CurrentLanguage);
            Text = LogStr[(int)LogStrInd.Title].ToString();
        }

        public void InitTextFile()
        {
        }
        public void CloseTextFile()
        {
        }
        public void InsertIntoDB(string date, string time, string user, string text)
        {
            // The four values go in as one ArrayList inside a one-element array, in the column
            // order that InitDBLog creates.
            ArrayList[] Record = new ArrayList[1] {
                  new ArrayList { date, time, user, text }};
            DataBase.AddRecord("Log_File", Record, true);
        }
        public void InsertInListBox(string InText)
        {
            // Writes to the list of the form held in Sent_Main.S_LogViewer.
            Sent_Main.S_LogViewer.LogList.Items.Add(InText);
        }

        delegate void AddToLogCallBack(string text);

        public void AddToLogRun(string Msg)
        {
            try
            {
                string Line = "";
                if (FirstAdd)
                {
                    FirstAdd = false;
                    // add 2500 record to gui list
                    ArrayList[] rec = DataBase.GetAllRecords("Log_File", "Order by date,time", true);
                    int NumRecToDisplay = rec[0].Count;
                    if (NumRecToDisplay > 2500) NumRecToDisplay = 2500;
                    for (int i = rec[0].Count - NumRecToDisplay; i < rec[0].Count; i++)
                    {
                        Line = rec[0][i] + " " + rec[1][i] + " > (" + rec[2][i] + ") " + rec[3][i];
                        InsertInListBox(Line);
                    }
                    // Selecting the last item scrolls to it and makes LogList.Text the newest
                    // line, which the repeat check below relies on.
                    Sent_Main.S_LogViewer.LogList.SelectedIndex = Sent_Main.S_LogViewer.LogList.Items.Count - 1;
                }

                // While the list is above 2400 lines, this runs on every add. The list is cut to
                // 2500 lines, and stored rows dated before the first listed line, or on its date
                // at or before its time, are deleted.
                if (Sent_Main.S_LogViewer.LogList.Items.Count > 2400)
                {
                    while (Sent_Main.S_LogViewer.LogList.Items.Count > 2500)
                        Sent_Main.S_LogViewer.LogList.Items.RemoveAt(0);
                    exTimeToDeleteLog = Environment.TickCount; // the last completed delete
                    // The first listed line starts with a 10-character date, a space and an
                    // 8-character time. A shorter line throws and lands in the catch below. The
                    // date goes through the same SubstChars call used when storing, so it compares
                    // against the stored form.
                    string DateToDel = Sent_Main.S_LogViewer.LogList.Items[0].ToString().Substring(0, 10);
                    string TimeToDel = Sent_Main.S_LogViewer.LogList.Items[0].ToString().Substring(11, 8);
                    DateToDel = Services.SubstChars(DateToDel, '-', '/');
                    DataBase.delAllEntriesWhere("Log_File",
                        "date<'" + DateToDel.Replace("'", "''") + "' OR (date='" + DateToDel.Replace("'", "''") +
                        "' AND time<='" + TimeToDel.Replace("'", "''") + "')", true);
                }
                // The status line uses DateTime.Now's default string form, cut to its first 100
                // characters.
                Line = DateTime.Now + " > " + Msg;
                if (Main_Parent.Interface_Sent != null)
                    Main_Parent.Interface_Sent.setInstantStatusSTR = Line.Substring(0,Math.Min(Line.Length,100));

                DateTime WhenExactly = DateTime.Now;
                string sDate = "";
                string sTime ="";
                Services.DateTimeToString(WhenExactly, ref sDate, ref sTime);
                sDate = Services.SubstChars(sDate, '-', '/');
                // The list line and the stored row share sDate and sTime, so both show the same
                // moment.
                Line = sDate + " " + sTime + " > (" + Main_Parent.LoggedUser + ") " + Msg;
                // ListBox.Text is the selected item, which is always the newest line here, so a
                // message repeated straight after itself (the line ends with it) is neither listed
                // nor stored. The status line above is still updated.
                if (!Sent_Main.S_LogViewer.LogList.Text.EndsWith(") " + Msg))
                {
                    InsertInListBox(Line);
                    Sent_Main.S_LogViewer.LogList.SelectedIndex = Sent_Main.S_LogViewer.LogList.Items.Count - 1;
                    InsertIntoDB(sDate, sTime, Main_Parent.LoggedUser, Msg);
                }
            }
            catch (Exception exc) { Main_Parent.MyConsoleWriteLine("Log Viewer Exc:" +exc.Message); }
        }
        public void AddToLog(string Msg)
        {
            // inUse is static, so callers on any instance wait in 50 ms steps while another call
            // is running; the window's own thread does not, as that call may be waiting in Invoke for it.
            while (inUse && (this.LogList.InvokeRequired || !this.IsHandleCreated))
            {
                Thread.Sleep(50);
            }
            inUse = true;
            // Without a window there is nothing to invoke on (never shown yet, or closed: under
            // Mono the dialog's window is gone once ShowDialog returns), so the list is filled here.
            if (this.LogList.InvokeRequired && this.IsHandleCreated)
            {
                AddToLogCallBack d = new AddToLogCallBack(AddToLogRun);
                // Invoke blocks until AddToLogRun finishes on the window's thread, so inUse stays
                // set for the whole run.
                this.Invoke(d, new object[] { Msg });
            }
            else
            {
                AddToLogRun(Msg);
            }

            inUse = false;
        }

        public void close()
        {
        }
        /// <summary>
        /// Closing is cancelled and the window is hidden, so the form and its list survive for
        /// later AddToLog calls and can be shown again.
        /// </summary>
        void LogView_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            Main_Parent.Interface_Sent.AskUpdateDisplayFlag = true;
            this.Hide();
        }
    }
}

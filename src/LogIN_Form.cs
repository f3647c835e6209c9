/*
 * Shows a login dialog that checks the entered user name and password against the stored users and
 * keeps a background thread that logs the user out after a timed period. Both entries are
 * uppercased, and the stored password for that user must equal the password entry exactly. On a
 * match, the form records the user on Main_Parent, updates the menu privileges, writes a log line,
 * restarts the logout thread and hides itself. The thread's run and exit flags are static, so
 * every instance of the form shares one logout thread.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace MainExe
{
	public class LogIN_Form : Form
	{
	  	private enum StringIndices
		{
			Title,	LogIN, UserName, Password, LogIN_Submit, InvalidLogin
		};

		// thread vars
		private int AliveTimeID;
		/// <summary>
		/// Set by LogIN_Thread_Stop to end the tick loop; volatile so the worker thread sees the
		/// change without caching it.
		/// </summary>
		private static volatile bool LogIN_Thread_Exit = false;
		/// <summary>
		/// Set by the worker itself when it starts and when it ends, and polled by Stop while it
		/// waits.
		/// </summary>
		private static volatile bool LogIN_Thread_Alive = false;
		private static Thread LogIN_Thread;
		/// <summary>
		/// Used only until resetLogTimer replaces it with the user's expiry time.
		/// </summary>
		private static int LogIN_Thread_PERIOD = 10000; // 10 seconds

		/// <summary>
		/// Elapsed time is CurrTime minus LastTime; resetLogTimer moves LastTime to restart the
		/// count.
		/// </summary>
		private int CurrTime = Environment.TickCount;	    // get inicial time
		private int LastTime = Environment.TickCount;	    // get inicial time		

		//
		private System.Collections.ArrayList Strings;

		//
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox User_Box;
		private System.Windows.Forms.GroupBox PWD_Box;
		private System.Windows.Forms.Button LogIn_Button;
		public System.Windows.Forms.TextBox User_Text;
		public System.Windows.Forms.TextBox PWD_Text;
		private Button CallKeyb_Button;

	  	// Constructor /////////////////////////////////////////////////////
	  	public LogIN_Form()
		{
			InitializeComponent();

			// language is loaded after main component inicialisation
			setFormLanguage();

			// robotic / normal interface is set 
			Main_Parent.setFormStyle(this);
		}

		public void setFormLanguage()
		{
			if ( Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage) )
				this.RightToLeft = RightToLeft.Yes;
			else
				this.RightToLeft = RightToLeft.No;

			// The loaded strings are read by StringIndices position, so the enum order must match
			// the order of the form's strings.
			Strings = Language.loadFormStrings(this.Name, Main_Parent.Main_Language.CurrentLanguage );
			this.Text 	= Strings[(int)StringIndices.Title].ToString();
			this.User_Box.Text 	= Strings[(int)StringIndices.UserName].ToString();
			this.PWD_Box.Text		= Strings[(int)StringIndices.Password].ToString();
			this.LogIn_Button.Text = Strings[(int)StringIndices.LogIN_Submit].ToString();
		
			// Clearing here means a language change also wipes any partly typed credentials.
			this.User_Text.Text = "";
			this.PWD_Text.Text = "";
		}

		// Button behaviours *******************************************************	
		public void LogIn_Button_Click(object sender, System.EventArgs e)
		{
		  	// OPEN TIME FIX
			if ( Main_Parent.Interface_Sent==null ) return;

		  	// verify user name and match pass word
	  		User_Text.Text = User_Text.Text.ToUpper();
  	  		PWD_Text.Text = PWD_Text.Text.ToUpper();
			// Both entries were uppercased just above, so a match needs a stored password equal to
			// the uppercased entry.
			if ( Sent_Main.S_Settings_Users.GetUserPassword(User_Text.Text)==PWD_Text.Text )
			{
				Main_Parent.LoggedUser = User_Text.Text;
				Main_Parent.LoggedPWD = PWD_Text.Text;

			  	// set menu correspondingly to this user
			  	Main_Parent.Interface_Sent.setMenuPrivileges();

			  	// now form can be closed
				User_Text.Text = "";
				PWD_Text.Text = "";

			  	// log admin / user logged
				Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Logged_In]+Main_Parent.LoggedUser);
				
			  	// restart LOG in
				resetLogTimer();
				// Stop runs before Start, because Start returns at once while the alive flag is
				// still set.
				LogIN_Thread_Stop();
				LogIN_Thread_Start();

			   	// hide is much faster then close
				Hide();

				return;
			}

		  	// login fail
			Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Try_to_LogIn]+User_Text.Text);
			MessageBox.Show(this,
								Strings[(int)StringIndices.InvalidLogin].ToString(),"",
								MessageBoxButtons.OK,
								MessageBoxIcon.Information,
								MessageBoxDefaultButton.Button1,
								Main_Parent.Main_Language.MyMsgBoxOptions()
								);
		}

		/// <summary>
		/// Uppercasing on leave shows the user the same text that will be compared.
		/// </summary>
		private void User_Text_Leave(object sender, System.EventArgs e)
		{
		  	User_Text.Text = User_Text.Text.ToUpper();
		}

		private void PWD_Text_Leave(object sender, System.EventArgs e)
		{
		  	PWD_Text.Text = PWD_Text.Text.ToUpper();
		}

	  	public void SetFocusOnUser()
		{
		  	// call keyboard text
			CallKeyb_Button.Text = Main_Parent.Interface_Sent.ContMenu_Keyboard.Text;

		  	// set focus
			User_Text.Focus();
		}

		private void User_Text_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			  	PWD_Text.Focus();
		}

		private void PWD_Text_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter in the password box submits the form; the click handler does not read its null
			// arguments.
			if (e.KeyCode == Keys.Return)
				LogIn_Button_Click(null,null);
		}

		private void LogIN_Form_Shown(object sender, System.EventArgs e)
		{
		  	// set focus
			User_Text.Focus();
		}

		//------------------------------------------------------------------
		// ### auto log out thread 
		//------------------------------------------------------------------
		public void LogIN_Thread_Start()
		{
			// Keeps a second thread from starting while one is still running.
			if ( LogIN_Thread_Alive ) return;

			LogIN_Thread = new Thread( new ThreadStart(this.LogIN_Thread_Tick) );
			LogIN_Thread.Name = "LogIN_Thread";
			LogIN_Thread.Priority = ThreadPriority.BelowNormal;
			LogIN_Thread.Start();
			AliveTimeID = Sent_Main.registerToListThread();
		}

		public void LogIN_Thread_Stop()
		{
		  	if ( LogIN_Thread == null ) return;
			if ( !LogIN_Thread_Alive ) return; 						

		  	// thread run until this is set false
			LogIN_Thread_Exit = true;

			// stop inicialisation
			Sent_Main.removeFromListThread(AliveTimeID);

		  	// wait until Thread not finish or 2 sec waiting
		  	int i = 0;
			// Polls every 100 ms; when i reaches 20 (about 2 s), the thread is aborted and the
			// flag is cleared.
			while ( LogIN_Thread_Alive && i <= 20 )
			{
				// stop
				if ( !LogIN_Thread.IsAlive ) LogIN_Thread_Alive = false;

				// wait for a bit
				i++;
				Thread.Sleep(100);
	
			  	// abort thread
				if ( i >= 20 )
				{
					LogIN_Thread.Abort();
					LogIN_Thread_Alive = false;
				}
			}	
		}

		public void LogIN_Thread_Tick()
		{
			// Clears any earlier exit request so a restarted thread keeps looping.
			LogIN_Thread_Exit = false;	// to know from main program
			LogIN_Thread_Alive = true; // for start / end thread

			while(!LogIN_Thread_Exit)
			{
				// wait LogIN_Thread_PERIOD
				CurrTime = Environment.TickCount;
				// Sleeps 500 ms per pass, so a stop request is seen within about half a second; a
				// 10000 ms period takes about 20 passes. The int subtraction stays correct when
				// TickCount wraps, because C# arithmetic is unchecked by default.
				while ( ((CurrTime - LastTime) < LogIN_Thread_PERIOD) && !LogIN_Thread_Exit  )
				{
					Sent_Main.updateListThread(AliveTimeID);
					CurrTime = Environment.TickCount;
					System.Threading.Thread.Sleep(500);
				}
				// After each period, if no exit was requested and VersionLimit exceeds 25, the
				// logged user and password are cleared; the loop then starts the next period.
				LastTime = Environment.TickCount;
				
				// continue
				if ( !LogIN_Thread_Exit && Main_Parent.VersionLimit > 25 ) 
				{
				  	// logout
					Main_Parent.LoggedUser = "";
					Main_Parent.LoggedPWD = "";
				}
			}
			LogIN_Thread_Alive = false;
		}

		public void resetLogTimer()
		{
			// Converts the user's expiry minutes to milliseconds, so 5 gives 300000. The period is
			// static, so the restarted thread uses it.
			LogIN_Thread_PERIOD=60000 * Sent_Main.S_Settings_Users.GetUserPasswordMinExpire(Main_Parent.LoggedUser);
			
			LastTime = Environment.TickCount;
		}

		// call keyboard
		private void CallKeyb_Button_Click(object sender, EventArgs e)
		{
		  	Main_Parent.Interface_Sent.LaunchKeyBoard();
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container only on explicit disposal, not from the finalizer.
			if (disposing && (components != null))
			  	components.Dispose();

			base.Dispose(disposing);
		}

		//-----------------------------------------------
		private void InitializeComponent()
		{
		  	this.User_Box = new System.Windows.Forms.GroupBox();
		  	this.User_Text = new System.Windows.Forms.TextBox();
		  	this.PWD_Box = new System.Windows.Forms.GroupBox();
		  	this.PWD_Text = new System.Windows.Forms.TextBox();
		  	this.LogIn_Button = new System.Windows.Forms.Button();
	        this.CallKeyb_Button = new System.Windows.Forms.Button();
		  	this.User_Box.SuspendLayout();
		  	this.PWD_Box.SuspendLayout();
		  	this.SuspendLayout();
      
		  	// 
		  	// User_Box
		  	// 
		  	this.User_Box.BackColor = System.Drawing.Color.Transparent;
		  	this.User_Box.Controls.Add(this.User_Text);
		  	this.User_Box.Location = new System.Drawing.Point(1, 4);
		  	this.User_Box.Name = "User_Box";
		  	this.User_Box.Size = new System.Drawing.Size(259, 48);
		  	this.User_Box.TabIndex = 0;
		  	this.User_Box.TabStop = false;
		  	this.User_Box.Text = "User Name";
		  	// 
		  	// User_Text
		  	// 
		  	this.User_Text.Location = new System.Drawing.Point(7, 18);
		  	this.User_Text.Name = "User_Text";
		  	this.User_Text.Size = new System.Drawing.Size(245, 20);
		  	this.User_Text.TabIndex = 0;
		  	this.User_Text.Leave += new System.EventHandler(this.User_Text_Leave);
		  	this.User_Text.KeyDown += new System.Windows.Forms.KeyEventHandler(this.User_Text_KeyDown);
		  	// 
		  	// PWD_Box
		  	// 
		  	this.PWD_Box.BackColor = System.Drawing.Color.Transparent;
		  	this.PWD_Box.Controls.Add(this.PWD_Text);
		  	this.PWD_Box.Location = new System.Drawing.Point(1, 58);
		  	this.PWD_Box.Name = "PWD_Box";
		  	this.PWD_Box.Size = new System.Drawing.Size(259, 48);
		  	this.PWD_Box.TabIndex = 1;
		  	this.PWD_Box.TabStop = false;
		  	this.PWD_Box.Text = "Password";
		  	// 
		  	// PWD_Text
		  	// 
		  	this.PWD_Text.Location = new System.Drawing.Point(9, 18);
		  	this.PWD_Text.Name = "PWD_Text";
		  	this.PWD_Text.PasswordChar = '*';
		  	this.PWD_Text.Size = new System.Drawing.Size(245, 20);
		  	this.PWD_Text.TabIndex = 1;
		  	this.PWD_Text.Leave += new System.EventHandler(this.PWD_Text_Leave);
		  	this.PWD_Text.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PWD_Text_KeyDown);
		  	// 
		  	// LogIn_Button
		  	// 
		  	this.LogIn_Button.Location = new System.Drawing.Point(156, 112);
		  	this.LogIn_Button.Name = "LogIn_Button";
		  	this.LogIn_Button.Size = new System.Drawing.Size(104, 21);
		  	this.LogIn_Button.TabIndex = 2;
		  	this.LogIn_Button.Text = "Log In";
		  	this.LogIn_Button.UseVisualStyleBackColor = true;
		  	this.LogIn_Button.Click += new System.EventHandler(this.LogIn_Button_Click);
		  	// 
		  	// CallKeyb_Button
		  	// 
		  	this.CallKeyb_Button.Location = new System.Drawing.Point(1, 113);
		  	this.CallKeyb_Button.Name = "CallKeyb_Button";
		  	this.CallKeyb_Button.Size = new System.Drawing.Size(104, 21);
		  	this.CallKeyb_Button.TabIndex = 3;
		  	this.CallKeyb_Button.Text = "Keyboard";
		  	this.CallKeyb_Button.UseVisualStyleBackColor = true;
		  	this.CallKeyb_Button.Click += new System.EventHandler(this.CallKeyb_Button_Click);
		  	// 
		  	// LogIN_Form
		  	// 
		  	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		  	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		  	this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
		  	this.ClientSize = new System.Drawing.Size(263, 138);
		  	this.Controls.Add(this.CallKeyb_Button);
		  	this.Controls.Add(this.LogIn_Button);
		  	this.Controls.Add(this.PWD_Box);
		  	this.Controls.Add(this.User_Box);
		  	this.DoubleBuffered = true;
		  	this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		  	this.Name = "LogIN_Form";
		  	this.ShowInTaskbar = false;
		  	this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		  	this.Text = "User Log In";
        	this.TopMost = true;
			this.Shown += new System.EventHandler(this.LogIN_Form_Shown);
		  	this.User_Box.ResumeLayout(false);
		  	this.User_Box.PerformLayout();
		  	this.PWD_Box.ResumeLayout(false);
		  	this.PWD_Box.PerformLayout();
		  	this.ResumeLayout(false);
		}
	}
}

/*
 * Menu, mouse and resize handlers of the main form. The DisplayMode, Settings, Tools and Help menu
 * clicks and a click on the camera picture all run CheckLogIn. From the box code, registration and
 * online state, it runs the auto-login handler, opens the login dialog, or clears the logged user.
 * Handlers that open a modal dialog set Main_Parent.ShowDialogON around ShowDialog, so CheckLogIn
 * returns at once while that dialog is open, and then reset the login timer, as mouse moves also
 * do. Static methods keep a thread-slot table under ThreadListLock, and settings export and import
 * copy the database file.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace MainExe {
	public partial class Sent_Main : Form {

		private void SubMenu_Help_Click(object sender, EventArgs e) {
			// The manual path is built with backslashes and then converted to the platform
			// separator, so the same string works on Unix and Windows.
			String filePath = Path.Combine(Application.StartupPath, "Resources\\Languages\\" + Main_Parent.Main_Language.CurrentLanguage + "\\Manual.pdf").Replace('\\', Path.DirectorySeparatorChar);
			try {
				Main_Parent.MyConsoleWriteLine(filePath);
				// Mono 6 opens no document through the desktop's handler: the file goes to xdg-open.
				if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", "\"" + filePath + "\"");
				else Process.Start(filePath);
			} catch(Win32Exception w32ex) {
				int errorCode = w32ex.NativeErrorCode;
				// Native error code 2 is the Win32 file-not-found code; only then, and only if the
				// current language is not English, the English manual is tried instead.
				if ((errorCode == 2) && (Main_Parent.Main_Language.CurrentLanguage != Language.Languages.English)) {
					try {
						Process.Start(Path.Combine(Application.StartupPath, "Resources\\Languages\\" + Language.Languages.English + "\\Manual.pdf").Replace('\\', Path.DirectorySeparatorChar));
					} catch(Win32Exception w32ex2) {
						errorCode = w32ex2.NativeErrorCode;
					} catch(Exception ex2) {
						Main_Parent.MyConsoleWriteLine("Exception 2! " + ex2.Message);
					}
				}
			} catch(Exception ex) {
				Main_Parent.MyConsoleWriteLine("Exception! " + ex.Message);
			}
		}

		private void Menu_DisplayMode_Click(object sender, EventArgs e) {
			CheckLogIn();
		}

		private void Menu_Settings_Click(object sender, EventArgs e) {
			CheckLogIn();
		}

		private void Menu_Tools_Click(object sender, EventArgs e) {
			CheckLogIn();
		}

		private void Menu_Help_Click(object sender, EventArgs e) {
			CheckLogIn();
		}

		private void camPicture_Click(object sender, EventArgs e) {
			CheckLogIn();
		}

		public void CheckLogIn() {
			// Returns at once while a modal dialog is open, so a click reaching the form behind it
			// does not start a login.
			if (Main_Parent.ShowDialogON) return;
			Boolean isRegistered = Main_Parent.isSoftwareRegistered();
			// For box codes starting with "0", the date check runs once per form instance, and a
			// registered copy that is offline counts as unregistered.
			if (DataBase.getBoxCode().StartsWith("0")) {
				if (!showedDaysElapsed) {
					showedDaysElapsed = true;
					Main_Parent.CheckDate();
				}
				// The server-needed dialog is shown only once, but the login fields and logged
				// credentials are cleared on every offline call before menu privileges are
				// recomputed.
				if (isRegistered && !Communication.isOnLine) {
					isRegistered = false;
					if (!showedServerNeeded) {
						showedServerNeeded = true;
						Main_Parent.ShowDialogON = true;
						S_BuyForm.label_line_0.Text = Main_Parent.Main_Language.Messages.neededServer;
						S_BuyForm.label_line_1.Text = Main_Parent.Main_Language.Messages.buyOnSite;
						S_BuyForm.Text = Main_Parent.Interface_Sent.Text;
						S_BuyForm.ShowDialog();
						Main_Parent.ShowDialogON = false;
						S_LogIN.resetLogTimer();
					}
					S_LogIN.User_Text.Text = "";
					S_LogIN.PWD_Text.Text = "";
					Main_Parent.LoggedUser = "";
					Main_Parent.LoggedPWD = "";
					setMenuPrivileges();
				}
			}
			// With VersionLimit at most 25 the auto-login handler runs, but for a "0" box code
			// only when registered and online; otherwise the login dialog opens only when nobody
			// is logged in, e.g. VersionLimit 30, box code "1" and LoggedUser "" opens it.
			if (Main_Parent.VersionLimit <= 25) {
				if (DataBase.getBoxCode().StartsWith("0")) {
					if (isRegistered && Communication.isOnLine) VisoAutoLoginHandler();
					else return;
				} else VisoAutoLoginHandler();
			} else {
				if (DataBase.getBoxCode().StartsWith("0")) {
					if (isRegistered && Communication.isOnLine && Main_Parent.LoggedUser == "") ContMenu_LogIn_Click(null, null);
				} else {
					if (Main_Parent.LoggedUser == "") ContMenu_LogIn_Click(null, null);
				}
			}
		}

		private void camPicture_MouseMove(object sender, MouseEventArgs e) {
			S_LogIN.resetLogTimer();
		}

		private void backPicture_MouseMove(object sender, MouseEventArgs e) {
			S_LogIN.resetLogTimer();
		}

		private void Sent_Main_MouseMove(object sender, MouseEventArgs e) {
			S_LogIN.resetLogTimer();
		}

		private void ContMenu_Smart_Key_Click(object sender, EventArgs e) {
			Main_Parent.ShowDialogON = true;
			S_SmartKeyboard.ShowDialog();
			// The camera combo is refilled after the keyboard dialog closes.
			S_SmartKeyboard.initCameraCombo();
			Main_Parent.ShowDialogON = false;
			S_LogIN.resetLogTimer();
		}

		private void ReposPerformanceBar() {
			if (Main_Parent.SystemStopping) return;
			if (Main_Parent.Interface_Sent != null) {
				// The bar takes a tenth of the form width and sits 8 pixels from the right edge,
				// e.g. width 800 gives bar width 80 and Left 712.
				Main_Parent.Interface_Sent.PerformanceBar.Width = Main_Parent.Interface_Sent.Width / 10;
				Main_Parent.Interface_Sent.PerformanceBar.Visible = false;
				Main_Parent.Interface_Sent.PerformanceBar.Left = Main_Parent.Interface_Sent.Width - Main_Parent.Interface_Sent.PerformanceBar.Width - 8;
			}
		}

		private void Sent_Main_ResizeBegin(object sender, EventArgs e) {
			ReposPerformanceBar();
		}

		private void Sent_Main_Resize(object sender, EventArgs e) {
			ReposPerformanceBar();
		}

		private void ContMenu_DVP_Click(object sender, EventArgs e) {
			SubMenu_DVP_Click(null, null);
		}

		private void SubMenu_DomePTZ_Click(object sender, EventArgs e) {
			Main_Parent.ShowDialogON = true;
			S_Controller.ShowDialog();
			Main_Parent.ShowDialogON = false;
			S_LogIN.resetLogTimer();
		}

		private void trackToolStripMenuItem_Click(object sender, EventArgs e) {

			Main_Parent.ShowDialogON = true;
			S_DetectionTrk.ShowDialog();
			Main_Parent.ShowDialogON = false;
			S_LogIN.resetLogTimer();
		}											  

		public static void updateListThread(int idThread) {
			lock(ThreadListLock) {
				// Stamps the slot with the current tick count; callers must pass an index returned
				// by registerToListThread.
				threadTime[idThread] = Environment.TickCount;
			}
		}

		public static int registerToListThread() {
			lock(ThreadListLock) {
				// Takes the first slot whose threadID is 0, and setting i to Length ends the scan;
				// if no slot is 0, freeIndex stays 0 and slot 0 is taken.
				int freeIndex = 0;
				for(int i = 0;i < threadID.Length;i++)
					if(threadID[i] == 0) {
						freeIndex = i;
						i = threadID.Length;
					}
				threadID[freeIndex] = 1;
				// The lock is reentrant, so calling updateListThread while holding it does not
				// block.
				updateListThread(freeIndex);
				return freeIndex;
			}
		}

		public static void removeFromListThread(int idThread) {
			lock(ThreadListLock) {
				// Zeroing both arrays frees the slot for the next registerToListThread.
				threadID[idThread] = 0;
				threadTime[idThread] = 0;
			}
		}

		private void exportSettingsToolStripMenuItem_Click(object sender, EventArgs e) {
			SaveFileDialog saveDlg = new SaveFileDialog();
			saveDlg.Filter = "Settings files|*";
			saveDlg.Title = "Save Settings";
			if(saveDlg.ShowDialog() == DialogResult.Cancel) return;
			try {
				// Overwrites an existing file at the chosen path.
				File.Copy(DataBase.DB_PATH, saveDlg.FileName, true);
			} catch(Exception ex) {
				MessageBox.Show("Error saving file", "File Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void importSettingsToolStripMenuItem_Click(object sender, EventArgs e) {
			OpenFileDialog openDlg = new OpenFileDialog();
			openDlg.Filter = "Settings files|*";
			openDlg.Title = "Load Settings";
			if(openDlg.ShowDialog() == DialogResult.Cancel) return;
			try {
				// The database is closed before its file is overwritten and reopened afterwards,
				// then exitApplication(false) and start(false) run.
				DataBase.DeInitDB();
				File.Copy(openDlg.FileName, DataBase.DB_PATH, true);
				DataBase.InitDB();
				Main_Parent.exitApplication(false);
				start(false);
			} catch(Exception ex) {
				// the database in use is opened again when the copy fails
				DataBase.InitDB();
				MessageBox.Show("Error copying file", "File Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void SubMenu_ClientList_Click(object sender, EventArgs e) {
			Main_Parent.ShowDialogON = true;
			S_Client_List.ShowDialog();
			Main_Parent.ShowDialogON = false;
			S_LogIN.resetLogTimer();
		}

		private void Sent_Main_Paint(object sender, PaintEventArgs e) {

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			// Managed components are disposed only when disposing is true.
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

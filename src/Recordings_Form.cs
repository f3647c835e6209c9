/*
 * Lets the user edit the recording folder list, the disk-space options and the FTP settings, all
 * stored in the database table "Recording_Folders". The constructor builds the controls, applies
 * the localized texts and then loads the stored values. While loading, it rebuilds Recorder's
 * folder list and fills Main_Parent.ftpSettings. The Leave and CheckedChanged handlers write
 * changes back at once, and closing the form saves the options and FTP fields and stops FTP.
 * Stored values are fixed-width strings: the getX helpers slice them by position, and the save
 * methods build them in the same field order.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// Summary description for Recordings_Form.
	/// </summary>
	public class Recordings_Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// Localized texts indexed by StringIndices, filled by setFormLanguage; TestFTP_Click also
		/// reads it, so setFormLanguage must have run before the test button is used.
		/// </summary>
		private System.Collections.ArrayList Strings;

		/// <summary>
		/// These three flags are set from the radio buttons and checkbox in LoadDataStructures and
		/// again in the CheckedChanged handlers.
		/// </summary>
		public bool  autoDelFlag = false;
		public bool  suspRecFlag = false;
		public bool  autoDelAfterFlag = false;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox dskSpaceGroup;
		private System.Windows.Forms.RadioButton SuspRecRadio;
		private System.Windows.Forms.RadioButton autoDelRadio;
		private System.Windows.Forms.TextBox Hours;
		private System.Windows.Forms.Label hoursLabel;
		private System.Windows.Forms.TextBox FTPFolder;
		private System.Windows.Forms.TextBox FTPAddress;
		private System.Windows.Forms.Label directoryLabel;
		private System.Windows.Forms.Label FTPAddressLabel;
		private System.Windows.Forms.GroupBox groupFTP;
		private System.Windows.Forms.DataGridView RecordingFolderGrid;
		private System.Windows.Forms.Button DeleteFolder;
		private System.Windows.Forms.TextBox Password;
		private System.Windows.Forms.TextBox Username;
		private System.Windows.Forms.Label passwordLabel;
		private System.Windows.Forms.Label UserNameLabel;
		private System.Windows.Forms.FolderBrowserDialog recordingFolderDialog;
		private System.Windows.Forms.Button AddFolder;
		private System.Windows.Forms.Button TestFTP;
		private System.Windows.Forms.CheckBox FTPServiceEnable;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		private System.Windows.Forms.CheckBox autoDelAfter;

        /// <summary>
        /// Hours value taken from RecOptions on load; Hours_Leave replaces text that isn't a
        /// number, or a negative value, with 1.
        /// </summary>
        public int Hours_To_Rec = 1;

		/// <summary>
		/// Value that SaveRecFolder writes back into a cell whose folder does not exist;
		/// AddFolder_Click resets it to "".
		/// </summary>
		private string ExValue = "";

		/// <summary>
		/// Positions in the list returned by Language.loadFormStrings for this form, so the order
		/// must match that list.
		/// </summary>
		enum StringIndices
		{
            RecordingForm           = 0,
            RecordingFolderGrid     = 1,
		    Delete                  = 2,
            DiskSpaceForRecordings  = 3,
            AutomaticDeleting       = 4,
            RecordingSuspension		= 5,
            AutoDeletingAfter       = 6,
            Hours                   = 7,
            FTPService              = 8,
            FTPAddress              = 9,
            Directory               = 10,
            Username                = 11,
            Password                = 12,
            AddFolder               = 13,
            Test                    = 14,
            TestPassed              = 15,
            TestFailed              = 16
        }

		public Recordings_Form()
		{
            // The "recordings" folder under the startup path is preferred, and the startup path
            // itself is used when it is missing.
            Recorder.DEFAULT_FOLDER = Path.Combine(Application.StartupPath, "recordings");
            if (!Directory.Exists(Recorder.DEFAULT_FOLDER))
            {
                Recorder.DEFAULT_FOLDER = Application.StartupPath;
            }
            //
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Order matters: the controls must exist before their texts are set, and before
			// InitData fills them.
			setFormLanguage();
			InitData();
			Main_Parent.setFormStyle(this);
		}

		public void setFormLanguage()
		{
			Strings = Language.loadFormStrings(this.Name,Main_Parent.Main_Language.CurrentLanguage);
			
			this.Text               			             = Strings[(int) StringIndices.RecordingForm].ToString().Trim();
			// Column 1 holds the folder path; column 0 is a hidden ID column.
			RecordingFolderGrid.Columns[1].HeaderText = Strings[(int) StringIndices.RecordingFolderGrid].ToString().Trim();			
			DeleteFolder.Text       					     = Strings[(int) StringIndices.Delete].ToString().Trim();
			AddFolder.Text       					             = Strings[(int) StringIndices.AddFolder].ToString().Trim();			
			dskSpaceGroup.Text      					     = Strings[(int) StringIndices.DiskSpaceForRecordings].ToString().Trim();
			autoDelAfter.Text           					     = Strings[(int) StringIndices.AutoDeletingAfter].ToString().Trim();
			autoDelRadio.Text      					             = Strings[(int) StringIndices.AutomaticDeleting].ToString().Trim();			
			SuspRecRadio.Text      				             = Strings[(int) StringIndices.RecordingSuspension].ToString().Trim();
			hoursLabel.Text         					     = Strings[(int) StringIndices.Hours].ToString().Trim();	
					
			FTPServiceEnable.Text      					     = Strings[(int) StringIndices.FTPService].ToString().Trim();
			FTPAddressLabel.Text    					     = Strings[(int) StringIndices.FTPAddress].ToString().Trim();
			directoryLabel.Text     					     = Strings[(int) StringIndices.Directory].ToString().Trim();
			UserNameLabel.Text      					     = Strings[(int) StringIndices.Username].ToString().Trim();
			passwordLabel.Text      					     = Strings[(int) StringIndices.Password].ToString().Trim();	
		}
	
		public void InitData()
		{			
			LoadDataStructures();
		}

		public void LoadDataStructures()
		{
			string strTmp         = "0";
            string[] tableColumns, tableColumnsType;

			// Any exception while reading MaxFolders is handled by creating the table with two
			// text columns and taking "000_0", which means zero folders.
			try
			{
				strTmp = DataBase.getParameter("Recording_Folders","MaxFolders");
			}
			catch
			{
				tableColumns=new string[2];
				tableColumnsType=new string[2];
            
				tableColumns[0]="[name]";
				tableColumns[1]="[value]";            

				tableColumnsType[0]="text";
				tableColumnsType[1]="text";

				DataBase.CreateTable("Recording_Folders",tableColumns,tableColumnsType,false);
				strTmp = "000_0";
			}			

			// The count comes from the first three characters, e.g. "003_0" gives 3. The grid gets
			// one extra empty row, which AddFolder_Click fills.
			int n = getNumRecFolder(strTmp);
			int j = 0;
			RecordingFolderGrid.RowCount = n + 1;
			// Recorder's list is cleared and rebuilt from the database. j counts only the folders
			// that are accepted and shown in the grid.
			Recorder.recordingFolders_.Clear();
			for (int i=0; i<n; i++)
			{
				// A record shorter than 256 characters yields "" and is skipped, as is a folder
				// that no longer exists or one for which Recorder.addFolder returns nonzero.
				strTmp = DataBase.getParameter("Recording_Folders", "RecFolder_" + i + "_Pars");
				
				if (getRecFolder(strTmp) != "") 
				{
					strTmp = getRecFolder(strTmp);
					if (Directory.Exists(strTmp))
					{
						if (Recorder.addFolder(strTmp) == 0)
						{
							RecordingFolderGrid[1,j].Value = strTmp;
							j++;
						}
					}
				}
			}

			// If no folder was accepted, the default folder goes to Recorder only and is not shown
			// in the grid.
			if (Recorder.recordingFolders_.Count == 0) 
			{
				Recorder.addFolder (Recorder.DEFAULT_FOLDER);
			}

			// Shrinks the grid to the accepted folders plus one empty row.
			RecordingFolderGrid.RowCount = j + 1;

			// RecOptions is read by position: characters 0-2 hold the mode code, 4-6 the
			// auto-delete-after code, 8-11 the hours. For example, "001_000_0024" gives auto
			// delete, after-deleting off and 24 hours.
			strTmp = DataBase.getParameter("Recording_Folders","RecOptions");	
			if (getSuspAutoRadio(strTmp) != "")
			{
				// A code other than "001" or "002" leaves both radio buttons as they were.
				autoDelRadio.Checked = (getSuspAutoRadio(strTmp) == "001");
				autoDelFlag   = autoDelRadio.Checked;
				SuspRecRadio.Checked = (getSuspAutoRadio(strTmp) == "002");
				suspRecFlag   = SuspRecRadio.Checked;
			}
			if (getdelAutoAfter(strTmp) != "")
			{
				autoDelAfter.Checked = (getdelAutoAfter(strTmp) == "001");
				autoDelAfterFlag   = autoDelAfter.Checked;
			}
			// The "0" prefix makes a missing hours field parse as 0.
			Hours_To_Rec = Int32.Parse("0"+getHours(strTmp));
			Hours.Text      = Hours_To_Rec.ToString();

			FTPAddress.Text = DataBase.getParameter("Recording_Folders","FTPAddress");	
			FTPFolder.Text  = DataBase.getParameter("Recording_Folders","FTPFolder");	
			Username.Text   = DataBase.getParameter("Recording_Folders","FTPUsername");	
			Password.Text   = DataBase.getParameter("Recording_Folders","FTPPassword");	
						
			string ftpService = DataBase.getParameter("Recording_Folders","FTPServicePars");
			// FTP counts as enabled only when the stored value is exactly "1"; SaveFTPEnable
			// writes "1" or "".
			FTPServiceEnable.Checked = (ftpService == "1");
            groupFTP.Enabled = FTPServiceEnable.Checked;

			// The loaded values are copied into the shared ftpSettings, so other code sees them
			// without a save.
			Main_Parent.ftpSettings.Enabled  = FTPServiceEnable.Checked;
			Main_Parent.ftpSettings.Password = Password.Text;
			Main_Parent.ftpSettings.Username = Username.Text;
			Main_Parent.ftpSettings.Folder   = FTPFolder.Text;
			Main_Parent.ftpSettings.Address  = FTPAddress.Text;		
		}

		public string getSuspAutoRadio(string inString)
		{
			// Inputs shorter than 3 characters give "".
			if (inString.Length < 3) return "";
			
			return inString.Substring(0,3).Trim();		
		}

		public string getdelAutoAfter(string inString)
		{
			// Needs at least 7 characters, because characters 4-6 are read.
			if (inString.Length < 7) return "";
			
			return inString.Substring(4,3).Trim();		
		}

		public string getHours(string inString)
		{
			// Needs at least 12 characters, because characters 8-11 are read.
			if (inString.Length < 12) return "";
			
			return inString.Substring(8,4).Trim();		
		}

		public string getRecFolder (string inString)
		{
			//Path max 260 caracteres
			if (inString.Length < 256) return "";
			// Anything shorter than 256 characters gives "", so records must be padded to full
			// width, as SaveRecFolder does with its 256-space template.
			return inString.Substring (0,256).Trim ();
		}

		public int getNumRecFolder (string inString)
		{
			if (inString.Length < 2) return 0;
			// Parses the first three characters, e.g. "012_0" gives 12; empty or one-character
			// input gives 0.
			return Int32.Parse ("0" + inString.Substring (0,3));
		}

		/// <summary>
		/// Existence is checked on column iCol, but the value that is blanked and saved is always
		/// in column 1. A non-empty path is stored under RecFolder_{iRow}_Pars and MaxFolders is
		/// updated; otherwise the cell gets ExValue.
		/// </summary>
		private void SaveRecFolder(int iCol, int iRow)
		{
			if (RecordingFolderGrid[1,iRow].Value == null)
			{
				RecordingFolderGrid[1,iRow].Value = "";
			}

			bool flag_Exist = Directory.Exists(RecordingFolderGrid[iCol,iRow].Value.ToString());
			if (!flag_Exist) 
			{					
				RecordingFolderGrid[1,iRow].Value = "";
			}

			if (RecordingFolderGrid[1,iRow].Value.ToString().Trim() != "")
			{
				//Save the recording folder into the database.				
				int nRowCount = RecordingFolderGrid.RowCount;
				// 256-space template that Sent_Main.MyFormatString combines with the path.
				string parameter = new string(' ',256);
				parameter = Sent_Main.MyFormatString(parameter, RecordingFolderGrid[1,iRow].Value.ToString().Trim());
				DataBase.setParameter("Recording_Folders", "RecFolder_" + iRow + "_Pars", parameter);
				
				// The count written is the grid's RowCount, so it includes the trailing empty row.
				parameter = Sent_Main.MyFormatString("000",nRowCount.ToString()) + "_0";
				DataBase.setParameter("Recording_Folders", "MaxFolders", parameter);
			}
			else 
			{
				RecordingFolderGrid[iCol,iRow].Value = ExValue;
			}
		}

		/// <summary>
		/// After the key and row are removed, every remaining row is saved again under its new
		/// index, so RecFolder_ keys are renumbered to follow the grid.
		/// </summary>
		public void DeleteFolder_By_Index (int Index)
		{
			DataBase.delParameter ("Recording_Folders", "RecFolder_" + Index + "_Pars");
			RecordingFolderGrid.Rows.RemoveAt (Index);
			
			int cantDias = RecordingFolderGrid.RowCount - 1;
			for (int i = 0; i < cantDias; i++)
			{
				SaveRecFolder(1,i);
			}
		}

		private void DeleteFolder_Click(object sender, System.EventArgs e)
		{
			// Removes the folder from Recorder only when the current row has non-blank text. The
			// row is still deleted afterwards, and the reload registers the remaining folders
			// again.
			if (RecordingFolderGrid[1,RecordingFolderGrid.CurrentRow.Index].Value != null
				&& RecordingFolderGrid[1,RecordingFolderGrid.CurrentRow.Index].Value.ToString().Trim() != "")
			{
				Recorder.removeFolder(RecordingFolderGrid[1,RecordingFolderGrid.CurrentRow.Index].Value.ToString());
			}
			DeleteFolder_By_Index (RecordingFolderGrid.CurrentRow.Index);
			LoadDataStructures();
		}

		/// <summary>
		/// Writes all five FTP fields and ftpSettings whenever any one of the FTP controls changes.
		/// </summary>
		public void SaveFTP()
		{
			SaveFTPPassword ();
			SaveFTPUsername ();
			SaveFTPAddress ();
			SaveFTPFolder ();
			SaveFTPEnable();
		}


		public void SaveFTPEnable()
		{
			string SaveValue="";

			if (FTPServiceEnable.Checked) 
			{
				SaveValue="1";
			}

			DataBase.setParameter("Recording_Folders","FTPServicePars", SaveValue); 
			Main_Parent.ftpSettings.Enabled  = FTPServiceEnable.Checked;
		}

		public void SaveFTPPassword()
		{
			DataBase.setParameter("Recording_Folders","FTPPassword", Password.Text); 
			Main_Parent.ftpSettings.Password = Password.Text;
		}

		public void SaveFTPUsername()
		{
			DataBase.setParameter("Recording_Folders","FTPUsername", Username.Text); 
			Main_Parent.ftpSettings.Username = Username.Text;
		}

		public void SaveFTPFolder()
		{
			DataBase.setParameter("Recording_Folders","FTPFolder", FTPFolder.Text); 
			Main_Parent.ftpSettings.Folder = FTPFolder.Text;
		}
		
		public void SaveFTPAddress()
		{
			DataBase.setParameter("Recording_Folders","FTPAddress", FTPAddress.Text); 
			Main_Parent.ftpSettings.Address = FTPAddress.Text;
		}

		private void FTPAddress_Leave(object sender, System.EventArgs e)
		{         
			SaveFTP();
		}

		private void FTPFolder_Leave(object sender, System.EventArgs e)
		{
			SaveFTP();
		}

		private void Username_Leave(object sender, System.EventArgs e)
		{
			SaveFTP();
		}
	
		private void Password_Leave(object sender, System.EventArgs e)
		{
			SaveFTP();
		}

		private void FTPServiceEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabling the group keeps the FTP fields from being edited while the service is off.
			groupFTP.Enabled = FTPServiceEnable.Checked;
			SaveFTP();
		}

		private void SaveRecOptions()
		{
			string SaveValue = "";

			// When auto delete is not checked the code "2" is saved, so the stored mode is never
			// left unset.
			if (autoDelRadio.Checked) 
			{
				SaveValue += Sent_Main.MyFormatString("000", "1");
			}
			else
			{
				SaveValue += Sent_Main.MyFormatString("000", "2");
			}

			if (autoDelAfter.Checked) 
			{
				SaveValue += "_" + Sent_Main.MyFormatString("000", "1");
			}
			else
			{
				SaveValue += "_" + Sent_Main.MyFormatString("000", "0");
			}
  
			// Hours.Text has normally already been cleaned by Hours_Leave; the "0" prefix turns an
			// empty box into 0.
			int hoursInt = Int32.Parse("0"+Hours.Text);
			SaveValue += "_" + Sent_Main.MyFormatString("0000", hoursInt.ToString());

			DataBase.setParameter("Recording_Folders", "RecOptions", SaveValue);
		}

		private void Hours_Leave(object sender, System.EventArgs e)
		{
			int hours = 1;
			// Text that is not a number, or a negative one, becomes 1, and the cleaned value is
			// written back before it is saved.
			if (!Int32.TryParse(Hours.Text, out hours) || (hours < 0)) hours = 1;
            
			Hours_To_Rec = hours;
			Hours.Text   = Hours_To_Rec.ToString();			
			SaveRecOptions();
		}

		/// <summary>
		/// Called from FormClosed; folder records are saved separately as they are added or
		/// removed.
		/// </summary>
		private void SaveDataStructures()
		{
			SaveRecOptions();
			SaveFTP();
		}

		private void AddFolder_Click(object sender, System.EventArgs e)
		{
			ExValue="";
			
			try
			{
				if (recordingFolderDialog.ShowDialog() == DialogResult.OK)
				{
					string selectedFolder = recordingFolderDialog.SelectedPath;
					// A folder is written into the trailing empty row and saved only when
					// Recorder.addFolder returns 0. The reload afterwards rebuilds the grid from
					// the database either way.
					if (Recorder.addFolder(selectedFolder) == 0)
					{
						RecordingFolderGrid[1,RecordingFolderGrid.RowCount-1].Value = selectedFolder;			
						Recorder.addFolder(selectedFolder);			
						SaveRecFolder(1,RecordingFolderGrid.RowCount-1);
					}					
					LoadDataStructures();
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, Main_Parent.Main_Language.Messages.Error + " " + exc.Message);
			}
		}

		private void delAutoRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			autoDelFlag   = autoDelRadio.Checked;
			suspRecFlag   = SuspRecRadio.Checked;			
		}
		
		private void SuspRecRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			autoDelFlag   = autoDelRadio.Checked;
			suspRecFlag   = SuspRecRadio.Checked;
		}
		
		private void autoDelAfter_CheckedChanged(object sender, System.EventArgs e)
		{
			autoDelAfterFlag   = autoDelAfter.Checked;
		}
		
		private void TestFTP_Click(object sender, System.EventArgs e)
		{
			// The test passes when StartFTP("") returns zero or more, or when an FTP connection is
			// already reported online. Both results use the Asterisk icon.
			if( Communication.StartFTP("") >= 0 || Communication.isFTP_OnLine )
			{							
				MessageBox.Show(this, Strings[(int) StringIndices.TestPassed].ToString(),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1,Main_Parent.Main_Language.MyMsgBoxOptions());			
			}
			else
			{
				MessageBox.Show(this, Strings[(int) StringIndices.TestFailed].ToString(),"",MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1,Main_Parent.Main_Language.MyMsgBoxOptions());
			}
		}
		
		private void Recordings_Form_FormClosed(object sender, FormClosedEventArgs e)
		{		
			this.Cursor = Cursors.WaitCursor;
			// Moving the focus to autoDelAfter makes a focused text box raise its Leave event.
			// DoEvents lets that handler run, so its value is in place before the final save.
			Recorder.AbortProcess_ = true;
			autoDelAfter.Focus();
			Application.DoEvents();
			
			SaveDataStructures();
			Communication.StopFTP();
			Main_Parent.Interface_Sent.closeAllVideoFiles();
			this.Cursor = Cursors.Default;
			this.Hide();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the base class disposes the controls.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dskSpaceGroup = new System.Windows.Forms.GroupBox();
			this.autoDelAfter = new System.Windows.Forms.CheckBox();
			this.hoursLabel = new System.Windows.Forms.Label();
			this.Hours = new System.Windows.Forms.TextBox();
			this.SuspRecRadio = new System.Windows.Forms.RadioButton();
			this.autoDelRadio = new System.Windows.Forms.RadioButton();
			this.FTPFolder = new System.Windows.Forms.TextBox();
			this.FTPAddress = new System.Windows.Forms.TextBox();
			this.directoryLabel = new System.Windows.Forms.Label();
			this.FTPAddressLabel = new System.Windows.Forms.Label();
			this.groupFTP = new System.Windows.Forms.GroupBox();
			this.TestFTP = new System.Windows.Forms.Button();
			this.Password = new System.Windows.Forms.TextBox();
			this.Username = new System.Windows.Forms.TextBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.UserNameLabel = new System.Windows.Forms.Label();
			this.FTPServiceEnable = new System.Windows.Forms.CheckBox();
			this.RecordingFolderGrid = new System.Windows.Forms.DataGridView();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DeleteFolder = new System.Windows.Forms.Button();
			this.recordingFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.AddFolder = new System.Windows.Forms.Button();
			this.dskSpaceGroup.SuspendLayout();
			this.groupFTP.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.RecordingFolderGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// dskSpaceGroup
			// 
			this.dskSpaceGroup.BackColor = System.Drawing.Color.Transparent;
			this.dskSpaceGroup.Controls.Add(this.autoDelAfter);
			this.dskSpaceGroup.Controls.Add(this.hoursLabel);
			this.dskSpaceGroup.Controls.Add(this.Hours);
			this.dskSpaceGroup.Controls.Add(this.SuspRecRadio);
			this.dskSpaceGroup.Controls.Add(this.autoDelRadio);
			this.dskSpaceGroup.Location = new System.Drawing.Point(3, 136);
			this.dskSpaceGroup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.dskSpaceGroup.Name = "dskSpaceGroup";
			this.dskSpaceGroup.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.dskSpaceGroup.Size = new System.Drawing.Size(290, 101);
			this.dskSpaceGroup.TabIndex = 5;
			this.dskSpaceGroup.TabStop = false;
			this.dskSpaceGroup.Text = "Disk space for recordings";
			// 
			// autoDelAfter
			// 
			this.autoDelAfter.AutoSize = true;
			this.autoDelAfter.Location = new System.Drawing.Point(6, 19);
			this.autoDelAfter.Name = "autoDelAfter";
			this.autoDelAfter.Size = new System.Drawing.Size(92, 18);
			this.autoDelAfter.TabIndex = 5;
			this.autoDelAfter.Text = "Auto del after";
			this.autoDelAfter.UseVisualStyleBackColor = true;
			this.autoDelAfter.CheckedChanged += new System.EventHandler(this.autoDelAfter_CheckedChanged);
			// 
			// hoursLabel
			// 
			this.hoursLabel.AutoSize = true;
			this.hoursLabel.Location = new System.Drawing.Point(226, 23);
			this.hoursLabel.Name = "hoursLabel";
			this.hoursLabel.Size = new System.Drawing.Size(36, 14);
			this.hoursLabel.TabIndex = 2;
			this.hoursLabel.Text = "Hours";
			// 
			// Hours
			// 
			this.Hours.Location = new System.Drawing.Point(193, 19);
			this.Hours.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Hours.Name = "Hours";
			this.Hours.Size = new System.Drawing.Size(32, 20);
			this.Hours.TabIndex = 4;
			this.Hours.Leave += new System.EventHandler(this.Hours_Leave);
			// 
			// SuspRecRadio
			// 
			this.SuspRecRadio.AutoSize = true;
			this.SuspRecRadio.Location = new System.Drawing.Point(6, 75);
			this.SuspRecRadio.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.SuspRecRadio.Name = "SuspRecRadio";
			this.SuspRecRadio.Size = new System.Drawing.Size(134, 18);
			this.SuspRecRadio.TabIndex = 1;
			this.SuspRecRadio.TabStop = true;
			this.SuspRecRadio.Text = "Recording Suspension";
			this.SuspRecRadio.UseVisualStyleBackColor = true;
			this.SuspRecRadio.CheckedChanged += new System.EventHandler(this.SuspRecRadio_CheckedChanged);
			// 
			// autoDelRadio
			// 
			this.autoDelRadio.AutoSize = true;
			this.autoDelRadio.Location = new System.Drawing.Point(6, 49);
			this.autoDelRadio.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.autoDelRadio.Name = "autoDelRadio";
			this.autoDelRadio.Size = new System.Drawing.Size(80, 18);
			this.autoDelRadio.TabIndex = 0;
			this.autoDelRadio.TabStop = true;
			this.autoDelRadio.Text = "Auto delete";
			this.autoDelRadio.UseVisualStyleBackColor = true;
			this.autoDelRadio.CheckedChanged += new System.EventHandler(this.delAutoRadio_CheckedChanged);
			// 
			// FTPFolder
			// 
			this.FTPFolder.Location = new System.Drawing.Point(6, 81);
			this.FTPFolder.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.FTPFolder.Name = "FTPFolder";
			this.FTPFolder.Size = new System.Drawing.Size(329, 20);
			this.FTPFolder.TabIndex = 18;
			this.FTPFolder.Leave += new System.EventHandler(this.FTPFolder_Leave);
			// 
			// FTPAddress
			// 
			this.FTPAddress.Location = new System.Drawing.Point(6, 40);
			this.FTPAddress.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.FTPAddress.Name = "FTPAddress";
			this.FTPAddress.Size = new System.Drawing.Size(329, 20);
			this.FTPAddress.TabIndex = 15;
			this.FTPAddress.Leave += new System.EventHandler(this.FTPAddress_Leave);
			// 
			// directoryLabel
			// 
			this.directoryLabel.AutoSize = true;
			this.directoryLabel.Location = new System.Drawing.Point(9, 63);
			this.directoryLabel.Name = "directoryLabel";
			this.directoryLabel.Size = new System.Drawing.Size(51, 14);
			this.directoryLabel.TabIndex = 14;
			this.directoryLabel.Text = "Directory";
			// 
			// FTPAddressLabel
			// 
			this.FTPAddressLabel.AutoSize = true;
			this.FTPAddressLabel.Location = new System.Drawing.Point(8, 22);
			this.FTPAddressLabel.Name = "FTPAddressLabel";
			this.FTPAddressLabel.Size = new System.Drawing.Size(70, 14);
			this.FTPAddressLabel.TabIndex = 11;
			this.FTPAddressLabel.Text = "FTP Address";
			// 
			// groupFTP
			// 
			this.groupFTP.BackColor = System.Drawing.Color.Transparent;
			this.groupFTP.Controls.Add(this.TestFTP);
			this.groupFTP.Controls.Add(this.Password);
			this.groupFTP.Controls.Add(this.Username);
			this.groupFTP.Controls.Add(this.passwordLabel);
			this.groupFTP.Controls.Add(this.UserNameLabel);
			this.groupFTP.Controls.Add(this.FTPFolder);
			this.groupFTP.Controls.Add(this.FTPAddress);
			this.groupFTP.Controls.Add(this.directoryLabel);
			this.groupFTP.Controls.Add(this.FTPAddressLabel);
			this.groupFTP.Location = new System.Drawing.Point(3, 244);
			this.groupFTP.Name = "groupFTP";
			this.groupFTP.Size = new System.Drawing.Size(345, 152);
			this.groupFTP.TabIndex = 20;
			this.groupFTP.TabStop = false;
			// 
			// TestFTP
			// 
			this.TestFTP.Location = new System.Drawing.Point(263, 12);
			this.TestFTP.Name = "TestFTP";
			this.TestFTP.Size = new System.Drawing.Size(72, 21);
			this.TestFTP.TabIndex = 23;
			this.TestFTP.Text = "Test";
			this.TestFTP.UseVisualStyleBackColor = true;
			this.TestFTP.Click += new System.EventHandler(this.TestFTP_Click);
			// 
			// Password
			// 
			this.Password.Location = new System.Drawing.Point(172, 123);
			this.Password.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Password.Name = "Password";
			this.Password.Size = new System.Drawing.Size(164, 20);
			this.Password.TabIndex = 22;
			this.Password.Leave += new System.EventHandler(this.Password_Leave);
			// 
			// Username
			// 
			this.Username.Location = new System.Drawing.Point(7, 123);
			this.Username.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Username.Name = "Username";
			this.Username.Size = new System.Drawing.Size(164, 20);
			this.Username.TabIndex = 21;
			this.Username.Leave += new System.EventHandler(this.Username_Leave);
			// 
			// passwordLabel
			// 
			this.passwordLabel.AutoSize = true;
			this.passwordLabel.Location = new System.Drawing.Point(172, 105);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(57, 14);
			this.passwordLabel.TabIndex = 20;
			this.passwordLabel.Text = "Password";
			// 
			// UserNameLabel
			// 
			this.UserNameLabel.AutoSize = true;
			this.UserNameLabel.Location = new System.Drawing.Point(9, 105);
			this.UserNameLabel.Name = "UserNameLabel";
			this.UserNameLabel.Size = new System.Drawing.Size(56, 14);
			this.UserNameLabel.TabIndex = 19;
			this.UserNameLabel.Text = "Username";
			// 
			// FTPServiceEnable
			// 
			this.FTPServiceEnable.AutoSize = true;
			this.FTPServiceEnable.Location = new System.Drawing.Point(9, 241);
			this.FTPServiceEnable.Name = "FTPServiceEnable";
			this.FTPServiceEnable.Size = new System.Drawing.Size(84, 18);
			this.FTPServiceEnable.TabIndex = 24;
			this.FTPServiceEnable.Text = "FTP Service";
			this.FTPServiceEnable.UseVisualStyleBackColor = true;
			this.FTPServiceEnable.CheckedChanged += new System.EventHandler(this.FTPServiceEnable_CheckedChanged);
			// 
			// RecordingFolderGrid
			// 
			this.RecordingFolderGrid.AllowUserToAddRows = false;
			this.RecordingFolderGrid.AllowUserToDeleteRows = false;
			this.RecordingFolderGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.RecordingFolderGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.dataGridViewTextBoxColumn1,
				this.dataGridViewTextBoxColumn4});
			this.RecordingFolderGrid.Location = new System.Drawing.Point(3, 6);
			this.RecordingFolderGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.RecordingFolderGrid.Name = "RecordingFolderGrid";
			this.RecordingFolderGrid.ReadOnly = true;
			this.RecordingFolderGrid.RowHeadersVisible = false;
			this.RecordingFolderGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.RecordingFolderGrid.Size = new System.Drawing.Size(481, 122);
			this.RecordingFolderGrid.TabIndex = 23;
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dataGridViewTextBoxColumn1.HeaderText = "ID";
			this.dataGridViewTextBoxColumn1.MinimumWidth = 25;
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			this.dataGridViewTextBoxColumn1.Visible = false;
			// 
			// dataGridViewTextBoxColumn4
			// 
			this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dataGridViewTextBoxColumn4.HeaderText = "Recording Folder";
			this.dataGridViewTextBoxColumn4.MinimumWidth = 300;
			this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			this.dataGridViewTextBoxColumn4.ReadOnly = true;
			this.dataGridViewTextBoxColumn4.Width = 300;
			// 
			// DeleteFolder
			// 
			this.DeleteFolder.Location = new System.Drawing.Point(396, 136);
			this.DeleteFolder.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.DeleteFolder.Name = "DeleteFolder";
			this.DeleteFolder.Size = new System.Drawing.Size(88, 21);
			this.DeleteFolder.TabIndex = 21;
			this.DeleteFolder.Text = "Delete";
			this.DeleteFolder.UseVisualStyleBackColor = true;
			this.DeleteFolder.Click += new System.EventHandler(this.DeleteFolder_Click);
			// 
			// AddFolder
			// 
			this.AddFolder.Location = new System.Drawing.Point(299, 136);
			this.AddFolder.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.AddFolder.Name = "AddFolder";
			this.AddFolder.Size = new System.Drawing.Size(91, 21);
			this.AddFolder.TabIndex = 24;
			this.AddFolder.Text = "Add";
			this.AddFolder.UseVisualStyleBackColor = true;
			this.AddFolder.Click += new System.EventHandler(this.AddFolder_Click);
			// 
			// Recordings_Form
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(200, 205, 210);
			this.ClientSize = new System.Drawing.Size(488, 399);
			this.Controls.Add(this.FTPServiceEnable);
			this.Controls.Add(this.AddFolder);
			this.Controls.Add(this.RecordingFolderGrid);
			this.Controls.Add(this.DeleteFolder);
			this.Controls.Add(this.groupFTP);
			this.Controls.Add(this.dskSpaceGroup);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.Name = "Recordings_Form";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Recordings";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Recordings_Form_FormClosed);
			this.dskSpaceGroup.ResumeLayout(false);
			this.dskSpaceGroup.PerformLayout();
			this.groupFTP.ResumeLayout(false);
			this.groupFTP.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.RecordingFolderGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}

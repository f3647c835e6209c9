/*
 * Shows a per-camera grid of external video settings (an enable flag and a number of seconds) and
 * stores them as one packed string per camera in the Camera_Ext_Video_Settings table. It also
 * cycles the external video output across the enabled cameras. LoadDataStructures fills
 * Main_Parent.Cameras and the grid from the stored strings, CellEndEdit cleans up edits, and
 * closing the form copies the grid back and writes the strings. HandleExtVideoTimer, called from
 * outside, uses the shared static index and tick to move to the next enabled camera once the
 * current camera's seconds have passed.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// Summary description for Ext_Video_Form.
	/// </summary>
	public class Ext_Video_Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// Positions of the entries in the list returned by Language.loadFormStrings, so this order
		/// must match the stored form strings.
		/// </summary>
		private enum StringIndices{Ext_Video, ID, Camera, ExtBoard, ExtEnable, ExtSec, ExtOnAlarm, OnAlarmSec};
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataGridView Camera_Ext_Video_Grid;
		/// <summary>
		/// Static, so every instance and the static setExtVideo share one rotation state: the tick
		/// when the output last switched and the camera it switched to.
		/// </summary>
		private static int lastTimeChecked = Environment.TickCount;
		private static int lastIndexChecked = 0;

		public Ext_Video_Form()
		{
			InitializeComponent();

			setFormLanguage();

            Main_Parent.setFormStyle(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Camera_Ext_Video_Grid = new System.Windows.Forms.DataGridView();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Ext_Board = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.extVideoTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Dummy_Label = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.Camera_Ext_Video_Grid)).BeginInit();
			this.SuspendLayout();
			// 
			// Camera_Ext_Video_Grid
			// 
			this.Camera_Ext_Video_Grid.AllowUserToAddRows = false;
			this.Camera_Ext_Video_Grid.AllowUserToDeleteRows = false;
			this.Camera_Ext_Video_Grid.AllowUserToResizeRows = false;
			this.Camera_Ext_Video_Grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.Camera_Ext_Video_Grid.Columns.AddRange(new DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.Ext_Board,
            this.dataGridViewTextBoxColumn3,
            this.extVideoTime});
			this.Camera_Ext_Video_Grid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
			this.Camera_Ext_Video_Grid.Location = new System.Drawing.Point(4, 4);
			this.Camera_Ext_Video_Grid.MultiSelect = false;
			this.Camera_Ext_Video_Grid.Name = "Camera_Ext_Video_Grid";
			this.Camera_Ext_Video_Grid.RowHeadersVisible = false;
			this.Camera_Ext_Video_Grid.Size = new System.Drawing.Size(445, 278);
			this.Camera_Ext_Video_Grid.TabIndex = 31;
			this.Camera_Ext_Video_Grid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.Camera_Ext_Video_Grid_CellEndEdit);
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dataGridViewTextBoxColumn1.HeaderText = "ID";
			this.dataGridViewTextBoxColumn1.MinimumWidth = 25;
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewTextBoxColumn1.Width = 41;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dataGridViewTextBoxColumn2.HeaderText = "Camera";
			this.dataGridViewTextBoxColumn2.MinimumWidth = 100;
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.ReadOnly = true;
			// 
			// Ext_Board
			// 
			this.Ext_Board.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.Ext_Board.HeaderText = "Ext.Board";
			this.Ext_Board.MinimumWidth = 80;
			this.Ext_Board.Name = "Ext_Board";
			this.Ext_Board.ReadOnly = true;
			this.Ext_Board.Width = 80;
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dataGridViewTextBoxColumn3.HeaderText = "Ext.Enable";
			this.dataGridViewTextBoxColumn3.MinimumWidth = 80;
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.dataGridViewTextBoxColumn3.Width = 82;
			// 
			// extVideoTime
			// 
			this.extVideoTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.extVideoTime.HeaderText = "Ext.Sec";
			this.extVideoTime.MinimumWidth = 80;
			this.extVideoTime.Name = "extVideoTime";
			this.extVideoTime.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.extVideoTime.Width = 80;
			// 
			// Dummy_Label
			// 
			this.Dummy_Label.AutoSize = true;
			this.Dummy_Label.Location = new System.Drawing.Point(3, 289);
			this.Dummy_Label.Name = "Dummy_Label";
			this.Dummy_Label.Size = new System.Drawing.Size(74, 14);
			this.Dummy_Label.TabIndex = 32;
			this.Dummy_Label.Text = "Dummy_Label";
			// 
			// Ext_Video_Form
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
			this.ClientSize = new System.Drawing.Size(454, 288);
			this.Controls.Add(this.Dummy_Label);
			this.Controls.Add(this.Camera_Ext_Video_Grid);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.Name = "Ext_Video_Form";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Ext. Video Settings";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Ext_Video_Form_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.Camera_Ext_Video_Grid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public void setFormLanguage()
		{
			if ( Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage))
			{
				this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			} 
			else 
			{
				this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			}

			// Entries are read by position through StringIndices, and the column indexes 0 to 4
			// follow the column order set in InitializeComponent.
			ArrayList tempStrings	= Language.loadFormStrings(this.Name, Main_Parent.Main_Language.CurrentLanguage);
	
			this.Text							= tempStrings[(int)StringIndices.Ext_Video].ToString();

			Camera_Ext_Video_Grid.Columns[0].HeaderText		= tempStrings[(int)StringIndices.ID].ToString().Trim();
			Camera_Ext_Video_Grid.Columns[1].HeaderText		= tempStrings[(int)StringIndices.Camera].ToString().Trim();
			Camera_Ext_Video_Grid.Columns[2].HeaderText		= tempStrings[(int)StringIndices.ExtBoard].ToString().Trim();

			Camera_Ext_Video_Grid.Columns[3].HeaderText		= tempStrings[(int)StringIndices.ExtEnable].ToString().Trim();
			Camera_Ext_Video_Grid.Columns[4].HeaderText		= tempStrings[(int)StringIndices.ExtSec].ToString().Trim();
			
		}

		public void InitData()
		{
			LoadDataStructures();
		}

		public void LoadDataStructures()
		{
			string ExtPars = "0";
            try
            {
				// This read probes whether the table exists. If it throws, the table is created
				// with name and value columns.
				ExtPars = DataBase.getParameter("Camera_Ext_Video_Settings","Max_Ext_Video");
            }
            catch
            {
                string[] columnNames = { "[name]", "[value]" };
                string[] columnProperties = { "text", "text" };
                DataBase.CreateTable("Camera_Ext_Video_Settings", columnNames, columnProperties, false);
                ExtPars = "0";
            }


            int count = Main_Parent.MaxCamerasFun;
			// One grid row per camera, so row cc and Cameras[cc] always refer to the same camera.
			Camera_Ext_Video_Grid.RowCount = count;
			for(int cc=0;cc<count;cc++)
			{
				ExtPars = DataBase.getParameter("Camera_Ext_Video_Settings","Ext_" + cc + "_Pars");
				
				Main_Parent.Cameras[cc].ExtVideoEnable		=  getExtVidEnable(ExtPars);
				Main_Parent.Cameras[cc].ExtVideoTime		=  getExtVidTime(ExtPars);
				Main_Parent.Cameras[cc].ExtVideoOnAlarm		=  getExtVidAlarm(ExtPars);
				Main_Parent.Cameras[cc].ExtVideoOnAlarmTime =  getExtVidAlarmTime(ExtPars);

				Camera_Ext_Video_Grid[0,cc].Value=cc.ToString();
				Camera_Ext_Video_Grid[1,cc].Value=Main_Parent.Cameras[cc].Title;
				Camera_Ext_Video_Grid[2,cc].Value=Main_Parent.Cameras[cc].boardIndex;
				Camera_Ext_Video_Grid[3,cc].Value=Main_Parent.Cameras[cc].ExtVideoEnable;
				Camera_Ext_Video_Grid[4,cc].Value=Main_Parent.Cameras[cc].ExtVideoTime;

			}
		}

		public void SaveDataStructures()
		{
			int count=Camera_Ext_Video_Grid.RowCount;
            string ExtPars;

            // Alarm flags and alarm seconds have no grid column, so the values already held in
            // Cameras are written back unchanged. LoadDataStructures must run first.
            DataBase.setParameter("Camera_Ext_Video_Settings", "Max_Ext_Video", Camera_Ext_Video_Grid.RowCount.ToString());

			for (int cc=0; cc<count; cc++)
			{
				Main_Parent.Cameras[cc].ExtVideoEnable	 = (bool)Camera_Ext_Video_Grid[3,cc].Value;
				Main_Parent.Cameras[cc].ExtVideoTime	 = Int32.Parse(Camera_Ext_Video_Grid[4,cc].Value.ToString());

				// Builds the layout the parsers below read: char 0 enable, chars 2 to 4 seconds,
				// char 6 alarm flag, chars 8 to 10 alarm seconds, for example "1_007_0_030".
				ExtPars = "";

				if (Main_Parent.Cameras[cc].ExtVideoEnable)
					ExtPars += "1";
				else
					ExtPars += "0";

				ExtPars += "_";
				ExtPars += Sent_Main.MyFormatString("000",Main_Parent.Cameras[cc].ExtVideoTime.ToString());
				ExtPars += "_";
				
				if (Main_Parent.Cameras[cc].ExtVideoOnAlarm)
					ExtPars += "1";
				else
					ExtPars += "0";

				ExtPars += "_";
				ExtPars += Sent_Main.MyFormatString("000",Main_Parent.Cameras[cc].ExtVideoOnAlarmTime.ToString());

                DataBase.setParameter("Camera_Ext_Video_Settings", "Ext_" + cc + "_Pars", ExtPars);

			}
		}
		
		public bool getExtVidEnable(string inString)
		{
            bool theAnswer;

			// Empty input gives false. Otherwise only the first character counts, and it is true
			// only when that character is "1".
			if (inString.Length<1) return false;

			string newInput		= inString.Substring(0,1);

            theAnswer = (newInput == "1");

            return theAnswer;
		}

		public int getExtVidTime(string inString)
		{
			// For "1_007_0_030", Substring(2,3) is "007", which parses to 7. Strings shorter than
			// 5 characters give 0.
			if (inString.Length<5) return 0;

            string newInput = inString.Substring(2, 3);

            // The "0" prefix makes an empty substring parse as 0 instead of throwing.
            int theAnswer = Int32.Parse("0" + newInput);
            return theAnswer;
		}

		public bool getExtVidAlarm(string inString)
		{
            bool theAnswer;

            if (inString.Length < 7) return false;

            // Char 6 of "1_007_0_030" is "0", so the alarm flag is false.
            string newInput = inString.Substring(6, 1);
            
            theAnswer = (newInput == "1");

			return theAnswer;
		}

		public int getExtVidAlarmTime(string inString)
		{
			if (inString.Length<11) return 0;

            // For "1_007_0_030", Substring(8,3) is "030", which parses to 30. Strings shorter than
            // 11 characters give 0.
            string newInput = inString.Substring(8, 3);

            int theAnswer = Int32.Parse("0" + newInput);
            return theAnswer;
		}

		public int getNumExt(string inString)
		{
            int theAnswer;
            if (inString.Length < 1) return 0;

            string newInput = inString.Substring(0, 1);

            theAnswer = Int32.Parse("0" + newInput);
            return theAnswer;
		}

		private void Camera_Ext_Video_Grid_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			// After the enable column is edited, at least one camera must stay enabled.
			if (e.ColumnIndex==3)
			{
				checkExtVideoPresent();
			}

			try
			{	
				if (e.ColumnIndex==4 || e.ColumnIndex==6)
				{
					if (Camera_Ext_Video_Grid[e.ColumnIndex, e.RowIndex].Value==null)
						Camera_Ext_Video_Grid[e.ColumnIndex, e.RowIndex].Value = "";

					if (Camera_Ext_Video_Grid[e.ColumnIndex, e.RowIndex].Value.ToString().Trim()=="")
						Camera_Ext_Video_Grid[e.ColumnIndex, e.RowIndex].Value = "";

					// A blank cell becomes "0" and parses to 0. Values are capped at 999 to fit
					// the three-digit field, so 1500 becomes 999.
					int inA = Int32.Parse("0" + Camera_Ext_Video_Grid[e.ColumnIndex, e.RowIndex].Value);
					if (inA>999) inA=999;
					Camera_Ext_Video_Grid[e.ColumnIndex, e.RowIndex].Value = inA;
				}
			}
			catch
			{
				
				// Non-numeric input such as "abc" fails to parse as "0abc" and is reset to "0".
				if (e.ColumnIndex==4|| e.ColumnIndex==6)
				{
					Camera_Ext_Video_Grid[e.ColumnIndex, e.RowIndex].Value = "0";
				}
			}
		}

		private void checkExtVideoPresent()
		{
			//if at least one ext. selected then ok
			//else select the first one
			bool mySel=false;
			int MaxCameras=0;
			MaxCameras=Main_Parent.MaxCamerasFun;

			for (int cc=0;cc<MaxCameras;cc++)
			{
				mySel=(bool)Camera_Ext_Video_Grid[3,cc].Value;

				if (mySel) 
					break;				
			}

			// When no row is ticked, camera 0 is forced on, both in Cameras and in the grid.
			if (!mySel)
			{
				Main_Parent.Cameras[0].ExtVideoEnable = true;
				Camera_Ext_Video_Grid[3,0].Value		  = Main_Parent.Cameras[0].ExtVideoEnable;
			}
		
		}

		public static void setExtVideo(int cameraIndex)
		{
			CaptureCards.SetVideoOut(cameraIndex);

			// Restarts the dwell period so the new camera gets its full ExtVideoTime.
			lastTimeChecked		= Environment.TickCount;
			lastIndexChecked	= cameraIndex;
		}

		public void HandleExtVideoTimer()
		{
			int thisTick = Environment.TickCount;

			if (Main_Parent.MaxCamerasFun>=1)
			{
				// ExtVideoTime is in seconds. A value of 5 switches after 5000 ms, and int
				// subtraction keeps the difference correct when TickCount wraps.
				if ((thisTick - lastTimeChecked) >= Main_Parent.Cameras[lastIndexChecked].ExtVideoTime*1000)
				{
					int newIndex = getNextIndex(lastIndexChecked);
					// With a single enabled camera, the search returns the same index and the
					// output is not reset.
					if (newIndex != lastIndexChecked)
					{
						lastIndexChecked = newIndex;
						setExtVideo(lastIndexChecked);
					}
				}
			}

		}

		/// <summary>
		/// Steps forward from lastIndex, wrapping to 0. With four cameras and lastIndex 2 it checks
		/// 3, 0, 1, 2, and so on. If none is enabled, the second wrap stops the search and it
		/// returns 0.
		/// </summary>
		int getNextIndex(int lastIndex)
		{
			int result = lastIndex;
			bool foundAnswer=false;
			bool searchedAll=false;

			while (!foundAnswer)
			{
				result++;
				if (result==Main_Parent.MaxCamerasFun)
				{
					result=0;
					if (searchedAll)
						break;
					else
						searchedAll=true;
				}

				if (Main_Parent.Cameras[result].ExtVideoEnable)
					foundAnswer=true;
			}
		
			return result;
		}

		private void Ext_Video_Form_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			//	Save the data, this needs to happen once when closing the form
			this.Cursor			= Cursors.WaitCursor;
			// Moving focus off the grid ends any cell edit in progress, so CellEndEdit runs before
			// the values are saved. DoEvents lets that happen first.
			Dummy_Label.Focus();	
			Application.DoEvents();	

			SaveDataStructures();
			Cursor.Current		= Cursors.Default;

			this.Hide();
		}

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private DataGridViewTextBoxColumn Ext_Board;
		/// <summary>
		/// Despite its name, this is the check box column for the enable flag, column 3.
		/// </summary>
		private DataGridViewCheckBoxColumn dataGridViewTextBoxColumn3;
		private DataGridViewTextBoxColumn extVideoTime;
		private Label Dummy_Label;
	}
}

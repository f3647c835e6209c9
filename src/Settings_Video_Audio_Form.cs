/*
 * Shows and edits per-camera video and audio values, dome (PTZ) serial settings, NVE addresses and
 * USB device flags, storing each as a name/value pair in one settings table through
 * DataBase.getParameter and setParameter. The constructor fills the combos, loads stored values
 * into the controls and into the shared PTZ and Main_Parent.Cameras state, and only then sets
 * isInitForm, so handlers that check it react to the user and not to loading. Most edits are
 * written to the table at once and pushed to CaptureCards, PTZ or SoundPlayer. Changes that need a
 * service restart set ToBeRestart instead, and the FormClosed handler acts on it and then reloads
 * the data.
 */
using System;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// Settings window whose controls are bound by hand to the settings table. Grid columns and
	/// localized strings are reached by enum position, so both enums must keep the order of the
	/// designer columns and of the loaded string list.
	/// </summary>
	public class Settings_Video_Audio_Form : System.Windows.Forms.Form
	{
        /// <summary>
        /// Name of the key/value table every read and write here uses. createTable builds it with
        /// two text columns, name and value, and the static readVideoFormat uses it without a form
        /// instance.
        /// </summary>
        public const string TABLE_NAME = "VideoAudioSettings";

		//--------------------------------------------------------------
		// Data Items
		//--------------------------------------------------------------
        private const string AUDIO_PARAMETER      = "AUDIO";
        /// <summary>
        /// Fixed parameter names in the table; per-camera values use built keys of the form
        /// "CAMERA#&lt;row&gt;_&lt;field&gt;", NVE entries
        /// "NVE_#&lt;n&gt;_Addr"/"NVE_#&lt;n&gt;_Port" with count "NVE_TOT#", and USB flags
        /// "USB#&lt;i&gt;_Active".
        /// </summary>
        private const string GAIN_PARAMETER       = "GAIN";
        private const string CHANNEL_PARAMETER      = "CHANNEL";
        private const string VOLUME_PARAMETER     = "VOLUME";
        private const string VIDEO_FORMAT_PARAMETER = "VIDEO_FORMAT";
        private const string PROTOCOL_PARAMETER   = "PROTOCOL_TYPE";
        private const string BAUD_PARAMETER       = "BAUD_RATE";
        private const string SPEED_PARAMETER      = "SPEED";
        private const string COMM_PORT_PARAMETER  = "COMM_PORT";
        //--------------------------------------------------------------

        private System.ComponentModel.IContainer components = null;

		//---------------------------------
		// Controls
		//---------------------------------
		private System.Windows.Forms.Label formatVideoLabel;
		private System.Windows.Forms.ComboBox videoFormatCombo;
        private System.Windows.Forms.Label volumeLabel;
        private System.Windows.Forms.HScrollBar volumeScroll;
		private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox speedCombo;
        private System.Windows.Forms.ComboBox typeCombo;
        private System.Windows.Forms.ComboBox baudRateCombo;
        private System.Windows.Forms.Label speedLabel;
        private System.Windows.Forms.Label typeLabel;
        private System.Windows.Forms.Label baudRateLabel;
		/// <summary>
		/// Grid row index of the camera last entered, updated by CamSettingsDataGrid_CellEnter once
		/// loading is done.
		/// </summary>
		private int camSel = 0;
		/// <summary>
		/// Gate for volumeScroll_MouseLeave: the volume is written only while this is set, and the
		/// write clears it.
		/// </summary>
		private bool isActiveEvent = false;
		/// <summary>
		/// False while the constructor loads stored values, so that programmatic SelectedIndex
		/// changes during loading are not saved back or flagged for restart.
		/// </summary>
		private bool isInitForm = false;
		/// <summary>
		/// The combo box editing control last shown by CamSettingsDataGrid, captured in
		/// EditingControlShowing and read in CellEndEdit for the Resolution and RecQuality columns.
		/// </summary>
		private System.Windows.Forms.ComboBox comboRef;
        private System.Windows.Forms.DataGridView CamSettingsDataGrid;
		//---------------------------------

		#region Static Variables
		public static int VideoFormat = 0;
		#endregion

		#region Private Variables
		/// <summary>
		/// Localized strings for this form, read by position with StringIndices.
		/// </summary>
		private System.Collections.ArrayList Strings;
		#endregion

		/// <summary>
		/// Set by edits that take effect only after Main_Parent.Interface_Sent.restartService; the
		/// FormClosed handler restarts, clears it and reloads.
		/// </summary>
		public bool ToBeRestart = false;
        private System.Windows.Forms.GroupBox DomePanel;
        private System.Windows.Forms.GroupBox AudioPanel;
        private System.Windows.Forms.Label PlayChannelLabel;
        private System.Windows.Forms.ComboBox PlayChannelCombo;
        private GroupBox NVEGroup;
        private Button RemoveNVE;
        private TextBox NVE_ID;
        private DataGridView NVE_Addresses;
        private DataGridViewTextBoxColumn NVE_Address;
        private DataGridViewTextBoxColumn NVE_Port;
        private Label comPortsLabel;
        private ComboBox comPortsList;
        private GroupBox USBGroup;
        private DataGridView USB_Grid;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewCheckBoxColumn dataGridViewTextBoxColumn2;


		/// <summary>
		/// Re-entry guard for CamSettingsDataGrid_CellMouseDown; static, so it is shared by every
		/// instance of the form.
		/// </summary>
		private static bool CamSettingsDataGrid_CellMouseDown_activated = false;

        /// <summary>
        /// Positions in the list returned by Language.loadFormStrings; inserting or reordering
        /// members shifts every label below the change.
        /// </summary>
        private enum StringIndices
        {
            Settings_Video_Audio_Form,
            Audio,
            Gain,
            AudioPanel,
            Volume,
            Camera,
            Title,
            Resolution,
            Address,
            RecQuality,
            DateRec,
            Brightness,
            Contrast,
            Hidden,
            Type,
            BaudRate,
            Speed,
            System,
            RestartMessage,
            NVE_Units_Addresses,
            NVE_Addresses,
            NVE_Port,
            NVE_Remove,
            DomePanel,
            CommPorts,
            USB_Units,
            USB_Name,
            USB_Active
        }
        private DataGridViewTextBoxColumn IDCamera;
        private DataGridViewTextBoxColumn Title;
        private DataGridViewComboBoxColumn Resolution;
        private DataGridViewTextBoxColumn Address;
        private DataGridViewComboBoxColumn RecQuality;
        private DataGridViewTextBoxColumn Brightness;
        private DataGridViewTextBoxColumn Contrast;
        private DataGridViewTextBoxColumn AudioGain;
        private DataGridViewCheckBoxColumn Hidden;
        //--------------------------------------------------------------
		// Construction
		//--------------------------------------------------------------

		public Settings_Video_Audio_Form()
		{
			// The control setup must run first, because every later step fills or selects items in
			// controls it creates.
			InitializeComponent();

            setFormLanguage();

            // The combos are filled before InitData, because LoadDataStructures selects stored
            // indices in typeCombo, baudRateCombo and PlayChannelCombo and would fail or select
            // nothing on empty lists.
            InitCombos();

            // The port list must exist before LoadDataStructures looks up the stored port with
            // FindString.
            InitCommPorts();

            InitData();

            InitUSBList();
			
			// Set only after loading, so the guarded handlers treat later selection changes as
			// user input.
			isInitForm = true;

			Main_Parent.setFormStyle(this);

            // Check for Activation Key
            // ------------------------
            NVEGroup.Visible = (Main_Parent.VersionLimit > 50);
            // Dome options and the StreamActive (Hidden) column need VersionLimit above 25, NVE
            // addresses above 50; the audio panel is always shown.
            DomePanel.Visible = (Main_Parent.VersionLimit > 25);
            AudioPanel.Visible = true;
            // ------------------------
            CamSettingsDataGrid.Columns[(int)DataGridColumns.StreamActive].Visible = (Main_Parent.VersionLimit > 25);
        }

        /// <summary>
        /// Applies the current language's reading direction and puts the localized strings into the
        /// title, group boxes, labels, button and grid headers. Public so it can be called again
        /// after a language change.
        /// </summary>
        public void setFormLanguage()
        {
            if (Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage)) this.RightToLeft = RightToLeft.Yes;
            else this.RightToLeft = RightToLeft.No;
            // The form's Name selects which string list is loaded; each lookup below indexes it by
            // StringIndices position.
            Strings = Language.loadFormStrings(Name, Main_Parent.Main_Language.CurrentLanguage);
            Text = Strings[(int)StringIndices.Settings_Video_Audio_Form].ToString();
            groupBox1.Text = Strings[(int)StringIndices.System].ToString();
            PlayChannelLabel.Text = Strings[(int)StringIndices.Audio].ToString ();
            volumeLabel.Text = Strings[(int)StringIndices.Volume].ToString ();
            AudioPanel.Text = Strings[(int)StringIndices.AudioPanel].ToString();
            CamSettingsDataGrid.Columns[(int)DataGridColumns.CameraId].HeaderText = Strings[(int)StringIndices.Camera].ToString ();
            CamSettingsDataGrid.Columns[(int)DataGridColumns.Title].HeaderText = Strings[(int)StringIndices.Title].ToString ();
            CamSettingsDataGrid.Columns[(int)DataGridColumns.Resolution].HeaderText = Strings[(int)StringIndices.Resolution].ToString ();
            CamSettingsDataGrid.Columns[(int)DataGridColumns.Address].HeaderText = Strings[(int)StringIndices.Address].ToString ();
            CamSettingsDataGrid.Columns[(int)DataGridColumns.RecQuality].HeaderText = Strings[(int)StringIndices.RecQuality].ToString();
            CamSettingsDataGrid.Columns[(int)DataGridColumns.Brightness].HeaderText = Strings[(int)StringIndices.Brightness].ToString ();
            CamSettingsDataGrid.Columns[(int)DataGridColumns.Contrast].HeaderText = Strings[(int)StringIndices.Contrast].ToString ();
            CamSettingsDataGrid.Columns[(int)DataGridColumns.AudioGain].HeaderText = Strings[(int)StringIndices.Gain].ToString();
            // The StreamActive column shows the Hidden string, which matches the designer's Hidden
            // checkbox column at that position.
            CamSettingsDataGrid.Columns[(int)DataGridColumns.StreamActive].HeaderText = Strings[(int)StringIndices.Hidden].ToString();
            NVEGroup.Text = Strings[(int)StringIndices.NVE_Units_Addresses].ToString();
            NVE_Addresses.Columns[0].HeaderText = Strings[(int)StringIndices.NVE_Addresses].ToString();
            NVE_Addresses.Columns[1].HeaderText = Strings[(int)StringIndices.NVE_Port].ToString();
            USBGroup.Text = Strings[(int)StringIndices.USB_Units].ToString();
            USB_Grid.Columns[0].HeaderText = Strings[(int)StringIndices.USB_Name].ToString();
            USB_Grid.Columns[1].HeaderText = Strings[(int)StringIndices.USB_Active].ToString();
            RemoveNVE.Text = Strings[(int)StringIndices.NVE_Remove].ToString();
            typeLabel.Text = Strings[(int)StringIndices.Type].ToString();
            baudRateLabel.Text = Strings[(int)StringIndices.BaudRate].ToString();
            speedLabel.Text = Strings[(int)StringIndices.Speed].ToString();
            comPortsLabel.Text = Strings[(int)StringIndices.CommPorts].ToString();
            DomePanel.Text = Strings[(int)StringIndices.DomePanel].ToString();
        }

        //--------------------------------------------------------------
        // Initialization
        //--------------------------------------------------------------
        private void InitData()
        {
            // Fills controls and shared state from the table; the speed combo already holds the
            // speeds of the restored protocol when the next line runs.
            LoadDataStructures();

            // Select the speed in memory (at most the protocol's top speed, none without speeds)
            speedCombo.SelectedIndex = Math.Min(PTZ.speedSelected, speedCombo.Items.Count) - 1;
        }

        //--------------------------------------------------------------
        private void InitUSBList()
        {
            // Gives the USB grid one row per device reported by CaptureCards: column 0 the device
            // name, column 1 the stored active flag.
            CaptureCards.USB_DEVICE_INFO v;
            int numDevices = CaptureCards.GetUSBDevicesNum();

            USB_Grid.RowCount = numDevices;

            for (int i = 0; i < numDevices; i++)
            {
                CaptureCards.GetUSBDeviceInfo(i, out v);

                USB_Grid[0,i].Value = v.name;

                // A missing or blank flag counts as 0; any other value must be an integer, or
                // int.Parse throws.
                String n = DataBase.getParameter(TABLE_NAME, "USB#" + i + "_Active");
                if (n == null || n.Trim() == "") n = "0";
                // The checkbox cell gets an int here (0 or 1), while a user tick gives a bool,
                // which is why USB_Grid_CellEndEdit converts with Convert.ToBoolean.
                USB_Grid[1, i].Value = int.Parse(n);
            }
        }
        //--------------------------------------------------------------
        private void InitCombos()
        {
            // Fill the Type Combo
            CaptureCamera.SpeedDomeProtocol sdp;
            // SpeedDomeProtocol is a struct, so each Add boxes its own copy and reusing sdp across
            // iterations is harmless. typeCombo is Sorted, so the item positions follow the
            // displayed text and not the enum order.
            foreach (CaptureCamera.IdProtocol tipo in Enum.GetValues(typeof(CaptureCamera.IdProtocol)))
            {
                sdp.ID = tipo;
                typeCombo.Items.Add(sdp);
            }

            // Fill the baudCombo
            baudRateCombo.Items.Add(2400);
            baudRateCombo.Items.Add(4800);
            // The items are boxed ints, which lets LoadDataStructures and
            // baudRateCombo_SelectionChangeCommitted cast SelectedItem back to int.
            baudRateCombo.Items.Add(9600);


            // Replaces the designer's placeholder items. Index 0 ("---") means no playback
            // channel, and index n means camera n, which RestartAudioChannel maps to Cameras[n -
            // 1].
            PlayChannelCombo.Items.Clear();
            PlayChannelCombo.Items.Add("---");

            for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
                PlayChannelCombo.Items.Add((i + 1).ToString());

        }
        //--------------------------------------------------------------
        // Get Available COM Ports & Set in Joystick DLL
        //--------------------------------------------------------------
        private void InitCommPorts()
        {
            comPortsList.Items.Clear();

            // Fill the port list
            String[] portsList = PTZ.getPortsAvailable();
            // Items come from PTZ.getPortsAvailable; comPortsList is Sorted, so their positions
            // follow the port names and not this order.
            int i = 0;
            foreach (String port in portsList)
            {
                comPortsList.Items.Add(portsList[i]);
                i++;
            }
        }

        //--------------------------------------------------------------
        public static void readVideoFormat()
        {
            // Sets the static VideoFormat (0 for PAL, 1 for NTSC, in the order of
            // videoFormatCombo's items) from the table. A read that throws is taken as a missing
            // table, which is created.
            string x = "";

            try
            {
                x = DataBase.getParameter(TABLE_NAME, VIDEO_FORMAT_PARAMETER);

            }
            catch
            {
                createTable();
                VideoFormat = 0;
                return;

            }

            // TryParse writes 0 into VideoFormat when it fails, so the default below also covers
            // non-numeric text.
            if (Int32.TryParse(x, out VideoFormat)) return;

            // Default Value
            VideoFormat = 0;
        }

		//--------------------------------------------------------------
		private static bool createTable()
		{
			// Builds the settings table with text columns name and value. On failure it logs the
			// exception and returns false, and the callers here ignore the result.
			string [] fields ={"[name]","[value]"};
			string [] typefield ={"text","text"};
			
			try
			{
                DataBase.CreateTable(TABLE_NAME, fields, typefield, false);
				return(true);
			}
			catch (Exception e)
			{
				Main_Parent.MyConsoleWriteLine("VideoAudioSettings exception: " + e);
				return(false);
			}
		}
		//--------------------------------------------------------------
		// Load the data structures
		//--------------------------------------------------------------
		private void LoadDataStructures()
		{
            // Reads every stored setting into the controls, the PTZ static state and the grids,
            // applying a default where a value is missing or blank. The AUDIO read is used as a
            // probe: if it throws, the table is created and filled with defaults before the other
            // reads run.
            string value = "";

            try
            {
                value = DataBase.getParameter(TABLE_NAME, AUDIO_PARAMETER);
            }
            catch
            {
                createTable();
                setDefaultParameter();
                value = "0";
            }

            // Clamps the stored channel index to the combo: "" becomes 1, negatives become 0 (the
            // "---" item), and values past the end select the last camera. Example: 9 with 5
            // cameras (6 items) selects index 5.
            value = DataBase.getParameter(TABLE_NAME, CHANNEL_PARAMETER);
            if (value == null || value.Trim() == "") value = "1";
            int n=int.Parse(value);
            if (n<0) n = 0;
            // Changing SelectedIndex raises SelectedIndexChanged, whose handler has no isInitForm
            // guard, so loading can write the channel back and restart audio playback.
            if (n < PlayChannelCombo.Items.Count) PlayChannelCombo.SelectedIndex = n;
            else PlayChannelCombo.SelectedIndex = PlayChannelCombo.Items.Count-1;
			
            value = DataBase.getParameter(TABLE_NAME, VOLUME_PARAMETER);
            if (value == null || value.Trim() == "") value = "3";
            // HScrollBar.Value must lie between Minimum and Maximum, so an out-of-range stored
            // volume throws here.
            volumeScroll.Value = int.Parse(value);

            // VideoFormat must already have been set by readVideoFormat; this index is 0 or 1 for
            // the two items.
            videoFormatCombo.SelectedIndex = VideoFormat;

            // POS Dome Fields
            value = DataBase.getParameter(TABLE_NAME, PROTOCOL_PARAMETER);
            if (value == null || value.Trim() == "") value = "1";
            // The stored value is a position in the sorted type list (see
            // typeCombo_SelectionChangeCommitted), not an IdProtocol value.
            typeCombo.SelectedIndex = int.Parse(value);

            // Set Combo Speed
            PTZ.protocolSelected = (CaptureCamera.SpeedDomeProtocol)typeCombo.SelectedItem;
            setComboSpeed(PTZ.protocolSelected);

            // Restore Baud Rate
            value = DataBase.getParameter(TABLE_NAME, BAUD_PARAMETER);
            if (value == null || value.Trim() == "") value = "9600";
            // PTZ.baudRate keeps the stored rate even when it matches none of the three items; the
            // combo is then left without a selection.
            PTZ.baudRate = int.Parse(value);
            foreach (Object obj in baudRateCombo.Items)
                if ((int)obj == PTZ.baudRate) baudRateCombo.SelectedItem = obj;

            // Restore speed
            value = DataBase.getParameter(TABLE_NAME, SPEED_PARAMETER);
            if (value == null || value.Trim() == "") value = "1";
            // The stored speed is applied only for a protocol whose ID is not 0; otherwise
            // PTZ.speedSelected keeps its earlier value.
            if (PTZ.protocolSelected.ID != 0)
                PTZ.speedSelected = int.Parse(value);

            // Restore Port
            value = DataBase.getParameter(TABLE_NAME, COMM_PORT_PARAMETER);
            if (value == null || value.Trim() == "") value = "COM1";
            PTZ.portSelected = value;
            // FindString matches the first item that starts with the text, ignoring case, and
            // gives -1 when none does, which leaves nothing selected; PTZ still gets the stored
            // name.
            comPortsList.SelectedIndex = comPortsList.FindString(PTZ.portSelected);

            PTZ.SetPTZControl(PTZ.portSelected);
            
            // The camera grid and the NVE list are filled last, from Main_Parent.Cameras and from
            // the NVE keys.
            updateDataGrid();

            LoadNVEList();
		}
        //--------------------------------------------------------------
        public void updateDataGrid()
        {
            CamSettingsDataGrid.RowCount = Main_Parent.MaxCamerasFun;
            for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
            {
                // Columns 0 and 1 are CameraId and Title in DataGridColumns order.
                CamSettingsDataGrid[0, i].Value = i + 1;  // Camera No
                CamSettingsDataGrid[1, i].Value = Main_Parent.Cameras[i].Title;
                int res_aux = Main_Parent.Cameras[i].Resolution;
                CaptureCamera.GetCameraResolution res;
                // The stored int is cast to the Resolutions enum and shown by its name, which must
                // match one of the two item strings added below; a name that matches neither goes
                // to the empty DataError handler.
                res.RES_ID = (CaptureCamera.Resolutions)res_aux;
                ((DataGridViewComboBoxCell)CamSettingsDataGrid[(int)DataGridColumns.Resolution, i]).Items.Clear();
                ((DataGridViewComboBoxCell)CamSettingsDataGrid[(int)DataGridColumns.Resolution, i]).Items.Add("LOW");
                ((DataGridViewComboBoxCell)CamSettingsDataGrid[(int)DataGridColumns.Resolution, i]).Items.Add("HIGH");
                ((DataGridViewComboBoxCell)CamSettingsDataGrid[(int)DataGridColumns.Resolution, i]).Value = res.RES_ID.ToString ();

                // Address 0 means no dome and is shown as "---", which saveGridParam turns back
                // into 0.
                if (Main_Parent.Cameras[i].Address == 0)
                    CamSettingsDataGrid[(int)DataGridColumns.Address, i].Value = "---";
                else
                    CamSettingsDataGrid[(int)DataGridColumns.Address, i].Value = Main_Parent.Cameras[i].Address;
                
                // Recording Quality
                ((DataGridViewComboBoxCell)CamSettingsDataGrid[(int)DataGridColumns.RecQuality, i]).Items.Clear();
                // The quality items are the ints 1 to 5, so the stored RecQuality must be one of
                // these for the cell to accept it.
                for (int j = 1; j <= 5; j++)
                    ((DataGridViewComboBoxCell)CamSettingsDataGrid[(int)DataGridColumns.RecQuality, i]).Items.Add(j);
                ((DataGridViewComboBoxCell)CamSettingsDataGrid[(int)DataGridColumns.RecQuality, i]).Value = Main_Parent.Cameras[i].RecQuality;


                CamSettingsDataGrid[(int)DataGridColumns.Brightness, i].Value = Main_Parent.Cameras[i].Brightness;
                CamSettingsDataGrid[(int)DataGridColumns.Contrast, i].Value = Main_Parent.Cameras[i].Contrast;
                CamSettingsDataGrid[(int)DataGridColumns.AudioGain, i].Value = Main_Parent.Cameras[i].AudioGain;

                if (Main_Parent.Cameras[i].soundDevice != null)
                {
                    if (Main_Parent.Cameras[i].AudioGain > 0)
                    {
                        Main_Parent.Cameras[i].soundDevice.startCapture();
                        // Gain runs 0 to 100 and is doubled for the card. Example: 40 gives 80.
                        CaptureCards.SetGain(i, Main_Parent.Cameras[i].AudioGain * 2);
                    }
                    else
                    {
                        Main_Parent.Cameras[i].soundDevice.stopCapture();
                    }
                }
                else
                {
                    CamSettingsDataGrid[(int)DataGridColumns.AudioGain, i].Value = "-";
                    Main_Parent.Cameras[i].AudioGain = 0;
                }

                CamSettingsDataGrid[(int)DataGridColumns.StreamActive, i].Value = Main_Parent.Cameras[i].Hidden;
            }
        }

        //--------------------------------------------------------------
        // Event Handlers
        //--------------------------------------------------------------
        private void CamSettingsDataGrid_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == (int)DataGridColumns.Resolution ||
                e.ColumnIndex == (int)DataGridColumns.RecQuality)
                saveComboGridParam(e.RowIndex, e.ColumnIndex, comboRef);
            else
                saveGridParam(e.RowIndex, e.ColumnIndex);
        }
        private void CamSettingsDataGrid_CellEnter(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row and is ignored.
            if ((isInitForm) && (e.RowIndex >= 0))
            {
                camSel = e.RowIndex;
            }
        }
        private void CamSettingsDataGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid's combo editing control derives from ComboBox, while the text editor
            // derives from TextBox and is skipped, so comboRef always holds the last combo editor.
            if (e.Control.GetType().BaseType != typeof(System.Windows.Forms.ComboBox)) return;
            comboRef = (ComboBox)e.Control;
        }


        /// <summary>
        /// Saves a Resolution or RecQuality choice for camera row to Main_Parent.Cameras and the
        /// table, and flags a restart. auxCombo must be the editor of the cell just edited.
        /// </summary>
        private void saveComboGridParam(int row, int col, ComboBox auxCombo)
        {
            int valAux;

            switch (col)
            {
                // Resolution Changed
                case (int)DataGridColumns.Resolution:
                    // Index 0 is "LOW" and 1 is "HIGH", stored as the int resolution value.
                    valAux = auxCombo.SelectedIndex;
                    Main_Parent.Cameras[row].Resolution = valAux;
                    DataBase.setParameter(TABLE_NAME, "CAMERA#" + row + "_Resolution", Main_Parent.Cameras[row].Resolution.ToString());
                    ToBeRestart = true;
                   break;
                case (int)DataGridColumns.RecQuality:
                    // If the chosen quality is not supported, the first supported level from 1 to
                    // 5 is selected (5 when none is). Example: 4 is picked, 1 is unsupported and 2
                    // is supported, so 2 is stored.
                    if (CaptureCards.isVideoStreamQualitySupported(row, auxCombo.SelectedIndex + 1) != 1)
                    {
                        int qual = 1;
                        // The loop stops at the first level the card reports as 1 (supported) or
                        // at 5, whichever comes first.
                        for (; ((CaptureCards.isVideoStreamQualitySupported(row, qual) != 1) && (qual < 5)); qual++) ;
                        auxCombo.SelectedIndex = qual - 1;
                    }
                    // Items start at quality 1, so the index is shifted by one. Example: index 2
                    // gives quality 3.
                    valAux = auxCombo.SelectedIndex + 1;
                    Main_Parent.Cameras[row].RecQuality = valAux;
                    ((DataGridViewComboBoxCell)CamSettingsDataGrid[(int)DataGridColumns.RecQuality, row]).Value = valAux;
                    DataBase.setParameter(TABLE_NAME, "CAMERA#" + row + "_RecQuality", Main_Parent.Cameras[row].RecQuality.ToString());
                    ToBeRestart = true;
                    break;
            }
        }
        //--------------------------------------------------------------
        private void saveGridParam(int row, int col)
        {
            int valAux = 0;
            bool valBool;
            switch (col)
            {
                // Title
                case (int)DataGridColumns.Title:
                    // An emptied title cell is ignored, so the camera keeps its stored title.
                    if (CamSettingsDataGrid[1, row].Value == null) break;
                    // Titles longer than 16 characters are cut to 16, matching the column's
                    // MaxInputLength.
                    if (CamSettingsDataGrid[col, row].Value.ToString().Length > 15)
                        CamSettingsDataGrid[col, row].Value = CamSettingsDataGrid[col, row].Value.ToString().Substring(0, 16);
                    Main_Parent.Cameras[row].Title = CamSettingsDataGrid[col, row].Value.ToString();
                    DataBase.setParameter(TABLE_NAME, "CAMERA#" + row + "_Title", Main_Parent.Cameras[row].Title);
                    Main_Parent.Interface_Sent.updateTitleCamera(row, Sent_Main.DisplayMode_);
                    break;

                // Dome Address
                case (int)DataGridColumns.Address:
                    // A null, "---", empty or non-numeric address becomes 0, and values above 254
                    // become 254. Example: "300" is stored as 254, "abc" as 0 and shown as "---".
                    if (CamSettingsDataGrid[col, row].Value == null ||
                        CamSettingsDataGrid[col, row].Value.ToString().CompareTo("---") == 0 ||
                        CamSettingsDataGrid[col, row].Value.ToString() == "")
                        valAux = 0;
                    else if (!Int32.TryParse(CamSettingsDataGrid[col, row].Value.ToString(), out valAux))
                        valAux = 0;

                    if (valAux > 254) valAux = 254;

                    Main_Parent.Cameras[row].Address = valAux;
                    DataBase.setParameter(TABLE_NAME, "CAMERA#" + row + "_Address", Main_Parent.Cameras[row].Address.ToString());
                    if (valAux == 0) CamSettingsDataGrid[col, row].Value = "---";
                    else CamSettingsDataGrid[col, row].Value = valAux;

                    ToBeRestart = true;
                    break;


                // Brightness
                case (int)DataGridColumns.Brightness:

                    // Non-numeric input becomes 50 and the value is clamped to 0..100 before it is
                    // scaled to 0..255 for the card. Example: 50 gives 50*255/100 = 127 with
                    // integer division.
                    if (!Int32.TryParse(CamSettingsDataGrid[col, row].Value.ToString(), out valAux))
                        valAux = 50;

                    if (valAux < 0) valAux = 0;
                    if (valAux > 100) valAux = 100;

                    Main_Parent.Cameras[row].Brightness = valAux;
                    CaptureCards.SetBrightness(row, Main_Parent.Cameras[row].Brightness * 255 / 100);
                    DataBase.setParameter(TABLE_NAME, "CAMERA#" + row + "_Brightness", Main_Parent.Cameras[row].Brightness.ToString());
                    break;


                // Contrast
                case (int)DataGridColumns.Contrast:

                    if (!Int32.TryParse(CamSettingsDataGrid[col, row].Value.ToString(), out valAux))
                        valAux = 50;

                    if (valAux < 0) valAux = 0;
                    if (valAux > 100) valAux = 100;

                    Main_Parent.Cameras[row].Contrast = valAux;
                    CaptureCards.SetContrast(row, Main_Parent.Cameras[row].Contrast * 255 / 100);
                    DataBase.setParameter(TABLE_NAME, "CAMERA#" + row + "_Contrast", Main_Parent.Cameras[row].Contrast.ToString());
                    break;


                // Gain
                case (int)DataGridColumns.AudioGain:
                    // Without a sound device, gain is fixed at 0 and shown as "-", and nothing is
                    // written to the table.
                    if (Main_Parent.Cameras[row].soundDevice == null)
                    {
                        CamSettingsDataGrid[(int)DataGridColumns.AudioGain, row].Value = "-";
                        Main_Parent.Cameras[row].AudioGain = 0;
                        break;
                    }

                    // Same parsing and clamping as brightness; the card gets the value doubled, so
                    // 0..100 becomes 0..200.
                    if (!Int32.TryParse(CamSettingsDataGrid[col, row].Value.ToString(), out valAux))
                        valAux = 50;

                    if (valAux < 0) valAux = 0;
                    if (valAux > 100) valAux = 100;

                    Main_Parent.Cameras[row].AudioGain = valAux;
                    DataBase.setParameter(TABLE_NAME, "CAMERA#" + row + "_Gain", valAux.ToString());

                    CaptureCards.SetGain(row, Main_Parent.Cameras[row].AudioGain * 2);

                    ToBeRestart = true;
                    break;

                // Stream Active
                case (int)DataGridColumns.StreamActive:
                    // The checkbox cell holds a bool here; it is stored as "1" or "0".
                    valBool = (bool)CamSettingsDataGrid[col, row].Value;
                    Main_Parent.Cameras[row].Hidden = valBool;
                    if (valBool)
                        DataBase.setParameter(TABLE_NAME, "CAMERA#" + row + "_Hidden", "1");
                    else
                        DataBase.setParameter(TABLE_NAME, "CAMERA#" + row + "_Hidden", "0");

                    ToBeRestart = true;
                    break;

            }
        }
        //--------------------------------------------------------------
        private void update_BAUD_Selected(int index)
        {
            // Maps the baud combo position to the three rates added in InitCombos; any other index
            // leaves PTZ.baudRate as it is.
            switch (index)
            {
                case 0:
                    PTZ.baudRate = 2400;
                    break;
                case 1:
                    PTZ.baudRate = 4800;
                    break;
                case 2:
                    PTZ.baudRate = 9600;
                    break;
            }
        }
        //--------------------------------------------------------------
        private void setComboSpeed(CaptureCamera.SpeedDomeProtocol idProtocol)
        {
            speedCombo.Enabled = true;
            int s = 0;
            switch (idProtocol.ID)
            {
                // Pelco Protocols
                case CaptureCamera.IdProtocol.PelcoD:
                case CaptureCamera.IdProtocol.PelcoP:
                    s = 63;
                    break;

                // Fastrax Protocols
                case CaptureCamera.IdProtocol.Fastrax:
                    s = 7;
                    break;

            }
            speedCombo.Items.Clear();

            // Two speeds would be shown as the words SLOW and FAST instead of numbers.
            if (s == 2)
            {
                speedCombo.Items.Add("SLOW");
                speedCombo.Items.Add("FAST");
            }
            else
            {
                for (int i = 1; i <= s; i++)
                    speedCombo.Items.Add(i);
            }

            
            if (s > 0)
                speedCombo.SelectedIndex = 0;


       }
        //--------------------------------------------------------------
        private void setDefaultParameter()
        {
            DataBase.setParameter(TABLE_NAME, AUDIO_PARAMETER, "0");
            DataBase.setParameter(TABLE_NAME, CHANNEL_PARAMETER, "0");
            DataBase.setParameter(TABLE_NAME, VOLUME_PARAMETER, "50");
            DataBase.setParameter(TABLE_NAME, VIDEO_FORMAT_PARAMETER, (Convert.ToString(0)));
            for (int x = 0; x < Main_Parent.MaxCamerasFun; ++x)
            {
                DataBase.setParameter(TABLE_NAME, "CAMERA#" + x + "_Brightness", "50");
                DataBase.setParameter(TABLE_NAME, "CAMERA#" + x + "_Contrast", "50");
                DataBase.setParameter(TABLE_NAME, "CAMERA#" + x + "_Resolution", "0");
                DataBase.setParameter(TABLE_NAME, "CAMERA#" + x + "_Address", "0");
            }

            DataBase.setParameter(TABLE_NAME, BAUD_PARAMETER, (Convert.ToString(9600)));
            DataBase.setParameter(TABLE_NAME, SPEED_PARAMETER, "25");
        }
        //--------------------------------------------------------------
        private void videoFormatCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Skipped during loading, where LoadDataStructures sets the index from VideoFormat
            // itself.
            if (isInitForm)
            {
                VideoFormat = videoFormatCombo.SelectedIndex;
                DataBase.setParameter(TABLE_NAME, VIDEO_FORMAT_PARAMETER, videoFormatCombo.SelectedIndex.ToString());
                ToBeRestart = true;
            }
        }
        
        private void volumeScroll_MouseLeave(object sender, System.EventArgs e)
        {
            // Writes the scroll bar value only when isActiveEvent is set, and then clears the
            // flag.
            if (isActiveEvent)
            {
                DataBase.setParameter(TABLE_NAME, VOLUME_PARAMETER, volumeScroll.Value.ToString());
                isActiveEvent = false;
            }
        }

        /// <summary>
        /// Stores the new channel index and restarts playback at once; there is no isInitForm
        /// guard, so this also runs when loading changes the selection.
        /// </summary>
        private void PlayChannelCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataBase.setParameter(TABLE_NAME, CHANNEL_PARAMETER, PlayChannelCombo.SelectedIndex.ToString());
            RestartAudioChannel();

        }

        //--------------------------------------------------------------
        // Start Channel Audio Playback
        //--------------------------------------------------------------
        public void RestartAudioChannel()
        {
            string value = "";
            value = DataBase.getParameter(TABLE_NAME, CHANNEL_PARAMETER);
            if (value == null || value.Trim() == "") value = "0";
            int chlAudio = int.Parse(value) - 1;

            SoundPlayer.stopPlayback();

            if (chlAudio >= 0)
            {
                value = DataBase.getParameter(TABLE_NAME, VOLUME_PARAMETER);
                if (value == null || value.Trim() == "") value = "3";
                int vol = int.Parse(value);

                // Cameras without a sound device are skipped silently, leaving playback stopped.
                if (Main_Parent.Cameras[chlAudio].soundDevice != null)
                    SoundPlayer.startPlayback(Main_Parent.Cameras[chlAudio].soundDevice, vol);
            }
        }

        /// <summary>
        /// Clears the row whose index CellClick put into the hidden NVE_ID box and deletes its
        /// keys, then saves and reloads the list to renumber the remaining entries. A header click
        /// stores -1, which the id &gt;= 0 test rejects.
        /// </summary>
        private void RemoveNVE_Click(object sender, EventArgs e)
        {
            int id = 0;
            
            if (int.TryParse(NVE_ID.Text, out id) && id >= 0)
            {
                NVE_Addresses[0, id].Value = "";
                NVE_Addresses[1, id].Value = "";
                NVE_ID.Text = "";
                DataBase.delParameter(TABLE_NAME, "NVE_#"+id+"_Addr");
                DataBase.delParameter(TABLE_NAME, "NVE_#" + id + "_Port");
            }

            SaveNVEList();
            LoadNVEList();
        }

        private void LoadNVEList()
        {
            // Loads the NVE_TOT# entries into the grid rows 0 to n-1, skipping entries whose
            // address or port is empty. A missing or non-numeric total leaves a single empty row.
            string value = DataBase.getParameter(TABLE_NAME, "NVE_TOT#");
            int n = 0;
            // One row is kept empty for a new entry. Each loaded entry grows the count to i+2, so the
            // empty row stays last.
            NVE_Addresses.RowCount = 1;
            if (Int32.TryParse(value, out n))
            {
                int i = 0;
                if (n > 0)
                {
                    for (i = 0; i < n; i++)
                    {
                        string addr, port;
                        addr = DataBase.getParameter(TABLE_NAME, "NVE_#" + i + "_Addr");
                        port = DataBase.getParameter(TABLE_NAME, "NVE_#" + i + "_Port");
                        if (addr != "" && port != "")
                        {
                            NVE_Addresses.RowCount = i+2;
                            NVE_Addresses[0, i].Value = addr;
                            NVE_Addresses[1, i].Value = port;
                        }
                    }
                }
                else
                {
                    // A total of 0 or below blanks the one remaining row.
                    NVE_Addresses[0,i].Value = "";
                    NVE_Addresses[1,i].Value = "";
                }
            }
        }

        /// <summary>
        /// Writes each grid row except the last (empty) one that has both an address and a port,
        /// renumbering them from 0 without gaps, then stores the count. Example: rows A, blank, B
        /// are saved as #0 A and #1 B with total 2. Keys at n or above from earlier saves stay in
        /// the table, but LoadNVEList reads only the first n.
        /// </summary>
        private void SaveNVEList()
        {
            int n = 0;

            // Save all un-empty NVE
            for (int i = 0; i < NVE_Addresses.RowCount-1; i++)
            {
                // Null cells are turned into "" so that the ToString calls below do not throw.
                if (NVE_Addresses[0, i].Value == null) { NVE_Addresses[0, i].Value = ""; }
                if (NVE_Addresses[1, i].Value == null) { NVE_Addresses[1, i].Value = ""; }
                if (NVE_Addresses[0, i].Value.ToString() != "" && NVE_Addresses[1, i].Value.ToString() != "")
                {   
                    DataBase.setParameter(TABLE_NAME, "NVE_#" + n + "_Addr", NVE_Addresses[0, i].Value.ToString());
                    DataBase.setParameter(TABLE_NAME, "NVE_#" + n + "_Port", NVE_Addresses[1, i].Value.ToString());
                    n++;
                }
            }
            DataBase.setParameter(TABLE_NAME, "NVE_TOT#", n.ToString());
            // Each save flags a restart, so even a Remove click with nothing selected sets it.
            ToBeRestart = true;
        }

        private void NVE_Addresses_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e == null) return;

            // An entry typed into the empty last row gets a new empty row below.
            if (e.RowIndex == NVE_Addresses.RowCount - 1) NVE_Addresses.RowCount++;

            // IP Address
            //-----------
            if (NVE_Addresses[0, e.RowIndex].Value == null) NVE_Addresses[0, e.RowIndex].Value = "127.0.0.1";
            if (Services.ServerNameRegex.Match(NVE_Addresses[0, e.RowIndex].Value.ToString()).Success)
            {
                NVE_ID.Text = "";
                SaveNVEList();
            } else
                NVE_Addresses[0, e.RowIndex].Value = "127.0.0.1";

            // Port
            //------
            int port = 0;
            // The port is clamped to 1..65535. Non-numeric text becomes "0", which is not empty,
            // so SaveNVEList still stores that row.
            if (Int32.TryParse(Convert.ToString(NVE_Addresses[1, e.RowIndex].Value), out port))
            {
                if (port < 1) port = 1;
                if (port > 65535) port = 65535;
                NVE_Addresses[1, e.RowIndex].Value = port;

                NVE_ID.Text = "";
                SaveNVEList();
            } else
            {
                NVE_Addresses[1, e.RowIndex].Value = "0";
                SaveNVEList();
            }
        }

        /// <summary>
        /// Remembers the clicked row (-1 for the header) for RemoveNVE_Click in the hidden NVE_ID
        /// box.
        /// </summary>
        private void NVE_Addresses_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            NVE_ID.Text = e.RowIndex.ToString();
        }

        /// <summary>
        /// When a restart is pending, hides the form, lets queued messages run, restarts the
        /// service, hides the loading screen and reloads this form's data. In every case it then
        /// refreshes the camera combo and the external video outputs.
        /// </summary>
        private void Settings_Video_Audio_Form_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            videoFormatCombo.Focus();

            if (ToBeRestart)
            {
                Hide();
                // DoEvents lets the hide repaint before the restart call blocks the UI thread.
                Application.DoEvents();

                Main_Parent.Interface_Sent.restartService();
                Main_Parent.S_Loading.Hide();

                Application.DoEvents();

                ToBeRestart = false;

                // InitData runs again, so the controls and PTZ state are reread from the table
                // after the restart.
                InitData();
            }

            Sent_Main.S_Controller.initCameraCombo();
            Sent_Main.S_Relations.initOutputExtVideo();

            Cursor.Current = Cursors.Default;
            Hide();
        }

        /// <summary>
        /// Stores the active flag of the edited USB row as "1" or "0" and flags a restart; the key
        /// uses the row index, which matches the device index InitUSBList used.
        /// </summary>
        private void USB_Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            bool status = Convert.ToBoolean(USB_Grid[1, e.RowIndex].Value);	// the 0 or 1 loaded, or the ticked bool
            int row = e.RowIndex;

            if (status)
                DataBase.setParameter(TABLE_NAME, "USB#" + row + "_Active", "1");
            else
                DataBase.setParameter(TABLE_NAME, "USB#" + row + "_Active", "0");

            ToBeRestart = true;
        }

        /// <summary>
        /// An attached DataError handler keeps DataGridView from showing its default error dialog;
        /// bad cell values are dropped without a message.
        /// </summary>
        private void CamSettingsDataGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void USB_Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        private void NVE_Addresses_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// A right-click on the camera number or title cell opens the capture device property
        /// dialog for that row. The static flag is set around the call, so a mouse-down delivered
        /// during it returns at once.
        /// </summary>
        private void CamSettingsDataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (CamSettingsDataGrid_CellMouseDown_activated) return;

            int rowIdx = e.RowIndex;
            // Only columns 0 and 1 react, and the header row (-1) is ignored.
            if (e.ColumnIndex > 1 || rowIdx < 0) return;
            CamSettingsDataGrid_CellMouseDown_activated = true;
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
                CaptureCards.ShowUSBDialogProperty(rowIdx, Sent_Main.CamHandle);
            CamSettingsDataGrid_CellMouseDown_activated = false;
        }

        private void baudRateCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The stored text is the int's ToString, such as "4800", which LoadDataStructures
            // parses back and matches against the items.
            DataBase.setParameter(TABLE_NAME, BAUD_PARAMETER, baudRateCombo.SelectedItem.ToString());
            PTZ.baudRate = (int)baudRateCombo.SelectedItem;

            ToBeRestart = true;
        }

        private void speedCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (isInitForm)
            {
                // Speed items are 1..s in order, so the index plus one equals the displayed speed.
                int speed = speedCombo.SelectedIndex + 1;
                DataBase.setParameter(TABLE_NAME, SPEED_PARAMETER, speed.ToString());
                PTZ.speedSelected = speed;
            }
        }

        /// <summary>
        /// Points PTZ control at the newly chosen port before storing its name; no restart is
        /// flagged.
        /// </summary>
        private void comPortsList_SelectionChangeCommitted(object sender, EventArgs e)
        {
            PTZ.portSelected = comPortsList.SelectedItem.ToString();
            PTZ.SetPTZControl(PTZ.portSelected);
            DataBase.setParameter(TABLE_NAME, COMM_PORT_PARAMETER, PTZ.portSelected);
        }

        private void typeCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (isInitForm)
            {
                // Index 0 counts as no protocol: the speed combo is disabled and 0 is stored. Any
                // other choice stores speed 25, or the protocol's top speed when it has fewer.
                if (typeCombo.SelectedIndex > 0)
                {
                    PTZ.protocolSelected = (CaptureCamera.SpeedDomeProtocol)typeCombo.SelectedItem;
                    setComboSpeed(PTZ.protocolSelected);
                    DataBase.setParameter(TABLE_NAME, PROTOCOL_PARAMETER, typeCombo.SelectedIndex.ToString());
                    // Standard Speed
                    if (isInitForm) DataBase.setParameter(TABLE_NAME, SPEED_PARAMETER, Math.Min(25, speedCombo.Items.Count).ToString());
                }
                else
                {
                    speedCombo.SelectedIndex = -1;
                    speedCombo.Enabled = false;
                    DataBase.setParameter(TABLE_NAME, PROTOCOL_PARAMETER, "0");
                    if (isInitForm) DataBase.setParameter(TABLE_NAME, SPEED_PARAMETER, "0");
                }
            }
        }

        /// <summary>
        /// Column positions of CamSettingsDataGrid in the designer's AddRange order; StreamActive
        /// is the Hidden checkbox column.
        /// </summary>
        private enum DataGridColumns
        {
            CameraId, Title, Resolution, Address,
            RecQuality, Brightness, Contrast, AudioGain, StreamActive
        };

        /// <summary>
        /// Releases designer components when disposing, then lets the base Form release the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Creates the controls, lays them out and wires the event handlers. The column order added
        /// to CamSettingsDataGrid must stay in step with DataGridColumns, and the PlayChannelCombo
        /// and typeCombo items here are replaced at run time by InitCombos.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.formatVideoLabel = new System.Windows.Forms.Label();
            this.videoFormatCombo = new System.Windows.Forms.ComboBox();
            this.volumeLabel = new System.Windows.Forms.Label();
            this.volumeScroll = new System.Windows.Forms.HScrollBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.speedCombo = new System.Windows.Forms.ComboBox();
            this.typeCombo = new System.Windows.Forms.ComboBox();
            this.baudRateCombo = new System.Windows.Forms.ComboBox();
            this.speedLabel = new System.Windows.Forms.Label();
            this.typeLabel = new System.Windows.Forms.Label();
            this.baudRateLabel = new System.Windows.Forms.Label();
            this.CamSettingsDataGrid = new System.Windows.Forms.DataGridView();
            this.DomePanel = new System.Windows.Forms.GroupBox();
            this.comPortsLabel = new System.Windows.Forms.Label();
            this.comPortsList = new System.Windows.Forms.ComboBox();
            this.AudioPanel = new System.Windows.Forms.GroupBox();
            this.PlayChannelLabel = new System.Windows.Forms.Label();
            this.PlayChannelCombo = new System.Windows.Forms.ComboBox();
            this.NVEGroup = new System.Windows.Forms.GroupBox();
            this.NVE_Addresses = new System.Windows.Forms.DataGridView();
            this.NVE_Address = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NVE_Port = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NVE_ID = new System.Windows.Forms.TextBox();
            this.RemoveNVE = new System.Windows.Forms.Button();
            this.USBGroup = new System.Windows.Forms.GroupBox();
            this.USB_Grid = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.IDCamera = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Title = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Resolution = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Address = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RecQuality = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Brightness = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Contrast = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AudioGain = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Hidden = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CamSettingsDataGrid)).BeginInit();
            this.DomePanel.SuspendLayout();
            this.AudioPanel.SuspendLayout();
            this.NVEGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NVE_Addresses)).BeginInit();
            this.USBGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.USB_Grid)).BeginInit();
            this.SuspendLayout();
            // 
            // formatVideoLabel
            // 
            this.formatVideoLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.formatVideoLabel.Location = new System.Drawing.Point(6, 28);
            this.formatVideoLabel.Name = "formatVideoLabel";
            this.formatVideoLabel.Size = new System.Drawing.Size(95, 18);
            this.formatVideoLabel.TabIndex = 0;
            this.formatVideoLabel.Text = "PAL/NTSC";
            this.formatVideoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // videoFormatCombo
            // 
            this.videoFormatCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.videoFormatCombo.FormattingEnabled = true;
            this.videoFormatCombo.Items.AddRange(new object[] {
            "PAL",
            "NTSC"});
            this.videoFormatCombo.Location = new System.Drawing.Point(86, 28);
            this.videoFormatCombo.Name = "videoFormatCombo";
            this.videoFormatCombo.Size = new System.Drawing.Size(78, 21);
            this.videoFormatCombo.TabIndex = 1;
            this.videoFormatCombo.SelectedIndexChanged += new System.EventHandler(this.videoFormatCombo_SelectedIndexChanged);
            // 
            // volumeLabel
            // 
            this.volumeLabel.AutoSize = true;
            this.volumeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.volumeLabel.Location = new System.Drawing.Point(6, 52);
            this.volumeLabel.Name = "volumeLabel";
            this.volumeLabel.Size = new System.Drawing.Size(65, 13);
            this.volumeLabel.TabIndex = 12;
            this.volumeLabel.Text = "Play Volume";
            this.volumeLabel.Visible = false;
            // 
            // volumeScroll
            // 
            this.volumeScroll.Location = new System.Drawing.Point(6, 73);
            this.volumeScroll.Name = "volumeScroll";
            this.volumeScroll.Size = new System.Drawing.Size(156, 15);
            this.volumeScroll.TabIndex = 11;
            this.volumeScroll.Visible = false;
            this.volumeScroll.MouseLeave += new System.EventHandler(this.volumeScroll_MouseLeave);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.videoFormatCombo);
            this.groupBox1.Controls.Add(this.formatVideoLabel);
            this.groupBox1.Location = new System.Drawing.Point(229, 462);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(170, 105);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "System";
            // 
            // speedCombo
            // 
            this.speedCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.speedCombo.FormattingEnabled = true;
            this.speedCombo.Location = new System.Drawing.Point(111, 108);
            this.speedCombo.Name = "speedCombo";
            this.speedCombo.Size = new System.Drawing.Size(102, 21);
            this.speedCombo.TabIndex = 23;
            this.speedCombo.SelectionChangeCommitted += new System.EventHandler(this.speedCombo_SelectionChangeCommitted);
            // 
            // typeCombo
            // 
            this.typeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeCombo.FormattingEnabled = true;
            this.typeCombo.Location = new System.Drawing.Point(111, 55);
            this.typeCombo.Name = "typeCombo";
            this.typeCombo.Size = new System.Drawing.Size(102, 21);
            this.typeCombo.Sorted = true;
            this.typeCombo.TabIndex = 22;
            this.typeCombo.SelectionChangeCommitted += new System.EventHandler(this.typeCombo_SelectionChangeCommitted);
            // 
            // baudRateCombo
            // 
            this.baudRateCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baudRateCombo.FormattingEnabled = true;
            this.baudRateCombo.Location = new System.Drawing.Point(111, 80);
            this.baudRateCombo.Name = "baudRateCombo";
            this.baudRateCombo.Size = new System.Drawing.Size(102, 21);
            this.baudRateCombo.TabIndex = 21;
            this.baudRateCombo.SelectionChangeCommitted += new System.EventHandler(this.baudRateCombo_SelectionChangeCommitted);
            // 
            // speedLabel
            // 
            this.speedLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.speedLabel.Location = new System.Drawing.Point(-2, 110);
            this.speedLabel.Name = "speedLabel";
            this.speedLabel.Size = new System.Drawing.Size(82, 18);
            this.speedLabel.TabIndex = 19;
            this.speedLabel.Text = "Speed:";
            this.speedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // typeLabel
            // 
            this.typeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.typeLabel.Location = new System.Drawing.Point(-3, 58);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new System.Drawing.Size(83, 18);
            this.typeLabel.TabIndex = 18;
            this.typeLabel.Text = "Type:";
            this.typeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // baudRateLabel
            // 
            this.baudRateLabel.Location = new System.Drawing.Point(-5, 84);
            this.baudRateLabel.Name = "baudRateLabel";
            this.baudRateLabel.Size = new System.Drawing.Size(85, 18);
            this.baudRateLabel.TabIndex = 17;
            this.baudRateLabel.Text = "Baud Rate:";
            this.baudRateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CamSettingsDataGrid
            // 
            this.CamSettingsDataGrid.AllowUserToAddRows = false;
            this.CamSettingsDataGrid.AllowUserToDeleteRows = false;
            this.CamSettingsDataGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.CamSettingsDataGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.CamSettingsDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.CamSettingsDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IDCamera,
            this.Title,
            this.Resolution,
            this.Address,
            this.RecQuality,
            this.Brightness,
            this.Contrast,
            this.AudioGain,
            this.Hidden});
            this.CamSettingsDataGrid.Location = new System.Drawing.Point(4, 6);
            this.CamSettingsDataGrid.MultiSelect = false;
            this.CamSettingsDataGrid.Name = "CamSettingsDataGrid";
            this.CamSettingsDataGrid.RowHeadersVisible = false;
            this.CamSettingsDataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.CamSettingsDataGrid.Size = new System.Drawing.Size(878, 450);
            this.CamSettingsDataGrid.TabIndex = 26;
            this.CamSettingsDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.CamSettingsDataGrid_CellMouseDown);
            this.CamSettingsDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.CamSettingsDataGrid_CellEndEdit);
            this.CamSettingsDataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.CamSettingsDataGrid_DataError);
            this.CamSettingsDataGrid.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.CamSettingsDataGrid_EditingControlShowing);
            this.CamSettingsDataGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.CamSettingsDataGrid_CellEnter);
            // 
            // DomePanel
            // 
            this.DomePanel.BackColor = System.Drawing.Color.Transparent;
            this.DomePanel.Controls.Add(this.comPortsLabel);
            this.DomePanel.Controls.Add(this.comPortsList);
            this.DomePanel.Controls.Add(this.speedCombo);
            this.DomePanel.Controls.Add(this.baudRateLabel);
            this.DomePanel.Controls.Add(this.typeLabel);
            this.DomePanel.Controls.Add(this.speedLabel);
            this.DomePanel.Controls.Add(this.typeCombo);
            this.DomePanel.Controls.Add(this.baudRateCombo);
            this.DomePanel.Location = new System.Drawing.Point(4, 462);
            this.DomePanel.Name = "DomePanel";
            this.DomePanel.Size = new System.Drawing.Size(219, 212);
            this.DomePanel.TabIndex = 27;
            this.DomePanel.TabStop = false;
            this.DomePanel.Text = "Dome Options";
            // 
            // comPortsLabel
            // 
            this.comPortsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comPortsLabel.Location = new System.Drawing.Point(7, 31);
            this.comPortsLabel.Name = "comPortsLabel";
            this.comPortsLabel.Size = new System.Drawing.Size(73, 18);
            this.comPortsLabel.TabIndex = 32;
            this.comPortsLabel.Text = "Com Port:";
            this.comPortsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comPortsList
            // 
            this.comPortsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comPortsList.FormattingEnabled = true;
            this.comPortsList.Location = new System.Drawing.Point(111, 28);
            this.comPortsList.Name = "comPortsList";
            this.comPortsList.Size = new System.Drawing.Size(102, 21);
            this.comPortsList.Sorted = true;
            this.comPortsList.TabIndex = 31;
            this.comPortsList.SelectionChangeCommitted += new System.EventHandler(this.comPortsList_SelectionChangeCommitted);
            // 
            // AudioPanel
            // 
            this.AudioPanel.BackColor = System.Drawing.Color.Transparent;
            this.AudioPanel.Controls.Add(this.PlayChannelLabel);
            this.AudioPanel.Controls.Add(this.PlayChannelCombo);
            this.AudioPanel.Controls.Add(this.volumeLabel);
            this.AudioPanel.Controls.Add(this.volumeScroll);
            this.AudioPanel.Location = new System.Drawing.Point(229, 570);
            this.AudioPanel.Name = "AudioPanel";
            this.AudioPanel.Size = new System.Drawing.Size(170, 104);
            this.AudioPanel.TabIndex = 28;
            this.AudioPanel.TabStop = false;
            this.AudioPanel.Text = "Audio Options";
            // 
            // PlayChannelLabel
            // 
            this.PlayChannelLabel.AutoSize = true;
            this.PlayChannelLabel.Location = new System.Drawing.Point(6, 24);
            this.PlayChannelLabel.Name = "PlayChannelLabel";
            this.PlayChannelLabel.Size = new System.Drawing.Size(69, 13);
            this.PlayChannelLabel.TabIndex = 17;
            this.PlayChannelLabel.Text = "Play Channel";
            // 
            // PlayChannelCombo
            // 
            this.PlayChannelCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PlayChannelCombo.FormattingEnabled = true;
            this.PlayChannelCombo.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7"});
            this.PlayChannelCombo.Location = new System.Drawing.Point(84, 20);
            this.PlayChannelCombo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.PlayChannelCombo.Name = "PlayChannelCombo";
            this.PlayChannelCombo.Size = new System.Drawing.Size(78, 21);
            this.PlayChannelCombo.TabIndex = 16;
            this.PlayChannelCombo.SelectedIndexChanged += new System.EventHandler(this.PlayChannelCombo_SelectedIndexChanged);
            // 
            // NVEGroup
            // 
            this.NVEGroup.BackColor = System.Drawing.Color.Transparent;
            this.NVEGroup.Controls.Add(this.NVE_Addresses);
            this.NVEGroup.Controls.Add(this.NVE_ID);
            this.NVEGroup.Controls.Add(this.RemoveNVE);
            this.NVEGroup.Location = new System.Drawing.Point(645, 462);
            this.NVEGroup.Name = "NVEGroup";
            this.NVEGroup.Size = new System.Drawing.Size(237, 212);
            this.NVEGroup.TabIndex = 29;
            this.NVEGroup.TabStop = false;
            this.NVEGroup.Text = "NVE Units Addresses";
            // 
            // NVE_Addresses
            // 
            this.NVE_Addresses.AllowUserToAddRows = false;
            this.NVE_Addresses.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.NVE_Addresses.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NVE_Address,
            this.NVE_Port});
            this.NVE_Addresses.Location = new System.Drawing.Point(8, 19);
            this.NVE_Addresses.Name = "NVE_Addresses";
            this.NVE_Addresses.RowHeadersVisible = false;
            this.NVE_Addresses.Size = new System.Drawing.Size(220, 155);
            this.NVE_Addresses.TabIndex = 5;
            this.NVE_Addresses.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.NVE_Addresses_CellClick);
            this.NVE_Addresses.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.NVE_Addresses_CellEndEdit);
            this.NVE_Addresses.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.NVE_Addresses_DataError);
            // 
            // NVE_Address
            // 
            this.NVE_Address.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.NVE_Address.HeaderText = "NVE Address";
            this.NVE_Address.MinimumWidth = 135;
            this.NVE_Address.Name = "NVE_Address";
            this.NVE_Address.Width = 135;
            // 
            // NVE_Port
            // 
            this.NVE_Port.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.NVE_Port.HeaderText = "NVE Port";
            this.NVE_Port.MinimumWidth = 75;
            this.NVE_Port.Name = "NVE_Port";
            this.NVE_Port.Width = 76;
            // 
            // NVE_ID
            // 
            this.NVE_ID.Location = new System.Drawing.Point(94, 181);
            this.NVE_ID.Name = "NVE_ID";
            this.NVE_ID.Size = new System.Drawing.Size(34, 20);
            this.NVE_ID.TabIndex = 4;
            this.NVE_ID.Visible = false;
            // 
            // RemoveNVE
            // 
            this.RemoveNVE.Location = new System.Drawing.Point(134, 180);
            this.RemoveNVE.Name = "RemoveNVE";
            this.RemoveNVE.Size = new System.Drawing.Size(94, 21);
            this.RemoveNVE.TabIndex = 2;
            this.RemoveNVE.Text = "Remove";
            this.RemoveNVE.UseVisualStyleBackColor = true;
            this.RemoveNVE.Click += new System.EventHandler(this.RemoveNVE_Click);
            // 
            // USBGroup
            // 
            this.USBGroup.BackColor = System.Drawing.Color.Transparent;
            this.USBGroup.Controls.Add(this.USB_Grid);
            this.USBGroup.Location = new System.Drawing.Point(405, 462);
            this.USBGroup.Name = "USBGroup";
            this.USBGroup.Size = new System.Drawing.Size(237, 212);
            this.USBGroup.TabIndex = 30;
            this.USBGroup.TabStop = false;
            this.USBGroup.Text = "USB Devices";
            // 
            // USB_Grid
            // 
            this.USB_Grid.AllowUserToAddRows = false;
            this.USB_Grid.AllowUserToDeleteRows = false;
            this.USB_Grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.USB_Grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            this.USB_Grid.Location = new System.Drawing.Point(8, 19);
            this.USB_Grid.Name = "USB_Grid";
            this.USB_Grid.RowHeadersVisible = false;
            this.USB_Grid.Size = new System.Drawing.Size(220, 155);
            this.USB_Grid.TabIndex = 5;
            this.USB_Grid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.USB_Grid_CellEndEdit);
            this.USB_Grid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.USB_Grid_DataError);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn1.HeaderText = "Device Name";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 135;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 135;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn2.HeaderText = "Active";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 75;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewTextBoxColumn2.Width = 75;
            // 
            // IDCamera
            // 
            this.IDCamera.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.IDCamera.Frozen = true;
            this.IDCamera.HeaderText = "Camera";
            this.IDCamera.MinimumWidth = 30;
            this.IDCamera.Name = "IDCamera";
            this.IDCamera.ReadOnly = true;
            this.IDCamera.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.IDCamera.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.IDCamera.Width = 49;
            // 
            // Title
            // 
            this.Title.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Title.Frozen = true;
            this.Title.HeaderText = "Title";
            this.Title.MaxInputLength = 16;
            this.Title.MinimumWidth = 30;
            this.Title.Name = "Title";
            this.Title.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Title.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Title.Width = 33;
            // 
            // Resolution
            // 
            this.Resolution.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Resolution.Frozen = true;
            this.Resolution.HeaderText = "Resolution";
            this.Resolution.MinimumWidth = 30;
            this.Resolution.Name = "Resolution";
            this.Resolution.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Resolution.Width = 63;
            // 
            // Address
            // 
            this.Address.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Address.Frozen = true;
            this.Address.HeaderText = "Dome #";
            this.Address.MinimumWidth = 30;
            this.Address.Name = "Address";
            this.Address.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Address.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Address.Width = 51;
            // 
            // RecQuality
            // 
            this.RecQuality.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.RecQuality.Frozen = true;
            this.RecQuality.HeaderText = "Rec Quality";
            this.RecQuality.MinimumWidth = 30;
            this.RecQuality.Name = "RecQuality";
            this.RecQuality.Width = 68;
            // 
            // Brightness
            // 
            this.Brightness.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Brightness.Frozen = true;
            this.Brightness.HeaderText = "Brightness";
            this.Brightness.MinimumWidth = 30;
            this.Brightness.Name = "Brightness";
            this.Brightness.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Brightness.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Brightness.Width = 62;
            // 
            // Contrast
            // 
            this.Contrast.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Contrast.Frozen = true;
            this.Contrast.HeaderText = "Contrast";
            this.Contrast.MinimumWidth = 30;
            this.Contrast.Name = "Contrast";
            this.Contrast.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Contrast.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Contrast.Width = 52;
            // 
            // AudioGain
            // 
            this.AudioGain.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.AudioGain.Frozen = true;
            this.AudioGain.HeaderText = "Audio Gain";
            this.AudioGain.MinimumWidth = 30;
            this.AudioGain.Name = "AudioGain";
            this.AudioGain.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.AudioGain.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.AudioGain.Width = 65;
            // 
            // Hidden
            // 
            this.Hidden.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Hidden.Frozen = true;
            this.Hidden.HeaderText = "Hidden";
            this.Hidden.MinimumWidth = 30;
            this.Hidden.Name = "Hidden";
            this.Hidden.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Hidden.Width = 47;
            // 
            // Settings_Video_Audio_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
            this.ClientSize = new System.Drawing.Size(883, 678);
            this.Controls.Add(this.USBGroup);
            this.Controls.Add(this.NVEGroup);
            this.Controls.Add(this.AudioPanel);
            this.Controls.Add(this.DomePanel);
            this.Controls.Add(this.CamSettingsDataGrid);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Settings_Video_Audio_Form";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Video Audio Settings";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Settings_Video_Audio_Form_FormClosed);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CamSettingsDataGrid)).EndInit();
            this.DomePanel.ResumeLayout(false);
            this.AudioPanel.ResumeLayout(false);
            this.AudioPanel.PerformLayout();
            this.NVEGroup.ResumeLayout(false);
            this.NVEGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NVE_Addresses)).EndInit();
            this.USBGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.USB_Grid)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
    }
}

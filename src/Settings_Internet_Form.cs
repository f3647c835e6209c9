/*
 * Edits the program's internet connection settings and stores them as name/value strings in the
 * "Connection" table through DataBase. The constructor runs in a fixed order: it builds the
 * controls, applies the language strings, fills the on-demand list from the RAS entries, then
 * loads the stored values and enables the group boxes for the loaded connection type. Text-change
 * handlers filter port and address boxes as the user types, and some of them copy values into
 * Main_Parent.connectionSettings straight away. When the form closes, every control is written
 * back to the table and Main_Parent.loadInternetConnectionSettings is called.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;





namespace MainExe {
    /// <summary>
    /// Form for the internet connection settings.
    /// </summary>
    public class Settings_Internet_Form : Form {
        // *****************************MAIN SECTION***********************************************************
        /// <summary>
        /// Contain the identifier for string in original language
        /// </summary>
        private enum StringIndices {
            /// <summary>
            /// Each member's implicit value is its index into Strings, so members must stay in the
            /// order of the loaded language file.
            /// </summary>
            Internet_Settings, No_Connection, Dial_Up, GPRS_UMTS, P2P_Conn, Public_IP, Private_IP,

            /// <summary>
            /// The empty_ members only hold positions, so the members after them keep their
            /// indices.
            /// </summary>
            empty_01, empty_02, empty_03, empty_04, empty_05, empty_06, empty_07,

            Connection_Type, On_Alarm_Connection, Dial_Up_Connection_Box, On_Demand_Connection,

            Number_of_Sec, Attemps, Access_code, GPRS_UMTS_Connection_Box, User_Mobile_Numb, Add, Remove,

            Permanent_Static_IP_Connection_Box, Router_IP, Router_Port,

            Permanent_Private_IP_Connection_Box,

            empty_11, empty_12, empty_13, empty_14, empty_15, empty_16, empty_17,

            CommPortPanel, PC_Port_Number, Http_Port_Number, Web_Port_Number,

            Bridge_Service, Bridge_Address, Bridge_Port, UserName, PassWord,

            Proxy_Service, Auto_Detect_Settings, Manual_Settings, Address, Port,
        }

        /// <summary>
        /// Contain the language strings loaded for this form
        /// </summary>
        private ArrayList Strings;

        private IContainer components;
        private GroupBox CommPortsPanel;
        private Label webPortNumberLabel;
        private Label httpPortNumberLabel;
        private Label pcPortNumberLabel;
        private TextBox httpPortNumber;
        private TextBox pcPortNumber;
        private TextBox webPortNumber;
        private GroupBox DialUPConnPanel;
        private Label accessCodeLabel;
        private Label nrOfRingsLabel;
        private Label attemptsLabel;
        private Label onDemandConnectionLabel;
        private TextBox accessCodeText;
        private NumericUpDown nrOfRingsUpDw;
        private NumericUpDown attemptUpDn;
        private TextBox StaticRouterIP;
        private Label RouterAddressLabel;
        private RadioButton proxyManual;
        private RadioButton proxyAuto;
        private GroupBox ProxySettingsPanel;
        private TextBox textProxyPort;
        private TextBox textProxyAddress;
        private Label labelProxyAddress;
        private Label labelProxyPort;
        private GroupBox RouterPanel;
        /// <summary>
        /// The SelectedIndex of this DropDownList is cast straight to Communication.ConnectionType
        /// throughout the form, so its item order is the numeric key for connection types.
        /// </summary>
        private ComboBox ConnTypeCombo;
        private Label connectionTypeLabel;
        private CheckBox proxyEnable;
        private Label RouterPortLabel;
        private TextBox StaticRouterPort;
        private CheckBox onAlarmConnCheck;
        /// <summary>
        /// Stored by position, not by name, so a saved index points into whatever order
        /// rasGetEntries returns on the next load.
        /// </summary>
        private ComboBox onDemandConnCombo;

        public Settings_Internet_Form() {
            InitializeComponent();

            // Must run before InitData, because LoadDataStructures selects a connection type by
            // index and needs the combo items to exist.
            setFormLanguage();

            // Fills onDemandConnCombo before LoadDataStructures restores its saved index.
            InitConnectionType();

            InitData();

            //apply form style
            Main_Parent.setFormStyle( this );
        }

        public void setFormLanguage() {

            // Strings are looked up by the form's Name, which InitializeComponent sets, so the
            // call has to come after it.
            Strings = Language.loadFormStrings( this.Name, Main_Parent.Main_Language.CurrentLanguage );

            this.Text=((String)Strings[(int)StringIndices.Internet_Settings]).Trim();
            connectionTypeLabel.Text=((String)Strings[(int)StringIndices.Connection_Type]).Trim();
            onAlarmConnCheck.Text=((String)Strings[(int)StringIndices.On_Alarm_Connection]).Trim();
            DialUPConnPanel.Text=((String)Strings[(int)StringIndices.Dial_Up_Connection_Box]).Trim();
            onDemandConnectionLabel.Text=((String)Strings[(int)StringIndices.On_Demand_Connection]).Trim();
            nrOfRingsLabel.Text=((String)Strings[(int)StringIndices.Number_of_Sec]).Trim();
            attemptsLabel.Text=((String)Strings[(int)StringIndices.Attemps]).Trim();
            accessCodeLabel.Text=((String)Strings[(int)StringIndices.Access_code]).Trim();
            RouterPanel.Text=((String)Strings[(int)StringIndices.Permanent_Static_IP_Connection_Box]).Trim();
            RouterAddressLabel.Text=((String)Strings[(int)StringIndices.Router_IP]).Trim();
            RouterPortLabel.Text=((String)Strings[(int)StringIndices.Router_Port]).Trim();
            CommPortsPanel.Text=((String)Strings[(int)StringIndices.CommPortPanel]).Trim();
            pcPortNumberLabel.Text=((String)Strings[(int)StringIndices.PC_Port_Number]).Trim();
            httpPortNumberLabel.Text=((String)Strings[(int)StringIndices.Http_Port_Number]).Trim();
            webPortNumberLabel.Text=((String)Strings[(int)StringIndices.Web_Port_Number]).Trim();
            proxyEnable.Text=((String)Strings[(int)StringIndices.Proxy_Service]).Trim();
            proxyAuto.Text=((String)Strings[(int)StringIndices.Auto_Detect_Settings]).Trim();
            proxyManual.Text=((String)Strings[(int)StringIndices.Manual_Settings]).Trim();
            labelProxyAddress.Text=((String)Strings[(int)StringIndices.Address]).Trim();
            labelProxyPort.Text=((String)Strings[(int)StringIndices.Port]).Trim();

            { // connection type

                // Items.Clear resets the selection to -1, so the index is kept here and put back
                // after refilling. On the first call there are no items yet and the saved value is
                // -1.
                int selectedIndex = ConnTypeCombo.SelectedIndex;

                ConnTypeCombo.Items.Clear();
                // The order added here (No_Connection, Dial_Up, P2P_Conn, Public_IP, Private_IP;
                // the GPRS_UMTS string is not added) gives indices 0 to 4. The casts and the
                // hard-coded 4 in ConnTypeCombo_SelectedIndexChanged depend on it.
                ConnTypeCombo.Items.Add( ((String)Strings[(int)StringIndices.No_Connection]).Trim() );
                ConnTypeCombo.Items.Add( ((String)Strings[(int)StringIndices.Dial_Up]).Trim() );
                ConnTypeCombo.Items.Add( ((String)Strings[(int)StringIndices.P2P_Conn]).Trim() );
                ConnTypeCombo.Items.Add( ((String)Strings[(int)StringIndices.Public_IP]).Trim() );
                ConnTypeCombo.Items.Add( ((String)Strings[(int)StringIndices.Private_IP]).Trim() );

                ConnTypeCombo.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// Init the combo for On_Demand_Connection
        /// </summary>
        public void InitConnectionType() {

            //on demand connection
            string[] entries = Communication.rasGetEntries();

            // A null result from rasGetEntries leaves the list empty, and no item is then
            // selected.
            if( entries != null ) {

                for( int i = 0; i < entries.Length; i++ ) {
                    onDemandConnCombo.Items.Add( entries[i] );
                }
            }

            if( onDemandConnCombo.Items.Count > 0 )
                onDemandConnCombo.SelectedIndex = 0;
        }

        /// <summary>
        /// Init all local parameters
        /// </summary>
        public void InitData() {
            // Disables all four group boxes first; ResetPanels then enables only those the loaded
            // type needs.
            setPanel ( false );

            LoadDataStructures();

            ResetPanels();
        }

        /// <summary>
        /// Store local and global data settings
        /// </summary>
        private void SaveDataStructures() {

            { // connection type
                // Saved as the combo index, so the same index is what LoadDataStructures restores
                // and what is cast to ConnectionType.
                DataBase.setParameter("Connection", "type", ConnTypeCombo.SelectedIndex.ToString() );
                Main_Parent.connectionSettings.connectionType = (Communication.ConnectionType)ConnTypeCombo.SelectedIndex;
            }

            { // onAlarmConnection
                if( onAlarmConnCheck.Checked )
                    DataBase.setParameter("Connection", "onAlarmConnection", "1");
                else
                    DataBase.setParameter("Connection", "onAlarmConnection", "0");
            }

            { // on demand connection
                // An empty list stores -1. On load, -1 is not below the item count test's failing
                // case, so it is parsed and applied as the index.
                DataBase.setParameter("Connection", "rasEntry", onDemandConnCombo.SelectedIndex.ToString() );

                DataBase.setParameter("Connection", "nRings", nrOfRingsUpDw.Value.ToString() );
                DataBase.setParameter("Connection", "nAttempts", attemptUpDn.Value.ToString() );
                DataBase.setParameter("Connection", "accessCode", accessCodeText.Text );
            }

            //router parameters
            DataBase.setParameter("Connection", "StaticRouterIP", StaticRouterIP.Text );
            DataBase.setParameter("Connection", "StaticRouterPort", StaticRouterPort.Text );

            // ip ports
            DataBase.setParameter("Connection", "PCPortNumber", pcPortNumber.Text );
            DataBase.setParameter("Connection", "HttpPortNumber", httpPortNumber.Text );
            DataBase.setParameter("Connection", "WebPortNumber", webPortNumber.Text );

            { //proxy
                if( proxyEnable.Checked )
                    DataBase.setParameter("Connection", "ProxyEnabled", "1" );
                else
                    DataBase.setParameter("Connection", "ProxyEnabled", "0" );

                // If neither radio button is checked, no ProxyMode is written and the earlier
                // stored value stays.
                if( proxyAuto.Checked )
                    DataBase.setParameter("Connection", "ProxyMode", "0" );
                else
                    if( proxyManual.Checked )
                    DataBase.setParameter("Connection", "ProxyMode", "1" );

                DataBase.setParameter("Connection", "ProxyAddress", textProxyAddress.Text );
                DataBase.setParameter("Connection", "ProxyPort", textProxyPort.Text );
            }

            // Called last, after every parameter has been written.
            Main_Parent.loadInternetConnectionSettings( false, true );
        }

        private void LoadDataStructures() {
            string firstIndex = "0";

            // The first read doubles as a check that the table exists. If it throws, the table is
            // created with two text columns and loading goes on with fresh reads.
            try {
                firstIndex = DataBase.getParameter( "Connection", "type" );
            } catch {
                string[] parNames = new String[2];
                string[] parTypes = new String[2];

                parNames[0] = "[name]";
                parNames[1] = "[value]";

                parTypes[0] = "text";
                parTypes[1] = "text";

                DataBase.CreateTable( "Connection", parNames, parTypes, false );

                firstIndex = "";
            }

            { //connection type combo
                firstIndex = DataBase.getParameter( "Connection", "type" );
                int index = 0;
                // A stored value that is not a number falls back to index 0 (No_Connection). An
                // index at or above the item count is ignored and the current selection is kept.
                if( !int.TryParse( firstIndex, out index ) )
                    index = 0;
                // Setting SelectedIndex raises SelectedIndexChanged, so the box-code check and
                // ResetPanels already run during loading.
                if( ConnTypeCombo.Items.Count > index )
                    ConnTypeCombo.SelectedIndex = index;
            }

            { // load bool onAlarmConnection
                firstIndex = DataBase.getParameter( "Connection", "onAlarmConnection" );
                onAlarmConnCheck.Checked = ( firstIndex == "1" );
            }

            { // on demand  connection
                firstIndex = DataBase.getParameter( "Connection", "rasEntry" );

                //on demand connection combo
                onDemandConnCombo.SelectedIndex = ( onDemandConnCombo.Items.Count - 1 );
                if( ( firstIndex != "" ) && ( int.Parse( firstIndex ) < onDemandConnCombo.Items.Count ) )
                    onDemandConnCombo.SelectedIndex = int.Parse( firstIndex );

                firstIndex = DataBase.getParameter( "Connection", "nRings" );
                // The "0" prefix makes an empty value parse as 0. For example, "" becomes "0" and
                // gives 0, while "5" becomes "05" and gives 5.
                nrOfRingsUpDw.Value = int.Parse( "0" + firstIndex );

                firstIndex = DataBase.getParameter( "Connection", "nAttempts" );
                attemptUpDn.Value = int.Parse( "0" + firstIndex );

                firstIndex = DataBase.getParameter( "Connection", "accessCode" );
                accessCodeText.Text = firstIndex;
            }

            { // ip routers section

                firstIndex = DataBase.getParameter( "Connection", "StaticRouterIP" );
                StaticRouterIP.Text = firstIndex;
                Main_Parent.connectionSettings.ROUTER_ADDRESS = StaticRouterIP.Text;

                firstIndex = DataBase.getParameter( "Connection", "StaticRouterPort" );
                StaticRouterPort.Text = firstIndex;

                // Parses the stored string, not the clamped box text. TryParse writes 0 into
                // ROUTER_PORT when the string is not a number.
                int.TryParse( firstIndex, out Main_Parent.connectionSettings.ROUTER_PORT );
            }

            { // communication ports
                firstIndex = DataBase.getParameter( "Connection", "PCPortNumber" );
                // The TextChanged handler already sets connectionSettings.pcPort from the clamped
                // text. The TryParse below then overwrites it with the raw stored value, or 0 if
                // that value is not a number.
                pcPortNumber.Text = firstIndex;

                int.TryParse( firstIndex, out Main_Parent.connectionSettings.pcPort );

                firstIndex = DataBase.getParameter( "Connection", "HttpPortNumber" );
                // Only the box is filled here; the http port is not copied into
                // connectionSettings.
                httpPortNumber.Text = firstIndex;

                firstIndex = DataBase.getParameter( "Connection", "WebPortNumber" );
                webPortNumber.Text = firstIndex;

                int.TryParse( firstIndex, out Main_Parent.connectionSettings.webPort );
            }

            { // proxy
                firstIndex = DataBase.getParameter( "Connection", "ProxyEnabled" );
                // Assigning Checked raises proxyEnable_CheckedChanged, which runs ResetPanels
                // again.
                proxyEnable.Checked = ( firstIndex == "1" );

                firstIndex = DataBase.getParameter( "Connection", "ProxyMode" );
                // Only "0" (auto) and "1" (manual) select a radio button. Any other value leaves
                // both unchecked.
                proxyAuto.Checked = ( firstIndex == "0" );
                proxyManual.Checked =( firstIndex == "1" );

                firstIndex = DataBase.getParameter( "Connection", "ProxyAddress" );
                textProxyAddress.Text = firstIndex;

                firstIndex = DataBase.getParameter( "Connection", "ProxyPort" );
                textProxyPort.Text = firstIndex;
            }
        }

        /// <summary>
        /// enable/disable the group boxes
        /// </summary>
        public void setPanel( bool state ) {
            DialUPConnPanel.Enabled = state;
            RouterPanel.Enabled = state;
            CommPortsPanel.Enabled = state;
            ProxySettingsPanel.Enabled = state;

            // The proxy checkbox is disabled whatever the state argument is; only the Private_IP
            // case of ResetPanels turns it on.
            proxyEnable.Enabled = false;
        }

        void ConnTypeCombo_SelectedIndexChanged(object sender, EventArgs e) {

            // When the box code starts with "0", No_Connection and P2P_Conn are refused: a message
            // is shown and the selection is moved to index 4.
            if( DataBase.getBoxCode().StartsWith("0") ) {
                switch((Communication.ConnectionType)ConnTypeCombo.SelectedIndex) {
                    case Communication.ConnectionType.NoConnection:
                        MessageBox.Show( Main_Parent.Main_Language.Messages.neededServer );
                        // This assignment raises SelectedIndexChanged again. The nested call lands
                        // in the default branch and runs ResetPanels, and then this outer call
                        // runs ResetPanels too.
                        ConnTypeCombo.SelectedIndex = 4; // sets Private_IP
                        break;
                    case Communication.ConnectionType.P2P_Conn:
                        MessageBox.Show( Main_Parent.Main_Language.Messages.neededServer );
                        ConnTypeCombo.SelectedIndex=4; // sets Private_IP
                        break;
                    default:
                        break;
                }
            }

            ResetPanels();
        }

        /// <summary>
        /// Sets which group boxes are enabled for the selected connection type. An index that
        /// matches no case, such as -1 when nothing is selected, leaves every box as it was.
        /// </summary>
        private void ResetPanels() {

            switch((Communication.ConnectionType)ConnTypeCombo.SelectedIndex) {
                case Communication.ConnectionType.NoConnection:
                    DialUPConnPanel.Enabled = false;
                    RouterPanel.Enabled = false;
                    CommPortsPanel.Enabled = false;
                    ProxySettingsPanel.Enabled = false;
                    proxyEnable.Enabled = false;
                    break;
                case Communication.ConnectionType.Dial_Up:
                    DialUPConnPanel.Enabled = true;
                    RouterPanel.Enabled = true;
                    CommPortsPanel.Enabled = false;
                    ProxySettingsPanel.Enabled = false;
                    proxyEnable.Enabled = false;
                    break;
                case Communication.ConnectionType.P2P_Conn:
                    DialUPConnPanel.Enabled = false;
                    RouterPanel.Enabled = false;
                    CommPortsPanel.Enabled = true;
                    ProxySettingsPanel.Enabled = false;
                    proxyEnable.Enabled = false;
                    break;
                case Communication.ConnectionType.Public_IP:
                    DialUPConnPanel.Enabled = false;
                    RouterPanel.Enabled = true;
                    CommPortsPanel.Enabled = true;
                    ProxySettingsPanel.Enabled = false;
                    proxyEnable.Enabled = false;
                    break;
                case Communication.ConnectionType.Private_IP:
                    DialUPConnPanel.Enabled = false;
                    RouterPanel.Enabled = true;
                    CommPortsPanel.Enabled = false;
                    // Only Private_IP lets the proxy checkbox be used, and then the proxy box
                    // follows its Checked state, so toggling the checkbox changes it at once
                    // through proxyEnable_CheckedChanged.
                    proxyEnable.Enabled = true;
                    ProxySettingsPanel.Enabled = proxyEnable.Checked;
                    break;
            }

        }

        /// <summary>
        /// Only numbers valid
        /// Min 0, Max 65535
        /// </summary>
        private void pcPortNumber_TextChanged( object sender, EventArgs e ) {
            // Assigning Text inside TextChanged raises the event again. The second pass sees text
            // that is already clamped and assigns the same string, so the calls stop there.
            pcPortNumber.Text = Sent_Main.OnlyNumbers( pcPortNumber.Text );
            // The "0" prefix turns empty text into 0. For example, "70000" parses to 70000 and is
            // clamped to 65535, and "007" becomes 7 and is written back as "7".
            int number = int.Parse( "0" + pcPortNumber.Text );
            if( number > 65535 )
                number = 65535;
            // Updates the shared settings as each key is typed, before the form is saved.
            Main_Parent.connectionSettings.pcPort = number;
            pcPortNumber.Text = number.ToString();
        }

        /// <summary>
        /// Only numbers valid
        /// Min 0, Max 65535
        /// </summary>
        private void httpPortNumber_TextChanged( object sender, EventArgs e ) {
            httpPortNumber.Text = Sent_Main.OnlyNumbers( httpPortNumber.Text );
            int number = int.Parse( "0" + httpPortNumber.Text );
            if( number > 65535 )
                number = 65535;
            httpPortNumber.Text = number.ToString();
        }

        /// <summary>
        /// Only numbers valid
        /// Min 0, Max 65535
        /// </summary>
        private void webPortNumber_TextChanged( object sender, EventArgs e ) {
            webPortNumber.Text = Sent_Main.OnlyNumbers( webPortNumber.Text );
            int number = int.Parse( "0" + webPortNumber.Text );
            if( number > 65535 )
                number = 65535;
            // Like pcPort, the web port is pushed into connectionSettings on every edit; the http
            // and proxy port handlers only filter their boxes.
            Main_Parent.connectionSettings.webPort = number;
            webPortNumber.Text = number.ToString();
        }

        /// <summary>
        /// Only numbers valid
        /// Min 0, Max 65535
        /// </summary>
        private void textProxyPort_TextChanged( object sender, EventArgs e ) {
            textProxyPort.Text = Sent_Main.OnlyNumbers( textProxyPort.Text );
            int number = int.Parse( "0" + textProxyPort.Text );
            if( number > 65535 )
                number = 65535;
            textProxyPort.Text = number.ToString();
        }

        /// <summary>
        ///  Does validity check
        /// </summary>
        private void accessCodeText_TextChanged( object sender, EventArgs e ) {
            // No range limit applies here, so the access code keeps every character OnlyNumbers
            // leaves, including leading zeros.
            accessCodeText.Text = Sent_Main.OnlyNumbers( accessCodeText.Text );
        }

        /// <summary>
        /// Only numbers valid
        /// Min 0, Max 65535
        /// </summary>
        private void StaticRouterPort_TextChanged( object sender, EventArgs e ) {
            StaticRouterPort.Text = Sent_Main.OnlyNumbers( StaticRouterPort.Text );
            int number = int.Parse( "0" + StaticRouterPort.Text );
            if( number > 65535 )
                number = 65535;
            StaticRouterPort.Text = number.ToString();
        }

        /// <summary>
        /// checks ServerName validity
        /// </summary>
        private void StaticRouterIP_TextChanged( object sender, EventArgs e ) {
            if( !Services.ServerNameRegex.Match( StaticRouterIP.Text ).Success )
                StaticRouterIP.Text = "000.000.000.000";
        }

        private void textProxyAddress_TextChanged( object sender, EventArgs e ) {
            if( !Services.ServerNameRegex.Match( textProxyAddress.Text ).Success )
                textProxyAddress.Text = "000.000.000.000";
        }

        private void proxyEnable_CheckedChanged( object sender, EventArgs e ) {
            // Lets the proxy group box follow the checkbox at once, but only while Private_IP is
            // selected.
            ResetPanels();
        }

        private void onAlarmConnCheck_MouseDown( object sender, MouseEventArgs e ) {
            // MouseDown runs before the click toggles the box, so the value copied here is the
            // checked state as it was before this click. InitializeComponent sets the box to
            // Visible = false.
            Main_Parent.connectionSettings.onAlarmConnection = onAlarmConnCheck.Checked;
        }

        private void Settings_Internet_Form_FormClosed( object sender, FormClosedEventArgs e ) {
            Cursor = Cursors.WaitCursor;
            // give the focus to another control
            connectionTypeLabel.Focus();
            // Handles pending window messages after the focus change, before the control values
            // are read and saved.
            Application.DoEvents();
            // Saving happens only when the form closes; closing the form is the one path that
            // persists the edits.
            SaveDataStructures();

            Cursor = Cursors.Default;
            // Hides the form after saving; disposing it is left to the framework's close handling.
            this.Hide();
        }

        protected override void Dispose( bool disposing ) {
            if( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Creates and places the controls and wires every event handler. Because the handlers are
        /// attached here, any Text, Checked or SelectedIndex assignment made later, including those
        /// made during loading, runs them.
        /// </summary>
        private void InitializeComponent() {
            this.CommPortsPanel = new GroupBox();
            this.webPortNumber = new TextBox();
            this.httpPortNumber = new TextBox();
            this.webPortNumberLabel = new Label();
            this.pcPortNumber = new TextBox();
            this.httpPortNumberLabel = new Label();
            this.pcPortNumberLabel = new Label();
            this.DialUPConnPanel = new GroupBox();
            this.onAlarmConnCheck = new CheckBox();
            this.nrOfRingsUpDw = new NumericUpDown();
            this.attemptUpDn = new NumericUpDown();
            this.accessCodeText = new TextBox();
            this.accessCodeLabel = new Label();
            this.nrOfRingsLabel = new Label();
            this.attemptsLabel = new Label();
            this.onDemandConnectionLabel = new Label();
            this.StaticRouterIP = new TextBox();
            this.RouterAddressLabel = new Label();
            this.proxyManual = new RadioButton();
            this.proxyAuto = new RadioButton();
            this.ProxySettingsPanel = new GroupBox();
            this.textProxyPort = new TextBox();
            this.textProxyAddress = new TextBox();
            this.labelProxyAddress = new Label();
            this.labelProxyPort = new Label();
            this.RouterPanel = new GroupBox();
            this.RouterPortLabel = new Label();
            this.StaticRouterPort = new TextBox();
            this.ConnTypeCombo = new ComboBox();
            this.connectionTypeLabel = new Label();
            this.proxyEnable = new CheckBox();
            this.onDemandConnCombo = new ComboBox();
            this.CommPortsPanel.SuspendLayout();
            this.DialUPConnPanel.SuspendLayout();
            ((ISupportInitialize)this.nrOfRingsUpDw).BeginInit();
            ((ISupportInitialize)this.attemptUpDn).BeginInit();
            this.ProxySettingsPanel.SuspendLayout();
            this.RouterPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // CommPortsPanel
            //
            this.CommPortsPanel.BackColor = Color.Transparent;
            this.CommPortsPanel.Controls.Add( this.webPortNumber );
            this.CommPortsPanel.Controls.Add( this.httpPortNumber );
            this.CommPortsPanel.Controls.Add( this.webPortNumberLabel );
            this.CommPortsPanel.Controls.Add( this.pcPortNumber );
            this.CommPortsPanel.Controls.Add( this.httpPortNumberLabel );
            this.CommPortsPanel.Controls.Add( this.pcPortNumberLabel );
            this.CommPortsPanel.Font = new Font( "Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)) );
            this.CommPortsPanel.Location = new Point( 249, 186 );
            this.CommPortsPanel.Name = "CommPortsPanel";
            this.CommPortsPanel.Size = new Size( 172, 94 );
            this.CommPortsPanel.TabIndex = 0;
            this.CommPortsPanel.TabStop = false;
            this.CommPortsPanel.Text = "Communication Ports";
            //
            // webPortNumber
            //
            this.webPortNumber.Location = new Point( 113, 68 );
            this.webPortNumber.Name = "webPortNumber";
            this.webPortNumber.Size = new Size( 53, 20 );
            this.webPortNumber.TabIndex = 3;
            this.webPortNumber.TextChanged += new EventHandler( this.webPortNumber_TextChanged );
            //
            // httpPortNumber
            //
            this.httpPortNumber.Location = new Point( 113, 43 );
            this.httpPortNumber.Name = "httpPortNumber";
            this.httpPortNumber.Size = new Size( 53, 20 );
            this.httpPortNumber.TabIndex = 6;
            this.httpPortNumber.TextChanged += new EventHandler( this.httpPortNumber_TextChanged );
            //
            // webPortNumberLabel
            //
            this.webPortNumberLabel.AutoSize = true;
            this.webPortNumberLabel.Location = new Point( 6, 72 );
            this.webPortNumberLabel.Name = "webPortNumberLabel";
            this.webPortNumberLabel.Size = new Size( 91, 14 );
            this.webPortNumberLabel.TabIndex = 2;
            this.webPortNumberLabel.Text = "Web Port Number";
            //
            // pcPortNumber
            //
            this.pcPortNumber.Location = new Point( 113, 17 );
            this.pcPortNumber.Name = "pcPortNumber";
            this.pcPortNumber.Size = new Size( 53, 20 );
            this.pcPortNumber.TabIndex = 5;
            this.pcPortNumber.TextChanged += new EventHandler( this.pcPortNumber_TextChanged );
            //
            // httpPortNumberLabel
            //
            this.httpPortNumberLabel.AutoSize = true;
            this.httpPortNumberLabel.Location = new Point( 4, 46 );
            this.httpPortNumberLabel.Name = "httpPortNumberLabel";
            this.httpPortNumberLabel.Size = new Size( 88, 14 );
            this.httpPortNumberLabel.TabIndex = 1;
            this.httpPortNumberLabel.Text = "Http Port Number";
            //
            // pcPortNumberLabel
            //
            this.pcPortNumberLabel.AutoSize = true;
            this.pcPortNumberLabel.Location = new Point( 4, 19 );
            this.pcPortNumberLabel.Name = "pcPortNumberLabel";
            this.pcPortNumberLabel.Size = new Size( 82, 14 );
            this.pcPortNumberLabel.TabIndex = 0;
            this.pcPortNumberLabel.Text = "PC Port Number";
            //
            // DialUPConnPanel
            //
            this.DialUPConnPanel.BackColor = Color.Transparent;
            this.DialUPConnPanel.Controls.Add( this.onAlarmConnCheck );
            this.DialUPConnPanel.Controls.Add( this.nrOfRingsUpDw );
            this.DialUPConnPanel.Controls.Add( this.attemptUpDn );
            this.DialUPConnPanel.Controls.Add( this.accessCodeText );
            this.DialUPConnPanel.Controls.Add( this.accessCodeLabel );
            this.DialUPConnPanel.Controls.Add( this.nrOfRingsLabel );
            this.DialUPConnPanel.Controls.Add( this.attemptsLabel );
            this.DialUPConnPanel.Location = new Point( 4, 186 );
            this.DialUPConnPanel.Name = "DialUPConnPanel";
            this.DialUPConnPanel.Size = new Size( 238, 94 );
            this.DialUPConnPanel.TabIndex = 4;
            this.DialUPConnPanel.TabStop = false;
            this.DialUPConnPanel.Text = "Dial-Up Connection";
            //
            // onAlarmConnCheck
            //
            this.onAlarmConnCheck.AutoSize = true;
            this.onAlarmConnCheck.Location = new Point( 158, 19 );
            this.onAlarmConnCheck.Name = "onAlarmConnCheck";
            this.onAlarmConnCheck.Size = new Size( 71, 18 );
            this.onAlarmConnCheck.TabIndex = 10;
            this.onAlarmConnCheck.Text = "On Alarm";
            this.onAlarmConnCheck.UseVisualStyleBackColor = true;
            this.onAlarmConnCheck.Visible = false;
            this.onAlarmConnCheck.MouseDown += new MouseEventHandler( this.onAlarmConnCheck_MouseDown );
            //
            // nrOfRingsUpDw
            //
            this.nrOfRingsUpDw.Location = new Point( 9, 65 );
            this.nrOfRingsUpDw.Name = "nrOfRingsUpDw";
            this.nrOfRingsUpDw.Size = new Size( 61, 20 );
            this.nrOfRingsUpDw.TabIndex = 9;
            //
            // attemptUpDn
            //
            this.attemptUpDn.Location = new Point( 88, 65 );
            this.attemptUpDn.Name = "attemptUpDn";
            this.attemptUpDn.Size = new Size( 47, 20 );
            this.attemptUpDn.TabIndex = 8;
            //
            // accessCodeText
            //
            this.accessCodeText.Location = new Point( 151, 64 );
            this.accessCodeText.Name = "accessCodeText";
            this.accessCodeText.Size = new Size( 81, 20 );
            this.accessCodeText.TabIndex = 7;
            this.accessCodeText.TextChanged += new EventHandler( this.accessCodeText_TextChanged );
            //
            // accessCodeLabel
            //
            this.accessCodeLabel.AutoSize = true;
            this.accessCodeLabel.Location = new Point( 155, 48 );
            this.accessCodeLabel.Name = "accessCodeLabel";
            this.accessCodeLabel.Size = new Size( 73, 14 );
            this.accessCodeLabel.TabIndex = 3;
            this.accessCodeLabel.Text = "Access Code";
            //
            // nrOfRingsLabel
            //
            this.nrOfRingsLabel.AutoSize = true;
            this.nrOfRingsLabel.Location = new Point( 6, 48 );
            this.nrOfRingsLabel.Name = "nrOfRingsLabel";
            this.nrOfRingsLabel.Size = new Size( 34, 14 );
            this.nrOfRingsLabel.TabIndex = 2;
            this.nrOfRingsLabel.Text = "Rings";
            //
            // attemptsLabel
            //
            this.attemptsLabel.AutoSize = true;
            this.attemptsLabel.Location = new Point( 85, 48 );
            this.attemptsLabel.Name = "attemptsLabel";
            this.attemptsLabel.Size = new Size( 50, 14 );
            this.attemptsLabel.TabIndex = 1;
            this.attemptsLabel.Text = "Attempts";
            //
            // onDemandConnectionLabel
            //
            this.onDemandConnectionLabel.AutoSize = true;
            this.onDemandConnectionLabel.BackColor = Color.Transparent;
            this.onDemandConnectionLabel.Location = new Point( 246, 9 );
            this.onDemandConnectionLabel.Name = "onDemandConnectionLabel";
            this.onDemandConnectionLabel.Size = new Size( 120, 14 );
            this.onDemandConnectionLabel.TabIndex = 0;
            this.onDemandConnectionLabel.Text = "Availables Connections";
            //
            // StaticRouterIP
            //
            this.StaticRouterIP.Location = new Point( 11, 33 );
            this.StaticRouterIP.Name = "StaticRouterIP";
            this.StaticRouterIP.Size = new Size( 134, 20 );
            this.StaticRouterIP.TabIndex = 19;
            this.StaticRouterIP.TextChanged += new EventHandler( this.StaticRouterIP_TextChanged );
            //
            // RouterAddressLabel
            //
            this.RouterAddressLabel.AutoSize = true;
            this.RouterAddressLabel.Location = new Point( 11, 16 );
            this.RouterAddressLabel.Name = "RouterAddressLabel";
            this.RouterAddressLabel.Size = new Size( 50, 14 );
            this.RouterAddressLabel.TabIndex = 18;
            this.RouterAddressLabel.Text = "Router IP";
            //
            // proxyManual
            //
            this.proxyManual.AutoSize = true;
            this.proxyManual.Location = new Point( 5, 26 );
            this.proxyManual.Name = "proxyManual";
            this.proxyManual.Size = new Size( 125, 18 );
            this.proxyManual.TabIndex = 2;
            this.proxyManual.Text = "Manual configuration";
            this.proxyManual.UseVisualStyleBackColor = true;
            //
            // proxyAuto
            //
            this.proxyAuto.AutoSize = true;
            this.proxyAuto.Location = new Point( 5, 9 );
            this.proxyAuto.Name = "proxyAuto";
            this.proxyAuto.Size = new Size( 123, 18 );
            this.proxyAuto.TabIndex = 1;
            this.proxyAuto.Text = "Auto-detect settings";
            this.proxyAuto.UseVisualStyleBackColor = true;
            //
            // ProxySettingsPanel
            //
            this.ProxySettingsPanel.BackColor = Color.Transparent;
            this.ProxySettingsPanel.Controls.Add( this.textProxyPort );
            this.ProxySettingsPanel.Controls.Add( this.textProxyAddress );
            this.ProxySettingsPanel.Controls.Add( this.labelProxyAddress );
            this.ProxySettingsPanel.Controls.Add( this.labelProxyPort );
            this.ProxySettingsPanel.Controls.Add( this.proxyAuto );
            this.ProxySettingsPanel.Controls.Add( this.proxyManual );
            this.ProxySettingsPanel.Location = new Point( 249, 72 );
            this.ProxySettingsPanel.Name = "ProxySettingsPanel";
            this.ProxySettingsPanel.Size = new Size( 172, 108 );
            this.ProxySettingsPanel.TabIndex = 25;
            this.ProxySettingsPanel.TabStop = false;
            //
            // textProxyPort
            //
            this.textProxyPort.Location = new Point( 60, 76 );
            this.textProxyPort.Name = "textProxyPort";
            this.textProxyPort.Size = new Size( 104, 20 );
            this.textProxyPort.TabIndex = 22;
            this.textProxyPort.TextChanged += new EventHandler( this.textProxyPort_TextChanged );
            //
            // textProxyAddress
            //
            this.textProxyAddress.Location = new Point( 60, 50 );
            this.textProxyAddress.Name = "textProxyAddress";
            this.textProxyAddress.Size = new Size( 104, 20 );
            this.textProxyAddress.TabIndex = 21;
            this.textProxyAddress.TextChanged += new EventHandler( this.textProxyAddress_TextChanged );
            //
            // labelProxyAddress
            //
            this.labelProxyAddress.AutoSize = true;
            this.labelProxyAddress.Location = new Point( 5, 53 );
            this.labelProxyAddress.Name = "labelProxyAddress";
            this.labelProxyAddress.Size = new Size( 49, 14 );
            this.labelProxyAddress.TabIndex = 20;
            this.labelProxyAddress.Text = "Address";
            //
            // labelProxyPort
            //
            this.labelProxyPort.AutoSize = true;
            this.labelProxyPort.Location = new Point( 5, 79 );
            this.labelProxyPort.Name = "labelProxyPort";
            this.labelProxyPort.Size = new Size( 26, 14 );
            this.labelProxyPort.TabIndex = 19;
            this.labelProxyPort.Text = "Port";
            //
            // RouterPanel
            //
            this.RouterPanel.BackColor = Color.Transparent;
            this.RouterPanel.Controls.Add( this.RouterPortLabel );
            this.RouterPanel.Controls.Add( this.StaticRouterPort );
            this.RouterPanel.Controls.Add( this.StaticRouterIP );
            this.RouterPanel.Controls.Add( this.RouterAddressLabel );
            this.RouterPanel.Location = new Point( 3, 72 );
            this.RouterPanel.Name = "RouterPanel";
            this.RouterPanel.Size = new Size( 239, 108 );
            this.RouterPanel.TabIndex = 26;
            this.RouterPanel.TabStop = false;
            this.RouterPanel.Text = "Router / Server Options";
            //
            // RouterPortLabel
            //
            this.RouterPortLabel.AutoSize = true;
            this.RouterPortLabel.Location = new Point( 11, 56 );
            this.RouterPortLabel.Name = "RouterPortLabel";
            this.RouterPortLabel.Size = new Size( 61, 14 );
            this.RouterPortLabel.TabIndex = 20;
            this.RouterPortLabel.Text = "Router Port";
            //
            // StaticRouterPort
            //
            this.StaticRouterPort.Location = new Point( 14, 74 );
            this.StaticRouterPort.Name = "StaticRouterPort";
            this.StaticRouterPort.Size = new Size( 81, 20 );
            this.StaticRouterPort.TabIndex = 21;
            this.StaticRouterPort.TextChanged += new EventHandler( this.StaticRouterPort_TextChanged );
            //
            // ConnTypeCombo
            //
            this.ConnTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ConnTypeCombo.FormattingEnabled = true;
            this.ConnTypeCombo.Location = new Point( 4, 23 );
            this.ConnTypeCombo.Name = "ConnTypeCombo";
            this.ConnTypeCombo.Size = new Size( 238, 22 );
            this.ConnTypeCombo.TabIndex = 4;
            this.ConnTypeCombo.SelectedIndexChanged += new EventHandler( this.ConnTypeCombo_SelectedIndexChanged );
            //
            // connectionTypeLabel
            //
            this.connectionTypeLabel.AutoSize = true;
            this.connectionTypeLabel.BackColor = Color.Transparent;
            this.connectionTypeLabel.Location = new Point( 1, 9 );
            this.connectionTypeLabel.Name = "connectionTypeLabel";
            this.connectionTypeLabel.Size = new Size( 88, 14 );
            this.connectionTypeLabel.TabIndex = 3;
            this.connectionTypeLabel.Text = "Connection Type";
            //
            // proxyEnable
            //
            this.proxyEnable.AutoSize = true;
            this.proxyEnable.BackColor = Color.Transparent;
            this.proxyEnable.Location = new Point( 249, 57 );
            this.proxyEnable.Name = "proxyEnable";
            this.proxyEnable.Size = new Size( 94, 18 );
            this.proxyEnable.TabIndex = 28;
            this.proxyEnable.Text = "Proxy Service";
            this.proxyEnable.UseVisualStyleBackColor = false;
            this.proxyEnable.CheckedChanged += new EventHandler( this.proxyEnable_CheckedChanged );
            //
            // onDemandConnCombo
            //
            this.onDemandConnCombo.FormattingEnabled = true;
            this.onDemandConnCombo.Location = new Point( 249, 23 );
            this.onDemandConnCombo.Name = "onDemandConnCombo";
            this.onDemandConnCombo.Size = new Size( 172, 22 );
            this.onDemandConnCombo.TabIndex = 29;
            //
            // Settings_Internet_Form
            //
            this.AutoScaleDimensions = new SizeF( 6F, 14F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb( 200, 205, 210 );
            this.ClientSize = new Size( 424, 283 );
            this.Controls.Add( this.onDemandConnCombo );
            this.Controls.Add( this.proxyEnable );
            this.Controls.Add( this.ConnTypeCombo );
            this.Controls.Add( this.connectionTypeLabel );
            this.Controls.Add( this.RouterPanel );
            this.Controls.Add( this.DialUPConnPanel );
            this.Controls.Add( this.onDemandConnectionLabel );
            this.Controls.Add( this.ProxySettingsPanel );
            this.Controls.Add( this.CommPortsPanel );
            this.Font = new Font( "Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)) );
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "Settings_Internet_Form";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Internet";
            this.FormClosed += new FormClosedEventHandler( this.Settings_Internet_Form_FormClosed );
            this.CommPortsPanel.ResumeLayout( false );
            this.CommPortsPanel.PerformLayout();
            this.DialUPConnPanel.ResumeLayout( false );
            this.DialUPConnPanel.PerformLayout();
            ((ISupportInitialize)this.nrOfRingsUpDw).EndInit();
            ((ISupportInitialize)this.attemptUpDn).EndInit();
            this.ProxySettingsPanel.ResumeLayout( false );
            this.ProxySettingsPanel.PerformLayout();
            this.RouterPanel.ResumeLayout( false );
            this.RouterPanel.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }
    }
}

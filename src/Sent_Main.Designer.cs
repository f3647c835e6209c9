using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace MainExe
{
    public partial class Sent_Main : System.Windows.Forms.Form
    {


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sent_Main));
            this.Menu_Application = new System.Windows.Forms.MenuStrip();
            this.Menu_DisplayMode = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_x1 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_x4 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_x6 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_x8 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_x9 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_x13 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_x16 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_x17 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_x25 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_x33 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_x36 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_WideScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_wide3x2 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_wide4x3 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_wide6x4 = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_wide7x5 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Settings = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_Detection = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_DetectionAreas = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_DetectionObject = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_PrivacyMask = new System.Windows.Forms.ToolStripMenuItem();
            this.trackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_System = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_DIO_Settings = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_Video_Audio = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_Ext_Video_settings = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_Internet_Settings = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_OSOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_Preferences = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_Users = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_EmailSMS = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_Recordings = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_Relations = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_DomePTZ = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Tools = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_DVP = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_Keyboard = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_LogViewer = new System.Windows.Forms.ToolStripMenuItem();
            this.exportSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_ClientList = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_About = new System.Windows.Forms.ToolStripMenuItem();
            this.SubMenu_Registration = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Languages = new System.Windows.Forms.ToolStrip();
            this.logoToolStrip = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.ContMenu_Alarm = new System.Windows.Forms.ToolStripDropDownButton();
            this.ContMenu_AlarmOFF = new System.Windows.Forms.ToolStripMenuItem();
            this.ContMenu_AlarmON = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ContMenu_Language = new System.Windows.Forms.ToolStripDropDownButton();
            this.ContMenu_English = new System.Windows.Forms.ToolStripMenuItem();
            this.ContMenu_Italiano = new System.Windows.Forms.ToolStripMenuItem();
            this.ContMenu_Francais = new System.Windows.Forms.ToolStripMenuItem();
            this.ContMenu_Espanol = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.ConnectedState_Label = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.ContMenu_Users_Conn = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.InstantStatus = new System.Windows.Forms.ToolStripLabel();
            this.backPicture = new System.Windows.Forms.PictureBox();
            this.camPicture = new System.Windows.Forms.PictureBox();
            this.cameraList = new System.Windows.Forms.ListBox();
            this.ContMenu_Video_Audio = new System.Windows.Forms.ToolStripMenuItem();
            this.ContMenu_Keyboard = new System.Windows.Forms.ToolStripMenuItem();
            this.ContMenu_LogOut = new System.Windows.Forms.ToolStripMenuItem();
            this.ContMenu_Start = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ContMenu_Smart_Key = new System.Windows.Forms.ToolStripMenuItem();
            this.ContMenu_LogIn = new System.Windows.Forms.ToolStripMenuItem();
            this.PerformanceBar = new System.Windows.Forms.ProgressBar();
            this.DetectPic = new System.Windows.Forms.PictureBox();
            this.AuxVideoPic = new System.Windows.Forms.PictureBox();
            this.Menu_Application.SuspendLayout();
            this.Menu_Languages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.backPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.camPicture)).BeginInit();
            this.ContMenu_Start.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DetectPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AuxVideoPic)).BeginInit();
            this.SuspendLayout();
            // 
            // Menu_Application
            // 
            this.Menu_Application.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
            this.Menu_Application.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_DisplayMode,
            this.Menu_Settings,
            this.Menu_Tools,
            this.Menu_Help});
            this.Menu_Application.Location = new System.Drawing.Point(0, 0);
            this.Menu_Application.Name = "Menu_Application";
            this.Menu_Application.Size = new System.Drawing.Size(737, 24);
            this.Menu_Application.TabIndex = 0;
            this.Menu_Application.Text = "Applications";
            // 
            // Menu_DisplayMode
            // 
            this.Menu_DisplayMode.BackColor = System.Drawing.Color.Transparent;
            this.Menu_DisplayMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SubMenu_x1,
            this.SubMenu_x4,
            this.SubMenu_x6,
            this.SubMenu_x8,
            this.SubMenu_x9,
            this.SubMenu_x13,
            this.SubMenu_x16,
            this.SubMenu_x17,
            this.SubMenu_x25,
            this.SubMenu_x33,
            this.SubMenu_x36,
            this.SubMenu_WideScreen});
            this.Menu_DisplayMode.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Menu_DisplayMode.ForeColor = System.Drawing.Color.Black;
            this.Menu_DisplayMode.Name = "Menu_DisplayMode";
            this.Menu_DisplayMode.Size = new System.Drawing.Size(99, 20);
            this.Menu_DisplayMode.Text = "Display Mode";
            this.Menu_DisplayMode.Click += new System.EventHandler(this.Menu_DisplayMode_Click);
            // 
            // SubMenu_x1
            // 
            this.SubMenu_x1.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_x1.Image")));
            this.SubMenu_x1.Name = "SubMenu_x1";
            this.SubMenu_x1.Size = new System.Drawing.Size(168, 22);
            this.SubMenu_x1.Text = "X1";
            this.SubMenu_x1.Click += new System.EventHandler(this.SubMenu_x1_Click);
            // 
            // SubMenu_x4
            // 
            this.SubMenu_x4.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_x4.Image")));
            this.SubMenu_x4.Name = "SubMenu_x4";
            this.SubMenu_x4.Size = new System.Drawing.Size(168, 22);
            this.SubMenu_x4.Text = "X4";
            this.SubMenu_x4.Click += new System.EventHandler(this.SubMenu_x4_Click);
            // 
            // SubMenu_x6
            // 
            this.SubMenu_x6.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_x6.Image")));
            this.SubMenu_x6.Name = "SubMenu_x6";
            this.SubMenu_x6.Size = new System.Drawing.Size(168, 22);
            this.SubMenu_x6.Text = "X6";
            this.SubMenu_x6.Click += new System.EventHandler(this.SubMenu_x6_Click);
            // 
            // SubMenu_x8
            // 
            this.SubMenu_x8.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_x8.Image")));
            this.SubMenu_x8.Name = "SubMenu_x8";
            this.SubMenu_x8.Size = new System.Drawing.Size(168, 22);
            this.SubMenu_x8.Text = "X8";
            this.SubMenu_x8.Click += new System.EventHandler(this.SubMenu_x8_Click);
            // 
            // SubMenu_x9
            // 
            this.SubMenu_x9.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_x9.Image")));
            this.SubMenu_x9.Name = "SubMenu_x9";
            this.SubMenu_x9.Size = new System.Drawing.Size(168, 22);
            this.SubMenu_x9.Text = "X9";
            this.SubMenu_x9.Click += new System.EventHandler(this.SubMenu_x9_Click);
            // 
            // SubMenu_x13
            // 
            this.SubMenu_x13.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_x13.Image")));
            this.SubMenu_x13.Name = "SubMenu_x13";
            this.SubMenu_x13.Size = new System.Drawing.Size(168, 22);
            this.SubMenu_x13.Text = "X13";
            this.SubMenu_x13.Click += new System.EventHandler(this.SubMenu_x13_Click);
            // 
            // SubMenu_x16
            // 
            this.SubMenu_x16.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_x16.Image")));
            this.SubMenu_x16.Name = "SubMenu_x16";
            this.SubMenu_x16.Size = new System.Drawing.Size(168, 22);
            this.SubMenu_x16.Text = "X16";
            this.SubMenu_x16.Click += new System.EventHandler(this.SubMenu_x16_Click);
            // 
            // SubMenu_x17
            // 
            this.SubMenu_x17.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_x17.Image")));
            this.SubMenu_x17.Name = "SubMenu_x17";
            this.SubMenu_x17.Size = new System.Drawing.Size(168, 22);
            this.SubMenu_x17.Text = "X17";
            this.SubMenu_x17.Click += new System.EventHandler(this.SubMenu_x17_Click);
            // 
            // SubMenu_x25
            // 
            this.SubMenu_x25.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_x25.Image")));
            this.SubMenu_x25.Name = "SubMenu_x25";
            this.SubMenu_x25.Size = new System.Drawing.Size(168, 22);
            this.SubMenu_x25.Text = "X25";
            this.SubMenu_x25.Click += new System.EventHandler(this.SubMenu_x25_Click);
            // 
            // SubMenu_x33
            // 
            this.SubMenu_x33.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_x33.Image")));
            this.SubMenu_x33.Name = "SubMenu_x33";
            this.SubMenu_x33.Size = new System.Drawing.Size(168, 22);
            this.SubMenu_x33.Text = "X33";
            this.SubMenu_x33.Click += new System.EventHandler(this.SubMenu_x33_Click);
            // 
            // SubMenu_x36
            // 
            this.SubMenu_x36.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_x36.Image")));
            this.SubMenu_x36.Name = "SubMenu_x36";
            this.SubMenu_x36.Size = new System.Drawing.Size(168, 22);
            this.SubMenu_x36.Text = "X36";
            this.SubMenu_x36.Click += new System.EventHandler(this.SubMenu_x36_Click);
            // 
            // SubMenu_WideScreen
            // 
            this.SubMenu_WideScreen.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SubMenu_wide3x2,
            this.SubMenu_wide4x3,
            this.SubMenu_wide6x4,
            this.SubMenu_wide7x5});
            this.SubMenu_WideScreen.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_WideScreen.Image")));
            this.SubMenu_WideScreen.Name = "SubMenu_WideScreen";
            this.SubMenu_WideScreen.Size = new System.Drawing.Size(168, 22);
            this.SubMenu_WideScreen.Text = "WIDE SCREEN";
            // 
            // SubMenu_wide3x2
            // 
            this.SubMenu_wide3x2.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_wide3x2.Image")));
            this.SubMenu_wide3x2.Name = "SubMenu_wide3x2";
            this.SubMenu_wide3x2.Size = new System.Drawing.Size(97, 22);
            this.SubMenu_wide3x2.Text = "3X2";
            this.SubMenu_wide3x2.Click += new System.EventHandler(this.SubMenu_wide3x2_Click);
            // 
            // SubMenu_wide4x3
            // 
            this.SubMenu_wide4x3.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_wide4x3.Image")));
            this.SubMenu_wide4x3.Name = "SubMenu_wide4x3";
            this.SubMenu_wide4x3.Size = new System.Drawing.Size(97, 22);
            this.SubMenu_wide4x3.Text = "4X3";
            this.SubMenu_wide4x3.Click += new System.EventHandler(this.SubMenu_wide4x3_Click);
            // 
            // SubMenu_wide6x4
            // 
            this.SubMenu_wide6x4.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_wide6x4.Image")));
            this.SubMenu_wide6x4.Name = "SubMenu_wide6x4";
            this.SubMenu_wide6x4.Size = new System.Drawing.Size(97, 22);
            this.SubMenu_wide6x4.Text = "6X4";
            this.SubMenu_wide6x4.Click += new System.EventHandler(this.SubMenu_wide6x4_Click);
            // 
            // SubMenu_wide7x5
            // 
            this.SubMenu_wide7x5.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_wide7x5.Image")));
            this.SubMenu_wide7x5.Name = "SubMenu_wide7x5";
            this.SubMenu_wide7x5.Size = new System.Drawing.Size(97, 22);
            this.SubMenu_wide7x5.Text = "7X5";
            this.SubMenu_wide7x5.Click += new System.EventHandler(this.SubMenu_wide7x5_Click);
            // 
            // Menu_Settings
            // 
            this.Menu_Settings.BackColor = System.Drawing.Color.Transparent;
            this.Menu_Settings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SubMenu_Detection,
            this.SubMenu_System,
            this.SubMenu_Preferences,
            this.SubMenu_Relations,
            this.SubMenu_DomePTZ});
            this.Menu_Settings.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Menu_Settings.Name = "Menu_Settings";
            this.Menu_Settings.Size = new System.Drawing.Size(68, 20);
            this.Menu_Settings.Text = "Settings";
            this.Menu_Settings.Click += new System.EventHandler(this.Menu_Settings_Click);
            // 
            // SubMenu_Detection
            // 
            this.SubMenu_Detection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SubMenu_DetectionAreas,
            this.SubMenu_DetectionObject,
            this.SubMenu_PrivacyMask,
            this.trackToolStripMenuItem});
            this.SubMenu_Detection.ForeColor = System.Drawing.Color.Black;
            this.SubMenu_Detection.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_Detection.Image")));
            this.SubMenu_Detection.Name = "SubMenu_Detection";
            this.SubMenu_Detection.Size = new System.Drawing.Size(186, 22);
            this.SubMenu_Detection.Text = "Detection";
            // 
            // SubMenu_DetectionAreas
            // 
            this.SubMenu_DetectionAreas.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_DetectionAreas.Image")));
            this.SubMenu_DetectionAreas.Name = "SubMenu_DetectionAreas";
            this.SubMenu_DetectionAreas.Size = new System.Drawing.Size(173, 22);
            this.SubMenu_DetectionAreas.Text = "Detection Areas";
            this.SubMenu_DetectionAreas.Click += new System.EventHandler(this.SubMenu_DetectionAreas_Click);
            // 
            // SubMenu_DetectionObject
            // 
            this.SubMenu_DetectionObject.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_DetectionObject.Image")));
            this.SubMenu_DetectionObject.Name = "SubMenu_DetectionObject";
            this.SubMenu_DetectionObject.Size = new System.Drawing.Size(173, 22);
            this.SubMenu_DetectionObject.Text = "Detection Object";
            this.SubMenu_DetectionObject.Click += new System.EventHandler(this.detectionObjectToolStrip_Click);
            // 
            // SubMenu_PrivacyMask
            // 
            this.SubMenu_PrivacyMask.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_PrivacyMask.Image")));
            this.SubMenu_PrivacyMask.Name = "SubMenu_PrivacyMask";
            this.SubMenu_PrivacyMask.Size = new System.Drawing.Size(173, 22);
            this.SubMenu_PrivacyMask.Text = "Privacy Masks";
            this.SubMenu_PrivacyMask.Click += new System.EventHandler(this.SubMenu_PrivacyMasks_Click);
            // 
            // trackToolStripMenuItem
            // 
            this.trackToolStripMenuItem.Name = "trackToolStripMenuItem";
            this.trackToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.trackToolStripMenuItem.Text = "Track";
            this.trackToolStripMenuItem.Visible = false;
            this.trackToolStripMenuItem.Click += new System.EventHandler(this.trackToolStripMenuItem_Click);
            // 
            // SubMenu_System
            // 
            this.SubMenu_System.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SubMenu_DIO_Settings,
            this.SubMenu_Video_Audio,
            this.SubMenu_Ext_Video_settings,
            this.SubMenu_Internet_Settings,
            this.SubMenu_OSOptions});
            this.SubMenu_System.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_System.Image")));
            this.SubMenu_System.Name = "SubMenu_System";
            this.SubMenu_System.Size = new System.Drawing.Size(186, 22);
            this.SubMenu_System.Text = "System";
            // 
            // SubMenu_DIO_Settings
            // 
            this.SubMenu_DIO_Settings.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_DIO_Settings.Image")));
            this.SubMenu_DIO_Settings.Name = "SubMenu_DIO_Settings";
            this.SubMenu_DIO_Settings.Size = new System.Drawing.Size(199, 22);
            this.SubMenu_DIO_Settings.Text = "Input/Output Settings";
            this.SubMenu_DIO_Settings.Click += new System.EventHandler(this.SubMenu_DIO_Click);
            // 
            // SubMenu_Video_Audio
            // 
            this.SubMenu_Video_Audio.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_Video_Audio.Image")));
            this.SubMenu_Video_Audio.Name = "SubMenu_Video_Audio";
            this.SubMenu_Video_Audio.Size = new System.Drawing.Size(199, 22);
            this.SubMenu_Video_Audio.Text = "Video Audio Settings";
            this.SubMenu_Video_Audio.Click += new System.EventHandler(this.SubMenu_Video_Click);
            // 
            // SubMenu_Ext_Video_settings
            // 
            this.SubMenu_Ext_Video_settings.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_Ext_Video_settings.Image")));
            this.SubMenu_Ext_Video_settings.Name = "SubMenu_Ext_Video_settings";
            this.SubMenu_Ext_Video_settings.Size = new System.Drawing.Size(199, 22);
            this.SubMenu_Ext_Video_settings.Text = "Ext Video Settings";
            this.SubMenu_Ext_Video_settings.Click += new System.EventHandler(this.SubMenu_Ext_Video_Click);
            // 
            // SubMenu_Internet_Settings
            // 
            this.SubMenu_Internet_Settings.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_Internet_Settings.Image")));
            this.SubMenu_Internet_Settings.Name = "SubMenu_Internet_Settings";
            this.SubMenu_Internet_Settings.Size = new System.Drawing.Size(199, 22);
            this.SubMenu_Internet_Settings.Text = "Internet Settings";
            this.SubMenu_Internet_Settings.Click += new System.EventHandler(this.internetToolStripMenuItem_Click);
            // 
            // SubMenu_OSOptions
            // 
            this.SubMenu_OSOptions.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_OSOptions.Image")));
            this.SubMenu_OSOptions.Name = "SubMenu_OSOptions";
            this.SubMenu_OSOptions.Size = new System.Drawing.Size(199, 22);
            this.SubMenu_OSOptions.Text = "OS Options";
            this.SubMenu_OSOptions.Click += new System.EventHandler(this.SubMenu_OSOptions_Click);
            // 
            // SubMenu_Preferences
            // 
            this.SubMenu_Preferences.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SubMenu_Users,
            this.SubMenu_EmailSMS,
            this.SubMenu_Recordings});
            this.SubMenu_Preferences.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_Preferences.Image")));
            this.SubMenu_Preferences.Name = "SubMenu_Preferences";
            this.SubMenu_Preferences.Size = new System.Drawing.Size(186, 22);
            this.SubMenu_Preferences.Text = "Preferences";
            // 
            // SubMenu_Users
            // 
            this.SubMenu_Users.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_Users.Image")));
            this.SubMenu_Users.Name = "SubMenu_Users";
            this.SubMenu_Users.Size = new System.Drawing.Size(149, 22);
            this.SubMenu_Users.Text = "User/Groups";
            this.SubMenu_Users.Click += new System.EventHandler(this.SubMenu_Users_Click);
            // 
            // SubMenu_EmailSMS
            // 
            this.SubMenu_EmailSMS.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_EmailSMS.Image")));
            this.SubMenu_EmailSMS.Name = "SubMenu_EmailSMS";
            this.SubMenu_EmailSMS.Size = new System.Drawing.Size(149, 22);
            this.SubMenu_EmailSMS.Text = "E-mail/SMS";
            this.SubMenu_EmailSMS.Click += new System.EventHandler(this.SubMenu_EmailSMS_Click);
            // 
            // SubMenu_Recordings
            // 
            this.SubMenu_Recordings.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_Recordings.Image")));
            this.SubMenu_Recordings.Name = "SubMenu_Recordings";
            this.SubMenu_Recordings.Size = new System.Drawing.Size(149, 22);
            this.SubMenu_Recordings.Text = "Recordings";
            this.SubMenu_Recordings.Click += new System.EventHandler(this.SubMenu_Recordings_Click);
            // 
            // SubMenu_Relations
            // 
            this.SubMenu_Relations.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_Relations.Image")));
            this.SubMenu_Relations.Name = "SubMenu_Relations";
            this.SubMenu_Relations.Size = new System.Drawing.Size(186, 22);
            this.SubMenu_Relations.Text = "Relations/Activities";
            this.SubMenu_Relations.Click += new System.EventHandler(this.SubMenu_Relations_Click);
            // 
            // SubMenu_DomePTZ
            // 
            this.SubMenu_DomePTZ.ForeColor = System.Drawing.Color.Black;
            this.SubMenu_DomePTZ.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_DomePTZ.Image")));
            this.SubMenu_DomePTZ.Name = "SubMenu_DomePTZ";
            this.SubMenu_DomePTZ.Size = new System.Drawing.Size(186, 22);
            this.SubMenu_DomePTZ.Text = "Dome PTZ";
            this.SubMenu_DomePTZ.Click += new System.EventHandler(this.SubMenu_DomePTZ_Click);
            // 
            // Menu_Tools
            // 
            this.Menu_Tools.BackColor = System.Drawing.Color.Transparent;
            this.Menu_Tools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SubMenu_DVP,
            this.SubMenu_Keyboard,
            this.SubMenu_LogViewer,
            this.exportSettingsToolStripMenuItem,
            this.importSettingsToolStripMenuItem,
            this.SubMenu_ClientList});
            this.Menu_Tools.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Menu_Tools.ForeColor = System.Drawing.Color.Black;
            this.Menu_Tools.Name = "Menu_Tools";
            this.Menu_Tools.Size = new System.Drawing.Size(51, 20);
            this.Menu_Tools.Text = "Tools";
            this.Menu_Tools.Click += new System.EventHandler(this.Menu_Tools_Click);
            // 
            // SubMenu_DVP
            // 
            this.SubMenu_DVP.ForeColor = System.Drawing.Color.Black;
            this.SubMenu_DVP.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_DVP.Image")));
            this.SubMenu_DVP.Name = "SubMenu_DVP";
            this.SubMenu_DVP.Size = new System.Drawing.Size(166, 22);
            this.SubMenu_DVP.Text = "DVP";
            this.SubMenu_DVP.Click += new System.EventHandler(this.SubMenu_DVP_Click);
            // 
            // SubMenu_Keyboard
            // 
            this.SubMenu_Keyboard.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_Keyboard.Image")));
            this.SubMenu_Keyboard.Name = "SubMenu_Keyboard";
            this.SubMenu_Keyboard.Size = new System.Drawing.Size(166, 22);
            this.SubMenu_Keyboard.Text = "Keyboard";
            this.SubMenu_Keyboard.Click += new System.EventHandler(this.SubMenu_Keyboard_Click);
            // 
            // SubMenu_LogViewer
            // 
            this.SubMenu_LogViewer.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_LogViewer.Image")));
            this.SubMenu_LogViewer.Name = "SubMenu_LogViewer";
            this.SubMenu_LogViewer.Size = new System.Drawing.Size(166, 22);
            this.SubMenu_LogViewer.Text = "Log Viewer";
            this.SubMenu_LogViewer.Click += new System.EventHandler(this.SubMenu_LogViewer_Click);
            // 
            // exportSettingsToolStripMenuItem
            // 
            this.exportSettingsToolStripMenuItem.Name = "exportSettingsToolStripMenuItem";
            this.exportSettingsToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.exportSettingsToolStripMenuItem.Text = "Export Settings";
            this.exportSettingsToolStripMenuItem.Visible = false;
            this.exportSettingsToolStripMenuItem.Click += new System.EventHandler(this.exportSettingsToolStripMenuItem_Click);
            // 
            // importSettingsToolStripMenuItem
            // 
            this.importSettingsToolStripMenuItem.Name = "importSettingsToolStripMenuItem";
            this.importSettingsToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.importSettingsToolStripMenuItem.Text = "Import Settings";
            this.importSettingsToolStripMenuItem.Visible = false;
            this.importSettingsToolStripMenuItem.Click += new System.EventHandler(this.importSettingsToolStripMenuItem_Click);
            // 
            // SubMenu_ClientList
            // 
            this.SubMenu_ClientList.Name = "SubMenu_ClientList";
            this.SubMenu_ClientList.Size = new System.Drawing.Size(166, 22);
            this.SubMenu_ClientList.Text = "Client List";
            this.SubMenu_ClientList.Click += new System.EventHandler(this.SubMenu_ClientList_Click);
            // 
            // Menu_Help
            // 
            this.Menu_Help.BackColor = System.Drawing.Color.Transparent;
            this.Menu_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SubMenu_Help,
            this.SubMenu_About,
            this.SubMenu_Registration});
            this.Menu_Help.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Menu_Help.ForeColor = System.Drawing.Color.Black;
            this.Menu_Help.Name = "Menu_Help";
            this.Menu_Help.Size = new System.Drawing.Size(27, 20);
            this.Menu_Help.Text = "?";
            this.Menu_Help.Click += new System.EventHandler(this.Menu_Help_Click);
            // 
            // SubMenu_Help
            // 
            this.SubMenu_Help.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_Help.Image")));
            this.SubMenu_Help.Name = "SubMenu_Help";
            this.SubMenu_Help.Size = new System.Drawing.Size(145, 22);
            this.SubMenu_Help.Text = "Help";
            this.SubMenu_Help.Click += new System.EventHandler(this.SubMenu_Help_Click);
            // 
            // SubMenu_About
            // 
            this.SubMenu_About.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_About.Image")));
            this.SubMenu_About.Name = "SubMenu_About";
            this.SubMenu_About.Size = new System.Drawing.Size(145, 22);
            this.SubMenu_About.Text = "About";
            this.SubMenu_About.Click += new System.EventHandler(this.SubMenu_About_Click);
            // 
            // SubMenu_Registration
            // 
            this.SubMenu_Registration.Image = ((System.Drawing.Image)(resources.GetObject("SubMenu_Registration.Image")));
            this.SubMenu_Registration.Name = "SubMenu_Registration";
            this.SubMenu_Registration.Size = new System.Drawing.Size(145, 22);
            this.SubMenu_Registration.Text = "Registration";
            this.SubMenu_Registration.Click += new System.EventHandler(this.SubMenu_Registration_Click);
            // 
            // Menu_Languages
            // 
            this.Menu_Languages.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(102)))), ((int)(((byte)(127)))));
            this.Menu_Languages.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Menu_Languages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.logoToolStrip,
            this.toolStripSeparator1,
            this.toolStripSeparator4,
            this.ContMenu_Alarm,
            this.toolStripSeparator2,
            this.toolStripSeparator3,
            this.ContMenu_Language,
            this.toolStripSeparator5,
            this.toolStripSeparator6,
            this.ConnectedState_Label,
            this.toolStripSeparator7,
            this.toolStripSeparator8,
            this.ContMenu_Users_Conn,
            this.toolStripSeparator9,
            this.toolStripSeparator10,
            this.InstantStatus});
            this.Menu_Languages.Location = new System.Drawing.Point(0, 539);
            this.Menu_Languages.Name = "Menu_Languages";
            this.Menu_Languages.Size = new System.Drawing.Size(737, 34);
            this.Menu_Languages.TabIndex = 1;
            // 
            // logoToolStrip
            // 
            this.logoToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("logoToolStrip.Image")));
            this.logoToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.logoToolStrip.Name = "logoToolStrip";
            this.logoToolStrip.Size = new System.Drawing.Size(160, 31);
            this.logoToolStrip.Click += new System.EventHandler(this.ContMenu_Start_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 34);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 34);
            // 
            // ContMenu_Alarm
            // 
            this.ContMenu_Alarm.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ContMenu_AlarmOFF,
            this.ContMenu_AlarmON});
            this.ContMenu_Alarm.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ContMenu_Alarm.ForeColor = System.Drawing.Color.Black;
            this.ContMenu_Alarm.Image = ((System.Drawing.Image)(resources.GetObject("ContMenu_Alarm.Image")));
            this.ContMenu_Alarm.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ContMenu_Alarm.Name = "ContMenu_Alarm";
            this.ContMenu_Alarm.Size = new System.Drawing.Size(94, 31);
            this.ContMenu_Alarm.Text = "Alarm ON";
            // 
            // ContMenu_AlarmOFF
            // 
            this.ContMenu_AlarmOFF.Image = ((System.Drawing.Image)(resources.GetObject("ContMenu_AlarmOFF.Image")));
            this.ContMenu_AlarmOFF.Name = "ContMenu_AlarmOFF";
            this.ContMenu_AlarmOFF.Size = new System.Drawing.Size(140, 22);
            this.ContMenu_AlarmOFF.Text = "Alarm OFF";
            this.ContMenu_AlarmOFF.Click += new System.EventHandler(this.ContMenu_AlarmOFF_Click);
            // 
            // ContMenu_AlarmON
            // 
            this.ContMenu_AlarmON.Image = ((System.Drawing.Image)(resources.GetObject("ContMenu_AlarmON.Image")));
            this.ContMenu_AlarmON.Name = "ContMenu_AlarmON";
            this.ContMenu_AlarmON.Size = new System.Drawing.Size(140, 22);
            this.ContMenu_AlarmON.Text = "Alarm ON";
            this.ContMenu_AlarmON.Click += new System.EventHandler(this.ContMenu_AlarmON_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 34);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 34);
            // 
            // ContMenu_Language
            // 
            this.ContMenu_Language.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(102)))), ((int)(((byte)(127)))));
            this.ContMenu_Language.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ContMenu_English,
            this.ContMenu_Italiano,
            this.ContMenu_Francais,
            this.ContMenu_Espanol});
            this.ContMenu_Language.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ContMenu_Language.ForeColor = System.Drawing.Color.Black;
            this.ContMenu_Language.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ContMenu_Language.Name = "ContMenu_Language";
            this.ContMenu_Language.Size = new System.Drawing.Size(62, 31);
            this.ContMenu_Language.Text = "Italiano";
            // 
            // ContMenu_English
            // 
            this.ContMenu_English.Name = "ContMenu_English";
            this.ContMenu_English.Size = new System.Drawing.Size(126, 22);
            this.ContMenu_English.Text = "English";
            this.ContMenu_English.Click += new System.EventHandler(this.ContMenu_English_Click);
            // 
            // ContMenu_Italiano
            // 
            this.ContMenu_Italiano.Name = "ContMenu_Italiano";
            this.ContMenu_Italiano.Size = new System.Drawing.Size(126, 22);
            this.ContMenu_Italiano.Text = "Italiano";
            this.ContMenu_Italiano.Click += new System.EventHandler(this.ContMenu_Italiano_Click);
            // 
            // ContMenu_Francais
            // 
            this.ContMenu_Francais.Name = "ContMenu_Francais";
            this.ContMenu_Francais.Size = new System.Drawing.Size(126, 22);
            this.ContMenu_Francais.Text = "Français";
            this.ContMenu_Francais.Click += new System.EventHandler(this.ContMenu_Francais_Click);
            // 
            // ContMenu_Espanol
            // 
            this.ContMenu_Espanol.Name = "ContMenu_Espanol";
            this.ContMenu_Espanol.Size = new System.Drawing.Size(126, 22);
            this.ContMenu_Espanol.Text = "Español";
            this.ContMenu_Espanol.Click += new System.EventHandler(this.ContMenu_Espanol_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 34);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 34);
            // 
            // ConnectedState_Label
            // 
            this.ConnectedState_Label.ForeColor = System.Drawing.Color.Black;
            this.ConnectedState_Label.Name = "ConnectedState_Label";
            this.ConnectedState_Label.Size = new System.Drawing.Size(90, 31);
            this.ConnectedState_Label.Text = "ConnectedStatus";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 34);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 34);
            // 
            // ContMenu_Users_Conn
            // 
            this.ContMenu_Users_Conn.AutoToolTip = false;
            this.ContMenu_Users_Conn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ContMenu_Users_Conn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2});
            this.ContMenu_Users_Conn.ForeColor = System.Drawing.Color.Black;
            this.ContMenu_Users_Conn.Image = ((System.Drawing.Image)(resources.GetObject("ContMenu_Users_Conn.Image")));
            this.ContMenu_Users_Conn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ContMenu_Users_Conn.Name = "ContMenu_Users_Conn";
            this.ContMenu_Users_Conn.Size = new System.Drawing.Size(52, 31);
            this.ContMenu_Users_Conn.Text = "Clients";
            this.ContMenu_Users_Conn.DropDownOpened += new System.EventHandler(this.ContMenu_Users_Conn_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(98, 22);
            this.toolStripMenuItem2.Text = "none";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 34);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(6, 34);
            // 
            // InstantStatus
            // 
            this.InstantStatus.ForeColor = System.Drawing.Color.Black;
            this.InstantStatus.Name = "InstantStatus";
            this.InstantStatus.Size = new System.Drawing.Size(38, 31);
            this.InstantStatus.Text = "Status";
            // 
            // backPicture
            // 
            this.backPicture.BackColor = System.Drawing.Color.Black;
            this.backPicture.ErrorImage = null;
            this.backPicture.Location = new System.Drawing.Point(0, 24);
            this.backPicture.Name = "backPicture";
            this.backPicture.Size = new System.Drawing.Size(744, 515);
            this.backPicture.TabIndex = 3;
            this.backPicture.TabStop = false;
            this.backPicture.MouseMove += new System.Windows.Forms.MouseEventHandler(this.backPicture_MouseMove);
            // 
            // camPicture
            // 
            this.camPicture.BackColor = System.Drawing.Color.Black;
            this.camPicture.BackgroundImageLayout = ImageLayout.Stretch;
            this.camPicture.ErrorImage = null;
            this.camPicture.InitialImage = null;
            this.camPicture.Location = new System.Drawing.Point(51, 27);
            this.camPicture.Name = "camPicture";
            this.camPicture.Size = new System.Drawing.Size(642, 481);
            this.camPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.camPicture.TabIndex = 5;
            this.camPicture.TabStop = false;
            this.camPicture.Click += new System.EventHandler(this.camPicture_Click);
            this.camPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.camPicture_MouseDown);
            this.camPicture.MouseMove += new System.Windows.Forms.MouseEventHandler(this.camPicture_MouseMove);
            this.camPicture.MouseUp += new System.Windows.Forms.MouseEventHandler(this.camPicture_MouseUp);
            // 
            // cameraList
            // 
            this.cameraList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(102)))), ((int)(((byte)(127)))));
            this.cameraList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cameraList.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cameraList.ForeColor = System.Drawing.Color.White;
            this.cameraList.FormattingEnabled = true;
            this.cameraList.ItemHeight = 15;
            this.cameraList.Location = new System.Drawing.Point(51, 27);
            this.cameraList.Name = "cameraList";
            this.cameraList.Size = new System.Drawing.Size(125, 107);
            this.cameraList.TabIndex = 8;
            this.cameraList.Visible = false;
            this.cameraList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cameraList_MouseDown);
            // 
            // ContMenu_Video_Audio
            // 
            this.ContMenu_Video_Audio.ForeColor = System.Drawing.Color.Black;
            this.ContMenu_Video_Audio.Image = ((System.Drawing.Image)(resources.GetObject("ContMenu_Video_Audio.Image")));
            this.ContMenu_Video_Audio.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ContMenu_Video_Audio.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ContMenu_Video_Audio.Name = "ContMenu_Video_Audio";
            this.ContMenu_Video_Audio.Size = new System.Drawing.Size(270, 38);
            this.ContMenu_Video_Audio.Text = "Video Settings";
            this.ContMenu_Video_Audio.Click += new System.EventHandler(this.ContMenu_Video_Click);
            // 
            // ContMenu_Keyboard
            // 
            this.ContMenu_Keyboard.ForeColor = System.Drawing.Color.Black;
            this.ContMenu_Keyboard.Image = ((System.Drawing.Image)(resources.GetObject("ContMenu_Keyboard.Image")));
            this.ContMenu_Keyboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ContMenu_Keyboard.Name = "ContMenu_Keyboard";
            this.ContMenu_Keyboard.Size = new System.Drawing.Size(270, 38);
            this.ContMenu_Keyboard.Text = "Keyboard";
            this.ContMenu_Keyboard.Click += new System.EventHandler(this.ContMenu_Keyboard_Click);
            // 
            // ContMenu_LogOut
            // 
            this.ContMenu_LogOut.ForeColor = System.Drawing.Color.Black;
            this.ContMenu_LogOut.Image = ((System.Drawing.Image)(resources.GetObject("ContMenu_LogOut.Image")));
            this.ContMenu_LogOut.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ContMenu_LogOut.Name = "ContMenu_LogOut";
            this.ContMenu_LogOut.Size = new System.Drawing.Size(270, 38);
            this.ContMenu_LogOut.Text = "LogOut";
            this.ContMenu_LogOut.Click += new System.EventHandler(this.ContMenu_Logout_Click);
            // 
            // ContMenu_Start
            // 
            this.ContMenu_Start.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.ContMenu_Start.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ContMenu_Start.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ContMenu_Video_Audio,
            this.ContMenu_Smart_Key,
            this.ContMenu_Keyboard,
            this.ContMenu_LogOut,
            this.ContMenu_LogIn});
            this.ContMenu_Start.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ContMenu_Start.Name = "contextMenuStrip1";
            this.ContMenu_Start.ShowItemToolTips = false;
            this.ContMenu_Start.Size = new System.Drawing.Size(271, 194);
            this.ContMenu_Start.Text = "Users";
            // 
            // ContMenu_Smart_Key
            // 
            this.ContMenu_Smart_Key.ForeColor = System.Drawing.Color.Black;
            this.ContMenu_Smart_Key.Image = ((System.Drawing.Image)(resources.GetObject("ContMenu_Smart_Key.Image")));
            this.ContMenu_Smart_Key.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ContMenu_Smart_Key.Name = "ContMenu_Smart_Key";
            this.ContMenu_Smart_Key.Size = new System.Drawing.Size(270, 38);
            this.ContMenu_Smart_Key.Text = "Smart Key";
            this.ContMenu_Smart_Key.Click += new System.EventHandler(this.ContMenu_Smart_Key_Click);
            // 
            // ContMenu_LogIn
            // 
            this.ContMenu_LogIn.ForeColor = System.Drawing.Color.Black;
            this.ContMenu_LogIn.Image = ((System.Drawing.Image)(resources.GetObject("ContMenu_LogIn.Image")));
            this.ContMenu_LogIn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ContMenu_LogIn.Name = "ContMenu_LogIn";
            this.ContMenu_LogIn.Size = new System.Drawing.Size(270, 38);
            this.ContMenu_LogIn.Text = "Log In";
            this.ContMenu_LogIn.Click += new System.EventHandler(this.ContMenu_LogIn_Click);
            // 
            // PerformanceBar
            // 
            this.PerformanceBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.PerformanceBar.ForeColor = System.Drawing.Color.Red;
            this.PerformanceBar.Location = new System.Drawing.Point(642, 7);
            this.PerformanceBar.Name = "PerformanceBar";
            this.PerformanceBar.Size = new System.Drawing.Size(95, 10);
            this.PerformanceBar.Step = 2;
            this.PerformanceBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.PerformanceBar.TabIndex = 9;
            // 
            // DetectPic
            // 
            this.DetectPic.Location = new System.Drawing.Point(61, 217);
            this.DetectPic.Name = "DetectPic";
            this.DetectPic.Size = new System.Drawing.Size(114, 117);
            this.DetectPic.TabIndex = 10;
            this.DetectPic.TabStop = false;
            this.DetectPic.Visible = false;
            // 
            // AuxVideoPic
            // 
            this.AuxVideoPic.Location = new System.Drawing.Point(-38, 24);
            this.AuxVideoPic.Name = "AuxVideoPic";
            this.AuxVideoPic.Size = new System.Drawing.Size(33, 35);
            this.AuxVideoPic.TabIndex = 14;
            this.AuxVideoPic.TabStop = false;
            // 
            // Sent_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(102)))), ((int)(((byte)(127)))));
            this.ClientSize = new System.Drawing.Size(737, 573);
            this.Controls.Add(this.DetectPic);
            this.Controls.Add(this.cameraList);
            this.Controls.Add(this.camPicture);
            this.Controls.Add(this.AuxVideoPic);
            this.Controls.Add(this.Menu_Languages);
            this.Controls.Add(this.PerformanceBar);
            this.Controls.Add(this.Menu_Application);
            this.Controls.Add(this.backPicture);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.Menu_Application;
            this.Name = "Sent_Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Sentinel V5.0";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResizeBegin += new System.EventHandler(this.Sent_Main_ResizeBegin);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Sent_Main_Paint);
            this.SizeChanged += new System.EventHandler(this.Interface_SizeChanged);
            this.Resize += new System.EventHandler(this.Sent_Main_Resize);
            this.Move += new System.EventHandler(this.Sent_Main_Move);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Sent_Main_FormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Sent_Main_MouseMove);
            this.LocationChanged += new System.EventHandler(this.Interface_LocationChanged);
            this.Menu_Application.ResumeLayout(false);
            this.Menu_Application.PerformLayout();
            this.Menu_Languages.ResumeLayout(false);
            this.Menu_Languages.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.backPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.camPicture)).EndInit();
            this.ContMenu_Start.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DetectPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AuxVideoPic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

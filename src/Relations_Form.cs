/*
 * Edits and runs cause-and-effect rules ("relations") that link camera, input and LAN-loss events
 * to actions such as recording, relay outputs, messages, external video and camera presets. The
 * form fills eight checked lists with element tokens. The user ticks causes and actions and sets
 * an enable flag, weekdays, a month-day range, a daily window and two delays. Each rule is stored
 * in the Input_Output_Relations table as one fixed-width record of name, options and tokens, and
 * is kept in the shared Sent_Main.Relation list, which the form edits and a background thread
 * copies under RelationLock. SetEventState keeps the tokens of what is on now in StatusRelation,
 * and at intervals of at least 250 ms the thread passes it to ValidateRelation, which fires each
 * rule whose causes are all on and whose calendar and delay checks pass.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;

namespace MainExe
{
	/// <summary>
	/// Summary description for Rel_Form.
	/// </summary>
	public class Relations_Form : System.Windows.Forms.Form
	{
        //-------------
        //-------------
        //--Constants--
        public const String CAM_MOTION = "M";
        public const String CAM_DISCONNECTION = "B";
        public const String D_INPUT = "I";
        public const String ALARM_ON = "L";
        public const String CAM_RECORDING = "R";
        public const String CAM_RECFTP = "F";
        public const String D_OUTPUT = "O";
        public const String SMS_SENDING = "S";
        public const String EMAIL_SENDING = "E";
        public const String ALERTS_HQ = "H";
        public const String EXT_VIDEO = "V";
        public const String CAM_PRESET = "P";
        public const String LOSE_LAN = "X";
        //-------------
        //-------------
        //--Fields--
        int AliveTimeID;
        /// <summary>
        /// Set by Relations_Thread_Stop and read by the tick loop on every pass; the loop puts it
        /// back to false when it starts, so a stopped loop can be restarted.
        /// </summary>
        private static volatile bool Relations_Thread_Exit = false;
        /// <summary>
        /// Set true by the tick loop on entry and false when it leaves. Relations_Thread_Start
        /// returns early while it is true, and Relations_Thread_Stop polls it while waiting for the
        /// loop to end.
        /// </summary>
        private static volatile bool Relations_Thread_Alive = false;
        /// <summary>
        /// Relations that ExecuteRelation is running now; a relation equal to one already here is
        /// skipped, so a rule is not re-entered while its actions run.
        /// </summary>
        private static volatile System.Collections.ArrayList ActiveRelations = new System.Collections.ArrayList();
        /// <summary>
        /// Rules queued by CheckTime for a delayed run. Index d here pairs with index d in
        /// DelayedRelationsInTime, so the two lists are always added to and removed from together.
        /// </summary>
        private static volatile System.Collections.ArrayList DelayedRelations = new System.Collections.ArrayList();
        /// <summary>
        /// Environment.TickCount value, in milliseconds, at which the relation at the same index in
        /// DelayedRelations becomes due.
        /// </summary>
        private static volatile System.Collections.ArrayList DelayedRelationsInTime = new System.Collections.ArrayList();
        // Sent_Main.Relation is changed by the form and copied by the rules thread under this lock.
        private static readonly object RelationLock = new object();
        /// <summary>
        /// Minimum gap in milliseconds between two ValidateRelation passes of the tick loop.
        /// </summary>
        private static int Relations_Thread_PERIOD = 250;
        /// <summary>
        /// Created by Relations_Thread_Start; static, so it is shared by every instance of the
        /// form.
        /// </summary>
        private static Thread Relations_Thread;
        /// <summary>
        /// Pseudo-rule whose Elements hold the token of every cause reported on by SetEventState
        /// and not yet reported off; ValidateRelation compares each stored rule against it.
        /// </summary>
        private Sent_Main.Relations StatusRelation;
        /// <summary>
        /// Descriptions already written to the log by EvaluateInstantStatus, so each text is logged
        /// once; the constructor replaces it with an empty list.
        /// </summary>
        public static ArrayList InstantStatusBuffer;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Tokens of the relation being edited, rebuilt from the ticked lists by the ItemCheck
        /// handlers and saved by the Add and Update buttons.
        /// </summary>
        private String currentElementsString = "";
        //-------------
        //-------------
        //--Remote Controls--
        private System.Windows.Forms.CheckedListBox inputList;
        private System.Windows.Forms.CheckedListBox outputList;
        private System.Windows.Forms.ListBox relationsList;

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage0;
        private System.Windows.Forms.CheckBox checkEnable;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox RelationTitle;
        /// <summary>
        /// Hidden box holding the index of the edited relation in both relationsList and
        /// Sent_Main.Relation; empty when the editor holds a new rule.
        /// </summary>
        private System.Windows.Forms.TextBox RelationID;
        private System.Windows.Forms.Button DeleteButton;
        private System.Windows.Forms.Button AddButton;

        //-------------Daily--------------
        private System.Windows.Forms.GroupBox dailyGroup;
        private System.Windows.Forms.NumericUpDown endMinUpDn;
        private System.Windows.Forms.Label startLabel;
        private System.Windows.Forms.NumericUpDown endHourUpDn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown startMinUpDn;
        private System.Windows.Forms.Label endLabel;
        private System.Windows.Forms.NumericUpDown startHourUpDn;
        private System.Windows.Forms.Label label1;
        //-------------Monthly------------
        private System.Windows.Forms.GroupBox monthlyGroup;
        private System.Windows.Forms.NumericUpDown numericUpDown16;
        private System.Windows.Forms.ComboBox lastDayCombo;
        private System.Windows.Forms.NumericUpDown numericUpDown15;
        private System.Windows.Forms.ComboBox firstDayCombo;
        private System.Windows.Forms.NumericUpDown numericUpDown14;
        private System.Windows.Forms.Label lastDayLabel;
        private System.Windows.Forms.NumericUpDown numericUpDown13;
        private System.Windows.Forms.Label firstDayLabel;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        //-------------Weekly-------------
        private System.Windows.Forms.GroupBox weeklyGroup;
        private System.Windows.Forms.CheckBox sundayCheck;
        private System.Windows.Forms.CheckBox saturdayCheck;
        private System.Windows.Forms.CheckBox fridayCheck;
        private System.Windows.Forms.CheckBox thursdayCheck;
        private System.Windows.Forms.CheckBox wednsdayCheck;
        private System.Windows.Forms.CheckBox tuesdayCheck;
        private System.Windows.Forms.CheckBox mondayCheck;
        private System.Windows.Forms.CheckedListBox inputList_Broken;
        private System.Windows.Forms.CheckedListBox inputList_Motion;
        private System.Windows.Forms.CheckedListBox outputList_ExtVideo;
        private System.Windows.Forms.CheckedListBox outputList_Record;
        private System.Windows.Forms.CheckedListBox outputList_Misc;
        private System.Windows.Forms.Button UpdButton;
        private GroupBox DelaysGroup;
        private TextBox DelaySecInText;
        private Label DelaySecIn;
        private Label DelaySecOut;
        private TextBox DelaySecOutText;
        private System.Windows.Forms.CheckedListBox MiscList;
        //-------------
        //-------------
        enum StringIndices
        {
            /// <summary>
            /// The order of these members must match the order of the strings
            /// Language.loadFormStrings returns for this form, because setFormLanguage reads them
            /// by ordinal; inserting a member shifts every later label.
            /// </summary>
            InputOutput_Control = 0,
            Relations_List,
            Relation_Details,
            Name,
            Enable,
            Events,
            Actions,
            Weekly_Scheduling,
            Monday,
            Tuesday,
            Wednsday,
            Thursday,
            Friday,
            Saturday,
            Sunday,
            Monthly_Scheduling,
            First_Day,
            Last_Day,
            Time_Scheduling,
            Start,
            End,
            Delete_Button,
            Add_Button,
            Update_Button,
            Step_1,
            Step_2,
            Step_3,
            Step_4,
            DelaySecGroup,
            DelaySecIn,
            DelaySecOut
        };
        //-------------
        //-------------
        //--Constants--
        public enum EventsIndices
        {
            /// <summary>
            /// GetElementID turns each kind into a one-letter token with a three-digit index and a
            /// closing '#', for example M002# for motion on camera 2; Cam_Preset adds a second
            /// three-digit preset slot, as in P001004# for slot 4 of camera 1.
            /// </summary>
            Cam_Motion = 0,         //03 Digits XXX      
            Cam_Disconnected,       //03 Digits XXX    
            Cam_Recording,          //03 Digits XXX   
            DInput,                 //03 Digits XXX   
            DOutput,                //03 Digits XXX   
            SMSSend,                //03 Digits XXX
            EmailSend,              //03 Digits XXX
            AlertsHQ,               //03 Digits XXX
            OnAlarm,                //03 Digits XXX
            ExtVideo,               //03 Digits XXX
            Cam_Preset,             //03 Digits XXX YYY
            Cam_RecFTP,             //03 Digits XXX
            Lose_Lan                //03 Digits XXX
        };
        private object ExecuteInUse = new object();
        private object stateLock = new object();
        private object stateLock_D_OUTPUT = new object();
        private object stateLock_SMS_SENDING = new object();
        private object stateLock_EMAIL_SENDING = new object();
        private object stateLock_EXT_VIDEO = new object();
        private object stateLock_ALARM_ON = new object();
        private object stateLock_CAM_PRESET = new object();

        //-------------
        //-------------
        

        public Relations_Form()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // InitializeComponent must run first because setFormLanguage and InitData work on the
            // controls it creates.
            this.setFormLanguage();
            // StatusRelation starts with no tokens, so no rule that has a cause can fire until
            // SetEventState reports one.
            this.StatusRelation = new Sent_Main.Relations();
            this.StatusRelation.Elements = "";
            this.StatusRelation.Name = "System Status";
            this.StatusRelation.Options = "";
            // Reads the stored rules and fills the element lists, which GetDescriptionToken needs
            // before any event is logged.
            this.InitData();
            Main_Parent.setFormStyle(this);
            // The buffer is static, so a new form instance starts with an empty one and may log
            // each description again.
            Relations_Form.InstantStatusBuffer = new ArrayList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the right-to-left setting and the translated texts. The loaded list must hold at
        /// least 31 entries, one per StringIndices member, or indexing throws.
        /// </summary>
        public void setFormLanguage()
        {
            //-----------------
            //Language Settings
            if (Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage))
                this.RightToLeft = RightToLeft.Yes;
            else
                this.RightToLeft = RightToLeft.No;

            System.Collections.ArrayList Strings = new ArrayList();
            Strings = Language.loadFormStrings(this.Name, Main_Parent.Main_Language.CurrentLanguage);
            // Entries Relations_List, Relation_Details, Events and Actions are loaded but not
            // applied to any control here.
            this.Text = Strings[(int)StringIndices.InputOutput_Control].ToString();
            this.labelName.Text = Strings[(int)StringIndices.Name].ToString();
            this.checkEnable.Text = Strings[(int)StringIndices.Enable].ToString();
            this.weeklyGroup.Text = Strings[(int)StringIndices.Weekly_Scheduling].ToString();
            this.mondayCheck.Text = Strings[(int)StringIndices.Monday].ToString();
            this.tuesdayCheck.Text = Strings[(int)StringIndices.Tuesday].ToString();
            this.wednsdayCheck.Text = Strings[(int)StringIndices.Wednsday].ToString();
            this.thursdayCheck.Text = Strings[(int)StringIndices.Thursday].ToString();
            this.fridayCheck.Text = Strings[(int)StringIndices.Friday].ToString();
            this.saturdayCheck.Text = Strings[(int)StringIndices.Saturday].ToString();
            this.sundayCheck.Text = Strings[(int)StringIndices.Sunday].ToString();
            this.monthlyGroup.Text = Strings[(int)StringIndices.Monthly_Scheduling].ToString();
            this.firstDayLabel.Text = Strings[(int)StringIndices.First_Day].ToString();
            this.lastDayLabel.Text = Strings[(int)StringIndices.Last_Day].ToString();
            this.dailyGroup.Text = Strings[(int)StringIndices.Time_Scheduling].ToString();
            this.startLabel.Text = Strings[(int)StringIndices.Start].ToString();
            this.endLabel.Text = Strings[(int)StringIndices.End].ToString();
            this.DeleteButton.Text = Strings[(int)StringIndices.Delete_Button].ToString();
            this.AddButton.Text = Strings[(int)StringIndices.Add_Button].ToString();
            this.UpdButton.Text = Strings[(int)StringIndices.Update_Button].ToString();
            // TabPages 0 to 3 are the Relations, Timing, Events and Actions pages, in the order
            // InitializeComponent adds them.
            this.tabControl.TabPages[0].Text = Strings[(int)StringIndices.Step_1].ToString();
            this.tabControl.TabPages[1].Text = Strings[(int)StringIndices.Step_2].ToString();
            this.tabControl.TabPages[2].Text = Strings[(int)StringIndices.Step_3].ToString();
            this.tabControl.TabPages[3].Text = Strings[(int)StringIndices.Step_4].ToString();
            this.DelaysGroup.Text = Strings[(int)StringIndices.DelaySecGroup].ToString();
            this.DelaySecIn.Text = Strings[(int)StringIndices.DelaySecIn].ToString();
            this.DelaySecOut.Text = Strings[(int)StringIndices.DelaySecOut].ToString();
        }

        /// <summary>
        /// Reloads the rules and element lists, refills both day combos with days 1 to 31, and
        /// leaves the editor disabled with default timing.
        /// </summary>
        public void InitData()
        {
            //Call 
            LoadDataStructures();

            //Base Times
            this.firstDayCombo.Items.Clear();
            this.lastDayCombo.Items.Clear();
            // Item n - 1 holds day n, which setParsFromString relies on when it selects index day
            // - 1.
            for (int n = 1; n <= 31; n++)
            {
                this.firstDayCombo.Items.Add(Sent_Main.MyFormatString("00", n.ToString()));
                this.lastDayCombo.Items.Add(Sent_Main.MyFormatString("00", n.ToString()));
            }

            ResetTimes();
            this.setPanelState(false);
        }

        /// <summary>
        /// Default timing is every weekday, the whole month, 00:00 to 24:00 and no delays. Setting
        /// the combos and up-downs raises their change handlers, which keep first day ≤ last day
        /// and start ≤ end while the values are being set.
        /// </summary>
        public void ResetTimes()
        {
            this.firstDayCombo.SelectedIndex = 0;
            // The last item is day 31, so the whole month is selected.
            this.lastDayCombo.SelectedIndex = this.lastDayCombo.Items.Count - 1;
            this.mondayCheck.Checked = true;
            this.tuesdayCheck.Checked = true;
            this.wednsdayCheck.Checked = true;
            this.thursdayCheck.Checked = true;
            this.fridayCheck.Checked = true;
            this.saturdayCheck.Checked = true;
            this.sundayCheck.Checked = true;
            this.startHourUpDn.Value = 0;
            this.startMinUpDn.Value = 0;
            // 24 is the hour control's maximum, and 24:00 is 1440 minutes, the upper end
            // checkStartEndTime allows, so the window covers every minute of the day.
            this.endHourUpDn.Value = 24;
            this.endMinUpDn.Value = 0;
            this.DelaySecInText.Text = "0";
            this.DelaySecOutText.Text = "0";
        }


        /// <summary>
        /// Rebuilds the element lists and replaces Sent_Main.Relation with the rules read from the
        /// database, showing each name in relationsList at the same index as its rule.
        /// </summary>
        public void LoadDataStructures()
        {
            //Initialize All Elements List
            this.initListElements();

            //Initialize DSs
            String ParsString = "0",Name,Pars,Elems;
            try{
            // Any exception on this read creates the table with two text columns, [name] and
            // [value], and counts zero stored rules.
            ParsString = DataBase.getParameter("Input_Output_Relations", "MaxRelations");
            }catch(Exception){
                String[] hList = new String[2];
                String[] tList = new String[2];

                hList[0] = "[name]";
                hList[1] = "[value]";

                tList[0] = "text";
                tList[1] = "text";

                DataBase.CreateTable("Input_Output_Relations", hList, tList, false);
                ParsString = "0";
            }
            int NumRel = getNumRel(ParsString);

            // A new list replaces the old one; AddRelation then fills it under RelationLock.
            Sent_Main.Relation = new ArrayList();
            Sent_Main.Relation.Clear();
            this.relationsList.Items.Clear();

            // ii counts rules actually added, so relationsList and Sent_Main.Relation stay
            // index-aligned when a stored record is skipped; i walks the keys Rel_0_Pars up to
            // Rel_(NumRel-1)_Pars.
            int ii = 0;
            for (int i = 0; i < NumRel; i++)
            {
                ParsString = DataBase.getParameter("Input_Output_Relations", "Rel_" + i + "_Pars");

                Name = getRelName(ParsString);
                // A record shorter than 16 characters or with a blank name field is skipped and
                // takes no index.
                if (Name == "")
                    continue;
                Pars = getRelOptions(ParsString);
                Elems = getRelElems(ParsString);

                this.AddRelation(Name,Elems,Pars);
                this.relationsList.Items.Add(((Sent_Main.Relations)Sent_Main.Relation[ii]).Name);
                ii = ii + 1;
            }

            this.tabControl.TabPages[0].Select();
        }

        /// <summary>
        /// Appends under RelationLock so the rules thread never copies the list while it is
        /// changing.
        /// </summary>
        public void AddRelation(String Name, String Elem, String Options)
        {
            Sent_Main.Relations newRel = new Sent_Main.Relations();
            newRel.Name = Name;
            newRel.Elements = Elem;
            newRel.Options = Options;

            lock (RelationLock) Sent_Main.Relation.Add(newRel);
        }

        /// <summary>
        /// Prefixing "0" makes an empty string parse as 0 and leaves a number unchanged ("12"
        /// becomes "012", which is 12). A null string also gives "0" because concatenation treats
        /// null as empty. Text with non-digits throws FormatException.
        /// </summary>
        public int getNumRel(String inString)
        {
            return Int32.Parse("0"+inString);
        }

        /// <summary>
        /// The first 16 characters are the name field; trimming drops the spaces around the name.
        /// </summary>
        public String getRelName(String inString)
        {
            if (inString.Length < 16)
                return "";

            return inString.Substring(0, 16).Trim();
        }

        //Returns a string of the form "s8#"+"XXX"
        public String getRelElems(String inString)
        {
            // Tokens start at offset 50, after the 16-character name and the 34-character options;
            // a record shorter than 52 characters yields no tokens.
            if (inString.Length < 52)
                return "";

            return inString.Substring(50, inString.Length - 50);
        }

        //Returns a string of the form s8#+"XXX"
        public String getRelOptions(String inString)
        {
            // Options are the 34 characters at offsets 16 to 49, the layout BuildParString
            // produces; a record shorter than 50 characters yields an empty string.
            if (inString.Length < 50)
                return "";

            return inString.Substring(16, 34);
        }

        /// <summary>
        /// One motion token per camera index from 0 to MaxCamerasFun - 1, labelled with the camera
        /// title.
        /// </summary>
        public void initInputMotion()
        {
            //Init Input Alarms 1
            inputList_Motion.Items.Clear();
            Sent_Main.PrivilegeToken currListElem;
            for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
            {
                currListElem = new Sent_Main.PrivilegeToken();
                currListElem.Description = Main_Parent.Cameras[i].Title + " Motion";
                currListElem.ID = GetElementID(EventsIndices.Cam_Motion, i, 0);
                inputList_Motion.Items.Add(currListElem);
            }
        }
        /// <summary>
        /// One disconnection token per camera index, labelled with the camera title.
        /// </summary>
        public void initInputBroken()
        {
            //Init Input Alarms 1
            inputList_Broken.Items.Clear();
            Sent_Main.PrivilegeToken currListElem;
            for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
            {
                currListElem = new Sent_Main.PrivilegeToken();
                currListElem.Description = Main_Parent.Cameras[i].Title + " Broken";
                currListElem.ID = GetElementID(EventsIndices.Cam_Disconnected, i, 0);
                inputList_Broken.Items.Add(currListElem);
            }
        }

        /// <summary>
        /// Digital inputs are numbered across all cards in card order. With two cards of 4 and 8
        /// inputs the tokens use indices 0-3 and then 4-11, and the same index selects the name in
        /// Sent_Main.InstalledDI.
        /// </summary>
        public void initInput()
        {
            //Init Binary Inputs
            Sent_Main.PrivilegeToken currListElem;
            int currVal = 0;
            inputList.Items.Clear();
            for (int i = 0; i < Sent_Main.NumCards; i++)
            {
                for (int j = 0; j < Sent_Main.InstalledDIO[i].realDI; j++)
                {
                    currListElem = new Sent_Main.PrivilegeToken();
                    currListElem.Description = "Switch On " + Sent_Main.InstalledDI[currVal].Name;
                    currListElem.ID = GetElementID(EventsIndices.DInput, currVal, 0);
                    inputList.Items.Add(currListElem);
                    currVal++;
                }

            }
        }

        /// <summary>
        /// The only miscellaneous cause is the LAN-loss token with index 0.
        /// </summary>
        public void initInputMisc()
        {
            Sent_Main.PrivilegeToken currListElem;
            int currVal = 0;
            MiscList.Items.Clear();

                currListElem = new Sent_Main.PrivilegeToken();
                currListElem.Description = "Lose Lan";
                currListElem.ID = GetElementID(EventsIndices.Lose_Lan, 0, 0);
                MiscList.Items.Add(currListElem);
                currVal++;

        }


        /// <summary>
        /// Recording tokens for every camera come first, then FTP-recording tokens for every
        /// camera, all in one list.
        /// </summary>
        public void initOutputRecord()
        {
            //Init Output Alarms 1
            outputList_Record.Items.Clear();
            Sent_Main.PrivilegeToken currListElem;
            for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
            {
                currListElem = new Sent_Main.PrivilegeToken();
                currListElem.Description = Main_Parent.Cameras[i].Title + " Record";
                currListElem.ID = GetElementID(EventsIndices.Cam_Recording, i, 0);
                outputList_Record.Items.Add(currListElem);
            }

            //Init Output Alarms 2
            for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
            {
                currListElem = new Sent_Main.PrivilegeToken();
                currListElem.Description = Main_Parent.Cameras[i].Title + " RecFTP";
                currListElem.ID = GetElementID(EventsIndices.Cam_RecFTP, i, 0);
                outputList_Record.Items.Add(currListElem);
            }
        }

        /// <summary>
        /// Four fixed actions, each with index 0: alarm, SMS, email and HQ alert. ExecuteRelation
        /// does not use the index for any of them.
        /// </summary>
        public void initOutputMisc()
        {
            //Init Output Alarms 1
            outputList_Misc.Items.Clear();
            Sent_Main.PrivilegeToken currListElem;

            currListElem = new Sent_Main.PrivilegeToken();
            currListElem.Description = "Alarm_On";
            currListElem.ID = GetElementID(EventsIndices.OnAlarm, 0, 0);
            outputList_Misc.Items.Add(currListElem);

            currListElem = new Sent_Main.PrivilegeToken();
            currListElem.Description = "Send_SMS";
            currListElem.ID = GetElementID(EventsIndices.SMSSend, 0, 0);
            outputList_Misc.Items.Add(currListElem);

            currListElem = new Sent_Main.PrivilegeToken();
            currListElem.Description = "Send_Email";
            currListElem.ID = GetElementID(EventsIndices.EmailSend, 0, 0);
            outputList_Misc.Items.Add(currListElem);

            currListElem = new Sent_Main.PrivilegeToken();
            currListElem.Description = "Alarms_HQ";
            currListElem.ID = GetElementID(EventsIndices.AlertsHQ, 0, 0);
            outputList_Misc.Items.Add(currListElem);


        }

        /// <summary>
        /// External-video tokens for every camera, followed by the preset tokens from
        /// initOutputCamPresets. That method does not clear the list, so it runs only after the
        /// Clear here.
        /// </summary>
        public void initOutputExtVideo()
        {
            //Init Output Alarms 1
            outputList_ExtVideo.Items.Clear();
            Sent_Main.PrivilegeToken currListElem;
            for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
            {
                currListElem = new Sent_Main.PrivilegeToken();
                currListElem.Description = Main_Parent.Cameras[i].Title + " ExtVideo";
                currListElem.ID = GetElementID(EventsIndices.ExtVideo, i, 0);
                outputList_ExtVideo.Items.Add(currListElem);
            }
            initOutputCamPresets();
        }

        /// <summary>
        /// Digital outputs are numbered across cards like the inputs. The global index appears in
        /// the label and selects the relay in Sent_Main.InstalledDO when the action runs.
        /// </summary>
        public void initOutput()
        {
            //Init Binary Outputs
            Sent_Main.PrivilegeToken currListElem;
            int currVal = 0;
            outputList.Items.Clear();
            for (int i = 0; i < Sent_Main.NumCards; i++)
            {
                for (int j = 0; j < Sent_Main.InstalledDIO[i].realDO; j++)
                {
                    currListElem = new Sent_Main.PrivilegeToken();
                    currListElem.Description = "Switch On " + Sent_Main.InstalledDO[currVal].Name + " (DO_" + currVal + ")";
                    currListElem.ID = GetElementID(EventsIndices.DOutput, currVal, 0);
                    outputList.Items.Add(currListElem);
                    currVal++;
                }

            }
        }

        /// <summary>
        /// Adds one token per stored preset of each camera, keyed by camera index and preset slot.
        /// Nothing is added when VersionLimit is 50 or less, and a camera without a preset array is
        /// skipped.
        /// </summary>
        public void initOutputCamPresets()
        {
            if (Main_Parent.VersionLimit <= 50)
                return;
            //Init Output alarms 2
            Sent_Main.PrivilegeToken currListElem;
            for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
            {
                if (Main_Parent.Cameras[i].CamPreset == null)
                    continue;

                for (int j = 0; j < Main_Parent.Cameras[i].CamPreset.Length; j++)
                {
                    if (Main_Parent.Cameras[i].CamPreset[j].Store == true)
                    {
                        currListElem = new Sent_Main.PrivilegeToken();
                        currListElem.Description = Main_Parent.Cameras[i].Title + "_Prs_" + Main_Parent.Cameras[i].CamPreset[j].Title;
                        currListElem.ID = GetElementID(EventsIndices.Cam_Preset, i, j);
                        outputList_ExtVideo.Items.Add(currListElem);
                    }
                }
            }
        }

        /// <summary>
        /// All eight lists are refilled. GetDescriptionToken and CheckList only know tokens present
        /// in them, so this runs before any rule is loaded or shown.
        /// </summary>
        public void initListElements()
        {
            //Init Input Elements---
            initInputMotion();
            initInputBroken();
            initInput();
            initInputMisc();
            
            //Init Output Elements--
            initOutputRecord();
            initOutputMisc();
            initOutputExtVideo();
            initOutput();
            //--------------
        }

        /// <summary>
        /// Enables or disables every editing control together. Disabling also restores the default
        /// timing, so an empty editor always shows the defaults.
        /// </summary>
        private void setPanelState(bool state)
        {
            this.weeklyGroup.Enabled = state;
            this.monthlyGroup.Enabled = state;
            this.dailyGroup.Enabled = state;
            this.DelaysGroup.Enabled = state;
            this.checkEnable.Enabled = state;
            this.MiscList.Enabled = state;
            this.inputList.Enabled = state;
            this.inputList_Motion.Enabled = state;
            this.inputList_Broken.Enabled = state;
            this.outputList.Enabled = state;
            this.outputList_Misc.Enabled = state;
            this.outputList_Record.Enabled = state;
            this.outputList_ExtVideo.Enabled = state;
            if (state == false)
                ResetTimes();
        }

        //-------------
        //-DS Updating-
        //-------------
        

        public void DeleteRelation(int dRel)
        {
            // Expects the rule to be gone from Sent_Main.Relation already. The remaining rules are
            // rewritten to keys from Rel_0 upward so the keys stay contiguous. Deleting index 1 of
            // 3 removes Rel_1_Pars, sets MaxRelations to 2 and rewrites Rel_0 and Rel_1. The old
            // Rel_2_Pars stays in the table but lies beyond the count, so LoadDataStructures never
            // reads it.
            DataBase.delParameter("Input_Output_Relations", "Rel_" + dRel + "_Pars");
            DataBase.setParameter("Input_Output_Relations", "MaxRelations", Sent_Main.Relation.Count.ToString());
            //------------------
            for (int i = 0; i < Sent_Main.Relation.Count; i++)
            {
                // Each record is the name formatted against a 16-space mask, then the options,
                // then the tokens: the layout getRelName, getRelOptions and getRelElems read back.
                DataBase.setParameter("Input_Output_Relations", "Rel_" + i + "_Pars", Sent_Main.MyFormatString("                ", ((Sent_Main.Relations)Sent_Main.Relation[i]).Name) + ((Sent_Main.Relations)Sent_Main.Relation[i]).Options + ((Sent_Main.Relations)Sent_Main.Relation[i]).Elements);
            }
            //------------------
            this.tabControl.TabPages[0].Select();
        }

        public void SaveDataStructures(int iRel)
        {
            // Writes the rule count and only the record at iRel, so iRel must be a valid index
            // into Sent_Main.Relation; other stored records are left as they are.
            DataBase.setParameter("Input_Output_Relations", "MaxRelations", Sent_Main.Relation.Count.ToString());
            DataBase.setParameter("Input_Output_Relations", "Rel_" + iRel + "_Pars", Sent_Main.MyFormatString("                ", ((Sent_Main.Relations)Sent_Main.Relation[iRel]).Name) + ((Sent_Main.Relations)Sent_Main.Relation[iRel]).Options + ((Sent_Main.Relations)Sent_Main.Relation[iRel]).Elements);
            //------------------
            this.tabControl.TabPages[0].Select();
        }


        //-----------------------
        //-----------------------
        //--Cause and Effect Building
        //-----------------------
        //-----------------------
        public bool ElementInRelation(String Element,String RelationString)
        {
            // A plain substring search for one token in a token string; an empty string holds no
            // token.
            if (RelationString == "")
                return false;

            int searchIn = RelationString.IndexOf(Element);
            return ( searchIn > -1);
        }
        public void EvaluateInstantStatus(EventsIndices typ, int nElem1, int nElem2, bool StateON)
        {
            // Logs the description of a newly active element once. A token that no list knows has
            // an empty description and is not logged, and a text already in InstantStatusBuffer is
            // not logged again.
            String elementID = GetElementID(typ, nElem1, nElem2);
            String currDesc = GetDescriptionToken(elementID);

            if (currDesc != "")
            {
                if (Relations_Form.InstantStatusBuffer.IndexOf(currDesc) == -1)
                {
                    Sent_Main.S_LogViewer.AddToLog(currDesc);
                    Relations_Form.InstantStatusBuffer.Add(currDesc);
                }
            }
        }

        public void SetEventState(EventsIndices typ, int nElem1, int nElem2, bool StateON)
        {
            // Keeps StatusRelation.Elements equal to the set of active tokens. An element turning
            // on is appended once and logged, one turning off is cut out, and a repeated report of
            // the same state changes nothing. Nothing happens while Main_Parent.Interface_Sent is
            // null.
            if (Main_Parent.Interface_Sent == null)
                return;

            String elementID = GetElementID(typ, nElem1, nElem2);
            bool ElemExists = this.ElementInRelation(elementID, StatusRelation.Elements);

            if (!ElemExists)
            {
                if (StateON)
                {
                    StatusRelation.Elements += elementID;
                    EvaluateInstantStatus(typ, nElem1, nElem2, StateON);
                    return;
                }
                else
                    if (!StateON)
                        return;
            }
            else
                if (ElemExists)
                {
                    if (StateON)
                        return;
                    else
                        if (!StateON)
                        {
                            // Removal cuts from the token's first character through its '#'. With
                            // M001#I002# and I002# turning off, searchIn is 5 and searchOut is 9,
                            // leaving M001#.
                            String CurrEl = StatusRelation.Elements;
                            int searchIn = CurrEl.IndexOf(elementID);

                            if (searchIn > -1)
                            {
                                int searchOut = CurrEl.IndexOf("#", searchIn);
                                StatusRelation.Elements =
                                    CurrEl.Substring(0, searchIn) +
                                    CurrEl.Substring(searchOut + 1, CurrEl.Length - searchOut - 1);
                            }
                            return;
                        }
                }
        }

        private bool isACause(String inToken)
        {
            // A token is a cause unless its first letter is one of the nine action letters, so any
            // other letter counts as a cause; an empty token makes Substring throw.
            String compareResult = inToken.Substring(0, 1);
            
            if (compareResult == Relations_Form.CAM_RECORDING)
                return false;
            if (compareResult == Relations_Form.CAM_RECFTP)
                return false;
            if (compareResult == Relations_Form.D_OUTPUT)
                return false;
            if (compareResult == Relations_Form.SMS_SENDING)
                return false;
            if (compareResult == Relations_Form.EMAIL_SENDING)
                return false;
            if (compareResult == Relations_Form.ALERTS_HQ)
                return false;
            if (compareResult == Relations_Form.EXT_VIDEO)
                return false;
            if (compareResult == Relations_Form.ALARM_ON)
                return false;
            if (compareResult == Relations_Form.CAM_PRESET)
                return false;
            
            return true;
        }
        private bool CompareRelation(Sent_Main.Relations currRel_1, Sent_Main.Relations currRel_2)
        {
            // Walks currRel_2's tokens one '#' at a time and requires every cause among them to
            // appear in currRel_1; action tokens are not checked. A rule with no cause tokens, or
            // no tokens at all, therefore matches on every pass. Each token must end in '#', or
            // the length computed for the last one is negative and Substring throws.
            int currIndex1 = 0;
            int currDelta1;
            String currString = "";

            //Loop Through BE Relation to Check if Satisfies
            while (currIndex1 < currRel_2.Elements.Length)
            {
                // For Elements M001#O003# with currIndex1 at 5, IndexOf finds '#' at 9, so
                // currDelta1 is 9 - 5 + 1 = 5 and the token taken is O003#.
                currDelta1 = currRel_2.Elements.IndexOf("#", currIndex1) - currIndex1 + 1;
                currString = currRel_2.Elements.Substring(currIndex1, currDelta1);
                // Every cause must be on, wherever it stands among the actions (a cause ticked
                // after an action is stored after it).
                if (isACause(currString))
                {
                    int searchIn = currRel_1.Elements.IndexOf(currString);
                    if (searchIn == -1)
                        return false;
                }
                currIndex1 += currDelta1;
            }
            return true;
        }

        public void ValidateRelation(Sent_Main.Relations currRel)
        {

            // Runs each rule whose causes are all active in currRel and whose CheckTime passes,
            // then runs the queued delayed rules that are due. Nothing happens during the first
            // BlackOutTime milliseconds after Main_Parent.StartAppTime.
            int tickCount = Environment.TickCount;
            if ((tickCount - Main_Parent.StartAppTime) < Main_Parent.BlackOutTime)
                return;
            //-------------
            // The rules are read from a copy: the form may change the list meanwhile.
            object[] rules;
            lock (RelationLock) rules = Sent_Main.Relation.ToArray();
            for (int i = 0; i < rules.Length; i++)
            {
                // The causes are compared first, so CheckTime, which queues a delayed copy when a
                // delay-in is set, runs only for a rule whose causes are on.
                if (
                    (CompareRelation(currRel, (Sent_Main.Relations)rules[i])) &&
                    (CheckTime((Sent_Main.Relations)rules[i]))
                    )
                {
                    ExecuteRelation((Sent_Main.Relations)rules[i]);
                }
            }//end outer Relation for-loop
            //-------------
            int d = 0;
            // Due entries are removed as they run, so d advances only past entries that are not
            // yet due.
            while (d < DelayedRelations.Count)
            {
                tickCount = Environment.TickCount;
                // An entry is due once TickCount has moved past its stored time; one stored for T
                // + 5000 runs on the first pass after that tick.
                if ((tickCount - (int)DelayedRelationsInTime[d]) > 0)
                {
                    ExecuteRelation((Sent_Main.Relations)DelayedRelations[d]);
                    DelayedRelations.RemoveAt(d);
                    DelayedRelationsInTime.RemoveAt(d);
                }
                else
                    d++;
            }//End of Delayed Relations loop
        }
        public bool CheckTime(Sent_Main.Relations cRel)
        {
            // Decides from the rule's options whether it may fire now. Fields are read by
            // position: enable flag at 0-1, Monday to Sunday at 3-9, first and last month day at
            // 11-12 and 14-15, start and end time at 17-21 and 23-27, in-delay at 29-30, out-delay
            // at 32-33. Each failed test only clears inResult; none returns early.
            String tOpt = cRel.Options;
            // These first fields are read before padding, so Options must hold at least 10
            // characters or Substring throws.
            String tEnable = tOpt.Substring(0, 2);
            String tM = tOpt.Substring(3, 1);
            String tT = tOpt.Substring(4, 1);
            String tW = tOpt.Substring(5, 1);
            String tR = tOpt.Substring(6, 1);
            String tF = tOpt.Substring(7, 1);
            String tS = tOpt.Substring(8, 1);
            String tSn = tOpt.Substring(9, 1);

            // Padding with spaces lets the later fields be read from a short string: a blank field
            // fails TryParse, which leaves the value 0.
            tOpt = tOpt + "                             ";

            int startDay;
            int.TryParse(tOpt.Substring(11, 2), out startDay);
            int endDay;
            int.TryParse(tOpt.Substring(14, 2), out endDay);


            int startHour;
            int.TryParse(tOpt.Substring(17, 2), out startHour);
            int startMin;
            int.TryParse(tOpt.Substring(20, 2), out startMin);
            int endHour;
            int.TryParse(tOpt.Substring(23, 2), out endHour);
            int endMin;
            int.TryParse(tOpt.Substring(26, 2), out endMin);

            int DelayActionIn;
            int.TryParse(tOpt.Substring(29, 2), out DelayActionIn);
            int DelayActionOut;
            int.TryParse(tOpt.Substring(32, 2), out DelayActionOut);

            DateTime dto = DateTime.Now;

            DayOfWeek dof = dto.DayOfWeek;
            int currMon = dto.Day;
            // DayOfWeek numbers Sunday as 0 and Monday as 1, which the day tests below match.
            int nDayOfWeek = (int)dof;

            bool inResult = true;

            if (tEnable != "01")
                inResult = false;

            // The day range is inclusive: 05 to 20 admits the 5th through the 20th. A last day of
            // 00 fails on every day, since no date is day 0.
            if ((startDay > currMon) || (currMon > endDay))
                inResult = false;

            if ((nDayOfWeek == 1) && (tM != "1"))
                inResult = false;

            if ((nDayOfWeek == 2) && (tT != "1"))
                inResult = false;

            if ((nDayOfWeek == 3) && (tW != "1"))
                inResult = false;

            if ((nDayOfWeek == 4) && (tR != "1"))
                inResult = false;

            if ((nDayOfWeek == 5) && (tF != "1"))
                inResult = false;

            if ((nDayOfWeek == 6) && (tS != "1"))
                inResult = false;

            if ((nDayOfWeek == 0) && (tSn != "1"))
                inResult = false;


            int currH = dto.Hour;
            int currMin = dto.Minute;

            // Times compare as minutes since midnight, inclusive at both ends. A window of
            // 08:00-18:30 is 480-1110, so 18:30 passes and 18:31 does not; an end of 24:00 (1440)
            // admits every minute up to 23:59.
            int currECount = currH * 60 + currMin;
            int startECount = startHour * 60 + startMin;
            int endECount = endHour * 60 + endMin;

            if ((startECount > currECount) || (currECount > endECount))
                inResult = false;

            //Check Ingoing Time Delay settings
            if (DelayActionOut > 0)
            {
                // Keeps the rule blocked for DelayActionOut seconds after
                // Interface_Sent.AlarmStateTime: with 10 it stays false until 10000 ms have passed
                // since that tick.
                int tickCount = Environment.TickCount;
                if ((tickCount - Main_Parent.Interface_Sent.AlarmStateTime) < DelayActionOut * 1000)
                    inResult = false;
            }
            //Check Outgoing Time Delay settings
            if ((DelayActionIn > 0) && inResult && !DelayedRelations.Contains(cRel))
            {
                // A copy is queued when the rule is enabled and in its window and none waits yet.
                // It becomes due DelayActionIn seconds later: 5 gives TickCount + 5000.
                DelayedRelations.Add(cRel);
                // Added right after the matching DelayedRelations entry so both lists keep the
                // same index.
                DelayedRelationsInTime.Add(Environment.TickCount+DelayActionIn*1000);
            }
            //---Calendar-Time behavior---
            return inResult;
        }

        private void ExecuteRelation(Sent_Main.Relations cRel)
        {
            // Runs the action tokens of cRel in order; cause tokens match no case and do nothing.
            // If an equal relation is already in ActiveRelations the call returns at once. The
            // entry added below is removed by index when the loop ends, so ActiveRelations must
            // not change in between.
            if (ActiveRelations.Contains(cRel))
                return;
            
            {

            int thisIndex = ActiveRelations.Add(cRel);
            bool isConnected = false;
            int currDelta;

            for (int nn = 0; nn < cRel.Elements.Length; nn += currDelta)
            {
                // currDelta is the token length including its '#'. A continue inside the switch
                // still runs nn += currDelta, so it skips only the current token.
                currDelta = cRel.Elements.IndexOf("#", nn) - nn + 1;
                String currString = cRel.Elements.Substring(nn, currDelta);
                String compResult = GetDescriptionToken(currString);
                String type = cRel.Elements.Substring(nn, 1);
                // Characters 1-3 are the first index. An 8-character preset token also carries the
                // preset slot in characters 4-6; for any other token the slot stays 000.
                String PrmIndex = currString.Substring(1, 3);
                String PrmIndex2 = "000";
                if (currString.Length > 5)
                    PrmIndex2 = currString.Substring(4, 3);

                int currIndex = 0;
                int currIndex2 = 0;
                currIndex = Int32.Parse(PrmIndex);
                currIndex2 = Int32.Parse(PrmIndex2);

                switch(type){
                    case Relations_Form.CAM_RECORDING:
                        // A camera index at or above MaxCamerasFun is skipped.
                        if (currIndex >= Main_Parent.MaxCamerasFun)
                            continue;
                        Main_Parent.Cameras[currIndex].recorder_.signal(true,true,false, compResult);
                        break;
                    case Relations_Form.CAM_RECFTP:
                        // FTP recording is skipped while the FTP settings are disabled.
                        if (!Main_Parent.ftpSettings.Enabled)
                            continue;
                        Main_Parent.Cameras[currIndex].recorder_.signal(true, false, true, compResult);
                        break;

                    case Relations_Form.D_OUTPUT:
                        Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Switch_On] + compResult);
                        // The index is the global output number assigned by initOutput.
                        Sent_Main.InstalledDO[currIndex].SetRelayState(true);
                        break;

                    case Relations_Form.SMS_SENDING:
                        // SMS, email and HQ actions run only while AlarmState is non-zero, and
                        // each hands the rule's whole token string to the sender.
                        if (Main_Parent.Interface_Sent.AlarmState == 0)
                            continue;

                            //Check if Elem Has a Recipients List
                            Sent_Main.S_Email_SMS.SendSMSToRecipientList(cRel.Elements);
                            //--Either server or modem, start for modem--
                            if (!Sent_Main.S_Email_SMS.SMSThroughtServerFlag)
                            {
                                // When SMS does not go through a server, the modem is started for
                                // the pending Communication.SMSList.
                                Communication.startModemForSMS(Communication.SMSList);
                            }
                        break;
                    case Relations_Form.EMAIL_SENDING:
                        if (Main_Parent.Interface_Sent.AlarmState == 0)
                            continue;
                        // Email also needs an internet connection; without one the token is
                        // skipped.
                        isConnected = Communication.getInternetState();
                        if (!isConnected)
                            continue;
                        Sent_Main.S_Email_SMS.SendEmailToRecipientList(cRel.Elements, false);
                        break;

                    case Relations_Form.ALERTS_HQ:
                        if (Main_Parent.Interface_Sent.AlarmState == 0)
                            continue;
                        isConnected = Communication.getInternetState();
                        if (!isConnected)
                            continue;
                        // Same path as email, with the true flag passed to the sender.
                        Sent_Main.S_Email_SMS.SendEmailToRecipientList(cRel.Elements, true);
                        break;
                    case Relations_Form.EXT_VIDEO:
                        Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Show_Cam] + compResult);
                            Ext_Video_Form.setExtVideo(currIndex);
                        break;

                    case Relations_Form.ALARM_ON:
                        // Because && stops at a false left side, playAlarm is called only while
                        // AlarmState is non-zero, and the log line is written only when it returns
                        // true.
                        if ((Main_Parent.Interface_Sent.AlarmState != 0)&&(Services.playAlarm()))
                            {
                                Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Play_Audio_Alarm_Cam] + compResult);
                            }
                        break;
                    case Relations_Form.CAM_PRESET:
                        int currSystemTick = Environment.TickCount;
                        // Each camera moves at most once per 5000 ms: a preset action that comes 3
                        // s after the last move of that camera is ignored.
                        if ((currSystemTick - Main_Parent.Cameras[currIndex].TrackPresetTime) > 5000)
                        {
                            Main_Parent.Cameras[currIndex].TrackPresetTime = Environment.TickCount;
                            // The time and slot are recorded before the move is requested.
                            Main_Parent.Cameras[currIndex].LastTrackPreset = currIndex2;
                            Sent_Main.S_Controller.goPreset(currIndex, currIndex2);
                            Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Move_Cam] + compResult);
                        }
                        break;
                }//Switch


            }//End of Effects for-loop
            // Removes the entry added at the start by its index.
            ActiveRelations.RemoveAt(thisIndex);
            }
        }
        //*************************************

        //*************************************
        //*************************************
        //Create XXXX ID Element (CAM(M)/INPUT(I)/OUTPUT(O)) Types
        //*************************************
        //*************************************


        public String GetElementID(EventsIndices typ, int nElem1, int nElem2)
        {
            // Builds the token for a kind and index: the letter from the constants, the index
            // formatted against a "000" mask, and a closing '#'. Alarm, SMS, email and HQ tokens
            // always use index 0 whatever nElem1 holds, presets append nElem2 the same way, and a
            // value outside the enum gives an empty string.
            if (typ == EventsIndices.Cam_Motion)
            {
                return Relations_Form.CAM_MOTION + Sent_Main.MyFormatString("000", nElem1.ToString()) + "#";
            }
            else
                if (typ == EventsIndices.Cam_Disconnected)
                {
                    return Relations_Form.CAM_DISCONNECTION + Sent_Main.MyFormatString("000", nElem1.ToString()) + "#";
                }
                else
                    if (typ == EventsIndices.DInput)
                    {
                        return Relations_Form.D_INPUT + Sent_Main.MyFormatString("000", nElem1.ToString()) + "#";
                    }
                    else
                        if (typ == EventsIndices.OnAlarm)
                        {
                            return Relations_Form.ALARM_ON + Sent_Main.MyFormatString("000", "0") + "#";
                        }
                        else
                            if (typ == EventsIndices.Cam_Recording)
                            {
                                return Relations_Form.CAM_RECORDING + Sent_Main.MyFormatString("000", nElem1.ToString()) + "#";
                            }
                            else
                                if (typ == EventsIndices.Cam_RecFTP)
                                {
                                    return Relations_Form.CAM_RECFTP + Sent_Main.MyFormatString("000", nElem1.ToString()) + "#";
                                }
                                else
                                    if (typ == EventsIndices.DOutput)
                                    {
                                        return Relations_Form.D_OUTPUT + Sent_Main.MyFormatString("000", nElem1.ToString()) + "#";
                                    }
                                    else
                                        if (typ == EventsIndices.SMSSend)
                                        {
                                            return Relations_Form.SMS_SENDING + Sent_Main.MyFormatString("000", "0") + "#";
                                        }
                                        else
                                            if (typ == EventsIndices.EmailSend)
                                            {
                                                return Relations_Form.EMAIL_SENDING + Sent_Main.MyFormatString("000", "0") + "#";
                                            }
                                            else
                                                if (typ == EventsIndices.AlertsHQ)
                                                {
                                                    return Relations_Form.ALERTS_HQ + Sent_Main.MyFormatString("000", "0") + "#";
                                                }
                                                else
                                                    if (typ == EventsIndices.ExtVideo)
                                                    {
                                                        return Relations_Form.EXT_VIDEO + Sent_Main.MyFormatString("000", nElem1.ToString()) + "#";
                                                    }
                                                    else
                                                        if (typ == EventsIndices.Cam_Preset)
                                                        {
                                                            return Relations_Form.CAM_PRESET + Sent_Main.MyFormatString("000", nElem1.ToString()) + Sent_Main.MyFormatString("000", nElem2.ToString()) + "#";
                                                        }
                                                        else
                                                            if (typ == EventsIndices.Lose_Lan)
                                                            {
                                                                return Relations_Form.LOSE_LAN + Sent_Main.MyFormatString("000", nElem1.ToString()) + "#";
                                                            }
            return "";
        }
		//-------------------------------------
		//-------------------------------------
		//Get Description of Token elementID
		//-------------------------------------
		//-------------------------------------

		public String FindDescriptionIn(String TokenID, ListBox chkList)
		{
			// Linear search by ID that returns the first matching description, or empty when none
			// matches. Every item must be a Sent_Main.PrivilegeToken, or the cast throws.
			int index = 0;
			for (index = 0; index < chkList.Items.Count; index++)
			{
				
				Sent_Main.PrivilegeToken currListElem = (Sent_Main.PrivilegeToken)chkList.Items[index];
				if (currListElem.ID == TokenID)
				{
					return currListElem.Description;
				}
			}
			return "";
		}

        public String GetDescriptionToken(String TokenID)
        {
            // Searches the lists in a fixed order, cause lists first, and returns the first
            // description found. A token found in no list gets an empty string, which callers
            // treat as unknown.
            String currStr = "";
            //-------------
            currStr = FindDescriptionIn(TokenID, MiscList);
            if (currStr != "")
            {
                return currStr;
            }
            //-------------
            currStr = FindDescriptionIn(TokenID, inputList);
            if (currStr != "")
            {
                return currStr;
            }
            //-------------
            currStr = FindDescriptionIn(TokenID, inputList_Motion);
            if (currStr != "")
            {
                return currStr;
            }
            //-------------
            currStr = FindDescriptionIn(TokenID, inputList_Broken);
            if (currStr != "")
            {
                return currStr;
            }
            //-------------
            currStr = FindDescriptionIn(TokenID, outputList);
            if (currStr != "")
            {
                return currStr;
            }
            //-------------
            currStr = FindDescriptionIn(TokenID, outputList_Misc);
            if (currStr != "")
            {
                return currStr;
            }
            //-------------
            currStr = FindDescriptionIn(TokenID, outputList_Record);
            if (currStr != "")
            {
                return currStr;
            }
            //-------------
            currStr = FindDescriptionIn(TokenID, outputList_ExtVideo);
            if (currStr != "")
            {
                return currStr;
            }
            //-------------
            return "";
        }

		//-------------------------------------
		//-------------------------------------
		//UPDATE ISSUES
		//-------------------------------------
		//-------------------------------------
		private void CheckList(CheckedListBox ChkList)
		{
            // Ticks each item whose token occurs in currentElementsString and unticks the rest.
            // These changes come with no item selected, so the ItemCheck handlers ignore them and
            // the string is not rebuilt while it is being shown.
            for (int i = 0; i < ChkList.Items.Count; i++)
            {
                String cmpStr = ((Sent_Main.PrivilegeToken)ChkList.Items[i]).ID;

                if (ElementInRelation(cmpStr, currentElementsString))
                    ChkList.SetItemCheckState(i, CheckState.Checked);
                else
                    ChkList.SetItemCheckState(i, CheckState.Unchecked);
            }//end iterator
		}

		private void ElementsListBuildCheck()
		{

            // Shows currentElementsString by setting the ticks of all eight lists from it.
            CheckList(inputList);
            CheckList(inputList_Motion);
            CheckList(inputList_Broken);
            CheckList(MiscList);
            CheckList(outputList);
            CheckList(outputList_Misc);
            CheckList(outputList_Record);
            CheckList(outputList_ExtVideo);

            Main_Parent.MyConsoleWriteLine(currentElementsString);
		}

		private String BuildParString()
		{
            // Builds the 34-character options string. An enabled rule for weekdays only, the whole
            // month, 08:00 to 18:00 and a 5-second in-delay gives
            // 01_1111100_01_31_08:00_18:00_05_00. CheckTime and setParsFromString read the fields
            // back by position.
            String Result = "";

            if (this.checkEnable.Checked)
                Result += "01";
            else
                Result += "00";

            Result += "_";
            if (this.mondayCheck.Checked)
                Result += "1";
            else
                Result += "0";
            if (this.tuesdayCheck.Checked)
                Result += "1";
            else
                Result += "0";

            if (this.wednsdayCheck.Checked)
                Result += "1";
            else
                Result += "0";
            if (this.thursdayCheck.Checked)
                Result += "1";
            else
                Result += "0";

            if (this.fridayCheck.Checked)
                Result += "1";
            else
                Result += "0";
            if (this.saturdayCheck.Checked)
                Result += "1";
            else
                Result += "0";

            if (this.sundayCheck.Checked)
                Result += "1";
            else
                Result += "0";

            Result += "_";

            if (this.firstDayCombo.SelectedIndex > -1)
                Result += Sent_Main.MyFormatString("00", this.firstDayCombo.Items[this.firstDayCombo.SelectedIndex].ToString());
            else
                Result += "00";
            Result += "_";
            // With no selection the field is 00, and a last day of 00 makes CheckTime's month test
            // fail on every day.
            if (this.lastDayCombo.SelectedIndex > -1)
                Result += Sent_Main.MyFormatString("00", this.lastDayCombo.Items[this.lastDayCombo.SelectedIndex].ToString());
            else
                Result += "00";

            Result += "_";

            Result += Sent_Main.MyFormatString("00", this.startHourUpDn.Value.ToString());
            Result += ":";
            Result += Sent_Main.MyFormatString("00", this.startMinUpDn.Value.ToString());
            Result += "_";
            Result += Sent_Main.MyFormatString("00", this.endHourUpDn.Value.ToString());
            Result += ":";
            Result += Sent_Main.MyFormatString("00", this.endMinUpDn.Value.ToString());

            Result += "_";
            // After their Leave handlers the delay boxes hold 0-99, so each value fits its
            // two-character field.
            Result += Sent_Main.MyFormatString("00", this.DelaySecInText.Text);
            Result += "_";
            Result += Sent_Main.MyFormatString("00", this.DelaySecOutText.Text);
            //-------------------
            return Result;
        }

        private void setParsFromString(String inString)
        {
            // Loads an options string into the timing controls, the reverse of BuildParString.
            // Strings shorter than 16 characters are ignored, but a longer one must hold every
            // field up to offset 33, digits where numbers are expected, or Substring or
            // Int32.Parse throws.
            if (inString.Length < 16)
                return;

            this.checkEnable.Checked = (inString.Substring(0, 2).Trim() == "01");
            this.mondayCheck.Checked = (inString.Substring(3, 1).Trim() == "1");
            this.tuesdayCheck.Checked = (inString.Substring(4, 1).Trim() == "1");
            this.wednsdayCheck.Checked = (inString.Substring(5, 1).Trim() == "1");
            this.thursdayCheck.Checked = (inString.Substring(6, 1).Trim() == "1");
            this.fridayCheck.Checked = (inString.Substring(7, 1).Trim() == "1");
            this.saturdayCheck.Checked = (inString.Substring(8, 1).Trim() == "1");
            this.sundayCheck.Checked = (inString.Substring(9, 1).Trim() == "1");

            // Day n is combo index n - 1, matching how InitData fills the combos.
            this.firstDayCombo.SelectedIndex = Int32.Parse(inString.Substring(11, 2).Trim()) - 1;
            this.lastDayCombo.SelectedIndex = Int32.Parse(inString.Substring(14, 2).Trim()) - 1;

            // Each assignment raises ValueChanged, so checkStartEndTime runs between the steps
            // with partly loaded values.
            this.startHourUpDn.Value = Int32.Parse(inString.Substring(17, 2).Trim());
            this.startMinUpDn.Value = Int32.Parse(inString.Substring(20, 2).Trim());

            this.endHourUpDn.Value = Int32.Parse(inString.Substring(23, 2).Trim());
            this.endMinUpDn.Value = Int32.Parse(inString.Substring(26, 2).Trim());

            this.DelaySecInText.Text = inString.Substring(29, 2).Trim();
            this.DelaySecOutText.Text = inString.Substring(32, 2).Trim();
        }
		private void reBuildListElements(CheckedListBox ChkList)
		{
            // Restarts currentElementsString from the ticked items of every list except ChkList,
            // in a fixed order; passing null includes all eight. An ItemCheck handler then appends
            // the changed list itself, so its tokens come last in the string.
            currentElementsString = "";

		    //Rebuild All Lists Elements Excluding the current... 
		    if (ChkList != inputList)
		        BuildListElements(inputList, null);
		    if (ChkList != inputList_Motion)
		        BuildListElements(inputList_Motion, null);
		    if (ChkList != inputList_Broken)
		        BuildListElements(inputList_Broken, null);
            if (ChkList != MiscList)
                BuildListElements(MiscList, null);
		    if (ChkList != outputList)
		        BuildListElements(outputList, null);
		    if (ChkList != outputList_Misc)
		        BuildListElements(outputList_Misc, null);
		    if (ChkList != outputList_Record)
		        BuildListElements(outputList_Record, null);
            if (ChkList != outputList_ExtVideo)
                BuildListElements(outputList_ExtVideo, null);
		}

		private void BuildListElements(CheckedListBox ChkList, ItemCheckEventArgs e)
		{
			// Appends the ticked tokens of ChkList. During ItemCheck the box has not yet applied
			// the change, so the item at e.Index counts by e.NewValue and the others by their
			// current state; with e null every item counts by its current state.
			for (int i = 0; i < ChkList.Items.Count; i++)
			{
				if (e != null)
				{
					if (i != e.Index)
					{
						if (ChkList.GetItemCheckState(i) == CheckState.Checked)
						{

							currentElementsString = currentElementsString + ((Sent_Main.PrivilegeToken)ChkList.Items[i]).ID;
						}
					}
					else
					{
						if (e.NewValue == CheckState.Checked)
						{
							currentElementsString = currentElementsString + ((Sent_Main.PrivilegeToken)ChkList.Items[i]).ID;
						}
					}
				}
				else
				{
					if (ChkList.GetItemCheckState(i) == CheckState.Checked)
					{
						currentElementsString = currentElementsString + ((Sent_Main.PrivilegeToken)ChkList.Items[i]).ID;
					}
				}
			}
			Main_Parent.MyConsoleWriteLine(currentElementsString);
		}

        //-------------------------------------
        //-------------------------------------
        //End of Update ISSUES
        //-------------------------------------
        //-------------------------------------

        //*************************************
        //*************************************
		//EVENTS FUNCTIONS
        //*************************************
        //*************************************
        private bool alreadyExistsRelation(String RelName)
        {
            // Exact, case-sensitive comparison with the names shown in relationsList.
            for (int i = 0; i < this.relationsList.Items.Count; i++)
            {
                if (RelName == this.relationsList.Items[i].ToString())
                    return true;
            }

            return false;
        }

        private void relationsList_Click(object sender, EventArgs e)
        {
            // Loads the selected rule into the editor. Setting the title first raises
            // RelationTitle_TextChanged, which enables the panel before the ticks and timing are
            // filled in. The list index also indexes Sent_Main.Relation.
            if (this.relationsList.SelectedIndex > -1)
            {
                RelationTitle.Text = this.relationsList.Items[this.relationsList.SelectedIndex].ToString();
                this.RelationID.Text = this.relationsList.SelectedIndex.ToString();

                currentElementsString = ((Sent_Main.Relations)Sent_Main.Relation[this.relationsList.SelectedIndex]).Elements;
                ElementsListBuildCheck();

                setParsFromString(((Sent_Main.Relations)Sent_Main.Relation[this.relationsList.SelectedIndex]).Options);            
            }
        }
        
		//-------BUTTONS------
        private void DeleteButton_Click(object sender, System.EventArgs e)
        {
            // Removes the selected rule from the list box and, under RelationLock, from the shared
            // list, then rewrites the stored records and reloads everything through InitData,
            // which also disables the editor.
            if(this.relationsList.SelectedIndex > -1){
                int iRel = this.relationsList.SelectedIndex;
                this.relationsList.Items.RemoveAt(iRel);
                lock (RelationLock) Sent_Main.Relation.RemoveAt(iRel);
                this.DeleteRelation(iRel);
                this.InitData();

              // Clearing the title raises RelationTitle_TextChanged, which empties the element
              // string and unticks every list.
              RelationID.Text = "";
            RelationTitle.Text = "";
            ElementsListBuildCheck();

            currentElementsString = "";
            }
        }

              

        private void RelationTitle_TextChanged(object sender, System.EventArgs e)
        {
            // An empty title means nothing is being edited: the index, tokens, ticks and timing
            // are reset and the panel is disabled. Any other title enables editing.
            if (this.RelationTitle.Text == "")
            {
                this.RelationID.Text = "";
                this.currentElementsString = "";
                this.setPanelState(false);
                ElementsListBuildCheck();
                return;
            }
            else
            {
                this.setPanelState(true);
            }
        }

        private void relationsList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Logs the current options string and reapplies the title rule.
            Main_Parent.MyConsoleWriteLine(BuildParString());
            RelationTitle_TextChanged(sender, e);
        }

        private void firstDayCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Keeps first day ≤ last day by moving the other combo; that assignment raises the
            // other handler, which then finds nothing to fix.
            if (this.firstDayCombo.SelectedIndex > this.lastDayCombo.SelectedIndex)
                this.lastDayCombo.SelectedIndex = this.firstDayCombo.SelectedIndex;
        }

        private void lastDayCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Keeps first day ≤ last day by moving the first-day combo down.
            if (this.firstDayCombo.SelectedIndex > this.lastDayCombo.SelectedIndex)
                this.firstDayCombo.SelectedIndex = this.lastDayCombo.SelectedIndex;
        }

        //-------
        //Check Start End Times
        //--------
        private void checkStartEndTime(bool Up)
        {
            // Works in minutes since midnight, and a value above 24:00 (1440), such as 24:30,
            // falls back to 24:00. If the start passes the end, the side not being edited moves:
            // Up true raises the end to the start, and false lowers the start to the end, so start
            // 10:00 with the end lowered to 09:30 ends at start 09:30. The assignments raise
            // ValueChanged, so this method re-enters with partly updated values.
            int startTimeVal = (int)this.startHourUpDn.Value * 60 + (int)this.startMinUpDn.Value;
            int endTimeVal = (int)this.endHourUpDn.Value * 60 + (int)this.endMinUpDn.Value;

            if (startTimeVal < 0)
            {
                this.startHourUpDn.Value = 0;
                this.startMinUpDn.Value = 0;
            }
            if (startTimeVal > (24*60))
            {
                this.startHourUpDn.Value = 24;
                this.startMinUpDn.Value = 0;
            }
            if (endTimeVal < 0)
            {
                this.endHourUpDn.Value = 0;
                this.endMinUpDn.Value = 0;
            }
            if (endTimeVal > (24 *60))
            {
                this.endHourUpDn.Value = 24;
                this.endMinUpDn.Value = 0;
            }

            if (Up)
            {
                if (startTimeVal > endTimeVal)
                {
                    this.endHourUpDn.Value = this.startHourUpDn.Value;
                    this.endMinUpDn.Value = this.startMinUpDn.Value;
                }
            }
            else
            {
                if (startTimeVal > endTimeVal)
                {
                    this.startHourUpDn.Value = this.endHourUpDn.Value;
                    this.startMinUpDn.Value = this.endMinUpDn.Value;
                }
            }
        }

        /// <summary>
        /// Clicks on the end controls run the same check as their ValueChanged handlers.
        /// </summary>
        private void endHourUpDn_Click(object sender, System.EventArgs e)
        {
            checkStartEndTime(false);
        }

        private void endMinUpDn_Click(object sender, System.EventArgs e)
        {
            checkStartEndTime(false);
        }

        private void startHourUpDn_ValueChanged(object sender, System.EventArgs e)
        {
            checkStartEndTime(true);
        }

        private void startMinUpDn_ValueChanged(object sender, System.EventArgs e)
        {
            checkStartEndTime(true);
        }

        private void endHourUpDn_ValueChanged(object sender, System.EventArgs e)
        {
            checkStartEndTime(false);
        }

        private void endMinUpDn_ValueChanged(object sender, System.EventArgs e)
        {
            checkStartEndTime(false);
        }


        //------
        //------
        //------
        //CHECKED BOXES--
        //------
        //------
        //------

        private void inputList_Motion_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Only a change made while an item is selected, as a user's click does, rebuilds
            // currentElementsString, first from the other lists and then from this one. Clearing
            // the selection afterwards makes the next programmatic change, such as one from
            // CheckList, be ignored; the other ItemCheck handlers work the same way.
            if (this.inputList_Motion.SelectedIndex > -1)
            {
                this.reBuildListElements(this.inputList_Motion);
                this.BuildListElements(this.inputList_Motion, e);
            }
            this.inputList_Motion.SelectedIndex = -1;
        }
        private void inputList_Broken_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.inputList_Broken.SelectedIndex > -1)
            {
                this.reBuildListElements(this.inputList_Broken);
                this.BuildListElements(this.inputList_Broken, e);
            }
            this.inputList_Broken.SelectedIndex = -1;
        }
        private void inputList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.inputList.SelectedIndex > -1)
            {
                this.reBuildListElements(this.inputList);
                this.BuildListElements(this.inputList, e);
            }
            this.inputList.SelectedIndex = -1;
        }

        private void MiscList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.MiscList.SelectedIndex > -1)
            {
                this.reBuildListElements(this.MiscList);
                this.BuildListElements(this.MiscList, e);
            }
            this.MiscList.SelectedIndex = -1;
        }

        private void outputList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.outputList.SelectedIndex > -1)
            {
                this.reBuildListElements(this.outputList);
                this.BuildListElements(this.outputList, e);
            }
            this.outputList.SelectedIndex = -1;
        }

        private void outputList_Misc_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.outputList_Misc.SelectedIndex > -1)
            {
                this.reBuildListElements(this.outputList_Misc);
                this.BuildListElements(this.outputList_Misc, e);
            }
            this.outputList_Misc.SelectedIndex = -1;
        }

        private void outputList_Record_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.outputList_Record.SelectedIndex > -1)
            {
                this.reBuildListElements(this.outputList_Record);
                this.BuildListElements(this.outputList_Record, e);
            }
            this.outputList_Record.SelectedIndex = -1;
        }

        private void outputList_ExtVideo_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.outputList_ExtVideo.SelectedIndex > -1)
            {
                this.reBuildListElements(this.outputList_ExtVideo);
                this.BuildListElements(this.outputList_ExtVideo, e);
            }
            this.outputList_ExtVideo.SelectedIndex = -1;
        }

        private void AddButton_Click(object sender, System.EventArgs e)
        {
            // Appends a new rule from the current ticks and timing. The list box and
            // Sent_Main.Relation both grow by one, so the returned list index is also the rule's
            // index for SaveDataStructures.
            if (this.RelationTitle.Text != "")
            {
                int iRel = this.relationsList.Items.Add(this.RelationTitle.Text);
                AddRelation(this.RelationTitle.Text, this.currentElementsString, this.BuildParString());
                SaveDataStructures(iRel);
            }
            // The editor is cleared whether or not a rule was added.
            RelationID.Text = "";
            RelationTitle.Text = "";
            ElementsListBuildCheck();

            currentElementsString = "";
        }

        private void UpdButton_Click(object sender, EventArgs e)
        {
            // With a RelationID the edited rule is replaced in place; otherwise the editor is
            // added as a new rule.
            if (RelationTitle.Text != "")
            {
                // Moving focus raises Leave on a delay box still being edited, so its value is
                // clamped before BuildParString reads it.
                this.AddButton.Focus();
                if (this.RelationID.Text != "")
                {
                    Sent_Main.Relations epRel = new Sent_Main.Relations();
                    epRel.Name = this.RelationTitle.Text;
                    // Tokens are rebuilt from the ticks of all eight lists rather than taken from
                    // currentElementsString as it stands.
                    this.reBuildListElements(null);
                    epRel.Elements = this.currentElementsString;
                    epRel.Options = this.BuildParString();

                    // RelationID holds the index set by relationsList_Click.
                    int iRel = Int32.Parse(this.RelationID.Text);
                    Sent_Main.Relation[iRel] = epRel;
                    this.relationsList.Items[iRel] = this.RelationTitle.Text;
                    this.SaveDataStructures(iRel);
                }
                else
                {
                    AddButton_Click(sender, e);
                }
            }
            this.RelationID.Text = "";
            this.RelationTitle.Text = "";
            
            this.ElementsListBuildCheck();
            this.currentElementsString = "";
        }

        //--
        private void DelaySecOutText_Leave(object sender, EventArgs e)
        {
            // Clamps the text to a whole number 0-99 so it fits the two-character delay field:
            // text that does not parse becomes 0, and 150 becomes 99.
            int intVal = 0;
            if (!Int32.TryParse(this.DelaySecOutText.Text, out intVal))
                intVal = 0;
            if (intVal < 0) intVal = 0;
            if (intVal > 99) intVal = 99;
            this.DelaySecOutText.Text = intVal.ToString();
        }

        private void DelaySecInText_Leave(object sender, EventArgs e)
        {
            int intVal = 0;
            if (!Int32.TryParse(this.DelaySecInText.Text, out intVal))
                intVal = 0;
            if (intVal < 0) intVal = 0;
            if (intVal > 99) intVal = 99;
            this.DelaySecInText.Text = intVal.ToString();
        }



#region THREADING
        private void RelationsForm_FormClosed(object sender, FormClosedEventArgs e)
		{
            // On close the pending edit is saved through UpdButton_Click, the selected rule is
            // written again, and the rules are reloaded from the database so the shared list
            // matches what was stored; the form is then hidden.
            this.Cursor = Cursors.WaitCursor;
            this.AddButton.Focus();
            // Lets pending messages, such as the Leave raised by the focus change, be handled
            // before saving.
            Application.DoEvents();

            this.UpdButton_Click(null, null);
            if (this.relationsList.SelectedIndex > -1)
            {
                SaveDataStructures(this.relationsList.SelectedIndex);
            }
            
            this.LoadDataStructures();
           


            this.Cursor = Cursors.Default;
            this.Hide();
		}


        //******************************
        //******************************
        //Monitor thread SECTION
        //******************************
        //******************************
        public void Relations_Thread_Start()
        {
            // Returns while a loop is already running; otherwise starts the rules loop on a
            // below-normal-priority thread and registers the ID the loop reports through
            // Sent_Main.updateListThread.
            if (Relations_Thread_Alive)
                return;

            Relations_Thread = new Thread(new ThreadStart(Relations_Thread_Tick));
            Relations_Thread.Name = "Relations_Thread";
            Relations_Thread.Priority = System.Threading.ThreadPriority.BelowNormal;

            Relations_Thread.Start();
            this.AliveTimeID = Sent_Main.registerToListThread();
        }

        public void Relations_Thread_Stop()
        {
            // Asks the loop to end, unregisters its ID, then polls every 100 ms; if the thread is
            // still running after 20 polls, about two seconds, it is aborted.
            if ((Relations_Thread != null) && (Relations_Thread_Alive))
            {
                Relations_Thread_Exit = true;

                Sent_Main.removeFromListThread(this.AliveTimeID);

                int counter = 0;
                while (Relations_Thread_Alive && (counter <= 20))
                {
                    // The wait ends once the thread has ended (while its loop sleeps it is still
                    // alive).
                    if (!Relations_Thread.IsAlive)
                    {
                        Relations_Thread_Alive = false;
                    }
                    counter++;
                    System.Threading.Thread.Sleep(100);

                    if (counter >= 20)
                    {
                        Relations_Thread.Abort();
                        Relations_Thread_Alive = false;
                    }

                }
            }
        }

        public void Relations_Thread_Tick()
        {
            // Sets the flags on entry, then repeats: wait until at least Relations_Thread_PERIOD
            // ms have passed since the last pass, checking in 100 ms sleeps and reporting the
            // heartbeat each step, then evaluate the rules against StatusRelation. Because the
            // wait is checked in steps, passes come somewhat more than 250 ms apart.
            Relations_Thread_Exit = false;
            Relations_Thread_Alive = true;
            
            int tickCount;
            int lastTickCount = Environment.TickCount;
            while (!Relations_Thread_Exit)
            {
                //PERIODIC BEHAVIOR BACK TO NORMAL


                tickCount = Environment.TickCount;
                while ((tickCount - lastTickCount) < Relations_Thread_PERIOD)
                {
                    tickCount = Environment.TickCount;
                    if (Relations_Thread_Exit)
                        break;

                    Sent_Main.updateListThread(this.AliveTimeID);
                    System.Threading.Thread.Sleep(100);//Check Relation Thread
                }
                lastTickCount = Environment.TickCount;

                if (!Relations_Thread_Exit)
                {
                    // When the box code starts with "0", rules run only while the software is
                    // registered and Communication.isOnLine is true; otherwise they run on every
                    // pass.
                    if (DataBase.getBoxCode().StartsWith("0"))//open box
                    {
                        if (Main_Parent.isSoftwareRegistered() && Communication.isOnLine)
                            ValidateRelation(StatusRelation);
                    }
                    else
                        ValidateRelation(StatusRelation);
                }
            }//End of While (Main Routine) Loop
            // Cleared on exit so Relations_Thread_Start can start a new loop.
            Relations_Thread_Alive = false;
        }//End of Relations_Thread() Method


#endregion THREADING

        /// <summary>
        /// Creates and lays out the controls and wires every event handler; the tab pages are added
        /// as Relations, Timing, Events and Actions, the order setFormLanguage labels by index.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Relations_Form));
            this.inputList = new System.Windows.Forms.CheckedListBox();
            this.outputList = new System.Windows.Forms.CheckedListBox();
            this.relationsList = new System.Windows.Forms.ListBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage0 = new System.Windows.Forms.TabPage();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.DelaysGroup = new System.Windows.Forms.GroupBox();
            this.DelaySecOut = new System.Windows.Forms.Label();
            this.DelaySecOutText = new System.Windows.Forms.TextBox();
            this.DelaySecInText = new System.Windows.Forms.TextBox();
            this.DelaySecIn = new System.Windows.Forms.Label();
            this.dailyGroup = new System.Windows.Forms.GroupBox();
            this.endMinUpDn = new System.Windows.Forms.NumericUpDown();
            this.startLabel = new System.Windows.Forms.Label();
            this.endHourUpDn = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.startMinUpDn = new System.Windows.Forms.NumericUpDown();
            this.endLabel = new System.Windows.Forms.Label();
            this.startHourUpDn = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.monthlyGroup = new System.Windows.Forms.GroupBox();
            this.numericUpDown16 = new System.Windows.Forms.NumericUpDown();
            this.lastDayCombo = new System.Windows.Forms.ComboBox();
            this.numericUpDown15 = new System.Windows.Forms.NumericUpDown();
            this.firstDayCombo = new System.Windows.Forms.ComboBox();
            this.numericUpDown14 = new System.Windows.Forms.NumericUpDown();
            this.lastDayLabel = new System.Windows.Forms.Label();
            this.numericUpDown13 = new System.Windows.Forms.NumericUpDown();
            this.firstDayLabel = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.weeklyGroup = new System.Windows.Forms.GroupBox();
            this.sundayCheck = new System.Windows.Forms.CheckBox();
            this.saturdayCheck = new System.Windows.Forms.CheckBox();
            this.fridayCheck = new System.Windows.Forms.CheckBox();
            this.thursdayCheck = new System.Windows.Forms.CheckBox();
            this.wednsdayCheck = new System.Windows.Forms.CheckBox();
            this.tuesdayCheck = new System.Windows.Forms.CheckBox();
            this.mondayCheck = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.MiscList = new System.Windows.Forms.CheckedListBox();
            this.inputList_Broken = new System.Windows.Forms.CheckedListBox();
            this.inputList_Motion = new System.Windows.Forms.CheckedListBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.outputList_ExtVideo = new System.Windows.Forms.CheckedListBox();
            this.outputList_Record = new System.Windows.Forms.CheckedListBox();
            this.outputList_Misc = new System.Windows.Forms.CheckedListBox();
            this.checkEnable = new System.Windows.Forms.CheckBox();
            this.labelName = new System.Windows.Forms.Label();
            this.RelationTitle = new System.Windows.Forms.TextBox();
            this.RelationID = new System.Windows.Forms.TextBox();
            this.DeleteButton = new System.Windows.Forms.Button();
            this.AddButton = new System.Windows.Forms.Button();
            this.UpdButton = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabPage0.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.DelaysGroup.SuspendLayout();
            this.dailyGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.endMinUpDn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.endHourUpDn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startMinUpDn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startHourUpDn)).BeginInit();
            this.monthlyGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown13)).BeginInit();
            this.weeklyGroup.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // inputList
            // 
            this.inputList.CheckOnClick = true;
            this.inputList.FormattingEnabled = true;
            this.inputList.Location = new System.Drawing.Point(3, 4);
            this.inputList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.inputList.Name = "inputList";
            this.inputList.Size = new System.Drawing.Size(214, 409);
            this.inputList.TabIndex = 4;
            this.inputList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(inputList_ItemCheck);
            // 
            // outputList
            // 
            this.outputList.CheckOnClick = true;
            this.outputList.FormattingEnabled = true;
            this.outputList.Location = new System.Drawing.Point(3, 4);
            this.outputList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.outputList.Name = "outputList";
            this.outputList.Size = new System.Drawing.Size(214, 409);
            this.outputList.TabIndex = 15;
            this.outputList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(outputList_ItemCheck);
            // 
            // relationsList
            // 
            this.relationsList.FormattingEnabled = true;
            this.relationsList.ItemHeight = 14;
            this.relationsList.Location = new System.Drawing.Point(3, 3);
            this.relationsList.Name = "relationsList";
            this.relationsList.Size = new System.Drawing.Size(364, 410);
            this.relationsList.TabIndex = 20;
            this.relationsList.SelectedIndexChanged += new System.EventHandler(relationsList_SelectedIndexChanged);
            this.relationsList.Click += new System.EventHandler(relationsList_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage0);
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Controls.Add(this.tabPage3);
            this.tabControl.Location = new System.Drawing.Point(3, 66);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(661, 444);
            this.tabControl.TabIndex = 22;
            // 
            // tabPage0
            // 
            this.tabPage0.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
            this.tabPage0.Controls.Add(this.relationsList);
            this.tabPage0.Location = new System.Drawing.Point(4, 23);
            this.tabPage0.Name = "tabPage0";
            this.tabPage0.Size = new System.Drawing.Size(653, 417);
            this.tabPage0.TabIndex = 3;
            this.tabPage0.Text = "Step - 1: Relations";
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
            this.tabPage1.Controls.Add(this.DelaysGroup);
            this.tabPage1.Controls.Add(this.dailyGroup);
            this.tabPage1.Controls.Add(this.monthlyGroup);
            this.tabPage1.Controls.Add(this.weeklyGroup);
            this.tabPage1.Location = new System.Drawing.Point(4, 23);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(653, 417);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Step - 2: Timing";
            // 
            // DelaysGroup
            // 
            this.DelaysGroup.Controls.Add(this.DelaySecOut);
            this.DelaysGroup.Controls.Add(this.DelaySecOutText);
            this.DelaysGroup.Controls.Add(this.DelaySecInText);
            this.DelaysGroup.Controls.Add(this.DelaySecIn);
            this.DelaysGroup.Location = new System.Drawing.Point(7, 336);
            this.DelaysGroup.Name = "DelaysGroup";
            this.DelaysGroup.Size = new System.Drawing.Size(269, 75);
            this.DelaysGroup.TabIndex = 44;
            this.DelaysGroup.TabStop = false;
            this.DelaysGroup.Text = "Delays";
            // 
            // DelaySecOut
            // 
            this.DelaySecOut.AutoSize = true;
            this.DelaySecOut.Location = new System.Drawing.Point(10, 48);
            this.DelaySecOut.Name = "DelaySecOut";
            this.DelaySecOut.Size = new System.Drawing.Size(82, 14);
            this.DelaySecOut.TabIndex = 45;
            this.DelaySecOut.Text = "Delay Out Secs";
            // 
            // DelaySecOutText
            // 
            this.DelaySecOutText.Location = new System.Drawing.Point(212, 48);
            this.DelaySecOutText.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.DelaySecOutText.Name = "DelaySecOutText";
            this.DelaySecOutText.Size = new System.Drawing.Size(48, 20);
            this.DelaySecOutText.TabIndex = 44;
            this.DelaySecOutText.Leave += new System.EventHandler(DelaySecOutText_Leave);
            // 
            // DelaySecInText
            // 
            this.DelaySecInText.Location = new System.Drawing.Point(212, 15);
            this.DelaySecInText.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.DelaySecInText.Name = "DelaySecInText";
            this.DelaySecInText.Size = new System.Drawing.Size(48, 20);
            this.DelaySecInText.TabIndex = 43;
            this.DelaySecInText.Leave += new System.EventHandler(DelaySecInText_Leave);
            // 
            // DelaySecIn
            // 
            this.DelaySecIn.AutoSize = true;
            this.DelaySecIn.Location = new System.Drawing.Point(10, 21);
            this.DelaySecIn.Name = "DelaySecIn";
            this.DelaySecIn.Size = new System.Drawing.Size(76, 14);
            this.DelaySecIn.TabIndex = 25;
            this.DelaySecIn.Text = "Delay In Secs ";
            // 
            // dailyGroup
            // 
            this.dailyGroup.Controls.Add(this.endMinUpDn);
            this.dailyGroup.Controls.Add(this.startLabel);
            this.dailyGroup.Controls.Add(this.endHourUpDn);
            this.dailyGroup.Controls.Add(this.label2);
            this.dailyGroup.Controls.Add(this.startMinUpDn);
            this.dailyGroup.Controls.Add(this.endLabel);
            this.dailyGroup.Controls.Add(this.startHourUpDn);
            this.dailyGroup.Controls.Add(this.label1);
            this.dailyGroup.Location = new System.Drawing.Point(7, 15);
            this.dailyGroup.Name = "dailyGroup";
            this.dailyGroup.Size = new System.Drawing.Size(269, 94);
            this.dailyGroup.TabIndex = 43;
            this.dailyGroup.TabStop = false;
            this.dailyGroup.Text = "Daily Scheduiling";
            // 
            // endMinUpDn
            // 
            this.endMinUpDn.Location = new System.Drawing.Point(220, 53);
            this.endMinUpDn.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.endMinUpDn.Name = "endMinUpDn";
            this.endMinUpDn.Size = new System.Drawing.Size(41, 20);
            this.endMinUpDn.TabIndex = 38;
            this.endMinUpDn.ValueChanged += new System.EventHandler(endMinUpDn_ValueChanged);
            this.endMinUpDn.Click += new System.EventHandler(endMinUpDn_Click);
            // 
            // startLabel
            // 
            this.startLabel.AutoSize = true;
            this.startLabel.Location = new System.Drawing.Point(7, 23);
            this.startLabel.Name = "startLabel";
            this.startLabel.Size = new System.Drawing.Size(30, 14);
            this.startLabel.TabIndex = 31;
            this.startLabel.Text = "Start";
            // 
            // endHourUpDn
            // 
            this.endHourUpDn.Location = new System.Drawing.Point(169, 53);
            this.endHourUpDn.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.endHourUpDn.Name = "endHourUpDn";
            this.endHourUpDn.Size = new System.Drawing.Size(40, 20);
            this.endHourUpDn.TabIndex = 37;
            this.endHourUpDn.ValueChanged += new System.EventHandler(endHourUpDn_ValueChanged);
            this.endHourUpDn.Click += new System.EventHandler(endHourUpDn_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(211, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 14);
            this.label2.TabIndex = 32;
            this.label2.Text = ":";
            // 
            // startMinUpDn
            // 
            this.startMinUpDn.Location = new System.Drawing.Point(220, 16);
            this.startMinUpDn.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.startMinUpDn.Name = "startMinUpDn";
            this.startMinUpDn.Size = new System.Drawing.Size(40, 20);
            this.startMinUpDn.TabIndex = 36;
            this.startMinUpDn.ValueChanged += new System.EventHandler(startMinUpDn_ValueChanged);
            // 
            // endLabel
            // 
            this.endLabel.AutoSize = true;
            this.endLabel.Location = new System.Drawing.Point(10, 59);
            this.endLabel.Name = "endLabel";
            this.endLabel.Size = new System.Drawing.Size(25, 14);
            this.endLabel.TabIndex = 33;
            this.endLabel.Text = "End";
            // 
            // startHourUpDn
            // 
            this.startHourUpDn.Location = new System.Drawing.Point(169, 16);
            this.startHourUpDn.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.startHourUpDn.Name = "startHourUpDn";
            this.startHourUpDn.Size = new System.Drawing.Size(40, 20);
            this.startHourUpDn.TabIndex = 35;
            this.startHourUpDn.ValueChanged += new System.EventHandler(startHourUpDn_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(211, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 14);
            this.label1.TabIndex = 34;
            this.label1.Text = ":";
            // 
            // monthlyGroup
            // 
            this.monthlyGroup.Controls.Add(this.numericUpDown16);
            this.monthlyGroup.Controls.Add(this.lastDayCombo);
            this.monthlyGroup.Controls.Add(this.numericUpDown15);
            this.monthlyGroup.Controls.Add(this.firstDayCombo);
            this.monthlyGroup.Controls.Add(this.numericUpDown14);
            this.monthlyGroup.Controls.Add(this.lastDayLabel);
            this.monthlyGroup.Controls.Add(this.numericUpDown13);
            this.monthlyGroup.Controls.Add(this.firstDayLabel);
            this.monthlyGroup.Controls.Add(this.label12);
            this.monthlyGroup.Controls.Add(this.label11);
            this.monthlyGroup.Controls.Add(this.label10);
            this.monthlyGroup.Controls.Add(this.label9);
            this.monthlyGroup.Location = new System.Drawing.Point(7, 244);
            this.monthlyGroup.Name = "monthlyGroup";
            this.monthlyGroup.Size = new System.Drawing.Size(269, 90);
            this.monthlyGroup.TabIndex = 42;
            this.monthlyGroup.TabStop = false;
            this.monthlyGroup.Text = "Monthly Scheduling";
            // 
            // numericUpDown16
            // 
            this.numericUpDown16.Location = new System.Drawing.Point(324, -51);
            this.numericUpDown16.Name = "numericUpDown16";
            this.numericUpDown16.Size = new System.Drawing.Size(41, 20);
            this.numericUpDown16.TabIndex = 15;
            // 
            // lastDayCombo
            // 
            this.lastDayCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lastDayCombo.FormattingEnabled = true;
            this.lastDayCombo.Location = new System.Drawing.Point(213, 52);
            this.lastDayCombo.Name = "lastDayCombo";
            this.lastDayCombo.Size = new System.Drawing.Size(47, 22);
            this.lastDayCombo.TabIndex = 27;
            this.lastDayCombo.SelectedIndexChanged += new System.EventHandler(lastDayCombo_SelectedIndexChanged);
            // 
            // numericUpDown15
            // 
            this.numericUpDown15.Location = new System.Drawing.Point(262, -51);
            this.numericUpDown15.Name = "numericUpDown15";
            this.numericUpDown15.Size = new System.Drawing.Size(40, 20);
            this.numericUpDown15.TabIndex = 14;
            // 
            // firstDayCombo
            // 
            this.firstDayCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.firstDayCombo.FormattingEnabled = true;
            this.firstDayCombo.Location = new System.Drawing.Point(213, 24);
            this.firstDayCombo.Name = "firstDayCombo";
            this.firstDayCombo.Size = new System.Drawing.Size(47, 22);
            this.firstDayCombo.TabIndex = 26;
            this.firstDayCombo.SelectedIndexChanged += new System.EventHandler(firstDayCombo_SelectedIndexChanged);
            // 
            // numericUpDown14
            // 
            this.numericUpDown14.Location = new System.Drawing.Point(164, -51);
            this.numericUpDown14.Name = "numericUpDown14";
            this.numericUpDown14.Size = new System.Drawing.Size(40, 20);
            this.numericUpDown14.TabIndex = 13;
            // 
            // lastDayLabel
            // 
            this.lastDayLabel.AutoSize = true;
            this.lastDayLabel.Location = new System.Drawing.Point(9, 60);
            this.lastDayLabel.Name = "lastDayLabel";
            this.lastDayLabel.Size = new System.Drawing.Size(50, 14);
            this.lastDayLabel.TabIndex = 25;
            this.lastDayLabel.Text = "Last Day";
            // 
            // numericUpDown13
            // 
            this.numericUpDown13.Location = new System.Drawing.Point(105, -51);
            this.numericUpDown13.Name = "numericUpDown13";
            this.numericUpDown13.Size = new System.Drawing.Size(40, 20);
            this.numericUpDown13.TabIndex = 12;
            // 
            // firstDayLabel
            // 
            this.firstDayLabel.AutoSize = true;
            this.firstDayLabel.Location = new System.Drawing.Point(10, 32);
            this.firstDayLabel.Name = "firstDayLabel";
            this.firstDayLabel.Size = new System.Drawing.Size(50, 14);
            this.firstDayLabel.TabIndex = 24;
            this.firstDayLabel.Text = "First Day";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(308, -43);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(10, 14);
            this.label12.TabIndex = 11;
            this.label12.Text = ":";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(226, -43);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(25, 14);
            this.label11.TabIndex = 10;
            this.label11.Text = "End";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(148, -43);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(10, 14);
            this.label10.TabIndex = 9;
            this.label10.Text = ":";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(70, -43);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(30, 14);
            this.label9.TabIndex = 8;
            this.label9.Text = "Start";
            // 
            // weeklyGroup
            // 
            this.weeklyGroup.Controls.Add(this.sundayCheck);
            this.weeklyGroup.Controls.Add(this.saturdayCheck);
            this.weeklyGroup.Controls.Add(this.fridayCheck);
            this.weeklyGroup.Controls.Add(this.thursdayCheck);
            this.weeklyGroup.Controls.Add(this.wednsdayCheck);
            this.weeklyGroup.Controls.Add(this.tuesdayCheck);
            this.weeklyGroup.Controls.Add(this.mondayCheck);
            this.weeklyGroup.Location = new System.Drawing.Point(7, 115);
            this.weeklyGroup.Name = "weeklyGroup";
            this.weeklyGroup.Size = new System.Drawing.Size(269, 123);
            this.weeklyGroup.TabIndex = 41;
            this.weeklyGroup.TabStop = false;
            this.weeklyGroup.Text = "Weekly Scheduling";
            // 
            // sundayCheck
            // 
            this.sundayCheck.AutoSize = true;
            this.sundayCheck.Location = new System.Drawing.Point(146, 70);
            this.sundayCheck.Name = "sundayCheck";
            this.sundayCheck.Size = new System.Drawing.Size(63, 18);
            this.sundayCheck.TabIndex = 6;
            this.sundayCheck.Text = "Sunday";
            this.sundayCheck.UseVisualStyleBackColor = true;
            // 
            // saturdayCheck
            // 
            this.saturdayCheck.AutoSize = true;
            this.saturdayCheck.Location = new System.Drawing.Point(146, 45);
            this.saturdayCheck.Name = "saturdayCheck";
            this.saturdayCheck.Size = new System.Drawing.Size(70, 18);
            this.saturdayCheck.TabIndex = 5;
            this.saturdayCheck.Text = "Saturday";
            this.saturdayCheck.UseVisualStyleBackColor = true;
            // 
            // fridayCheck
            // 
            this.fridayCheck.AutoSize = true;
            this.fridayCheck.Location = new System.Drawing.Point(146, 20);
            this.fridayCheck.Name = "fridayCheck";
            this.fridayCheck.Size = new System.Drawing.Size(56, 18);
            this.fridayCheck.TabIndex = 4;
            this.fridayCheck.Text = "Friday";
            this.fridayCheck.UseVisualStyleBackColor = true;
            // 
            // thursdayCheck
            // 
            this.thursdayCheck.AutoSize = true;
            this.thursdayCheck.Location = new System.Drawing.Point(6, 94);
            this.thursdayCheck.Name = "thursdayCheck";
            this.thursdayCheck.Size = new System.Drawing.Size(72, 18);
            this.thursdayCheck.TabIndex = 3;
            this.thursdayCheck.Text = "Thursday";
            this.thursdayCheck.UseVisualStyleBackColor = true;
            // 
            // wednsdayCheck
            // 
            this.wednsdayCheck.AutoSize = true;
            this.wednsdayCheck.Location = new System.Drawing.Point(6, 70);
            this.wednsdayCheck.Name = "wednsdayCheck";
            this.wednsdayCheck.Size = new System.Drawing.Size(78, 18);
            this.wednsdayCheck.TabIndex = 2;
            this.wednsdayCheck.Text = "Wednsday";
            this.wednsdayCheck.UseVisualStyleBackColor = true;
            // 
            // tuesdayCheck
            // 
            this.tuesdayCheck.AutoSize = true;
            this.tuesdayCheck.Location = new System.Drawing.Point(6, 45);
            this.tuesdayCheck.Name = "tuesdayCheck";
            this.tuesdayCheck.Size = new System.Drawing.Size(68, 18);
            this.tuesdayCheck.TabIndex = 1;
            this.tuesdayCheck.Text = "Tuesday";
            this.tuesdayCheck.UseVisualStyleBackColor = true;
            // 
            // mondayCheck
            // 
            this.mondayCheck.AutoSize = true;
            this.mondayCheck.Location = new System.Drawing.Point(6, 20);
            this.mondayCheck.Name = "mondayCheck";
            this.mondayCheck.Size = new System.Drawing.Size(64, 18);
            this.mondayCheck.TabIndex = 0;
            this.mondayCheck.Text = "Monday";
            this.mondayCheck.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
            this.tabPage2.Controls.Add(this.MiscList);
            this.tabPage2.Controls.Add(this.inputList_Broken);
            this.tabPage2.Controls.Add(this.inputList_Motion);
            this.tabPage2.Controls.Add(this.inputList);
            this.tabPage2.Location = new System.Drawing.Point(4, 23);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(653, 417);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Step - 3: Events";
            // 
            // MiscList
            // 
            this.MiscList.CheckOnClick = true;
            this.MiscList.FormattingEnabled = true;
            this.MiscList.Location = new System.Drawing.Point(443, 256);
            this.MiscList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MiscList.Name = "MiscList";
            this.MiscList.Size = new System.Drawing.Size(204, 154);
            this.MiscList.TabIndex = 7;
            this.MiscList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(MiscList_ItemCheck);
            // 
            // inputList_Broken
            // 
            this.inputList_Broken.CheckOnClick = true;
            this.inputList_Broken.FormattingEnabled = true;
            this.inputList_Broken.Location = new System.Drawing.Point(443, 4);
            this.inputList_Broken.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.inputList_Broken.Name = "inputList_Broken";
            this.inputList_Broken.Size = new System.Drawing.Size(204, 244);
            this.inputList_Broken.TabIndex = 6;
            this.inputList_Broken.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(inputList_Broken_ItemCheck);
            // 
            // inputList_Motion
            // 
            this.inputList_Motion.CheckOnClick = true;
            this.inputList_Motion.FormattingEnabled = true;
            this.inputList_Motion.Location = new System.Drawing.Point(223, 4);
            this.inputList_Motion.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.inputList_Motion.Name = "inputList_Motion";
            this.inputList_Motion.Size = new System.Drawing.Size(214, 409);
            this.inputList_Motion.TabIndex = 5;
            this.inputList_Motion.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(inputList_Motion_ItemCheck);
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
            this.tabPage3.Controls.Add(this.outputList_ExtVideo);
            this.tabPage3.Controls.Add(this.outputList_Record);
            this.tabPage3.Controls.Add(this.outputList_Misc);
            this.tabPage3.Controls.Add(this.outputList);
            this.tabPage3.Location = new System.Drawing.Point(4, 23);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(653, 417);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Step - 4: Actions";
            // 
            // outputList_ExtVideo
            // 
            this.outputList_ExtVideo.CheckOnClick = true;
            this.outputList_ExtVideo.FormattingEnabled = true;
            this.outputList_ExtVideo.Location = new System.Drawing.Point(442, 211);
            this.outputList_ExtVideo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.outputList_ExtVideo.Name = "outputList_ExtVideo";
            this.outputList_ExtVideo.Size = new System.Drawing.Size(211, 199);
            this.outputList_ExtVideo.TabIndex = 18;
            this.outputList_ExtVideo.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(outputList_ExtVideo_ItemCheck);
            // 
            // outputList_Record
            // 
            this.outputList_Record.CheckOnClick = true;
            this.outputList_Record.FormattingEnabled = true;
            this.outputList_Record.Location = new System.Drawing.Point(223, 4);
            this.outputList_Record.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.outputList_Record.Name = "outputList_Record";
            this.outputList_Record.Size = new System.Drawing.Size(213, 409);
            this.outputList_Record.TabIndex = 17;
            this.outputList_Record.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(outputList_Record_ItemCheck);
            // 
            // outputList_Misc
            // 
            this.outputList_Misc.CheckOnClick = true;
            this.outputList_Misc.FormattingEnabled = true;
            this.outputList_Misc.Location = new System.Drawing.Point(442, 4);
            this.outputList_Misc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.outputList_Misc.Name = "outputList_Misc";
            this.outputList_Misc.Size = new System.Drawing.Size(208, 199);
            this.outputList_Misc.TabIndex = 16;
            this.outputList_Misc.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(outputList_Misc_ItemCheck);
            // 
            // checkEnable
            // 
            this.checkEnable.AutoSize = true;
            this.checkEnable.BackColor = System.Drawing.Color.Transparent;
            this.checkEnable.Location = new System.Drawing.Point(230, 9);
            this.checkEnable.Name = "checkEnable";
            this.checkEnable.Size = new System.Drawing.Size(58, 18);
            this.checkEnable.TabIndex = 44;
            this.checkEnable.Text = "Enable";
            this.checkEnable.UseVisualStyleBackColor = false;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.BackColor = System.Drawing.Color.Transparent;
            this.labelName.Location = new System.Drawing.Point(3, 9);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(34, 14);
            this.labelName.TabIndex = 41;
            this.labelName.Text = "Name";
            // 
            // RelationTitle
            // 
            this.RelationTitle.Location = new System.Drawing.Point(43, 6);
            this.RelationTitle.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.RelationTitle.Name = "RelationTitle";
            this.RelationTitle.Size = new System.Drawing.Size(163, 20);
            this.RelationTitle.TabIndex = 42;
            this.RelationTitle.TextChanged += new System.EventHandler(RelationTitle_TextChanged);
            // 
            // RelationID
            // 
            this.RelationID.Location = new System.Drawing.Point(201, 6);
            this.RelationID.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.RelationID.Name = "RelationID";
            this.RelationID.Size = new System.Drawing.Size(23, 20);
            this.RelationID.TabIndex = 43;
            this.RelationID.Visible = false;
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location = new System.Drawing.Point(198, 33);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(97, 21);
            this.DeleteButton.TabIndex = 22;
            this.DeleteButton.Text = "Delete";
            this.DeleteButton.UseVisualStyleBackColor = true;
            this.DeleteButton.Click += new System.EventHandler(DeleteButton_Click);
            // 
            // AddButton
            // 
            this.AddButton.Location = new System.Drawing.Point(6, 33);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new System.Drawing.Size(90, 21);
            this.AddButton.TabIndex = 21;
            this.AddButton.Text = "Add";
            this.AddButton.UseVisualStyleBackColor = true;
            this.AddButton.Click += new System.EventHandler(AddButton_Click);
            // 
            // UpdButton
            // 
            this.UpdButton.Location = new System.Drawing.Point(102, 33);
            this.UpdButton.Name = "UpdButton";
            this.UpdButton.Size = new System.Drawing.Size(90, 21);
            this.UpdButton.TabIndex = 45;
            this.UpdButton.Text = "Update";
            this.UpdButton.UseVisualStyleBackColor = true;
            this.UpdButton.Click += new System.EventHandler(UpdButton_Click);
            // 
            // Relations_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
            this.ClientSize = new System.Drawing.Size(669, 515);
            this.Controls.Add(this.UpdButton);
            this.Controls.Add(this.checkEnable);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.DeleteButton);
            this.Controls.Add(this.RelationTitle);
            this.Controls.Add(this.AddButton);
            this.Controls.Add(this.RelationID);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "Relations_Form";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Inputs/Outputs Settings";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(RelationsForm_FormClosed);
            this.tabControl.ResumeLayout(false);
            this.tabPage0.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.DelaysGroup.ResumeLayout(false);
            this.DelaysGroup.PerformLayout();
            this.dailyGroup.ResumeLayout(false);
            this.dailyGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.endMinUpDn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.endHourUpDn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startMinUpDn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startHourUpDn)).EndInit();
            this.monthlyGroup.ResumeLayout(false);
            this.monthlyGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown13)).EndInit();
            this.weeklyGroup.ResumeLayout(false);
            this.weeklyGroup.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

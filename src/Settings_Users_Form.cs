/*
 * Shows and edits user accounts and user groups in two grids, with each group's rights shown as
 * ticks in two checked lists (external and internal). Rows are read from the "Users" and
 * "UsersGroups" tables, creating a table when reading it fails. Each finished cell edit builds one
 * record from its grid row, writes it back through DataBase.AddUpdRecords and reloads the grids. A
 * group's rights are strings of token IDs, each followed by ";", kept in the working strings and
 * in hidden columns 2 and 3 of groupDataGrid; notUpdatePrivileges mutes the tick handlers while
 * ticks are set from such a string. The lookup methods read the loaded grids, so initGroupList and
 * initUsersList must have run before they are used.
 */
namespace MainExe
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Rows 0 and 1 of both grids are reserved: the edit, click and save paths force them back to
    /// the _ADMIN/_ADMIN_GROUP and _INST/_INST_GROUP names, and row 0 of the user grid cannot be
    /// deleted.
    /// </summary>
    public class Settings_Users_Form : Form
    {
        /// <summary>
        /// While true, both ItemCheck handlers return at once, so ticks set by code do not rebuild
        /// the working strings or write the group record.
        /// </summary>
        public bool notUpdatePrivileges;

        /// <summary>
        /// Translated words appended to camera, output, alarm and audio names in the token
        /// descriptions; setFormLanguage must fill them before the privilege lists are built.
        /// </summary>
        public PrivilegesNames LocalStrings;

        /// <summary>
        /// Column-major copy of the UsersGroups table: GroupList[column][row], so GroupList[1]
        /// holds the group names offered in the user combos. Null when the table could not be read.
        /// </summary>
        private ArrayList[] GroupList;
        /// <summary>
        /// Same column-major layout for the Users table; static, so every instance of the form
        /// shares the last loaded copy.
        /// </summary>
        public static ArrayList[] UsersList;

        /// <summary>
        /// Token IDs of the group being edited, each followed by ";", e.g. "#C_0_V#;#C_0_C#;";
        /// mirrored in hidden column 2 of groupDataGrid.
        /// </summary>
        private string currentPrivilegesExtString;
        /// <summary>
        /// Internal counterpart of the external string, mirrored in hidden column 3 of
        /// groupDataGrid.
        /// </summary>
        private string currentPrivilegesIntString;

        /// <summary>
        /// Positions in the string list returned by Language.loadFormStrings; Delete and ID are
        /// each read twice, once per grid.
        /// </summary>
        private enum StringIndices
        {
            Title = 0,
            Camera = 1,
            View_PRV = 2,
            Control_PRV = 3,
            Recording_PRV = 4,
            Relay = 5,
            Alarm_PRV = 6,
            Audio_PRV = 7,
            Ok = 8,
            Users = 9,
            Username = 10,
            Password = 11,
            Group = 12,
            Add_Update = 13,
            Delete = 14,
            Groups = 15,
            GroupName = 16,
            Group_List = 17,
            ExtPrivileges = 18,
            ID = 19,
            IntPrivileges = 20,
            AllOn = 21
        }

        /// <summary>
        /// Words used as description suffixes, e.g. a camera title followed by "_" and the View
        /// word.
        /// </summary>
        public struct PrivilegesNames
        {
            public string Camera;
            public string View;
            public string Control;
            public string Record;
            public string Relay;
            public string Alarm;
            public string Audio;
        }

        /// <summary>
        /// Reads the form's strings by form Name and current language and trims each one. The list
        /// needs at least 22 entries, since index 21 is read; a shorter list makes the ArrayList
        /// indexer throw. The expiry column header and the hidden columns keep their designer text.
        /// </summary>
        public void setFormLanguage()
        {
            ArrayList formStr = Language.loadFormStrings(Name, Main_Parent.Main_Language.CurrentLanguage);

            Text = formStr[(int)StringIndices.Title].ToString().Trim();

            LocalStrings.Camera = formStr[(int)StringIndices.Camera].ToString().Trim();
            LocalStrings.View = formStr[(int)StringIndices.View_PRV].ToString().Trim();
            LocalStrings.Control = formStr[(int)StringIndices.Control_PRV].ToString().Trim();
            LocalStrings.Record = formStr[(int)StringIndices.Recording_PRV].ToString().Trim();
            LocalStrings.Relay = formStr[(int)StringIndices.Relay].ToString().Trim();
            LocalStrings.Alarm = formStr[(int)StringIndices.Alarm_PRV].ToString().Trim();
            LocalStrings.Audio = formStr[(int)StringIndices.Audio_PRV].ToString().Trim();

            UsersFrame.Text = formStr[(int)StringIndices.Users].ToString().Trim();
            DelUser.Text = formStr[(int)StringIndices.Delete].ToString().Trim();

            GroupsFrame.Text = formStr[(int)StringIndices.Groups].ToString().Trim();

            groupListLabel.Text = formStr[(int)StringIndices.Group_List].ToString().Trim();
            Ext_Priv_Label.Text = formStr[(int)StringIndices.ExtPrivileges].ToString().Trim();
            Int_Priv_Label.Text = formStr[(int)StringIndices.IntPrivileges].ToString().Trim();
            DelGroup.Text = formStr[(int)StringIndices.Delete].ToString().Trim();
            AllOn.Text = formStr[(int)StringIndices.AllOn].ToString().Trim();

            userDataGrid.Columns[0].HeaderText = formStr[(int)StringIndices.ID].ToString().Trim();
            userDataGrid.Columns[1].HeaderText = formStr[(int)StringIndices.Username].ToString().Trim();
            userDataGrid.Columns[2].HeaderText = formStr[(int)StringIndices.Password].ToString().Trim();
            userDataGrid.Columns[3].HeaderText = formStr[(int)StringIndices.GroupName].ToString().Trim();

            groupDataGrid.Columns[0].HeaderText = formStr[(int)StringIndices.ID].ToString().Trim();
            groupDataGrid.Columns[1].HeaderText = formStr[(int)StringIndices.GroupName].ToString().Trim();
        }

        private IContainer components;
        private Label groupListLabel;
        private Label Ext_Priv_Label;
        private Button DelGroup;
        private Button DelUser;
        private DataGridView userDataGrid;
        private DataGridView groupDataGrid;
        private GroupBox UsersFrame;
        private GroupBox GroupsFrame;
        private CheckedListBox Privileges_Ext_List;
        private Label Int_Priv_Label;
        private CheckedListBox Privileges_Int_List;
        private Button AllOn;
        private DataGridViewComboBoxCell ComboCell = new DataGridViewComboBoxCell();
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewComboBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn ExtPrivileges;
        private DataGridViewTextBoxColumn IntPrivileges;
        private ToolTip Tips_ = new ToolTip();

        /// <summary>
        /// Order matters: the controls must exist before their texts are set, and LocalStrings must
        /// be filled before InitData builds the token descriptions.
        /// </summary>
        public Settings_Users_Form()
        {
            InitializeComponent();
            setFormLanguage();
            InitData();
            Main_Parent.setFormStyle(this);
        }

        /// <summary>
        /// Loads both grids, fills only the external rights list, and leaves both lists disabled
        /// until a group row is clicked.
        /// </summary>
        public void InitData()
        {
            initGroupData();
            initExtPrivilegeList();
            ClearGroup();
        }

        /// <summary>
        /// Copies the table into the grid cell by cell and adds one blank row at the end for typing
        /// a new group. Example: three stored groups give RowCount 4, rows 0-2 filled and row 3
        /// blank. A null table leaves just the blank row.
        /// </summary>
        public void initGroupList()
        {
            GroupList = GetGroupsList();

            if (GroupList != null)
            {
                groupDataGrid.RowCount = GroupList[0].Count + 1;

                for (int i = 0; i < GroupList[0].Count; i++)
                {
                    for (int j = 0; j < groupDataGrid.ColumnCount; j++)
                    {
                        // GroupList[j][i] is column j, row i; the table must have at least as many
                        // columns as the grid (four).
                        groupDataGrid[j, i].Value = GroupList[j][i];
                    }
                }

                for (int j = 0; j < groupDataGrid.ColumnCount; j++)
                {
                    groupDataGrid[j, GroupList[0].Count].Value = "";
                }
            }
            else
            {
                groupDataGrid.RowCount = 1;
            }
        }

        /// <summary>
        /// Rebuilds the combo choices of one user row from the group names in GroupList[1]; with no
        /// group list the combo stays empty.
        /// </summary>
        public void updateUserCombos(int iRec)
        {
            ((DataGridViewComboBoxCell)userDataGrid[3, iRec]).Items.Clear();
            if (GroupList != null)
            {
                for (int i = 0; i < GroupList[0].Count; i++)
                {
                    ((DataGridViewComboBoxCell)userDataGrid[3, iRec]).Items.Add(GroupList[1][i]);
                }
            }
        }

        /// <summary>
        /// Loads users the same way as groups, with one blank row at the end. It reads
        /// groupDataGrid and GroupList, so initGroupList has to run first.
        /// </summary>
        public void initUsersList()
        {
            UsersList = GetUsersList();

            if (UsersList != null)
            {
                userDataGrid.RowCount = UsersList[0].Count + 1;
                
                int k = 0;
                
                for (k = 0; k < UsersList[0].Count; k++)
                {
                    for (int j = 0; j < userDataGrid.ColumnCount; j++)
                    {
                        
                        if (j == 3)
                        {
                            updateUserCombos(k);
                            // A stored group that no longer exists in groupDataGrid is shown blank
                            // instead, so the combo only ever holds a name it lists.
                            if (Main_Parent.ExistsInGrid(groupDataGrid, UsersList[j][k].ToString()) > -1)
                            {
                                ((DataGridViewComboBoxCell)userDataGrid[j, k]).Value = UsersList[j][k];
                            }
                            else
                            {
                                ((DataGridViewComboBoxCell)userDataGrid[j, k]).Value = "";

                            }                            
                        }
                        else
                            userDataGrid[j, k].Value = UsersList[j][k];
                    }
                }

                // k now points at the trailing blank row, which gets a fresh combo and empty
                // cells.
                k = UsersList[0].Count;
                
                for (int j = 0; j < userDataGrid.ColumnCount; j++)
                {
                    if (j == 3)
                    {
                        updateUserCombos(k);
                    }
                    userDataGrid[j, k].Value = "";
                }
            }
            else
            {
                userDataGrid.RowCount = 1;
            }
        }
        /// <summary>
        /// Groups first, because each user row's combo and group check read the freshly loaded
        /// group data.
        /// </summary>
        public void initGroupData()
        {
            initGroupList();
            initUsersList();
            ClearGroup();
        }

        /// <summary>
        /// Adds two tokens per camera, e.g. camera 3 gives "#C_3_H#" and "#C_3_P#". It does not
        /// clear the list first, so a second call adds the items again; ClearIntPrivileges empties
        /// it.
        /// </summary>
        public void initIntPrivilegeList()
        {
            Sent_Main.PrivilegeToken NewToken = new Sent_Main.PrivilegeToken();

            for (int iCamCounter = 0; iCamCounter < Main_Parent.MaxCamerasFun; iCamCounter++)
            {
                
                NewToken.ID = "#C_" + iCamCounter + "_H#";
                NewToken.Description = Main_Parent.Cameras[iCamCounter].Title + "_" + LocalStrings.View;
                Privileges_Int_List.Items.Add(NewToken);

                NewToken.ID = "#C_" + iCamCounter + "_P#";
                NewToken.Description = Main_Parent.Cameras[iCamCounter].Title + "_" + LocalStrings.Control;
                Privileges_Int_List.Items.Add(NewToken);

            }

        }

        /// <summary>
        /// Rebuilds the external list from scratch: three tokens per camera (V, C, R), one per
        /// installed output, then one alarm and one audio token. Example: 4 cameras and 2 outputs
        /// give 12 + 2 + 2 = 16 items.
        /// </summary>
        public void initExtPrivilegeList()
        {
            Privileges_Ext_List.Items.Clear();

            int iCamCounter;

            Sent_Main.PrivilegeToken NewToken = new Sent_Main.PrivilegeToken();

            for (iCamCounter = 0; iCamCounter < Main_Parent.MaxCamerasFun; iCamCounter++)
            {
                NewToken.ID = "#C_" + iCamCounter + "_V#";
                NewToken.Description = Main_Parent.Cameras[iCamCounter].Title + "_" + LocalStrings.View;
                Privileges_Ext_List.Items.Add(NewToken);

                NewToken.ID = "#C_" + iCamCounter + "_C#";
                NewToken.Description = Main_Parent.Cameras[iCamCounter].Title + "_" + LocalStrings.Control;
                Privileges_Ext_List.Items.Add(NewToken);

                NewToken.ID = "#C_" + iCamCounter + "_R#";
                NewToken.Description = Main_Parent.Cameras[iCamCounter].Title + "_" + LocalStrings.Record;
                Privileges_Ext_List.Items.Add(NewToken);
            }

            int iOutCounter;
            for (iOutCounter = 0; iOutCounter < Sent_Main.realOutput; iOutCounter++)
            {
                NewToken.ID = "#R_" + iOutCounter + "_C#";
                NewToken.Description = Sent_Main.InstalledDO[iOutCounter].Name + "_" + LocalStrings.Control;
                Privileges_Ext_List.Items.Add(NewToken);
            }

            // Runs once, for i = 0 only, so exactly one alarm token, "#ALR_0_C#", is added; the
            // audio loop below works the same way.
            for (int i = 0; i < 1; i++)
            {
                NewToken.ID = "#ALR_" + i + "_C#";

                NewToken.Description = LocalStrings.Alarm + "_" + i + "_" + LocalStrings.Control;
                Privileges_Ext_List.Items.Add(NewToken);
            }

            for (int i = 0; i < 1; i++)
            {
                NewToken.ID = "#AUD_" + i + "_C#";
                
                NewToken.Description = LocalStrings.Audio + "_" + i + "_" + LocalStrings.Control;
                Privileges_Ext_List.Items.Add(NewToken);
            }

        }

        public void ClearIntPrivileges()
        {
            Privileges_Int_List.Items.Clear();
        }


        /// <summary>
        /// Appends one token with the given ID and text. Together with ClearIntPrivileges, this
        /// lets other code fill the internal list instead of initIntPrivilegeList.
        /// </summary>
        public void Add_IntPrivilege_InList(string ID, string Description)
        {
            Sent_Main.PrivilegeToken NewToken = new Sent_Main.PrivilegeToken();
            NewToken.ID = ID;
            NewToken.Description = Description;
            Privileges_Int_List.Items.Add(NewToken);
        }



        /// <summary>
        /// Saves the current row of each grid. Both grids must have a current cell, or CurrentCell
        /// is null here.
        /// </summary>
        private void SaveDataStructures()
        {
            SaveGroupData(groupDataGrid.CurrentCell.RowIndex, groupDataGrid.CurrentCell.ColumnIndex);
            SaveUserData(userDataGrid.CurrentCell.RowIndex, userDataGrid.CurrentCell.ColumnIndex);
            saveUserCellContent(userDataGrid.CurrentCell.RowIndex, userDataGrid.CurrentCell.ColumnIndex);
        }

        /// <summary>
        /// Plain substring test. The ticking code passes the ID plus ";", so "#C_1_V#;" is found at
        /// index 8 in "#C_0_V#;#C_1_V#;" and gives true. An empty string gives false.
        /// </summary>
        public bool TokenInPrivileges(string currentToken, string currentPrivilegeString)
        {
            if (currentPrivilegeString == "") return false;

            int stringStart = currentPrivilegeString.IndexOf(currentToken);

            if (stringStart > -1) return true;
            else return false;
        }

        /// <summary>
        /// Sets every external item's tick from the string: ticked when its ID plus ";" occurs in
        /// it, unticked otherwise.
        /// </summary>
        private void PrivilegesExtListBuildCheck(string currentPrivilegeString)
        {
            notUpdatePrivileges = true;

            for (int i = 0; i < Privileges_Ext_List.Items.Count; i++)
            {
                // Lowering the flag before the last item means a change to that item's state does
                // reach the ItemCheck handler, which rebuilds the string from all items and saves
                // the current group row.
                if (i == Privileges_Ext_List.Items.Count - 1)
                    notUpdatePrivileges = false;

                string currentToken = ((Sent_Main.PrivilegeToken)Privileges_Ext_List.Items[i]).ID + ";";

                if (TokenInPrivileges(currentToken, currentPrivilegeString))
                {
                    Privileges_Ext_List.SetItemCheckState(i, CheckState.Checked);
                }
                else
                {
                    Privileges_Ext_List.SetItemCheckState(i, CheckState.Unchecked);
                }
            }
            notUpdatePrivileges = false;
        }

        /// <summary>
        /// Internal counterpart of PrivilegesExtListBuildCheck, with the same flag handling.
        /// </summary>
        private void PrivilegesIntListBuildCheck(string currentPrivilegeString)
        {
            notUpdatePrivileges = true;

            for (int i = 0; i < Privileges_Int_List.Items.Count; i++)
            {
                if (i == Privileges_Int_List.Items.Count - 1)
                    notUpdatePrivileges = false;

                string currentToken = ((Sent_Main.PrivilegeToken)Privileges_Int_List.Items[i]).ID + ";";

                System.Console.WriteLine("currentToken : " + currentToken);
                System.Console.WriteLine("currentPrivilegeString : " + currentPrivilegeString);

                if (TokenInPrivileges(currentToken, currentPrivilegeString))
                {
                    Privileges_Int_List.SetItemCheckState(i, CheckState.Checked);
                }
                else
                {
                    Privileges_Int_List.SetItemCheckState(i, CheckState.Unchecked);
                }
            }
            notUpdatePrivileges = false;
        }

        /// <summary>
        /// ItemCheck is raised before the tick changes, so the item being clicked is counted by
        /// e.NewValue and every other item by its present state. Example: items A, B, C with only A
        /// ticked; ticking C gives "A;C;" with the real IDs. The result goes into hidden column 3
        /// of the current group row and is saved at once.
        /// </summary>
        private void Privileges_Int_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (notUpdatePrivileges) return;

            currentPrivilegesIntString = "";
            for (int i = 0; i < Privileges_Int_List.Items.Count; i++)
            {
                if (i != e.Index)
                {
                    if (Privileges_Int_List.GetItemCheckState(i) == CheckState.Checked)
                    {
                        currentPrivilegesIntString += ((Sent_Main.PrivilegeToken)Privileges_Int_List.Items[i]).ID + ";";
                    }
                }
                else
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        currentPrivilegesIntString += ((Sent_Main.PrivilegeToken)Privileges_Int_List.Items[i]).ID + ";";
                    }
                }
            }

            Privileges_Int_List.SelectedIndex = -1;
            groupDataGrid[3, groupDataGrid.CurrentCell.RowIndex].Value = currentPrivilegesIntString;
            saveGroupPrivileges(groupDataGrid.CurrentCell.RowIndex);
        }

        /// <summary>
        /// Same rebuild for the external list, written into hidden column 2.
        /// </summary>
        private void Privileges_Ext_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (notUpdatePrivileges) return;

            currentPrivilegesExtString = "";
            for (int i = 0; i < Privileges_Ext_List.Items.Count; i++)
            {
                if (i != e.Index)
                {
                    if (Privileges_Ext_List.GetItemCheckState(i) == CheckState.Checked)
                    {
                        currentPrivilegesExtString += ((Sent_Main.PrivilegeToken)Privileges_Ext_List.Items[i]).ID + ";";
                    }
                }
                else
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        currentPrivilegesExtString += ((Sent_Main.PrivilegeToken)Privileges_Ext_List.Items[i]).ID + ";";
                    }
                }
            }

            Privileges_Ext_List.SelectedIndex = -1;
            groupDataGrid[2, groupDataGrid.CurrentCell.RowIndex].Value = currentPrivilegesExtString;
            saveGroupPrivileges(groupDataGrid.CurrentCell.RowIndex);
        }

        /// <summary>
        /// Stores a saved group's rights as they are ticked, so that choosing another group, or
        /// saving another row (which reloads the grid), does not lose them.
        /// </summary>
        private void saveGroupPrivileges(int row)
        {
            // Rows without an ID, such as the trailing blank row, are not yet stored, so ticking
            // on them writes nothing. Otherwise every grid column is saved as text in column order
            // (ID, name, external, internal), with null turned into "".
            if (Convert.ToString(groupDataGrid[0, row].Value) == "") return;
            ArrayList[] newRecords = new ArrayList[1];
            newRecords[0] = new ArrayList();
            for (int j = 0; j < groupDataGrid.ColumnCount; j++)
                newRecords[0].Add(Convert.ToString(groupDataGrid[j, row].Value));
            DataBase.AddUpdRecords("UsersGroups", newRecords);
        }

        /// <summary>
        /// Drops the working rights and disables both lists, so nothing can be ticked until a
        /// stored group row is chosen.
        /// </summary>
        private void ClearGroup()
        {
            currentPrivilegesExtString = "";
            currentPrivilegesIntString = "";

            Privileges_Ext_List.Enabled = false;
            Privileges_Int_List.Enabled = false;
        }

        /// <summary>
        /// Any exception from reading makes it create the Users table with six columns and return
        /// null, which callers treat as no rows. Column 4 holds the password expiry minutes written
        /// by saveUserCellContent.
        /// </summary>
        public static ArrayList[] GetUsersList()
        {
            ArrayList[] ret;
            try
            {
                ret = DataBase.GetAllRecords("Users", " Order By ID", false);
            }
            catch
            {
                string[] campi = new string[6];
                string[] tipi = new string[6];

                campi[0] = "[ID]";
                campi[1] = "[Name]";
                campi[2] = "[Password]";
                campi[3] = "[Group]";
                campi[4] = "[reserved_1]";
                campi[5] = "[reserved_2]";

                tipi[0] = "varchar"; // varchar
                tipi[1] = "text";	  // text
                tipi[2] = "text";  // text
                tipi[3] = "text";  // text
                tipi[4] = "text";  // text
                tipi[5] = "text";  // text
                DataBase.CreateTable("Users", campi, tipi, false);
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Same read-or-create pattern for UsersGroups; columns 2 and 3 store the external and
        /// internal token strings.
        /// </summary>
        public static ArrayList[] GetGroupsList()
        {
            ArrayList[] ret;
            try
            {
                ret = DataBase.GetAllRecords("UsersGroups", " Order By ID", false);
            }
            catch
            {
                string[] campi = new string[4];
                string[] tipi = new string[4];

                campi[0] = "[ID]";
                campi[1] = "[Name]";
                campi[2] = "[ExtPrivileges]";
                campi[3] = "[IntPrivileges]";

                tipi[0] = "varchar";
                tipi[1] = "text";
                tipi[2] = "text";
                tipi[3] = "text";

                DataBase.CreateTable("UsersGroups", campi, tipi, false);
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Works on the grid's current row, also when saveGroupCellContent calls it with null
        /// arguments. Row 0 is never deleted. A row with an ID is removed from the table and both
        /// grids are reloaded, so user combos drop the name; a row without one is only blanked.
        /// </summary>
        private void DelGroup_Click(object sender, System.EventArgs e)
        {
            if (groupDataGrid.CurrentCell.RowIndex == 0) return;

            string currentID = groupDataGrid[0, groupDataGrid.CurrentCell.RowIndex].Value.ToString();
            groupDataGrid[0, groupDataGrid.CurrentCell.RowIndex].Value = "";
            groupDataGrid[1, groupDataGrid.CurrentCell.RowIndex].Value = "";
            groupDataGrid[2, groupDataGrid.CurrentCell.RowIndex].Value = "";

            if (currentID != "")
            {
                DataBase.DelRecord("UsersGroups", currentID);
                initGroupList();
                initUsersList();
            }

            ClearGroup();

        }

        /// <summary>
        /// Rows 0 and 1 get their fixed names and rights again on every click. Then any stored row,
        /// but not the header (-1) or the trailing blank row, loads its hidden strings into the
        /// ticks and enables both lists.
        /// </summary>
        private void groupDataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == 0)
            {
                groupDataGrid[1, 0].Value = "_ADMIN_GROUP";
                AllPrivileges(true);
            }
            if (e.RowIndex == 1)
            {
                groupDataGrid[1, 1].Value = "_INST_GROUP";
                InstPrivilegesOn();
            }

            // Example: with RowCount 4, rows 0-2 enable the lists and row 3 (the blank row)
            // disables them.
            if ((groupDataGrid.RowCount > 1) && (e.RowIndex < (groupDataGrid.RowCount - 1)) && (e.RowIndex > -1))
            {
                currentPrivilegesExtString = groupDataGrid[2, e.RowIndex].Value.ToString();
                currentPrivilegesIntString = groupDataGrid[3, e.RowIndex].Value.ToString();
                PrivilegesExtListBuildCheck(currentPrivilegesExtString);
                PrivilegesIntListBuildCheck(currentPrivilegesIntString);
                Privileges_Ext_List.Enabled = true;
                Privileges_Int_List.Enabled = true;
            }
            else
            {
                Privileges_Ext_List.Enabled = false;
                Privileges_Int_List.Enabled = false;
            }
        }

        /// <summary>
        /// Scans every row except the trailing blank one and returns column rField of the first row
        /// whose column sField equals SourceString exactly, case included; returns "" when no row
        /// matches.
        /// </summary>
        public string findFieldbyField(DataGridView DataGrid, int sField, string SourceString, int rField)
        {
            for (int i = 0; i < (DataGrid.RowCount - 1); i++)
            {
                if (DataGrid[sField, i].Value.ToString() == SourceString)
                {
                    return DataGrid[rField, i].Value.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// The _ADMIN user and any member of _ADMIN_GROUP pass every check. Otherwise the token,
        /// used as given with no ";" added, is searched in both strings of the user's group. An
        /// unknown user or group yields "" strings and so false. Names are stored upper-cased, so
        /// lookups must use upper case too.
        /// </summary>
        public bool GetUserPermission(string UserName, string currentToken)
        {
            if (UserName == "_ADMIN") return true;

            string currentGroup = findFieldbyField(userDataGrid, 1, UserName, 3);
            if (currentGroup == "_ADMIN_GROUP") return true;

            string currentExtPrivileges = findFieldbyField(groupDataGrid, 1, currentGroup, 2);
            string currentIntPrivileges = findFieldbyField(groupDataGrid, 1, currentGroup, 3);

            bool ExtAvailable = TokenInPrivileges(currentToken, currentExtPrivileges);
            bool IntAvailable = TokenInPrivileges(currentToken, currentIntPrivileges);

            if (ExtAvailable) return true;
            else return IntAvailable;
        }

        /// <summary>
        /// Returns the password as held in the grid (stored upper-cased), or "" for an unknown
        /// user.
        /// </summary>
        public string GetUserPassword(string UserName)
        {
            string retStr = findFieldbyField(userDataGrid, 1, UserName, 2);
            return retStr;
        }

        /// <summary>
        /// Returns the expiry minutes from column 4, or 2 when the user is unknown or the value is
        /// not a whole number. Saving already raises values below 2 to 2.
        /// </summary>
        public int GetUserPasswordMinExpire(string UserName)
        {
            string retStr = findFieldbyField(userDataGrid, 1, UserName, 4);
            int ret = 2;
            int tempInt;
            if (int.TryParse(retStr, out tempInt))
            {
                ret = tempInt;
            }
            return ret;
        }


        public string GetUserGroup(string UserName)
        {
            string retStr = findFieldbyField(userDataGrid, 1, UserName, 3);
            return retStr;
        }

        /// <summary>
        /// Having any handler keeps DataGridView from showing its default error dialog; the error
        /// is otherwise ignored.
        /// </summary>
        private void userDataGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Saves one user row. Rows 0 and 1 are forced to their fixed name and group and get a
        /// default password when theirs is blank. A row whose name is blank, such as the trailing
        /// blank row, is not saved. The name, password and group are trimmed and upper-cased, the
        /// expiry value is normalised, the name is made unique, and the record is written before
        /// the grid is reloaded from the table.
        /// </summary>
        private void saveUserCellContent(int nRow, int nCol)
        {
            bool deleteRow = false;

            if (nRow == 0)
            {
                userDataGrid[1, 0].Value = "_ADMIN";
                if (userDataGrid[2, 0].Value == null)
                    userDataGrid[2, 0].Value = "";
                if (userDataGrid[2, 0].Value.ToString() == "")
                    userDataGrid[2, 0].Value = "ADMIN";
                userDataGrid[3, 0].Value = "_ADMIN_GROUP";
            }
            if (nRow == 1)
            {
                userDataGrid[1, 1].Value = "_INST";
                if (userDataGrid[2, 1].Value == null)
                    userDataGrid[2, 1].Value = "";
                if (userDataGrid[2, 1].Value.ToString() == "")
                    userDataGrid[2, 1].Value = "INST";
                userDataGrid[3, 1].Value = "_INST_GROUP";
            }

            if (userDataGrid[1, nRow].Value == null)
                userDataGrid[1, nRow].Value = "";
            if (userDataGrid[1, nRow].Value.ToString().Trim() != "")
            {
                string currentID = "";

                if ((userDataGrid[0, nRow].Value == null) || (userDataGrid[0, nRow].Value.ToString().Trim() == ""))
                {
                    // A new row takes the next ID that Sent_Main.findFreeID finds in column 0; a
                    // stored row keeps its own ID so the write updates it.
                    currentID = Sent_Main.findFreeID(userDataGrid, 0).ToString();
                }
                else
                {
                    currentID = userDataGrid[0, nRow].Value.ToString();
                }

                if ((userDataGrid[1, nRow].Value == null) || (userDataGrid[1, nRow].Value.ToString().Trim() == "")) userDataGrid[1, nRow].Value = "New_User";
                // A blank password becomes "New_Pass", which the upper-casing below stores as
                // "NEW_PASS".
                if ((userDataGrid[2, nRow].Value == null) || (userDataGrid[2, nRow].Value.ToString().Trim() == "")) userDataGrid[2, nRow].Value = "New_Pass";
                if ((userDataGrid[3, nRow].Value == null) || (userDataGrid[3, nRow].Value.ToString().Trim() == "")) userDataGrid[3, nRow].Value = "";	// no group gives no rights

                string currentUser = userDataGrid[1, nRow].Value.ToString().ToUpper().Trim();
                string currentPass = userDataGrid[2, nRow].Value.ToString().ToUpper().Trim();
                string currentGroup = userDataGrid[3, nRow].Value.ToString().ToUpper().Trim();
                int passExpireMinutes = 0;
                string passExpire = "2";

                if (userDataGrid[4, nRow].Value == null)
                    userDataGrid[4, nRow].Value = "";

                // Values below 2 are raised to 2, and anything that fails to parse becomes "2".
                // Examples: "0" gives "2", "-5" gives "2", "45" stays "45", "abc" gives "2".
                if (int.TryParse(userDataGrid[4, nRow].Value.ToString(), out passExpireMinutes))
                {
                    if (passExpireMinutes < 2)
                    {
                        passExpireMinutes = 2;
                    }
                    passExpire = passExpireMinutes.ToString();
                }

                userDataGrid[4, nRow].Value = passExpire;


                // The row's own name is blanked first so it does not count as a clash. Then "_2"
                // is appended until Main_Parent.ExistsInGrid no longer finds the name, e.g. "BOB"
                // becomes "BOB_2", or "BOB_2_2" if that is taken too.
                userDataGrid[1, nRow].Value = "";
                while (true)
                {
                    if (Main_Parent.ExistsInGrid(userDataGrid, currentUser) < 0)
                    {
                        break;
                    }
                    else
                    {
                        currentUser += "_2";
                    }
                }

                userDataGrid[1, nRow].Value = currentUser;
                userDataGrid[2, nRow].Value = currentPass;

                ArrayList[] newRecords;
                if (currentUser != "")
                {
                    newRecords = new ArrayList[1];
                    newRecords[0] = new ArrayList();
                    newRecords[0].Add(currentID);
                    newRecords[0].Add(currentUser);
                    newRecords[0].Add(currentPass);
                    newRecords[0].Add(currentGroup);
                    newRecords[0].Add(passExpire);
                    newRecords[0].Add("");

                    // The reload rebuilds every row from the table, so the grid shows exactly what
                    // was stored.
                    DataBase.AddUpdRecords("Users", newRecords);
                    initUsersList();

                }
                else deleteRow = true;
            }
            if (deleteRow)
                DelUser_Click(null, null);
        }

        /// <summary>
        /// Saves one group row. Rows 0 and 1 first get their fixed name and rights. A new row takes
        /// a free ID and starts with no rights. The name is upper-cased (not trimmed) and made
        /// unique with "_2" like user names. The record is written and both grids are reloaded so
        /// user combos list the name.
        /// </summary>
        private void saveGroupCellContent(int nRow, int nCol)
        {
            bool deleteRow = false;

            if (nRow == 0)
            {
                groupDataGrid[1, 0].Value = "_ADMIN_GROUP";
                AllPrivileges(true);
            }

            if (nRow == 1)
            {
                groupDataGrid[1, 1].Value = "_INST_GROUP";
                InstPrivilegesOn();
            }

            {
                if (groupDataGrid[1, nRow].Value == null)
                    groupDataGrid[1, nRow].Value = "";
                if (groupDataGrid[1, nRow].Value.ToString().Trim() != "")
                {
                    string currentID = "";

                    if (groupDataGrid[0, nRow].Value == null)
                        groupDataGrid[0, nRow].Value = "";

                    // With no ID the row is new, so the working strings, which may still hold
                    // another group's rights, are cleared before they are saved with it.
                    if (groupDataGrid[0, nRow].Value.ToString().Trim() == "")
                    {
                        currentID = Sent_Main.findFreeID(groupDataGrid, 0).ToString();
                        currentPrivilegesIntString = "";
                        currentPrivilegesExtString = "";
                    }
                    else
                    {
                        currentID = groupDataGrid[0, nRow].Value.ToString();
                    }

                    string currentGroup = groupDataGrid[1, nRow].Value.ToString().ToUpper();

                    string currentExtPriv = currentPrivilegesExtString;
                    string currentIntPriv = currentPrivilegesIntString;
                    PrivilegesExtListBuildCheck(currentPrivilegesExtString);
                    PrivilegesIntListBuildCheck(currentPrivilegesIntString);

                    groupDataGrid[1, nRow].Value = "";
                    while (true)
                    {
                        if (Main_Parent.ExistsInGrid(groupDataGrid, currentGroup) < 0)
                        {
                            break;
                        }
                        else
                        {
                            currentGroup += "_2";
                        }
                    }

                    groupDataGrid[1, nRow].Value = currentGroup;

                    ArrayList[] newRecords;

                    if (currentGroup != "")
                    {
                        newRecords = new ArrayList[1];
                        newRecords[0] = new ArrayList();
                        newRecords[0].Add(currentID);
                        newRecords[0].Add(currentGroup);
                        newRecords[0].Add(currentExtPriv);
                        newRecords[0].Add(currentIntPriv);

                        DataBase.AddUpdRecords("UsersGroups", newRecords);

                        initGroupList();
                        initUsersList();
                    }
                    else deleteRow = true;
                }
                else deleteRow = true;

                // A blank name leads to DelGroup_Click on the current row, so clearing the name of
                // a stored group deletes that group.
                if (deleteRow)
                    DelGroup_Click(null, null);

            }
        }

        /// <summary>
        /// Applies the fixed names for rows 0 and 1 before the row is saved.
        /// </summary>
        private void groupDataGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == 0)
            {
                groupDataGrid[1, 0].Value = "_ADMIN_GROUP";
                AllPrivileges(true);
            }

            if (e.RowIndex == 1)
            {
                groupDataGrid[1, 1].Value = "_INST_GROUP";
                InstPrivilegesOn();
            }

            SaveGroupData(e.RowIndex, e.ColumnIndex);            
        }

        /// <summary>
        /// The working strings are taken from this row's hidden columns first, so the saved record
        /// keeps this row's rights and not those of the last clicked row; Convert.ToString turns a
        /// null cell into "".
        /// </summary>
        public void SaveGroupData(int row, int column)
        {
            currentPrivilegesExtString = Convert.ToString(groupDataGrid[2, row].Value);
            currentPrivilegesIntString = Convert.ToString(groupDataGrid[3, row].Value);

            saveGroupCellContent(row, column);
            
        }

        public void AutoAddVisoUser(string UserName, string Password)
        {
            
        }

        /// <summary>
        /// Row 0 keeps its fixed name and group, and the ticks are reloaded from group row 0's
        /// strings. Row 1 keeps its fixed name and group. Then the row is saved.
        /// </summary>
        private void userDataGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == 0)
            {
                userDataGrid[1, 0].Value = "_ADMIN";
                userDataGrid[3, 0].Value = "_ADMIN_GROUP";
                currentPrivilegesExtString = groupDataGrid[2, 0].Value.ToString();
                currentPrivilegesIntString = groupDataGrid[3, 0].Value.ToString();
                
                PrivilegesExtListBuildCheck(currentPrivilegesExtString);
                PrivilegesIntListBuildCheck(currentPrivilegesIntString);

            }
            if (e.RowIndex == 1)
            {
                userDataGrid[1, 1].Value = "_INST";
                userDataGrid[3, 1].Value = "_INST_GROUP";
            }

            SaveUserData(e.RowIndex, e.ColumnIndex);
        }

        public void SaveUserData(int row, int column)
        {
            saveUserCellContent(row, column);
        }

        /// <summary>
        /// Works on the current row; row 1 can be deleted here, only row 0 is protected. A row with
        /// an ID is removed from the table and the grid is reloaded; a row without one is just
        /// blanked.
        /// </summary>
        private void DelUser_Click(object sender, System.EventArgs e)
        {
            if (userDataGrid.CurrentCell.RowIndex == 0) return; // the admin record can't be deleted

            string currentID = userDataGrid[0, userDataGrid.CurrentCell.RowIndex].Value.ToString();
            userDataGrid[0, userDataGrid.CurrentCell.RowIndex].Value = "";
            userDataGrid[1, userDataGrid.CurrentCell.RowIndex].Value = "";
            userDataGrid[2, userDataGrid.CurrentCell.RowIndex].Value = "";
            userDataGrid[3, userDataGrid.CurrentCell.RowIndex].Value = "";

            if (currentID != "")
            {
                DataBase.DelRecord("Users", currentID);
                initUsersList();
            }
        }


        /// <summary>
        /// Clears every tick, then ticks the fixed list of tokens for the _INST group. A token
        /// found in neither list is skipped without error.
        /// </summary>
        public void InstPrivilegesOn()
        {
            AllPrivileges(false);

            setPrivilegeByToken("#MN1#");
            setPrivilegeByToken("#MN211#");
            setPrivilegeByToken("#MN212#");
            setPrivilegeByToken("#MN213#");
            setPrivilegeByToken("#MN221#");
            setPrivilegeByToken("#MN222#");
            setPrivilegeByToken("#MN223#");
            setPrivilegeByToken("#MN224#");
            setPrivilegeByToken("#MN225#");
            setPrivilegeByToken("#MN31#");
            setPrivilegeByToken("#MN32#");
            setPrivilegeByToken("#MN33#");
            setPrivilegeByToken("#MN41#");
            setPrivilegeByToken("#MN42#");
            setPrivilegeByToken("#MN43#");
            setPrivilegeByToken("#MN52#");
            setPrivilegeByToken("#MN53#");
            setPrivilegeByToken("#MN54#");

        }
        
        /// <summary>
        /// Ticks each item whose ID equals the token exactly in either list and appends that ID
        /// plus ";" to the matching working string. It does not write the strings into the grid.
        /// </summary>
        public void setPrivilegeByToken(string currToken)
        {
            for (int i = 0; i < Privileges_Int_List.Items.Count; i++)
            {
                if (((Sent_Main.PrivilegeToken)Privileges_Int_List.Items[i]).ID == currToken)
                {
                    Privileges_Int_List.SetItemCheckState(i, CheckState.Checked);
                    currentPrivilegesIntString += ((Sent_Main.PrivilegeToken)Privileges_Int_List.Items[i]).ID + ";";
                }
            }

            for (int i = 0; i < Privileges_Ext_List.Items.Count; i++)
            {
                if (((Sent_Main.PrivilegeToken)Privileges_Ext_List.Items[i]).ID == currToken)
                {
                    Privileges_Ext_List.SetItemCheckState(i, CheckState.Checked);
                    currentPrivilegesExtString += ((Sent_Main.PrivilegeToken)Privileges_Ext_List.Items[i]).ID + ";";
                }
            }
        }
        
        /// <summary>
        /// Ticks (true) or unticks (false) every item in both lists, collects the ticked IDs into
        /// the working strings and writes them into hidden columns 3 and 2 of the grid's current
        /// row, so a current cell must exist.
        /// </summary>
        public void AllPrivileges(bool state)
        {
            currentPrivilegesIntString = "";
            for (int i = 0; i < Privileges_Int_List.Items.Count; i++)
            {

                if (state)
                {
                    Privileges_Int_List.SetItemCheckState(i, CheckState.Checked);
                }
                else
                {
                    Privileges_Int_List.SetItemCheckState(i, CheckState.Unchecked);
                }

                if (state) currentPrivilegesIntString += ((Sent_Main.PrivilegeToken)Privileges_Int_List.Items[i]).ID + ";";
            }

            Privileges_Int_List.SelectedIndex = -1;
            groupDataGrid[3, groupDataGrid.CurrentCell.RowIndex].Value = currentPrivilegesIntString;

           
            currentPrivilegesExtString = "";
            for (int i = 0; i < Privileges_Ext_List.Items.Count; i++)
            {
                if (state)
                {
                    Privileges_Ext_List.SetItemCheckState(i, CheckState.Checked);
                }
                else
                {
                    Privileges_Ext_List.SetItemCheckState(i, CheckState.Unchecked);
                }
                if (state) currentPrivilegesExtString += ((Sent_Main.PrivilegeToken)Privileges_Ext_List.Items[i]).ID + ";";
            }

            Privileges_Ext_List.SelectedIndex = -1;
            groupDataGrid[2, groupDataGrid.CurrentCell.RowIndex].Value = currentPrivilegesExtString;
            Main_Parent.MyConsoleWriteLine(currentPrivilegesExtString + currentPrivilegesIntString);
        }

        /// <summary>
        /// Ticks every right for the group in the current row of groupDataGrid.
        /// </summary>
        private void AllOn_Click(object sender, System.EventArgs e)
        {
            AllPrivileges(true);

        }

        /// <summary>
        /// Moving focus to a button and pumping messages lets a grid finish a pending cell edit
        /// before the current rows are saved. The logged-in user's password is then read from the
        /// grid, as stored after the save, and passed to AutoLogin before the form is hidden.
        /// </summary>
        private void Settings_Users_Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            DelUser.Focus();
            Application.DoEvents();

            SaveDataStructures();
            string LastLoggedUser = Main_Parent.LoggedUser;
            string LastLoggedPassword = GetUserPassword(LastLoggedUser);
            Main_Parent.Interface_Sent.AutoLogin(LastLoggedUser, LastLoggedPassword);
            Hide();

            Cursor = Cursors.Default;
        }
        /// <summary>
        /// Releases the designer components container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout. The user grid has six columns: ID read-only, a group combo in column
        /// 3, expiry limited to 3 characters, and a hidden read-only column 5. Group grid columns 2
        /// and 3 are hidden and hold the token strings. Neither grid lets the user add rows, so the
        /// blank row made by the init methods is the only way to enter a new one.
        /// </summary>
        private void InitializeComponent()
        {
            groupListLabel = new Label();
            Ext_Priv_Label = new Label();
            DelGroup = new Button();
            DelUser = new Button();
            userDataGrid = new DataGridView();
            Column1 = new DataGridViewTextBoxColumn();
            Column2 = new DataGridViewTextBoxColumn();
            Column3 = new DataGridViewTextBoxColumn();
            Column4 = new DataGridViewComboBoxColumn();
            Column5 = new DataGridViewTextBoxColumn();
            Column6 = new DataGridViewTextBoxColumn();
            groupDataGrid = new DataGridView();
            UsersFrame = new GroupBox();
            GroupsFrame = new GroupBox();
            AllOn = new Button();
            Int_Priv_Label = new Label();
            Privileges_Int_List = new CheckedListBox();
            Privileges_Ext_List = new CheckedListBox();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            ExtPrivileges = new DataGridViewTextBoxColumn();
            IntPrivileges = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(userDataGrid)).BeginInit();
            ((ISupportInitialize)(groupDataGrid)).BeginInit();
            UsersFrame.SuspendLayout();
            GroupsFrame.SuspendLayout();
            SuspendLayout();
            // 
            // groupListLabel
            // 
            groupListLabel.AutoSize = true;
            groupListLabel.Location = new Point(6, 21);
            groupListLabel.Name = "groupListLabel";
            groupListLabel.Size = new Size(57, 14);
            groupListLabel.TabIndex = 1;
            groupListLabel.Text = "Group List";
            // 
            // Ext_Priv_Label
            // 
            Ext_Priv_Label.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Right))));
            Ext_Priv_Label.AutoSize = true;
            Ext_Priv_Label.Location = new Point(518, 21);
            Ext_Priv_Label.Name = "Ext_Priv_Label";
            Ext_Priv_Label.RightToLeft = RightToLeft.Yes;
            Ext_Priv_Label.Size = new Size(95, 14);
            Ext_Priv_Label.TabIndex = 3;
            Ext_Priv_Label.Text = "External Privileges";
            // 
            // DelGroup
            // 
            DelGroup.Location = new Point(6, 378);
            DelGroup.Name = "DelGroup";
            DelGroup.Size = new Size(94, 20);
            DelGroup.TabIndex = 6;
            DelGroup.Text = "Delete";
            DelGroup.UseVisualStyleBackColor = true;
            DelGroup.Click += new EventHandler(DelGroup_Click);
            // 
            // DelUser
            // 
            DelUser.Font = new System.Drawing.Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            DelUser.Location = new Point(6, 171);
            DelUser.Name = "DelUser";
            DelUser.Size = new Size(94, 21);
            DelUser.TabIndex = 28;
            DelUser.Text = "Delete";
            DelUser.UseVisualStyleBackColor = true;
            DelUser.Click += new EventHandler(DelUser_Click);
            // 
            // userDataGrid
            // 
            userDataGrid.AllowUserToAddRows = false;
            userDataGrid.AllowUserToDeleteRows = false;
            userDataGrid.AllowUserToResizeRows = false;
            userDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            userDataGrid.Columns.AddRange(new DataGridViewColumn[] {
            Column1,
            Column2,
            Column3,
            Column4,
            Column5,
            Column6});
            userDataGrid.Location = new Point(8, 19);
            userDataGrid.MultiSelect = false;
            userDataGrid.Name = "userDataGrid";
            userDataGrid.RowHeadersVisible = false;
            userDataGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            userDataGrid.Size = new Size(851, 145);
            userDataGrid.TabIndex = 25;
            userDataGrid.CellEndEdit += new DataGridViewCellEventHandler(userDataGrid_CellEndEdit);
            userDataGrid.DataError += new DataGridViewDataErrorEventHandler(userDataGrid_DataError);
            // 
            // Column1
            // 
            Column1.HeaderText = "ID";
            Column1.MaxInputLength = 16;
            Column1.MinimumWidth = 25;
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            Column1.Resizable = DataGridViewTriState.False;
            Column1.Width = 25;
            // 
            // Column2
            // 
            Column2.HeaderText = "Username";
            Column2.MaxInputLength = 16;
            Column2.MinimumWidth = 120;
            Column2.Name = "Column2";
            Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
            Column2.Width = 120;
            // 
            // Column3
            // 
            Column3.HeaderText = "Password";
            Column3.MaxInputLength = 16;
            Column3.MinimumWidth = 100;
            Column3.Name = "Column3";
            Column3.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column4
            // 
            Column4.HeaderText = "Group";
            Column4.MinimumWidth = 150;
            Column4.Name = "Column4";
            Column4.Resizable = DataGridViewTriState.True;
            Column4.Width = 150;
            // 
            // Column5
            // 
            Column5.HeaderText = "Expires Time";
            Column5.MaxInputLength = 3;
            Column5.MinimumWidth = 100;
            Column5.Name = "Column5";
            Column5.Resizable = DataGridViewTriState.False;
            Column5.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column6
            // 
            Column6.HeaderText = "Reserved_2";
            Column6.MinimumWidth = 100;
            Column6.Name = "Column6";
            Column6.ReadOnly = true;
            Column6.Visible = false;
            // 
            // groupDataGrid
            // 
            groupDataGrid.AllowUserToAddRows = false;
            groupDataGrid.AllowUserToDeleteRows = false;
            groupDataGrid.AllowUserToResizeRows = false;
            groupDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            groupDataGrid.Columns.AddRange(new DataGridViewColumn[] {
            dataGridViewTextBoxColumn1,
            dataGridViewTextBoxColumn2,
            ExtPrivileges,
            IntPrivileges});
            groupDataGrid.Location = new Point(6, 38);
            groupDataGrid.MultiSelect = false;
            groupDataGrid.Name = "groupDataGrid";
            groupDataGrid.RowHeadersVisible = false;
            groupDataGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            groupDataGrid.Size = new Size(159, 334);
            groupDataGrid.TabIndex = 30;
            groupDataGrid.CellEndEdit += new DataGridViewCellEventHandler(groupDataGrid_CellEndEdit);
            groupDataGrid.CellClick += new DataGridViewCellEventHandler(groupDataGrid_CellClick);
            // 
            // UsersFrame
            // 
            UsersFrame.BackColor = Color.Transparent;
            UsersFrame.Controls.Add(userDataGrid);
            UsersFrame.Controls.Add(DelUser);
            UsersFrame.Location = new System.Drawing.Point(4, 413);
            UsersFrame.Name = "UsersFrame";
            UsersFrame.Size = new Size(866, 198);
            UsersFrame.TabIndex = 31;
            UsersFrame.TabStop = false;
            UsersFrame.Text = "Users";
            // 
            // GroupsFrame
            // 
            GroupsFrame.BackColor = Color.Transparent;
            GroupsFrame.Controls.Add(AllOn);
            GroupsFrame.Controls.Add(Int_Priv_Label);
            GroupsFrame.Controls.Add(Privileges_Int_List);
            GroupsFrame.Controls.Add(Privileges_Ext_List);
            GroupsFrame.Controls.Add(groupDataGrid);
            GroupsFrame.Controls.Add(Ext_Priv_Label);
            GroupsFrame.Controls.Add(DelGroup);
            GroupsFrame.Controls.Add(groupListLabel);
            GroupsFrame.Location = new System.Drawing.Point(4, 3);
            GroupsFrame.Name = "GroupsFrame";
            GroupsFrame.Size = new Size(866, 404);
            GroupsFrame.TabIndex = 32;
            GroupsFrame.TabStop = false;
            GroupsFrame.Text = "Groups";
            // 
            // AllOn
            // 
            AllOn.Location = new Point(106, 378);
            AllOn.Name = "AllOn";
            AllOn.Size = new Size(94, 21);
            AllOn.TabIndex = 34;
            AllOn.Text = "All On";
            AllOn.UseVisualStyleBackColor = true;
            AllOn.Click += new EventHandler(AllOn_Click);
            // 
            // Int_Priv_Label
            // 
            Int_Priv_Label.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Right))));
            Int_Priv_Label.AutoSize = true;
            Int_Priv_Label.Location = new Point(171, 21);
            Int_Priv_Label.Name = "Int_Priv_Label";
            Int_Priv_Label.RightToLeft = RightToLeft.Yes;
            Int_Priv_Label.Size = new Size(91, 14);
            Int_Priv_Label.TabIndex = 33;
            Int_Priv_Label.Text = "Internal Privileges";
            // 
            // Privileges_Int_List
            // 
            Privileges_Int_List.CheckOnClick = true;
            Privileges_Int_List.FormattingEnabled = true;
            Privileges_Int_List.Location = new Point(171, 38);
            Privileges_Int_List.MultiColumn = true;
            Privileges_Int_List.Name = "Privileges_Int_List";
            Privileges_Int_List.Size = new Size(341, 334);
            Privileges_Int_List.TabIndex = 32;
            Privileges_Int_List.ItemCheck += new ItemCheckEventHandler(Privileges_Int_ItemCheck);
            // 
            // Privileges_Ext_List
            // 
            Privileges_Ext_List.CheckOnClick = true;
            Privileges_Ext_List.FormattingEnabled = true;
            Privileges_Ext_List.Location = new Point(518, 38);
            Privileges_Ext_List.MultiColumn = true;
            Privileges_Ext_List.Name = "Privileges_Ext_List";
            Privileges_Ext_List.Size = new Size(342, 334);
            Privileges_Ext_List.TabIndex = 31;
            Privileges_Ext_List.ItemCheck += new ItemCheckEventHandler(Privileges_Ext_ItemCheck);
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.HeaderText = "ID";
            dataGridViewTextBoxColumn1.MinimumWidth = 25;
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.Resizable = DataGridViewTriState.False;
            dataGridViewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.Programmatic;
            dataGridViewTextBoxColumn1.Width = 25;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.HeaderText = "Group Name";
            dataGridViewTextBoxColumn2.MaxInputLength = 16;
            dataGridViewTextBoxColumn2.MinimumWidth = 100;
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxColumn2.Width = 120;
            // 
            // ExtPrivileges
            // 
            ExtPrivileges.HeaderText = "ExtPrivileges";
            ExtPrivileges.MinimumWidth = 100;
            ExtPrivileges.Name = "ExtPrivileges";
            ExtPrivileges.SortMode = DataGridViewColumnSortMode.NotSortable;
            ExtPrivileges.Visible = false;
            // 
            // IntPrivileges
            // 
            IntPrivileges.HeaderText = "IntPrivileges";
            IntPrivileges.MinimumWidth = 100;
            IntPrivileges.Name = "IntPrivileges";
            IntPrivileges.SortMode = DataGridViewColumnSortMode.NotSortable;
            IntPrivileges.Visible = false;
            // 
            // Settings_Users_Form
            // 
            AutoScaleDimensions = new SizeF(6F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
            ClientSize = new Size(875, 617);
            Controls.Add(GroupsFrame);
            Controls.Add(UsersFrame);
            Font = new System.Drawing.Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            Name = "Settings_Users_Form";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Settings Users/Groups";
            FormClosed += new FormClosedEventHandler(Settings_Users_Form_FormClosed);
            ((ISupportInitialize)(userDataGrid)).EndInit();
            ((ISupportInitialize)(groupDataGrid)).EndInit();
            UsersFrame.ResumeLayout(false);
            GroupsFrame.ResumeLayout(false);
            GroupsFrame.PerformLayout();
            ResumeLayout(false);

        }
    }
}

/*
 * Configures and monitors the digital input and output lines of each installed card. Per-card line
 * counts, and per-line names, working times and pulse/switch types, are loaded from and saved to
 * the Input_Output database table. They are kept in the shared Sent_Main.InstalledDIO, InstalledDI
 * and InstalledDO arrays and shown in two grids. InstalledDI and InstalledDO are flat arrays that
 * hold every card's lines in card order, so a card's lines start at the sum of the counts of the
 * cards before it. A background thread scans these arrays periodically, mirrors relay states into
 * the grids, raises relation events on input and camera changes and resets the watchdog through
 * CaptureCards.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;

namespace MainExe
{
	/// <summary>
	/// Digital input/output settings
	/// </summary>
	public class DIO_Settings_Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// Code addresses OutputsGrid's columns by index, in the order the designer adds them: 0
		/// line number, 1 name, 2 type P/S, 3 working time, 4 status.
		/// </summary>
		private System.Windows.Forms.DataGridView OutputsGrid;
		private System.Windows.Forms.DataGridViewTextBoxColumn IO_Nr;
		private System.Windows.Forms.DataGridViewTextBoxColumn DOutputs;
		private System.Windows.Forms.DataGridViewTextBoxColumn PulseSwitch;
		private System.Windows.Forms.DataGridViewTextBoxColumn workingTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn DO_Status;
		private System.Windows.Forms.ComboBox BoardCombo;
		private System.Windows.Forms.Label CardLabel;
		private System.Windows.Forms.Label InputNumberLabel;
		private System.Windows.Forms.ComboBox InputsCombo;
		private System.Windows.Forms.DataGridView InputsGrid;
		private System.Windows.Forms.Label OutputNumberLabel;
		private System.Windows.Forms.ComboBox OutputsCombo;
		/// <summary>
		/// InputsGrid columns, used by index: 0 line number, 1 name (edits limited to 16
		/// characters, the width getName reads back), 2 status.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
		//ID in the thread alive list
		private int AliveTimeID = 0;

		/// <summary>
		/// Static, so the worker and its flags are shared by every instance of the form; the thread
		/// itself sets DIDO_Handle_Thread_Alive when it starts looping and clears it when its loop
		/// ends.
		/// </summary>
		private static System.Threading.Thread DIDO_Handle_Thread;
		/// <summary>
		/// Volatile, so the worker's loop sees the stop request written from the caller's thread by
		/// DIDO_Handle_Thread_Stop.
		/// </summary>
		private static volatile bool DIDO_Handle_Thread_Exit = false;
		private static volatile bool DIDO_Handle_Thread_Alive = false;
		/// <summary>
		/// Target interval in milliseconds between scans; the timing loop in
		/// DIDO_Handle_Thread_Tick measures it.
		/// </summary>
		private static int DIDO_Handle_Thread_PERIOD = 250;

		public void DIDO_Handle_Thread_Start()
		{
			if (DIDO_Handle_Thread_Alive) return;
			DIDO_Handle_Thread = new System.Threading.Thread(new ThreadStart(DIDO_Handle_Thread_Tick));
			DIDO_Handle_Thread.Name = "DIDO_Handle_Thread";
			DIDO_Handle_Thread.Priority = System.Threading.ThreadPriority.Normal;
			DIDO_Handle_Thread.Start();
			// The returned ID is what the worker passes to updateListThread and what
			// DIDO_Handle_Thread_Stop passes to removeFromListThread.
			AliveTimeID = Sent_Main.registerToListThread();
		}
		public void DIDO_Handle_Thread_Stop()
		{
			// Does nothing when no worker was created or the worker has already reported that it
			// ended.
			if ((DIDO_Handle_Thread != null) && (DIDO_Handle_Thread_Alive == true))
			{
				// Asks the loop to end, then polls every 100 ms for up to about 2 s; the worker
				// checks the flag after each of its 100 ms sleeps.
				DIDO_Handle_Thread_Exit = true;
				Sent_Main.removeFromListThread(AliveTimeID);
				int k = 0;
				while ((DIDO_Handle_Thread_Alive == true) &&
						(k <= 20))
				{
					if (!DIDO_Handle_Thread.IsAlive)
						DIDO_Handle_Thread_Alive = false;
					k++;
					System.Threading.Thread.Sleep(100);
					// After 20 polls the thread is aborted and marked dead, so a later Start can
					// create a new one.
					if (k >= 20)
					{
						DIDO_Handle_Thread.Abort();
						DIDO_Handle_Thread_Alive = false;
					}
				}
			}
		}
		public void DIDO_Handle_Thread_Tick()
		{
			DIDO_Handle_Thread_Exit = false;
			DIDO_Handle_Thread_Alive = true;
			// oldTime and lastTime are Environment.TickCount readings in milliseconds, so their
			// difference is the time elapsed since the previous scan.
			int oldTime = Environment.TickCount;
			int lastTime = Environment.TickCount;
			while (DIDO_Handle_Thread_Exit == false)
			{
				oldTime = Environment.TickCount;
				// oldTime is read before each 100 ms sleep, so the elapsed values seen are about
				// 0, 100, 200 and 300 ms, and the wait ends after about four sleeps (roughly 400
				// ms). A stop request ends the wait at the next check.
				while ((oldTime - lastTime < DIDO_Handle_Thread_PERIOD) &&
						(DIDO_Handle_Thread_Exit == false))
				{
					oldTime = Environment.TickCount;
					// Refreshes this thread's entry in the alive list every 100 ms, including
					// while it is only waiting.
					Sent_Main.updateListThread(AliveTimeID);
					System.Threading.Thread.Sleep(100);
				}
				// Taken after the wait, so the next interval is measured from the start of this
				// scan.
				lastTime = Environment.TickCount;
				if (DIDO_Handle_Thread_Exit == false)
				{
					// While the form is shown the scan sets its grids on the form's thread, which
					// also changes the card and counts. Else it shares the lock with the count
					// combos, so the arrays are never replaced during a scan.
					if (IsHandleCreated)
						try { Invoke(new MethodInvoker(DIDO_Handle)); } catch (InvalidOperationException) { }
					else
					lock (DIDO_Handle_Lock)
					{
						DIDO_Handle();
					}
				}				
			}
			// Reached only after a stop request; this lets DIDO_Handle_Thread_Stop end its polling
			// without aborting the thread.
			DIDO_Handle_Thread_Alive = false;
		}
		/// <summary>
		/// TickCount of the last successful watchdog reset; it starts at 0 until the first reset.
		/// </summary>
		private int LastUpdateWatchDogTime;
		/// <summary>
		/// Counts scans between watchdog checks. Because it starts at 10, the first check happens
		/// on the second scan (11, then 12 &gt; 11).
		/// </summary>
		private int WatchTime = 10;
		/// <summary>
		/// Guards the flat arrays against a scan running off the form's thread while the count
		/// combo handlers replace them.
		/// </summary>
		private object DIDO_Handle_Lock = new object();
		//
		private bool isStartedForm = false;
		/// <summary>
		/// False while a card switch is setting the count combos, so their handlers and cell saves
		/// do nothing during the switch.
		/// </summary>
		private bool isCardSelected = false;
		//
		public DIO_Settings_Form()
		{
			//
			InitializeComponent();
			//
			setFormLanguage();
			// Loads counts and names and selects card 0, which fills the grids; it runs after
			// setFormLanguage, so the column headers are already set.
			InitData();
			Main_Parent.setFormStyle(this);
		}

        public void setFormLanguage()
        {
            if (Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage))
                RightToLeft = RightToLeft.Yes;
            else
                RightToLeft = RightToLeft.No;
            // The strings come back as a list that is indexed by the StringIndices values.
            ArrayList tmpStrings = Language.loadFormStrings(Name, Main_Parent.Main_Language.CurrentLanguage);
            Text = tmpStrings[(int)StringIndices.DIO_Settings_Form].ToString();
            CardLabel.Text = tmpStrings[(int)StringIndices.Card_Number].ToString();
            InputNumberLabel.Text = tmpStrings[(int)StringIndices.Inputs_Number].ToString();
            OutputNumberLabel.Text = tmpStrings[(int)StringIndices.Outputs_Number].ToString();
            //
            InputsGrid.Columns[0].HeaderText = tmpStrings[(int)StringIndices.Input_ID].ToString();
            InputsGrid.Columns[1].HeaderText = tmpStrings[(int)StringIndices.Inputs].ToString();
            InputsGrid.Columns[2].HeaderText = tmpStrings[(int)StringIndices.Inputs_Status].ToString();
            //
            OutputsGrid.Columns[0].HeaderText = tmpStrings[(int)StringIndices.Output_ID].ToString();
            OutputsGrid.Columns[1].HeaderText = tmpStrings[(int)StringIndices.Outputs].ToString();
            OutputsGrid.Columns[2].HeaderText = tmpStrings[(int)StringIndices.PulseSwitch].ToString();
            OutputsGrid.Columns[3].HeaderText = tmpStrings[(int)StringIndices.TimeLabel].ToString();
            OutputsGrid.Columns[4].HeaderText = tmpStrings[(int)StringIndices.Outputs_Status].ToString();
        }
		

		//Init the global variables and data structures
		public void InitData()
		{
			// isStartedForm stays false while loading, so the count combo handlers fired by the
			// selections made during loading return without rebuilding or saving.
			LoadDataStructures();
			isStartedForm = true;
		}
		//Load DI/DO configuration for all cards			
		private void LoadDataStructures()
		{
			//
			string tmpStr = "0";
			//=======================================================
			Sent_Main.realInput = 0;
			Sent_Main.realOutput = 0;
			// The board combo holds card indices 0 to NumCards-1, so its SelectedIndex equals the
			// card number.
			BoardCombo.Items.Clear();
			//
			for (int k = 0; k < Sent_Main.NumCards; k++)
			{
				//Update input-output number for cards
				BoardCombo.Items.Add(k);
				try
				{
					// The card record is two four-digit counts separated by one character; for
					// example, "0012_0008" gives 12 inputs and 8 outputs.
					tmpStr = DataBase.getParameter("Input_Output", "Card_" + k + "_MaxInput_MaxOuput");
				}
				catch
				{
					// A failed read is taken to mean that the table is missing: the table is
					// created with text name and value columns, and the card gets zero lines.
					DataBase.CreateTable("Input_Output",
												new string[] { "[name]", "[value]" },
												new string[] { "text", "text" },
												false);
					tmpStr = "";
				}
				//
				if (tmpStr != "")
				{
					// Stored counts are clamped to the card's maximum; for example, a stored 20 on
					// a card with maxDI 16 becomes 16.
					Sent_Main.InstalledDIO[k].realDI = getNInputs(tmpStr);
					Sent_Main.InstalledDIO[k].realDO = getNOutputs(tmpStr);
					//
					if (Sent_Main.InstalledDIO[k].realDI > Sent_Main.InstalledDIO[k].maxDI)
						Sent_Main.InstalledDIO[k].realDI = Sent_Main.InstalledDIO[k].maxDI;
					//
					if (Sent_Main.InstalledDIO[k].realDO > Sent_Main.InstalledDIO[k].maxDO)
						Sent_Main.InstalledDIO[k].realDO = Sent_Main.InstalledDIO[k].maxDO;
				}
				else
				{
					Sent_Main.InstalledDIO[k].realDI = 0;
					Sent_Main.InstalledDIO[k].realDO = 0;
				}
				// update total read inputs-outputs number
				Sent_Main.realInput += Sent_Main.InstalledDIO[k].realDI;
				Sent_Main.realOutput += Sent_Main.InstalledDIO[k].realDO;
			}
			// Allocates the flat arrays for these counts. Names are then read, and selecting card
			// 0 fires BoardCombo_SelectedIndexChanged, which fills the grids.
			rebuildIOArrays();
			// Names
			getDIONames();
			//
			if (Sent_Main.NumCards > 0)
				BoardCombo.SelectedIndex = 0;
			//			
		}
		//Rebuild the DI/DO combos based on the Maximum input number
		private void rebuildIOCardCombo()
		{
			// The count combos hold 0 through the card's maximum, so an item's index equals the
			// count it stands for and realDI or realDO can be used directly as SelectedIndex. With
			// a maximum of 0, the combo holds only 0 and no selection is made here.
			if (BoardCombo.SelectedIndex >= 0)
			{
				InputsCombo.Items.Clear();
				OutputsCombo.Items.Clear();
				for (int i = 0;i <= Sent_Main.InstalledDIO[BoardCombo.SelectedIndex].maxDI; i++)
					InputsCombo.Items.Add(i);
				for (int i = 0; i <= Sent_Main.InstalledDIO[BoardCombo.SelectedIndex].maxDO; i++)
					OutputsCombo.Items.Add(i);
					//
				if (Sent_Main.InstalledDIO[BoardCombo.SelectedIndex].maxDI > 0)
					InputsCombo.SelectedIndex = Sent_Main.InstalledDIO[BoardCombo.SelectedIndex].realDI;
				if (Sent_Main.InstalledDIO[BoardCombo.SelectedIndex].maxDO > 0)
					OutputsCombo.SelectedIndex = Sent_Main.InstalledDIO[BoardCombo.SelectedIndex].realDO;
			}
		}

		/// <summary>
		/// Walks the cards in order with running flat indices, the same order rebuildIOArrays uses,
		/// so each slot gets the record for card k, line i. A missing record gives a default name
		/// from the module's board and the 1-based line number. A stored record shorter than 16
		/// characters gives an empty name.
		/// </summary>
		private void getDIONames()
		{
			string tmpStr = "";
			int iInput = 0;
			int iOutput = 0;

			for (int k = 0; k < Sent_Main.NumCards; k++)
			{
				for (int i = 0; i < Sent_Main.InstalledDIO[k].realDI; i++)
				{
					tmpStr = DataBase.getParameter("Input_Output", "Card_" + k + "_Input_" + i + "_Pars");
					if (tmpStr != "")
					{
						//read name save it
						Sent_Main.InstalledDI[iInput].Name = getName(tmpStr).Trim();
					}
					else
					{
						//default name
						Sent_Main.InstalledDI[iInput].Name = "DI_" + Sent_Main.InstalledDI[iInput].myBoard + "_" + (i + 1);
					}
					iInput++;
				}
				for (int i = 0; i < Sent_Main.InstalledDIO[k].realDO; i++)
				{
					tmpStr = DataBase.getParameter("Input_Output", "Card_" + k + "_Output_" + i + "_Pars");
					if (tmpStr != "")
					{
						//read name save it
						Sent_Main.InstalledDO[iOutput].Name = getName(tmpStr).Trim();
						//read working time
						Sent_Main.InstalledDO[iOutput].WorkingTime = getWorkingTimeOutput(tmpStr);
						// The type is not read from the record; it is derived from the time: a
						// working time above 0 makes a pulse "P", otherwise a switch "S".
						if (Sent_Main.InstalledDO[iOutput].WorkingTime > 0)
							Sent_Main.InstalledDO[iOutput].Type = "P";
						else
							Sent_Main.InstalledDO[iOutput].Type = "S";
					}
					else
					{
						//default name
						Sent_Main.InstalledDO[iOutput].Name = "DO_" + Sent_Main.InstalledDO[iOutput].myBoard + "_" + (i + 1);
						//default working time
						Sent_Main.InstalledDO[iOutput].WorkingTime = 0;
						//default Type Output
						Sent_Main.InstalledDO[iOutput].Type = "S";
					}
					iOutput++;
				}
			}
		}
		//Initializations for all the DIO boards
		private void initListInputOutput()
		{
			// Setting the row count to zero first drops all old rows. The grids then list every
			// card's lines, not only the selected card's, and each row index equals the flat array
			// index.
			InputsGrid.RowCount = 0;
			OutputsGrid.RowCount = 0;
			InputsGrid.RowCount = Sent_Main.realInput;
			OutputsGrid.RowCount = Sent_Main.realOutput;
			int iInput = 0;
			int iOutput = 0;
			for (int k = 0; k < Sent_Main.NumCards; k++)
			{
				for (int i = 0; i < Sent_Main.InstalledDIO[k].realDI; i++)
				{
					InputsGrid[0, iInput].Value = iInput;
					InputsGrid[1, iInput].Value = Sent_Main.InstalledDI[iInput].Name;
					InputsGrid[2, iInput].Value = "OFF";						
					//
					Sent_Main.InstalledDI[iInput].exEventState = 0;	
					iInput++;
				}
				//#,2nd name,3rd column(P: pulse - S: switch),4th working time,5th Outputs Value
				for (int i = 0; i < Sent_Main.InstalledDIO[k].realDO; i++)
				{
					OutputsGrid[0, iOutput].Value = iOutput;					
					OutputsGrid[1, iOutput].Value = Sent_Main.InstalledDO[iOutput].Name;
					OutputsGrid[2, iOutput].Value = Sent_Main.InstalledDO[iOutput].Type;
					OutputsGrid[3, iOutput].Value = Sent_Main.InstalledDO[iOutput].WorkingTime;
					OutputsGrid[4, iOutput].Value = "OFF";
					//
					Sent_Main.InstalledDO[iOutput].exEventState = 0;
					iOutput++;
				}
			}			
		}
		//
		public int getNInputs(string inString)
		{
			// Needs at least 4 characters. The leading "0" lets an all-blank field parse as 0,
			// because int.Parse accepts trailing white space.
			if (inString.Length < 4)
				return 0;
			else
				return int.Parse("0" + inString.Substring(0, 4));
		}
		public int getNOutputs(string inString)
		{
			// Reads characters 5-8, skipping the separator that follows the input count.
			if (inString.Length < 9)
				return 0;
			else
				return int.Parse("0" + inString.Substring(5, 4));
		}
		/// <summary>
		/// Returns the character at offset 20, which follows the name (0-15) and the time (16-19);
		/// records shorter than that give "S".
		/// </summary>
		public string getTypeOutput(string inString)
		{
			if (inString.Length < 21)
				return "S";
			else
				return inString.Substring(20, 1);
		}
		/// <summary>
		/// Characters 16-19 hold the working time; for example, a field of "0030" gives 30, and a
		/// record shorter than 20 characters gives 0.
		/// </summary>
		public int getWorkingTimeOutput(string inString)
		{
			if (inString.Length < 20)
				return 0;
			else
				return int.Parse("0" + inString.Substring(16, 4));
		}
		/// <summary>
		/// The name is the first 16 characters, padding included; callers trim it.
		/// </summary>
		public string getName(string inString)
		{
			if (inString.Length < 16)
				return "";
			else
				return inString.Substring(0, 16);
		}
		//====================DIO BOARD NUMBER SELECTION==============================
		private void BoardCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Cleared while switching cards, so setting the count combos below triggers no rebuild
			// or save.
			isCardSelected = false;
			if (BoardCombo.SelectedIndex >= 0)
			{
				rebuildIOCardCombo();
				getDIONames();
				initListInputOutput();
				//
				InputsCombo.SelectedIndex = Sent_Main.InstalledDIO[BoardCombo.SelectedIndex].realDI;
				OutputsCombo.SelectedIndex = Sent_Main.InstalledDIO[BoardCombo.SelectedIndex].realDO;

			}
			isCardSelected = true;
		}
		//
		private void rebuildIOArrays()
		{
			// Recomputes the totals, then replaces both flat arrays with new modules card by card,
			// so each card's inputs and outputs occupy consecutive slots. The new modules get
			// names and times only when the caller follows with getDIONames.
			int k = 0;
			int i = 0;
			Sent_Main.realInput = 0;
			Sent_Main.realOutput = 0;
			// update total read inputs-outputs number
			for (int j = 0; j < Sent_Main.NumCards; j++)
			{
				Sent_Main.realInput += Sent_Main.InstalledDIO[j].realDI;
				Sent_Main.realOutput += Sent_Main.InstalledDIO[j].realDO;
			}
			Sent_Main.InstalledDI = new DI_Module[Sent_Main.realInput];
			Sent_Main.InstalledDO = new DO_Module[Sent_Main.realOutput];
			//
			//===============Initialize Configuration===============
			for (int j = 0; j < Sent_Main.NumCards; j++)
			{
				for (int ki = 0; ki < Sent_Main.InstalledDIO[j].realDI; ki++)
				{
					Sent_Main.InstalledDI[k] = new DI_Module(j, ki);
					k += 1;
				}
				for (int ki = 0; ki < Sent_Main.InstalledDIO[j].realDO; ki++)
				{
					// Output modules also receive their flat index i.
					Sent_Main.InstalledDO[i] = new DO_Module(j, ki, i);
					i += 1;					
				}
			}
		}
		//====================DI CARD NUMBER SELECTION==============================
		private void InputsCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Ignored while loading or while a card switch is setting the combos.
			if ((isStartedForm == false) ||
				(isCardSelected == false))
				return;
			lock (DIDO_Handle_Lock)
			{
				if (BoardCombo.SelectedIndex >= 0)
				{
					if (InputsCombo.SelectedIndex >= 0)
					{
						// The selected index is the new count; for example, index 4 gives the card
						// 4 inputs. Lines that have saved records from an earlier, larger count
						// get their old names back, and the others get defaults.
						Sent_Main.InstalledDIO[BoardCombo.SelectedIndex].realDI = InputsCombo.SelectedIndex;
						rebuildIOArrays();
						getDIONames();
						initListInputOutput();
						//
						if (BoardCombo.SelectedIndex > -1)
							SaveDICard(BoardCombo.SelectedIndex);
					}
				}
			}//lock
		}
		//====================DO CARD NUMBER SELECTION==============================
		private void OutputsCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ((isStartedForm == false) ||
				(isCardSelected  == false))
				return;
			lock (DIDO_Handle_Lock)
			{
				if (BoardCombo.SelectedIndex >= 0)
				{
					if (OutputsCombo.SelectedIndex >= 0)
					{
						// Same flow as the input combo; SaveDOCard then writes this card's output
						// records.
						Sent_Main.InstalledDIO[BoardCombo.SelectedIndex].realDO = OutputsCombo.SelectedIndex;
						rebuildIOArrays();
						getDIONames();
						initListInputOutput();
						//
						if (BoardCombo.SelectedIndex > -1)
							SaveDOCard(BoardCombo.SelectedIndex);
					}
				}
			}//lock
		}

		//[DI]requires SAVE DATA - System changed
		private void SaveDICard(int iCard)
		{
			// Writes inside one BeginTrans/EndTrans pair. It writes the card's count record,
			// rebuilt from both counts so the output count is kept, then one name record for each
			// input of this card, read from the flat array starting at getBaseDI(iCard).
			DataBase.BeginTrans();
			//
			int nInput = Sent_Main.InstalledDIO[iCard].realDI;
			int nOutput = Sent_Main.InstalledDIO[iCard].realDO;
			// Save Card Values
			DataBase.setParameter("Input_Output",
									"Card_" + iCard + "_MaxInput_MaxOuput",
									Sent_Main.MyFormatString("0000", nInput.ToString()) + "_" +
									Sent_Main.MyFormatString("0000", nOutput.ToString()));
			// Save Inputs values
			int k = getBaseDI(iCard);
			for (int i = 0; i < nInput; i++)
			{
				// The name is formatted against a 16-character template, the width that getName
				// reads back.
				string tmpStr = Sent_Main.MyFormatString("                ", Sent_Main.InstalledDI[k].Name);
				DataBase.setParameter("Input_Output",
										"Card_" + iCard + "_Input_" + i + "_Pars",
										tmpStr);
				k++;
			}
			DataBase.EndTrans();
		}
		//[DO]requires SAVE DATA - System changed
		private void SaveDOCard(int iCard)
		{
			DataBase.BeginTrans();
			//
			int nInput = Sent_Main.InstalledDIO[iCard].realDI;
			int nOutput = Sent_Main.InstalledDIO[iCard].realDO;
			// Save Card Values
			DataBase.setParameter("Input_Output",
									"Card_" + iCard + "_MaxInput_MaxOuput",
									Sent_Main.MyFormatString("0000", nInput.ToString()) + "_" +
									Sent_Main.MyFormatString("0000", nOutput.ToString()));
			// Save Outputs values
			int k = getBaseDO(iCard);
			for (int i = 0; i < nOutput; i++)
			{
				// The record is the name, then a four-digit working time, then the type, built
				// from templates whose widths place them at the offsets that getName (0),
				// getWorkingTimeOutput (16) and getTypeOutput (20) read.
				string tmpStr = Sent_Main.MyFormatString("                ", Sent_Main.InstalledDO[k].Name);
				tmpStr += Sent_Main.MyFormatString("0000", Sent_Main.InstalledDO[k].WorkingTime.ToString());
				tmpStr += Sent_Main.MyFormatString(" ", Sent_Main.InstalledDO[k].Type);
				DataBase.setParameter("Input_Output",
										"Card_" + iCard + "_Output_" + i + "_Pars",
										tmpStr);
				k++;
			}
			DataBase.EndTrans();
		}
		//
		private int getBaseDO(int cCard)
		{
			// Gives the flat index of the card's first output, which is the sum of realDO over the
			// earlier cards; for example, counts of 8 and 4 give card 2 a base of 12.
			int k = 0;
			for (int i = 0; i < cCard; i++)
				k += Sent_Main.InstalledDIO[i].realDO;
			return k;
		}
		private int getBaseDI(int cCard)
		{
			// Same as getBaseDO, using input counts.
			int k = 0;
			for (int i = 0; i < cCard; i++)
				k += Sent_Main.InstalledDIO[i].realDI;
			return k;
		}
		//[DIO]requires SAVE DATA - System changed
		private void SaveDataStructures()
		{
			for (int k = 0; k < Sent_Main.NumCards; k++)
			{
			}
		}

		//================= DIO HANDLE CONTROL==========================
		private void saveInputCell(int iCol, int iRow)
		{
			if ((isStartedForm == false) ||
				(isCardSelected  == false))
				return;
			//board to save
			int cCard = Sent_Main.InstalledDI[iRow].myBoard;
			int iLine = iRow - getBaseDI(cCard);
			// A null or blank name is replaced with the default DI_board_line before saving, so
			// the stored record always has a name.
			if (InputsGrid[1, iRow].Value == null)
				InputsGrid[1, iRow].Value = "DI_" + cCard + "_" + (iLine + 1);
			if (InputsGrid[1, iRow].Value.ToString().Trim() == "")
				InputsGrid[1, iRow].Value = "DI_" + cCard + "_" + (iLine + 1);
			//
			string strName = InputsGrid[1, iRow].Value.ToString();
			Sent_Main.InstalledDI[iRow].Name = strName;
			string tmpStr = Sent_Main.MyFormatString("                ", Sent_Main.InstalledDI[iRow].Name);
			//
			DataBase.setParameter("Input_Output",
									"Card_" + cCard + "_Input_" + iLine + "_Pars",
									tmpStr);
			Sent_Main.S_Relations.initInput();
		}
		//
		private void saveOutputCell(int iCol, int iRow)
		{
			if ((isStartedForm == false) ||
				(isCardSelected  == false))
				return;
			//board to save
			int cCard = Sent_Main.InstalledDO[iRow].myBoard;
			int iLine = iRow - getBaseDO(cCard);
			// Clamped so the record key never uses a negative line number.
			if (iLine < 0)
				iLine = 0;
			//
			if (OutputsGrid[1, iRow].Value == null)
				OutputsGrid[1, iRow].Value = "DO_" + cCard + "_" + (iLine + 1);
			if (OutputsGrid[1, iRow].Value.ToString().Trim() == "")
				OutputsGrid[1, iRow].Value = "DO_" + cCard + "_" + (iLine + 1);
			//
			if (OutputsGrid[3, iRow].Value == null)
				OutputsGrid[3, iRow].Value = "0";
			if (OutputsGrid[3, iRow].Value.ToString().Trim() == "")
				OutputsGrid[3, iRow].Value = "0";

			string strName = OutputsGrid[1, iRow].Value.ToString();
			int iWorkingTime = Sent_Main.ToInt(OutputsGrid[3, iRow].Value.ToString());
			// The working time is kept within 0 to 999 so it fits the four-digit field; for
			// example, 1500 is stored as 999 and -3 as 0.
			if (iWorkingTime < 0)
				iWorkingTime = 0;
			if (iWorkingTime > 999)
				iWorkingTime = 999;
			OutputsGrid[3, iRow].Value = iWorkingTime;
			OutputsGrid[1, iRow].Value = strName;
			Sent_Main.InstalledDO[iRow].Name = strName;
			Sent_Main.InstalledDO[iRow].WorkingTime = iWorkingTime;
			string strType = "";
			// The P/S column is read-only, so the type changes only here, through the working
			// time: above 0 gives P, otherwise S.
			if (Sent_Main.InstalledDO[iRow].WorkingTime > 0)
			{
				strType = "P";
			}
			else
			{
				strType = "S";
			}
			OutputsGrid[2, iRow].Value = strType;
			Sent_Main.InstalledDO[iRow].Type = strType;
			//
			string tmpStr = Sent_Main.MyFormatString("                ", Sent_Main.InstalledDO[iRow].Name);
			tmpStr += Sent_Main.MyFormatString("0000", Sent_Main.InstalledDO[iRow].WorkingTime.ToString());
			tmpStr += Sent_Main.MyFormatString(" ", Sent_Main.InstalledDO[iRow].Type);
			DataBase.setParameter("Input_Output",
									"Card_" + cCard + "_Output_" + iLine + "_Pars",
									tmpStr);
			//
			Sent_Main.S_Relations.initOutput();
		}
		// Handle Changes made to each input/output
		private void InputsGrid_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			saveInputCell(e.ColumnIndex, e.RowIndex);
		}
		private void OutputsGrid_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			saveOutputCell(e.ColumnIndex, e.RowIndex);
		}
		//
		private void OutputsGrid_CellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			// Clicks on a column header have row index -1 and are ignored.
			if (e.RowIndex < 0)
				return;
			// Clicking P/S does not toggle the type; the type is recomputed from the working time
			// and the row is saved again.
			if (e.ColumnIndex == 2)
			{
				if (Sent_Main.InstalledDO[e.RowIndex].WorkingTime > 0)
				{
					Sent_Main.InstalledDO[e.RowIndex].Type = "P";
				}
				else
				{
					Sent_Main.InstalledDO[e.RowIndex].Type = "S";
				}
				saveOutputCell(e.ColumnIndex, e.RowIndex);
			}
			//
			if (e.ColumnIndex == 4)
			{
				// Clicking Status sets the relay opposite to the status text shown. The text
				// itself is refreshed only by the next scan, from GetRelayState.
				if (OutputsGrid[4, e.RowIndex].Value.ToString() == "OFF")
				{
					Sent_Main.InstalledDO[e.RowIndex].SetRelayState(true);
				}
				else
				{
					Sent_Main.InstalledDO[e.RowIndex].SetRelayState(false);
				}
				saveOutputCell(e.ColumnIndex, e.RowIndex);
			}
		}

		/// <summary>
		/// Holds the status cell currently being coloured by DIDO_Handle.
		/// </summary>
		private DataGridViewCell DI_Cell;
		//=================================================
		private void DIDO_Handle()
		{
			// Runs one scan. Grid rows are indexed like the flat arrays, so the scan depends on
			// initListInputOutput having sized the grids to the current arrays.
			if (Main_Parent.SystemStopping)
				return;
			Console.WriteLine("InputsGrid.RowCount" + InputsGrid.RowCount);
			Console.WriteLine("Sent_Main.InstalledDI" + Sent_Main.InstalledDI.Length);
			//=DI===Handle Input Lines for all the board
			int kMax = Sent_Main.InstalledDI.Length;			
			for (int k = 0; k < kMax; k++)
			{
				int k1 = Sent_Main.InstalledDI[k].GetRelayState();
				// Only a change from the last seen state stores the new state and sends a DInput
				// relation event, with the flat index and whether the line is on; the status cell
				// is repainted on every scan.
				if (k1 != Sent_Main.InstalledDI[k].exEventState)
				{
					Sent_Main.InstalledDI[k].exEventState = k1;
					//SEND RELATIONS
					Sent_Main.S_Relations.SetEventState(Relations_Form.EventsIndices.DInput,
														k, 0, k1 == 1);
				}
				// The status cell reads ON on red, or OFF on white.
				DI_Cell = InputsGrid.Rows[k].Cells[2];
				//Label Column 3 red
				if (k1 == 1)
				{
					InputsGrid[2, k].Value = "ON";
					DI_Cell.Style.BackColor = System.Drawing.Color.Red;
				}
				else
				{
					InputsGrid[2, k].Value = "OFF";
					DI_Cell.Style.BackColor = System.Drawing.Color.White;
				}
			}

			//=DO===Output Lines
			kMax = Sent_Main.InstalledDO.Length;			
			// The output status column mirrors each relay's state; no events are sent for outputs.
			for (int k = 0; k < kMax; k++)
			{
				int k1 = Sent_Main.InstalledDO[k].GetRelayState();
				if (k1 == 1)
					OutputsGrid[4, k].Value = "ON";
				else
					OutputsGrid[4, k].Value = "OFF";
			}
			//
			//Monitor if cameras are still there
			for (int k = 0; k < Main_Parent.MaxCamerasFun; k++)
				if (CaptureCards.isCameraConnected(k) == 1)
				{
					//If it was disconnected, set event
					if (Main_Parent.Cameras[k].isCameraConnected == 0)
					{
						//SEND RELATIONS
						Sent_Main.S_Relations.SetEventState(Relations_Form.EventsIndices.Cam_Disconnected,
															k, 0, false);
						// Only transitions send events: going from disconnected to connected sends
						// Cam_Disconnected with false, and the reverse (below) sends it with true.
						// The stored flag keeps later scans quiet until the next change.
						Main_Parent.Cameras[k].isCameraConnected = 1;
					}
				}
				else
				{
					//If it was connected, set event
					if (Main_Parent.Cameras[k].isCameraConnected == 1)
					{
						//SEND RELATIONS
						Sent_Main.S_Relations.SetEventState(Relations_Form.EventsIndices.Cam_Disconnected,
															k, 0, true);
						Main_Parent.Cameras[k].isCameraConnected = 0;
					}

				}
			
			// After a successful check, WatchTime resets and the next check comes 12 scans later.
			// While the check fails, WatchTime is not reset, so the check is retried on every
			// scan. Once more than WATCH_DOG_TIME_SECS - 5 seconds have passed since the last
			// reset, a request is logged on each of those scans.
			if (Sent_Main.autoResetCheck == true)
			{
				WatchTime += 1;
				if (WatchTime > 11)
				{
					//monitor thread times here
					if (CheckAllThreadTimes() == true)
					{
						LastUpdateWatchDogTime = System.Environment.TickCount;
						WatchTime = 0;
						//Reset watchdog
						CaptureCards.UpdateWatchdog();
					}
					else
					{
						//log on some value
						int tmpNow = System.Environment.TickCount;
						// For example, with WATCH_DOG_TIME_SECS at 30, logging starts 25000 ms
						// after the last reset.
						if ((tmpNow - LastUpdateWatchDogTime) >
							((Main_Parent.WATCH_DOG_TIME_SECS - 5) * 1000))//5 secs to reset
						{
							Sent_Main.S_LogViewer.AddToLog("Watchdog Reset Request");
						}
					}
				}
			}
		}
		//
		private bool CheckAllThreadTimes()
		{
			// During the first BlackOutTime milliseconds after StartAppTime, the check always
			// passes. After that, any slot with threadID above 0 whose threadTime is more than
			// 25000 ms old fails it. The int subtraction of tick counts stays correct when
			// TickCount wraps around.
			int tmpNow = System.Environment.TickCount;
			if ((tmpNow - Main_Parent.StartAppTime) >
						Main_Parent.BlackOutTime)
			{			
				for (int i = 0; i < Sent_Main.threadID.Length; i++)
					if (Sent_Main.threadID[i] > 0)
						if ((tmpNow - Sent_Main.threadTime[i]) > 25000)
							return false;
			}
			return true;
		}
		private void DIO_Settings_Form_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Moves focus to the board combo and processes pending messages before the relation
			// inputs and the external privilege list are rebuilt.
			this.Cursor = Cursors.WaitCursor;
			BoardCombo.Focus(); 
			Application.DoEvents();
			//
			Sent_Main.S_Relations.initInput();
			if (Sent_Main.S_Settings_Users != null)
				Sent_Main.S_Settings_Users.initExtPrivilegeList();
			//
			this.Cursor = Cursors.Default;
			this.Hide();						
		}

		/// <summary>
		/// Positions in the list that Language.loadFormStrings returns for this form;
		/// setFormLanguage reads positions 0-8 and 11-13.
		/// </summary>
		private enum StringIndices
		{
			DIO_Settings_Form	= 0,
			Card_Number		    = 1,
			Inputs_Number		= 2,
			Outputs_Number		= 3,
			Input_ID			= 4,
			Inputs				= 5,
			Inputs_Status		= 6,
			Output_ID			= 7,
			Outputs				= 8,
			Pulse				= 9,
			Switch				= 10,
			PulseSwitch			= 11,
			TimeLabel			= 12,
			Outputs_Status		= 13,
			InputTitle			= 14,
			InputUpdate			= 15,
			OutputTitle			= 16,
			OutputUpdate		= 17,
			WorkTime			= 18
		}

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes the designer's component container when called with disposing true, then lets
        /// the base form release its own resources.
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
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.OutputsGrid = new System.Windows.Forms.DataGridView();
            this.IO_Nr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DOutputs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PulseSwitch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.workingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DO_Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BoardCombo = new System.Windows.Forms.ComboBox();
            this.CardLabel = new System.Windows.Forms.Label();
            this.InputNumberLabel = new System.Windows.Forms.Label();
            this.InputsCombo = new System.Windows.Forms.ComboBox();
            this.InputsGrid = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OutputNumberLabel = new System.Windows.Forms.Label();
            this.OutputsCombo = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.OutputsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InputsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // OutputsGrid
            // 
            this.OutputsGrid.AllowUserToAddRows = false;
            this.OutputsGrid.AllowUserToDeleteRows = false;
            this.OutputsGrid.AllowUserToResizeColumns = false;
            this.OutputsGrid.AllowUserToResizeRows = false;
            this.OutputsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.OutputsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IO_Nr,
            this.DOutputs,
            this.PulseSwitch,
            this.workingTime,
            this.DO_Status});
            this.OutputsGrid.EnableHeadersVisualStyles = false;
            this.OutputsGrid.Location = new System.Drawing.Point(324, 35);
            this.OutputsGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.OutputsGrid.MultiSelect = false;
            this.OutputsGrid.Name = "OutputsGrid";
            this.OutputsGrid.RowHeadersVisible = false;
            this.OutputsGrid.RowHeadersWidth = 35;
            this.OutputsGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.OutputsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.OutputsGrid.Size = new System.Drawing.Size(311, 441);
            this.OutputsGrid.TabIndex = 0;
            this.OutputsGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OutputsGrid_CellEndEdit);
            this.OutputsGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OutputsGrid_CellClick);
            // 
            // IO_Nr
            // 
            this.IO_Nr.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.IO_Nr.HeaderText = "#";
            this.IO_Nr.MaxInputLength = 32000;
            this.IO_Nr.MinimumWidth = 25;
            this.IO_Nr.Name = "IO_Nr";
            this.IO_Nr.ReadOnly = true;
            this.IO_Nr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.IO_Nr.Width = 25;
            // 
            // DOutputs
            // 
            this.DOutputs.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DOutputs.HeaderText = "Output";
            this.DOutputs.MaxInputLength = 16;
            this.DOutputs.Name = "DOutputs";
            this.DOutputs.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.DOutputs.Width = 45;
            // 
            // PulseSwitch
            // 
            this.PulseSwitch.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.PulseSwitch.HeaderText = "P/S";
            this.PulseSwitch.MinimumWidth = 35;
            this.PulseSwitch.Name = "PulseSwitch";
            this.PulseSwitch.ReadOnly = true;
            this.PulseSwitch.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PulseSwitch.Width = 35;
            // 
            // workingTime
            // 
            this.workingTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.workingTime.HeaderText = "Time";
            this.workingTime.MinimumWidth = 35;
            this.workingTime.Name = "workingTime";
            this.workingTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.workingTime.Width = 35;
            // 
            // DO_Status
            // 
            this.DO_Status.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DO_Status.HeaderText = "Status";
            this.DO_Status.MinimumWidth = 50;
            this.DO_Status.Name = "DO_Status";
            this.DO_Status.ReadOnly = true;
            this.DO_Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.DO_Status.Width = 50;
            // 
            // BoardCombo
            // 
            this.BoardCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.BoardCombo.FormattingEnabled = true;
            this.BoardCombo.Location = new System.Drawing.Point(72, 6);
            this.BoardCombo.Name = "BoardCombo";
            this.BoardCombo.Size = new System.Drawing.Size(64, 22);
            this.BoardCombo.TabIndex = 2;
            this.BoardCombo.SelectedIndexChanged += new System.EventHandler(this.BoardCombo_SelectedIndexChanged);
            // 
            // CardLabel
            // 
            this.CardLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CardLabel.AutoSize = true;
            this.CardLabel.BackColor = System.Drawing.Color.Transparent;
            this.CardLabel.Location = new System.Drawing.Point(10, 9);
            this.CardLabel.Name = "CardLabel";
            this.CardLabel.Size = new System.Drawing.Size(39, 14);
            this.CardLabel.TabIndex = 14;
            this.CardLabel.Text = "Card #";
            this.CardLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // InputNumberLabel
            // 
            this.InputNumberLabel.AutoSize = true;
            this.InputNumberLabel.BackColor = System.Drawing.Color.Transparent;
            this.InputNumberLabel.Location = new System.Drawing.Point(209, 9);
            this.InputNumberLabel.Name = "InputNumberLabel";
            this.InputNumberLabel.Size = new System.Drawing.Size(45, 14);
            this.InputNumberLabel.TabIndex = 16;
            this.InputNumberLabel.Text = "Inputs #";
            this.InputNumberLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // InputsCombo
            // 
            this.InputsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.InputsCombo.FormattingEnabled = true;
            this.InputsCombo.Location = new System.Drawing.Point(260, 6);
            this.InputsCombo.Name = "InputsCombo";
            this.InputsCombo.Size = new System.Drawing.Size(58, 22);
            this.InputsCombo.TabIndex = 15;
            this.InputsCombo.SelectedIndexChanged += new System.EventHandler(this.InputsCombo_SelectedIndexChanged);
            // 
            // InputsGrid
            // 
            this.InputsGrid.AllowUserToAddRows = false;
            this.InputsGrid.AllowUserToDeleteRows = false;
            this.InputsGrid.AllowUserToResizeRows = false;
            this.InputsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.InputsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewTextBoxColumn5});
            this.InputsGrid.Location = new System.Drawing.Point(7, 35);
            this.InputsGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.InputsGrid.Name = "InputsGrid";
            this.InputsGrid.RowHeadersVisible = false;
            this.InputsGrid.RowHeadersWidth = 35;
            this.InputsGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.InputsGrid.Size = new System.Drawing.Size(311, 441);
            this.InputsGrid.TabIndex = 17;
            this.InputsGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.InputsGrid_CellEndEdit);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn1.HeaderText = "#";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 25;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 25;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn4.HeaderText = "Input";
            this.dataGridViewTextBoxColumn4.MaxInputLength = 16;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn4.Width = 36;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn5.HeaderText = "Status";
            this.dataGridViewTextBoxColumn5.MinimumWidth = 50;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn5.Width = 50;
            // 
            // OutputNumberLabel
            // 
            this.OutputNumberLabel.AutoSize = true;
            this.OutputNumberLabel.BackColor = System.Drawing.Color.Transparent;
            this.OutputNumberLabel.Location = new System.Drawing.Point(517, 9);
            this.OutputNumberLabel.Name = "OutputNumberLabel";
            this.OutputNumberLabel.Size = new System.Drawing.Size(54, 14);
            this.OutputNumberLabel.TabIndex = 19;
            this.OutputNumberLabel.Text = "Outputs #";
            // 
            // OutputsCombo
            // 
            this.OutputsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.OutputsCombo.FormattingEnabled = true;
            this.OutputsCombo.Location = new System.Drawing.Point(577, 6);
            this.OutputsCombo.Name = "OutputsCombo";
            this.OutputsCombo.Size = new System.Drawing.Size(58, 22);
            this.OutputsCombo.TabIndex = 18;
            this.OutputsCombo.SelectedIndexChanged += new System.EventHandler(this.OutputsCombo_SelectedIndexChanged);
            // 
            // DIO_Settings_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(210)))));
            this.ClientSize = new System.Drawing.Size(641, 481);
            this.Controls.Add(this.BoardCombo);
            this.Controls.Add(this.OutputNumberLabel);
            this.Controls.Add(this.OutputsCombo);
            this.Controls.Add(this.InputsGrid);
            this.Controls.Add(this.InputNumberLabel);
            this.Controls.Add(this.InputsCombo);
            this.Controls.Add(this.CardLabel);
            this.Controls.Add(this.OutputsGrid);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "DIO_Settings_Form";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Input/Output Control";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DIO_Settings_Form_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.OutputsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InputsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
    }
}

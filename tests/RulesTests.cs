/*
 * Tests the rules of Relations_Form in the running program. A rule has an element string such as
 * "M000#L000#R000#O000#" and an options string built by window, with enable flag, weekdays, day
 * range, times and two delay fields. The motion test draws a detection area on camera 1, turns the
 * alarm on, and checks outputs through DIOTests and played sounds through the files in the sound
 * folder. It also checks that rules load back from the database. Other tests call CheckTime
 * directly for the schedule, the enable flag and delays, check the editor's combos and counters,
 * and fire the LAN-loss event.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	[Collection("Program")]
	public class RulesTests
	{
		static Relations_Form form { get { return Sent_Main.S_Relations; } }

		/// <summary>
		/// Minutes become "hh:mm", so window(90, 600) gives "01_1111111_01_31_01:30_10:00_00_00"
		/// and 1440 becomes "24:00".
		/// </summary>
		static string window(int fromMinutes, int toMinutes, string enabled = "01")
		{
			Func<int, string> hm = m => (m / 60).ToString("00") + ":" + (m % 60).ToString("00");
			return enabled + "_1111111_01_31_" + hm(fromMinutes) + "_" + hm(toMinutes) + "_00_00";
		}

		/// <summary>
		/// Minutes since midnight, 0 to 1439.
		/// </summary>
		static int now { get { return DateTime.Now.Hour * 60 + DateTime.Now.Minute; } }

		/// <summary>
		/// Passing the type makes Get read the static DelayedRelations field.
		/// </summary>
		static ArrayList delayed { get { return ProgramFixture.Get<ArrayList>(typeof(Relations_Form), "DelayedRelations"); } }

		/// <summary>
		/// The sound folder is the one the fixture gives as DIRECTX_STUB_DIR. Each sound played
		/// leaves a played-*.wav there; a missing folder counts as zero.
		/// </summary>
		static int played()
		{
			string dir = Path.Combine(ProgramFixture.Folder, "sound");
			return Directory.Exists(dir) ? Directory.GetFiles(dir, "played-*.wav").Length : 0;
		}

		[Fact]
		public void AMotionRuleRecordsAndSoundsTheAlarmOnlyInItsScheduleAndWhenEnabled()
		{
			DetectionAreas_Form areas = Sent_Main.S_DetectionAreas;
			try
			{
				ProgramFixture.ClearRules();
				ProgramFixture.Ui(() => Main_Parent.Interface_Sent.ContMenu_AlarmON_Click(null, EventArgs.Empty));
				ProgramFixture.Ui(() => ProgramFixture.Get<ComboBox>(areas, "Cam_ComboBox").SelectedIndex = 0);
				// An empty area list makes the area drawn next the only one.
				Main_Parent.Cameras[0].CamAreaSens.AreaGroups = new ArrayList();
				ProgramFixture.Ui(() => ProgramFixture.Call(areas, "areaDrawn", new System.Drawing.Rectangle(0, 36, 320, 50)));
				ProgramFixture.Ui(() => ProgramFixture.Get<CheckBox>(areas, "EnableCheck").Checked = true);
				ProgramFixture.Wait(() => Main_Parent.Cameras[0].isMotionDet, 8000);

				// Outside its hours, and disabled, the rule does nothing.
				DIOTests.lines(0, 0, 1);
				DIOTests.set("board0_out0", "0");
				int before = played();
				// The window starts two hours ahead. For example, now = 600 gives 12:00 to 13:00,
				// and now = 1300 gives 00:40 to 01:40 through % 1380.
				ProgramFixture.Rule("night", "M000#L000#R000#O000#", window((now + 120) % 1380, (now + 180) % 1380));
				ProgramFixture.Rule("off", "M000#L000#R000#O000#", window(0, 1440, "00"));
				// A wrong match needs time to show, so the counts are checked after two seconds.
				System.Threading.Thread.Sleep(2000);
				Assert.Equal(before, played());
				Assert.Equal("0", DIOTests.state("board0_out0"));

				// Within its hours it records camera 1, switches output 1 and sounds the alarm.
				ProgramFixture.Rule("day", "M000#L000#R000#O000#", window(0, 1440));
				ProgramFixture.Wait(() => played() > before, 5000);
				ProgramFixture.Wait(() => Main_Parent.Cameras[0].recorder_.normalRec_, 5000);
				ProgramFixture.Wait(() => DIOTests.state("board0_out0") == "1", 5000);
				Assert.True(ProgramFixture.Logged(LogView_Form.LogStr[44] + "Alarm_On"));

				// The rules come back after a restart.
				ProgramFixture.Ui(() => form.LoadDataStructures());
				Assert.Equal(new[] { "night", "off", "day" }, Sent_Main.Relation.Cast<Sent_Main.Relations>().Select(r => r.Name));
			}
			finally
			{
				ProgramFixture.ClearRules();
				ProgramFixture.Ui(() => ProgramFixture.Get<CheckBox>(areas, "EnableCheck").Checked = false);
				ProgramFixture.Ui(() => Main_Parent.Interface_Sent.ContMenu_AlarmOFF_Click(null, EventArgs.Empty));
			}
		}

		[Fact]
		public void TheScheduleChecksEnableDaysAndHours()
		{
			Sent_Main.Relations r = new Sent_Main.Relations();
			r.Elements = "M003#";
			r.Options = window(0, 1440);
			Assert.True(form.CheckTime(r));
			r.Options = window(0, 1440, "00");
			Assert.False(form.CheckTime(r));
			int day = (int)DateTime.Now.DayOfWeek;
			char[] days = "1111111".ToCharArray();
			// DayOfWeek counts Sunday as 0, so (day + 6) % 7 puts Monday at index 0. On a
			// Wednesday (3) index 2 is cleared, so today is off.
			days[(day + 6) % 7] = '0';
			r.Options = "01_" + new string(days) + "_01_31_00:00_24:00_00_00";
			Assert.False(form.CheckTime(r));
			// The window starts a minute ahead, so it must not match, except at 23:59, where the
			// test expects a match.
			r.Options = window(now + 1, now + 2 > 1440 ? 1440 : now + 2);
			Assert.Equal(now + 1 > 1439, form.CheckTime(r));
			// An inverted window never matches.
			r.Options = window(now + 1 > 1439 ? 1439 : now + 1, 0);
			Assert.False(form.CheckTime(r));
		}

		[Fact]
		public void ADelayedRuleIsQueuedOnlyWhenItWouldRun()
		{
			Sent_Main.Relations r = new Sent_Main.Relations();
			r.Elements = "M003#";
			int count = delayed.Count;
			// The next-to-last field is the delay. A disabled rule with a delay must not be
			// queued.
			r.Options = window(0, 1440, "00").Replace("_00_00", "_05_00");
			Assert.False(form.CheckTime(r));
			Assert.Equal(count, delayed.Count);
			r.Options = window(0, 1440).Replace("_00_00", "_05_00");
			Assert.True(form.CheckTime(r));
			Assert.Equal(count + 1, delayed.Count);
			// Evaluated again while its copy waits, it queues no second one.
			Assert.True(form.CheckTime(r));
			Assert.Equal(count + 1, delayed.Count);
			// A delay-out blocks the rule for its seconds after the alarm state changed.
			Main_Parent.Interface_Sent.AlarmStateTime = Environment.TickCount;
			// The last field is the delay-out in seconds. With 30 it blocks just after the alarm
			// changed, and 31 s later it passes.
			r.Options = window(0, 1440).Replace("_00_00", "_00_30");
			Assert.False(form.CheckTime(r));
			Main_Parent.Interface_Sent.AlarmStateTime = Environment.TickCount - 31000;
			Assert.True(form.CheckTime(r));
		}

		[Fact]
		public void TheEditorKeepsTheFirstDayAndStartTimeBeforeTheLast()
		{
			// A cause ticked after an action is stored after it, and the rule still waits for it.
			Sent_Main.Relations rule = new Sent_Main.Relations();
			rule.Elements = "O000#M003#";
			Sent_Main.Relations noCause = new Sent_Main.Relations();
			noCause.Elements = "";
			// A rule with no cause must not compare equal to one whose cause comes after its
			// action.
			Assert.False((bool)ProgramFixture.Call(form, "CompareRelation", noCause, rule));
			ProgramFixture.Ui(() =>
			{
				ComboBox first = ProgramFixture.Get<ComboBox>(form, "firstDayCombo");
				ComboBox last = ProgramFixture.Get<ComboBox>(form, "lastDayCombo");
				last.SelectedIndex = 9;
				// A first day after the last pulls the last day up to it. An end hour before the
				// start hour is likewise raised to 12. ResetTimes puts the controls back for other
				// tests.
				first.SelectedIndex = 19;
				Assert.Equal(19, last.SelectedIndex);
				NumericUpDown startHour = ProgramFixture.Get<NumericUpDown>(form, "startHourUpDn");
				NumericUpDown endHour = ProgramFixture.Get<NumericUpDown>(form, "endHourUpDn");
				endHour.Value = 10;
				startHour.Value = 12;
				Assert.Equal(12, endHour.Value);
				form.ResetTimes();
			});
		}

		[Fact]
		public void TheLanLossEventFiresItsRule()
		{
			try
			{
				ProgramFixture.ClearRules();
				ProgramFixture.Ui(() => Main_Parent.Interface_Sent.ContMenu_AlarmON_Click(null, EventArgs.Empty));
				ProgramFixture.Rule("lan", "X000#L000#", window(0, 1440));
				int before = played();
				// Setting the Lose_Lan event must fire the "X000#L000#" rule, which plays a sound.
				// Clearing the event in finally keeps it from firing rules in later tests.
				form.SetEventState(Relations_Form.EventsIndices.Lose_Lan, 0, 0, true);
				ProgramFixture.Wait(() => played() > before, 5000);
			}
			finally
			{
				form.SetEventState(Relations_Form.EventsIndices.Lose_Lan, 0, 0, false);
				ProgramFixture.ClearRules();
				ProgramFixture.Ui(() => Main_Parent.Interface_Sent.ContMenu_AlarmOFF_Click(null, EventArgs.Empty));
			}
		}
	}
}

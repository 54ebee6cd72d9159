/*
 * Drives the alarm panel through the sidebar host using Harness: plugin registration, saving and
 * restoring across a restart, adding each alarm type from the context menu, dialog and properties
 * validation, the maximum alarm count, toggling rows, details text, menu contents, the clear
 * commands, file boxes, layout, and closing. Dialogs are answered by steps queued in order; each
 * refusal's message box needs its own Ok step. Rows are checked as text in the form "title", a
 * newline, then ON or OFF with the time and kind.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DesktopSidebar;
using Xunit;

namespace AlarmPanel.Tests
{
    /// <summary>The panel's jobs, run through the stand-in sidebar host.</summary>
    public class PanelTests
    {
        /// <summary>
        /// These are the alarm type items, in the order the menu lists them after any list or row
        /// commands.
        /// </summary>
        static readonly string[] AlarmTypes = { "Daily Alarm", "Timer Alarm", "Uptime Alarm", "Custom Daily Alarm", "One Time Only Alarm" };

        [Fact]
        public void LoadRegistersAlarmPanelAndOnlyThatClassMakesAPanel()
        {
            using (Harness h = new Harness())
            {
                Assert.IsType<Panel>(h.Host.Panel);
                // Asking the plugin for a panel under another class name leaves the ref argument
                // null.
                IPanel other = null;
                ((IPanelCreator)h.Host.Plugin).CreatePanel(ref other, "Clock");
                Assert.Null(other);
            }
        }

        [Fact]
        public void PanelStartsEmptyAndSavedAlarmsAndPropertiesComeBack()
        {
            using (Harness h = new Harness())
            {
                Assert.Equal("Alarm Panel", h.Host.Caption);
                Assert.Equal("Alarms: 0", h.Counter.Text);
                Assert.Empty(h.Rows);
                h.AddTimer("Tea", 30);
                h.AddTimer("Egg", 40);
                // Egg is turned off before the restart, so after it Egg must be OFF with no timer
                // while Tea stays ON and armed.
                h.Panel.OnClick(h.List, h.Row(1), false);
                // Max 7, loop and right-to-left are set here and must be restored after the
                // restart.
                h.SetProperties(d => { d.textMax.Text = "7"; d.checkLoop.Checked = true; d.checkRTL.Checked = true; });

                h.Restart();
                Assert.Equal(RightToLeft.Yes, h.Counter.RightToLeft);
                Assert.Equal(RightToLeft.Yes, h.List.RightToLeft);
                Assert.Equal(new[] { "Tea\nON 00:00:30 Timer", "Egg\nOFF 00:00:40 Timer" }, h.Rows);
                Assert.Equal("Alarms: 2", h.Counter.Text);
                Assert.True(h.Live(0).isEnabled() && h.Live(0).timerExists());
                Assert.False(h.Live(1).timerExists());
                string max = null;
                bool loop = false;
                // The restored values are read, then Cancel is clicked so nothing is changed.
                h.Expect(f => { max = ((PropertiesDlg)f).textMax.Text; loop = ((PropertiesDlg)f).checkLoop.Checked; Harness.Click(f, "Cancel"); });
                h.Host.ShowProperties();
                Assert.Equal("7", max);
                Assert.True(loop);
            }
        }

        [Fact]
        public void EachAlarmTypeIsAddedFromTheMenuCountedAndSaved()
        {
            using (Harness h = new Harness())
            {
                // The one-time alarm is set for the 1st of next month.
                DateTime next = DateTime.Now.AddMonths(1);
                h.Choose("Daily Alarm", 2, f =>
                {
                    DailySetDlg d = (DailySetDlg)f;
                    d.textTitle.Text = "Wake"; d.textHour.Text = "7"; d.textMin.Text = "30";
                    d.checkAlert.Checked = true; d.textText.Text = "Get up";
                    Harness.Click(d, "Set");
                });
                h.AddTimer("Tea", 50);
                h.Choose("Uptime Alarm", 2, f =>
                {
                    UptimeSetDlg d = (UptimeSetDlg)f;
                    d.textTitle.Text = "Up"; d.textDays.Text = "900"; d.textHour.Text = "1"; d.textMin.Text = "5";
                    d.checkAlert.Checked = true; d.textText.Text = "Long up";
                    Harness.Click(d, "Set");
                });
                h.Choose("Custom Daily Alarm", 2, f =>
                {
                    CustomSetDlg d = (CustomSetDlg)f;
                    d.textTitle.Text = "Gym"; d.textHour.Text = "6"; d.textMin.Text = "15";
                    d.checkMon.Checked = true; d.checkWed.Checked = true; d.checkSun.Checked = true;
                    d.checkAlert.Checked = true; d.textText.Text = "Go";
                    Harness.Click(d, "Set");
                });
                h.Choose("One Time Only Alarm", 2, f =>
                {
                    OneTimeSetDlg d = (OneTimeSetDlg)f;
                    d.textTitle.Text = "Trip"; d.textMonth.Text = next.Month.ToString(); d.textDay.Text = "1";
                    d.textHour.Text = "9"; d.textMin.Text = "0";
                    d.checkAlert.Checked = true; d.textText.Text = "Leave";
                    Harness.Click(d, "Set");
                });

                // If next month wraps to an earlier month number, the date lies in next year.
                // Example: in December, next month is 1, which is less than 12, so the year is
                // this year plus one.
                int year = next.Month < DateTime.Now.Month ? DateTime.Now.Year + 1 : DateTime.Now.Year;
                // Each kind has its own row format. Daily shows hh:mm. Timer shows hh:mm:ss.
                // Uptime shows days.hh:mm. Custom daily shows the initials of its days, Sunday
                // first, so Sun, Mon, Wed gives S,M,W. One-time shows mm/dd/yy unless day-first is
                // set.
                Assert.Equal(new[] { "Wake\nON 07:30 Daily", "Tea\nON 00:00:50 Timer", "Up\nON 900.01:05 Uptime",
                    "Gym\nON 06:15 S,M,W", "Trip\nON 09:00 " + next.Month.ToString("00") + "/01/" + (year % 100).ToString("00") }, h.Rows);
                Assert.Equal("Alarms: 5", h.Counter.Text);
                string saved = File.ReadAllText(h.SettingsPath);
                // Adding alarms writes the settings file, including the alarm count and each
                // title.
                Assert.Contains("<numalarms value=\"5\"", saved);
                Assert.Contains("title=\"Trip\"", saved);
                // Valid input raises no message box.
                Assert.Empty(h.Messages);
            }
        }

        static Action<Form>[] Refusals(params Action<Form>[] bad)
        {
            // Each bad step edits the open dialog and clicks Set, followed by an Ok step for the
            // refusal's message box; a final Cancel closes the dialog. Edits pile up in the same
            // dialog, so each step mends the last fault and brings in the next. Example for Daily:
            // empty title, then hour 24, then "x", then no action, then sound checked with no
            // path.
            return bad.SelectMany(b => new Action<Form>[] { f => { b(f); Harness.Click(f, "Set"); }, Harness.Ok })
                .Concat(new Action<Form>[] { f => Harness.Click(f, "Cancel") }).ToArray();
        }

        [Fact]
        public void AlarmDialogsRefuseBadInputWithTheirMessages()
        {
            using (Harness h = new Harness())
            {
                h.Choose("Daily Alarm", 2, Refusals(
                    f => { },
                    f => { DailySetDlg d = (DailySetDlg)f; d.textTitle.Text = "Wake"; d.textHour.Text = "24"; },
                    f => ((DailySetDlg)f).textHour.Text = "x",
                    f => ((DailySetDlg)f).textHour.Text = "7",
                    f => { DailySetDlg d = (DailySetDlg)f; d.checkAlert.Checked = true; d.textText.Text = "Up"; d.checkSound.Checked = true; }));
                h.Choose("Timer Alarm", 2, Refusals(
                    f => ((TimerSetDlg)f).textTitle.Text = "Tea",
                    f => { TimerSetDlg d = (TimerSetDlg)f; d.textSec.Text = "5"; d.checkAlert.Checked = true; d.textText.Text = "Tea"; d.checkTask.Checked = true; }));
                h.Choose("Uptime Alarm", 2, Refusals(
                    f => { UptimeSetDlg d = (UptimeSetDlg)f; d.textTitle.Text = "Up"; d.textDays.Text = "-1"; },
                    f => { UptimeSetDlg d = (UptimeSetDlg)f; d.textDays.Text = "1"; d.checkAlert.Checked = true; d.textText.Text = "Up"; d.checkSound.Checked = true; }));
                h.Choose("Custom Daily Alarm", 2, Refusals(
                    f => ((CustomSetDlg)f).textTitle.Text = "Gym",
                    f => { CustomSetDlg d = (CustomSetDlg)f; d.checkMon.Checked = true; d.checkAlert.Checked = true; d.textText.Text = "Gym"; d.checkTask.Checked = true; }));
                h.Choose("One Time Only Alarm", 2, Refusals(
                    f => { OneTimeSetDlg d = (OneTimeSetDlg)f; d.textTitle.Text = "Trip"; d.textMonth.Text = "13"; },
                    f => { OneTimeSetDlg d = (OneTimeSetDlg)f; d.textMonth.Text = "4"; d.textDay.Text = "31"; },
                    f => { OneTimeSetDlg d = (OneTimeSetDlg)f; d.textMonth.Text = "2"; d.textDay.Text = "14"; d.textHour.Text = "30"; },
                    f => { OneTimeSetDlg d = (OneTimeSetDlg)f; d.textHour.Text = "9"; d.checkAlert.Checked = true; d.textText.Text = "Go"; d.checkSound.Checked = true; }));

                // There is one message per refusal, in order: 5 daily, 2 timer, 2 uptime, 2 custom
                // and 4 one-time, 15 in all.
                Assert.Equal(new[] {
                    "Please provide a title for this alarm.",
                    "Hour field must be between 0 and 23.",
                    "You must use numbers for all time related fields.",
                    "You must select an action for this alarm.",
                    "You must enter a path to a valid sound file.",
                    "The Hour, Min, and Sec fields can not all be 0.",
                    "You must enter a path to a valid task file.",
                    "Days field must be positive.",
                    "You must enter a path to a valid sound file.",
                    "You must select at least one weekday.",
                    "You must enter a path to a valid task file.",
                    "Month field must be between 1 and 12.",
                    "Day is invalid for the specified month.",
                    "Hour field must be between 0 and 23.",
                    "You must enter a path to a valid sound file." }, h.Messages);
                // Every dialog ended with Cancel, so no alarm was added.
                Assert.Empty(h.Rows);
            }
        }

        [Fact]
        public void MaximumNumberOfAlarmsIsEnforced()
        {
            using (Harness h = new Harness())
            {
                // With a maximum of 1 and one alarm already present, the menu refuses a new alarm
                // before any dialog opens. That is why Ok is queued with Expect and no Choose step
                // is given.
                h.SetProperties(d => d.textMax.Text = "1");
                h.AddTimer("Tea", 30);
                h.Expect(Harness.Ok);
                h.Choose("Daily Alarm", 2);
                Assert.StartsWith("You have reached the maximum number (1) of alarms available.", h.Messages.Single());
                Assert.Single(h.Rows);
            }
        }

        [Fact]
        public void ClickingARowTurnsItsAlarmOffAndOnAgain()
        {
            using (Harness h = new Harness())
            {
                h.AddTimer("Tea", 30);
                // Each click on a row flips its alarm between OFF and ON.
                h.Panel.OnClick(h.List, h.Row(0), false);
                Assert.Equal("Tea\nOFF 00:00:30 Timer", h.Row(0).Text);
                Assert.False(h.Live(0).isEnabled());
                h.Panel.OnClick(h.List, h.Row(0), false);
                Assert.Equal("Tea\nON 00:00:30 Timer", h.Row(0).Text);
                Assert.True(h.Live(0).isEnabled());
            }
        }

        [Fact]
        public void DetailsShowTheAlarmAndTheCountdownAndTheCounterTotals()
        {
            using (Harness h = new Harness())
            {
                string task = h.MakeFile("wake.sh", 10);
                h.AddTimer("Tea", 30, true, h.MakeFile("ring.mp3", 100), task);
                h.AddTimer("Egg", 40);
                // Turning Egg off gives the counter one alarm on and one off.
                h.Panel.OnClick(h.List, h.Row(1), false);

                h.Panel.OnShowDetails(h.Counter);
                // With no maximum set, 2 alarms leave 13 of 15 available.
                Assert.Equal("Total Alarms: 2\nAmount ON: 1\nAmount OFF: 1\nAvailable Alarms: 13/15", h.Open<DetailsWindow>().Body);
                h.Open<DetailsWindow>().Close();

                h.Panel.OnShowDetails(h.List, h.Row(0));
                string body = h.Open<DetailsWindow>().Body;
                // A row's details list its type, its actions, the alert text, the sound and task
                // paths, and a countdown.
                Assert.Equal("Type: Timer Alarm\nActions: Alert Window, Plays Sound, Runs Task\nAlert Text: Tea now\n" +
                    "Sound: " + Path.Combine(h.Dir, "ring.mp3") + "\nTask: " + task + "\nRemaining time: 0:00:30", body);
                // The countdown updates while the window is open, reaching 0:00:28 about two
                // seconds after 0:00:30.
                Assert.True(Harness.PumpUntil(() => h.Open<DetailsWindow>().Body.EndsWith("Remaining time: 0:00:28"), 4000));
            }
        }

        [Fact]
        public void MenuOffersItsCommandsAndEditAndDeleteActOnTheRowClicked()
        {
            using (Harness h = new Harness())
            {
                // At y = 2 with no alarms, only the type items are offered.
                Assert.Equal(AlarmTypes, h.MenuAt(2));
                h.AddTimer("Tea", 30);
                h.AddTimer("Egg", 40);
                // Once alarms exist, the clear commands are added. A point on a row offers Edit
                // and Delete for that row instead.
                Assert.Equal(new[] { "Clear List", "Clear Disabled" }.Concat(AlarmTypes), h.MenuAt(2));
                Assert.Equal(new[] { "Edit", "Delete" }.Concat(AlarmTypes), h.MenuAt(h.RowY(1)));

                string prefilled = null;
                h.Choose("Edit", h.RowY(1), f =>
                {
                    TimerSetDlg d = (TimerSetDlg)f;
                    prefilled = d.textTitle.Text + " " + d.textSec.Text + " " + d.textText.Text;
                    d.textTitle.Text = "Eggs";
                    d.textMin.Text = "2";
                    Harness.Click(d, "Set");
                });
                // The edit dialog opens filled with the clicked row's title, seconds and alert
                // text.
                Assert.Equal("Egg 40 Egg now", prefilled);
                // Setting 2 minutes on top of the kept 40 seconds gives 00:02:40.
                Assert.Equal(new[] { "Tea\nON 00:00:30 Timer", "Eggs\nON 00:02:40 Timer" }, h.Rows);

                // Delete removes the row under the point, Tea, and the counter follows.
                h.Choose("Delete", h.RowY(0));
                Assert.Equal(new[] { "Eggs\nON 00:02:40 Timer" }, h.Rows);
                Assert.Equal("Alarms: 1", h.Counter.Text);
            }
        }

        [Fact]
        public void ClearDisabledAndClearListAskFirst()
        {
            using (Harness h = new Harness())
            {
                h.AddTimer("Tea", 30);
                h.AddTimer("Egg", 40);
                h.Panel.OnClick(h.List, h.Row(0), false);
                // Answering No keeps both alarms; Yes then removes only the disabled Tea.
                h.Choose("Clear Disabled", 2, f => f.DialogResult = DialogResult.No);
                Assert.Equal(2, h.Rows.Length);
                h.Choose("Clear Disabled", 2, Harness.Yes);
                Assert.Equal(new[] { "Egg\nON 00:00:40 Timer" }, h.Rows);
                h.Choose("Clear List", 2, Harness.Yes);
                Assert.Empty(h.Rows);
                Assert.Equal("Alarms: 0", h.Counter.Text);
                // The confirmation is asked every time, including the one that was declined.
                Assert.Equal(new[] { "Are you sure you want to clear all disabled alarms?", "Are you sure you want to clear all disabled alarms?",
                    "Are you sure you want to clear all alarms?" }, h.Messages);
            }
        }

        [Fact]
        public void PropertiesAreCheckedAppliedSavedAndRestored()
        {
            using (Harness h = new Harness())
            {
                h.AddTimer("Tea", 30);
                h.Choose("One Time Only Alarm", 2, f =>
                {
                    OneTimeSetDlg d = (OneTimeSetDlg)f;
                    d.textTitle.Text = "Trip"; d.textMonth.Text = "12"; d.textDay.Text = "31"; d.textHour.Text = "9";
                    d.checkAlert.Checked = true; d.textText.Text = "Leave";
                    Harness.Click(d, "Set");
                });
                // yy is taken from the row's last two characters, so the check does not depend on
                // which year the alarm fell in.
                string yy = h.Row(1).Text.Substring(h.Row(1).Text.Length - 2);
                // The steps are answered in order against the same open dialog, with an Ok after
                // each refusal. They try max 0, then max 1 (below the 2 alarms present), then
                // silence 0, then silence "x", and finally valid values. Values from earlier
                // steps, such as max 9 and silence on, stay in the dialog.
                h.Expect(
                    f => { ((PropertiesDlg)f).textMax.Text = "0"; Harness.Click(f, "OK"); }, Harness.Ok,
                    f => { ((PropertiesDlg)f).textMax.Text = "1"; Harness.Click(f, "OK"); }, Harness.Ok,
                    f => { PropertiesDlg d = (PropertiesDlg)f; d.textMax.Text = "9"; d.checkSilence.Checked = true; d.textSilent.Text = "0"; Harness.Click(f, "OK"); }, Harness.Ok,
                    f => { ((PropertiesDlg)f).textSilent.Text = "x"; Harness.Click(f, "OK"); }, Harness.Ok,
                    f =>
                    {
                        PropertiesDlg d = (PropertiesDlg)f;
                        d.textSilent.Text = "5"; d.checkDayfirst.Checked = true; d.checkRTL.Checked = true; d.textMusicInit.Text = h.Dir;
                        Harness.Click(f, "OK");
                    });
                h.Host.ShowProperties();
                Assert.Equal(new[] { "Max alarms must be greater than 0.",
                    "Max alarms must be greater than current alarm count of 2.\nDelete some alarms to reduce this value.",
                    "Auto-Silence time must be greater than 0.", "You must use numbers for all fields." }, h.Messages);
                // Day-first switches the one-time date to dd/mm/yy.
                Assert.Equal("Trip\nON 09:00 31/12/" + yy, h.Row(1).Text);
                Assert.Equal(RightToLeft.Yes, h.List.RightToLeft);
                Assert.Equal(RightToLeft.Yes, h.Counter.RightToLeft);

                h.Restart();
                PropertiesDlg shown = null;
                h.Expect(f => { shown = (PropertiesDlg)f; Harness.Click(f, "Cancel"); });
                h.Host.ShowProperties();
                // Every property that was set comes back after the restart, including the folder
                // used for choosing music.
                Assert.Equal(new object[] { "9", true, true, true, "5", h.Dir },
                    new object[] { shown.textMax.Text, shown.checkDayfirst.Checked, shown.checkRTL.Checked, shown.checkSilence.Checked, shown.textSilent.Text, shown.textMusicInit.Text });
                Assert.Equal("Trip\nON 09:00 31/12/" + yy, h.Row(1).Text);
            }
        }

        /// <summary>
        /// Subclassing the dialog lets the test call its drag-drop handler with a FileDrop data
        /// object, without a real drag.
        /// </summary>
        class DropDialog : TimerSetDlg
        {
            public DropDialog() : base("") { }
            public void DropOnSound(string file)
            {
                textSound_DragDrop(textSound, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0,
                    DragDropEffects.Copy, DragDropEffects.Copy));
            }
        }

        [Fact]
        public void ActionChecksEnableTheirFieldsAndBrowseOrADropFillsTheFileBox()
        {
            using (Harness h = new Harness())
            {
                string sound = h.MakeFile("ring.mp3", 10), task = h.MakeFile("job.sh", 10);
                DropDialog drop = new DropDialog();
                // The alert, sound and task fields stay disabled until their boxes are checked.
                Assert.False(drop.textSound.Enabled || drop.textTask.Enabled || drop.textText.Enabled);
                drop.checkSound.Checked = true;
                drop.checkTask.Checked = true;
                drop.checkAlert.Checked = true;
                Assert.True(drop.textSound.Enabled && drop.textTask.Enabled && drop.textText.Enabled);
                drop.DropOnSound(sound);
                Assert.Equal(sound, drop.textSound.Text);

                // Fills the open file dialog's editable combo box with a path and clicks Open.
                Action<Form> pick(string file) => f =>
                {
                    f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    Harness.Click(f, "Open");
                };
                string[] boxes = null;
                // Each browse button opens a file dialog answered by the next pick step, and the
                // final step reads back both boxes.
                h.Choose("Daily Alarm", 2,
                    f => { ((DailySetDlg)f).checkSound.Checked = true; ((Button)f.Controls.Find("btnBrowse", false)[0]).PerformClick(); },
                    pick(sound),
                    f => { ((DailySetDlg)f).checkTask.Checked = true; ((Button)f.Controls.Find("btnBrowse2", false)[0]).PerformClick(); },
                    pick(task),
                    f => { boxes = new[] { ((DailySetDlg)f).textSound.Text, ((DailySetDlg)f).textTask.Text }; Harness.Click(f, "Cancel"); });
                Assert.Equal(new[] { sound, task }, boxes);
            }
        }

        [Fact]
        public void CounterTopsThePanelAndTheListFillsTheRestAfterAddAndDelete()
        {
            using (Harness h = new Harness())
            {
                Action check = () =>
                {
                    // The panel takes its fit height. The counter sits at the top, full width, at
                    // its own fit height, and the list fills the rest below it.
                    Assert.Equal(h.Panel.GetFitHeight(h.Panel.Width), h.Panel.Height);
                    Assert.Equal(new System.Drawing.Rectangle(0, 0, h.Panel.Width, h.Counter.GetFitHeight()), h.Counter.Bounds);
                    Assert.Equal(new System.Drawing.Rectangle(0, h.Counter.Height, h.Panel.Width, h.Panel.Height - h.Counter.Height), h.List.Bounds);
                };
                h.AddTimer("Tea", 30);
                h.AddTimer("Egg", 40);
                check();
                int two = h.List.Height;
                h.Choose("Delete", h.RowY(0));
                check();
                // After a delete the list is shorter but still has height, because one row
                // remains.
                Assert.True(h.List.Height < two && h.List.Height > 0);
            }
        }

        [Fact]
        public void ClosingClearsTheAlarmsAndStopsTheirTimers()
        {
            using (Harness h = new Harness())
            {
                string output;
                // A 1-second timer with a task is closed before it can go off.
                h.AddTimer("Tea", 1, false, null, h.MakeTask(out output));
                Alarm tea = h.Live(0);
                TextOutput counter = h.Counter;
                h.Host.Close();
                // Pumping past the second shows that closing cleared the timer and the task never
                // ran.
                Harness.Pump(1500);
                Assert.Null(Harness.TimerOf(tea, "m_timer"));
                Assert.False(File.Exists(output));
                // The counter control was disposed along with the panel.
                Assert.True(counter.IsDisposed);
            }
        }
    }
}

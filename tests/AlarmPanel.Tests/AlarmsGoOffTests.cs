/*
 * Lets alarms go off inside a panel hosted through Harness, and checks what each action does and
 * how each type is re-armed or retired. Some tests wait for real timers with PumpUntil. Others
 * call Harness.Fire, which runs the alarm's timer handler at once, so that day rules can be
 * checked without waiting. Sound state is read through MCI aliases, which follow the order the
 * sounds were opened: Music0, then Music1. Message box texts come from Harness.Messages.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DesktopSidebar;
using Xunit;

namespace AlarmPanel.Tests
{
    /// <summary>Alarms going off in a panel that the stand-in host created.</summary>
    public class AlarmsGoOffTests
    {
        /// <summary>
        /// Reads the first field of /proc/uptime as seconds. Parsing with the invariant culture
        /// makes the decimal point read the same under any locale.
        /// </summary>
        static double MachineUptime()
        {
            return double.Parse(File.ReadAllText("/proc/uptime").Split(' ')[0], CultureInfo.InvariantCulture);
        }

        [Fact]
        public void TimerAlarmShowsItsAlertPlaysItsSoundRunsItsTaskAndRetires()
        {
            using (Harness h = new Harness())
            {
                string output;
                // This is a 1-second timer with an alert, a 160000-byte zero-filled sound file,
                // and a task script. The wait ends only once the alert is open and the task has
                // written its output file.
                h.AddTimer("Tea", 1, true, h.MakeFile("ring.mp3", 160000), h.MakeTask(out output));
                Assert.True(Harness.PumpUntil(() => h.Open<AlertWindow>() != null && File.Exists(output), 5000));
                Assert.Equal("Tea now", h.Open<AlertWindow>().AlertText);
                Assert.Equal("playing", Harness.SoundMode("Music0"));
                // Once it has gone off, the timer alarm shows as OFF but still lists its set
                // duration.
                Assert.Equal("Tea\nOFF 00:00:01 Timer", h.Row(0).Text);
                h.Panel.OnShowDetails(h.Counter);
                // The counter's details count the alarm that went off as off.
                Assert.Contains("Amount ON: 0\nAmount OFF: 1", h.Open<DetailsWindow>().Body);
                // Clicking the alert closes it.
                h.Open<AlertWindow>().ClickAlert();
                Assert.Null(h.Open<AlertWindow>());
            }
        }

        [Fact]
        public void CustomDailyAlarmActsOnlyOnItsWeekdaysAndIsReArmed()
        {
            using (Harness h = new Harness())
            {
                int today = (int)DateTime.Now.DayOfWeek;
                h.Choose("Custom Daily Alarm", 2, f =>
                {
                    CustomSetDlg d = (CustomSetDlg)f;
                    d.textTitle.Text = "Gym";
                    // The checkboxes are listed Sunday first, matching the DayOfWeek numbering.
                    // (today + 1) % 7 ticks only tomorrow, so firing the alarm today must show no
                    // alert.
                    new[] { d.checkSun, d.checkMon, d.checkTues, d.checkWed, d.checkThurs, d.checkFri, d.checkSat }[(today + 1) % 7].Checked = true;
                    d.checkAlert.Checked = true; d.textText.Text = "Go";
                    Harness.Click(d, "Set");
                });
                Alarm gym = h.Live(0);
                Harness.Fire(gym);
                Assert.Null(h.Open<AlertWindow>());
                // An alarm fired on a day it skips stays enabled and armed.
                Assert.True(gym.isEnabled() && gym.timerExists());

                // The weekday array is indexed by DayOfWeek, with 1 marking an active day. Marking
                // today makes the next firing act.
                int[] days = new int[7];
                days[today] = 1;
                gym.setWeekdays(days);
                Harness.Fire(gym);
                Assert.Equal("Go", h.Open<AlertWindow>().AlertText);
                Assert.True(gym.isEnabled() && gym.timerExists());
                // After acting, the custom daily alarm is still ON, so it is re-armed rather than
                // retired.
                Assert.StartsWith("Gym\nON", h.Row(0).Text);
            }
        }

        [Fact]
        public void OneTimeAlarmGoesOffOnItsDayAndRetiresAndReArmsOnAnotherDay()
        {
            using (Harness h = new Harness())
            {
                // Trip for tomorrow becomes id 0 and Trip for today becomes id 1, both at 23:59.
                // Live(0) and Live(1) depend on this order.
                foreach (DateTime day in new[] { DateTime.Now.AddDays(1), DateTime.Now })
                    h.Choose("One Time Only Alarm", 2, f =>
                    {
                        OneTimeSetDlg d = (OneTimeSetDlg)f;
                        d.textTitle.Text = "Trip"; d.textMonth.Text = day.Month.ToString(); d.textDay.Text = day.Day.ToString();
                        d.textHour.Text = "23"; d.textMin.Text = "59";
                        d.checkAlert.Checked = true; d.textText.Text = "Leave";
                        Harness.Click(d, "Set");
                    });
                // Fired on a day other than its date, the one-time alarm does nothing and stays
                // enabled and armed.
                Harness.Fire(h.Live(0));
                Assert.Null(h.Open<AlertWindow>());
                Assert.True(h.Live(0).isEnabled() && h.Live(0).timerExists());

                // Fired on its date, it shows the alert, is disabled, and loses its timer.
                Harness.Fire(h.Live(1));
                Assert.Equal("Leave", h.Open<AlertWindow>().AlertText);
                Assert.False(h.Live(1).isEnabled() || h.Live(1).timerExists());
                Assert.StartsWith("Trip\nOFF 23:59", h.Row(1).Text);
            }
        }

        [Fact]
        public void UptimeAlarmIsArmedForTheUptimeLeftAndRefusedOnceItHasPassed()
        {
            using (Harness h = new Harness())
            {
                // The target is one day past the whole days of uptime, so it is always ahead and
                // less than a day away. Example: with an uptime of 200000 s, days is 3 and the
                // target is 259200 s, about 59200 s from now.
                int days = (int)(MachineUptime() / 86400) + 1;
                h.Choose("Uptime Alarm", 2, f =>
                {
                    UptimeSetDlg d = (UptimeSetDlg)f;
                    d.textTitle.Text = "Up"; d.textDays.Text = days.ToString();
                    d.checkAlert.Checked = true; d.textText.Text = "Long up";
                    Harness.Click(d, "Set");
                });
                // The ±2 s tolerance covers uptime being read at slightly different moments from
                // the alarm's own reading.
                Assert.InRange(h.Live(0).getInterval() / 1000.0, days * 86400 - MachineUptime() - 2, days * 86400 - MachineUptime() + 2);

                h.Panel.OnShowDetails(h.List, h.Row(0));
                // The last line of the row's details is the current uptime, written as a TimeSpan.
                string shown = h.Open<DetailsWindow>().Body.Split('\n').Last();
                Assert.StartsWith("Current Uptime: ", shown);
                double seconds = TimeSpan.Parse(shown.Substring("Current Uptime: ".Length), CultureInfo.InvariantCulture).TotalSeconds;
                // The lower bound is wider because the shown value was read earlier and may be cut
                // to whole seconds.
                Assert.InRange(seconds, MachineUptime() - 3, MachineUptime() + 1);
                h.Open<DetailsWindow>().Close();

                // Longer than a timer holds: armed for the most it holds, and armed again when that runs out.
                h.Choose("Uptime Alarm", 2, f =>
                {
                    UptimeSetDlg d = (UptimeSetDlg)f;
                    // Thirty extra days put the target beyond int.MaxValue milliseconds (about
                    // 24.8 days), so the interval is held at that cap.
                    d.textTitle.Text = "Far"; d.textDays.Text = (days + 30).ToString();
                    d.checkAlert.Checked = true; d.textText.Text = "Far up";
                    Harness.Click(d, "Set");
                });
                Alarm far = h.Live(1);
                Assert.Equal(int.MaxValue, far.getInterval());
                // Firing at the cap shows nothing, keeps the alarm enabled, and arms it again for
                // the cap.
                Harness.Fire(far);
                Assert.True(far.isEnabled());
                Assert.Equal(int.MaxValue, far.getInterval());
                Assert.Null(h.Open<AlertWindow>());

                h.Choose("Uptime Alarm", 2, f =>
                {
                    UptimeSetDlg d = (UptimeSetDlg)f;
                    // One minute of uptime has long passed, so Set is refused. Ok answers the
                    // message box, and no row is added.
                    d.textTitle.Text = "Early"; d.textMin.Text = "1";
                    d.checkAlert.Checked = true; d.textText.Text = "Boot";
                    Harness.Click(d, "Set");
                }, Harness.Ok);
                Assert.Equal(new[] { "Trigger time has already passed. Alarm is being deleted." }, h.Messages);
                // Only Up and Far remain; the refused alarm left no row.
                Assert.Equal(2, h.Rows.Length);
            }
        }

        [Fact]
        public void OnlyOneSoundPlaysAndAClickOnTheCounterSilencesIt()
        {
            using (Harness h = new Harness())
            {
                // The alert is off so that no alert window opens while the sounds are checked.
                h.AddTimer("Tea", 1, false, h.MakeFile("ring.mp3", 160000));
                Assert.True(Harness.PumpUntil(() => Harness.SoundMode("Music0") == "playing", 3000));
                h.AddTimer("Egg", 1, false, h.MakeFile("bell.mp3", 160000));
                Assert.True(Harness.PumpUntil(() => Harness.SoundMode("Music1") == "playing", 3000));
                // Opening the second alarm's sound closes the first one's device, so only one
                // sound plays at a time.
                Assert.Equal("", Harness.SoundMode("Music0"));
                // A click on the counter rather than on the list stops the sound that is playing.
                h.Panel.OnClick(h.Counter, false);
                Assert.Equal("", Harness.SoundMode("Music1"));
                Assert.False(h.Panel.isplayingsong());
            }
        }

        [Fact]
        public void SoundStopsAtItsEndUnlessLoopPlaysItAgain()
        {
            using (Harness h = new Harness())
            {
                // This short zero-filled file is expected to end within the 2.6 s pumped.
                string second = h.MakeFile("tick.mp3", 16000);
                h.AddTimer("Tea", 1, false, second);
                Assert.True(Harness.PumpUntil(() => Harness.SoundMode("Music0") == "playing", 3000));
                Harness.Pump(2600);
                Assert.Equal("stopped", Harness.SoundMode("Music0"));

                // With loop on, the same file starts again after it ends, so it is found playing
                // again after its length has passed.
                h.SetProperties(d => d.checkLoop.Checked = true);
                h.AddTimer("Egg", 1, false, second);
                Assert.True(Harness.PumpUntil(() => Harness.SoundMode("Music1") == "playing", 3000));
                Harness.Pump(1200);
                Assert.True(Harness.PumpUntil(() => Harness.SoundMode("Music1") == "playing", 2000));
            }
        }

        [Fact]
        public void AutoSilenceStopsTheSoundAfterItsMinutes()
        {
            using (Harness h = new Harness())
            {
                // An auto-silence of 2 minutes gives the silence timer an interval of 120000 ms.
                h.SetProperties(d => { d.checkSilence.Checked = true; d.textSilent.Text = "2"; });
                h.AddTimer("Tea", 1, false, h.MakeFile("ring.mp3", 16000000));
                Assert.True(Harness.PumpUntil(() => Harness.SoundMode("Music0") == "playing", 3000));
                Alarm tea = h.Live(0);
                Timer silence = Harness.TimerOf(tea, "m_autostoptimer");
                Assert.Equal(120000, silence.Interval);
                // Calling Timer.OnTick through reflection raises Tick at once, instead of waiting
                // two minutes.
                typeof(Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(silence, new object[] { EventArgs.Empty });
                Assert.Equal("", Harness.SoundMode("Music0"));
                Assert.False(h.Panel.isplayingsong());
                // After it acts, the silence timer field is cleared.
                Assert.Null(Harness.TimerOf(tea, "m_autostoptimer"));
            }
        }

        [Fact]
        public void MissingSoundFileShowsTheMciErrorAndThePanelGoesOn()
        {
            using (Harness h = new Harness())
            {
                // The sound file does not exist. The error message box is answered with Ok, and
                // the test waits for it.
                h.AddTimer("Tea", 1, false, Path.Combine(h.Dir, "gone.mp3"));
                h.Expect(Harness.Ok);
                Assert.True(Harness.PumpUntil(() => h.Messages.Count > 0, 4000));
                Assert.Contains("The specified file cannot be found. Check the path and file name.", h.Messages[0]);
                // Turning Tea off and adding another alarm afterwards shows the panel still works
                // after the failed sound.
                h.Panel.OnClick(h.List, h.Row(0), false);
                h.AddTimer("Egg", 30);
                Assert.Equal(new[] { "Tea\nOFF 00:00:01 Timer", "Egg\nON 00:00:30 Timer" }, h.Rows);
            }
        }
    }
}

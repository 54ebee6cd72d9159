/*
 * Checks how Alarm works out its timer interval and its date fields from what is set on it, with
 * no host involved. Each test builds an Alarm, sets its type and time fields, calls setTimer, and
 * then reads the results back through the getters. The types covered are the type-2 countdown, the
 * daily types 1 and 4, and the one-time type 5.
 */
using System;
using AlarmPanel;
using Xunit;

namespace AlarmPanel.Tests
{
    /// <summary>The rules by which an alarm's timer is armed.</summary>
    public class AlarmTests
    {
        /// <summary>
        /// Worked example: 1 h 2 min 5 s is 3600 + 120 + 5 = 3725 s, which gives an interval of
        /// 3725000 ms. The countdown counters keep the hours, minutes and seconds that were set.
        /// </summary>
        [Fact]
        public void TimerAlarmIntervalAndCountersComeFromItsHoursMinutesSeconds()
        {
            Alarm a = new Alarm();
            a.setType(2);
            a.setHour(1);
            a.setMin(2);
            a.setSec(5);
            a.setTimer();
            Assert.Equal(3725000, a.getInterval());
            Assert.Equal(new[] { 1, 2, 5 }, new[] { a.getCountHours(), a.getCountMinutes(), a.getCountSeconds() });
        }

        /// <summary>Arms a daily alarm for the given minute from now and returns the interval with the one expected, to the next hour:min:00.</summary>
        static Tuple<int, int> DailyInterval(int type, int minutesAhead)
        {
            // The expected value depends on now's second, so the whole attempt is redone if the
            // clock ticks to a new second between reading now and arming the alarm.
            while (true)
            {
                DateTime now = DateTime.Now;
                DateTime target = now.AddMinutes(minutesAhead);
                Alarm a = new Alarm();
                a.setType(type);
                a.setHour(target.Hour);
                a.setMin(target.Minute);
                a.setTimer();
                if (DateTime.Now.Second != now.Second)
                    continue;
                // The target is the current minute with its seconds zeroed, moved by minutesAhead.
                // For 0 or a negative offset a full day (1440 min) is added, because that time
                // today has already gone. Example: at 14:05:20 with -10, the target is 13:55:00
                // tomorrow.
                DateTime next = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0).AddMinutes(minutesAhead <= 0 ? minutesAhead + 1440 : minutesAhead);
                // The expected milliseconds run from now, truncated to whole seconds, up to the
                // target. In the example that is 23:49:40, or 85780000 ms.
                return Tuple.Create(a.getInterval(), (int)(next - new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second)).TotalMilliseconds);
            }
        }

        [Fact]
        public void DailyAlarmsAreArmedForTheNextTimeTheirHourAndMinuteCome()
        {
            // Offsets of 10, 0 and -10 minutes cover a time still to come today and two times
            // already reached, for both daily types.
            foreach (int type in new[] { 1, 4 })
                foreach (int ahead in new[] { 10, 0, -10 })
                {
                    Tuple<int, int> interval = DailyInterval(type, ahead);
                    Assert.Equal(interval.Item2, interval.Item1);
                }
        }

        [Fact]
        public void OneTimeAlarmMovesToNextYearOnlyWhenItsDateHasPassed()
        {
            DateTime now = DateTime.Now;
            Alarm passed = new Alarm(), coming = new Alarm();
            passed.setType(5);
            // The passed alarm takes day 1 of last month. In January it uses month 1 with day 0
            // instead, which must also count as already passed.
            passed.setMonth(now.Month == 1 ? 1 : now.Month - 1);
            passed.setDayofmonth(now.Month == 1 ? 0 : 1);
            passed.setTimer();
            DateTime tomorrow = now.AddDays(1);
            coming.setType(5);
            coming.setMonth(tomorrow.Month);
            coming.setDayofmonth(tomorrow.Day);
            // Coming's hour and minute are moved away from now. Its date is tomorrow, so it stays
            // ahead whatever the time, and its year is tomorrow's year.
            coming.setHour((now.Hour + 12) % 24);
            coming.setMin((now.Minute + 30) % 60);
            coming.setTimer();
            Assert.Equal(now.Year + 1, passed.getYear());
            Assert.Equal(tomorrow.Year, coming.getYear());
        }
    }
}

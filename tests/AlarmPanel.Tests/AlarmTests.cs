using AlarmPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlarmPanel.Tests
{
    public class AlarmTests
    {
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
    }
}

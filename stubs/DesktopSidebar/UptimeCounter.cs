// Stand-in for Windows' "System Up Time" performance counter (category "System"). Mono has no such
// category, so the host creates it in its own process and keeps its raw value at the machine's
// uptime in whole seconds, read from /proc/uptime.
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace DesktopSidebar
{
    public static class UptimeCounter
    {
        static PerformanceCounter counter;

        public static void Refresh()
        {
            if (counter == null)
            {
                if (!PerformanceCounterCategory.Exists("System"))
                {
                    CounterCreationDataCollection counters = new CounterCreationDataCollection();
                    counters.Add(new CounterCreationData("System Up Time", "Seconds since the machine started.",
                        PerformanceCounterType.NumberOfItems64));
                    PerformanceCounterCategory.Create("System", "Stand-in for the Windows System category.",
                        PerformanceCounterCategoryType.SingleInstance, counters);
                }
                counter = new PerformanceCounter("System", "System Up Time", false);
            }
            string uptime = File.ReadAllText("/proc/uptime").Split(' ')[0];
            counter.RawValue = (long)double.Parse(uptime, CultureInfo.InvariantCulture);
        }
    }
}

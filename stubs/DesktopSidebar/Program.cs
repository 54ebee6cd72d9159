// Stand-in for the sidebar host program: starts the sidebar window that loads the plug-ins found
// beside it. Usage: mono DesktopSidebar.exe [settings file]
using System;
using System.IO;
using System.Windows.Forms;

namespace DesktopSidebar
{
    public static class Program
    {
        public static readonly string DefaultSettingsPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DesktopSidebar", "settings.xml");

        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(new SidebarHost(args.Length > 0 ? args[0] : DefaultSettingsPath));
        }
    }
}

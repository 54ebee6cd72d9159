using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DesktopSidebar;

namespace AlarmPanel.Tests
{
    /// <summary>
    /// Starts the stand-in sidebar host on a settings file of its own and drives the panel as the host
    /// does. Modal dialogs and message boxes are answered from a timer by the steps queued with Expect;
    /// one that no step answers is cancelled after two seconds. Every message box text is recorded.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "alarmpanel-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Messages = new List<string>();
        readonly Queue<Action<Form>> steps = new Queue<Action<Form>>();
        readonly System.Windows.Forms.Timer watcher = new System.Windows.Forms.Timer();
        Form handled;
        DateTime seen;
        public SidebarHost Host;

        [DllImport("winmm.dll")]
        static extern int mciSendStringA(string command, StringBuilder ret, int length, int callback);

        public Harness()
        {
            Directory.CreateDirectory(Dir);
            watcher.Interval = 30;
            watcher.Tick += Watch;
            watcher.Start();
            Start();
        }

        public string SettingsPath { get { return Path.Combine(Dir, "settings.xml"); } }
        public Panel Panel { get { return (Panel)Host.Panel; } }
        public TextOutput Counter { get { return Panel.Controls.OfType<TextOutput>().Single(); } }
        public ListOutput List { get { return Panel.Controls.OfType<ListOutput>().Single(); } }
        public ListRow Row(int i) { return (ListRow)List.GetRow(i); }
        public string[] Rows { get { return Enumerable.Range(0, List.RowCount).Select(i => Row(i).Text).ToArray(); } }

        public void Start()
        {
            Host = new SidebarHost(SettingsPath);
            Host.Show();
            Pump(100);
        }

        public void Restart()
        {
            Host.Close();
            Start();
        }

        public void Expect(params Action<Form>[] answers)
        {
            foreach (Action<Form> a in answers)
                steps.Enqueue(a);
        }

        void Watch(object sender, EventArgs e)
        {
            Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (top == null || top == handled)
            {
                if (top != null && steps.Count == 0 && DateTime.Now - seen > TimeSpan.FromSeconds(2))
                    top.DialogResult = DialogResult.Cancel;
                return;
            }
            handled = top;
            seen = DateTime.Now;
            FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (text != null)
                Messages.Add((string)text.GetValue(top));
            if (steps.Count == 0)
                return;
            Action<Form> step = steps.Dequeue();
            top.BeginInvoke((MethodInvoker)delegate { step(top); });
        }

        public static void Ok(Form f) { f.DialogResult = DialogResult.OK; }
        public static void Yes(Form f) { f.DialogResult = DialogResult.Yes; }
        public static void Click(Form f, string button) { f.Controls.OfType<Button>().First(b => b.Text == button).PerformClick(); }

        public static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public static bool PumpUntil(Func<bool> done, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return done();
        }

        /// <summary>The items of the panel's menu at a point in panel coordinates.</summary>
        public string[] MenuAt(int y)
        {
            return Host.BuildContextMenu(new Point(10, y)).MenuItems.Cast<MenuItem>().Select(i => i.Text).Where(t => t != "-").ToArray();
        }

        /// <summary>Chooses a menu item at a point in panel coordinates, answering what it opens with the steps.
        /// Steps left when it returns (a dialog that closed too early) are dropped.</summary>
        public void Choose(string item, int y, params Action<Form>[] answers)
        {
            Expect(answers);
            Host.BuildContextMenu(new Point(10, y)).MenuItems.Cast<MenuItem>().Single(i => i.Text == item).PerformClick();
            Pump(50);
            steps.Clear();
        }

        /// <summary>A point inside row i, in panel coordinates.</summary>
        public int RowY(int i) { return List.Top + List.GetRowRect(Row(i)).top + 2; }

        public void AddTimer(string title, int sec, bool alert = true, string sound = null, string task = null)
        {
            Choose("Timer Alarm", 2, f =>
            {
                TimerSetDlg d = (TimerSetDlg)f;
                d.textTitle.Text = title;
                d.textSec.Text = sec.ToString();
                d.checkAlert.Checked = alert;
                d.textText.Text = title + " now";
                d.checkSound.Checked = sound != null;
                d.textSound.Text = sound ?? "";
                d.checkTask.Checked = task != null;
                d.textTask.Text = task ?? "";
                Click(d, "Set");
            });
        }

        public void SetProperties(Action<PropertiesDlg> change)
        {
            Expect(f => { change((PropertiesDlg)f); Click(f, "OK"); });
            Host.ShowProperties();
            Pump(50);
        }

        /// <summary>The live alarm with that id, as the panel holds it.</summary>
        public Alarm Live(int id)
        {
            AlarmArray alarms = (AlarmArray)typeof(Panel).GetField("alarms", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Panel);
            return (Alarm)alarms.GetAlarms()[id];
        }

        /// <summary>Runs what the alarm's timer runs when it goes off.</summary>
        public static void Fire(Alarm a)
        {
            typeof(Alarm).GetMethod("TimerEvent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(a, new object[] { null, EventArgs.Empty });
        }

        public static System.Windows.Forms.Timer TimerOf(Alarm a, string field)
        {
            return (System.Windows.Forms.Timer)typeof(Alarm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(a);
        }

        /// <summary>What the sound device of that alias reports: playing, stopped, or "" when it is not open.</summary>
        public static string SoundMode(string alias)
        {
            StringBuilder mode = new StringBuilder(30);
            mciSendStringA("status " + alias + " mode", mode, mode.Capacity, 0);
            return mode.ToString();
        }

        public string MakeFile(string name, int bytes)
        {
            string path = Path.Combine(Dir, name);
            File.WriteAllBytes(path, new byte[bytes]);
            return path;
        }

        /// <summary>A task script that writes its own name into the file it returns.</summary>
        public string MakeTask(out string output)
        {
            output = Path.Combine(Dir, "task.out");
            string path = Path.Combine(Dir, "task.sh");
            File.WriteAllText(path, "#!/bin/sh\necho ran > '" + output + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + path).WaitForExit();
            return path;
        }

        public T Open<T>() where T : Form { return Application.OpenForms.OfType<T>().LastOrDefault(); }

        public void Dispose()
        {
            if (!Host.IsDisposed)
                Host.Close();
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                f.Close();
            watcher.Dispose();
            Pump(20);
            Directory.Delete(Dir, true);
        }
    }
}

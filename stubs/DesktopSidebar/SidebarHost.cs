// Stand-in for the sidebar host program's window: it loads the plug-in found beside it, creates its
// panel in a narrow sidebar, and plays the host's part for it (caption, layout, menus, alerts,
// ticks, settings file). No skins, fading or HTML rendering.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace DesktopSidebar
{
    public class SidebarHost : Form, Sidebar, IPanelParent, IAlertManager
    {
        const int SidebarBuild = 1;
        const int PluginCookie = 1;
        const int PanelCookie = 1;

        delegate int SetParentHandler(int child, int parent);
        delegate int ClientToScreenHandler(IntPtr hwnd, ref tagPOINT pt);

        [DllImport("user32.dll")]
        static extern void RegisterUser32Host(SetParentHandler setParent, ClientToScreenHandler clientToScreen);

        // Kept in static fields so that the collector leaves the callbacks that user32 holds.
        static readonly SetParentHandler setParent = SetParentOf;
        static readonly ClientToScreenHandler clientToScreen = ClientToScreenOf;

        readonly string settingsPath;
        readonly XmlDocument settings = new XmlDocument();
        readonly Label caption = new Label();
        readonly Control panelArea = new Control();
        readonly ControlFactory factory = new ControlFactory();
        readonly HostObjects objects = new HostObjects();
        readonly Timer ticker = new Timer();
        readonly List<string> panelClasses = new List<string>();
        string panelClass;
        int lastMinute = DateTime.Now.Minute;

        public IPlugin Plugin;
        public IPanel Panel;

        public SidebarHost(string settingsPath)
        {
            this.settingsPath = settingsPath;
            Text = "Desktop Sidebar";
            StartPosition = FormStartPosition.Manual;
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            Bounds = new Rectangle(screen.Right - 240, screen.Top, 240, Math.Min(560, screen.Height));
            caption.Dock = DockStyle.Top;
            caption.Height = 22;
            caption.Font = new Font(Font, FontStyle.Bold);
            caption.TextAlign = ContentAlignment.MiddleLeft;
            caption.ContextMenu = new ContextMenu(new MenuItem[] { new MenuItem("Properties", delegate { ShowProperties(); }) });
            panelArea.Dock = DockStyle.Fill;
            panelArea.BackColor = SystemColors.Window;
            panelArea.Resize += delegate { ArrangePanels(); };
            Controls.Add(panelArea);
            Controls.Add(caption);

            RegisterUser32Host(setParent, clientToScreen);
            UptimeCounter.Refresh();
            if (File.Exists(settingsPath))
                settings.Load(settingsPath);
            else
                settings.AppendChild(settings.CreateElement("sidebar"));
            LoadPlugin();
            CreatePanel();
            ticker.Interval = 1000;
            ticker.Tick += OnTick;
            ticker.Start();
        }

        static int SetParentOf(int child, int parent)
        {
            Control c = Control.FromHandle(new IntPtr(child)), p = Control.FromHandle(new IntPtr(parent));
            if (c == null || p == null)
                return 0;
            c.Parent = p;
            return parent;
        }

        static int ClientToScreenOf(IntPtr hwnd, ref tagPOINT pt)
        {
            Control c = Control.FromHandle(hwnd);
            if (c == null)
                return 0;
            Point screen = c.PointToScreen(new Point(pt.x, pt.y));
            pt.x = screen.X;
            pt.y = screen.Y;
            return 1;
        }

        void LoadPlugin()
        {
            string folder = Path.GetDirectoryName(typeof(SidebarHost).Assembly.Location);
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                Type[] types;
                try { types = Assembly.LoadFrom(file).GetTypes(); }
                catch (BadImageFormatException) { continue; }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || !t.IsClass || t.IsAbstract || !typeof(IPlugin).IsAssignableFrom(t))
                        continue;
                    Plugin = (IPlugin)Activator.CreateInstance(t);
                    string author, email, description, homepage;
                    Plugin.Load(out author, out email, out description, out homepage, SidebarBuild, this,
                        new SettingsNode(settings.DocumentElement), PluginCookie);
                    return;
                }
            }
        }

        void CreatePanel()
        {
            IPanelCreator creator = Plugin as IPanelCreator;
            if (creator == null)
                return;
            foreach (string cls in panelClasses)
            {
                IPanel created = null;
                creator.CreatePanel(ref created, cls);
                if (created == null)
                    continue;
                XmlElement saved = null;
                foreach (XmlNode n in settings.DocumentElement.ChildNodes)
                    if (n is XmlElement && n.Name == "panel" && ((XmlElement)n).GetAttribute("class") == cls)
                        saved = (XmlElement)n;
                SettingsNode root = new SettingsNode(settings.DocumentElement);
                SettingsNode panelSettings = new SettingsNode(saved ?? settings.CreateElement("panel"));
                created.Create(panelArea.Handle.ToInt32(), this, this, objects, objects, root, panelSettings, root,
                    panelSettings, PanelCookie);
                Panel = created;
                panelClass = cls;
                Control panelControl = PanelControl();
                if (panelControl != null)
                {
                    HookRightClick(panelControl);
                    foreach (Control child in panelControl.Controls)
                        HookRightClick(child);
                    panelControl.ControlAdded += delegate(object s, ControlEventArgs e) { HookRightClick(e.Control); };
                }
                ArrangePanels();
                return;
            }
        }

        Control PanelControl()
        {
            IPanelWindow window = Panel as IPanelWindow;
            return window == null ? null : Control.FromHandle(window.GetHwnd());
        }

        void HookRightClick(Control c)
        {
            c.MouseUp += delegate(object sender, MouseEventArgs e)
            {
                if (e.Button != MouseButtons.Right)
                    return;
                Control source = (Control)sender;
                ContextMenu menu = BuildContextMenu(PanelControl().PointToClient(source.PointToScreen(e.Location)));
                if (menu == null)
                    return;
                // Details that the hover opened while the menu was up are closed with it.
                menu.Collapse += delegate { DetailsWindow.CloseAll(); };
                menu.Show(source, e.Location);
            };
        }

        /// <summary>Asks the panel for its menu at a point in panel coordinates; the chosen item goes to OnPrivateCommand.</summary>
        public ContextMenu BuildContextMenu(Point pt)
        {
            IPanelContextMenu source = Panel as IPanelContextMenu;
            if (source == null)
                return null;
            tagPOINT p = new tagPOINT();
            p.x = pt.X;
            p.y = pt.Y;
            return factory.TakeMenu(source.GetContextMenu(p), Panel as ICommandTarget);
        }

        public void ShowProperties()
        {
            IPanelProperties properties = Panel as IPanelProperties;
            if (properties != null)
                properties.ShowProperties(Handle.ToInt32());
        }

        public string Caption { get { return caption.Text; } }

        void OnTick(object sender, EventArgs e)
        {
            UptimeCounter.Refresh();
            bool minuteChanged = DateTime.Now.Minute != lastMinute;
            lastMinute = DateTime.Now.Minute;
            if (Panel != null)
                Panel.Tick(minuteChanged);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            ticker.Stop();
            if (Panel != null)
            {
                SaveConfiguration();
                Panel.Close();
                Panel = null;
            }
            if (Plugin != null)
                Plugin.Unload();
        }

        #region Sidebar
        public void RegisterPanel(string panelClass, string name, string description, int images, string image,
            string category, string unknown, string help, string options, int pluginCookie)
        {
            panelClasses.Add(panelClass);
        }

        public IControlFactory GetControlFactory() { return factory; }
        public IGlobalSettings GetGlobalSettings() { return objects; }
        public ISkinManager GetSkinManager() { return objects; }
        public IAlertManager GetAlertManager() { return this; }

        // The hdc arrives cut to 32 bits on 64-bit Mono, so the graphics object never draws through it.
        public IGraphics CreateGraphics(int hdc) { return new HostGraphics(null); }

        public void SaveConfiguration()
        {
            if (Panel == null)
                return;
            XmlDocument doc = new XmlDocument();
            XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("sidebar"));
            XmlElement node = (XmlElement)root.AppendChild(doc.CreateElement("panel"));
            node.SetAttribute("class", panelClass);
            Panel.Save(new SettingsBuilder(node), new SettingsBuilder(root));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(settingsPath)));
            doc.Save(settingsPath);
        }
        #endregion

        #region IPanelParent
        public void SetCaption(int cookie, string text) { caption.Text = text; }

        public void ArrangePanels()
        {
            IPanelWindow window = Panel as IPanelWindow;
            Control panelControl = PanelControl();
            if (panelControl == null)
                return;
            int width = panelArea.ClientSize.Width;
            panelControl.Width = width;
            panelControl.Height = window.GetFitHeight(width);
        }

        public void DrawPanelBackground(IGraphics graphics, int cookie) { ((HostGraphics)graphics).Clear(panelArea.BackColor); }

        public void DrawControlBackground(IGraphics graphics, int cookie, int hwnd) { ((HostGraphics)graphics).Clear(panelArea.BackColor); }

        public void ActivatePanel(int cookie) { Activate(); }
        #endregion

        public void ShowAlert(int hwnd, IAlert alert) { new AlertWindow(alert).Show(); }
    }
}

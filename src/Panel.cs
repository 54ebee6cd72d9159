/*
 * Runs an alarm list as a desktop sidebar panel, with a counter text output on top and a list
 * output below. Each list row stores its alarm's id in user data slot 0, and that id is how rows
 * are matched to the AlarmArray. Create builds the child controls and calls InitializeSettings to
 * read options and rebuild saved alarms. Save writes the options and alarms back in row order, and
 * ShowProperties edits the panel-wide options. Context-menu items from GetContextMenu come back
 * through OnPrivateCommand to add, edit, delete or clear alarms, and each of those paths keeps
 * activecount, panelid and the counter text in step. The public lowercase methods at the end
 * expose playing state, alert display and row refresh to the alarms that receive this panel
 * through setPanel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DesktopSidebar;

namespace AlarmPanel{

/// <summary>
/// This object is passed as the parent to the counter, the list and every details window, so their
/// callbacks arrive here. Counter and list callbacks share names and are told apart only by the
/// ITextOutput or IListOutput overload.
/// </summary>
public class Panel : System.Windows.Forms.UserControl, IPanel, IPanelWindow, IPanelProperties,
  IDetailsWndParent, IAlert, ITextOutputParent, IListOutputParent, ICommandTarget, IPanelContextMenu{
 private IPanelParent m_panelParent;
 /// <summary>
 /// Identifies this panel in every call made to m_panelParent (caption, background painting,
 /// activation).
 /// </summary>
 private int m_panelCookie;
 private Sidebar m_sidebar;
 private IPanelConfig m_config;
 /// <summary>
 /// The counter shows "Alarms: N" with the total count, and its details window gives the ON, OFF
 /// and available counts.
 /// </summary>
 private ITextOutput m_counter;
 private IListOutput m_alarmoutput;

 /// <summary>
 /// b_isPlaying and playingID are set through setplayinginfo. A click on the counter stops that
 /// alarm's timer and sound, and deleting or editing that alarm clears the flag. MAX caps the
 /// number of alarms that can be added. Lowering MAX below the current count removes nothing; it
 /// only blocks further adds.
 /// </summary>
 private bool b_isPlaying = false;
 private int playingID, MAX = 15;
 private bool looping = false;
 private bool dayfirst = false;
 private bool autosilence = true;
 private bool rtlEnabled = false;
 /// <summary>
 /// This starts at 1, but InitializeSettings sets it to 30 when the silence settings can't be read,
 /// and ShowProperties changes it only when auto-silence is checked.
 /// </summary>
 private int silencetime = 1;
 private string initMusicDir = "";

 /// <summary>
 /// Each flag is true from OnCreateDetailsWnd until OnCloseDetailsWnd for its window. details2id
 /// and details2row identify the alarm and row shown in the row details window, so Tick can refresh
 /// it.
 /// </summary>
 private bool details2Open = false, details1Open = false;
 private int details2id;
 private IListRow details2row = null;

 private IHTMLDetailsWnd hdetails1, hdetails2;
 private ITextDetailsWnd details1, details2;

 /// <summary>
 /// Selects the HTML form (hdetails1/hdetails2) or the text form (details1/details2) of both
 /// details windows. Every branch that reads it must pair the HTML fields with the HTML path and
 /// the text fields with the text path.
 /// </summary>
 private bool usehtml = false;

 /// <summary>
 /// alarms owns the Alarm objects, keyed by id. activecount is kept by hand as the number of alarms
 /// whose timer was started, and the counter details window uses it. panelid is the next id to hand
 /// out and goes back to 0 when the list is emptied. menupoint keeps the point where the context
 /// menu opened, for Edit and Delete.
 /// </summary>
 private AlarmArray alarms;
 private int activecount, panelid;
 private tagPOINT menupoint;

 /// <summary>
 /// Used once in Create to place this control's window inside the host window the sidebar supplies.
 /// </summary>
 [DllImport("user32.dll")]
 private extern static int SetParent(int hwndChild, int hwndNewParent);
 /// <summary>
 /// Turns a row's top-left corner from list-client coordinates into screen coordinates, so the row
 /// details window opens beside that row.
 /// </summary>
 [DllImport("user32.dll")]
 private static extern bool ClientToScreen(System.IntPtr hWnd, ref tagPOINT lpPoint);
 private System.ComponentModel.Container components = null;

 /// <summary>
 /// Nothing is set up here. Every member depends on Create having run first.
 /// </summary>
 public Panel() {
 }

 /// <summary>
 /// Releases only the designer container. The sidebar controls and the alarms are released in
 /// Close.
 /// </summary>
 protected override void Dispose(bool disposing) {
  if(disposing) {
   if(components!=null)
    components.Dispose();
  }
  base.Dispose(disposing);
 }

 #region Component Designer generated code
 /// <summary>
 /// Required method for Designer support - do not modify
 /// the contents of this method with the code editor.
 /// </summary>
 private void InitializeComponent() {
  this.Name = "Panel";
  this.Resize += new System.EventHandler(this.Panel_Resize);
  this.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel_Paint);
 }
 #endregion

 #region IPanel Members

 /// <summary>
 /// Order matters here. The window is re-parented before the children are created, because they are
 /// created with this.Handle as their parent. InitializeSettings runs after both outputs exist,
 /// because it sets the counter text and adds list rows. RTL is applied after the settings are
 /// read, and InitializeComponent comes last to hook Resize and Paint.
 /// </summary>
 public void Create(int hwndParent, Sidebar sidebar, IPanelParent parent,
   IPanelConfig config, ICanvas canvas, IXmlNode configRoot,
   IXmlNode panelConfig, IXmlNode settingsRoot, IXmlNode panelSettings,
   int cookie) {

  m_panelParent = parent;
  m_panelCookie = cookie;
  m_sidebar = sidebar;
  m_config = config;

  // Double-buffered user painting with a redraw on resize, so Panel_Paint repaints the full
  // background whenever the size changes.
  this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer |
   ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);

  panelid = 0;
  activecount = 0;
  // The alert text stays empty until showalertwnd sets it, so GetText returns "" before any alert.
  palertmsg = "";
  m_panelParent.SetCaption(m_panelCookie, "Alarm Panel");
  SetParent((int)this.Handle, hwndParent);
  // The array is built with MAX as it stands before InitializeSettings reads the saved max, which
  // is 15 unless changed.
  alarms = new AlarmArray(MAX);
  m_counter = sidebar.GetControlFactory().CreateTextOutput();
  m_counter.Init(sidebar.GetGlobalSettings(), sidebar.GetSkinManager(), this, true);
  m_counter.Create((int)this.Handle, true);
  m_alarmoutput = sidebar.GetControlFactory().CreateListOutput();
  m_alarmoutput.Init(sidebar.GetGlobalSettings(), sidebar.GetSkinManager(), this, true);
  m_alarmoutput.Create((int)this.Handle, true);
  // Rows are separated visually and wrap, because UpdateText puts the title and the schedule on
  // two lines.
  m_alarmoutput.ShowRowSeparator(true);
  m_alarmoutput.WrapText(true);
  // Loads the options and saved alarms. Saved alarms are added as rows and their timers started
  // here, before RTL is applied on the next lines.
  InitializeSettings(panelSettings);
  m_counter.SetRightToLeft(rtlEnabled);
  m_alarmoutput.SetRightToLeft(rtlEnabled);
  InitializeComponent();
 }

 /// <summary>
 /// Reading Handle creates the window if it doesn't exist yet. Any failure is reported and
 /// IntPtr.Zero is returned.
 /// </summary>
 public System.IntPtr GetHwnd() {
  try {
   return this.Handle;
  }
  catch(Exception ex) {
   MessageBox.Show("GetHwnd function\n" + ex);
   return System.IntPtr.Zero;
  }
 }

 /// <summary>
 /// The total is the counter's fit height plus the list's fit height at the given width.
 /// </summary>
 public int GetFitHeight(int width) {
  int height = 0;
  // The counter's fit height does not depend on width, while the list's does, because its rows
  // wrap.
  height += m_counter.GetFitHeight();
  height += m_alarmoutput.GetFitHeight(width);
  return height;
 }

 /// <summary>
 /// The alarms are cleared before the references are dropped. After this, alarms, m_counter and
 /// m_alarmoutput are null, so a later call to a method that uses them fails into that method's
 /// catch.
 /// </summary>
 public void Close() {
  try {
   alarms.ClearAlarms();
   alarms = null;
   m_alarmoutput.Close();
   m_counter.Close();
   m_alarmoutput = null;
   m_counter = null;
  }
  catch(Exception ex) {
   MessageBox.Show("Close function\n" + ex);
  }
 }

 /// <summary>
 /// While the row details window is open and the counter window is not, its contents are rebuilt on
 /// every tick, so the timer countdown and the uptime stay current. The minute flag is ignored and
 /// false is always returned.
 /// </summary>
 public bool Tick(bool minute) {

  if(details2Open && !details1Open)
    if(usehtml)
      setHTMLAlarmDetails(alarms.GetAlarmByID(details2id));
    else
      setTextAlarmDetails(alarms.GetAlarmByID(details2id));

  return false;
 }

 /// <summary>
 /// Writes the options first, then one node per alarm named alarm0 to alarmN-1. Flags are written
 /// as 0 or 1, which is what InitializeSettings checks for.
 /// </summary>
 public void Save(IXmlBuilder panelSettings, IXmlBuilder settingsRoot) {
  try {
   panelSettings.AddChild("max").AddAttribute("value", MAX.ToString());
   int val;
   if(looping)
    val = 1;
   else
    val = 0;
   panelSettings.AddChild("looping").AddAttribute("value", val.ToString());
   if(dayfirst)
    val = 1;
   else
    val = 0;
   panelSettings.AddChild("dayfirst").AddAttribute("value", val.ToString());
   if(rtlEnabled)
    val = 1;
   else
    val = 0;
   panelSettings.AddChild("rtlEnabled").AddAttribute("value", val.ToString());
   if(autosilence)
    val = 1;
   else
    val = 0;
   panelSettings.AddChild("silence").AddAttribute("value", val.ToString());
   panelSettings.AddChild("silencetime").AddAttribute("value", silencetime.ToString());
   panelSettings.AddChild("initMusicDir").AddAttribute("value", initMusicDir);
   // InitializeSettings uses numalarms as the loop bound for reading the alarm nodes.
   panelSettings.AddChild("numalarms").AddAttribute("value", alarms.GetCount().ToString());
   int num;
   IXmlBuilder alarmnode;
   Alarm curr;
   for(int n=0; n<alarms.GetCount(); n++) {
    // Alarms are saved in list row order, not dictionary order, so a reload rebuilds the rows in
    // the same order. Row n's user data gives the id to look up.
    num = m_alarmoutput.GetRow(n).GetUserData(0);
    curr = alarms.GetAlarmByID(num);
    alarmnode = panelSettings.AddChild("alarm" + n);
    // The id is written, but InitializeSettings does not read it back. It hands out ids again from
    // 0 by position.
    alarmnode.AddAttribute("id", curr.getId().ToString());
    alarmnode.AddAttribute("type", curr.getType().ToString());
    alarmnode.AddAttribute("title", curr.getTitle());
    // The attributes depend on the type. Types 1 and 2 store hour and min, with sec for type 2.
    // Type 3 stores days, hour and min. Type 4 stores hour, min and weekdays0 to weekdays6. Type 5
    // stores month, dayofmonth, hour, min and year.
    if((curr.getType()==1) || (curr.getType()==2)) {
     alarmnode.AddAttribute("hour", curr.getHour().ToString());
     alarmnode.AddAttribute("min", curr.getMin().ToString());
     if(curr.getType()==2)
      alarmnode.AddAttribute("sec", curr.getSec().ToString());
    } else if(curr.getType()==3) {
     alarmnode.AddAttribute("days", curr.getDays().ToString());
     alarmnode.AddAttribute("hour", curr.getHour().ToString());
     alarmnode.AddAttribute("min", curr.getMin().ToString());
    } else if(curr.getType()==4) {
     alarmnode.AddAttribute("hour", curr.getHour().ToString());
     alarmnode.AddAttribute("min", curr.getMin().ToString());
     int[] weekdays = curr.getWeekdays();
     for(int x=0;x<7;x++)
      alarmnode.AddAttribute("weekdays" + x, weekdays[x].ToString());
    } else if(curr.getType()==5) {
      alarmnode.AddAttribute("month", curr.getMonth().ToString());
      alarmnode.AddAttribute("dayofmonth", curr.getDayofmonth().ToString());
      alarmnode.AddAttribute("hour", curr.getHour().ToString());
      alarmnode.AddAttribute("min", curr.getMin().ToString());
      alarmnode.AddAttribute("year", curr.getYear().ToString());
    }

    if(curr.isEnabled())
     val = 1; //save as on
    else
     val = 0; //save as off
    alarmnode.AddAttribute("enabled", val.ToString());

    // The alert text, song path and task path are written only when their flag is on, and the
    // loader reads each one only when its flag is 1.
    if(curr.isShowAlert()) {
     val = 1; //save as on
     alarmnode.AddAttribute("showalert", val.ToString());
     alarmnode.AddAttribute("alertText", curr.getAlertText());
    }else {
     val = 0; //save as off
     alarmnode.AddAttribute("showalert", val.ToString());
    }
    if(curr.isPlaySong()) {
     val = 1; //save as on
     alarmnode.AddAttribute("playsong", val.ToString());
     alarmnode.AddAttribute("songPath", curr.getSongPath());
    }else {
     val = 0; //save as off
     alarmnode.AddAttribute("playsong", val.ToString());
    }
    if(curr.isRunTask()) {
     val = 1; //save as on
     alarmnode.AddAttribute("runtask", val.ToString());
     alarmnode.AddAttribute("taskPath",curr.getTaskPath());
    }else {
     val = 0; //save as off
     alarmnode.AddAttribute("runtask", val.ToString());
    }
   }
  }
  catch(Exception ex) {
   MessageBox.Show("Save function\n" + ex);
  }
 }
 #endregion

 #region IAlert Members
 /// <summary>
 /// Alert-source members. GetText returns the message that showalertwnd stored just before it asked
 /// the alert manager to show this panel's alert. GetIcon returns -1, and a click on the alert does
 /// nothing.
 /// </summary>
 void IAlert.OnClick() {}
 public int GetIcon() { return -1; }
 private string palertmsg;
 public string GetText() { return palertmsg; }
 #endregion

 #region ITextOutputParent Members
 #region general outputbox eventing
 /// <summary>
 /// Asks the panel parent to paint the area behind the counter's window.
 /// </summary>
 public void OnDrawBackground(ITextOutput output, IGraphics graphics) {
  try {
   m_panelParent.DrawControlBackground(graphics, m_panelCookie, output.GetHwnd());
  }
  catch(Exception ex) {
   MessageBox.Show("TextOutput OnDrawBackground function\n" + ex);
  }
 }
 /// <summary>
 /// A click on the counter silences the alarm that is currently playing. It stops that alarm's auto
 /// timer, then stops and closes its sound, then clears the flag. Nothing happens when no alarm is
 /// playing.
 /// </summary>
 public void OnClick(ITextOutput output, bool dblclk) {
  try {
   if(b_isPlaying) {
    alarms.StopAutoTimer(playingID);
    alarms.StopMP3Alarm(playingID);
    alarms.CloseMP3Alarm(playingID);
    b_isPlaying = false;
   }
  }
  catch(Exception ex) {
   MessageBox.Show("TextOutput OnClick function\n" + ex);
  }
 }
 public void OnMouseHover(ITextOutput output) { }
 public void OnMouseLeave(ITextOutput output) { }
 /// <summary>
 /// A new details window is built each time it is shown. Its figures come from the count,
 /// activecount and MAX. For example, 5 alarms with 3 active and MAX 15 give ON 3, OFF 2 and
 /// Available 10/15.
 /// </summary>
 public void OnShowDetails(ITextOutput output) {
  try {
   if(usehtml) {
    hdetails1 = m_sidebar.GetControlFactory().CreateHTMLDetailsWnd();
    ((IDetailsWnd)hdetails1).Init(m_sidebar.GetGlobalSettings(), m_sidebar.GetSkinManager(),
      m_config, this, "Alarm Details");
    tagPOINT p = new tagPOINT();
    tagSIZE sz = new tagSIZE();
    sz.cx = 384; sz.cy=140;
    ((IDetailsWnd)hdetails1).Create(m_counter.GetHwnd(), 1, ref p, ref sz);
    int b = alarms.GetCount();
    String head1;
    // In RTL mode the body element gets dir="rtl", so the HTML text runs right to left like the
    // controls.
    if(rtlEnabled)
      head1 = "<html><body dir=\"rtl\"><h5>";
    else
      head1 = "<html><body><h5>";
    String close = "</h5></body></html>";
    String body = "Total Alarms: " + b.ToString() + "<br />" +
    "Amount ON: " + activecount + "<br />" +
    "Amount OFF: " + (b - activecount) + "<br />" +
    "Available Alarms: " + (MAX-b) + "/" + MAX;
    hdetails1.Set(head1 + body + close);
    ((IDetailsWnd)hdetails1).Fade();
    m_counter.TakeoverDetails(hdetails1);
   }else {
    // Text form of the same summary. Set starts the content and each later line is appended after
    // a newline.
    details1 = m_sidebar.GetControlFactory().CreateTextDetailsWnd();
    ((IDetailsWnd)details1).Init(m_sidebar.GetGlobalSettings(), m_sidebar.GetSkinManager(), m_config,
      this, "Alarm Details");
    tagPOINT p = new tagPOINT();
    tagSIZE sz = new tagSIZE();
    sz.cx = 384; sz.cy=128;
    ((IDetailsWnd)details1).Create(m_counter.GetHwnd(), 1, ref p, ref sz);
    int b = alarms.GetCount();
    details1.Set("Total Alarms: " + b.ToString());
    details1.Append("\n");
    details1.Append("Amount ON: " + activecount);
    details1.Append("\n");
    details1.Append("Amount OFF: " + (b - activecount));
    details1.Append("\n");
    details1.Append("Available Alarms: " + (MAX - b) + "/" + MAX);
    ((IDetailsWnd)details1).Fade();
    m_counter.TakeoverDetails(details1);
   }
  }
  catch(Exception ex) {
   MessageBox.Show("TextOutput OnShowDetails function\n" + ex);
  }
 }
 #endregion
 #endregion

 #region IListOutputParent Members
 #region general outputlist eventing
 /// <summary>
 /// Asks the panel parent to paint the area behind the list's window.
 /// </summary>
 public void OnDrawBackground(IListOutput list, IGraphics graphics) {
  try {
   m_panelParent.DrawControlBackground(graphics, m_panelCookie, list.GetHwnd());
  }
  catch(Exception ex) {
   MessageBox.Show("ListOutput OnDrawBackground function\n" + ex);
  }
 }
 /// <summary>
 /// A click or double click on a row turns its alarm on or off. An enabled alarm has its timer
 /// stopped and activecount lowered. A disabled alarm is armed with setTimer and counted only if
 /// startTimer succeeds. The row text is refreshed in both successful cases, and the configuration
 /// is not saved here.
 /// </summary>
 public void OnClick(IListOutput list, IListRow row, bool dbclk) {
  try {
   int alias = row.GetUserData(0);
   Alarm curr;
   System.Collections.ArrayList ar = new System.Collections.ArrayList();
   // The alarm is found by scanning a copy of every value for the row's id, not by a direct
   // lookup.
   ar.AddRange(alarms.GetAlarms().Values);
   for(int z=0; z < ar.Count; z++) {
    curr = (Alarm)ar[z];
    if(curr.getId() == alias)
     if(curr.isEnabled()) {
      curr.stopTimer();
      activecount--;
      UpdateText(row, curr);
     }else {
      curr.setTimer();
      if(curr.startTimer()) {
       activecount++;
       UpdateText(row, curr);
      }else
       MessageBox.Show("Could not start timer.");
     }
   }
  }
  catch(Exception ex) {
   MessageBox.Show("ListOutput OnClick function\n" + ex);
  }
 }
 public void OnHover(IListOutput list, IListRow row) { }
 public void OnLeave(IListOutput list, IListRow row) { }
 /// <summary>
 /// Stores the row and id so Tick can keep the window's contents current while it is open. The
 /// window title is the alarm's title.
 /// </summary>
 public void OnShowDetails(IListOutput list, IListRow row) {
  try {
   details2row = row;
   int alias = row.GetUserData(0);
   Alarm curr = alarms.GetAlarmByID(alias);
   details2id = alias;

   if(usehtml) {
    hdetails2 = m_sidebar.GetControlFactory().CreateHTMLDetailsWnd();
    ((IDetailsWnd)hdetails2).Init(m_sidebar.GetGlobalSettings(), m_sidebar.GetSkinManager(),
      m_config, this, curr.getTitle());
    tagRECT rc = m_alarmoutput.GetRowRect(row);
    tagPOINT p = new tagPOINT();
    // The row's top-left corner in list-client coordinates becomes the window position after
    // ClientToScreen on the next lines.
    p.x = list.GetRowRect(row).left;
    p.y = list.GetRowRect(row).top;
    tagSIZE sz = new tagSIZE();
    sz.cx=384; sz.cy=160;
    ClientToScreen((System.IntPtr)list.GetHwnd(), ref p);
    ((IDetailsWnd)hdetails2).Create(m_alarmoutput.GetHwnd(), 0, ref p, ref sz);
    // Fills hdetails2 before Fade and TakeoverDetails, so the window appears with its contents
    // already in place.
    setHTMLAlarmDetails(curr);
    ((IDetailsWnd)hdetails2).Fade();
    // The list takes over the window together with the row it belongs to.
    m_alarmoutput.TakeoverDetails(hdetails2, details2row);
   }else {
    details2 = m_sidebar.GetControlFactory().CreateTextDetailsWnd();
    ((IDetailsWnd)details2).Init(m_sidebar.GetGlobalSettings(), m_sidebar.GetSkinManager(),
      m_config, this, curr.getTitle());
    tagRECT rc = m_alarmoutput.GetRowRect(row);
    tagPOINT p = new tagPOINT();
    p.x = list.GetRowRect(row).left;
    p.y = list.GetRowRect(row).top;
    tagSIZE sz = new tagSIZE();
    sz.cx = 384; sz.cy=160;
    ClientToScreen((System.IntPtr)list.GetHwnd(), ref p);
    ((IDetailsWnd)details2).Create(m_alarmoutput.GetHwnd(), 0, ref p, ref sz);
    // Needs details2 to be assigned first, because setTextAlarmDetails writes straight into it.
    setTextAlarmDetails(curr);
    ((IDetailsWnd)details2).Fade();
    m_alarmoutput.TakeoverDetails(details2, details2row);
   }
  }
  catch(Exception ex) {
   MessageBox.Show("ListOutput OnShowDetails function\n" + ex);
  }
 }
 #endregion

 public void OnScrolled(IListOutput list) { }
 #endregion

 #region private details2 methods
  /// <summary>
  /// Builds the row details text in details2, which must already exist. The type line is Set, so it
  /// replaces any earlier contents, and every later line is appended after a newline. Only the
  /// first matching branch of the actions chain is used, so exactly one Actions line appears when
  /// at least one action is on.
  /// </summary>
  private void setTextAlarmDetails(Alarm a) {
   if(a.getType()==1)
    details2.Set("Type: Daily Alarm");
   else if(a.getType()==2)
    details2.Set("Type: Timer Alarm");
   else if(a.getType()==3)
    details2.Set("Type: Uptime Alarm");
   else if(a.getType()==4)
    details2.Set("Type: Custom Daily Alarm");
   else if(a.getType()==5)
    details2.Set("Type: One Time Only Alarm");

   if(a.isShowAlert() && a.isPlaySong() && a.isRunTask()) {
    details2.Append("\n");
    details2.Append("Actions: Alert Window, Plays Sound, Runs Task");
   } else if(a.isShowAlert() && a.isPlaySong()) {
    details2.Append("\n");
    details2.Append("Actions: Alert Window, Plays Sound");
   } else if(a.isShowAlert() && a.isRunTask()) {
    details2.Append("\n");
    details2.Append("Actions: Alert Window, Runs Task");
   } else if(a.isPlaySong() && a.isRunTask()) {
    details2.Append("\n");
    details2.Append("Actions: Plays Sound, Runs Task");
   } else if(a.isShowAlert()) {
    details2.Append("\n");
    details2.Append("Actions: Alert Window");
   } else if(a.isPlaySong()) {
    details2.Append("\n");
    details2.Append("Actions: Plays Sound");
   } else if(a.isRunTask()) {
    details2.Append("\n");
    details2.Append("Actions: Runs Task");
   }

   if(a.isShowAlert() && a.getAlertText() != null) {
    details2.Append("\n");
    details2.Append("Alert Text: " + a.getAlertText());
   }
   if(a.isPlaySong() && a.getSongPath() != null) {
      details2.Append("\n");
      // Only the file name after the last backslash is shown, so "C:\Music\wake.mp3" appears as
      // "wake.mp3". With no backslash, LastIndexOf returns -1 and Substring(0) keeps the whole
      // path.
      int pos = a.getSongPath().LastIndexOf('\\');
      string output = a.getSongPath().Substring(pos + 1);
      details2.Append("Sound: " +  output);
   }
   if(a.isRunTask() && a.getTaskPath() != null) {
      details2.Append("\n");
      int pos = a.getTaskPath().LastIndexOf('\\');
      string output = a.getTaskPath().Substring(pos + 1);
      details2.Append("Task: " +  output);
   }

   // Hours are not padded, but minutes and seconds are padded to two digits, so 1 hour, 5 minutes
   // and 9 seconds left shows as "1:05:09".
   if(a.getType()==2 && a.isEnabled()) {
    details2.Append("\n");
    String output = "" + a.getCountHours() + ":";
    int temp = a.getCountMinutes();
    if(temp < 10) output = output + "0" + temp + ":";
    else output = output + temp + ":";

    temp = a.getCountSeconds();
    if(temp < 10) output = output + "0" + temp;
    else output = output + temp;
    details2.Append("Remaining time: " + output);
   }
   else if(a.getType()==3 && a.isEnabled()) {
    details2.Append("\n");
    details2.Append("Current Uptime: " + getCurrentUptime());
   }
  }

  /// <summary>
  /// Same content as setTextAlarmDetails, built as one HTML string with &lt;br /&gt; between lines
  /// and written to hdetails2 with Set, so that window must exist. The RTL choice is applied to the
  /// body as in the counter window.
  /// </summary>
  private void setHTMLAlarmDetails(Alarm a) {
   String head2;
   if(rtlEnabled)
    head2 = "<html><body dir=\"rtl\"><h5>";
   else
    head2 = "<html><body><h5>";
   String close = "</h5></body></html>";
   String body = "";
   if(a.getType()==1)
    body = "Type: Daily Alarm<br />";
   else if(a.getType()==2)
    body = "Type: Timer Alarm<br />";
   else if(a.getType()==3)
    body = "Type: Uptime Alarm<br />";
   else if(a.getType()==4)
    body = "Type: Custom Daily Alarm<br />";
   else if(a.getType()==5)
    body = "Type: One Time Only Alarm<br />";

   if(a.isShowAlert() && a.isPlaySong() && a.isRunTask()) {
    body = body + "Actions: Alert Window, Plays Sound, Runs Task<br />";
   } else if(a.isShowAlert() && a.isPlaySong()) {
    body = body + "Actions: Alert Window, Plays Sound<br />";
   } else if(a.isShowAlert() && a.isRunTask()) {
    body = body + "Actions: Alert Window, Runs Task<br />";
   } else if(a.isPlaySong() && a.isRunTask()) {
    body = body + "Actions: Plays Sound, Runs Task<br />";
   } else if(a.isShowAlert()) {
    body = body + "Actions: Alert Window<br />";
   } else if(a.isPlaySong()) {
    body = body + "Actions: Plays Sound<br />";
   } else if(a.isRunTask()) {
    body = body + "Actions: Runs Task<br />";
   }

   if(a.isShowAlert() && a.getAlertText() != null) {
    body = body + "Alert Text: " + a.getAlertText() + "<br />";
   }
   if(a.isPlaySong() && a.getSongPath() != null) {
      // Shortens paths to the file name the same way as the text form.
      int pos = a.getSongPath().LastIndexOf('\\');
      string output = a.getSongPath().Substring(pos + 1);
      body = body + "Sound: " + output + "<br />";
   }
   if(a.isRunTask() && a.getTaskPath() != null) {
      int pos = a.getTaskPath().LastIndexOf('\\');
      string output = a.getTaskPath().Substring(pos + 1);
      body = body + "Task: " + output + "<br />";
   }
   if(a.getType()==2 && a.isEnabled()) {
    String output = "" + a.getCountHours() + ":";
    int temp = a.getCountMinutes();
    if(temp < 10) output = output + "0" + temp + ":";
    else output = output + temp + ":";

    temp = a.getCountSeconds();
    if(temp < 10) output = output + "0" + temp;
    else output = output + temp;
    body = body + "Remaining time: " + output + "<br />";
   }
   else if(a.getType()==3 && a.isEnabled()) {
    body = body + "Current Uptime: " + getCurrentUptime() + "<br />";
   }
   hdetails2.Set(head2 + body + close);
  }

 #endregion

 #region IPanelProperties Members
 /// <summary>
 /// Fills the dialog from the current fields and applies them only when the dialog returns OK. On
 /// Cancel nothing changes and nothing is saved.
 /// </summary>
 public void ShowProperties(int hwnd) {
  PropertiesDlg d = new PropertiesDlg(alarms.GetCount());
  d.textMax.Text = Convert.ToString(MAX);
  if(looping)
   d.checkLoop.Checked = true;
  else
   d.checkLoop.Checked = false;

  if(dayfirst)
   d.checkDayfirst.Checked = true;
  else
   d.checkDayfirst.Checked = false;

  if(rtlEnabled)
   d.checkRTL.Checked = true;
  else
   d.checkRTL.Checked = false;

  if(autosilence)
    d.checkSilence.Checked = true;
  else
   d.checkSilence.Checked = false;
  // Called directly with null arguments after checkSilence has been set, so it runs against the
  // box's current state.
  d.silence_enable(null, null);
  d.textSilent.Text = silencetime.ToString();
  d.textMusicInit.Text = initMusicDir;

  if(d.ShowDialog() == DialogResult.OK) {
    // The new MAX takes effect on later adds only, through the checks in OnPrivateCommand and
    // AddAlarm.
    MAX = Convert.ToInt32(d.textMax.Text);
    if(d.checkLoop.Checked)
      looping = true;
    else
      looping = false;
    if(d.checkDayfirst.Checked)
      dayfirst = true;
    else
      dayfirst = false;
    if(d.checkRTL.Checked)
      rtlEnabled = true;
    else
      rtlEnabled = false;
    // When auto-silence is unchecked, silencetime keeps its old value instead of being read from
    // the box.
    if(d.checkSilence.Checked) {
      autosilence = true;
      silencetime = Convert.ToInt32(d.textSilent.Text);
    }else
      autosilence = false;
    initMusicDir = d.textMusicInit.Text;

    Alarm curr = null;

    // Only one-time rows are redrawn, because their date is the only row text that depends on
    // dayfirst. Rows and alarms are kept one to one, so the count bounds the row index.
    for(int x=0; x < alarms.GetCount(); x++) {
      IListRow r = m_alarmoutput.GetRow(x);
      int alias = r.GetUserData(0);
      curr = alarms.GetAlarmByID(alias);
      if(curr.getType()==5)
        UpdateText(r, curr);
    }

    if(rtlEnabled) {
      m_counter.SetRightToLeft(true);
      m_alarmoutput.SetRightToLeft(true);
    } else {
      m_counter.SetRightToLeft(false);
      m_alarmoutput.SetRightToLeft(false);
    }

   // Persists the new options through the sidebar, which in turn leads to Save.
   m_sidebar.SaveConfiguration();
  }
 }
 #endregion

 #region IDetailsWndParent Members

 /// <summary>
 /// Matches the window being created against the stored references to decide which flag to set. The
 /// cast follows usehtml, so the text and HTML references are never compared against each other.
 /// </summary>
 public void OnCreateDetailsWnd(Object o) {
  if(!usehtml) {
    if((ITextDetailsWnd)o == details2)
      details2Open = true;
    else if((ITextDetailsWnd)o == details1)
      details1Open = true;
   }else {
    if((IHTMLDetailsWnd)o == hdetails2)
      details2Open = true;
    else if((IHTMLDetailsWnd)o == hdetails1)
      details1Open = true;
   }
 }

 /// <summary>
 /// Clears the flag and drops the reference, so Tick stops refreshing and the next OnShowDetails
 /// creates a fresh window.
 /// </summary>
 public void OnCloseDetailsWnd(Object o) {
  if(!usehtml) {
    if((ITextDetailsWnd)o == details2) {
     details2Open = false;
     details2 = null;
    }else if((ITextDetailsWnd)o == details1) {
     details1Open = false;
     details1 = null;
    }
  }else {
    if((IHTMLDetailsWnd)o == hdetails2) {
     details2Open = false;
     hdetails2 = null;
    }else if((IHTMLDetailsWnd)o == hdetails1) {
     details1Open = false;
     hdetails1 = null;
    }
  }
 }

 #endregion

 #region IPanelContextMenu Members

 /// <summary>
 /// Builds the right-click menu from where the click lands. Over the counter, with alarms present,
 /// it offers Clear List and Clear Disabled. Lower down, near the rows, it offers Edit and Delete.
 /// The five add items always appear. The ids set here are the ones OnPrivateCommand switches on.
 /// </summary>
 System.IntPtr IPanelContextMenu.GetContextMenu(tagPOINT pt) {
  System.IntPtr hMenu = System.IntPtr.Zero;
  try {
    bool showdaily=true, showcustom=true, showtimer=true, showuptime=true, showonetime=true;
    bool showdelete=false, showedit=false;
    bool showclearall=false, showcleardisabled=false;
    int pos = 0;
    // Kept so the Edit and Delete commands can find the row under the click later. Each time the
    // menu opens this value is replaced, so the shift applied in OnPrivateCommand never builds up.
    menupoint = pt;

    tagRECT rectCounter = m_counter.GetControlRect();
    IControlFactory f = m_sidebar.GetControlFactory();
    hMenu = f.CreatePopupMenu();

    // pt.y is checked against the counter's bottom. On an empty panel neither branch runs, so only
    // the add items are shown.
    if(alarms.GetCount() != 0 && pt.y <= rectCounter.bottom) {
      showclearall = true;
      showcleardisabled = true;
    } else if(alarms.GetCount() != 0) {
      // Edit and Delete appear only when the point is no lower than the bottom of the last row
      // plus 13.
      if(pt.y <= (m_alarmoutput.GetRowRect(m_alarmoutput.GetRow(alarms.GetCount() - 1)).bottom + 13)) {
        showdelete = true;
        showedit = true;
      }
    }

    if(showclearall)
      f.InsertMenuItem((int)hMenu, pos++, "Clear List", 101);
    if(showcleardisabled)
      f.InsertMenuItem((int)hMenu, pos++, "Clear Disabled", 102);
    if(showedit)
      f.InsertMenuItem((int)hMenu, pos++, "Edit", 121);
    if(showdelete)
      f.InsertMenuItem((int)hMenu, pos++, "Delete", 120);
    // The separator after the management items is added only when at least one of them is shown,
    // and pos keeps the items in the order they are inserted.
    if(showclearall || showedit || showdelete)
      f.InsertMenuSeparator((int)hMenu, pos++);

    if(showdaily)
      f.InsertMenuItem((int)hMenu, pos++, "Daily Alarm", 111);
    if(showtimer)
      f.InsertMenuItem((int)hMenu, pos++, "Timer Alarm", 112);
    if(showuptime)
      f.InsertMenuItem((int)hMenu, pos++, "Uptime Alarm", 113);
    if(showcustom)
      f.InsertMenuItem((int)hMenu, pos++, "Custom Daily Alarm", 114);
    if(showonetime)
      f.InsertMenuItem((int)hMenu, pos++, "One Time Only Alarm", 115);
    f.InsertMenuSeparator((int)hMenu, pos++);
  }
  catch(Exception ex) { MessageBox.Show("GetContextMenu function\n" + ex); }
  return hMenu;
 }

 #endregion

 #region ICommandTarget Members

 public void OnUpdatePrivateCommand(int id, IUpdateUI pAction) {}
 public void OnCommand(string cmdName) {}
 public void OnUpdateCommand(string cmdName, IUpdateUI pAction) {}

 /// <summary>
 /// Dispatches the menu ids. The cap check comes first in the else chain, so an add command (111 to
 /// 115) is refused whenever the count already equals MAX. For example, with MAX 15 and 15 alarms,
 /// 15 + 1 &gt; 15 shows the message and no dialog opens.
 /// </summary>
 public void OnPrivateCommand(int id) {
 try {
  if(id >= 111 && id <= 115 && alarms.GetCount()+1 > MAX)

   MessageBox.Show("You have reached the maximum number (" + MAX + ") of alarms available." +
    "\nYou can increase the number of available alarms in the Panel Properties dialog.");

  else if(id == 101) {//clear all
   try {
    if(MessageBox.Show("Are you sure you want to clear all alarms?", "Confirm Clear All",
     MessageBoxButtons.YesNo) == DialogResult.Yes)
    {
     // Clearing everything also resets panelid, so new ids start again at 0, and clears the
     // playing flag, because no alarm remains to match it.
     alarms.ClearAlarms();
     m_alarmoutput.Clear();
     activecount = 0;
     panelid = 0;
     b_isPlaying = false;
     UpdateCounter();
    }
   }
   catch(Exception ex) {MessageBox.Show("Clear all error \n" + ex);}
  } else if(id == 102) { //clear disabled
   try {
    if(MessageBox.Show("Are you sure you want to clear all disabled alarms?", "Confirm Clear Disabled",
     MessageBoxButtons.YesNo) == DialogResult.Yes)
    {
     int alias, treecount;
     IListRow curr;
     ArrayList deletes = new ArrayList();
     // The values are copied into an ArrayList first, because alarms are deleted from the
     // collection while this loop runs.
     deletes.AddRange(alarms.GetAlarms().Values);
     treecount = alarms.GetCount();
     for(int x=0; x < deletes.Count; x++) {
      if(!((Alarm)deletes[x]).isEnabled()) {
        alias = ((Alarm)deletes[x]).getId();
        alarms.DeleteAlarmByID(alias);
        // Finds the row holding the deleted id and removes it. treecount drops with each removal,
        // so the row index stays within the rows that still exist. Only disabled alarms go, so
        // activecount and panelid stay as they are.
        for(int y=0; y < treecount; y++) {
         curr = m_alarmoutput.GetRow(y);
         if(curr.GetUserData(0) == alias) {
          m_alarmoutput.Delete(curr);
          treecount--;
          break;
         }
        }
      }
     }
     UpdateCounter();
    }
   }
   catch(Exception ex) { MessageBox.Show("Clear Disabled funtion:\n" + ex); }
  }else if(id == 111)
   ShowDailySetDlg();
  else if(id == 112)
   ShowTimerSetDlg();
  else if(id == 113)
   ShowUptimeSetDlg();
  else if(id == 114)
   ShowCustomSetDlg();
  else if(id == 115)
   ShowOneTimeSetDlg();
  else if(id == 120) {
   // Delete and Edit both shift menupoint down into list coordinates before looking up the row
   // under it.
   tagRECT rctemp = m_counter.GetControlRect();
   // menupoint is in panel coordinates, but the list sits below the counter. Subtracting the
   // counter height gives list coordinates: a click at y=50 under a counter 20 tall becomes y=30
   // in the list.
   menupoint.y = menupoint.y - (rctemp.bottom - rctemp.top);
   DeleteAlarm(m_alarmoutput.GetRowFromPoint(menupoint));
  }else if(id == 121) {
   tagRECT rctemp = m_counter.GetControlRect();
   menupoint.y = menupoint.y - (rctemp.bottom - rctemp.top);
   EditAlarm(m_alarmoutput.GetRowFromPoint(menupoint));
  }
 }
 catch(Exception ex) { MessageBox.Show("OnPrivateCommand function\n" + ex); }
 }
 public int GetPrivateCommandImage(int id) { return -1; }
 #endregion

 #region private main panel methods
 /// <summary>
 /// Reads the settings in separate groups, each with its own try, so one missing group falls back
 /// to defaults without affecting the others. If max, looping or dayfirst fails, all four
 /// first-group values go back to defaults, including a MAX that had already parsed. A missing
 /// rtlEnabled alone only turns RTL off, through the nested try.
 /// </summary>
 private void InitializeSettings(IXmlNode root) {
  m_counter.SetText("Alarms: 0");
  panelid = 0;
  int val;
  try {
   MAX = Int32.Parse(root.GetNode("max/").GetAttribute("value"));
   val = Int32.Parse(root.GetNode("looping/").GetAttribute("value"));
   if(val == 1)
    looping = true;
   else
    looping = false;
   val = Int32.Parse(root.GetNode("dayfirst/").GetAttribute("value"));
   if(val == 1)
    dayfirst = true;
   else
    dayfirst = false;
   try {
    val = Int32.Parse(root.GetNode("rtlEnabled/").GetAttribute("value"));
    if(val == 1)
      rtlEnabled = true;
    else
      rtlEnabled = false;
   }catch {
    rtlEnabled = false;
   }
  }
  catch {
   MAX = 15;
   looping = false;
   dayfirst = false;
   rtlEnabled = false;
  }
  // When either silence value is missing, auto-silence is turned off and silencetime becomes 30.
  try {
   val = Int32.Parse(root.GetNode("silence/").GetAttribute("value"));
   if(val == 1)
    autosilence = true;
   else
    autosilence = false;
   silencetime = Int32.Parse(root.GetNode("silencetime/").GetAttribute("value"));
  }
  catch {
   autosilence = false;
   silencetime = 30;
  }
  try {
   initMusicDir = root.GetNode("initMusicDir/").GetAttribute("value");
  }
  catch {
   initMusicDir = "";
  }

  try {
   // Ids are handed out from 0 in node order through panelid, and the same value becomes the
   // alias, so a reload renumbers alarms 0, 1, 2 and so on.
   int num = Int32.Parse(root.GetNode("numalarms/").GetAttribute("value"));
   {
    IXmlNode curr;
    Alarm a;
    for(int n=0; n<num; n++) {
     a = new Alarm();
     curr = root.GetNode("alarm" + n + "/");
     a.setPanel(this);
     a.setId(panelid);
     a.setAlias(panelid++);
     a.setType(Int32.Parse(curr.GetAttribute("type")));
     a.setTitle(curr.GetAttribute("title"));
     // The attributes read for each type mirror the ones Save writes for that type.
     if(a.getType()==1 || a.getType()==2) {
      a.setHour(Int32.Parse(curr.GetAttribute("hour")));
      a.setMin(Int32.Parse(curr.GetAttribute("min")));
      if(a.getType()==2)
       a.setSec(Int32.Parse(curr.GetAttribute("sec")));
     } else if(a.getType() == 3) {
      a.setDays(Int32.Parse(curr.GetAttribute("days")));
      a.setHour(Int32.Parse(curr.GetAttribute("hour")));
      a.setMin(Int32.Parse(curr.GetAttribute("min")));
     } else if(a.getType() == 4) {
      a.setHour(Int32.Parse(curr.GetAttribute("hour")));
      a.setMin(Int32.Parse(curr.GetAttribute("min")));
      int[] weekdays = new int[7];
      for(int x=0;x<7;x++) //sunday = weekday 0 - saturday = weekday 6
       weekdays[x] = Int32.Parse(curr.GetAttribute("weekdays" + x));
      a.setWeekdays(weekdays);
     } else if(a.getType() == 5) {
        a.setMonth(Int32.Parse(curr.GetAttribute("month")));
        a.setDayofmonth(Int32.Parse(curr.GetAttribute("dayofmonth")));
        a.setHour(Int32.Parse(curr.GetAttribute("hour")));
        a.setMin(Int32.Parse(curr.GetAttribute("min")));
        a.setYear(Int32.Parse(curr.GetAttribute("year")));
     }

     val = Int32.Parse(curr.GetAttribute("enabled"));

     if(val == 1)
      a.setEnabled(true);
     else
      a.setEnabled(false);

     val = Int32.Parse(curr.GetAttribute("showalert"));
     if(val == 1) {
      a.setShowAlert(true);
      a.setAlertText(curr.GetAttribute("alertText"));
     }else
      a.setShowAlert(false);

     val = Int32.Parse(curr.GetAttribute("playsong"));
     if(val == 1) {
      a.setPlaySong(true);
      a.setSongPath(curr.GetAttribute("songPath"));
     }else
      a.setPlaySong(false);

     // A node without a runtask attribute fails only this inner parse, so the alarm loads with its
     // task turned off instead of ending the whole load.
     try {
      val = Int32.Parse(curr.GetAttribute("runtask"));
      if(val == 1) {
        a.setRunTask(true);
        a.setTaskPath(curr.GetAttribute("taskPath"));
      }else
        a.setRunTask(false);
     }catch {
      a.setRunTask(false);
     }

     // AddSavedAlarm starts the timer for enabled alarms and adds the row.
     AddSavedAlarm(a);
    }
   }
  } catch { } // alarms read before a bad entry keep their ids, so panelid stays past them
 }

 /// <summary>
 /// Builds a daily alarm (type 1) from the dialog, with hour and minute starting at "0". Only the
 /// checked actions are set. The timer is armed and started before the alarm joins the panel, and
 /// an alarm whose timer fails to start is dropped. The id is assigned later, in AddAlarm.
 /// </summary>
 public void ShowDailySetDlg() {
 try {
  DailySetDlg d = new DailySetDlg(initMusicDir);
  Alarm a = new Alarm();
  d.textHour.Text = "0";
  d.textMin.Text = "0";

  if(d.ShowDialog() == DialogResult.OK) {
   a.setPanel(this);
   a.setType(1);
   a.setTitle(d.textTitle.Text);
   // A non-numeric hour or minute makes Int32.Parse throw, and the catch at the end reports it, so
   // no alarm is added.
   a.setHour(Int32.Parse(d.textHour.Text));
   a.setMin(Int32.Parse(d.textMin.Text));

   if(d.checkAlert.Checked) {
    a.setAlertText(d.textText.Text);
    a.setShowAlert(true);
   }
   if(d.checkSound.Checked) {
    a.setSongPath(d.textSound.Text);
    a.setPlaySong(true);
   }
   if(d.checkTask.Checked) {
    a.setTaskPath(d.textTask.Text);
    a.setRunTask(true);
   }

   a.setTimer();
   if(a.startTimer())  // Start the Alarm, and if successful, add the Alarm to the panel
    AddAlarm(a);
   else
    MessageBox.Show("Could not start timer. Alarm is being deleted.");
  }
 } catch(Exception ex) { MessageBox.Show("ShowDailySetDlg function\n" + ex); }
 }

 /// <summary>
 /// Same flow as ShowDailySetDlg for a countdown timer alarm (type 2), which adds seconds to the
 /// hour and minute.
 /// </summary>
 public void ShowTimerSetDlg() {
 try {
  TimerSetDlg d = new TimerSetDlg(initMusicDir);
  Alarm a = new Alarm();
  d.textHour.Text = "0";
  d.textMin.Text = "0";
  d.textSec.Text = "0";

  if(d.ShowDialog() == DialogResult.OK) {
   a.setPanel(this);
   a.setType(2);
   a.setTitle(d.textTitle.Text);
   a.setHour(Int32.Parse(d.textHour.Text));
   a.setMin(Int32.Parse(d.textMin.Text));
   a.setSec(Int32.Parse(d.textSec.Text));

   if(d.checkAlert.Checked) {
    a.setAlertText(d.textText.Text);
    a.setShowAlert(true);
   }
   if(d.checkSound.Checked) {
    a.setSongPath(d.textSound.Text);
    a.setPlaySong(true);
   }
   if(d.checkTask.Checked) {
    a.setTaskPath(d.textTask.Text);
    a.setRunTask(true);
   }


   a.setTimer();
   if(a.startTimer())
    AddAlarm(a);
   else
    MessageBox.Show("Could not start timer. Alarm is being deleted.");
  }
 } catch(Exception ex) { MessageBox.Show("ShowTimerSetDlg function\n" + ex); }
 }

 /// <summary>
 /// Same flow for an uptime alarm (type 3), given as days, hours and minutes. Here a failed start
 /// is reported as the trigger time having already passed.
 /// </summary>
 public void ShowUptimeSetDlg() {
 try {
  UptimeSetDlg d = new UptimeSetDlg(initMusicDir);
  Alarm a = new Alarm();
  d.textDays.Text = "0";
  d.textHour.Text = "0";
  d.textMin.Text = "0";

  if(d.ShowDialog() == DialogResult.OK) {
   a.setPanel(this);
   a.setType(3);
   a.setTitle(d.textTitle.Text);
   a.setDays(Int32.Parse(d.textDays.Text));
   a.setHour(Int32.Parse(d.textHour.Text));
   a.setMin(Int32.Parse(d.textMin.Text));

   if(d.checkAlert.Checked) {
    a.setAlertText(d.textText.Text);
    a.setShowAlert(true);
   }
   if(d.checkSound.Checked) {
    a.setSongPath(d.textSound.Text);
    a.setPlaySong(true);
   }
   if(d.checkTask.Checked) {
    a.setTaskPath(d.textTask.Text);
    a.setRunTask(true);
   }

   a.setTimer();
   if(a.startTimer())
    AddAlarm(a);
   else
    MessageBox.Show("Trigger time has already passed. Alarm is being deleted.");
  }
 } catch(Exception ex) { MessageBox.Show("ShowUptimeDialog function\n" + ex); }
 }

 /// <summary>
 /// Same flow for a custom daily alarm (type 4). Slot 0 of days is Sunday through slot 6 for
 /// Saturday, the order that Save, the loader and UpdateText use, and unchecked days stay 0.
 /// </summary>
 public void ShowCustomSetDlg() {
 try {
  int[] days = new int[7];
  CustomSetDlg d = new CustomSetDlg(initMusicDir);
  Alarm a = new Alarm();
  d.textHour.Text = "0";
  d.textMin.Text = "0";

  if(d.ShowDialog() == DialogResult.OK) {
   a.setPanel(this);
   a.setType(4);
   a.setTitle(d.textTitle.Text);
   a.setHour(Int32.Parse(d.textHour.Text));
   a.setMin(Int32.Parse(d.textMin.Text));
   if(d.checkMon.Checked) //monday
    days[1] = 1;
   if(d.checkTues.Checked) //tuesday
    days[2] = 1;
   if(d.checkWed.Checked) //wednesday
    days[3] = 1;
   if(d.checkThurs.Checked) //thursday
    days[4] = 1;
   if(d.checkFri.Checked) //friday
    days[5] = 1;
   if(d.checkSat.Checked) //saturday
    days[6] = 1;
   if(d.checkSun.Checked) //sunday
    days[0] = 1;
   a.setWeekdays(days);

   if(d.checkAlert.Checked) {
    a.setAlertText(d.textText.Text);
    a.setShowAlert(true);
   }
   if(d.checkSound.Checked) {
    a.setSongPath(d.textSound.Text);
    a.setPlaySong(true);
   }
   if(d.checkTask.Checked) {
    a.setTaskPath(d.textTask.Text);
    a.setRunTask(true);
   }

   a.setTimer();
   if(a.startTimer())
    AddAlarm(a);
   else
    MessageBox.Show("Could not start timer. Alarm is being deleted.");
  }
 } catch(Exception ex) { MessageBox.Show("ShowCustomDialog function\n" + ex); }
 }

 /// <summary>
 /// Same flow for a one-time alarm (type 5). The month and day boxes start at today's values.
 /// </summary>
 public void ShowOneTimeSetDlg() {
 try {
  OneTimeSetDlg d = new OneTimeSetDlg(initMusicDir);
  Alarm a = new Alarm();
  d.textMonth.Text = DateTime.Now.Month.ToString();
  d.textDay.Text = DateTime.Now.Day.ToString();
  d.textHour.Text = "0";
  d.textMin.Text = "0";

  if(d.ShowDialog() == DialogResult.OK) {
   a.setPanel(this);
   a.setType(5);
   a.setTitle(d.textTitle.Text);
   a.setMonth(Int32.Parse(d.textMonth.Text));
   a.setDayofmonth(Int32.Parse(d.textDay.Text));
   a.setHour(Int32.Parse(d.textHour.Text));
   a.setMin(Int32.Parse(d.textMin.Text));

   if(d.checkAlert.Checked) {
    a.setAlertText(d.textText.Text);
    a.setShowAlert(true);
   }
   if(d.checkSound.Checked) {
    a.setSongPath(d.textSound.Text);
    a.setPlaySong(true);
   }
   if(d.checkTask.Checked) {
    a.setTaskPath(d.textTask.Text);
    a.setRunTask(true);
   }

   a.setTimer();
   if(a.startTimer())
    AddAlarm(a);
   else
    MessageBox.Show("Could not start timer. Alarm is being deleted.");
  }
 } catch(Exception ex) { MessageBox.Show("ShowOneTimeSetDlg function\n" + ex); }
 }

 /// <summary>
 /// Checks the cap a second time, then gives the alarm the next id as both id and alias. The row's
 /// user data gets the same id, which links row and alarm. activecount goes up because every caller
 /// has already started the timer. The panel layout, counter and saved configuration are updated
 /// because the list has grown.
 /// </summary>
 private void AddAlarm(Alarm a) {
 try {
  if(alarms.GetCount() < MAX) {
   a.setId(panelid);
   a.setAlias(panelid);
   panelid++;
   IListRow r = m_alarmoutput.AddRow();
   UpdateText(r, a);
   r.SetUserData(0, a.getId());
   alarms.AddAlarm(a);
   activecount++;
   m_panelParent.ArrangePanels();
   UpdateCounter();
   m_sidebar.SaveConfiguration();
  }else
   MessageBox.Show("You have reached the maximum number (" + MAX + ") of alarms available.");
 }
 catch(Exception ex) { MessageBox.Show("AddAlarm function\n" + ex); }
 }

 /// <summary>
 /// Adds an alarm read by InitializeSettings, which has already set its id. Only an enabled alarm
 /// gets a timer, and it is counted only if the timer starts. Layout and saving are left out here
 /// because this runs while Create loads. Entries beyond MAX are refused one by one, so with MAX 15
 /// and 20 saved entries only the first 15 become rows.
 /// </summary>
 private void AddSavedAlarm(Alarm a) {
 try {
  if(alarms.GetCount() < MAX) {
   IListRow r = m_alarmoutput.AddRow();
   if(a.isEnabled()) {
    a.setTimer();
    if(a.startTimer())
     activecount++;
   }
   UpdateText(r, a);
   r.SetUserData(0, a.getId());
   alarms.AddAlarm(a);
   UpdateCounter();
  } else
   MessageBox.Show("You have reached the maximum number of alarms available.");
 }
 catch(Exception ex) { MessageBox.Show("AddSavedAlarm function\n" + ex); }
 }

 /// <summary>
 /// Adjusts activecount and the playing flag before the alarm goes, while it can still be read. Ids
 /// keep growing after deletes and restart at 0 only once the list is empty.
 /// </summary>
 private void DeleteAlarm(IListRow row) {
 try {
  int alias = row.GetUserData(0);
  if(alarms.GetAlarmByID(alias).isEnabled())
   activecount--;
  if(playingID == alias)
   b_isPlaying = false;
  alarms.DeleteAlarmByID(alias);
  m_alarmoutput.Delete(row);
  if(alarms.GetCount()==0)
   panelid = 0;
  m_panelParent.ArrangePanels();
  UpdateCounter();
  m_sidebar.SaveConfiguration();
 }
 catch(Exception ex) { MessageBox.Show("DeleteAlarm function\n" + ex); }
 }

 /// <summary>
 /// Puts the counter at the top at its fit height and gives the list the rest of the panel. With a
 /// panel 200 high and a counter 20 high, the list sits at y=20 and is 180 high.
 /// </summary>
 private void ArrangeChildren() {
  try {
   int fit = 0;
   this.SuspendLayout();
   fit = m_counter.GetFitHeight();
   m_counter.MoveWindow(0, 0, this.Size.Width, fit);
   int s = this.Size.Height - fit;
   m_alarmoutput.MoveWindow(0, fit, this.Size.Width, s);
   // Passing false skips an immediate layout pass, because both children are placed by hand above.
   this.ResumeLayout(false);
  }
  catch(Exception ex) { MessageBox.Show("ArrangeChildren function\n" + ex); }
 }
 #endregion

 #region private event handling methods
 private void Panel_Resize(object sender, System.EventArgs e) {
 try {
  // With ResizeRedraw also set in Create, a resize both repositions the children and repaints the
  // background.
  ArrangeChildren();
 }
 catch(Exception ex) { MessageBox.Show("Panel_Resize function\n" + ex); }
 }

 private void Panel_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
 try {
  // The device context from GetHdc is wrapped for the sidebar's drawing and handed back with
  // ReleaseHdc once the parent has painted the background.
  System.IntPtr hdc = e.Graphics.GetHdc();
  IGraphics graphics = m_sidebar.CreateGraphics((int)hdc);
  m_panelParent.DrawPanelBackground(graphics, m_panelCookie);
  e.Graphics.ReleaseHdc(hdc);
 }
 catch(Exception ex) { MessageBox.Show("Panel_Paint function\n" + ex); }
 }
 #endregion

 #region public and private other methods
 private void UpdateCounter() {
 try {
  // Shows the total number of alarms, enabled or not.
  m_counter.SetText("Alarms: " + alarms.GetCount());
 }
 catch(Exception ex) { MessageBox.Show("UpdateCounter function\n" + ex); }
 }

 /// <summary>
 /// Writes a row's two lines: the title, then ON or OFF with the schedule. Hour, minute and second
 /// are padded to two digits. Daily rows read "07:05 Daily", timer rows "00:10:00 Timer", and
 /// uptime rows show days first, as in "2.03:00 Uptime".
 /// </summary>
 private void UpdateText(IListRow r, Alarm a) {
  try {
   String hour, min, sec, output;
   if(a.getHour() < 10) hour = "0"+a.getHour();
   else hour = Convert.ToString(a.getHour());
   if(a.getMin() < 10) min = "0"+a.getMin();
   else min = Convert.ToString(a.getMin());
   if(a.getSec() < 10) sec = "0"+a.getSec();
   else sec = Convert.ToString(a.getSec());

   if(a.getType()==1) {
    if(a.isEnabled())
     r.SetText(a.getTitle() + "\nON " + hour + ":" + min + " Daily");
    else
     r.SetText(a.getTitle() + "\nOFF " + hour + ":" + min + " Daily");
   }else if(a.getType()==2) {
    if(a.isEnabled())
     r.SetText(a.getTitle() + "\nON " + hour + ":" + min + ":" + sec + " Timer");
    else
     r.SetText(a.getTitle() + "\nOFF " + hour + ":" + min + ":" + sec + " Timer");
   }else if(a.getType()==3) {
    if(a.isEnabled())
     r.SetText(a.getTitle() + "\nON " + a.getDays() + "." + hour + ":" + min + " Uptime");
    else
     r.SetText(a.getTitle() + "\nOFF " + a.getDays() + "." + hour + ":" + min + " Uptime");
   }else if(a.getType()==4) {
    // Lists the chosen weekdays from Sunday to Saturday as S, M, T, W, Th, F and Sa. A comma goes
    // before every letter except the first, so Sunday, Monday and Friday give "S,M,F", and no days
    // gives an empty string.
    output = "";
    int[] days = a.getWeekdays();
    if(days[0]==1)
     output = "S";
    if(days[1]==1 && output=="")
     output = "M";
    else if(days[1]==1)
     output += ",M";
    if(days[2]==1 && output=="")
     output = "T";
    else if(days[2]==1)
     output += ",T";
    if(days[3]==1 && output=="")
     output = "W";
    else if(days[3]==1)
     output += ",W";
    if(days[4]==1 && output=="")
     output = "Th";
    else if(days[4]==1)
     output += ",Th";
    if(days[5]==1 && output=="")
     output = "F";
    else if(days[5]==1)
     output += ",F";
    if(days[6]==1 && output=="")
     output = "Sa";
    else if(days[6]==1)
     output += ",Sa";

    if(a.isEnabled())
     r.SetText(a.getTitle() + "\nON " + hour + ":" + min + " " + output);
    else
     r.SetText(a.getTitle() + "\nOFF " + hour + ":" + min + " " + output);
   }else if(a.getType()==5) {
    String month, dom, year;
    if(a.getMonth()<10) month = "0" + a.getMonth();
    else month = Convert.ToString(a.getMonth());
    if(a.getDayofmonth()<10) dom = "0" + a.getDayofmonth();
    else dom = Convert.ToString(a.getDayofmonth());
    // Substring(2) keeps the last two digits of a four-digit year.
    year = "" + a.getYear();
    year = year.Substring(2);
    // dayfirst switches one-time rows between dd/mm/yy and mm/dd/yy.
    if(dayfirst) {      // if in dd/mm/yy format
     if(a.isEnabled())
      r.SetText(a.getTitle() + "\nON " + hour + ":" + min + " " + dom + "/" +
       month + "/" + year);
     else
      r.SetText(a.getTitle() + "\nOFF " + hour + ":" + min + " " + dom + "/" +
       month + "/" + year);
    } else {
     if(a.isEnabled())
      r.SetText(a.getTitle() + "\nON " + hour + ":" + min + " " + month + "/" +
       dom + "/" + year);
     else
      r.SetText(a.getTitle() + "\nOFF " + hour + ":" + min + " " + month + "/" +
       dom + "/" + year);
    }
   }
  }
  catch(Exception ex) { MessageBox.Show("UpdateText function\n" + ex); }
 }

 /// <summary>
 /// Fills the dialog for the row's alarm type from its current values. On OK, the old alarm is
 /// removed and a new one with the same type, id and alias is built, so the row's user data still
 /// points at it. If removal fails, the old object is reused. Unchecked actions are cleared to
 /// empty strings. The alarm goes back into the array whether or not its timer starts, but
 /// activecount rises only on success. The configuration is not saved here.
 /// </summary>
 private void EditAlarm(IListRow row) {
  try {
   int alias = row.GetUserData(0);
   Alarm a = alarms.GetAlarmByID(alias);
   if(a.getType()==1) { //Daily type Alarm
    DailySetDlg d = new DailySetDlg(initMusicDir);
    d.textTitle.Text = a.getTitle();
    d.textHour.Text = "" + a.getHour();
    d.textMin.Text = "" + a.getMin();

    if(a.isShowAlert()) {
     d.checkAlert.Checked = true;
     d.textText.Text = a.getAlertText();
    }
    if(a.isPlaySong()) {
     d.checkSound.Checked = true;
     d.textSound.Text = a.getSongPath();
    }
    if(a.isRunTask()) {
     d.checkTask.Checked = true;
     d.textTask.Text = a.getTaskPath();
    }

    if(d.ShowDialog() == DialogResult.OK) {
     // The old alarm stops counting as enabled, and the count is raised again below only if the
     // new timer starts.
     if(a.isEnabled())
      activecount--;
     if(!alarms.DeleteAlarmByID(alias))
       MessageBox.Show("Error deleting old alarm.");
     else {
      // The playing flag is cleared because the alarm being replaced may be the one making sound.
      if(playingID == alias)
       b_isPlaying = false;
      a = new Alarm();
      a.setType(1);
      a.setId(alias);
      a.setPanel(this);
      a.setAlias(alias);
     }
     a.setTitle(d.textTitle.Text);
     a.setHour(Int32.Parse(d.textHour.Text));
     a.setMin(Int32.Parse(d.textMin.Text));

     if(d.checkAlert.Checked) {
      a.setAlertText(d.textText.Text);
      a.setShowAlert(true);
     } else {
      a.setAlertText("");
      a.setShowAlert(false);
     }
     if(d.checkSound.Checked) {
      a.setSongPath(d.textSound.Text);
      a.setPlaySong(true);
     } else {
      a.setSongPath("");
      a.setPlaySong(false);
     }
     if(d.checkTask.Checked) {
      a.setTaskPath(d.textTask.Text);
      a.setRunTask(true);
     } else {
      a.setTaskPath("");
      a.setRunTask(false);
     }
     a.setTimer();
     if(!a.startTimer()) {
      MessageBox.Show("Could not start timer.");
      alarms.AddAlarm(a);
     } else {
      activecount++;
      alarms.AddAlarm(a);
     }
    }
   } else if(a.getType()==2) { //Timer type Alarm
    TimerSetDlg d = new TimerSetDlg(initMusicDir);
    d.textTitle.Text = a.getTitle();
    d.textHour.Text = "" + a.getHour();
    d.textMin.Text = "" + a.getMin();
    d.textSec.Text = "" + a.getSec();

    if(a.isShowAlert()) {
     d.checkAlert.Checked = true;
     d.textText.Text = a.getAlertText();
    }
    if(a.isPlaySong()) {
     d.checkSound.Checked = true;
     d.textSound.Text = a.getSongPath();
    }
    if(a.isRunTask()) {
     d.checkTask.Checked = true;
     d.textTask.Text = a.getTaskPath();
    }

    if(d.ShowDialog() == DialogResult.OK) {
     if(a.isEnabled())
      activecount--;
     if(!alarms.DeleteAlarmByID(alias))
       MessageBox.Show("Error deleting old alarm.");
     else {
      if(playingID == alias)
       b_isPlaying = false;
      a = new Alarm();
      a.setType(2);
      a.setId(alias);
      a.setPanel(this);
      a.setAlias(alias);
     }
     a.setTitle(d.textTitle.Text);
     a.setHour(Int32.Parse(d.textHour.Text));
     a.setMin(Int32.Parse(d.textMin.Text));
     a.setSec(Int32.Parse(d.textSec.Text));

     if(d.checkAlert.Checked) {
      a.setAlertText(d.textText.Text);
      a.setShowAlert(true);
     } else {
      a.setAlertText("");
      a.setShowAlert(false);
     }
     if(d.checkSound.Checked) {
      a.setSongPath(d.textSound.Text);
      a.setPlaySong(true);
     } else {
      a.setSongPath("");
      a.setPlaySong(false);
     }
     if(d.checkTask.Checked) {
      a.setTaskPath(d.textTask.Text);
      a.setRunTask(true);
     } else {
      a.setTaskPath("");
      a.setRunTask(false);
     }

     a.setTimer();
     if(!a.startTimer()) {
      MessageBox.Show("Could not start timer.");
      alarms.AddAlarm(a);
     } else {
      activecount++;
      alarms.AddAlarm(a);
     }
    }
   } else if(a.getType()==3) { //Uptime type Alarm
    UptimeSetDlg d = new UptimeSetDlg(initMusicDir);
    d.textTitle.Text = a.getTitle();
    d.textDays.Text = "" + a.getDays();
    d.textHour.Text = "" + a.getHour();
    d.textMin.Text = "" + a.getMin();

    if(a.isShowAlert()) {
     d.checkAlert.Checked = true;
     d.textText.Text = a.getAlertText();
    }
    if(a.isPlaySong()) {
     d.checkSound.Checked = true;
     d.textSound.Text = a.getSongPath();
    }
    if(a.isRunTask()) {
     d.checkTask.Checked = true;
     d.textTask.Text = a.getTaskPath();
    }

    if(d.ShowDialog() == DialogResult.OK) {
     if(a.isEnabled())
      activecount--;
     if(!alarms.DeleteAlarmByID(alias))
       MessageBox.Show("Error deleting old alarm.");
     else {
      if(playingID == alias)
       b_isPlaying = false;
      a = new Alarm();
      a.setType(3);
      a.setId(alias);
      a.setPanel(this);
      a.setAlias(alias);
     }
     a.setTitle(d.textTitle.Text);
     a.setDays(Int32.Parse(d.textDays.Text));
     a.setHour(Int32.Parse(d.textHour.Text));
     a.setMin(Int32.Parse(d.textMin.Text));

     if(d.checkAlert.Checked) {
      a.setAlertText(d.textText.Text);
      a.setShowAlert(true);
     } else {
      a.setAlertText("");
      a.setShowAlert(false);
     }
     if(d.checkSound.Checked) {
      a.setSongPath(d.textSound.Text);
      a.setPlaySong(true);
     } else {
      a.setSongPath("");
      a.setPlaySong(false);
     }
     if(d.checkTask.Checked) {
      a.setTaskPath(d.textTask.Text);
      a.setRunTask(true);
     } else {
      a.setTaskPath("");
      a.setRunTask(false);
     }

     a.setTimer();
     if(!a.startTimer()) {
      MessageBox.Show("Trigger time has already passed.");
      alarms.AddAlarm(a);
     } else {
      activecount++;
      alarms.AddAlarm(a);
     }
    }
   } if(a.getType()==4) { //Custom type Alarm
    int[] days = a.getWeekdays();
    CustomSetDlg d = new CustomSetDlg(initMusicDir);
    d.textTitle.Text = a.getTitle();
    d.textHour.Text = "" + a.getHour();
    d.textMin.Text = "" + a.getMin();
    if(days[0]==1)
     d.checkSun.Checked = true;
    if(days[1]==1)
     d.checkMon.Checked = true;
    if(days[2]==1)
     d.checkTues.Checked = true;
    if(days[3]==1)
     d.checkWed.Checked = true;
    if(days[4]==1)
     d.checkThurs.Checked = true;
    if(days[5]==1)
     d.checkFri.Checked = true;
    if(days[6]==1)
     d.checkSat.Checked = true;

    if(a.isShowAlert()) {
     d.checkAlert.Checked = true;
     d.textText.Text = a.getAlertText();
    }
    if(a.isPlaySong()) {
     d.checkSound.Checked = true;
     d.textSound.Text = a.getSongPath();
    }
    if(a.isRunTask()) {
     d.checkTask.Checked = true;
     d.textTask.Text = a.getTaskPath();
    }

    if(d.ShowDialog() == DialogResult.OK) {
     if(a.isEnabled())
      activecount--;
     if(!alarms.DeleteAlarmByID(alias))
       MessageBox.Show("Error deleting old alarm.");
     else {
      if(playingID == alias)
       b_isPlaying = false;
      a = new Alarm();
      a.setType(4);
      a.setId(alias);
      a.setPanel(this);
      a.setAlias(alias);
     }
     a.setTitle(d.textTitle.Text);
     a.setHour(Int32.Parse(d.textHour.Text));
     a.setMin(Int32.Parse(d.textMin.Text));
     // The weekday array is rebuilt from the boxes, so days the user unchecked are cleared.
     days = new int[7];
     if(d.checkSun.Checked)
      days[0] = 1;
     if(d.checkMon.Checked)
      days[1] = 1;
     if(d.checkTues.Checked)
      days[2] = 1;
     if(d.checkWed.Checked)
      days[3] = 1;
     if(d.checkThurs.Checked)
      days[4] = 1;
     if(d.checkFri.Checked)
      days[5] = 1;
     if(d.checkSat.Checked)
      days[6] = 1;
     a.setWeekdays(days);

     if(d.checkAlert.Checked) {
      a.setAlertText(d.textText.Text);
      a.setShowAlert(true);
     } else {
      a.setAlertText("");
      a.setShowAlert(false);
     }
     if(d.checkSound.Checked) {
      a.setSongPath(d.textSound.Text);
      a.setPlaySong(true);
     } else {
      a.setSongPath("");
      a.setPlaySong(false);
     }
     if(d.checkTask.Checked) {
      a.setTaskPath(d.textTask.Text);
      a.setRunTask(true);
     } else {
      a.setTaskPath("");
      a.setRunTask(false);
     }

     a.setTimer();
     if(!a.startTimer()) {
      MessageBox.Show("Could not start timer.");
      alarms.AddAlarm(a);
     } else {
      activecount++;
      alarms.AddAlarm(a);
     }
    }
   } else if(a.getType()==5) { //One Time Only type Alarm
    OneTimeSetDlg d = new OneTimeSetDlg(initMusicDir);
    d.textTitle.Text = a.getTitle();
    d.textMonth.Text = "" + a.getMonth();
    d.textDay.Text = "" + a.getDayofmonth();
    d.textHour.Text = "" + a.getHour();
    d.textMin.Text = "" + a.getMin();
    if(a.isShowAlert()) {
     d.checkAlert.Checked = true;
     d.textText.Text = a.getAlertText();
    }
    if(a.isPlaySong()) {
     d.checkSound.Checked = true;
     d.textSound.Text = a.getSongPath();
    }
    if(a.isRunTask()) {
     d.checkTask.Checked = true;
     d.textTask.Text = a.getTaskPath();
    }

    if(d.ShowDialog() == DialogResult.OK) {
     if(a.isEnabled())
      activecount--;
     if(!alarms.DeleteAlarmByID(alias))
       MessageBox.Show("Error deleting old alarm.");
     else {
      if(playingID == alias)
       b_isPlaying = false;
      a = new Alarm();
      a.setType(5);
      a.setId(alias);
      a.setPanel(this);
      a.setAlias(alias);
     }
     a.setTitle(d.textTitle.Text);
     a.setMonth(Int32.Parse(d.textMonth.Text));
     a.setDayofmonth(Int32.Parse(d.textDay.Text));
     a.setHour(Int32.Parse(d.textHour.Text));
     a.setMin(Int32.Parse(d.textMin.Text));

     if(d.checkAlert.Checked) {
      a.setAlertText(d.textText.Text);
      a.setShowAlert(true);
     } else {
      a.setAlertText("");
      a.setShowAlert(false);
     }
     if(d.checkSound.Checked) {
      a.setSongPath(d.textSound.Text);
      a.setPlaySong(true);
     } else {
      a.setSongPath("");
      a.setPlaySong(false);
     }
     if(d.checkTask.Checked) {
      a.setTaskPath(d.textTask.Text);
      a.setRunTask(true);
     } else {
      a.setTaskPath("");
      a.setRunTask(false);
     }

     a.setTimer();
     // If the timer fails to start here, the alarm is added back turned off, as its row stays.
     if(!a.startTimer()) {
      MessageBox.Show("Could not start timer.");
      alarms.AddAlarm(a);
     } else {
      activecount++;
      alarms.AddAlarm(a);
     }
    }
   }
   // Redraws the row from whichever object ended up in the array, which is the new one when
   // removal succeeded.
   UpdateText(row, a);
  }
  catch(Exception ex) { MessageBox.Show("EditAlarm function\n" + ex); }
 }
 #endregion
 //panel to alarm methods
 public void activate() {
  // Asks the panel parent to activate this panel through its cookie.
  m_panelParent.ActivatePanel(m_panelCookie);
 }

 public void showalertwnd(String text) {
  // The message is stored before the alert is raised, because this panel is the IAlert passed in
  // and its GetText returns palertmsg. The alert is tied to the counter's window.
  palertmsg = text;
  m_sidebar.GetAlertManager().ShowAlert(m_counter.GetHwnd(), this);
 }

 public void setplayinginfo(bool b, int id) {
  // Records which alarm is playing, so a counter click can stop it and deleting or editing it
  // clears the flag.
  b_isPlaying = b;
  playingID = id;
 }

 public bool isplayingsong() { return b_isPlaying; }

 public int getplayingid() { return playingID; }

 public bool isAutoSilence() { return autosilence; }

 public int getSilenceTime() { return silencetime; }

 /// <summary>
 /// Stops and closes the given alarm's sound but leaves b_isPlaying and playingID as they are.
 /// </summary>
 public void stopcurrent(int id) {
  alarms.StopMP3Alarm(id);
  alarms.CloseMP3Alarm(id);
 }

 /// <summary>
 /// Lowers activecount without touching any row or the counter text.
 /// </summary>
 public void decreasecount() { activecount--; }

 public bool isLoop() { return looping; }

 /// <summary>
 /// Finds the row whose user data equals the id and redraws it. Rows and alarms are kept one to
 /// one, so the alarm count bounds the row index.
 /// </summary>
 public void updaterowtext(int i) {
  for(int x=0; x < alarms.GetCount(); x++) {
      IListRow r = m_alarmoutput.GetRow(x);
      int alias = r.GetUserData(0);
      if(alias == i)
      UpdateText(r, alarms.GetAlarmByID(i));
  }
 }

  /// <summary>
  /// Reads the "System Up Time" performance counter, which is created and disposed on each call.
  /// The first NextValue only primes the counter, and the second returns the uptime in seconds,
  /// which is turned into a TimeSpan for display.
  /// </summary>
  public String getCurrentUptime()
  {
    int pos;
    String output = "";
    PerformanceCounter pc = new PerformanceCounter("System", "System Up Time");
    double t;

    TimeSpan ts;
    pc.NextValue();
    t = pc.NextValue();
    pc.Dispose();
    ts = TimeSpan.FromSeconds(t);
    output = ts.ToString();
    // TimeSpan.ToString gives "d.hh:mm:ss", with ".fffffff" only when there is a fraction of a
    // second. A '.' after the last ':' starts that fraction, so "1.02:03:04.5000000" becomes
    // "1.02:03:04" and "1.02:03:04" stays as it is.
    pos = output.LastIndexOf('.');
    if(pos > output.LastIndexOf(':'))
     output = output.Substring(0, pos);

    return output;
  }
}
}

// Stand-in for the sidebar host program's plug-in types (namespace DesktopSidebar). The real host
// can't be had here; these carry only the members that the AlarmPanel plug-in calls or implements.
using System;

namespace DesktopSidebar
{
    public struct tagPOINT { public int x; public int y; }
    public struct tagSIZE { public int cx; public int cy; }
    public struct tagRECT { public int left; public int top; public int right; public int bottom; }

    public interface IGlobalSettings { }
    public interface ISkinManager { }
    public interface IPanelConfig { }
    public interface ICanvas { }
    public interface IGraphics { }
    public interface IUpdateUI { }

    public interface IAlertManager
    {
        void ShowAlert(int hwnd, IAlert alert);
    }

    public interface IXmlNode
    {
        IXmlNode GetNode(string path);
        string GetAttribute(string name);
    }

    public interface IXmlBuilder
    {
        IXmlBuilder AddChild(string name);
        void AddAttribute(string name, string value);
    }

    public interface Sidebar
    {
        void RegisterPanel(string panelClass, string name, string description, int images, string image,
            string category, string unknown, string help, string options, int pluginCookie);
        IControlFactory GetControlFactory();
        IGlobalSettings GetGlobalSettings();
        ISkinManager GetSkinManager();
        IAlertManager GetAlertManager();
        IGraphics CreateGraphics(int hdc);
        void SaveConfiguration();
    }

    public interface IPlugin
    {
        void Load(out string author, out string authorEMail, out string description, out string homepage,
            int sidebarBuild, Sidebar sidebar, IXmlNode pluginConfig, int pluginCookie);
        void Unload();
        void OnPluginLoaded(string plugin);
    }

    public interface IPanelCreator
    {
        void CreatePanel(ref IPanel panel, string panelClass);
    }

    public interface IPanelParent
    {
        void SetCaption(int cookie, string caption);
        void ArrangePanels();
        void DrawPanelBackground(IGraphics graphics, int cookie);
        void DrawControlBackground(IGraphics graphics, int cookie, int hwnd);
        void ActivatePanel(int cookie);
    }

    public interface IPanel
    {
        void Create(int hwndParent, Sidebar sidebar, IPanelParent parent, IPanelConfig config, ICanvas canvas,
            IXmlNode configRoot, IXmlNode panelConfig, IXmlNode settingsRoot, IXmlNode panelSettings, int cookie);
        void Close();
        bool Tick(bool minute);
        void Save(IXmlBuilder panelSettings, IXmlBuilder settingsRoot);
    }

    public interface IPanelWindow
    {
        IntPtr GetHwnd();
        int GetFitHeight(int width);
    }

    public interface IPanelProperties
    {
        void ShowProperties(int hwnd);
    }

    public interface IPanelContextMenu
    {
        IntPtr GetContextMenu(tagPOINT pt);
    }

    public interface ICommandTarget
    {
        void OnCommand(string cmdName);
        void OnUpdateCommand(string cmdName, IUpdateUI pAction);
        void OnPrivateCommand(int id);
        void OnUpdatePrivateCommand(int id, IUpdateUI pAction);
        int GetPrivateCommandImage(int id);
    }

    public interface IAlert
    {
        void OnClick();
        int GetIcon();
        string GetText();
    }

    public interface IDetailsWndParent
    {
        void OnCreateDetailsWnd(object wnd);
        void OnCloseDetailsWnd(object wnd);
    }

    public interface IDetailsWnd
    {
        void Init(IGlobalSettings settings, ISkinManager skin, IPanelConfig config, IDetailsWndParent parent, string caption);
        void Create(int hwnd, int mode, ref tagPOINT pt, ref tagSIZE size);
        void Fade();
    }

    public interface ITextDetailsWnd : IDetailsWnd
    {
        void Set(string text);
        void Append(string text);
    }

    public interface IHTMLDetailsWnd : IDetailsWnd
    {
        void Set(string html);
    }

    public interface ITextOutputParent
    {
        void OnDrawBackground(ITextOutput output, IGraphics graphics);
        void OnClick(ITextOutput output, bool dblclk);
        void OnMouseHover(ITextOutput output);
        void OnMouseLeave(ITextOutput output);
        void OnShowDetails(ITextOutput output);
    }

    public interface IListOutputParent
    {
        void OnDrawBackground(IListOutput list, IGraphics graphics);
        void OnClick(IListOutput list, IListRow row, bool dblclk);
        void OnHover(IListOutput list, IListRow row);
        void OnLeave(IListOutput list, IListRow row);
        void OnShowDetails(IListOutput list, IListRow row);
        void OnScrolled(IListOutput list);
    }

    public interface ITextOutput
    {
        void Init(IGlobalSettings settings, ISkinManager skin, ITextOutputParent parent, bool transparent);
        void Create(int hwndParent, bool visible);
        void SetText(string text);
        int GetFitHeight();
        void MoveWindow(int x, int y, int width, int height);
        tagRECT GetControlRect();
        void SetRightToLeft(bool rtl);
        void TakeoverDetails(IDetailsWnd wnd);
        int GetHwnd();
        void Close();
    }

    public interface IListRow
    {
        void SetText(string text);
        int GetUserData(int slot);
        void SetUserData(int slot, int value);
    }

    public interface IListOutput
    {
        void Init(IGlobalSettings settings, ISkinManager skin, IListOutputParent parent, bool transparent);
        void Create(int hwndParent, bool visible);
        void ShowRowSeparator(bool show);
        void WrapText(bool wrap);
        IListRow AddRow();
        IListRow GetRow(int index);
        void Delete(IListRow row);
        void Clear();
        tagRECT GetRowRect(IListRow row);
        IListRow GetRowFromPoint(tagPOINT pt);
        int GetFitHeight(int width);
        void MoveWindow(int x, int y, int width, int height);
        void SetRightToLeft(bool rtl);
        void TakeoverDetails(IDetailsWnd wnd, IListRow row);
        int GetHwnd();
        void Close();
    }

    public interface IControlFactory
    {
        ITextOutput CreateTextOutput();
        IListOutput CreateListOutput();
        ITextDetailsWnd CreateTextDetailsWnd();
        IHTMLDetailsWnd CreateHTMLDetailsWnd();
        IntPtr CreatePopupMenu();
        void InsertMenuItem(int hMenu, int pos, string text, int id);
        void InsertMenuSeparator(int hMenu, int pos);
    }
}

// Stand-in for the sidebar host program's XML settings access: IXmlNode reads and IXmlBuilder
// writes the elements and attributes of the host's settings file.
using System;
using System.Xml;

namespace DesktopSidebar
{
    public class SettingsNode : IXmlNode
    {
        readonly XmlElement element;
        public SettingsNode(XmlElement element) { this.element = element; }

        /// <summary>"a/b/" is the element b inside a; null when there is none.</summary>
        public IXmlNode GetNode(string path)
        {
            XmlElement e = element;
            foreach (string name in path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                e = e[name];
                if (e == null)
                    return null;
            }
            return new SettingsNode(e);
        }

        public string GetAttribute(string name) { return element.HasAttribute(name) ? element.GetAttribute(name) : null; }
    }

    public class SettingsBuilder : IXmlBuilder
    {
        readonly XmlElement element;
        public SettingsBuilder(XmlElement element) { this.element = element; }

        public IXmlBuilder AddChild(string name)
        {
            return new SettingsBuilder((XmlElement)element.AppendChild(element.OwnerDocument.CreateElement(name)));
        }

        public void AddAttribute(string name, string value) { element.SetAttribute(name, value); }
    }
}

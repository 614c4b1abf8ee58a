using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text;
using System.Xml;

namespace ZenlaDex.AtAGlance.Config
{
    /// <summary>
    /// The at-a-glance messages by name, read from and written to the preference XML
    /// (AtAGlanceMessages/Message with Name and Content, the content being Base64 of the UTF-8
    /// bytes of the RTF message). Each message keeps the preference levels (DNs) it was found on.
    /// </summary>
    public class AtAGlanceMessageCollection
    {
        private readonly OrderedDictionary messages = new OrderedDictionary();

        public AtAGlanceMessage this[string name]
        {
            get { return (AtAGlanceMessage)messages[name]; }
        }

        public ICollection Keys
        {
            get { return messages.Keys; }
        }

        public int Count
        {
            get { return messages.Count; }
        }

        public bool Contains(string name)
        {
            return messages.Contains(name);
        }

        public void Add(AtAGlanceMessage message)
        {
            messages[message.Name] = message;
        }

        public void Remove(string name)
        {
            messages.Remove(name);
        }

        public void Clear()
        {
            messages.Clear();
        }

        /// <summary>
        /// Replaces the contents with the messages of every preference item in the XML.
        /// </summary>
        public void Load(string xml)
        {
            Load(xml, null);
        }

        /// <summary>
        /// Replaces the contents with the messages in the XML; with a DN, only those of the
        /// preference item on that level.
        /// </summary>
        public void Load(string xml, string dn)
        {
            messages.Clear();
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            foreach (XmlElement item in doc.SelectNodes("//item"))
            {
                string levelId = item.GetAttribute("levelID");
                if (dn != null && levelId != dn && levelId != ConfigArea.ConfigAreaHelper.ReplaceWithHTMLEntityReferences(dn))
                {
                    continue;
                }
                foreach (XmlElement node in item.SelectNodes("AtAGlanceMessages/Message"))
                {
                    string name = node.GetAttribute("Name");
                    string content = node.GetAttribute("Content");
                    string text = content.Length == 0 ? "" : Encoding.UTF8.GetString(Convert.FromBase64String(content));
                    AtAGlanceMessage message = this[name];
                    if (message == null)
                    {
                        message = new AtAGlanceMessage(name, text, new ArrayList());
                        messages[name] = message;
                    }
                    if (levelId.Length > 0)
                    {
                        message.AddRecipient(levelId);
                    }
                }
            }
        }

        /// <summary>
        /// The messages as the AtAGlanceMessages element of a preference item.
        /// </summary>
        public string GetXml()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("AtAGlanceMessages");
            doc.AppendChild(root);
            foreach (AtAGlanceMessage message in messages.Values)
            {
                XmlElement node = doc.CreateElement("Message");
                node.SetAttribute("Name", message.Name);
                node.SetAttribute("Content", Convert.ToBase64String(Encoding.UTF8.GetBytes(message.Message ?? "")));
                root.AppendChild(node);
            }
            return doc.OuterXml;
        }
    }
}

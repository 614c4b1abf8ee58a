using System;
using System.Collections;
using System.Xml;
using System.Xml.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Wrapper for the user preferences
    /// </summary>
    public class Preferences: Hashtable
    {
        #region Fields

        /// <summary>
        /// Internal Log for write to the log file
        /// All logger must have a name. Rule: home.project.package.class
        /// </summary>
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        // ZenlaDex.Framework.Preferences

        #endregion // Fields

        #region Properties
        /// <summary>
        /// Get or set the property GroupsElement {XmlElement}.
        /// </summary>
        public XmlElement GroupsElement { get; private set; }

        #endregion

        #region Methods

        // Given a node, descends through it's children looking for the 'groups'
        // level, and returns it's node object
        private static XmlNode FindGroupNode(System.Xml.XmlNode xmlNode)
        {
            // Case-insensitive, culture-invariant match, so "Groups" or "GROUPS" also ends the
            // search. The node passed in may itself be the groups node.
            if (0 == String.Compare("groups", xmlNode.Name, true, System.Globalization.CultureInfo.InvariantCulture))
            {
                return xmlNode;
            }
            // else no match, so look at children

            foreach (XmlNode subNode in xmlNode.ChildNodes)
            {
                // This is a depth-first search, so the first groups node in document order wins.
                // Null means there is none anywhere below this node.
                XmlNode tmp = FindGroupNode(subNode);
                if (null != tmp)
                {
                    return tmp;
                }
            }
            // else no match below this node
            return null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Preferences"/> class.
        /// </summary>
        /// <param name="nodeIn">The node in.</param>
        public Preferences(XmlNode nodeIn)
        {
            // Find our Elements list
            GroupsElement = FindGroupNode(nodeIn) as XmlElement;
            // Without a groups node there is nowhere to attach new groups, so construction fails
            // rather than leaving GroupsElement null.
            if (GroupsElement == null)
            {
                throw new ApplicationException("Preferences - Unable to locate Groups Node");
            }
            // Get a reference to each of our Elements.
            // Cycle through our node, adding each group to our list
            foreach (XmlNode groupNode in GroupsElement.ChildNodes)
            {
                // A group with no name attribute, or with a name already added (Hashtable.Add
                // rejects duplicates), is logged and skipped so the other groups still load.
                try
                {
                    Add(groupNode.Attributes.GetNamedItem("name").InnerText, groupNode);
                }
                catch (Exception ex)
                {
                    log.Error("Preferences()" +
                        "Exception caused by node with name:" + groupNode.Name + "\n***node date***\n" + GroupsElement.InnerText, ex);
                }
            }
        }

        /// <summary>
        /// The group is appended to the XML and registered in the table together, which keeps both
        /// views in step. The name must not be registered already, or Add throws.
        /// </summary>
        private XmlElement CreateGroup(string groupName)
        {
            // Create our base group xml element
            XmlElement node = GroupsElement.OwnerDocument.CreateElement("group");
            node.SetAttribute("name", groupName);

            // And add to our list of group elements
            GroupsElement.AppendChild(node);
            Add(groupName, node);
            return node;
        }

        /// <summary>
        /// Gets the <see cref="System.Xml.XmlNode"/> with the specified group name.
        /// </summary>
        public XmlElement this[string groupName]
        {
            // Never returns the group element itself, always an item inside it. A missing group
            // gets a new "main" item. A group with several items is merged into a copy in a
            // separate document, so edits to that copy do not reach this one.
            get
            {
                XmlElement groupNode = (base[groupName] as XmlElement);
                if (groupNode == null)
                {
                    groupNode = CreateGroup(groupName);
                    XmlElement tmpNode = GroupsElement.OwnerDocument.CreateElement("item");
                    tmpNode.SetAttribute("name", "main");
                    groupNode.AppendChild(tmpNode);
                    groupNode = tmpNode;
                }
                else if (groupNode.ChildNodes.Count == 0)
                {
                    XmlElement tmpNode = GroupsElement.OwnerDocument.CreateElement("item");
                    tmpNode.SetAttribute("name", "main");
                    groupNode.AppendChild(tmpNode);
                    return tmpNode;
                }
                else if (groupNode.ChildNodes.Count != 1)
                {
                        groupNode = Merge(groupNode);
                }
                else
                {
                    groupNode = (groupNode.ChildNodes[0] as XmlElement);
                }
                return groupNode;
            }
        }

        /// <summary>
        /// Builds a new "group" element from the first child of each item, in item order, inside a
        /// new XmlDocument. Any failure, such as a child that is not an element, is logged and null
        /// is returned.
        /// </summary>
        private static XmlElement Merge(XmlNode node)
        {
            XmlElement returnElement = null;
            try
            {
                XElement elRoot = new XElement("group");
                foreach (XmlElement child in node.ChildNodes)
                {
                    elRoot.Add(XElement.Parse(child.FirstChild.OuterXml));
                }
                XmlDocument doc = new XmlDocument();
                returnElement = doc.ReadNode(elRoot.CreateReader()) as XmlElement;
            }
            catch (Exception ex)
            {
                log.Error(String.Format("{0} Problem merging elements.", "Merge(): "), ex);
            }
            return returnElement;
        }

        /// <summary>
        /// Remove the item, keyToRemove, from the group, groupName.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="keyToRemove">Name of the key.</param>
        /// <param name="userLevelID">The user level id.</param>
        internal void Remove(string groupName, string keyToRemove, string userLevelID)
        {
            XmlElement group = (base[groupName] as XmlElement);
            if (null != group)
            {
                bool found = false;

                // Only the first matching key in the first item whose levelID matches exactly is
                // removed.
                foreach (XmlElement item in group)
                {
                    if (item.GetAttribute("levelID") == userLevelID)
                    {
                        foreach (XmlElement key in item)
                        {
                            if (key.Name == keyToRemove)
                            {
                                // The break right after RemoveChild stops the loop from going on
                                // over the changed child list.
                                item.RemoveChild(key);
                                //need to set updated flag so that the user preference gets saved to the database
                                item.SetAttribute("Updated", "true");
                                found = true;
                                break;
                            }
                        }

                        if (found)
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the merged group with the specified group name.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <returns></returns>
        public XmlElement GetMergedGroup(string groupName)
        {
            XmlElement returnElement;
            // A missing group is first created empty, so the parser always gets an element.
            // Whatever TryParse leaves in returnElement is returned, whether or not parsing
            // succeeded.
            PreferenceParser.TryParse(base[groupName] as XmlElement ?? CreateGroup(groupName), out returnElement);
            return returnElement;
        }

        #endregion  // Methods

    }
}

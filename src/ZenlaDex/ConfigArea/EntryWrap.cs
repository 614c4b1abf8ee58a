using System;
using System.Text;
using ZenlaDex.LanguageResources;
using ZenlaDex.Xml;
using ZenlaDex.Xml.Serialization;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Wrapper for a tree node, holding either a hashtable entry or the view (Group or User) of the root node
    /// </summary>
    public class EntryWrap
    {
        public XmlSerializableHashtable.Entry nodeEntry;
        public ViewType viewType;

        /// <summary>
        /// Constructor to pass the instance of the Entry according the XmlSerialisableHashtable class
        /// </summary>
        /// <param name="entry"></param>
        public EntryWrap(XmlSerializableHashtable.Entry entry)
        {
            this.nodeEntry = entry;
        }

        /// <summary>
        /// Constructor to pass the instance of the Enum to know whether its the group view or the user view to display
        /// the root node
        /// </summary>
        /// <param name="entry"></param>
        public EntryWrap(ViewType entry)
        {
            this.viewType = entry;
        }

        /// <summary>
        /// Overriden ToString() to display the right value to show in the UI msak
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (nodeEntry != null)
            {
                // The cast throws if EntryValue is not a string, and yields null when it is null.
                return (string)nodeEntry.EntryValue;
            }
            else
            {
                // Only reached for the view constructor, where nodeEntry stays null and viewType
                // picks the label.
                if (viewType == ViewType.GroupView)
                {
                    return LR.GetString("LR_GROUP_VIEW");
                }
                else if (viewType == ViewType.UserView)
                {
                    return LR.GetString("LR_USER_VIEW");
                }
                else
                    return "";
            }
        }
         

        /// <summary>
        /// GroupView is the default value, so an EntryWrap built from an entry also reports
        /// GroupView.
        /// </summary>
        public enum ViewType { GroupView, UserView };
    }
}

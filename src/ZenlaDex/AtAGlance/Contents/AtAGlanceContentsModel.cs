/*
 * Loads at-a-glance messages from the merged preference group. Each Message element under
 * group/item/AtAGlanceMessages holds its text Base64-encoded in a Content attribute, which is
 * decoded as UTF-8 into a string. LoadAtAGlanceMessages replaces AtAGlanceMessages with a new list
 * before reading anything, so an absent group or a failed load leaves an empty list rather than
 * the previous messages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.AtAGlance.Contents
{
    public class AtAGlanceContentsModel : BaseModel, IAtAGlanceContentsModel
    {
        static readonly ILog log = LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public bool LoadAtAGlanceMessages()
        {
            log.Info("LoadAtAGlanceMessages(): loading at a glance messages");

            // Read the at a glance messages from the preferences
            AtAGlanceMessages = new List<string>();

            try
            {
                // Read the merged preference group.
                Preferences preferences = UserPreferences.GetPreferences();
                // A null group means the preference node is absent. That is not treated as an
                // error, and the method still returns true with an empty list.
                XmlElement atAGlanceMessagesXml = preferences.GetMergedGroup("zenlaDex-PreferencesImpaxAtAGlance");

                if (atAGlanceMessagesXml == null)   // Node is not present in the preferences.
                {
                    log.Debug("LoadAtAGlanceMessages(): No messages found.");                    
                }
                else
                {
                    AtAGlanceMessages.AddRange(rtfMessageFromXml(atAGlanceMessagesXml));
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(
                    e, "LoadAtAGlanceMessages(): Unable to retrieve messages from user preferences.", true);
                // Only failures while reading the preferences reach here; parse problems in the
                // messages are caught and logged inside rtfMessageFromXml.
                return false;
            }

            log.Info("LoadAtAGlanceMessages(): finished loading at a glance messages");
            return true;
        }

        private static IEnumerable<String> rtfMessageFromXml(XmlNode messagesXml)
        {
            try
            {
                List<String> atAGlanceMessages = new List<string>();
                // The path starts with //, so XPath searches the whole document that owns the
                // node, not only the passed group element.
                XmlNodeList messageNodes = messagesXml.SelectNodes("//group/item/AtAGlanceMessages/Message");
                if (messageNodes.Count == 0)
                {
                    log.Debug("rtfMessageFromXml(): No message nodes found.");
                    return atAGlanceMessages;
                }
                foreach (XmlNode messageNode in messageNodes)
                {
                    // A node lacking its Content attribute or holding invalid Base64 is logged and
                    // skipped, so one bad message does not drop the others.
                    try
                    {
                        string encodedMessage = messageNode.Attributes["Content"].Value;
                        System.Text.UTF8Encoding encoder = new UTF8Encoding();
                        String rtfMessage = encoder.GetString(Convert.FromBase64String(encodedMessage));
                        atAGlanceMessages.Add(rtfMessage);
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(ex, "rtfMessageFromXml(): Unable to parse message node.", true);
                    }
                }
                return atAGlanceMessages;
            }
            catch (Exception e2)
            {
                ExceptionLogger.LogException(e2, "rtfMessageFromXml(): Error parsing XML node for RTF message.", true);
                // Any other failure yields an empty list, so the caller's AddRange adds nothing.
                return new List<string>();
            }
        }

        /// <summary>
        /// Stays null until LoadAtAGlanceMessages runs; MessagesToShow counts this list, so the
        /// load must come first.
        /// </summary>
        public List<string> AtAGlanceMessages { get; private set; }
    }
}

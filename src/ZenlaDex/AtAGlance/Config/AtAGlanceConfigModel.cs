/*
 * Keeps an in-memory set of named messages and syncs it with per-viewer preferences held by a user
 * administration web service. Initialize must run first: it creates the service proxy and resets
 * local state. LoadData fills the collection from the whole preference group. SaveMessage and
 * DeleteMessage write changes back one viewer at a time: each fetches that viewer's inherited
 * preferences, edits the message set and sends it back through UpdateMessages. originalViewers
 * holds each message's viewer list as last read or saved, so viewers dropped since then lose the
 * message; DataLoaded subscribers are told after loads and local adds or deletes.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Linq;
using log4net;
using ZenlaDex.User.Administration.Web.Services.Proxy;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.AtAGlance.Config
{
    /// <summary>
    ///     The AtAGlance config model.
    /// </summary>
    public class AtAGlanceConfigModel
    {
        #region Delegates

        /// <summary>
        /// Handlers receive the model itself as sender.
        /// </summary>
        public delegate void DataLoadedDelegate(object sender);

        #endregion

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.AtAGlance.Config.AtAGlanceConfigModel");

        /// <summary>
        /// Only Initialize assigns the proxy, and LoadData, SaveMessage and both DeleteMessage
        /// overloads call it, so Initialize has to run before any of them.
        /// </summary>
        private UserAdminWebService service;
        private AtAGlanceMessageCollection messages = new AtAGlanceMessageCollection();
        private DataLoadedDelegate _onMessageDataLoaded;
        /// <summary>
        /// Maps a message name to a cloned ArrayList of viewer names. The clone keeps later edits
        /// to a message's DisplayTo from changing the snapshot.
        /// </summary>
        private Hashtable originalViewers = new Hashtable();

        #region Constructors and Destructors

        public AtAGlanceConfigModel()
        {
        }

        #endregion

        #region Events

        /// <summary>
        ///     Event for external entities to listen to for data load.
        /// </summary>
        public event DataLoadedDelegate DataLoaded
        {
            add { _onMessageDataLoaded += value; }
            remove { _onMessageDataLoaded -= value; }
        }

        #endregion

        public AtAGlanceMessageCollection Messages
        {
            set
            {
                // DataLoaded fires only when a different, non-null collection is assigned;
                // assigning null or the same instance stays silent. The handlers run after the
                // field is replaced, so they see the new collection.
                if (messages != value)
                {
                    messages = value;
                    if (value != null && _onMessageDataLoaded != null) _onMessageDataLoaded(this);
                }
            }
            get { return messages; }
        }

        /// <summary>
        ///     Gets the admin service component to invoke service method.
        /// </summary>
        public bool Initialize()
        {
            service = new UserAdminWebService(LoginSessionManager.GetDefaultSession());
            // The endpoint comes from application configuration rather than the proxy's built-in
            // address.
            service.Url = ApplicationConfiguration.GetServiceUri("UserAdminWebService").AbsoluteUri;

            // Assigns the fields directly, so no DataLoaded event is raised here.
            messages = new AtAGlanceMessageCollection();
            originalViewers = new Hashtable();
            return true;
        }

        #region Methods

        /// <summary>
        ///     Loads out the data for the rest of the module.
        ///     Get all messages of all viewers currently configured
        /// </summary>
        public void LoadData()
        {
            string xmlMsgs = "";

            try
            {
                // One call returns every preference in the group; its XML text is what the
                // collection parses.
                xmlMsgs = service.GetAllPreferencesForGroup("zenlaDex-PreferencesImpaxAtAGlance").OuterXml;
            }
            catch (Exception e)
            {
                log.Error("LoadData(): " + e.Message, e);
                throw;
            }
            // A failed fetch is logged and passed on to the caller; the collection is not loaded
            // and DataLoaded is not raised.
            messages.Load(xmlMsgs);
            // Raised after every successful load, even if the content is the same as before.
            if (_onMessageDataLoaded != null) _onMessageDataLoaded(this);
        }

        /// <summary>
        ///     Checks whether a config row with the same primary key exists.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool MessageNameExists(string name)
        {
            return messages.Contains(name);
        }

       
        /// <summary>
        /// An empty name returns false before any service call. Any exception is logged and turns
        /// into false, but updates already sent for earlier viewers are not undone here.
        /// </summary>
        public bool SaveMessage(AtAGlanceMessage msg)
        {
            AtAGlanceMessageCollection inheritedMessages = new AtAGlanceMessageCollection();
            string xml = "";
            bool changed = true;
            if (msg.Name.Length == 0) return false;

            try
            {
                // Runs first, so viewers removed from DisplayTo lose the message before the
                // remaining viewers are updated.
                CleanUpOldViewers(msg);
                foreach (string name in msg.DisplayTo)
                {
                    // Reset for each viewer, so one unchanged viewer does not suppress the update
                    // for the next.
                    changed = true;
                    xml = service.GetInheritedPreferences(name).OuterXml;
                    // The viewer name is escaped with HTML entity references before it is passed
                    // to Load, while the fetch above uses the raw name.
                    inheritedMessages.Load(xml, ConfigArea.ConfigAreaHelper.ReplaceWithHTMLEntityReferences(name));
                    
                    // Only the Message text is compared. If a viewer already has the message as
                    // "x" and msg carries "y", the text is replaced and sent. If it already has
                    // "y", nothing is sent. If the name is absent, msg is added and sent.
                    if(inheritedMessages.Contains(msg.Name))
                    {
                        if (inheritedMessages[msg.Name].Message != msg.Message)
                        {
                            inheritedMessages[msg.Name].Message = msg.Message;
                        }
                        else
                            changed = false;
                    }
                    else
                        inheritedMessages.Add(msg);
                    if (changed)
                       UpdateMessages(inheritedMessages, name);
                }
            }
            catch (Exception e)
            {
                log.Error("SaveMessage():  Save failed - " + e.Message, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Wraps the collection's XML in groups/group/item elements, with the item's levelID set to
        /// dn, and passes the result to the service for that dn. XElement.Parse needs GetXml to
        /// return exactly one root element.
        /// </summary>
        private void UpdateMessages(AtAGlanceMessageCollection userMessages, string dn)
        {
            XmlDocument doc = new XmlDocument();

            XElement root =
               new XElement("groups",
                   new XElement("group",
                       new XAttribute("name", "zenlaDex-PreferencesImpaxAtAGlance"),
                       new XElement("item",
                           new XAttribute("name", "main"),
                           new XAttribute("levelID", dn),
                               XElement.Parse(userMessages.GetXml()))));
            
            // Round-trips through a string to get an XmlElement for the service call.
            doc.LoadXml(root.ToString(SaveOptions.DisableFormatting));
            service.UpdatePreferences(dn, doc.DocumentElement);
        }

        /// <summary>
        /// An unknown name is logged and returns false. The local entry and its snapshot are
        /// removed only after the removal for every viewer in DisplayTo returns true. Service
        /// exceptions are not caught here.
        /// </summary>
        public bool DeleteMessage(string msgName)
        {
            AtAGlanceMessage msg = messages[msgName];
            if (msg == null)
            {
                log.Debug("DeleteMessage(): can not find message '" + msgName + "' to delete.");
                return false;
            }

            if (!DeleteMessage(msg.DisplayTo, msg.Name))
            {
                return false;
            }
            messages.Remove(msgName);
            originalViewers.Remove(msgName);
                if (_onMessageDataLoaded != null){_onMessageDataLoaded(this);}
            return true;
        }

  
        /// <summary>
        /// Creates an entry with empty text and no viewers.
        /// </summary>
        public bool AddMessage(string name)
        {
            return AddMessage(name, "", new ArrayList());
        }

        /// <summary>
        /// Changes only local state; nothing reaches the service until SaveMessage. An empty name
        /// or an existing name returns false.
        /// </summary>
        public bool AddMessage(string name, string message, ArrayList displayTo)
        {
            //make sure this name is valid, 
            if (name.Length < 1)
                return false;
            // and make sure that it is not a name that already exists         
            if (!messages.Contains(name))
            {
                originalViewers.Add(name, displayTo.Clone());
                messages.Add(new AtAGlanceMessage(name, message, displayTo));
            
                if (_onMessageDataLoaded != null) { _onMessageDataLoaded(this); }
               
                return true;
            }
            return false;
        }
        

        /// <summary>
        /// A fresh list, so callers can modify it without touching the collection.
        /// </summary>
        public ArrayList GetMessageNames()
        {
            ArrayList alMessages = new ArrayList();

            foreach (string msg in messages.Keys)
            {
                alMessages.Add(msg);                
            }
            return alMessages;
        }

                
        /// <summary>
        /// Clears all snapshots and keeps only this message's. A later SaveMessage on a different
        /// message therefore finds no snapshot and skips viewer cleanup for it.
        /// </summary>
        public AtAGlanceMessage GetMessage(string name)
        {
            AtAGlanceMessage msg = null;
            if (messages.Contains(name))
            {
                msg = messages[name];
                originalViewers.Clear();
                originalViewers.Add(msg.Name, msg.DisplayTo.Clone());
                return messages[name];
            }
            log.Debug("GetMessage():  message " + name + " does not exist.");
            
            return null;
        }

        /// <summary>
        /// If the snapshot is [A, B] and DisplayTo is [B, C], the message is deleted from A's
        /// preferences and the snapshot becomes [B, C]. A message with no snapshot is left alone.
        /// </summary>
        protected void CleanUpOldViewers(AtAGlanceMessage msg)
        {           
            ArrayList viewers = (ArrayList) originalViewers[msg.Name];
            if (viewers == null)
                return;

                foreach (string name in viewers)
                {
                    if (!msg.DisplayTo.Contains(name))
                        DeleteViewer(name, msg.Name);
                }

           originalViewers[msg.Name] = msg.DisplayTo.Clone();
        }

        /// <summary>
        /// Wraps one viewer in a list so the shared per-viewer removal path can be reused.
        /// </summary>
        protected void DeleteViewer(string dn, string msgName)
        {
            ArrayList lst = new ArrayList();
            lst.Add(dn);
            DeleteMessage(lst, msgName);
        }

        /// <summary>
        /// delete a message
        /// </summary>
        /// <param name="dns"></param>
        /// <param name="msgName"></param>
        /// <returns></returns>
        private bool DeleteMessage( ArrayList dns, string msgName )
        {
            AtAGlanceMessageCollection inheritedMessages = new AtAGlanceMessageCollection();
            bool isDeleted = false;
            // A null or empty list counts as success, so a message shown to no one can still be
            // deleted locally.
            if (dns == null || dns.Count == 0)
            {
                return true;
            }
            
            // For each viewer, fetches its inherited preferences, drops the message and sends the
            // rest back. Here the name is passed to Load unescaped. The result is true once the
            // loop finishes; a service exception leaves the loop and propagates.
            foreach (string dn in dns)
            {
                string xml = service.GetInheritedPreferences(dn).OuterXml;
                inheritedMessages.Load(xml, dn);
                inheritedMessages.Remove(msgName);
                UpdateMessages(inheritedMessages, dn);
                isDeleted = true;
            }
            return isDeleted;
        }


        #endregion
    }
}

/*
 * Reads and writes per-entity preference XML through SecureUserAdminWebService, creating a service
 * on each call from the default login session and LocationUri, so LocationUri must be set first. A
 * cached read fetches every cacheable group in one call, splits the reply per group and caches
 * each piece under a key built from the entity key plus group name. Later reads hit those entries
 * until they expire. Updates and clears send a <groups><group name=…> document, then evict cache
 * entries for each listed child DN and for the entity itself. The five-argument UpdatePreferences
 * first merges one key into the entity's current main item.
 */
using System;
using System.Collections;
using System.Xml;
using ZenlaDex.Cache;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using log4net;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
    internal class LDAPPreferenceStore: IPreferenceStore
    {
        #region Constants

        private const String cacheKeyPrefix = "XMLPrefs";
        #endregion

        #region Fields
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.LDAPPreferenceStore");
        /// <summary>
        /// Assigned only in CacheQuery, so until a cached read has run on this instance CacheRemove
        /// finds it null and evicts nothing.
        /// </summary>
        private CacheManager cache;
        /// <summary>
        /// Group names of the cacheable types, fixed at construction. The cached read sends this
        /// whole list to GetPreferences and splits the reply by it, so only groups named here can
        /// be returned on that path.
        /// </summary>
        private readonly string[] preferenceTypes;
        #endregion

        #region Constructors
        /// <summary>
        /// Checks ten known preference types in a fixed order and keeps the group names of the
        /// cacheable ones. For example, if only Reporting and LRMappings are cacheable,
        /// preferenceTypes becomes those two group names in that order.
        /// </summary>
        public LDAPPreferenceStore()
        {
            ArrayList groupNames = new ArrayList();
            if (PreferenceTypes.RelevancyRules.Cacheable)
                groupNames.Add(PreferenceTypes.RelevancyRules.GroupName);
            if (PreferenceTypes.SearchLocations.Cacheable)
                groupNames.Add(PreferenceTypes.SearchLocations.GroupName);
            if (PreferenceTypes.VirtualLocations.Cacheable)
                groupNames.Add(PreferenceTypes.VirtualLocations.GroupName);
            if (PreferenceTypes.TransmitLocations.Cacheable)
                groupNames.Add(PreferenceTypes.TransmitLocations.GroupName);
            if (PreferenceTypes.WorkListBehaviour.Cacheable)
                groupNames.Add(PreferenceTypes.WorkListBehaviour.GroupName);
            if (PreferenceTypes.Reporting.Cacheable)
                groupNames.Add(PreferenceTypes.Reporting.GroupName);
            if (PreferenceTypes.AtAGlanceMessages.Cacheable)
                groupNames.Add(PreferenceTypes.AtAGlanceMessages.GroupName);
            if (PreferenceTypes.PatientDataFormats.Cacheable)
                groupNames.Add(PreferenceTypes.PatientDataFormats.GroupName);
            if (PreferenceTypes.LRMappings.Cacheable)
                groupNames.Add(PreferenceTypes.LRMappings.GroupName);
            if (PreferenceTypes.StudyCommentsConfig.Cacheable)
                groupNames.Add(PreferenceTypes.StudyCommentsConfig.GroupName);

            // Copies the untyped ArrayList into a string array; each element is a GroupName, so
            // the cast holds.
            preferenceTypes = new String[groupNames.Count];
            for(int i=0;i<groupNames.Count;i++)
            {
                String groupName = (String)groupNames[i];
                preferenceTypes[i] = groupName; 
            }
            
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return "LDAP"; }
        }

        /// <summary>
        /// Dereferenced by every service call without a null check, so it must be set before any
        /// read, update or clear.
        /// </summary>
        public Uri LocationUri { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Retrieve preference value for type and key from storage.
        /// </summary>
        /// <returns></returns>
        public string RetrievePreferences(string entityKey, IPreferenceType type)
        {
            // A null key returns an empty string before any cache or service access; the merging
            // UpdatePreferences relies on this to start from nothing.
            if (entityKey == null)
                return "";
            // A DN such as "cn=user1,ou=staff" becomes "XMLPrefs_user1_"; other keys are used
            // unchanged.
            string basicCacheKey = BuildCacheKey(entityKey);
            XmlNode xmlPreferencesNode;
            string userPreferencesXML = null;
            // The service is built before the cache check, so even a cache hit constructs it and
            // needs LocationUri.
            SecureUserAdminWebService webService = new SecureUserAdminWebService(LoginSessionManager.GetDefaultSession());
            webService.Url = LocationUri.AbsoluteUri;

            // A null or cacheable type takes the cache path; a non-cacheable type asks the service
            // only for its own group and never touches the cache.
            if ((type == null) || (type.Cacheable))
            {
                // With a type the key is base key plus group name, for example "XMLPrefs_user1_"
                // followed by the group name; with a null type it is the base key alone.
                object obj = (type != null ? CacheQuery(basicCacheKey + type.GroupName) : CacheQuery(basicCacheKey));
                // A cached value that is not a string is treated as a miss and refetched.
                if ((obj != null) && (obj is string))
                {
                    userPreferencesXML = (string)obj;
                }

                // On a miss all cacheable groups are fetched in one call rather than just the
                // requested one.
                if (userPreferencesXML == null)
                {
                    userPreferencesXML = "";
                    xmlPreferencesNode = webService.GetPreferences(entityKey, preferenceTypes);

                    // A null type returns the whole reply and caches nothing.
                    if (type == null)
                    {
                        userPreferencesXML = xmlPreferencesNode != null ? xmlPreferencesNode.OuterXml : "";
                    }
                    else
                    {
                        // Every group in the list is split out and cached, so one miss fills the
                        // cache for the others, all with the requesting type's expiry hours. A
                        // null reply makes ParseGroupNode return "", and that empty string is
                        // cached and returned as a hit until it expires.
                        foreach (string groupName in preferenceTypes)
                        {
                            string groupNodeXml = ParseGroupNode(xmlPreferencesNode, groupName);
                            if (groupNodeXml != null)
                            {
                                CacheSubmit((basicCacheKey + groupName), groupNodeXml, type.CacheExpiresInHours);
                                // Only the requested group's piece becomes the result; if its name
                                // is not in preferenceTypes the method returns "".
                                if (groupName == type.GroupName)
                                {
                                    userPreferencesXML = groupNodeXml;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Non-cacheable path: a fresh fetch for this single group on every call.
                xmlPreferencesNode = webService.GetPreferences(entityKey, new[] { type.GroupName });
                userPreferencesXML = xmlPreferencesNode != null ? xmlPreferencesNode.OuterXml : "";
            }

            return userPreferencesXML;
        }

        /// <summary>
        /// Retrieve all preferences for all users for this type from storage.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string RetreiveAllPreferences(IPreferenceType type)
        {
            // The service is built before the null-type check, so LocationUri is needed even when
            // the result is "".
            SecureUserAdminWebService webService = new SecureUserAdminWebService(LoginSessionManager.GetDefaultSession());
            webService.Url = LocationUri.AbsoluteUri;

            // No cache is used; the service's group-wide reply is returned as XML, or "" when
            // null.
            if (type == null) return "";

            XmlNode usersNode = webService.GetAllPreferencesForGroup(type.GroupName);
            return usersNode != null ? usersNode.OuterXml : "";
        }

        /// <summary>
        /// Retrieve all preferences for all users for this type from storage.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string RetrieveAllPreferencesForGroup(IPreferenceType type)
        {
            // Same result as RetreiveAllPreferences, except that a null type returns before any
            // service is built.
            if (type == null) return "";

            SecureUserAdminWebService webService = new SecureUserAdminWebService(LoginSessionManager.GetDefaultSession());
            webService.Url = LocationUri.AbsoluteUri;

            XmlNode usersNode = webService.GetAllPreferencesForGroup(type.GroupName);
            return usersNode != null ? usersNode.OuterXml : "";
        }

        /// <summary>
        /// Store preference value for type and key in storage.
        /// </summary>
        public void UpdatePreferences(string entityKey, IPreferenceType type, string preferencesXml, ArrayList childDNs)
        {
            // The whole document is rebuilt and sent on each call; nothing is read back from the
            // store first.
            SecureUserAdminWebService webService = new SecureUserAdminWebService(LoginSessionManager.GetDefaultSession());
            webService.Url = LocationUri.AbsoluteUri;
            log.Debug("SecureUserAdminWebService created");
            var xmlDocument = new XmlDocument();
            log.Debug("XmlDocument created");

            // With a null type the caller's XML is sent as the complete document; LoadXml throws
            // on empty or malformed input before any service call.
            if (type == null)
            {
                xmlDocument.LoadXml(preferencesXml);
            }
            else
            {
                // Builds <groups><group name="G"><item name="main"
                // levelID="key">…</item></group></groups>, where G is the type's group and key is
                // entityKey.
                xmlDocument.LoadXml("<groups></groups>");
                XmlNode itemGroupNode = xmlDocument.CreateNode(XmlNodeType.Element, "group", "");
                XmlAttribute groupAttribute = xmlDocument.CreateAttribute("name");
                groupAttribute.Value = type.GroupName;
                itemGroupNode.Attributes.Append(groupAttribute);

                // An empty preferencesXml sends a group element with no item under it.
                if(!String.IsNullOrEmpty(preferencesXml))
                {
                    // Supports the key/group role
                    XmlNode itemMainNode = xmlDocument.CreateNode(XmlNodeType.Element, "item", "");
                    XmlAttribute itemAttribute = xmlDocument.CreateAttribute("name");
                    itemAttribute.Value = "main";
                    itemMainNode.Attributes.Append(itemAttribute);
                    itemAttribute = xmlDocument.CreateAttribute("levelID");
                    itemAttribute.Value = entityKey;
                    itemMainNode.Attributes.Append(itemAttribute);
                    // The caller's XML is parsed here as an element fragment, so malformed content
                    // throws before anything is sent.
                    itemMainNode.InnerXml = preferencesXml;
                    itemGroupNode.AppendChild(itemMainNode);

                    log.Debug("Added prefrencesXml");
                }

                if (xmlDocument.DocumentElement != null)
                {
                    xmlDocument.DocumentElement.AppendChild(itemGroupNode);
                }
            }

            log.Debug("Webservice called");
            // A count of zero or less is treated as a failed save; the thrown ValidationException
            // wraps a new, empty Exception, and the cache is not evicted because the throw comes
            // first.
            int savedCount = webService.UpdatePreferences(entityKey, xmlDocument.DocumentElement);
            if (savedCount <= 0)
            {
                var thrownException = new Exception();
                var validationException = new ValidationException(LR.GetString("LR_COULD_NOT_SAVE_USER_DATA"), 
                                                                  thrownException,
                                                                  "LDAPPreferenceStore.UpdatePreferences", 
                                                                  "UserAdminWebService.UpdatePreferences()", webService.Url,
                                                                  ValidationException.FaultCode_NoUpdate);
                log.Error("UpdatePreferences(); : A call to save preferences on the application server returned 0 records updated. "
                          + "The user for this save may no longer exist on the " + "application server. The entity key for this save is '"
                          + entityKey + "'.", thrownException);
                throw validationException;
            }

            // Eviction happens only for typed updates: first each child DN's entry for the group,
            // then the entity's own entry.
            if (type != null)
            {
                CacheRemove(type.GroupName, childDNs);
                CacheRemove(BuildCacheKey(entityKey) + type.GroupName);
            }
        }

        // Customization for the key/group role
        public void UpdatePreferences(string entityKey, string preferenceKey, IPreferenceType type, string preferencesXml, ArrayList childDNs)
        {
            // Unlike the four-argument overload, this one reads the current preferences and merges
            // one key into them before sending.
            SecureUserAdminWebService webService = new SecureUserAdminWebService(LoginSessionManager.GetDefaultSession());
            webService.Url = LocationUri.AbsoluteUri;
            log.Debug("SecureUserAdminWebService created");
            var xmlDocument = new XmlDocument();
            log.Debug("XmlDocument created");

            if (type == null)
            {
                xmlDocument.LoadXml(preferencesXml);
            }
            else
            {
                //genarate current prefrences and append change into prefrences instead of clear out existing prefrences
                Hashtable prefs = new Hashtable();
                // The current values may come from the cache, so the merge base can be as old as
                // the cache expiry; a null entityKey yields "" and an empty merge base.
                string currentPrefsString = RetrievePreferences(entityKey, type);
                XmlDocument currentPrefs = new XmlDocument();
                if (!String.IsNullOrEmpty(currentPrefsString))
                {
                    currentPrefs.LoadXml(currentPrefsString);
                    if (currentPrefs.DocumentElement != null)
                    {
                        // The XPath expects a preferences root above groups; a reply shaped
                        // differently finds no node, and the merge starts empty.
                        XmlNode currentPrefsForGroup =
                            currentPrefs.DocumentElement.SelectSingleNode("//preferences/groups/group[@name='" + type.GroupName + "']/item[@name='main']");
                        if (currentPrefsForGroup != null)
                        {
                            foreach (XmlNode prefNode in currentPrefsForGroup.ChildNodes)
                            {
                                // Each child element name becomes a key; two children with the
                                // same name make Hashtable.Add throw ArgumentException.
                                prefs.Add(prefNode.Name, prefNode.InnerXml);
                            }
                        }
                    }
                }
                // Replaces or adds the single changed key. Current {a:"1", b:"2"} with key "b" and
                // XML "3" becomes {a:"1", b:"3"}; an empty key leaves the current values
                // unchanged.
                if (!String.IsNullOrEmpty(preferenceKey))
                {
                    if (prefs.Contains(preferenceKey))
                        prefs[preferenceKey] = preferencesXml;
                    else
                        prefs.Add(preferenceKey, preferencesXml);
                }

                xmlDocument.LoadXml("<groups></groups>");
                XmlNode itemGroupNode = xmlDocument.CreateNode(XmlNodeType.Element, "group", "");
                XmlAttribute groupAttribute = xmlDocument.CreateAttribute("name");
                groupAttribute.Value = type.GroupName;
                itemGroupNode.Attributes.Append(groupAttribute);

                // When both preferencesXml and preferenceKey are empty, the merged keys are not
                // written. Only the bare group element is sent.
                if (!String.IsNullOrEmpty(preferencesXml) || !String.IsNullOrEmpty(preferenceKey))
                {
                    // Supports the key/group role
                    XmlNode itemMainNode = xmlDocument.CreateNode(XmlNodeType.Element, "item", "");
                    XmlAttribute itemAttribute = xmlDocument.CreateAttribute("name");
                    itemAttribute.Value = "main";
                    itemMainNode.Attributes.Append(itemAttribute);
                    itemAttribute = xmlDocument.CreateAttribute("levelID");
                    itemAttribute.Value = entityKey;
                    itemMainNode.Attributes.Append(itemAttribute);
                    foreach (DictionaryEntry pref in prefs)
                    {
                        // Each key becomes an element name, so it must be a valid XML name; the
                        // written order follows Hashtable enumeration, not the original order.
                        XmlNode prefNode = xmlDocument.CreateNode(XmlNodeType.Element, (string)pref.Key, "");
                        prefNode.InnerXml = pref.Value as string;
                        itemMainNode.AppendChild(prefNode);
                    }
                    itemGroupNode.AppendChild(itemMainNode);

                    log.Debug("Added prefrencesXml");
                }

                if (xmlDocument.DocumentElement != null)
                {
                    xmlDocument.DocumentElement.AppendChild(itemGroupNode);
                }
            }

            log.Debug("Webservice called");
            // With a null entityKey nothing is sent, but eviction below still runs.
            // BuildCacheKey(null) is null, so the second key there is just the group name.
            if (entityKey != null)
            {
                int savedCount = webService.UpdatePreferences(entityKey, xmlDocument.DocumentElement);
                if (savedCount <= 0)
                {
                    var thrownException = new Exception();
                    var validationException = new ValidationException(LR.GetString("LR_COULD_NOT_SAVE_USER_DATA"),
                                                                      thrownException,
                                                                      "LDAPPreferenceStore.UpdatePreferences",
                                                                      "UserAdminWebService.UpdatePreferences()", webService.Url,
                                                                      ValidationException.FaultCode_NoUpdate);
                    log.Error("UpdatePreferences(); : A call to save preferences on the application server returned 0 records updated. "
                              + "The user for this save may no longer exist on the " + "application server. The entity key for this save is '"
                              + entityKey + "'.", thrownException);
                    throw validationException;
                }
            }

            if (type != null)
            {
                CacheRemove(type.GroupName, childDNs);
                CacheRemove(BuildCacheKey(entityKey) + type.GroupName);
            }
        }

        /// <summary>
        /// Clear the preference setting for type and key in storage.
        /// The preferences will be cleared for the entityKey + type.Associatedld only, not for the children
        /// </summary>
        public void ClearPreferences(string entityKey, IPreferenceType type, ArrayList childDNs)
        {
            // Sends an empty group element for the entity, and per the summary the clear applies
            // to that entity only, not its children.
            if (type != null)
            {
                SecureUserAdminWebService webService = new SecureUserAdminWebService(LoginSessionManager.GetDefaultSession());
                webService.Url = LocationUri.AbsoluteUri;
                log.Debug("SecureUserAdminWebService created");
                var xmlDocument = new XmlDocument();
                // The group name is concatenated into the markup unescaped, so it must not contain
                // quotes or markup characters, or LoadXml throws.
                xmlDocument.LoadXml("<groups><group name=\"" + type.GroupName + "\"></group></groups>");
                log.Debug("XmlDocument created");
                // The returned count is ignored here, so a clear that updates nothing raises no
                // error.
                webService.UpdatePreferences(entityKey, xmlDocument.DocumentElement);
                log.Debug("Webservice called");

                CacheRemove(type.GroupName, childDNs);
                CacheRemove(BuildCacheKey(entityKey) + type.GroupName);
                log.Debug("Cache has been cleared.");
            }
            else
            {
                // A null type only logs; nothing is sent and no cache entry is touched.
                log.Error("ClearPreferences(); :  Null type not supported at this time.");
            }
        }

        /// <summary>
        /// Clear the preference setting for type and key in storage.
        /// All the preferences will be cleared ( for the entityKey + all children tree nodes )
        /// </summary>
        public void ClearAllPreferences(string entityKey, IPreferenceType type, ArrayList childDNs)
        {
            if (type != null)
            {
                // With no associated groups no service call is made, but the cache is still
                // evicted below.
                if (type.AssociatedGroups.Count > 0)
                {
                    SecureUserAdminWebService webService = new SecureUserAdminWebService(LoginSessionManager.GetDefaultSession());
                    webService.Url = LocationUri.AbsoluteUri;
                    log.Debug("SecureUserAdminWebService created");
                    //create search xml
                    string xmlString = "<groups>";
                    foreach (string group in type.AssociatedGroups)
                    {
                        // One empty group element per associated group, concatenated unescaped
                        // like the single-group clear.
                        xmlString += "<group name=\"" + group + "\"></group>";
                    }
                    xmlString += "</groups>";
                    var xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xmlString);
                    log.Debug("XmlDocument created: " + xmlDocument.OuterXml);
                    webService.UpdatePreferences(entityKey, xmlDocument.DocumentElement);
                    log.Debug("Webservice called: entityKey='" + entityKey + "'");
                }
                else
                {
                    log.Info("ClearAllPreferences(string,IPreferenceType,ArrayList); :  Type has no associated ldap groupings.");
                }

                // Eviction uses the type's own GroupName, not the associated groups just cleared.
                CacheRemove(type.GroupName, childDNs);
                CacheRemove(BuildCacheKey(entityKey) + type.GroupName);
                log.Debug("Cache has been cleared.");
            }
            else
            {
                log.Error("ClearAllPreferences(string,IPreferenceType,ArrayList); :  Null type not supported at this time.");
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// If a comma sits beyond index 3, the text between index 3 and that comma becomes the key
        /// body: "cn=user1,ou=x" has its comma at 8, so Substring(3, 5) gives "user1" and the key
        /// is "XMLPrefs_user1_". Keys without such a comma, such as "user1", are returned unchanged
        /// and get no prefix.
        /// </summary>
        private static String BuildCacheKey(String entityKey)
        {
            var basicCacheKey = entityKey;

            if (entityKey != null && entityKey.IndexOf(",") > 3)
            {
                // For the trust feature the entityKey is a full DN, which breaks the cache;
                // the first value of the DN is used as the cache key to support trust
                basicCacheKey = "XMLPrefs_" + entityKey.Substring(3, entityKey.IndexOf(",") - 3) + "_";
            }

            return basicCacheKey;
        }

        /// <summary>
        /// Returns the whole reply with its groups element reduced to the one named group, an empty
        /// groups element if that group is missing, or "" for a null reply.
        /// </summary>
        private static String ParseGroupNode(XmlNode xmlPreferencesNode, String groupName)
        {
            String groupNode = "";
            if (xmlPreferencesNode != null)
            {
                // Works on a clone so the caller's node, reused for every group in the loop, is
                // not changed.
                XmlNode xmlPreferencesAllNode = xmlPreferencesNode.Clone();
                // The group is selected before the groups content is cleared, because after
                // clearing the query would find nothing; the detached node is then re-appended.
                XmlNode xmlGroupNode = xmlPreferencesAllNode.SelectSingleNode("groups/group[@name=\"" + groupName + "\"]");
                XmlNode xmlGroupsNode = xmlPreferencesAllNode.SelectSingleNode("groups");
                if (xmlGroupsNode != null)
                {
                    xmlGroupsNode.InnerXml = "";
                    if (xmlGroupNode != null)
                    {
                        xmlGroupsNode.AppendChild(xmlGroupNode);
                    }
                }

                groupNode = xmlPreferencesAllNode.OuterXml;
            }

            return groupNode;
        }

        /// <summary>
        /// Skips removal while cache is unset but still logs the key.
        /// </summary>
        void CacheRemove(string cacheKey)
        {
            if (cache != null)
            {
                cache.Remove(cacheKey);
            }
            log.Debug("CacheRemove(string cacheKey); Removed cache: " + cacheKey);
        }

        /// <summary>
        /// A null list removes nothing; each child DN goes through BuildCacheKey, so its entry key
        /// matches the one a read by that DN would create.
        /// </summary>
        void CacheRemove(String groupName, ArrayList childDNs)
        {
            log.Debug("CacheRemove(string groupName, ArrayList childDNs); Clearing Cache: " + groupName 
                + " for the following DNs:");
            if (childDNs != null)
            {
                foreach (string childDN in childDNs)
                {
                    log.Debug(childDN);
                    CacheRemove(BuildCacheKey(childDN) + groupName);
                }
            }
        }

        /// <summary>
        /// Fetches the shared cache manager on every query and stores it in the field that
        /// CacheSubmit and CacheRemove later use.
        /// </summary>
        private Object CacheQuery(String cacheKey)
        {
            Object returnObject = null;

            // Use the shared cache manager to access the cache.
            cache = CacheManager.GetCacheManager();
            if (cache != null)
            {
                CacheItem cacheItem = cache.GetItem(cacheKey);
                if ((cacheItem != null) && (cacheItem.Value != null))
                {
                    returnObject = cacheItem.Value;
                    log.Debug("Found value in cache: " + cacheKey);
                }
            }

            return returnObject;
        }

        /// <summary>
        /// Relies on the cache field set by the CacheQuery that precedes it. The expiry is absolute
        /// from the time of insertion, so 24 hours expires a day after the add however often the
        /// item is read, and 0 sets the expiry to the insertion moment.
        /// </summary>
        private void CacheSubmit(String cacheKey, Object cacheObject, int cacheExpirationHours)
        {
            if (cacheObject != null)
            {
                var expirations = new ICacheItemExpiration[1];
                expirations[0] = new ZenlaDex.Cache.Expirations.AbsoluteTime(System.DateTime.Now.AddHours(cacheExpirationHours));
                cache.Add(cacheKey, cacheObject, expirations, CacheItemPriority.Normal, null);
                log.Debug("Adding data to cache: " + cacheKey);
            }
        }
        #endregion        
    }
}

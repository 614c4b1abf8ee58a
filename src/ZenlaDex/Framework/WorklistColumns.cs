/*
 * Keeps a process-wide cache of per-list column layouts and moves them between that cache and the
 * user preference store. Load reads each level node of the worklist-columns group, keeps the keys
 * for the current cluster, parses old tilde-separated or newer XML values, and merges them through
 * AddToCache. GetColumns(long, bool) then answers from the cache, matching on the list Uid from
 * WorklistCache. SaveColumns serializes column objects into a WorklistColumns element, stores it
 * under a key and refreshes the cache. CleanUp empties the cache, and the public readers and
 * writers recreate it when it is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Xml.Serialization;
using log4net;
using System.Collections;
using System.Globalization;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Loads, caches and stores the worklist column preferences of the user
    /// </summary>
    public static class WorklistColumns
    {
        private const string ScheduledListRefPrefix = "ScheduledListRef_";
        private const string ListRefPrefix = "ListRef_";
        private const string ScheduledListRefLiteral = "ScheduledListRef";
        private const string ListRefLiteral = "ListRef";
        /// <summary>
        /// Keys split on this into two parts (ListRef_42) or four parts (ListRef_42_ClusterId_C1),
        /// with the cluster id last.
        /// </summary>
        private const char KeySeparator = '_';
        /// <summary>
        /// Static, so every caller in the process shares one cache. CleanUp sets it to null, and
        /// the public GetColumns and SaveColumns recreate it before use.
        /// </summary>
        private static List<UserListColumn> cachedColumns = new List<UserListColumn>();
        private static readonly ILog log = LogManager.GetLogger(typeof(WorklistColumns));
        /// <summary>
        /// This has to be called after logon for each user - before GetWorkList()
        /// </summary>
        public static void CleanUp()
        {
            // A second call finds null and does nothing.
            if (cachedColumns != null)
            {
                cachedColumns.Clear();
                cachedColumns = null;
            }
        }
        /// <summary>
        /// This loads the column preferences into a static variable for lookup when the lists are retrieved
        /// </summary>
        public static void Load(string userDn)
        {
            // Without the group there is nothing to load, and the existing cache is left
            // untouched.
            var group = UserPreferences.GetGroup("zenlaDex-PreferencesImpaxWorklistColumns");
            if (group == null)
                return;
            // The catch-all means a missing levelID attribute, a non-numeric list ref or an
            // unparsable date ends loading silently. Whatever was cached before the failure is
            // kept.
            try
            {
                // Starts from an empty cache, so afterwards only this group's entries are present.
                CleanUp();
                cachedColumns = new List<UserListColumn>();
                foreach (XmlNode childNode in group.ChildNodes)
                {
                    string levelId = childNode.Attributes["levelID"].Value;
                    foreach (XmlNode node in childNode.ChildNodes)
                    {
                        // For example, 'ScheduledListRef_7_ClusterId_C1' gives four parts. Part 3
                        // is used as the cluster id only when part 2 is literally 'ClusterId';
                        // otherwise the id stays null and Cluster.IsCurrentCluster decides what
                        // happens to the key.
                        var worklistKey = node.Name.Split(KeySeparator);
                        //We will only insert the key if it has a ClusterId with the same Id as our current acting cluster
                        //otherwise we don't need it
                        string clusterIdWithoutPrefix = null;
                        if (worklistKey.Length == 4 && worklistKey[2] == "ClusterId")
                            clusterIdWithoutPrefix = worklistKey[3];
                        if (!Cluster.IsCurrentCluster(clusterIdWithoutPrefix))
                            continue;
                        // Any other part count, or an unknown first part below, ends the whole
                        // load with return rather than skipping this node, so later nodes are not
                        // read.
                        if (!(worklistKey.Length == 2 || worklistKey.Length == 4))
                            return;
                        long listRef;
                        bool isScheduled;
                        if (worklistKey[0] == ListRefLiteral)
                        {
                            listRef = Convert.ToInt64(worklistKey[1]);
                            isScheduled = false;
                        }
                        else if (worklistKey[0] == ScheduledListRefLiteral)
                        {
                            listRef = Convert.ToInt64(worklistKey[1]);
                            isScheduled = true;
                        }
                        else return;
                        // A '~' anywhere in the inner XML selects the old tilde-separated format.
                        // Anything else is parsed as a WorklistColumns element.
                        UserListColumn column = node.InnerXml.Contains('~')
                            ? HandleOldFormat(node, levelId, listRef, isScheduled)
                            : HandleNewFormat(node, levelId, listRef, isScheduled);
                        // Merged with overwrite false, so LastUpdated decides which layout wins
                        // for the same level.
                        if (column != null)
                            AddToCache(column, userDn, false);
                    }
                }
            }
            catch
            {
                // Simply ignore this
            }
        }
        /// <summary>
        /// Old values are plain text split on '~', so 'A~B~C' gives three columns. When the first
        /// child is a text node its Attributes is null, so ListUid falls back to the list ref as
        /// text. LastUpdated stays DateTime.MinValue, so any dated entry for the same level wins in
        /// AddToCache.
        /// </summary>
        private static UserListColumn HandleOldFormat(XmlNode columns, string levelId, long listRef, bool isScheduled)
        {
            UserListColumn column = new UserListColumn
            {
                LevelId = levelId,
                ListUid = (columns.FirstChild.Attributes != null && columns.FirstChild.Attributes["Uid"] != null) ? columns.FirstChild.Attributes["Uid"].Value : listRef.ToString(),
                ListRef = listRef,
                IsScheduled = isScheduled,
                Columns = columns.InnerXml.Split('~').ToList()
            };
            return column;
        }
        /// <summary>
        /// Reads Uid and LastUpdated from the first child, which is the element written by
        /// SaveColumns. A missing Uid falls back to the list ref. A missing LastUpdated becomes the
        /// current time, which counts as newer than any earlier stored date.
        /// </summary>
        private static UserListColumn HandleNewFormat(XmlNode columns, string levelId, long listRef, bool isScheduled)
        {
            UserListColumn column = new UserListColumn
            {
                LevelId = levelId,
                ListUid = (columns.FirstChild.Attributes["Uid"] != null) ? columns.FirstChild.Attributes["Uid"].Value : listRef.ToString(),
                LastUpdated = (columns.FirstChild.Attributes["LastUpdated"] != null) ? DateTime.Parse(columns.FirstChild.Attributes["LastUpdated"].Value) : DateTime.Now,
                ListRef = listRef,
                IsScheduled = isScheduled,
                Columns = GetColumns(columns)
            };
            return column;
        }
        /// <summary>
        /// Matches cache entries on ListUid and IsScheduled. If a matching entry's LevelId equals
        /// userDn: with overwrite, or when the new entry is newer, the cached entry takes the new
        /// columns; otherwise the new entry takes the cached ones. Either way nothing is added. For
        /// other levels, the LevelId with more comma-separated parts wins. Cached 'a,b,c' beats new
        /// 'a,b', so the new entry adopts its columns and is dropped. Cached 'a' is removed and the
        /// new entry is added. Equal part counts keep scanning, so both entries may end up cached.
        /// </summary>
        private static void AddToCache(UserListColumn currentColumn, String userDn, Boolean overwrite)
        {
            bool addToCache = false;
            foreach (UserListColumn cachedColumn in cachedColumns)
            {
                if (cachedColumn.ListUid == currentColumn.ListUid && cachedColumn.IsScheduled == currentColumn.IsScheduled)
                {
                    if (cachedColumn.LevelId == userDn)
                    {
                        if (overwrite || (currentColumn.LastUpdated > cachedColumn.LastUpdated))
                            cachedColumn.Columns = currentColumn.Columns;
                        else
                            currentColumn.Columns = cachedColumn.Columns;
                        addToCache = true;
                        break;
                    }

                    string[] examplePartsOfId = cachedColumn.LevelId.Split(',');
                    string[] potentialNewPartsOfId = currentColumn.LevelId.Split(',');
                    if (examplePartsOfId.Length > potentialNewPartsOfId.Length)
                    {
                        currentColumn.Columns = cachedColumn.Columns;
                        addToCache = true;
                        break;
                    }
                    if (examplePartsOfId.Length < potentialNewPartsOfId.Length)
                    {
                        // The break right after Remove is what makes removing inside the foreach
                        // possible. Continuing the enumeration after the change would throw
                        // InvalidOperationException.
                        cachedColumns.Remove(cachedColumn);
                        break;
                    }
                }
            }

            if (!addToCache)
                cachedColumns.Add(currentColumn);
        }
        /// <summary>
        /// Extracts the column info from a XML and turns it into a string
        /// which is returned
        /// </summary>
        private static List<string> GetColumns(XmlNode columns) {
            // Works on a LINQ to XML copy of the node. All ActionColumns children come first, then
            // all DataColumns children, each as unformatted XML text, whatever their order in the
            // source. A node with neither section gives an empty list.
            XElement columnsElement = XElement.Parse(columns.OuterXml);
            var columnList = new List<string>();

            var actionColumns = columnsElement.Descendants("ActionColumns").Select(ac => ac);

            actionColumns.ToList().ForEach(p => p.Elements().Select(x=>x).ToList()
                         .ForEach(a => columnList.Add(a.ToString(SaveOptions.DisableFormatting))));

            var dataColumns = columnsElement.Descendants("DataColumns").Select(ac => ac);
            dataColumns.ToList().ForEach(p => p.Elements().Select(x => x).ToList()
                         .ForEach(a => columnList.Add(a.ToString(SaveOptions.DisableFormatting))));
            return columnList;
        }

        /// <summary>
        /// Finds column attributes based on a list ref
        /// </summary>
        /// <param name="isScheduled">True if this list is a scheduled list</param>
        public static List<string> GetColumns(long listRef, bool isScheduled) {
            if (cachedColumns == null)
                cachedColumns = new List<UserListColumn>();

            // Matching is by the Uid from WorklistCache, not by listRef. The first match returns
            // the cached list instance itself, so changes the caller makes alter the cache. Null
            // means no layout is cached.
            string uid = WorklistCache.Get(listRef, isScheduled);
            foreach (UserListColumn column in cachedColumns) {
                if (column.ListUid == uid && column.IsScheduled == isScheduled) {
                    log.DebugFormat("{0}Found a cached set of columns for {1}ListRef {2}, using them.", "GetColumns(): ", ((isScheduled) ? "Scheduled" : ""), listRef);
                    return column.Columns;
                }
            }
            return null;
        }
        /// <summary>
        /// This converts a old backup that didn't have ClusterIds to the new one 
        /// and adds "LOCALCLUSTER" for the ClusterId
        /// </summary>
        public static void SetDefaultClusterIds(string userDn)
        {
            #region Check if we have a backup
            // Only the level node whose levelID equals userDn is converted.
            XElement preferencesNode = GetColumnsPreferences(userDn);
            if (preferencesNode == null)
                return;
            #endregion

           // Enumerates a parsed copy returned by GetColumnsPreferences, so the Set and Remove
           // calls on the store do not disturb this loop.
           foreach (XElement columnPreferences in preferencesNode.Elements())
           {
               string listRefKey = columnPreferences.Name.ToString();
               string[] listAsColumns = listRefKey.Split('_');
               // Two parts, as in 'ListRef_42', means there is no cluster id. The first child
               // element is stored again under 'ListRef_42_ClusterId_LOCALCLUSTER'. Keys without a
               // child element are left unchanged.
               if (listAsColumns.Length == 2) //No ClusterId
               {
                   XElement columnValue = columnPreferences.Elements().FirstOrDefault();
                   if (columnValue == null)
                       continue;
                   string newListRefKey = AppendClusterIdToListRefKey(listRefKey, "LOCALCLUSTER");
                   bool addDMindicator = false;
                   bool needDataConversion = true;
                   // Set runs before Remove, so if Set throws, the original entry is still in
                   // place.
                   UserPreferences.Set("zenlaDex-PreferencesImpaxWorklistColumns", newListRefKey, columnValue, addDMindicator, needDataConversion);
                   UserPreferences.Remove("zenlaDex-PreferencesImpaxWorklistColumns", listRefKey);
               }
           }
        }
        #region Helper Methods
        /// <summary>
        /// For example, ('ListRef_42', 'C1') gives 'ListRef_42_ClusterId_C1', the four-part form
        /// that Load checks for.
        /// </summary>
        private static string AppendClusterIdToListRefKey(string listRefKeyWithoutClusterId, string clusterIdToAppend)
        {
            return listRefKeyWithoutClusterId + "_ClusterId_" + clusterIdToAppend;
        }
        private static XElement GetColumnsPreferences(string userDn)
        {
            var preferencesNode = UserPreferences.GetGroup("zenlaDex-PreferencesImpaxWorklistColumns");
            if (preferencesNode != null)
            {
                var configXml = XElement.Parse(preferencesNode.OuterXml);
                // Every level child must carry a levelID attribute, otherwise Value is read on
                // null and throws. When no level matches, the result is null.
                var userLevelPreference = configXml.Elements().FirstOrDefault(levelItem => levelItem.Attribute("levelID").Value.Equals(userDn));
                return userLevelPreference;
            }
            return null;
        }
        public static void FillListRefsFromColumnsPreferences(string userDn, List<long> nonScheduledListRefsInPreferences, List<long> scheduledListRefsInPreferences)
        {
            var columnsForThisUser = GetColumnsPreferences(userDn);
            if (columnsForThisUser != null)
            {
                PopulateListRefsFromXElement(columnsForThisUser, nonScheduledListRefsInPreferences, scheduledListRefsInPreferences);
            }
        }
        private static void PopulateListRefsFromXElement(XElement userLevelPreferenceXElement, List<long> nonScheduledListRefs,
                                              List<long> scheduledListRefs)
        {
                foreach (XElement listRefXElement in userLevelPreferenceXElement.Elements())
                {
                    // A four-part key takes part 3 as the cluster id without checking part 2, and
                    // a two-part key passes null. Part 1 must be numeric, or Convert.ToInt64
                    // throws uncaught.
                    string[] listRefKeyWithClusterIdHistory = listRefXElement.Name.ToString().Split('_');

                    string clusterId = null;
                    if (listRefKeyWithClusterIdHistory.Length == 4)
                        clusterId = listRefKeyWithClusterIdHistory[3];
                    if (Cluster.IsCurrentCluster(clusterId))
                    {
                        var listRef = Convert.ToInt64(listRefKeyWithClusterIdHistory[1]);
                        // Scheduled refs are always added. Any other first part, not only
                        // 'ListRef', counts as non-scheduled and is filtered first. Both lists are
                        // appended to, so existing entries stay.
                        if (listRefKeyWithClusterIdHistory[0] == ScheduledListRefLiteral)
                        {
                            scheduledListRefs.Add(listRef);
                        }
                        else if(WorklistIsNotSimpleOrAdvancedSearch(listRef))
                        {
                            nonScheduledListRefs.Add(listRef);    
                        }
                    }
                }
        }
        /// <summary>
        /// Returns false for exactly two list refs, -1969 and -1979, and true for all others.
        /// Convert.ToInt64 returns its long argument unchanged.
        /// </summary>
        private static bool WorklistIsNotSimpleOrAdvancedSearch(long worklistRef)
        {
            var listRef = Convert.ToInt64(worklistRef);
            return listRef != -1969L && listRef != -1979L;
        }
        
        public static void RemoveFromPreferences(IEnumerable<long> listRefs, bool isScheduled)
        {
            RemoveColumnsPreferences(listRefs, isScheduled ? ScheduledListRefPrefix : ListRefPrefix);
        }

        /// <summary>
        /// For each ref, removes both the key without a cluster id and the key for the current
        /// cluster. For example, non-scheduled 42 removes 'ListRef_42' and 'ListRef_42_ClusterId_'
        /// plus Cluster.CurrentId. Entries for other clusters stay. Invariant formatting keeps the
        /// key independent of the user's culture.
        /// </summary>
        private static void RemoveColumnsPreferences(IEnumerable<long> listRefsForRemoval, string listRefPrefix)
        {
            foreach (var listRef in listRefsForRemoval)
            {
                string key = listRefPrefix + listRef.ToString(CultureInfo.InvariantCulture);
                UserPreferences.Remove("zenlaDex-PreferencesImpaxWorklistColumns", key);

                UserPreferences.Remove("zenlaDex-PreferencesImpaxWorklistColumns", AppendClusterIdToListRefKey(key, Cluster.CurrentId));
            }
        }
        #endregion

        #region old column handling
        /// <summary>
        /// Gets Columns for the key & returns list of columns
        /// </summary>
        public static List<string> GetColumns(string key)
        {
            List<string> lstColumns;

            try
            {
                // Reads the sticky list-area group and does not touch the cache. An absent key
                // gives null, a '~' value is split into columns, and anything else is read as a
                // WorklistColumns element. Any exception is logged and turned into null.
                XmlElement ele = UserPreferences.Get("zenlaDex-PreferencesImpaxListAreaSticky", key, false);
                if (ele == null)
                    return null;

                if (ele.InnerXml.Contains('~'))
                {
                    lstColumns = new List<string>(ele.InnerXml.Split('~'));
                }
                else
                {
                    lstColumns = GetColumns(ele);
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("{0}Error retrieving columns for key: {1}. Returning null.", "GetColumns: ", key), ex);
                return null;
            }

            return lstColumns;
        }
        #endregion
        #region XML Serialization
        /// <summary>
        /// Serializes with SerializationHelper and returns the first top-level node of the result,
        /// which SaveColumns adds under ActionColumns or DataColumns.
        /// </summary>
        static XNode Serialize<T>(T source)
        {
            XDocument xdoc = XDocument.Parse(SerializationHelper.ToXml(source));
            return xdoc.FirstNode;
        }
        #endregion
        /// <summary>
        /// Replace drops every occurrence of the prefix, so the key must be the prefix plus digits.
        /// 'ListRef_42' gives 42, while a cluster-suffixed key makes Convert.ToInt64 throw
        /// FormatException.
        /// </summary>
        private static long GetListRefFromKeyWithoutClusterId(string listRefWithPrefix, string prefix)
        {
            return System.Convert.ToInt64(listRefWithPrefix.Replace(prefix, ""));
        }
        /// <summary>
        /// Serializes the column strings into a WorklistColumns element carrying Uid and
        /// LastUpdated, stores it, then updates the cache with overwrite so this layout wins for
        /// levelId.
        /// </summary>
        private static void SaveColumns(string group, string key, List<string> columns, string levelId)
        {
            if (cachedColumns == null) {
                cachedColumns = new List<UserListColumn>();
            }

            bool isScheduled = false;
            long listRef;

            // A key that starts with neither prefix returns here, before anything is stored or
            // cached. 'ScheduledListRef_42' does not start with 'ListRef_', so it reaches the
            // second branch.
            if (key.StartsWith(ListRefPrefix)) {
                listRef = GetListRefFromKeyWithoutClusterId(key, ListRefPrefix);
            }
            else if (key.StartsWith(ScheduledListRefPrefix)) {
                listRef = GetListRefFromKeyWithoutClusterId(key, ScheduledListRefPrefix);
                isScheduled = true;
            }
            else return;

            // This Uid is written into the element and also used as the cache key.
            string uid = WorklistCache.Get(key);

            var preferenceNode = new XElement("WorklistColumns",
                                          new XAttribute("Uid", uid),
                                          new XAttribute("LastUpdated", DateTime.Now),
                                          new XElement("ActionColumns"),
                                          new XElement("DataColumns"));

            // Cast throws InvalidCastException if a deserialized item is not a
            // WrappedDataGridColumn. Items of other column subtypes end up in neither section.
            ArrayList lstColumns = ColumnSerializer.Deserialize(columns);

            var tempColumns = lstColumns.Cast<WrappedDataGridColumn>().ToList();
            var actionColumns = tempColumns.Where(ac => ac is WorkListActionColumn);
            var dataColumns = tempColumns.Where(dc => dc is WorkListDataColumn);

            foreach (var a in actionColumns)
            {
                preferenceNode.Element("ActionColumns").Add(Serialize<WorkListActionColumn>(a as WorkListActionColumn));
            }

            foreach (var d in dataColumns)
            {
                preferenceNode.Element("DataColumns").Add(Serialize<WorkListDataColumn>(d as WorkListDataColumn));
            }

            // Rebuilds the element from its unformatted text.
            preferenceNode = XElement.Parse(preferenceNode.ToString(SaveOptions.DisableFormatting));

            //Find out if we are saving for ColumnPreferenes or for the old columns
            if (group == "zenlaDex-PreferencesImpaxWorklistColumns")
            {
                //Remove the old setting without a ClusterId (only if it is the new format)
                UserPreferences.Remove("zenlaDex-PreferencesImpaxWorklistColumns", key);
                //And store with the ClusterId
                key = AppendClusterIdToListRefKey(key, Cluster.CurrentId);
            }

            // Every key that reaches this line starts with one of the two prefixes, so
            // key.Contains('ListRef') is always true here.
            UserPreferences.Set(group, key, preferenceNode, false, key.Contains(ListRefLiteral));

            // The cache receives the caller's column strings, not the serialized XML. Overwrite
            // true makes an existing entry at this level take them even if its LastUpdated is
            // later.
            AddToCache(new UserListColumn { ListUid = uid, LevelId = levelId, ListRef = listRef, IsScheduled = isScheduled, Columns = columns }, levelId, true);
        }

        /// <summary>
        /// Stores Logon User Display name and list of columns to user preferences
        /// </summary>
        /// <param name="isScheduled">True if this list is a scheduled list</param>
        public static void SaveColumns(long listRef, List<string> columns, bool isScheduled) {
            // Builds the key with invariant digits. For example, scheduled 42 gives
            // 'ScheduledListRef_42', which is stored as 'ScheduledListRef_42_ClusterId_' plus the
            // current cluster id, at level UserPreferences.LevelId.
            string levelId = UserPreferences.LevelId;
            if (isScheduled) {
                SaveColumns("zenlaDex-PreferencesImpaxWorklistColumns", ScheduledListRefPrefix + listRef.ToString(NumberFormatInfo.InvariantInfo), columns, levelId);
            } else {
                SaveColumns("zenlaDex-PreferencesImpaxWorklistColumns", ListRefPrefix + listRef.ToString(NumberFormatInfo.InvariantInfo), columns, levelId);
            }
        }
        /// <summary>
        /// Stores Logon User Display name and list of columns to user preferences
        /// </summary>
        /// <param name="preferenceKey">The key that should be used</param>
        /// <param name="columns">The columns</param>
        public static void SaveColumns(string preferenceKey, List<string> columns) {
            // The cache is recreated before the argument checks. An empty key also raises
            // ArgumentNullException.
            if (cachedColumns == null)
            {
                cachedColumns = new List<UserListColumn>();
            }
            if (String.IsNullOrEmpty(preferenceKey))
            {
                throw new ArgumentNullException("preferenceKey");
            }
            if (columns == null)
            {
                throw new ArgumentNullException("columns");
            }

            var preferenceNode = new XElement("WorklistColumns",
                                          new XElement("ActionColumns"),
                                          new XElement("DataColumns"));

            ArrayList lstColumns = ColumnSerializer.Deserialize(columns);

            var tempColumns = lstColumns.Cast<WrappedDataGridColumn>().ToList();
            var actionColumns = tempColumns.Where(ac => ac is WorkListActionColumn);
            var dataColumns = tempColumns.Where(dc => dc is WorkListDataColumn);

            foreach (var a in actionColumns)
            {
                preferenceNode.Element("ActionColumns").Add(Serialize<WorkListActionColumn>(a as WorkListActionColumn));
            }

            foreach (var d in dataColumns)
            {
                preferenceNode.Element("DataColumns").Add(Serialize<WorkListDataColumn>(d as WorkListDataColumn));
            }

            preferenceNode = XElement.Parse(preferenceNode.ToString(SaveOptions.DisableFormatting));

            // First writes a sticky entry without Uid or LastUpdated. The private SaveColumns then
            // writes the same key again with those attributes and caches it, but only for keys
            // starting with 'ListRef_' or 'ScheduledListRef_'. Any other key is stored once and
            // never cached.
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", preferenceKey, preferenceNode, false, false);
            SaveColumns("zenlaDex-PreferencesImpaxListAreaSticky", preferenceKey, columns, UserPreferences.LevelId);
        }
    }
}

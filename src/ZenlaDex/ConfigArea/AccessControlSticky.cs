using System;
using System.Text;
using System.Collections;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// This class handles storage of previous state for the security management UI.
    /// Used by the FolderTreeView and OperationsView classes for expanding tree nodes etc.
    /// </summary>
    public class AccessControlSticky
    {
        /// <summary>
        /// Keys are joined with "^", so a part that contains "^" can clash with a different
        /// combination of parts.
        /// </summary>
        private const string SEPARATOR = "^";
        private const string TAB_IDENTIFIER = "t";
        private const string PERMISSION_IDENTIFIER = "p";
        private const string CATEGORY_IDENTIFIER = "c";
        private const string OPERATION_IDENTIFIER = "o";
        private const string DETAILS_IDENTIFIER = "d";
        private const string RULE_IDENTIFIER = "r";
        /// <summary>
        /// Each kind of entry has its own prefix, so entries built from the same parts never
        /// collide. For example, "o^…" and "ot^…" take the same arguments.
        /// </summary>
        private const string OPERATION_TREE_IDENTIFIER = "ot";
        private const string DETAILS_TREE_IDENTIFIER = "dt";

        /// <summary>
        /// List of the settings for this sticky as an array of name value pairs.
        /// </summary>
        public Entry[] Entries
        {
            // Builds a snapshot of the entries. Hashtable order is not defined, so the order of
            // the array is not stable.
            get
            {
                Entry[] entries = new Entry[this.stickySettings.Count];
                
                int i = 0;
                foreach (string key in this.stickySettings.Keys)
                {
                    entries[i++] = new Entry(key, (string) this.stickySettings[key]);
                }

                return entries;
            }
              
            // Entries are merged into the existing settings: keys that are absent from the value
            // are kept, and a null value is stored as given.
            set
            {
                foreach (Entry entry in value)
                {
                    this.stickySettings[entry.Key] = entry.Value;
                }
            }
        }

        /// <summary>
        /// Set the selected tab.
        /// </summary>
        /// <param name="roleGuid">Guid of the relevant role.</param>
        /// <param name="tab">The name of the tab.</param>
        public void SetTab(string roleGuid, string tab)
        {
            AddEntry(BuildKey(TAB_IDENTIFIER, roleGuid), tab);
        }

        /// <summary>
        /// Set the selected permissions name for the given role.
        /// </summary>
        /// <param name="type">The view type of the node in question.</param>
        /// <param name="roleGuid">The Guid of the role in question.</param>
        /// <param name="permissionGuid"></param>
        public void SetPermission(ACStickyType type, string roleGuid, string permissionGuid)
        {
            AddEntry(BuildKey(PERMISSION_IDENTIFIER, type.ToString(), roleGuid), permissionGuid);
        }

        /// <summary>
        /// Set the selected operation category for the given role and permission.
        /// </summary>
        /// <param name="type">The view type of the node in question.</param>
        /// <param name="roleGuid">The Guid of the role in question.</param>
        /// <param name="permissionGuid"></param>
        /// <param name="operationCategoryName"></param>
        public void SetOperation(ACStickyType type, string roleGuid, string permissionGuid, string operationCategoryName)
        {
            AddEntry(BuildKey(CATEGORY_IDENTIFIER, type.ToString(), roleGuid, permissionGuid), operationCategoryName);
        }

        /// <summary>
        /// Set the selected operation name for the given role and operation category.
        /// </summary>
        /// <param name="type">The view type of the node in question.</param>
        /// <param name="roleGuid">The Guid of the role in question.</param>
        /// <param name="permissionGuid"></param>
        /// <param name="operationCategoryName"></param>
        /// <param name="operationName"></param>
        public void SetOperation(ACStickyType type, string roleGuid, string permissionGuid, string operationCategoryName, string operationName)
        {
            AddEntry(BuildKey(OPERATION_IDENTIFIER, type.ToString(), roleGuid, permissionGuid, operationCategoryName), operationName);
        }

        /// <summary>
        /// Set the details name for the given operation category and role.
        /// </summary>
        /// <param name="type">The view type of the node in question.</param>
        /// <param name="roleGuid">The Guid of the role in question.</param>
        /// <param name="permissionGuid"></param>
        /// <param name="operationCategoryName"></param>
        /// <param name="operationName"></param>
        /// <param name="detailsName"></param>
        public void SetOperation(ACStickyType type, string roleGuid, string permissionGuid, string operationCategoryName, string operationName, string detailsName)
        {
            AddEntry(BuildKey(DETAILS_IDENTIFIER, type.ToString(), roleGuid, permissionGuid, operationCategoryName, operationName), detailsName);
        }

        /// <summary>
        /// Set whether the provided operations in the provided category is expanded or not for the given role and permission.
        /// The string is saved since only string => string pairs are supported for the sticky store. The value should
        /// a boolean only.
        /// </summary>
        /// <param name="type">The view type of the node in question.</param>
        /// <param name="roleGuid">The Guid of the role in question.</param>
        /// <param name="permissionGuid"></param>
        /// <param name="operationCategoryName"></param>
        /// <param name="expanded"></param>
        public void SetOperationsExpanded(ACStickyType type, string roleGuid, string permissionGuid, string operationCategoryName, string expanded)
        {
            AddEntry(BuildKey(OPERATION_TREE_IDENTIFIER, type.ToString(), roleGuid, permissionGuid, operationCategoryName), expanded);
        }

        /// <summary>
        /// Set whether the details for the given operation category and role is expanded or not. 
        /// The string is saved since only string => string pairs are supported for the sticky store. The value should
        /// a boolean only.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="roleGuid"></param>
        /// <param name="permissionGuid"></param>
        /// <param name="operationCategoryName"></param>
        /// <param name="operationName"></param>
        /// <param name="expanded"></param>
        public void SetDetailsExpanded(ACStickyType type, string roleGuid, string permissionGuid, string operationCategoryName, string operationName, string expanded)
        {
            AddEntry(BuildKey(DETAILS_TREE_IDENTIFIER, type.ToString(), roleGuid, permissionGuid, operationCategoryName, operationName), expanded);
        }       

        /// <summary>
        /// Set the selected study rule name for the given role.
        /// </summary>
        /// <param name="type">The view type of the node in question.</param>
        /// <param name="roleGuid">The Guid of the role in question.</param>
        /// <param name="permissionGuid"></param>
        /// <param name="ruleGuid">The Guid of the rule in question.</param>
        public void SetStudyRule(ACStickyType type, string roleGuid, string permissionGuid, string ruleGuid)
        {
            AddEntry(BuildKey(RULE_IDENTIFIER, type.ToString(), roleGuid, permissionGuid), ruleGuid);
        }

        /// <summary>
        /// Returns the selected tab for the given role.
        /// </summary>
        /// <param name="roleGuid">Guid of the role in question.</param>
        /// <returns>Returns the relevant string, null is none exists.</returns>
        public string GetTab(string roleGuid)
        {
            return GetEntry(BuildKey(TAB_IDENTIFIER, roleGuid));
        }

        /// <summary>
        /// Returns the selected permission name for the given role.
        /// </summary>
        /// <param name="type">The view type of the node in question.</param>
        /// <param name="roleGuid">The Guid of the role in question.</param>
        /// <returns>Returns the relevant string, null is none exists.</returns>
        public string GetPermission(ACStickyType type, string roleGuid)
        {
            return GetEntry(BuildKey(PERMISSION_IDENTIFIER, type.ToString(), roleGuid));
        }

        /// <summary>
        /// Get the selected operations category with the given role and permission name.
        /// </summary>
        /// <param name="type">The view type of the node in question.</param>
        /// <param name="roleGuid">The Guid of the role in question.</param>
        /// <param name="permissionGuid"></param>
        /// <returns></returns>
        public string GetOperation(ACStickyType type, string roleGuid, string permissionGuid)
        {
            return GetEntry(BuildKey(CATEGORY_IDENTIFIER, type.ToString(), roleGuid, permissionGuid));
        }

        /// <summary>
        /// Returns the selected operations name for the given role and category name.
        /// </summary>
        /// <param name="type">The view type of the node in question.</param>
        /// <param name="roleGuid">The Guid of the role in question.</param>
        /// <param name="permissionGuid"></param>
        /// <param name="operationCategoryName"></param>
        /// <returns>Returns the relevant string, null is none exists.</returns>
        public string GetOperation(ACStickyType type, string roleGuid, string permissionGuid, string operationCategoryName)
        {
            return GetEntry(BuildKey(OPERATION_IDENTIFIER, type.ToString(), roleGuid, permissionGuid, operationCategoryName));
        }

        /// <summary>
        /// Returns the selected details name for the given role and category name and operations name.
        /// </summary>
        /// <param name="type">The view type of the node in question.</param>
        /// <param name="roleGuid">The Guid of the role in question.</param>
        /// <param name="permissionGuid"></param>
        /// <param name="operationCategoryName"></param>
        /// <param name="operationName"></param>
        /// <returns>Returns the relevant string, null is none exists.</returns>
        public string GetOperation(ACStickyType type, string roleGuid, string permissionGuid, string operationCategoryName, string operationName)
        {
            return GetEntry(BuildKey(DETAILS_IDENTIFIER, type.ToString(), roleGuid, permissionGuid, operationCategoryName, operationName));
        }

        /// <summary>
        /// Returns whether the provided operations in the provided category is expanded or not for the provided role.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="roleGuid"></param>
        /// <param name="permissionGuid"></param>
        /// <param name="operationCategoryName"></param>
        /// <returns>The stored expanded state as a string, null if none exists.</returns>
        public string GetOperationsExpanded(ACStickyType type, string roleGuid, string permissionGuid, string operationCategoryName)
        {
            return GetEntry(BuildKey(OPERATION_TREE_IDENTIFIER, type.ToString(), roleGuid, permissionGuid, operationCategoryName));
        }

        /// <summary>
        /// Returns whether the details for the given operation category and role is expanded or not for the provided role and operation category.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="roleGuid"></param>
        /// <param name="permissionGuid"></param>
        /// <param name="operationCategoryName"></param>
        /// <param name="operationName"></param>
        /// <returns>The stored expanded state as a string, null if none exists.</returns>
        public string GetDetailsExpanded(ACStickyType type, string roleGuid, string permissionGuid, string operationCategoryName, string operationName)
        {
            return GetEntry(BuildKey(DETAILS_TREE_IDENTIFIER, type.ToString(), roleGuid, permissionGuid, operationCategoryName, operationName));
        }

        /// <summary>
        /// Returns the selected study rule with the provided permission name and role.
        /// </summary>
        /// <param name="type">The view type of the node in question.</param>
        /// <param name="roleGuid">The Guid of the role in question.</param>
        /// <param name="permissionGuid"></param>
        /// <returns>The sticky study rule guid.</returns>
        public string GetStudyRule(ACStickyType type, string roleGuid, string permissionGuid)
        {
            return GetEntry(BuildKey(RULE_IDENTIFIER, type.ToString(), roleGuid, permissionGuid));
        }

        #region helper methods for manipulating the sticky

        /// <summary>
        /// Builds a consistent key from the given parts.
        /// Any null or blank string part will terminate the method which will just return null
        /// </summary>
        /// <param name="parts">The parts of the key to combine.</param>
        /// <returns>The combined parts, null if any part is null or blank</returns>
        private static string BuildKey(params string[] parts)
        {
            // All parts are checked before anything is built, so one blank part gives a null key.
            // With a null key, set calls do nothing and get calls return null.
            foreach (string part in parts)
            {
                if (part == null || part.Trim().Length == 0)
                {
                    return null;
                }
            }

            StringBuilder sb = new StringBuilder();

            foreach (string part in parts)
            {
                sb.Append(part).Append(SEPARATOR);
            }

            string str = sb.ToString();

            // Removes the trailing separator. For example, "t", "g1" gives "t^g1".
            return str.Substring(0, str.Length - 1);
        }

        /// <summary>
        /// Add an entry to the sticky.
        /// </summary>
        /// <param name="key">Key for the entry, the name.</param>
        /// <param name="val">The value of the entry.</param>
        private void AddEntry(string key, string val)
        {
            if (key == null) return;
            
            // A blank value removes the key instead of storing it, so setting "" clears the entry.
            if (val == null || val.Trim().Length == 0)
            {
                // val is empty, no use storing this in the sticky so just remove it from the hash table so it doesn't take up hard drive space
                this.stickySettings.Remove(key);
                return;
            }

            this.stickySettings[key] = val;
        }

        /// <summary>
        /// Returns a string value from the sticky.
        /// </summary>
        /// <param name="key">The key for the entry, the name.</param>
        /// <returns></returns>
        private string GetEntry(string key)
        {
            if (key == null) return null;

            // Hashtable returns null for a missing key, so an unknown key gives null rather than
            // throwing.
            return this.stickySettings[key] as string;
        }

        /// <summary>
        /// Overridden for debugging purposes.
        /// </summary>
        /// <returns>Newline separated list of name = value pairs.</returns>
        public override string ToString()
        {
            StringBuilder res = new StringBuilder();
            
            foreach (string key in this.stickySettings.Keys)
            {
                res.Append(key + " = " + this.stickySettings[key]+"\n");
            }

            return res.ToString();
        }

        #endregion

        /// <summary>
        /// List of the entries in this sticky.
        /// </summary>
        private Hashtable stickySettings = new Hashtable();
   }
    
    /// <summary>
    /// Name value pair used to store access control sticky on the client side.
    /// </summary>
    public class Entry
    {
        public string Key;
        public string Value;

        public Entry()
        {

        }

        public Entry(string k, string v)
        {
            this.Key = k;
            this.Value = v;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using ZenlaDex.Clinical.Data;
using ZenlaDex.DirectoryServices;
using ZenlaDex.User;
using ZenlaDex.Framework.Services;
using log4net;

namespace ZenlaDex.Framework
{

    /// <summary>
    /// Caching class that is intended to allow sub-systems to easily convert between user role
    /// abbreviations that are stored in LDAP and the guids that they are associated with in the
    /// database.
    /// </summary>
    public class RoleCache
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Framework.RoleCache");

        /// <summary>
        /// A function for getting the ldap role tree. Made static so that it could
        /// be re-assigned in the unit tests.
        /// </summary>
        public static Func<string> GetLdapRoleTree = getRoleTree;

        /// <summary>
        /// The canned key that is used for getting the guid cache from the session.
        /// </summary>
        private const string GuidCacheSessionKey = "RoleGuidCache";

        /// <summary>
        /// The canned key that is used for getting the dn cache from the session.
        /// </summary>
        private const string DnCacheSessionKey = "RoleDnCache";

        /// <summary>
        /// A mapping of role DN's to GUIDs for the global session.
        /// </summary>
        private static Dictionary<string, string> GuidCache
        {
            get
            {
                // Throws InvalidCastException if something else was stored under this key, and
                // returns null if the key is absent, so callers go through IsCacheReady first.
                var guidCache = (Dictionary<string, string>)LoginSessionManager.GetDefaultSession().SessionData[GuidCacheSessionKey];
                return guidCache;
            }
        }


        /// <summary>
        /// A mapping of role GUID's to DNs for the global session.
        /// </summary>
        private static Dictionary<string, string> DnCache
        {
            get
            {
                var dnCache = (Dictionary<string, string>)LoginSessionManager.GetDefaultSession().SessionData[DnCacheSessionKey];
                return dnCache;
            }
        }

        /// <summary>
        /// Checks that the caches are ready for use.
        /// </summary>
        /// <returns>True if the caches are present, false if an error occurs.</returns>
        private static bool IsCacheReady()
        {
            bool areCachesSet = true;

            var session = LoginSessionManager.GetDefaultSession();

            // Both keys are checked because a rebuild writes them as a pair; if either is missing
            // the pair is rebuilt together so the two maps stay mirror images.
            if (!session.SessionData.ContainsKey(GuidCacheSessionKey) || 
                !session.SessionData.ContainsKey(DnCacheSessionKey))
            {
                // A failed build stores nothing, so the keys stay absent and the next call tries
                // the rebuild again.
                areCachesSet = ConstructCacheObjects();
            }

            return areCachesSet;
        }

        /// <summary>
        /// A method to create the two caches for caching the role data with.
        /// </summary>
        /// <returns>True if creation was successful, false otherwise.</returns>
        private static bool ConstructCacheObjects()
        {
            Dictionary<string, string> guidCache = new Dictionary<string, string>();

            Dictionary<string, string> dnCache = new Dictionary<string, string>();

            // The LDAP role tree to process. If it can't be accessed, we are basically toast.
            string roleTree = GetLdapRoleTree();

            // Runs before anything is stored, so a partly filled pair is never published when
            // the build stops early.
            bool buildDictionariesSucceeded = BuildDictionaries(roleTree, guidCache, dnCache);

            if (!buildDictionariesSucceeded)
            {
                return false;
            }

            var session = LoginSessionManager.GetDefaultSession();
            // The caches are replaced whole rather than cleared, so a caller holding the old
            // dictionaries keeps a consistent snapshot.
            session.SessionData[GuidCacheSessionKey] = guidCache;
            session.SessionData[DnCacheSessionKey] = dnCache;

            return buildDictionariesSucceeded;
        }

        /// <summary>
        /// Loads the role tree from the ldap service.
        /// </summary>
        /// <returns>The role tree containing the organization's role information.</returns>
        private static string getRoleTree()
        {
            WorklistMetaDataService service = new WorklistMetaDataService();

            // Log this here because it can happen in more than just initialization 
            // if the user supplies an update button or something.
            log.DebugFormat("{0} loading ldap Role tree with url: {1}", "getRoleTree():", service.Url);

            try
            {
                // Any service failure becomes null, which BuildDictionaries treats like an empty
                // tree and reports as a failed build.
                return service.GetLDAPRoleList();
            }
            catch (Exception e)
            {
                log.Error("getRoleTree():Unable to get ldap role list", e);
                return null;
            }

        }

        /// <summary>
        /// Builds the two dictionaries for caching the GUID's and DN's that are currently stored in
        /// the ldap cache.
        /// </summary>
        /// <param name="ldap">Full ldap role tree.</param>
        /// <param name="guidCache">Guid mapping to DN's.</param>
        /// <param name="dnCache">DN mapping to guids.</param>
        /// <returns>True if succeeded, false otherwise.</returns>
        private static bool BuildDictionaries(string ldap, Dictionary<string, string> guidCache, Dictionary<string, string> dnCache)
        {
            log.DebugFormat("{0} setting up role cache dictionaries", "BuildDictionaries():");

            if (string.IsNullOrEmpty(ldap))
            {
                log.ErrorFormat("{0} role ldap tree is empty",
                                "BuildDictionaries():");
                return false;
            }

            XmlDocument doc = new XmlDocument();
            // No resolver, so external entities and DTDs in the returned XML are not fetched.
            doc.XmlResolver = null;

            try
            {
                doc.LoadXml(ldap);
            }
            catch (XmlException e)
            {
                log.Error("BuildDictionaries(): could not process ldap role tree.", e);
                return false;
            }

            XmlNode root;

            try
            {
                if (doc.DocumentElement == null)
                {
                    log.ErrorFormat("{0} could not process ldap role tree: DocumentElement is null",
                                    "BuildDictionaries():");
                    return false;
                }

                // Roles are read from the first child of the document element, not the element
                // itself; any sibling nodes after it are ignored.
                root = doc.DocumentElement.FirstChild;

                // Stops at the first top-level role without ID and DN, leaving the roles before it
                // already in the caches.
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (!AddRoleToCache(node, guidCache, dnCache))
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("BuildDictionaries(): failed to set up role cache dictionaries.", e);
                return false;
            }

            return true;


        }

        /// <summary>
        /// Recursively adds roles into the Guid and DN dictionaries in order to provide easier
        /// access to this data throughtough the code base.  Right now, users are stored with a DN, while
        /// roles are stored with a GUID.
        /// </summary>
        /// <param name="node">Node to process and add to the dictionaries.</param>
        /// <param name="guidDict">Guid cache.</param>
        /// <param name="dnDict">DN cache.</param>
        /// <returns>True if successful, false otherwise.</returns>
        private static bool AddRoleToCache(XmlNode node, Dictionary<string, string> guidDict,
                                           Dictionary<string, string> dnDict)
        {
            log.DebugFormat("{0} Adding the role into the cache dictionaries",
                            "AddRoleToCache():");

            // Throws NullReferenceException for nodes without attributes, such as text or comment
            // nodes; BuildDictionaries catches this and fails the build.
            XmlNode guidAttribute = node.Attributes.GetNamedItem("ID");
            XmlNode dnAttribute = node.Attributes.GetNamedItem("DN");

            if (guidAttribute == null || dnAttribute == null)
            {
                log.DebugFormat("{0} Couldn't add role to cache: Node attributes are null.",
                                "AddRoleToCache():");
                return false;
            }

            if (guidDict == null || dnDict == null)
            {
                log.DebugFormat("{0} Couldn't add role to cache: Cache dictionaries are null.",
                                "AddRoleToCache():");
                return false;
            }

            // Last write wins: a DN or ID seen twice keeps the value from the later node.
            guidDict[dnAttribute.Value] = guidAttribute.Value;
            dnDict[guidAttribute.Value] = dnAttribute.Value;

            if (node.ChildNodes.Count > 0)
            {
                foreach (XmlNode childNode in node.SelectNodes("CHILD"))
                {
                    // The result of the recursive call is discarded, so a bad CHILD node drops
                    // only that subtree and does not fail the build.
                    AddRoleToCache(childNode, guidDict, dnDict);
                }
            }

            return true;
        }



        /// <summary>
        /// Gets a role's distinguished name, given its role ID.
        /// </summary>
        /// <param name="roleId">The role ID for which to get the distinguished name.</param>
        /// <returns>The distinguished name of the given role ID, or null if the DN can't be found.</returns>
        public static String GetDnFromGuid(String roleId)
        {
            // Make sure that we can actually call the cache intelligently.
            if (!IsCacheReady() ||
                roleId == null ||
                !DnCache.ContainsKey(roleId))
            {
                // One message covers a failed build, a null argument and an unknown key; the
                // caller sees null in every case.
                log.ErrorFormat("{0} failed to lookup the distinguished name for role ID: {1}, returning null",
                                "GetDnFromGuid():", roleId);
                return null;
            }

            return DnCache[roleId];
        }

        /// <summary>
        /// Gets a role's role ID from its distinguished name.
        /// </summary>
        /// <param name="roleDn">The role's distinguished name.</param>
        /// <returns>The role ID.</returns>
        public static String GetGuidFromDn(String roleDn)
        {
            if (!IsCacheReady() ||
                roleDn == null ||
                !GuidCache.ContainsKey(roleDn))
            {
                log.ErrorFormat("{0} failed to lookup the role ID for role DN: {1}, returning null",
                                "GetGuidFromDn():", roleDn);
                return null;
            }

            return GuidCache[roleDn];
        }



        /// <summary>
        /// Gets a list of guids for the given role DN
        /// </summary>
        /// <param name="dn">Distinguished Name</param>
        /// <returns>List of guids from the DN</returns>
        public static IList GetRoleGuids(string dn)
        {
            if (dn == null)
            {
                return null;
            }

            ArrayList guids = new ArrayList();
            // Each DN yielded by enumerating the DN object is looked up separately, so the list
            // holds one entry per DN and contains null for any DN not in the cache.
            DN dnObject = new DN(dn);
            foreach (DN d in dnObject)
            {
                guids.Add(GetGuidFromDn(d.ToString()));
            }

            return guids;
        }

        /// <summary>
        /// Allows external sub-systems to force rebuilding of the role cache.
        /// </summary>
        public static void Rebuild()
        {
            // Rebuilds even when the caches already exist, replacing both maps with a fresh load
            // from the directory.
            ConstructCacheObjects();
        }
    }
}

using System.Collections.Generic;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
    /// <summary>
    /// A helper class to cache GUIDs for distinguished names.
    /// 
    /// The user and role admin webservice returns these values on some calls.
    /// The role admin service implementation caches the GUID data in session.
    /// 
    /// The security web service doesn't cache this data itself.
    /// </summary>
    public static class GuidCache
    {
        /// <summary>
        /// All GUID lookups share this one entry in the default login session's data.
        /// </summary>
        const string UsersAndRolesSessionKey = "GuidCache";

        private static Dictionary<string, string> GuidDictionary
        {
            get
            {
                LoginSession session = LoginSessionManager.GetDefaultSession();
                // On first use the dictionary is seeded with the logged-in profile's own DN and
                // GUID, so that lookup works before any role data is loaded.
                if ( !session.SessionData.ContainsKey( UsersAndRolesSessionKey ) )
                {
                    // The dictionary will be filled out later
                    session.SessionData[UsersAndRolesSessionKey] = new Dictionary<string, string>()
                    {
                        { session.LoginResult.ProfileDn, session.LoginResult.ProfileGuid }
                    };
                }
                // A value stored under this key that is not this dictionary type yields null and
                // fails in the callers.
                return session.SessionData[UsersAndRolesSessionKey] as Dictionary<string, string>;
            }
        }

        /// <summary>
        /// Look up the GUID for a DN.
        /// </summary>
        /// <param name="dn"></param>
        /// <returns>The GUID.</returns>
        public static string GetGuid( string dn )
        {
            var guidDictionary = GuidDictionary;
            // An unknown DN throws instead of returning null, so SetRolesAndProfiles must have
            // loaded that DN first.
            if ( !guidDictionary.ContainsKey( dn ) )
            {
                throw new System.ArgumentException( "Unable to lookup the GUID for the given distinguished name: " + dn );
            }
            return guidDictionary[dn];
        }

        /// <summary>
        /// Asign the GUIDs from the given role data to the cache.
        /// </summary>
        /// <param name="roleData"></param>
        public static void SetRolesAndProfiles( User.Data.RoleData roleData )
        {
            var guidDictionary = GuidDictionary;
            foreach ( User.Data.RoleData.RoleRow role in roleData.Role )
            {
                // The indexer overwrites, so a repeated DN keeps the GUID from the last row;
                // profile rows are applied after role rows and win on a shared DN.
                guidDictionary[role.DataSrcName] = role.Guid;
            }
            foreach ( User.Data.RoleData.UserProfileRow profile in roleData.UserProfile )
            {
                guidDictionary[profile.DataSrcName] = profile.Guid;
            }
        }
    }
}

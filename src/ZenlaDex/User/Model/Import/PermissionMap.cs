/*
 * Keeps a dictionary from permission keys to sets of role strings. Get returns the set for a key
 * and creates and stores an empty one the first time that key is asked for, so callers add roles
 * straight into the returned set. TypeRuleKey gives keys value equality on Type and Rule, so
 * separately built keys with the same values reach the same entry.
 */
using System.Collections.Generic;
using ZenlaDex.DirectoryServices.Linq;

namespace ZenlaDex.User.Model.Import
{
    /// <summary>
    /// Maintains a mapping between Permission objects and the roles that have those permissions.
    /// </summary>
    public class PermissionMap
    {
        public interface IPermissionKey
        {
            string Type { get; }
            string Rule { get; }
        }

        public class TypeRuleKey : IPermissionKey
        {
            public string Type { get; set; }
            public string Rule { get; set; }

            /// <summary>
            /// A null Type or Rule adds nothing to the hash. Because XOR is symmetric, Type "a"
            /// with Rule "b" hashes the same as Type "b" with Rule "a", and Equals is what tells
            /// them apart.
            /// </summary>
            public override int GetHashCode()
            {
                int ret = 0;
                if (Type != null)
                    ret = Type.GetHashCode();
                if (Rule != null)
                    ret ^= Rule.GetHashCode();
                return ret;
            }

            public override bool Equals(object obj)
            {
                // Any object that is not a TypeRuleKey, including other IPermissionKey
                // implementations, compares unequal.
                return Equals(obj as TypeRuleKey);
            }

            public bool Equals(TypeRuleKey key)
            {
                if (key == null)
                    return false;
                return (Type == key.Type && Rule == key.Rule);
            }
        }

        public PermissionMap()
        {
            Index = new Dictionary<IPermissionKey, HashSet<string>>();
        }

        /// <summary>
        /// Dictionary of permissions mapped to roles.
        /// </summary>
        public IDictionary<IPermissionKey, HashSet<string>> Index { get; private set; }

        /// <summary>
        /// This counts keys, including keys whose sets Get created and that were never filled.
        /// </summary>
        public int Count
        {
            get { return Index.Count; }
        }

        /// <summary>
        /// The same key always yields the same set instance, so changes to it show up in Index.
        /// </summary>
        public HashSet<string> Get(IPermissionKey key)
        {
            HashSet<string> roles;

            if (Index.ContainsKey(key))
            {
                roles = Index[key];
            }
            else
            {
                roles = new HashSet<string>();
                Index.Add(key, roles);
            }

            return roles;
        }
    }
}

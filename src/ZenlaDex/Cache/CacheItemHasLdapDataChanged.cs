/*
 * Callback that answers true or false for a distinguished name, an attribute name and a value.
 */
using System;

namespace ZenlaDex.Cache
{
    [Serializable]
    public delegate bool CacheItemHasLdapDataChanged(string distinguishedName, string attributeName, string val);
}

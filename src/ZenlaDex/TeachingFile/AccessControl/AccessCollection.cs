/*
 * Keeps one AbstractAccess per ID in a DictionaryBase-backed hashtable. Adding an ID that is
 * already present merges the new entry's roles into the stored entry instead of replacing it.
 * Lookups by key return null rather than throwing when the key is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace ZenlaDex.TeachingFile.AccessControl
{
    internal class AccessCollection : DictionaryBase
    {
        /// <summary>
        /// Returns whichever object ends up stored for the ID. On a duplicate ID, the argument
        /// itself is never stored: its roles are copied onto the existing entry by index, from 0 to
        /// Count() - 1.
        /// </summary>
        public AbstractAccess Add( AbstractAccess access )
        {
            if( InnerHashtable.ContainsKey( access.ID ) )
            {
                AbstractAccess grantedAccess = InnerHashtable[ access.ID ] as AbstractAccess;
                if ( grantedAccess != null )
                {
                    for ( int i = 0; i < access.Count(); i++ )
                    {
                        grantedAccess.AddRole( access.GetRoleDN( i ) );
                    }
                    InnerHashtable[ access.ID ] = grantedAccess;
                }
                // When the stored value is not an AbstractAccess, the as-cast yields null, nothing
                // is merged, and null is returned.
                return grantedAccess;
            }
            else
            {
                InnerHashtable.Add( access.ID, access );
                return access;
            }
        }

        public ICollection Values
        {
            get
            {
                // Yields null instead of an empty collection when there is no inner hashtable.
                if( InnerHashtable == null )
                {
                    return null;
                }
                else
                {
                    return InnerHashtable.Values;
                }
            }
        }

        /// <summary>
        /// Read-only indexer: it has no setter, so entries can only be added through Add.
        /// </summary>
        public AbstractAccess this[ string accessKey ]
        {
            get
            {
                if( InnerHashtable.ContainsKey( accessKey ) )
                {
                    return (AbstractAccess) InnerHashtable[ accessKey ];
                }
                else
                {
                    return null;
                }
            }
        }
    }
}

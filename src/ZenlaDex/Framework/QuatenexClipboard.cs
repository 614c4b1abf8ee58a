/*
 * Process-wide key/value store held in one static Dictionary shared by every caller. Copy inserts
 * or overwrites an entry, Contains checks keys, Paste reads a value and casts it, and Clear
 * empties the store. Stored objects are kept by reference, not copied by this class.
 */
using System;
using System.Collections.Generic;

using log4net;

namespace ZenlaDex.Framework
{
    public static class QuatenexClipboard
    {
        readonly static private ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        static Dictionary<string, object> _clipboard = new Dictionary<string, object>();

        /// <summary>
        /// Ends with the key mapped to p_data whether it was present or not. A null key makes the
        /// ContainsKey lookup in Contains throw ArgumentNullException.
        /// </summary>
        public static void Copy(string p_key, object p_data)
        {
            bool status = true;
            bool present = Contains(p_key);

            if (present == false)
            {
                _clipboard.Add(p_key, p_data);
                return;
            }

            if (present == status)
            {
                _clipboard[p_key] = p_data;
                return;
            }

            return;
        }

        /// <summary>
        /// Returns true only when every given key is present, stopping at the first missing one.
        /// With no keys it returns true. Example: with only "a" stored, Contains("a", "b") returns
        /// false.
        /// </summary>
        public static bool Contains(params string[] p_keys)
        {
            bool status = true;
            foreach (string key in p_keys)
            {
                if (_clipboard.ContainsKey(key) == false)
                {
                    status = false;
                    break;
                }
            }
            return status;
        }


        /// <summary>
        /// Throws NullReferenceException for a null or absent key. A stored value not convertible
        /// to T makes the cast throw InvalidCastException.
        /// </summary>
        public static T Paste<T>(string p_key)
        {
            if (p_key == null) throw new NullReferenceException("p_key");
            if (_clipboard == null || _clipboard.ContainsKey(p_key) == false)
                throw new NullReferenceException("Key not found");

            return (T)_clipboard[p_key];
        }

        public static void Clear()
        {
            _clipboard.Clear();
        } 
    }
}

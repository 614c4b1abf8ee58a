/*
 * Stores search locations in a string-keyed hashtable, normally keyed by each location's
 * ServiceRef converted to a string. The single-argument Add, Remove and Contains work out that key
 * themselves. Entries added with an explicit key are therefore reached only through the string
 * overloads. ToXml serializes every stored location inside one Locations element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

using ZenlaDex.User.Model;
using ZenlaDex.User.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;


namespace ZenlaDex.ConfigArea.ServiceAgents
{
    #region Class SearchLocationCollection
    public class SearchLocationCollection : System.Collections.DictionaryBase
    {
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex." + "ConfigArea" + "." + typeof(SearchLocationCollection).Name);

        #region constructor

        public SearchLocationCollection()
        {
        }

        #endregion

        #region Properties

        public System.Collections.ICollection Values
        {
            get
            {
                if (this.InnerHashtable == null)
                {
                    return null;
                }
                return this.InnerHashtable.Values;
            }
        }

        /// <summary>
        /// Reading a missing key returns null instead of throwing. Assigning to a missing key adds
        /// the value under its own ServiceRef string, not under the key given.
        /// </summary>
        public ISearchLocation this[string key]
        {
            get
            {
                if (this.InnerHashtable.ContainsKey(key))
                {
                    return (ISearchLocation)(this.InnerHashtable[key]);
                }
                return null;
            }

            set
            {
                if (this.InnerHashtable.ContainsKey(key))
                {
                    this.InnerHashtable[key] = value;
                }
                else
                {
                    Add(value);
                }
            }
        }

        #endregion

        #region Public Methods

        public void Add(ISearchLocation location)
        {
            this.Add(location.ServiceRef.ToString(), location);
        }

        /// <summary>
        /// Hashtable.Add throws if the key is already present, so a second location with the same
        /// ServiceRef fails here rather than replacing the first.
        /// </summary>
        public void Add(string key, ISearchLocation location)
        {
            this.InnerHashtable.Add(key, location);
        }

        /// <summary>
        /// Missing keys are ignored, so removing the same key twice is harmless.
        /// </summary>
        public void Remove(string key)
        {
            if (this.InnerHashtable.ContainsKey(key))
            {
                this.InnerHashtable.Remove(key);
            }
        }

        public void Remove(ISearchLocation location)
        {
            this.Remove(location.ServiceRef.ToString());
        }

        /// <summary>
        /// Locations appear in hashtable enumeration order, not insertion order. An empty
        /// collection yields only the opening and closing Locations tags.
        /// </summary>
        public String ToXml()
        {
            StringBuilder retVal = new StringBuilder();
            retVal.Append("<Locations>");

            foreach (ISearchLocation loc in this.InnerHashtable.Values)
            {
                retVal.Append(ZenlaDex.Xml.Serialization.SerializationHelper.ToXml(loc));
            }
            retVal.Append("</Locations>");

            return retVal.ToString();
        }

        /// <summary>
        /// A null location returns false before its ServiceRef is read.
        /// </summary>
        public bool Contains(ISearchLocation loc)
        {
            if (loc == null)
            {
                return false;
            }
            return this.Contains(loc.ServiceRef.ToString());
        }

        public bool Contains(string key)
        {
            if (this.InnerHashtable == null)
            {
                return false;
            }
            return this.InnerHashtable.ContainsKey(key);
        }

        #endregion
    }
    #endregion
}

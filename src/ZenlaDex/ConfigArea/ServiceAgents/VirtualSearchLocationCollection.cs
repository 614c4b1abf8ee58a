/*
 * Keeps search locations in a hashtable keyed by location key, along with an alias and a numeric
 * reference for the virtual location they form. Adding rejects null locations and null or empty
 * keys, and removing an unknown key does nothing. ToXml writes the alias, the reference and each
 * location's own serialized XML inside one VirtualLocation element.
 */
namespace ZenlaDex.ConfigArea.ServiceAgents
{
	using System;
	using System.Collections;
    using System.Collections.Generic;
    using System.Xml;
    using System.IO;

    using ZenlaDex.Xml.Serialization;

	/// <summary>
	/// Summary description for VirtualSearchLocationCollection.
	/// </summary>
    public class VirtualSearchLocationCollection : DictionaryBase
    {
        public VirtualSearchLocationCollection()
        {
        }

        public VirtualSearchLocationCollection(string alias, long vlRef)
        {
            this.Alias = alias;

            this.VLRef = vlRef;
        }

        public string Alias
        {
            get;

            set;
        }

        public long VLRef
        {
            get;

            set;
        }




		public ISearchLocation this[string key]
		{
			get
			{
				if ( this.InnerHashtable.ContainsKey( key ) )
					return (ISearchLocation) this.InnerHashtable[key];
				else
					return null;
			}
			set
			{                
				// Setting an existing key replaces its value. For a new key the location is added
				// under its own LocationKey, so the key given to the indexer is not used, and a
				// null value throws.
				if ( this.InnerHashtable.ContainsKey( key ) )
					this.InnerHashtable[key] = value;
				else
					this.Add( value );
			}
		}
		

		public void Add(ISearchLocation location)
		{
			if ( location == null )
				throw new ArgumentNullException("location");

			// The location's LocationKey becomes the key, so a null or empty LocationKey throws
			// ArgumentNullException from the overload below.
			this.Add( location.LocationKey, location );
		}

		public void Add(string key, ISearchLocation location)
		{
			if ( key == null || key.Equals( String.Empty ) )
				throw new ArgumentNullException("key");

			if ( location == null )
				throw new ArgumentNullException("location");

			// Assigning through the hashtable indexer replaces an entry with the same key rather
			// than throwing on a duplicate.
			this.InnerHashtable[key] = location;
		}

		public void Remove(string key)
		{
			if ( this.InnerHashtable.ContainsKey( key ) )
                this.InnerHashtable.Remove( key );
		}

		public void Remove(ISearchLocation location)
		{
			if ( location == null )
				throw new ArgumentNullException("location");

			this.Remove( location.LocationKey );
		}

        /// <summary>
        /// An XML representation of this object
        /// </summary>
        /// <returns>A VirtualLocation XML fragment</returns>
        public string ToXml()
        {
            string xmlString;

            using (StringWriter xmlWriter = new StringWriter())
            {
                XmlTextWriter writer = new XmlTextWriter(xmlWriter);

                writer.WriteStartElement("VirtualLocation");

                writer.WriteStartElement("Alias");
                writer.WriteString(this.Alias);
                writer.WriteEndElement();

                writer.WriteStartElement("VirtualLocationRef");
                // For example, Alias "CT" and VLRef 42 give
                // <VirtualLocation><Alias>CT</Alias><VirtualLocationRef>42</VirtualLocationRef>,
                // followed by the locations and the closing tag.
                writer.WriteValue(this.VLRef);
                writer.WriteEndElement();

                foreach (ISearchLocation location in this.InnerHashtable.Values)
                {
                    // Each location's XML is inserted raw, without escaping, in the hashtable's
                    // enumeration order, which need not match insertion order.
                    writer.WriteRaw(SerializationHelper.ToXml(location));
                }

                writer.WriteEndElement();

                xmlString = xmlWriter.ToString();
            }

            return xmlString;
        }


        public bool Contains(ISearchLocation loc)
        {
            // A null location counts as absent here instead of throwing, unlike in Add and Remove.
            if(loc == null)
                return false;

            return this.Contains(loc.LocationKey);
        }

        public bool Contains(string key)
        {
            return this.InnerHashtable.ContainsKey(key);
        }

		/// <summary>
		/// A collection of all values contained in this collection
		/// </summary>
		public ICollection Values
		{
			get { return this.InnerHashtable.Values; }
		}
    }
}

/*
 * Lets XmlSerializer, which cannot handle a Hashtable directly, round-trip one by exposing its
 * contents as an array of key/value Entry objects. Reading Entries copies the table out, and
 * assigning it clears the table and refills it. The XmlInclude list names the primitive types that
 * may appear as keys or values, because Entry holds both as object.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace ZenlaDex.Xml.Serialization
{
	[XmlInclude(typeof(string))]
	[XmlInclude(typeof(int))]
	[XmlInclude(typeof(long))]
	[XmlInclude(typeof(long))]
	[XmlInclude(typeof(short))]
	[XmlInclude(typeof(char))]
	[XmlInclude(typeof(double))]
	[XmlInclude(typeof(float))]
	[XmlInclude(typeof(decimal))]
	[XmlInclude(typeof(DateTime))]
	[XmlInclude(typeof(bool))]
	[XmlInclude(typeof(uint))]
	[XmlInclude(typeof(ulong))]
	[XmlInclude(typeof(ushort))]

	public class XmlSerializableHashtable
	{
		private Hashtable _ht;
		
        
        /// <summary>
        /// Default empty constructor
        /// </summary>
        public XmlSerializableHashtable()
		{
			_ht = new Hashtable(10);
		}
        
        /// <summary>
        /// accepts a Hashtable 
        /// </summary>
        /// <param name="ht"></param>
        public XmlSerializableHashtable(Hashtable ht)
		{
			// The given table is used by reference, not copied, so changes on either side show in
			// both.
			_ht = ht;
		}

		[XmlIgnore]
		public Hashtable InnerHashtable
		{
			get
			{
				return _ht;
			}
		}

	    public Entry[] Entries
		{
			get
			{
				var entries = new Entry[_ht.Count];
				var i = 0;
				foreach (DictionaryEntry de in _ht)
				{
					entries[i++] = new Entry(de.Key, de.Value);
				}
				return entries;
			}
			set
			{
			    lock (_ht.SyncRoot)
				{
					_ht.Clear();

                    // A repeated key makes Hashtable.Add throw, leaving only the entries added
                    // before it.
                    foreach (Entry entry in value)
                    {
                        _ht.Add(entry.EntryKey, entry.EntryValue);
                    }
				}
			}
		}
        
        public class Entry
		{
            private object _entryKey;
            private object _entryValue;
			/// <summary>
			/// XmlSerializer needs this parameterless constructor to rebuild entries.
			/// </summary>
			public Entry()
			{
			}

			public Entry(object entryKey, object entryValue)
			{
				_entryKey = entryKey;
				_entryValue = entryValue;
			}

			[XmlElement("key")]
			public object EntryKey
			{
				get
				{
					return _entryKey;
				}
				set
				{
					_entryKey = value;
				}
			}

			[XmlElement("value")]
			public object EntryValue
			{
				get
				{
					return _entryValue;
				}
				set
				{
					_entryValue = value;
				}
			}
		}
	}
}

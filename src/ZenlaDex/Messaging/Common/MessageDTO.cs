/*
 * A serializable message held as a Hashtable of named values, with typed getter and setter pairs
 * for primitives, strings, bytes and byte arrays. Every instance gets a message type and a
 * CreateDate when it is constructed. Strict getters throw FormatException for a missing key, and
 * Safe getters return false or null instead. Every getter unboxes with a cast, so reading a key
 * with a type other than the one stored throws InvalidCastException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ZenlaDex.Messaging.Common
{
    [Serializable]
    public class MessageDTO
    {
        /// <summary>
        /// Stored as the type when the constructor gets null or empty, or when the setter gets null
        /// or whitespace.
        /// </summary>
        public const string UndefinedMessageType = "6310C451-B1B7-4b84-9251-1BA1F46E659C";

        private const string s_messageTypeKey = "MessageType";
        private const string s_recipient = "Recipient";
        private const string s_station = "Station";

        /// <summary>
        /// Setting a key overwrites any earlier value. Value types are stored boxed, which is why
        /// the getters need exact-type casts.
        /// </summary>
        private readonly IDictionary m_data = new Hashtable();

        public MessageDTO(string messageType)
        {
            // The constructor checks only null or empty, so a type of "  " is kept here, while the
            // MessageType setter would replace it with UndefinedMessageType.
            SetString(s_messageTypeKey, ((string.IsNullOrEmpty(messageType)) ? UndefinedMessageType : messageType));
            // Local time from DateTime.Now, taken when the message object is created.
            SetDateTime("CreateDate", DateTime.Now);
        }

        public MessageDTO() : this(UndefinedMessageType)
        {
        }

        public string MessageType { get { return GetString(s_messageTypeKey); } set
        {
            if (value == null || value.Trim().Length == 0)
            {
                SetString(s_messageTypeKey, UndefinedMessageType);
            }
            else
            {
                SetString(s_messageTypeKey, value);
                
            }
        } }

        public DateTime CreateDate { get { return GetDateTime("CreateDate"); }
            set { SetDateTime("CreateDate", value); } }

        /// <summary>
        /// Goes through GetSafeString, so a message without an id returns null instead of throwing.
        /// </summary>
        public string MessageId { get { return GetSafeString("MessageId"); } set { SetString("MessageId", value); } }

        public bool IsTestMessage { get { return GetSafeBoolean("IsTestMessage"); } set { SetBoolean("IsTestMessage", value); } }

        public string Recipient
        {
            get
            {
                // A missing key and a stored null both come back as null, so callers cannot tell
                // them apart.
                if (!m_data.Contains(s_recipient))
                {
                    return null;
                }
                return GetString(s_recipient);
            }
            set
            {
                SetString(s_recipient, value);
            }
        }

        public string Station
        {
            get
            {
                if (!m_data.Contains(s_station))
                {
                    return null;
                }
                return GetString(s_station);
            }
            set
            {
                SetString(s_station, value);
            }
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            // Hashtable key order is unspecified, and each entry starts with a newline, so the
            // output begins with "\n".
            foreach (string key in m_data.Keys)
            {
                result.AppendFormat("\nkey: {0}\tvalue: {1}", key, m_data[key]);
            }
            return result.ToString();
        } 

        // DateTime
        public DateTime GetDateTime(string key)
        {
            if (!m_data.Contains(key))
            {
                throw new FormatException(string.Format("No such key: {0}", key));
            }
            return (DateTime)m_data[key];
        }

        public void SetDateTime(string key, DateTime dateTime)
        {
            m_data[key] = dateTime;
        }


        // Integer


        public int GetInt(string key)
        {
        if (!m_data.Contains(key))
            {
                string error = string.Format("No such key: {0}", key);
                throw new FormatException(error);
            }
        // An unboxing cast needs the exact stored type: after SetLong("n", 5), GetInt("n") throws
        // InvalidCastException even though 5 fits in an int.
        return (int)m_data[key];
        }

        public void SetInt(string key, int newValue)
        {
            m_data[key] = newValue;
        }
       #region Long

        public long GetLong(string key)
        {
        if (!m_data.Contains(key))
            {
                string error = string.Format("No such key: {0}", key);
                throw new FormatException(error);
            }
        return (long)m_data[key];
        }

        public void SetLong(string key, long newValue)
        {
            m_data[key] = newValue;
        }
        #endregion

        #region Double

        public double GetDouble(string key)
        {
        if (!m_data.Contains(key))
            {
                string error = string.Format("No such key: {0}", key);
                throw new FormatException(error);
            }
        return (double)m_data[key];
        }
        public void SetDouble(string key, double newValue)
        {
            m_data[key] = newValue;
        }
        #endregion

        #region Float
        public float GetFloat(string key)
        {
        if (!m_data.Contains(key))
            {
                string error = string.Format("No such key: {0}", key);
                throw new FormatException(error);
            }
        // A value stored with SetDouble fails here with InvalidCastException for the same reason,
        // and a float is not read back by GetDouble either.
        return (float)m_data[key];
        }

        public void SetFloat(string key, float newValue)
        {
            m_data[key] = newValue;
        }

        #endregion

        #region Boolean

        public bool GetBoolean(string key)
        {
        if (!m_data.Contains(key))
            {
                string error = string.Format("No such key: {0}", key);
                throw new FormatException(error);
            }
        return (bool)m_data[key];
        }

        /// <summary>
        /// Returns false if key does not exist
        /// </summary>
        public bool GetSafeBoolean(string key)
        {
            if (!m_data.Contains(key))
            {
                return false;
            }
            // Only a missing key is tolerated; a key holding a value of another type still throws
            // on the cast.
            return (bool)m_data[key];
        }

        public void SetBoolean(string key, bool newValue)
        {
            m_data[key] = newValue;
        }
        #endregion

        #region String
        public string GetString(string key)
        {
        if (!m_data.Contains(key))
            {
                string error = string.Format("No such key: {0}", key);
                throw new FormatException(error);
            }
        // A key set to null returns null here without an exception.
        return (string)m_data[key];
        }

        public string GetSafeString(string key)
        {
            if (!m_data.Contains(key))
            {
                return null;
            }
            return (string)m_data[key];
        }

        public void SetString(string key, string newValue)
        {
            m_data[key] = newValue;
        }
        #endregion

        #region Byte
        public byte GetByte(string key)
        {
        if (!m_data.Contains(key))
            {
                string error = string.Format("No such key: {0}", key);
                throw new FormatException(error);
            }
        return (byte)m_data[key];
        }

        public void SetByte(string key, byte newValue)
        {
            m_data[key] = newValue;
        }
        #endregion

        #region ByteArray

        public byte[] GetByteArray(string key)
        {
        if (!m_data.Contains(key))
            {
                string error = string.Format("No such key: {0}", key);
                throw new FormatException(error);
            }
        // Returns the stored array itself, and SetByteArray stores the caller's array, so changes
        // through either reference change the message.
        return (byte[])m_data[key];
        }

        public void SetByteArray(string key, byte[] newValue)
        {
            m_data[key] = newValue;
        }
        #endregion
    }
}

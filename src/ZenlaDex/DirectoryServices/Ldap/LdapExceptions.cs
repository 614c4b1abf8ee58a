using System;
using System.Runtime.Serialization;

namespace ZenlaDex.DirectoryServices.Ldap
{
    // The managed exceptions of the LDAP wrapper, in a file of their own so that callers can catch them
    // while the native half of the wrapper (LdapConnection.cs) stays out of the build.

    /// <summary>
    /// The base class for all exceptions raised by the Ldap .NET wrapper
    /// </summary>
    [Serializable()]
    public class LdapException : ApplicationException
    {

        #region	c'tors
        /// <summary>
        /// Protected serialization constructor, so the exception can be rebuilt when it is
        /// deserialized. Each subclass repeats it.
        /// </summary>
        protected LdapException(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
        }
        public LdapException(string message,Exception innerException) : base(message,innerException) 
        {
        }
        public LdapException(string message) : base(message)
        {
        }
        public LdapException() : base()
        {
        }
        #endregion

    }//end class

    // Bind Exceptions

    /// <summary>
    /// The exception that is stored when a bind operation failed for some reason
    /// </summary>
    [Serializable()]
    public class LdapBindException : LdapException
    {
        #region	c'tors
        protected LdapBindException(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
        }
        public LdapBindException(string message,Exception innerException) : base(message,innerException) 
        {
        }
        public LdapBindException(string message) : base(message)
        {
        }
        public LdapBindException() : base()
        {
        }
        #endregion
    }//end class

    /// <summary>
    /// The exception that is thrown when bind attempts failed because of a bad username
    /// </summary>
    [Serializable()]
    public class LdapAccountBindException : LdapBindException
    {
        #region	c'tors
        protected LdapAccountBindException(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
        }
        public LdapAccountBindException(string message,Exception innerException) : base(message,innerException) 
        {
        }
        public LdapAccountBindException(string message) : base(message)
        {
        }
        public LdapAccountBindException() : base()
        {
        }
        #endregion
    }//end class

    /// <summary>
    /// The exception that is thrown when bind attempts failed because of a bad password
    /// </summary>
    [Serializable()]
    public sealed class LdapAccountPasswordBindException : LdapAccountBindException
    {	
        #region	c'tors
        protected LdapAccountPasswordBindException(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
        }
        public LdapAccountPasswordBindException(string message,Exception innerException) : base(message,innerException) 
        {
        }
        public LdapAccountPasswordBindException(string message) : base(message)
        {
        }
        public LdapAccountPasswordBindException() : base()
        {
        }
        #endregion
    }//end class

    // Connection Exceptions

    /// <summary>
    /// The exception that is stored when the server returns a general error indicating that the 
    /// connection to the server is no longer viable
    /// </summary>
    [Serializable()]
    public sealed class LdapConnectionException : LdapException
    {
        #region	c'tors
        protected LdapConnectionException(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
        }
        public LdapConnectionException(string message,Exception innerException) : base(message,innerException) 
        {
        }
        public LdapConnectionException(string message) : base(message)
        {
        }
        public LdapConnectionException() : base()
        {
        }
        #endregion
    }//end class

    // Resource Exceptions

    /// <summary>
    /// The exception that is stored when the server returns a partial result and the search preference for handling
    /// referrals is set to fail.
    /// </summary>
    [Serializable()]
    public sealed class LdapPartialResultException : LdapException
    {
        private int		m_partial_count;
        #region	c'tors
        public LdapPartialResultException(string message,Exception innerException) : base(message,innerException) 
        {
        }
        public LdapPartialResultException(string message) : base(message)
        {
        }
        public LdapPartialResultException() : base()
        {
        }

        /// <summary>
        /// PartialCount is set only by this constructor or by the setter. The other constructors
        /// leave it at 0.
        /// </summary>
        public LdapPartialResultException(int count) : base() 
        {
            m_partial_count = count;
        }
        #endregion

        public int PartialCount
        {
            get { return m_partial_count; }
            set { m_partial_count = value; }
        }

    }//end class

    /// <summary>
    /// The exception that is thrown when server maxed out the result set returned
    /// </summary>
    [Serializable()]
    public sealed class LdapSizeLimitException : LdapException
    {
        private int		m_partial_count;
        #region	c'tors
        public LdapSizeLimitException(string message,Exception innerException) : base(message,innerException) 
        {
        }
        public LdapSizeLimitException(string message) : base(message)
        {
        }
        public LdapSizeLimitException() : base()
        {
        }

        /// <summary>
        /// As with the partial-result exception, only this constructor or the setter sets the
        /// count; the others leave it at 0.
        /// </summary>
        public LdapSizeLimitException(int count) : base() 
        {
            m_partial_count = count;
        }
        #endregion

        public int PartialCount
        {
            get { return m_partial_count; }
            set { m_partial_count = value; }
        }
    }//end class
}

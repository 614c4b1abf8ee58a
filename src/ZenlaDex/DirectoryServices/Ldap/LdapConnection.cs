/*
 * Holds the connection settings that XmlSerializer can read into LdapConnectionPolicy, with its
 * nested LdapRetryPolicy and ResourcePolicy. It also wraps an unmanaged ldap session handle,
 * exposing that session's options as properties, and gives cursor-style walkers over search
 * results. Data flows from a raw ldap handle plus a result message into LdapEntryCollection, which
 * steps through entries. For the current entry, LdapAttribute steps through attributes and hands
 * out their string values. Both walkers borrow the handle and the result message and never free
 * them; only Unbind releases the handle, and LdapAttribute releases only its own BER cursor. The
 * extended-operation function pointers are static, so every LdapConnection shares them, and each
 * constructor and ExtendedOpFn re-run their initialisation.
 */
using System;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using ZenlaDex.ResourcePool;
using ZenlaDex.Logging;
using ZenlaDex.Security;
using System.Runtime.Serialization;

namespace ZenlaDex.DirectoryServices.Ldap
{

    /// <summary>
    /// Wraps a raw pointer to an identity structure; nothing in this class allocates, fills or
    /// frees it, so whoever assigns the pointer owns that memory.
    /// </summary>
    public unsafe class Credential
    {
        public _SEC_WINNT_AUTH_IDENTITY_W* identity;
    };//end class definition

    /// <summary>
    /// This class contains the return bind response from the "Bind Function"
    /// </summary>
    public sealed class LdapBindInfo
    {
        private bool	passwordExpired;
        private uint	secondsUntilPasswordExpires;

        /// <summary>
        /// Starts in the state "not expired, 0 seconds left"; a bind that reports nothing leaves
        /// these defaults in place.
        /// </summary>
        public LdapBindInfo()
        {
            passwordExpired = false;
            secondsUntilPasswordExpires = 0;
        }

        /// <summary>
        /// The number of seconds until the bound user's password expires.
        /// </summary>
        public uint SecondsUntilPasswordExpires
        {
            get { return secondsUntilPasswordExpires; }
            set { secondsUntilPasswordExpires = value; }
        }

    }//end class

    /// <summary>
    /// Describes how often and how fast to retry binding, as XML attributes on a Retry element; the
    /// class stores the values and does no scheduling itself.
    /// </summary>
    [Serializable()]
    public sealed class LdapRetryPolicy
    {
        private uint			m_interval;
        private int				m_scalingFactor;
        private int				m_count;
        private double			m_abortTimeout;

        public LdapRetryPolicy()
            : base()
        {
            // 1000 * 1000 is stored as 1,000,000; no unit conversion happens in this class, so
            // whatever reads Interval decides what unit it is in.
            m_interval = 1000 * 1000;
            m_scalingFactor = 5;		// 5X
            m_count = 3;				// 3 times
            m_abortTimeout = 0.0;		// 0 is no abort timeout
        }

        /// <summary>
        /// The initial bind retry interval.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName="interval")]
        public uint Interval
        {
            get { return m_interval; }
            set { m_interval = value; }
        }

        /// <summary>
        /// The scaling factor is the amount to increase the bind timeout
        /// interval in each successive try. The delay in milliseconds 
        /// between attempt n and attempt (n+1) is given by the formula 
        ///    w(n) = w(n-1)*s
        /// Where w(0) is the interval specified in the Select query, and "s" is the scaling factor.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName="scalingFactor")]
        public int ScalingFactor
        {
            get { return m_scalingFactor; }
            set { m_scalingFactor = value; }
        }

        /// <summary>
        /// The number of times to try to bind when all of the servers specified
        /// are unavailale
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName="count")]
        public int Count
        {
            get { return m_count; }
            set { m_count = value; }
        }

        /// <summary>
        /// The time to wait (in seconds) after the last attempt before aborting
        /// the retry. If unspecified the wait times for the preceding bind 
        /// attempts is used.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName="abortTimeout")]
        public double AbortTimeout
        {
            get { return m_abortTimeout; }
            set { m_abortTimeout = value; }
        }

        /// <summary>
        /// Follows the XmlSerializer "&lt;member&gt;Specified" convention, so the abortTimeout
        /// attribute is only written when this returns true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool AbortTimeoutSpecified
        {
            // Derived purely from the value, so 0.0 (the default) or any negative number gives
            // false and 2.5 gives true. The empty setter means reading XML cannot change this flag
            // directly.
            get { return (m_abortTimeout > 0.0 ? true : false); }
            set {}
        }
    }

    /// <summary>
    /// Gathers everything needed to open and pool connections: the ordered server list, security
    /// and credential settings, timeouts, fail-over and fail-back tuning, and the retry and pool
    /// sub-policies. Properties map one-to-one onto XML attributes or elements, and time values
    /// cross the XML boundary as seconds.
    /// </summary>
    [Serializable()]
    public sealed class LdapConnectionPolicy
    {
        /// <summary>
        /// The logger is named after the declaring type, found by reflection at type
        /// initialisation.
        /// </summary>
        private	static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        protected LdapRetryPolicy		m_retry = null;
        protected Uri[]					m_serverUriList = null;
        protected bool					m_secure = false;
        protected AuthMethod			m_authenticationMethod = AuthMethod.None;
        protected string				m_password = null;
        protected string				m_userid = null;
        protected ResourcePolicy		m_resourcePolicy = null;
        protected string				m_pool = String.Empty;
        protected bool					m_default = false;
        protected bool					m_checkPartition = true;

        // This value (in seconds) is the time needed to establish a TCP connection to an LDAP server over WAN. On LAN segments, it usually takes only
        // a couple milliseconds. The default value for LAN environments is 20 seconds.
        protected TimeSpan				m_timeout;		

        // This variable counts the number of errors that a connection can fail before the facility switches to the next backup server
        protected int					m_failOverErrorThreshold;
        // This variable determines how frequent to check if we have access to primary server again (after an outage)
        protected TimeSpan				m_failBackCheckInterval;
        // This variable determines the amount of time that has to pass once the primary server is back up to officially mark it as ready for service
        // and allow it to start receiving connection requests again.
        protected TimeSpan				m_failBackDelay;

        #region XML class member issues
        public LdapConnectionPolicy()
        {
            // The server list starts null, so Servers must be assigned before its getter is read;
            // otherwise the getter dereferences a null array.
            m_serverUriList = null;
            m_secure = false;
            m_authenticationMethod = AuthMethod.None;
            m_password = null;
            m_userid = null;
            m_pool = String.Empty;
            m_default = false;
            m_checkPartition = true;
            // Twenty seconds, matching the LAN default described on m_timeout.
            m_timeout = new TimeSpan(0,0,20);
            m_failOverErrorThreshold = 3;
            // Through the seconds-based properties these defaults read back as 300 (check
            // interval) and 600 (delay).
            m_failBackCheckInterval = new TimeSpan(0,5,0);		// 5 minutes
            m_failBackDelay = new TimeSpan(0,10,0);				// 10 minutes
            // Sub-policies are created eagerly, so Retry and PoolPolicy are non-null on a freshly
            // constructed policy unless a caller or the XML assigns null.
            m_retry = new LdapRetryPolicy();
            m_resourcePolicy = new ResourcePolicy();
        }//end constructor

        /// <summary>
        /// Serialised as a child Retry element rather than an attribute, because it is itself a
        /// class with its own attributes.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName="Retry")]
        public LdapRetryPolicy Retry
        {
            get { return m_retry; }
            set { m_retry = value; }
        }

        /// <summary>
        /// Each server appears as a repeated Server element of type anyURI; internally the list is
        /// kept as parsed Uri objects, so the array shape is rebuilt on every read.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName="Server",DataType="anyURI")]
        public string[] Servers
        {
            get { 
                string[] serverArray = null;
                int i = 0;

                // A new array is built on every get, so changing its elements does not touch the
                // stored Uri list; callers must assign a whole array to change servers.
                serverArray = new string[m_serverUriList.Length];
                for(i=0; i<m_serverUriList.Length; i++) {
                    // Uri.ToString may return a normalised form, so the strings read back need not
                    // match what was set character for character.
                    serverArray[i] = m_serverUriList[i].ToString();
                }//end for
                return(serverArray);
            }//end get
            set { 
                int i = 0;

                // The old list is replaced only after the new array is allocated, and each string
                // is parsed with new Uri. A malformed entry throws UriFormatException partway
                // through, leaving some later slots null.
                m_serverUriList = new Uri[value.Length];
                for(i=0; i<value.Length; i++) {
                    m_serverUriList[i] = new Uri(value[i]);
                }//end for
            }//end set
        }//end property

        [System.Xml.Serialization.XmlAttribute(AttributeName="secure")]
        public bool Secure
        {
            get { return m_secure; }
            set { m_secure = value; }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName="checkPartition")]
        public bool CheckPartition
        {
            get { return m_checkPartition; }
            set { m_checkPartition = value; }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName="authentication")]
        public AuthMethod AuthenticationMethod
        {
            get { return m_authenticationMethod; }
            set { m_authenticationMethod = value; }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName="userid")]
        public string Userid
        {
            get { return m_userid; }
            set { m_userid = value; }
        }

        /// <summary>
        /// Set-only bridge from the XML password attribute to Password, so the clear text never has
        /// to appear in the XML.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName="password")]
        public string EncryptedPassword
        {
            set {
                byte[] entropy = null;
                try {

                    //
                    // Entropy is a reversible transform that combines a salt 
                    // value and other information with data that you are protecting. 
                    entropy = new byte[16] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                    // The attribute is Base64-decoded, the bytes are passed to
                    // DecryptLocalMachine, and the result is read as UTF-8. An exception from any
                    // of these three steps sends control to the catch block below.
                    byte[] clear = DataProtection.DecryptLocalMachine(Convert.FromBase64String(value), entropy);
                    string mp = Encoding.UTF8.GetString(clear);
                    Password = mp;
                    if(log.IsDebugEnabled) {
                        log.Debug("LdapConnectionPolicy::set_EncyptedPassword - setting decrypted password");
                    }
                }
                catch(Exception ex) {
                    // this would pass an unencrypted password through
                    log.Warn("LdapConnectionPolicy::set_Password - could not decrypt password, setting as plaintext password", ex);
                    Password = value;
                }
            }
        }//end property

        /// <summary>
        /// Excluded from XML so the decoded password is never written back out when the policy is
        /// serialised.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        /// <summary>
        /// Serialised as a PoolPolicy child element carrying the resource-pool settings.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName="PoolPolicy")]
        public ResourcePolicy PoolPolicy
        {
            get { return m_resourcePolicy; }
            set { m_resourcePolicy = value; }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName="pool")]
        public string Pool
        {
            get { return m_pool; }
            set { m_pool = value; }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName="default")]
        public bool Default
        {
            get { return m_default; }
            set { m_default = value; }
        }

        /// <summary>
        /// Seconds on the XML side, TimeSpan inside; for example, timeout="1.5" is stored as a
        /// TimeSpan of 1.5 seconds and reads back as 1.5.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName="timeout")]
        public double Timeout 
        {
            get {
                return m_timeout.TotalSeconds;
            }
            set 
            { 
                // TimeSpan.FromSeconds throws on NaN or on values too large for a TimeSpan, so a
                // bad attribute fails deserialisation instead of being stored.
                System.TimeSpan timeout = System.TimeSpan.FromSeconds(value);
                m_timeout = timeout;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName="failOverErrorThreshold")]
        public int FailOverErrorThreshold 
        {
            get { return m_failOverErrorThreshold; }
            set { m_failOverErrorThreshold = value; }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName="failBackCheckInterval")]
        public double FailBackCheckInterval
        {
            get {
                return m_failBackCheckInterval.TotalSeconds;
            }
            set 
            { 
                // Same seconds-to-TimeSpan conversion as Timeout; failBackCheckInterval="60" gives
                // a one-minute check period.
                System.TimeSpan fbci = System.TimeSpan.FromSeconds(value);
                m_failBackCheckInterval = fbci;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName="failBackDelay")]
        public double FailBackDelay
        {
            get {
                return m_failBackDelay.TotalSeconds;
            }
            set 
            { 
                // Same conversion again; failBackDelay="600" reproduces the ten-minute default.
                System.TimeSpan fbd = System.TimeSpan.FromSeconds(value);
                m_failBackDelay = fbd;
            }
        }
        #endregion
        
    }//end class

    public sealed unsafe partial class LdapConnection : IDisposable
    {
        /// <summary>
        /// Shared by all instances and filled by InitializeExtendedFns; they stay null until that
        /// runs, and AreExtendedOpsSupported looks only at the StartTLS slot.
        /// </summary>
        private static void*			m_startTlsFn = null;
        private static void*			m_stopTlsFn = null;
        private static void*			m_extendedOpFn = null;

        /// <summary>
        /// The native session handle; it is null before OpenUri succeeds and again after Unbind,
        /// and every option property below goes through it.
        /// </summary>
        private ldap*					m_ldap;
        private bool					m_secure;
        private LdapConnectionPolicy	m_policy = null;
        private IResourcePool			m_pool = null;
        private string					m_directoryPartition;

        #region Constructors
        /// <summary>
        ///		LDAP Uri Syntax:
        ///				'ldap' '://' [ <host> [ ':' <portnumber> )
        /// </summary>
        public LdapConnection(Uri uri, [MarshalAs(UnmanagedType.U1)] bool secure)
            : base()
        {
            // The handle is cleared and a default policy is created before OpenUri runs, so a
            // failure inside OpenUri still leaves a consistent object with a null handle.
            m_ldap = null;
            m_secure = secure;
            m_pool = null;
            InitializeExtendedFns();
            m_policy = new LdapConnectionPolicy();
            OpenUri(uri, secure);
        }//end constructor

        public LdapConnection(Uri uri)
        {
            // m_secure is set to true here and OpenUri(uri) also forwards true, so this overload
            // always asks for a secure open.
            m_ldap = null;
            m_secure = true;
            m_pool = null;
            InitializeExtendedFns();
            m_policy = new LdapConnectionPolicy();
            OpenUri(uri);
        }//end constructor

        public LdapConnection()
            : base()
        {
            // Opens nothing: the handle stays null until a caller runs OpenUri, so option
            // properties and binds must wait until then.
            m_ldap = null;
            m_secure = false;
            m_pool = null;
            InitializeExtendedFns();
            m_policy = new LdapConnectionPolicy();
        }//end constructor
        #endregion

        #region IDisposable members
        /// <summary>
        /// Returns the raw handle without any ownership transfer; it becomes invalid once Unbind or
        /// Dispose runs, so callers must not keep it past that point.
        /// </summary>
        public ldap* Ldap()
        {
            return(m_ldap);
        }//end Ldap();

        /// <summary>
        /// Disposal is just Unbind, and because Unbind checks for a null handle, calling Dispose
        /// more than once is harmless.
        /// </summary>
        public void Dispose()
        {
            Unbind();
            GC.SuppressFinalize(this);
        }//end Dispose()
        #endregion

        public bool Secure 
        {
            get { return m_secure; }
            set { m_secure = value; }
        }

        public static uint DefaultPort
        {
            // 389 is the well-known port for plain LDAP.
            get { return(389u); }
        }

        public static uint DefaultSSLPort
        {
            // 636 is the well-known port for LDAP over SSL.
            get { return(636u); }
        }

        public LdapConnectionPolicy Policy 
        {
            get { return m_policy; }
            set { m_policy = value; }
        }

        public IResourcePool Pool
        {
            get { return m_pool; }
            set { m_pool = value; }
        }//end property

        public string DirectoryPartition
        {
            get { return m_directoryPartition; }
            set { m_directoryPartition = value; }
        }//end property

        /// <summary>
        /// Defaults to a secure open; use OpenUri(uri, false) for a plain connection.
        /// </summary>
        public void OpenUri(Uri uri)
        {
            OpenUri(uri, true);
        }

        public bool AreExtendedOpsSupported()
        {
            // Only the StartTLS pointer is tested; the stop and extended-operation pointers are
            // assumed to be resolved along with it.
            return((m_startTlsFn != null)? true: false);
        }

        public void SimpleBindEx(string dn, string credentials)
        {
            SimpleBindEx(dn, credentials, (LdapBindInfo)null);
        }

        public void Unbind()
        {
            // The begin and end markers are logged even when there is no handle, so every Unbind
            // call shows up as a matched pair.
            PerformanceLogger.LogLowLevelAction(ZenlaDex.Logging.Action.Begin, "LdapUnbind");

            // The null check, together with clearing the field afterwards, ensures the native
            // unbind runs at most once per opened handle.
            if (m_ldap != null) {
                UnManagedLdap.ldap_unbind_s(m_ldap);
                m_ldap = null;
            }
            PerformanceLogger.LogLowLevelAction(ZenlaDex.Logging.Action.End, "LdapUnbind");
        }//end Unbind()

        #region Experimental Options
        public bool ARecExclusive
        {
            get { return((null != GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_AREC_EXCLUSIVE))?(true):(false)); }
            set {
                // Boolean options travel as a pointer-sized word: true is sent as 1 and false as
                // null. The getters read any non-null result as true, and every boolean property
                // below follows this same pattern.
                void* bValue = null;
                if (value == true) {
                    bValue = (void*)1;
                }
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_AREC_EXCLUSIVE, bValue);
            }
        }//end property

        public bool AutoReconnect
        {
            get {
                return((null != GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_AUTO_RECONNECT))?(true):(false));
            }
            set {
                void* bValue = null;
                if (value == true) {
                    bValue = (void*)1;
                }
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_AUTO_RECONNECT, bValue);
            }
        }//end property

        public uint Deref
        {
            get {
                uint derefValue;
                // Numeric options are carried in the pointer value itself, not pointed to, and
                // narrowed to uint on the way back. For example, setting Deref = 2 sends (void*)2,
                // and reading it yields 2.
                derefValue = (uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_DEREF);
                return(derefValue);
            }
            set {
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_DEREF, (void*)value);
            }
        }//end property

        public unsafe string DnsDomainName
        {
            get {
                char*	ptr = null;
                string	dnsDomainName = null;

                // The option comes back as a pointer to a UTF-16 string. It is copied into a
                // managed string before being released with ldap_memfreeW, and that order matters
                // because the copy must happen while the buffer is still valid.
                ptr = (char*)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_DNSDOMAIN_NAME);
                dnsDomainName = Marshal.PtrToStringUni((IntPtr)ptr);
                UnManagedLdap.ldap_memfreeW(ptr);
                return(dnsDomainName);
            }//end get
        }//end property

        public bool Encrypt
        {
            get {
                bool bEncrypt;
                bEncrypt = (null != GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_ENCRYPT))?(true):(false);
                return(bEncrypt);
            }
            set {
                void* bValue = null;
                if (value == true) {
                    bValue = (void*)1;
                }
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_ENCRYPT, bValue);
            }
        }//end property

        public uint ErrorNumber
        {
            get {
                uint	errno;
                errno = (uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_ERROR_NUMBER);
                return(errno);
            }
        }//end property

        public string ErrorString
        {
            get {
                string errorString;
                IntPtr ptr;

                // PtrToStringUni returns null for a zero pointer, so this property yields null
                // rather than throwing when the session has no error string.
                ptr = new IntPtr(GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_ERROR_STRING));
                errorString = Marshal.PtrToStringUni(ptr);
                return(errorString);
            }
        }//end property 

        public bool FastConcurrentBind
        {
            get { return((null != GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_FAST_CONCURRENT_BIND))?(true):(false)); }
            set {
                void* bValue = null;
                if (value == true) {
                    bValue = (void*)1;
                }
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_FAST_CONCURRENT_BIND, bValue);
            }
        }//end property

        public uint GetDSNameFlags
        {
            get {
                uint	flags;
                flags = (uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_GETDSNAME_FLAGS);
                return(flags);
            }
            set {
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_GETDSNAME_FLAGS, (void*)value);
            }
        }//end property

        public string HostName
        {
            get {
                string hostname;
                IntPtr ptr;

                // Same copy-out as ErrorString; a zero pointer gives a null host name.
                ptr = new IntPtr(GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_HOSTNAME));
                hostname = Marshal.PtrToStringUni(ptr);
                return(hostname);
            }
        }//end property

        public bool HostReachable
        {
            get {
                bool bExists;

                // Read-only: the session reports reachability, and there is no setter to force it.
                bExists = (null != GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_HOST_REACHABLE))?(true):(false);
                return(bExists);
            }
        }//end property

        public uint PingKeepAlive
        {
            get { return((uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_PING_KEEP_ALIVE)); }
            set { SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_PING_KEEP_ALIVE, (void*)value); }
        }//end property

        public uint PingLimit
        {
            get { return((uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_PING_LIMIT)); }
            set { SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_PING_LIMIT, (void*)value); }
        }//end property

        public uint PingWaitTime
        {
            get { return((uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_PING_WAIT_TIME)); }
            set { SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_PING_WAIT_TIME, (void*)value); }
        }//end property

        public bool PromptCredentials
        {
            get { return((null != GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_PROMPT_CREDENTIALS))?(true):(false)); }
            set {
                void* bValue = null;
                if (value == true) {
                    bValue = (void*)1;
                }
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_PROMPT_CREDENTIALS, bValue);
            }
        }//end property

        public uint ProtocolVersion
        {
            get { return((uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_PROTOCOL_VERSION));}
            set { SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_PROTOCOL_VERSION, (void*)value); }
        }//end property

        public bool RefDerefConnPerMsg
        {
            get { return((null != GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_REFDEREF_CONN_PER_MSG))?(true):(false)); }
            set {
                void* bValue = null;
                if (value == true) {
                    bValue = (void*)1;
                }
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_REFDEREF_CONN_PER_MSG, bValue);
            }
        }//end property

        public uint ReferralHopLimit
        {
            get {
                uint hopLimit;
                hopLimit = (uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_REFERRAL_HOP_LIMIT);
                return(hopLimit);
            }
            set {
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_REFERRAL_HOP_LIMIT, (void*)value);
            }
        }

        public uint Referrals
        {

            get {
                uint refValue;
                refValue = (uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_REFERRALS);
                return(refValue);
            }
            set {
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_REFERRALS, (void*)value);
            }
        }//end property

        public bool RootDseCache
        {
            get { return((null != GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_ROOTDSE_CACHE))?(true):(false)); }
            set {
                void* bValue = null;
                if (value == true) {
                    bValue = (void*)1;
                }
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_ROOTDSE_CACHE, bValue);
            }
        }//end property

        public uint SendTimeout
        {
            get { return((uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_SEND_TIMEOUT)); }
            set { SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_SEND_TIMEOUT, (void*)value); }
        }//end property

        public unsafe string ServerError
        {
            get {
                char *		ptr = null;
                string		serverError = null;

                // Same copy-then-free sequence as DnsDomainName.
                ptr = (char*)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_SERVER_ERROR);
                serverError = Marshal.PtrToStringUni((IntPtr)ptr);
                UnManagedLdap.ldap_memfreeW(ptr);
                return(serverError);
            }
        }//end property

        public uint ServerExtError
        {
            get {
                uint eext;
                eext = (uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_SERVER_EXT_ERROR);
                return(eext);
            }
            set {
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_SERVER_EXT_ERROR, (void*)value);
            }
        }//end property

        public bool Sign
        {
            get { return((null != GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_SIGN))?(true):(false)); }
            set {
                void* bValue = null;
                if (value == true) {
                    bValue = (void*)1;
                }
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_SIGN, bValue);
            }
        }//end property

        public uint SizeLimit
        {
            get {
                uint limit;
                limit = (uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_SIZELIMIT);
                return(limit);
            }
            set {
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_SIZELIMIT, (void*)value);
            }
        }//end property

        public bool Ssl
        {
            get { return((null != GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_SSL))?(true):(false)); }
            set {
                void* bValue = null;
                if (value == true) {
                    bValue = (void*)1;
                }
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_SSL, bValue);
            }
        }//end property

        /// <summary>
        /// Read-only view of the session's SSPI flags, narrowed from the pointer-sized option
        /// value.
        /// </summary>
        public uint SspiFlags
        {
            get { return((uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_SSPI_FLAGS)); }
        }//end property

        public bool TcpKeepAlive
        {
            get { return((null != GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_TCP_KEEPALIVE))?(true):(false)); }
            set {
                void* bValue = null;
                if (value == true) {
                    bValue = (void*)1;
                }
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_TCP_KEEPALIVE, bValue);
            }
        }//end property

        public uint TimeLimit
        {
            get {
                uint timeLimit;
                timeLimit = (uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_TIMELIMIT);
                return(timeLimit);
            }
            set {
                SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_TIMELIMIT, (void*)value);
            }
        }//end property

        public uint Version
        {
            get { return((uint)GetProperty((uint)LDAP_OPTIONS.LDAP_OPT_VERSION));}
            set { SetProperty((uint)LDAP_OPTIONS.LDAP_OPT_VERSION, (void*)value); }
        }//end property
        #endregion

        /// <summary>
        /// Static entry point that runs the shared initialisation first, so callers get a resolved
        /// pointer even if no LdapConnection was ever built; the result is null when initialisation
        /// resolves nothing.
        /// </summary>
        public static unsafe void* ExtendedOpFn()
        {

            LdapConnection.InitializeExtendedFns();
            return(LdapConnection.m_extendedOpFn);
        }//end ExtendedOpFn
    }//end class

    #region Queries
    public sealed partial class LdapAttribute : ILdapAttribute, IDisposable
    {
        /// <summary>
        /// A cursor over one entry's attributes. m_start is the entry, and m_current is the BER
        /// cursor that attribute stepping uses, null until the first step. m_attribname is the name
        /// at the current position.
        /// </summary>
        private unsafe ldapmsg*		m_start;
        private unsafe berelement*	m_current;
        private unsafe ldap*		m_ldap;
        private string				m_attribname;

        // Constructors
        //
        protected internal unsafe LdapAttribute(ldap* ldap, ldapmsg* entry) : base()
        {
            // The entry and handle are borrowed from the caller; this object never frees either,
            // so they must outlive it.
            m_start = entry;
            m_current = (berelement*)null;
            m_ldap = ldap;
        }//end constructor

        // IDisposable
        //
        public void Dispose()
        {
            // Dispose only releases the BER cursor through Reset; the borrowed entry and handle
            // are untouched.
            Reset();
            GC.SuppressFinalize(this);
        }

        #region IEnumerator
        public object Current
        {
            // The object is its own current item: Name and the values change as the cursor
            // advances, so an earlier Current reference reflects the latest position.
            get { return(this); }
        }

        public string Name
        {
            get { return(m_attribname); }
        }//end property

        public string this[int index] 
        {
            get { 
                string[]	values = null; 
                string		sValue = null;

                values = StringValues;
                // Values are fetched again through StringValues on every access; an index outside
                // the array throws IndexOutOfRangeException.
                sValue = values[index];
                return(sValue);

            }//end get
        }//end property;

        public unsafe void Reset()
        {
            if (m_current != null) {
                // Frees the cursor and clears the field so a second Reset or Dispose does nothing,
                // and the next step starts again from the first attribute.
                UnManagedLdap.ber_free(m_current, 0);
                m_current = (berelement*)null;
            }
            return;
        }

        public IEnumerator GetEnumerator()
        {
            IEnumerator iter;
            // Enumerates the values of the attribute at the current position, not the sequence of
            // attributes.
            iter = StringValues.GetEnumerator();
            return(iter);
        }

        #endregion
    }//end class

    /// <summary>
    /// A forward cursor over the entries of one search result. It is advanced with MoveNext, and
    /// for the current entry it offers the DN, attribute lookup by name, and an attribute walker.
    /// </summary>
    public sealed class LdapEntryCollection : ILdapEntryCollection, IDisposable
    {
        private unsafe ldapmsg*		m_start;
        private unsafe ldapmsg*		m_current;
        private unsafe ldap*		m_ldap;

        // Constructors
        //
        protected internal unsafe LdapEntryCollection(ldap* ldap, ldapmsg* res) : base()
        {
            // Stores the result message and handle without taking ownership; neither Reset nor
            // Dispose frees the result, so whoever passed res must release it after this
            // collection is done.
            m_start = res;
            m_current = (ldapmsg*)null;
            m_ldap = ldap;
            return;
        }

        // IDisposable
        //
        public void Dispose()
        {
            Reset();
            GC.SuppressFinalize(this);
            return;
        }

        #region IEnumerator
        public object Current
        {
            get { return(this); }
       }

        public unsafe string DN 
        {
            get { 
                char*			pDN;
                string			dn = null;

                // With no current entry, before the first MoveNext or after the walk has ended,
                // the DN is null.
                if (m_current == null) {
                    return(null);
                }
                pDN = UnManagedLdap.ldap_get_dnW(m_ldap, m_current);
                if (pDN == null) {
                    return(null);
                }
                // The native DN is copied into a managed string and only then freed with
                // ldap_memfreeW.
                dn = Marshal.PtrToStringUni((IntPtr)pDN);
                UnManagedLdap.ldap_memfreeW(pDN);
                return(dn);
            }
        }//end property

        public unsafe ILdapAttribute this[string attributeName]
        {
            get { 
                LdapAttribute	attrib;
                
                // A fresh attribute cursor is created for every lookup, so repeated lookups do not
                // disturb one another.
                attrib = new LdapAttribute(m_ldap, m_current);
                while(true == attrib.MoveNext())
                {
                    // string.Compare is case-sensitive here, so "cn" will not match "CN"; the
                    // first attribute whose name matches exactly is returned, still positioned on
                    // that attribute.
                    if (0 == string.Compare(attributeName, attrib.Name)) {
                        return(attrib);
                    }
                }
                // Returns null when the entry has no attribute of that name, and callers must
                // check for it.
                return (ILdapAttribute) null;
            }
       }//end property

        public unsafe IEnumerator GetEnumerator()
        {
            IEnumerator iter;
            // Enumerating the collection yields the attributes of the current entry; moving
            // between entries happens only through this collection's own MoveNext.
            iter = new LdapAttribute(m_ldap, m_current);
            return(iter);
        }

        public unsafe bool MoveNext()
        {
            // A null cursor means "not started", so the first call fetches the first entry and
            // later calls step forward. With two entries the calls return true, true, then false.
            // Because the cursor is null again after that, a fourth call restarts at the first
            // entry.
            if (m_current == null) {
                m_current = UnManagedLdap.ldap_first_entry(m_ldap, m_start);
            }
            else {
                m_current = UnManagedLdap.ldap_next_entry(m_ldap, m_current);
            }
            return ((m_current != null) ?(true):(false));
        }

        public unsafe void Reset()
        {
            // Clearing the cursor is enough to restart the walk, since MoveNext treats null as
            // "begin from the first entry"; no native memory is released.
            m_current = (ldapmsg*)null;
        }

        #endregion

    }//end class
    #endregion

}//end namespace

using System;
using System.Collections.Specialized;
using log4net;


namespace ZenlaDex.Data
{

	/// <summary>Specifies the base members that define basic connection attributes for operations targeting a defined <b>ADO.NET</b> or <b>ADO.NET Managed Providers</b> data source.</summary>
    [Serializable]
    public abstract class ConnectionInfoBase
	{
        #region instance fields
		/// <summary>Holds additional provider-dependent information</summary>
        protected NameValueCollection additionalInformation;
        #endregion
		#region member categores
        #region constructors
        /// <summary>Initializes an empty instance.</summary>
		protected ConnectionInfoBase()
		{
			// Created here so the collection is never null for derived classes that add provider
			// settings.
			this.additionalInformation = new NameValueCollection();
		}
		#endregion
		#region instance properties
		/// <summary>
		/// Gets / sets the connect string
		/// </summary>
		/// <remarks>
		/// The normal connect string syntax applies. Each element In the <c>ConnectionString</c>
		/// is a keyvalue pair. Theses parameters make up the normal tokens used when opening
		/// a connection.
		/// </remarks>
		public abstract string ConnectionString{get;set;}

		/// <summary>Gets / sets the name of the connection.</summary>
		public virtual string Name
        {
            get{return name;}
            // Only Name accepts null; the other setters call Trim on the value and throw on null.
            set{name = value == null ? null : value.Trim();}
        }
		/// <summary>
		/// Marked as not serialized, so a serialized copy loses the name, provider, server, login
		/// and password and they read back as null.
		/// </summary>
		[NonSerialized]
		protected string name;
		
		/// <summary>Gets / sets the provider</summary>
		public virtual string Provider
		{
			get{return provider;}
			// Leading and trailing spaces are removed, so " sql " is stored as "sql".
			set{provider = value.Trim();}
		}
		[NonSerialized]
		protected string provider;
		
		/// <summary>Gets / sets the server.</summary>
		public string Server
		{
			get{return server;}
			// Starts as an empty string rather than null, so reading it before any set gives "".
			set{server = value.Trim();}
		}
		[NonSerialized]
		protected string server = "";
		
		/// <summary>Gets / sets the login Id to be recognized by the Provider</summary>
		public virtual string UserId
		{
			get{return userId;}
			set{userId = value.Trim();}
		}
		
		/// <summary>Gets / sets the password.</summary>
		public string Password
		{
			get{return password;}
			set{password = value.Trim();}
		}
		[NonSerialized]
		protected string userId;
		[NonSerialized]
		protected string password;
		#endregion
		#endregion
	}
}

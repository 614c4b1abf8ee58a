using System;
using System.Data.SqlClient;
using System.Text;
using System.Collections.Specialized;

using log4net;
using ZenlaDex.Data.Common;

namespace ZenlaDex.Data.SqlClient
{
	[Serializable]
	public class SqlConnectionInfo : ConnectionInfoBase
	{
		#region declarations
		private string database = "";                      // Database : sets the database context. 
		private string applicationName = "";	// Application Name : The name of the application.
		/// <summary>
		/// 15 is kept in step with the check in ConnectionString that leaves out the default
		/// timeout.
		/// </summary>
		private int connectTimeout = 15;		// Connect Timeout : The time (in seconds) to wait for a connection to open. 
		private int connectionLifetime;			// Connection Lifetime : When a connection is created, its creation time is compared with the current time, and the connection is destroyed if that time span (in seconds) exceeds the value specified by Connection Lifetime. This is useful in clustered configurations to force load balancing. A value of 0 (zero) causes pooled connections to have the maximum connection timeout. 
		private bool connectionReset = true;	// Connection Reset : Determines whether the database connection is reset when being removed from the pool. Setting to false avoids making an additional server round trip when obtaining a connection, but the connection state (such as database context, and SET settings) will no longer be reset.
		private bool enlist = true;				// Enlist : When true, the pooler automatically enlists the connection in the creation thread's current transaction context. 
		private int maxPoolSize = 100;			// Max Pool Size : The maximum number of connections allowed in the pool. 
		private int minPoolSize;				// Min Pool Size : The minimum number of connections maintained in the pool. 
		private string networkLibraryString = "";			// Network Library : The network library used to establish the connection. Can be one of the following: dbnmpntw, dbmsrpcn, dbmsadsn, dbmslpcn, dbmsspxn, or dbmssocn, corresponding to Named Pipes, Multiprotocol (RPC), AppleTalk, Shared memory, NWLink IPX/SPX, and TCP/IP. dbmssocn refers to TCP/IP, and there are aliases for other Net-Libraries.
		private bool integratedSecurity = false; // Integrated Security : When false the User ID and Password are specified in the connection.When true the current Windows account credentials are used for authentication.Recognized values are true and sspi, which are equivalent, and these are the preferred values.
		private string connectionString = "";
		#endregion

		public string Database
		{
			get { return database; }
			// Assigning null throws a NullReferenceException because of Trim.
			set { database = value.Trim(); }
		}

		public string ApplicationName
		{
			get { return applicationName; }
			set { applicationName = value.Trim(); }
		}

		public int ConnectTimeout
		{
			get { return connectTimeout; }
			set { connectTimeout = value; }
		}

		public int ConnectionLifetime
		{
			get { return connectionLifetime; }
			set { connectionLifetime = value; }
		}

		public bool ConnectionReset
		{
			get { return connectionReset; }
			set { connectionReset= value; }
		}

		public bool Enlist
		{
			get { return enlist; }
			set { enlist = value; }
		}

		public int MaxPoolSize
		{
			get { return maxPoolSize; }
			set { maxPoolSize = value; }
		}


		public int MinPoolSize
		{
			get { return minPoolSize; }
			set { minPoolSize = value; }
		}

		/// <summary>
		/// When false the User ID and Password are specified in the connection.
		/// When true the current Windows account credentials are used for authentication.
		/// </summary>
		/// <remarks>
		/// Recognized values are true and sspi, which are equivalent, and these are the preferred values.
		/// </remarks>
		public bool IntegratedSecurity
		{
			get { return integratedSecurity; }
			set { integratedSecurity = value; }
		}

		public SqlNetworkLibrary NetworkLibrary
		{
			get
			{
				// An empty or unknown stored string reads back as TcpIp.
				return NetworkLibraryParse( networkLibraryString );
			}
			set
			{
				networkLibraryString = NetworkLibraryToString(value);
			}
		}

		/// <summary>
		/// Get an enum value from a string.
		/// </summary>
		/// <param name="networkLibraryString"></param>
		/// <returns></returns>
		public static SqlNetworkLibrary NetworkLibraryParse( string networkLibraryString ) 
		{
			SqlNetworkLibrary result = SqlNetworkLibrary.TcpIp;
			switch (networkLibraryString)
			{
					case "dbnmpntw": result = SqlNetworkLibrary.NamedPipes; break;
					case "dbmsrpcn": result = SqlNetworkLibrary.MultiProtocol; break;
					case "dbmsadsn": result = SqlNetworkLibrary.AppleTalk; break;
					case "dbmslpcn": result = SqlNetworkLibrary.SharedMemory; break;
					case "dbmsspxn": result = SqlNetworkLibrary.IpxSpx; break;
					case "dbmssocn": result = SqlNetworkLibrary.TcpIp; break;
			}
			return result;
		}

		/// <summary>
		/// Get a string that can be saved from an enum value.
		/// </summary>
		/// <param name="networkLibrary"></param>
		/// <returns></returns>
		public static string NetworkLibraryToString(SqlNetworkLibrary networkLibrary) 
		{
			string result = "dbmssocn";
			switch (networkLibrary)
			{
					case SqlNetworkLibrary.NamedPipes: result = "dbnmpntw"; break;
					case SqlNetworkLibrary.MultiProtocol: result = "dbmsrpcn"; break;
					case SqlNetworkLibrary.AppleTalk: result = "dbmsadsn"; break;
					case SqlNetworkLibrary.SharedMemory: result = "dbmslpcn"; break;
					case SqlNetworkLibrary.IpxSpx: result = "dbmsspxn"; break;
					case SqlNetworkLibrary.TcpIp: result = "dbmssocn"; break;
			}
			return result;
		}

		public override string ConnectionString
		{
			get 
			{
				// An explicitly set string takes priority over all the separate properties, which
				// are then ignored.
				if( connectionString !="") 
				{
					return connectionString;
				}
				else
				{
					// Build connectionstring
					StringBuilder builder = new StringBuilder("");
					
					builder.Append("Data Source=");
					builder.Append(QuoteValue(Server));
					
					// Initial Catalog
					builder.Append(";Initial Catalog=");
					builder.Append(QuoteValue(database));
					if( networkLibraryString.Length>0 ) 
					{
						builder.Append(";Network Library=");
						builder.Append(networkLibraryString);
					}
					
					// Integrated security and SQL credentials are not exclusive here; both are
					// added when both are set.
					if(this.IntegratedSecurity) 
					{
						// Use windows authentication
						builder.Append(";Integrated Security=true");
					}
					if (UserId!= null && UserId.Length >0) 
					{
						// Use SQL authentication
						builder.Append(";User ID=");
						builder.Append(QuoteValue(UserId));
					}
					if (Password != null && Password.Length >0) 
					{
						builder.Append(";Pwd=");
						builder.Append(QuoteValue(this.Password));
					}
					if (applicationName.Length >0) 
					{
						// Application name
						builder.Append(";Application Name=");
						builder.Append(QuoteValue(applicationName));
					}
					if (ConnectionLifetime >0 ) 
					{
						// Not Necessary
						builder.Append(";Connection Lifetime=");
						builder.Append(ConnectionLifetime);
					}
					// The default values 15 seconds, Connection Reset true and Enlist true are
					// left out, so the text stays short and the provider uses its own defaults.
					if (ConnectTimeout != 15) 
					{
						// Not Necessary
						builder.Append(";Connect Timeout=");
						builder.Append(ConnectTimeout);
					}
					if( this.ConnectionReset ==false ) {
						builder.Append(";Connection Reset=");
						// The bool is written as "False", which the provider accepts without
						// regard to case.
						builder.Append(this.ConnectionReset);
					}
					if( this.Enlist ==false ) {
						builder.Append(";Enlist=");
						builder.Append(this.Enlist);
					}
					// The pool sizes are always written, and a MinPoolSize above MaxPoolSize makes
					// the provider reject the string.
					builder.Append(";Max Pool Size=");
					builder.Append(this.maxPoolSize);
					
					builder.Append(";Min Pool Size=");
					builder.Append(this.minPoolSize);
					
					return builder.ToString();
				}
			}
			set 
			{ 
				connectionString = value;
			}
		}
			
		/// <summary>
		/// Quotes a connection string value when it holds characters that would end or split it.
		/// </summary>
		private static string QuoteValue(string value)
		{
			if (value == null || value.IndexOfAny(new char[] { ';', '=', '\'', '"' }) < 0)
			{
				return value;
			}
			if (value.IndexOf('"') >= 0 && value.IndexOf('\'') < 0)
			{
				return "'" + value + "'";
			}
			return "\"" + value.Replace("\"", "\"\"") + "\"";
		}

		public override string ToString()
		{
			return "Server: " + this.Server +", Database: " + this.Database ;
		}


		/// <summary>
		/// Parses a connection string into a SqlConnectionInfo object.
		/// </summary>
		/// <param name="connectionStringArg"></param>
		/// <returns></returns>
		public static SqlConnectionInfo Parse( string connectionStringArg )
		{
			// The string is split on ";" and "=" and the keys go through the same alias rules as
			// the configuration path.
			NameValueCollection parameters = ZenlaDex.StringHelper.NameValueParse(connectionStringArg, ';','=' );
			SqlConnectionInfo sqlci = SqlHelper.CreateSqlConnectionInfo( parameters );
			return sqlci;
		}
	}
}

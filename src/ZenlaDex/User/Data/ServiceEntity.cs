/*
 * Holds connection and search settings as plain properties with no validation or defaults. Each of
 * the five strings starts as null until a caller sets it, and Config keeps whatever object is
 * assigned. Nothing in this class reads the values; callers fill and consume them.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Security.Principal;
using System.Runtime.Serialization.Formatters;
using ZenlaDex.Data;

namespace ZenlaDex.User.Data
{
	public class ServiceEntity : ZenlaDex.Data.EntityBase
	{
		#region private declarations goes here...
		private string url;
		private string groupSearchBase;
		private string groupQueryExpression;
		private string userSearchBase;
		private string userQueryExpression;
		private object config;
		#endregion

		#region Construction/Destruction goes here...
		public ServiceEntity()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The body is empty, so construction only runs the EntityBase base constructor.
		/// </summary>
		private void InitializeComponent()
		{

		}
		#endregion

		#region public properties goes here...
		public string Url
		{
		    set {url = value;}
		    get {return url;}
		}
		public string GroupSearchBase
		{
		    set {groupSearchBase = value;}
		    get {return groupSearchBase;}
		}

		public string GroupQueryExpression
		{
		    set {groupQueryExpression = value;}
		    get {return groupQueryExpression;}
		}

		public string UserSearchBase
		{
		    set {userSearchBase = value;}
		    get {return userSearchBase;}
		}

		public string UserQueryExpression
		{
		    set {userQueryExpression = value;}
		    get {return userQueryExpression;}
		}

		/// <summary>
		/// Typed as object, so readers must cast it, and a wrong cast fails only where it is read.
		/// </summary>
		public object Config 
		{
			set {config = value;}
			get {return config;}
		}
		#endregion
	}
}

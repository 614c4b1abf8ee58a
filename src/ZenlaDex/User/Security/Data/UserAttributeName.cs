/*
 * Supplies fixed attribute-name strings as static read-only properties, so every caller uses one
 * shared spelling for each key. Several of the names are also gathered in
 * NonEnterpriseAttributeNames. Each getter returns a string literal. Many values differ from their
 * property names in case or wording, so the returned string, not the property name, is what has to
 * match.
 */
using System;
using ZenlaDex;

namespace ZenlaDex.User.Security.Data
{
  public class UserAttributeName 
  {
		static public string Account 
    {
			get
			{
				return "account";
			} 
		}

    public static string Affiliation 
    {
      get
      {
        return "affiliation";
      }
    }

    /// <summary>
    /// The value is the abbreviated "badPwdCount", unlike BadPasswordTime, whose value is spelled
    /// out in full.
    /// </summary>
    public static string BadPasswordCount
    {
      get
      {
        return "badPwdCount";
      }
    }

    public static string BadPasswordTime 
    {
      get
      {
        return "badPasswordTime";
      }
    }

		public static string Capability 
    {
      get
      {
				return "Capability";
      }
    }

		/// <summary>
		/// "Dn" is a separate key from DistinguishedName's "distinguishedName" and from ProfileDn's
		/// "ProfileDn"; swapping them looks up a different attribute.
		/// </summary>
		public static string Dn 
    {
      get
      {
				return "Dn";
      }
    }

		public static string DnRoleRoot 
    {
      get
      {
				return "DnRoleRoot";
      }
    }

		public static string Domain 
    {
      get
      {
				return "Domain";
      }
    }

    /// <summary>
    /// Lists 10 names: Account, Capability, DnRoleRoot, ProfileDn, ProfileGuid, ProductAccount,
    /// Role, SessionTime, MaxIdleTime and MaxSessionTime. Several of these are declared further
    /// down, but they are properties that return literals, so the array gets their values even when
    /// it is built first. Static fields would not behave this way.
    /// </summary>
    public static readonly string[] NonEnterpriseAttributeNames = { 
				UserAttributeName.Account,
				UserAttributeName.Capability,
				UserAttributeName.DnRoleRoot,
				UserAttributeName.ProfileDn,
				UserAttributeName.ProfileGuid,
				UserAttributeName.ProductAccount,
				UserAttributeName.Role,
        UserAttributeName.SessionTime,
        UserAttributeName.MaxIdleTime,
        UserAttributeName.MaxSessionTime
																			};
		
		public static string FullName 
    {
      get
      {
				return "FullName";
      }
    } 

		/// <summary>
		/// The property is called Group, but its value is "memberOf".
		/// </summary>
		public static string Group 
    {
      get
      {
        return "memberOf";
      }
    }

		public static string Id 
    {
      get
      {
				return "Id";
      }
    }

		public static string LastLogonTime 
    {
      get
      {
        return "lastLogonTimestamp";
      }
    }

		public static string LicenseId 
    {
      get
      {
				return "LicenseId";
      }
    }

		public static string ProductAccount 
    {
			get
			{
				return "ProductAccount";
			} 
		}

		public static string ProfileDn 
    {
      get
      {
				return "ProfileDn";
      }
    }

		public static string ProfileGuid 
    {
      get
      {
				return "ProfileGuid";
      }
    }

		public static string Role 
    {
      get
      {
				return "Role";
      }
    }

		public static string ResultCode 
    {
      get
      {
				return "ResultCode";
      }
    }

		public static string Sid 
    {
      get
      {
				return "Sid";
      }
    }

		public static string UserAccount 
    {
      get
      {
				return "UserAccount";
      }
    }

		public static string UserId 
    {
      get
      {
				return "UserId";
      }
    }

		public static string WindowsDomain 
    {
      get
      {
				return "WindowsDomain";
      }
    }

    public static string ValidPasswordDays 
    {
      get
      {
				return "ValidPasswordDays";
      }
    }

    /// <summary>
    /// Starts with a lowercase letter, unlike UserAccount's "UserAccount", so the two are distinct
    /// keys.
    /// </summary>
    public static string UserAccountControl 
    {
      get
      {
				return "userAccountControl";
      }
    }

    public static string UserDontExpirePassword 
    {
      get
      {
				return "userDontExpirePassword";
      }
    }

    public static string Guid 
    {
      get
      {
				return "Guid";
      }
    }

    public static string DistinguishedName
    {
      get
      {
				return "distinguishedName";
      }
    }

    public static string NaspToken
    {
      get
      {
				return "NaspToken";
      }
    }

    public static string AgentToken
    {
      get
      {
				return "AgentToken";
      }
    }

    public static string OnlineState
    {
      get
      {
				return "OnlineState";
      }
    }

    /// <summary>
    /// SessionTime, MaxIdleTime and MaxSessionTime are all in NonEnterpriseAttributeNames, so
    /// removing any of them also changes that list.
    /// </summary>
    public static string SessionTime
    {
      get
      {
				return "SessionTime";
      }
    }

    public static string MaxIdleTime
    {
      get
      {
				return "MaxIdleTime";
      }
    }

    public static string MaxSessionTime
    {
      get
      {
				return "MaxSessionTime";
      }
    }
  }
}

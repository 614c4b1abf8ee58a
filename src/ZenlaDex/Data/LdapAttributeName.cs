/*
 * Maps property names to the LDAP names of standard and Microsoft-schema attributes. Because the
 * class derives from QuatenexLdapAttributeName, it also exposes every zenlaDex- name, for example
 * LdapAttributeName.HostName. Each getter returns a fixed literal and holds no state.
 */
using System.Web;

namespace ZenlaDex.Data
{
    public class LdapAttributeName : QuatenexLdapAttributeName
    {
        public static string Dn
        {
            get
            {
                return "distinguishedName";
            }
        }

        public static string Member
        {
            get
            {
                return "member";
            }
        }

        public static string ObjectClass
        {
            get
            {
                return "objectClass";
            }
        }

        public static string Url
        {
            get
            {
                return "url";
            }
        }

        public static string Uid
        {
            get
            {
                return "uid";
            }
        }

        public static string Name
        {
            get
            {
                return "name";
            }
        }

        public static string Description
        {
            get
            {
                return "description";
            }
        }

        public static string Company
        {
            get
            {
                return "company";
            }
        }

        public static string HomePhone
        {
            get
            {
                return "homePhone";
            }
        }

        public static string DisplayName
        {
            get
            {
                return "displayName";
            }
        }

        /// <summary>
        /// The property name is upper case and the stored name is lower case. LDAP compares
        /// attribute names without regard to case, but an ordinal C# comparison does not.
        /// </summary>
        public static string CN
        {
            get
            {
                return "cn";
            }
        }

        public static string Email
        {
            get
            {
                return "mail";
            }
        }

        public static string HomeAddress
        {
            get
            {
                return "homePostalAddress";
            }
        }


        /// <summary>
        /// objectGUID is binary in Active Directory, so its value comes back as bytes, not text.
        /// The same holds for objectSid below.
        /// </summary>
        public static string ObjectGUID
        {
            get
            {
                return "objectGUID";
            }
        }


        public static string ObjectSid
        {
            get
            {
                return "objectSid";
            }
        }

        public static string ModifyTimeStamp
        {
            get
            {
                return "modifyTimeStamp";
            }
        }

        /// <summary>
        /// These msDS- names belong to the Microsoft directory schema, unlike the inherited
        /// zenlaDex- names.
        /// </summary>
        public static string UserDontExpirePassword
        {
            get
            {
                return "msDS-UserDontExpirePassword";
            }
        }

        public static string UserAccountDisabled
        {
            get
            {
                return "msDS-UserAccountDisabled";
            }
        }

        /// <summary>
        /// Active Directory sets unicodePwd only through a modify, with the password wrapped in
        /// double quotes, encoded as UTF-16LE and sent over an encrypted connection. It never
        /// returns the attribute from a search.
        /// </summary>
        public static string UnicodePassword
        {
            get
            {
                return "unicodePwd";
            }
        }
    }
}

/*
 * Static string helpers for directory queries: filter terms, comma-escaped CN names, and
 * conversion between DateTime and generalized time text.
 */
using System;
using System.Globalization;

namespace ZenlaDex.Data.SqlClient
{
	public class LdapHelper
	{
		public static string BuildFilterElement(string attributeName, string className) {	 
			return String.Format("({0}={1})", attributeName, className);  
		}

		public static string BuildRdn(string name) {
			//Escapes any , which may be considered as a syntax delimiter by the underlying provider
			name = name.Replace("\\,", ",");
			// Unescaping first stops escaped commas from doubling: a\,b,c becomes a,b,c and then
			// a\,b\,c.
			name = name.Replace(",", "\\,");  

			return String.Format("CN={0}", name);  
		}

		public static string ToGeneralizedTime(DateTime d) {
			return d.ToString( "yyyyMMddHHmmss.0Z" );
		}

		public static DateTime FromGeneralizedTime(string s) {
			// Everything from the first '.' on is dropped, so the fraction and zone are ignored;
			// text with no '.' makes Substring throw.
			String ldapPart = s.Substring( 0,s.IndexOf('.'));
			return DateTime.ParseExact(ldapPart, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		}

		public static string ToSafeGeneralizedTime(DateTime d ) {
			if(DateTime.MinValue == d) {
				return null;
			}
			return LdapHelper.ToGeneralizedTime( d );
		}

	}
}

using System;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Equals (==) equality test for IdType objects
	/// </summary>
	public class ComparableIdType : IdType
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="id">The other ID to mimic</param>
		public ComparableIdType(IdType id)
		{
			IdDomain = id.IdDomain;
			IdText = id.IdText;
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="idDomain">Domain part of ID</param>
		/// <param name="idText">Text part of ID</param>
		public ComparableIdType(string idDomain, string idText)
		{
			IdDomain = idDomain;
			IdText = idText;
		}
		/// <summary>
		/// Override of Equals for this object type. Does comparisons of both
		/// id strings in a case-sensitive manner.
		/// Note also that strings are equal if one is null and the other is zero-length
		/// </summary>
		/// <param name="obj">An object of mysterious type to compare to. Equality
		/// is determined by both the strings contained therein</param>
		/// <returns>true if the given object is an
		/// IdType and the domains and texts match</returns>
		public override bool Equals(Object obj)
		{
			if (obj == null)
			{
				return false;
			}
			// Exact type match, so a plain IdType or a subclass never equals a ComparableIdType
			// even with the same strings.
			if (GetType() != obj.GetType())
			{
				return false;
			}
			ComparableIdType comparedObj = ((ComparableIdType)obj);
			return IdsAreEqual(this, comparedObj);
		}
		/// <summary>
		/// Override of GetHashCode for this object type.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Concatenation lets "AB"+"C" and "A"+"BC" share a hash, which is allowed but adds
			// collisions. A null part concatenates as empty, so a null domain and an empty domain
			// hash the same, matching IdsAreEqual.
			return (IdDomain + IdText).GetHashCode(); // We can be sure strings are non-null
		}
		/// <summary>
		/// Does comparisons of both id strings in a case-sensitive manner. 
		/// Note also that strings are equal if one is null and the other is zero-length
		/// </summary>
		/// <param name="id1">One</param>
		/// <param name="id2">Another</param>
		/// <returns></returns>
		public static bool IdsAreEqual(IdType id1, IdType id2)
		{
			// Each part is checked on its own; a mismatch in either clears the flag, and both must
			// pass.
			bool match = true;
			// Null and zero-length are treated alike: two missing domains match, but a missing one
			// never matches a present one.
			if (id1.IdDomain == null || id1.IdDomain.Length == 0)
			{
				if (id2.IdDomain != null && id2.IdDomain.Length != 0)
				{
					match = false;
				}
			}
			else if (id1.IdDomain != id2.IdDomain)
			{
				match = false;
			}
			if (id1.IdText == null || id1.IdText.Length == 0)
			{
				if (id2.IdText != null && id2.IdText.Length != 0)
				{
					match = false;
				}
			}
			else if (id1.IdText != id2.IdText)
			{
				match = false;
			}
			return match;
		}

		/// <summary>
		/// Convert to a debug-friendly string. If the debugMessage parameter is
		/// false then this strips the clutter out of the the output and is
		/// suitable for presentation.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="debugMessage"></param>
		/// <returns></returns>
		public static string IdTypeToString(IdType id, bool debugMessage)
		{
			string result;
			if (id == null)
			{
				result = debugMessage ? "{null}" : "";
			}
			else
			{
				String domain;
				if (id.IdDomain == null || id.IdDomain.Length == 0)
				{
					domain = debugMessage ? "{domain=null}" : "";
				}
				else
				{
					domain = id.IdDomain;
				}
				String text;
				if (id.IdText == null || id.IdText.Length == 0)
				{
					text = debugMessage ? "{text=null}" : "";
				}
				else
				{
					text = id.IdText;
				}
				// The dash only appears when both parts are present, for example "HOSP-123"; with
				// one part missing the other is shown alone.
				if (domain.Length > 0 && text.Length > 0)
				{
					result = domain + "-" + text;
				}
				else
				{
					result = domain + text;
				}
			}
			return result;
		}

	}
}

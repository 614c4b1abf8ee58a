namespace ZenlaDex.DirectoryServices
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
	using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Represents a valid LDAP DN, as defined in IETF RFC 2253 (the DN's
    /// operators are immutable)
    /// </summary>
    /// <remarks>
    /// <para>
    /// Specification see: http://www.ietf.org/rfc/rfc2253.txt
    /// </para>
    /// <para>
    ///	   This DN implementation does currently not handle hex pairs within the
    ///	   values, because this pair consists of the char "#" and a following multiple
    ///	   of 2 hex values, however the 2 chars '\' and '#' are not allowed to be a
    ///	   substring of a DN value, rather once '\' and once '#'.
    /// </para>
    /// </remarks>
	public class DN : IEnumerable
	{
	    #region Private fields

	    /// <summary>
	    /// The constructor's check. It needs one or more RDNs, split by ',' or ';', and allows one
	    /// trailing separator. Rdn and Separator are constants, so they are ready before this
	    /// initializer runs.
	    /// </summary>
	    private static readonly Regex localDNPattern  =
			new Regex(@"^" + Rdn + "(" + Separator + Rdn + ")*" + Separator + "?$", RegexOptions.Compiled);

		/// <summary>
		/// Captures everything after the ',' or ';' that follows the first RDN as the Parent group. A
		/// DN with one RDN does not match, or leaves Parent empty when it ends in a separator.
		/// </summary>
		private static readonly Regex parentPattern  =
			new Regex(@"^(\s*(?<Type>\w*)\s*=\s*(?<Value>("".*""|\\,|\\|\s*[^\s\\,;]+)*)\s*[,;])" + "{1}(?<Parent>.*)", RegexOptions.Compiled);

		private static readonly Regex rdnPattern  =
			new Regex(Rdn + Separator + "?", RegexOptions.Compiled);

        /// <summary>
        /// IgnorePatternWhitespace lets Pair keep its spacing and # notes. Unlike the constructor's
        /// pattern, this one also allows '+' between pairs.
        /// </summary>
        private static readonly Regex clientDNPattern =
         new Regex(
            String.Format(@"^{0}(\s*[+,;]\s*{0})*$", Pair),
            RegexOptions.IgnoreCase
               | RegexOptions.IgnorePatternWhitespace
               | RegexOptions.Compiled);

        /// <summary>
        /// The atomic group stops backtracking into an RDN once it has matched.
        /// </summary>
        private const string Rdn = @"(?>\s*(?<Type>\w+)\s*=\s*(?<Value>("".*""|\\,|\\|\s*[^\s\\,;]+)*))";
        private const string Separator = @"\s*[,;]";
	    //whitespace in this expression is irrelevant
        private const string Pair = @"(?>   #make match atomic for optimization (limit backtracking)
									\w+\s*  #type
									= \s*
									(((\w|\/|\*|\(|\))+((\s*([^,=\n+<>#;\\""]|\\,)*\s*))*) #do not allow charaters in <special> or \ or a quote
									|("".+""))	# or a value enclosed in quotes (anything is allowed in the quotes)
								)";

        private readonly string source;
        /// <summary>
        /// Built on first use and cached. This is safe to cache because source never changes.
        /// </summary>
        private string canonicalSource;

        #endregion

		#region Constructors

		/// <summary>
		/// Initializes a valid DN object from the given string.
		/// </summary>
		/// <param name="source"></param>
		/// <exception cref="ArgumentException">If the given string is not a valid DN</exception>
		public DN(string source)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (!localDNPattern.Match(source).Success)
			{
				throw new ArgumentException("The given DN is not valid", "source");
			}

			this.source = source;
		}

        #endregion

		#region Properties

	    private string CanonicalSource
	    {
	        get
	        {
	            if (canonicalSource == null)
	            {
	                // ToRdns returns null for an empty source, so the loop below would throw
	                // without this early exit.
	                if (source.Equals(String.Empty))//empty string is also a valid DN ""
	                {
	                    canonicalSource = String.Empty;
	                    return canonicalSource;
	                }

	                var builder = new StringBuilder();

	                foreach (Rdn rdn in ToRdns())
	                {
	                    if (builder.Length > 0)
	                    {
	                        builder.Append(',');
	                    }

	                    // The type is upper-cased, the value lower-cased, and ';' becomes ','. For
	                    // example, "ou=Test; dc=Local" becomes "OU=test,DC=local", so comparisons
	                    // ignore case in values too.
	                    builder.Append(rdn.Type.ToUpper() + "=" + rdn.Value.ToLower());
	                }

	                canonicalSource = builder.ToString();
	            }

	            return canonicalSource;
	        }
	    }

		#endregion

        #region Public methods

        public static bool IsValidDn(string dn)
        {
            // Regex.Match throws ArgumentNullException when dn is null.
            return clientDNPattern.Match(dn).Success;
        }

		/// <summary>
		/// Converts a DN to a list of RDNs return null if the DN string is empty or null.
		/// </summary>
		/// <returns>The list of RDN objects or null</returns>
		public IEnumerable<Rdn> ToRdns()
		{
			// Returns null, not an empty sequence, so callers must check for it.
			if (string.IsNullOrEmpty(source)) return null;

			MatchCollection matches = rdnPattern.Matches(source);
			if (matches.Count <= 0) return null;

			var rdnObjs = new List<Rdn>();
			foreach (Match match in matches)
			{
				rdnObjs.Add(new Rdn(match.Groups["Type"].ToString(), match.Groups["Value"].ToString()));
			}

			return rdnObjs;
		}

		/// <summary>
		/// Determine if this DN has a given parent
		/// </summary>
		/// <param name="parent"></param>
		/// <returns>True if the given parent DN matches and is not the same as this DN's</returns>
		/// <example>
		/// DN parent = "ou=test,dc=mydomain,dc=local";
		///	bool valid = ((DN)"ou=dev,ou=test,dc=mydomain,dc=local").HasParent(parent);
		/// </example>
		public bool HasParent(DN parent)
		{
			// Compares canonical strings as suffixes that start at an RDN boundary. The length check
			// stops a DN from counting as its own parent.
			return CanonicalSource.EndsWith("," + parent.CanonicalSource) && CanonicalSource.Length != parent.CanonicalSource.Length;
		}

		/// <summary>
		/// Return the parent DN from this DN instance.
		/// </summary>
		/// <returns>null or the parent of this DN</returns>
        public DN GetParent()
		{
			//use the regex only if needed for performance
			if (string.IsNullOrEmpty(source))
				return null;

			MatchCollection matches = parentPattern.Matches(source);

			// Any result other than exactly one match is treated as having no parent.
			if (matches.Count != 1) return null;

            string parent = matches[0].Groups["Parent"].ToString();
			return string.IsNullOrEmpty(parent) ? null : new DN(parent);
		}

        public DN CreateChild(string childRdn)
        {
            // The child RDN goes in front of this DN. The constructor throws if the result is not
            // valid. BaseDn is not carried over.
            return new DN(string.Format("{0},{1}", childRdn, source));
        }

        public string GetOrphanedChild()
        {
            int baseDnPos = 0;
            // The search is case-sensitive, unlike Equals. If BaseDn is null, this looks for the
            // first ',', so the first RDN is returned. Returns null when the ",BaseDn" text is
            // absent.
            baseDnPos = source.IndexOf("," + BaseDn);
            if(0 > baseDnPos)
            {
                return null;
            }

            return source.Substring(0, baseDnPos);
        }

		/// <summary>
		/// Fill a UniqueStringList with all sub parent distinguished names of this distinguished name.
		/// </summary>
		/// <param name="list"></param>
        public void FillSubDns(UniqueStringList list)
		{
			foreach (DN subDn in this)
			{
				list.Add(subDn);
			}
		}

		/// <summary>
		/// Returns a new non generic IEnumerator that iterates over all
		/// possible parent distinguished names of this distinguished name.
		/// Note: if you are creating a generic IEnumerable you should implement
		///       the generic GetEnumerator method that calls this method.
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			// Yields this DN, then each parent, by dropping leading RDNs. With BaseDn "dc=local",
			// "ou=dev,ou=test,dc=local" yields itself and "ou=test,dc=local" only.
			return new DNEnumerator(this);
		}

        #endregion

        #region Inner Class - DNEnumerator

		private class DNEnumerator : IEnumerator
		{
            /// <summary>
            /// Matches one RDN plus its separator and trailing spaces, so adding its length lands
            /// on the next RDN.
            /// </summary>
            private static readonly Regex rndAndTrailingWhiteSpaceRe =
                new Regex(@"\s*(?<Type>\w*)\s*=\s*(?<Value>("".*""|\\,|\\|\s*[^\s\\,;]+)*)\s*[,;]?\s*", RegexOptions.Compiled);

			private readonly DN dn;
			/// <summary>
			/// -1 means before the first element. Current is only valid after MoveNext has returned
			/// true.
			/// </summary>
			private int position = -1;

			public DNEnumerator(DN dn)
			{
				this.dn = dn;
			}

            public void Reset()
            {
                position = -1;
            }

            public object Current
			{
				get
				{
                    if (dn.source == null)
                    {
                        return null;
                    }
                    // Each call builds a new DN without BaseDn. The suffix must itself be a valid
                    // DN, or the constructor throws.
                    return new DN(dn.source.Substring(position));
				}
			}

			public bool MoveNext()
			{
                //special case!
			    if (0 > position)
			    {
			        position = 0;
			        return true;
			    }

				if(dn.source == null)
				{
					return false;
				}

				Match match = rndAndTrailingWhiteSpaceRe.Match(dn.source, position);

			    // If nothing matches, the length is zero and the position stays where it is.
			    position += match.Value.Length;

                if (!String.IsNullOrEmpty(dn.BaseDn))
                {
                    // Stops before reaching BaseDn, compared case-insensitively, so BaseDn itself
                    // is never yielded.
                    if (dn.source.Substring(position).ToLower() == dn.BaseDn.ToLower() ||
                        dn.source.Length == dn.BaseDn.Length)
                    {
                        return false;
                    }
                }

                // Looks ahead for another RDN. At the end of the string this fails, and the
                // enumeration stops.
                Match testMatch = rndAndTrailingWhiteSpaceRe.Match(dn.source, position);
			    return testMatch.Success;
			}
		}

		#endregion

        #region Overrides

        public override string ToString()
        {
            return source;
        }

		public override bool Equals(object obj)
		{
		    if (obj == null)
		    {
                return false;
		    }

            if (!(obj is DN))
            {
                // A string argument ends up here and is compared by reference, so it is never
                // equal. Use Equals(string) to compare text.
                return base.Equals(obj);
            }

            return Equals((DN)obj);
		}

        public override int GetHashCode()
        {
            // Uses the canonical form, so DNs that are equal by Equals share a hash code.
            return CanonicalSource.GetHashCode();
        }

        #endregion

        #region Overloads

        public bool Equals(DN dn)
        {
            return ((object)dn != null) ? CanonicalSource.Equals(dn.CanonicalSource) : false;
        }

        public bool Equals(string dn)
        {
            if (dn == null)
            {
                return false;
            }

            // Throws ArgumentException for a string that is not a valid DN. The string operators
            // can therefore throw too.
            var dnObj = new DN(dn);

            return Equals(dnObj);
        }

        public static bool operator ==(DN dn1, DN dn2)
        {
            if ((object)dn1 == null && (object)dn2 == null)
            {
                return true;
            }

            return ((object)dn1 != null ? dn1.Equals(dn2) : false);
        }

        public static bool operator !=(DN dn1, DN dn2)
        {
            return !(dn1 == dn2);
        }

        public static bool operator ==(DN dn1, string dn2)
        {
            return ((object)dn1 != null ? dn1.Equals(dn2) : false);
        }

        public static bool operator !=(DN dn1, string dn2)
        {
            return !(dn1 == dn2);
        }

        public static bool operator ==(string dn2, DN dn1)
        {
            return ((object)dn1 != null ? dn1.Equals(dn2) : false);
        }

        public static bool operator !=(string dn2, DN dn1)
        {
            return !(dn2 == dn1);
        }

        #endregion

		#region Public properties

		public Rdn CurrentRdn
		{
			get
			{
				IEnumerable<Rdn> topLevelRdn = ToRdns();

				// First is the leftmost RDN, the most specific one.
				return (null == topLevelRdn) ? null : topLevelRdn.First();
			}
		}

        /// <summary>
        /// Only limits enumeration. It takes no part in equality and is not passed to derived DNs.
        /// </summary>
        public string BaseDn { get; set; }

		#endregion

		#region Conversion operators

		/// <summary>
		/// Gets the actual string value of the given DN.
		/// </summary>
		public static implicit operator string(DN dn)
		{
			// Returns the original text, not the canonical form.
			return (object)dn == null ? null : dn.source;
		}

		/// <summary>
		/// Converts a string to a DN
		/// </summary>
		public static implicit operator DN(string source)
		{
			// Throws for null or invalid strings, just like the constructor.
			return new DN(source);
		}

        #endregion
	}

	public class Rdn
	{
	    public Rdn(string type, string value)
		{
			this.Type = type;
			this.Value = value;
		}

		public string Type { get; set; }
		public string Value { get; set; }

		public override string ToString()
		{
			return Type + "=" + Value;
		}
	}
}

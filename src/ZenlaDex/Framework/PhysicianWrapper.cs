using System.Text;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// A Wrapper class to handle a PersonType (from Clinical Engine Client) that may have different representations of the Name.
    /// </summary>
    public class PhysicianWrapper 
    {
        private PersonType physician;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="physician">A <see cref="PersonType" /> object that needs to be wrapped.</param>
		public PhysicianWrapper(PersonType physician)
		{
			this.physician = physician;
		}

        /// <summary>
        /// Overridden to return a string with a representation of the name.
        /// </summary>
        /// <returns>A representation of the name.</returns>
        public override string ToString()
        {
			// Only the single-byte form of the name is used.
			NameType name = physician.Name.SingleByteName;

			// The result is "Last Suffix, First Middle, Prefix", with each part and separator
			// added only when that part is present.
			StringBuilder sb = new StringBuilder(name.LastName);

			if (name.Suffix != null && name.Suffix.Length > 0)
			{
				sb.Append(" ");
				sb.Append(name.Suffix);
			}

			if (name.FirstName != null && name.FirstName.Length > 0)
			{
				sb.Append(", ");
				sb.Append(name.FirstName);
			}

			if (name.MiddleName != null && name.MiddleName.Length > 0)
			{
				if (name.FirstName != null && name.FirstName.Length > 0)
				{
					sb.Append(" ");
					sb.Append(name.MiddleName);
				}
				else
				{
					// When there is no first name, the middle name is still separated from the
					// last name by a comma.
					sb.Append(", ");
					sb.Append(name.MiddleName);
				}
			}

			if (name.Prefix != null && name.Prefix.Length > 0)
			{
				sb.Append(", ");
				sb.Append(name.Prefix);
			}
			// Trim removes surrounding whitespace, and leaves the result empty when every part is
			// empty.
			return sb.ToString().Trim();
        }

    	/// <summary>
    	/// Get physician Id
    	/// </summary>
    	/// <returns>physician Id</returns>
    	public string Id()
    	{
    		return physician.Id;
    	}
	}
}

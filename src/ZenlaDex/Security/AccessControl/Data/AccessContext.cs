using log4net;

using ZenlaDex.Data;

namespace ZenlaDex.Security.AccessControl.Data
{
	#region IContext

	/// <summary>
	/// Contract for a context opened after an access check. Capability holds the capability that
	/// allowed it to open, and Identifier gives a semicolon separated key-value list naming the
	/// database row behind the context's dataset.
	/// </summary>
	public interface IContext
	{
		/// <summary>
		/// Completes authorization
		/// </summary>
        void AuthorizeComplete();

		/// <summary>
		/// The capability which has permitted opening this context
		/// </summary>
		string Capability { set; get; }

		/// <summary>
		/// Returns a string in semicolon separated key-value pairs list
		/// which allows to identify the DB identifier
		/// in the dataset used in current context
		/// </summary>
		string Identifier { get; }
	}

	#endregion

    #region enum PermissionType

    /// <summary>
    /// No member has the value 0, so a field or default(PermissionType) left unset holds 0, which
    /// is neither Normal nor Emergency. Code reading this value should treat 0 as "not set".
    /// </summary>
    public enum PermissionType{
        /// <summary>This capability is designed to authorize access to a study in a normal mode</summary>
        Normal = 1,
        /// <summary>This capability is designed to authorize access to a study with an override of allow/deny study operation based on another rules</summary>
        Emergency = 2,

        // Types of the access rules and the rule dialog that no member above means
        STUDY = 3,
        Include = 4,
        Exclude = 5,
        Recursive = 6
    }

    #endregion enum PermissionType

    /// <summary>
    /// No member has the value 0 here either, so an unset value matches none of the named rights.
    /// There is no Flags attribute, so the values are plain levels, not bits to combine.
    /// </summary>
    public enum TeachingFolderPermission
    {
        /// <summary>
        /// Lowest right, value 1.
        /// </summary>
        Read = 1,
        /// <summary>
        /// Value 2. Numerically it is above Read, but nothing in this enum says Write includes
        /// Read.
        /// </summary>
        Write = 2,
        /// <summary>
        /// Value 3 equals Read | Write as bits, but the members are not flags. A mask test such as
        /// (p &amp; Write) != 0 is also true for Modify, so compare with == to tell rights apart.
        /// </summary>
        Modify = 3
    };
}

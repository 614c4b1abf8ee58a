/*
 * Collects the named string keys for configuration-area sections and standalone entries, plus
 * integer border, indent and height values that can be shared from one place.
 */
namespace ZenlaDex.ConfigArea
{
	public sealed class ConfigAreaConstants
	{
		public const string CONFIG_AREA = "ConfigArea";
		public const string USERS = "Users";
        public const string CLIENTS = "Clients";
        public const string PREFERENCES = "Preferences";
        public const string PRINTERS = "Printers";
		/// <summary>
		/// These two values are all upper case, unlike the mixed-case keys around them, so any
		/// case-sensitive lookup must match them exactly.
		/// </summary>
		public const string SYSTEM = "SYSTEM";
		public const string ENTERPRISE = "ENTERPRISE";
		public const string SERVICES = "Services";
		public const string RoleNodeCache = "RoleNodeCache";
		public const string STANDALONE_CLIENT = "Standalone Client";
		public const string STANDALONE_PREFERENCES = "Standalone Preferences";

		/// <summary>
		/// Sizes run small 5, default 10, large 20, error 25.
		/// </summary>
		public const int BUFFER_BORDER = 10;
        public const int BUFFER_BORDER_ERR = 25;
		public const int BUFFER_BORDER_LARGE = 20;
		public const int BUFFER_BORDER_SMALL = 5;
		public const int BUFFER_TEXT_ITEM_AS_LABEL_OFFSET = 2;
		public const int BUFFER_INDENT = 50;
        public const int OFFSET_OPT_CHK_HEIGHT = 5;
        public const int GROUP_LINE_HEIGHT = 4;
	}
}

using System;
using System.Text;
using System.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.User.Data;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Wrapper class to hold all the associated DataRows of the group and user, so when performing the relative operations,
    /// depending on whether its a user or group of users we can retrieve all the rows without doing anymore calls to the
    /// underlying web service methods
    /// </summary>
    public class GroupWrap
    {
        public RoleData.GroupRow GroupRow = null;
        public RoleData.RoleRow RoleRow = null;
        public RoleData.UserProfileRow UserProfileRow = null;
        public RoleData.UserRow UserRow = null;
        public Boolean IsEnterprise = false;


        /// <summary>
        /// Constructor to set the instance of the Group in context
        /// </summary>
        /// <param name="row"></param>
        /// <param name="userRoleData"></param>
        public GroupWrap(RoleData.GroupRow row, RoleData userRoleData)
        {
            IsEnterprise = true;
            this.GroupRow = row;
	    //loop through all rows of the Role Table to ensure that we get the associated role to the reference groups table
            foreach (RoleData.RoleRow temp in userRoleData.Role)
            {
                // No break, so if several roles share the ID the last match wins; with none,
                // RoleRow stays null.
                if (temp.ID == GroupRow.RoleID)
                    RoleRow = temp;
            }
        }


        /// <summary>
        /// Constructor for the user row which retrieves more associated rows from the user table to the respective user selected
        /// </summary>
        /// <param name="userRow"></param>
        /// <param name="userRoleData"></param>
        public GroupWrap(RoleData.UserRow userRow, RoleData userRoleData)
        {
            // With a null user every field keeps its default, IsEnterprise is false, and ToString
            // then throws on UserRow.
            if (userRow == null)
                return;


            UserRow = userRow;
            IsEnterprise = false;
            // The profile ID is concatenated into a DataTable filter expression, which treats it
            // as a number.
            string filter = "ID =" + userRow.ProfileId;
	    //loop through the associated profiles to the user
            DataRow[] foundProfileRows = userRoleData.UserProfile.Select(filter);
            foreach (DataRow row in foundProfileRows)
            {
                // The last selected row wins, and the "as" cast leaves null if the row is not a
                // UserProfileRow.
                UserProfileRow = row as RoleData.UserProfileRow;
            }
        }


	/// <summary>
        /// Overriden ToString to show the right name in the list of groups of users
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (IsEnterprise)
            {
                return LR.GetString("LR_BLAH_IN_BLAH", GroupRow.Name, GroupRow.DomainName);
            }
            else
            {
                // Internal accounts may carry a domain suffix; "ann@x" shows as "ann" when there
                // is exactly one '@'.
                if (UserRow.Type == UserAccountTypes.InternalAccount.ToString())
                {
                    string[] splitted = UserRow.Name.Split('@');
                    return LR.GetString("LR_BLAH_IN_BLAH", splitted.Length == 2 ? splitted[0] : UserRow.Name, UserRow.DomainName);
                }
                // For other account types the account type takes the place of the domain.
                return LR.GetString("LR_BLAH_IN_BLAH", UserRow.Name, UserRow.Type);
            }
        }
    }
}

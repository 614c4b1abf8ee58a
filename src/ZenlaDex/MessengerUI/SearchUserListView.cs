namespace ZenlaDex.MessengerUI
{
	public class SearchUserListView : UserListView
	{
		public SearchUserListView() : base()
		{
			// Hide selection grid (users list).
			this.userGrid.Visible = false;
			// Forces the role grid on in place of the hidden user grid, so searching works by role
			// instead of by picking from the user list.
			this.forceRoleGrid = true;
		}
	}
}

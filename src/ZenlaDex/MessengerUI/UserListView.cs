/*
 * Lists messaging users in two stacked grids: an upper grid with a fixed header row for users
 * whose names match a person recorded on the current study, and a lower headerless grid for
 * everyone else. FillUserList rebuilds both grids from OnlineUsers whenever Study, OnlineUsers or
 * RefreshList asks for it, then keeps the earlier selection by user id, sorts, sizes the columns
 * and lays them out again. Both grids share one set of handlers, which keep them in step:
 * selecting in one clears the other, and column widths, scroll position and sort order are copied
 * across. Flags stop these handlers from re-entering when they change the other grid. Mouse
 * handlers raise the selection, double-click and chat-menu events, and show a hand cursor over
 * e-mail text.
 */
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Pacs.Framework;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace ZenlaDex.MessengerUI
{
	public class UserListView : UserControl, IUserListView
	{
		/// <summary>
		/// The member values serve as column indices 0 to 5 in both grids, so their order must
		/// match the six columns set in SetCommonGridProperties and the literal indices 1 to 4 used
		/// in SizeColumns.
		/// </summary>
		private enum Columns
		{
			StatusColumn,
			UserColumn,
			RoleColumn,
			StationColumn,
			PhoneColumn,
			EmailColumn
		}

		/// <summary>
		/// Only roleGrid has this fixed header row; userGrid has no header, so its data starts at
		/// row 0.
		/// </summary>
		private const int HeaderRow = 0;

        #region Variables

		private readonly C1FlexGrid roleGrid;
		private readonly Bitmap availableImage;
		private readonly Bitmap unavailableImage;
		private readonly Bitmap emergencyOnlyImage;

		private PacsStudy study;
        
		private List<MessagingUser> onlineUsers;
        /// <summary>
        /// Re-entry guards: changing selection, column width or scroll position on the other grid
        /// raises the same event there, which would bounce back without these flags.
        /// </summary>
        private bool handlingRowSelection,
                     resizingColumns,
                     handlingScrolling;
        private IContainer components;
        #endregion

        #region Events

		public event EventHandler OnUserListSelectionChanged;
		public event EventHandler OnUserListMouseDoubleClicked;
		public event EventHandler OnUserListChatMenuItemClicked;

		/// <summary>
		/// Raised with false when there are no users to show, and otherwise with whether
		/// FillUserList put at least one user into a grid.
		/// </summary>
		public event AvailableUsersUpdatedHandler OnAvailableUsersUpdated;

        #endregion
  
		public PacsStudy Study
		{
			get	{ return study; }
			// The assigned study is swapped for the cached copy loaded with the five attributes
			// that FindRole reads; the list is refilled only while connected to messaging.
			set
			{
				study = value;

				//Resolve the study in the cache
				if (study != null && study.GlobalStudyId != null)
				{ study = PacsStudyCache.GetInstance().GetPacsStudy(study.GlobalStudyId, new string[] { "study.name_of_physicians_reading_study", "study.performing_physician_name", "study.referring_physician_name", "study.requesting_physician", "study.operator_name" }); }

				if (ApplicationConfiguration.Current.ConnectedToMessaging)
				{ FillUserList(); }
			}
		}

		public MessagingUser SelectedUser { get; set; }

		public List<MessagingUser> OnlineUsers
		{
			get { return onlineUsers; }
			// Unlike Study, this setter refills the grids even when not connected to messaging.
			set
			{
				onlineUsers = value;
				FillUserList();
			}
		}

        /// <summary>
        /// If True - show all users, independent if the user is currently online
        /// </summary>
        public bool ShowAllUsers { get; set; }

		protected C1FlexGrid userGrid;
		/// <summary>
		/// When true, every shown user goes into roleGrid, whether or not a study role was found.
		/// </summary>
		protected bool forceRoleGrid;
        public UserListView()
		{
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Creates the components container that Dispose releases.
            InitializeComponent();
			
			availableImage = ImpaxGraphics.GetBitmap("bmp_messaging_available.bmp", Color.Cyan);
			unavailableImage = ImpaxGraphics.GetBitmap("bmp_messaging_unavailable.bmp", Color.Cyan);
			emergencyOnlyImage = ImpaxGraphics.GetBitmap("bmp_messaging_emergency_only.bmp", Color.Cyan);
			roleGrid = new C1FlexGrid { Name = "roleGrid" };
			
			// one row is pre-filled on creation as header row
			roleGrid.Rows.Count = 1;
			// Marks the header row as fixed, so sorting and the selection checks in FillUserList
			// and GetMessagingUserFromMouse leave it alone.
			roleGrid.Rows.Fixed = 1;
			// roleGrid also gets OnGridAfterResizeColumn from SetCommonGridProperties; this
			// handler copies only the resized column's width to userGrid.
			roleGrid.AfterResizeColumn += roleGrid_AfterResizeColumn;
			roleGrid[HeaderRow, (int)Columns.StatusColumn] = "";
			roleGrid[HeaderRow, (int)Columns.UserColumn] = LR.GetString("LR_USER");
			roleGrid[HeaderRow, (int)Columns.RoleColumn] = LR.GetString("LR_ROLE");
			roleGrid[HeaderRow, (int)Columns.StationColumn] = LR.GetString("LR_STATION_NAME");
			roleGrid[HeaderRow, (int)Columns.PhoneColumn] = LR.GetString("LR_PHONE_NUMBER");
			roleGrid[HeaderRow, (int)Columns.EmailColumn] = LR.GetString("LR_EMAIL");
			
			SetCommonGridProperties(roleGrid);

			userGrid = new C1FlexGrid { Name = "userGrid" };
			// userGrid starts with no rows and no fixed row, so it never shows a header of its
			// own.
			userGrid.Rows.Count = 0;
			
			SetCommonGridProperties(userGrid);

			Controls.Add(roleGrid);
			Controls.Add(userGrid);
			// Lays the grids out again whenever the control's layout runs, for example on resize.
			Layout += UserListView_Layout;
		}

		void roleGrid_AfterResizeColumn(object sender, RowColEventArgs e)
		{
			userGrid.Cols[e.Col].WidthDisplay = roleGrid.Cols[e.Col].WidthDisplay;
		}

		/// <summary>
		/// Activates a link only when the cursor is already the hand, which OnGridMouseMove sets
		/// only over the text part of an e-mail cell. Clicks on the blank space to the right of an
		/// address do nothing.
		/// </summary>
		private void OnGridMouseDown(object sender, MouseEventArgs e)
		{
			C1FlexGrid grid = (C1FlexGrid)sender;
			if (Cursor == Cursors.Hand) {
				HitTestInfo hitTest = grid.HitTest(e.X, e.Y);
				if (hitTest.Type == HitTestTypeEnum.Cell) {
					EmailHyperlink email = grid[hitTest.Row, hitTest.Column] as EmailHyperlink;
					if (email != null) {
						email.Activate();
					}
				}
			}
		}

		private void OnGridMouseMove(object sender, MouseEventArgs e)
		{
			C1FlexGrid grid = (C1FlexGrid)sender;
			HitTestInfo hitTest = grid.HitTest(e.X, e.Y);
			bool hyperLink = false;
			if (hitTest.Type == HitTestTypeEnum.Cell) {
				EmailHyperlink email = grid[hitTest.Row, hitTest.Column] as EmailHyperlink;
				if (email != null) {
					using (Graphics graphics = grid.CreateGraphics()) {
						Rectangle cellRectangle = grid.GetCellRect(hitTest.Row, hitTest.Column, false);
						// Measured with the control's Font. For example, if the address measures
						// 120 px and the pointer is 130 px from the cell's left edge, the cursor
						// stays default.
						int textWidth = (int)graphics.MeasureString(email.ToString(), Font).Width;
						if ((e.X - cellRectangle.Left) <= textWidth) {
							hyperLink = true;
						}
					}
				}
			}

			Cursor = hyperLink ? Cursors.Hand : Cursors.Default;
		}

		/// <summary>
		/// Sizes roleGrid to the height of its rows so it never scrolls, and puts userGrid 10 px
		/// below it. Example: a 20 px header plus two 20 px rows gives a bottom of 60, so userGrid
		/// starts at 70 and is ClientSize.Height - 70 tall.
		/// </summary>
		void UserListView_Layout(object sender, LayoutEventArgs e)
		{
			SuspendLayout();
			roleGrid.Location = new Point(0, 0);
			// roleGrid has no scrollbars; its horizontal position follows userGrid through
			// OnGridAfterScroll.
			roleGrid.ScrollBars=ScrollBars.None;
			if (roleGrid.Rows.Count > 0) {
				roleGrid.Visible = true;
				if (userGrid.Visible) {
					int lastRowIndex = roleGrid.Rows.Count - 1;
					roleGrid.Size = new Size(ClientSize.Width, roleGrid.Rows[lastRowIndex].Bottom);
					userGrid.Location = new Point(0, roleGrid.Rows[lastRowIndex].Bottom + 10);
				} 
				else {
					roleGrid.Size = ClientSize;
				}
			}
			else {
				roleGrid.Visible = false;
				roleGrid.Size = new Size(0, 0);
				userGrid.Location = new Point(0,0);
			}

			userGrid.Size = userGrid.Visible ? new Size(ClientSize.Width, ClientSize.Height - userGrid.Top) : new Size(0, 0);
			ResumeLayout();
		}

        protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Draws the separator in the 10 px gap only when roleGrid has at least one data row
			// beyond the header, 5 px below its bottom.
			if (userGrid.Visible && roleGrid.Visible && roleGrid.Rows.Count > 1) {
				using (Pen pen = new Pen(GuiColors.TextareaText, 2.0f)) {
					e.Graphics.DrawLine(pen, 2, roleGrid.Bottom + 5, ClientSize.Width - 4, roleGrid.Bottom + 5);
				}
			}
		}
		
        /// <summary>
        /// Both grids get the same styles and handlers, so each handler compares grid.Name with
        /// roleGrid.Name to tell which grid raised it.
        /// </summary>
        private void SetCommonGridProperties(C1FlexGrid grid)
        {			
			grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			grid.Cols.Fixed = 0;
			grid.Cols.Count = 6;
			grid.ExtendLastCol = true;
			grid.AllowDragging = AllowDraggingEnum.None;
			grid.AllowResizing = AllowResizingEnum.ColumnsUniform;
			grid.AllowEditing = false;
			grid.AllowSorting = AllowSortingEnum.SingleColumn;
			grid.AutoSearch = AutoSearchEnum.FromTop;
			grid.Styles.Normal.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			grid.FocusRect = FocusRectEnum.None;
			grid.SelectionMode = SelectionModeEnum.Row;
			// Owner drawing is needed for OnGridOwnerDrawCell to put the status images into the
			// first column.
			grid.DrawMode = DrawModeEnum.OwnerDraw;
			grid.ScrollBars=ScrollBars.Both;
			grid.Cols[(int)Columns.EmailColumn].DataType = typeof(EmailHyperlink);

			grid.OwnerDrawCell += OnGridOwnerDrawCell;
			// OnGridBeforeResizeColumn cancels resizing of the status column, whose width
			// SizeColumns fixes.
			grid.BeforeResizeColumn += OnGridBeforeResizeColumn; ;
			grid.BeforeSort += OnGridBeforeSort;
			grid.AfterSort += OnGridAfterSort;
			grid.BeforeSelChange += OnGridBeforeSelChange;
			grid.AfterSelChange += OnGridAfterSelChange;
			grid.MouseDoubleClick += OnGridMouseDoubleClick;
			grid.MouseUp += OnGridMouseUp;
			grid.MouseDown += OnGridMouseDown;
			grid.MouseMove += OnGridMouseMove;
			grid.AfterResizeColumn += OnGridAfterResizeColumn;
			grid.AfterScroll += OnGridAfterScroll;
			
			CellStyle highlight = grid.Styles.Highlight;
			highlight.BackColor = GuiColors.GridSelectedBackColor;
			highlight.ForeColor = GuiColors.GridSelectedForeColor;

			CellStyle fixedStyle = grid.Styles.Fixed;
			fixedStyle.BackColor = GuiColors.TextareaBorderRegular;
			fixedStyle.ForeColor = GuiColors.LabelForeColor;
			CellBorder fixedBorder = fixedStyle.Border;
			fixedBorder.Style = BorderStyleEnum.Raised;
			
			CellStyle emptyArea = grid.Styles.EmptyArea;
			emptyArea.BackColor = GuiColors.TextareaBackground;
			CellBorder emptyAreaBorder = emptyArea.Border;
			emptyAreaBorder.Style = BorderStyleEnum.None;
			CellStyle normalStyle = grid.Styles.Normal;
			normalStyle.BackColor = GuiColors.TextareaBackground;
			normalStyle.ForeColor = GuiColors.TextareaText;
			
			CellBorder normalCellBorder = normalStyle.Border;
			normalCellBorder.Style = BorderStyleEnum.None;
			CellStyle emptyAreaStyle = grid.Styles.EmptyArea;
			CellBorder emptyAreaBorder2 = emptyAreaStyle.Border;
			emptyAreaBorder2.Style = BorderStyleEnum.None;
        }

		private void OnGridMouseUp(object sender, MouseEventArgs e) 
		{
			// A right-click selects the row under the pointer as a side effect of
			// GetMessagingUserFromMouse. The Chat menu appears only for a user available for chat;
			// the menu item's Tag carries that user to OnGridMenuItemClick.
			if (e.Button == MouseButtons.Right) 
            {
				C1FlexGrid grid = (C1FlexGrid)sender;
				MessagingUser messagingUser = GetMessagingUserFromMouse(grid);
				if (messagingUser != null && messagingUser.IsAvailableForChat()) 
                {
					ContextMenu gridMenu = new ContextMenu();
					MenuItem menuItem = new MenuItem(LR.GetString("LR_CHAT"), OnGridMenuItemClick) { Tag = messagingUser };
					gridMenu.MenuItems.Add(menuItem);
					gridMenu.Show(grid, new Point(e.X, e.Y));
				}
			}
		}

		private void OnGridMenuItemClick(object sender, EventArgs e) 
		{
			MenuItem menuItem = sender as MenuItem;
			if (menuItem != null) 
            {
				// Sets SelectedUser from the menu item's Tag, not from the current grid selection,
				// before raising the event.
				SelectedUser = menuItem.Tag as MessagingUser;
				if (OnUserListChatMenuItemClicked != null) { OnUserListChatMenuItemClicked(this, e); }
			}
		}

		/// <summary>
		/// Clears the selection in the other grid, so only one grid ever shows a selected row. The
		/// deselect raises this handler on the other grid, and the flag makes that call return at
		/// once.
		/// </summary>
		private void OnGridBeforeSelChange(object sender, RangeEventArgs e) 
		{
			C1FlexGrid grid = (C1FlexGrid)sender;
			if (handlingRowSelection) { return; }

			handlingRowSelection = true;
			if (grid.Name == roleGrid.Name)
            {
                userGrid.Select(-1, 0);  //deselect
            }
			else
            {
                roleGrid.Select(-1, 0);
            }

			handlingRowSelection = false;
		}

		private void OnGridAfterSelChange(object sender, RangeEventArgs e) 
		{
			C1FlexGrid grid = (C1FlexGrid)sender;
            // The header row, system-message rows and placeholder rows carry no MessagingUser in
            // UserData, so selecting them leaves SelectedUser null.
            SelectedUser = grid.RowSel >= 0 ? grid.Rows[grid.RowSel].UserData as MessagingUser : null;
			if (OnUserListSelectionChanged != null) { OnUserListSelectionChanged(this, e); }
		}

		private void OnGridBeforeSort(object sender, SortColEventArgs e) 
		{
			C1FlexGrid grid = (C1FlexGrid)sender;
			// Only roleGrid has a header to click, so its sort order is stored. FillUserList
			// reuses it on every rebuild, and OnGridAfterSort applies it to userGrid.
			if (grid.Name == roleGrid.Name) 
            {
				sortFlags = e.Order;
				sortColumn = e.Col;	
			}
		}

		private void OnGridAfterSort(object sender, SortColEventArgs e) 
		{
			C1FlexGrid grid = (C1FlexGrid)sender;
			if (grid.Name == roleGrid.Name) 
            {
				userGrid.Sort(sortFlags, sortColumn);
			}
			// Runs after a sort in either grid, so both grids keep matching column widths.
			SizeColumns();
		}

		private void OnGridBeforeResizeColumn(object sender, RowColEventArgs e) 
		{
			if (e.Col == (int)Columns.StatusColumn) { e.Cancel = true; }
		}

		private void OnGridAfterResizeColumn(object sender, RowColEventArgs e)
		{
			if (resizingColumns) { return; }
			resizingColumns = true; 
			C1FlexGrid grid = sender as C1FlexGrid;
			if (grid != null) 
            {
				// Copies every column width, not only the resized one, so both grids keep the same
				// columns.
				C1FlexGrid otherGrid = grid.Name == roleGrid.Name ? userGrid : roleGrid;
				for (int colIndex = 0; colIndex < grid.Cols.Count; colIndex++) {
					otherGrid.Cols[colIndex].WidthDisplay = grid.Cols[colIndex].WidthDisplay;
				}
			}
			resizingColumns = false; 
		}

		private void OnGridAfterScroll(object sender, RangeEventArgs e)
		{
			if (handlingScrolling) { return; }
			handlingScrolling = true; 

			C1FlexGrid grid = sender as C1FlexGrid;
			if (grid != null) 
            {
				C1FlexGrid otherGrid = grid.Name == roleGrid.Name ? userGrid : roleGrid;
				// Keeps both grids at the same scroll position, since roleGrid has no scrollbars
				// of its own.
				otherGrid.ScrollPosition = grid.ScrollPosition;
			}

			handlingScrolling = false;
		}

		private MessagingUser GetMessagingUserFromMouse(C1FlexGrid grid)
		{
			// Reads the current cursor position rather than event coordinates, so it works from
			// both mouse-up and double-click handlers.
			Point point = grid.PointToClient(Cursor.Position);
			HitTestInfo hitTest = grid.HitTest(point.X, point.Y);
			int firstRow = 0;
			// Row 0 of roleGrid is the header and is never returned; a hit outside any row gives a
			// negative row and returns null.
			if (grid.Name == roleGrid.Name) { firstRow = 1; }

			if (hitTest.Row >= firstRow) 
            {
				// Selects the hit row, which runs the selection handlers and updates SelectedUser
				// before any caller raises its event.
				grid.Select(hitTest.Row, 0);

				MessagingUser messagingUser = grid.Rows[hitTest.Row].UserData as MessagingUser;
				return messagingUser;
			}
			return null;		
		}

		private void OnGridMouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Right double-clicks are ignored, and rows without a MessagingUser raise nothing.
			if (e.Button == MouseButtons.Right) { return; }

			MessagingUser messagingUser = GetMessagingUserFromMouse(sender as C1FlexGrid);
			if (messagingUser == null) { return; }

			if (OnUserListMouseDoubleClicked != null) { OnUserListMouseDoubleClicked(this, e); }
		}

		#region IDisposable Members

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();

				if(availableImage != null)
					availableImage.Dispose();

				if(unavailableImage != null)
					unavailableImage.Dispose();

				if(emergencyOnlyImage != null)
					emergencyOnlyImage.Dispose();

				// Drops the subscribers of this event only; the other three events keep theirs.
				OnAvailableUsersUpdated = null;
			}
			base.Dispose( disposing );
		}

		#endregion

        #region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
        { components = new Container();
        }
		#endregion

        #region Public Methods

		public void RefreshList()
		{
			if (ApplicationConfiguration.Current.ConnectedToMessaging)
			{ FillUserList(); }
		}

		/// <summary>
		/// Empties both grids, leaving only roleGrid's header, and puts the message in the user
		/// column of a single userGrid row. A null UserData keeps that row from counting as a user.
		/// </summary>
		public void ShowSystemMessage(string message)
		{
			userGrid.Rows.Count = 0;
			roleGrid.Rows.Count = 1; // by default always there is one row on top of the list

			userGrid.Rows.Add();
			userGrid[userGrid.Rows.Count - 1, (int)Columns.UserColumn] = message;
			userGrid.Rows[userGrid.Rows.Count - 1].UserData = null;

			SizeColumns();
			UserListView_Layout(null, null);
		}

        #endregion

		/// <summary>
		/// Sort state shared by both grids; it starts ascending on the user column and changes only
		/// through header clicks on roleGrid.
		/// </summary>
		private SortFlags sortFlags = SortFlags.Ascending;
		private int sortColumn = (int)Columns.UserColumn;

        #region Private Methods

		private void FillUserList()
		{
			// With no users and ShowAllUsers off, it raises the event with false and returns,
			// leaving the grids as they were. With ShowAllUsers on, it goes on and clears the
			// grids.
			if (onlineUsers==null || onlineUsers.Count == 0)
			{
				if (!this.ShowAllUsers)
				{
					if (OnAvailableUsersUpdated != null) { OnAvailableUsersUpdated(this, false); }
					return;
				}
			}

			// The selected users' ids are saved before the rows are cleared, so the same users can
			// be selected again after rebuilding and sorting.
			string selectedRoleUserId = null;
			string selectedUserUserId = null;

			// there can be multiple users per row... we just want the first
			if (roleGrid.RowSel > HeaderRow)
			{
				MessagingUser messagingUser = roleGrid.Rows[roleGrid.RowSel].UserData as MessagingUser;
				if (messagingUser != null) { selectedRoleUserId = messagingUser.UserId; }
			}
			
			if (userGrid.RowSel > -1)
			{
				MessagingUser messagingUser = userGrid.Rows[userGrid.RowSel].UserData as MessagingUser;
				if (messagingUser != null) { selectedUserUserId = messagingUser.UserId; }
			}

			// Turns off redraw while the rows are rebuilt; it is turned back on near the end of
			// this method.
			roleGrid.Redraw = false;
			roleGrid.Rows.Count = 1; // by default always there is one row on top of the list
			roleGrid.ScrollBars = ScrollBars.None;
			userGrid.Redraw = false;
			userGrid.Rows.Count = 0;

			// we have our header row but we want to add a row with straight data and skip our header
			int roleRowCounter = 1;
			int userRowCounter = 0;
			int totalUsersShown = 0;
			if (onlineUsers != null)
			{
				foreach (MessagingUser messagingUser in onlineUsers)
				{
                    // Read for each user so that the logged-in user can be left out of the list.
                    string myProfileDn = LoginSessionManager.GetDefaultSession().LoginResult.ProfileDn;
					
                    // A user is shown when available or emergency-only and not the logged-in user;
                    // ShowAllUsers shows everyone, including that user.
                    if (((messagingUser.Status == MessagingStatus.Available || messagingUser.Status == MessagingStatus.EmergencyOnly) && 
						messagingUser.UserId != myProfileDn) || this.ShowAllUsers)
					{
						totalUsersShown++;

						string role = FindRole(messagingUser);

						C1FlexGrid grid;
						int rowIndex;
						// A user with a study role goes into roleGrid after the header, and any
						// other user goes into userGrid. The two counters track where Rows.Add
						// puts each new row.
						if (!string.IsNullOrEmpty(role) || forceRoleGrid)
						{
							grid = roleGrid;
							// deal with header
							rowIndex = roleRowCounter;
							roleRowCounter++;
						}
						else
						{
							grid = userGrid;
							rowIndex = userRowCounter;
							userRowCounter++;
						}

						// Users without a study role show their primary role instead, but they
						// stay in userGrid.
						if (string.IsNullOrEmpty(role)) { role = messagingUser.PrimaryRole; }

                        string userName = messagingUser.Name;
                        // Example: a name ending in "@12345678901234" loses that suffix, while one
                        // ending in "@123" stays as it is.
                        Match match = Regex.Match(userName, "@[0-9]{14}$");
                        if (match.Success) // Remove time-stamp from name:
                        {
                            userName = userName.Substring(0,match.Index);
                        }
                        
						grid.Rows.Add();
						grid[rowIndex, (int)Columns.StatusColumn] = messagingUser.Status;
                        grid[rowIndex, (int)Columns.UserColumn] = userName;
						grid[rowIndex, (int)Columns.RoleColumn] = role;
						grid[rowIndex, (int)Columns.StationColumn] = messagingUser.WorkstationName;
						grid[rowIndex, (int)Columns.PhoneColumn] = messagingUser.Telephone;
						grid[rowIndex, (int)Columns.EmailColumn] = new EmailHyperlink(messagingUser.Email, messagingUser.Email);

						// not a real user, this happens when there is a general message to show from the server
						if (messagingUser.Name == LR.GetString("LR_NO_USERS_AVAILABLE") || messagingUser.Name == LR.GetString("LR_NO_ITEMS_MATCH_CRITERIA"))
						{
							// Placeholder entries get no status value and no UserData, so they
							// show no image and cannot be selected as a user.
							grid[rowIndex, (int)Columns.StatusColumn] = "";
							grid.Rows[rowIndex].UserData = null;
						}
						else
						{
							grid.Rows[rowIndex].UserData = messagingUser;
						}
					}
				}
			}

			// Sorting happens before the earlier selection is found again, because sorting moves
			// rows; IgnoreCase is added on every rebuild.
			roleGrid.Sort(sortFlags | SortFlags.IgnoreCase, sortColumn);
			userGrid.Sort(sortFlags | SortFlags.IgnoreCase, sortColumn);

			roleGrid.Select(-1, 0);
			userGrid.Select(-1, 0);

			// SizeColumns runs before the selection is restored, so both grids already share their
			// final column widths.
			SizeColumns();

			// re-select user
			if (selectedRoleUserId != null)	{ SelectUserInGrid(roleGrid, selectedRoleUserId); }
			if (selectedUserUserId != null) { SelectUserInGrid(userGrid, selectedUserUserId); }

			// let listener know if we have available users in the list
			if (OnAvailableUsersUpdated != null) { OnAvailableUsersUpdated(this, totalUsersShown > 0); }

			// force a refresh
			PerformLayout();
			roleGrid.Redraw = true;
			userGrid.Redraw = true;
			// Called directly so the grids are placed again even when PerformLayout raised no
			// Layout event.
			UserListView_Layout(null, null);
		}
		/// <summary>
		/// The status column is fixed at 12 px. Columns 1 to 4 are auto-sized in each grid with 20
		/// px of extra space, and each then takes the wider of the two grids' widths. Example: a
		/// user column of 80 px in roleGrid and 110 px in userGrid becomes 110 px in both. The
		/// e-mail column fills what is left through ExtendLastCol.
		/// </summary>
		private void SizeColumns()
		{
			roleGrid.Cols[(int)Columns.StatusColumn].Width = 3 * 4;
			userGrid.Cols[(int)Columns.StatusColumn].Width = 3 * 4;
			roleGrid.AutoSizeCols(1, 4, 20);
			userGrid.AutoSizeCols(1, 4, 20);
			int max1 = Math.Max(roleGrid.Cols[1].Width, userGrid.Cols[1].Width);
			int max2 = Math.Max(roleGrid.Cols[2].Width, userGrid.Cols[2].Width);
			int max3 = Math.Max(roleGrid.Cols[3].Width, userGrid.Cols[3].Width);
			int max4 = Math.Max(roleGrid.Cols[4].Width, userGrid.Cols[4].Width);
			roleGrid.Cols[(int)Columns.UserColumn].Width = max1;
			roleGrid.Cols[(int)Columns.RoleColumn].Width = max2;
			roleGrid.Cols[(int)Columns.StationColumn].Width = max3;
			roleGrid.Cols[(int)Columns.PhoneColumn].Width = max4;
			userGrid.Cols[(int)Columns.UserColumn].Width = max1;
			userGrid.Cols[(int)Columns.RoleColumn].Width = max2;
			userGrid.Cols[(int)Columns.StationColumn].Width = max3;
			userGrid.Cols[(int)Columns.PhoneColumn].Width = max4;
		}

		/// <summary>
		/// Selects the first row whose MessagingUser has the given id; if none matches, the grid
		/// stays without a selection.
		/// </summary>
		private void SelectUserInGrid(C1FlexGrid grid, string userId)
		{
			foreach (Row row in grid.Rows)
			{
				MessagingUser messagingUser = row.UserData as MessagingUser;
				if (messagingUser != null && messagingUser.UserId == userId) 
                {
					grid.Select(row.Index, 0);
					break;
				}
			}
		}

		private void OnGridOwnerDrawCell(object sender, OwnerDrawCellEventArgs e) 
		{
			C1FlexGrid grid = (C1FlexGrid)sender;
			if (e.Col == (int)Columns.StatusColumn) 
            {
				// Rows with no MessagingUser, and statuses missing from the switch, get no image.
				MessagingUser messagingUser = grid.Rows[e.Row].UserData as MessagingUser;
				if (messagingUser != null) 
                {
					switch (messagingUser.Status) 
                    {
						case MessagingStatus.Available: 
                            e.Image = availableImage; 
                            break;
						case MessagingStatus.Busy:
						case MessagingStatus.Unavailable:
						case MessagingStatus.Offline:
                            e.Image = unavailableImage; 
                            break;
						case MessagingStatus.EmergencyOnly: 
                            e.Image = emergencyOnlyImage; 
                            break;
					}
				}
			}
		}

		/// <summary>
		/// Returns the localized name of the first study role that matches the user, checked in
		/// this order: radiologist, performing, referring, requesting, technologist. It returns an
		/// empty string when there is no study or no match. A missing or non-string attribute is
		/// treated as an empty name.
		/// </summary>
		private string FindRole(MessagingUser user) 
		{
			string role = "";
			if (study != null) 
            {
				string radiologist = null;
				string referringPhysician = null;
				string requestingPhysician = null;
				string performingPhysician = null;
				string technologist = null;

				// for the radiologist, check if he present in the radiologist array
				if (study.Attributes.Contains("study.name_of_physicians_reading_study")) { radiologist = study.Attributes["study.name_of_physicians_reading_study"] as string; }
				
				// for performing physician
				if (study.Attributes.Contains("study.performing_physician_name")) { performingPhysician = study.Attributes["study.performing_physician_name"] as string; }
				
				// for referring physician
				if (study.Attributes.Contains("study.referring_physician_name")) { referringPhysician = study.Attributes["study.referring_physician_name"] as string; }
				
				// for requesting physician
				if (study.Attributes.Contains("study.requesting_physician")) { requestingPhysician = study.Attributes["study.requesting_physician"] as string; }
				
				// for the technologist, check if he is present in the operator array
				if (study.Attributes.Contains("study.operator_name")) { technologist = study.Attributes["study.operator_name"] as string; }

				if (radiologist == null) { radiologist = ""; }
				if (referringPhysician == null) { referringPhysician = ""; }
				if (requestingPhysician == null) { requestingPhysician = ""; }
				if (performingPhysician == null) { performingPhysician = ""; }
				if (technologist == null) { technologist = ""; }

				if (MatchName(radiologist, user.Name, user.AlternateNames))
				{
					role = LR.GetString("LR_RADIOLOGIST");
				}
				else if (MatchName(performingPhysician, user.Name, user.AlternateNames))
				{
					// order is important here, performing physician is checked before referring and requesting
					role = LR.GetString("LR_PERFORMING_PHYSICIAN");
				}
				else if (MatchName(referringPhysician, user.Name, user.AlternateNames))
				{
					role = LR.GetString("LR_REFERRING_PHYSICIAN");
				}
				else if (MatchName(requestingPhysician, user.Name, user.AlternateNames))
				{
					role = LR.GetString("LR_REQUESTING_PHYSICIAN");
				}
				else if (MatchName(technologist, user.Name, user.AlternateNames))
				{
					role = LR.GetString("LR_TECHNOLOGIST");
				}
			}

			return role;
		}

		/// <summary>
		/// Compares the study name with the user's name case-insensitively, first as stored and
		/// then in each FormatName layout, stopping at the first match. Only after that is the
		/// unformatted study name compared with each alternate name.
		/// </summary>
		private bool MatchName(string name, string nameToMatch, IEnumerable<string> alternateNames) 
		{
			int result = string.Compare(name, nameToMatch, true, System.Globalization.CultureInfo.CurrentCulture);

			if (result != 0) { result = string.Compare(Utilities.FormatName(name), nameToMatch, true, System.Globalization.CultureInfo.CurrentCulture); }

			if (result != 0) { result = string.Compare(Utilities.FormatName(name, Utilities.FormatNameOption.FirstLast), nameToMatch, true, System.Globalization.CultureInfo.CurrentCulture); }

			if (result != 0) { result = string.Compare(Utilities.FormatName(name, Utilities.FormatNameOption.LastFirst), nameToMatch, true, System.Globalization.CultureInfo.CurrentCulture); }

			if (result != 0) { result = string.Compare(Utilities.FormatName(name, Utilities.FormatNameOption.FirstMiddleLast), nameToMatch, true, System.Globalization.CultureInfo.CurrentCulture); }

			if (result != 0) { result = string.Compare(Utilities.FormatName(name, Utilities.FormatNameOption.FirstMiddleInitialLast), nameToMatch, true, System.Globalization.CultureInfo.CurrentCulture); }

			if (result != 0) { result = string.Compare(Utilities.FormatName(name, Utilities.FormatNameOption.Complete), nameToMatch, true, System.Globalization.CultureInfo.CurrentCulture); }

			if (result != 0) { result = string.Compare(Utilities.FormatName(name, Utilities.FormatNameOption.CompleteFirstToLast), nameToMatch, true, System.Globalization.CultureInfo.CurrentCulture); }
			
			if (result != 0 && alternateNames != null)
			{
				foreach (string alternateName in alternateNames) 
                {
					result = string.Compare(name, alternateName, true);
					if (result == 0) { break; }
				}
			}

			return result == 0;
		}

        #endregion  
    }
}

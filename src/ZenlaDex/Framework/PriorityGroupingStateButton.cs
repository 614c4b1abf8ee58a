using System;
using System.Drawing;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Client.Core.Data;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Toggle button controlling priority grouping and coloring of a worklist.
	/// </summary>
	public class PriorityGroupingStateButton : CheckBox
	{
		#region Data members

		private readonly static ILog log = LogManager.GetLogger(typeof(PriorityGroupingStateButton).FullName);

		private Bitmap inactiveImage;
		private Bitmap activeImage;
		private readonly CustomToolTip toolTip = new CustomToolTip(ToolTipType.Balloon);
		private ContextMenu contextMenu;
		
		/// <summary>
		/// Grouping and coloring menu clicks and the button click change this object in place, so
		/// the handlers of StateChanged get this same instance every time.
		/// </summary>
		private PriorityGroupingState currentState = new PriorityGroupingState();
		public bool ShowEditRules = false;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor of the PriorityGroupingStateButton instance
		/// </summary>
		/// <param name="listUid">The list unique identifier this button is used for</param>
		public PriorityGroupingStateButton(string listUid)
		{
			// Cluster and worklist are set before Initialize, so LoadUserPreference looks up the
			// preference for this list on the current cluster.
			CurrentState.ClusterId = Cluster.CurrentId;
			CurrentState.WorklistUid = listUid;
		}
		#endregion

		#region Public Delegates and Events

		/// <summary>
		/// Delegate for <see cref="RequestPriorityGroupingRuleSelector" />.
		/// </summary>
		public delegate void PriorityGroupingRuleSelectorHandler();

		/// <summary>
		/// Event signaling a request of a priority grouping rule selector window.
		/// </summary>
		public event PriorityGroupingRuleSelectorHandler RequestPriorityGroupingRuleSelector;

		/// <summary>
		/// Delegate for <see cref="PriorityGroupingStateButton.StateChanged" />.
		/// </summary>
		public delegate void StateChangedHandler(PriorityGroupingState newState);

		/// <summary>
		/// Event signaling that the PriorityGroupingState has changed.
		/// </summary>
		public event StateChangedHandler StateChanged;

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Cleans up resources used by the current <see cref="PriorityGroupingStateButton" />.
		/// </summary>
		/// <param name="disposing">
		/// <code>True</code>
		/// to release both managed and unmanaged resources,
		/// <code>false</code>
		/// to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// Dispose assumes Initialize has run, since the bitmaps are only created in
			// SetupControl.
			if (disposing)
			{
				// Dispose contained resources
				inactiveImage.Dispose();
				activeImage.Dispose();
				toolTip.Dispose();
				if (contextMenu != null)
				{
					contextMenu.Dispose();
					contextMenu = null;
				}

				// Clear event handlers
				StateChanged = null;
				RequestPriorityGroupingRuleSelector = null;
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Initialization of the PriorityGroupingState button
		/// </summary>
		public void Initialize()
		{
		    log.Info("Initialize(): ");

			// Images must exist before SetButtonState assigns them, and the preference must be
			// loaded before the state is shown and sent out.
			SetupControl();
			SetupEventHandlers();

			LoadUserPreference();

			SetButtonState();
			if (StateChanged != null)
			{
				StateChanged(CurrentState);
			}
		}

		/// <summary>
		/// Property to control the button state programmatic
		/// </summary>
		public bool ButtonPressed
		{
			get { return CurrentState.Active; }
			set
			{
				// Setting Active to true with both grouping and coloring off turns grouping on
				// inside UpdateState, so the state does not fall back to inactive.
				CurrentState.Active = value;
				UpdateState();
			}
		}

		/// <summary>
		/// Gets or sets the current state of this PriorityGroupingStateButton instance.
		/// </summary>
		/// <seealso cref="ZenlaDex.Client.Core.Data.PriorityGroupingState"/>
		public PriorityGroupingState CurrentState
		{
			get { return currentState; }
			// Replacing the state refreshes the look but raises no StateChanged and saves no
			// preference.
			set
			{
				currentState = value;
				SetButtonState();
			}
		}
		#endregion
	
		#region Private Methods

		/// <summary>
		/// Loads contextual grouping state preference (if there is one)
		/// </summary>
		private void LoadUserPreference()
		{
			GroupingStatePreference.GetGroupingPreferencesForCurrentCluster(currentState);
		}

		/// <summary>
		/// Updates contextual grouping state preference (if there is one)
		/// </summary>
		private void UpdateUserPreference()
		{
			GroupingStatePreference.UpdateGroupingUserPreferences(CurrentState);
		}


		private MenuItem GroupingActiveMenuItem
		{
			get
			{
				EventHandler eventHandler = new EventHandler(OnPriorityActiveChangeClicked);
				// A new item is built on every right click, so its check mark always reflects the
				// current state.
				var menuItem = new MenuItem(
				    LR.GetString("LR_GROUPING_ACTIVE"), eventHandler) { Checked = CurrentState.GroupingActive };
				return menuItem;
			}
		}	

		private MenuItem GroupingColorMenuItem
		{
			get
			{
				var menuItem = new MenuItem(
				    LR.GetString("LR_COLORING_ACTIVE"), OnPriorityColorChangeClicked) { Checked = CurrentState.ColoringActive };
				return menuItem;
			}
		}
		private MenuItem PriorityGroupingRuleSelectorDialogItem
		{
			get
			{
				return new MenuItem(LR.GetString("LR_PRIORITY_GROUPING_RULES") + "...", OnPrirotiyGroupingRuleSelectorClicked);
			}
		}
		
		private void OnPriorityActiveChangeClicked(object sender, EventArgs args)
		{
            log.Info("OnPriorityActiveChangeClicked(): ");

			MenuItem menuItem = (MenuItem) sender;
			// The item's check mark is flipped and copied into the state in a single assignment.
			CurrentState.GroupingActive =
			    menuItem.Checked = !menuItem.Checked;
			// Turning an option on also activates the button, while turning it off leaves Active
			// alone; SetButtonState then turns Active off if both options are off.
			if (!CurrentState.Active && menuItem.Checked)
			{
				CurrentState.Active = true;
			}
			SetButtonState();

			UpdateUserPreference();

			if (StateChanged != null)
			{
				StateChanged(CurrentState);
			}
		}

		private void OnPriorityColorChangeClicked(object sender, EventArgs args)
		{
            log.Info("OnPriorityColorChangeClicked(): ");

			MenuItem menuItem = (MenuItem) sender;
			CurrentState.ColoringActive =
			    menuItem.Checked = !menuItem.Checked;
			if (!CurrentState.Active && menuItem.Checked)
			{
				CurrentState.Active = true;
			}
			SetButtonState();

			UpdateUserPreference();

			if (StateChanged != null)
			{
				StateChanged(CurrentState);
			}
		}

		private void OnPrirotiyGroupingRuleSelectorClicked(object sender, EventArgs args)
		{
            if (RequestPriorityGroupingRuleSelector != null)
			{
				RequestPriorityGroupingRuleSelector();
			}
		}

		/// <summary>
		/// Sets button state
		/// </summary>
		private void SetButtonState()
		{
			Enabled = CurrentState.Enabled;
			// The button looks active only when Active is set and grouping or coloring is on; any
			// other case forces Active to false.
			if (CurrentState.Active)
			{
				if (CurrentState.GroupingActive || CurrentState.ColoringActive)
				{
					// Foreground and background colors are swapped to mark the pressed look.
					ForeColor = GuiColors.ButtonBackColor;
					BackColor = GuiColors.ButtonForeColor;
					Image = activeImage;
					return;
				}
			}

			CurrentState.Active = false;
			ForeColor = GuiColors.ButtonForeColor;
			BackColor = GuiColors.ButtonBackColor;
			Image = inactiveImage;
		}

		/// <summary>
		/// Sets up GUI of the control
		/// </summary>
		private void SetupControl()
		{
			inactiveImage = ImpaxGraphics.GetBitmap("BMP_priority_grouping.bmp", Color.Cyan);
			activeImage = ImpaxGraphics.GetBitmap("BMP_priority_grouping_selected.bmp", Color.Cyan);
			
			Appearance = Appearance.Button;
			
			string tip = ZenlaDex.LanguageResources.LR.GetString("LR_PRIORITY_GROUPING") + "\r\n\r\n" + 
				ZenlaDex.LanguageResources.LR.GetString("LR_RIGHT_CLICK_TO_CONFIG");
			// The native handle is read here, which creates the window handle if it does not exist
			// yet.
			toolTip.SetBalloonText(this, this.Handle, tip);
		}

		/// <summary>
		/// Sets up event handlers
		/// </summary>
		private void SetupEventHandlers()
		{
			Click += PriorityGroupingStateButton_Click;
			MouseUp += new MouseEventHandler(priorityGroupingButton_MouseUp);
		}

		/// <summary>
		/// Informs other partners and updates preferences when the state changes
		/// </summary>
		private void UpdateState()
		{
            log.Info("UpdateState(): ");

			// Activating with both options off would show as inactive, so grouping is chosen as
			// the default.
			if (CurrentState.Active && !CurrentState.ColoringActive && !CurrentState.GroupingActive)
			{
				CurrentState.GroupingActive = true;
			}
			SetButtonState();
			UpdateUserPreference();

			if (StateChanged != null)
			{
				StateChanged(CurrentState);
			}
		}
		#endregion

		#region Private UI event handlers

		private void PriorityGroupingStateButton_Click(object sender, EventArgs e)
		{
			CurrentState.Active = !CurrentState.Active;
			UpdateState();
		}

		private void priorityGroupingButton_MouseUp(object sender, MouseEventArgs e)
		{
		    log.Info("priorityGroupingButton_MouseUp(): ");
		    if (e.Button == MouseButtons.Right)
			{
				if (contextMenu != null)
				{
					contextMenu.Dispose();
				}
				contextMenu = new ContextMenu();
				contextMenu.MenuItems.Add(GroupingActiveMenuItem);
				contextMenu.MenuItems.Add(GroupingColorMenuItem);
				if (ShowEditRules)
				{
					contextMenu.MenuItems.Add("-");
					contextMenu.MenuItems.Add(PriorityGroupingRuleSelectorDialogItem);
				}
				// The menu opens in the parent's coordinates, directly below the button.
				contextMenu.Show(Parent, new Point(Left, Bottom));
			}
		}
		#endregion
	}
}

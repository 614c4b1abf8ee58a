/*
 * Provides a settings panel for the workstation image cache, backed by a shared
 * StationConfigDetailsModel: cache size, cache folder, clear-on-logout, and a capped number of
 * priors. A small wrapper class also shows a role row by its Name column. User edits go from
 * control handlers into the model and set IsModified, and the model's change events come back to
 * refresh the combo, folder label and checkbox. Each path that changes size or folder ends in
 * UpdateHelpLabel, which shows a red message when a check fails. Controls are created in code
 * without positions, and the Layout handler stacks them on each layout pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using log4net;

using ZenlaDex.User.Data;
using ZenlaDex.Framework;

using LR = ZenlaDex.LanguageResources.LR;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Just a little node to store each role.
	/// </summary>
	public class MyNode
	{
		/// <summary>
		/// Public so a caller that picks a node from a list can get back to the underlying role
		/// row.
		/// </summary>
		public RoleData.RoleRow Row;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="row"></param>
		public MyNode(RoleData.RoleRow row)
		{
			Row = row;
		}


		/// <summary>
		/// Get string representation of this node.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// List controls display items through ToString, so a node shows the row's Name column;
			// a DBNull name prints as an empty string, and a table without that column makes the
			// indexer throw.
			return ((DataRow) Row)["Name"].ToString();
		}
	}

	/// <summary>
	/// Configuration panel for the workstation image cache.
	/// </summary>
	public class WorkstationAcceleratorConfigControl : UserControl
	{
		/// <summary>
		/// Used only for the debug entry written when the cache is emptied.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.WorkstationAcceleratorConfigControl");

		// this component will manage tool-tips, for us
		private ZenlaDex.Framework.CustomToolTip toolTip;

		/// <summary>
		/// Designer container, created in InitializeComponent and disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		// event stuff
		public event EmptyCacheHandler OnEmptyCache = null;

		// GUI stuff
		private Label titleLabel;
		private Label sizeLabel;
		private ComboBox sizeCombo;
		private Label helpLabel;
		private Label cacheLocationPromptLabel;
		private Label cacheLocationLabel;
		private Button browseButton;
		private CheckBox clearCacheOnLogoutCheck;
		private Button emptyCacheButton;
		private CheckBox limitPriorsCheck;
		private NumericUpDown limitPriorsUpDown;

		/// <summary>
		/// This control writes user edits into the model and listens to its change events to
		/// refresh the view.
		/// </summary>
		private StationConfigDetailsModel model;

		public WorkstationAcceleratorConfigControl(StationConfigDetailsModel model)
		{
			this.model = model;

			InitializeComponent();

			toolTip = new ZenlaDex.Framework.CustomToolTip(ToolTipType.Normal);
			toolTip.EnableTracking = true;
			toolTip.MaximumWidth = 300;
			toolTip.Initial = 1000;
			toolTip.AutoPop = 32;

			titleLabel = new Label();
			titleLabel.Name = "titleLabel";
			titleLabel.Text = LR.GetString("LR_WORKSTATION_ACCELERATOR_CONFIGURATION");
			titleLabel.AutoSize = true;
			titleLabel.ForeColor = GuiColors.LabelForeColor;
			Controls.Add(titleLabel);

			sizeLabel = new Label();
			sizeLabel.Name = "sizeLabel";
			sizeLabel.Text = LR.GetString("LR_CACHE_SIZE") + ":";
			sizeLabel.AutoSize = true;
			sizeLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			Controls.Add(sizeLabel);

			sizeCombo = new ComboBox();
			sizeCombo.Name = "sizeCombo";
			sizeCombo.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			sizeCombo.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
			sizeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			sizeCombo.Width = 100;
			sizeCombo.SelectionChangeCommitted += new EventHandler(sizeCombo_SelectionChangeCommitted);
			// These display strings are also the values stored in model.CacheSize, and
			// model_CacheSizeChanged matches them by exact text, so a model value such as "2GB"
			// would select nothing.
			sizeCombo.Items.AddRange(new String[] { "2 GB", "3 GB", "4 GB", "5 GB", "10 GB", "20 GB", "50 GB" });

			Controls.Add(sizeCombo);

			helpLabel = new Label();
			helpLabel.Name = "helpLabel";
			helpLabel.Text = "";
			helpLabel.AutoSize = true;
			helpLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			Controls.Add(helpLabel);

			cacheLocationPromptLabel = new Label();
			cacheLocationPromptLabel.Name = "cacheLocationPromptLabel";
			cacheLocationPromptLabel.Text = LR.GetString("LR_FOLDER") + ":";
			cacheLocationPromptLabel.AutoSize = true;
			cacheLocationPromptLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			Controls.Add(cacheLocationPromptLabel);

			cacheLocationLabel = new Label();
			cacheLocationLabel.Name = "cacheLocationLabel";
			// Shows the default folder until the model reports a location;
			// model_CacheLocationChanged falls back to the same default when the location is
			// empty.
			cacheLocationLabel.Text = WorkstationAccelerator.DefaultCacheLocation;
			cacheLocationLabel.AutoSize = true;
			cacheLocationLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			Controls.Add(cacheLocationLabel);

			browseButton = new Button();
			browseButton.Name = "browseButton";
			browseButton.ForeColor = GuiColors.ButtonForeColor;
			browseButton.BackColor = GuiColors.ButtonBackColor;
			browseButton.Text = LR.GetString("LR_BROWSE_ABBREV");
			browseButton.AutoSize = true;
			browseButton.Click += new EventHandler(browseButton_Click);
			Controls.Add(browseButton);

			clearCacheOnLogoutCheck = new CheckBox();
			clearCacheOnLogoutCheck.Name = "clearCacheOnLogoutCheck";
			clearCacheOnLogoutCheck.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			clearCacheOnLogoutCheck.AutoSize = true;
			clearCacheOnLogoutCheck.Text = LR.GetString("LR_CLEAR_CACHE_ON_LOGOUT");
			clearCacheOnLogoutCheck.CheckedChanged += new EventHandler(clearCacheOnLogoutCheck_CheckedChanged);
			Controls.Add(clearCacheOnLogoutCheck);

			emptyCacheButton = new Button();
			emptyCacheButton.Name = "emptyCacheButton";
			emptyCacheButton.ForeColor = GuiColors.ButtonForeColor;
			emptyCacheButton.BackColor = GuiColors.ButtonBackColor;
			emptyCacheButton.Text = LR.GetString("LR_EMPTY_CACHE_NOW");
			emptyCacheButton.AutoSize = true;
			emptyCacheButton.Click += new EventHandler(emptyCacheButton_Click);
			Controls.Add(emptyCacheButton);

			limitPriorsCheck = new CheckBox();
			limitPriorsCheck.Name = "limitPriorsCheck";
			// The initial value is set before CheckedChanged is wired, so loading from the model
			// does not mark it modified.
			limitPriorsCheck.Checked = model.LimitPriors;
			limitPriorsCheck.BackColor = GuiColors.ConfigAreaBackground;
			limitPriorsCheck.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			limitPriorsCheck.AutoSize = true;
			limitPriorsCheck.Text = LR.GetString("LR_LIMIT_PRIORS");
			limitPriorsCheck.CheckedChanged += new EventHandler(limitPriorsCheck_CheckedChanged);
			Controls.Add(limitPriorsCheck);
			// Reading Handle creates the window handle if needed, so the tip can be attached
			// before the control is shown.
			toolTip.SetBalloonText(limitPriorsCheck, limitPriorsCheck.Handle, LR.GetString("LR_LIMIT_PRIORS_TIP"));

			limitPriorsUpDown = new NumericUpDown();
			limitPriorsUpDown.Name = "limitPriorsUpDown";
			limitPriorsUpDown.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			limitPriorsUpDown.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
			limitPriorsUpDown.Minimum = 1;
			limitPriorsUpDown.Maximum = 10;
			// Set before ValueChanged is hooked so loading does not flag a change; a model value
			// outside the 1..10 range set just above makes NumericUpDown throw
			// ArgumentOutOfRangeException.
			limitPriorsUpDown.Value = (decimal) model.LimitPriorsValue;
			limitPriorsUpDown.Width = 100;
			limitPriorsUpDown.TextAlign = HorizontalAlignment.Right;
			limitPriorsUpDown.ValueChanged += new EventHandler(limitPriorsUpDown_ValueChanged);
			Controls.Add(limitPriorsUpDown);
			toolTip.SetBalloonText(limitPriorsUpDown, limitPriorsUpDown.Handle, LR.GetString("LR_LIMIT_PRIORS_VALUE_TIP"));
			// The up-down box is built from child controls that receive the mouse themselves, so
			// each gets the same tip and it shows anywhere over the box.
			foreach (Control child in limitPriorsUpDown.Controls)
			{
				toolTip.SetBalloonText(child, child.Handle, LR.GetString("LR_LIMIT_PRIORS_VALUE_TIP"));
			}

			model.CacheLocationChanged += new EventHandler(model_CacheLocationChanged);
			model.CacheSizeChanged += new EventHandler(model_CacheSizeChanged);
			model.ClearCacheOnLogoutChanged += new EventHandler(model_ClearCacheOnLogoutChanged);

			// Positions are computed on every layout pass rather than once, because the visibility
			// of the browse and empty buttons decides which rows take space.
			Layout += new LayoutEventHandler(WorkstationAcceleratorConfigControl_Layout);
		}

		/// <summary>
		/// For another station the size combo is disabled and the browse and empty buttons are
		/// hidden, so the folder and size can only be viewed; the Layout handler closes the gaps
		/// the hidden buttons leave.
		/// </summary>
		public void ConfiguringThisStation(bool thisStation)
		{
			if (browseButton != null)
			{
				browseButton.Visible = thisStation;
			}
			
			sizeCombo.Enabled = thisStation;
			emptyCacheButton.Visible = thisStation;
		}

		private void clearCacheOnLogoutCheck_CheckedChanged(Object sender, EventArgs e)
		{
			model.ClearCacheOnLogout = clearCacheOnLogoutCheck.Checked;
			// Each user-edit handler sets IsModified on the model after writing its value.
			model.IsModified = true;
		}

		private void sizeCombo_SelectionChangeCommitted(Object sender, EventArgs e)
		{
			// SelectionChangeCommitted fires only on a user choice, not when
			// model_CacheSizeChanged sets SelectedIndex, so model updates do not come back here
			// and flag a modification.
			model.CacheSize = sizeCombo.SelectedItem as string;
			model.IsModified = true;
			UpdateHelpLabel();
		}

		private void browseButton_Click(Object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();

			// An empty label leaves the dialog at its own default start folder.
			if (cacheLocationLabel.Text.Length > 0)
			{
				folderBrowserDialog.SelectedPath = cacheLocationLabel.Text;
			}

			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				cacheLocationLabel.Text = folderBrowserDialog.SelectedPath;
				// The label is updated before the check because UpdateHelpLabel reads the folder
				// from the label, not from the model.
				UpdateHelpLabel();
				model.CacheLocation = cacheLocationLabel.Text;
				model.IsModified = true;
			}

			folderBrowserDialog.Dispose();
		}

		private void model_CacheSizeChanged(Object sender, EventArgs e)
		{
			// find the value in the combo
			if (!String.IsNullOrEmpty(model.CacheSize))
			{
				// Linear search by exact string; if no item matches, the previous selection stays
				// and the help label is still refreshed against it.
				for (int i = 0; i < sizeCombo.Items.Count; i++)
				{
					if ((string) sizeCombo.Items[i] == model.CacheSize)
					{
						sizeCombo.SelectedIndex = i;
						break;
					}
				}
			}

			UpdateHelpLabel();
		}

		private void model_CacheLocationChanged(Object sender, EventArgs e)
		{
			// A null or empty location means the default folder is in use, so that default is
			// shown and validated.
			if (String.IsNullOrEmpty(model.CacheLocation))
			{
				cacheLocationLabel.Text = WorkstationAccelerator.DefaultCacheLocation;
			}
			else
			{
				cacheLocationLabel.Text = model.CacheLocation;
			}
			
			UpdateHelpLabel();
		}

		private void model_ClearCacheOnLogoutChanged(Object sender, EventArgs e)
		{
			// The handler is detached while the box is set from the model so the value is not
			// written back and IsModified is not set; it is reattached right after.
			clearCacheOnLogoutCheck.CheckedChanged -= new EventHandler(clearCacheOnLogoutCheck_CheckedChanged);
			clearCacheOnLogoutCheck.Checked = model.ClearCacheOnLogout;
			clearCacheOnLogoutCheck.CheckedChanged += new EventHandler(clearCacheOnLogoutCheck_CheckedChanged);
		}
 
		private void limitPriorsUpDown_ValueChanged(Object sender, EventArgs e)
		{
			// The box only allows whole values from 1 to 10, so the conversion yields the count
			// directly.
			model.LimitPriorsValue = Convert.ToInt32(limitPriorsUpDown.Value);
			model.IsModified = true;
		}

		private void limitPriorsCheck_CheckedChanged(Object sender, EventArgs e)
		{
			model.LimitPriors = limitPriorsCheck.Checked;
			model.IsModified = true;

			// The count box only matters while limiting is on; the Layout handler applies the same
			// rule on each pass.
			limitPriorsUpDown.Visible = limitPriorsCheck.Checked;
		}

		/// <summary>
		/// Checks in order that the folder can be created and then that its drive has room for the
		/// selected size. The first failing check sets a red message and returns, and only when
		/// both pass is the text cleared and the regular color restored.
		/// </summary>
		private void UpdateHelpLabel()
		{
			// check the path provided
			bool cacheLocationOk = WorkstationAccelerator.CheckCacheLocation(cacheLocationLabel.Text);
			if (!cacheLocationOk)
			{
				helpLabel.ForeColor = Color.Red;
				helpLabel.Text = LR.GetString("LR_CANT_CREATE_CACHE_LOCATION") + ".";
				return;
			}

			// check the diskspace (and that the requested size is actually a number - come on it could exist several formats)
			Double availableSize = 0.0;
			// The selected display string, for example "5 GB", is passed as is, and CheckFreeSpace
			// alone decides whether it fits.
			bool enoughSpaceOnDrive = WorkstationAccelerator.CheckFreeSpace(cacheLocationLabel.Text, (string) sizeCombo.SelectedItem, ref availableSize);
			if (!enoughSpaceOnDrive)
			{
				helpLabel.ForeColor = Color.Red;
				helpLabel.Text = LR.GetString("LR_NOT_ENOUGH_CACHE_SPACE") + ".";
				return;
			}

			helpLabel.Text = "";
			helpLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
		}

		private void WorkstationAcceleratorConfigControl_Layout(object sender, LayoutEventArgs e)
		{
			// Suspending batches the moves so layout is not recalculated after each Location
			// change.
			SuspendLayout();

			titleLabel.Location = new System.Drawing.Point(5, 5);

			// position the controls
			sizeLabel.Location = new System.Drawing.Point(5, titleLabel.Bottom + 10);
			sizeCombo.Location = new System.Drawing.Point(5, sizeLabel.Bottom + 5);
			// The help text sits to the right of the size combo on the same row.
			helpLabel.Location = new System.Drawing.Point(sizeCombo.Right + 5, sizeCombo.Top);

			cacheLocationPromptLabel.Location = new System.Drawing.Point(5, sizeCombo.Bottom + 10);
			cacheLocationLabel.Location = new System.Drawing.Point(5, cacheLocationPromptLabel.Bottom + 5);
			browseButton.Location = new System.Drawing.Point(5, cacheLocationLabel.Bottom + 5);

			// When the browse button is hidden, the checkbox moves up under the folder label
			// instead of leaving an empty row.
			if (browseButton.Visible)
			{
				clearCacheOnLogoutCheck.Location = new System.Drawing.Point(5, browseButton.Bottom + 10);
			}
			else
			{
				clearCacheOnLogoutCheck.Location = new System.Drawing.Point(5, cacheLocationLabel.Bottom + 10);
			}

			// The right column starts at the wider checkbox plus 15, e.g. widths 180 and 150 give
			// x = 195, so the empty button and the count box line up whichever label is longer.
			int width = clearCacheOnLogoutCheck.Width;
			if (limitPriorsCheck.Width > width)
			{
				width = limitPriorsCheck.Width;
			}

			emptyCacheButton.Location = new System.Drawing.Point(width + 15, clearCacheOnLogoutCheck.Top);

			// Same rule as for the browse button: a hidden empty button lets the priors row move
			// up.
			if (emptyCacheButton.Visible)
			{
				limitPriorsCheck.Location = new System.Drawing.Point(5, emptyCacheButton.Bottom + 10);
			}
			else
			{
				limitPriorsCheck.Location = new System.Drawing.Point(5, clearCacheOnLogoutCheck.Bottom + 10);
			}

			limitPriorsUpDown.Location = new System.Drawing.Point(width + 15, limitPriorsCheck.Top);
			limitPriorsUpDown.Visible = limitPriorsCheck.Checked;

			// Height follows the content, with 60 px below the count box; its Bottom is used even
			// while the box is hidden.
			Height = limitPriorsUpDown.Bottom + 60;

			ResumeLayout();
		}

		private void emptyCacheButton_Click(Object sender, EventArgs e)
		{
			// The wait cursor covers the subscribers, which run synchronously inside this handler,
			// and is reset after they return.
			Cursor.Current = Cursors.WaitCursor;

			// add entry in the app log
			log.Debug("emptyCacheButton_Click(): emptying cache: " + cacheLocationLabel.Text);
			// now call all the prior viewport to reset, and create a new cache for this session
			if (OnEmptyCache != null)
				OnEmptyCache(this);

			Cursor.Current = Cursors.Default;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}

				if (toolTip != null)
				{
					toolTip.Dispose();
				}

				// Clearing the event drops this control's references to its subscribers.
				OnEmptyCache = null;
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}

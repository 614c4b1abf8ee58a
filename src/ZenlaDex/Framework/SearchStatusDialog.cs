/*
 * Dialog that lists each query command in a grid with its search location and a localized status,
 * and offers retry and close buttons. The constructors chain to the parameterless one, so the
 * controls exist and are styled before the Commands setter fills the grid from the commands. A
 * Layout handler places the grid and the button row, and each button click records a
 * SearchStatusDialogResult and closes the form. Callers read StatusDialogResult after the dialog
 * closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaDex;
using ZenlaDex.Enterprise;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using C1.Win.C1FlexGrid;
using log4net;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Shows the status of a search for each search location.
	/// </summary>
	public class SearchStatusDialog : System.Windows.Forms.Form
	{
		public System.Collections.ArrayList Commands
		{
			get
			{
				return commands;
			}
			set
			{
				// Each assignment adds one row per command below any rows already in the grid.
				commands = value;
				PopulateSearchLocationGrid();
			}
		}
		public bool ShowRetryAll
		{
			get
			{
				return retryAllSourcesButton.Visible;
			}
			set
			{
				// The Layout handler reads this visibility to decide whether a slot is reserved
				// for this button, so the button row depends on it.
				retryAllSourcesButton.Visible = value;
				Refresh();
			}
		}

		public bool ShowRetryFailed
		{
			get
			{
				return retryFailedSourcesButton.Visible;
			}
			set
			{
				retryFailedSourcesButton.Visible = value;
				Refresh();
			}
		}

		/// <summary>
		/// Stays Close unless a retry button was clicked; closing by other means leaves the stored
		/// value unchanged.
		/// </summary>
		public SearchStatusDialogResult StatusDialogResult
		{
			get
			{
				return dialogResult;
			}
		}

		#region Constructors

		/// <summary>
		/// The chained constructor runs InitializeComponent and Initialize first, so the grid and
		/// buttons exist before these setters touch them.
		/// </summary>
		public SearchStatusDialog(System.Collections.ArrayList queryCommands, bool showRetryAll, bool showRetryFailed) : this()
		{
			Commands = queryCommands;
			ShowRetryAll = showRetryAll;
			ShowRetryFailed = showRetryFailed;
		}

		public SearchStatusDialog(System.Collections.ArrayList queryCommands, bool showRetryAll) : this()
		{
			Commands = queryCommands;
			ShowRetryAll = showRetryAll;
		}

		public SearchStatusDialog(bool showRetryAll) : this()
		{
			ShowRetryAll = showRetryAll;
		}

		public SearchStatusDialog(System.Collections.ArrayList queryCommands) : this()
		{
			Commands = queryCommands;
		}

		#endregion Constructors

		#region Data Members

		private System.Collections.ArrayList commands = new System.Collections.ArrayList();
		private SearchStatusDialogResult dialogResult = SearchStatusDialogResult.Close;
		private System.Windows.Forms.Button retryFailedSourcesButton;
		private System.Windows.Forms.Button retryAllSourcesButton;
		private System.Windows.Forms.Button closeButton;
		/// <summary>
		/// Read once, when the dialog is constructed; selects which screen's font size the grid and
		/// buttons use.
		/// </summary>
		private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		private C1.Win.C1FlexGrid.C1FlexGrid searchStatusGrid;
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Framework.SearchStatusDialog");

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion Data Members

		public SearchStatusDialog()
		{
			InitializeComponent();
			Initialize();
		}

		#region Initialization

		private void Initialize()
		{
			Text = LR.GetString("LR_SEARCH_STATUS");
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
			this.BackColor = GuiColors.PopupDialogBackColor;
			StartPosition = FormStartPosition.CenterScreen;
			#region searchStatusGrid
			// Column 0 is a 20-pixel unlabeled column, and columns 1 and 2 hold location and
			// status; row 0 is the fixed header row, and commands add rows below it.
			searchStatusGrid.Cols.Count = 3;
			searchStatusGrid.Rows.Count = 1;
			searchStatusGrid.Rows.Fixed = 1;
			searchStatusGrid.Cols.Fixed = 0;
			searchStatusGrid.Font = GuiFonts.NormalRegular(screenIndex);
			searchStatusGrid[0,0] = "";
			searchStatusGrid[0,1] = LR.GetString("LR_LOCATION");
			searchStatusGrid[0,2] = LR.GetString("LR_STATUS");
			searchStatusGrid.Cols[0].Width = 20;
			searchStatusGrid.ScrollBars = ScrollBars.Both;
			CellStyle style = searchStatusGrid.Styles.Fixed;
			style.BackColor = GuiColors.FormBackColor;
			style.ForeColor = GuiColors.LabelForeColor;

            style = searchStatusGrid.Styles.EmptyArea;
            style.BackColor = GuiColors.XPanderBackColor;

            style = searchStatusGrid.Styles.Normal;
			style.BackColor = GuiColors.GridBackColor;
			style.ForeColor = GuiColors.GridForeColor;

			style = searchStatusGrid.Styles.Highlight;
			style.BackColor = GuiColors.GridSelectedBackColor;
			style.ForeColor = GuiColors.GridSelectedForeColor;
			#endregion searchStatusGrid

			#region Buttons
			retryFailedSourcesButton.Font = GuiFonts.NormalRegular(screenIndex);
			retryFailedSourcesButton.BackColor = GuiColors.ButtonBackColor;
			retryFailedSourcesButton.ForeColor = GuiColors.ButtonForeColor;
			retryFailedSourcesButton.Text = LR.GetString("LR_RETRY_ALL_FAILED");
			
			// The other two buttons copy the retry-failed button's font and colors, so it must be
			// set up first.
			retryAllSourcesButton.Font = retryFailedSourcesButton.Font;
			retryAllSourcesButton.BackColor = retryFailedSourcesButton.BackColor;
			retryAllSourcesButton.ForeColor = retryFailedSourcesButton.ForeColor;
			retryAllSourcesButton.Text = LR.GetString("LR_RETRY_ALL");

			closeButton.Font = retryFailedSourcesButton.Font;
			closeButton.BackColor = retryFailedSourcesButton.BackColor;
			closeButton.ForeColor = retryFailedSourcesButton.ForeColor;
			closeButton.Text = LR.GetString("LR_CLOSE");

			GuiUtilities.SizeButton(this,retryFailedSourcesButton);
			GuiUtilities.SizeButton(this,retryAllSourcesButton);
			GuiUtilities.SizeButton(this,closeButton);
			#endregion Buttons
		}
		#endregion Initialization

		#region Dispose
		/// <summary>
		/// Dispose resources.
		/// </summary>
		/// <param name="disposing">Is this disposing.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Detaches the handlers attached in InitializeComponent.
				retryFailedSourcesButton.Click			-= new EventHandler(setDialogStatus);
				retryAllSourcesButton.Click				-= new EventHandler(setDialogStatus);
				closeButton.Click						-= new EventHandler(setDialogStatus);
				Layout									-= new LayoutEventHandler(WorkListSearchStatusDialog_Layout);
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion Dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.retryFailedSourcesButton = new System.Windows.Forms.Button();
			this.retryAllSourcesButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.searchStatusGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			((System.ComponentModel.ISupportInitialize)(this.searchStatusGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// retryFailedSourcesButton
			// 
			this.retryFailedSourcesButton.Location = new System.Drawing.Point(80, 224);
			this.retryFailedSourcesButton.Name = "retryFailedSourcesButton";
			this.retryFailedSourcesButton.TabIndex = 0;
			this.retryFailedSourcesButton.Text = "retryFailedSourcesButton";
			this.retryFailedSourcesButton.Click += new System.EventHandler(this.setDialogStatus);
			// 
			// retryAllSourcesButton
			// 
			this.retryAllSourcesButton.Location = new System.Drawing.Point(80, 224);
			this.retryAllSourcesButton.Name = "retryAllSourcesButton";
			this.retryAllSourcesButton.TabIndex = 1;
			this.retryAllSourcesButton.Text = "retryAllSourcesButton";
			this.retryAllSourcesButton.Click += new System.EventHandler(this.setDialogStatus);
			this.retryAllSourcesButton.Visible = false;
			// 
			// closeButton
			// 
			this.closeButton.Location = new System.Drawing.Point(176, 224);
			this.closeButton.Name = "closeButton";
			this.closeButton.TabIndex = 2;
			this.closeButton.Text = "closeButton";
			this.closeButton.Click += new System.EventHandler(this.setDialogStatus);
			// 
			// searchStatusGrid
			// 
			this.searchStatusGrid.AllowEditing = false;
			this.searchStatusGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.searchStatusGrid.AllowDrop = false;
			this.searchStatusGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.searchStatusGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.Free;
			this.searchStatusGrid.AutoResize = true;
			this.searchStatusGrid.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.searchStatusGrid.BackColor = System.Drawing.Color.MintCream;
			this.searchStatusGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
			this.searchStatusGrid.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
			this.searchStatusGrid.ExtendLastCol = true;
			this.searchStatusGrid.ForeColor = System.Drawing.SystemColors.WindowText;
			this.searchStatusGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.searchStatusGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
			this.searchStatusGrid.Location = new System.Drawing.Point(5, 5);
			this.searchStatusGrid.Name = "searchStatusGrid";
			this.searchStatusGrid.Rows.Count = 1;
			this.searchStatusGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.searchStatusGrid.Size = new System.Drawing.Size(184, 168);
			this.searchStatusGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection(@"Normal{Font:Tahoma, 15pt;BackColor:MintCream;}	Fixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}	Highlight{BackColor:Highlight;ForeColor:HighlightText;}	Search{BackColor:Highlight;ForeColor:HighlightText;}	Frozen{BackColor:Beige;}	EmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}	GrandTotal{BackColor:Black;ForeColor:White;}	Subtotal0{BackColor:ControlDarkDark;ForeColor:White;}	Subtotal1{BackColor:ControlDarkDark;ForeColor:White;}	Subtotal2{BackColor:ControlDarkDark;ForeColor:White;}	Subtotal3{BackColor:ControlDarkDark;ForeColor:White;}	Subtotal4{BackColor:ControlDarkDark;ForeColor:White;}	Subtotal5{BackColor:ControlDarkDark;ForeColor:White;}	Disabled{BackColor:Control;}	");
			this.searchStatusGrid.TabIndex = 0;
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.WorkListSearchStatusDialog_Layout);
			// 
			// SearchStatusDialog
			// 
			this.AcceptButton = this.retryFailedSourcesButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(400, 300);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.retryFailedSourcesButton);
			this.Controls.Add(this.retryAllSourcesButton);
			this.Controls.Add(this.searchStatusGrid);
			this.Name = "SearchStatusDialog";
			this.Text = "SearchStatusDialog";
			((System.ComponentModel.ISupportInitialize)(this.searchStatusGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code


		private void PopulateSearchLocationGrid()
		{
			if (commands != null && commands.Count > 0)
			{
				Row row;
				string aeTitle;

				// Entries are cast to QueryCommand, so an entry of any other type throws
				// InvalidCastException; a null entry still gets a row, left blank.
				foreach(ZenlaDex.Enterprise.QueryCommand cmd in commands)
				{
					row = searchStatusGrid.Rows.Add();
					// Keeps the command on its row so code holding the row can get back to its
					// command.
					row.UserData = cmd;
					if (cmd != null)
					{
                        if (cmd.Type == CommandType.SYSTEM)
                        {
                            aeTitle = LR.GetString("LR_SYSTEM");
                        }
                        else
                        {
						    aeTitle = cmd.Location.AeTitle;
						    // When the location carries no AE title, the title is looked up from
						    // its AeRef instead.
						    if(aeTitle == null || aeTitle.Length == 0)
						    {
							    aeTitle = AvailableSearchLocations.Current.getAETitle(cmd.Location.AeRef);
						    }
                        }
						row[1] = aeTitle;
						row[2] = GetLRStringForCommandStatus(cmd.Status);
					}
					else
					{
						row[1] = "";
						row[2] = "";
					}
				}
			}
            else
            {
                log.Debug("PopulateSearchLocationGrid(): the commands was either null or there was no querycommands in the list");
            }
		}

		/// <summary>
		/// Any status not listed here, including values added to CommandStatus later, is shown with
		/// the unknown label.
		/// </summary>
		private string GetLRStringForCommandStatus(CommandStatus status)
		{
			switch (status)
			{
				case CommandStatus.COMPLETED:
					return LR.GetString("LR_STUDY_COMPLETED_ABBREV");
				case CommandStatus.FAILED:
					return LR.GetString("LR_FAILED");
				case CommandStatus.PENDING:
					return LR.GetString("LR_PENDING");
				case CommandStatus.STARTED:
					return LR.GetString("LR_STARTED");
				case CommandStatus.STOPPED:
					return LR.GetString("LR_STOPPED");
				default:
					return LR.GetString("LR_UNKNOWN");
			}
		}

		private void WorkListSearchStatusDialog_Layout(object sender, LayoutEventArgs e)
		{
			// Margins of 10 around and between the buttons. With two 75-pixel buttons and
			// retry-all hidden this gives 10+75+10+75+10 = 180; with it visible, another 75+10
			// gives 265. The extra slot uses the retry-failed button's width.
			int minimumWidth = 10 + closeButton.Width + 10 + retryFailedSourcesButton.Width + 10 + 
				(retryAllSourcesButton.Visible ? retryFailedSourcesButton.Width + 10 : 0);

			if (minimumWidth > Width)
			{
				Width = minimumWidth;
				// Integer arithmetic truncates before conversion: a width of 265 gives 795/4 =
				// 198.
				Height = Convert.ToInt32(Width*3/4);
			}

			searchStatusGrid.Location = new Point(10,10);
			searchStatusGrid.Width = ClientSize.Width - 20;
			
			// Buttons are right-aligned from the close button leftward, each 10 pixels from its
			// neighbor, on the bottom edge.
			closeButton.Location = new Point(ClientSize.Width - 10 - closeButton.Width, 
				ClientSize.Height - 10 - closeButton.Height);
			
			if (!retryAllSourcesButton.Visible)
			{
				retryFailedSourcesButton.Location = new Point(closeButton.Left - 10 - retryFailedSourcesButton.Width,
					closeButton.Top);
			}
			else
			{
				retryAllSourcesButton.Location = new Point(closeButton.Left - 10 - retryAllSourcesButton.Width,
					closeButton.Top);
				retryFailedSourcesButton.Location = new Point(retryAllSourcesButton.Left - 10 - retryFailedSourcesButton.Width,
					closeButton.Top);
			}

			// The grid starts at y = 10, so this leaves a 10-pixel gap above the button row.
			searchStatusGrid.Height = closeButton.Top - 20;
		}

		private void setDialogStatus(object sender, System.EventArgs e)
		{
			if (sender is Button)
			{
				// The result is chosen by TabIndex from InitializeComponent: 0 is retry-failed, 1
				// is retry-all, and the close button (2) falls to the default. Changing tab order
				// changes the result.
				switch (((Button)sender).TabIndex)
				{
					case 0:
						dialogResult = SearchStatusDialogResult.RetryFailed;
						break;
					case 1:
						dialogResult = SearchStatusDialogResult.RetryAll;
						break;
					default:
						dialogResult = SearchStatusDialogResult.Close;
						break;
				}
			}
			// Closes for any sender, even one that is not a Button, in which case the result is
			// left unchanged.
			Close();
		}
	}
}

/*
 * Shows a small strip with an in-progress icon and count, a failed icon and count, and a drop-down
 * button. A timer started in Initialize, and the menu's Refresh item, raise getCurrentCountsEvent
 * to request fresh counts. The results come back through UpdateForHappyCounts and
 * UpdateForSadCounts, which store them and trigger a repaint. OnPaint picks coloured or grey icons
 * from the stored counts, positions the labels, icons and button left to right and resizes the
 * control to fit. The menu can also open a single Job Manager window, whose size and position are
 * saved in ShutDown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using log4net;

namespace ZenlaDex.ImpaxClientJobMonitor
{
	/// <summary>
	/// View class for the ImpaxClient Job Monitor.
	/// </summary>
	public class JobMonitorView : ZenlaDex.Framework.BaseComponentView
	{
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ImpaxClientJobMonitor.JobMonitorView");

		/// <summary>
		/// Shown for negative counts; Initialize replaces the designer's copy of this text with
		/// "0".
		/// </summary>
		private const string DEFAULT_COUNT_TEXT = " - ";

		/// <summary>
		/// Delegate type to notify that display should be updated
		/// based on current count values.
		/// </summary>
		public delegate void GetCurrentCounts();
		/// <summary>
		/// Event hook for detecting when display should be updated
		/// based on current count values.
		/// </summary>
		public event GetCurrentCounts getCurrentCountsEvent;

		/// <summary>
		/// Delegate type for updating the happy job counts
		/// </summary>
		public delegate void UpdateCountDelegate(int happyCount);


		private Label happyCountLabel;
		private Label sadCountLabel;
		private Button dropButton;
		private System.Windows.Forms.Timer updateTimer;
		/// <summary>
		/// Null while no Job Manager window is open; set when the menu opens one and cleared by its
		/// Closed handler.
		/// </summary>
		private JobManager jobManagerForm = null;
		/// <summary>
		/// Designer-created component container.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Built on the first click only, so the authorization check inside it runs once.
		/// </summary>
		private ContextMenu popupMenu = null;
		private Image happyImage       = null;
		private Image happyUnknownImage = null;
		private Image sadImage         = null;
		private Image sadUnknownImage  = null;
		private Image drawerImage      = null;

		/// <summary>
		/// These are the last counts received; OnPaint shows coloured icons for values above zero
		/// and grey icons for zero or negative values.
		/// </summary>
		private int sadCount = 0;
		private int happyCount = 0;

		/// <summary>
		/// Job Manager size and location captured in ShutDown; a zero size means nothing has been
		/// saved yet and the window is centred instead.
		/// </summary>
		private System.Drawing.Size formSize = new Size();
		private System.Drawing.Point formPos = new Point();

		public JobMonitorView()
		{
			// OnPaint draws the background, border and icons itself, so user painting is enabled
			// with double buffering.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			InitializeComponent();

			this.BackColor = Color.Transparent;
            this.Visible = false;
		}

		public override bool Initialize()
		{
			happyImage = ImpaxGraphics.GetBitmap("BMP_job_monitor_in_progress.bmp", Color.Cyan);
			happyUnknownImage = ImpaxGraphics.GetBitmap("BMP_job_monitor_in_progress_grey.bmp", Color.Cyan);
			sadImage = ImpaxGraphics.GetBitmap("BMP_job_monitor_failed.bmp", Color.Cyan);
			sadUnknownImage = ImpaxGraphics.GetBitmap("BMP_job_monitor_failed_grey.bmp", Color.Cyan);
			drawerImage = ImpaxGraphics.GetBitmap("BMP_announcementdrawer-open.bmp", Color.Cyan);

			dropButton.BackColor = GuiColors.ButtonBackColor;
			dropButton.ForeColor = GuiColors.ButtonForeColor;
			dropButton.TabStop = false;
			dropButton.Text = "";
			dropButton.Image = drawerImage;
			GuiUtilities.SizeButton(this, dropButton);

			// The strip is as tall as the drop button after SizeButton has sized it.
			this.Height = dropButton.Height;

			happyCountLabel.ForeColor = GuiColors.LabelForeColor;
			happyCountLabel.Font = GuiFonts.NormalRegular(this);
			happyCountLabel.Text = "0";
			
			sadCountLabel.ForeColor = GuiColors.LabelForeColor;
			sadCountLabel.Font = GuiFonts.NormalRegular(this);
			sadCountLabel.Text = "0";

			// Enabling the timer here means ticks, and so count requests, begin only after
			// Initialize; being a Windows Forms timer, it ticks on the UI thread.
			updateTimer.Interval = 15 * 10000;	// 2.5 minutes
			updateTimer.Enabled = true;

			return true;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if (jobManagerForm != null)
				{
					jobManagerForm.Dispose();
				}
				if (happyImage != null)
				{
					happyImage.Dispose();
				}
				if (happyUnknownImage != null)
				{
					happyUnknownImage.Dispose();
				}
				if (sadImage != null)
				{
					sadImage.Dispose();
				}
				if (sadUnknownImage != null)
				{
					sadUnknownImage.Dispose();
				}
				if (drawerImage != null)
				{
					drawerImage.Dispose();
				}
			}
			// Clearing the event drops the controller's handler, so later ticks or menu clicks
			// raise nothing.
			getCurrentCountsEvent = null;
			base.Dispose( disposing );
		}

		/// <summary>
		/// Updates display with current count of jobs in progress.
		/// </summary>
		/// <param name="happyCount">Count of jobs in progress</param>
		public void UpdateForHappyCounts(int happyCount)
		{
			// Updates queued with BeginInvoke can run after disposal; this check turns them into a
			// no-op.
			if (this.IsDisposed || this.Disposing)
			{
				return;
			}
			happyCountLabel.Text = CountLabelText(happyCount);
			this.happyCount = happyCount;
			this.Invalidate();
		}

		/// <summary>
		/// Updates display with current number of failed jobs.
		/// </summary>
		/// <param name="sadCount">Count number of failed jobs.</param>
		public void UpdateForSadCounts(int sadCount)
		{
			if (this.IsDisposed || this.Disposing)
			{
				return;
			}
			sadCountLabel.Text = CountLabelText(sadCount);
			this.sadCount = sadCount;
			this.Invalidate();
		}

		/// <summary>
		/// -1 gives " - ", while 0 gives "0" and 42 gives "42", formatted with the current culture.
		/// </summary>
		private string CountLabelText(int countValue)
		{
			string text = DEFAULT_COUNT_TEXT;
			if (countValue >= 0)
			{
				// Use the site-specific NumberFormatInfo...
				text = Convert.ToString(countValue, NumberFormatInfo.CurrentInfo);
			}
			return text;
		}

		/// <summary>
		/// EventHandler for Drop button.  Pulls down menu with options.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void dropButton_Click(object sender, EventArgs e)
		{
			if (popupMenu == null)
			{
				popupMenu = new ContextMenu();

				// Add Refresh menu item.
				MenuItem menuItem = new MenuItem(LR.GetString("LR_REFRESH"), new EventHandler(dropButtonMenuItemClick));
				popupMenu.MenuItems.Add(menuItem);

				// Add Job Manager menu item.
				if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.JOB_MANAGER.ENABLE"))
				{
					menuItem = new MenuItem(LR.GetString("LR_JOB_MANAGER"), new EventHandler(dropButtonMenuItemClick));
					popupMenu.MenuItems.Add(menuItem);
				}
			}
			// The menu opens just below the drop button's left edge.
			popupMenu.Show(this, new Point(dropButton.Left, dropButton.Bottom));
		}

		/// <summary>
		/// Occurs when a menu item is selected.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">Event args</param>
		private void dropButtonMenuItemClick(object sender, EventArgs e)
		{
			MenuItem clickedItem = sender as MenuItem;
			if (clickedItem == null)
			{
				log.Error("dropButtonMenuItemClick(): bad menu item");
				return;
			}
			// Items are told apart by caption, so any item other than Refresh opens the Job
			// Manager.
			if (clickedItem.Text == LR.GetString("LR_REFRESH"))
			{
				// Simulate a timer tick.
				if (getCurrentCountsEvent != null)
				{
					getCurrentCountsEvent();
				}
			}
			else
			{
				// Display the Job Manager window.
				if (jobManagerForm == null)
				{
					// Only one Job Manager window exists at a time; choosing the item while one is
					// open does nothing.
					jobManagerForm = new JobManager();
					jobManagerForm.Closed += new EventHandler(jobManagerForm_Closed);

					// Restores the geometry saved by the last ShutDown, placing the window
					// manually instead of centring it.
					if (formSize.Height != 0 && formSize.Width != 0)
					{
						jobManagerForm.Height = formSize.Height;
						jobManagerForm.Width = formSize.Width;
                        jobManagerForm.StartPosition = FormStartPosition.Manual;
						jobManagerForm.Location = new System.Drawing.Point(formPos.X, formPos.Y);
					}
					else
					{
						jobManagerForm.StartPosition = FormStartPosition.CenterScreen;
					}
	 
					// Making the parent form the owner keeps the window above it and minimizes it
					// along with it.
					jobManagerForm.Owner = ParentForm;
					jobManagerForm.Show();
				}
			}
		}


		/// <summary>
		/// Occurs when updateTimer's elapsed time is reached.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void updateTimer_Tick(object sender, System.EventArgs e)
		{
			if (getCurrentCountsEvent != null)
			{
				getCurrentCountsEvent();
			}
		}

		public override void ShutDown()
		{
			if (updateTimer != null)
			{
				updateTimer.Stop();
				updateTimer.Dispose();
			}
			if (jobManagerForm != null)
			{
				// Geometry is captured before Close, because Close fires jobManagerForm_Closed,
				// which disposes the form and clears the field.
				formSize.Height = jobManagerForm.Height;
				formSize.Width = jobManagerForm.Width;
				formPos.X = jobManagerForm.Left;
				formPos.Y = jobManagerForm.Top;
				
				jobManagerForm.Close();
			}
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Image happy = null;
			Image sad = null;

 			// Zero and negative counts both get the grey icons.
 			if (happyCount <= 0)
			{
				happy = happyUnknownImage;
			}
			else
			{
				happy = happyImage;
			}
			
			if (sadCount <= 0)
			{
				sad = sadUnknownImage;
			}
			else
			{
				sad = sadImage;
			}

			//set label locations
			if (happy != null)
			{
				// The in-progress icon is drawn at x=2, so its count label starts right after it;
				// the failed icon starts one pixel past that label, and the failed label one pixel
				// past the icon.
				happyCountLabel.Location = new 
					System.Drawing.Point(happy.Width + 2, (ClientSize.Height - happyCountLabel.Height)/2);
			}
			if (sad != null)
			{
				sadCountLabel.Location = new 
					System.Drawing.Point(happyCountLabel.Right + 1 + sad.Width + 1, happyCountLabel.Top);
			}

			//fill background
			Rectangle countRectangle = new Rectangle(1, 1, sadCountLabel.Right + 3, ClientSize.Height - 2);
			// The filled and bordered area covers icons and labels with a one-pixel inset at the
			// top and bottom and ends 3 pixels past the failed count.
			SolidBrush sb = new SolidBrush(GuiColors.XPanderBackColor);
			try
			{
				e.Graphics.FillRectangle(sb, countRectangle);
			}
			finally
			{
				if (sb != null)
				{
                    sb.Dispose();
				}
			}

			//draw border
			ControlPaint.DrawBorder3D(e.Graphics, countRectangle, System.Windows.Forms.Border3DStyle.SunkenInner);
			
			//paint images
			if (happy != null)
			{
				e.Graphics.DrawImage(happy, 
					new System.Drawing.Point(2, (ClientSize.Height - happy.Height)/2));
			}
			// After drawing, the drop button is moved 6 pixels past the failed count and the
			// control is resized to end 5 pixels after it, so the width follows the length of the
			// count text.
			if (sad != null)
			{
				e.Graphics.DrawImage(sad, 
					new System.Drawing.Point(happyCountLabel.Right + 1, (ClientSize.Height - sad.Height)/2));
			}

			//adjust dropbutton
			dropButton.Location = 
				new System.Drawing.Point(sadCountLabel.Right + 6, (ClientSize.Height - dropButton.Height)/2);

			//adjust view size
			this.Size = new Size(dropButton.Right + 5, dropButton.Height + 6);
		}

		/// <summary>
		/// Also runs when ShutDown closes the window; clearing the field lets the next menu click
		/// open a new one.
		/// </summary>
		private void jobManagerForm_Closed(object sender, EventArgs e)
		{
			jobManagerForm.ShutDown();
			jobManagerForm.Dispose();
			jobManagerForm = null;
		}

		#region XP Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.sadCountLabel = new Label();
			this.happyCountLabel = new Label();
			this.dropButton = new Button();
			this.updateTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// sadCountLabel
			// 
			this.sadCountLabel.AutoSize = true;
			this.sadCountLabel.Location = new System.Drawing.Point(160, 8);
			this.sadCountLabel.Name = "sadCountLabel";
			this.sadCountLabel.TabIndex = 3;
			this.sadCountLabel.Text = " - ";
			this.sadCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// happyCountLabel
			//
			this.happyCountLabel.AutoSize = true;
			this.happyCountLabel.Location = new System.Drawing.Point(48, 8);
			this.happyCountLabel.Name = "happyCountLabel";
			this.happyCountLabel.TabIndex = 2;
			this.happyCountLabel.Text = " - ";
			this.happyCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dropButton
			// 
			this.dropButton.Location = new System.Drawing.Point(232, 16);
			this.dropButton.Name = "dropButton";
			this.dropButton.TabIndex = 4;
			this.dropButton.Click += new System.EventHandler(this.dropButton_Click);
			// 
			// updateTimer
			// 
			this.updateTimer.Interval = 15 * 10000;
			this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
			// 
			// JobMonitorView
			// 
			this.Controls.Add(this.dropButton);
			this.Controls.Add(this.sadCountLabel);
			this.Controls.Add(this.happyCountLabel);
			this.Name = "JobMonitorView";
			this.Size = new System.Drawing.Size(20, 20);
			this.ResumeLayout(false);

		}
		#endregion
	}
}

/*
 * A WinForms user control that draws a collapsible pane with a striped caption bar, a drawer
 * image, a caption and sub-caption, and a strip of toolbar controls laid out from the right, and
 * that turns clicks into events for its host. A left click in the caption flips controlExpanded,
 * and ChangeHeight then either shrinks the pane to the caption height, if no subscriber cancels,
 * or raises the expand event. XPander_Layout places the toolbar controls and records where they
 * start, and OnPaint clips the caption text to that edge. Hovering the caption starts two timers
 * that gradually brighten the caption stripes. For worklist panes, the cycle checkbox, its menus
 * and the priority grouping button share currentPriorityGroupingState, which is loaded from and
 * saved to user preferences through GroupingStatePreference. ListRef and ListUid must be set
 * before those buttons are added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using log4net;
using ZenlaDex;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Expander
{
	public class XPander : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Logger for diagnostic messages from this control; the second logger records user
		/// workflow actions such as closing a list.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Expander.XPander");
        private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");

        /// <summary>
        /// Signatures of the requests and notifications this pane raises; most pass the sending
        /// pane, so one subscriber can serve several panes.
        /// </summary>
        public delegate void XPanderWantsToCloseHandler(XPander x);
        public delegate void XPanderWantsToMinimizeHandler(XPander x);
		public delegate void XPanderWantsToCycleHandler(XPander x);
		public delegate void XPanderWantsToDecycleHandler(XPander x);
		public delegate void XPanderWantsToChangeCycleStateHandler(XPander x, bool cycleEnabled, bool activateFirstPatient);
		public delegate void XPanderCollapsedHandler(XPander x);
		public delegate void XPanderExpandedHandler(XPander x);
		public delegate void XPanderIncludedHandler(XPander sender, bool included);
		public delegate void PriorityGroupingStateChangedHandler(XPander x, PriorityGroupingState newState);
		public delegate void PriorityGroupingRuleSelectorHandler(long listRef);
		public delegate void RequestCycleButtonEventHandler(Utilities.CycleButtonRequestTypes request);

		/// <summary>
		/// Expands/collapses the xpander
		/// </summary>
		public void Expand()
		{
			// Only a collapsed pane changes here. The flag is set first because ChangeHeight
			// branches on it, and its expand branch only raises XPanderExpanded without touching
			// Height.
			if(!controlExpanded)
			{
				controlExpanded= true;
				ChangeHeight();
			}
		}

		/// <summary>
		/// Expands/collapses the xpander
		/// </summary>
		public void Collapse()
		{
			// Clearing the flag first selects ChangeHeight's collapse branch, which raises
			// XPanderCollapsing; if a subscriber cancels, ChangeHeight flips the flag back and the
			// pane stays expanded.
			if(controlExpanded)
			{
				controlExpanded=false;
				ChangeHeight();
			}
		}
		
		/// <summary>
		/// Horizontal space reserved at the left of the caption for the drawer image; the caption
		/// text starts at this x, and the caption box is widened by the same amount.
		/// </summary>
		protected const int minMaxTriangleWidth = 20;
        /// <summary>
        /// Created only by AddCycleButton, and only when the user holds the cycle permission, so it
        /// can stay null; members that touch it either check for null or run only after it exists.
        /// </summary>
        private System.Windows.Forms.CheckBox autoCycleButton;
        protected System.Windows.Forms.Button closeButton;
        private ZenlaDex.Framework.PriorityGroupingStateButton priorityGroupingStateButton;
        private System.Windows.Forms.Button minimizeButton;
        /// <summary>
        /// When false, OnPaint draws only the striped caption bar, with no caption text, box or
        /// drawer image.
        /// </summary>
        private bool listContainer;
		/// <summary>
		/// Pixel widths of the title and sub-caption, written by OnPaint from MeasureString; they
		/// hold the values from the last list-container paint and stay 0 until one has happened.
		/// </summary>
		private int captionWidth=0;
		private int subCaptionWidth=0;
		private bool maxResults = false;
        /// <summary>
        /// Left edge of the toolbar strip, set by XPander_Layout; OnPaint uses it as the right
        /// limit for caption text so the text does not run under the buttons.
        /// </summary>
        private int clientWidth;

        private Bitmap drawerOpen;
        private Bitmap drawerClosed;
        private Bitmap cycleImage;
        private Bitmap cycleImageSelected;
        private Bitmap closeImage;
        private Bitmap minimizeImage;
	
		/// <summary>
		/// Brush for the horizontal caption stripes; it is replaced, and the old one disposed, on
		/// every fade tick, and it is reset to the configured line colour when the fade stops.
		/// </summary>
		private SolidBrush titleBrush;
		/// <summary>
		/// Target and current values of the fading stripe colour; each channel starts at 0x7F (127)
		/// and climbs toward 0xCB (203).
		/// </summary>
		private int stopRed;
		private int stopGreen;
		private int stopBlue;
		private int currentRed;
		private int currentGreen;
		private int currentBlue;
		/// <summary>
		/// Both timers are created lazily on the first hover: the first waits before a fade starts,
		/// and the second drives the fade steps.
		/// </summary>
		private System.Windows.Forms.Timer fadeDelayTimer;
		private System.Windows.Forms.Timer fadingTitleTimer;

		private System.ComponentModel.Container components;
		private CustomToolTip toolTip;
		private CustomToolTip worklistToolTip;

        // Color pane
        private Color threeDLineLight = GuiColors.ThreeDLineLight;
		private Color threeDLineDark = GuiColors.ThreeDLineDark;
		/// <summary>
		/// Gap between the caption and the docked children; DockPadding.Top is kept at
		/// captionHeight plus this value.
		/// </summary>
		private int topPadding = 2;
        private bool gradient = false;
        /// <summary>
        /// Full height to use when expanded; ChangeHeight stores the current Height here just
        /// before collapsing to the caption height.
        /// </summary>
        private int controlHeight;
		private int captionHeight = 30;
	    private bool captionHighlighted = false;
		private string captionText = "";
		private string subCaption = "";
        private PriorityGroupingCountStates priorityGroupingStates = new PriorityGroupingCountStates();
		private Color captionTextColor = GuiColors.CaptionTextColor;
		private Color captionTextHighlightColor = GuiColors.CaptionTextHighlightColor;
		private Color captionBackColor = GuiColors.CaptionBackColor;
		private Color textCaptionBackColor = GuiColors.XPanderCaptionLines;
		private Color xPanderCaptionLinesGradientColor = GuiColors.XPanderCaptionLinesGradient;
		private Color xPanderCaptionLinesColor = GuiColors.XPanderCaptionLines;
		private Color textCaptionThreeDPenTop = GuiColors.ActiveButtonTopLeftBorderColor;
		private Color textCaptionThreeDPenLeft = GuiColors.ActiveButtonTopLeftBorderColor;
		private Color textCaptionThreeDPenBottom = GuiColors.ActiveButtonBottomRightBorderColor;
		private Color textCaptionThreeDPenRight = GuiColors.ActiveButtonBottomRightBorderColor;
		private Color lightGradientColor = GuiColors.LightGradientColor;
		private Color darkGradientColor = GuiColors.DarkGradientColor;
		private Font captionFont = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);
		private Font subCaptionFont = new Font("Microsoft Sans Serif", 8, FontStyle.Regular);
		/// <summary>
		/// Expansion state read by ChangeHeight and by OnPaint's choice of drawer image; Expand,
		/// Collapse and caption clicks change it, and a cancelled collapse reverts it.
		/// </summary>
		private bool controlExpanded = true;
		/// <summary>
		/// When false, OnPaint draws nothing over the background; setting Redraw back to true
		/// repaints.
		/// </summary>
		private bool redraw = true;

        private bool included = true;
        private bool activeSort = false;
        /// <summary>
        /// Toolbar controls in creation order; XPander_Layout puts the first one at the far right
        /// and each later one to the left of the previous one.
        /// </summary>
        private ArrayList toolBarControls = new ArrayList();

        /// <summary>
        /// Set by AddCycleButton: true for the auto-cycle variant with the rule menu, false for the
        /// plain cycle variant.
        /// </summary>
        public bool IsAutoCycleable = false;

        /// <summary>
        /// Which worklist items auto-cycling covers. It is loaded from the stored state, changed by
        /// user edits in the rule selector and written back when settings are saved.
        /// </summary>
        private GetWorklistFlags autoCycleFlag;
        /// <summary>
        /// Passed with XPanderWantsToChangeCycleState; forced to true whenever the plain cycle
        /// button turns on, otherwise it keeps the last value given to CycleButtonState.
        /// </summary>
        private bool shouldActivateFirstPatient = true;
        private ContextMenuStrip menuStrip = new ContextMenuStrip();
        /// <summary>
        /// Rule checklist shown inside menuStrip by the auto-cycle variant.
        /// </summary>
        private PriorityGroupingRulesSelector priorityGroupingRuleSelector = new PriorityGroupingRulesSelector();
        /// <summary>
        /// Grouping and auto-cycle state for this list. AddCycleButton fills it, the menus read it,
        /// and it is replaced by the grouping button's state object when settings are saved.
        /// </summary>
        private PriorityGroupingState currentPriorityGroupingState = new PriorityGroupingState();
        private List<WorklistPriorityGroupingRule> priorityGroupingRules = new List<WorklistPriorityGroupingRule>();
        /// <summary>
        /// Re-entrancy guard for masterCycleButton_CheckStateChanged.
        /// </summary>
        private bool handlingCycle = false;
        
        public event XPanderWantsToCloseHandler XPanderWantsToClose;
        public event XPanderWantsToMinimizeHandler XPanderWantsToMinimize;
        public event XPanderWantsToCycleHandler XPanderWantsToCycle;
        public event XPanderWantsToChangeCycleStateHandler XPanderWantsToChangeCycleState;
		public event XPanderWantsToDecycleHandler XPanderWantsToDecycle;
        public event PriorityGroupingStateChangedHandler PriorityGroupingStateChanged;
        public event PriorityGroupingRuleSelectorHandler RequestPriorityGroupingRuleSelector;
		public event RequestCycleButtonEventHandler RequestCycleButtonEvent;
        public event XPanderCollapsedHandler XPanderCollapsed;
		public event XPanderExpandedHandler XPanderExpanded;
		/// <summary>
		/// Raised before a collapse with a CancelEventArgs; setting Cancel keeps the pane expanded
		/// and suppresses XPanderCollapsed.
		/// </summary>
		public event System.ComponentModel.CancelEventHandler XPanderCollapsing;
		public event XPanderIncludedHandler XPanderIncluded;

        /// <summary>
        /// Called on every rule refresh to fetch the current rules; RefreshRules uses the result to
        /// swap in fresh rule objects.
        /// </summary>
        private readonly Func<List<WorklistPriorityGroupingRule>> groupingRulesFactory;
        /// <summary>
        /// Checked in AddCycleButton to decide whether any cycle button is created.
        /// </summary>
        private ILoginSessionStore loginSessionStore;

        #region Event publishers

        /// <summary>
        /// Takes a rule factory for refreshing grouping rules and a session store for the cycle
        /// permission check, then sets up user painting, loads the bitmaps and sets the start and
        /// end colours of the stripe fade.
        /// </summary>
        public XPander(Func<List<WorklistPriorityGroupingRule>> priorityGroupingRulesFactory, ILoginSessionStore sessionStore)
        {
            groupingRulesFactory = priorityGroupingRulesFactory;
            loginSessionStore = sessionStore;
			InitializeComponent();
		
			toolTip = new CustomToolTip( ToolTipType.Balloon );
			worklistToolTip = new CustomToolTip( ToolTipType.Balloon );
            
            // All drawing happens in OnPaintBackground and OnPaint with double buffering, which
            // avoids flicker while the fade timer invalidates the pane every 15 ms.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, false);
			this.UpdateStyles();

			BackColor = GuiColors.FormBackColor;
            // The open and closed drawer bitmaps show the expansion state in the caption; this
            // control owns all six bitmaps and disposes them in Dispose.
            drawerOpen = ImpaxGraphics.GetBitmap("BMP_listdrawer-open.bmp",Color.Cyan);
            drawerClosed = ImpaxGraphics.GetBitmap("BMP_listdrawer-closed.bmp", Color.Cyan);

            cycleImage = ImpaxGraphics.GetBitmap("BMP_cycle.bmp", Color.Cyan);
            cycleImageSelected = ImpaxGraphics.GetBitmap("BMP_cycle_selected.bmp", Color.Cyan);

            closeImage = ImpaxGraphics.GetBitmap("BMP_close.bmp", Color.Cyan);
            minimizeImage = ImpaxGraphics.GetBitmap("BMP_minimize.bmp", Color.Cyan);

			// gradient is still false at this point, so the plain stripe colour is used;
			// SetTitleBrush rebuilds this brush when either stripe colour changes.
			if( gradient)
			{
				titleBrush = new SolidBrush( xPanderCaptionLinesGradientColor );
			}
			else
			{
				titleBrush = new SolidBrush( xPanderCaptionLinesColor );
			}			
			
			//Set up the colors for pane on mouse over animation
			currentRed = 0x7F;
			currentGreen = 0x7F;
			currentBlue = 0x7F;
			// StopFadeTitleTimer restores these start values, and each fade tick raises a channel
			// by 5 until it passes its stop value.
			stopRed = 0xCB;
			stopGreen = 0xCB;
			stopBlue = 0xCB;

            //Default them to a more useful pop delay
            toolTip.AutoPop = 32;
            worklistToolTip.AutoPop = 32;
        }

		/// <summary>
		/// Releases the bitmaps, timers and tooltips and drops every event subscriber, so this pane
		/// no longer references host handlers after disposal.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                drawerOpen.Dispose();
                drawerClosed.Dispose();
                cycleImage.Dispose();
                cycleImageSelected.Dispose();
                closeImage.Dispose();
                minimizeImage.Dispose();
                // The timers exist only if the caption was ever hovered, hence the null checks.
                if (fadeDelayTimer != null)
                {
                    fadeDelayTimer.Dispose();
                    fadeDelayTimer = null;
                }
                if (fadingTitleTimer != null)
                {
                    fadingTitleTimer.Dispose();
                    fadingTitleTimer = null;
                }
                
                if (components != null) 
				{
					components.Dispose();
				}
				// Dispose the CustomTooltip component:
				if ( toolTip != null ) 
				{
					toolTip.Dispose();
					toolTip = null;
				}
				if ( worklistToolTip != null ) 
				{
					worklistToolTip.Dispose();
					worklistToolTip = null;
				}

                XPanderCollapsed = null;
                XPanderExpanded = null;
                XPanderIncluded = null;
                XPanderCollapsing = null;
                
                XPanderWantsToClose = null;
                XPanderWantsToMinimize = null;
                XPanderWantsToCycle = null;
                XPanderWantsToChangeCycleState = null;
                XPanderWantsToDecycle = null;
                PriorityGroupingStateChanged = null;
                RequestPriorityGroupingRuleSelector = null;
                RequestCycleButtonEvent = null;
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
		{
			this.SuspendLayout();
			// 
			// XPander
			// 
			this.Name = "XPander";
			this.Size = new System.Drawing.Size(88, 56);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.XPander_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		#region XPander Redraw/Events
		/// <summary>
		/// Detaches the pane from its parent, removes its child controls from Controls, and drops
		/// the close, cycle, grouping, include, collapsed and expanded subscribers.
		/// </summary>
		public void Clear()
		{
			Parent = null;
			
			XPanderCollapsed = null;
			XPanderExpanded = null;
			XPanderIncluded = null;

			XPanderWantsToClose = null;
			XPanderWantsToCycle = null;
			XPanderWantsToDecycle = null;
			XPanderWantsToChangeCycleState = null;
            PriorityGroupingStateChanged = null;
            RequestPriorityGroupingRuleSelector = null;
            RequestCycleButtonEvent = null;
			Controls.Clear();
		}

        /// <summary>
        /// Painted in two bands: the caption strip in the caption colour, and the body in
        /// BackColor. The body starts directly below the caption.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Fill the caption background
            Rectangle r = new Rectangle(0, 0, ClientSize.Width, captionHeight);
            using (SolidBrush b = new SolidBrush(captionBackColor))
            {
                pevent.Graphics.FillRectangle(b, r);
            }

            // Fill everything else with the form's BackColor
            r = new Rectangle(0, captionHeight, ClientSize.Width, ClientSize.Height);
            using (SolidBrush b = new SolidBrush(BackColor))
            {
                pevent.Graphics.FillRectangle(b, r);
            }
        }

		/// <summary>
		/// Draws over the background: the caption fill, a 3D border, the stripe lines and, for list
		/// containers, a boxed caption with the priority count, the drawer image and the
		/// sub-caption.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// With Redraw off, only the two colour bands from OnPaintBackground appear.
			if(!redraw)
				return;
			
			// Draw the background first
			Rectangle r = new Rectangle(0, 0, ClientSize.Width, captionHeight - 2);

            // The fill stops 2 pixels above captionHeight so the dark bottom border drawn at
            // captionHeight - 2 sits right under it; at the default height of 30 the fill covers
            // rows 0 to 27.
            if (gradient)
            {
                using (LinearGradientBrush b = new LinearGradientBrush(r, lightGradientColor, darkGradientColor, 
                                                                       LinearGradientMode.Horizontal))
                {
                    e.Graphics.FillRectangle(b, r);
                }
            }
            else
            {
                using (SolidBrush b = new SolidBrush(captionBackColor))
                {
                    e.Graphics.FillRectangle(b, r);
                }
            }
			
			// Draw the border around the caption area
			using (Pen borderPen = new Pen(GuiColors.ThreeDLineLight, 1))
			{
				// Light lines on the top and left and dark lines on the bottom and right give the
				// caption a raised look; the right edge sits at ClientSize.Width - 2.
				e.Graphics.DrawLine( borderPen, new Point( 0,0 ),
					new Point( ClientSize.Width - 2,0 ) );
			}

			using (Pen borderPen = new Pen(GuiColors.ThreeDLineLight, 1))
			{
				e.Graphics.DrawLine( borderPen, new Point( 0,1 ),
					new Point( 0, captionHeight - 2 ) );
			}

			using (Pen borderPen = new Pen(GuiColors.ThreeDLineDark, 1))
			{
				e.Graphics.DrawLine( borderPen, new Point( 1,captionHeight - 2 ),
					new Point( ClientSize.Width - 2, captionHeight  - 2 ) );
			}

			using (Pen borderPen = new Pen(GuiColors.ThreeDLineDark, 1))
			{
				e.Graphics.DrawLine( borderPen, new Point(ClientSize.Width - 2,1 ),
					new Point(  ClientSize.Width - 2, captionHeight - 2 ) );
			}

			// Sets the color of the line drawn
            using (Pen transparentPen = new Pen(titleBrush, 1))
            {
                // Draw the caption lines on the title bar
                for (int i = 1; i <= captionHeight - 1; i += 2)
                {
                    // At the default height of 30, the loop draws 15 stripes on the odd rows 1 to
                    // 29, across the full width except the last 3 pixels.
                    e.Graphics.DrawLine(transparentPen, new Point(0, i),
                                        new Point(ClientSize.Width - 3, i));
                }
            }
            // Caption text, box and drawer image are drawn only for list containers.
            if (listContainer)
            {
                StringBuilder captionAndPriorityGroupTotal = new StringBuilder(captionText);
                // A positive TotalCount appends a bracketed count with a singular or plural
                // localized label; for example, 3 gives the caption, then " (3 ", the plural label
                // and ")". Zero shows the caption alone.
                if(priorityGroupingStates.TotalCount > 0)
                {
                    captionAndPriorityGroupTotal.Append(" (");
                    captionAndPriorityGroupTotal.Append(priorityGroupingStates.TotalCount);
                    if (priorityGroupingStates.TotalCount == 1)
                    {
                        captionAndPriorityGroupTotal.Append(" " + LR.GetString("LR_PRIORITY_ITEM") + ")");
                    }
                    else
                    {
                        captionAndPriorityGroupTotal.Append(" " + LR.GetString("LR_PRIORITY_ITEMS") + ")");
                    }
                }

                // The measured widths are kept for CaptionWidth and SubCaptionWidth and set the
                // width of the caption box.
                Size size = e.Graphics.MeasureString(captionAndPriorityGroupTotal.ToString(), captionFont).ToSize();
                Size subCaptionSize = e.Graphics.MeasureString(subCaption, subCaptionFont).ToSize();
                captionWidth = size.Width;
                subCaptionWidth = subCaptionSize.Width;

                // add another pixel because string gets cut off at the end on l, f, and q
                r = new Rectangle(4, 4, size.Width + subCaptionSize.Width + minMaxTriangleWidth + 5, captionHeight - 10);

                // The box sits at (4,4); its width is title width + sub-caption width + 20 + 5 and
                // its height is captionHeight - 10. For example, widths 80 and 40 give a 145 by 20
                // box at the default height.
                using (SolidBrush b = new SolidBrush(textCaptionBackColor))
                {
                    e.Graphics.FillRectangle(b, r);
                }
                // Draw the border around the for the button
                using (Pen borderPen = new Pen(textCaptionThreeDPenTop, 1))
                {
                    // The border coordinates add the box offset of 4: the right edge is at x =
                    // r.Width + 4 and the bottom at y = r.Height + 5, both outside the filled
                    // area, and they assume r.X and r.Y stay 4.
                    e.Graphics.DrawLine(borderPen, new Point(r.X, r.Y),
                        new Point(r.Width + 4, r.Y));
                }
                using (Pen borderPen = new Pen(textCaptionThreeDPenLeft, 1))
                {
                    e.Graphics.DrawLine(borderPen, new Point(r.X, r.Y + 1),
                        new Point(r.X, r.Height + 3));
                }
                using (Pen borderPen = new Pen(textCaptionThreeDPenBottom, 1))
                {

                    e.Graphics.DrawLine(borderPen, new Point(r.X + 1, r.Height + 5),
                        new Point(r.Width + 4, r.Height + 5));
                }
                using (Pen borderPen = new Pen(textCaptionThreeDPenRight, 1))
                {

                    e.Graphics.DrawLine(borderPen, new Point(r.Width + 4, r.Y + 1),
                        new Point(r.Width + 4, r.Height + 3));
                }

                SolidBrush dTextBrush;
                // The text is highlighted while OnMouseMove finds the cursor in the caption band.
                if (captionHighlighted)
                {
                    dTextBrush = new SolidBrush(captionTextHighlightColor);
                }
                else
                {
                    dTextBrush = new SolidBrush(captionTextColor);
                }

                Bitmap img;
                // The image depends only on controlExpanded: an open drawer when expanded, a
                // closed drawer when collapsed.
                if (listContainer)
                {
                    if (controlExpanded)
                        img = drawerOpen;
                    else
                        img = drawerClosed;
                }
                else
                {
                    if (controlExpanded)
                        img = drawerOpen;
                    else
                        img = drawerClosed;
                }
                // Drawn at x = 2 and centred vertically; for example, a 16-pixel image in a
                // 30-pixel caption lands at y = 7.
                e.Graphics.DrawImage(img, 2, (captionHeight - img.Height) / 2, img.Width, img.Height);
                // The using block disposes whichever text brush was chosen above.
                using (dTextBrush)
                {
                    // The title starts after the reserved 20 pixels and is clipped at clientWidth,
                    // the toolbar's left edge; it sits 1 pixel higher than the sub-caption.
                    Rectangle textRect = new Rectangle(
                        minMaxTriangleWidth,			// The x coordinate
                        (captionHeight - size.Height) / 2 - 1,		// The y coordinate
                        clientWidth - minMaxTriangleWidth,	// The width of the rectangle
                        size.Height);   // The height of the rectangle

                    // Title Text
                    e.Graphics.DrawString(captionAndPriorityGroupTotal.ToString(), captionFont, dTextBrush, textRect);

                    // Sub Caption
                    textRect = new Rectangle(
                        minMaxTriangleWidth + size.Width,			// The x coordinate
                        (captionHeight - size.Height) / 2,		// The y coordinate
                        clientWidth - minMaxTriangleWidth - size.Width,	// The width of the rectangle
                        size.Height);  // The height of the rectangle

                    // The sub-caption starts right after the measured title width; its two stored
                    // leading spaces provide the gap.
                    e.Graphics.DrawString(subCaption, subCaptionFont, dTextBrush, textRect);
                }
            }
        }

		public Color ThreeDLineLight
		{
			get { return threeDLineLight; }
			set { threeDLineLight = value; Invalidate(); }
		}

		public Color ThreeDLineDark
		{
			get { return threeDLineDark; }
			set { threeDLineDark = value; Invalidate(); }
		}

		/// <summary>
		/// Switches between the full caption (text, box and drawer image) and the bare striped bar.
		/// </summary>
		public bool ListContainer
		{
			get { return this.listContainer; }
			set { this.listContainer = value; Invalidate(); }
		}

		public long ListRef 
		{ 
			get; 
			set; 
		}

		public string ListUid 
		{ 
			get; 
			set; 
		}
		
		public int Ordinal
		{
			get; 
			set; 
		}
		
		/// <summary>
		/// Keeps docked children below the caption by setting DockPadding.Top to captionHeight +
		/// topPadding, for example 30 + 2 = 32.
		/// </summary>
		public int TopPadding
		{
			get { return topPadding; }
			set 
			{ 
				topPadding = value; 
				DockPadding.Top = captionHeight + topPadding; 
				Invalidate(); 
			}
		}

		/// <summary>
		/// Both widths come from the last list-container paint, so a read before any paint returns
		/// 0.
		/// </summary>
		public int CaptionWidth
		{
			get { return captionWidth; }
		}

		public int SubCaptionWidth
		{
			get { return subCaptionWidth; }
		}

		/// <summary>
		/// Changing the caption height also moves the docked children and changes the height a
		/// collapse shrinks to in ChangeHeight.
		/// </summary>
		public int CaptionHeight
		{
			get { return captionHeight; }
			set 
			{ 
				captionHeight = value; 
				DockPadding.Top = captionHeight + topPadding; 
				Invalidate(); 
			}
		}

		public string CaptionText
		{
			get { return captionText; }
			set { captionText = value; Invalidate(); }
		}

		/// <summary>
		/// Stored with two leading spaces so OnPaint can draw it straight after the title, and the
		/// getter trims them off. For example, setting " Draft " stores "  Draft" and returns
		/// "Draft"; null stores an empty string.
		/// </summary>
		public string SubCaption
		{
			get { return subCaption.Trim(); }
			set 
			{ 
				if(value != null)
					subCaption = "  " + value.Trim();
				else
					subCaption ="";
				Invalidate(); 
			}
		}

       /// <summary>
       /// Write-only: the counts feed the caption total in OnPaint and the pane's balloon tooltip
       /// through UpdateToolTip.
       /// </summary>
       public PriorityGroupingCountStates PriorityGroupingStates
       {
               set
               {
                       priorityGroupingStates = value;
                       UpdateToolTip();
                       Invalidate();
               }
       }

		public bool MaxResults
		{
			get { return maxResults; }
			set { this.maxResults = value; }
		}

		/// <summary>
		/// Both cycle properties read as false, and their setters do nothing, while no cycle button
		/// exists.
		/// </summary>
		public bool ShowAutoCycleButton
		{
			get
			{
				return autoCycleButton != null && autoCycleButton.Visible;
			}
			set
			{
				if (autoCycleButton != null)
				{
					autoCycleButton.Visible = value;
				}
			}
		}

		public bool AutoCycleButtonDepressed
		{
			get
			{
				return autoCycleButton != null && autoCycleButton.Checked;
			}
			set
			{
				if (autoCycleButton != null)
				{
					// Changing Checked raises CheckStateChanged and runs whichever handler
					// AddCycleButton wired; the colour is refreshed here as well because an
					// unchanged value raises no event.
					autoCycleButton.Checked = value;
					SetCycleButtonColor();
				}
			}
		}

		public Color CaptionTextColor
		{
			get { return captionTextColor; }
			set { captionTextColor = value; Invalidate(); }
		}

		public Color CaptionTextHighlightColor
		{
			get { return captionTextHighlightColor; }
			set { captionTextHighlightColor = value; Invalidate(); }
		}

		public Color CaptionBackColor
		{
			get { return captionBackColor; }
			set { captionBackColor = value; Invalidate(); }
		}

		public Color TextCaptionBackColor
		{
			get { return textCaptionBackColor; }
			set { textCaptionBackColor = value; Invalidate(); }
		}

		/// <summary>
		/// Both stripe-colour setters rebuild titleBrush through SetTitleBrush, which also
		/// repaints.
		/// </summary>
		public Color XPanderCaptionLinesGradientColor
		{
			get { return xPanderCaptionLinesGradientColor; }
			set 
			{ 
				xPanderCaptionLinesGradientColor = value;
				SetTitleBrush();
			}
		}

		public Color XPanderCaptionLinesColor
		{
			get { return xPanderCaptionLinesColor; }
			set 
			{ 
				xPanderCaptionLinesColor = value;
				SetTitleBrush();
			}
		}

		/// <summary>
		/// Replaces titleBrush with a brush in the configured stripe colour, using the gradient
		/// colour when Gradient is on; it only rebuilds an existing brush, so a null brush stays
		/// null.
		/// </summary>
		private void SetTitleBrush()
		{
			if(titleBrush != null)
			{
				titleBrush.Dispose();
				titleBrush = null;
				if( gradient)
				{
					titleBrush = new SolidBrush( xPanderCaptionLinesGradientColor );
				}
				else
				{
					titleBrush = new SolidBrush( xPanderCaptionLinesColor );
				}			
			}
			Invalidate(); 
		}


		public Color TextCaptionThreeDPenTop
		{
			get { return textCaptionThreeDPenTop; }
			set { textCaptionThreeDPenTop = value; Invalidate(); }
		}

		public Color TextCaptionThreeDPenLeft
		{
			get { return textCaptionThreeDPenLeft; }
			set { textCaptionThreeDPenLeft = value; Invalidate(); }
		}

		public Color TextCaptionThreeDPenBottom
		{
			get { return textCaptionThreeDPenBottom; }
			set { textCaptionThreeDPenBottom = value; Invalidate(); }
		}

		public Color TextCaptionThreeDPenRight
		{
			get { return textCaptionThreeDPenRight; }
			set { textCaptionThreeDPenRight = value; Invalidate(); }
		}

		public Color LightGradientColor
		{
			get { return lightGradientColor; }
			set { lightGradientColor = value; Invalidate(); }
		}

		public Color DarkGradientColor
		{
			get { return darkGradientColor; }
			set { darkGradientColor = value; Invalidate(); }
		}


		/// <summary>
		/// Selects a horizontal light-to-dark caption fill in OnPaint; the stripe brush picks up
		/// this flag only the next time it is rebuilt.
		/// </summary>
		public bool Gradient
		{
			get { return gradient; }
			set { gradient = value; Invalidate(); }
		}

		public Font CaptionFont
		{
			get { return captionFont; }
			set { captionFont = value; Invalidate(); }
		}

		public Font SubCaptionFont
		{
			get { return subCaptionFont; }
			set { subCaptionFont = value; Invalidate(); }
		}

		/// <summary>
		/// The new height applies at once only while the pane is expanded; while collapsed it is
		/// only stored, and the next collapse overwrites it with the Height at that moment.
		/// </summary>
		public int ExpandedHeight
		{
			get { return controlHeight; }
			set 
			{ 
				controlHeight = value; 
				if(controlExpanded)
					Height = controlHeight;
			}
		}

		public bool IsExpanded 
		{ 
			get 
			{
				return controlExpanded; 
			} 
		}

		public bool Redraw
		{
			get 
			{ 
				return redraw; 
			} 
			set 
			{
				redraw = value; 
				if(redraw)
					Invalidate();
			} 
		}

        /// <summary>
        /// XPanderIncluded is raised only when the value actually changes, so setting the same
        /// value twice notifies once.
        /// </summary>
        public bool Included 
		{ 
			get 
			{ 
				return included; 
			} 
			set 
			{
				if(included != value)
				{
					included = value; 
					if(XPanderIncluded != null)
						XPanderIncluded(this, value);
				}
			}
		}		

		/// <summary>
		/// Replacing the list changes what XPander_Layout arranges but does not add controls to
		/// Controls or remove them.
		/// </summary>
		public ArrayList ToolBarControls
		{
			get 
			{ 
				return toolBarControls; 
			} 
			set
			{
				toolBarControls = value; 
			}
		}

		public CustomToolTip ToolTip
		{
			get 
			{ 
				return toolTip; 
			} 
			set
			{
				toolTip = value; 
			}
		}

		public bool IsSignOff
		{
			get;
			set;
		}
		
		/// <summary>
		/// First step of the hover animation: a 250 ms delay, created once and started only when
		/// not already running, so moving within the caption does not restart the wait.
		/// </summary>
		private void StartFadeDelayTimer()
		{
			if(fadeDelayTimer == null){
				fadeDelayTimer = new System.Windows.Forms.Timer();

				// milliseconds of delay before the pane fades on mouse over
				fadeDelayTimer.Interval = 250;
				fadeDelayTimer.Tick += new EventHandler(fadeDelayTimer_Tick);
			}
			if(!fadeDelayTimer.Enabled)
				fadeDelayTimer.Start();
		}

		private void StopFadeDelayTimer()
		{
			if(fadeDelayTimer != null && fadeDelayTimer.Enabled)
				fadeDelayTimer.Stop();
		}

		/// <summary>
		/// The delay fires once: it stops itself and hands over to the fade timer.
		/// </summary>
		private void fadeDelayTimer_Tick(object sender, EventArgs e)
		{
			fadeDelayTimer.Stop();
			StartFadeTitleTimer();
		}

		/// <summary>
		/// Second step of the hover animation: ticks every 15 ms to brighten the stripes.
		/// </summary>
		private void StartFadeTitleTimer()
		{
			if(fadingTitleTimer == null){
				fadingTitleTimer = new System.Windows.Forms.Timer();

				// milliseconds of delay between ticks
				fadingTitleTimer.Interval = 15;
				fadingTitleTimer.Tick += new EventHandler(fadingTitleTimer_Tick);
			}
			if(!fadingTitleTimer.Enabled)
				fadingTitleTimer.Start();
		}

		/// <summary>
		/// Ends the animation: stops the fade, disposes the animated brush, resets the channels to
		/// 127 and restores the configured stripe colour. It does not stop the delay timer, so
		/// callers stop that first.
		/// </summary>
		private void StopFadeTitleTimer()
		{
			if(fadingTitleTimer != null && fadingTitleTimer.Enabled)
				fadingTitleTimer.Stop();
			if(titleBrush != null)
			{
				titleBrush.Dispose();
				titleBrush = null;
			}
			currentRed = 0x7F;
			currentGreen = 0x7F;
			currentBlue = 0x7F;
			if( gradient)
			{
				titleBrush = new SolidBrush( xPanderCaptionLinesGradientColor );
			}
			else
			{
				titleBrush = new SolidBrush( xPanderCaptionLinesColor );
			}			
			Invalidate();
		}

		/// <summary>
		/// Each tick raises every channel that is below 203 by 5 and builds a new brush from the
		/// result. Starting from 127, the channels pass 203 after 16 ticks (127 + 16 × 5 = 207),
		/// about 240 ms; after that the colour stays fixed while ticks continue until
		/// StopFadeTitleTimer.
		/// </summary>
		private void fadingTitleTimer_Tick(object sender, EventArgs e)
		{
			//slowly transition each color channel at a fixed rate
			if(currentRed < stopRed)
				currentRed += 5;
			if(currentGreen < stopGreen)
				currentGreen += 5;
			if(currentBlue < stopBlue)
				currentBlue += 5;
			
			Color tmpColor = Color.FromArgb(currentRed, currentGreen, currentBlue);
			if(titleBrush != null)
			{
				titleBrush.Dispose();
				titleBrush = null;
			}
			titleBrush = new SolidBrush(tmpColor );
			Invalidate();
		}

		/// <summary>
		/// The caption band covers y from 0 to captionHeight inclusive. Hovering it, unless over a
		/// disabled child, highlights the text, shows a hand cursor and starts the fade delay;
		/// anywhere else resets all of that, and every move repaints.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Y <= captionHeight && !CursorOverDisabledControl(e.X, e.Y) )
			{
				captionHighlighted = true;
				Cursor = Cursors.Hand;
				StartFadeDelayTimer();
			}
			else
			{
				captionHighlighted = false;
				Cursor = Cursors.Default;
				StopFadeDelayTimer();
				StopFadeTitleTimer();
			}
			Invalidate();
		}

		/// <summary>
		/// Only a left-button release inside the caption band toggles expansion; releases over a
		/// disabled child are ignored, so clicking a greyed-out toolbar control does not toggle the
		/// pane.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Left )
			{
				if(e.Y > captionHeight || CursorOverDisabledControl(e.X, e.Y))
				{
					return;
				}
			
				// ChangeHeight undoes this toggle if a subscriber cancels the collapse.
				controlExpanded = !controlExpanded;
				ChangeHeight();
			}
		}

		/// <summary>
		/// Hit test against the children's bounds with inclusive edges; only children that are both
		/// visible and disabled count.
		/// </summary>
		private bool CursorOverDisabledControl(int cursorX, int cursorY)
		{	
			foreach(Control c in Controls)
			{
				if(!c.Enabled && c.Visible && c.Left <= cursorX && c.Right >= cursorX && c.Top <= cursorY && c.Bottom >= cursorY)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Resets the highlight, cursor and animation only if the caption was highlighted;
		/// otherwise nothing is repainted.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			if( captionHighlighted )
			{
				captionHighlighted = false;
				Cursor = Cursors.Default;
				StopFadeDelayTimer();
				StopFadeTitleTimer();
                this.Invalidate();
			}
		}

		#endregion

        /// <summary>
        /// Handler for the plain cycle button: reads the new checked state, recolours the button,
        /// raises XPanderWantsToChangeCycleState with the activation flag and saves the sticky
        /// settings.
        /// </summary>
        private void masterCycleButton_CheckStateChanged(object sender, EventArgs e)
        {
            // Avoid recursion when we momentarily transition to unchecked and then restore checked state
            if (handlingCycle)
                return;

            handlingCycle = true;

            bool cycleOn = AutoCycleButtonDepressed;
            SetCycleButtonColor();

            // Turning cycling on always asks for the first patient to be activated; turning it off
            // passes on the last value set through CycleButtonState.
            if(cycleOn)
                shouldActivateFirstPatient = true;

            if(XPanderWantsToChangeCycleState != null)
                XPanderWantsToChangeCycleState(this, cycleOn, shouldActivateFirstPatient);

            SaveAutoCycleStickySettings();

            handlingCycle = false;
		}
		
		/// <summary>
		/// Sets the button from outside, for example to mirror the state of another list.
		/// shouldActivateFirstPatient is assigned before AutoCycleButtonDepressed raises
		/// CheckStateChanged. The handler therefore sees the new value unless it forces true because
		/// cycling is on.
		/// </summary>
		public void CycleButtonState(bool cycleEnabled, bool activateFirstPatient)
		{
			this.shouldActivateFirstPatient = activateFirstPatient;
			if (autoCycleButton == null)
				return;
			// If cycleEnabled equals the current state, no event fires; that is why the colour and
			// the settings are also refreshed directly below.
			AutoCycleButtonDepressed = cycleEnabled;
			SetCycleButtonColor();
			SaveAutoCycleStickySettings();
		}

		/// <summary>
		/// Forwards to the grouping button, so AddPriorityGroupingButton must have run first.
		/// </summary>
		public PriorityGroupingState PriorityGroupingButtonState
		{
			get
			{
				return priorityGroupingStateButton.CurrentState;
			}
			set
			{
				priorityGroupingStateButton.CurrentState = value;
			}
		}

		/// <summary>
		/// Handler for the auto-cycle button: recolours it, raises XPanderWantsToCycle when checked
		/// or XPanderWantsToDecycle when unchecked, and saves the sticky settings either way.
		/// </summary>
		private void cycleButton_CheckStateChanged(object sender, EventArgs e)
		{
			SetCycleButtonColor();
					
			if(AutoCycleButtonDepressed)
			{
                if(XPanderWantsToCycle != null)
					XPanderWantsToCycle(this);
			}
			else
			{
				if(XPanderWantsToDecycle != null)
					XPanderWantsToDecycle(this);
			}
            SaveAutoCycleStickySettings();
        }

        /// <summary>
        /// Set the cycle button color the same as the title bar when it is not
        /// checked.  When the cycle button is checked, show it with inverted colors.
        /// </summary>
        private void SetCycleButtonColor()
        {
            // Precondition: autoCycleButton exists. Each caller either checks for null or is a
            // handler of that button.
            if (AutoCycleButtonDepressed)
            {
                autoCycleButton.ForeColor = GuiColors.ButtonBackColor;
                autoCycleButton.BackColor = GuiColors.ButtonForeColor;
                autoCycleButton.Image = cycleImageSelected;
            }
            else
            {
                autoCycleButton.ForeColor = GuiColors.ButtonForeColor;
                autoCycleButton.BackColor = GuiColors.ButtonBackColor;
                autoCycleButton.Image = cycleImage;
            }

		}

		/// <summary>
		/// Applies controlExpanded. On collapse it raises XPanderCollapsing; unless cancelled, it
		/// remembers Height in controlHeight, shrinks to captionHeight and raises XPanderCollapsed,
		/// and if cancelled it flips the flag back. On expand it only raises XPanderExpanded and
		/// does not restore Height.
		/// </summary>
		private void ChangeHeight()
		{
			if(!controlExpanded)
			{
				CancelEventArgs cancelEventArgs = new CancelEventArgs();
				
				if(XPanderCollapsing != null)
					XPanderCollapsing(this, cancelEventArgs);
				
				if(!cancelEventArgs.Cancel)
				{
					// Saving the height first lets ExpandedHeight return the height before the
					// collapse; for example, 200 is stored before Height becomes 30.
					controlHeight = Height;
					Height = captionHeight;

					if(XPanderCollapsed != null)
						XPanderCollapsed(this);
				}
				else
					controlExpanded = !controlExpanded;
			}
			else
			{ 
				if(XPanderExpanded != null)
					XPanderExpanded(this);
			}
		}

		/// <summary>
		/// Lays out toolBarControls right to left along the caption. Each visible control is sized
		/// to its text width + 16, or 0 when it has no text, plus its image width, placed 8 pixels
		/// left of the previous control and centred vertically; hidden controls take no space.
		/// </summary>
		private void XPander_Layout(object sender, LayoutEventArgs e)
		{
			SuspendLayout();

			int position = ClientSize.Width;
			foreach (Control c in toolBarControls)
			{
				if (c.Visible)
				{
					if (c.Text.Length > 0)
					{
						using (Graphics g = CreateGraphics())
						{
							// Measuring text needs a Graphics, which is created and released for
							// each control.
							c.ClientSize = new Size(Convert.ToInt32(g.MeasureString(c.Text, c.Font).Width) + 16, c.ClientRectangle.Height);
						}
					}
					else
					{
						c.Width = 0;
					}

					//Include the image size, if any:
					if (c is Button)
					{
						Button b = c as Button;
						if (b.Image != null)
						{
							c.Width += b.Image.Width;
						}
					}
					else if (c is CheckBox)
					{
						CheckBox b = c as CheckBox;
						if (b.Image != null)
						{
							c.Width += b.Image.Width;
						}

					}
					else if (c is PictureBox)
					{
						PictureBox b = c as PictureBox;
						if (b.Image != null)
						{
							c.Width += b.Image.Width;
						}
					}

					// Adjust the XY location
					c.Location = new Point(position - c.Width - 1 - 7, (captionHeight - c.Height) / 2);
					// Example with ClientSize.Width 300 and two image-only buttons whose images
					// are 22 wide: the first goes at x 270 and position drops to 270, the second
					// goes at x 240 and clientWidth ends at 240. A 24-high control in a 30-pixel
					// caption gets y 3.
					position -= c.Width + 8;
				}
			}
			// OnPaint clips the caption text at this x.
			clientWidth = position;

			ResumeLayout();
		}

		/// <summary>
		/// Logs the close together with the caption text, then asks the host to close the pane; the
		/// pane does not remove itself.
		/// </summary>
		private void closeButton_Click(object sender, System.EventArgs e)
		{
			wlog.Info(String.Format("Close {0} worklist from List Area", captionText));
			
			if(XPanderWantsToClose != null)
				XPanderWantsToClose(this);
		}

		/// <summary>
		/// Create a button and add it to the toolbar.
		/// </summary>
		public Button CreateButton()
		{
			Button button = new Button();
			// Every toolbar factory uses this setup: top-right anchoring, a 22x24 size, no tab
			// stop, and registration in both toolBarControls (layout order) and Controls
			// (display).
			button.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			button.Size = new Size(22, 24);
			button.BackColor = GuiColors.ButtonBackColor;
			button.ForeColor = GuiColors.ButtonForeColor;
			button.TabStop = false;
			toolBarControls.Add(button);
			Controls.Add(button);
			return button;
		}

		/// <summary>
		/// Create a picturebox and add it to the toolbar.
		/// </summary>
		public PictureBox CreatePictureBox()
		{
			PictureBox pb = new PictureBox();
			pb.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			// AutoSize makes the box follow its image, so the initial 22x24 size is replaced once
			// an image is set.
			pb.SizeMode = PictureBoxSizeMode.AutoSize;
			pb.ClientSize = new Size(22, 24);
			pb.BackColor = Color.Transparent;
			toolBarControls.Add(pb);
			Controls.Add(pb);
			
			return pb;
		}

		/// <summary>
		/// Create a button and add it to the toolbar.
		/// </summary>
		public CustomButton CreateCustomButton(String buttonToolTip)
		{
			CustomButton button = new CustomButton();
			button.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			button.Size = new Size(22, 24);
			button.BackColor = GuiColors.ButtonBackColor;
			button.ForeColor = GuiColors.ButtonForeColor;
			button.TabStop = false;
			
			// Reading Handle forces the native window to exist, so the balloon tooltip can attach
			// to it before the button is shown.
			toolTip.SetBalloonText(button, button.Handle,  buttonToolTip);
			
			toolBarControls.Add(button);
			Controls.Add(button);
			
			return button;
		}

		/// <summary>
		/// Create a checkbox button and add it to the toolbar.
		/// </summary>
		public CheckBox CreateCheckboxButton(String buttonToolTip)
		{
			CheckBox button = new CheckBox();
			button.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			button.Size = new Size(22, 24);
			button.BackColor = GuiColors.ButtonBackColor;
			button.ForeColor = GuiColors.ButtonForeColor;
			// Button appearance makes the checkbox render as a toggle button, and the cycle
			// handlers rely on its Checked state.
			button.Appearance = Appearance.Button;
			button.TabStop = false;
			
			toolTip.SetBalloonText(button, button.Handle,  buttonToolTip);

			toolBarControls.Add(button);
			Controls.Add(button);
			
			return button;
		}

        /// <summary>
        /// Forwards the grouping button's request together with this pane's ListRef.
        /// </summary>
        private void groupingButtonContainer_RequestPriorityGroupingRuleSelector()
        {
            if (RequestPriorityGroupingRuleSelector != null)
            {
                RequestPriorityGroupingRuleSelector(this.ListRef);
            }
        }

        /// <summary>
        /// Relays a grouping state change from the button to PriorityGroupingStateChanged, with
        /// this pane as sender.
        /// </summary>
        public void groupingButtonContainer_PriorityGroupingStateChanged(PriorityGroupingState newState)
        {
            log.Info("groupingButtonContainer_PriorityGroupingStateChanged(): ");

            if (this.PriorityGroupingStateChanged != null)
            {
                this.PriorityGroupingStateChanged(this, newState);
            }
        }

        #region ToolbarButtons
		/// <summary>
		/// Built through CreateButton, so the close button joins the toolbar at the next free
		/// position to the left.
		/// </summary>
		public void AddCloseButton()
		{
			closeButton = CreateButton();
			closeButton.Name = "closeButton";

		    toolTip.SetBalloonText(closeButton, closeButton.Handle, LR.GetString("LR_CLOSE"));
            
            closeButton.Image = closeImage;
			closeButton.Click += new System.EventHandler(this.closeButton_Click);
			closeButton.BackColor = GuiColors.ButtonBackColor;
            closeButton.TabStop = false;
        }

        /// <summary>
        /// The active-sort hint is a balloon tooltip on the whole pane; turning it off sets empty
        /// text.
        /// </summary>
        public bool ActiveSort
        {
            get { return activeSort; }

            set
            {
                activeSort = value;

                if (activeSort)
                {
                    worklistToolTip.SetBalloonText(this, ActiveSortIndicatorString);
                }
                else
                {
                    worklistToolTip.SetBalloonText(this, "");
                }
            }
        }

        /// <summary>
        /// A localized header wrapped in asterisks, a blank line, then the localized explanation.
        /// </summary>
        private String ActiveSortIndicatorString
        {
            get
            {
                return "* " + LR.GetString("LR_ACTIVE_SORT_ENABLED") + " *\r\n\r\n" + LR.GetString("LR_ACTIVE_SORT_INFO_TIP");
            }
        }

        public PriorityGroupingState CurrentPriorityGroupingState
        {
            get { return currentPriorityGroupingState; }
        }

		/// <summary>
		/// Add a button to indicate whether the worklist is a cyclable
		/// worklist. Clicking on the button will indicate whether to cycle
		/// this worklist.
		/// </summary>
		public void AddCycleButton(bool autoCycle)
		{

            // Without the cycle permission no button is created and autoCycleButton stays null,
            // which the cycle properties tolerate.
            if(loginSessionStore.IsAuthorized("ZENLADEX.PACS_CLIENT.CYCLE_STUDIES"))
            { 
                // ListRef and ListUid must already be set, because they identify whose stored
                // preferences are loaded into currentPriorityGroupingState.
                this.currentPriorityGroupingState.ClusterId =  Cluster.CurrentId;
                this.currentPriorityGroupingState.WorklistRef = this.ListRef;
                this.currentPriorityGroupingState.WorklistUid = this.ListUid;

                GroupingStatePreference.GetGroupingPreferencesForCurrentCluster(currentPriorityGroupingState);
			    		
                if (autoCycle)
                {
                    // AC version of Cycle button -- ac records auto cycle on save
                    IsAutoCycleable = true;
                    autoCycleButton = CreateCheckboxButton(LR.GetString("LR_AUTO_CYCLE") + "\r\n\r\n" + LR.GetString("LR_RIGHT_CLICK_TO_CONFIG"));
                    autoCycleButton.Name = "cycleButton";
                    autoCycleButton.Image = cycleImage;
                    // This variant also opens the rule menu on right-click through
                    // cycleButton_MouseUp.
                    autoCycleButton.CheckStateChanged += new EventHandler(cycleButton_CheckStateChanged);
                    autoCycleButton.MouseUp += new MouseEventHandler(cycleButton_MouseUp);
                    autoCycleButton.BackColor = GuiColors.ButtonBackColor;
                
                    SetupAutoCycleMenu();
                }
                else
                {
                    // Standard version of Cycle button -- ac does not record auto cycle on save
                    IsAutoCycleable = false;
                    autoCycleButton = CreateCheckboxButton(LR.GetString("LR_CYCLE") + "\r\n\r\n" + LR.GetString("LR_RIGHT_CLICK_FOR_MORE"));
                    autoCycleButton.Name = "cycleButton";
                    autoCycleButton.Image = cycleImage;
                    // The plain variant reports changes through XPanderWantsToChangeCycleState and
                    // offers only a context menu that clears the cycle list.
                    autoCycleButton.CheckStateChanged += new EventHandler(this.masterCycleButton_CheckStateChanged);
                    autoCycleButton.BackColor = GuiColors.ButtonBackColor;
                    SetupCycleMenu();
                }
            }
		}

        /// <summary>
        /// Applies the stored AutoCycled value to the button once preferences are loaded. A change
        /// of CheckState raises CheckStateChanged, so the wired handler sends its request and
        /// saves; if the value already matches, nothing is sent.
        /// </summary>
        public void InitializeAutoCycle()
        {
            if (autoCycleButton != null)
            {
                if (currentPriorityGroupingState.AutoCycled)
                {
                    autoCycleButton.CheckState = CheckState.Checked;
                }
                else
                {
                    autoCycleButton.CheckState = CheckState.Unchecked;
                }
            }
            
        }

        #endregion

        #region ToolMenu

        /// <summary>
        /// A right-click refreshes the rules and then opens the menu below and to the left of the
        /// button's bottom-right corner; while IsSignOff is set, the menu is not shown.
        /// </summary>
        private void cycleButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && !this.IsSignOff)
            {
                RefreshPriorityGroupingRuleSelectorRules();
                menuStrip.Show(autoCycleButton, new Point(autoCycleButton.Width,autoCycleButton.Height), ToolStripDropDownDirection.BelowLeft);
            }
        }

        /// <summary>
        /// Builds the auto-cycle dropdown: a rule checklist with colours, multi-select and a
        /// non-grouped option, then a panel with a button that starts cycling. The Closed handler
        /// is removed before it is added, so repeated setup leaves one subscription.
        /// </summary>
        private void SetupAutoCycleMenu()
        {
            menuStrip.BackColor = GuiColors.WorklistGridBackColor;
            menuStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            menuStrip.Padding = new Padding(0);
            menuStrip.RenderMode = ToolStripRenderMode.System;
            menuStrip.ShowImageMargin = false;
            menuStrip.ShowCheckMargin = false;
            menuStrip.Items.Clear();
            menuStrip.Closed -= new ToolStripDropDownClosedEventHandler(menuStrip_Closed);
            menuStrip.Closed += new ToolStripDropDownClosedEventHandler(menuStrip_Closed);
            priorityGroupingRuleSelector.BackColor = menuStrip.BackColor;
            priorityGroupingRuleSelector.CheckBoxes = true;
            priorityGroupingRuleSelector.DisplayRuleColours = true;
            priorityGroupingRuleSelector.MultiSelect = true;
            priorityGroupingRuleSelector.BorderStyle = BorderStyle.None;
            priorityGroupingRuleSelector.ShowNonGroupedOption = true;
       
            RefreshPriorityGroupingRuleSelectorRules();
      
            ToolStripControlHost host = new ToolStripControlHost(priorityGroupingRuleSelector);
            menuStrip.Items.Add(host);

            Panel bottomPanel = new Panel();
            Button cycleNowButton = new Button();
            cycleNowButton.Text = LR.GetString("LR_AUTO_CYCLE");
            cycleNowButton.ForeColor = GuiColors.ButtonForeColor;
            cycleNowButton.BackColor = GuiColors.ButtonBackColor;
            cycleNowButton.Click += new EventHandler(cycleNowButton_Click);

            GuiUtilities.SizeButton(this,cycleNowButton);
            bottomPanel.Controls.Add(cycleNowButton);

            host = new ToolStripControlHost(bottomPanel);
            menuStrip.Items.Add(host);

            menuStrip.Width = priorityGroupingRuleSelector.Width + 200;

        }

		/// <summary>
		/// The plain variant uses a classic ContextMenu with one item, which asks the host through
		/// RequestCycleButtonEvent to clear the cycle list.
		/// </summary>
		private void SetupCycleMenu()
		{
            MenuItem clearStudies = new MenuItem( LR.GetString("LR_CLEAR_CYCLE_LIST"));
            clearStudies.Click += new System.EventHandler(ClearStudies_Click);
            autoCycleButton.ContextMenu = new ContextMenu();
            autoCycleButton.ContextMenu.MenuItems.Add(clearStudies);
		}

        private void ClearStudies_Click(object sender, EventArgs e)
        {
            if (RequestCycleButtonEvent != null)
            {
                RequestCycleButtonEvent(Utilities.CycleButtonRequestTypes.ClearCycleWorklist);
            }
        }

        /// <summary>
        /// Refreshes the rule objects, sizes the selector to fit them and reapplies the stored
        /// selection. ItemStateChanged is detached while the stored selection is applied, so any
        /// change event that step raises cannot overwrite autoCycleFlag, and detaching first keeps
        /// a single subscription across calls.
        /// </summary>
        void RefreshPriorityGroupingRuleSelectorRules()
        {
            if (priorityGroupingRuleSelector != null)
            {
                RefreshRules();

                priorityGroupingRuleSelector.Rules = priorityGroupingRules;

                priorityGroupingRuleSelector.Width = priorityGroupingRuleSelector.GetMaxWidth();

                priorityGroupingRuleSelector.Height = priorityGroupingRuleSelector.GetMaxHeight();

                priorityGroupingRuleSelector.ItemStateChanged -= new EventHandler(priorityGroupingRuleSelector_ItemSelectionChanged);
                
                SetupPriorityGroupingRuleSelectorSticky();

                priorityGroupingRuleSelector.ItemStateChanged += new EventHandler(priorityGroupingRuleSelector_ItemSelectionChanged);
            }
        }

        /// <summary>
        /// Swaps each known rule for the fresh object from the factory with the same RuleRef,
        /// keeping the current order, but only if every current rule is still found. For example,
        /// current refs 1, 2 and 3 with fresh refs 1 and 3 give two matches, so the old list is
        /// kept; an empty current list stays empty.
        /// </summary>
        private void RefreshRules()
        {
            List<WorklistPriorityGroupingRule> refreshedList = new List<WorklistPriorityGroupingRule>();
            List<WorklistPriorityGroupingRule> newRuleList = groupingRulesFactory();

            foreach (WorklistPriorityGroupingRule currentRule in priorityGroupingRules)
            {
                foreach (WorklistPriorityGroupingRule refreshedRule in newRuleList)
                {
                    if (currentRule.RuleRef == refreshedRule.RuleRef)
                    {
                        refreshedList.Add(refreshedRule);
                        break;
                    }
                }
            }

            if (priorityGroupingRules.Count == refreshedList.Count)
            {
                this.priorityGroupingRules = refreshedList;
            }
        }

        /// <summary>
        /// Turns the stored rule refs into selected rule objects and drops refs with no matching
        /// rule. The stored flag then either ticks the non-grouped option or selects every rule;
        /// any other flag leaves only the stored rules selected.
        /// </summary>
        private void SetupPriorityGroupingRuleSelectorSticky()
        {
            List<WorklistPriorityGroupingRule> priorityGroupingRuleSelection = new List<WorklistPriorityGroupingRule>();
      
            int ruleRef;
      
            foreach (long selectedRuleRefs in currentPriorityGroupingState.AutoCycledRuleRefs)
            {
                ruleRef = (int)selectedRuleRefs;
          
                foreach (WorklistPriorityGroupingRule priorityGroupingRule in priorityGroupingRules)
                {
                    if (priorityGroupingRule.RuleRef == ruleRef)
                    {
                        priorityGroupingRuleSelection.Add(priorityGroupingRule);
                        break;
                    }
                }
            }

            priorityGroupingRuleSelector.SelectedRules = priorityGroupingRuleSelection;
            autoCycleFlag = currentPriorityGroupingState.AutoCycleFlag;

            if (autoCycleFlag == GetWorklistFlags.PassedPriorityGroupingRulesIncludeNonGrouped)
            {
                priorityGroupingRuleSelector.NonGroupedOptionChecked = true;
            }
            else if (autoCycleFlag == GetWorklistFlags.AllItems)
            {
                priorityGroupingRuleSelector.SelectAll();
            }
        }

        /// <summary>
        /// Closing the menu first triggers menuStrip_Closed, which saves the settings. The handler
        /// is called directly only when the button was already checked. In that case setting
        /// CheckState raises no event, and without the direct call no cycle request would go out.
        /// If the button was unchecked, the raised event runs the handler once.
        /// </summary>
        void cycleNowButton_Click(object sender, EventArgs e)
        {
            menuStrip.Close();
            bool wasChecked = autoCycleButton.Checked;
            autoCycleButton.CheckState = CheckState.Checked;
            if (wasChecked)
                cycleButton_CheckStateChanged(sender, e);
        }

        /// <summary>
        /// Any close of the menu saves the settings, whether or not cycling was started.
        /// </summary>
        void menuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            SaveAutoCycleStickySettings();
        }

        /// <summary>
        /// Writes the sticky auto-cycle preferences. When the grouping button exists, its state
        /// object becomes currentPriorityGroupingState; then the checked state, the selected rule
        /// refs and autoCycleFlag are recorded and the state is passed to GroupingStatePreference.
        /// autoCycleButton must exist.
        /// </summary>
        private void SaveAutoCycleStickySettings()
        {
            if( priorityGroupingStateButton != null )
                currentPriorityGroupingState = priorityGroupingStateButton.CurrentState;

            currentPriorityGroupingState.AutoCycled = autoCycleButton.Checked;
            
            List<long> refs = new List<long>();

            foreach(WorklistPriorityGroupingRule rule in priorityGroupingRuleSelector.SelectedRules)
            {
                refs.Add(rule.RuleRef);
            }
            
            currentPriorityGroupingState.AutoCycledRuleRefs = refs;
            currentPriorityGroupingState.AutoCycleFlag = autoCycleFlag;
            GroupingStatePreference.UpdateGroupingUserPreferences(currentPriorityGroupingState);
        }

        /// <summary>
        /// User edits set the flag to the selected rules, with or without non-grouped items.
        /// AllItems is never chosen here, so an edit after a stored AllItems narrows the flag to
        /// the selected rules.
        /// </summary>
        void priorityGroupingRuleSelector_ItemSelectionChanged(object sender, EventArgs e)
        {
            if (priorityGroupingRuleSelector.NonGroupedOptionChecked)
            {
                autoCycleFlag = GetWorklistFlags.PassedPriorityGroupingRulesIncludeNonGrouped;
            }
            else
            {
                autoCycleFlag = GetWorklistFlags.PassedPriorityGroupingRules;
            }
        }

        /// <summary>
        /// Together with AutoCycleFlag, this gives the rule selection and the item filter for
        /// auto-cycling.
        /// </summary>
        public List<WorklistPriorityGroupingRule> AutoCyclePriorityGroupingRules
        {
            get
            {
                return priorityGroupingRuleSelector.SelectedRules;
            }
        }

        public GetWorklistFlags AutoCycleFlag
        {
            get
            {
                return autoCycleFlag;
            }
        }

        /// <summary>
        /// Replaces the rules and refreshes the selector; the refresh calls the factory again and
        /// may swap these for fresher objects with the same RuleRef values.
        /// </summary>
        public List<WorklistPriorityGroupingRule> PriorityGroupingRules
        {
            set
            {
                this.priorityGroupingRules = value;
                RefreshPriorityGroupingRuleSelectorRules();
            }
        }

        #endregion

        #region Minimize Button

        /// <summary>
        /// Adds a minimize button; clicking it only raises XPanderWantsToMinimize.
        /// </summary>
        public void AddMinimizeButton()
        {
            minimizeButton = CreateButton();
            minimizeButton.Name = "minimizeButton";
            toolTip.SetBalloonText(minimizeButton, minimizeButton.Handle, LR.GetString("LR_MINIMIZE"));
            minimizeButton.Image = minimizeImage;
            minimizeButton.Click += new System.EventHandler(minimizeButton_Click);
            minimizeButton.BackColor = GuiColors.ButtonBackColor;
            minimizeButton.TabStop = false;
        }

        private void minimizeButton_Click(object sender, System.EventArgs e)
        {
            if (XPanderWantsToMinimize != null)
                XPanderWantsToMinimize(this);
        }
        #endregion

        #region Prority grouping button

        /// <summary>
        /// Creates the grouping button for ListUid, so ListUid must be set first, adds it to the
        /// toolbar like the other factories and forwards its two events. Initialize runs after both
        /// handlers are attached.
        /// </summary>
        public void AddPriorityGroupingButton(bool allowRuleEditing )
        {
            log.Info("AddPriorityGroupingButton(): ");
            // Add the new priority button
            priorityGroupingStateButton = new ZenlaDex.Framework.PriorityGroupingStateButton(ListUid);
            priorityGroupingStateButton.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            priorityGroupingStateButton.ShowEditRules = allowRuleEditing;
            priorityGroupingStateButton.Size = new System.Drawing.Size(22, 24);
            priorityGroupingStateButton.TabStop = true;
            toolBarControls.Add(priorityGroupingStateButton);
            Controls.Add(priorityGroupingStateButton);

            priorityGroupingStateButton.RequestPriorityGroupingRuleSelector += new ZenlaDex.Framework.PriorityGroupingStateButton.PriorityGroupingRuleSelectorHandler(this.groupingButtonContainer_RequestPriorityGroupingRuleSelector);
            priorityGroupingStateButton.StateChanged += new ZenlaDex.Framework.PriorityGroupingStateButton.StateChangedHandler(this.groupingButtonContainer_PriorityGroupingStateChanged);

            priorityGroupingStateButton.Initialize();
        }

        /// <summary>
        /// Refresh the priority grouping state button. 
        /// </summary>
        public void UpdatePriorityGroupingButtonState(PriorityGroupingState state)
        {
            // Requires AddPriorityGroupingButton to have run.
            priorityGroupingStateButton.CurrentState = state;
        }

        /// <summary>
        /// Set the priority grouping visualization
        /// </summary>
        public void SetPriorityGroupingButtonVisualState(bool isActive)
        {
            // Sets Active in place on the button's current state object, and does nothing when
            // there is no grouping button.
            log.Info("ActivatePrioritySort(): ");
            if (priorityGroupingStateButton != null)
            {
                priorityGroupingStateButton.CurrentState.Active = isActive;
            }
        }

        #endregion

        #region ToolTip

        /// <summary>
        /// The pane's balloon tooltip shows the text of the grouping counts, or empty text when
        /// there are no counts.
        /// </summary>
        private void UpdateToolTip()
        {
            string username;
            username = "";

            if (priorityGroupingStates != null && priorityGroupingStates.Count > 0)
            {
                username = priorityGroupingStates.ToString();				
            }
            toolTip.SetBalloonText(this, this.Handle, username);
        }
        #endregion
    }
}

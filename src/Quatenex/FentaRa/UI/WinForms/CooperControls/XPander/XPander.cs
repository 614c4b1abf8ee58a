using System;
using System.Drawing;
using System.Windows.Forms;
using Quatenex.FentaRa.UI.WinForms.CooperControls;

using ZenlaDex.Framework;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// cooper (expander): a header with captions above a child control
	/// </summary>
	public class XPander : System.Windows.Forms.UserControl
	{
		public delegate void RestoreStates();

		public delegate void MaximizeXPander(XPander xpander);
		public event MaximizedDelegate xpanderMaximized;
		public delegate void MaximizedDelegate(XPander xpander);
        public event ResizeRequestEventHandler RequestNewHeight;
        public event EventHandler ChildControlChanged;
		public delegate void MinimizeXPander(XPander xpander);

		#region Events and Delegates
		/// <summary>
		/// event raised when the minimize button is pressed
		/// </summary>
		public event MinimizeXPander minimizeXpander;
        public event MaximizeXPander maximizeXpander;
		public event XPanderWantsToCloseHandler XPanderWantsToClose;
		public delegate void XPanderWantsToCloseHandler(XPander x);

		#endregion

		private const int HEADER_HEIGHT = 31;

		private Control childControl;
		private Rectangle headerRect;
		private Rectangle captionRect;
		private CustomToolTip toolTip;
		private bool captionHighLighted;
		private UserControl extraPanel;
		private string mainCaption;
		private string subCaption;
		private bool suppressMouseClickHandling;
		private bool suppressChildControlPainting;
		private XPanderState xPanderState = XPanderState.Normal;
		public RestoreState restoreState;

		/// <summary>
		/// ctor...
		/// </summary>
		public XPander()
		{
			toolTip = new CustomToolTip(ToolTipType.Balloon);
		    toolTip.EnableTracking = false;
			toolTip.MaximumWidth = 500;
			toolTip.AutoPop = 10;

			xPanderState = XPanderState.Normal;

			// ---------- Let the content of the child control take care of updating all child components ----------
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();
			// -------------------------------------------------------------------------------------------------------

			InitializeComponent();
			headerRect = new Rectangle(0, 0, this.ClientRectangle.Width, HEADER_HEIGHT);

			this.MouseEnter += new EventHandler(XPander_MouseEnter);
			this.MouseLeave += new EventHandler(XPander_MouseLeave);

			this.Layout += new LayoutEventHandler(XPander_Layout);
		}

		/// <summary>
		/// clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && toolTip != null)
			{
				toolTip.Dispose();
				toolTip = null;
			}

			this.maximizeXpander = null;
			this.xpanderMaximized = null;
			this.RequestNewHeight = null;
			this.ChildControlChanged = null;
			this.minimizeXpander = null;
			this.maximizeXpander = null;
			this.XPanderWantsToClose = null;

			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer generaged code
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.Name = "XPander";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Get the minimum height of his XPander control : height of the header plus height of the childControl
		/// </summary>
		public int MinHeight
		{
			get
			{
				int heightOfChildControl = GetMinHeightOfChildControl();
				// The extra pixel below a non-empty child matches the 1-pixel bottom border; a
				// child reporting 0 adds nothing, so a childless panel is exactly 31 high.
				return HEADER_HEIGHT + heightOfChildControl + ((heightOfChildControl > 0) ? 1 : 0);
			}
		}

        public int MaxHeight
        {
            get
            {
                int heightOfChildControl = GetMaxHeightOfchildControl();
                // Unlike MinHeight, the border pixel is always added; with no IXPanderContent
                // child this is 31 + 10000 + 1 = 10032.
                return HEADER_HEIGHT + heightOfChildControl + 1;
            }
        }

		/// <summary>
		/// control shown below the expander header
		/// </summary>
		public Control ChildControl
		{
			get
			{
				return childControl;
			}
			set
			{
				// The old child is detached and unsubscribed first, so assigning the same or a new
				// control never leaves stale caption or resize handlers behind.
				if (childControl != null)
				{
					RemoveChildControl();
				}
				childControl = value;
				if (childControl != null)
				{
					OnChildControlAssigned(childControl);
				}
			}
		}

		/// <summary>
		/// main caption of the expander header
		/// </summary>
		public string Caption
		{
			get
			{
				return mainCaption;
			}
			set
			{
				mainCaption = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Sub caption of the expander header
		/// </summary>
		public string SubCaption
		{
			get
			{
				return subCaption;
			}
			set
			{
				subCaption = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Set the state of the XPander
		/// </summary>
		public XPanderState State
		{
			get
			{
				return xPanderState;
			}
			set
			{
				if (xPanderState != value)
				{
					xPanderState = value;
					// Refresh paints synchronously so the header's minimized look changes at once;
					// setting the same state again does nothing.
					this.Refresh();
				}
			}
		}

		/// <summary>
		/// Return whether the XPander is minimised
		/// </summary>
		public bool IsMinimised
		{
			get
			{
				return (xPanderState == XPanderState.Minimized);
			}
		}

		/// <summary>
		/// Return whether the XPander is maximised
		/// </summary>
		public bool IsMaximised
		{
			get
			{
				return (xPanderState == XPanderState.Maximized);
			}
		}

		/// <summary>
		///  use SuppressChildControlPainting=true to temporarily enable maximum performance
		///  when manupilating the child control inside the Xpander:
		///   using this value the XPander will hide the child control
		///   and will not change the size of the child control even if the Xpander itself has other dimensions
        /// </summary>
		internal bool SuppressChildControlPainting
		{
			get
			{
				return suppressChildControlPainting;
			}
			set
			{
				suppressChildControlPainting = value;
				if (childControl != null)
				{
					// The child is resized before being shown again, so it never appears at the
					// size it had while painting was suppressed.
					if (!suppressChildControlPainting)
					{
						SizeChildControl();
					}
					childControl.Visible = !suppressChildControlPainting;
				}
			}
		}

		#region Private functions
		/// <summary>
		/// to set the highlight state
		/// </summary>
		bool DrawCaptionHighlighted
		{
			set
			{
				if (captionHighLighted != value)
				{
					captionHighLighted = value;
					// Only the caption area is invalidated, so hovering does not repaint the
					// hosted child.
					this.Invalidate(captionRect, false);
				}
			}
		}
		#endregion

		/// <summary>
		/// method to minimize the XPander
		/// raises the event minimizeXPander
		/// </summary>
		public void Minimize()
		{
			if (minimizeXpander != null)
			{
				minimizeXpander(this);
			}
		}

		/// <summary>
		/// method to maximize the XPander
		/// raises the event maximizeXpander
		/// </summary>
		public void Maximize()
		{
			if (maximizeXpander != null)
			{
				maximizeXpander(this);
			}
		}

        public void OnMaximized()
		{
			if (xpanderMaximized != null)
			{
                xpanderMaximized(this);
			}
		}
		public virtual void Restore()
		{
			// Restore sets the field directly, bypassing the State setter, so no Refresh happens
			// here; the Height change triggers OnResize, which invalidates.
			this.Height = restoreState.Height;
			xPanderState = restoreState.State;
		}

		/// <summary>
		/// Closes the XpanderControl
		/// raises the event XPanderWantsToClose
		/// </summary>
		public void Close()
		{
			if (XPanderWantsToClose != null)
			{
				XPanderWantsToClose(this);
			}
		}

		internal bool SuppressMouseClickHandling
		{
			get
			{
				return suppressMouseClickHandling;
			}
			set
			{
				suppressMouseClickHandling = value;
			}
		}

		/// <summary>
		/// determines if the mouse is inside the header or not
		/// </summary>
		/// <returns></returns>
		public bool MouseInHeader()
		{
			Point mousepos = this.PointToClient(Control.MousePosition);
			// A 1x1 rectangle at the cursor is tested, which matches a point test against the
			// header.
			return headerRect.Contains(new Rectangle(mousepos, new Size(1, 1)));
		}

		/// <summary>
		/// Sets the restorestate of the Xpander control to the current state and height
		/// </summary>
		public void SetRestoreState()
		{
			restoreState.State = xPanderState;
			restoreState.Height = this.Height;
		}

		/// <summary>
		/// Adds an extra user control to the header of the Xpander Control 
		/// if an extra user control was added before, it will be removed
		/// </summary>
		/// <param name="newExtraPanel"></param>
		public void AddExtraPanel(UserControl newExtraPanel)
		{
			if (extraPanel != null)
			{
				// The old panel's Resize handler is unsubscribed when it is replaced.
				extraPanel.Resize -= new EventHandler(extraPanel_Resized);
				if (Controls.Contains(extraPanel))
				{
					Controls.Remove(extraPanel);
				}
			}

			extraPanel = newExtraPanel;
			if (extraPanel != null)
			{
				Controls.Add(extraPanel);
				extraPanel.Resize += new EventHandler(extraPanel_Resized);
			}
		}

		#region events of the XPandercontrol
		/// <summary>
		/// handles the event MouseEnter
		/// </summary>
		private void XPander_MouseEnter(object sender, System.EventArgs e)
		{
			DrawCaptionHighlighted = true;
		}

		/// <summary>
		/// handles the event MouseLeave
		/// </summary>
		private void XPander_MouseLeave(object sender, System.EventArgs e)
		{
			DrawCaptionHighlighted = false;
		}
		#endregion

		#region Childcontrol
		private void OnChildControlAssigned(Control newchild)
		{
			Controls.Add(newchild);
			// The child sits one pixel in from the left and directly under the header, inside the
			// 1-pixel border drawn in OnPaint.
			newchild.Location = new Point(1, HEADER_HEIGHT);
            newchild.Anchor = AnchorStyles.Top | AnchorStyles.Left; // {3A097926-8C83-4904-9536-E51E284B21DB}
            // Anchoring and docking are reset so only SizeChildControl decides the child's size; a
            // docked child would fill the header area too.
            newchild.Dock = DockStyle.None; // {3A097926-8C83-4904-9536-E51E284B21DB}
			SizeChildControl();

            if (newchild is IXPanderContent)
			{
				bool captionProvided, subCaptionProvided;
				string mainCaption, subCaption;
				(newchild as IXPanderContent).GetXPanderCaptionRequest(out captionProvided, out mainCaption, out subCaptionProvided, out subCaption);
				if (captionProvided)
				{
					Caption = mainCaption;
				}
				if (subCaptionProvided)
				{
					SubCaption = subCaption;
				}

				(newchild as IXPanderContent).XpanderCaptionRequest += new XpanderCaptionRequestEventHandler(OnChildControlRequestsNewCaption);
				(newchild as IXPanderContent).ResizeRequest += new ResizeRequestEventHandler(OnChildControlRequestsNewHeight);
			}

            if (ChildControlChanged != null)
            {
                ChildControlChanged(this, new EventArgs());
            }
		}


		private void RemoveChildControl()
		{
			if (childControl is IXPanderContent)
			{
				(childControl as IXPanderContent).XpanderCaptionRequest -= new XpanderCaptionRequestEventHandler(OnChildControlRequestsNewCaption);
				(childControl as IXPanderContent).ResizeRequest -= new ResizeRequestEventHandler(OnChildControlRequestsNewHeight);
			}

			Controls.Remove(childControl);
			childControl = null;
		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				base.OnPaint(e);

				// drawing of the expander control
				CooperControlPaint.DrawChapterHeader(e.Graphics, headerRect, mainCaption, subCaption, IsMinimised, captionHighLighted, out captionRect);
				
				// 1 pixel border around the control
				CooperControlPaint.Draw1pixelOuterBorder(e.Graphics, this.ClientRectangle, CooperPens.Grey4, CooperPens.Grey2);
			}
			catch (Exception ex)
			{
				// Exceptions are logged instead of rethrown so a paint failure does not bring down
				// the message loop.
				ExceptionLogger.LogException(ex, @"OnPaint(): could not paint expander", true, true);
			}
		}

		private int GetMinHeightOfChildControl()
		{
			if ((childControl != null) && (childControl is IXPanderContent))
			{
				int heightOfChildControl = (childControl as IXPanderContent).MinHeight;
				// A negative minimum is clamped to 0 so it cannot shrink the computed panel height
				// below the header.
				if (heightOfChildControl < 0)
				{
					heightOfChildControl = 0;
				}
				return heightOfChildControl;
			}
			else
			{
				return 0;
			}
		}
		protected int GetMaxHeightOfchildControl()
		{
			if ((childControl != null) && (childControl is IXPanderContent))
			{
				int heightOfChildControl = (childControl as IXPanderContent).MaxHeight;
				// An inconsistent maximum below the minimum is replaced by minimum + 10, e.g. min
				// 200 and max 150 gives 210.
				if (heightOfChildControl < GetMinHeightOfChildControl())
				{
					heightOfChildControl = GetMinHeightOfChildControl() + 10;
				}
				return heightOfChildControl;
			}
			else
			{
				// Without an IXPanderContent child the height is effectively unbounded.
				return 10000;
			}
		}

		#region Child control sizing
		/// <summary>
		/// If the ChildControl has requested a certain height change, a RequestNewHeight
		/// will be raised with the height the XPander needs for it.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="eventArgs"></param>
		private void OnChildControlRequestsNewHeight(object sender, ResizeRequestEventArgs eventArgs)
		{
			int newChildControlHeight = eventArgs.RequestedHeight;
			// Converts the child's requested height to a panel height: a request of 200 gives 31 +
			// 200 + 1 = 232; a request of 0 gives 31.
			int requestNewHeight = HEADER_HEIGHT + newChildControlHeight + ((newChildControlHeight > 0) ? 1 : 0);
			if (RequestNewHeight != null)
			{
				RequestNewHeight(this, new ResizeRequestEventArgs(requestNewHeight));
			}
		}
		private void OnChildControlRequestsNewCaption(object sender, XpanderCaptionRequestEventArgs eventArgs)
		{
			if (eventArgs.MainCaptionRequested)
			{
				this.Caption = eventArgs.MainCaption;
			}
			if (eventArgs.SubCaptionRequested)
			{
				this.SubCaption = eventArgs.SubCaption;
			}
		}

		/// <summary>
		/// Resize the controls inside this XPander control
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			// The header always spans the full client width, so it must follow every resize.
			headerRect.Width = this.ClientRectangle.Width;
			this.Invalidate();

			if (childControl != null)
			{
				SizeChildControl();
			}

			base.OnResize(e);
		}

        /// <summary>
        /// Set initial or new size of the childControl
        /// </summary>
        protected void SizeChildControl()
        {
            if (!suppressChildControlPainting)
            {
                // Space under the header less the 1-pixel bottom border, e.g. height 300 gives
                // 268.
                int requestedSpaceForChildControl = (Height - headerRect.Height) - 1;
                int minHeightOfChildControl = GetMinHeightOfChildControl();
                if (requestedSpaceForChildControl < minHeightOfChildControl)
                {
                    // The minimum wins over the available space, so the child may extend past the
                    // panel's bottom edge.
                    requestedSpaceForChildControl = minHeightOfChildControl;
                }
                else
                {
                    int maxHeightOfChildControl = GetMaxHeightOfchildControl();
                    if (requestedSpaceForChildControl > maxHeightOfChildControl)
                    {
                        requestedSpaceForChildControl = maxHeightOfChildControl;
                    }
                }
                // Two pixels narrower than the client area, leaving the 1-pixel left and right
                // borders visible.
                childControl.Size = new Size(this.ClientSize.Width - 2, requestedSpaceForChildControl);
            }
        }
		#endregion

		/// <summary>
		/// Relocation of extra panel inside the header
		/// </summary>
		private void XPander_Layout(object sender, LayoutEventArgs e)
		{
			if (extraPanel != null)
			{
				// The panel is shown only when it leaves at least 100 pixels of header for the
				// captions and fits within the 31-pixel header.
				if ((extraPanel.Width < (Width - 100)) && (extraPanel.Height < 30))
				{
					// Width is used so the position is in this control's coordinates, matching
					// the header's right edge wherever the panel sits in its parent.
					extraPanel.Location = new Point(Width - extraPanel.Width - 10, 2);
					extraPanel.Visible = true;
				}
				else
				{
					extraPanel.Visible = false;
				}
			}
		}

		/// <summary>
		/// relocates the extra panel when it is resized
		/// </summary>
		private void extraPanel_Resized(object sender, EventArgs e)
		{
			// The cast yields null because EventArgs here is not a LayoutEventArgs; XPander_Layout
			// never reads its arguments.
			XPander_Layout(sender, e as LayoutEventArgs);
		}
	}
}

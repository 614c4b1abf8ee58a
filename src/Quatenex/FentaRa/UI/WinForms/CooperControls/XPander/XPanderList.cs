namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
   using System.ComponentModel;
   using System.Drawing;
   using System.Windows.Forms;
   using System;
   using System.Collections;
   using log4net;

   /// <summary>
   /// Control that stacks and lays out a list of xpanders.
   /// </summary>
   public class XPanderList : UserControl
   {
      #region Attributes
      
      /// <summary>
      /// initalitial state: flag set to false -> means the XPanderList is not adjustet yet.
      /// It will adjust its size and all child xpanders when adding the child Xpanders.
      /// </summary>
      /// <remarks>
      /// the field is set to true if the user manually changes the size of the xpanders.
      /// the field is set to false if the layouting of the xpanders is redone.
      /// </remarks>
      private bool userChangedSize = false;
      
      /// <summary>
      /// The collection of <see cref="XPander"/> reference members
      /// </summary>
      private XPanderCollection xpanders;

      private bool fitXPanders = true;
      private bool enableDragDropBehaviour = true;
      private System.EventHandler childControlChangedHandler;
      private QueryOtherXPanderStateEventHandler queryOtherXPanderStateHandler;

      public event RequestDragAndDropDataEventHandler RequestDragAndDropData;
      public event MouseUpInXPanderHeaderEventHandler MouseUpInXPanderHeader;
      public event CheckResizeAllowedEventHandler CheckResizeAllowed;

      /// <summary>
      /// eventhandling object and xpanderClosing event itself
      /// </summary>
      public event XpanderClosing xpanderClosing;

      public event LayoutXPanders layoutXPanders;

      private bool suppressChildControlPaintingWhileResizing = true;

      private XPander timerXPander;
      private Timer clickTimer;
      private XPander XPanderOnWhichMouseWentDownOn;
      private bool leftButtWentDownInHeader;
      private bool dragging;
      private int mouseYOnDownInHeader;
      private int xpanderYOnDownInHeader;
      private int xpanderTotalDraggedDistance;
      private bool leftButtonPressed;
      private int[] backupXPanderHeights;
      private object dataToDropWhenDraggedOutside;
      
      private System.ComponentModel.Container components = null;

      #endregion
      
      #region Public Interface
      
      #region Constructor
      
      /// <summary>
      /// Default constructor.
      /// </summary>
      public XPanderList()
      {
         // Double buffering with all painting in WM_PAINT reduces flicker while panels are resized
         // and restacked.
         SetStyle(ControlStyles.ContainerControl | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
         UpdateStyles();
         // This call is required by the Windows.Forms Designer.
         InitializeComponent();
         
         // instantiate the Xpander collection
         this.xpanders = new XPanderCollection();
         this.xpanders.ItemAdded += new ChangeCollectionHandler(this.xpanders_ItemAdded);
         this.xpanders.ItemRemoved += new ChangeCollectionHandler(this.xpanders_ItemRemoved);
         this.BackColor = CooperColors.Black;
         childControlChangedHandler         = new System.EventHandler(XPander_ChildControlChanged);
         queryOtherXPanderStateHandler      = new QueryOtherXPanderStateEventHandler(OnXPanderQueriesOtherXPanderState);
         clickTimer = new Timer();
         // The click timer uses the system double-click time so single and double clicks are told
         // apart the same way as elsewhere in Windows.
         clickTimer.Interval = SystemInformation.DoubleClickTime;
         clickTimer.Tick += new EventHandler(this.OnClickTimerCalled);
         this.DockPadding.All = 5;
      }

      #endregion

      #region Destructor

      /// <summary>
      /// The <see cref="XPanderList"/> destructor.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         // Stops and releases the timer first so a pending tick cannot run OnSingleClick against a
         // disposed control.
         this.DestroyClickTimer();
         if (this.xpanders != null)
         {
            this.xpanders.ItemAdded   -= new ChangeCollectionHandler(this.xpanders_ItemAdded);
            this.xpanders.ItemRemoved -= new ChangeCollectionHandler(this.xpanders_ItemRemoved);

            foreach( XPander xPander in this.xpanders )
            {
               if (xPander != null)
               {
                  xPander.Click             -= new System.EventHandler(this.xPanderToAdd_Click);
                  xPander.DoubleClick       -= new System.EventHandler(this.xPanderToAdd_DoubleClick);
                  xPander.MouseDown         -= new System.Windows.Forms.MouseEventHandler(this.xPanderToAdd_MouseDown);
                  xPander.MouseUp           -= new System.Windows.Forms.MouseEventHandler(this.xPanderToAdd_MouseUp);
                  xPander.MouseMove         -= new System.Windows.Forms.MouseEventHandler(this.xPanderToAdd_MouseMove);
                  xPander.maximizeXpander   -= new XPander.MaximizeXPander(this.xPanderToAdd_maximizeXpander);
                  xPander.minimizeXpander   -= new XPander.MinimizeXPander(this.xPanderToAdd_minimizeXpander);
                  xPander.XPanderWantsToClose -= new XPander.XPanderWantsToCloseHandler(this.xPanderToAdd_XPanderWantsToClose);
                  xPander.ChildControlChanged -= childControlChangedHandler;
               }
            }
         }
         
         // cleanup the components
         if ( disposing )
         {
            if ( components != null )
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }
      #endregion

      #region WinForms Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
      }

      #endregion

      #region public properties for the eXtraXPander
      
      #region XPanders

      /// <summary>
      /// Manages the collection of <see cref="XPander"/> reference members
      /// </summary>
      public XPanderCollection XPanders
      {
         get { return xpanders; }
         set
         {
            if (xpanders != null)
            {
               xpanders.ItemAdded   -= new ChangeCollectionHandler(this.xpanders_ItemAdded);
               xpanders.ItemRemoved -= new ChangeCollectionHandler(this.xpanders_ItemRemoved);
            }
            xpanders = value;
            if (xpanders != null)
            {
               xpanders.ItemAdded   += new ChangeCollectionHandler(this.xpanders_ItemAdded);
               xpanders.ItemRemoved += new ChangeCollectionHandler(this.xpanders_ItemRemoved);
            }
         }
      }
      #endregion

      #region SuppressChildControlPaintingWhileResizing

      /// <summary>
      /// If flag is set (default) all paint-method calls are suspended during resizing 
      /// Takes long painting control out of resizing track and improves responsiveness while resizing
      /// </summary>
      [DefaultValue(true)]
      public bool SuppressChildControlPaintingWhileResizing
      {
         get
         {
            return this.suppressChildControlPaintingWhileResizing;
         }
         set
         {
            this.suppressChildControlPaintingWhileResizing = value;
         }
      }
      #endregion

      #region EnableDragDropBehaviour

      /// <summary>
      /// If flag is set (default) all drag and drop xpander behavious is enabled
      /// If flag is cleared moving bars gets disabled, switching to minimized/maximized by 
      /// single or doubleclick disabled, only left click in the header of a raised xpanders leads
      /// to minimizing the current xpander, left click in the header of a minimized one leads to raising it
      /// </summary>
      [DefaultValue(true)]
      public bool EnableDragDropBehaviour
      {
         get
         {
            return this.enableDragDropBehaviour;
         }
         set
         {
            this.enableDragDropBehaviour = value;
         }
      }
      #endregion

      #endregion

      #region LayoutXPanders Event
      /// <summary>
      /// event handling typedef
      /// </summary>
      public delegate void LayoutXPanders();
      #endregion

      #region XpanderClosing Event
      /// <summary>
      /// event handling typedef -> here canceling an xpanderClose-Event is possible
      /// </summary>
      /// <param name="xpander"></param>
      /// <returns></returns>
      public delegate bool XpanderClosing(XPander xpander);
      #endregion

      private enum XpCollPart
      {
         All, Above, Below
      }

      #endregion


      #region FitXPanders

      /// <summary>
      /// False between SuspendXPanderLayouting and ResumeXPanderLayouting. While false, adds,
      /// removes and child changes do no layout.
      /// </summary>
      public bool FitXPanders
      {
         get
         {
            return fitXPanders;
         }
      }

      #endregion

      #region UserChangedSize

      /// <summary>
      /// used for inernal purposes.
      /// the user can resize the xpander via dragging the xpander-bar.
      /// when the user modifies manually modified he widget sizes (see: method doStopDragging),
      /// he wants to change the layout. if 'fitXPanders' is true, and we get a resize event,
      /// automatically change then they size of the xpanders again -> no chance for manual sizing.
      /// with this flag we can indicate that we use adjust the heights if listCtrl is resized
      /// due to manual actions.
      /// </summary>
      /// <value></value>
      public bool UserChangedSize
      {
         get { return userChangedSize; }
         set { userChangedSize = value; }
      }

      #endregion

      #region SuspendXPanderLayouting

      /// <summary>
      /// Stops the xpander layouting until you call ResumeXPanderLayouting.
      /// </summary>
      public void SuspendXPanderLayouting()
      {
         // set the flag to false
         fitXPanders = false;
      }
      #endregion

      #region ResumeXPanderLayouting

      /// <summary>
      /// Resumes layouting of the xpanders after you called SuspendXPanderLayouting.
      /// </summary>
      public void ResumeXPanderLayouting()
      {
         // set the flag to true
         fitXPanders = true;
         // call the onresize method to automatically layout the xpanders
         OnResize(EventArgs.Empty);
      }

      #endregion

      #region AddXPander

      /// <summary>
      /// manually adds an xpander to the xpanderlist. 
      /// 
      /// </summary>
      public XPander AddXPander( XPander xPanderToAdd)
      {
         xPanderToAdd.Click         += new System.EventHandler(xPanderToAdd_Click);
         xPanderToAdd.DoubleClick   += new System.EventHandler(xPanderToAdd_DoubleClick);
         xPanderToAdd.MouseDown     += new System.Windows.Forms.MouseEventHandler(xPanderToAdd_MouseDown);
         xPanderToAdd.MouseUp       += new System.Windows.Forms.MouseEventHandler(xPanderToAdd_MouseUp);
         xPanderToAdd.MouseMove     += new System.Windows.Forms.MouseEventHandler(xPanderToAdd_MouseMove);
         xPanderToAdd.maximizeXpander += new XPander.MaximizeXPander(xPanderToAdd_maximizeXpander);
         xPanderToAdd.minimizeXpander += new XPander.MinimizeXPander(xPanderToAdd_minimizeXpander);
         xPanderToAdd.XPanderWantsToClose += new XPander.XPanderWantsToCloseHandler(xPanderToAdd_XPanderWantsToClose);
         xPanderToAdd.ChildControlChanged += childControlChangedHandler;

         // Add the xpander to the collection
         this.xpanders.Add( xPanderToAdd);
         // The result is null when the collection did not keep the panel, yet the handlers above
         // stay attached.
         if (this.xpanders.Contains(xPanderToAdd))
            return xPanderToAdd;
         else
            return null;
      }

      public bool RemoveXPander( int xpanderIndex)
      {
         return RemoveXPander(this.xpanders[xpanderIndex]);
      }

      public bool RemoveXPander( XPander xpanderToRemove)
      {
         xpanderToRemove.Click         -= new System.EventHandler(xPanderToAdd_Click);
         xpanderToRemove.DoubleClick   -= new System.EventHandler(xPanderToAdd_DoubleClick);
         xpanderToRemove.MouseDown     -= new System.Windows.Forms.MouseEventHandler(xPanderToAdd_MouseDown);
         xpanderToRemove.MouseUp       -= new System.Windows.Forms.MouseEventHandler(xPanderToAdd_MouseUp);
         xpanderToRemove.MouseMove     -= new System.Windows.Forms.MouseEventHandler(xPanderToAdd_MouseMove);
         xpanderToRemove.maximizeXpander  -= new XPander.MaximizeXPander(xPanderToAdd_maximizeXpander);
         xpanderToRemove.minimizeXpander  -= new XPander.MinimizeXPander(xPanderToAdd_minimizeXpander);
         xpanderToRemove.XPanderWantsToClose -= new XPander.XPanderWantsToCloseHandler(xPanderToAdd_XPanderWantsToClose);
         xpanderToRemove.ChildControlChanged -= childControlChangedHandler;
         return this.xpanders.Remove( xpanderToRemove);
      }
      #endregion
     
      #region Add/RemoveXPander callbacks

      private void xpanders_ItemAdded( object sender, ChangeCollectionEventArgs e)
      {
         OnAfterXpanderAddedToColl( e.addedOrRemovedXPander);
      }

      private void xpanders_ItemRemoved( object sender, ChangeCollectionEventArgs e)
      {
         OnAfterXpanderRemovedFromColl( e.addedOrRemovedXPander);
      }

      #endregion

      #region XPander_ChildControlChanged

      /// <summary>
      /// If childcontrol size was changed within xpander the this method is triggered
      /// This method recalculates the size of all xpanders
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="ea"></param>
      protected void XPander_ChildControlChanged( object sender, EventArgs ea)
      {
         // Child size changes cause a full relayout only while layouting is not suspended.
         if ( fitXPanders) // if adjusting of the xpanders is turned on, call the onresize method to layout the xpanders
            OnResize(new EventArgs());
      }
      #endregion

      #region OnAfterXpanderAdded

      // Called after an XPander was added to the list of XPanders
      protected void OnAfterXpanderAddedToColl( XPander addedXPander)
      {
         if ( !Controls.Contains(addedXPander))
            Controls.Add(addedXPander);

         // manually set the size and position of the newly added xpander
         addedXPander.Size = new Size(ClientSize.Width - 2 - DockPadding.Left - DockPadding.Right, addedXPander.Height);

         // Every new panel starts at the top. PositionXPanders restacks the panels when layout
         // runs.
         addedXPander.Location = new Point(DockPadding.Left, DockPadding.Top);
         addedXPander.Anchor     = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
         addedXPander.Dock       = System.Windows.Forms.DockStyle.None;
         addedXPander.DockPadding.All = 5;
      	
         // adjust the xpanders
         if ( fitXPanders)
            OnResize(EventArgs.Empty);
      }
      #endregion
      
      #region OnAfterXpanderRemoved
      /// <summary>
      /// Called after an XPander was removed from the list of XPanders
      /// </summary>
      /// <param name="removedXPander"></param>
      protected void OnAfterXpanderRemovedFromColl( XPander removedXPander)
      {
         Controls.Remove( removedXPander);
         if ( fitXPanders)
            OnResize(new EventArgs());
      }
      #endregion
      
      #region QueryOtherXPanderState
      /// <summary>
      /// Method to query the state of the other xpanders
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="eventArgs"></param>
      private void OnXPanderQueriesOtherXPanderState(object sender, QueryOtherXPanderStateEventArgs eventArgs)
      {
         // With one panel or none, there are no others to report as minimised, so the answer is
         // false.
         if(xpanders.Count <= 1)
         {
            eventArgs.AllOtherXPandersAreMinimised = false;
            return;
         }

         eventArgs.AllOtherXPandersAreMinimised = true;
         foreach( XPander curXPander in xpanders)
         {
            if(curXPander != sender)
            {
               if(curXPander.IsMinimised == false)
               {
                  eventArgs.AllOtherXPandersAreMinimised = false;
               }
            }
         }
      }
      #endregion

      #region OnResize

      protected override void OnResize( EventArgs eventArgs)
      {
         // don't miss to call base, since important sizing update may be implemented in the base-class
         base.OnResize( eventArgs);
         
         // Layout is skipped when the control is 100 pixels tall or less, so tiny transient sizes
         // do not squash every panel to its minimum.
         if (xpanders.Count > 0 && this.Height > 100 )
         {
            AdjustXPanderHeights();
         }
      }
      #endregion

      #region ChangeXPanderHeight
      /// <summary>
      /// changes the height of the xpander by heightToChange+the remaining height. remaining Height will be
      /// 0 at all times if their is space where to move the xpanders to. when height is needed remainingHeight will be an iditerator.
      /// the xpanders doesnt know about its neighbours so we need to return an iterator.
      /// </summary>
      /// <param name="xpander"></param>
      /// <param name="heightToChange"></param>
      /// <param name="remainingHeight"></param>
      /// <returns></returns>
      protected void ChangeXPanderHeight( XPander xpander, int heightToChange, out int remainingHeight)
      {
         // Applies the change clamped to MinHeight and MaxHeight. remainingHeight returns the
         // unapplied part so the caller can pass it to the next panel. For example, height 50,
         // MinHeight 30 and change -40 sets 30 and returns -20.
         int heightChanged = heightToChange;
         int newHeight = xpander.Height + heightToChange;

         if ( newHeight < xpander.MinHeight)
         {
            heightChanged = -( xpander.Height - xpander.MinHeight );
            newHeight = xpander.MinHeight;
         }
         else if ( newHeight > xpander.MaxHeight)
         {
            heightChanged = xpander.MaxHeight - xpander.Height;
            newHeight = xpander.MaxHeight;
         }
         
         xpander.Height = newHeight;
         remainingHeight = heightToChange - heightChanged;
      }
      #endregion



      #region PositionXPanders
      
      /// <summary>
      /// Positions the xpanders one below the other, separated by 5 pixels.
      /// </summary>
      protected void PositionXPanders()
      {
         // Order in the collection is top-to-bottom order on screen. The 5-pixel gap must match
         // the gap assumed in AdjustXPanderHeights and CalculateMaximizedHeight.
         int currentXPanderTop = DockPadding.Top;
         foreach( XPander iterXPander in xpanders)
         {
            iterXPander.Location = new Point( iterXPander.Left, currentXPanderTop);
            currentXPanderTop = iterXPander.Bottom + 5;
         }
      }
      
      #endregion

      #region GetXPanderSubset
      private void GetXPanderSubset(XpCollPart part, int xpanderIndex, 
         bool includeMinimised, bool includeMaximised,
         ref ArrayList xpandersToChange)
      {
         xpandersToChange.Clear();
         XPander subsetItem;

         switch (part)
         {
            case XpCollPart.All:
               for (int i = 0; i < this.xpanders.Count; i++)
               {
                  subsetItem = this.xpanders[i];
                  if (((includeMinimised)   && (subsetItem.IsMinimised)) ||
                     ((includeMaximised)   && (subsetItem.IsMaximised)) ||
                     ((!includeMinimised) && (!includeMaximised) && 
                     (!subsetItem.IsMinimised) && (!subsetItem.IsMaximised)))
                  {
                     
                     xpandersToChange.Add(subsetItem);
                  }
               }
               break;

            case XpCollPart.Above:
               for (int i = xpanderIndex - 1; i >= 0; i--)
               {
                  subsetItem = this.xpanders[i];
                  
                  if (((includeMinimised)   && (subsetItem.IsMinimised)) ||
                     ((includeMaximised)   && (subsetItem.IsMaximised)) ||
                     ((!includeMinimised) && (!includeMaximised) && 
                     (!subsetItem.IsMinimised) && (!subsetItem.IsMaximised)))
                  {
                     
                     xpandersToChange.Add(subsetItem);
                  }
               }
               break;

            case XpCollPart.Below:
               for (int i = xpanderIndex + 1; i < this.xpanders.Count; i++)
               {
                  subsetItem = this.xpanders[i];
                  if (((includeMinimised)   && (subsetItem.IsMinimised)) ||
                     ((includeMaximised)   && (subsetItem.IsMaximised)) ||
                     ((!includeMinimised) && (!includeMaximised) && 
                     (!subsetItem.IsMinimised) && (!subsetItem.IsMaximised)))
                  {
                     
                     xpandersToChange.Add(subsetItem);
                  }
               }
               break;
         }
      }
      #endregion
      
      #region MouseInsideClientRect
      /// <summary>
      /// A 1x1 rectangle at the pointer gives a point containment test in client coordinates.
      /// </summary>
      private bool MouseInsideClientRect()
      {
         // convert mouse position from screen into window coordinates
         Point mouseOnScreen = Control.MousePosition;
         
         Point mousePos = PointToClient(mouseOnScreen);
         Rectangle mouseRect = new Rectangle( mousePos, new Size(1,1));
         return ClientRectangle.Contains(mouseRect);
      }
      #endregion

      #region XPander manipulation events

      #region XPander_MouseMove
      
      /// <summary>
      /// Mouse was moved in any xpander
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void xPanderToAdd_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
      {
         // A panel at top 0 has not been laid out by this list, which places panels at
         // DockPadding.Top or lower, so its mouse events are ignored.
         XPander xPander = sender as XPander;
         // xpander consistency check aus
         // without this check all xpanders are getting out of order...
         // this check does only effect the mouse events
         if (xPander.Top == 0)
            return;

         if ( EnableDragDropBehaviour)
         {
            if ( dragging == false)
            {
               if ( leftButtWentDownInHeader)
               {
                  // Dragging starts only after the pointer moves more than one pixel vertically,
                  // so a plain click does not turn into a resize.
                  int dPosY=Control.MousePosition.Y - mouseYOnDownInHeader;
                  if ( Math.Abs(dPosY) > 1)
                  {
                     dragging = true;
                     userChangedSize = true;
                     DoStartDragging( xPander);
                  }
               }
            }

            if ( dragging)
            {
               // Leaving the client area with data supplied by RequestDragAndDropData undoes the
               // resize and hands over to an OLE drag-and-drop. Without data the resize just
               // continues.
               if ( !MouseInsideClientRect() && dataToDropWhenDraggedOutside != null)
               {
                  // Heights are restored from the backup before DoDragDrop, which blocks until the
                  // drop ends, so the layout is not left half-dragged meanwhile.
                  DoCancelDragging( xPander);
                  dragging = false;
                  DoStartDragAndDrop( XPanderOnWhichMouseWentDownOn);
                  
                  leftButtWentDownInHeader = false;
                  XPanderOnWhichMouseWentDownOn = null;
               }
               else
               {
                  DoDrag(xPander);
               }
            }
         }
      }
      #endregion

      #region OnMouseEnter

      protected override void OnMouseEnter(EventArgs eventArgs)
      {
         // don't miss to call base, since important sizing update may be implemented in the base-class
         base.OnMouseEnter( eventArgs);

      }
      #endregion
      
      #region DestroyClickTimer
      private void DestroyClickTimer()
      {
         if (this.clickTimer != null)
         {
            this.clickTimer.Tick -= new System.EventHandler(this.OnClickTimerCalled);
            this.clickTimer.Dispose();
            this.clickTimer = null;
         }
      }
      #endregion

      #region XPander_MouseUp
      private void xPanderToAdd_MouseDown(object sender, System.Windows.Forms.MouseEventArgs eventArgs)
      {
         if ( eventArgs.Button == MouseButtons.Left)
            this.leftButtonPressed = true;
         else
            this.leftButtonPressed = false;
            
         XPander xPander = sender as XPander;
         // A press counts as a drag start only for the left button inside a header, when the
         // behaviour is on and no drag is running.
         if ( this.leftButtonPressed && EnableDragDropBehaviour && xPander.MouseInHeader() && !dragging)
         {
            this.leftButtWentDownInHeader    = true;
            this.XPanderOnWhichMouseWentDownOn = xPander;
            this.mouseYOnDownInHeader        = Control.MousePosition.Y;
            this.xpanderYOnDownInHeader      = xPander.Top;
         }
      }
      #endregion

      #region XPander_MouseUp

      /// <summary>
      /// Wrapper method for all mouseUp-Events from different controls
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="eventArgs"></param>
      private void xPanderToAdd_MouseUp(object sender, System.Windows.Forms.MouseEventArgs eventArgs)
      {
         XPander xPander = sender as XPander;

         if ( eventArgs.Button == MouseButtons.Left)
         {
            if ( EnableDragDropBehaviour)
            {
               if ( leftButtWentDownInHeader && dragging)
               {
                  DoStopDragging(xPander);
                  dragging = false;
					   
                  // Stops a pending single click so releasing after a drag does not also minimise
                  // or restore.
                  if ( this.clickTimer != null)
                     this.clickTimer.Stop();
               }

               leftButtWentDownInHeader = false;
               XPanderOnWhichMouseWentDownOn = null;
            }
         }
         else if ( eventArgs.Button == MouseButtons.Right)
         {
				if (MouseUpInXPanderHeader != null)
				{
					MouseUpInXPanderHeader( this, new MouseUpInXpHeaderEventArgs(eventArgs, xPander));
				}
         }
      }
      #endregion

      #region XPander_DoubleClick
      private void xPanderToAdd_DoubleClick(object sender, System.EventArgs e)
      {
         // A double click is acted on only within the timer window opened by the first click,
         // which the timer would otherwise turn into a single click.
         if (this.clickTimer.Enabled)
            this.OnDoubleClick(sender as XPander);
      }
      #endregion

      #region XPander_Click

      private void xPanderToAdd_Click(object sender, System.EventArgs e)
      {
         XPander xPander = sender as XPander;

         if (this.EnableDragDropBehaviour)
         {
            // The first click starts the timer at the system double-click interval. The click is
            // acted on when the timer fires, unless a double click stops it first.
            if (this.clickTimer.Enabled == false)
            {
               this.timerXPander = xPander;
               this.clickTimer.Start();
            }
         }
         else
         {
            this.OnSingleClick(xPander);
         }
      }
      #endregion

      #region OnSingleClick
      private void OnSingleClick(XPander xpander)
      {
         if (xpander == null)
         {
            return;
         }

         if ((EnableDragDropBehaviour) && (this.clickTimer.Enabled))
         {
            this.clickTimer.Stop();
         }

         // Clicks outside the header, during a drag, or while the panel suppresses click handling
         // are ignored. leftButtonPressed is the state recorded at the last MouseDown.
         if ((this.leftButtonPressed) && 
            (!this.dragging) && 
            (xpander.MouseInHeader()) && 
            (!xpander.SuppressMouseClickHandling)
            )
         {
            if (EnableDragDropBehaviour)
            {
               // With drag behaviour on, a single click minimises a maximised panel and otherwise
               // restores all panels.
               if (xpander.State == XPanderState.Maximized)
               {
                  MinimizeExpander(xpander);
               }
               else
               {
                  RestoreExpanders();
               }
            }
            else if (!EnableDragDropBehaviour)
            {
               // With drag behaviour off, a click toggles only between maximised and minimised. A
               // panel in the Normal state is left unchanged.
               if(xpander.State == XPanderState.Maximized)
               {
                  this.MinimizeExpander(xpander);
               }
               else if(xpander.State == XPanderState.Minimized)
               {
                  MaximizeExpander(xpander);
               }
            }
            userChangedSize = true;
         }
      }
      #endregion

      #region OnDoubleClick
      private void OnDoubleClick(XPander xpander)
      {
         if (xpander == null)
         {
            return;
         }

         if (this.EnableDragDropBehaviour)
         {
            if (this.clickTimer.Enabled)
            {
               this.clickTimer.Stop();
            }
            if (!xpander.IsMaximised)
            {
               MaximizeExpander(xpander);
            }
            else
            {
               RestoreExpanders();
            }
         }
      }
      #endregion

      #endregion

      #region clickTimer_Tick

      /// <summary>
      /// Reaching the tick means no double click arrived in time, so the stored click is handled as
      /// a single click.
      /// </summary>
      private void OnClickTimerCalled(object sender, System.EventArgs args)
      {
         this.clickTimer.Stop();
         this.OnSingleClick(this.timerXPander);
         this.timerXPander = null;
      }
      #endregion
      
      #region XPander_XPanderClosed
      private void xPanderToAdd_XPanderWantsToClose(XPander x)
      {
         
         // The panel closes only when a subscriber approves. Without subscribers the close request
         // is ignored.
         if (this.xpanderClosing != null && this.xpanderClosing(x))
         {
            userChangedSize = true;
            this.RemoveXPander(x);
            if (this.layoutXPanders != null)
            {
               this.layoutXPanders();
            }
            this.AdjustXPanderHeights();
         }
      }
      #endregion

      #region DoStartDragging
      /// <summary>  
      /// Starts dragging of the stack-bar 
      /// </summary>
      protected void DoStartDragging( XPander draggedXPander)
      {
         // xpander consistency check aus
         // without this check all xpanders are getting out of order...
         // this check does only effect the mouse events
         if (draggedXPander.Top == 0)
            return;
         
         // improves resizing performance a lot bei preventing painting during
         // resize calculation. 
         draggedXPander.SuppressMouseClickHandling = true;
         
         // set the suppresschildcontrolpainting to true for all xpanders
         // this will suspend the calling of xpander paints. There is no chance
         // to paint with the suppressChildControlPainting set to true
         if ( suppressChildControlPaintingWhileResizing)
            foreach ( XPander xPander in xpanders)
               xPander.SuppressChildControlPainting = true;
               
         // fill the array containing the backup height of all xpanders
         backupXPanderHeights = new int[ xpanders.Count];
         // The backup is indexed by collection position, so the collection must not change while
         // dragging or DoCancelDragging will restore the wrong panels.
         for ( int i = 0; i < xpanders.Count; i++)
            backupXPanderHeights[ i] = xpanders[ i].Height;
         
         xpanderTotalDraggedDistance = 0;
         
         // Data is requested once per drag. A null result disables drag-out for this drag.
         RequestDragAndDropDataEventArgs eventArgs = new RequestDragAndDropDataEventArgs( draggedXPander);
         eventArgs.DragAndDropData = null; 
         if (this.RequestDragAndDropData != null)
               this.RequestDragAndDropData( this, eventArgs);
         dataToDropWhenDraggedOutside = eventArgs.DragAndDropData;
         
         this.Cursor = Cursors.NoMoveVert;
      }
      #endregion
      
      #region DoDrag
      /// <summary>
      /// Drags the xpanders. Called iteratively, when mousebutton down and mouse is move in 
      /// windows client area
      /// </summary>
      protected void DoDrag( XPander draggedXPander)
      {
         // Measures distance in screen coordinates from the press point. Subtracting the distance
         // already applied turns the total into an increment for this move.
         int yResource = Control.MousePosition.Y;
         int dHeightOfBar    = yResource - mouseYOnDownInHeader;

         int dHeightIncremental = dHeightOfBar - this.xpanderTotalDraggedDistance;
         if ( dHeightIncremental != 0)
         {
            bool dragPerformed;
            dragPerformed = DistributeDrag( draggedXPander, dHeightIncremental);

            if ( dragPerformed)
               PositionXPanders();
            // Resyncs from the panel's actual position rather than the mouse, so movement that was
            // clamped is offered again on the next move.
            xpanderTotalDraggedDistance = draggedXPander.Top - xpanderYOnDownInHeader;
         }
      }
      #endregion

      #region DoStopDragging
      protected void DoStopDragging( XPander draggedXPander)
      {
         // xpander consistency check aus
         // without this check all xpanders are getting out of order...
         // this check does only effect the mouse events
         if (draggedXPander.Top == 0)
            return;

         // kind of redraw
         this.Refresh();

         // now reset the cap states: getting all xpanders to the neutral (Normal) state
         // there is no need to recalculate the heights because that was already done
         // in DistributeDrag
         int numberOfMinimizedXPanders = 0;
         foreach( XPander xPander in xpanders)
         {
            // A panel left at exactly MinHeight after a drag counts as minimised. If all others
            // are minimised, the last one becomes maximised.
            if ( xPander.Height == xPander.MinHeight)
            {
               xPander.State = XPanderState.Minimized;
               xPander.SetRestoreState();
               numberOfMinimizedXPanders++;
            }

            else
               xPander.State = XPanderState.Normal;
         }

         // if all other xpanders are minimized, maximize the remaining one
         foreach( XPander xPander in xpanders)
         {
            if ( !xPander.IsMinimised)
            {
               if ( numberOfMinimizedXPanders == ( xpanders.Count-1))
                  xPander.State = XPanderState.Maximized;
               else
                  xPander.State = XPanderState.Normal;

               xPander.SetRestoreState();
            }
         }

         // clear the backup sizing values
         backupXPanderHeights = null;

         // set cursor back to previous state
         this.Cursor = Cursors.Default;
         
         // stop suppression of mouse click event handling
         draggedXPander.SuppressMouseClickHandling = false;
         
         // set the suppresschildcontrolpainting to false for all xpanders
         // This enables the paintings of the xpanders
         if ( suppressChildControlPaintingWhileResizing)
            foreach ( XPander xPander in xpanders)
               xPander.SuppressChildControlPainting = false;
      }
      #endregion
      
      #region DoCancelDragging
      /// <summary>
      /// Assumes DoStartDragging filled the backup array for the current collection.
      /// </summary>
      protected void DoCancelDragging( XPander draggedXPander)
      {
         // restore backup layout states
         for ( int i = 0; i < xpanders.Count; i++)
            xpanders[ i].Height = backupXPanderHeights[ i];

         PositionXPanders();
         
         // clear the backup sizing values
         backupXPanderHeights = null;
         
         // kind of redrawing with correct calculated sizes
         this.Refresh();
         
         // set cursor back to previous state
         this.Cursor = Cursors.Default;
         
         // stop suppression of mouse click event handling
         draggedXPander.SuppressMouseClickHandling = false;
         
         // set the suppresschildcontrolpainting to false for all xpanders
         // This enables the paintings of the xpanders
         if ( suppressChildControlPaintingWhileResizing)
            foreach ( XPander xPander in xpanders)
               xPander.SuppressChildControlPainting = false;
      }
      #endregion

      #region DoStartDragAndDrop
      protected void DoStartDragAndDrop( XPander draggedXPander)
      {
         // Starts a copy-only OLE drag with the data captured at drag start. The call blocks until
         // the drop completes.
         DoDragDrop( dataToDropWhenDraggedOutside, DragDropEffects.Copy);
      }
      #endregion
      
      #region DistributeDrag
      /// <summary>
      /// Spreads one incremental bar movement over the panels. A downward move (positive) grows the
      /// panels above and shrinks the dragged panel and those below. Each step is limited by
      /// MinHeight and MaxHeight, so the bar may move less than the mouse.
      /// </summary>
      protected bool DistributeDrag( XPander xpander, int dHeightOfBar)
      {
         bool dragPerformed;
         int indDistributedDrag;
         int xPanderIndex = this.xpanders.IndexOf( xpander);

         // we need a special treatment for the first xpander
         if ( xPanderIndex == 0)
         {
            // The first panel has no bar above it, so nothing is resized and false is returned.
            // The caller then skips repositioning.
            indDistributedDrag = dHeightOfBar;
            // indicates that drag was not performed
            dragPerformed = false;
         }
         else 
         {
            // Holds the part of the move that was redistributed across neighbours. It is set but
            // not returned.
            indDistributedDrag = 0;

            //total xPander resize of the draged xPander below the dragBar
            int dHeightInDraggedXPanderInclusive = -dHeightOfBar;

            //calculate feasible dHeightInDraggedXPanderInclusive for drag xPander
            //-> changes dHeightInDraggedXPanderInclusive
            ResizeFeasible(xpander, dHeightInDraggedXPanderInclusive, out dHeightInDraggedXPanderInclusive);
          
            //remainingHeight = negative sum of feasible size changes of all xPanders below the drag bar (without drag xPander)
            int remainingHeightChildern = dHeightOfBar + dHeightInDraggedXPanderInclusive;



            // Whatever the dragged panel cannot absorb is offered to the panels below it. Their
            // feasible share then reduces how far the bar moves.
            int dHeightInAboveAdjacentXPanderInclusive;
            if (remainingHeightChildern == 0)
            {
               dHeightInAboveAdjacentXPanderInclusive = 0;
            }
            else
            {
               //calculate feasible remainingHeight for all xPanders below the drag bar
               ResizeFeasible(xPanderIndex, 1, -remainingHeightChildern, out dHeightInAboveAdjacentXPanderInclusive);
            
               //sum of feasible size changes of the lower xPanders
               dHeightInAboveAdjacentXPanderInclusive = -dHeightInAboveAdjacentXPanderInclusive;
            }


            // Part of the move was taken by the panels below, so the bar distance is reduced and
            // the dragged panel's feasible change is recomputed for the smaller amount.
            if( dHeightInAboveAdjacentXPanderInclusive != 0)
            {
               indDistributedDrag = indDistributedDrag + dHeightInAboveAdjacentXPanderInclusive;

               dHeightOfBar = dHeightOfBar - dHeightInAboveAdjacentXPanderInclusive;

               //total xPander resize of the draged xPander below the dragBar
               dHeightInDraggedXPanderInclusive = -dHeightOfBar;

               //calculate feasible dHeightInDraggedXPanderInclusive for drag xPander
               //-> changes dHeightInDraggedXPanderInclusive
               ResizeFeasible(xpander, dHeightInDraggedXPanderInclusive, out dHeightInDraggedXPanderInclusive);
            }

            //remainingHeight = negative sum of feasible size changes of the xPanders below the drag bar (without drag xPander)
            remainingHeightChildern = dHeightOfBar + dHeightInDraggedXPanderInclusive;

            //calculate feasible remainingHeight for all xPanders above the drag bar
            int dHeightInBelowAdjacentXPanderInclusive;
            // Works out how much the panels above can take in total. Any part they cannot take
            // shortens the bar move again.
            ResizeFeasible(xPanderIndex, -1, dHeightOfBar, out dHeightInBelowAdjacentXPanderInclusive);


            if( dHeightInBelowAdjacentXPanderInclusive != 0)
            {
               indDistributedDrag = indDistributedDrag + dHeightInBelowAdjacentXPanderInclusive;
               dHeightOfBar       = dHeightOfBar - dHeightInBelowAdjacentXPanderInclusive;
               dHeightInDraggedXPanderInclusive = -dHeightOfBar;
               ResizeFeasible(xpander, dHeightInDraggedXPanderInclusive, out dHeightInDraggedXPanderInclusive);
               remainingHeightChildern = dHeightOfBar + dHeightInDraggedXPanderInclusive;
            }

            // start layouting on xPanders
            if( dHeightOfBar != 0)
            {
               // Applies the change: the panels above change nearest-first until the amount is
               // used up, then the dragged panel, then the panels below take the negated
               // remainder.
               int remainingHidEmpHeight = dHeightOfBar;
               //perform the resize of the above xPanders
               for( int i = xPanderIndex-1; i >= 0 && remainingHidEmpHeight != 0; i--)
                  ChangeXPanderHeight(this.xpanders[i], remainingHidEmpHeight, out remainingHidEmpHeight);

               //perform the resize of the drag xPander
               this.xpanders[ xPanderIndex].Height = xpander.Height + dHeightInDraggedXPanderInclusive;

               //perform the resize of the xPanders below the drag xPander
               int remainingHeightTeMa = -remainingHeightChildern;
               // Panels below take the part the dragged panel could not absorb, with the sign
               // flipped so the overall stack height is kept.
               for( int i = xPanderIndex+1; i < this.xpanders.Count && remainingHeightTeMa != 0; i++)
                  ChangeXPanderHeight(this.xpanders[i], remainingHeightTeMa, out remainingHeightTeMa);
            }
            //indicates that drag was performed
            dragPerformed = true;
         }
         return dragPerformed;
      }
      #endregion

      #region ResizeFeasible
      /// <summary>
      /// distributes a resize to neighbour xpanders in a specific direction. it tries to resize the next neighbou xpander
      /// by the remaining space of the previous xpander.
      /// </summary>
      /// <param name="index">the xpander for which you want to check for resize</param>
      /// <param name="direction">the direction to travel to find a feasible resize (-1 for upward, 1 for downward)</param>
      /// <param name="dHeight">the feasibility to resize in this direction</param>
      /// <param name="remainingHeight">out, remaining height is the height that was added to a xpander so that still remaining
      /// xpanders in this direction can be adjusted by remaining height </param>
      /// <returns>true if the whole height could be distributed</returns>
      protected bool ResizeFeasible( int index, int direction, int dHeight, out int remainingHeight)
      {
         // Walks outward from index in the given direction and lets each panel absorb what its
         // limits allow. A nonzero result is the part no panel in that direction could take.
         remainingHeight = dHeight;
   
         // resize the following xpanders
         for ( int test = index + direction; test >= 0 && test < this.xpanders.Count && remainingHeight != 0; test += direction)
         {
            int xPanderHeight;
            XPander xPander = this.xpanders[ test];
            ResizeFeasible( xPander, remainingHeight, out xPanderHeight);
            remainingHeight = remainingHeight - xPanderHeight;
         }
         return remainingHeight == 0;
      }
      #endregion
      
      #region ResizeFeasible
      /// <summary>  
      /// checks if the resize wanted for xPander is feasible,out dHeight will be the actual resize
      /// limited by minHeight and maxHeight of the xpander.
      /// </summary>
      protected void ResizeFeasible( XPander xPander, int dHeight, out int feasibleDHeight)
      {
         // Clamps a requested height change to the panel's limits without changing the panel. For
         // example, height 100, MinHeight 30 and dHeight -90 gives -70.
         int minHeight = xPander.MinHeight;
         int maxHeight = xPander.MaxHeight;
         int xPanderHeight = xPander.Height + dHeight;
         
         //xPander should be bigger than min-Xpander Height
         if( xPanderHeight < minHeight)
            feasibleDHeight = minHeight - xPander.Height;
         else
         {
            //xPander should be smaller than max-Xpander Height
            if( xPanderHeight > maxHeight)
               feasibleDHeight = maxHeight - xPander.Height;
            else  
               feasibleDHeight = dHeight;
         }
      }
      #endregion

      #region AdjustXPanderHeights

      /// <summary>
      /// Adjust the heights of the xpanders
      /// </summary>
      public void AdjustXPanderHeights()
      {
         // cancel if there are no xpanders: IMPORTANT!
         if ( xpanders.Count < 1)
            return;

         // get the restore heights
         ArrayList restoreHeights = new ArrayList();
         foreach ( XPander xp in xpanders)
            restoreHeights.Add( xp.Height);

         // calculate region height
         int regionHeight = this.Height - this.DockPadding.Top - this.DockPadding.Bottom;

         int countMinimized = 0;
         
         int minimizedXPanderCombinedHeight = 0;
         
         // Loop through the XPander checking Normal and Minimized.
         foreach ( XPander xPander in xpanders)
         {
            // Width follows the client width minus padding on each pass, which keeps panels in
            // step when the control resizes.
            xPander.Width = this.ClientSize.Width - this.DockPadding.Left - this.DockPadding.Right;

            int xpanderHeight;
            if (xpanders.Count > 1)
            {
				// With more than one panel, a height at or below MinHeight is treated as minimised
				// and counts toward the combined height at exactly MinHeight.
				xpanderHeight = xPander.Height;
				if ( xpanderHeight <= xPander.MinHeight)
				{
					xpanderHeight = xPander.MinHeight;
					xPander.State = XPanderState.Minimized;
                 
					countMinimized++;
                 
					minimizedXPanderCombinedHeight += xpanderHeight;
				}
				else
				{
					xPander.State = XPanderState.Normal;
				}
            }
            else
            {
               // A single panel is always maximised and takes the whole region height.
               xPander.State = XPanderState.Maximized;
               xPander.Height = regionHeight;
             }
         }         

         // check the heights
         foreach ( XPander xPander in xpanders)
         {
            if ( xPander.IsMinimised == false)
            {
               // When all but one panel are minimised, the remaining one becomes Maximized.
               // Non-minimised heights are added to the combined total whatever their state.
               if ( countMinimized == ( xpanders.Count-1))
                  xPander.State = XPanderState.Maximized;
               else
                  xPander.State = XPanderState.Normal;

               minimizedXPanderCombinedHeight += xPander.Height;
            }
	        xPander.SetRestoreState();
         }

         // hau noch 5er drauf, wegen der trennlinie 
         minimizedXPanderCombinedHeight += ( 5*( xpanders.Count-1)); 
		   // Rescaling runs only when the stacked total differs from the region. When they are
		   // equal, the panels are only repositioned.
		   if ( minimizedXPanderCombinedHeight != regionHeight)
		   {
			   // Scales every panel by the ratio of available height to the combined current
			   // height including 5-pixel gaps. For example, a region of 600 against a combined
			   // 400 gives 1.5, so a 100-pixel panel becomes 150 before clamping.
			   float dLayoutRatio = (float) regionHeight / ( float) minimizedXPanderCombinedHeight;
				
			   // now calculate the new heights
			   int currentXPanderCapTop = 0;
               foreach( XPander xPander in xpanders)
               {
                  // scale the height
                  int newh = (int) ( xPander.Height * dLayoutRatio);

                  // make sure it doesn't exceed the limit, adjust if necessary
                  if ( ( newh + currentXPanderCapTop) > regionHeight)
                     newh = regionHeight - currentXPanderCapTop; 

                  // set it to miminum height (for Minimized) if necessary
                  // This is in the instance that the xPanderCap were changed
                  // interactively by the user and it has the minimum height, then
                  // somewhere in the heights recalculation is not balanced, 
                  // set it to minimum height.
                  if ( newh < xPander.MinHeight || xPander.IsMinimised)
                  {
                     // A minimised panel always keeps exactly MinHeight, whatever the scaling
                     // ratio.
                     newh = xPander.MinHeight;
                     xPander.State = XPanderState.Minimized;
                  }

                  // adjust the height
                  xPander.Height = newh;
				  xPander.SetRestoreState();

                  // Running top of the next panel, including the 5-pixel gap. The trailing gap is
                  // taken off after the loop.
                  currentXPanderCapTop += xPander.Height; 
                  // hau noch nen 5er dazu, zur Trennung der Widgetflaeche
                  currentXPanderCapTop += 5;
               }

				// restriction to client region! 
				// diff check!!
               currentXPanderCapTop -= 5; 
				// After truncation and minimum-height clamping the stacked total can still differ
				// from the region, so the difference is corrected here. A positive diff means
				// overflow and a negative diff means a gap at the bottom.
				int diff = currentXPanderCapTop - regionHeight;
				
				if ( diff > 0)
				{
					// adjust the stuff
					foreach( XPander xPander in xpanders)
					{
						// Overflow is taken from non-minimised panels in collection order. A panel
						// that cannot give up all of the diff is minimised and the rest moves on
						// to the next panel.
						if ( xPander.IsMinimised == false)
						{
							// distribute the diff
							if ( ( xPander.Height - diff) <= xPander.MinHeight)
							{
								// Subtracts only what this panel could give up, which is its
								// height above MinHeight, so the remaining diff carries to later
								// panels.
								diff -= ( xPander.Height - xPander.MinHeight);
								xPander.Height = xPander.MinHeight;
								xPander.State = XPanderState.Minimized;
								xPander.SetRestoreState();
								if ( diff == 0)
									break;
							}
							else
							{
								xPander.Height = xPander.Height - diff;
								xPander.SetRestoreState();
								break;
							}
						}
					}
				}
				// be lazy enough to make it bigger to fit into client area in the negative diff
				// case - but take care about the min-sized bunch
				else if ( diff < 0)
				{ 
					XPander xPanderToMaximize = null;
					int minimized = 0;
					bool madeOneNonMinimizedBit = false;
					foreach( XPander xPander in xpanders)
					{
						if ( xPander.IsMinimised == false && !madeOneNonMinimizedBit)
						{
							madeOneNonMinimizedBit = true;
							xPanderToMaximize = xPander;
							// diff is negative here, so subtracting it grows the first
							// non-minimised panel to fill the gap at the bottom.
							xPander.Height -= diff;
						}
						else if ( xPander.IsMinimised)
							minimized++;
					}
					// When every other panel is minimised, the grown panel becomes the maximised
					// one.
					if ( madeOneNonMinimizedBit && minimized == ( xpanders.Count-1) && xPanderToMaximize != null)
						xPanderToMaximize.Maximize();

					// Every panel is minimised and none can absorb the gap, so the last panel is
					// maximised instead.
					if ( !madeOneNonMinimizedBit)
					{
						xPanderToMaximize = xpanders[xpanders.Count-1];
						xPanderToMaximize.Maximize();
					}
				}		
			}     

		   // finally set the positions of the xpanders
		   PositionXPanders();
		   
		   // repaint the widget
		   this.Refresh();
			
			// check if heights changed according to the restore heights
		   int countRestoreHeights = 0;
		   // Compares final heights with the snapshot taken on entry. Any change marks the layout
		   // as altered by a size change.
		   foreach ( XPander xPander in xpanders )
		   {
			   // Stops if the collection has grown past the snapshot, so the cast below never
			   // reads out of range.
			   if ( restoreHeights.Count <= countRestoreHeights)
				   break;
			   if ( xPander.Height != ( int) restoreHeights[countRestoreHeights])
			   {
				   UserChangedSize = true;
				   break;
			   }
			   countRestoreHeights++;

		   }
      }
        #endregion

      #region RestoreExpanders
      public void RestoreExpanders()
      {
         //define new EventHandling in Order to let the user decide what to do with current focus and edited text.
         CheckResizeAllowedEventArgs eventArgs = new CheckResizeAllowedEventArgs();
         // Subscribers can set CancelResize to veto the state change, for example to keep focus or
         // unsaved edits. With no subscriber it proceeds.
         if (this.CheckResizeAllowed != null)
         {
            this.CheckResizeAllowed(this, eventArgs);
         }

         if (eventArgs.CancelResize == false)
         {
            foreach( XPander xPander in xpanders)
               xPander.Restore();

            // Restore changes only heights, so the panels must be restacked afterwards.
            PositionXPanders();

            // repaint the widget
            this.Refresh();

            // call xPander.OnMaximized(), refresh scrollbar of Flagpanel when it is not empty
            foreach (XPander xPander in this.xpanders)
               if (xPander.State == XPanderState.Maximized)
                  xPander.OnMaximized();
         }
       
      }
      #endregion

      #region MaximizeExpander

      public void MaximizeExpander( XPander xpander)
      {
         // Needs at least two panels; a single panel is always maximised by AdjustXPanderHeights.
         if ( xpanders.Count < 2 || xpander == null)
            return;

         //define new EventHandling in Order to let the user decide what to do with current focus and edited text.
         CheckResizeAllowedEventArgs eventArgs = new CheckResizeAllowedEventArgs();
         if (this.CheckResizeAllowed != null)
         {
            this.CheckResizeAllowed(this, eventArgs);
         }

         if (eventArgs.CancelResize == false)
         {
            int xPanderCount = this.xpanders.Count;
            for( int i = 0 ; i < xPanderCount; i++)
            {
               XPander iterXPander = this.xpanders[ i];
                  
               // minimize all xpanders but the one to maximize
               bool minimize = true;
               // Every other panel is set to MinHeight and Minimized. The target gets the
               // remaining height from CalculateMaximizedHeight.
               if ( iterXPander == xpander)
                  minimize = false;
               if ( minimize)
               {
                  iterXPander.Height = iterXPander.MinHeight;
                  iterXPander.State = XPanderState.Minimized;
               }
               else
               {
                  int newHeight = CalculateMaximizedHeight( iterXPander);
                  if ( newHeight != iterXPander.Height)
                     iterXPander.Height = newHeight;
                  iterXPander.State = XPanderState.Maximized;
               }
            }
            // layout
            PositionXPanders();

            // repaint the widget
            this.Refresh();

            // call xPander.OnMaximized(), refresh scrollbar of Flagpanel when it is not empty
            if (xpander.State == XPanderState.Maximized)
               xpander.OnMaximized();
         }
      }
      #endregion

      #region public method MinimizeExpander
      public void MinimizeExpander( XPander xpander)
      {
         if ( xpanders.Count < 2 || xpander == null)
            return;

         //define new EventHandling in Order to let the user decide what to do with current focus and edited text.
         CheckResizeAllowedEventArgs eventArgs = new CheckResizeAllowedEventArgs();
         if (this.CheckResizeAllowed != null)
         {
            this.CheckResizeAllowed(this, eventArgs);
         }

         if (eventArgs.CancelResize == false)
         {
            // how much is available for the disitribution between the rest of the expanders
            int subHeightToRedistribute = xpander.Height - xpander.MinHeight;

            // search the certain xPanderCap in the collection of expanders
            // to get direction for to be done layouting
            int currentXPanderIndex = 0;
            int indexOfPanderToMinimise = 0;
            foreach ( XPander xp in xpanders)
            {
               if ( xp == xpander)
               {
                  indexOfPanderToMinimise = currentXPanderIndex;

                  // set the xpander to its minimum size
                  xp.Height = xp.MinHeight;
                  xp.State = XPanderState.Minimized;

                  break;
               }
               currentXPanderIndex++;
            }

            // is the minimized XpanderCap the last xpandercap
            bool fLastXpc = false;
            // Minimising the last panel means the neighbour used when nothing else is open is the
            // one above it.
            if ( indexOfPanderToMinimise == xpanders.Count - 1)
               fLastXpc = true;

            bool exchanged = false;

            //  get the array of all currently NOT minimized xPanders
            ArrayList subsetOfExpanders = new ArrayList();
            {
               XPander arbeitskopie = null;
               for ( int i = 0; i < this.xpanders.Count; i++)
               {
                  arbeitskopie = xpanders[ i];
                  if ( !arbeitskopie.IsMinimised)
                     subsetOfExpanders.Add( i);
               }

               // if there are any not minimized expanders
               int indNotMinimisedExpander = 0;
               if ( subsetOfExpanders.Count > 0)
               {
                  exchanged = true;
                  indNotMinimisedExpander= (int) subsetOfExpanders[ 0];

                  foreach ( int intx in subsetOfExpanders)
                  {
                     // The panel directly above gets the freed height if it is not minimised.
                     // Otherwise the first non-minimised panel in order gets it.
                     if ( intx == indexOfPanderToMinimise-1)
                        indNotMinimisedExpander = indexOfPanderToMinimise - 1;
                  }

                  XPander xpCap = xpanders[indNotMinimisedExpander];
                  xpCap.Height += subHeightToRedistribute;

                  if ( subsetOfExpanders.Count == 1)
                     xpCap.State = XPanderState.Maximized;
                  else
                     xpCap.State = XPanderState.Normal;
               }

               // if exchange was failed, the last xpander to expand is to be
               // maximized...
               if ( exchanged == false)
               {
                  // When every panel is now minimised, a neighbour is maximised: the one above for
                  // the last panel, otherwise the one below.
                  if ( fLastXpc)
                     xpanders[ indexOfPanderToMinimise-1].Maximize();
                  else
                     xpanders[ indexOfPanderToMinimise+1].Maximize();
               }

               // layout
               PositionXPanders();

               // arrange
               this.Refresh();
            }
         }
      }
       #endregion
      
      #region method CalculateMaximizedHeight
      private int CalculateMaximizedHeight( XPander current)
      {
         if ( current == null)
            return 0;

         // Maximised height is the control height minus 5-pixel gaps, 10 pixels of padding and
         // every other panel's MinHeight. For example, 600 with three panels of MinHeight 30 gives
         // 600-10-10-60 = 520.
         int newHeight = this.Height - 5*(xpanders.Count-1) - 10;

         foreach ( XPander pander in xpanders)
            if ( pander != current)
               newHeight -= pander.MinHeight;

         // Never returns less than the panel's own MinHeight, even when the others leave no room.
         if ( newHeight < current.MinHeight)
            newHeight = current.MinHeight;

         return newHeight;
      }
      #endregion
      
      #region callbacks from xpander header buttons 

      /// <summary>
      /// 
      /// </summary>
      /// <param name="xpander"></param>
      private void xPanderToAdd_maximizeXpander(XPander xpander)
      {
         MaximizeExpander(xpander);
      }
      #endregion

      #region callbacks from xpander header buttons
      
      /// <summary>
      /// 
      /// </summary>
      /// <param name="xpander"></param>
      private void xPanderToAdd_minimizeXpander( XPander xpander)
      {
         MinimizeExpander(xpander);
      }
      #endregion
  }

}

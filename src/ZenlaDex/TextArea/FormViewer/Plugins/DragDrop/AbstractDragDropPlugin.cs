using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.TextArea.ViewConfiguration;


namespace ZenlaDex.TextArea.FormViewer.Plugins.DragDrop
{
	/// <summary>
	/// Abstract drag and drop plugin.
	/// Provides generic Dra and drop functionality.
	/// </summary>
    public abstract class AbstractDragDropPlugin: AbstractPlugin
    {
		#region Constant declaration
        /// <summary>
        /// The mouse must move more than this many pixels from the press point on either axis
        /// before a drag starts, so that an ordinary click only selects.
        /// </summary>
        private const int MIN_MOUSEMOVE_BEFORE_DRAG = 4; 
        #endregion

        #region Plugin Fields
		/// <summary>
		/// Event handler for the dragover event.
		/// </summary>
		private DragEventHandler _dragOverEventHandler;
		
		/// <summary>
		/// Event handler for the dragenter event.
		/// </summary>
		private DragEventHandler _dragEnterEventHandler;
		
		/// <summary>
		/// Event handler for the dragdrop event.
		/// </summary>
		private DragEventHandler _dragDropEventHandler;
		
		/// <summary>
		/// Event handler for the dragleave event.
		/// </summary>
		private EventHandler _dragLeaveEventHandler;

		/// <summary>
		/// Event handler for the mousemove event.
		/// Used to initiate a drag action.
		/// </summary>
        private MouseEventHandler _mouseMoveHandler;

		/// <summary>
		/// Event handler for the mousedown event.
		/// Used to initiate a drag action.
		/// </summary>
        private MouseEventHandler _mouseDownHandler;

        /// <summary>
        /// DragDrop type.
        /// Determines if the drag and drop operation is to take place inside or outside the reporting tool.
        /// </summary>
        protected DragDropTypeEnum _dragDropType;
        
		/// <summary>
		/// Flag used to control the drag and drop initiating.
		/// </summary>
        protected bool _tryDrag;
		/// <summary>
		/// Represents the location of the mouse when the drag and drop was started.
		/// </summary>
        protected Point _mouseDownPoint;

        #endregion
		
        #region Constructors
        /// <summary>
        /// The delegates are created once, so the same instances can be removed again in the Detach
        /// methods. Removing a freshly created delegate would leave the handlers attached.
        /// </summary>
        protected AbstractDragDropPlugin(IWrapper wrapper)
            :base(wrapper)
        {
            this._dragOverEventHandler = new DragEventHandler(this.OnDragOver);
            this._dragEnterEventHandler = new DragEventHandler(this.OnDragEnter);
            this._dragDropEventHandler = new DragEventHandler(this.OnDragDrop);
            this._dragLeaveEventHandler = new EventHandler(this.OnDragLeave);

            this._mouseMoveHandler = new MouseEventHandler(this.OnMouseMove); 
            this._mouseDownHandler = new MouseEventHandler(this.OnMouseDown); 
        }

		#endregion
		
		#region Properties
        /// <summary>
        /// Write-only. Setting it switches design mode on or off through the subclass's abstract
        /// start and stop methods.
        /// </summary>
        public bool EnableDragDrop 
        {
            set 
            {
                if (value)
                    this.StartDesignMode();  
                else 
                    this.StopDesignMode();  
            }
        }

		#endregion

		#region Public methods
        public override void Initialize()
        {
        }

		#endregion
		
		#region Abstract methods
        protected abstract void StartDesignMode();
        protected abstract void StopDesignMode();
		/// <summary>
		/// Called when a control specific drag over event is triggered.
		/// </summary>
		/// <param name="e">Holds the event arguments.</param>
        protected abstract void OnDragOver(DragEventArgs e);
		/// <summary>
		/// Called when a control specific drag enter event is triggered.
		/// </summary>
		/// <param name="e">Holds the event arguments.</param>
        protected abstract void OnDragEnter(DragEventArgs e);
		/// <summary>
		/// Called when a control specific drag leave event is triggered.
		/// </summary>
        protected abstract void OnDragLeave();
		/// <summary>
		/// Called when a control specific drag drop event is triggered.
		/// </summary>
		/// <param name="e">Holds the event arguments.</param>
        protected abstract void OnDragDrop(DragEventArgs e);
		#endregion
        
		#region Generic events
		/// <summary>
		/// Triggered when a mouse buttin is pressed down.
		/// </summary>
		/// <param name="sender">Object that triggered the event.</param>
		/// <param name="e">Holds the event arguments.</param>
        protected virtual void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e) 
        {
            if(e.Button  == MouseButtons.Left) 
            {
				_tryDrag = true;				
                // Stores the press point in screen coordinates, because CanStartDragMode compares
                // it with Control.MousePosition, which is also in screen coordinates.
                _mouseDownPoint = System.Windows.Forms.Control.MousePosition;
            } 
            else 
            {
                _tryDrag = false;	
            }
        }

		/// <summary>
		/// Selects and initiates the control that is being dragged.
		/// </summary>
		/// <param name="designerId">The id of the control.</param>
		/// <param name="clickPosition">The position where the drag was initiated.</param>
		protected virtual void SelectControl(string designerId, Point clickPosition)
		{
			FvMouseUpEventHandler mouseUpHandler = 
				(FvMouseUpEventHandler)this.Wrapper.GetProperty("MOUSEUPHANDLER", typeof(FvMouseUpEventHandler));
			
			if (mouseUpHandler != null)
			{
				FvMouseUpEventArgs args = new FvMouseUpEventArgs();
				args.Control = this.Wrapper.WrappedControl;
				args.ControlId = designerId;
				args.Button = MouseButtons.Left;
				args.ClickPosition = clickPosition;
				args.ControlThatCatchedTheClick = this.Wrapper.WrappedControl;
				args.SupportedControlOperations = ControlOperations.Select;
				
				mouseUpHandler(this.Wrapper, args);
			}
		}
		
		/// <summary>
		/// Triggered when the mouse is beeing moved over a control.
		/// </summary>
		/// <param name="sender">Object that triggered the event.</param>
		/// <param name="e">Holds the event arguments.</param>
        protected virtual void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e) 
        {
	        // Fires on every move past the threshold while the left button is held. _tryDrag is
	        // only cleared by a move without the left button, so the threshold check alone gates repeated starts.
	        if(e.Button != MouseButtons.Left)
	            this._tryDrag = false;
	        if(e.Button == MouseButtons.Left && this.CanStartDragMode()) 
			{
	            string designerId = this.Wrapper.Id;
				
				//Force a select of the control
				this.SelectControl(designerId, new Point(e.X, e.Y));

	            DragDropInfoEventArgs args = new DragDropInfoEventArgs();
	            // The type is always Internal here, whatever _dragDropType holds.
	            args.DragDropType = DragDropTypeEnum.Internal;
	            args.DragDropSourceId = designerId;
				// DoDragDrop does not return until the drop or cancel, and it is started from the
				// wrapper control, not the wrapped one.
				this.Wrapper.WrapperControl.DoDragDrop(args, DragDropEffects.Copy | DragDropEffects.Move);
			}
        }

		/// <summary>
		/// Determins whether a drag should be started.
		/// A drag would be initiated if the mouse was down and has moved at least a certain range in horisontal 
		/// or vertical direction. 
		/// This method also changes to state of the _tryDrag so if the mouse is just released without a move the 
		/// drag should not begin.
		/// </summary>
		/// <returns>
		/// <list>
		/// <item>True if a drag should be started.</item>
		/// <item>False otherwise.</item>
		/// </list>
		/// </returns>
        protected virtual bool CanStartDragMode() 
        {
            bool canStart = false;
            
            if(this._tryDrag) 
            {
                Point mouse = System.Windows.Forms.Control.MousePosition;
                // Uses strict greater-than on either axis. For example, a 5-pixel horizontal move
                // starts a drag, while 4 pixels on both axes does not.
                canStart = Math.Abs(mouse.X - this._mouseDownPoint.X) > MIN_MOUSEMOVE_BEFORE_DRAG
	                || Math.Abs(mouse.Y - this._mouseDownPoint.Y) > MIN_MOUSEMOVE_BEFORE_DRAG;
            }
			
            return canStart;
        }

        protected DragDropInfoEventArgs ExtractDragDropInfo(DragEventArgs e)
        {
            // Returns null when the dragged data is not a DragDropInfoEventArgs, for example a
            // drag from outside the application.
            DragDropInfoEventArgs dragInfo = (DragDropInfoEventArgs)e.Data.GetData(typeof(DragDropInfoEventArgs));
            return dragInfo;
        }
        
		/// <summary>
		/// Attachs the drag drop events to the control.
		/// </summary>
        protected void AttachDragDropEventsToControl()
        {
            Control targetControl = this.Wrapper.WrappedControl;  
            targetControl.DragDrop  += this._dragDropEventHandler;
            targetControl.DragEnter += this._dragEnterEventHandler;
            targetControl.DragLeave += this._dragLeaveEventHandler;           
            targetControl.DragOver  += this._dragOverEventHandler;
        }

		/// <summary>
		/// Detaches the drag drop events from the control.
		/// </summary>
        protected void DetachDragDropEventsFromControl()
        {
            Control targetControl = this.Wrapper.WrappedControl;  
            targetControl.DragDrop  -= this._dragDropEventHandler;
            targetControl.DragEnter -= this._dragEnterEventHandler;
            targetControl.DragLeave -= this._dragLeaveEventHandler;           
            targetControl.DragOver  -= this._dragOverEventHandler;            
        }

		/// <summary>
		/// Attaches the start drag event to the control.
		/// </summary>
        protected virtual void AtachStartDragEvent()
        {
            // The wrapper and the wrapped control get only MouseMove, and only the clickable
            // children also get MouseDown. Without a press on one of those children, _tryDrag
            // never becomes true.
            this.Wrapper.WrapperControl.MouseMove += this._mouseMoveHandler;
            this.Wrapper.WrappedControl.MouseMove += this._mouseMoveHandler;
			if(this.Wrapper.WrappedControl is IClickableControl)
			{
				IClickableControl clickableControl = (IClickableControl)this.Wrapper.WrappedControl;
				
				foreach(System.Windows.Forms.Control ctrl in clickableControl.ClickableChildControls)
				{
					ctrl.MouseMove += this._mouseMoveHandler;
   		            ctrl.MouseDown += this._mouseDownHandler;
				}
			}
        }

		/// <summary>
		/// Detaches the start drag event from the control.
		/// </summary>
        protected virtual void DetachStartDragEvent()
        {
            // This must mirror AtachStartDragEvent exactly, so that every handler added there is
            // removed here.
            this.Wrapper.WrapperControl.MouseMove -= this._mouseMoveHandler;
            this.Wrapper.WrappedControl.MouseMove -= this._mouseMoveHandler;
			if(this.Wrapper.WrappedControl is IClickableControl)
			{
				IClickableControl clickableControl = (IClickableControl)this.Wrapper.WrappedControl;
				
				foreach(System.Windows.Forms.Control ctrl in clickableControl.ClickableChildControls)
				{
					ctrl.MouseMove -= this._mouseMoveHandler;
   		            ctrl.MouseDown -= this._mouseDownHandler;
				}
			}
        }

		#endregion
		
		#region Protected methods
		/// <summary>
		/// Adds the EnableDragDrop member to the plugin.
		/// </summary>
        protected override void AddSupportedMembers()
        {
            // Exposes the EnableDragDrop setter to the wrapper under the name "ENABLEDRAGDROP",
            // taking one bool argument.
            this.Handles("ENABLEDRAGDROP", "EnableDragDrop", new Type[] { typeof(bool) });
        }
        #endregion
        
        #region Private methods
		/// <summary>
		/// Triggered when the mouse is beeing moved over the control during a drag and drop.
		/// </summary>
		/// <param name="sender">Object that triggered the event.</param>
		/// <param name="e">Holds the event arguments.</param>
        private void OnDragOver(object sender, DragEventArgs e) 
        {
            // The sender is dropped and the event is forwarded to the subclass's one-argument
            // overload.
            this.OnDragOver(e);
        }
        
		/// <summary>
		/// Triggered when the mouse is entering the control during a drag and drop.
		/// </summary>
		/// <param name="sender">Object that triggered the event.</param>
		/// <param name="e">Holds the event arguments.</param>
        private void OnDragEnter(object sender, DragEventArgs e) 
        {
            this.OnDragEnter(e);
        }
        
		/// <summary>
		/// Triggered when the mouse is leaving the control during a drag and drop.
		/// </summary>
		/// <param name="sender">Object that triggered the event.</param>
		/// <param name="e">Holds the event arguments.</param>
        private void OnDragLeave(object sender, EventArgs e) 
        {
            this.OnDragLeave();
        }

		/// <summary>
		/// Triggered when an item is dropped.
		/// </summary>
		/// <param name="sender">Object that triggered the event.</param>
		/// <param name="e">Holds the event arguments.</param>
        private void OnDragDrop(object sender, DragEventArgs e) 
        {
            this.OnDragDrop(e);
        }

		#endregion
    }
}

/*
 * Hosts a form built from an XML form message and lets it be edited as well as displayed, inside a
 * WinForms control that extends ConfigurableGuiControl. CreateForm parses the message, builds a
 * view whose kind depends on LayoutType, and shows it; the resulting tree of wrappers under
 * _outerWrapper is then filled from the IDataBroker model, changed by adding, removing, moving and
 * highlighting wrappers, and serialized back with GetFormMessage. Nearly every operation walks two
 * levels of that tree, the outer wrapper's children and their direct children, to push properties,
 * run named methods or attach handlers. Structural changes are bracketed by CancelLayouting and
 * ContinueLayouting on the outer wrapper, with ResetLayoutCounter used where an exception
 * interrupts them. Mouse, keyboard and value-change events from the wrapped controls are turned
 * into this control's own MouseUpInFormViewer, ControlManipulated and ValueChanged events.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;

using log4net;

using Quatenex.FentaRa.Services.Xml.Serializer;
using Quatenex.FentaRa.ConfigurableGui.UI;
using Quatenex.FentaRa.ConfigurableGui.View;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.DataServices.Interfaces;
using Quatenex.FentaRa.FormGenerator.Xml.FormMessage;

using ZenlaDex.TextArea.FormViewer.LayoutManager;
using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.TextArea.ViewConfiguration;
using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;

namespace ZenlaDex.TextArea.FormViewer
{
    /// <summary>
    /// A form viewer with two layouts: SingleLine, where wrappers are docked left to right in one
    /// strip, and a column layout, where the outer wrapper holds column wrappers that each stack
    /// their controls in rows. In design mode (CustomizingForm) it also tracks one selected wrapper
    /// by id, which the arrow and Delete keys act on.
    /// </summary>
    public class FormViewerControl: ConfigurableGuiControl
    {
        #region Static fields
        /// <summary>
        /// Logger used to trace the start and end of form creation and content updates.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.FormViewer.FormViewerControl");
		#endregion

        #region Instance fields

        /// <summary>
        /// Parsed form message from the last CreateForm call; CreateView reads its
        /// DefinitionSection, so it must be set before the view is built.
        /// </summary>
        private XmlFormMessage             _currentMessage;
        private IDataBroker                _model;
        /// <summary>
        /// Set true only after CreateForm has shown a form, and reset by Clear; UpdateContent and
        /// ClearContent do nothing while it is false.
        /// </summary>
        private bool                       _formCreated;
        private Control                    _parentControl;
        /// <summary>
        /// Design-mode flag; when true, left clicks select wrappers and newly added wrappers get
        /// drag and drop, a value refresh and the selection.
        /// </summary>
        private bool                       _customizingForm;
        private FormViewerLayouts          _layoutType;
        /// <summary>
        /// One delegate instance created in the constructor, so the same handler is attached to
        /// wrappers when laying out or adding, and detached again in Clear.
        /// </summary>
        private FvMouseUpEventHandler      _mouseUpInControlEventHandler;
        /// <summary>
        /// Id of the wrapper currently in edit mode, or null or empty when nothing is selected;
        /// always written through CurrentSelectedWrapperId so the wrappers are told of the change.
        /// </summary>
        private string                     _currentSelectedWrapperId;
        #endregion

        public event ValueChangedEventHandler ValueChanged;
        public event FvMouseUpEventHandler MouseUpInFormViewer;
        public event FvControlManipulatedEventHandler ControlManipulated;
        /// <summary>
        /// Width seen at the last single-line relayout; starting at -1 means the first resize with
        /// a form present always lays out, since no real width is -1.
        /// </summary>
        private int     _prevWidth = -1;



        #region Constructor

        public FormViewerControl()
        {
            // Scrolling is off and the control is anchored only to the top, left and right, so its
            // width follows the parent while its height is driven by OnOuterWrapperSizeChanged.
            this.AutoScroll = false;
            this.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _mouseUpInControlEventHandler = new FvMouseUpEventHandler(OnMouseUpInControl);
        }
 
        #endregion
        
       
        #region Public methods

        /// <summary>
        /// Detaches the mouse-up handler from the outer wrapper's children and their direct
        /// children before dropping all references, then resets the form state so FormLoaded
        /// returns false and a new CreateForm can start over. It reads _outerWrapper first, so a
        /// form must be loaded when it is called.
        /// </summary>
        public virtual void Clear()
        {
            foreach (IWrapper wrapper in _outerWrapper.ChildWrappers)
            {
                wrapper.SetProperty("MOUSEUPHANDLER", typeof(FvMouseUpEventHandler), null);
                if (wrapper is IComposedWrapper)
                {
                    IComposedWrapper cw = (IComposedWrapper) wrapper;
                    foreach(IWrapper child in cw.ChildWrappers)
                    {
                        child.SetProperty("MOUSEUPHANDLER", typeof(FvMouseUpEventHandler), null);
                    }
                }
            }

            _outerWrapper = null;
            _formCreated = false;
            _parentControl = null;
            _view = null;
            Parent = null;
        }

        public System.Windows.Forms.Control ParentControl
        {
            get { return _parentControl; }
            set { _parentControl = value; }
        }

        public IDataBroker Model
        {
            get { return _model; }
            set { _model = value; }
        }

        /// <summary>
        /// Switching the mode runs StartDesignMode or StopDesignMode before the flag is stored;
        /// setting the same value again does nothing, so design mode is never started or stopped
        /// twice in a row.
        /// </summary>
        public bool CustomizingForm
        {
            get { return _customizingForm; }
            set
            {
                if (_customizingForm != value)
                {
                    if (value)
                    {
                        StartDesignMode();
                    }
                    else
                    {
                        StopDesignMode();
                    }
                    _customizingForm = value;
                }
            }
        }

        /// <summary>
        /// Tests the outer wrapper rather than _formCreated, so it reports a form as soon as one
        /// exists and false after Clear.
        /// </summary>
        public bool FormLoaded
        {
            get { return (_outerWrapper != null); }
        }

        /// <summary>
        /// LayoutType must be set before this call, because CreateView picks the view kind from it.
        /// The message is loaded first since CreateView reads its definition section; only after
        /// ShowForm has run is the form marked as created.
        /// </summary>
        public IView CreateForm(String xmlMessage)
        {
            log.Info("CreateForm(): creating form from xml");
            
            _currentMessage = new XmlFormMessage();
            _currentMessage.LoadXml(xmlMessage);
            IView view = CreateView();
            
            ShowForm(view);
            _formCreated = true;

            log.Info("CreateForm(): finished creating form from xml");
            return view;
        }

        /// <summary>
        /// Each wrapper at the top two levels receives the data broker as the single argument of
        /// REFRESHVALUE and pulls its own value from it; before any form is created only the log
        /// lines run.
        /// </summary>
        public void UpdateContent()
        {
            log.Info("UpdateContent(): updating form content");

            if (_formCreated)
            {
                foreach (IWrapper wrapper in _outerWrapper.ChildWrappers)
                {
                    wrapper.ExecuteMethod("REFRESHVALUE", new Type[] { typeof(object) }, new object[] { _model });
                    if (wrapper is IComposedWrapper)
                    {
                        IComposedWrapper cw = (IComposedWrapper)wrapper;
                        foreach (IWrapper child in cw.ChildWrappers)
                            child.ExecuteMethod("REFRESHVALUE", new Type[] {typeof(object)}, new object[] {_model});
                    }   
                }
            }
            log.Info("UpdateContent(): finished updating form content");
        }

	    /// <summary>
	    /// Mirrors UpdateContent but runs CLEARCONTENT without arguments, and nothing happens
	    /// before a form is created.
	    /// </summary>
	    public void ClearContent()
	    {
		    if (_formCreated)
		    {
			    foreach (IWrapper wrapper in _outerWrapper.ChildWrappers)
			    {
				    wrapper.ExecuteMethod("CLEARCONTENT");
				    if (wrapper is IComposedWrapper)
				    {
					    IComposedWrapper cw = (IComposedWrapper)wrapper;
					    foreach (IWrapper child in cw.ChildWrappers)
						    child.ExecuteMethod("CLEARCONTENT");
				    }
			    }
		    }
	    }

        /// <summary>
        /// Appends a control at the end of the form. In SingleLine the parent is the outer wrapper
        /// and the index is one past its last index, so a strip whose last index is 3 receives the
        /// new control at 4. Otherwise the parent is the last child wrapper of the outer wrapper,
        /// and the index is one past that wrapper's own last index.
        /// </summary>
        public IWrapper AddControl(string controlType, DataBindingInfo dataBinding)
        {
            string parentId = "";
            int index = 0;

            if (LayoutType == FormViewerLayouts.SingleLine)
            {
                  IndexSortedLayoutManager ism =  (IndexSortedLayoutManager) _outerWrapper.LayoutManager;
                   index = ism.LastIndex() + 1;
                     parentId = _outerWrapper.Id;
            }
            else
            {	
                IndexSortedLayoutManager ism = (IndexSortedLayoutManager)_outerWrapper.LayoutManager;
                IComposedWrapper rowWrapper = (IComposedWrapper)ism.LastWrapper();
                parentId = rowWrapper.Id;
                IndexSortedLayoutManager rowWrapperIsm = (IndexSortedLayoutManager)rowWrapper.LayoutManager;
                index = rowWrapperIsm.LastIndex() + 1;
            }
            IWrapper wrapper = AddControl(controlType, dataBinding,parentId , index);
            return wrapper;
        }

        /// <summary>
        /// Both the control type and the parent id are required; empty or null values throw before
        /// any wrapper is touched.
        /// </summary>
        public IWrapper AddControl(string controlType, DataBindingInfo dataBinding, string parentId, int index)
        {
            if (controlType == null || controlType.Length == 0)
            {
                throw new Exception("CONTROL CAN NOT BE ADDED - Please specify the type of control to add");
            }
            if (parentId == null || parentId.Length == 0)
            {
                throw new Exception("CONTROL CAN NOT BE ADDED - Please specify the parentId.");
            }

            // A null binding gives an empty retrieval path, so the control is created unbound.
            string dataBindingString = (dataBinding != null) ? dataBinding.ToXmlString() : "";

            // The parent is searched recursively from the outer wrapper and cast to a composed
            // wrapper, since only those can hold children.
            IComposedWrapper parent = (IComposedWrapper)_outerWrapper.FindWrapperWithId(parentId, true);
            IControlDefinition controlDef = ViewFactory.CreateControlDefinition(controlType, ControlDefinitionsFactory.ControlDefinitions);
            IWrapper wrapper = null;
            // When no definition exists for controlType, nothing is added and null is returned.
            if (controlDef != null)
            {
                controlDef.SetProperty("VALUERETRIEVALPATH", typeof(string), dataBindingString);
                // The last argument tells the factory whether the wrapper is meant for the
                // single-line layout, matching the Context property.
                wrapper = WrapperFactory.Create(controlDef, parent, _id, (LayoutType == FormViewerLayouts.SingleLine));
                AddControl(wrapper, parent, index);
            }

            return wrapper;
        }

        public void RemoveControl(string wrapperId)
        {
            RemoveControl(wrapperId, true);
        }

        /// <summary>
        /// With disposeChildControls false the wrapper is detached but kept usable, which
        /// MoveWrapperToNewParent relies on when it re-inserts the same wrapper elsewhere. An
        /// unknown id removes nothing but still continues layouting.
        /// </summary>
        public void RemoveControl(string wrapperId, bool disposeChildControls)
        {
             try
             {
                 _outerWrapper.CancelLayouting();
                 IWrapper wrapperToBeRemoved = _outerWrapper.FindWrapperWithId(wrapperId, true);
                 if (wrapperToBeRemoved != null)
                 {
                    wrapperToBeRemoved.Reset(disposeChildControls);
                    // INDEX is read before the wrapper leaves its parent, because the layout
                    // manager removes its entry by that index rather than by wrapper.
                    int rowIndex = (int)wrapperToBeRemoved.GetProperty("INDEX", typeof(int));
                    IComposedWrapper parent = wrapperToBeRemoved.ParentWrapper;
                    parent.RemoveChildWrapper(wrapperToBeRemoved);
                    IndexSortedLayoutManager ism2 = (IndexSortedLayoutManager)parent.LayoutManager;
                    ism2.RemoveChildWrapper(rowIndex);
                }
                _outerWrapper.ContinueLayouting();
            }
            catch (Exception)
            {
                // Any exception skips ContinueLayouting, so the layout counter is reset instead to
                // leave the outer wrapper able to lay out again.
                _outerWrapper.ResetLayoutCounter();
            }
        }

        /// <summary>
        /// Goes through the property setter, so the previous wrapper is unselected and the new one
        /// selected.
        /// </summary>
        public void SelectControl(string wrapperId)
	    {
	        CurrentSelectedWrapperId = wrapperId;
	    }

        /// <summary>
        /// The highlight is stored as a wrapper property and, when the wrapped control implements
        /// IHighlightable, also set on the control itself. An unknown id leaves wrapperToHighlight
        /// null, so the next call throws and the catch branch resets the layout counter.
        /// </summary>
        public void HighlightControl(string wrapperId, bool highlight)
        {
            try
            {
                 _outerWrapper.CancelLayouting();
                IWrapper wrapperToHighlight = _outerWrapper.FindWrapperWithId(wrapperId, true);
                wrapperToHighlight.SetProperty("HIGHLIGHT", typeof(bool), highlight);
                ZenlaDex.TextArea.FormViewer.Controls.IHighlightable highlightableControl = wrapperToHighlight.WrappedControl as ZenlaDex.TextArea.FormViewer.Controls.IHighlightable;
            	if (highlightableControl != null)
            	{
            		highlightableControl.Highlight = highlight;
            	}
                _outerWrapper.ContinueLayouting();
            }
            catch (Exception)
            {
                _outerWrapper.ResetLayoutCounter();
            }
        }

        /// <summary>
        /// The layout type is passed along so the serialized message matches the kind of view that
        /// was built.
        /// </summary>
        public String GetFormMessage()
        {
            return ViewFactory.SerializeView(_outerWrapper.View, LayoutType);
        }

        public FormViewerLayouts LayoutType
        {
            get { return _layoutType; }
            set { _layoutType = value; }
        }

        /// <summary>
        /// The same Hashtable is handed to every wrapper at the top two levels, and each one adds
        /// its own data codes to it through COLLECTDATACODE; the table holds whatever they added.
        /// </summary>
        public Hashtable GetDatabindingsInForm()
        {
            Hashtable list = new Hashtable();
            foreach( IWrapper wrapper in _outerWrapper.ChildWrappers )
            {
                wrapper.ExecuteMethod("COLLECTDATACODE", new Type[] { typeof(Hashtable) }, new object[] { list });
                if (wrapper is IComposedWrapper)
                {
                    IComposedWrapper cw = (IComposedWrapper)wrapper;
                    foreach (IWrapper child in cw.ChildWrappers)
                        child.ExecuteMethod("COLLECTDATACODE", new Type[] {typeof(Hashtable)}, new object[] {list});
                }
            }
            return list;
        }

        /// <summary>
        /// Works like GetDatabindingsInForm, with each wrapper appending the ids of its highlighted
        /// controls to one shared ArrayList.
        /// </summary>
        public ArrayList GetHighlightedControlIdsInForm()
        {
            ArrayList list = new ArrayList();
            foreach (IWrapper wrapper in _outerWrapper.ChildWrappers)
            {
                wrapper.ExecuteMethod("COLLECTHIGHLIGHTEDCONTROLS", new Type[] { typeof(ArrayList) }, new object[] { list });
                if (wrapper is IComposedWrapper)
                {
                    IComposedWrapper cw = (IComposedWrapper)wrapper;
                    foreach (IWrapper child in cw.ChildWrappers)
                        child.ExecuteMethod("COLLECTHIGHLIGHTEDCONTROLS", new Type[] { typeof(ArrayList) }, new object[] { list });
                }
            }
            return list;
        }
         

        /// <summary>
        /// Forwards the operation to the wrapper with the given id, searched recursively; an
        /// unknown id is ignored.
        /// </summary>
        public void PerformOperationOnInnerControl(ControlOperations ctrlOperation, string controlId)
        {
            IWrapper wrapperToBeRemoved = _outerWrapper.FindWrapperWithId(controlId, true);
            if (wrapperToBeRemoved != null)
            {
                wrapperToBeRemoved.ExecuteMethod("PERFORMCONTROLOPERATION", new Type[] { typeof(ControlOperations) }, new object[] { ctrlOperation });
        }
        }


        #endregion
        
        #region Protected methods

        /// <summary>
        /// Control definitions are required because both view factories build controls from them.
        /// </summary>
        protected IView CreateView()
        {
            if (ControlDefinitionsFactory.ControlDefinitions == null)
            {
                throw new Exception("Create the controldefinitions before creating a form");
            }

            // The single-line layout uses the patient-info view; every other layout uses the
            // general view factory.
            if (LayoutType == FormViewerLayouts.SingleLine)
            {
                return ViewFactory.CreatePatientInfoView(_currentMessage.DefinitionSection, ControlDefinitionsFactory.ControlDefinitions);
            }
            else
            {
                return ViewFactory.Create(_currentMessage.DefinitionSection, ControlDefinitionsFactory.ControlDefinitions);
            }
        }

        /// <summary>
        /// The context object is a boxed bool, true only for the single-line layout.
        /// </summary>
        protected override object Context
        {
            get
            {
                return (LayoutType == FormViewerLayouts.SingleLine);
            }
        }

        /// <summary>
        /// Inserts an already built wrapper into parentWrapper at the given index, sizing it for
        /// the layout first and setting its properties once the size is known.
        /// </summary>
        protected void AddControl(IWrapper wrapperToAdd, IComposedWrapper parentWrapper, int index)
        {
            if (parentWrapper == null)
            {
                throw new Exception("CONTROL CAN NOT BE ADDED - parentWrapper can not be null");
            }
            _outerWrapper.CancelLayouting();

            if (LayoutType == FormViewerLayouts.SingleLine)
            {
                // In a single line every control takes the viewer's full height and only its width
                // varies.
                wrapperToAdd.PreferredHeight = Height;
            }
            else   // single column 
            {
                // In a column the control fills the column's width and keeps its own height.
                wrapperToAdd.PreferredSize = new Size( parentWrapper.PreferredWidth, wrapperToAdd.WrappedControl.Height);

            }
            wrapperToAdd.SetProperties();

            if (LayoutType == FormViewerLayouts.SingleLine)
            {
                // The wrapper is added to the parent and also inserted into the parent's layout
                // manager at the index; the manager is cast to DockLeftLM here and to RowLM in the
                // other branch.
                parentWrapper.AddChildWrapper(wrapperToAdd);
                DockLeftLM dockleftLm = (DockLeftLM) parentWrapper.LayoutManager;
                dockleftLm.AddChildWrapper(wrapperToAdd, index);
                // no need to redo the layout in this case
            }
            else
            {
                parentWrapper.AddChildWrapper(wrapperToAdd);
                RowLM rowLm = (RowLM) parentWrapper.LayoutManager;
                rowLm.AddChildWrapper(wrapperToAdd, index);
                // Only the row layout needs a recalculation of the parent after insertion.
                parentWrapper.RecalculateLayout();
            }
			// The handler is set again on every wrapper at the top two levels, not just the new
			// one, which covers a newly added wrapper at either level.
			foreach (IWrapper wrapper in _outerWrapper.ChildWrappers)
			{
				wrapper.SetProperty("MOUSEUPHANDLER", typeof(FvMouseUpEventHandler), _mouseUpInControlEventHandler);
				if (wrapper is IComposedWrapper)
				{
					IComposedWrapper cw = (IComposedWrapper)wrapper;
					foreach (IWrapper child in cw.ChildWrappers)
						child.SetProperty("MOUSEUPHANDLER", typeof(FvMouseUpEventHandler), _mouseUpInControlEventHandler);
				}
			}



            // In design mode a new wrapper joins in at once: it gets drag and drop, loads its
            // value from the model and becomes the selected wrapper, which unselects the previous
            // one.
            if (_customizingForm)
            {
                wrapperToAdd.SetProperty("ENABLEDRAGDROP", typeof(bool), _customizingForm);
                wrapperToAdd.ExecuteMethod("REFRESHVALUE", new Type[] {typeof(object)}, new object[] {_model});
                string id = wrapperToAdd.Id;
                CurrentSelectedWrapperId = id;
            }
			_outerWrapper.ContinueLayouting();
        }
        #endregion

        #region Operations
        /// <summary>
        /// Arrow keys move the selected wrapper: in SingleLine all four arrows shift it within its
        /// parent, while in ColumnLayout only Left and Right act, moving it to a neighbouring
        /// column. Delete removes it in any layout. The key is always passed on to the base class
        /// afterwards.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            FvControlManipulatedEventArgs arg;
            switch (keyData)
            {
                case Keys.Up:
                    if (LayoutType == FormViewerLayouts.SingleLine) 
                    {
                        MoveWrapperInParent(- 1);
                    }
                    break;
                case Keys.Down:
                    if (LayoutType == FormViewerLayouts.SingleLine)
                    {
                        MoveWrapperInParent(+ 1);
                    }
                    break;
                case Keys.Left:
                    if (LayoutType == FormViewerLayouts.SingleLine)
                    {
                        MoveWrapperInParent(-1);
                    }
                    else if (LayoutType == FormViewerLayouts.ColumnLayout)
                    {
                        MoveWrapperToNewParent(-1);
                    }
                    break;
                case Keys.Right:
                    if (LayoutType == FormViewerLayouts.SingleLine)
                    {
                        MoveWrapperInParent(1);
                    }
                    else if (LayoutType == FormViewerLayouts.ColumnLayout)
                    {
                        MoveWrapperToNewParent(1);
                    }
                    break;
                case Keys.Delete:
                    RemoveControl(CurrentSelectedWrapperId);
                    if (ControlManipulated != null)
                    {
                        // The event carries the id of the wrapper just removed, since
                        // RemoveControl does not change the stored selection.
                        arg = new FvControlManipulatedEventArgs(CurrentSelectedWrapperId, Operations.remove);
                        ControlManipulated(this, arg);
                    }
                    break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// direction is the step passed to SwitchPosition, -1 toward the start and +1 toward the
        /// end. A null or empty selection returns before CancelLayouting, so layouting is only
        /// cancelled when it will also be continued.
        /// </summary>
        protected void MoveWrapperInParent(int direction)
        {
            if (CurrentSelectedWrapperId == null)
            {
                return;
            }
           
            if (CurrentSelectedWrapperId.Length == 0)
            {
                return;
            }
            _outerWrapper.CancelLayouting();

            IWrapper wrapperToMove = _outerWrapper.FindWrapperWithId(CurrentSelectedWrapperId, true);
            if (wrapperToMove != null)
            {
                IComposedWrapper parent = wrapperToMove.ParentWrapper;
                IndexSortedLayoutManager ism = (IndexSortedLayoutManager)parent.LayoutManager;
                ism.SwitchPosition(CurrentSelectedWrapperId, direction);
            }

            _outerWrapper.ContinueLayouting();
        }

        /// <summary>
        /// The wrapper's position is taken in screen coordinates before it is detached, because the
        /// new column's RowLM turns that vertical position into a row index. The inner
        /// RemoveControl and AddControl each cancel and continue layouting themselves, nested
        /// inside this method's own pair.
        /// </summary>
        protected void MoveWrapperToNewParent(int direction)
        {
            _outerWrapper.CancelLayouting();
            try
            {
                IWrapper wrapperToMove = _outerWrapper.FindWrapperWithId(CurrentSelectedWrapperId, true);
                IComposedWrapper parent = wrapperToMove.ParentWrapper;
                // The wrapper's location is relative to its parent, so it is converted through the
                // parent control's PointToScreen.
                Point posInScreenCoord = parent.WrapperControl.PointToScreen(wrapperToMove.WrapperControl.Location);
                ColumnLM columnLm = (ColumnLM)_outerWrapper.LayoutManager;
                // FindColumn is given the current column and the direction; when there is no
                // column that way, null is returned and the wrapper stays where it is.
                IComposedWrapper newColumn = (IComposedWrapper)columnLm.FindColumn(parent, direction);
                if (newColumn != null)
                {
                    // false keeps the wrapper's child controls undisposed so the same wrapper can
                    // be added to the new column.
                    RemoveControl(CurrentSelectedWrapperId, false);
                    RowLM rowLm = (RowLM)newColumn.LayoutManager;
                    int rowIndex = rowLm.RowIndexForYPos(posInScreenCoord);
                    AddControl(wrapperToMove, newColumn, rowIndex);
                }
                else
                {
                    Console.WriteLine("MOVE NOT POSSIBLE");
                }
                _outerWrapper.ContinueLayouting();
            }
            catch (Exception)
            {
                _outerWrapper.ResetLayoutCounter();
            }
        }

        /// <summary>
        /// Adds each control's Left and Top while climbing the parent chain until ancestor is
        /// reached. A click at (5, 5) in a control at (10, 20) inside a panel at (100, 0) that sits
        /// in the ancestor gives (115, 25). If the chain ends before the ancestor, the offsets
        /// summed so far are returned.
        /// </summary>
        protected Point GetPointRelativeToAncestor(Point pos, Control currentCtrl, Control ancestor)
        {
            while(currentCtrl != ancestor)
            {
                Control parent = currentCtrl.Parent;
                if (parent == null)
                {
                    return pos;
                }
                pos = new Point(pos.X + currentCtrl.Left, pos.Y + currentCtrl.Top);
                currentCtrl = parent;
            }

            return pos;
        }

        /// <summary>
        /// Right-button releases are passed up as MouseUpInFormViewer with the position translated
        /// into this control's coordinates and this control as the catcher. A left-button release,
        /// only in design mode and only on a control that supports Select, selects it, focuses it
        /// and raises ControlManipulated. When both buttons are reported, only the right-button
        /// branch runs.
        /// </summary>
        protected void OnMouseUpInControl(Object sender, FvMouseUpEventArgs cmea)
        {
            if ((cmea.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                // Let parent control handle the mouse click
                if (MouseUpInFormViewer != null)
                {
                    FvMouseUpEventArgs eventArgs = new FvMouseUpEventArgs();
                    eventArgs.Control = cmea.Control;
                    eventArgs.Button = cmea.Button;
                    eventArgs.ControlId = cmea.ControlId;
                    eventArgs.SupportedControlOperations = cmea.SupportedControlOperations;
                    Point posRelToThis = GetPointRelativeToAncestor(cmea.ClickPosition, cmea.ControlThatCatchedTheClick, this);
                    eventArgs.ClickPosition = posRelToThis;
                    eventArgs.ControlThatCatchedTheClick = this;
                    MouseUpInFormViewer(this, eventArgs);
                }
            }
            else
            {
                if ((cmea.Button & MouseButtons.Left) == MouseButtons.Left)
                {
                    if (_customizingForm)
                    {
                        if ((cmea.SupportedControlOperations & ControlOperations.Select) == ControlOperations.Select)
                        {
                            CurrentSelectedWrapperId = cmea.ControlId;
                            if (CurrentSelectedWrapperId == cmea.ControlId)
                            {
                                cmea.Control.Focus();
                                if (ControlManipulated != null)
                                {
                                    FvControlManipulatedEventArgs arg = new FvControlManipulatedEventArgs(CurrentSelectedWrapperId, Operations.select);
                                    ControlManipulated(this, arg);
                                }
                            }
                        }
                    } 
                }
            }
        }

        /// <summary>
        /// Current selected wrapper is the wrapper for which the formviewer control is in edit mode
        /// </summary>
        protected string CurrentSelectedWrapperId
        {
            get { return _currentSelectedWrapperId; }
            set
            {
                // Nothing happens when the id is unchanged. Otherwise the old wrapper is
                // unselected and the new one selected, each only if it still exists in the tree,
                // and a null or empty value just clears the selection.
                if (_currentSelectedWrapperId != value)
                {
                    if (_currentSelectedWrapperId != null && _currentSelectedWrapperId.Length > 0)
                    {
                        IWrapper previousSelectedWrapper = _outerWrapper.FindWrapperWithId(_currentSelectedWrapperId, true);
    				    if (previousSelectedWrapper != null)
   				        {
                             previousSelectedWrapper.ExecuteMethod("UNSELECTCONTROL");
    				    }
                    }

                    if (value != null && value.Length > 0)
                    {
                        IWrapper currentSelectedWrapper = _outerWrapper.FindWrapperWithId(value, true);
                        if (currentSelectedWrapper != null)
                        {
                            currentSelectedWrapper.ExecuteMethod("SELECTCONTROL");
                        }
                    }
                    _currentSelectedWrapperId = value;
                }
            }
        }
        #endregion

        #region Miscellaneous

        /// <summary>
        /// Handles releases on the viewer's own surface, outside any wrapped control, so the event
        /// names no control or id and offers no operations.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (MouseUpInFormViewer != null)
            {
                FvMouseUpEventArgs eventArgs = new FvMouseUpEventArgs();
                eventArgs.Button = e.Button;
                eventArgs.ClickPosition = new Point(e.X, e.Y);
                eventArgs.ControlThatCatchedTheClick = this;
                eventArgs.Control = null;
                eventArgs.ControlId = null;
                eventArgs.SupportedControlOperations = ControlOperations.None;
                MouseUpInFormViewer(this, eventArgs);
            }
        }

        private string GetXmlStringFromFile(string fileName)
        {
            string s = fileName;
            FileStream fs = new FileStream(s, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, Encoding.UTF8);
            string sXML = sr.ReadToEnd();

            fs.Close();
            sr.Close();
            return sXML;
        }


        /// <summary>
        /// Enables drag and drop on the outer wrapper and on the top two levels of wrappers below
        /// it.
        /// </summary>
        private void StartDesignMode()
        {
            _outerWrapper.SetProperty("ENABLEDRAGDROP", typeof(bool), true);
            foreach (IWrapper wrapper in _outerWrapper.ChildWrappers)
            {
                wrapper.SetProperty("ENABLEDRAGDROP", typeof(bool), true);
                if (wrapper is IComposedWrapper)
                {
                    IComposedWrapper cw = (IComposedWrapper)wrapper;
                    foreach (IWrapper child in cw.ChildWrappers)
                        child.SetProperty("ENABLEDRAGDROP", typeof(bool), true);
                }
            }
        }

        /// <summary>
        /// Reverses StartDesignMode on the same wrappers and then clears the selection, so no
        /// wrapper stays in edit mode after design mode ends.
        /// </summary>
        private void StopDesignMode()
        {

            _outerWrapper.SetProperty("ENABLEDRAGDROP", typeof(bool), false);
            foreach (IWrapper wrapper in _outerWrapper.ChildWrappers)
            {
                wrapper.SetProperty("ENABLEDRAGDROP", typeof(bool), false);
                if (wrapper is IComposedWrapper)
                {
                    IComposedWrapper cw = (IComposedWrapper)wrapper;
                    foreach (IWrapper child in cw.ChildWrappers)
                        child.SetProperty("ENABLEDRAGDROP", typeof(bool), false);
                }
            }
            CurrentSelectedWrapperId = null;
        }
        #endregion

        #region EVENT-RELATED METHODS

        /// <summary>
        /// Raises ValueChanged only when someone listens, passing the value retrieval property info
        /// from the plugin's event args, or null when the event came with other args.
        /// </summary>
        private void OnControlValueChanged(object sender, System.EventArgs ea)
        {
            if (ValueChanged != null)
            {
                object valueRetrievalPath;
                if (ea is Plugins.ValuePlugin.ValueChangedEventArgs)
                {
                    Plugins.ValuePlugin.ValueChangedEventArgs valueChangedArgs = (Plugins.ValuePlugin.ValueChangedEventArgs)ea;
                    valueRetrievalPath = valueChangedArgs.ValueRetrievalPropInfos;
                }
                else
                {
                    valueRetrievalPath = null;
                }
                    
                ValueChanged(this, new ValueChangedEventArgs(valueRetrievalPath));
            }
        }

        /// <summary>
        /// Fixes the dimension that does not grow: the width for a single line and the height for
        /// columns. After the base call the outer wrapper's children are sorted by index, and in
        /// ColumnLayout each column's children as well.
        /// </summary>
        protected override  void OnBeforeFormLayouting()
        {
            if (LayoutType == FormViewerLayouts.SingleLine)
            {
                _outerWrapper.PreferredWidth = Width;
            }
            else   // single column 
            {
                _outerWrapper.PreferredHeight = Height;
            }
            base.OnBeforeFormLayouting();
          
            ((IndexSortedLayoutManager)_outerWrapper.LayoutManager).SortChildWrappers();
			if (LayoutType == FormViewerLayouts.ColumnLayout)
			{
	            foreach (IWrapper wrapper in _outerWrapper.ChildWrappers)
	            {
		            ((IndexSortedLayoutManager)wrapper.LayoutManager).SortChildWrappers();
	            }
	        }
            // Keeps this control's height tracking the outer wrapper through
            // OnOuterWrapperSizeChanged.
            _outerWrapper.WrapperControl.SizeChanged += new EventHandler(OnOuterWrapperSizeChanged);
  

			// Attaches the shared mouse-up handler to the top two levels so clicks in wrapped
			// controls reach OnMouseUpInControl.
			foreach (IWrapper wrapper in _outerWrapper.ChildWrappers)
			{
				wrapper.SetProperty("MOUSEUPHANDLER", typeof(FvMouseUpEventHandler), _mouseUpInControlEventHandler);
				if (wrapper is IComposedWrapper)
				{
					IComposedWrapper cw = (IComposedWrapper)wrapper;
					foreach (IWrapper child in cw.ChildWrappers)
						child.SetProperty("MOUSEUPHANDLER", typeof(FvMouseUpEventHandler), _mouseUpInControlEventHandler);
				}
			}
        }

        /// <summary>
        /// Value-change handlers are added to the top two levels before the base class finishes its
        /// layout step.
        /// </summary>
        protected override void OnAfterFormLayouting()
        {
            foreach (IWrapper wrapper in _outerWrapper.ChildWrappers)
            {
                wrapper.AddEventHandler("VALUECHANGED", new System.EventHandler(OnControlValueChanged));
                if (wrapper is IComposedWrapper)
                {
                    IComposedWrapper cw = (IComposedWrapper)wrapper;
                    foreach (IWrapper child in cw.ChildWrappers)
                        child.AddEventHandler("VALUECHANGED", new System.EventHandler(OnControlValueChanged));
                }
            }

            base.OnAfterFormLayouting();
        }

        /// <summary>
        /// The outer wrapper sets the height, so this control grows or shrinks to fit the laid-out
        /// form.
        /// </summary>
        private void OnOuterWrapperSizeChanged(Object sender, EventArgs e)
        {
            Height = _outerWrapper.WrapperControl.Height;
        }
        #endregion


        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Without a loaded form there is nothing to lay out, and only the single-line layout
            // reacts to resizing here.
            if (_outerWrapper != null)
            {
                if (LayoutType == FormViewerLayouts.SingleLine)
                {
                    // we use this condition in order to trigger the layout work only in case of width change 
                    //otherwise the following CONSTANT resize loop can happen
                    //  --------------    width extension      --------> resize call ---
                    // |  ---------                                                   |
                    // |           |<-- contract --< resize <- extension too big <----|
                    // |                                                              |
                    //  -> ... layout ...... resize loop .....  ...
                    if (Width != _prevWidth)
                    {
                        _prevWidth = Width;
                        _outerWrapper.PreferredWidth = Width;
                        _outerWrapper.DoLayout();
                    }
                }
            }
        }
    }
}

/*
 * Turns mouse-up clicks on a wrapped form control into requests for the form viewer, and applies
 * the selection and edit-mode operations sent back. Initialize hooks one shared handler onto the
 * control and its clickable child controls, and RemoveEventHandlers unhooks it from the same
 * controls. The handler does nothing until a MouseUpHandler is set. Each click reports which
 * operations the control currently supports, and Select, UnSelect and PerformControlOperation
 * change its colors or interaction mode. AddSupportedMembers publishes these members under string
 * keys.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;
using ZenlaDex.Clinical.Data;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Instrumentation;
using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.Framework;

using ZenlaDex.TextArea.FormViewer.Plugins.HighlightPlugins;

namespace ZenlaDex.TextArea.FormViewer.Plugins.SelectControl {
    /// <summary>
    /// Supported MEMBERS
    /// MOUSEUPHANDLER : FvMouseUpEventHandler
    /// UNSELECTCONTROL : void
    /// SELECTCONTROL : void
    /// PERFORMCONTROLOPERATION : void (ControlOperations)
    /// </summary>
    public class ControlClickPlugin : AbstractPlugin {
        #region fields
        protected Control _wrappedControl;
        protected FvMouseUpEventHandler _mouseUpEventHandler;
        protected MouseEventHandler _mouseUpCoreEventHandler;

        protected string _wrapperId;
        #endregion fields

        #region constructors
        public ControlClickPlugin(IWrapper wrapper)
            : base(wrapper) {
            // The wrapped control is captured once here and used by every later call.
            _wrappedControl = wrapper.WrappedControl;
        }
        #endregion constructors

        #region overridden methods
        public override void Initialize() {
            _wrapperId = base.Wrapper.Id;

            // One delegate instance is kept so DetachMouseUpHandlers removes exactly what was
            // added.
            _mouseUpCoreEventHandler = new MouseEventHandler(OnMouseUpCore);
            AttachMouseUpHandlers();
        }

        public override void RemoveEventHandlers() {
            DetachMouseUpHandlers();
        }
        #endregion overridden methods

        #region event handling
        public FvMouseUpEventHandler MouseUpHandler {
            get { return _mouseUpEventHandler; }
            set { _mouseUpEventHandler = value; }
        }
        #endregion event handling

        #region 
        /// <summary>
        /// Grey4 background with black text marks the selection, the same colors as
        /// ControlOperations.Select.
        /// </summary>
        public void Select() {
            _wrappedControl.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey4;
            _wrappedControl.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Black;
        }

        /// <summary>
        /// Color.Empty clears the explicit colors, so WinForms falls back to the colors inherited
        /// from the parent.
        /// </summary>
        public void UnSelect() {
            _wrappedControl.BackColor = Color.Empty;
            _wrappedControl.ForeColor = Color.Empty;
        }
        #endregion 

        #region
        /// <summary>
        /// StartEditMode and StopEditMode switch a clickable control's mode, and CancelEditMode
        /// also returns it to NormalMode. Select and Unselect recolor exactly as Select and
        /// UnSelect do. Controls without IClickableControl ignore the edit operations, and a value
        /// matching no single case does nothing.
        /// </summary>
        public void PerformControlOperation(ControlOperations operation) {
            try {
                switch (operation) {
                case ControlOperations.StartEditMode:
                if (_wrappedControl is IClickableControl) {
                    ((IClickableControl)_wrappedControl).InteractionMode = ControlInteractionModes.EditMode;
                }
                break;

                case ControlOperations.StopEditMode:
                if (_wrappedControl is IClickableControl) {
                    ((IClickableControl)_wrappedControl).InteractionMode = ControlInteractionModes.NormalMode;
                }
                break;

                case ControlOperations.CancelEditMode:
                if (_wrappedControl is IClickableControl) {
                    ((IClickableControl)_wrappedControl).InteractionMode = ControlInteractionModes.NormalMode;
                }
                break;

                case ControlOperations.Select:
                _wrappedControl.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey4;
                _wrappedControl.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Black;
                break;

                case ControlOperations.Unselect:
                _wrappedControl.BackColor = Color.Empty;
                _wrappedControl.ForeColor = Color.Empty;
                break;
                }
            }
            catch (Exception) {
                throw;
            }
        }
        #endregion

        #region mouse up processing
        /// <summary>
        /// Children are read from ClickableChildControls here and read again when detaching, so
        /// that list must stay the same in between or some children keep the handler.
        /// </summary>
        private void AttachMouseUpHandlers() {
            _wrappedControl.MouseUp += _mouseUpCoreEventHandler;

            if (_wrappedControl is IClickableControl) {
                foreach (Control child in ((IClickableControl)_wrappedControl).ClickableChildControls) {
                    child.MouseUp += _mouseUpCoreEventHandler;
                }
            }
        }

        private void DetachMouseUpHandlers() {
            _wrappedControl.MouseUp -= _mouseUpCoreEventHandler;

            if (_wrappedControl is IClickableControl) {
                foreach (Control child in ((IClickableControl)_wrappedControl).ClickableChildControls) {
                    child.MouseUp -= _mouseUpCoreEventHandler;
                }
            }
        }

        /// <summary>
        /// Reports the click only when a MouseUpHandler has been set; sender, the control that
        /// raised MouseUp, may be a child such as a DropDownControl's label.
        /// </summary>
        private void OnMouseUpCore(object sender, MouseEventArgs e) {
            if (_mouseUpEventHandler != null) {
                FvMouseUpEventArgs args = new FvMouseUpEventArgs();

                args.Control = (Control)sender;
                args.Button = e.Button;

                string wrapperID = base.Wrapper.Id;
                args.ControlId = wrapperID;


                // Describe the operations that should be possible on the control.
                args.SupportedControlOperations = ControlOperations.Select;

                // Select is always offered; a control supporting EditMode adds StopEditMode while
                // editing and StartEditMode otherwise. Example: a DropDownControl supports only
                // NormalMode and yields just Select.
                if (_wrappedControl is IClickableControl) {
                    IClickableControl clickableControlInterface = (IClickableControl)(_wrappedControl);

                    if (clickableControlInterface.SupportsInteractionMode(ControlInteractionModes.EditMode)) {
                        if (clickableControlInterface.InteractionMode == ControlInteractionModes.EditMode) {
                            args.SupportedControlOperations |= ControlOperations.StopEditMode;
                        }
                        else {
                            args.SupportedControlOperations |= ControlOperations.StartEditMode;
                        }
                    }
                }


                // MouseUp coordinates are relative to the sender, not necessarily to the wrapped
                // control.
                args.ClickPosition = new Point(e.X, e.Y);
                args.ControlThatCatchedTheClick = (Control)sender;

                _mouseUpEventHandler(this, args);
            }
        }
        #endregion mouse up processing

        #region
        /// <summary>
        /// Each key maps to a member name and its parameter types: MOUSEUPHANDLER names the
        /// MouseUpHandler property, the others name methods, and PERFORMCONTROLOPERATION takes one
        /// ControlOperations.
        /// </summary>
        protected override void AddSupportedMembers() {
            Handles(
              "MOUSEUPHANDLER"
            , "MouseUpHandler"
            , new System.Type[] { typeof(FvMouseUpEventHandler) }
            );
            Handles(
              "UNSELECTCONTROL"
            , "UnSelect"
            , new System.Type[] { }
            );
            Handles(
              "SELECTCONTROL"
            , "Select"
            , new System.Type[] { }
            );
            Handles(
              "PERFORMCONTROLOPERATION"
            , "PerformControlOperation"
            , new System.Type[] { typeof(ControlOperations) }
            );
        }
        #endregion
    }
}

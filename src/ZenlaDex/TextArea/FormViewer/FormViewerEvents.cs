/*
 * Defines two event-argument types for the form viewer: a mouse-up record whose public fields
 * callers fill in directly, and a control-manipulated record whose values are fixed at
 * construction.
 */
using ZenlaDex.TextArea.ViewConfiguration;
using System.Windows.Forms;
using System.Drawing;

namespace ZenlaDex.TextArea.FormViewer
{
    public class FvMouseUpEventArgs
    {
        public Control Control;
        public string ControlId;
        public ControlOperations SupportedControlOperations;
        public System.Windows.Forms.MouseButtons Button;
        public System.Drawing.Point ClickPosition;
        public Control ControlThatCatchedTheClick;
    }

    public class FvControlManipulatedEventArgs
    {
        private string _controlWrapperId;
        /// <summary>
        /// Both values are set only here and are exposed through read-only properties, so an
        /// instance cannot change after it is created.
        /// </summary>
        public FvControlManipulatedEventArgs(string controlWrapperId, Operations oper)
        {
            this._controlWrapperId = controlWrapperId;
            this._operation = oper;
        }

        public string ControlWrapperId {
            get { return _controlWrapperId; }
        }

        private Operations _operation;
        public Operations Operation
        {
            get { return _operation; }
        }

    }

}

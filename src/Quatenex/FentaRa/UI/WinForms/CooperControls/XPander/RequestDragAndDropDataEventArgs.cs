/*
 * Event data pairing the XPander being dragged, which is fixed at construction, with a settable
 * data object that handlers can supply for the raiser to read back.
 */
namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{

    public class RequestDragAndDropDataEventArgs : System.EventArgs
    {
        #region Fields

        /// <summary>
        /// Stays null if no handler assigns DragAndDropData, so the raiser must allow for a null
        /// result.
        /// </summary>
        private object _dragAndDropData;
        private XPander _xp;
        #endregion

        #region Public Constructors

        public RequestDragAndDropDataEventArgs(XPander draggedXPander)
        {
            _xp = draggedXPander;
        }

        #endregion

        #region Public Properties

        public object DragAndDropData
        {
            get
            {
                return _dragAndDropData;
            }
            set
            {
                _dragAndDropData = value;
            }
        }

        public XPander DraggedXPander
        {
            get
            {
                return _xp;
            }
        }

        #endregion
    }
}

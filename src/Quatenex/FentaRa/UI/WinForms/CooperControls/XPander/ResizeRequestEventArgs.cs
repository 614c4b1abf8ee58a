/*
 * Immutable event data carrying a requested height, which is set once in the constructor and
 * exposed read-only.
 */
namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
    public class ResizeRequestEventArgs : System.EventArgs
    {
        #region Fields

        private int _requestedHeight;

        #endregion

        #region Public Constructors

        public ResizeRequestEventArgs(int requestedHeight)
        {
            // Stored without any range check, so zero or negative values reach handlers unchanged.
            _requestedHeight = requestedHeight;
        }

        #endregion

        #region Public Properties

        public int RequestedHeight
        {
            get
            {
                return _requestedHeight;
            }
        }

        #endregion
    }
}

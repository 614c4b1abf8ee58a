/*
 * Event data holding a settable CancelResize flag that starts false and can be read back by the
 * raiser after handlers have run.
 */
namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{

    public class CheckResizeAllowedEventArgs : System.EventArgs
    {
        private bool _cancelResize = false;

        public CheckResizeAllowedEventArgs()
        {
        }

        public bool CancelResize
        {
            get
            {
                return _cancelResize;
            }
            set
            {
                _cancelResize = value;
            }
        }
    }
}

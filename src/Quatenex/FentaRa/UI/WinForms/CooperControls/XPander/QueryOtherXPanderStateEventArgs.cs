/*
 * Event data with one settable AllOtherXPandersAreMinimised flag that handlers can fill in for the
 * raiser to read afterwards.
 */
namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
    public class QueryOtherXPanderStateEventArgs : System.EventArgs
    {
        #region Fields

        /// <summary>
        /// This is a bool field, so it reads false unless a handler sets it.
        /// </summary>
        private bool _allOtherXPandersAreMinimised;

        #endregion

        #region Public Constructors

        public QueryOtherXPanderStateEventArgs()
        {
        }

        #endregion

        #region Public Properties

        public bool AllOtherXPandersAreMinimised
        {
            get
            {
                return _allOtherXPandersAreMinimised;
            }
            set
            {
                _allOtherXPandersAreMinimised = value;
            }
        }

        #endregion
    }
}

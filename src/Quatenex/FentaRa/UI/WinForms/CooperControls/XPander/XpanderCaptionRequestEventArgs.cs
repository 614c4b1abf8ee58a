/*
 * A caption change request whose flags say which captions should change. The one-argument
 * constructor requests only the sub caption; the two-argument constructor requests both captions.
 * All values are read-only once constructed.
 */
namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
    public class XpanderCaptionRequestEventArgs : System.EventArgs
    {
        #region Fields

        private bool _mainCaptionRequested;
        private bool _subCaptionRequested;
        private string _mainCaption;
        private string _subCaption;

        #endregion

        #region Public Constructors

        public XpanderCaptionRequestEventArgs(string subCaption)
        {
            // With the main caption not requested, MainCaption is left as an empty string.
            // Consumers should therefore test MainCaptionRequested rather than the text, since a
            // requested empty caption looks the same.
            _mainCaptionRequested = false;
            _mainCaption = "";
            _subCaptionRequested = true;
            _subCaption = subCaption;
        }
        /// <summary>
        /// Both flags are true here, so a null or empty argument is still treated as a requested
        /// caption value.
        /// </summary>
        public XpanderCaptionRequestEventArgs(string mainCaption, string subCaption)
        {
            _mainCaptionRequested = true;
            _mainCaption = mainCaption;
            _subCaptionRequested = true;
            _subCaption = subCaption;
        }

        #endregion

        #region Public Properties

        public bool SubCaptionRequested
        {
            get { return _subCaptionRequested; }
        }

        public string SubCaption
        {
            get { return _subCaption; }
        }

        public bool MainCaptionRequested
        {
            get
            {
                return _mainCaptionRequested;
            }
        }

        public string MainCaption
        {
            get
            {
                return _mainCaption;
            }
        }

        #endregion
    }
}

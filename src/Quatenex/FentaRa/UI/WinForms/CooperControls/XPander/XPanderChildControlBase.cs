#region Using Directives

using System.Windows.Forms;

#endregion

namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
    /// <summary>
    /// Base for panel content: reports height limits and raises resize and caption requests to the
    /// hosting panel.
    /// </summary>
    public class XPanderChildControlBase : UserControl, IXPanderContent
    {
        #region Fields

        /// <summary>
        /// Derived controls set these limits; otherwise both stay 0.
        /// </summary>
        protected int _minHeight = 0;   // in pixels
        protected int _maxHeight = 0;   // in pixels

        #endregion

        #region IXPanderContent members

        public int MinHeight
        {
            get
            {
                return _minHeight;
            }
        }

        public int MaxHeight
        {
            get
            {
                return _maxHeight;
            }
        }

        /// <summary>
        /// Returns caption information.
        /// </summary>
        /// <param name="mainCaptionRequested">Indicates if the caller requests a change of the main caption.</param>
        /// <param name="mainCaption">Text of the main caption.</param>
        /// <param name="subCaptionRequested">Indicates if the caller requests a change of the sub caption.</param>
        /// <param name="subCaption">Text of the sub caption.</param>
        public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested,
                                                     out string mainCaption,
                                                     out bool subCaptionRequested,
                                                     out string subCaption)
        {
            // By default no caption change is requested; override to supply captions.
            mainCaptionRequested = false;
            mainCaption = "";
            subCaptionRequested = false;
            subCaption = "";
        }

        public event ResizeRequestEventHandler ResizeRequest;
        public event XpanderCaptionRequestEventHandler XpanderCaptionRequest;

        #endregion

        #region Private methods

        /// <summary>
        /// Does nothing when no one is subscribed.
        /// </summary>
        protected void SendResizeRequest(int requestedHeight)
        {
            if (ResizeRequest != null)
                ResizeRequest(this, new ResizeRequestEventArgs(requestedHeight));
        }

        /// <summary>
        /// Only the sub caption can be requested this way; the main caption flag is always false.
        /// </summary>
        protected void SendXpanderCaptionRequest(string requestedSubCaption)
        {
            if (XpanderCaptionRequest != null)
                XpanderCaptionRequest(this, new XpanderCaptionRequestEventArgs(requestedSubCaption));
        }

        #endregion
    }
}

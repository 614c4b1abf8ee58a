/*
 * Shows the at-a-glance messages. The model loads message strings from the merged preferences.
 * Initialize places the view inside the container, which must be an XPander, and then hands the
 * model's list to the view. MessagesToShow weighs the message count together with the
 * password-expiry, license-request and demo-license options to decide whether there is anything to
 * show. ComponentContainer must be set before Initialize. After ShutDown disposes the view and
 * drops the model, ContentsRtf returns an empty string and MessagesToShow returns false.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Framework;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using log4net;

namespace ZenlaDex.AtAGlance.Contents
{
    /// <summary>
    /// Local event carrying the text of a clicked link; HandleEvent passes LinkText unchanged to
    /// the browser launcher.
    /// </summary>
    public class LinkClickedEvent
    {
        public string LinkText { get; set; }
    }

    public partial class AtAGlanceContentsController : BaseController, IHandleLocal<LinkClickedEvent>, IAtAGlanceContentsController
    {
        static readonly ILog log = LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private readonly AtAGlanceOptions atAGlanceOptions;
        private AtAGlanceContentsView view;
        private Control componentContainer;

        /// <summary>
        /// Convenience constructor that builds a fresh model and a view bound to the same options,
        /// then chains to the constructor that takes them explicitly.
        /// </summary>
        public AtAGlanceContentsController(AtAGlanceOptions atAGlanceOptions, IEventAggregator eventAggregator)
            : this(atAGlanceOptions, eventAggregator, new AtAGlanceContentsModel(), new AtAGlanceContentsView(atAGlanceOptions))
        {
            this.atAGlanceOptions = atAGlanceOptions;
        }

        /// <summary>
        /// Takes the model and view to use, which receive the controller's events.
        /// </summary>
        public AtAGlanceContentsController(AtAGlanceOptions atAGlanceOptions, IEventAggregator eventAggregator,
                                           AtAGlanceContentsModel model, AtAGlanceContentsView view)
            : base(eventAggregator, new IControllerUser[] { model, view })
        {
            this.atAGlanceOptions = atAGlanceOptions;
            Model = model;
            this.view = view;
        }

        public String ContentsRtf
        {
            get
            {
                // Gives an empty string once ShutDown has cleared the view; AtAGlanceController
                // hashes this text with the user id to detect whether the messages changed since
                // the last session.
                return view != null ? view.ContentsRtf : "";
            }
        }

        public string Messages
        {
            get;
            set;
        }

        public Control ComponentContainer
        {
            get
            {
                return componentContainer;
            }
            set
            {
                componentContainer = value;
            }
        }

        /// <summary>  
        /// True if there are messages to show in the contents view </summary>
        public bool MessagesToShow
        {
            get
            {
                if (Model == null || view == null)
                    return false;

                // Returns false only when all four hold: no messages, a negative
                // DaysToPasswordExpiry, an empty RequestedLicenseType and no demo-license message.
                // For example, zero messages with DaysToPasswordExpiry of 3 still returns true.
                return !(Model.AtAGlanceMessages.Count == 0 &&
                    atAGlanceOptions.DaysToPasswordExpiry < 0 &&
                    atAGlanceOptions.RequestedLicenseType.Length == 0 &&
                    !atAGlanceOptions.ShowDemoLicenseMessage);
            }
        }

        public AtAGlanceContentsModel Model { get; private set; }

        public override bool Initialize()
        {
            log.Info("Initialize(): setting up at a glance contents controller");

            // Load the at a glance messages from preferences.
            Model.LoadAtAGlanceMessages();

            // Add the view to a xpander.
            XPander xpanderContentsContainer = componentContainer as XPander;
            // When the container was never set or is not an XPander, the method returns false
            // without attaching the view, and the view is never initialized.
            if (xpanderContentsContainer == null)
            {
                log.Error("Initialize(): contents Container is not an XPander");
                return false;
            }
            xpanderContentsContainer.ChildControl = view;

            // The model replaced its list in LoadAtAGlanceMessages just above, so the view is
            // handed the freshly loaded messages rather than an earlier list.
            view.Data = Model.AtAGlanceMessages;
            view.Initialize();

            log.Info("Initialize(): finished setting up at a glance contents controller");

            return true;
        }

        public override void ShutDown()
        {
            if (view != null)
            {
                view.Dispose();
                view = null;
            }
            // Clearing Model makes MessagesToShow report false after shutdown.
            Model = null;

            base.ShutDown();
        }

        /// <summary>  
        /// Open the browser with the link passed by parameter</summary>
        public void HandleEvent(LinkClickedEvent e)
        {
            Framework.Utilities.LaunchBrowser(e.LinkText);
        }

    }
}

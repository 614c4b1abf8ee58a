using System;
using System.Linq;

using ZenlaDex.Framework;
using ZenlaDex.AtAGlance.Contents;
using System.Xml;
using System.Xml.Linq;
using FW = ZenlaDex.Framework;
using System.Windows.Forms;
using System.Timers;

namespace ZenlaDex.AtAGlance
{
    public class AtAGlanceController : BaseController
    {
        private readonly IAtAGlanceContentsController atAGlanceContentsController;
        private AtAGlanceRondListController atAGlanceRondListController;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.AtAGlance.AtAGlanceController");
        private IAtAGlanceView atAGlanceView;
        private readonly Random random = new Random();
        private readonly System.Timers.Timer dayTimer;

        /// <summary>
        /// Control to host the at a glance contents
        /// </summary>
        public Control ComponentContainer { get; set; }

        public AtAGlanceController(IEventAggregator eventAggregator,
                                   IAtAGlanceContentsController atAGlanceContentsController,
                                   IAtAGlanceView atAGlanceView)
            : base(eventAggregator, atAGlanceView)
        {
            // validate the params
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            if (atAGlanceContentsController == null)
            {
                throw new ArgumentNullException("atAGlanceContentsController");
            }

            if (atAGlanceView == null)
            {
                throw new ArgumentNullException("atAGlanceView");
            }

            this.atAGlanceView = atAGlanceView;
            this.atAGlanceContentsController = atAGlanceContentsController;

            UserPreferences = new UserPreferencesStore();

            dayTimer = new System.Timers.Timer { Enabled = false, AutoReset = false };
        }

        /// <summary>
        /// The user preference store (in setter injection for unit testing clarity)
        /// </summary>
        public IUserPreferences UserPreferences { private get; set; }

        public override bool Initialize()
        {
            log.Info("Initialize(): setting up at a glance controller");

            atAGlanceView.Parent = ComponentContainer;
            atAGlanceView.Parent.SizeChanged += Parent_SizeChanged;
            atAGlanceContentsController.ComponentContainer = atAGlanceView.GetContainer("MESSAGE_OF_THE_DAY");
            atAGlanceContentsController.Initialize();
            atAGlanceView.Expanded = false;
            atAGlanceView.FlagNewMessages = false;

            if (atAGlanceContentsController.MessagesToShow)
            {
                // The hash mixes the message text with the user id, so each user on a shared
                // machine sees new messages once; string.GetHashCode is not guaranteed stable
                // across runtimes, which at worst reopens the drawer.
                int motdHash = (atAGlanceContentsController.ContentsRtf + LoginSessionManager.GetDefaultSession().UserId).GetHashCode(); 
                XElement pref = UserPreferences.Get<XElement>("zenlaDex-PreferencesImpaxListAreaSticky",
                                                              "AtAGlanceOldMessagesHash",
                                                              default(XElement),
                                                              UserPreferenceOptions.None);

                try
                {
                    // A missing preference means the messages were never seen; a stored value that
                    // is not an integer throws and lands in the catch below.
                    if (pref == null || !motdHash.Equals(XmlConvert.ToInt32(pref.Value)))
                    {
                        atAGlanceView.Expanded = true;
                        atAGlanceView.FlagNewMessages = true;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "Initialize(): could not get hashcode of messages: ", true);
                    atAGlanceView.Expanded = true;                // It is better to always show motd than never to show it.
                }

                // Stored on every start, so unchanged messages leave the drawer closed on the next
                // login.
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "AtAGlanceOldMessagesHash", XmlConvert.ToString(motdHash), UserPreferenceOptions.None);
            }

            // Must run after the message check: it can set Expanded to true on a new day, and the
            // open or closed event published below reads the final state.
            InitializeRonds();

            atAGlanceView.Initialize();

            if (atAGlanceView.Expanded)
            {
                Publish(new AtAGlanceDrawerOpenedEvent());
            }
            else
            {
                Publish(new AtAGlanceDrawerClosedEvent());
            }

            // Set up day watcher
            dayTimer.SynchronizingObject = ComponentContainer;
            dayTimer.Elapsed += (sender, e) => StartANewDay();
            // Runs once now to set today's date and arm the timer; each run re-arms the timer for
            // the next midnight because AutoReset is false.
            StartANewDay();


            log.Info("Initialize(): finished setting up at a glance controller");

            return true;
        }

        /// <summary>
        /// Start a new day. This method will also schedule a new 'new day' schedule for tomorrow.
        /// Updates the rondlist and the view with the new date.
        /// </summary>
        private void StartANewDay()
        {
            if (atAGlanceView == null)
            {
                return;
            }

            var now = DateTime.Now;
            // Midnight that starts tomorrow; at 23:59:50 the wait is 10 seconds plus the random
            // offset.
            var tommorowMidnight = now.Date.AddDays(1);

            if(atAGlanceRondListController != null)
            {
                atAGlanceRondListController.SetDate(now);
            }

            atAGlanceView.SetDate(now);

            // Set the timer until midnight (plus some random seconds between 1 - 30). This is for not overloading the service when waking up during the day for updating rondlist)
            var timeUntilMidnight = tommorowMidnight - now;
            // The 1 to 30000 ms offset spreads clients so they do not all reload the rond list at
            // exactly midnight; the timer raises its tick on the UI thread of the container.
            dayTimer.Interval = timeUntilMidnight.TotalMilliseconds + random.Next(1, 30000);
            dayTimer.Start();
        }

        /// <summary>
        /// Initialize the Ron list but only if the com option to show it has been enabled.
        /// Also load user preferences and, if enabled, to expand the at-a-glance drawer if
        /// a new day.
        /// </summary>
        private void InitializeRonds()
        {
            XElement behaviourPref = UserPreferences.Get<XElement>("zenlaDex-PreferencesImpaxWorklistBehaviour",
                                                                   "WorklistBehaviour",
                                                                   default(XElement),
                                                                   UserPreferenceOptions.None);

            // No worklist behaviour preference means no rond list: the controller stays null and
            // StartANewDay skips it.
            if (behaviourPref == null)
            {
                return;
            }

            // Should rondlist be initialized?
            bool doInitialize = behaviourPref.Descendants("IncludeRonds").Select(result => new { result, include = (result ?? new XElement("IncludeRonds", false)) })
                                             .Select(b => Convert.ToBoolean(b.include.Value))
                                             .FirstOrDefault();
            if (!doInitialize)
            {
                return;
            }

            XElement rondListDateXml; // element containing the last known date when the worklist were updated
            DateTime rondListDate;  // last known date when the worklist were updated
            string currentDateString;
            string initialRondDate;
            try
            {
                rondListDateXml = UserPreferences.Get<XElement>("zenlaDex-PreferencesImpaxListAreaSticky",
                                                                "AtAGlanceRondsDate",
                                                                default(XElement),
                                                                UserPreferenceOptions.None);

                // Is the rondListDate set, and is it the same as today ?
                if (rondListDateXml != null)
                {
                    rondListDate = Convert.ToDateTime(rondListDateXml.Value);

                    // A stored date from an earlier day counts as a new day, so the date is
                    // rewritten and the drawer opens once per day.
                    if (rondListDate.Date != DateTime.Now.Date)
                    {
                        string now = XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local);
                        UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky",
                                            "AtAGlanceRondsDate",
                                            now,
                                            UserPreferenceOptions.None);

                        atAGlanceView.Expanded = true; //Expand only if it's a new day
                    }
                }
                else
                {
                    initialRondDate = XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local);
                    UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky",
                                        "AtAGlanceRondsDate",
                                        initialRondDate,
                                        UserPreferenceOptions.None);
                    atAGlanceView.Expanded = true; //Expand only if it's a new day
                }
            }
            catch (Exception)
            {
                currentDateString = XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local);
                FW.UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky",
                                       "AtAGlanceRondsDate",
                                       currentDateString,
                                       false);
            }

            // Built only after the preference checks pass, so ShutDown and StartANewDay must keep
            // their null checks.
            atAGlanceRondListController = new AtAGlanceRondListController(base.EventAggregator)
            {
                TodayContainer = atAGlanceView.GetContainer("TODAY_RONDS"),
                UpcomingContainer = atAGlanceView.GetContainer("UPCOMING_RONDS")
            };

            atAGlanceRondListController.Initialize();
        }

        public override void ShutDown()
        {
            // Stopped first so a pending midnight tick cannot touch the view after it is disposed.
            dayTimer.Stop();

            if (atAGlanceView != null)
            {
                if (atAGlanceView.Parent != null)
                {
                    atAGlanceView.Parent.SizeChanged -= Parent_SizeChanged;
                }
                atAGlanceView.ShutDown();
                atAGlanceView.Dispose();
                atAGlanceView = null;
            }

            // Shut down the At a glance contents
            if (atAGlanceContentsController != null)
            {
                atAGlanceContentsController.ShutDown();
            }

            if (atAGlanceRondListController != null)
            {
                atAGlanceRondListController.ShutDown();
            }

            base.ShutDown();
        }

        public void Parent_SizeChanged(object sender, EventArgs e)
        {
            // The view field is null after ShutDown; the handler is removed there before that, so
            // it is not reached late.
            if (sender != null)
            {
                atAGlanceView.AtAGlanceView_Layout(this, null);
            }
        }
    }
}

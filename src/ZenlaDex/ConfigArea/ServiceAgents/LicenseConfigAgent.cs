using System;
using System.Threading;
using ZenlaDex.Framework;
using ZenlaDex.Threading;
using ZenlaDex.User.Administration.Web.Services.Proxy;
using ZenlaDex.User.Data;
using log4net;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
    public class LicenseConfigAgent : ServiceAgentBase
    {
        private static readonly ILog log =
            LogManager.GetLogger("ZenlaDex.ConfigArea.LicenseConfigAgent");

        private UserAdminWebService userAdminWebService;
        private RoleData roleData;
        private string entityKey;
        private BackgroundWorker backgroundWorker;
        private Uri adminServiceUrl;

        public delegate void GetLicensesCompletedHandler(object sender);

        public event GetLicensesCompletedHandler GetLicensesCompleted;

        public Uri AdminServiceUrl
        {
            get { return adminServiceUrl; }
            set { adminServiceUrl = value; }
        }

        public RoleData RoleDataSet
        {
            get { return roleData; }
        }

        private void InitializeComponent()
        {
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerReportsProgress = false;
            backgroundWorker.WorkerSupportsCancellation = false;
            backgroundWorker.DoWork += WorkerStart;
            backgroundWorker.RunWorkerCompleted += OnWorkerCompleted;
        }

        public LicenseConfigAgent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This returns true even when no URL is set. The proxy then stays null, and later fetches
        /// and saves fail inside their try blocks and are only logged.
        /// </summary>
        public bool Initialize()
        {
            // Initialize Service
            if (adminServiceUrl != null)
            {
                log.Debug("Initialize();  admin service URL is '" + adminServiceUrl + "'");
                userAdminWebService = new UserAdminWebService(LoginSessionManager.GetDefaultSession());
                if (userAdminWebService != null)
                {
                    userAdminWebService.Url = adminServiceUrl.ToString();
                }
                else
                {
                    string sss = "Initialize(); could not create proxy instance for url: " + adminServiceUrl;
                    log.Error(sss);
                }
            }

            return true;
        }

        public void GetLicenses(string entityID, bool asynchronous)
        {
            // Retreive all the licenses, both white and black lists
            entityKey = entityID;

            if (asynchronous)
            {
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                RetrieveLicenses();
                
                // The synchronous path raises GetLicensesCompleted only when a dataset is present,
                // with this agent as sender. The asynchronous path raises it unconditionally, with
                // the worker as sender.
                if(RoleDataSet != null)
                {
                    if(GetLicensesCompleted != null)
                    { 
                        GetLicensesCompleted(this);
                    }
                
                }
            }
        }

        public void UpdateLicenses()
        {
            try
            {
                // This sends whatever RoleDataSet holds now. Failures are logged and swallowed, so
                // callers cannot tell whether the save happened.
                userAdminWebService.SaveRoleLicenses(RoleDataSet);
            }
            catch (Exception e)
            {
                log.Error("UpdateLicenses(); Exception updating licenses for "
                          + entityKey + ".  Reason: " + e.Message);
            }
        }

        private void RetrieveLicenses()
        {
            try
            {
                // Added to clear the table before retrieving
                // As the number ot roles is inconsisent support12806
                if (roleData != null)
                {
                    roleData.Clear();
                }
                // If this call throws, the assignment is skipped and RoleDataSet remains the
                // previous dataset, already emptied, rather than null.
                roleData = userAdminWebService.GetRoleLicenses(entityKey);
            }
            catch (Exception e)
            {
                log.Error("RetrieveLicenses(); Exception retrieving licenses for "
                          + entityKey + ".  Reason: " + e.Message);
            }
        }

        /// <summary>
        ///  Called by the background worker when the main thread fires off the worker to start.
        /// </summary>
        /// <param name="sender">BackgroundWorker object, if needed for something.</param>
        /// <param name="e">DoWorkEventArgs, spawned from the background worker sending.</param>
        private void WorkerStart(object sender, DoWorkEventArgs e)
        {
            // The thread performing this work will not have the same culture as the agent, so
            // make sure the cultures match
            Thread.CurrentThread.CurrentUICulture =
                  Thread.CurrentThread.CurrentCulture;
            // The worker's UI culture now equals that thread's own CurrentCulture; the caller's
            // culture is not copied.
            RetrieveLicenses();

        }

        /// <summary>
        /// Signal the view that work has been completed.  Required to stop the animation, etc.
        /// </summary>
        /// <param name="sender">BackgroundWorker object, if needed for something.</param>
        /// <param name="e">RunWorkerCompletedEventArgs, spawned from the background worker sending.</param>
        private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (GetLicensesCompleted != null)
            {
                // This fires even when retrieval failed, so RoleDataSet must be checked before
                // use.
                GetLicensesCompleted(sender);
            }
        }

    }
}

namespace ZenlaDex.ConfigArea.ServiceAgents
{
    using System;
    using System.Threading;

    using ZenlaDex.LanguageResources;
    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Framework;
    using ZenlaDex.Threading;

    using ZenlaDex.User.Administration.Data;
    using ZenlaDex.User.Administration.Web.Services.Proxy;

	/// <summary>
	/// Gets and sends access control data to and from 
    /// the web service (which actually accesses repository).
	/// </summary>
	public class AccessControlAgent : ServiceAgentBase
	{
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.ServiceAgents.AccessControlAgent");
        
        /// <summary>
        /// Created only by Initialize. Every retrieve and save uses it, so Initialize must run
        /// first.
        /// </summary>
        private AccessControlAdminWebService accessControlService;

        private BackgroundWorker permissionsWorker;
        private BackgroundWorker accessControlRulesWorker;
        private BackgroundWorker operationsWorker;

        private PermissionData permissionData;
        private AccessControlRuleData accessControlRuleData;
        private OperationData operationData;

        /// <summary>
        /// Filled only by the synchronous rule class name call. It stays null until that succeeds.
        /// </summary>
        private string[] ruleClassNameData;

        private ServiceAgentExceptionFactory exceptionFactory;

        #region Events

        /// <summary>
        /// Listeners get ServiceAgentEventArgs whose Error is null on success. On an async failure,
        /// Error always holds a ServiceAgentException.
        /// </summary>
        public event ServiceAgentEventHandler PermissionDataRetrieved;

        public event ServiceAgentEventHandler AccessControlRuleDataRetrieved;

        public event ServiceAgentEventHandler OperationDataRetrieved;

        #endregion Events


        /// <summary>
		/// Creates a new AccessControlAgent.
		/// </summary>
		public AccessControlAgent() : base()
		{
			// Required for Windows Form Designer support
			this.InitializeComponent();
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.exceptionFactory = new ServiceAgentExceptionFactory();
		}


        /// <summary>
        /// Initializes the agent for work. This includes retrieving any settings or preferences 
        /// that influence the behaviour of the users.
        /// </summary>
        /// 
        /// <returns>True if the initialization was succesful, false otherwise.</returns>
        public bool Initialize()
        {
            // The proxy is bound to the default login session at this moment. The URL comes from
            // the "AccessControlAdminWebService" configuration entry. This always returns true.
            this.accessControlService = new AccessControlAdminWebService(LoginSessionManager.GetDefaultSession());

			this.accessControlService.Url = ApplicationConfiguration.Current.GetUri("AccessControlAdminWebService").AbsoluteUri;

            return true;
        }



        /// <summary>
        /// Dispose of any (potentially) unmanaged resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) 
        {
            // Workers are flagged before the service is disposed. BackgroundWorker.CancelAsync
            // only sets CancellationPending and doesn't stop a call in progress.
            this.CancelAsync();

            if (this.accessControlService != null)
            {
                this.accessControlService.Dispose();
                this.accessControlService = null;
            }

            this.permissionData = null;
            this.ruleClassNameData = null;
            this.accessControlRuleData = null;
            this.operationData = null;

            this.exceptionFactory = null;

            base.Dispose(disposing);
        }


        /// <summary>
        /// Cancel all services that run asynchronously.
        /// </summary>
        public void CancelAsync()
        {
            // Each worker field is null except while its fetch runs, because the completion
            // handlers clear it.
            if (this.permissionsWorker != null && this.permissionsWorker.WorkerSupportsCancellation)
            {
                this.permissionsWorker.CancelAsync();
            }
            if (this.accessControlRulesWorker != null && this.accessControlRulesWorker.WorkerSupportsCancellation)
            {
                this.accessControlRulesWorker.CancelAsync();
            }
            if (this.operationsWorker != null && this.operationsWorker.WorkerSupportsCancellation)
            {
                this.operationsWorker.CancelAsync();
            }
        }



		/// <summary>
		/// Retrieves permission data from the repository and makes it available 
        /// at Agent.PermissionData on success.
		/// </summary>
		/// 
		/// <param name="async">
		/// If true the call will be asynchronous and the results 
		/// must be picked up by listening to the appropriate event (Agent.PermissionDataRetrieved).
		/// </param>
		/// 
		/// <exception cref="ServiceAgentException">Thrown if there's an error communicating with the access control web service.</exception>
		public void RetrievePermissions(bool async)
		{
			if (async)
			{
				// A new worker is made for every async call. It is torn down in
				// permissionsWorker_RunWorkerCompleted after the event is raised.
				this.permissionsWorker = new BackgroundWorker();
				this.permissionsWorker.WorkerReportsProgress = false;
				this.permissionsWorker.WorkerSupportsCancellation = true;
				this.permissionsWorker.DoWork += new DoWorkEventHandler(permissionsWorker_DoWork);
				this.permissionsWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(permissionsWorker_RunWorkerCompleted);
				this.permissionsWorker.RunWorkerAsync();
			}
			else
			{
				try
				{
					this.RetrievePermissionData();
				}
				catch (Exception error)
				{
					throw this.exceptionFactory.Create(
                        LR.GetString("LR_COULD_NOT_RETRIEVE_PERMISSION_DATA"), error, // friendly message
						"RetrievePermissions(): ", // technical message
						"AccessControlAdminWebService.GetPermissions", accessControlService.Url);
				}
				// Raised outside the try block, so an exception thrown by a listener is not
				// wrapped as a retrieval failure.
				this.OnPermissionDataRetrieved(ServiceAgentEventArgs.Empty);
			}
		}

        /// <summary>
        /// Retrieve permission data.
        /// </summary>
        private void RetrievePermissionData()
        {
            this.permissionData = accessControlService.GetPermissions();

            // Accepting changes right after loading marks the fetched rows unchanged. Later,
            // HasChanges reports only user edits, and SavePermissions sends only those.
            if (this.permissionData.HasChanges())
            {
                this.permissionData.AcceptChanges();
            }
        }



        /// <summary>
        /// Retrieves the available rule class names from the repository and makes them available 
        /// at Agent.RuleClassNameData on success.
        /// </summary>
        public void RetrieveRetrieveRuleClassNames(bool async)
        {
            // The async flag is not used here; the call always runs on the caller's thread.
            try
            {
                this.RetrieveRuleClassNamesData();
            }
            catch (Exception error)
            {
                throw this.exceptionFactory.Create(
                    LR.GetString("LR_COULD_NOT_RETRIEVE_RULE_CLASS_NAMES"), error, // friendly message
                    "RetrieveRetrieveRuleClassNames(): ", // technical message
                    "AccessControlAdminWebService.GetAvailableRuleClassNames", accessControlService.Url);
            }
        }

        /// <summary>
        /// Retrieve available rule class name data.
        /// </summary>
        private void RetrieveRuleClassNamesData()
        {
            this.ruleClassNameData = this.accessControlService.GetAvailableRuleClassNames();
        }




        #region Operations

        /// <summary>
		/// Retrieves operation-specific data from the repository and makes it available 
        /// at Agent.OperationData on success.
		/// </summary>
		/// <param name="async">
		/// If true the call will be asynchronous and the results 
		/// must be picked up by listening to the appropriate event (Agent.OperationDataRetrieved).
		/// </param>
		/// <exception cref="ServiceAgentException">Thrown if there's an error communicating with the access control web service.</exception>
		public void RetrieveOperations(bool async)
		{
			if (async)
			{
				this.operationsWorker = new BackgroundWorker();
				this.operationsWorker.WorkerReportsProgress = false;
				this.operationsWorker.WorkerSupportsCancellation = true;
				this.operationsWorker.DoWork += new DoWorkEventHandler(operationsWorker_DoWork);
				this.operationsWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(operationsWorker_RunWorkerCompleted);
				this.operationsWorker.RunWorkerAsync();
			}
			else
			{
				try
				{
					this.RetrieveOperationData();
				}
				catch (Exception error)
				{
					throw this.exceptionFactory.Create(
                        LR.GetString("LR_COULD_NOT_RETRIEVE_OPERATION_DATA"), error, // friendly message
						"RetrieveOperations(): ", // technical message
						"AccessControlAdminWebService.GetOperations", accessControlService.Url);
				}
				this.OnOperationDataRetrieved(ServiceAgentEventArgs.Empty);
			}
		}

        /// <summary>
        /// Retrieve operation data.
        /// </summary>
        private void RetrieveOperationData()
        {
            // Accepting changes here gives the same unchanged-after-load baseline as the
            // permission data.
            this.operationData = accessControlService.GetOperations();

            if (this.operationData.HasChanges())
            {
                this.operationData.AcceptChanges();
            }
        }
        

        #endregion Operations




        #region AccessControlRule

        /// <summary>
		/// Retrieves access control rule data from the repository and makes it available 
        /// at Agent.AccessControlRuleData on success.
		/// </summary>
		/// <param name="async">
		/// If true the call will be asynchronous and the results 
		/// must be picked up by listening to the appropriate event (Agent.AccessControlRuleDataRetrieved).
		/// </param>
		/// <exception cref="ServiceAgentException">Thrown if there's an error communicating with the access control web service.</exception>
		public void RetrieveAccessControlRules(bool async)
		{
			if (async)
			{
				this.accessControlRulesWorker = new BackgroundWorker();
				this.accessControlRulesWorker.WorkerReportsProgress = false;
				this.accessControlRulesWorker.WorkerSupportsCancellation = true;
				this.accessControlRulesWorker.DoWork += new DoWorkEventHandler(accessControlRulesWorker_DoWork);
				this.accessControlRulesWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(accessControlRulesWorker_RunWorkerCompleted);
				this.accessControlRulesWorker.RunWorkerAsync();
			}
			else
			{
				try
				{
					this.RetrieveAccessControlRuleData();
				}
				catch (Exception error)
				{
					throw this.exceptionFactory.Create(
                        LR.GetString("LR_COULD_NOT_RETRIEVE_ACCESS_CONTROL_RULE_DATA"), error, // friendly message
						"RetrieveAccessControlRules(): ", // technical message
						"AccessControlAdminWebService.GetAccessControlRules", accessControlService.Url);
				}
				this.OnAccessControlRuleDataRetrieved(ServiceAgentEventArgs.Empty);
			}
		}

        /// <summary>
        /// Retrieve access control rule data.
        /// </summary>
        private void RetrieveAccessControlRuleData()
        {
            // Accepting changes here gives the same unchanged-after-load baseline as the
            // permission data. SaveAccessControlRules relies on this to skip the service when
            // nothing was edited.
            this.accessControlRuleData = accessControlService.GetAccessControlRules();

            if (this.accessControlRuleData.HasChanges())
            {
                this.accessControlRuleData.AcceptChanges();
            }
        }

        #endregion AccessControlRule



		/// <summary>
		/// Save permission data to the repository.
		/// </summary>
		/// <returns>
        /// Permission data with failed data in it.
        /// The given data unchanged if it holds no changes.
		/// </returns>
		public PermissionData SavePermissions(PermissionData permissionData)
		{
            // With no pending changes the service is not called at all. A null argument throws
            // NullReferenceException here, not a ServiceAgentException.
            if (!permissionData.HasChanges())
            {
                return permissionData;
            }

            PermissionData errorData = null;

            try
            {
                // The service returns the rows that failed to save, not the whole set.
                errorData = this.accessControlService.SavePermission(permissionData);
            }
			catch (Exception error)
			{
				throw this.exceptionFactory.Create(
                    LR.GetString("LR_COULD_NOT_SAVE_PERMISSION_DATA"), error, // friendly message
                    "SavePermissions(): ", // technical message
					"AccessControlAdminWebService.SavePermission", accessControlService.Url);
			}

            return errorData;
        }

		/// <summary>
		/// Save access control rule data to the repository.
		/// </summary>
		/// <returns>
        /// Access control rule data with failed data in it.
        /// The given data unchanged if it holds no changes.
		/// </returns>
		public AccessControlRuleData SaveAccessControlRules(AccessControlRuleData accessControlData)
		{
			// With no pending changes the service is not called at all. A null argument throws
			// NullReferenceException here, not a ServiceAgentException.
			if (!accessControlData.HasChanges())
			{
				return accessControlData;
			}

            AccessControlRuleData errorData = null;

            try
            {
                errorData = this.accessControlService.SaveAccessControlRule(accessControlData);
            }
			catch (Exception error)
			{
				throw this.exceptionFactory.Create(
                    LR.GetString("LR_COULD_NOT_SAVE_ACCESS_CONTROL_RULE_DATA"), error, // friendly message
                    "SaveAccessControlRules(): ", // technical message
					"AccessControlAdminWebService.SaveAccessControlRule", accessControlService.Url);
			}

            return errorData;
        }







        private void permissionsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // In .NET 4.0, pool threads don't take on the starting thread's culture. This makes
            // resource lookups on the worker use the worker thread's own formatting culture.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            this.RetrievePermissionData();
        }

        private void permissionsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.exceptionFactory == null)
            {
                return;
            }
            ServiceAgentEventArgs eventArgs = new ServiceAgentEventArgs();
            // An exception thrown in DoWork arrives here as e.Error. Anything that is not already
            // a ServiceAgentException is wrapped, so listeners see a single error type on both the
            // sync and async paths.
            if (e.Error != null)
            {
                if (e.Error is ServiceAgentException)
                {
                    eventArgs.Error = e.Error as ServiceAgentException;
                }
                else
                {
                    eventArgs.Error = this.exceptionFactory.Create(
                        LR.GetString("LR_COULD_NOT_RETRIEVE_PERMISSION_DATA"), e.Error, // friendly message
                        "permissionsWorker_RunWorkerCompleted(): ", // technical message
                        "AccessControlAdminWebService.GetPermissions", accessControlService.Url);
                }
            }
            // Raised before teardown. The handlers are then detached, and the field is nulled so
            // CancelAsync and Dispose skip this finished worker.
            this.OnPermissionDataRetrieved(eventArgs);

            ReleaseWorker(sender, permissionsWorker_DoWork, permissionsWorker_RunWorkerCompleted, ref this.permissionsWorker);
        }



        /// <summary>
        /// Detaches and disposes a finished worker. The field is nulled only while it still holds
        /// that worker, so the worker of a call made in the meantime is kept.
        /// </summary>
        private static void ReleaseWorker(object sender, DoWorkEventHandler doWork,
            RunWorkerCompletedEventHandler completed, ref BackgroundWorker field)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            worker.DoWork -= doWork;
            worker.RunWorkerCompleted -= completed;
            worker.Dispose();
            if (field == worker)
            {
                field = null;
            }
        }

        private void accessControlRulesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            this.RetrieveAccessControlRuleData();
        }

        /// <summary>
        /// Same error wrapping and teardown order as the permissions worker.
        /// </summary>
        private void accessControlRulesWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.exceptionFactory == null)
            {
                return;
            }
            ServiceAgentEventArgs eventArgs = new ServiceAgentEventArgs();
            if (e.Error != null)
            {
                if (e.Error is ServiceAgentException)
                {
                    eventArgs.Error = e.Error as ServiceAgentException;
                }
                else
                {
                    eventArgs.Error = this.exceptionFactory.Create(
                        LR.GetString("LR_COULD_NOT_RETRIEVE_ACCESS_CONTROL_RULE_DATA"), e.Error, // friendly message
                        "accessControlRulesWorker_RunWorkerCompleted(): ", // technical message
                        "AccessControlAdminWebService.GetAccessControlRules", accessControlService.Url);
                }
            }
            this.OnAccessControlRuleDataRetrieved(eventArgs);

            ReleaseWorker(sender, accessControlRulesWorker_DoWork, accessControlRulesWorker_RunWorkerCompleted, ref this.accessControlRulesWorker);
        }




        private void operationsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            this.RetrieveOperationData();
        }

        /// <summary>
        /// Same error wrapping and teardown order as the permissions worker.
        /// </summary>
        private void operationsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.exceptionFactory == null)
            {
                return;
            }
            ServiceAgentEventArgs eventArgs = new ServiceAgentEventArgs();
            if (e.Error != null)
            {
                if (e.Error is ServiceAgentException)
                {
                    eventArgs.Error = e.Error as ServiceAgentException;
                }
                else
                {
                    eventArgs.Error = this.exceptionFactory.Create(
                        LR.GetString("LR_COULD_NOT_RETRIEVE_OPERATION_DATA"), e.Error, // friendly message
                        "operationsWorker_RunWorkerCompleted(): ", // technical message
                        "AccessControlAdminWebService.GetOperations", accessControlService.Url);
                }
            }
            this.OnOperationDataRetrieved(eventArgs);

            ReleaseWorker(sender, operationsWorker_DoWork, operationsWorker_RunWorkerCompleted, ref this.operationsWorker);
        }


        public OperationData OperationData
        {
            get { return this.operationData; }
            // Setting this does not mark anything changed. Callers own whatever DataSet they
            // assign.
            set { this.operationData = value; }
        }

        public AccessControlRuleData AccessControlRuleData
        {
            get { return this.accessControlRuleData; }
            set { this.accessControlRuleData = value; }
        }

        public PermissionData PermissionData
        {
            get { return this.permissionData; }
            set { this.permissionData = value; }
        }

        /// <summary>
        /// Rule class names.
        /// </summary>
        public string[] RuleClassNameData
        {
            // Read-only, and null until RetrieveRetrieveRuleClassNames succeeds.
            get { return this.ruleClassNameData; }
        }




        // public for unit testing, but should otherwise not be called publicly.

        /// <summary>
        /// Raises the <see cref="PermissionDataRetrieved" /> event.
        /// </summary>
        public void OnPermissionDataRetrieved(ServiceAgentEventArgs e)
        {
            if (this.PermissionDataRetrieved != null)
            {
                this.PermissionDataRetrieved(this, e);
            }
        }

        // public for unit testing, but should otherwise not be called publicly.

        /// <summary>
        /// Raises the <see cref="AccessControlRuleDataRetrieved" /> event.
        /// </summary>
        public void OnAccessControlRuleDataRetrieved(ServiceAgentEventArgs e)
        {
            if (this.AccessControlRuleDataRetrieved != null)
            {
                this.AccessControlRuleDataRetrieved(this, e);
            }
        }

        // public for unit testing, but should otherwise not be called publicly.

        /// <summary>
        /// Raises the <see cref="OperationDataRetrieved" /> event.
        /// </summary>
        public void OnOperationDataRetrieved(ServiceAgentEventArgs e)
        {
            if (this.OperationDataRetrieved != null)
            {
                this.OperationDataRetrieved(this, e);
            }
        }
	}
}

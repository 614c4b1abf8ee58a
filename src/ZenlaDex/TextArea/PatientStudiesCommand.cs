/*
 * Runs a query for one patient's studies on a background thread and tells an optional progress
 * handler when the query starts and ends. Subclasses supply the service call through
 * QueryTheService and a name for logging. PerformQuery starts that call and returns at once;
 * finishQuery collects the StudyInfo array when the call ends. Result stays null until then, and
 * is null again if the query threw.
 */
using System;
using log4net;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Enterprise;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Implementation of QueryCommand that queries for the prior studies for a particular
	/// patient using IEnterpriseStudyInfoService.
	/// </summary>
	public abstract class PatientStudiesCommand : QueryCommand
	{
		static private ILog log = LogManager.GetLogger(typeof(PatientStudiesCommand));

		/// <summary>
		/// Wraps QueryTheService so it can be started with BeginInvoke. The instance is kept in
		/// queryDelegate because EndInvoke must be called on the same delegate that began the call.
		/// </summary>
		private delegate StudyInfo[] RunQueryDelegate();
		private RunQueryDelegate queryDelegate;

		private Patient patientToQueryFor;
		private IEnterpriseStudyInfoService studyInfoService;
		private IPatientStudiesProgressHandler progressHandler;
		private StudyInfo[] result;

		protected PatientStudiesCommand(int commandKey,
			IPatientStudiesProgressHandler progressHandler,
			IEnterpriseStudyInfoService studyInfoService,
			Patient patient,
			GlobalAeId location)
		{
			this.commandKey = commandKey;
			this.location = location;
			this.patientToQueryFor = patient;

			this.studyInfoService = studyInfoService;
			this.progressHandler = progressHandler;
		}

		/// <summary>
		/// Gets the Patient that this query is attempting to find related studies for.
		/// </summary>
		public Patient PatientToQueryFor
		{
			get { return this.patientToQueryFor; }
		}

		public IEnterpriseStudyInfoService StudyInfoService
		{
			get { return this.studyInfoService; }
		}

		protected abstract StudyInfo[] QueryTheService();

		public abstract String CommandName { get; }

		protected IPatientStudiesProgressHandler ProgressHandler
		{
			get { return this.progressHandler; }
		}

		/// <summary>
		/// A list of the StudyInfo objects that were found as a result of executing this query
		/// command.  If the command has not yet completed, this will return null.
		/// </summary>
		public StudyInfo[] Result
		{
			get { return this.result; }

		}


		/// <summary>
		/// Tells the handler, if one is registered, that the query is starting. Any exception the
		/// handler throws is logged and swallowed, so it cannot stop the query.
		/// </summary>
		private void signalQueryStarted()
		{
			if ( this.ProgressHandler == null )
				{
				log.Debug("signalQueryStarted(): no query progress callback registered - not sending QueryStarted signal");
				return;
				}

			log.Debug("signalQueryStarted(): sending QueryStarted signal");
			try
			{
				this.ProgressHandler.QueryStarted(this);
			}
			catch (Exception e)
			{
				log.Error("signalQueryStarted(): error while calling QueryStarted progress callback - continuing",e);
			}
		}

		private void signalQueryComplete()
		{
			if ( this.ProgressHandler == null )
				{
				log.Debug("signalQueryComplete(): no query progress callback registered - not sending QueryComplete signal");
				return;
				}

			log.Debug("signalQueryComplete(): sending QueryComplete signal");
			try
			{
				this.ProgressHandler.QueryComplete(this);
			}
			catch (Exception e)
			{
				log.Error("signalQueryComplete(): error while calling QueryComplete progress callback - continuing",e);
			}
		}



		/// <summary>
		/// Returns true once the call has been handed off, not when it has finished, so callers
		/// wait for QueryComplete. Returns false only if starting the call threw; QueryStarted has
		/// already been sent by then, but no completion signal follows.
		/// </summary>
		public override bool PerformQuery()
		{
			this.signalQueryStarted();
			try
			{
				// Clears the result of any earlier run, so Result reads null while this run is in
				// flight.
				result = null;
				this.queryDelegate = new RunQueryDelegate(this.QueryTheService);

				log.Info("PerformQuery(): beginning execution of "+CommandName);
				this.Status = CommandStatus.STARTED;
				this.queryDelegate.BeginInvoke(new AsyncCallback(finishQuery), null);
				return true;
			}
			catch (Exception e)
			{
				this.QueryResultStatus = CommandStatus.FAILED;
				log.Error("PerformQuery(): caught exception while starting query",e);
				return false;
			}
		}

	    /// <summary>
	    /// Runs on the worker thread when QueryTheService returns. EndInvoke rethrows any exception
	    /// from the query, which marks the command failed with a null result. The completion signal
	    /// is sent in both cases.
	    /// </summary>
	    private void finishQuery(IAsyncResult ar)
		{
			try
			{
				log.Info("finishQuery(): ending execution of "+CommandName);
				this.result = this.queryDelegate.EndInvoke(ar);
				this.QueryResultStatus = CommandStatus.COMPLETED;
				log.Debug("finishQuery(): fetched " + result);
			}
			catch (Exception e)
			{
				this.QueryResultStatus = CommandStatus.FAILED;
				this.result = null;
				log.Error("finishQuery(): caught exception while completing query",e);
			}
			signalQueryComplete();
		}

	}
}

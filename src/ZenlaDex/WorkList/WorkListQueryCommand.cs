/*
 * Serves as the abstract base for worklist queries. Setup checks and stores the content model and
 * callback, marks the command PENDING, and subscribes to the model's query and results events.
 * From then on, each query-state event is turned into a CommandStatus, stored and passed to the
 * callback; updated result lists are also forwarded. Subclasses must call Setup before the model
 * raises events, because the handlers use the stored callback.
 */
using System.Collections;

using ZenlaDex.Enterprise;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.WorkList
{
	public abstract class WorkListQueryCommand : QueryCommand
	{
		protected bool clearResults;
		protected string reason;
		protected GlobalStudyId [] emergencyGSIDs;
		protected IWorkListContentModel model;
		protected IAgentQueryComplete queryCallBack;

	    #region Attributes

		public IWorkListContentModel Model
		{
			get { return model; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Throws QueryCommandInvalidArgumentException on a null model or callback; the remaining
		/// arguments are stored as given, null included. Each call adds another pair of event
		/// subscriptions, so repeated calls on the same model forward each event more than once.
		/// </summary>
		protected  void Setup(IWorkListContentModel queryModel, IAgentQueryComplete callBack, bool clear, string reasonForQuery, GlobalStudyId [] emergGSIDs)
		{
			if (queryModel == null)
			{
				throw new QueryCommandInvalidArgumentException("WorkListQueryCommand.Setup(): WorkListContentModel parameter passed to QueryCommand is null.");
			}

			if (callBack == null)
			{
				throw new QueryCommandInvalidArgumentException("WorkListQueryCommand.Setup(): CallBack parameter passed to QueryCommand is null.");
			}

			model = queryModel;
			queryCallBack = callBack;
			clearResults = clear;
			reason = reasonForQuery;
			emergencyGSIDs = emergGSIDs;
			status = CommandStatus.PENDING;

			// set up an event handler in the worklist content model
			if (model != null)
			{
				model.queryEvent += new QueryAction(workListContentModel_queryEvent);
				model.queryResultsUpdated += new QueryResultsUpdated(workListContentModel_resultsUpdated);
			}
		}


		/// <summary>
		/// Started goes to AgentQueryStarted; Completed, Stopped, Failed and InvalidLocation all go
		/// to AgentQueryEvent.
		/// </summary>
		protected void workListContentModel_queryEvent(object sender, QueryEventArgs args)
		{
			queryResultStatus = DetermineStatus(args.QueryState);

			switch (queryResultStatus)
			{
				case CommandStatus.STARTED:
					queryCallBack.AgentQueryStarted(this, args);
					break;

				case CommandStatus.COMPLETED:
				case CommandStatus.STOPPED:
					queryCallBack.AgentQueryEvent(this, args);
					break;

				case CommandStatus.FAILED:
				case CommandStatus.CMD_INVALID_LOCATION:
					queryCallBack.AgentQueryEvent(this, args);
					break;
			}
		}


		/// <summary>
		/// A state not listed keeps the COMPLETED default. The local status hides the inherited
		/// field of the same name, so this method changes nothing.
		/// </summary>
		protected CommandStatus DetermineStatus(QueryEventArgs.QueryStates state)
		{
			CommandStatus status = CommandStatus.COMPLETED;

			switch (state)
			{
				case QueryEventArgs.QueryStates.Started:
					status = CommandStatus.STARTED;
					break;

				case QueryEventArgs.QueryStates.Completed:
					status = CommandStatus.COMPLETED;
					break;

				case QueryEventArgs.QueryStates.Failed:
					status = CommandStatus.FAILED;
					break;

				case QueryEventArgs.QueryStates.Stopped:
					status = CommandStatus.STOPPED;
					break;

				case QueryEventArgs.QueryStates.InvalidLocation:
					status = CommandStatus.CMD_INVALID_LOCATION;
					break;
			}
			return status;
		}


		/// <summary>
		/// The model's updated list is passed on unchanged to the callback.
		/// </summary>
		protected void workListContentModel_resultsUpdated(object sender, ArrayList workList)
		{
			if (queryCallBack != null)
			{
				queryCallBack.AgentQueryUpdated(this, workList);
			}
		}

		#endregion
	} // class WorkListQueryCommand
} // namespace ZenlaDex.WorkList

using log4net;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Enterprise;

namespace ZenlaDex.WorkList
{
	/// <summary>
	/// An implementation of the WorkListQueryCommand that performs a constraint and location
	/// based query on the model it is given.
	/// Performs a query on an IWorkModel to get a list of worklist items given the location/ae-ref and a database query constraint (where clause).
	/// Looks in the model for IWorkListItems (which are abstractions of data).
	/// Any IWorkListItem must have a DataGrid separately register to receive its notification events. 
	/// </summary>
	public class ConstraintAndLocationQuery : WorkListQueryCommand
	{
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.WorkList.ConstraintAndLocationQuery");

		private string queryConstraint;
		private string[] queryColumns;

		#region Constructor
		public ConstraintAndLocationQuery(IWorkListContentModel queryModel, string constraint
			, string[] columns, GlobalAeId aeId, bool clear, string reasonForQuery, GlobalStudyId[] emergGSIDs, int key,
            IAgentQueryComplete callBack)
		{
			// Constraint must be non-null (it may be empty), and at least one column is required;
			// otherwise the constructor throws.
			if (constraint == null)
				throw new QueryCommandInvalidArgumentException("ConstraintAndLocationQuery(): Constraint parameter passed to QueryCommand is null.");
			if (columns == null || columns.Length == 0)
				throw new QueryCommandInvalidArgumentException("ConstraintAndLocationQuery(): Columns parameter passed to QueryCommand is null or has length zero.");

			Setup(queryModel, callBack, clear, reasonForQuery, emergGSIDs);
			model = queryModel;
			queryCallBack = callBack;
			clearResults = clear;
			reason = reasonForQuery;
			
			queryConstraint = constraint;
			queryColumns = columns;
			location = aeId;
			// A missing location or an AeRef of 0 or less means a local query; any positive AeRef
			// makes it remote.
			if (location == null || location.AeRef <= 0)
				commandType = CommandType.SYSTEM;
			else
				commandType = CommandType.REMOTE;
			commandKey = key;
		}
		#endregion

		/// <summary>
		/// Performs a query on the model via a constraint based string and an applicable AeId.
		/// Uses location and AE ref to determine whether the query is to be local or not
		/// (as associated with the column the user is querying against).
		/// </summary>
		public override bool PerformQuery()
		{
			log.Debug("ConstraintAndLocationQuery.PerformQuery(): About to call doQuery on the model.");
			// Forwards the stored constraint, columns and location to the model; the model's
			// result is returned unchanged.
			return model.DoQuery(queryConstraint, queryColumns, location, clearResults, reason, emergencyGSIDs);
		}
	}
}

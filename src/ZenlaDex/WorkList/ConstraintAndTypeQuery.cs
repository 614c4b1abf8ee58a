namespace ZenlaDex.WorkList
{
	using ZenlaDex.Clinical.Data;
	using ZenlaDex.Client.Core.Data;
	using ZenlaDex.Enterprise;
	using ZenlaDex.Framework;
	using ZenlaDex.LanguageResources;

	//---------------------------------------------------------------
	// Class:	ConstraintAndTypeQuery
	// Purpose: Represents a query command that executes a query to the ZenlaDex database.
	//---------------------------------------------------------------
	public class ConstraintAndTypeQuery : WorkListQueryCommand
	{ 
		#region class data members
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
		#endregion class data members

		#region private data members
		// the query
		private string queryConstraint = null;

		// the worklist type
		private WorkListTypes searchType;

		// the columns to fetch
		private string[] queryColumns = null;
		#endregion private data members

		//---------------------------------------------------------------
		// Method:	ConstraintAndTypeQuery (constructor)
		// Purpose: construct a ConstraintAndTypeQuery instance
		//---------------------------------------------------------------
		public ConstraintAndTypeQuery(IWorkListContentModel queryModel, // reference to the model that was performing the query
			string constraint,									// the constraint to query for
			string[] columns,									// the columns to fetch
			bool clear,											// indicates whether to clear the work list
			string reasonForQuery,								// the reason for the query
			GlobalStudyId[] emergGSIDs,							// emergency fetch parameter -> empty unless doing emergency fetch
			WorkListTypes type,
			int key,											// the command key, in case we want to abort
			IAgentQueryComplete callBack)						// callback interface
		{
			// validate constructor arguments
			if (constraint == null)
			{                
				// Arguments are checked before Setup, so an invalid query never configures the
				// base command.
				throw new QueryCommandInvalidArgumentException("ConstraintAndTypeQuery(): Constraint parameter passed to QueryCommand is null.");
			}

			if (columns == null || columns.Length == 0)
			{                
				throw new QueryCommandInvalidArgumentException("ConstraintAndTypeQuery(): Columns parameter passed to QueryCommand is null or has length zero.");
			}
			
			// initialize parent stuff
			Setup(queryModel, callBack, clear, reasonForQuery, emergGSIDs);

			// initialize data members
			queryConstraint = constraint;
			searchType = type;
			queryColumns = columns;
			// The key lets a running query be identified for abort.
			commandType = ZenlaDex.Enterprise.CommandType.WorkListQuery;
			commandKey = key;
		}

		//---------------------------------------------------------------
		// Method:	PerformQuery (public)
		// Purpose: Actually execute a query on the model (passed to contructor) 
		//				    using the passed in columns and query constraint 
		//---------------------------------------------------------------
		public override bool PerformQuery()
		{
			log.Debug("ConstraintAndTypeQuery.PerformQuery(): About to call doQuery on the model.");

			// execute the query on the model, will throw an exception if there was an error
			return model.DoQuery(queryConstraint, queryColumns, clearResults, reason, emergencyGSIDs, this.searchType);
		}
	}
}

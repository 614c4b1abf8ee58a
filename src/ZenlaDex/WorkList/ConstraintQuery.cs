using System;
using ZenlaDex.Enterprise;
using ZenlaDex.Clinical.Data;
using log4net;

namespace ZenlaDex.WorkList
{
	/// <summary>
	/// ConstraintQuery performs the specified query using the DoQuery method of the worklist content model.
	/// The constraint is an SQL constraint.
	/// <seealso cref="IWorkListQueryCommand"/>
	/// </summary>
    public class ConstraintQuery : WorkListQueryCommand
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.WorkList.ConstraintQuery"); 

        private string queryConstraint;
        private string[] queryColumns;
	
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="queryModel">The model to be used for querying.</param>
		/// <param name="constraint">An sql constraint.</param>
		/// <param name="columns">A string array of column names to be used for the query.</param>
		/// <param name="clear">True if the query results are to be cleared at start of query.</param>
		/// <param name="reasonForQuery">A string indicating a reason for the DoQuery.</param>
		/// <param name="emergGSIDs">Array of GlobalStudyIDs of emergency studies to show</param>
		/// <param name="key">The key this command will be associated with when in worklistmodel.</param>
		/// <param name="callBack">An IAgentQueryComplete instance to receive notification when the query is complete.</param>
		/// <exception cref="QueryCommandInvalidArgumentException">Thrown if constraint is null or columns is null or length zero.</exception>
		public ConstraintQuery (IWorkListContentModel queryModel, string constraint, 
                                String[] columns, bool clear, string reasonForQuery, GlobalStudyId[] emergGSIDs, 
		                        int key, IAgentQueryComplete callBack)
        {
            // An empty constraint is accepted; only null is rejected.
            if (constraint == null)
            {
                throw new QueryCommandInvalidArgumentException("ConstraintQuery(): Constraint parameter passed to QueryCommand is null.");
            }
            // A query needs at least one column. Null or empty columns fail here, before Setup
            // runs.
            if ((columns == null) || (columns.Length == 0))
            {
                throw new QueryCommandInvalidArgumentException("ConstraintQuery(): Columns parameter passed to QueryCommand is null or has length zero.");
            }

            // Setup runs first with the shared settings. The subclass fields are assigned
            // afterwards, so PerformQuery depends on all four assignments below being made.
            Setup(queryModel, callBack, clear, reasonForQuery, emergGSIDs);
            this.queryConstraint = constraint;
            this.queryColumns = columns;
            this.commandType = CommandType.Constraint;
            // The key identifies this command within the worklist model.
            this.commandKey = key;
		}

        /// <summary>
        /// Encapsulates a query procedure delegate that can be executed.
        /// </summary>
        /// <returns>True if query started successfully.</returns>
        public override bool PerformQuery()
        {
            log.Debug("ConstrainQuery.PerformQuery(): About to call doQuery on the model.");
            // The constraint string is passed through unchanged, so any quoting or escaping must
            // already be done by the caller. The return value reports only whether the query
            // started, not whether it completed; completion is reported through the callback given
            // to Setup.
            return model.DoQuery(this.queryConstraint, this.queryColumns, this.clearResults, this.reason, this.emergencyGSIDs);
        }
	}
}

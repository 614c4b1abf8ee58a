using System;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;

namespace ZenlaDex.WorkList
{
	/// <summary>
	/// <c>QueryInfo</c> contains the type and content of a worklist query.
	/// Worklist queries are sent to the WLS for each visible worklist tab.
	/// </summary>
	internal class QueryInfo
	{	  
		/// <summary>If a query is performed in the context of a listening part and needs to wait for both the DICOM and study monitoring queries to complete
		/// it is set to <c>true</c>. This only comes to play when a GUI monitor is handling visible worklist tabs.</summary>
		public bool WaitForCompletion { get ; private set ; }
		/// <summary>
		/// Set only by the metadata constructors; null when built from constraint and columns.
		/// </summary>
		public WorkListMetaData ThisWorkListMetaData { get; private set; }
		/// <summary>List of emergency studies (may be null).</summary>
		public GlobalStudyId[] EmergencyGSIDs { get; set; }
		/// <summary><c>true</c> if existing worklist results must be cleared before storing the new result.</summary>
		public bool ClearResults { get; private set; }
		/// <summary><see cref="ClientPerformanceLogger">TUID</see> to be used in logging the overall
		/// time it takes for a query to complete.</summary>
		public string Tuid { get; private set; }
		/// <summary>Constraint is the querystring</summary>
		public string Constraint { get; private set; }
		/// <summary>Columns to be returned in results.</summary>
		public string[] Columns { get; private set; }
		/// <summary>The remote AE where the query must be sent to.</summary>
		public GlobalAeId ThisGlobalAeId { get; set; }
		/// <summary><c>true</c> to add query results to an existing tab's worklist.</summary>
		public bool ReplaceExistingEntries { get; private set; }
		/// <summary>
		/// Reason text that goes with EmergencyGSIDs; may be null like the list.
		/// </summary>
		public string EmergencyReason { get; private set; }
		public WorkListTypes CurrentWorklistType { get; set; }

		public QueryInfo(WorkListMetaData workListMetaData)
		{
			// The metadata constructors default ReplaceExistingEntries to true and leave
			// Constraint, Columns and ThisGlobalAeId null. Callers using them must not rely on
			// those.
			ReplaceExistingEntries = true; 
			ThisWorkListMetaData = workListMetaData;
			// Copied from the metadata at construction, but settable afterwards, so it may later
			// differ from ThisWorkListMetaData.WorkListType.
			CurrentWorklistType = workListMetaData.WorkListType ;
			// Each QueryInfo gets its own TUID, so timings of separate queries are logged apart.
			Tuid = ClientPerformanceLogger.GenerateTUID();
		}

		/// <summary>
		/// Create a new <c>QueryInfo</c> object. Used when preparing for worklist queries for both
		/// the DICOM and study monitors.
		/// </summary>
		/// <param name="workListMetaData">The metadata required to perform the query.</param>
		/// <param name="clearResults">Set to <c>true</c> if existing entries must be cleared before adding the new results.</param>
		/// <param name="emergencyGSIDs">A list of emergency study <c>GSID</c>s.</param>
		public QueryInfo(WorkListMetaData workListMetaData, bool clearResults, GlobalStudyId[] emergencyGSIDs, string emergencyReason)
		{
			ReplaceExistingEntries = true;
			ThisWorkListMetaData = workListMetaData;
			ClearResults = clearResults;
			EmergencyGSIDs = emergencyGSIDs;
			EmergencyReason = emergencyReason;
			// workListMetaData must not be null, or this line throws.
			CurrentWorklistType = workListMetaData.WorkListType ;
			Tuid = ClientPerformanceLogger.GenerateTUID();
		}

		/// <summary>
		/// A <c>QueryInfo</c> object is used as the basic unit of work from the <see cref="Worklist"/> to the <see cref="WorklistHost"/>.
		/// It encapuslates the worklist domain and <c>SqlQuery</c>,
		/// as well as the remote AE who owns the worklist (Normally the PACS privillaged AE, but this is not required) 
		/// as well as the local AE who requests the worklist (Normally the local workstation, but this is not required).
		/// A <c>QueryInfo</c> also contains control bits <c>WaitForCompletion</c>, <c>ClearResults</c>, <c>ReplaceExistingEntries</c>
		/// and a list of emergency study <c>GSID</c>s for indicating the status of studies contained within the result.
		/// </summary>
		/// <param name="constraint">The binary search tree of conditions, or <c>SqlQuery</c></param>
		/// <param name="columns">The columns in the database which make up the result</param>
		/// <param name="globalId">The database host where the worklist is to be performed (Normally the PACS privillaged database, but this is not required)</param>
		/// <param name="clearResults">Set to <c>true</c> if existing entries must be cleared before adding the new results.</param>
		/// <param name="emergencyGSIDs">A list of emergency study <c>GSID</c>s.</param>
		public QueryInfo(string constraint, string[] columns, GlobalAeId globalId, bool clearResults, bool replaceExistingEntries, GlobalStudyId[] emergencyGSIDs, string emergencyReason, bool waitForCompletion, WorkListTypes worklistType)
		{
			Constraint = constraint;
			ThisGlobalAeId = globalId;
			ClearResults = clearResults;
			ReplaceExistingEntries = replaceExistingEntries;
			EmergencyGSIDs = emergencyGSIDs;
			EmergencyReason = emergencyReason;
			WaitForCompletion = waitForCompletion;
			CurrentWorklistType = worklistType;
			Tuid = ClientPerformanceLogger.GenerateTUID();

			// strip out db field names only
			int n = 0;
			// Counts the kept columns first so Columns can be sized exactly. Only non-null names
			// containing a '.' (qualified db field names) count; e.g. {"Study.Date", "Label",
			// null} gives n = 1.
			for (int i = 0; i < columns.Length; i++) 
				if (columns[i] != null && columns[i].IndexOf('.') >= 0)
					n++;
			// If no column qualifies, Columns is an empty array, not null. A null columns argument
			// throws here before any array is built.
			Columns = new string[n];
			int j = 0 ;
			// Copies in the same order using the same test as the counting pass, so j ends at n.
			// If the two tests ever differ, this overruns or leaves null slots.
			for (int i = 0; i < columns.Length; i++) 
				if (columns[i] != null && columns[i].IndexOf('.') >= 0)
					Columns[j++] = columns[i];
		}
	}
}

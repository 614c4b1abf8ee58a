/*
 * Carries the state and results of one worklist query from the code that runs it to its listeners.
 * Three constructors fill progressively more fields, and anything not passed keeps its field
 * default. Every value stays writable through properties. No constructor sets the WorkList list;
 * it is only reachable through its property.
 */
using System;
using System.Collections;

using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Enterprise;



namespace ZenlaDex.WorkList
{
	public class QueryEventArgs : IQueryResults
	{
		/// <summary>
		/// Progress of a query. It starts at Started unless a constructor supplies another state.
		/// </summary>
		public enum QueryStates
		{
			Started,
			Completed,
			Failed,
			Stopped,
            InvalidLocation
		}
		
		private QueryStates _queryState = QueryStates.Started;
		private string _tuid;
		private WorkListTypes _workListType;
		private ArrayList _workList;
		private ArrayList _workListItem;
		private GlobalStudyId[] _emergencyGSIDS;
		/// <summary>
		/// Both flags default to true. The three-argument constructor keeps both true; the
		/// seven-argument one sets only ClearResults.
		/// </summary>
		private bool _clearResults = true;
		private bool _replaceExistingRows = true;
        private bool _maxResults;
        /// <summary>
        /// MinValue marks a query time that was never supplied, as with the three-argument
        /// constructor.
        /// </summary>
        private DateTime _queryTime = DateTime.MinValue;
        private long _listRef;
        private long _remoteAeRef;
        private string _remoteAeTitle;
		
		/// <summary>
		/// A state-only event with no result rows. The list fields stay null and the flags keep
		/// their defaults.
		/// </summary>
		public QueryEventArgs(QueryStates		queryState,
							  string			tuid,
							  WorkListTypes		workListType)
		{
			_queryState = queryState;
			_tuid = tuid;
			_workListType = workListType;
		}

		/// <summary>
		/// Adds the result rows and timing. It leaves MaxResults false, ReplaceExistingRows true,
		/// the remote AE fields unset and the emergency ids null.
		/// </summary>
		public QueryEventArgs(QueryStates		queryState,
							  string			tuid,
							  WorkListTypes		workListType,
							  ArrayList			workListItem,
							  bool				clearResults,
                              long              listRef,
                              DateTime          queryTime)
		{
			_queryState = queryState;
			_tuid = tuid;
			_workListType = workListType;
			_workListItem = workListItem;
			_clearResults = clearResults;
            _listRef = listRef;
            _queryTime = queryTime;
		}

        /// <summary>
        /// The full form: every field except WorkList is taken from the arguments.
        /// </summary>
        public QueryEventArgs(QueryStates       queryState,
                              string            tuid,
                              WorkListTypes     workListType,
                              ArrayList         workListItem,
                              bool              clearResults,
                              long              listRef,
                              DateTime          queryTime,
                              bool              maxResults,
                              bool              replaceExistingRows,
                              long              remoteAeRef,
                              string            remoteAeTitle,
                              GlobalStudyId[]   emergencyGSIDs)
        {
            _queryState = queryState;
            _tuid = tuid;
            _workListType = workListType;
            _workListItem = workListItem;
            _clearResults = clearResults;
            _listRef = listRef;
            _queryTime = queryTime;
            _maxResults = maxResults;
            _replaceExistingRows = replaceExistingRows;
            _remoteAeRef = remoteAeRef;
            _remoteAeTitle = remoteAeTitle;
            _emergencyGSIDS = emergencyGSIDs;
        }

        #region QueryEventArgs Properties

        public QueryStates QueryState
		{
			get { return _queryState; }
			set { _queryState = value; }
		}

        /// <summary>
        /// Not set by any constructor, so it is null until a caller assigns it.
        /// </summary>
        public ArrayList WorkList
        {
            get { return _workList; }
            set { _workList = value; }
        }

        public ArrayList WorkListItem
		{
			get { return _workListItem; }
			set { _workListItem = value; }
		}

        public GlobalStudyId[] EmergencyGSIDS
        {
            get { return _emergencyGSIDS; }
            set { _emergencyGSIDS = value; }
        }

        public bool ClearResults
		{
			get { return _clearResults; }
			set { _clearResults = value; }
		}

		public string Tuid
		{
			get { return _tuid; }
			set { _tuid = value; }
		}

        public bool MaxResults
        {
            get { return _maxResults; }
            set { _maxResults = value; }
        }

        public long ListRef
        {
            get { return _listRef; }
            set { _listRef = value; }
        }

        public DateTime QueryTime
        {
            get { return _queryTime; }
            set { _queryTime = value; }
        }

        public bool ReplaceExistingRows
        {
            get { return _replaceExistingRows; }
            set { _replaceExistingRows = value; }
        }

        public long RemoteAeRef
        {
            get { return _remoteAeRef; }
            set { _remoteAeRef = value; }
        }

        public string RemoteAeTitle
        {
            get { return _remoteAeTitle; }
            set { _remoteAeTitle = value; }
        }

        public WorkListTypes WorkListType
        {
            get { return _workListType; }
            set { _workListType = value; }
        }

        #endregion
    }
}

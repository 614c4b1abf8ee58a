using System;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Application {

	/// <summary>
	/// Defines the operations for managing the studies held on work lists.
	/// </summary>
	public interface IWorkListStudyManagerService {

		/// <summary>
		/// Adds the studies to the user work list.
		/// </summary>
		/// <param name="listUid">The uid of the work list.</param>
		/// <param name="globalStudyIds">The studies to add.</param>
		void AddStudiesToUserWorkList( string listUid, GlobalStudyId[] globalStudyIds );

		/// <summary>
		/// Begins adding the studies to the user work list asynchronously.
		/// </summary>
		/// <param name="listUid">The uid of the work list.</param>
		/// <param name="globalStudyIds">The studies to add.</param>
		/// <param name="callback">The callback invoked on completion.</param>
		/// <param name="asyncState">The user state.</param>
		/// <returns>The pending asynchronous operation.</returns>
		IAsyncResult BeginAddStudiesToUserWorkList( string listUid, GlobalStudyId[] globalStudyIds, AsyncCallback callback, object asyncState );

		/// <summary>
		/// Removes the studies from the work list.
		/// </summary>
		/// <param name="listUid">The uid of the work list.</param>
		/// <param name="studyUids">The uids of the studies to remove.</param>
		void RemoveStudiesFromWorklist( string listUid, string[] studyUids );

		/// <summary>
		/// Ends an asynchronous removal of studies from a work list.
		/// </summary>
		/// <param name="result">The pending asynchronous operation.</param>
		void EndRemoveStudiesFromWorklist( IAsyncResult result );

		/// <summary>
		/// Begins removing the studies from the work list asynchronously.
		/// </summary>
		/// <param name="listUid">The uid of the work list.</param>
		/// <param name="studyUids">The uids of the studies to remove.</param>
		/// <param name="callback">The callback invoked on completion.</param>
		/// <param name="asyncState">The user state.</param>
		/// <returns>The pending asynchronous operation.</returns>
		IAsyncResult BeginRemoveStudiesFromWorklist( string listUid, string[] studyUids, AsyncCallback callback, object asyncState );

		/// <summary>
		/// Removes all studies from the work list.
		/// </summary>
		/// <param name="listUid">The uid of the work list.</param>
		void RemoveAllStudiesFromWorklist( string listUid );

		/// <summary>
		/// Begins removing all studies from the work list asynchronously.
		/// </summary>
		/// <param name="listUid">The uid of the work list.</param>
		/// <param name="callback">The callback invoked on completion.</param>
		/// <param name="asyncState">The user state.</param>
		/// <returns>The pending asynchronous operation.</returns>
		IAsyncResult BeginRemoveAllStudiesFromWorklist( string listUid, AsyncCallback callback, object asyncState );

		/// <summary>
		/// Adds the studies to the scheduled work list for the given date.
		/// </summary>
		/// <param name="scheduledListRef">The reference of the scheduled work list.</param>
		/// <param name="scheduledDate">The scheduled date.</param>
		/// <param name="globalStudyIds">The studies to add.</param>
		void AddStudiesToScheduledWorkList( long scheduledListRef, DateTime scheduledDate, GlobalStudyId[] globalStudyIds );

		/// <summary>
		/// Adds the studies to the cache work list.
		/// </summary>
		/// <param name="listUid">The uid of the work list.</param>
		/// <param name="gsids">The studies to add.</param>
		/// <param name="relevancyRules">The relevancy rules.</param>
		void AddStudiesToCacheWorklist( string listUid, GlobalStudyId[] gsids, string relevancyRules );
	}
}

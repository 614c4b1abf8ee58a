using System;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using System.Collections.Generic;
using ZenlaDex.Pacs.Application.DictationControllers;
using ZenlaDex.Logging;
using System.Collections;
using ZenlaDex.Clinical.Data;
using ZenlaDex.User.Data;

namespace ZenlaDex.Pacs.Application {

	/// <summary>
	/// Defines the interface for application workspace controller model
	/// </summary>
	public interface IApplicationModel {

		/// <summary>
		/// Triggers the shut down process by invoking Controller.Shutdown with a ShutdownArguments
		/// containing a RequestedShutdownOption.Shutdown reason.
		/// No value is returned by this method and will only cause the application to shutdown eventually.
		/// </summary>
		void ShutDown();

		/// <summary>
		/// Loads the station configuration detail for the current station from the server. 
		/// The station configuration detail is then stored on the model.
		/// </summary>
		void GetStationConfiguration();

		/// <summary>
		/// Returns a station configuration XML string, given a StationEntity.
		/// </summary>
		/// <param name="stationEntity">The StationEntity from which to create the station configuration</param>
		/// <returns>A station configuration XML string</returns>
		string CreateStationConfigurationXml(StationEntity stationEntity);

		/// <summary>
		/// Loads the static data from the server. The static data is then stored on the model.
		/// </summary>
		void GetStaticData();

		/// <summary>
		/// Add this plugin to or remove this plugin from the user's enabledPlugins user preference list,
		/// as indicated by the specified action.
		/// </summary>
		/// <param name="pluginID">An identifier for the plugin, without the PluginLoader. prefix.</param>
		/// <param name="action">UserWorkspacePluginDeclaration.ActionAdd or UserWorkspacePluginDeclaration.ActionRemove</param>
		void ManagePluginUserPreferences(string pluginID, string action);

		/// <summary>
		/// Loads the user preferences of the currently logged in user, from his/her 
		/// user Workspace preference file or from the default Workspace preference file.
		/// If the user has an associated Workspace file, this is the preference file that will be
		/// loaded. Otherwise, the system works with the default Workspace preference file.
		/// </summary>
		/// <param name="impersonationUserId">The id of the user being impersonated</param>
		/// <param name="userDn">The DN of the user whose preferences to load</param>
		void LoadUserPreferences(string impersonationUserId, string userDn);

		/// <summary>
		/// Sets the users site capability by initializing the site code of the CapabilityProvider class.
		/// </summary>
		void SetSiteCapability();

		/// <summary>
		/// Sets an impersonation users capability by initializing the capabilities of the CapabilityProvider with the
		/// capabilities of the user whose Dn matches the impersonatedUserDN
		/// </summary>
		/// <param name="impersonatedUserDN">Dn of the user to be impersonated</param>
		void SetImpersonationUserCapability(string impersonatedUserDN);

		/// <summary>
		/// Saves the user preferences with the user ID specified by the impersonationUserId parameter.
		/// </summary>
		/// <param name="impersonationUserId">The Id of the impersonating user</param>
		void SaveUserPreferences(string impersonationUserId);

		/// <summary>
		/// Loads the simple author finder configuration.
		/// </summary>
		void LoadSimpleFinderConfiguration();

		/// <summary>
		/// Loads the list of columns from the server for the specified worklist type.
		/// </summary>
		/// <param name="type">The type of the workList to load the columns for (example: pending, scheduled...)</param>
		/// <returns>The list of columns.</returns>
		ArrayList LoadWorkListColumns(WorkListTypes type);

		/// <summary>
		/// Loads (synchronously) the site parameter information from the server and stores
		/// several aspects of the information locally in the PacsApplicationModel, including 
		/// the site code (for subsequent calls to IPacsApplicationDataCollectionService), the
		/// AE title, and the index sever to which to connect to.
		/// </summary>
		void GetSiteInformation();
		
		/// <summary>
		/// Returns an array list of enumerated entries of a particular type 
		/// </summary>
		/// <param name="attributeClass">Class of the attributes that need to be retrieved</param>
		/// <param name="attributeName">Name of the attribute that need to be retrieved</param>
		ArrayList GetEnumeratedValues( string attributeClass, string attributeName);

		/// <summary>
		/// Gets all the active work lists for hp worklist for scheduled
		/// </summary>
		void LoadActiveWorkLists();

		/// <summary>
		/// Gets all the study uids for the scheduled work lists
		/// </summary>
		void LoadScheduledWorkListDetails( ApplicationConfiguration applicationConfiguration, List<WorkListMetaData> selectedWorkLists);

		#region Worklist interop methods

		/// <summary>
		/// Removes the study from the list of scheduled WorkLists.
		/// </summary>
		/// <param name="studyUid">The study to remove from the list.</param>
		/// <param name="scheduledWorkListRefs">The scheduled work list refs to remove the study from.</param>
		/// <returns>True if the study was successfully removed; otherwise, false.</returns>
		bool RemoveStudyFromScheduledWorkLists( long[] scheduledWorkListRefs, string studyUid );

		/// <summary>
		/// Calls the web service to update the status of a study.
		/// </summary>
		/// <param name="item">The study to update.</param>
		/// <param name="status">The new status to apply to the study.</param>
		/// <returns>True if the update was successful; otherwise, false.</returns>
		bool UpdateStudyStatus( IWorkListItem item, PacsStudyStatus status );

		/// <summary>
		/// Calls the web service to transmit a study.
		/// </summary>
		/// <param name="item">The study to transmit.</param>
		/// <param name="aeTitle">The destination AE title.</param>
		/// <returns>True if the transmit was successful; otherwise, false.</returns>
		bool TransmitStudy( IWorkListItem item, string aeTitle );

		/// <summary>
		/// Calls the web service to transmit a study for media export.
		/// </summary>
		/// <param name="item">The study to transmit.</param>
		/// <param name="aeTitle">The destination AE title.</param>
		/// <param name="mediaParams">The media params.</param>
		/// <returns>True if the transmit was successful; otherwise, false.</returns>
		bool TransmitStudyForMediaExport( IWorkListItem item, string aeTitle, string mediaParams );

		/// <summary>
		/// Calls the web service to associate a keyword with a study.
		/// </summary>
		/// <param name="item">The study to operate on.</param>
		/// <param name="keyword">The keyword to associate.</param>
		/// <returns>True if the operation was successful; otherwise, false.</returns>
		bool AssociateKeyword( IWorkListItem item, string keyword );

		/// <summary>
		/// Calls the web service to start dictation.
		/// </summary>
		/// <param name="sender">The object making the request.</param>
		/// <param name="studyToDictate">The study to dictate.</param>
		/// <returns>The result of the dictation request.</returns>
		StudyStatusUpdateResult StartDictation( object sender, IWorkListItem studyToDictate );

		/// <summary>
		/// Calls the web service to complete dictation.
		/// </summary>
		/// <param name="sender">The object making the request.</param>
		/// <param name="studyToDictate">The study to dictate.</param>
		/// <returns>The result of the dictation request.</returns>
		StudyStatusUpdateResult CompleteDictation( object sender, IWorkListItem studyToDictate );

		/// <summary>
		/// Gets the GlobalStudyId of the study.
		/// </summary>
		/// <param name="item">The study for which to get the global study id.</param>
		/// <returns>The global study id.</returns>
		GlobalStudyId GetGlobalStudyId( IWorkListItem item );

		/// <summary>
		/// Gets the study information for the study stored on the server and returns this information.
		/// Returns null if the study isn't known on the server.
		/// </summary>
		/// <param name="patientId">The id of the patient to get study info for.</param>
		/// <param name="accessionNumber">The accessionNumber of the study to get.</param>
		/// <returns>StudyInfo object containing the study details.</returns>
		StudyInfo GetStudyByPatientIdAndAccessionNumber( string patientId, string accessionNumber );

		/// <summary>
		/// Gets the study information for the study stored on the server and returns this information.
		/// Returns null if the study isn't known on the server.
		/// </summary>
		/// <param name="studyUid">The uid of the study to get.</param>
		/// <returns>StudyInfo object containing the study details.</returns>
		StudyInfo GetStudyByUid( string studyUid );

		/// <summary>
		/// Gets the studies for patient. 
		/// Returns an array of StudyInfo objects containinng all the available studies for the given patient guid
		/// Passing null for the parameter will return an empty array
		/// </summary>
		/// <param name="patientId">The id of the patient to get study info for.</param>
		/// <returns>Array of StudyInfo objects containing the studies of the given patientId </returns>
		StudyInfo[] GetStudiesForPatient(string patientId);

		#endregion

		/// <summary>
		/// Sends the log files to the server.  If there is an error sending the files,
		/// this method logs the error but does not cause the application to fail.
		/// </summary>
		void SendLogFilesToServer();

		/// <summary>
		/// Gets the controller model is attached to.
		/// </summary>
		IController Controller { get; set; }

	}
}

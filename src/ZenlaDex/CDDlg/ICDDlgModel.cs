using ZenlaDex.LanguageResources;
using log4net;
using System.Collections;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Data.Http;
using ZenlaDex.MediaExportClient;


using System.Windows.Forms;
using IMAPI2.Interop;

namespace ZenlaDex.CDDlg
{
	#region Public Interfaces
	/// <summary>
	/// The interface for the CDDlgModel to the CDDlgView. The CDDlgView modifies the state of this object. It does not change the state of the CDDlgView directly.
	/// </summary>
	public interface ICDDlgModel
	{
		/// <summary>
		/// Returns a list of the available recorders.
		/// </summary>
		ArrayList Recorders{ get; }

		/// <summary>
		/// The CDDlgController.
		/// </summary>
		IController Controller { get; set; }
		/// <summary>
		/// parse the integrated burn XML and return an identified for the burned objects
		/// </summary>
		MediaExportItemIdentifier[] GetMeIdsFromBurnXML(string theBurnDocument);

		/// <summary>
		/// Prepares the local burning volumes. Returns false when they could not be prepared.
		/// </summary>
		bool PrepareLocalVolumes( MediaExportItemIdentifier[] meIds, bool includeViewer, bool includeReports, bool splitPatients, string site,string department, string clinicalContact, string clinicalContactInfo, string technicalContact, string technicalContactInfo, string description, string logoFileName,
			int mediaCapacity, string selectedLanguage, string cjkRepresentation);

		/// <summary>
		/// Returns the burn export jobs as an array of MediaExportClient.BurnExportJob.
		/// </summary>
		MediaExportClient.BurnExportJob[] GetBurnExportJobs();

		/// <summary>
		/// Delete a job from the Agent by job container ref
		/// </summary>
		bool DeleteJob(long jobRef);
		
		/// <summary>
		/// Returns a list of the available recorders.
		/// </summary>
		ArrayList GetRecorders();

		/// <summary>
		/// Return the list of configured transmit destinations.
		/// </summary>
		ArrayList GetTransmitDestinations();

		/// <summary>
		/// Deinitialize
		/// </summary>
		void ShutDown();
	}
	#endregion

	#region Public Delegates

	/// <summary>
	/// Subscribers must check successful, because this is also raised when initialization failed.
	/// </summary>
	public delegate void InitializationCompletedDelegate(object sender,
		bool successful);
	#endregion
}

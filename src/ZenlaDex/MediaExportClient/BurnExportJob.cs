/*
 * Defines the data passed between the media export client and its callers: download and burn
 * progress snapshots, a burn job description, and an event hub. The client side calls the internal
 * notify methods of ProgressUpdate. Each of those methods raises the matching public event only
 * when a handler is attached, so with no subscribers a notice is simply dropped.
 */
using System.Runtime.Remoting;
using log4net;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Data.Http;
using ZenlaDex.Clinical.Data;
using ZenlaDex.User.Data;

namespace ZenlaDex.MediaExportClient
{
    #region Public Classes

	/// <summary>
	/// Snapshot for one downloading volume; BytesDownloaded against TotalBytes gives the share
	/// done, for example 250 of 1000 is 25 percent.
	/// </summary>
	public class DownloadProgressInfo
	{
		public long		    BurnJobRef;
		public string	    Identifier;
		public int		    NumberOfVolumes;
		public int		    VolumePosition;
		public long		    TotalBytes;
		public long		    BytesDownloaded;
		public DownloadStatus DownloadStatus;
	}

	/// <summary>
	/// Burn snapshot holding a volume count and position, separate in-job count and position, and
	/// the raw IMAPIStatus number next to the BurnStatus value.
	/// </summary>
	public class BurnProgressInfo
	{
		public long		        BurnJobRef;
		public string	        Identifier;
		public int		        NumberOfVolumes;
		public int              NumberOfVolumesInJob;
		public int		        VolumePosition;
		public int              VolumePositionInJob;
		public long		        TotalBytes;
		public long		        BytesCompleted;
		public int              IMAPIStatus;
		public BurnStatus       BurnStatus;
	}

	/// <summary>
	/// Callers attach handlers to these events, while the raising methods below are internal and so
	/// callable only from within this assembly.
	/// </summary>
	public class ProgressUpdate
    {
        public event DownloadProgressHandler DownloadProgress;
        public event BurnProgressHandler BurnProgress;
        public event BurnErrorHandler BurnError;
        public event BurnCancelHandler BurnCancel;
        
        internal void UpdateDownloadProgress(DownloadProgressInfo progress)
        {
            // The null check skips raising the event when nobody has subscribed, since invoking a
            // null delegate would throw.
            if (DownloadProgress != null)
                DownloadProgress(progress);
        }
        
        internal void UpdateBurnProgress(BurnProgressInfo progress)
        {
            if (BurnProgress != null)
                BurnProgress(progress);
        }

        /// <summary>
        /// Unlike the progress methods, error and cancel notices pass the job reference and detail
        /// as separate arguments rather than as one info object.
        /// </summary>
        internal void NotifyBurnError(long burnJobRef, string errorMessage)
        {
            if (BurnError != null)
                BurnError(burnJobRef, errorMessage);
        }

        internal void NotifyBurnCancel(long burnJobRef, ZenlaDex.MediaExportClient.CancelReason reason)
        {
            if (BurnCancel != null)
                BurnCancel(burnJobRef,reason);
        }
	}

	/// <summary>
	/// Plain property bag for one burn job, as returned in arrays by GetBurnExportJobs; no property
	/// validates or derives anything.
	/// </summary>
	public class BurnExportJob
	{
		private long		    burnJobRef;
		/// <summary>
		/// Status is free text rather than an enum, so any comparison depends on the exact strings
		/// supplied.
		/// </summary>
		private string		    status;
		private string		    errorMessage;
		private bool		    includeViewer;
		private bool		    includeReports;
		private string		    site;
		private string		    department;
		private string		    technicalContact;
		private string		    technicalPhoneEmail;
		private string		    clinicalContact;
		private string		    clinicalPhoneEmail;
		private string		    logoFilename;
		private string		    identifier;
		private int			    numberOfVolumes;
		private long		    totalJobSize;

		public long BurnJobRef
		{
			get { return burnJobRef;}
			set { burnJobRef = value;}
		}
		public string Status
		{
			get { return status; }
			set { status = value;}
		}
		public string ErrorMessage
		{
			get { return errorMessage; }
			set { errorMessage = value; }
		}
		public bool IncludeViewer
		{
			get { return includeViewer; }
			set { includeViewer = value; }
		}
		public bool IncludeReports
		{
			get { return includeReports; }
			set { includeReports = value; }
		}
		public string Site
		{
			get { return site; }
			set { site = value; }
		}
		public string Department
		{
			get { return department; }
			set { department = value; }
		}
		public string TechnicalContact
		{
			get { return technicalContact; }
			set { technicalContact = value; }
		}
		public string TechnicalPhoneEmail
		{
			get { return technicalPhoneEmail; }
			set { technicalPhoneEmail = value; }
		}
		public string ClinicalContact
		{
			get { return clinicalContact; }
			set { clinicalContact = value; }
		}
		public string ClinicalPhoneEmail
		{
			get { return clinicalPhoneEmail; }
			set { clinicalPhoneEmail = value; }
		}
		public string LogoFilename
		{
			get { return logoFilename; }
			set { logoFilename = value; }
		}
		public string Identifier
		{
			get { return identifier; }
			set { identifier = value; }
		}
		public int NumberOfVolumes
		{
			get { return numberOfVolumes; }
			set { numberOfVolumes = value; }
		}
		public long TotalJobSize
		{
			get { return totalJobSize; }
			set { totalJobSize = value; }
		}
	}
    #endregion Public Classes
}

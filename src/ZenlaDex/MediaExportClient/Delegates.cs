using System;

namespace ZenlaDex.MediaExportClient
{

	#region Burn Reporting

	/// <summary>
	/// Identifies the various progress states a burn can be in. Not equivalent to the return codes and events of IDiscMaster.
	/// </summary>
	public enum BurnStatus {
		/// <summary>
		/// Members follow a burn's progression, with ordinal values 0 to 4. There is no failure
		/// member; stopped burns are reported through CancelReason.
		/// </summary>
		Preparing,
		Waiting,
		Staging,
		Burning,
		Completed,
	};

	/// <summary>
	/// Identifies the various progress states a burn can be in which causes it to be cancelled. Not equivalent to the return codes and events of IDiscMaster.
	/// </summary>
	public enum CancelReason {
		/// <summary>
		/// Passed to BurnCancelHandler once burning has stopped completely. Separate errors go
		/// through BurnErrorHandler.
		/// </summary>
		Failed,
		FailedOnBurn,
		Cancelled,
		NotPrepared};


	/// <summary>
	/// Generic progress reporting delegate for burns.
	/// </summary>
	public delegate void BurnProgressHandler(BurnProgressInfo progressInfo);

	/// <summary>
	/// Generic cancellation reporting delegate. Used to notify consumers when burning has stopped completely (not including onerrors).
	/// </summary>
	public delegate void BurnCancelHandler(long burnJobRef, CancelReason reason);

	/// <summary>
	/// Generic error reporting delegate for burns.
	/// </summary>
	public delegate void BurnErrorHandler(long burnJobRef, string errorMessage);


	#endregion

	#region Downloads Reporting

	/// <summary>
	/// Identifies the various progress states a download can be in. 
	/// </summary>
	public enum DownloadStatus {
		/// <summary>
		/// VolumeCompleted reports the end of a single volume, and Completed the end of the whole
		/// download.
		/// </summary>
		Downloading,
		VolumeCompleted,
		Completed
	};

	/// <summary>
	/// Generic progress reporting delegate for downloads.
	/// </summary>
	public delegate void DownloadProgressHandler(DownloadProgressInfo progressInfo);

	#endregion

	/// <summary>
	/// Delegate to create or request a media burn on the given drive.
	/// </summary>
	public delegate void CreateCDDelegate(string drive);

}

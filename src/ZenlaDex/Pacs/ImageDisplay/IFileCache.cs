/*
 * Declares a cache contract for downloading studies by GlobalStudyId with a priority, cancelling
 * them, and reporting progress as DICOM and wavelet image counts, either pushed through
 * DownloadProgress or polled with QueryProgress.
 */
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.ImageDisplay
{
	public delegate void DownloadProgressEventHandler(GlobalStudyId globalStudyId, double numberOfDicomImagesDownloaded, double numberOfWaveletImages);

	public interface IFileCache
	{
		event DownloadProgressEventHandler DownloadProgress;

		/// <summary>
		/// Results come back through the ref arguments, so callers must initialize each before the
		/// call, as C# requires for ref.
		/// </summary>
		bool QueryProgress(GlobalStudyId globalStudyId, ref double numberOfDicomImagesDownloaded, ref double numberOfWaveletImages, ref bool isActivelyDownloading);
		double CurrentCacheSize { get; }
		double MaximumCacheSize { get; set; }
		void ClearCache();
		void SaveCache();
		void CleanupCache();

		bool DownloadStudy(GlobalStudyId globalStudyId, int priority);

		bool CancelStudyDownload(GlobalStudyId globalStudyId);

		void OnCacheUpdate(GlobalStudyId globalStudyId, double numberOfDicomImagesDownloaded, double numberOfWaveletImages);
	}
}

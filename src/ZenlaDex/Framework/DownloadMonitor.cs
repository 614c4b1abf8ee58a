/*
 * Tracks per-study image download progress and broadcasts it. The one instance, created lazily,
 * takes counts through Update. Update resolves the study through the PACS study cache, first by
 * UID and then by study reference, and raises OnDownloadProgress with the UID, the downloaded
 * count and the total.
 */
using log4net;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using System.Collections;

namespace ZenlaDex.Framework
{
    public class DownloadMonitor
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DownloadMonitor));
        public delegate void DownloadProgressHandler(DownloadProgressArgs args);
        /// <summary>
        /// Backing delegate for the event; the synchronized add and remove lock on this instance,
        /// so concurrent subscriptions are not lost.
        /// </summary>
        private DownloadProgressHandler downloadProgress = null;
        private static DownloadMonitor instance = null;

        public event DownloadProgressHandler OnDownloadProgress
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { downloadProgress += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { downloadProgress -= value; }
        }

        public static DownloadMonitor Instance
        {
            // A synchronized static accessor locks on the type, so two threads cannot both see
            // null and create two monitors.
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                if (instance == null)
                {
                    instance = new DownloadMonitor();
                }
                return instance;
            }
        }

        private DownloadMonitor()
        {
        }

        public void Update(GlobalStudyId globalStudyId,
                           double numberOfDicomImagesDownloaded,
                           double numberofWaveletImagesDownloaded)
        {
            // The update is dropped only when both counts are negative; if just one is negative,
            // the Max below picks the other.
            if ((numberOfDicomImagesDownloaded < 0) && (numberofWaveletImagesDownloaded < 0))
            {
                return;
            }
            PacsStudy pacsStudy = null;
            if ((globalStudyId.StudyUid != null) && (globalStudyId.StudyUid.Length > 0))
            {
                PacsStudyCache cache = PacsStudyCache.GetInstance();
                pacsStudy = cache.GetPacsStudy(globalStudyId);
            }
            else
            {
                log.Error("Update(): global study id with ref: " + globalStudyId.StudyRef + " has no uid");
            }
            // Reached when the UID was empty or the UID lookup returned null; falls back to a
            // study reference query and uses the first match.
            if (pacsStudy == null)
            {
                PacsStudyCache cache = PacsStudyCache.GetInstance();
                System.Collections.Generic.List<PacsStudy> pacsStudies = cache.GetPacsStudies("study.study_ref = " + globalStudyId.StudyRef, null);
                if ((pacsStudies == null) || (pacsStudies.Count == 0))
                {
                    log.Error("Update(): could not find study with ref: " + globalStudyId.StudyRef);
                    return;
                }
                pacsStudy = pacsStudies[0];
            }
            // A null attribute string converts to 0, and a non-numeric one throws.
            double totalImages = Convert.ToDouble(pacsStudy.Attributes["study.num_images"] as string);
            // For example, DICOM 40, wavelet 55 and total 50 gives 55, which is then capped to 50.
            double numberOfImagesDownloaded = Math.Max(numberOfDicomImagesDownloaded, numberofWaveletImagesDownloaded);
            if (numberOfImagesDownloaded > totalImages)
            {
                numberOfImagesDownloaded = totalImages;
            }
            // Copying the delegate first keeps a concurrent unsubscribe from nulling it between
            // the check and the call.
            DownloadProgressHandler handler = downloadProgress;
            if (handler != null)
            {
                handler(new DownloadProgressArgs(pacsStudy.GlobalStudyId.StudyUid,
                                                          numberOfImagesDownloaded,
                                                          totalImages));
            }
        }
    }
}

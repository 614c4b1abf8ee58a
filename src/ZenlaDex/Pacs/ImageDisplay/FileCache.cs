/*
 * Keeps a map of studies registered for updates, keyed by cluster id and study ref joined with an
 * underscore, and passes cache progress reports on to DownloadProgress subscribers.
 */
using System;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.ImageDisplay {
    public class FileCache : IFileCache {
        public virtual event DownloadProgressEventHandler DownloadProgress;

        private unsafe global::file_cache_query_interface* m_file_cache;
        private Dictionary<String, GlobalStudyId> m_studyUIDMap;

        public virtual void RegisterForUpdates(GlobalStudyId globalStudyId) {
            // Registering the same study twice throws, because Dictionary.Add rejects duplicate
            // keys; for example, cluster 3 with ref 17 gives the key "3_17".
            m_studyUIDMap.Add(globalStudyId.ClusterId + "_" + globalStudyId.StudyRef, globalStudyId);
        }

        public virtual void UnRegisterForUpdates(GlobalStudyId globalStudyId) {
            // Removing a study that was never registered does nothing and does not throw.
            m_studyUIDMap.Remove(globalStudyId.ClusterId + "_" + globalStudyId.StudyRef);
        }

        public virtual bool DownloadStudy(GlobalStudyId globalStudyId, int priority) {
            return false;
        }

        public virtual bool CancelStudyDownload(GlobalStudyId globalStudyId) {
            return false;
        }

        public virtual void OnCacheUpdate(GlobalStudyId globalStudyId, double numberOfDicomImagesDownloaded, double numberOfWaveletImages) {
            // Copying the delegate to a local keeps the call safe if the last subscriber detaches
            // between the null check and the invocation.
            DownloadProgressEventHandler handler = DownloadProgress;
            if (handler != null) {
                handler(globalStudyId, numberOfDicomImagesDownloaded, numberOfWaveletImages);
            }
        }
    }
}

using System;
using System.Collections.Generic;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Stores all Site information (global config settings like site_prefix etc)
    /// </summary>
    [Serializable]
    public class SiteInformation
    {
        /// <summary>
        /// A public field, not a property, so reflection over properties does not see it.
        /// </summary>
        public List<GlobalAeId> AlternateSearch;

        /// <summary>
        /// Defaults the teaching file to IMPAX; every other setting keeps its type default (false,
        /// 0 or null).
        /// </summary>
        public SiteInformation()
        {
            this.TeachingFile = TeachingFiles.IMPAX;
        }


        public bool EnterpriseEnabled { get; set; }

        public string SitePrefix { get; set; }

        public bool UseUtf8Fields { get; set; }

        public string StudyCommentsFormat { get; set; }

        public bool ImplicitWildCardOnPatientId { get; set; }

        public bool StudyConflictDialogDisabled { get; set; }

        public bool AdvancedStudyCommentsEnabled { get; set; }

        public TeachingFiles TeachingFile { get; set; }

        public String TeachingFileUrl { get; set; }

        public int TeachingFileRecordExpiryInDays { get; set; }

        public bool AllowNonLinkedEnterpriseStations { get; set; }

        public bool StudyListConstrainsByPatientID { get; set; }

        public string ClusterId { get; set; }

        public string ClusterName { get; set; }

        public string PdfReportPluginParameters { get; set; }

        /// <summary>
        /// Default WADO URL.
        /// </summary>
        /// <value>The default URL.</value>
        public string DefaultWadoUrl { get; set; }

        /// <summary>
        /// Whether WADO is enabled.
        /// </summary>
        public bool IsWadoEnabled { get; set; }

        /// <summary>
        /// Number of pixel download threads.
        /// </summary>
        public int PixelDownloadThreadCount { get; set; }

        /// <summary>
        /// Counts default to 0 when not set.
        /// </summary>
        public int PixelPrefetchThreadCount { get; set; }
    }
}

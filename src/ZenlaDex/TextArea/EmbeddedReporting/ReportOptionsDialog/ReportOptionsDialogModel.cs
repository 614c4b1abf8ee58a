/*
 * Holds the settings of a report options dialog as plain read-write properties with no checks;
 * unset ints read 0 and unset strings and arrays read null. The only derived value is
 * EditReportExamKeys, computed from StudyReportInfos.
 */
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog {
    public class ReportOptionsDialogModel : BaseTaModel {

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ReportOptionsDialogModel));

        /// <summary>
        /// Only logs at debug level; every field keeps its default value.
        /// </summary>
        public ReportOptionsDialogModel() {
            if (log.IsDebugEnabled) {
                log.Debug("ReportOptionsDialogModel ctor"); ;
            }
        }

        private string dictationUser;
        public DictationMode DictationMode { get; set; }

        public string DictationUser {
            get { return this.dictationUser; }
            set { this.dictationUser = value; }
        }

        private string dictationContext;
        public string DictationContext {
            get { return this.dictationContext; }
            set { this.dictationContext = value; }
        }

        private int reportTemplateKey;
        /// <summary>
        /// An int stored in reportTemplateKey; the template's code is kept apart in
        /// ReportTemplateCode.
        /// </summary>
        public int ReportTemplate {
            get { return this.reportTemplateKey; }
            set { this.reportTemplateKey = value;  }
        }

        private int reportReviewerKey;
        public int ReportReviewerKey {
            get { return this.reportReviewerKey; }
            set { this.reportReviewerKey = value; }
        }

        private int reportTypeKey;
        public int ReportType {
            get { return this.reportTypeKey; }
            set { this.reportTypeKey = value; }
        }

        private int dictationPriority;
        public int DictationPriority {
            get { return this.dictationPriority; }
            set { this.dictationPriority = value; }
        }

        private string reportTemplateCode;
        public string ReportTemplateCode {
            get { return this.reportTemplateCode; }
            set { this.reportTemplateCode = value; }
        }

        /// <summary>
        /// Setting this array changes what EditReportExamKeys returns, since that value is computed
        /// on every read.
        /// </summary>
        private StudyReportInfo[] studyReportInfos;
        public StudyReportInfo[] StudyReportInfos {
            get { return this.studyReportInfos; }
            set { this.studyReportInfos = value; }
        }

        private PanelBehaviour panelBehaviour;
        public PanelBehaviour CurrentPanelBehaviour {
            get { return this.panelBehaviour; }
            set { this.panelBehaviour = value; }
        }

        /// <summary>
        /// Builds a new array on each read, copying each StudyKey in order; two infos with keys 10
        /// and 12 give {10, 12}. A null StudyReportInfos gives null, an empty one gives an empty
        /// array, and a null element throws.
        /// </summary>
        public int[] EditReportExamKeys {
            get {
                if (studyReportInfos == null) {
                    return null;
                }

                int[] studyKeyArray = new int[studyReportInfos.Length];
                for (int i = 0; i < studyReportInfos.Length; i++) {
                    studyKeyArray[i] = studyReportInfos[i].StudyKey;
                }

                return studyKeyArray;
            }
        }

        private StudyReportInfo[] studyReportInfosForRequest;
        /// <summary>
        /// Kept apart from StudyReportInfos; EditReportExamKeys reads only StudyReportInfos.
        /// </summary>
        public StudyReportInfo[] StudyReportInfosForRequest {
            get { return studyReportInfosForRequest; }
            set { studyReportInfosForRequest = value; }
        }

        private int typist;
        public int Typist {
            get { return typist; }
            set { typist = value; }
        }

        private bool isReportAvailable;

        public bool IsReportAvailable {
            get { return isReportAvailable; }
            set { isReportAvailable = value; }
        }
    }
}

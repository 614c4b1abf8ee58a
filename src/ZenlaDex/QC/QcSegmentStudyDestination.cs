namespace ZenlaDex.QC
{
    using ZenlaDex.LanguageResources;
    
    /// <summary>
    /// This class is used to provide QC functionality on the workstation for segmenting a study.
    /// </summary>
    public class QcSegmentStudyDestination : QcStudyDestination
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QcSegmentStudyDestination"/>.
        /// </summary>
        public QcSegmentStudyDestination()
        {
            // it doesn't make sense to create a new PACS study when segmenting
            this.newPacsStudyLabel.Visible = false;
        }

        /// <summary>
        /// Initialize the view
        /// </summary>
        /// <returns>true on success, false on failure</returns>
        public override bool Initialize()
        {
            // Patient Study Worklist
            this.searchRis.HelpTitle = LR.GetString("LR_SEGMENT_INFORMATION");
            this.searchRis.HelpText = LR.GetString("LR_SEGMENT_HELP");
            // Help texts and default patient IDs are set before base.Initialize, so the base view
            // starts with them.
            this.searchRis.ShowDefaultPatientId = true;

            // WorkList/Archive
            this.searchPacs.HelpTitle = LR.GetString("LR_SEGMENT_INFORMATION");
            this.searchPacs.HelpText = LR.GetString("LR_SEGMENT_HELP");
            this.searchPacs.ShowDefaultPatientId = true;

            // The base result is passed straight through as this view's success flag.
            return base.Initialize(); 
        }
    }
}

using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Patient and order values a study is fixed up to (QC fix-up).
    /// </summary>
    [Serializable]
    public class FixUpStudyParams
    {
        public string PatientID { get; set; }

        public string PatientName { get; set; }

        public string AccessionNumber { get; set; }

        public string RequestedProcedureId { get; set; }

        public string ScheduledProcedureStepId { get; set; }

        public string RequestingService { get; set; }
    }
}

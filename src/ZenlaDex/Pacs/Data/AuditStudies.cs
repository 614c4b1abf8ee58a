namespace ZenlaDex.Pacs.Data
{
    // Keep track of each instance for auditing
    public class AuditStudies
    {
        public string StudyUID { get; set; }
        public string SopInstanceUID { get; set; }
    }
}

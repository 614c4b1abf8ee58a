namespace ZenlaDex.Framework
{
    /// <summary>
    /// Location which study was selected
    /// </summary>
    public enum StudyListLocation
    {
        /// <summary>
        /// Records whether the study was selected from the text area or the image area.
        /// </summary>
        TextArea,
        ImageArea,

        // Locations no member above means
        StudyAreaUICurrent = 2,
        ExamList = 3,
        Local = 4,
        StudyList = 5
    }	
}

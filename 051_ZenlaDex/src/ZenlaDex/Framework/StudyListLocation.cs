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
        ImageArea
    }	
}

namespace ZenlaDex.WorkListConstraints
{
    /// <summary>
    /// Text put in front of the XML the constraint types write.
    /// </summary>
    public static class InputQualifier
    {
        /// <summary>
        /// The XML declaration of a document written to a string (UTF-16).
        /// </summary>
        public const string XmlVersion = "<?xml version=\"1.0\" encoding=\"utf-16\"?>";
    }
}

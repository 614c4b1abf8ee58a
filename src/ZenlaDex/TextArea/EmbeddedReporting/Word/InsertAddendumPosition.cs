namespace ZenlaDex.TextArea.EmbeddedReporting.Word
{
    /// <summary>
    /// The RIS parameter LETTER.ADDENDUM_INSERT (InsertAddendum): where a first addendum goes in the report
    /// document, 0 in front of the REPORTEND bookmark, 1 at the BODY bookmark (as the reporting component's
    /// MergeAddendum reads it too).
    /// </summary>
    public static class InsertAddendumPosition
    {
        public const int BeforeHeader = 0;
        public const int AfterHeader = 1;
    }
}

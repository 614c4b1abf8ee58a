namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// The RIS parameter TextDocFormat: how an author's name is written in a report (see AuthorNameBuilder).
    /// </summary>
    public static class DocFormatEnum
    {
        public const int RISDefaultOne = 1;
        public const int RISDefaultTwo = 2;
        public const int RISDefaultThree = 3;
        public const int RISDefaultFour = 4;
        public const int RISDefaultFive = 5;
        public const int RISDefaultSeven = 7;
    }
}

using System.Collections;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Carries an ArrayList of items and a keyword. The parameterless constructor leaves both null
    /// until a caller sets them.
    /// </summary>
    public class MultiKeywordsEventArgs : ApplicationEventArgs
    {
        public MultiKeywordsEventArgs()
            : base("MultiKeywords")
        {
        }

        public MultiKeywordsEventArgs(ArrayList items, string keyword)
            : base("MultiKeywords")
        {
            Items = items;
            Keyword = keyword;
        }

        public ArrayList Items { get; set; }
        public string Keyword { get; set; }
    }
}

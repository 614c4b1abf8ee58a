using Microsoft.Office.Interop.Word;

namespace Reporting
{
    internal partial class ReportParts
    {
        /// <summary>
        /// The text from the end of the begin bookmark to the start of the end bookmark; when that is empty
        /// and completeIfEmpty is set, the whole text of the document.
        /// </summary>
        private static string GetTextBetweenBookmarks(string beginBookmark, string endBookmark, Document document, bool completeIfEmpty)
        {
            object begin = beginBookmark;
            object end = endBookmark;
            object from = document.Bookmarks.Item(ref begin).Range.End;
            object to = document.Bookmarks.Item(ref end).Range.Start;
            string text = (int)to > (int)from ? document.Range(ref from, ref to).Text : string.Empty;
            if (text.Trim().Length == 0 && completeIfEmpty)
            {
                text = document.Content.Text;
            }
            return text;
        }
    }
}

using Word = Microsoft.Office.Interop.Word;

namespace Reporting
{
    public partial class ClsReport
    {
        /// <summary>
        /// Puts the cursor at the start of the report body (the BODY bookmark), or at the start of the
        /// document when it has no such bookmark.
        /// </summary>
        internal void PutCursorInBody(Word.Document document)
        {
            if (document == null)
            {
                return;
            }
            object start = 0;
            if (document.Bookmarks.Exists("BODY"))
            {
                object name = "BODY";
                start = document.Bookmarks.Item(ref name).Range.Start;
            }
            document.Range(ref start, ref start).Select();
        }
    }
}

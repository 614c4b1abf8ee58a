using Microsoft.Office.Interop.Word;

namespace Reporting
{
    /// <summary>
    /// Where the addendum goes into the report: before the end of the earlier addenda, before the end of the
    /// report, or just after the start of the report body.
    /// </summary>
    internal partial class Addenda
    {
        /// <summary>Inserts the addendum in front of the ADDENDA_END bookmark, after the earlier addenda.</summary>
        private static void InsertBeforeAddendaEnd()
        {
            SelectBookmarkStart("ADDENDA_END");
            InsertSelectionBefore();
        }

        /// <summary>Inserts the addendum in front of the REPORTEND bookmark.</summary>
        private static void InsertBeforeReportEnd()
        {
            SelectBookmarkStart("REPORTEND");
            InsertSelectionBefore();
        }

        /// <summary>Inserts the addendum in a new paragraph right after the BODY bookmark.</summary>
        private static void InsertAfterReportBegin()
        {
            object name = "BODY";
            Range body = MyReportDocument.Bookmarks.Item(ref name).Range;
            object end = body.End;
            MyReportDocument.Range(ref end, ref end).Select();
            WordFactory.MyWord.Selection.InsertParagraphAfter();
            object direction = WdCollapseDirection.wdCollapseEnd;
            WordFactory.MyWord.Selection.Collapse(ref direction);
            InsertAddendumText();
        }

        /// <summary>Puts the addendum's text (as selected in the addendum document, with its formatting) at the cursor of the report.</summary>
        private static void InsertAddendumText()
        {
            Range target = WordFactory.MyWord.Selection.Range;
            if (MyAddendumSelection != null)
            {
                target.FormattedText = MyAddendumSelection.Range.FormattedText;
            }
            else
            {
                target.Text = addendumtext;
            }
        }

        private static void SelectBookmarkStart(string bookmark)
        {
            object name = bookmark;
            object start = MyReportDocument.Bookmarks.Item(ref name).Range.Start;
            MyReportDocument.Range(ref start, ref start).Select();
        }
    }
}

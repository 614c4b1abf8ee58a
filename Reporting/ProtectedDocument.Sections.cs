using Microsoft.Office.Interop.Word;

namespace Reporting
{
    /// <summary>
    /// The sections around the editable part of a report: the text before the BODY bookmark and after the
    /// REPORTEND bookmark go into sections of their own, which form protection then keeps read-only.
    /// </summary>
    internal partial class ProtectedDocument
    {
        /// <summary>
        /// Puts a section break in front of the start of the editable part; true when there is text before
        /// it (so the odd sections are the protected ones).
        /// </summary>
        private static bool CreateTopNonEditableSection(Document document)
        {
            if (!document.Bookmarks.Exists(Bookmark_Protect_For_Edit_Start))
            {
                return false;
            }
            object name = Bookmark_Protect_For_Edit_Start;
            int start = document.Bookmarks.Item(ref name).Range.Start;
            if (start == 0)
            {
                return false;
            }
            InsertSectionBreakAt(document, start);
            return true;
        }

        /// <summary>Puts a section break in front of the end of the editable part.</summary>
        private static void CreateBottomNonEditableSection(Document document)
        {
            if (!document.Bookmarks.Exists(Bookmark_Protect_For_Edit_End))
            {
                return;
            }
            object name = Bookmark_Protect_For_Edit_End;
            InsertSectionBreakAt(document, document.Bookmarks.Item(ref name).Range.Start);
        }

        /// <summary>The end-of-edit bookmark shrinks back to the point where the editable part ends.</summary>
        private static void ResetBookmarkProtectForEditEndPosition(Document document)
        {
            if (!document.Bookmarks.Exists(Bookmark_Protect_For_Edit_End))
            {
                return;
            }
            object name = Bookmark_Protect_For_Edit_End;
            object start = document.Bookmarks.Item(ref name).Range.Start;
            object range = document.Range(ref start, ref start);
            document.Bookmarks.Add(Bookmark_Protect_For_Edit_End, ref range);
        }

        /// <summary>The editable part ends with a paragraph mark, so a section break after it starts on a line of its own.</summary>
        private static void FormatBody(Document document)
        {
            if (!document.Bookmarks.Exists(Bookmark_Protect_For_Edit_End))
            {
                return;
            }
            object name = Bookmark_Protect_For_Edit_End;
            int end = document.Bookmarks.Item(ref name).Range.Start;
            object from = end - 1;
            object to = end;
            if (end > 0 && document.Range(ref from, ref to).Text != "\r")
            {
                object at = end;
                document.Range(ref at, ref at).InsertBefore("\r");
            }
        }

        private static void InsertSectionBreakAt(Document document, int position)
        {
            object at = position;
            object breakType = WdBreakType.wdSectionBreakContinuous;
            document.Range(ref at, ref at).InsertBreak(ref breakType);
        }
    }
}

using Microsoft.Office.Interop.Word;

namespace Reporting
{
    /// <summary>
    /// Topic items: text put into a report chapter, chapters emptied of their placeholder text, and the
    /// formatting of the report's text.
    /// </summary>
    internal partial class TopicItem
    {
        /// <summary>Puts the topic item's text at the cursor of the report.</summary>
        public void InsertTopicItemText(string topicItemText, Document report)
        {
            report.Activate();
            WordFactory.MyWord.Selection.TypeText(topicItemText ?? string.Empty);
        }

        /// <summary>
        /// Empties a chapter (a bookmark whose name ends with "_") that still holds only its placeholder: a
        /// chapter without text other than white space loses the bookmark's text.
        /// </summary>
        public void CleanupChapter(Document document, string bookmarkName)
        {
            object name = bookmarkName;
            Range chapter = document.Bookmarks.Item(ref name).Range;
            if (chapter.Text.Trim().Length == 0)
            {
                chapter.Text = string.Empty;
            }
        }

        /// <summary>Gives the range the report's plain formatting: no hidden, struck-through or underlined text.</summary>
        public void formatRange(Range range)
        {
            range.Font.Hidden = 0;
            range.Font.StrikeThrough = 0;
            range.Font.Underline = WdUnderline.wdUnderlineNone;
        }

        /// <summary>
        /// After the info fields were filled in as RTF: the text the fields left ("\par" marks) becomes real
        /// paragraphs.
        /// </summary>
        private void Scan4RTF()
        {
            object find = "\\par ";
            object replaceWith = "\r";
            object replace = WdReplace.wdReplaceAll;
            document.Content.Find.Execute(ref find, ref Matchcase, ref MatchWholeWord, ref MatchWildcards, ref MatchSoundslike, ref MatchAllWordForms,
                ref Forward, ref Wrap, ref Format, ref replaceWith, ref replace, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);
        }
    }
}

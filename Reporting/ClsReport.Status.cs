using System.Text;
using Word = Microsoft.Office.Interop.Word;

namespace Reporting
{
    public partial class ClsReport
    {
        /// <summary>
        /// Writes the status line of a report (status text, physician text, physician, date and time) at the
        /// bookmark named after the status, or as a new last paragraph when the document has no such bookmark.
        /// </summary>
        private void DoInsertStatusLine(Word.Document document, string physician, string physicianText, string statusName, string statusText, string statusDateTime)
        {
            StringBuilder line = new StringBuilder();
            foreach (string part in new[] { statusText, physicianText, physician, statusDateTime })
            {
                if (!string.IsNullOrEmpty(part))
                {
                    if (line.Length > 0) line.Append(' ');
                    line.Append(part);
                }
            }
            if (!string.IsNullOrEmpty(statusName) && document.Bookmarks.Exists(statusName))
            {
                object name = statusName;
                Word.Range range = document.Bookmarks.Item(ref name).Range;
                range.Text = line.ToString();
                object bookmarkRange = range;
                document.Bookmarks.Add(statusName, ref bookmarkRange);
            }
            else
            {
                document.Content.InsertAfter("\r" + line);
            }
        }

        /// <summary>
        /// Puts the status history (rows separated by ";", columns by ",") as a table at the end of the document.
        /// </summary>
        private void DoCreateTableWithStatuses(Word.Document document, string statusHistory)
        {
            if (string.IsNullOrEmpty(statusHistory))
            {
                return;
            }
            string[] rows = statusHistory.Split(';');
            int columns = rows[0].Split(',').Length;
            Word.Range end = document.Content;
            int start = end.End;
            end.InsertAfter("\r" + statusHistory.Replace(',', '\t').Replace(";", "\r"));
            object from = start + 1;
            object to = document.Content.End;
            Word.Range table = document.Range(ref from, ref to);
            object separator = Word.WdTableFieldSeparator.wdSeparateByTabs;
            object numRows = rows.Length;
            object numColumns = columns;
            object format = Word.WdTableFormat.wdTableFormatGrid1;
            table.ConvertToTable(ref separator, ref numRows, ref numColumns, ref WordFactory.oMissing, ref format, ref WordFactory.oMissing,
                ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
                ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);
        }

        /// <summary>Saves a copy of the report for the PACS, as RTF.</summary>
        private void saveForPacs(string pacsFileName, Word.Document document)
        {
            object name = pacsFileName;
            object format = Word.WdSaveFormat.wdFormatRTF;
            document.SaveAs2000(ref name, ref format, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
                ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);
        }
    }
}

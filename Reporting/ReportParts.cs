/*
 * Extracts the body or the conclusion of a Word report as plain text. The body is delimited by
 * begin and end bookmarks. When one of these is missing, known Dutch and French greeting and
 * closing phrases, found with Word's Find, are used instead. GetBodyAndSaveInFile opens the
 * source, deletes shapes and pictures, turns tables into text, extracts the body and appends it to
 * a text file. It then closes the document without saving. The searches drive Word's application
 * Selection, so they change what is selected in Word as a side effect.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Quatenex.Dalmetro.Common.ReportingComponent;

namespace Reporting
{
	internal partial class ReportParts
	{
        /// <summary>
        /// Logger for this class, with its target and level read from the logging ini file.
        /// </summary>
        private static Logging log = Logging.GetInstance(
            LoggingVariables.GetLogTarget(LoggingVariables.IniFileName),
            LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(ReportParts));
        /// <summary>
        /// Opening phrases, tried in array order; the first one found anywhere in the document
        /// wins, not the one that comes earliest in the text.
        /// </summary>
        private static string[] aStartTextToSearch = new string[] { "Geachte collega", "Cher Collègue", "Docteur"};
        /// <summary>
        /// Closing phrases, tried the same way; the body ends just before the first phrase in this
        /// list that is found.
        /// </summary>
        private static string[] aEndTextToSearch = new string[] {"Met collegiale groeten", "Met dank en beste groeten","Sincères Salutations","Veuillez agréer l'expression de nos salutations distinguées", "Salutations distinguées", "Bien cordialement"};

        /// <summary>
        /// Get all contents between bodymarkers
        /// Save this in the PDestination
        /// </summary>
        /// <param name="sPSource">Sourcefile</param>
        /// <param name="sPDestination">Destinationfile</param>
        public static void GetBodyAndSaveInFile(string sPSource, string sPDestination)
        {
            bool bProtectedDocument = false;
            log._logger.Debug("Open file with name: " + sPSource);

            Microsoft.Office.Interop.Word.Document oBodyDocument;

            //Parameter 0 = FileName of source
            if (WordFactory.OpenDocumentAutoFormat(sPSource, true, out oBodyDocument))
            {
                // When the source cannot be opened, the method does nothing and writes nothing.
                try
                {
                    //Check if the document is protected, if so, unprotect
                    bProtectedDocument = ProtectedDocument.IsDocumentProtected(oBodyDocument);
                    if (bProtectedDocument)
                        ProtectedDocument.Unprotect(oBodyDocument);

                    // Delete shapes
                    System.Collections.Generic.List<Microsoft.Office.Interop.Word.Shape> aShapes = new System.Collections.Generic.List<Microsoft.Office.Interop.Word.Shape>();
                    // Shapes are first copied to a list and then deleted, so deleting does not
                    // alter the live collection while it is being enumerated.
                    foreach (Microsoft.Office.Interop.Word.Shape oShape in oBodyDocument.Shapes)
                    {
                        aShapes.Add(oShape);
                    }
                    foreach (Microsoft.Office.Interop.Word.Shape oShape in aShapes)
                    {
                        oShape.Delete();
                    }

                    // Delete inline shapes
                    System.Collections.Generic.List<Microsoft.Office.Interop.Word.InlineShape> aInlineShapes = new System.Collections.Generic.List<Microsoft.Office.Interop.Word.InlineShape>();
                    // Same two-step pattern as for shapes: collect first, then delete.
                    foreach (Microsoft.Office.Interop.Word.InlineShape oInlineShape in oBodyDocument.InlineShapes)
                    {
                        aInlineShapes.Add(oInlineShape);
                    }
                    foreach (Microsoft.Office.Interop.Word.InlineShape oInlineShape in aInlineShapes)
                    {
                        oInlineShape.Delete();
                    }

                    // Converting Table To Text so that there is no need to reformat the tables in the VB application
                    System.Collections.Generic.List<Microsoft.Office.Interop.Word.Table> aTables = new System.Collections.Generic.List<Microsoft.Office.Interop.Word.Table>();
                    // Tables are collected before conversion for the same reason, since converting
                    // removes them from the Tables collection.
                    foreach (Microsoft.Office.Interop.Word.Table oTable in oBodyDocument.Tables)
                    {
                        aTables.Add(oTable);
                    }
                    foreach (Microsoft.Office.Interop.Word.Table oTable in aTables)
                    {
                        Converting_Table_To_Text(oTable);
                    }

                    // Extraction runs after the cleanup above, so the text no longer contains
                    // shapes or table structure.
                    string sBodyText = ReportParts.GetBodyAsString(oBodyDocument, true);

                    // Normalises line breaks and strips null characters before writing.
                    sBodyText = StringFunctions.ReplaceEntersByLineFeeds(sBodyText);
                    sBodyText = StringFunctions.RemoveNullTerminationChar(sBodyText);
                    
                    // Get BODY to DESTINATIONFILE                   
                    try
                    {
                        // Opens the file in append mode with Encoding.Default, so repeated calls
                        // add to the same file; WriteLine adds a trailing newline.
                        using (StreamWriter sw = new StreamWriter(sPDestination, true, Encoding.Default))
                        {
                            log._logger.Debug("Text to be written in file: " + sBodyText);
                            sw.WriteLine(sBodyText);
                            sw.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A write failure is reported here and not rethrown, and the finally block
                        // still closes the document.
                        log._logger.Fatal(ex, "Unable to open textfile: " + sPDestination);
                        if (!ClsRuntimeMode.ServerMode)
                        {
                            MessageBox.Show("Unable to open text file: " + sPDestination +
                                ". Exception: " + ex.Message + ex.StackTrace,
                                "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log._logger.Fatal(ex, "Unable to get body and save in file");
                    if (!ClsRuntimeMode.ServerMode)
                    {
                        MessageBox.Show("Unable to get body and save in file" + 
                            ". Exception: " + ex.Message + ex.StackTrace, 
                            "Fatal error in reporting component", 
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    // Close document in Word.
                    object saveChanges = WdSaveOptions.wdDoNotSaveChanges;
                    // Closing without saving leaves the source file on disk untouched by the
                    // deletions and conversions above.
                    oBodyDocument.Close(ref saveChanges, ref WordFactory.oMissing, ref WordFactory.oMissing);
                }
            }
        }//GetBodyAndSaveInFile

        /// <summary>
        /// Search for bodymarker to collect web contents
        /// </summary>
        /// <param name="PDocument"></param>
		public static string GetBodyAsString(Document PDocument, bool bPCompleteIfEmpty)
		{
			Document oBodyDocument = PDocument;
            // MatchBookmarks yields an empty name when none of the candidates exists. If either
            // name is empty, the phrase search is tried first. Only if it returns nothing does
            // GetTextBetweenBookmarks get the names, possibly empty. Example: BODY exists but no
            // end bookmark, and "Geachte collega" and "Met collegiale groeten" both appear, so the
            // text between those phrases is returned.
            string[] aBeginBookmark = { "BODY", "REPORTBEGIN", "BEGIN"};
            string sBeginBookmark = WordFactory.MatchBookmarks(oBodyDocument, aBeginBookmark);
            log._logger.Debug("Begin bookmark found: " + sBeginBookmark);

            string[] aEndBookmark ={ "REPORTEND", "END", "EINDE" };
            string sEndBookmark = WordFactory.MatchBookmarks(oBodyDocument, aEndBookmark);
            log._logger.Debug("End bookmark found: " + sEndBookmark);

            if ((sBeginBookmark == "") || (sEndBookmark == ""))
            {
                // Find Text Between Expressions
                string sBody = FindTextBetweenExpressions(oBodyDocument);
                if (sBody == "")
                {
                    return GetTextBetweenBookmarks(sBeginBookmark, sEndBookmark, oBodyDocument, bPCompleteIfEmpty);
                }
                else
                {
                    return sBody;
                }
            }
            else
            {
                return GetTextBetweenBookmarks(sBeginBookmark, sEndBookmark, oBodyDocument, bPCompleteIfEmpty);
            }
		}//GetBodyAsString

        /// <summary>
        /// Search for the conclusion:
        /// 1) Between the conclusion marker and the end marker
        /// 2) Otherwise from sPConclusion on in the text between predefined start and end text
        /// </summary>
        /// <param name="PDocument"></param>
        public static string GetConclusionAsString(Document PDocument, string sPConclusion)
        {
            // Same scheme as GetBodyAsString, but it starts at CONCLUSION and always passes true
            // for completion. In the phrase fallback, sPConclusion is searched case-insensitively
            // in the body and the text from that point on is returned. A match at position 0, or
            // no match, returns the whole body. Example: with sPConclusion "conclusie", the body
            // "Onderzoek ... Conclusie: normaal" gives "Conclusie: normaal". An empty sPConclusion
            // matches at 0 and gives the whole body.
            Document oBodyDocument = PDocument;
            string[] aConclusionBookmark = { "CONCLUSION" };
            string sConclusionBookmark = WordFactory.MatchBookmarks(oBodyDocument, aConclusionBookmark);
            log._logger.Debug("Begin bookmark found: " + sConclusionBookmark);

            string[] aEndBookmark ={ "REPORTEND", "END", "EINDE"};
            string sEndBookmark = WordFactory.MatchBookmarks(oBodyDocument, aEndBookmark);
            log._logger.Debug("End bookmark found: " + sEndBookmark);

            if ((sConclusionBookmark == "") || (sEndBookmark == ""))
            {
                // Find Text Between Expressions
                string sBody = FindTextBetweenExpressions(oBodyDocument);
                if (sBody == "")
                {
                    return GetTextBetweenBookmarks(sConclusionBookmark, sEndBookmark, oBodyDocument, true);
                }
                else
                {
                    int iPosConclusion = sBody.ToUpper().IndexOf(sPConclusion.ToUpper());
                    if (iPosConclusion > 0)
                    {
                        return sBody.Substring(iPosConclusion);
                    }
                    else
                    {
                        return sBody;
                    }
                }
            }
            else
            {
                return GetTextBetweenBookmarks(sConclusionBookmark, sEndBookmark, oBodyDocument, true);
            }
        }//GetConclusionAsString

        /// <summary>
        /// Converting Table To Text so that there is no need to reformat the tables in the VB application
        /// Bad circumstance when the begin and end of a table have no text in:
        ///    Table1.Range.Text.ToString = #13#7#13#7
        ///  - so 'type blank character' at the beginning of the table
        ///  - reselect the table
        ///  - convert to text
        /// <para/>
        /// Since the ConvertToText method expects a table as its object, and gives no easy way to reference single tables
        /// the method is executed in a seperate subroutine
        /// </summary>
        /// <param name="MyTable">Table to convert</param>
        private static void Converting_Table_To_Text(Table MyTable)
        {

            log._logger.Debug("Begin Converting_Table_To_Text");

            Microsoft.Office.Interop.Word.Range oTableRange = MyTable.Range;
            object oUnitStart = WdUnits.wdLine;
            object oMove = WdMovementType.wdMove;

            // Cells become tab-separated text after conversion.
            object oSeperator = WdTableFieldSeparator.wdSeparateByTabs;
            object ApplyBorders = true;
            // Only a table whose text is exactly two end-of-cell pairs and that holds bookmarks
            // gets a space typed at its start first; all other tables are converted directly.
            if (MyTable.Range.Text.ToString() == "\r\a\r\a" && MyTable.Range.Bookmarks.Count > 0)
            {
                oTableRange.Select();
                WordFactory.MyWord.Selection.HomeKey(ref oUnitStart, ref oMove);
                WordFactory.MyWord.Selection.InsertAfter(@" ");
            }

            // Convert to Text
            MyTable.ConvertToText(ref oSeperator, ref ApplyBorders);
        }//Converting_Table_To_Text

        /// <summary>
        /// Find text between predefined start and end text
        /// </summary>
        /// <param name="PDocument"></param>
        private static string FindTextBetweenExpressions(Document PDocument)
        {
            log._logger.Debug("Begin FindTextBetweenExpressions");
            bool bStartFound = false;
            bool bEndFound = false;

            Selection oSel;
            // string with text to search or to replace
            object oFindText = "";
            object iPosStart = 0;
            object iPosEnd = 0;
            string sBody;
            //search forward
            object oMatchCase = true;
            //wrap to begin, end or stop
            object oWrap = WdFindWrap.wdFindStop;
            //don't find format
            object bolFormat = false;
            //do not replace text
            object bolReplace = false;
            //find backward
            object bolFindBack = false;
            //don't match sounds like
            object bolSoundsLike = false;
            //don't match word forms
            object bolMatchWordForms = false;

            // Each start phrase is searched over the whole document content, and once one is found
            // the rest are skipped. The Execute values bind by position to Find.Execute's
            // parameters, so each value's effect follows its slot and not its variable name.
            for (int iIndex = 0; iIndex <= aStartTextToSearch.GetUpperBound(0); iIndex++)
            {
                if (!bStartFound)
                {
                    //select all text in the document (to allow for search)
                    PDocument.Content.Select();
                    //Get Selection object
                    oSel = WordFactory.MyWord.Selection;
                    oFindText = aStartTextToSearch[iIndex];
                    oSel.Find.Execute(
                        ref oFindText, ref bolSoundsLike, ref bolMatchWordForms,
                        ref bolFormat, ref bolFindBack, ref bolReplace,
                        ref oMatchCase, ref oWrap, ref bolFindBack,
                        ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
                        ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);
                    //go to end of search range
                    if (oSel.Find.Found)
                    {
                        log._logger.Debug("FindTextBetweenExpressions - Found Start expression with " + oFindText.ToString());
                        bStartFound = true;
                        // The body starts one character after the phrase, skipping the character
                        // that follows it. Example: a match ending at 16 gives a start of 17.
                        iPosStart = oSel.Range.End + 1;
                    }
                }
            }
            for (int iIndex = 0; iIndex <= aEndTextToSearch.GetUpperBound(0); iIndex++)
            {
                if (!bEndFound)
                {
                    PDocument.Content.Select();
                    oSel = WordFactory.MyWord.Selection;
                    oFindText = aEndTextToSearch[iIndex];
                    oSel.Find.Execute(
                        ref oFindText, ref bolSoundsLike, ref bolMatchWordForms,
                        ref bolFormat, ref bolFindBack, ref bolReplace,
                        ref oMatchCase, ref oWrap, ref bolFindBack,
                        ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
                        ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);
                    //go to start of search range
                    if (oSel.Find.Found)
                    {
                        log._logger.Debug("FindTextBetweenExpressions - Found End expression with " + oFindText.ToString());
                        bEndFound = true;
                        // The body ends right before the closing phrase.
                        iPosEnd = oSel.Range.Start;
                    }
                }
            }


            // Text is returned only when both phrases were found and the closing one lies after
            // the start. A closing phrase at or before the start gives an empty string. Example:
            // start 17 and end 200 select characters 17 to 199.
            if (bStartFound && bEndFound)
            {
                // Selection between trimmings
                if ((int)iPosEnd > (int)iPosStart)
                {
                    Microsoft.Office.Interop.Word.Range oRange;
                    oRange = PDocument.Range(ref iPosStart, ref iPosEnd);
                    oRange.Select();

                    Selection oSelRange = WordFactory.MyWord.Selection;
                    // The text is read through the Word selection after the range is selected.
                    sBody = WordFactory.GetTextOfSelection(oSelRange);
                }
                else
                {
                    sBody = "";
                }
            }
            else
            {
                sBody = "";
            }

            log._logger.Debug("End FindTextBetweenExpressions");
            return sBody;
        }//FindTextBetweenExpressions

	}//ReportParts
}//Reporting

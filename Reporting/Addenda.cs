/*
 * Merges an addendum Word document into a report through Word automation, and creates new addendum
 * documents from templates. MergeAddendum runs unattended. It opens both files with Word hidden
 * and unprotects them. It then copies the addendum into the report at a point chosen from
 * bookmarks and a parameter, saves the report and closes both documents. InsertAddendum does the
 * same merge for two documents already open in Word, and CreateAddendum prepares a fresh addendum
 * for the user to edit. The static document, selection and text fields are shared state that each
 * entry point fills before calling the insertion helpers, so overlapping calls would overwrite
 * each other's documents.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Quatenex.Dalmetro.Common.ReportingComponent;

namespace Reporting
{
    //
    // Class for handling Addenda
    //
    internal partial class Addenda
    {
        /// <summary>
        /// Logger for this class, with its target and level read from the logging ini file.
        /// </summary>
        private static Logging log = Logging.GetInstance(
            LoggingVariables.GetLogTarget(LoggingVariables.IniFileName),
            LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(Addenda));
        
        /// <summary>
        /// Addendum and report handles set by MergeAddendum or InsertAddendum before any insertion
        /// helper runs; they are never cleared, so they keep pointing at the last documents even
        /// after those are closed.
        /// </summary>
        public static Microsoft.Office.Interop.Word.Document MyAddendumDocument;
        public static Microsoft.Office.Interop.Word.Document MyReportDocument;
        /// <summary>
        /// Full plain text of the addendum, captured just before insertion; it starts empty and
        /// keeps the previous merge's text until it is overwritten.
        /// </summary>
        public static string addendumtext = "";
        /// <summary>
        /// Word selection taken right after the whole addendum content is selected; it is set
        /// together with addendumtext.
        /// </summary>
        public static Microsoft.Office.Interop.Word.Selection MyAddendumSelection;

        //Used to determine if a window handle has opened the clipboard.
        [DllImport("user32.dll", EntryPoint = "EmptyClipboard")]
        private static extern bool EmptyClipboard();
        [DllImport("user32.dll", EntryPoint = "GetOpenClipboardWindow")]
        private static extern IntPtr GetOpenClipboardWindow();
        [DllImport("user32.dll", EntryPoint = "OpenClipboard")]
        private static extern bool OpenClipboard(IntPtr hWndNewOwner);
        [DllImport("user32.dll", EntryPoint = "CloseClipboard")]
        private static extern bool CloseClipboard();

        /// <summary>
        /// Merges the addendum file into the report file and saves the result under the report file
        /// name. sPFormat "RTF" saves as RTF and anything else saves as a Word document. sPParam
        /// "0" or "1" picks the fallback insertion point when the report has no ADDENDA_END
        /// bookmark. Each failure is logged as fatal, shown in a message box unless in server mode,
        /// and ends the method early; nothing is returned to signal it.
        /// </summary>
        public static void MergeAddendum(string sPFormat, string sPParam, string sPAddendumFileName, string sPReportFileName)
        {
            log._logger.Debug("Begin MergeAddendum");
            object oReportFilename = sPReportFileName;

            log._logger.Debug("Set Word invisible");
            // Word stays hidden for the whole merge; this method does not make it visible again.
            WordFactory.MyWord.Visible = false;
            if (!WordFactory.OpenDocumentAutoFormat(sPAddendumFileName, false, out MyAddendumDocument))
            {
                log._logger.Fatal("Unable to open addendum document");
                if (!ClsRuntimeMode.ServerMode)
                {
                    MessageBox.Show("Unable to open addendum document.", "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }
            
            // Autotexts in the addendum are unlinked before the report is even opened, so this
            // happens before any addendum content is read further down.
            AutoTexts oAutoTexts = AutoTexts.GetInstance(MyAddendumDocument);
            oAutoTexts.UnlinkAllAutoTexts();

            if (!WordFactory.OpenDocumentAutoFormat(sPReportFileName, false, out MyReportDocument))
            {
                log._logger.Fatal("Unable to open report document");
                if (!ClsRuntimeMode.ServerMode)
                {
                    MessageBox.Show("Unable to open addendum document.", "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Only the addendum is open at this point, so only it is closed, discarding
                // changes such as the autotext unlinking.
                object oNoSave = WdSaveOptions.wdDoNotSaveChanges;
                MyAddendumDocument.Close(ref oNoSave, ref WordFactory.oMissing, ref WordFactory.oMissing);
                return;
            }

            //Check if the document is protected, if so, unprotect
            try
            {
                // Protection is removed so the content can be selected and changed; a failure here
                // closes both documents unsaved.
                if (MyAddendumDocument.ProtectionType != Microsoft.Office.Interop.Word.WdProtectionType.wdNoProtection)
                {
                    log._logger.Debug("Unprotect Addendum");
                    ProtectedDocument.Unprotect(MyAddendumDocument);
                }
            }
            catch (Exception ex)
            {
                log._logger.Fatal(ex, "Unable to unprotect addendum");
                if (!ClsRuntimeMode.ServerMode)
                {
                    MessageBox.Show("Unable to unprotect addendum" +
                        ". Exception: " + ex.Message + ex.StackTrace,
                        "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                CloseMergeDocuments();
                return;
            }

            //Check if the document is protected, if so, unprotect
            try
            {
                if (MyReportDocument.ProtectionType != Microsoft.Office.Interop.Word.WdProtectionType.wdNoProtection)
                {
                    log._logger.Debug("Unprotect Report");
                    ProtectedDocument.Unprotect(MyReportDocument);
                }
            }
            catch (Exception ex)
            {
                log._logger.Fatal(ex, "Unable to unprotect Report");
                if (!ClsRuntimeMode.ServerMode)
                {
                    MessageBox.Show("Unable to unprotect Report" +
                        ". Exception: " + ex.Message + ex.StackTrace,
                        "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                CloseMergeDocuments();
                return;
            }
            try
            {
                //get the text from the Addendum document
                log._logger.Debug("Get the text of the addendum");
                // Fills the shared static fields before the insertion point is chosen, so they are
                // set before any insertion helper below runs.
                Addenda.addendumtext = MyAddendumDocument.Content.Text;

                //Find end of reportscope.
                MyAddendumDocument.Content.Select();
                Addenda.MyAddendumSelection = WordFactory.MyWord.Selection;

                //start reading textdata from REPORTFILE into string
                Microsoft.Office.Interop.Word.Bookmarks oBookmarks = Addenda.MyReportDocument.Bookmarks;
                
                //searching for addendum bookmark in report document
                if (oBookmarks.Exists("ADDENDA_END"))
                {
                    // Priority of insertion points: ADDENDA_END wins whatever sPParam says, then
                    // REPORTEND when sPParam is "0", BODY when it is "1", and otherwise the end of
                    // the report. For example, sPParam "1" with no BODY bookmark falls through to
                    // the end.
                    log._logger.Debug("--> Addendum merge: the addendum will be inserted before the bookmark ADDENDA_END.");
                    InsertBeforeAddendaEnd();
                }
                else if (sPParam == "0" && oBookmarks.Exists("REPORTEND"))
                {
                    log._logger.Debug("--> Addendum merge: the addendum will be inserted before the bookmark REPORTEND (parameter LETTER.ADDENDUM_INSERT = 0).");
                    InsertBeforeReportEnd();
                }
                else if (sPParam == "1" && oBookmarks.Exists("BODY"))
                {
                    log._logger.Debug("--> Addendum merge: the addendum will be inserted after the bookmark BODY (parameter LETTER.ADDENDUM_INSERT = 1).");
                    InsertAfterReportBegin();
                }
                else
                {
                    log._logger.Debug("--> Addendum merge: the addendum will be inserted at the end of the report.");
                    // Selects the last paragraph so that InsertSelectionBefore builds the
                    // insertion point from there.
                    MyReportDocument.Paragraphs.Last.Range.Select();
                    InsertSelectionBefore();
                }
            }
            catch (Exception ex)
            {
                log._logger.Fatal(ex, "Unable to insert addendum text");
                if (!ClsRuntimeMode.ServerMode)
                {
                    MessageBox.Show("Unable to insert addendum text" +
                        ". Exception: " + ex.Message + ex.StackTrace,
                        "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                CloseMergeDocuments();
                return;
            }

            log._logger.Debug("Save documents");
            log._logger.Debug("Parameters for saving:");
            log._logger.Debug("- Format: " + sPFormat);
            log._logger.Debug("- Filename: " + oReportFilename);

            try
            {
                //During the use of aut-texts, Template remains in a dirty state
                //Workaround - set template as saved - Report can be saved successfully
                try
                {
                    // Any failure while reading or marking the template is ignored, so the save
                    // below still runs.
                    Microsoft.Office.Interop.Word.Template tTemplate = MyReportDocument.get_AttachedTemplate() as Microsoft.Office.Interop.Word.Template;
                    if (tTemplate != null)
                        tTemplate.Saved = true;
                }
                catch (Exception) { }

                // The comparison is case-sensitive, so "rtf" takes the Word document branch. Both
                // branches save over the report path given by the caller.
                if (sPFormat == "RTF")
                {
                    object oFileFormat = WdSaveFormat.wdFormatRTF;
                    object oEmbedFonts = false;
                    MyReportDocument.SaveAs2000(ref oReportFilename,
                        ref oFileFormat, ref WordFactory.oMissing, ref WordFactory.oMissing, ref oEmbedFonts,
                        ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
                        ref WordFactory.oMissing, ref WordFactory.oMissing);

                }
                else
                {
                    object oFileFormat = WdSaveFormat.wdFormatDocument;
                    object oEmbedFonts = false;
                    MyReportDocument.SaveAs2000(ref oReportFilename,
                        ref oFileFormat, ref WordFactory.oMissing, ref WordFactory.oMissing, ref oEmbedFonts,
                        ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
                        ref WordFactory.oMissing, ref WordFactory.oMissing);
                }
            }
            catch (Exception ex)
            {
                log._logger.Fatal(ex, "Unable to save file");
                if (!ClsRuntimeMode.ServerMode)
                {
                    MessageBox.Show("Unable to save file" +
                        ". Exception: " + ex.Message + ex.StackTrace,
                        "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            log._logger.Debug("Close documents");
            try
            {
                // The report is closed first, then the addendum, both unsaved; the merged content
                // is already on disk from SaveAs. A close failure is only logged.
                object saveChanges = WdSaveOptions.wdDoNotSaveChanges;
                MyReportDocument.Close(ref saveChanges, ref WordFactory.oMissing, ref WordFactory.oMissing);
                MyAddendumDocument.Close(ref saveChanges, ref WordFactory.oMissing, ref WordFactory.oMissing);
            }
            catch (Exception ex)
            {
                log._logger.Error(ex, "Unable to close documents");
            }

            log._logger.Debug("End MergeAddendum");

        }//MergeAddendum

        /// <summary>
        /// Shared cleanup for failures after both documents are open: it closes both without
        /// saving. Both closes share one try, so if closing the report throws, the addendum close
        /// is not attempted and only the error is logged.
        /// </summary>
        private static void CloseMergeDocuments()
        {
            try
            {
                object saveChanges = WdSaveOptions.wdDoNotSaveChanges;
                MyReportDocument.Close(ref saveChanges, ref WordFactory.oMissing, ref WordFactory.oMissing);
                MyAddendumDocument.Close(ref saveChanges, ref WordFactory.oMissing, ref WordFactory.oMissing);
            }
            catch (Exception ex)
            {
                log._logger.Error(ex, "Unable to close documents");
            }
        }//CloseMergeDocuments
        
        /// <summary>
        /// Expects the current Word selection to sit in the report where the addendum should go,
        /// here its last paragraph. It adds a paragraph, steps back one paragraph, adds another and
        /// collapses to its end, so the addendum lands in a fresh paragraph and keeps its own
        /// paragraph formatting. InsertAddendumText then does the copy.
        /// </summary>
        private static void InsertSelectionBefore()
        {
            log._logger.Debug("Begin InsertSelectionBefore");
            
            // Get selection
            WordFactory.MyWord.Selection.InsertParagraphAfter();
            
            // Move one paragraph up
            object oUnit = WdUnits.wdParagraph;
            // A negative count moves backwards; Move collapses the selection before moving it.
            object oCount = -1;
            WordFactory.MyWord.Selection.Move(ref oUnit, ref oCount);
            
            // Add another paragraph
            // I should do it this way in order to save text format (alinea's, bullets etc.)
            WordFactory.MyWord.Selection.InsertParagraphAfter();
            object oDir = WdCollapseDirection.wdCollapseEnd;
            WordFactory.MyWord.Selection.Collapse(ref oDir);
            
            InsertAddendumText();
            log._logger.Debug("End InsertSelectionBefore");
        }//InsertSelectionBefore

        /// <summary>
        /// Interactive counterpart of MergeAddendum for two documents already open in Word. Returns
        /// true after the addendum is inserted before REPORTEND, or at the end when that bookmark
        /// is missing, and the addendum is closed. Returns false if either document is not found,
        /// on any read or insert error, or when Word has only one document open.
        /// </summary>
        public static bool InsertAddendum(string sPAddendum, string sPReport)
        {
            log._logger.Debug("Begin InsertAddendum");
            string sMarker = "REPORTEND";

            if (!WordFactory.GetDocument(sPAddendum, out MyAddendumDocument))
            {
                log._logger.Debug("Addendum document is not opened");
                return false;
            }
            if (!WordFactory.GetDocument(sPReport, out MyReportDocument))
            {
                log._logger.Debug("Report document is not opened");
                return false;
            }
        
            // The merge path runs only when at least two documents are open.
            if (WordFactory.MyWord.Documents.Count > 1)
            {
                 //activate Addendumdocument
                MyAddendumDocument.Activate();

                // Print preview is left before the content is selected.
                if(WordFactory.MyWord.PrintPreview)
                {
                    MyAddendumDocument.ClosePrintPreview();
                }

                try
                {
                    //get the text from the Addendum document
                    log._logger.Debug("Get the text of the addendum");
                    Addenda.addendumtext = MyAddendumDocument.Content.Text;

                    //Find end of reportscope.
                    MyAddendumDocument.Content.Select();
                    Addenda.MyAddendumSelection = WordFactory.MyWord.Selection;
                }
                catch (Exception ex)
                {
                    log._logger.Debug(ex, "Unable to get the contents of Addendum document");
                    return false;
                }

                MyReportDocument.Activate();

                try
                {
                    // This path calls Unprotect with no password instead of the ProtectedDocument
                    // helper used in MergeAddendum.
                    if (MyReportDocument.ProtectionType != Microsoft.Office.Interop.Word.WdProtectionType.wdNoProtection)
                    {
                        log._logger.Debug("Unprotect Report before inserting Addendum");
                        MyReportDocument.Unprotect(ref WordFactory.oMissing);
                    }

                    if (MyReportDocument.Bookmarks.Exists(sMarker))
                    {
                        log._logger.Debug("Insert addendum Before bookmark ReportEnd");
                        InsertBeforeReportEnd();
                    }
                    else
                    {
                        MyReportDocument.Paragraphs.Last.Range.Select();
                        log._logger.Debug("Insert addendum at the end of the report (no bookmark)");
                        InsertSelectionBefore();
                    }
                }
                catch (Exception ex)
                {
                    log._logger.Debug(ex, "Unable to insert the contents of Addendum at the end of the Report");
                    return false;
                }

                // Passes false as the SaveChanges argument when closing the addendum.
                object unknown = false;
                MyAddendumDocument.Close(ref unknown, ref WordFactory.oMissing, ref WordFactory.oMissing);
                // Passing the missing value leaves the arrangement style to Word's default.
                WordFactory.MyWord.Windows.Arrange(ref WordFactory.oMissing);
                return true;
            }
            else if (WordFactory.MyWord.Documents.Count == 1)
            {
                // With a single document open nothing is merged: the report is unprotected and
                // false is returned.
                log._logger.Debug("Only one Word document - Unprotect Report");
                WordFactory.GetDocument(sPReport, out MyReportDocument);
                MyReportDocument.Unprotect(ref WordFactory.oMissing);
                return false;
            }

            // Reached only when Word reports zero documents; it then returns true without merging.
            log._logger.Debug("End InsertAddendum");
            return true;
        } //InsertAddendum

        // This method takes two arguments
        //
        // 1. The path to the Addendum template
        //
        // 2. The path where the addendum document must be saved
        //
        // It returns the Autotext strings of the Addendum template if successful. Otherwise an empty string.
        //
        // The addendum template is opened. The document is resaved with the new file name.
        // The Autotext field contents are returned in a delimited string.
        // The addendum document is hereafter used as usual (showed to the user, put the cursor in the body, ...)

        public static string CreateAddendum(string sPAddendumTemplatePath,string SPAddendumDocumentPath)
        {
            // Initializes the Word factory before any use of WordFactory.MyWord below.
            WordFactory.Init();
            
            log._logger.Debug("Begin CreateAddendum");
            Microsoft.Office.Interop.Word.Document oAddendumDocument;
            object oAddendumDocumentPath = SPAddendumDocumentPath;
            object oAddendumTemplatePath = sPAddendumTemplatePath;
            
            string sAutotextFields;

            //Open Addendum as template
            try
            {
                log._logger.Debug("Open Addendum template: " + oAddendumTemplatePath);
                object oReadOnly = false;
                // Opens the template file itself as writable, so the following SaveAs turns it
                // into the addendum file at the new path.
                oAddendumDocument = WordFactory.MyWord.Documents.Open2000(ref oAddendumTemplatePath, 
                    ref WordFactory.oMissing, ref WordFactory.oMissing, ref oReadOnly, 
                    ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
                    ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
                    ref WordFactory.oMissing, ref WordFactory.oMissing);
                log._logger.Debug("Addendum template opened: " + oAddendumTemplatePath);
            }
            catch (Exception ex)
            {
                log._logger.Debug(ex, "Unable to open Addendum Template: " + oAddendumTemplatePath);
                return "";
            }

            //Save as
            try
            {
                log._logger.Debug("Save Addendum Template as an Addendum document");
                object oStartCompatibility = false;
                // After SaveAs the open document is bound to the new path, so later edits do not
                // touch the template file. If the save fails, the template is closed unsaved and
                // an empty string is returned.
                oAddendumDocument.SaveAs2000(ref oAddendumDocumentPath,
                    ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref oStartCompatibility,
                    ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
                    ref WordFactory.oMissing, ref WordFactory.oMissing);
            }
            catch (Exception ex)
            {
                log._logger.Debug(ex, "Unable to save Addendum Template as an Addendum document");
                object oNoSave = false;
                oAddendumDocument.Close(ref oNoSave, ref WordFactory.oMissing, ref WordFactory.oMissing);
                return "";
            }

            //Get autotext fields
            AutoTexts autotexts;
            try
            {
                log._logger.Debug("Get Autotext fields from Addendum document");
                autotexts = AutoTexts.GetInstance(oAddendumDocument);
                // A failure to read the autotexts is not fatal: the method goes on and returns an
                // empty string, just as it does after a failed open or save.
                sAutotextFields = autotexts.GetAutoTexts(false);
            }
            catch (Exception ex)
            {
                log._logger.Debug(ex, "Unable to get Autotext fields from Addendum document");
                sAutotextFields = "";
            }
                                       
            // Marks the freshly saved document as unchanged before it is handed to the user.
            oAddendumDocument.Saved = true;
            
            //Set cursor in body
            ClsReport oReport = new ClsReport();
            // Leaves the document open for the user with the cursor placed in the body.
            oReport.PutCursorInBody(oAddendumDocument);

            log._logger.Debug("Start routine ReadOnlyOff on Addendum document");

            ReadOnly.ReadOnlyOff(oAddendumDocument);
            ArrangeWord();

            log._logger.Debug("End CreateAddendum");
            return sAutotextFields;
        }//CreateAddendum

        /// <summary>
        /// Tiles all Word windows when any are open, and otherwise maximizes the Word application
        /// window.
        /// </summary>
        public static void ArrangeWord()
        {
            // test if a doc is open before arranging the windows
            if (WordFactory.MyWord.Windows.Count > 0)
            {
                // Arrange windows - tiled (Monitor the size factor of the document window!)
                object oVertical  = WdArrangeStyle.wdTiled;
                log._logger.Debug("Arrange Windows (Tiled)");
                WordFactory.MyWord.Windows.Arrange(ref oVertical);
            }
            else
            {
                log._logger.Debug("No Word document opened. Word is maximized");
                // Just maximize: it avoids a cascading view of subwindows
                WordFactory.MyWord.WindowState = WdWindowState.wdWindowStateMaximize;
            }
        }//ArrangeWord

    }//Addenda
}//Reporting

namespace ZenlaDex.TextArea.EmbeddedReporting.Word
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Printing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using ZenlaDex.Clinical.Data;
    using ZenlaDex.Clinical.Data.Report;
    using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
    using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
    using ZenlaDex.TextArea.EmbeddedReporting.Models;
    using ZenlaDex.TextArea.EmbeddedReporting.Views;
    using ZenlaDex.TextArea.Services.BackgroundService;
    using Microsoft.Office.Interop.Word;
    using log4net;
    using ReportingComponentInterfaces;
    using ApplicationClass = Microsoft.Office.Interop.Word.ApplicationClass;
    using Document = Microsoft.Office.Interop.Word.Document;
    using Template = Microsoft.Office.Interop.Word.Template;

    /// <summary>
    /// Used by TextArea for background word reporting and concurrent signing.  Creates a base word application,
    /// from which a report can be created independently 
    /// </summary>
    public partial class WinWordBackgroundReportingService : IDisposable
    {
        /// the logger instance 
        private static readonly ILog Log = LogManager.GetLogger(typeof(WinWordBackgroundReportingService));
        
        /// My MissingClass
        private static object _oMissing = Type.Missing;

        /// My FalseClass
        private static object _oFalse = false;

        /// My TrueClass
        private static object _oTrue = true;

        /// <summary>
        /// Subfolder of the RIS temp path; every temporary report, dictation and template file of
        /// this service lives here and is wiped on Dispose.
        /// </summary>
        private const string BATCH_SIGN_FOLDER = "BackgroundReporting";

        /// <summary>
        /// Called before a patient mismatch is detected while auto updating texts in word.
        /// </summary>
        private static OnPatientKeyMismatch _onPatientKeyMistchCallBack;

        /// <summary>
        /// _templatePath Indicates the web service word template that needs to be stripped to prevent warnings.
        /// </summary>
        private readonly string _templatePath;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        private Microsoft.Office.Interop.Word._Application _wordApplication;
        /// <summary>
        /// Static, so the last started background Word process id is shared by all instances;
        /// BackgroundWordProcessIsRunning checks against it.
        /// </summary>
        private static uint _wordBackgroundReportingProcessId;

        /// <summary>
        /// Gets the WordApp.
        /// </summary>
        /// <value>The WordApp.</value>
        public Microsoft.Office.Interop.Word._Application WordApp
        {
            get { return _wordApplication; }
        }

        /// <summary>
        /// An off-screen communication channel with word.
        /// </summary>
        public WinWordBackgroundReportingService() : base()
        {
            // The template must be extracted before RestartWord, which registers it as an add-in
            // only if the file exists.
            _templatePath = WinWordControl.ExtractEmbeddedImpaxRisTemplate(TempFolder);
            RestartWord(ref _wordApplication, _templatePath);
        }

        /// <summary>
        /// Closes down the word session.
        /// Best called when TA shuts down, but will also get called out of dispose.
        /// 
        /// This will attempt to free all of the word comobjects.
        /// </summary>
        public void Dispose()
        {
            if (_wordApplication != null)
            {
                // Documents are closed and the add-in cleaned while the COM object is still alive;
                // after Quit and release these calls would fail.
                CloseAllFiles();

                WinWordControl.CleanImpaxRisAddIn(_wordApplication);

                _wordApplication.Quit(ref _oFalse, ref _oMissing, ref _oMissing);
                // Releases the runtime callable wrapper until its count drops to zero, capped at
                // 1000 rounds so a stuck count cannot loop forever.
                for (int i = 1000; Marshal.ReleaseComObject(_wordApplication) > 0 && i > 0; i--)
                {
                    // release all references, this will invoke a close on word...
                }
                _wordApplication = null;
            }

            // Temp cleanup runs even when Word was never started or already released.
            WinWordControl.CleanImpaxRisTemplate(TempFolder);

            CleanBackgroundReportingFolder(TempFolder);
        }

        private static void CleanBackgroundReportingFolder(string TempFolder)
        {
            if (Directory.Exists(TempFolder))
            {
                var files = Directory.GetFiles(TempFolder);
                foreach (var file in files)
                {
                    try
                    {
                        // A locked file is skipped and left for a later cleanup; one failure does
                        // not stop the others from being deleted.
                        File.Delete(file);
                    }
                    catch
                    {
                        // Ignore. Files can be locked by some other jobs and can't be deleted
                        // Cleaning at a later point will delete them.
                    }
                }
            }
        }

        /// <summary>
        /// Finds or creates the TempFolder where we save temporary reports.
        /// </summary>
        internal string TempFolder
        {
            get
            {
                // Trailing backslashes are trimmed so that, e.g., "C:\Temp\" gives
                // "C:\Temp\BackgroundReporting" and not a doubled separator.
                return string.Format(@"{0}\{1}", (TaskData.Instance.RisParameters.TempPath).TrimEnd("\\".ToCharArray()),BATCH_SIGN_FOLDER);
            }
        }

        /// <summary>
        /// This method loads a world document.
        /// </summary>
        /// <param name="filename">The filename of the document to load.</param>
        /// <returns>A _Document object representing the word document.</returns>
        internal _Document OpenFile(string filename)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Enter WinWordControl.OpenFile");
            }

            // Word is restarted if any check fails: Word not reported running, no application
            // object, or the recorded process id gone.
            if (!ReportingComponentResolver.BasicReporting.IsWordRunning() || WordApp == null || !BackgroundWordProcessIsRunning())
            {
                RestartWord(ref _wordApplication, _templatePath);
            }

            try
            {
                LoadFile(filename);
            }
            catch (COMException e)
            {
                Log.Error(@"COM Exception catched. Word will be restarted. ", e);
                // Only a COMException gets one retry on a fresh Word; a second failure, or any
                // other exception, propagates to the caller.
                RestartWord(ref _wordApplication, _templatePath);
                LoadFile(filename);
            }

            if (Log.IsDebugEnabled)
            {
                Log.Debug("Leave WinWordControl.OpenFile");
            }

            // Protection is removed from the just opened document so later status line, watermark
            // and auto text edits can write to it.
            WordReportControl.UnprotectWord(true, WordApp.ActiveDocument);

            return WordApp.ActiveDocument;
        }

        /// <summary>
        /// This closes all the whatever documents are open in word that were loaded by this
        /// function.
        /// </summary>
        internal void CloseAllFiles()
        {
            try
            {
                // Close without offering to save changes.
                if (WordApp.Documents.Count > 0)
                {
                    // Passing false closes every document without saving and without a prompt.
                    WordApp.Documents.Close(ref _oFalse, ref _oMissing, ref _oMissing);
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so callers such as Dispose can continue with Quit
                // and cleanup.
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                // there were no documents open.
            }
        }

        private void LoadFile(string filename)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Enter LoadFile");
            }

            try
            {
                object temp = filename;
                // Opened with ConfirmConversions, ReadOnly and AddToRecentFiles off, and with
                // Visible set true; the document is then activated so ActiveDocument refers to it.
                Document temp1 = WordApp.Documents.Open(ref temp, ref _oFalse, ref _oFalse, ref _oFalse, ref _oMissing, ref _oMissing, ref _oTrue, ref _oMissing, ref _oMissing, ref _oMissing, ref _oMissing, ref _oTrue, ref _oMissing, ref _oMissing, ref _oMissing, ref _oMissing);
                ((_Document)temp1).Activate();
            }
            catch (Exception ex)
            {
                Log.Error("LoadFile _activeDocument.Open: " + filename, ex);
                throw;
            }

            Log.Debug("Leave LoadFile");
        }

        /// <summary>
        /// Restarts the word instance.
        /// </summary>
        /// <param name="wordApplication">The word application.</param>
        /// <param name="templatePath">The template path.</param>
        private static void RestartWord(ref _Application wordApplication, string templatePath)
        {
            if (wordApplication != null)
            {
                try
                {
                    // Quit failures on the old instance are ignored, since it may already be dead;
                    // a new instance is created regardless.
                    wordApplication.Quit(ref _oFalse, ref _oMissing, ref _oMissing);
                }
                catch (Exception ex)
                {
                    if (Log.IsDebugEnabled)
                    {
                        Log.Debug("RestartWord()", ex);
                    }
                }
            }

            // This allows us to close the previous copy - and release the files if necessary.
            _Application tempWordApplication = new ApplicationClass();
            // Two instances are created: the first only marks its templates saved and quits, so
            // the shared template is released without a save prompt, and the second becomes the
            // working instance.
            _Application useWordApp = new ApplicationClass();

            // Set the previous remplate for the closing word as saved.  This is a trick to avoid word's 
            // Prompting about templates not saved when closing word instances as a result
            // of the application.quit method invocation
            try
            {
                System.Collections.IEnumerator templateEnumerator = tempWordApplication.Templates.GetEnumerator();
                while (templateEnumerator.MoveNext())
                {
                    object temp = templateEnumerator.Current;
                    try
                    {
                        ((Template)temp).Saved = true;
                    }
                    catch
                    {
                        // We don't want to manage the context of this exception.
                        // we just want to svae the template with no further actions.
                    }
                }
            }
            catch
            {
                // Ignore
            }
            tempWordApplication.Quit(ref _oFalse, ref _oMissing, ref _oMissing);
            // The ref parameter is replaced, so the caller's field now points at the new hidden
            // instance.
            wordApplication = useWordApp;
            wordApplication.Visible = false;

            // Setting the unique caption identifier.
            var caption = "WordUsedForBRS" + Guid.NewGuid();
            // A GUID caption makes the window unique so FindWindow with class "OpusApp" finds this
            // instance and not another open Word window.
            wordApplication.Caption = caption;

            // Detect the Window handle for this caption.
            var opAppHandle = FindWindow("OpusApp", caption);

            // Detecting the TextArea process.
            var taHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;

            // Re-parenting is skipped when no window is found, but GetWindowThreadProcessId still
            // runs with a zero handle and the stored process id is then not meaningful.
            if (opAppHandle != IntPtr.Zero)
            {
                // Setting the word window as a child of TextArea process window.
                SetParent(opAppHandle, taHandle);
            }

            // Get the process id for background reporting.
            GetWindowThreadProcessId(opAppHandle, out _wordBackgroundReportingProcessId);

            // Registers the process id with WordUtilities along with other Word process ids.
            WordUtilities.AddWinWordProcessId(_wordBackgroundReportingProcessId);

            // Add the ImpaxRis embedded word template to word.
            if (File.Exists(templatePath))
            {
                wordApplication.AddIns.Add(templatePath, ref _oTrue);
            }
            else
            {
                // This is an error which will result in the ImpaxRisAddin.vbs not being added
                // to word, but no VBAErrors being invoked by us in word since the vba code is not
                // registered with word if the template does not exist.
                Log.Error("Embedded reporting will not work correctly");
            }

            // Ensure that VBA logging in word is turned on using the 
            // registry.
            WinWordControl.SetVBALogPath(wordApplication);
            // Instance setup finishes only after the add-in is registered and VBA logging is
            // configured.
            ReportingComponentResolver.ImpaxSpecific.InitExistingWordApplication(wordApplication as ApplicationClass);
        }

        /// <summary>
        /// Checks if background word process is still running
        /// </summary>
        /// <returns>True if is running; otherwise false.</returns>
        private bool BackgroundWordProcessIsRunning()
        {
            try
            {
                // GetProcessById throws when no process has that id, which here means the
                // background Word has exited.
                System.Diagnostics.Process.GetProcessById((int)_wordBackgroundReportingProcessId);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("WordUsedForBackgroundReporting was not running: " + ex);
                return false;
            }
        }

        /// <summary>
        /// Inserts the status line for background word reporting.
        /// </summary>
        /// <param name="physician">The physician.</param>
        /// <param name="physicianText">The physician text.</param>
        /// <param name="name">The name.</param>
        /// <param name="statusText">The status text.</param>
        internal void InsertStatusLine(string physician, string physicianText, string name, string statusText)
        {
            ReportingComponentResolver.ImpaxSpecific.InsertStatusLineForExistingDocument(WordApp.ActiveDocument, physician, physicianText, name, statusText);
        }

        internal ReportDetailsContainer GetReportBody(bool isRTF, string reportBlobFileName)
        {
            // A file name outside TempFolder, or none, is replaced by a fresh temp name so the
            // saved body always ends up in the cleaned folder.
            if (reportBlobFileName == null || !reportBlobFileName.StartsWith(TempFolder, StringComparison.OrdinalIgnoreCase))
            {
                reportBlobFileName = WordReportControl.MakeNewTempFileName(TempFolder, isRTF ? ReportBodyFormat.RTF : ReportBodyFormat.Base64OfDOCX);
            }

            WordDocumentPersister.Save(_wordApplication.ActiveDocument, reportBlobFileName, false, true);

            byte[] byteFileContents;
            // FileShare.ReadWrite lets the file be read while Word may still hold it open.
            using (FileStream fileStream = new FileStream(reportBlobFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                byteFileContents = new byte[fileStream.Length];
                fileStream.Read(byteFileContents, 0, byteFileContents.Length);
            }

            var reportDetails = new ReportDetailsContainer();
            reportDetails.ReportBody = new ReportDetailsContainerReportBody();
            if (isRTF)
            {
                // RTF is returned as UTF-8 text; any other format is returned as Base64 of the raw
                // bytes and labelled Base64OfDOCX.
                reportDetails.ReportBody.Value = System.Text.Encoding.UTF8.GetString(byteFileContents);
                reportDetails.ReportBody.format = ReportBodyFormat.RTF;
            }
            else
            {
                reportDetails.ReportBody.Value = Convert.ToBase64String(byteFileContents, 0, byteFileContents.Length);
                reportDetails.ReportBody.format = ReportBodyFormat.Base64OfDOCX;
            }

            return reportDetails;
        }

        private static void IASaveWordDocument(_Document activeDocument, string currentFileName, bool asRtf, bool close, EmbeddedReportingModel model)
        {
            // get the document in focus.
            activeDocument.Activate();
            
            // ReportWord might be in print preview mode.
            if (!model.PrintViewMode)
            {
                //ensure the document is saved in print layout.
                activeDocument.ActiveWindow.ActivePane.View.Type = Microsoft.Office.Interop.Word.WdViewType.wdPrintView;
            }

            try
            {
                // Document.Close within ReportWord caused a COMException for the wrong thread.
                //ensure attached template is saved and it is performed in the ReportWord thread
                WordDocumentPersister.EnsureAttachedTemplate(activeDocument);

                //This saves the document reporting in it's visual state, without using .Save (which
                // will cause https errors in OPUS).
                activeDocument.Saved = false;

                var template = activeDocument.AttachedTemplate as Template;
                if (template != null)
                {
                    template.Saved = true;
                }

                // Save the active document to a file - we should now have a .rtf, .srr, and .wav document
                Interactive.FacadeInteractive.Instance().SaveWordDocumentDictation(currentFileName);

                // Performed in the ReportWord thread
                if (close)
                {
                    object oMissing = System.Reflection.Missing.Value;
                    object docSaveChanges = WdSaveOptions.wdDoNotSaveChanges;
                    activeDocument.Close(ref docSaveChanges, ref oMissing, ref oMissing);
                }
            }
            catch (Exception ex)
            {
                // Do not EXCEPTION here because otherwise we will not be able to continue
                // with the reporting even if the Interactive document has been saved.
                Log.Error("IASaveWordDocument", ex);
            }
        }

        internal void FinishDictation(ref DictationBody[] dictationBodies, ref ReportDetailsContainerReportBody reportBody, string tempReportFileName, string tempSrrFileName, string tempWavFileName, EmbeddedReportingModel model)
        {
            // We save necessary files in the file system (not through blobs) because Interactive 
            // does not support to save files to streams.
            string currentDictationDocument = string.Empty;
            // The SRR and WAV files are written first, before the Word document is saved under
            // tempReportFileName.
            Interactive.FacadeInteractive.Instance().SaveDictationDocument(tempSrrFileName, tempWavFileName);

            if (_wordApplication.ActiveDocument != null)
            {
                // The dictation document's path is captured before saving so that file can be
                // deleted afterwards.
                currentDictationDocument = _wordApplication.ActiveDocument.FullName;
                IASaveWordDocument(_wordApplication.ActiveDocument, tempReportFileName,
                                              false, false, model); // perform with ReportWord thread
            }

            // export text
            Interactive.FacadeInteractive.Instance().ExportText();

            // remove Hidden Impax Text
            if (model.RemoveHiddenText)
            {
                WordReportControl.UnprotectWord(true, _wordApplication.ActiveDocument);
                WordUtilities.ReplaceHiddenText(_wordApplication.ActiveDocument);
            }

            // Handle report
            reportBody = StopReport();

            dictationBodies = GetDictationBodies(tempReportFileName, tempSrrFileName, tempWavFileName);

            if (!string.IsNullOrEmpty(currentDictationDocument))
            {
                DeleteFile(currentDictationDocument);
            }

            // Closes and deletes any remaining .iadoc, .doc, .rtf or .txt documents so nothing is
            // left open for the next report.
            ClearContents();
        }

        private static DictationBody[] GetDictationBodies(string tempIADocFileName, string tempSrrFileName, string tempWavFileName)
        {
            // A null for any of the three file names returns null; a read failure on any file also
            // returns null, never a partial array.
            if (tempSrrFileName != null && tempWavFileName != null && tempIADocFileName != null)
            {
                DictationBody[] dictationBodies;
                try
                {
                    // The order is fixed: index 0 IADoc, 1 SRR, 2 WAV.
                    dictationBodies = new DictationBody[3];
                    for (int i = 0; i < 3; i++)
                    {
                        dictationBodies[i] = new DictationBody();
                    }

                    // This DictationBody gets filled with IADoc
                    dictationBodies[0].Format = DictationBodyFormat.IADoc;
                    using (FileStream fileStream = new FileStream(tempIADocFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        dictationBodies[0].Value = new byte[fileStream.Length];
                        fileStream.Read(dictationBodies[0].Value, 0, (int)fileStream.Length);
                    }

                    // This DictationBody gets filled with SRR
                    dictationBodies[1].Format = DictationBodyFormat.SRR;
                    using (FileStream fileStream = new FileStream(tempSrrFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        dictationBodies[1].Value = new byte[fileStream.Length];
                        fileStream.Read(dictationBodies[1].Value, 0, (int)fileStream.Length);
                    }

                    // This DictationBody gets filled with WAV
                    dictationBodies[2].Format = DictationBodyFormat.WAV;
                    using (FileStream fileStream = new FileStream(tempWavFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        dictationBodies[2].Value = new byte[fileStream.Length];
                        fileStream.Read(dictationBodies[2].Value, 0, (int)fileStream.Length);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("GetDictationBodies ", ex);
                    dictationBodies = null;
                }

                return dictationBodies;
            }

            return null;
        }
        
        internal void ClearContents()
        {
            object docSaveChanges;
            object oMissing = null;

            var documents = new List<Document>();
            foreach (Document openDocument in _wordApplication.Documents)
            {
                documents.Add(openDocument);
            }

            foreach (Document document in documents)
            {
                var fileName = document.FullName;
                // Other document types stay open and on disk.
                if (fileName.ToLower().EndsWith(".iadoc") ||
                    fileName.ToLower().EndsWith(".doc") ||
                    fileName.ToLower().EndsWith(".rtf") ||
                    fileName.ToLower().EndsWith(".txt"))
                {
                    docSaveChanges = WdSaveOptions.wdDoNotSaveChanges;
                    // Documents are closed without saving before their files are deleted.
                    document.Close(ref docSaveChanges, ref oMissing, ref oMissing);
                    DeleteFile(fileName);
                }
            }
        }
        
        /// <summary>
        /// Deletes the specified file and also the file with the same name that has a different extension.
        /// </summary>
        /// <param name="fileName">The name of the file to delete.</param>
        private void DeleteFile(string fileName)
        {
            // Let us be extra careful that we don't exception due to file locks.

            try
            {
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                Log.Debug("DeleteFile", ex);
            }

            // For an .iadoc file the sibling .srr and .wav with the same base name are removed
            // too; e.g. "r.iadoc" also deletes "r.srr" and "r.wav". The name is lowercased first,
            // so the derived paths are lowercase.
            if (fileName.ToLower().EndsWith(".iadoc"))
            {
                var srrFilename = fileName.ToLower().Replace(".iadoc", ".srr");
                var wavFilename = fileName.ToLower().Replace(".iadoc", ".wav");

                try
                {
                    File.Delete(wavFilename);
                }
                catch (Exception ex)
                {
                    Log.Debug("DeleteFile", ex);
                }

                try
                {
                    File.Delete(srrFilename);
                }
                catch (Exception ex)
                {
                    Log.Debug("DeleteFile", ex);
                }
            }
        }
        
        internal ReportDetailsContainerReportBody StopReport()
        {
            // The temp file format follows the RIS storage setting: RTF, otherwise Base64OfDOC.
            string tempReportFileName = TaskData.Instance.RisParameters.StorageFormatIsRTF
                                            ? WordReportControl.MakeNewTempFileName(TempFolder, ReportBodyFormat.RTF)
                                            : WordReportControl.MakeNewTempFileName(TempFolder, ReportBodyFormat.Base64EncodedDOC);
            ReportDetailsContainer details = GetReportBody(TaskData.Instance.RisParameters.StorageFormatIsRTF, tempReportFileName);
            ReportDetailsContainerReportBody rdcReportBody = details.ReportBody;
            return rdcReportBody;
        }

        /// <summary>
        /// Initialize an existing interactive dictation.
        /// </summary>
        /// <param name="model">The embedded reporting model.</param>
        /// <param name="tempSrrFileName">The temporary SRR filename.</param>
        /// <param name="tempWavFileName">The temporary WAV filename.</param>
        internal void InitializeExistingDictation(EmbeddedReportingModel model, string tempSrrFileName, string tempWavFileName)
        {
            // handle the user not being an interactive template (and therefore not having a
            // mimic word document.
            Microsoft.Office.Interop.Word.Document activeDocument = _wordApplication.ActiveDocument;

            // set dependent grammar for this department
            Department department = (Department)TaskData.Instance.GetProperty(
                new TaskData.TaskPropertyInfo(TaskData.SourceObjects.StudyInfo, StudyProperty.InstitutionalDepartment.ToString()));

            if (department != null)
            {
                // A failed grammar activation is only logged; the dictation document is still
                // opened.
                if (!Interactive.FacadeInteractive.Instance().ActivateDepartmentGrammarFile(department.Code))
                {
                    Log.Error(
                        "InitializeExistingDictation():  Failed to activate the dependent grammar file for this department");
                }
            }

            Interactive.FacadeInteractive.Instance().OpenDictationDocument(ref activeDocument, tempSrrFileName, tempWavFileName);
        }

        /// <summary>
        /// Saves the blob body (RTF) to a temporary file.
        /// </summary>
        /// <param name="reportInfoBody">The report detail container report body.</param>
        /// <returns>The file name of the created temporary file.</returns>
        internal string SaveBlobToRTF(ReportDetailsContainerReportBody reportInfoBody)
        {
            string tempReportFileName = WordReportControl.MakeNewTempFileName(TempFolder, reportInfoBody.format);

            /// <summary>
            /// If the report exists as RTF then save the RTF body as an RTF file and use that as a word startup file.
            /// If the report does not exist, then use the default ReportWordTemplate.rtf (already copied to the temporary
            /// folder. 
            /// </summary>
            WordReportControl.SaveFileToTempFolder(tempReportFileName, reportInfoBody.format, reportInfoBody.Value);

            return tempReportFileName;
        }

        /// <summary>
        /// Saves the blob body (IADoc) to a temporary directory.
        /// </summary>
        /// <param name="dictationBodies">Dictation bodies</param>
        /// <param name="tempIADocFileName">Name of the IADoc</param>
        /// <param name="tempSrrFileName">Name of the SRR file</param>
        /// <param name="tempWavFileName">Name of the WAV file</param>
        internal void SaveBlobToIADoc(DictationBody[] dictationBodies, out string tempIADocFileName, out string tempSrrFileName, out string tempWavFileName)
        {
            ArgumentValidation.ThrowIfNull("SaveBlobToIADoc::dictationBodies", dictationBodies);
            // Exactly three bodies are required; a body with any other format is skipped and no
            // file is written for it.
            ArgumentValidation.ThrowIfAreNotEqual<int>("SaveBlobToIADoc::dictationBodies.Length", dictationBodies.Length, 3);

            // The three names come from one call, so the IADoc, SRR and WAV files belong together.
            IAReportEditControl.MakeNewTempFileNames(TempFolder, out tempIADocFileName, out tempSrrFileName, out tempWavFileName);
            for (int i = 0; i < 3; i++)
            {
                string filename;
                switch (dictationBodies[i].Format)
                {
                    case DictationBodyFormat.IADoc:
                        filename = tempIADocFileName;
                        break;
                    case DictationBodyFormat.SRR:
                        filename = tempSrrFileName;
                        break;
                    case DictationBodyFormat.WAV:
                        filename = tempWavFileName;
                        break;
                    default:
                        continue;
                }

                // FileMode.Create overwrites a file with the same name.
                using (FileStream fileStream = new FileStream(filename, FileMode.Create))
                {
                    fileStream.Write(dictationBodies[i].Value, 0, dictationBodies[i].Value.Length);
                    fileStream.Close();
                }
            }
        }

        internal static void EnsureIADocumentIsClosed(EmbeddedReportingModel model)
        {
            // The initialised flag is cleared even when no dictation document was open.
            model.IsInteractiveInitialised = false;

            if (model.UseInteractive && Interactive.FacadeInteractive.Instance().CurrentDictationWordDoc != null)
            {
                Interactive.FacadeInteractive.Instance().CloseDictationDocument();
            }
        }

        /// <summary>
        /// Manages the watermark and auto text.
        /// </summary>
        /// <param name="reportInfo">The report info.</param>
        /// <param name="wartermarkIndex">The wartermark index.</param>
        /// <summary>
        /// Shows the watermark of the index given in the document (through the reporting component).
        /// </summary>
        private static void ChangeWatermark(Document document, WatermarkIndexes watermarkIndex)
        {
            ReportingComponentResolver.ImpaxSpecific.ChangeDocumentWatermark((int)watermarkIndex, document);
        }

        internal void ManageWatermarkAndAutoText(ReportInfo reportInfo, WatermarkIndexes wartermarkIndex)
        {
            // A watermark is only applied to a report without original details, and only when the
            // RIS setting enables it.
            if (TaskData.Instance.RisParameters.UseWatermark && reportInfo.OriginalReportDetails == null)
            {
                ChangeWatermark(WordApp.ActiveDocument, wartermarkIndex);
            }

            WordReportControl.UpdateAutoTexts((int)reportInfo.PatientRef, (int)reportInfo.ReportRef, WordApp, false, delegate
            {
                // A patient key mismatch while updating auto texts ends the operation with an
                // exception.
                throw new ApplicationException("PatientKeyMismatch!");
            });
        }

        internal string CreateNewUniqueTempWordFileName(ReportBodyFormat reportBodyFormat)
        {
            string fileExtension;
          
            switch (reportBodyFormat)
            {
                case ReportBodyFormat.PlainText:
                case ReportBodyFormat.RTF:
                    // Text and RTF become ".rtf"; IADoc and every other format become ".doc".
                    fileExtension = ".rtf";
                    break;
                case ReportBodyFormat.IADoc:
                    fileExtension = ".doc";
                    break;
                default:
                    fileExtension = ".doc";
                    break;
            }

            // The format "{0}.{1}" adds a dot before the extension, which already starts with one,
            // so names end in "..rtf" or "..doc".
            string tempfile = Path.Combine(TempFolder, string.Format("{0}.{1}", Guid.NewGuid(), fileExtension));
            return tempfile;
        }

        public static void LoadWord()
        {
            ApplicationClass tempWord = new ApplicationClass();
            // Starts and quits Word at once, with no document left open.
            tempWord.Quit(ref _oFalse, ref _oMissing, ref _oMissing);
        }

        /// <summary>
        /// Print a word document and take into account sendondemand printing properties.
        /// </summary>
        /// <param name="sodSettings">
        /// An object representing the printing settings.
        /// </param>
        /// <returns>
        /// True if the printing was successful.  False otherwise.
        /// </returns>
        public bool Print(SendOnDemandSettings sodSettings)
        {
            // The default printer is used when PrintToDefault is set or the stored settings give
            // null.
            PrinterSettings printerSettings = sodSettings.PrintToDefault ? new PrintDocument().PrinterSettings : sodSettings.DeserializePrinterSettings() ?? new PrintDocument().PrinterSettings;

            if (Log.IsInfoEnabled && printerSettings != null)
            {
                Log.Info("printing to " + printerSettings.PrinterName);
            }

            try
            {
                if (printerSettings != null)
                {
                    ReportingComponentResolver.BasicReporting.ExecuteMacro("BeforePrint");
                    // AfterPrint runs only when the print call reports success; BeforePrint always
                    // runs first.
                    if (ReportingComponentResolver.ImpaxSpecific.PrintExistingDocument(printerSettings))
                    {
                        ReportingComponentResolver.BasicReporting.ExecuteMacro("AfterPrint");
                    }
                }

                // True is returned whenever nothing throws, even if PrintExistingDocument returned
                // false.
                return true;
            }
            catch (Exception e)
            {
                Log.Error("Failed to print document", e);
            }

            return false;
        }
    }
}

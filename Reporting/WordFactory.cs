using System;
using Microsoft.Office.Interop.Word;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;

using Quatenex.Dalmetro.Common.ReportingComponent;

namespace Reporting
{
	/// <summary>
	/// Summary description for WordFactory
	/// </summary>
    /// <remarks>initialize word-session, create a single instance of the word object, load the imp_objects-template,...</remarks>
    internal class WordFactory
    {
        #region declarations of variables and constants

        protected WordFactory()
        {
        }

        public static bool bShowHiddenText = false;
 
        private static Logging log = Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(StringFunctions));

        public static object oMissing = System.Reflection.Missing.Value;
        #endregion
        #region MyWord+Philips session management

        public static Microsoft.Office.Interop.Word.Application MyWord; // The MyWord object is the instance of the Word-application; responsible for the creation of the documents.
        public static Microsoft.Office.Interop.Word.Application MyPhilipsSession; // there is a word-session known by the Philips software
        public static string ReportingComponent_Version = "";
        public static AddIn DalnonoRisDotAddIn;
        public static string DalnonoRISDotFullPath="";
        /// <summary>
        /// Initialize: check if everything is alright (clean up orphaned objects); 
        /// check if there is a philips Word-session, otherwise start up a new one
        /// </summary>
        /// 
        ///
        /// Toelichting: de module stelt een word-document object 'myword' ter
        /// beschikking die de andere modules kunnen gebruiken. Dit object blijft
        /// bestaan zolang de module actief is.
        ///
        /// Het document dat eventueel reeds open is, wordt gebruikt.
        ///
        public static void Init()
        {
            Init(String.Empty);
        }

        /// <summary>
        /// The dictation session is looked up only when a moniker is given and no usable one is
        /// cached. Calling Init() with no argument never touches it.
        /// </summary>
        public static void Init(string pSpeechFileMoniker)
        {
            log._logger.Debug("Begin Wordfactory.Init");

            // 1. Check if there is a valid Philips-session
            //    Only check for Philips session if we don't have one yet
            if ((!IsWordSessionValid(MyPhilipsSession)) && (pSpeechFileMoniker != String.Empty))
            {
                log._logger.Debug("No valid Philips-session known, try to find one ...");
                MyPhilipsSession = null;
                MyPhilipsSession = GetPhilipsWordSession(pSpeechFileMoniker);
            }
            // 2. Check if already an existing MyWord object is available (clean it up)
            if (!IsWordSessionValid(MyWord))
            {
                log._logger.Debug("MyWord not valid, setting to null");
                MyWord = null;
            }
            if (MyWord == null)
            {
                log._logger.Debug("WordFactory.MyWord not initialised => Create a new word-session object");
                MyWord = CreateNewUniqueWordSession(); // actual creation ...
            }
            // 3. Set some necessary word-properties on 'MyWord':
            MyWord.DisplayAlerts = WdAlertLevel.wdAlertsNone;
            // The assembly version is read only once and then kept in this static field for the
            // rest of the process.
            if (ReportingComponent_Version == "")
            {
                ReportingComponent_Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            log._logger.Debug("Running reportingcomponent.dll version " + ReportingComponent_Version);
            log._logger.Debug("End Wordfactory.Init");
        }

        public static bool IsWordRunning()
        {
            // Returns True als er al een instance van Word actief is
            try
            {
                Application WordApp = (Application)Marshal.GetActiveObject("Word.Application");
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Test if a word-session is suitable for usage.
        /// </summary>
        /// <param name="WordSession">Word-session to test validity</param>
        public static bool IsWordSessionValid(Application WordSession)
        {
            try
            {
				// Reading any property forces a round trip to the COM server. Version is cheap and
				// throws when the server is gone, so the result is discarded.
				object sessionVersion = WordSession.Version;	// only check if we can retrieve this property!
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Search for bookmarks within DalnonoRIS.dot that match with the content of a String-array
        /// </summary>
        /// <param name="PDocument">Word Document</param>
        /// <param name="asPBookmarks">The String-array containing the possible bookmarks</param>
        /// <returns>The last bookmark in the document that matches with a bookmark in the String-array: not case sensitif</returns>
        public static string MatchBookmarks(Document PDocument, string[] asPBookmarks)
        {
            log._logger.Debug("Start MatchBookmarks");

            Document objWordDoc = PDocument;
            string sReturn = "";
            string sBookmarkVal = "";
            // Only the last matching bookmark in document order is returned, and "" is returned
            // when none match.
            foreach (Bookmark aBookmark in objWordDoc.Bookmarks)
            {
                // BinarySearch needs a sorted array, and the caller's array is sorted in place.
                // Bookmark names are upper-cased before the search, so an entry matches only if it
                // is stored in upper case.
                Array.Sort(asPBookmarks);
                sBookmarkVal = aBookmark.Name.ToUpper();
                if (Array.BinarySearch(asPBookmarks, sBookmarkVal) >= 0)
                {
                    sReturn = aBookmark.Name.ToString();
                }
            }
            log._logger.Debug("MatchBookmarks : " + sReturn);
            return sReturn;

        }

        ///<summary>
        ///print the Word documents (.doc) and close it without saving.
        ///</summary>
        ///	<param name = "sPFileToPrint">Document to print and close</param>
        ///	<param name = "bPPrintBackground">True to print the background, false otherwise</param>
        public static void PrintAndCloseDocument(string sPFileToPrint, bool bPPrintBackground)
        {
            Document PDocument;
            object oPrintBG = bPPrintBackground;

            // The file is opened read-only, so printing cannot change it. It is then closed
            // without saving, so the user gets no save prompt.
            if (OpenDocumentAutoFormat(sPFileToPrint, true, out PDocument))
            {
                // The first PrintOut argument is Background. Passing the caller's flag lets
                // printing continue asynchronously when it is true.
                PDocument.PrintOut(ref oPrintBG, ref oMissing, ref oMissing, ref oMissing, ref oMissing
                                , ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing
                                , ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing
                                , ref oMissing, ref oMissing, ref oMissing);

                // Closing while a background job is still spooling would cancel it, so the close
                // waits until Word reports no pending background print jobs.
                while (bPPrintBackground && PDocument.Application.BackgroundPrintingStatus > 0)
                {
                    System.Threading.Thread.Sleep(100);
                }

                object objSave = WdSaveOptions.wdDoNotSaveChanges;
                PDocument.Close(ref objSave, ref oMissing, ref oMissing);
            }
        }

        /// <summary>
        /// Opens a file, returns document object, returns true if successful.
        /// </summary>
        /// <param name="sPFileName">filename to open</param>
        /// <param name="RDocument">Document object containing filename</param>
        /// <param name="WordSession">Word session containing the to-be-opened document</param>
        /// <returns>true if successful, false otherwise</returns>
        /// <remarks>document must be a .doc filename or only a filename(without extension .doc)</remarks>
        public static bool GetDocument(string sPFileName, out Document RDocument, Application WordSession)
        {
            StopWatch sw = new StopWatch();
            sw.Start();
            int iLastPosition;
            string sNoPath = "";

            log._logger.Debug("Begin GetDocument with document: " + sPFileName);
            // Haal eventuele padgegevens weg, hou enkel de staart over; te gebruiken bij het zoeken in
            // de IsDocumentOpen-functie
            try
            {
                // The path is reduced to the file name because Document.Name holds no directory.
                // For example, "C:\temp\a.doc" gives "a.doc". A backslash at index 0 leaves the
                // string unchanged.
                iLastPosition = sPFileName.LastIndexOf("\\");

                if (iLastPosition > 0)
                {
                    sNoPath = sPFileName.Substring(iLastPosition + 1, sPFileName.Length - (iLastPosition + 1));
                }
                else
                {
                    sNoPath = sPFileName;
                }

                log._logger.Debug("Number of documents in collection: " + WordSession.Documents.Count);
                foreach (Document aDoc in WordSession.Documents)
                {
                    log._logger.Debug("Document in collection: " + aDoc.Name);

                    // The comparison is exact and case-sensitive, and the first open document with
                    // that name wins.
                    if (aDoc.Name == sNoPath)
                    {
                        RDocument = aDoc;
                        sw.Stop();
                        log._logger.Debug("End GetDocument: document found -> DURATION: " + sw.GetTime());
                        return true;
                    }
                }

                RDocument = null;
                sw.Stop();
                log._logger.Debug("End GetDocument: document not found -> DURATION: " + sw.GetTime());
                return false;
            }
            catch (Exception exc)
            {
                // Any COM failure while walking the collection is reported as "not found", with
                // the out parameter set to null.
                log._logger.Fatal(exc, "Unable to get document");
                RDocument = null;
                return false;
            }
        }
        public static bool GetDocument(string sPFileName, out Document RDocument)
        {
            // This overload searches only the component's own session, never the dictation
            // session.
            return GetDocument(sPFileName, out RDocument, MyWord);
        }

        ///<summary>
        ///Opens a single Word document, returns pointer and true if successful, false otherwise.
        ///</summary>
        ///	<param name = "sPFileToOpen">Document to open as fully qualified path</param>
        ///	<param name = "bPReadOnly">True to open the Word Documents as Read-Only, False to Open the file as Read-Write</param>
        ///	<returns cref = "bool">True if successful.</returns>
        public static bool OpenDocumentAutoFormat(string sPFileToOpen, bool bPReadOnly, out Document RDocument)
        {
            try
            {
                object FileName = sPFileToOpen;
                object ConfirmConversions = false;
                object ReadOnly = bPReadOnly; // False to open Document as read-write
                object AddToRecentFiles = false;
                object Format = WdOpenFormat.wdOpenFormatAuto;
                // The encoding passed is the system ANSI code page, used for files whose encoding
                // Word has to guess.
                object Encoding = System.Text.Encoding.Default.CodePage;

                RDocument = MyWord.Documents.Open2000(ref FileName, ref ConfirmConversions, ref ReadOnly,
                    ref AddToRecentFiles, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref Format,
                    ref Encoding, ref oMissing);
                return true;
            }
            catch
            {
                // Every open failure is reduced to false with a null document, and the exception
                // itself is not logged.
                log._logger.Debug("Unable to open the document " + sPFileToOpen + " with function OpenDocumentAutoFormat");
                RDocument = null; // initialized to nothing
                return false;
            }
        }

        /// <summary>
        /// Returns the text that is available in the Word selection.
        /// Use with caution when dealing with many images. 
        /// </summary>
        /// <param name="mySelection">Current Word selection</param>
        /// <returns>a string containing the text of the selection (images not taken into account).</returns>
        public static string GetTextOfSelection(Selection mySelection)
        {
            string retval = "";
            
            log._logger.Debug("Begin GetTextOfSelection");
            try
            {
                log._logger.Debug("GetTextOfSelection: Copy into clipboard (ClipboardManip class is NOT used)");
                // The text comes through the clipboard, so this overwrites whatever the user had
                // copied. It returns "" when copying or reading fails.
                mySelection.Copy();

				System.Windows.Forms.IDataObject iData = System.Windows.Forms.Clipboard.GetDataObject();
				retval = (String)iData.GetData(System.Windows.Forms.DataFormats.Text);

				log._logger.Debug("GetTextOfSelection: Clear the Windows clipboard");
            }
            catch (Exception exc)
            {
                log._logger.Fatal(exc, "Unable to get the text of the selection via clipboard.");
            }
            log._logger.Debug("End GetTextOfSelection");
            return retval;
        }

        public static void InsertFile(string fileName)
        {
            log._logger.Debug("Begin InsertFile with following file name: " + fileName);
            log._logger.Debug("InsertFile - Clearing selection");
            // Assigning an empty string replaces the current selection, so the inserted file takes
            // the place of any selected text.
            MyWord.Selection.Text = "";
            // Word is hidden during the insert and shown again afterwards. If InsertFile throws,
            // the session stays hidden.
            MyWord.Visible = false;
            MyWord.Selection.InsertFile(fileName, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
            MyWord.Visible = true;
            log._logger.Debug("End InsertFile");
        }

        public static void InsertFileAtEnd(string fileName)
        {
            log._logger.Debug("Begin InsertFileAtEnd with following file name: " + fileName);
            MyWord.Visible = false;

            object objUnitStory = WdUnits.wdStory;
            object objCountForward = 1;

            MyWord.ActiveDocument.Select();
            // Moving by one story unit collapses the selection to the end of the document. The new
            // paragraph keeps the inserted file from joining the last existing paragraph.
            MyWord.Selection.Move(ref objUnitStory, ref objCountForward);
            MyWord.Selection.InsertParagraphAfter();
            MyWord.Selection.InsertFile(fileName, ref oMissing, ref oMissing, ref oMissing, ref oMissing);

            MyWord.Visible = true;
            log._logger.Debug("End InsertFileAtEnd");
        }

        public static void SearchAndDeleteText(string searchCriterium)
        {
            log._logger.Debug("Begin SearchAndDeleteText");
            object trueValue = true;
            object findWrap = WdFindWrap.wdFindContinue;
            object falseValue = false;
            object objMatchCase = false;
            object objMatchWholeWord = false;
            object objMatchWildcards = true;
            object objMatchSoundsLike = false;
            object objMatchAllWordForms = false;
            object objSearchCriterium = searchCriterium;
            object objSearchReplace = string.Empty;
            object objReplace = WdReplace.wdReplaceOne;

            // Each Execute call replaces one wildcard match with the empty string and wraps around
            // the document. The loop ends when Execute finds no more matches, so every occurrence
            // is deleted.
            while (MyWord.Selection.Find.Execute(
                ref objSearchCriterium, ref objMatchCase, ref objMatchWholeWord, ref objMatchWildcards,
                ref objMatchSoundsLike, ref objMatchAllWordForms, ref trueValue, ref findWrap, ref falseValue, ref objSearchReplace,
                ref objReplace, ref oMissing, ref oMissing, ref oMissing, ref oMissing)) { }
            log._logger.Debug("End SearchAndDeleteText");
        }

        private static Application GetPhilipsWordSession(string pDictationFileMoniker)
        {
            // try to get a Philips dictation object by ROT scan
            // the file moniker is the path and file that Philips uses for its dictation object
            try
            {

                log._logger.Debug("Begin GetPhilipsWordSession");
                // Any failure here, including an empty result array, an invalid cast or a null
                // object, ends in the catch block and returns null.
                object[] objects = WindowsFunctions.GetObjectsFromROT(pDictationFileMoniker);
                Document firstObject = (Document)objects[0];

                // If nothing is registered under the given moniker, a second fixed moniker is
                // tried before giving up.
                if (firstObject == null)
                {
                    objects = WindowsFunctions.GetObjectsFromROT("smced.dot");
                    firstObject = (Document)objects[0];
                }

                log._logger.Debug("end GetPhilipsWordSession");

                return firstObject.Application;
            }
            catch (Exception exc)
            {
                log._logger.Debug(exc, "end GetPhilipsWordSession (catch)");
                return null;
            }
       
        }

        /// <summary>
        /// Word version and build number are retrieved from the variable MyWord. 
        /// Note: if MyWord.Version is not yet instantiated, an exception can occur!
        /// </summary>
        /// <param name="VersionNr">Version value</param>
        /// <param name="VersionCommonName">Version name</param>
        /// <param name="BuildNr">Build number</param>
        /// <param name="BuildInfo">Service pack of the build</param>
        public static void GetWordVersion(out int VersionNr, out string VersionCommonName, out string BuildNr, out string BuildInfo)
        {
            string svalue;
            BuildNr = MyWord.Build;

            svalue = MyWord.Version;
            if (svalue.IndexOf(".") > 0)
            {
                // Only the major part of the version string is kept. For example, "14.0" gives 14
                // and maps to "2010". A version with no case here, such as "16.0", gives the name
                // "16".
                svalue = svalue.Substring(0, svalue.IndexOf("."));
            }
            // A version string that does not start with digits makes Convert.ToInt32 throw, and
            // this method does not catch it.
            VersionNr = Convert.ToInt32(svalue);
            switch (VersionNr)
            {
                case 8:
                    VersionCommonName = "97";
                    break;
                case 9:
                    VersionCommonName = "2000";
                    break;
                case 10:
                    VersionCommonName = "2002 (XP)";
                    break;
                case 11:
                    VersionCommonName = "2003";
                    break;
                case 12:
                    VersionCommonName = "2007";
                    break;
                case 14:
                    VersionCommonName = "2010";
                    break;
                default:
                    VersionCommonName = VersionNr.ToString();
                    break;
            }
            // Build numbers are matched as exact strings. Any build not listed gets an empty
            // BuildInfo.
            switch (BuildNr)
            {
                case "10.0.2627.0":
                    BuildInfo = "";
                    break;
                case "10.0.3416.0":
                    BuildInfo = "SP01";
                    break;
                case "10.0.4219.0":
                    BuildInfo = "SP02";
                    break;
                case "10.0.6612.0":
                    BuildInfo = "SP03";
                    break;
                case "11.0.6359":
                    BuildInfo = "SP01";
                    break;
                case "11.0.6568":
                    BuildInfo = "SP02";
                    break;

                default:
                    BuildInfo = "";
                    break;
            }
        }

        public static bool IsWordInstalled()
        {
            Microsoft.Win32.RegistryKey myReg;
            bool bInstalled;
            myReg = Microsoft.Win32.Registry.ClassesRoot;
            // The check only looks for the Word.Application ProgID under HKEY_CLASSES_ROOT and
            // does not start Word.
            Microsoft.Win32.RegistryKey myKey = myReg.OpenSubKey("word.Application");
            bInstalled = (myKey != null);

            if (bInstalled)
            {
                myKey.Close();
            }
            myReg.Close();
            return bInstalled;
        }

        ///<summary>
        ///Get Page Size of the specified printer
        ///</summary>
        ///	<param name = "printer">printer name</param>
        private static string GetPrinterPageSize(string printer, out double PageWidth, out double PageHeight)
        {
            try
            {
                string sReturn = "";
                System.Drawing.Printing.PrintDocument a4 = new System.Drawing.Printing.PrintDocument();
                a4.PrinterSettings.PrinterName = printer;

                // PaperSize reports hundredths of an inch, so multiplying by 2.54/100 gives
                // centimetres. For example, a width of 827 gives about 21.0 cm.
                PageWidth = a4.PrinterSettings.DefaultPageSettings.PaperSize.Width / 100.0 * 2.54;
                PageHeight = a4.PrinterSettings.DefaultPageSettings.PaperSize.Height / 100.0 * 2.54;
                sReturn = a4.PrinterSettings.DefaultPageSettings.PaperSize.Kind.ToString();

                // On failure both dimensions are 0 and the result is "". Callers treat "" as "size
                // unknown".
                a4.Dispose();

                return sReturn;
            }
            catch (Exception exc)
            {
                log._logger.Fatal(exc, "Unable to get printer page size for " + printer);
                PageWidth = 0;
                PageHeight = 0;
                return "";
            }
        }

        /// <summary>
        /// Builds a fresh Word instance and links the embedded template as an add-in. The template
        /// is extracted only when the temp directory setting is not "-". Otherwise the path stays
        /// as it was, and the File.Exists check below skips the add-in.
        /// </summary>
        private static Application CreateNewUniqueWordSession()
        {
            // Extract the root template and put it in the same directory as the generated report!
            if (ClsRuntimeMode.DirectoryForTempWordDocs != "-")
            {
                DalnonoRISDotFullPath = ExtractEmbeddedDalnonoRisTemplate(ClsRuntimeMode.DirectoryForTempWordDocs);
                log._logger.Debug("DalnonoRIS.dot extracted to location: " + DalnonoRISDotFullPath); 
            }

            log._logger.Debug("Start CreateNewUniqueWordSession");
            // Create an entirely new word session:
            Application TempWord = new ApplicationClass();
            Application NewWord = new ApplicationClass();

            object missing = false; // Construct variable for oMissing parameter in Word functions
            // The throwaway instance is quit only when it holds no documents. If it has documents,
            // it belongs to a user, so it is left running and only the reference is dropped.
            if (TempWord.Documents.Count == 0)
            {
                log._logger.Debug("CreateNewUniqueWordSession : Tempword did not contain any documents => close it");
                try
                {
                    log._logger.Debug("Do not save Normal.dot when closing TempWord");
                    // Marking the Normal template as saved stops Quit from asking to save it. A
                    // prompt here would block the automation call.
                    TempWord.NormalTemplate.Saved = true;
                }
                catch
                {
                    log._logger.Debug("Unable to set property NormalTemplate.Saved to True when closing TempWord");
                }
                // Passing false as SaveChanges quits without saving anything in the throwaway
                // instance.
                TempWord.Quit(ref missing, ref oMissing, ref oMissing);
                TempWord = null;
            }
            else
            {
                log._logger.Debug("CreateNewUniqueWordSession : Tempword contained documents! => accidently stolen ! => don't close it");
            }

            log._logger.Debug("CreateNewUniqueWordSession: .Net1.1 - no process affinity.");


            // The new Word application variable is used to options to control the Word
            // application's own behavior.  This AddIns method also accepts an argument
            // to determine whether the add-in will load as soon as the Word object is
            // created.
            if (System.IO.File.Exists(DalnonoRISDotFullPath))
            {
                try
                {
                    object oTemplateLink = true;
                    log._logger.Debug("Adding a link to DalnonoRIS.dot (Word AddIn)");
                    // Passing true as the second argument loads the template link immediately. If
                    // adding the link fails, the session is still returned, just without the
                    // add-in.
                    DalnonoRisDotAddIn = NewWord.AddIns.Add(DalnonoRISDotFullPath, ref oTemplateLink);
                }
                catch (Exception e)
                {
                    log._logger.Debug("Unable to add a link to DalnonoRIS.dot (Word AddIn) - Exception: " + e.Message.ToString());
                }
            }

            log._logger.Debug("End CreateNewUniqueWordSession");
            return NewWord;

        }

        public static bool SetActiveDocPageSize(string Printer)
        {
            double PHeight, PWidth;
            string sPSize = "";
            bool bReturn;
            try
            {
                sPSize = GetPrinterPageSize(Printer, out PWidth, out PHeight);
                // An empty kind means the printer could not be queried. The document is left as it
                // is and false is returned.
                if (sPSize != "")
                {
                    log._logger.Debug("setting document page size to " + sPSize + " (width = " + PWidth.ToString() + " | height = " + PHeight.ToString() + ")");
                    // Only Letter, A4 and Custom are handled, and Custom is mapped to Letter. Any
                    // other paper kind leaves the page size unchanged but still returns true.
                    switch (sPSize.ToUpper())
                    {
                        case "LETTER":
                            // The size is written only when it differs, which avoids an unneeded
                            // change to the document.
                            if (MyWord.ActiveDocument.PageSetup.PaperSize != WdPaperSize.wdPaperLetter)
                            {
                                MyWord.ActiveDocument.PageSetup.PaperSize = WdPaperSize.wdPaperLetter;
                            }
                            break;
                        case "A4":
                            if (MyWord.ActiveDocument.PageSetup.PaperSize != WdPaperSize.wdPaperA4)
                            {
                                MyWord.ActiveDocument.PageSetup.PaperSize = WdPaperSize.wdPaperA4;
                            }
                            break;
                        case "CUSTOM":
                            if (MyWord.ActiveDocument.PageSetup.PaperSize != WdPaperSize.wdPaperLetter)
                            {
                                MyWord.ActiveDocument.PageSetup.PaperSize = WdPaperSize.wdPaperLetter;
                            }
                            break;

                    }
                    bReturn = true;
                }
                else
                {
                    bReturn = false;
                }
            }
            catch (Exception exc)
            {
                log._logger.Error(exc, "Unable to set active document page size to " + sPSize);
                bReturn = false;
            }
            return bReturn;
        }

        // function returns
        // -1 = invalid or no 'use_core' value in the registry
        //  0 = false
        //  1 = true

        // DEPRECATED SINCE THE USE_CORE REGISTRY KEY IS NO LONGER USED
        // we keep it around just in case we want to use it whilst debugging

        static int Check_Registry_Use_Core()
        {
            string sResult = "";
            Microsoft.Win32.RegistryKey keyLocalMachine = null;

            // Retrieving the key from the registry : 
            keyLocalMachine = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Telrarix", false);
            try
            {
                // Returns -1 when the key is missing, when the value is absent or not an integer,
                // or when it is any other failure. Any integer stored is returned unchanged.
                if (keyLocalMachine == null)
                {
                    return -1;
                }
                sResult = (string)keyLocalMachine.GetValue("Use_Core");

                int iResult = int.Parse(sResult);
                return iResult; // 0 or 1
            }
            catch (Exception exc)
            {
                log._logger.Debug("Unable to find correct value for key 'Use_Core' in the registry. Exception: " + exc.Message + exc.StackTrace);
                return -1;
            }
            finally
            {
                // The finally block runs after every return above, so the key is closed and the
                // value is logged on every path.
                if (keyLocalMachine == null)
                    log._logger.Debug("The string value 'Use_Core' is not in the registry");
                else
                {
                    log._logger.Debug("Value of 'Use_Core' in the registry: " + sResult);
                    keyLocalMachine.Close();
                }
            }
        }

       

        #endregion

        #region getting templates
        public static bool GetTemplate(string sPFileName, out Template RTemplate, Application WordSession)
        {
            StopWatch sw = new StopWatch();
            sw.Start();
    
            log._logger.Debug("Begin GetTemplate with filename: " + sPFileName);

            try
            {
				foreach (Template t in WordSession.Templates)
                {
                    // The name is compared exactly as given against Template.Name, so the caller
                    // must pass the file name in the same form Word reports.
                    if (t.Name == sPFileName)
                    {
                        RTemplate = t;
                        sw.Stop();
                        log._logger.Debug("End GetTemplate: Template found -> DURATION: " + sw.GetTime());
                        return true;
                    }
                }

                RTemplate = null;
                sw.Stop();
                log._logger.Debug("End GetTemplate: Template not found -> DURATION: " + sw.GetTime());
                return false;

            }
            catch (Exception exc)
            {
                log._logger.Fatal(exc, "Unable to get template");
                RTemplate = null;
                return false;
            }
        }


        /// <summary>
        /// Wrapper function of the Word "open" to open Word and Repair the document internally
        /// during the opening process
        /// </summary>
        public static Document OpenDocument_OpenAndRepair(object Pfilename, object Pconfirmconversions, object Pdocreadonly,
                                                           object Paddtorecentfiles, object Pformat, object PEncoding)
        {
            Document Aform;

            //AT FIRST THE USUAL OPENING
            object OpenAndRepair = false;
            try
            {
                Aform = MyWord.Documents.Open2002(ref Pfilename, ref Pconfirmconversions, ref Pdocreadonly,
                                        ref Paddtorecentfiles, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                        ref oMissing, ref Pformat, ref PEncoding,
                                        ref oMissing, ref OpenAndRepair, ref oMissing, ref oMissing);
                log._logger.Debug("Document opened with NO OpenAndRepair: " + Pfilename.ToString());
                return Aform;
            }
            catch (Exception exceptionON)
            {
                log._logger.Debug("Impossible to open document in normal mode: " + Pfilename.ToString());
                log._logger.Debug("Error message: " + exceptionON.Message);
                log._logger.Debug("Second try with OpenAndRepair enabled");
                OpenAndRepair = true;

                try
                {
                    Aform = MyWord.Documents.Open2002(ref Pfilename, ref Pconfirmconversions, ref Pdocreadonly,
                                            ref Paddtorecentfiles, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                            ref oMissing, ref Pformat, ref PEncoding,
                                            ref oMissing, ref OpenAndRepair, ref oMissing, ref oMissing);
                    log._logger.Debug("Document opened with OpenAndRepair: " + Pfilename.ToString());
                    return Aform;
                }
                catch (Exception exceptionOR)
                {
                    log._logger.Error("Impossible to open document even with OpenAndRepair enabled: " + Pfilename.ToString());
                    log._logger.Debug("Error message: " + exceptionOR.Message);
                    return null;
                }
            }

        }

        // Extracts the embedded root Word template (DalnonoRis.dot) from 
        // the resources of this class and saves it in a temporary directory.

        private static string ExtractEmbeddedDalnonoRisTemplate(string tempPath)
        {
            // A GUID in the file name keeps each running instance on its own copy of the template.
            string fileName = string.Format(@"{0}\{1}_{2}.dot", tempPath, "DalnonoRis", Guid.NewGuid());
            // we must make it unique so that it doesn't interfere with other 
            // running instances of the application
            try
            {
                DirectoryInfo tempDir = new DirectoryInfo(tempPath);
                if (!tempDir.Exists)
                {
                    tempDir.Create();
                }
                using (Stream stm = GetEmbeddedResource("DalnonoRis.dot"))
                {
                    // If the resource is not found, no file is written but the path is still
                    // returned. The caller checks File.Exists before using it.
                    if (stm != null)
                    { // code to create the file from the stream
                        // Create a file to write to.
                        using (FileStream fs = new FileStream(fileName, FileMode.Create))
                        {
                            // Created a byte array that is the same size as the stream
                            byte[] data = new byte[stm.Length];
                            // Have the stream read it's content into the byte array
                            stm.Read(data, 0, (int)stm.Length);
                            // Tell the file stream to write the byte array
                            fs.Write(data, 0, data.Length);
                            fs.Close();
                        }
                        stm.Close();
                    }
                }

                // This may not return a file!!!
                return fileName;
            }
            catch (Exception e)
            {
                log._logger.Error("WinWordControl.ExtractEmbeddedDalnonoRisTemplate()", e);
                // On an I/O failure the empty path is returned, and File.Exists then skips loading
                // the add-in.
                return "";
            }
        }



        // Get an embedded resource from this class and 
        // return it as a Stream
        private static Stream GetEmbeddedResource(string fileName)
        {
            // assumption : file is some kind of unique!
            Assembly ass = Assembly.GetExecutingAssembly();
            String[] resources = ass.GetManifestResourceNames();
            foreach (String res in resources)
            {
                // Resource names carry a namespace prefix, so the match is on the suffix. The
                // first resource ending with the name is returned.
                if (res.EndsWith(fileName))
                {
                    Stream stream = ass.GetManifestResourceStream(res);
                    if (stream != null)
                        return stream;
                }
            }
            return null;
        }

        public static void UnloadEmbeddedRessources()
        {
            try
            {
                // Remove the embedded add-in from DalnonoRis:
                // in reality this deletes the add-in
                if (DalnonoRisDotAddIn != null)
                {
                    DalnonoRisDotAddIn.Delete();
                }
                
                // The extracted template is deleted only after its add-in link is removed, so Word
                // no longer refers to the file.
                if (System.IO.File.Exists(DalnonoRISDotFullPath))
                {
                    log._logger.Debug("Deleting file " + DalnonoRISDotFullPath);
                    System.IO.File.Delete(DalnonoRISDotFullPath);
                }

				// correct iteration, avoid index issues
				for (int i = MyWord.AddIns.Count; i >= 1; i--)
				{
					object oIndex = i;
					AddIn addInCol = MyWord.AddIns.Item(ref oIndex);
					string name = addInCol.Name;
					// Any remaining add-in whose name looks like an extracted template copy is
					// also unlinked from this session.
					if (name.StartsWith("DalnonoRis") && name.EndsWith(".dot"))
					{
						log._logger.Debug("Unloading AddIn " + addInCol);
						addInCol.Delete();
					}
				}

                // Delete all DalnonoRis*.dot's

                string[] files = System.IO.Directory.GetFiles(ClsRuntimeMode.DirectoryForTempWordDocs, "DalnonoRis*.dot");
                foreach (string file in files)
                {
                    log._logger.Debug("Deleting file " + file);
                    System.IO.File.Delete(file);
                }
            }
            catch (Exception e)
            {
                // Any failure stops the remaining cleanup steps and is only logged.
                log._logger.Debug("Error in function UnloadEmbeddedRessources: " + e.Message);
            }
        }

        #region AutomationAPI
		public static void InitExistingWordApplication(Application IaApplication)
		{
            // The caller's Word instance is used as is. Init is not run, so alerts and the
            // template add-in are not set up here.
            WordFactory.MyWord = IaApplication;
		}

		public static void UnloadExistingWordApplication()
		{
			// Only the reference is dropped. The Word instance is neither quit nor released here.
			WordFactory.MyWord = null; // no cleanup at all!
        }
        #endregion

        #endregion getting templates
    }
}

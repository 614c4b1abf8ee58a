/*
 * Handles Word-based reports for outside callers: creating, opening, printing, saving and closing
 * documents, reading their text, changing watermarks, protection and autotexts, and managing the
 * Word session itself. Most public methods time themselves with a StopWatch, make sure a Word
 * session exists through WordFactory.Init, find the target document by its full path (opening it
 * when needed), hand the real work to helpers such as AutoTexts, Macro, ReadOnly,
 * ProtectedDocument and Addenda, and log the duration. State is shared through static WordFactory
 * members: the main session MyWord, a second session used for paths containing "DICTATION", the
 * oMissing placeholder and the saved ShowHiddenText value. Errors are mostly logged, with message
 * boxes only outside server mode.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Drawing.Printing;
using Quatenex.Dalmetro.Common.ReportingComponent;

using Word = Microsoft.Office.Interop.Word;
using VBIDE = Microsoft.Vbe.Interop;
using Office = Microsoft.Office.Core;

using ReportingComponentInterfaces;

namespace Reporting
{
	/// <summary>
	/// Implements the iReport interface that is in ReportingComponentInterfaces and gives function in the MS-Word component.
	/// </summary>
	[ProgId("reporting_new.ClsReport")]
	[Guid("1D50D348-E42E-4f53-B2A0-5F6C56E5B537")]
	[ClassInterface(ClassInterfaceType.None)]
  public partial class ClsReport : iReport, IIMPAXFunctionalityV64, IIMPAXFunctionality
  {
    /// <summary>
    /// Gives the integer view mode passed to GetTextFromDocument a name; a value that matches none
    /// of the three members selects no case there, and the returned text stays empty.
    /// </summary>
    public enum ReportPart
    {
      FullReport = 33267,
      BodyAndConlusion = 33266,
      Conclusion = 33265
    }
    /// <summary>
    /// One logger shared by every instance. Initialize replaces it with one configured from an ini
    /// file, so anything logged before Initialize uses the target and level read with an empty ini
    /// name.
    /// </summary>
    private static Logging log = Logging.GetInstance(LoggingVariables.GetLogTarget(string.Empty), LoggingVariables.GetLogLevel(string.Empty), typeof(ClsReport));

    /// <summary>
    /// Static, so one message is shared by every ClsReport instance in the process; GetOMSMessage
    /// returns it unchanged.
    /// </summary>
    public static string OMS_Message = "";

    /// <summary>
    /// Static name-to-value store filled by the Add_RISParam methods and read by
    /// Initialize_RISParameters. Each adder overwrites an existing key rather than calling Add
    /// again, which on a Hashtable would throw for a duplicate key.
    /// </summary>
    public static Hashtable RISParametersList = new Hashtable();

    #region IReport Members

    /// <summary>
    /// CreateNewDocument function
    /// Creates a new report based on the given template and saves it under the given name.
    /// </summary>
    /// <param name="template">Template of the new report.</param>
    /// <param name="documentName">Full path of the new report.</param>
    /// <returns>Autotexts of the new report</returns>
    public string CreateNewDocument(string template, string documentName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();
      log._logger.Debug("Begin create new document with template: " + template + " and filename: " + documentName);

      // This first try only starts Word and logs the environment. A failure here is reported
      // (outside server mode) but does not end the method, so document creation below still runs
      // and fails in its own catch if Word is unusable.
      try
      {
        WordFactory.Init();
        WordFactory.MyWord.Visible = false;
        // First log running OS to make debugging easier
        log._logger.Debug("Running Windows " + System.Environment.OSVersion.Platform + " version " + System.Environment.OSVersion.Version.Major + "." + System.Environment.OSVersion.Version.Minor + " ,Revision " + System.Environment.OSVersion.Version.Revision + " , Build " + System.Environment.OSVersion.Version.Build);

        // Create a string containing the Word version
        log._logger.Debug("Running MS-Word version " + WordFactory.MyWord.Version);

        // Get dll version and write log
        System.Reflection.Assembly asb = System.Reflection.Assembly.GetExecutingAssembly();
        System.Reflection.AssemblyName asmName = asb.GetName();
        log._logger.Debug("Running reportingcomponent.dll version " + asmName.Version);
      }
      catch (Exception ex)
      {
        if (!ClsRuntimeMode.ServerMode)
          MessageBox.Show("Unable to save document. Error in CreateNewDocument function. " + ex.Message + ex.StackTrace, "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }

      // Word interop takes these arguments by ref as object, so the template and target path are
      // boxed into locals first.
      object oName = template;
      object oDocName = documentName;

      try
      {
        log._logger.Debug("Begin adding document");
        // Word looks up the template itself. When it cannot be found, the exception lands in the
        // outer catch, which reports the template folders Word searches.
        Word.Document all = WordFactory.MyWord.Documents.Add(ref oName, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);
        log._logger.Debug("End adding document");

        // Give a filename to the document even if it cannot be saved because the right filename and directory does not exist
        try
        {
          // Saving at once gives the new document its final full name, which later lookups by path
          // depend on. The format argument is left to oMissing, so Word's default save format is
          // used.
          all.SaveAs2000(ref oDocName, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);

          // Word can store the file under another full name, for example when its default save
          // format gives a different extension. This is only logged, and the autotexts are still
          // returned.
          if (all.FullName != documentName)
          {
            log._logger.Debug("**************************************************************************");
            log._logger.Debug("CreateNewDocument: Document can NOT be saved by the correct name.");
            log._logger.Debug("CreateNewDocument: Document name should be: " + documentName);
            log._logger.Debug("CreateNewDocument: Document name is currently: " + all.FullName);
            log._logger.Debug("Please check MS Word options (for example default format)");
            log._logger.Debug("**************************************************************************");
          }

          // The cursor goes into the body first, then the autotexts of the new document are read
          // with false, the same flag the parameterless GetAutoTexts uses; OpenDocument passes
          // true instead to get only those needing a refresh.
          PutCursorInBody(all);
          AutoTexts _autoText = AutoTexts.GetInstance(all);
          string eval = _autoText.GetAutoTexts(false);
          _stopWatch.Stop();
          log._logger.Debug("New document name " + all.Name);
          log._logger.Debug("End CreateNewDocument    -> DURATION: " + _stopWatch.GetTime());
          return eval;

        }
        catch (Exception ex)
        {
          
          log._logger.Fatal(ex, "Document cannot be saved. Filename: " + documentName + ". Please check MS Word options (for example default format).");
          // Word is made visible so the unsaved new document stays in view for the user. The empty
          // return tells the caller that no autotexts were produced.
          WordFactory.MyWord.Visible = true;

          if (!ClsRuntimeMode.ServerMode)
            MessageBox.Show("Unable to save document. Error in CreateNewDocument function. " + ex.Message, "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          
          return "";
        }
      }
      catch (Exception eAdding)
      {
        // The log names only the user templates folder, while the message box also names the
        // workgroup templates folder. Both paths end by returning an empty string.
        log._logger.Fatal(eAdding, "Unable to create document. MsWord searches for the template " + template + " on the following location: " + WordFactory.MyWord.Options.get_DefaultFilePath(Word.WdDefaultFilePath.wdUserTemplatesPath) + "\r\nException: " + eAdding.Message + eAdding.StackTrace);
        if (!ClsRuntimeMode.ServerMode)
          MessageBox.Show("Unable to create document. MsWord searches for the template " + template + " on the following location: " + WordFactory.MyWord.Options.get_DefaultFilePath(Word.WdDefaultFilePath.wdUserTemplatesPath) + " or on: " + WordFactory.MyWord.Options.get_DefaultFilePath(Word.WdDefaultFilePath.wdWorkgroupTemplatesPath) + "\r\nException: " + eAdding.Message + eAdding.StackTrace, "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return "";
      }
    }

    /// <summary>
    /// PrintDocumentExt function
    /// Prints the report on the given printer. The print macros are only executed when bPExecutePrintMacros is set.
    /// </summary>
    /// <param name="sPPrinter">Name of the printer</param>
    /// <param name="iPCopies">Number of copies</param>
    /// <param name="sPFileName">Path of file to be printed</param>
    /// <param name="addFooter">Executes the footer macro before printing</param>
    /// <param name="bPPrintBackground">Print in background</param>
    /// <param name="bPErrInvPrinter">Fail when the printer cannot be set</param>
    /// <param name="bPExecutePrintMacros">Executes the BeforePrint and AfterPrint macros</param>
    /// <returns>True when the report is printed</returns>
    public bool PrintDocumentExt(string sPPrinter, int iPCopies, string sPFileName, bool addFooter, bool bPPrintBackground, bool bPErrInvPrinter, bool bPExecutePrintMacros)
    {
      StopWatch _stopWatch = new StopWatch();
      bool bLResult = false;
      bool bLPrinterChanged = false;
      string sLOrigPrinter = string.Empty;

      _stopWatch.Start();
      
      log._logger.Debug("begin PrintDocument");
      WordFactory.Init();
      // Create a string containing the version of the OS
      log._logger.Debug(string.Format("Running Windows {0} version {1}.{2} ,Revision {3} , Build {4}",
                            System.Environment.OSVersion.Platform,
                            System.Environment.OSVersion.Version.Major,
                            System.Environment.OSVersion.Version.Minor.ToString(),
                            System.Environment.OSVersion.Version.Revision.ToString(),
                            System.Environment.OSVersion.Version.Build.ToString()));

      // Create a string containing the Word version
      log._logger.Debug("Running MS-Word version " + WordFactory.MyWord.Version);

      // The document is fetched by full path from the documents already open in Word;
      // DoPrintDocument works on it directly and expects it to be open.
      Word.Document LDocument;
      WordFactory.GetDocument(sPFileName, out LDocument);

      // The printer-changed flag and the original printer start as false and empty;
      // DoPrintDocument sets both itself once it switches printers. Unlike PrintDocument, the
      // caller chooses here whether BeforePrint and AfterPrint run.
      bLResult = DoPrintDocument(addFooter, bLPrinterChanged, bPErrInvPrinter, bPPrintBackground, iPCopies, LDocument, sLOrigPrinter, sPPrinter, bPExecutePrintMacros);

      _stopWatch.Stop();
      log._logger.Debug("End PrintDocument    -> DURATION: " + _stopWatch.GetTime());

      return bLResult;
    }

    /// <summary>
    /// Prints a Word document on the given printer with the given number of copies.
    /// The print macros are always executed.
    /// </summary>
    public bool PrintDocument(string sPPrinter, int iPCopies, string sPFileName, bool addFooter, bool bPPrintBackground, bool bPErrInvPrinter)
    {
      StopWatch _stopWatch = new StopWatch();
      bool bLResult = false;
      bool bLPrinterChanged = false;
      string sLOrigPrinter = string.Empty;

      _stopWatch.Start();
      log._logger.Debug("begin PrintDocument");
      WordFactory.Init();
      // First log running OS to make debugging easier
      log._logger.Debug("Running Windows " + System.Environment.OSVersion.Platform + " version " + System.Environment.OSVersion.Version.Major + "." + System.Environment.OSVersion.Version.Minor + " ,Revision " + System.Environment.OSVersion.Version.Revision + " , Build " + System.Environment.OSVersion.Version.Build);

      // Create a string containing the Word version
      log._logger.Debug("Running MS-Word version " + WordFactory.MyWord.Version);

      Word.Document LDocument;
      WordFactory.GetDocument(sPFileName, out LDocument);

      // Same path as PrintDocumentExt, except that the macro flag is fixed to true, so BeforePrint
      // runs before and AfterPrint after a successful print.
      bLResult = DoPrintDocument(addFooter, bLPrinterChanged, bPErrInvPrinter, bPPrintBackground, iPCopies, LDocument, sLOrigPrinter, sPPrinter, true);

      _stopWatch.Stop();
      log._logger.Debug("End PrintDocument    -> DURATION: " + _stopWatch.GetTime());
      return bLResult;
	 }

    //**************************************************************************
    private bool DoPrintDocument(bool addFooter, bool bLPrinterChanged, bool bPErrInvPrinter, bool bPPrintBackground, int iPCopies, Word.Document LDocument, string sPOrigPrinter, string sPPrinter, bool bPExecutePrintMacros)
    {
      // Works in a fixed order: print macros and footer, read-only off, print preview closed,
      // optional page resizing, printer switch, printout with field updating off, printer and
      // options set back, read-only back on, AfterPrint. Returns true only when the printout call
      // itself finished.
      bool bLResult;

      // Logging the arguments sits in its own try so that a failure while formatting a value, such
      // as calling ToString on sPOrigPrinter, cannot stop the print.
      try
      {
        log._logger.Debug("DoPrintDocument - argument addFooter: " + addFooter.ToString());
        log._logger.Debug("DoPrintDocument - argument bLPrinterChanged: " + bLPrinterChanged.ToString());
        log._logger.Debug("DoPrintDocument - argument bPErrInvPrinter: " + bPErrInvPrinter.ToString());
        log._logger.Debug("DoPrintDocument - argument bPPrintBackground: " + bPPrintBackground.ToString());
        log._logger.Debug("DoPrintDocument - argument iPCopies: " + iPCopies.ToString());
        log._logger.Debug("DoPrintDocument - argument sPOrigPrinter: " + sPOrigPrinter.ToString());
        if (sPPrinter == null)
          log._logger.Debug("DoPrintDocument - argument sPPrinter: Not defined (null)");
        else
          log._logger.Debug("DoPrintDocument - argument sPPrinter: " + sPPrinter.ToString());

        log._logger.Debug("DoPrintDocument - argument bPExecutePrintMacros: " + bPExecutePrintMacros.ToString());
      }
      catch (Exception eExc)
      {
        log._logger.Debug("Error in function DoPrintDocument. Message: " + eExc.Message);
      }

      // Run print macros and add footer
      if (bPExecutePrintMacros)
        Macro.ExecuteMacro("BeforePrint");

      // The footer macro runs after BeforePrint and before read-only is lifted, so both macros see
      // the document in its original protection state.
      if (addFooter)
        Macro.ExecuteMacro("ddeAddFooter.Main");

      // Turn off ReadOnly so we can change page size

      bool bLWasReadOnly = ReadOnly.IsReadOnly(LDocument);
      // The read-only state is remembered so it can be switched on again after printing, whether
      // the printout succeeded or not.
      if (bLWasReadOnly)
      {
        ReadOnly.ReadOnlyOff(LDocument);
      }

      // closePrintPreview only acts when Word is showing print preview; printing proceeds either
      // way.
      closePrintPreview(LDocument);

      log._logger.Debug("Number of copies: " + iPCopies.ToString());

	    object oCopies;
	    // A copy count of 0 or less falls back to 1. Example: iPCopies = 0 prints one copy;
	    // iPCopies = 3 prints three.
	    if (iPCopies > 0) oCopies = iPCopies; else oCopies = 1;

        // Page resizing runs only when the Page_Resizing registry value asks for it. With resizing
        // on and a printer name that is not empty, up to three attempts are made one second apart;
        // if all fail, bLResult is false and nothing is printed. Otherwise bLResult starts as
        // true.
        if (Must_Resize_Page())
            {
                // Page size may need several attempts because MS Word sometimes does not apply
                // the setting immediately.
                int count = 0;
                bool pageSetupResult = false;
                if (sPPrinter != "")
                {
                    // Example: the first attempt returns false, so count becomes 1 and the thread
                    // sleeps a second; the second attempt returns true and the loop ends after two
                    // tries with pageSetupResult true.
                    while (!pageSetupResult && count < 3)
                    {
                        log._logger.Debug("Setting correct page-size ... Try " + (count + 1) + " of 3 ...");
                        pageSetupResult = WordFactory.SetActiveDocPageSize(sPPrinter);
                        if (!pageSetupResult)
                        {
                            count++;
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    bLResult = pageSetupResult;
                }
                else
                    bLResult = true;
            }
            else
                bLResult = true;
     
      // Word's current printer is captured before switching so it can be restored afterwards. A
      // null printer name keeps Word's printer as it is and skips the switch entirely.
      if (bLResult && sPPrinter != null)
      {
        sPOrigPrinter = WordFactory.MyWord.ActivePrinter.ToString();
        bLResult = SetWordPrinter(sPPrinter, bPErrInvPrinter);

        // The flag is set whenever a switch was attempted; the restore below only runs on the
        // printing path, which a false bLResult skips.
        bLPrinterChanged = true;
      }
	
      if (bLResult)
      {
        // PrintOut needs the background flag boxed as object because it is passed by ref.
        object oFPrintBackground = bPPrintBackground;

        try
        {
          log._logger.Debug("Setting 'update fields on print' to false");

          // Field updating at print time is turned off for this printout and the user's own
          // setting put back right after, so printing does not refresh fields such as dates in the
          // report.
          bool bUpdateFieldAtPrint = WordFactory.MyWord.Options.UpdateFieldsAtPrint;

          WordFactory.MyWord.Options.UpdateFieldsAtPrint = false;

          object ocollate = true; // Word option Collate needs always to be true, because otherwise it does not print multiple copies correctly.
          log._logger.Debug("Word option Collate is set to TRUE");

          log._logger.Debug("Number of copies to print: " + oCopies);
          log._logger.Debug("Start actual printing");

          // PrintOut takes its arguments by position: the first is Background, the eighth Copies
          // and the twelfth Collate; every other option is left to Word through oMissing.
          LDocument.PrintOut(ref oFPrintBackground, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref oCopies, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref ocollate, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);

          log._logger.Debug("End actual printing");

          log._logger.Debug("Resetting 'update fields on print' to previous value (" + bUpdateFieldAtPrint + ")");
          // The saved option value is written back before the printer is reset, so both are
          // restored on the success path.
          WordFactory.MyWord.Options.UpdateFieldsAtPrint = bUpdateFieldAtPrint;

          // We must set the printer back to the system previous printer
          if (bLPrinterChanged)
          {
            log._logger.Debug("Resetting printer to session default printer: " + sPOrigPrinter);
            // Restores the printer captured before the switch, so the next print from Word or from
            // this component starts from the session's printer.
            SetWordPrinter(sPOrigPrinter, bPErrInvPrinter);
          }  

          bLResult = true;
        }
        catch (Exception eExc)
        {
          // On failure the printer is still switched back, and the user gets a message that
          // depends on the exception text.
          bLResult = false;
          log._logger.Fatal("Document cannot be printed, message: " + eExc.Message);

          // We must set the printer back to the system previous printer
          if (bLPrinterChanged)
          {
            log._logger.Debug("Resetting printer to session defult printer: " + sPOrigPrinter);
            SetWordPrinter(sPOrigPrinter, bPErrInvPrinter);
          }  

          // An exception message containing "no printer installed" gets its own short message; any
          // other error shows the exception text. Both stay silent in server mode.
          if (eExc.Message.IndexOf("no printer installed") > -1)
          {
            if (!ClsRuntimeMode.ServerMode)
              MessageBox.Show("There is no printer installed", "Impossible to print report", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          }
          else if (!ClsRuntimeMode.ServerMode)
              MessageBox.Show("Unable to print document. Exception: " + eExc.Message, "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }
      else
        bLResult = false;

      // Read-only is switched back on for every outcome, including a failed page setup or printer
      // switch.
      if (bLWasReadOnly)
      {
        ReadOnly.ReadOnlyOn(LDocument);
      }

      // AfterPrint runs only after a successful printout and only when print macros were
      // requested.
      if (bLResult)
        if (bPExecutePrintMacros)
          Macro.ExecuteMacro("AfterPrint");

      return bLResult;
    }

    /// <summary>
    /// Prints a Word document and closes it.
    /// </summary>
    /// <param name="sPFileToPrint">Full path of the document.</param>
    /// <param name="bPPrintBackground">Print in background.</param>
    public void PrintAndCloseDocument(string sPFileToPrint, bool bPPrintBackground)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin PrintAndCloseDocument");
      WordFactory.Init();

      // WordFactory does the printing and closing; this wrapper only makes sure Word is running
      // and times the call.
      WordFactory.PrintAndCloseDocument(sPFileToPrint, bPPrintBackground);
	  
      _stopWatch.Stop();
      log._logger.Debug("End PrintAndCloseDocument    -> DURATION: " + _stopWatch.GetTime());
    }

    /// <summary>
    /// SaveDocument is a wrapper function around the SaveDocumentWithFormat() function. 
    /// The format is determined by the extension (doc or rtf) of the file name.
    /// </summary>
    /// <param name="bPForPacs">An additional file for PACS is also saved.</param>
    /// <param name="sPFileName">Full path of the document.</param>
    /// <param name="bPExecuteMacros">Executes the BeforeSave macro.</param>
    /// <returns>True when the document is saved</returns>
    public bool SaveDocument(bool bPForPacs, string sPFileName, bool bPExecuteMacros)
    {
      // First lets determine if the file name has the .DOC or .RTF substring in it
      // if it is either the substring will remain the .DOC or .RTF will remain as that
      // format of the document.
      string fileFormat = "";
      // Only the four exact-case endings are recognised, and each check overwrites the previous
      // one. A name such as "R1.Doc" leaves the format empty, and DoSaveDocument then derives it
      // from the upper-cased name.
      if (sPFileName.EndsWith(".DOC")) { fileFormat = "DOC"; }
      if (sPFileName.EndsWith(".RTF")) { fileFormat = "RTF"; }
      if (sPFileName.EndsWith(".doc")) { fileFormat = "doc"; }
      if (sPFileName.EndsWith(".rtf")) { fileFormat = "rtf"; }
      return (SaveDocumentWithFormat(bPForPacs, sPFileName, bPExecuteMacros, fileFormat));
    }
							 
    /// <summary>
    /// save the documents in a specific format given as parameter
    /// sPFormat = valid values are "DOC" and "RTF"
    /// </summary>
    public bool SaveDocumentWithFormat(bool bPForPacs, string sPFileName, bool bPExecuteMacros, string sPFormat)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("begin SaveDocumentWithFormat");

      bool bLResult;
      WordFactory.Init();
      //open document, or get already opened documetn
      Word.Document LDocument;
      // The document has to be open already; when the lookup yields null, DoSaveDocument reports a
      // failed save.
      WordFactory.GetDocument(sPFileName, out LDocument);

      //save it
      bLResult = DoSaveDocument(bPExecuteMacros, bPForPacs, sPFileName, sPFormat, LDocument);

      _stopWatch.Stop();
      log._logger.Debug("End SaveDocumentWithFormat    -> DURATION: " + _stopWatch.GetTime());

      return bLResult;
    }

	public int BackgroundPrintingStatus()
	{
		// Returns Word's count of jobs still in the background print queue, or 0 when there is no
		// valid, running Word session, so callers can poll it without starting Word.
		if ((WordFactory.MyWord != null) && (WordFactory.IsWordSessionValid(WordFactory.MyWord)) && (WordFactory.IsWordRunning()))
			return WordFactory.MyWord.BackgroundPrintingStatus;
		else
			return 0;
	}

    //**************************************************************************
    private bool DoSaveDocument(bool bPExecuteMacros, bool bPForPacs, string sPFileName, string sPFormat, Word.Document LDocument)
    {
      // Starts as true; each failing step sets it to false, but the steps after it still run, so a
      // failing template lookup does not stop the save.
      bool bLResult = true;
      // First lets determine if the file name has the .DOC or .RTF substring in it
      // if it is either the substring will remain the .DOC or .RTF will remain as that
      // format of the document.
      string format = sPFormat;
      log._logger.Debug("DoSaveDocument - Entering ...");

      // An empty format is derived from the extension, case-insensitive. Example: "C:\rep\r1.Rtf"
      // gives "RTF" and "r1.iadoc" gives "DOC". Any other extension leaves it empty, so neither
      // save branch below runs.
      if (format == "")
      {
        if (sPFileName.ToUpper().EndsWith(".DOC"))
          format = "DOC";
        else if (sPFileName.ToUpper().EndsWith(".RTF"))
        {
          format = "RTF";
        }
        else if (sPFileName.ToUpper().EndsWith(".IADOC"))
          format = "DOC";
      }

      if (LDocument != null)
      {
        // The document is marked as changed before the BeforeSave macro runs.
        LDocument.Saved = false;

        if (bPExecuteMacros)
        {
          // BeforeSave runs before print preview is closed and before SaveAs2000, so whatever it
          // changes is part of the saved file.
          Macro.ExecuteMacro("BeforeSave");
        }

        closePrintPreview(LDocument);

        Word.Template LTemplate;
        try
        {
          // The attached template is marked as saved so a later close or quit does not ask to save
          // it. A failure only lowers the result; saving continues.
          LTemplate = (Word.Template)LDocument.AttachedTemplate;
          LTemplate.Saved = true;
        }
        catch (Exception e2)
        {
          log._logger.Error(e2, "Unable to get attached template");
          bLResult = false;
        }

        log._logger.Debug("DoSaveDocument - Set Word option 'Allow Fast Save' to false.");
        log._logger.Debug("DoSaveDocument - If you have an error at this point, check if user information are defined in Word options. Check registry key HKEY_CURRENT_USER\\Software\\Microsoft\\Office\\Common\\UserInfo");
        // With fast save off, Word writes the whole file instead of appending changes to it.
        WordFactory.MyWord.Options.AllowFastSave = false;

        // Turn off ReadOnly so we can change page size
        if (ReadOnly.IsReadOnly(LDocument))
        {
          log._logger.Debug("Document is read only");
          // Read-only is switched off here and not switched back within this method, and the
          // document is marked changed again.
          ReadOnly.ReadOnlyOff(LDocument);
          LDocument.Saved = false;
        }

        object oDocName;
        string sLLowerDocumentName = sPFileName.ToLower();
        log._logger.Debug("sLLowerDocumentName: " + sLLowerDocumentName);
        // The save name replaces the last three characters of the given name with the format
        // string. Example: "C:\rep\r1.doc" with format "DOC" becomes "C:\rep\r1.DOC".
        string sLBase = sPFileName.Substring(0, sPFileName.Length - 3);
        oDocName = sLBase + format;

        string pacsFileName = "";
        // The format is compared upper-cased, so the lower-case "rtf" produced by SaveDocument
        // also takes this branch.
        if (format.ToUpper() == "RTF")
        {
          try
          {
            object oSaveFormatRTF = Word.WdSaveFormat.wdFormatRTF;
            // The value set to false goes in the fifth position of SaveAs2000, which Word defines
            // as AddToRecentFiles, so the report stays out of Word's recent-files list.
            object oOpenAttachedTextRTF = false;
            LDocument.SaveAs2000(ref oDocName, ref oSaveFormatRTF, ref WordFactory.oMissing, ref WordFactory.oMissing, ref oOpenAttachedTextRTF, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);
            log._logger.Debug("Document saved as RTF with following filename" + oDocName);

            if (bPForPacs)
            {
              // For RTF the PACS name only gets an "S" appended. Example: "C:\rep\r1.rtf" becomes
              // "C:\rep\r1.rtfS".
              pacsFileName = sPFileName + "S";
            }
          }
          catch (Exception e3)
          {
            log._logger.Fatal(e3, "Unable to save document");
            if (!ClsRuntimeMode.ServerMode) 
              MessageBox.Show("Unable to save report. Exception: " + e3.Message + e3.StackTrace, "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Hand);

            bLResult = false;
          }
        }
        else if (format.ToUpper() == "DOC")
        {
           try
          {
            log._logger.Debug("Before save of document");
            object oSaveFormatDOC;
            object oOpenAttachedTextDOC;

            oSaveFormatDOC = Word.WdSaveFormat.wdFormatDocument;
            oOpenAttachedTextDOC = false;

            LDocument.Saved = false;
            // Saved is cleared again right before SaveAs2000, after the read-only switch and the
            // template step.
            LDocument.SaveAs2000(ref oDocName, ref oSaveFormatDOC, ref WordFactory.oMissing, ref WordFactory.oMissing, ref oOpenAttachedTextDOC, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);
            log._logger.Debug("Document saved as DOC with following filename" + oDocName);
            // File for PACS
            pacsFileName = sPFileName.ToLower().Replace(".doc", ".rtfs");
          }
          catch (Exception e3)
          {
            log._logger.Fatal(e3, "Unable to save document (DOC)");
            if (!ClsRuntimeMode.ServerMode) 
              MessageBox.Show("Unable to save report. Exception: " + e3.Message + e3.StackTrace, "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Hand);

            bLResult = false;
          }
        }

        // The PACS copy is written after the main save, under the name chosen in the branch taken;
        // when neither branch ran, pacsFileName is still empty. Its failure lowers the result but
        // leaves the main file saved.
        if (bPForPacs)
        {
          try
          {
            saveForPacs(pacsFileName, LDocument);
          }
          catch (Exception e5)
          {
            log._logger.Fatal(e5, "Unable to save document for PACS");
            if (!ClsRuntimeMode.ServerMode) 
              MessageBox.Show("Unable to save document for PACS. Exception: " + e5.Message + e5.StackTrace, "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Hand);

            bLResult = false;
          }
        }
      }
      else
      {
        log._logger.Fatal("Unable to save document");
        if (!ClsRuntimeMode.ServerMode)
          MessageBox.Show("Unable to save report.", "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Hand);

        bLResult = false;
      }

      return bLResult;
    }

    /// <summary>
    /// OpenDocument is a wrapper of the more generic function with the same name, using a comma as delimiter.
    /// </summary>
    /// <param name="sPFullPath"> Full Path.</param>
    /// <param name="bPReadOnly">boolean indicating if we read-only indeed or not.</param>
    /// <param name="bPExecuteOnShow">Executes the ddeExecuteOnShow macro after opening.</param>
    /// <returns>Autotexts that need refreshing</returns>
    public string OpenDocument(string sPFullPath, bool bPReadOnly, bool bPExecuteOnShow)
    {
      // Uses a comma as the delimiter between the names of autotexts that need refreshing.
      return (OpenDocument(sPFullPath, bPReadOnly, bPExecuteOnShow, ","));
    }

    /// <summary>
    /// Opens the document (or takes the already opened one), hides hidden text, optionally executes the
    /// ddeExecuteOnShow macro and turns on read-only mode.
    /// </summary>
    /// <param name="sPFullPath"> Full Path.</param>
    /// <param name="bPReadOnly">boolean indicating if we read-only indeed or not.</param>
    /// <param name="bPExecuteOnShow">Executes the ddeExecuteOnShow macro after opening.</param>
    /// <param name="sPDelimiter">Delimiter of the returned autotexts.</param>
    /// <returns>Autotexts that need refreshing</returns>
    public string OpenDocument(string sPFullPath, bool bPReadOnly, bool bPExecuteOnShow, string sPDelimiter)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin OpenDocument");
      WordFactory.Init();

      // First log running OS to make debugging easier
      log._logger.Debug("Running Windows " + System.Environment.OSVersion.Platform.ToString() + " version " + System.Environment.OSVersion.Version.Major.ToString() + "." + System.Environment.OSVersion.Version.Minor.ToString() + " ,Revision " + System.Environment.OSVersion.Version.Revision.ToString() + " , Build " + System.Environment.OSVersion.Version.Build.ToString());
      // Create a string containing the Word version

      log._logger.Debug("Running MS-Word version " + WordFactory.MyWord.Version);

      try
      {
        object oLIFileName;
        object oLReadOnly;
        object oLIConfirmConversions;
        object oLTextEncoding;

        oLIFileName = sPFullPath;
        oLReadOnly = bPReadOnly;
        oLIConfirmConversions = false;
        // The encoding argument is the system's default ANSI code page, which Word uses when it
        // has to convert a text file on opening.
        oLTextEncoding = System.Text.Encoding.Default.CodePage;

        Word.Document LDocument;
        // A path that is already open in Word is reused as is; none of the Open arguments,
        // read-only included, then apply to it.
        if (!WordFactory.GetDocument(sPFullPath, out LDocument))
          LDocument = WordFactory.MyWord.Documents.Open2000(ref oLIFileName, ref WordFactory.oMissing, ref oLReadOnly, ref oLIConfirmConversions, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref oLTextEncoding, ref WordFactory.oMissing);

        // Save Word option for showing hidden text
        WordFactory.bShowHiddenText = WordFactory.MyWord.ActiveWindow.View.ShowHiddenText;
        // The saved value lives in a static WordFactory field and CloseNamedDocument puts it back.
        // Opening a second document before closing the first overwrites it with the false value
        // this method sets.
        log._logger.Debug("Word option ShowHiddenText is saved (" + WordFactory.bShowHiddenText + ")");

        // Set Word option to don't show hidden text
        WordFactory.MyWord.ActiveWindow.View.ShowHiddenText = false;

        // After the on-show macro, names starting with "__V" in any case also get the footer
        // macro; for example "__v123.doc" does. A name shorter than three characters makes
        // Substring throw, which ends in the catch with an empty result.
        if (bPExecuteOnShow)
        {
          Macro.ExecuteMacro("ddeExecuteOnShow.Main");

          string lfileName = LDocument.Name;
          if (lfileName.ToUpper().Substring(0, 3) == "__V")
            Macro.ExecuteMacro("ddeAddFooter.Main");
        }

        // Turn on ReadOnly
        if (bPReadOnly)
          ReadOnly.ReadOnlyOn(LDocument);

        // The cursor is placed in the body before the autotexts are read, so the document is left
        // ready for typing.
        PutCursorInBody(LDocument);

        AutoTexts _autoText = AutoTexts.GetInstance(LDocument);

        // Get the autotexts that are out of sync, separated by the given delimiter.
        string Linternalelements = _autoText.GetAutoTexts(true, sPDelimiter);
        
        log._logger.Debug("Following autotexts need refreshing: " + Linternalelements);

        _stopWatch.Stop();
        log._logger.Debug("End OpenDocument    -> DURATION: " + _stopWatch.GetTime());
        return Linternalelements;
      }
      catch (Exception eExc)
      {
        // Any failure, including opening the file, returns the same empty string as a document
        // with nothing to refresh.
        log._logger.Fatal(eExc, "Document cannot be opened. Exception: " + eExc.Message + eExc.StackTrace);
        return "";
      }
    }
    #endregion

    #region Report and document management

    /// <summary>
    /// PRE: Given document filename. 
    /// POST: The file is retrieved and closed. 
    /// </summary>
    /// <param name="sPFileName">The filename of the document to close if found.</param>
    public void CloseNamedDocument(string sPFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin CloseNamedDocument with following document: " + sPFileName);

      // A path containing "DICTATION" in any case is passed to Init and looked up in the dictation
      // session rather than the main Word session. Example: "C:\Dictation\d1.doc" goes to the
      // dictation session.
      WordFactory.Init(sPFileName.ToUpper().IndexOf("DICTATION") >= 0 ? sPFileName : string.Empty);

      Word.Document LDocument;

      // The document is closed without saving, so any unsaved change is discarded; callers have to
      // save first.
      object oLSavechangesbeforeclose = Word.WdSaveOptions.wdDoNotSaveChanges;
      WordFactory.GetDocument(sPFileName, out LDocument, sPFileName.ToUpper().IndexOf("DICTATION") >= 0 ? WordFactory.MyPhilipsSession : WordFactory.MyWord); 
      if (LDocument != null)
      {
        try
        {
          // Set Word option to show/don't show hidden text to before document was opened
          log._logger.Debug("Word option ShowHiddenText is restored to its original value: " + WordFactory.bShowHiddenText);

          // ActiveWindow needs at least one open document, so the hidden-text setting is only
          // restored when the main session still has one.
          if (WordFactory.MyWord.Documents.Count > 0)
            WordFactory.MyWord.ActiveWindow.View.ShowHiddenText = WordFactory.bShowHiddenText;

          // Turn off ReadOnly so we are sure to close the document
          if (ReadOnly.IsReadOnly(LDocument)) ReadOnly.ReadOnlyOff(LDocument);

          // Read-only is lifted first so Close is not blocked by the document's protection state.
          LDocument.Close(ref oLSavechangesbeforeclose, ref WordFactory.oMissing, ref WordFactory.oMissing);
        }
        catch (Exception eExc)
        {
          log._logger.Error(eExc, "Unable to close report");
        }
      }

      _stopWatch.Stop();
      log._logger.Debug("End CloseNamedDocument    -> DURATION: " + _stopWatch.GetTime());
    }

    /// <summary>
    /// Returns the text of the full report, of the body and conclusion, or of the conclusion only.
    /// The document is opened read-only when it is not open yet.
    /// </summary>
    /// <param name="sPFileName">Full path of the document.</param>
    /// <param name="iPViewMode">Part of the report to return (see ReportPart).</param>
    /// <param name="sPConclusion">Name of the conclusion chapter.</param>
    /// <returns>Text of the requested part</returns>
    public string GetTextFromDocument(string sPFileName, int iPViewMode, string sPConclusion)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin GetTextFromDocument");

      Word.Document LDocument;
      bool bLResult = true;
      string sLText = "";

      WordFactory.Init(sPFileName.ToUpper().IndexOf("DICTATION") >= 0 ? sPFileName : string.Empty);

      // Word is hidden while the document may be opened and selected; its earlier visibility is
      // put back at the end.
      bool bLWordVisible = WordFactory.MyWord.Visible;
      WordFactory.MyWord.Visible = false;

      if (!WordFactory.GetDocument(sPFileName, out LDocument, sPFileName.ToUpper().IndexOf("DICTATION") >= 0 ? WordFactory.MyPhilipsSession : WordFactory.MyWord))
      {
        log._logger.Debug("Begin open document: " + sPFileName);
        // An unopened file is opened through OpenDocumentAutoFormat; if that fails, no text is
        // read and the empty string is returned.
        bLResult = WordFactory.OpenDocumentAutoFormat(sPFileName, true, out LDocument);
        log._logger.Debug("End open document: " + sPFileName);
      }

      if (bLResult)
      {
        // Protection is lifted so the content can be selected; afterwards form-field protection is
        // applied whatever kind of protection the document had before.
        bool bLWasProtected = ProtectedDocument.IsDocumentProtected(LDocument);
        if (bLWasProtected)
          ProtectedDocument.Unprotect(LDocument);

        switch ((ReportPart)iPViewMode)
        {
          case ReportPart.FullReport:
            log._logger.Debug("Getting document content: FullReport");
            // The full report is read through a whole-content selection; when that yields nothing,
            // the plain Content.Text is taken instead.
            LDocument.Content.Select();
            Word.Selection LSelection = LDocument.Application.Selection;
            sLText = WordFactory.GetTextOfSelection(LSelection);
            if (sLText.Length <= 0)
            {
              log._logger.Debug("sLText not filled in. LDocument.Content.Text will be taken.");
              sLText = LDocument.Content.Text;
            }
            break;

          case ReportPart.BodyAndConlusion:
            log._logger.Debug("Getting document content: BodyAndConclusion");
            sLText = ReportParts.GetBodyAsString(LDocument, true);
            break;

          case ReportPart.Conclusion:
            log._logger.Debug("Getting document content: Conclusion");
            sLText = ReportParts.GetConclusionAsString(LDocument, sPConclusion);
            break;
        }

        if (bLWasProtected)
          ProtectedDocument.ProtectFormFields(LDocument);
      }

      WordFactory.MyWord.Visible = bLWordVisible;

      _stopWatch.Stop();
      log._logger.Debug("End GetTextFromDocument    -> DURATION: " + _stopWatch.GetTime());

      return sLText;
    }

    /// <summary>
    /// Shows the watermark shapes in the primary header that belong to iPWatermark and hides the others:
    /// 1: PRELIMINARY, 2: VALIDATED, 3: NOTVALIDATED.
    /// </summary>
    /// <param name="iPWatermark">Number of the watermark.</param>
    /// <param name="wordDocument">Instance of the report.</param>
    public void ChangeDocumentWatermark(int iPWatermark, Word.Document wordDocument)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      WordFactory.Init();

      // Screen updating is off while shapes change and is restored on both the success and the
      // error path.
      bool bLScreenUpdating = WordFactory.MyWord.ScreenUpdating;
      WordFactory.MyWord.ScreenUpdating = false;

      log._logger.Debug("Begin ChangeWatermark");

      if (wordDocument != null)
      {
        bool bLWasProtected = ProtectedDocument.IsDocumentProtected(wordDocument);
        bool bLUnprotected = false;
        // Whether the protection was form-fields-only is read before unprotecting, because it
        // decides which protection is put back afterwards.
        bool bLFormFieldsProtection = wordDocument.ProtectionType == Word.WdProtectionType.wdAllowOnlyFormFields;

        if (bLWasProtected)
          bLUnprotected = ProtectedDocument.Unprotect(wordDocument);

        try
        {
          Word.WdViewType LViewType = WordFactory.MyWord.ActiveWindow.View.Type;
          // Print layout view is used for the shape changes; the previous view type is put back
          // after them.
          WordFactory.MyWord.ActiveWindow.View.Type = Word.WdViewType.wdPrintView;

          // Only shapes in the primary header of the first section are handled; other sections and
          // first-page or even-page headers keep their watermarks.
          foreach (Word.Shape LShape in wordDocument.Sections[1].Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Shapes)
          {
            string sLShapeName = LShape.Name;
            log._logger.Debug("Name of shape: " + sLShapeName);

            if (LShape.Type == Office.MsoShapeType.msoPicture)
            {
              // Only pictures with a watermark or mixed color type qualify. Example: iPWatermark =
              // 2 shows VALIDATED and VALIDATED2 and hides the PRELIMINARY and NOTVALIDATED pairs;
              // any number outside 1 to 3, such as 0, hides all six.
              if (LShape.PictureFormat.ColorType == Office.MsoPictureColorType.msoPictureWatermark || LShape.PictureFormat.ColorType == Office.MsoPictureColorType.msoPictureMixed)
              {
                if (sLShapeName == "PRELIMINARY" || sLShapeName == "PRELIMINARY2")
                {
                  LShape.Visible = iPWatermark == 1 ? Office.MsoTriState.msoTrue : Office.MsoTriState.msoFalse;
                  log._logger.Debug("Put shape " + sLShapeName + " visible: " + LShape.Visible);
                }
                else if (sLShapeName == "VALIDATED" || sLShapeName == "VALIDATED2")
                {
                  LShape.Visible = iPWatermark == 2 ? Office.MsoTriState.msoTrue : Office.MsoTriState.msoFalse;
                  log._logger.Debug("Put shape " + sLShapeName + " visible: " + LShape.Visible);
                }
                else if (sLShapeName == "NOTVALIDATED" || sLShapeName == "NOTVALIDATED2")
                {
                  LShape.Visible = iPWatermark == 3 ? Office.MsoTriState.msoTrue : Office.MsoTriState.msoFalse;
                  log._logger.Debug("Put shape " + sLShapeName + " visible: " + LShape.Visible);
                }
              }
            }
          }

          // The active pane moves to the current page header and then back, so it ends on the main
          // document.
          wordDocument.ActiveWindow.ActivePane.View.SeekView = Word.WdSeekView.wdSeekCurrentPageHeader;
          wordDocument.ActiveWindow.ActivePane.View.SeekView = Word.WdSeekView.wdSeekMainDocument;

          if (bLWasProtected)
          {
            // Password protection is put back only when unprotecting succeeded and the earlier
            // protection was not forms-only; every other case gets form-field protection.
            if (bLUnprotected && !bLFormFieldsProtection)
              ProtectedDocument.ProtectDocumentWithPassword(wordDocument);
            else
              ProtectedDocument.ProtectFormFields(wordDocument);
          }

          // Marked as saved so the watermark change on its own does not leave the document flagged
          // as modified.
          wordDocument.Saved = true;
          WordFactory.MyWord.ActiveWindow.View.Type = LViewType;
          WordFactory.MyWord.ScreenUpdating = bLScreenUpdating;
        }
        catch (Exception eExc)
        {
          log._logger.Error(eExc, "Unable to change watermark. Exception: " + eExc.Message);
          WordFactory.MyWord.ScreenUpdating = bLScreenUpdating;
          return;
        }
      }
      else
      {
        log._logger.Debug("Unable to change watermark. Variable wordDocument is null.");
        log._logger.Fatal("Unable to change watermark.");
        if (!ClsRuntimeMode.ServerMode)
          MessageBox.Show("Unable to change watermark. The document cannot be accessed.", "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }

      _stopWatch.Stop();
      log._logger.Debug("End ChangeWatermark    -> DURATION: " + _stopWatch.GetTime());
    }

    /// <summary>
    /// Changes the watermark of the named document, opening it when needed.
    /// </summary>
    public void ChangeWatermark(int iPWatermark, string sPFileName)
    {
      WordFactory.Init();

      Word.Document LDocument;
      // When the file is not open it is opened; if opening fails the error is logged and
      // ChangeDocumentWatermark reports a null document itself.
      if (!WordFactory.GetDocument(sPFileName, out LDocument))
      {
        log._logger.Debug("Open document with name: " + sPFileName);
        if (!WordFactory.OpenDocumentAutoFormat(sPFileName, false, out LDocument))
          log._logger.Error("Unable to open document with name: " + sPFileName);
      }

      ChangeDocumentWatermark(iPWatermark, LDocument);
    }

    public void GetBodyAndSaveInFile(string sPSource, string sPDestination)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin GetBodyAndSaveInFile");

      WordFactory.Init();
      // ReportParts reads the body of the source document and writes it to the destination path.
      ReportParts.GetBodyAndSaveInFile(sPSource, sPDestination);

      _stopWatch.Stop();
      log._logger.Debug("End GetBodyAndSaveInFile    -> DURATION: " + _stopWatch.GetTime());
    }

    public void ReadOnlyOn(string sPFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin ReadOnlyOn");

      WordFactory.Init();
      Word.Document LDocument;
      // The document must already be open; it is looked up by full path and not opened here.
      WordFactory.GetDocument(sPFileName, out LDocument);
      ReadOnly.ReadOnlyOn(LDocument);

      _stopWatch.Stop();
      log._logger.Debug("End ReadOnlyOn    -> DURATION: " + _stopWatch.GetTime());
    }

    public void PlaceCursorAtBodyBookmark(string sPFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin PlaceCursorAtBodyBookmark");

      WordFactory.Init();
      Word.Document LDocument;
      WordFactory.GetDocument(sPFileName, out LDocument);
      // Only moves the cursor; the document is looked up among open documents and not opened.
      PutCursorInBody(LDocument);

      _stopWatch.Stop();
      log._logger.Debug("End PlaceCursorAtBodyBookmark    -> DURATION: " + _stopWatch.GetTime());
    }
    #endregion

    #region Word session

    /// <summary>
    /// Closes MS Word when no other documents than the reporting files are open, or when bPForceToClose is set.
    /// </summary>
    public bool CloseWord(string sPReportingFiles, bool bPForceToClose)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      bool bLDummy = false;

      log._logger.Debug("Begin CloseWord");

      try
      {
        // Marking Normal.dot as saved keeps Quit from stopping on a save prompt. It has its own
        // try because MyWord may be null or disconnected at this point.
        WordFactory.MyWord.NormalTemplate.Saved = true;
      }
      catch
      {
        log._logger.Debug("Unable to set property NormalTemplate.Saved to True when closing Word");
      }

      // Only a valid, running main session is closed; without one there is nothing to close and
      // true is returned.
      if ((WordFactory.MyWord != null) && (WordFactory.IsWordSessionValid(WordFactory.MyWord)) && (WordFactory.IsWordRunning()))
      {
        try
        {
          // Word is quit when no other documents stand in the way, as judged by
          // isWordHiddenAllowed, or when the caller forces it. bLDummy only takes the unused
          // more-than-one-document flag.
          if (isWordHiddenAllowed(sPReportingFiles, out bLDummy) || bPForceToClose)
          {
            try
            {
              // Embedded resources are unloaded before Quit, and the reference is dropped
              // afterwards so later checks see no main session.
              WordFactory.UnloadEmbeddedRessources();
              ((Word._Application)WordFactory.MyWord).Quit(ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);
              WordFactory.MyWord = null;

              _stopWatch.Stop();
              log._logger.Debug("End CloseWord    -> DURATION: " + _stopWatch.GetTime());
              return true;
            }
            catch (Exception eExc)
            {
              log._logger.Error(eExc, "Unable to close MsWord");
              if (!ClsRuntimeMode.ServerMode)
                MessageBox.Show("Unable to close Microsoft Word. Exception: " + eExc.Message + eExc.StackTrace, "Error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Hand);
              return false;
            }
          }

          log._logger.Debug("Unable to close MsWord because there are still documents open");
          return false;
        }
        catch (Exception eExc)
        {
          log._logger.Error(eExc, "Unable to close MsWord. Problem in condition 'isWordHiddenAllowed(sPReportingFiles, out bLDummy) || bPForceToClose'");
          return false;
        }
      }
      else
      {
        log._logger.Debug("No need to close MsWord, it was not open");
        _stopWatch.Stop();
        log._logger.Debug("End CloseWord    -> DURATION: " + _stopWatch.GetTime());
        return true;
      }
    }

    public bool ClosePhilipsSession()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin ClosePhilipsSession");

      // Unlike CloseWord, there is no check for open documents: the dictation session is quit
      // whenever it is valid, and the field cleared.
      if ((WordFactory.MyPhilipsSession != null) && (WordFactory.IsWordSessionValid(WordFactory.MyPhilipsSession)))
      {
        try
        {
          ((Word._Application)WordFactory.MyPhilipsSession).Quit(ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);
          WordFactory.MyPhilipsSession = null;

          _stopWatch.Stop();
          log._logger.Debug("End ClosePhilipsSession    -> DURATION: " + _stopWatch.GetTime());
          return true;
        }
        catch (Exception eExc)
        {
          log._logger.Error(eExc, "Unable to close MsWord for Philips session");
          if (!ClsRuntimeMode.ServerMode)
            MessageBox.Show("Unable to close Microsoft Word. Exception: " + eExc.Message + eExc.StackTrace, "Error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return false;
        }
      }
      else
      {
        log._logger.Debug("No need to close Philips Word session, it was not open");
        _stopWatch.Stop();
        log._logger.Debug("End ClosePhilipsSession    -> DURATION: " + _stopWatch.GetTime());
        return true;
      }
    }

    public int GetProcessIDFromWordApplication()
    {
      // Looks up the process of the main Word session held by WordFactory.
      return GetProcessIDFromWordApplication(WordFactory.MyWord);
    }

    /// <summary>
    /// Finds the process id of a Word instance by giving its main window a unique caption.
    /// </summary>
    /// <param name="PWord">Word instance.</param>
    /// <returns>Process id, 0 when not found</returns>
    public static int GetProcessIDFromWordApplication(Word.Application PWord)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin GetProcessIDFromWordApplication");

      int iLProcessId = 0;

      if ((PWord != null) && (WordFactory.IsWordSessionValid(PWord)))
      {
        // The caption is set to a fresh GUID so that exactly this Word's main window, of window
        // class "OpusApp", can be found by title. The finally puts the original caption back even
        // if the lookup fails.
        string sLOriginalCaption = PWord.Caption;
        string sLUniqueCaption = Guid.NewGuid().ToString();
        PWord.Caption = sLUniqueCaption;

        try
        {
          int iLWindowHandle = (int)WindowsFunctions.FindWindowTitleLike(sLUniqueCaption, "OpusApp");
          // A zero handle means the window was not found, and the process id stays 0; 0 is also
          // returned for a null or invalid session.
          if (iLWindowHandle != 0)
            WindowsFunctions.GetWindowThreadProcessId(iLWindowHandle, ref iLProcessId);
        }
        catch (Exception eExc)
        {
          log._logger.Error(eExc, "Unable to find Word window and get Process ID");
        }
        finally
        {
          PWord.Caption = sLOriginalCaption;
        }
      }

      _stopWatch.Stop();
      log._logger.Debug("End GetProcessIDFromWordApplication    -> DURATION: " + _stopWatch.GetTime());

      return iLProcessId;
    }

    public void UpdateDateTimeFields(string sPFullPath)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin UpdateFields");

      WordFactory.Init();
      try
      {
        Word.Document LDocument;
        // Only an already open document is updated; an unopened path silently does nothing.
        if (WordFactory.GetDocument(sPFullPath, out LDocument))
        {
          AutoTexts _autoText = AutoTexts.GetInstance(LDocument);
          _autoText.UpdateDateTimeFields();
        }

        _stopWatch.Stop();
        log._logger.Debug("End UpdateFields   -> DURATION: " + _stopWatch.GetTime());
      }
      catch (Exception eExc)
      {
        log._logger.Fatal(eExc, "Unable to update fields. Exception: " + eExc.Message + eExc.StackTrace);
      }
    }

    public void MinimizeWord()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      WordFactory.Init();
      // Word is made visible in every case, but minimized only when it has no open documents.
      WordFactory.MyWord.Visible = true;

      try
      {
        Word.Application LWord = WordFactory.MyWord.Application;
        if (LWord.Documents.Count == 0)
          LWord.WindowState = Word.WdWindowState.wdWindowStateMinimize;

        _stopWatch.Stop();
        log._logger.Debug("End MinimizeWord    -> DURATION: " + _stopWatch.GetTime());
      }
      catch (Exception eExc)
      {
        log._logger.Error(eExc, "Unable to put MsWord minimized");
      }
    }

    /// <summary>
    /// Disables a number of shortcuts on the first command bar and hides a number of items of the menu bar.
    /// </summary>
    public void DisableWordMenus()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      WordFactory.Init();

      log._logger.Debug("Begin DisableWordMenus");

      try
      {
        // Controls on the first command bar whose ids are in the list are disabled. A failure here
        // ends the method before any menu item is hidden and skips the duration log.
        Office.CommandBarControls LControls = WordFactory.MyWord.CommandBars[1].Controls;
        foreach (Office.CommandBarControl LControl in LControls)
        {
          int iLId = LControl.Id;
          if (iLId == 2520 || iLId == 23 || iLId == 3 || iLId == 2521 || iLId == 21 || iLId == 19)
          {
            log._logger.Debug("Control with tooltip: " + LControl.TooltipText + " will be disabled");
            LControl.Enabled = false;
          }
        }
      }
      catch
      {
        log._logger.Error("Unable to put menubar shortcuts disabled.");
        return;
      }

      try
      {
        // Each id is searched recursively through the menu bar and its submenus and hidden. The
        // first failure, including an id that is not found, stops the loop for the remaining ids.
        int[] menuItemIds = new int[] { 18, 23, 106, 3, 748, 3823, 4, 30095, 109 };
        Office.CommandBar LMenuBar = WordFactory.MyWord.CommandBars["Menu Bar"];
        foreach (int menuItemId in menuItemIds)
        {
          log._logger.Debug("Looking for control with ID: " + menuItemId);
          object oId = menuItemId;
          object oRecursive = true;
          Office.CommandBarControl LControl = LMenuBar.FindControl(WordFactory.oMissing, oId, WordFactory.oMissing, WordFactory.oMissing, oRecursive);
          LControl.Visible = false;
        }
      }
      catch
      {
        log._logger.Error("Unable to put menu items hidden.");
        return;
      }

      _stopWatch.Stop();
      log._logger.Debug("End DisableWordMenus    -> DURATION: " + _stopWatch.GetTime());
    }

    public void EnableWordMenus()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      WordFactory.Init();

      log._logger.Debug("Begin EnableWordMenus");

      try
      {
        Office.CommandBar LFirstBar = WordFactory.MyWord.CommandBars[1];
        Office.CommandBar LMenuBar = WordFactory.MyWord.CommandBars["Menu Bar"];
        LFirstBar.Enabled = true;
        // Reset restores the default controls of both bars, which undoes the disabling and hiding
        // done by DisableWordMenus.
        LFirstBar.Reset();
        LMenuBar.Enabled = true;
        LMenuBar.Reset();
      }
      catch (Exception eExc)
      {
        log._logger.Error(eExc, "Unable to enable word menus.");
        return;
      }

      _stopWatch.Stop();
      log._logger.Debug("End EnableWordMenus    -> DURATION: " + _stopWatch.GetTime());
    }

    public bool IsWordRunning()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin IsWordRunning");

      // No Init call here, so asking whether Word runs does not start it.
      bool bLResult = WordFactory.IsWordRunning();

      _stopWatch.Stop();
      log._logger.Debug("End IsWordRunning    -> DURATION: " + _stopWatch.GetTime());

      return bLResult;
    }

    public bool IsWordVisible()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin IsWordVisible");

      // Unlike IsWordRunning, Init is called before Visible is read.
      WordFactory.Init();
      bool bLResult = WordFactory.MyWord.Visible;

      _stopWatch.Stop();
      log._logger.Debug("End IsWordRunning    -> DURATION: " + _stopWatch.GetTime());

      return bLResult;
    }

    public void ArrangeWord()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin ArrangeWord");

      WordFactory.Init();
      // The window arrangement is done by Addenda.
      Addenda.ArrangeWord();

      _stopWatch.Stop();
      log._logger.Debug("End ArrangeWord    -> DURATION: " + _stopWatch.GetTime());
    }

    public void MaximizeWord()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      WordFactory.Init();

      log._logger.Debug("Begin MaximizeWord");

      try
      {
        WordFactory.MyWord.Application.WindowState = Word.WdWindowState.wdWindowStateMaximize;
      }
      catch (Exception eExc)
      {
        log._logger.Error(eExc, "Unable to put MsWord maximized");
        return;
      }

      _stopWatch.Stop();
      log._logger.Debug("End MaximizeWord    -> DURATION: " + _stopWatch.GetTime());
    }
    #endregion

    #region Statistics

    /// <summary>
    /// GetStatisticalInformation function
    /// Returns the number of characters, characters with spaces, words and lines
    /// </summary>
    /// <param name="sPFileName">Full path of the document.</param>
    /// <returns>Delimited statistics</returns>
    public string GetStatisticalInformation(string sPFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin GetStatisticalInformation");

      WordFactory.Init();

      Word.Document LDocument;
      WordFactory.GetDocument(sPFileName, out LDocument);

      try
      {
        Word.WdStatistic nbOfWords = Word.WdStatistic.wdStatisticWords;
        Word.WdStatistic nbOfLines = Word.WdStatistic.wdStatisticLines;
        Word.WdStatistic nbOfChars = Word.WdStatistic.wdStatisticCharacters;
        Word.WdStatistic nbOfCharsWithSpaces = Word.WdStatistic.wdStatisticCharactersWithSpaces;
        // Each statistic is computed over the whole document by a separate ComputeStatistics call.
        int bodyNbOfWords = LDocument.ComputeStatistics(nbOfWords, ref WordFactory.oMissing);
        int bodyNbOfLines = LDocument.ComputeStatistics(nbOfLines, ref WordFactory.oMissing);
        int bodyNbOfChars = LDocument.ComputeStatistics(nbOfChars, ref WordFactory.oMissing);
        int bodyNbOfCharsWithSpaces = LDocument.ComputeStatistics(nbOfCharsWithSpaces, ref WordFactory.oMissing);

        _stopWatch.Stop();
        log._logger.Debug("End GetStatisticalInformation    -> DURATION: " + _stopWatch.GetTime());

        // Example: 120 characters, 140 with spaces, 25 words and 3 lines give
        // "**120**140**25**3**". Any failure returns "".
        return "**" + bodyNbOfChars + "**" + bodyNbOfCharsWithSpaces + "**" + bodyNbOfWords + "**" + bodyNbOfLines + "**";
      }
      catch (Exception eExc)
      {
        log._logger.Error(eExc, "Unable to get statistical information");
        return "";
      }
    }
    #endregion

    #region Miscellaneous

    /// <summary>
    /// Start Word
    /// </summary>
    public void StartWord()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin StartWord");
      
      // Only calls Init, which creates or connects the main Word session.
      WordFactory.Init();

      _stopWatch.Stop();
      log._logger.Debug("End StartWord    -> DURATION: " + _stopWatch.GetTime());
    }
    public void ActivateWord()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin ActivateWord");

      WordFactory.Init();
      try
      {
        WordFactory.MyWord.Visible = true;
        // The window titled with the active document's name is brought to the front; with no open
        // document, ActiveDocument throws and the error is logged.
        WindowsFunctions.PutWordOnTop(WordFactory.MyWord.ActiveDocument.Name);
      }
      catch (Exception eExc)
      {
        log._logger.Error(eExc, "Unable to put MsWord active");
        return;
      }

      _stopWatch.Stop();
      log._logger.Debug("End ActivateWord    -> DURATION: " + _stopWatch.GetTime());
    }

    public string GetUserTemplatePath()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin GetUserTemplatePath");

      WordFactory.Init();

      string sTemplateLocation;
      // Word's configured user templates folder, the same folder CreateNewDocument names when a
      // template is not found.
      sTemplateLocation = WordFactory.MyWord.Options.get_DefaultFilePath(Word.WdDefaultFilePath.wdUserTemplatesPath);

      _stopWatch.Stop();
      log._logger.Debug("End GetUserTemplatePath    -> DURATION: " + _stopWatch.GetTime());

      return sTemplateLocation;
    }

    public string GetStartUpPath()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin GetStartUpPath");
      WordFactory.Init();

      string sTemplateLocation;
      // Word's startup folder; ConvertDocToPDF looks for PDFMaker.dot here, and the embedded
      // template is written here.
      sTemplateLocation = WordFactory.MyWord.Options.get_DefaultFilePath(Word.WdDefaultFilePath.wdStartupPath);

      _stopWatch.Stop();
      log._logger.Debug("End GetStartUpPath    -> DURATION: " + _stopWatch.GetTime());

      return sTemplateLocation;
    }

    public bool RemoveHiddenText(string sPFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin RemoveHiddenText");

      WordFactory.Init();
      Word.Document PDocument;
      bool ok = false;
      
      WordFactory.GetDocument(sPFileName, out PDocument);
      try
      {
        // Returns false when the replacement throws; the error is only logged at debug level.
        ok = HiddenText.ReplaceHiddenText(PDocument);
      }
      catch (Exception)
      {
        log._logger.Debug("Error in function RemoveHiddenText");
      }

      _stopWatch.Stop();
      log._logger.Debug("End RemoveHiddenText    -> DURATION: " + _stopWatch.GetTime());
      return ok;
    }

    public bool SetWordState(bool bPVisible, string sPReportingFiles, bool bPForceHidden)
    {
      try
      {
        StopWatch _stopWatch = new StopWatch();
        _stopWatch.Start();

        log._logger.Debug("Begin SetWordState");

        WordFactory.Init();

        bool bLResult = true;
        bool bLIsMoreFiles = false;

        // Showing Word is always allowed; hiding needs isWordHiddenAllowed to agree or
        // bPForceHidden to be set.
        if (bPVisible == false)
        {
          bLResult = isWordHiddenAllowed(sPReportingFiles, out bLIsMoreFiles);
        }

        
        if (bLResult || bPForceHidden)
        {
          try
          {
            WordFactory.MyWord.Visible = bPVisible;
          }
          catch (Exception eExc)
          {
            log._logger.Error(eExc, "Unable to change MsWord state");
            return (bLIsMoreFiles);
          }
        }
        else
        {
          log._logger.Debug("It was not allowed to put MsWord hidden because documents were open.");
        }

        _stopWatch.Stop();
        log._logger.Debug("End SetWordState    -> DURATION: " + _stopWatch.GetTime());

        // The return value is the more-than-one-document flag, not whether the state changed.
        // Example: hiding with two documents, one not in the list, and a single winword process
        // leaves Word visible and returns true.
        return (bLIsMoreFiles);
      }
      catch (Exception ex)
      {
        log._logger.Fatal(ex, "Unable to change MsWord state");
        return false;
      }
    }

    public void FinishOnlineDictation()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin FinishOnlineDictation");
      WordFactory.Init();

      // Stop macro (ends speech recognition).
      try
      {
        // RunOld runs the named command in the dictation session. Each call has its own try, so a
        // failed stop does not prevent the document from being closed.
        WordFactory.MyPhilipsSession.RunOld("Stop_");
        log._logger.Debug("Stop_ executed successfully");
      }
      catch (Exception ex)
      {
        log._logger.Warn(ex, "Unable to execute Stop_ macro.");
      }

      // Close the document so further speech directed to Word cannot type into document.
      try
      {
        WordFactory.MyPhilipsSession.RunOld("FileClose");
        log._logger.Debug("FileClose executed successfully");
      }
      catch (Exception ex)
      {
        log._logger.Warn(ex, "Unable to execute FileClose macro.");
      }

      // Disable the cancel button.
      WindowsFunctions.DisableCancelButton();

      _stopWatch.Stop();
      log._logger.Debug("End FinishOnlineDictation    -> DURATION: " + _stopWatch.GetTime());    
    }

    public void GetWordVersion(out int VersionNr,out string VersionCommonName,out string BuildNr,out string BuildInfo)
    {
      WordFactory.Init();
      // The version details come from WordFactory; Init makes sure there is a session to ask.
      WordFactory.GetWordVersion(out VersionNr, out VersionCommonName, out BuildNr, out BuildInfo);    
    }

    /// <summary>
    /// CopyToClipboard for testing purposes!
    /// </summary>
    public void CopyToClipboard()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin CopyToClipboard");

      WordFactory.Init();

      // Field codes are turned off so the copied text holds field results; the copy replaces
      // whatever the clipboard held.
      WordFactory.MyWord.ActiveWindow.View.ShowFieldCodes = false;
      WordFactory.MyWord.Selection.WholeStory(); // First select the whole document.
      WordFactory.MyWord.Selection.Copy(); // Copy selection into clipboard. 

      _stopWatch.Stop();
      log._logger.Debug("End CopyToClipboard    -> DURATION: " + _stopWatch.GetTime());
    }

    #region FindWindowTitle

    public int FindWindowTitleLike(string WindowTitle, string ClassName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin FindWindowTitleLike");

      IntPtr handleWindow = WindowsFunctions.FindWindowTitleLike(WindowTitle, ClassName);

      _stopWatch.Stop();
      log._logger.Debug("End FindWindowTitleLike    -> DURATION: " + _stopWatch.GetTime());

      // The handle is returned as an int; GetProcessIDFromWordApplication treats 0 from the same
      // helper as "not found".
      return (int)handleWindow;
    }

    #endregion

    #region ConvertFile an my other versioning routines

    public void ConvertFile(string sPSource, string sPDestination, string convertTo)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin ConvertFile");

      WordFactory.Init();
      // Versioning converts the source file into the format named by convertTo and writes it to
      // the destination path.
      Versioning.ConvertFile(sPSource, sPDestination, convertTo);

      _stopWatch.Stop();
      log._logger.Debug("End ConvertFile    -> DURATION: " + _stopWatch.GetTime());
    }

    //***************************************************************************
    // GetStandardText() - Gets the standard texts stored in the open document.
    //***************************************************************************

    public string GetStandardText()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin GetStandardText");
      WordFactory.Init();

      // The standard texts are read by StandardTexts; Init makes sure Word is running first.
      string stdtxt = StandardTexts.GetStandardText();

      _stopWatch.Stop();
      log._logger.Debug("End GetStandardText    -> DURATION: " + _stopWatch.GetTime());

      return stdtxt;
    }

    public bool SaveNewStdTxt(string sPDocName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin SaveNewStdTxt");

      WordFactory.Init();

      // StandardTexts stores the standard text under the given document name and reports success.
      bool bResult = StandardTexts.SaveNewStdTxt(sPDocName);

      _stopWatch.Stop();
      log._logger.Debug("End SaveNewStdTxt    -> DURATION: " + _stopWatch.GetTime());

      return bResult;
    }

    #endregion

    #region AutoTexts

    public void UpdateAutoTexts(string sPAutoTextNames, string sPAutoTexts, int iLNumberOfAutoTexts, string sPFileName, bool bPUnlinkingNeeded)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin UpdateAutoTexts");

      WordFactory.Init();
      Word.Document LDocument;
      WordFactory.GetDocument(sPFileName, out LDocument);
      if (LDocument != null)
      {
        AutoTexts _autoText = AutoTexts.GetInstance(LDocument);

        _autoText.UpdateAutotexts(sPAutoTextNames, sPAutoTexts, iLNumberOfAutoTexts, bPUnlinkingNeeded);
        // After the update, the cursor is placed in the body of Word's active document, which need
        // not be the document named by sPFileName.
        PutCursorInBody(this.ActiveDocument);
      }
      else
      {
        log._logger.Fatal("Unable to update autotexts because document with name: " + sPFileName + " cannot be found");
        if (!ClsRuntimeMode.ServerMode)
          MessageBox.Show("Unable to update autotexts because document with name: " + sPFileName + " cannot be found", "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Hand);

        return;
      }

      _stopWatch.Stop();
      log._logger.Debug("End UpdateAutoTexts    -> DURATION: " + _stopWatch.GetTime());
    }
    public string GetAutoTexts(string sPFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin GetAutoTexts");

      WordFactory.Init();
      Word.Document LDocument;
      WordFactory.GetDocument(sPFileName, out LDocument);

      AutoTexts _autoText = AutoTexts.GetInstance(LDocument);
      // Passes true, the same flag OpenDocument uses, so only the autotexts needing a refresh are
      // listed.
      string Linternalelements = _autoText.GetAutoTexts(true);

      _stopWatch.Stop();
      log._logger.Debug("End UpdateAutoTexts    -> DURATION: " + _stopWatch.GetTime());

      return Linternalelements;
    }

    #endregion

    #region Manage references

    /// <summary>
    /// CreateTableWithStatuses function.
    /// Creates the table with the status history in the document, opening it when needed.
    /// </summary>
    /// <param name="sPStatusHistory">Status history.</param>
    /// <param name="sPFileName">Full path of the document.</param>
    public void CreateTableWithStatuses(string sPStatusHistory, string sPFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("begin CreateTableWithStatuses");
      WordFactory.Init();
      bool bLResult = true;

      Word.Document LDocument;
      if (!(WordFactory.GetDocument(sPFileName, out LDocument)))
      {
        log._logger.Debug("Open document with name: " + sPFileName);
        // An unopened file is opened first; if opening fails, no table is created.
        bLResult = WordFactory.OpenDocumentAutoFormat(sPFileName, false, out LDocument);
      }

      if (bLResult)
      {
        DoCreateTableWithStatuses(LDocument, sPStatusHistory);
      }

      _stopWatch.Stop();
      log._logger.Debug("End CreateTableWithStatuses    -> DURATION: " + _stopWatch.GetTime());
    }

    /// <summary>
    /// InsertStatusLine function.
    /// Inserts a status line in the document, opening it when needed.
    /// </summary>
    public void InsertStatusLine(string sPStatusName, string sPPhysician, string sPStatusText, string sPPhysicianText, string sPStatusDateTime, string sPFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Start insert status lines with following dataStatus name = " + sPStatusName + "Physician = " + sPPhysician + "Status text = " + sPStatusText + "Physician text = " + sPPhysicianText + "Status date/time = " + sPStatusDateTime);
      WordFactory.Init();

      bool bLResult = true;

      Word.Document LDocument;
      if (!(WordFactory.GetDocument(sPFileName, out LDocument)))
      {
        log._logger.Debug("Open document with name: " + sPFileName);
        bLResult = WordFactory.OpenDocumentAutoFormat(sPFileName, false, out LDocument);
      }

      if (bLResult)
      {
        // The arguments are passed in a different order than received: physician and physician
        // text come before status name and status text.
        DoInsertStatusLine(LDocument, sPPhysician, sPPhysicianText, sPStatusName, sPStatusText, sPStatusDateTime);
      }

      _stopWatch.Stop();
      log._logger.Debug("End insert status lines with following varsStatus name = " + sPStatusName + "Physician = " + sPPhysician + "Status text = " + sPStatusText + "Physician text = " + sPPhysicianText + "    -> DURATION: " + _stopWatch.GetTime());
    }

    #endregion

    #region Compare and versioning of documents

    public void CopyContentsBetweenWordDocs(string sPOriginalFileName, string sPDestinationFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin CopyContentsBetweenWordDocs");

      // Init gets the original path when it contains "DICTATION", so the dictation session is
      // available for the lookup below.
      WordFactory.Init(sPOriginalFileName.ToUpper().IndexOf("DICTATION") >= 0 ? sPOriginalFileName : string.Empty);

      Word.Document LDocumentOrigin;
      // The source is always looked up in the dictation session, whatever its name, and copied
      // through the system clipboard, replacing its contents.
      if (WordFactory.GetDocument(sPOriginalFileName, out LDocumentOrigin, WordFactory.MyPhilipsSession))
      {
        try
        {
          LDocumentOrigin.Content.Select();
          log._logger.Debug("CopyContentsBetweenWordDocs: Copy into clipboard (ClipboardManip class is NOT used)");
          WordFactory.MyPhilipsSession.Selection.Copy();
          Word.Document LDocumentDestination;

          if (WordFactory.GetDocument(sPDestinationFileName, out LDocumentDestination))
          {
            log._logger.Debug("Before putting cursor in body.");
            // The destination, looked up in the main session, gets the cursor in its body so the
            // paste lands there.
            PutCursorInBody(LDocumentDestination);
            try
            {
              WordFactory.MyWord.Selection.Paste();
              log._logger.Debug("CopyContentsBetweenWordDocs: Clear the Windows clipboard");	
              try
              {
                // After pasting, the dictation session is hidden; a failure here is only logged.
                WordFactory.MyPhilipsSession.Visible =  false;
              }
              catch
              {
                log._logger.Debug("Impossible to set Philips Dictation session invisible.");
              }
            }
            catch
            {
              log._logger.Debug("Impossible to paste the contents of original document.");
            }
          }
          else
            log._logger.Debug("No text inserted in document ( " + sPDestinationFileName + " ) because document cannot be found.");
        }
        catch
        {
          log._logger.Debug("Impossible to copy the contents of original document.");
        }
      }
      else
        log._logger.Debug("No text copied from document ( " + sPOriginalFileName + " ) because document cannot be found.");

      _stopWatch.Stop();
      log._logger.Debug("End CopyContentsBetweenWordDocs    -> DURATION: " + _stopWatch.GetTime());
    }
    #endregion

    #region General insertion of reporting documents

    public void InsertTextAtCursorLocation(string text)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin InsertTextAtCursorLocation");

      // Inserted after the current selection of the main session, with no Init, so Word must
      // already be running; Word extends the selection over the new text.
      WordFactory.MyWord.Selection.InsertAfter(text);

      _stopWatch.Stop();
      log._logger.Debug("End InsertTextAtCursorLocation    -> DURATION: " + _stopWatch.GetTime());
    }

    public bool InsertBookmarkAtCursorLocation(string bookMark)
    {
      bool returnValue = false;
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin InsertBookmarkAtCursorLocation");

      try
      {
        object oSelection = WordFactory.MyWord.ActiveDocument.Application.Selection;
        // The bookmark covers the current selection of the active document. The sort and hidden
        // settings only change how Word lists bookmarks.
        WordFactory.MyWord.ActiveDocument.Bookmarks.Add(bookMark, ref oSelection);
        WordFactory.MyWord.ActiveDocument.Bookmarks.DefaultSorting = Word.WdBookmarkSortBy.wdSortByName;
        WordFactory.MyWord.ActiveDocument.Bookmarks.ShowHidden = false;
        returnValue = true;
      }
      catch (Exception e)
      {
        // Any error, for example with no open document, is logged and the method returns false.
        log._logger.Error(e.ToString());
      }
      finally
      {
        _stopWatch.Stop();
        log._logger.Debug("End InsertBookmarkAtCursorLocation    -> DURATION: " + _stopWatch.GetTime());
      }

      return returnValue;
    }
    #endregion

    #region Apnot functionality
    /// <summary>
    /// Performs procedure ddeInsertIndicationOnEdit from wordfordhooks.doc
    /// </summary>
    /// <param name="sPFileName">Full path of the document.</param>
    public void InsertIndicationOnEdit(string sPFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin InsertIndicationOnEdit");

      WordFactory.Init();
      Word.Document LDocument;
      WordFactory.GetDocument(sPFileName, out LDocument);
		
      // The macro runs in Word's current context; the document lookup above does not activate it.
      Macro.ExecuteMacro("ddeInsertIndicationOnEdit");

      _stopWatch.Stop();
      log._logger.Debug("End InsertIndicationOnEdit    -> DURATION: " + _stopWatch.GetTime());
    }

    /// <summary>
    /// Inserts laboratory results at the cursor. Results starting with "TABLE:" are inserted as a table.
    /// </summary>
    /// <param name="sPLaboResults">Laboratory results.</param>
    /// <param name="sPFileName">Full path of the document.</param>
    public void InsertLaboResults(string sPLaboResults, string sPFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin InsertLaboResults");
      log._logger.Debug("InsertLaboResults - Parameter sPLaboResults: " + sPLaboResults);
      log._logger.Debug("InsertLaboResults - Parameter sPFileName: " + sPFileName);

      try
      {
        TopicItem topicItem = new TopicItem();
        WordFactory.Init();

        // Results that do not start with "TABLE:" are inserted as plain text.
        if (sPLaboResults.StartsWith("TABLE:", StringComparison.Ordinal))
        {
          topicItem.InsertTable(sPLaboResults);
        }
        else
        {
          WordFactory.MyWord.Selection.InsertAfter(sPLaboResults);
        }
      }
      catch (Exception ex)
      {
        log._logger.Debug("Error in InsertLaboResults - Exception: " + ex.Message);
      }
      _stopWatch.Stop();
      log._logger.Debug("End InsertLaboResults    -> DURATION: " + _stopWatch.GetTime());
    }

    /// <summary>
    /// Insert topic item text into the report document, opening the document when needed.
    /// </summary>
    /// <param name="topicItemText">Text of the topic item.</param>
    /// <param name="fileName">Full path of the document.</param>
    public void InsertTopicItem(string topicItemText, string fileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin InsertTopicItem");
      log._logger.Debug("InsertTopicItem - Parameter topicItemText: " + topicItemText);
      log._logger.Debug("InsertTopicItem - Parameter fileName: " + fileName);

      // An empty text inserts nothing. No Init is called here, so Word must already be running.
      if (topicItemText == "")
      {
        return;
      }
      try
      {
        TopicItem topicItem = new TopicItem();

        Word.Document report;
        if (!WordFactory.GetDocument(fileName, out report))
        {
          // An unopened file is opened before the text is inserted; errors from here on are only
          // logged at debug level.
          WordFactory.OpenDocumentAutoFormat(fileName, false, out report);
        }
        topicItem.InsertTopicItemText(topicItemText, report);
      }
      catch (Exception ex)
      {
        log._logger.Debug("Error in InsertTopicItem - Exception: " + ex.Message);
      }

      _stopWatch.Stop();
      log._logger.Debug("End InsertTopicItem    -> DURATION: " + _stopWatch.GetTime());
    }


    public void InsertFile(string fileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin InsertFile");

      WordFactory.Init();

      // The file is inserted by WordFactory at the current position in Word.
      WordFactory.InsertFile(fileName);

      _stopWatch.Stop();
      log._logger.Debug("End InsertFile    -> DURATION: " + _stopWatch.GetTime());
    }

    public void InsertFileAtEnd(string fileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin InsertFileAtEnd");

      WordFactory.Init();

      // Same as InsertFile, but WordFactory appends the file at the end of the document.
      WordFactory.InsertFileAtEnd(fileName);

      _stopWatch.Stop();
      log._logger.Debug("End InsertFileAtEnd    -> DURATION: " + _stopWatch.GetTime());

    }
    #endregion

    #region Code only used by Impax
    public void SetServerMode(bool mode)
    {
      log._logger.Debug("Begin SetServerMode");
      // Server mode suppresses every message box this class would show, so errors then only reach
      // the log.
      ClsRuntimeMode.ServerMode = mode;
      log._logger.Debug("End SetServerMode") ;    
    }

    public void SetUseVBA_AutotextsProcessing(bool useVBA)
    {
	    log._logger.Debug("Begin SetUseVBA_AutotextsProcessing");
	    // When set, UnlinkAllFields runs a VBA macro instead of the C# AutoTexts code, and InitWrd
	    // writes the embedded template to Word's startup folder.
	    ClsRuntimeMode.UseVBA_AutotextsProcessing = useVBA;
	    log._logger.Debug("End SetUseVBA_AutotextsProcessing");
    }

    public void SetUseVBA_IsPatientAutotextDynamic(bool isPatientAutotextDynamic)
    {
      log._logger.Debug("Begin SetUseVBA_IsPatientAutotextDynamic");
      // Stored in ClsRuntimeMode for the autotext code to read.
      ClsRuntimeMode.UseVBA_IsPatientAutotextDynamic = isPatientAutotextDynamic;
      log._logger.Debug("End SetUseVBA_IsPatientAutotextDynamic");
    }

    public void SetDirectoryForTempWordDocs(string DirectoryForTempWordDocs)
    {
      log._logger.Debug("Begin SetDirectoryForTempWordDocs");
      // Stored in ClsRuntimeMode for later use and logged.
      ClsRuntimeMode.DirectoryForTempWordDocs = DirectoryForTempWordDocs;
      log._logger.Debug("DirectoryForTempWordDocs = " + ClsRuntimeMode.DirectoryForTempWordDocs);
      log._logger.Debug("End SetDirectoryForTempWordDocs");
    }

    public string GetOMSMessage()
    {
      log._logger.Debug("Begin GetOMSMessage");
      log._logger.Debug("Message for OMS: " + ClsReport.OMS_Message);
      return ClsReport.OMS_Message;
    }
    #endregion

    #region WLP2


    // inserts dalmetro images inside the word document

    public int IncludeImages()
    {
      // Counts every INCLUDEPICTURE field handled, whether or not its image was found.
      int count = 0;
      // have to traverse the fields in headers/footers
      // as well

      bool success = true;       // will go false if any qdimage insert fails.

      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      string fileName;  // fn of image to insert
      object oRange; // anchor range for inserting inline picture
      object oTrue = true;
      object oFalse = false;



      log._logger.Debug("Begin IncludeImages");

      WordFactory.Init();

      // headers
      foreach (Word.Section curSection in WordFactory.MyWord.ActiveDocument.Sections)
      {
        foreach (Word.HeaderFooter header in curSection.Headers)
        {
          if (header.Exists)
          {
            Word.Fields headerFields = header.Range.Fields;
            // Fields are walked from last to first because deleting one shifts the indexes of
            // those after it; Word collections start at 1.
            for (int iField = headerFields.Count; iField >= 1; iField--)
            {
              Word.Field imageField = headerFields[iField];
              if (imageField.Type == Word.WdFieldType.wdFieldIncludePicture)
              {
                imageField.Select();
                // The field's range is captured before the field is deleted, and the picture is
                // then inserted at that range.
                oRange = imageField.InlineShape.Range;

                // The linked file name is remapped to Word's template folders when a file with the
                // same name exists there.
                fileName = GetImagePath(imageField.LinkFormat.SourceFullName);
                imageField.Delete();
                // The picture is embedded, not linked: LinkToFile is false and SaveWithDocument
                // true. A missing file leaves the field deleted with no picture in its place.
                if (System.IO.File.Exists(fileName))
                  header.Range.InlineShapes.AddPicture(fileName, ref oFalse, ref oTrue, ref oRange);
                else
                {
                  success = false;
                  log._logger.Error("IncludeImages(): " + fileName + " could not be retrieved.");
                }
                count++;
              }
            } // end foreach
          }  // end if exists
        } // end foreach 
      } // end foreach
	
      // main document body
      Word.Fields bodyFields = WordFactory.MyWord.ActiveDocument.Fields;
      // Document.Fields covers only the main text story, which is why headers and footers are
      // handled in their own loops.
      for (int iField = bodyFields.Count; iField >= 1; iField--)
      {
        Word.Field imageField = bodyFields[iField];
        if (imageField.Type == Word.WdFieldType.wdFieldIncludePicture)
        {
          imageField.Select();
          oRange = imageField.InlineShape.Range;


          fileName = GetImagePath(imageField.LinkFormat.SourceFullName);
          imageField.Delete();
          if (System.IO.File.Exists(fileName))
            WordFactory.MyWord.ActiveDocument.InlineShapes.AddPicture(fileName, ref oFalse, ref oTrue, ref oRange);
          else
          {
            success = false;
            log._logger.Error("IncludeImages(): " + fileName + " could not be retrieved.");
          }
          count++;
        }
      }
		

      // Handle footers.
      foreach (Word.Section curSection in WordFactory.MyWord.ActiveDocument.Sections)
      {
        foreach (Word.HeaderFooter curFooter in curSection.Footers)
        {
          if (curFooter.Exists)
          {
            Word.Fields footerFields = curFooter.Range.Fields;
            for (int iField = footerFields.Count; iField >= 1; iField--)
            {
              Word.Field imageField = footerFields[iField];
              if (imageField.Type == Word.WdFieldType.wdFieldIncludePicture)
              {
                imageField.Select();
                oRange = imageField.InlineShape.Range;


                fileName = GetImagePath(imageField.LinkFormat.SourceFullName);
                imageField.Delete();

                if (System.IO.File.Exists(fileName))
                  curFooter.Range.InlineShapes.AddPicture(fileName,
                                                          ref oFalse, ref oTrue, ref oRange);
                else
                {
                  success = false;
                  log._logger.Error("IncludeImages(): " + fileName +
                               " could not be retrieved.");
                }
                count++;
              }
            } // end foreach
          }  // end if exists
        } // end foreach footers
      } // end foreach Section	

      _stopWatch.Stop();
      log._logger.Debug("End IncludeImages    -> DURATION: " + _stopWatch.GetTime());

      // Example: three fields whose files all exist return 3; if one file is missing, the other
      // two are still replaced but -1 is returned.
      if (success)
        return count;
      else
        return -1;
    }


    public string GetImagePath(string fn_o)
    {
      string path;
      string file;

      Word.Options woptions = WordFactory.MyWord.Options;

      string path_templates = woptions.get_DefaultFilePath(Word.WdDefaultFilePath.wdUserTemplatesPath);
      string path_graphics = woptions.get_DefaultFilePath(Word.WdDefaultFilePath.wdWorkgroupTemplatesPath);

      // When neither template folder exists, the original path is returned unchanged.
      if (!Directory.Exists(path_templates) && !Directory.Exists(path_graphics))
        return fn_o;

      FileInfo fi = new FileInfo(fn_o);
      // A path without a file name, such as "C:\img\", is returned unchanged.
      if (fi.Name == null || fi.Name.Length == 0)
        return fn_o;

      // The user templates folder is tried first. Example: "D:\old\logo.bmp" becomes "<user
      // templates>\logo.bmp" when that file exists there; otherwise the workgroup folder is tried,
      // and failing both the original path is kept.
      if (Directory.Exists(path_templates))
      {
        path = path_templates;
        file = path + "\\" + fi.Name;
        if (File.Exists(file))
          return file;
      }

      if (Directory.Exists(path_graphics))
      {
        path = path_graphics;
        file = path + "\\" + fi.Name;
        if (File.Exists(file))
          return file;
      }

      return fn_o;
    }
    #endregion

    #region PDF-Maker
    /// <summary>
    /// ConvertDocToPDF function
    /// Calls the 'ConvertToPDF' Macro in PDFMaker.dot and converts the WORD-Document to a PDF.
    /// The file PDFMaker.dot has to be in the StartUp Directory.
    /// </summary>
    /// <param name="sPDocFilename">
    /// path of a doc file
    /// </param>
    /// <returns>True when PDFMaker.dot was found</returns>
    public bool ConvertDocToPDF(string sPDocFilename)
    {
      string sLdocFileonly = "";
      // Keeps only the part after the last backslash. Example: "C:\rep\a.doc" gives "a.doc", later
      // used to close the document.
      sLdocFileonly = sPDocFilename.Substring(sPDocFilename.LastIndexOf(@"\") + 1);

      log._logger.Debug("Starting ConvertDocToPDF");

      if (System.IO.File.Exists(GetStartUpPath() + "\\PDFMaker.dot"))
      {
        log._logger.Debug("PDFMaker.dot exists");

        WordFactory.Init();

        string sLpdfFile = "";
        // Example: "C:\rep\A.DOC" gives "C:\rep\A.pdf". A name without ".doc" makes IndexOf return
        // -1, and Substring then throws out of this method.
        sLpdfFile = sPDocFilename.Substring(0, sPDocFilename.ToUpper().IndexOf(".DOC")) + ".pdf";
        // An existing PDF of that name is deleted before the macro runs, so the file found
        // afterwards comes from this conversion.
        if (System.IO.File.Exists(sLpdfFile))
          System.IO.File.Delete(sLpdfFile);

        Word.Document LDocument;
        WordFactory.GetDocument(sPDocFilename, out LDocument);

        // User interface must be taken out of macro from PDFMaker.dot
        Macro.ExecuteMacro("ConvertToPDF");

        // The document is closed without saving by file name only, and true is returned whether or
        // not the macro succeeded.
        CloseNamedDocument(sLdocFileonly);
        return true;
      }
      else
      {
        log._logger.Debug("Impossible to find " + GetStartUpPath() + "\\PDFMaker.dot");

        return false;
      }
    }
    #endregion


    #region Table of contents

    public void UpdateTOC(string sPDocFilename)
    {
      log._logger.Debug("Begin UpdateTOC");

      WordFactory.Init();

      Word.Document LDocument;
      WordFactory.GetDocument(sPDocFilename, out LDocument);

      // Only the first table of contents is updated; the document must contain at least one.
      LDocument.TablesOfContents[1].Update();

      log._logger.Debug("End UpdateTOC");
    }


    /// <summary>
    /// this function is used in Manager Diagnostic Report
    /// generates a table of contests inthe word document
    /// </summary>
    /// <param name="fileName">Full path of the document.</param>
    public void GenerateTableOfContents(string fileName)
    {

      WordFactory.Init();

      Word.Document LDocument;
      if (WordFactory.GetDocument(fileName, out LDocument))
      {
        // The table covers heading styles of levels 1 to 4, with hyperlinks and right-aligned page
        // numbers.
        object useHeadingStyles = true;
        object upperHeadingLevel = 1;
        object lowerHeadingLevel = 4;
        object rightAlignPageNumbers = true;
        object includePageNumbers = true;
        object addedStyles = "";
        object useHyperlinks = true;
        object hidePageNumbersInWeb = true;
        // The table is inserted at the current selection of the main session, so the caller has to
        // place the cursor first. An unopened file gets nothing.
        LDocument.TablesOfContents.Add2000(
          WordFactory.MyWord.Selection.Range, ref useHeadingStyles, ref upperHeadingLevel, ref lowerHeadingLevel, ref WordFactory.oMissing, ref WordFactory.oMissing, ref rightAlignPageNumbers, ref includePageNumbers, ref addedStyles, ref useHyperlinks, ref hidePageNumbersInWeb);
        LDocument.TablesOfContents[1].TabLeader = Word.WdTabLeader.wdTabLeaderDots;
        LDocument.TablesOfContents.Format = Word.WdTocFormat.wdTOCClassic;

      }
    }

    #endregion

    #region Addenda, macros and protection

    public bool InsertAddendum(string sPAddendum, string sPReport)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin InsertAddendum");

      WordFactory.Init();

      // Addenda inserts the addendum file into the report and returns whether it succeeded.
      bool result = Addenda.InsertAddendum(sPAddendum, sPReport);

      _stopWatch.Stop();
      log._logger.Debug("End InsertAddendum    -> DURATION: " + _stopWatch.GetTime());

      return result;
    }

    public string CreateAddendum(string sPAddendumTemplatePath, string sPAddendumDocumentPath)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin CreateAddendum");

      WordFactory.Init();

      // Addenda builds the addendum from the template and returns its file name.
      string sLAddendumFileName = Addenda.CreateAddendum(sPAddendumTemplatePath, sPAddendumDocumentPath);

      _stopWatch.Stop();
      log._logger.Debug("End CreateAddendum    -> DURATION: " + _stopWatch.GetTime());

      return sLAddendumFileName;
    }

    public void MergeAddendum(string sPFormat, string sPParam, string sPAddendumFileName, string sPReportFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin MergeAddendum");

      WordFactory.Init();
      // The merge itself is done by Addenda, with the format and parameter passed through.
      Addenda.MergeAddendum(sPFormat, sPParam, sPAddendumFileName, sPReportFileName);

      _stopWatch.Stop();
      log._logger.Debug("End MergeAddendum    -> DURATION: " + _stopWatch.GetTime());
    }

    /// <summary>
    /// MoveModule function
    /// Note: the «Trust access to VBA project object model» in the «Macro Security» section of the Word options must be set for this macro to function!
    /// </summary>
    /// <param name="sourceFile">Source document file name</param>
    /// <param name="targetFile">Target document file name</param>
    /// <param name="moduleName">Name of the module</param>
    /// <returns>True when the module is moved</returns>
    public bool MoveModule(string sourceFile, string targetFile, string moduleName)
    {
      WordFactory.Init();
      
      bool result = true;
      Word.Document sFile;
      // it should be open so that when it is changed, Word has the latest version of the code ...
      result = WordFactory.OpenDocumentAutoFormat(sourceFile, false, out sFile);

      if (result)
      {
        Word.Document tFile;
        // it should be opened so that when it is changed, Word has the latest version of the code ...
        result = WordFactory.OpenDocumentAutoFormat(targetFile, false, out tFile);

        if (result)
        {
          // Both documents are then closed through CloseNamedDocument, which discards unsaved
          // changes, so nothing in this method saves them.
          result = Macro.MoveModule(sFile, tFile, moduleName);
          
          CloseNamedDocument(sourceFile);
          CloseNamedDocument(targetFile);
        }
      }

      return result;
    }

    /// <summary>
    /// RenameMacro function
    /// Note: the «Trust access to VBA project object model» in the «Macro Security» section of the Word options must be set for this macro to function!
    /// </summary>
    /// <param name="fileName">Document file name</param>
    /// <param name="from">Current module name</param>
    /// <param name="to">New module name</param>
    /// <returns>True when the module is renamed</returns>
    public bool RenameMacro(string fileName, string from, string to)
    {
      WordFactory.Init();

      log._logger.Debug("Renaming autonew in file: " + fileName);

      bool result = false;
      Word.Document file;
      bool fileSetToReadOnly = false;

      // Get file attributes from disk, and set readonly flag to false
      FileAttributes baseFileAttributes = File.GetAttributes(fileName);
      // A read-only file on disk is made writable so Save can write it. Example: a ReadOnly file
      // is set to Normal and, once the rename is done, set to ReadOnly again.
      if ((baseFileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
      {
        File.SetAttributes(fileName, FileAttributes.Normal);
        fileSetToReadOnly = true;
      }

      // Macro renaming
      if (WordFactory.OpenDocumentAutoFormat(fileName, false, out file))
      {
        result = Macro.RenameModule(file, from, to);
        // Saved before closing, because CloseNamedDocument closes without saving.
        file.Save();
        CloseNamedDocument(fileName);

        // Set file back to readonly
        if (fileSetToReadOnly)
        {
          File.SetAttributes(fileName, FileAttributes.ReadOnly);
          fileSetToReadOnly = false;
        }
      }
      return result;
    }

    /// <summary>
    /// GetUnusedAutoTexts function
    /// Will list the names of all unused autotexts in the currently open Word document
    /// </summary>
    /// <param name="sPFileName">Full path of the document.</param>
    /// <returns>Names of the unused autotexts</returns>
    public string GetUnusedAutoTexts(string sPFileName)
    {
      WordFactory.Init();

      Word.Document LDocument;
      WordFactory.GetDocument(sPFileName, out LDocument);

      AutoTexts _autoText = AutoTexts.GetInstance(LDocument);
      // The unused autotexts of the open document are listed by AutoTexts.
      return _autoText.GetUnusedAutoTexts();
    }

    /// <summary>
    /// RemoveUnusedAutoTexts function
    /// Will delete all unused autotexts in the currently open Word document, from the
    /// list provided. Return True if operation successfull, False otherwise.
    /// </summary>
    public bool RemoveUnusedAutoTexts(string sPFileName, string sPAutotextsToRemove)
    {
      WordFactory.Init();

      Word.Document LDocument;
      WordFactory.GetDocument(sPFileName, out LDocument);

      AutoTexts _autoText = AutoTexts.GetInstance(LDocument);
      // AutoTexts removes the unused ones among those named in sPAutotextsToRemove and reports
      // success.
      return _autoText.RemoveUnusedAutoTexts(sPAutotextsToRemove);
    }

    /// <summary>
    /// Opens the target file, executes the given macro in it and closes the file.
    /// </summary>
    /// <param name="targetFile">Document file name</param>
    /// <param name="MacroToExecute">Name of the macro</param>
    /// <returns>True when the macro is executed</returns>
    public bool Assign_Shortcuts(string targetFile, string MacroToExecute)
    {
      WordFactory.Init();

      bool result = true;
      Word.Document tFile;
      // it should be opened so that when it is changed, Word has the latest version of the code ...
      result = WordFactory.OpenDocumentAutoFormat(targetFile, false, out tFile);

      if (result)
      {
        ((Word._Document)tFile).Activate();
        result = ExecuteMacro(MacroToExecute);
        CloseNamedDocument(targetFile);
      }

      return result;
    }
    /// <summary>
    /// Remove_Reference function
    /// Note: the «Trust access to VBA project object model» in the «Macro Security» section of the Word options must be set for this macro to function!
    /// </summary>
    /// <param name="sPFileName">Document file name</param>
    /// <param name="sPReferenceToRemove">Reference to remove</param>
    /// <param name="bPRemoveAllBrokenRef">Removes all broken references</param>
    /// <returns>True when the reference is removed</returns>
    public bool Remove_Reference(string sPFileName, string sPReferenceToRemove, bool bPRemoveAllBrokenRef)
    {
      // Every exception, including reading the attributes of a missing file, ends in the catch and
      // returns false.
      try
      {
        bool result = false;
        WordFactory.Init();

        log._logger.Debug("Remove reference from file: " + sPFileName);

        Word.Document file;
        bool fileSetToReadOnly = false;

        // Get file attributes from disk, and set readonly flag to false
        FileAttributes baseFileAttributes = File.GetAttributes(sPFileName);
        if ((baseFileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
        {
          File.SetAttributes(sPFileName, FileAttributes.Normal);
          fileSetToReadOnly = true;
        }

        // Remove references
        if (WordFactory.OpenDocumentAutoFormat(sPFileName, false, out file))
        {
          result = Macro.Remove_Broken_References(file, sPReferenceToRemove, bPRemoveAllBrokenRef);
          // The file is saved only when the references were removed, and closed either way.
          if (result)
            file.Save();
          CloseNamedDocument(sPFileName);

          // Set file back to readonly
          if (fileSetToReadOnly)
          {
            File.SetAttributes(sPFileName, FileAttributes.ReadOnly);
            fileSetToReadOnly = false;
          }
        }
        return result;
      }
      catch (Exception eExc)
      {
        log._logger.Debug("Unable to remove broken references");
        log._logger.Debug(eExc.Message + " " + eExc.StackTrace);
        return (false);  // Operation unsucessful!
      }
    }

    /// <summary>
    /// Insert_New_Hooks function
    /// Note: the «Trust access to VBA project object model» in the «Macro Security» section of the Word options must be set for this macro to function!
    /// </summary>
    /// <param name="sourceFile">Source document file name</param>
    /// <param name="targetFile">Target document file name</param>
    /// <param name="moduleName">Name of the module</param>
    /// <returns>True when the hooks are inserted</returns>
    public bool Insert_New_Hooks(string sourceFile, string targetFile, string moduleName)
    {
      WordFactory.Init();
      
      bool result = true;
      Word.Document sFile;
      // it should be open so that when it is changed, Word has the latest version of the code ...
      result = WordFactory.OpenDocumentAutoFormat(sourceFile, false, out sFile);

      if (result)
      {
        Word.Document tFile;
        // it should be opened so that when it is changed, Word has the latest version of the code ...
        result = WordFactory.OpenDocumentAutoFormat(targetFile, false, out tFile);

        if (result)
        {
          result = Macro.Insert_New_Hooks(sFile, tFile, moduleName);
          // The target is saved only when the hooks were inserted. Afterwards every loaded
          // template is marked as saved so closing Word later does not prompt for them.
          if (result)
            tFile.Save();

          CloseNamedDocument(sourceFile);
          CloseNamedDocument(targetFile);

          foreach (Word.Template template in WordFactory.MyWord.Templates)
            template.Saved = true;
        }
      }
      return result;
    }

    /// <summary>
    /// Protect procedure
    /// Locks the form fields of the document.
    /// </summary>
    public void Protect(string sPFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin Protect");

      WordFactory.Init();

      Word.Document LDocument;
      // Only an already open document is protected; form fields stay editable.
      if (WordFactory.GetDocument(sPFileName, out LDocument))
        ProtectedDocument.ProtectFormFields(LDocument);
      else
        log._logger.Error("Unable to protect document. Document could not be found.");

      _stopWatch.Stop();
      log._logger.Debug("End Protect    -> DURATION: " + _stopWatch.GetTime());
    }

    /// <summary>
    /// Unprotect procedure
    /// Unlocks the document. 
    /// </summary>
    public void Unprotect(string sPFileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin Unprotect");
      
      WordFactory.Init();

      Word.Document LDocument;
      // Only an already open document is unprotected; otherwise the error is logged.
      if (WordFactory.GetDocument(sPFileName, out LDocument))
        ProtectedDocument.Unprotect(LDocument);
      else
        log._logger.Error("Unable to unprotect document. Document is no longer open.");

      _stopWatch.Stop();
      log._logger.Debug("End Unprotect    -> DURATION: " + _stopWatch.GetTime());
    }

    /// <summary>
    ///  Determines if the open document is protected.
    ///  Returns false when the document is not open.
    /// </summary>
    /// <param name="fileName">Caller is expected to pass in an opened document name.</param>
    /// <returns>returns a boolean indicating the protection state of the passed in doc.</returns>
    public bool IsDocumentProtected(string fileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin IsDocumentProtected");
      WordFactory.Init();

      Word.Document LDocument;
      // A document that is not open gives false, the same as an unprotected one.
      if (WordFactory.GetDocument(fileName, out LDocument))
      {
        bool isDoc = ProtectedDocument.IsDocumentProtected(LDocument);

        _stopWatch.Stop();
        log._logger.Debug("End IsDocumentProtected    -> DURATION: " + _stopWatch.GetTime());

        return isDoc;
      }
      else
      {
        log._logger.Error("Unable to get protection state. Document is no longer open.");
        return (false);
      }
    }

    /// <summary>
    /// SpeechPostProcess method
    /// Post-processes recognized speech; the document protection is lifted temporarily.
    /// </summary>
    /// <param name="sPFileName">Full path of the document.</param>
    /// <param name="iPWindowHandle">Window handle.</param>
    public void SpeechPostProcess(string sPFileName, int iPWindowHandle)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin SpeechPostProcess");

      bool wasProtected = false;

      WordFactory.Init();

      Word.Document LDocument;
      if (WordFactory.GetDocument(sPFileName, out LDocument))
      {
        // Protection is lifted before post-processing so the speech functions can change the text.
        wasProtected = ProtectedDocument.IsDocumentProtected(LDocument);
        if (wasProtected)
        {
          ProtectedDocument.Unprotect(LDocument);
        }
      }

      // Post-processing runs even when the document was not found, using the given window handle.
      SpeechFunctions speechFunctions = new SpeechFunctions(iPWindowHandle);
      speechFunctions.SpeechPostProcess();

      // The document is looked up again after post-processing, and the cursor is put back in its
      // body.
      if (WordFactory.GetDocument(sPFileName, out LDocument))
      {
        PutCursorInBody(LDocument);
      }

      if (wasProtected)
      {
        // Form-field protection is put back whatever kind of protection the document had before.
        ProtectedDocument.ProtectFormFields(LDocument);
      }

      _stopWatch.Stop();
      log._logger.Debug("End SpeechPostProcess    -> DURATION: " + _stopWatch.GetTime());
    }
    #endregion

    #region Extraction
    /// <summary>
    /// Extracts the XML of the given file.
    /// </summary>
    /// <param name="fileName">Full path of the document.</param>
    public void ExtractXML(string fileName)
    {    
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin ExtractXML");
      WordFactory.Init();

      // Versioning extracts the XML of the given file.
      Versioning.ExtractXML(fileName);

      _stopWatch.Stop();
      log._logger.Debug("End ExtractXML    -> DURATION: " + _stopWatch.GetTime());    
    }

    public void ExtractBody(string fileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin ExtractBody");
      WordFactory.Init();

      // Versioning extracts the body of the given file.
      Versioning.ExtractBody(fileName);

      _stopWatch.Stop();
      log._logger.Debug("End ExtractBody    -> DURATION: " + _stopWatch.GetTime());      
    }

    public void ExtractAddenda(string fileName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin ExtractAddenda");
      WordFactory.Init();

      // Versioning extracts the addenda of the given file.
      Versioning.ExtractAddenda(fileName);
      
      _stopWatch.Stop();
      log._logger.Debug("End ExtractAddenda    -> DURATION: " + _stopWatch.GetTime());
    }

    public void ParseDbCheckToolResultFile(string fileName, string tempFile, string keyToFind)
    {
      // No Init and no logging: the file is parsed by Misc, without Word.
      Misc.ParseDbCheckToolResultFile(fileName, tempFile, keyToFind);
    }

    #endregion

    #region Topic Items

    public void LoopInfoFields(int handle, string documentName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();


      log._logger.Debug("Begin LoopInfoFields");
      Word.Document LDocument;

      // No Init here; an unopened document is opened before the info fields are looped.
      if (!WordFactory.GetDocument(documentName, out LDocument))
      {
        WordFactory.OpenDocumentAutoFormat(documentName, false, out LDocument);
      }


      // TopicItem works on the document together with the given window handle.
      TopicItem topicItem = new TopicItem(handle, LDocument);
      topicItem.LoopInfoFields();

      _stopWatch.Stop();
      log._logger.Debug("End LoopInfoFields    -> DURATION: " + _stopWatch.GetTime());
    }

    public void CleanUpTopicItem(int handle, string documentName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin CleanUpTopicItem");

      // First we remove the hidden autotext, so we do not pick up the topictext here
      WordFactory.SearchAndDeleteText("$*£");

      Word.Document LDocument;

      if (!WordFactory.GetDocument(documentName, out LDocument))
      {
        WordFactory.OpenDocumentAutoFormat(documentName, false, out LDocument);
      }

      TopicItem topicItem = new TopicItem(handle, LDocument);

      // Every bookmark whose name ends with "_" is treated as a chapter to clean up.
      foreach (Word.Bookmark bookmark in LDocument.Bookmarks)
      {
        if (bookmark.Name.EndsWith("_"))
        {
          topicItem.CleanupChapter(LDocument, bookmark.Name);
        }
      }

      // The whole document is selected and formatted, after which the cursor is put back in the
      // body.
      LDocument.Select();
      topicItem.formatRange(WordFactory.MyWord.Selection.Range);
      PutCursorInBody(LDocument);

      // ==================================================================
      // HOOK ...
      log._logger.Debug("Start Hook: After_SIObject_Medar");
      // The hook macro runs last, after the cleanup and formatting are done.
      Macro.ExecuteMacro("After_SIObject_Medar");
      // ==================================================================

      _stopWatch.Stop();
      log._logger.Debug("End CleanUpTopicItem    -> DURATION: " + _stopWatch.GetTime());
    }

    public string GetTopicItemText()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin GetTopicItemText");

      // We must first determine if current selection is giving us a complete topic item. If that is not the case we must expand the selection
      bool LBeginCondition = WordFactory.MyWord.Selection.Text.StartsWith("$");
      // A topic item counts as complete when the selection starts with "$" and ends with "£".
      bool LEndCondition = WordFactory.MyWord.Selection.Text.EndsWith("£");
      object oUnit;
      object oCount;

      // When the selection is not a complete item, it is widened to the whole current line: End
      // moves to the line end, then Home extends back to its start. Example: a cursor inside
      // "$abc£" selects that whole line.
      if (!LBeginCondition || !LEndCondition)
      {
        oUnit = Word.WdUnits.wdLine;
        oCount = Word.WdMovementType.wdMove;
        WordFactory.MyWord.Selection.EndKey(ref oUnit, ref oCount);
        oCount = Word.WdMovementType.wdExtend;
        WordFactory.MyWord.Selection.HomeKey(ref oUnit, ref oCount);
      }

      string returnValue = WordFactory.MyWord.Selection.Text;

      _stopWatch.Stop();
      log._logger.Debug("End GetTopicItemText, return value: " + returnValue + "   -> DURATION: " + _stopWatch.GetTime());

      return returnValue;
    }

    #endregion

    #region Logging
    public void Initialize(string PIniFileName)
    {
      // The existing logging instance is destroyed first so that GetInstance builds a new one with
      // the target and level read from the ini file.
      Logging.DestroyInstance();

      LoggingVariables.IniFileName = PIniFileName;

      log = Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(ClsReport));
    }
    #endregion

    public bool GetActiveDocumentObject(string sPOriginalFileName, out object oPActiveDocument)
    {
      Word.Document LDocument;
      // The document is returned as object so callers outside .NET can take it; null and false
      // when it is not open.
      if (WordFactory.GetDocument(sPOriginalFileName, out LDocument))
      {
        oPActiveDocument = LDocument;
        return (true);
      }
      else
      {
        oPActiveDocument = null;
        return (false);
      }
    }

    public void UnlinkAllFields(string sPFullPath)
    {
      // Unlinks every field, addressee fields included.
      UnlinkAllFields(sPFullPath, true);
    }

    public void UnlinkAllFieldsExceptAdd(string sPFullPath)
    {
      // Unlinks every field except the addressee fields.
      UnlinkAllFields(sPFullPath, false);
    }
 
   private void UnlinkAllFields(string sPFullPath, bool bPUnlinkAddresseeFields)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin UnlinkAllFields");

      WordFactory.Init();
      try
      {
        Word.Document LDocument;
        if (WordFactory.GetDocument(sPFullPath, out LDocument))
        {
          // Without VBA processing, AutoTexts unlinks the fields in C#; otherwise the
          // UnlinkAllFields macro receives the same flag.
          if (!ClsRuntimeMode.UseVBA_AutotextsProcessing)
          {
            AutoTexts _autoText = AutoTexts.GetInstance(LDocument);
            _autoText.UnlinkAllFields(bPUnlinkAddresseeFields);
          }
          else
          {
            object oParam1 = bPUnlinkAddresseeFields;
            Macro.ExecuteMacroWithParameter("UnlinkAllFields", oParam1);
          }
        }

        _stopWatch.Stop();
        log._logger.Debug("End UnlinkAllFields   -> DURATION: " + _stopWatch.GetTime());
      }
      catch (Exception eExc)
      {
        log._logger.Fatal(eExc, "Unable to unlink all fields. Exception: " + eExc.Message + eExc.StackTrace);
      }
    }

    public bool ExecuteMacro(string sPMacroName)
    {
      log._logger.Debug("Begin ExecuteMacro with parameter: " + sPMacroName);

      // Runs the named macro through Macro and returns whether it succeeded.
      bool result = Macro.ExecuteMacro(sPMacroName);
      return result;
    }

	public void ExecuteMacroWithParameter(string sPMacroName, object oParam1)
	{
		log._logger.Debug("Begin ExecuteMacrowithparameter: " + sPMacroName + " Parameter: " + oParam1.ToString() );
		
		// The parameter is passed through to the macro unchanged.
		Macro.ExecuteMacroWithParameter(sPMacroName, oParam1);
	}
    public string GetTextWithIFilter(string sPFileName)
    {
      return (null);
    }

    // Tries to find out if a template is found by MS Word reporting component. 
    public bool IsWordTemplateFound(string PTemplate)
    {
      bool result = false;
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin IsWordTemplateFound with template: " + PTemplate);

      // First, start MsWord
      try
      {
        // Errors while starting Word are only logged; the template lookup below still runs.
        WordFactory.Init();
        WordFactory.MyWord.Visible = false;
      }
      catch
      {
        log._logger.Debug("Error in IsWordTemplateFound function");
      }

      // Get path of user templates and look for PTemplate
      Word.Options woptions = WordFactory.MyWord.Options;
      string path_graphics = woptions.get_DefaultFilePath(Word.WdDefaultFilePath.wdUserTemplatesPath) + @"\" + PTemplate;
      string path_other_documents = woptions.get_DefaultFilePath(Word.WdDefaultFilePath.wdWorkgroupTemplatesPath) + @"\" + PTemplate;
      // The template counts as found when it exists in the user templates folder or the workgroup
      // templates folder. Example: "Report.dot" is looked for as "<user>\Report.dot" and
      // "<workgroup>\Report.dot".
      if (!File.Exists(path_graphics) && !File.Exists(path_other_documents))
      {
        result = false;
        log._logger.Fatal("Unable to find the Word template (" + PTemplate + "). MsWord searches for the template " + PTemplate + " on the following location: " + WordFactory.MyWord.Options.get_DefaultFilePath(Word.WdDefaultFilePath.wdUserTemplatesPath) + " or on: " + WordFactory.MyWord.Options.get_DefaultFilePath(Word.WdDefaultFilePath.wdWorkgroupTemplatesPath) + ". Please check the file locations in MS Word Options (Menu Tools - Options - File Locations)");
      }
      else
        result = true;

      _stopWatch.Stop();
      log._logger.Debug("End IsWordTemplateFound with template: " + PTemplate + ". Result: " + result + " -> DURATION: " + _stopWatch.GetTime());
      return result;
    }
    /// <summary>
    /// Opens the template and returns the name and path of the template
    /// </summary>
    /// <param name="sPTemplateName">Name of the template.</param>
    /// <returns>Full path of the template, empty when not found</returns>
    public string OpenTemplate(string sPTemplateName)
    {
      string templatePath = "";
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin OpenTemplate with template: " + sPTemplateName);

      // First, start MsWord
      try
      {
        WordFactory.Init();
        WordFactory.MyWord.Visible = false;
      }
      catch
      {
        log._logger.Debug("Error in OpenTemplate function");
      }

      // Get path of user templates and look for PTemplate
      Word.Options woptions = WordFactory.MyWord.Options;
      string path_graphics = woptions.get_DefaultFilePath(Word.WdDefaultFilePath.wdUserTemplatesPath) + @"\" + sPTemplateName;
      string path_other_documents = woptions.get_DefaultFilePath(Word.WdDefaultFilePath.wdWorkgroupTemplatesPath) + @"\" + sPTemplateName;

      // The user templates folder wins when the template exists in both; it is opened editable and
      // without the on-show macro.
      if (File.Exists(path_graphics))
      {
        OpenDocument(path_graphics, false, false);
        templatePath = path_graphics;
      }
      else if (File.Exists(path_other_documents))
      {
        OpenDocument(path_other_documents, false, false);
        templatePath = path_other_documents;
      }
      else
        templatePath = "";

      _stopWatch.Stop();
      log._logger.Debug("End OpenTemplate with template: " + sPTemplateName + "     -> DURATION: " + _stopWatch.GetTime());


      return templatePath;
    }

    public bool SaveTemplate(string sPTemplateName)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      Word.Template LTemplate;
      bool bFound = false;
      object optionalProperty = false;

      log._logger.Debug("Begin SaveTemplate with template name: " + sPTemplateName);
      // The template is looked up among the main session's templates; after saving, Word's active
      // window is closed with SaveChanges false.
      if (WordFactory.GetTemplate(sPTemplateName, out LTemplate, WordFactory.MyWord))
      {
        LTemplate.Save();
        WordFactory.MyWord.ActiveWindow.Close(ref optionalProperty, ref WordFactory.oMissing);
        bFound = true;
        log._logger.Debug("SaveTemplate: Template found and saved");
      }

      if (!bFound)
      {
        log._logger.Debug("SaveTemplate: No template found");
      }

      _stopWatch.Stop();
      log._logger.Debug("End SaveTemplate        -> DURATION: " + _stopWatch.GetTime());

      return bFound;
    }

    public string GetUserTemplateLocation()
    {
      try
      {
        WordFactory.Init();
        // Returns "" when Word cannot be started or read.
        string s = WordFactory.MyWord.Options.get_DefaultFilePath(Word.WdDefaultFilePath.wdUserTemplatesPath);
        log._logger.Debug("User template location: " + s);
        return s;
      }
      catch (Exception ex)
      {
        log._logger.Debug("Unable to get user template location. " + ex.Message);
        return "";
      }
    }

    public string GetWorkgroupTemplateLocation()
    {
      try
      {
        WordFactory.Init();
        // Returns "" when Word cannot be started or read.
        string s = WordFactory.MyWord.Options.get_DefaultFilePath(Word.WdDefaultFilePath.wdWorkgroupTemplatesPath);
        log._logger.Debug("Workgroup template location: " + s);
        return s;
      }
      catch (Exception ex)
      {
        log._logger.Debug("Unable to get Workgroup template location. " + ex.Message);
        return "";
      }
    }

    public bool IsWordTemplateFoundForReportFilename(string sPFileName, out string sRTemplateName)
    {
      bool result = false;
      sRTemplateName = "";

      Word.Document LDocument;
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin IsWordTemplateFoundForReportFilename with Filename: " + sPFileName);

      // First, start MsWord
      try
      {
        WordFactory.Init();
        WordFactory.MyWord.Visible = false;
        // An unopened report is opened and looked up again so its attached template can be read.
        if (!WordFactory.GetDocument(sPFileName, out LDocument))
        {
          OpenDocument(sPFileName, false, false);
          WordFactory.GetDocument(sPFileName, out LDocument);
        }

        Word.Template LTemplate;
        LTemplate = ((Word.Template)LDocument.AttachedTemplate);

        log._logger.Debug("IsWordTemplateFoundForReportFilename - Template name " + LTemplate.Name);
        // The prefix check covers every Normal template name, such as "Normal.dot" and
        // "Normal.dotm".
        if (LTemplate.Name.StartsWith("Normal.dot"))
        {
          // Workflow requirement
          result = false;
        }
        else
          result = IsWordTemplateFound(LTemplate.Name);

        sRTemplateName = LTemplate.Name;
      }
      catch
      {
        // Any error leaves the result false and the template name as far as it was set.
        log._logger.Debug("Error in IsWordTemplateFoundForReportFilename function");
      }

      _stopWatch.Stop();
      log._logger.Debug("End IsWordTemplateFoundForReportFilename with Filename: " + sPFileName + ". Result: " + result + " -> DURATION: " + _stopWatch.GetTime());

      return result;
    }
    #endregion

    private void closePrintPreview(Word.Document PDocument)
    {
      // Print preview is only closed when Word shows it; a failure is logged and not passed on.
      if (WordFactory.MyWord.PrintPreview)
      {
        try
        {
          PDocument.ClosePrintPreview();
        }
        catch (Exception exception)
        {
          log._logger.Error(exception, "Print preview cannot be closed");
        }
      }
    }

    private bool isWordHiddenAllowed(string sPReportingFiles, out bool bRMoreThanOneDocumentOpen)
    {
      // Returns whether Word may be hidden or closed and reports in the out flag whether more than
      // one document is open.
      bRMoreThanOneDocumentOpen = false;
      bool bLIsMoreFiles = false;
      bool bLResult = true;

      if (WordFactory.MyWord.Documents.Count > 0)
      {
        foreach (Word.Document LNextDocument in WordFactory.MyWord.Documents)
        {
          log._logger.Debug("Files in array in Centura: " + sPReportingFiles);

		  //Manager streaming-viewer reports can be hooked to a pacs report.  Do not make word hidden in this case
		  if ((sPReportingFiles == null) || (sPReportingFiles == ""))
		  {
			  // A null or empty list makes every open document count as one outside the reporting
			  // files.
			  bLIsMoreFiles = true;
		  }
		  else if ((sPReportingFiles.IndexOf(LNextDocument.Name, 0, sPReportingFiles.Length)) < 0)
          {
			  bLIsMoreFiles = true;
          }
          
		  // bLIsMoreFiles is not reset in the loop, so once one document falls outside the list,
		  // every later document takes the same branch. Each pass overwrites bLResult, so the last
		  // document decides the result.
		  if (bLIsMoreFiles)
          {
            if (isOnlyOneWordRunning())
            {
              log._logger.Debug("Word hidden not allowed");
              bLResult = false;
            }
            else
              bLResult = true;
          }
          else
          {
            // A reporting file activates Word and refuses hiding.
            ActivateWord();
            bLResult = false;
          }
        }
      }

      // The out flag only counts documents, independently of the list. Example: two open documents
      // set it to true.
      if (WordFactory.MyWord.Documents.Count > 1)
        bRMoreThanOneDocumentOpen = true;
      else
        bRMoreThanOneDocumentOpen = false;

      return (bLResult);
    }

    private bool isOnlyOneWordRunning()
    {
      try
      {
        // Looks for processes named "winword"; exactly one gives true. If the processes cannot be
        // listed, true is assumed.
        System.Diagnostics.Process[] LProcesses = System.Diagnostics.Process.GetProcessesByName("winword");
        if (LProcesses.Length == 1)
        {
          log._logger.Debug("Only 1 winword running");
          return true;
        }
        else
        {
          log._logger.Debug("More than 1 or no winword running");
          return false;
        }
      }
      catch (Exception eExc)
      {
        log._logger.Error(eExc, "Could not determine whether only 1 MsWord was running.");
        return true;
      }
    }
    
    private bool SetWordPrinter(string printer, bool bPErrInvPrinter)
    {
        log._logger.Debug("Begin SetWordPrinter with printer: " + printer);

        bool bResult;

        try
        {
            // Word's WordBasic object is reached through late binding because FilePrintSetup is
            // called with named arguments.
            object _vbDocReportLibrary = WordFactory.MyWord.WordBasic;

            object[] parameters = new object[2];
            parameters[0] = printer;
            parameters[1] = 1; // see http://support.microsoft.com/kb/q225826/
            string[] paramNames = new string[2];
            paramNames[0] = "Printer";
            // DoNotSetAsSysDefault = 1 changes Word's active printer without making it the Windows
            // default printer.
            paramNames[1] = "DoNotSetAsSysDefault";
            _vbDocReportLibrary.GetType().InvokeMember("FilePrintSetup", System.Reflection.BindingFlags.InvokeMethod, null, _vbDocReportLibrary, parameters, null, null, paramNames);

            bResult = true;
        }
        catch (Exception _exception)
        {
            log._logger.Error(_exception, "SetWordPrinter to printer " + printer + " failed. Print to default printer = " + (!bPErrInvPrinter).ToString());
            // A failed switch returns !bPErrInvPrinter. Example: with bPErrInvPrinter false the
            // result is true, and printing goes on with Word's current printer.
            bResult = bPErrInvPrinter ? false : true;
        }

        log._logger.Debug("End SetWordPrinter");

        return bResult;
    }

    private bool Must_Resize_Page()
    {
      string sLResult = "";
      // The key is opened read-only under HKEY_LOCAL_MACHINE; a missing key yields null and the
      // method returns false.
      RegistryKey impaxKey =
      Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
      @"SOFTWARE\Telrarix\REPORTINGCOMPONENT",
      false // readonly is acceptable
      );
      try
      {
        if (impaxKey == null)
          return false;

        sLResult = (string)impaxKey.GetValue("Page_Resizing");
        // Only "1", "Y" or "y" turn resizing on. A missing value (null) or any other string gives
        // false, and a value that is not a string makes the cast throw, which also ends in false.
        if (sLResult == "1")
          return (true);

        if (sLResult == "Y")
          return (true);

        if (sLResult == "y")
          return (true);

        return (false);


      }
      catch (Exception ex)
      {
        log._logger.Debug("Unable to find value of 'Page_Resizing' in the registry. Exception: " + ex.Message + ex.StackTrace);
        return (false);
      }
      finally
      {
        // The finally logs the value and closes the key on every path, the early returns included.
        if (impaxKey == null)
          log._logger.Debug("The string value 'Page_Resizing' is not in the registry");
        else
        {
          log._logger.Debug("Value of 'Page_Resizing' in the registry: " + sLResult);
          impaxKey.Close();
        }
      }
    }

    /// <summary>
    /// Writes the embedded ImpaxRis.dot template to the MS Word startup folder.
    /// </summary>
    private void SaveImpaxRisTemplateToStartupFolder()
    {
      // If the ClsRuntimeMode.VBALoaded is already set, we may omit the saving.      
      if (ClsRuntimeMode.VBALoaded)
        return;

      // An existing file is deleted first; a failed delete is ignored, and FileMode.Create
      // overwrites the file anyway.
      string filename = @"ImpaxRis.dot";
      string templatePath = System.IO.Path.Combine(GetStartUpPath(), filename);
      try
      {
        if (System.IO.File.Exists(templatePath))
          System.IO.File.Delete(templatePath);
      }
      catch (Exception) { }
      try
      {
        //Get the assembly
        System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

        // When the embedded resource is missing, nothing is written and VBALoaded stays false, so
        // the next call tries again.
        using (Stream resourceStream = assembly.GetManifestResourceStream(@"ReportingComponent.ImpaxRis.dot"))
        {
          if (resourceStream != null)
          {
            using (System.IO.FileStream fileStream = new System.IO.FileStream(templatePath, System.IO.FileMode.Create))
            {
              byte[] buffer = new byte[resourceStream.Length];

              // The whole resource is read into one buffer sized to the stream length and written
              // out in one call.
              resourceStream.Read(buffer, 0, (int)resourceStream.Length);
              fileStream.Write(buffer, 0, buffer.Length);
              fileStream.Close();
            }
            resourceStream.Close();
            // Set only after a successful write, so later calls skip rewriting the template.
            ClsRuntimeMode.VBALoaded = true;
          }
        }
      }
      catch (Exception e)
      {
        log._logger.Error(@"Could not write the ImpaxRis.dot file.", e);
      }
    }

    public void InitWrd(string sPSpeechFileMoniker)
    {
      // With VBA autotext processing on, the embedded template is written to Word's startup folder
      // first; finding that folder goes through GetStartUpPath, which itself calls Init.
      if (ClsRuntimeMode.UseVBA_AutotextsProcessing)
        SaveImpaxRisTemplateToStartupFolder();

      WordFactory.Init(sPSpeechFileMoniker);
    }

    #region IReport Members

    public string GetDLLVersion()
      {
      System.Reflection.Assembly asb = System.Reflection.Assembly.GetExecutingAssembly();
      System.Reflection.AssemblyName asmName = asb.GetName();
      log._logger.Debug("Running reportingcomponent.dll version " + asmName.Version.ToString());
      // The same version that CreateNewDocument writes to the log.
      return (asmName.Version.ToString());
    }

    /// <summary>
    /// This method is called when an existing Interactive Word Application is to be used, this application will be used
    /// as Active Word Application and will be used for all interactions with application wordprocessing calls. 
    /// The session to WordApplication will be set to the provided existing object. No multiple sessions should be initiated,
    /// however still the release of resources is to be handled by the caller. After the application resources (objects) are released,
    /// the Word Application resources should be released at the final stages of the application using the UnloadExistingWordApplication method.
    /// </summary>
    /// <param name="interActiveApplication">Existing Word application.</param>
    public void InitExistingWordApplication(Microsoft.Office.Interop.Word.Application interActiveApplication)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin InitExistingWordApplication");
      
      try
      {
        if (interActiveApplication == null)
        {
          // A null application is rejected with ArgumentNullException, which reaches the caller;
          // the finally still logs the duration.
          throw new ArgumentNullException("Interactive application object is null. A valid (non-null) object reference is required!");
        }

        // Replaces the main session reference, so every later call works on the caller's Word
        // instance.
        WordFactory.MyWord = interActiveApplication;
      }
      finally
      {
        _stopWatch.Stop();
        log._logger.Debug("End InitExistingWordApplication    -> DURATION: " + _stopWatch.GetTime());
      }
    }

    //Interfaces for Manager BBB Functionality

    /// <summary>
    /// Method that wraps the autotxts refresh functionality
    /// </summary>
    public string GetAutoTexts()
    {
      // Reads the active document's autotexts with false, the same flag CreateNewDocument uses.
      AutoTexts _autoText = AutoTexts.GetInstance(this.ActiveDocument);
      return _autoText.GetAutoTexts(false);
    }

    /// <summary>
    /// Method for getting all the autotexts from a document
    /// </summary>
    /// <returns>Delimited string of auto texts</returns>
    public string GetTemplateAutoTexts(bool bPNewmode, bool patientAutoTextDynamic)
    {
      AutoTexts _autoText = AutoTexts.GetInstance(this.ActiveDocument);
      // The static flag is set before reading and stays set for all later autotext reads.
      AutoTexts.Patient_Autotext_Dynamic = patientAutoTextDynamic;
      return _autoText.GetAutoTexts(!bPNewmode);
    }
    
    public bool UpdateAutoTexts(string autoTextNames, string autoTexts, int numberOfAutoTexts, bool isUnlinkingNeeded)
    {
      bool result = true;
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin ClsReport.UpdateAutoTexts");


      AutoTexts _autoText = AutoTexts.GetInstance(this.ActiveDocument);

      // Works on Word's active document, not on a document named by path, and places the cursor in
      // its body afterwards.
      result = _autoText.UpdateAutotexts(autoTextNames, autoTexts, numberOfAutoTexts, isUnlinkingNeeded);
      PutCursorInBody(this.ActiveDocument);
  

      _stopWatch.Stop();
      log._logger.Debug("End ClsReport.UpdateAutoTexts    -> DURATION: " + _stopWatch.GetTime());
      return (result);
    }
    
    public void UnloadExistingWordApplication()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin UnloadExistingWordApplication");

      // Set the Global instance of interactive Word to Null ....
      WordFactory.MyWord = null;

      _stopWatch.Stop();
      log._logger.Debug("End UnloadExistingWordApplication    -> DURATION: " + _stopWatch.GetTime());
    }

    public bool IsWordInstalled
    {
      get
      {
        // The check is done by WordFactory; no session is started.
        return(WordFactory.IsWordInstalled());
      }
    }

    #endregion

    public bool SaveExistingDocument(Word.Document document, bool doAdditionalSaveInLetterPacsTable, string destinationFileName, bool doExecuteMacros)
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin SaveExistingDocument");

      try
      {
        // The format is passed empty, so it is derived from the destination name's extension, and
        // the given document is saved directly without a path lookup.
        return (DoSaveDocument(doExecuteMacros, doAdditionalSaveInLetterPacsTable, destinationFileName, "", document));
      }
      finally
      {
        _stopWatch.Stop();
        log._logger.Debug("End SaveExistingDocument    -> DURATION: " + _stopWatch.GetTime());
      }
    }

    public bool PrintExistingDocument(PrinterSettings printerSettings)
    {
      bool result = false;
      bool addFooter = false;
      bool printBkGroumds = false;
      bool errorInvPrinter = false;
      string origPrinter = string.Empty;

      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();
      
      try
      {
        log._logger.Debug("begin PrintExistingDocument");
        // Prints Word's active document with the copy count and printer name from printerSettings;
        // print macros are always on.
        result = DoPrintDocument(addFooter, errorInvPrinter, false, printBkGroumds, printerSettings.Copies, this.ActiveDocument, origPrinter, printerSettings.PrinterName, true);
      }
      finally
      {
        _stopWatch.Stop();
        log._logger.Debug("End PrintExistingDocument    -> DURATION: " + _stopWatch.GetTime());
      }
      return (result);
    }

    public void RunMacroBeforeSave()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      try
      {
        log._logger.Debug("begin RunMacroBeforeSave");
        // Runs the BeforeSave macro on its own, the same one DoSaveDocument runs before saving.
        Macro.ExecuteMacro("BeforeSave");
      }
      finally
      {
        _stopWatch.Stop();
        log._logger.Debug("End RunMacroBeforeSave    -> DURATION: " + _stopWatch.GetTime());
      }
    }

    public void RunMacroAfterReportCreation()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      try
      {
        log._logger.Debug("begin RunMacroAfterReportCreation");
        // Runs the AfterReportCreation macro; the duration is logged even when it throws.
        Macro.ExecuteMacro("AfterReportCreation");
      }
      finally
      {
        _stopWatch.Stop();
        log._logger.Debug("End RunMacroAfterReportCreation    -> DURATION: " + _stopWatch.GetTime());
      }
    }

    Word.Document ActiveDocument
    {
      get
      {
        // Word's own ActiveDocument, which throws when the main session has no open document.
        return WordFactory.MyWord.ActiveDocument;
      }
    }



    /// <summary>
    /// Inserts a status line in an already opened Word document.
    /// </summary>
    /// <param name="wordDocument">Instance of the report.</param>
    public void InsertStatusLineForExistingDocument(Word.Document wordDocument, string physician, string physicianText, string statusName, string statusText)
    {
      // No status date/time is given; an empty string is passed.
      DoInsertStatusLine(wordDocument, physician, physicianText, statusName, statusText, "");
    }

    public void CreateTableWithStatusesForExistingDocument(Word.Document wordDocument, string statusHistory)
    {
      // Same table creation as CreateTableWithStatuses, on a document the caller already holds.
      DoCreateTableWithStatuses(wordDocument, statusHistory);
    }

    public void ProtectDocument()
    {
      StopWatch _stopWatch = new StopWatch();
      _stopWatch.Start();

      log._logger.Debug("Begin Protect Impax document");

      WordFactory.Init();
      // Form-field protection is applied to Word's active document.
      ProtectedDocument.ProtectFormFields(this.ActiveDocument);

      _stopWatch.Stop();
      log._logger.Debug("End Protect    -> DURATION: " + _stopWatch.GetTime());
    }

    /// <summary>
    /// With RIS protection enabled, only the part between the two bookmarks stays editable: the text around it
    /// goes into protected sections.
    /// </summary>
    public void ProtectDocumentForEdit(bool risProtectionParameterEnabled, string beginBookmark, string endBookmark)
    {
      if (risProtectionParameterEnabled)
      {
        // The bookmark names are stored in static ProtectedDocument fields and stay set for later
        // ProtectedDocument calls.
        ProtectedDocument.Bookmark_Protect_For_Edit_Start = beginBookmark;
        ProtectedDocument.Bookmark_Protect_For_Edit_End = endBookmark;
        ProtectedDocument.ProtectNonEditableArea(this.ActiveDocument);
      }
    }

    public void UnprotectDocumentForEdit(bool risProtectionParameterEnabled)
    {
      if (risProtectionParameterEnabled)
      {
        // With RIS protection on, form-field protection is applied with these two flags; otherwise
        // the protection of the non-editable area is removed.
        ProtectedDocument.ProtectFormFields(this.ActiveDocument, false, true);
      }
      else
      {
        ProtectedDocument.UnProtectNonEditableArea(this.ActiveDocument);
      }
    }

    #region RIS parameters

    /// <summary>
    ///  To add a RIS parameter that has boolean type of value, to the 
    ///  common RIS parameters list. Call this api with the parameter name and 
    ///  value and parameters type for any initialization type of RIS parameters
    ///  needed for Impax reporting component
    ///  eg: 
    ///     AddRISParam_Boolean(WORDS.PROCESSING.PATIENT_AUTOTEXT_DYNAMIC, False)
    /// </summary>
    /// <param name="ParamName">Name of the parameter.</param>
    /// <param name="ParamValue">Value of the parameter.</param>
    public void Add_RISParam_Boolean(string ParamName, bool ParamValue)
    {
      // Inserts or overwrites, so the last value given for a name wins, even if it has a different
      // type.
      if (RISParametersList.ContainsKey(ParamName))
        RISParametersList[ParamName] = ParamValue;
      else
        RISParametersList.Add(ParamName, ParamValue);

    }
    /// <summary>
    ///  To add a RIS parameter that has string type of value, to the 
    ///  common RIS parameters list. Call this api with the parameter name and 
    ///  value and parameters type for any initialization type of RIS parameters
    ///  needed for Impax reporting component
    ///  eg: 
    ///     AddRISParam_String(WORDS.PROCESSING.INFORMATION_FIELD, "Provide_Info_Here")
    /// </summary>
    /// <param name="ParamName">Name of the parameter.</param>
    /// <param name="ParamValue">Value of the parameter.</param>
    public void Add_RISParam_String(string ParamName, string ParamValue)
    {
      // Inserts or overwrites; a name can change from a boolean to a string value this way.
      if (RISParametersList.ContainsKey(ParamName))
        RISParametersList[ParamName] = ParamValue;
      else
        RISParametersList.Add(ParamName, ParamValue);
    }
    /// <summary>
    ///  To add a RIS parameter that has integer type of value, to the 
    ///  common RIS parameters list. Call this api with the parameter name and 
    ///  value and parameters type for any initialization type of RIS parameters
    ///  needed for Impax reporting component
    /// </summary>
    /// <param name="ParamName">Name of the parameter.</param>
    /// <param name="ParamValue">Value of the parameter.</param>
    public void Add_RISParam_Integer(string ParamName, int ParamValue)
    {
      // Inserts or overwrites, like the other two adders.
      if (RISParametersList.ContainsKey(ParamName))
        RISParametersList[ParamName] = ParamValue;
      else
        RISParametersList.Add(ParamName, ParamValue);
    }

    public void Initialize_RISParameters()
    {
      // The stored value has to come from Add_RISParam_Boolean; a string or integer stored under
      // this key makes the cast throw InvalidCastException. Without the key the flag is reset to
      // false.
      if (RISParametersList.ContainsKey("WORDPROCESSING.PATIENT_AUTOTEXT_DYNAMIC"))
        AutoTexts.Patient_Autotext_Dynamic = (bool)RISParametersList["WORDPROCESSING.PATIENT_AUTOTEXT_DYNAMIC"];
      else
        AutoTexts.Patient_Autotext_Dynamic = false;
    }
    #endregion
  }
}

/*
 * Hosts a Word document in which a report or an addendum is typed or dictated, and keeps that
 * document and its temp file name in fields shared by the methods below. A new report goes through
 * InitializeNewReport and LoadTemplate, which create a document from a .dot template. An addendum
 * goes through InitializeNewAddendum, which surrounds a new editable section with bookmarks and
 * section breaks and protects the rest. StopReport and StopAddendum save the document through
 * GetReportBody, which reads the file back as an RTF string or as Base64 text, and, unless
 * reporting runs in the background, forget the active document. Print can use a file name handed
 * over by StopReport, and Dispose and UnloadWordApplication remove temporary files and release
 * Word.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.Word
{
    using System;
    using System.IO;
    using System.Collections;
    using System.Diagnostics;
    using System.Drawing;
    using Microsoft.Office.Interop.Word;
    using ZenlaDex.LanguageResources;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using log4net;

    using ZenlaDex.Pacs.Data.PriorsReferences;
    using ReportingComponentInterfaces;
	using Quatenex.FentaRa.UI.WinForms.CooperControls;
    using ZenlaDex.Clinical.Data;
    using ZenlaDex.Clinical.Data.Report;
	using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
	using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
	using ZenlaDex.TextArea.EmbeddedReporting.Views;

    /// <summary>
    /// used when the user is typing or dictating a report
    /// </summary>
    public class WordReportEditControl : WordReportControl, IReportEditControl
    {
        /// <summary>
        /// Log object for this class.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(typeof(WordReportEditControl));

        #region static members

        /// <summary>
        /// Name of the bookmark that SaveCursorPosition writes at the selection and
        /// SetCursorAtLastSaveLocation reads back; when the bookmark is absent, the cursor falls
        /// back to the body bookmark.
        /// </summary>
        protected static readonly string CURSOR_POSITION_BOOKMARK = "END_OF_BODY";

        protected static System.Windows.Forms.Form dictationProtectionForm;

        /// <summary>
        /// Window message sent when a standard text has to be inserted.
        /// </summary>
        private const int StandardReportMessage = 31811;

        /// <summary>
        /// Message parameter identifying a standard text given by user and code.
        /// </summary>
        private const int StandardReportPolicyTextParameter = 11;

        #endregion

        #region instance members

        /// <summary>
        /// Guards Dispose(bool) so that the cleanup of files and of the speech instance runs once,
        /// whether it is reached from Dispose() or from the finalizer.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// The Word document this control reports into. It is set by LoadTemplate, EditReport,
        /// EditExtendedAddendum, EnsureActiveReportedDocument and CreateInlineAddendumSection, and
        /// nulled by ClearActiveReportedDocument; GetReportBody does nothing while it is null.
        /// </summary>
        protected _Document activeReportedDocument = null;

        /// <summary>
        /// Path that GetReportBody saves the report to. New temp names come from
        /// MakeNewTempFileName, and when the document is closed, a name outside the temp directory
        /// is replaced before saving.
        /// </summary>
        protected string activeReportedFileName = null;

        /// <summary>
        /// When set, Print opens and prints this saved file instead of the live document.
        /// StopReport copies the report file name here when forPrint is true, and Print clears it
        /// in its finally block, so each hand-over serves one print.
        /// </summary>
        protected string toBePrintedFileName = null;
		
		/// <summary>
		/// Both keys are stored by the keyed StopReport and Print overloads and passed to the base
		/// Print. Print resets them to 0 afterwards, so a later print without keys passes 0.
		/// </summary>
		protected int patientKey;
		
		protected int reportKey;

        #endregion

        #region constructor, destructor

        /// <summary>
        /// Internal; the control starts hidden, and the layout is resumed with a pending layout
        /// pass before the name is set.
        /// </summary>
        internal WordReportEditControl()
        {
            this.SuspendLayout();
            this.Visible = false;
            this.ResumeLayout(true);
            this.Name = "WordReportEditControl";
        }

        /// <summary>
        /// Returns true only when Word's version string starts with "10."; any exception while
        /// reading it is swallowed and gives false. ResetWordBlueScreen uses this to decide whether
        /// to touch the BlueScreen option.
        /// </summary>
        public bool IsWinWordXP(_Application application)
        {
            try
            {
                return application.Version.ToString().StartsWith("10.");
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Indicates if the dictation is currently recording.
        /// </summary>
        public bool IsCurrentlyRecording
        {
            get
            {
                // Reads the recording flag live from the typed-or-online controller on each call;
                // nothing is cached here.
                return ControllerRegistry.Instance.TypedOrOnlineController.IsRecording;
            }
        }

        /// <summary>
        /// Indicates if the report is only containing the initial content.
        /// 
        /// Compares the statistics of the reported document with the ones kept in the internal model.
        /// </summary>
        public bool ReportEmpty
        {
            get
            {
                try
                {
                    // The report counts as empty when the three counts Word computes now
                    // (characters without spaces, characters with spaces, words) all equal the
                    // baseline stored by KeepStatistics; any difference gives false. If
                    // KeepStatistics failed, it stored -1, which no count matches, so the report
                    // then reads as not empty.
                    if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.CharactersNoSpace !=
                        activeReportedDocument.ComputeStatistics(WdStatistic.wdStatisticCharacters, ref WinWordControl.oTrue))
                    {
                        return false;
                    }
                    if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.CharactersSpace !=
                        activeReportedDocument.ComputeStatistics(WdStatistic.wdStatisticCharactersWithSpaces, ref WinWordControl.oTrue))
                    {
                        return false;
                    }
                    if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.Words !=
                        activeReportedDocument.ComputeStatistics(WdStatistic.wdStatisticWords, ref WinWordControl.oTrue))
                    {
                        return false;
                    }
                    return true;
                }
                catch (Exception e)
                {
                    log.Error("Failed to check the report content", e);
                    // A failure while counting, for example with no reported document, is logged
                    // and the report is treated as empty.
                    return true;
                }
            }
        }

        /// <summary>
        /// the document sections
        /// </summary>
        public System.Collections.Generic.List<Microsoft.Office.Interop.Word.Section> Sections
        {
            get
            {
                // Copies the sections into a new list on each call, so callers get a snapshot;
                // with no active document the list is empty, not null.
                System.Collections.Generic.List<Microsoft.Office.Interop.Word.Section> sections = new System.Collections.Generic.List<Microsoft.Office.Interop.Word.Section>();

                if (this.ActiveDocument == null)
                {
                    return sections;
                }

                foreach (Microsoft.Office.Interop.Word.Section section in this.ActiveDocument.Sections)
                {
                    sections.Add(section);
                }

                return sections;
            }
        }

		#endregion

		#region public members


        /// <summary>
        /// This method is used only for a new report. The main contents of a report are loaded into it.
        /// The protection is only set to let the user type in it.
        /// </summary>
        /// <param name="templateName"></param>
        /// <param name="forPatientKey"></param>
        /// <param name="forReportKey"></param>
        /// <returns>True when everything went fine</returns>
        public bool InitializeNewReport(string templateName, int forPatientKey, int forReportKey)
		{
            log.Debug("Enter WordReportEditControl.InitializeNewReport");
            bool result = false;

			// Visibility and Word's screen-updating flag are captured for the finally block, which
			// always restores screen updating but restores visibility only when the report loaded;
			// after a failure the control stays hidden.
			bool visible = Visible;
            bool screenUpdating = WordAppScreenUpdating;
            try
            {
                Visible = false;
                // Word is restarted when its process is gone or no application object is held,
                // before anything else touches it.
                if (!ReportingComponentResolver.BasicReporting.IsWordRunning() || wordApplication == null)
                {
                    RestartWord();
                }
                // Screen updating stays off and a wait cursor shows while the template loads; the
                // cursor is set back to the default after success or failure.
                WordAppScreenUpdating = false;
                Cursor.Current = Cursors.WaitCursor;

                // LoadTemplate creates the document and fills the active fields; only on success
                // are the Word layout, the hidden protection form and the profile's zoom level
                // applied.
                if (LoadTemplate(templateName, forPatientKey, forReportKey))
                {
                    ManageWordLayout();
                    HideProtectionForm();
                    ZoomLevel = EmbeddedReportingProfile.Instance.ZoomLevel;
                    result = true;
                }
                else
                {
                    // LoadTemplate may have created a document even when it returns false, for
                    // example when UpdateAutoTexts fails. That document is greyed and closed
                    // through CloseFile with the stored file name before the fields are cleared,
                    // so no half-built report stays active.
                    if (activeReportedDocument != null)
                    {
                        activeReportedDocument.Background.Fill.ForeColor.RGB = ColorTranslator.ToWin32(CooperColors.Grey1);
                        CloseFile(activeReportedFileName);
                    }
                    ClearActiveReportedDocument();
                }

                Cursor.Current = Cursors.Default;
            }
            finally
            {
                WordAppScreenUpdating = screenUpdating;
                if (result)
                {
                    Visible = visible;
                }
            }

            log.Debug("Leave WordReportEditControl.InitializeNewReport");

            return result;
        }

        #region Report View Management


        /// <summary>
        /// Do all the operation required to edit a report.
        /// </summary>
        public void EditReport()
		{
			// Adopts whatever document Word currently has active as the reported one, together
			// with its file name, before the protection is lifted.
			activeReportedDocument = ActiveDocument;
			activeReportedFileName = GetCurrentFileName();
			
			UnprotectWord(true);
		}

        /// <summary>
        /// uses the addendum mode
        /// </summary>
        public void EditExtendedAddendum()
            {
                // Only the document is adopted here: activeReportedFileName keeps its earlier
                // value, and the protection is lifted with false instead of EditReport's true.
                activeReportedDocument = ActiveDocument;

            UnprotectWord(false);
            }

        /// <summary>
        /// If the document is not defined, set the active document stored as document to handle.
        /// </summary>
		public void EnsureActiveReportedDocument()
		{
			// Only fills an empty slot. A reported document that is already set is never replaced,
			// and nothing happens when Word has no active document.
			if(activeReportedDocument == null)
			{
				if(ActiveDocument != null)
				{
					activeReportedDocument = ActiveDocument;
					activeReportedFileName = GetCurrentFileName();
				}
			}
		}

        /// <summary>
        /// Replace the current active document by the one that the view handle.
        /// </summary>
		public void EnsureActiveDocument()
		{
			// Works in the reverse direction of EnsureActiveReportedDocument: the reported
			// document becomes Word's active one again, as the standard-text methods need before
			// inserting. With no reported document, the active one is left as it is.
			if(activeReportedDocument != null)
			{
				ActiveDocument = activeReportedDocument;
			}
		}

        /// <summary>
        /// Try to setup a new addendum
        /// </summary>
		public virtual void InitializeNewAddendum()
        {
            // Protection must be lifted first, because the section build types paragraphs and adds
            // breaks, bookmarks and shapes; CreateInlineAddendumSection protects the document
            // again at its end.
            UnprotectWord(true);

            CreateInlineAddendumSection();
        }

		/// <summary>
		/// Builds the region a new addendum is typed into: paragraphs, two continuous section
		/// breaks around the text, 350-point horizontal line shapes, and the bookmarks
		/// ADDENDA_BEGIN, ADDENDA_TEXTBEGIN, ADDENDA_TEXTEND and ADDENDA_END. Where the region goes
		/// depends on whether ADDENDA_BEGIN already exists and on the model's position settings.
		/// Afterwards only the section holding the cursor is editable, and the document gets a new
		/// temp file name.
		/// </summary>
		protected void CreateInlineAddendumSection()
        {
			// The Word enums are boxed into objects because the interop methods take ref object
			// parameters. bottomOfReport holds wdGoToBookmark, so every GoTo below jumps to the
			// bookmark named in its last argument. unitLine (1) is the count for both line moves
			// and character moves.
			object wdDocument = WdUnits.wdStory;
			object wdLine = WdUnits.wdLine;
			object addendumBookmarkBegin;
			object unitLine = 1;
			object sectionBreak = WdBreakType.wdSectionBreakContinuous;
			object bottomOfReport = WdGoToItem.wdGoToBookmark;
			object wdCharacter = WdUnits.wdCharacter;

            // The user's view type is saved here and restored in the finally block, so the switch
            // to print view never outlives this call, even when a step throws.
            WdViewType saveView  = ActiveDocument.ActiveWindow.View.Type;
            
            try
  			{
				ActiveDocument.ActiveWindow.View.Type = WdViewType.wdPrintView;
                // Every section is first marked protected for forms, and only the section holding
                // the cursor is unmarked at the end. Once Protect with wdAllowOnlyFormFields runs,
                // the earlier report text and older addenda stay read-only while the new section
                // can be typed in.
                foreach (Section section in ActiveDocument.Sections)
                {
                    section.ProtectedForForms = true;
                }

				// Each branch that runs when ADDENDA_BEGIN is missing creates it, so a second
				// addendum on the same document takes the first branch below.
				bool useBookmarks = ActiveDocument.Bookmarks.Exists("ADDENDA_BEGIN");
			
				if (useBookmarks)
				{
					// Newest-first layout: the new text area is opened directly at ADDENDA_BEGIN,
					// ahead of the earlier addenda. ADDENDA_TEXTBEGIN and ADDENDA_TEXTEND are
					// added again under the same names, and Word moves an existing bookmark when
					// its name is reused, so these two enclose the newest addendum. ADDENDA_BEGIN
					// and ADDENDA_END are not added again in this branch.
					if(EmbeddedReportingContext.Instance.EmbeddedReportingModel.InsertAddendumAbovePreviousAddendum)
					{
						//bookmark(addendaBegin) goto
						object addendumBookmarkBeginName = "ADDENDA_BEGIN";
						ActiveDocument.Application.Selection.GoTo(ref bottomOfReport, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref addendumBookmarkBeginName);
						//type paragraph
						ActiveDocument.Application.Selection.TypeParagraph();
						//bookmark(addendaTextBegin) add
						addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
						ActiveDocument.Bookmarks.Add("ADDENDA_TEXTBEGIN", ref addendumBookmarkBegin);
						//type paragraph
						ActiveDocument.Application.Selection.TypeParagraph();
						//insert section break
						ActiveDocument.Application.Selection.InsertBreak(ref sectionBreak);
						// After the break, the selection sits in the new section. Moving up one
						// line puts it back on the paragraph before the break, where the
						// separating line shape is anchored, and MoveDown then returns below that
						// line.
						ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
						//line add
						addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
						ActiveDocument.Shapes.AddLine(0, 0, 350, 0, ref addendumBookmarkBegin);
						//move down
						ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
						//type paragraph
						ActiveDocument.Application.Selection.TypeParagraph();
						//insert section break
						ActiveDocument.Application.Selection.InsertBreak(ref sectionBreak);
						//bookmark(addendaTextEnd) add
						addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
						ActiveDocument.Bookmarks.Add("ADDENDA_TEXTEND", ref addendumBookmarkBegin);
                        

						//line add
						addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
						ActiveDocument.Shapes.AddLine(0, 0, 350, 0, ref addendumBookmarkBegin);
						//type paragraph - this is not neccessarily, but looks better in speechmagic
						ActiveDocument.Application.Selection.TypeParagraph();
						//bookmark(addendaTextBegin) goto
						object addendumBookmarkTextBeginName = "ADDENDA_TEXTBEGIN";
                        // The cursor ends one line below ADDENDA_TEXTBEGIN, inside the section
                        // between the two continuous breaks; this is the section unprotected at
                        // the end.
                        ActiveDocument.Application.Selection.GoTo(ref bottomOfReport, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref addendumBookmarkTextBeginName);
						//move down
						ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
					}
					else
					{
						//bookmark(addendaEnd) goto
						object addendumBookmarkEndName = "ADDENDA_END";
						// Oldest-first layout: the new addendum goes after ADDENDA_END. All four
						// bookmarks are added again, so ADDENDA_END moves below the new text and
						// the next addendum in this mode lands after it.
						ActiveDocument.Application.Selection.GoTo(ref bottomOfReport, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref addendumBookmarkEndName);
						//move down
						ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
						//bookmark(addendaTextBegin) add
						addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
						ActiveDocument.Bookmarks.Add("ADDENDA_TEXTBEGIN", ref addendumBookmarkBegin);
						//type paragraph
						ActiveDocument.Application.Selection.TypeParagraph();
						//insert section break
						ActiveDocument.Application.Selection.InsertBreak(ref sectionBreak);
						ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
						//line add
						addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
						ActiveDocument.Shapes.AddLine(0, 0, 350, 0, ref addendumBookmarkBegin);
						//move down
						ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
						//type paragraph
						ActiveDocument.Application.Selection.TypeParagraph();
						//insert section break
						ActiveDocument.Application.Selection.InsertBreak(ref sectionBreak);
						//bookmark(addendaTextEnd) add
						addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
						ActiveDocument.Bookmarks.Add("ADDENDA_TEXTEND", ref addendumBookmarkBegin);
						//type paragraph
						ActiveDocument.Application.Selection.TypeParagraph();
						//bookmark(addendaEnd) add
						addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
						ActiveDocument.Bookmarks.Add("ADDENDA_END", ref addendumBookmarkBegin);
						//type paragraph
						ActiveDocument.Application.Selection.TypeParagraph();
						//move up
						ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
						//line add
						addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
						ActiveDocument.Shapes.AddLine(0, 0, 350, 0, ref addendumBookmarkBegin);

						//bookmark(addendaTextBegin) goto
						object addendumBookmarkTextBeginName = "ADDENDA_TEXTBEGIN";
                        ActiveDocument.Application.Selection.GoTo(ref bottomOfReport, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref addendumBookmarkTextBeginName);
						//move down
						ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
					}
				}
				else
				{
					// No addenda area exists yet, so InsertAddendum picks where the first one
					// goes. BeforeHeader builds it at the REPORTEND bookmark, while AfterHeader
					// and any other value build it at the body bookmark; each falls back to the
					// document end or start when its bookmark is missing.
					switch (EmbeddedReportingContext.Instance.EmbeddedReportingModel.InsertAddendum)
					{
						case InsertAddendumPosition.BeforeHeader:
							// With REPORTEND present, the selection goes to that bookmark and
							// steps one character left, and a fresh paragraph there becomes
							// ADDENDA_BEGIN, followed by the text area between two continuous
							// section breaks. In this branch ADDENDA_TEXTEND and ADDENDA_END are
							// added at the same spot.
							if (ActiveDocument.Bookmarks.Exists("REPORTEND"))
							{
								//bookmark(reportEnd) goto
								object reportEndBookmarkName = "REPORTEND";
								ActiveDocument.Application.Selection.GoTo(ref bottomOfReport, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref reportEndBookmarkName);
								//move left
								ActiveDocument.Application.Selection.MoveLeft(ref wdCharacter, ref unitLine, ref WinWordControl.oMissing);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//bookmark(addendaBegin) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_BEGIN", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//bookmark(addendaTextBegin) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_TEXTBEGIN", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//insert section break
								ActiveDocument.Application.Selection.InsertBreak(ref sectionBreak);
								ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//line add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Shapes.AddLine(0, 0, 350, 0, ref addendumBookmarkBegin);
								//move down
								ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//insert section break
								ActiveDocument.Application.Selection.InsertBreak(ref sectionBreak);
								//bookmark(addendaTextEnd) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_TEXTEND", ref addendumBookmarkBegin);
								//bookmark(addendaEnd) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_END", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//move up
								ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//line add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Shapes.AddLine(0, 0, 350, 0, ref addendumBookmarkBegin);
                        
								//bookmark(addendaTextBegin) goto
								object addendumBookmarkTextBeginName = "ADDENDA_TEXTBEGIN";
                                ActiveDocument.Application.Selection.GoTo(ref bottomOfReport, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref addendumBookmarkTextBeginName);
								//move down
								ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
							}
							else
							{
								//end key
								ActiveDocument.Application.Selection.EndKey(ref wdDocument, ref WinWordControl.oMissing);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//bookmark(addendaBegin) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_BEGIN", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//bookmark(addendaTextBegin) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_TEXTBEGIN", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//insert section break
								ActiveDocument.Application.Selection.InsertBreak(ref sectionBreak);
								ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//line add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Shapes.AddLine(0, 0, 350, 0, ref addendumBookmarkBegin);
								//move down
								ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//insert section break
								ActiveDocument.Application.Selection.InsertBreak(ref sectionBreak);
								//bookmark(addendaTextEnd) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_TEXTEND", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//bookmark(addendaEnd) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_END", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//move up
								ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//line add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Shapes.AddLine(0, 0, 350, 0, ref addendumBookmarkBegin);
                        
								//bookmark(addendaTextBegin) goto
								object addendumBookmarkTextBeginName = "ADDENDA_TEXTBEGIN";

								ActiveDocument.Application.Selection.GoTo(ref bottomOfReport, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref addendumBookmarkTextBeginName);
								//move down
								ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
							}
							break;
						case InsertAddendumPosition.AfterHeader:
						default:
							// The build starts at the body bookmark: a paragraph is typed, the
							// selection moves up one line, and ADDENDA_BEGIN is placed there; the
							// rest follows the same sequence as the other branches.
							if (ActiveDocument.Bookmarks.Exists(WordReportEditControl.BODY_BOOKMARK))
							{
								//bookmark(body) goto
								object bodyName = "BODY";
                                ActiveDocument.Application.Selection.GoTo(ref bottomOfReport, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref bodyName);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//move up
								ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//bookmark(addendaBegin) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_BEGIN", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//bookmark(addendaTextBegin) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_TEXTBEGIN", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//insert section break
								ActiveDocument.Application.Selection.InsertBreak(ref sectionBreak);
								ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//line add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Shapes.AddLine(0, 0, 350, 0, ref addendumBookmarkBegin);
								//move down
								ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//insert section break
								ActiveDocument.Application.Selection.InsertBreak(ref sectionBreak);
								//bookmark(addendaTextEnd) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_TEXTEND", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//bookmark(addendaEnd) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_END", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//move up
								ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//line add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Shapes.AddLine(0, 0, 350, 0, ref addendumBookmarkBegin);
                        
								//bookmark(addendaTextBegin) goto
								object addendumBookmarkTextBeginName = "ADDENDA_TEXTBEGIN";

								ActiveDocument.Application.Selection.GoTo(ref bottomOfReport, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref addendumBookmarkTextBeginName);
								//move down
								ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
							}
							else
							{
								//home key
								ActiveDocument.Application.Selection.HomeKey(ref wdDocument, ref WinWordControl.oMissing);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//move up
								ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//bookmark(addendaBegin) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_BEGIN", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//bookmark(addendaTextBegin) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_TEXTBEGIN", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//insert section break
								ActiveDocument.Application.Selection.InsertBreak(ref sectionBreak);
								ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//line add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Shapes.AddLine(0, 0, 350, 0, ref addendumBookmarkBegin);
								//move down
								ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//insert section break
								ActiveDocument.Application.Selection.InsertBreak(ref sectionBreak);
								//bookmark(addendaTextEnd) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_TEXTEND", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//bookmark(addendaEnd) add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Bookmarks.Add("ADDENDA_END", ref addendumBookmarkBegin);
								//type paragraph
								ActiveDocument.Application.Selection.TypeParagraph();
								//move up
								ActiveDocument.Application.Selection.MoveUp(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
								//line add
								addendumBookmarkBegin = ActiveDocument.Application.Selection.Range;
								ActiveDocument.Shapes.AddLine(0, 0, 350, 0, ref addendumBookmarkBegin);
                        
								//bookmark(addendaTextBegin) goto
								object addendumBookmarkTextBeginName = "ADDENDA_TEXTBEGIN";

								ActiveDocument.Application.Selection.GoTo(ref bottomOfReport, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref addendumBookmarkTextBeginName);
								//move down
								ActiveDocument.Application.Selection.MoveDown(ref wdLine, ref unitLine, ref WinWordControl.oMissing);
							}
							break;
					}

				}


				// Screen updating is switched on here, whatever its earlier state was.
				ActiveDocument.Application.ScreenUpdating = true;
				// Selection.Sections holds the section the cursor is in after the final MoveDown,
				// which is the new text section; only this section becomes editable under form
				// protection.
				foreach (Section section in ActiveDocument.Application.Selection.Sections)
				{
					section.ProtectedForForms = false;
				}
				// The document with the new addendum becomes the reported one and gets a new temp
				// file name, RTF or DOC according to the model's storage flag. GetReportBody later
				// saves to that name.
				activeReportedDocument = ActiveDocument;
				if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.StorageFormatIsRTF)
					activeReportedFileName = MakeNewTempFileName(ReportBodyFormat.RTF);
				else
					activeReportedFileName = MakeNewTempFileName(ReportBodyFormat.DOC);

				// Protection is applied last, after every bookmark, break and shape exists,
				// because the build needs the document unprotected.
				ActiveDocument.Protect(WdProtectionType.wdAllowOnlyFormFields, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref WinWordControl.oMissing);
			}

			finally
			{
				ActiveDocument.ActiveWindow.View.Type = saveView;
			}
        }

		public ReportDetailsContainerReportBody StopReport(bool getReport, bool forPrint, int forReportKey, int forPatientKey, bool forBackgroundReporting)
		{
			// forPrint only hands the current file name to Print, and the keys are kept for the
			// base Print call; the actual work is done by StopReport(getReport,
			// forBackgroundReporting).
			if (forPrint)
			{
				this.toBePrintedFileName = activeReportedFileName;
			}

			reportKey = forReportKey;
			patientKey = forPatientKey;

			return StopReport(getReport, forBackgroundReporting);
		}

		/// <summary>
		/// Same as the keyed overload, but reportKey and patientKey are left as they are.
		/// </summary>
		public ReportDetailsContainerReportBody StopReport(bool getReport, bool forPrint, bool forBackgroundReporting)
		{
			if (forPrint)
			{
				this.toBePrintedFileName = activeReportedFileName;
			}
			
			return StopReport(getReport, forBackgroundReporting);
		}

		private static ReportBodyFormat ReportBodyFormat
		{
			get
			{
				// Format that GetReportBody passes to MakeNewTempFileName: DOCX unless the model
				// stores RTF.
				return !EmbeddedReportingContext.Instance.EmbeddedReportingModel.StorageFormatIsRTF ? ReportBodyFormat.DOCX : ReportBodyFormat.RTF;
			}
		}

		/// <summary>
		/// Get the report body by saving the report, then reading the file and return it as a byte array.
		/// It will also remove the editable area marks.
		/// </summary>
        /// <param name="getReport">Should it return the content of the report or nothing at all</param>
        /// <param name="closeDocument">If not requested, will save it under a different name. The current document will stay opened</param>
		/// <returns>The report body to put in BMS DB</returns>
		public ReportDetailsContainerReportBody GetReportBody(bool getReport, bool closeDocument)
        {
            // Screen updating is switched off while saving and restored before returning.
            bool screenUpdating = WordAppScreenUpdating;

            WordAppScreenUpdating = false;

            // This happens only when the document will be closed: a missing name, or one not under
            // the temp directory (compared case-insensitively), is replaced by a new temp name.
            // The file saved and read back here is then a temp file.
            if(closeDocument)
            {
                if(activeReportedFileName == null || !activeReportedFileName.StartsWith(WordReportEditControl._tempDirectory, StringComparison.OrdinalIgnoreCase))
                {
                    activeReportedFileName = MakeNewTempFileName(ReportBodyFormat);
                }
            }

            // The zoom is set to 100 before the document is saved and is not restored in this
            // method.
            ZoomLevel = 100;

            ReportDetailsContainerReportBody result = null;
            // Returns null without touching Word when no document is being reported.
            if (activeReportedDocument != null)
            {
                result = GetReportBody(getReport, closeDocument, wordApplication, activeReportedFileName, activeReportedDocument);
            }

            WordAppScreenUpdating = screenUpdating;
            return result;
		}

        /// <summary>
        /// Get the report body by saving the report, then reading the file and return it as a byte array.
        /// It will also remove the editable area marks.
        /// </summary>
        /// <param name="getReport">Should it return the content of the report or nothing at all</param>
        /// <param name="closeDocument">If not requested, will save it under a different name. The current document will stay opened</param>
        /// <param name="wordApplication">the word application instance</param>
        /// <param name="activeReportedFileName">the filename to save in</param>
        /// <param name="activeReportedDocument">the document to save</param>        
        /// <returns>The report body to put in BMS DB</returns>
        public static ReportDetailsContainerReportBody GetReportBody(bool getReport, bool closeDocument, _Application wordApplication, string activeReportedFileName, _Document activeReportedDocument)
        {
            ReportDetailsContainerReportBody reportBody = null;

            // Activated first, so that Word's own active document is the one being saved or
            // discarded.
            activeReportedDocument.Activate();
            // When getReport is false, the document is discarded without saving and the method
            // returns null.
            if (!getReport)
            {
                WordDocumentPersister.CloseWithoutSave(activeReportedDocument);
            }
            else
            {
                // When the model asks for it, hidden text is replaced before saving, so it does
                // not reach the stored body.
                if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.RemoveHiddenText)
                {
                    WordUtilities.ReplaceHiddenText(activeReportedDocument);
                }
                // closeDocument is passed on to the persister. The file is then opened with
                // FileShare.ReadWrite, so the read works even while Word still has the document
                // open.
                WordDocumentPersister.Save(activeReportedDocument, activeReportedFileName, closeDocument);
				
                try
                {
                    byte[] reportContent;
                    using (Stream f = new FileStream(activeReportedFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        reportContent = new byte[f.Length];
                        f.Read(reportContent, 0, reportContent.Length);
                    }
                    reportBody = new ReportDetailsContainerReportBody();
                    // RTF is text, so its bytes are decoded as UTF-8 into Value; any other content
                    // is stored as Base64 and tagged DOCX. Example: the bytes 0x50 0x4B become
                    // "UEs=".
                    if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.StorageFormatIsRTF)
                    {
                        reportBody.Value = System.Text.Encoding.UTF8.GetString(reportContent);
                        reportBody.format = ReportBodyFormat.RTF;
                    }
					else
					{
                        reportBody.Value = Convert.ToBase64String(reportContent, 0, reportContent.Length);
						reportBody.format = ReportBodyFormat.DOCX;
					}
                }
                catch (Exception e)
                {
                    log.Error(e);
                }
            }
            return reportBody;
        }

		/// <summary>
		/// That function must be call each time the document will be closed by the user.
        /// Because this document won't exist anymore, it will also delete the associated "active" variables, 
        /// so the caller won't do the mistake anymore.
		/// </summary>
		public ReportDetailsContainerReportBody StopReport(bool getReport, bool forBackgroundReporting)
        {
            // closeDocument is the inverse of forBackgroundReporting. Background reporting keeps
            // the document open and keeps the active fields, so reporting can continue on the same
            // document. Otherwise the contents are cleared and all three active references are
            // reset. Example: StopReport(true, false) saves, closes, returns the body and clears
            // the fields.
            ReportDetailsContainerReportBody reportBody = GetReportBody(getReport, !forBackgroundReporting);

            if (!forBackgroundReporting)
            {
                ClearContents();
                ClearActiveReportedDocument();
            }
            return reportBody;
        }

        /// <summary>
        /// Clear the variables outlining the current active reported document.
        /// </summary>
        public void ClearActiveReportedDocument()
        {
            // The base ActiveDocument is cleared too, so EnsureActiveDocument has nothing to
            // restore afterwards.
            activeReportedFileName = null;
            activeReportedDocument = null;
            ActiveDocument = null;
        }

        /// <summary>
        /// That function must be call each time an addendum is ended.
        /// Because this document won't exist anymore, it will also delete the associated "active" variables, 
        /// so the caller won't do the mistake anymore.
        /// </summary>
        public virtual ReportDetailsContainerReportBody StopAddendum(bool forPrint, bool forBackgroundReporting)
        {
			// Report and patient keys of 0 are passed on.
			return StopAddendum(forPrint, 0, 0, forBackgroundReporting);
        }

		public virtual ReportDetailsContainerReportBody StopAddendum(bool forPrint, int forReportKey, int forPatientKey, bool forBackgroundReporting)
        {
			// The status text goes in first, then the protection is lifted with false, and the
			// addendum is saved with getReport true, so the addendum content is always saved here.
			ApplyAddendumStatusText();

			UnprotectWord(false);

			return StopReport(true, forPrint, forReportKey, forPatientKey, forBackgroundReporting);
        }
		
        /// <summary>
		/// Set the file name of the document to be printed in the Word Widget.
		/// </summary>
		public void SetToBePrintedFileName(string fileName)
		{
			this.toBePrintedFileName = fileName;
		}

		/// <summary>
		/// Clear the file name of the document to be printed.
		/// </summary>
		public void ClearToBePrintedFileName()
		{
			this.toBePrintedFileName = null;
		}

        public bool Print(bool askForPrinter, int printReportKey, int printPatientKey)
        {
            this.reportKey = printReportKey;
            this.patientKey = printPatientKey;

            return Print(askForPrinter);
        }

		public bool Print(bool askForPrinter)
		{
            bool success = false;
            try
            {
                Document documentToPrint = null;
                // A file named by StopReport(forPrint) or SetToBePrintedFileName is opened and
                // printed. Otherwise documentToPrint stays null, and with screen updating off, the
                // live document's watermark is set to washout for the printout.
                if (toBePrintedFileName != null)
                {
                    documentToPrint = OpenFileForPrint(toBePrintedFileName);
                }
                else
                {
                    WordAppScreenUpdating = false;
                    SetWatermarkAsWashout();
                }
    
                success = base.Print(askForPrinter, documentToPrint, reportKey, patientKey);

                // The keys are reset right after printing, so each pair serves one print.
                reportKey = 0;
                patientKey = 0;

                if (toBePrintedFileName != null)
                {
                    CloseFile(toBePrintedFileName);	//otherwise bookmarks will not be refreshed when same file is opened
                }
                else
                {
                    // After the live document is printed, the watermark brightness is changed
                    // again and screen updating returns.
                    ChangeWatermarkBrightnessForImpax();
                    WordAppScreenUpdating = true;
                }
            }
            catch(Exception e)
            {
                log.Error("WordReportEditControl.Print", e);
            }
			finally
			{
                // The file name is cleared on every exit, failures included, so the next Print
                // uses the live document unless a new name is set. Screen updating is switched on
                // whatever it was before.
                toBePrintedFileName = null;
                WordAppScreenUpdating = true;
			}

            return success;
		}

		#endregion

		/// <summary>
		/// Change the watermark dynamically to the watermark
		/// specified, if this can be done.
		/// </summary>
		/// <param name="watermarkIndex">index of the watermark to apply</param>
        public void ChangeWatermark(int watermarkIndex)
        {   
            log.Debug("Enter WordReportEditControl::ChangeWatermark");

            // When Word is not running, the call is silently skipped.
            if (!ReportingComponentResolver.BasicReporting.IsWordRunning() || wordApplication == null)
            {
                return;
            }

            bool updating = WordAppScreenUpdating;
            WordAppScreenUpdating = false;

            try
            {
                // Applies to whatever document Word has active, not necessarily
                // activeReportedDocument, and only when at least one document is open.
                if(wordApplication.Documents.Count > 0)
				{
                    ChangeWatermark(wordApplication.ActiveDocument, watermarkIndex);
				}
            }
            catch(Exception x)
            {
                log.Error("WordReportEditControl::ChangeWatermark", x);
            }
            finally
            {
                WordAppScreenUpdating = updating;
            }
            
            log.Debug("Leave WordReportEditControl::ChangeWatermark");
          
        }


		/// <summary>
		/// Apply the addendum status line to the addendum document
		/// </summary>
		private void ApplyAddendumStatusText()
		{
			try
			{
				// The literal "-" as the addendum text switches the status line off.
				if (!string.Equals(ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.StatuslineAddendumText, "-"))
				{
					object wordSection = WdUnits.wdSection;
					object wordMove = WdMovementType.wdMove;
					// Get the Addendum Status Text
					string addendumStatus = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.GetStatusName("AV", "L");
					string user = EmbeddedReportingContext.Instance.EmbeddedReportingModel.UserName;
					string addendumText = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.StatuslineAddendumText;
					string addressing = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.TextDocVal;

					// Compose the new status
					string newStatus = addendumText + " " + addendumStatus + " " + "(" + System.DateTime.Now.ToString() + ")" + " / " + addressing + " " + user;

					if (addendumText == "-")
					{
						return ;
					}
					// With InsertAddendumStatusLineAtTop, the selection is moved by its section
					// start and Home, and the status is followed by two paragraph marks, which
					// leaves an empty paragraph under it. Otherwise the selection is moved by its
					// section end and End, and one paragraph mark goes before the status.
					if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.InsertAddendumStatusLineAtTop)
					{
						ActiveDocument.Application.Selection.MoveStart(ref wordSection, ref WinWordControl.oMissing);
						ActiveDocument.Application.Selection.HomeKey(ref WinWordControl.oMissing, ref wordMove);
						ActiveDocument.Application.Selection.TypeText(newStatus);
						ActiveDocument.Application.Selection.TypeParagraph();
						ActiveDocument.Application.Selection.TypeParagraph();
					}
					else
					{
						ActiveDocument.Application.Selection.MoveEnd(ref wordSection, ref WinWordControl.oMissing);
						ActiveDocument.Application.Selection.EndKey(ref WinWordControl.oMissing, ref wordMove);
						ActiveDocument.Application.Selection.TypeParagraph();
						ActiveDocument.Application.Selection.TypeText(newStatus);
					}
				}
			}
			catch (Exception e)
			{
				// A failure is logged and swallowed, so StopAddendum still goes on to save the
				// addendum.
				log.Error("WordReportEditControl::ApplyAddendumStatusText", e);
			}
		}

		public void InsertStatusLine(string physician, string physicianText, string name, string statusText)
        {
            try
            {
                // Delegates with the reported document cast to Document; errors are logged, not
                // thrown.
                ReportingComponentResolver.ImpaxSpecific.InsertStatusLineForExistingDocument((Document)activeReportedDocument, physician, physicianText, name, statusText);
            }
            catch (Exception e)
            {
                log.Error(e);
            }
        }
        
        /// <summary>
        /// If the Word Application still exist, activate the document previously reported.
        /// </summary>
		public void ActivateReportedDocument()
		{
            log.Debug("Enter WordReportEditControl::ActiveReportedDocument");
            // Acts only when Word runs and a reported document exists. The base ActiveDocument is
            // left as it is, unlike ActivateReportedAddendumDocument, which also sets it.
            if (ReportingComponentResolver.BasicReporting.IsWordRunning() && activeReportedDocument != null)
            {
				try
				{
					activeReportedDocument.Activate();
				}
				catch (Exception e)
                {
                    log.Error("Fail to activate reported document.", e);
				}
            }
            log.Debug("Leave WordReportEditControl::ActiveReportedDocument");
		}

		public void ActivateReportedAddendumDocument()
		{
            if (ReportingComponentResolver.BasicReporting.IsWordRunning() && activeReportedDocument != null)
            {
				try
				{
					ActiveDocument = activeReportedDocument;
					activeReportedDocument.Activate();
				}
				catch (Exception e)
				{
					log.Error("Fail to activate reported addendum document.", e);
				}
            }
        }

		/// <summary>
		/// Open the template and create a new document from it.
		/// </summary>
		protected bool LoadTemplate(string templateName, int patientKey, int reportKey)
		{
            log.Debug("Enter WordReportEditControl::LoadTemplate");
			// First, check the template
			string templateFile = System.IO.Path.Combine(TemplatePath, templateName + ".dot");
            EmbeddedReportingContext.Instance.EmbeddedReportingModel.WordTemplate = templateFile; // save it in the model for use by IA client

			if(!System.IO.File.Exists(templateFile))
			{
				log.Error("Cannot find template: "+templateFile+ "\r\n");
				return false;
			}

            if (!ReportingComponentResolver.BasicReporting.IsWordRunning() || wordApplication == null)
            {
                RestartWord();
            }
		   
			bool ok = false;
			bool retry = true;
			// Loops until a document is set up or the user declines a retry. A false from
			// UpdateAutoTexts returns false at once, without asking.
			while (!ok && retry)
			{
				try
				{
					// create the file name
                    if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.StorageFormatIsRTF)
                        this.activeReportedFileName = MakeNewTempFileName(ReportBodyFormat.RTF);
					else
                        this.activeReportedFileName = MakeNewTempFileName(ReportBodyFormat.DOC);
                    
                    object templateDocument = templateFile;
                    // A new document is created from the template. activeReportedDocument stays
                    // set even if later steps fail, and InitializeNewReport closes it in that
                    // case.
                    activeReportedDocument = wordApplication.Documents.Add(ref templateDocument, ref WinWordControl.oMissing, ref WinWordControl.oMissing, ref WinWordControl.oMissing);
                    // The documents are not shown as separate taskbar entries.
                    wordApplication.ShowWindowsInTaskbar = false;

				    ActiveDocument = activeReportedDocument;

					ReportingComponentResolver.ImpaxSpecific.InitExistingWordApplication(ActiveDocument.Application);

                    if (TaskData.Instance.RisParameters.UseWatermark)
					{
                        ReportingComponentResolver.ImpaxSpecific.ChangeDocumentWatermark(3, (Document)activeReportedDocument);
					}

					ActiveDocument.Application.Visible = true;

					if (UpdateAutoTexts(patientKey, reportKey))	// it's very important to do this before ShowBookmarks(), otherwise dictation will not work well.
					{
						// Once the auto texts are filled, the post-creation macro runs (its errors
						// are only logged), the cursor goes to the body bookmark, and Word's
						// window is activated, focused and has its handle passed on.
						RunMacroAfterReportCreation();
						// Go to the body bookmark
						NavigateToBookMark(WordReportEditControl.BODY_BOOKMARK);
                        wordApplication.ActiveWindow.Activate();
					    wordApplication.ActiveWindow.SetFocus();
                        PutWindowHandleToWord();
						ok = true;
					}
					else
					{
						return false;
					}
				}
				catch(Exception e)
				{
					log.Error("Failed to open template in Word to create new document", e);
                    string msg;
                    // The message depends on whether more than one Winword process is running.
                    // Only a Yes answer retries, and each retry restarts Word first; No and Cancel
                    // end the loop with false.
                    if (Process.GetProcessesByName("Winword").Length > 1)
                    {
                        msg = LR.GetString("LR_RETRY_DICTATION_WARNING_KILL_WORD");
                    }
                    else
                    {
                        msg = LR.GetString("LR_RETRY_DICTATION_WARNING");
                    }
                    retry = (Framework.GenericDialog.Show(ZenlaDex.TextArea.Views.ViewRegistry.Instance.ApplicationForm, msg,
                                                          LR.GetString("LR_WARNING"), Framework.GenericDialog.GenericDialogButtons.YesNoCancel) == Framework.GenericDialog.GenericDialogResult.Yes);
					if (retry)
					{
						RestartWord();
					}
				}
			}

            log.Debug("Leave WordReportEditControl::LoadTemplate");
			return ok;
		}

        /// <summary>
        /// Macro failures are logged with their message only and do not stop report creation.
        /// </summary>
        private void RunMacroAfterReportCreation()
        {
            try
            {
                ReportingComponentResolver.ImpaxSpecific.RunMacroAfterReportCreation();
            }
            catch (Exception e)
            {
                log.Error(e.Message);
            }
        }

		/// <summary>
		/// Searches the number of occurences of a string inside another string
		/// </summary>
		/// <param name="strSource">String in which the count is performed</param>
		/// <param name="strToCount">String used for search.</param>
		/// <returns></returns>
		protected static int CharCount(string strSource, string strToCount)
		{
			// Counts matches by cutting the source one character past each match start, so matches
			// may overlap. Example: CharCount("a,b,c", ",") finds "," at 1, then at 1 again in
			// "b,c", then none in "c", giving 2; CharCount("aaa", "aa") also gives 2.
			int iCnt=0;
			for (int i = strSource.IndexOf(strToCount); i != -1; i = strSource.IndexOf(strToCount))
			{
				iCnt++;
				strSource = strSource.Substring(i + 1);
			}
			return iCnt;
		}


		#endregion


		#region deleting files

		/// <summary>
		/// The explicit path runs the full cleanup; the finalizer runs the same cleanup with false.
		/// </summary>
		public void Dispose()
		{
            Dispose(true);
		}

		~WordReportEditControl()
		{
            Dispose(false);
		}

        private void Dispose(bool isDisposing)
        {
            log.Debug("Enter Dispose WordReportEditControl");

            // The flag makes a second call return at once, so the files are not deleted twice.
            if (isDisposed)
            {
                return;
            }

            // Order: the speech instance is disposed, the files queued by the persister are
            // deleted, the temp files are removed, and only then is the base control disposed.
            // SuppressFinalize is requested only on the explicit path.
            DisposePhilipsFactory();
            DeleteLockedFiles();
            CleanTemporaryFiles();

            base.Dispose(isDisposing);
            if (isDisposing)
            {
                GC.SuppressFinalize(this);
            }

            isDisposed = true;
        }

        /// <summary>
        /// Empty override: the base handler is not called, so this control does not raise
        /// VisibleChanged.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
        }


        private static void DeleteLockedFiles()
        {
            // Each path queued in WordDocumentPersister.FilesToDelete is tried once; a failure is
            // logged and the remaining files are still tried.
            foreach (string file in WordDocumentPersister.FilesToDelete)
            {
                try
                {
                    System.IO.File.Delete(file);
                }
                catch (Exception e)
                {
                    log.Error("WordReportEditControl.DeleteLockedFiles: ", e);
                }
            }
        }

        private void CleanTemporaryFiles()
        {
            try
            {
                // Nothing happens when no temp directory is set. The BackgroundReporting subfolder
                // and the signoff folder are cleaned only when the background reporting service is
                // used and that subfolder exists.
                if (_tempDirectory == null) return;

                DeleteFilesFromDirectory(_tempDirectory);
                if (ControllerRegistry.Instance.PostStudyController.PostStudyModel.UseBackgroundReportingService)
                {
                    if (Directory.Exists(Path.Combine(_tempDirectory, "BackgroundReporting")))
                    {
                        DeleteFilesFromDirectory(Path.Combine(_tempDirectory, "BackgroundReporting")); //background files            
                        DeleteBackgroundSignoffFolderAndFiles(); // delete the background signoff files                      
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("WordReportEditControl::CleanTemporaryFiles: ", e);
            }

        }

        /// <summary>
        /// Function to remove the Background signoff folder and all files.
        /// </summary>
        private void DeleteBackgroundSignoffFolderAndFiles()
        {
            try
            {

                // Directory.Delete without recursion succeeds only if the file cleanup left the
                // folder empty; otherwise the exception is logged and the folder stays.
                if (Directory.Exists(Path.Combine(_tempDirectory, "BackgroundSignoff")))
                {
                    DeleteFilesFromDirectory(Path.Combine(_tempDirectory, "BackgroundSignoff")); //background files
                    Directory.Delete(Path.Combine(_tempDirectory, "BackgroundSignoff"));
                }
            }
            catch (Exception e)
            {
                log.Error("WordReportEditControl::DeleteBackgroundSignoffFolderAndFiles: ", e);
            }

        }

        /// <summary>
        /// Function to remove files in a specified directory
        /// <param name="directory">
        /// path to the directory to clean
        /// </param>        
        /// </summary>
        private void DeleteFilesFromDirectory(string directory)
        {
            // Collects the files by extension pattern. On Windows the matching ignores case, and a
            // three-letter extension pattern such as "*.DOC" also matches longer extensions that
            // begin with it, such as .DOCX. Delete failures, such as files still open, are only
            // logged at debug level.
            ArrayList filesForDeletion = new ArrayList(Directory.GetFiles(directory, "*.IADOC"));
            filesForDeletion.AddRange(Directory.GetFiles(directory, "*.wav"));
            filesForDeletion.AddRange(Directory.GetFiles(directory, "*.srr")); //meta files
            filesForDeletion.AddRange(Directory.GetFiles(directory, "*.srd")); //meta files           
            filesForDeletion.AddRange(Directory.GetFiles(directory, "*.DOC"));
            filesForDeletion.AddRange(Directory.GetFiles(directory, "*.RTF"));
            filesForDeletion.AddRange(Directory.GetFiles(directory, "*.DIR"));
            foreach (string file in filesForDeletion)
            {
                try
                {
                    System.IO.File.Delete(file);
                }
                catch (Exception e)
                {
                    log.Debug("WordReportEditControl::CleanTemporaryFiles Invoke Delete on File", e);
                }
            }
        }
        #endregion


        /// <summary>
		/// Resets the blue screen background in Word XP.
		/// </summary>
		private void ResetWordBlueScreen()
		{
            log.Debug("Enter WordReportEditControl::ResetWordBlueScreen");
            // When Word is not running, a new application instance is created just to reach this
            // option; BlueScreen is changed only on version "10.".
            if (!ReportingComponentResolver.BasicReporting.IsWordRunning() || wordApplication == null)
            {
                wordApplication = new Microsoft.Office.Interop.Word.ApplicationClass();
            }

			if(IsWinWordXP(wordApplication))
			{
                wordApplication.Options.BlueScreen = false; // Intentionally this setting is NOT saved (to avoid Word start in safe mode)
			}

            log.Debug("Leave WordReportEditControl::ResetWordBlueScreen");
		}


		#region speechmagic interface


		/// <summary>
		/// Disposes the speechfactory.
		///
		/// When SpeechMagic is used, make sure the SpeechMagic instance will be disposed to avoid high memory usage.
		/// </summary>
		private void DisposePhilipsFactory()
		{
			// The speech instance is disposed only when the model says it is in use.
			if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseSpeechMagic)
			{
				Interactive.FacadeInteractive.Instance().DisposeInstance();
			}
		}

		#endregion


        #region Interface IReportEditControl

        public void UnloadWordApplication()
        {        
            try
            {
				// Restoration runs first, while Word is still open: command bars, Word's settings
				// and the blue screen option are restored, then all files are closed.
				RestoreCommandBars();
				RestoreWord();
				ResetWordBlueScreen();
				CloseAllFiles();
				if (wordApplication != null)
                {
					// Missing is passed as the format and routing arguments of Quit.
					object saveChanges = System.Type.Missing;                    
                    try
                    {
                        #region SetTemplateAsSavedtoSuppressPrompt
                        // Template is modified message appearing when close Word using X button
                        foreach (Template tmpl in wordApplication.Templates)
                        {
                            // Each template is marked as saved on its own, so a failure on one is
                            // logged and the rest continue.
                            try
                            {
                                tmpl.Saved = true;
                            }
                            catch (Exception exSetSaved)
                            {
                                log.Error("WordReportEditControl::UnloadWordApplication", exSetSaved);
                            }
                        }
                        #endregion
                    }
                    catch (Exception Ex)
                    {
                        log.Error("WordReportEditControl::UnloadWordApplication", Ex);
                    }
                    
                    WinWordControl.CleanImpaxRisAddIn(wordApplication);
					// Word quits with oFalse as the save-changes argument.
					wordApplication.Quit(ref WinWordControl.oFalse, ref saveChanges, ref saveChanges);

					// Throw away all the Word instances.
					for (int i = 1000; Marshal.ReleaseComObject(wordApplication) > 0 && i > 0; i--);
					wordApplication = null;
				}

				// The template cleanup runs even when no application object was held. Any earlier
				// exception skips the remaining steps and is logged once.
				WinWordControl.CleanImpaxRisTemplate(TaskData.Instance.RisParameters.TempPath);
            }
            catch(Exception e)
            {
                log.Error("WordReportEditControl::UnloadWordApplication", e);
            }
        }

		public void KeepStatistics()
		{
			try
			{
				// Takes the baseline that ReportEmpty compares against from the active document.
				// Example: with 120, 140 and 25 stored, dictating one more word changes the counts
				// and ReportEmpty turns false. On failure all three are set to -1.
				EmbeddedReportingContext.Instance.EmbeddedReportingModel.CharactersNoSpace = ActiveDocument.ComputeStatistics(WdStatistic.wdStatisticCharacters, ref WinWordControl.oTrue);
				EmbeddedReportingContext.Instance.EmbeddedReportingModel.CharactersSpace = ActiveDocument.ComputeStatistics(WdStatistic.wdStatisticCharactersWithSpaces, ref WinWordControl.oTrue);
				EmbeddedReportingContext.Instance.EmbeddedReportingModel.Words = ActiveDocument.ComputeStatistics(WdStatistic.wdStatisticWords, ref WinWordControl.oTrue);
			}
			catch (Exception e)
			{
				log.Error("Failed to retrieve the statistics of the current active word document", e);
				EmbeddedReportingContext.Instance.EmbeddedReportingModel.CharactersNoSpace = -1;
				EmbeddedReportingContext.Instance.EmbeddedReportingModel.CharactersSpace = -1;
				EmbeddedReportingContext.Instance.EmbeddedReportingModel.Words = -1;
			}
		}

		public void SetCursorAtLastSaveLocation()
		{
			// Falls back to the body bookmark when no position was saved.
			if (ActiveDocument.Bookmarks.Exists(WordReportEditControl.CURSOR_POSITION_BOOKMARK))
			{
                SetCursorOn(WordReportEditControl.CURSOR_POSITION_BOOKMARK);
			}
			else
			{
                NavigateToBookMark(WordReportEditControl.BODY_BOOKMARK);
			}
		}

		/// <summary>
		/// Store the cursor position in a bookmark.
		/// </summary>
		public void SaveCursorPosition()
		{
			try
			{
				// The current Selection is passed as the range. Adding under an existing name
				// moves that bookmark, so only the last saved position is kept; sorting by name
				// and hiding hidden bookmarks only change how Word lists bookmarks.
				object positionRange = ActiveDocument.Application.Selection;                
				ActiveDocument.Bookmarks.Add(WordReportEditControl.CURSOR_POSITION_BOOKMARK, ref positionRange);
                ActiveDocument.Bookmarks.DefaultSorting = WdBookmarkSortBy.wdSortByName;
                ActiveDocument.Bookmarks.ShowHidden = false;
			}
			catch (Exception e)
			{
				log.Error(e.ToString());
			}
		}

		protected override void DefWndProc(ref Message m)
		{
            // The custom message is handled here and not passed to the base class. For that
            // message only wParam 11 does anything, and other wParam values are dropped; all other
            // messages go to base.DefWndProc.
            if (m.Msg == StandardReportMessage)
			{
                try
                {
					//standardtexts
					//select last word
                    if (m.WParam == new IntPtr(StandardReportPolicyTextParameter)) //userId+code
					{
						object wdWord = WdUnits.wdWord;
						object wdCount = 1;
						object wdExtend = WdMovementType.wdExtend;
                        // With fewer than two selected characters, the selection is extended one
                        // word to the left, so the inserted text replaces the last word.
                        if (ActiveDocument.Application.Selection.Text.Length < 2)
                        {
                            ActiveDocument.Application.Selection.MoveLeft(ref wdWord, ref wdCount, ref wdExtend);
                        }
                        // The first seven characters of the standard-text string are skipped and
                        // the rest is used as the code. The user-and-code lookup is tried first,
                        // and the lookup by code alone is the fallback.
                        string parameter = ReportingComponentResolver.BasicReporting.GetStandardText().Substring(7);
                        if (!InsertStandardTextByUserAndCode(parameter))
                        {
                            InsertStandardTextByCode(parameter);
                        }
					}

                }
                catch (Exception e)
                {
                    log.Error("Failed to insert standardText", e);
                }
			}
			else
			{
				base.DefWndProc(ref m);
			}
		}

        /// <summary>
        /// Insert a standard text given by its code
        /// </summary>
        /// <param name="standardTextCode">standardTextCode (can also be the BasicReporting identifier)</param>
        /// <returns>true if standardTextCode found</returns>
        public bool InsertStandardTextByCode(string standardTextCode)
        {
            try
            {
                // The reported document is made active first, so the text lands there.
                EnsureActiveDocument();
                StandardReport foundSTReport = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.getStandardReportByCode(standardTextCode);
                // Found text goes through the interactive control when UseInteractiveForCurrent is
                // set. Otherwise its bytes are written to a new .DOC file with a GUID name in
                // TempPath and inserted from there. The method returns true once the insert call
                // returns; a missing text or any exception gives false.
                if (foundSTReport != null && foundSTReport.Text != null)
                {
                    if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractiveForCurrent)
                    {
                        ((IAReportEditControl)this).InsertStandartTextNonVocal(foundSTReport);
                    }
                    else
                    {

                        string stDoc = Path.Combine(ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.TempPath,Guid.NewGuid()+".DOC");
                        using (Stream f = new FileStream(stDoc, FileMode.Create, FileAccess.Write))
                        {
                            f.Write(foundSTReport.Text, 0, foundSTReport.Text.Length);
                            f.Close();
                        }
                        this.InsertStandardText(stDoc);
                    }
                    return true;
                }
                
            }
            catch (Exception e)
            {
                log.Error("Failed to insert standardTextByCode", e);
            }

            return false;
        }

        /// <summary>
        /// insert a standard text given by key 
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>true if standardTextCode found</returns>
        public bool InsertStandardTextUserByKey(int key)
        {
            try
            {
                EnsureActiveDocument();
                // Same flow as InsertStandardTextByCode, but the text is looked up by a numeric
                // key.
                StandardReport foundSTReport = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.getStandardReportUserByKey(key);
                if (foundSTReport != null && foundSTReport.Text != null)
                {
                    if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractiveForCurrent)
                    {
                        ((IAReportEditControl)this).InsertStandartTextNonVocal(foundSTReport);
                    }
                    else
                    {

                        string stDoc = Path.Combine(ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.TempPath,Guid.NewGuid()+".DOC");
                        using (Stream f = new FileStream(stDoc, FileMode.Create, FileAccess.Write))
                        {
                            f.Write(foundSTReport.Text, 0, foundSTReport.Text.Length);
                            f.Close();
                        }
                        this.InsertStandardText(stDoc);
                    }
                    return true;
                }

            }
            catch (Exception e)
            {
                log.Error("Failed to insert standardTextByCode", e);
            }

            return false;
        }



        /// <summary>
		/// Performs a find and replace on Microsoft Word.
		/// </summary>
		/// <param name="doc">
		/// doc of type Word.Application, it is the word application to use for find and replace.
		/// </param>
		/// <param name="findText">
		/// findText of type object, the text which needs to be replaced.
		/// </param>
		/// <param name="replaceWithText">
		/// replaceWithText of type object, the new text which is used to replace.
		/// </param>
		protected void FindAndReplace(Microsoft.Office.Interop.Word.Application doc,object findText,object replaceWithText)
		{
			// Find.Execute binds its arguments by position: findContinue fills Wrap and replaceAll
			// fills Replace, so every whole-word, case-insensitive match is replaced and the
			// search wraps past the end. The trailing false values fill the remaining option
			// slots.
			object matchCase = false;
			object matchWholeWord = true;
			object matchWildCards = false;
			object matchSoundsLike = false;
			object nmatchAllWordForms = false;
			object forward = true;
			object format = false;
			object matchKashida = false;
			object replace = false;
			object wrap = false;

			object replaceAll = WdReplace.wdReplaceAll; 
			object findContinue = WdFindWrap.wdFindContinue;  
			

			doc.Selection.Find.Execute(ref findText,ref matchCase,ref matchWholeWord,ref matchWildCards,ref matchSoundsLike,
				ref nmatchAllWordForms,ref forward,ref findContinue,ref format ,ref replaceWithText ,ref replaceAll,
				ref replace,ref wrap,ref matchKashida,ref replace);
		}

        /// <summary>
        /// insert a standard text given by user and code
        /// </summary>
        /// <param name="standardtextcode">code</param>
        /// <returns>true if standardTextCode found</returns>
        public bool InsertStandardTextByUserAndCode(string standardtextcode)
        {
            try
            {
                EnsureActiveDocument();
                // Same flow as InsertStandardTextByCode, but the lookup is by user and code.
                // DefWndProc calls this method first and falls back to the code lookup when it
                // returns false.
                StandardReport foundSTReport = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.getStandardReportByUserAndCode(standardtextcode);
                if (foundSTReport != null && foundSTReport.Text != null)
                {
                    if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractiveForCurrent)
                    {
                        ((IAReportEditControl)this).InsertStandartTextNonVocal(foundSTReport);
                    }
                    else
                    {

                        string stDoc = Path.Combine(ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.TempPath, Guid.NewGuid() + ".DOC");
                        using (Stream f = new FileStream(stDoc, FileMode.Create, FileAccess.Write))
                        {
                            f.Write(foundSTReport.Text, 0, foundSTReport.Text.Length);
                            f.Close();
                        }
                        this.InsertStandardText(stDoc);
                    }
                    return true;
                }

            }
            catch (Exception e)
            {
                log.Error("Failed to insert standardTextByCode", e);
            }

            return false;
        }



        #endregion
    }
}

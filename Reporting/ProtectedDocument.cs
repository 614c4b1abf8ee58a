/*
 * Protects a Word document through COM interop so that only form fields, or only comments, can be
 * edited, and removes that protection again. Form protection is set per section, so
 * ProtectFormFields first shows hidden text, strips every section break, re-inserts continuous
 * breaks at hidden /beginprotect and /endprotect markers, and then protects the sections
 * alternately by parity. All Selection work goes through the shared WordFactory.MyWord
 * application, so these methods act on its current selection and active document. One shared
 * password object is used both to unprotect and to protect. Custom document properties are read
 * and written through late-bound reflection calls.
 */
using System;

namespace Reporting
{
	/// <summary>
	/// This class will protect and unprotect Word document
	/// There is a need to remove break section from document in order to protect Word form
	/// After the unprotect the break sections are needed again, which Word will not re-enter the break sections
	/// Therefore this class will take care of all that jazzwith Word objects

	/// This class will also protect & unprotect for edit protection
	/// This involves protecting 
	///		- the top section - with beginbody/endbody bookmark
	///			This section would be a continous break and no form fields
	///		- and the middle section - beginbody/endbody
	///			This section = normal break, and containing all the form fields
	/// </summary>
	internal partial class ProtectedDocument
	{
		#region private variables
		private const string CUSTOM_DOCUMENT_PROPERTY_NAME = "EndProtectionBookmarkMoved";
		private static Quatenex.Dalmetro.Common.ReportingComponent.Logging log = Quatenex.Dalmetro.Common.ReportingComponent.Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(ProtectedDocument));
		/// <summary>
		/// Boxed Find options used by RemoveBreaks, kept as object fields because the interop
		/// Find.Execute takes every argument by ref.
		/// </summary>
		private static object Forward = true;
		private static object Wrap = Microsoft.Office.Interop.Word.WdFindWrap.wdFindContinue;
		private static object Format = false;
		private static object Matchcase = false;
		private static object MatchWholeWord = false;
		private static object MatchWildcards = false;
		private static object MatchSoundslike = false;
		private static object MatchAllWordForms = false;
		/// <summary>
		/// Makes a single Execute call replace every match instead of only the first.
		/// </summary>
		private static object ReplaceAll = Microsoft.Office.Interop.Word.WdReplace.wdReplaceAll;
		public static object oPassword = "<document-protection-password>";
		public static bool RisProtectionParameterEnabled = false;
		public static string Bookmark_Protect_For_Edit_Start = "BODY";
		public static string Bookmark_Protect_For_Edit_End = "REPORTEND";
		#endregion

		#region public methods
		/// <summary>
		/// Unprotect document
		/// </summary>
		/// <param name="PDocument"></param>
		/// <returns></returns>
		public static bool Unprotect(Microsoft.Office.Interop.Word.Document PDocument)
		{
			bool IsPasswordProtected;

			// Returns true only when the password-less attempt threw and the retry with oPassword
			// worked. It returns false both for a document with no protection and for one unlocked
			// without a password.
			if (PDocument.ProtectionType != Microsoft.Office.Interop.Word.WdProtectionType.wdNoProtection)
			{
				log._logger.Debug("ProtectedDocument - Unprotect document");
				try
				{
					// Tries the missing value as password first, so protection set without a
					// password comes off here.
					PDocument.Unprotect(ref WordFactory.oMissing);
					log._logger.Debug("Document is now unprotected (no password)");
					IsPasswordProtected = false;
				}
				catch(Exception)
				{
					// If this retry with the shared password also throws, the exception reaches
					// the caller.
					PDocument.Unprotect(ref oPassword);
					log._logger.Debug("Document is now unprotected (with password)");
					IsPasswordProtected = true;
				}
			}


			else
			{
				return false;
			}

			return IsPasswordProtected;
		}

        /// <summary>
        /// Unlike Unprotect, this goes straight to the shared password and does not report which
        /// path was taken. A document that is not protected is left alone.
        /// </summary>
        public static void UnprotectPasswordProtected(Microsoft.Office.Interop.Word.Document PDocument)
        {
            if (PDocument.ProtectionType != Microsoft.Office.Interop.Word.WdProtectionType.wdNoProtection)
            {
                PDocument.Unprotect(ref oPassword);
            }
        }

        /// <summary>
        /// Locks the whole document to comments only, using the shared password. DoProtect uses
        /// per-section form-field protection instead.
        /// </summary>
        public static void ProtectDocumentWithPassword(Microsoft.Office.Interop.Word.Document PDocument)
        {
            PDocument.Protect(Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyComments, ref WordFactory.oMissing, ref oPassword, ref WordFactory.oMissing, ref WordFactory.oMissing);
        }

		/// <summary>
		/// Whether the document is in protected state
		/// </summary>
		/// <param name="PDocument"></param>
		/// <returns></returns>
		public static bool IsDocumentProtected(Microsoft.Office.Interop.Word.Document PDocument)
		{
			try
			{
				// Only form-field and comment protection count as protected, so other protection
				// types return false. Any COM error is logged and also yields false.
				Microsoft.Office.Interop.Word.WdProtectionType protectionType = PDocument.ProtectionType;

				log._logger.Debug("IsDocumentProtected: " + 
				                  (protectionType == Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyFormFields || 
				                   protectionType == Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyComments));
				
				return protectionType == Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyFormFields || 
				       protectionType == Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyComments;
			}
			catch(Exception error)
			{
				log._logger.Debug(error, "Unable to verify whether document is protected.");
			}
			return false;
		}
		#endregion

		/// <summary>
		/// Since word 2000 section break is not required anymore
		/// For the word 97, for the ability to protect per area, a sectin break is required
		/// </summary>
		/// <param name="location"></param>
		private static void Format_InsertBreakUp(int location) // used to insert a seciton break UP the current position.
		{
			// Up places the break at the given character position.
			Format_InsertBreak("Up", location);
		}
		private static void Format_InsertBreakDown() // Used to insert a section BREAK Down the current position.
		{
			// Passing -1 means no explicit position; Down works from the current selection.
			Format_InsertBreak("Down", -1);
		}
		/// <summary>
		/// Inserts one continuous section break and hides the text after it up to the end of that
		/// line. With Down the break goes at the start of the line below the current one. If the
		/// selection is on the document's last line, an empty paragraph is added first so there is
		/// a line to move to.
		/// </summary>
		private static void Format_InsertBreak(string sPUpDown, int location)  // use to insert a section break UP or DOWN the current position
		{
			// When the application reports version "9.0", Word is made visible but minimized for
			// this work and hidden again at the end.
			if (WordFactory.MyWord.Version == "9.0") 
			{ 
				WordFactory.MyWord.WindowState = Microsoft.Office.Interop.Word.WdWindowState.wdWindowStateMinimize;
				WordFactory.MyWord.Visible = true; 
			} 

			object oUnit = Microsoft.Office.Interop.Word.WdUnits.wdLine;
			object oMove = Microsoft.Office.Interop.Word.WdMovementType.wdMove;

			// Clears hidden formatting at the insertion point so the break is not inserted as
			// hidden text.
			WordFactory.MyWord.Selection.Font.Hidden = 0;

			if(sPUpDown == "Down")
			{
				oUnit = Microsoft.Office.Interop.Word.WdUnits.wdLine;
				oMove = Microsoft.Office.Interop.Word.WdMovementType.wdMove;
				object oCount = 1;
				WordFactory.MyWord.Selection.EndKey(ref oUnit, ref oMove);
				int Retval = WordFactory.MyWord.Selection.MoveDown(ref oUnit, ref oCount, ref oMove);

				// MoveDown returns the number of lines moved, so 0 means the selection was already
				// on the last line.
				if(Retval == 0)
				{
					int CurrentPosition = WordFactory.MyWord.Selection.Start;
					Microsoft.Office.Interop.Word.Range theRange = WordFactory.MyWord.ActiveDocument.Characters.Last;

					int LastDocumentCharacterPosition = theRange.End;
					
					// Example: if the last character ends at 500 and the selection starts at 499,
					// the cursor sits before the final paragraph mark. In that case a paragraph is
					// added and the selection moves onto it.
					if( (CurrentPosition+1) == LastDocumentCharacterPosition)
					{
						WordFactory.MyWord.Selection.InsertParagraphAfter();
						WordFactory.MyWord.Selection.MoveDown(ref oUnit, ref oCount, ref oMove);
					}
				}
			}

			if(sPUpDown == "Down")
			{
				WordFactory.MyWord.Selection.HomeKey(ref oUnit, ref oMove);
			}
			else if(sPUpDown == "Up" && location != -1)
			{
				object oLocation = location;
				// A collapsed range at location makes the break land exactly there, not wherever
				// the selection happened to be.
				WordFactory.MyWord.ActiveDocument.Range(ref oLocation, ref oLocation).Select();
			}

			object wdSectionBreakContinuous = Microsoft.Office.Interop.Word.WdBreakType.wdSectionBreakContinuous;
			WordFactory.MyWord.Selection.InsertBreak(ref wdSectionBreakContinuous);

			if(sPUpDown == "Down")
			{
				object oCount2;
				oCount2 = 2;
				int Retval;
				// Moves back up two lines past the new break, trying once more when the first move
				// does not happen.
				Retval = WordFactory.MyWord.Selection.MoveUp(ref oUnit,ref oCount2,ref oMove);

				if(Retval == 0)
				{
					WordFactory.MyWord.Selection.MoveUp(ref oUnit,ref oCount2,ref oMove);
				}
			}

			// Remembers the start and then extends to the end of the line. The font settings below
			// apply to that extended selection.
			int CurrentCharacterPosition = WordFactory.MyWord.Selection.Start;
			oMove = Microsoft.Office.Interop.Word.WdMovementType.wdExtend;

			int Retval2 = WordFactory.MyWord.Selection.EndKey(ref oUnit, ref oMove);

			// When EndKey returns -1, the selection is set explicitly to the 13 characters from
			// the remembered start instead.
			if(Retval2 == -1)
			{
				WordFactory.MyWord.Selection.Start = CurrentCharacterPosition;
				WordFactory.MyWord.Selection.End = CurrentCharacterPosition + 13;
			}

			// Resets visible character formatting and marks the selection hidden, so it disappears
			// once ShowHiddenText is turned off again.
			Microsoft.Office.Interop.Word.Font sel_Font = WordFactory.MyWord.Selection.Font;
			sel_Font.Size = 10;
			sel_Font.Underline = Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone;
			sel_Font.ColorIndex = Microsoft.Office.Interop.Word.WdColorIndex.wdAuto;
			sel_Font.StrikeThrough = 0;		// Bit 1, Strikethrough effect?
			sel_Font.Superscript = 0;		// Bit 2, Superscript effect?
			sel_Font.Subscript = 0;			// Bit 4, Subscript effect?
			sel_Font.Shadow = 0;			// Bit 8, Shadow effect?
			sel_Font.Hidden = 1;			// Bit 16, Hidden effect?
			sel_Font.SmallCaps = 0;			// Bit 32, Small Caps effect?
			sel_Font.AllCaps = 0;			// Bit 64, All Caps effect?
			sel_Font.Outline = 0;			// Bit 128, Outline effect?
			sel_Font.Spacing = 0;
			sel_Font.Position = 0;			// Positioning. Higher values => Higher positions.
			sel_Font.Kerning = 0;
			sel_Font.Bold = 0;
			sel_Font.Italic = 0;

			if (sPUpDown == "Down")
			{
				object Count = 2;
				oMove = Microsoft.Office.Interop.Word.WdMovementType.wdMove;
				// Moves two lines down before returning, so the caller's next search starts below
				// the break.
				WordFactory.MyWord.Selection.MoveDown(ref oUnit, ref Count, ref oMove);
			}
			WordFactory.MyWord.ScreenRefresh();

			if (WordFactory.MyWord.Version == "9.0") { WordFactory.MyWord.Visible = false; }
		}
		/// <summary>
		/// Put Word to Normal View and turn on Hidden text
		/// </summary>
		private static void ShowHiddenAndNormal()
		{
			// ReenterBreaks relies on this, because Find only matches hidden text while that text
			// is displayed.
			WordFactory.MyWord.ActiveWindow.View.ShowHiddenText = true;
			WordFactory.MyWord.ActiveWindow.View.Type = Microsoft.Office.Interop.Word.WdViewType.wdNormalView;
		}
		/// <summary>
		/// Remvoe existing breaks
		/// </summary>
		private static void RemoveBreaks() // Removes all BREAKS from a document so a RE-formatting can occur.
		{
			// need to go to the start of the document
			// otherwise after a break is removed the selection keeps going down to the end of the document.
			object oUnit = Microsoft.Office.Interop.Word.WdUnits.wdStory;
			object oMove = Microsoft.Office.Interop.Word.WdMovementType.wdMove;
			WordFactory.MyWord.Selection.HomeKey(ref oUnit,ref oMove);

			// ^b is Word's Find code for a section break. Replacing every match with an empty
			// string removes all breaks so ReenterBreaks can rebuild them.
			object findText = "^b";
			object replaceText = "";
			WordFactory.MyWord.Selection.Find.Execute(ref findText, ref Matchcase,
				ref MatchWholeWord,ref MatchWildcards, ref MatchSoundslike, 
				ref MatchAllWordForms, ref Forward, ref Wrap,
				ref Format, ref replaceText, ref ReplaceAll,
				ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing );
		}
		/// <summary>
		/// Put back the section breaks and return how many breaks were reenterd
		/// </summary>
		/// <returns></returns>
		private static int ReenterBreaks()// Inserts all THE BREAKS back into the document. Undoing the RemoveBreaks
		{
			// Works in three passes. First it puts a break above each /beginprotect marker, then a
			// break below each /endprotect marker. A further /endprotect search adds a break below
			// and another continuous break three lines lower. The result counts one per match in
			// every pass.
			int nSectionCount = 0;
			object oUnit = Microsoft.Office.Interop.Word.WdUnits.wdStory;
			object oMove = Microsoft.Office.Interop.Word.WdMovementType.wdMove;

			WordFactory.MyWord.Selection.HomeKey(ref oUnit, ref oMove);

			object findText = "/beginprotect";

			// This is passed in Find.Execute's Forward slot, so each search runs toward the end of
			// the document. Every other option stays at Word's current Find setting.
			object bAmbiguousIgnore = true;
			while (WordFactory.MyWord.Selection.Find.Execute(ref findText, ref WordFactory.oMissing, ref WordFactory.oMissing,
				ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
				ref bAmbiguousIgnore, ref WordFactory.oMissing, ref WordFactory.oMissing,
				ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
				ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing ))
			{
				// The match start is saved before Format_InsertBreakUp moves the selection, so the
				// break lands directly before the marker.
				int CurrentLocation = WordFactory.MyWord.Selection.Start;
				log._logger.Debug("Found hidden text beginprotect");
				nSectionCount ++;
				Format_InsertBreakUp(CurrentLocation);
				oUnit = Microsoft.Office.Interop.Word.WdUnits.wdLine;
				oMove = Microsoft.Office.Interop.Word.WdMovementType.wdMove;
				object oCount = 2;

				// Steps two lines below the new break so the next Execute continues past this
				// marker instead of matching it again. A second try follows when the first move
				// does nothing.
				if (WordFactory.MyWord.Selection.MoveDown(ref oUnit, ref oCount, ref oMove) == 0)
				{
					WordFactory.MyWord.Selection.MoveDown(ref oUnit, ref oCount, ref oMove);
				}
			}

			// Returns to the start of the story for the /endprotect pass.
			oUnit = Microsoft.Office.Interop.Word.WdUnits.wdStory;
			WordFactory.MyWord.Selection.EndKey(ref oUnit, ref oMove);
			WordFactory.MyWord.Selection.HomeKey(ref oUnit, ref oMove);

			findText = "/endprotect";
			bAmbiguousIgnore = true;

			while (WordFactory.MyWord.Selection.Find.Execute(ref findText, ref WordFactory.oMissing, ref WordFactory.oMissing,
				ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
				ref bAmbiguousIgnore, ref WordFactory.oMissing, ref WordFactory.oMissing,
				ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
				ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing))
			{
				nSectionCount ++;
				Format_InsertBreakDown();
				// After any match oUnit is wdLine, so the HomeKey below goes to the start of the
				// current line. With no match it is still wdStory and goes to the start of the
				// document.
				oUnit = Microsoft.Office.Interop.Word.WdUnits.wdLine;
			}
			WordFactory.MyWord.Selection.HomeKey(ref oUnit, ref oMove);

			while (WordFactory.MyWord.Selection.Find.Execute(ref findText, ref WordFactory.oMissing, ref WordFactory.oMissing,
				ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
				ref bAmbiguousIgnore, ref WordFactory.oMissing, ref WordFactory.oMissing,
				ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
				ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing ))
			{
				nSectionCount ++;
				Format_InsertBreakDown();
				// Moves three lines below the break from Format_InsertBreakDown and inserts a
				// second continuous break at the start of that line. It then moves one more line
				// so the search continues beyond it.
				object count = 3;
				WordFactory.MyWord.Selection.MoveDown(ref oUnit,ref count,ref oMove);

				WordFactory.MyWord.Selection.HomeKey(ref oUnit, ref oMove);
				object wdSectionBreakContinuous = Microsoft.Office.Interop.Word.WdBreakType.wdSectionBreakContinuous;
				WordFactory.MyWord.Selection.InsertBreak(ref wdSectionBreakContinuous);

				count = 1;
				WordFactory.MyWord.Selection.MoveDown(ref oUnit,ref count,ref oMove);
			}
			WordFactory.MyWord.Selection.HomeKey(ref oUnit, ref oMove);
			return (nSectionCount);
		}
		/// <summary>
		/// Protect all form field
		/// </summary>
		/// <param name="PDocument"></param>
		public static void ProtectFormFields(Microsoft.Office.Interop.Word.Document PDocument)
		{
            // Plain form protection, with no edit sections and no bookmark reset.
            ProtectFormFields(PDocument, false, false);
		}

        /// <summary>
        /// Runs the full sequence: temporary bookmark, hidden text in normal view, unprotect, strip
        /// and rebuild breaks, FormatBody, optional bookmark reset and edit sections, then
        /// DoProtect. Each step that throws is logged and ends the method at once. The saved view
        /// type and hidden-text setting are restored only after DoProtect succeeds.
        /// </summary>
        public static void ProtectFormFields(Microsoft.Office.Interop.Word.Document PDocument, bool protectForEdit, bool resetEndProtectBookmark)
		{
			log._logger.Debug("Begin protection of document");

            int nSectionCount = 0;

            // Saved so the user's view type and screen updating can be put back once protection is
            // done.
            Microsoft.Office.Interop.Word.WdViewType wdViewType = WordFactory.MyWord.ActiveWindow.View.Type;
            bool oldScreenUpdating = WordFactory.MyWord.ScreenUpdating;
			WordFactory.MyWord.ScreenUpdating = false;
			
			try
			{
				log._logger.Debug("Adding a bookmark in the report");
				// Bookmark at the current selection; if it cannot be added, nothing else runs.
				WordFactory.MyWord.Selection.Bookmarks.Add("_TMPBOOKM", ref WordFactory.oMissing);
			}
			catch (Exception error)
			{
				log._logger.Error(error, "Unable to add temporary bookmark");
				return;
			}

			try
			{
				log._logger.Debug("Show the report hidden and normal");
				ShowHiddenAndNormal();
			}
			catch(Exception error)
			{
				log._logger.Error(error, "Unable to put MsWord in hidden and normal mode");
				return;
			}

			try
			{
				log._logger.Debug("Unprotect the document if needed");
				// Uses the shared password directly, unlike Unprotect, which tries without one
				// first.
				if (PDocument.ProtectionType != Microsoft.Office.Interop.Word.WdProtectionType.wdNoProtection)
				{
					PDocument.Unprotect(ref oPassword);
				}
			}
			catch (Exception error)
			{
				log._logger.Error(error, "Unable to unprotect document");
				return;
			}

			try
			{
				log._logger.Debug("Remove breaks");
				RemoveBreaks();
			}
			catch (Exception error)
			{
				log._logger.Error(error, "Unable to remove section break");
				return;
			}

			try
			{
				log._logger.Debug("Reenter breaks");
				ReenterBreaks();
			}
			catch (Exception error)
			{
				log._logger.Error(error, "Unable to reenter section breaks");
				return;
			}

			try
			{
				log._logger.Debug("Format the body");
				FormatBody(PDocument);
			}
			catch(Exception error)
			{
				log._logger.Error(error, "Unable to format the body");
				return;
			}

            // The reset happens after FormatBody and before any edit sections are created.
            if (resetEndProtectBookmark)
            {
                ResetBookmarkProtectForEditEndPosition(PDocument);
            }

			// Without protectForEdit this is false, so odd sections stay editable and even
			// sections are protected. With it, CreateTopNonEditableSection's result decides the
			// parity.
			bool protectOddSections = protectForEdit;
            if (protectForEdit)
            {
				log._logger.Debug("Wrap bookmark with section break");
                protectOddSections = CreateTopNonEditableSection(PDocument);
                CreateBottomNonEditableSection(PDocument);
            }

			try
			{
                    log._logger.Debug("Amount of total sections: " + nSectionCount);
					DoProtect(PDocument, protectOddSections);

					WordFactory.MyWord.ActiveWindow.View.Type = wdViewType;
					WordFactory.MyWord.ActiveWindow.View.ShowHiddenText = false;
					WordFactory.MyWord.ScreenUpdating = oldScreenUpdating;
			}
			catch (Exception error)
			{
				log._logger.Error(error, "Unable to protect document");
				return; 
			}
			finally
			{
				// Runs on every exit from the try, including the return in the catch.
				WordFactory.MyWord.ScreenUpdating = oldScreenUpdating;
			}

			log._logger.Debug("End protection of document");
		}

		/// <summary>
		/// Sets ProtectedForForms alternately: an odd section gets protectOddSections and an even
		/// one its negation. Example with four sections and true: sections 1 and 3 are protected, 2
		/// and 4 editable. With a single section nothing is set and Protect2002 is never called.
		/// </summary>
		private static void DoProtect(Microsoft.Office.Interop.Word.Document PDocument, bool protectOddSections)
        {
            Microsoft.Office.Interop.Word.Sections oSections = PDocument.Sections; // performance can be better if this is initialized only once
            int nSectionCount = oSections.Count;

            if (nSectionCount > 1)
            {
                for (int i = 1; i <= nSectionCount; i++)
                {
                    log._logger.Debug("Active section: " + i);
                    oSections[i].ProtectedForForms = protectOddSections;

                    // jump to next section
                    i++;

                    if (i <= nSectionCount)
                    {
                        oSections[i].ProtectedForForms = !protectOddSections;
                    }

                }

                object oSomething2 = true;

                log._logger.Debug("Protect document with password");
                // Closes any special pane before protection is applied.
                PDocument.ActiveWindow.View.SplitSpecial = Microsoft.Office.Interop.Word.WdSpecialPane.wdPaneNone;
                // NoReset is true, so existing form field values are kept when form-fields-only
                // protection is applied with the shared password.
                PDocument.Protect2002(Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyFormFields, ref oSomething2, ref oPassword);
            }
        }

        /// <summary>
        /// Does not unprotect first or rebuild marker breaks. RemoveBreaks clears every section
        /// break before the edit sections are created and protected.
        /// </summary>
        public static void ProtectNonEditableArea(Microsoft.Office.Interop.Word.Document pDocument)
        {
            RemoveBreaks();
            bool oddSectionsProtected = CreateTopNonEditableSection(pDocument);
            CreateBottomNonEditableSection(pDocument);
            DoProtect(pDocument, oddSectionsProtected);
        }

        /// <summary>
        /// Counterpart of ProtectNonEditableArea: it unlocks with the password, strips the section
        /// breaks and resets the end bookmark position.
        /// </summary>
        public static void UnProtectNonEditableArea(Microsoft.Office.Interop.Word.Document pDocument)
        {
            UnprotectPasswordProtected(pDocument);
            RemoveBreaks();
            ResetBookmarkProtectForEditEndPosition(pDocument);
        }

        #region private methods
        private static void AddCustomDocumentProperty(Microsoft.Office.Interop.Word.Document PDocument, string propertyName, string propertyValue)
        {
            try
            {
                // CustomDocumentProperties comes back as a late-bound COM object, so Add is
                // invoked by reflection with the name, LinkToContent false, string type and value.
                // Any failure is logged and not rethrown.
                object oMyCustomDocumentsObj = PDocument.CustomDocumentProperties;

                object[] args = new object[] { propertyName, false, Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString, propertyValue };
                Type myCustomDocType = oMyCustomDocumentsObj.GetType();
                myCustomDocType.InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, null, oMyCustomDocumentsObj, args);
            }
            catch (Exception error)
            {
                log._logger.Error(error, string.Format("Unable to add custom property to document. PropertyName: {0}", propertyName));
            }
        }

        /// <summary>
        /// Reads a property's Value as text and, when remove is set, deletes the property after
        /// reading it. If any call throws, the error is logged and string.Empty is returned, so a
        /// missing property looks the same as an empty value.
        /// </summary>
        private static string GetCustomDocumentProperty(Microsoft.Office.Interop.Word.Document PDocument, string propertyName, bool remove)
        {
            string retVal = string.Empty;

            try
            {
                object oMyCustomDocumentsObj = PDocument.CustomDocumentProperties;
                Type myCustomDocType = oMyCustomDocumentsObj.GetType();

                object[] args = new object[] { propertyName };
                object result = myCustomDocType.InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, null, oMyCustomDocumentsObj, args);

                if (result != null)
                {
                    Type resultType = result.GetType();

                    retVal = resultType.InvokeMember("Value", System.Reflection.BindingFlags.GetProperty, null, result, new object[0]).ToString();

                    if (remove)
                    {
                        resultType.InvokeMember("Delete", System.Reflection.BindingFlags.InvokeMethod, null, result, new object[0]);
                    }
                }
            }
            catch (Exception error)
            {
                log._logger.Error(error, string.Format("Unable to get custom document property. PropertyName: {0}", propertyName));
            }

            return retVal;
        }
        #endregion
    }
}

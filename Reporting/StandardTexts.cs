/*
 * Saves and names standard texts through the shared Word instance. SaveNewStdTxt copies the
 * current selection into a new document based on STDTXT.DOT and saves it under the given name.
 * GetStandardText turns the selection, or the current line when nothing is selected, into a name
 * prefixed with "STDTXT.".
 */
using System;
using Microsoft.Office.Interop.Word;

namespace Reporting
{
	internal class StandardTexts
	{
        private static Quatenex.Dalmetro.Common.ReportingComponent.Logging log = Quatenex.Dalmetro.Common.ReportingComponent.Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(StandardTexts));


				/// <summary>
		/// This function saves the currently selected text from the document open in
		/// M.Word as a standard text. The name of the standard text will equal the
		/// sPDocName argument. 
		/// </summary>
		/// <param name="sPDocName">The name of the standard text that will be saved.</param>
		/// <returns>Returns a value indicating whether the new standard text is successfully stored.</returns>
		public static bool SaveNewStdTxt( string sPDocName )
		{
            log._logger.Debug("Begin SaveNewStdTxt");
			// An empty selection or a bare insertion point gives nothing to save, so false is
			// returned before the clipboard or any document is touched.
			if ( WordFactory.MyWord.Selection.Type == WdSelectionType.wdNoSelection
				|| WordFactory.MyWord.Selection.Type == WdSelectionType.wdSelectionIP )
			{
				log._logger.Debug("End SaveNewStdTxt");
                return false;
			}

			WordFactory.MyWord.Selection.Copy();

			object oFalse = false;
			object oTemplate = "STDTXT.DOT";

			Microsoft.Office.Interop.Word.Document sTDTXT = WordFactory.MyWord.Documents.Add( ref oTemplate, ref oFalse, ref WordFactory.oMissing, ref WordFactory.oMissing );

			// The text arrives through the clipboard, whose earlier content the Copy above
			// replaced. Paste goes into the selection of the document just created, which
			// Documents.Add makes active.
			WordFactory.MyWord.Selection.Range.Paste();

			object oDocName = sPDocName;
			object oWordFormat = WdSaveFormat.wdFormatDocument;
			object oFileFormat = false;
			object oEnc = "";
			object oSaveAscii = false;
			object oSepString = "";
			object oAdHoc = false;
			object oTransform = false;
			object oSaveNormalPrompt = false;

			sTDTXT.SaveAs2000( ref oDocName, ref oWordFormat, ref oFileFormat, ref oEnc, ref oSaveAscii, ref oSepString, ref oAdHoc, 
				ref oTransform, ref WordFactory.oMissing, ref oSaveNormalPrompt, ref WordFactory.oMissing );

			object SaveChanges = WdSaveOptions.wdPromptToSaveChanges;

			sTDTXT.Close( ref SaveChanges, ref WordFactory.oMissing, ref WordFactory.oMissing );
			log._logger.Debug("End SaveNewStdTxt");
            // Word exceptions are not caught here, so a failed save reaches the caller instead of
            // returning false.
            return true;
		}
    
		public static string GetStandardText()
		{
			log._logger.Debug("GetStandardText - BEGIN");
			log._logger.Debug("GetStandardText - current selection: " + WordFactory.MyWord.Selection.Text.ToString() );
			// With a collapsed selection, HomeKey moves to the start of the line and EndKey
			// extends to its end. The whole current line is selected this way and stays selected
			// afterwards.
			if ( WordFactory.MyWord.Selection.Start == WordFactory.MyWord.Selection.End )
			{
				object unit = WdUnits.wdLine;
				object move = WdMovementType.wdMove;
				WordFactory.MyWord.Selection.HomeKey( ref unit, ref move );
				move = WdMovementType.wdExtend;
				WordFactory.MyWord.Selection.EndKey( ref unit, ref move );			
			}
			// Trim drops surrounding whitespace, including the paragraph mark. A selected line "
			// Intro" followed by its paragraph mark yields "STDTXT.Intro".
			string stdTextName = WordFactory.MyWord.Selection.Text.Trim();
			log._logger.Debug("GetStandardText - trimmed selection: " + stdTextName);
			log._logger.Debug("GetStandardText - END, return value: STDTXT." + stdTextName);
			return "STDTXT." + stdTextName;
		}
	}
}

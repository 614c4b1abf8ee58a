/*
 * Turns recognized speech in the active Word document into formatted report text.
 * SpeechPostProcess runs DoProcessing, which goes through each MyStyles value. For each style it
 * removes every inline tag of that style and applies the style to the start of the tag's line. It
 * then resolves standard texts and, for each one, signals the toolbar window given to the
 * constructor. All Find options are static objects passed by reference to Word's Find.Execute. So
 * MatchWildcards is shared state: SearchAndReplaceStyles sets it to false and FillStandardTexts
 * sets it to true, which is why the styles must be processed first.
 */
using System;
namespace Reporting
{
	using System.Windows.Forms;
	using Microsoft.Office.Interop.Word;
	using Microsoft.Office.Core;
	using Quatenex.Dalmetro.Common.ReportingComponent;
	using log4net;

	/// <summary>
	/// Summary description for SpeechFunctions.
	/// </summary>
	internal class SpeechFunctions
    { 
        #region Constructor-and Destructorcode

        private static Logging log = Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(SpeechFunctions));
        
        /// <summary>
        /// Window handle of the Word toolbar; FillStandardTexts sends it message 31811 with wParam
        /// 12 each time a standard text has been found and left selected.
        /// </summary>
        private int iMyWordToolbarHandle;

        public SpeechFunctions(int iPWordToolbarHandle)
        {
            iMyWordToolbarHandle = iPWordToolbarHandle;

        }
        #endregion Constructor-and Destructorcode

        #region Global functions called from Reportingcomponent
        /// <summary>
        /// This function starts the Word processing in order to make it 
        /// possible to make a correct sentence from the dictation result by the Thrugthsourcer
        /// </summary> 
        public void SpeechPostProcess()
        {
            log._logger.Debug("Begin SpeechPostProcess");

            // Kept in its own try block so that the AfterSpeechPostProcessing macro still runs
            // when the processing fails part way.
            try
            {
                DoProcessing();
            }
            catch (Exception e)
            {
                log._logger.Debug("Error in function SpeechPostProcess - DoProcessing. Message: " + e.Message);
            }
            try
            {
                // Any exception from the macro call is swallowed without logging, so a failing
                // macro does not surface to the caller.
                Macro.ExecuteMacro("AfterSpeechPostProcessing");
            }
            catch (Exception)
            {
            }

            log._logger.Debug("End SpeechPostProcess"); 
        }

        #endregion GlobalFunctions
        #region Helping functions of SpeechPostProcess function
        /// <summary>
        /// Processes the body of the document to find special characters and adds
        /// standard texts
        /// </summary>
        private void DoProcessing()
        {
			// Clears formatting left on the shared Find object so that the searches below match
			// plain text regardless of any earlier formatted search.
			WordFactory.MyWord.Selection.Find.ClearFormatting();
			WordFactory.MyWord.Selection.Find.Replacement.ClearFormatting();
			// Make sure all styles are done before the replace ends text with / - special character

			foreach (int i in System.Enum.GetValues(typeof(MyStyles)))
			{
                // Enum.GetValues yields the values in ascending order, so the tags are handled as
                // BOLD, UNDERLINE, ITALIC, then CAPITALS.
                SearchAndReplaceStyles(i);
			}

            // Runs after all style tags are gone and switches MatchWildcards to true for its own
            // searches.
            FillStandardTexts();
        }

		/// <summary>
		/// This function searches for en replace styles....
		/// </summary>
		/// <param name="iPStyle">Given Style</param>
        private void SearchAndReplaceStyles(int iPStyle)
        {
            log._logger.Debug("Begin SearchAndReplaceStyles");

            // Reset because the static flag is still true from a previous FillStandardTexts run,
            // and the style tags must be matched without wildcards.
            MatchWildcards = false;
            WordFactory.MyWord.Selection.Find.ClearFormatting();

            //Search for tags and insert styles
            object o_Text;
            switch (iPStyle)
            {
		        case (int)MyStyles.BOLD:
			        o_Text = " \\<BOLD>";
			        break;
		        case (int)MyStyles.ITALIC:
			        o_Text = " \\<ITALIC>";
			        break;
		        case (int)MyStyles.UNDERLINE:
			        o_Text = " \\<UNDERLINE>";
					break;
				case (int)MyStyles.CAPITALS:
					o_Text = " \\<CAPITALS>";
					break;
				// Any value outside MyStyles gives an empty search text, and the search below is
				// skipped.
				default:
			        o_Text = "";
			        break;
            }
            
			object o_ReplaceWith;
			if (o_Text.ToString() != "")
			{
				o_ReplaceWith = "";
				// Each Execute replaces only one occurrence of the tag with nothing, so the loop
				// repeats until Find reports no further match.
				object o_Replace = Microsoft.Office.Interop.Word.WdReplace.wdReplaceOne;
				while (WordFactory.MyWord.Selection.Find.Execute(ref o_Text, ref Matchcase, ref MatchWholeWord, ref MatchWildcards, ref MatchSoundslike, ref MatchAllWordForms, ref Forward, ref Wrap, ref Format, ref o_ReplaceWith, ref o_Replace, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing))
				{
					// Called after each single removal, while the selection is still at the place
					// where the tag was.
					GiveStyle(iPStyle);
				}
				WordFactory.MyWord.Selection.Find.ClearFormatting();
			}

            log._logger.Debug("End SearchAndReplaceStyles");
        }
        /// <summary>
        /// This function give style  
        /// </summary>
        /// <param name="iPStyle">Given style</param>
        private void GiveStyle(int iPStyle)
        {
            log._logger.Debug("Begin GiveStyle");

            object o_Unit = Microsoft.Office.Interop.Word.WdUnits.wdLine;
            object o_Extend = Microsoft.Office.Interop.Word.WdMovementType.wdExtend;
            // Extends the selection back to the start of the line, so the text on the line before
            // the removed tag gets the style; for example, on a line "no fracture" followed by the
            // BOLD tag, the words "no fracture" become bold.
            WordFactory.MyWord.Selection.HomeKey(ref o_Unit,ref o_Extend);
            switch (iPStyle)
            {
                case (int)MyStyles.BOLD:
                    WordFactory.MyWord.Selection.Font.Bold = 1;
					break;
				case (int)MyStyles.ITALIC:
					WordFactory.MyWord.Selection.Font.Italic = 1;
					break;
				case (int)MyStyles.UNDERLINE:
					WordFactory.MyWord.Selection.Font.Underline = Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineSingle;
					break;
				case (int)MyStyles.CAPITALS:
					WordFactory.MyWord.Selection.Range.Case = Microsoft.Office.Interop.Word.WdCharacterCase.wdUpperCase;
					break;
            }
			// Puts the Find wrap mode back to continue so that the next search covers the whole
			// document again.
			WordFactory.MyWord.Selection.Find.Wrap = Microsoft.Office.Interop.Word.WdFindWrap.wdFindContinue;

            log._logger.Debug("End GiveStyle");
        }

        /// <summary>
        /// This function finds the standard texts ... 
        /// Texts are translated by the thrugthsourcer and gets a helping characers..showing that the string is a
        /// standardtext string. This functions executes the standardtext-action specialized with the Language of the report
        /// </summary>
        private void FillStandardTexts()
        {
            log._logger.Debug("FillStandardTexts - BEGIN");

            //Recognized Standard Texts
            log._logger.Debug("FillStandardTexts - searching for recognized standardtexts...");

            // Wildcard pattern in which the escaped angle brackets are literal, so it matches text
            // of the form "</name/>" with any characters between the slashes.
            MatchWildcards = true;
            object o_Text = "\\</*/\\>";
            while (WordFactory.MyWord.Selection.Find.Execute(ref o_Text, ref Matchcase, ref MatchWholeWord, ref MatchWildcards, ref MatchSoundslike, ref MatchAllWordForms, ref Forward, ref Wrap, ref Format, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing))
            {
                log._logger.Debug("FillStandardTexts - found recognized standardtext...");

                DeleteTagsForStandardText();
                // Sent while the standard-text name, stripped of its tags, is selected.
                WindowsFunctions.SendMessage(iMyWordToolbarHandle, 31811, 12, 0);
            }
            //Unknown standard texts
            log._logger.Debug("FillStandardTexts - searching for unrecognized standardtexts...");
            // Second pass; the word has no wildcard characters, so it matches literally even
            // though MatchWildcards is still true.
            o_Text = "standardtext";
            while (WordFactory.MyWord.Selection.Find.Execute(ref o_Text, ref Matchcase, ref MatchWholeWord, ref MatchWildcards, ref MatchSoundslike, ref MatchAllWordForms, ref Forward, ref Wrap, ref Format, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing))
            {
                log._logger.Debug("FillStandardTexts - found unrecognized standardtext...");

                // Leaves the whole line holding the match selected for the message that follows.
                DeleteStandardTextSuffix();

                WindowsFunctions.SendMessage(iMyWordToolbarHandle, 31811, 12, 0);
            }
            log._logger.Debug("Extra standardtexts replacement - END");
       
            log._logger.Debug("FillStandardTexts - END");
        }

        #region Helping functions
        /// <summary>
        /// This function deletes the tags for a standard text
        /// </summary>
        private void DeleteTagsForStandardText()
        {
            log._logger.Debug("DeleteTagsForStandardText - BEGIN");

         	string tmpStr = WordFactory.MyWord.Selection.Text.ToString();
            log._logger.Debug("DeleteTagsForStandardText - selection before substring: " + tmpStr);
			int tmpLen = tmpStr.Length;
			// Drops the two tag characters at each end; for "</normal chest/>" (16 chars),
			// Substring(2, 12) gives "normal chest". Any found match has at least 4 characters, so
			// the length is never negative.
			WordFactory.MyWord.Selection.Text = tmpStr.Substring(2, tmpLen - 4).Trim();
            log._logger.Debug("DeleteTagsForStandardText - selection after substring: " + WordFactory.MyWord.Selection.Text.ToString());
        
            log._logger.Debug("DeleteTagsForStandardText - END");
        }

        /// <summary>
        /// This function deletes the standard text suffix
        /// </summary>
        private void DeleteStandardTextSuffix()
        {
            log._logger.Debug("DeleteStandardTextSuffix - BEGIN");
            log._logger.Debug("DeleteStandardTextSuffix - selection before delete: " + WordFactory.MyWord.Selection.Text.ToString());
            // Replaces the matched word with a space, so the same occurrence is not found again by
            // the loop in FillStandardTexts.
            WordFactory.MyWord.Selection.Text = " ";
            
            object o_Unit = Microsoft.Office.Interop.Word.WdUnits.wdLine;

            object o_Direction = Microsoft.Office.Interop.Word.WdMovementType.wdMove;
            // Moves to the line start without extending, then the EndKey call extends to the line
            // end, so the selection covers the whole line.
            WordFactory.MyWord.Selection.HomeKey(ref o_Unit, ref o_Direction);
            
			o_Direction = Microsoft.Office.Interop.Word.WdMovementType.wdExtend;
			WordFactory.MyWord.Selection.EndKey(ref o_Unit, ref o_Direction);
            log._logger.Debug("DeleteStandardTextSuffix - selection after lineselect: " + WordFactory.MyWord.Selection.Text.ToString());
        
            log._logger.Debug("DeleteStandardTextSuffix - END");
        }
        #endregion Helping functions
        #endregion Helping functions of SpeechPostProcess function
        #region Global variables
		private enum MyStyles
		{
			BOLD = 0,
			UNDERLINE=1,
			ITALIC=2,
			CAPITALS=3 
		}

		/// <summary>
		/// Static objects because Find.Execute takes every option by reference; they are shared by
		/// all instances of this class.
		/// </summary>
		private static object Forward = true;

		private static object Wrap = Microsoft.Office.Interop.Word.WdFindWrap.wdFindContinue;

		private static object Format = false;

		private static object Matchcase = false;

		private static object MatchWholeWord = false;

		private static object MatchWildcards = false;

		private static object MatchSoundslike = false;

		private static object MatchAllWordForms = false;

        #endregion Global variables
    }
}

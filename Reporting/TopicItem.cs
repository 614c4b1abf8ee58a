using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Microsoft.Vbe.Interop;

using Quatenex.Dalmetro.Common.ReportingComponent;

namespace Reporting
{
	/// <summary>
	/// Summary description for Topic.
	/// </summary>
	internal partial class TopicItem
	{
		const int NORTF = 0;
		const int RTF = 1;
		private int iMyWordToolbarHandle = 0;
		private Microsoft.Office.Interop.Word.Document document = null;
		/// <summary>
		/// GetInstance ignores its arguments and returns one shared instance, so this class logs
		/// through the same logger as every other caller.
		/// </summary>
		private static Logging log = Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(TopicItem));

		//variable for find
		private static object Forward = true;
		/// <summary>
		/// wdFindStop ends the search at the end of the document instead of wrapping to the start,
		/// which is what lets the loop below end.
		/// </summary>
		private static object Wrap = WdFindWrap.wdFindStop;
		private static object Format = false;
		private static object Matchcase = false;
		private static object MatchWholeWord = false;
		private static object MatchWildcards = false;
		private static object MatchSoundslike = false;
		private static object MatchAllWordForms = false;

		private int doFormat = NORTF;
		private ClsReport MyReport = new ClsReport();
		public TopicItem(int iPWordToolbarHandle, Microsoft.Office.Interop.Word.Document pDocument)
		{
			iMyWordToolbarHandle = iPWordToolbarHandle;
			document = pDocument;
			WordFactory.Init();
		}

	   /// <summary>
	   /// Leaves document null and the toolbar handle 0, so LoopInfoFields needs the other
	   /// constructor.
	   /// </summary>
	   public TopicItem()
		{
		}

		/// <summary>
		/// Selects each field running from "$\" to the next "£", notes whether it holds "\B", and
		/// sends the toolbar window a message while the whole field is selected.
		/// </summary>
		public void LoopInfoFields()
		{
			log._logger.Debug("Begin LoopInfoFields");
			log._logger.Debug("Start Hook: Before_SIObject_Medar");
		
			// The hook macro is optional, so any failure to run it is ignored.
			try
			{
				Macro.ExecuteMacro("Before_SIObject_Medar");
			}
			catch(Exception)
			{
				//We do nothing, it is optional to have the hook
			}

			WordFactory.MyWord.Selection.Find.ClearFormatting();

			// Selecting the whole content first makes the forward search start at the top of the
			// document.
			document.Content.Select();
			Range rangeFind;

			//begin by looking for $\ sign
			object replaceTextObjectpre = "$\\";
			WordFactory.MyWord.Selection.Find.Execute(ref replaceTextObjectpre, ref  Matchcase, ref MatchWholeWord, ref MatchWildcards, ref MatchSoundslike, ref MatchAllWordForms, ref Forward, ref Wrap, ref Format, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);

			doFormat = NORTF;
			//if there is the sign
			while(WordFactory.MyWord.Selection.Find.Found)
			{
				object replaceTextObjectpost = "£";
				//select to last char field
				WordFactory.MyWord.Selection.Extend(ref replaceTextObjectpost);

				//keep the range of the field
				rangeFind = WordFactory.MyWord.Selection.Range;

				//Find the \B sign
				replaceTextObjectpre = "\\B";
				// A successful find moves the selection onto "\B", which is why the field range is
				// saved before this search.
				WordFactory.MyWord.Selection.Find.Execute(ref replaceTextObjectpre, ref  Matchcase, ref MatchWholeWord, ref MatchWildcards, ref MatchSoundslike, ref MatchAllWordForms, ref Forward, ref Wrap, ref Format, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,  ref WordFactory.oMissing);

				//if this sign is not there, it is not info field, so no worries.
				if(WordFactory.MyWord.Selection.Find.Found)
				{
					// Any field with \B sets this, so the check after the loop runs Scan4RTF
					// when at least one field in this call holds it.
					doFormat = RTF; //its a field with \B
				}
				else
				{
					//no need for formatting extra info; a \B in an earlier field still counts
				}

				//reselect the field again
				rangeFind.Select();

				// SendMessage waits for the receiving window to finish, so it works on this
				// selection before the cursor moves on.
				WindowsFunctions.SendMessage(iMyWordToolbarHandle, Messages.USR_MSGFROMWORD, 13, 0);
				
                //move past the field
				MoveEndOfSelection();

				//look for the next $\ sign
				replaceTextObjectpre = "$\\";
				WordFactory.MyWord.Selection.Find.Execute(ref replaceTextObjectpre, ref  Matchcase, ref MatchWholeWord, ref MatchWildcards, ref MatchSoundslike, ref MatchAllWordForms, ref Forward, ref Wrap, ref Format, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,  ref WordFactory.oMissing);
			}

			if(doFormat == RTF)
			{
				Scan4RTF();
			}

			log._logger.Debug("End LoopInfoFields");
		}
        
		/// <summary>
		/// The argument reads "prefix:columns:rows:cells", with cells split by "@".
		/// "\X1:3:2:a@b@c@d@e@f" gives 3 columns, 2 rows and the text "a@b@c@d@e@f". "-" inserts
		/// nothing.
		/// </summary>
		public void InsertTable(String sPLaboResults)
		{
			log._logger.Debug("Begin InsertTable with param sPLaboResults: " + sPLaboResults);

			// Screen updates are switched off so the inserted text and its conversion to a table
			// are not redrawn step by step.
			WordFactory.MyWord.ScreenUpdating = false;
            
			String sLTableContents = sPLaboResults;
			if (sPLaboResults != "-") {
				int i;
				// suppress \X1:

				i = sLTableContents.IndexOf(":");
				// With no colon, i is -1 and the whole string is kept.
				sLTableContents = sLTableContents.Substring(i + 1, sLTableContents.Length - i -1);
				log._logger.Debug("Value of sLTableContents: " + sLTableContents);
				// get number of columns
				i = sLTableContents.IndexOf(":");
				// A missing colon makes Substring throw ArgumentOutOfRangeException, and a
				// non-numeric count makes Parse throw FormatException.
				int iLNumColumns = Int32.Parse(sLTableContents.Substring(0, i));
				log._logger.Debug("Number of columns in table: " + iLNumColumns);
				sLTableContents = sLTableContents.Substring(i + 1, sLTableContents.Length - i -1);
				log._logger.Debug("Value of sLTableContents: " + sLTableContents);
				// get number of rows
				int j = sLTableContents.IndexOf(":");
				int iLNumRows = Int32.Parse(sLTableContents.Substring(0, j));
				log._logger.Debug("Number of rows in table: " + iLNumRows);
				sLTableContents = sLTableContents.Substring(j + 1, sLTableContents.Length - j -1);
				log._logger.Debug("Value of sLTableContents: " + sLTableContents);

				WordFactory.MyWord.Selection.InsertAfter(sLTableContents);
				object separator = "@";

				object iLNumRowsObj = iLNumRows;
				object iBNumColumnsObj = iLNumColumns;

				object wdTableFormatGrid = WdTableFormat.wdTableFormatGrid1;
				WordFactory.MyWord.Selection.ConvertToTable(ref separator, ref iLNumRowsObj, ref iBNumColumnsObj,
					ref WordFactory.oMissing, ref wdTableFormatGrid, ref WordFactory.oMissing, ref WordFactory.oMissing,
					ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
					ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
					ref WordFactory.oMissing, ref WordFactory.oMissing);

				object selectRow = WdUnits.wdLine;
				object selectRowExtend = WdMovementType.wdMove;

				object lCount = 1;
				// Collapses the selection over the new table and moves one line down.
				WordFactory.MyWord.Selection.MoveDown(ref selectRow, ref lCount, ref selectRowExtend);
			}
			WordFactory.MyWord.ScreenUpdating = true;
			log._logger.Debug("End InsertTable");
		}
		
		private void MoveEndOfSelection()
		{
            object Unit,counter;
            object number;
            Unit = WdUnits.wdCharacter;
            counter = 1;
            number = WdMovementType.wdMove;
            WordFactory.MyWord.Selection.MoveRight(ref Unit, ref counter, ref number);
		}

	}
}

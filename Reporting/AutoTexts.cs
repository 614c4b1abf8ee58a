namespace Reporting
{
    using System;
    using System.Text;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.Word;
    using Microsoft.Office.Core;
    using Quatenex.Dalmetro.Common.ReportingComponent;
    using System.Collections;
    using System.Collections.Specialized;

    ///<summary>
    /// Summary description for ClsRuntimeMode.
    ///</summary>
    internal class ClsRuntimeMode
    {
        private static bool serverMode = false;
        private static bool bVBALoaded = false;
        private static string sDirectoryForTempWordDocs = "-";

        public static bool VBALoaded
        {
            get { return bVBALoaded ; }
            set { bVBALoaded = value; }
        }

        public static bool ServerMode
        {
            set { serverMode = value; }
            get { return serverMode; }
        }
        /// <summary>
        /// Indicates if VBA will be used instead of buildin functionality to process autotexts
        /// </summary>
        private static bool useVBA_AutotextsProcessing = false;

        public static bool UseVBA_AutotextsProcessing
        {
            get { return useVBA_AutotextsProcessing; }
            set { useVBA_AutotextsProcessing = value; }
        }

        private static bool useVBA_IsPatientAutotextDynamic = false;

        public static bool UseVBA_IsPatientAutotextDynamic
        {
            get { return useVBA_IsPatientAutotextDynamic; }
            set { useVBA_IsPatientAutotextDynamic = value; }
        }

        public static string DirectoryForTempWordDocs
        {
            get { return sDirectoryForTempWordDocs; }
            set { sDirectoryForTempWordDocs = value; }
        }

        public ClsRuntimeMode() { }
    }

    /// <summary>
    /// Summary description for AutoTexts.
    /// </summary>
    internal partial class AutoTexts
    {
        #region Global variables

        private static Logging log = Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(AutoTexts));

        // dynamic autotexts list like "addressee;pour;..." without Patient autotext
        private static string dynamicAutotexts = "geadresseerde;addressee;pour;auteur;author;uitvoerder;uitv_arts;med_traitant;doneby;diagcodes;request;study;products;dictation;admission;transfert;acctravail;aanvraag;demande;transfer;workacc;patao;aogegevens;opname;responsible;reviewer;exams;examsgroup;onderzoeken;examens;req_physician;geadresseerde1;addressee1;pour1;geadresseerde2;addressee2;pour2;geadresseerde3;addressee3;pour3;geadresseerde4;addressee4;pour4;geadresseerde5;addressee5;pour5;geadresseerde6;addressee6;pour6;geadresseerde7;addressee7;pour7;geadresseerde8;addressee8;pour8;geadresseerde9;addressee9;pour9;reportstatus;abnormalflag";
        private static string dynamicPatientAutotext = "Patient;";

        // The variable dynamicAutotexts contains autotexts who cannot be unlinked
        // NOTE: For these autotexts the type of the field has to be of type 79 ... Normally this is the case!

        /// <summary>
        /// Support of "Patient.Autotext_Dynamic:Yes|No" for old style autotexts
        /// Default value = false
        /// </summary>
        public static bool Patient_Autotext_Dynamic = false;

        // The variable dynamicAutotexts contains autotexts who cannot be unlinked in the document
        // For these autotexts the type of the field has to be of type 79 ... Normally this is the case
        // Specific for preadmission and department specific autotexts....
        // In standard installations these autotexts cannot be unlinked

        private AutoTexts() { }
        
        #endregion Global variables

        #region Construction methodes for the AutoTexts class

		private Microsoft.Office.Interop.Word.Document mydocument;

        // variables for Singleton pattern 
        private static AutoTexts __MyInstance;
        
        // variable for autotexts cache
        private StringDictionary MyAutoTextCache;
        
        // function to return an instance of this class
        public static AutoTexts GetInstance(Microsoft.Office.Interop.Word.Document document)
        {

            if (__MyInstance == null)
            {

                __MyInstance = new AutoTexts();
                
                // autotext cache
                __MyInstance.MyAutoTextCache = new StringDictionary();

                log._logger.Debug("NEW instance of AutoTexts-class returned");

            }
            else
            {
                log._logger.Debug("EXISTING instance of AutoTexts-class returned");
            }
            
            __MyInstance.mydocument = document;

            return __MyInstance;
        }

        #endregion Initializing functions

        #region Readonly externals variables

        private const string C_NEW = "NEW_";
        private const string C_EDIT = "EDIT_";
        #endregion

        #region Helping functions for unused autotexts after validation of report

        public string GetAutoTexts(bool existingdocument)
        {
            return GetAutoTexts(existingdocument, ",");
        }

        public string GetUnusedAutoTexts()
        {
            
            string list;
            StringBuilder sResult = new StringBuilder(); 
            
            try
            {
                log._logger.Debug("Begin GetUnusedAutotexts");

                // The attached template is read only for the log; a document without one throws
                // here, and the method then returns an empty string.
                Microsoft.Office.Interop.Word.Template mytemplate =
                    (Microsoft.Office.Interop.Word.Template) mydocument.AttachedTemplate;
                log._logger.Debug("Name of the attached template: " + mytemplate.Name);
                
                list = GetAutoTexts(false, ";");
                log._logger.Debug("List of unused autotexts: " + list);
                
                // Entries are separated by ';'. Blank entries are skipped, and the result keeps
                // the same separator, e.g. "a; ;b" with only "b" unused gives "b".
                string[] autotexts = list.Split(';');
                foreach (string s in autotexts)
                {
                    if (s.Trim() != "" && IsAutotextUsed(s) == false)
                    {
                        if (sResult.ToString() == "")
                        {
                            sResult.Append(s);
                        }
                        else
                        {
                            sResult.Append(";");
                            sResult.Append(s);
                        }
                    }                
                }
            }
            catch (Exception ex)
            {
                log._logger.Debug("Error in GetUnusedAutoTexts Exception: " + ex.Message.ToString());
            }
            log._logger.Debug("end GetUnusedAutoTexts");
            return sResult.ToString(); 
        }

        #endregion

        #region Post-processing after validation of report

        // In all parts of the document the autotexts field can be created....
        // Search for them, unlink and update datetime fields
        /// <summary>
        /// Get list with all fields
        /// </summary>
        /// <returns></returns>
        private ArrayList GetAllFields()
        {
            int nCounter = 1;

            ArrayList sResult = new ArrayList();

            //all fields
			foreach (Microsoft.Office.Interop.Word.Field myField in mydocument.Fields)
            {
                try
                {
                    // The field is added before its code is read for the log, so a field whose
                    // code cannot be read still ends up in the list.
                    sResult.Add(myField);
                    log._logger.Debug("Field " + nCounter++ + ": " + myField.Code.Text);
                }
                catch (Exception)
                {
                    log._logger.Debug("Unable to get field #" + nCounter);
                }

            }
            log._logger.Debug("Document contains " + mydocument.Fields.Count + " fields");
            
            //all header and footer fields
			foreach (Microsoft.Office.Interop.Word.Section oSection in mydocument.Sections)
            {
                // Get the header range and add the header details.

                foreach (Microsoft.Office.Interop.Word.HeaderFooter oHeader in oSection.Headers)
                {
                    if (oHeader.Exists)
                    {
						foreach (Microsoft.Office.Interop.Word.Field myField in oHeader.Range.Fields)
						{
							
                            try
                            {
                                sResult.Add(myField);
                                log._logger.Debug("Field " + nCounter++ + ": " + myField.Code.Text);
                            }
                            catch (Exception)
                            {
                                log._logger.Debug("Unable to get field #" + nCounter);
                            }
                        }
                        log._logger.Debug("Header contains " + oHeader.Range.Fields.Count + " fields");
                    }
                }
                //Get the footer range and add the footer details.
                foreach (Microsoft.Office.Interop.Word.HeaderFooter oFooter in oSection.Footers)
                {
                    if (oFooter.Exists)
                    {
						foreach (Microsoft.Office.Interop.Word.Field myField in oFooter.Range.Fields)
                        {
                            try
                            {
                                sResult.Add(myField);
                                log._logger.Debug("Field " + nCounter++ + ": " + myField.Code.Text);
                            }
                            catch (Exception)
                            {
                                log._logger.Debug("Unable to get field #" + nCounter);
                            }
                        }
                        log._logger.Debug("Footer contains " + oFooter.Range.Fields.Count + " fields");
                    }
                }

            }
            return sResult;
        }

        /// <summary>
        /// Unlinks all autotexts
        /// </summary>
        public void UnlinkAllAutoTexts()
        {
            try
            {
                ArrayList fields = GetAllFields();

                foreach (object field in fields)
                {
                    try
                    {
					Microsoft.Office.Interop.Word.Field myField = (Microsoft.Office.Interop.Word.Field) field;

					WdFieldType ft = myField.Type;
                    
                    //autotext
					if (ft == Microsoft.Office.Interop.Word.WdFieldType.wdFieldAutoText ||
                        ft == Microsoft.Office.Interop.Word.WdFieldType.wdFieldAutoTextList)
                    {
                        myField.Unlink();
                    }
                    }
                    catch (Exception ex)
                    {
                        log._logger.Error(ex, "Unable to unlink autotext field");
                    }
                }
            }
            catch (Exception ex)
            {
                log._logger.Error(ex, "Unable to unlink all autotexts");
            }
        }

        /// <summary>
        /// Update fields
        /// </summary>
        public void UpdateDateTimeFields()
        {
            try
            {
                ArrayList fields = GetAllFields();

                foreach (object field in fields)
                {
					Microsoft.Office.Interop.Word.Field myField = (Microsoft.Office.Interop.Word.Field) field;

					WdFieldType ft = myField.Type;
                    
                    //date, time
					if (ft == Microsoft.Office.Interop.Word.WdFieldType.wdFieldDate ||
                        ft == Microsoft.Office.Interop.Word.WdFieldType.wdFieldTime)
                    {
                        myField.Update();
                    }
                }
            }
            catch (Exception ex)
            {
                log._logger.Error(ex, "Unable to update fields");
            }
        }

        #endregion Post-processing after validation of report

        #region Helping functions for post-processing after validation of report
        /// <summary>
        /// Splits a string with an string-delimiter
        /// </summary>
        /// <param name="pStringToSplit">String to split</param>
        /// <param name="pDelimiter">String delimiter</param>
        /// <returns>Array of string with the result of the split</returns>
        private string[] SplitAutoTexts(string pStringToSplit, string pDelimiter)
        {
            int lastPiece = 0;
            int nextDelimiter;
            ArrayList pieces = new ArrayList();
            nextDelimiter = pStringToSplit.IndexOf(pDelimiter, 0);
            while (nextDelimiter > -1)
            {
                if (nextDelimiter == lastPiece)
                    pieces.Add(string.Empty);
                else
                    pieces.Add(pStringToSplit.Substring(lastPiece, nextDelimiter - lastPiece));
                lastPiece = nextDelimiter + pDelimiter.Length;
                nextDelimiter = pStringToSplit.IndexOf(pDelimiter, lastPiece);
            }
            pieces.Add(pStringToSplit.Substring(lastPiece, pStringToSplit.Length - lastPiece));
            return (string[])pieces.ToArray(typeof(string));
        }

        /// <summary>
        /// This function unlinks the non dynamic autotexts in the document
        /// </summary>
        /// <param name="PField">The field the function has to process</param>
        private void UnlinkStaticAutotexts(Microsoft.Office.Interop.Word.Field PField)
        {
            int nPosition;
            bool bUnlinked = false; 

			Microsoft.Office.Interop.Word.Field myField = PField;
            WdFieldType ft = myField.Type;
            
            //autotext
			if (ft == Microsoft.Office.Interop.Word.WdFieldType.wdFieldAutoText ||
				ft == Microsoft.Office.Interop.Word.WdFieldType.wdFieldAutoTextList)
            {
				string fieldCodeText = myField.Code.Text;

                // Unlink non recognized autotexts 
                string allAutotexts = Patient_Autotext_Dynamic ? dynamicPatientAutotext + dynamicAutotexts : dynamicAutotexts;
                // The cleaned name is matched as a substring of the whole ';' list, so any name
                // that occurs inside a listed name counts as dynamic too, e.g. "pour" also matches
                // inside "pour1". The Patient entry is only included when Patient_Autotext_Dynamic
                // is true.
                nPosition = allAutotexts.ToLower().IndexOf(GetCleanedSearchString(fieldCodeText.ToLower(),1));
                
                // A dynamic autotext stays a live field so it can still be resolved later;
                // everything else becomes plain text.
                if (nPosition >= 0)
                {
                    //Not possible to unlink the autotexts
                    log._logger.Debug("Autotext" + fieldCodeText + " will not be unlinked");
                }
                else
                {
                    try
                    {
                        log._logger.Debug("Autotext" + fieldCodeText + " will be unlinked");
                        myField.Unlink();
                        bUnlinked = true;
                    }
                    catch
                    {
                        log._logger.Debug("Impossible to unlink Autotext " + fieldCodeText);
                        bUnlinked = false;
                    }
                }
            }

            // Get create date field and unlink it
            if (!bUnlinked && ft == Microsoft.Office.Interop.Word.WdFieldType.wdFieldCreateDate)
            {
                try
                {
                    log._logger.Debug("Unlink create date field");
                    myField.Unlink();
                }
                catch
                {
                    log._logger.Debug("Impossible to unlink create date field");
                }

            }

        }

        /// <summary>
        /// Get the autotext in the moment this function is called
        /// The search parameters has to be set in nPSearchType
        /// </summary>
        /// <param name="sPStringToClean">String to clean</param>
        /// <param name="nPSearchType">Method of search: STARTDELIMITER,ENDDERLIMITER</param>
        /// <returns>String with cleanded autotext needed for search</returns>
        private string GetCleanedSearchString(string sPStringToClean, int nPSearchType)
        {
            string sDelimiter;
            string sResult;
            int nSearchForward;
            int nSearchBackWard;

            // Type 1 cuts the name out between the first space and the first dot. For example
            // "AUTOTEXT addressee.name" gives "addressee". If there is no dot after the first
            // space, the trimmed input is returned unchanged.
            switch (nPSearchType)
            {
                case 1:
                    sDelimiter = ".";
                    break;

                case 2:
                    sDelimiter = " ";
                    break;

                default:
                    sDelimiter = ".";
                    break;
            }

            sPStringToClean = sPStringToClean.Trim();
            sResult = sPStringToClean;

            nSearchForward = sPStringToClean.IndexOf(" ");
            nSearchBackWard = sPStringToClean.IndexOf(sDelimiter);

            // A space at position 0 cannot occur after Trim, so "> 0" only rules out the case
            // where there is no space at all.
            if (nSearchForward > 0)
            {
                if ((nSearchBackWard - nSearchForward) > 0)
                {
                    sResult = sPStringToClean.Substring(nSearchForward, nSearchBackWard - nSearchForward);
                    sResult = sResult.Trim();
                }
            }

            return sResult;
        }

        /// <summary>
        /// Remove the dot in the name of the autotext!
        /// </summary>
        /// <param name="autotextname">Autotext to process</param>
        /// <returns>Processed autotext</returns>
        private string RemoveDotInAutotextName(string autotextname)
        {
            string result = autotextname;
            int pos = result.IndexOf(".");
            // A dot at position 0 ends the loop, so ".a.b" comes back unchanged, while "a.b.c"
            // becomes "abc".
            while (pos > 0)
            {
                result = result.Remove(pos, 1);
                pos = result.IndexOf(".");
            }

            return result;
        }

        /// <summary>
        /// This function checks if the text is in a list of autotexts, where
        /// the . and _ do not matter 
        /// </summary>
        /// <param name="autotextname"></param>
        /// <param name="ListOfAutotexts"></param>
        /// <returns></returns>
        private bool IsAutotextInList(string autotextname, string ListOfAutotexts)
        {
            int pos;

            //ALLES WEGDOEN WAT ACHTER HET EERSTE PUNT KOMT!!!
            int posanker = autotextname.IndexOf(".");
            if (posanker > 0)
            {
                
                string textsearch = autotextname.ToLower().Substring(0, posanker);
                pos = ListOfAutotexts.ToLower().IndexOf(textsearch);
                if (pos >= 0)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// This function checks if an auto text is used in a document or not. 
        /// </summary>
        /// <param name="autotext">autotext to check</param>
        /// <returns>true if it is already used, else false</returns>
        private bool IsAutotextUsed(string autotext)
        {
            string fieldtext;
            bool bUsed = false;
			
            // Only wdFieldAutoText fields are checked here, not autotext list fields. The match
            // ignores case and is a substring match, so "POUR" is also found in a field that uses
            // "POUR1".
            foreach (Microsoft.Office.Interop.Word.Range range in mydocument.StoryRanges)
            {
				foreach (Microsoft.Office.Interop.Word.Field field in range.Fields)
                {
                    if (field.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldAutoText)
                    {
                        fieldtext = field.Code.Text.ToUpper();
                        if (fieldtext.IndexOf(autotext.ToUpper()) >= 0)
                        {
                            bUsed = true;
                        }
                    }
                }
            } //next wdstory

            return bUsed;
        }
        #endregion Helping functions
        #region Post processing for legacy code
        /// <summary>
        /// This function will place the curser before the first autotext of dynamic, new or edit type
        /// </summary>
        /// <param name="autotextname">autotext to search for</param>
        /// <returns>True or False: True operation successful</returns>
        private bool PutCursorBeforeAutotext(string autotextname)
        {
            foreach (Microsoft.Office.Interop.Word.Range range in mydocument.StoryRanges)
            {
				// The match is case-sensitive, and only the first matching autotext field in story
				// order gets selected.
				foreach (Microsoft.Office.Interop.Word.Field field in range.Fields)
				{
					string fieldtext = field.Code.Text;

                    // Get AUTOTEXT field (can go after the native DATE field)
                    if ((field.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldAutoText) &&
						(fieldtext.IndexOf(autotextname) >= 0))
                    {
                        // select field, so the cursor will only be before the field
						log._logger.Debug("Selection of Field :" + fieldtext.ToString()); 
                        field.Select();
                        // fields that have the value in range or bigger than 255 chars will give a problem here
                        // No error will be generated in the impax log, but the cursor will be placed at the begining of the document
                        
                        return true;
                    }
                }
            }

			// Reached only when no field matched. Field codes are switched off so the document
			// shows results where the cursor already is.
			log._logger.Debug("Impossible to select field. Probably due to an update of long autotext value: " + autotextname);
			log._logger.Debug("Cursor is already placed before autotext");
			WordFactory.MyWord.ActiveWindow.View.ShowFieldCodes = false;

            return false;
        }

		#endregion Post processing for legacy codeold dynamic autotexts
		#region Functions that are used for auto patching a doc for new autotext resolution

		private bool CanAutotextBeUpdatedAfterValidation(Microsoft.Office.Interop.Word.Field PField)
        {
            // "> 0" ignores a match at position 0. Field codes start with the field keyword, so a
            // name at the very start is not expected.
            if (PField.Code.Text.ToUpper().IndexOf("ADDRESSEE") > 0 ||
                PField.Code.Text.ToUpper().IndexOf("GEADRESSEERDE") > 0 ||
                PField.Code.Text.ToUpper().IndexOf("POUR") > 0 ||
                PField.Code.Text.ToUpper().IndexOf("REPORTSTATUS") > 0)
            {
                log._logger.Debug("CanAutotextBeUpdatedAfterValidation with field code: " + PField.Code.Text.ToString() + " returns TRUE");
                return true;
            }
            else
            {
                log._logger.Debug("CanAutotextBeUpdatedAfterValidation with field code: " + PField.Code.Text.ToString() + " returns FALSE");
                return false;
            }
        }
        private bool IsBatchCoverField(Microsoft.Office.Interop.Word.Field PField)
        {
            if (PField.Code.Text.ToUpper().IndexOf("BATCHCOVER") > 0)
            {
                log._logger.Debug("IsBatchCoverField with field code: " + PField.Code.Text.ToString() + " returns TRUE");
                return true;
            }
            else
            {
                log._logger.Debug("IsBatchCoverField with field code: " + PField.Code.Text.ToString() + " returns FALSE");
                return false;
            }
        }
        /// <summary>
        /// Picture includes and page numbering fields must stay live. Unlinking them would freeze
        /// the image reference or the page number that was current at that moment.
        /// </summary>
        private bool CanFieldBeUnlinked(Microsoft.Office.Interop.Word.Field PField)
        {
			if (PField.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldIncludePicture)
            {
                return false;
            }
			if (PField.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldPage)
            {
                return false;
            }
			if (PField.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldNumPages)
            {
                return false;
            }
            return true;
        } 

		#endregion Functions that are used for auto patching a doc for new autotext resolution

    }
}

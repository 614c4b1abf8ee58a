/*
 * Builds a speech grammar text for standard reports of one language and writes it to an .sgf file
 * under IAGrammarFiles, one level above the application folder. The text is four string sections
 * joined in order: a fixed header, the rule list in generalPreSection, one rule per word in
 * generalPostSection, and the phonetic transcriptions. Callers construct the generator, call
 * AddWord for each report, then Finish to close the rule list and the transcription block, and
 * finally WriteToFile. The optional prefix and suffix go into every word's rule and get their own
 * transcription entries.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.StandardText
{
    public class ReportStandartTextGenerator
    {
        #region private members

        private const String StandardTextTypeCode = "S";
        /// <summary>
        /// False when the prefix or suffix phonetic was rejected; WriteToFile only logs this and
        /// still writes the file.
        /// </summary>
        private readonly bool isInitOk;
        private readonly int languageId;

        /// <summary>
        /// Prefix and suffix arrive as bytes and are decoded as ASCII on each use; an empty array
        /// counts as no prefix or suffix.
        /// </summary>
        private readonly byte[] preFixText;
        private readonly byte[] postFixText;
        private readonly String preFixPhonetic;
        private readonly String postFixPhonetic;

        private readonly Encoding enc = Encoding.ASCII;

        private String headerSection;
        private String generalPreSection;
        private String generalPostSection;
        private String transcriptionSection;
        /// <summary>
        /// Number of accepted reports, used to put a separator before every rule after the first.
        /// </summary>
        private int wordCount;
        #endregion
        #region constructor
        public ReportStandartTextGenerator(int languageId, byte[] preFixText, byte[] postFixText, String preFixPhonetic, String postFixPhonetic)
        {
            this.languageId = languageId;
            this.preFixText = preFixText;
            this.postFixText = postFixText;
            this.preFixPhonetic = preFixPhonetic;
            this.postFixPhonetic = postFixPhonetic;
            wordCount = 0;

            // Generate grammar
            headerSection = GenerateHeaderSection();
            generalPreSection = "<general> =";
            generalPostSection = "";
            transcriptionSection = "\r\n/* start transcription */ \r\n\r\n";
            // Set to true before the prefix and suffix checks so each of them can only clear it;
            // the suffix result is ANDed with the earlier result.
            isInitOk = true;

            // Both the text and its phonetic must be present for a transcription entry to be
            // added.
            if (!String.IsNullOrEmpty(enc.GetString(preFixText)) && !String.IsNullOrEmpty(preFixPhonetic))
            {
                isInitOk = AddTranscriptionWord(enc.GetString(this.preFixText), this.preFixPhonetic);
            }

            if (!String.IsNullOrEmpty(enc.GetString(postFixText)) && !String.IsNullOrEmpty(postFixPhonetic))
            {
                isInitOk = (AddTranscriptionWord(enc.GetString(this.postFixText), this.postFixPhonetic) && isInitOk);
            }
        }
        #endregion

        #region public members

        private String GrammarFileName
        {
            get
            {
                String _GF_Path = Application.StartupPath + "\\..\\IAGrammarFiles";
                // For example, languageId 9 gives grammar9S.sgf inside the IAGrammarFiles folder
                // one level above the startup path.
                return String.Format(@"{0}\grammar{1}{2}.sgf", _GF_Path, languageId, StandardTextTypeCode);
            }
        }

        private String GrammarText
        {
            get
            {
                // Sections are joined as header, rule list, word rules, transcriptions; before
                // Finish runs, the rule list has no closing semicolon.
                return headerSection + generalPreSection + generalPostSection + transcriptionSection;
            }
        }

        /// <summary>
        /// Generate the header section of the grammar file.
        /// </summary>
        /// <returns>The header of the grammar file (including trailing new lines)</returns>
        private String GenerateHeaderSection()
        {
            // Also assigns the field directly, and the constructor then stores the same returned
            // string.
            headerSection = "#JSGF V1.0;\r\n\r\n";
            headerSection += String.Format("grammar Impax_StandardText {{ PspLanguage = {0}; }};\r\n", languageId);
            headerSection += "concept <general>;\r\n\r\n";
            headerSection += "declarations\r\n";
            headerSection += "{\r\n";
            headerSection += "integer cmdid: <general>;\r\n";
            headerSection += "}\r\n\r\n";
            return headerSection;
        }

        public bool AddWord(StandardReport standardReport)
        {
            try
            {
                //filter language
                if (standardReport.LanguageId == 0)
                {
                    Log.Debug("standardReport is ignored : standardReport.languageId == 0");
                    return false;
                }

                // Reports with language 0, another language or user key -1 are skipped and return
                // false without changing any section.
                if (standardReport.LanguageId != languageId)
                {
                    Log.DebugFormat("standardReport is ignored : standardReport.languageId ({0}) != languageId ({1})", standardReport.LanguageId, languageId);
                    return false;
                }

                if (standardReport.UserKey == -1)
                {
                    Log.Debug("standardReport is ignored : userkey = -1");
                    return false;
                }

                // Rules are joined with " |" and a line break, so the first accepted report gets
                // no leading separator.
                if (wordCount != 0)
                {
                    generalPreSection += " |\r\n";
                }

                // For key 12 this appends a tab-padded <12> followed by {cmdid=012;}, since the
                // key is placed after a literal zero.
                generalPreSection += String.Format("\t\t<{0}>\t\t{{cmdid=0{0};}}",
                    standardReport.Key);

                // Four cases: with prefix P, spoken S and suffix X for key 12 the rule is <12> =
                // "P" "S" "X"; a missing prefix or suffix is left out with its quotes.
                if (!String.IsNullOrEmpty(enc.GetString(preFixText)) && !String.IsNullOrEmpty(enc.GetString(postFixText)))
                {
                    //prefix + spoken + postfix
                    generalPostSection += String.Format("<{0}> = \"{1}\" \"{2}\" \"{3}\";\r\n",
                        standardReport.Key, enc.GetString(preFixText), standardReport.Spoken, enc.GetString(postFixText));
                }
                else if (!String.IsNullOrEmpty(enc.GetString(preFixText)))
                {
                    //prefix + spoken
                    generalPostSection += String.Format("<{0}> = \"{1}\" \"{2}\";\r\n",
                        standardReport.Key, enc.GetString(preFixText), standardReport.Spoken);
                }
                else if (!String.IsNullOrEmpty(enc.GetString(postFixText)))
                {
                    //spoken + postfix
                    generalPostSection += String.Format("<{0}> = \"{1}\" \"{2}\";\r\n",
                        standardReport.Key, standardReport.Spoken, enc.GetString(postFixText));
                }
                else
                {
                    //only spoken
                    generalPostSection += String.Format("<{0}> = \"{1}\";\r\n",
                        standardReport.Key, standardReport.Spoken);
                }
                // The result is not checked, so a report whose phonetic is rejected still gets its
                // rules and counts as a word.
                AddTranscriptionWord(standardReport.Spoken, standardReport.Phonetic);
                wordCount++;

            }
            catch (Exception ex)
            {
                // Any exception is logged at debug level with the user key and returns false; text
                // already appended to the sections stays in place.
                Log.Debug(String.Format("AddWord str key = {0}", standardReport.UserKey), ex);
                return false;
            }

            return true;
        }

        private bool AddTranscriptionWord(string text, string phonetic)
        {
            try
            {
                // Rejected phonetics are logged at info level and leave the transcription section
                // unchanged.
                if (!IsPhoneticValid(phonetic))
                {
                    if (Log.IsInfoEnabled)
                    {
                        Log.Info(String.Format("Phonetic is invalid = {0}", text));
                    }
                    return false;
                }
                // Produces a line of the form "text" { PHONETIC = "phonetic"; }; for each accepted
                // word.
                transcriptionSection += String.Format("\"{0}\" {{ PHONETIC = \"{1}\"; }};\r\n",
                    text, phonetic);
            }
            catch (Exception ex)
            {
                Log.Error("AddTranscriptionWord", ex);
                return false;
            }
            return true;
        }

        private static bool IsPhoneticValid(string phonetic)
        {
            // A phonetic is rejected when it contains the substring Invalid anywhere, matched
            // case-sensitively.
            return phonetic.IndexOf("Invalid") == -1;
        }


        /// <summary>
        /// Only appends closing text, so calling it more than once appends the terminators again.
        /// </summary>
        public bool Finish()
        {
            try
            {
                generalPreSection += " ;\r\n\r\n";
                transcriptionSection += "\r\n/* end transcription */";
                return true;
            }
            catch (Exception ex)
            {
                Log.Debug("Finish", ex);
                return false;
            }
        }

        public bool WriteToFile(out String grammarUserSpecificPath)
        {
            if (!isInitOk)
            {
                if (Log.IsInfoEnabled) Log.Info("invalid phonetic problems with prefix or suffix");
            }

            // The out path is set before any check, so callers receive it even when false is
            // returned.
            grammarUserSpecificPath = GrammarFileName;
            if (Log.IsInfoEnabled) Log.Info(String.Format("grammar file name = {0}", grammarUserSpecificPath));

            if (String.IsNullOrEmpty(grammarUserSpecificPath))
            {
                if (Log.IsInfoEnabled) Log.Info("filename is null or empty");
                return false;
            }

            if (String.IsNullOrEmpty(GrammarText))
            {
                if (Log.IsInfoEnabled) Log.Info("grammar file is empty");
                return false;
            }

            // An existing file is deleted first; if the delete fails, nothing is written and false
            // is returned.
            if (File.Exists(grammarUserSpecificPath))
            {
                if (Log.IsInfoEnabled) Log.Info("grammar file exists");

                try
                {
                    File.Delete(grammarUserSpecificPath);
                }
                catch (Exception ex)
                {
                    Log.Error("error deleting grammar file", ex);
                    return false;
                }
            }

            try
            {
                // The same folder that GrammarFileName builds, created when missing so the write
                // can succeed.
                String _GF_Path = Application.StartupPath + "\\..\\IAGrammarFiles";
                if (!Directory.Exists(_GF_Path))
                {
                    Directory.CreateDirectory(_GF_Path);
                }

                // File.WriteAllText writes the text with its default UTF-8 encoding.
                File.WriteAllText(grammarUserSpecificPath, GrammarText);
            }
            catch (Exception ex)
            {
                Log.Error("error creating directory or grammar file", ex);
                return false;
            }
            return true;
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(ReportStandartTextGenerator));
        #endregion
    }
}

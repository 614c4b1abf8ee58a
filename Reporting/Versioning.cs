/*
 * Converts files with Word and cuts the report and addenda content out of version files.
 * ConvertFile opens a source file in the shared Word instance and saves a copy as RTF or as a Word
 * document, after SetExportPictureWithMetafileToZero writes a Word option to the current user's
 * registry. ExtractBody, ExtractAddenda and ExtractXML read a whole file and find the CDATA
 * sections inside the REPORT_BLOB and ADDENDA_BLOB tags by fixed tag lengths. Each then overwrites
 * the same file with the part it keeps: the report content, the addenda content, or the
 * surrounding XML without either section.
 */
using System;
using System.IO;
using Microsoft.Office.Interop.Word;
using Quatenex.Dalmetro.Common.ReportingComponent;
using Microsoft.Win32;
using Microsoft.Office.Core;
using System.Windows.Forms;

namespace Reporting
{
	internal class Versioning
	{
        private static Logging log = Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(Versioning));

        /// <summary>
        /// These are the convertTo values ConvertFile recognises. Any other value, null included,
        /// falls back to the Word document format.
        /// </summary>
        private const string DOC = "DOC";
        private const string RTF = "RTF";

        public static void ConvertFile(string sPSource, string sPDestination, string convertTo)
        {
            log._logger.Debug("Begin convert file to RTF");
        	bool isMsWord11Visible = false;

            object sourcedoc = sPSource;
            object destinationdoc = sPDestination;

            object format;
            switch (convertTo)
            {
                case RTF:
                    format = WdSaveFormat.wdFormatRTF;
                    break;
                case DOC:
                    format = WdSaveFormat.wdFormatDocument;
                    break;
                default:
                    format = WdSaveFormat.wdFormatDocument;
                    break;
            }

            // The registry option is written before the document is opened, so it is already set
            // when the save below runs.
            SetExportPictureWithMetafileToZero();

            Microsoft.Office.Interop.Word.Document openedDoc = null;

            try 
            {
                object fileformat = false;

                openedDoc = WordFactory.MyWord.Documents.Open2000(
                    ref sourcedoc, ref WordFactory.oMissing, ref WordFactory.oMissing, ref fileformat,
                    ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
                    ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
                    ref WordFactory.oMissing
                    );

                // The save goes through ActiveDocument, which is the document Open2000 has just
                // opened. The copy is written to sPDestination and closed without saving, so the
                // source file is left unchanged.
                WordFactory.MyWord.ActiveDocument.SaveAs2000(ref destinationdoc, ref format, ref WordFactory.oMissing, ref WordFactory.oMissing, 
                    ref fileformat, ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing,
                    ref WordFactory.oMissing, ref WordFactory.oMissing, ref WordFactory.oMissing);

            	object dontSave = WdSaveOptions.wdDoNotSaveChanges;
			
                WordFactory.MyWord.ActiveDocument.Close(ref dontSave, ref WordFactory.oMissing, ref WordFactory.oMissing);
            }
            catch(Exception ex) 
            {
                // On failure, the opened document is closed without saving if it exists, and a
                // message box is shown unless ClsRuntimeMode.ServerMode is set. The method then
                // returns normally, so the caller gets no exception to check.
                log._logger.Fatal(ex, "Unable to convert document to RTF");
                if (openedDoc != null)
                {
                    try
                    {
                        object dontSaveOnError = WdSaveOptions.wdDoNotSaveChanges;
                        ((Microsoft.Office.Interop.Word._Document)openedDoc).Close(ref dontSaveOnError, ref WordFactory.oMissing, ref WordFactory.oMissing);
                    }
                    catch
                    {
                    }
                }
                if(isMsWord11Visible)
                    WordFactory.MyWord.Visible = true;
                if (!ClsRuntimeMode.ServerMode)
                {
                    MessageBox.Show("Unable to convert document to RTF. Exception: " + ex.Message + ex.StackTrace, "Fatal error in reporting component", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            try 
            {                
                if(isMsWord11Visible)
                    WordFactory.MyWord.Visible = true;
            }
            catch(Exception ex) 
            {
                log._logger.Error(ex, "Unable to put MsWord visible");
                return;
            }
            log._logger.Debug("End convert file to RTF");
        }

        public static void ExtractBody(string fileName)
        {
            bool bLFound = false;

            string temp = "";

            log._logger.Debug("Begin ExtractBody");

            try
            {
                StreamReader testFile = new StreamReader(fileName);
                string wholeLine = testFile.ReadToEnd();
                testFile.Close();
                
                int iLStart = wholeLine.IndexOf("<REPORT_BLOB><![CDATA[");
                // Only an index above zero counts as found, so a file that begins with the opening
                // tag is treated as having none.
                if (iLStart > 0)
                    bLFound = true;

                int iLEnd = wholeLine.IndexOf("]]></REPORT_BLOB>");
                // 22 is the length of "<REPORT_BLOB><![CDATA[", so iLStart moves to the first
                // content character. For a tag at index 100, the content starts at 122 and runs up
                // to iLEnd.
                iLStart = iLStart + 22;
                // On success the file is deleted and recreated holding only the body. Otherwise it
                // is overwritten with an empty string, and the lines below log the indices and the
                // whole file text.
                if (iLEnd > iLStart && bLFound)
                {
                    temp = wholeLine.Substring(iLStart, (iLEnd - iLStart));
                    File.Delete(fileName);
                }
                else
                {
                    temp = "";
                    log._logger.Debug("Unable to extract body. Check if following tags exist in RTF version file: <REPORT_BLOB><![CDATA[ & ]]></REPORT_BLOB>");
                    log._logger.Debug("ExtractBody - Debug info - iLStart: " + iLStart.ToString());
                    log._logger.Debug("ExtractBody - Debug info - iLEnd: " + iLEnd.ToString());
                    log._logger.Debug("ExtractBody - If iLEnd = -1, this can be due to Null character in version created by TextArea");
                    log._logger.Debug("ExtractBody - Debug info - bLFound: " + bLFound.ToString());
                    log._logger.Debug("ExtractBody - Debug info - version: ********************");
                    log._logger.Debug(wholeLine.ToString());
                    log._logger.Debug("ExtractBody - Debug info - End of version: ********************");
                }
            	
                StreamWriter testFile_out = new StreamWriter(fileName);
                testFile_out.Write(temp);
                testFile_out.Flush();
                testFile_out.Close();
            }
            catch (Exception ex)
            {
                // Read or write errors are logged and not rethrown, so the caller gets no signal
                // that extraction failed.
                log._logger.Error(ex, "Error in function ExtractBody");
            }
            log._logger.Debug("End ExtractBody");
        }

        public static void ExtractAddenda(string fileName)
		{
			string temp = "";
			bool bLFound = false;

            log._logger.Debug("Begin ExtractAddenda");
			
			StreamReader testFile = new StreamReader(fileName);
			string wholeLine= testFile.ReadToEnd();
			testFile.Close();
			// The file is deleted as soon as it is read, and nothing in this method catches
			// exceptions, so errors reach the caller.
			File.Delete(fileName);

			int iLStart = wholeLine.IndexOf("<ADDENDA_BLOB><![CDATA[");
			if (iLStart > 0)
				bLFound = true;

			// 23 is the length of "<ADDENDA_BLOB><![CDATA[". If the tag is missing, -1 becomes 22,
			// but bLFound stays false, so the file is rewritten empty.
			iLStart = iLStart + 23;
			int iLEnd = wholeLine.IndexOf("]]></ADDENDA_BLOB>");
			if (iLEnd > iLStart && bLFound)
			{
				temp = wholeLine.Substring(iLStart,(iLEnd-iLStart));
			}
			else
			{
				temp = "";
                log._logger.Debug("Impossible to extract addenda. Check if following tags exist in RTF version file: <ADDENDA_BLOB><![CDATA[ & ]]></ADDENDA_BLOB>");
			}
			StreamWriter testFile_out = new StreamWriter(fileName);
			testFile_out.Write(temp);
			testFile_out.Flush();
			testFile_out.Close();

            log._logger.Debug("End ExtractAddenda");
        }

        public static void ExtractXML(string fileName)
        {
            log._logger.Debug("Begin ExtractXML");

            StreamReader testFile = new StreamReader(fileName);
            string wholeLine = testFile.ReadToEnd();
            testFile.Close();

            // Nothing checks that the report tags exist. A file without them makes Substring
            // throw, and the exception reaches the caller before the file is touched.
            int iLStart = wholeLine.IndexOf("<REPORT_BLOB><![CDATA[");
            iLStart = iLStart + 22;
            int iLEnd = wholeLine.IndexOf("]]></REPORT_BLOB>");

            int iALStart = wholeLine.IndexOf("<ADDENDA_BLOB><![CDATA[");
            int iALEnd = wholeLine.IndexOf("]]></ADDENDA_BLOB>");

            // Keeps the text before the report tag; subtracting 22 undoes the shift above. With
            // the tag at 100 and "]]></REPORT_BLOB>" at 500, this piece is characters 0 to 99, and
            // the next piece starts at 517, just past that 17-character closing text.
            string retval = wholeLine.Substring(0, (iLStart - 22));

            // With an addenda section, the kept text runs from after the report close up to the
            // addenda opening tag, then takes the 9 characters after the 18-character
            // "]]></ADDENDA_BLOB>". Without one, only the 9 characters after the report close are
            // added. Anything beyond those 9 characters is dropped.
            if (iALStart > 0)
            {
                log._logger.Debug("Addenda blob in version XML.");
                iALStart = iALStart + 23;

                retval = retval + wholeLine.Substring((iLEnd + 17), (iALStart - 23) - (iLEnd + 17));
                retval = retval + wholeLine.Substring((iALEnd + 18), 9);
            }
            else
            {
                retval = retval + wholeLine.Substring((iLEnd + 17), 9);
            }

            log._logger.Debug("End ExtractXML");

            File.Delete(fileName);
            StreamWriter testFile_out = new StreamWriter(fileName);
            testFile_out.Write(retval);
            testFile_out.Flush();
            testFile_out.Close();

            log._logger.Debug("End ExtractXML");
        }

        /// <summary>
        /// Tries the Word Options key of each Office version from newest to oldest and stops at the
        /// first it can open and write. OpenSubKey returns null for a missing key, so SetValue
        /// throws and the next version is tried. The value is stored as the string "0", and an
        /// error is logged only when all five attempts fail.
        /// </summary>
        private static void SetExportPictureWithMetafileToZero()
        {
            //we need to set the registry key ExportPictureWithMetafile to allow correct 
            //converting to RTF and Jpeg 

            try
            {
                RegistryKey rk = Registry.CurrentUser;
                //Office 2010
                rk = rk.OpenSubKey("Software\\Microsoft\\Office\\14.0\\Word\\Options", true);
                object numRk = "0";
                rk.SetValue("ExportPictureWithMetafile", numRk);
                rk.Close();
            }
            catch
            {
                try
                {
                    RegistryKey rk = Registry.CurrentUser;
                    //Office 2007
                    rk = rk.OpenSubKey("Software\\Microsoft\\Office\\12.0\\Word\\Options", true);
                    object numRk = "0";
                    rk.SetValue("ExportPictureWithMetafile", numRk);
                    rk.Close();
                }
                catch
                {
                    try
                    {
                        RegistryKey rk = Registry.CurrentUser;
                        //Office 2003
                        rk = rk.OpenSubKey("Software\\Microsoft\\Office\\11.0\\Word\\Options", true);
                        object numRk = "0";
                        rk.SetValue("ExportPictureWithMetafile", numRk);
                        rk.Close();
                    }
                    catch
                    {
                        try
                        {
                            RegistryKey rk = Registry.CurrentUser;
                            //Office 2002
                            rk = rk.OpenSubKey("Software\\Microsoft\\Office\\10.0\\Word\\Options", true);
                            object numRk = "0";
                            rk.SetValue("ExportPictureWithMetafile", numRk);
                            rk.Close();
                        }
                        catch
                        {
                            try
                            {
                                RegistryKey rk = Registry.CurrentUser;
                                //Office 2000
                                rk = rk.OpenSubKey("Software\\Microsoft\\Office\\9.0\\Word\\Options", true);
                                object numRk = "0";
                                rk.SetValue("ExportPictureWithMetafile", numRk);
                                rk.Close();
                            }
                            catch (Exception ex)
                            {
                                log._logger.Error("Unable to put registry key ExportPictureWithMetafile to zero", ex);
                            }
                        }
                    }
                }
            }
        }
	}
}

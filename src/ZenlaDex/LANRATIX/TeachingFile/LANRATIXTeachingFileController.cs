using System;
using System.Collections.Generic;
using System.Web;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using log4net;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.LANRATIX.TeachingFile
{
    /// <summary>
    /// Sends radiologist-selected key images to the teaching file. It stores one record per image
    /// under a new reference, audits the step, then opens the prefilled URL.
    /// </summary>
    public class LANRATIXTeachingFileController : ITeachingFile
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LANRATIXTeachingFileController));

        // predefined parameters for adding key images to the LANRATIX teaching file.
        // these specific parameters are used to distinguish key images from other types of images.
        public static string FOR_TEACHING_KOSD_SOURCE = "IMPAX";
        /// <summary>
        /// These three values must all match a SERIES's kosd attributes for its images to be sent.
        /// </summary>
        public static string FOR_TEACHING_DOC_TITLE_CODING_SCHEME = "DCM";
        public static string FOR_TEACHING_DOC_TITLE_CODE_VALUE = "113004";

        
        public LANRATIXTeachingFileController()
        {
        }

        #region ITeachingFile Members

        /// <summary>
        /// This is the routine connected to the "Add To Teaching File" function at the core viewer level.
        /// </summary>
        /// <param name="descriptor">This is an XMLized descriptor that contains a set of images selected by the user.</param>
        public void AddToTeachingFile(string descriptor)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Get the URL for adding images to the LANRATIX Teaching File
                string teachingFileUrl = ApplicationConfiguration.Current.SiteInformation.TeachingFileUrl;
                // The URL template comes from site configuration. Without it, nothing is stored or
                // opened.
                if (string.IsNullOrEmpty(teachingFileUrl))
                {
                    log.Error("AddToTeachingFile(): could not add to teaching file - map_ini url is empty (ini_section = 'GENERAL', ini_key = 'TEACHING_FILE_URL', ini_value = 'the url you want')");
                    return;
                }

                // Load the document...
                string studyUid = "";
                List<PacsStudy> studies = new List<PacsStudy>();
                XmlDocument doc = new XmlDocument();
                // Setting the resolver to null stops the descriptor's DTDs and external entities
                // from being fetched while it loads.
                doc.XmlResolver = null;
                doc.LoadXml(descriptor);
                XmlNodeList nodeList = doc.SelectNodes("/IMAGE_SELECTION/STUDY");
                if (nodeList != null && nodeList.Count > 0)
                {
                    // Only the first STUDY element's uid is used for the patient lookup.
                    studyUid = nodeList[0].Attributes["study_uid"].InnerText;

                    if (!string.IsNullOrEmpty(studyUid))
                    {
                        // The uid is spliced between double quotes into the cache query text, so
                        // only digits and dots are let through. Any other character skips the
                        // lookup, and the method then logs "could not find study".
                        if (IsValidUid(studyUid))
                        {
                            studies = PacsStudyCache.GetInstance().GetPacsStudies(
                            	@"study.study_uid = """ + studyUid + @"""",
                            	new string[]
                            	{
                            		"patient.patient_name",
                            		"patient.patient_id",
                            		"study.patient_age",
                            		"patient.patient_sex",
                            		"study.additional_patient_history",
                            		"study.referring_physician_name",
                            		"study.accession_number",
                            		"study.study_uid",
                            	});
                        }
                    }
                    else
                    {
                        studyUid = "";
                    }
                }
                // Reached with an empty list when the descriptor has no STUDY node or the uid is
                // empty or rejected. In that case the logged uid is empty or is the rejected text.
                if (studies == null || studies.Count == 0)
                {
                    log.Error("AddToTeachingFile(): could not find study with uid: " + studyUid);
                    return;
                }
                PacsStudy study = studies[0];
                if (study == null)
                {
                    log.Error("AddToTeachingFile(): studies[0] is null, cannot continue.");
                    return;
                }
                // From here on the uid comes from the study row, not the descriptor, so the URL
                // and audit use the value the cache returned.
                studyUid = study.Attributes[@"study.study_uid"] as string;
                if (string.IsNullOrEmpty(studyUid))
                {
                    log.Error("AddToTeachingFile(): studyUid is null or empty, cannot continue.");
                    return;
                }

                // Create a unique Teaching File Reference
                string tfRef = Guid.NewGuid().ToString("N"); 

                // Add the records to the teaching file table
                List<LANRATIXTeachingFileInfo> infoList = CreateLANRATIXTeachingFileRecordFromSelectionXML(tfRef, doc);
                // The list is empty unless the selection mode is exactly "KEY_IMAGES_LANRATIX" and
                // at least one SERIES matches all three kosd attributes. Nothing is stored in that
                // case.
                if (infoList.Count <= 0)
                {
                    log.Error("AddToTeachingFile(): No LANRATIX Teaching File records were found in SelectionXML.");
                    return;
                }
                // Records are written before the page opens, so the teaching file can look up the
                // images by tfRef.
                if (!LANRATIXTeachingFileModel.AddToLANRATIXTeachingFile(infoList))
                {
                    log.Error("AddToTeachingFile(): could not add LANRATIX Teaching File records to database.");
                    return;
                }

                // The audit gets the raw template URL, not the populated one holding patient data.
                string populatedURL = PopulateUrl(teachingFileUrl, study, tfRef);
                // Log the insertion into the teaching file via an audit entry
                AuditLANRATIXTeachingFileCreation ae = new AuditLANRATIXTeachingFileCreation();
                ae.Audit(teachingFileUrl, study, tfRef, infoList.Count);

                // Open teaching file in a web browser frame
                BrowserDialog browser = new BrowserDialog(populatedURL);
                browser.Text = "LANRATIX Teaching File";
                browser.ShowDialog();
                Cursor.Current = Cursors.Default;
            }
            catch(Exception ex)
            {
                // Every exception from loading, lookup, storage or the dialog ends here, so the
                // method never throws to the viewer.
                ExceptionLogger.LogException(ex, "AddToTeachingFile(): could not add to lanratix teaching file", true, true);
            }
        }

        #endregion


        public static string PopulateUrl(string teachingFileUrl, PacsStudy study, string tfRef)
        {
            StringBuilder populatedURLBuffer = new StringBuilder(teachingFileUrl);
            
            // StringBuilder.Replace swaps every occurrence of a placeholder, not just the first.
            // tfRef is 32 hex digits with no hyphens ("N" format), so it needs no encoding.
            populatedURLBuffer.Replace("<REFERENCE_NUMBER>", tfRef);

            // clean and url encode patient name
            if (study.PatientName != null)
            {
                // The name is trimmed before encoding, so leading and trailing blanks never reach
                // the URL.
                populatedURLBuffer.Replace("<PATIENT_NAME>", HttpUtility.UrlEncode(study.PatientName.Trim()));
            }
            else
            {
                populatedURLBuffer.Replace("<PATIENT_NAME>", string.Empty);
            }

            // clean and url encode patient Id
            if ((study.PatientId != null) && (study.PatientId.PatientId != null))
            {
                populatedURLBuffer.Replace("<PATIENT_ID>", HttpUtility.UrlEncode(study.PatientId.PatientId.Trim()));
            }
            else
            {
                populatedURLBuffer.Replace("<PATIENT_ID>", string.Empty);
            }


            // clean and url encode patient age and patient age units
            string patientAge = (study.Attributes[@"study.patient_age"] as string) ?? string.Empty;
            string ageUnits = String.Empty;
            // Units are picked by the first letter found anywhere, checked in the order Y, M, W,
            // D, H. The number keeps only what remains after those letters are trimmed from both
            // ends. Example: "045Y" gives age "045" and units "Y", and "3m" gives "3" and "M".
            // With no letter, the units stay empty.
            if (patientAge != string.Empty )
            {
                if (patientAge.IndexOf("Y", StringComparison.InvariantCultureIgnoreCase) >=0 )
                {
                    ageUnits = "Y";
                }
                else if ( patientAge.IndexOf("M", StringComparison.InvariantCultureIgnoreCase) >=0 ) 
                {
                    ageUnits = "M";
                }
                else if ( patientAge.IndexOf("W", StringComparison.InvariantCultureIgnoreCase) >=0 ) 
                {
                    ageUnits = "W";
                }
                else if ( patientAge.IndexOf("D", StringComparison.InvariantCultureIgnoreCase) >=0 ) 
                {
                    ageUnits = "D";
                }
                else if ( patientAge.IndexOf("H", StringComparison.InvariantCultureIgnoreCase) >=0 ) 
                {
                    ageUnits = "H";
                }
                patientAge = patientAge.Trim(new Char[] { 'Y', 'M', 'W', 'D', 'H', 'y', 'm', 'w', 'd', 'h' });
            }
            // Age, units, sex and study uid are inserted as-is. Every other patient field passes
            // through UrlEncode.
            populatedURLBuffer.Replace("<PATIENT_AGE>", patientAge.Trim() ); // we don't want to url encode this
            populatedURLBuffer.Replace("<PATIENT_AGE_UNITS>", ageUnits ); // we don't want to url encode this

            // clean patient sex
            string patientSex = (study.Attributes[@"patient.patient_sex"] as string) ?? string.Empty;
            populatedURLBuffer.Replace("<PATIENT_SEX>", patientSex.Trim() ); // we don't want to url encode this

            // clean and url encode clinical history
            string history = (study.Attributes[@"study.additional_patient_history"] as string) ?? string.Empty;
            populatedURLBuffer.Replace("<PATIENT_HISTORY>", HttpUtility.UrlEncode(history.Trim()));

            // clean and url encode referring physician's name
            string physician = (study.Attributes[@"study.referring_physician_name"] as string) ?? string.Empty;
            populatedURLBuffer.Replace("<REFERRING_PHYSICIAN>", HttpUtility.UrlEncode(physician.Trim()));

            // clean and url encode accession number
            string accno = (study.Attributes[@"study.accession_number"] as string) ?? string.Empty;
            populatedURLBuffer.Replace("<ACCESSION_NUMBER>", HttpUtility.UrlEncode(accno.Trim()));

            // study uid
            string studyUid = (study.Attributes[@"study.study_uid"] as string) ?? string.Empty;
            populatedURLBuffer.Replace("<STUDY_UID>", studyUid );

            log.Debug(String.Format("{0} populated LANRATIX Teaching File url: {1}", "PopulateUrl(): ", populatedURLBuffer));
            return populatedURLBuffer.ToString();
        }

        private static bool IsValidUid(string uid)
        {
            foreach (char c in uid)
            {
                if ((c < '0' || c > '9') && c != '.')
                {
                    return false;
                }
            }
            return true;
        }

        private static List<LANRATIXTeachingFileInfo> CreateLANRATIXTeachingFileRecordFromSelectionXML(string tfRef, IXPathNavigable doc)
        {
            List<LANRATIXTeachingFileInfo> infoList = new List<LANRATIXTeachingFileInfo>();
            
            XPathNavigator xpn = doc.CreateNavigator();
            if (xpn == null)
            {
                log.Error("CreateLANRATIXTeachingFileRecordFromSelectionXML(): Unable to create XPathNavigator.");
                return infoList;
            }

            // verify imageSelection tag
            XPathNodeIterator it = xpn.Select("descendant::IMAGE_SELECTION");
            if (!it.MoveNext())
            {
                log.Error("CreateLANRATIXTeachingFileRecordFromSelectionXML(): Unable to find the IMAGE_SELECTION tag!");
                return infoList;
            }

            // read selection mode
            XPathNodeIterator nit = it.Current.Select("@mode");
            if (!nit.MoveNext())
            {
                log.Error("CreateLANRATIXTeachingFileRecordFromSelectionXML(): Selection scope not defined!");
                return infoList;
            }
            string selectionScope = nit.Current.Value;

            // verify study tag
            it = xpn.Select("descendant::STUDY");
            if (!it.MoveNext())
            {
                log.Error("CreateLANRATIXTeachingFileRecordFromSelectionXML(): Unable to find the STUDY tag!");
                return infoList;
            }


            // Find all key images enabled for LANRATIX teaching files 
            if (selectionScope.Equals("KEY_IMAGES_LANRATIX"))
            {
                // This searches the whole document, so SERIES under any STUDY are read, not only
                // the first study used for the lookup.
                XPathNodeIterator nit1 = xpn.Select("descendant::SERIES");
                while (nit1.MoveNext())
                {
                    // only add keyimages that are for LANRATIX Teaching Files
                    string source = GetAttribute(nit1, "@kosd_source");
                    string title = GetAttribute(nit1, "@kosd_doc_title_coding_scheme");
                    string code = GetAttribute(nit1, "@kosd_doc_title_code_value");
                    // All three attributes must match exactly and case-sensitively. A missing
                    // attribute reads as "" and never matches.
                    if (source == FOR_TEACHING_KOSD_SOURCE && title == FOR_TEACHING_DOC_TITLE_CODING_SCHEME && code == FOR_TEACHING_DOC_TITLE_CODE_VALUE)
                    {

                        // get the selected imges
                        XPathNodeIterator nit2 = nit1.Current.Select("descendant::IMAGE_ELEMENT");
                        while (nit2.MoveNext())
                        {
                            //Create the info obj
                            LANRATIXTeachingFileInfo info = new LANRATIXTeachingFileInfo();
                            // Every record shares the one tfRef. A missing or non-numeric
                            // object_ref, frame_number or rotation makes Convert.ToInt32 throw.
                            // That exception aborts AddToTeachingFile before anything is stored,
                            // and it ends up in the catch there.
                            info.TFRef = tfRef;
                            // The object reference number for the image
                            info.ObjectRef = Convert.ToInt32(GetAttribute(nit2, "@object_ref"));
                            // The frame number of the image
                            info.FrameNumber = Convert.ToInt32(GetAttribute(nit2, "@frame_number"));
                            // The window width setting of the image at the time the client requested to open as teaching file
                            info.WinWidth = GetAttribute(nit2, "@window_width");
                            // The window center setting of the image at the time the client requested to open as teaching file
                            info.WinCenter = GetAttribute(nit2, "@window_center");
                            // The rotation of the image at the time the client requested to open as teaching file
                            info.Rotation = Convert.ToInt32(GetAttribute(nit2, "@rotation"));
                            infoList.Add(info);
                        }
                     }
                }
            }
            
            return infoList;
        }

        private static string GetAttribute(XPathNodeIterator iterator, string attrName)
        {
            XPathNodeIterator nit2 = iterator.Current.Select(attrName);
            if (!nit2.MoveNext())
            {
                // Returns "" when the attribute is absent, so callers cannot tell missing from
                // empty.
                return "";
            }
            return nit2.Current.Value;
        }
    }
}

/*
 * Turns a study loaded from CD into the patient and study records used by the next loading step,
 * and manages licenses through the default login session. CdDataBroker copies the study's patient
 * id, name, global id and selected ColumnData entries into a Patient and a StudyInfo, and returns
 * false with empty records on bad input or any exception. LicenseManager wraps the session's
 * available licenses in LicenseInfo records and searches such a list by one chosen name field. It
 * also requests a license for a workstation id and checks the current ticket's checkout status.
 * Apart from the default session, the only shared state is each class's static log.
 */
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

using System;
using System.Collections;
using ZenlaDex.LoginConstraints;
using System.Globalization;
using Patient = ZenlaDex.Clinical.Data.Patient;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// Class CdDataBroker
    /// </summary>
    public sealed class CdDataBroker : ZenlaDex.Pacs.Framework.ICdDataBroker
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal CdDataBroker()
        {
        }

        /// <summary>
        /// Given a cd-transfer study, restore the patient and study data to send to
        /// the 2nd part of the study loading process.
        /// 
        /// The goals:
        ///     - return the patient's id and name
        ///     - return a studyinfo object.
        ///         - the global id (to identify this image.)
        ///         - the #of images for the study, 
        ///         - study-date time description.
        ///         - modality
        /// 
        /// </summary>
        /// <param name="cdStudy"></param>
        /// <param name="patientData"></param>
        /// <param name="studyData"></param>
        /// <returns></returns>
        public bool GetDetailsForCdStudy(Pacs.Framework.PacsStudy cdStudy, out Patient patientData, out StudyInfo studyData)
        {            
            // Both outputs are assigned before any check, so callers always receive non-null
            // objects, even when the method returns false.
            patientData = new Patient();
            studyData = new StudyInfo();
            if (cdStudy == null)
            {
                log.Error("GetDetailsForCdStudy(): Didn't receive a study object.");
                return false;
            }
            // Only studies flagged as coming from CD are converted; any other study is rejected
            // without touching the outputs.
            if (cdStudy.StudyIsOnCD == false)
            {
                log.Error("GetDetailsForCdStudy(): Study did not come from CD. "
                          + "Not generating Patient and StudyInfo objects.");
                return false;
            }
            try
            {
                // Patient data:
                if (!cdStudy.PatientId.Equals(null))
                {
                    // The patient id text comes from the PatientId member nested inside the
                    // study's PatientId object.
                    patientData.Id = new IdType();
                    patientData.Id.IdText = cdStudy.PatientId.PatientId;
                }


                if (cdStudy.PatientName != null)
                {
                    patientData.Name = new PersonNameType();
                    // The parsed name is stored as the single-byte form of the person name; no
                    // other name form is filled here.
                    patientData.Name.SingleByteName = MvfUtils.ParseNameType(cdStudy.PatientName);
                }
                // Study data:
                if (cdStudy.GlobalStudyId != null)
                {
                    // The global id is kept whole, and its StudyUid text also becomes
                    // StudyInfo.ID, so both fields describe the same study.
                    studyData.GlobalStudyId = cdStudy.GlobalStudyId;
                    IdType accNum = new IdType();
                    accNum.IdText = cdStudy.GlobalStudyId.StudyUid.ToString();
                    studyData.ID = accNum;
                }

                // Each ColumnData value is copied only when its key exists and its value is
                // non-null; otherwise the matching Specified flag stays false, which marks the
                // field as absent.
                if (cdStudy.ColumnData.Contains("study.num_images"))
                {
                    if (cdStudy.ColumnData["study.num_images"] != null)
                    {
                        // The conversion uses the invariant culture, so a value of "12" gives 12;
                        // a value that is not numeric throws, and the catch below makes the whole
                        // call return false.
                        studyData.NrOfImages = Convert.ToInt32(cdStudy.ColumnData["study.num_images"], CultureInfo.InvariantCulture);
                        studyData.NrOfImagesSpecified = true;
                    }
                }

                if (cdStudy.ColumnData.Contains("study.study_date"))
                {
                    if (cdStudy.ColumnData["study.study_date"] != null)
                    {
                        // The date and the time are parsed in separate calls, each passing an
                        // empty string for the half it does not supply.
                        studyData.StudyDate = Utilities.GetDateTimeFromDicom(cdStudy.ColumnData["study.study_date"].ToString(), "");
                        studyData.StudyDateSpecified = true;
                    }
                }

                if (cdStudy.ColumnData.Contains("study.study_time"))
                {
                    if (cdStudy.ColumnData["study.study_time"] != null)
                    {
                        // StudyTime is filled only from the time column, independently of
                        // StudyDate, and has its own Specified flag.
                        studyData.StudyTime = Utilities.GetDateTimeFromDicom("", cdStudy.ColumnData["study.study_time"].ToString());
                        studyData.StudyTimeSpecified = true;
                    }
                }

                if (cdStudy.ColumnData.Contains("study.study_description"))
                {
                    if (cdStudy.ColumnData["study.study_description"] != null)
                    {
                        studyData.StudyDescription = cdStudy.ColumnData["study.study_description"].ToString();
                    }
                }

                if (cdStudy.ColumnData.Contains("study.modality"))
                {
                    if (cdStudy.ColumnData["study.modality"] != null)
                    {
                        studyData.ModalityPerformed = cdStudy.ColumnData["study.modality"].ToString();
                    }
                }
                // An empty OrderInfo is attached so that StudyInfo.Order is never null on success.
                ZenlaDex.Clinical.Data.OrderInfo theOrder = new OrderInfo();

                studyData.Order = theOrder;  
            }
            catch (Exception ex)
            {
                // After logging, both outputs are replaced with fresh objects so that a partly
                // filled patient or study is never returned alongside false.
                ExceptionLogger.LogException(ex, "GetDetailsForCdStudy(): Error encountered while loading data from PacStudy object. "
                                             + "Returning empty patient and study data: ", true, true);
                patientData = new Patient();
                studyData = new StudyInfo();
                return false;
            }

            return true;
        }

        //private

        /// <summary>
        /// Log4net instance
        /// </summary>
        private static readonly log4net.ILog log
                     = log4net.LogManager.GetLogger(
                            System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
    }

    /// <summary>
    /// License information
    /// </summary>
    public sealed class LicenseManager
    {
        #region License Manager

        /// <summary>
        /// Avoid instantiation of this class
        /// </summary>
        private LicenseManager()
        {
        }
        #endregion

        #region public method
        /// <summary>
        /// Gets the cached configured licenses.
        /// </summary>
        /// <returns>An ArrayList of LicenseInfo objects.</returns>
        public static ArrayList GetConfiguredLicenses()
        {
            // Declarations
            ArrayList listLicenseInfo = new ArrayList();

            // With no default session, the method returns an empty list rather than null.
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();

            if (loginSession != null)
            {
                ZenlaDex.Licensing.Data.LicenseInfoData[] licenses = loginSession.GetAvailableLicenses();

                // A null license array from the session also leads to an empty list.
                if (licenses != null)
                {
                    foreach (ZenlaDex.Licensing.Data.LicenseInfoData data in licenses)
                    {
                        // Each license record is wrapped in the same order in which the session
                        // returned it.
                        LicenseInfo info = new LicenseInfo(data);
                        listLicenseInfo.Add(info);
                    }
                }
            }

            // Return Statements
            return (listLicenseInfo);
        }

        /// <summary>
        /// Gets the specific license information.
        /// </summary>
        /// <param name="sNameToMatch">The S name to match.</param>
        /// <param name="listLicenseInfo">The list license info.</param>
        /// <param name="licenseNameToSearch">The license name to search.</param>
        /// <returns>A LicenseInfo object.</returns>
        public static LicenseInfo GetSpecificLicenseInfo(string sNameToMatch, ArrayList listLicenseInfo, LicenseNameType licenseNameToSearch)
        {
            // Declaration
            LicenseInfo ReturnLicenseInfo = null;
            // The search is linear and stops at the first match, so with duplicate names the
            // earliest entry wins; the list must be non-null, and null is returned when nothing
            // matches.
            String str;
            foreach (LicenseInfo licenseInfo in listLicenseInfo)
            {
                // str is reset on every pass; an enum value outside the six cases leaves it empty,
                // so only an empty sNameToMatch could match.
                str = "";
                switch (licenseNameToSearch)
                {
                    case LicenseNameType.CodeName:
                        str = licenseInfo.CodeName;
                        break;

                    case LicenseNameType.AdminName:
                        str = licenseInfo.AdminName;
                        break;

                    case LicenseNameType.FullName:
                        str = licenseInfo.FullName;
                        break;

                    case LicenseNameType.RawName:
                        str = licenseInfo.RawName;
                        break;

                    case LicenseNameType.LocalizeName:
                        str = licenseInfo.LocalizeName;
                        break;

                    case LicenseNameType.Lwsid:
                        str = licenseInfo.Lwsid;
                        break;
                }

                // String.Compare is case-sensitive and treats two nulls as equal, so a null field
                // matches a null sNameToMatch.
                if (String.Compare(str, sNameToMatch) == 0)
                {
                    ReturnLicenseInfo = licenseInfo;
                    break;
                }
            }
            // Ruturn statements
            return (ReturnLicenseInfo);
        }

        /// <summary>
        /// Requests the license.
        /// </summary>
        /// <param name="sLwsid">The license workstation id.</param>
        /// <returns>True if the LWSID matches requested license.</returns>
        public static bool RequestLicense(string sLwsid)
        {
            // The method returns true only when the session grants the request and the resulting
            // ticket carries the same workstation id.
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();

            if (loginSession != null)
            {
                // A refused request returns false at once, without inspecting the ticket.
                bool Ret = loginSession.RequestLicense(sLwsid);

                if (Ret == false)
                {
                    return (false);
                }

                // Each link of the chain to the ticket's LwsID is checked, so a missing result or
                // ticket yields false instead of an exception.
                if (loginSession.LoginResult != null && loginSession.LoginResult.LicenseTicket != null
                    && loginSession.LoginResult.LicenseTicket.LwsID != null)
                {
                    // For example, if a request for "A" succeeds but the ticket carries "B", the
                    // method returns false.
                    return (loginSession.LoginResult.LicenseTicket.LwsID.CompareTo(sLwsid) == 0);
                }
            }

            return (false);
        }

        /// <summary>
        /// Determines if current license ticket is valid with the latest pulsed info.
        /// </summary>
        /// <returns>Indicating the validity of the current license.</returns>
        public static bool IsCurrentLicenseValid()
        {
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();
            // The assertion fires only in debug builds; in release builds a missing session
            // reaches the null check below and gives false.
            System.Diagnostics.Debug.Assert(loginSession != null, "Missing login session");

            // The license counts as valid only when the ticket's checkout status is
            // LicenseObtained; any other status, or a missing result or ticket, gives false.
            return (loginSession != null
                    && loginSession.LoginResult != null
                    && loginSession.LoginResult.LicenseTicket != null
                    && loginSession.LoginResult.LicenseTicket.LicenseCheckoutStatus
                    == LicenseCheckoutStatusType.LicenseObtained);
        }
        #endregion

        #region private data
        /// <summary>
        /// Log4net instance
        /// </summary>
        private static readonly log4net.ILog log
                     = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// General data to retain license info
        /// </summary>
        public class LicenseInfo
        {
            #region constructor

            /// <summary>
            /// </summary>
            /// <param name="data"></param>
            public LicenseInfo(ZenlaDex.Licensing.Data.LicenseInfoData data)
            {
                // The fields are filled in order because LocalizeName is derived from the raw
                // license name and FullName is derived from LocalizeName.
                CodeName = data.LicenseCodeName;
                RawName = data.LicenseName;
                LocalizeName = ZenlaDex.Framework.Utilities.LocalizeLicenseName(data.LicenseName);
                FullName = ZenlaDex.Framework.Utilities.GetBaseStationType(LocalizeName);
                AdminName = data.LicenseAdminName;
                // Only the first LwsInfo entry is used; when there is none, Lwsid stays null and
                // Available stays false.
                if (data.LwsInfo.Length > 0)
                {
                    Lwsid = data.LwsInfo[0].key;
                    // A site license makes the license available even with no free seats, e.g. an
                    // availableLicense of 0 with SiteLicense true gives true.
                    Available = (data.LwsInfo[0].availableLicense > 0) || (data.SiteLicense);
                }
            }
            #endregion

            #region public data
            /// <summary>
            /// These public fields are the values that GetSpecificLicenseInfo selects between
            /// through LicenseNameType.
            /// </summary>
            public string CodeName;
            public string RawName;
            public string LocalizeName;
            public string FullName;
            public string AdminName;
            public string Lwsid;
            public bool Available;
            #endregion
        };

        /// <summary>
        /// </summary>
        public enum LicenseNameType
        {
            /// <summary>
            /// Each member selects the LicenseInfo field of the same name in
            /// GetSpecificLicenseInfo's switch.
            /// </summary>
            CodeName = 0,
            RawName = 1,
            LocalizeName = 2,
            FullName = 3,
            AdminName = 4,
            Lwsid = 5
        };
        #endregion
    };
}

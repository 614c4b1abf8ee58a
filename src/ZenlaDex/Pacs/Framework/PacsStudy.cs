/*
 * Represents one imaging study on a worklist and links it to its relevant prior studies. Most of
 * its data lives in the inherited Attributes dictionary, keyed by "class.column" strings, and
 * properties read or write single keys there. Equality, hashing and sorting work from the
 * StudyUid, the study date and a static sort order shared by all instances. Availability and open
 * authorization are derived from the best location, remote origin, CD state and compression mode.
 * Prior fetching runs PrepareRelevantPriorsQuery, then a synchronous or asynchronous service call,
 * then AddPriorsToStudies, which uses FetchPriorStudies, AddPriorsToParents and
 * AddPriorsToStudyList and updates the shared PacsStudyCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// ColumnData returns the same dictionary as Attributes, so a value written through a property
    /// such as Modality is the same entry that Update, the cache and the prior logic read by key.
    /// </summary>
    public class PacsStudy : WorkListItem, IStudy, IComparable
    {
        #region Constructors and Destructor

        /// <summary>
        /// FetchRelevantPriorsAsync invokes this with the caller's own study list after priority
        /// priors have been appended, together with the action it was given. The call goes through
        /// BeginInvoke, so it runs off the thread that started the fetch.
        /// </summary>
        public delegate void RelevantPriorsCallbackDelegate(List<PacsStudy> priorsList, WorkListItemOpenActions action);
        
        /// <summary>
        /// Passing null takes the constructor branch that creates an empty GlobalStudyId and leaves
        /// PatientId unassigned.
        /// </summary>
        public PacsStudy() : this(null) { }
        
        /// <summary>
        /// Builds a study from a StudyInfo: it sets the location, the global study id and a
        /// PatientIdentifier made from the global patient id and the MRN. Any missing order,
        /// patient or id leaves the matching value as an empty string.
        /// </summary>
        public PacsStudy(StudyInfo studyInfo)
        {
            // Start the prior lists empty
            PriorityRelevantPriors = new List<PacsStudy>();
            // The setters of these lists are private, so other code changes their contents in
            // place; the prior logic clears and refills them rather than swapping in new lists.
            RemainingRelevantPriors = new List<PacsStudy>();
            PriorParents = new List<PacsStudy>();

            // Every study starts in the Blank view state, whichever constructor branch runs.
            ViewState = ViewState.Blank;

            // These defaults are stored before the null check, so even a study built without
            // StudyInfo has a boxed StudyLocation here for the unboxing cast in BestLocation to
            // read.
            Attributes[BestLocationAttribute] = StudyLocation.UnknownBestLocation;
            // -1 is the starting value until the PatientLinkId setter stores another one. The key
            // uses the client prefix, so Update never copies it over.
            Attributes[PatientLinkAttribute] = -1;

            if (studyInfo == null)
            {
                // We need a default value, so it isn't null.
                globalStudyId = new GlobalStudyId();
            }
            else
            {
                // Overwrites the UnknownBestLocation default seeded just above with the location
                // that StudyInfo reports.
                Attributes[BestLocationAttribute] = studyInfo.StudyLocation;
                globalStudyId = studyInfo.GlobalStudyId;
                // Both start empty, not null, so PatientIdentifier gets empty strings when the
                // order, patient or ids are missing.
                string globalPatientId = "";
                string mrn = "";
                if (studyInfo.Order != null && studyInfo.Order.Patient != null)
                {
                    // Scans OtherIds and keeps the first non-null entry whose domain equals
                    // MvfGlobalPatientDomain. For example, with ids in domains X, GLOBALDOMAIN
                    // ("g1") and GLOBALDOMAIN ("g2"), the break keeps "g1".
                    if (studyInfo.Order.Patient.OtherIds != null && studyInfo.Order.Patient.OtherIds.Length > 0)
                    {
                        foreach (IdType id in studyInfo.Order.Patient.OtherIds)
                        {
                            if (id != null && id.IdDomain == MvfGlobalPatientDomain)
                            {
                                globalPatientId = id.IdText;
                                break;
                            }
                        }
                    }
                    if (studyInfo.Order.Patient.Id != null)
                    {
                        // The MRN comes from the patient's primary Id. It is independent of the
                        // OtherIds scan, so either value can be empty while the other is set.
                        mrn = studyInfo.Order.Patient.Id.IdText;
                    }
                }
                this.PatientId = new PatientIdentifier(globalPatientId, mrn);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The column set requested from PacsStudyCache when prior and parent studies are loaded in
        /// FetchPriorStudies. Adding a key here widens every prior query.
        /// </summary>
        public static string[] StudyQueryAttributes = {
            PatientIdAttribute,
            PatientNameAttribute,
            StudyUidAttribute,
            StudyRefAttribute,
            AccessionNumberAttribute,
            StudyDescriptionAttribute,
            StudyDateAttribute,
            StudyTimeAttribute,
			StatusAttribute,
            BestLocationAttribute,
            StatusIdAttribute, 
            DateTimeClosedAttribute,
            PhysiciansReadingStudyAttribute,
            ModalityAttribute
        };

        /// <summary>
        /// One logger shared by every instance and by the static prior methods.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(PacsStudy).FullName);

        /// <summary>
        /// Used to determine if the specific patient/study can be opened.
        /// </summary>
        /// <returns>true if the user is authorized for the study; false otherwise</returns>
        public bool IsOpenImagesAuthorized()
        {
            // Checks against the process-wide LoginSessionStore singleton; the overload below
            // takes any ILoginSessionStore.
            return IsOpenImagesAuthorized(LoginSessionStore.Instance);
        }

        /// <summary>
        /// Used to determine if the specific patient/study can be opened.
        /// </summary>
        /// <param name="authorizer">An object which can check user's authorization</param>
        /// <returns>true if the user is authorized for the study; false otherwise</returns>
        public bool IsOpenImagesAuthorized(ILoginSessionStore authorizer)
        {
            // There are three outcomes. A remote study needs the retrieve permission; a RIS-only
            // local study is refused outright; any other local study passes when it is on CD, and
            // otherwise needs the view permission. IsRemote is tested first, so a remote study
            // whose location is FullyRis is still judged only by the retrieve permission.
            bool retVal = false;

            if (this.IsRemote)
            {
                if (authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_PACS", GlobalStudyId))
                {
                    retVal = true;
                }
            }
            else if (!this.IsRisOnly)
            {
                // The || short-circuits, so a study on CD is allowed without asking the authorizer
                // at all.
                if (this.StudyIsOnCD ||
                    authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.VIEW_STUDY", GlobalStudyId))
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        public override int GetHashCode()
        {
            // This must use the same key as Equals, the StudyUid, or the hash contract breaks. A
            // null StudyUid hashes to 0, as Equals compares it without throwing.
            return GlobalStudyId.StudyUid == null ? 0 : GlobalStudyId.StudyUid.GetHashCode();
        }

        /// <summary>
        /// Two PacsStudy objects are equal when their StudyUid strings match, even if other
        /// GlobalStudyId parts differ, and two null Uids count as equal. For null or any
        /// non-PacsStudy the reference check returns false. List.Contains in FetchPriorStudies
        /// relies on this rule.
        /// </summary>
        public override bool Equals(object obj)
        {
            PacsStudy that = obj as PacsStudy;
            if (that != null)
            {
                return GlobalStudyId.StudyUid == that.GlobalStudyId.StudyUid;
            }

            return object.ReferenceEquals(this, obj);
        }

        /// <summary>
        /// Copies the non-client attributes, the patient id and the global study id from another study.
        /// </summary>
        /// <param name="sourceStudy">The study to copy from.</param>
        public void Update(PacsStudy sourceStudy)
        {
            // Copies every key of the source except those with the client_fill_in prefix, so local
            // values such as the AE title and patient link survive. Keys are cast to string, so a
            // non-string key would throw here.
            foreach (DictionaryEntry entry in sourceStudy.ColumnData)
            {
                string attributeName = (string)entry.Key;
                if (!IsClientAttribute(attributeName))
                {
                    ColumnData[attributeName] = entry.Value;
                }
            }

            // The patient id may be stored as a PatientIdentifier or as a plain string, and both
            // are accepted. A missing value or any other type leaves PatientId as it was.
            object patientIdValue = sourceStudy.ColumnData[PatientIdAttribute];
            if (patientIdValue != null)
            {
                PatientIdentifier patientIdentifier = patientIdValue as PatientIdentifier;
                if (patientIdentifier != null)
                {
                    PatientId = patientIdentifier;
                }
                else
                {
                    string patientIdText = patientIdValue as string;
                    if (patientIdText != null)
                    {
                        PatientId = new PatientIdentifier(patientIdText);
                    }
                }
            }

            // Goes through the property setter, which throws ArgumentNullException if the source's
            // id is null; by then the column data and patient id have already been copied.
            GlobalStudyId = sourceStudy.GlobalStudyId;
        }

        /// <summary>
        /// Prefix test with the trailing dot: "client_fill_in.ae_title" and
        /// "client_fill_in.patient_link" match, while "study.status" does not.
        /// </summary>
        private static bool IsClientAttribute(string attributeName)
        {
            return attributeName.StartsWith(AttributeClassClient + ".");
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The attribute holds the database form of the status, and PACSStudyStatusElement converts
        /// it both ways. When the key is absent or null, the getter returns DicomReceived and
        /// Approved combined.
        /// </summary>
        public ZenlaDex.Clinical.Data.PacsStudyStatus Status
        {
            get
            {
                if (Attributes[StatusAttribute] != null)
                    return PACSStudyStatusElement.GetElement(Attributes[StatusAttribute].ToString()).Status;
                else
                    // ReSharper disable PossibleIntendedBitwiseOrUsage
                    return ZenlaDex.Clinical.Data.PacsStudyStatus.DicomReceived | ZenlaDex.Clinical.Data.PacsStudyStatus.Approved;
                    // ReSharper restore PossibleIntendedBitwiseOrUsage
            }

            set
            {
                Attributes[StatusAttribute] = PACSStudyStatusElement.GetElement(value).DatabaseValue;
            }
        }

        public StudySnapshotList StudySnapshots { get; set; }
        /// <summary>
        /// Write-only. It stores the value under the client-prefixed link key, which Update leaves
        /// alone.
        /// </summary>
        public int PatientLinkId
        {
            set { Attributes[PatientLinkAttribute] = value; }
        }

        /// <summary>
        /// Return the name for the patient as the preferred specified language of preference on the PersonNameScript property.
        /// </summary>
        /// <param name="attributeName">The name of the column to use to query for patient name.</param>
        /// <returns>The patient's name using the <b>attributeName</b></returns>
        private string GetPatientNameByAttribute(string attributeName)
        {
            // Fetches a missing name column from PacsStudyCache for just this one attribute and
            // stores it locally, so the next call reads the local entry. When the cache returns no
            // study, nothing is stored and the next call asks again.
            if (!ColumnData.Contains(attributeName))
            {
                PacsStudy completePacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(GlobalStudyId, new string[] { attributeName });
                if (completePacsStudy != null)
                {
                    ColumnData[attributeName] = completePacsStudy.ColumnData[attributeName];
                }
            }

            // The "as" cast yields null for a missing key or a non-string value, not an exception.
            return ColumnData[attributeName] as string;
        }

        /// <summary>
        /// Get the preferred Person Name depending on the PersonNameScript property and the Person Names set by the application.
        /// </summary>
        public string PreferredPatientName
        {
            get
            {
                string retVal;

                // The configured script picks one of the three name columns, each of which can be
                // fetched lazily through the cache. Any other setting falls back to PatientName,
                // which only reads the local attribute.
                switch(ApplicationConfiguration.Current.TextAreaGuiConfig.PreferredPersonNameScript)
                {
                    case TextAreaGuiConfiguration.PersonNameScripts.SingleByte:
                        retVal = GetPatientNameByAttribute(PatientNameSBAttribute);
                        break;
                    case TextAreaGuiConfiguration.PersonNameScripts.Phonetic:
                        retVal = GetPatientNameByAttribute(PatientNamePHAttribute);
                        break;
                    case TextAreaGuiConfiguration.PersonNameScripts.Ideographic:
                        retVal = GetPatientNameByAttribute(PatientNameIDAttribute);
                        break;
                    default:
                        retVal = PatientName;
                        break;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Returns the value of the alternate Person Names.
        /// </summary>
        public string AlternatePatientNames()
        {
            // Returns the two names other than the preferred one, each passed through FormatData.
            // A newline is added only when the first formatted name is non-empty, so with an empty
            // ideographic name and phonetic "X" the result is "X". Script values outside the three
            // cases return "". Each name may trigger a cache lookup.
            string retVal = "";

            switch (ApplicationConfiguration.Current.TextAreaGuiConfig.PreferredPersonNameScript)
            {
                case TextAreaGuiConfiguration.PersonNameScripts.SingleByte:
                    retVal = Utilities.FormatData(DataTypes.Name, GetPatientNameByAttribute(PatientNameIDAttribute));
                    if( retVal.Length > 0)
                        retVal += "\n";
                    retVal += Utilities.FormatData(DataTypes.Name, GetPatientNameByAttribute(PatientNamePHAttribute));
                    break;
                case TextAreaGuiConfiguration.PersonNameScripts.Phonetic:
                    retVal = Utilities.FormatData(DataTypes.Name, GetPatientNameByAttribute(PatientNameIDAttribute));
                    if (retVal.Length > 0)
                        retVal += "\n";
                    retVal += Utilities.FormatData(DataTypes.Name, GetPatientNameByAttribute(PatientNameSBAttribute));
                    break;
                case TextAreaGuiConfiguration.PersonNameScripts.Ideographic:
                    retVal = Utilities.FormatData(DataTypes.Name, GetPatientNameByAttribute(PatientNamePHAttribute));
                    if (retVal.Length > 0)
                        retVal += "\n";
                    retVal += Utilities.FormatData(DataTypes.Name, GetPatientNameByAttribute(PatientNameSBAttribute));
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// Sets the sort order used when comparing studies.
        /// </summary>
        public static StudySortOrder SortOrder {set{sortOrder = value;}}

        /// <summary>
        /// List of parent studies for which this study is a relevant prior
        /// </summary>
        public List<PacsStudy> PriorParents { get; private set; }

        /// <summary>
        /// List of priority relevant priors that need to be shown via preview panel
        /// </summary>

        public List<PacsStudy> PriorityRelevantPriors { get; private set; }

        /// <summary>
        /// List of reamining relevant priors that take a little bit longer than the priority ones.
        /// </summary>
        public List<PacsStudy> RemainingRelevantPriors { get; private set; }

        /// <summary>
        /// Being on CD both grants open authorization without a permission check and makes
        /// Availability return Available, unless unsupported objects are present.
        /// </summary>
        public bool StudyIsOnCD { get; set; }

        public string CDDriveLetter { get; set; }

        /// <summary>
        /// The setter refuses null. The backing field is also read directly by RetrieveStudy and
        /// the static prior methods, which bypass this check.
        /// </summary>
        public override GlobalStudyId GlobalStudyId
        {
            get { return globalStudyId; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value", "globalStudyId cannot be null!");
                globalStudyId = value;
            }
        }

        /// <summary>
        /// The same dictionary object as Attributes, not a copy; writes through either are seen by
        /// both.
        /// </summary>
        public IDictionary ColumnData
        {
            get { return Attributes; }
        }

        public Hashtable StudyDataTypes { get; set; }

        /// <summary>
        /// When set, Availability reports Unavailable before any other rule, including the CD rule.
        /// </summary>
        public bool HasUnsupportedDicomObjects { get; set; }

        /// <summary>
        /// A value above zero marks the study as remote (IsRemote) and is passed as the AE
        /// reference in retrieve requests.
        /// </summary>
        public long RemoteAeRef { get; set; }

        /// <summary>
        /// Stored under a client-prefixed key, so Update keeps the local value. The getter uses a
        /// hard cast, so a non-string value throws InvalidCastException instead of yielding null.
        /// </summary>
        public string RemoteAeTitle
        {
            get
            {
                return (string) Attributes[AeTitleAttribute];
            }
            set
            {
                this.Attributes[AeTitleAttribute] = value;
            }
        }

        /// <summary>
        /// The checks run in a fixed order: unsupported objects make the study Unavailable, then CD
        /// makes it Available, and only after that does the best location decide. The location
        /// mapping differs between Web compression and every other compression type.
        /// </summary>
        public StudyAvailability Availability
        {
            get
            {
                if (this.HasUnsupportedDicomObjects)
                {
                    return StudyAvailability.Unavailable;
                }
                else if (this.StudyIsOnCD)
                {
                    return StudyAvailability.Available;
                }

                StudyAvailability availability;

                // Mitra status check if we are in WEB mode or NORMAL mode
                if (UserPreferences.CompressionType == CompressionTypes.Web)
                {
                    // Web mode: for example, Mitra maps to NeedsPrepare here but is not listed in
                    // the normal-mode switch, so there it falls to the default case. Pacs is not
                    // listed here, so in web mode it falls to the default case as well.
                    switch (this.BestLocation)
                    {
                        case StudyLocation.Worklist:
                        case StudyLocation.FullyCached:
                        case StudyLocation.Mitra:
                            availability = StudyAvailability.NeedsPrepare;
                            break;

                        case StudyLocation.Mitra4:
                        case StudyLocation.ThinClient:
                        case StudyLocation.ThinClient2:
                        case StudyLocation.FullyWeb:
                        case StudyLocation.FullyCachedFullyWeb:
                        case StudyLocation.PartiallyCachedFullyWeb:
                            availability = StudyAvailability.Available;
                            break;

                        case StudyLocation.PacsRemote:
                            availability = StudyAvailability.AvailableWado;
                            break;
                        case StudyLocation.UnknownBestLocation:
                            availability = StudyAvailability.Unknown;
                            break;

                        default:
                            // Any location not listed above depends only on IsRemote: a remote
                            // study is OnlineOnlyAvailable, a local one Unavailable.
                            availability = this.IsRemote ? StudyAvailability.OnlineOnlyAvailable : StudyAvailability.Unavailable;
                            break;
                    }
                }
                else
                {
                    // Normal mode: Pacs and Mitra4 both need a retrieve first, while Worklist,
                    // FullyCached and both ThinClient locations are Available as they are.
                    switch (this.BestLocation)
                    {
                        case StudyLocation.Worklist:
                        case StudyLocation.FullyCached:
                        case StudyLocation.ThinClient:
                        case StudyLocation.ThinClient2:
                            availability = StudyAvailability.Available;
                            break;
                        case StudyLocation.Mitra4:
                            availability = StudyAvailability.AvailableNeedsRetrieve;
                            break;
                        case StudyLocation.Pacs:
                            availability = StudyAvailability.AvailableNeedsRetrieve;
                            break;
                        case StudyLocation.PacsRemote:
                            availability = StudyAvailability.AvailableWado;
                            break;
                        case StudyLocation.UnknownBestLocation:
                            availability = StudyAvailability.Unknown;
                            break;
                        default:
                            availability = this.IsRemote ? StudyAvailability.OnlineOnlyAvailable : StudyAvailability.Unavailable;
                            break;
                    }
                }
                
                return availability;
            }
        }

        /// <summary>
        /// Only Available, AvailableNeedsRetrieve and AvailableWado count. For example, a Worklist
        /// study in web mode is NeedsPrepare, so this returns false.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                StudyAvailability availability = this.Availability;

                return availability == StudyAvailability.Available ||
                       availability == StudyAvailability.AvailableNeedsRetrieve ||
                       availability == StudyAvailability.AvailableWado;
            }
        }

        /// <summary>
        /// The getter unboxes the stored object directly; the constructor seeds a StudyLocation so
        /// this cast finds a value.
        /// </summary>
        public StudyLocation BestLocation
        {
            get { return (StudyLocation) Attributes[BestLocationAttribute]; }
            set { Attributes[BestLocationAttribute] = value; }
        }

        public bool IsStudyViewed { get; set; }

        /// <summary>
        /// A FullyRis location makes the study non-displayable and refuses open authorization for
        /// local studies.
        /// </summary>
        public bool IsRisOnly
        {
            get { return BestLocation == StudyLocation.FullyRis; }
        }

        /// <summary>
        /// Zero and negative AE references both count as local.
        /// </summary>
        public bool IsRemote
        {
            get { return RemoteAeRef > 0; }
        }

        #endregion

        #region IWorkListItem implementation

        /// <summary>
        /// The worklist hides RIS-only studies; every other location is displayable.
        /// </summary>
        public override bool IsDisplayable
        {
            get
            {
                return !this.IsRisOnly;
            }
        } //IWorkListItem

        /// <summary>
        /// Either condition is enough: the folder item key merely being present, whatever its
        /// value, or a patient name that starts with "TEACHINGFILE" by a case-sensitive ordinal
        /// match. "TEACHINGFILE^CHEST" qualifies; "teachingfile" does not.
        /// </summary>
        public override bool IsATeachingFile
        {
            get
            {
                bool retVal = false;

                if (ColumnData.Contains("mitra_folder_item.item_ref"))
                {
                    retVal = true;
                }
                else if (ColumnData.Contains(PatientNameAttribute))
                {
                    string patientName = (string)ColumnData[PatientNameAttribute];
                    if (patientName != null && patientName.StartsWith("TEACHINGFILE", StringComparison.Ordinal))
                    {
                        retVal = true;
                    }
                }

                return retVal;
            }
        }

        #endregion

        #region IComparable implementation

        /// <summary>
        /// Compares the current instance with another object of the same type..  This method 
        /// is an evaluation criteria for how lists of PacsStudies are ordered.  Primarily we order by
        /// StudyDate, and then by StudyUid.
        /// <value>A 32-bit signed integer that indicates the relative order of the objects being compared.  
        ///         Less than zero means that this instance precedes the object in the sort order, zero means 
        ///         this instance occurs in the same position, and greater than zero means this instance follows 
        ///         the object in the sort order.</value>
        /// <exception cref="ArgumentException"> is thrown if the <b>obj</b> is not of type PacsStudy</exception>
        /// </summary>
        public int CompareTo(object obj)
        {
            // A null argument makes this instance sort after it.
            if (obj == null)
            {
                return 1;
            }

            PacsStudy other = obj as PacsStudy;
            if (other == null)
            {
                throw new ArgumentException("expected a PacsStudy, not a " + obj.GetType(), "obj");
            }

            IComparer comparer = Comparer.Default;
            // The operands are reversed (other first), so under LeftToRight a later study date
            // compares as less and sorts first, which makes the dates descending.
            int result = comparer.Compare(other.StudyDate, StudyDate);

            // On equal dates the StudyUid decides, in ascending order, but only when the
            // GlobalStudyIds differ; equal dates with equal ids give 0.
            if (result == 0 && !GlobalStudyId.Equals(other.GlobalStudyId))
            {
                result = comparer.Compare(GlobalStudyId.StudyUid, other.GlobalStudyId.StudyUid);
            }
            // sortOrder is static, so one setting affects every comparison in the process. Only
            // RightToLeft negates the result; the other enum members keep the LeftToRight order.
            if (sortOrder == StudySortOrder.RightToLeft)
            {
                result = -result;
            }

            return result;
        }

        #endregion

        #region IStudy implementation

        public string Modality
        {
            get { return (Attributes[ModalityAttribute] as string); }
            set { Attributes[ModalityAttribute] = value; }
        }

        public string PatientName
        {
            get { return (Attributes[PatientNameAttribute] as string); }
            set { Attributes[PatientNameAttribute] = value; }
        }

        /// <summary>
        /// default(DateTime) has zero ticks, which the getter treats as "not yet parsed".
        /// </summary>
        private DateTime studyDate;
        public DateTime StudyDate
        {
            get
            {
                // The date is built from the DICOM date and time attributes on the first read and
                // kept afterwards. A parse that yields zero ticks is retried on the next read.
                if (studyDate.Ticks == 0)
                {
                    // Empty strings are used when a key is absent; a key holding a non-string
                    // value gives null through the "as" cast.
                    string date = "";
                    string time = "";
                    if (ColumnData.Contains(PacsStudy.StudyDateAttribute))
                    {
                        date = (ColumnData[PacsStudy.StudyDateAttribute] as string);
                    }
                    if (ColumnData.Contains(PacsStudy.StudyTimeAttribute))
                    {
                        time = (ColumnData[PacsStudy.StudyTimeAttribute] as string);
                    }
                    studyDate = Utilities.GetDateTimeFromDicom(date, time);
                }
                return studyDate;
            }
        }

        public string AccessionNumber
        {
            get { return (Attributes[AccessionNumberAttribute] as string); }
            set { Attributes[AccessionNumberAttribute] = value; }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Get relevant priors of specififed type
        /// </summary>
        /// <param name="priorType">type of the priors requested</param>
        /// <returns>list of the priors requested</returns>
        public List<PacsStudy> GetRelevantPriors(PriorType priorType)
        {
            // Any type other than PriorityRelevant returns the remaining list. The live list is
            // returned, so callers that Clear or Add change this study.
            return (priorType == PriorType.PriorityRelevant ? PriorityRelevantPriors : RemainingRelevantPriors);
        }

        /// <summary>
        /// This will ask the web service to retrieve the study.  
        /// Only if the study is remote or its lossy compressed status is "T" or "C".
        /// </summary>
        /// <returns><c>true</c> if the study is being retrieved.</returns>
        public bool RetrieveStudy()
        {
            // Only a remote study, or a local one whose lossy compressed status is "T" or "C", is
            // sent to StudyOpsService; anything else just logs a debug message. A true result
            // means the request was sent, not that the retrieval finished.
            bool retVal = false;
            
            bool doRetrieve = false;
            
            // A remote study is retrieved regardless of its lossy compressed status.
            if (this.IsRemote)
            {
                // If the study is remote its going to fail if it requires the CD and its not there.
                doRetrieve = true;
            }
            else
            {
                // A missing or non-string status leaves doRetrieve false.
                string acquisitionType = ColumnData[LossyCompressedStatusAttribute] as string;
                if (acquisitionType != null)
                {
                    // ReSharper disable InconsistentNaming
                    switch (acquisitionType)
                    {
                        case "T":
                        case "C":
                            doRetrieve = true;
                            break;
                    }
                    // ReSharper restore InconsistentNaming
                }
            }

            if (doRetrieve)
            {
                // The proxy is created inside the try, so the finally block disposes it whether
                // validation fails, the call throws or the call succeeds.
                StudyOpsService proxy = null;

                try
                {
                    proxy = new StudyOpsService();

                    string accessionNumber = this.ColumnData[AccessionNumberAttribute] as string;

                    // Each failed check logs an error and leaves retVal false without calling the
                    // service; the proxy is still disposed.
                    if (this.globalStudyId == null)
                    {
                        log.Error("RetrieveStudy: Cannot retrieve study, we are missing the GSID.");
                    }
                    else if (String.IsNullOrEmpty(accessionNumber))
                    {
                        log.Error("RetrieveStudy: Cannot retrieve study, we are missing the accession number.");
                    }
                    else if (this.PatientId.Equals(null) || this.PatientId.PatientId.Length == 0)
                    {
                        log.Error("RetrieveStudy: Cannot retrieve study, we are missing the patient id.");
                    }
                    else
                    {
                        // For a local study RemoteAeRef is zero or below. The request's priority
                        // is DEFAULT_JOB_PRIORITY.
                        proxy.RetrieveStudy(new StudyRetrieveData
                        {
                            StudyId = this.globalStudyId,
                            AeRef = RemoteAeRef,
                            AccessionNum = this.ColumnData[AccessionNumberAttribute] as string,
                            PatientId = this.PatientId.PatientId,
                            Priority = DEFAULT_JOB_PRIORITY
                        });

                        retVal = true;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from creating the proxy or making the call is logged and
                    // reported as false; the finally block still disposes the proxy.
                    ExceptionLogger.LogException(ex, "Couldn't retrieve the study, received exception during web call.", true);
                    return false;
                }
                finally
                {
                    if (proxy != null)
                        proxy.Dispose();
                }
            }
            else
            {
                log.Debug("RetrieveStudy: Not retrieving study, it didn't come from a remote DICOM query, or it wasn't lossy compressed.");
            }

            return retVal;
        }


        /// <summary>
        /// This priority is used both for single-study retrieve requests and for each entry of a
        /// prior query.
        /// </summary>
        private const int DEFAULT_JOB_PRIORITY = 1;
        #endregion

        #region Static Prior logic methods
        /// <summary>
        /// Appends one StudyRetrieveData per non-null study to the caller's dataList, in input
        /// order, and returns the relevancy rules as outer XML, or "" when the preference is
        /// missing.
        /// </summary>
        private static string PrepareRelevantPriorsQuery(List<PacsStudy> studies, List<StudyRetrieveData> dataList)
        {
            string relevancyRules = "";

            XmlNode rules = UserPreferences.Get("zenlaDex-PreferencesImpaxRelevancyRules",
                "RelevantPriorRules",
                false);

            if (rules != null)
            {
                relevancyRules = rules.OuterXml;
            }

            // convert to list of GlobalStudyId
            foreach (PacsStudy study in studies)
            {
                if (study != null)
                {
                    StudyRetrieveData child = new StudyRetrieveData
                    {
                        StudyId = study.GlobalStudyId,
                        Priority = DEFAULT_JOB_PRIORITY
                    };
                    dataList.Add(child);
                }
            }

            return relevancyRules;         
        }

        /// <summary>
        /// Returns null when the input is null or no parent has priors of this type;
        /// AddPriorsToStudies checks for that null. Otherwise it loads the priors in one cache
        /// call, links each prior to its cached parent through PriorParents, marks priors and
        /// parents with their workflow sources, writes them back to the cache and returns the
        /// loaded priors.
        /// </summary>
        private static List<PacsStudy> FetchPriorStudies(List<StudyRetrieveData> priorsList, PriorType priorType)
        {
            if (priorsList == null)
            {
                return null;
            }

            // Collects the distinct prior ids across all parents. For example, parents with priors
            // [A, B] and [B, C] yield [A, B, C], so B is loaded once even though both parents
            // reference it.
            List<GlobalStudyId> priorsIdList = new List<GlobalStudyId>();

            // convert to list of GlobalStudyId
            foreach (StudyRetrieveData parent in priorsList)
            {
                // GetRelevantPriors on the service data can return null, and that case is skipped.
                List<StudyRetrieveData> priors = parent.GetRelevantPriors(priorType);
                if (priors != null)
                {
                    foreach (StudyRetrieveData prior in priors)
                    {
                        if (!priorsIdList.Contains(prior.StudyId))
                        {
                            log.DebugFormat("{0}Adding {1} relevant prior: {2}", "FetchPriorStudies: ",
                                (priorType == PriorType.PriorityRelevant) ? "priority" : "remaining", prior.StudyId.StudyUid);

                            priorsIdList.Add(prior.StudyId);
                        }
                    }
                }
            }

            if (priorsIdList.Count == 0)
            {
                return null;
            }

            // The loaded studies are cache instances, so the links made below are attached to
            // objects that other cache readers also see.
            PacsStudyCache cache = PacsStudyCache.GetInstance();

                // We are doing getpacsStudiesWithVIP because we need to be able to open the study when
                // Person Name SB/PH/ID properties change.
                List<PacsStudy> priorStudies = cache.GetPacsStudiesWithVIP(priorsIdList.ToArray(), StudyQueryAttributes);

                foreach (StudyRetrieveData study in priorsList)
                {
                    // The parent is looked up in the cache, not taken from the caller's list, so
                    // the caller's objects and these cached ones can differ; AddPriorsToParents
                    // therefore matches parents by StudyUid.
                    PacsStudy parent = cache.GetPacsStudy(study.StudyId, StudyQueryAttributes);
                    
                    if (parent != null)
                    {
                        log.Debug("FetchPriorStudies: found parent: " + parent.globalStudyId.StudyUid + " in the cache");

                        // the list is obviously out of sync with runtime cache. Try clearing the list before first re-populating it.
                        if(priorType == PriorType.PriorityRelevant)
                        {
                            // Only the list for this prior type is cleared, so the priority and
                            // remaining passes do not erase each other's results.
                            parent.PriorityRelevantPriors.Clear();
                        }
                        else
                        {
                            parent.RemainingRelevantPriors.Clear();
                        }
                    }

                    List<StudyRetrieveData> priors = study.GetRelevantPriors(priorType);
                    // A parent with no priors of this type returns null here, which is treated
                    // as an empty list. Other exceptions are caught by FetchRelevantPriors. In the async
                    // path, the catch in RetrieveStudiesWithPriorsCallback handles them.
                    foreach (StudyRetrieveData priorStudyRetrieveData in priors ?? new List<StudyRetrieveData>())
                    {
                        // we need to add the parent to the prior studies' parent list
                        foreach (PacsStudy priorStudy in priorStudies)
                        {
                            // Priors are matched by StudyUid string because the service data and
                            // the cached studies are different objects.
                            if (priorStudyRetrieveData.StudyId.StudyUid == priorStudy.GlobalStudyId.StudyUid)
                            {
                                bool alreadyContainsParent = false;
                                foreach (PacsStudy priorParentStudy in priorStudy.PriorParents)
                                {
                                    if (priorParentStudy.GlobalStudyId.StudyUid == priorStudy.GlobalStudyId.StudyUid)
                                    {
                                        alreadyContainsParent = true;
                                        break;
                                    }
                                }
                                if (!alreadyContainsParent && parent != null)
                                {
                                    // Contains uses PacsStudy.Equals, so a parent with the same
                                    // StudyUid is not added twice.
                                    if (!priorStudy.PriorParents.Contains(parent))
                                    {
                                        log.Debug("FetchPriorStudies: adding parent: " + parent.globalStudyId.StudyUid + " to prior: " + priorStudy.globalStudyId.StudyUid);
                                        priorStudy.PriorParents.Add(parent);
                                    }
                                }

                                log.Debug("FetchPriorStudies: flagging workflow source as prior and updating cache for prior study: " + priorStudy.globalStudyId.StudyUid);
                                // Every prior matched here is flagged as Prior and written back to
                                // the cache at once. If a study is also a parent in this batch,
                                // whichever assignment runs last decides its flag.
                                priorStudy.WorkflowSource = ZenlaDex.Framework.WorkflowSources.Prior;
                                PacsStudyCache.GetInstance().UpdatePacsStudy(priorStudy);
                            }
                        }
                    }

                    if (parent != null)
                    {
                        log.Debug("FetchPriorStudies: flagging workflow source as worklist and updating cache for parent study: " + parent.globalStudyId.StudyUid);
                        // The parent is marked Worklist only after its priors have been linked.
                        parent.WorkflowSource = ZenlaDex.Framework.WorkflowSources.Worklist;
                        PacsStudyCache.GetInstance().UpdatePacsStudy(parent);
                    }
                }

                // These are the cache's instances of all priors of this type, with PriorParents
                // filled in.
                return priorStudies;
        }
    
        /// <summary>
        /// Fetch the relevant priors for the given studies synchronously. This will make a call synchronously.
        /// </summary>
        /// <param name="studies">Study that need their relevant priors - typically user selected studies</param>
        /// <param name="studyRetrieveService">Service used for studies retrieval</param>
        /// <returns>List of priors that need to be displayed. Since the first step is to display these only as preview,
        /// they should not influence the currently pending studies</returns>
        public static List<PacsStudy> FetchRelevantPriors(List<PacsStudy> studies, IStudyRetrieveService studyRetrieveService)
        {
            // studies.Count is read before the try, so a null list throws to the caller instead of
            // being logged.
            log.Info(String.Format("FetchRelevantPriors: retrieving relevant priors for {0} selected studies", studies.Count));

            List<StudyRetrieveData> dataList = new List<StudyRetrieveData>();
            // dataList starts empty and is filled by PrepareRelevantPriorsQuery.
            string relevancyRules = PrepareRelevantPriorsQuery(studies, dataList);

            if (log.IsDebugEnabled)
                log.Debug("FetchRelevantPriors: using rules: " + relevancyRules);

            // Failures from the service or from linking are logged, and the method still returns
            // the input list, possibly partly updated.
            try
            {
                List<StudyRetrieveData> result = studyRetrieveService.RetrieveStudiesWithPriors(dataList, relevancyRules);
                log.Debug(String.Format("FetchRelevantPriors: RetrieveStudiesWithPriors returned {0} priors", result.Count));
                AddPriorsToStudies(studies, result);
            }
            catch (Exception ex)
            {
                log.Error("FetchRelevantPriors: could not retrieve relevant priors", ex);
            }

            // The same list object that was passed in; on success the priority priors have been
            // appended to it.
            return studies;
        }

        /// <summary>
        /// For each caller-supplied parent, the list of the given type is cleared and refilled with
        /// every prior whose PriorParents contains an entry with the parent's StudyUid, skipping
        /// priors already present. For example, with parent P1 and priors A (parent P1), B (P1, P2)
        /// and C (P2), P1 receives [A, B].
        /// </summary>
        private static void AddPriorsToParents(List<PacsStudy> parentStudies, List<PacsStudy> priors ,PriorType priorType)
        {
            // add the list of relevant priors to each study
            foreach (PacsStudy parent in parentStudies)
            {
                List<PacsStudy> relevantPriors = parent.GetRelevantPriors(priorType);
                // Clearing first makes a repeated fetch replace the previous priors instead of
                // adding to them.
                relevantPriors.Clear();
                parent.WorkflowSource = ZenlaDex.Framework.WorkflowSources.Worklist;
                foreach (PacsStudy prior in priors)
                {
                    foreach (PacsStudy priorParent in prior.PriorParents)
                    {
                        if (priorParent.GlobalStudyId.StudyUid == parent.GlobalStudyId.StudyUid)
                        {
                            bool parentAlreadyDefined = false;
                            foreach (PacsStudy relevantPrior in relevantPriors)
                            {
                                if (relevantPrior.GlobalStudyId.StudyUid == prior.GlobalStudyId.StudyUid)
                                {
                                    parentAlreadyDefined = true;
                                    break;
                                }
                            }
                            if (!parentAlreadyDefined)
                            {
                                log.DebugFormat("{0}Adding {1} prior: {2} to parent: {3}", "AddPriorsToParents", priorType, prior.globalStudyId.StudyUid, parent.globalStudyId.StudyUid);
                                relevantPriors.Add(prior);
                            }
                        }
                    }

                }

                log.Debug("AddPriorsToParentsupdating cache for parent: " + parent.globalStudyId.StudyUid);
                // Looks for the cached copy so the results can be stored on it when the caller's
                // instance is incomplete.
                PacsStudy parentCachedStudy = PacsStudyCache.GetInstance().GetCachedPacsStudy(parent.globalStudyId);

                // Put the attributes back on the parent study if this is being requeried.
                if (String.IsNullOrEmpty(parent.PatientName) && parentCachedStudy != null)
                {
                    parentCachedStudy.WorkflowSource = parent.WorkflowSource;

                    if (priorType == PriorType.PriorityRelevant)
                    {
                        // This assigns the list reference, not a copy, so the caller's parent and
                        // the cached copy share one list from here on.
                        parentCachedStudy.PriorityRelevantPriors = parent.PriorityRelevantPriors;
                    }
                    else
                    {
                        parentCachedStudy.RemainingRelevantPriors = parent.RemainingRelevantPriors;
                    }
                }
                else
                {
                    PacsStudyCache.GetInstance().UpdatePacsStudy(parent);
                }
            }
        }

        /// <summary>
        /// Adds the priors to the list of studies.
        /// </summary>
        private static void AddPriorsToStudyList(List<PacsStudy> studies, List<PacsStudy> priors)
        {
            // Add the priors to the study list.
            studies.AddRange(priors);

            // Runs only with debug logging on; for each study it reads Status, which converts the
            // stored value through PACSStudyStatusElement.
            if (log.IsDebugEnabled)
            {
                foreach (PacsStudy study in studies)
                {
                    log.DebugFormat("{0}Study List item: {1}, status: {2}, workflow source: {3} priors: {4} prior parents: {5}",
                        "AddPriorsToStudyList: ", 
                        study.globalStudyId.StudyUid, 
                        study.Status.ToString(), 
                        study.WorkflowSource, 
                        study.PriorityRelevantPriors.Count, 
                        study.PriorParents.Count
                        );
                }
            }
        }

        /// <summary>
        /// Returns at once. Results reach the callback from another thread, and if starting the
        /// call throws, the error is logged and the callback is never invoked.
        /// </summary>
        public static void FetchRelevantPriorsAsync(List<PacsStudy> studies, WorkListItemOpenActions action, IStudyRetrieveService studyRetrieveService, RelevantPriorsCallbackDelegate callback)
        {
            if (log.IsInfoEnabled)
                log.Info("FetchRelevantPriorsAsync: retrieving relevant priors async for selected studies");

            List<StudyRetrieveData> dataList = new List<StudyRetrieveData>();
            string relevancyRules = PrepareRelevantPriorsQuery(studies, dataList);

            try
            {
                // The baggage carries everything the static completion handler needs, since that
                // handler has no other access to this call's arguments.
                PriorsBaggage baggage = new PriorsBaggage
                                            {
                                                Action = action, 
                                                Callback = callback, 
                                                Service = studyRetrieveService,
                                                Studies = studies
                                            };
                // The baggage travels through the IAsyncResult AsyncState, where
                // RetrieveStudiesWithPriorsCallback reads it back.
                studyRetrieveService.BeginRetrieveStudiesWithPriors(dataList, relevancyRules, RetrieveStudiesWithPriorsCallback, baggage);
            }
            catch (Exception ex)
            {
                log.Error("FetchRelevantPriorsAsync: could not retrieve relevant priors", ex);
            }
        }

        /// <summary>
        /// Runs when the service completes. Without baggage it returns silently and never calls
        /// EndRetrieveStudiesWithPriors or the caller's callback.
        /// </summary>
        private static void RetrieveStudiesWithPriorsCallback(IAsyncResult result)
        {
            log.Debug("RetrieveStudiesWithPriorsCallback: got the priors callback");
            PriorsBaggage baggage = result.AsyncState as PriorsBaggage;
            if (baggage == null)
                return;
            try
            {
                // The caller's study list object is modified on this completion thread by the
                // linking below.
                List<StudyRetrieveData> priors = baggage.Service.EndRetrieveStudiesWithPriors(result);
                List<PacsStudy> studies = baggage.Studies;
                AddPriorsToStudies(studies, priors);

                // If ending the call or linking throws, the catch below logs the error and the
                // caller's callback is not invoked.
                baggage.Callback.BeginInvoke(studies, baggage.Action, null, null);
            }
            catch (Exception ex)
            {
                log.Error("RetrieveStudiesWithPriorsCallback: could not retrieve relevant priors", ex);
            }
        }

        /// <summary>
        /// Both prior types are fetched before either is attached to the parents. Priority priors
        /// are attached before remaining ones, and a null result for a type skips that type.
        /// </summary>
        private static void AddPriorsToStudies(List<PacsStudy> studies, List<StudyRetrieveData> priorStudies)
        {
            List<PacsStudy> priorityPriors = FetchPriorStudies(priorStudies, PriorType.PriorityRelevant);
            List<PacsStudy> remainingPriors = FetchPriorStudies(priorStudies, PriorType.RemainingRelevant);
            if (priorityPriors != null)
            {
                AddPriorsToParents(studies, priorityPriors, PriorType.PriorityRelevant);
            }
            if (remainingPriors != null)
            {
                AddPriorsToParents(studies, remainingPriors, PriorType.RemainingRelevant);
            }

            // Finally include all priorityPriors in the final list of studies to be synced
            // We do not need to include the remaining priors yet since it is only require 
            // in the priors preview panel
            if (priorityPriors != null)
            {
                AddPriorsToStudyList(studies, priorityPriors);
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Used to hold a default snapshot type for display
        /// </summary>
        public SnapshotInfo DefaultSnapshot
        {
            get;
            set;
        }

        /// <summary>
        /// This field is used for easy checks before snapshot is to be applied
        /// </summary>
        public bool FirstApplySnapshot
        {
            get;
            set;
        }
        #endregion


        #region Static Fields

        /// <summary>
        /// Stores the sort order.
        /// </summary>
        private static StudySortOrder sortOrder = StudySortOrder.LeftToRight;

        #endregion

        #region Public constants

        //Study Attributes
        public const string AttributeClassStudy = "study";
        public const string AttributeClassPatient = "patient";
        public const string AttributeClassAe = "ae";
        /// <summary>
        /// Private prefix that IsClientAttribute tests: keys that begin with it hold values local
        /// to this client and are never copied by Update.
        /// </summary>
        private const string AttributeClassClient = "client_fill_in";

        public const string AeTitleAttribute = "client_fill_in.ae_title";
        public const string PhysiciansReadingStudyAttribute = "study.name_of_physicians_reading_study";
        public const string PerformingPhysicianAttribute = "study.performing_physician_name";
        public const string PerformingPhysicianSingleByteAttribute = "study.performing_physician_sb_utf8";
        public const string PerformingPhysicianIdeographicAttribute = "study.performing_physician_id_utf8";
        public const string PerformingPhysicianPhoneticAttribute = "study.performing_physician_ph_utf8";
        public const string ReferringPhysicianAttribute = "study.referring_physician_name";
        public const string ReferringPhysicianSingleByteAttribute = "study.referring_physician_sb_utf8";
        public const string ReferringPhysicianIdeographicAttribute = "study.referring_physician_id_utf8";
        public const string ReferringPhysicianPhoneticAttribute = "study.referring_physician_ph_utf8";
        public const string RequestingPhysicianAttribute = "study.requesting_physician";
        public const string RequestingPhysicianSingleByteAttribute = "study.requesting_physician_sb_utf8";
        public const string RequestingPhysicianIdeographicAttribute = "study.requesting_physician_id_utf8";
        public const string RequestingPhysicianPhoneticAttribute = "study.requesting_physician_ph_utf8";
        /// <summary>
        /// Unlike the other keys, this one has no "class." prefix.
        /// </summary>
        public const string GlobalStudyIdAttribute = "GSID";
        public const string AccessionNumberAttribute = "study.accession_number";
        public const string StudyRefAttribute = "study.study_ref";
        public const string StudyUidAttribute = "study.study_uid";
        public const string StudyPriorityIdAttribute = "study.study_priority_id";
        public const string StudyDateAttribute = "study.study_date";
        public const string StudyTimeAttribute = "study.study_time";
        public const string ModalityAttribute = "study.modality";
        public const string StudyDescriptionAttribute = "study.study_description";
        public const string StationNameAttribute = "study.station_name";
        public const string DepartmentNameAttribute = "study.institutional_department_name";
        public const string InstitutionNameAttribute = "study.institution_name";
        public const string NumberOfObjects = "study.num_objects";
        public const string NumberOfImagesAttribute = "study.num_images";
        public const string NumberOfConflicts = "study.num_conflicts";
        public const string BestLocationAttribute = "study_location.best_location";
        public const string StatusAttribute = "study.status";
        public const string StatusIdAttribute = "study.study_status_id";
        public const string ReferencedStudyUidsAttribute = "study.referenced_study_uids";
        public const string ProtectedAttribute = "study.date_time_protected_expires";
        public const string LossyCompressedStatusAttribute = "study.lossy_compressed_status";
        public const string DateTimeVerifiedAttribute = "study.date_time_verified";
        public const string DateTimeClosedAttribute = "study.date_time_closed";
        public const string DateTimeCreatedAttribute = "study.date_time_created";
        public const string StudyIdAttribute = "study.study_id";
        public const string OperatorNameAttribute = "study.operator_name";
        public const string PlacerOrderNumber = "study.placer_order_number";
        public const string PatientLocationAttribute = "study.study_patient_location";
        public const string PatientAgeAtAcquisitionAttribute = "study_location_view.age_at_study";
        // ReSharper disable StringLiteralTypo
        public const string PatientAgeAttribute = "study.patient_age";
        // ReSharper restore StringLiteralTypo
        public const string BodyPartAttribute = "study.body_part";
        public const string CurrentPatientLocationAttribute = "patient.current_patient_location";
        public const string StudyCommentsAttribute = "study.study_comments";
        public const string RequestedProcedureIdAttribute = "study.requested_procedure_id";
        public const string ScheduledProcedureStepIdAttribute = "study.scheduled_procedure_step_id";
        public const string SpecialtyAttribute = "study.specialty";
        public const string AdditionalPatientHistoryAttribute = "study.additional_patient_history";
        public const string RequestedProcedureCodeAttribute = "study.requested_procedure_code";
        public const string RequestingServiceAttribute = "study.requesting_service";
        public const string DepartmentVisitNumberAttribute = "study.department_visit_number";
        public const string KeywordsAttribute = "study_keyword.keywords";
        public const string NumberOfPacsObjectsAttribute = "study_location_view.num_pacs_objects";
        public const string RisDictationPriorityAttribute = "ris.dictation_priority";
        public const string RisStudyPriorityAttribute = "ris.study_priority";
        public const string SortOrderAttribute = "static_study.sort_order";

        // Patient Attributes
        public const string PatientNameAttribute = "patient.patient_name";
        public const string PatientIdAttribute = "patient.patient_id";
        public const string GlobalPatientIdAttribute = "patient.global_patient_id";
        public const string PatientUidAttribute = "patient.patient_uid";
        /// <summary>
        /// Built from the client prefix, so IsClientAttribute matches it and Update leaves it
        /// alone.
        /// </summary>
        public const string PatientLinkAttribute = AttributeClassClient + "." + "patient_link";
        public const string PatientNameSBAttribute = "patient.patient_name_sb_utf8";
        public const string PatientNameIDAttribute = "patient.patient_name_id_utf8";
        public const string PatientNamePHAttribute = "patient.patient_name_ph_utf8";
        public const string PatientSexAttribute = "patient.patient_sex";
        public const string PatientBirthDateAttribute = "patient.patient_birth_date";
        public const string OtherPatientIdsAttribute = "patient.other_patient_ids";

        /// <summary>
        /// Needed for general web prefetch. Get the domain that has been configured by Data Administration
        /// to represent the global domain which each site should use.
        /// </summary>
        // ReSharper disable InconsistentNaming
        public const string MvfGlobalPatientDomain = "GLOBALDOMAIN";

        /// <summary>
        /// StudyPriorityOrder ranks LOW, MED and HIGH, and NORMAL is not part of it.
        /// </summary>
        public const string StudyPriorityHigh = "HIGH";
        public const string StudyPriorityMedium = "MED";
        public const string StudyPriorityLow = "LOW";
        public const string StudyPriorityNormal = "NORMAL";

        /// <summary>
        /// RIS study priority codes are kept as strings. RisStudyPriorityOrder ranks them "0", "3",
        /// "2", "1", which is not their numeric order.
        /// </summary>
        public const string RisStudyPriorityStat = "1";
        public const string RisStudyPriorityAsap = "2";
        public const string RisStudyPriorityRoutine = "3";
        public const string RisStudyPriorityNoPriority = "0";

        /// <summary>
        /// Dictation priority codes rise numerically with their names, from "0" for none to "5" for
        /// critical.
        /// </summary>
        public const string RisDictationPriorityNone = "0";
        public const string RisDictationPriorityLow = "1";
        public const string RisDictationPriorityModerate = "2";
        public const string RisDictationPriorityMedium = "3";
        public const string RisDictationPriorityHigh = "4";
        public const string RisDictationPriorityCritical = "5";
        // ReSharper restore InconsistentNaming
        #endregion

        #region Public static properties

        public static List<string> StudyPriorityOrder
        {
            get
            {
                // A new list is built on each read, so callers can change it without affecting
                // other callers.
                return new List<string>
                {
                    StudyPriorityLow,
                    StudyPriorityMedium,
                    StudyPriorityHigh,
                };
            }
        }

        public static List<string> RisStudyPriorityOrder
        {
            get
            {
                // Order runs from lowest to highest priority, so a code's index in this list gives
                // its rank.
                return new List<string>
                {
                    RisStudyPriorityNoPriority,
                    RisStudyPriorityRoutine,
                    // ReSharper disable once StringLiteralTypo
                    RisStudyPriorityAsap,
                    RisStudyPriorityStat,
                };
            }
        }
        #endregion

        #region Private GlobalStudyId property

        /// <summary>
        /// The backing field for GlobalStudyId; the constructor gives it a value in both branches.
        /// </summary>
        private GlobalStudyId globalStudyId;

        #endregion

        #region Enums and structs

        // ReSharper disable InconsistentNaming
        public enum StudySortOrder
        {
            /// <summary>
            /// LeftToRight and RightToLeft take the implicit values 0 and 1, so the explicit
            /// members continue at 2. Only RightToLeft changes the result of CompareTo.
            /// </summary>
            LeftToRight,
            RightToLeft,

            // Orders of the display (study list by date and UID) that no member above means
            DATE_AND_TIME_ASCENDING = 2,
            DATE_AND_TIME_DESCENDING = 3,
            LastUIDIsTop = 4,
            LastUIDIsBottom = 5
        }
        // ReSharper restore InconsistentNaming
        #endregion

        #region ViewState
        /// <summary>
        /// The ViewState tells us the aliveness state of the study.  This is only applicable in the context
        /// that we are showing the study.  Meaning that we are showing DICOM images, we are showing Prior Studies
        /// or we are showing a thumbnail belonging to a study. This has nothing to do with WPF Unloading, its completely
        /// unrelated.
        /// </summary>
        public ViewState ViewState { get; set; }
        #endregion
    }
}

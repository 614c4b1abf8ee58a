/*
 * Coordinates retrieving and preparing PACS studies through a study retrieve service and tracks
 * which study UIDs have jobs outstanding, so a study is not requested twice. The public entry
 * points (set-aside patients, the current patient from the cycled list, a single study) all lead
 * into RetrievePatients. It sorts each study by availability into prepare or retrieve requests. A
 * second overload sends those requests to a service made by the factory and records accepted jobs
 * in studiesBeingRetrieved. MarkRetrieved removes a UID once the study is usable, and Cleanup
 * clears the table and all event subscribers. The shared instance uses StudyOpsService; the
 * internal constructor accepts another factory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using log4net;
using PatientIdentifier = ZenlaDex.Framework.PatientIdentifier;

namespace ZenlaDex.Pacs.Framework
{
    public class StudyRetrieveManager : IStudyRetrieveManager
    {
        private const int DEFAULT_JOB_PRIORITY = 1;
        private static readonly ILog log = LogManager.GetLogger(typeof(StudyRetrieveManager));
        /// <summary>
        /// Keyed by study UID. Values are StudyRetrieveData for retrieve jobs or the GlobalStudyId
        /// for prepare jobs. Only the presence of a key matters to IsRetrieving and to the skip in
        /// RetrievePatients.
        /// </summary>
        private readonly Hashtable studiesBeingRetrieved = new Hashtable();

        #region Delegates

        public delegate void StartRetrieveJobDelegate();

        public delegate void RetrievingStudies();

        public delegate void StudyRetrievedDelegate(PacsStudy study, bool forceRetrieve);

        public delegate void PreparingStudies();

        #endregion

        private static readonly StudyRetrieveManager
            instance = new StudyRetrieveManager(() => new StudyOpsService());

        private readonly Func<IStudyRetrieveService> retrieverFactory;
        /// <summary>
        /// Copy of the list assigned through CyclePatientList; SetCurrentPatient acts only on
        /// patients found here, and every access locks this list.
        /// </summary>
        private readonly ArrayList cycledPatients = new ArrayList();

        #region Event Declaration

        public event StartRetrieveJobDelegate startingRetrieveJobEvent;
        public event RetrievingStudies retrievingStudies;
        public event PreparingStudies preparingStudies;

        #endregion

        public static IStudyRetrieveManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// True while any UID is tracked, including prepared studies, until MarkRetrieved or
        /// Cleanup removes it.
        /// </summary>
        public bool IsRetrievingStudies
        {
            get { return studiesBeingRetrieved.Count > 0; }
        }

        #region IStudyRetrieveManager Members

        public List<PatientStudyList> CyclePatientList
        {
            set
            {
                lock (cycledPatients)
                {
                    // Assigning null or an empty list leaves the list cleared, so
                    // SetCurrentPatient then retrieves nothing.
                    cycledPatients.Clear();
                    if (value == null || value.Count == 0)
                    {
                        return;
                    }
                    cycledPatients.AddRange(value);
                }
            }
        }

        #endregion

        /// <summary>
        /// The factory is invoked once per batch in RetrievePatients, so each batch gets a new
        /// service object.
        /// </summary>
        internal StudyRetrieveManager(Func<IStudyRetrieveService> retrieverFactory)
        {
            this.retrieverFactory = retrieverFactory;
        }

        private void RetrievePatients(IList patientsToRetrieve, bool forceRetrieve)
        {
            var retrieveData = new List<StudyRetrieveData>();
            var prepareData = new List<StudyPrepareData>();

            // Get the study list(s) to retrieve
            foreach (PatientStudyList patient in patientsToRetrieve)
            {
                // skip the patient if the studies have been/are being retrieved
                //   unless forceRetrieve is true
                foreach (PacsStudy study in patient.StudyList)
                {
                    var studyAvailability = study.Availability;
                    log.DebugFormat("{0}StudyList item {1}, {2}, {3}", "RetrievePatients: ",
                        study.GlobalStudyId != null ? study.GlobalStudyId.StudyUid : null,
                        study.Availability, study.Status);
                    // Unless forced, NotPresent and Unavailable studies are skipped. Forcing lets
                    // them through to the retrieve branch, or to the prepare branch if they are
                    // NeedsPrepare.
                    if ((studyAvailability != StudyAvailability.NotPresent &&
                         studyAvailability != StudyAvailability.Unavailable) || forceRetrieve)
                    {
                        var studyUid = study.GlobalStudyId != null ? study.GlobalStudyId.StudyUid : null;
                        // Studies without a UID, or whose UID already has a job recorded, are
                        // skipped entirely, including the cache update below.
                        if (studyUid != null && !studiesBeingRetrieved.ContainsKey(studyUid))
                        {
                            // NeedsPrepare wins even when forced. An unforced study with any other
                            // availability outside the retrieve cases builds no request but still
                            // reaches the cache update.
                            if (studyAvailability == StudyAvailability.NeedsPrepare)
                            {
                                prepareData.Add(new StudyPrepareData
                                {
                                    StudyId = study.GlobalStudyId,
                                    Priority = DEFAULT_JOB_PRIORITY,
                                    DestinationAETitle = "CURATOR"
                                });
                            }
                            else if (forceRetrieve ||
                                     studyAvailability == StudyAvailability.NeedsRetrieve ||
                                     studyAvailability == StudyAvailability.RemoteNeedsRetrieve ||
                                     studyAvailability == StudyAvailability.AvailableNeedsRetrieve)
                            {
                                // The "as string" cast gives null when the column value is not a
                                // string, so the request then carries no accession number.
                                var srd = new StudyRetrieveData
                                {
                                    StudyId = study.GlobalStudyId,
                                    AeRef = study.RemoteAeRef,
                                    Priority = 1,
                                    AccessionNum = study.ColumnData["study.accession_number"] as string
                                };
                                if (study.PatientId != null) // PatientId can still be null, e.g. if patientReferral is not applicable
                                {
                                    srd.PatientId = study.PatientId.PatientId;
                                }
                                srd.ForceRetrieve = forceRetrieve; // forced from GUI
                                retrieveData.Add(srd);
                            }

                            // now try to retrieve the fresh data
                            PacsStudyCache.GetInstance().UpdatePacsStudy(study);
                        }
                    }
                }
            }

            // The service is called only when at least one request was built, so a batch where
            // every study is skipped raises no events.
            if (retrieveData.Count > 0 || prepareData.Count > 0)
            {
                RetrievePatients(retrieveData, prepareData);
            }
        }

        private void RetrievePatients(
            List<StudyRetrieveData> studiesToRetrieve,
            List<StudyPrepareData> studiesToPrepare)
        {
            // Raised before any service call, even if the batch later fails.
            if (startingRetrieveJobEvent != null)
            {
                startingRetrieveJobEvent();
            }

            try
            {
                // Creation of the service and all its calls are inside the try, so failures are
                // logged through ExceptionLogger and swallowed. The affected UIDs stay untracked,
                // and a later call can request them again.
                var verSP = retrieverFactory();

                if (studiesToRetrieve.Count > 0)
                {
                    log.Debug("RetrievePatients: retrieving " + studiesToRetrieve.Count + " studies");
                    // Retrieve the studies
                    var retrieved = verSP.RetrieveStudies(studiesToRetrieve);
                    // Add studies to an updated list of studies being retrieved
                    lock (studiesBeingRetrieved)
                    {
                        foreach (var retrieveData in retrieved)
                        {
                            // Only responses with a positive JobRef are tracked. For example,
                            // three responses with job refs 12, 0 and 15 add two UIDs, and the
                            // study with 0 can be requested again.
                            if (retrieveData.JobRef > 0)
                            {
                                studiesBeingRetrieved[retrieveData.StudyId.StudyUid] = retrieveData;
                            }
                        }
                    }

                    // Raised after the table is updated, even when no job was accepted.
                    if (studiesToRetrieve.Count > 0 && retrievingStudies != null)
                    {
                        retrievingStudies();
                    }
                }

                if (studiesToPrepare.Count > 0)
                {
                    log.Debug("RetrievePatients: preparing " + studiesToPrepare.Count + " studies");
                    // Prepare the studies
                    var prepared = verSP.PrepareStudies(studiesToPrepare.ToArray());
                    // Add studies to an updated list of studies being prepared
                    lock (studiesBeingRetrieved)
                    {
                        foreach (var prepareData in prepared)
                        {
                            // Only studies the service reports as prepared are tracked, stored
                            // under their UID with the GlobalStudyId as value.
                            if (prepareData.Prepared)
                            {
                                studiesBeingRetrieved[prepareData.StudyId.StudyUid] = prepareData.StudyId;
                            }
                        }
                    }

                    if (preparingStudies != null)
                    {
                        preparingStudies();
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "RetrievePatients: could not retrieve or prepare studies", true, true);
            }
        }

        /// <summary>
        /// Drops every tracked UID and every event subscriber, so handlers must subscribe again
        /// afterwards.
        /// </summary>
        public void Cleanup()
        {
            studiesBeingRetrieved.Clear();

            startingRetrieveJobEvent = null;
            retrievingStudies = null;
            preparingStudies = null;
        }

        #region IStudyRetrieveManager Members

        public void SetAsidePatient(PatientStudyList patient)
        {
            // Wraps the single patient in a list so it takes the same batch path.
            var lst = new ArrayList(1) { patient };

            SetAsidePatients(lst);
        }

        public void SetAsidePatients(IList patientsToRetrieve)
        {
            log.Info("SetAsidePatients: starting thread for set aside patients");
            if (patientsToRetrieve == null || patientsToRetrieve.Count == 0)
            {
                return;
            }
            // Runs on the calling thread and is never forced, so NotPresent, Unavailable and
            // already tracked studies are skipped.
            RetrievePatients(patientsToRetrieve, false);
        }

        public void SetCurrentPatient(PatientStudyList patient)
        {
            if (patient != null && patient.ThisPatient != null && patient.ThisPatient.PatientId != null)
            {
                log.Debug("SetCurrentPatient: Setting current patient to " + patient.ThisPatient.PatientId.PatientId);
            }

            ArrayList retrieveList = new ArrayList();
            lock (cycledPatients)
            {
                if (patient != null)
                {
                    // ArrayList.IndexOf compares with Equals, so a patient not in the cycled list
                    // ends the call with nothing retrieved; a null patient also retrieves nothing.
                    var idx = cycledPatients.IndexOf(patient);
                    if (idx == -1) return;
                    retrieveList.Add(cycledPatients[idx]);
                }
            }
            if (retrieveList.Count > 0)
            {
                RetrievePatients(retrieveList, false);
            }
        }

        public void MakeStudyAvailable(PacsStudy study, bool forceRetrieve)
        {
            // A tracked UID returns at once, even when forceRetrieve is set.
            if (IsRetrieving(study))
            {
                log.Debug("MakeStudyAvailable: already retrieving study: " + study.GlobalStudyId.StudyUid);
                return;
            }
            // A temporary patient holding only this study reuses the batch path; forceRetrieve
            // lets a NotPresent or Unavailable study be requested.
            var patient = new PatientStudyList();

            patient.StudyList.Add(study);
            var lst = new ArrayList {patient};

            RetrievePatients(lst, forceRetrieve);
        }

        public bool IsRetrieving(PacsStudy study)
        {
            // Don't need to retrieve if it's already retrieving (it could be in Viewer)
            return IsRetrieving(study.GlobalStudyId);
        }

        public bool IsRetrieving(GlobalStudyId gsid)
        {
            // A null id or a null UID counts as not retrieving.
            return (gsid != null) && gsid.StudyUid != null && studiesBeingRetrieved.ContainsKey(gsid.StudyUid);
        }

        public void MarkRetrieved(PacsStudy study)
        {
            // The UID is untracked only when the best location is fully web or the compression
            // preference is Original. Otherwise it stays tracked, and IsRetrieving keeps returning
            // true for it.
            if (study.BestLocation.IsFullyWeb() || (UserPreferences.CompressionType == CompressionTypes.Original))
            {
                lock (studiesBeingRetrieved)
                {
                    studiesBeingRetrieved.Remove(study.GlobalStudyId.StudyUid);
                }
            }
        }

        #endregion
    }
}

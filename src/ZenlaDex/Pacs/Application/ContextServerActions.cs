/*
 * Handles actions requested through a context server. It resolves studies from study UIDs,
 * accession numbers, or patient ID plus accession number pairs, using the application model and
 * the PacsStudyCache singleton. It then drives the display controller, raises dictation or
 * status-update events, or reports values back. Inputs that carry several values are
 * backslash-separated, and each value is looked up on its own. Replies go out as a "DoAction" call
 * with a four-element parameter array whose first element is a tag such as "STATUS" or a result
 * name. BlankDisplay and UpdateStudyStatus reply through the controller itself, while the
 * display-list and lookup actions reply through the async wrapper.
 */
using ZenlaDex;
using ZenlaDex.Clinical.Data;
using ZenlaDex.ContextServer;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Scripting;
using log4net;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZenlaDex.Pacs.Application
{
  /// <summary>
  /// Derives from BaseController, which supplies the FireApplicationEvent and Publish calls used
  /// for dictation and status-update events; beyond the injected services it keeps no state between
  /// calls.
  /// </summary>
  internal sealed class ContextServerActions : BaseController
  {
    private static readonly ILog log = LogManager.GetLogger(typeof (ContextServerActions));
    /// <summary>
    /// Extra columns requested with every cache lookup that passes this array;
    /// ContextServerResponse reads "study.accession_number" from a study's ColumnData, so a study
    /// fetched without that column gives a row with no accession number.
    /// </summary>
    private static readonly string[] additionalStudyAttributes = new string[3]
    {
      "patient.patient_id",
      "study.accession_number",
      "study.status"
    };
    /// <summary>
    /// Action names compared in GetFetchPriors and GetStudyOpenAction; any other action string
    /// given to AddToDisplayList adds studies without priors and without opening them.
    /// </summary>
    public const string AddToDisplayListAction = "ADD_TO_DISPLAY_LIST";
    public const string AddToDisplayListWithPriorsAction = "ADD_TO_DISPLAY_LIST_WITH_PRIORS";
    public const string AddToDisplayListWithPriorsAndDisplayAction = "ADD_TO_DISPLAY_LIST_WITH_PRIORS_AND_DISPLAY";
    /// <summary>
    /// Checked for null in SyncDisplay, BlankDisplay and AddToWorkListWithPriors before use.
    /// </summary>
    private readonly IDisplayController displayController;
    private readonly IContextServerController contextServerController;
    /// <summary>
    /// Used for the replies sent by SendContextServerResponse, SendContextServerError and the
    /// GetUid lookup methods.
    /// </summary>
    private readonly IContextServerAsyncWrapper contextServerAsyncWrapper;
    private readonly IApplicationModel applicationModel;

    public ContextServerActions(IDisplayController displayController, IContextServerController contextServerController, IContextServerAsyncWrapper asyncWrapper, IApplicationModel model, IEventAggregator eventAggregator)
      : base(eventAggregator)
    {
      this.displayController = displayController;
      this.contextServerController = contextServerController;
      this.contextServerAsyncWrapper = asyncWrapper;
      this.applicationModel = model;
    }

    /// <summary>
    /// Finds one study and activates it in the display; the out result is "-1" when no study could
    /// be resolved or the inputs are insufficient, "0" when activation returned true and "1" when
    /// the study was found but activation returned false.
    /// </summary>
    public PacsStudy SyncDisplay(string patientId, string accessionNumber, string studyUid, out string result)
    {
      if (this.displayController == null)
      {
        ContextServerActions.log.Error("SyncDisplay: could not add sync display");
        result = "-1";
        return null;
      }
      PacsStudy pacsStudy = null;
      // With all three inputs empty, the current context server "StudyId" value is used; only its
      // part before the first backslash is kept, so "1.2.3\1.2.4" becomes "1.2.3", while a string
      // starting with a backslash (index 0) is left whole.
      if (string.IsNullOrEmpty(patientId) && string.IsNullOrEmpty(accessionNumber) && string.IsNullOrEmpty(studyUid))
      {
        studyUid = this.contextServerController.GetContextServerValue("StudyId");
        if (string.IsNullOrEmpty(studyUid))
        {
          ContextServerActions.log.ErrorFormat("{0}Tried to sync display but no valid data to sync", "SyncDisplay: ");
          result = "-1";
          return null;
        }
        int separatorIndex = studyUid.IndexOf("\\", System.StringComparison.Ordinal);
        if (separatorIndex > 0)
          studyUid = studyUid.Remove(separatorIndex, studyUid.Length - separatorIndex);
        // The UID is first resolved to a full GlobalStudyId through the application model; the
        // cache is queried only when that yields a non-null StudyUid. Since studyUid is now
        // non-empty, control also passes through the study UID branch further down.
        GlobalStudyId globalStudyId = this.applicationModel.GetGlobalStudyId(new PacsStudy() { GlobalStudyId = { StudyUid = studyUid } });
        if (globalStudyId != null && globalStudyId.StudyUid != null)
          pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId, ContextServerActions.additionalStudyAttributes);
      }
      // A study UID takes precedence; without it, patient ID plus accession number are queried
      // together, accession number alone goes through GetStudyWithAccessionNumber, and patient ID
      // alone is rejected with "-1".
      if (string.IsNullOrEmpty(studyUid))
      {
        if (!string.IsNullOrEmpty(patientId))
        {
          if (!string.IsNullOrEmpty(accessionNumber))
          {
            // Each value sits inside a double-quoted literal, with embedded quotes doubled by
            // QueryValue; when several studies match, only the first returned is used.
            string selectQuery = "patient.patient_id = \"" + ContextServerActions.QueryValue(patientId) + "\" AND study.accession_number = \"" + ContextServerActions.QueryValue(accessionNumber) + "\"";
            IList<PacsStudy> pacsStudies = PacsStudyCache.GetInstance().GetPacsStudies(selectQuery, ContextServerActions.additionalStudyAttributes);
            if (pacsStudies != null && pacsStudies.Count > 0)
              pacsStudy = pacsStudies[0];
            ContextServerActions.log.Debug("SyncDisplay: syncing display with patient id: " + patientId + " and accession number: " + accessionNumber);
          }
          else
          {
            ContextServerActions.log.Error("SyncDisplay: could not sync on just patient id");
            result = "-1";
            return null;
          }
        }
        else if (!string.IsNullOrEmpty(accessionNumber))
        {
          ContextServerActions.log.Debug("SyncDisplay: syncing display with accession number: " + accessionNumber);
          pacsStudy = this.GetStudyWithAccessionNumber(accessionNumber);
        }
        else
        {
          ContextServerActions.log.Error("SyncDisplay: no study uid, no patient id and no accession number");
          result = "-1";
          return null;
        }
      }
      else
      {
        GlobalStudyId globalStudyId = this.applicationModel.GetGlobalStudyId(new PacsStudy() { GlobalStudyId = { StudyUid = studyUid } });
        if (globalStudyId != null && globalStudyId.StudyUid != null)
          pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId, ContextServerActions.additionalStudyAttributes);
      }
      if (pacsStudy != null)
      {
        EventContext eventContext = new SyncStudyContextClass(this);
        // The study is activated at index 0 with a SyncStudyContextClass event context that
        // carries this instance.
        bool activated = this.displayController.ActivateStudyInDisplayWithStudyUid(pacsStudy.GlobalStudyId.StudyUid, 0, eventContext);
        result = activated ? "0" : "1";
      }
      else
        result = "-1";
      return pacsStudy;
    }

    /// <summary>
    /// Blanks the display when a controller is present, then always reports STATUS/BLANK_DISPLAY
    /// with an empty third element and result "0", whether or not a controller existed.
    /// </summary>
    public void BlankDisplay()
    {
      ContextServerActions.log.Debug("BlankDisplay: blanking display");
      if (this.displayController != null)
        this.displayController.BlankDisplay();
      string[] actionParameters = new string[4]{ "STATUS", "BLANK_DISPLAY", "", "0" };
      this.contextServerController.CallContextServer("DoAction", actionParameters);
    }

    /// <summary>
    /// UIDs come from the parameter or, if it is empty, from the context server "StudyId" value.
    /// Each study found is reset to New and collected for a DictationEventArgs event. If any study
    /// is already DictationStarted, the method returns at once and no event fires, not even for
    /// studies collected before it.
    /// </summary>
    public void StartDictation(string actionParam2)
    {
      string studyUids = actionParam2;
      if (string.IsNullOrEmpty(studyUids))
      {
        studyUids = this.contextServerController.GetContextServerValue("StudyId");
        if (string.IsNullOrEmpty(studyUids))
        {
          ContextServerActions.log.ErrorFormat("{0}Tried to start dictation but study uid was missing", "StartDictation: ");
          studyUids = "";
        }
      }
      // Both a missing parameter and a missing context value end here with an empty string, so
      // nothing is looked up or fired.
      if (studyUids.Length == 0)
        return;
      string[] uids = studyUids.Split('\\');
      List<PacsStudy> pacsStudyList = new List<PacsStudy>();
      foreach (string uid in uids)
      {
        ContextServerActions.log.Debug("StartDictation: starting dictation for study with uid: " + uid);
        PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(new GlobalStudyId() { StudyUid = uid }, ContextServerActions.additionalStudyAttributes);
        if (pacsStudy != null)
        {
          if (pacsStudy.Status == PacsStudyStatus.DictationStarted)
          {
            ContextServerActions.log.Debug("StartDictation: status is: " + pacsStudy.Status.ToString() + ", stopping here");
            return;
          }
          // The status is set on the study object returned by the cache before it is added to the
          // event list.
          pacsStudy.Status = PacsStudyStatus.New;
          pacsStudyList.Add(pacsStudy);
        }
        else
          ContextServerActions.log.Error("StartDictation: couldn't find study with uid: " + uid);
      }
      this.FireApplicationEvent(this.contextServerController, new DictationEventArgs(pacsStudyList));
    }

    /// <summary>
    /// Collects studies whose status is neither New nor Dictated and fires one DictationEventArgs
    /// for them. Unlike SCompleteDictation, the event fires even when no study qualified, and
    /// studies not found are skipped without logging.
    /// </summary>
    public void CompleteDictation(string actionParam2)
    {
      string studyUids = actionParam2;
      if (string.IsNullOrEmpty(studyUids))
      {
        studyUids = this.contextServerController.GetContextServerValue("StudyId");
        if (string.IsNullOrEmpty(studyUids))
        {
          ContextServerActions.log.ErrorFormat("{0}Tried to complete dictation but study uid was missing", "CompleteDictation: ");
          studyUids = "";
        }
      }
      if (studyUids.Length == 0)
        return;
      string[] uids = studyUids.Split('\\');
      List<PacsStudy> pacsStudyList = new List<PacsStudy>();
      foreach (string uid in uids)
      {
        PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(new GlobalStudyId() { StudyUid = uid }, ContextServerActions.additionalStudyAttributes);
        if (pacsStudy != null)
        {
          if (pacsStudy.Status == PacsStudyStatus.New)
            ContextServerActions.log.Debug("CompleteDictation: study with uid: " + uid + " hasn't been dictated, so cannot fire CompleteDictation event");
          else if (pacsStudy.Status == PacsStudyStatus.Dictated)
            ContextServerActions.log.Debug("CompleteDictation: study with uid: " + uid + " is already dictated, so cannot fire CompleteDictation event");
          else
          {
            ContextServerActions.log.Debug("CompleteDictation: completing dictation for study with uid: " + uid);
            pacsStudyList.Add(pacsStudy);
          }
        }
      }
      this.FireApplicationEvent(this.contextServerController, new DictationEventArgs(pacsStudyList));
    }

    /// <summary>
    /// Completes dictation either by a backslash-separated UID list or, when no UID is given, by a
    /// backslash-separated accession number list; studies in New or Dictated status are filtered
    /// out and the event fires only if at least one study remains.
    /// </summary>
    public void SCompleteDictation(string studyUid, string accessionNumber)
    {
      List<PacsStudy> pacsStudyList = new List<PacsStudy>();
      if (string.IsNullOrEmpty(studyUid))
      {
        if (string.IsNullOrEmpty(accessionNumber))
        {
          // With neither input, pacsStudyList stays empty, so the count check below returns
          // without firing.
          ContextServerActions.log.ErrorFormat("{0}Tried to call S_COMPLETE_DICTATION, but there was no study uid or accession number", "SCompleteDictation: ");
        }
        else
        {
          ContextServerActions.log.Debug("SCompleteDictation: completing dictation for studies: " + accessionNumber);
          // Builds an IN list, so "A1\A2" becomes study.accession_number in ("A1","A2"), with
          // embedded quotes doubled.
          string[] accessionNumbers = accessionNumber.Split('\\');
          StringBuilder quotedAccessionNumbers = new StringBuilder();
          foreach (string acn in accessionNumbers)
          {
            if (quotedAccessionNumbers.Length > 0)
              quotedAccessionNumbers.Append(",");
            quotedAccessionNumbers.Append("\"");
            quotedAccessionNumbers.Append(ContextServerActions.QueryValue(acn));
            quotedAccessionNumbers.Append("\"");
          }
          string selectQuery = "study.accession_number in (" + quotedAccessionNumbers + ")";
          pacsStudyList = PacsStudyCache.GetInstance().GetPacsStudies(selectQuery, new string[1]{ "study.accession_number" });
        }
      }
      else
      {
        ContextServerActions.log.Debug("SCompleteDictation: completing dictation for studies: " + studyUid);
        string[] uids = studyUid.Split('\\');
        // One GlobalStudyId per UID, carrying only the StudyUid, so the cache resolves them all in
        // a single call.
        GlobalStudyId[] studyIds = new GlobalStudyId[uids.Length];
        for (int index = 0; index < uids.Length; ++index)
        {
          studyIds[index] = new GlobalStudyId();
          studyIds[index].StudyUid = uids[index];
        }
        pacsStudyList = PacsStudyCache.GetInstance().GetPacsStudies(studyIds, new string[1]{ "study.accession_number" });
      }
      List<PacsStudy> studiesToComplete = new List<PacsStudy>();
      foreach (PacsStudy pacsStudy in pacsStudyList)
      {
        if (pacsStudy.Status == PacsStudyStatus.New)
          ContextServerActions.log.Debug("SCompleteDictation: study with uid: " + pacsStudy.GlobalStudyId.StudyUid + "hasn't been dictated, so cannot fire CompleteDictation event");
        else if (pacsStudy.Status == PacsStudyStatus.Dictated)
          ContextServerActions.log.Debug("SCompleteDictation: study with uid: " + pacsStudy.GlobalStudyId.StudyUid + " is already dictated, so cannot fire CompleteDictation event");
        else
          studiesToComplete.Add(pacsStudy);
      }
      if (studiesToComplete.Count <= 0)
        return;
      this.FireApplicationEvent(this.contextServerController, new DictationEventArgs(studiesToComplete));
    }

    /// <summary>
    /// Sets a new status on the studies matched by UID or, when the UID is empty, by accession
    /// number, and always replies STATUS/UPDATE_STUDY_STATUS with a code. The code is "0" when the
    /// last study processed updated, "1" when no study was processed, and "-1" on a failed update
    /// or any exception.
    /// </summary>
    public void UpdateStudyStatus(string studyUid, string accessionNumber, string status)
    {
      // A missing status is only logged; execution continues and the value is still passed to
      // PACSStudyStatusElement.GetElement.
      if (string.IsNullOrEmpty(status))
        ContextServerActions.log.ErrorFormat("{0}Tried to update status, but status was missing", "UpdateStudyStatus: ");
      // A null UID is turned into an empty string so the Length check below selects the accession
      // number lookup.
      if (studyUid == null)
        studyUid = "";
      string message = "-1";
      try
      {
        IList<PacsStudy> studies;
        if (studyUid.Length == 0)
        {
          studies = PacsStudyCache.GetInstance().GetPacsStudies("study.accession_number = \"" + ContextServerActions.QueryValue(accessionNumber) + "\"", null);
        }
        else
        {
          PacsStudy patientsStudy = new PacsStudy();
          patientsStudy.GlobalStudyId.StudyUid = studyUid;
          // The probe study holding only the UID is replaced by the full GlobalStudyId from the
          // application model before the cache lookup.
          patientsStudy.GlobalStudyId = this.applicationModel.GetGlobalStudyId(patientsStudy);
          studies = PacsStudyCache.GetInstance().GetPacsStudies(new GlobalStudyId[1]
          {
            patientsStudy.GlobalStudyId
          });
        }
        // The status string is mapped to its PacsStudyStatus element; the message is preset to "1"
        // so an empty result list still reports that nothing was updated.
        PACSStudyStatusElement element = PACSStudyStatusElement.GetElement(status);
        message = "1";
        foreach (PacsStudy pacsStudy in studies)
        {
          if (pacsStudy != null)
          {
            ContextServerActions.log.Debug("UpdateStudyStatus: updating status: " + status + " for study uid: " + pacsStudy.GlobalStudyId.StudyUid + ", acn: " + accessionNumber);
            // Stops at the first update that returns false; studies updated before it keep their
            // new status, since nothing here reverts them.
            if (!this.applicationModel.UpdateStudyStatus(pacsStudy, element.Status))
            {
              message = "-1";
              break;
            }
            message = "0";
          }
          else
            break;
        }
        // The event is published only on overall success and lists every study the lookup
        // returned.
        if (message == "0")
          this.Publish<StatusUpdateEvent>(new StatusUpdateEvent(this, studies.ToList(), element.Status));
      }
      catch (System.Exception ex)
      {
        // Any exception, including one thrown during the lookup, becomes "-1", and the reply below
        // is still sent.
        message = "-1";
        ExceptionLogger.LogException(ex, "UpdateStudyStatus: Error processing context server update study status action: ", true, true);
      }
      // The outcome code is the third parameter and the fourth is left empty.
      string[] actionParameters = new string[4]
      {
        "STATUS",
        "UPDATE_STUDY_STATUS",
        message,
        ""
      };
      this.contextServerController.CallContextServer("DoAction", actionParameters);
    }

        /// <summary>
        /// Adds study uid to display list
        /// If no study uid given, tries to get one with patient id and accession number
        /// </summary>
        /// <param name="action">Name of the context server action used to invoke the method</param>
        /// <param name="patientId">ID of the patient</param>
        /// <param name="accessionNumber">The accession number of the patient study</param>
        /// <param name="studyUid">Unique id of the study</param>
        public void AddToDisplayList(string action, string patientId, string accessionNumber, string studyUid)
        {
            // Derived from the action name: only the WithPriorsAndDisplay action opens the
            // studies, and viewer mode picks the VMode variants.
            var openAction = GetStudyOpenAction(action);

            var addWithPriors = GetFetchPriors(action);
            // uids gathers the UIDs of studies found and is handed to the display controller;
            // responses gets one row per input value, found or not, so the reply mirrors the
            // request.
            var uids = new ArrayList();
            var responses = new ArrayList();

            if (string.IsNullOrEmpty(studyUid))
            {
                // no uid, so look by [or] pid + acn
                if (!string.IsNullOrEmpty(patientId))
                {
                    if (!string.IsNullOrEmpty(accessionNumber))
                    {
                        log.Debug("AddToDisplayList: adding to display list with pid: " + patientId + " and acn: " + accessionNumber);
                        var pids = patientId.Split(new[]{'\\'});
                        var acns = accessionNumber.Split(new[]{'\\'});
                        // Values are paired by position, so "P1\P2" with "A1" fails the count
                        // check and an error reply echoing the raw inputs is sent.
                        if (pids.Length != acns.Length)
                        {
                            log.ErrorFormat("{0}patient id and accession number counts don't match", "AddToDisplayList: ");
                            SendContextServerError(patientId, accessionNumber, studyUid, action);
                            return;
                        }
                        for (var i = 0; i < acns.Length; i++)
                        {
                            var acn = acns[i];
                            var pid = pids[i];
                            // Each pair is queried on its own, and only the first matching study
                            // counts.
                            var selectQuery = "patient.patient_id = \"" + QueryValue(pid) + "\" AND study.accession_number = \"" + QueryValue(acn) + "\"";
                            var pacsStudies = PacsStudyCache.GetInstance().GetPacsStudies(selectQuery, additionalStudyAttributes);
                            PacsStudy pacsStudy = null;
                            if (pacsStudies != null && pacsStudies.Count > 0) pacsStudy = pacsStudies[0];
                            if (pacsStudy != null)
                            {
                                uids.Add(pacsStudy.GlobalStudyId.StudyUid);
                                responses.Add(new ContextServerResponse(pacsStudy));
                            }
                            else responses.Add(new ContextServerResponse(pid, acn, ""));
                        }
                    }
                    else
                    {
                        log.ErrorFormat("{0}Only received patient id", "AddToDisplayList: ");
                        SendContextServerError(patientId, accessionNumber, studyUid, action);
                        return;
                    }
                }
                else if (!string.IsNullOrEmpty(accessionNumber))
                {
                    // get by accession num
                    log.Debug("AddToDisplayList: adding to display list with acn: " + accessionNumber);
                    var acns = accessionNumber.Split(new[] { '\\' });
                    foreach (var acn in acns)
                    {
                        // Each accession number is resolved through the application model, and a
                        // missing one yields a row carrying only that accession number.
                        var studyWithAccessionNumber = GetStudyWithAccessionNumber(acn);
                        if (studyWithAccessionNumber != null)
                        {
                            uids.Add(studyWithAccessionNumber.GlobalStudyId.StudyUid);
                            responses.Add(new ContextServerResponse(studyWithAccessionNumber));
                        }
                        else responses.Add(new ContextServerResponse("",acn, ""));
                    }
                }
                else
                {
                    log.ErrorFormat("{0}no study uid, no patient id and no accession number", "AddToDisplayList: ");
                    SendContextServerError(patientId, accessionNumber, studyUid, action);
                    return;
                }
            }
            else
            {
                log.Debug("AddToDisplayList: adding to display list with uid: " + studyUid);
                var studyUids = studyUid.Split(new[] {'\\'});
                foreach (var uid in studyUids)
                {
                    var study = new PacsStudy();
                    study.GlobalStudyId = new GlobalStudyId();
                    study.GlobalStudyId.StudyUid = uid;
                    // Each UID is resolved to its global id before the cache lookup; an unresolved
                    // UID gets a row carrying only the UID.
                    var globalStudyId = applicationModel.GetGlobalStudyId(study);
                    if (globalStudyId != null && globalStudyId.StudyUid != null)
                    {
                        try
                        {
                            var pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId, additionalStudyAttributes);
                            if (pacsStudy != null)
                            {
                                uids.Add(pacsStudy.GlobalStudyId.StudyUid);
                                responses.Add(new ContextServerResponse(pacsStudy));
                            }
                            else responses.Add(new ContextServerResponse("","",uid));
                        }
                        catch (System.Exception ex)
                        {
                            // An exception from the cache lookup is logged and that UID gets no
                            // row in the reply.
                            log.Error("AddToDisplayList: could not find study", ex);
                        }
                    }
                    else responses.Add(new ContextServerResponse("","",uid));
                }
            }

            // One result is stamped on every row, including rows for studies not found. It is Good
            // only when at least one study was found and the display controller reported success;
            // otherwise it is Bad.
            var result = ContextServerResponse.Results.Bad;
            if (uids.Count > 0)
            {
                if (addWithPriors)
                {
                    List<PacsStudy> addedStudies;
                    if (displayController.AddStudyUidsAndPriorsToDisplayList(uids, openAction, out addedStudies))
                        result = ContextServerResponse.Results.Good;
                    // Studies returned by the controller are appended as extra rows after the
                    // request rows, so the reply can hold more rows than inputs.
                    responses.AddRange(addedStudies.Select(s => new ContextServerResponse(s)).ToList());
                }
                else if (displayController.AddToDisplayListWithStudyUids(uids, openAction)) result = ContextServerResponse.Results.Good;
            }
            foreach (ContextServerResponse response in responses)
            {

                response.SetResult(result);
            }

            // The action name is passed as the reply's second parameter, so the reply echoes the
            // action that was requested.
            SendContextServerResponse(responses, action);
        }

        /// <summary>
        /// True only for the two priors actions; ADD_TO_DISPLAY_LIST and any other name add just
        /// the requested studies.
        /// </summary>
        private static bool GetFetchPriors(string action)
        {
            return (action == ContextServerActions.AddToDisplayListWithPriorsAndDisplayAction ||
                    action == ContextServerActions.AddToDisplayListWithPriorsAction);
        }

        /// <summary>
        /// Only WithPriorsAndDisplay opens the studies; every other action maps to a DoNothing
        /// variant, and viewer mode selects the VMode counterpart.
        /// </summary>
        private static StudyOpenActions GetStudyOpenAction(string action)
        {
            bool viewerMode = ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.ViewerMode;

            if (action == AddToDisplayListWithPriorsAndDisplayAction)
            { return viewerMode ? StudyOpenActions.OpenInDisplayVMode : StudyOpenActions.OpenInDisplay; }
            else
            { return viewerMode ? StudyOpenActions.DoNothingVMode : StudyOpenActions.DoNothing; }
        }

    /// <summary>
    /// Makes a value fit inside a double-quoted query literal: null becomes empty and each quote is
    /// doubled, so ab"c becomes ab""c.
    /// </summary>
    private static string QueryValue(string value)
    {
      return value == null ? "" : value.Replace("\"", "\"\"");
    }

    /// <summary>
    /// Builds a probe study whose only data is the accession number in ColumnData and lets the
    /// application model resolve it; it returns null when no UID is resolved and otherwise the
    /// cache entry with the extra attributes.
    /// </summary>
    private PacsStudy GetStudyWithAccessionNumber(string accessionNumber)
    {
      PacsStudy pacsStudy = new PacsStudy();
      pacsStudy.ColumnData.Add("study.accession_number", accessionNumber);
      GlobalStudyId globalStudyId = this.applicationModel.GetGlobalStudyId(pacsStudy);
      if (globalStudyId != null && globalStudyId.StudyUid != null)
        return PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId, ContextServerActions.additionalStudyAttributes);
      return null;
    }

    /// <summary>
    /// Joins the rows into one reply. Two rows give
    /// "patient_id=P1\P2&amp;accession_number=A1\A2&amp;study_uid=U1\U2&amp;status=S1\S2" as the
    /// third parameter and results such as "0\0" as the fourth. With no rows, the lists after each
    /// "=" are empty and the results string is empty.
    /// </summary>
    private void SendContextServerResponse(ArrayList responses, string message)
    {
      ContextServerActions.log.Debug("SendContextServerResponse: sending a response to a context server call");
      StringBuilder patientIds = new StringBuilder("patient_id=");
      StringBuilder accessionNumbers = new StringBuilder("&accession_number=");
      StringBuilder studyUids = new StringBuilder("&study_uid=");
      StringBuilder statuses = new StringBuilder("&status=");
      StringBuilder results = new StringBuilder();
      bool first = true;
      foreach (ContextServerActions.ContextServerResponse response in responses)
      {
        if (!first)
        {
          patientIds.Append("\\");
          accessionNumbers.Append("\\");
          studyUids.Append("\\");
          statuses.Append("\\");
          // The separator goes before every row except the first, so all five lists stay aligned
          // by position.
          results.Append("\\");
        }
        patientIds.Append(response.PatientId);
        accessionNumbers.Append(response.AccessionNumber);
        studyUids.Append(response.StudyUid);
        statuses.Append(response.Status);
        results.Append(response.GetResult());
        first = false;
      }
      string[] actionParameters = new string[4]
      {
        "STATUS",
        message,
        patientIds.ToString() + accessionNumbers.ToString() + studyUids.ToString() + statuses.ToString(),
        results.ToString()
      };
      this.contextServerAsyncWrapper.CallContextServer("DoAction", actionParameters);
    }

    /// <summary>
    /// Reports a failed request by echoing the raw inputs with an empty status and result "-1"; the
    /// message is the action name.
    /// </summary>
    private void SendContextServerError(string patientId, string accessionNumber, string studyUid, string message)
    {
      ContextServerActions.log.Debug("SendContextServerError: reporting an error with a context server call");
      string[] actionParameters = new string[4]{ "STATUS", message, "patient_id=" + patientId + "&accession_number=" + accessionNumber + "&study_uid=" + studyUid + "&status=", "-1" };
      this.contextServerAsyncWrapper.CallContextServer("DoAction", actionParameters);
    }

    /// <summary>
    /// Reads UIDs only from the context server "StudyId" value, resolves each through the
    /// application model, and adds them with priors without opening them. A UID whose resolution
    /// throws is logged and skipped.
    /// </summary>
    public void AddToWorkListWithPriors()
    {
      if (this.displayController == null)
      {
        ContextServerActions.log.ErrorFormat("{0}Could not add studies with priors - can't get to image area", "AddToWorkListWithPriors: ");
      }
      else
      {
        string studyUids = this.contextServerController.GetContextServerValue("StudyId");
        if (string.IsNullOrEmpty(studyUids))
        {
          ContextServerActions.log.ErrorFormat("{0}tried to add to worklist but study uid was missing", "AddToWorkListWithPriors: ");
          studyUids = "";
        }
        if (studyUids.Length == 0)
          return;
        string[] uids = studyUids.Split('\\');
        ContextServerActions.log.Debug("AddToWorkListWithPriors: adding studies: " + studyUids);
        ArrayList studyUidList = new ArrayList();
        foreach (string uid in uids)
        {
          PacsStudy study = new PacsStudy();
          study.GlobalStudyId.StudyUid = uid;
          try
          {
            study.GlobalStudyId = this.applicationModel.GetGlobalStudyId(study);
          }
          catch
          {
            ContextServerActions.log.ErrorFormat("{0}Unable to get study with UID {1}. Study UID will not be added to display list.", "AddToWorkListWithPriors: ", uid);
            continue;
          }
          studyUidList.Add(study.GlobalStudyId.StudyUid);
        }
        StudyOpenActions openAction = StudyOpenActions.DoNothing;
        if (ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.ViewerMode)
          openAction = StudyOpenActions.DoNothingVMode;
        List<PacsStudy> zmSorted;
        // The out list of studies added is received but not used here.
        this.displayController.AddStudyUidsAndPriorsToDisplayList(studyUidList, openAction, out zmSorted);
      }
    }

    /// <summary>
    /// Collects the UIDs whose studies are in DictationStarted or Approved status and publishes one
    /// StatusUpdateEvent that sets them to New; unknown UIDs and studies in other states are logged
    /// and skipped.
    /// </summary>
    public void RollbackInProgressStudy(string studyUid)
    {
      if (string.IsNullOrEmpty(studyUid))
      {
        ContextServerActions.log.ErrorFormat("{0}Tried to rollback a study in progress but study UID was missing", "RollbackInProgressStudy: ");
      }
      else
      {
        string[] uids = studyUid.Split('\\');
        ContextServerActions.log.Debug("RollbackInProgressStudy: rolling back studies: " + studyUid);
        List<PacsStudy> pacsStudyList = new List<PacsStudy>();
        foreach (string uid in uids)
        {
          StudyInfo studyByUid = this.applicationModel.GetStudyByUid(uid);
          if (studyByUid != null)
          {
            if (studyByUid.PacsStatus == PacsStudyStatus.DictationStarted || studyByUid.PacsStatus == PacsStudyStatus.Approved)
            {
              // The event study carries only the global id, taken from the StudyInfo found.
              PacsStudy pacsStudy = new PacsStudy();
              pacsStudy.GlobalStudyId = studyByUid.GlobalStudyId;
              pacsStudyList.Add(pacsStudy);
            }
            else
              ContextServerActions.log.Debug("RollbackInProgressStudy: study status is not dictation started");
          }
          else
            ContextServerActions.log.Debug("RollbackInProgressStudy: could not find study with UID: " + uid);
        }
        // Nothing is published when no study qualified.
        if (!pacsStudyList.Any<PacsStudy>())
          return;
        this.Publish<StatusUpdateEvent>(new StatusUpdateEvent(this, pacsStudyList, PacsStudyStatus.New));
      }
    }

    /// <summary>
    /// Replies GETUIDSBYPIDRESULT with the patient ID and two parallel backslash lists of accession
    /// numbers and study UIDs; an empty patient ID gets no reply at all.
    /// </summary>
    public void GetUidsByPid(string patientId)
    {
      if (string.IsNullOrEmpty(patientId))
      {
        ContextServerActions.log.ErrorFormat("{0}Tried to get a list of study UIDs by patient ID, but the patient ID was missing", "GetUidsByPid: ");
      }
      else
      {
        StringBuilder accessionNumbers = new StringBuilder();
        StringBuilder studyUids = new StringBuilder();
        ContextServerActions.log.Debug("GetUidsByPid: fetching studies for patient ID: " + patientId);
        StudyInfo[] studiesForPatient = this.applicationModel.GetStudiesForPatient(patientId);
        // When the model returns null, the reply is still sent with both lists empty.
        if (studiesForPatient != null)
        {
          bool first = true;
          foreach (StudyInfo studyInfo in studiesForPatient)
          {
            // A separator is added before every entry except the first, and null studies or
            // missing values leave an empty slot, so studies (U1, A1) and null give "U1\" and
            // "A1\" with positions kept aligned.
            if (!first)
            {
              studyUids.Append("\\");
              accessionNumbers.Append("\\");
            }
            first = false;
            if (studyInfo != null)
            {
              if (studyInfo.GlobalStudyId != null && studyInfo.GlobalStudyId.StudyUid != null)
                studyUids.Append(studyInfo.GlobalStudyId.StudyUid);
              else
                studyUids.Append("");
              if (studyInfo.Order != null && studyInfo.Order.AccessionNumber != null)
                accessionNumbers.Append(studyInfo.Order.AccessionNumber);
              else
                accessionNumbers.Append("");
            }
            else
            {
              studyUids.Append("");
              accessionNumbers.Append("");
            }
          }
        }
        string[] actionParameters = new string[4]
        {
          "GETUIDSBYPIDRESULT",
          patientId,
          accessionNumbers.ToString(),
          studyUids.ToString()
        };
        this.contextServerAsyncWrapper.CallContextServer("DoAction", actionParameters);
      }
    }

    /// <summary>
    /// Replies GETUIDBYACNRESULT with patient ID, accession number and study UID in that order;
    /// when no study is found, both patient ID and UID are empty strings.
    /// </summary>
    public void GetUidByAcn(string accessionNumber)
    {
      if (string.IsNullOrEmpty(accessionNumber))
      {
        ContextServerActions.log.ErrorFormat("{0}Tried to get uid by acn, but it was missing", "GetUidByAcn: ");
      }
      else
      {
        ContextServerActions.log.Debug("GetUidByAcn: fetching study for acn: " + accessionNumber);
        PacsStudy studyWithAccessionNumber = this.GetStudyWithAccessionNumber(accessionNumber);
        string studyUid = "";
        string patientId = "";
        if (studyWithAccessionNumber != null)
        {
          studyUid = studyWithAccessionNumber.GlobalStudyId.StudyUid ?? "";
          patientId = studyWithAccessionNumber.PatientId.PatientId ?? "";
        }
        else
          ContextServerActions.log.Debug("GetUidByAcn: could not find a study for acn: " + accessionNumber);
        string[] actionParameters = new string[4]
        {
          "GETUIDBYACNRESULT",
          patientId,
          accessionNumber,
          studyUid
        };
        this.contextServerAsyncWrapper.CallContextServer("DoAction", actionParameters);
      }
    }

    /// <summary>
    /// Both values are required, and a missing one produces no reply; otherwise it replies
    /// GETUIDBYPIDACNRESULT, with an empty UID when the model finds no study.
    /// </summary>
    public void GetUidsByPidAcn(string patientId, string accessionNumber)
    {
      if (string.IsNullOrEmpty(patientId) || string.IsNullOrEmpty(accessionNumber))
      {
        ContextServerActions.log.ErrorFormat("{0}Tried to get study UID by patient ID and accession number, but one or both were missing", "GetUidsByPidAcn: ");
      }
      else
      {
        ContextServerActions.log.Debug("GetUidsByPidAcn: fetching study for patient ID: " + patientId + ", accession number: " + accessionNumber);
        StudyInfo patientIdAndAccessionNumber = this.applicationModel.GetStudyByPatientIdAndAccessionNumber(patientId, accessionNumber);
        string studyUid = "";
        if (patientIdAndAccessionNumber != null)
          studyUid = patientIdAndAccessionNumber.GlobalStudyId.StudyUid;
        else
          ContextServerActions.log.Debug("GetUidsByPidAcn: could not find a study for patient ID: " + patientId + ", accession number: " + accessionNumber);
        string[] actionParameters = new string[4]
        {
          "GETUIDBYPIDACNRESULT",
          patientId,
          accessionNumber,
          studyUid
        };
        this.contextServerAsyncWrapper.CallContextServer("DoAction", actionParameters);
      }
    }

    /// <summary>
    /// One row of an AddToDisplayList reply, built from a found study or from the raw input values.
    /// SetResult must be called before the row is sent, since the result is written by
    /// SendContextServerResponse.
    /// </summary>
    private class ContextServerResponse
    {
      private ContextServerActions.ContextServerResponse.Results result;

      public string PatientId { get; private set; }

      public string AccessionNumber { get; private set; }

      public string StudyUid { get; private set; }

      public string Status { get; private set; }

      /// <summary>
      /// Reads the accession number from ColumnData, so it is present only if the study was loaded
      /// with that column; the status is sent as its database value.
      /// </summary>
      public ContextServerResponse(PacsStudy study)
      {
        this.StudyUid = study.GlobalStudyId.StudyUid;
        this.PatientId = study.PatientId.PatientId;
        this.AccessionNumber = study.ColumnData["study.accession_number"] as string;
        this.Status = PACSStudyStatusElement.GetElement(study.Status).DatabaseValue;
      }

      /// <summary>
      /// Used for inputs that matched no study, so the status sent is the database value of
      /// Unknown.
      /// </summary>
      public ContextServerResponse(string patientId, string accessionNumber, string studyUid)
      {
        this.StudyUid = studyUid;
        this.PatientId = patientId;
        this.AccessionNumber = accessionNumber;
        this.Status = PACSStudyStatusElement.GetElement(PacsStudyStatus.Unknown).DatabaseValue;
      }

      public void SetResult(ContextServerActions.ContextServerResponse.Results value)
      {
        this.result = value;
      }

      /// <summary>
      /// Casts the enum, so Good gives 0 and Bad gives 1 in the reply's results list.
      /// </summary>
      public int GetResult()
      {
        return (int) this.result;
      }

      public enum Results
      {
        Good,
        Bad,
      }
    }
  }
}

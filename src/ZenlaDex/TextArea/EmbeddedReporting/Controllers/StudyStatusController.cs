/*
 * Works out which PACS studies need a new study status after report editing or background
 * reporting, and hands them to the post-study controller as status update events. GetPacsStudies
 * is the shared step: it pairs study UIDs with report infos by index, prefers cached PacsStudy
 * objects and queues an exam-list report icon redraw on the UI thread. SetStudyStatusInImpax only
 * stores its event on the model, so FireStudyStatusChangedEvent has to follow to publish and clear
 * it. The background-reporting methods send at once, and SetStudyStatussesForEdit publishes an
 * Unknown reset and a derived status for two separate sets of exams.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;
using System.Linq;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    /// <summary>
    /// Instance methods read Model, PostStudyModel, TypedOrOnlineController and CurrentState from
    /// the base controller, while the static methods take what they need as arguments or from the
    /// TaskData, PacsStudyCache and ControllerRegistry singletons.
    /// </summary>
    public class StudyStatusController : AbstractEmbeddedReportingController
    {
        /// <summary>
        /// Matches UpdateExamList's signature so that method can re-invoke itself through the
        /// synchronizer when it is called off the UI thread.
        /// </summary>
        private delegate void DelegateUpdateExamList(int i, string[] studyUIDs, PacsStudy pacsStudy);

        /// <summary>
        /// Returns true only when one of the exams queued for the Unknown reset has the post-study
        /// model's StudyKey; ReportedExams is matched against allExams by StudyKey alone.
        /// </summary>
        public bool SetStudyStatussesForEdit(StudyReportInfo[] allExams, StudyReportInfo[] ReportedExams,
                                 ReportStatusCode reportStatus,
                                 DictationStatus dictStatus)
        {
            List<PacsStudy> studies = new List<PacsStudy>();
            List<PacsStudy> initialStudyStates = new List<PacsStudy>();

            PacsStudyStatus status; // new status to be set in Impax.
            // A cached study keeps its current status; the dictation and report codes below are
            // consulted only when the shown study is not in the cache.
            PacsStudy taskStudy = PacsStudyCache.GetInstance().GetPacsStudy(TaskData.Instance.ShownStudyInfo.GlobalStudyId);
            if (taskStudy != null)     // for example when this is not a real study, because there is no serviceid
                status = taskStudy.Status;
            else
            {
                // Example: Dictated with report Finalized or Printed gives Reported, with any
                // other report code Dictated; InProgress or Uploaded gives InProgress, Rejected
                // gives Rejected, and every other dictation code falls back to Dictated.
                if (dictStatus == DictationStatus.Dictated || dictStatus == DictationStatus.Dictated_Pending)
                {
                    switch (reportStatus)
                    {
                        case ReportStatusCode.Finalized:
                        case ReportStatusCode.Printed:
                            status = PacsStudyStatus.Reported;
                            break;
                        default:
                            status = PacsStudyStatus.Dictated;
                            break;
                    }
                }
                else if (dictStatus == DictationStatus.InProgress || dictStatus == DictationStatus.Uploaded)
                {
                    status = PacsStudyStatus.InProgress;
                }
                else if (dictStatus == DictationStatus.Rejected)
                {
                    status = PacsStudyStatus.Rejected;
                }
                else
                {
                    status = PacsStudyStatus.Dictated;
                }
            }

            // A key of zero is ignored by the isReportStudy test below, so an exam whose own key
            // is also zero does not count as a match.
            int ReportKey = this.Model.ReportKey;
            int DictationKey = this.Model.DictationKey;

            int studyKey = this.PostStudyModel.StudyKey;
            bool studyFound = false;

            foreach (StudyReportInfo current in allExams)
            {
                // Exams without a study UID are skipped and end up in neither list.
                if (string.IsNullOrEmpty(current.StudyUID))
                    continue;

                bool currentIsReported = false;

                // Duplicates in ReportedExams change nothing, because the flag can only turn true.
                foreach (StudyReportInfo reportedExam in ReportedExams)
                {
                    if (reportedExam.StudyKey == current.StudyKey)
                    {
                        currentIsReported = true;
                    }
                }

                // YOU 2010PRIORUID FIX
                // problem previously: 'currentIsReported' was 'true' only if YOU 2010 was selected
                // potential issue: if this does not work correctly in case somebody has YOU 1020, 
                // then maybe this 'isReportStudy' check needs to be turned off (the else-if below)
                bool isReportStudy = (ReportKey != 0 && current.ReportKey == ReportKey)
                                || (DictationKey != 0 && current.DictationKey == DictationKey);

                // Example with model ReportKey 7 and DictationKey 0: an exam with ReportKey 7 not
                // in ReportedExams goes to studies and is reset to Unknown; one with ReportKey 3
                // that is in ReportedExams goes to initialStudyStates; ReportKey 7 and reported,
                // or unrelated and unreported, lands in neither list.
                if (isReportStudy && !currentIsReported)
                {
                    // Built fresh from the UID and StudyKey instead of being looked up in
                    // PacsStudyCache, unlike GetPacsStudies.
                    PacsStudy study = new PacsStudy() { GlobalStudyId = new GlobalStudyId() { StudyUid = current.StudyUID, StudyRef = current.StudyKey } };
                    studies.Add(study);

                    if (current.StudyKey == studyKey)
                    {
                        studyFound = true;
                    }
                }
                else if (!isReportStudy)
                {
                    if (currentIsReported)
                    {
                        PacsStudy study = new PacsStudy() { GlobalStudyId = new GlobalStudyId() { StudyUid = current.StudyUID, StudyRef = current.StudyKey } };
                        initialStudyStates.Add(study);
                    }
                }
            }

            // Reset report studies to to initial study states
            ControllerRegistry.Instance.PostStudyController.Publish<StatusUpdateEvent>(new StatusUpdateEvent(ControllerRegistry.Instance.PostStudyController, studies, PacsStudyStatus.Unknown));

            // Published after the Unknown reset, and both events go out even when their lists are
            // empty; this one applies the status chosen at the top.
            ControllerRegistry.Instance.PostStudyController.Publish<StatusUpdateEvent>(new StatusUpdateEvent(ControllerRegistry.Instance.PostStudyController, initialStudyStates, status));

            return studyFound;
        }


        /// <summary>
        /// Sets  the Impax status for the studies belonging that need status udpates
        /// </summary>
        /// <param name="newStudyStatus"></param>
        public void SetStudyStatusInImpax(PacsStudyStatus newStudyStatus)
        {
            // Passes this controller's Model to the static overload, which does the work.
            StudyStatusController.SetStudyStatusInImpax(newStudyStatus, Model);
        }



        /// <summary>
        /// Sets  the Impax status for the studies belonging to the editing study uids
        /// </summary>
        /// <param name="newStudyStatus"></param>
        public static void SetStudyStatusInImpax(PacsStudyStatus newStudyStatus, EmbeddedReportingModel model)
        {
            // One PacsStudy per non-empty editing UID, paired by index with EditStudyReportInfo.
            List<PacsStudy> studyUidChanged = StudyStatusController.GetPacsStudies(model.EditingStudyUIDs, model.EditStudyReportInfo);
            // if an addendum is created, the studyUidChanged should be empty, no status update is needed anyway.

            if (ControllerRegistry.Instance.TypedOrOnlineController.IsAddendum)
                return;

            // Fallback when the editing UIDs yield no study: use the shown study's UID and look up
            // its StudyKey among the procedures of the same service request.
            if (studyUidChanged.Count == 0 && !string.IsNullOrEmpty(model.PostStudyModel.TaskData.ShownStudyId.IdText))
            {
                PacsStudy study = new PacsStudy();
                StudyReportInfo[] infos;
                model.PostStudyModel.GetProceduresForServiceRequest(out infos);

                string studyUID = model.PostStudyModel.TaskData.ShownStudyId.IdText;

                IEnumerable<int> studyKey = from info in infos
                                            where info.StudyUID == studyUID
                                            select info.StudyKey;

                // Example: procedures with key 11 for UID x and key 12 for UID y and shown UID y
                // give StudyRef 12; a shown UID absent from the procedures gives -1, and the first
                // match wins when a UID repeats.
                study.GlobalStudyId = new GlobalStudyId() { StudyUid = studyUID, StudyRef = studyKey.Count() > 0 ? studyKey.First() : -1 };
                studyUidChanged.Add(study);
            }

            // The event is only stored on the model, not published; with nothing to update, any
            // event already stored is left as it was.
            if (studyUidChanged.Count > 0)
                model.StatusUpdateEvent = new StatusUpdateEvent(ControllerRegistry.Instance.PostStudyController, studyUidChanged, newStudyStatus);
        }


        /// <summary>
        /// Publishes the event held in Model.StatusUpdateEvent, as stored by SetStudyStatusInImpax,
        /// when the model reports one pending.
        /// </summary>
        public void FireStudyStatusChangedEvent()
        {
            if (Model.HasPendingEvent)
            {
                // When the work list is active and the current state does not implement
                // INewOrEditable, the panes are flagged for a resize before the event goes out.
                if (this.TypedOrOnlineController.Context.ActiveWorkList)
                {
                    if (!(this.CurrentState is INewOrEditable))
                    {
                        XPanderSettings.Instance.MustResizePanes = true;
                    }
                }

                ControllerRegistry.Instance.PostStudyController.Publish<StatusUpdateEvent>(Model.StatusUpdateEvent);
                // Cleared after publishing, so the model no longer holds the event that was sent.
                Model.StatusUpdateEvent = null;
            }
        }


        /// <summary>
        /// Builds the study list the same way as the static SetStudyStatusInImpax, from the given
        /// model rather than this.Model, but fires a navigation application event straight away
        /// instead of storing a status update.
        /// </summary>
        public void FireBackgroundReportingServiceNavigationEvent(EmbeddedReportingModel model, PacsStudyStatus pacsStudyStatus)
        {

            List<PacsStudy> studyUidChanged = StudyStatusController.GetPacsStudies(model.EditingStudyUIDs, model.EditStudyReportInfo);
            // if an addendum is created, the studyUidChanged should be empty, no status update is needed anyway.

            if (ControllerRegistry.Instance.TypedOrOnlineController.IsAddendum)
                return;

            if (studyUidChanged.Count == 0 && !string.IsNullOrEmpty(model.PostStudyModel.TaskData.ShownStudyId.IdText))
            {
                PacsStudy study = new PacsStudy();
                StudyReportInfo[] infos;
                model.PostStudyModel.GetProceduresForServiceRequest(out infos);

                string studyUID = model.PostStudyModel.TaskData.ShownStudyId.IdText;

                IEnumerable<int> studyKey = from info in infos
                                            where info.StudyUID == studyUID
                                            select info.StudyKey;

                study.GlobalStudyId = new GlobalStudyId() { StudyUid = studyUID, StudyRef = studyKey.Count() > 0 ? studyKey.First() : -1 };
                studyUidChanged.Add(study);
            }

            if (studyUidChanged.Count > 0)
            {
                if (this.TypedOrOnlineController.Context.ActiveWorkList)
                {
                    if (!(this.CurrentState is INewOrEditable))
                    {
                        XPanderSettings.Instance.MustResizePanes = true;
                    }
                }


                // Nothing is fired for an addendum, or when the list is empty and there is no
                // shown study UID to fall back on.
                ControllerRegistry.Instance.PostStudyController.FireApplicationEvent(ControllerRegistry.Instance.PostStudyController,
                    new BackgroundReportingServiceNavigationEventArgs(studyUidChanged, pacsStudyStatus));

            }
        }


        /// <summary>
        /// Publishes a status update for every exam of the order whose ReportKey equals reportKey;
        /// a reportKey of zero or a failed procedure lookup leaves the list empty and nothing is
        /// published.
        /// </summary>
        public static void SetStudyStatusInImpaxForBackgroundReportingService(PacsStudyStatus newStudyStatus, int orderKey, int reportKey)
        {
            ArrayList origStudyInfos = new ArrayList();
            StudyReportInfo[] allStudyInfos;

            if (TaskData.Instance.GetProceduresForServiceRequest(orderKey, out allStudyInfos))
            {
                foreach (StudyReportInfo info in allStudyInfos)
                {
                    if (reportKey != 0 && info.ReportKey == reportKey)
                    {
                        origStudyInfos.Add(info);
                    }
                }
            }

            // A typed array and a UID array of the same length and order, because GetPacsStudies
            // pairs them by index.
            StudyReportInfo[] studyinfos = (StudyReportInfo[])origStudyInfos.ToArray(typeof(StudyReportInfo));
            string[] studyUIDs = new string[studyinfos.Length];

            for (int i = 0; i < studyinfos.Length; i++)
            {
                studyUIDs[i] = studyinfos[i].StudyUID;
            }

            List<PacsStudy> studyUidChanged = StudyStatusController.GetPacsStudies(studyUIDs, studyinfos);

            if (studyUidChanged.Count > 0)
            {
                StatusUpdateEvent studyEvent = new StatusUpdateEvent(ControllerRegistry.Instance.PostStudyController, studyUidChanged, newStudyStatus);
                // Both flags are set only on this path; the other methods publish or store their
                // events without them.
                studyEvent.IsBackgroundReporting = true;
                studyEvent.ForceUpdate = true;
                ControllerRegistry.Instance.PostStudyController.Publish<StatusUpdateEvent>(studyEvent);
            }
        }

        /// <summary>
        /// Creates new pacs studies based on given informations. If a pacs study is found in the cache, the found version is used.
        /// </summary>
        /// <param name="studyUIDs"></param>
        /// <param name="editStudyReportInfos"></param>
        /// <returns></returns>
        public static List<PacsStudy> GetPacsStudies(string[] studyUIDs, StudyReportInfo[] editStudyReportInfos)
        {
            // Precondition: editStudyReportInfos has at least as many entries as studyUIDs,
            // aligned by index, or the StudyKey read throws; a null or empty UID is skipped.
            List<PacsStudy> studyUidChanged = new List<PacsStudy>();

            for (int i = 0; i < studyUIDs.Length; i++)
            {
                if (!string.IsNullOrEmpty(studyUIDs[i]))
                {
                    // YOU 2010PRIORUID FIX
                    // comparing object references:
                    //      1.  'pacsStudy.GlobalStudyId.StudyRef' seems to get initialized as editStudyReportInfos[i].StudyKey
                    //      2.  'pacsStudyCache.GetInstance().GetPacsStudy()' may return an existing object from the cache
                    // case 'YOU is not 2010Prior'     -> 'StudyRef' of the found pacsStudy gets overwritten
                    // case 'YOU is 2010Prior'         -> 'StudyRef' of the found pacsStudy may remain different (but this seems OK as-is)
                    PacsStudy pacsStudy = new PacsStudy()
                    {
                        GlobalStudyId = new GlobalStudyId()
                        {
                            StudyUid = studyUIDs[i],
                            StudyRef = editStudyReportInfos[i].StudyKey
                        }
                    };

                    // use cached object, if possible
                    PacsStudy cachedPacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(pacsStudy.GlobalStudyId);
                    // The freshly built object is discarded in favour of the cached one, and this
                    // method does not copy the report info's StudyKey onto it.
                    if (cachedPacsStudy != null)
                        pacsStudy = cachedPacsStudy;

                    studyUidChanged.Add(pacsStudy);
                    // Called once per added study, each time with the full UID array.
                    UpdateExamList(i, studyUIDs, pacsStudy);
                }
            }

            return studyUidChanged;
        }

        /// <summary>
        /// Must run on the synchronizer's thread: off it, the method queues itself with BeginInvoke
        /// and returns at once, so the redraw may happen after GetPacsStudies has returned.
        /// </summary>
        private static void UpdateExamList(int i, string[] studyUIDs, PacsStudy pacsStudy)
        {
            if (TaskData.Instance.Synchronizer.InvokeRequired)
            {
                TaskData.Instance.Synchronizer.BeginInvoke(new DelegateUpdateExamList(UpdateExamList), new object[] { i, studyUIDs, pacsStudy });
                return;
            }

            // Redraws report icons for every UID in the array, not only the study at index i.
            ViewRegistry.Instance.StudyListView.ExamListControl.DrawReportIcon(studyUIDs);
        }
    }
}

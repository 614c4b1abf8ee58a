/*
 * Picks the next reporting state from the shared embedded reporting context. Conditions are
 * checked in a fixed priority order: a report queued in the background service cache, then an
 * active addendum, then report text by status, then the same user on another workstation, then
 * dictation bodies, then permission and report key checks. Nearly every branch returns a state
 * from FlyweightStateFactory for the context, and LockedState is the usual fallback. One branch
 * sets CurrentState itself, deletes the report and returns null, so callers must handle a null
 * result.
 */
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Models;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// Instantiates new states
    /// </summary>
    static class NextStateFactory
    {
        /// <summary>
        /// Read from the context on every access, so each check sees the model currently installed
        /// rather than a snapshot.
        /// </summary>
        private static EmbeddedReportingModel ReportingModel
        {
            get { return EmbeddedReportingContext.Instance.EmbeddedReportingModel; }
        }

        /// <summary>
        /// Write-only, used only by the branch that installs LockedState itself before returning
        /// null.
        /// </summary>
        private static AbstractApplicationState CurrentState
        {
            set { EmbeddedReportingContext.Instance.CurrentState = value; }
        }

        private static TypedOrOnlineController onlineController
        {
            get { return ControllerRegistry.Instance.TypedOrOnlineController; }
        }

        /// <summary>
        /// returns new AbstractApplicationState upon request
        /// </summary>
        /// <returns>new state</returns>
        public static AbstractApplicationState NewState()
        {
            EmbeddedReportingContext context = EmbeddedReportingContext.Instance;

            // The lock guards only the ContainsKey check. A report key still cached for the
            // background service wins over every later condition, including an active addendum.
            lock (ControllerRegistry.Instance.BackgroundServiceClientController.CachedBRSItems)
            if (ControllerRegistry.Instance.BackgroundServiceClientController.CachedBRSItems.ContainsKey(ReportingModel.ReportKey))
            {
                return FlyweightStateFactory<SentForBackgroundReportingServiceState>.GetFlyweight(context);
            }

            // active Addendum overrides the following report states
            if (TaskData.Instance.ShownReportInfo != null && TaskData.Instance.ShownReportInfo.OriginalReportDetails != null)
            {
                // An addendum shown on top of an original report overrides all the report and
                // dictation checks below.
                return FlyweightStateFactory<AddendumBaseState>.GetFlyweight(context);
            }

            if (ReportingModel.Report != null && ReportingModel.Report.Value != null)
            {
                // Finalized or sent-to-distribution reports become view-only validated only with a
                // study key and a positive report key. Otherwise they fall through to the checks
                // below.
                if ((ReportingModel.ReportStatus == ReportStatusCode.Finalized || ReportingModel.ReportStatus == ReportStatusCode.SentToDistributionService))
                {
                    if (ReportingModel.CurrentStudyKey != 0 && ReportingModel.ReportKey > 0)
                    {
                        return FlyweightStateFactory<ViewValidatedReportState>.GetFlyweight(context);
                    }
                }

                if ((ReportingModel.ReportStatus == ReportStatusCode.Locked))
                {
                    if (ReportingModel.CurrentStudyKey != 0 && ReportingModel.ReportKey > 0)
                    {
                        return FlyweightStateFactory<LockedState>.GetFlyweight(context);
                    }
                }

                
                // Any other non-New status with a study and a saved report key is viewable. A New
                // report, or one without those keys, still ends in LockedState.
                if (ReportingModel.ReportStatus != ReportStatusCode.New && ReportingModel.CurrentStudyKey != 0 && ReportingModel.ReportKey > 0)
                {
                    return FlyweightStateFactory<ViewReportState>.GetFlyweight(context);
                }

                return FlyweightStateFactory<LockedState>.GetFlyweight(context);
            }

            /* DO NOT USE report here, since there is no report yet,
             * even though the report key is accuired! */

            if (ReportingModel.IsSameUserViewingReportingStudyOnDifferentWorkStation)
            {
                return FlyweightStateFactory<LockedState>.GetFlyweight(context);
            }

            if (ReportingModel.Dictation != null && ReportingModel.Dictation.DictationBodies != null)
            {
                // Dictation bodies exist, but SpeechMagic is off, the dictation is still New, or
                // no study is selected, so editing is locked.
                if (ReportingModel.UseSpeechMagic == false || ReportingModel.Dictation.DictationStatus == DictationStatus.New
                    || ReportingModel.CurrentStudyKey == 0)
                {
                    return FlyweightStateFactory<LockedState>.GetFlyweight(context);
                }

                // Three bodies are treated as online addendum verification. For example, a Suspend
                // dictation opened by someone other than the author breaks out of the switch and
                // ends locked.
                if (ReportingModel.Dictation.DictationBodies.Length == 3)
                {
                    // online verification of addendum dictation
                    switch(ReportingModel.Dictation.DictationStatus)
                    {
                        case DictationStatus.Suspend:
                            if (ReportingModel.IsCurrentUserReportAuthor)
                            {
                                return FlyweightStateFactory<ViewSuspendedOnlineDictationState>.GetFlyweight(context);
                            }
                            break;
                        case DictationStatus.PendingCorrection:
                            if (ReportingModel.IsCurrentUserReportAuthor)
                            {
                                return FlyweightStateFactory<ViewPendingCorrectionOnlineDictationState>.GetFlyweight(context);
                            }

                            break;
                    }
                    return FlyweightStateFactory<LockedState>.GetFlyweight(context);
                }
                else
                {
                    // Any other body count is handed to the generic factory with the addendum and
                    // plain digital/offline dictation base state types.
                    return NextStateFactory<AbstractViewDigitalOrOfllineAddendumDictationState, AbstractViewDigitalOrOfflineDictationState>.NewState();
                }


            }
            else if (ReportingModel.ViewReportPermitted && ReportingModel.CurrentStudyKey != 0 && ReportingModel.ReportKey <= 0)
            {
                // in case of no report the NoReportState will now be used in background too, so editing will be prevented
                return FlyweightStateFactory<NoReportState>.GetFlyweight(context);
            }
            else if (ReportingModel.ViewReportPermitted && ReportingModel.CurrentStudyKey != 0 && ReportingModel.ReportKey > 0 && ReportingModel.Report != null && ReportingModel.IsCurrentUserReportAuthor)
            {
                // editing was started in one embedded system (same workstation same user), then changing studies quickly so
                // the backend did not have time to cancel the dictation
                CurrentState = FlyweightStateFactory<LockedState>.GetFlyweight(context);
                // Reaching here means a Report object exists but its Value is null, since text was
                // handled earlier. CurrentState is already Locked before the report is refilled
                // and deleted, and the null return signals that the state has been set.
                ControllerRegistry.Instance.TypedOrOnlineController.RefillStudyReportInfosOnEdit();
                ControllerRegistry.Instance.TypedOrOnlineController.DeleteReport(true);                    
                return null;
            }
            else
            {
                // Anything left, such as no view permission or no study key, ends locked.
                return FlyweightStateFactory<LockedState>.GetFlyweight(context);
            }
        }
    }
}

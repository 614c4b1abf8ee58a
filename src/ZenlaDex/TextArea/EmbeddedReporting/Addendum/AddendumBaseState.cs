/*
 * Chooses the state the embedded reporting addendum flow shows for the current study and the state
 * it moves to when the user edits. Enter reads the report, dictation and user flags on the
 * context's EmbeddedReportingModel, sets CurrentState to a shared flyweight view or locked state,
 * and then puts the controller into view mode. EditReport uses a static map keyed by the dictation
 * mode given at construction to pick a new-addendum state. ShowOriginalReportTab hands off to the
 * original report tab controller from the registry.
 */
using ZenlaDex.Clinical.Data;
using Report = ZenlaDex.Clinical.Data.Report;
using ZenlaDex.TextArea.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using System;
using System.Collections.Generic;


namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
    public class AddendumBaseState : StudyState
    {
        private readonly DictationMode dictationMode;

        /// <summary>
        /// Built once for the type and shared by every instance; Offline and Digital both lead to
        /// the same state type, and Undefined has no entry.
        /// </summary>
        private static readonly Dictionary<DictationMode, Type> transitionMap;

        static AddendumBaseState()
        {
            transitionMap = new Dictionary<DictationMode, Type>();
            transitionMap.Add(DictationMode.Typed, typeof(NewTypedAddendumState));
            transitionMap.Add(DictationMode.Online, typeof(NewOnlineAddendumDictationState));
            transitionMap.Add(DictationMode.Offline, typeof(AbstractNewDigitalOrOfllineAddendumDictationState));
            transitionMap.Add(DictationMode.Digital, typeof(AbstractNewDigitalOrOfllineAddendumDictationState));
        }

        public AddendumBaseState(AbstractContext context, DictationMode dictationMode)
            : base(context)
        {
            this.dictationMode = dictationMode;
        }

        /// <summary>
        /// States built with this constructor get Undefined, so EditReport on them only logs the
        /// event.
        /// </summary>
        public AddendumBaseState(AbstractContext context)
            : this(context, DictationMode.Undefined)
        {

        }

        public override void Enter()
        {
            // Editing is disabled before any branch runs; each branch below sets either a view
            // state or a locked state.
            TypedOrOnlineController.EditReportEnabled = false;

            // A report that has a value is checked before any dictation, so dictation is only
            // examined when there is no report value.
            if ((Context.EmbeddedReportingModel.Report != null) && Context.EmbeddedReportingModel.Report.Value != null)
            {
                // Needs both a nonzero study key and a positive report key; for example, a
                // Completed report always falls to the locked state.
                if ((Context.EmbeddedReportingModel.ReportStatus != Report.ReportStatusCode.Completed) &&
                    (Context.EmbeddedReportingModel.CurrentStudyKey != 0 && Context.EmbeddedReportingModel.ReportKey > 0))
                    // BUG 31771:Always allow the user to view the history(addendum) of an original report
                    CurrentState = FlyweightStateFactory<ViewAddendumState>.GetFlyweight(Context);
                else
                    CurrentState = FlyweightStateFactory<LockedState>.GetFlyweight(Context);
            }
            //There is case: Same user A opens a reporting study in Reporting work-station, then opens the same study in a second normal WS, then do "view as second opinioin", 
            //In this case, user A couldn't continue to add addendum for the reporting study any more.
            else if (Context.EmbeddedReportingModel.IsSameUserViewingReportingStudyOnDifferentWorkStation)
            {
                CurrentState = FlyweightStateFactory<LockedState>.GetFlyweight(Context);
            }
            else if (Context.EmbeddedReportingModel.Dictation != null && Context.EmbeddedReportingModel.Dictation.DictationBodies != null)
            {
                // The later branches are reached only with UseSpeechMagic on, a status other than
                // InDict, and a nonzero study key.
                if (!Context.EmbeddedReportingModel.UseSpeechMagic ||
                    Context.EmbeddedReportingModel.Dictation.DictationStatus == DictationStatus.InDict ||
                    ((Context.EmbeddedReportingModel.Dictation.DictationStatus == DictationStatus.Recorded ||
                    Context.EmbeddedReportingModel.Dictation.DictationStatus == DictationStatus.Transcribed) &&
                    !Context.EmbeddedReportingModel.UseSpeechMagic) ||
                    Context.EmbeddedReportingModel.CurrentStudyKey == 0)
                {
                    CurrentState = FlyweightStateFactory<LockedState>.GetFlyweight(Context);
                }
                else if (Context.EmbeddedReportingModel.Dictation.DictationBodies.Length == 3)
                {
                    CurrentState = FlyweightStateFactory<ViewOnlineAddendumDictationState>.GetFlyweight(Context);
                }
                else if (Context.EmbeddedReportingModel.CurrentDictationMode == DictationMode.Digital)
                {
                    CurrentState = FlyweightStateFactory<ViewDigitalAddendumDictationState>.GetFlyweight(Context);
                }
                else
                {
                    CurrentState = FlyweightStateFactory<ViewOfflineAddendumDictationState>.GetFlyweight(Context);
                }
            }
            else if (Context.EmbeddedReportingModel.ViewReportPermitted && Context.EmbeddedReportingModel.CurrentStudyKey != 0 &&
                Context.EmbeddedReportingModel.ReportKey > 0 && Context.EmbeddedReportingModel.IsCurrentUserReportAuthor)
            {
                // The report author with view permission is locked, then the report info is
                // refilled before DeleteReport is called, in that order.
                CurrentState = FlyweightStateFactory<LockedState>.GetFlyweight(Context);
                //BUG 31486 When GOTO addendum of original report and exit view mode, the original report content areas will keep showing the previous content.
                //Should refill report info to the control
                TypedOrOnlineController.RefillStudyReportInfosOnEdit();
                TypedOrOnlineController.DeleteReport(true);
            }
            else
            {
                CurrentState = FlyweightStateFactory<LockedState>.GetFlyweight(Context);
            }

            // Runs after every branch, so Enter always leaves the controller in view mode.
            AbstractApplicationState.TypedOrOnlineController.SetViewMode();
        }

        public override void EditReport(EditReportEvent @event)
        {
            LogEvent(@event);
            // Without this check, a mode missing from the map, such as Undefined, would throw on
            // lookup; here it leaves CurrentState unchanged.
            if (transitionMap.ContainsKey(dictationMode))
            {
                // Uses the factory overload that takes a Type, because the target state comes from
                // the map at run time.
                CurrentState = FlyweightStateFactory.GetFlyweight(transitionMap[dictationMode], Context);
            }
        }

        public override void ShowOriginalReportTab(ShowOriginalReportTabEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.OriginalReportTabController.ShowOriginalReportTab();
        }

        internal AddendumController AddendumController
        {
            get
            {
                return Context.AddendumController;
            }
        }
    }
}

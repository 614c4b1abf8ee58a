/*
 * Switches the embedded reporting area between the original report and its addendum.
 * ShowOriginalReportTab turns the shown report, or its original details, into a DisplayStudyEvent
 * through BuildDisplayStudyEvent. It loads that event into the model through the typed-or-online
 * controller and lets the report display controller show the prior report or dictation.
 * ShowAddendumTab reverses this: it either reloads the shown report and moves to the prior-viewing
 * state, or returns to a saved deep history state. Both read TaskData.Instance.ShownReportInfo and
 * the shared Model, and the last three methods forward addendum tab calls to the post-study view.
 */
using System;
using System.Text;
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
	public class OriginalReportTabController : Controllers.AbstractEmbeddedReportingController
    {
       public void ShowOriginalReportTab()
        {
            DisplayStudyEvent dse = null;

            // Nothing at all happens unless the addendum tab is visible.
            if (TextArea.Views.ViewRegistry.Instance.PostStudyView.IsAddendumTabVisible()) 
            {
                ReportInfo ri = TaskData.Instance.ShownReportInfo;
                if (ri != null && ri.OriginalReportDetails != null)
                {
                    // In both branches the state advances before the model is reloaded; when ri is
                    // null neither happens, dse stays null, and only the sign-off buttons and the
                    // view below are touched.
                    this.CurrentState = OriginalReportOrPriorStateFactory.GetNextState();
                    dse = BuildDisplayStudyEvent(ri.OriginalReportDetails);
                }
                else if(ri != null)
                {
                    this.CurrentState = OriginalReportOrPriorStateFactory.GetNextState();
                    // With no separate original details, the shown report itself is rebuilt.
                    dse = this.BuildDisplayStudyEvent(ri);
                }
                if (dse != null)
                {
                    this.TypedOrOnlineController.SetPriorStudyDataOnModel(dse);
                    // Display priority is a prior report first, then a dictation with at least one
                    // body; otherwise the label becomes new report and the display mode is
                    // cleared.
                    if (this.Model.PriorReport != null)
                    {
                        Controllers.ControllerRegistry.Instance.ReportDisplayController.DisplayPriorReportFromModel(false);
                        this.TypedOrOnlineController.EditReportText = LR.GetString("LR_EDIT_REPORT");

                    }
                    else if (this.Model.PriorDictation != null
                        && this.Model.PriorDictation.DictationBodies != null && this.Model.PriorDictation.DictationBodies.Length > 0)
                    {
                        Controllers.ControllerRegistry.Instance.ReportDisplayController.DisplayPriorDictationFromModel();
                        this.TypedOrOnlineController.EditReportText = LR.GetString("LR_EDIT_REPORT");
                    }
                    else
                    {
                        this.TypedOrOnlineController.EditReportText = LR.GetString("LR_NEW_REPORT");
                        Controllers.ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.None;

                    }

                    //BRST := Report is not signed -> can't preform BRST
                    bool brstPossible = (this.Model.PriorReport != null && Model.PriorReportStatusCode == Clinical.Data.Report.ReportStatusCode.Finalized);

                    // brstPossible is true only for a finalized prior report, so a dictation alone
                    // or an unfinalized report gives false.
                    Controllers.ControllerRegistry.Instance.ReportDisplayController.SetReportDisplayMode(this.Model.PriorDictationMode, brstPossible);
                }

                this.TypedOrOnlineController.HideSignOffButtons();
                
                // The sent-for-BRS message is hidden only when the view was hidden and is being
                // shown now; an already visible view keeps its message as it is.
                if (!TextArea.Views.ViewRegistry.Instance.EmbeddedReportingView.Visible)
                {
                    TextArea.Views.ViewRegistry.Instance.EmbeddedReportingView.Visible = true;
                    TextArea.Views.ViewRegistry.Instance.PostStudyView.SentForBRSMessageVisible = false;
                }
            }
        }
        
        public void ShowAddendumTab()
        {

            AbstractApplicationState aas = EmbeddedReportingContext.Instance.CurrentState;
            // This type is tested first, so it takes this branch even if it also derives from the
            // abstract state tested below; ShownReportInfo is used without a null check, so it
            // must be set when this state is current.
            if(aas is ViewOriginalReportTabWhileInPriorState)
            {
                DisplayStudyEvent dse = this.BuildDisplayStudyEvent(TaskData.Instance.ShownReportInfo);                
                this.TypedOrOnlineController.SetPriorStudyDataOnModel(dse);
                if (this.Model.PriorReport != null)
                {
                    Controllers.ControllerRegistry.Instance.ReportDisplayController.SetReportDisplayMode(this.Model.PriorDictationMode,false);
                    Controllers.ControllerRegistry.Instance.ReportDisplayController.DisplayPriorReportFromModel(false);
                }
                else if (this.Model.PriorDictation != null)
                {
                    // Unlike ShowOriginalReportTab, this branch sets the mode on the view directly
                    // and requires no dictation bodies.
                    this.View.ReportDisplayMode = ReportDisplayMode.PriorOfflineAndDictationNoReport;
                    Controllers.ControllerRegistry.Instance.ReportDisplayController.DisplayPriorDictationFromModel();
                }
                ViewPriorState vps = Infrastructure.FlyweightStateFactory<ViewPriorState>.GetFlyweight(EmbeddedReportingContext.Instance);
                EmbeddedReportingContext.Instance.CurrentState = vps;
                // aas still holds the state read at the top, so the deep history of the state
                // being left carries over to the new ViewPriorState.
                vps.DeepHistoryState = (aas as ViewOriginalReportTabWhileInPriorState).DeepHistoryState;
            }
            else if(aas is AbstractViewOriginalReportTabOrPriorState)
            {
                (aas as AbstractViewOriginalReportTabOrPriorState).DoTransitionToDeepHistoryState();
            }

        }

        /// <summary>
        /// Copies six fields into a new ReportInfo and pairs it with the current study key, the
        /// shown study UID and the container's dictation details; a null argument throws at the
        /// first field read.
        /// </summary>
        private DisplayStudyEvent BuildDisplayStudyEvent(Clinical.Data.Report.ReportDetailsContainer shownReportInfo)
        {
            ReportInfo ri = new ReportInfo();
            ri.ReportBody = shownReportInfo.ReportBody;
            ri.ReportAuthor = shownReportInfo.ReportAuthor;
            ri.ReportRef = shownReportInfo.ReportRef;
            ri.DictationMode = shownReportInfo.DictationMode;
            ri.Comment = shownReportInfo.Comment;
            ri.ReportResponsible = shownReportInfo.ReportResponsible;

            DisplayStudyEvent dse = new DisplayStudyEvent(this, 
                EventArgs.Empty, 
                Model.CurrentStudyKey, 
                TaskData.Instance.ShownStudyUid, 
                ri, 
                shownReportInfo.DictationDetails,
                true, 
                false);

            return dse;
        }

        /// <summary>
        /// These three methods only forward to the post-study view and change no state or model.
        /// </summary>
        public void ShowAddendumTabPage()
        {
            ZenlaDex.TextArea.Views.ViewRegistry.Instance.PostStudyView.ShowAddendumTabPage();
        }

        public void RemoveAddendumTabPage()
        {
            ZenlaDex.TextArea.Views.ViewRegistry.Instance.PostStudyView.RemoveAddendumTabPage();
        }

        public void HideAddendumTab()
        {
            ZenlaDex.TextArea.Views.ViewRegistry.Instance.PostStudyView.HideAddendumTab();
        }
    }
}

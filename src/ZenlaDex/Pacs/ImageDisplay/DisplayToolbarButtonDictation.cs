using ZenlaDex.Framework;
using log4net;
using ZenlaDex.VoiceReporting.Integration;
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;
using System.Windows.Forms;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Executes a query for studies that include a given patient.
    /// </summary>
    internal class QueryForPatientStudies : IQueryForPatientStudies
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.QueryForPatientStudies");

        private PatientIdentifier patientId = new PatientIdentifier("");
        private List<PacsStudy> patientList = new List<PacsStudy>();

        /// <summary>
        /// Queries the database for a list of studies that include the
        /// given patient. Returns the result of that query
        /// </summary>
        /// <param name="pid">Identifier for the patient</param>
        /// <returns>A list of pacs studies for this patient</returns>
        public List<PacsStudy> GetPacsStudies(PatientIdentifier pid)
        {
            return GetPacsStudies(pid,false);
        }

        /// <summary>
        /// Queries the database for a list of studies that include the
        /// given patient. Returns the result of that query
        /// </summary>
        /// <param name="pid">Identifier for the patient</param>
        /// <param name="force">Executes the query even if this patient has already been queried</param>
        /// <returns>A list of pacs studies for this patient</returns>
        public List<PacsStudy> GetPacsStudies(PatientIdentifier pid, bool force)
        {
            log.Debug("GetPacsStudies(): querying for patient (GPI:PID): (" + pid.GlobalPatientId + ":" + pid.PatientId + "), force: " + force.ToString(System.Globalization.CultureInfo.InvariantCulture));
            bool startQuery = false;
            // Only an equal identifier can reuse the cached list; a different patient always
            // triggers a new query.
            if (patientId.Equals(pid))
            {
                log.Debug("GetPacsStudies(): we have already queried for this patient");
                // A cached but empty result is never trusted, so a patient with no open studies is
                // queried again on every call.
                if (patientList.Count == 0)
                {   // we have already queried, but have nothing - this means over-all patient query has nothing for us, too
                    log.Debug("GetPacsStudies(): we don't have any results for this patient - going to query");
                    startQuery = true;
                }
            }
            else
            {
                log.Debug("GetPacsStudies(): different patient - going to query");
                startQuery = true;
            }

            // Force overrides the cache check in every case, including a repeated patient with
            // results.
            if (force)
            {
                startQuery = true;
            }

            if (startQuery)
            {   // ok, go for it
                string whereClause;
                // The global patient id wins when present; the local patient id is used only when
                // the global id is empty.
                if (pid.GlobalPatientId != "")
                    whereClause = "patient.global_patient_id = \"" + QuoteValue(pid.GlobalPatientId) + "\"";
                else
                    whereClause = "patient.patient_id = \"" + QuoteValue(pid.PatientId) + "\"";

                // Only studies with status N, t or d are returned, so studies in any other status
                // never appear in the list.
                whereClause += " AND (study.status = \"N\" OR study.status = \"t\" OR study.status = \"d\")";

                List<PacsStudy> results = PacsStudyCache.GetInstance().GetPacsStudies(whereClause, PacsStudy.StudyQueryAttributes);

                log.Debug("GetPacsStudies(): found: " + results.Count + " studies");
                // The identifier and list are replaced together, so the cache always describes the
                // last patient queried.
                this.patientId = pid;
                this.patientList = results;
            }

            // The caller gets the cached list object itself, not a copy, so changes to it alter
            // what later calls return.
            return this.patientList;
        }

        /// <summary>
        /// Escapes double quotes so that a value can be placed inside a quoted literal.
        /// </summary>
        private static string QuoteValue(string value)
        {
            // Doubling each double quote keeps the value inside its quoted literal; a null value
            // becomes an empty literal.
            return value == null ? "" : value.Replace("\"", "\"\"");
        }
    }


    /// <summary>
    /// DisplayToolbarButtonDictation is a sub-class of DisplayToolbarButton to create Dictation buttons on the
    /// nav toolbar.
    /// </summary>
    public class DisplayToolbarButtonDictation : DisplayToolbarButton
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.DisplayToolbarButtonDictation");

        /// <summary>
        /// The order of these values matters: IsContextStudyDictated treats every index from
        /// RadDictationCompletedTalk upward as dictated, so a new value inserted before it shifts
        /// that boundary.
        /// </summary>
        private enum DictationFeatureStates : long
        {
            /// <summary>
            /// Index 0 is the unknown state; UpdateButtonState disables the button whenever the
            /// feature is at 0.
            /// </summary>
            DictationStatusUnknown = 0,
            MultiPlusDictateNewTalk,
            MultiPlusDictateNew,
            MultiStudyDictateNewTalk,
            MultiStudyDictateNew,
            RadDictationNewTalk,
            RadDictationNew,
            RadDictationStartedTalk,
            RadDictationStarted,
            TraineeDictationStartedTalk,
            TraineeDictationStarted,
            RadDictationCompletedTalk,
            RadDictationCompleted,
            TraineeDictationCompletedTalk,
            TraineeDictationCompleted,
            InterpretationTranscribedTalk,
            InterpretationTranscribed,
            InterpretationApprovedTalk,
            InterpretationApproved
        }

        private readonly DisplayToolbarButtonDictationMenu dictationMenu;
        private bool inSyncWithTalk = false;
        private bool inSyncWithTalkVA = false;
        private PacsStudy m_contextStudy = null;    // the displayed PACS study
        protected List<PacsStudy> m_availableStudies = new List<PacsStudy>();
        private bool isDictationEnabled = true;     //is dictation intelligence enabled
        private readonly bool showContextMenu = true;
        private bool talkReportingMode = true;      //default to Talk reporting

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="buttonFactory">the owning DisplayButtonFactory instance</param>
        /// <param name="featureState">the FeatureState this button will represent</param>
        /// <param name="screen">which display screen the button is on</param>
        public DisplayToolbarButtonDictation(DisplayButtonFactory buttonFactory, FeatureState featureState, int screen)
            : base(buttonFactory, featureState, screen)
        {
            this.MouseDown += new MouseEventHandler(DisplayToolbarButtonDictation_MouseDown);
            // Only the talk facility turns on Talk reporting mode; every other configured facility
            // turns it off.
            if (ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility == TextAreaGuiConfiguration.TaReportingFacilities.Talk)
                talkReportingMode = true;
            else
                talkReportingMode = false;

            // If embedded mode and VA then hide the voice editor button
            if (ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility == TextAreaGuiConfiguration.TaReportingFacilities.TextArea) // embedded mode
            {
                showContextMenu = false;
            }

            dictationMenu = new DisplayToolbarButtonDictationMenu(talkReportingMode);
            dictationMenu.stateChangedEvent += new DisplayToolbarButtonDictationMenu.StateChangedEvent(dictationMenu_stateChangedEvent);
            Controller.VADictationUpdate += Controller_VADictationUpdate;
            if (talkReportingMode)
            {
                // The sync, show/hide and correctionist events are wired only in Talk mode, so in
                // other modes those menu items reach no handler here.
                dictationMenu.syncWithTalkEvent += new DisplayToolbarButtonDictationMenu.SyncWithTalkEvent(dictationMenu_syncWithTalkEvent);
                dictationMenu.syncIntoTalkEvent += new DisplayToolbarButtonDictationMenu.SyncIntoTalkEvent(dictationMenu_syncIntoTalkEvent);
                dictationMenu.showHideReportingFacilityEvent += new DisplayToolbarButtonDictationMenu.ShowHideReportingFacilityEvent(dictationMenu_showHideReportingFacilityEvent);
                dictationMenu.sendToCorrectionist += new DisplayToolbarButtonDictationMenu.SendToCorrectionist(dictationMenu_sendToCorrectionist);
            }
        }

        /// <summary>
        /// Method to call the Showhide reporting facility
        /// </summary>        
        public void OnShowHideReportingFacility()
        {
            this.ParentToolbar.OnShowHideReportingFacility();
        }

        /// <summary>
        /// Method to call the Sync Pacs to Reporting List
        /// </summary>        
        public void OnSyncWithTalk()
        {
            this.ParentToolbar.OnSyncPacsToReportingList();
        }

        /// <summary>
        /// Method to call the Sync Reporting list to Pacs
        /// </summary>
        public void OnSyncIntoTalk()
        {
            this.ParentToolbar.OnSyncReportingListToPacs();
        }

        /// <summary>
        /// Method to call the Send to Correctionist 
        /// </summary>
        public void OnSendToCorrectionist()
        {
            this.ParentToolbar.OnSendToCorrectionist();
        }

        /// <summary>
        /// GetSelectedStudies returns the list of currently selected studies if any.
        /// </summary>
        /// <returns>list of currently selected studies</returns>
        public List<PacsStudy> GetSelectedStudies()
        {
            return dictationMenu.GetSelectedStudies();
        }

        /// <summary>
        /// GetStudyCount returns the number of studies.
        /// </summary>
        /// <returns>returns the number of studies</returns>
        public int GetStudyCount()
        {
            return dictationMenu.GetStudyCount();
        }

        /// <summary>
        /// Initializes the menu to empty lists.
        /// </summary>
        public void InitializeMenu()
        {
            dictationMenu.ClearStudyLists();
            UpdateUI();
        }

        /// <summary>
        /// The clean-up method for all dispose methods.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing the context study first leaves the menu with a null context before the
                // handlers are detached; a null value skips InitializeMenu.
                this.ContextStudy = null;
                if (dictationMenu != null)
                {
                    dictationMenu.syncWithTalkEvent -= dictationMenu_syncWithTalkEvent;
                    dictationMenu.syncIntoTalkEvent -= dictationMenu_syncIntoTalkEvent;
                    dictationMenu.showHideReportingFacilityEvent -= dictationMenu_showHideReportingFacilityEvent;
                    dictationMenu.sendToCorrectionist -= dictationMenu_sendToCorrectionist;
                    // This static-style controller event is detached only when the menu exists,
                    // which the constructor always guarantees.
                    Controller.VADictationUpdate -= Controller_VADictationUpdate;

                    this.MouseDown -= DisplayToolbarButtonDictation_MouseDown;
                    dictationMenu.stateChangedEvent -= dictationMenu_stateChangedEvent;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Query the PACS for the given patient, then examine the results to find out if the primary study is included in those results but with a different status.
        /// </summary>
        public bool StudiesNeedUpdate(PacsStudy study, PacsStudyStatus status)
        {
            List<PacsStudy> l;
            // The lock is taken on the list instance itself, the same object the setter and
            // UpdateUI lock, so the list must never be reassigned.
            lock (l = m_availableStudies)
            {
                foreach (PacsStudy st in m_availableStudies)
                {
                    // A matching study whose status differs from the given status means the cached
                    // list is out of date.
                    if (st.GlobalStudyId == study.GlobalStudyId && st.Status != status)
                    {
                        return true;
                    }
                }

                // A new_study for the same patient that is not in the list also needs an update;
                // a button with no context study has no patient to compare.
                return (m_contextStudy != null && m_contextStudy.PatientId.Equals(study.PatientId) && status == PacsStudyStatus.New);   // ...real new study, not in our DB yet
            }
        }
        /// <summary>
        /// UpdateUI sets up the display to show a list of studies derived from
        /// the current context study.
        /// </summary>
        private void UpdateUI()
        {
            // A button not yet placed on a nav toolbar cannot read its sync state, so the update
            // is deferred.
            if (ParentToolbar == null)                             // no assigned toolbar, yet, so skip this one for now
                return;

            inSyncWithTalk = ParentToolbar.ContextIsInTalk;

            // The menu list is refreshed only for new studies, where several studies may be
            // dictated together.
            if (ContextStudy?.Status == PacsStudyStatus.New)
            {
                lock (m_availableStudies)
                {
                    dictationMenu.SetContext(m_availableStudies);
                }
            }
            UpdateButtonState();
        }

        /// <summary>
        /// _UpdateButtonState_ is a public method the update the button.
        /// </summary>
        public void UpdateButtonState()
        {

            // The state index must be recomputed first, because both the zero check and the
            // dictated check read it.
            UpdateFeatureState();

            if (Feature.StateIndex == 0)
            {
                Feature.Enabled = false;
                return;
            }

            if (m_contextStudy != null)
            {
                // Studies whose state is at or past the completed range stay disabled even when
                // dictation is otherwise allowed.
                if (IsContextStudyDictated())
                {
                    Feature.Enabled = false;
                }
                else // It is in progress (AND not completed yet)
                {
                    Feature.Enabled = isDictationEnabled;
                }
            }
        }

        /// <summary>
        /// The setter for a list of PacsStudy objects to show on the
        /// dictation menu.
        /// </summary>
        public List<PacsStudy> AvailableStudies
        {
            set
            {
                lock (m_availableStudies)
                {
                    // We're inside a try block, so we don't have to worry about unlocking
                    m_availableStudies.Clear();
                    // The contents are copied into the existing list rather than replacing it, so
                    // the lock object stays the same.
                    m_availableStudies.AddRange(value);
                }
            }
        }

        /// <summary>
        /// The property to reference if Talk or VoiceAssistant is the current mode
        /// </summary>
        public bool TalkReportingMode
        {
            set
            {
                talkReportingMode = value;
            }
            get
            {
                return talkReportingMode;
            }
        }

        /// <summary>
        /// The parent nav toolbar that holds this button.
        /// </summary>
        public DisplayStudyNavToolbar ParentToolbar
        {
            get
            {
                // This is null whenever the button is not hosted directly on a
                // DisplayStudyNavToolbar.
                DisplayStudyNavToolbar navToolbar = this.Parent as DisplayStudyNavToolbar;
                return navToolbar;
            }
        }


        /// <summary>
        /// The current open study, so that we can query the
        /// database for other studies for this patient.
        /// </summary>
        public PacsStudy ContextStudy
        {
            set
            {
                m_contextStudy = value;

                if (dictationMenu != null)
                    dictationMenu.ContextStudy = value;

                // Setting null only clears the reference; a non-null study rebuilds the menu and
                // the button state.
                if (value != null)
                    InitializeMenu();
            }
            get
            {
                return m_contextStudy;
            }
        }

        /// <summary>
        /// Tells the menu whether or not the current context study is shown in talk.
        /// </summary>
        public bool ContextIsInTalk
        {
            set
            {
                inSyncWithTalk = value;
                UpdateButtonState();
            }
            get
            {
                return inSyncWithTalk;
            }
        }

        /// <summary>
        /// mouse down event (for pops-up context menu)
        /// </summary>
        private void DisplayToolbarButtonDictation_MouseDown(object sender, MouseEventArgs e)
        {
            if ((showContextMenu) && e.Button == MouseButtons.Right && dictationMenu != null)
            {
                //Compute the location the menu should appear at
                Rectangle bounds = this.RectangleToScreen(this.ClientRectangle);
                // The menu opens at the button's bottom-right corner in screen coordinates.
                int menuX = bounds.X + this.Width;
                int menuY = bounds.Y + this.Height;
                // Only show menu if we have a menu to show
                if (dictationMenu.WillYouShowAMenu || talkReportingMode)
                {
                    // The cursor is moved 10 pixels inside the menu's top-left corner so it lands
                    // over the menu.
                    Cursor.Position = new System.Drawing.Point(menuX + 10, menuY + 10);
                    dictationMenu.Show(new System.Drawing.Point(menuX, menuY));
                }
            }
        }

        /// <summary>
        /// Public version of the mouse down event
        /// </summary>
        /// <param name="args"></param>
        public override void HandleMouseDown(MouseEventArgs args)
        {
            this.DisplayToolbarButtonDictation_MouseDown(this, args);
        }

        /// <summary>
        /// Reset button state whenever the state changes
        /// </summary>
        /// <param name="sender"></param>
        private void dictationMenu_stateChangedEvent(Object sender)
        {
            UpdateButtonState();
        }

        private void dictationMenu_syncWithTalkEvent(Object sender)
        {
            OnSyncWithTalk();
        }

        private void dictationMenu_syncIntoTalkEvent(Object sender)
        {
            OnSyncIntoTalk();
        }

        private void dictationMenu_showHideReportingFacilityEvent(Object sender)
        {
            OnShowHideReportingFacility();
        }

        private void dictationMenu_sendToCorrectionist(Object sender)
        {
            OnSendToCorrectionist();
        }

        /// <summary>
		/// This method/event handler is called when the reporting system status changes
		/// (DN_READY / DN_QUEUE_FULL / DN_NOT_READY)
		/// </summary>
        public override void OnFeatureStateChange()
        {
            // Dictation rights and readiness take priority over the state from the reporting
            // system, so a disabled button stays disabled.
            if (Feature.Enabled && (isDictationEnabled == false))
            {
                Feature.Enabled = false;
                return;
            }

            // A dictated study stays disabled whatever reporting system status arrives.
            if (Feature.Enabled && IsContextStudyDictated())
            {
                Feature.Enabled = false;
                return;
            }

            base.OnFeatureStateChange(); // Other wise 
        }

        private void Controller_VADictationUpdate(bool value)
        {
            // The VA flag affects only the new single-study and started states in
            // UpdateFeatureState.
            inSyncWithTalkVA = value;
            UpdateUI();
        }

        private bool IsContextStudyDictated()
        {
            if (m_contextStudy != null)
            {
                // This compares against the enum order: for example, index 11
                // (RadDictationCompletedTalk) and all later states count as dictated.
                if (Feature.StateIndex >= (int)DictationFeatureStates.RadDictationCompletedTalk)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Updates the feature state depending on varioous situations as to whether study is in Talk,
        /// Voice status, number of studies selected for reporting
        /// </summary>
        private void UpdateFeatureState()
        {
            // If you are not a radiologist, resident or not authorized, don't allow voice editing
            if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", ContextStudy?.GlobalStudyId) ||
                LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", ContextStudy?.GlobalStudyId))
            {
                // Text area mode enables dictation regardless of dictation system readiness; other
                // modes depend on it.
                if (ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility == TextAreaGuiConfiguration.TaReportingFacilities.TextArea) // VA
                {
                    isDictationEnabled = true;
                }
                else // Talk or embedded mode
                {
                    if (!ApplicationConfiguration.dictationSystemReady)
                    {
                        isDictationEnabled = false;
                    }
                    else
                    {
                        isDictationEnabled = true;
                    }
                }
            }
            else
            {
                isDictationEnabled = false;
            }

            // Several selected studies choose the MultiPlus states; several available studies with
            // a single selection choose the MultiStudy states.
            bool multiSelect = (dictationMenu.GetSelectedStudies().Count > 1);
            bool multiStudy = (dictationMenu.GetStudyCount() > 1);

            // Studies on CD fall into the unknown state, which disables the button.
            if (m_contextStudy != null && !m_contextStudy.StudyIsOnCD)
            {
                switch (m_contextStudy.Status)
                {
                    case PacsStudyStatus.New: // New study || Dictation new

                        if (multiStudy)
                        {
                            if (multiSelect)
                            {
                                if (inSyncWithTalk)
                                {
                                    this.Feature.StateIndex = (int)DictationFeatureStates.MultiPlusDictateNewTalk;
                                }
                                else
                                {
                                    this.Feature.StateIndex = (int)DictationFeatureStates.MultiPlusDictateNew;
                                }
                            }
                            else
                            {
                                if (inSyncWithTalk)
                                {
                                    this.Feature.StateIndex = (int)DictationFeatureStates.MultiStudyDictateNewTalk;
                                }
                                else
                                {
                                    this.Feature.StateIndex = (int)DictationFeatureStates.MultiStudyDictateNew;
                                }
                            }
                        }
                        else
                        {
                            // Only the single-study and started cases also consider VA sync; the
                            // multi-study and later states check only Talk sync.
                            if (inSyncWithTalk || inSyncWithTalkVA)
                            {
                                this.Feature.StateIndex = (int)DictationFeatureStates.RadDictationNewTalk;
                            }
                            else
                            {
                                this.Feature.StateIndex = (int)DictationFeatureStates.RadDictationNew;
                            }
                        }

                        break;

                    case PacsStudyStatus.DictationStarted: // Dictation Started

                        // if study NOT in Talk -> have to sync before start
                        // There is no state where we need to get to Dictation Started from new state

                        if ((inSyncWithTalk || inSyncWithTalkVA))
                        {
                            this.Feature.StateIndex = (int)DictationFeatureStates.RadDictationStartedTalk;
                        }
                        else
                        {
                            this.Feature.StateIndex = (int)DictationFeatureStates.RadDictationStarted;
                        }
                        break;

                    case PacsStudyStatus.Dictated: // Dictation completed

                        if (inSyncWithTalk)
                        {
                            this.Feature.StateIndex = (int)DictationFeatureStates.TraineeDictationStartedTalk;
                        }
                        else
                        {
                            this.Feature.StateIndex = (int)DictationFeatureStates.TraineeDictationStarted;
                        }
                        break;

                    case PacsStudyStatus.Reported: // Interpretation transcribed
                        if (inSyncWithTalk)
                        {
                            this.Feature.StateIndex = (int)DictationFeatureStates.RadDictationCompletedTalk;
                        }
                        else
                        {
                            this.Feature.StateIndex = (int)DictationFeatureStates.RadDictationCompleted;
                        }
                        break;

                    case PacsStudyStatus.Preliminary: // On hold
                        if (inSyncWithTalk)
                        {
                            this.Feature.StateIndex = (int)DictationFeatureStates.TraineeDictationCompletedTalk;
                        }
                        else
                        {
                            this.Feature.StateIndex = (int)DictationFeatureStates.TraineeDictationCompleted;
                        }
                        break;

                    case PacsStudyStatus.final: // Transcribed
                        if (inSyncWithTalk)
                        {
                            this.Feature.StateIndex = (int)DictationFeatureStates.InterpretationTranscribedTalk;
                        }
                        else
                        {
                            this.Feature.StateIndex = (int)DictationFeatureStates.InterpretationTranscribed;
                        }
                        break;

                    case PacsStudyStatus.Approved: // Approved
                        if (inSyncWithTalk)
                        {
                            this.Feature.StateIndex = (int)DictationFeatureStates.InterpretationApprovedTalk;
                        }
                        else
                        {
                            this.Feature.StateIndex = (int)DictationFeatureStates.InterpretationApproved;
                        }
                        break;

                    default:
                        log.Debug("DisplayToolbarDictation::UpdateFeatureState(): Unable to set the dictation feature state for study status provided");
                        this.Feature.StateIndex = (int)DictationFeatureStates.DictationStatusUnknown;
                        break;
                }
            }
            else
            {
                log.Debug("DisplayToolbarDictation::UpdateFeatureState(): Unable to set the dictation feature state for an empty study status");
                this.Feature.StateIndex = (int)DictationFeatureStates.DictationStatusUnknown;
            }
        }
    }
}

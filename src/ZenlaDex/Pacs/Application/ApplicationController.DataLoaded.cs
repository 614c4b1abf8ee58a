/*
 * Completes client start-up after a login. Depending on the application state and the user's
 * permissions, it builds the list, config, image display and text areas. It reads the user's
 * preference XML to set the person-name script, the reporting focus options and the reporting
 * facility, sends display settings to the context server, and sets up dictation with one fallback
 * attempt. It can also fill the worklists, and it logs the workflow flags. A second path loads the
 * user's personal cycle worklist metadata and, if none exists, creates a default list once and
 * loads again.
 */
namespace ZenlaDex.Pacs.Application
{
using ZenlaDex.ContextServer;
using ZenlaDex.CycleControl;
using ZenlaDex.Framework;
using ZenlaDex.Messaging;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Scripting;
using ZenlaDex.TextArea;
using ZenlaDex.VoiceReporting.Integration;
using ZenlaDex.WorkListSelector;
using ZenlaDex.LanguageResources;
using System;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Collections;
using System.Data;
using System.Net.Security;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.CompilerServices;

using log4net;
using session = ZenlaDex.Framework.LoginSessionManager;
using ImageDisplay = ZenlaDex.Pacs.ImageDisplay;
using listArea = ZenlaDex.ListArea;

public partial class ApplicationController : BaseController, IScriptApplication,
    IHandle<PasswordChangeRequestedEvent>, IHandle<RunScriptEvent>, IHandle<ShowWorkListsDialogEvent>,
    IHandle<ReloadPersonalCycleWorkListEvent>, IHandle<ExportWorkListItemsEvent>, IHandle<SelectedStudiesInViewChangedEvent>,
    IHandle<ClaimOrUnclaimStudiesEvent>, IHandle<StudyListEvent>, IHandle<StudyListTabChangedEvent>, IHandle<StatusUpdateEvent>,
    IHandle<WorklistPatientRemovedEvent>, IHandle<WorklistClearedEvent>, IHandle<WorklistStudyRemovedEvent> {

    /// <summary>
    /// Handles setting up the user interface after a user has successfully logged in
    /// </summary>
    private void AsyncDataLoaded(bool fillWorkLists) {
        // Both flags are cleared on every call, so each login starts with neither third-party
        // reporting mode marked as loaded.
        isRisThirdPartyAnalogLoaded= false;
        isRisThirdPartySerialLoaded= false;

        // The wait cursor is set before the slow setup steps that follow.
        applicationView.Cursor = Cursors.WaitCursor;

        if (staticDataCache != null) {
            staticDataCache.RefreshServerTimeStamps();
        }

        if (ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.ImpaxClientState) {
            // Removing the handler before adding it keeps it subscribed exactly once, even when
            // this method runs again on a later login.
            impersonationEvent -= applicationController_ListImpersonationEvent;
            impersonationEvent += applicationController_ListImpersonationEvent;
            UpdateLoginProgress(LR.GetString("LR_LOADING_LIST_AREA"));
        }

        // The list area is set up in every application state except the scripted one.
        if (ApplicationConfiguration.ApplicationState != ApplicationConfiguration.ApplicationStates.ScriptedState) {
            SetupListArea();
        }

        if (applicationView != null) {
            applicationView.Refresh();
        }

        if (ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.ImpaxClientState) {
            // The config area is built only in the client state, and only for users with at least
            // some config permission.
            if(ConfigArea.ConfigAreaHelper.IsUserAuthorizedForAnyAccess()) {
                UpdateLoginProgress(LR.GetString("LR_LOADING_CONFIG_AREA"));
                SetupConfigArea();
            }
        }

        UpdateLoginProgress(LR.GetString("LR_LOADING_REPORT_CONFIG"));

        log.Info("AsyncDataLoaded: getting patient data format and reporting config items");


        XmlNode nodeGeneral = UserPreferences.Get("zenlaDex-PreferencesImpaxDisplayFormat", "PatientDataFormats", false);

        // The format stays "SingleByte" when the preference node is missing or has no
        // DisplayFormat child.
        String patientDateFormat = "SingleByte";

        if (nodeGeneral != null) {

            foreach (XmlNode node in nodeGeneral) {
                if (node.Name == "DisplayFormat") {
                    patientDateFormat = node.InnerText;
                    break;	// it will only ever have the one node
                }
            }
        }
        // The match is case-sensitive. Any other text, for example "phonetic" in lower case,
        // selects the "all" script.
        switch (patientDateFormat) {
            case "SingleByte":
                ApplicationConfiguration.Current.TextAreaGuiConfig.PreferredPersonNameScript = TextAreaGuiConfiguration.PersonNameScripts.SingleByte;
                break;

            case "Ideographic":
                ApplicationConfiguration.Current.TextAreaGuiConfig.PreferredPersonNameScript = TextAreaGuiConfiguration.PersonNameScripts.Ideographic;

                break;

            case "Phonetic":
                ApplicationConfiguration.Current.TextAreaGuiConfig.PreferredPersonNameScript = TextAreaGuiConfiguration.PersonNameScripts.Phonetic;
                break;

            default:
                ApplicationConfiguration.Current.TextAreaGuiConfig.PreferredPersonNameScript = TextAreaGuiConfiguration.PersonNameScripts.all;
                break;
        }


        XmlNode reportingPreferences = UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "ReportingPreferences", false);
        // repMethod stays empty unless a ReportingMethod element is found, and empty text makes
        // the later switch choose Analog.
        string repMethod = "";

        // Get default focus options:
        Controller.DefaultOption = true;
        // These defaults stand when there are no reporting preferences; the loop below can
        // overwrite them.
        Controller.DisplayAfterBeginDict = true;
        if (reportingPreferences != null) {
            // if chkDefault element is not found in the xml then we default to chkFocusOption2 which is a "save & next" - if the user logs in with a version of the client prior to this enhancement
            int iDefaultElementIndex = reportingPreferences.InnerXml.IndexOf("chkDefault", 0, reportingPreferences.InnerXml.Length, StringComparison.Ordinal);
            // Each child element is matched by name. A flag is true only for the exact text
            // "True", so "true" or "1" gives false.
            foreach (XmlNode node in reportingPreferences) {
                switch (node.Name) {
                    case "chkFocusOption1":
                        Controller.DisplayAfterLogin = (node.InnerText == "True") ? true : false;
                        break;
                    case "chkFocusOption2":
                        Controller.DisplayAfterBeginDict = (node.InnerText == "True") ? true : false;
                        break;
                    case "chkFocusOption3":
                        Controller.DisplayAfterEndDict = (node.InnerText == "True") ? true : false;
                        break;
                    case "chkFocusOption4":
                        Controller.DisplayAfterOpeningStudy = (node.InnerText == "True") ? true : false;
                        break;
                    case "chkTalkSync":
                        Controller.NavigationOption = (node.InnerText == "True") ? true : false;
                        break;
                    case "chkDictSync":
                        Controller.UserSpeechMikeOption = (node.InnerText == "True") ? true : false;
                        break;
                    // Element order matters here. A chkFocusOption2 element that comes after this
                    // one sets DisplayAfterBeginDict again, while one that comes before it is
                    // cleared by this case.
                    case "chkDefault":
                        Controller.DefaultOption = (node.InnerText == "True") ? true : false;
                        // once we get a value for the default option we need to reset to false to that a value being zero in the xml no longer defaults to a particular value
                        // else if for some reason this and another option get saved to true in the xml - the default will take precedence on subsequent executions 
                        // - happened in testing
                        // So, by resetting to false, it is either set by user interaction or defaults by other "if"
                        Controller.DisplayAfterBeginDict = false;
                        break;
                    case "ReportingMethod":
                        repMethod = node.InnerText;
                        Controller.ReportingMethod = node.InnerText;
                        // set the default values if we don't have "save & next" or "save" on the login preferences screen:
                        if (iDefaultElementIndex == -1) {
                            Controller.DefaultOption = true;
                            Controller.DisplayAfterBeginDict = true;
                        }
                        break;
                    case "ReportingDatabase":                // Get reporting database
                        ApplicationConfiguration.Current.TextAreaGuiConfig.Database = node.InnerText == null ? "" : node.InnerText;
                        break;
                    case "StripVAChars":
                        // Non-numeric or out-of-range text reads as zero. Zero or negative values
                        // turn the VA stripping off.
                        int VAChars;
                        int.TryParse(node.InnerText, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out VAChars); // if FR3223931 has variable length it might break!
                        // For example, "8" gives VASite true and a length of 8. "-2" or "abc"
                        // gives VASite false and a length of 0.
                        if (VAChars > 0) {
                            ApplicationConfiguration.Current.VASite = true;
                            ApplicationConfiguration.Current.VAStringLength = VAChars;
                        } else {
                            // better to default to false if stripping isn't required:
                            ApplicationConfiguration.Current.VASite = false;
                            ApplicationConfiguration.Current.VAStringLength = 0;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        // The match is case-sensitive. An empty repMethod (no ReportingMethod node) or any
        // unlisted text falls back to Analog.
        switch (repMethod) {
            case "Analog":
                ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility = TextAreaGuiConfiguration.TaReportingFacilities.Analog;
                break;
            case "RIS":
                ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility = TextAreaGuiConfiguration.TaReportingFacilities.ris;
                break;
            case "Talk":
                ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility = TextAreaGuiConfiguration.TaReportingFacilities.ThirdPartyVA;
                break;
            case "Serial":
                ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility = TextAreaGuiConfiguration.TaReportingFacilities.Serial;
                break;
            default:
                ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility = TextAreaGuiConfiguration.TaReportingFacilities.Analog; //Safe Mode
                break;
        }

        log.Info("AsyncDataLoaded: finished getting patient data format and reporting config items");

        applicationView.ImageCompressionSetting = "";
        
        // The context server is used only when its controller exists and the user holds the enable
        // permission. The singleton wrapper is given the controller before any settings are sent.
        if(contextServerController != null && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE")) {
            UpdateLoginProgress(LR.GetString("LR_LOADING_CONTEXT_SERVER"));
            log.Info("AsyncDataLoaded: calling context server single signon");
            ContextServerAsyncWrapper.Instance.Controller = contextServerController;
            // Each call sends one named display setting. The X monitor count comes from the image
            // display monitor setting, and the Y count is fixed at 1.
            contextServerController.CallContextServer("NumberOfXMonitors",
                ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay);
            contextServerController.CallContextServer("NumberOfYMonitors", 1);
            contextServerController.CallContextServer("ScreenToCentreOn", ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            contextServerController.CallContextServer("AlwaysOnTopFlag", false);
            contextServerController.CallContextServer("IconSize", "SMALL");
            contextServerController.CallContextServer("FontName", "Tahoma");
            contextServerController.CallContextServer("FontSize", 11);
            log.Info("AsyncDataLoaded: finished calling context server single signon");
        }

        // The image display is set up only for users allowed to view studies. PreferencesLevelId
        // is chosen in this order: a non-empty impersonated user DN, then the session's ProfileDn,
        // then the Id of the first role.
        if(LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.VIEW_STUDIES")) {
            log.Info("AsyncDataLoaded: setting image area DNs");
            if(impersonationUserDN.Length > 0) {
                ImageDisplay.DisplayController.PreferencesLevelId = impersonationUserDN;
            } else {
                var LSession = session.GetDefaultSession();
                // With no LoginResult, PreferencesLevelId is left as it was, and setup of the
                // display area still goes ahead.
                if(LSession.LoginResult != null) {

                    if (LSession.LoginResult.ProfileDn == null) {
                        if(LSession.LoginResult.Roles != null && LSession.LoginResult.Roles.Length > 0) {
                            // Use the role's DN when there is no profile DN present (epr sso scenario).
                            ImageDisplay.DisplayController.PreferencesLevelId = LSession.LoginResult.Roles[0].Id;
                        } else {
                            log.Error("AsyncDataLoaded: Unable to establish the user's preferences in EPR mode because both the ProfileDn and RoleDn are null");
                            // Throwing here ends the method, so nothing after this point runs for
                            // this login: no active worklist controller, dictation, text area or
                            // worklists.
                            throw new ArgumentNullException("ProfileDN", "Unable to establish the user's preferences in EPR mode because both the ProfileDn and RoleDn are null");
                        }
                    } else {
                        // We don't want to use the role DN, because if there are multiple roles, we may use the wrong one
                        ImageDisplay.DisplayController.PreferencesLevelId = LSession.LoginResult.ProfileDn;
                    }
                }
            }
            log.Info("AsyncDataLoaded: finished setting image area DNs");

            UpdateLoginProgress(LR.GetString("LR_LOADING_IMAGE_AREA"));
            SetupDisplayArea();
        }

        log.Info("AsyncDataLoaded: creating active worklist controller");
        if (displayController != null) {
            // ActiveWorklistController needs the display controller. Without one,
            // activeWorklistController keeps whatever value it already had.
            activeWorklistController = new ActiveWorklistController(displayController, PacsStudyCache.GetInstance(), new DictationInterlockWarningDialog());
        }
        log.Info("AsyncDataLoaded: finished creating active worklist controller");

        SetupNonEssentialServicesInBackgroundThread();

        if (ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.ImpaxClientState) {

            log.Info("AsyncDataLoaded: SetupDictationController");
            // If the first setup fails, any partly created controller is shut down and set to
            // null, and shutdown errors are only logged. The facility is then forced to Analog and
            // setup is tried once more. A second failure leaves dictationController null.
            bool isDictationControllerSetup = SetupDictationController();
            if (!isDictationControllerSetup) {
                log.Error("AsyncDataLoaded: could not start dictation controller");

                if (dictationController != null) {
                    try {
                        log.Debug("AsyncDataLoaded: shutting down dictation controller");
                        dictationController.ShutDown();
                    } catch (Exception ex2) {
                        ExceptionLogger.LogException(ex2, "AsyncDataLoaded: could not shut down dictation controller: ", true);
                    } finally {
                        dictationController = null;
                    }
                }

                log.Debug("AsyncDataLoaded: creating classic dictation controller");
                // This overrides the facility chosen from the ReportingMethod preference earlier
                // in this method.
                ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility = TextAreaGuiConfiguration.TaReportingFacilities.Analog;
                isDictationControllerSetup = SetupDictationController();
                if (!isDictationControllerSetup) {
                    log.Error("AsyncDataLoaded: could not create classic mode dictation controller");
                    dictationController = null;
                }
            }
            log.Info("AsyncDataLoaded: finished setting up dictation controller");
        }

        log.Info("AsyncDataLoaded: about to set up text area");

        // This links the image display and the text area in both directions, but only when both
        // already exist. A text area first created by the SetupTextArea call below is not linked
        // by this step.
        if(displayController != null && textAreaController != null) {
            displayController.ReportController = textAreaController;
            textAreaController.ExternalStudySelectionController = displayController;
        }

        if(ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.ImpaxClientState) {
            if(LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.ENABLE")) {
                impersonationEvent -= applicationController_TextImpersonationEvent;
                impersonationEvent += applicationController_TextImpersonationEvent;
                // The text area is created only when none exists yet, so a repeated login reuses
                // the existing controller. The impersonation handler is still re-subscribed
                // exactly once.
                if(textAreaController == null) {
                    UpdateLoginProgress(LR.GetString("LR_LOADING_TEXT_AREA"));
                    SetupTextArea();
                }
            }
        }
        log.Info("AsyncDataLoaded: finished setting up text area");

        if(displayController != null) {
            // The cycle control height is copied only when a display controller exists; otherwise
            // the view keeps its current height.
            applicationView.CycleControlHeight = displayController.CycleControlHeight;
        }
        SetScriptingImplementors();

        // When fillWorkLists is false, both filling the worklists and restoring the sticky current
        // studies are skipped.
        if(fillWorkLists) {
            log.Info("AsyncDataLoaded: Filling work lists...");
            if (this.workListContainerController != null)
                this.workListContainerController.FillWorkLists(ZenlaDex.ListArea.FillWorkListsOption.LoadingLogin);
            try {
                // If restoring the sticky current studies fails, the error is logged and login
                // continues.
                CycleModelState.SetCurrentStudies(UserPreferences.Get("zenlaDex-PreferencesImpaxDisplaySticky", "CycleViewCurrentStudiesSticky"));
            } catch(Exception e) {
                ExceptionLogger.LogException(e, "AsyncDataLoaded: could not get current studies from user preferences XML data", true, true);
            }
            log.Info("AsyncDataLoaded: finished filling worklists");
        }

        // Log workflow re-worked option states
        var generalPreferences = UserPreferences.Get("zenlaDex-PreferencesImpaxDisplayGeneral");
        // This maps null to "Not Set", true to the second argument and false to the third. For
        // example, convertToString(false, "Enabled", "Disabled") gives "Disabled".
        Func<bool?, string, string, string> convertToString = (r, t, f) => r == null ? "Not Set" : r == true ? t : f;
        // The query yields one entry for each user_flags element under each "item" element,
        // including the root if it is named "item". A missing flag element converts to null. Text
        // that is not a valid boolean makes the bool? cast throw a FormatException when the query
        // is enumerated.
        var result= from ele in generalPreferences.DescendantsAndSelf("item")
                    from userFlags in ele.Elements("user_flags")
                    let studyOrder = (string) ele.Element("study_order")
                    let activeWorklist = (bool?)userFlags.Element("active_worklist")
                    let oldestUndictated = (bool?)userFlags.Element("oldest_undictated_first")
                    let strictWorklist = (bool?)userFlags.Element("strict_worklist_logic")
                    let includeNew = (bool?)userFlags.Element("include_new_priors")
                    let enableUser = (bool?)userFlags.Element("include_new_priors")
                    let studyBased = (bool?) userFlags.Element("study_based_notification")
                    select new {
                        // A study_order of "R" gives "Enabled", a missing or empty value gives
                        // "Not set", and any other value gives "Disabled".
                        StudyOrder = string.IsNullOrEmpty(studyOrder) ? "Not set" : studyOrder == "R" ? "Enabled" : "Disabled",
                        ActiveWorklist = convertToString(activeWorklist, "Enabled", "Disabled"),
                        OldestUndictacted = convertToString(oldestUndictated, "True", "False"),
                        StrictWorklist = convertToString(strictWorklist, "Enabled", "Disabled"),
                        IncludeNew = convertToString(includeNew, "True", "False"),
                        EnableUser = convertToString(enableUser, "Enabled", "Disabled"),
                        StudyBased = convertToString(studyBased, "study", "patient")};
        // If the preferences hold no "item" with "user_flags", p is null and no workflow options
        // are logged.
        var p= result.FirstOrDefault();
        // With no matching entry, the method returns here and logs no workflow options.
        if (p == null) return;
        // Only the first entry's flags are logged, through wlog rather than log.
        wlog.InfoFormat("User Workflow option sort_studies_oldest_to_newest: {0}", p.StudyOrder);
        wlog.InfoFormat("User Workflow option active_worklist: {0}", p.ActiveWorklist);
        wlog.InfoFormat("User Workflow option show_oldest_undictated_first: {0}", p.OldestUndictacted);
        wlog.InfoFormat("User Workflow option strict_worklist: {0}", p.StrictWorklist);
        wlog.InfoFormat("User Workflow option new_studies_can_be_priors: {0}", p.IncludeNew);
        wlog.InfoFormat("User Workflow option \"notify me when\": {0}", p.EnableUser);
        wlog.InfoFormat("User Workflow option notify user when dictating same: {0}", p.StudyBased);
    }

    /// <summary>
    /// Requests the user's personal cycle worklists, and the results arrive through the
    /// workListsLoaded handler. Each call creates a new model, so removing the handler before
    /// adding it only guards against a double subscription on that model.
    /// </summary>
    public void LoadPersonalCycleWorklistMetaData() {
        // On login, we need to load the worklist for the user based on their provider id.
        var securityIDs = new ArrayList();
        var model = new WorkListContentSelectorModel();
        model.workListsLoaded -= workListContentSelectorModel_workListsLoaded;
        model.workListsLoaded += workListContentSelectorModel_workListsLoaded;
        // Without impersonation, the search uses the default session's profile GUID; otherwise it
        // uses the impersonation GUID.
        var providerOrProfileId = LoginSessionManager.ImpersonationMode == ImpersonationModes.None
            ? LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid
            : LoginSessionManager.ImpersonationGuid;
        securityIDs.Add(providerOrProfileId);
        model.LoadWorkListsBySecurityIDs(securityIDs, Clinical.Data.WorkListTypes.PersonalCycle, false);
    }

    /// <summary>
    /// When a personal cycle worklist comes back, its metadata is read and applied. Otherwise a
    /// default list is created at most once, and a successful save triggers a fresh load that
    /// returns to this handler.
    /// </summary>
    private void workListContentSelectorModel_workListsLoaded(object sender, WorklistsLoadedEventArgs args) {
        if (args.PersonalCycleWorklist != null) {
            ApplyPersonalCycleWorklistMetadata(GetPersonalCycleListMetaData(args.PersonalCycleWorklist.ListRef));
            return;
        }
        // Here is a trace. On the first miss, the counter goes from 0 to 1, a list is created, and
        // the data is loaded again. If that load also misses, the counter is already 1, so the
        // error is logged and there is no retry. Nothing here resets the counter, so later misses
        // also only log.
        if (createPersonalCycleListAttempts < 1) {
            createPersonalCycleListAttempts++;
            // The model is set to create a list of the personal cycle type before it saves.
            var createWorklistsModel = new CreateWorklists.CreateWorklistsModel(new ZenlaDex.Framework.Services.WorklistMetaDataService()) {
                SelectedWorklistType = Clinical.Data.WorkListTypes.PersonalCycle,
                CreationMode = CreateWorklists.Modes.Create
            };
            var defaultList = DefaultPersonalCycleList;
            // The default list is saved with the default priority grouping rules. If SaveWorklist
            // returns false, there is no reload and no error is logged on this path.
            if (createWorklistsModel.SaveWorklist(defaultList,
                PriorityGroupingRulesModel.Instance.DefaultRules))
                LoadPersonalCycleWorklistMetaData();
        } else
            log.Error("workListContentSelectorModel_workListsLoaded: Failed to create default personal cycle worklist. Cycle won't work very well without it!!");
    }
}
}

/*
 * Routes requests and events from an external context server into the PACS client, and holds the
 * event handlers that keep the display, list, text and snapshot areas in step. Server events
 * arrive in contextServerController_contextServerEvent, which checks permissions and moves the
 * call onto the UI thread when the main view has a window handle. The synchronous handler then
 * either acts on the event directly or, for "action" events, passes the four parameters to
 * ProcessContextServerAction. That method dispatches on prm1 and often sends a reply back through
 * ContextServerAsyncWrapper.Instance. The code shares the controllers, applicationModel,
 * applicationView and the studyChangeInitiator field, which some actions set before they change
 * the display.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.ContextServer;
using ZenlaDex.Framework;
using ZenlaDex.ListArea;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.QC;
using ZenlaDex.Scripting;
using ZenlaDex.TextArea;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;


namespace ZenlaDex.Pacs.Application
{
  public partial class ApplicationController : BaseController,
                                       IScriptApplication,
                                       IHandle<PasswordChangeRequestedEvent>,
                                       IHandle<RunScriptEvent>,
                                       IHandle<ShowWorkListsDialogEvent>,
                                       IHandle<ReloadPersonalCycleWorkListEvent>,
                                       IHandle<ExportWorkListItemsEvent>,
                                       IHandle<SelectedStudiesInViewChangedEvent>,
                                       IHandle<ClaimOrUnclaimStudiesEvent>,
                                       IHandle<StudyListEvent>,
                                       IHandle<StudyListTabChangedEvent>,
                                       IHandle<StatusUpdateEvent>,
                                       IHandle<WorklistPatientRemovedEvent>,
                                       IHandle<WorklistClearedEvent>,
                                       IHandle<WorklistStudyRemovedEvent>
  {
    /// <summary>
    /// Runs one context server action named by prm1; prm2 to prm4 are action-specific arguments.
    /// Checks run in a fixed order: notification names are dropped, the form actions need the TCL
    /// permission, and every other action needs the general context server permission. Exceptions
    /// raised while dispatching are caught and logged at the end, so a bad argument never reaches
    /// the event source.
    /// </summary>
    private void ProcessContextServerAction(string prm1,
                                            string prm2,
                                            string prm3,
                                            string prm4)
    {
      // These names are replies or notifications rather than commands, so they are ignored. LOGOUT
      // is ignored only when no user is logged in; with a user logged in it falls through to the
      // LOGOUT case below.
      if ((string.IsNullOrEmpty(LoggedInUserId) && prm1 == "LOGOUT") ||
        prm1 == "SHUTDOWN" ||
        prm1 == "IMPAX_DISPLAY_DOWN" ||
        prm1 == "DICTATION_STARTED" ||
        prm1 == "DICTATION_COMPLETED" ||
        prm1 == "GETUIDSBYPIDRESULT" ||
        prm1 == "GETUIDBYPIDACNRESULT" ||
        prm1 == "GETUIDBYACNRESULT" ||
        prm1 == "GETSTUDIESINDISPLAYRESULT" ||
        prm1 == "STATUS" ||
        prm1 == "CONTEXT_SYNCED" ||
        prm1 == "STUDY_CHANGED" ||
        prm1 == "TCL_SCRIPT_BEGIN" ||
        prm1 == "TCL_SCRIPT_END" ||
        prm1 == "FORM_SHOWN" ||
        prm1 == "FORM_HIDDEN" ||
        prm1 == "FORM_CLOSED")
      {
        return;
      }

      // The form actions need the TCL permission in addition to the general enable permission
      // checked next. Lacking it, they return here without logging.
      if (prm1 == "SHOW_FORM" ||
          prm1 == "HIDE_FORM" ||
          prm1 == "CLOSE_FORM")
      {
        if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.TCL_ENABLE"))
        {
          return;
        }
      }

      if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE"))
      {
        log.Debug("ProcessContextServerAction: access to context server denied");
        return;
      }

      log.Debug("ProcessContextServerAction: Caught a DoAction.  prm1: " + prm1 +
        ", prm2: " + prm2 + ", prm3: " + prm3 + ", prm4: " + prm4);

      try
      {
        var action = prm1;

        if (action == null)
        {
          return;
        }

        if (displayController != null)
        {
          // Runs only when a display controller already exists, and happens before that controller
          // is passed to ContextServerActions below.
          InitializeDisplayController();
        }

        // A new ContextServerActions is built for every action, so nothing is kept between calls.
        // Its ApplicationEvent is routed to this controller's handler before any delegated action
        // can raise it.
        var contextServerActions = new ContextServerActions(displayController,
          contextServerController, ContextServerAsyncWrapper.Instance, applicationModel, EventAggregator);
        contextServerActions.ApplicationEvent += OnApplicationEventOccured;

        switch (action)
        {
          case "LOGOUT":
            log.Debug("ProcessContextServerAction: logging out via context server");
            // The flag is set before the close is started or queued, so it is already true while
            // the close runs.
            contextServerLogout = true;
            if (applicationView != null)
            {
              // From a non-UI thread, the close is posted with BeginInvoke. The call returns
              // without waiting for the window to close.
              if (applicationView.InvokeRequired)
              {
                ApplicationView.CloseDelegate closeDelegate = applicationView.Close;
                applicationView.BeginInvoke(closeDelegate);
              }
              else
              {
                applicationView.Close();
              }
            }
            break;
          case "RUN_TCL_SCRIPT":
            // This repeats the permission check, because RUN_TCL_SCRIPT is not among the form
            // actions checked above.
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.TCL_ENABLE"))
            {
              log.Debug("ProcessContextServerAction: TCL via context server authorization failed");
              break;
            }

            string scriptId = prm2;
            string scriptText = prm3;
            string scriptTextFile = prm4;
            // A file name in prm4 takes priority over the inline text in prm3. If loading the file
            // throws, scriptText keeps the prm3 value. For example, prm3 "x" with an unreadable
            // file still queues "x".
            if (!string.IsNullOrEmpty(scriptTextFile) && scriptTextFile.Trim().Length > 0)
            {
              log.Debug("ProcessContextServerAction: Loading script from file: " + scriptTextFile);
              try
              {
                scriptText = LoadTextFromFile(scriptTextFile);
              }
              catch (Exception e1)
              {
                ExceptionLogger.LogException(e1, "ProcessContextServerAction: Failed to load script from file: " +
                  scriptTextFile, true, true);
              }
            }

            // Text that is empty or only whitespace is not queued and is logged as an error
            // together with all three arguments.
            if (!string.IsNullOrEmpty(scriptText) && scriptText.Trim().Length > 0)
            {
              try
              {
                DisplayController.ImageViewer.QueueTclScript(scriptId, scriptText);
              }
              catch (Exception e1)
              {
                ExceptionLogger.LogException(e1, "ProcessContextServerAction: Failed to queue TCL script: " +
                  scriptText, true, true);
              }
            }
            else
            {
              var message = string.Format("{0}Invalid arguments for running a TCL script. Script ID: {1}, text: {2}, fileName {3}.", "ProcessContextServerAction: ", scriptId, scriptText, scriptTextFile);
              log.Error(message);
            }
            break;

          case "RUN_SCRIPT":
            string name = prm2;
            string scriptFile = prm3;
            string script = prm4;
            // The script source is chosen in this order: the file in prm3, then the inline code in
            // prm4, then a toolbar button named by prm2. If the file fails to load, the other two
            // sources are not tried.
            if (!string.IsNullOrEmpty(scriptFile) && scriptFile.Trim().Length > 0)
            {
              log.Debug("ProcessContextServerAction: Running script from file: " + scriptFile);
              try
              {
                RunScript(LoadTextFromFile(scriptFile));
              }
              catch (Exception e1)
              {
                ExceptionLogger.LogException(e1, "ProcessContextServerAction: Could not load script: " +
                  scriptFile, true, true);
              }
            }
            else if (!string.IsNullOrEmpty(script) && script.Trim().Length > 0)
            {
              log.Debug("ProcessContextServerAction: running script code: " + script);
              RunScript(script);
            }
            else if (!string.IsNullOrEmpty(name) && name.Trim().Length > 0)
            {
              if (workListContainerController != null)
              {
                var toolbarButtons = workListContainerController.ToolbarButtons;
                if (toolbarButtons != null)
                {
                  // Only the first button whose ScriptName matches exactly is run. If no button
                  // matches, nothing runs and nothing is logged.
                  foreach (ScriptButton button in toolbarButtons)
                  {
                    if (button.ScriptName == name)
                    {
                      log.Debug("ProcessContextServerAction: running script button: " + name);
                      RunScript(button.Script);
                      break;
                    }
                  }
                }
              }
            }
            else
            {
              log.Error("ProcessContextServerAction: invalid arguments for running a script. Script name: " +
                name + ", script file name: " + scriptFile + ", script code: " + script);
            }
            break;

          case "REMOVE_FROM_WORKLIST":
            // The study UIDs come from the server's "StudyId" context value, not from the action
            // parameters.
            string uids = contextServerController.GetContextServerValue("StudyId");
            if (string.IsNullOrEmpty(uids))
            {
              log.Error("ProcessContextServerAction: tried to remove from worklist but study UID was missing");
            }
            else
            {
              // The value can hold several UIDs separated by backslashes. For example, "1.2\3.4"
              // removes two studies. A UID the model does not know is skipped without notice.
              string[] studyUids = uids.Split(new char[] { '\\' });
              log.Debug("ProcessContextServerAction: removing studies: " + uids);
              foreach (string studyUid in studyUids)
              {
                Clinical.Data.StudyInfo s = applicationModel.GetStudyByUid(studyUid);
                if (s != null)
                {
                  string patientId = s.Order.Patient.Id.IdText;
                  PacsStudy pacsStudy = new PacsStudy { GlobalStudyId = { StudyUid = studyUid } };
                  // A PacsStudy that carries only the UID is resolved to a full global study id
                  // and given the patient id from the model, so the list and display areas can
                  // match their own items.
                  pacsStudy.GlobalStudyId = applicationModel.GetGlobalStudyId(pacsStudy);
                  pacsStudy.PatientId = new PatientIdentifier(patientId);
                  if (workListContainerController != null)
                  {
                    workListContainerController.RemoveItem(pacsStudy);
                  }
                  if (displayController != null)
                  {
                    displayController.RemoveItem(pacsStudy);
                    // When the set-aside and cycled lists are both empty after a removal, the
                    // server is told the study context changed to an empty key/value list. The
                    // check runs after each study, so it can fire only once the last displayed
                    // study has been removed.
                    if (displayController.SetAsidePatientStudyList.Count == 0 &&
                      displayController.CycledPatientStudyList.Count == 0)
                    {
                      string lastStudyChanged = GetKeyValuePairs(new ArrayList());
                      var payloadStudyRemoved = new[] { "STUDY_CHANGED", CONTEXTSERVER_INITIATED, lastStudyChanged, "" };
                      ContextServerAsyncWrapper.Instance.CallContextServer("DoAction", payloadStudyRemoved);
                    }
                  }

                }
              }
            }
            break;
          case "REMOVE_ALL_FROM_WORKLIST":
            log.Debug("ProcessContextServerAction: removing all studies");
            // The initiator is set before the display is cleared, so it is already in place while
            // the clear runs.
            studyChangeInitiator = CONTEXTSERVER_INITIATED;
            if (displayController != null)
            {
              displayController.ClearDisplay();
            }
            break;
          case "REMOVE_ALL_FROM_CYCLE_LIST":
            log.Debug("ProcessContextServerAction: removing all studies from cycle list");
            studyChangeInitiator = CONTEXTSERVER_INITIATED;
            if (displayController != null)
            {
              displayController.ClearCycleList();
            }
            break;
          case "SET_FOCUS":
            // Focus changes only when prm2 equals the initiator constant. Otherwise the action
            // does nothing.
            if (prm2 == IMPAX_INITIATED)
            {
              if (applicationView != null)
              {
                // The image window gets focus only when it is visible and display 0 has a study
                // context. In every other case the main list window is brought forward.
                if (ImageDisplayWindow != null && ImageDisplayWindow.Visible && displayController != null &&
                  displayController.HasStudyContext(0))
                {
                  log.Debug("ProcessContextServerAction: setting focus to IMPAX image area window");
                  Win32Window win32 = new Win32Window(ImageDisplayWindow.Handle);
                  win32.SetForegroundWindow();
                }
                else
                {
                  log.Debug("ProcessContextServerAction: setting focus to IMPAX list area window");
                  Win32Window win32 =  new Win32Window(applicationView.Handle);
                  win32.SetForegroundWindow();
                }
              }
            }
            break;
          case "SET_WINDOW_STATE":
            if (applicationView != null)
            {
              // prm2 is parsed with the invariant culture and mapped as 0 Normal, 1 Minimized, 2
              // Maximized, so "2" maximizes the window. A null prm2 converts to 0. Non-numeric
              // text throws, and the outer catch logs it.
              int windowState = Convert.ToInt32(prm2, NumberFormatInfo.InvariantInfo);
              log.Debug("ProcessContextServerAction: setting window state: " + windowState);
              switch (windowState)
              {
                case 0:
                  applicationView.WindowState = FormWindowState.Normal;
                  break;
                case 1:
                  applicationView.WindowState = FormWindowState.Minimized;
                  break;
                case 2:
                  applicationView.WindowState = FormWindowState.Maximized;
                  break;
                default:
                  log.Error("ProcessContextServerAction: unknown window state: " + windowState);
                  break;
              }
            }
            break;
          case "HIDE_SELECT":
            log.Debug("ProcessContextServerAction: hiding main window");
            if (applicationView != null)
            {
              applicationView.Visible = false;
            }
            break;
          case "SHOW_SELECT":
            log.Debug("ProcessContextServerAction: showing main window");
            if (applicationView != null)
            {
              applicationView.Visible = true;
            }
            break;
          case "SYNC_DISPLAY":
            {
            this.studyChangeInitiator = CONTEXTSERVER_INITIATED;
            string errorMessage;
            // prm2, prm3 and prm4 are passed through as the patient id, accession number and study
            // UID. These are the same slots the placeholder below fills when no study is returned.
            PacsStudy study = contextServerActions.SyncDisplay(prm2, prm3, prm4, out errorMessage);

            ArrayList list = new ArrayList();
            string kv = "";
            if (study != null)
            {
              list.Add(study);
            }
            else
            {
              // When no study is found, a placeholder is built from the request's patient id,
              // accession and UID. The STATUS reply then still identifies the study that was asked
              // for, and errorMessage explains the failure.
              PacsStudy emptyStudy = new PacsStudy { PatientId = new PatientIdentifier(prm2) };
              emptyStudy.ColumnData.Add("study.accession_number", prm3);
              emptyStudy.GlobalStudyId.StudyUid = prm4;
              list.Add(emptyStudy);
            }
            kv = GetKeyValuePairs(list);

            var payload = new []{"STATUS", "SYNC_DISPLAY", kv, errorMessage};
            ContextServerAsyncWrapper.Instance.CallContextServer("DoAction", payload);

            // The display area is brought forward only when a study was actually found.
            if (applicationView != null && study != null)
            {
              applicationView.ShowDisplayArea();
            }
            break;
            }
          case "SYNC_CONTEXT":
            string uidsKeyValues = "";
            string displayListKeyValues = "";
            if (displayController != null)
            {
              // The current context is set from the selected study before the key/value strings
              // are built.
              SetCurrentContext(displayController.SelectedStudyOnScreen);

              GetStudiesInDisplay(displayController.SelectedStudyOnScreen,
                displayController.CycledPatientStudyList,
                displayController.SetAsidePatientStudyList,
                ref uidsKeyValues, ref displayListKeyValues);
              
            }
            // CONTEXT_SYNCED is sent even without a display controller. Its two key/value strings
            // are then empty.
            var payloadSyncContext = new[] { "CONTEXT_SYNCED", IMPAX_INITIATED, uidsKeyValues, displayListKeyValues };
            ContextServerAsyncWrapper.Instance.CallContextServer("DoAction", payloadSyncContext);
            break;
          case "GETSTUDIESINDISPLAY":
            string displayUids = "";
            string displayList = "";
            if (displayController != null)
            {
              ArrayList visibleUniqueStudyList;
              // Visible studies can repeat when one study appears on several viewports, so they
              // are deduplicated before the UIDs are built.
              PrepareList(displayController.VisibleStudies, out visibleUniqueStudyList);

              GetStudiesInDisplay(visibleUniqueStudyList,
                displayController.CycledPatientStudyList,
                displayController.SetAsidePatientStudyList,
                ref displayUids, ref displayList);   
            }

            // The reply keeps the four-slot layout and leaves the second slot empty.
            var payloadResponse = new[] { "GETSTUDIESINDISPLAYRESULT", "", displayUids, displayList };
            ContextServerAsyncWrapper.Instance.CallContextServer("DoAction", payloadResponse);
            break;
          case "ADD_TO_DISPLAY_LIST":
          case "ADD_TO_DISPLAY_LIST_WITH_PRIORS":
          case "ADD_TO_DISPLAY_LIST_WITH_PRIORS_AND_DISPLAY":
            // All three add variants go to one method, which receives the action name so it can
            // tell them apart.
            contextServerActions.AddToDisplayList(action, prm2, prm3, prm4);
            break;
          case "BLANK_DISPLAY":
            // As with the other clear actions, the initiator is set before the display changes.
            studyChangeInitiator = CONTEXTSERVER_INITIATED;
            contextServerActions.BlankDisplay();
            break;
          case "START_DICTATION":
            contextServerActions.StartDictation(prm2);
            break;
          case "COMPLETE_DICTATION":
            contextServerActions.CompleteDictation(prm2);
            break;
          case "S_COMPLETE_DICTATION":
            contextServerActions.SCompleteDictation(prm2, prm3);
            break;
          case "ADD_TO_WORKLIST_WITH_PRIORS":
            contextServerActions.AddToWorkListWithPriors();
            break;
          case "ROLLBACK_IN_PROGRESS_STUDY":
            contextServerActions.RollbackInProgressStudy(prm2);
            break;
          case "UPDATE_STUDY_STATUS":
            contextServerActions.UpdateStudyStatus(prm2, prm3, prm4);
            break;
          case "GETUIDBYPIDACN":
            contextServerActions.GetUidsByPidAcn(prm2, prm3);
            break;
          case "GETUIDBYACN":
            // The lookup by accession uses prm3 only. prm2 is not passed for this action.
            contextServerActions.GetUidByAcn(prm3);
            break;
         case "GETUIDSBYPID":
            contextServerActions.GetUidsByPid(prm2);
            break;
			    case "SHOW_FORM":
				    // The form actions work by casting the shared async wrapper to IScriptEngine.
				    // prm2 names the form.
				    var scriptEngineImplShow = (IScriptEngine)ContextServerAsyncWrapper.Instance;
				    scriptEngineImplShow.ShowForm(prm2);
				    break;
			    case "HIDE_FORM":
				    var scriptEngineImplHide = (IScriptEngine)ContextServerAsyncWrapper.Instance;
				    scriptEngineImplHide.HideForm(prm2);
				    break;
          case "CLOSE_FORM":
				    var scriptEngineImplClose = (IScriptEngine)ContextServerAsyncWrapper.Instance;
				    scriptEngineImplClose.CloseForm(prm2);
				    break;
			    default:
				    log.Debug("ProcessContextServerAction: action not handled: " + action);
				    break;
        }
      }
      catch (Exception e1)
      {
        ExceptionLogger.LogException(e1, "ProcessContextServerAction: Error processing context server action: ", true, true);
      }
    }

    /// <summary>
    /// Copies the studies into a new ArrayList and drops repeats, keeping the first occurrence and
    /// its order. Contains compares with Equals and scans the whole list, so the cost grows with
    /// the square of the count. A null input gives a null output, not an empty list.
    /// </summary>
    private void PrepareList(IEnumerable<PacsStudy> visibleStudyList, out ArrayList visibleUniqueStudyList)
    {
      if (visibleStudyList == null)
      {
        visibleUniqueStudyList = null;
        return;
      } 
    
      visibleUniqueStudyList = new ArrayList();
      foreach (var study in visibleStudyList)
      {
        if (!visibleUniqueStudyList.Contains(study))
        {
          visibleUniqueStudyList.Add(study);
        }
      }
    }

    /// <summary>
    /// Receives raw context server events on the thread that raised them. The three credential
    /// events skip the permission check, because they can arrive before a user is logged in. A
    /// SHUTDOWN action is also let through. Any other event is dropped without logging when the
    /// enable permission is missing.
    /// </summary>
    private void contextServerController_contextServerEvent(object sender, string eventName, string prm1,
                                                            string prm2, string prm3, string prm4)
    {
      switch (eventName)
      {
        case "PerformUserValidationTrigger":
        case "UserNameChange":
        case "PasswordChange":
          break;
        default:
          if (prm1 != "SHUTDOWN" &&
              !LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE"))
          {
            return;
          }
          break;
      }

      // When the main view has a live window handle, handling is posted to the UI thread and this
      // method returns at once. Otherwise the event is handled synchronously on the calling
      // thread.
      if (applicationView != null && applicationView.IsHandleCreated && !applicationView.IsDisposed)
      {
        applicationView.BeginInvoke(new ContextServerController.ContextServerEvent(contextServerController_contextServerEvent_sync),
          new object[] { sender, eventName, prm1, prm2, prm3, prm4 });
      }
      else
      {
        contextServerController_contextServerEvent_sync(sender, eventName, prm1, prm2, prm3, prm4);
      }
    }

    /// <summary>
    /// Handles one context server event on whichever thread it was given. It looks up the list and
    /// image area script interfaces first, and either may be null; each case checks the one it
    /// uses.
    /// </summary>
    private void contextServerController_contextServerEvent_sync(object sender, string eventName, string prm1,
      string prm2, string prm3, string prm4)
    {
      IScriptListArea scriptImplementingWorkListArea = null;
      if (workListContainerController != null)
      {
        scriptImplementingWorkListArea = workListContainerController.ScriptImplementor as IScriptListArea;
      }

      if (displayController != null)
      {
        InitializeDisplayController();
      }

      IScriptDisplay scriptImplementingImageArea = displayController;
      switch (eventName)
      {
        case "PerformUserValidationTrigger":
          string userId = prm1;
          // With no user logged in, a non-empty user id from prm1 and the server's "Password"
          // value log the default session in. With a user already logged in, the server is told
          // the login is complete, if allowed.
          if (string.IsNullOrEmpty(LoggedInUserId))
          {
            if (userId.Length > 0)
            {
              var session = LoginSessionManager.GetDefaultSession();
              var pwd = contextServerController.GetContextServerValue("Password");
              session.SetCredentials(userId, pwd);
              session.Login();
            }
          }
          else
          {
            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONTEXT_SERVER.ENABLE") && 
                contextServerController != null)
            {
              var payload = new[] { "IMPAX_LOGIN_COMPLETE", "", "", "" };
              contextServerController.CallContextServer("DoAction", payload);
            }
          }
          break;
        case "ResetDisplayListTrigger":
          if (scriptImplementingImageArea != null)
          {
            scriptImplementingImageArea.ClearDisplay();
          }
          if (scriptImplementingWorkListArea != null)
          {
            scriptImplementingWorkListArea.ClearSearchWorkList();
          }
          break;
        case "AddToDisplayListTrigger":
          // The server's "StudyId" value is preferred, and prm1 is used only when that value is
          // empty.
          string studyUid = contextServerController.GetContextServerValue("StudyId");
          if (string.IsNullOrEmpty(studyUid))
          {
            studyUid = prm1;
          } 
          if (string.IsNullOrEmpty(studyUid))
          {
            log.Error("contextServerController_contextServerEvent_sync: tried to add to display list but study uid was missing");  
          } 
          else if (scriptImplementingImageArea != null)
          {
            // The study is added with StudyOpenActions.DoNotOverride.
            scriptImplementingImageArea.AddToDisplayListWithStudyUid(studyUid, StudyOpenActions.DoNotOverride);
          }
          break;
        case "ShowDisplayListTrigger":
          // The display area is shown only when display 0 already has a study context.
          if (applicationView != null &&
              displayController != null &&
              displayController.HasStudyContext(0))
          {
            applicationView.ShowDisplayArea();
          }
          break;
        case "action":
          // Generic "action" events are the only ones passed to ProcessContextServerAction, which
          // applies its own permission checks.
          ProcessContextServerAction(prm1, prm2,
            prm3, prm4);        
          break;
        // These events are accepted and ignored, so they are not logged as unknown.
        case "ScreenAttributeChange":
        case "FontChange":
        case "IconSizeChange":
        case "StudyIdentifierChange":
        case "PatientIdentifierChange":
        case "AccessionNumberChange":
        case "ApplicationNameChange":
        case "UserNameChange":
        case "PasswordChange":
        case "AlwaysOnTopChange":
        case "LaunchApplicationTrigger":
        case "StudyReadTrigger":
        case "StudyStatusChange":
          break;
        default:
          log.Debug("contextServerController_contextServerEvent_sync: Unknown event from context server: " + eventName);
          break;
      }
    }

    /// <summary>
    /// Returns the study with a resolved global study id and an accession number, or null if either
    /// cannot be obtained. The returned object can be a different instance from the argument,
    /// because a cache copy replaces it when column data is missing.
    /// </summary>
    private PacsStudy GetStudyWithAccessionAndGlobalStudyUID(PacsStudy study)
    {
      if (study == null)
      {
        return null;
      }

      // A missing UID or a StudyRef of 0 counts as unresolved, and the model is asked for the full
      // id. A null model or an id without a UID gives null.
      if (study.GlobalStudyId == null ||
          string.IsNullOrEmpty(study.GlobalStudyId.StudyUid) ||
          study.GlobalStudyId.StudyRef == 0)
      {
        GlobalStudyId globalStudyId = null;

        if (applicationModel != null)
        {
          globalStudyId = applicationModel.GetGlobalStudyId(study);
        }

        if (globalStudyId == null || globalStudyId.StudyUid == null)
        {
          return null;
        }

        study.GlobalStudyId = globalStudyId;
      }

      if (study.GlobalStudyId == null ||
          study.GlobalStudyId.StudyUid == null)
      {
        return null;
      }

      var accession = study.ColumnData["study.accession_number"] as string;
      var patientId = study.ColumnData["patient.patient_id"] as PatientIdentifier;
      // Accession number and patient id are both required. If either column is empty, the study is
      // fetched from the cache with the accession column, and the cache is updated with the
      // result.
      if (string.IsNullOrEmpty(accession) || patientId == null)
      {
        study = PacsStudyCache.GetInstance().GetPacsStudy(study.GlobalStudyId, new[] { "study.accession_number" });
        if (study == null) // Study not found.
        {
          // Added for MAGIC 42714, to handle the case where server returns 
          // empty list for Global Search without permission"
          log.Debug("GetStudyWithAccessionAndGlobalStudyUID:  The study is null." + 
            " This could happen for study without permission.");
          return null;
        }
        PacsStudyCache.GetInstance().UpdatePacsStudy(study);           
      }

      return study;
    }

    /// <summary>
    /// Responds to a request to show the text area, and behaves differently depending on which
    /// controller sent it. Sources other than the three checked types are ignored.
    /// </summary>
    private void OnShowTextAreaEventArgs(IController source)
    {
      if (source is DisplayController || source is ApplicationController)
      {
        applicationView.ShowTextArea();
        return;
      }
	  else if (source is PatientInfoBarController)
	  {

		  if (displayController != null)
		  {
			  // if something is displayed in any display area, set toolbar to top
			  displayController.SetToolbarTopVisible();

			  // if something is displayed in any display area, don't show auxiliary toolbar buttons
			  var isModeratorStudy = false;
			  // The loop stops at the first display that has a study context. The count of
			  // displays comes from the GUI setup's number of image display monitors.
			  for (int displayNumber = 0; displayNumber < ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay; displayNumber++)
			  {
				  if (displayController.HasStudyContext(displayNumber))
				  {
					  isModeratorStudy = true;
					  break;
				  }
			  }
			  //set toolbar's visibility to display always.
			  if (!isModeratorStudy)
			  {
				  // Runs only when no display has a study, and then makes the toolbar visible on
				  // every configured display.
				  for (int displayNumber = 0; displayNumber < ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay; displayNumber++)
				  {
					  displayController.SetToolbarVisibility(displayNumber, true);
				  }
			  }

			  // Display 0 is checked on its own here, separately from the loop above.
			  if (!displayController.HasStudyContext(0))
			  {
				  displayController.ShowButtonsInToolbars(false);
			  }

          // The display area is shown only on this path, and only when a display controller
          // exists.
          applicationView.ShowDisplayArea(true);
      }
      }
    }
    /// <summary>
    /// The display area is brought forward only when the image display and the list are configured
    /// for the same screen. On separate screens, showing it here is not needed.
    /// </summary>
    private void OnShowImageAreaEventArgs()
    {
      if(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen ==
        ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen && applicationView != null)
      {          
        applicationView.ShowDisplayArea();
      }
    }

    /// <summary>
    /// Only requests from the work list container are acted on. The study UID from the arguments is
    /// passed to the display controller's launch method.
    /// </summary>
    private void OnShowMedicadIntegration(IController source, ShowMedicadIntegration args)
    {
      if (source is WorkListContainerController)
      {
        if (displayController != null)
        {
          displayController.LaunchHectecForStudy(args.StudyUid);
        }
      }
    }
    /// <summary>
    /// Forwards the plugin id and requested action to the application model, which manages the user
    /// preferences.
    /// </summary>
    private void OnManagePluginUserConfiguration(ManagePluginUserConfiguration args)
    {
      applicationModel.ManagePluginUserPreferences(args.PluginID, args.Action);
    }

    /// <summary>
    /// Saves a new snapshot and refreshes the snapshot list of the study it belongs to. A snapshot
    /// with no studies is ignored.
    /// </summary>
    private void OnAddSnapshotArgs(AddSnapshotEventArgs args)
    {
      log.Debug("OnAddSnapshotArgs: caught AddSnapshot event");

      SnapshotInfo snapshot = args.Snapshot;
      if (snapshot != null && snapshot.Studies.Length > 0)
      {
        SnapshotManager snapshotManager = args.SnapshotManager;
        log.Debug("OnAddSnapshotArgs: :snapshot is valid");
        SnapshotModel snapshotModel = new SnapshotModel();

        // The manager and the study are updated only when the save succeeds. A failed save ends
        // here without a log entry.
        if (snapshotModel.AddSnapshot(snapshot))
        {
          PacsStudy studytoAddSnapshot = null;
          foreach (PacsStudy pacsStudy in snapshot.Studies)
          {
            // The owning study is the first one whose StudyRef equals the snapshot's StudyRef.
            if (pacsStudy.GlobalStudyId.StudyRef.Equals(snapshot.StudyRef))
            {
              studytoAddSnapshot = pacsStudy;
              break;
            }
          }
          // load the snapshot which is just saved successfully
          if (studytoAddSnapshot != null)
          {
            snapshotManager.AddSnapshot(snapshot);
            // The study's snapshot list is reloaded from the model, and the manager's current list
            // is set to that same reloaded list.
            studytoAddSnapshot.StudySnapshots = snapshotModel.LoadStudySnapshotList(studytoAddSnapshot);
            snapshotManager.CurrentSnapshots = studytoAddSnapshot.StudySnapshots;
          }
          else
          {
            log.Error("Load Current Activated study's snapshots failed.");
          }
        }
      }
    }
    /// <summary>
    /// Propagates the closing of a work list item to the other areas according to which controller
    /// closed it, so the source's own area is not updated twice. A null item is ignored.
    /// </summary>
    private void OnWorkListItemClosedEventArgs(IController source, WorkListItemClosedEventArgs args)
    {
      log.Debug("OnWorkListItemClosedEventArgs: caught WorkListItemClosed event");
      PacsStudy study = args.Item;
      if (study != null)
      {
        if (source is DisplayController)
        {
          log.Debug("OnWorkListItemClosedEventArgs: marking item as not in view in the list area");
          // When the display closes an item, the list area is told the study is no longer in view
          // or viewable, and the text area's active item is cleared.
          Publish(new MarkItemsInViewEvent(study, false));
          Publish(new MarkItemsViewableEvent(study, false));

          // now, remove it from the text area
          if (textAreaController != null)
          {
            log.Debug("OnWorkListItemClosedEventArgs: removing item from the text area");
            textAreaController.ActiveWorkListItem = null;
          }
        }
        else if (source is TextAreaController)
        {
          // remove it from display
          if (displayController != null)
          {
            log.Debug("OnWorkListItemClosedEventArgs: removing item from display");
            displayController.RemoveItem(study);
          }

          // and, remove it from the list area
          if (workListContainerController != null)
          {
            log.Debug("OnWorkListItemClosedEventArgs: removing item from list area");
            workListContainerController.RemoveItem(study);
          }
        }
        else if (source is FixupController)
        {
          // remove it from display
          if (displayController != null)
          {
            log.Debug("OnWorkListItemClosedEventArgs: removing item from display");
            displayController.RemoveItem(study);
          }
        }
        else 
        {
          log.Error("OnWorkListItemClosedEventArgs: unknown source for application event ItemClosedApplEventArgs");
        }
        // These run for every non-null item, including one from an unknown source. The current
        // context is cleared, and the last study-changed value is rebuilt from a null list.
        ClearCurrentContext();
        this.lastStudyChangedContextValue = GetKeyValuePairs(null);
      }
    }
  }
}

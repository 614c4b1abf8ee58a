/*
 * Drives the end-of-reporting dialog, where the user picks how to finish a report (save, cancel,
 * submit, suspend or one of the validation actions), a reviewer and an abnormal flag. The
 * constructor builds the model and view and registers itself and the model on the shared
 * FinishReportingDialogContext singleton, so it must finish before the other methods run. The
 * Enter*State, SetAvailableActionsState and SetValidationRadioButtons methods enable buttons from
 * the current application state, the server parameters and AuthorizationManager. On OK, the view's
 * choices are copied into the model and any reviewer or abnormal flag change is pushed to the
 * typed-or-online controller. The view is then closed and the chosen action is sent to the current
 * application state.
 */
using ZenlaDex.Framework;
using ZenlaDex.TextArea.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using System;
using System.Collections;
using System.Windows.Forms;
using Log=ZenlaDex.Instrumentation.Logger;

namespace ZenlaDex.TextArea
{
  class FinishReportingDialogController : TextAreaBaseController
  {
    #region Private Fields

    private readonly FinishReportingDialogModel model;
    private readonly FinishReportingDialogView view;
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(FinishReportingDialogController));
    /// <summary>
    /// Obtained by logger name rather than by type; only the OK and Cancel clicks write to it.
    /// </summary>
    private static readonly log4net.ILog wlog = log4net.LogManager.GetLogger("ImpaxClientWorkflow");

    private readonly TypedOrOnlineController typedOrOnlineController;
    /// <summary>
    /// Holds the dictation modes that IsInReportingMode treats as reporting mode. The values are
    /// boxed enum values, so Contains compares them through Equals.
    /// </summary>
    private readonly ArrayList checkMode;

    #endregion

    #region Constructors

    public FinishReportingDialogController(TypedOrOnlineController typedOrOnlineController, FinishReportingDialogModel finishReportingDialogModel)
    {

      // The context singleton is pointed at this controller before the arguments are checked, so
      // it is set even when a check below throws.
      FinishReportingDialogContext.Instance.FinishReportingDialogController = this;

      ArgumentValidation.ThrowIfNull("iaSpeechReportingController", typedOrOnlineController);
      ArgumentValidation.ThrowIfNull("finishReportingDialogModel", finishReportingDialogModel);

      // The list is filled once here and never changed afterwards.
      this.checkMode = new ArrayList();
      checkMode.Add(DictationMode.DigitalDictationWithSR);
      checkMode.Add(DictationMode.DigitalCentralTypist);

      this.typedOrOnlineController = typedOrOnlineController;

      // The base class and this class share one model instance. InitializeData loads it before the
      // view is built, because the view is constructed from it.
      base.Model = model = finishReportingDialogModel;
      model.InitializeData();

      FinishReportingDialogContext.Instance.Model = model;

      // The fifth argument is false only while the current state is an inline addendum state. The
      // last argument selects between one Validate button and the partial/full pair, which is the
      // same switch SetValidationRadioButtons uses.
      view = new FinishReportingDialogView(model, this, this.typedOrOnlineController, FinishReportingDialogContext.Instance, !(this.typedOrOnlineController.Context.CurrentState is AbstractNewInlineAddendumState), TaskData.Instance.RisParameters.EnableTwoValidationButtons);

      // The state is created only after the view exists. RaiseModelChanged is called last, so
      // listeners see the initialised model and state.
      FinishReportingDialogContext.Instance.CurrentState = new FinishReportingDialogState(FinishReportingDialogContext.Instance);
      model.RaiseModelChanged();

      /// Restore dialog position if set
      int leftPosition = EmbeddedReportingProfile.Instance.FinishReportDialogPositionX;
      int topPosition = EmbeddedReportingProfile.Instance.FinishReportDialogPositionY;

      // int.MinValue in either coordinate means no position was stored. Both coordinates must be
      // stored to place the dialog manually; for example X=200 with Y=int.MinValue still centres
      // the dialog over its parent.
      if (leftPosition != int.MinValue && topPosition != int.MinValue)
      {
          view.StartUpPosition = FormStartPosition.Manual;
          view.LeftPosition = leftPosition;
          view.TopPosition = topPosition;
      }
      else
      {
          view.StartUpPosition = FormStartPosition.CenterParent;
      }
    }

    #endregion

    #region Public Properties

    public bool IsStickySettingPresent
    {
      get { return model.IsStickySettingPresent; }
    }

    /// <summary>
    /// Indicates whether the view is still visible or has been disposed.
    /// This is used to avoid calling methods of the disposed view.
    /// </summary>
    public static bool IsVisible
    {
      get { return FinishReportingDialogView.IsVisible; }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Copies the current view choices into the model and persists them, so they can later come
    /// back as defaults.
    /// </summary>
    public void ButtonSetAsDefaultOnClick(object sender, EventArgs eventArgs)
    {
      log.Info("ButtonSetAsDefaultOnClick");
      FillModelFromView();
      model.PersistModel();
    }

    /// <summary>
    /// Copies the view's print check boxes, selected action, reviewer and abnormal flag into the
    /// model inside one Begin/EndEditModel bracket. OK and Set as default both use it.
    /// </summary>
    private void FillModelFromView()
    {
      model.BeginEditModel();
      model.AutomaticallyPrintReportForSave = view.AutomaticallyPrintReportForSave;
      model.AutomaticallyPrintReportForValidation = view.AutomaticallyPrintReportForValidation;
      model.DefaultActionName = view.SelectedAction;

      model.CurrentSelectedReportReviewer = view.SelectedReportReviewerValue;
      model.SelectedAbnormalFlag = view.SelectedAbnormalFlagCode;

      model.EndEditModel();
    }

    public void ButtonCancelOnClick(object sender, EventArgs eventArgs)
    {
      wlog.Info("ButtonCancelOnClick");
      view.DoClose();
    }

    /// <summary>
    /// Runs in a fixed order: save the position, sync the model, update the reviewer and flag,
    /// close the view, then dispatch the action.
    /// </summary>
    public void ButtonOkOnClick(object sender, EventArgs eventArgs)
    {
      wlog.Info("ButtonOkOnClick");

      /// Save the dialog position to the profile
      EmbeddedReportingProfile.Instance.FinishReportDialogPositionX = view.LeftPosition;
      EmbeddedReportingProfile.Instance.FinishReportDialogPositionY = view.TopPosition;

      FillModelFromView();

      // This must be computed before ReviewerKey is overwritten further down; afterwards the two
      // keys would always be equal.
      bool reviewerHasChanged = (typedOrOnlineController.Context.EmbeddedReportingModel.ReviewerKey != model.CurrentSelectedReportReviewer);

      // When the reviewer had been the current physician and a different reviewer is now chosen,
      // the physician's key is appended to ProxyFromList. Nothing here stops duplicate entries.
      if (typedOrOnlineController.Context.EmbeddedReportingModel.ReviewerKey == typedOrOnlineController.Context.EmbeddedReportingModel.CurrentPhysicianKey)
      {
          if (reviewerHasChanged)
          {
              typedOrOnlineController.Context.EmbeddedReportingModel.ProxyFromList.Add(typedOrOnlineController.Context.EmbeddedReportingModel.CurrentPhysicianKey);
          }
      }

      typedOrOnlineController.Context.EmbeddedReportingModel.ReviewerKey = model.CurrentSelectedReportReviewer;
      // Runs after ReviewerKey is updated, so the check sees the newly chosen reviewer.
      typedOrOnlineController.CheckSameAuthorDoneByAndSameReviewerBillingDoc(typedOrOnlineController.Model.EditStudyReportInfo, false);

      bool abnormalFlagHasChanged = false;
      // The flag is read only while its combo is enabled. Otherwise the reporting model keeps its
      // flag and abnormalFlagHasChanged stays false.
      if (view.AbnormalFlagEnabled)
      {
        abnormalFlagHasChanged = (typedOrOnlineController.Context.EmbeddedReportingModel.AbnormalFlagCode != model.SelectedAbnormalFlag);
        // The chained assignment writes the new code both into the reporting model and into the
        // main view's selection.
        typedOrOnlineController.View.SelectedAbnormalFlagValue = typedOrOnlineController.Context.EmbeddedReportingModel.AbnormalFlagCode = model.SelectedAbnormalFlag;
      }

      // Task data is updated only for the values that changed. The auto texts are refreshed once,
      // even when both the reviewer and the flag changed.
      if (reviewerHasChanged || abnormalFlagHasChanged)
      {
        if (reviewerHasChanged)
          typedOrOnlineController.PostStudyModel.TaskData.ChangeReportReviewer(typedOrOnlineController.Context.EmbeddedReportingModel.ReportKey, typedOrOnlineController.Context.EmbeddedReportingModel.ReviewerKey);

        if (abnormalFlagHasChanged)
          typedOrOnlineController.PostStudyModel.TaskData.ChangeReportAbnormalFlag(typedOrOnlineController.Context.EmbeddedReportingModel.ReportKey, typedOrOnlineController.Context.EmbeddedReportingModel.AbnormalFlagCode);

        typedOrOnlineController.ReportEditControl.UpdateAutoTexts(typedOrOnlineController.Context.EmbeddedReportingModel.PatientKey, typedOrOnlineController.Context.EmbeddedReportingModel.ReportKey);
      }

      // The action name is read before the view is closed, so the dispatch below never touches the
      // view.
      string selectedAction = view.SelectedAction;
      view.DoClose();

      try
      {
        // Action names are the SelectedRadioButton member names, the same strings that
        // SelectAction stores from sender.ToString(). An unknown name throws; the catch below logs
        // it and shows a generic error dialog after the dialog has already closed.
        if (selectedAction == SelectedRadioButton.radioButtonSaveReport.ToString())
        {
          typedOrOnlineController.Context.CurrentState.SaveReport(new SaveReportEvent(sender, eventArgs));
        }
        else if (selectedAction == SelectedRadioButton.radioButtonCancelReport.ToString())
        {
          typedOrOnlineController.Context.CurrentState.CancelReport(new CancelReportEvent(sender, eventArgs));
        }
        else if (selectedAction == SelectedRadioButton.radioButtonSubmitReport.ToString())
        {
          typedOrOnlineController.Context.CurrentState.SubmitForCorrection(new SubmitForCorrectionEvent(sender, eventArgs));
        }
        else if (selectedAction == SelectedRadioButton.radioButtonSuspendReport.ToString())
        {
          typedOrOnlineController.Context.CurrentState.Suspend(new SuspendEvent(sender, eventArgs));
        }
        else if (selectedAction == SelectedRadioButton.radioButtonValidateReport.ToString())
        {
          typedOrOnlineController.Context.CurrentState.SignReport(new SignReportEvent(sender, eventArgs));
        }
        else if (selectedAction == SelectedRadioButton.radioButtonPartiallyValidateReport.ToString())
        {
          typedOrOnlineController.Context.CurrentState.ValidatePartially(new PartialValidationEvent(sender, eventArgs));
        }
        else if (selectedAction == SelectedRadioButton.radioButtonFullyValidateReport.ToString())
        {
          typedOrOnlineController.Context.CurrentState.ValidateFully(new FullValidationEvent(sender, eventArgs));
        }
        else
        {
          // This exception lands in the catch below rather than reaching the caller.
          throw new ArgumentException(string.Format("Fall through unexpected value {0}", selectedAction));
        }
      }
      catch (Exception exception)
      {
        log.Error(exception.ToString());
        GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LanguageResources.LR.GetString("LR_ERROR_OCCURRED"), String.Empty,
                           GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
      }

      // Pending window messages are processed before the handler returns.
      Application.DoEvents();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// sender.ToString() must give a SelectedRadioButton member name, or Enum.Parse throws
    /// ArgumentException. The returned value comes from the sender even when it is unchecked or
    /// disabled, while DefaultActionName is cleared in those cases.
    /// </summary>
    public SelectedRadioButton SelectAction(object sender, EventArgs eventArgs, bool isChecked, bool isSenderEnabled)
    {
      
      log.Info("SelectAction");

      string radioButton = sender.ToString();

      model.BeginEditModel();
      model.AutomaticallyPrintReportForSave = view.AutomaticallyPrintReportForSave;
      model.AutomaticallyPrintReportForValidation = view.AutomaticallyPrintReportForValidation;
      
      if (isSenderEnabled)
      {
          if (isChecked)
          {
              model.DefaultActionName = radioButton;
          }
          else
          {
              model.DefaultActionName = string.Empty;
          }
      }
      else
      {
          model.DefaultActionName = string.Empty;
      }
      model.EndEditModel();

      // The save-print box is enabled only for Save; the validate-print box is enabled for any of
      // the three validation actions. For example, choosing full validation disables the first box
      // and enables the second.
      view.ManageAutomaticallyPrintReportForSave(model.DefaultActionName == SelectedRadioButton.radioButtonSaveReport.ToString());
      view.ManageAutomaticallyPrintReportForValidate(model.DefaultActionName == SelectedRadioButton.radioButtonPartiallyValidateReport.ToString() ||
                                                     model.DefaultActionName == SelectedRadioButton.radioButtonFullyValidateReport.ToString() ||
                                                     model.DefaultActionName == SelectedRadioButton.radioButtonValidateReport.ToString());

      return (SelectedRadioButton)Enum.Parse(typeof(SelectedRadioButton), radioButton);
    }

    /// <summary>
    /// Always returns true. Besides storing the reviewer, it recomputes the validation buttons and
    /// the abnormal flag combo for that reviewer.
    /// </summary>
    public bool ChangeReviewer(int newReviewerKey)
    {
      model.BeginEditModel();
      model.CurrentSelectedReportReviewer = newReviewerKey;
      model.EndEditModel();

      SetValidationRadioButtons(newReviewerKey);

      // The combo is enabled only when the server allows full validation and the new reviewer may
      // fully validate.
      view.AbnormalFlagComboEnabled = TaskData.Instance.RisServerParameters.FullValidationEnabled && AuthorizationManager.Instance.FullyValidateAllowed(newReviewerKey);

      return true;
    }

    /// <summary>
    /// Reads the state from EmbeddedReportingContext rather than from
    /// typedOrOnlineController.Context. Typed-offline states (digital or offline dictation,
    /// including addenda) never get a validation button.
    /// </summary>
    public void SetValidationRadioButtons(int newReviewerKey)
    {
      AbstractApplicationState currentState = EmbeddedReportingContext.Instance.CurrentState;

      bool isTypedOffline = (currentState is AbstractEditDigitalOrOfflineDictationState) || 
                                       (currentState is AbstractNewDigitalOrOfflineDictationState) ||
                                       (currentState is NewDigitalAddendumDictationState) ||
                                       (currentState is EditDigitalAddendumDictationState) ||
                                       (currentState is NewOfflineAddendumDictationState) ||
                                       (currentState is EditOfflineAddendumDictationState);

      if (TaskData.Instance.RisParameters.EnableTwoValidationButtons)
      {
        // Partial validation also needs the state to be neither an inline addendum nor an addendum
        // view of a finalized report. The server must allow it and the reviewer must be allowed to
        // validate.
        view.SetRadioButtonPartiallyValidateReportState(!isTypedOffline &&
                                                        !(currentState is AbstractNewInlineAddendumState) &&
                                                        (!(currentState is ViewAddendumState) || (EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReportStatus != ReportStatusCode.Finalized)) &&
                                                        TaskData.Instance.RisServerParameters.PartialValidationEnabled &&
                                                        AuthorizationManager.Instance.ValidationAllowed(newReviewerKey));
        // Full validation checks the general validation right without a key and the full
        // validation right for the given reviewer.
        view.SetRadioButtonFullyValidateReportState(!isTypedOffline &&
                                                    TaskData.Instance.RisServerParameters.FullValidationEnabled &&
                                                    AuthorizationManager.Instance.ValidationAllowed() &&
                                                    AuthorizationManager.Instance.FullyValidateAllowed(newReviewerKey));
      }
      else
      {
        view.SetRadioButtonValidateReportState(!isTypedOffline &&
                                               AuthorizationManager.Instance.ValidationAllowed());
      }
    }

    /// <summary>
    /// Only the dialog model is reset; the reporting model's reviewer is left unchanged.
    /// </summary>
    public void ResetReviewer()
    {
      model.BeginEditModel();
      // Restore original values
      model.CurrentSelectedReportReviewer = typedOrOnlineController.Context.EmbeddedReportingModel.ReviewerKey;
      model.EndEditModel();
    }

    /// <summary>
    /// Always returns true; the view state is not updated here.
    /// </summary>
    public bool ChangeAbnormalFlag(string newAbnormalFlagCode)
    {
      model.BeginEditModel();
      model.SelectedAbnormalFlag = newAbnormalFlagCode;
      model.EndEditModel();
      return true;
    }

    /// <summary>
    /// Returns false only when plain or full validation is chosen, the abnormal flag is mandatory
    /// and no flag code is selected. Partial validation or an optional flag mode always passes.
    /// </summary>
    public bool AbnormalFlagIsSetForValidation()
    {
      return !((view.SelectedAction == SelectedRadioButton.radioButtonValidateReport.ToString() ||
                view.SelectedAction == SelectedRadioButton.radioButtonFullyValidateReport.ToString()) &&
                  ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.AbnormalFlagMode == AbnormalFlagMode.Mandatory &&
               string.IsNullOrEmpty(view.SelectedAbnormalFlagCode));
    }

    /// <summary>
    /// True for the two dictation modes in checkMode or while an inline addendum is being created.
    /// In that case a reviewer must be chosen before OK is enabled.
    /// </summary>
    public bool IsInReportingMode()
    {
      return (checkMode.Contains(typedOrOnlineController.Context.EmbeddedReportingModel.CurrentDictationMode) ||
              typedOrOnlineController.Context.CurrentState is AbstractNewInlineAddendumState);
    }

    #endregion

    #region View Update Methods

    public void EnterActionSelectedState()
    {
      log.Info("EnterActionSelectedState");

      // (A && B) || !A reduces to !A || B: OK needs a reviewer value above zero only in reporting
      // mode. For example, reporting mode with reviewer value 0 leaves OK disabled whatever the
      // flag is.
      view.SetButtonOkState(((IsInReportingMode() && view.SelectedReportReviewerValue > 0) || !IsInReportingMode()) &&
                            AbnormalFlagIsSetForValidation());

      view.SetButtonCancelState(true);
      view.SetButtonSetAsDefaultState(false);
    }

    public void EnterNoActionSelectedState()
    {
      log.Info("EnterNoActionSelectedState");

      view.SetButtonOkState(false);
      view.SetButtonSetAsDefaultState(false);
      view.SetButtonCancelState(true);
    }

    /// <summary>
    /// Same OK rule as EnterActionSelectedState, except that Set as default is enabled.
    /// </summary>
    public void EnterSetAsDefaultAllowedState()
    {
      log.Info("EnterActionSelectedState");

      view.SetButtonSetAsDefaultState(true);
      view.SetButtonOkState(((IsInReportingMode() && view.SelectedReportReviewerValue > 0) || !IsInReportingMode()) &&
                            AbnormalFlagIsSetForValidation());
      view.SetButtonCancelState(true);
    }

    #endregion

    /// <summary>
    /// Sets the action radio buttons when a reviewer key is not given. The validation checks
    /// therefore call AuthorizationManager without a reviewer key, unlike
    /// SetValidationRadioButtons.
    /// </summary>
    public void SetAvailableActionsState()
    {
      AbstractApplicationState currentState = EmbeddedReportingContext.Instance.CurrentState;

      // Despite its name, this set also contains every typed-offline state listed next.
      bool isOnlineDictation = currentState is NewOnlineDictationState ||
          currentState is AbstractNewDigitalOrOfflineDictationState ||
          currentState is AbstractEditDigitalOrOfflineDictationState ||
          currentState is NewDigitalAddendumDictationState ||
          currentState is NewOfflineAddendumDictationState ||
          currentState is EditDigitalAddendumDictationState ||
          currentState is EditOfflineAddendumDictationState ||
          currentState is NewOnlineAddendumDictationState ||
          currentState is AbstractEditOnlineAddendumDictationState ||
          currentState is EditOnlineDictationOnOnlineEnabledStationState;

      bool isTypedOffline = currentState is AbstractEditDigitalOrOfflineDictationState || 
              currentState is AbstractNewDigitalOrOfflineDictationState ||
              currentState is NewDigitalAddendumDictationState ||
              currentState is EditDigitalAddendumDictationState ||
              currentState is NewOfflineAddendumDictationState ||
              currentState is EditOfflineAddendumDictationState;

      // Suspend is never offered in addendum states. In an edit digital or offline state it is
      // offered only while the report key is below 1.
      view.SetRadioButtonSuspendReportState(isOnlineDictation && 
                                            !(currentState is AddendumBaseState) &&
                                            ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.SuspendEnabled && 
                                            (!(currentState is AbstractEditDigitalOrOfflineDictationState) ||
                                             EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReportKey < 1));

      // Typed-offline states always get Submit; the other dictation states get it only when IA
      // submit is enabled.
      view.SetRadioButtonSubmitReportState(
        (isOnlineDictation && ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.IASubmitEnabled) 
        || isTypedOffline);


      if (TaskData.Instance.RisParameters.EnableTwoValidationButtons)
      {
        view.SetRadioButtonPartiallyValidateReportState(!isTypedOffline &&
                                                        !(currentState is AbstractNewInlineAddendumState) &&
                                                        (!(currentState is ViewAddendumState) || (EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReportStatus != ReportStatusCode.Finalized)) &&
                                                        TaskData.Instance.RisServerParameters.PartialValidationEnabled &&
                                                        AuthorizationManager.Instance.ValidationAllowed());
        view.SetRadioButtonFullyValidateReportState(!isTypedOffline &&
                                                    TaskData.Instance.RisServerParameters.FullValidationEnabled &&
                                                    AuthorizationManager.Instance.ValidationAllowed() &&
                                                    AuthorizationManager.Instance.FullyValidateAllowed());
      }
      else
      {
        view.SetRadioButtonValidateReportState(!isTypedOffline &&
                                               AuthorizationManager.Instance.ValidationAllowed());
      }
      // This check reads typedOrOnlineController.Context, while the rest of the method reads
      // EmbeddedReportingContext.Instance.
      view.SetRadioButtonSaveReportState(!isTypedOffline && !(typedOrOnlineController.Context.CurrentState is AbstractNewInlineAddendumState));
    }

    /// <summary>
    /// One flag drives both print check boxes.
    /// </summary>
    public void ManageCheckBoxes(bool doEnable)
    {
      view.ManageAutomaticallyPrintReportForSave(doEnable);
      view.ManageAutomaticallyPrintReportForValidate(doEnable);
    }

    /// <summary>
    /// New digital or offline addendum states get a single blank item with value "0".
    /// </summary>
    public ComboItem[] FillReportReviewers()
    {
      if (EmbeddedReportingContext.Instance.CurrentState is NewDigitalAddendumDictationState || EmbeddedReportingContext.Instance.CurrentState is NewOfflineAddendumDictationState)
      {

        ComboItem[] Reviewers1 = new ComboItem[1];
        Reviewers1[0] = new ComboItem("", "0");
        return Reviewers1;

      }
      else
      {
        PersonInfoType[] personInfos;

        // On success the reviewers are sorted by SortableComboItem's own ordering and shifted one
        // place, so the placeholder stays first. For example, 3 reviewers give an array of 4.
        if (ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.GetReviewers(out personInfos))
        {
          SortableComboItem[] reviewersSortableComboItems = new SortableComboItem[personInfos.Length];
          
          for (int i = 0; i < personInfos.Length; i++)
          {
            reviewersSortableComboItems[i] = new SortableComboItem(personInfos[i].Name.SingleByteName.LastName, personInfos[i].Id.IdText);

          }  // for
          Array.Sort(reviewersSortableComboItems);

          ComboItem[] comboItems = new ComboItem[reviewersSortableComboItems.Length + 1];
          // The placeholder's value "0" is below the value above zero that the OK rules require in
          // reporting mode.
          comboItems[0] = new ComboItem("<select a reviewer>", "0");

          System.Array.Copy(reviewersSortableComboItems, 0, comboItems, 1, reviewersSortableComboItems.Length);

          return comboItems;
        }
        else
        {
          // If the reviewer lookup fails, only the placeholder is offered.
          ComboItem[] comboItem = new ComboItem[1];
          comboItem[0] = new ComboItem("<select a reviewer>", "0");
          return comboItem;
        }
      }
    }
    
    /// <summary>
    /// A selected action is enough outside reporting mode. In reporting mode a reviewer above zero
    /// and a satisfied abnormal flag rule are also needed.
    /// </summary>
    public bool CheckIfOkToSkip()
    {
      bool result = ((view.SelectedAction != null));
      if (result && IsInReportingMode())
      {
        result = ((view.SelectedReportReviewerValue > 0) && (AbnormalFlagIsSetForValidation()));
      }
      return result;
    }

    public void DoShow()
    {
      // CheckIfOkToSkip is evaluated only when SkipEolDialog is set. When skipping, the OK event
      // goes to the dialog state without ever showing the view, and the speech mike events are
      // then unwired.
      if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.SkipEolDialog && CheckIfOkToSkip())
      {
        FinishReportingDialogContext.Instance.CurrentState.Ok(new OkEvent(this, null));
        view.UnwireSpeechMikeEvents();
      }
      else
      {
        view.DoShow();    
      }
    }
  }
}

/*
 * Connects the standard-text panel and its editor dialog to the embedded-reporting flow.
 * InitialiseStandardTextControl creates the panel and routes its insert callbacks to the current
 * application state as events instead of inserting directly. InsertStandartText and
 * InsertStandartTextUser do the actual insertion into the report edit control.
 * ShowStandardTextSetup opens the editor after taking the interactive report out of use, then
 * restores it in finally. The constructor listens to the speech controller so that recording
 * disables the panel buttons and stopping restores them.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using Interactive;
using log4net;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.StandardText
{
    public class StandardTextController : AbstractEmbeddedReportingController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (StandardTextController));

        public StandardTextController()
        {
            // The subscription is made only if a speech controller exists when this controller is
            // constructed. A controller created later is not listened to.
            if(TextArea.Views.ViewRegistry.Instance.EmbeddedReportingView.SpeechController != null)
            {
                TextArea.Views.ViewRegistry.Instance.EmbeddedReportingView.SpeechController.ControlEvent +=
                    delegate (object sender, ZenlaDex.TextArea.EmbeddedReporting.SpeechControl.ControlEventArgs controlEventArgs)
                    {
                        // Actions other than Start and Stop are ignored.
                        if (controlEventArgs.Action == ControlAction.Start)
                        {
                            DisableButtonsOnRecord();
                        } 
                        else 
                            if (controlEventArgs.Action == ControlAction.Stop)
                            {
                                EnableButtonsAfterRecord();
                            }
                    };
            }
        }
        
        public StandardTextControl StandardTextControl { get; set; }
        public IReportDicationEditControl InteractiveEditor { get; set; }

        public delegate void InsertStandartTextDelegate(string code);
        public void ShowStandardTextSetup(StandardTextDataContainer standardTextDataContainer)
        {
            // Starts from UseInteractive. When the current report is interactive, it is replaced
            // by the result of SetInteractiveReportToInactive. The final value chooses the editor
            // type and decides both the unsubscribe here and the resubscribe in finally.
            bool isInteractive = EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive;
            try
            {
                if (isInteractive)
                {
                    if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractiveForCurrent)
                        isInteractive = FacadeInteractive.Instance().SetInteractiveReportToInactive();
                    if (isInteractive)
                    {
                        ControllerRegistry.Instance.TypedOrOnlineController.UnsubscribeObserverInteractive();
                    }
                }
                // The interactive editor is used only while interactive is still on and the mode
                // is not NewFolder. NewFolder always gets the plain editor.
                using (StandardTextEditor standardTextEditor = (isInteractive) && (standardTextDataContainer.StandardReportEditMode != StandardReportEditMode.NewFolder) ? 
                    (StandardTextEditor)(new StandardTextInteractiveEditor()) : (StandardTextEditor)( new StandardTextEditor()))
                {
                    // Exposes the interactive editor while the dialog is open. It is reset to null
                    // in finally.
                    if (standardTextEditor is IReportDicationEditControl)
                        InteractiveEditor = standardTextEditor as IReportDicationEditControl;

                    // Initialize runs first. Codes and mode-specific data are set next, then the
                    // dialog is shown, closed, and its error flag is read before the using block
                    // disposes it.
                    standardTextEditor.Initialize(standardTextDataContainer.StandardReportEditMode, TypedOrOnlineController, standardTextDataContainer.Location);
                    standardTextEditor.SetCodes(standardTextDataContainer.Codes);
                    SetSpecificStandardTextEditorData(standardTextDataContainer, standardTextEditor);
                    standardTextEditor.DoShow();
                    standardTextEditor.Close();
                    // Errors the editor reports through this flag get the same message as
                    // exceptions caught below.
                    if (standardTextEditor.StandardTextErrorCreate)
                    {
                            GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                                               LanguageResources.LR.GetString("LR_STANDARD_TEXT_ERROR_WHILE_CREATING"),
                                               LanguageResources.LR.GetString("LR_ERROR"),
                                               GenericDialog.GenericDialogButtons.OK,
                                               MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error(e);
                GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                                   LanguageResources.LR.GetString("LR_STANDARD_TEXT_ERROR_WHILE_CREATING"),
                                   LanguageResources.LR.GetString("LR_ERROR"),
                                   GenericDialog.GenericDialogButtons.OK,
                                   MessageBoxIcon.Error);
            }
            finally
            {
                try
                {
                    // Reactivates the interactive report whenever the current report uses it, and
                    // resubscribes the observer under the same isInteractive flag used for the
                    // unsubscribe. Errors here are only logged, so cleanup cannot replace the
                    // dialog's own outcome.
                    if (Model.UseInteractiveForCurrent)
                    {
                        FacadeInteractive.Instance().SetInteractiveReportToActive();
                    }

                    if (isInteractive)
                    {
                        TypedOrOnlineController.SubscribeObserverInteractive();
                    }
                    InteractiveEditor = null;
                }
                catch (Exception e)
                {
                    log.Error(e);
                }
            }
        }

        /// <summary>
        /// Loads the editor according to the mode. New gets language data, the selected text and a
        /// parent. Copy gets language data, the existing report and a parent. Edit gets language
        /// data and the report, with no parent. NewFolder gets only a parent. Any other mode sets
        /// nothing.
        /// </summary>
        internal static void SetSpecificStandardTextEditorData(StandardTextDataContainer standardTextDataContainer, StandardTextEditor editor)
        {
            switch (standardTextDataContainer.StandardReportEditMode)
            {
                case StandardReportEditMode.New:
                    editor.SetLanguageData(standardTextDataContainer.StandardTextCurrentLanguageId, standardTextDataContainer.StandardTextPrefix, standardTextDataContainer.StandardTextSuffix);
                    editor.SetText(standardTextDataContainer.NewSelectedText);
                    editor.SetParent(standardTextDataContainer.ParentKey);
                    break;
                case StandardReportEditMode.Copy:
                    editor.SetLanguageData(standardTextDataContainer.StandardTextCurrentLanguageId, standardTextDataContainer.StandardTextPrefix, standardTextDataContainer.StandardTextSuffix);
                    editor.SetReport(standardTextDataContainer.StandardReport);
                    editor.SetParent(standardTextDataContainer.ParentKey);
                    break;
                case StandardReportEditMode.Edit:
                    editor.SetLanguageData(standardTextDataContainer.StandardTextCurrentLanguageId, standardTextDataContainer.StandardTextPrefix, standardTextDataContainer.StandardTextSuffix);
                    editor.SetReport(standardTextDataContainer.StandardReport);
                    break;
                case StandardReportEditMode.NewFolder:
                    editor.SetParent(standardTextDataContainer.ParentKey);
                    break;
            }
        }

        /// <summary>
        /// Panel callback. It wraps the code in an event with this controller as sender and leaves
        /// it to the current state to decide what happens.
        /// </summary>
        internal void InsertStandartTextEvent(string code)
        {
            CurrentState.InsertStandardText(new InsertStandardTextEvent(this, null, code));
        }

        internal void InsertStandartTextUserEvent(int key)
        {
            CurrentState.InsertStandardTextUser(new InsertStandardTextUserEvent(this, null, key));
        }

        /// <summary>
        /// Performs the insertion by code into the TypedOrOnlineController's report edit control.
        /// </summary>
        public void InsertStandartText(string code)
        {
            TypedOrOnlineController.ReportEditControl.InsertStandardTextByCode(code);
        }

        /// <summary>
        /// Same as InsertStandartText but looks the text up by user key.
        /// </summary>
        public void InsertStandartTextUser(int key)
        {
            TypedOrOnlineController.ReportEditControl.InsertStandardTextUserByKey(key);
        }

        /// <summary>
        /// Requires InitialiseStandardTextControl to have run, because StandardTextControl is used
        /// without a null check. Department texts are set only when a request department exists.
        /// User texts are always set.
        /// </summary>
        public void FillStandardTextTrees()
        {
            if (this.PostStudyModel.RequestDepartment != null)
            {
                this.StandardTextControl.SetDepartment(this.PostStudyModel.RequestDepartment.Code);
            }
            this.StandardTextControl.SetUser();
        }

        internal void InitialiseStandardTextControl()
        {
            // Each call builds a new panel, hooks both insert callbacks to it, and hands it to the
            // shared view.
            this.StandardTextControl = new StandardTextControl(this.TypedOrOnlineController);
            this.StandardTextControl.InsertStandardTextDelegate += this.InsertStandartTextEvent;
            this.StandardTextControl.InsertStandardTextUserDelegate += this.InsertStandartTextUserEvent;
            this.View.AssignStandardTextControl(this.StandardTextControl);
        }
        public void DisableButtonsOnRecord()
        {
            // The null check lets speech events that arrive before the panel exists pass without
            // effect.
            if (this.StandardTextControl != null)
            {
                this.StandardTextControl.DisableButtonsOnRecord();
            }
        }

        public void EnableButtonsAfterRecord()
        {
            if (this.StandardTextControl != null)
            {
                // Restores the buttons to their state before recording, rather than enabling them
                // all.
                this.StandardTextControl.EnableButtonsToPreviousState();
            }
        }
    }
}

/*
 * Shows failed background reports in a form. A FailedReportsDialogController renders the work list
 * inside workListPanel, with a hint label above it and OK and Cancel buttons below. Callers
 * construct the form, set ViewFont, call Initialize with the controller, and call ShutDown
 * afterwards to detach handlers and shut the controller down. Picking an item by OK, by the
 * controller's OpenItems or by double-click raises itemDoubleClickEvent with that item and closes
 * the form. The OK and double-click paths first run the item through ShowEndSessionDialog, which
 * can ask the user to end an ongoing dictation for another patient. Escape and Cancel close with
 * DialogResult.Cancel.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using log4net;
using ZenlaDex.WorkList;

#endregion

namespace ZenlaDex.TextArea.EmbeddedReporting.BackgroundReporting
{
    /// <summary>
    /// Summary description for FailedReportsDialog.
    /// </summary>
    public class FailedReportsDialog : BaseFormView
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.EmbeddedReporting.BackgroundReporting.FailedReportsDialog");

        private Panel workListPanel;
        private Button okButton;
        private Button cancelButton;

        public delegate void ItemDoubleClickEvent(object sender, IWorkListItem item);

        /// <summary>
        /// Receives the item chosen in the dialog. It is cleared in both Dispose and ShutDown so
        /// the form no longer holds its listeners.
        /// </summary>
        public event ItemDoubleClickEvent itemDoubleClickEvent;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container components;
        /// <summary>
        /// Assigned only in Initialize. ShutDown and the button and list handlers dereference it,
        /// so Initialize must run before them.
        /// </summary>
        private FailedReportsDialogController failedReportsDialogControllerController;
        private readonly Infrastructure.AutoSizeLabel hintLabel;

        public System.Drawing.Font ViewFont { get; set; }

        public FailedReportsDialog()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // Overrides the designer size; the Layout handler then positions every control
            // relative to ClientSize.
            Size = new System.Drawing.Size(705, 400);
            Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

            // Built here rather than in InitializeComponent. AutoSize is off because the Layout
            // handler sets its width. Initialize replaces its text when the report list is empty.
            hintLabel = new Infrastructure.AutoSizeLabel
                            {
                                ForeColor = GuiColors.LabelForeColor,
                                AutoSize = false,
                                Margin = new Padding(3),
                                Text = LR.GetString("LR_BRS_ERROR_DIALOG_HINT_TEXT")
                            };
            Controls.Add(hintLabel);
        }

        protected override void Dispose(bool disposing)
        {
            // Clean up any resources being used.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Clearing the event drops references to subscribers.
                itemDoubleClickEvent = null; // release event listeners.
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer positions are placeholders: both buttons start at the same point, and
        /// FailedReportsDialog_Layout moves them apart. Initialize replaces the button texts with
        /// localised ones.
        /// </summary>
        private void InitializeComponent()
        {
            this.workListPanel = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // panSelectorView
            // 
            this.workListPanel.Location = new System.Drawing.Point(12, 16);
            this.workListPanel.Name = "panSelectorView";
            this.workListPanel.Size = new System.Drawing.Size(662, 296);
            this.workListPanel.TabIndex = 2;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(580, 324);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(94, 28);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "okButton";
            // 
            // cmdCancel
            // 
            this.cancelButton.Location = new System.Drawing.Point(580, 324);
            this.cancelButton.Name = "cmdCancel";
            this.cancelButton.Size = new System.Drawing.Size(94, 28);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "cmdCancel";
            // 
            // BRSFailedReportDialog
            // 
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.workListPanel);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BRSFailedReportDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = LR.GetString("LR_BRS_ERROR_DIALOG_CAPTION");
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FailedReportsDialog_KeyPress);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Controller options and event subscriptions are set before the controller's Initialize
        /// call, and ReportList is read only after it. The method always returns true.
        /// </summary>
        public bool Initialize(FailedReportsDialogController controller)
        {
            log.Debug("Initialize: setting up BRS failed reports dialog");

            failedReportsDialogControllerController = controller;

            // Set font
            Font = ViewFont;

            BackColor = GuiColors.PopupDialogBackColor;

            // The Layout handler is attached here rather than in the constructor, so positioning
            // by it starts only after Initialize.
            Layout += FailedReportsDialog_Layout;

            okButton.Text = LR.GetString("LR_OK");
            okButton.BackColor = GuiColors.ButtonBackColor;
            okButton.ForeColor = GuiColors.ButtonForeColor;
            okButton.Click += okButton_Click;

            cancelButton.Text = LR.GetString("LR_CANCEL");
            cancelButton.BackColor = GuiColors.ButtonBackColor;
            cancelButton.ForeColor = GuiColors.ButtonForeColor;
            cancelButton.Click += cancelButton_Click;

            // The buttons are sized only after their localised text has been assigned.
            GuiUtilities.SizeButton(this, okButton);
            GuiUtilities.SizeButton(this, cancelButton);

            failedReportsDialogControllerController.RestrictPaintSelect = true;
            failedReportsDialogControllerController.ShowContextMenu = false;
            failedReportsDialogControllerController.ComponentContainer = workListPanel;
            failedReportsDialogControllerController.DisableSelect = false; // Beware: This is overridden by the RestrictSelect if it is defined
            failedReportsDialogControllerController.SingleSelect = false; // This can be overridden by the RestrictSelect setting
            failedReportsDialogControllerController.ShowColumnSelector = true;
            failedReportsDialogControllerController.DisableGroupingColumn = true;
            failedReportsDialogControllerController.OpenItems += FailedReportsDialog_OpenItems;
            failedReportsDialogControllerController.workListItemDoubleClickEvent += FailedReportsDialog_itemDoubleClickEvent;
            failedReportsDialogControllerController.PerformSort = false;

            failedReportsDialogControllerController.Initialize();

            // A null or empty report list swaps the hint for the resolved-state text.
            if (failedReportsDialogControllerController.ReportList == null ||
                failedReportsDialogControllerController.ReportList.Count == 0)
            {
                hintLabel.Text = LR.GetString("LR_BRS_ERROR_DIALOG_RESOLVED_HINT_TEXT");
            }

            return true;
        }

        /// <summary>
        /// Detaches each handler attached in Initialize, plus the KeyPress handler wired in
        /// InitializeComponent, then shuts the controller down.
        /// </summary>
        public override void ShutDown()
        {
            log.Debug("ShutDown: shutting down the BRS failed reports dialog");

            Layout -= FailedReportsDialog_Layout;
            okButton.Click -= okButton_Click;
            cancelButton.Click -= cancelButton_Click;

            failedReportsDialogControllerController.OpenItems -= FailedReportsDialog_OpenItems;
            failedReportsDialogControllerController.workListItemDoubleClickEvent -= FailedReportsDialog_itemDoubleClickEvent;

            KeyPress -= FailedReportsDialog_KeyPress;

            itemDoubleClickEvent = null; // release event listeners

            if (failedReportsDialogControllerController != null)
            {
                failedReportsDialogControllerController.ShutDown();
            }
        }

        #region Event handling

        private void FailedReportsDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Escape. KeyPreview is set in InitializeComponent so the form
            // receives the key before the focused control.
            if (e.KeyChar == (char)27) //esc pressed
            {
                DialogResult = DialogResult.Cancel;
                CloseDialog();
            }
        }

        private void CloseDialog()
        {
            Close();
        }

        #endregion

        #region Layout

        /// <summary>
        /// Stacks the hint label, the panel and the buttons. The panel height is the client height
        /// minus the button, the hint and four vertical gaps. Example: with a 361-pixel client,
        /// 28-pixel buttons, a 20-pixel hint and 8-pixel spacing, the panel is 361 - 28 - 20 - 32 =
        /// 281 pixels. Cancel is right-aligned under the panel, and OK sits one gap to its left.
        /// </summary>
        private void FailedReportsDialog_Layout(object sender, LayoutEventArgs e)
        {
            SuspendLayout();

            hintLabel.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
            // Uses the outer Width minus three gaps, while the panel below uses ClientSize.Width
            // minus two.
            hintLabel.Width = Width - GuiUtilities.HorizontalSpacing * 3;

            workListPanel.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing, hintLabel.Bottom + GuiUtilities.VerticalSpacing);
            workListPanel.Size = new System.Drawing.Size(ClientSize.Width - GuiUtilities.HorizontalSpacing * 2, ClientSize.Height - okButton.Height - hintLabel.Height - GuiUtilities.VerticalSpacing * 4);

            cancelButton.Location = new System.Drawing.Point(workListPanel.Left + workListPanel.Width - cancelButton.Width, workListPanel.Top + workListPanel.Height + GuiUtilities.VerticalSpacing);
            okButton.Location = new System.Drawing.Point(cancelButton.Left - okButton.Width - GuiUtilities.HorizontalSpacing, workListPanel.Top + workListPanel.Height + GuiUtilities.VerticalSpacing);

            ResumeLayout();
        }

        #endregion

        #region UI methods

        /// <summary>
        /// Show the end session dialog
        /// </summary>
        /// <returns>True is the workflow can continue with the currently selected patient and failed report.</returns>
        public static bool ShowEndSessionDialog(IWorkListItem item)
        {
            // Returns false only when the end-session dialog is shown and the user declines. When
            // QuadratRisIsPresent has any value other than notPresent, the whole check is skipped
            // and the result is true.
            bool ret = true;

            //
            // Selecting a worklist item for a patient foreign to the current context results
            // in asking the reporting user to terminate. The report is not locked yet so the user
            // can post pone the editing of the report to a latter stage.
            //

            //
            // Quadrat shows its own popup - so alway skip this one
            //
            if (TaskData.Instance.QuadratRisIsPresent == TaskData.PresenceValues.notPresent)
            {
                // A null PatientId counts as a different patient. Otherwise the global id is
                // compared with the shown patient's IdText, and the local id is compared whenever
                // the global test did not already mark a difference. Example: global "G1" matching
                // IdText "G1" with local "P7" still marks a different patient. If the shown
                // patient info or its Id is null, the item counts as the same patient.
                bool differentPatient = false;

                if (item.PatientId == null)
                {
                    differentPatient = true;
                }
                else if ((!string.IsNullOrEmpty(item.PatientId.GlobalPatientId)) // warning: item.PatientId.GlobalPatientId) can be "<value not supported>"
                         && (TaskData.Instance.ShownPatientInfo != null)
                         && (TaskData.Instance.ShownPatientInfo.Id != null)
                         && (item.PatientId.GlobalPatientId != TaskData.Instance.ShownPatientInfo.Id.IdText))
                {
                    differentPatient = true;
                }
                else if ((!string.IsNullOrEmpty(item.PatientId.PatientId)) // item.PatientId.PatientId) can be "<value not supported>"
                         && (TaskData.Instance.ShownPatientInfo != null)
                         && (TaskData.Instance.ShownPatientInfo.Id != null)
                         && (item.PatientId.PatientId != TaskData.Instance.ShownPatientInfo.Id.IdText))
                {
                    differentPatient = true;
                }

                if (!differentPatient)
                {
                    return true;
                }

                //
                // Only show the user dialog when the user was dictating and has just selected a failed report
                // for a patient foreign to the current context
                //
                var model = EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel;
                // Without a model, or when it is not dictating, ret stays true and no dialog
                // appears.
                if (model != null && model.IsCurrentlyDictating)
                {
                    var controller = new EmbeddedReporting.EndSessionDialog.EndSessionDialogController();
                    var result = controller.DoShow();

                    if (result)
                    {
                        // On confirmation the ongoing dictation is persisted, and the static
                        // switch flags record that the switch is treated as coming from the image
                        // area rather than the work list.
                        controller.PersistOngoingDictation();

                        EmbeddedReporting.EndSessionDialog.EndSessionDialogController.IsCurrentPatientSwitchByWorkList = false;
                        EmbeddedReporting.EndSessionDialog.EndSessionDialogController.IsPatientSwitchByImageArea = true;

                        ret = true;
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }

            return ret;
        }

        #endregion

        #region Button Handling Methods

        /// <summary>
        /// Only the first selected item is used. The form closes with DialogResult.OK even when
        /// nothing is selected or the user declined the end-session dialog.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            List<IWorkListItem> workListItems = failedReportsDialogControllerController.SelectedWorkListItems;

            if (workListItems != null && workListItems.Count > 0)
            {
                IWorkListItem item = workListItems[0];

                bool canContinue = ShowEndSessionDialog(item);

                if (canContinue)
                {
                    // Emit the double click event
                    if (item != null && itemDoubleClickEvent != null)
                    {
                        itemDoubleClickEvent(this, item);
                    }
                }
            }

            DialogResult = DialogResult.OK;
            CloseDialog();
        }

        void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            CloseDialog();
        }

        /// <summary>
        /// Unlike the OK and double-click paths, this path raises itemDoubleClickEvent without
        /// calling ShowEndSessionDialog. The wait cursor is shown only while subscribers run. Only
        /// the first entry is used, and only if it is an IWorkListItem.
        /// </summary>
        void FailedReportsDialog_OpenItems(object sender, OpenItemsEventArgs args)
        {
            if (TopLevelControl != null)
            {
                TopLevelControl.Cursor = Cursors.WaitCursor;
            }

            if (args.WorkList != null && args.WorkList.Count > 0)
            {
                var workListItem = args.WorkList[0] as IWorkListItem;

                if (workListItem != null && itemDoubleClickEvent != null)
                {
                    itemDoubleClickEvent(this, workListItem);
                }
            }

            if (TopLevelControl != null)
            {
                TopLevelControl.Cursor = Cursors.Default;
            }

            DialogResult = DialogResult.OK;
            CloseDialog();
        }

        /// <summary>
        /// When the user declines the end-session dialog, nothing is raised and the form stays
        /// open.
        /// </summary>
        private void FailedReportsDialog_itemDoubleClickEvent(object sender, EventContext context, IWorkListItem item)
        {
            var ret = ShowEndSessionDialog(item);
            
            if (ret)
            {
                 if (TopLevelControl != null)
                {
                    TopLevelControl.Cursor = Cursors.WaitCursor;
                }

                if (itemDoubleClickEvent != null)
                {
                    itemDoubleClickEvent(this, item);
                }
                
                if (TopLevelControl != null)
                {
                    TopLevelControl.Cursor = Cursors.Default;
                }

                DialogResult = DialogResult.OK;
                CloseDialog();
            }
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using log4net;

using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// User control consisting of a navigational pane on the left to allow the
    /// user to select a menu item, and a details pane on the right that displays appropriate
    /// detailed information based upon what the user selected on the navigational pane.
    /// This module is designed to be contained in the PresetConfigUserControl.
    /// </summary>
    public class PresetConfigDetailsContainer : BaseComponentView
    {
        #region
        // private fields
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PresetConfigDetailsContainer");
        private Panel detailsPanel;
        private Label presetNameLabel;
        private Label presetModifiedLabel;

        private readonly Container components;

        private PresetListPageView presetListView;
        private PresetDetailsTabView presetTabView;
        private PresetDetailsWizardView wizardView;

        // delegate methods for parent
        public delegate void ListAddButtonEvent(object sender, string userProfileID);
        public event ListAddButtonEvent listAddButtonEvent;

        public delegate void ListRemovePresetsEvent(object sender, Int64[] presetRefs);
        public event ListRemovePresetsEvent listRemovePresetsEvent;

        public delegate void ListCopyButtonEvent(object sender, Int64 presetRef, String userProfileID);
        public event ListCopyButtonEvent listCopyButtonEvent;

        public delegate void ListEditButtonEvent(object sender, Int64 printerAERef, Int64 presetRef);
        public event ListEditButtonEvent listEditButtonEvent;

        public delegate void SaveEditEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
        public event SaveEditEvent saveEditEvent;

        public delegate void CancelEditEvent(object sender);
        public event CancelEditEvent cancelEditEvent;

        public delegate void WizardCancelEditEvent(object sender);
        public event WizardCancelEditEvent wizardCancelEditEvent;

        public delegate void RefreshEvent(object sender);
        public event RefreshEvent refreshEvent;

        public delegate void GetPresetListRequestEvent(object sender, string userProfileID, bool includeSystem);
        public delegate void GetPrinterDetailsRequestEvent(object sender, long printerAeRef);
        public delegate void GetPrinterDetailsWizardRequestEvent(object sender, long printerAeRef, PrinterConfigInstalledData printerConfigInstalledData);
        public event GetPrinterDetailsWizardRequestEvent getPrinterDetailsWizardRequestEvent;

        #endregion

        #region public methods

        /// <summary>
        /// Class constructor.
        /// </summary>
        public PresetConfigDetailsContainer()
        {
            InitializeComponent();

            // set the dock style of the Control
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Method is used to perform initialization tasks which would otherwise belong in a constructor.
        /// (Constructors should really be a no-args method.)
        /// </summary>
        /// <returns>Set to true if initialization proves sucessful, or false if not.</returns>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize: call to base.Initialize() failed");
                return false;
            }

            // set the font and color attributes
            presetNameLabel.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
            presetNameLabel.Font = GuiFonts.NormalBold(this);
            presetNameLabel.BackColor = GuiColors.ConfigAreaBackground;
            presetModifiedLabel.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
            presetModifiedLabel.Font = GuiFonts.NormalBold(this);
            presetModifiedLabel.BackColor = GuiColors.ConfigAreaBackground;
            return true;
        }

        /// <summary>
        /// Creates and loads a PresetListPageView (which is designed
        /// to display a list of presets).
        /// </summary>
        private void CreateListView()
        {
            // The list view is built once and reused; only the tab view and wizard are rebuilt
            // each time they are opened.
            if (presetListView != null) return;
            presetListView = new PresetListPageView
            {
                Parent = detailsPanel
            };
            // The list stays hidden until LoadPresetListData has filled it, so an empty list is
            // never shown.
            presetListView.Hide();
            // If initialization fails the field still holds the view, so later calls use it, but
            // none of its button events are hooked up and add, edit, remove and copy never reach
            // the host.
            if (!presetListView.Initialize())
            {
                log.Error("CreateListView: presetListView initialization failed");
                return;
            }
            presetListView.addButtonEvent += presetListView_addButtonEvent;
            presetListView.removeButtonEvent += presetListView_removeButtonEvent;
            presetListView.editButtonEvent += presetListView_editButtonEvent;
            presetListView.copyButtonEvent += presetListView_copyButtonEvent;
        }

        /// <summary>
        /// Loads a PresetDetailsTabView (which is designed
        /// to display the properties of a preset).
        /// </summary>
        private void LoadTabView()
        {
            // Each edit session gets a new tab view, so nothing from the previous preset carries
            // over. The old one is disposed here, but the field is only reassigned on the next
            // line.
            if (presetTabView != null) presetTabView.Dispose();
            presetTabView = new PresetDetailsTabView
            {
                Parent = detailsPanel
            };
            // On failure the new view is kept but its cancel, save and modified events are not
            // hooked up, so LoadPresetEditData still shows it.
            if (!presetTabView.Initialize())
            {
                log.Error("LoadTabView: presetTabView initialization failed");
                return;
            }
            presetTabView.cancelEditEvent += edit_cancelEvent;
            presetTabView.saveEditEvent += edit_saveEvent;
            presetTabView.displayModifiedEvent += edit_displayModifiedEvent;
        }

        /// <summary>
        /// Loads a PresetDetailsWizardView. Used for inputting a new preset.
        /// </summary>
        private void LoadWizardView()
        {
            // Same pattern as LoadTabView: any earlier wizard is disposed and a new one is created
            // for every add or copy.
            if (wizardView != null) wizardView.Dispose();
            wizardView = new PresetDetailsWizardView
            {
                Parent = detailsPanel
            };
            // On failure the wizard's cancel, save and printer-detail events stay unwired, so it
            // could never close itself or save.
            if (!wizardView.Initialize())
            {
                log.Error("LoadWizardView: wizardView initialization failed");
                return;
            }
            wizardView.cancelEditEvent += wizardView_cancelEditEvent;
            wizardView.saveNewPresetEvent += wizardView_saveNewPrinterEvent;
            wizardView.getPrinterDetailsRequestEvent += wizardView_getPrinterDetailsRequestEvent;
        }

        /// <summary>
        /// Update the preset name label on the upper right of the Control.
        /// </summary>
        public void UpdatePresetLabel(string presetName)
        {
            presetNameLabel.Text = presetName;
            presetNameLabel.AutoSize = true;
            // With AutoSize on, Width already reflects the new text, so the label's right edge
            // stays 10 pixels in from this control's Right edge. Example: Right 696 and width 120
            // give X = 566. Right is measured in the parent's coordinates, so this only matches
            // the control's own right edge while Left is 0.
            presetNameLabel.Location = new Point(Right - presetNameLabel.Width - 10, 8);
        }

        /// <summary>
        /// Update the modified label on the upper left of the Control.
        /// </summary>
        private void UpdatePresetLabelModified(bool modifiedFlag)
        {
            presetModifiedLabel.AutoSize = true;
            // An empty string hides the indicator but keeps the label in place.
            presetModifiedLabel.Text = modifiedFlag ? LR.GetString("LR_MODIFIED") : "";
        }

        /// <summary>
        /// Load preset data on the PresetListView.
        /// </summary>
        public void LoadPresetListData(PrinterConfigInstalledData printerConfigInstalledData, string userProfileGUID)
        {
            // remove the preset tab view if present
            if (presetTabView != null) presetTabView.Dispose();
            // After Dispose the field is set to null so that UpdateSupportedPrinterData and later
            // loads treat the view as absent.
            presetTabView = null;

            // remove the wizard view if present
            if (wizardView != null) wizardView.Dispose();
            wizardView = null;

            // create the preset list only if it is not already present (should be)
            if (presetListView == null) CreateListView();
            
            // load the data
            presetListView.LoadPresets(printerConfigInstalledData, userProfileGUID);
            // Showing the list is the way back from the tab view and the wizard, which were both
            // removed above.
            presetListView.Show();

            // reset the modified label
            UpdatePresetLabelModified(false);
        }

        /// <summary>
        /// Load preset edit data and open the preset tab view.
        /// </summary>
        public void LoadPresetEditData(PrinterConfigInstalledData printerConfiginstalledData, Int64 presetRef)
        {
            // LoadTabView runs before presetListView is used. If the list was never created, the
            // new tab view is already loaded when the Hide call throws.
            LoadTabView();
            presetTabView.LoadPresetData(printerConfiginstalledData, presetRef);
            UpdatePresetLabelModified(false);

            // hide the preset list page
            presetListView.Hide();
            // show the preset tab page
            presetTabView.Show();
        }

        public void UpdateSupportedPrinterData(PrinterConfigSupportedData printerConfigSupportedData)
        {
            // Supported-printer data can arrive when no edit view is open, for example after the
            // list has been reloaded. It is dropped in that case.
            if (presetTabView != null)
            {
                presetTabView.UpdateSupportedPrinterData(printerConfigSupportedData);
            }
        }

        /// <summary>
        /// Add new preset data on the PresetDetailsWizardView.
        /// </summary>
        public void LoadNewPresetAddData(PrinterConfigInstalledData printerConfigInstalledData, string userProfileID)
        {
            // hide the preset list page
            presetListView.Hide();

            // remove the preset tab view if present
            if (presetTabView != null) presetTabView.Dispose();
            presetTabView = null;

            // update the preset name label
            UpdatePresetLabelModified(false);
            // The label is set before the wizard loads, so the header is already correct when the
            // wizard first appears.
            UpdatePresetLabel(LR.GetString("LR_ADDING_A_NEW_PRESET"));
            LoadWizardView();

            // load the data
            wizardView.LoadNewPresetData(printerConfigInstalledData, userProfileID);
            // show the wizard
            wizardView.Show();
        }

        public void ContinueAddNewPreset(PrinterConfigInstalledData printerConfigInstalledData, PrinterConfigSupportedData printerConfigSupportedData)
        {
            // Only valid while a wizard opened by LoadNewPresetAddData or LoadCopyPresetData is
            // still open. This typically answers the getPrinterDetailsWizardRequestEvent raised by
            // that wizard.
            wizardView.ContinueAddNewPrinter(printerConfigInstalledData, printerConfigSupportedData);
        }

        /// <summary>
        /// Load Copy Preset Settings in the PresetDetailsWizardView.
        /// </summary>
        public void LoadCopyPresetData(PrinterConfigInstalledData printerConfigInstalledData, string userProfileID, Int64 originalPresetRef)
        {
            // hide the preset list page
            presetListView.Hide();

            // remove the preset tab view if present
            if (presetTabView != null) presetTabView.Dispose();
            presetTabView = null;

            // update the preset name label
            UpdatePresetLabelModified(false);
            UpdatePresetLabel(LR.GetString("LR_ADDING_NEW_PRESET_FROM_COPY"));
            LoadWizardView();

            // load the data
            wizardView.LoadCopyPrinterData(printerConfigInstalledData, userProfileID, originalPresetRef);
            // show the wizard
            wizardView.Show();
        }

        /// <summary>
        /// Only the designer container is disposed here. The child views have detailsPanel as their
        /// parent and are disposed with it through the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            detailsPanel = new Panel();
            presetNameLabel = new Label();
            presetModifiedLabel = new Label();
            SuspendLayout();
            // 
            // detailsPanel
            // 
            detailsPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            detailsPanel.Location = new Point(0, 32);
            detailsPanel.Name = "detailsPanel";
            detailsPanel.Size = new Size(696, 360);
            detailsPanel.TabIndex = 0;
            // 
            // presetNameLabel
            // 
            presetNameLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            presetNameLabel.Location = new Point(416, 8);
            presetNameLabel.Name = "presetNameLabel";
            presetNameLabel.Size = new Size(272, 24);
            presetNameLabel.TabIndex = 3;
            presetNameLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // presetModifiedLabel
            // 
            presetModifiedLabel.Location = new Point(8, 8);
            presetModifiedLabel.Name = "presetModifiedLabel";
            presetModifiedLabel.Size = new Size(244, 23);
            presetModifiedLabel.TabIndex = 4;
            presetModifiedLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // PrinterConfigDetailsContainer
            // 
            Controls.Add(presetModifiedLabel);
            Controls.Add(presetNameLabel);
            Controls.Add(detailsPanel);
            Name = "PrinterConfigDetailsContainer";
            Size = new Size(696, 392);
            Resize += PresetConfigDetailsContainer_Resize;
            SizeChanged += PresetConfigDetailsContainer_SizeChanged;
            ResumeLayout(false);
        }
        #endregion

        #region event handlers

        private void PresetConfigDetailsContainer_Resize(Object sender, EventArgs e)
        {
            // Resize and SizeChanged both repaint the panel and all its children, so views docked
            // inside redraw after a size change.
            detailsPanel.Invalidate(true);
        }

        private void PresetConfigDetailsContainer_SizeChanged(Object sender, EventArgs e)
        {
            detailsPanel.Invalidate(true);
        }

        /// <summary>
        /// This event handler is used when the user presses the cancel edit button in the
        /// PresetDetailsTabView module.
        /// </summary>
        /// <param name="sender"></param>
        void edit_cancelEvent(Object sender)
        {
            // switch back to the preset list view
            presetTabView.Hide();
            // The tab view is only hidden here; it is disposed the next time LoadTabView or
            // LoadPresetListData runs.
            presetListView.Show();

            // update the modified label
            UpdatePresetLabelModified(false);
            // The cancel request goes to the host before the refresh, so the host can drop its
            // edit state before the list data is reloaded.
            if (cancelEditEvent != null) cancelEditEvent(sender);
            if (refreshEvent != null) refreshEvent(sender);
        }

        /// <summary>
        /// This event handler is used when the user presses the save edit button on the
        /// PresetDetailsTabView module.
        /// </summary>
        /// <param name="sender"></param>
        void edit_saveEvent(Object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            // The edit view stays open after saving. Only the modified marker is cleared, on the
            // assumption that the host accepted the data.
            if (saveEditEvent != null) saveEditEvent(sender, printerConfigInstalledData);

            // update the modified label
            UpdatePresetLabelModified(false);
        }

        /// <summary>
        /// This event handler is used when edited data has changed and the
        /// modified indicator needs to be shown or hidden.
        /// </summary>
        /// <param name="sender"></param>
        void edit_displayModifiedEvent(Object sender, bool displayLabel)
        {
            // update the modified label
            UpdatePresetLabelModified(displayLabel);
        }

        /// <summary>
        /// This event handler is used when the wizard is cancelled or finished; it removes
        /// the wizard and switches back to the preset list.
        /// </summary>
        /// <param name="sender">Object reference</param>
        void wizardView_cancelEditEvent(Object sender)
        {
            // remove the wizard and switch back to the preset list view
            if (wizardView != null)
            {
                wizardView.Hide();
                // The wizard is disposed rather than kept hidden; each add or copy builds a fresh
                // one through LoadWizardView.
                wizardView.Dispose();
            }
            // Clearing the field keeps ContinueAddNewPreset and any later wizard load from
            // reaching a disposed wizard; ContinueAddNewPreset does not check for null.
            wizardView = null;
            presetListView.Show();

            // update the modified label
            UpdatePresetLabelModified(false);
            // This is raised both on a real cancel and after a save (through
            // wizardView_saveNewPrinterEvent), so the host cannot tell the two apart from this
            // request.
            if (wizardCancelEditEvent != null) wizardCancelEditEvent(sender);
            // refresh the complete list also when a single preset is added, as copying a preset also affects the copied preset
            if (refreshEvent != null) refreshEvent(this);
        }

        /// <summary>
        /// This event handler is used when the wizard requests the details of a printer.
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="printerRef">Printer reference</param>
        /// <param name="newPrinterInstalledData">Collection of installed printer data</param>
        void wizardView_getPrinterDetailsRequestEvent(Object sender,long printerRef, PrinterConfigInstalledData newPrinterInstalledData)
        {
            // have the parent fetch the printer details
            if (getPrinterDetailsWizardRequestEvent != null) getPrinterDetailsWizardRequestEvent(sender,printerRef, newPrinterInstalledData);
        }

        /// <summary>
        /// This event handler is used when a wizard is completed and the results need to
        /// be saved to the database.
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="printerConfigInstalledData">Collection of data for the preset just added</param>
        void wizardView_saveNewPrinterEvent(Object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            // have the parent save the data
            if (saveEditEvent != null) saveEditEvent(sender, printerConfigInstalledData);
            // Saving and cancelling end the same way: the wizard is disposed, the list is shown
            // again and the host gets both the wizard-cancel and refresh requests. The save
            // request goes to the host first, so its handler runs while the wizard still exists.
            wizardView_cancelEditEvent(sender);
        }

        /// <summary>
        /// This event handler is used when the user presses the remove button in the
        /// PresetListPageView module.
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="presetRefs">List of printer presetRefs to remove</param>
        void presetListView_removeButtonEvent(Object sender, Int64[] presetRefs)
        {
            // have the parent remove the presets
            if (listRemovePresetsEvent != null) listRemovePresetsEvent(sender, presetRefs);
        }


        /// <summary>
        /// This event handler is used when the user presses the edit button in the
        /// PresetListPageView module.
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="printerAERef">Printer reference</param>
        /// <param name="presetRef">Printer preset reference</param>
        void presetListView_editButtonEvent(Object sender, Int64 printerAERef, Int64 presetRef)
        {
            if (listEditButtonEvent != null) listEditButtonEvent(sender, printerAERef, presetRef);
        }

        /// <summary>
        /// This event handler is used when the user presses the add button in the
        /// PresetListPageView module.
        /// </summary>
        /// <param name="sender">Object reference</param>
        void presetListView_addButtonEvent(Object sender, string userProfileID)
        {
            if (listAddButtonEvent != null) listAddButtonEvent(sender, userProfileID);
        }

        /// <summary>
        /// This event handler is used when the user presses the copy button in the
        /// PresetListPageView module.
        /// </summary>
        /// <param name="sender">Object reference</param>
        /// <param name="presetRef">Printer Preferences Ref</param>
        /// <param name="userProfileID">User Profile ID</param>
        void presetListView_copyButtonEvent(Object sender, Int64 presetRef, String userProfileID)
        {
            if (listCopyButtonEvent != null) listCopyButtonEvent(sender, presetRef, userProfileID);
        }
        #endregion
    }
}

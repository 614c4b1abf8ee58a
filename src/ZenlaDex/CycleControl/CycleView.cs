/*
 * Windows Forms strip that shows a cycle list and the set-aside patients of an ICycleModel:
 * previous/next buttons, a position label with count labels, one OpenItemPanel for the current
 * cycle patient and a horizontally scrolled row of panels for set-aside patients. The model's
 * events, subscribed in the Model setter, drive panel creation, removal and activation, marshalled
 * onto the UI thread. User actions go out through the public events. CycleView_Layout positions
 * everything, and the scroll state firstVisibleSetAsideIndex/endOffset is shared by the layout,
 * the scroll buttons, MakeCurrentPatientPanelVisible and the removal handler. Initialize reads
 * ViewFont and ControlHeight, so they need setting before it runs, and ShutDown unhooks and
 * disposes what was built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ZenlaDex.Clinical.Data;
using ZenlaDex.DataGrid;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Instrumentation;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay.Menu;
using ZenlaDex.Scripting;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.TextArea.EmbeddedReporting.EndSessionDialog;
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea;
using log4net;

// Patient: the framework patient of PatientStudyList.ThisPatient (ZenlaDex.Clinical.Data has one too).
using Patient = ZenlaDex.Framework.Patient;

namespace ZenlaDex.CycleControl
{
    public class CycleView : BaseComponentView, ICycleView, IControllerUser
    {
        /// <summary>
        /// Panels for set-aside patients in display order, left to right; the indexes used by
        /// firstVisibleSetAsideIndex and PanelWidth refer to this list. Each entry is also a child
        /// of setAsideContainer and has this view's handlers hooked, so entries leave through
        /// DestroyOpenItemPanel after removal from the container.
        /// </summary>
        private readonly List<OpenItemPanel> setAsidePanels = new List<OpenItemPanel>();
        
        private static readonly ILog log = LogManager.GetLogger
            ("ZenlaDex.CycleControl.CycleView");
        /// <summary>
        /// Second logger for user workflow entries (navigation, panel close, panel selection), kept
        /// apart from the diagnostic log above.
        /// </summary>
        private static readonly ILog wlog = LogManager.GetLogger
            ("ImpaxClientWorkflow");

        
        /// <summary>
        /// Cached copy of the ShowNavigationControlsAtTheTop preference. It swaps the order of the
        /// settings menu entries, disables the bottom toolbar entry and decides whether the history
        /// menu opens below or above its button.
        /// </summary>
        private bool showNavControlsAtTheTop;

        /// <summary>
        /// Pixel height the strip is built for, default 30. Initialize turns it into scaleFactor,
        /// and every new OpenItemPanel is given it.
        /// </summary>
        private int controlHeight = 30;
        /// <summary>
        /// Hides the inherited ControlHeight with a plain field-backed property; a change after
        /// Initialize only reaches panels created later, not the already scaled button images.
        /// </summary>
        public new int ControlHeight
        {
            get { return this.controlHeight; }
            set { this.controlHeight = value; }
        }

        /// <summary>
        /// Font for the position label, the count labels and new panels; Initialize also derives
        /// boldFont from it.
        /// </summary>
        public Font ViewFont
        {
            get { return this.viewFont; }
            set { this.viewFont = value; }
        }
        
        /// <summary>
        /// Last CurrentPatient seen by cycleModel_currentPatientChanged, compared by reference to
        /// skip repeated notifications, and used by the double-click handler to recognise the
        /// loaded patient.
        /// </summary>
        private PatientStudyList currentPatient = null;
        /// <summary>
        /// Scroll state of the set-aside row: the index of the first panel drawn, and endOffset is
        /// how many pixels of that panel are pushed past the row's left edge. With panels 100 wide,
        /// index 2 and endOffset 30 put panel 2 at x=-30 and panel 3 at x=71.
        /// </summary>
        private int firstVisibleSetAsideIndex = 0;
        private int endOffset = 0;
        /// <summary>
        /// Auto-repeat timers for the set-aside scroll buttons; created in Initialize, started on
        /// mouse down and stopped on mouse up or mouse leave.
        /// </summary>
        private System.Windows.Forms.Timer leftButtonTimer;
        private System.Windows.Forms.Timer rightButtonTimer;

        /// <summary>
        /// Guards NavIncrement and BusyNavigating so navigation requests made while a navigation is
        /// running are merged into it instead of running nested.
        /// </summary>
        private readonly object NavLock = new object();

        public CycleView()
        {
            // Builds the child controls only; colors, images, tooltips and the Layout handler are
            // added in Initialize.
            InitializeComponent();

            this.Dock = DockStyle.Fill;
            this.toolTip = new ToolTip
                               {
                                   ShowAlways = true,
                                   Active = true
                               };

            // Read once here; navControls_Click keeps the field in step when the user toggles the
            // setting.
            this.showNavControlsAtTheTop = UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxDisplaySticky",
                                                                      "ShowNavigationControlsAtTheTop",
                                                                      false, false);
        }

        /// <summary>
        /// Takes keyboard focus whenever the pointer moves over the strip.
        /// </summary>
        override protected void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Focus();
        }

       
        /// <summary>
        /// Styles the child controls, builds the fonts and scaled images, hooks Layout and creates
        /// the scroll timers. Always returns true.
        /// </summary>
        public override bool Initialize()
        {
            log.Info("Initialize: initializing cycle view");

            log.Debug("Initialize: setting up cycle view");
            this.SuspendLayout();

            this.BackColor = GuiColors.ButtonBackColor;
            this.Font = viewFont;

            this.cycleContainer.BackColor = GuiColors.ButtonBackColor;
            this.cycleContainer.ForeColor = GuiColors.ButtonBackColor;
            // Containers start hidden; CycleView_Layout shows them once a cycle panel or set-aside
            // panels exist.
            this.cycleContainer.Visible = false;

            this.previousButton.BackColor = GuiColors.ButtonBackColor;
            this.previousButton.ForeColor = GuiColors.ButtonBackColor;

            this.nextButton.BackColor = GuiColors.ButtonBackColor;
            this.nextButton.ForeColor = GuiColors.ButtonBackColor;

            this.setAsideContainer.BackColor = GuiColors.ButtonBackColor;
            this.setAsideContainer.ForeColor = GuiColors.ButtonBackColor;
            this.setAsideContainer.Visible = false;

            this.setAsideControlContainer.BackColor = GuiColors.ButtonBackColor;
            this.setAsideControlContainer.ForeColor = GuiColors.ButtonBackColor;
            this.setAsideControlContainer.Visible = false;

            this.leftSetAsideButton.BackColor = GuiColors.ButtonBackColor;
            this.leftSetAsideButton.ForeColor = GuiColors.ButtonBackColor;

            this.rightSetAsideButton.BackColor = GuiColors.ButtonBackColor;
            this.rightSetAsideButton.ForeColor = GuiColors.ButtonBackColor;

            toolTip.SetToolTip(this.previousButton, LR.GetString("LR_PREVIOUS"));
            toolTip.SetToolTip(this.nextButton, LR.GetString("LR_NEXT"));
            toolTip.SetToolTip(this.itemIndicatorLabel, LR.GetString("LR_SHOW_LIST"));

            this.itemIndicatorLabel.ForeColor = GuiColors.ButtonForeColor;
            this.itemIndicatorLabel.Font = viewFont;
            this.regularFont = viewFont;
            // Bold variant for the hover effect; created here and disposed in ShutDown, whereas
            // regularFont is just viewFont and is not disposed here.
            this.boldFont = new Font(this.itemIndicatorLabel.Font, this.itemIndicatorLabel.Font.Style | FontStyle.Bold);

            // Only two scale steps exist: ratios below 1.5 snap to 1.0 and anything else to 1.5,
            // so a height of 44 gives 1.0 and a height of 60 gives 1.5, not 2.0.
            this.scaleFactor = this.controlHeight / 30.0;
            this.scaleFactor = this.scaleFactor < 1.5 ? 1.0 : 1.5;

            this.previousButton.Image = ImpaxGraphics.GetScaledBitmap("BMP_cyclecontrol-prev.bmp", this.scaleFactor,
                                                                          Color.Cyan);
            // Buttons take the scaled bitmap size plus 5 pixels, so a larger scaleFactor grows the
            // buttons and the vertical centring in CycleView_Layout follows.
            this.previousButton.Width = this.previousButton.Image.Width + 5;
            this.previousButton.Height = this.previousButton.Image.Height + 5;

            this.nextButton.Image = ImpaxGraphics.GetScaledBitmap("BMP_cyclecontrol-next.bmp", this.scaleFactor,
                                                                      Color.Cyan);
            this.nextButton.Width = this.nextButton.Image.Width + 5;
            this.nextButton.Height = this.nextButton.Image.Height + 5;

            // The set-aside scroll buttons get their own bitmap instances, which ShutDown disposes
            // per button.
            this.leftSetAsideButton.Image = ImpaxGraphics.GetScaledBitmap("BMP_cyclecontrol-prev.bmp", scaleFactor,
                                                                          Color.Cyan);
            this.rightSetAsideButton.Image = ImpaxGraphics.GetScaledBitmap("BMP_cyclecontrol-next.bmp", scaleFactor,
                                                                           Color.Cyan);
            this.itemIndicatorLabel.Size = new Size((int)(itemIndicatorLabel.Size.Width * scaleFactor), itemIndicatorLabel.Size.Height);

            
            this.ResumeLayout();
            // Attached after ResumeLayout, so the layout pass that call may run does not reach
            // CycleView_Layout.
            this.Layout += CycleView_Layout;

            log.Info("Initialize: finished initializing cycle view");

            // Timers get their Tick handlers now but no interval; the MouseDown handlers set the
            // first-repeat delay before starting them.
            this.leftButtonTimer = new System.Windows.Forms.Timer();
            this.leftButtonTimer.Tick += LeftSetAsideButtonClick;

            this.rightButtonTimer = new System.Windows.Forms.Timer();
            this.rightButtonTimer.Tick += RightSetAsideButtonClick;

            return true;
        }
        
        /// <summary>
        /// Routes disposal through ShutDown so model events and child resources are released even
        /// when the owner only disposes the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) 
                ShutDown();
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Exceptions during cleanup are logged, not thrown, and the finally block always drops the
        /// event subscribers and references so outside listeners are released even when cleanup
        /// stops part way. If ShutDown runs directly and again from Dispose, the nulling in finally
        /// means the second pass finds the tooltip, bold font, cycle panel and close menu already
        /// gone.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                base.ShutDown();

                log.Debug("ShutDown: shutting down cycle view");

                if (cycleModel != null)
                {
                    cycleModel.setAsidePatientAdded -= new SetAsidePatientAdded(cycleModel_setAsidePatientAdded);
                    cycleModel.setAsidePatientRemoved -= new SetAsidePatientRemoved(cycleModel_setAsidePatientRemoved);
                    cycleModel.setAsideAllPatientsRemoved -= new SetAsideAllPatientsRemoved(cycleModel_setAsideAllPatientsRemoved);

                    cycleModel.cycleListChanged -= new CycleModel.CycleListChanged(cycleModel_cycleListChanged);
                    cycleModel.currentPatientChanged -= new CycleModel.CurrentPatientChanged(cycleModel_currentPatientChanged);

                    cycleModel.setAsideUpdateStatus -= new SetAsideUpdateStatus(cycleModel_setAsideUpdateStatus);
                }

                if (leftButtonTimer != null)
                    leftButtonTimer.Dispose();

                if (rightButtonTimer != null)
                    rightButtonTimer.Dispose();

                if (previousButton != null && previousButton.Image != null)
                    previousButton.Image.Dispose();
                if (nextButton != null && nextButton.Image != null)
                    nextButton.Image.Dispose();
                if (leftSetAsideButton != null && leftSetAsideButton.Image != null)
                    leftSetAsideButton.Image.Dispose();
                if (rightSetAsideButton != null && rightSetAsideButton.Image != null)
                    rightSetAsideButton.Image.Dispose();

                setAsideControlContainer.MouseUp -= setAsideContainer_MouseUp;

                if (toolTip != null)
                {
                    toolTip.RemoveAll();
                    toolTip.Dispose();
                }

                // Each panel is taken out of the container before DestroyOpenItemPanel unhooks and
                // disposes it; a local copy is passed by ref because a foreach variable cannot be.
                foreach (OpenItemPanel panel in setAsidePanels)
                {
                    setAsideContainer.Controls.Remove(panel);
                    OpenItemPanel removedPanel = panel;
                    DestroyOpenItemPanel(ref removedPanel);
                }
                setAsidePanels.Clear();

                if (cyclePanel != null)
                {
                    cycleContainer.Controls.Remove(cyclePanel);
                    cyclePanel.Dispose();
                }

                if (toolTip != null)
                    toolTip.Dispose();

                if (boldFont != null)
                    boldFont.Dispose();
                
                ShutdownContextMenu();
            }
            catch(Exception e)
            {
                log.Error("ShutDown: error closing cycle view", e);
            }
            finally
            {
                cyclePanel = null;
            
                patientSetAsideEvent = null;
                patientRemovedEvent = null;

                showCycleListEvent = null;
                showStudyListEvent = null;
                showEprStudyListEvent = null;

                activePatientChangedEvent = null;
                rollawayToolbarSettingChanged = null;

                initLayout = null;

                restoreMruPatient = null;

                OnCloseList = null;

                toolTip = null;

                boldFont = null;
            }
        }

        /// <summary>
        /// Unhooks the close handlers and clears the panel reference each item holds in Tag before
        /// disposing the menu; popupMenu is nulled in finally so openItem_showContextMenu builds a
        /// new one next time.
        /// </summary>
        public void ShutdownContextMenu ()
        {
            try
            {
                if (popupMenu != null)
                {
                    foreach (DisplayMenuItem item in popupMenu.MenuItems)
                    {
                        if (item != null)
                        {
                            item.Click -= closePanelClick;
                            item.Click -= closeAllPanelClick;
                            item.Click -= closeOpenImagesMenuItem_Click;
                            item.Tag = null;
                        }
                    }
                    popupMenu.Dispose();
                }
            }
            catch (Exception e)
            {
                log.Error("ShutdownContextMenu: could not shut down context menu", e);
            }
            finally
            {
                popupMenu = null;
            }
        }

        /// <summary>
        /// Tag holds the panel the menu was opened for, written into every item by
        /// openItem_showContextMenu; with no panel in Tag the click only hides the menu.
        /// </summary>
        private void closePanelClick(object sender, EventArgs args)
        {
            Cursor.Current = Cursors.WaitCursor;
            popupMenu.HidePopup();

            DisplayMenuItem item = sender as DisplayMenuItem;
            if (item != null)
            {
                OpenItemPanel menuOpenItemPanel = item.Tag as OpenItemPanel;
                if (menuOpenItemPanel != null)
                {
                    ClosePanel(menuOpenItemPanel);
                }
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Null when the panel has no patient or study list, or when that list holds no PacsStudy;
        /// a null result makes IsSwitchToOtherImageAllowed use its general check.
        /// </summary>
        private static List<PacsStudy> ExtractStudiesBeingClosed(OpenItemPanel panel)
        {
            if ((panel.CurrentPatient != null)
                && (panel.CurrentPatient.StudyList != null))
                return BuildListofStudiesBeingClosed(panel.CurrentPatient.StudyList);
            
            return null;
        }

        /// <summary>
        /// The close goes out as patientRemovedEvent; this view removes the panel itself only when
        /// a model notification reaches cycleModel_setAsidePatientRemoved or
        /// cycleModel_cycleListChanged. The dictation check runs first and can veto the close.
        /// </summary>
        private void ClosePanel(OpenItemPanel panel)
        {
            // The workflow entry is wrapped separately because the patient chain can hold nulls; a
            // logging failure is recorded and the close still goes ahead.
            try
            {
                wlog.InfoFormat(panel.CyclePanel ? "Close Cycle panel for patient '{0}'" : "Close Set Aside panel for patient '{0}'",
                    panel.CurrentPatient.ThisPatient.PatientId.PatientId);
            }
            catch (Exception exception)
            {
                log.Error("ClosePanel: error logging patientId to workflow", exception);
            }

            var studies = ExtractStudiesBeingClosed(panel);
            if (IsSwitchToOtherImageAllowed(studies))
            {
                if (patientRemovedEvent != null)
                    patientRemovedEvent(this, panel.CurrentPatient);

                // Only reached when the close was allowed; a vetoed close leaves CycleOccurred
                // unchanged.
                if (VoiceReporting.Integration.Controller.IntegratedState)
                {
                    VoiceReporting.Integration.Controller.CycleOccurred = false;
                }
            }
        }

        /// <summary>
        /// Uses the general check, so active dictation brings up the end-session dialog whatever
        /// studies are open; OnCloseList with CloseWhat.All is raised only when the switch is
        /// allowed.
        /// </summary>
        private void closeAllPanelClick(object sender, EventArgs args)
        {
            wlog.Info("Close All");
            Cursor.Current = Cursors.WaitCursor;
            popupMenu.HidePopup();

            if (IsSwitchToOtherImageAllowed() && OnCloseList != null)
                OnCloseList(this, CloseWhat.All);

            Cursor.Current = Cursors.Default;
        }        

        /// <summary>
        /// Does nothing without set-aside patients. Otherwise all their studies are gathered so the
        /// dialog appears only when a dictated study is among them.
        /// </summary>
        private void closeOpenImagesMenuItem_Click(object sender, EventArgs e)
        {
            if (cycleModel.SetAsidePatients.Count < 1)
                return;

            Cursor.Current = Cursors.WaitCursor;
            popupMenu.HidePopup();

            List<PacsStudy> studies = ExtractStudiesBeingClosedFromSetAsideStudies();
            if (IsSwitchToOtherImageAllowed(studies))
            {
                if (OnCloseList != null)
                {
                    OnCloseList(this, CloseWhat.Setaside);   
                }
            }
            Cursor.Current = Cursors.Default; 
        }
        /// <summary>
        /// Collects the studies of every set-aside patient. Returns an empty list when cycleModel
        /// or its set-aside list is null or empty, and null when patients exist but hold no
        /// PacsStudy; null sends the caller to the general dictation check, while an empty list
        /// never prompts.
        /// </summary>
        private List<PacsStudy> ExtractStudiesBeingClosedFromSetAsideStudies()
        {
            List<PacsStudy> studies = new List<PacsStudy>();
            if ((cycleModel != null) &&
                (cycleModel.SetAsidePatients != null) &&
                 cycleModel.SetAsidePatients.Count > 0)
            {
              foreach (PatientStudyList patientStudyList in cycleModel.SetAsidePatients)
              {
                var foundPatientStudyList = patientStudyList;

                if ((foundPatientStudyList != null) &&
                    (foundPatientStudyList.StudyList != null))
                  {
                      var foundStudies = BuildListofStudiesBeingClosed(foundPatientStudyList.StudyList);

                      if (foundStudies != null)
                          studies.AddRange(foundStudies);
                  }
              }  

              if (studies.Count <= 0)
              {
                  studies = null;
              }
            }
             
          return studies;
        }

        /// <summary>
        /// With no cycle studies the cycle list is closed without any dictation check; otherwise
        /// the end-session dialog can veto the close when a dictated study is in the cycle.
        /// </summary>
        private void closeCycleListMenuItem_Click(object sender, EventArgs e)
        {
            if (cycleModel.CyclePatients.Count < 1)
                return;

            Cursor.Current = Cursors.WaitCursor;
            popupMenu.HidePopup();

            if ((cycleModel.CycleStudies == null) || (cycleModel.CycleStudies.Count <= 0))
            {
                if (OnCloseList != null)
                {
                    OnCloseList(this, CloseWhat.Cycle);
                }
            }
            else
            {
                List<PacsStudy> studies = BuildListofStudiesBeingClosed(cycleModel.CycleStudies);
                if (IsSwitchToOtherImageAllowed(studies))
                {
                    if (OnCloseList != null)
                    {
                        OnCloseList(this, CloseWhat.Cycle);
                    }
                }
            }

            Cursor.Current = Cursors.Default;    
        }

        /// <summary>
        /// Keeps only PacsStudy items from a non-generic collection and returns null rather than an
        /// empty list when none remain; a collection of two non-study objects gives null.
        /// </summary>
        private static List<PacsStudy> BuildListofStudiesBeingClosed(IEnumerable listOfStudies)
        {
            var studies = new List<PacsStudy>();
            foreach (var collectionItem in listOfStudies)
            {
                var study = collectionItem as PacsStudy;
                if (study != null)
                {
                    studies.Add(study);
                }
            }

            if (studies.Count <= 0)
                return null;

            return studies;
        }


        /// <summary>
        /// Activates exactly the panel passed in and deactivates every other one, the cycle panel
        /// included; passing null deactivates all of them.
        /// </summary>
        private void SynchronizePanelActivation(OpenItemPanel panelToActivate)
        {
            if (cyclePanel != null)
            {
                if (cyclePanel != panelToActivate)
                    cyclePanel.Deactivate();
                else
                    cyclePanel.Activate();
            }

            if (setAsidePanels != null)
            {
                foreach (OpenItemPanel panel in setAsidePanels)
                    if (panel != panelToActivate)
                        panel.Deactivate();
                    else
                        panel.Activate();
            }
        }

        /// <summary>
        /// Properties are set before Initialize so the panel is built with this view's height and
        /// font. Every handler hooked here is unhooked in DestroyOpenItemPanel, so the two lists
        /// must stay matched.
        /// </summary>
        private OpenItemPanel CreateOpenItemPanel(PatientStudyList patient, bool cyclePanelIn)
        {
            OpenItemPanel newPanel = new OpenItemPanel
            {
                ControlHeight = controlHeight,
                ViewFont = viewFont, 
                CyclePanel = cyclePanelIn, 
                CurrentPatient = patient
            };
            newPanel.Initialize();

            if (!cyclePanelIn)
            {
                // Set Aside Panels are added to the setAsideContainer; the Cycle Panel will go into the
                // cycleContainer.
                setAsideContainer.Controls.Add(newPanel);
            }

            newPanel.openItemPanelClicked += openItem_OpenItemPanelClicked;
            newPanel.openItemPanelDoubleClicked += openItem_OpenItemPanelDoubleClicked;
            newPanel.patientSetAsideEvent += openItem_patientSetAsideEvent;
            newPanel.showContextMenu += openItem_showContextMenu;

            newPanel.closePanel += newPanel_closePanel; 
            newPanel.SizeChanged += newPanel_SizeChanged;

            return newPanel;
        }

        /// <summary>
        /// Unhooks the handlers added in CreateOpenItemPanel, disposes the panel and nulls the
        /// caller's variable through ref, which is how cycleModel_cycleListChanged clears
        /// cyclePanel. Removing the panel from its container is left to the caller, and each caller
        /// here does it before this call.
        /// </summary>
        private void DestroyOpenItemPanel(ref OpenItemPanel panel)
        {
            if (panel != null)
            {
                panel.openItemPanelClicked -= openItem_OpenItemPanelClicked;
                panel.openItemPanelDoubleClicked -= openItem_OpenItemPanelDoubleClicked;
                panel.patientSetAsideEvent -= openItem_patientSetAsideEvent;
                panel.showContextMenu -= openItem_showContextMenu;

                panel.closePanel -= newPanel_closePanel;
                panel.SizeChanged -= newPanel_SizeChanged;

                panel.Dispose();
            }
            panel = null;
        }

        private void newPanel_closePanel(object sender, EventArgs e)
        {
            ClosePanel(sender as OpenItemPanel);
        }

        /// <summary>
        /// Panel widths feed every x position in CycleView_Layout, so any panel size change relays
        /// out the whole strip.
        /// </summary>
        private void newPanel_SizeChanged(object sender, EventArgs e)
        {
            PerformLayout();
        }
        #region Patient navigation routines

        /// <summary>
        /// Public entry that reuses the button handlers, so the workflow log entries match a button
        /// press; other direction values are ignored.
        /// </summary>
        public void NavigatePatient(NavigateDirections whichWay)
        {
            switch (whichWay)
            {
                case NavigateDirections.Next:
                    nextButton_Click(this, null);
                    break;
                case NavigateDirections.Previous:
                    previousButton_Click(this, null);
                    break;
            }
        }

        private void previousButton_Click(object sender, EventArgs e)
        {
            wlog.Info("Navigate to previous patient");
            navigatePatient(-1);
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            wlog.Info("Navigate to next patient");
            navigatePatient(1);
        }

        private int NavIncrement;
        private bool BusyNavigating;

        /// <summary>
        /// Steps through the cycle list relative to the cycle panel's patient. A call arriving
        /// while a navigation is running only adds its step to NavIncrement and returns; the
        /// running loop picks up the accumulated total after each move, so presses of next that
        /// arrive during a move become one jump of their sum. BusyNavigating and NavIncrement are
        /// reset in finally even when an event handler throws.
        /// </summary>
        private void navigatePatient(int increment)
        {
            int index, increment2;

            lock (NavLock)
            {
                NavIncrement += increment;
                if (this.BusyNavigating) 
                    return;
                this.BusyNavigating = true;
                increment2 = NavIncrement;
                NavIncrement = 0;
            }
            try
            {
                while (increment2 != 0)
                {
                    if (cyclePanel == null || cycleModel.CyclePatients.Count == 0)
                        break;
                    // Read again on each pass, so a move made by the previous pass is the starting
                    // point for the merged steps.
                    index = cycleModel.GetCycleIndex(cyclePanel.CurrentPatient);
                    // With 5 patients, current index 3 and a merged step of +4, the target 7 is
                    // held at 4; from index 0 a step of -1 gives -1, held at 0. A patient not in
                    // the list gives index -1, so +1 targets index 0.
                    int targetIndex = index + increment2;

                    // Clamps to 0..Count-1. An empty cycle list has already ended the loop above.
                    if (targetIndex >= cycleModel.CyclePatients.Count)
                        targetIndex = cycleModel.CyclePatients.Count - 1;
                    else if (targetIndex <= 0)
                        targetIndex = 0;

                    log.Debug("navigatePatient: Jumping to index " + targetIndex);

                    // A vetoed switch skips the move but still drains any merged steps, which then
                    // get their own check on the next pass.
                    if (IsSwitchToOtherImageAllowed())
                    {
                        FireActivePatientChanged(cycleModel.CyclePatients[targetIndex]);
                    }
                    lock (NavLock)
                    {
                        increment2 = NavIncrement;
                        NavIncrement = 0;
                    }
                }
            }
            finally
            {
                lock (this.NavLock)
                {
                    this.BusyNavigating = false;
                    this.NavIncrement = 0;
                }
            }
        }


        /// <summary>
        /// Applies only when TaskData reports QuadratRisIsPresent as notPresent and dictation is
        /// active; then the dialog is shown only if a dictated study is in the list, matched on
        /// StudyUid and accession number together. A null list falls back to the general check,
        /// which prompts whenever dictation is active; an empty list never prompts.
        /// </summary>
        private static bool IsSwitchToOtherImageAllowed(List<PacsStudy> studies)
        {
            if (studies == null)
            {
                return IsSwitchToOtherImageAllowed();
            }

            if (TaskData.Instance.QuadratRisIsPresent == TaskData.PresenceValues.notPresent)
            {
                EmbeddedReportingModel model = EmbeddedReportingContext.Instance.EmbeddedReportingModel;
                if (model != null && model.IsCurrentlyDictating)
                {
                    foreach (StudyReportInfo sr in model.EditStudyReportInfo)
                    {
                        bool foundStudyInStudies = false;
                        string accNo = sr.AccessionNumber;
                        string studyUid = sr.StudyUID;
                        foreach (PacsStudy s in studies)
                        {
                            if ((s.GlobalStudyId != null) &&
                                (s.GlobalStudyId.StudyUid == studyUid) &&
                                (accNo == s.AccessionNumber))
                            {
                                foundStudyInStudies = true;
                                break;
                            }
                        }

                        if (foundStudyInStudies)
                        {
                            return ShowEndSessionDialog();
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// General form used when the affected studies are unknown: active dictation (with
        /// QuadratRisIsPresent notPresent) lets the end-session dialog decide; otherwise true.
        /// Public and static, so callers need no view instance.
        /// </summary>
        public static bool IsSwitchToOtherImageAllowed()
        {
            if (TaskData.Instance.QuadratRisIsPresent == TaskData.PresenceValues.notPresent)
            {
                EmbeddedReportingModel model = EmbeddedReportingContext.Instance.EmbeddedReportingModel;
                if (model != null && model.IsCurrentlyDictating)
                {
                    return ShowEndSessionDialog();
                }
            }

            return true;
        }

        /// <summary>
        /// True when DoShow returns true: the ongoing dictation is persisted and the static flags
        /// record that the switch came from the image area, not the worklist. False leaves
        /// dictation as it is and the caller cancels its switch.
        /// </summary>
        private static bool ShowEndSessionDialog()
        {
            EndSessionDialogController escontroller = new EndSessionDialogController();

            bool userCanDelete = escontroller.DoShow();

            if (userCanDelete)
            {
                escontroller.PersistOngoingDictation();

                EndSessionDialogController.IsCurrentPatientSwitchByWorkList = false;
                EndSessionDialogController.IsPatientSwitchByImageArea = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Picks the panel for the model's CurrentPatient: a set-aside panel, matched by PatientId,
        /// when the patient is set aside and is not the cycle patient; otherwise the cycle panel
        /// when the patient is the current cycle patient and still in the cycle list. If neither
        /// matches, every panel ends up deactivated. The set-aside row is then scrolled so the
        /// active panel shows.
        /// </summary>
        public void ActivateSelectedPanel()
        {
            log.Info("ActivateSelectedPanel: activating selected panel");

            PatientStudyList patient = cycleModel.CurrentPatient;
            PatientStudyList cyclePatient = cycleModel.CurrentCyclePatient;

            OpenItemPanel panelToActivate = null;
            if (patient != null)
            {
                if ((patient != cyclePatient)
                    && (cycleModel.GetSetAsideIndex(patient) >= 0)
                    && (setAsidePanels.Count > 0))
                {
                    foreach (OpenItemPanel panel in setAsidePanels)
                        if (panel.CurrentPatient.ThisPatient.PatientId.Equals(patient.ThisPatient.PatientId))
                        {
                            panelToActivate = panel;
                            break;
                        }
                }
                else if ((cyclePatient != null)
                         && (patient.ThisPatient.Equals(cyclePatient.ThisPatient))
                         && (cycleModel.GetCycleIndex(patient) >= 0)
                         && (cyclePanel != null))
                {
                    if (!cyclePanel.CurrentPatient.ThisPatient.Equals(patient))
                        cyclePanel.CurrentPatient = patient;

                    panelToActivate = cyclePanel;
                }
            }

            SynchronizePanelActivation(panelToActivate);
            MakeCurrentPatientPanelVisible();

            log.Info("ActivateSelectedPanel: finished activating selected panel");
        }
       
        
        /// <summary>
        /// Sum of all set-aside panel widths plus their 1-pixel gaps; 0 with no panels, since
        /// PanelWidth(0, -1) is an empty range.
        /// </summary>
        private int TotalPanelWidth()
        {
            return PanelWidth(0, setAsidePanels.Count - 1);
        }
        
        /// <summary>
        /// Width of panels from..to inclusive, each counted as Width+1 for the gap the layout
        /// leaves after it; panels 100 and 80 wide give 182. An empty or out-of-range span returns
        /// 0 instead of throwing, which RightSetAsideButtonClick relies on for PanelWidth(0, -1) at
        /// the start of the row.
        /// </summary>
        private int PanelWidth(int from, int to)
        {
            int count = setAsidePanels.Count;
            int w = 0;
            if (to < from || from < 0 || to > count - 1)
                return w;
            for (int i = from; i <= to; i++)
            {
                OpenItemPanel p = setAsidePanels[i];
                w += p.Width + 1;
            }
            return w;
        }

        
        /// <summary>
        /// Places the cycle group, corrects the set-aside scroll state for any change in that
        /// group's width, then places the set-aside panels. Runs from Layout events and, queued
        /// with BeginInvoke, from the model handlers, OnStudyAvailable and DoLayout. Returns early
        /// when there is no model and the view is hidden, or while the control is being disposed.
        /// </summary>
        private void CycleView_Layout(object sender, LayoutEventArgs e)
        {
            if (cycleModel == null  && !Visible)
                return;

            if (IsDisposed || Disposing) 
                return;

            SuspendLayout();

            int oldCycleContainerWidth = cycleContainer.Width;

            // Without a cycle panel or cycle patients the cycle group collapses to width 0, so the
            // set-aside row starts at x=0.
            if (cyclePanel == null || cycleModel.CyclePatients.Count == 0)
            {
                cycleContainer.Visible = false;
                cycleContainer.Width = 0;
            }
            else
            {
                cycleContainer.Height = Height;

                int mid = (Height - itemIndicatorLabel.Height)/2;

                // GetCycleIndex returns -1 for a patient not in the list; that becomes 0 here and
                // is shown as position 1. With the patient third of eight, the label gets 3 and 8.
                int index = cycleModel.GetCycleIndex(cyclePanel.CurrentPatient) + 1;
                int count = cycleModel.CyclePatients.Count;
                if (index == 0)
                    index = 1;

                itemIndicatorLabel.Text = LR.GetString("LR_BLAH_OF_BLAH", 
                                                        index.ToString(CultureInfo.CurrentCulture),
                                                        count.ToString(CultureInfo.CurrentCulture));
                itemIndicatorLabel.Refresh();

                // Left to right: previous button at x=0, the position label 5 px after it, count
                // labels from 4 px after the label, 5 px of space, the next button, then the cycle
                // panel 2 px later. Buttons and label are centred vertically on the strip height.
                int buttonTop = (Height - previousButton.Height)/2;
                previousButton.Location = new Point(0, buttonTop);

                itemIndicatorLabel.Location = new Point(previousButton.Left + previousButton.Width + 5, mid);

                int newLeft = itemIndicatorLabel.Right + 4;
                RebuildPgrLabels();
                if (pgrLabels != null)
                {
                    foreach (Label pgrLabel in pgrLabels)
                    {
                        cycleContainer.Controls.Add(pgrLabel);
                        pgrLabel.Location = new Point(newLeft, mid + 2);
                        pgrLabel.Visible = true;


                        newLeft = pgrLabel.Right;
                    }
                    if (pgrLabels.Any())
                    {
                        newLeft += 5;
                    }
                }

                nextButton.Location = new Point(newLeft, buttonTop);

                cyclePanel.Location = new Point(nextButton.Left + nextButton.Width + 2, 0);

                cycleContainer.Visible = true;
                cyclePanel.PerformLayout();
                cyclePanel.Visible = true;

                cycleContainer.Left = 0;
                // The container spans from the previous button to the cycle panel's right edge;
                // the set-aside row begins there.
                cycleContainer.Width = (cyclePanel.Right) - previousButton.Left;
            }

            // The scroll state is corrected only when the cycle group's width changed since the
            // last layout, because that moves the set-aside row's left edge.
            if (setAsidePanels.Count > 0 && firstVisibleSetAsideIndex >= 0)
            {
                if (cycleContainer.Width < oldCycleContainerWidth)
                {
                    // the log in/out of the cycle panel shrunk the cycle container;
                    // therefore we add it to the endOffset and/or compute 
                    // a new first visible set aside index.  Note that the panels
                    // that belong in the set aside container don't change size;
                    // only their location changes when the cycle container changes

                    int shrunkAmount = oldCycleContainerWidth - cycleContainer.Width;

                    // Example: the group shrinks by 100 with endOffset 30 and first index 2, where
                    // panels 1 and 0 are 50 and 100 wide. 30 is not above 100, so the remaining 70
                    // is taken from earlier panels: panel 1 (51 with gap) does not exceed 70,
                    // leaving 19; panel 0 (101) does, so it becomes first with endOffset
                    // 101-19=82.
                    if (endOffset > shrunkAmount)
                        endOffset -= shrunkAmount;
                    else if (firstVisibleSetAsideIndex == 0)
                        endOffset = 0;
                    else
                    {
                        // now deduct that amount from the widths of the panel(s)
                        // to reposition the firstVisibleSetAsideIndex

                        int newEndOffset = shrunkAmount - endOffset;

                        for (int i = firstVisibleSetAsideIndex - 1; i >= 0; i--)
                        {
                            OpenItemPanel panel = setAsidePanels[i];
                            int width = panel.Width + 1;
                            if (width > newEndOffset)
                            {
                                firstVisibleSetAsideIndex = i;
                                endOffset = width - newEndOffset;
                                break;
                            }
                            newEndOffset -= width;
                            if (i == 0)
                            {
                                firstVisibleSetAsideIndex = 0;
                                endOffset = 0;
                            }
                        }

                        if (firstVisibleSetAsideIndex < 0)
                            firstVisibleSetAsideIndex = 0;
                    }
                }
                else if (oldCycleContainerWidth < cycleContainer.Width
                    && oldCycleContainerWidth != 0)
                {
                    // The cycle container got wider; we'll need to show fewer
                    // set aside panels, so adjust the firstVisibleSetAsideIndex
                    // to accomodate the difference
                    if (TotalPanelWidth() > Width - cycleContainer.Width)
                    {
                        // Example: the group grows by 60 with endOffset 10 and a first panel 50
                        // wide (51 with gap). 70 exceeds 51, so that panel goes fully off the
                        // left, 19 pixels remain, and the first later panel wider than the
                        // remainder becomes the first visible one. Had it grown by 30, 40 would
                        // not exceed 51 and endOffset would simply become 40.
                        int enlargedAmount = cycleContainer.Width - oldCycleContainerWidth;

                        // how big is the current panel at the firstVisibleSetAsideIndex?
                        OpenItemPanel first = setAsidePanels[firstVisibleSetAsideIndex];
                        int width = first.Width + 1;
                        if (enlargedAmount + endOffset > width)
                        {
                            // if there is enough space on the left to make the whole panel
                            // visible, then shuffle back; other wise keep the panel as is
                            endOffset = enlargedAmount + endOffset - width;

                            // after we move the first panel off the viewport; the firstVisibleSetAsideIndex 
                            // and the endOffset must be updated
                            int newFirstVisibleSetAsideIndex = 0;

                            for (int i = firstVisibleSetAsideIndex + 1; i < setAsidePanels.Count; i++)
                            {
                                OpenItemPanel apanel = setAsidePanels[i];
                                if (apanel.Width + 1 > endOffset)
                                {
                                    newFirstVisibleSetAsideIndex = i;
                                    break;
                                }
                                endOffset -= apanel.Width + 1;
                            }
                            firstVisibleSetAsideIndex = newFirstVisibleSetAsideIndex;
                        }
                        else
                        {
                            endOffset += enlargedAmount;
                        }
                    }
                }
            }

            // The set-aside row starts where the cycle group ends, at x=0 when that group is
            // collapsed.
            setAsideContainer.Left = cycleContainer.Right;

            if (setAsidePanels.Count > 0)
            {
                setAsideContainer.Height = Height;

                int total = TotalPanelWidth();
                int c = setAsidePanels.Count;

                // Scroll buttons appear only with two or more panels whose total width exceeds the
                // row plus the button area from the previous layout; otherwise the scroll state
                // resets so the panels start at x=0.
                if (total > (setAsideContainer.Width + setAsideControlContainer.Width) && c > 1)
                {
                    setAsideControlContainer.Width = leftSetAsideButton.Width + rightSetAsideButton.Width;

                    leftSetAsideButton.Left = 0;
                    rightSetAsideButton.Left = leftSetAsideButton.Width;

                    leftSetAsideButton.Visible = true;
                    rightSetAsideButton.Visible = true;

                    setAsideControlContainer.Visible = true;
                    setAsideControlContainer.Left = Right - setAsideControlContainer.Width;
                    setAsideControlContainer.Height = Height;
                }
                else
                {
                    setAsideControlContainer.Visible = false;
                    setAsideControlContainer.Width = 0;
                    endOffset = 0;
                    firstVisibleSetAsideIndex = 0;
                }

                // The row gets whatever width the strip leaves after the cycle group and the
                // scroll buttons, whose container is 0 wide when hidden.
                setAsideContainer.Width = Width - (cycleContainer.Width + setAsideControlContainer.Width);

                // Panels before firstVisibleSetAsideIndex are hidden; the rest are packed from
                // x=-endOffset with 1-pixel gaps. A panel starting past the row's right edge is
                // hidden without advancing the position, and one cut by either edge gets
                // ShowToolTip set.
                int left = 0;
                for (int i = 0; i < c; i++)
                {
                    OpenItemPanel p = setAsidePanels[i];
                    if (i < firstVisibleSetAsideIndex)
                    {
                        p.Visible = false;
                        continue;
                    }
                    p.Location = new Point(left - endOffset, 0);
                    if (p.Left > setAsideContainer.Right)
                        p.Visible = false;
                    else
                    {
                        if (p.Right > setAsideContainer.Width || p.Left < 0)
                            p.ShowToolTip = true;
                        else
                            p.ShowToolTip = false;

                        p.Visible = true;
                        left += p.Width + 1;
                    }
                }
                setAsideContainer.Visible = true;
            }
            else
            {
                setAsideContainer.Visible = false;
                setAsideControlContainer.Visible = false;
            }

            ResumeLayout();
        }

        /// <summary>
        /// Count labels shown between the position label and the next button, reused across
        /// layouts; RebuildPgrLabels and PrunePgrLabels are the methods that change the list.
        /// </summary>
        protected List<Label> pgrLabels;
        /// <summary>
        /// Builds a bracketed list with one count per entry of the grid's
        /// PriorityGroupingCountStates: "(", n1, ",", n2, ")" and so on. Each count is the number
        /// of distinct patient ids among that entry's studies, coloured with the entry's rule
        /// BackColor. Three entries need 2*3+1 = 7 labels; labels are created only when the list is
        /// too short, and those beyond the number used are pruned, so an empty report removes them
        /// all.
        /// </summary>
        protected void RebuildPgrLabels()
        {
            if (pgrLabels == null)
            {
                pgrLabels = new List<Label>();
            }

            WrappedDataGrid grid = (WrappedDataGrid) ApplicationConfiguration.Current.PersonalCycleListWorklist;
            var report = grid.PriorityGroupingCountStates;
            int curIndex = 0;
            if (report.Any())
            {
                // Start with the maximal number of groups and create the corresponding labels
                for (int ii = pgrLabels.Count; ii < report.Count*2 + 1; ii++)
                {
                    pgrLabels.Add(CreateLabel());
                }
                SetLabel(pgrLabels[0], "(", GuiColors.ButtonForeColor);
                curIndex = 1;
                foreach (var thisReport in report)
                {
                    if (curIndex > 1)
                    {
                        SetLabel(pgrLabels[curIndex], ",", GuiColors.ButtonForeColor);
                        curIndex++;
                    }
                    int patientCount = thisReport.Studies.Select(study => study.PatientId).Distinct().Count();
                    SetLabel(pgrLabels[curIndex], patientCount.ToString(CultureInfo.CurrentCulture), Color.FromArgb(thisReport.Rule.BackColor));
                    curIndex++;
                }
                SetLabel(pgrLabels[curIndex], ")", GuiColors.ButtonForeColor);
                curIndex++;
            }

            PrunePgrLabels(curIndex);
        }

        /// <summary>
        /// Removes labels from index labelCount on: each is taken out of cycleContainer, unhooked
        /// and disposed, then all are dropped from the list with one RemoveRange. A labelCount
        /// equal to the list size removes nothing.
        /// </summary>
        private void PrunePgrLabels(int labelCount)
        {
            for (int ii = labelCount; ii < pgrLabels.Count; ii++)
            {
                cycleContainer.Controls.Remove(pgrLabels[ii]);
                pgrLabels[ii].Click -= itemIndicatorLabel_Click;
                pgrLabels[ii].MouseMove -= itemIndicatorLabel_MouseMove;
                pgrLabels[ii].MouseLeave -= itemIndicatorLabel_MouseLeave;
                pgrLabels[ii].Dispose();
            }
            pgrLabels.RemoveRange(labelCount, pgrLabels.Count - labelCount);
        }

        /// <summary>
        /// Every count label shares the position label's click and hover handlers, so clicking a
        /// count opens the cycle list too and hovering bolds the whole group.
        /// </summary>
        private Label CreateLabel()
        {
            var label = new Label()
                            {
                                AutoSize = true,
                                Font = viewFont
                            };

            label.Click += itemIndicatorLabel_Click;
            label.MouseMove += itemIndicatorLabel_MouseMove;
            label.MouseLeave += itemIndicatorLabel_MouseLeave;
            return label;
        }

        /// <summary>
        /// Widens the label by scaleFactor after setting its text; at scale 1.0 the size stays as
        /// it was.
        /// </summary>
        private void SetLabel(Label currentLabel, string text, Color forecolor)
        {
            currentLabel.Text = text;
            currentLabel.ForeColor = forecolor;
            currentLabel.Size = new Size((int)(currentLabel.Size.Width * scaleFactor), currentLabel.Size.Height);
        }

        
        /// <summary>
        /// Adjusts firstVisibleSetAsideIndex/endOffset so the current patient's set-aside panel
        /// lies inside the row, then relays out; when the patient has no set-aside panel it only
        /// relays out. The panel is found by PatientId, and index is its position in
        /// setAsidePanels.
        /// </summary>
        private void MakeCurrentPatientPanelVisible()
        {
            // If there are no set aside panels or the current patient is null, this 
            // method is meaningless, so we should just leave
            if (setAsidePanels == null || setAsidePanels.Count == 0 || cycleModel.CurrentPatient == null)
            {
                PerformLayout();
                return;
            }

            int index = 0;
            OpenItemPanel panel = null;

            if ((cycleModel.CurrentPatient != null))
            {
                foreach (OpenItemPanel op in setAsidePanels)
                {
                    if (op.CurrentPatient.ThisPatient.PatientId.Equals(cycleModel.CurrentPatient.ThisPatient.PatientId))
                    {
                        panel = op;
                        break;
                    }
                    index++;
                }
            }

            if (panel == null)
            {
                PerformLayout();
                return;
            }

            int availableWidth = setAsideContainer.Width;
            // widthToPanel is the x where the panel would start: widths from the first visible
            // panel up to the one before it, less endOffset. The state changes only if that start
            // is negative, the panel would reach the right edge, or it sits at or before the first
            // visible index.
            int widthToPanel = PanelWidth(firstVisibleSetAsideIndex, index - 1) - endOffset;

            if (widthToPanel < 0 || widthToPanel + panel.Width >= availableWidth || index <= firstVisibleSetAsideIndex)
            {
                // Cases in order: it is the first visible panel but partly cut, so the offset is
                // cleared; it lies before the first visible one, so it becomes first; it is at
                // least as wide as the row, so it is placed at the left; otherwise the row scrolls
                // just far enough to end at the panel's right edge.
                if (index == firstVisibleSetAsideIndex && endOffset > 0)
                    endOffset = 0;
                else if (index < firstVisibleSetAsideIndex)
                {
                    firstVisibleSetAsideIndex = index;
                    endOffset = 0;
                }
                else if (panel.Width >= availableWidth && panel.Left >= 0)
                {
                    endOffset = 0;
                    firstVisibleSetAsideIndex = index;
                }
                else
                {
                    // Example: row 200 wide, three panels 100 wide, first index 0, current index
                    // 2. 303 > 200, so walking back from panel 2 sums 101, then 202 > 200, giving
                    // first index 1 with endOffset 2: panel 1 at x=-2, panel 2 at 99..199. Because
                    // the span from the first visible panel already exceeds the row, this backward
                    // sum passes it by j=0.
                    int widthToPanelPlusCurrent = PanelWidth(firstVisibleSetAsideIndex, index) - endOffset;
                    if (widthToPanelPlusCurrent > availableWidth)
                    {
                        endOffset = 0;
                        int w = 0;
                        int j;
                        for (j = index; j >= 0; j--)
                        {
                            w += PanelWidth(j, j);
                            if (w > availableWidth)
                            {
                                endOffset = w - availableWidth;
                                break;
                            }
                        }
                        firstVisibleSetAsideIndex = j;
                    }
                }
            }
            PerformLayout();
        }

        /// <summary>
        /// Scrolls once at once, then the timer repeats after 600 ms and every 60 ms after that, as
        /// LeftSetAsideButtonClick shortens the interval. Starting one timer stops the other. A
        /// non-left button is passed to OnMouseUp, so a right-click on the button opens the strip's
        /// settings menu.
        /// </summary>
        private void leftSetAsideButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                LeftSetAsideButtonClick(this, null);
                
                this.leftButtonTimer.Interval = 600;
                this.rightButtonTimer.Stop();
                this.leftButtonTimer.Start();

            }
            else
                OnMouseUp(e);
        }

        private void leftSetAsideButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {               
                this.leftButtonTimer.Stop();
            }
        }

        private void leftSetAsideButton_MouseLeave(object sender, EventArgs e)
        {
            this.leftButtonTimer.Stop();
        }

        /// <summary>
        /// One step left, also run by each timer tick: a partly hidden first panel is first shown
        /// whole (endOffset 0), and only then does the first index move back. At index 0 with no
        /// offset it returns without changing anything.
        /// </summary>
        private void LeftSetAsideButtonClick(object sender, EventArgs args)
        {
            if (firstVisibleSetAsideIndex == 0
                && endOffset == 0)
                return;

            if (endOffset != 0)
                endOffset = 0;
            else
            {
                firstVisibleSetAsideIndex--;
                if (firstVisibleSetAsideIndex < 0)
                    firstVisibleSetAsideIndex = 0;
            }

            this.leftButtonTimer.Interval = 60;

            PerformLayout();
        }

        /// <summary>
        /// Same press-and-repeat scheme as the left button, mirrored.
        /// </summary>
        private void rightSetAsideButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                RightSetAsideButtonClick(this, null);


                this.rightButtonTimer.Interval = 600;
                this.leftButtonTimer.Stop();
                this.rightButtonTimer.Start();
            }
            else
                OnMouseUp(e);
        }

        private void rightSetAsideButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.rightButtonTimer.Stop();
            }
        }

        private void rightSetAsideButton_MouseLeave(object sender, EventArgs e)
        {
            this.rightButtonTimer.Stop();
        }

        /// <summary>
        /// One step right, stopping once the last panel's right edge is inside the row. If the
        /// panels after the first visible one fit in the row, endOffset is set so the last panel
        /// ends at the right edge; otherwise the next panel becomes first. Example: four panels 100
        /// wide, row 200, first index 1: the rest is 202, not below 200, so index 2; next step the
        /// rest is 101 and endOffset = 404-200-202 = 2, leaving the last panel at 99..199.
        /// </summary>
        private void RightSetAsideButtonClick(object sender, EventArgs args)
        {
            int count = setAsidePanels.Count;
            if (count == 0)
                return;
            if (firstVisibleSetAsideIndex < 0)
                return;

            OpenItemPanel lastPanel = setAsidePanels[count - 1];
            if (lastPanel.Right <= setAsideContainer.Width)
                return;

            int beforeVisibleWidth = PanelWidth(0, firstVisibleSetAsideIndex - 1);
            int afterVisibleWidth = PanelWidth(firstVisibleSetAsideIndex + 1, count - 1);
            int tw = TotalPanelWidth();
            if (afterVisibleWidth < setAsideContainer.Width)
                endOffset = tw - setAsideContainer.Width - beforeVisibleWidth;
            else
            {
                endOffset = 0;
                firstVisibleSetAsideIndex++;
            }

            this.rightButtonTimer.Interval = 60;
            
            PerformLayout();
        }

        #endregion

        #region To be handled by controller

        
        /// <summary>
        /// Used by navigation and panel clicks to request another active patient; a null patient or
        /// no subscriber does nothing.
        /// </summary>
        public void FireActivePatientChanged (PatientStudyList patient)
        {
            if (patient != null && activePatientChangedEvent != null)
                activePatientChangedEvent(this, patient);
        }

        /// <summary>
        /// Brackets a batch of set-aside changes from the model: layout is suspended for the batch,
        /// the wait cursor shows on the top-level form (or as the current cursor when unparented),
        /// and IsSetAsidePatientListUpdating blocks the close menu until the end notification.
        /// </summary>
        private void cycleModel_setAsideUpdateStatus(bool started)
        {
            IsSetAsidePatientListUpdating = started;
            if (started)
                SuspendLayout();
            else
                ResumeLayout();

            if (TopLevelControl != null)
                TopLevelControl.Cursor = started ? Cursors.WaitCursor : Cursors.Default;
            else
                Cursor.Current = started ? Cursors.WaitCursor : Cursors.Default;
        }

        /// <summary>
        /// Runs on the UI thread, marshalled synchronously with Invoke. A patient already shown by
        /// a panel is ignored. With the Flash flag a toast names the patient, using the generic
        /// share text when no name is available. Afterwards the row is reset to its start and then
        /// scrolled to the current patient's panel.
        /// </summary>
        private void cycleModel_setAsidePatientAdded(PatientStudyList patient, AddItemAction action)
        {
            if (InvokeRequired)
            {
                Invoke(new SetAsidePatientAdded(cycleModel_setAsidePatientAdded), patient, action);
                return;
            }

            if (setAsidePanels == null)
                return;

            foreach (OpenItemPanel panel in setAsidePanels)
                if (panel.CurrentPatient.ThisPatient.Equals(patient.ThisPatient))
                    return;

            // Created as a set-aside panel, so CreateOpenItemPanel has already put it into
            // setAsideContainer.
            OpenItemPanel newPanel = CreateOpenItemPanel(patient, false);

            if (cycleModel.CurrentPatient != null
                && patient.ThisPatient.Equals(cycleModel.CurrentPatient.ThisPatient))
                newPanel.Activate();

            setAsidePanels.Add(newPanel);

            PerformLayout();

            if ((action & AddItemAction.Flash) == AddItemAction.Flash)
            {
                // show a toast
                Point pt = PointToScreen(setAsideContainer.Location);
                string name = "";
                if (patient != null && patient.ThisPatient != null && patient.ThisPatient.PatientName != null)
                    name = Utilities.FormatName(patient.ThisPatient.PatientName, Utilities.FormatNameOption.LastComma);                
                if (name.Length == 0)
                    name = LR.GetString("LR_SHARE_PATIENT");

                ToastWindow toast = new ToastWindow(LR.GetString("LR_SHARE_PATIENT"), LR.GetString("LR_SHARE_PATIENT_TOAST", name))
                {
                    TitleFont = new Font(Font, FontStyle.Bold),
                    Font = Font,
                    BackColor = GuiColors.FormBackColor,
                    GradientColor = GuiColors.WorklistLightBackground,
                    TitleColor = GuiColors.WorklistDarkTextColor,
                    TextColor = GuiColors.LabelForeColor,
                    ActualWidth = Convert.ToInt32((newPanel.Width*1.5), NumberFormatInfo.InvariantInfo)
                };
                // The toast is placed from the set-aside row's screen position, with a width of
                // 1.5 times the new panel's.
                toast.ActualLeft = pt.X + toast.ActualWidth + 15;
                toast.Notify();
            }
            firstVisibleSetAsideIndex = 0;
            endOffset = 0;

            MakeCurrentPatientPanelVisible();
        }

        /// <summary>
        /// Removes the first panel whose PatientId matches, then corrects the scroll state for the
        /// space it left. The final layout is queued with BeginInvoke so it runs after this handler
        /// returns.
        /// </summary>
        private void cycleModel_setAsidePatientRemoved(PatientStudyList patient)
        {
            if (InvokeRequired)
            {
                Invoke(new SetAsidePatientRemoved(cycleModel_setAsidePatientRemoved), patient);
                return;
            }

            if (setAsidePanels == null || patient == null)
                return;

            for (int i = 0; i < setAsidePanels.Count; i++ )
            {
                OpenItemPanel panel = setAsidePanels[i];

                if (panel != null && panel.CurrentPatient.ThisPatient.PatientId.Equals(patient.ThisPatient.PatientId))
                {
                    setAsidePanels.Remove(panel);
                    panel.SuspendLayout();
                    setAsideContainer.Controls.Remove(panel);
                    DestroyOpenItemPanel(ref panel);
                    break;
                }
            }

            int count = setAsidePanels.Count;
            if (count > 0)
            {
                int width = setAsideContainer.Width;
                OpenItemPanel panel = setAsidePanels[count - 1];
                // When the remaining last panel ends one pixel short of the row width, the row is
                // re-anchored on the right: walking back from the end, the first panel whose
                // running total reaches the row width becomes first, with endOffset the excess.
                // Row 200 with panels 100 wide: 101, then 202 >= 200 gives that panel with
                // endOffset 2. If all panels fit, the row starts at 0.
                if (panel.Right == width - 1) // Last panel was removed
                {
                    int w = 0;
                    bool done = false;
                    for (int i = count - 1; i >= 0; i--)
                    {
                        panel = setAsidePanels[i];
                        w += panel.Width + 1;
                        if (w >= width)
                        {
                            done = true;
                            firstVisibleSetAsideIndex = i;
                            endOffset = w - width;
                            break;
                        }
                    }

                    if (!done)
                    {
                        firstVisibleSetAsideIndex = 0;
                        endOffset = 0;
                    }
                }
                else
                {
                    // Otherwise the row scrolls back while the panels from visibleIndex to the
                    // end, less endOffset, fit in the row: the offset is cleared first, then the
                    // index moves back one panel at a time, so freed space is refilled from the
                    // left.
                    int visibleIndex = firstVisibleSetAsideIndex;
                    if (visibleIndex == 0)
                        endOffset = 0;
                    while (visibleIndex > 0)
                    {
                        int widthToEnd = PanelWidth(visibleIndex, count - 1);
                        if (widthToEnd - endOffset > width)
                            break;

                        if (endOffset > 0)
                            endOffset = 0;
                        else
                            visibleIndex--;
                    }
                    firstVisibleSetAsideIndex = visibleIndex;
                }
            }
            BeginInvoke(new LayoutEventHandler(CycleView_Layout), new object[] { this, null });
        }

        /// <summary>
        /// Removes the panels from the container, unhooks and disposes them, and clears the list.
        /// </summary>
        private void cycleModel_setAsideAllPatientsRemoved()
        {
            // Synchronous on the UI thread like the single removal; the panels are destroyed but
            // no layout is requested here and the scroll state is left as it was.
            if (InvokeRequired)
            {
                Invoke(new SetAsideAllPatientsRemoved(cycleModel_setAsideAllPatientsRemoved), null);
                return;
            }

            if (setAsidePanels == null)
                return;

            foreach (OpenItemPanel panel in setAsidePanels)
            {
                setAsideContainer.Controls.Remove(panel);
                OpenItemPanel removedPanel = panel;
                DestroyOpenItemPanel(ref removedPanel);
            }

            setAsidePanels.Clear();
        }

        /// <summary>
        /// Keeps cyclePanel in step with the cycle list: it shows CurrentCyclePatient, or the first
        /// cycle patient when none is current; with no patient the panel is removed and destroyed,
        /// otherwise it is created on first use or pointed at the new patient. From another thread
        /// the call is queued with BeginInvoke and runs later. The Model setter calls this once
        /// with null to build the first panel.
        /// </summary>
        private void cycleModel_cycleListChanged(object source)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new CycleModel.CycleListChanged(cycleModel_cycleListChanged), new object[] { source });
                return;
            }

            PatientStudyList patient = cycleModel.CurrentCyclePatient;
            if (patient == null && cycleModel.CyclePatients.Count > 0)
                patient = cycleModel.CyclePatients[0];

            if (patient == null)
            {
                if (cyclePanel != null)
                {
                    cycleContainer.Controls.Remove(cyclePanel);
                    DestroyOpenItemPanel(ref cyclePanel);
                }
            }

            else if (cyclePanel == null)
            {
                cyclePanel = CreateOpenItemPanel(patient, true);
                cycleContainer.Controls.Add(cyclePanel);
            }
            else if (cyclePanel.CurrentPatient != patient)
                cyclePanel.CurrentPatient = patient;

            MakeCurrentPatientPanelVisible();
        }

       /// <summary>
       /// Acts only when the model's CurrentPatient reference differs from the one cached in
       /// currentPatient; a repeated notification for the same patient only logs. From another
       /// thread the call is queued with BeginInvoke.
       /// </summary>
       private void cycleModel_currentPatientChanged(object source, PacsStudy pendingSelectedStudy, bool currentStudyChanged)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new CycleModel.CurrentPatientChanged(cycleModel_currentPatientChanged), new object[] { source, pendingSelectedStudy, currentStudyChanged });
                return;
            }

            log.InfoFormat("{0}Handling for study '{1}'", "cycleModel_currentPatientChanged: ", pendingSelectedStudy == null 
                                                                                                    ? "<null>" 
                                                                                                    : pendingSelectedStudy.GlobalStudyId == null 
                                                                                                        ? "<GlobalStudyId is null>" 
                                                                                                        : pendingSelectedStudy.GlobalStudyId.StudyUid);

            if (cycleModel.CurrentPatient != currentPatient)
            {
                currentPatient = cycleModel.CurrentPatient;
                ActivateSelectedPanel();
            }

            log.Info("cycleModel_currentPatientChanged: finished handling current patient changed");
        }

        #endregion

        /// <summary>
        /// Raises showCycleListEvent with the wait cursor on the top-level form; the cursor is
        /// restored after the handlers return.
        /// </summary>
        private void itemIndicatorLabel_Click(object sender, EventArgs e)
        {
            if (TopLevelControl != null)
                TopLevelControl.Cursor = Cursors.WaitCursor;
            
            if (showCycleListEvent != null)
                showCycleListEvent(this, null);

            if (TopLevelControl != null)
                TopLevelControl.Cursor = Cursors.Default;

        }

        /// <summary>
        /// Passes a panel's set-aside request on as patientSetAsideEvent, with this view as sender.
        /// </summary>
        private void openItem_patientSetAsideEvent(object sender, PatientStudyList patient)
        {
            if (patientSetAsideEvent != null)
            {
                log.Debug("openItem_patientSetAsideEvent: setting a patient aside");
                patientSetAsideEvent(this, patient);
            }
        }

        /// <summary>
        /// Builds the close menu once and reuses it; every item's Tag is set to the panel that
        /// asked, so the click handlers know which panel is meant. Ignored while a set-aside batch
        /// update runs. When the parent sits in the lower half of its own parent, the menu opens
        /// above the pointer.
        /// </summary>
        public void openItem_showContextMenu(OpenItemPanel panel)
        {
            if (IsSetAsidePatientListUpdating)
                return;

            if (popupMenu == null)
            {
                popupMenu = new DisplayPopupMenu
                                {
                                    Parent = Parent
                                };

                
                var closeThis = new DisplayMenuItem
                {
                    Text = LR.GetString("LR_CLOSE")
                };
                closeThis.Click += closePanelClick;
                closeThis.Tag = null;

                var closeCycleSeparator = new DisplayMenuItemSeparator();
                var openListSeparator = new DisplayMenuItemSeparator();

                var closeCycleList = new DisplayMenuItem
                {
                    Text = LR.GetString("LR_CLOSE_CYCLE_LIST")
                };
                closeCycleList.Click += closeCycleListMenuItem_Click;
                closeCycleList.Tag = null;

                var closeOpenImages = new DisplayMenuItem
                {
                    Text = LR.GetString("LR_CLOSE_OPEN_IMAGES")
                };
                closeOpenImages.Click += closeOpenImagesMenuItem_Click;
                closeOpenImages.Tag = null;

                var closeAll = new DisplayMenuItem
                {
                    Text = LR.GetString("LR_CLOSE_ALL")
                };
                closeAll.Click += closeAllPanelClick;
                closeAll.Tag = null;

                popupMenu.MenuItems.Add(closeThis);
                popupMenu.MenuItems.Add(closeCycleSeparator);
                popupMenu.MenuItems.Add(closeCycleList);
                popupMenu.MenuItems.Add(closeOpenImages);
                popupMenu.MenuItems.Add(openListSeparator);
                popupMenu.MenuItems.Add(closeAll);
                popupMenu.Visible = false;
            }

            foreach (DisplayMenuItem item in popupMenu.MenuItems)
            {
                item.Tag = panel;
            }

            Point pt = Control.MousePosition;
            if (Parent.Location.Y > Parent.Parent.Height / 2)
            {
                pt.Y -= popupMenu.Height();
                pt.Offset(-5, 5);
            }
            
            popupMenu.ShowPopup(pt);
        }

        /// <summary>
        /// Selecting another patient while dictating asks the end-session dialog first, but only
        /// when QuadratRisIsPresent is notPresent, a TypedOrOnlineController is registered and the
        /// clicked patient's id differs from the shown one. A true result from DoShow persists the
        /// dictation and the switch goes ahead; false returns without raising
        /// activePatientChangedEvent.
        /// </summary>
        private void openItem_OpenItemPanelClicked(OpenItemPanel sender, PatientStudyList patient)
        {
            try
            {
                wlog.InfoFormat(sender.CyclePanel ? "Cycle panel selected for patient '{0}'" : "Set Aside panel selected for patient '{0}'",
                    patient.ThisPatient.PatientId.PatientId);
            }
            catch (Exception exception)
            {
                log.Error("openItem_OpenItemPanelClicked: error logging patientId to workflow", exception);
            }

            if (TaskData.Instance.QuadratRisIsPresent == TaskData.PresenceValues.notPresent)
            {
                TypedOrOnlineController staticController = ControllerRegistry.Instance.TypedOrOnlineController;
                if (staticController != null)
                {
                    if (CycleToDifferentPatient(patient))
                    {
                        EmbeddedReportingModel model = EmbeddedReportingContext.Instance.EmbeddedReportingModel;
                        if (model != null && model.IsCurrentlyDictating)
                        {
                            EndSessionDialogController escontroller = new EndSessionDialogController();
                            EndSessionDialogController.IsPatientSwitchByImageArea = true;
                            bool userCancelled = escontroller.DoShow();

                            if (userCancelled)
                            {
                                escontroller.PersistOngoingDictation();
                            }
                            else
                                return;
                        }
                    }
                }
            }

            FireActivePatientChanged(patient);
        }

        /// <summary>
        /// Compares the clicked patient's id text with the shown patient's IdText; a null anywhere
        /// along either chain gives false, so with nothing shown no prompt appears.
        /// </summary>
        private static bool CycleToDifferentPatient(PatientStudyList patient)
        {
            if (TaskData.Instance.ShownPatientInfo == null)
            {
                return false;
            }
            if (TaskData.Instance.ShownPatientInfo.Id == null)
            {
                return false;
            }
            if (patient == null || patient.ThisPatient == null)
            {
                return false;
            }
            if (patient.ThisPatient.PatientId == null)
            {
                return false;
            }
            return patient.ThisPatient.PatientId.PatientId != TaskData.Instance.ShownPatientInfo.Id.IdText;
        }

        private void openItem_OpenItemPanelDoubleClicked(OpenItemPanel sender, PatientStudyList patient)
        {
            // Launch study list dialog if double clicking on the patient identifier button that 
            // exactly matches the current loaded patient
            if (patient == null)
                return;
            
            // These values feed only the workflow log. The study list opens only for the patient
            // already loaded: through showEprStudyListEvent in UrlEprIntegrationState, not at all
            // while Connecting, and through showStudyListEvent in any other state.
            string patientId = "<unknown>";
            string studyListName = sender.CyclePanel ? "Cycle" : "Set Aside";
            if (patient.ThisPatient != null && patient.ThisPatient.PatientId != null)
            {
                patientId = patient.ThisPatient.PatientId.PatientId;
            }

            if (currentPatient != null && currentPatient.ThisPatient.Equals(patient.ThisPatient))
            {
                if (ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.UrlEprIntegrationState)
                {
                    if (showEprStudyListEvent != null)
                    {
                        wlog.InfoFormat("Opening the EPR Study List dialog from the {0} panel for patient id {1}", studyListName, patientId);
                        showEprStudyListEvent(this, patient);
                    }
                }
                else if (ApplicationConfiguration.ApplicationState != ApplicationConfiguration.ApplicationStates.Connecting)
                {
                    if (showStudyListEvent != null)
                    {
                        wlog.InfoFormat("Opening the Study List dialog from the {0} panel for patient id {1}", studyListName, patientId);
                        showStudyListEvent(this, patient);
                    }
                }
            }
        }

        /// <summary>
        /// Only the right button acts; base.OnMouseUp is not called, so this control raises no
        /// MouseUp event of its own. The set-aside row and the scroll buttons route their non-left
        /// clicks here.
        /// </summary>
        override protected void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                ShowContextMenu();
        }

        /// <summary>
        /// Right-clicks on empty parts of the set-aside row open the same settings menu as the
        /// strip.
        /// </summary>
        private void setAsideContainer_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(e);
        }

        /// <summary>
        /// Rebuilds the settings menu on each right-click, disposing the previous one. An auto-hide
        /// entry is checked when its pin preference is false; with navigation controls at the top
        /// the bottom entry is disabled and unchecked and the two top-level entries swap order. The
        /// menu opens above the pointer when the parent is in the lower half of its own parent.
        /// </summary>
        private void ShowContextMenu()
        {
            Cursor.Current = Cursors.WaitCursor;

            if (displayPopupMenu != null)
            {
                displayPopupMenu.Parent = null;
                displayPopupMenu.Dispose();
                displayPopupMenu = null;
            }

            displayPopupMenu = new DisplayPopupMenu
                                   {
                                       Parent = this
                                   };

            bool rollawayBottom = !UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxDisplaySticky",
                                                              "PinBottomToolbarsSticky", false, false);
            bool rollawayTop = !UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxDisplaySticky", "PinTopToolbarsSticky",
                                                           false, false);

            var rollaway = new DisplayMenuItem
                               {
                                   Text = LR.GetString("LR_AUTO_HIDE"),
                               };
            var bottomToolbars = new DisplayMenuItem
                                     {
                                         Text = LR.GetString("LR_BOTTOM_TOOLBARS"),
                                     };
            bottomToolbars.MouseUp += menu_rollawayToolbarChanged;

            var topToolbars = new DisplayMenuItem
                                  {
                                      Text = LR.GetString("LR_TOP_TOOLBARS"),
                                  };
            topToolbars.MouseUp += menu_rollawayToolbarChanged;

            Image checkbmp = ImpaxGraphics.GetBitmap("BMP_menu_check.bmp", Color.Cyan);

            if (rollawayBottom || rollawayTop)
            {
                if (checkbmp != null)
                {
                    bottomToolbars.ImageOffset = checkbmp.Width;
                    topToolbars.ImageOffset = checkbmp.Width;

                    if (rollawayBottom)
                        bottomToolbars.Image = checkbmp;
                    if (rollawayTop)
                        topToolbars.Image = checkbmp;
                }
            }

            if (this.showNavControlsAtTheTop)
            {
                bottomToolbars.Image = null;
                bottomToolbars.Enabled = false;
            }

            rollaway.MenuItems.Add(topToolbars);
            rollaway.MenuItems.Add(bottomToolbars);

            var showNavControlsAtTheTop = new DisplayMenuItem
            {
                Text = LR.GetString("LR_NAVIGATION_CONTROLS_AT_THE_TOP")
            };

            showNavControlsAtTheTop.MouseUp += navControls_Click;
            if (this.showNavControlsAtTheTop)
            {
                if (checkbmp != null)
                {
                    showNavControlsAtTheTop.ImageOffset = checkbmp.Width;
                    showNavControlsAtTheTop.Image = checkbmp;
                }
            }

            if (this.showNavControlsAtTheTop)
            {
                displayPopupMenu.MenuItems.Add(rollaway);
                displayPopupMenu.MenuItems.Add(showNavControlsAtTheTop);
            }
            else
            {
                displayPopupMenu.MenuItems.Add(showNavControlsAtTheTop);
                displayPopupMenu.MenuItems.Add(rollaway);
            }


            Point pt = Control.MousePosition;
            if (Parent.Location.Y > Parent.Parent.Height / 2)
            {
                pt.Y -= displayPopupMenu.Height();
                pt.Offset(-5, 5);
            }
            Cursor.Current = Cursors.Default;
            displayPopupMenu.ShowPopup(pt);
        }

        /// <summary>
        /// Lists recently used patients only for users authorized for view history; without that
        /// right or with no entries nothing is shown, though the menu object is still rebuilt. Each
        /// item reads "id - name", the name coming from the cache entry loaded with the alternative
        /// name tags when there is one, preferring PreferredPatientName over PatientName.
        /// </summary>
        public void ShowHistoryMenu(Control sender)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (historyPopupMenu != null)
            {
                historyPopupMenu.itemSelected -= historyPopupMenu_itemSelected;
                historyPopupMenu.Dispose();
                historyPopupMenu = null;
            }

            historyPopupMenu = new CustomContextMenu
                                   {
                                       Timeout = 5000
                                   };
            historyPopupMenu.itemSelected += historyPopupMenu_itemSelected;

            ArrayList mru = null;

            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.VIEW_HISTORY"))
                mru = cycleModel.MruPatients;

            if (mru != null && mru.Count > 0)
            {
                foreach (PatientStudyList psl in mru)
                {
                    PacsStudy study = null;
                    if (psl.StudyList.Count > 0)
                        study = psl.StudyList[0];

                    string patientName = "";
                    string alternatePatientNames = "";

                    if (study != null)
                    {
                        var alternativeTags = new[]
                                                  {
                                                      "patient.patient_name", "patient.patient_name_sb_utf8",
                                                      "patient.patient_name_id_utf8",
                                                      "patient.patient_name_ph_utf8"
                                                  };

                        PacsStudy studyWithAlternatePatientNames = PacsStudyCache.GetInstance().GetPacsStudy(study.GlobalStudyId, alternativeTags) ?? study;

                        patientName =
                            Utilities.FormatData(DataTypes.Name,
                                             string.IsNullOrEmpty(studyWithAlternatePatientNames.PreferredPatientName)
                                                 ? studyWithAlternatePatientNames.PatientName
                                                 : studyWithAlternatePatientNames.PreferredPatientName);

                        alternatePatientNames = study.AlternatePatientNames();
                    }

                    string itemText = psl.ThisPatient.PatientId.PatientId + " - " + patientName;
                    historyPopupMenu.AddMenuItem(itemText, alternatePatientNames, psl);
                }

                // Positioned from the sender in screen coordinates: below it when navigation
                // controls are at the top, above it otherwise.
                Point pt = sender.Parent.PointToScreen(sender.Location);

                if (this.showNavControlsAtTheTop)
                {
                    pt.Y += sender.Height;
                }
                else
                {
                    pt.Y -= historyPopupMenu.Height;
                }

                Cursor.Current = Cursors.Default;
                historyPopupMenu.Show(pt);
            }
        }

        /// <summary>
        /// Restoring a recent patient is subject to the same dictation check as navigation.
        /// </summary>
        private void historyPopupMenu_itemSelected(PatientStudyList study)
        {
            if (IsSwitchToOtherImageAllowed() && restoreMruPatient != null)
            {
                restoreMruPatient(study);
            }
        }

        /// <summary>
        /// Toggles the pin preference of the clicked entry, recognised by its displayed text, then
        /// raises rollawayToolbarSettingChanged; the event is raised for any left click on these
        /// items, even one matching neither text.
        /// </summary>
        private void menu_rollawayToolbarChanged(object sender, MouseEventArgs args)
        {
            if (args.Button == MouseButtons.Left)
            {
                var item = sender as DisplayMenuItem;
                if (item != null)
                {
                    if (item.Text.Equals(LR.GetString("LR_BOTTOM_TOOLBARS")))
                    {
                        UserPreferences.Set("zenlaDex-PreferencesImpaxDisplaySticky", "PinBottomToolbarsSticky",
                                            XmlConvert.ToString(
                                                !UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxDisplaySticky",
                                                                            "PinBottomToolbarsSticky", false, false)),
                                            false);
                    }
                    else if (item.Text.Equals(LR.GetString("LR_TOP_TOOLBARS")))
                    {
                        UserPreferences.Set("zenlaDex-PreferencesImpaxDisplaySticky", "PinTopToolbarsSticky",
                                            XmlConvert.ToString(
                                                !UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxDisplaySticky",
                                                                            "PinTopToolbarsSticky", false, false)), false);
                    }
                }

                if (rollawayToolbarSettingChanged != null)
                {
                    rollawayToolbarSettingChanged();
                }
            }
        }

        /// <summary>
        /// Decides whether a newly available study needs a relayout: for a set-aside patient only
        /// when its panel is visible (or no panel matches); otherwise only when the study belongs
        /// to the current cycle patient, and with no current cycle patient nothing happens. The
        /// layout is queued with BeginInvoke rather than run inline.
        /// </summary>
        public void OnStudyAvailable(PacsStudy study)
        {
            if (study == null)
                return;

            PatientStudyList setAsidePatient = cycleModel.GetSetAsidePatient(study.PatientId);
            
            bool refreshLayout = true;
            if (setAsidePatient == null)
            {
                if (cycleModel.CurrentCyclePatient == null)
                    return;

                setAsidePatient = cycleModel.GetCycledPatient(study.PatientId);
                if (!cycleModel.CurrentCyclePatient.Equals(setAsidePatient))
                    refreshLayout = false;
            }
            else
                foreach (OpenItemPanel p in setAsidePanels)
                    if (p.CurrentPatient.Equals(setAsidePatient))
                    {
                        refreshLayout = p.Visible;
                        break;
                    }

            if (refreshLayout)
                BeginInvoke(new LayoutEventHandler(CycleView_Layout), this, null);
        }

        /// <summary>
        /// Queues a full layout on the UI thread instead of running it now.
        /// </summary>
        public void DoLayout()
        {
            BeginInvoke(new LayoutEventHandler(CycleView_Layout), this, null);
        }

        #region Right click menus

        /// <summary>
        /// Toggles the saved preference (read from storage, not from the field), stores the result
        /// in both the field and the preferences, then asks initLayout subscribers to rebuild the
        /// layout.
        /// </summary>
        private void navControls_Click(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var item = sender as DisplayMenuItem;
                if (item != null)
                {
                    if (item.Text.Equals(LR.GetString("LR_NAVIGATION_CONTROLS_AT_THE_TOP")))
                    {
                        showNavControlsAtTheTop = !UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxDisplaySticky", "ShowNavigationControlsAtTheTop", false, false);
                        
                        UserPreferences.Set("zenlaDex-PreferencesImpaxDisplaySticky", 
                                            "ShowNavigationControlsAtTheTop",
                                            XmlConvert.ToString(showNavControlsAtTheTop), false);

                        if (initLayout != null)
                            initLayout(this);
                    }
                }

            }
        }
        #endregion
        #region Tool tip/mouse over effects

        /// <summary>
        /// Hover over the position label or any count label bolds all of them with a hand cursor
        /// together; MouseLeave puts regularFont back.
        /// </summary>
        private void itemIndicatorLabel_MouseMove(object sender, MouseEventArgs e)
        {
            itemIndicatorLabel.Font = boldFont;
            itemIndicatorLabel.Cursor = Cursors.Hand;
            foreach (Label pgrLabel in pgrLabels)
            {
                pgrLabel.Font = boldFont;
                pgrLabel.Cursor = Cursors.Hand;
            }
        }

        private void itemIndicatorLabel_MouseLeave(object sender, EventArgs e)
        {
            itemIndicatorLabel.Font = regularFont;
            itemIndicatorLabel.Cursor = Cursors.Default;
            foreach (Label pgrLabel in pgrLabels)
            {
                pgrLabel.Font = regularFont;
                pgrLabel.Cursor = Cursors.Default;
            }
        }

        #endregion
        /// <summary>
        /// Adds each study to the open patient it belongs to, matched through a temporary Patient
        /// built from the study's id and name, and only if that patient's list does not already
        /// contain it. The same study can be added to both the cycle panel and a set-aside panel
        /// when both show the same patient.
        /// </summary>
        public void UpdateStudyList(List<PacsStudy> studies)
        {
            foreach (PacsStudy study in studies)
            {
                Patient patient = new Patient { PatientId = study.PatientId, PatientName = study.PatientName };
                if (cyclePanel != null && cyclePanel.CurrentPatient.ThisPatient.Equals(patient) 
                    && ! cyclePanel.CurrentPatient.ContainsStudy(study))
                {
                    StudyCollection studyList = new StudyCollection(Comparer.DefaultInvariant);
                    studyList.Add(study);
                    cyclePanel.CurrentPatient.AddStudies(studyList);
                }
                if (setAsidePanels != null)
                {
                    foreach (OpenItemPanel panel in setAsidePanels)
                    {
                        if (panel.CurrentPatient.ThisPatient.Equals(patient) 
                            && !panel.CurrentPatient.ContainsStudy(study))
                        {
                            StudyCollection studyList = new StudyCollection(Comparer.DefaultInvariant);
                            studyList.Add(study);
                            panel.CurrentPatient.AddStudies(studyList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Explicit ICycleView member that forwards to Control.Parent.
        /// </summary>
        Control ICycleView.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        /// <summary>
        /// Write-only: stores the model, subscribes this view to all six model events and builds
        /// the cycle panel at once by calling cycleModel_cycleListChanged(null). ShutDown
        /// unsubscribes the same six handlers.
        /// </summary>
        public ICycleModel Model
        {
            set
            {
                cycleModel = value;
                cycleModel.setAsidePatientAdded += cycleModel_setAsidePatientAdded;
                cycleModel.setAsidePatientRemoved += cycleModel_setAsidePatientRemoved;
                cycleModel.setAsideAllPatientsRemoved += cycleModel_setAsideAllPatientsRemoved;

                cycleModel.cycleListChanged += cycleModel_cycleListChanged;
                cycleModel.currentPatientChanged += cycleModel_currentPatientChanged;

                cycleModel.setAsideUpdateStatus += cycleModel_setAsideUpdateStatus;
                cycleModel_cycleListChanged(null);
            }
        }

        #region Delegates

        public delegate void ActivePatientChangedEvent(object sender, PatientStudyList patient);

        public delegate void AddItemTabDelegate(PatientStudyList patient, AddItemAction addItemAction);

        public delegate void CloseHandler(object sender, CloseWhat whatToClose);

        public delegate void PatientRemovedEvent(object sender, PatientStudyList patient);

        public delegate void PatientSetAsideEvent(object sender, PatientStudyList patient);

        public delegate void RefreshViewDelegate();

        public delegate void RemoveItemDelegate(IWorkListItem item);

        public delegate void RemoveTabsDelegate();

        public delegate void RestoreMruPatientHandler(PatientStudyList patient);

        public delegate void SetCycleListDelegate(ArrayList newCycleList);

        public delegate void SetTabListDelegate(ArrayList newTabList);

        public delegate void ShowCycleListEvent(object sender, PatientStudyList patient);

        public delegate void ShowItemTabDelegate(IWorkListItem item);

        /// <summary>
        /// Shared by showStudyListEvent and showEprStudyListEvent; this view passes itself as
        /// sender.
        /// </summary>
        public delegate void ShowStudyListEvent(Control sender, PatientStudyList patient);

        #endregion

        #region Events
        /// <summary>
        /// All these events are cleared in ShutDown's finally block, so the view holds no
        /// subscribers after shutdown.
        /// </summary>
        public event CloseHandler OnCloseList;
        public event InitLayout initLayout;
        public event PatientSetAsideEvent patientSetAsideEvent;
        public event PatientRemovedEvent patientRemovedEvent;
        public event ShowCycleListEvent showCycleListEvent;
        public event ShowStudyListEvent showStudyListEvent;
        public event ShowStudyListEvent showEprStudyListEvent;
        public event ActivePatientChangedEvent activePatientChangedEvent;
        public event RestoreMruPatientHandler restoreMruPatient;
        public event RollawayToolbarSettingChangedEvent rollawayToolbarSettingChanged;
        #endregion

        private ToolTip toolTip;
        private OpenItemPanel cyclePanel;
        private double scaleFactor;
        /// <summary>
        /// Three separate menus: displayPopupMenu is the settings menu rebuilt on each right-click,
        /// historyPopupMenu the recent-patient list rebuilt by ShowHistoryMenu, and popupMenu the
        /// close menu built once and kept until ShutdownContextMenu.
        /// </summary>
        private DisplayPopupMenu displayPopupMenu;
        private CustomContextMenu historyPopupMenu;
        private DisplayPopupMenu popupMenu;

        private ICycleModel cycleModel = null;
        private Font viewFont = null;
        private Panel cycleContainer = null;
        private System.Windows.Forms.Button previousButton = null;
        private System.Windows.Forms.Label itemIndicatorLabel = null;
        private System.Windows.Forms.Button nextButton = null;
        private Panel setAsideContainer = null;
        private System.Windows.Forms.Button leftSetAsideButton = null;
        private System.Windows.Forms.Button rightSetAsideButton = null;
        private Panel setAsideControlContainer;
        private Font boldFont;
        private Font regularFont;

        
        /// <summary>
        /// True between the start and end notifications of a set-aside batch update;
        /// openItem_showContextMenu does not open while it is set.
        /// </summary>
        private bool IsSetAsidePatientListUpdating = false;

        /// <summary>
        /// Creates the child controls and wires the button, label and container handlers; the cycle
        /// and set-aside control containers hold their buttons, and Initialize restyles everything
        /// afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.cycleContainer = new System.Windows.Forms.Panel();
            this.previousButton = new System.Windows.Forms.Button();
            this.itemIndicatorLabel = new System.Windows.Forms.Label();
            this.nextButton = new System.Windows.Forms.Button();
            this.setAsideContainer = new System.Windows.Forms.Panel();
            this.setAsideControlContainer = new System.Windows.Forms.Panel();
            this.leftSetAsideButton = new System.Windows.Forms.Button();
            this.rightSetAsideButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cycleContainer
            // 
            this.cycleContainer.Anchor = AnchorStyles.Left;
            this.cycleContainer.BackColor = System.Drawing.SystemColors.ControlDark;
            this.cycleContainer.Location = new System.Drawing.Point(0, 0);
            this.cycleContainer.Name = "cycleContainer";
            this.cycleContainer.Size = new System.Drawing.Size(136, 18);
            this.cycleContainer.TabIndex = 0;
            this.cycleContainer.Controls.Add(nextButton);
            this.cycleContainer.Controls.Add(itemIndicatorLabel);
            this.cycleContainer.Controls.Add(previousButton);
            this.cycleContainer.Visible = false;
            // 
            // previousButton
            // 
            this.previousButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.previousButton.Location = new System.Drawing.Point(0, 0);
            this.previousButton.Name = "previousButton";
            this.previousButton.Size = new System.Drawing.Size(32, 32);
            this.previousButton.TabIndex = 0;
            this.previousButton.TabStop = false;
            this.previousButton.Click += new System.EventHandler(this.previousButton_Click);
            this.previousButton.Visible = true;
            // 
            // itemIndicatorLabel
            // 
            this.itemIndicatorLabel.AutoSize = true;
            this.itemIndicatorLabel.Location = new System.Drawing.Point(36, 8);
            this.itemIndicatorLabel.Name = "itemIndicatorLabel";
            this.itemIndicatorLabel.Size = new System.Drawing.Size(147, 24);
            this.itemIndicatorLabel.TabIndex = 1;
            this.itemIndicatorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.itemIndicatorLabel.Click += new System.EventHandler(this.itemIndicatorLabel_Click);
            this.itemIndicatorLabel.MouseMove += new MouseEventHandler(itemIndicatorLabel_MouseMove);
            this.itemIndicatorLabel.MouseLeave += new System.EventHandler(itemIndicatorLabel_MouseLeave);
            this.itemIndicatorLabel.Visible = true;
            // 
            // nextButton
            // 
            this.nextButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nextButton.Location = new System.Drawing.Point(148, 0);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(32, 32);
            this.nextButton.TabIndex = 2;
            this.nextButton.TabStop = false;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            this.nextButton.Visible = true;
            // 
            // setAsideContainer
            // 
            this.setAsideContainer.BackColor = System.Drawing.SystemColors.ControlDark;
            this.setAsideContainer.Location = new System.Drawing.Point(0, 0);
            this.setAsideContainer.Name = "setAsideContainer";
            this.setAsideContainer.Size = new System.Drawing.Size(136, 18);
            this.setAsideContainer.TabIndex = 0;
            this.setAsideContainer.MouseUp += new MouseEventHandler(setAsideContainer_MouseUp);
            // 
            // setAsideControlContainer
            // 
            this.setAsideControlContainer.BackColor = System.Drawing.SystemColors.ControlDark;
            this.setAsideControlContainer.Location = new System.Drawing.Point(0, 0);
            this.setAsideControlContainer.Name = "setAsideControlContainer";
            this.setAsideControlContainer.Size = new System.Drawing.Size(136, 18);
            this.setAsideControlContainer.TabIndex = 0;
            this.setAsideControlContainer.Controls.Add(this.rightSetAsideButton);
            this.setAsideControlContainer.Controls.Add(this.leftSetAsideButton);
            // 
            // leftSetAsideButton
            // 
            this.leftSetAsideButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.leftSetAsideButton.Location = new System.Drawing.Point(0, 0);
            this.leftSetAsideButton.Name = "leftSetAsideButton";
            this.leftSetAsideButton.Size = new System.Drawing.Size(32, 32);
            this.leftSetAsideButton.TabIndex = 0;
            this.leftSetAsideButton.TabStop = false;
                       
            this.leftSetAsideButton.MouseDown += new MouseEventHandler(leftSetAsideButton_MouseDown);
            this.leftSetAsideButton.MouseUp += new MouseEventHandler(leftSetAsideButton_MouseUp);
            this.leftSetAsideButton.MouseLeave += new EventHandler(leftSetAsideButton_MouseLeave);
            
            this.leftSetAsideButton.Visible = false;
            // 
            // rightSetAsideButton
            // 
            this.rightSetAsideButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rightSetAsideButton.Location = new System.Drawing.Point(0, 0);
            this.rightSetAsideButton.Name = "rightSetAsideButton";
            this.rightSetAsideButton.Size = new System.Drawing.Size(32, 32);
            this.rightSetAsideButton.TabIndex = 0;
            this.rightSetAsideButton.TabStop = false;

            this.rightSetAsideButton.MouseDown += new MouseEventHandler(rightSetAsideButton_MouseDown);
            this.rightSetAsideButton.MouseUp += new MouseEventHandler(rightSetAsideButton_MouseUp);
            this.rightSetAsideButton.MouseLeave += new EventHandler(rightSetAsideButton_MouseLeave);
            
            this.rightSetAsideButton.Visible = false;
            // 
            // CycleView
            // 
            this.Controls.Add(setAsideContainer);
            this.Controls.Add(setAsideControlContainer);
            this.Controls.Add(cycleContainer);
            this.Name = "CycleView";
            this.Size = new System.Drawing.Size(704, 30);
            this.ResumeLayout(false);

        }
    }
}

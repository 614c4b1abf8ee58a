/*
 * Hosts a general child control and a study-based child control on two tab pages. It relays their
 * permission, role, operation, study-rule and report events outward through a single set of
 * events. LoadData records the role DN, passes the model to both children and keeps the model for
 * later. When a tab page gets focus, its child control is handed that kept model. Validation
 * results from both children are gathered into one set of failing control names. ControlValidated
 * is raised only when that set goes from empty to one entry or from one entry to empty.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

using Magic = Crownwood.Magic;

namespace ZenlaDex.ConfigArea
{
    public class AccessControlView : BaseComponentView
    {
        /// <summary>
        /// Each name is used both as the page Name and as its first Title in InitializeComponent.
        /// The constructor later replaces the Title with a localized string but keeps the Name.
        /// </summary>
        private const string GeneralTabName = "generalTab";
        private const string StudyBasedTabName = "studyBasedTab";        
                
        private Magic.Controls.TabControl tabControl;        
        private Magic.Controls.TabPage generalTab;
        private Magic.Controls.TabPage studyBasedTab;
        private StudyBasedTabControl studyBasedControl = null;
        private GeneralTabControl generalControl = null;

        /// <summary>
        /// Event fires when the user changes an existing permission item 
        /// on any control of this view.
        /// </summary>
        public event AccessControlEventHandler PermissionChanged;

        /// <summary>
        /// Event fires when the user adds a new role item
        /// on any control of this view
        /// </summary>
        public event AccessControlEventHandler PermissionAdded;

        /// <summary>
        /// Event fires when the user edits an existing role item
        /// on any control of this view
        /// </summary>
        public event AccessControlEventHandler PermissionEdited;

        /// <summary>
        /// Event fires when the user deletes an existing role item
        /// on any control of this view
        /// </summary>
        public event AccessControlEventHandler PermissionDeleted;

        /// <summary>
        /// Event fires when the user change  
        /// the state of the new operation
        /// </summary>
        public event AccessControlEventHandler OperationStateChanged;

        /// <summary>
        /// Event fires when the user adds a new study rule item
        /// on the studyBasedControl
        /// </summary>
        public event AccessControlEventHandler StudyRuleAdded;

        /// <summary>
        /// Event fires when the user edits an existing study rule item
        /// on any control of this view
        /// </summary>
        public event AccessControlEventHandler StudyRuleEdited;

        /// <summary>
        /// Event fires when the user deletes an existing study rule item
        /// on any control of this view
        /// </summary>
        public event AccessControlEventHandler StudyRuleDeleted;

        /// <summary>
        /// Event fires when the user change the role
        /// </summary>
        public event AccessControlEventHandler ChangeRole;

        /// <summary>
        /// Event fires when the user request the operations report 
        /// </summary>
        public event AccessControlEventHandler OperationsReportRequested;

        /// <summary>
        /// Event fires when all fields in the "Detail" area on the control are valid.
        /// </summary>
        public event ValidationHandler ControlValidated;

        /// <summary>
        /// Names of child controls whose last reported validation failed. Because it is a set keyed
        /// by Control.Name, repeated failures for one name count once, and same-named controls on
        /// the two tabs share an entry.
        /// </summary>
        private readonly HashSet<string> errorList = new HashSet<string>();
        /// <summary>
        /// Copied from the model in LoadData and stamped onto validation args before they are
        /// raised, so listeners know which role the errors belong to.
        /// </summary>
        private string currentRoleDN;
        /// <summary>
        /// The model from the last LoadData call, handed to a child when its tab page gets focus.
        /// It is null until LoadData runs. The partial Load*Data methods do not replace it.
        /// </summary>
        private AccessControlModel viewModel;

        public AccessControlView()
        {
            // Must run first, because every following line sets properties on the tab control and
            // pages that it creates.
            InitializeComponent();

            #region set appearance for tabControl
            this.tabControl.BackColor = GuiColors.ConfigAreaBackground;              
            this.tabControl.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            this.tabControl.TextColor = GuiColors.ConfigAreaRegularTextColor;
            this.tabControl.TextInactiveColor = GuiColors.ConfigAreaRegularTextColor;

            this.tabControl.Font = GuiFonts.NormalRegular(this);

            // generalTab
            this.generalTab.Title = LR.GetString("LR_GENERAL");
            // The Name is set again to the same constant; only the Title changes here, from the
            // constant to the localized text.
            this.generalTab.Name = GeneralTabName;

            // studyBasedTab
            this.studyBasedTab.Title = LR.GetString("LR_STUDY_BASED");
            this.studyBasedTab.Name = StudyBasedTabName;
            #endregion set appearance for tabControl

            #region add controls to the relative TabPage
            // The StudyBased tab      
            this.studyBasedControl = new StudyBasedTabControl();
            // The study-based child exposes the general child's events plus three study-rule
            // events. The ControlValidated events of both children go to one handler, so errors
            // from both tabs share one count.
            this.studyBasedControl.PermissionChanged += new AccessControlEventHandler(StudyBasedControl_PermissionChanged);
            this.studyBasedControl.PermissionAdded += new AccessControlEventHandler(StudyBasedControl_PermissionAdded);
            this.studyBasedControl.PermissionEdited += new AccessControlEventHandler(StudyBasedControl_PermissionEdited);
            this.studyBasedControl.PermissionDeleted += new AccessControlEventHandler(StudyBasedControl_PermissionDeleted);
            this.studyBasedControl.OperationStateChanged += new AccessControlEventHandler(StudyBasedControl_OperationStateChanged);
            this.studyBasedControl.StudyRuleAdded += new AccessControlEventHandler(StudyBasedControl_StudyRuleAdded);
            this.studyBasedControl.StudyRuleDeleted += new AccessControlEventHandler(StudyBasedControl_StudyRuleDeleted);
            this.studyBasedControl.StudyRuleEdited += new AccessControlEventHandler(StudyBasedControl_StudyRuleEdited);
            this.studyBasedControl.ChangeRole += new AccessControlEventHandler(StudyBasedControl_ChangeRole);
            this.studyBasedControl.OperationsReportRequested += new AccessControlEventHandler(StudyBasedControl_OperationsReportRequested);
            this.studyBasedControl.ControlValidated += new ValidationHandler(ChildControlValidated);
            this.studyBasedControl.Dock = DockStyle.Fill;

            this.studyBasedTab.AutoScroll = true;
            // The minimum scroll size is taken from the child's size before it is added to the
            // page. The page shows scroll bars once it is smaller than that initial size, even
            // though the child fills it.
            this.studyBasedTab.AutoScrollMinSize = this.studyBasedControl.Size;
            this.studyBasedTab.Controls.Add(this.studyBasedControl);
            // Wired to the page's GotFocus, not to a click. Each time focus arrives, the child
            // receives whatever model is stored at that moment.
            this.studyBasedTab.GotFocus += new System.EventHandler(this.StudyBasedControl_Click);
            
            // The General tab
            this.generalControl = new GeneralTabControl();
            this.generalControl.PermissionChanged += new AccessControlEventHandler(GeneralControl_PermissionChanged);
            this.generalControl.PermissionAdded += new AccessControlEventHandler(GeneralControl_PermissionAdded);
            this.generalControl.PermissionEdited += new AccessControlEventHandler(GeneralControl_PermissionEdited);
            this.generalControl.PermissionDeleted += new AccessControlEventHandler(GeneralControl_PermissionDeleted);
            this.generalControl.OperationStateChanged += new AccessControlEventHandler(GeneralControl_OperationStateChanged);
            this.generalControl.ChangeRole += new AccessControlEventHandler(GeneralControl_ChangeRole);
            this.generalControl.OperationsReportRequested += new AccessControlEventHandler(GeneralControl_OperationsReportRequested);
            this.generalControl.ControlValidated += new ValidationHandler(ChildControlValidated);
            this.generalControl.Dock = DockStyle.Fill;

            this.generalTab.AutoScroll = true;
            this.generalTab.AutoScrollMinSize = this.generalControl.Size;
            this.generalTab.Controls.Add(this.generalControl);
            this.generalTab.GotFocus += new System.EventHandler(this.GeneralControl_Click);
            #endregion add controls to the relative TabPage
        }

        /// <summary>
        /// Despite the name, runs on the general page's GotFocus. It hands the child the stored
        /// model, which is null before LoadData.
        /// </summary>
        private void GeneralControl_Click(object sender, System.EventArgs e)
        {
            this.generalControl.GeneralTabControl_GotFocus(this.viewModel);
        }

        private void StudyBasedControl_Click(object sender, System.EventArgs e)
        {
            this.studyBasedControl.StudyBasedTabControl_GotFocus(this.viewModel);
        }

        /// <summary>
        /// Display the tabPage where unvalid field are contained.
        /// </summary>
        public void SelectInvalidTab()
        {
            // The general tab is checked first, so when both tabs have errors the general tab is
            // selected. With no errors on either tab, the selection is left unchanged.
            if (this.generalControl.HasValidationErrors())
            {
                this.tabControl.SelectedTab = generalTab;
            }
            else if (this.studyBasedControl.HasValidationErrors())
            {
                this.tabControl.SelectedTab = studyBasedTab;
            }
        }

        public ZenlaDex.Framework.GenericDialog.GenericDialogResult ShowValidationMessage()
        {
            // Shows the dialog with this view as the owner and returns the button result unchanged
            // to the caller.
            return GenericDialog.Show(this);
        }

        public void ShowCursor(Cursor cursor)
        {
            // Sets the cursor on this view as a whole, so it also shows over both child controls
            // unless they set their own.
            this.Cursor = cursor;
        }

        public void LoadData(AccessControlModel model)
        {
            // Clearing the set drops failures left over from the previously loaded role. Without
            // this, the first failure under the new role would not count as a move from zero to
            // one, and ControlValidated would stay silent.
            errorList.Clear();
            this.currentRoleDN = model.CurrentRoleDN;

            generalControl.LoadData(model);
            studyBasedControl.LoadData(model);

            // Stored only after both children have loaded, so a focus handler never hands out a
            // model the children have not yet received.
            this.viewModel = model;
        }


        /// <summary>
        /// Partial reloads go to one child only. They neither clear the error set nor change the
        /// stored model or role DN.
        /// </summary>
        public void LoadStudyRulesData(AccessControlModel model)
        {
            studyBasedControl.LoadStudyRulesData(model);
        }

        public void LoadStudyOperationsData(AccessControlModel model)
        {
            studyBasedControl.LoadOperationsData(model);
        }

        public void LoadUserOperationsData(AccessControlModel model)
        {
            generalControl.LoadOperationsData(model);
        }

        public override void ShutDown()
        {
            // Any exception is handed to the helper. The remaining steps, including base.ShutDown,
            // are then skipped.
            try
            {
                if (studyBasedControl != null)
                {
                    // Removing a new delegate instance works because delegate equality compares
                    // the target object and the method, not the instance.
                    studyBasedControl.PermissionChanged -= new AccessControlEventHandler(StudyBasedControl_PermissionChanged);
                    studyBasedControl.PermissionAdded -= new AccessControlEventHandler(StudyBasedControl_PermissionAdded);
                    studyBasedControl.PermissionEdited -= new AccessControlEventHandler(StudyBasedControl_PermissionEdited);
                    studyBasedControl.PermissionDeleted -= new AccessControlEventHandler(StudyBasedControl_PermissionDeleted);
                    studyBasedControl.OperationStateChanged -= new AccessControlEventHandler(StudyBasedControl_OperationStateChanged);
                    studyBasedControl.StudyRuleAdded -= new AccessControlEventHandler(StudyBasedControl_StudyRuleAdded);
                    studyBasedControl.StudyRuleDeleted -= new AccessControlEventHandler(StudyBasedControl_StudyRuleDeleted);
                    studyBasedControl.StudyRuleEdited -= new AccessControlEventHandler(StudyBasedControl_StudyRuleEdited);
                    studyBasedControl.ChangeRole -= new AccessControlEventHandler(StudyBasedControl_ChangeRole);
                    studyBasedControl.OperationsReportRequested -= new AccessControlEventHandler(StudyBasedControl_OperationsReportRequested);
                    studyBasedControl.ControlValidated -= new ValidationHandler(ChildControlValidated);
                }

                
                if (generalControl != null)
                {
                    generalControl.PermissionChanged -= new AccessControlEventHandler(GeneralControl_PermissionChanged);
                    generalControl.PermissionAdded -= new AccessControlEventHandler(GeneralControl_PermissionAdded);
                    generalControl.PermissionEdited -= new AccessControlEventHandler(GeneralControl_PermissionEdited);
                    generalControl.PermissionDeleted -= new AccessControlEventHandler(GeneralControl_PermissionDeleted);
                    generalControl.OperationStateChanged -= new AccessControlEventHandler(GeneralControl_OperationStateChanged);
                    generalControl.ChangeRole -= new AccessControlEventHandler(GeneralControl_ChangeRole);
                    generalControl.OperationsReportRequested -= new AccessControlEventHandler(GeneralControl_OperationsReportRequested);
                    generalControl.ControlValidated -= new ValidationHandler(ChildControlValidated);
                }

                // Children are shut down only after unsubscribing, so events they raise while
                // shutting down no longer reach this view's handlers.
                if (studyBasedControl != null)
                {
                    studyBasedControl.ShutDown();
                }

                if (generalControl != null)
                {
                    generalControl.ShutDown();
                }

                // The pages are disposed before the tab control clears its page collection and is
                // itself disposed.
                if (generalTab != null)
                {
                    generalTab.Dispose();
                }

                if (studyBasedTab != null)
                {
                    studyBasedTab.Dispose();
                }

                if (tabControl != null) 
                {
                    if (tabControl.TabPages != null)
                    {
                        tabControl.TabPages.Clear();
                    }

                    tabControl.Dispose();
                }


                // After these assignments, a later LoadData, SelectInvalidTab or focus handler
                // call would hit a null child control.
                studyBasedControl = null;
                generalControl = null;

                generalTab = null;
                studyBasedTab = null;
                tabControl = null;

                base.ShutDown();
            }
            catch (System.Exception ex)
            {
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }
                
        /// <summary>
        /// Creates the tab control with the general page at index 0, selected, and the study-based
        /// page at index 1. Layout is suspended while pages are added, and ResumeLayout(false) does
        /// not force an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new Crownwood.Magic.Controls.TabControl();
            this.generalTab = new Crownwood.Magic.Controls.TabPage();
            this.studyBasedTab = new Crownwood.Magic.Controls.TabPage();
            this.SuspendLayout();
            // 
            // tabControl
            //           
            this.tabControl.BoldSelectedPage = true;
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.ShowAlways;
            this.tabControl.InsetPlain = false;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.PositionTop = true;
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedTab = this.generalTab;
            this.tabControl.Style = Magic.Common.VisualStyle.Plain;
            this.tabControl.TabIndex = 0;
            this.tabControl.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] {
            this.generalTab,
            this.studyBasedTab});
            // 
            // generalTab
            // 
            this.generalTab.Location = new System.Drawing.Point(0, 0);
            this.generalTab.Name = GeneralTabName;
            this.generalTab.Size = new System.Drawing.Size(139, 115);
            this.generalTab.TabIndex = 0;
            this.generalTab.Title = GeneralTabName;
            // 
            // studyBasedTab
            // 
            this.studyBasedTab.Location = new System.Drawing.Point(0, 0);
            this.studyBasedTab.Name = StudyBasedTabName;
            this.studyBasedTab.Selected = false;
            this.studyBasedTab.Size = new System.Drawing.Size(139, 115);
            this.studyBasedTab.TabIndex = 1;
            this.studyBasedTab.Title = StudyBasedTabName;


            // 
            // AccessControlView
            // 
            this.Controls.Add(this.tabControl);
            this.Name = "AccessControlView";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Each On* method checks for subscribers before invoking and raises with this view as
        /// sender. Subscribers therefore cannot tell from the sender which tab produced the change.
        /// </summary>
        protected void OnPermissionChanged(AccessControlEventArgs e)
        {
            if (this.PermissionChanged != null)
            {
                this.PermissionChanged(this, e);
            }
        }

        protected void OnPermissionAdded(AccessControlEventArgs e)
        {
            if (this.PermissionAdded != null)
            {
                this.PermissionAdded(this, e);
            }
        }

        protected void OnPermissionEdited(AccessControlEventArgs e)
        {
            if (this.PermissionEdited != null)
            {
                this.PermissionEdited(this, e);
            }
        }

        protected void OnPermissionDeleted(AccessControlEventArgs e)
        {
            if (this.PermissionDeleted != null)
            {
                this.PermissionDeleted(this, e);
            }
        }

        protected void OnOperationStateChanged(AccessControlEventArgs e)
        {
            if (this.OperationStateChanged != null)
            {
                this.OperationStateChanged(this, e);
            }
        }

        protected void OnStudyRuleAdded(AccessControlEventArgs e)
        {
            if (this.StudyRuleAdded != null)
            {
                this.StudyRuleAdded(this, e);
            }
        }

        protected void OnStudyRuleEdited(AccessControlEventArgs e)
        {
            if (this.StudyRuleEdited != null)
            {
                this.StudyRuleEdited(this, e);
            }
        }

        protected void OnStudyRuleDeleted(AccessControlEventArgs e)
        {
            if (this.StudyRuleDeleted != null)
            {
                this.StudyRuleDeleted(this, e);
            }
        }

        protected void OnChangeRole(AccessControlEventArgs e)
        {
            if (this.ChangeRole != null)
            {
                this.ChangeRole(this, e);
            }
        }

        /// <summary>
        /// Unlike the other raisers, it forwards the child's sender, so subscribers can tell which
        /// tab requested the report.
        /// </summary>
        protected void OnOperationsReportRequested(object sender, AccessControlEventArgs e)
        {
            if (this.OperationsReportRequested != null)
            {
                this.OperationsReportRequested(sender, e);
            }
        }

        protected void OnControlValidated(ValidationEventArgs e)
        {
            if (this.ControlValidated != null)
            {
                this.ControlValidated(this, e);
            }
        }

        private void StudyBasedControl_OperationsReportRequested(object sender, AccessControlEventArgs e)
        {
            this.OnOperationsReportRequested(sender, e);
        }

        private void GeneralControl_OperationsReportRequested(object sender, AccessControlEventArgs e)
        {
            this.OnOperationsReportRequested(sender, e);
        }

        /// <summary>
        /// Both children's PermissionChanged events end here, and the same pattern holds for the
        /// other shared events. The args pass through untouched.
        /// </summary>
        private void StudyBasedControl_PermissionChanged(object sender, AccessControlEventArgs e)
        {
            OnPermissionChanged(e);
        }

        private void GeneralControl_PermissionChanged(object sender, AccessControlEventArgs e)
        {
            OnPermissionChanged(e);
        }

        private void StudyBasedControl_PermissionAdded(object sender, AccessControlEventArgs e)
        {
            OnPermissionAdded(e);
        }

        private void GeneralControl_PermissionAdded(object sender, AccessControlEventArgs e)
        {
            OnPermissionAdded(e);
        }

        private void StudyBasedControl_PermissionEdited(object sender, AccessControlEventArgs e)
        {
            OnPermissionEdited(e);
        }
        private void StudyBasedControl_PermissionDeleted(object sender, AccessControlEventArgs e)
        {
            OnPermissionDeleted(e);
        }

        private void GeneralControl_PermissionEdited(object sender, AccessControlEventArgs e)
        {
            OnPermissionEdited(e);
        }

        private void GeneralControl_PermissionDeleted(object sender, AccessControlEventArgs e)
        {
            OnPermissionDeleted(e);
        }

        private void StudyBasedControl_OperationStateChanged(object sender, AccessControlEventArgs e)
        {
            OnOperationStateChanged(e);
        }

        private void GeneralControl_OperationStateChanged(object sender, AccessControlEventArgs e)
        {
            OnOperationStateChanged(e);
        }

        /// <summary>
        /// Study-rule events come only from the study-based child; the general child has no
        /// handlers wired for them.
        /// </summary>
        private void StudyBasedControl_StudyRuleAdded(object sender, AccessControlEventArgs e)
        {
            OnStudyRuleAdded(e);
        }

        private void StudyBasedControl_StudyRuleDeleted(object sender, AccessControlEventArgs e)
        {
            OnStudyRuleDeleted(e);
        }

        private void StudyBasedControl_StudyRuleEdited(object sender, AccessControlEventArgs e)
        {
            OnStudyRuleEdited(e);
        }

        private void StudyBasedControl_ChangeRole(object sender, AccessControlEventArgs e)
        {
            OnChangeRole(e);
        }

        private void GeneralControl_ChangeRole(object sender, AccessControlEventArgs e)
        {
            OnChangeRole(e);
        }

        /// <summary>
        /// A failure with NewErrorWithExistingItem set is not added, so it leaves the count
        /// unchanged and raises nothing. For example, with failing controls A and B: A fails (0 to
        /// 1, raised as Fail), B fails (1 to 2, nothing), A passes (2 to 1, nothing), B passes (1
        /// to 0, raised as Pass). A pass for a name not in the set removes nothing and raises
        /// nothing.
        /// </summary>
        private void ChildControlValidated(object sender, ValidationEventArgs e)
        {
            int errorCount = errorList.Count;
            if (e.Result == ValidationResult.Fail)
            {
                if (!e.NewErrorWithExistingItem)
                {
                    errorList.Add(e.Control.Name);
                }
            }
            else
            {
                errorList.Remove(e.Control.Name);
            }

            int newErrorCount = errorList.Count;
            if ((newErrorCount == 1 && errorCount == 0) ||
                (newErrorCount == 0 && errorCount == 1))
            {
                // The role DN from the last LoadData is stamped onto the shared args object before
                // listeners see it.
                e.SelectedRoleDN = this.currentRoleDN;
                OnControlValidated(e);
            }
        }
    }
}

/*
 * Edits or creates a worklist definition in a dialog: a name, a group (standard, scheduled,
 * signature, local cache or personal), an optional comment, an organization from a group tree, and
 * tab pages for search criteria, schedule, physicians and priority grouping rules. The host sets
 * CreationMode, ActiveWorklist, LocationData and LdapGroupList, subscribes to the events and then
 * calls Initialize, which fills the group combo. Selecting a group runs
 * groupCombo_SelectedIndexChanged, which adds or removes tab pages. Most input changes rerun
 * OkButtonEnabled to gate the OK button. On OK the user's edits are copied into activeWorklist,
 * SaveWorklistEvent is raised and the parent form's DialogResult is set; search criteria and
 * saving themselves are left to event subscribers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

using log4net;

using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Ris.Web.Services.Proxy;
using ZenlaDex.Ris.Framework;
using ZenlaDex.TextArea;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.WorkList;
using DotNetMagicControl=Crownwood.DotNetMagic.Controls.TabPage;

namespace ZenlaDex.CreateWorklists
{
    public class CreateWorklistsView : BaseComponentView
    {
        #region members
        /// <summary>
        /// Shared by all instances; Initialize, the signature options parsing, the save path and
        /// the RIS check write to it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(CreateWorklistsView));

        /// <summary>
        /// WorkListTypes.None under this name; the SelectedWorklistType setter treats a current
        /// type of None as "no type yet" and then skips selecting default rules.
        /// </summary>
        public const WorkListTypes UnknownWorklistType = WorkListTypes.None;

        #region controls
        Label nameLabel;
        Label groupLabel;
        ComboBox groupCombo;
        Label localCacheLabel;
        ComboBox localCacheCombo;
        Button cancelButton;
        Button okButton;
        Button applyButton;
        Crownwood.DotNetMagic.Controls.TabControl worklistTab;
        DotNetMagicControl schedulePage;
        DotNetMagicControl accessPage;
        /// <summary>
        /// Created once in Initialize and reused by every schedule page; ShowScheduleTab and the OK
        /// path for scheduled types assume it exists by then.
        /// </summary>
        CreateScheduleView scheduleView = null;
        BaseComponentView advancedSearchPanel;
        Label accessLabel;
        DotNetMagicControl searchPage;
        DotNetMagicControl priorityGroupingRulesPage;
        TextBox nameText;
        /// <summary>
        /// Created in Initialize when still null; its checked node becomes the worklist's security
        /// id, and NodesAreSelected uses it to gate the OK button.
        /// </summary>
        ZenlaDex.Framework.GroupTree ldapTree = null;
        /// <summary>
        /// Created lazily by ShowSignatureTab and kept across page rebuilds, so loaded physicians
        /// and their selection survive hiding and showing the tab.
        /// </summary>
        ListBox physicanListBox;
        /// <summary>
        /// Also created lazily; when ticked it restricts the physician list to a single selection
        /// and adds the proxy clause to the signature constraint.
        /// </summary>
        CheckBox proxyCheckBox;
        private CheckBox chkActiveSort;
        // for personal lists:
        CheckBox chkAllowDictatedStudies;
        TextBox worklistCommentText;
        Label worklistCommentLabel;
        Label signatureWorklistOptionsLabel;
        Panel signatureWorklistOptions;
        /// <summary>
        /// Mirrors the AccelerateViewing value held in document; each change rewrites
        /// activeWorklist.ListPropertiesXml.
        /// </summary>
        CheckBox signatureAccelerate;

        DotNetMagicControl signaturePage;
        /// <summary>
        /// Supplied by the constructor and hosted on whichever priority grouping page is current;
        /// ShutDown disposes it and sets it to null.
        /// </summary>
        private PriorityGrouping.SelectPriorityGroupingRulesView priorityGroupingRulesView;
        private readonly CustomToolTip toolTip = new CustomToolTip(ToolTipType.Balloon);
        #endregion

        // data variables
        List<CacheLocationData> locationData = null;

        // create mode - edit or new
        Modes creationMode = Modes.New;

        // search type
        SearchTypes currentSearchType = SearchTypes.None;

        // the active standard worklist
        WorklistStruct activeWorklist = new WorklistStruct();

        // the worklist group currently selected
        WorkListGroups selectedWorklistGroup = WorkListGroups.Standard;

        // whether the proxy sign-off checkbox is shown
        bool proxyVisible;

        // standard signature options of a signature worklist and their schema
        private readonly Container components;
        /// <summary>
        /// Parsed or freshly built signature options; signatureAccelerate_CheckedChanged edits it
        /// and stores its serialized form. Null until Initialize handles a signature worklist in
        /// edit mode or the accelerate checkbox first changes.
        /// </summary>
        private XDocument document;
        /// <summary>
        /// Inline schema: a StandardSignatureOptions root holding exactly one boolean
        /// AccelerateViewing. Stored options that fail it are replaced by a default with
        /// acceleration off.
        /// </summary>
        const String xsdMarkup =
              @"<xsd:schema xmlns:xsd='http://www.w3.org/2001/XMLSchema'>
               <xsd:element name='StandardSignatureOptions'>
                <xsd:complexType>
                 <xsd:sequence>                 
                  <xsd:element name='AccelerateViewing' type='xsd:boolean' minOccurs='1' maxOccurs='1'/>
                 </xsd:sequence>
                </xsd:complexType>
               </xsd:element>
              </xsd:schema>";
        #endregion

        #region constructors
        /// <summary>
        /// The rules view is stored before the controls are built; nothing is loaded here, that
        /// waits for Initialize.
        /// </summary>
        public CreateWorklistsView(ZenlaDex.CreateWorklists.PriorityGrouping.SelectPriorityGroupingRulesView selectPriorityGroupingRulesView)
        {
            priorityGroupingRulesView = selectPriorityGroupingRulesView;

            InitializeComponent();
        
            // Replaces the designer placeholder title with the localized one.
            searchPage.Title = LR.GetString("LR_SEARCH");

            Font = GuiFonts.NormalRegular(this);
        }
        #endregion

        #region properties
        public String NodeToEdit
        {
            get;
            set;
        }

        /// <summary>
        /// OK writes the user's edits into this value before SaveWorklistEvent, and LoadWorklist
        /// may replace it with whatever LoadWorkListEvent returns.
        /// </summary>
        public WorklistStruct ActiveWorklist
        {
            get
            {
                return activeWorklist;
            }
            set
            {
                activeWorklist = value;
            }
        }

        /// <summary>
        /// Write-only for callers; Initialize hands it to the group tree as its source, so it must
        /// be set before Initialize runs.
        /// </summary>
        public String LdapGroupList
        {
            private get;
            set;
        }

        /// <summary>
        /// Must be set before Initialize: Edit locks the group combo to the worklist's group and
        /// loads its values, New offers every group the user is permitted to create.
        /// </summary>
        public Modes CreationMode { get { return creationMode; } set { creationMode = value; } }
        public SearchTypes CurrentSearchType
        {
            get
            {
                return currentSearchType;
            }
            set
            {
                currentSearchType = value;

                // Assigning through the property also re-evaluates the OK button, unlike the
                // direct field write in Initialize.
                okButton.Enabled = OkButtonEnabled();
            }
        }

        /// <summary>
        /// Maps the type to its group and resets grouping rules when switching from an earlier real
        /// type. For example, going from Scheduled to StandardSignature sets the group to Signature
        /// and selects default rules, while the first assignment from None only records the type.
        /// </summary>
        public WorkListTypes SelectedWorklistType
        {
            set
            {
                // Re-assigning the current type does nothing, so rules already chosen are not
                // reset.
                if (value == activeWorklist.ListType)
                {
                    return;
                }

                switch (value)
                {
                    case WorkListTypes.Scheduled:
                    case WorkListTypes.DictationSchedule:
                        selectedWorklistGroup = WorkListGroups.Scheduled;
                        break;
                    case WorkListTypes.StandardInterpretation:
                    case WorkListTypes.CustomView:
                    case WorkListTypes.UserCustom:
                    case WorkListTypes.LocalCacheSearchList:
                        selectedWorklistGroup = WorkListGroups.Standard;
                        break;
                    case WorkListTypes.UserStandard:
                    case WorkListTypes.UserView:
                        selectedWorklistGroup = WorkListGroups.Personal;
                        break;
                    case WorkListTypes.StandardSignature:
                        selectedWorklistGroup = WorkListGroups.Signature;
                        break;
                    case WorkListTypes.LocalCache:
                        selectedWorklistGroup = WorkListGroups.LocalCache;
                        break;
                    // These types leave the previously selected group unchanged.
                    case WorkListTypes.User:
                    case WorkListTypes.EditableView:
                    case WorkListTypes.AnyProxyView:
                        // cannot determine worklist group ahead of time
                        break;
                }


                // The rules view learns the new type first so SelectDefaultRules picks defaults
                // for it; the condition reads the old ListType, which is overwritten only on the
                // last line.
                priorityGroupingRulesView.WorklistType = value;
                if (activeWorklist.ListType != WorkListTypes.None)
                {
                    priorityGroupingRulesView.SelectDefaultRules();
                }
                activeWorklist.ListType = value;
            }
            get
            {
                return activeWorklist.ListType;
            }
        }

        public List<WorklistPriorityGroupingRule> WorklistPriorityGroupingRules
        {
            get
            {
                return priorityGroupingRulesView.SelectedRules;
            }
            set
            {
                priorityGroupingRulesView.SelectedRules = value;

                // In edit mode, rules assigned from outside are also pushed to
                // UpdateAdvancedSearch subscribers so the search side receives the same selection.
                if (creationMode == Modes.Edit && UpdateAdvancedSearch != null)
                {
                    UpdateAdvancedSearch(value);
                }
            }
        }
        
        /// <summary>
        /// Recalculated on every layout pass as the full client width and a height reaching 50
        /// pixels below the OK button.
        /// </summary>
        public Size DialogSize
        {
            get;
            private set;
        }

        /// <summary>
        /// Must be set before Initialize; null or empty disables the destination combo and keeps OK
        /// disabled for local cache lists.
        /// </summary>
        public List<CacheLocationData> LocationData
        {
            set
            {
                locationData = value;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Clearing these event fields releases this view's references to the listed
                // subscribers' targets.
                okToQueryEvent = null;
                workListGroupChange = null;
                activeSortChange = null;
                GetActiveWorklistsEvent = null;
                SaveWorklistEvent = null;
                GetAdvancedSearchEvent = null;
                SetQueryCriteriaEvent = null; 
                SetSortColumns = null;
                LoadWorkListEvent = null;

                if (toolTip != null)
                {
                    toolTip.Dispose();
                }
            }
            base.Dispose(disposing);
        }
            

        /// <summary>
        /// This method is called from the constructor to initialize the component.  DO NOT CALL ANY
        /// code that accesses external resources (ie a database) from here.  If you put such code here, 
        /// the SR will freeze when loading the xml file because the Designer is not smart enough to
        /// handle the calling of an external resource.  Instead, put such code in the Initialize() method.
        /// </summary>
        private void InitializeComponent()
        {
            nameLabel = new Label();
            groupLabel = new Label();
            groupCombo = new ComboBox();
            localCacheLabel = new Label();
            localCacheCombo = new ComboBox();
            cancelButton = new Button();
            okButton = new Button();
            applyButton = new Button();
            worklistTab = new Crownwood.DotNetMagic.Controls.TabControl();
            searchPage = new DotNetMagicControl();
            advancedSearchPanel = new BaseComponentView();
            accessPage = new DotNetMagicControl();
            priorityGroupingRulesPage = new DotNetMagicControl();
            accessLabel = new Label();
            nameText = new TextBox();
            chkActiveSort = new CheckBox();
            chkAllowDictatedStudies = new CheckBox();
            worklistCommentText = new TextBox();
            worklistCommentLabel = new Label();
            signatureWorklistOptionsLabel = new Label();
            signatureWorklistOptions = new Panel();
            signatureAccelerate = new CheckBox();
            worklistTab.SuspendLayout();
            searchPage.SuspendLayout();
            SuspendLayout();
            // 
            // nameLabel
            // 
            nameLabel.Location = new Point(64, 40);
            nameLabel.Name = "nameLabel";
            nameLabel.Size = new Size(184, 23);
            nameLabel.TabIndex = 0;
            nameLabel.Text = "nameLabel";
            nameLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupLabel
            // 
            groupLabel.Location = new Point(64, 83);
            groupLabel.Name = "groupLabel";
            groupLabel.Size = new Size(184, 23);
            groupLabel.TabIndex = 2;
            groupLabel.Text = "groupLabel";
            groupLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupCombo
            // 
            groupCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            groupCombo.Location = new Point(256, 80);
            groupCombo.Name = "groupCombo";
            groupCombo.Size = new Size(320, 21);
            groupCombo.TabIndex = 2;
            groupCombo.SelectedIndexChanged += new EventHandler(groupCombo_SelectedIndexChanged);
            // 
            // localCacheLabel
            // 
            localCacheLabel.Location = new Point(576, 830);
            localCacheLabel.Name = "localCacheLabel";
            localCacheLabel.Size = new Size(100, 23);
            localCacheLabel.TabIndex = 2;
            localCacheLabel.Text = "localCacheLabel";
            localCacheLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // localCacheCombo
            // 
            localCacheCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            localCacheCombo.Location = new Point(760, 80);
            localCacheCombo.Name = "localCacheCombo";
            localCacheCombo.Size = new Size(320, 21);
            localCacheCombo.TabIndex = 2;
            localCacheCombo.SelectedIndexChanged += new EventHandler(localCacheCombo_SelectedIndexChanged);
            // 
            // cancelButton
            // 
            cancelButton.Location = new Point(584, 576);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 7;
            cancelButton.Text = "cancelButton";
            cancelButton.Click += new EventHandler(cancelButton_Click);
            // 
            // okButton
            // 
            okButton.Location = new Point(504, 576);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 6;
            okButton.Text = "okButton";
            okButton.Click += new EventHandler(okButton_Click);
            // 
            // applyButton
            // 
            applyButton.Location = new Point(424, 576);
            applyButton.Name = "applyButton";
            applyButton.Size = new Size(75, 23);
            applyButton.TabIndex = 5;
            applyButton.Text = "applyButton";
            // 
            // worklistTab
            // 
            worklistTab.BoldSelectedPage = true;
            worklistTab.InsetBorderPagesOnly = true;
            worklistTab.InsetPlain = false;
            worklistTab.Location = new Point(8, 250);
            worklistTab.Name = "worklistTab";
            worklistTab.OfficeDockSides = false;
            worklistTab.PositionTop = true;
            worklistTab.SelectedIndex = 0;
            worklistTab.Size = new Size(648, 376);
            worklistTab.Style = VisualStyle.Plain;
            worklistTab.TabIndex = 4;
            worklistTab.TextInactiveColor = System.Drawing.SystemColors.InactiveBorder;
            worklistTab.TextTips = true;
            worklistTab.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(worklistTab_SelectionChanged);
            // 
            // searchPage
            // 
            searchPage.Controls.Add(advancedSearchPanel);
            searchPage.InactiveBackColor = Color.Empty;
            searchPage.InactiveTextBackColor = Color.Empty;
            searchPage.InactiveTextColor = Color.Empty;
            searchPage.Location = new Point(0, 30);
            searchPage.Name = "searchPage";
            searchPage.SelectBackColor = Color.Empty;
            searchPage.SelectTextBackColor = Color.Empty;
            searchPage.SelectTextColor = Color.Empty;
            searchPage.Size = new Size(649, 347);
            searchPage.TabIndex = 3;
            searchPage.Title = "searchPage";
            searchPage.ToolTip = "Page";
            searchPage.Visible = true;
            // 
            // advancedSearchPanel
            // 
            advancedSearchPanel.ComponentName = null;
            advancedSearchPanel.ContainerDetail = null;
            advancedSearchPanel.IdentifyYourself = false;
            advancedSearchPanel.Location = new Point(224, 104);
            advancedSearchPanel.Name = "advancedSearchPanel";
            advancedSearchPanel.Size = new Size(150, 150);
            advancedSearchPanel.TabIndex = 0;
            // 
            // accessPage
            // 
            accessPage.InactiveBackColor = Color.Empty;
            accessPage.InactiveTextBackColor = Color.Empty;
            accessPage.InactiveTextColor = Color.Empty;
            accessPage.Location = new Point(0, 30);
            accessPage.Name = "accessPage";
            accessPage.SelectBackColor = Color.Empty;
            accessPage.Selected = false;
            accessPage.SelectTextBackColor = Color.Empty;
            accessPage.SelectTextColor = Color.Empty;
            accessPage.Size = new Size(649, 347);
            accessPage.TabIndex = 1;
            accessPage.ToolTip = "Page";
            accessPage.Visible = true;
            // 
            // accessLabel
            // 
            accessLabel.Location = new Point(8, 8);
            accessLabel.Name = "accessLabel";
            accessLabel.Size = new Size(100, 23);
            accessLabel.TabIndex = 3;
            accessLabel.Text = "label1";
            // 
            // nameText
            // 
            nameText.Location = new Point(256, 40);
            nameText.Name = "nameText";
            nameText.Size = new Size(320, 20);
            nameText.TabIndex = 0;
            nameText.TextChanged += new EventHandler(nameText_TextChanged);
            // 
            // chkActiveSort
            // 
            chkActiveSort.Location = new Point(606, 83);
            chkActiveSort.Name = "chkActiveSort";
            chkActiveSort.Size = new Size(64, 24);
            chkActiveSort.TabIndex = 3;
            chkActiveSort.Text = "checkBox1";
            chkActiveSort.CheckedChanged += new EventHandler(chkActiveSort_CheckedChanged);
            // 
            // chkAllowDictatedStudies
            // 
            chkAllowDictatedStudies.Location = new Point(606, 83);
            chkAllowDictatedStudies.Name = "chkAllowDictatedStudies";
            chkAllowDictatedStudies.Size = new Size(64, 24);
            chkAllowDictatedStudies.TabIndex = 5;
            chkAllowDictatedStudies.Text = "checkBox1";
            chkAllowDictatedStudies.CheckedChanged += new EventHandler(chkAllowDictatedStudies_CheckedChanged);
            // 
            // worklistCommentText
            // 
            worklistCommentText.Location = new Point(256, 104);
            worklistCommentText.Name = "worklistCommentText";
            worklistCommentText.Size = new Size(300, 20);
            worklistCommentText.TabIndex = 1;
            // 
            // worklistCommentLabel
            // 
            worklistCommentLabel.Location = new Point(64, 104);
            worklistCommentLabel.Name = "worklistCommentLabel";
            worklistCommentLabel.Size = new Size(184, 23);
            worklistCommentLabel.TabIndex = 16;
            worklistCommentLabel.Text = "worklistCommentLabel";
            worklistCommentLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // signatureWorklistOptionsLabel
            // 
            signatureWorklistOptionsLabel.Location = new Point(64, 104);
            signatureWorklistOptionsLabel.Name = "signatureWorklistOptionsLabel";
            signatureWorklistOptionsLabel.Size = new Size(184, 23);
            signatureWorklistOptionsLabel.TabIndex = 17;
            signatureWorklistOptionsLabel.Text = "signatureWorklistOptionsLabel";
            signatureWorklistOptionsLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // signatureWorklistOptions 
            // 
            signatureWorklistOptions.Location = new Point(256, 104);
            signatureWorklistOptions.Size = new Size(200, 85);
            signatureWorklistOptions.TabIndex = 18;
            signatureWorklistOptions.Name = "signatureWorklistOptions";
            signatureWorklistOptions.AutoSize = true;
            // 
            // signatureAccelerate
            // 
            signatureAccelerate.Location = new Point(0,30);
            signatureAccelerate.Name = "signatureAccelerate";
            signatureAccelerate.TabIndex = 21;
            signatureAccelerate.Text = "signatureAccelerate";
            signatureAccelerate.Size = new Size(200, 24);
            signatureAccelerate.TextAlign = ContentAlignment.MiddleLeft;
            signatureAccelerate.CheckedChanged += new System.EventHandler(this.signatureAccelerate_CheckedChanged);

            //
            //  CreateWorklistsView
            // 
            Controls.Add(worklistCommentText);
            Controls.Add(chkActiveSort);
            Controls.Add(chkAllowDictatedStudies);
            Controls.Add(nameText);
            Controls.Add(worklistTab);
            Controls.Add(applyButton);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Controls.Add(groupCombo);
            Controls.Add(groupLabel);
            Controls.Add(localCacheCombo);
            Controls.Add(localCacheLabel);
            Controls.Add(nameLabel);
            Controls.Add(worklistCommentLabel);
            Controls.Add(signatureWorklistOptionsLabel);
            signatureWorklistOptions.Controls.Add(signatureAccelerate);
            Controls.Add(signatureWorklistOptions);
            Name = "CreateWorklistsView";
            Size = new Size(672, 608);
            Layout += new LayoutEventHandler(CreateWorklistsView_Layout);
            worklistTab.ResumeLayout(false);
            searchPage.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #region event declarations
        /// <summary>
        /// Subscribers set okToQuery to false to stop the OK click before anything is saved; it is
        /// only asked for types outside the scheduled, user, signature, local cache and standard
        /// interpretation cases.
        /// </summary>
        public delegate void OkToQueryEvent(object sender, out bool okToQuery);
        public event OkToQueryEvent okToQueryEvent;

        public delegate void WorkListGroupChange(WorkListGroups group);
        public event WorkListGroupChange workListGroupChange;

        /// <summary>
        /// Raised with the new state whenever the active sort checkbox changes, including when code
        /// sets it in Initialize or LoadWorklist.
        /// </summary>
        public delegate void ActiveSortChange(object sender, bool enabled);
        public event ActiveSortChange activeSortChange;

        /// <summary>
        /// Raised by Initialize in any mode other than New, before the group combo is filled.
        /// </summary>
        public delegate void GetActiveWorklistsHandler(object sender);
        public event GetActiveWorklistsHandler GetActiveWorklistsEvent;

        /// <summary>
        /// Raised once near the end of Initialize, after the group and its tab pages are set up.
        /// </summary>
        public delegate void GetWorklistPriorityGroupingRulesHandler();
        public event GetWorklistPriorityGroupingRulesHandler GetWorklistPriorityGroupingRules;

        /// <summary>
        /// Scheduled types pass the schedule's days, expiry and the comment; every other type
        /// passes null days, an empty unit, zero and an empty comment.
        /// </summary>
        public delegate void SaveWorklistHandler(WorklistStruct worklistToSave, ArrayList days, string expireUnit, int expireValue, string comments);
        public event SaveWorklistHandler SaveWorklistEvent;

        /// <summary>
        /// Subscribers fill componentContainer with the search editor; Initialize passes the stored
        /// constraint in edit mode and an empty string in create mode.
        /// </summary>
        public delegate void GetAdvancedSearchHandler(Control componentContainer, string queryCriteria,
            WorkListTypes advancedSearchType, WorklistModes mode);
        public event GetAdvancedSearchHandler GetAdvancedSearchEvent;

        /// <summary>
        /// Raised when priority grouping rules change, either from the rules view or from the
        /// WorklistPriorityGroupingRules setter in edit mode.
        /// </summary>
        public delegate void UpdateAdvancedSearchHandler(List<WorklistPriorityGroupingRule> priorityGroupingRules);
        public event UpdateAdvancedSearchHandler UpdateAdvancedSearch;

        public delegate void SetQueryCriteriaHandler(string constraint); 
        public event SetQueryCriteriaHandler SetQueryCriteriaEvent; 

        public delegate void SetSortcolumnsHandler(string sortColumnsXml); 
        public event SetSortcolumnsHandler SetSortColumns;

        /// <summary>
        /// The returned value replaces activeWorklist, so a subscriber must return a complete
        /// worklist, not only the fields it changed.
        /// </summary>
        public delegate WorklistStruct LoadWorkListHandler(WorklistStruct worklistToLoad);
        public event LoadWorkListHandler LoadWorkListEvent;

        /// <summary>
        /// OkButtonEnabled calls this for the Standard group, so a subscriber must exist whenever
        /// that group can be selected.
        /// </summary>
        public delegate bool WorklistConstraintsExist();
        public event WorklistConstraintsExist worklistConstraintsExist;
        #endregion

        #region overrides
        /// <summary>
        /// Order matters: styling first, then the group combo, whose selection builds the tab
        /// pages, then the organization tree, cache destinations and edit values, and finally
        /// LoadWorklist. Returns true when done.
        /// </summary>
        public override bool Initialize()
        {
            // Creating and subscribing only when null means repeated Initialize calls reuse one
            // schedule view without adding a second handler.
            if (scheduleView == null)
            {
                scheduleView = new CreateScheduleView ();
                scheduleView.SelectedDaysChangedEvent += new CreateScheduleView.SelectedDaysChangedHandler(scheduleView_SelectedDaysChanged);
            }

            if (ldapTree == null)
            {
                ldapTree = new ZenlaDex.Framework.GroupTree();
            }

            // Holds texts to be measured; used for the label width and cleared afterwards.
            ArrayList theStrings = new ArrayList();

            log.Debug("CreateWorklistsView_Load(): initializing component");

            // misc variables
            BackColor = GuiColors.PopupDialogBackColor;
            // Fills the host container, so Width below is the container's width once docking has
            // applied.
            Dock = DockStyle.Fill;

            // set up the worklist name stuff
            nameLabel.BackColor = Color.Transparent;
            nameLabel.ForeColor = GuiColors.LabelForeColor;
            nameLabel.TextAlign = ContentAlignment.MiddleRight;
            nameLabel.Text = LR.GetString("LR_WORKLIST_NAME") + ":";
            nameText.BackColor = GuiColors.GridBackColor;
            nameText.ForeColor = GuiColors.GridForeColor;

            // set up the worklist type stuff
            groupLabel.BackColor = Color.Transparent;
            groupLabel.ForeColor = GuiColors.LabelForeColor;
            groupLabel.TextAlign = ContentAlignment.MiddleRight;
            groupLabel.Text = LR.GetString("LR_TYPE_OF_WORKLIST") + ":";
            groupCombo.BackColor = GuiColors.GridBackColor;
            groupCombo.ForeColor = GuiColors.GridForeColor;

            // set up the local cache stuff
            localCacheLabel.BackColor = Color.Transparent;
            localCacheLabel.ForeColor = GuiColors.LabelForeColor;
            localCacheLabel.TextAlign = ContentAlignment.MiddleRight;
            localCacheLabel.Text = LR.GetString("LR_AE_TITLE") + ":";
            localCacheCombo.BackColor = GuiColors.GridBackColor;
            localCacheCombo.ForeColor = GuiColors.GridForeColor;

            // worklist comment
            worklistCommentLabel.BackColor = Color.Transparent;
            worklistCommentLabel.ForeColor = GuiColors.LabelForeColor;
            worklistCommentLabel.TextAlign = ContentAlignment.MiddleRight;
            worklistCommentLabel.Text = LR.GetString("LR_WORKLIST_COMMENT") + ":";

            // standard signature options
            signatureWorklistOptionsLabel.BackColor = Color.Transparent;
            signatureWorklistOptionsLabel.ForeColor = GuiColors.LabelForeColor;
            signatureWorklistOptionsLabel.Text = string.Format("{0}:", LR.GetString("LR_WORKLIST"));
            signatureWorklistOptionsLabel.Visible = false;

            signatureAccelerate.BackColor = Color.Transparent;
            signatureAccelerate.ForeColor = GuiColors.LabelForeColor;
            signatureAccelerate.Text = LR.GetString("LR_ACCELERATE_VIEWING");
            signatureAccelerate.AutoSize = true;
            signatureAccelerate.Visible=false;

            // set up the active sort stuff
            chkActiveSort.BackColor = Color.Transparent;
            chkActiveSort.ForeColor = GuiColors.LabelForeColor;
            chkActiveSort.TextAlign = ContentAlignment.MiddleLeft;
            chkActiveSort.Text = LR.GetString("LR_ACTIVE_SORT");
            chkActiveSort.AutoSize = true;

            chkAllowDictatedStudies.BackColor = Color.Transparent;
            chkAllowDictatedStudies.ForeColor = GuiColors.LabelForeColor;
            chkAllowDictatedStudies.TextAlign = ContentAlignment.MiddleLeft;
            chkAllowDictatedStudies.Text = LR.GetString("LR_ALLOW_DICTATED_STUDIES");
            chkAllowDictatedStudies.AutoSize = true;

            toolTip.EnableTracking = true;
            toolTip.MaximumWidth = 450;
            toolTip.Initial = 100;
            toolTip.AutoPop = 32;
            toolTip.SetBalloonText(chkActiveSort, LR.GetString("LR_ACTIVE_SORT_INFO_TIP"));
            toolTip.SetBalloonText(chkAllowDictatedStudies, LR.GetString("LR_ALLOW_DICTATED_STUDIES_TOOLTIP"));

            // measure my widest text and set the width to that
            theStrings.Add(nameLabel.Text);
            theStrings.Add(groupLabel.Text);
            nameLabel.Width = GetWidestText(theStrings) + 20; // add a little more so it looks better
            groupLabel.Width = nameLabel.Width;
            worklistCommentLabel.Width = nameLabel.Width;
            signatureWorklistOptionsLabel.Width = nameLabel.Width;
            theStrings.Clear();

            // comment text
            worklistCommentText.BackColor = GuiColors.GridBackColor;
            worklistCommentText.ForeColor = GuiColors.GridForeColor;

            // This page is never added to the tab control, so ShowPriorityGroupingTab finds it
            // missing from TabPages and builds the page that is actually shown.
            priorityGroupingRulesPage = new DotNetMagicControl ()
            { 
                Location = new Point(0, 0),
                Name = "priorityGroupingRulesPage",
                TabIndex = 3,
                Title = "Sort Rules",
            };

            priorityGroupingRulesPage.SuspendLayout();

            // setup cancel button
            cancelButton.BackColor = GuiColors.ButtonBackColor;
            cancelButton.ForeColor = GuiColors.ButtonForeColor;
            cancelButton.Text = LR.GetString("LR_CANCEL");
            GuiUtilities.SizeButton(this, this.cancelButton);

            // setup ok button
            okButton.BackColor = GuiColors.ButtonBackColor;
            okButton.ForeColor = GuiColors.ButtonForeColor;
            okButton.Text = LR.GetString("LR_OK");
            GuiUtilities.SizeButton(this, okButton);

            // setup apply button
            applyButton.BackColor = GuiColors.ButtonBackColor;
            applyButton.ForeColor = GuiColors.ButtonForeColor;
            applyButton.Text = LR.GetString("LR_APPLY");
            GuiUtilities.SizeButton(this, applyButton);
            // Apply is hidden; only OK and Cancel act on the dialog.
            applyButton.Visible = false;

            // setup tab pages
            worklistTab.BackColor = GuiColors.PopupDialogBackColor;
            worklistTab.ForeColor = GuiColors.LabelForeColor;
            worklistTab.Font = GuiFonts.NormalRegular(this);
            worklistTab.TextInactiveColor = GuiColors.LabelForeColor;

            // Written to the field directly, so OkButtonEnabled is not called yet.
            currentSearchType = Framework.Utilities.GetSearchType(SelectedWorklistType);

            // Outside New mode the host gets a chance to load active worklists before the combo is
            // filled.
            if (creationMode != Modes.New && GetActiveWorklistsEvent != null)
            {
                GetActiveWorklistsEvent(this);
            }

            // Adding and selecting the single item raises groupCombo_SelectedIndexChanged, which
            // shows that group's tabs; disabling the combo keeps an edited worklist in its group.
            if (creationMode == Modes.Edit)
            {
                // add just the right one
                WorklistComboBoxElement tempElement = new WorklistComboBoxElement(selectedWorklistGroup);
                groupCombo.Items.Add(tempElement);
                groupCombo.SelectedIndex = 0;
                groupCombo.Enabled = false;
            }
            else
            {
                // Each group is offered only when the login session grants its permission, except
                // Signature, which depends on the RIS check; if nothing is granted the combo stays
                // empty.
                if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.CREATE"))
                {
                    groupCombo.Items.Add(new WorklistComboBoxElement(WorkListGroups.Standard));
                }

                if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.CREATE"))
                {
                    groupCombo.Items.Add(new WorklistComboBoxElement(WorkListGroups.Scheduled));
                }

                if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE"))
                {
                    groupCombo.Items.Add(new WorklistComboBoxElement(WorkListGroups.LocalCache));
                }

                if (AllowSignOffWorklists() )
                {
                    groupCombo.Items.Add(new WorklistComboBoxElement(WorkListGroups.Signature));
                }

                if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL"))
                {
                    groupCombo.Items.Add(new WorklistComboBoxElement(WorkListGroups.Personal));
                }
            }

            // set appropriate width for search type box
            int comboboxWidth = GetWidestText(theStrings) + 30;
            // theStrings was cleared above, so the measured width is 0 and comboboxWidth starts at
            // 30, with a third of the control's width as the floor. With a Width of 672 that gives
            // 224 for the name and group inputs and 224 * 3 - 50 = 622 for the comment box.
            if (comboboxWidth < (Width / 3))
            {
                comboboxWidth = (Width / 3);
            }

            nameText.Width = comboboxWidth;
            groupCombo.Width = nameText.Width;
            worklistCommentText.Width = comboboxWidth * 3 - 50;

            // now add the tree control
            BaseComponentView accessView = new BaseComponentView()
            {
                BackColor = GuiColors.PopupDialogBackColor,
                ForeColor = GuiColors.LabelForeColor, 
                Dock = DockStyle.Fill
            };
            // The access page holds a filling view with the caption on top and the group tree
            // below it.
            accessView.Controls.Add(accessLabel);

            accessPage.BackColor = GuiColors.PopupDialogBackColor;
            accessPage.ForeColor = GuiColors.LabelForeColor;
            accessPage.Title = LR.GetString("LR_ORGANIZATION");
            accessLabel.Location = new Point(10, 10);
            accessLabel.Text = LR.GetString("LR_WORKLIST_BELONGS_TO") + ":";
            accessLabel.AutoSize = true;
            accessLabel.BackColor = Color.Transparent;
            accessLabel.ForeColor = GuiColors.LabelForeColor;

            ldapTree.BackColor = GuiColors.PopupDialogBackColor;
            ldapTree.ForeColor = GuiColors.LabelForeColor;
            // Single selection keeps one organization checked, matching GetSelectedLdapInfo, which
            // returns the first checked role it finds.
            ldapTree.SingleSelection = true;
            ldapTree.LdapTree = LdapGroupList;
            ldapTree.Location = new Point(accessLabel.Left, accessLabel.Bottom + 5);
            ldapTree.AfterCheck += new NodeEventHandler(ldapTree_AfterCheck);

            accessView.Controls.Add(ldapTree);
            
            accessPage.Controls.Add(accessView);

            // populate tree
            ldapTree.Initialize();
            // The tree is built from LdapGroupList, then its top two tiers are expanded.
            ExpandOrganizationTab(ldapTree);

            // Index 0 is always a placeholder, a prompt when destinations exist and a
            // not-available text otherwise; OkButtonEnabled treats index 0 as no destination
            // chosen.
            if (locationData != null && locationData.Count > 0)
            {
                localCacheCombo.Items.Add(LR.GetString("LR_CHOOSE_DESTINATION"));
                foreach (CacheLocationData loc in locationData)
                {
                    localCacheCombo.Items.Add(new LocationDataEntry(loc));
                }
                localCacheCombo.Enabled = true;
            }
            else
            {
                localCacheCombo.Items.Add( LR.GetString("LR_NOT_AVAILABLE") );
                localCacheCombo.Enabled = false;
            }
            localCacheCombo.SelectedIndex = 0;

            // select first organization item
            if (ldapTree.Nodes.Count > 0)
            {
                ldapTree.SelectedNode = ldapTree.Nodes[0];
            }

            // Edit mode copies the stored values into the controls, asks the host for the search
            // editor, and restores the extra settings of local cache and signature lists.
            if (creationMode == Modes.Edit)
            {
                worklistCommentText.Text = activeWorklist.Comment;
                nameText.Text = activeWorklist.Caption;

                ldapTree.CheckSelectedGroups(activeWorklist.SecurityIDs);

                if(GetAdvancedSearchEvent != null)
                {
                    GetAdvancedSearchEvent(advancedSearchPanel, activeWorklist.Constraint, SelectedWorklistType, WorklistModes.Edit);
                }

                chkActiveSort.Checked = activeWorklist.ActiveSort;

                if (activeWorklist.ListType == WorkListTypes.LocalCache)
                {
                    // The dictated-studies flag lives inside the constraint and is parsed back out
                    // of it here.
                    chkAllowDictatedStudies.Checked = AllowDictatedCriteriaParser.AllowsDictatedStudies(activeWorklist.Constraint);

                    if (locationData != null)
                    {
                        // find location combo entry that matches Ae Ref from worklist entry
                        int entryIndex = 0;
                        // entryIndex counts every item, the placeholder included, so it matches
                        // the combo's own index; if no AeRef matches, the placeholder stays
                        // selected.
                        foreach( Object element in localCacheCombo.Items)
                        {
                            LocationDataEntry locEntry = element as LocationDataEntry;

                            if (locEntry != null && locEntry.AeRef == activeWorklist.AeRef)
                            {
                                localCacheCombo.SelectedIndex = entryIndex;
                                break;
                            }
                            entryIndex++;
                        }
                    }
                }

                if (activeWorklist.ListType == WorkListTypes.StandardSignature)
                {
                    // The stored options are turned into bytes with the platform default encoding,
                    // parsed with DTDs prohibited and no resolver, then validated against
                    // xsdMarkup.
                    if (!String.IsNullOrEmpty(activeWorklist.ListPropertiesXml))
                    {
                        byte[] byteArray = Encoding.Default.GetBytes(activeWorklist.ListPropertiesXml);
                        using (MemoryStream stream = new MemoryStream(byteArray))
                        {
                            using (StreamReader sr = new StreamReader(stream))
                            {
                                XmlSchemaSet schema = new XmlSchemaSet();
                                schema.Add("", XmlReader.Create(new StringReader(xsdMarkup)));
                                XmlReaderSettings readerSettings = new XmlReaderSettings
                                {
                                    DtdProcessing = DtdProcessing.Prohibit,
                                    XmlResolver = null
                                };
                                using (XmlReader xmlReader = XmlReader.Create(sr, readerSettings))
                                {
                                    document = XDocument.Load(xmlReader, LoadOptions.None);
                                }
                                bool errors = false;
                                // Validation errors are logged and only set the flag, so a bad
                                // document falls through to the default options instead of
                                // throwing.
                                document.Validate(schema, (o, e) =>
                                {
                                    log.Error(e.Exception);
                                    errors = true;
                                }, true);
                                if (!errors)
                                {
                                    // A valid document holds exactly one AccelerateViewing, so
                                    // First finds it; setting the checkbox raises
                                    // signatureAccelerate_CheckedChanged, which writes document
                                    // back to ListPropertiesXml.
                                    XElement test = document.Descendants("AccelerateViewing").First();
                                    signatureAccelerate.Checked = Convert.ToBoolean(test.Value) ;
                                }
                                else
                                {
                                    // Invalid options are replaced by the default with
                                    // acceleration off, and the worklist's stored XML is
                                    // overwritten with it.
                                    document = new XDocument(new XElement("StandardSignatureOptions",
                                        new XElement("AccelerateViewing", "false")));
                                    document.Declaration = new XDeclaration("1.0", "utf-8", "true");

                                    activeWorklist.ListPropertiesXml = document.ToString(SaveOptions.DisableFormatting);
                                }
                                sr.Close();
                            }
                            stream.Close();
                        }
                    }
                    else // meaning list properties not set
                    {
                        // assuming this object new, we create it for further change
                        document = new XDocument(new XElement("StandardSignatureOptions",
                                      new XElement("AccelerateViewing", "false")));
                        document.Declaration = new XDeclaration("1.0", "utf-8", "true");

                        // Storing the default now means a signature worklist saved without
                        // touching the checkbox still carries options.
                        activeWorklist.ListPropertiesXml = document.ToString(SaveOptions.DisableFormatting);
                    }
                }
            }
            else
            {
                // send back out selection -
                ldapTree_AfterCheck(null, null);

                // New mode: ldapTree_AfterCheck above only refreshes the OK state. This loop
                // preselects the group chosen through SelectedWorklistType, and setting
                // SelectedItem raises groupCombo_SelectedIndexChanged to build that group's tabs.
                bool found = false;
                foreach (WorklistComboBoxElement element in groupCombo.Items)
                {
                    if (element.WorklistGroup == selectedWorklistGroup)
                    {
                        groupCombo.SelectedItem = element;
                        found = true;
                        break;
                    }
                }

                if(GetAdvancedSearchEvent != null)
                {
                    GetAdvancedSearchEvent(advancedSearchPanel, "", SelectedWorklistType, WorklistModes.Create);
                    
                    // Default rules are selected here only when an advanced search subscriber
                    // exists.
                    priorityGroupingRulesView.SelectDefaultRules();
                }

                if (!found)
                {
                    // When the wanted group was not offered, the first item in the combo is
                    // selected instead.
                    log.Error("CreateWorklistsView_Load(): Unable to find correct worklist type in edit screen; defaulting to standard interpretation.");
                    groupCombo.SelectedIndex = 0;
                }
            }

            if (GetWorklistPriorityGroupingRules != null)
            {
                GetWorklistPriorityGroupingRules();
            }

            // fix advanced search layout
            if (searchPage != null)
            {
                // Stretches the search panel over the search page's client area; the Layout
                // handler repeats this on every layout pass.
                advancedSearchPanel.Location = new Point(0, 0);
                advancedSearchPanel.Size = new Size(searchPage.ClientSize.Width,
                    searchPage.ClientSize.Height);
            }

            // Forces CreateWorklistsView_Layout to place the controls and compute DialogSize;
            // LoadWorklist then reloads edit values through the host events.
            PerformLayout();
            LoadWorklist();
            return true;
        }

        /// <summary>
        /// Expands organization tab to tier 2.
        /// </summary>
        private void ExpandOrganizationTab(GroupTree tree)
        {
            // Iterative depth-first walk with an explicit stack. Root nodes are depth 0 and their
            // children depth 1, and both tiers are expanded; a depth 1 node's children are not
            // pushed because 1 + 1 is not below MAX_DEPTH.
            Stack<NodeTraversalItem> stack = new Stack<NodeTraversalItem>();
            stack.Push(new NodeTraversalItem() { Nodes = tree.Nodes, Depth = 0 });

            const int MAX_DEPTH = 2;

            while (0 < stack.Count)
            {
                NodeTraversalItem item = stack.Pop();
                foreach (Node child in item.Nodes)
                {
                    // Every popped node is expanded, even when it has no children.
                    child.Expand();
                    
                    if (child.Nodes.Count > 0 
                        && (item.Depth + 1) < MAX_DEPTH)
                    {
                        stack.Push(new NodeTraversalItem(){Nodes=child.Nodes, Depth=item.Depth+1});
                    }
                }
            }
        }

        /// <summary>
        /// Lets the host re-check the OK state after changing things this control does not observe,
        /// such as whether search constraints exist.
        /// </summary>
        public void UpdateOKButtonVisibility()
        {
            okButton.Enabled = OkButtonEnabled();
        }

        /// <summary>
        /// Shuts down and disposes the two child views and clears both fields; the other controls
        /// are not touched here.
        /// </summary>
        public override void ShutDown()
        {
            if (scheduleView != null)
            {
                scheduleView.ShutDown();
                scheduleView.Dispose();
                scheduleView = null;
            }

            if (priorityGroupingRulesView != null)
            {
                priorityGroupingRulesView.ShutDown();
                priorityGroupingRulesView.Dispose();
                priorityGroupingRulesView = null;
            }
        }
        #endregion

        #region utils

        /// <summary>
        /// Decides whether the Signature group is offered, based only on the RisUtilities check
        /// rather than on a permission.
        /// </summary>
        private bool AllowSignOffWorklists()
        {
            if (RisUtilities.Instance.QueryForDalmetroRis())
            {
                log.Debug("AllowSignOffWorklists(): ris is present");
                return true;
            }

            log.Debug("AllowSignOffWorklists(): ris is not present");
            return false;
        }

        /// <summary>
        /// Returns the width in pixels of the widest string drawn in this control's font, converted
        /// to an int; an empty list gives 0. Every element must be a string, or the foreach cast
        /// fails.
        /// </summary>
        private int GetWidestText(ArrayList thisList)
        {
            int widest = 0;

            // The using block disposes the Graphics object after measuring, even when an exception
            // is thrown.
            using (Graphics graphics = this.CreateGraphics())
            {
                var font = Font;
                int thisMeasurement;
                foreach (string thisString in thisList)
                {
                    thisMeasurement = Convert.ToInt32(graphics.MeasureString(thisString,font).Width);
                    if (thisMeasurement > widest)
                    {
                        widest = thisMeasurement;
                    }
                }
            }
            return widest;
        }

        /// <summary>
        /// Returns an ArrayList containing the ldap information of selected
        /// tree nodes.
        /// </summary>
        private ArrayList GetSelectedLdapInfo(NodeCollection nodes)
        {
            // Null tells okButton_Click to keep the worklist's existing security ids; it is
            // returned in edit mode for user-type lists or when the organization tab is hidden.
            if (creationMode == Modes.Edit)
            {
                if (activeWorklist.ListType.IsUser() || 
                    !worklistTab.TabPages.Contains(accessPage))
                {
                    return null;
                }
            }

            // Personal lists belong to one profile: the impersonated one while impersonating,
            // otherwise the logged-in profile.
            if (selectedWorklistGroup == WorkListGroups.Personal)
            {
                // group de personal is different; uses impersonated profile
                if (LoginSessionManager.ImpersonationMode != ImpersonationModes.None)
                {
                    return new ArrayList() { LoginSessionManager.ImpersonationGuid };
                }
                else
                {
                    return new ArrayList() { LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid };
                }
            }

            // Without the organization tab (no edit-views permission) the list is assigned to a
            // single role: the login's first role passed through RoleCache.GetGuidFromDn, or the
            // impersonated user's role.
            if (!worklistTab.TabPages.Contains(accessPage))
            {
                if (LoginSessionManager.ImpersonationMode == ImpersonationModes.None)
                {
                    return new ArrayList() { RoleCache.GetGuidFromDn(LoginSessionManager.GetDefaultSession().LoginResult.Roles[0].Id) };
                }
                else
                {
                    return new ArrayList() { LoginSessionManager.ImpersonatedUserRole };
                }
            }

            ArrayList selectedInfo = new ArrayList();
             
            // The top-level call passes null and starts at the tree's roots; recursive calls pass
            // a child collection.
            if (nodes == null)
            {
                nodes = ldapTree.Nodes;
            }

            // Depth first, stopping at the first checked node, so at most one id is returned. A
            // checked node whose tag is not an LdapRole ends the search with an empty list, and a
            // checked parent shadows its children. Example: with roots A and B and A's child A1
            // checked, A1's role id is returned and B is never visited.
            foreach (Node node in nodes)
            {
                if (node.Checked)
                {

                    LdapRole role = node.Tag as LdapRole;
                    if (role == null)
                    {
                        return selectedInfo;
                    }

                    selectedInfo.Add(role.RoleId);

                    return selectedInfo;
                }
                else
                {
                    selectedInfo.AddRange(GetSelectedLdapInfo(node.Nodes));
                    if (selectedInfo.Count > 0)
                    {
                        return selectedInfo;
                    }
                }
            }

            // if we got here, we didn't find any
            return selectedInfo;
        }
        #endregion

        #region event handlers
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Nothing is written to activeWorklist; if the view is not hosted on a form, the click
            // has no effect.
            Form thisForm = this.FindForm();
            if (thisForm != null)
            {
                thisForm.DialogResult = DialogResult.Cancel;
            }
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            log.Debug("okButton_Click(): saving the worklist");

            // ask master sender if it's OK
            if (!activeWorklist.ListType.IsScheduled()
                && !activeWorklist.ListType.IsUser()
                && activeWorklist.ListType != WorkListTypes.StandardSignature
                && activeWorklist.ListType != WorkListTypes.LocalCache
                && activeWorklist.ListType != WorkListTypes.StandardInterpretation)
            {
                // queryblock starts true, so saving continues when there is no subscriber; a
                // subscriber blocks the save by setting it to false.
                bool queryblock = true;
                if (okToQueryEvent != null)
                {
                    okToQueryEvent(this, out queryblock);
                }

                if (queryblock == false)
                {
                    // not OK to query - return from here
                    return;
                }
            }

            // Null keeps the existing ids, while any returned list, even an empty one, replaces
            // them.
            ArrayList mySecurityIDs = GetSelectedLdapInfo(null);
            if (mySecurityIDs != null)
            {
                activeWorklist.SecurityIDs = mySecurityIDs;
            }

            activeWorklist.Caption = nameText.Text;
            activeWorklist.ActiveSort = chkActiveSort.Checked;

            // Without a subscriber nothing is saved, but the form is still closed with OK below.
            if (SaveWorklistEvent != null)
            {
                switch( activeWorklist.ListType )
                {
                    case WorkListTypes.Scheduled:
                    case WorkListTypes.DictationSchedule:
                        // Only scheduled types send the schedule and the comment text; once a
                        // group is selected, the comment field is visible only for the Scheduled
                        // group.
                        SaveWorklistEvent( activeWorklist, scheduleView.SelectedDays, 
                            scheduleView.ExpireUnit, scheduleView.ExpireValue, worklistCommentText.Text);
                        break;

                    case WorkListTypes.StandardSignature:
                        // The constraint is rebuilt from the current physician selection right
                        // before saving, replacing any earlier constraint.
                        SetStandardSignatureWorklistConstraints(physicanListBox.SelectedItems);
                        SaveWorklistEvent(activeWorklist, null, "", 0, "");
                        break;

                    case WorkListTypes.LocalCache:
                        // Local cache lists keep only the dictated-studies criterion as their
                        // constraint. The cast relies on OK being enabled only when a real
                        // destination, not the placeholder string at index 0, is selected.
                        activeWorklist.Constraint = AllowDictatedCriteriaBuilder.BuildCriteria(chkAllowDictatedStudies.Checked);
                        activeWorklist.AeRef = ((LocationDataEntry)localCacheCombo.SelectedItem).AeRef;
                        SaveWorklistEvent(activeWorklist, null, "", 0, "");
                        break;

                    case WorkListTypes.LocalCacheSearchList:
                        SaveWorklistEvent(activeWorklist, null, "", 0, "");
                        break;

                    case WorkListTypes.User:
                    case WorkListTypes.CustomView:
                    case WorkListTypes.AnyProxyView:
                    case WorkListTypes.UserCustom:
                    case WorkListTypes.EditableView:
                    default:
                        SaveWorklistEvent(activeWorklist, null, "", 0, "");
                        break;
                } 
                
            }
            // The dialog is closed with OK whether or not a save subscriber existed.
            Form thisForm = this.FindForm();
            if (thisForm != null)
            {
                thisForm.DialogResult = DialogResult.OK;
            }
        }

        public void SetStandardSignatureWorklistConstraints(System.Collections.IEnumerable selectedPhysicians)
        {
            // Starting from null lets the first clause skip the OR; with no physicians selected
            // the constraint stays null and no proxy clause is added.
            activeWorklist.Constraint = null;
            foreach (PhysicianWrapper phyWrapper in selectedPhysicians)
            {
                if (null != activeWorklist.Constraint)
                {
                    activeWorklist.Constraint += " OR ";
                }
                // Each selected physician adds one clause. With ids 12 and 34 the result is:
                // physician_id = "12" OR physician_id = "34".
                activeWorklist.Constraint += @"physician_id = """ + phyWrapper.Id() + '"';
            }

            // The proxy flag is appended after the clauses; with the single proxy physician 12 the
            // result is physician_id = "12" AND ProxyList = "TRUE". ShowSignatureTab looks for
            // this text to tick the box again when editing.
            if (IsAProxyList() && null != activeWorklist.Constraint)
            {
                activeWorklist.Constraint += " AND ProxyList = \"TRUE\"";
            }

        }

        protected virtual bool IsAProxyList()
        {
            // All three must hold: the checkbox exists, it is ticked, and proxy sign-off was
            // enabled when the signature tab was laid out. The method is virtual, so a subclass
            // can decide differently.
            return proxyCheckBox != null && proxyCheckBox.Checked && proxyVisible;
        }

        private void CreateWorklistsView_Layout(object sender, LayoutEventArgs e)
        {
            // Recomputes positions from the top-left on each layout pass. The comment, cache
            // destination and signature option rows share one row under the group combo, so their
            // visibility decides which one the user sees.
            SuspendLayout();

            nameLabel.Location = new Point(10, 10);
            nameText.Location = new Point(nameLabel.Right + 5, nameLabel.Top);

            groupLabel.Location = new Point(10, nameLabel.Bottom + 10);
            groupCombo.Location = new Point(groupLabel.Right + 5, groupLabel.Top);

            localCacheLabel.Location = new Point(groupLabel.Left, groupLabel.Bottom + 10);
            localCacheCombo.Location = new Point(groupLabel.Right + 5, localCacheLabel.Top);
            localCacheCombo.Size = groupCombo.Size;
            localCacheLabel.Size = groupLabel.Size;

            worklistCommentLabel.Location = new Point(10, groupLabel.Bottom + 10);
            worklistCommentText.Location = new Point(worklistCommentLabel.Right + 5, worklistCommentLabel.Top);

            signatureWorklistOptionsLabel.Location = new Point(10, groupLabel.Bottom + 10);
            signatureWorklistOptions.Location = new Point(signatureWorklistOptionsLabel.Right + 5, signatureWorklistOptionsLabel.Top);

            // active sort checkbox
            chkActiveSort.Location = new Point(groupCombo.Right + 30, groupCombo.Top);
            chkAllowDictatedStudies.Location = new Point(localCacheCombo.Right + 30, localCacheCombo.Top);

            // move the pages if the worklistTab is visible
            int yWidePosition = groupCombo.Bottom + 20;
            // The tab control starts below the signature options panel whether or not that panel
            // is visible, leaving room for the buttons. For example, a client height of 608, a
            // panel bottom of 161 and a 23-pixel button give 608 - 161 - 23 - 40 = 384 pixels for
            // the tabs.
            if (worklistTab.Visible)
            {
                worklistTab.Location = new Point(10, signatureWorklistOptions.Bottom + 20);
                worklistTab.Size = new Size(ClientSize.Width - 20,
                    ClientSize.Height - signatureWorklistOptions.Bottom - applyButton.Height - 40);
                yWidePosition = worklistTab.Bottom + 10;
            }

            // fix advanced search layout
            if (searchPage != null)
            {
                advancedSearchPanel.Location = new Point(0, 0);
                advancedSearchPanel.Size = new Size(searchPage.ClientSize.Width,
                    searchPage.ClientSize.Height);
            }

            // fix schedule layout
            if (schedulePage != null && scheduleView != null)
            {
                scheduleView.Location = new Point(0, 0);
                scheduleView.Size = new Size(schedulePage.ClientSize.Width,
                    schedulePage.ClientSize.Height);
            }

            // fix signature layout
            if (physicanListBox != null && signaturePage != null)
            {
                // Leaves 28 pixels at the top for the proxy checkbox when proxy sign-off is
                // enabled, the same split that LayoutSignatureTabControls uses.
                if (TaskData.Instance.RisParameters != null && TaskData.Instance.RisParameters.ProxySignOffEnabled)
                {
                    physicanListBox.Size = new Size(signaturePage.ClientSize.Width, signaturePage.ClientSize.Height - 28);
                }
                else
                {
                    physicanListBox.Size = new Size(signaturePage.ClientSize.Width, signaturePage.ClientSize.Height);
                }
            }

            // fix access layout
            accessLabel.Location = new Point(20, 20);
            if (ldapTree != null)
            {
                ldapTree.Location = new Point(accessLabel.Left, accessLabel.Bottom + 5);
                ldapTree.Size = new Size(accessPage.ClientSize.Width - 40,
                    accessPage.ClientSize.Height - accessLabel.Bottom - 20);
            }

            // fix buttons
            cancelButton.Location = new Point(ClientSize.Width - 10 - cancelButton.Width, yWidePosition);
            // Cancel is right-aligned 10 pixels from the edge, and OK sits 10 pixels to its left,
            // both 10 pixels below the tabs when the tab control is visible.
            okButton.Location = new Point(cancelButton.Left - okButton.Width - 10, cancelButton.Top);

            DialogSize = new Size(ClientSize.Width, okButton.Bottom + 50);

            ResumeLayout();
        }

        /// <summary>
        /// Choosing a destination can make a local cache list saveable.
        /// </summary>
        private void localCacheCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            okButton.Enabled = OkButtonEnabled();
        }

        private void groupCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs whenever the combo's selection changes, including the selections made in
            // Initialize; the cast assumes every item is a WorklistComboBoxElement.
            selectedWorklistGroup = ((WorklistComboBoxElement)groupCombo.SelectedItem).WorklistGroup;
            // The comment row is hidden up front and shown again only for the Scheduled group.
            worklistCommentLabel.Visible = false; worklistCommentText.Visible = false;
            switch (selectedWorklistGroup)
            {
                case WorkListGroups.Scheduled:
                    ShowSearchTab(true);
                    ShowScheduleTab(true);
                    ShowSignatureTab(false);
                    ShowAccessTab(true);
                    ShowPriorityGroupingTab(true);
                    ShowLocalCacheCombo(false);

                    chkActiveSort.Visible = false;
                    chkAllowDictatedStudies.Visible = false;
                    chkAllowDictatedStudies.Enabled = false;

                    worklistCommentLabel.Visible = true; worklistCommentText.Visible = true;
                    signatureWorklistOptionsLabel.Visible = 
                        signatureWorklistOptions.Visible = false;

                    break;
                    
                case WorkListGroups.Signature:
                    ShowSearchTab(true);
                    ShowScheduleTab(false);
                    ShowSignatureTab(true);
                    ShowAccessTab(true);
                    // Signature lists get a physician tab instead of priority grouping rules.
                    ShowPriorityGroupingTab(false);
                    ShowLocalCacheCombo(false);

                    chkActiveSort.Visible = true;
                    chkAllowDictatedStudies.Visible = false;
                    chkAllowDictatedStudies.Enabled = false;

                    // signature worklist options
                    signatureWorklistOptionsLabel.Visible =
                        signatureWorklistOptions.Visible = false;

                    break;
                    
                case WorkListGroups.Personal:
                    ShowSearchTab(true);
                    ShowScheduleTab(false);
                    ShowSignatureTab(false);
                    ShowAccessTab(false);
                    ShowPriorityGroupingTab(true);
                    ShowLocalCacheCombo(false);

                    chkActiveSort.Visible = true;
                    chkAllowDictatedStudies.Visible = false;
                    chkAllowDictatedStudies.Enabled = false;

                    // New personal lists default to active sort; edited ones get their stored
                    // setting later in Initialize.
                    if (creationMode == Modes.New)
                    {
                        chkActiveSort.Checked = true;
                    }
                    break;

                case WorkListGroups.Standard:
                    ShowSearchTab(true);
                    ShowScheduleTab(false);
                    ShowSignatureTab(false);
                    ShowAccessTab(true);
                    ShowPriorityGroupingTab(true);
                    ShowLocalCacheCombo(false);

                    chkActiveSort.Visible = true;
                    chkAllowDictatedStudies.Visible = false;
                    chkAllowDictatedStudies.Enabled = false;

                    // signature worklist options
                    signatureWorklistOptionsLabel.Visible =
                        signatureWorklistOptions.Visible = false;

                    break;

                case WorkListGroups.LocalCache:
                    // Local cache lists have no search tab; on OK their constraint is built from
                    // the dictated-studies checkbox alone.
                    ShowSearchTab(false);
                    ShowScheduleTab(false);
                    ShowSignatureTab(false);
                    ShowAccessTab(true);
                    ShowPriorityGroupingTab(true);
                    ShowLocalCacheCombo(true);

                    chkActiveSort.Visible = true;
                    chkAllowDictatedStudies.Visible = true;
                    chkAllowDictatedStudies.Enabled = true;

                    // clear personal only comments
                    worklistCommentLabel.Visible = false; worklistCommentText.Visible = false;
                    
                    // internal worklist options
                    signatureWorklistOptionsLabel.Visible =
                        signatureWorklistOptions.Visible = false;

                    break;
            }

            // call event handler
            if (workListGroupChange != null)
            {
                // Subscribers hear the new group before the OK state is re-evaluated.
                workListGroupChange(selectedWorklistGroup);
            }

            okButton.Enabled = OkButtonEnabled();
        }

        private void chkActiveSort_CheckedChanged(object sender, System.EventArgs e)
        {
            if (activeSortChange != null)
            {
                // Forwarded as is; the OK state does not depend on this checkbox.
                activeSortChange(this, chkActiveSort.Checked);
            }
        }

        private void chkAllowDictatedStudies_CheckedChanged(object sender, EventArgs e)
        {
            okButton.Enabled = OkButtonEnabled();
        }

        private void signatureAccelerate_CheckedChanged(object sender, EventArgs e)
        {
            // Without a document yet, a fresh one is built from the current checkbox state and
            // stored; otherwise the existing element is updated, keeping any other content of
            // document.
            if (document == null)
            {
                // it is created whenever new SignatureXXX is creating 
                document = new XDocument(new XElement("StandardSignatureOptions",
                                    new XElement("AccelerateViewing", signatureAccelerate.Checked?"true":"false")));

                document.Declaration = new XDeclaration("1.0", "utf-8", "true");

                activeWorklist.ListPropertiesXml = document.ToString(SaveOptions.DisableFormatting);
                return;
            }
            // Errors while editing, for example a document lacking AccelerateViewing so that First
            // throws, are logged and ignored, and ListPropertiesXml then stays as it was.
            try
            {
                XElement test = document.Descendants("AccelerateViewing").First();
                test.Value = signatureAccelerate.Checked ? "true" : "false";

                activeWorklist.ListPropertiesXml = document.ToString(SaveOptions.DisableFormatting);
            }
            catch(Exception ex)
            {
                log.Error(ex);
                // we just swallow this, because it's unlikely that we can do anything useful about it
            }
        }

        private void ShowLocalCacheCombo(bool visible)
        {
            localCacheLabel.Visible = visible;
            localCacheCombo.Visible = visible;
        }

        void ShowPriorityGroupingTab(bool visible)
        {
            if (visible)
            {
                // A page is built only when none is in the tab control, so showing twice adds one
                // page. Each build creates a new page but reuses the one rules view,
                // re-initializing it and moving it onto the new page.
                if (priorityGroupingRulesPage == null || !worklistTab.TabPages.Contains(priorityGroupingRulesPage))
                {
                    priorityGroupingRulesPage = new DotNetMagicControl();
                    priorityGroupingRulesPage.Layout -= new LayoutEventHandler(priorityGroupingRulesPage_Layout);
                    priorityGroupingRulesPage.Layout += new LayoutEventHandler(priorityGroupingRulesPage_Layout);
                    worklistTab.TabPages.Add(priorityGroupingRulesPage);

                    priorityGroupingRulesPage.SuspendLayout();

                    priorityGroupingRulesPage.BackColor = GuiColors.PopupDialogBackColor;
                    priorityGroupingRulesPage.ForeColor = GuiColors.LabelForeColor;
                    priorityGroupingRulesPage.Title = LR.GetString("LR_PRIORITY_GROUPING_RULES");
                    priorityGroupingRulesPage.Location = new Point(0, 0);
                    priorityGroupingRulesPage.Name = "priorityGroupingRulesPage";
                    priorityGroupingRulesPage.Selected = false;
                    priorityGroupingRulesPage.Size = accessPage.Size;
                    priorityGroupingRulesPage.TabIndex = 5;

                    priorityGroupingRulesView.Size = new Size(priorityGroupingRulesPage.ClientSize.Width,
                        priorityGroupingRulesPage.ClientSize.Height);

                    priorityGroupingRulesView.Initialize();

                    // Removing before adding keeps the reused rules view at one RuleChanged
                    // handler across page rebuilds.
                    priorityGroupingRulesView.RuleChanged -= new EventHandler(priorityGroupingRulesView_RuleChanged);
                    priorityGroupingRulesView.RuleChanged += new EventHandler(priorityGroupingRulesView_RuleChanged);
                    // New worklists start from default rules; edited ones keep the rules assigned
                    // from outside.
                    if (creationMode == Modes.New)
                    {
                        priorityGroupingRulesView.SelectDefaultRules();
                    }

                    priorityGroupingRulesPage.Controls.Add(priorityGroupingRulesView);
                    priorityGroupingRulesPage.ResumeLayout(false);
                }
            }
            else
            {
                // Hiding removes the page and forgets it, so the next show builds a fresh page
                // around the same rules view.
                if (priorityGroupingRulesPage != null && worklistTab.TabPages.Contains(priorityGroupingRulesPage))
                {
                    worklistTab.TabPages.Remove(priorityGroupingRulesPage);
                }
                priorityGroupingRulesPage = null;
            }
        }


        private void priorityGroupingRulesView_RuleChanged(object sender, EventArgs e)
        {
            if (UpdateAdvancedSearch != null)
            {
                // Every rule edit is relayed with the full current selection, not just the change.
                UpdateAdvancedSearch(priorityGroupingRulesView.SelectedRules);
            }
        }

        private void priorityGroupingRulesPage_Layout(object sender, LayoutEventArgs e)
        {
            // Keeps each child filling the page on every layout pass; anchoring is cleared so this
            // handler alone sets the size.
            if (priorityGroupingRulesPage != null)
            {
                foreach (Control child in priorityGroupingRulesPage.Controls)
                {
                    child.Location = new Point(0, 0);
                    child.Size = new Size(priorityGroupingRulesPage.ClientSize.Width, priorityGroupingRulesPage.ClientSize.Height);
                    child.Anchor = AnchorStyles.None;
                }
            }
        }

        public void ShowSignatureTab(bool visible)
        {
            if (visible)
            {
                // Builds a new page when none is shown, but the physician list and proxy checkbox
                // are created once and moved onto each new page, keeping their items and
                // selection.
                if (signaturePage == null || !worklistTab.TabPages.Contains(signaturePage))
                {
                    if (physicanListBox == null)
                    {
                        physicanListBox = new ListBox();
                    }

                    if (proxyCheckBox == null)
                    {
                        proxyCheckBox = new CheckBox();
                    }

                    signaturePage = new DotNetMagicControl();
                    worklistTab.TabPages.Add(signaturePage);

                    signaturePage.SuspendLayout();

                    signaturePage.Controls.Add(physicanListBox);
                    signaturePage.Controls.Add(proxyCheckBox);
                    signaturePage.Location = new Point(0, 100);
                    signaturePage.Name = "signaturePage";
                    signaturePage.Selected = false;
                    signaturePage.Size = new Size(accessPage.Size.Width, accessPage.Size.Height -100);
                    signaturePage.TabIndex = 4;
                    signaturePage.Title = LR.GetString("LR_PHYSICIANS");

                    // phtsician listbox - changes to the listbox layout (multi select, in particular)
                    // may affect the code saving the selection list.  be sure to check that the
                    // code is still compatible
                    physicanListBox.ItemHeight = 17;
                    physicanListBox.Name = "physicanListBox";
                    physicanListBox.Sorted = true;
                    physicanListBox.TabIndex = 0;
                    physicanListBox.BackColor = GuiColors.PopupDialogBackColor;
                    physicanListBox.ForeColor = GuiColors.LabelForeColor;
                    physicanListBox.SelectionMode = SelectionMode.MultiExtended;
                    physicanListBox.SelectedIndexChanged += new EventHandler(physicianListSelectionChanged);

                    // proxy list checkbox
                    proxyCheckBox.AutoSize = true;
                    proxyCheckBox.Name = "proxyCheckBox";
                    proxyCheckBox.Location = new Point(0, 0);
                    proxyCheckBox.BackColor = GuiColors.PopupDialogBackColor;
                    proxyCheckBox.ForeColor = GuiColors.LabelForeColor;
                    proxyCheckBox.Text = LR.GetString("LR_PROXY_SIGNOFF");
                    proxyCheckBox.CheckedChanged += new EventHandler(proxyCheckBoxChanged);


                    signaturePage.ResumeLayout(false);

                    // Runs after the page's size is set, because the list is sized from the page's
                    // ClientSize.
                    LayoutSignatureTabControls();

                    // fill out if we're editing a proxy list
                    if (creationMode == Modes.Edit)
                    {
                        // Edit mode expects a non-null Constraint here. Both the quoted TRUE
                        // written by SetStandardSignatureWorklistConstraints and an unquoted TRUE
                        // mark a proxy list, and ticking the box switches the list to single
                        // selection before physicians load.
                        if (activeWorklist.Constraint.IndexOf(@"ProxyList = ""TRUE""") >=0 ||
                            activeWorklist.Constraint.IndexOf(@"ProxyList = TRUE") >= 0   )
                        {
                            proxyCheckBox.Checked = true;
                        }
                    }

                    // In edit mode physicians load at once so the stored selection shows; for new
                    // worklists they load when the tab is first opened, in
                    // worklistTab_SelectionChanged.
                    if (creationMode == Modes.Edit && physicanListBox.Items.Count == 0)
                    {
                        LoadPhysicians();
                    }
                }
            }
            else
            {
                // The list and checkbox stay in their fields after the page is removed.
                if (signaturePage != null)
                {
                    worklistTab.TabPages.Remove(signaturePage);
                }
                signaturePage = null;
            }
        }


        protected virtual void LayoutSignatureTabControls()
        {
            // With proxy sign-off enabled, the checkbox sits at the top and the list starts 28
            // pixels down. proxyVisible is set only here, and IsAProxyList requires it; the method
            // is virtual so a subclass can arrange the page differently.
            if (TaskData.Instance.RisParameters != null && TaskData.Instance.RisParameters.ProxySignOffEnabled)
            {
                proxyVisible = true;
                physicanListBox.Location = new Point(0, 28);
                physicanListBox.Size = new Size(signaturePage.ClientSize.Width, signaturePage.ClientSize.Height - 28);
            }
            else
            {
                physicanListBox.Location = new Point(0, 0);
                physicanListBox.Size = new Size(signaturePage.ClientSize.Width, signaturePage.ClientSize.Height);
            }
        }

        private void ShowSearchTab(bool visible)
        {
            if (visible)
            {
                // The one search page is reused; inserting at index 0 keeps it first among the
                // tabs.
                if (searchPage != null && !worklistTab.TabPages.Contains(searchPage))
                {
                    worklistTab.TabPages.Insert(0, searchPage);
                }
            }
            else
            {
                if (searchPage != null && worklistTab.TabPages.Contains(searchPage))
                {
                    worklistTab.TabPages.Remove(searchPage);
                }
            }
        }

        private void ShowScheduleTab(bool visible)
        {
            if (visible)
            {
                // Each show builds a new page around the schedule view created in Initialize and
                // calls that view's Initialize again; hiding removes the page and forgets it.
                if (schedulePage == null || !worklistTab.TabPages.Contains(schedulePage))
                {
                    schedulePage = new DotNetMagicControl();
                    worklistTab.TabPages.Add(schedulePage);

                    schedulePage.SuspendLayout();

                    schedulePage.BackColor = GuiColors.PopupDialogBackColor;
                    schedulePage.ForeColor = GuiColors.LabelForeColor;
                    schedulePage.Title = LR.GetString("LR_ROND_SCHEDULE");
                    schedulePage.Location = new Point(0, 0);
                    schedulePage.Name = "schedulePage";
                    schedulePage.Selected = false;
                    // need to subract a few pixels perhaps for border width
                    schedulePage.Size = new Size(worklistTab.Size.Width - 10, worklistTab.Size.Height - 10);
                    schedulePage.TabIndex = 3;

                    scheduleView.Size = new Size(schedulePage.ClientSize.Width, schedulePage.ClientSize.Height);
                    scheduleView.Initialize();
                    schedulePage.Controls.Add(scheduleView);

                    schedulePage.ResumeLayout(false);
                }
            }
            else
            {
                if (schedulePage != null)
                {
                    worklistTab.TabPages.Remove(schedulePage);
                }
                schedulePage = null;
            }
        }

        private void ShowAccessTab(bool visible)
        {
            // only users allowed to edit views get the organization tab
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_VIEWS"))
            {
                // Without the permission the tab is always hidden, which makes NodesAreSelected
                // pass and makes GetSelectedLdapInfo fall back to the user's role.
                visible = false;
            }

            if (visible)
            {
                if (accessPage != null && !worklistTab.TabPages.Contains(accessPage))
                {
                    // Goes second when other tabs exist and first otherwise: with Search and
                    // Schedule shown it lands between them, and with no tabs it becomes the only
                    // one.
                    worklistTab.TabPages.Insert(Math.Min(worklistTab.TabPages.Count, 1), accessPage);
                }
            }
            else
            {
                if (worklistTab.TabPages.Contains(accessPage))
                {
                    worklistTab.TabPages.Remove(accessPage);
                }
            }
        }

        private void LoadWorklist()
        {
            // Edit mode only. The host may return a refreshed worklist, and the constraint, sort
            // columns, schedule and organization checks are then taken from that returned value.
            if (creationMode == Modes.Edit)
            {
                // Caption and sort are set from the value before the reload, so they reflect the
                // worklist as passed in.
                nameText.Text = activeWorklist.Caption;
                chkActiveSort.Checked = activeWorklist.ActiveSort;

                if (LoadWorkListEvent != null)
                {
                    activeWorklist = LoadWorkListEvent(activeWorklist);
                }

                if (SetQueryCriteriaEvent != null)
                {
                    SetQueryCriteriaEvent(activeWorklist.Constraint);
                }

                if (SetSortColumns != null)
                {
                    SetSortColumns(activeWorklist.DefaultSortColumnsXml);
                }

                // Schedule values are restored only for scheduled types, and only once Initialize
                // has created the schedule view.
                if (activeWorklist.ListType.IsScheduled()
                    && scheduleView != null)
                {
                    scheduleView.SelectedDays = activeWorklist.ScheduledDays;
                    scheduleView.ExpireUnit = activeWorklist.ExpireUnit;
                    scheduleView.ExpireValue = activeWorklist.ExpireValue;
                }

                if (ldapTree != null)
                {
                    ldapTree.CheckSelectedGroups(activeWorklist.SecurityIDs);
                }
            }
        }


        /// <summary>
        /// Returns whether one or more organization group has been selected
        /// in the access tree.
        /// </summary>
        private bool NodesAreSelected(NodeCollection parentNodes)
        {
            // With the organization tab hidden there is nothing to choose, so the check passes.
            if (!worklistTab.TabPages.Contains(accessPage))
            {
                return true;
            }

            // Any checked node at any depth counts, and the search stops at the first one found;
            // an empty collection gives false.
            foreach (Node child in parentNodes)
            {
                if (child.Checked)
                {
                    return true;
                }
                else if (child.Nodes.Count > 0 && NodesAreSelected(child.Nodes))
                {
                    return true;
                }
            }

            return false;
        }

        private void nameText_TextChanged(object sender, System.EventArgs e)
        {
            okButton.Enabled = OkButtonEnabled();
        }

        private void scheduleView_SelectedDaysChanged(object sender, ArrayList selectedDays)
        {
            okButton.Enabled = OkButtonEnabled();
        }

        private void proxyCheckBoxChanged(object sender, EventArgs e)
        {
            // A proxy list is for one physician, so ticking the box switches the list to single
            // selection.
            physicanListBox.SelectionMode = proxyCheckBox.Checked ? SelectionMode.One : SelectionMode.MultiExtended;
        }

        private void physicianListSelectionChanged(object sender, EventArgs e)
        {
            // can only enable this if one selected
            proxyCheckBox.Enabled = (physicanListBox.SelectedIndices.Count <= 1);

            // The proxy box can be ticked only while at most one physician is selected, which
            // matches the single selection it imposes.
            okButton.Enabled = OkButtonEnabled();
        }

        private bool OkButtonEnabled()
        {
            // everybody needs a caption
            if (nameText.Text.Trim().Length > 0
                && NodesAreSelected(ldapTree.Nodes))
            {
                // Reached only with a non-blank name and a chosen organization, and the cast
                // assumes a group is selected. Scheduled needs at least one day, Standard asks the
                // host whether constraints exist, Signature needs a physician, and LocalCache
                // needs destinations plus a choice past the placeholder at index 0; Personal and
                // any other group pass.
                WorkListGroups group = ((WorklistComboBoxElement)groupCombo.SelectedItem).WorklistGroup;

                switch (group)
                {
                    case WorkListGroups.Scheduled:
                        return scheduleView.SelectedDays != null && scheduleView.SelectedDays.Count > 0;

                    case WorkListGroups.Standard:
                        return worklistConstraintsExist();

                    case WorkListGroups.Signature:
                        return physicanListBox.SelectedItems.Count > 0;

                    case WorkListGroups.LocalCache:
                        return locationData != null && localCacheCombo.SelectedIndex != 0;

                    case WorkListGroups.Personal:
                        return true;

                    default:
                        return true;
                }
            }
            else
            {
                return false;
            }
        }

        void ldapTree_AfterCheck(TreeControl tc, NodeEventArgs e)
        {
            // The arguments are not used, which is why Initialize can call this with nulls.
            okButton.Enabled = OkButtonEnabled();
        }

        public void SelectScheduleTab()
        {
            // IndexOf returns -1 when the schedule page is not in the tab control, and nothing is
            // selected then.
            if (worklistTab.TabPages.IndexOf(schedulePage) > -1)
            {
                worklistTab.SelectedTab = worklistTab.TabPages [worklistTab.TabPages.IndexOf(schedulePage)];
            }
        }
        #endregion

        #region physicians selection code

        /// <summary>
        /// Fill the list of physicians
        /// </summary>
        private void LoadPhysicians()
        {
            // The wait cursor covers the RIS call and is restored after the list is filled or when
            // the call returns null.
            this.Cursor = Cursors.WaitCursor;

            PersonType[] physicians = GetPhysiciansFromRis();

            if (physicians != null)
            {
                // sort option is not required as physiciansFromRis query ordered
                physicanListBox.Sorted = false;
                // Sorting is off while adding, so items are appended in query order; turning it
                // back on afterwards sorts the list by display text.
                physicanListBox.BeginUpdate();

                foreach (PersonType physician in physicians)
                {
                   PhysicianWrapper phyWrapper = new PhysicianWrapper(physician);
                   physicanListBox.Items.Add(phyWrapper);

                    // A trailing space is appended so that an unquoted id at the very end still
                    // matches the space-terminated pattern. Example: physician_id = 12 becomes
                    // "physician_id = 12 ", which matches id 12 but not id 1, whose pattern is
                    // "physician_id = 1 ".
                    string constraint = this.activeWorklist.Constraint + ' ';

                    if (creationMode == Modes.Edit)
                    {
                        //check if single or list of physician is constraint for worklist
                        if (constraint.IndexOf(@"physician_id = """ + phyWrapper.Id() + '"' ) >= 0   // 1. constraint 
                            || constraint.IndexOf("physician_id = " + phyWrapper.Id() + ' ') >= 0  ) // 2. constraint
                        {
                            physicanListBox.SelectedItem = phyWrapper;
                        }
                    }
                 }

                physicanListBox.Sorted = true;
                physicanListBox.EndUpdate();
            }

           this.Cursor = Cursors.Default;
        }


        protected virtual PersonType[] GetPhysiciansFromRis()
        {
            try
            {
                // Builds the RIS info service for the default session at the configured address
                // and requests physicians with two empty filter strings. Failures are logged and
                // return null, so the list stays empty and opening the tab again retries; the
                // method is virtual so a subclass can supply physicians another way.
                var service = new RisInfoService(LoginSessionManager.GetDefaultSession ())
                             {
                                 Url = ApplicationConfiguration.GetServiceUri("RisGenericInfoService").ToString ()
                             };
                return service.GetPhysicians("","");
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "GetPhysiciansFromRis(): could not populate physician list", true, true);
                return null;
            }
        }
    
        #endregion

        private void worklistTab_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, DotNetMagicControl oldPage,
            DotNetMagicControl newPage)
        {
            // With no tab selected there is nothing to load.
            if (worklistTab.SelectedTab == null)
            {
                return;
            }

            // Physicians are fetched whenever the signature page is opened while the list is still
            // empty.
            if (worklistTab.SelectedTab == signaturePage &&
                physicanListBox.Items.Count == 0)
            {
                LoadPhysicians();
            }
        }

        /// <summary>
        /// Pairs a node collection with its depth for the stack in ExpandOrganizationTab.
        /// </summary>
        private class NodeTraversalItem
        {
            public NodeCollection Nodes;
            public int Depth;
        }


        /// <summary>
        /// Wraps a cache location so the combo displays its AE title, while the OK path and edit
        /// mode read its AeRef.
        /// </summary>
        private class LocationDataEntry
        {
            readonly CacheLocationData entry;

            public LocationDataEntry(CacheLocationData loc)
            {
                this.entry = loc;
            }

            public long AeRef
            {
                get
                {
                    return entry.AeRef;
                }
            }

            public override string ToString()
            {
                // A null entry is displayed as an ellipsis.
                if (entry == null)
                {
                    return "...";
                }

                return entry.AeTitle;
            }
        }
    }
}

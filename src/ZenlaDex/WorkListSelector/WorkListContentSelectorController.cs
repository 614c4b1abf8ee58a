/*
 * Runs a worklist library dialog. It copies the options and worklist configuration into fields,
 * passes them to the view during Initialize, and creates a rond controller for the scheduled tab
 * when the user may view schedules. View requests to create, edit, duplicate, delete, import or
 * export worklists go to the model or to a popup dialog, and each success redraws the view's lists
 * through UpdateView. Model events come back the other way: loaded worklists are handed to the
 * view's thread, and loaded holidays start the rond controller's initialization. Selection,
 * tagging and study removal from the view are combined with the rond controller's scheduled lists
 * and raised again to subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Remoting;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;

using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Ronds;
using ZenlaDex.CreateWorklists;
using ZenlaDex.ScheduledWorklistHolidays;

namespace ZenlaDex.WorkListSelector
{
    /// <summary>
    /// Sits between the selector view, its model and the optional rond controller, and holds all
    /// three until Show or ShutDown releases them.
    /// </summary>
    public class WorkListContentSelectorController : ZenlaDex.Framework.BaseController
    {
        /// <summary>
        /// Raised with the view's selected worklist identifiers, after SelectedScheduledWorkLists
        /// has been refreshed from the rond controller, so handlers can read both.
        /// </summary>
        public delegate void WorkListsSelectedEvent(object sender, List<string> selectedWorkLists);
        public event WorkListsSelectedEvent workListsSelectedEvent;

        /// <summary>
        /// Raised with the view's tagged worklists, the rond controller's tagged scheduled lists
        /// (an empty list when there is no rond controller) and the study taken from the options.
        /// </summary>
        public delegate void WorkListsTaggedEvent(object sender, List<string> taggedWorkLists, List<WorkListMetaData> taggedScheduledWorkLists, GlobalStudyId globalStudyId);
        public event WorkListsTaggedEvent workListsTaggedEvent;

        /// <summary>
        /// Raised only when it has a subscriber; the list comes from the rond controller, or is an
        /// empty ArrayList when there is none.
        /// </summary>
        public delegate void WorkListsRemoveStudyEvent(ArrayList removingStudyWorkLists, GlobalStudyId globalStudyId);
        public event WorkListsRemoveStudyEvent workListsRemoveStudyEvent;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(WorkListContentSelectorController));

        /// <summary>
        /// Chooses how PopupDialog lays out its host form; only Holiday changes the layout, and
        /// every other value keeps the default size and position.
        /// </summary>
        private enum WorklistEditTypes { Standard, Scheduled, User, Holiday, PersonalCycle, LocalCache };

        /// <summary>
        /// Both group selections are read from sticky user preferences in SetOptions and handed to
        /// the view and the rond controller in Initialize.
        /// </summary>
        private ArrayList SelectedStandardWorkListGroups { get; set; }
        private ArrayList SelectedScheduledWorkListGroups { get; set; }
        /// <summary>
        /// Public and not assigned in this class; whatever a caller sets before Initialize is
        /// passed on to the rond controller.
        /// </summary>
        public ArrayList ScheduledWorkListColumns { get; set; }
        /// <summary>
        /// True when the dialog is opened only for tagging a study; it hides the standard and local
        /// cache groups and turns on tagging in the rond controller.
        /// </summary>
        private bool ShowOnlyTagWorkLists { get; set; }
        private List<WorkListMetaData> StandardWorkLists { get; set; }
        private List<WorkListMetaData> UserWorkLists { get; set; }
        private List<WorkListMetaData> LocalCacheWorklists { get; set; }
        /// <summary>
        /// Starts as the configured selection and is replaced in the selection handler by a copy of
        /// the rond controller's current scheduled lists.
        /// </summary>
        public List<WorkListMetaData> SelectedScheduledWorkLists { get; private set; }
        /// <summary>
        /// The study whose worklist membership is looked up in tagging mode and passed out with the
        /// tag and remove events.
        /// </summary>
        private GlobalStudyId CurrentGlobalStudyId { get; set; }
        private bool StandardGroupVisible { get; set; }
        private bool UserGroupVisible { get; set; }
        /// <summary>
        /// Backing field for a write-only property; Initialize reads it directly and combines it
        /// with the local cache permission.
        /// </summary>
        bool localCacheGroupVisible = false ;
        private bool LocalCacheGroupVisible 
        { set { localCacheGroupVisible = value; } }
        private bool ScheduledGroupVisible { get; set; }
        /// <summary>
        /// Passed on to every CreateWorklistsController built for create or edit.
        /// </summary>
        private ArrayList AllowedModalities { get; set; }
        private bool ShowScheduledTab { get; set; }

        /// <summary>
        /// Set to null once Show or ShutDown has disposed the view, which is why most handlers
        /// check it first.
        /// </summary>
        private WorkListContentSelectorView workListContentSelectorView = null;
        private WorkListContentSelectorModel workListContentSelectorModel = null;
        private RondController rondController = null;

        /// <summary>
        /// Refers to the popup only while PopupDialog is showing it, so the Escape key handler can
        /// reach it; it is null at other times.
        /// </summary>
        private Form worklistForm = null;

        /// <summary>
        /// Builds a fresh model and view and passes them to the full constructor.
        /// </summary>
        public WorkListContentSelectorController(IEventAggregator eventAggregator,
                                                 IWorkListConfiguration workListConfig,
                                                 WorkListContentSelectorOptions options)
            : this(eventAggregator, options, workListConfig,
                   new WorkListContentSelectorModel(),
                   new WorkListContentSelectorView())
        {
        }

        /// <summary>
        /// Takes the model and view to use; they are registered for events in Initialize.
        /// </summary>
        public WorkListContentSelectorController(IEventAggregator eventAggregator,
                                                 WorkListContentSelectorOptions options,
                                                 IWorkListConfiguration workListConfig,
                                                 WorkListContentSelectorModel model,
                                                 WorkListContentSelectorView view)
            : base(eventAggregator)
        {
            // Only the references are stored here; no event handlers are attached until Initialize
            // runs.
            workListContentSelectorModel = model;
            workListContentSelectorView = view;
            SetOptions(options, workListConfig);
        }

        /// <summary>
        /// Copies options and configuration into fields. Visibility set here is provisional:
        /// Initialize replaces the user and scheduled flags with permission checks and combines the
        /// local cache flag with its own permission.
        /// </summary>
        private void SetOptions(WorkListContentSelectorOptions options, IWorkListConfiguration workListConfig)
        {
            ShowOnlyTagWorkLists = options.OnlyShowTaggableWorkLists;
            ShowScheduledTab = options.ShowScheduled;

            StandardWorkLists = workListConfig.StandardWorkListsToLoad;
            SelectedScheduledWorkLists = workListConfig.SelectedScheduledWorkListsToLoad;
            // A new list is built so that appending the personal cycle worklist does not add it to
            // the configuration's own user list.
            UserWorkLists = new List<WorkListMetaData>(workListConfig.UserWorkListsToLoad);
            // When there is no personal cycle worklist, only the configured user lists are shown.
            if (workListConfig.PersonalCycleListMetaData != null)
            {
                UserWorkLists.Add(workListConfig.PersonalCycleListMetaData);
            }
            LocalCacheWorklists = workListConfig.LocalCacheWorkListsToLoad;
            // Both group selections come from the same preferences section, which Show also writes
            // the selected tab name into.
            SelectedStandardWorkListGroups = UserPreferences.GetArray("zenlaDex-PreferencesImpaxListAreaSticky", "SelectedStandardWorkListGroups", false);
            SelectedScheduledWorkListGroups = UserPreferences.GetArray("zenlaDex-PreferencesImpaxListAreaSticky", "SelectedScheduledWorkListGroups", false);
            CurrentGlobalStudyId = options.GlobalStudyId;
            AllowedModalities = options.AllowedModalities;
            // In tag-only mode the standard and local cache groups are hidden (see the next line's
            // setter as well).
            StandardGroupVisible = !options.OnlyShowTaggableWorkLists;
            UserGroupVisible = true;
            ScheduledGroupVisible = true;
            LocalCacheGroupVisible = !options.OnlyShowTaggableWorkLists;
        }

        /// <summary>
        /// Attaches model and view handlers, fills in the view and calls its Initialize, then
        /// builds the rond controller if schedules may be viewed. Every view property is set before
        /// workListContentSelectorView.Initialize is called, and the rond container is requested
        /// only after that call.
        /// </summary>
        public override bool Initialize()
        {
            // The model handlers are attached before anything is loaded, so the
            // LoadScheduledHolidays call later in this method reports back to
            // workListContentSelectorModel_holidaysLoaded.
            workListContentSelectorModel.workListsLoaded += new WorkListContentSelectorModel.WorkListsLoaded(workListContentSelectorModel_workListsLoaded);
            workListContentSelectorModel.holidaysLoaded += new WorkListContentSelectorModel.ScheduledHolidaysLoaded(workListContentSelectorModel_holidaysLoaded);

            RegisterForEvents(workListContentSelectorModel, workListContentSelectorView);

            workListContentSelectorView.CreateEditWorklistEvent += new WorkListContentSelectorView.CreateEditWorklistHandler(worklistContentSelectorView_CreateEditWorklists);
            workListContentSelectorView.DuplicateWorklistEvent += new WorkListContentSelectorView.DuplicateWorklistHandler(worklistContentSelectorView_DuplicateWorklist);
            workListContentSelectorView.ScheduledHolidaysEvent += new WorkListContentSelectorView.ScheduledHolidaysHandler(worklistContentSelectorView_CreateWorklistHolidays);
            workListContentSelectorView.DeleteWorklistEvent += new WorkListContentSelectorView.DeleteWorklistHandler(worklistContentSelectorView_DeleteWorklist);
            workListContentSelectorView.DeleteUserWorklistEvent += new WorkListContentSelectorView.DeleteWorklistHandler(workListContentSelectorView_DeleteUserWorklistEvent);

            workListContentSelectorView.workListsSelectedEvent += new WorkListContentSelectorView.WorkListsSelectedEvent(workListContentSelectorView_workListsSelectedEvent);
            workListContentSelectorView.workListsTaggedEvent += new WorkListContentSelectorView.WorkListsTaggedEvent(workListContentSelectorView_workListsTaggedEvent);
            workListContentSelectorView.workListsRemoveStudyEvent += new WorkListContentSelectorView.WorkListsRemoveStudyEvent(workListContentSelectorView_workListsRemoveStudyEvent);
            workListContentSelectorView.LoadWorkListsBySecurityIDEvent += new WorkListContentSelectorView.LoadWorkListsBySecurityIDHandler(workListContentSelectorView_LoadWorkListsBySecurityID);
            workListContentSelectorView.updateAvailableScheduledWorkLists += new WorkListContentSelectorView.UpdateAvailableScheduledWorkLists(workListContentSelectorView_updateAvailableScheduledWorkLists);

            workListContentSelectorView.OnExportWorklist += new ExportWorklistHandler(workListContentSelectorView_OnExportWorklist);
            workListContentSelectorView.OnImportWorklist += new ImportWorklistHandler(workListContentSelectorView_OnImportWorklist);

            workListContentSelectorView.ShowOnlyTagWorkLists = ShowOnlyTagWorkLists;
            workListContentSelectorView.LDAPTree = RoleCache.GetLdapRoleTree();
            workListContentSelectorView.StandardGroupVisible = StandardGroupVisible;
            // Replaces the value from SetOptions; the personal user group is shown only with this
            // permission, even in tag-only mode.
            UserGroupVisible = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL");
            workListContentSelectorView.UserGroupVisible = UserGroupVisible;
            bool localCacheAuthorized = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE");
            // The local cache group appears only when both are true: the dialog is not in tag-only
            // mode and the user has the local cache permission.
            workListContentSelectorView.LocalCacheGroupVisible = localCacheGroupVisible && localCacheAuthorized;
            // This permission also decides whether a rond controller is created below; without it
            // every rond-related handler finds rondController null.
            ScheduledGroupVisible = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.VIEW");
            workListContentSelectorView.ScheduledGroupVisible = ScheduledGroupVisible;
            workListContentSelectorView.SelectedStandardWorkListGroups = SelectedStandardWorkListGroups;
            workListContentSelectorView.SelectedScheduledWorkListGroups = SelectedScheduledWorkListGroups;
            workListContentSelectorView.StandardWorkLists = StandardWorkLists;
            workListContentSelectorView.UserWorkLists = UserWorkLists;
            workListContentSelectorView.LocalCacheWorkLists = LocalCacheWorklists;
            workListContentSelectorView.showScheduledTab = ShowScheduledTab;
            workListContentSelectorView.Initialize();

            if (ScheduledGroupVisible)
            {
                // The rond controller gets a copy of the selected scheduled lists, so its changes
                // do not alter SelectedScheduledWorkLists. Its ScheduledWorkLists starts empty and
                // is filled later by
                // workListContentSelectorView_updateAvailableScheduledWorkLists.
                rondController = new RondController
                {
                    ComponentContainer = workListContentSelectorView.GetContainer("ROND"),
                    SelectedScheduledWorkLists = new List<WorkListMetaData>(SelectedScheduledWorkLists),
                    ScheduledWorkListColumns = ScheduledWorkListColumns,
                    SelectedGroups = SelectedScheduledWorkListGroups,
                    Tagging = ShowOnlyTagWorkLists,
                    ScheduledWorkLists = new List<ScheduledWorkListMetaData>()
                };

                rondController.EditOrDeleteScheduledWorkListEvent += new RondController.EditOrDeleteScheduledWorkListHandler(rondController_EditOrDeleteScheduledWorkList);
                // Duplicates from the rond controller use the same handler as the view; because
                // these worklists are scheduled, that handler calls DuplicateScheduledWorklist.
                rondController.DuplicateScheduledWorkListEvent += new RondController.DuplicateScheduledWorkListHandler(worklistContentSelectorView_DuplicateWorklist);

                rondController.OnExportWorklist += new ExportWorklistHandler(rondController_OnExportWorklist);
                rondController.OnExportAllWorklists += new ExportAllWorklistsHandler(rondController_OnExportAllWorklists);
                rondController.OnImportWorklist += new ImportWorklistHandler(rondController_OnImportWorklist);

                // In tagging mode the model fills four ref arguments with the scheduled, user,
                // personal cycle and local cache worklists that already contain the current study;
                // they are then handed to the rond controller and the view.
                if (ShowOnlyTagWorkLists)
                {
                    var scheduledtaggedworklists = new List<WorkListMetaData>();
                    var allusertaggedworklists = new List<WorkListMetaData>();
                    WorkListMetaData personalcycletaggedworklist = null;
                    var localcachetaggedworklists = new List<WorkListMetaData>();
                    workListContentSelectorModel.LoadWorkListsContainSelectedStudy(CurrentGlobalStudyId, ref scheduledtaggedworklists, ref allusertaggedworklists, ref personalcycletaggedworklist, ref localcachetaggedworklists);
                    rondController.ScheduledWorkListsContainSelectedStudy = scheduledtaggedworklists;
                    workListContentSelectorView.UserWorkListsContainSelectedStudy = allusertaggedworklists;
                    workListContentSelectorView.PersonalCycleWorkListContainsSelectedStudy = personalcycletaggedworklist;
                    workListContentSelectorView.LocalCacheWorkListsContainSelectedStudy = localcachetaggedworklists;
                }

                // With a model present, rond initialization waits until the holidays have loaded
                // and workListContentSelectorModel_holidaysLoaded calls Initialize; the else
                // branch initializes it at once, with no holidays.
                if (workListContentSelectorModel != null)
                    workListContentSelectorModel.LoadScheduledHolidays();
                else
                    rondController.Initialize();
            }

            return true;
        }

        /// <summary>
        /// Imports into the role of the node selected in the scheduled group tree; the nodeId
        /// argument is not used to choose the role.
        /// </summary>
        void rondController_OnImportWorklist(object sender, string nodeId)
        {
            GroupTree tree = workListContentSelectorView.ScheduledWorklistGroupTree;
            if (tree != null && tree.SelectedNode != null)
            {
                // The selected node's Tag is an LdapRole. With no node selected nothing is
                // imported.
                LdapRole role = (LdapRole)tree.SelectedNode.Tag;
                workListContentSelectorView_OnImportWorklist(sender, role.RoleId);
            }
        }

        /// <summary>
        /// Exports only the first list reference and the first role in the arguments, converting
        /// the role's GUID to a DN through RoleCache. OK shows a success message and Abort an
        /// error; any other result shows nothing.
        /// </summary>
        void rondController_OnExportWorklist(object sender, ExportWorklistEventArgs args)
        {
            GroupTree tree = workListContentSelectorView.ScheduledWorklistGroupTree;
            if (tree != null)
            {
                string selectedRoleDn = RoleCache.GetDnFromGuid(args.WorklistRoleDn[0]);
                if (workListContentSelectorModel != null)
                {
                    List<long> listRefList = new List<long>();
                    List<string> selectedRoleDnList = new List<string>();
                    listRefList.Add(args.ListRef[0]);
                    selectedRoleDnList.Add(selectedRoleDn);
                    DialogResult result = workListContentSelectorModel.ExportScheduledWorklists(listRefList, selectedRoleDnList);
                    if (result == DialogResult.OK)
                        GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_SCHEDULED_WORKLIST_EXPORT_SUCCESS"), LR.GetString("LR_EXPORT"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    else if (result == DialogResult.Abort)
                        GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_SCHEDULED_WORKLIST_EXPORT_ERROR"), LR.GetString("LR_EXPORT"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Builds two parallel lists in which index i of each belongs to the same worklist; the
        /// role is taken from each worklist's first group entry. For three worklists, both lists
        /// hold three entries before the single export call.
        /// </summary>
        void rondController_OnExportAllWorklists(object sender, List<ScheduledWorkListMetaData> worklists)
        {
            GroupTree tree = workListContentSelectorView.ScheduledWorklistGroupTree;
            if (tree != null)
            {
                List<long> listRefList = new List<long>();
                List<string> selectedRoleDnList = new List<string>();
                string selectedRoleDn;
                foreach (ScheduledWorkListMetaData worklist in worklists)
                {
                    selectedRoleDn = RoleCache.GetDnFromGuid(worklist.WorkListGroups[0] as string);
                    selectedRoleDnList.Add(selectedRoleDn);
                    listRefList.Add(worklist.ListRef);
                }
                if (workListContentSelectorModel != null)
                {
                    DialogResult result = workListContentSelectorModel.ExportScheduledWorklists(listRefList, selectedRoleDnList);
                    if (result == DialogResult.OK)
                        GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_SCHEDULED_WORKLIST_EXPORT_SUCCESS"), LR.GetString("LR_EXPORT"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    else if (result == DialogResult.Abort)
                        GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_SCHEDULED_WORKLIST_EXPORT_ERROR"), LR.GetString("LR_EXPORT"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Imports into the given role and reports OK or Abort. The view is refreshed after any
        /// result, including a cancelled import.
        /// </summary>
        void workListContentSelectorView_OnImportWorklist(object sender, string selectedRole)
        {
            if (workListContentSelectorModel != null)
            {
                DialogResult result = workListContentSelectorModel.ImportWorklist(workListContentSelectorView, selectedRole);
                if (result == DialogResult.OK)
                    GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_WORKLIST_IMPORT_SUCCESS"), LR.GetString("LR_IMPORT"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                else if (result == DialogResult.Abort)
                    GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_WORKLIST_IMPORT_ERROR"), LR.GetString("LR_IMPORT"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                UpdateView();
            }
        }

        /// <summary>
        /// Exports worklists from the view, passing the sender, type, list references and role DNs
        /// unchanged to the model; messages follow the same OK and Abort rule as the scheduled
        /// export.
        /// </summary>
        void workListContentSelectorView_OnExportWorklist(object sender, ExportWorklistEventArgs args)
        {
            if (workListContentSelectorModel != null)
            {
                DialogResult result = workListContentSelectorModel.ExportWorklist(sender, args.WorklistType, args.ListRef, args.WorklistRoleDn);
                if (result == DialogResult.OK)
                    GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_WORKLIST_EXPORT_SUCCESS"), LR.GetString("LR_EXPORT"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                else if (result == DialogResult.Abort)
                    GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_WORKLIST_EXPORT_ERROR"), LR.GetString("LR_EXPORT"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            } 
        }

        /// <summary>
        /// Shows the view modally. On OK it saves the rond controller's scheduled order, publishes
        /// the change and stores the selected tab. The view is then shut down, disposed and set to
        /// null whatever the result, so a second call to Show does nothing.
        /// </summary>
        public void Show(Form owner)
        {
            if (workListContentSelectorView != null)
            {
                workListContentSelectorView.Owner = owner;
                owner.Focus();
                DialogResult result = workListContentSelectorView.ShowDialog(owner);
                if (result == DialogResult.OK)
                {
                    if (rondController != null)
                    {
                        // The order is saved only when a scheduled tab exists, and the event is
                        // published after the save, so listeners see the stored order.
                        workListContentSelectorModel.SaveScheduledWorklistOrders(rondController.ScheduledWorkLists);
                        Publish<SelectedScheduledWorkListsChangedEvent>(new SelectedScheduledWorkListsChangedEvent());
                    }
                    // Stores the tab name in the sticky preferences section that SetOptions reads
                    // from.
                    UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSelectedTab", workListContentSelectorView.SelectedTabName, false);
                }
                if (workListContentSelectorView != null)
                {
                    workListContentSelectorView.ShutDown();
                    if (!workListContentSelectorView.IsDisposed)
                        workListContentSelectorView.Dispose();
                    workListContentSelectorView = null;
                }
            }
        }

        /// <summary>
        /// Releases the rond controller, then the view, then the model. Each reference is set to
        /// null after release, so later calls skip what is already gone, including a view already
        /// released by Show.
        /// </summary>
        public override void ShutDown()
        {
            if (rondController != null)
            {
                rondController.ShutDown();
                rondController = null;
            }

            if (workListContentSelectorView != null)
            {
                // The view is closed before ShutDown and Dispose; Dispose is skipped if closing
                // has already disposed it.
                workListContentSelectorView.Close();
                workListContentSelectorView.ShutDown();
                if (!workListContentSelectorView.IsDisposed)
                    workListContentSelectorView.Dispose();
                workListContentSelectorView = null;
            }

            if (workListContentSelectorModel != null)
            {
                workListContentSelectorModel.ShutDown();
                workListContentSelectorModel = null;
            }
        }

        /// <summary>
        /// Hosts a child view in a new modal form owned by the selector view and returns the form's
        /// DialogResult. Both the view and the form are disposed before returning, so callers must
        /// not reuse the view afterwards. A null title falls back to the worklist library caption.
        /// </summary>
        private DialogResult PopupDialog(ZenlaDex.Framework.BaseComponentView view, WorklistEditTypes type, string dialogTitle)
        {
            worklistForm = new Form();
            worklistForm.Name = "CreateWorklistsViewDialog";
            worklistForm.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            worklistForm.Text = dialogTitle != null ? dialogTitle : LR.GetString("LR_WORKLIST_LIBRARY");
            worklistForm.ShowInTaskbar = false;
            worklistForm.MinimizeBox = false;
            // Defaults to at least 1024 by 768, centred on screen; the holiday case below uses the
            // holiday view's own DialogSize and centres on the owner.
            worklistForm.MinimumSize = new Size(1024, 768);
            worklistForm.StartPosition = FormStartPosition.CenterScreen;
            worklistForm.Owner = workListContentSelectorView;

            switch (type)
            {
                case WorklistEditTypes.Holiday:
                    worklistForm.MinimumSize = ((ScheduleWorklistHolidaysView)view).DialogSize;
                    worklistForm.Size = worklistForm.MinimumSize;
                    worklistForm.StartPosition = FormStartPosition.CenterParent;
                    break;
            }
            worklistForm.BackColor = GuiColors.PopupDialogBackColor;

            // KeyPreview lets the form receive Escape before the child controls do, so
            // worklistForm_KeyPress can cancel from any field.
            worklistForm.KeyPreview = true;
            worklistForm.KeyPress += new KeyPressEventHandler(worklistForm_KeyPress);

            view.Visible = true;
            view.Dock = DockStyle.Fill;

            // When the options asked for the scheduled tab, a create or edit view opens with its
            // schedule tab selected.
            if (ShowScheduledTab && view is CreateWorklistsView)
                 ((CreateWorklistsView)view).SelectScheduleTab();

            worklistForm.Controls.Add(view);
            DialogResult result = worklistForm.ShowDialog(workListContentSelectorView);

            view.Dispose();
            worklistForm.Dispose();
            worklistForm = null;

            return result;
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it, so Escape makes PopupDialog return
        /// Cancel.
        /// </summary>
        void worklistForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                worklistForm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        /// <summary>
        /// A listRef of -1 means create and any other value means edit. The rond controller's
        /// current order is saved first, the worklist type picks the popup layout, and on OK the
        /// columns are saved and the view refreshed. ApplicationException is logged and shown with
        /// a caption for create or edit.
        /// </summary>
        private void worklistContentSelectorView_CreateEditWorklists(object sender, long listRef, WorkListTypes listType, string nodeToEdit)
        {
            try
            {
                CreateWorklistsController createWorklistsController = new CreateWorklistsController();
                createWorklistsController.CreationMode = (listRef == -1) ? CreateWorklists.Modes.Create : CreateWorklists.Modes.Edit;
                createWorklistsController.SelectedWorklistRef = listRef;
                createWorklistsController.SelectedWorklistType = listType;
                if (workListContentSelectorView != null)
                {
                    createWorklistsController.LdapTree = workListContentSelectorView.LDAPTree;
                }
                // Group variants are folded into their base type, for example GroupUser becomes
                // User; any type not listed stays Standard.
                WorklistEditTypes worklistTabType = WorklistEditTypes.Standard;
                switch (listType)
                {
                    case WorkListTypes.Scheduled:
                    case WorkListTypes.GroupScheduled:
                        worklistTabType = WorklistEditTypes.Scheduled;
                        break;
                    case WorkListTypes.User:
                    case WorkListTypes.GroupUser:
                        worklistTabType = WorklistEditTypes.User;
                        break;
                    case WorkListTypes.PersonalCycle:
                        worklistTabType = WorklistEditTypes.PersonalCycle;
                        break;
                    case WorkListTypes.LocalCache:
                        worklistTabType = WorklistEditTypes.LocalCache;
                        break;
                    default:
                        break;
                }

                // Saving the current scheduled order before the editor opens lets the model report
                // the edited list's order number from it.
                if (rondController != null)
                    workListContentSelectorModel.SaveScheduledWorklistOrders(rondController.ScheduledWorkLists);

                // -1 is used in create mode; only edit mode asks the model for the list's existing
                // scheduled order number.
                createWorklistsController.ScheduledWorklistOrderNumberToUse = -1;
                if (createWorklistsController.CreationMode == CreateWorklists.Modes.Edit)
                    createWorklistsController.ScheduledWorklistOrderNumberToUse = workListContentSelectorModel.GetEdittedSWLOrderNumber(listRef);

                createWorklistsController.AllowedModalities = AllowedModalities;
                createWorklistsController.Initialize();
                // NodeToEdit is assigned after Initialize; it is null when the edit comes from the
                // rond controller.
                createWorklistsController.NodeToEdit = nodeToEdit;

                if (PopupDialog(createWorklistsController.View, worklistTabType, LR.GetString(createWorklistsController.CreationMode == CreateWorklists.Modes.Create ? "LR_CREATE_WORKLIST" : "LR_EDIT_WORKLIST")) == DialogResult.OK)
                {
                    // Create mode passes -1, so columns are saved only when an existing worklist
                    // with a positive reference was edited; the scheduled flag chooses where they
                    // are stored.
                    if (listRef > 0)
                        WorklistColumns.SaveColumns(listRef,
                                                    ColumnSerializer.Serialize(createWorklistsController.WorkListColumns.OfType<WrappedDataGridColumn>().ToList()),
                                                    listType.IsScheduled());
                    UpdateView();
                }

                createWorklistsController.ShutDown();
            }
            catch (System.ApplicationException e)
            {
                log.Error("worklistContentSelectorView_CreateEditWorklists(): Unable to create / edit worklist.", e);
                string caption = listRef == -1 ? LR.GetString("LR_UNABLE_TO_CREATE_WORKLIST") : LR.GetString("LR_UNABLE_TO_EDIT_WORKLIST");
                GenericDialog.Show(workListContentSelectorView, caption, LR.GetString("LR_EDIT"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Scheduled worklists are copied into the node selected in the view's scheduled tree;
        /// others use nodeToCopy. On failure the error is logged and the caption is added to the
        /// message.
        /// </summary>
        private void worklistContentSelectorView_DuplicateWorklist(object sender, string caption, WorkListMetaData worklist, string nodeToCopy)
        {
            bool result;
            if (worklist.WorkListType.IsScheduled())
            {
                result = (workListContentSelectorModel.DuplicateScheduledWorklist(worklist, 
                                                                                  workListContentSelectorView.GetSelectedTreeNode(WorkListTypes.Scheduled)));
            }
            else
            {
                result = workListContentSelectorModel.DuplicateWorklist(worklist.ListRef, nodeToCopy);
            }

            if (result)
            {
                UpdateView();
            }
            else
            {
                log.Error("worklistContentSelectorView_DuplicateWorklist(): Unable to duplicate worklist.");
                GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_UNABLE_TO_DUPLICATE_WORKLIST") + "\r\n\r\n" + caption, LR.GetString("LR_DUPLICATE"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Shows the holiday editor with a wait cursor. On OK the holidays are reloaded, which
        /// through workListContentSelectorModel_holidaysLoaded sets them on the rond controller and
        /// initializes it again.
        /// </summary>
        private void worklistContentSelectorView_CreateWorklistHolidays(object sender)
        {
            this.workListContentSelectorView.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            WorklistHolidaysController WLHController = new WorklistHolidaysController();
            WLHController.Initialize();
            if (PopupDialog(WLHController.View, WorklistEditTypes.Holiday, LR.GetString("LR_HOLIDAYS")) == DialogResult.OK)
            {   
                workListContentSelectorModel.LoadScheduledHolidays();
            }
            this.workListContentSelectorView.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// For local cache worklists the items are deleted by ListUid before the worklist itself is
        /// deleted by ListRef; the view is refreshed only if the worklist deletion succeeds.
        /// </summary>
        private void worklistContentSelectorView_DeleteWorklist(object sender, WorkListMetaData worklist)
        {
            if (workListContentSelectorModel != null)
            {
                if (worklist.WorkListType == WorkListTypes.LocalCache)
                {
                    workListContentSelectorModel.DeleteAllWorklistItems(worklist.ListUid);
                }
                if (workListContentSelectorModel.DeleteWorklist(worklist.ListRef))
                {
                    UpdateView();
                }
                else
                {
                    log.Error("worklistContentSelectorView_DeleteWorklist(): Unable to delete worklist.");
                    GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_UNABLE_TO_DELETE_WORKLIST"), LR.GetString("LR_DELETE"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                }
            }
        }
        /// <summary>
        /// Only WorkListNoLongerExists shows an error, naming the worklist's caption; Success
        /// refreshes the view; every other result returns with no message.
        /// </summary>
        private void workListContentSelectorView_DeleteUserWorklistEvent(object sender, WorkListMetaData worklist)
        {
            if (workListContentSelectorModel != null)
            {
                UpdateUserWorkListMetaDataResult result = workListContentSelectorModel.DeleteUserWorklist(worklist.ListRef);

                switch (result)
                {
                    default:
                        return;

                    case UpdateUserWorkListMetaDataResult.WorkListNoLongerExists:
                        string errorMessage = LR.GetString("LR_UNABLE_TO_DELETE_WORKLIST") + "\r\n\r\n" +
                                              worklist.WorkListCaption;
                        GenericDialog.Show(workListContentSelectorView, errorMessage, LR.GetString("LR_DELETE"), GenericDialog.GenericDialogButtons.OK,
                                           MessageBoxIcon.Stop);
                        break;

                    case UpdateUserWorkListMetaDataResult.Success:
                        UpdateView();
                        break;
                }
            }
        }

        /// <summary>
        /// Reached from the rond controller's DELETE request; it mirrors the general delete but
        /// calls the scheduled delete on the model.
        /// </summary>
        private void worklistContentSelectorView_DeleteScheduledWorklist(long listRef)
        {
            if (workListContentSelectorModel != null)
            {
                if (workListContentSelectorModel.DeleteScheduledWorklist(listRef))
                {
                    UpdateView();
                }
                else
                {
                    log.Error("worklistContentSelectorView_DeleteScheduledWorklist(): Unable to delete worklist.");
                    GenericDialog.Show(workListContentSelectorView, LR.GetString("LR_UNABLE_TO_DELETE_WORKLIST"), LR.GetString("LR_DELETE"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                }
            }
        }

        /// <summary>
        /// Handles the rond controller's mode strings: "EDIT" opens the editor with no node,
        /// "DELETE" deletes by reference, and any other string is ignored.
        /// </summary>
        private void rondController_EditOrDeleteScheduledWorkList(ScheduledWorkListMetaData editworklist, string mode)
        {
            switch (mode) {
                case "EDIT":
                    this.worklistContentSelectorView_CreateEditWorklists(this.rondController, editworklist.ListRef, editworklist.WorkListType, null);
                    break;
                case "DELETE":
                    this.worklistContentSelectorView_DeleteScheduledWorklist(editworklist.ListRef);
                    break;
            }
        }

        /// <summary>
        /// Asks the view to redisplay each listed worklist category; every successful create, edit,
        /// duplicate, delete or import ends here.
        /// </summary>
        private void UpdateView()
        {
            workListContentSelectorView.UpdateWorkListsToDisplay(WorkListTypes.StandardInterpretation);
            workListContentSelectorView.UpdateWorkListsToDisplay(WorkListTypes.GroupStandard);
            workListContentSelectorView.UpdateWorkListsToDisplay(WorkListTypes.Scheduled);
            workListContentSelectorView.UpdateWorkListsToDisplay(WorkListTypes.User);
            workListContentSelectorView.UpdateWorkListsToDisplay(WorkListTypes.LocalCache);
        }

        /// <summary>
        /// Copies the rond controller's scheduled lists into a new list before publishing, so the
        /// stored selection does not share the rond controller's list; without a rond controller it
        /// becomes empty.
        /// </summary>
        private void workListContentSelectorView_workListsSelectedEvent(object sender, List<string> selectedWorkLists)
        {
            List<WorkListMetaData> scheduledWorkListMetaData = new List<WorkListMetaData>();
            if (rondController != null)
            {
                List<WorkListMetaData> rondWorkLists = rondController.GetScheduledWorkLists();
                foreach (WorkListMetaData wlmd in rondWorkLists)
                {
                    scheduledWorkListMetaData.Add(wlmd);
                }
            }
            SelectedScheduledWorkLists = scheduledWorkListMetaData;
            log.Debug("workListContentSelectorView_workListsSelectedEvent(): selected " + selectedWorkLists.Count + " "
                + "worklists and " + this.SelectedScheduledWorkLists.Count + " ronds");
            if (workListsSelectedEvent != null)
            {
                workListsSelectedEvent(this, selectedWorkLists);
            }
        }

        private void workListContentSelectorView_workListsTaggedEvent(object sender, List<string> taggedWorkLists)
        {
            // Without a rond controller, an empty list is passed so handlers never receive null
            // for the scheduled lists.
            List<WorkListMetaData> taggedScheduledWorkLists = rondController != null ? rondController.GetTaggedWorkLists() : new List<WorkListMetaData>();

            if (workListsTaggedEvent != null)
            {
                workListsTaggedEvent(this, taggedWorkLists, taggedScheduledWorkLists, CurrentGlobalStudyId);
            }
        }

        private void workListContentSelectorView_workListsRemoveStudyEvent()
        {
            if (workListsRemoveStudyEvent != null)
            {
                ArrayList removingStudyWorkLists = rondController != null ? rondController.GetScheduledWorkListsForRemovingStudy() : new ArrayList();
                workListsRemoveStudyEvent(removingStudyWorkLists, CurrentGlobalStudyId);
            }
        }

        void workListContentSelectorModel_holidaysLoaded(object sender, System.Collections.ArrayList scheduledHolidays)
        {
            // Holidays are stored only when a rond controller exists; without the scheduled
            // permission the loaded holidays are not used.
            if (rondController != null)
            {
                rondController.Holidays = scheduledHolidays;
                // Initialize runs even when no holidays came back, because the rond controller is
                // only initialized after holiday loading. Skipping it on an empty list would leave
                // the scheduled tab never set up. An empty list clears any earlier holidays.
                rondController.Initialize();
            }
        }

        /// <summary>
        /// Passes the view's request to the model; the results arrive later through
        /// workListContentSelectorModel_workListsLoaded.
        /// </summary>
        void workListContentSelectorView_LoadWorkListsBySecurityID(ArrayList securityIDs, WorkListTypes workListType)
        {
            if (workListContentSelectorModel != null)
            {
                workListContentSelectorModel.LoadWorkListsBySecurityIDs(securityIDs, workListType);
            }
        }

        /// <summary>
        /// BeginInvoke queues RefreshView on the thread that owns the view's handle and returns
        /// without waiting; nothing is queued once the view has been released.
        /// </summary>
        void workListContentSelectorModel_workListsLoaded(object sender, WorklistsLoadedEventArgs loadedArgs)
        {
            if (workListContentSelectorView != null)
            {
                WorkListContentSelectorView.RefreshViewDelegate refreshView = new WorkListContentSelectorView.RefreshViewDelegate(workListContentSelectorView.RefreshView);
                // The five loaded collections are passed in the order the refresh delegate
                // expects: standard, scheduled, user, personal cycle, local cache.
                workListContentSelectorView.BeginInvoke(refreshView, loadedArgs.StandardWorklists, loadedArgs.ScheduledWorkLists, loadedArgs.UserWorklists, loadedArgs.PersonalCycleWorklist, loadedArgs.LocalCacheWorkLists);
            }
        }

        /// <summary>
        /// The sorted list is obtained before the view's list is cleared, then the rond controller
        /// receives it together with the view's selected groups. Without a rond controller the
        /// view's list is left unchanged.
        /// </summary>
        private void workListContentSelectorView_updateAvailableScheduledWorkLists(List<ScheduledWorkListMetaData> scheduledWorkLists, ArrayList selectedGroups)
        {
            if (rondController != null)
            {
                var sortedScheduledWorkLists = workListContentSelectorModel.SortScheduledWorklist(scheduledWorkLists);
                scheduledWorkLists.Clear();
                rondController.ScheduledWorkLists = sortedScheduledWorkLists;
                rondController.SelectedGroups = selectedGroups;
            }
        }
    }
}

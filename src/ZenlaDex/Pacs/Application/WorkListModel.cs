/*
 * Presents one object that loads, creates, imports and configures worklists and changes which
 * studies they hold, by passing each call on to a helper built in the constructor. Loading goes to
 * a WorkListLoader, creation to a WorkListCreator, import to a WorkListImporter, configuration
 * properties to ApplicationConfiguration.Current, and study changes to a WorkListStudyManager. The
 * importer and study manager get this model back as a dependency, and the study manager reads
 * IncludeRelevantStudies through it, which is in turn read from the shared configuration.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using ZenlaDex.ConfigArea;
using ZenlaDex.CreateWorklists;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.WorkListSelector;
using log4net;

using IServiceConfiguration = ZenlaDex.Pacs.Framework.IServiceConfiguration;


namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// Each interface member is a single pass-through to the matching private helper, so a change
    /// in behaviour belongs in the helper, not here.
    /// </summary>
    public class WorkListModel : IWorkListModel, IWorkListConfiguration, IWorkListCreator, IWorkListLoader, IWorkListImporter, IWorkListStudyManager
    {
        private readonly IWorkListLoader workListLoader;
        private readonly IWorkListCreator workListCreator;
        private readonly IWorkListImporter workListImporter;
        private readonly IWorkListConfiguration workListConfig;
        private readonly WorkListStudyManager workListStudyManager;

        public IWorklistMetaDataService WorklistMetaDataService { get; private set; }
        public IAsyncWorkListService AsyncWorkListService { get; private set; }
        
        /// <summary>
        /// Several helpers get their own new WorklistMetaDataService, separate from the one exposed
        /// through the WorklistMetaDataService property.
        /// </summary>
        public WorkListModel(IServiceConfiguration serviceConfiguration, IEventAggregator eventAggregator)
        {
            // The selector gets this model before any field below is assigned, so it must not call
            // back into the model during its own construction.
            var workListSelector = new WorkListContentSelectorModel(this);
            var createWorkLists = new CreateWorklistsModel(new WorklistMetaDataService());
            ILoginSessionStore session = LoginSessionStore.Instance;
            var workListImporterExporter = new WorklistImporterExporter();
            var dialogManager = new GenericDialogManager();
            var studyCache = PacsStudyCache.GetInstance();

            // The study service takes the default login session and gets its endpoint from the
            // "WorkListWebService" entry of the service configuration.
            var workListService = new WorkListStudyManagerService(session.DefaultSession)
                                      {Url = serviceConfiguration.GetService("WorkListWebService").ToString()};

            var userPreferences = new UserPreferencesStore();

            workListLoader = new WorkListLoader(new WorklistMetaDataService(), PriorityGroupingRulesModel.Instance, LoginSessionStore.Instance);
            workListCreator = new WorkListCreator(workListSelector, createWorkLists, session);
            workListImporter = new WorkListImporter(this, dialogManager, studyCache, session, workListImporterExporter, eventAggregator);
            // The configuration is the process-wide ApplicationConfiguration.Current, so every
            // property setter in this class changes state that other readers of that configuration
            // also see.
            workListConfig = ApplicationConfiguration.Current;
            // workListConfig is assigned on the line above, so AddStudiesToLocalCacheWorkList can
            // already read IncludeRelevantStudies through this model once this helper exists.
            workListStudyManager = new WorkListStudyManager(workListService, userPreferences, this);
            WorklistMetaDataService = new WorklistMetaDataService();
            AsyncWorkListService = new AsyncWorkListService();
        }

        /// <summary>
        /// Leaves every helper and service null, so a subclass that uses this constructor gets a
        /// NullReferenceException from any member it inherits here and calls.
        /// </summary>
        protected WorkListModel()
        {
        }

#region IWorkListLoader Implementation

        public List<WorkListMetaData> LoadWorkListDetails(List<string> selectedWorkLists)
        {
            return workListLoader.LoadWorkListDetails(selectedWorkLists);
        }

#endregion

#region IWorkListCreator Implementation

        public bool CreateWorkList(WorkListMetaDataData metaData, out long newListRef)
        {
            return workListCreator.CreateWorkList(metaData, out newListRef);
        }

        public bool CreateScheduledWorkList(ScheduledWorkListLibraryMetaDataData metaData, out long newScheduledListRef)
        {
            return workListCreator.CreateScheduledWorkList(metaData, out newScheduledListRef);
        }

#endregion

#region IWorkListConfiguration Implementation

        public List<WorkListMetaData> SelectedScheduledWorkListsToLoad
        {
            get { return workListConfig.SelectedScheduledWorkListsToLoad; }
            set { workListConfig.SelectedScheduledWorkListsToLoad = value; }
        }

        public List<WorkListMetaData> StandardWorkListsToLoad
        {
            get { return workListConfig.StandardWorkListsToLoad; }
            set { workListConfig.StandardWorkListsToLoad = value; }
        }

        public List<WorkListMetaData> LocalCacheWorkListsToLoad
        {
            get { return workListConfig.LocalCacheWorkListsToLoad; }
            set { workListConfig.LocalCacheWorkListsToLoad = value; }
        }

        public WorkListMetaData PersonalCycleListMetaData
        {
            get { return workListConfig.PersonalCycleListMetaData; }
            set { workListConfig.PersonalCycleListMetaData = value; }
        }

        public List<WorkListMetaData> UserWorkListsToLoad
        {
            get { return workListConfig.UserWorkListsToLoad; }
            set { workListConfig.UserWorkListsToLoad = value; }
        }
        
        public bool IncludeRelevantStudies
        {
            get { return workListConfig.IncludeRelevantStudies; }
            set { workListConfig.IncludeRelevantStudies = value; }
        }

        public ArrayList ScheduledWorkListColumns
        {
            get { return workListConfig.ScheduledWorkListColumns; }
            set { workListConfig.ScheduledWorkListColumns = value; }
        }

        public ArrayList SimpleFinderColumns
        {
            get { return workListConfig.SimpleFinderColumns; }
            set { workListConfig.SimpleFinderColumns = value; }
        }

        /// <summary>
        /// The three Using flags have no setter here; they can only be changed through the
        /// configuration object itself.
        /// </summary>
        public bool UsingImpaxRisWorklists
        {
            get { return workListConfig.UsingImpaxRisWorklists; }
        }

        public bool UsingImpaxTeachingFiles
        {
            get { return workListConfig.UsingImpaxTeachingFiles; }
        }

        public bool UsingImpaxRIS
        {
            get { return workListConfig.UsingImpaxRIS; }
        }

        /// <summary>
        /// Typed as object, so whatever is stored passes through unchanged and callers must cast it
        /// themselves.
        /// </summary>
        public object PersonalCycleListWorklist
        {
            get { return workListConfig.PersonalCycleListWorklist; }
            set { workListConfig.PersonalCycleListWorklist = value; }
        }

#endregion

#region IWorkListImporter Implementation

        public void ImportWorkLists(string[] files, System.Windows.Forms.IWin32Window parent, IWorkListContainerController workListContainerController)
        {
            workListImporter.ImportWorkLists(files, parent, workListContainerController);
        }

#endregion

#region IWorkListStudyManager Implementation

        public bool AddStudiesToUserWorkList(string listUid, List<GlobalStudyId> studies)
        {
            return workListStudyManager.AddStudiesToUserWorkList(listUid, studies);
        }

        public bool RemoveStudiesFromWorkList(string listUid, List<GlobalStudyId> studies)
        {
            return workListStudyManager.RemoveStudiesFromWorkList(listUid, studies);
        }

        public bool RemoveAllStudiesFromWorkList(string listUid)
        {
            return workListStudyManager.RemoveAllStudiesFromWorkList(listUid);
        }

        public void AddStudiesToWorkListAsync(string listUid, List<GlobalStudyId> studies, AsyncCallback callback)
        {
            workListStudyManager.AddStudiesToWorkListAsync(listUid, studies, callback);
        }

        /// <summary>
        /// When callback is left null, the study manager uses its own completion handler, which
        /// ends the call and logs the result.
        /// </summary>
        public void RemoveStudiesFromWorkListAsync(string listUid, List<GlobalStudyId> studies, AsyncCallback callback = null)
        {
            workListStudyManager.RemoveStudiesFromWorkListAsync(listUid, studies, callback);
        }

        public void RemoveAllStudiesFromWorkListAsync(string listUid, AsyncCallback callback)
        {
            workListStudyManager.RemoveAllStudiesFromWorkListAsync(listUid, callback);
        }

        public bool AddStudiesToScheduledWorkList(WorkListMetaData workListMetaData, List<GlobalStudyId> studies)
        {
            return workListStudyManager.AddStudiesToScheduledWorkList(workListMetaData, studies);
        }

        public bool AddStudiesToLocalCacheWorkList(string listUid, List<GlobalStudyId> studies)
        {
            return workListStudyManager.AddStudiesToLocalCacheWorkList(listUid, studies);
        }

#endregion
    }
}

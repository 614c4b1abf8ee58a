/*
 * Imports worklists from dropped files into the worklist model and refreshes the container view
 * for each one. The public entry point reads each file through the importer/exporter. It first
 * creates any scheduled worklists, then the plain ones, and both paths share CreateAndLoadWorkList
 * and AddStaticStudies. A single study table, keyed by each worklist's metadata object, and one
 * sort-column string taken from the file are passed down to every worklist created from that file.
 */
namespace ZenlaDex.Pacs.Application
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using log4net;

    using ZenlaDex.Clinical.Data;
    using ZenlaDex.Framework;
    using ZenlaDex.LanguageResources;
    using ZenlaDex.Pacs.Data;
    using ZenlaDex.Pacs.Framework;
    using GenericDialogButtons = ZenlaDex.Framework.GenericDialog.GenericDialogButtons;

    public class WorkListImporter : IWorkListImporter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WorkListImporter));

        private readonly IWorkListModel workListModel;
        private readonly IGenericDialog dialogManager;
        private readonly ILoginSessionStore loginSessionStore;
        /// <summary>
        /// Reads a file into the study table, sort XML, plain worklist metadata and
        /// scheduled-to-worklist metadata pairs.
        /// </summary>
        private readonly IWorklistImporterExporter importerExporter;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Used only to resolve imported study ids and keep those that are available.
        /// </summary>
        private readonly IPacsStudyCache pacsStudyCache;

        public WorkListImporter(IWorkListModel workListModel, IGenericDialog dialogManager, IPacsStudyCache pacsStudyCache,
            ILoginSessionStore loginSessionStore, IWorklistImporterExporter importerExporter, IEventAggregator eventAggregator)
        {
            this.workListModel = workListModel;
            this.dialogManager = dialogManager;
            this.pacsStudyCache = pacsStudyCache;
            this.loginSessionStore = loginSessionStore;
            this.importerExporter = importerExporter;
            this.eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Each file ends with one success or error dialog. A read failure or a missing scheduling
        /// permission ends the whole loop with break, so files after it in the array are not
        /// processed.
        /// </summary>
        public void ImportWorkLists(string[] files, IWin32Window parent, IWorkListContainerController workListContainerController)
        {
            log.Debug("ImportWorklists: dropped: " + files.Length + " files onto the list area");

            foreach (var file in files)
            {
                Hashtable studyList;
                string sortColumnsXml;
                List<WorkListMetaDataData> metaDataData;
                Dictionary<ScheduledWorkListLibraryMetaDataData, WorkListMetaDataData> scheduledWorklistMetaDataData;
                // All four outputs come from the same file and are handed together to both import
                // paths below.
                bool readOk = importerExporter.Import(file, out studyList, out sortColumnsXml, out metaDataData, out scheduledWorklistMetaDataData);
                if (!readOk)
                {
                    log.Error("ImportWorklists: could not import file: " + file);
                    break;
                }

                log.Debug("ImportWorklists: file: " + file + " imported ok");

                // The check runs before anything is created, so an unauthorised file with
                // scheduled entries adds none of its plain worklists either.
                if (scheduledWorklistMetaDataData.Any() && !loginSessionStore.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.CREATE"))
                {
                    // show a warning message box
                    dialogManager.Show(parent, LR.GetString("LR_NOT_AUTHORIZED_TO_IMPORT_SCHEDULED_WORKLISTS"),
                                       LR.GetString("LR_IMPORT"), GenericDialogButtons.OK,
                                       MessageBoxIcon.Warning);
                    break;
                }

                var result = ImportScheduledWorkLists(workListContainerController, sortColumnsXml, studyList, scheduledWorklistMetaDataData);
                
                // The non-short-circuit &= means the plain worklists are still imported when a
                // scheduled one fails. For example, scheduled false and plain true gives false, so
                // the error dialog is shown.
                result &= ImportWorkLists(workListContainerController, studyList, sortColumnsXml, metaDataData);

                // show success or error dialog
                string message = result ? LR.GetString("LR_WORKLIST_IMPORT_SUCCESS") : LR.GetString("LR_WORKLIST_IMPORT_ERROR");
                MessageBoxIcon resultMessageBoxIcon = result ? MessageBoxIcon.Information : MessageBoxIcon.Warning;

                dialogManager.Show(parent, message, LR.GetString("LR_IMPORT"), GenericDialogButtons.OK, resultMessageBoxIcon);

                // show My Scheduled Worklists if we imported any scheduled Worklists
                if (scheduledWorklistMetaDataData.Any())
                {
                    eventAggregator.Publish(new ShowWorkListsDialogEvent() { ShowScheduled = true });
                }
            }
        }

        /// <summary>
        /// Returns false if any scheduled list or its attached worklist fails to be created. It
        /// keeps going after a failure, so the remaining entries are still attempted.
        /// </summary>
        private bool ImportScheduledWorkLists(IWorkListContainerController workListContainerController, string sortColumnsXml, Hashtable studyList, Dictionary<ScheduledWorkListLibraryMetaDataData, WorkListMetaDataData> scheduledWorklistMetaDataData)
        {
            var result = true;

            foreach (var metaDataData in scheduledWorklistMetaDataData)
            {
                var scheduledMetaData = metaDataData.Key;
                var workListMetaData = metaDataData.Value;

                // Entries without scheduling metadata are skipped and do not count as failures.
                if (scheduledMetaData == null)
                {
                    continue;
                }

                long importListKey;
                if (!workListModel.CreateScheduledWorkList(scheduledMetaData, out importListKey))
                {
                    result = false;
                    continue;
                }

                // A null value creates only the schedule, with no worklist and no studies.
                if (workListMetaData != null)
                {
                    // The new scheduled list key is written into the first metadata entry before
                    // the worklist is created, which links that worklist to the schedule.
                    workListMetaData.WorkListMetaData[0].ScheduledListRef = importListKey;
                    if (!CreateAndLoadWorkList(sortColumnsXml, studyList, workListMetaData, workListContainerController))
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        private bool ImportWorkLists(IWorkListContainerController workListContainerController, IDictionary studyList, string sortColumnsXml, IEnumerable<WorkListMetaDataData> workListMetaDataData)
        {
            var result = true;

            foreach (var metaDataData in workListMetaDataData)
            {
                // Each worklist is added to the shared cache before creation is attempted, so it
                // is cached even if creation fails.
                WorklistCache.AddToCache(metaDataData);

                if (!CreateAndLoadWorkList(sortColumnsXml, studyList, metaDataData, workListContainerController))
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the worklist and loads it back by the ListUid of its first metadata entry. It
        /// applies the file's sort order, rebuilds the container, adds the studies and then
        /// refreshes the view by the new key. It returns false at the first failing step.
        /// </summary>
        private bool CreateAndLoadWorkList(string sortColumnsXml, IDictionary studyList, WorkListMetaDataData metaData, IWorkListContainerController workListContainerController)
        {
            long importListKey;
            if (!workListModel.CreateWorkList(metaData, out importListKey))
            {
                log.Error("CreateAndLoadWorkList: Could not create worklist");
                return false;
            }

            var workList = workListModel.LoadWorkListDetails(new List<string> { metaData.WorkListMetaData[0].ListUid }).FirstOrDefault();
            if (workList == null)
            {
                return false;
            }

            // An empty or null sort string leaves the loaded list's own default sort in place.
            if (!string.IsNullOrEmpty(sortColumnsXml))
            {
                workList.DefaultSortColumnsXml = sortColumnsXml;
            }

            // The rebuild runs before studies are added and before the refresh by key below.
            workListContainerController.RebuildWorklists(RebuildWorklistsOption.WorklistsOnly);

            // The lookup uses this exact metadata instance as the key. A missing or differently
            // typed entry yields null, which AddStaticStudies treats as nothing to add.
            var studies = studyList[metaData] as List<GlobalStudyId>;
            if (!AddStaticStudies(studies, workList))
            {
                return false;
            }

            workListContainerController.RefreshWorkList(importListKey);
            return true;
        }

        /// <summary>
        /// Returns true when there is nothing to add and for worklist types not handled below. It
        /// returns false only when an exception is caught.
        /// </summary>
        private bool AddStaticStudies(List<GlobalStudyId> studies, WorkListMetaData metaData)
        {
            try
            {
                if (studies == null || !studies.Any())
                {
                    return true;
                }

                // find studies and only add ones that are available
                var pacsStudies = pacsStudyCache.GetPacsStudies(studies.ToArray())
                                                .Where(s => s.IsAvailable)
                                                .ToList();

                if (!pacsStudies.Any())
                {
                    return true;
                }

                var workListType = metaData.WorkListType;
                var listUid = metaData.ListUid;

                if (workListType.IsUser())
                {
                    workListModel.AddStudiesToUserWorkList(listUid, pacsStudies.Select(s => s.GlobalStudyId).ToList());
                }
                else if (workListType == WorkListTypes.LocalCache)
                {
                    // Local cache lists additionally exclude RIS-only studies. For example, three
                    // available studies with one RIS-only adds two.
                    workListModel.AddStudiesToLocalCacheWorkList(listUid, pacsStudies.Where(s => !s.IsRisOnly)
                                                                                     .Select(s => s.GlobalStudyId)
                                                                                     .ToList());
                }
                else if (workListType.IsScheduled())
                {
                    // Scheduled lists take the full metadata object rather than just its ListUid.
                    workListModel.AddStudiesToScheduledWorkList(metaData, pacsStudies.Select(s => s.GlobalStudyId)
                                                                                     .ToList());
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the cache lookup or the model calls is logged here and
                // reported as failure to CreateAndLoadWorkList.
                log.Error("AddStaticStudies: Unable to query for studies", ex);
                return false;
            }
        }
    }
}

/*
 * Builds the right-click menu for the items selected in a worklist grid. PopulateContextMenu runs
 * one Add method per feature in a fixed order. Each method decides whether to append its entries
 * from the selection's count and item types, study flags such as remote, RIS-only or on CD, the
 * worklist type, and permission checks against the login session store. Most entries do no work
 * themselves: OnClick wraps them so that a click passes a WorkListMenuItemSelections value and an
 * optional string to the callback supplied at construction. The priority entry instead comes from
 * UpdateStudyPriority, which is given the PriorityUpdater.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;
using ZenlaDex.Ris.Framework;
using log4net;

namespace ZenlaDex.DataGrid
{
    public class GridContextMenuBuilder
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(GridContextMenuBuilder));
        private readonly Action<WorkListMenuItemSelections, string> handleMenuItemSelection;
        private readonly PriorityUpdater priorityUpdater;
        /// <summary>
        /// Answers both global permission checks and per-study checks keyed by GlobalStudyId.
        /// </summary>
        private readonly ILoginSessionStore authorizer;
        private readonly IKeywordsService keywordsService;

        public GridContextMenuBuilder(Action<WorkListMenuItemSelections, string> handleMenuItemSelection, PriorityUpdater priorityUpdater, ILoginSessionStore authorizer, IKeywordsService keywordsService)
        {
            this.handleMenuItemSelection = handleMenuItemSelection;
            this.priorityUpdater = priorityUpdater;
            this.authorizer = authorizer;
            this.keywordsService = keywordsService;
        }

        /// <summary>
        /// The call order fixes the order of entries in the menu. AddRemove and AddClaim begin with
        /// a separator, which AddSeparator inserts only when earlier groups have already added
        /// something.
        /// </summary>
        public void PopulateContextMenu(ContextMenu popupMenu, IList<IWorkListItem> selectedItems, WorkListTypes worklistType)
        {
            AddCycling(popupMenu, selectedItems, worklistType);
            AddOpenImages(popupMenu, selectedItems);
            AddOpenText(popupMenu, selectedItems);
            AddSingleStudyKeywords(popupMenu, selectedItems);
            AddMultiStudyKeywords(popupMenu, selectedItems);
            AddRetrieve(popupMenu, selectedItems);
            AddImport(popupMenu, selectedItems);
            AddChangeStudyPriority(popupMenu, selectedItems, worklistType);
            AddShare(popupMenu, selectedItems);
            AddRemove(popupMenu, selectedItems, worklistType);
            AddClaim(popupMenu, selectedItems);
        }

        private void AddChangeStudyPriority(ContextMenu popupMenu, IList<IWorkListItem> selectedItems, WorkListTypes worklistType)
        {
            // Patient worklists never offer the priority change.
            if (worklistType == WorkListTypes.Patient)
                return;

            // Each selected PacsStudy is refreshed through the study cache before its flags are
            // read. A single remote, RIS-only or unauthorized study hides the entry for the whole
            // selection. Non-PacsStudy items are ignored here, so a selection without any studies
            // still reaches the code below with an empty list.
            foreach (PacsStudy pacsStudy in selectedItems.OfType<PacsStudy>())
            {
                PacsStudyCache.GetInstance().UpdatePacsStudy(pacsStudy);
                if (pacsStudy.IsRemote || pacsStudy.IsRisOnly)
                    return;

                if (!authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY", pacsStudy.GlobalStudyId))
                    return;
            }

            var updater = new UpdateStudyPriority(new List<PacsStudy>(selectedItems.OfType<PacsStudy>()))
            {
                UpdatePriority = priorityUpdater
            };
            popupMenu.MenuItems.Add(updater.UpdateMenuItem);
        }

        private void AddRetrieve(ContextMenu popupMenu, IEnumerable<IWorkListItem> selectedItems)
        {
            bool authorized = false;
            foreach(PacsStudy pacsStudy in selectedItems.OfType<PacsStudy>())
            {
                // One RIS-only study in the selection hides Retrieve entirely, even if other
                // studies qualify.
                if(pacsStudy.IsRisOnly)
                    return;
                // Teaching file studies are neither counted nor permission-checked.
                if(pacsStudy is TeachingFileStudy)
                    continue;
                // A study needs retrieving when it is remote, already being retrieved, not on disk
                // or optical storage, or held only lossy compressed. Such a study must pass the
                // retrieve permission, and one that fails hides the entry.
                if (pacsStudy.IsRemote ||
                    pacsStudy.Availability == StudyAvailability.RetrievingDisk ||
                    pacsStudy.Availability == StudyAvailability.RetrievingOptical ||
                    pacsStudy.Availability == StudyAvailability.NotOnDisk ||
                    pacsStudy.Availability == StudyAvailability.NotOnOptical ||
                    IsLossyCompressed(pacsStudy)) 
                {
                    if (!authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.STUDY.RETRIEVE_PACS", pacsStudy.GlobalStudyId))
                        return;

                    authorized = true;
                }
            }

            // The entry is shown only when at least one study needed retrieving and every such
            // study was authorized. A selection whose studies are all present locally gets no
            // entry.
            if(authorized)
                popupMenu.MenuItems.Add(new MenuItem(LR.GetString("LR_RETRIEVE"), OnClick(WorkListMenuItemSelections.Retrieve)));
        }

        /// <summary>
        /// Captures the selection and data in a closure, so each menu item reports its own action
        /// to the callback; the sender and event arguments are discarded.
        /// </summary>
        private EventHandler OnClick(WorkListMenuItemSelections selection, string data = null)
        {
            return (s, e) => this.handleMenuItemSelection(selection, data);
        }

        private static bool IsLossyCompressed(PacsStudy study)
        {
            // A missing column value and a non-string value both yield null and count as not
            // compressed.
            string lossyStatus = study.ColumnData["study.lossy_compressed_status"] as string;

            if(lossyStatus == null)
            {
                return false;
            }

            if(lossyStatus.Length == 0)
            {
                log.DebugFormat("{0} Lossy compressed status is blank - study has not been lossy jpeg compressed yet", "IsLossyCompressed:");
                return false;   
            }
            
            // Only T and C mean the available copy is lossy and so make a study retrievable. E, F
            // and any unknown code return false, each after a debug log line.
            switch(lossyStatus)
            {
                case "T":
                    log.DebugFormat("{0} Lossy compressed status is {1} - study is lossy jpeg compressed. Lossless copy of this study DOESN'T EXIST in the cluster", "IsLossyCompressed:", lossyStatus);
                    return true;
                case "C":
                    log.DebugFormat("{0} Lossy compressed status is {1} - lossy copy is in the cache while lossless one is in an archive", "IsLossyCompressed:", lossyStatus);
                    return true;
                case "E":
                    log.DebugFormat("{0} Lossy compressed status is {1} - study can not be lossy jpeg compressed", "IsLossyCompressed:", lossyStatus);
                    return false;
                case "F":
                    log.DebugFormat("{0} Lossy compressed status is {1} - study was lossy compressed, but lossless copy was retrieved from an archive", "IsLossyCompressed:", lossyStatus);
                    return false;
            }
            
            log.DebugFormat("{0} Lossy compressed status is {1} - unrecognized status", "IsLossyCompressed:", lossyStatus);
            return false;
        }

        private void AddClaim(ContextMenu popupMenu, IEnumerable<IWorkListItem> selectedItems)
        {
            // The claim group appears only if every selected item is a local, non-RIS,
            // non-teaching-file PacsStudy with shared-workflow permission. All returns true for an
            // empty list, so an empty selection also passes this check.
            if(!selectedItems.All(item =>
                                      {
                                          var study = item as PacsStudy;
                                          return study != null && !study.IsRemote && !study.IsRisOnly && !(study is TeachingFileStudy) && authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW", study.GlobalStudyId);
                                      }))
                return;

            AddSeparator(popupMenu);
            // Claim passes the default session's user name as data, Unclaim passes an empty
            // string, and Assign passes no data, which leaves the callback to tell them apart.
            popupMenu.MenuItems.Add(new MenuItem(LR.GetString("LR_CLAIM"), OnClick(WorkListMenuItemSelections.Claim, LoginSessionManager.GetDefaultSession().UserName)));
            popupMenu.MenuItems.Add(new MenuItem(LR.GetString("LR_UNCLAIM"), OnClick(WorkListMenuItemSelections.Unclaim, "")));
            popupMenu.MenuItems.Add(new MenuItem(LR.GetString("LR_ASSIGN"), OnClick(WorkListMenuItemSelections.Assign)));
        }

        private static void AddSeparator(Menu menu)
        {
            // Skipping the separator on an empty menu keeps a group from opening with a stray
            // line. A MenuItem whose text is a single hyphen renders as a separator in WinForms.
            if(menu.MenuItems.Count > 0)
            {
                menu.MenuItems.Add(new MenuItem("-"));
            }
        }

        private void AddOpenImages(ContextMenu popupMenu, IList<IWorkListItem> selectedItems)
        {
            // The entry is hidden when every item is a teaching file folder, which by All includes
            // an empty selection, or when the user lacks the global view permission.
            if(selectedItems.All(IsTeachingFolder) || !authorizer.IsAuthorized("ZENLADEX.PACS_CLIENT.VIEW_STUDIES"))
            {
                return;
            }
            
            // One study passing its own open-images check is enough to show the entry.
            if(selectedItems.OfType<PacsStudy>().Any(testStudy => testStudy.IsOpenImagesAuthorized(authorizer)))
            {
                popupMenu.MenuItems.Add(new MenuItem(LR.GetString("LR_OPEN_IMAGES"), OnClick(WorkListMenuItemSelections.OpenImages)));
            }
        }

        private void AddCycling(ContextMenu popupMenu, IList<IWorkListItem> selectedItems, WorkListTypes worklistType)
        {
            // Any study on CD, a selection made only of teaching file folders (or an empty one),
            // and the study finder worklist all suppress cycling.
            if(selectedItems.Any(IsOnCD) || selectedItems.All(IsTeachingFolder))
                return;

            if(worklistType == WorkListTypes.StudyFinder)
                return;

            if (!authorizer.IsAuthorized("ZENLADEX.PACS_CLIENT.VIEW_STUDIES") ||
                !authorizer.IsAuthorized("ZENLADEX.PACS_CLIENT.CYCLE_STUDIES"))
                return;

            bool isPacsStudy = false;
            bool addToCycle = false;
            // The loop stops at the first qualifying item. An authorized PacsStudy sets both
            // flags, a Report sets only addToCycle, and unauthorized studies are skipped. For
            // example, with a Report followed by an authorized study, the loop breaks on the
            // Report, so Cycle is offered but Add to cycle list is not.
            foreach(IWorkListItem item in selectedItems)
            {
                var study = item as PacsStudy;
                if(study != null)
                {
                    if(!study.IsOpenImagesAuthorized(authorizer))
                        continue;
                    
                    isPacsStudy = true;
                    addToCycle = true;
                    break;
                }
                if(item is Report)
                {
                    addToCycle = true;
                    break;
                }
            }

            if(isPacsStudy)
            {
                popupMenu.MenuItems.Add(new MenuItem(LR.GetString("LR_ADD_TO_CYCLE_LIST"), OnClick(WorkListMenuItemSelections.AddToCycleList)));
            }
            if(addToCycle)
                popupMenu.MenuItems.Add(new MenuItem(LR.GetString("LR_CYCLE"), OnClick(WorkListMenuItemSelections.Cycle)));
        }

        private bool IsTeachingFolder(IWorkListItem arg)
        {
            var item = arg as TeachingFileStudy;
            return item != null && item.IsFolder;
        }

        private void AddImport(ContextMenu popupMenu, IEnumerable<IWorkListItem> selectedItems)
        {
            // Import requires every item to be a study on CD. Because All is true for an empty
            // sequence, an empty selection with import permission also gets the entry.
            if(selectedItems.All(IsOnCD) && authorizer.IsAuthorized("ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.IMPORT"))
            {
                popupMenu.MenuItems.Add(new MenuItem(LR.GetString("LR_IMPORT"), OnClick(WorkListMenuItemSelections.Import)));
            }
        }

        private bool IsOnCD(IWorkListItem arg)
        {
            var item = arg as PacsStudy;
            return item != null && item.StudyIsOnCD;
        }

        private void AddMultiStudyKeywords(ContextMenu popupMenu, IList<IWorkListItem> selectedItems)
        {
            // At least two items are needed. AddSingleStudyKeywords handles exactly one item, so
            // at most one of the two keyword entries appears.
            if(selectedItems.Count <= 1)
            {
                return;
            }

            foreach(IWorkListItem item in selectedItems)
            {
                var study = item as PacsStudy;

                // Any item that is not a study, or is remote, RIS-only, unauthorized or a teaching
                // file, aborts the whole submenu.
                if(study == null || study.IsRemote || study.IsRisOnly || !authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE", study.GlobalStudyId))
                    return;

                var teachingFileStudy = study as TeachingFileStudy;
                if(teachingFileStudy != null)
                    return;
            }

            var keywordMenuItem = new MenuItem(LR.GetString("LR_ASSIGN_KEYWORD_TO_STUDY"));

            // The keyword list is fetched each time the menu is built, and each child item passes
            // its keyword text as the callback data.
            foreach(string keyword in keywordsService.GetKeywordsList())
            {
                keywordMenuItem.MenuItems.Add(new MenuItem(keyword, OnClick(WorkListMenuItemSelections.AssignOne, keyword)));
            }

            // The separator before Edit appears only if at least one keyword was added, because
            // AddSeparator checks the submenu's own count.
            AddSeparator(keywordMenuItem);
            keywordMenuItem.MenuItems.Add(new MenuItem(LR.GetString("LR_EDIT") + "...", OnClick(WorkListMenuItemSelections.KeywordEdit)));

            popupMenu.MenuItems.Add(keywordMenuItem);
        }

        private void AddSingleStudyKeywords(ContextMenu popupMenu, IList<IWorkListItem> selectedPacsStudies)
        {
            if(selectedPacsStudies.Count != 1)
                return;

            var study = selectedPacsStudies[0] as PacsStudy;
            if(study == null || study.IsRemote || study.IsRisOnly)
                return;

            // Teaching file studies, folder or not, get no keywords entry.
            var isTeachingFolder = study as TeachingFileStudy;
            if(isTeachingFolder == null)
            {
                GlobalStudyId gstudyid = study.GlobalStudyId;
                if (authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE", gstudyid))
                {
                    popupMenu.MenuItems.Add(new MenuItem(LR.GetString("LR_KEYWORDS"), OnClick(WorkListMenuItemSelections.Keyword)));
                }
            }
        }

        private void AddShare(ContextMenu popupMenu, IList<IWorkListItem> selectedItems)
        {
            if(selectedItems.Count != 1)
                return;

            var study = selectedItems[0] as PacsStudy;
            if(study == null || study.StudyIsOnCD || study.IsRisOnly)
                return;

            // Unlike the keywords entries, a teaching file study that is not a folder can still be
            // shared, and remote studies are not excluded here.
            var isTeachingFolder = study as TeachingFileStudy;
            if(isTeachingFolder != null && isTeachingFolder.IsFolder)
                return;

            // Sharing also depends on the application being connected to messaging and on the
            // instant messaging permission.
            if(ApplicationConfiguration.Current.ConnectedToMessaging && authorizer.IsAuthorized("ZENLADEX.PACS_CLIENT.MESSAGING.INSTANT_MESSAGING"))
            {
                popupMenu.MenuItems.Add(new MenuItem(LR.GetString("LR_SHARE") + "...", OnClick(WorkListMenuItemSelections.Share)));
            }
        }

        private void AddRemove(ContextMenu popupMenu, IList<IWorkListItem> selectedItems, WorkListTypes worklistType)
        {
            if(selectedItems.Count == 0)
                return;

            // Scheduled worklists need the remove permission. Other worklist types show Remove and
            // Remove all for any non-empty selection.
            if(worklistType.IsScheduled() && !authorizer.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.REMOVE_STUDIES"))
                return;

            AddSeparator(popupMenu);
            var removeMenuItem = new MenuItem(LR.GetString("LR_REMOVE"), OnClick(WorkListMenuItemSelections.Remove));
            popupMenu.MenuItems.Add(removeMenuItem);

            var removeAllSelectedMenuItem = new MenuItem(LR.GetString("LR_REMOVE_ALL"), OnClick(WorkListMenuItemSelections.RemoveAll));
            popupMenu.MenuItems.Add(removeAllSelectedMenuItem);
        }

        private void AddOpenText(ContextMenu popupMenu, IList<IWorkListItem> selectedItems)
        {
            // Only a single selected item gets Open text. A non-PacsStudy item, such as a report,
            // skips the study checks and needs only the text area permission.
            if(selectedItems.Count == 1)
            {
                PacsStudy pacsStudy = selectedItems.First() as PacsStudy;
                if(pacsStudy != null)
                {
                    if(pacsStudy.IsRemote || FailedVerification(pacsStudy))
                        return;
                }

                if(authorizer.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.ENABLE"))
                {
                    popupMenu.MenuItems.Add(new MenuItem(LR.GetString("LR_OPEN_TEXT"), OnClick(WorkListMenuItemSelections.OpenText)));
                }
            }
        }

        private static bool FailedVerification(PacsStudy study)
        {
            // RIS-only and teaching file studies are never treated as failing verification.
            if(study.IsRisOnly || study is TeachingFileStudy)
                return false;

            const string name = "study.date_time_verified";
            var dateTimeVerified = study.ColumnData[name] as string;

            // A missing or empty verified timestamp counts as failed.
            if(string.IsNullOrEmpty(dateTimeVerified))
                return true;

            try
            {
                // The value must parse as an int and be non-negative to pass. "42" passes and "-1"
                // fails; "abc" or a number beyond int range throws, is logged, and is treated as
                // failed.
                var unixTimeSpan = int.Parse(dateTimeVerified);

                if(unixTimeSpan < 0)
                    return true;
            }
            catch(Exception e)
            {
                log.Error("FailedVerification: Could not parse date_time_verified value of '" + dateTimeVerified + "'. Treating as unverified.", e);
                return true;
            }

            return false;
        }
    }
}

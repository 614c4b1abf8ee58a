/*
 * Works out which actions a worklist context menu may offer, based on the current worklist's
 * selection and the user's permissions, and adds the menu items to a given ContextMenu. The
 * constructor stores its collaborators and calls SetParameters, which scans the selected items and
 * fills a set of boolean flags. AddAllMenuItems later reads those flags, so they reflect the
 * selection as it was when the helper was built. Most checks skip items that are not PacsStudy
 * instances. Several checks read flags set by earlier ones, so the call order in SetParameters
 * matters.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.WorkList;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.ListArea
{
    public partial class WorkListActionMenuHelper
    {
        #region private variables

        /// <summary>
        /// Collaborators passed to the constructor. currentWorkList supplies the selection and the
        /// worklist definition. workListContentControllers is scanned for an active QC function.
        /// authorizer answers the per-study and global permission checks.
        /// </summary>
        private readonly IWorkListContainerController workListContainerController;
        private readonly List<IWorkList> workListContentControllers;
        private readonly IWorkList currentWorkList;
        private readonly PriorityUpdater priorityUpdater;
        private readonly ILoginSessionStore authorizer;
        private readonly IPatientLinkManager patientLinkManager;

        /// <summary>
        /// Selection-size flags taken from SelectedWorkListItems.Count. Zero items leaves all three
        /// false. One item sets anySelected and isSingleSelected. Two or more set anySelected and
        /// isMultiSelected.
        /// </summary>
        private bool anySelected;
        private bool isSingleSelected;
        private bool isMultiSelected;

        /// <summary>
        /// Content flags over the selected items. Each "some" flag is true if at least one
        /// PacsStudy qualifies. allCDStudies is true only if every selected item is a PacsStudy on
        /// CD.
        /// </summary>
        private bool someCDStudies;
        private bool allCDStudies;
        private bool someExportableStudies;
        private bool someTransmittableStudies;
        private bool someRemoteStudies;
        private bool someNonCachedStudies;
        private bool someWadoStudies;
        private bool someRisOnlyExams;

        /// <summary>
        /// Results that combine the flags above with authorizer checks and decide which menu items
        /// are offered.
        /// </summary>
        private bool okToChangePriority;
        private bool okToClaim;
        private bool okToSegmentSplitAndMerge;
        private bool qcFunctionActive;

        /// <summary>
        /// True when the current worklist definition's WorkListType reports itself as RIS through
        /// IsRis.
        /// </summary>
        private bool IsRisWorklist()
        {
            return currentWorkList.WorkListDefinition.WorkListType.IsRis();
        }

        #endregion

        #region Constructor and Initialization

        public WorkListActionMenuHelper(IWorkListContainerController workListContainerController, List<IWorkList> controllers, IWorkList worklist, PriorityUpdater updater, ILoginSessionStore authorizer, IPatientLinkManager patientLinkManager)
        {
            this.workListContainerController = workListContainerController;
            this.workListContentControllers = controllers;
            this.currentWorkList = worklist;
            this.priorityUpdater = updater;
            this.authorizer = authorizer;
            this.patientLinkManager = patientLinkManager;
            SetParameters();
        }

        /// <summary>
        /// Order matters here. CheckOkToClaim reads the RIS-only, CD and remote flags.
        /// CheckForTransmittableStudies reads allCDStudies. CheckOkToSegmentSplitAndMerge reads
        /// qcFunctionActive and the CD, remote and non-cached flags. Each of these must run after
        /// the checks that set the flags it reads.
        /// </summary>
        private void SetParameters()
        {
            anySelected = currentWorkList.SelectedWorkListItems.Count > 0;
            isSingleSelected = currentWorkList.SelectedWorkListItems.Count == 1;
            isMultiSelected = currentWorkList.SelectedWorkListItems.Count > 1;

            CheckForRisOnlyExams();
            CheckForCDStudies();
            CheckForRemoteStudies();
            CheckForNonCachedStudies();
            CheckForWadoStudies();
            CheckOkToChangePriority();           
            CheckOkToClaim();
            CheckForTransmittableStudies();
            CheckForExportableStudies();
            CheckForQcFunctionActiveWorklist();
            CheckOkToSegmentSplitAndMerge();
        }

        #endregion
        #region Check methods

        /// <summary>
        /// Sets someExportableStudies if any local PacsStudy lets the user export to local media,
        /// export to remote media, or print, and stops at the first match. Remote studies never
        /// count, whatever the permissions.
        /// </summary>
        private void CheckForExportableStudies()
        {
            someExportableStudies = false;
            foreach (ZenlaDex.Framework.IWorkListItem currentWorklistItem in currentWorkList.SelectedWorkListItems)
            {
                PacsStudy study = currentWorklistItem as PacsStudy;
                if (study != null)
                {
                    GlobalStudyId globalStudyId = study.GlobalStudyId;
                    if ( ! study.IsRemote)
                    {
                        if (authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL", globalStudyId) ||
                            authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE", globalStudyId) || 
                            authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.PRINT.ENABLE", globalStudyId))
                        {
                            someExportableStudies = true;
                            return;
                        }
                    }
                }
            }
        }

        private void CheckOkToChangePriority()
        {
            okToChangePriority = false;
            // Only a single selection on a non-Test worklist can qualify. The item must be a
            // PacsStudy that is not RIS-only and has a study UID. If so, the EDIT_STUDY_PRIORITY
            // permission for that study decides the result.
            if (isSingleSelected &&
                 (currentWorkList.WorkListDefinition.WorkListType != WorkListTypes.Test))
            {
                PacsStudy study = currentWorkList.SelectedWorkListItems[0] as PacsStudy;
                if (study != null && !study.IsRisOnly)
                {
                    GlobalStudyId globalStudyId = study.GlobalStudyId;
                    if (globalStudyId != null && globalStudyId.StudyUid != null)
                    {
                        okToChangePriority = authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY", globalStudyId);
                    }
                }
            }
        }

        private void CheckOkToClaim()
        {
            // Any remote, CD or RIS-only study rules out claiming, which is why those three checks
            // must already have run.
            if (someRemoteStudies || someCDStudies || someRisOnlyExams)
            {
                okToClaim = false;
                return;
            }
            
            // Starts true only when something is selected. It turns false at the first item that
            // is not a PacsStudy, or whose study lacks SHARED_WORKFLOW permission. A PacsStudy
            // without a study UID is not checked and leaves the value as it is. Example: two
            // studies with the second unauthorized give true, then false at the second item.
            okToClaim = anySelected;

            foreach (ZenlaDex.Framework.IWorkListItem item in currentWorkList.SelectedWorkListItems)
            {
                PacsStudy study = item as PacsStudy;
                if (study != null)
                {
                    GlobalStudyId globalStudyId = study.GlobalStudyId;
                    if (globalStudyId != null && globalStudyId.StudyUid != null)
                    {
                        if (!authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.SHARED_WORKFLOW", globalStudyId))
                        {
                            okToClaim = false;
                            break;
                        }
                    }
                }
                else
                {
                    okToClaim = false;
                    break;
                }
            }
        }

        private void CheckForCDStudies()
        {
            someCDStudies = false;
            // Seeding allCDStudies with anySelected makes an empty selection report false instead
            // of true. Example: three studies, two on CD and one not, give someCDStudies true and
            // allCDStudies false. An item that is not a PacsStudy also clears allCDStudies.
            allCDStudies = anySelected;
            foreach (ZenlaDex.Framework.IWorkListItem item in currentWorkList.SelectedWorkListItems)
            {
                var study = item as PacsStudy;
                if (study != null)
                {
                    if (study.StudyIsOnCD)
                    {
                        someCDStudies = true;
                    }
                    else
                    {
                        allCDStudies = false;
                    }
                }
                else
                {
                    allCDStudies = false;
                }
            }
        }

        private void CheckForRemoteStudies()
        {
            someRemoteStudies = false;
            foreach (ZenlaDex.Framework.IWorkListItem item in currentWorkList.SelectedWorkListItems)
            {
                PacsStudy study = item as PacsStudy;
                // Items that are not PacsStudy are ignored here and in the location and RIS-only
                // checks below.
                if (study != null && study.IsRemote)
                {
                    someRemoteStudies = true;
                    break;
                }
            }
        }

        private void CheckForNonCachedStudies()
        {
            someNonCachedStudies = false;
            foreach (ZenlaDex.Framework.IWorkListItem item in currentWorkList.SelectedWorkListItems)
            {
                PacsStudy study = item as PacsStudy;
                if (study != null)
                {
                    // FullyCached, CacheAndRemote and FullyCachedFullyWeb count as cached. Every
                    // other BestLocation value, FullyWeb included, marks the selection as holding
                    // a non-cached study.
                    if ((study.BestLocation != StudyLocation.FullyCached) && (study.BestLocation != StudyLocation.CacheAndRemote) && (study.BestLocation != StudyLocation.FullyCachedFullyWeb))
                    {
                        someNonCachedStudies = true;
                        break;
                    }
                }
            }
        }

        private void CheckForWadoStudies()
        {
            someWadoStudies = false;
            foreach (ZenlaDex.Framework.IWorkListItem item in currentWorkList.SelectedWorkListItems)
            {
                PacsStudy study = item as PacsStudy;
                if (study != null)
                {
                    // Only the FullyWeb location sets this flag. FullyCachedFullyWeb does not.
                    if (study.BestLocation == StudyLocation.FullyWeb)
                    {
                        someWadoStudies = true;
                        break;
                    }
                }
            }
        }

        private void CheckForRisOnlyExams()
        {
            someRisOnlyExams = false;
            foreach (ZenlaDex.Framework.IWorkListItem item in currentWorkList.SelectedWorkListItems)
            {
                PacsStudy study = item as PacsStudy;
                // Stops at the first RIS-only PacsStudy. This flag later blocks claiming and
                // CanFixup.
                if (study != null && study.IsRisOnly)
                {
                    someRisOnlyExams = true;
                    break;
                }
            }
        }

        private void CheckForTransmittableStudies()
        {
            someTransmittableStudies = false;
            // A selection made only of CD studies cannot transmit, so the scan is skipped.
            if (allCDStudies)
            {
                return;
            }

            foreach (ZenlaDex.Framework.IWorkListItem item in currentWorkList.SelectedWorkListItems)
            {
                PacsStudy study = item as PacsStudy;
                if (study != null)
                {
                    GlobalStudyId globalStudyId = study.GlobalStudyId;
                    // A study qualifies only if it is local, not on CD, not RIS-only, and the user
                    // holds TRANSMIT for it. The first such study ends the scan.
                    if ( ! study.IsRemote && ! study.StudyIsOnCD && ! study.IsRisOnly)
                    {
                        if (authorizer.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.TRANSMIT", globalStudyId))
                        {
                            someTransmittableStudies = true;
                            return;
                        }
                    }
                }
            }
        }

        private void CheckForQcFunctionActiveWorklist()
        {
            // qcFunctionActive turns true if any worklist controller in the list has QC active,
            // not only the current one. Otherwise it keeps its initial false.
            foreach (IWorkList itWorkListContentController in workListContentControllers)
            {
                if (itWorkListContentController.QcFunctionActive)
                {
                    qcFunctionActive = true;
                    break;
                }
            }
        }

        private void CheckOkToSegmentSplitAndMerge()
        {
            okToSegmentSplitAndMerge = false;
            // Every condition must hold: no QC active anywhere, no CD, remote or non-cached study,
            // a non-Test worklist, a non-empty selection, and the global QC fixup permission.
            // RIS-only exams are not tested here.
            if (!qcFunctionActive && !someCDStudies && !someRemoteStudies &&
                    (currentWorkList.WorkListDefinition.WorkListType != WorkListTypes.Test)
                    && anySelected && ! someNonCachedStudies &&
                    authorizer.IsAuthorized("ZENLADEX.PACS_CLIENT.QC.FIXUP_SEGMENT_AND_SPLIT"))
            {
                okToSegmentSplitAndMerge = true;
            }

        }

        #endregion

        #region Utility

        private bool CanFixup()
        {
            // True only when QC is inactive and no selected study is on CD, remote, RIS-only or
            // fully web. Unlike the split and merge check, it ignores the worklist type, the
            // selection size and permissions.
            return !qcFunctionActive && !someCDStudies &&
                    !someRemoteStudies && !someRisOnlyExams && !someWadoStudies;
        }

        #endregion Utility

        /// <summary>
        /// Adds items in groups, in this order: images, structure, media, modify, assignment,
        /// worklist. The menu order follows these calls. AddChangePriorityMenuItem, for example,
        /// adds nothing unless okToChangePriority is set.
        /// </summary>
        public void AddAllMenuItems(ContextMenu popupMenu)
        {
            #region Add Images Menu Items
            // Images Menu Items
            AddExportImagesMenuItem(popupMenu);
            #endregion

            #region Structure Menu Items
            // Structure Menu Items
            AddFixupMenuItem(popupMenu);
            AddQuickFixupMenuItem(popupMenu);
            AddSegmentMenuItem(popupMenu);
            AddSplitMenuItem(popupMenu);
            AddMergeMenuItem(popupMenu);
            AddLinkMenuItem(popupMenu);
            AddDetachMenuItem(popupMenu);
            #endregion

            #region Media Menu Items
            // Media Menu Items
            AddTransmitMenuItem(popupMenu);
            AddImportMenuItem(popupMenu);

            #endregion

            #region Modify Menu Items
            // Modify Menu Items
            AddChangePriorityMenuItem(popupMenu);
            AddDeleteMenuItem(popupMenu);

            #endregion

            #region Assignment Menu Items
            // Assignment Menu Items
            AddClaimMenuItem(popupMenu);
            AddUnclaimMenuItem(popupMenu);
            #endregion

            #region Worklist Menu Items
            // Worklist Menu Items
            AddExportWorklistMenuItem(popupMenu);
            AddImportWorklistMenuItem(popupMenu);


            #endregion
        }

        #region Change Priority

        private void AddChangePriorityMenuItem(ContextMenu popupMenu)
        {
            if (okToChangePriority)
            {
                // okToChangePriority requires exactly one selected PacsStudy, so this list holds
                // one study. The priorityUpdater is attached before the menu item is taken and
                // added.
                UpdateStudyPriority changePriorityMenuItem = new UpdateStudyPriority(currentWorkList.SelectedWorkListItems.OfType<PacsStudy>().ToList())
                {
                    UpdatePriority = priorityUpdater
                };
                popupMenu.MenuItems.Add(changePriorityMenuItem.UpdateMenuItem);
            }
        }

        #endregion
    }
}

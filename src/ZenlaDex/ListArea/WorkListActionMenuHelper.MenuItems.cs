/*
 * Adds the entries of a work list's action menu to a context menu, one method per entry. Each
 * method reads flags and state held by this helper (the selection counts, what kinds of studies
 * are selected, okToClaim). Where an action needs a right, it also asks the authorizer about the
 * logged-in session. If the entry is allowed, it appends an item that runs the matching handler on
 * currentWorkList. The flags are read when each method runs, so they must already describe the
 * current selection.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.ListArea
{
    /// <summary>
    /// The menu items of the work list action menu: each is added only when the flags computed from
    /// the selection allow it, and runs the matching handler of the current work list.
    /// </summary>
    public partial class WorkListActionMenuHelper
    {
        /// <summary>
        /// The caption is looked up by resource key, so it follows the user's language. Items are
        /// appended at the end, so the order in which the Add methods are called is the order of
        /// the menu.
        /// </summary>
        private static void AddMenuItem(ContextMenu popupMenu, string lrKey, EventHandler onClick)
        {
            popupMenu.MenuItems.Add(new MenuItem(LR.GetString(lrKey), onClick));
        }

        #region Images

        private void AddExportImagesMenuItem(ContextMenu popupMenu)
        {
            if (someExportableStudies)
            {
                AddMenuItem(popupMenu, "LR_EXPORT_IMAGES", currentWorkList.exportMenuItem_Click);
            }
        }

        #endregion

        #region Structure

        private void AddFixupMenuItem(ContextMenu popupMenu)
        {
            // Fix-up needs exactly one selected item and the segment/split/merge fix-up right.
            // Quick fix-up below takes any selection and has its own right. Both also need
            // CanFixup to pass.
            if (isSingleSelected && CanFixup() &&
                authorizer.IsAuthorized(LoginSessionManager.ZENLADEX_PACS_CLIENT_QC_FIXUP_SEGMENT_AND_SPLIT_MERGE))
            {
                AddMenuItem(popupMenu, "LR_FIXUP", currentWorkList.fixupMenuItem_Click);
            }
        }

        private void AddQuickFixupMenuItem(ContextMenu popupMenu)
        {
            if (anySelected && CanFixup() &&
                authorizer.IsAuthorized(LoginSessionManager.ZENLADEX_PACS_CLIENT_QC_QUICK_FIX))
            {
                AddMenuItem(popupMenu, "LR_QUICK_FIXUP", currentWorkList.quickFixupMenuItem_Click);
            }
        }

        private void AddSegmentMenuItem(ContextMenu popupMenu)
        {
            // Segment and split act on a single selected study and merge on several. All three
            // share the okToSegmentSplitAndMerge flag.
            if (okToSegmentSplitAndMerge && isSingleSelected)
            {
                AddMenuItem(popupMenu, "LR_SEGMENT", currentWorkList.segmentMenuItem_Click);
            }
        }

        private void AddSplitMenuItem(ContextMenu popupMenu)
        {
            if (okToSegmentSplitAndMerge && isSingleSelected)
            {
                AddMenuItem(popupMenu, "LR_SPLIT", currentWorkList.splitMenuItem_Click);
            }
        }

        private void AddMergeMenuItem(ContextMenu popupMenu)
        {
            if (okToSegmentSplitAndMerge && isMultiSelected)
            {
                AddMenuItem(popupMenu, "LR_MERGE", currentWorkList.mergeMenuItem_Click);
            }
        }

        private void AddLinkMenuItem(ContextMenu popupMenu)
        {
            // OfType keeps only the selected items that are PacsStudy, so only those are judged by
            // the patient link manager. Link needs several selected items and detach needs at
            // least one. Both use the link-patients right.
            if (isMultiSelected && authorizer.IsAuthorized(LoginSessionManager.ZENLADEX_PACS_CLIENT_LINK_PATIENTS) &&
                patientLinkManager.CanStudiesBeLinked(currentWorkList.SelectedWorkListItems.OfType<PacsStudy>().ToList()))
            {
                AddMenuItem(popupMenu, "LR_LINK_PATIENTS", currentWorkList.linkPatientsMenuItem_Click);
            }
        }

        private void AddDetachMenuItem(ContextMenu popupMenu)
        {
            if (anySelected && authorizer.IsAuthorized(LoginSessionManager.ZENLADEX_PACS_CLIENT_LINK_PATIENTS) &&
                patientLinkManager.CanStudiesBeDetached(currentWorkList.SelectedWorkListItems.OfType<PacsStudy>().ToList()))
            {
                AddMenuItem(popupMenu, "LR_DETACH_PATIENTS", currentWorkList.detachPatientLinksMenuItem_Click);
            }
        }

        #endregion

        #region Media

        private void AddTransmitMenuItem(ContextMenu popupMenu)
        {
            if (someTransmittableStudies)
            {
                AddMenuItem(popupMenu, "LR_TRANSMIT", currentWorkList.transmitMenuItem_Click);
            }
        }

        private void AddImportMenuItem(ContextMenu popupMenu)
        {
            // Import needs some CD studies in the selection and the external media import right.
            if (someCDStudies && authorizer.IsAuthorized(LoginSessionManager.ZENLADEX_PACS_CLIENT_EXTERNAL_MEDIA_IMPORT))
            {
                AddMenuItem(popupMenu, "LR_IMPORT", currentWorkList.importMenuItem_Click);
            }
        }

        #endregion

        #region Modify

        private void AddDeleteMenuItem(ContextMenu popupMenu)
        {
            // Delete is withheld if any selected study is remote, on CD, or a RIS-only exam, even
            // when the other selected studies could be deleted.
            if (anySelected && !someRemoteStudies && !someCDStudies && !someRisOnlyExams &&
                authorizer.IsAuthorized(LoginSessionManager.ZENLADEX_PACS_CLIENT_DELETE_STUDY))
            {
                AddMenuItem(popupMenu, "LR_DELETE_STUDY", currentWorkList.deleteStudyMenuItem_Click);
            }
        }

        #endregion

        #region Assignment

        private void AddClaimMenuItem(ContextMenu popupMenu)
        {
            if (okToClaim)
            {
                AddMenuItem(popupMenu, "LR_CLAIM", currentWorkList.claimMenuItem_Click);
            }
        }

        /// <summary>
        /// Unclaim is gated by the same okToClaim flag as claim, so the two items appear together
        /// or not at all.
        /// </summary>
        private void AddUnclaimMenuItem(ContextMenu popupMenu)
        {
            if (okToClaim)
            {
                AddMenuItem(popupMenu, "LR_UNCLAIM", currentWorkList.unclaimMenuItem_Click);
            }
        }

        #endregion

        #region Worklist

        private void AddExportWorklistMenuItem(ContextMenu popupMenu)
        {
            // Export of the work list is left out for RIS work lists.
            if (!IsRisWorklist())
            {
                AddMenuItem(popupMenu, "LR_EXPORT_WORKLIST", currentWorkList.exportWorklistMenuItem_Click);
            }
        }

        /// <summary>
        /// Import of work lists is added with no condition, whatever the selection or the kind of
        /// work list.
        /// </summary>
        private void AddImportWorklistMenuItem(ContextMenu popupMenu)
        {
            AddMenuItem(popupMenu, "LR_IMPORT_WORKLISTS", currentWorkList.importWorklistMenuItem_Click);
        }

        #endregion
    }
}

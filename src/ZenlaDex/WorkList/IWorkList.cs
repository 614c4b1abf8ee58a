using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Enterprise;
using ZenlaDex.Expander;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.WorkList
{
    /// <summary>
    /// Several members take or return untyped ArrayLists whose elements must be cast by the caller.
    /// </summary>
    public interface IWorkList : IFinder
    {
        Control ComponentContainer { get; set; }
        XPanderWorklist XpanderWorklist { get; set; }

        WorkListControllerTypes WorkListControllerType { get; set; }

        WorkListMetaData WorkListDefinition { get; set; }

        bool AutoCycled { get; set; }

        /// <summary>
        /// When iterating while the selection may change, use GetCurrentDataItems, which is
        /// documented to return a copy.
        /// </summary>
        List<IWorkListItem> SelectedWorkListItems { get; }
        DateTime LastUpdated { get; set; }
        bool EnableRefresh { get; }
        bool QcFunctionActive { get; }
        ArrayList QueryCommands { get; }
        bool AllowColumnCustomize { get; set; }

        bool ConfiguringSimpleSearch { get; set; }
        bool AllowStaticStudies { get; }
        void Show(bool show);
        /// <summary>
        /// Queries the server; the overload with updateLocalOnly set to true refreshes without
        /// going to the server.
        /// </summary>
        bool DoQuery(WorkListMetaData worklistMetaData);


        /// <summary>
        /// Method to force an update of the worklist without going to the server
        /// </summary>
        bool DoQuery(WorkListMetaData worklistMetaData, bool updateLocalOnly);

        void DoEmergencyQuery(string emergencyReason);

        void SelectAll();

        void DiscardAsyncQueryResults();

        /// <summary>
        /// Three adjacent bool flags are easy to swap; pass them as named arguments at call sites.
        /// </summary>
        ArrayList AddResultsToWorkList(ArrayList workListItems, bool clearWorklist, bool replaceExisting, bool addIfNotFound);

        /// <summary>
        /// Resturns a copy of the list of the selected work list items
        /// </summary>
        List<IWorkListItem> GetCurrentDataItems();

        /// <summary>
        /// valueToSet is object, so a value of the wrong type for the chosen attribute surfaces
        /// only at run time.
        /// </summary>
        bool UpdateStudyAttribute(IWorkListItem item, StudyUpdateAttributes attribute, object valueToSet);

        void BarcodeStart();
        void OpenText();
        void OpenImage();
        void CloseColumnSelector();
        bool HasCriteria();
        void RemoveAllItems();
        /// <summary>
        /// A plain int argument always binds to SelectRow(int rowNumber), never to the
        /// GlobalStudyId overload.
        /// </summary>
        int SelectRow(GlobalStudyId gsid);
        int SelectRow(int rowNumber);

        void HandleMenuItemSelection(WorkListMenuItemSelections menuItemSelection);

        /// <summary>
        /// Update all items in the worklist that match a priority constraint
        /// </summary>
        void RefreshPriorityConstrainedWorkListStudies(List<IWorkListItem> items, StudyUpdateAttributes attribute, Object valule);

        /// <summary>
        /// Update all items in the patients list with the given grouping state
        /// </summary>
        void UpdatePriorityGroupingState(PriorityGroupingState newState);

        /// <summary>
        /// Update the grouping rules for the given worklist
        /// </summary>
        void UpdatePriorityGroupingRules(List<WorklistPriorityGroupingRule> rules);

        /// <summary>
        /// Update the Personal Cycle Worklist state
        /// </summary>
        void UpdatePersonalCycleWorklistState(bool activateFirstPatient);

        List<IWorkListItem> GetWorklistItems(List<WorklistPriorityGroupingRule> rules, GetWorklistFlags selectFlag);

        void ShutDown();

        /// <summary>
        /// Re-sorts the worklist
        /// </summary>
        void SortGrid();

        /// <summary>
        /// Refreshes the grid data without re-querying
        /// </summary>
        void RefreshGridData();

        /// <summary>
        /// Adds the list of static studies to the worklist if they don't already exist.
        /// </summary>
        /// <param name="studies"></param>
        void AddStaticStudies(List<PacsStudy> studies);

        /// <summary>
        /// Updates UI when the columns are changed.
        /// </summary>
        void ColumnsChanged();

        #region Event handlers

        /// <summary>
        /// These handlers are public members of the contract, so any holder of an IWorkList can
        /// trigger the same actions as the menus; sender and e follow the EventHandler shape.
        /// </summary>
        void exportMenuItem_Click(object sender, EventArgs e);
        void importMenuItem_Click(object sender, EventArgs e);

        void fixupMenuItem_Click(object sender, EventArgs e);
        void quickFixupMenuItem_Click(object sender, EventArgs e);
        void segmentMenuItem_Click(object sender, EventArgs e);
        void splitMenuItem_Click(object sender, EventArgs e);
        void mergeMenuItem_Click(object sender, EventArgs e);

        void templateMenuItem_Click(object sender, EventArgs e);
        void transmitMenuItem_Click(object sender, EventArgs e);


        void linkPatientsMenuItem_Click(object sender, EventArgs e);
        void detachPatientLinksMenuItem_Click(object sender, EventArgs e);

        void deleteStudyMenuItem_Click(object sender, EventArgs e);
        void claimMenuItem_Click(object sender, EventArgs e);
        void unclaimMenuItem_Click(object sender, EventArgs e);

        void exportWorklistMenuItem_Click(object sender, EventArgs e);
        void importWorklistMenuItem_Click(object sender, EventArgs e);
        #endregion
    }
}

using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using System.Collections;

namespace ZenlaDex.Scripting
{
    public interface IScriptListArea
    {
        void RefreshWorkLists();

        void ResetSearchCriteria();

        /// <summary>
        /// Takes the same attributeClass and attributeName pair as SortWorkList, so one column
        /// naming serves both.
        /// </summary>
        string GetValueFromWorkList(string attributeClass, string attributeName);
        
        /// <summary>
        /// Returns one item, whereas GetSelectedItemsInActiveWorklist and
        /// GetAllItemsInActiveWorklist return ArrayLists of IWorkListItem that must be cast.
        /// </summary>
        IWorkListItem GetWorkListItem();

        void SortWorkList(string attributeClass, string attributeName, WorkListSortDirections sortDirection);

        void ClearSearchWorkList();

        void AddToSearchWorkListWithStudyUid(string studyUid);

        void AddToSearchWorkListWithPidAcn(string patientId, string accessionNumber);

        void AddToSearchWorkListWithGlobalPidAcn(string globalPatientId, string accessionNumber);

        void AddToSearchWorkListWithAcn(string accessionNumber);

        /// <summary>
        /// searchType is free text, so an unknown name is not caught by the compiler.
        /// </summary>
        void ChangeToSearchType(string searchType);

        void AddToSearchWorkListWithConstraintString(string constraint);

        void DisplayWorkList();

        string GetSearchWorkListConstraint();

        int SelectAllInSearchWorkList();

        int SelectAllInActiveWorkList();

        /// <summary>
        /// Acts on the current selection, so select rows first, for example with
        /// SelectAllInSearchWorkList.
        /// </summary>
        void LinkSelectedPatientsInSearchWorkList();

        void LinkSelectedPatientsInActiveWorkList();

        // Use this method when you do not care about sorting
        void ActivateWorkList(WorkListControllerTypes workList);

        // Use this method to sort the worklist after it becomes active
        void ActivateWorkList(string workListName);

        /// <summary>
        /// Turns relevance on/off programmatically - did not move this functionality up to the IWorkList object
        /// because it was a precedent I didn't want to set because there are relevance rules in all worklists
        /// but yet it is a 4G property, not a per list property
        /// </summary>
        /// <param name="onOrOff"></param>
        void SetRelevance(bool onOrOff);

        /// <summary>
        /// Returns a boolean if the item was selected - 0 based indexing
        /// </summary>
        /// <param name="rowNumber"></param>
        bool SelectWorklistItem(int rowNumber);

        /// <summary>
        /// Return a boolean as to whether the item was selected.
        /// </summary>
        /// <param name="studyUid"></param>
        bool SelectWorklistItem(string studyUid);

        /// <summary>
        /// Return a boolean as to whether the item was selected.
        /// </summary>
        /// <param name="patientId"></param>
        /// <param name="accessionNumber"></param>
        bool SelectWorklistItem(string patientId, string accessionNumber);

        /// <summary>
        /// In order to replicate UI GUI behavior with script calls, you can replicate GUI menu clicks that are exposed
        /// to the user by using this method, all that is required is prior setup, i.e. select a study to make the menu active
        /// </summary>
        /// <param name="menuItemSelection"></param>
        void HandleMenuItemSelection(WorkListMenuItemSelections menuItemSelection);

        /// <summary>
        /// return collection of IWorklistItem
        /// </summary>
        ArrayList GetSelectedItemsInActiveWorklist();

        void QuickFixup();

        /// <summary>
        /// returns a collection of IWorkListItems in a worklist (all of them)
        /// </summary>
        ArrayList GetAllItemsInActiveWorklist();
    }
}

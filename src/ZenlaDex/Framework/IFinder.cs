/*
 * Declares worklist finder operations. These cover current and default sort columns; running,
 * refreshing and stopping queries; and reading values and items from the worklist. They also build
 * up, select or clear a search worklist by study UID, accession number, patient ids or a
 * constraint string.
 */
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Scripting;
using ZenlaDex.WorkListConstraints;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Finder interface for querying and manipulating worklists.
	/// </summary>
	public interface IFinder
	{
		SortColumns SortColumns
		{ get; set; }

		SortColumns DefaultSortColumns
		{ get; set; }

		void CycleWorkList();

		void RefreshQuery();

		bool StopQuery();

		void RemoveItem(IWorkListItem item);

		void DoQuery(string criteria);

		/// <summary>
		/// Values are addressed by attribute class and name, the same pair that SortWorkList takes.
		/// </summary>
		string GetValueFromWorkList(string attributeClass, string attributeName);

		IWorkListItem GetWorkListItem();

		void AddToSearchWorkListWithStudyUid(string studyUid);

		void AddToSearchWorkListWithAcn(string accessionNumber);

		void ChangeToSearchType(SearchTypes searchType);

		void AddToSearchWorkListWithPidAcn(string patientId, string accessionNumber);

		void AddToSearchWorkListWithGlobalPidAcn(string globalPid, string accessionNumber);

		void AddToSearchWorkListWithConstraintString(string constraint);

		string GetSearchWorkListConstraint();

		void SelectAllInSearchWorkList();

		void ClearSearchWorkList();

		void ResetSearchCriteria();

		void SortWorkList(string attributeClass, string attributeName, WorkListSortDirections sortDirection);
	}
}

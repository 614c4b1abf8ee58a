/*
 * Declares the model of worklist priority grouping rules. It covers default setup, export to and
 * import from XML files, a duplicate-name check for imports, and reloading, updating, inserting
 * and deleting single rules. It also copies, adds, imports and extracts rule rows between worklist
 * and scheduled worklist metadata. DefaultRules and Rules are read-only list properties.
 */
using ZenlaDex.Pacs.Data;
using System.Collections.Generic;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Model for the worklist priority grouping rules.
	/// </summary>
	public interface IPriorityGroupingRulesModel
	{
		bool SetupDefaultPriorityGroupingRules();

		bool ExportRulesXmlToFile(List<WorklistPriorityGroupingRule> rules, string filename);

		List<WorklistPriorityGroupingRule> GetRulesXmlFromFile(string filename);

		/// <summary>
		/// Checks a list of rules meant for import, the same list type that ImportRules takes.
		/// </summary>
		bool DuplicateNameExists(List<WorklistPriorityGroupingRule> importRules);

		bool ImportRules(List<WorklistPriorityGroupingRule> rules);

		List<WorklistPriorityGroupingRule> DefaultRules
		{ get; }

		List<WorklistPriorityGroupingRule> Rules
		{ get; }

		void ReloadRules();

		bool UpdateRule(WorklistPriorityGroupingRule rule);

		/// <summary>
		/// The rule is passed by ref, so the implementation may hand back a different instance
		/// through the caller's variable.
		/// </summary>
		bool InsertRule(ref WorklistPriorityGroupingRule rule);

		bool DeleteRule(WorklistPriorityGroupingRule rule);

		void UpdateScheduledWorkListLibraryMetaDataData(long listRef, List<WorklistPriorityGroupingRule> priorityRules, ScheduledWorkListLibraryMetaDataData data);

		void UpdateWorkListMetaDataData(long listRef, List<WorklistPriorityGroupingRule> priorityRules, WorkListMetaDataData data);

		void CopyWorkListMetaDataData(long listRef, WorkListMetaDataData dataToCopy, WorkListMetaDataData copiedData);

		void CopyScheduleWorkListMetaDataData(long listRef, ScheduledWorkListLibraryMetaDataData dataToCopy, ScheduledWorkListLibraryMetaDataData copiedData);

		void AddRuleRows(WorkListMetaDataData worklistToSave, WorkListMetaDataData data);

		void AddRuleSetRows(WorkListMetaDataData worklistToSave, WorkListMetaDataData data);

		void ImportRuleRows(WorkListMetaDataData source, WorkListMetaDataData dest);

		void ImportRuleSetRows(WorkListMetaDataData source, WorkListMetaDataData dest);

		void ExtractRules(long listRef, object worklistMetaDataData, List<WorklistPriorityGroupingRule> workListPriorityGroupingRules);

		List<WorklistPriorityGroupingRule> BuildRules(bool addDefaultRules, WorkListMetaData metaData);
	}
}

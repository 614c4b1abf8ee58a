// Stand-in for the application server's work list service (WorkListWebService.asmx): the work lists' priority grouping
// rules that the rule editor saves, in data/prioritygroupingrules.xml. A new rule gets the next rule ref; a changed or
// deleted rule is found by its ref.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class WorkListServiceHandler
	{
		/// <summary>
		/// Keeps a new rule with the next rule ref (and a uid when it brings none); the rule as kept.
		/// </summary>
		public WorklistPriorityGroupingRule InsertPriorityGroupingRule(WorklistPriorityGroupingRule rule)
		{
			lock (data.SyncRoot)
			{
				List<WorklistPriorityGroupingRule> rules = GetAllPriorityGroupingRules();
				rule.RuleRef = rules.Select(r => r.RuleRef).Where(r => r > 0).DefaultIfEmpty(0).Max() + 1;
				rule.RuleUid = rule.RuleUid ?? Guid.NewGuid().ToString();
				rule.LastModified = DateTime.Now;
				rules.Add(rule);
				WriteRules(rules);
				return rule;
			}
		}

		/// <summary>
		/// Replaces the rule of the same ref; the number of rules changed.
		/// </summary>
		public int UpdatePriorityGroupingRule(WorklistPriorityGroupingRule rule)
		{
			lock (data.SyncRoot)
			{
				List<WorklistPriorityGroupingRule> rules = GetAllPriorityGroupingRules();
				int index = rules.FindIndex(r => r.RuleRef == rule.RuleRef);
				if (index < 0)
					return 0;
				rule.LastModified = DateTime.Now;
				rules[index] = rule;
				WriteRules(rules);
				return 1;
			}
		}

		/// <summary>
		/// Removes the rule of the same ref; the number of rules removed.
		/// </summary>
		public int DeletePriorityGroupingRule(WorklistPriorityGroupingRule rule)
		{
			lock (data.SyncRoot)
			{
				List<WorklistPriorityGroupingRule> rules = GetAllPriorityGroupingRules();
				int removed = rules.RemoveAll(r => r.RuleRef == rule.RuleRef);
				if (removed > 0)
					WriteRules(rules);
				return removed;
			}
		}

		/// <summary>
		/// Keeps each rule of an imported file as a new rule.
		/// </summary>
		public bool ImportPriorityGroupingRules(List<WorklistPriorityGroupingRule> rules)
		{
			lock (data.SyncRoot)
				foreach (WorklistPriorityGroupingRule rule in rules ?? new List<WorklistPriorityGroupingRule>())
					InsertPriorityGroupingRule(rule);
			return true;
		}

		private void WriteRules(List<WorklistPriorityGroupingRule> rules)
		{
			var written = new XDocument();
			using (var writer = written.CreateWriter())
				new XmlSerializer(typeof(List<WorklistPriorityGroupingRule>)).Serialize(writer, rules);
			data["prioritygroupingrules"].Root.ReplaceWith(written.Root);
			data.Save("prioritygroupingrules");
		}
	}
}

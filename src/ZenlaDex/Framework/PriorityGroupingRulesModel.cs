/*
 * Loads, caches and saves the rules that color and group worklist entries, through an async work
 * list service, and copies those rules between typed DataSets that hold the metadata for worklists
 * and scheduled worklists. The full rule list is fetched lazily on first use and cached until
 * ReloadRules swaps in a fresh Lazy. Insert, update and delete go straight to the service and do
 * not refresh that cache, so callers must call ReloadRules to see their changes in Rules or
 * DefaultRules. The DataSet helpers keep two tables in step: PriorityRuleSet links a list to rule
 * refs with a rank, and PriorityRules holds each rule's body. BuildRules and ExtractRules join
 * those tables back into rule objects.
 */
using ZenlaDex.LanguageResources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;


namespace ZenlaDex.Framework
{
    public class PriorityGroupingRulesModel : IPriorityGroupingRulesModel
    {
        /// <summary>
        /// Shared instance built on first access from the current application configuration and a
        /// new service. The Lazy uses its default thread-safe mode, so concurrent first calls still
        /// create one model.
        /// </summary>
        public static IPriorityGroupingRulesModel Instance { get { return instance.Value; } }
        /// <summary>
        /// A negative RuleRef is what DefaultRules selects on, so the stat rule made below counts
        /// as a default rule.
        /// </summary>
        public const int STAT_RULE_REF = -1000;

        private readonly IWorkListConfiguration workListConfiguration;
        private readonly Services.IAsyncWorkListService workListService;
        private static readonly Lazy<IPriorityGroupingRulesModel> instance = new Lazy<IPriorityGroupingRulesModel>(() =>
            new PriorityGroupingRulesModel(ApplicationConfiguration.Current, new Services.AsyncWorkListService()));
        /// <summary>
        /// Replaced, not cleared, by ReloadRules. Each new Lazy defers the service call until Value
        /// is first read.
        /// </summary>
        private Lazy<List<WorklistPriorityGroupingRule>> allRules;

        public PriorityGroupingRulesModel(IWorkListConfiguration workListConfiguration, Services.IAsyncWorkListService workListService)
        {
            this.workListConfiguration = workListConfiguration;
            this.workListService = workListService;

            // Runs before any member can read allRules, so the field is never null. No service
            // call happens here, only the deferred one.
            ReloadRules();
        }

        /// <summary>
        /// Builds the built-in stat rule and inserts it through InsertRule, returning that call's
        /// result. RuleText holds the serialized query items and a readable constraint text that
        /// together match studies with HIGH priority and status N.
        /// </summary>
        public bool SetupDefaultPriorityGroupingRules()
        {
            WorklistPriorityGroupingRule statRule = new WorklistPriorityGroupingRule();
            statRule.RuleRef = STAT_RULE_REF;
            statRule.Name = LR.GetString("LR_STAT_WORKLIST_NOTIFIER");
            statRule.Description = LR.GetString("LR_STAT_DESCRIPTION");
            statRule.RuleText = "<?xml version=\"1.0\" encoding=\"utf-16\"?><WorklistPriorityGroupingRuleConstraints><SerializedConstraints>&lt;?xml version=\"1.0\" encoding=\"utf-8\"?&gt;&lt;QueryContentData&gt;&lt;QueryData&gt;&lt;AttributeMessageIdentifier&gt;LR_PRIORITY&lt;/AttributeMessageIdentifier&gt;&lt;QueryItem&gt;&lt;attributeClass&gt;study&lt;/attributeClass&gt;&lt;attributeName&gt;study_priority_id&lt;/attributeName&gt;&lt;matchType&gt;ExactMatch&lt;/matchType&gt;&lt;operatorType&gt;isOperator&lt;/operatorType&gt;&lt;valueText /&gt;&lt;attributeInputType&gt;ComboBox&lt;/attributeInputType&gt;&lt;attributeDataType&gt;string&lt;/attributeDataType&gt;&lt;comboText&gt;HIGH&lt;/comboText&gt;&lt;caseSensitive&gt;false&lt;/caseSensitive&gt;&lt;IsNegativeSearch&gt;false&lt;/IsNegativeSearch&gt;&lt;/QueryItem&gt;&lt;OrSplit&gt;false&lt;/OrSplit&gt;&lt;/QueryData&gt;&lt;QueryData&gt;&lt;AttributeMessageIdentifier&gt;LR_STATUS&lt;/AttributeMessageIdentifier&gt;&lt;QueryItem&gt;&lt;attributeClass&gt;study&lt;/attributeClass&gt;&lt;attributeName&gt;status&lt;/attributeName&gt;&lt;matchType&gt;ExactMatchNoCase&lt;/matchType&gt;&lt;operatorType&gt;isOperator&lt;/operatorType&gt;&lt;valueText /&gt;&lt;attributeInputType&gt;ComboBox&lt;/attributeInputType&gt;&lt;attributeDataType&gt;string&lt;/attributeDataType&gt;&lt;comboText&gt;N&lt;/comboText&gt;&lt;caseSensitive&gt;true&lt;/caseSensitive&gt;&lt;IsNegativeSearch&gt;false&lt;/IsNegativeSearch&gt;&lt;/QueryItem&gt;&lt;OrSplit&gt;false&lt;/OrSplit&gt;&lt;/QueryData&gt;&lt;/QueryContentData&gt;</SerializedConstraints><Constraints>(((study.study_priority_id = \"HIGH\")) AND ((study.status = \"N\")))</Constraints></WorklistPriorityGroupingRuleConstraints>";
            // Colors are stored as ARGB integers. UpdateWorkListMetaDataData and AddRuleRows copy
            // them into rows as plain ints.
            statRule.BackColor = System.Drawing.Color.Red.ToArgb();
            statRule.ForeColor = System.Drawing.Color.White.ToArgb();
            statRule.RuleUid = "STAT!";
            statRule.SearchType = SearchTypes.Pacs;
            return InsertRule(ref statRule);

        }

        /// <summary>
        /// Writes the whole list as one XML document. StreamWriter overwrites an existing file. Any
        /// failure, from opening the file to serializing, is logged and reported as false rather
        /// than thrown.
        /// </summary>
        public bool ExportRulesXmlToFile(List<WorklistPriorityGroupingRule> rules, string filename)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<WorklistPriorityGroupingRule>));
                using (System.IO.TextWriter writer = new System.IO.StreamWriter(filename))
                {
                    serializer.Serialize(writer, rules);
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "ExportRulesXmlToFile: A problem was reported while exporting rules.", true, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads a file written by ExportRulesXmlToFile, using the same list type for the
        /// serializer so the root element matches.
        /// </summary>
        public List<WorklistPriorityGroupingRule> GetRulesXmlFromFile(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<WorklistPriorityGroupingRule>));
            // The reader is in a using block, so the file is closed even if deserialization
            // throws. Exceptions are not caught here, unlike in the export
            // method.
            using (System.IO.TextReader reader = new System.IO.StreamReader(filename))
            {
                List<WorklistPriorityGroupingRule> result = (List<WorklistPriorityGroupingRule>)serializer.Deserialize(reader);
                reader.Close();
                return result;
            }
        }

        /// <summary>
        /// Compares against the cached rule list, which triggers the service fetch if it has not
        /// run yet. An empty import list gives false.
        /// </summary>
        public bool DuplicateNameExists(List<WorklistPriorityGroupingRule> importRules)
        {
            return importRules.Any(importRule => NameExists(importRule, allRules.Value));
        }

        static bool NameExists(WorklistPriorityGroupingRule ruleToLookFor, IEnumerable<WorklistPriorityGroupingRule> rules)
        {
            // Names match after trimming outer whitespace, and the comparison is case-sensitive:
            // "Urgent " matches "Urgent" but not "urgent". A null Name on either side throws.
            return rules.Any(rule => rule.Name.Trim() == ruleToLookFor.Name.Trim());
        }

        /// <summary>
        /// Returns the service's own result. An exception is logged and gives false, so a false
        /// result does not tell a thrown error from a refused import.
        /// </summary>
        public bool ImportRules(List<WorklistPriorityGroupingRule> rules)
        {
            bool status = false;
            try
            {
                status = workListService.ImportPriorityGroupingRules(rules);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "ImportRules(): A problem was reported while importing rules.", true, true);
            }
            return status;
        }





        public List<WorklistPriorityGroupingRule> DefaultRules
        {
            get
            {
                // Returns a new list on each call, but the rule objects in it are the cached ones,
                // so editing them changes the cache.
                return allRules.Value.Where(rule => rule.RuleRef < 0).ToList();
            }
        }


        public void ReloadRules()
        {
            // Assigning a new Lazy drops the old list. The next read of Rules, DefaultRules or
            // DuplicateNameExists calls GetAllPriorityGroupingRules again.
            allRules = new Lazy<List<WorklistPriorityGroupingRule>>(() => workListService.GetAllPriorityGroupingRules());
        }

        public List<WorklistPriorityGroupingRule> Rules
        {
            get
            {
                {
                    // With the configuration flag off, rules of the free-text search type are
                    // hidden. With it on, the cached list itself is returned, so callers that
                    // modify it modify the cache.
                    if (!workListConfiguration.UsingImpaxRisWorklists)
                        return NonRisRules;
                    return allRules.Value;
                }
            }
        }

        private List<WorklistPriorityGroupingRule> NonRisRules
        {
            get
            {
                return allRules.Value.Where(rule => rule.SearchType != SearchTypes.QuatenexFreeTextSearch).ToList();
            }
        }

        

        /// <summary>
        /// Only a return of exactly 1 counts as success. Any other count, such as 0 or 2, gives
        /// false, and exceptions are logged and give false.
        /// </summary>
        public bool UpdateRule(WorklistPriorityGroupingRule rule)
        {
            bool status = false;
            try
            {
                int ret = workListService.UpdatePriorityGroupingRule(rule);
                if (ret == 1)
                {
                    status = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "UpdateRule(): could not update rule: ", true, true);
            }
            return status;
        }

        /// <summary>
        /// On success the caller's variable is normally replaced with the object the service
        /// returned. A null return leaves it untouched and gives false.
        /// </summary>
        public bool InsertRule(ref WorklistPriorityGroupingRule rule)
        {
            bool status = false;
            try
            {
                WorklistPriorityGroupingRule ret = workListService.InsertPriorityGroupingRule(rule);
                if (ret != null)
                {
                    // A negative RuleRef together with a name of one space is handled as a reset
                    // of the stat rule. The caller's rule is sent as an update and kept as is. The
                    // update's result is not checked, so this path reports true whatever it
                    // returns.
                    if ((ret.RuleRef < 0) && (ret.Name == " "))
                    {
                        //we have reset our stat rule
                        workListService.UpdatePriorityGroupingRule(rule);
                    }
                    else
                        rule = ret;
                    status = true;
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "InsertCurrentRule(): could not insert new rule: ", true, true);
            }
            return status;

        }

        public bool DeleteRule(WorklistPriorityGroupingRule rule)
        {
            bool status = false;
            try
            {
                // As in UpdateRule, success means the service reported exactly one affected row.
                int ret = workListService.DeletePriorityGroupingRule(rule);
                if (1 == ret)
                {
                    status = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "DeleteCurrentRule(): could not insert new rule: ", true, true);
            }

            return status;
        }

        public void UpdateScheduledWorkListLibraryMetaDataData(long listRef, List<WorklistPriorityGroupingRule> priorityRules, ScheduledWorkListLibraryMetaDataData data)
        {
            // Rows are only marked deleted, not removed. Newly added rows are removed outright
            // when deleted, so a snapshot of the rows is enumerated. The loop clears rows for every list
            // in the table, not only listRef.
            foreach (ScheduledWorkListLibraryMetaDataData.PriorityRuleSetRow row in data.PriorityRuleSet.Select())
            {
                row.Delete();
            }
            // Each rule becomes one set row for listRef with the rule's rank. Only the link is
            // stored here. This DataSet gets no PriorityRules rows from this method.
            foreach (WorklistPriorityGroupingRule rule in priorityRules)
            {
                ScheduledWorkListLibraryMetaDataData.PriorityRuleSetRow priorityRuleSetRow = data.PriorityRuleSet.NewPriorityRuleSetRow();
                priorityRuleSetRow.ListRef = listRef;
                priorityRuleSetRow.RuleRef = rule.RuleRef;
                priorityRuleSetRow.Rank = rule.Rank;
                data.PriorityRuleSet.AddPriorityRuleSetRow(priorityRuleSetRow);
            }
        }

        public void UpdateWorkListMetaDataData(long listRef, List<WorklistPriorityGroupingRule> priorityRules, WorkListMetaDataData data)
        {
            // remove old rows...
            DataRow[] dr = data.PriorityRuleSet.Select("ListRef=" + listRef.ToString(System.Globalization.CultureInfo.InvariantCulture));
            foreach (WorkListMetaDataData.PriorityRuleSetRow r in dr)
            {
                // Rule rows are matched by RuleRef alone, so the body of each rule linked to this
                // list is deleted even if another list's set row also points to it.
                DataRow[] rrows = data.PriorityRules.Select("RuleRef=" + r.RuleRef.ToString(System.Globalization.CultureInfo.InvariantCulture));
                foreach (WorkListMetaDataData.PriorityRulesRow rr in rrows)
                {
                    rr.Delete();
                }
                // Deleting a row that was added and never accepted removes it from the table at
                // once. Older rows stay as Deleted until changes are accepted.
                r.Delete();
            }

            // add new rows
            foreach (WorklistPriorityGroupingRule rule in priorityRules)
            {
                WorkListMetaDataData.PriorityRuleSetRow priorityRuleSetRow = data.PriorityRuleSet.NewPriorityRuleSetRow();
                priorityRuleSetRow.ListRef = listRef;
                priorityRuleSetRow.RuleRef = rule.RuleRef;
                priorityRuleSetRow.Rank = rule.Rank;
                data.PriorityRuleSet.AddPriorityRuleSetRow(priorityRuleSetRow);

                WorkListMetaDataData.PriorityRulesRow priorityRulesRow = data.PriorityRules.NewPriorityRulesRow();
                priorityRulesRow.BackColor = rule.BackColor;
                priorityRulesRow.ForeColor = rule.ForeColor;
                priorityRulesRow.RuleDescription = rule.Description;
                priorityRulesRow.RuleName = rule.Name;
                priorityRulesRow.RuleRef = rule.RuleRef;
                priorityRulesRow.RuleText = rule.RuleText;
                priorityRulesRow.RuleUid = rule.RuleUid;
                priorityRulesRow.LastModified = rule.LastModified;
                // The enum is stored as its name. ExtractRules turns it back with Enum.Parse.
                priorityRulesRow.SearchType = rule.SearchType.ToString();
                data.PriorityRules.AddPriorityRulesRow(priorityRulesRow);
            }
        }

        /// <summary>
        /// Copies only the set rows for listRef, as new Added rows in the target. Rule bodies are
        /// not copied here.
        /// </summary>
        public void CopyWorkListMetaDataData(long listRef, WorkListMetaDataData dataToCopy, WorkListMetaDataData copiedData)
        {
            DataRow[] dr = dataToCopy.PriorityRuleSet.Select("ListRef=" + listRef.ToString());
            foreach (WorkListMetaDataData.PriorityRuleSetRow r in dr)
            {
                WorkListMetaDataData.PriorityRuleSetRow priorityRuleSetRow = copiedData.PriorityRuleSet.NewPriorityRuleSetRow();
                priorityRuleSetRow.ListRef = listRef;
                priorityRuleSetRow.RuleRef = r.RuleRef;
                priorityRuleSetRow.Rank = r.Rank;
                copiedData.PriorityRuleSet.AddPriorityRuleSetRow(priorityRuleSetRow);
            }

        }

        public void CopyScheduleWorkListMetaDataData(long listRef, ScheduledWorkListLibraryMetaDataData dataToCopy, ScheduledWorkListLibraryMetaDataData copiedData)
        {
            DataRow[] dr = dataToCopy.PriorityRuleSet.Select("ListRef=" + listRef.ToString());
            foreach (ScheduledWorkListLibraryMetaDataData.PriorityRuleSetRow r in dr)
            {
                ScheduledWorkListLibraryMetaDataData.PriorityRuleSetRow priorityRuleSetRow = copiedData.PriorityRuleSet.NewPriorityRuleSetRow();
                priorityRuleSetRow.ListRef = listRef;
                priorityRuleSetRow.RuleRef = r.RuleRef;
                priorityRuleSetRow.Rank = r.Rank;
                copiedData.PriorityRuleSet.AddPriorityRuleSetRow(priorityRuleSetRow);
            }

        }

        /// <summary>
        /// Copies rule bodies as new rows in the Added state. LastModified and SearchType are not
        /// copied, so they stay as NewPriorityRulesRow leaves them.
        /// </summary>
        public void AddRuleRows(WorkListMetaDataData worklistToSave, WorkListMetaDataData data)
        {
            foreach (WorkListMetaDataData.PriorityRulesRow rule in worklistToSave.PriorityRules.Rows)
            {
                WorkListMetaDataData.PriorityRulesRow priorityRulesRow = data.PriorityRules.NewPriorityRulesRow();
                priorityRulesRow.BackColor = rule.BackColor;
                priorityRulesRow.ForeColor = rule.ForeColor;
                priorityRulesRow.RuleDescription = rule.RuleDescription;
                priorityRulesRow.RuleName = rule.RuleName;
                priorityRulesRow.RuleRef = rule.RuleRef;
                priorityRulesRow.RuleText = rule.RuleText;
                priorityRulesRow.RuleUid = rule.RuleUid;
                data.PriorityRules.AddPriorityRulesRow(priorityRulesRow);
            }
        }

        public void AddRuleSetRows(WorkListMetaDataData worklistToSave, WorkListMetaDataData data)
        {
            foreach (WorkListMetaDataData.PriorityRuleSetRow rule in worklistToSave.PriorityRuleSet.Rows)
            {
                WorkListMetaDataData.PriorityRuleSetRow priorityRuleSetRow = data.PriorityRuleSet.NewPriorityRuleSetRow();
                // ListRef comes from the source row, so set rows for every list in the source are
                // copied, not one list.
                priorityRuleSetRow.ListRef = rule.ListRef;
                priorityRuleSetRow.RuleRef = rule.RuleRef;
                priorityRuleSetRow.Rank = rule.Rank;
                data.PriorityRuleSet.AddPriorityRuleSetRow(priorityRuleSetRow);
            }
        }

        /// <summary>
        /// Unlike AddRuleRows, DataTable.ImportRow keeps the source row's values and row state, so
        /// unchanged rows stay unchanged and modified rows keep their original values.
        /// </summary>
        public void ImportRuleRows(WorkListMetaDataData source, WorkListMetaDataData dest)
        {
            foreach (WorkListMetaDataData.PriorityRulesRow rule in source.PriorityRules.Rows)
            {
                dest.PriorityRules.ImportRow(rule);
            }
        }

        public void ImportRuleSetRows(WorkListMetaDataData source, WorkListMetaDataData dest)
        {
            foreach (WorkListMetaDataData.PriorityRuleSetRow rule in source.PriorityRuleSet.Rows)
            {
                dest.PriorityRuleSet.ImportRow(rule);
            }
        }

        /// <summary>
        /// Appends to the caller's list rather than returning a new one, and does not sort. Which
        /// tables are read depends on the runtime type of the metadata object. An object of neither
        /// type adds nothing.
        /// </summary>
        public void ExtractRules(long listRef, Object worklistMetaDataData, List<WorklistPriorityGroupingRule> workListPriorityGroupingRules)
        {
            // work list
            if (worklistMetaDataData is WorkListMetaDataData)
            {
                {
                    DataRow[] dr = ((WorkListMetaDataData)worklistMetaDataData).PriorityRuleSet.Select("ListRef=" + listRef.ToString());
                    foreach (WorkListMetaDataData.PriorityRuleSetRow r in dr)
                    {
                        DataRow[] rrows = ((WorkListMetaDataData)worklistMetaDataData).PriorityRules.Select("RuleRef=" + r.RuleRef.ToString());
                        // A set row whose RuleRef has no body row is skipped. When several body
                        // rows share the RuleRef, only the first is used.
                        if (rrows.Length > 0)
                        {

                            WorkListMetaDataData.PriorityRulesRow rr =
                                (WorkListMetaDataData.PriorityRulesRow)rrows[0];

                            WorklistPriorityGroupingRule newRule = new WorklistPriorityGroupingRule
                            {
                                RuleRef = rr.RuleRef,
                                Name = rr.RuleName,
                                Description = rr.RuleDescription,
                                RuleText = rr.RuleText,
                                BackColor = rr.BackColor,
                                ForeColor = rr.ForeColor,
                                Rank = r.Rank,
                                RuleUid = rr.RuleUid,
                                SearchType = (SearchTypes)Enum.Parse(typeof(SearchTypes), rr.SearchType)
                            };
                            workListPriorityGroupingRules.Add(newRule);
                        }
                    }
                }
            }
            else if (worklistMetaDataData is ScheduledWorkListLibraryMetaDataData)
            {
                {
                    // Unlike the work list branch, rows here are not filtered by listRef, so rules
                    // for every list in the table are extracted.
                    DataRow[] dr = ((ScheduledWorkListLibraryMetaDataData)worklistMetaDataData).PriorityRuleSet.Select("");
                    foreach (ScheduledWorkListLibraryMetaDataData.PriorityRuleSetRow r in dr)
                    {
                        DataRow[] rrows = ((ScheduledWorkListLibraryMetaDataData)worklistMetaDataData).PriorityRules.Select("RuleRef=" + r.RuleRef.ToString());
                        if (rrows.Length > 0)
                        {

                            ScheduledWorkListLibraryMetaDataData.PriorityRulesRow rr =
                                (ScheduledWorkListLibraryMetaDataData.PriorityRulesRow)rrows[0];

                            WorklistPriorityGroupingRule newRule = new WorklistPriorityGroupingRule
                            {
                                RuleRef = rr.RuleRef,
                                Name = rr.RuleName,
                                Description = rr.RuleDescription,
                                RuleText = rr.RuleText,
                                BackColor = rr.BackColor,
                                ForeColor = rr.ForeColor,
                                Rank = r.Rank,
                                RuleUid = rr.RuleUid,
                                SearchType = (SearchTypes)Enum.Parse(typeof(SearchTypes), rr.SearchType)
                            };
                            workListPriorityGroupingRules.Add(newRule);

                        }

                    }
                }
            }
        }

        /// <summary>
        /// With no worklist details, the result is the default rules when asked for, or an empty
        /// list, and is not sorted. Otherwise the rules are joined from the details' two tables and
        /// sorted.
        /// </summary>
        public List<WorklistPriorityGroupingRule> BuildRules(bool addDefaultRules, WorkListMetaData metaData)
        {
            List<WorklistPriorityGroupingRule> rulesTableData = new List<WorklistPriorityGroupingRule>();
            if ((null == metaData) || (null == metaData.WorkListDetails))
            {
                if (addDefaultRules)
                {
                    rulesTableData.AddRange(DefaultRules);
                }
            }
            if ((metaData != null) && (metaData.WorkListDetails != null))
            {
                // Commits pending edits first, which removes rows marked Deleted. Reading fields
                // of a deleted row would throw.
                metaData.WorkListDetails.AcceptChanges();
                foreach (WorkListMetaDataData.PriorityRuleSetRow row in metaData.WorkListDetails.PriorityRuleSet.Rows)
                {
                    WorkListMetaDataData.PriorityRulesRow[] rows = (WorkListMetaDataData.PriorityRulesRow[])metaData.WorkListDetails.PriorityRules.Select("RuleRef=" + row.RuleRef.ToString());
                    // When a set row's RuleRef has no body, the default rules are added in its
                    // place. This happens once for each such row, so two missing bodies add the
                    // defaults twice.
                    if (rows.Length == 0)
                    {
                        if (addDefaultRules)
                        {
                            rulesTableData.AddRange(DefaultRules);
                        }
                    }
                    foreach (WorkListMetaDataData.PriorityRulesRow ruleRow in rows)
                    {
                        WorklistPriorityGroupingRule newRule = new WorklistPriorityGroupingRule
                        {
                            Rank = row.Rank,
                            RuleRef = ruleRow.RuleRef,
                            Name = ruleRow.RuleName,
                            Description = ruleRow.RuleDescription,
                            RuleText = ruleRow.RuleText,
                            BackColor = ruleRow.BackColor,
                            ForeColor = ruleRow.ForeColor,
                            RuleUid = ruleRow.IsRuleUidNull() ? Guid.NewGuid().ToString() : ruleRow.RuleUid,
                        };
                        rulesTableData.Add(newRule);
                    }
                }
                // Uses the rule type's own comparison, which is where the order by rank, if any,
                // must come from.
                rulesTableData.Sort();
            }
            return rulesTableData;
        }
    }
}

using System.IO;
using System.Xml.Serialization;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// The text of a priority grouping rule (WorklistPriorityGroupingRule.RuleText): the criteria
    /// as the advanced finder serializes them (QueryContentData XML, to rebuild the criteria
    /// controls) and the constraint text built from them (to match the work list rows).
    /// </summary>
    public class WorklistPriorityGroupingRuleConstraints
    {
        public WorklistPriorityGroupingRuleConstraints()
        {
        }

        /// <summary>
        /// Reads a rule text written by ToXml.
        /// </summary>
        public WorklistPriorityGroupingRuleConstraints(string ruleText)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(WorklistPriorityGroupingRuleConstraints));
            using (StringReader reader = new StringReader(ruleText))
            {
                WorklistPriorityGroupingRuleConstraints read = (WorklistPriorityGroupingRuleConstraints)serializer.Deserialize(reader);
                SerializedConstraints = read.SerializedConstraints;
                Constraints = read.Constraints;
            }
        }

        public string SerializedConstraints { get; set; }

        public string Constraints { get; set; }

        public string ToXml()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(WorklistPriorityGroupingRuleConstraints));
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}

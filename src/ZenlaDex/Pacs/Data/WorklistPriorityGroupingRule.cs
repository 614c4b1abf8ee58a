using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// A priority grouping rule of a work list: rows matching RuleText are grouped (by Rank) and
    /// drawn in BackColor/ForeColor (ARGB values). Rules with a negative RuleRef are built-in.
    /// Plain public properties, so the rule travels as XML (web service, preferences, export).
    /// </summary>
    [Serializable]
    public class WorklistPriorityGroupingRule : ICloneable
    {
        public long RuleRef { get; set; }

        public string RuleUid { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string RuleText { get; set; }

        public int BackColor { get; set; }

        public int ForeColor { get; set; }

        public int Rank { get; set; }

        public DateTime LastModified { get; set; }

        public SearchTypes SearchType { get; set; }

        /// <summary>
        /// Set on a rule the user has created or changed and not yet saved; not sent.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Modified { get; set; }

        /// <summary>
        /// True when the other rule holds the same rule data (identity, name, description, rule
        /// text, colours, rank and search type); the modification time and flag are not compared.
        /// </summary>
        public bool DataEquals(WorklistPriorityGroupingRule other)
        {
            return other != null
                && this.RuleRef == other.RuleRef
                && this.RuleUid == other.RuleUid
                && this.Name == other.Name
                && this.Description == other.Description
                && this.RuleText == other.RuleText
                && this.BackColor == other.BackColor
                && this.ForeColor == other.ForeColor
                && this.Rank == other.Rank
                && this.SearchType == other.SearchType;
        }

        /// <summary>
        /// A shallow copy; every member is a value or an immutable string.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// The rule's name, as lists show it and sort by it.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}

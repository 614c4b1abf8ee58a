using System;
using System.Xml;

namespace ZenlaDex.Security.AccessControl.Data
{
    /// <summary>
    /// Overrides parent by adding XML field
    /// </summary>
    [Serializable]
    public class StudyAccessRuleEntity : RuleEntityBase
    {
        private XmlNode ruleXml;
        /// <summary>
        /// Get/Set for RuleXml field
        /// </summary>
        public XmlNode RuleXml
        {
            // Unlike Reference, this getter does not create a value, so it returns null until a
            // node is assigned.
            get
            {
                return ruleXml;
            }
            set
            {
                ruleXml = value;
            }
        }
    }
}

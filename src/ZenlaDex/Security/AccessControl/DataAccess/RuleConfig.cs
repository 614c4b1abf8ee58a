/*
 * Holds one rule as a plain object; the XmlInclude attributes let the serializer write and read
 * either listed rule type.
 */
using System.Xml.Serialization;

namespace ZenlaDex.Security.AccessControl.DataAccess
{
    [XmlInclude(typeof(StudyAccessRule))]
    [XmlInclude(typeof(TeachingRule))]
    public class RuleConfig
    {
        public object Rule;
    }
}

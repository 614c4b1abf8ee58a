/*
 * Decides whether a worklist criteria string allows dictated studies. Null or empty input yields
 * false. Text containing "QueryContentData" is parsed as XML and searched for the
 * study/allow_dictated_studies item. Any other text is searched case-insensitively for the literal
 * expression. Any exception on the XML path is logged and treated as false.
 */
using System;
using System.Linq;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.Xml.Serialization;
using log4net;

namespace ZenlaDex.Pacs.Data
{
    public static class AllowDictatedCriteriaParser
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Business.AllowDictatedCriteriaParser");
        /// <summary>
        /// Class and name are matched exactly (case-sensitive), while the value is upper-cased
        /// first, so "t" also counts as true.
        /// </summary>
        private const string AttributeClass = "study";
        private const string AttributeName = "allow_dictated_studies";
        private const string TrueValue = "T";
        
        public static bool AllowsDictatedStudies(string criteria)
        {
            if (string.IsNullOrEmpty(criteria))
            {
                return false;
            }
            log.Debug("AllowsDictatedStudies: Examining criteria: " + criteria);
            // This check is case-sensitive, so the XML form must use exactly this element spelling
            // to be parsed.
            if (criteria.Contains("QueryContentData")) // If it's an xml query check for the attribute
            {
                return CheckXml(criteria);
            }
            // Spacing must match exactly: study.allow_dictated_studies="T" without spaces around
            // "=" is not found.
            return criteria.IndexOf("study.allow_dictated_studies = \"T\"", StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        private static bool CheckXml(string criteria)
        {
            try
            {
                // Deserialize the criteria
                var queryContentData = criteria.FromXml<QueryContentData>();

                // Find our attribute
                QueryItemData allowDictatedItem = queryContentData.queryData.ToList().SelectMany(q => (q.queryItemData)).FirstOrDefault(item => item.attributeClass == AttributeClass && item.attributeName == AttributeName);

                // Not there?   Can't be true!
                if (allowDictatedItem == null)
                {
                    return false;
                }
                // It's there so check it
                return allowDictatedItem.valueText.ToUpper() == TrueValue;
            }
            catch (Exception ex)
            {
                // A malformed document or any null along the lookup path ends here and returns
                // false.
                log.Error("CheckXml: Unable to determine study.allow_dictated_study criteria from " + criteria + ".  Assuming dictated studies aren't allowed.", ex);

                return false;
            }
        }
    }
    
}

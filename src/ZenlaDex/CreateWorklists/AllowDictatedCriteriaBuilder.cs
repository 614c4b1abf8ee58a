/*
 * Builds the serialized query criterion that filters studies on their allow-dictated flag. One
 * query item does a string match on the study attribute with value T or F. It is wrapped as the
 * only entry of one query-data element inside a query content object. That object is turned into
 * XML by the shared serialization helper, and the XML string is returned. The class is static and
 * holds only constants, so calls are independent of one another.
 */
using System.Xml.Serialization;
using log4net;

namespace ZenlaDex.CreateWorklists
{
    public static class AllowDictatedCriteriaBuilder
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AllowDictatedCriteriaBuilder));
        private const string AttributeClass = "study";
        private const string AttributeName = "allow_dictated_studies";
        /// <summary>
        /// The attribute is typed as a string, so the boolean is stored as one of these two letters
        /// rather than as true or false.
        /// </summary>
        private const string TrueValue = "T";
        private const string FalseValue = "F";

        public static string BuildCriteria(bool allowsDictatedStudies)
        {
            // One item per call: true gives valueText T and false gives F. The and operator has
            // nothing to combine with here, because the item is the only one in its array.
            WorkListConstraints.QueryItemData itemData = new WorkListConstraints.QueryItemData
                                              {
                                                  attributeClass = AttributeClass,
                                                  attributeName = AttributeName,
                                                  attributeDataType = "string",
                                                  matchType = WorkListConstraints.MatchType.StringMatch,
                                                  operatorType = WorkListConstraints.OperatorTypes.and,
                                                  valueText = allowsDictatedStudies ? TrueValue : FalseValue
            };
            WorkListConstraints.QueryContentData queryContentData = new WorkListConstraints.QueryContentData
                                                                        {
                                                                            queryData = new[]
                                                                                            {
                                                                                                new WorkListConstraints.QueryData
                                                                                                    {
                                                                                                        queryItemData = new[] {itemData},
                                                                                                        attributeMessageIdentifier = ""
                                                                                                    }
                                                                                            }
                                                                        };

            // The caller gets XML text, not the object graph, so it can be stored or passed on as
            // a plain string.
            return ZenlaDex.Xml.Serialization.SerializationHelper.ToXml(queryContentData);
        }
    }
}

/*
 * Singleton helper that turns saved worklist query XML into Query controls and back, builds single
 * Query controls for a column attribute, and fills a combo box with available columns.
 * Deserializing walks each QueryData. Its first usable item creates a Query through
 * CreateQueryControl, which also appends it to the shared list, and later items become sub-items
 * of that Query. Serializing asks each Query for its QueryData and writes them with
 * UTF8XmlSerializer. CreateQueryControl picks offered values by attribute, orders priority lists,
 * sets operators and case sensitivity, and flags a query that repeats the previous one's
 * attribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Pacs.Framework;
using ZenlaDex.Xml.Serialization;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Messaging.Common;

using Quatenex.FentaRa.FormGenerator.Data.Interfaces;


namespace ZenlaDex.Framework
{
    public class AvailableColumnsGuiHelper : IAvailableColumnsGuiHelper
    {
		/// <summary>
		/// Set once by the static constructor; the private constructor stops other instances.
		/// </summary>
		public static IAvailableColumnsGuiHelper Instance { get; private set; }
        
        static AvailableColumnsGuiHelper()
        {
            Instance = new AvailableColumnsGuiHelper();
        }

		 
		/// <summary>
		/// Used to report unknown operator types.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(AvailableColumnsGuiHelper));
		private AvailableColumnsGuiHelper()
        {
        }

        /// <summary>
        /// 51919 - Desirialize from the xml query and convert to a collection of Query objects
        /// </summary>
        /// <param name="availableColumnsModel"></param>
        /// <param name="xml"></param>
        /// <param name="dicomWarningLevel"></param>
        /// <returns></returns>
        public Query[] DeserializeToQueryControls(IAvailableColumnsModel availableColumnsModel, string xml, DicomWarningsToDisplay dicomWarningLevel)
        {
            // baseline: if there's nothing to parse, return null
            if (xml == null || xml.Trim().Length == 0)
            {
                // Null, empty or whitespace-only input gives null, not an empty array.
                return null;
            }

            List<Query> queryCollection = new List<Query>();

            // 51919 - Decoded the Xml Query into a collection of QueryItem
            QueryContentData queryContentData = null;
            // Only text containing a QueryContentData element is deserialized; anything else ends
            // in the null return below.
            if (xml.IndexOf("<QueryContentData", StringComparison.Ordinal) != -1)
            {
                UTF8XmlSerializer serialDeserial = new UTF8XmlSerializer(typeof(QueryContentData)); // transforms between xml and objects
                queryContentData = (QueryContentData) serialDeserial.Deserialize(xml);
            }

            if (queryContentData == null || queryContentData.queryData == null)
            {
                return null;
            }

            Query currentQuery;
            bool processFirstQueryItem;
            QueryOperator queryOperator;
            QueryItem currentQueryItem;
            AttributeStruct queryAttributeToSet;
            // 51919 - Iterate query data
            foreach (QueryData queryData in queryContentData.queryData)
            {
                if (queryData.queryItemData == null)
                {
                    // A QueryData without items ends the whole loop, so later QueryData entries
                    // are not read.
                    break;
                }
                currentQuery = null;
                // Reset for each QueryData so it gets its own Query.
                processFirstQueryItem = true;
                // 51919 - Iterate query items
                foreach (WorkListConstraints.QueryItemData queryItemData in queryData.queryItemData)
                {
                    queryOperator = QueryOperator.GetOperator(queryItemData.operatorType);
                    if (queryOperator == null)
                    {
                        log.Error("DeserializeToQueryControls(): Unable to find operatorType" + queryItemData.operatorType);
                        // An unknown operator is logged and skipped; if it was the first item, the
                        // next valid item creates the Query.
                        continue;
                    }

                    if (processFirstQueryItem)
                    {
                        processFirstQueryItem = false;
                        // The attribute comes from the first item, but the message identifier
                        // comes from the enclosing QueryData.
                        queryAttributeToSet = new AttributeStruct(queryItemData.attributeClass, queryItemData.attributeName)
                                                  {
                                                      attributeMessageIdentifier  = queryData.attributeMessageIdentifier,
                                                      attributeDataType           = queryItemData.attributeDataType,
                                                      attributeDataFormat         = queryItemData.attributeDataFormat,
                                                      attributeInputType          = queryItemData.attributeInputType,
                                                      attributeMatchType          = queryItemData.matchType
                                                  };
                        // 51919 - Create a Query corresponding to the first query item. Adding the query does not recreate 
                        // ... a new instance of the query item corresponding to teh query, but the same...
                        currentQuery = CreateQueryControl(availableColumnsModel, queryAttributeToSet, queryOperator, null, dicomWarningLevel, queryCollection);
                        // CreateQueryControl already appended the query, so Count - 1 is its
                        // position; with two earlier queries the index is 2.
                        currentQuery.Index = queryCollection.Count - 1;
                        currentQueryItem = currentQuery.QueryItemAt(0);
                    }
                    else
                    {
                        // For later items the value is cleared and the operator set before the
                        // sub-item is added.
                        currentQuery.SelectedValue = null;
                        currentQuery.SelectedOperator = queryOperator;
                        currentQueryItem = currentQuery.AddSubItem();
                    }
                    // Written on every item with the same QueryData value.
                    currentQuery.QueryBreak = queryData.OrSplit;
                    // The saved item data is applied last, overriding what the control set up.
                    currentQueryItem.UpdateQueryItemData(queryItemData);
                }
            }
            return queryCollection.ToArray();
        }

        /// <summary>
        /// 51919 - Serializes to xml the query constraints
        /// </summary>
        /// <param name="controls"></param>
        /// <returns></returns>
        public string SerializeFromQueryControls(Query[] controls)
        {
            // Produces one QueryData per control in array order; an empty array serializes an
            // empty list.
            QueryContentData queryContentData = new QueryContentData();
            ArrayList queryDatas = new ArrayList();
            QueryData queryData;
            foreach (Query control in controls)
            {
                queryData = control.GetQueryData();
                queryDatas.Add(queryData);
            }
            queryContentData.queryData = (QueryData[]) queryDatas.ToArray(typeof (QueryData));
            UTF8XmlSerializer transformDataXml = new UTF8XmlSerializer(typeof(QueryContentData));
            return transformDataXml.Serialize(queryContentData);
        }

        /// <summary>
        /// 51919 - Creates a Query control, including an initial QueryItem control
        /// </summary>
        /// <param name="availableColumnsModel"></param>
        /// <param name="attr"></param>
        /// <param name="selectedOperator"></param>
        /// <param name="selectedValue"></param>
        /// <param name="dicomWarningLevel"></param>
        /// <param name="queries"></param>
        /// <returns></returns>
        public Query CreateQueryControl(IAvailableColumnsModel availableColumnsModel, AttributeStruct attr, QueryOperator selectedOperator, object selectedValue, DicomWarningsToDisplay dicomWarningLevel, List<Query> queries)
        {
            // Starts empty; the branches below may fill it, and the model lookup further down may
            // replace it.
            List<EnumeratedAttribute> constraints = new List<EnumeratedAttribute>();

            // Create the query object holding the attribute being edited.
            Query query = new Query
            {
                AttributeClass = attr.attributeClass,
                AttributeName = attr.attributeName,
                AttributeMessageIdentifier = attr.attributeMessageIdentifier,
                AttributeDataType = attr.attributeDataType, 
                AttributeDataFormat = attr.attributeDataFormat, 
                AttributeInputType = attr.attributeInputType,
                AttributeMatchType = attr.attributeMatchType                
            };

            // 51919 - set the available constraints (enumerated attributes) according to the input type
            if (query.AttributeInputType.IsFinderFavourite())
            {
                // Finder favourite values go to FinderFavourites, not to the constraint list.
                query.FinderFavourites = FinderFavourites.Instance.GetFinderFavouriteValuesForAttribute(query.AttributeClass, query.AttributeName);
            }
            else if (query.AttributeClass == "study" && query.AttributeName == "modality")
            {
                if (ApplicationConfiguration.Current.AllowedModalities != null)
                {
                    // Modality values come from the configured allowed modalities, when
                    // configured.
                    constraints.AddRange(from string modality in ApplicationConfiguration.Current.AllowedModalities select new EnumeratedAttribute(modality));
                }
            }
            else if (query.AttributeClass == "study" && query.AttributeName == "status")
            {
                // this will make the provider sort the sorting values localized 
                query.SortValues = false;
            }
            else if (query.AttributeClass == "mtk_document_title" && query.AttributeName == "language_resource")
            {
                // Document titles come from DocumentTitleUtilities.
                constraints.AddRange(DocumentTitleUtilities.GetEnumeratedDocumentTitleList());
            }
            else if (query.AttributeClass == "study_keyword" && query.AttributeName == "keywords")
            {
                ArrayList keywordsList = KeywordsService.Instance.GetKeywordsList();
                if (keywordsList != null)
                {
                    // Keywords come from KeywordsService when it returns a list.
                    constraints.AddRange(from string keyword in keywordsList select new EnumeratedAttribute(keyword));
                }
            }

            if (query.AttributeInputType != InputType.TextBox &&
                !query.AttributeInputType.IsFinderFavourite() && // is_finder_favourite has data in finderfavourite
                query.AttributeInputType != InputType.START_DATE &&
                query.AttributeInputType != InputType.END_DATE)
            {
                // For every input type except text box, finder favourite, start date and end date,
                // the model's list replaces anything gathered above.
                constraints = availableColumnsModel.GetEnumeratedAttributes(query.AttributeClass, query.AttributeName);
            }

            // AvailableConstraints is set only for a non-empty list.
            if (constraints.Count > 0)
            {
                // Key is "class.name", e.g. "ris.dictation_priority".
                string attributeKey = query.AttributeClass + '.' + query.AttributeName;
                if (attributeKey == "ris.dictation_priority")
                {
                    Comparer<string> priorityComparer = Comparer<string>.Default;
                    // The arguments are swapped to sort descending, e.g. "1", "2", "3" becomes
                    // "3", "2", "1"; SortValues is cleared so this order is kept.
                    constraints.Sort((x, y) => priorityComparer.Compare(y.AttributeValue, x.AttributeValue));
                    query.SortValues = false;
                }
                else if (attributeKey == "ris.study_priority")
                {
                    // Descending by the position each value has in
                    // PacsStudy.RisStudyPriorityOrder, again kept by clearing SortValues.
                    CustomOrderComparer stringComparer = new CustomOrderComparer(PacsStudy.RisStudyPriorityOrder);
                    constraints.Sort((x, y) => stringComparer.Compare(y.AttributeValue, x.AttributeValue));
                    query.SortValues = false;
                }
                query.AvailableConstraints = constraints;
            }

            // 51919 - Set the operator lists for the column
            query.OperatorList = QueryOperator.GetAvailableOperatorsForQuery(query.AttributeMatchType, query.AttributeName);

            // 51919 - Set the case sensitiveness of the query, this determines the correct operator list to use as well
            query.CaseSensitive = query.AttributeMatchType == MatchType.ExactMatch
                || query.AttributeMatchType == MatchType.StartsEnds
                || query.AttributeMatchType == MatchType.Contains
                || query.AttributeMatchType == MatchType.StartsEnds
                || query.AttributeMatchType == MatchType.StartsContainsEnds
                || query.AttributeMatchType == MatchType.Date
                || query.AttributeMatchType == MatchType.ANY_WORD_CASE_SENSITIVE;

            // 51919 - Initialize the Query control with the selected operator, selected value (enumerated attribute) and the dicom warning level 
            query.SelectedOperator = selectedOperator; // Setting the operator will update the query item
            // The value is set after the operator, and InitializeQuery runs once both are in
            // place.
            query.SelectedValue = selectedValue;
            query.InitializeQuery(); 

            // 51919 - Update the dicom warning states and display for the query.
            // ... This could have been forced from the completion of the worklist query.
            query.DicomWarningLevel = dicomWarningLevel;
            // The new query is compared only with the last query already in the list.
            if (queries.Count >= 1)
            {
                Query previousQuery = queries[queries.Count - 1];
                if (previousQuery != null && previousQuery.AttributeClass == query.AttributeClass &&
                    previousQuery.AttributeName == query.AttributeName)
                {
                    if (query.DicomWarningLevel == DicomWarningsToDisplay.all || query.DicomWarningLevel == DicomWarningsToDisplay.linked)
                    {
                        // Two consecutive queries on the same class and name show the error
                        // provider when the warning level is all or linked.
                        query.DisplayErrorProvider(true);
                    }
                }
            }
            // Appended here, so callers such as DeserializeToQueryControls can take the index as
            // Count - 1.
            queries.Add(query);

            return query;
        }

        /// <summary>
        /// 51919 - Adds the available columns to the combobox
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="availableColumns"></param>
        public void AddAvailableColumns(ComboBox comboBox, List<AttributeStruct> availableColumns)
        {
            // Sorting a copy leaves the caller's list order unchanged; entries are ordered by
            // ToString under the current culture.
            var source = new System.Collections.Generic.List<AttributeStruct>(availableColumns);
            source.Sort((x, y) => string.Compare(x.ToString(), y.ToString(), System.StringComparison.CurrentCulture));

            comboBox.BeginUpdate();
            // AddRange appends to any items already in the box.
            comboBox.Items.AddRange(source.Cast<object>().ToArray());

            // The Graphics object is disposed right after sizing.
            using (var aGraphics = comboBox.CreateGraphics())
            {
                comboBox.SizeToWidestItem(aGraphics);
            }
            comboBox.EndUpdate();
        }
    }
}

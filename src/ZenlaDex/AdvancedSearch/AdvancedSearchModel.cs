/*
 * Supplies the advanced search screen with data from outside services. GetActiveWorklists fetches
 * active worklist metadata from WorklistMetaDataService, hands the whole result to WorklistCache,
 * then flattens each row into a WorklistStruct. GetUserColumnsByListType builds the ordered column
 * list for a worklist type from the same service. GetCDContents runs a query over a DICOMDIR
 * location through QueryController. Each call creates its own service or controller object, so the
 * methods share no state and can be called in any order.
 */
namespace ZenlaDex.AdvancedSearch
{
    using ZenlaDex.Client.Core.Data;
    using ZenlaDex.Clinical.Data;
    using ZenlaDex.Framework;
    using ZenlaDex.Framework.Services;
    using ZenlaDex.LanguageResources;
    using ZenlaDex.LocalCDQuery;
    using ZenlaDex.Pacs.Data;
    using log4net;
    using System;
    using System.Collections;
    using System.Data;
    using System.Globalization;

    public class AdvancedSearchModel : BaseModel
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.AdvancedSearch.AdvancedSearchModel");

        private WorkListTypes worklistType;

        public WorkListTypes WorklistType
        {
            get
            {
                return this.worklistType;
            }

            set
            {
                this.worklistType = value;
            }
        }

        /// <summary>
        /// Returns an ArrayList of WorklistStruct, one per metadata row, in row order. The cache is
        /// updated before mapping, so it is filled even if a later row fails to convert.
        /// </summary>
        public ArrayList GetActiveWorklists()
        {
            WorklistMetaDataService worklistMetaDataService = new WorklistMetaDataService();

            WorkListMetaDataData worklists;
            ArrayList worklistList = new ArrayList();

            log.Debug("GetActiveWorklists(): loading active worklists");

            if (worklistMetaDataService != null)
            {
                worklists = worklistMetaDataService.GetActiveWorkListMetaData();

                // add worklists to the cache
                WorklistCache.AddToCache(worklists);

                foreach (DataRow row in worklists.WorkListMetaData.Rows)
                {
                    WorklistStruct worklist = new WorklistStruct();
                    worklist.caption = row["caption"].ToString();
                    worklist.constraint = row["criteria"].ToString();
                    // AeRef is read as text and parsed with the invariant culture, so locale digit
                    // settings do not matter. Text that is not a whole number makes
                    // Convert.ToInt64 throw FormatException, which ends the method.
                    worklist.aeRef = Convert.ToInt64(row["AeRef"].ToString(), NumberFormatInfo.InvariantInfo);

                    worklistList.Add(worklist);
                }
            }
            else
            {
                string logentry = "GetActiveWorklists(): could not load active worklists with url: " + worklistMetaDataService.Url;
                log.Error(logentry);
            }

            return worklistList;
        }

        /// <summary>
        /// Builds a fresh QueryController on each call. The column list and the DICOMDIR path are
        /// set before QueryCD runs, and the returned ArrayList comes straight from it.
        /// </summary>
        public ArrayList GetCDContents(string cdLocation, string[] columnList)
        {
            QueryController cDQueryController = new QueryController();
            cDQueryController.ColumnsToReturn = columnList;
            cDQueryController.DicomDirLocation = cdLocation;

            return cDQueryController.QueryCD();
        }

        /// <summary>
        /// Builds the column layout for a worklist type in a fixed order: the View action column,
        /// an unlabeled Group column, the user's default columns in the order the service returns
        /// them, and finally Rank. Ordinal is copied onto each data column but does not change the
        /// list order here.
        /// </summary>
        public ArrayList GetUserColumnsByListType(WorkListTypes typeOfWorklist)
        {
            ArrayList list = new ArrayList();

            WorkListActionColumn actionColumn = new WorkListActionColumn();
            actionColumn.ActionId = "View";
            actionColumn.Caption = " ";
            list.Add(actionColumn);

            WorkListDataColumn groupupColumn = new WorkListDataColumn();
            groupupColumn.Mapping = "Group";
            groupupColumn.Caption = "";
            list.Add(groupupColumn);

            WorklistMetaDataService worklistMetaDataService = new WorklistMetaDataService();
            WorkListTypeMetaDataData worklistMetaData = worklistMetaDataService.GetUserColumnsByListType(typeOfWorklist);

            foreach (WorkListTypeMetaDataData.DefaultListColumnRow row in worklistMetaData.DefaultListColumn.Rows)
                {
                    WorkListDataColumn dataColumn = new WorkListDataColumn();
                    // Mapping joins class and attribute with a dot, so AttributeClass Patient and
                    // AttributeName Name give Patient.Name.
                    dataColumn.Mapping = row.AttributeClass + "." + row.AttributeName;
                    dataColumn.Ordinal = row.Ordinal;

                    // With a display text key, the caption is the localized string and the key is
                    // kept in LRConstant. Without one, the raw Mapping becomes the caption.
                    if (!row.IsDisplayTextNull())
                    {
                        dataColumn.Caption = LR.GetString(row.DisplayText);
                        dataColumn.LRConstant = row.DisplayText;
                    }
                    else
                    {
                        dataColumn.Caption = dataColumn.Mapping;
                    }

                    list.Add(dataColumn);
                }

            // Always show the rank column.  We don't want the editor to be able to hide it.
            WorkListDataColumn rankColumn = new WorkListDataColumn();
            rankColumn.Mapping = "Rank";
            rankColumn.Caption = rankColumn.Mapping;
            list.Add(rankColumn);

            return list;
        }

        public override void ShutDown()
        {
        }
    }
}

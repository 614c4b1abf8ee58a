using System;
using System.Collections;
using System.Data;
using System.Web.Services.Protocols;
using ZenlaDex;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Framework;
using C1.Win.C1FlexGrid;
using log4net;

namespace ZenlaDex.ColumnSelector
{
	/// <summary>
	/// Column selector for the worklist grid.
	/// </summary>
	public class ColumnSelectorWorkList : ColumnSelectorFlexgrid, IDisposable
	{
        /// <summary>
        /// Pairs a displayable caption with the attribute class and name that identify an available
        /// column.
        /// </summary>
        internal class WrappedAvailableColumn
        {
            internal string ColumnName;
            internal string AttributeClass;
            internal string AttributeName;
            internal string AttributeMessageIdentifier;

            public WrappedAvailableColumn(AvailableColumnsData.AvailableColumnsRow colRow)
            {
                // When no message identifier is present, the attribute name with underscores
                // turned into spaces serves as both the caption and the identifier, e.g.
                // "study_date" becomes "study date".
                if (colRow["AttributeMessageIdentifier"].ToString().Length == 0)
                {
                    ColumnName = colRow.AttributeName.Replace('_', ' ');
                    AttributeMessageIdentifier = ColumnName;
                }
                else
                {
                    ColumnName = LanguageResources.LR.GetString(colRow.AttributeMessageIdentifier);
                    AttributeMessageIdentifier = colRow.AttributeMessageIdentifier;
                }
                
                AttributeClass = colRow.AttributeClass;
                AttributeName = colRow.AttributeName;
            }

            public override string ToString()
            {
                return ColumnName;
            }
        }
        
        
        // field names
        
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ColumnSelector.ColumnSelectorWorkList");
        private WorkListTypeMetaDataData originalMetaData = null;
        private int listType = 0;

        #region public ColumnSelectorWorkList()
        /// <summary>
        /// Registers with the shared cache so that a cache reload calls back here; Dispose must
        /// remove the handler again.
        /// </summary>
        public ColumnSelectorWorkList(C1FlexGrid FlexGrid, WorkListTypeMetaDataData OriginalMetaData):base(FlexGrid)
        {
            StaticDataCache.Instance.OnGetUpdatedData += new StaticDataCache.GetUpdatedDataHandler(staticDataCache_getUpdatedData); 
            this.originalMetaData = OriginalMetaData;

            WorkListTypeMetaDataData.ListTypeDataTable listTypeTable = this.originalMetaData.ListType;
            // When several list types are present, the last row's ListType is the one kept.
            foreach (WorkListTypeMetaDataData.ListTypeRow listTypeRow in listTypeTable)
                this.listType = listTypeRow.ListType;
        }
		#endregion public ColumnSelectorWorkList()

        #region public void BuildAvailable()
        /// <summary>
        /// BuildAvailable():
        /// -loads the available columns from the static data cache
        /// if they have not been loaded yet
        /// </summary>
        public override void BuildAvailable()
        {
            // This only loads once; a non-null list means the columns were already parsed and the
            // cache is not consulted again.
            if (AvailableColumns != null)
                return;

            // get the data from the static cache            
            object obj = StaticDataCache.Instance.GetData(StaticDataTypes.AvailableColumns);
            if (obj != null)
            {
                AvailableColumnsData data = obj as AvailableColumnsData;

                if (data != null)
                    this.ParseColumns(data);
            }
        }

        #endregion public void BuildAvailable()

        /// <summary>
        /// Adds only the columns for this worklist's list type, skipping any whose attribute class
        /// and name pair is already in the list.
        /// </summary>
        private void ParseColumns(AvailableColumnsData columnData)
        {
            foreach (AvailableColumnsData.AvailableColumnsRow tempRow in columnData.AvailableColumns.Rows)
            {
                // only gets the columns that we care about
                // not all availaible columns are records series etc
                if (tempRow.AttributeListType == this.listType)
                {
                    WrappedAvailableColumn column = new WrappedAvailableColumn(tempRow);
                    if (column != null)
                    {
                        bool alreadyAdded = false;
                        if (AvailableColumns != null)
                        {
                            foreach (WrappedAvailableColumn col in AvailableColumns)
                            {
                                if (column.AttributeClass == col.AttributeClass && column.AttributeName == col.AttributeName)
                                {
                                    alreadyAdded = true;
                                    break;
                                }
                            }
                        }
                        else
                            AvailableColumns = new ArrayList();

                        if (!alreadyAdded)
                            AvailableColumns.Add(column);
                    }
                }
            }
        }

        #region QueryWebServiceForColumns()
        /// <summary>
        /// Loads all available columns from the admin configuration service
        /// when the cache needs to be re-loaded.
        /// </summary>
        /// <returns></returns>
        private AvailableColumnsData QueryWebServiceForColumns()
        {
            // The list is reset first so that a cache refresh rebuilds it rather than adding to
            // the stale entries.
            this.AvailableColumns = new ArrayList();
            AdminConfigService acs = new AdminConfigService(LoginSessionManager.GetDefaultSession());
            acs.Url = ApplicationConfiguration.Current.GetUri("AdminConfigService").ToString();
            log.Debug("QueryWebServiceForColumns(): loading all available columns using url: " + acs.Url.ToString());
            if (acs != null)
            {
                AvailableColumnsData data = acs.GetAllAvailableColumns();
                this.ParseColumns(data);
                return data;
            }
            else
            {
                log.Error("QueryWebServiceForColumns(): could not load user columns with url: " + acs.Url.ToString());
                return null;
            }
        }

        #endregion QueryWebServiceForColumns()

        #region public WorkListTypeMetaDataData SaveWorkListData()
        /// <summary>
        /// Changes the original metadata in place by deleting hidden columns, renumbering visible
        /// ones and adding new ones, then sends it to the web service and replaces it with the
        /// service's result.
        /// </summary>
        public WorkListTypeMetaDataData SaveWorkListData()
        {
            Column col = null;
            int ordCounter;
            // items that were previously visible and are now not are "deleted"
            for (ordCounter = this.originalMetaData.DefaultListColumn.Rows.Count - 1; ordCounter >= 0; ordCounter--)
            {
                WorkListTypeMetaDataData.DefaultListColumnRow orig = (WorkListTypeMetaDataData.DefaultListColumnRow)this.originalMetaData.DefaultListColumn.Rows[ordCounter];
                if (orig.RowState == DataRowState.Deleted)
                    continue;
                // Grid columns are looked up by the localized display text, so captions must match
                // the current language resources.
                col = flexGrid.Cols[LanguageResources.LR.GetString(orig.DisplayText)];

                // if the column still exists and is visible then leave it alone
                // or if its not visible, delete it
                if (col == null || col.Visible == false)
                    orig.Delete();
            }

            // start at one since pat name was 0
            ordCounter = 1;

            // these are the “ADDED” columns.When the user drops a column
            // onto grid and keeps it there, it has now been "added"
            foreach (Column column in this.flexGrid.Cols)
            {
                if (column.Visible == false)
                    continue;

                // determine if this column was originally visible
                // this will gives us a list of the new, the old and the previously "deleted"
                WorkListTypeMetaDataData.DefaultListColumnRow found = null;
                foreach (WorkListTypeMetaDataData.DefaultListColumnRow tmp in this.originalMetaData.DefaultListColumn.Rows)
                {
                    if (tmp.RowState == DataRowState.Deleted)
                        continue;

                    if (column.Name.Equals(LanguageResources.LR.GetString(tmp.DisplayText)))
                    {
                        found = tmp;
                        break;
                    }
                }

                if (found == null)
                {
                    // get the column data table
                    if (this.AvailableColumns != null)
                    {
                        // Add a new column, because it didn't exist previously
                        foreach (WrappedAvailableColumn quatenexCol in this.AvailableColumns)
                        {
                            // A new column is matched by its caption against the wrapped column
                            // name; if nothing matches, no row is added, but the ordinal still
                            // advances.
                            if (column.Caption.Equals(quatenexCol.ColumnName))
                            {
                                // New rows get the current list type, the counter as ordinal, a
                                // fixed value of 10 and the current time.
                                this.originalMetaData.DefaultListColumn.AddDefaultListColumnRow(listType, quatenexCol.AttributeClass, quatenexCol.AttributeName, ordCounter, 10, quatenexCol.AttributeMessageIdentifier, DateTime.Now);
                                break;
                            }
                        }
                    }
                        
                }
                else
                {
                    // Otherwise, just update it
                    found.Ordinal = ordCounter;
                }

                ordCounter++;
            }

            // all done. Just need to save to the database
            WorkListMetaDataService service = null;
            try
            {
                service = new WorkListMetaDataService(LoginSessionManager.GetDefaultSession());
                service.Url = ApplicationConfiguration.Current.GetUri("WorkListMetaDataWebService").ToString();
            }
            catch (Exception ex)
            {
                // Only the proxy setup sits in the try block, so failures from
                // UpdateDefaultColumns are not logged here.
                ExceptionLogger.LogException(ex, "SaveWorkListData(): could not connect to worklist metadata web service with url: " + (service != null ? service.Url : null) + ", ex: ", true);
                // re-throw for handling in caller
                throw;
            }

            // use the web method to save this back
            this.originalMetaData = service.UpdateDefaultColumns(this.originalMetaData);
            // Accepting changes after the service returns clears the Deleted, Added and Modified
            // states, so the next save starts from a clean baseline.
            this.originalMetaData.AcceptChanges();

            // clear dirty flag
            isDirty = false;

            return this.originalMetaData;
        }

        #endregion public WorkListTypeMetaDataData SaveWorkListData()

        #region Data get/set operations
        /// <summary>
        /// Supplies fresh data only for the available-columns type and leaves all other types
        /// unchanged.
        /// </summary>
        private void staticDataCache_getUpdatedData(object sender, StaticDataTypes type, ref object updatedData)
        {
            if (type == StaticDataTypes.AvailableColumns)
                updatedData = QueryWebServiceForColumns();
        }

        #endregion
        #region IDisposable Members
        public void Dispose()
        {
            StaticDataCache.Instance.OnGetUpdatedData -= new StaticDataCache.GetUpdatedDataHandler(staticDataCache_getUpdatedData);
        }

        #endregion
    }
}

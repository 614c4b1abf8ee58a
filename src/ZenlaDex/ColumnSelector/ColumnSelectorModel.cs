/*
 * Builds the list of columns a user can choose from for a work list, taking them from one of two
 * sources depending on ListType. For any list type other than RisList, it asks the
 * AdminConfigService web service for the columns of that list type and turns each returned row
 * into a ColumnStruct with localized display text. For RisList, it reads the static
 * StudyListItem.AvailableColumns and numbers the columns by their position. Set ListType before
 * calling GetAvailableColumns, because it picks the branch and, for PACS lists, is sent to the
 * service as an integer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using log4net;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Ris.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.ColumnSelector
{
    public class ColumnSelectorModel
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ColumnSelector.ColumnSelectorModel");

        public WorkListTypes ListType { get; set; }

        /// <summary>
        /// Passes true, so PACS callers of this overload get only the columns the service marks as
        /// displayable.
        /// </summary>
        public List<ColumnStruct> GetAvailableColumns()
        {
            return GetAvailableColumns(true);
        }

        /// <summary>
        /// onlyDisplayable is used only in the PACS branch; the RIS branch always returns every
        /// entry of StudyListItem.AvailableColumns.
        /// </summary>
        public List<ColumnStruct> GetAvailableColumns(bool onlyDisplayable)
        {
            // simple case: get pacs thinghie
            if (ListType != WorkListTypes.RisList)
            {
                // The proxy is built from the default login session and then pointed at the URL
                // configured under "AdminConfigService"; the service is only called after Url is
                // set.
                AdminConfigService pacs = new AdminConfigService(LoginSessionManager.GetDefaultSession());
                Uri pacsUrl = ApplicationConfiguration.Current.GetUri("AdminConfigService");
                pacs.Url = pacsUrl.ToString();

                List<ColumnStruct> columnList = new List<ColumnStruct>();

                log.Debug("GetAvailableColumns(): loading all available columns using url: " + pacsUrl);
                // cast type properly
                AvailableColumnsConstraint constraint = new AvailableColumnsConstraint { ListType = (int)ListType };

                if (onlyDisplayable)
                {
                    // When onlyDisplayable is false, Displayable is left unset, so the service
                    // does not filter on displayability.
                    constraint.Displayable = "T";
                }

                AvailableColumnsConstraint[] constraintsArray = new AvailableColumnsConstraint[] { constraint };

                AvailableColumnsData availableColumnsData = pacs.GetAvailableColumns(constraintsArray);

                foreach (AvailableColumnsData.AvailableColumnsRow row in availableColumnsData.AvailableColumns.Rows)
                {
                    ColumnStruct columnStruct = new ColumnStruct();
                    columnStruct.attributeClass = row.AttributeClass;
                    columnStruct.attributeName = row.AttributeName;

                    // With a message identifier, the text is looked up in the language resources
                    // and the identifier is kept in LRConstant; without one, underscores become
                    // spaces, so "study_date" is shown as "study date".
                    if (!row.IsAttributeMessageIdentifierNull())
                    {
                        columnStruct.displayText = LR.GetString(row.AttributeMessageIdentifier);
                        columnStruct.LRConstant = row.AttributeMessageIdentifier;
                    }
                    else
                    {
                        columnStruct.displayText = columnStruct.attributeName.Replace("_", " ");
                    }

                    // Every PACS column starts unselected, and ordinal is left at its default in
                    // this branch.
                    columnStruct.isSelected = false;
                    columnList.Add(columnStruct);
                }

                return columnList;
            }
            // Get ris things
            else
            {
                List<ColumnStruct> returnList = new List<ColumnStruct>();
                ColumnStruct columnStruct;

                // In the RIS branch, i gives each column its position in AvailableColumns as its
                // ordinal (0, 1, 2, and so on), attributeClass is always "study", and LRConstant
                // and isSelected are not set.
                int i = 0;
                foreach (StudyInfoColumn sic in StudyListItem.AvailableColumns)
                {
                    columnStruct = new ColumnStruct();
                    columnStruct.attributeClass = "study";
                    columnStruct.attributeName = sic.ColumnName;
                    columnStruct.displayText = LR.GetString(sic.LrConstant);
                    columnStruct.ordinal = i;
                    returnList.Add(columnStruct);
                    i++;
                }

                return returnList;
            }
        }
    }
}

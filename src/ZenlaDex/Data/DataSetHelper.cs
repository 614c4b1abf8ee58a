/*
 * Provides static helpers for DataTable change detection and for refreshing computed columns;
 * neither method keeps state, so the public constructor is never needed.
 */
using System;
using System.Data;

namespace ZenlaDex.Data
{
    public class DataSetHelper
    {
        public DataSetHelper()
        { }

        public static bool HasChanges(DataTable dataTable)
        {
            bool hasChanges;
            // GetChanges returns null when nothing changed, so null and an empty table both count
            // as no changes.
            DataTable newTable = dataTable.GetChanges();
            hasChanges = (newTable != null && newTable.Rows.Count > 0);
            return hasChanges;
        }

        public static void RecalcExpressionColumns(DataTable table)
        {
            String saveExpression;
            foreach (DataColumn column in table.Columns)
            {
                if (column.Expression.Length > 0)
                {
                    saveExpression = column.Expression;
                    // The temporary expression must differ from the saved one: "1" normally, "2"
                    // when it already is "1". Restoring it then changes the expression again.
                    if (saveExpression != "1")
                    {
                        column.Expression = "1";
                    }
                    else
                    {
                        column.Expression = "2";
                    }
                    column.Expression = saveExpression;
                }
            }
        }
    }
}

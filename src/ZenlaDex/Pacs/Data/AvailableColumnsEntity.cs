using System.Data;
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Entity of the DataSet 'AvailableColumns'.
    /// </summary>
    public class AvailableColumnsEntity : DataSetEntityBase
    {
        /// <summary>
        /// The data table of the DataSet 'AvailableColumns'.
        /// </summary>
        public AvailableColumnsData AvailableColumnsData;
    }
}

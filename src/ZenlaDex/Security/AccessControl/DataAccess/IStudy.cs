using ZenlaDex.Data;
using ZenlaDex.Security.AccessControl.Data;

namespace ZenlaDex.Security.AccessControl.DataAccess
{
    /// <summary>
    /// An interface for study entities. This interface inherits context only because of context migration.
    /// </summary>
    public interface IStudy : IContext
    {
        /// <summary>
        /// Our hack to get around reflection
        /// </summary>
        /// <param name="column">the column name in the format "spaceclass.attributeName" e.g. study.study_uid</param>
        /// <returns>
        /// the corresponding value for this column or null if the context does not have the specified column
        /// </returns>
        string GetValueForColumn(string column);
    }
}

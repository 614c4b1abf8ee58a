using System.Collections.Generic;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The operation categories of one kind (user, study or report), by category name; each
    /// category is the root of its operation tree.
    /// </summary>
    public class OperationList
    {
        private readonly SortedDictionary<string, Operation> categories = new SortedDictionary<string, Operation>();

        public SortedDictionary<string, Operation> Categories
        {
            get { return categories; }
        }

        /// <summary>
        /// Searches every category for the operation with the given data source name; null when
        /// none has it.
        /// </summary>
        public Operation FindByDataSrcName(string dataSrcName)
        {
            foreach (Operation category in categories.Values)
            {
                if (category.DataSrcName == dataSrcName)
                {
                    return category;
                }
                Operation found = category.FindByDataSrcName(dataSrcName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Clears the authorization state of every operation; the operations stay.
        /// </summary>
        public void Clear()
        {
            foreach (Operation category in categories.Values)
            {
                category.Clear();
            }
        }

        public void InitDisplayProperties()
        {
            foreach (Operation category in categories.Values)
            {
                category.InitDisplayProperties();
            }
        }
    }
}

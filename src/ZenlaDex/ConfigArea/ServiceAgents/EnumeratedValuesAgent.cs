using System.Collections.Generic;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
    /// <summary>
    /// The values the server enumerates for one attribute (for example the study modalities),
    /// read from the static data cache.
    /// </summary>
    public class EnumeratedValuesAgent
    {
        private readonly IStaticDataCache cache;
        private readonly EnumeratedValueType type;

        public EnumeratedValuesAgent(IStaticDataCache cache, EnumeratedValueType type)
        {
            this.cache = cache;
            this.type = type;
        }

        /// <summary>
        /// The attribute's values in the order the server gave them; when the cache's copy is stale,
        /// the values login loaded into the application configuration.
        /// </summary>
        public List<string> GetData()
        {
            List<string> values = new List<string>();
            EnumeratedValuesData data = cache.GetData<EnumeratedValuesData>(StaticDataTypes.EnumeratedValues, () => ApplicationConfiguration.Current.CachedEnumeratedValues);
            if (data != null)
            {
                foreach (EnumeratedValuesData.EnumeratedValuesRow row in data.EnumeratedValues)
                {
                    if (row.AttributeClass == type.AttributeClass && row.AttributeName == type.AttributeName)
                    {
                        values.Add(row.AttributeValue);
                    }
                }
            }
            return values;
        }
    }
}

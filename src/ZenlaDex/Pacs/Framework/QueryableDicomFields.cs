namespace ZenlaDex.Pacs.Framework
{
    using ZenlaDex.Framework.Services;
    using ZenlaDex.Pacs.Data;
    using log4net;

    /// <summary>
    /// Caches, by "class.name", which record fields can be queried and the constraint separator for
    /// each.
    /// </summary>
    public class QueryableDicomFields
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Framework.QueryableDicomFields");

        private DataDictionaryData[] dataDictionaryQueryableItems = new DataDictionaryData[0];

        private readonly System.Collections.Hashtable queryableDF = new System.Collections.Hashtable();

        private readonly ZenlaDex.Framework.Services.IWorklistMetaDataService workListMetadataService;

        public QueryableDicomFields(ZenlaDex.Framework.Services.IWorklistMetaDataService workListMetadataService)
        {
            this.workListMetadataService = workListMetadataService;
            this.LoadDicomFields();
        }

        /// <summary>
        /// Load a list of dicom fields that are queryable
        /// Loads using brech-mode (this stores all data into memory
        /// </summary>
        private void LoadDicomFields()
        {
            log.Debug("LoadDicomFields():  about to make asyn call to BeginGetQueryableDataDictionaryItems");

            // A synchronous service call made once per instance. Its result is dropped after
            // indexing.
            this.dataDictionaryQueryableItems = this.workListMetadataService.GetQueryableDataDictionaryItems();

            foreach (DataDictionaryData df in this.dataDictionaryQueryableItems)
            {
                // Only the first dictionary row of each item is used, and rows without a class or
                // name are skipped.
                if (df.DataDictionary[0].Class != null && df.DataDictionary[0].Name != null)
                {
                    // A missing separator is stored as an empty string so that
                    // hasConstraintSeperator treats it as absent.
                    var constraintSeperator = df.DataDictionary[0].IsConstraintSeperatorNull() ? "" : df.DataDictionary[0].ConstraintSeperator;
                    // Hashtable.Add throws ArgumentException on a duplicate "class.name" key,
                    // which aborts construction.
                    this.queryableDF.Add(df.DataDictionary[0].Class + "." + df.DataDictionary[0].Name, constraintSeperator);
                }
            }

            // reset the dataDictionaryQueryableItems array to release memory
            this.dataDictionaryQueryableItems = null;
        }

        /// <summary>
        /// Checks if attributeclass and attributename are supported
        /// </summary>
        /// <param name="attributeclass">Dicom attribute class</param>
        /// <param name="attributeName">Dicom Attribute name</param>
        /// <returns>boolean true if the attributeclass and attributename are supported</returns>
        public bool isDicomField(string attributeclass, string attributeName)
        {
            // Keys are case-sensitive, so the class and name must match the stored spelling
            // exactly.
            return this.queryableDF.ContainsKey(attributeclass + "." + attributeName);
        }

        /// <summary>
        /// Checks if the field given by attributeclass and attributename has a constraint separator
        /// </summary>
        /// <param name="attributeclass">Dicom attribute class</param>
        /// <param name="attributeName">Dicom Attribute name</param>
        /// <returns>boolean true if the field has a non-empty constraint separator</returns>
        public bool hasConstraintSeperator(string attributeclass, string attributeName)
        {
            // An unknown field gives null from the Hashtable and reports false, as does an empty
            // separator.
            return this.queryableDF[attributeclass + "." + attributeName] != null && this.queryableDF[attributeclass + "." + attributeName].ToString() != "";
        }

        private static QueryableDicomFields current;
        private static readonly object sync = new object();

        /// <summary>
        /// Singleton instance of this class
        /// </summary>
        /// <returns></returns>
        public static QueryableDicomFields Current
        {
            // Built lazily under the lock, so concurrent first calls make only one service
            // request.
            get
            {
                lock (sync)
                {
                    if (current == null)
                    {
                        current = new QueryableDicomFields(new WorklistMetaDataService());
                    }
                    return current;
                }
            }
        }
    }
}

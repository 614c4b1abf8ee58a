/*
 * Wraps a typed DataDictionaryData dataset, registered as the entity's primary dataset, and
 * filters its DataDictionary table by class. The constructor runs InitializeComponent, so
 * GetClassAttributeView always has a dataset to query. Dispose releases the components container,
 * if one is set, before the base class.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Reflection;
using log4net;

namespace ZenlaDex.Pacs.Data
{
    /**
	 * Entity holding data dictionary data in a typed dataset.
	 */
    public class DataDictionaryEntity : ZenlaDex.Data.DataSetEntityBase
    {
        public DataDictionaryData DataDictionaryData;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private Container components = null;

        public DataDictionaryEntity() {
            ///
            /// Required support for the Visual Designer.
            ///
            InitializeComponent();
        }

        /**
        * Clean up any resources being used.
        */
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /**
         * Required method for designer support.
         */
        private void InitializeComponent() {
            this.DataDictionaryData = new DataDictionaryData();
            ((System.ComponentModel.ISupportInitialize)(this.DataDictionaryData)).BeginInit();
            //
            // DataDictionaryData
            //
            this.DataDictionaryData.DataSetName = "DataDictionaryData";
            this.DataDictionaryData.Locale = new CultureInfo("en-US");
            this.PrimaryDataSet = this.DataDictionaryData;
            ((System.ComponentModel.ISupportInitialize)(this.DataDictionaryData)).EndInit();
        }
        #endregion
        /// <summary>
        /// Returns a view of the DataDictionary rows whose class column equals classContext. When
        /// no row matches, it logs an error and returns null. A null classContext is filtered as an
        /// empty string.
        /// </summary>
        public DataView GetClassAttributeView(string classContext) {
            DataView resultView = new DataView(DataDictionaryData.DataDictionary);
            // Single quotes are doubled so the value stays one string literal in the RowFilter
            // expression, e.g. a'b becomes class = 'a''b'.
            resultView.RowFilter = "class = '" + (classContext ?? string.Empty).Replace("'", "''") + "'";
            if (resultView.Count == 0) {
                log.Error(classContext + " is not a valid class. Returning null.");
                return null;
            }
            return resultView;
        }
    }
}

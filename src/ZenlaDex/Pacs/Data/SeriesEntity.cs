using System.ComponentModel;
using System.Globalization;

namespace ZenlaDex.Pacs.Data
{
    /**
	 * Entity holding series data in a typed dataset.
	 */
    public class SeriesEntity : ZenlaDex.Data.DataSetEntityBase
    {
        public SeriesData SeriesData;
        private Container components = null;

        /// <summary>
        /// The entity registers itself with the supplied container, so that container's disposal
        /// also reaches this entity.
        /// </summary>
        public SeriesEntity(System.ComponentModel.IContainer container) {
            ///
            /// Required support for the Visual Designer.
            ///
            container.Add(this);
            InitializeComponent();
        }
        public SeriesEntity() {
            ///
            /// Required support for the Visual Designer.
            ///
            InitializeComponent();
        }


        #region Component Designer generated code

        /**
		* Clean up any resources being used.
		*/
        protected override void Dispose(bool disposing) {
            // Owned components are released only on explicit disposal, not from a finalizer.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /**
         * Required method for designer support.
         */
        private void InitializeComponent() {
            this.SeriesData = new SeriesData();
            ((System.ComponentModel.ISupportInitialize)(this.SeriesData)).BeginInit();
            //
            // SeriesData
            //
            this.SeriesData.DataSetName = "SeriesData";
            this.SeriesData.Locale = new CultureInfo("en-US");
            this.PrimaryDataSet = this.SeriesData;
            ((System.ComponentModel.ISupportInitialize)(this.SeriesData)).EndInit();

        }
        #endregion

    }
}

/*
 * Builds an entity whose primary dataset is a WorkListTypeMetaDataData, naming it and fixing its
 * locale to en-US between BeginInit and EndInit so these settings apply as one initialization.
 */
using System.Globalization;
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data {
    public class WorkListTypeMetaDataEntity : DataSetEntityBase {

        public WorkListTypeMetaDataData WorkListTypeMetaDataData;

        public WorkListTypeMetaDataEntity()
        {
            WorkListTypeMetaDataData = new WorkListTypeMetaDataData();
			((System.ComponentModel.ISupportInitialize)(WorkListTypeMetaDataData)).BeginInit();
            WorkListTypeMetaDataData.DataSetName = "WorkListTypeMetaDataData";
            WorkListTypeMetaDataData.Locale = new CultureInfo("en-US");
			PrimaryDataSet = WorkListTypeMetaDataData;
			((System.ComponentModel.ISupportInitialize)(WorkListTypeMetaDataData)).EndInit();
        }
    }
}

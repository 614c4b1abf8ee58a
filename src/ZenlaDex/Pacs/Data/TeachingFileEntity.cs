using System.Globalization;
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Wraps the teaching file DataSet (folders and folder items) as the primary set.
    /// </summary>
    public class TeachingFileEntity : DataSetEntityBase
    {
        public TeachingFileData teachingFileData;

        public TeachingFileEntity()
            : base()
        {
            teachingFileData = new TeachingFileData();
            teachingFileData.BeginInit();
            teachingFileData.DataSetName = "TeachingFileData";
            teachingFileData.Locale = new CultureInfo("en-US");

            PrimaryDataSet = teachingFileData;
            teachingFileData.EndInit();
        }
    }
}

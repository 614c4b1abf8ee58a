using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// this is a class to contain supported and installed entity class, which will build the supported config
    /// </summary>
    public class PrinterConfigDataSets : EntityBase
    {
        /// <summary>
        /// represent data set for supported printer configuration
        /// </summary>
        public PrinterConfigSupportedEntity PrinterConfigSupportedEntity { get; set; }

        /// <summary>
        /// representin data set for installed printer configuration
        /// </summary>
        public PrinterConfigInstalledEntity PrinterConfigInstalledEntity { get; set; }
    }
}

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Enum for the different types of global configuration data.
    /// This is currently: XML configuration values as they appear in AppConfig.xml,
    /// as well as <see cref="MediaExportEnabled">a flag</see> whether the media export is configured to be enabled.
    /// </summary>
    public enum ConfigDataEnum
    {
        /// <summary>
        /// An Xml Definition for our Config
        /// </summary>
        DisplayConfigXml,
        /// <summary>
        /// flag whether the media export is configured to be enabled.
        /// </summary>
        MediaExportEnabled
    }
}

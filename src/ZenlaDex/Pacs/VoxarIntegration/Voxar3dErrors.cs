namespace ZenlaDex.Pacs.VoxarIntegration
{
    /// <summary>
    /// Descriptions of the COM errors a Voxar 3D load reports.
    /// </summary>
    internal static class Voxar3dErrors
    {
        /// <summary>
        /// The error the image importer reports when it cannot retrieve an image's data (see ImageImporter).
        /// </summary>
        private const int RetrievalFailed = unchecked((int)0x8004043C);

        /// <summary>
        /// True with a description for an error this client knows; false for any other.
        /// </summary>
        public static bool ErrorDescription(int errorCode, out string description)
        {
            switch (errorCode)
            {
                case RetrievalFailed:
                    description = "The image data could not be retrieved.";
                    return true;
                default:
                    description = null;
                    return false;
            }
        }
    }
}

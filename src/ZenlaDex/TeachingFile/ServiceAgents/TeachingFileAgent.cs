using System;
using System.Xml;
using ZenlaDex;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.TeachingFile.ServiceAgents
{
    /// <summary>
    /// This proxy class converts between Xml strings and Xml nodes for the teaching file web service.
    /// </summary>
    public sealed class TeachingFileAgent
    {
        #region constructors...
        private TeachingFileAgent() {}
        #endregion constructors...

        /// <summary>
        /// Service agent pass through to the web service; converts from XmlNode to Xml string.
        /// </summary>
        /// <param name="folderID">The global ID of the folder to work with;</param>
        /// <param name="ownerID">The ID of the folder owner.</param>
        public static string RetrieveRoleAccess(GlobalFolderId folderID, string ownerID)
        {
            // Each call makes its own proxy from the default login session and reads the service
            // address again from configuration.
            SecureTeachingFileWebService service = new SecureTeachingFileWebService(LoginSessionManager.GetDefaultSession());
            Uri uri = ApplicationConfiguration.Current.GetUri("TeachingFileService");

            if (uri == null)
                throw new InvalidOperationException("Unable to retrieve teaching file uri from application configuration.");

            service.Url = uri.AbsoluteUri;

            XmlNode result = service.GetFolderPermissions(folderID, ownerID);

            // A null reply is returned as an empty string, so callers must check for empty rather
            // than null.
            if (result != null)
                return result.OuterXml;

            return "";
        }

        /// <summary>
        /// Service agent pass through to the web service; converts from Xml string to XmlNode.
        /// </summary>
        /// <param name="ownerID">The ID of the folder owner.</param>
        /// <param name="roleAccessXml">The updated Xml of folder permissions.</param>
        public static GlobalFolderId SaveRoleAccess(string ownerID, string roleAccessXml)
        {
            SecureTeachingFileWebService service = new SecureTeachingFileWebService(LoginSessionManager.GetDefaultSession());
            Uri uri = ApplicationConfiguration.Current.GetUri("TeachingFileService");

            if (uri == null)
                throw new InvalidOperationException("Unable to retrieve teaching file uri from application configuration.");
            
            service.Url = uri.AbsoluteUri;

            XmlDocument doc = new XmlDocument();
            // Malformed XML is rethrown with the parse error as the inner exception, before the
            // service is called.
            try
            {
                doc.LoadXml(roleAccessXml);
            }
            catch (Exception exception)
            {
                throw new Exception("Exception loading the role access xml into a document.", exception);
            }

            try
            {
                // Service errors are logged and shown, and the method returns null instead of
                // throwing. A null result means the save failed.
                return service.UpdateFolderPermissions(doc.DocumentElement, ownerID);
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, LanguageResources.LR.GetString("LR_ERROR_OCCURRED"), true, true);
            }
            return null;
        }

    }
}

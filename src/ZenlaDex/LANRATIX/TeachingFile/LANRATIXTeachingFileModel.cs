/*
 * Sends a list of teaching-file records to the teaching-file web service and reports the outcome
 * as a bool, logging the exception and returning false if anything throws.
 */
using System;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;
using System.Collections.Generic;

namespace ZenlaDex.LANRATIX.TeachingFile
{
    class LANRATIXTeachingFileModel : BaseModel
    {
        #region Instance Data

        private static readonly log4net.ILog log =
                 log4net.LogManager.GetLogger("ZenlaDex.LANRATIX.TeachingFile.LANRATIXTeachingFileModel");

        #endregion Instance Data

        #region Methods 

        public static bool AddToLANRATIXTeachingFile(List<Pacs.Data.LANRATIXTeachingFileInfo> tfInfoList)
        {
            try
            {
                // The proxy is built on the default login session and pointed at the URI
                // configured under "TeachingFileService"; a missing setting or a failed call ends
                // up in the catch below.
                Pacs.Web.Services.Proxy.TeachingFileWebService t = new Pacs.Web.Services.Proxy.TeachingFileWebService(LoginSessionManager.GetDefaultSession());
                t.Url = ApplicationConfiguration.Current.GetUri("TeachingFileService").ToString();
                return t.AddLANRATIXTeachingFile(tfInfoList);
            }
            catch (Exception ex)
            {
                log.Error("AddToLANRATIXTeachingFile(): Could not add records to LANRATIX Teaching File. Error is: " + ex);
                return false;
            }
        }

        #endregion Methods
    }
}

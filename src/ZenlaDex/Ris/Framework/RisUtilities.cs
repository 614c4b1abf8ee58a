using System;
using System.Linq;
using ZenlaDex.Cache;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.Ris.Framework
{
    /// <summary>
    /// RIS related utility methods.
    /// </summary>
    public class RisUtilities : IRisUtilities
    {

        #region Singleton
        public static IRisUtilities Instance { get; private set; }

        static RisUtilities()
        {
            // Created once by the static constructor, so every caller shares this one instance.
            Instance = new RisUtilities();
        }

        // hide default constructor
        private RisUtilities()
        {
        }
        #endregion

        /// <summary>
        /// Uses the StudyInfoService to find out whether the DALMETRO RIS worklist
        /// service is among the accessed application services.  Returns false
        /// if it is not, or if this could not be determined.
        /// </summary>
        public bool QueryForDalmetroRis()
        {
            var studyInfoService = new Clinical.Web.Services.Proxy.StudyInfoService(LoginSessionManager.GetDefaultSession())
            {
                Url = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GetUri("StudyInfoService").ToString()
            };
            Func<Clinical.Data.ApplicationServiceType[]> serviceQueryTypesDelegate = studyInfoService.GetAccessedApplicationServices;
            Clinical.Data.ApplicationServiceType[] accessedAppServicesArray = null;

            try
            {
                CacheManager cm = CacheManager.GetCacheManager();
                // Goes through the cache manager under a fixed key, so the web service is called
                // only when there is no cached value.
                accessedAppServicesArray = cm.GetData<Clinical.Data.ApplicationServiceType[]>(
                    "GetAccessedApplicationServices", serviceQueryTypesDelegate);
            }
            catch (Exception ex)
            {
                // Any failure, including a failed URL lookup inside the cache call, leaves the
                // array null, so the method returns false rather than throwing.
                log.Error("QueryForDalmetroRis(): Could not determine if a RIS was present, assuming none.", ex);
            }

            // False when the call failed, and also when the service is not in the list.
            return ((accessedAppServicesArray != null)
                        && (accessedAppServicesArray.Contains(Clinical.Data.ApplicationServiceType.DalmeTro)));
        }


        #region Data
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Ris.Framework.RisUtilites");
        #endregion

    }
}

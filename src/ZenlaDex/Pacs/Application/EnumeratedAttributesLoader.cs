using System;
using System.Collections;

using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// Loads the enumerated attribute values of the server (through the static data cache) and the
    /// key image note document titles after login, and gives the modalities and body parts the
    /// display offers.
    /// </summary>
    public class EnumeratedAttributesLoader
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.Application.EnumeratedAttributesLoader");

        private const string StudyAttributeClass = "study";
        private const string ModalityAttributeName = "modality";
        private const string BodyPartAttributeName = "body_part";

        private readonly StaticDataCache staticDataCache;
        private readonly AdminConfigService adminConfigService;
        private readonly KeyObjectService keyObjectService;
        private readonly ILoginSessionStore loginSessionStore;

        public EnumeratedAttributesLoader(StaticDataCache staticDataCache, AdminConfigService adminConfigService, KeyObjectService keyObjectService, ILoginSessionStore loginSessionStore)
        {
            this.staticDataCache = staticDataCache;
            this.adminConfigService = adminConfigService;
            this.keyObjectService = keyObjectService;
            this.loginSessionStore = loginSessionStore;
            AllowedModalities = new ArrayList();
            BodyPartsList = new ArrayList();
        }

        /// <summary>
        /// Modalities the server enumerates for studies.
        /// </summary>
        public ArrayList AllowedModalities { get; private set; }

        /// <summary>
        /// Body parts the server enumerates for studies.
        /// </summary>
        public ArrayList BodyPartsList { get; private set; }

        /// <summary>
        /// Fetches the values (the cache asks the server only when its copy is stale) and keeps
        /// them in the application configuration.
        /// </summary>
        public void LoadEnumeratedAttributes()
        {
            EnumeratedValuesData values = staticDataCache.GetData<EnumeratedValuesData>(
                StaticDataTypes.EnumeratedValues, delegate { return adminConfigService.GetEnumeratedValues(); });
            ApplicationConfiguration.Current.CachedEnumeratedValues = values;

            AllowedModalities.Clear();
            BodyPartsList.Clear();
            if (values != null)
            {
                foreach (EnumeratedValuesData.EnumeratedValuesRow row in values.EnumeratedValues)
                {
                    if (row.AttributeClass != StudyAttributeClass)
                        continue;
                    if (row.AttributeName == ModalityAttributeName)
                        AllowedModalities.Add(row.AttributeValue);
                    else if (row.AttributeName == BodyPartAttributeName)
                        BodyPartsList.Add(row.AttributeValue);
                }
            }

            // The key image note titles are read only for users who may make key images.
            if (!loginSessionStore.IsAuthorized(LoginSessionManager.ZENLADEX_PACS_CLIENT_KEY_IMAGES))
                return;
            try
            {
                ApplicationConfiguration.Current.DocumentTitles = keyObjectService.GetAllDocumentTitles();
            }
            catch (Exception ex)
            {
                log.Error("LoadEnumeratedAttributes: could not load the document titles", ex);
            }
        }
    }
}

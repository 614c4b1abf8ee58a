/*
 * Sends the pending edits of the cached enumerated values to the admin service. It then marks the
 * edits as accepted and gives the updated data to the static data cache.
 */
using System;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace impax_client_framework
{
	public class EnumeratedAttributesSaver
	{
		private readonly IAdminConfigService adminConfigService;
		private readonly IStaticDataCache staticDataCache;
		private readonly IEnumeratedAttributesConfiguration enumeratedAttributesConfig;

		public EnumeratedAttributesSaver(IAdminConfigService adminConfigService, IStaticDataCache staticDataCache, IEnumeratedAttributesConfiguration enumeratedAttributesConfig)
		{
			this.adminConfigService = adminConfigService;
			this.staticDataCache = staticDataCache;
			this.enumeratedAttributesConfig = enumeratedAttributesConfig;
		}

        public void SaveEnumeratedValuesData()
		{
			var cachedData = enumeratedAttributesConfig.CachedEnumeratedValues;

			// If no change, do nothing 
			if (cachedData.GetChanges() == null)
			{
				return;
			}

			// Call web service 
			try
			{
				// Only the changed rows go to the service, taken by a second GetChanges call.
				adminConfigService.UpdateEnumeratedValues((EnumeratedValuesData)cachedData.GetChanges());
				// Runs only after the service call succeeds. If the call fails, the edits stay
				// pending and a later save sends them again.
				cachedData.AcceptChanges();
				staticDataCache.DataUpdated(StaticDataTypes.EnumeratedValues, cachedData);
			}
			catch (Exception ex)
			{
				// The error is logged and not rethrown, so callers get no sign that the save
				// failed.
				ExceptionLogger.LogException(ex, "SaveEnumeratedValuesData(): could not update enumerated attributes: ", true);
			}
		}
	}
}

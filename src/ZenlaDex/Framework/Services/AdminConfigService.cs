/*
 * Forwards IAdminConfigService calls to the generated admin configuration proxy, aimed at the
 * configured endpoint and authenticated by the default login session.
 */
using System;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.Framework.Services
{
	/// <summary>
	/// Client info gathering web service
	/// </summary>
	public class AdminConfigService : ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService, IAdminConfigService
	{
		public AdminConfigService() : base((ITicketSource)LoginSessionManager.GetDefaultSession()) 
		{
			// Overrides the proxy's endpoint with the configured "AdminConfigService" address.
			this.Url = ApplicationConfiguration.Current.GetUri("AdminConfigService").ToString();
		}

		#region IAdminConfigService Members

		/// <summary>
		/// Explicit interface implementations, so these members are reachable only through an
		/// IAdminConfigService reference.
		/// </summary>
		EnumeratedValuesData IAdminConfigService.GetEnumeratedValues() 
		{
			return base.GetEnumeratedValues();
		}
		void IAdminConfigService.UpdateEnumeratedValues(EnumeratedValuesData data) 
		{
			base.UpdateEnumeratedValues(data);
		}
		StudyCommentData IAdminConfigService.UpdateStudyComments(StudyCommentData data) 
		{
		    return base.UpdateStudyComments(data);
		}
		/// <summary>
		/// Begin and End form one asynchronous call: End takes the IAsyncResult that Begin
		/// returned.
		/// </summary>
		IAsyncResult IAdminConfigService.BeginGetAllStudyComments(AsyncCallback callback, object asyncState) 
		{
		    return base.BeginGetAllStudyComments(callback, asyncState);
		}
		StudyCommentData IAdminConfigService.EndGetAllStudyComments(IAsyncResult result) 
		{
		    return base.EndGetAllStudyComments(result);
		}

		#endregion
	}
}

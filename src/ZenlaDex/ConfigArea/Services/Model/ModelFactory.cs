/*
 * Builds a UserModel whose connection points at the configured ImpaxUser service. Each outgoing
 * request is stamped with the default session's authentication ticket in a header named ZenlaDex.
 */
using System;
using System.Net;
using System.Collections.Generic;
using ZenlaDex.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.User.Model;

namespace ZenlaDex.ConfigArea.Services.Model
{
	/// <summary>
	/// Summary description for ModelFactory.
	/// </summary>
	static class ModelFactory
	{
		static public void AddTicketToRequest(WebRequest request)
		{
			// Inject the authentication header into the request
			LoginSession session = LoginSessionManager.GetDefaultSession();
			string authenticationTicket = session.GetAuthenticationTicket();
			request.Headers.Add("ZenlaDex", authenticationTicket);
		}

		static public UserModel Create()
		{
			Uri connectionData = ApplicationConfiguration.GetServiceUri("ImpaxUser");
			if (null == connectionData)
			{
				throw new InvalidOperationException("The Application Server does not support the ImpaxUser services");
			}
			
			// A base path without a trailing slash loses its last segment when relative paths are
			// resolved against it. For example, /svc with x resolves to /x, while /svc/ gives
			// /svc/x.
			if (!connectionData.AbsolutePath.EndsWith("/"))
			{
				connectionData = new Uri(connectionData, connectionData.AbsolutePath + "/");
			}
			
			return new UserModel
			{
				// Replace this connection's request parameter
				Policy = new Connection
				{
					Location = new List<Uri> { connectionData },
					RequestCustomizer = AddTicketToRequest
				}
			};
		}

	}
}

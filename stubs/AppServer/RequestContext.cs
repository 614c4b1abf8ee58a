// Stand-in application server: what the handlers know of the request being answered (the caller's
// credentials from HTTP basic authentication, the station it came from, and the host name and port the client reached the server by).
using System;
using System.Net;
using System.Text;

namespace AppServer
{
	public class RequestContext
	{
		[ThreadStatic]
		private static RequestContext current;

		public static RequestContext Current
		{
			get { return current; }
			set { current = value; }
		}

		public RequestContext(HttpListenerRequest request)
		{
			Host = request.Headers["Host"] ?? request.Url.Authority;
			Ticket = request.Headers["ZenlaDex"];
			// A request from this machine comes from its host name, as its clients name their station.
			Station = IPAddress.IsLoopback(request.RemoteEndPoint.Address) ? Dns.GetHostName() : request.RemoteEndPoint.Address.ToString();
			string authorization = request.Headers["Authorization"];
			if (authorization != null && authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
			{
				string pair = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim()));
				int colon = pair.IndexOf(':');
				UserName = colon < 0 ? pair : pair.Substring(0, colon);
				Password = colon < 0 ? "" : pair.Substring(colon + 1);
				// A credential with a domain comes as DOMAIN\user.
				int slash = UserName.IndexOf('\\');
				if (slash >= 0)
				{
					Domain = UserName.Substring(0, slash);
					UserName = UserName.Substring(slash + 1);
				}
			}
		}

		/// <summary>
		/// Host name and port of the request, as the client wrote them (its settings).
		/// </summary>
		public string Host { get; private set; }

		/// <summary>
		/// The station (host) the request came from.
		/// </summary>
		public string Station { get; private set; }

		public string UserName { get; private set; }

		/// <summary>
		/// The authentication ticket login handed out, which the client's services send in the ZenlaDex header.
		/// </summary>
		public string Ticket { get; private set; }

		public string Password { get; private set; }

		public string Domain { get; private set; }

		/// <summary>
		/// Asks the client for its credentials (an HTTP 401 answer) when the request came without them.
		/// </summary>
		public void RequireCredentials()
		{
			if (UserName == null)
				throw new CredentialsRequiredException();
		}
	}
}

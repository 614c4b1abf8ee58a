// Stand-in application server: thrown by a handler that needs the caller's credentials when the request
// came without them; the server answers HTTP 401, as a web server with basic authentication does.
using System;

namespace AppServer
{
	public class CredentialsRequiredException : Exception
	{
	}
}

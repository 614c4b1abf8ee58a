using System.Web;

namespace ZenlaDex.Framework.Web.Rest
{
	/// <summary>
	/// Declares a dynamic service implemented by a REST web service.  Handles this HTTP "method"
	/// </summary>
	public sealed class RestDeleteAttribute : RestBaseAttribute
	{

	}
}

namespace ZenlaDex.Web.Services.Proxy
{
	/// <summary>
	/// Async state that a caller of BeginInvoke may pass: SoapProxyBase fills in the call so that
	/// EndInvoke can log which call failed.
	/// </summary>
	public class SoapProxyBaseAsyncState
	{
		public string MethodName { get; set; }

		public object[] Parameters { get; set; }

		public SoapProxyBase ProxyBase { get; set; }
	}
}

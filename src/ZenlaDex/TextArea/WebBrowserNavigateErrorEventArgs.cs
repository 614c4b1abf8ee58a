/*
 * Carries the failed URL, the frame name and the status code of one navigation error, all fixed at
 * construction and read-only, plus the inherited Cancel flag that a handler may set.
 */
using System.ComponentModel;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Arguments of a navigation error of the embedded web browser.
	/// </summary>
	public class WebBrowserNavigateErrorEventArgs : CancelEventArgs
	{
		private readonly string url;
		private readonly string frame;
		private readonly int statusCode;

		public WebBrowserNavigateErrorEventArgs(string url, string frame, int statusCode, bool cancel) : base(cancel)
		{
			this.url = url;
			this.frame = frame;
			this.statusCode = statusCode;
		}

		public string Url
		{
			get { return url; }
		}

		public string Frame
		{
			get { return frame; }
		}

		public int StatusCode
		{
			get { return statusCode; }
		}
	}
}

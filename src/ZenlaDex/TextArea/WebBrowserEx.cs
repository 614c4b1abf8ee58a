/*
 * Extends the WinForms browser so that navigation failures from the underlying ActiveX control
 * surface as a NavigateError event. When the control creates its event sink, a private sink for
 * DWebBrowserEvents2 is connected through a connection-point cookie. On detach, that cookie is
 * disconnected before the base detaches. The sink turns the COM callback's ref arguments into
 * event args, raises the event, and copies the handler's Cancel back to the control.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Web browser that also reports navigation errors (DWebBrowserEvents2.NavigateError).
	/// </summary>
	public class WebBrowserEx : WebBrowser
	{
		private AxHost.ConnectionPointCookie cookie;
		private WebBrowserExEventSink sink;

		public event WebBrowserNavigateErrorEventHandler NavigateError;

		protected override void CreateSink()
		{
			base.CreateSink();
			sink = new WebBrowserExEventSink(this);
			// Runs after base.CreateSink so the standard events stay wired, and the cookie holds
			// the connection until DetachSink.
			cookie = new AxHost.ConnectionPointCookie(ActiveXInstance, sink, typeof(DWebBrowserEvents2));
		}

		protected override void DetachSink()
		{
			if (cookie != null)
			{
				cookie.Disconnect();
				// Clearing the cookie makes a repeated DetachSink skip the disconnect.
				cookie = null;
			}
			base.DetachSink();
		}

		protected virtual void OnNavigateError(WebBrowserNavigateErrorEventArgs e)
		{
			if (NavigateError != null)
			{
				NavigateError(this, e);
			}
		}

		private class WebBrowserExEventSink : StandardOleMarshalObject, DWebBrowserEvents2
		{
			private readonly WebBrowserEx browser;

			public WebBrowserExEventSink(WebBrowserEx browser)
			{
				this.browser = browser;
			}

			public void NavigateError(object pDisp, ref object URL, ref object frame, ref object statusCode, ref bool cancel)
			{
				// The casts expect a string URL and frame and an int status code; any other type
				// throws InvalidCastException.
				WebBrowserNavigateErrorEventArgs e = new WebBrowserNavigateErrorEventArgs((string)URL, (string)frame, (int)statusCode, cancel);
				browser.OnNavigateError(e);
				// Writing through the ref parameter hands the handler's Cancel decision back to
				// the control.
				cancel = e.Cancel;
			}
		}
	}
}

/*
 * Wraps a caught exception with context about where it was caught and turns it into two texts: a
 * localized message for the user and a multi-line entry for the log. ClientException shows one
 * generic localized message and logs its own message, the method name and the inner exception's
 * message and stack trace. WebServiceException adds the web method and URL. CommunicationException
 * adds a status code, picks its user message from the kind of inner exception and lists all of
 * these details in its log entry.
 */
using System;
using System.Text;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework
{
    public class ClientException : Exception
    {
        /// <summary>
        /// The name of the method that caught the exception; it may be null, and GetLogEntryMessage
        /// then leaves out the "Method:" line.
        /// </summary>
        string caughtInMethod;

        /// <summary>
        /// Chains to the full constructor with a null method name.
        /// </summary>
        public ClientException(string message, Exception innerException)
            : this(message, innerException, null)
        {
        }

        public ClientException(string message, Exception innerException, string method)
            : base(message, innerException)
        {
            this.caughtInMethod = method;
        }

        public string CaughtInMethod
        {
            get { return this.caughtInMethod; }
        }

        /// <summary>
        /// Returns the same generic localized text whatever the inner exception was; subclasses
        /// override this to be more specific.
        /// </summary>
        public virtual string GetDisplayMessage()
        {
            return LR.GetString("LR_GENERIC_ERROR_GUI_MESSAGE");
        }

        /// <summary>
        /// Builds CRLF-separated lines, for example "\r\nMessage: Load failed\r\nMethod:
        /// Open\r\nException: &lt;inner message&gt;\r\n&lt;inner stack&gt;". It reads
        /// InnerException.Message, so it expects the exception to have been built with a non-null
        /// inner exception.
        /// </summary>
        public virtual string GetLogEntryMessage()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("\r\nMessage: ").Append(this.Message);
            if (this.CaughtInMethod != null) { sb.Append("\r\nMethod: ").Append(this.CaughtInMethod); }
            sb.Append("\r\n").Append("Exception: ").Append(this.InnerException.Message);
            sb.Append("\r\n").Append(this.InnerException.StackTrace);
            return sb.ToString();
        }
    }

    public class WebServiceException : ServiceAgentException
    {
        private string webMethod;
        private string url;

        /// <summary>
        /// The first three arguments go unchanged to the base constructor; webMethod and url are
        /// kept here for the log entry.
        /// </summary>
        public WebServiceException(string message, Exception baseException, string method, string webMethod, string url)
            : base(message, baseException, method)
        {
            this.webMethod = webMethod;
            this.url = url;
        }

        public string WebMethod
        {
            get { return this.webMethod; }
            set { this.webMethod = value; }
        }

        public string Url
        {
            get { return this.url; }
            set { this.url = value; }
        }
    }


    public partial class CommunicationException : WebServiceException
    {
        /// <summary>
        /// Held as text and written only to the log entry; GetDisplayMessage reads the status from
        /// the HTTP response itself instead.
        /// </summary>
        private string statusCode;

        public CommunicationException(string message, Exception baseException, string method, string webMethod, string url, string statusCode)
            : base(message, baseException, method, webMethod, url)
        {
            this.statusCode = statusCode;
        }

        public string StatusCode
        {
            get { return this.statusCode; }
            set { this.statusCode = value; }
        }

        /// <summary>
        /// Picks the user message by inner exception type: a SoapProxyBaseException gets the shared
        /// app-server mapping, a WebException that has a response gets a status-specific string,
        /// and every other case gets a generic web error text that includes the inner message.
        /// </summary>
        public override string GetDisplayMessage()
        {
            if (this.InnerException is ZenlaDex.Web.Services.Proxy.SoapProxyBaseException)
            {
                return ExceptionLogger.GetAppServerMessage(this.InnerException as ZenlaDex.Web.Services.Proxy.SoapProxyBaseException);
            }
            else if (this.InnerException is System.Net.WebException)
            {
                System.Net.WebException webEx = this.InnerException as System.Net.WebException;
                if (webEx.Response != null)
                {
                    // Takes the numeric HTTP status of the response, for example NotFound becomes
                    // 404, which is then placed into the LR_STRING key pattern.
                    int statusCode = (int)(webEx.Response as System.Net.HttpWebResponse).StatusCode;
                    string lrKey = string.Format(CommunicationException.LR_STRING, statusCode);
                    string lrMessage = LR.GetString(lrKey);
                    // The code treats a lookup result equal to the key as "no localized text for
                    // this status" and falls back to the generic web error message.
                    if (lrMessage == lrKey)
                    {
                        return LR.GetString("LR_ANY_STATUS_CODE_WEB_ERROR_RESPONSE_GUI_MESSAGE", this.InnerException.Message);
                    }
                    else
                    {
                        return lrMessage;
                    }
                }
                // Reached when the WebException carries no response.
                return LR.GetString("LR_ANY_STATUS_CODE_WEB_ERROR_RESPONSE_GUI_MESSAGE", this.InnerException.Message);
            }
            return LR.GetString("LR_ANY_STATUS_CODE_WEB_ERROR_RESPONSE_GUI_MESSAGE", this.InnerException.Message);
        }

        /// <summary>
        /// Same layout as the base log entry, with WebMethod, URL and StatusCode lines added
        /// between Method and Exception, each one only when it is non-null.
        /// </summary>
        public override string GetLogEntryMessage()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("\r\nMessage: ").Append(this.Message);
            if (this.CaughtInMethod != null) { sb.Append("\r\nMethod: ").Append(this.CaughtInMethod); }
            if (this.WebMethod != null) { sb.Append("\r\nWebMethod: ").Append(this.WebMethod); }
            if (this.Url != null) { sb.Append("\r\nURL: ").Append(this.Url); }
            if (this.StatusCode != null) { sb.Append("\r\nStatusCode: ").Append(this.StatusCode); }
            sb.Append("\r\n").Append("Exception: ").Append(this.InnerException.Message);
            sb.Append("\r\n").Append(this.InnerException.StackTrace);
            return sb.ToString();
        }
    }
}

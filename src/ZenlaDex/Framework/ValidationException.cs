using System.Text;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// WebServiceValidationException for IMPAX
    /// </summary>
    public class ValidationException : WebServiceException
    {
        private string faultCode;

        /// <summary>
        /// Servers report the "changes not saved" case with this code; every other code, or null,
        /// falls into the generic error message.
        /// </summary>
        public static string FaultCode_NoUpdate = "FaultCode_NoUpdate";

        /// <summary>
        /// ValidationException constructor
        /// </summary>
        /// <param name="message">detail error message</param>
        /// <param name="baseException">Base exception object if passed</param>
        /// <param name="method">Method where exception was caught</param>
        /// <param name="webMethod">Web method involved</param>
        /// <param name="url">URL of the web service</param>
        /// <param name="faultCode">FaultCode of the WebServicesValidationException</param>
        public ValidationException(string message, System.Exception baseException, string method, string webMethod, string url, string faultCode)
            : base(message, baseException, method, webMethod, url)
        {
            FaultCode = faultCode;
        }
        public string FaultCode
        {
            get { return faultCode; }
            set { faultCode = value; }
        }

        public override string  GetDisplayMessage()
        {
            // The comparison is ordinal and case-sensitive, and a null code skips it.
            if  (FaultCode != null && FaultCode.CompareTo(FaultCode_NoUpdate) == 0)
            {
                return LR.GetString("LR_SERVER_SAVE_WARNING");
            }
            else
            {
                return LR.GetString("LR_INTERNAL_SERVER_ERROR");
            }
        }

        public override string  GetLogEntryMessage()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("\r\nMessage: ").Append(Message);
            if (CaughtInMethod != null) { sb.Append("\r\nMethod: ").Append(CaughtInMethod); }
            if (WebMethod != null) { sb.Append("\r\nWebMethod: ").Append(WebMethod); }
            if (Url != null) { sb.Append("\r\nURL: ").Append(Url); }
            if (FaultCode != null) { sb.Append("\r\nFaultCode: ").Append(FaultCode); }
            // InnerException is appended only when a base exception was passed.
            if (InnerException != null)
            {
                sb.Append("\r\n").Append("Exception: ").Append(InnerException.Message);
                sb.Append("\r\n").Append(InnerException.StackTrace);
            }
            return sb.ToString();
        }


    }
}

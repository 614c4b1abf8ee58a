/*
 * Defines an exception for service-agent failures whose user-facing message is one generic
 * localized web-error string, whatever message or method it was built with.
 */
namespace ZenlaDex.Framework
{
    public class ServiceAgentException : ClientException
    {
        public const string LR_STRING = "LR_{0}_WEB_ERROR_RESPONSE_GUI_MESSAGE";
        public ServiceAgentException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        public ServiceAgentException(string message, System.Exception innerException, string method) : base(message, innerException, method)
        {
        }

        /// <summary>
        /// Ignores the stored message, the method and the LR_STRING template, so every instance
        /// shows the same localized text.
        /// </summary>
        public override string GetDisplayMessage()
        {
            return ZenlaDex.LanguageResources.LR.GetString("LR_GENERIC_WEB_ERROR_RESPONSE_GUI_MESSAGE");
        }
    }
}

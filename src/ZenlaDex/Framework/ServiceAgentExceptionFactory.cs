/*
 * Turns an exception caught around a web service call into a ServiceAgentException subtype,
 * choosing ValidationException or CommunicationException from the exception's type and attaching a
 * status text. The shorter Create overloads fill the missing method, web method and URL with null,
 * and all of them end in the five-argument version.
 */
using ZenlaDex.Web.Services.Proxy;
using System;
using System.Net;
using System.Web;
using System.Web.Services.Protocols;

namespace ZenlaDex.Framework
{
    public class ServiceAgentExceptionFactory
    {
        public ServiceAgentException Create(String message, Exception baseException)
        {
            return Create(message, baseException, null);
        }

        public ServiceAgentException Create(String message, Exception baseException, String method)
        {
            return Create(message, baseException, method, null);
        }

        public ServiceAgentException Create(String message, Exception baseException, String method, String webMethod)
        {
            return Create(message, baseException, method, webMethod, null);
        }

        public ServiceAgentException Create(String message, Exception baseException, String method, String webMethod, String url)
        {
            // Types are tested in this order and the first match returns; a proxy exception is
            // sorted by its ExceptionType, with FunctionalException becoming a ValidationException
            // and every other type a CommunicationException, both with an empty status.
            if (baseException is SoapProxyBaseException)
            {
                SoapProxyBaseException wsException = (SoapProxyBaseException)baseException;
                SoapProxyBaseException.ExceptionTypes type = wsException.ExceptionType;

                switch (type)
                {
                    case SoapProxyBaseException.ExceptionTypes.FunctionalException:
                        return new ValidationException(message, baseException, method, webMethod, url, "");
                    default:
                        return new CommunicationException(message, baseException, method, webMethod, url, "");
                }
            }

            if (baseException is HttpException)
            {
                HttpException httpException = baseException as HttpException;

                // The status is the HTTP status code as text; for example, 404 gives "404".
                return new CommunicationException(message, baseException, method, webMethod, url, httpException.GetHttpCode().ToString());
            }

            if (baseException is WebException)
            {
                WebException webException = baseException as WebException;

                // The status is the name of the WebExceptionStatus value, such as "Timeout".
                return new CommunicationException(message, baseException, method, webMethod, url, webException.Status.ToString());
            }

            if (baseException is SoapException)
            {
                SoapException soapException = baseException as SoapException;

                return new ValidationException(message, baseException, method, webMethod, url, soapException.Code.ToString());
            }

            // Any other exception gets the base type, built from the message, the inner exception
            // and the method only.
            return new ServiceAgentException(message, baseException, method);
        }
    }
}

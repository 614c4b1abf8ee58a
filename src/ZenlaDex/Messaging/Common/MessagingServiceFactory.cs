/*
 * Picks the transport from the URI scheme, compared case-insensitively. tcp builds a
 * TcpMessagingService, which connects and authenticates at once. http and https build an
 * HttpMessagingService from the full URI text. Any other scheme throws ArgumentException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net.Sockets;
using ZenlaDex;
using ZenlaDex.Logging;

namespace ZenlaDex.Messaging.Common
{
    public static class MessagingServiceFactory
    {
        public static IMessagingService CreateMessagingService(Uri serviceUri, string authenticationTicket,
            ConnectionType connType, string stationIdentifier, MessagingStatus messagingStatus, bool isTestService)
        {
            IMessagingService messagingService;
            string scheme = serviceUri.Scheme.ToLower(CultureInfo.InvariantCulture);
            switch (scheme)
            {
                case "tcp":
                    int port;
                    if (serviceUri.Port == -1)
                    {
                        port = 9001; // default port
                    }
                    else
                    {
                        port = serviceUri.Port;
                    }

                    // Passes -1 as the publish timeout for every tcp connection made through the
                    // factory.
                    messagingService = new TcpMessagingService(serviceUri.Host, port, authenticationTicket, connType, -1, stationIdentifier);
                    break;
                case "http":
                case "https":
                    // Publisher connections are rejected for http and https before any service
                    // object is created.
                    if (connType == ConnectionType.PublisherConnection)
                    {
                        throw new ArgumentException("Publisher Connection type incompatible with http or https connections", "serviceUri");
                    }
                    messagingService = new HttpMessagingService(serviceUri.ToString(), authenticationTicket, stationIdentifier, messagingStatus, isTestService);
                    break;
                default:
                    throw new ArgumentException("Bad serviceUri; The URI must be comprised of either a tcp, http or https scheme", "serviceUri");
            }
            return messagingService;
        }
    }
}

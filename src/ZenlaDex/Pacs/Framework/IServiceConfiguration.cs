/*
 * Resolves a service name to the Uri where that service is reached.
 */
using System;

namespace ZenlaDex.Pacs.Framework
{
    public interface IServiceConfiguration
    {
        Uri GetService(string serviceName);
    }
}

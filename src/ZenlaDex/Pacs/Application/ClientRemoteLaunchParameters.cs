/*
 * Serializable holder of five string settings, each null until set, because the constructor
 * assigns nothing.
 */
using System;

namespace ZenlaDex.Pacs.Application
{
    [Serializable]
    public class ClientRemoteLaunchParameters
    {
        public ClientRemoteLaunchParameters()
        {
        }

        public string DefaultSession { get; set; }
        public string ImageRepresentation { get; set; }
        public string LicenseType { get; set; }
        public string LoggingLevel { get; set; }
        public string ServerName { get; set; }
    }
}

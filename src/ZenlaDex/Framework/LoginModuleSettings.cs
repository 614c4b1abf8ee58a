/*
 * Holds login module settings, with [XmlIgnore] on the two credential properties so XML leaves
 * them at their defaults. Each service URL is stored as a template and returned with the
 * application server name put in place of "{0}"; the server comes from AppServer, which reduces a
 * full URL to its host part, or, when unset, is fetched from ImpaxSettings.CurrentAppServer and
 * kept.
 */
using System;
using System.Xml.Serialization;
using lanrovel;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Configuration for Login module. 
    /// </summary>
    public class LoginModuleSettings
    {
        private string loginServiceUrl;
        private string offDomainLoginServiceUrl;
        private string basicLoginServiceUrl;

        private bool setSafeCredentials = true;
        private string safeCredentialUsername = "LoginProxy";
        private string encryptionAlgorithm = "TripleDES";
        private string appServer;

        public string LoginServiceUrl
        {
            get { return FormatUrl(loginServiceUrl); }
            set { loginServiceUrl = value; }
        }

        public string OffDomainLoginServiceUrl
        {
            get { return FormatUrl(offDomainLoginServiceUrl); }
            set { offDomainLoginServiceUrl = value; }
        }

        public string BasicLoginServiceUrl
        {
            get { return FormatUrl(basicLoginServiceUrl); }
            set { basicLoginServiceUrl = value; }
        }        

        public bool TerminateApplicationOnLogout { get; set; }

        [XmlIgnore]
        public bool SetSafeCredentials
        {
            get { return setSafeCredentials; }
            set { setSafeCredentials = value; }
        }

        [XmlIgnore]
        public string SafeCredentialUsername
        {
            get { return safeCredentialUsername; }
            set { safeCredentialUsername = value; }
        }

        public string EncryptionAlgorithm
        {
            get { return encryptionAlgorithm; }
            set 
            { 
                // Null or empty input is ignored, so "TripleDES" stays in effect unless a real
                // name is given.
                if (!string.IsNullOrEmpty(value))
                {
                    encryptionAlgorithm = value;
                }
            }
        }

        public string AppServer
        {
            get { return appServer; }
            set 
            {
                if (value == null)
                {
                    appServer = null;
                    return;
                }

                if (value.StartsWith("http://") || value.StartsWith("https://"))
                {
                    // convert the url into just the server name
                    appServer = value.Substring(value.IndexOf(@"//") + 2).Split('/')[0];

                }
                else
                {
                    appServer = value;
                }
            }
        }

        private string FormatUrl(string url)
        {
            // Returns the URL as is (null) if it was never set.
            if (url == null || !url.Contains("{0}"))
            {
                return url;
            }

            if (string.IsNullOrEmpty(appServer))
            {
                // Set through the property so a URL-shaped value is reduced to a host too; the
                // result stays in the field, so later calls skip this lookup.
                AppServer = ImpaxSettings.CurrentAppServer;
            }

            if (string.IsNullOrEmpty(AppServer))
            {
                // With no server known the URL is null, not a template still holding "{0}".
                return null;
            }

            var formattedUrl = string.Format(url, appServer);

            return formattedUrl;
        }

        public override string ToString()
        {
            return "LoginModuleSettings";
        }
    }
}

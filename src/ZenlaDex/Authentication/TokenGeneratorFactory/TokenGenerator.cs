using System;

using log4net;

using ZenlaDex.User.Security.Data;
using ZenlaDex.Plugin;
using ZenlaDex.Authentication.IdentityAgent;
using ZenlaDex.Authentication.SmartCard;

namespace ZenlaDex.Authentication.TokenGeneratorFactory
{
    public enum AuthenticateTypeEnum
    {
        NHS,
        SMART_CARD,
    }

    public class TokenGenerator
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Authentication.TokenGeneratorFactory.TokenGenerator");

        /// <summary>
        /// Plugins are looked up in the assembly named here; when no stub is present the lookup
        /// yields null or throws, and the default identity agent is used instead.
        /// </summary>
        private static PluginHost pluginHost = new PluginHost("ZenlaDex.Authentication.TestStub");

        // This class is not to be instantiated
        private TokenGenerator() 
        {        
        }

        /// <summary>
        /// Process the incoming request and return the object representing an authentication type.
        /// </summary>
        public static IAuthenticate Create(AuthenticateTypeEnum type)
        {
            IAuthenticate iAuth = null;

            if (type == AuthenticateTypeEnum.NHS)
            {
                // A null identity agent from createIdentityAgent makes NHSAuthenticate build its
                // own default proxy, so the stub is used only when the plugin resolves.
                iAuth = new NHSAuthenticate(createIdentityAgent(), new CryptokiDevice());
            }
            else if (type == AuthenticateTypeEnum.SMART_CARD)
            {
                iAuth = new SmartCardAuthenticate();
            }
            else
            {
                // Reached only for values cast into the enum outside its two named members.
                throw new ArgumentException("Unknown AuthenticateType passed: " + type);
            }

            return iAuth;
        }

        /// <summary>
        /// Create the identity agent to use based on the configuration.
        /// </summary>
        private static IIdentityAgent createIdentityAgent()
        {
            IIdentityAgent identityAgent = null;

            // Any failure finding the stub is swallowed so that NHS authentication still works
            // without the test plugin.
            try
            {
                identityAgent = (pluginHost.Plugins["IdentityAgentStub"]) as IIdentityAgent;
                if (identityAgent != null)
                {
                    log.Info("Identity Agent Stub will be used to simulate NHS Authentication");
                }
            }
            catch
            {
                // Ignore any issues.  If there's an issue, the identityAgent should remain null.
            }

            return identityAgent;
        }
    }
}

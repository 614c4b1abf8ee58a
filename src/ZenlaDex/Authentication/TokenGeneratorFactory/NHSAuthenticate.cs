/*
 * Requests a ticket from the identity agent and, when one is returned, wraps it in a new
 * ImpaxToken along with the user id read from the smart card device. Both collaborators can be
 * passed in, and any that is null is replaced with a default. The agent's result is mapped onto a
 * TokenResult. The outgoing token is null on every path that does not return SUCCESS.
 */
using log4net;

using ZenlaDex.User.Security.Data;
using ZenlaDex.Authentication.IdentityAgent;
using ZenlaDex.Authentication.SmartCard;

namespace ZenlaDex.Authentication.TokenGeneratorFactory
{
    public class NHSAuthenticate : IAuthenticate
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Authentication.TokenGeneratorFactory.NHSAuthenticate");

        private IIdentityAgent identityAgent;
        private ISmartCardDevice smartCard;

        public NHSAuthenticate()
            : this(null , null)
        {
        }

        /// <summary>
        /// Create an NHSAuthenticate instance.
        /// </summary>
        /// <param name="identityAgent">The IIdentityAgent to use to communicate with the idenity agent on the local box.  If null, the default IIdentityAgent will be created.</param>
        /// <param name="smartCardDevice">The ISmartCardDevice to use to communicate with the local smart card device.  If null, the default ISmartCardDevice will be created.</param>
        public NHSAuthenticate(IIdentityAgent identityAgent, ISmartCardDevice smartCardDevice)
        {
            if (identityAgent == null)
            {
                // Create default identity agent.
                identityAgent = new IdentityAgentProxy();
            }

            if (smartCardDevice == null)
            {
                // Create default smart card device.
                smartCardDevice = new CryptokiDevice();
            }

            this.identityAgent = identityAgent;
            this.smartCard = smartCardDevice;
        }

        /// <summary>
        /// The pin argument is not used here. The smart card is only read for its user id.
        /// </summary>
        public TokenResult GetToken(ref ImpaxToken token, string pin)
        {
            // Whatever the caller passed in is replaced, so the contents of any incoming token are
            // discarded.
            token = new ImpaxToken();

            string crypto_token = null;
            IAResult result = IAResult.FAILED;
            TokenResult retVal = TokenResult.FAILED;
            try
            {
                identityAgent.GetTicket(out result, out crypto_token, TicketTypeEnum.TICKET);

                // A SUCCESS result that comes with a null ticket still goes to the else branch.
                // The switch there matches neither case, so FAILED is returned.
                if ((result == IAResult.SUCCESS) && (crypto_token != null))
                {
                    ImpaxTokenSignedContent content = new ImpaxTokenSignedContent();
                    content.Token = crypto_token;
                    token.SignedContent = content;
                    token.SignedContent.UserId = smartCard.UserId;
                    log.Debug("GetToken(): Token successfully obtained from the Identity Agent.");
                    retVal = TokenResult.SUCCESS;
                }
                else
                {
                    token = null;
                    // Any IAResult other than SELF_SIGNED or FAILED keeps the FAILED default set
                    // above.
                    switch(result)
                    {
                        case IAResult.SELF_SIGNED:
                            log.Debug("GetToken(): Could not get Token from Identity Agent. Will try to get self-signed token.");
                            retVal = TokenResult.SELF_SIGNED;
                            break;

                        case IAResult.FAILED:
                            log.Debug("GetToken(): Could not get Token from Identity Agent.");
                            retVal = TokenResult.FAILED;
                            break;
                    }
                }
            }
            catch (IdentityAgentNoTicketHandleException e)
            {
                // Only this exception type is caught. Any other exception propagates, and the
                // token is left as the fresh ImpaxToken created at the start of the method.
                token = null;
                retVal = TokenResult.FAILED;
                log.Error("GetToken(): Could not get token from Identity Agent.", e);
            }

            return retVal;
        }
    }
}

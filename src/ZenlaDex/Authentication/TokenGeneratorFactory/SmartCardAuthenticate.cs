using System;

using log4net;

using ZenlaDex.User.Security.Data;
using ZenlaDex.Authentication.SmartCard;

namespace ZenlaDex.Authentication.TokenGeneratorFactory
{
    public class SmartCardAuthenticate : IAuthenticate
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Authentication.TokenGeneratorFactory.SmartCardAuthenticate");

        private CryptokiDevice smartCardDevice;

        /// <summary>
        /// One device is created per instance and reused for every token request.
        /// </summary>
        public SmartCardAuthenticate()
        {
            // Note: This constructor exists solely to avoid having to create the 
            // smart card every time a token needs to be generated.  
            smartCardDevice = new CryptokiDevice();
        }

        public TokenResult GetToken(ref ImpaxToken token, string pin)
        {
            TokenResult result = TokenResult.FAILED;

            try
            {
                // Initialize the token as needed.
                if (token == null)
                {
                    token = new ImpaxToken();
                }

                if (smartCardDevice != null)
                {
                    // If no PIN provided just return the token. The result might be good.  It might be bad.
                    if ((pin == null) || (pin.Length == 0))
                    {
                        log.Debug("GetToken(): No pin specified, will not attempt to login to smart card.");
                        return GetToken(ref token);
                    }

                    // Login.
                    result = Login(pin);
                    // On a failed login no logout is attempted, and the mapped code such as
                    // INVALID_PIN or NO_CARD is returned.
                    if (result != TokenResult.SUCCESS)
                    {
                        token = null;
                        return result;
                    }

                    // Get the token.
                    try
                    {
                        result = GetToken(ref token);
                    }
                    finally
                    {
                        // Attempt to logout no matter what.
                        TokenResult logout = Logout();
                        // A failed logout is only logged; the result from the token read is still
                        // returned.
                        if (logout != TokenResult.SUCCESS)
                        {
                            log.Error("GetToken(): Failed to logout out of Smart Card. Result: " + logout);
                        }
                    }
                }
                else
                {
                    log.Error("GetToken(): SmartCardDevice reference is NULL.");
                    return TokenResult.FAILED;
                }
            }
            catch (Exception e)
            {
                log.Error("GetToken(): Unable to obtain ImpaxToken from Smart Card", e);
                token = null;
                return TokenResult.FAILED;
            }

            return result;
        }

        /// <summary>
        /// Login to the smart card with the given PIN.
        /// </summary>
        /// <param name="pin">The pin to login with.</param>
        private TokenResult Login(string pin)
        {
            if (smartCardDevice != null)
            {
                SmartCardDeviceCode code = SmartCardDeviceCode.FAILURE;
                code = smartCardDevice.Login(pin);
                if (code == SmartCardDeviceCode.SUCCESS)
                {
                    log.Debug("Login(): Login from Smart Card completed successfully.");
                    return TokenResult.SUCCESS;
                }
                else
                {
                    log.Error("Login(): Could not log in to smart card.  Fatal error has occurred and usercannot be logged in.");
                    return MapErrorCode(code);
                }
            }

            log.Error("Login(): SmartCardDevice reference is NULL.");
            return TokenResult.FAILED;
        }

        /// <summary>
        /// Logout the current user from the smart card.
        /// </summary>
        private TokenResult Logout()
        {
            if (smartCardDevice != null)
            {
                SmartCardDeviceCode code = SmartCardDeviceCode.FAILURE;
                code = smartCardDevice.Logout();
                if (code == SmartCardDeviceCode.SUCCESS)
                {
                    log.Debug("Logout(): Logout from Smart Card completed successfully.");
                    return TokenResult.SUCCESS;
                }
                else
                {
                    log.Error("Logout(): Logout from Smart Card failed.");
                    return MapErrorCode(code);
                }
            }

            log.Error("Logout(): SmartCardDevice reference is NULL.");
            return TokenResult.FAILED;
        }

        /// <summary>
        /// Gets an Impax Token from the smart card; assumes that the smart card has been logged 
        /// into prior to this method ever being called.
        /// </summary>
        private TokenResult GetToken(ref ImpaxToken token)
        {
            SmartCardDeviceCode code = SmartCardDeviceCode.FAILURE;
            TokenResult result = TokenResult.FAILED;

            try
            {
                // Initialize the token as needed.
                if (token == null)
                {
                    token = new ImpaxToken();
                }

                // Get the token
                code = smartCardDevice.GetToken(ref token);
                result = MapErrorCode(code);
                if (result != TokenResult.SUCCESS)
                {
                    token = null;
                    log.Error("GetToken(): Failed to get token from Smart Card.  Result: " + result);
                }
                else
                {
                    log.Debug("GetToken(): Successfully obtained token from Smart Card.");
                }
            }
            catch (ArgumentNullException e)
            {
                log.Error("GetToken(): Token cannot be null.", e);
                token = null;
                result = TokenResult.FAILED;
            }

            return result;
        }

        /// <summary>
        /// Map the SmartCard error codes to TokenResults.
        /// </summary>
        /// <param name="code">The code to map.</param>
        private TokenResult MapErrorCode(SmartCardDeviceCode code)
        {
            switch (code)
            {
                case SmartCardDeviceCode.SUCCESS:
                    return TokenResult.SUCCESS;
                case SmartCardDeviceCode.FAILURE:
                    return TokenResult.FAILED;
                case SmartCardDeviceCode.NO_CARD_IN_SLOT:
                    return TokenResult.NO_CARD;
                case SmartCardDeviceCode.WRONG_PIN:
                    return TokenResult.INVALID_PIN;
                // Any device code not listed maps to FAILED.
                default:
                    return TokenResult.FAILED;
            }
        }
    }
}

using ZenlaDex.User.Security.Data;

namespace ZenlaDex.Authentication.TokenGeneratorFactory
{
    /// <summary>
    /// Represents an interface for getting Impax Tokens from different devices.
    /// </summary>
    public interface IAuthenticate
    {
        /// <summary>
        /// Tries to obtain an Impax Token.  If successfule, the token will be placed into the
        /// incoming ImpaxToken reference (<paramref name="token"/>).  If not, the incomint
        /// ImpaxToken will be set to null.
        /// </summary>
        /// <param name="token">A token into which the generated ImpaxToken will be placed.</param>
        /// <param name="pin">Only used to access the smart credentials on the smart card.</param>
        TokenResult GetToken(ref ImpaxToken token, string pin);
    }

    /// <summary>
    /// SELF_SIGNED is returned only on the identity agent path and means no token was produced.
    /// </summary>
    public enum TokenResult
    {
        SUCCESS,
        FAILED,
        SELF_SIGNED,
        INVALID_PIN,
        NO_CARD,
    }
}

using ZenlaDex.Security.AccessControl.Data;
using ZenlaDex.Data;

namespace ZenlaDex.Security.AccessControl.Business
{
    public enum Access
    {
        Denied,
        Granted,
        Emergency
    }

    public interface IFunctionAuthorizer
    {

        #region UserFunction

        /// <summary>
        /// - Usage on reports and batch: IsAuthorized(UserFunction)
        ///		without extra argument -> Evaluate exception -> throw the exceptions
        ///	- Usage with control UI on reports (eg Send Report, Save Report): IsAuthorized(UserFunction, SecurityException securityException)
        ///		each context can pass its own securityException (optional second argument) 
        ///   	-> Evaluate exception -> set securityException and return Access.Denied
        /// </summary>
        Access IsAuthorized(UserFunction function);
        Access IsAuthorized(UserFunction function, out SecurityException securityException);
        Access IsAuthorizedOr(UserFunction[] functions);
        #endregion UserFunction

        #region StudyFunction

        Access IsAuthorizedOr(StudyFunction[] functions, ISignableCapability sc, out SecurityException securityException);
        Access IsAuthorizedOr(StudyFunction[] functions, ISignableCapability sc);
        /// <summary>
        ///   Use this method when you want to authorize against a study function
        ///		Usage on reports and batch: IsAuthorized(StudyFunction function, ISignableCapability sc)
        ///			without extra argument -> Evaluate exception -> throw the exceptions
        ///		Usage on control UI on reports (eg Send Report, Save Report): IsAuthorized(StudyFunction function, ISignableCapability sc, out SecurityException securityException)
        ///			each context can pass its own securityException (optional second argument) 
        ///   			-> Evaluate exception -> set securityException and return Access.Denied
        ///   This method has separate signatures for convenience, there is no relationship between UserFunction and StudyFunction,
        /// </summary>
        Access IsAuthorized(StudyFunction function, ISignableCapability sc);
        Access IsAuthorized(StudyFunction function, ISignableCapability sc, out SecurityException securityException);
        #endregion StudyFunction

        #region TeachingFunction

        /// <summary>
        /// The Authorize method of FunctionAuthorizer is called before the IsAuthorized method of TeachingFunction is called (there's no need anymore to check if ISignableCapability contains a Teaching File)
        /// IsAuthorized(UserFunction), without securityException because it is the condition on the SERVER
        ///   (for Function Command Control) 
        /// </summary>
        Access IsAuthorized(TeachingFunction function, ISignableCapability sc);
        /// <summary>
        /// IsAuthorized(UserFunction, securityException), because it is the server's condition 
        /// </summary>
        Access IsAuthorized(TeachingFunction function, ISignableCapability sc, out SecurityException securityException);
        #endregion TeachingFunction
        void IsAuthorized(AccessControlEntity accessControlEntity);
    }
    public interface IFunctionAuthorizerFactory
    {

        IFunctionAuthorizer Create();
    }
}

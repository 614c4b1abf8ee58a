/*
 * Serves one authorizer given at construction, so every Create call returns that same shared
 * instance instead of building a new one.
 */
using ZenlaDex.Security.AccessControl.Business;

namespace ZenlaDex.Security.AccessControl.Businesss
{
    public class StaticFunctionAuthorizerFactory : IFunctionAuthorizerFactory
    {
        private IFunctionAuthorizer authorizer;

        public StaticFunctionAuthorizerFactory(IFunctionAuthorizer authorizer)
        {
            // Stored without a null check, so a null passed here is what Create returns.
            this.authorizer = authorizer;
        }

        #region IFunctionAuthorizerFactory Members

        public IFunctionAuthorizer Create()
        {
            return authorizer;
        }

        #endregion
    }
}

/*
 * Every call to Create returns the one authorizer passed to the constructor, so all callers share
 * that single instance.
 */
namespace ZenlaDex.Security.AccessControl.Business
{
    public class StaticFunctionAuthorizerFactory : IFunctionAuthorizerFactory
    {
        private readonly IFunctionAuthorizer authorizer;

        public StaticFunctionAuthorizerFactory(IFunctionAuthorizer authorizer)
        {
            this.authorizer = authorizer;
        }

        public IFunctionAuthorizer Create()
        {
            return authorizer;
        }
    }
}

/*
 * Exposes the static PrincipalFactory methods as instance members of IPrincipalFactoryAdapter;
 * each method passes its arguments through unchanged and returns the factory's result.
 */
using ZenlaDex.Data;
using ZenlaDex.Security.Principal;
using ZenlaDex.Security.TicketMgt;

namespace ZenlaDex.Security.Business
{
    public class PrincipalFactoryAdapter : IPrincipalFactoryAdapter
    {
        public UserProfile CreateUserProfileFromDecodedTicket(ITicket decodedTicket)
        {
            return PrincipalFactory.CreateUserProfileFromDecodedTicket(decodedTicket);
        }

        public IQuatenexPrincipal CreateFromEncodedTicket(string encodedTicket, ITicketConsumer consumer)
        {
            return PrincipalFactory.CreateFromEncodedTicket(encodedTicket, consumer);
        }
    }
}

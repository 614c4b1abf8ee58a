/*
 * Declares how to build a user profile from a decoded ticket, and a principal from an encoded
 * ticket through a given consumer.
 */
using ZenlaDex.Security.TicketMgt;
using ZenlaDex.Security.Principal;
using ZenlaDex.Data;


namespace ZenlaDex.Security.Business
{
    public interface IPrincipalFactoryAdapter
    {
        UserProfile CreateUserProfileFromDecodedTicket(ITicket decodedTicket);

        IQuatenexPrincipal CreateFromEncodedTicket(string encodedTicket, ITicketConsumer consumer);
    }
}

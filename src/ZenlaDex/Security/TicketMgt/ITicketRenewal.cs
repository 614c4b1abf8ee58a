namespace ZenlaDex.Security.TicketMgt
{
    public interface ITicketRenewal
    {
        /// <summary>
        /// updates a ticket with the renewal parameters
        /// </summary>
        void Renew(ITicket ticket, ITimeSource timeSource);
    }
}

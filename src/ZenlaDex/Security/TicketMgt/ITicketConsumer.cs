using System.Security.Cryptography;

namespace ZenlaDex.Security.TicketMgt
{
    /// <summary>
    /// Consumer of opaque tickets
    /// </summary>
    public interface ITicketConsumer
    {
        /// <summary>
        /// Decodes the opaque ticket 
        /// </summary>
        /// <param name="ticket">the opaque ticket as a base64-encoded string</param>
        ITicket Decode(string ticket);

        /// <summary>
        /// Decodes the  base64-encoded child ticket with respect to the parent ticket
        /// </summary>
        /// <param name="parent">the parent ticket</param>
        /// <param name="ticket">the child ticket</param>
        ITicket Decode(ITicket parent, string ticket);

        /// <summary>
        /// Verifies ticket's authenticity
        /// </summary>
        void Verify(ITicket ticket);

        /// <summary>
        /// Decodes and verifies an opaque ticket
        /// </summary>
        /// <param name="ticket">base64-encoded ticket</param>
        /// <returns>decoded and verified ticket</returns>
        ITicket DecodeAndVerify(string ticket);

        /// <summary>
        /// Decodes and verifies an opaque ticket with respect to the parent ticket
        /// </summary>
        /// <param name="parent">decoded and verified parent ticket</param>
        /// <param name="ticket">base64-encoded child ticket</param>
        /// <returns>decoded and verified child ticket</returns>
        ITicket DecodeAndVerify(ITicket parent, string ticket);
        
        /// <summary>
        /// Gets the time source used by the ticket consumer
        /// </summary>
        ITimeSource TimeSource { get; }
    }
}

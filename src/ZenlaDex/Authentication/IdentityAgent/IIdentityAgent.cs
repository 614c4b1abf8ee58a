namespace ZenlaDex.Authentication.IdentityAgent
{
    /// <summary>
    /// Requested result to Identity Agent
    /// </summary>
    public enum IAResult
    {
        /// <summary>
        /// Operation successfully completed
        /// </summary>
        SUCCESS,
        /// <summary>
        /// Operation failed use self-signed ticket
        /// </summary>
        SELF_SIGNED,        
        /// <summary>
        /// Operation was cancelled by user
        /// </summary>
        CANCELLED,        
        /// <summary>
        /// Identity Agent is unavailable
        /// </summary>
        IDENTITY_AGENT_UNVAILABLE,        
        /// <summary>
        /// Operation failed
        /// </summary>
        FAILED,
    }

    /// <summary>
    /// Indicates whether to get a ticket or a new ticket from the Identity Agent
    /// </summary>
    public enum TicketTypeEnum 
    { 
        /// <summary>
        /// Identity Agent previously generated ticket to include in request header
        /// </summary>
        TICKET,       
        /// <summary>
        /// Identity Agent new ticket to include in request header
        /// </summary>
        NEW_TICKET,
    };
    
    /// <summary>
    /// Specifies the identity agent interface
    /// </summary>
    public interface IIdentityAgent
    {
        /// <summary>
        /// Get a ticket
        /// </summary>
        /// <param name="result">result of the ticket request</param>
        /// <param name="ticket">the ticket obtained</param>
        /// <param name="ticketType">whether to get a ticket or a new ticket</param>
        void GetTicket(out IAResult result, out string ticket, TicketTypeEnum ticketType);
    }
}

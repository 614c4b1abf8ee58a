namespace ZenlaDex.Security.TicketMgt
{
	/// <summary>
	/// A ticket issued by the login server.
	/// </summary>
	public interface ITicket
	{
		/// <summary>
		/// The XML form of the ticket, as sent to other servers in the request header.
		/// </summary>
		string ToXml();
	}
}

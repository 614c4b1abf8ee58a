namespace ZenlaDex.Security.TicketMgt
{
    /// <summary>
    /// Provider of encryption and authentication keys
    /// </summary>
    public interface IKeyProvider
    {
        /// <summary>
        /// Gets the key identified by the name
        /// </summary>
        IKey this[string keyId] { get; }

        /// <summary>
        /// Gets the current key
        /// </summary>
        IKey Current { get; }
    }
}

namespace ZenlaDex.Data.SqlClient
{
    /// <summary>
    /// The network library of a SQL Server connection ("Network Library" of the connection string).
    /// </summary>
    public enum SqlNetworkLibrary
    {
        TcpIp,
        NamedPipes,
        MultiProtocol,
        AppleTalk,
        SharedMemory,
        IpxSpx
    }
}

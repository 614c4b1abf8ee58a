/*
 * Describes a key by its algorithm name, bytes, expiry and identifier.
 */
using System;

namespace ZenlaDex.Security.TicketMgt
{
    public interface IKey
    {
        string Algorithm { get; }
        
        byte[] Key { get; } 

        DateTime Expires { get; }

        string Id { get; }
    }
}

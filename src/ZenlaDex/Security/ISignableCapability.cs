namespace ZenlaDex.Security
{
    /// <summary>
    /// An object that carries a capability (the functions permitted on it) together with the
    /// content a signature over that capability is computed from.
    /// </summary>
    public interface ISignableCapability
    {
        string Capability { get; }

        string GetSignableContent();
    }
}

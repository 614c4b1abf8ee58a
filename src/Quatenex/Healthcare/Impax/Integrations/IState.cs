namespace Quatenex.Healthcare.Impax.Integrations
{
    /// <summary>
    /// Interface for persistent data in a per user, per plugin manner
    /// </summary>
    public interface IState
    {
        /// <summary>
        /// Returns data stored under a certain key
        /// </summary>
        /// <param name="key">Select data with this key</param>
        byte[] Get(string key);

        /// <summary>
        /// Sets data under a certain key
        /// </summary>
        /// <param name="key">Store with this key</param>
        /// <param name="data">Value</param>
        void Set(string key, byte[] data);
    }
}

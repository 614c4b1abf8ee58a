namespace ZenlaDex.Framework.Formatting
{
    /// <summary>
    /// Interface for formatting data
    /// </summary>
    public interface IDataFormatter
    {
        /// <summary>
        /// Formats the input data with this classes formatting rules and returns it.
        /// </summary>
        /// <param name="rawData">Data to be formatted.</param>
        /// <returns>String containing formatted data.</returns>
        string Format(string rawData);
    }
}

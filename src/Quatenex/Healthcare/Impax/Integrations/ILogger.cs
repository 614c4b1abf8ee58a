namespace Quatenex.Healthcare.Impax.Integrations
{
    /// <summary>
    /// Interface on the Impax rich client logger
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs an Error message
        /// </summary>
        /// <param name="logMessage">The message to be logged.</param>
        void Error(string logMessage);

        /// <summary>
        /// Logs a Debug message
        /// </summary>
        /// <param name="logMessage">The message to be logged.</param>
        void Debug(string logMessage);

        /// <summary>
        /// Logs an Information message
        /// </summary>
        /// <param name="logMessage">The message to be logged.</param>
        void Info(string logMessage);
    }
}

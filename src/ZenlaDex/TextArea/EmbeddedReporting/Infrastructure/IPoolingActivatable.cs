namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    /// <summary>
    /// Provides a lifecycle method for activation from a pool
    /// </summary>
    internal interface IPoolingActivatable
    {
        /// <summary>
        /// Called when a pooled instance is handed out again, so state from a previous use can be
        /// reset here.
        /// </summary>
        void OnActivateFromPool();
    }
}

namespace ZenlaDex.TextArea.Services
{
    /// <summary>
    /// An object kept by <see cref="SingletonAskForNewOne{T}"/> that can say it is no longer usable
    /// (for example a faulted connection), so the singleton makes a new one.
    /// </summary>
    public interface IAskForNewOne
    {
        bool NeedsNewOne { get; }
    }
}

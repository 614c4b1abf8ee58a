namespace ZenlaDex.ApplicationBlocks.ApplicationUpdater.Interfaces
{
    /// <summary>
    /// A post-processor named in the manifest (assembly and class); the updater creates it and
    /// calls Run once the new version's files are in place.
    /// </summary>
    public interface IPostProcessor
    {
        void Run();
    }
}

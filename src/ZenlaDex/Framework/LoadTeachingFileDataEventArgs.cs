/*
 * Data-free event arguments that only pass the LoadTeachingFileData name to the base class.
 */
namespace ZenlaDex.Framework
{
    public class LoadTeachingFileDataEventArgs : ApplicationEventArgs
    {
        public LoadTeachingFileDataEventArgs()
            : base("LoadTeachingFileData")
        {
        }
    }
}

/*
 * Data-free event arguments that only pass the ShowImageArea name to the base class.
 */
namespace ZenlaDex.Framework
{
    public class ShowImageAreaEventArgs : ApplicationEventArgs
    {
        public ShowImageAreaEventArgs()
            : base("ShowImageArea")
        {
        }
    }
}

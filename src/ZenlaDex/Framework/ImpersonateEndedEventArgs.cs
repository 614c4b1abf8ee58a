/*
 * Data-free event arguments that only pass the ImpersonateEnded name to the base class.
 */
namespace ZenlaDex.Framework
{
    public class ImpersonateEndedEventArgs : ApplicationEventArgs
    {
        public ImpersonateEndedEventArgs()
            : base("ImpersonateEnded")
        {
        }
    }
}

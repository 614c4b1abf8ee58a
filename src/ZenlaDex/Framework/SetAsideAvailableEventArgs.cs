/*
 * Data-free event arguments that only pass the SetAsideAvailable name to the base class.
 */
namespace ZenlaDex.Framework
{
    public class SetAsideAvailableEventArgs : ApplicationEventArgs
    {
        public SetAsideAvailableEventArgs()
            : base("SetAsideAvailable")
        {
        }
    }
}

/*
 * Data-free event arguments that only pass the BlankDisplay name to the base class.
 */
namespace ZenlaDex.Framework
{
    public class BlankDisplayEventArgs : ApplicationEventArgs
	{
        public BlankDisplayEventArgs()
            : base("BlankDisplay")
        {
        }
    }
}

/*
 * Data-free event arguments that only pass the ShowTextArea name to the base class.
 */
namespace ZenlaDex.Framework
{
    public class ShowTextAreaEventArgs : ApplicationEventArgs
    {
        public ShowTextAreaEventArgs()
            : base("ShowTextArea")
        {
        }
    }
}

/*
 * Data-free event arguments that only pass the SendToCorrectionist name to the base class.
 */
namespace ZenlaDex.Framework
{
    public class SendToCorrectionistEventArgs : ApplicationEventArgs
    {
        public SendToCorrectionistEventArgs()
            : base("SendToCorrectionist")
        {
        }
    }
}

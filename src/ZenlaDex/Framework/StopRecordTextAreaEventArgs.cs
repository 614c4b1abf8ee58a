/*
 * Data-free event arguments that only pass the StopRecordTextArea name to the base class.
 */
namespace ZenlaDex.Framework
{
    public class StopRecordTextAreaEventArgs : ApplicationEventArgs
    {
        public StopRecordTextAreaEventArgs()
            : base ( "StopRecordTextArea" )
        {
        }
    }
}

/*
 * Declares the handler signature for events passing a source and ClosingEventArgs.
 */
namespace ZenlaDex.TextArea.ViewConfiguration
{
    public delegate void ClosingEventHandler(object source, ClosingEventArgs cea);
}

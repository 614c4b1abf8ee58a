/*
 * Declares the handler signature taking a sender and ViewConfigActionArgs.
 */
namespace ZenlaDex.TextArea.ViewConfiguration
{
    public delegate void ViewConfigActionEventHandler(object sender, ViewConfigActionArgs ea);
}

/*
 * Declares the event handler signature taking a sender and ControlEventArgs.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.SpeechControl
{
    public delegate void ControlEventHandler(object o, ControlEventArgs e);
}

/*
 * Signature for data-change callbacks, taking the sender object plus DataChangedEventArgs.
 */
namespace ZenlaDex.TextArea
{
	public delegate void DataChangedEventHandler(object obj, DataChangedEventArgs args);
}

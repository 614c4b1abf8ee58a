/*
 * Data-free event arguments that only pass the QcStarted name to the base class.
 */
namespace ZenlaDex.Framework
{
	public class QcStartedEventArgs : ApplicationEventArgs
	{
		public QcStartedEventArgs()
			: base("QcStarted")
		{
		}
	}
}

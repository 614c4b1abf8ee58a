/*
 * Shared defaults: TCP port 9001 and one dispatcher; the private constructor prevents instances.
 */
namespace ZenlaDex.Messaging.Common
{
    public class MessagingConstants
    {
        public const int DefaultTcpPort = 9001;
		public const int DefaultNumberOfDispatchers = 1;

        private MessagingConstants()
        {
        }
    }
}

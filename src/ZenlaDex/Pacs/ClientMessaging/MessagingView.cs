/*
 * Defines a view whose constructor reads its Handle property and discards the value.
 */
using System;
using ZenlaDex.Framework;
using ZenlaDex.MessengerUI;
using ZenlaDex.Messaging;

namespace ZenlaDex.Pacs.ClientMessaging
{
    public class MessagingView : BaseComponentView
    {
        public MessagingView()
        {
            IntPtr wHandle = this.Handle;
        }
    }
}

/*
 * Read-only pair of carrier and address strings for a send-on-demand request, fixed at
 * construction.
 */
using System;

using ZenlaDex.TextArea.EmbeddedReporting;

namespace ZenlaDex.TextArea
{
    public class SendOnDemandEventArgs
    {
        private String carrier;
        private String address;

        /// <summary>
        /// Both values are stored as given, including null or empty strings.
        /// </summary>
        public SendOnDemandEventArgs(String carrier, String address)
        {
            this.carrier = carrier;
            this.address = address;
        }

        public String Address
        {
            get { return this.address; }
        }

        public String Carrier
        {
            get { return this.carrier; }
        }
    }
}

using System;
using System.ServiceModel;

namespace ZenlaDex.TextArea.Services
{
    /// <summary>
    /// Base of the clients of services hosted by a local helper process (the text service host): a WCF
    /// channel of contract TService over a named pipe on this machine, made duplex with a TCallback once
    /// <see cref="InitializeCallback"/> is called. A faulted or closed channel asks for a new client.
    /// </summary>
    public abstract class ALocalTCPWcfPipeClient<TService, TCallback> : IAskForNewOne where TService : class
    {
        private ChannelFactory<TService> factory;
        protected TService _service;

        protected ALocalTCPWcfPipeClient()
        {
            factory = new ChannelFactory<TService>(new NetNamedPipeBinding(), new EndpointAddress(ServiceUri));
            _service = factory.CreateChannel();
        }

        /// <summary>The address the host listens on: net.pipe://localhost/ZenlaDex/TextArea/&lt;contract name&gt;.</summary>
        public static string ServiceUri
        {
            get { return "net.pipe://localhost/ZenlaDex/TextArea/" + typeof(TService).Name; }
        }

        /// <summary>Reopens the channel as a duplex channel whose callbacks reach the given object (a TCallback).</summary>
        public void InitializeCallback(object callback)
        {
            CloseChannel();
            factory = new DuplexChannelFactory<TService>(new InstanceContext(callback), new NetNamedPipeBinding(), new EndpointAddress(ServiceUri));
            _service = factory.CreateChannel();
        }

        public bool NeedsNewOne
        {
            get { return factory.State == CommunicationState.Faulted || factory.State == CommunicationState.Closed; }
        }

        private void CloseChannel()
        {
            try
            {
                factory.Close();
            }
            catch (Exception)
            {
                factory.Abort();
            }
        }
    }
}

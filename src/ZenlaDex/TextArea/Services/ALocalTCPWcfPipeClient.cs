using System;
using System.ServiceModel;
using ZenlaDex.TextArea.Services.BackgroundService;

namespace ZenlaDex.TextArea.Services
{
    /// <summary>
    /// Base of the clients of services hosted by a local helper process (the text service host): a WCF
    /// channel of contract TService over TCP on this machine; <see cref="InitializeCallback"/> subscribes a
    /// TCallback at the host's notifier. A faulted or closed channel asks for a new client.
    /// </summary>
    public abstract class ALocalTCPWcfPipeClient<TService, TCallback> : IAskForNewOne where TService : class
    {
        private ChannelFactory<TService> factory;
        protected TService _service;
        private DuplexChannelFactory<IBackgroundReportingServiceSubscriber> subscriber;

        protected ALocalTCPWcfPipeClient()
        {
            factory = new ChannelFactory<TService>(new NetTcpBinding(), new EndpointAddress(ServiceUri));
            _service = factory.CreateChannel();
        }

        /// <summary>The address the host listens on: net.tcp://localhost:8740/ZenlaDex/TextArea/&lt;contract name&gt;.</summary>
        public static string ServiceUri
        {
            get { return "net.tcp://localhost:8740/ZenlaDex/TextArea/" + typeof(TService).Name; }
        }

        /// <summary>
        /// Subscribes the given object (a TCallback) at the host's notifier (a port of its own: Mono shares no
        /// port between two hosts), whose callbacks then reach it.
        /// </summary>
        public void InitializeCallback(object callback)
        {
            subscriber = new DuplexChannelFactory<IBackgroundReportingServiceSubscriber>(new InstanceContext(callback), new NetTcpBinding(),
                new EndpointAddress("net.tcp://localhost:8741/ZenlaDex/TextArea/IBackgroundReportingServiceSubscriber"));
            subscriber.CreateChannel().Subscribe();
        }

        public bool NeedsNewOne
        {
            get { return factory.State == CommunicationState.Faulted || factory.State == CommunicationState.Closed; }
        }
    }
}

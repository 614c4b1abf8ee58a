using System.ServiceModel;
using System.ServiceModel.Channels;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    /// <summary>
    ///     Class implementing Decorator pattern   for setting HTTP request headers not set on a per-operation level
    /// </summary>
    /// <remarks>!!!WARNING Expects new instances for each invokation!!!</remarks>
    public abstract class AbstractHttpHeaderDecorator<Proxy, ServiceInterface> : ClientBase<ServiceInterface>
        where Proxy : ClientBase<ServiceInterface>
        where ServiceInterface : class
    {
        #region Properties
        /// <summary>
        /// Actual service component
        /// </summary>
        public Proxy InnerProxy { get; set; }

        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="proxy"></param>
        protected AbstractHttpHeaderDecorator(Proxy proxy)
            : base(proxy.Endpoint.Binding, proxy.Endpoint.Address)
        {
            // Each decorator wraps exactly one call: the headers are attached in the constructor
            // and removed on dispose.
            this.InnerProxy = proxy;
        }
    }
}

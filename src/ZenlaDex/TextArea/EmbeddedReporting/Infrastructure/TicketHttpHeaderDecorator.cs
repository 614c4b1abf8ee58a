/*
 * Wraps a WCF client proxy so that calls made through it while this object lives carry an
 * authentication-ticket HTTP header. The constructor opens an OperationContextScope on the inner
 * proxy's channel. It then places a POST request property carrying the header into the outgoing
 * message properties. Dispose closes the scope, which ends the header's effect.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    /// <summary>
    ///     Class implementing Decorator pattern   for setting HTTP request headers not set on a per-operation level
    /// </summary>
    /// <remarks>!!!WARNING Expects new instances for each invokation!!!</remarks>
    public class TicketHttpHeaderDecorator<Proxy, ServiceInterface> : AbstractHttpHeaderDecorator<Proxy, ServiceInterface>, IDisposable
        where Proxy : ClientBase<ServiceInterface> 
        where ServiceInterface : class
    {
        #region Members
        /// <summary>
        /// Keeps OperationContext.Current bound to the inner channel. WCF requires nested scopes to
        /// be disposed in the reverse order of their creation.
        /// </summary>
        private readonly OperationContextScope scope;
        private bool isDisposed;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="proxy"></param>
        public TicketHttpHeaderDecorator(Proxy proxy)
            : base(proxy)
        {
            scope = new OperationContextScope(this.InnerProxy.InnerChannel);
            HttpRequestMessageProperty request = new HttpRequestMessageProperty();
            request.SuppressEntityBody = false;
            request.Method = "POST";
            // The ticket is read from the default login session when the decorator is built, so a
            // changed ticket needs a new instance.
            request.Headers.Add("ZenlaDex", LoginSessionManager.GetDefaultSession().AuthenticationTicket);
            OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = request;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool isCalledFromDispose)
        {
            if (!isDisposed)
            {
                if (isCalledFromDispose)
                {
                    scope.Dispose();
                }

                isDisposed = true;
            }
        }

        /// <summary>
        /// The finalizer only marks the object as disposed. The scope is disposed only through
        /// Dispose, since managed objects are not touched during finalization.
        /// </summary>
        ~TicketHttpHeaderDecorator()
        {
            Dispose(false);
        }
        #endregion
    }
}

using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    /// <summary>
    ///     Class implementing Decorator pattern for setting TICKET HTTP request headers not set on a per-operation level
    /// </summary>
    /// <remarks>!!!WARNING Expects new instances for each invokation!!!</remarks>
    public class TuidHttpHeaderDecorator<Proxy, ServiceInterface> : AbstractHttpHeaderDecorator<Proxy, ServiceInterface>, IDisposable
        where Proxy : ClientBase<ServiceInterface> 
        where ServiceInterface : class
    {
        #region Members
        private readonly OperationContextScope scope;
        private bool isDisposed;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="tuid"></param>
        public TuidHttpHeaderDecorator(Proxy proxy, string tuid)
            : base(proxy)
        {
            // Same scope rule as the ticket decorator: dispose on the thread that created it, in
            // nesting order.
            scope = new OperationContextScope(InnerProxy.InnerChannel);
            HttpRequestMessageProperty request = new HttpRequestMessageProperty();
            request.SuppressEntityBody = false;
            request.Method = "POST";
            // Carries the caller-supplied sequence id in the "ZenlaDex-Sequence" header.
            request.Headers.Add("ZenlaDex-Sequence", tuid);
            OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = request;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls are ignored after the first because of the isDisposed flag.
        /// </summary>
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

        ~TuidHttpHeaderDecorator()
        {
            Dispose(false);
        }
        #endregion
    }

    /// <summary>
    ///     Class implementing Decorator pattern for setting IMS_APPSERVER HTTP request headers not set on a per-operation level
    /// </summary>
    /// <remarks>!!!WARNING Expects new instances for each invokation!!!</remarks>
    public class AppServerHeaderDecorator<Proxy, ServiceInterface> : AbstractHttpHeaderDecorator<Proxy, ServiceInterface>, IDisposable
        where Proxy : ClientBase<ServiceInterface>
        where ServiceInterface : class    
    {
        #region Members
        private readonly OperationContextScope scope;
        private bool isDisposed;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="applicationServer"></param>
        public AppServerHeaderDecorator(Proxy proxy, string applicationServer)
            : base(proxy)
        {
            // Opens its own scope; nesting it with another decorator means the inner property
            // replaces the outer's HTTP property until disposed.
            scope = new OperationContextScope(InnerProxy.InnerChannel);
            HttpRequestMessageProperty request = new HttpRequestMessageProperty();
            request.SuppressEntityBody = false;
            request.Method = "POST";
            // Names the target application server in the "ZenlaDex-AppServer" header.
            request.Headers.Add("ZenlaDex-AppServer", applicationServer);
            OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = request;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls are ignored; the finalizer path leaves the scope alone.
        /// </summary>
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

        ~AppServerHeaderDecorator()
        {
            Dispose(false);
        }
        #endregion
    }
}

/*
 * Client-side SOAP proxy for fetching order data. Each remote operation is offered as a blocking
 * call plus a Begin/End pair, and all of them funnel into the inherited Invoke, BeginInvoke or
 * EndInvoke with an object array holding the arguments in the order the method declares them. The
 * SOAP action, element names and namespace come from the attributes on the synchronous method, and
 * the Begin/End pair reuse them by passing the same operation name.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;

using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.Web.Services.Proxy;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Clinical.Web.Services.Proxy
{
    [WebServiceBinding(Name="OrderInfoWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class OrderInfoService : HealthCheckedProxy, IOrderInfoService
    {

        public OrderInfoService ()
        {

        }

        /// <summary>
        /// Passes the ticket source to the base class; the parameterless constructor leaves the
        /// base class to its own defaults.
        /// </summary>
        public OrderInfoService (
            ITicketSource ticketSource
            ) : base (ticketSource)
        {

        }

        [WebMethod(MessageName = "GetOrderForStudy")]
        [SoapDocumentMethod("http://www.quatenex.com/hc/GetOrderForStudy", RequestElementName="GetOrderForStudy", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="GetOrderForStudyResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public OrderInfo GetOrderForStudy (IdType orderId, IdType studyId)
        {
            // The name given to Invoke selects the synchronous method whose SOAP attributes shape
            // the message, here matching its MessageName; orderId must stay first and studyId
            // second.
            object[] results = this.Invoke("GetOrderForStudy", new object[] {
                        orderId,
                        studyId});

            // Element 0 of the result array is the operation's return value, and the cast throws
            // if the reply holds some other type.
            return ((OrderInfo)(results[0]));
        }

        /// <summary>
        /// Starts the same operation without blocking; callback and asyncState pass straight
        /// through, and the returned handle must go to EndGetOrderForStudy to collect the order.
        /// </summary>
        public System.IAsyncResult BeginGetOrderForStudy (IdType orderId, IdType studyId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetOrderForStudy", new object[] {
                        orderId,
                        studyId}, callback, asyncState);
        }

        public OrderInfo EndGetOrderForStudy (System.IAsyncResult asyncResult)
        {
            // EndInvoke waits for the call to finish if it has not yet, and a fault from the
            // server surfaces here rather than in the Begin method.
            object[] results = this.EndInvoke(asyncResult);
            return ((OrderInfo)(results[0]));
        }

        [SoapDocumentMethod("http://www.quatenex.com/hc/GetOrderForStudyPartially", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public OrderInfo GetOrderForStudyPartially (IdType orderId, IdType studyId, OrderProperty[] requestedProperties)
        {
            // Without a WebMethod attribute, the method's own name is the key Invoke looks up;
            // requestedProperties is sent third, after both ids.
            object[] results = this.Invoke("GetOrderForStudyPartially", new object[] {
                        orderId,
                        studyId,
                        requestedProperties});

            return ((OrderInfo)(results[0]));
        }

        public System.IAsyncResult BeginGetOrderForStudyPartially (IdType orderId, IdType studyId, OrderProperty[] requestedProperties, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetOrderForStudyPartially", new object[] {
                        orderId,
                        studyId,
                        requestedProperties}, callback, asyncState);
        }

        public OrderInfo EndGetOrderForStudyPartially (System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((OrderInfo)(results[0]));
        }

    }

}

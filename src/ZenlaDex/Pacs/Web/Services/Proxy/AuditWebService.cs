/*
 * Client-side SOAP proxy for an audit web service with two operations, each offered as a blocking
 * call and a Begin/End pair. One sends an array of map event entities and returns an ArrayList.
 * The other reports exception text with two flags and two separate name and value lists. Arguments
 * are packed into an object array in parameter order and passed by method name to the inherited
 * invoke methods, which take the wire details from the synchronous method's attribute.
 */
namespace ZenlaDex.Pacs.Web.Services.Proxy {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <summary>
    /// The XmlInclude entries register the event array, ArrayList and object array. The serializer
    /// can then handle these where only a general type is declared, such as the untyped items of an
    /// ArrayList.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AuditWebServiceSoap", Namespace="http://www.quatenex.example/hc")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZenlaDex.Security.Audit.Data.MapEventEntity[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(System.Collections.ArrayList))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(object[]))]
    public class AuditWebService : ZenlaDex.User.Security.Web.Services.Proxy.QuatenexAuthenticationSoapProxyBase {
        public AuditWebService(ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource ticketSource) : base(ticketSource) {
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/LogMapEvent", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Collections.ArrayList LogMapEvent(ZenlaDex.Security.Audit.Data.MapEventEntity[] mapEvents) {
            object[] results = this.Invoke("LogMapEvent", new object[] {
                        mapEvents});
            // The reply is cast to ArrayList, whose items are untyped objects the caller must cast
            // itself.
            return ((System.Collections.ArrayList)(results[0]));
        }
        
        public System.IAsyncResult BeginLogMapEvent(ZenlaDex.Security.Audit.Data.MapEventEntity[] mapEvents, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LogMapEvent", new object[] {
                        mapEvents}, callback, asyncState);
        }
        
        public System.Collections.ArrayList EndLogMapEvent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Collections.ArrayList)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/LogException", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LogException(string exception, bool terminating, bool handled, System.Collections.ArrayList names, System.Collections.ArrayList values) {
            // The five values go into the array in parameter order. Names and values travel as two
            // separate lists, and nothing here checks that they have the same length.
            this.Invoke("LogException", new object[] {
                        exception,
                        terminating,
                        handled,
                        names,
                        values});
        }
        
        public System.IAsyncResult BeginLogException(string exception, bool terminating, bool handled, System.Collections.ArrayList names, System.Collections.ArrayList values, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LogException", new object[] {
                        exception,
                        terminating,
                        handled,
                        names,
                        values}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the async log call, and a fault from it surfaces only here.
        /// </summary>
        public void EndLogException(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }
}

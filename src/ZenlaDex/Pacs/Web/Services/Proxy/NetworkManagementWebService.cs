/*
 * Client-side SOAP proxy for a network management service that reports search, cache and modality
 * worklist locations. No operation takes arguments, so each call sends an empty array with the
 * operation name through the base class's Invoke or BeginInvoke and then casts the first reply
 * element to the declared type. Every operation comes as a blocking call plus a Begin/End pair,
 * and each End method must get the IAsyncResult from its own Begin call. The class keeps no state
 * of its own.
 */
namespace ZenlaDex.Pacs.Web.Services.Proxy
{

    /// <summary>
    /// Unlike the media export proxy, this class declares no extra XML serializer types, so the
    /// attributes only set debugger stepping, the designer view and the SOAP binding name.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="NetworkManagementWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    public class NetworkManagementWebService : ZenlaDex.User.Security.Web.Services.Proxy.QuatenexAuthenticationSoapProxyBase {
        
        /// <summary>
        /// The constructor only forwards the ticket source to the base class.
        /// </summary>
        public NetworkManagementWebService(ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource ticketSource) : 
                base(ticketSource) {
        }
        
        /// <summary>
        /// Under wrapped literal binding, the request is an empty element named after the
        /// operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAvailableSearchLocations", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.SearchLocationsData GetAvailableSearchLocations() {
            object[] results = this.Invoke("GetAvailableSearchLocations", new object[0]);
            // A direct cast lets a null reply pass through as null, while a reply of another type
            // throws InvalidCastException.
            return ((ZenlaDex.Pacs.Data.SearchLocationsData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAvailableSearchLocations(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAvailableSearchLocations", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.Pacs.Data.SearchLocationsData EndGetAvailableSearchLocations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.SearchLocationsData)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAvailableCacheLocations", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.CacheLocationData[] GetAvailableCacheLocations() {
            object[] results = this.Invoke("GetAvailableCacheLocations", new object[0]);
            return ((ZenlaDex.Pacs.Data.CacheLocationData[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAvailableCacheLocations(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAvailableCacheLocations", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.Pacs.Data.CacheLocationData[] EndGetAvailableCacheLocations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.CacheLocationData[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAvailableModalityWorklistLocations", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Collections.ArrayList GetAvailableModalityWorklistLocations() {
            object[] results = this.Invoke("GetAvailableModalityWorklistLocations", new object[0]);
            return ((System.Collections.ArrayList)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAvailableModalityWorklistLocations(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAvailableModalityWorklistLocations", new object[0], callback, asyncState);
        }
        
        public System.Collections.ArrayList EndGetAvailableModalityWorklistLocations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Collections.ArrayList)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetRemoteCacheLocations", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Collections.Generic.List<ZenlaDex.Pacs.Data.CacheLocationData> GetRemoteCacheLocations() {
            object[] results = this.Invoke("GetRemoteCacheLocations", new object[0]);
            return ((System.Collections.Generic.List<ZenlaDex.Pacs.Data.CacheLocationData>)(results[0]));
        }
        
        public System.IAsyncResult BeginGetRemoteCacheLocations(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRemoteCacheLocations", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// This casts to the same List type as the blocking call, and it needs the IAsyncResult
        /// returned by BeginGetRemoteCacheLocations.
        /// </summary>
        public System.Collections.Generic.List<ZenlaDex.Pacs.Data.CacheLocationData> EndGetRemoteCacheLocations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Collections.Generic.List<ZenlaDex.Pacs.Data.CacheLocationData>)(results[0]));
        }
    }
}

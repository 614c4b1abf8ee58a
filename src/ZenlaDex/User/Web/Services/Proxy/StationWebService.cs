/*
 * Wraps four station operations of a SOAP service in a client class, and each one has a blocking
 * call plus a Begin/End pair for asynchronous use. Every method packs its arguments into an object
 * array and hands them, with the name of the method on this class, to the base class's Invoke or
 * BeginInvoke. It then casts element zero of the returned array to the declared result type. The
 * class keeps no state of its own beyond what its base class is built with.
 */
namespace ZenlaDex.User.Web.Services.Proxy {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.Xml;
    using System.Collections.Generic;
    using ZenlaDex.User.Data;
    using ZenlaDex.User.Security.Web.Services.Proxy;
    
    
    /// <summary>
    /// The debugger attribute makes a debugger step over these wrappers. The binding name and
    /// namespace here, and the action URIs on each method, fix the wire contract, so changing them
    /// breaks calls unless the service changes in step.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="StationWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MarshalByRefObject))]
    public class StationWebService : QuatenexAuthenticationSoapProxyBase {
        /// <summary>
        /// The ticket source goes straight to the base constructor, and nothing in this class reads
        /// it afterwards.
        /// </summary>
        public StationWebService(ITicketSource ticketSource)
        : base (ticketSource) {
        }
        /// <summary>
        /// With wrapped literal style, identifier travels inside a request element named for the
        /// operation, in the namespace given here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStation", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StationEntity GetStation(string identifier) {
            object[] results = this.Invoke("GetStation", new object[] {
                        identifier});
            // StationEntity comes from ZenlaDex.User.Data rather than from generated code. Its
            // serialized shape must keep matching what the service emits, or this cast or
            // deserialization fails.
            return ((StationEntity)(results[0]));
        }
        
        /// <summary>
        /// Callback and asyncState pass to BeginInvoke unchanged. The call finishes when the
        /// returned IAsyncResult is given to EndGetStation.
        /// </summary>
        public System.IAsyncResult BeginGetStation(string identifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStation", new object[] {
                        identifier}, callback, asyncState);
        }
        
        /// <summary>
        /// Only the IAsyncResult from BeginGetStation belongs here. A result from another Begin
        /// call yields that operation's reply, and the cast throws InvalidCastException if its type
        /// differs, for example a boxed bool from UpdateStations.
        /// </summary>
        public StationEntity EndGetStation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((StationEntity)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStations", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StationContainerData GetStations() {
            object[] results = this.Invoke("GetStations", new object[1]);
            // A null element in the reply casts to a null container rather than throwing, so
            // callers must allow for null.
            return ((StationContainerData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetStations(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStations", new object[1], callback, asyncState);
        }
        
        public StationContainerData EndGetStations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((StationContainerData)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateStation", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int UpdateStation(StationEntity entity) {
            object[] results = this.Invoke("UpdateStation", new object[] {
                        entity});
            // Unboxing to int throws if results[0] is null or holds a different boxed type, such
            // as a long. The integer is passed back exactly as the service sent it.
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateStation(StationEntity entity, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateStation", new object[] {
                        entity}, callback, asyncState);
        }
        
        public int EndUpdateStation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateStations", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateStations(List<StationEntity> stationEntities) {
            // The whole list goes out as one argument, so every entity travels in a single
            // request.
            object[] results = this.Invoke("UpdateStations", new object[] {
                        stationEntities});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateStations(List<StationEntity> stationEntities, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateStations", new object[] {
                        stationEntities}, callback, asyncState);
        }
        
        /// <summary>
        /// As with the other End methods, this must get the IAsyncResult of the matching
        /// BeginUpdateStations call, because the bool unbox throws on any other reply type.
        /// </summary>
        public bool EndUpdateStations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
}

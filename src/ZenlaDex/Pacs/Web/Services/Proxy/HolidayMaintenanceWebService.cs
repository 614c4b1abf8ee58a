/*
 * Client proxy for the holiday maintenance SOAP service. Each operation sends its arguments to the
 * server and casts the first element of the reply to the expected type. Every operation has a
 * blocking form and a Begin/End pair, and each End method must get the IAsyncResult returned by
 * its matching Begin call. Authentication comes from the ticket source handed to the base class,
 * and the endpoint is whatever Url the caller sets. The reads return HolidayData, add and update
 * send a HolidayData and get one back, and delete takes a holiday reference number and returns a
 * bool.
 */
namespace ZenlaDex.Pacs.Web.Services.Proxy {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Collections;
    using ZenlaDex.Pacs.Data;
    using ZenlaDex.User.Security.Web.Services.Proxy;
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="HolidayMaintenanceWebServiceeSoap", Namespace="http://www.quatenex.com/hc")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(System.Collections.ArrayList))]
    public class HolidayMaintenanceWebService : QuatenexAuthenticationSoapProxyBase {
        /// <remarks/>
        public HolidayMaintenanceWebService(ITicketSource ticketSource) : 
                base(ticketSource) {
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAllHolidays", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public HolidayData GetAllHolidays() {
            // The operation name string equals the method name and the last part of the SOAP
            // action, so keep all three in step when renaming. An empty array is sent because this
            // operation takes no arguments.
            object[] results = this.Invoke("GetAllHolidays", new object[0]);
            // The reply carries its single return value at index 0. A null there comes back as
            // null, and an object of another type raises InvalidCastException.
            return ((HolidayData)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllHolidays(System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking. The callback runs when it finishes, and
            // asyncState is handed back on the IAsyncResult.
            return this.BeginInvoke("GetAllHolidays", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public HolidayData EndGetAllHolidays(System.IAsyncResult asyncResult) {
            // Blocks until the request started by BeginGetAllHolidays has finished, and throws any
            // error that request raised.
            object[] results = this.EndInvoke(asyncResult);
            return ((HolidayData)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetActiveHolidays", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public HolidayData GetActiveHolidays() {
            // Same shape as GetAllHolidays but calls the active-holidays operation; the server
            // decides which holidays count as active.
            object[] results = this.Invoke("GetActiveHolidays", new object[0]);
            return ((HolidayData)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetActiveHolidays(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetActiveHolidays", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public HolidayData EndGetActiveHolidays(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((HolidayData)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/AddHolidays", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public HolidayData AddHolidays(HolidayData holidaysToAdd) {
            // The order of the argument array must match the operation's parameters; here the one
            // HolidayData is sent as holidaysToAdd.
            object[] results = this.Invoke("AddHolidays", new object[] {
                        holidaysToAdd});
            // The returned HolidayData is a new object built from the reply, not holidaysToAdd, so
            // read any results from it.
            return ((HolidayData)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAddHolidays(HolidayData holidaysToAdd, System.AsyncCallback callback, object asyncState) {
            // The callback and state are kept on the client side; only holidaysToAdd goes into the
            // request.
            return this.BeginInvoke("AddHolidays", new object[] {
                        holidaysToAdd}, callback, asyncState);
        }
        
        /// <remarks/>
        public HolidayData EndAddHolidays(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((HolidayData)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateHolidays", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public HolidayData UpdateHolidays(HolidayData holidaysToUpdate) {
            // Sends the whole holidaysToUpdate set in one request and returns the server's
            // HolidayData reply.
            object[] results = this.Invoke("UpdateHolidays", new object[] {
                        holidaysToUpdate});
            return ((HolidayData)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateHolidays(HolidayData holidaysToUpdate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateHolidays", new object[] {
                        holidaysToUpdate}, callback, asyncState);
        }
        
        /// <remarks/>
        public HolidayData EndUpdateHolidays(System.IAsyncResult asyncResult) {
            // Must be given the IAsyncResult returned by BeginUpdateHolidays.
            object[] results = this.EndInvoke(asyncResult);
            return ((HolidayData)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteHoliday", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteHoliday(long holidayRef) {
            // The long reference is boxed into the argument array and sent as the operation's only
            // parameter.
            object[] results = this.Invoke("DeleteHoliday", new object[] {
                        holidayRef});
            // Unboxing needs a bool at index 0; a null there throws NullReferenceException.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteHoliday(long holidayRef, System.AsyncCallback callback, object asyncState) {
            // Takes the same reference first, then the callback and state, which are not sent to
            // the server.
            return this.BeginInvoke("DeleteHoliday", new object[] {
                        holidayRef}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndDeleteHoliday(System.IAsyncResult asyncResult) {
            // Blocks until the delete has finished, then reads the bool the same way DeleteHoliday
            // does.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
}

/*
 * Client proxy that calls two remote worklist operations over SOAP, each as a blocking call and as
 * a Begin/End asynchronous pair. Every call packs its arguments into an object array in parameter
 * order and hands it, with the operation name, to the inherited Invoke or BeginInvoke. It then
 * casts the first returned element to an ArrayList. An End method needs the IAsyncResult that its
 * matching Begin returned. The ticket source is only passed on to the base constructor.
 */
namespace ZenlaDex.Ris.Web.Services.Proxy {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WorklistWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    public class WorklistService : ZenlaDex.Clinical.Web.Services.Proxy.HealthCheckedProxy, IWorklistService {
        
        public WorklistService(ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource ticketSource) : 
                base(ticketSource) {
        }

        /// <summary>
        /// Document-literal, wrapped style puts the four parameters inside one request element
        /// named after the operation, in the listed order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetSignOffWorklist", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Collections.ArrayList GetSignOffWorklist(ZenlaDex.Clinical.Data.Criterion[] criteria, string[] workListColumns, string workstation, string application) {
            // Array elements must follow the parameter order, because they are matched by position
            // and not by name.
            object[] results = this.Invoke("GetSignOffWorklist", new object[] {
                        criteria,
                        workListColumns,
                        workstation,
                        application});
            // Only the first result element is read, and the cast expects the response to
            // deserialize as an ArrayList.
            return ((System.Collections.ArrayList)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSignOffWorklist(ZenlaDex.Clinical.Data.Criterion[] criteria, string[] workListColumns, string workstation, string application, System.AsyncCallback callback, object asyncState) {
            // Sends the same request without blocking; callback and asyncState are handed through
            // for completion.
            return this.BeginInvoke("GetSignOffWorklist", new object[] {
                        criteria,
                        workListColumns,
                        workstation,
                        application}, callback, asyncState);
        }
        
        public System.Collections.ArrayList EndGetSignOffWorklist(System.IAsyncResult asyncResult) {
            // Waits for the call started by BeginGetSignOffWorklist and reads the same first
            // result element.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Collections.ArrayList)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetRISDrivenWorklist", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Collections.ArrayList GetRISDrivenWorklist(ZenlaDex.WorkListConstraints.Expression expression, string[] workListColumns, string workstation, int maxNumberOfResults) {
            // The expression object and the int limit are serialized along with the column names
            // and the workstation.
            object[] results = this.Invoke("GetRISDrivenWorklist", new object[] {
                        expression,
                        workListColumns,
                        workstation,
                        maxNumberOfResults});
            return ((System.Collections.ArrayList)(results[0]));
        }
        
        public System.IAsyncResult BeginGetRISDrivenWorklist(ZenlaDex.WorkListConstraints.Expression expression, string[] workListColumns, string workstation, int maxNumberOfResults, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of GetRISDrivenWorklist, taking the same four arguments in the
            // same order.
            return this.BeginInvoke("GetRISDrivenWorklist", new object[] {
                        expression,
                        workListColumns,
                        workstation,
                        maxNumberOfResults}, callback, asyncState);
        }
        
        public System.Collections.ArrayList EndGetRISDrivenWorklist(System.IAsyncResult asyncResult) {
            // Needs the IAsyncResult from BeginGetRISDrivenWorklist, not from the sign-off Begin
            // call.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Collections.ArrayList)(results[0]));
        }
    }
}

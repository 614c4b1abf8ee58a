/*
 * Client-side proxy for three remote SOAP operations: listing printers for a workstation, listing
 * carriers, and distributing a report on demand. It sends each one through the inherited Invoke
 * machinery. Each operation has a blocking method and a Begin/End pair, and the IAsyncResult from
 * Begin must go to the matching End method, which unpacks the reply like the blocking form.
 * Warning 1591, about missing XML comments on public members, is off for the whole file and
 * restored at its end.
 */
#pragma warning disable 1591

namespace ZenlaDex.Ris.Web.Services.Proxy {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Collections;
    using ZenlaDex;
    using ZenlaDex.Clinical.Web.Services.Proxy;
    using ZenlaDex.User.Security.Web.Services.Proxy;
   
    
    /// <summary>
    /// The binding attribute supplies the namespace under which every operation below is addressed,
    /// and DebuggerStepThrough makes the debugger step over these members.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WorklistWebServiceSoap", Namespace=@"http://www.quatenex.com/hc")]
    public class DocDistributionService : HealthCheckedProxy {
     
     
        /// <summary>
        /// The ticket source goes only to the base class, so this proxy keeps no state of its own.
        /// </summary>
        public DocDistributionService(ITicketSource ticketSource) : base(ticketSource)
        {
        }
     
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute(@"http://www.quatenex.com/hc/GetAvailablePrinters", RequestNamespace=@"http://www.quatenex.com/hc", ResponseNamespace=@"http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public  string[] GetAvailablePrinters(string workstation) {
            // The operation name must match the SoapDocumentMethod attribute above it, and the
            // argument order must match the signature, because the values are written in this
            // order into the wrapped request element.
            object[] results = this.Invoke("GetAvailablePrinters", new object[] {
                        workstation});
            // The reply holds its one return value at index 0.
            return ((string[])(results[0]));
        }

        public System.IAsyncResult BeginGetAvailablePrinters(string workstation, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAvailablePrinters", new object[] {
                        workstation}, callback, asyncState);
        }
        
        /// <summary>
        /// Pass only the IAsyncResult returned by BeginGetAvailablePrinters.
        /// </summary>
        public string[] EndGetAvailablePrinters(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute(@"http://www.quatenex.com/hc/GetAvailableCarriers", RequestNamespace=@"http://www.quatenex.com/hc", ResponseNamespace=@"http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Collections.DictionaryEntry[] GetAvailableCarriers() {
            // An empty array is still required when the operation takes no parameters.
            object[] results = this.Invoke("GetAvailableCarriers", new object[0]);
            return ((System.Collections.DictionaryEntry[])(results[0]));
        }

        public System.IAsyncResult BeginGetAvailableCarriers(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAvailableCarriers", new object[0], callback, asyncState);
        }
        
        public System.Collections.DictionaryEntry[] EndGetAvailableCarriers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Collections.DictionaryEntry[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute(@"http://www.quatenex.com/hc/DistributeOnDemand", RequestNamespace=@"http://www.quatenex.com/hc", ResponseNamespace=@"http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DistributeOnDemand(string reportUID, string carrierType, string destination) {
            // These are placed in the same order as the parameters: reportUID, then carrierType,
            // then destination.
            object[] results = this.Invoke("DistributeOnDemand", new object[] {
                        reportUID,
                        carrierType,
                        destination});
            // The result comes back boxed, so the cast unboxes it to bool.
            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginDistributeOnDemand(string reportUID, string carrierType, string destination, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DistributeOnDemand", new object[] {
                        reportUID,
                        carrierType,
                        destination}, callback, asyncState);
        }
        
        /// <summary>
        /// The IAsyncResult must come from BeginDistributeOnDemand.
        /// </summary>
        public bool EndDistributeOnDemand(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }

    /// <summary>
    /// Worklist query contract with a single member that returns an untyped ArrayList.
    /// </summary>
    public interface IWorklistService
    {
        System.Collections.ArrayList GetRISDrivenWorklist(ZenlaDex.WorkListConstraints.Expression expression, string[] workListColumns, string workstation, int maxNumberOfResults);
    }
    
    
    
}

#pragma warning restore 1591

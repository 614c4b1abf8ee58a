/*
 * SOAP client proxy for a job monitor service. Every operation takes one XML string; the two query
 * operations return a string and the three job operations return an int. Each operation comes as a
 * blocking call plus a Begin/End pair, all built on the inherited Invoke, BeginInvoke and
 * EndInvoke. These pack the single argument into an object array and read the result from element
 * 0 of the returned array.
 */
namespace ZenlaDex.Pacs.Web.Services.Proxy {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;


    /// <summary>
    /// Client proxy for the job monitor SOAP service: job counts and the job list for a query
    /// document, and retry, priority and delete for a list of jobs (XML strings both ways).
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="JobMonitorWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    public class JobMonitorWebService : ZenlaDex.User.Security.Web.Services.Proxy.QuatenexAuthenticationSoapProxyBase {
        /// <summary>
        /// There is no parameterless constructor, so a ticket source must be supplied before the
        /// proxy can exist.
        /// </summary>
        public JobMonitorWebService(ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource ticketSource) : base(ticketSource) {
        }

        /// <summary>
        /// Wrapped literal style: the request element takes the method's name and holds queryXml as
        /// its child, and the response element wraps the single string result.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetJobCounts", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetJobCounts(string queryXml) {
            // The name given to Invoke must equal this C# method's name, because the framework
            // finds the method's SOAP attributes by that name.
            object[] results = this.Invoke("GetJobCounts", new object[] {
                        queryXml});
            // Index 0 holds the return value; out parameters would follow it, but this operation
            // has none.
            return ((string)(results[0]));
        }

        /// <summary>
        /// Returns without waiting. asyncState comes back as the IAsyncResult's AsyncState, and the
        /// result is read by EndGetJobCounts.
        /// </summary>
        public System.IAsyncResult BeginGetJobCounts(string queryXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetJobCounts", new object[] {
                        queryXml}, callback, asyncState);
        }

        public string EndGetJobCounts(System.IAsyncResult asyncResult) {
            // EndInvoke blocks until the call completes if needed and rethrows any exception the
            // call raised.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Same shape as GetJobCounts, but returns the job list. queryXml travels as a string, so
        /// its markup is escaped as text inside the SOAP body rather than sent as child elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetJobs", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetJobs(string queryXml) {
            object[] results = this.Invoke("GetJobs", new object[] {
                        queryXml});
            return ((string)(results[0]));
        }

        public System.IAsyncResult BeginGetJobs(string queryXml, System.AsyncCallback callback, object asyncState) {
            // Pair this with EndGetJobs, not EndGetJobCounts, because the End call must match the
            // operation that was begun.
            return this.BeginInvoke("GetJobs", new object[] {
                        queryXml}, callback, asyncState);
        }

        public string EndGetJobs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// jobsXml names the jobs to retry. The int reply is passed through exactly as the service
        /// returns it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/RetryJobs", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int RetryJobs(string jobsXml) {
            object[] results = this.Invoke("RetryJobs", new object[] {
                        jobsXml});
            // Unboxes element 0. A reply that is not an int throws InvalidCastException here.
            return ((int)(results[0]));
        }

        public System.IAsyncResult BeginRetryJobs(string jobsXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetryJobs", new object[] {
                        jobsXml}, callback, asyncState);
        }

        public int EndRetryJobs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }

        /// <summary>
        /// IncreaseJobsPriority and DecreaseJobsPriority differ only in the operation name sent. A
        /// typo in either the action or the Invoke name would call the wrong or no operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/IncreaseJobsPriority", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int IncreaseJobsPriority(string jobsXml) {
            object[] results = this.Invoke("IncreaseJobsPriority", new object[] {
                        jobsXml});
            return ((int)(results[0]));
        }

        public System.IAsyncResult BeginIncreaseJobsPriority(string jobsXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IncreaseJobsPriority", new object[] {
                        jobsXml}, callback, asyncState);
        }

        public int EndIncreaseJobsPriority(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }

        /// <summary>
        /// Mirror of IncreaseJobsPriority, with the same XML argument and int result.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DecreaseJobsPriority", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int DecreaseJobsPriority(string jobsXml) {
            object[] results = this.Invoke("DecreaseJobsPriority", new object[] {
                        jobsXml});
            return ((int)(results[0]));
        }

        public System.IAsyncResult BeginDecreaseJobsPriority(string jobsXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DecreaseJobsPriority", new object[] {
                        jobsXml}, callback, asyncState);
        }

        public int EndDecreaseJobsPriority(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }

        /// <summary>
        /// Removes the jobs named in jobsXml. Like the other job operations, it hands back the
        /// service's int unchanged.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteJobs", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int DeleteJobs(string jobsXml) {
            object[] results = this.Invoke("DeleteJobs", new object[] {
                        jobsXml});
            return ((int)(results[0]));
        }

        public System.IAsyncResult BeginDeleteJobs(string jobsXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteJobs", new object[] {
                        jobsXml}, callback, asyncState);
        }

        /// <summary>
        /// The last End method. Like the others, it throws if the call failed, so the unboxing
        /// below runs only on a successful reply.
        /// </summary>
        public int EndDeleteJobs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
    }
}

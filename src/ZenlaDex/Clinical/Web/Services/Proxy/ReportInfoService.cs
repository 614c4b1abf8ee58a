/*
 * Client-side SOAP proxy for report queries and updates, dictation info and the list of accessed
 * application services. Every operation has a blocking form and a Begin/End pair that call the
 * inherited Invoke, BeginInvoke or EndInvoke with an object array of arguments. The string passed
 * to those calls must equal either a synchronous method's MessageName or, when it has none, its
 * plain name. That name picks the SOAP action and element names used on the wire. This is why the
 * three overloads of QueryReport carry distinct keys, QueryReport, QueryReport1 and QueryReport2,
 * while each sends a differently named request element. Query operations return a success flag in
 * result element 0 and an array of XML strings through an out parameter from element 1.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.Web.Services.Proxy;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Clinical.Web.Services.Proxy
{
    [WebServiceBinding(Name="ReportServiceSoap", Namespace="http://www.quatenex.com/hc")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class ReportInfoService : HealthCheckedProxy
    {

        /// <summary>
        /// The ticket source goes to the base class; the url overload below does not pass one.
        /// </summary>
        public ReportInfoService (
            ITicketSource ticketSource
            ) : base (ticketSource)
        {}

        public ReportInfoService () { }

        /// <summary>
        /// This overload stores url in the inherited Url property and calls the base class's
        /// parameterless constructor implicitly, so no ticket source is given.
        /// </summary>
        public ReportInfoService (
            string url
            ) 
        {

            this.Url = url;
        }

        [SoapDocumentMethod("http://www.quatenex.com/hc/QueryReportByReportUid", RequestElementName="QueryReportByReportUid", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="QueryReportByReportUidResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("QueryReportByReportUidResult")]
        public bool QueryReportByReportUid (string reportUid, out string[] xmlReport)
        {
            // Only reportUid is sent. xmlReport is an out parameter, so it is filled from the
            // reply rather than included in the request.
            object[] results = Invoke("QueryReportByReportUid", new object[] { reportUid});
            // In the result array, element 0 is the return value and element 1 is the first out
            // parameter. A null in that slot leaves xmlReport null.
            xmlReport = ((string[])(results[1]));

            // Casting element 0 to bool unboxes it, so a missing return value throws instead of
            // yielding false.
            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginQueryReportByReportUid (string reportUid, System.AsyncCallback callback, object asyncState)
        {
            // The Begin form takes no out parameter; xmlReport is only produced later by
            // EndQueryReportByReportUid.
            return BeginInvoke("QueryReportByReportUid", new object[] { reportUid}, callback, asyncState);
        }

        public bool EndQueryReportByReportUid (System.IAsyncResult asyncResult, out string[] xmlReport)
        {
            object[] results = EndInvoke(asyncResult);
            // The same element layout as the synchronous call applies: the reply's XML strings are
            // in element 1 and the flag is in element 0.
            xmlReport = ((string[])(results[1]));
            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://www.quatenex.com/hc/QueryReportByStudyUid", RequestElementName="QueryReportByStudyUid", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="QueryReportByStudyUidResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("QueryReportByStudyUidResult")]
        public bool QueryReport (string studyUid, out string[] xmlReport, bool isWordIntegrationActive)
        {
            // The key is the plain method name because this overload has no WebMethod attribute,
            // yet the request element sent is QueryReportByStudyUid. studyUid goes first and
            // isWordIntegrationActive second, even though the out parameter sits between them in
            // the signature.
            object[] results = Invoke("QueryReport", new object[] {
                        studyUid,
                        isWordIntegrationActive});

            // The out parameter is assigned before the return, so callers get xmlReport even when
            // the flag is false.
            xmlReport = ((string[])(results[1]));

            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginQueryReport (string studyUid, bool isWordIntegrationActive, System.AsyncCallback callback, object asyncState)
        {
            // "QueryReport" here resolves to the studyUid overload's attributes, not to the other
            // two overloads, which register as QueryReport1 and QueryReport2.
            return this.BeginInvoke("QueryReport", new object[] {
                        studyUid,
                        isWordIntegrationActive}, callback, asyncState);
        }

        public bool EndQueryReport (System.IAsyncResult asyncResult, out string[] xmlReport)
        {
            object[] results = this.EndInvoke(asyncResult);

            xmlReport = ((string[])(results[1]));

            return ((bool)(results[0]));
        }

        /// <summary>
        /// For example, QueryReport("d", "p", out x) binds to this overload. It calls
        /// Invoke("QueryReport1"), which sends a QueryReportByPatientId element under that SOAP
        /// action.
        /// </summary>
        [WebMethod(MessageName = "QueryReport1")]
        [SoapDocumentMethod("http://www.quatenex.com/hc/QueryReportByPatientId", RequestElementName="QueryReportByPatientId", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="QueryReportByPatientIdResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("QueryReportByPatientIdResult")]
        public bool QueryReport (string domainId, string patientId, out string[] xmlMetadata)
        {
            object[] results = Invoke("QueryReport1", new object[] {
                        domainId,
                        patientId});

            // The reply's XML strings come back in element 1 and are named xmlMetadata here rather
            // than xmlReport.
            xmlMetadata = ((string[])(results[1]));

            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginQueryReport1 (string domainId, string patientId, System.AsyncCallback callback, object asyncState)
        {
            // Uses the QueryReport1 key, so the asynchronous call shares the patient-id overload's
            // SOAP attributes; its End method is EndQueryReport1.
            return BeginInvoke("QueryReport1", new object[] {
                        domainId,
                        patientId}, callback, asyncState);
        }

        public bool EndQueryReport1 (System.IAsyncResult asyncResult, out string[] xmlMetadata)
        {
            object[] results = EndInvoke(asyncResult);

            xmlMetadata = ((string[])(results[1]));

            return ((bool)(results[0]));
        }

        [WebMethod(MessageName = "QueryReport2")]
        [SoapDocumentMethod("http://www.quatenex.com/hc/QueryReportByAccessionNumber", RequestElementName="QueryReportByAccessionNumber", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="QueryReportByAccessionNumberResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("QueryReportByAccessionNumberResult")]
        public bool QueryReport (string domainId, string patientId, string accessionNumber, out string[] xmlMetadata)
        {
            // With three strings and an out parameter this overload registers as QueryReport2, and
            // domainId, patientId and accessionNumber are sent in that order.
            object[] results = Invoke("QueryReport2", new object[] {
                        domainId,
                        patientId,
                        accessionNumber});

            xmlMetadata = ((string[])(results[1]));

            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginQueryReport2 (string domainId, string patientId, string accessionNumber, System.AsyncCallback callback, object asyncState)
        {
            // The handle returned here must reach EndQueryReport2, which also fills xmlMetadata.
            return BeginInvoke("QueryReport2", new object[] {
                        domainId,
                        patientId,
                        accessionNumber}, callback, asyncState);
        }

        public bool EndQueryReport2 (System.IAsyncResult asyncResult, out string[] xmlMetadata)
        {
            object[] results = EndInvoke(asyncResult);

            xmlMetadata = ((string[])(results[1]));

            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://www.quatenex.com/hc/UpdateReportStatus", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool UpdateReportStatus (string domainId, string patientId, string accessionNumber, string reportStatus)
        {
            // All four strings are sent in signature order. There is no out parameter, so the
            // reply holds only the flag.
            object[] results = Invoke("UpdateReportStatus", new object[] {
                        domainId,
                        patientId,
                        accessionNumber,
                        reportStatus});

            // The flag in element 0 is unboxed directly, so a reply without a value throws instead
            // of returning false.
            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginUpdateReportStatus (string domainId, string patientId, string accessionNumber, string reportStatus, System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("UpdateReportStatus", new object[] {
                        domainId,
                        patientId,
                        accessionNumber,
                        reportStatus}, callback, asyncState);
        }

        /// <summary>
        /// Completes a BeginUpdateReportStatus call and returns the same flag the synchronous form
        /// would.
        /// </summary>
        public bool EndUpdateReportStatus (System.IAsyncResult asyncResult)
        {
            object[] results = EndInvoke(asyncResult);

            return ((bool)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/RetrieveDictationInfo", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DictationInfo RetrieveDictationInfo (IdType studyId)
        {
            // Element 0 of the reply is cast to DictationInfo; a null there is returned as null.
            object[] results = this.Invoke("RetrieveDictationInfo", new object[] {
						studyId});

            return ((DictationInfo)(results[0]));
        }

        public System.IAsyncResult BeginRetrieveDictationInfo (IdType studyId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("RetrieveDictationInfo", new object[] {
						studyId}, callback, asyncState);
        }

        public DictationInfo EndRetrieveDictationInfo (System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((DictationInfo)(results[0]));
        }

        [SoapDocumentMethod("http://www.quatenex.com/hc/GetAccessedApplicationServices", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ApplicationServiceType[] GetAccessedApplicationServices ()
        {
            // An empty argument array is sent because the operation takes no parameters.
            object[] results = this.Invoke("GetAccessedApplicationServices", new object[0]);

            return ((ApplicationServiceType[])(results[0]));
        }

        public System.IAsyncResult BeginGetAccessedApplicationServices (System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetAccessedApplicationServices", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Completes BeginGetAccessedApplicationServices and casts element 0 to the array type, so
        /// a null reply element yields a null array rather than an empty one.
        /// </summary>
        public ApplicationServiceType[] EndGetAccessedApplicationServices (System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationServiceType[])(results[0]));
        }
    }
}

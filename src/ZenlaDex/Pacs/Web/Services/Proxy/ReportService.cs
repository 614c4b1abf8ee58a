/*
 * Client-side SOAP proxy for report queries and updates, offering blocking calls and Begin/End
 * pairs. Requests go through the inherited Invoke and BeginInvoke. Replies come back as an object
 * array in which slot 0 holds the return value and the following slots hold the out parameters, in
 * declaration order. The C# names of the overloaded QueryReport and UpdateReport methods differ
 * from their wire names, so each overload uses attributes to map to a separate SOAP operation.
 */
using System.Diagnostics;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Web.Services.Proxy;
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.Pacs.Web.Services.Proxy
{
	/// <summary>
	/// The binding name and namespace must match the service's WSDL, and DebuggerStepThrough lets
	/// the debugger skip these wrappers.
	/// </summary>
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "ReportServiceSoap", Namespace = "http://www.quatenex.com/hc")]

	public class ReportService : QuatenexAuthenticationSoapProxyBase
	{
		/// <summary>
		/// Lets the caller choose where authentication tickets come from.
		/// </summary>
		public ReportService(ITicketSource ticketSource) : base(ticketSource) { }

		/// <summary>
		/// Without arguments, a new CurrentTicketSource is used as the ticket source.
		/// </summary>
		public ReportService() : base (makeTicketSource()) {}

        /// <summary>
        /// The base constructor runs before Url is set, so the endpoint given here replaces any
        /// default the base sets.
        /// </summary>
        public ReportService( string url) :base(makeTicketSource())  {  Url = url; }

        /// <summary>
        /// Builds a new ticket source on each call, so two instances built without arguments do not
        /// share one.
        /// </summary>
        private static ITicketSource makeTicketSource()
        {
            return new CurrentTicketSource();
        }


        /// <summary>
        /// In a wrapped message the out parameter comes back as a response element, not as a
        /// request argument, so only domainId and patientId are sent.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/QueryPatient", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public bool QueryPatient(string domainId, string patientId, out string xmlMetadata)
		{
            object[] results = this.Invoke("QueryPatient", new object[] {
                        domainId,
                        patientId});
            // Slot 1 holds the first out parameter, and it is set before the boolean result in
            // slot 0 is returned.
            xmlMetadata = ((string)(results[1]));
            return ((bool)(results[0]));
		}

		/// <summary>
		/// The out parameter is left out of the Begin signature, because xmlMetadata only exists
		/// once the reply is read in EndQueryPatient.
		/// </summary>
		public System.IAsyncResult BeginQueryPatient(string domainId, string patientId, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("QueryPatient", new object[] {
                        domainId,
                        patientId}, callback, asyncState);
		}

		public bool EndQueryPatient(System.IAsyncResult asyncResult, out string xmlMetadata)
		{
            object[] results = this.EndInvoke(asyncResult);
            xmlMetadata = ((string)(results[1]));
            return ((bool)(results[0]));
		}

        /// <summary>
        /// RequestElementName and ResponseElementName fix the wrapper element names on the wire.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/QueryReportByReportUid", RequestElementName="QueryReportByReportUid", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="QueryReportByReportUidResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool QueryReportByReportUid(string reportUid, out string[] xmlReport)
		{
            object[] results = this.Invoke("QueryReportByReportUid", new object[] {
                        reportUid});
            // The report comes back as a string array; the cast fails if the reply holds a
            // different type.
            xmlReport = ((string[])(results[1]));
            return ((bool)(results[0]));
		}

		public System.IAsyncResult BeginQueryReportByReportUid(string reportUid, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("QueryReportByReportUid", new object[] {
                        reportUid}, callback, asyncState);
		}

		public bool EndQueryReportByReportUid(System.IAsyncResult asyncResult, out string[] xmlReport)
		{
            object[] results = this.EndInvoke(asyncResult);
            xmlReport = ((string[])(results[1]));
            return ((bool)(results[0]));
		}

        /// <summary>
        /// The MessageName separates this QueryReport overload from the StudyInfo one: Invoke finds
        /// the method by that name, which is why it passes "QueryReportByStudyUid" and not
        /// "QueryReport".
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/QueryReportByStudyUid", RequestElementName = "QueryReportByStudyUid", RequestNamespace = "http://www.quatenex.com/hc", ResponseElementName = "QueryReportByStudyUidResponse", ResponseNamespace = "http://www.quatenex.com/hc", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName="QueryReportByStudyUid")]
        [return: XmlElement("QueryReportByStudyUidResult")]
        public bool QueryReport(string studyUid, out ReportType returnedReportType, out string[] xmlReport)
		{
            object[] results = this.Invoke("QueryReportByStudyUid", new object[] {
                        studyUid});
            // Out values are read by position: slot 1 is the report type and slot 2 is the XML
            // array, matching the order of the out parameters.
            returnedReportType = ((ReportType)(results[1]));
            xmlReport = ((string[])(results[2]));
            return ((bool)(results[0]));
		}

        /// <summary>
        /// Passes the same operation name as the blocking overload, so EndQueryReport can unpack
        /// the reply with the same slot layout.
        /// </summary>
        public System.IAsyncResult BeginQueryReport(string studyUid, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("QueryReportByStudyUid", new object[] {
                        studyUid}, callback, asyncState);
		}

        public bool EndQueryReport(System.IAsyncResult asyncResult, out ReportType returnedReportType, out string[] xmlReport)
		{
            object[] results = this.EndInvoke(asyncResult);
            returnedReportType = ((ReportType)(results[1]));
            xmlReport = ((string[])(results[2]));
            return ((bool)(results[0]));
		}

        /// <summary>
        /// This overload sends a StudyInfo object, not a UID string, under its own MessageName, and
        /// unpacks the same three-slot reply.
        /// </summary>
        [SoapDocumentMethod("http://www.quatenex.com/hc/QueryReportByStudyInfo", RequestElementName = "QueryReportByStudyInfo", RequestNamespace = "http://www.quatenex.com/hc", ResponseElementName = "QueryReportByStudyInfoResponse", ResponseNamespace = "http://www.quatenex.com/hc", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "QueryReportByStudyInfo")]
        [return: XmlElement("QueryReportByStudyInfoResult")]
        public bool QueryReport(StudyInfo studyInfo, out ReportType returnedReportType, out string[] xmlReport)
		{
            object[] results = this.Invoke("QueryReportByStudyInfo", new object[] {
                        studyInfo});
            returnedReportType = ((ReportType)(results[1]));
            xmlReport = ((string[])(results[2]));
            return ((bool)(results[0]));
			}

        /// <summary>
        /// Starts the StudyInfo form of the query under its message name; the reply has the same
        /// three-slot layout as the blocking overload.
        /// </summary>
        public System.IAsyncResult BeginQueryReportByStudyInfo(StudyInfo studyInfo, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("QueryReportByStudyInfo", new object[] {
                        studyInfo}, callback, asyncState);
			}


		/// <summary>
		/// All four values are sent as strings, and the server reports the outcome as a boolean in
		/// slot 0.
		/// </summary>
		[SoapDocumentMethod("http://www.quatenex.com/hc/UpdateReportStatus", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool UpdateReportStatus(string domainId, string patientId, string accessionNumber, string reportStatus)
		{
            object[] results = this.Invoke("UpdateReportStatus", new object[] {
                        domainId,
                        patientId,
                        accessionNumber,
                        reportStatus});
            return ((bool)(results[0]));
		}

		public System.IAsyncResult BeginUpdateReportStatus(string domainId, string patientId, string accessionNumber, string reportStatus, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("UpdateReportStatus", new object[] {
                        domainId,
                        patientId,
                        accessionNumber,
                        reportStatus}, callback, asyncState);
		}
   
		public bool EndUpdateReportStatus(System.IAsyncResult asyncResult)
		{
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
		}


		/// <summary>
		/// This overload has no WebMethod attribute, so its message name is the method name
		/// "UpdateReport", while the element on the wire is UpdateReportMetadata.
		/// </summary>
		[SoapDocumentMethod("http://www.quatenex.com/hc/UpdateReportMetadata", RequestElementName="UpdateReportMetadata", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="UpdateReportMetadataResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElement("UpdateReportMetadataResult")]
        public bool UpdateReport(string xmlMetadata)
		{
            object[] results = this.Invoke("UpdateReport", new object[] {
                        xmlMetadata});
            return ((bool)(results[0]));
		}

        public System.IAsyncResult BeginUpdateReport(string xmlMetadata, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("UpdateReport", new object[] {
                        xmlMetadata}, callback, asyncState);
		}

		public bool EndUpdateReport(System.IAsyncResult asyncResult)
		{
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
		}

		/// <summary>
		/// MessageName "UpdateReport1" separates this overload from the one-argument UpdateReport,
		/// and its wire element is UpdateReportPatientInfo.
		/// </summary>
		[SoapDocumentMethod("http://www.quatenex.com/hc/UpdateReportPatientInfo", RequestElementName="UpdateReportPatientInfo", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="UpdateReportPatientInfoResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "UpdateReport1")]
        [return: XmlElement("UpdateReportPatientInfoResult")]
        public bool UpdateReport(string domainId, string patientId, string xmlMetadata)
		{
            // The name passed to Invoke must be the MessageName, "UpdateReport1", and not the C#
            // method name.
            object[] results = this.Invoke("UpdateReport1", new object[] {
                        domainId,
                        patientId,
                        xmlMetadata});
            return ((bool)(results[0]));
		}

        /// <summary>
        /// The Begin and End names carry the suffix 1 so that they do not clash with the
        /// one-argument UpdateReport pair.
        /// </summary>
        public System.IAsyncResult BeginUpdateReport1(string domainId, string patientId, string xmlMetadata, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("UpdateReport1", new object[] {
                        domainId,
                        patientId,
                        xmlMetadata}, callback, asyncState);
		}

		/// <summary>
		/// Expects the IAsyncResult from BeginUpdateReport1, not from BeginUpdateReport.
		/// </summary>
		public bool EndUpdateReport1(System.IAsyncResult asyncResult)
		{
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
		}
	}
}

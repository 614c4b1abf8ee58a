/*
 * Client for a remote report server that looks up a report by domain, patient and accession number
 * and hands back its XML metadata. QueryReport and the Begin/End pair all build the same SOAP
 * request from the attribute on QueryReport. The blocking and End methods turn any SoapException
 * or other exception into a debug log entry, a false result and null metadata. BeginQueryReport
 * lets errors escape. Both log helpers share one static logger and include the current Url.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using ZenlaDex.Clinical.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.Web.Services.Proxy;
using log4net;

namespace ZenlaDex.Clinical.Web.Services.Proxy
{
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="CMReportServerSoap", Namespace="ZenlaDex.ConMan.CMReportServerInterface")]
	public class CMReportServer : System.Web.Services.Protocols.SoapHttpClientProtocol {
		/// <summary>
		/// One logger for the class, named after the declaring type, shared by every instance.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
		public CMReportServer() 
		{
			// Default endpoint only; the Url property can be reassigned after construction, and
			// the log messages read whatever value it holds when the failure happens.
			this.Url = "http://reportserver.example/CMReportServerInterface/CMReportServer.asmx";
		}
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("ZenlaDex.ConMan.CMReportServerInterface/QueryReportByAccessionNumber", RequestNamespace="ZenlaDex.ConMan.CMReportServerInterface", ResponseNamespace="ZenlaDex.ConMan.CMReportServerInterface", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped, RequestElementName="QueryReportByAccessionNumber", ResponseElementName="QueryReportByAccessionNumberResponse")]
		[return: System.Xml.Serialization.XmlElementAttribute("QueryReportByAccessionNumberResult")]
		public bool QueryReport(string domainId, string patientId, string accessionNumber, out string[] xmlMetadata) 
		{
			try
			{
			    // The name passed to Invoke must be this method's own name, because the proxy
			    // finds the SOAP action (QueryReportByAccessionNumber) by it. Element 0 of the
			    // results is the bool return and element 1 is the out array.
			    object[] results = this.Invoke("QueryReport", new object[] {domainId, patientId, accessionNumber});
			    xmlMetadata = ((string[])(results[1])); 
			    return ((bool)(results[0])); 
			}
			catch (SoapException se)
			{
				LogSoapException("QueryReport(): ", se);
				// A false result with null metadata stands both for a report that was not found
				// and for any failed call.
				xmlMetadata = null; return false;
			}
			catch (Exception e)
			{
				LogGenericException("QueryReport(): ", e);
				xmlMetadata = null; return false;
			}
		}
		
		/// <summary>
		/// There is no try/catch here, so an error while starting the call reaches the caller;
		/// later failures are caught in EndQueryReport.
		/// </summary>
		public System.IAsyncResult BeginQueryReport(string domainId, string patientId, string accessionNumber, System.AsyncCallback callback, object asyncState)
		{
		    return this.BeginInvoke("QueryReport", new object[] { domainId, patientId, accessionNumber}, callback, asyncState);
		}
		
		public bool EndQueryReport(System.IAsyncResult asyncResult, out string[] xmlMetadata)
		{
			try
			{
			    object[] results = this.EndInvoke(asyncResult);
			    xmlMetadata = ((string[])(results[1]));
			    return ((bool)(results[0]));
			}
			catch (SoapException se)
			{
				LogSoapException("EndQueryReport(): ", se);
				xmlMetadata = null;
				return false;
			}
			catch (Exception e)
			{
				LogGenericException("EndQueryReport(): ", e);
				xmlMetadata = null;
				return false;
			}
		}

		private void LogSoapException(string fn, SoapException ex)
		{
			log.Debug(fn + "Caught a SoapException, likely because the patientId/accessionNumber combination didn't exist in the remote Connectivity Manager [" + this.Url + "]", ex);
		}

		private void LogGenericException(string fn, Exception e)
		{
			log.Debug(fn + "Caught a generic exception. Swallow it and return that we didn't find the report at [" + this.Url + "]", e);
		}

	}
}

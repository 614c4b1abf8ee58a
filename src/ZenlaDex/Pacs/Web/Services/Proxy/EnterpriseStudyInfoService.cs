/*
 * Client-side SOAP proxy that adds one operation to the study info proxy it extends: fetching a
 * patient's studies from one location. The operation comes as a blocking call and as a Begin/End
 * pair, and the second constructor hands its ticket source to the base class.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Web.Services.Proxy;
using ZenlaDex.Pacs.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.Pacs.Web.Services.Proxy
{
    /// <summary>
    /// The study info web service of the enterprise: the clinical study info service plus the
    /// query of a patient's studies at one location (AE) of the enterprise.
    /// </summary>
    [DebuggerStepThrough]
    [DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name = "StudyInfoWebServiceSoap", Namespace = "http://services.example/hc")]
    public class EnterpriseStudyInfoService : StudyInfoService, IEnterpriseStudyInfoService
    {
        public EnterpriseStudyInfoService() {}
        public EnterpriseStudyInfoService(ITicketSource ticketSource) : base(ticketSource) {}

        /// <summary>
        /// The action, element names and namespace must match the service's description exactly. A
        /// mismatch fails the call on the wire rather than at compile time.
        /// </summary>
        [SoapDocumentMethodAttribute("http://services.example/hc/GetStudiesForPatientFromLocation", RequestElementName = "GetStudiesForPatientFromLocation", RequestNamespace = "http://services.example/hc", ResponseElementName = "GetStudiesForPatientFromLocationResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "GetStudiesForPatientFromLocation")]
        public StudyInfo[] GetStudiesForPatientFromLocation(Patient patient, GlobalAeId location)
        {
            // Invoke returns the response values in an array whose element 0 is the return value,
            // cast here back to the study array.
            return (StudyInfo[])this.Invoke("GetStudiesForPatientFromLocation", new object[] { patient, location })[0];
        }

        public IAsyncResult BeginGetStudiesForPatientFromLocation(Patient patient, GlobalAeId location, AsyncCallback callback, object asyncState)
        {
            // Returns at once. The callback, or the caller, passes the IAsyncResult to
            // EndGetStudiesForPatientFromLocation to collect the studies.
            return BeginInvoke("GetStudiesForPatientFromLocation", new object[] { patient, location }, callback, asyncState);
        }

        public StudyInfo[] EndGetStudiesForPatientFromLocation(IAsyncResult asyncResult)
        {
            // Waits for the call if it has not finished, rethrows any fault it raised, and casts
            // element 0 to the study array.
            return (StudyInfo[])EndInvoke(asyncResult)[0];
        }
    }
}

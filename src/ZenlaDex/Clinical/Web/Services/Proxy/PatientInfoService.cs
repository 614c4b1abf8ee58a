/*
 * Client-side SOAP proxy for reading a patient, optionally limited to a chosen set of properties,
 * and for sending a patient back to update the name. Each operation exists in a blocking form and
 * as a Begin/End pair. All of them hand an argument array to the inherited Invoke family and cast
 * element 0 of the result array to the return type. The operation name string is what ties a
 * Begin/End pair to the SOAP attributes declared on the matching synchronous method.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;

using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.Web.Services.Proxy;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Clinical.Web.Services.Proxy
{
    [WebServiceBinding(Name="PatientInfoWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class PatientInfoService : HealthCheckedProxy, IPatientInfoService
    {
        public PatientInfoService ()
        { }

        /// <summary>
        /// Forwards the ticket source to the base class; the parameterless overload above relies on
        /// whatever the base class sets up by default.
        /// </summary>
        public PatientInfoService (
            ITicketSource ticketSource
            ) : base (ticketSource)
        {}

        [WebMethod(MessageName = "GetPatient")]
        [SoapDocumentMethod("http://www.quatenex.com/hc/GetPatient", RequestElementName="GetPatient", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="GetPatientResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Patient GetPatient (IdType patientId)
        {
            // A single-element array carries patientId. "GetPatient" matches the MessageName, so
            // Invoke applies this method's SOAP action and element names.
            object[] results = Invoke("GetPatient", new object[] {patientId});

            // The cast yields null if the reply carries no patient, and it throws if the reply
            // carries a different type.
            return (Patient) results[0];
        }

        public System.IAsyncResult BeginGetPatient (IdType patientId, System.AsyncCallback callback, object asyncState)
        {
            // Asynchronous variant: the handle returned here must be passed to EndGetPatient,
            // which is where the patient and any fault appear.
            return BeginInvoke("GetPatient", new object[] { patientId }, callback, asyncState);
        }

        public Patient EndGetPatient (System.IAsyncResult asyncResult)
        {
            // Blocks until the call started by BeginGetPatient completes if it has not already.
            object[] results = EndInvoke(asyncResult);

            return (Patient) results[0];
        }

        [SoapDocumentMethod("http://www.quatenex.com/hc/GetPatientPartially", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Patient GetPatientPartially (IdType patientId, PatientProperty[] requestedProperties)
        {
            // The array order, patientId then requestedProperties, must match the parameter order
            // the SOAP attributes describe.
            object[] results = Invoke("GetPatientPartially", new object[] {
                        patientId,
                        requestedProperties});

            return ((Patient)(results[0]));
        }

        public System.IAsyncResult BeginGetPatientPartially (IdType patientId, PatientProperty[] requestedProperties, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetPatientPartially", new object[] {
                        patientId,
                        requestedProperties}, callback, asyncState);
        }

        public Patient EndGetPatientPartially (System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);

            return ((Patient)(results[0]));
        }

        [WebMethod(MessageName = "UpdatePatientName")]
        [SoapDocumentMethod("http://www.quatenex.com/hc/UpdatePatientName", RequestElementName="UpdatePatientName", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="UpdatePatientNameResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void UpdatePatientName (Patient patient)
        {
            // The whole Patient object is sent, and any result array is discarded because the
            // operation returns nothing; a server fault still throws here.
            Invoke("UpdatePatientName", new object[] {patient});
        }

        public System.IAsyncResult BeginUpdatePatientName (Patient patient, System.AsyncCallback callback, object asyncState)
        {
            // The handle must be handed to EndUpdatePatientName to finish the call and observe any
            // failure.
            return BeginInvoke("UpdatePatientName", new object[] {patient}, callback, asyncState);
        }

        public void EndUpdatePatientName (System.IAsyncResult asyncResult)
        {
            // Called only to complete the call and rethrow a fault, since there is no value to
            // return.
            EndInvoke(asyncResult);
        }
    }

}

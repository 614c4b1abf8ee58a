/*
 * Client-side SOAP proxy for a media export service. Each public method puts its arguments into an
 * object array in parameter order and passes them, with the operation name, to the base class's
 * Invoke or BeginInvoke. It then casts the first element of the reply array to the declared result
 * type. The class holds no state of its own. Blocking calls wait for the reply, while each
 * Begin/End pair splits one call in two, and the End method must receive the IAsyncResult its
 * Begin method returned.
 */
namespace ZenlaDex.Pacs.Web.Services.Proxy
{

    /// <summary>
    /// These attributes make the debugger step over these members and make designers open the class
    /// as code. They also bind the class to the named SOAP binding and add MarshalByRefObject as a
    /// type the XML serializer knows when writing or reading messages.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="MediaExportWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(System.MarshalByRefObject))]
    public class MediaExportWebService : ZenlaDex.User.Security.Web.Services.Proxy.QuatenexAuthenticationSoapProxyBase {
        
        /// <summary>
        /// The proxy never reads the ticket source itself, because handing it to the base class is
        /// the constructor's only work.
        /// </summary>
        public MediaExportWebService(ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource ticketSource) : 
                base(ticketSource) {
        }
        
        /// <summary>
        /// An empty argument array is sent because the operation takes no parameters, and there is
        /// no Begin/End pair for it. A null reply stays null through the reference cast.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetProfileGuidForBurn", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetProfileGuidForBurn() {
            object[] results = this.Invoke("GetProfileGuidForBurn", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// With wrapped literal binding, the single parameters object travels inside an element
        /// named after the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/PrepareVolumes", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool PrepareVolumes(ZenlaDex.Pacs.Data.Http.MediaExportPrepareVolumesParameters parameters) {
            object[] results = this.Invoke("PrepareVolumes", new object[] {
                        parameters});
            // Unboxing to bool throws if the reply holds null or another type, so a missing result
            // surfaces as an exception rather than as false.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The callback and asyncState go to the base class unchanged, and the returned
        /// IAsyncResult is what EndPrepareVolumes needs.
        /// </summary>
        public System.IAsyncResult BeginPrepareVolumes(ZenlaDex.Pacs.Data.Http.MediaExportPrepareVolumesParameters parameters, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PrepareVolumes", new object[] {
                        parameters}, callback, asyncState);
        }
        
        public bool EndPrepareVolumes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/RemoveBurnJobs", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveBurnJobs(long[] burnJobRefs) {
            object[] results = this.Invoke("RemoveBurnJobs", new object[] {
                        burnJobRefs});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginRemoveBurnJobs(long[] burnJobRefs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveBurnJobs", new object[] {
                        burnJobRefs}, callback, asyncState);
        }
        
        public bool EndRemoveBurnJobs(System.IAsyncResult asyncResult) {
            // The same unboxing rule as in the blocking call applies once EndInvoke returns.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetMediaExportEntity", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.MediaExportEntity GetMediaExportEntity() {
            object[] results = this.Invoke("GetMediaExportEntity", new object[0]);
            return ((ZenlaDex.Pacs.Data.MediaExportEntity)(results[0]));
        }
        
        public System.IAsyncResult BeginGetMediaExportEntity(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMediaExportEntity", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.Pacs.Data.MediaExportEntity EndGetMediaExportEntity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.MediaExportEntity)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/QueryStudyUtf8", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.Http.StudyUtf8 QueryStudyUtf8(string studyUid) {
            // This method uses as instead of a direct cast, so a reply of the wrong type yields
            // null rather than throwing, and callers must check for null either way. It has no
            // Begin/End pair.
            object[] results = this.Invoke("QueryStudyUtf8", new object[] {
                        studyUid});
            return (results[0] as ZenlaDex.Pacs.Data.Http.StudyUtf8);
        }
    }
}

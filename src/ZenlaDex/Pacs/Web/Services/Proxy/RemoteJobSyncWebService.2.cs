#pragma warning disable 1591

namespace ZenlaDex.Pacs.Web.Services.Proxy {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using ZenlaDex.User.Security.Web.Services.Proxy;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="RemoteJobSyncWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    public class RemoteJobSyncWebService : QuatenexAuthenticationSoapProxyBase {
        
        private System.Threading.SendOrPostCallback CreateSyncJobOperationCompleted;
        
        /// <remarks/>
        public RemoteJobSyncWebService(ITicketSource ticketSource) : 
                base(ticketSource) {
        }
        /// <remarks/>
        public RemoteJobSyncWebService() : 
                base(makeTicketSource()) {
            }
        
        /// <remarks/>
        public RemoteJobSyncWebService(string url) : 
                base(makeTicketSource()) {
            this.Url = url;
        }

        private static ITicketSource makeTicketSource()
        {
            return new CurrentTicketSource();
        }

        /// <remarks/>
        public event CreateSyncJobCompletedEventHandler CreateSyncJobCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/CreateSyncJob", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateSyncJob(string serializedJob) {
            this.Invoke("CreateSyncJob", new object[] {
                        serializedJob});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateSyncJob(string serializedJob, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateSyncJob", new object[] {
                        serializedJob}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndCreateSyncJob(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void CreateSyncJobAsync(string serializedJob) {
            this.CreateSyncJobAsync(serializedJob, null);
        }
        
        /// <remarks/>
        public void CreateSyncJobAsync(string serializedJob, object userState) {
            if ((this.CreateSyncJobOperationCompleted == null)) {
                this.CreateSyncJobOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateSyncJobOperationCompleted);
            }
            this.InvokeAsync("CreateSyncJob", new object[] {
                        serializedJob}, this.CreateSyncJobOperationCompleted, userState);
        }
        
        private void OnCreateSyncJobOperationCompleted(object arg) {
            if ((this.CreateSyncJobCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateSyncJobCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}

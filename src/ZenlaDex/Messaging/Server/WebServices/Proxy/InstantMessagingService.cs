namespace ZenlaDex.Messaging.Server.WebServices.Proxy {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="MessagingServiceSoap", Namespace="http://www.quatenex.com/hc")]
    public class InstantMessagingService : ZenlaDex.User.Security.Web.Services.Proxy.QuatenexAuthenticationSoapProxyBase {
        
        private System.Threading.SendOrPostCallback GetMessagingUsersOperationCompleted;
        
        private System.Threading.SendOrPostCallback ChangeStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendSimpleTextMessageOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendSharePatientTextMessageOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeclineShareRequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback AcceptShareRequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendHeartbeatOperationCompleted;



        public InstantMessagingService(ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource ticketSource) 
        : base(ticketSource) {
        }

        public event GetMessagingUsersCompletedEventHandler GetMessagingUsersCompleted;

        public event ChangeStatusCompletedEventHandler ChangeStatusCompleted;

        public event SendSimpleTextMessageCompletedEventHandler SendSimpleTextMessageCompleted;

        public event SendSharePatientTextMessageCompletedEventHandler SendSharePatientTextMessageCompleted;

        public event DeclineShareRequestCompletedEventHandler DeclineShareRequestCompleted;

        public event AcceptShareRequestCompletedEventHandler AcceptShareRequestCompleted;

        public event SendHeartbeatCompletedEventHandler SendHeartbeatCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetMessagingUsers", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Collections.Generic.List<ZenlaDex.Messaging.Common.MessagingUser> GetMessagingUsers() {
            object[] results = this.Invoke("GetMessagingUsers", new object[0]);
            return ((System.Collections.Generic.List<ZenlaDex.Messaging.Common.MessagingUser>)(results[0]));
        }
        
        public System.IAsyncResult BeginGetMessagingUsers(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMessagingUsers", new object[0], callback, asyncState);
        }
        
        public System.Collections.Generic.List<ZenlaDex.Messaging.Common.MessagingUser> EndGetMessagingUsers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Collections.Generic.List<ZenlaDex.Messaging.Common.MessagingUser>)(results[0]));
        }
        
        public void GetMessagingUsersAsync() {
            this.GetMessagingUsersAsync(null);
        }
        
        public void GetMessagingUsersAsync(object userState) {
            if ((this.GetMessagingUsersOperationCompleted == null)) {
                this.GetMessagingUsersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMessagingUsersOperationCompleted);
            }
            this.InvokeAsync("GetMessagingUsers", new object[0], this.GetMessagingUsersOperationCompleted, userState);
        }
        
        private void OnGetMessagingUsersOperationCompleted(object arg) {
            if ((this.GetMessagingUsersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMessagingUsersCompleted(this, new GetMessagingUsersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/ChangeStatus", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ChangeStatus(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingStatus status) {
            this.Invoke("ChangeStatus", new object[] {
                        stationIdentifier,
                        status});
        }
        
        public System.IAsyncResult BeginChangeStatus(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingStatus status, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ChangeStatus", new object[] {
                        stationIdentifier,
                        status}, callback, asyncState);
        }
        
        public void EndChangeStatus(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void ChangeStatusAsync(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingStatus status) {
            this.ChangeStatusAsync(stationIdentifier, status, null);
        }
        
        public void ChangeStatusAsync(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingStatus status, object userState) {
            if ((this.ChangeStatusOperationCompleted == null)) {
                this.ChangeStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnChangeStatusOperationCompleted);
            }
            this.InvokeAsync("ChangeStatus", new object[] {
                        stationIdentifier,
                        status}, this.ChangeStatusOperationCompleted, userState);
        }
        
        private void OnChangeStatusOperationCompleted(object arg) {
            if ((this.ChangeStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ChangeStatusCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SendSimpleTextMessage", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendSimpleTextMessage(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, string message, ZenlaDex.Messaging.Common.MessagingStatus senderStatus) {
            this.Invoke("SendSimpleTextMessage", new object[] {
                        stationIdentifier,
                        recipient,
                        message,
                        senderStatus});
        }
        
        public System.IAsyncResult BeginSendSimpleTextMessage(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, string message, ZenlaDex.Messaging.Common.MessagingStatus senderStatus, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendSimpleTextMessage", new object[] {
                        stationIdentifier,
                        recipient,
                        message,
                        senderStatus}, callback, asyncState);
        }
        
        public void EndSendSimpleTextMessage(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SendSimpleTextMessageAsync(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, string message, ZenlaDex.Messaging.Common.MessagingStatus senderStatus) {
            this.SendSimpleTextMessageAsync(stationIdentifier, recipient, message, senderStatus, null);
        }
        
        public void SendSimpleTextMessageAsync(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, string message, ZenlaDex.Messaging.Common.MessagingStatus senderStatus, object userState) {
            if ((this.SendSimpleTextMessageOperationCompleted == null)) {
                this.SendSimpleTextMessageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendSimpleTextMessageOperationCompleted);
            }
            this.InvokeAsync("SendSimpleTextMessage", new object[] {
                        stationIdentifier,
                        recipient,
                        message,
                        senderStatus}, this.SendSimpleTextMessageOperationCompleted, userState);
        }
        
        private void OnSendSimpleTextMessageOperationCompleted(object arg) {
            if ((this.SendSimpleTextMessageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendSimpleTextMessageCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SendSharePatientTextMessage", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendSharePatientTextMessage(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, ZenlaDex.Clinical.Data.GlobalStudyId gsid, ZenlaDex.Pacs.Data.GlobalFolderId gfid, string snapshot, string message, ZenlaDex.Messaging.Common.MessagingStatus senderStatus) {
            this.Invoke("SendSharePatientTextMessage", new object[] {
                        stationIdentifier,
                        recipient,
                        gsid,
                        gfid,
                        snapshot,
                        message,
                        senderStatus});
        }
        
        public System.IAsyncResult BeginSendSharePatientTextMessage(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, ZenlaDex.Clinical.Data.GlobalStudyId gsid, ZenlaDex.Pacs.Data.GlobalFolderId gfid, string snapshot, string message, ZenlaDex.Messaging.Common.MessagingStatus senderStatus, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendSharePatientTextMessage", new object[] {
                        stationIdentifier,
                        recipient,
                        gsid,
                        gfid,
                        snapshot,
                        message,
                        senderStatus}, callback, asyncState);
        }
        
        public void EndSendSharePatientTextMessage(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SendSharePatientTextMessageAsync(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, ZenlaDex.Clinical.Data.GlobalStudyId gsid, ZenlaDex.Pacs.Data.GlobalFolderId gfid, string snapshot, string message, ZenlaDex.Messaging.Common.MessagingStatus senderStatus) {
            this.SendSharePatientTextMessageAsync(stationIdentifier, recipient, gsid, gfid, snapshot, message, senderStatus, null);
        }
        
        public void SendSharePatientTextMessageAsync(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, ZenlaDex.Clinical.Data.GlobalStudyId gsid, ZenlaDex.Pacs.Data.GlobalFolderId gfid, string snapshot, string message, ZenlaDex.Messaging.Common.MessagingStatus senderStatus, object userState) {
            if ((this.SendSharePatientTextMessageOperationCompleted == null)) {
                this.SendSharePatientTextMessageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendSharePatientTextMessageOperationCompleted);
            }
            this.InvokeAsync("SendSharePatientTextMessage", new object[] {
                        stationIdentifier,
                        recipient,
                        gsid,
                        gfid,
                        snapshot,
                        message,
                        senderStatus}, this.SendSharePatientTextMessageOperationCompleted, userState);
        }
        
        private void OnSendSharePatientTextMessageOperationCompleted(object arg) {
            if ((this.SendSharePatientTextMessageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendSharePatientTextMessageCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeclineShareRequest", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeclineShareRequest(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, ZenlaDex.Clinical.Data.GlobalStudyId gsid, string message) {
            this.Invoke("DeclineShareRequest", new object[] {
                        stationIdentifier,
                        recipient,
                        gsid,
                        message});
        }
        
        public System.IAsyncResult BeginDeclineShareRequest(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, ZenlaDex.Clinical.Data.GlobalStudyId gsid, string message, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeclineShareRequest", new object[] {
                        stationIdentifier,
                        recipient,
                        gsid,
                        message}, callback, asyncState);
        }
        
        public void EndDeclineShareRequest(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeclineShareRequestAsync(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, ZenlaDex.Clinical.Data.GlobalStudyId gsid, string message) {
            this.DeclineShareRequestAsync(stationIdentifier, recipient, gsid, message, null);
        }
        
        public void DeclineShareRequestAsync(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, ZenlaDex.Clinical.Data.GlobalStudyId gsid, string message, object userState) {
            if ((this.DeclineShareRequestOperationCompleted == null)) {
                this.DeclineShareRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeclineShareRequestOperationCompleted);
            }
            this.InvokeAsync("DeclineShareRequest", new object[] {
                        stationIdentifier,
                        recipient,
                        gsid,
                        message}, this.DeclineShareRequestOperationCompleted, userState);
        }
        
        private void OnDeclineShareRequestOperationCompleted(object arg) {
            if ((this.DeclineShareRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeclineShareRequestCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/AcceptShareRequest", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AcceptShareRequest(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, ZenlaDex.Clinical.Data.GlobalStudyId gsid, string message) {
            this.Invoke("AcceptShareRequest", new object[] {
                        stationIdentifier,
                        recipient,
                        gsid,
                        message});
        }
        
        public System.IAsyncResult BeginAcceptShareRequest(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, ZenlaDex.Clinical.Data.GlobalStudyId gsid, string message, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AcceptShareRequest", new object[] {
                        stationIdentifier,
                        recipient,
                        gsid,
                        message}, callback, asyncState);
        }
        
        public void EndAcceptShareRequest(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void AcceptShareRequestAsync(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, ZenlaDex.Clinical.Data.GlobalStudyId gsid, string message) {
            this.AcceptShareRequestAsync(stationIdentifier, recipient, gsid, message, null);
        }
        
        public void AcceptShareRequestAsync(string stationIdentifier, ZenlaDex.Messaging.Common.MessagingUser recipient, ZenlaDex.Clinical.Data.GlobalStudyId gsid, string message, object userState) {
            if ((this.AcceptShareRequestOperationCompleted == null)) {
                this.AcceptShareRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAcceptShareRequestOperationCompleted);
            }
            this.InvokeAsync("AcceptShareRequest", new object[] {
                        stationIdentifier,
                        recipient,
                        gsid,
                        message}, this.AcceptShareRequestOperationCompleted, userState);
        }
        
        private void OnAcceptShareRequestOperationCompleted(object arg) {
            if ((this.AcceptShareRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AcceptShareRequestCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SendHeartbeat", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendHeartbeat(string stationIdentifier, string messageGuid) {
            this.Invoke("SendHeartbeat", new object[] {
                        stationIdentifier,
                        messageGuid});
        }
        
        public System.IAsyncResult BeginSendHeartbeat(string stationIdentifier, string messageGuid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendHeartbeat", new object[] {
                        stationIdentifier,
                        messageGuid}, callback, asyncState);
        }
        
        public void EndSendHeartbeat(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SendHeartbeatAsync(string stationIdentifier, string messageGuid) {
            this.SendHeartbeatAsync(stationIdentifier, messageGuid, null);
        }
        
        public void SendHeartbeatAsync(string stationIdentifier, string messageGuid, object userState) {
            if ((this.SendHeartbeatOperationCompleted == null)) {
                this.SendHeartbeatOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendHeartbeatOperationCompleted);
            }
            this.InvokeAsync("SendHeartbeat", new object[] {
                        stationIdentifier,
                        messageGuid}, this.SendHeartbeatOperationCompleted, userState);
        }
        
        private void OnSendHeartbeatOperationCompleted(object arg) {
            if ((this.SendHeartbeatCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendHeartbeatCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GetMessagingUsersCompletedEventHandler(object sender, GetMessagingUsersCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void ChangeStatusCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void DeclineShareRequestCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void AcceptShareRequestCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void SendHeartbeatCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}

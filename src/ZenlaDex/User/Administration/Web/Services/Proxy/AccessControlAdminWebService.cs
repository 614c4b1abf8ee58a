/*
 * A SOAP client for an access-control administration service, exposing six remote operations that
 * read permissions, operations and access-control rules, save a permission or a rule, and list the
 * available rule class names. Every operation has a blocking method and a Begin/End pair built on
 * the same operation name, and each unpacks the reply by casting the first element of the returned
 * array. The base class is given the ticket source at construction, and the class adds no state of
 * its own.
 */
namespace ZenlaDex.User.Administration.Web.Services.Proxy
{
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using ZenlaDex.User.Administration.Data;
    using ZenlaDex.User.Security.Web.Services.Proxy;
    
    
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these methods, and DesignerCategory("code")
    /// opens the class in the code view rather than a designer; the binding namespace must match
    /// the one in each operation's SOAP attribute.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AccessControlAdminWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    public class AccessControlAdminWebService : QuatenexAuthenticationSoapProxyBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ticketSource">The source of the authentication ticket</param>
        public AccessControlAdminWebService(ITicketSource ticketSource) : base(ticketSource) {}

        /// <summary>
        /// The attribute sets the SOAPAction value and the wrapped document/literal format, so the
        /// request is a single element named after the operation, in the stated namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPermissions", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PermissionData GetPermissions() {
            // Invoke blocks until the reply arrives, and a SOAP fault comes back as an exception
            // rather than as a result; an empty array is sent because the operation takes no
            // arguments.
            object[] results = this.Invoke("GetPermissions", new object[0]);
            // The reply's return value is always at index 0; the cast throws InvalidCastException
            // if the deserialized object is of another type, while a null return passes through as
            // null.
            return ((PermissionData)(results[0]));
        }

        /// <summary>
        /// Starts the same request without blocking; the callback runs on completion, and the
        /// IAsyncResult must later be passed to EndGetPermissions to collect the result or the
        /// fault.
        /// </summary>
        public System.IAsyncResult BeginGetPermissions(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPermissions", new object[0], callback, asyncState);
        }

        public PermissionData EndGetPermissions(System.IAsyncResult asyncResult) {
            // EndInvoke waits if the call has not finished yet and rethrows any fault raised
            // during the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((PermissionData)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetOperations", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OperationData GetOperations() {
            object[] results = this.Invoke("GetOperations", new object[0]);
            return ((OperationData)(results[0]));
        }

        public System.IAsyncResult BeginGetOperations(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOperations", new object[0], callback, asyncState);
        }

        public OperationData EndGetOperations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((OperationData)(results[0]));
        }

        /// <summary>
        /// The same three-method pattern as GetPermissions, differing only in the operation name
        /// and the cast type.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAccessControlRules", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AccessControlRuleData GetAccessControlRules() {
            object[] results = this.Invoke("GetAccessControlRules", new object[0]);
            return ((AccessControlRuleData)(results[0]));
        }

        public System.IAsyncResult BeginGetAccessControlRules(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAccessControlRules", new object[0], callback, asyncState);
        }

        public AccessControlRuleData EndGetAccessControlRules(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AccessControlRuleData)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SavePermission", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PermissionData SavePermission(PermissionData data) {
            // The argument is serialized into the request body, and the returned value is a
            // separate object deserialized from the reply, so callers must use it rather than the
            // argument to see what the server stored.
            object[] results = this.Invoke("SavePermission", new object[] {
                        data});
            return ((PermissionData)(results[0]));
        }
        
        /// <summary>
        /// The argument is serialized into the request when the call starts, so changes made to it
        /// afterwards are not sent.
        /// </summary>
        public System.IAsyncResult BeginSavePermission(PermissionData data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SavePermission", new object[] {
                        data}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginSavePermission; a handle from another Begin
        /// method gives a reply whose first element is not PermissionData.
        /// </summary>
        public PermissionData EndSavePermission(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PermissionData)(results[0]));
        }
        
        /// <summary>
        /// Follows SavePermission: the rule goes out as the only wrapped parameter and the reply's
        /// first element is the rule returned by the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SaveAccessControlRule", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AccessControlRuleData SaveAccessControlRule(AccessControlRuleData data) {
            object[] results = this.Invoke("SaveAccessControlRule", new object[] {
                        data});
            return ((AccessControlRuleData)(results[0]));
        }

        public System.IAsyncResult BeginSaveAccessControlRule(AccessControlRuleData data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveAccessControlRule", new object[] {
                        data}, callback, asyncState);
        }

        /// <summary>
        /// Pairs only with BeginSaveAccessControlRule, and casts the reply as the blocking version
        /// does.
        /// </summary>
        public AccessControlRuleData EndSaveAccessControlRule(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AccessControlRuleData)(results[0]));
        }
        
        /// <summary>
        /// Returns plain strings rather than a data object, so the reply's element holds an array
        /// of names.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAvailableRuleClassNames", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetAvailableRuleClassNames() {
            object[] results = this.Invoke("GetAvailableRuleClassNames", new object[0]);
            // A null or empty array is returned unchanged, so callers must handle both before
            // iterating.
            return ((string[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAvailableRuleClassNames(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAvailableRuleClassNames", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// The same cast as the blocking version applies, so the result may also be null.
        /// </summary>
        public string[] EndGetAvailableRuleClassNames(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
    }
}

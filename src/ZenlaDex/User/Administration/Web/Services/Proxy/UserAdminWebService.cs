/*
 * Client-side proxy for a remote SOAP service that manages servers, services, roles, users,
 * stations, preferences, storage groups, licences, capabilities and name variations. Each
 * synchronous method puts its arguments into an object array in declared order and passes that
 * array, with an operation name, to the inherited Invoke. It then reads the response array by
 * position and casts each value back to its declared type. Most operations also have a Begin/End
 * pair: Begin sends the same array through BeginInvoke, and End unpacks the EndInvoke result in
 * the same layout. The attributes on each synchronous method set the SOAP action, the wrapped
 * element names and the namespace. The ticket source passed at construction goes to the base
 * class, which the calls rely on.
 */
namespace ZenlaDex.User.Administration.Web.Services.Proxy {
    using System.Diagnostics;
    using System.Web.Services;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml;
    
    
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these members instead of into them.
    /// DesignerCategory("code") keeps the class opening in the code editor rather than a designer.
    /// The binding attribute names the SOAP binding and the namespace that every method attribute
    /// below repeats. XmlInclude adds Entry[] to the types the XML serializer knows for this
    /// binding. The serializer needs that when such an array appears where the declared type does
    /// not name it, as with GetServerList's result.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UserAdminWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZenlaDex.Xml.Serialization.XmlSerializableHashtable.Entry[]))]
    public class UserAdminWebService : ZenlaDex.User.Security.Web.Services.Proxy.QuatenexAuthenticationSoapProxyBase {
        
        /// <summary>
        /// The ticket source goes straight to the base constructor, and this class keeps no copy of
        /// its own. Apart from the flag set below, the class adds no per-instance state. One
        /// instance therefore serves every call, synchronous or asynchronous, with whatever the
        /// base derives from that source.
        /// </summary>
        public UserAdminWebService(ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource ticketSource) : 
                base(ticketSource) {
            // This is set on every new instance before any call can run. The flag lives in the
            // base class. Several argument arrays built below carry a plain password string
            // (GetServerRoles and GetServerRolesUsers and their async forms), which matters to
            // anyone who turns the flag back on.
            LogParametersOnException = false;
        }
        
        /// <summary>
        /// Document/literal, wrapped: the request is one element named after the operation in the
        /// service namespace, with one child element per argument. The response is one wrapper
        /// element holding the result. This operation takes no arguments, so the request wrapper is
        /// empty. Its result is the Entry[] registered through XmlInclude on the class.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetServerList", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Xml.Serialization.XmlSerializableHashtable.Entry[] GetServerList() {
            // The string is the name under which Invoke finds this method's SOAP metadata. For a
            // method without a MessageName it is the C# method name. The empty array means the
            // call sends no parameters.
            object[] results = this.Invoke("GetServerList", new object[0]);
            // results holds the response values by position. A non-void method without out
            // parameters uses only slot 0. If the slot holds null, the cast returns null. If it
            // holds another type, the cast throws InvalidCastException.
            return ((ZenlaDex.Xml.Serialization.XmlSerializableHashtable.Entry[])(results[0]));
        }
        
        /// <summary>
        /// Starts the same GetServerList call and returns at once. callback runs when the call
        /// completes, and asyncState comes back to the caller through IAsyncResult.AsyncState. The
        /// returned IAsyncResult belongs to EndGetServerList and to no other End method, because
        /// each End unpacks the array in the layout of its own operation.
        /// </summary>
        public System.IAsyncResult BeginGetServerList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetServerList", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Finishes a call started by BeginGetServerList and yields the same slot-0 value the
        /// synchronous form returns. Calling it with an IAsyncResult from a different Begin method
        /// would cast another operation's results.
        /// </summary>
        public ZenlaDex.Xml.Serialization.XmlSerializableHashtable.Entry[] EndGetServerList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Xml.Serialization.XmlSerializableHashtable.Entry[])(results[0]));
        }
        
        /// <summary>
        /// The four strings become four child elements in parameter order: domain, userName,
        /// password, searchCriteria. The password travels as ordinary element text in the SOAP
        /// body. searchCriteria goes through unchanged, and this class applies no filtering of its
        /// own.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetServerRoles", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.RoleData GetServerRoles(string domain, string userName, string password, string searchCriteria) {
            // The array order must match this method's parameter order. The serializer pairs each
            // entry with the parameter at the same position to build the request elements, so
            // swapping two entries sends each value under the other's element name.
            object[] results = this.Invoke("GetServerRoles", new object[] {
                        domain,
                        userName,
                        password,
                        searchCriteria});
            // A single RoleData comes back in slot 0. It holds whatever the remote side matched,
            // and nothing here checks it for emptiness.
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        /// <summary>
        /// Takes the same four strings as GetServerRoles, followed by the callback and state. The
        /// password is placed into the argument array here too, before the call is queued.
        /// </summary>
        public System.IAsyncResult BeginGetServerRoles(string domain, string userName, string password, string searchCriteria, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetServerRoles", new object[] {
                        domain,
                        userName,
                        password,
                        searchCriteria}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginGetServerRoles. The RoleData is read from slot 0 exactly as in the
        /// synchronous form.
        /// </summary>
        public ZenlaDex.User.Data.RoleData EndGetServerRoles(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        /// <summary>
        /// Sends two separate filters, one for groups and one for users, as distinct elements after
        /// the credentials. The match comes back as one RoleData. An overload with the same five
        /// inputs plus an out RoleData returns an int status instead and is reached under a
        /// different operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetServerRolesUsers", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.RoleData GetServerRolesUsers(string domain, string userName, string password, string searchCriteriaGroup, string searchCriteriaUser) {
            // The plain C# name is used because this overload declares no MessageName. The
            // int-returning overload below is reached only through "GetServerRolesUsers1". This
            // keeps the two overloads from resolving to the same metadata.
            object[] results = this.Invoke("GetServerRolesUsers", new object[] {
                        domain,
                        userName,
                        password,
                        searchCriteriaGroup,
                        searchCriteriaUser});
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        /// <summary>
        /// Begin form of the RoleData-returning overload. It needs no suffix because the name
        /// BeginGetServerRolesUsers is still free. The int-returning overload's async pair carries
        /// the suffix 1.
        /// </summary>
        public System.IAsyncResult BeginGetServerRolesUsers(string domain, string userName, string password, string searchCriteriaGroup, string searchCriteriaUser, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetServerRolesUsers", new object[] {
                        domain,
                        userName,
                        password,
                        searchCriteriaGroup,
                        searchCriteriaUser}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginGetServerRolesUsers. The result is cast from slot 0, as in the
        /// synchronous RoleData overload.
        /// </summary>
        public ZenlaDex.User.Data.RoleData EndGetServerRolesUsers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        /// <summary>
        /// C# allows two methods named GetServerRolesUsers, but SOAP operations need distinct
        /// names. MessageName gives this one the internal name GetServerRolesUsers1. The action and
        /// both wrapper elements use GetServerRolesUsersWithReturnCode, and the return attribute
        /// names the element the int is read from in the response.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="GetServerRolesUsers1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetServerRolesUsersWithReturnCode", RequestElementName="GetServerRolesUsersWithReturnCode", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="GetServerRolesUsersWithReturnCodeResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetServerRolesUsersWithReturnCodeResult")]
        public int GetServerRolesUsers(string domain, string userName, string password, string searchCriteriaGroup, string searchCriteriaUser, out ZenlaDex.User.Data.RoleData roleData) {
            // This must be the MessageName, not the C# name. If "GetServerRolesUsers" were passed,
            // Invoke would use the other overload's metadata, which has a single RoleData result,
            // and the slot reads below would not line up.
            object[] results = this.Invoke("GetServerRolesUsers1", new object[] {
                        domain,
                        userName,
                        password,
                        searchCriteriaGroup,
                        searchCriteriaUser});
            // Slot 1 holds the out value because slot 0 is taken by the int return. For example, a
            // response carrying code 0 and a role set gives results = {0, roles}. roleData is then
            // set from results[1] and 0 is returned.
            roleData = ((ZenlaDex.User.Data.RoleData)(results[1]));
            // This is an unboxing cast. If slot 0 were null it would throw NullReferenceException
            // rather than return 0. What each code means is not defined in this class.
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// The suffix 1 follows from the MessageName, because BeginGetServerRolesUsers already
        /// exists for the other overload. The name passed to BeginInvoke is that same MessageName,
        /// so both paths share one set of SOAP metadata.
        /// </summary>
        public System.IAsyncResult BeginGetServerRolesUsers1(string domain, string userName, string password, string searchCriteriaGroup, string searchCriteriaUser, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetServerRolesUsers1", new object[] {
                        domain,
                        userName,
                        password,
                        searchCriteriaGroup,
                        searchCriteriaUser}, callback, asyncState);
        }
        
        /// <summary>
        /// The out RoleData moves from the call to End's signature, since the value exists only
        /// once the response has arrived. The slots are read as in the synchronous overload: int in
        /// 0, RoleData in 1.
        /// </summary>
        public int EndGetServerRolesUsers1(System.IAsyncResult asyncResult, out ZenlaDex.User.Data.RoleData roleData) {
            object[] results = this.EndInvoke(asyncResult);
            roleData = ((ZenlaDex.User.Data.RoleData)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Takes no arguments and returns every ServiceListEntity the remote side lists. The
        /// element type is the User.Data entity, and this class does not reshape it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetServiceList", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.ServiceListEntity[] GetServiceList() {
            object[] results = this.Invoke("GetServiceList", new object[0]);
            return ((ZenlaDex.User.Data.ServiceListEntity[])(results[0]));
        }
        
        /// <summary>
        /// Begin form of the parameterless GetServiceList. The empty argument array matches the
        /// synchronous call.
        /// </summary>
        public System.IAsyncResult BeginGetServiceList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetServiceList", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.User.Data.ServiceListEntity[] EndGetServiceList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.ServiceListEntity[])(results[0]));
        }
        
        /// <summary>
        /// This overload filters by a source name. Its MessageName is GetServiceList1, while its
        /// action and wrapper elements use GetServiceListBySpecifiedSourceName. Because the result
        /// is an array, XmlArray on the return names the wrapper element that holds the items in
        /// the response. The item elements keep their serializer defaults.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="GetServiceList1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetServiceListBySpecifiedSourceName", RequestElementName="GetServiceListBySpecifiedSourceName", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="GetServiceListBySpecifiedSourceNameResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("GetServiceListBySpecifiedSourceNameResult")]
        public ZenlaDex.User.Data.ServiceListEntity[] GetServiceList(string sourceBase) {
            // "GetServiceList1" matches the MessageName above. The unsuffixed name would pick the
            // parameterless overload, and the single sourceBase argument would then be sent
            // against metadata that declares no parameters.
            object[] results = this.Invoke("GetServiceList1", new object[] {
                        sourceBase});
            return ((ZenlaDex.User.Data.ServiceListEntity[])(results[0]));
        }
        
        /// <summary>
        /// The async pair takes the suffix 1 to match the overload's MessageName and to keep apart
        /// from BeginGetServiceList.
        /// </summary>
        public System.IAsyncResult BeginGetServiceList1(string sourceBase, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetServiceList1", new object[] {
                        sourceBase}, callback, asyncState);
        }
        
        public ZenlaDex.User.Data.ServiceListEntity[] EndGetServiceList1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.ServiceListEntity[])(results[0]));
        }
        
        /// <summary>
        /// The configuration for the given source comes back as one string. This class does not
        /// parse it, so any structure inside it is for the caller to read.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetApplicationServerServiceConfiguration", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetApplicationServerServiceConfiguration(string sourceBase) {
            object[] results = this.Invoke("GetApplicationServerServiceConfiguration", new object[] {
                        sourceBase});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Begin form that sends sourceBase alone. EndGetApplicationServerServiceConfiguration
        /// returns the string from slot 0.
        /// </summary>
        public System.IAsyncResult BeginGetApplicationServerServiceConfiguration(string sourceBase, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetApplicationServerServiceConfiguration", new object[] {
                        sourceBase}, callback, asyncState);
        }
        
        public string EndGetApplicationServerServiceConfiguration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Fetches roles with no filter argument. Compare GetRolesExcludingUsers, a separate
        /// operation that also returns a RoleData and takes no arguments.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetRoles", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.RoleData GetRoles() {
            object[] results = this.Invoke("GetRoles", new object[0]);
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetRoles(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRoles", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.User.Data.RoleData EndGetRoles(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        /// <summary>
        /// A separate remote operation from GetRoles with the same shape and no arguments. What it
        /// leaves out of the RoleData is decided by the remote side, not here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetRolesExcludingUsers", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.RoleData GetRolesExcludingUsers() {
            object[] results = this.Invoke("GetRolesExcludingUsers", new object[0]);
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetRolesExcludingUsers(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRolesExcludingUsers", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.User.Data.RoleData EndGetRolesExcludingUsers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        /// <summary>
        /// Returns nothing directly and fills two out values. The role source string is the only
        /// request element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetRoleUserProfiles", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void GetRoleUserProfiles(string roleSource, out ZenlaDex.User.Data.RoleData roleData, out ZenlaDex.User.Data.UserData userData) {
            object[] results = this.Invoke("GetRoleUserProfiles", new object[] {
                        roleSource});
            // With a void return there is no result slot, so the first out value sits in slot 0
            // and the second in slot 1. GetRolesAndUsers, which also returns an int, reads its
            // outs from slots 1 and 2 instead.
            roleData = ((ZenlaDex.User.Data.RoleData)(results[0]));
            userData = ((ZenlaDex.User.Data.UserData)(results[1]));
        }
        
        /// <summary>
        /// Only roleSource is sent. Both outs appear later on EndGetRoleUserProfiles, which uses
        /// the same 0/1 slot layout.
        /// </summary>
        public System.IAsyncResult BeginGetRoleUserProfiles(string roleSource, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRoleUserProfiles", new object[] {
                        roleSource}, callback, asyncState);
        }
        
        public void EndGetRoleUserProfiles(System.IAsyncResult asyncResult, out ZenlaDex.User.Data.RoleData roleData, out ZenlaDex.User.Data.UserData userData) {
            object[] results = this.EndInvoke(asyncResult);
            roleData = ((ZenlaDex.User.Data.RoleData)(results[0]));
            userData = ((ZenlaDex.User.Data.UserData)(results[1]));
        }
        
        /// <summary>
        /// The expression string is passed through unchanged. The remote side decides how it
        /// matches. The result layout is the same as GetRoleUserProfiles: no return slot, RoleData
        /// in 0, UserData in 1.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SearchUsers", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SearchUsers(string expression, out ZenlaDex.User.Data.RoleData roleData, out ZenlaDex.User.Data.UserData userData) {
            object[] results = this.Invoke("SearchUsers", new object[] {
                        expression});
            roleData = ((ZenlaDex.User.Data.RoleData)(results[0]));
            userData = ((ZenlaDex.User.Data.UserData)(results[1]));
        }
        
        public System.IAsyncResult BeginSearchUsers(string expression, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SearchUsers", new object[] {
                        expression}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginSearchUsers. Both outs are assigned before End returns, as C# requires,
        /// so a null slot simply gives a null out value.
        /// </summary>
        public void EndSearchUsers(System.IAsyncResult asyncResult, out ZenlaDex.User.Data.RoleData roleData, out ZenlaDex.User.Data.UserData userData) {
            object[] results = this.EndInvoke(asyncResult);
            roleData = ((ZenlaDex.User.Data.RoleData)(results[0]));
            userData = ((ZenlaDex.User.Data.UserData)(results[1]));
        }
        
        /// <summary>
        /// A whole RoleData is serialized into the request and a RoleData is read back from slot 0.
        /// Callers should use the returned object for the server's answer rather than expect data
        /// to have been updated.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetRole", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.RoleData GetRole(ZenlaDex.User.Data.RoleData data) {
            object[] results = this.Invoke("GetRole", new object[] {
                        data});
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetRole(ZenlaDex.User.Data.RoleData data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRole", new object[] {
                        data}, callback, asyncState);
        }
        
        public ZenlaDex.User.Data.RoleData EndGetRole(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        /// <summary>
        /// Invoke's result array is discarded, so this overload reports nothing back. A caller that
        /// needs the saved RoleData or a status code should use SaveRole with the ref int.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SaveRole", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveRole(ZenlaDex.User.Data.RoleData data) {
            this.Invoke("SaveRole", new object[] {
                        data});
        }
        
        /// <summary>
        /// Begin form of the void SaveRole. EndSaveRole only completes the call and reads nothing
        /// from it.
        /// </summary>
        public System.IAsyncResult BeginSaveRole(ZenlaDex.User.Data.RoleData data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveRole", new object[] {
                        data}, callback, asyncState);
        }
        
        public void EndSaveRole(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// MessageName SaveRole1 separates this overload from the void one. The action and wrapper
        /// elements use SaveRoleWithReturn, and the returned RoleData is read from the element
        /// named by the return attribute.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="SaveRole1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SaveRoleWithReturn", RequestElementName="SaveRoleWithReturn", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="SaveRoleWithReturnResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SaveRoleWithReturnResult")]
        public ZenlaDex.User.Data.RoleData SaveRole(ZenlaDex.User.Data.RoleData data, ref int rc) {
            // rc is both sent and received, because a ref parameter is input and output at once.
            // Its incoming value goes into the request as the second element.
            object[] results = this.Invoke("SaveRole1", new object[] {
                        data,
                        rc});
            // rc is overwritten from slot 1, and slot 0 is the returned RoleData. For example, a
            // call with rc = 0 and a response of {savedRole, 5} leaves rc = 5 and returns
            // savedRole.
            rc = ((int)(results[1]));
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        /// <summary>
        /// The async form cannot take a ref, so rc is passed by value here for the request. The
        /// updated value comes back through EndSaveRole1's out parameter.
        /// </summary>
        public System.IAsyncResult BeginSaveRole1(ZenlaDex.User.Data.RoleData data, int rc, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveRole1", new object[] {
                        data,
                        rc}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the same layout as the synchronous SaveRole1: RoleData in slot 0 and the new rc in
        /// slot 1.
        /// </summary>
        public ZenlaDex.User.Data.RoleData EndSaveRole1(System.IAsyncResult asyncResult, out int rc) {
            object[] results = this.EndInvoke(asyncResult);
            rc = ((int)(results[1]));
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        /// <summary>
        /// Fetches users with no argument and returns one UserData from slot 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetUsers", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.UserData GetUsers() {
            object[] results = this.Invoke("GetUsers", new object[0]);
            return ((ZenlaDex.User.Data.UserData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetUsers(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUsers", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.User.Data.UserData EndGetUsers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.UserData)(results[0]));
        }
        
        /// <summary>
        /// Looks up by sourceName, which is sent as the only element. This class does not check the
        /// name for null or emptiness before sending it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetUser", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.UserData GetUser(string sourceName) {
            object[] results = this.Invoke("GetUser", new object[] {
                        sourceName});
            return ((ZenlaDex.User.Data.UserData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetUser(string sourceName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUser", new object[] {
                        sourceName}, callback, asyncState);
        }
        
        public ZenlaDex.User.Data.UserData EndGetUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.UserData)(results[0]));
        }
        
        /// <summary>
        /// Unlike the void SaveRole, this save returns a UserData read from slot 0. The overload
        /// with a ref int adds a status code.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SaveUser", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.UserData SaveUser(ZenlaDex.User.Data.UserData data) {
            object[] results = this.Invoke("SaveUser", new object[] {
                        data});
            return ((ZenlaDex.User.Data.UserData)(results[0]));
        }
        
        public System.IAsyncResult BeginSaveUser(ZenlaDex.User.Data.UserData data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveUser", new object[] {
                        data}, callback, asyncState);
        }
        
        public ZenlaDex.User.Data.UserData EndSaveUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.UserData)(results[0]));
        }
        
        /// <summary>
        /// MessageName SaveUser1 separates the overloads. The action and wrapper elements use
        /// SaveUserWithReturn. This follows the same pattern as SaveRole1.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="SaveUser1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SaveUserWithReturn", RequestElementName="SaveUserWithReturn", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="SaveUserWithReturnResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SaveUserWithReturnResult")]
        public ZenlaDex.User.Data.UserData SaveUser(ZenlaDex.User.Data.UserData data, ref int rc) {
            // rc goes out with the UserData and comes back in slot 1, as in SaveRole1. For
            // example, rc = 0 sent and a response of {savedUser, 2} leaves rc = 2.
            object[] results = this.Invoke("SaveUser1", new object[] {
                        data,
                        rc});
            rc = ((int)(results[1]));
            return ((ZenlaDex.User.Data.UserData)(results[0]));
        }
        
        /// <summary>
        /// Here rc is passed by value for the request. The returned value appears only through
        /// EndSaveUser1.
        /// </summary>
        public System.IAsyncResult BeginSaveUser1(ZenlaDex.User.Data.UserData data, int rc, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveUser1", new object[] {
                        data,
                        rc}, callback, asyncState);
        }
        
        public ZenlaDex.User.Data.UserData EndSaveUser1(System.IAsyncResult asyncResult, out int rc) {
            object[] results = this.EndInvoke(asyncResult);
            rc = ((int)(results[1]));
            return ((ZenlaDex.User.Data.UserData)(results[0]));
        }
        
        /// <summary>
        /// The parameterless station list. An overload that takes a root source name is reached
        /// through GetStationList1.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStationList", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.StationListData GetStationList() {
            object[] results = this.Invoke("GetStationList", new object[0]);
            return ((ZenlaDex.User.Data.StationListData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetStationList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStationList", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.User.Data.StationListData EndGetStationList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.StationListData)(results[0]));
        }
        
        /// <summary>
        /// MessageName GetStationList1. The action and wrapper elements use GetStationListByRoot,
        /// and the result element is named GetStationListByRootResult.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="GetStationList1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStationListByRoot", RequestElementName="GetStationListByRoot", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="GetStationListByRootResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetStationListByRootResult")]
        public ZenlaDex.User.Data.StationListData GetStationList(string sourceBase) {
            // The suffixed name selects the overload that takes sourceBase. Without the suffix,
            // Invoke would match the parameterless metadata.
            object[] results = this.Invoke("GetStationList1", new object[] {
                        sourceBase});
            return ((ZenlaDex.User.Data.StationListData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetStationList1(string sourceBase, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStationList1", new object[] {
                        sourceBase}, callback, asyncState);
        }
        
        public ZenlaDex.User.Data.StationListData EndGetStationList1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.StationListData)(results[0]));
        }
        
        /// <summary>
        /// Sends a StationListData and returns the StationListData read from slot 0. The caller
        /// should keep the returned object, not the one passed in.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateStationList", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.StationListData UpdateStationList(ZenlaDex.User.Data.StationListData data) {
            object[] results = this.Invoke("UpdateStationList", new object[] {
                        data});
            return ((ZenlaDex.User.Data.StationListData)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateStationList(ZenlaDex.User.Data.StationListData data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateStationList", new object[] {
                        data}, callback, asyncState);
        }
        
        public ZenlaDex.User.Data.StationListData EndUpdateStationList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.StationListData)(results[0]));
        }
        
        /// <summary>
        /// With literal use, an XmlNode argument is written into the request as XML content rather
        /// than as a serialized object, so the node's markup appears inside the preferences
        /// element. The int result is passed back unchanged; its meaning is set by the remote side.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdatePreferences", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int UpdatePreferences(string sourceName, System.Xml.XmlNode preferences) {
            object[] results = this.Invoke("UpdatePreferences", new object[] {
                        sourceName,
                        preferences});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdatePreferences(string sourceName, System.Xml.XmlNode preferences, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdatePreferences", new object[] {
                        sourceName,
                        preferences}, callback, asyncState);
        }
        
        public int EndUpdatePreferences(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Same argument shape as UpdatePreferences but a separate remote operation with its own
        /// action. The two are not interchangeable even though their C# signatures match.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdatePreferencesFromConfigArea", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int UpdatePreferencesFromConfigArea(string sourceName, System.Xml.XmlNode preferences) {
            object[] results = this.Invoke("UpdatePreferencesFromConfigArea", new object[] {
                        sourceName,
                        preferences});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdatePreferencesFromConfigArea(string sourceName, System.Xml.XmlNode preferences, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdatePreferencesFromConfigArea", new object[] {
                        sourceName,
                        preferences}, callback, asyncState);
        }
        
        public int EndUpdatePreferencesFromConfigArea(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// The preferences go as a string, so the XML markup is sent as escaped text inside a
        /// string element rather than as child nodes. This is what separates this operation from
        /// the XmlNode-taking UpdatePreferences.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdatePreferencesString", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int UpdatePreferencesString(string sourceName, string preferencesXml) {
            object[] results = this.Invoke("UpdatePreferencesString", new object[] {
                        sourceName,
                        preferencesXml});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdatePreferencesString(string sourceName, string preferencesXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdatePreferencesString", new object[] {
                        sourceName,
                        preferencesXml}, callback, asyncState);
        }
        
        public int EndUpdatePreferencesString(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// This overload keeps the C# name GetPreferences for Invoke, while its action and wrapper
        /// elements use GetPreferencesByFilteredList. It is the single-argument overload below that
        /// is renamed to GetPreferences1. The string array is sent as one array element in the
        /// request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPreferencesByFilteredList", RequestElementName="GetPreferencesByFilteredList", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="GetPreferencesByFilteredListResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetPreferencesByFilteredListResult")]
        public System.Xml.XmlNode GetPreferences(string sourceName, string[] preferencesList) {
            // No suffix here, because this overload has no MessageName. The suffixed name belongs
            // to the one-argument form.
            object[] results = this.Invoke("GetPreferences", new object[] {
                        sourceName,
                        preferencesList});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <summary>
        /// The async pair uses the unsuffixed names, matching the two-argument synchronous
        /// overload. BeginGetPreferences1 belongs to the one-argument form.
        /// </summary>
        public System.IAsyncResult BeginGetPreferences(string sourceName, string[] preferencesList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPreferences", new object[] {
                        sourceName,
                        preferencesList}, callback, asyncState);
        }
        
        public System.Xml.XmlNode EndGetPreferences(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/CopyAllPreferences", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CopyAllPreferences(string sourceName, string destName) {
            object[] results = this.Invoke("CopyAllPreferences", new object[] {
                        sourceName,
                        destName});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginCopyAllPreferences(string sourceName, string destName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CopyAllPreferences", new object[] {
                        sourceName,
                        destName}, callback, asyncState);
        }
        
        public int EndCopyAllPreferences(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Returns the preference node for the named source from slot 0. If the slot is null, the
        /// cast gives null rather than throwing.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetInheritedPreferences", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode GetInheritedPreferences(string sourceName) {
            object[] results = this.Invoke("GetInheritedPreferences", new object[] {
                        sourceName});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <summary>
        /// MessageName GetPreferences1 while the action and request element use GetPreferences, so
        /// the SOAP-level name stays the plain one even though Invoke is passed the suffixed name.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="GetPreferences1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPreferences", RequestElementName="GetPreferences", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="GetPreferencesResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetPreferencesResult")]
        public System.Xml.XmlNode GetPreferences(string sourceName) {
            // The suffixed name must be used here. The unsuffixed one maps to the two-argument
            // overload, whose metadata expects a second, array parameter.
            object[] results = this.Invoke("GetPreferences1", new object[] {
                        sourceName});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPreferences1(string sourceName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPreferences1", new object[] {
                        sourceName}, callback, asyncState);
        }
        
        public System.Xml.XmlNode EndGetPreferences1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <summary>
        /// Takes a preference name, not a source name. The matching entries come back as one
        /// XmlNode in slot 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAllPreferencesForGroup", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode GetAllPreferencesForGroup(string preferenceName) {
            object[] results = this.Invoke("GetAllPreferencesForGroup", new object[] {
                        preferenceName});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllPreferencesForGroup(string preferenceName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllPreferencesForGroup", new object[] {
                        preferenceName}, callback, asyncState);
        }
        
        public System.Xml.XmlNode EndGetAllPreferencesForGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <summary>
        /// In wrapped literal form, parameter names become the request's element names. The
        /// capitalised EnterpriseUserDn, RoleDn and IsDefault must keep their spelling, because
        /// renaming one changes the element the remote side receives. IsDefault is sent as an XML
        /// boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/AddUserToRole", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddUserToRole(string EnterpriseUserDn, string RoleDn, bool IsDefault) {
            this.Invoke("AddUserToRole", new object[] {
                        EnterpriseUserDn,
                        RoleDn,
                        IsDefault});
        }
        
        /// <summary>
        /// Sends the same three values as AddUserToRole. EndAddUserToRole only completes the call
        /// and returns nothing.
        /// </summary>
        public System.IAsyncResult BeginAddUserToRole(string EnterpriseUserDn, string RoleDn, bool IsDefault, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddUserToRole", new object[] {
                        EnterpriseUserDn,
                        RoleDn,
                        IsDefault}, callback, asyncState);
        }
        
        public void EndAddUserToRole(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Sends the two distinguished-name strings under their capitalised parameter names, like
        /// AddUserToRole. The response carries no value, and the Invoke result is discarded.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteUserFromRole", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteUserFromRole(string EnterpriseUserDn, string RoleDn) {
            this.Invoke("DeleteUserFromRole", new object[] {
                        EnterpriseUserDn,
                        RoleDn});
        }
        
        public System.IAsyncResult BeginDeleteUserFromRole(string EnterpriseUserDn, string RoleDn, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteUserFromRole", new object[] {
                        EnterpriseUserDn,
                        RoleDn}, callback, asyncState);
        }
        
        public void EndDeleteUserFromRole(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Returns LicenseData. It is the only result type in this class taken from the
        /// Administration data namespace rather than the User data namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAllActiveLicenseInfo", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Administration.Data.LicenseData GetAllActiveLicenseInfo() {
            object[] results = this.Invoke("GetAllActiveLicenseInfo", new object[0]);
            return ((ZenlaDex.User.Administration.Data.LicenseData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllActiveLicenseInfo(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllActiveLicenseInfo", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.User.Administration.Data.LicenseData EndGetAllActiveLicenseInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Administration.Data.LicenseData)(results[0]));
        }
        
        /// <summary>
        /// All capabilities come back as one string, which this class does not parse.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAllCapabilities", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAllCapabilities() {
            object[] results = this.Invoke("GetAllCapabilities", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllCapabilities(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllCapabilities", new object[0], callback, asyncState);
        }
        
        public string EndGetAllCapabilities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Capabilities for one source base, again as one unparsed string from slot 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetCapability", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCapability(string sourceBase) {
            object[] results = this.Invoke("GetCapability", new object[] {
                        sourceBase});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCapability(string sourceBase, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCapability", new object[] {
                        sourceBase}, callback, asyncState);
        }
        
        public string EndGetCapability(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Licence assignments come back in a RoleData, the same container type used by the role
        /// operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetRoleLicenses", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.RoleData GetRoleLicenses(string sourceBase) {
            object[] results = this.Invoke("GetRoleLicenses", new object[] {
                        sourceBase});
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetRoleLicenses(string sourceBase, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRoleLicenses", new object[] {
                        sourceBase}, callback, asyncState);
        }
        
        public ZenlaDex.User.Data.RoleData EndGetRoleLicenses(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.RoleData)(results[0]));
        }
        
        /// <summary>
        /// Sends the RoleData and reads nothing back. There is no overload with a return value for
        /// licences.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SaveRoleLicenses", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveRoleLicenses(ZenlaDex.User.Data.RoleData data) {
            this.Invoke("SaveRoleLicenses", new object[] {
                        data});
        }
        
        public System.IAsyncResult BeginSaveRoleLicenses(ZenlaDex.User.Data.RoleData data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveRoleLicenses", new object[] {
                        data}, callback, asyncState);
        }
        
        public void EndSaveRoleLicenses(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Returns the configured node names for a preference as a string array from slot 0. A null
        /// slot gives null rather than an empty array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetConfiguredPreferenceNodes", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetConfiguredPreferenceNodes(string preferenceName) {
            object[] results = this.Invoke("GetConfiguredPreferenceNodes", new object[] {
                        preferenceName});
            return ((string[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetConfiguredPreferenceNodes(string preferenceName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetConfiguredPreferenceNodes", new object[] {
                        preferenceName}, callback, asyncState);
        }
        
        public string[] EndGetConfiguredPreferenceNodes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// The parameterless storage group call. The overload taking a source name is reached
        /// through GetStorageGroup1.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStorageGroup", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.StorageGroupData GetStorageGroup() {
            object[] results = this.Invoke("GetStorageGroup", new object[0]);
            return ((ZenlaDex.User.Data.StorageGroupData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetStorageGroup(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStorageGroup", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.User.Data.StorageGroupData EndGetStorageGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.StorageGroupData)(results[0]));
        }
        
        /// <summary>
        /// MessageName GetStorageGroup1, with the action and wrapper elements
        /// GetStorageGroupBySpecifiedSourceName. This follows the same overload pattern as
        /// GetServiceList1.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="GetStorageGroup1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStorageGroupBySpecifiedSourceName", RequestElementName="GetStorageGroupBySpecifiedSourceName", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="GetStorageGroupBySpecifiedSourceNameResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetStorageGroupBySpecifiedSourceNameResult")]
        public ZenlaDex.User.Data.StorageGroupData GetStorageGroup(string sourceName) {
            // The suffix is required to select the sourceName overload's metadata.
            object[] results = this.Invoke("GetStorageGroup1", new object[] {
                        sourceName});
            return ((ZenlaDex.User.Data.StorageGroupData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetStorageGroup1(string sourceName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStorageGroup1", new object[] {
                        sourceName}, callback, asyncState);
        }
        
        public ZenlaDex.User.Data.StorageGroupData EndGetStorageGroup1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.StorageGroupData)(results[0]));
        }
        
        /// <summary>
        /// Sends a StorageGroupData and returns the StorageGroupData read from slot 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateStorageGroup", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.User.Data.StorageGroupData UpdateStorageGroup(ZenlaDex.User.Data.StorageGroupData data) {
            object[] results = this.Invoke("UpdateStorageGroup", new object[] {
                        data});
            return ((ZenlaDex.User.Data.StorageGroupData)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateStorageGroup(ZenlaDex.User.Data.StorageGroupData data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateStorageGroup", new object[] {
                        data}, callback, asyncState);
        }
        
        public ZenlaDex.User.Data.StorageGroupData EndUpdateStorageGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.User.Data.StorageGroupData)(results[0]));
        }
        
        /// <summary>
        /// The new user is sent, and an updated copy replaces the caller's variable through ref.
        /// The two bool flags travel to the remote side along with the role source name. The int
        /// status and the two outs come back in one response.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/AddUser", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddUser(ref ZenlaDex.User.Data.UserData newUser, string roleDataSrcName, bool returnRoleData, bool returnUserData, out ZenlaDex.User.Data.RoleData roleData, out ZenlaDex.User.Data.UserData userData) {
            // The ref value is sent first, so the request carries the caller's current newUser
            // together with the other three inputs.
            object[] results = this.Invoke("AddUser", new object[] {
                        newUser,
                        roleDataSrcName,
                        returnRoleData,
                        returnUserData});
            // Layout: status int in slot 0, the returned newUser in 1, roleData in 2, userData in
            // 3. For example, a response of {0, created, roles, users} leaves newUser = created
            // and returns 0. The caller's original object is no longer what newUser refers to.
            newUser = ((ZenlaDex.User.Data.UserData)(results[1]));
            roleData = ((ZenlaDex.User.Data.RoleData)(results[2]));
            userData = ((ZenlaDex.User.Data.UserData)(results[3]));
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// The async form takes newUser by value, since it cannot hold a ref across the call. The
        /// updated user is handed back by EndAddUser as an out parameter.
        /// </summary>
        public System.IAsyncResult BeginAddUser(ZenlaDex.User.Data.UserData newUser, string roleDataSrcName, bool returnRoleData, bool returnUserData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddUser", new object[] {
                        newUser,
                        roleDataSrcName,
                        returnRoleData,
                        returnUserData}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the same four slots as the synchronous AddUser. All three outs are assigned before
        /// the status is unboxed from slot 0.
        /// </summary>
        public int EndAddUser(System.IAsyncResult asyncResult, out ZenlaDex.User.Data.UserData newUser, out ZenlaDex.User.Data.RoleData roleData, out ZenlaDex.User.Data.UserData userData) {
            object[] results = this.EndInvoke(asyncResult);
            newUser = ((ZenlaDex.User.Data.UserData)(results[1]));
            roleData = ((ZenlaDex.User.Data.RoleData)(results[2]));
            userData = ((ZenlaDex.User.Data.UserData)(results[3]));
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Sends the source name and the two bool flags. The int status is returned from slot 0,
        /// with the two outs following.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteUser", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int DeleteUser(string datasrcName, bool returnRoleData, bool returnUserData, out ZenlaDex.User.Data.RoleData roleData, out ZenlaDex.User.Data.UserData userData) {
            object[] results = this.Invoke("DeleteUser", new object[] {
                        datasrcName,
                        returnRoleData,
                        returnUserData});
            // The outs come after the status, so roleData is in slot 1 and userData in slot 2. For
            // example, {0, roles, null} gives roleData = roles, userData = null and returns 0.
            roleData = ((ZenlaDex.User.Data.RoleData)(results[1]));
            userData = ((ZenlaDex.User.Data.UserData)(results[2]));
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginDeleteUser(string datasrcName, bool returnRoleData, bool returnUserData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteUser", new object[] {
                        datasrcName,
                        returnRoleData,
                        returnUserData}, callback, asyncState);
        }
        
        /// <summary>
        /// Same slot layout as DeleteUser: int in 0, RoleData in 1, UserData in 2.
        /// </summary>
        public int EndDeleteUser(System.IAsyncResult asyncResult, out ZenlaDex.User.Data.RoleData roleData, out ZenlaDex.User.Data.UserData userData) {
            object[] results = this.EndInvoke(asyncResult);
            roleData = ((ZenlaDex.User.Data.RoleData)(results[1]));
            userData = ((ZenlaDex.User.Data.UserData)(results[2]));
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Sends no arguments and returns the status in slot 0, with roleData in slot 1 and
        /// userData in slot 2. This is one slot later than GetRoleUserProfiles, which has no return
        /// value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetRolesAndUsers", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetRolesAndUsers(out ZenlaDex.User.Data.RoleData roleData, out ZenlaDex.User.Data.UserData userData) {
            object[] results = this.Invoke("GetRolesAndUsers", new object[0]);
            roleData = ((ZenlaDex.User.Data.RoleData)(results[1]));
            userData = ((ZenlaDex.User.Data.UserData)(results[2]));
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Begin form with an empty argument array. Both outs appear only on EndGetRolesAndUsers.
        /// </summary>
        public System.IAsyncResult BeginGetRolesAndUsers(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRolesAndUsers", new object[0], callback, asyncState);
        }
        
        public int EndGetRolesAndUsers(System.IAsyncResult asyncResult, out ZenlaDex.User.Data.RoleData roleData, out ZenlaDex.User.Data.UserData userData) {
            object[] results = this.EndInvoke(asyncResult);
            roleData = ((ZenlaDex.User.Data.RoleData)(results[1]));
            userData = ((ZenlaDex.User.Data.UserData)(results[2]));
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// An untyped ArrayList is serialized item by item, with each item's runtime type. Every
        /// item must therefore be a type the XML serializer can write for this binding. The profile
        /// name is sent as the first element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SetNameVariations", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetNameVariations(string userProfileDn, System.Collections.ArrayList names) {
            this.Invoke("SetNameVariations", new object[] {
                        userProfileDn,
                        names});
        }
        
        public System.IAsyncResult BeginSetNameVariations(string userProfileDn, System.Collections.ArrayList names, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetNameVariations", new object[] {
                        userProfileDn,
                        names}, callback, asyncState);
        }
        
        public void EndSetNameVariations(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Returns an ArrayList built from the response. Its items are whatever the serializer
        /// reads for each element, so callers must cast each one themselves.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetNameVariations", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Collections.ArrayList GetNameVariations(string userProfileDn) {
            object[] results = this.Invoke("GetNameVariations", new object[] {
                        userProfileDn});
            return ((System.Collections.ArrayList)(results[0]));
        }
        
        public System.IAsyncResult BeginGetNameVariations(string userProfileDn, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNameVariations", new object[] {
                        userProfileDn}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginGetNameVariations. The ArrayList is read from slot 0, and a null slot
        /// gives null rather than an empty list.
        /// </summary>
        public System.Collections.ArrayList EndGetNameVariations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Collections.ArrayList)(results[0]));
        }
    }
}

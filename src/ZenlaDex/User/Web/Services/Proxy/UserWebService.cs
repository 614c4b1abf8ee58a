/*
 * Exposes user preference, authorization and third-party preference operations of a SOAP service
 * as client calls, each with a blocking form and a Begin/End asynchronous pair. Arguments are
 * packed into an object array and handed to the base class's Invoke or BeginInvoke with a method
 * name. Element zero of the reply is then cast to XmlNode, int or byte[]. Most replies are untyped
 * XmlNode fragments, so callers do their own parsing. The two GetPreferences overloads are told
 * apart only by message name: the parameterless one is invoked as GetPreferences1 and the array
 * one as GetPreferences.
 */
namespace ZenlaDex.User.Web.Services.Proxy {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.Xml;
    using ZenlaDex.User.Security.Web.Services.Proxy;
    
    
    /// <summary>
    /// The binding name and namespace fix the contract with the service. The debugger attribute
    /// keeps a debugger from stepping into these wrappers.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UserWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    public class UserWebService : QuatenexAuthenticationSoapProxyBase {
        /// <summary>
        /// The ticket source is only forwarded to the base constructor and is not kept here.
        /// </summary>
        public UserWebService(ITicketSource ticketSource)
        : base (ticketSource) {
        }
        /// <summary>
        /// The C# name is GetPreferences, but the action URI, the request and response element
        /// names and the result element all say GetPreferencesByFilteredList, and those strings
        /// decide which operation the service sees.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPreferencesByFilteredList", RequestElementName="GetPreferencesByFilteredList", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="GetPreferencesByFilteredListResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetPreferencesByFilteredListResult")]
        public System.Xml.XmlNode GetPreferences(string[] preferencesList) {
            // Passing GetPreferences rather than GetPreferences1 selects this array overload. The
            // parameterless overload carries MessageName GetPreferences1 and is invoked under that
            // name, so the two strings must not be swapped.
            object[] results = this.Invoke("GetPreferences", new object[] {
                        preferencesList});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <summary>
        /// This Begin/End pair drives the filtered-list overload. The parameterless overload has
        /// its own BeginGetPreferences1 and EndGetPreferences1.
        /// </summary>
        public System.IAsyncResult BeginGetPreferences(string[] preferencesList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPreferences", new object[] {
                        preferencesList}, callback, asyncState);
        }
        
        public System.Xml.XmlNode EndGetPreferences(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <summary>
        /// MessageName GetPreferences1 gives this overload its own identity for the proxy. The
        /// action and request element stay plain GetPreferences, so the service still receives its
        /// GetPreferences operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPreferences", RequestElementName="GetPreferences", RequestNamespace="http://www.quatenex.com/hc", ResponseElementName="GetPreferencesResponse", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="GetPreferences1")]
        [return: System.Xml.Serialization.XmlElementAttribute("GetPreferencesResult")]
        public System.Xml.XmlNode GetPreferences() {
            // The empty array matches the empty parameter list, and the name must equal the
            // MessageName above.
            object[] results = this.Invoke("GetPreferences1", new object[0]);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPreferences1(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPreferences1", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Only the result of BeginGetPreferences1 belongs here. Any reply that is not an XmlNode
        /// makes the cast throw, and a null reply comes back as null.
        /// </summary>
        public System.Xml.XmlNode EndGetPreferences1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetUpdatedPreferences", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode GetUpdatedPreferences(string hash) {
            // The hash string goes to the service unchanged, and whatever XML comes back is
            // returned as an untyped node without being inspected.
            object[] results = this.Invoke("GetUpdatedPreferences", new object[] {
                        hash});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        public System.IAsyncResult BeginGetUpdatedPreferences(string hash, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUpdatedPreferences", new object[] {
                        hash}, callback, asyncState);
        }
        
        public System.Xml.XmlNode EndGetUpdatedPreferences(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAuthorization", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode GetAuthorization() {
            // No arguments are sent, and the reply node is handed back with no check of its
            // content.
            object[] results = this.Invoke("GetAuthorization", new object[0]);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAuthorization(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAuthorization", new object[0], callback, asyncState);
        }
        
        public System.Xml.XmlNode EndGetAuthorization(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdatePreferences", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int UpdatePreferences(System.Xml.XmlNode preferences) {
            // The preferences node is serialized as given. The reply is unboxed to int, so a null
            // or non-int result throws instead of returning.
            object[] results = this.Invoke("UpdatePreferences", new object[] {
                        preferences});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdatePreferences(System.Xml.XmlNode preferences, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdatePreferences", new object[] {
                        preferences}, callback, asyncState);
        }
        
        public int EndUpdatePreferences(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetThirdPartyPreferences", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public byte[] GetThirdPartyPreferences(string thirdPartyName) {
            object[] results = this.Invoke("GetThirdPartyPreferences", new object[] {
                        thirdPartyName});
            // The byte array is returned as received, so a null reply yields null rather than an
            // empty array.
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetThirdPartyPreferences(string thirdPartyName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetThirdPartyPreferences", new object[] {
                        thirdPartyName}, callback, asyncState);
        }
        
        public byte[] EndGetThirdPartyPreferences(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SaveThirdPartyPreferences", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveThirdPartyPreferences(string thirdPartyName, byte[] preferences) {
            // The array order, name first and then bytes, must follow this method's parameter
            // order, because the arguments are serialized by position against that signature.
            // Swapping them would send the name where the bytes are expected.
            object[] results = this.Invoke("SaveThirdPartyPreferences", new object[] {
                        thirdPartyName,
                        preferences});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginSaveThirdPartyPreferences(string thirdPartyName, byte[] preferences, System.AsyncCallback callback, object asyncState) {
            // The same name-then-bytes order applies to the asynchronous form, with callback and
            // asyncState passed through untouched.
            return this.BeginInvoke("SaveThirdPartyPreferences", new object[] {
                        thirdPartyName,
                        preferences}, callback, asyncState);
        }
        
        /// <summary>
        /// This must get the IAsyncResult of a BeginSaveThirdPartyPreferences call. A reply from
        /// another operation, such as the byte[] of GetThirdPartyPreferences, fails the int unbox.
        /// </summary>
        public int EndSaveThirdPartyPreferences(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
    }
}

/*
 * Client-side SOAP proxy for an administrative configuration web service. Each public method packs
 * its arguments into an object array in parameter order and passes that array, with its own method
 * name, to the inherited Invoke, BeginInvoke or EndInvoke. It then casts the returned array slots
 * back to typed values. The SOAP action, namespaces and literal, wrapped XML shape of each
 * operation come from the attribute on its synchronous method, which the matching Begin and End
 * methods reach by naming that same method. Most operations have a blocking call and a Begin/End
 * pair, and End must receive the IAsyncResult its Begin returned.
 */
namespace ZenlaDex.Pacs.Web.Services.Proxy {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <summary>
    /// DebuggerStepThrough lets the debugger step over these thin wrappers. The XmlInclude
    /// registers ConfigDataEnum with the XML serializer so it can write and read values of that
    /// type wherever a message part is declared with a more general type.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AdminConfigWebServiceSoap", Namespace="http://www.quatenex.example/hc")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZenlaDex.Pacs.Data.ConfigDataEnum))]
    public class AdminConfigService : ZenlaDex.User.Security.Web.Services.Proxy.QuatenexAuthenticationSoapProxyBase {
        /// <summary>
        /// The ticket source goes straight to the base constructor. This class declares no fields,
        /// so all per-instance state lives in the base class.
        /// </summary>
        public AdminConfigService(ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource ticketSource) : base(ticketSource) {
        }
        
        /// <summary>
        /// Blocking round trip that sends the caller's timestamp metadata and replaces it with the
        /// copy the server sends back. The attribute fixes the SOAP action and the wrapped, literal
        /// element layout, and the Begin/End pair below reuse it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/GetStaticConfigData", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Xml.Serialization.XmlSerializableHashtable GetStaticConfigData(ref ZenlaDex.Xml.Serialization.XmlSerializableHashtable timestampMetadata) {
            // The slot order of this array must follow the method's parameter order, because the
            // serializer maps each slot to a request element by position.
            object[] results = this.Invoke("GetStaticConfigData", new object[] {
                        timestampMetadata});
            // The caller's variable is overwritten with whatever the server returned, so read the
            // value passed in beforehand if it is still needed. The ref parameter's new value sits
            // in slot 1 and the method result in slot 0.
            timestampMetadata = ((ZenlaDex.Xml.Serialization.XmlSerializableHashtable)(results[1]));
            return ((ZenlaDex.Xml.Serialization.XmlSerializableHashtable)(results[0]));
        }
        
        /// <summary>
        /// The async form takes the timestamp by value, because a ref parameter cannot outlive a
        /// call that returns before the reply arrives. The updated value comes back only through
        /// the out parameter of EndGetStaticConfigData.
        /// </summary>
        public System.IAsyncResult BeginGetStaticConfigData(ZenlaDex.Xml.Serialization.XmlSerializableHashtable timestampMetadata, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStaticConfigData", new object[] {
                        timestampMetadata}, callback, asyncState);
        }
        
        public ZenlaDex.Xml.Serialization.XmlSerializableHashtable EndGetStaticConfigData(System.IAsyncResult asyncResult, out ZenlaDex.Xml.Serialization.XmlSerializableHashtable timestampMetadata) {
            // EndInvoke blocks until the reply has arrived, if it has not yet, and rethrows any
            // SOAP fault or transport error from the call.
            object[] results = this.EndInvoke(asyncResult);
            // Same slot layout as the blocking call: slot 1 is the refreshed timestamp metadata
            // and slot 0 is the returned table.
            timestampMetadata = ((ZenlaDex.Xml.Serialization.XmlSerializableHashtable)(results[1]));
            return ((ZenlaDex.Xml.Serialization.XmlSerializableHashtable)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/GetEnumeratedValues", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.EnumeratedValuesData GetEnumeratedValues() {
            // A zero-argument operation still passes an empty array, not null. The single result
            // slot holds the deserialized values object.
            object[] results = this.Invoke("GetEnumeratedValues", new object[0]);
            return ((ZenlaDex.Pacs.Data.EnumeratedValuesData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetEnumeratedValues(System.AsyncCallback callback, object asyncState) {
            // The callback, if given, runs once the reply is ready. asyncState is handed back
            // unchanged through the IAsyncResult's AsyncState, so callers can tag which request
            // finished.
            return this.BeginInvoke("GetEnumeratedValues", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.Pacs.Data.EnumeratedValuesData EndGetEnumeratedValues(System.IAsyncResult asyncResult) {
            // The result is only available here. Calling End with an IAsyncResult from a different
            // Begin method gives the wrong response shape, and the cast below then fails.
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.EnumeratedValuesData)(results[0]));
        }
        
        /// <summary>
        /// Send-only operation with no return value, so the result array from Invoke is ignored. A
        /// SOAP fault raised by the server still surfaces as an exception from this call.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/UpdateEnumeratedValues", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateEnumeratedValues(ZenlaDex.Pacs.Data.EnumeratedValuesData updates) {
            this.Invoke("UpdateEnumeratedValues", new object[] {
                        updates});
        }
        
        public System.IAsyncResult BeginUpdateEnumeratedValues(ZenlaDex.Pacs.Data.EnumeratedValuesData updates, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateEnumeratedValues", new object[] {
                        updates}, callback, asyncState);
        }
        
        /// <summary>
        /// Must still be called even though there is no result, since it is the only place where a
        /// failure of the asynchronous update is reported.
        /// </summary>
        public void EndUpdateEnumeratedValues(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Takes no input and returns the full column set, in contrast with GetAvailableColumns
        /// below, which sends a constraint array with the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/GetAllAvailableColumns", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.AvailableColumnsData GetAllAvailableColumns() {
            object[] results = this.Invoke("GetAllAvailableColumns", new object[0]);
            return ((ZenlaDex.Pacs.Data.AvailableColumnsData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllAvailableColumns(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllAvailableColumns", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.Pacs.Data.AvailableColumnsData EndGetAllAvailableColumns(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.AvailableColumnsData)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/GetAvailableColumns", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.AvailableColumnsData GetAvailableColumns(ZenlaDex.Pacs.Data.AvailableColumnsConstraint[] acConstraints) {
            object[] results = this.Invoke("GetAvailableColumns", new object[] {
                        acConstraints});
            return ((ZenlaDex.Pacs.Data.AvailableColumnsData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAvailableColumns(ZenlaDex.Pacs.Data.AvailableColumnsConstraint[] acConstraints, System.AsyncCallback callback, object asyncState) {
            // The constraint array is captured in the argument array when Begin is called, so
            // later changes to it on the caller's side may not be seen by a request already being
            // sent.
            return this.BeginInvoke("GetAvailableColumns", new object[] {
                        acConstraints}, callback, asyncState);
        }
        
        public ZenlaDex.Pacs.Data.AvailableColumnsData EndGetAvailableColumns(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.AvailableColumnsData)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/GetAllStudyComments", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.StudyCommentData GetAllStudyComments() {
            object[] results = this.Invoke("GetAllStudyComments", new object[0]);
            return ((ZenlaDex.Pacs.Data.StudyCommentData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllStudyComments(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllStudyComments", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.Pacs.Data.StudyCommentData EndGetAllStudyComments(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.StudyCommentData)(results[0]));
        }
        
        /// <summary>
        /// Returns study comment data instead of void. The result is a new object built from the
        /// reply, not the instance passed in, so callers that keep using their own instance will
        /// not see anything the server changed.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/UpdateStudyComments", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.StudyCommentData UpdateStudyComments(ZenlaDex.Pacs.Data.StudyCommentData data) {
            object[] results = this.Invoke("UpdateStudyComments", new object[] {
                        data});
            return ((ZenlaDex.Pacs.Data.StudyCommentData)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateStudyComments(ZenlaDex.Pacs.Data.StudyCommentData data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateStudyComments", new object[] {
                        data}, callback, asyncState);
        }
        
        /// <summary>
        /// Mirrors the blocking update: slot 0 carries the server's StudyCommentData.
        /// </summary>
        public ZenlaDex.Pacs.Data.StudyCommentData EndUpdateStudyComments(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.StudyCommentData)(results[0]));
        }
        
        /// <summary>
        /// Feature usage is sent as a plain string parameter. Any XML inside it is escaped as
        /// element text by the serializer, not embedded as markup, so the string is passed through
        /// as-is.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/StoreFeatureUsage", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void StoreFeatureUsage(string xmlFeatureUsage) {
            this.Invoke("StoreFeatureUsage", new object[] {
                        xmlFeatureUsage});
        }
        
        public System.IAsyncResult BeginStoreFeatureUsage(string xmlFeatureUsage, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StoreFeatureUsage", new object[] {
                        xmlFeatureUsage}, callback, asyncState);
        }
        
        public void EndStoreFeatureUsage(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/GetAllAssocKeywords", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetAllAssocKeywords() {
            object[] results = this.Invoke("GetAllAssocKeywords", new object[0]);
            return ((string[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllAssocKeywords(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllAssocKeywords", new object[0], callback, asyncState);
        }
        
        public string[] EndGetAllAssocKeywords(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/AddAssocKeywords", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddAssocKeywords(string[] keywords) {
            object[] results = this.Invoke("AddAssocKeywords", new object[] {
                        keywords});
            // Slot 0 is unboxed to int, so this throws if the slot holds anything other than a
            // boxed integer, including null.
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddAssocKeywords(string[] keywords, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddAssocKeywords", new object[] {
                        keywords}, callback, asyncState);
        }
        
        public int EndAddAssocKeywords(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/DeleteAssocKeywords", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int DeleteAssocKeywords(string[] keywords) {
            object[] results = this.Invoke("DeleteAssocKeywords", new object[] {
                        keywords});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginDeleteAssocKeywords(string[] keywords, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteAssocKeywords", new object[] {
                        keywords}, callback, asyncState);
        }
        
        public int EndDeleteAssocKeywords(System.IAsyncResult asyncResult) {
            // The async pair unboxes slot 0 the same way, so the same failure applies when End is
            // called.
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// RequestElementName and ResponseElementName put GetDisplayConfigDataWithTimestamp on the
        /// wire while the client method keeps the shorter name. The return attribute names the
        /// result element to match. Invoke is given the client method name, not the wire element
        /// name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/GetDisplayConfigDataWithTimestamp", RequestElementName="GetDisplayConfigDataWithTimestamp", RequestNamespace="http://www.quatenex.example/hc", ResponseElementName="GetDisplayConfigDataWithTimestampResponse", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetDisplayConfigDataWithTimestampResult")]
        public string GetDisplayConfigData(ref ZenlaDex.Cache.TimestampMetadata timestamp) {
            // The timestamp metadata is the only argument and goes out in slot 0 of the request
            // array.
            object[] results = this.Invoke("GetDisplayConfigData", new object[] {
                        timestamp});
            // The ref timestamp is refreshed from slot 1 before the configuration string in slot 0
            // is returned. The value passed in is always replaced.
            timestamp = ((ZenlaDex.Cache.TimestampMetadata)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Each of the four update calls that follow sends one configuration XML string and returns
        /// nothing. They differ only in their SOAP action.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/UpdateCadVendorsConfigData", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateCadVendorsConfigData(string configXml) {
            // The XML is sent as escaped text inside a single element, so the server receives the
            // exact string given here.
            this.Invoke("UpdateCadVendorsConfigData", new object[] {
                        configXml});
        }
        
        /// <summary>
        /// Begin returns right after the request is started. Failures of the update show up only
        /// when EndUpdateCadVendorsConfigData is called.
        /// </summary>
        public System.IAsyncResult BeginUpdateCadVendorsConfigData(string configXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateCadVendorsConfigData", new object[] {
                        configXml}, callback, asyncState);
        }
        
        public void EndUpdateCadVendorsConfigData(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/UpdateComparativeReviewConfigData", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateComparativeReviewConfigData(string configXml) {
            // Same one-string, no-result shape as the other configuration updates.
            this.Invoke("UpdateComparativeReviewConfigData", new object[] {
                        configXml});
        }
        
        public System.IAsyncResult BeginUpdateComparativeReviewConfigData(string configXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateComparativeReviewConfigData", new object[] {
                        configXml}, callback, asyncState);
        }
        
        public void EndUpdateComparativeReviewConfigData(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/UpdateSiteSeriesDescriptionsConfigData", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateSiteSeriesDescriptionsConfigData(string configXml) {
            // Same pattern, sent under its own SOAP action so the server can route the XML to the
            // matching handler.
            this.Invoke("UpdateSiteSeriesDescriptionsConfigData", new object[] {
                        configXml});
        }
        
        public System.IAsyncResult BeginUpdateSiteSeriesDescriptionsConfigData(string configXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSiteSeriesDescriptionsConfigData", new object[] {
                        configXml}, callback, asyncState);
        }
        
        public void EndUpdateSiteSeriesDescriptionsConfigData(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/UpdateScreenFormatsConfigData", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateScreenFormatsConfigData(string configXml) {
            // Same pattern; the fault behaviour matches the other updates, with exceptions thrown
            // here or from the End method.
            this.Invoke("UpdateScreenFormatsConfigData", new object[] {
                        configXml});
        }
        
        public System.IAsyncResult BeginUpdateScreenFormatsConfigData(string configXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateScreenFormatsConfigData", new object[] {
                        configXml}, callback, asyncState);
        }
        
        public void EndUpdateScreenFormatsConfigData(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/GetSiteConfiguration", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.SiteInformation GetSiteConfiguration() {
            object[] results = this.Invoke("GetSiteConfiguration", new object[0]);
            return ((ZenlaDex.Pacs.Data.SiteInformation)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSiteConfiguration(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSiteConfiguration", new object[0], callback, asyncState);
        }
        
        public ZenlaDex.Pacs.Data.SiteInformation EndGetSiteConfiguration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.SiteInformation)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.example/hc/CreateGlobalAeId", RequestNamespace="http://www.quatenex.example/hc", ResponseNamespace="http://www.quatenex.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.GlobalAeId CreateGlobalAeId(string aeTitle) {
            object[] results = this.Invoke("CreateGlobalAeId", new object[] {
                        aeTitle});
            return ((ZenlaDex.Pacs.Data.GlobalAeId)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateGlobalAeId(string aeTitle, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateGlobalAeId", new object[] {
                        aeTitle}, callback, asyncState);
        }
        
        public ZenlaDex.Pacs.Data.GlobalAeId EndCreateGlobalAeId(System.IAsyncResult asyncResult) {
            // EndInvoke rethrows any fault from the server here, before the cast of slot 0 runs.
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.GlobalAeId)(results[0]));
        }
    }
}

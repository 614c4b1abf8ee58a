/*
 * Client-side SOAP proxy for a remote information service that covers parameters, physicians,
 * standard reports, speech grammars, report templates, author and reviewer data, study updates and
 * auto texts. Every remote operation comes in three forms: a blocking method that calls the
 * inherited Invoke, and a Begin/End pair that calls BeginInvoke and EndInvoke in the IAsyncResult
 * pattern. Each call packs its arguments into an object array in parameter order. For operations
 * that return data, the reply array holds the return value in slot 0 and any out values in the
 * following slots, in declaration order. The class keeps no state of its own beyond name
 * constants, and the ticket source goes straight to the base constructor.
 */
namespace ZenlaDex.Ris.Web.Services.Proxy {
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these thin wrappers instead of into them.
    /// WebServiceBinding names the SOAP binding and XML namespace that the per-method
    /// SoapDocumentMethod attributes below belong to, so all operations share one binding.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "GenericInfoWebServiceSoap", Namespace = "http://www.quatenex.com/hc")]
    public class RisInfoService : ZenlaDex.Clinical.Web.Services.Proxy.HealthCheckedProxy {
        /// <summary>
        /// Operation name passed to Invoke and BeginInvoke. It must stay equal to the C# method
        /// name and to the last segment of the SOAP action in that method's attribute, or the call
        /// is built for the wrong operation.
        /// </summary>
        private const string methodNameGetObjectLinkCategoriesForStudy = "GetObjectLinkCategoriesForStudy";

        /// <summary>
        /// Same rule as above: this text must match GetObjectLinkCategoriesForRequest and the end
        /// of its SOAP action.
        /// </summary>
        private const string methodNameGetObjectLinkCategoriesForRequest = "GetObjectLinkCategoriesForRequest";

        /// <summary>
        /// Used by TranslateCode and both halves of its async pair, so renaming the operation means
        /// changing only this value and the attribute.
        /// </summary>
        private const string methodNameTranslateCode = "TranslateCode";

        /// <summary>
        /// Shared by the blocking and Begin forms of GetTemplatesForTemplateType. The End form
        /// needs no name because EndInvoke finds the call from its IAsyncResult.
        /// </summary>
        private const string methodNameGetTemplatesForTemplateType = "GetTemplatesForTemplateType";

        /// <summary>
        /// ClearParameterCache has no reply data; the constant is only used to address the call.
        /// </summary>
        private const string methodNameClearParameterCache = "ClearParameterCache";

        /// <summary>
        /// Name for the auto-text operation, used by GetAutoTexts and BeginGetAutoTexts.
        /// </summary>
        private const string MethodNameGetAutoTexts = "GetAutoTexts";

        /// <summary>
        /// Name for the version query, used by GetAtextgenVersion and BeginGetAtextgenVersion.
        /// </summary>
        private const string MethodNameGetAtextgenVersion = "GetAtextgenVersion";

        /// <summary>
        /// The ticket source is only handed to the base constructor; this class keeps no reference
        /// to it.
        /// </summary>
        public RisInfoService(ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource ticketSource) :
            base(ticketSource) {
        }

        /// <summary>
        /// Wrapped literal document style means the three arguments are sent as child elements of
        /// one request wrapper, named after the C# parameters, and the reply is unwrapped to a
        /// single string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetParameterValue", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetParameterValue(string topic, string item, string workstation) {
            // The array order must match the parameter order of this method, because the arguments
            // are serialized in that order against this method's signature.
            object[] results = this.Invoke("GetParameterValue", new object[] {
                        topic,
                        item,
                        workstation});
            // The reply holds one string in slot 0; the direct cast throws if the deserialized
            // value is of another type.
            return ((string)(results[0]));
        }

        /// <summary>
        /// Starts the same request without blocking. The returned IAsyncResult must later be passed
        /// to EndGetParameterValue to collect the value.
        /// </summary>
        public System.IAsyncResult BeginGetParameterValue(string topic, string item, string workstation, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetParameterValue", new object[] {
                        topic,
                        item,
                        workstation}, callback, asyncState);
        }

        /// <summary>
        /// EndInvoke waits for the call started by BeginGetParameterValue if it is still running,
        /// then hands back its reply array.
        /// </summary>
        public string EndGetParameterValue(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Both name arrays and the workstation go to the server unchanged; nothing here checks
        /// that topic and item have equal length or are non-null.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetParameterValues", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetParameterValues(string[] topic, string[] item, string workstation) {
            // Each array is serialized as one argument, so for example two topics and two items
            // make up two XML arrays, not four separate arguments.
            object[] results = this.Invoke("GetParameterValues", new object[] {
                        topic,
                        item,
                        workstation});
            // The reply comes back as a string array in slot 0.
            return ((string[])(results[0]));
        }

        /// <summary>
        /// Async form of GetParameterValues; the callback, if given, fires when the reply has
        /// arrived.
        /// </summary>
        public System.IAsyncResult BeginGetParameterValues(string[] topic, string[] item, string workstation, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetParameterValues", new object[] {
                        topic,
                        item,
                        workstation}, callback, asyncState);
        }

        /// <summary>
        /// Returns the string array from the call that the given IAsyncResult belongs to.
        /// </summary>
        public string[] EndGetParameterValues(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }

        /// <summary>
        /// Only a workstation is sent; the reply is a jagged array, so each inner array can have
        /// its own length.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetRisServerParameterValues", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[][] GetRisServerParameterValues(string workstation) {
            object[] results = this.Invoke("GetRisServerParameterValues", new object[] {
                        workstation});
            // The jagged array is cast as a whole from slot 0; inner arrays are not copied or
            // checked here.
            return ((string[][])(results[0]));
        }

        /// <summary>
        /// Async start for the server parameter list of one workstation.
        /// </summary>
        public System.IAsyncResult BeginGetRisServerParameterValues(string workstation, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRisServerParameterValues", new object[] {
                        workstation}, callback, asyncState);
        }

        /// <summary>
        /// Completes BeginGetRisServerParameterValues and returns its jagged array.
        /// </summary>
        public string[][] EndGetRisServerParameterValues(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[][])(results[0]));
        }

        /// <summary>
        /// Operations without parameters pass an empty object array rather than null, so the
        /// request wrapper is sent with no children.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPossiblePatientDomains", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetPossiblePatientDomains() {
            // The blocking call returns only once the reply has been deserialized.
            object[] results = this.Invoke("GetPossiblePatientDomains", new object[0]);
            return ((string[])(results[0]));
        }

        /// <summary>
        /// Empty argument array, as in the blocking form, followed by the callback and caller
        /// state.
        /// </summary>
        public System.IAsyncResult BeginGetPossiblePatientDomains(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPossiblePatientDomains", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Slot 0 of the completed reply holds the string array.
        /// </summary>
        public string[] EndGetPossiblePatientDomains(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }

        /// <summary>
        /// Filter and sorting are two plain strings passed through unchanged; their syntax is
        /// defined by the service, not here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPhysicians", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.PersonType[] GetPhysicians(string filter, string sorting) {
            // Order filter then sorting must match the parameter list above.
            object[] results = this.Invoke("GetPhysicians", new object[] {
                        filter,
                        sorting});
            // The reply is deserialized straight into PersonType instances and cast as an array.
            return ((ZenlaDex.Clinical.Data.PersonType[])(results[0]));
        }

        /// <summary>
        /// Async start of the physician query with the same two strings.
        /// </summary>
        public System.IAsyncResult BeginGetPhysicians(string filter, string sorting, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPhysicians", new object[] {
                        filter,
                        sorting}, callback, asyncState);
        }

        /// <summary>
        /// Completes the physician query and returns its PersonType array.
        /// </summary>
        public ZenlaDex.Clinical.Data.PersonType[] EndGetPhysicians(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.PersonType[])(results[0]));
        }

        /// <summary>
        /// This operation and the next take no arguments and differ only in the name constant they
        /// pass.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetObjectLinkCategoriesForStudy", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.ObjectLinkCategory[] GetObjectLinkCategoriesForStudy() {
            // The constant keeps this call, its async start and the attribute's action in step.
            object[] results = this.Invoke(methodNameGetObjectLinkCategoriesForStudy, new object[0]);
            return ((ZenlaDex.Clinical.Data.ObjectLinkCategory[])(results[0]));
        }

        /// <summary>
        /// Same constant as the blocking form, with an empty argument array.
        /// </summary>
        public System.IAsyncResult BeginGetObjectLinkCategoriesForStudy(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke(methodNameGetObjectLinkCategoriesForStudy, new object[0], callback, asyncState);
        }

        /// <summary>
        /// Slot 0 holds the ObjectLinkCategory array.
        /// </summary>
        public ZenlaDex.Clinical.Data.ObjectLinkCategory[] EndGetObjectLinkCategoriesForStudy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.ObjectLinkCategory[])(results[0]));
        }

        /// <summary>
        /// Mirrors the study variant with its own operation name and SOAP action.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetObjectLinkCategoriesForRequest", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.ObjectLinkCategory[] GetObjectLinkCategoriesForRequest() {
            // Uses the request-side name constant, so the server answers with categories for
            // requests.
            object[] results = this.Invoke(methodNameGetObjectLinkCategoriesForRequest, new object[0]);
            return ((ZenlaDex.Clinical.Data.ObjectLinkCategory[])(results[0]));
        }

        /// <summary>
        /// Async start using the same constant.
        /// </summary>
        public System.IAsyncResult BeginGetObjectLinkCategoriesForRequest(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke(methodNameGetObjectLinkCategoriesForRequest, new object[0], callback, asyncState);
        }

        /// <summary>
        /// Completes the request-side category call.
        /// </summary>
        public ZenlaDex.Clinical.Data.ObjectLinkCategory[] EndGetObjectLinkCategoriesForRequest(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.ObjectLinkCategory[])(results[0]));
        }

        /// <summary>
        /// Sends a code and a search type and gets one translated string back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/TranslateCode", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TranslateCode(string code, string searchType) {
            // Order code then searchType must match the parameter list above.
            object[] results = this.Invoke(methodNameTranslateCode, new object[] {
                        code,
                        searchType});
            return ((string)(results[0]));
        }

        /// <summary>
        /// Async start of the translation.
        /// </summary>
        public System.IAsyncResult BeginTranslateCode(string code, string searchType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke(methodNameTranslateCode, new object[] {
                        code,
                        searchType}, callback, asyncState);
        }

        /// <summary>
        /// Returns the translated string from slot 0.
        /// </summary>
        public string EndTranslateCode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Looks up by a single ID but the reply is declared as an array of StandardReport, so the
        /// caller must handle zero, one or more entries.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStandardReport", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.StandardReport[] GetStandardReport(string StandardReportID) {
            // The ID is sent as a single string argument.
            object[] results = this.Invoke("GetStandardReport", new object[] {
                        StandardReportID});
            return ((ZenlaDex.Clinical.Data.StandardReport[])(results[0]));
        }

        /// <summary>
        /// Async start of the lookup by ID.
        /// </summary>
        public System.IAsyncResult BeginGetStandardReport(string StandardReportID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStandardReport", new object[] {
                        StandardReportID}, callback, asyncState);
        }

        /// <summary>
        /// Slot 0 is cast to a StandardReport array.
        /// </summary>
        public ZenlaDex.Clinical.Data.StandardReport[] EndGetStandardReport(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.StandardReport[])(results[0]));
        }

        /// <summary>
        /// Unlike GetStandardReport this returns a single StandardReport, chosen by a code within a
        /// department.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStandardReportByCode", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.StandardReport GetStandardReportByCode(string Code, string DepartmentCode) {
            // Order Code then DepartmentCode matters; swapping them would send each value under
            // the other name.
            object[] results = this.Invoke("GetStandardReportByCode", new object[] {
                        Code,
                        DepartmentCode});
            return ((ZenlaDex.Clinical.Data.StandardReport)(results[0]));
        }

        /// <summary>
        /// Async start of the lookup by code and department.
        /// </summary>
        public System.IAsyncResult BeginGetStandardReportByCode(string Code, string DepartmentCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStandardReportByCode", new object[] {
                        Code,
                        DepartmentCode}, callback, asyncState);
        }

        /// <summary>
        /// Returns the single StandardReport from slot 0, which may be null if the reply carries
        /// none.
        /// </summary>
        public ZenlaDex.Clinical.Data.StandardReport EndGetStandardReportByCode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.StandardReport)(results[0]));
        }

        /// <summary>
        /// Returns every standard report the service lists for the given department code.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStandardReportsForDepartment", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.StandardReport[] GetStandardReportsForDepartment(string DepartmentCode) {
            object[] results = this.Invoke("GetStandardReportsForDepartment", new object[] {
                        DepartmentCode});
            return ((ZenlaDex.Clinical.Data.StandardReport[])(results[0]));
        }

        /// <summary>
        /// Async start of the department listing.
        /// </summary>
        public System.IAsyncResult BeginGetStandardReportsForDepartment(string DepartmentCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStandardReportsForDepartment", new object[] {
                        DepartmentCode}, callback, asyncState);
        }

        /// <summary>
        /// Completes the department listing and returns its array.
        /// </summary>
        public ZenlaDex.Clinical.Data.StandardReport[] EndGetStandardReportsForDepartment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.StandardReport[])(results[0]));
        }

        /// <summary>
        /// No argument is sent, so which user's reports come back is decided on the service side.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStandardReportsForUser", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.StandardReport[] GetStandardReportsForUser() {
            // Empty argument array, as for every parameterless operation here.
            object[] results = this.Invoke("GetStandardReportsForUser", new object[0]);
            return ((ZenlaDex.Clinical.Data.StandardReport[])(results[0]));
        }

        /// <summary>
        /// Async start of the per-user listing.
        /// </summary>
        public System.IAsyncResult BeginGetStandardReportsForUser(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStandardReportsForUser", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Completes the per-user listing.
        /// </summary>
        public ZenlaDex.Clinical.Data.StandardReport[] EndGetStandardReportsForUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.StandardReport[])(results[0]));
        }

        /// <summary>
        /// The int key is boxed into the object array and serialized as an integer element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStandardReportByKey", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.StandardReport GetStandardReportByKey(int key) {
            // Single boxed key; the server's reply decides whether a report exists for it.
            object[] results = this.Invoke("GetStandardReportByKey", new object[] {
                        key});
            return ((ZenlaDex.Clinical.Data.StandardReport)(results[0]));
        }

        /// <summary>
        /// Async start of the lookup by key.
        /// </summary>
        public System.IAsyncResult BeginGetStandardReportByKey(int key, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStandardReportByKey", new object[] {
                        key}, callback, asyncState);
        }

        /// <summary>
        /// Returns the single StandardReport found for the key.
        /// </summary>
        public ZenlaDex.Clinical.Data.StandardReport EndGetStandardReportByKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.StandardReport)(results[0]));
        }

        /// <summary>
        /// Combines an integer user key with a standard text code to select one report.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStandardReportByUserAndCode", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.StandardReport GetStandardReportByUserAndCode(int userkey, string standardtextcode) {
            // Order userkey then standardtextcode must match the parameter list above.
            object[] results = this.Invoke("GetStandardReportByUserAndCode", new object[] {
                        userkey,
                        standardtextcode});
            return ((ZenlaDex.Clinical.Data.StandardReport)(results[0]));
        }

        /// <summary>
        /// Async start of the lookup by user and code.
        /// </summary>
        public System.IAsyncResult BeginGetStandardReportByUserAndCode(int userkey, string standardtextcode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStandardReportByUserAndCode", new object[] {
                        userkey,
                        standardtextcode}, callback, asyncState);
        }

        /// <summary>
        /// Completes the lookup and returns its StandardReport.
        /// </summary>
        public ZenlaDex.Clinical.Data.StandardReport EndGetStandardReportByUserAndCode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.StandardReport)(results[0]));
        }

        /// <summary>
        /// Sends all keys in one request and returns the server's single bool; no per-key outcome
        /// is available from this call.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteStandardReports", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteStandardReports(int[] keys) {
            // The int array goes as one argument; an empty array is passed along as is.
            object[] results = this.Invoke("DeleteStandardReports", new object[] {
                        keys});
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Async start of the batch delete.
        /// </summary>
        public System.IAsyncResult BeginDeleteStandardReports(int[] keys, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteStandardReports", new object[] {
                        keys}, callback, asyncState);
        }

        /// <summary>
        /// Slot 0 carries the bool result; the cast throws if it is missing or not a bool.
        /// </summary>
        public bool EndDeleteStandardReports(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Sends a whole StandardReport and returns an int from the server, read from slot 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SaveStandardReport", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveStandardReport(ZenlaDex.Clinical.Data.StandardReport standardReport) {
            // The report object is serialized as it is at call time; later changes to it are not
            // sent.
            object[] results = this.Invoke("SaveStandardReport", new object[] {
                        standardReport});
            return ((int)(results[0]));
        }

        /// <summary>
        /// Async start of the save; the report is serialized when the request is built.
        /// </summary>
        public System.IAsyncResult BeginSaveStandardReport(ZenlaDex.Clinical.Data.StandardReport standardReport, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveStandardReport", new object[] {
                        standardReport}, callback, asyncState);
        }

        /// <summary>
        /// Returns the int produced by the save.
        /// </summary>
        public int EndSaveStandardReport(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }

        /// <summary>
        /// No argument is sent; the reply is one SpeechInteractive object.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetSpeechSettingsForCurrentUser", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.SpeechInteractive GetSpeechSettingsForCurrentUser() {
            object[] results = this.Invoke("GetSpeechSettingsForCurrentUser", new object[0]);
            return ((ZenlaDex.Clinical.Data.SpeechInteractive)(results[0]));
        }

        /// <summary>
        /// Async start of the speech settings query.
        /// </summary>
        public System.IAsyncResult BeginGetSpeechSettingsForCurrentUser(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSpeechSettingsForCurrentUser", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Completes the speech settings query.
        /// </summary>
        public ZenlaDex.Clinical.Data.SpeechInteractive EndGetSpeechSettingsForCurrentUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.SpeechInteractive)(results[0]));
        }

        /// <summary>
        /// A void operation: the service returns nothing, so the reply array is discarded.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SetVorLevel", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetVorLevel(int vorlevel) {
            // The result of Invoke is ignored; only a thrown exception tells the caller that the
            // call failed.
            this.Invoke("SetVorLevel", new object[] {
                        vorlevel});
        }

        /// <summary>
        /// Async start; completion must still be collected through EndSetVorLevel.
        /// </summary>
        public System.IAsyncResult BeginSetVorLevel(int vorlevel, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetVorLevel", new object[] {
                        vorlevel}, callback, asyncState);
        }

        /// <summary>
        /// Calls EndInvoke only to finish the call and surface any error, as there is no value to
        /// return.
        /// </summary>
        public void EndSetVorLevel(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Grammars are selected by one language ID string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetInteractiveGrammarsForLanguage", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.IAGrammar[] GetInteractiveGrammarsForLanguage(string LanguageID) {
            // The language ID is the only argument.
            object[] results = this.Invoke("GetInteractiveGrammarsForLanguage", new object[] {
                        LanguageID});
            return ((ZenlaDex.Clinical.Data.IAGrammar[])(results[0]));
        }

        /// <summary>
        /// Async start of the per-language grammar query.
        /// </summary>
        public System.IAsyncResult BeginGetInteractiveGrammarsForLanguage(string LanguageID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetInteractiveGrammarsForLanguage", new object[] {
                        LanguageID}, callback, asyncState);
        }

        /// <summary>
        /// Completes the per-language grammar query.
        /// </summary>
        public ZenlaDex.Clinical.Data.IAGrammar[] EndGetInteractiveGrammarsForLanguage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.IAGrammar[])(results[0]));
        }

        /// <summary>
        /// Same return type as the per-language query but with no filter argument.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetInteractiveAllGrammars", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.IAGrammar[] GetInteractiveAllGrammars() {
            object[] results = this.Invoke("GetInteractiveAllGrammars", new object[0]);
            return ((ZenlaDex.Clinical.Data.IAGrammar[])(results[0]));
        }

        /// <summary>
        /// Async start of the full grammar query.
        /// </summary>
        public System.IAsyncResult BeginGetInteractiveAllGrammars(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetInteractiveAllGrammars", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Completes the full grammar query.
        /// </summary>
        public ZenlaDex.Clinical.Data.IAGrammar[] EndGetInteractiveAllGrammars(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.IAGrammar[])(results[0]));
        }

        /// <summary>
        /// Returns a bool plus three out values from one reply: slot 0 is the bool, slot 1 the
        /// templates, slot 2 the template types, slot 3 the three-level int jagged array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetTemplatesAndTypes", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetTemplatesAndTypes(string DepartmentCode, out ZenlaDex.Clinical.Data.Report.ReportTemplate[] templates, out ZenlaDex.Clinical.Data.Report.ReportTemplateType[] templateTypes, out int[][][] allLinks) {
            // Only the department code is sent; the out parameters are filled purely from the
            // reply.
            object[] results = this.Invoke("GetTemplatesAndTypes", new object[] {
                        DepartmentCode});
            // The out values are assigned before the return value is read, so every out is set
            // whenever the casts succeed.
            templates = ((ZenlaDex.Clinical.Data.Report.ReportTemplate[])(results[1]));
            templateTypes = ((ZenlaDex.Clinical.Data.Report.ReportTemplateType[])(results[2]));
            allLinks = ((int[][][])(results[3]));
            return ((bool)(results[0]));
        }

        /// <summary>
        /// The async start takes only the input argument; the out values are delivered through
        /// EndGetTemplatesAndTypes.
        /// </summary>
        public System.IAsyncResult BeginGetTemplatesAndTypes(string DepartmentCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTemplatesAndTypes", new object[] {
                        DepartmentCode}, callback, asyncState);
        }

        /// <summary>
        /// Reads the same four slots in the same order as the blocking form.
        /// </summary>
        public bool EndGetTemplatesAndTypes(System.IAsyncResult asyncResult, string DepartmentCode, out ZenlaDex.Clinical.Data.Report.ReportTemplate[] templates, out ZenlaDex.Clinical.Data.Report.ReportTemplateType[] templateTypes, out int[][][] allLinks) {
            object[] results = this.EndInvoke(asyncResult);
            templates = ((ZenlaDex.Clinical.Data.Report.ReportTemplate[])(results[1]));
            templateTypes = ((ZenlaDex.Clinical.Data.Report.ReportTemplateType[])(results[2]));
            allLinks = ((int[][][])(results[3]));
            return ((bool)(results[0]));
        }
       
        /// <summary>
        /// Same reply layout as GetTemplatesAndTypes, slots 0 to 3, but the request also carries a
        /// TemplateType value before the department code.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetTemplatesForTemplateType", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetTemplatesForTemplateType(ZenlaDex.Clinical.Data.Report.TemplateType templateType, string DepartmentCode, out ZenlaDex.Clinical.Data.Report.ReportTemplate[] templates, out ZenlaDex.Clinical.Data.Report.ReportTemplateType[] templateTypes, out int[][][] allLinks) {
            // The TemplateType enum is boxed and serialized with the department code, in that
            // order.
            object[] results = this.Invoke(methodNameGetTemplatesForTemplateType, new object[] {
                        templateType,
                        DepartmentCode});
            // Slots 1 to 3 go to templates, templateTypes and allLinks, and slot 3 is a jagged
            // array three levels deep.
            templates = ((ZenlaDex.Clinical.Data.Report.ReportTemplate[])(results[1]));
            templateTypes = ((ZenlaDex.Clinical.Data.Report.ReportTemplateType[])(results[2]));
            allLinks = ((int[][][])(results[3]));
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Async start with the same two arguments and the shared name constant.
        /// </summary>
        public System.IAsyncResult BeginGetTemplatesForTemplateType(ZenlaDex.Clinical.Data.Report.TemplateType templateType, string DepartmentCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke(methodNameGetTemplatesForTemplateType, new object[] {
                        templateType,
                        DepartmentCode}, callback, asyncState);
        }

        /// <summary>
        /// Assigns the three out values from slots 1 to 3 and returns slot 0.
        /// </summary>
        public bool EndGetTemplatesForTemplateType(System.IAsyncResult asyncResult, ZenlaDex.Clinical.Data.Report.TemplateType templateType, string DepartmentCode, out ZenlaDex.Clinical.Data.Report.ReportTemplate[] templates, out ZenlaDex.Clinical.Data.Report.ReportTemplateType[] templateTypes, out int[][][] allLinks) {
            object[] results = this.EndInvoke(asyncResult);
            templates = ((ZenlaDex.Clinical.Data.Report.ReportTemplate[])(results[1]));
            templateTypes = ((ZenlaDex.Clinical.Data.Report.ReportTemplateType[])(results[2]));
            allLinks = ((int[][][])(results[3]));
            return ((bool)(results[0]));
        }
       
        /// <summary>
        /// Sends nothing and unpacks five reply slots: slot 0 the bool result, slot 1 author, slot
        /// 2 IsResident, slot 3 DepartmentCodes and slot 4 proxyFromList.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetUserAsAuthor", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetUserAsAuthor(out ZenlaDex.Clinical.Data.PersonInfoType author, out bool IsResident, out string[] DepartmentCodes, out int[] proxyFromList) {
            // Empty argument array; all data comes back through the reply.
            object[] results = this.Invoke("GetUserAsAuthor", new object[0]);
            author = ((ZenlaDex.Clinical.Data.PersonInfoType)(results[1]));
            // IsResident is a value type, so its cast requires slot 2 to hold a bool.
            IsResident = ((bool)(results[2]));
            DepartmentCodes = ((string[])(results[3]));
            proxyFromList = ((int[])(results[4]));
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Async start; the four outs are collected by EndGetUserAsAuthor.
        /// </summary>
        public System.IAsyncResult BeginGetUserAsAuthor(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserAsAuthor", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Unpacks the same five slots as the blocking form, in the same order.
        /// </summary>
        public bool EndGetUserAsAuthor(System.IAsyncResult asyncResult, out ZenlaDex.Clinical.Data.PersonInfoType author, out bool IsResident, out string[] DepartmentCodes, out int[] proxyFromList) {
            object[] results = this.EndInvoke(asyncResult);
            author = ((ZenlaDex.Clinical.Data.PersonInfoType)(results[1]));
            IsResident = ((bool)(results[2]));
            DepartmentCodes = ((string[])(results[3]));
            proxyFromList = ((int[])(results[4]));
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Returns a bool and an array of reviewers for one department code: slot 0 is the bool,
        /// slot 1 the array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetReviewers", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetReviewers(string DepartmentCode, out ZenlaDex.Clinical.Data.PersonInfoType[] reviewers) {
            object[] results = this.Invoke("GetReviewers", new object[] {
                        DepartmentCode});
            // The reviewer array is taken from slot 1 before the bool from slot 0 is returned.
            reviewers = ((ZenlaDex.Clinical.Data.PersonInfoType[])(results[1]));
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Async start of the reviewer lookup.
        /// </summary>
        public System.IAsyncResult BeginGetReviewers(string DepartmentCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetReviewers", new object[] {
                        DepartmentCode}, callback, asyncState);
        }

        /// <summary>
        /// Fills reviewers from slot 1 and returns slot 0.
        /// </summary>
        public bool EndGetReviewers(System.IAsyncResult asyncResult, out ZenlaDex.Clinical.Data.PersonInfoType[] reviewers) {
            object[] results = this.EndInvoke(asyncResult);
            reviewers = ((ZenlaDex.Clinical.Data.PersonInfoType[])(results[1]));
            return ((bool)(results[0]));
        }
               
        /// <summary>
        /// The reply is cast to a generic List rather than an array, so slot 0 must deserialize as
        /// that list type.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAbnormalFlags", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Collections.Generic.List<ZenlaDex.Clinical.Data.Report.AbnormalFlag> GetAbnormalFlags() {
            object[] results = this.Invoke("GetAbnormalFlags", new object[0]);
            return ((System.Collections.Generic.List<ZenlaDex.Clinical.Data.Report.AbnormalFlag>)(results[0]));
        }

        /// <summary>
        /// Async start of the abnormal-flag query.
        /// </summary>
        public System.IAsyncResult BeginGetAbnormalFlags(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAbnormalFlags", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Completes the query and returns the list from slot 0.
        /// </summary>
        public System.Collections.Generic.List<ZenlaDex.Clinical.Data.Report.AbnormalFlag> EndGetAbnormalFlags(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Collections.Generic.List<ZenlaDex.Clinical.Data.Report.AbnormalFlag>)(results[0]));
        }
               
        /// <summary>
        /// Sends no argument and returns one bool from slot 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/IsUserActiveInHospital", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsUserActiveInHospital() {
            object[] results = this.Invoke("IsUserActiveInHospital", new object[0]);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Async start of the same check.
        /// </summary>
        public System.IAsyncResult BeginIsUserActiveInHospital(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsUserActiveInHospital", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Returns the bool from the completed call.
        /// </summary>
        public bool EndIsUserActiveInHospital(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sends a request key and returns a bool, with StudyReportInfo entries delivered through
        /// the out parameter from slot 1.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetProceduresForServiceRequest", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetProceduresForServiceRequest(int requestKey, out ZenlaDex.Clinical.Data.StudyReportInfo[] StudyReportInfos) {
            // The int key is the only argument.
            object[] results = this.Invoke("GetProceduresForServiceRequest", new object[] {
                        requestKey});
            StudyReportInfos = ((ZenlaDex.Clinical.Data.StudyReportInfo[])(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Async start; the infos are collected through EndGetProceduresForServiceRequest.
        /// </summary>
        public System.IAsyncResult BeginGetProceduresForServiceRequest(int requestKey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProceduresForServiceRequest", new object[] {
                        requestKey}, callback, asyncState);
        }
        
        /// <summary>
        /// The out parameter is named Procedures here but is filled from the same slot 1 as
        /// StudyReportInfos in the blocking form.
        /// </summary>
        public bool EndGetProceduresForServiceRequest(System.IAsyncResult asyncResult, out ZenlaDex.Clinical.Data.StudyReportInfo[] Procedures) {
            object[] results = this.EndInvoke(asyncResult);
            Procedures = ((ZenlaDex.Clinical.Data.StudyReportInfo[])(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sends the studies and the list of properties to apply together, and returns one bool for
        /// the whole batch.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateStudiesPartially", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateStudiesPartially(ZenlaDex.Clinical.Data.StudyInfo[] Studies, ZenlaDex.Clinical.Data.StudyProperty[] UpdatedProperties) {
            // Studies must come before UpdatedProperties, in the same order as the parameters
            // above.
            object[] results = this.Invoke("UpdateStudiesPartially", new object[] {
                        Studies,
                        UpdatedProperties});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Async start of the batch update.
        /// </summary>
        public System.IAsyncResult BeginUpdateStudiesPartially(ZenlaDex.Clinical.Data.StudyInfo[] Studies, ZenlaDex.Clinical.Data.StudyProperty[] UpdatedProperties, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateStudiesPartially", new object[] {
                        Studies,
                        UpdatedProperties}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the single bool from the completed update.
        /// </summary>
        public bool EndUpdateStudiesPartially(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
                
        /// <summary>
        /// Sends a status code and a type string and returns one name string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStatusName", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetStatusName(string StatusCode, string Type) {
            // Order StatusCode then Type must match the parameter list above.
            object[] results = this.Invoke("GetStatusName", new object[] {
                        StatusCode,
                        Type});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Async start of the status-name lookup.
        /// </summary>
        public System.IAsyncResult BeginGetStatusName(string StatusCode, string Type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStatusName", new object[] {
                        StatusCode,
                        Type}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the name string from slot 0.
        /// </summary>
        public string EndGetStatusName(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
       
        /// <summary>
        /// Void operation with no arguments; success is signalled only by the absence of an
        /// exception.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/ClearParameterCache", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ClearParameterCache() {
            // The reply array is discarded because the operation declares no return value.
            this.Invoke(methodNameClearParameterCache, new object[0]);
        }

        /// <summary>
        /// Async start using the shared name constant.
        /// </summary>
        public System.IAsyncResult BeginClearParameterCache(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke(methodNameClearParameterCache, new object[0], callback, asyncState);
        }

        /// <summary>
        /// Finishes the call so that any error raised by the server reaches the caller.
        /// </summary>
        public void EndClearParameterCache(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Returns a bool in slot 0 and an IADataLists object in slot 1 through the out parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetInteractiveDataLists", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetInteractiveDataLists(out ZenlaDex.Clinical.Data.IADataLists IAListItems) {
            // Nothing is sent; both results come from the reply.
            object[] results = this.Invoke("GetInteractiveDataLists", new object[0]);
            IAListItems = ((ZenlaDex.Clinical.Data.IADataLists)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Async start of the data-list query.
        /// </summary>
        public System.IAsyncResult BeginGetInteractiveDataLists(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetInteractiveDataLists", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Same slot mapping as the blocking form: slot 1 to the out parameter, slot 0 returned.
        /// </summary>
        public bool EndGetInteractiveDataLists(System.IAsyncResult asyncResult, out ZenlaDex.Clinical.Data.IADataLists IAListItems) {
            object[] results = this.EndInvoke(asyncResult);
            IAListItems = ((ZenlaDex.Clinical.Data.IADataLists)(results[1]));
            return ((bool)(results[0]));
        }
       
        /// <summary>
        /// Returns a bool in slot 0 and an IANavigationCommandList in slot 1 through the out
        /// parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPrefixSuffixList", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetPrefixSuffixList(out ZenlaDex.Clinical.Data.IANavigationCommandList iaNavigationCommandList) {
            // Empty request; both values are read from the reply.
            object[] results = this.Invoke("GetPrefixSuffixList", new object[0]);
            iaNavigationCommandList = ((ZenlaDex.Clinical.Data.IANavigationCommandList)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Async start of the prefix and suffix query.
        /// </summary>
        public System.IAsyncResult BeginGetPrefixSuffixList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPrefixSuffixList", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Assigns slot 1 to the out parameter and returns slot 0.
        /// </summary>
        public bool EndGetPrefixSuffixList(System.IAsyncResult asyncResult, out ZenlaDex.Clinical.Data.IANavigationCommandList iaNavigationCommandList) {
            object[] results = this.EndInvoke(asyncResult);
            iaNavigationCommandList = ((ZenlaDex.Clinical.Data.IANavigationCommandList)(results[1]));
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Sends two integer keys and two strings and returns one string; the format of
        /// extraParameters and fields is defined by the service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAutoTexts", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAutoTexts(int patientKey, int reportKey, string extraParameters, string fields) {
            // Argument order patientKey, reportKey, extraParameters, fields must match the
            // parameter list; the two ints are boxed.
            object[] results = this.Invoke(MethodNameGetAutoTexts, new object[] {
                        patientKey,
                        reportKey,
                        extraParameters,
                        fields});
            return ((string)(results[0]));
        }

        /// <summary>
        /// Async start with the same four arguments in the same order.
        /// </summary>
        public System.IAsyncResult BeginGetAutoTexts(int patientKey, int reportKey, string extraParameters, string fields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke(MethodNameGetAutoTexts, new object[] {
                        patientKey,
                        reportKey,
                        extraParameters,
                        fields}, callback, asyncState);
        }

        /// <summary>
        /// Returns the auto-text string from slot 0.
        /// </summary>
        public string EndGetAutoTexts(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Sends no argument and returns one string from slot 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAtextgenVersion", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAtextgenVersion() {
            // Empty argument array with the version operation's name constant.
            object[] results = this.Invoke(MethodNameGetAtextgenVersion, new object[0]);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Builds the request with an empty argument array, as the blocking form does, plus the
        /// callback and state.
        /// </summary>
        public System.IAsyncResult BeginGetAtextgenVersion(int patientKey, int reportKey, string extraParameters, string fields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke(MethodNameGetAtextgenVersion, new object[0], callback, asyncState);
        }

        /// <summary>
        /// Returns the version string from the completed call.
        /// </summary>
        public string EndGetAtextgenVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}

/*
 * Exposes remote report, dictation, exam-lock and background-reporting operations as typed calls
 * over SOAP document/literal messages. Each operation is a synchronous method marked with
 * SoapDocumentMethod that packs its arguments in declaration order into an object array for the
 * inherited Invoke and casts the first returned element. Each also has a Begin/End pair that sends
 * the same array through BeginInvoke and decodes the reply in EndInvoke. The name string in every
 * invoke call ties the wrapper to the attribute and parameter names of the synchronous method with
 * that name, so the async pairs need no attribute. The class holds no fields, and the ticket
 * source goes only to the HealthCheckedProxy base.
 */
namespace ZenlaDex.Ris.Web.Services.Proxy {
    using System;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using ZenlaDex.Clinical.Data;
    using ZenlaDex.Clinical.Data.Report;
    using ZenlaDex.User.Security.Web.Services.Proxy;
    using ZenlaDex.User.Security;
    using ZenlaDex.Clinical.Web.Services.Proxy;
    
    
    /// <summary>
    /// The debugger steps over every member of this class instead of entering the SOAP plumbing, so
    /// breakpoints set inside these wrappers are not reached by stepping.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WorklistWebServiceSoap", Namespace="http://www.medsoft.example/hc")]
    public class SignoffService : HealthCheckedProxy {
        /// <summary>
        /// The ticket source is only handed to the base class. This class itself keeps no state
        /// between calls.
        /// </summary>
        public SignoffService(ITicketSource ticketSource)
                : base(ticketSource) {
        }

        /// <summary>
        /// With the Wrapped parameter style, each parameter name becomes an XML element name inside
        /// the request. Renaming ReportUID, workstation or application, even only in case, changes
        /// the message the service receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/LockReports", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] LockReports(string[] ReportUID, string workstation, string application) {
            // The string passed to Invoke must equal the name of the method carrying the
            // SoapDocumentMethod attribute. The proxy uses it to find the action and namespaces,
            // so a mismatch fails at run time, not at compile time.
            object[] results = this.Invoke("LockReports", new object[] {
                        ReportUID,
                        workstation,
                        application});
            // For a method that returns a value, the value comes back as the first element of the
            // results array. The cast throws InvalidCastException if the service returns a
            // different type.
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// This reuses the attribute of the synchronous LockReports through the method-name string,
        /// so it needs no attribute of its own. The call is only sent here; any result or fault is
        /// seen in EndLockReports.
        /// </summary>
        public System.IAsyncResult BeginLockReports(string[] ReportUID, string workstation, string application, System.AsyncCallback callback, object asyncState) {
            // BeginInvoke returns at once with an IAsyncResult. The callback, which may be null,
            // runs when the call completes, and asyncState comes back as IAsyncResult.AsyncState
            // so one shared callback can tell calls apart. Element names come from the synchronous
            // LockReports, so the order here must match its parameters: ReportUID, workstation,
            // application.
            return this.BeginInvoke("LockReports", new object[] {
                        ReportUID,
                        workstation,
                        application}, callback, asyncState);
        }
        
        /// <summary>
        /// Pass the IAsyncResult returned by BeginLockReports. EndInvoke blocks until the response
        /// arrives and rethrows a SOAP fault from the server as an exception here, not in the Begin
        /// call.
        /// </summary>
        public string[] EndLockReports(System.IAsyncResult asyncResult) {
            // EndInvoke decodes the reply according to the web method that started the call, so
            // only an IAsyncResult from BeginLockReports yields the string array expected below.
            object[] results = this.EndInvoke(asyncResult);
            // Casting a null reference to string[] does not throw, so if the reply holds no array
            // the caller gets null rather than an empty array and must test for both.
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// The request carries only the report UIDs. Unlike LockReports, no workstation or
        /// application is sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/UnlockReports", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] UnlockReports(string[] ReportUID) {
            // The reply is returned exactly as the service sends it. This method neither checks
            // nor filters its entries.
            object[] results = this.Invoke("UnlockReports", new object[] {
                        ReportUID});
            // Example: UIDs {"u1","u2"} go out as one ReportUID element with two string children.
            // The reply array can have any length, zero included, and is not matched to those
            // entries here.
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// Sends the same one-element argument array as UnlockReports without blocking.
        /// EndUnlockReports must receive the returned IAsyncResult to obtain the reply or to see a
        /// SOAP fault.
        /// </summary>
        public System.IAsyncResult BeginUnlockReports(string[] ReportUID, System.AsyncCallback callback, object asyncState) {
            // The initializer builds an object array of length one whose only entry is the whole
            // UID array, so the UIDs are not spread into separate arguments.
            return this.BeginInvoke("UnlockReports", new object[] {
                        ReportUID}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call begun by BeginUnlockReports. If it is called from the callback passed
        /// to the Begin method, the reply is already there when EndInvoke runs.
        /// </summary>
        public string[] EndUnlockReports(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// ReportUID and RejectionRemark are sent as two separate arrays. Nothing in this method
        /// checks that their lengths match or pairs the entries; any pairing is left to the
        /// service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/RejectReports", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] RejectReports(string[] ReportUID, string[] RejectionRemark) {
            // The two arrays are placed side by side in the argument array. Example: UIDs
            // {"a","b"} with remarks {"r1"} are sent as two UID children and one remark child, and
            // no error is raised here.
            object[] results = this.Invoke("RejectReports", new object[] {
                        ReportUID,
                        RejectionRemark});
            // The string array the service returns is handed back as is. Nothing here lines its
            // entries up with the UIDs or remarks that were sent.
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// Starts RejectReports without blocking. The UID array must come before the remark array,
        /// matching the synchronous method, because the position decides which element each array
        /// is written as.
        /// </summary>
        public System.IAsyncResult BeginRejectReports(string[] ReportUID, string[] RejectionRemark, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RejectReports", new object[] {
                        ReportUID,
                        RejectionRemark}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginRejectReports and returns the service's string array, or null if the
        /// reply has none.
        /// </summary>
        public string[] EndRejectReports(System.IAsyncResult asyncResult) {
            // EndInvoke needs the exact IAsyncResult from BeginRejectReports, because a result
            // from another call on this proxy is decoded as that call's method instead.
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// Sign-off takes only UIDs. Any lock the caller holds is not passed along, so locking must
        /// be handled through LockReports or the lock methods below.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/SignoffReports", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] SignoffReports(string[] ReportUID) {
            // The wrapped request is a SignoffReports element in the service namespace holding one
            // ReportUID element. It is sent with the SOAP action taken from the attribute above.
            object[] results = this.Invoke("SignoffReports", new object[] {
                        ReportUID});
            // The cast to string[] leaves a null reply as null, which stays distinct from an empty
            // reply array of length zero.
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// Starts SignoffReports without blocking. Any SOAP fault for the sign-off is raised only
        /// later, from EndSignoffReports.
        /// </summary>
        public System.IAsyncResult BeginSignoffReports(string[] ReportUID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SignoffReports", new object[] {
                        ReportUID}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginSignoffReports. As with the synchronous call, the returned string array
        /// is whatever the service sent back, possibly null.
        /// </summary>
        public string[] EndSignoffReports(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// This takes a user ID rather than report UIDs, so one call covers every report the
        /// service links to that user.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/UnlockAllReports", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] UnlockAllReports(string UserID) {
            // The single user ID string is the whole request, placed in one UserID element. No
            // check for a null or empty ID is made before sending.
            object[] results = this.Invoke("UnlockAllReports", new object[] {
                        UserID});
            // The returned array comes from the service as is, and nothing here relates its length
            // to the user ID that was sent.
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// Async form of UnlockAllReports, whose argument array holds only the user ID.
        /// </summary>
        public System.IAsyncResult BeginUnlockAllReports(string UserID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnlockAllReports", new object[] {
                        UserID}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginUnlockAllReports. The reply is cast to string[] just like the synchronous
        /// form, so a different payload type throws here rather than in the Begin call.
        /// </summary>
        public string[] EndUnlockAllReports(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// Sends the listed report UIDs to the UndoRejection web method and returns the service's
        /// string array unchanged. Like the other UID-array methods it makes no local check on the
        /// array, so a null or empty array goes out as given.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/UndoRejection", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] UndoRejection(string[] ReportUID) {
            // The request has the same shape as the first argument of RejectReports, a single
            // ReportUID element, but no remark array goes with the UIDs here.
            object[] results = this.Invoke("UndoRejection", new object[] {
                        ReportUID});
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// Starts UndoRejection without blocking. Pair it with EndUndoRejection, since a SOAP fault
        /// from the service is raised only there.
        /// </summary>
        public System.IAsyncResult BeginUndoRejection(string[] ReportUID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UndoRejection", new object[] {
                        ReportUID}, callback, asyncState);
        }
        
        public string[] EndUndoRejection(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// Sends the listed report UIDs to UndoSignoff under the action named in this attribute.
        /// Apart from that action and the method name, the request has the same shape as
        /// UndoRejection and SignoffReports, so picking the wrong one of these methods still
        /// compiles and sends a well-formed request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/UndoSignoff", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] UndoSignoff(string[] ReportUID) {
            object[] results = this.Invoke("UndoSignoff", new object[] {
                        ReportUID});
            // This is the same one-argument reply handling as UndoRejection, but the request was
            // sent with the UndoSignoff action.
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// Starts UndoSignoff without blocking. asyncState is not sent to the service and is only
        /// handed back through the IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginUndoSignoff(string[] ReportUID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UndoSignoff", new object[] {
                        ReportUID}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginUndoSignoff and returns the decoded string array unchanged.
        /// </summary>
        public string[] EndUndoSignoff(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// The result is an enum, so unboxing a null or missing value throws instead of falling
        /// back to a default mode.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/GetAllowedSignoffMode", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ValidationMode GetAllowedSignoffMode() {
            // An empty argument array still sends the wrapped request element, just with no
            // children.
            object[] results = this.Invoke("GetAllowedSignoffMode", new object[0]);
            // The cast unboxes the decoded value, so the reply must carry a ValidationMode, and
            // any other boxed type throws InvalidCastException.
            return ((ValidationMode)(results[0]));
        }
        
        /// <summary>
        /// Starts GetAllowedSignoffMode without blocking. The empty argument array is still
        /// required, because BeginInvoke matches it against the zero parameters of the synchronous
        /// method.
        /// </summary>
        public System.IAsyncResult BeginGetAllowedSignoffMode(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllowedSignoffMode", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginGetAllowedSignoffMode. The same unboxing as in the synchronous method
        /// applies, so a missing value throws here.
        /// </summary>
        public ValidationMode EndGetAllowedSignoffMode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ValidationMode)(results[0]));
        }

        /// <summary>
        /// The Obsolete attribute makes every direct caller of this method raise a compiler
        /// warning. The attribute shown above it still keeps the web method callable.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/InitiateSignoff", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [Obsolete("This web method is obsolete and not being called any more.")]
        public ValidationRestrictionReason InitiateSignoff(string ReportUID) {
            // The single UID string is sent as the only child of the InitiateSignoff request
            // element.
            object[] results = this.Invoke("InitiateSignoff", new object[] {
                        ReportUID});
            // This unboxes an enum value, so a missing result throws rather than returning a
            // default reason.
            return ((ValidationRestrictionReason)(results[0]));
        }
        
        /// <summary>
        /// Unlike InitiateSignoff, this Begin method and its End partner carry no Obsolete
        /// attribute. Calls through them compile without the warning and still reach the same web
        /// method.
        /// </summary>
        public System.IAsyncResult BeginInitiateSignoff(string ReportUID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("InitiateSignoff", new object[] {
                        ReportUID}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginInitiateSignoff and unboxes the result as a ValidationRestrictionReason.
        /// </summary>
        public ValidationRestrictionReason EndInitiateSignoff(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ValidationRestrictionReason)(results[0]));
        }
        
        /// <summary>
        /// The workstation and application travel with the UID, so the answer can depend on who is
        /// asking, not only on the report.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/IsReportLocked", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsReportLocked(string reportUid, string workstation, string application) {
            // The three strings are sent in the order reportUid, workstation, application. Passing
            // workstation and application the other way round compiles but asks the service about
            // a different caller.
            object[] results = this.Invoke("IsReportLocked", new object[] {
                        reportUid,
                        workstation,
                        application});
            // Unboxing to bool throws NullReferenceException if the response has no value.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Starts IsReportLocked without blocking. Element names for the three strings come from
        /// the parameters of the synchronous IsReportLocked.
        /// </summary>
        public System.IAsyncResult BeginIsReportLocked(string reportUid, string workstation, string application, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsReportLocked", new object[] {
                        reportUid,
                        workstation,
                        application}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginIsReportLocked. The bool is unboxed from the decoded reply, so the value
        /// is exactly what the service sent, with no local default.
        /// </summary>
        public bool EndIsReportLocked(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The order of the array passed to Invoke must match the parameter order, and with it the
        /// order of elements in the wrapped request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/MakeNewReport", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult MakeNewReport(int[] ExamKeys, ReportDetailsContainer ReportDetails, string Workstation, string Application) {
            // ExamKeys is written as one element with an int child per key. Example: {101, 102}
            // produces two int children, followed by the ReportDetails object and then the two
            // strings.
            object[] results = this.Invoke("MakeNewReport", new object[] {
                        ExamKeys,
                        ReportDetails,
                        Workstation,
                        Application});
            // The returned object is not inspected here, so the caller must read it to learn the
            // outcome.
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts MakeNewReport without blocking. The four arguments are in the same order as in
        /// the synchronous method, and that order decides the element each value is written as.
        /// </summary>
        public System.IAsyncResult BeginMakeNewReport(int[] ExamKeys, ReportDetailsContainer ReportDetails, string Workstation, string Application, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MakeNewReport", new object[] {
                        ExamKeys,
                        ReportDetails,
                        Workstation,
                        Application}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginMakeNewReport and returns the decoded ReportEditResult unchanged.
        /// </summary>
        public ReportEditResult EndMakeNewReport(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Sends one dictation key to the DeleteDictation web method and returns the service's
        /// ReportEditResult. No local check is made on the key, so zero or a negative value is sent
        /// as it is.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/DeleteDictation", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult DeleteDictation(int DictationKey) {
            // The key is boxed into the argument array and serialized as an XML integer.
            object[] results = this.Invoke("DeleteDictation", new object[] {
                        DictationKey});
            // The result is decoded and cast, and the dictation key is not echoed or checked
            // locally.
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts DeleteDictation without blocking. BeginInvoke takes element names from the
        /// synchronous DeleteDictation, so the key is written under that method's parameter name
        /// whatever this parameter is called.
        /// </summary>
        public System.IAsyncResult BeginDeleteDictation(
                    int ReportKey,
                    System.AsyncCallback callback,
                    object asyncState) {
            return this.BeginInvoke("DeleteDictation", new object[] {
                        ReportKey}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginDeleteDictation and casts the decoded reply to ReportEditResult.
        /// </summary>
        public ReportEditResult EndDeleteDictation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }

        /// <summary>
        /// Both keys are sent together in one request, and the result is a single bool rather than
        /// one flag per key.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/IsDictationOrReportLocked", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsDictationOrReportLocked(int dictationKey, int reportKey) {
            // Order matters here: the dictation key is first and the report key second. Example:
            // IsDictationOrReportLocked(12, 40) asks about dictation 12 and report 40, and
            // swapping the two ints compiles but asks about other items.
            object[] results = this.Invoke("IsDictationOrReportLocked", new object[] {
                        dictationKey,
                        reportKey});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Starts IsDictationOrReportLocked without blocking, with the two keys in the same order
        /// as the synchronous method.
        /// </summary>
        public System.IAsyncResult BeginIsDictationOrReportLocked(int dictationKey, int reportKey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsDictationOrReportLocked", new object[] {
                        dictationKey,
                        reportKey}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginIsDictationOrReportLocked and unboxes the single bool reply.
        /// </summary>
        public bool EndIsDictationOrReportLocked(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <summary>
        /// AbortOnReportOrDict is passed through unchanged. How it affects the deletion is decided
        /// entirely by the service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/DeleteReport", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult DeleteReport(int ReportKey, string Workstation, string Application, bool AbortOnReportOrDict) {
            // The four values go out in the order ReportKey, Workstation, Application,
            // AbortOnReportOrDict. The bool is written as true or false in its own element.
            object[] results = this.Invoke("DeleteReport", new object[] {
                        ReportKey,
                        Workstation,
                        Application,
                        AbortOnReportOrDict});
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts DeleteReport without blocking. The deletion happens on the service, so its
        /// outcome is known only once EndDeleteReport returns.
        /// </summary>
        public System.IAsyncResult BeginDeleteReport(int ReportKey, string Workstation, string Application, bool AbortOnReportOrDict, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteReport", new object[] {
                        ReportKey,
                        Workstation,
                        Application,
                        AbortOnReportOrDict}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginDeleteReport and returns the service's ReportEditResult.
        /// </summary>
        public ReportEditResult EndDeleteReport(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// This has thirteen positional arguments, several of them bool or string. Swapping two of
        /// the same type compiles without error but sends the values under the wrong elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/EditReportAndDictation", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult EditReportAndDictation(int ReportKey, string NewReportStatus, int ReviewerKey, ReportDetailsContainerReportBody ReportBody, DictationInfo DictationInfo, string NewDictationStatus, string WorkStation, string Application, string LastChangeDateTime, bool IsPreliminary, bool signOffDictationPutToOutOfSync, bool isCancelExtendedAddendum, string abnormalFlagCode) {
            // LastChangeDateTime is sent as a string, not a DateTime, so the service receives the
            // caller's text exactly as given, in whatever format the caller used.
            object[] results = this.Invoke("EditReportAndDictation", new object[] {
                        ReportKey,
                        NewReportStatus,
                        ReviewerKey,
                        ReportBody,
                        DictationInfo,
                        NewDictationStatus,
                        WorkStation,
                        Application,
                        LastChangeDateTime,
                        IsPreliminary,
                        signOffDictationPutToOutOfSync,
                        isCancelExtendedAddendum,
                        abnormalFlagCode});
            // All thirteen values travel in one request and come back as one ReportEditResult, so
            // there is no separate result here for each part of the edit.
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts EditReportAndDictation without blocking. The thirteen values must keep the
        /// synchronous method's order, and callback and asyncState follow them and are not sent to
        /// the service.
        /// </summary>
        public System.IAsyncResult BeginEditReportAndDictation(
                    int ReportKey,
                    string NewReportStatus,
                    int ReviewerKey,
                    ReportDetailsContainerReportBody ReportBody,
                    DictationInfo DictationInfo,
                    string NewDictationStatus,
                    string WorkStation,
                    string Application,
                    string LastChangeDateTime,
                    bool IsPreliminary,
                    bool signOffDictationPutToOutOfSync,
                    bool isCancelExtendedAddendum,
                    string abnormalFlagCode,
                    System.AsyncCallback callback,
                    object asyncState) {
            // The argument array holds exactly thirteen entries, one for each parameter of the
            // synchronous EditReportAndDictation, in the same positions.
            return this.BeginInvoke("EditReportAndDictation", new object[] {
                        ReportKey,
                        NewReportStatus,
                        ReviewerKey,
                        ReportBody,
                        DictationInfo,
                        NewDictationStatus,
                        WorkStation,
                        Application,
                        LastChangeDateTime,
                        IsPreliminary,
                        signOffDictationPutToOutOfSync,
                        isCancelExtendedAddendum,
                        abnormalFlagCode}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call started by BeginEditReportAndDictation. EndInvoke decodes the reply as
        /// that web method's result, which is then cast to ReportEditResult.
        /// </summary>
        public ReportEditResult EndEditReport(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }

        /// <summary>
        /// This returns void, so the response body is not read. A failure shows up only as an
        /// exception thrown by Invoke.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/SaveReviewer", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveReviewer(int reportKey, int reviewerKey) {
            // The results array is ignored on purpose, since the method has no return value.
            this.Invoke("SaveReviewer", new object[] { reportKey, reviewerKey });                       
        }

        /// <summary>
        /// Starts SaveReviewer without blocking. The report key comes first and the reviewer key
        /// second, and both are sent as XML integers.
        /// </summary>
        public System.IAsyncResult BeginSaveReviewer(int reportKey, int reviewerKey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveReviewer", new object[] { reportKey, reviewerKey }, callback, asyncState);
        }

        /// <summary>
        /// This must still be called for each BeginSaveReviewer, because that is the only place a
        /// server fault is surfaced.
        /// </summary>
        public void EndSaveReviewer(System.IAsyncResult asyncResult) {
            // EndInvoke still waits for the reply and checks it for a SOAP fault, but its result
            // array is dropped.
            this.EndInvoke(asyncResult);
        }


        /// <summary>
        /// ExamKeys is sent in full with each edit, so the array the caller passes is the set the
        /// service receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/EditDictationProperties", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult EditDictationProperties(int DictationKey, int[] ExamKeys, DictationInfo DictationInfo, string WorkStation, string Application, string LastChangeDateTime) {
            // ExamKeys, DictationInfo and the three strings follow the dictation key in this
            // order. LastChangeDateTime goes last and is sent as the caller's text.
            object[] results = this.Invoke("EditDictationProperties", new object[] {
                        DictationKey,
                        ExamKeys,
                        DictationInfo,
                        WorkStation,
                        Application,
                        LastChangeDateTime});
            // The result is cast and returned as is, and the ExamKeys sent are not compared with
            // anything in the reply.
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts EditDictationProperties without blocking. The six values keep the synchronous
        /// order, so each lands in the matching element.
        /// </summary>
        public System.IAsyncResult BeginEditDictationProperties(int DictationKey, int[] ExamKeys, DictationInfo DictationInfo, string WorkStation, string Application, string LastChangeDateTime, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EditDictationProperties", new object[] {
                        DictationKey,
                        ExamKeys,
                        DictationInfo,
                        WorkStation,
                        Application,
                        LastChangeDateTime}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginEditDictationProperties and returns the decoded ReportEditResult.
        /// </summary>
        public ReportEditResult EndEditDictationProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Sends a report key, its exam keys, the report details and three strings to
        /// EditReportProperties. The argument layout mirrors EditDictationProperties, with
        /// ReportDetailsContainer in place of DictationInfo, and the result is returned without
        /// inspection.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/EditReportProperties", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult EditReportProperties(int ReportKey, int[] ExamKeys, ReportDetailsContainer ReportDetails, string WorkStation, string Application, string LastChangeDateTime) {
            // Example: ReportKey 7 with ExamKeys {3} sends a ReportKey element of 7 and an
            // ExamKeys element with one int child of 3, followed by the details and the strings.
            object[] results = this.Invoke("EditReportProperties", new object[] {
                        ReportKey,
                        ExamKeys,
                        ReportDetails,
                        WorkStation,
                        Application,
                        LastChangeDateTime});
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts EditReportProperties without blocking. Callback and asyncState trail the six web
        /// method arguments and stay on the client.
        /// </summary>
        public System.IAsyncResult BeginEditReportProperties(
                    int ReportKey,
                    int[] ExamKeys,
                    ReportDetailsContainer ReportDetails,
                    string WorkStation,
                    string Application,
                    string LastChangeDateTime,
                    System.AsyncCallback callback,
                    object asyncState) {
            return this.BeginInvoke("EditReportProperties", new object[] {
                        ReportKey,
                        ExamKeys,
                        ReportDetails,
                        WorkStation,
                        Application,
                        LastChangeDateTime}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginEditReportProperties and returns the decoded ReportEditResult.
        /// </summary>
        public ReportEditResult EndEditReportProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// The reviewer key and LastChangeDateTime are sent without any local checks.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/ChangeReportReviewer", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult ChangeReportReviewer(int ReportKey, int reviewerKey, string WorkStation, string LastChangeDateTime) {
            // Unlike EditReportProperties, no application string is sent. The request is report
            // key, reviewer key, workstation and change time, in that order.
            object[] results = this.Invoke("ChangeReportReviewer", new object[] {
                        ReportKey,
                        reviewerKey,
                        WorkStation,
                        LastChangeDateTime});
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts ChangeReportReviewer without blocking. The two int keys are adjacent, so swapping
        /// them compiles and changes which value is sent as the reviewer.
        /// </summary>
        public System.IAsyncResult BeginChangeReportReviewer(int ReportKey, int reviewerKey, string WorkStation, string LastChangeDateTime, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ChangeReportReviewer", new object[] {
                        ReportKey,
                        reviewerKey,
                        WorkStation,
                        LastChangeDateTime}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginChangeReportReviewer and returns the decoded ReportEditResult.
        /// </summary>
        public ReportEditResult EndChangeReportReviewer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// The parameters are lower camel case, unlike most methods here. Under the Wrapped style
        /// these names are the element names, so their casing must match what the service expects.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/SaveNewDictation", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult SaveNewDictation(int[] examKeys, 
                                                 DictationInfo dictationInfo, 
                                                 string newStatus, 
                                                 int authorKey, 
                                                 int templateKey, 
                                                 bool isPreliminary, 
                                                 int reviewerKey,
                                                 string abnormalFlagCode) {
            // Eight values are sent in declaration order. Example: examKeys {5, 7}, authorKey 3
            // and templateKey 9 give an examKeys element with two int children, then dictationInfo
            // and newStatus, then 3 and 9 in their own elements. authorKey, templateKey and
            // reviewerKey are all ints, so mixing them up is not caught by the compiler.
            object[] results = this.Invoke("SaveNewDictation", new object[] {
                        examKeys,
                        dictationInfo,
                        newStatus,
                        authorKey,
                        templateKey,
                        isPreliminary,
                        reviewerKey,
                        abnormalFlagCode});
            // All eight values reach the service in one request, and the single ReportEditResult
            // below is the only outcome returned for them.
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts SaveNewDictation without blocking. Element names are taken from the lower camel
        /// case parameters of the synchronous method, not from this one.
        /// </summary>
        public System.IAsyncResult BeginSaveNewDictation(int[] examKeys, DictationInfo dictationInfo, string newStatus, int authorKey, int templateKey, bool isPreliminary, int reviewerKey, string abnormalFlagCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveNewDictation", new object[] {
                        examKeys,
                        dictationInfo,
                        newStatus,
                        authorKey,
                        templateKey,
                        isPreliminary,
                        reviewerKey,
                        abnormalFlagCode}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginSaveNewDictation and returns the decoded ReportEditResult.
        /// </summary>
        public ReportEditResult EndSaveNewDictation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// recogDate is a DateTime and is serialized as an XML dateTime. Most other methods here
        /// take their date as a string instead.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/EditDictation", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult EditDictation(int DictationKey, 
                                              string NewStatus, 
                                              int Priority, 
                                              int Typist, 
                                              DictationBody[] DictationBodies,
                                              bool isPreliminary,
                                              string workstation, 
                                              int reviewerKey,
                                              DictationMode dictMode,
                                              DateTime recogDate,
                                              int waveLength) {
            // The DictationBodies array is sent as one element holding repeated children. A null
            // array and an empty array are serialized differently.
            object[] results = this.Invoke("EditDictation", new object[] {
                        DictationKey,
                        NewStatus,
                        Priority,
                        Typist,
                        DictationBodies,
                        isPreliminary,
                        workstation,
                        reviewerKey,
                        dictMode,
                        recogDate,
                        waveLength});
            // Priority, Typist, reviewerKey and waveLength are all ints, so the order of the
            // eleven entries above is the only thing that keeps each value in its own element.
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts EditDictation without blocking. recogDate is serialized as an XML dateTime: a
        /// DateTime with Kind Local carries an offset and one with Kind Unspecified does not, so
        /// the service may read the same clock time differently.
        /// </summary>
        public System.IAsyncResult BeginEditDictation(int DictationKey, string NewStatus, int Priority, int Typist, DictationBody[] DictationBodies, bool isPreliminary, string workstation, int reviewerKey, DictationMode dictMode, DateTime recogDate, int waveLength, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EditDictation", new object[] {
                        DictationKey,
                        NewStatus,
                        Priority,
                        Typist,
                        DictationBodies,
                        isPreliminary,
                        workstation,
                        reviewerKey,
                        dictMode,
                        recogDate,
                        waveLength}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginEditDictation and returns the decoded ReportEditResult.
        /// </summary>
        public ReportEditResult EndEditDictation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Sends only a dictation key to CancelEditDictation and returns the service's
        /// ReportEditResult. No workstation or change time goes with it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/CancelEditDictation", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult CancelEditDictation(int DictationKey) {
            object[] results = this.Invoke("CancelEditDictation", new object[] {
                        DictationKey});
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts CancelEditDictation without blocking, with the key as the only entry of the
        /// argument array.
        /// </summary>
        public System.IAsyncResult BeginCancelEditDictation(int DictationKey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CancelEditDictation", new object[] {
                        DictationKey}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginCancelEditDictation and returns the decoded ReportEditResult.
        /// </summary>
        public ReportEditResult EndCancelEditDictation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// This returns the bare result code rather than a full ReportEditResult. The value is
        /// unboxed, so a missing result throws.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/MarkDictationImportedForRecognition", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResultCode MarkDictationImportedForRecognition(int DictationKey) {
            // Only the dictation key is sent. This call takes no workstation, so the service
            // receives nothing about which client marked the dictation.
            object[] results = this.Invoke("MarkDictationImportedForRecognition", new object[] {
                        DictationKey});
            return ((ReportEditResultCode)(results[0]));
        }
        
        /// <summary>
        /// Starts MarkDictationImportedForRecognition without blocking. The result code is
        /// available only from the End method.
        /// </summary>
        public System.IAsyncResult BeginMarkDictationImportedForRecognition(int DictationKey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MarkDictationImportedForRecognition", new object[] {
                        DictationKey}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginMarkDictationImportedForRecognition, unboxing the value the same way as
        /// the synchronous method.
        /// </summary>
        public ReportEditResultCode EndMarkDictationImportedForRecognition(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResultCode)(results[0]));
        }
        
        /// <summary>
        /// The bool returned by the service is passed through unchanged.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/SetReportComment", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SetReportComment(int ReportKey, string NewComment) {
            // The key and the new comment text are sent in one request. The comment string goes
            // out as given, with no length or null check here.
            object[] results = this.Invoke("SetReportComment", new object[] { ReportKey, NewComment });
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Starts SetReportComment without blocking. The argument order, key then comment, must
        /// match the synchronous method.
        /// </summary>
        public System.IAsyncResult BeginSetReportComment(int ReportKey, string NewComment, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetReportComment", new object[] { ReportKey, NewComment }, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginSetReportComment and unboxes the bool the service returned.
        /// </summary>
        public bool EndSetReportComment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// LockDictationAndExams and LockReportAndExams share this signature shape but target
        /// different web methods. Passing a report key to the dictation method still compiles.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/LockDictationAndExams", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult LockDictationAndExams(int DictationKey, string WorkStation, string Application, string LastChangeDateTime) {
            // Sends the dictation key, workstation, application and the caller's change time. The
            // ReportEditResult that comes back is the only outcome this method gives.
            object[] results = this.Invoke("LockDictationAndExams", new object[] {
                        DictationKey,
                        WorkStation,
                        Application,
                        LastChangeDateTime});
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts LockDictationAndExams without blocking, with the four arguments in the
        /// synchronous order.
        /// </summary>
        public System.IAsyncResult BeginLockDictationAndExams(int DictationKey, string WorkStation, string Application, string LastChangeDateTime, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LockDictationAndExams", new object[] {
                        DictationKey,
                        WorkStation,
                        Application,
                        LastChangeDateTime}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginLockDictationAndExams and returns the decoded ReportEditResult.
        /// </summary>
        public ReportEditResult EndLockDictationAndExams(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Sends a report key with workstation, application and change time to LockReportAndExams.
        /// Its arguments line up one for one with LockDictationAndExams, so only the method chosen
        /// decides whether the int is sent as a report key or a dictation key.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/LockReportAndExams", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult LockReportAndExams(int ReportKey, string WorkStation, string Application, string LastChangeDateTime) {
            object[] results = this.Invoke("LockReportAndExams", new object[] {
                        ReportKey,
                        WorkStation,
                        Application,
                        LastChangeDateTime});
            // Report and dictation lock calls both return ReportEditResult, so the return type
            // alone does not show which kind of lock a result came from.
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts LockReportAndExams without blocking. Callback and asyncState follow the four web
        /// method arguments and are kept on the client.
        /// </summary>
        public System.IAsyncResult BeginLockReportAndExams(
                    int ReportKey,
                    string WorkStation,
                    string Application,
                    string LastChangeDateTime,
                    System.AsyncCallback callback,
                    object asyncState) {
            return this.BeginInvoke("LockReportAndExams", new object[] {
                        ReportKey,
                        WorkStation,
                        Application,
                        LastChangeDateTime}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginLockReportAndExams and returns the decoded ReportEditResult.
        /// </summary>
        public ReportEditResult EndLockReportAndExams(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Exams are locked for one workstation only. No application name is sent, unlike the
        /// report lock methods.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/LockExamsForDictation", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult LockExamsForDictation(int[] examKeys, string workstation) {
            // The exam keys are written as one element with an int child per key, followed by the
            // workstation string. Example: {11, 12} with workstation "ws1" sends two int children
            // and then ws1.
            object[] results = this.Invoke("LockExamsForDictation", new object[] {
                        examKeys,
                        workstation});
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts LockExamsForDictation without blocking, with the key array and workstation in the
        /// synchronous order.
        /// </summary>
        public System.IAsyncResult BeginLockExamsForDictation(int[] examKeys, string workstation, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LockExamsForDictation", new object[] {
                        examKeys,
                        workstation}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginLockExamsForDictation and returns the decoded ReportEditResult.
        /// </summary>
        public ReportEditResult EndLockExamsForDictation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Sends only the exam key array to UnlockExamsForDictation. Unlike the matching lock call,
        /// no workstation goes with it, so the request does not say which client is releasing the
        /// exams.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/UnlockExamsForDictation", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult UnlockExamsForDictation(int[] examKeys) {
            object[] results = this.Invoke("UnlockExamsForDictation", new object[] {
                        examKeys});
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts UnlockExamsForDictation without blocking, with the key array as the only
        /// argument.
        /// </summary>
        public System.IAsyncResult BeginUnlockExamsForDictation(int[] examKeys, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnlockExamsForDictation", new object[] {
                        examKeys}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginUnlockExamsForDictation and returns the decoded ReportEditResult.
        /// </summary>
        public ReportEditResult EndUnlockExamsForDictation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// The lock state comes back as an AddendumLock object. The caller needs it to track the
        /// addendum lock it now holds.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/LockReportAndAssociatedExamsForAddendum", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AddendumLock LockReportAndAssociatedExamsForAddendum(int ReportKey, string workstation, string application, string lastChangeDateTime, DictationMode dictationMode) {
            // Five values are sent in order: ReportKey, workstation, application,
            // lastChangeDateTime and dictationMode. The change time goes as the caller's text,
            // while dictationMode is written by the serializer from its own type.
            object[] results = this.Invoke("LockReportAndAssociatedExamsForAddendum", new object[] {
                        ReportKey,
                        workstation,
                        application,
                        lastChangeDateTime,
                        dictationMode});
            return ((AddendumLock)(results[0]));
        }
        
        /// <summary>
        /// Starts LockReportAndAssociatedExamsForAddendum without blocking, with the five arguments
        /// in the synchronous order.
        /// </summary>
        public System.IAsyncResult BeginLockReportAndAssociatedExamsForAddendum(int ReportKey, string workstation, string application, string lastChangeDateTime, DictationMode dictationMode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LockReportAndAssociatedExamsForAddendum", new object[] {
                        ReportKey,
                        workstation,
                        application,
                        lastChangeDateTime,
                        dictationMode}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the addendum lock call and returns the decoded AddendumLock.
        /// </summary>
        public AddendumLock EndLockReportAndAssociatedExamsForAddendum(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AddendumLock)(results[0]));
        }
        
        /// <summary>
        /// The workstation, application and dictation mode are sent back to the service when
        /// unlocking.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/UnlockReportAndAssociatedExamsForAddendum", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AddendumLock UnlockReportAndAssociatedExamsForAddendum(int ReportKey, string workStation, string application, DictationMode dictationMode) {
            // No change time is sent on unlock, unlike the lock call. The request is ReportKey,
            // workStation, application and dictationMode, in that order.
            object[] results = this.Invoke("UnlockReportAndAssociatedExamsForAddendum", new object[] {
                        ReportKey,
                        workStation,
                        application,
                        dictationMode});
            return ((AddendumLock)(results[0]));
        }
        
        /// <summary>
        /// Starts UnlockReportAndAssociatedExamsForAddendum without blocking, with the four
        /// arguments in the synchronous order.
        /// </summary>
        public System.IAsyncResult BeginUnlockReportAndAssociatedExamsForAddendum(int ReportKey, string workStation, string application, DictationMode dictationMode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnlockReportAndAssociatedExamsForAddendum", new object[] {
                        ReportKey,
                        workStation,
                        application,
                        dictationMode}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the addendum unlock call and returns the decoded AddendumLock.
        /// </summary>
        public AddendumLock EndUnlockReportAndAssociatedExamsForAddendum(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AddendumLock)(results[0]));
        }
        
        /// <summary>
        /// Fire-and-forget in shape: no result is read. An exception from Invoke is the only sign
        /// of failure.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/UnlockReportsAndExams", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UnlockReportsAndExams(string[] ReportUID) {
            // Each UID in the array becomes a child of one ReportUID element in the request.
            this.Invoke("UnlockReportsAndExams", new object[] {
                        ReportUID});
        }

        /// <summary>
        /// Starts UnlockReportsAndExams without blocking. EndUnlockReportsAndExams must still be
        /// called to learn whether the service raised a SOAP fault.
        /// </summary>
        public System.IAsyncResult BeginUnlockReportsAndExams(string[] ReportUID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnlockReportsAndExams", new object[] {
                        ReportUID}, callback, asyncState);
        }

        /// <summary>
        /// Completes BeginUnlockReportsAndExams. EndInvoke still waits for the reply and checks it,
        /// though no value is read from it.
        /// </summary>
        public void EndUnlockReportsAndExams(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// PreviousStatus is sent so the service has it when it releases the dictation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/UnlockDictationAndExams", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UnlockDictationAndExams(int DictationKey, string PreviousStatus) {
            // The dictation key and PreviousStatus are sent in that order. PreviousStatus goes as
            // the caller's text, with no check against known statuses.
            this.Invoke("UnlockDictationAndExams", new object[] {
                        DictationKey,
                        PreviousStatus});
        }
        
        /// <summary>
        /// Starts UnlockDictationAndExams without blocking. Pair it with EndUnlockDictationAndExam
        /// below.
        /// </summary>
        public System.IAsyncResult BeginUnlockDictationAndExams(int DictationKey, string PreviousStatus, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnlockDictationAndExams", new object[] {
                        DictationKey,
                        PreviousStatus}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call started by BeginUnlockDictationAndExams. Only a SOAP fault surfaces
        /// here, because no value is read.
        /// </summary>
        public void EndUnlockDictationAndExam(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// validationMode, studyUid and examKey are sent in addition to the usual lock arguments,
        /// for the background reporting service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/LockBackgroundReportingServiceReportAndExams", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult LockBackgroundReportingServiceReportAndExams(int ReportKey, string WorkStation, string Application, string LastChangeDateTime, ValidationMode validationMode, string studyUid, int examKey) {
            // Seven values are sent in order. Example: report key 20 and exam key 5 go in the
            // first and last positions, with the three strings, validationMode and studyUid
            // between them. Both keys are ints, so the compiler does not catch them being swapped.
            object[] results = this.Invoke("LockBackgroundReportingServiceReportAndExams", new object[] {
                        ReportKey,
                        WorkStation,
                        Application,
                        LastChangeDateTime,
                        validationMode,
                        studyUid,
                        examKey});
            // The returned ReportEditResult is the only outcome of the background lock, and no
            // separate status for the exam key is returned here.
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts LockBackgroundReportingServiceReportAndExams without blocking. Callback and
        /// asyncState follow the seven web method arguments.
        /// </summary>
        public System.IAsyncResult BeginLockBackgroundReportingServiceReportAndExams(
                    int ReportKey,
                    string WorkStation,
                    string Application,
                    string LastChangeDateTime,
                    ValidationMode validationMode,
                    string studyUid,
                    int examKey,
                    System.AsyncCallback callback,
                    object asyncState) {
            return this.BeginInvoke("LockBackgroundReportingServiceReportAndExams", new object[] {
                        ReportKey,
                        WorkStation,
                        Application,
                        LastChangeDateTime,
                        validationMode,
                        studyUid,
                        examKey}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginLockBackgroundReportingServiceReportAndExams and returns the decoded
        /// ReportEditResult.
        /// </summary>
        public ReportEditResult EndLockBackgroundReportingServiceReportAndExams(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// The returned int array is passed through exactly as the service returns it. This method
        /// does not match it against the keys that were sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/UpdateBackgroundReportingProgress", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] UpdateBackgroundReportingProgress(string workStation, int[] reportKeys, BackgroundReportingProgress newStatus) {
            // The workstation string comes first here, before the keys, unlike the lock methods
            // that lead with a report key. Example: workStation "ws1", reportKeys {4, 8} and one
            // progress value are sent as three elements in that order.
            object[] results = this.Invoke("UpdateBackgroundReportingProgress", new object[] {
                        workStation,
                        reportKeys,
                        newStatus});
            // A reply with no int array casts to null without error, so the caller may receive
            // null rather than an empty array.
            return ((int[])(results[0]));
        }

        /// <summary>
        /// Starts UpdateBackgroundReportingProgress without blocking, with the three arguments in
        /// the synchronous order.
        /// </summary>
        public System.IAsyncResult BeginUpdateBackgroundReportingProgress(string workStation, int[] reportKeys, BackgroundReportingProgress newStatus, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateBackgroundReportingProgress", new object[] {
                        workStation,
                        reportKeys,
                        newStatus}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginUpdateBackgroundReportingProgress and returns the int array as decoded.
        /// </summary>
        public int[] EndUpdateBackgroundReportingProgress(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }

        /// <summary>
        /// This is the single-key form of UpdateBackgroundReportingProgress. It returns a full
        /// status object instead of an int array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/UpdateSingleBackgroundReportingProgress", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BackgroundReportingStatus UpdateSingleBackgroundReportingProgress(string workStation, int reportKey, BackgroundReportingProgress newStatus) {
            // Sends one workstation, one report key and the new progress value. The report key is
            // a single int rather than the array used by the multi-key form.
            object[] results = this.Invoke("UpdateSingleBackgroundReportingProgress", new object[] {
                        workStation,
                        reportKey,
                        newStatus});
            return ((BackgroundReportingStatus)(results[0]));
        }
        
        /// <summary>
        /// Starts UpdateSingleBackgroundReportingProgress without blocking, with the three
        /// arguments in the synchronous order.
        /// </summary>
        public System.IAsyncResult BeginUpdateSingleBackgroundReportingProgress(
                    string workStation,
                    int reportKey,
                    BackgroundReportingProgress newStatus,
                    System.AsyncCallback callback,
                    object asyncState) {
            return this.BeginInvoke("UpdateSingleBackgroundReportingProgress", new object[] {
                        workStation,
                        reportKey,
                        newStatus}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the single-key progress update and returns the decoded
        /// BackgroundReportingStatus.
        /// </summary>
        public BackgroundReportingStatus EndUpdateSingleBackgroundReportingProgress(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BackgroundReportingStatus)(results[0]));
        }
        
        /// <summary>
        /// The returned array is passed through unchanged. The code here does not guarantee that it
        /// has one entry per key sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/GetBackgroundReportingProgress", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BackgroundReportingStatus[] GetBackgroundReportingProgress(string workStation, int[] reportKeys) {
            // Only the workstation and the key array are sent, and the request carries no progress
            // value.
            object[] results = this.Invoke("GetBackgroundReportingProgress", new object[] {
                        workStation,
                        reportKeys});
            // BackgroundReportingStatus[] is an array type, so a reply without the array casts to
            // null rather than throwing.
            return ((BackgroundReportingStatus[])(results[0]));
        }
        
        /// <summary>
        /// Starts GetBackgroundReportingProgress without blocking, with the workstation first and
        /// then the key array.
        /// </summary>
        public System.IAsyncResult BeginGetBackgroundReportingProgress(string workStation, int[] reportKeys, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetBackgroundReportingProgress", new object[] {
                        workStation,
                        reportKeys}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginGetBackgroundReportingProgress and returns the decoded status array.
        /// </summary>
        public BackgroundReportingStatus[] EndGetBackgroundReportingProgress(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BackgroundReportingStatus[])(results[0]));
        }
        
        /// <summary>
        /// This sends only UIDs and reads no reply, the same as UnlockReportsAndExams.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/UnlockBackgroundReportingServiceReportsAndExams", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UnlockBackgroundReportingServiceReportsAndExams(string[] ReportUID) {
            // The UID array alone is sent to the background-reporting unlock web method, under the
            // action named in the attribute above.
            this.Invoke("UnlockBackgroundReportingServiceReportsAndExams", new object[] {
                        ReportUID});
        }
        
        /// <summary>
        /// Starts UnlockBackgroundReportingServiceReportsAndExams without blocking. The matching
        /// End method is the only place a SOAP fault from the service is raised.
        /// </summary>
        public System.IAsyncResult BeginUnlockBackgroundReportingServiceReportsAndExams(string[] ReportUID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnlockBackgroundReportingServiceReportsAndExams", new object[] {
                        ReportUID}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the background-reporting unlock. EndInvoke is called only to finish the
        /// exchange and surface any SOAP fault.
        /// </summary>
        public void EndUnlockBackgroundReportingServiceReportsAndExams(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// The service is sent the caller's last known change time as a string. The bool is
        /// whatever the service returns for that comparison.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/ReportWasChanged", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ReportWasChanged(int reportKey, string workStation, string lastChangeDateTime) {
            // The report key, workstation and change-time text are sent in that order, and the
            // bool is unboxed from the decoded reply.
            object[] results = this.Invoke("ReportWasChanged", new object[] {
                        reportKey,
                        workStation,
                        lastChangeDateTime});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Starts ReportWasChanged without blocking. lastChangeDate is written under the element
        /// name of the synchronous method's third parameter, since BeginInvoke reads parameter
        /// names from that method.
        /// </summary>
        public System.IAsyncResult BeginReportWasChanged(int reportKey, string workStation, string lastChangeDate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReportWasChanged", new object[] {
                        reportKey,
                        workStation,
                        lastChangeDate}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginReportWasChanged and unboxes the bool the service returned.
        /// </summary>
        public bool EndReportWasChanged(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The abnormal flag code is sent as a plain string, with no local check against allowed
        /// values.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.medsoft.example/hc/ChangeReportAbnormalFlag", RequestNamespace="http://www.medsoft.example/hc", ResponseNamespace="http://www.medsoft.example/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportEditResult ChangeReportAbnormalFlag(int reportKey, string abnormalFlagCode, string workStation, string lastChangeDateTime) {
            // The four values go in the order reportKey, abnormalFlagCode, workStation,
            // lastChangeDateTime. Three of them are strings, so swapping any two compiles and
            // sends each under the wrong element.
            object[] results = this.Invoke("ChangeReportAbnormalFlag", new object[] {
                        reportKey,
                        abnormalFlagCode,
                        workStation,
                        lastChangeDateTime});
            // The decoded ReportEditResult is returned without inspection, and the flag code is
            // not echoed back or checked here.
            return ((ReportEditResult)(results[0]));
        }
        
        /// <summary>
        /// Starts ChangeReportAbnormalFlag without blocking, with the four arguments in the
        /// synchronous order.
        /// </summary>
        public System.IAsyncResult BeginChangeReportAbnormalFlag(int reportKey, string abnormalFlagCode, string workStation, string lastChangeDateTime, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ChangeReportAbnormalFlag", new object[] {
                        reportKey,
                        abnormalFlagCode,
                        workStation,
                        lastChangeDateTime}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginChangeReportAbnormalFlag and returns the decoded ReportEditResult.
        /// </summary>
        public ReportEditResult EndChangeReportAbnormalFlag(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportEditResult)(results[0]));
        }
    }
}

/*
 * Client-side SOAP proxy that turns each study operation into one web-service call: each operation
 * method packs its arguments into an object array in parameter order, passes it with the operation
 * name to the inherited Invoke, BeginInvoke or EndInvoke, and casts the returned slots back to the
 * declared types. Slot 0 of a result array carries the return value and later slots carry out
 * parameters, as CreateSummaryStudy shows. Most operations come as a blocking call plus a
 * Begin/End pair, and an End method needs the IAsyncResult from its matching Begin. The class
 * declares no fields, so its only state is whatever the constructor hands to the base class.
 */
namespace ZenlaDex.Pacs.Web.Services.Proxy {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Diagnostics;
    using ZenlaDex.Pacs.Data;
    using System.Collections.Generic;
    
    /// <summary>
    /// XmlInclude registers object[] with the XML serializer so such arrays can be written where a
    /// less specific type is declared. The step-through attribute makes the debugger step over
    /// these wrapper bodies, and the designer category keeps design tools from opening the class as
    /// a visual component. The binding attribute names the SOAP binding and XML namespace that the
    /// per-method attributes below also use.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(object[]))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="StudyOpsWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    public class StudyOpsWebService : ZenlaDex.User.Security.Web.Services.Proxy.QuatenexAuthenticationSoapProxyBase {
        
        /// <summary>
        /// Hands ticketSource straight to the base constructor and does no setup of its own, so
        /// nothing here sets an endpoint, credentials or headers.
        /// </summary>
        public StudyOpsWebService(ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource ticketSource) : 
                base(ticketSource) {
        }
        
        /// <summary>
        /// The attribute gives the SOAPAction, puts request and response elements in one XML
        /// namespace, and uses literal, wrapped style: the arguments become children of a single
        /// element named after the operation. Every operation here repeats these settings, so a new
        /// operation should copy them unchanged or the server may not match the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteObject", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteObject(ZenlaDex.Clinical.Data.GlobalStudyId studyID, long[] objectIDs) {
            // The name string must equal this method's name, because the SOAP layer finds the
            // method's attribute and parameter list through it; the array elements are then
            // matched to those parameters by position, so studyID must stay ahead of objectIDs.
            object[] results = this.Invoke("DeleteObject", new object[] {
                        studyID,
                        objectIDs});
            // The cast unboxes slot 0; a null there would throw instead of reading as false.
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Same wire shape as DeleteObject, except a single long seriesRef takes the place of the
        /// array of object ids.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteSeries", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteSeries(ZenlaDex.Clinical.Data.GlobalStudyId studyID, long seriesRef) {
            // Array order is studyID then seriesRef, mirroring the method signature; swapping them
            // would send each value under the wrong element.
            object[] results = this.Invoke("DeleteSeries", new object[] {
                        studyID,
                        seriesRef});
            return ((bool)(results[0]));
        }

        /// <summary>
        /// The whole array of study ids travels in one request together with one radiologistName
        /// string, and the reply is one bool for the batch rather than a result per study.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/BulkUpdatePhysician", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool BulkUpdatePhysician(ZenlaDex.Clinical.Data.GlobalStudyId[] bulkStudies, string radiologistName) {
            // The array goes across as one argument, not spread out, so bulkStudies of length 3
            // still makes a two-element argument array.
            object[] results = this.Invoke("BulkUpdatePhysician", new object[] {
                        bulkStudies,
                        radiologistName});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking and returns at once; callback runs when the
        /// reply arrives, and asyncState is carried back on the returned IAsyncResult. The name
        /// passed must be the synchronous method's name, since that method's attribute supplies the
        /// SOAP metadata for this call too.
        /// </summary>
        public System.IAsyncResult BeginBulkUpdatePhysician(ZenlaDex.Clinical.Data.GlobalStudyId[] bulkStudies, string radiologistName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BulkUpdatePhysician", new object[] {
                        bulkStudies,
                        radiologistName}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the call started by BeginBulkUpdatePhysician and then reads slot 0 exactly as
        /// the blocking form does; a SOAP fault or transport failure is raised here rather than
        /// from Begin.
        /// </summary>
        public bool EndBulkUpdatePhysician(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// auditMessage is forwarded as the second argument untouched; the proxy does not check it
        /// for null or empty.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteStudy", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteStudy(ZenlaDex.Clinical.Data.GlobalStudyId studyToDelete, string auditMessage) {
            object[] results = this.Invoke("DeleteStudy", new object[] {
                        studyToDelete,
                        auditMessage});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Argument order matches DeleteStudy, with callback and asyncState appended only for the
        /// asynchronous machinery and never sent to the server.
        /// </summary>
        public System.IAsyncResult BeginDeleteStudy(ZenlaDex.Clinical.Data.GlobalStudyId studyToDelete, string auditMessage, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteStudy", new object[] {
                        studyToDelete,
                        auditMessage}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by BeginDeleteStudy; one from another Begin call
        /// would pair this End with the wrong operation.
        /// </summary>
        public bool EndDeleteStudy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sends only the study id and expects a character array back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetStudyLocations", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public char[] GetStudyLocations(ZenlaDex.Clinical.Data.GlobalStudyId studyId) {
            object[] results = this.Invoke("GetStudyLocations", new object[] {
                        studyId});
            // Casting a null slot to char[] yields null, so callers should expect null as well as
            // an empty array.
            return ((char[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetStudyLocations(ZenlaDex.Clinical.Data.GlobalStudyId studyId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStudyLocations", new object[] {
                        studyId}, callback, asyncState);
        }
        
        /// <summary>
        /// Same cast as the blocking form, so the null case applies here too.
        /// </summary>
        public char[] EndGetStudyLocations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((char[])(results[0]));
        }
        
        /// <summary>
        /// newStudyID is not in the request; as an out parameter it is filled from the reply, so
        /// studyObjs, patientID and studyNewName are the only three arguments sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/CreateSummaryStudy", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CreateSummaryStudy(GlobalStudyObjects studyObjs, string patientID, string studyNewName, out ZenlaDex.Clinical.Data.GlobalStudyId newStudyID) {
            // Three request elements in signature order; the out parameter has no slot in this
            // array.
            object[] results = this.Invoke("CreateSummaryStudy", new object[] {
                        studyObjs,
                        patientID,
                        studyNewName});
            // Out parameters follow the return value in the result array in declaration order, so
            // slot 1 holds the new id; with a second out parameter it would sit in slot 2.
            newStudyID = ((ZenlaDex.Clinical.Data.GlobalStudyId)(results[1]));
            // The out value is assigned before this cast, so newStudyID is already set even if
            // reading slot 0 throws.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The Begin form has no out parameter; the new study id only becomes available through
        /// EndCreateSummaryStudy.
        /// </summary>
        public System.IAsyncResult BeginCreateSummaryStudy(GlobalStudyObjects studyObjs, string patientID, string studyNewName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateSummaryStudy", new object[] {
                        studyObjs,
                        patientID,
                        studyNewName}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads slot 1 into newStudyID and slot 0 into the return value, the same layout as the
        /// blocking call.
        /// </summary>
        public bool EndCreateSummaryStudy(System.IAsyncResult asyncResult, out ZenlaDex.Clinical.Data.GlobalStudyId newStudyID) {
            object[] results = this.EndInvoke(asyncResult);
            newStudyID = ((ZenlaDex.Clinical.Data.GlobalStudyId)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The order here is study objects first and summary study id second, the reverse of the
        /// id-first order most operations in this class use.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/AddObjectsToSummaryStudy", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddObjectsToSummaryStudy(GlobalStudyObjects studyObjs, ZenlaDex.Clinical.Data.GlobalStudyId summaryStudyID) {
            // Keep studyObjs before summaryStudyID to match the signature position by position.
            object[] results = this.Invoke("AddObjectsToSummaryStudy", new object[] {
                        studyObjs,
                        summaryStudyID});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginAddObjectsToSummaryStudy(GlobalStudyObjects studyObjs, ZenlaDex.Clinical.Data.GlobalStudyId summaryStudyID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddObjectsToSummaryStudy", new object[] {
                        studyObjs,
                        summaryStudyID}, callback, asyncState);
        }
        
        public bool EndAddObjectsToSummaryStudy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sends one study id with an array of SegmentSplitStudy entries; the reply is cast to
        /// FixUpStudyStatus, the result type shared by SplitSegment, SplitStudy, SplitStudyNoOrder
        /// and FixUpStudy.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SplitSegment", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FixUpStudyStatus SplitSegment(ZenlaDex.Clinical.Data.GlobalStudyId studyID, SegmentSplitStudy[] newStudies) {
            object[] results = this.Invoke("SplitSegment", new object[] {
                        studyID,
                        newStudies});
            return ((FixUpStudyStatus)(results[0]));
        }
        
        /// <summary>
        /// The array is passed by reference into the argument list; changes the caller makes to it
        /// before serialization runs would be what gets sent.
        /// </summary>
        public System.IAsyncResult BeginSplitSegment(ZenlaDex.Clinical.Data.GlobalStudyId studyID, SegmentSplitStudy[] newStudies, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SplitSegment", new object[] {
                        studyID,
                        newStudies}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the split started by BeginSplitSegment and yields the same status type as the
        /// blocking call.
        /// </summary>
        public FixUpStudyStatus EndSplitSegment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FixUpStudyStatus)(results[0]));
        }
        
        /// <summary>
        /// Like SplitSegment but with a single SegmentSplitStudy instead of an array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SplitStudy", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FixUpStudyStatus SplitStudy(ZenlaDex.Clinical.Data.GlobalStudyId studyID, SegmentSplitStudy newStudy) {
            object[] results = this.Invoke("SplitStudy", new object[] {
                        studyID,
                        newStudy});
            return ((FixUpStudyStatus)(results[0]));
        }
        
        public System.IAsyncResult BeginSplitStudy(ZenlaDex.Clinical.Data.GlobalStudyId studyID, SegmentSplitStudy newStudy, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SplitStudy", new object[] {
                        studyID,
                        newStudy}, callback, asyncState);
        }
        
        public FixUpStudyStatus EndSplitStudy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FixUpStudyStatus)(results[0]));
        }
        
        /// <summary>
        /// Differs from SplitStudy only in the operation name and the declared type of newStudy;
        /// the serializer writes newStudy according to that declared type, so the XML differs from
        /// SplitStudy's.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SplitStudyNoOrder", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FixUpStudyStatus SplitStudyNoOrder(ZenlaDex.Clinical.Data.GlobalStudyId studyID, SegmentSplitStudyNoOrder newStudy) {
            object[] results = this.Invoke("SplitStudyNoOrder", new object[] {
                        studyID,
                        newStudy});
            return ((FixUpStudyStatus)(results[0]));
        }
        
        /// <summary>
        /// Parameter order mirrors SplitStudyNoOrder so the asynchronous request is byte-for-byte
        /// the same shape as the blocking one.
        /// </summary>
        public System.IAsyncResult BeginSplitStudyNoOrder(ZenlaDex.Clinical.Data.GlobalStudyId studyID, SegmentSplitStudyNoOrder newStudy, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SplitStudyNoOrder", new object[] {
                        studyID,
                        newStudy}, callback, asyncState);
        }
        
        public FixUpStudyStatus EndSplitStudyNoOrder(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FixUpStudyStatus)(results[0]));
        }
        
        /// <summary>
        /// Pairs the study id with a FixUpStudyParams object and returns the same status type as
        /// the split operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/FixUpStudy", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FixUpStudyStatus FixUpStudy(ZenlaDex.Clinical.Data.GlobalStudyId studyID, FixUpStudyParams fixupParams) {
            object[] results = this.Invoke("FixUpStudy", new object[] {
                        studyID,
                        fixupParams});
            return ((FixUpStudyStatus)(results[0]));
        }
        
        /// <summary>
        /// Begin and End together reproduce FixUpStudy without holding the calling thread.
        /// </summary>
        public System.IAsyncResult BeginFixUpStudy(ZenlaDex.Clinical.Data.GlobalStudyId studyID, FixUpStudyParams fixupParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FixUpStudy", new object[] {
                        studyID,
                        fixupParams}, callback, asyncState);
        }
        
        public FixUpStudyStatus EndFixUpStudy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FixUpStudyStatus)(results[0]));
        }
        
        /// <summary>
        /// The same type goes in and comes out, but the reply is a freshly deserialized object, not
        /// the argument; anything the server fills in appears only in the returned instance.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/RetrieveStudy", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StudyRetrieveData RetrieveStudy(StudyRetrieveData studyRetrieveData) {
            object[] results = this.Invoke("RetrieveStudy", new object[] {
                        studyRetrieveData});
            // A null slot casts to a null StudyRetrieveData rather than throwing.
            return ((StudyRetrieveData)(results[0]));
        }
        
        /// <summary>
        /// The caller's studyRetrieveData is not updated when the call ends; the result must be
        /// taken from EndRetrieveStudy.
        /// </summary>
        public System.IAsyncResult BeginRetrieveStudy(StudyRetrieveData studyRetrieveData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveStudy", new object[] {
                        studyRetrieveData}, callback, asyncState);
        }
        
        public StudyRetrieveData EndRetrieveStudy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((StudyRetrieveData)(results[0]));
        }
        
        /// <summary>
        /// Adds relevancyRules as a second string argument after the study data; the proxy passes
        /// it along unparsed.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/RetrieveStudyWithPriors", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StudyRetrieveData RetrieveStudyWithPriors(StudyRetrieveData studyRetrieveData, string relevancyRules) {
            object[] results = this.Invoke("RetrieveStudyWithPriors", new object[] {
                        studyRetrieveData,
                        relevancyRules});
            return ((StudyRetrieveData)(results[0]));
        }
        
        /// <summary>
        /// Same two request arguments as the blocking form, in the same order.
        /// </summary>
        public System.IAsyncResult BeginRetrieveStudyWithPriors(StudyRetrieveData studyRetrieveData, string relevancyRules, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveStudyWithPriors", new object[] {
                        studyRetrieveData,
                        relevancyRules}, callback, asyncState);
        }
        
        public StudyRetrieveData EndRetrieveStudyWithPriors(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((StudyRetrieveData)(results[0]));
        }
        
        /// <summary>
        /// A List of StudyRetrieveData goes out and a new List comes back; the returned list is a
        /// separate object, not the one passed in.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/RetrieveStudies", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Collections.Generic.List<StudyRetrieveData> RetrieveStudies(System.Collections.Generic.List<StudyRetrieveData> studyRetrieveData) {
            // The list is wrapped as one argument, so a list of five entries still makes a
            // one-element argument array.
            object[] results = this.Invoke("RetrieveStudies", new object[] {
                        studyRetrieveData});
            return ((System.Collections.Generic.List<StudyRetrieveData>)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of RetrieveStudies with the same single list argument.
        /// </summary>
        public System.IAsyncResult BeginRetrieveStudies(System.Collections.Generic.List<StudyRetrieveData> studyRetrieveData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveStudies", new object[] {
                        studyRetrieveData}, callback, asyncState);
        }
        
        public System.Collections.Generic.List<StudyRetrieveData> EndRetrieveStudies(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Collections.Generic.List<StudyRetrieveData>)(results[0]));
        }
        
        /// <summary>
        /// Combines the list form of RetrieveStudies with one relevancyRules string applied to the
        /// whole request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/RetrieveStudiesWithPriors", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Collections.Generic.List<StudyRetrieveData> RetrieveStudiesWithPriors(System.Collections.Generic.List<StudyRetrieveData> studyRetrieveData, string relevancyRules) {
            object[] results = this.Invoke("RetrieveStudiesWithPriors", new object[] {
                        studyRetrieveData,
                        relevancyRules});
            return ((System.Collections.Generic.List<StudyRetrieveData>)(results[0]));
        }
        
        /// <summary>
        /// The list and rule string are sent in the same positions as the blocking form.
        /// </summary>
        public System.IAsyncResult BeginRetrieveStudiesWithPriors(System.Collections.Generic.List<StudyRetrieveData> studyRetrieveData, string relevancyRules, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveStudiesWithPriors", new object[] {
                        studyRetrieveData,
                        relevancyRules}, callback, asyncState);
        }
        
        public System.Collections.Generic.List<StudyRetrieveData> EndRetrieveStudiesWithPriors(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Collections.Generic.List<StudyRetrieveData>)(results[0]));
        }
        
        /// <summary>
        /// Takes a plain string studyUID where most operations here take a GlobalStudyId, so
        /// callers must pass the UID text itself.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/RouteStudy", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RouteStudy(string studyUID) {
            object[] results = this.Invoke("RouteStudy", new object[] {
                        studyUID});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sends the same single string argument asynchronously.
        /// </summary>
        public System.IAsyncResult BeginRouteStudy(string studyUID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RouteStudy", new object[] {
                        studyUID}, callback, asyncState);
        }
        
        public bool EndRouteStudy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// priority is an int forwarded with no range check here, and destinationAETitle is sent as
        /// given.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/TransmitStudy", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool TransmitStudy(ZenlaDex.Clinical.Data.GlobalStudyId studyId, string destinationAETitle, int priority) {
            object[] results = this.Invoke("TransmitStudy", new object[] {
                        studyId,
                        destinationAETitle,
                        priority});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Argument order studyId, destinationAETitle, priority, matching TransmitStudy.
        /// </summary>
        public System.IAsyncResult BeginTransmitStudy(ZenlaDex.Clinical.Data.GlobalStudyId studyId, string destinationAETitle, int priority, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransmitStudy", new object[] {
                        studyId,
                        destinationAETitle,
                        priority}, callback, asyncState);
        }
        
        public bool EndTransmitStudy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Extends TransmitStudy with a fourth string, mediaParam, placed after priority.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/TransmitStudyForMediaExport", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool TransmitStudyForMediaExport(ZenlaDex.Clinical.Data.GlobalStudyId studyId, string destinationAETitle, int priority, string mediaParam) {
            // Four arguments in signature order; mediaParam must stay last to line up with the
            // fourth parameter.
            object[] results = this.Invoke("TransmitStudyForMediaExport", new object[] {
                        studyId,
                        destinationAETitle,
                        priority,
                        mediaParam});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Same four request arguments as the blocking call, followed by callback and asyncState.
        /// </summary>
        public System.IAsyncResult BeginTransmitStudyForMediaExport(ZenlaDex.Clinical.Data.GlobalStudyId studyId, string destinationAETitle, int priority, string mediaParam, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransmitStudyForMediaExport", new object[] {
                        studyId,
                        destinationAETitle,
                        priority,
                        mediaParam}, callback, asyncState);
        }
        
        public bool EndTransmitStudyForMediaExport(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// seriesRef sits between studyId and destinationAETitle, unlike TransmitStudy where the AE
        /// title follows the study id directly.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/TransmitSeries", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool TransmitSeries(ZenlaDex.Clinical.Data.GlobalStudyId studyId, long seriesRef, string destinationAETitle, int priority) {
            // Order is studyId, seriesRef, destinationAETitle, priority.
            object[] results = this.Invoke("TransmitSeries", new object[] {
                        studyId,
                        seriesRef,
                        destinationAETitle,
                        priority});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form with the same four request arguments.
        /// </summary>
        public System.IAsyncResult BeginTransmitSeries(ZenlaDex.Clinical.Data.GlobalStudyId studyId, long seriesRef, string destinationAETitle, int priority, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransmitSeries", new object[] {
                        studyId,
                        seriesRef,
                        destinationAETitle,
                        priority}, callback, asyncState);
        }
        
        public bool EndTransmitSeries(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// objectRef and kosdRef are both long, so swapping them still compiles but sends each
        /// value under the other element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/TransmitObject", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool TransmitObject(ZenlaDex.Clinical.Data.GlobalStudyId studyId, long objectRef, long kosdRef, string destinationAETitle, int priority) {
            // Five arguments in signature order; the two long references stay in objectRef,
            // kosdRef order.
            object[] results = this.Invoke("TransmitObject", new object[] {
                        studyId,
                        objectRef,
                        kosdRef,
                        destinationAETitle,
                        priority});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Keeps the same objectRef then kosdRef order as the blocking form.
        /// </summary>
        public System.IAsyncResult BeginTransmitObject(ZenlaDex.Clinical.Data.GlobalStudyId studyId, long objectRef, long kosdRef, string destinationAETitle, int priority, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransmitObject", new object[] {
                        studyId,
                        objectRef,
                        kosdRef,
                        destinationAETitle,
                        priority}, callback, asyncState);
        }
        
        public bool EndTransmitObject(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Same argument shape as TransmitStudy; only the operation name in the request differs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/PrepareStudy", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool PrepareStudy(ZenlaDex.Clinical.Data.GlobalStudyId studyId, string destinationAETitle, int priority) {
            object[] results = this.Invoke("PrepareStudy", new object[] {
                        studyId,
                        destinationAETitle,
                        priority});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Begin form with the same three request arguments as PrepareStudy.
        /// </summary>
        public System.IAsyncResult BeginPrepareStudy(ZenlaDex.Clinical.Data.GlobalStudyId studyId, string destinationAETitle, int priority, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PrepareStudy", new object[] {
                        studyId,
                        destinationAETitle,
                        priority}, callback, asyncState);
        }
        
        public bool EndPrepareStudy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// An array of StudyPrepareData in and an array back; the reply array is a new object and
        /// need not have the input's length.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/PrepareStudies", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StudyPrepareData[] PrepareStudies(StudyPrepareData[] studyPrepareData) {
            object[] results = this.Invoke("PrepareStudies", new object[] {
                        studyPrepareData});
            return ((StudyPrepareData[])(results[0]));
        }
        
        /// <summary>
        /// Sends the whole array as one argument, as the blocking form does.
        /// </summary>
        public System.IAsyncResult BeginPrepareStudies(StudyPrepareData[] studyPrepareData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PrepareStudies", new object[] {
                        studyPrepareData}, callback, asyncState);
        }
        
        public StudyPrepareData[] EndPrepareStudies(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((StudyPrepareData[])(results[0]));
        }
        
        /// <summary>
        /// Sends just the study id and returns a StudyStatusUpdateResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/StartDictation", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StudyStatusUpdateResult StartDictation(ZenlaDex.Clinical.Data.GlobalStudyId gsid) {
            object[] results = this.Invoke("StartDictation", new object[] {
                        gsid});
            return ((StudyStatusUpdateResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of StartDictation, taking only the study id.
        /// </summary>
        public System.IAsyncResult BeginStartDictation(ZenlaDex.Clinical.Data.GlobalStudyId gsid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StartDictation", new object[] {
                        gsid}, callback, asyncState);
        }
        
        public StudyStatusUpdateResult EndStartDictation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((StudyStatusUpdateResult)(results[0]));
        }
        
        /// <summary>
        /// EndDictation is an operation in its own right; its Begin/End pair is named
        /// BeginEndDictation and EndEndDictation because the pattern prefixes the operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/EndDictation", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StudyStatusUpdateResult EndDictation(ZenlaDex.Clinical.Data.GlobalStudyId gsid) {
            object[] results = this.Invoke("EndDictation", new object[] {
                        gsid});
            return ((StudyStatusUpdateResult)(results[0]));
        }
        
        /// <summary>
        /// Starts EndDictation asynchronously; it is not the completion half of StartDictation.
        /// </summary>
        public System.IAsyncResult BeginEndDictation(ZenlaDex.Clinical.Data.GlobalStudyId gsid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EndDictation", new object[] {
                        gsid}, callback, asyncState);
        }
        
        /// <summary>
        /// Completion half of BeginEndDictation, read from slot 0 like the other status calls.
        /// </summary>
        public StudyStatusUpdateResult EndEndDictation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((StudyStatusUpdateResult)(results[0]));
        }
        
        /// <summary>
        /// Sends the study id together with the PacsStudyStatus to apply, in that order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/ResetStudyStatus", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StudyStatusUpdateResult ResetStudyStatus(ZenlaDex.Clinical.Data.GlobalStudyId gsid, ZenlaDex.Clinical.Data.PacsStudyStatus newStatus) {
            object[] results = this.Invoke("ResetStudyStatus", new object[] {
                        gsid,
                        newStatus});
            return ((StudyStatusUpdateResult)(results[0]));
        }
        
        /// <summary>
        /// Same two request arguments as ResetStudyStatus.
        /// </summary>
        public System.IAsyncResult BeginResetStudyStatus(ZenlaDex.Clinical.Data.GlobalStudyId gsid, ZenlaDex.Clinical.Data.PacsStudyStatus newStatus, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ResetStudyStatus", new object[] {
                        gsid,
                        newStatus}, callback, asyncState);
        }
        
        public StudyStatusUpdateResult EndResetStudyStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((StudyStatusUpdateResult)(results[0]));
        }
        
        /// <summary>
        /// Sends many study ids and one priority in a single request; the reply is an int rather
        /// than a bool, and the proxy passes the number through without interpreting it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateStudyPriority", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int UpdateStudyPriority(ZenlaDex.Clinical.Data.GlobalStudyId[] gsids, StudyPriority priority) {
            object[] results = this.Invoke("UpdateStudyPriority", new object[] {
                        gsids,
                        priority});
            // Unboxes slot 0 as int; a null there throws rather than yielding 0.
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form with the id array and priority in the same order.
        /// </summary>
        public System.IAsyncResult BeginUpdateStudyPriority(ZenlaDex.Clinical.Data.GlobalStudyId[] gsids, StudyPriority priority, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateStudyPriority", new object[] {
                        gsids,
                        priority}, callback, asyncState);
        }
        
        public int EndUpdateStudyPriority(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Returns a string; a null slot casts to null, so callers should handle null as well as
        /// empty.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetHisAeTitle", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetHisAeTitle(ZenlaDex.Clinical.Data.GlobalStudyId gsid) {
            object[] results = this.Invoke("GetHisAeTitle", new object[] {
                        gsid});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form taking only the study id.
        /// </summary>
        public System.IAsyncResult BeginGetHisAeTitle(ZenlaDex.Clinical.Data.GlobalStudyId gsid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetHisAeTitle", new object[] {
                        gsid}, callback, asyncState);
        }
        
        public string EndGetHisAeTitle(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Returns an array of NonDisplayableObjectElement; a null slot gives a null array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetNonDisplayableObjects", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public NonDisplayableObjectElement[] GetNonDisplayableObjects(ZenlaDex.Clinical.Data.GlobalStudyId gsid) {
            object[] results = this.Invoke("GetNonDisplayableObjects", new object[] {
                        gsid});
            return ((NonDisplayableObjectElement[])(results[0]));
        }
        
        /// <summary>
        /// Same single argument as the blocking call.
        /// </summary>
        public System.IAsyncResult BeginGetNonDisplayableObjects(ZenlaDex.Clinical.Data.GlobalStudyId gsid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNonDisplayableObjects", new object[] {
                        gsid}, callback, asyncState);
        }
        
        public NonDisplayableObjectElement[] EndGetNonDisplayableObjects(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((NonDisplayableObjectElement[])(results[0]));
        }
        
        /// <summary>
        /// Same element type as GetNonDisplayableObjects but delivered as a List rather than an
        /// array, so callers should not assume one shape for both.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetUncloneableObjects", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Collections.Generic.List<NonDisplayableObjectElement> GetUncloneableObjects(ZenlaDex.Clinical.Data.GlobalStudyId gsid) {
            object[] results = this.Invoke("GetUncloneableObjects", new object[] {
                        gsid});
            return ((System.Collections.Generic.List<NonDisplayableObjectElement>)(results[0]));
        }
        
        /// <summary>
        /// Returns an array of Conflict for the given study id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetConflictsForStudy", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.Conflict[] GetConflictsForStudy(ZenlaDex.Clinical.Data.GlobalStudyId gsid) {
            object[] results = this.Invoke("GetConflictsForStudy", new object[] {
                        gsid});
            return ((ZenlaDex.Clinical.Data.Conflict[])(results[0]));
        }
        
        /// <summary>
        /// Same single id argument as GetConflictsForStudy.
        /// </summary>
        public System.IAsyncResult BeginGetConflictsForStudy(ZenlaDex.Clinical.Data.GlobalStudyId gsid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetConflictsForStudy", new object[] {
                        gsid}, callback, asyncState);
        }
        
        public ZenlaDex.Clinical.Data.Conflict[] EndGetConflictsForStudy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.Conflict[])(results[0]));
        }
        
        /// <summary>
        /// Sends the study id and reads one bool back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteConflictsForStudy", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteConflictsForStudy(ZenlaDex.Clinical.Data.GlobalStudyId gsid) {
            object[] results = this.Invoke("DeleteConflictsForStudy", new object[] {
                        gsid});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginDeleteConflictsForStudy(ZenlaDex.Clinical.Data.GlobalStudyId gsid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteConflictsForStudy", new object[] {
                        gsid}, callback, asyncState);
        }
        
        public bool EndDeleteConflictsForStudy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Returns the bool in slot 0; it shares its request shape with DeleteConflictsForStudy,
        /// and only the operation name tells the two apart.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/StudyHasConflicts", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool StudyHasConflicts(ZenlaDex.Clinical.Data.GlobalStudyId gsid) {
            object[] results = this.Invoke("StudyHasConflicts", new object[] {
                        gsid});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of StudyHasConflicts.
        /// </summary>
        public System.IAsyncResult BeginStudyHasConflicts(ZenlaDex.Clinical.Data.GlobalStudyId gsid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StudyHasConflicts", new object[] {
                        gsid}, callback, asyncState);
        }
        
        public bool EndStudyHasConflicts(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sends an array of study ids plus one separate id, and returns a single GlobalStudyId
        /// read from slot 0 instead of a bool.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/MergeStudies", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Clinical.Data.GlobalStudyId MergeStudies(ZenlaDex.Clinical.Data.GlobalStudyId[] studiesToMerge, ZenlaDex.Clinical.Data.GlobalStudyId studyForOverwrite) {
            // studiesToMerge comes before studyForOverwrite, matching the signature.
            object[] results = this.Invoke("MergeStudies", new object[] {
                        studiesToMerge,
                        studyForOverwrite});
            return ((ZenlaDex.Clinical.Data.GlobalStudyId)(results[0]));
        }
        
        /// <summary>
        /// Same two request arguments in the same order as MergeStudies.
        /// </summary>
        public System.IAsyncResult BeginMergeStudies(ZenlaDex.Clinical.Data.GlobalStudyId[] studiesToMerge, ZenlaDex.Clinical.Data.GlobalStudyId studyForOverwrite, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MergeStudies", new object[] {
                        studiesToMerge,
                        studyForOverwrite}, callback, asyncState);
        }
        
        /// <summary>
        /// Slot 0 holds the returned study id, cast the same way as the blocking call.
        /// </summary>
        public ZenlaDex.Clinical.Data.GlobalStudyId EndMergeStudies(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Clinical.Data.GlobalStudyId)(results[0]));
        }

        /// <summary>
        /// Sends all snapshot entries in one request and gets one bool for the whole batch.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/AddSnapshotsToStudies", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddSnapshotsToStudies(StudySnapshotInfo[] studySnapshotInfos) {
            object[] results = this.Invoke("AddSnapshotsToStudies", new object[] {
                        studySnapshotInfos});
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Passes the array as a single argument, as the blocking form does.
        /// </summary>
        public System.IAsyncResult BeginAddSnapshotsToStudies(StudySnapshotInfo[] studySnapshotInfos, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddSnapshotsToStudies", new object[] {
                        studySnapshotInfos}, callback, asyncState);
        }

        public bool EndAddSnapshotsToStudies(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sends the whole StudySnapshotInfo; UpdateSnapshotName sends the same object, so the two
        /// requests differ only in operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateSnapshotComment", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateSnapshotComment(StudySnapshotInfo studySnapshotInfo) {
            object[] results = this.Invoke("UpdateSnapshotComment", new object[] {
                        studySnapshotInfo});
            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginUpdateSnapshotComment(StudySnapshotInfo studySnapshotInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSnapshotComment", new object[] {
                        studySnapshotInfo}, callback, asyncState);
        }

        public bool EndUpdateSnapshotComment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Same request shape as UpdateSnapshotComment; only the operation name differs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateSnapshotName", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateSnapshotName(StudySnapshotInfo studySnapshotInfo) {
            object[] results = this.Invoke("UpdateSnapshotName", new object[] {
                        studySnapshotInfo});
            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginUpdateSnapshotName(StudySnapshotInfo studySnapshotInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSnapshotName", new object[] {
                        studySnapshotInfo}, callback, asyncState);
        }

        public bool EndUpdateSnapshotName(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Takes an array of snapshot entries where the comment and name updates take a single
        /// entry.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateSnapshotIndex", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateSnapshotIndex(StudySnapshotInfo[] studySnapshotInfos) {
            object[] results = this.Invoke("UpdateSnapshotIndex", new object[] {
                        studySnapshotInfos});
            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginUpdateSnapshotIndex(StudySnapshotInfo[] studySnapshotInfos, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSnapshotIndex", new object[] {
                        studySnapshotInfos}, callback, asyncState);
        }

        public bool EndUpdateSnapshotIndex(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Identifies the snapshot by study id plus a long reference, in that order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteSnapshot", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteSnapshot(ZenlaDex.Clinical.Data.GlobalStudyId gsid, long studySnapshotRef) {
            object[] results = this.Invoke("DeleteSnapshot", new object[] {
                        gsid,
                        studySnapshotRef});
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Same two request arguments as DeleteSnapshot.
        /// </summary>
        public System.IAsyncResult BeginDeleteSnapshot(ZenlaDex.Clinical.Data.GlobalStudyId gsid, long studySnapshotRef, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSnapshot", new object[] {
                        gsid,
                        studySnapshotRef}, callback, asyncState);
        }

        public bool EndDeleteSnapshot(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Returns an array of StudySnapshotInfo for the study; a null slot gives a null array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/LoadSnapshots", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StudySnapshotInfo[] LoadSnapshots(ZenlaDex.Clinical.Data.GlobalStudyId gsid) {
            object[] results = this.Invoke("LoadSnapshots", new object[] {
                        gsid});
            return ((StudySnapshotInfo[])(results[0]));
        }

        /// <summary>
        /// Asynchronous form of LoadSnapshots with only the study id.
        /// </summary>
        public System.IAsyncResult BeginLoadSnapshots(ZenlaDex.Clinical.Data.GlobalStudyId gsid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoadSnapshots", new object[] {
                        gsid}, callback, asyncState);
        }

        public StudySnapshotInfo[] EndLoadSnapshots(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((StudySnapshotInfo[])(results[0]));
        }


        /// <summary>
        /// Study id comes last here, after attributeName and attributeValue, unlike most operations
        /// where it leads; both strings are sent exactly as given.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateStudyValue", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateStudyValue(string attributeName, string attributeValue, ZenlaDex.Clinical.Data.GlobalStudyId gsid) {
            // Keep attributeName, attributeValue, gsid in this order; the two strings share a
            // type, so swapping them compiles but sends the name as the value.
            object[] results = this.Invoke("UpdateStudyValue", new object[] {
                        attributeName,
                        attributeValue,
                        gsid});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Same three request arguments as UpdateStudyValue.
        /// </summary>
        public System.IAsyncResult BeginUpdateStudyValue(string attributeName, string attributeValue, ZenlaDex.Clinical.Data.GlobalStudyId gsid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateStudyValue", new object[] {
                        attributeName,
                        attributeValue,
                        gsid}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginUpdateStudyValue and unboxes slot 0 like every other bool operation here.
        /// </summary>
        public bool EndUpdateStudyValue(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
}

/*
 * Client-side SOAP proxy for a work-list metadata service. Each public method packs its arguments
 * into an object array in parameter order and sends them as one named operation through the
 * inherited Invoke, BeginInvoke or EndInvoke, then casts slot 0 of the reply to the declared
 * return type. Most operations also have an asynchronous pair: the starting method takes a
 * callback and a state object, and the finishing method takes the IAsyncResult that the start
 * returned and unpacks the reply the same way as the synchronous call. Operations with a ref
 * parameter also read the updated value back from reply slot 1. The class declares no fields, so
 * all connection and authentication state belongs to the base class built from the ticket source.
 */
namespace ZenlaDex.Pacs.Web.Services.Proxy
{
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using ZenlaDex.Web.Services.Proxy;
    using ZenlaDex.User.Security.Web.Services.Proxy;
    

    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these thin forwarding methods. The
    /// binding's XML namespace is the same one every SoapDocumentMethod attribute below uses for
    /// its request and response, so changing it in one place alone leaves the messages
    /// inconsistent. XmlInclude of object[] lets the XML serializer recognise untyped object arrays
    /// that appear in messages.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBinding(Name="WorkListMetaDataWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    [System.Xml.Serialization.XmlInclude(typeof(object[]))]
    public class WorkListMetaDataService : QuatenexAuthenticationSoapProxyBase {

        /// <summary>
        /// Hands the ticket source to the base class and adds nothing else, since this class keeps
        /// no state of its own.
        /// </summary>
        public WorkListMetaDataService(ITicketSource ticketSource) : base(ticketSource)  {
        }
        
        /// <summary>
        /// The SoapAction ends in the operation name, and the string given to Invoke is that same
        /// name, so renaming one without the others puts them out of step. Literal use with Wrapped
        /// style sends the arguments as child elements of a single element named after the
        /// operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetActiveWorkListMetaData", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.WorkListMetaDataData GetActiveWorkListMetaData() {
            // With no parameters an empty array is sent. The reply still arrives as an object
            // array whose slot 0 holds the deserialized return value.
            object[] results = this.Invoke("GetActiveWorkListMetaData", new object[0]);
            // The cast throws InvalidCastException if slot 0 holds another type. A null in slot 0
            // passes through as a null result.
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Starts the same parameterless operation without waiting. The callback runs when the call
        /// completes, and asyncState comes back to the caller through the returned IAsyncResult's
        /// AsyncState.
        /// </summary>
        public System.IAsyncResult BeginGetActiveWorkListMetaData(string userID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetActiveWorkListMetaData", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult from BeginGetActiveWorkListMetaData. The reply is
        /// unpacked exactly as in the synchronous call, slot 0 cast to the metadata type.
        /// </summary>
        public ZenlaDex.Pacs.Data.WorkListMetaDataData EndGetActiveWorkListMetaData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Sends the metadata object as the only wrapped child element and returns the boolean that
        /// the service puts in slot 0 of the reply.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateWorkListMetaData", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateWorkListMetaData(ZenlaDex.Pacs.Data.WorkListMetaDataData data) {
            object[] results = this.Invoke("UpdateWorkListMetaData", new object[] {
                        data});
            // Unboxing slot 0 into bool throws NullReferenceException if the reply slot is null,
            // so a missing value never turns into false here.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Only a synchronous form exists for this operation. The returned object is read from slot
        /// 0 of the reply and is separate from the argument, so values set by the service are seen
        /// only on the return value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateDefaultColumns", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.WorkListTypeMetaDataData UpdateDefaultColumns(ZenlaDex.Pacs.Data.WorkListTypeMetaDataData data) {
            object[] results = this.Invoke("UpdateDefaultColumns", new object[] {
                        data});
            return ((ZenlaDex.Pacs.Data.WorkListTypeMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Starts the asynchronous form of UpdateWorkListMetaData. The data object goes into the
        /// request the same way as in the synchronous call.
        /// </summary>
        public System.IAsyncResult BeginUpdateWorkListMetaData(ZenlaDex.Pacs.Data.WorkListMetaDataData data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateWorkListMetaData", new object[] {
                        data}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginUpdateWorkListMetaData. The same unboxing rule
        /// applies: a null slot 0 throws rather than giving false.
        /// </summary>
        public bool EndUpdateWorkListMetaData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// listRef travels as the second wrapped element and comes back in reply slot 1, while slot
        /// 0 carries the boolean. For example, if the caller passes 0 and the reply holds true and
        /// 42, listRef becomes 42 and the method returns true.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateWorkListMetaDataWithListRef", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateWorkListMetaDataWithListRef(ZenlaDex.Pacs.Data.WorkListMetaDataData data, ref long listRef) {
            object[] results = this.Invoke("UpdateWorkListMetaDataWithListRef", new object[] {
                        data,
                        listRef});
            // listRef is assigned before slot 0 is read, so it is updated even when the result is
            // false. If this cast throws, the caller's variable keeps its old value.
            listRef = ((long)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// listRef is only read here, to fill the request. The caller's variable gets the value
        /// from the reply only through the ref parameter of EndUpdateWorkListMetaDataWithListRef.
        /// </summary>
        public System.IAsyncResult BeginUpdateWorkListMetaDataWithListRef(ZenlaDex.Pacs.Data.WorkListMetaDataData data, ref long listRef, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateWorkListMetaDataWithListRef", new object[] {
                        data,
                        listRef}, callback, asyncState);
        }
        
        /// <summary>
        /// Uses the same slot order as the synchronous call: slot 1 goes to listRef first, then
        /// slot 0 is returned as the boolean.
        /// </summary>
        public bool EndUpdateWorkListMetaDataWithListRef(System.IAsyncResult asyncResult, ref long listRef) {
            object[] results = this.EndInvoke(asyncResult);
            listRef = ((long)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sends one metadata object and returns a dedicated result type from slot 0, not a bare
        /// boolean, so the caller gets whatever that type carries back from the service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateUserWorkListMetaData", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.UpdateUserWorkListMetaDataResult UpdateUserWorkListMetaData(ZenlaDex.Pacs.Data.WorkListMetaDataData data) {
            object[] results = this.Invoke("UpdateUserWorkListMetaData", new object[] {
                        data});
            return ((ZenlaDex.Pacs.Data.UpdateUserWorkListMetaDataResult)(results[0]));
        }
        
        /// <summary>
        /// Starts UpdateUserWorkListMetaData asynchronously with the same single-element argument
        /// array.
        /// </summary>
        public System.IAsyncResult BeginUpdateUserWorkListMetaData(ZenlaDex.Pacs.Data.WorkListMetaDataData data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateUserWorkListMetaData", new object[] {
                        data}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginUpdateUserWorkListMetaData and casts slot 0 to the
        /// same result type as the synchronous call.
        /// </summary>
        public ZenlaDex.Pacs.Data.UpdateUserWorkListMetaDataResult EndUpdateUserWorkListMetaData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.UpdateUserWorkListMetaDataResult)(results[0]));
        }
        
        /// <summary>
        /// The reply is an untyped ArrayList. XmlInclude registers WorkListLibraryMetaData so the
        /// serializer can recognise elements of that type inside the list. Callers receive elements
        /// as object and must cast each one themselves.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetWorklistMetaDataByType", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZenlaDex.Pacs.Data.WorkListLibraryMetaData))]
        public System.Collections.ArrayList GetWorklistMetaDataByType(ZenlaDex.Clinical.Data.WorkListTypes workListType) {
            object[] results = this.Invoke("GetWorklistMetaDataByType", new object[] {
                        workListType});
            return ((System.Collections.ArrayList)(results[0]));
        }
        
        /// <summary>
        /// Starts GetWorklistMetaDataByType asynchronously. The list-type value is the only element
        /// of the argument array.
        /// </summary>
        public System.IAsyncResult BeginGetWorklistMetaDataByType(ZenlaDex.Clinical.Data.WorkListTypes workListType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWorklistMetaDataByType", new object[] {
                        workListType}, callback, asyncState);
        }
        
        /// <summary>
        /// The asynchronous finish returns the same untyped ArrayList, so its elements still need
        /// casting by the caller.
        /// </summary>
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZenlaDex.Pacs.Data.WorkListLibraryMetaData))]
        public System.Collections.ArrayList EndGetWorklistMetaDataByType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Collections.ArrayList)(results[0]));
        }
        
        /// <summary>
        /// Looks up one metadata record by its long reference, the same kind of value that the
        /// WithListRef update methods return through their ref parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetSingleWorkListMetaData", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.WorkListMetaDataData GetSingleWorkListMetaData(long listRef) {
            object[] results = this.Invoke("GetSingleWorkListMetaData", new object[] {
                        listRef});
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Starts GetSingleWorkListMetaData asynchronously with the reference as the only argument.
        /// </summary>
        public System.IAsyncResult BeginGetSingleWorkListMetaData(long listRef, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSingleWorkListMetaData", new object[] {
                        listRef}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetSingleWorkListMetaData. A null slot 0 comes back as
        /// a null record rather than throwing.
        /// </summary>
        public ZenlaDex.Pacs.Data.WorkListMetaDataData EndGetSingleWorkListMetaData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// The whole long array is a single argument, so it sits inside a one-element object array
        /// and goes out as one wrapped element. The reply is an array of metadata records taken
        /// from slot 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetMultipleWorkListMetaData", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.WorkListMetaDataData[] GetMultipleWorkListMetaData(long[] listRefs) {
            object[] results = this.Invoke("GetMultipleWorkListMetaData", new object[] {
                        listRefs});
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData[])(results[0]));
        }
        
        /// <summary>
        /// Starts GetMultipleWorkListMetaData asynchronously, wrapping the reference array the same
        /// way as the synchronous call.
        /// </summary>
        public System.IAsyncResult BeginGetMultipleWorkListMetaData(long[] listRefs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMultipleWorkListMetaData", new object[] {
                        listRefs}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetMultipleWorkListMetaData and casts slot 0 to the
        /// record array.
        /// </summary>
        public ZenlaDex.Pacs.Data.WorkListMetaDataData[] EndGetMultipleWorkListMetaData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData[])(results[0]));
        }

        /// <summary>
        /// The generic string list is sent as one argument, so the XML serializer writes its items
        /// as a sequence inside the single wrapped element. The reply is cast to a record array as
        /// in the reference-based lookup.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetMultipleWorkListMetaDataByUid", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.WorkListMetaDataData[] GetMultipleWorkListMetaDataByUid(System.Collections.Generic.List<string> listUids)
        {
            object[] results = this.Invoke("GetMultipleWorkListMetaDataByUid", new object[] {
                        listUids});
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData[])(results[0]));
        }

        /// <summary>
        /// Starts GetMultipleWorkListMetaDataByUid asynchronously, wrapping the list as the only
        /// argument.
        /// </summary>
        public System.IAsyncResult BeginGetMultipleWorkListMetaDataByUid(System.Collections.Generic.List<string> listUids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMultipleWorkListMetaDataByUid", new object[] {
                        listUids}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetMultipleWorkListMetaDataByUid with the same slot 0
        /// cast to a record array.
        /// </summary>
        public ZenlaDex.Pacs.Data.WorkListMetaDataData[] EndGetMultipleWorkListMetaDataByUid(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData[])(results[0]));
        }

       
       /// <summary>
       /// Only a synchronous form exists. The whole set goes out as one argument, and the set
       /// returned is a separate object deserialized from reply slot 0; the argument itself is not
       /// reassigned.
       /// </summary>
       [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetInvalidListUidsAndRefs", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
       public ZenlaDex.Pacs.Data.WorklistMetaDataSet GetInvalidListUidsAndRefs(ZenlaDex.Pacs.Data.WorklistMetaDataSet worklistMetaDataSet)
        {
            object[] results = this.Invoke("GetInvalidListUidsAndRefs", new object[] { worklistMetaDataSet });
            return ((ZenlaDex.Pacs.Data.WorklistMetaDataSet)(results[0]));
        }
        
        /// <summary>
        /// The list-type enum value is the only argument. The reply is cast to the same column
        /// metadata type that UpdateDefaultColumns sends and returns.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetUserColumnsByListType", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.WorkListTypeMetaDataData GetUserColumnsByListType(ZenlaDex.Clinical.Data.WorkListTypes workListType) {
            object[] results = this.Invoke("GetUserColumnsByListType", new object[] {
                        workListType});
            return ((ZenlaDex.Pacs.Data.WorkListTypeMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Starts GetUserColumnsByListType asynchronously with the enum value as the only argument.
        /// </summary>
        public System.IAsyncResult BeginGetUserColumnsByListType(ZenlaDex.Clinical.Data.WorkListTypes workListType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserColumnsByListType", new object[] {
                        workListType}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetUserColumnsByListType and casts slot 0 to the
        /// column metadata type.
        /// </summary>
        public ZenlaDex.Pacs.Data.WorkListTypeMetaDataData EndGetUserColumnsByListType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.WorkListTypeMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Sends the study identifier array as one wrapped argument and returns the record array
        /// from slot 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAllWorklistsByStudyID", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.WorkListMetaDataData[] GetAllWorklistsByStudyID(ZenlaDex.Clinical.Data.GlobalStudyId[] globalStudyIds) {
            object[] results = this.Invoke("GetAllWorklistsByStudyID", new object[] {
                        globalStudyIds});
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData[])(results[0]));
        }
        
        /// <summary>
        /// Starts GetAllWorklistsByStudyID asynchronously. The identifier array is nested as a
        /// single element, the same as in the synchronous call.
        /// </summary>
        public System.IAsyncResult BeginGetAllWorklistsByStudyID(ZenlaDex.Clinical.Data.GlobalStudyId[] globalStudyIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllWorklistsByStudyID", new object[] {
                        globalStudyIds}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetAllWorklistsByStudyID and casts slot 0 to a record
        /// array.
        /// </summary>
        public ZenlaDex.Pacs.Data.WorkListMetaDataData[] EndGetAllWorklistsByStudyID(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData[])(results[0]));
        }
        
        /// <summary>
        /// Sends the new record as the only argument and returns the service's boolean from slot 0.
        /// The same unboxing rule as the update calls applies.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/AddNewWorkListMetaData", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddNewWorkListMetaData(ZenlaDex.Pacs.Data.WorkListMetaDataData newWorkListMetaDataData) {
            object[] results = this.Invoke("AddNewWorkListMetaData", new object[] {
                        newWorkListMetaDataData});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Starts AddNewWorkListMetaData asynchronously with the new record as the only argument.
        /// </summary>
        public System.IAsyncResult BeginAddNewWorkListMetaData(ZenlaDex.Pacs.Data.WorkListMetaDataData newWorkListMetaDataData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddNewWorkListMetaData", new object[] {
                        newWorkListMetaDataData}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginAddNewWorkListMetaData. A null slot 0 throws
        /// NullReferenceException when it is unboxed.
        /// </summary>
        public bool EndAddNewWorkListMetaData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sends one string key and returns a single record, not an array, from reply slot 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetWorkListMetaDataByProfileDn", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.WorkListMetaDataData GetWorkListMetaDataByProfileDn(string profileDn) {
            object[] results = this.Invoke("GetWorkListMetaDataByProfileDn", new object[] {
                        profileDn});
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Starts GetWorkListMetaDataByProfileDn asynchronously with the string as the only
        /// argument.
        /// </summary>
        public System.IAsyncResult BeginGetWorkListMetaDataByProfileDn(string profileDn, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWorkListMetaDataByProfileDn", new object[] {
                        profileDn}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetWorkListMetaDataByProfileDn and casts slot 0 to a
        /// single record.
        /// </summary>
        public ZenlaDex.Pacs.Data.WorkListMetaDataData EndGetWorkListMetaDataByProfileDn(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Takes an array of keys but returns one record object from slot 0, not one record per
        /// key.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetWorkListMetaDataByGuid", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.WorkListMetaDataData GetWorkListMetaDataByGuid(string[] guids) {
            // The string array must stay nested inside a new object array. string[] converts
            // implicitly to object[] by array covariance, so passing guids directly would send
            // each string as a separate parameter, and the operation would get the wrong argument
            // count.
            object[] results = this.Invoke("GetWorkListMetaDataByGuid", new object[] {
                        guids});
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Starts GetWorkListMetaDataByGuid asynchronously. Keeping the key array nested is needed
        /// here for the same covariance reason as in the synchronous call.
        /// </summary>
        public System.IAsyncResult BeginGetWorkListMetaDataByGuid(string[] guids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWorkListMetaDataByGuid", new object[] {
                        guids}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetWorkListMetaDataByGuid and casts slot 0 to a single
        /// record.
        /// </summary>
        public ZenlaDex.Pacs.Data.WorkListMetaDataData EndGetWorkListMetaDataByGuid(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Sends the two dates as separate wrapped elements in the order start, then end. The array
        /// order has to match the parameter order because the elements are matched by position.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetScheduledWorkListMetaData", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData GetScheduledWorkListMetaData(System.DateTime startDate, System.DateTime endDate) {
            object[] results = this.Invoke("GetScheduledWorkListMetaData", new object[] {
                        startDate,
                        endDate});
            return ((ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Starts GetScheduledWorkListMetaData asynchronously, keeping the same start-then-end
        /// order of the dates.
        /// </summary>
        public System.IAsyncResult BeginGetScheduledWorkListMetaData(System.DateTime startDate, System.DateTime endDate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetScheduledWorkListMetaData", new object[] {
                        startDate,
                        endDate}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetScheduledWorkListMetaData and casts slot 0 to the
        /// scheduled library type.
        /// </summary>
        public ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData EndGetScheduledWorkListMetaData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Looks up scheduled metadata by the long reference that
        /// UpdateScheduledWorkListMetaDataWithListRef hands back through its ref parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetScheduledWorkListMetaDataByRef", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData GetScheduledWorkListMetaDataByRef(long scheduledListRef) {
            object[] results = this.Invoke("GetScheduledWorkListMetaDataByRef", new object[] {
                        scheduledListRef});
            return ((ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Starts GetScheduledWorkListMetaDataByRef asynchronously with the reference as the only
        /// argument.
        /// </summary>
        public System.IAsyncResult BeginGetScheduledWorkListMetaDataByRef(long scheduledListRef, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetScheduledWorkListMetaDataByRef", new object[] {
                        scheduledListRef}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetScheduledWorkListMetaDataByRef and casts slot 0 to
        /// the scheduled library type.
        /// </summary>
        public ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData EndGetScheduledWorkListMetaDataByRef(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetScheduledWorkListMetaDataByGuid", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData GetScheduledWorkListMetaDataByGuid(string[] guids) {
            // The key array is nested as a single element, for the same array-covariance reason as
            // in GetWorkListMetaDataByGuid.
            object[] results = this.Invoke("GetScheduledWorkListMetaDataByGuid", new object[] {
                        guids});
            return ((ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Starts GetScheduledWorkListMetaDataByGuid asynchronously. The string array must stay
        /// nested so it is not spread into separate parameters.
        /// </summary>
        public System.IAsyncResult BeginGetScheduledWorkListMetaDataByGuid(string[] guids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetScheduledWorkListMetaDataByGuid", new object[] {
                        guids}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetScheduledWorkListMetaDataByGuid and casts slot 0 to
        /// the scheduled library type.
        /// </summary>
        public ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData EndGetScheduledWorkListMetaDataByGuid(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Takes a scheduled-list identifier and a date, in that order, and returns the ordinary
        /// work-list record type rather than the scheduled library type.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetSingleScheduledWorkListMetaData", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.WorkListMetaDataData GetSingleScheduledWorkListMetaData(string scheduledListUid, System.DateTime workListDate) {
            object[] results = this.Invoke("GetSingleScheduledWorkListMetaData", new object[] {
                        scheduledListUid,
                        workListDate});
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData)(results[0]));
        }
        
        /// <summary>
        /// Starts GetSingleScheduledWorkListMetaData asynchronously, keeping the
        /// identifier-then-date order of the arguments.
        /// </summary>
        public System.IAsyncResult BeginGetSingleScheduledWorkListMetaData(string scheduledListUid, System.DateTime workListDate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSingleScheduledWorkListMetaData", new object[] {
                        scheduledListUid,
                        workListDate}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetSingleScheduledWorkListMetaData and casts slot 0 to
        /// the ordinary record type.
        /// </summary>
        public ZenlaDex.Pacs.Data.WorkListMetaDataData EndGetSingleScheduledWorkListMetaData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.WorkListMetaDataData)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateScheduledWorkListMetaDataItems", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateScheduledWorkListMetaDataItems(ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData[] metaDataItems) {
            // This is an array of reference-type items, which is covariant to object[] like
            // string[]. Nesting it in a new array keeps the whole batch as one argument.
            object[] results = this.Invoke("UpdateScheduledWorkListMetaDataItems", new object[] {
                        metaDataItems});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Starts UpdateScheduledWorkListMetaDataItems asynchronously, with the batch nested as a
        /// single element.
        /// </summary>
        public System.IAsyncResult BeginUpdateScheduledWorkListMetaDataItems(ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData[] metaDataItems, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateScheduledWorkListMetaDataItems", new object[] {
                        metaDataItems}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginUpdateScheduledWorkListMetaDataItems and unboxes slot
        /// 0 to bool. A null slot 0 throws.
        /// </summary>
        public bool EndUpdateScheduledWorkListMetaDataItems(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Updates a single scheduled item and returns the service's boolean from slot 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateScheduledWorkListMetaData", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateScheduledWorkListMetaData(ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData data) {
            object[] results = this.Invoke("UpdateScheduledWorkListMetaData", new object[] {
                        data});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Starts UpdateScheduledWorkListMetaData asynchronously with the single item as the only
        /// argument.
        /// </summary>
        public System.IAsyncResult BeginUpdateScheduledWorkListMetaData(ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateScheduledWorkListMetaData", new object[] {
                        data}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginUpdateScheduledWorkListMetaData and unboxes slot 0 to
        /// bool.
        /// </summary>
        public bool EndUpdateScheduledWorkListMetaData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Works like UpdateWorkListMetaDataWithListRef: the reference goes out second and comes
        /// back in slot 1. For example, if the caller passes 0 and the reply holds true and 7,
        /// scheduledListRef becomes 7 and the call returns true.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateScheduledWorkListMetaDataWithListRef", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateScheduledWorkListMetaDataWithListRef(ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData data, ref long scheduledListRef) {
            object[] results = this.Invoke("UpdateScheduledWorkListMetaDataWithListRef", new object[] {
                        data,
                        scheduledListRef});
            // Assigned before the boolean is read, so the reference updates even when the result
            // is false. If this cast throws, the caller's variable is left as it was.
            scheduledListRef = ((long)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// scheduledListRef is only read to build the request. The updated value reaches the caller
        /// only through the ref parameter of the matching End method.
        /// </summary>
        public System.IAsyncResult BeginUpdateScheduledWorkListMetaDataWithListRef(ZenlaDex.Pacs.Data.ScheduledWorkListLibraryMetaDataData data, ref long scheduledListRef, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateScheduledWorkListMetaDataWithListRef", new object[] {
                        data,
                        scheduledListRef}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads slot 1 into scheduledListRef before returning slot 0, the same order as the
        /// synchronous call.
        /// </summary>
        public bool EndUpdateScheduledWorkListMetaDataWithListRef(System.IAsyncResult asyncResult, ref long scheduledListRef) {
            object[] results = this.EndInvoke(asyncResult);
            scheduledListRef = ((long)(results[1]));
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetEntityInformation", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.DataDictionaryData[] GetEntityInformation(string[] attributeClassNames) {
            // The class-name array is nested as a single argument, again so that array covariance
            // does not spread it into separate parameters. The reply is an array of data
            // dictionary entries.
            object[] results = this.Invoke("GetEntityInformation", new object[] {
                        attributeClassNames});
            return ((ZenlaDex.Pacs.Data.DataDictionaryData[])(results[0]));
        }
        
        /// <summary>
        /// Starts GetEntityInformation asynchronously, keeping the string array nested.
        /// </summary>
        public System.IAsyncResult BeginGetEntityInformation(string[] attributeClassNames, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEntityInformation", new object[] {
                        attributeClassNames}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetEntityInformation and casts slot 0 to the
        /// dictionary entry array.
        /// </summary>
        public ZenlaDex.Pacs.Data.DataDictionaryData[] EndGetEntityInformation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.DataDictionaryData[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetQueryableDataDictionaryItems", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.DataDictionaryData[] GetQueryableDataDictionaryItems() {
            // Parameterless, so an empty argument array is sent. The dictionary entries come back
            // from slot 0.
            object[] results = this.Invoke("GetQueryableDataDictionaryItems", new object[0]);
            return ((ZenlaDex.Pacs.Data.DataDictionaryData[])(results[0]));
        }
        
        /// <summary>
        /// Although it shares the synchronous method's name, this overload starts the asynchronous
        /// call. The overloads differ only by parameters: a callback with state starts the call,
        /// and an IAsyncResult finishes it.
        /// </summary>
        public System.IAsyncResult GetQueryableDataDictionaryItems(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetQueryableDataDictionaryItems", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// This overload finishes the asynchronous call and must receive the IAsyncResult returned
        /// by the overload that takes a callback and state.
        /// </summary>
        public ZenlaDex.Pacs.Data.DataDictionaryData[] GetQueryableDataDictionaryItems(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.DataDictionaryData[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetEntityInformationByClass", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZenlaDex.Pacs.Data.DataDictionaryData[] GetEntityInformationByClass(string[] attributeClasses) {
            // Works like GetEntityInformation but under a different operation name. The class
            // array is nested as a single argument.
            object[] results = this.Invoke("GetEntityInformationByClass", new object[] {
                        attributeClasses});
            return ((ZenlaDex.Pacs.Data.DataDictionaryData[])(results[0]));
        }
        
        /// <summary>
        /// Starts GetEntityInformationByClass asynchronously with the nested string array.
        /// </summary>
        public System.IAsyncResult BeginGetEntityInformationByClass(string[] attributeClasses, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEntityInformationByClass", new object[] {
                        attributeClasses}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by BeginGetEntityInformationByClass and casts slot 0 to the
        /// dictionary entry array.
        /// </summary>
        public ZenlaDex.Pacs.Data.DataDictionaryData[] EndGetEntityInformationByClass(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.DataDictionaryData[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetLDAPRoleList", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public  string GetLDAPRoleList()
        {
            // The role list arrives as one string in slot 0. Nothing here splits or parses it, so
            // any structure inside it is left to the caller.
            object[] results = this.Invoke("GetLDAPRoleList", new object[0]);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Starts GetLDAPRoleList asynchronously with an empty argument array.
        /// </summary>
        public System.IAsyncResult BeginGetLDAPRoleList(System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetLDAPRoleList", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Finishes the call started by BeginGetLDAPRoleList and returns slot 0 as a string. A null
        /// slot comes back as null.
        /// </summary>
        public  string EndGetLDAPRoleList(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}

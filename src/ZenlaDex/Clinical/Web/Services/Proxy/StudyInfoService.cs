/*
 * Client-side SOAP proxy for a study information service. It fetches studies by identifier or by
 * patient, asks for relevant studies, and sends back changes to keywords, comments, physicians,
 * status and protection. Each operation comes as three methods: a blocking call that runs Invoke
 * and casts element 0, and a Begin/End pair that splits the same call around an IAsyncResult. End
 * must be given the handle that its own Begin returned. Construction goes through
 * HealthCheckedProxy, which receives the ticket source, and GetStatus is inherited. No method here
 * catches anything, so SOAP faults and transport errors reach the caller.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using ZenlaDex.Clinical.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.Clinical.Web.Services.Proxy
{
    [DebuggerStepThrough]
    [DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name = "StudyInfoWebServiceSoap", Namespace = "http://services.example/hc")]
    public class StudyInfoService : HealthCheckedProxy, IStudyInfoService
    {
        /// <summary>
        /// The implicit base call goes to HealthCheckedProxy's parameterless constructor, which
        /// supplies a new CurrentTicketSource.
        /// </summary>
        public StudyInfoService() {}
        /// <summary>
        /// Lets callers supply their own ITicketSource, which is handed unchanged to
        /// HealthCheckedProxy.
        /// </summary>
        public StudyInfoService(ITicketSource ticketSource) : base(ticketSource) {}
        
        [WebMethod(MessageName = "GetStudy")]
        [SoapDocumentMethodAttribute("http://services.example/hc/GetStudy", RequestElementName = "GetStudy", RequestNamespace = "http://services.example/hc", ResponseElementName = "GetStudyResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public StudyInfo GetStudy(IdType studyId)
        {
            // The string given to Invoke must equal this method's name, because the proxy finds
            // the SOAP attribute above by that name. The object array must list the arguments in
            // parameter order. Element 0 of the response is the return value, cast to StudyInfo.
            return (StudyInfo)this.Invoke("GetStudy", new object[] { studyId })[0];
        }

        public IAsyncResult BeginGetStudy(IdType studyId, AsyncCallback callback, object asyncState)
        {
            // Begin methods reuse the blocking method's name, so the request is built from that
            // method's attribute. The outcome of the call, including any fault, is seen only when
            // the matching End is called.
            return BeginInvoke("GetStudy", new object[] { studyId }, callback, asyncState);
        }

        public StudyInfo EndGetStudy(IAsyncResult asyncResult)
        {
            // EndInvoke waits for the call to finish and rethrows its failure. Element 0 holds the
            // same value a blocking GetStudy would return.
            return (StudyInfo)EndInvoke(asyncResult)[0];
        }

        [SoapDocumentMethodAttribute("http://services.example/hc/GetStudyPartially", RequestElementName = "GetStudyPartially", RequestNamespace = "http://services.example/hc", ResponseElementName = "GetStudyPartiallyResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "GetStudyPartially")]
        public StudyInfo GetStudyPartially(IdType studyId, StudyProperty[] requestedProperties)
        {
            // requestedProperties is sent as given, after studyId. How a null or empty array is
            // treated is decided by the service, not here.
            return (StudyInfo)
                this.Invoke("GetStudyPartially",
                            new object[] { studyId, requestedProperties })[0];
        }

        public System.IAsyncResult BeginGetStudyPartially(IdType studyId, StudyProperty[] requestedProperties, System.AsyncCallback callback, object asyncState)
        {
            // Both arguments are packed in the order GetStudyPartially declares them, since the
            // request is built from that method's parameter list.
            return BeginInvoke("GetStudyPartially", new object[] { studyId, requestedProperties }, callback, asyncState);
        }

        public StudyInfo EndGetStudyPartially(System.IAsyncResult asyncResult)
        {
            return (StudyInfo)EndInvoke(asyncResult)[0];
        }

        [SoapDocumentMethodAttribute("http://services.example/hc/GetStudiesForPatient", RequestElementName = "GetStudiesForPatient", RequestNamespace = "http://services.example/hc", ResponseElementName = "GetStudiesForPatientResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "GetStudiesForPatient")]
        public StudyInfo[] GetStudiesForPatient(Patient patient)
        {
            // The cast has no guard, so a null response element comes back as null rather than as
            // an empty array.
            return (StudyInfo[])this.Invoke("GetStudiesForPatient", new object[] { patient })[0];
        }

        public System.IAsyncResult BeginGetStudiesForPatient(Patient patient, System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("GetStudiesForPatient", new object[] { patient }, callback, asyncState);
        }

        public StudyInfo[] EndGetStudiesForPatient(System.IAsyncResult asyncResult)
        {
            return (StudyInfo[])EndInvoke(asyncResult)[0];
        }

        [SoapDocumentMethodAttribute("http://services.example/hc/GetStudiesForPatientPartially", RequestElementName = "GetStudiesForPatientPartially", RequestNamespace = "http://services.example/hc", ResponseElementName = "GetStudiesForPatientPartiallyResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "GetStudiesForPatientPartially")]
        public StudyInfo[] GetStudiesForPatientPartially(Patient patient, StudyProperty[] requestedProperties)
        {
            // This has the same shape as GetStudiesForPatient with the property filter appended.
            // The order patient, then requestedProperties, must match the parameter list.
            return (StudyInfo[])this.Invoke("GetStudiesForPatientPartially", new object[] { patient, requestedProperties })[0];
        }

        public System.IAsyncResult BeginGetStudiesForPatientPartially(Patient patient, StudyProperty[] requestedProperties, System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("GetStudiesForPatientPartially", new object[] { patient, requestedProperties }, callback, asyncState);
        }

        public StudyInfo[] EndGetStudiesForPatientPartially(System.IAsyncResult asyncResult)
        {
            return (StudyInfo[])EndInvoke(asyncResult)[0];
        }

        [SoapDocumentMethodAttribute("http://services.example/hc/GetRelevantStudies", RequestElementName = "GetRelevantStudies", RequestNamespace = "http://services.example/hc", ResponseElementName = "GetRelevantStudiesResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "GetRelevantStudies")]
        public StudyInfo[] GetRelevantStudies(string relevancyRules, StudyInfo study)
        {
            // relevancyRules is forwarded unchanged together with the reference study; the proxy
            // neither parses nor checks it.
            return (StudyInfo[])this.Invoke("GetRelevantStudies", new object[] { relevancyRules, study })[0];
        }

        public System.IAsyncResult BeginGetRelevantStudies(string relevancyRules, StudyInfo study, System.AsyncCallback callback, object asyncState)
        {
            // The Begin variant sends the same two values in the same order, and nothing is
            // validated before the request starts.
            return BeginInvoke("GetRelevantStudies", new object[] { relevancyRules, study }, callback, asyncState);
        }

        public StudyInfo[] EndGetRelevantStudies(System.IAsyncResult asyncResult)
        {
            return (StudyInfo[])EndInvoke(asyncResult)[0];
        }
        
        [SoapDocumentMethodAttribute("http://services.example/hc/UpdateKeywords", RequestElementName = "UpdateKeywords", RequestNamespace = "http://services.example/hc", ResponseElementName = "UpdateKeywordsResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "UpdateKeywords")]
        public void UpdateKeywords(StudyInfo study)
        {
            // A void operation: the result array from Invoke is dropped, so success shows only as
            // the absence of an exception.
            this.Invoke("UpdateKeywords", new object[] { study });
        }

        public System.IAsyncResult BeginUpdateKeywords(StudyInfo study, System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("UpdateKeywords", new object[] { study }, callback, asyncState);
        }

        public void EndUpdateKeywords(System.IAsyncResult asyncResult)
        {
            // EndInvoke is still needed for void operations. It completes the call and raises any
            // fault that occurred after BeginUpdateKeywords returned.
            EndInvoke(asyncResult);
        }

        [SoapDocumentMethodAttribute("http://services.example/hc/UpdatePacsStudyComments", RequestElementName = "UpdatePacsStudyComments", RequestNamespace = "http://services.example/hc", ResponseElementName = "UpdatePacsStudyCommentsResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "UpdatePacsStudyComments")]
        public void UpdatePacsStudyComments(StudyInfo study)
        {
            // The whole StudyInfo is sent, as in the other Update methods; which of its fields the
            // service reads is not decided by the proxy.
            this.Invoke("UpdatePacsStudyComments", new object[] { study });
        }

        public System.IAsyncResult BeginUpdatePacsStudyComments(StudyInfo study, System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("UpdatePacsStudyComments", new object[] { study }, callback, asyncState);
        }

        public void EndUpdatePacsStudyComments(System.IAsyncResult asyncResult)
        {
            EndInvoke(asyncResult);
        }

        [SoapDocumentMethodAttribute("http://services.example/hc/AddPacsStudyComment", RequestElementName = "AddPacsStudyComment", RequestNamespace = "http://services.example/hc", ResponseElementName = "AddPacsStudyCommentResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "AddPacsStudyComment")]
        public Comment[] AddPacsStudyComment(StudyInfo study, Comment newComment)
        {
            // Both the study and the new comment are sent. The returned Comment array is whatever
            // the service places in the first response element, cast without checks.
            return (Comment[])this.Invoke("AddPacsStudyComment", new object[] { study, newComment })[0];
        }

        public System.IAsyncResult BeginAddPacsStudyComment(StudyInfo study, Comment newComment, System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("AddPacsStudyComment", new object[] { study, newComment }, callback, asyncState);
        }

        public Comment[] EndAddPacsStudyComment(System.IAsyncResult asyncResult)
        {
            // Returns the Comment array produced by the AddPacsStudyComment call that this handle
            // belongs to.
            return (Comment[])EndInvoke(asyncResult)[0];
        }

        [SoapDocumentMethodAttribute("http://services.example/hc/EditPacsStudyComment", RequestElementName = "EditPacsStudyComment", RequestNamespace = "http://services.example/hc", ResponseElementName = "EditPacsStudyCommentResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "EditPacsStudyComment")]
        public Comment[] EditPacsStudyComment(StudyInfo study, Comment comment)
        {
            return (Comment[])this.Invoke("EditPacsStudyComment", new object[] { study, comment })[0];
        }

        /// <summary>
        /// The parameter is called newComment here, but it sits in the same second position as
        /// comment in EditPacsStudyComment, so it is serialized as that parameter.
        /// </summary>
        public System.IAsyncResult BeginEditPacsStudyComment(StudyInfo study, Comment newComment, System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("EditPacsStudyComment", new object[] { study, newComment }, callback, asyncState);
        }

        public Comment[] EndEditPacsStudyComment(System.IAsyncResult asyncResult)
        {
            return (Comment[])EndInvoke(asyncResult)[0];
        }


        [SoapDocumentMethodAttribute("http://services.example/hc/DeletePacsStudyComment", RequestElementName = "DeletePacsStudyComment", RequestNamespace = "http://services.example/hc", ResponseElementName = "DeletePacsStudyCommentResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "DeletePacsStudyComment")]
        public Comment[] DeletePacsStudyComment(StudyInfo study, Comment comment)
        {
            // As with the edit call, the comment is passed in full after the study, and the
            // service's Comment array is returned as the result.
            return (Comment[])this.Invoke("DeletePacsStudyComment", new object[] { study, comment })[0];
        }

        /// <summary>
        /// newComment is sent as the comment to delete, in the same second slot that the blocking
        /// overload uses.
        /// </summary>
        public System.IAsyncResult BeginDeletePacsStudyComment(StudyInfo study, Comment newComment, System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("DeletePacsStudyComment", new object[] { study, newComment }, callback, asyncState);
        }

        public Comment[] EndDeletePacsStudyComment(System.IAsyncResult asyncResult)
        {
            return (Comment[])EndInvoke(asyncResult)[0];
        }


        [SoapDocumentMethodAttribute("http://services.example/hc/UpdatePerformingPhysician", RequestElementName = "UpdatePerformingPhysician", RequestNamespace = "http://services.example/hc", ResponseElementName = "UpdatePerformingPhysicianResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "UpdatePerformingPhysician")]
        public void UpdatePerformingPhysician(StudyInfo study)
        {
            // The physician, reading-physician, status and protection updates all send only the
            // StudyInfo and return nothing, so each differs from the others only in its SOAP
            // action and element names.
            this.Invoke("UpdatePerformingPhysician", new object[] { study });
        }

        public System.IAsyncResult BeginUpdatePerformingPhysician(StudyInfo study, System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("UpdatePerformingPhysician", new object[] { study }, callback, asyncState);
        }

        public void EndUpdatePerformingPhysician(System.IAsyncResult asyncResult)
        {
            // Completes the call and throws any fault raised by the service.
            EndInvoke(asyncResult);
        }

        [SoapDocumentMethodAttribute("http://services.example/hc/UpdatePhysicianReadingStudy", RequestElementName = "UpdatePhysicianReadingStudy", RequestNamespace = "http://services.example/hc", ResponseElementName = "UpdatePhysicianReadingStudyResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "UpdatePhysicianReadingStudy")]
        public void UpdatePhysicianReadingStudy(StudyInfo study)
        {
            // Sends the study exactly as UpdatePerformingPhysician does; only the action and
            // element names tell the two apart on the wire.
            this.Invoke("UpdatePhysicianReadingStudy", new object[] { study });
        }

        public System.IAsyncResult BeginUpdatePhysicianReadingStudy(StudyInfo study, System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("UpdatePhysicianReadingStudy", new object[] { study }, callback, asyncState);
        }

        public void EndUpdatePhysicianReadingStudy(System.IAsyncResult asyncResult)
        {
            EndInvoke(asyncResult);
        }

        [SoapDocumentMethodAttribute("http://services.example/hc/UpdatePacsStudyStatus", RequestElementName = "UpdatePacsStudyStatus", RequestNamespace = "http://services.example/hc", ResponseElementName = "UpdatePacsStudyStatusResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "UpdatePacsStudyStatus")]
        public void UpdatePacsStudyStatus(StudyInfo study)
        {
            this.Invoke("UpdatePacsStudyStatus", new object[] { study });
        }

        public System.IAsyncResult BeginUpdatePacsStudyStatus(StudyInfo study, System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("UpdatePacsStudyStatus", new object[] { study }, callback, asyncState);
        }

        public void EndUpdatePacsStudyStatus(System.IAsyncResult asyncResult)
        {
            EndInvoke(asyncResult);
        }

        [SoapDocumentMethodAttribute("http://services.example/hc/UpdateStudyProtection", RequestElementName = "UpdateStudyProtection", RequestNamespace = "http://services.example/hc", ResponseElementName = "UpdateStudyProtectionResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "UpdateStudyProtection")]
        public void UpdateStudyProtection(StudyInfo study)
        {
            this.Invoke("UpdateStudyProtection", new object[] { study });
        }

        public System.IAsyncResult BeginUpdateStudyProtection(StudyInfo study, System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("UpdateStudyProtection", new object[] { study }, callback, asyncState);
        }

        public void EndUpdateStudyProtection(System.IAsyncResult asyncResult)
        {
            // Must be called once for each BeginUpdateStudyProtection to finish that call and
            // observe any fault; it returns nothing.
            EndInvoke(asyncResult);
        }

        [SoapDocumentMethodAttribute("http://services.example/hc/GetAccessedApplicationServices", RequestElementName = "GetAccessedApplicationServices", RequestNamespace = "http://services.example/hc", ResponseElementName = "GetAccessedApplicationServicesResponse", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [WebMethod(MessageName = "GetAccessedApplicationServices")]
        public ApplicationServiceType[] GetAccessedApplicationServices()
        {
            // The operation takes no arguments, so an empty object array is passed. The first
            // response element is cast to ApplicationServiceType[].
            return (ApplicationServiceType[])this.Invoke("GetAccessedApplicationServices", new object[0])[0];
        }

        public System.IAsyncResult BeginGetAccessedApplicationServices(System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("GetAccessedApplicationServices", new object[0], callback, asyncState);
        }

        public ApplicationServiceType[] EndGetAccessedApplicationServices(System.IAsyncResult asyncResult)
        {
            // Pass only a handle from BeginGetAccessedApplicationServices. A handle from another
            // Begin method carries that call's results, and the cast to ApplicationServiceType[]
            // would fail.
            return (ApplicationServiceType[])EndInvoke(asyncResult)[0];
        }
    }
}

/*
 * Declares the service contracts for comment serialization in both directions, change
 * notifications, and lookups of orders, patients and studies. Each Get...Partially method mirrors
 * a full Get and also takes an array of this namespace's property enums naming the subset
 * requested. The comment methods of IStudyInfoService return a Comment array rather than void, so
 * each change hands the caller a comment array.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZenlaDex.Clinical.Data
{
    public interface ICommentDeserializer
    {
        Comment[] Deserialize(string studyCommentsString);
    }

    public interface ICommentSerializer
    {
        string Serialize(Comment[] comments);
    }

    public interface IMessagePublisher
    {
        void PublishStudyBulkUpdate(string radiologistName, IEnumerable<string> studyUids);
        void PublishStudyStatusChanged(GlobalStudyId globalStudyId, PacsStudyStatus studyStatus);
        void PublishStudyPriorityChanged(IEnumerable<string> studyUids, string studyPriority);
    }

    public interface IOrderInfoService
    {
        OrderInfo GetOrderForStudy(IdType orderId, IdType studyId);
        OrderInfo GetOrderForStudyPartially(IdType orderId, IdType studyId, OrderProperty[] requestedProperties);
    }

    public interface IPatientInfoService
    {
        Patient GetPatient(IdType patientId);
        Patient GetPatientPartially(IdType patientId, PatientProperty[] requestedProperties);
        void UpdatePatientName(Patient patient);
    }

    public interface IStudyInfoService
    {
        StudyInfo GetStudy(IdType studyId);
        StudyInfo GetStudyPartially(IdType studyId, StudyProperty[] requestedProperties);
        StudyInfo[] GetStudiesForPatient(Patient patient);
        StudyInfo[] GetStudiesForPatientPartially(Patient patient, StudyProperty[] requestedProperties);
        void UpdateKeywords(StudyInfo study);
        void UpdatePacsStudyComments(StudyInfo study);
        Comment[] AddPacsStudyComment(StudyInfo study, Comment newComment);
        Comment[] EditPacsStudyComment(StudyInfo study, Comment comment);
        Comment[] DeletePacsStudyComment(StudyInfo study, Comment comment);
        void UpdatePerformingPhysician(StudyInfo study);
        void UpdatePhysicianReadingStudy(StudyInfo study);
        void UpdatePacsStudyStatus(StudyInfo study);
        void UpdateStudyProtection(StudyInfo study);
        ApplicationServiceType[] GetAccessedApplicationServices();
    }

    public interface IWorkListMetaData
    {
        WorkListTypes WorkListType { get; set; }
        /// <summary>
        /// ArrayList is untyped, so column entries come back as object and must be cast by the
        /// reader.
        /// </summary>
        ArrayList WorkListColumns { get; set; }
        string QueryString { get; set; }
        string Sorting { get; set; }
    }
}

/*
 * Asynchronous study information operations built on IEnterpriseStudyInfoService: fetching studies
 * by id or by patient, in full or in part, finding relevant studies by rule text, and writing
 * keywords, comments, physicians, status and protection back for a StudyInfo. Most operations are
 * split into a Begin call, which takes an AsyncCallback and a state object and returns an
 * IAsyncResult, and an End call, which takes that result and yields the outcome.
 */
using System;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services.Description;
using ZenlaDex;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;


namespace ZenlaDex.Framework.Services
{
  public interface IAsyncEnterpriseStudyInfoService : IEnterpriseStudyInfoService
  {
    // retrieves all studies of a patient from a selected location
    IAsyncResult BeginGetStudiesForPatientFromLocation(
      ZenlaDex.Clinical.Data.Patient patient,
      GlobalAeId location,
      AsyncCallback callback, object asyncState
    );

    // retrieves all studies of a patient from a selected location
    StudyInfo[] EndGetStudiesForPatientFromLocation(IAsyncResult asyncResult);

    /// <summary>
    /// BeginGetStudy starts a lookup by IdType, and EndGetStudy returns a single StudyInfo, whereas
    /// the patient queries return arrays.
    /// </summary>
    IAsyncResult BeginGetStudy(
      IdType studyId,
      AsyncCallback callback, object asyncState
    );

    StudyInfo EndGetStudy(IAsyncResult asyncResult);


    /// <summary>
    /// The Partially variants add a StudyProperty array naming the properties the caller asks for,
    /// and they keep the same result types as the full calls.
    /// </summary>
    IAsyncResult BeginGetStudyPartially(
       IdType studyId,       
       StudyProperty[] requestedProperties,
       AsyncCallback callback, object asyncState
       );

    StudyInfo EndGetStudyPartially(IAsyncResult asyncResult);


    IAsyncResult BeginGetStudiesForPatient(
      ZenlaDex.Clinical.Data.Patient patient,
      AsyncCallback callback, object asyncState
    );

    StudyInfo[] EndGetStudiesForPatient(IAsyncResult asyncResult);


    IAsyncResult BeginGetStudiesForPatientPartially(
      ZenlaDex.Clinical.Data.Patient patient,
      StudyProperty[] requestedProperties,
      AsyncCallback callback, object asyncState
    );

    StudyInfo[] EndGetStudiesForPatientPartially(IAsyncResult asyncResult);

    /// <summary>
    /// The relevancy rules arrive as a plain string, together with the study for which relevant
    /// studies are sought.
    /// </summary>
    IAsyncResult BeginGetRelevantStudies(
      string relevancyRules, 
      StudyInfo study,
      AsyncCallback callback, object asyncState
    );

    StudyInfo[] EndGetRelevantStudies(IAsyncResult asyncResult);

    IAsyncResult BeginUpdateKeywords(
        StudyInfo study,
        AsyncCallback callback, object asyncState
    );

    void EndUpdateKeywords(IAsyncResult asyncResult);

    IAsyncResult BeginUpdatePacsStudyComments(
        StudyInfo study,
        AsyncCallback callback, object asyncState
    );

    void EndUpdatePacsStudyComments(IAsyncResult asyncResult);

    /// <summary>
    /// Adding, editing and deleting a comment each take the study and one Comment and end with a
    /// Comment array, while the other update calls end with void.
    /// </summary>
    IAsyncResult BeginAddPacsStudyComment(
        StudyInfo study,
        Comment newComment,
        AsyncCallback callback, object asyncState
    );

    Comment[] EndAddPacsStudyComment(IAsyncResult asyncResult);

    IAsyncResult BeginEditPacsStudyComment(
        StudyInfo study,
        Comment newComment,
        AsyncCallback callback, object asyncState
    );

    Comment[] EndEditPacsStudyComment(IAsyncResult asyncResult);

    IAsyncResult BeginDeletePacsStudyComment(
        StudyInfo study,
        Comment newComment,
        AsyncCallback callback, object asyncState
    );

    Comment[] EndDeletePacsStudyComment(IAsyncResult asyncResult);

    IAsyncResult BeginUpdatePerformingPhysician(
        StudyInfo study,
        AsyncCallback callback, object asyncState
    );

    void EndUpdatePerformingPhysician(IAsyncResult asyncResult);

    IAsyncResult BeginUpdatePhysicianReadingStudy(
        StudyInfo study,
        AsyncCallback callback, object asyncState
    );

    void EndUpdatePhysicianReadingStudy(IAsyncResult asyncResult);

    IAsyncResult BeginUpdatePacsStudyStatus(
        StudyInfo study,
        AsyncCallback callback, object asyncState
    );

    void EndUpdatePacsStudyStatus(IAsyncResult asyncResult);

    IAsyncResult BeginUpdateStudyProtection(
        StudyInfo study,
        AsyncCallback callback, object asyncState
    );

    void EndUpdateStudyProtection(IAsyncResult asyncResult);

    /// <summary>
    /// GetStatus is the only call here offered both directly and as a Begin/End pair, and each form
    /// yields a HealthCheckReport.
    /// </summary>
    IAsyncResult BeginGetAccessedApplicationServices(AsyncCallback callback, object asyncState);
    ApplicationServiceType[] EndGetAccessedApplicationServices(IAsyncResult asyncResult);
    HealthCheckReport GetStatus();
    IAsyncResult BeginGetStatus(AsyncCallback callback, object asyncState);
    HealthCheckReport EndGetStatus(IAsyncResult asyncResult);
    string Url
    {
            get;
    }
    /// <summary>
    /// Abort takes no IAsyncResult, so it is not tied to one pending Begin call.
    /// </summary>
    void Abort();
  }

}

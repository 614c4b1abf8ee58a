/*
 * Scripting entry point to the application. It reads and writes context server values, tags and
 * transmits studies, runs queries, moves the cursor and focus, and adds studies to the text area.
 */
namespace ZenlaDex.Scripting
{
    /// <summary>
    /// Keys for GetValueFromContextServer and SetValueIntoContextServer; values are read and
    /// written as strings.
    /// </summary>
    public enum ContextServerAttributes
    {
        PatientId,
        StudyUid,
        AccessionNumber,
        StudyStatus,
        UserName,
        Password,
    }

    public interface IScriptApplication
    {
        string GetValueFromContextServer(ContextServerAttributes contextServerAttribute);

        void SetValueIntoContextServer(ContextServerAttributes contextServerAttribute, string valueToSet);

        void ContextServerDoAction(string actionName, string paramTwo, string paramThree, string paramFour);

        /// <summary>
        /// The keyword and transmit methods each come in four forms. They name a study by UID, by
        /// patient ID plus accession number, by global patient ID plus accession number, or by
        /// accession number alone, and each returns a bool.
        /// </summary>
        bool AssociateKeywordWithStudyUid(string studyUid, string keyword);

        bool AssociateKeywordWithPidAcn(string patientId, string accessionNumber, string keyword);

        bool AssociateKeywordWithGlobalPidAcn(string globalPatientId, string accessionNumber, string keyword);

        bool AssociateKeywordWithAcn(string accessionNumber, string keyword);

        bool TransmitStudyWithStudyUid(string studyUid, string aeTitle);

        bool TransmitStudyWithPidAcn(string patientId, string accessionNumber, string aeTitle);

        bool TransmitStudyWithGlobalPidAcn(string globalPatientId, string accessionNumber, string aeTitle);

        bool TransmitStudyWithAcn(string accessionNumber, string aeTitle);

        void FireApplicationEventFromScript(object appEvent);

        /// <summary>
        /// Conduct a query
        /// </summary>
        /// <param name="constraint">What to query based - currently limited to studies</param>
        /// <param name="columns">What columns to retrieve based on query</param>
        System.Collections.ArrayList Query(string constraint, string[] columns);

        // for robotic navigation
        void PositionCursor(ScriptCursorLocations location);
        /// <summary>
        /// These overloads place the cursor at a named location, a screen point, or by text.
        /// </summary>
        void PositionCursor(System.Drawing.Point location);
        void PositionCursor(string text);
        void ActivateTextArea();
        void ActivateListArea();

        // Common Scripting Utilities
        void AddToTextArea(string patientId, string accessionNumber);
        void AddToTextArea(string studyUid);

        bool MakeStudyVIP(string studyUid);

    }
}

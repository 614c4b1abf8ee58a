/*
 * Declares audit hooks for exports of images, AVI clips and wizards, and for studies holding
 * unsupported object classes; each takes the study, patient and destination strings that identify
 * the event.
 */
using System;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public interface IAudit
    {
        void AuditExportImages(String[] imageUid, String studyUid, String patientId, String destination, String eventInfo);

        void AuditExportAVI(String[] objectUids, String studyUid,
            String patientId, String destination, String eventInfo,
            String selectionMode);

        void AuditExportWizard(string wizardID, string wizardName, string wizardDescription,
            string wizardDestination);

        void AuditUnsupportedObjects(String accessionNumber, String studyUid, String patientId,
            int numUnsupportedSopClassUids, String unsupportedSopClassUidList);
    }
}

/*
 * Builds audit records for actions in the study viewer and hands them to LogMapEvent as an array
 * of MapEventEntity. The audited actions are patient linking, image export to another destination,
 * AVI export, wizard publishing, unsupported objects, and patient or study viewing. Each public
 * method reads the current user from LoginSessionManager's default session and fills every field
 * of each record. It writes either one record per audited object or a single summary record, then
 * makes one LogMapEvent call with the whole array. The methods keep no state of their own between
 * calls, so they need no particular calling order.
 */
using System;
using System.Collections.Generic;
using System.Net;
using ZenlaDex.Framework;
using ZenlaDex.Security.Audit.Data;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay
{
	// Class providing for abstraction of the Audit process for the Study Viewer
	public class StudyImageViewerAudit : ImpaxAuditBase, IAudit
	{
        // Audits Patient Link events
        public void AuditPatientLinks( List<PatientIdentifier> patientIdentifiers, int linkId )
        {
            // Holds one record per patient identifier, so linking n identifiers writes n records
            // that share the same link id and batch identifier.
            MapEventEntity[] mapEvents;

            // Unlike the export methods, there is no early return on an empty list: a zero-length
            // array still reaches LogMapEvent. A null list throws here.
            int numPatientIdentifiers = patientIdentifiers.Count;
            mapEvents = new MapEventEntity[numPatientIdentifiers];

            // This method takes USER_ID from the session's UserId, while every other method here
            // uses UserName.
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();
            string userName = loginSession.UserId;
            // One GUID is created per call, not per record, so every record written by the same
            // link request carries the same IDENTIFIER value.
            string identifier = Guid.NewGuid().ToString();
            // This is the batch size, stored in every record's NUM_OBJECTS. For example, linking 3
            // identifiers writes 3 records, each with NUM_OBJECTS 3.
            int numObj = patientIdentifiers.Count;
            string patientId;

            for( int i=0; i < numPatientIdentifiers; ++i )
            {
                PatientIdentifier patientIdentifier = patientIdentifiers[i];
                patientId = patientIdentifier.PatientId;

                mapEvents[i] = new MapEventEntity();
                // The host name is looked up again for each record rather than once per call.
                mapEvents[i].HOST         = System.Net.Dns.GetHostName();
                mapEvents[i].USER_ID      = userName;
                mapEvents[i].EVENT_CLASS  = MapClassType.AUDIT;
                mapEvents[i].EVENT_TYPE   = MapEventType.PATIENT_LINK_REQUESTED;
                mapEvents[i].EVENT_INDEX  = 0;
                mapEvents[i].EVENT_LEVEL  = 0;
                mapEvents[i].OBJECT_CLASS = "STUDY";
                // OBJECT_REF carries the caller's link id, tying each record to the link rather
                // than to a stored study.
                mapEvents[i].OBJECT_REF   = linkId;
                mapEvents[i].OBJECT_TYPE  = "";
                mapEvents[i].IDENTIFIER   = identifier;
                mapEvents[i].SOURCE       = "IMPAX";
                mapEvents[i].DESTINATION  = "";
                mapEvents[i].NUM_OBJECTS  = numObj;
                mapEvents[i].QUANTITY     = 0;
                mapEvents[i].ELAPSED_TIME = 0;
                mapEvents[i].VIEWED       = "";
                // EVENT_INFO gets the whole identifier's ToString text, while PATIENT_ID below
                // gets only its PatientId part.
                mapEvents[i].EVENT_INFO   = patientIdentifier.ToString();
                mapEvents[i].JOB_ID       = "job_id";
                mapEvents[i].JOB_ISSUER_ID= "job_issuer_id";
                mapEvents[i].STUDY_UID    = "";
                mapEvents[i].PATIENT_ID   = patientId;
                mapEvents[i].MACHINE_ID   = System.Environment.MachineName;
                mapEvents[i].DATA_ID      = "data_id";
                mapEvents[i].SENT_TO_ARR  = "";
            }

            // The whole batch is passed in a single call after every element has been filled.
            LogMapEvent(mapEvents);
        }

        // Audits send images to another impax destination event
        public void AuditExportImages( Quatenex.Healthcare.Impax.Integrations.ObjectIdentifiers[] objectIdentifiers, string patientId, string destination, string eventInfo )
        {
            // Writes one SENT_TO_IMPAX record per exported object. Study UID and SOP instance UID
            // are read from each ObjectIdentifiers entry, so one call may cover objects from
            // several studies.
            log.Debug("AuditExportImages():  auditing export images message");

            // Find out how many images are being sent
            int numOfEvents = objectIdentifiers.Length;

            // An empty array ends the method without writing any audit record. A null array would
            // already have thrown at Length.
            if ( numOfEvents <= 0 )
            {
                log.Debug("AuditExportImages():  no image to export, returning without performing audit.");
                return;
            }

            // The array length equals the object count, and the loop fills every slot before
            // logging.
            MapEventEntity[] mapEvents = new ZenlaDex.Security.Audit.Data.MapEventEntity[numOfEvents];
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();

            // Set the event details for the audit trail
            for ( int i=0; i < numOfEvents; i++ )
            {
                mapEvents[i] = new ZenlaDex.Security.Audit.Data.MapEventEntity();
                mapEvents[i].HOST         = System.Net.Dns.GetHostName();
                mapEvents[i].USER_ID      = loginSession.UserName;
                mapEvents[i].EVENT_CLASS  = ZenlaDex.Security.Audit.Data.MapClassType.AUDIT; // constant
                mapEvents[i].EVENT_TYPE   = ZenlaDex.Security.Audit.Data.MapEventType.SENT_TO_IMPAX; // constant
                mapEvents[i].EVENT_INDEX  = 1;
                mapEvents[i].EVENT_LEVEL  = 0;
                mapEvents[i].OBJECT_CLASS = "IMAGES"; // constant
                mapEvents[i].OBJECT_REF   = 0;
                mapEvents[i].OBJECT_TYPE  = "IMAGES"; // constant
                // Each record is keyed by the object's SOP instance UID, giving one audit row per
                // image.
                mapEvents[i].IDENTIFIER   = objectIdentifiers[i].SopInstanceUID;
                mapEvents[i].SOURCE       = "IMPAX";
                mapEvents[i].DESTINATION  = destination;
                // NUM_OBJECTS and QUANTITY are 1 per record; the image count shows up as the
                // number of records, not in any single field.
                mapEvents[i].NUM_OBJECTS  = 1;
                mapEvents[i].QUANTITY     = 1;
                mapEvents[i].ELAPSED_TIME = 0;
                mapEvents[i].EVENT_INFO   = eventInfo;
                mapEvents[i].JOB_ID       = "job_id";
                mapEvents[i].JOB_ISSUER_ID= "job_issuer_id";
                // Unlike the string overload, the study UID comes from each object rather than
                // from one parameter.
                mapEvents[i].STUDY_UID    = objectIdentifiers[i].StudyUID;
                mapEvents[i].PATIENT_ID   = patientId;
                mapEvents[i].MACHINE_ID   = Environment.MachineName;
                mapEvents[i].DATA_ID      = "data_id";
            }

            // Write audit trail
            LogMapEvent(mapEvents);
        }

        // Audits send images to another impax destination event
        public void AuditExportImages( string[] imageUids, string studyUid, string patientId, string destination, string eventInfo )
        {
            // This overload takes bare image UIDs plus one study UID that is applied to every
            // record.
            log.Debug("AuditExportImages():  auditing export images message");

            // Find out how many images are being sent
            int numOfEvents = imageUids.GetLength(0);

            // An empty array ends the method with no audit record written.
            if ( numOfEvents <= 0 )
            {
                log.Debug("AuditExportImages():  no image to export, returning without performing audit.");
                return;
            }

            MapEventEntity[] mapEvents = new ZenlaDex.Security.Audit.Data.MapEventEntity[numOfEvents];
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();

            string userName = loginSession.UserName;

            // Set the event details for the audit trail
            for (int i=0; i<numOfEvents; i++)
            {
                mapEvents[i] = new ZenlaDex.Security.Audit.Data.MapEventEntity();
                mapEvents[i].HOST         = System.Net.Dns.GetHostName();
                mapEvents[i].USER_ID      = userName;
                mapEvents[i].EVENT_CLASS  = ZenlaDex.Security.Audit.Data.MapClassType.AUDIT; // constant
                mapEvents[i].EVENT_TYPE   = ZenlaDex.Security.Audit.Data.MapEventType.SENT_TO_IMPAX; // constant
                mapEvents[i].EVENT_INDEX  = 1;
                mapEvents[i].EVENT_LEVEL  = 0;
                mapEvents[i].OBJECT_CLASS = "IMAGES"; // constant
                mapEvents[i].OBJECT_REF   = 0;
                mapEvents[i].OBJECT_TYPE  = "IMAGES"; // constant
                // The image UID from the caller becomes the record's IDENTIFIER, one record per
                // UID.
                mapEvents[i].IDENTIFIER   = imageUids[i];
                mapEvents[i].SOURCE       = "IMPAX";
                mapEvents[i].DESTINATION  = destination;
                mapEvents[i].NUM_OBJECTS  = 1;
                mapEvents[i].QUANTITY     = 1;
                mapEvents[i].ELAPSED_TIME = 0;
                mapEvents[i].EVENT_INFO   = eventInfo;
                mapEvents[i].JOB_ID       = "job_id";
                mapEvents[i].JOB_ISSUER_ID= "job_issuer_id";
                // Every record in this call shares the single studyUid passed in.
                mapEvents[i].STUDY_UID    = studyUid;
                mapEvents[i].PATIENT_ID   = patientId;
                mapEvents[i].MACHINE_ID   = Environment.MachineName;
                mapEvents[i].DATA_ID      = "data_id";
            }

            // Write audit trail
            LogMapEvent(mapEvents);
        }

        // Audits export AVI event
        public void AuditExportAVI( string[] objectUids, string studyUid, string patientId, string destination, string eventInfo, string selectionMode )
        {
            // Writes exactly one summary record whatever the selection mode. The mode decides the
            // object class, the object count and how EVENT_INFO is worded.
            log.Debug("AuditExportAVI():  auditing export AVI message");

            string eventInfoTemp = eventInfo;
            // EVENT_INFO grows in steps. For example, "Exported" with destination "c:\a.avi"
            // becomes "Exported. File c:\a.avi", and a mode-specific suffix is appended below.
            eventInfoTemp += ". File " + destination;

           // Set object_class and object_type fields
            string auditInfoClass  = selectionMode;
            int    numOfEvents = 1;

            // STUDY and SERIES keep numOfEvents at 1 and use the mode string as the object class.
            // Any other mode, including null, is audited as IMAGES.
            if ( selectionMode == "STUDY" || selectionMode == "SERIES" )
            {
                if (selectionMode == "SERIES")
                {
                    // SERIES mode reads objectUids[0], so the array must hold at least one element
                    // or this throws.
                    eventInfoTemp += " created for SERIES with UID (" + objectUids[0] + ")";
                }
                else
                {
                    eventInfoTemp += " created for STUDY with UID (" + studyUid + ")";
                }
            }
            else
            {
                auditInfoClass  = "IMAGES";
                // In image mode, the record's NUM_OBJECTS becomes the number of UIDs passed.
                numOfEvents = objectUids.GetLength(0);

                // Image mode with no UIDs returns without writing a record. STUDY and SERIES modes
                // skip this check.
                if ( numOfEvents <= 0 )
                {
                    log.Debug("AuditExportAVI():  no image to export, returning without performing audit.");
                    return;
                }

                string sopInstanceUids = "";

                // The UIDs are joined with ", " between neighbours only, so {"a","b","c"} yields
                // "a, b, c" and a single UID gets no separator.
                for (int i=0; i<numOfEvents; i++)
                {
                    sopInstanceUids = sopInstanceUids + objectUids[i];

                    if ( (i!=numOfEvents-1) && (numOfEvents>1) )
                    {
                        sopInstanceUids = sopInstanceUids + ", ";
                    }
                }

                eventInfoTemp += " created for IMAGES with UID (" + sopInstanceUids + ")";
            }

            // Set the event details for the audit trail
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();
            string userName = loginSession.UserName;
            
            // A single record is written even for many images; the image count is carried in
            // NUM_OBJECTS.
            MapEventEntity [] mapEvents = new ZenlaDex.Security.Audit.Data.MapEventEntity[1];
            mapEvents[0] = new ZenlaDex.Security.Audit.Data.MapEventEntity();
            mapEvents[0].HOST         = System.Net.Dns.GetHostName();
            mapEvents[0].USER_ID      = userName;
            mapEvents[0].EVENT_CLASS  = ZenlaDex.Security.Audit.Data.MapClassType.AUDIT; // constant
            mapEvents[0].EVENT_TYPE   = ZenlaDex.Security.Audit.Data.MapEventType.SENT_TO_IMPAX; // constant
            mapEvents[0].EVENT_INDEX  = 1;
            mapEvents[0].EVENT_LEVEL  = 0;
            // OBJECT_CLASS and OBJECT_TYPE both get the mode string, or "IMAGES" for any mode
            // other than STUDY or SERIES.
            mapEvents[0].OBJECT_CLASS = auditInfoClass;
            mapEvents[0].OBJECT_REF   = 0;
            mapEvents[0].OBJECT_TYPE  = auditInfoClass;
            // IDENTIFIER and DESTINATION are fixed literals here, so the file path reaches this
            // record only through the EVENT_INFO text built above.
            mapEvents[0].IDENTIFIER   = "identifier";
            mapEvents[0].SOURCE       = "IMPAX";
            mapEvents[0].DESTINATION  = "destination";
            mapEvents[0].NUM_OBJECTS  = numOfEvents;
            mapEvents[0].QUANTITY     = 1;
            mapEvents[0].ELAPSED_TIME = 0;
            mapEvents[0].EVENT_INFO   = eventInfoTemp;
            mapEvents[0].JOB_ID       = "job_id";
            mapEvents[0].JOB_ISSUER_ID= "job_issuer_id";
            mapEvents[0].STUDY_UID    = studyUid;
            mapEvents[0].PATIENT_ID   = patientId;
            mapEvents[0].MACHINE_ID   = Environment.MachineName;
            mapEvents[0].DATA_ID      = "data_id";

            // Write audit trail
            LogMapEvent(mapEvents);
        }

        // Audits export Wizard event
        public void AuditExportWizard( string wizardID, string wizardName, string wizardDescription, string wizardDestination )
        {
            // Writes one WIZARD_PUBLISHED record keyed by the wizard id, with the destination
            // passed through.
            log.Debug("AuditExportWizard():  auditing export wizard message");

            // Set the event details for the audit trail
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();
            string userName = loginSession.UserName;
            
            // With name "W" and description "D", the text is "wizardName=W, wizardDescription=D".
            string eventInfo = "wizardName=" + wizardName + ", wizardDescription=" + wizardDescription;

            MapEventEntity [] mapEvents = new ZenlaDex.Security.Audit.Data.MapEventEntity[1];

            mapEvents[0] = new ZenlaDex.Security.Audit.Data.MapEventEntity();
            mapEvents[0].HOST         = System.Net.Dns.GetHostName();
            mapEvents[0].USER_ID      = userName;
            mapEvents[0].EVENT_CLASS  = ZenlaDex.Security.Audit.Data.MapClassType.AUDIT; // constant
            mapEvents[0].EVENT_TYPE   = ZenlaDex.Security.Audit.Data.MapEventType.WIZARD_PUBLISHED; // constant
            mapEvents[0].EVENT_INDEX  = 1;
            mapEvents[0].EVENT_LEVEL  = 0;
            mapEvents[0].OBJECT_CLASS = "WIZARD"; // constant
            mapEvents[0].OBJECT_REF   = 0;
            mapEvents[0].OBJECT_TYPE  = "WIZARD"; // constant
            // The wizard id becomes the record's IDENTIFIER, and OBJECT_CLASS/OBJECT_TYPE mark the
            // record as a wizard.
            mapEvents[0].IDENTIFIER   = wizardID;
            mapEvents[0].SOURCE       = "IMPAX";
            mapEvents[0].DESTINATION  = wizardDestination;
            mapEvents[0].NUM_OBJECTS  = 1;
            mapEvents[0].QUANTITY     = 1;
            mapEvents[0].ELAPSED_TIME = 0;
            mapEvents[0].EVENT_INFO   = eventInfo;
            mapEvents[0].JOB_ID       = "job_id";
            mapEvents[0].JOB_ISSUER_ID= "job_issuer_id";
            // STUDY_UID and PATIENT_ID are fixed literals, because no study or patient is passed
            // to this method.
            mapEvents[0].STUDY_UID    = "study_id";
            mapEvents[0].PATIENT_ID   = "patient_id";
            mapEvents[0].MACHINE_ID   = Environment.MachineName;
            mapEvents[0].DATA_ID      = "data_id";

            // Write audit trail
            LogMapEvent(mapEvents);
        }

        // Audits unsupported objects event
        public void AuditUnsupportedObjects( string accessionNumber, string studyUid, string patientId, int numUnsupportedSopClassUids, string unsupportedSopClassUidList)
        {
            // Writes one record per study that had unsupported objects. The count of unsupported
            // SOP classes goes in NUM_OBJECTS and their list goes in DATA_ID.
            log.Debug("AuditUnsupportedObjects():  auditing unsupported objects message");

            // Set the event details for the audit trail
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();
            string userName = loginSession.UserName;
            
            MapEventEntity [] mapEvents = new ZenlaDex.Security.Audit.Data.MapEventEntity[1];
            mapEvents[0] = new ZenlaDex.Security.Audit.Data.MapEventEntity();
            mapEvents[0].HOST         = System.Net.Dns.GetHostName();
            mapEvents[0].USER_ID      = userName;
            mapEvents[0].EVENT_CLASS  = ZenlaDex.Security.Audit.Data.MapClassType.AUDIT;
            // This uses the same RESERVE_DIAGNOSTIC event type as AuditStudyViewed and is told
            // apart by its fixed EVENT_INFO text.
            mapEvents[0].EVENT_TYPE   = ZenlaDex.Security.Audit.Data.MapEventType.RESERVE_DIAGNOSTIC;
            mapEvents[0].EVENT_INDEX  = 1;
            mapEvents[0].EVENT_LEVEL  = 0;
            mapEvents[0].OBJECT_CLASS = "STUDY";
            mapEvents[0].OBJECT_REF   = 0;
            mapEvents[0].OBJECT_TYPE  = "STUDY";
            // The study's accession number serves as the record's IDENTIFIER.
            mapEvents[0].IDENTIFIER   = accessionNumber;
            mapEvents[0].SOURCE       = "";
            mapEvents[0].DESTINATION  = "";
            mapEvents[0].NUM_OBJECTS  = numUnsupportedSopClassUids;    // can use for number of unsupported SOP class UIDs
            mapEvents[0].QUANTITY     = 0;
            mapEvents[0].ELAPSED_TIME = 0;
            mapEvents[0].EVENT_INFO   = "Unsupported objects not viewed for study";
            mapEvents[0].JOB_ID       = "job_id";
            mapEvents[0].JOB_ISSUER_ID= "job_issuer_id";
            mapEvents[0].STUDY_UID    = studyUid;
            mapEvents[0].PATIENT_ID   = patientId;
            mapEvents[0].MACHINE_ID   = Environment.MachineName;
            // DATA_ID receives the caller's list string unchanged; it is the only method here that
            // puts caller data in this field.
            mapEvents[0].DATA_ID      = unsupportedSopClassUidList;

            // Write audit trail
            LogMapEvent(mapEvents);
        }

		/// <summary>
		/// Writes one PATIENT_VIEWED record with the number of studies in NUM_OBJECTS. patientId
		/// must not be null, because its PatientId is read below.
		/// </summary>
		public void AuditPatientViewed( int numOfStudies, string studyUid, PatientIdentifier patientId, string eventInfo )
		{
			log.Debug("AuditPatientViewed:  auditing patient viewed message");

			// Set the event details for the audit trail
			MapEventEntity [] mapEvents = new ZenlaDex.Security.Audit.Data.MapEventEntity[1];
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();
            string userName = loginSession.UserName;

			mapEvents[0] = new ZenlaDex.Security.Audit.Data.MapEventEntity();
			mapEvents[0].HOST         = System.Net.Dns.GetHostName();
			mapEvents[0].USER_ID      = userName; 
			mapEvents[0].EVENT_CLASS  = ZenlaDex.Security.Audit.Data.MapClassType.AUDIT;  // constant
			mapEvents[0].EVENT_TYPE   = ZenlaDex.Security.Audit.Data.MapEventType.PATIENT_VIEWED;  // constant
			// EVENT_INDEX is 0 for the viewing events and 1 for the export, wizard and
			// unsupported-object events.
			mapEvents[0].EVENT_INDEX  = 0;
			mapEvents[0].EVENT_LEVEL  = 0;
			mapEvents[0].OBJECT_CLASS = "" ;
			mapEvents[0].OBJECT_REF   = 0;
			mapEvents[0].OBJECT_TYPE  = "PATIENT"; // constant
			mapEvents[0].IDENTIFIER   = "";
			mapEvents[0].SOURCE       = "";
			mapEvents[0].DESTINATION  = "";
			mapEvents[0].NUM_OBJECTS  = numOfStudies;
			mapEvents[0].QUANTITY     = 0;
			mapEvents[0].ELAPSED_TIME = 0;
			// Unlike the export methods, EVENT_INFO is the caller's text unchanged, with nothing
			// appended.
			mapEvents[0].EVENT_INFO   = eventInfo;
			mapEvents[0].JOB_ID       = "";
			mapEvents[0].JOB_ISSUER_ID= "";
			mapEvents[0].STUDY_UID    = studyUid;
			// Only the PatientId part of the identifier is stored; a null patientId throws here,
			// before LogMapEvent is called.
			mapEvents[0].PATIENT_ID   = patientId.PatientId;
			mapEvents[0].MACHINE_ID   = Environment.MachineName;
			mapEvents[0].DATA_ID      = "";

			// Write audit trail
			LogMapEvent(mapEvents);
        }

		// Audits reserve diagnostic
		public void AuditStudyViewed( long studyRef, string identifier, int numOfImages, string studyUid, PatientIdentifier patientId, string eventInfo )
		{
			// Writes one RESERVE_DIAGNOSTIC record for a viewed study, with its image count in
			// NUM_OBJECTS.
			log.Debug("AuditStudyViewed:  auditing study viewed message");

			// Set the event details for the audit trail
			LoginSession loginSession = LoginSessionManager.GetDefaultSession();
			string userName = loginSession.UserName;
			
			MapEventEntity [] mapEvents = new ZenlaDex.Security.Audit.Data.MapEventEntity[1];

			mapEvents[0] = new ZenlaDex.Security.Audit.Data.MapEventEntity();
			mapEvents[0].HOST         = System.Net.Dns.GetHostName();
			mapEvents[0].USER_ID      = userName;  
			mapEvents[0].EVENT_CLASS  = ZenlaDex.Security.Audit.Data.MapClassType.AUDIT; // constant
			mapEvents[0].EVENT_TYPE   = ZenlaDex.Security.Audit.Data.MapEventType.RESERVE_DIAGNOSTIC; // constant
			mapEvents[0].EVENT_INDEX  = 0;
			mapEvents[0].EVENT_LEVEL  = 0;
			mapEvents[0].OBJECT_CLASS = ""; 
			// OBJECT_REF is given a long here, while AuditPatientLinks passes an int link id into
			// the same field.
			mapEvents[0].OBJECT_REF   = studyRef;
			mapEvents[0].OBJECT_TYPE  = "STUDY"; // constant
			// The caller-supplied identifier is stored unchanged; nothing in this method derives
			// or checks it.
			mapEvents[0].IDENTIFIER   = identifier;
			mapEvents[0].SOURCE       = "";
			mapEvents[0].DESTINATION  = "";
			mapEvents[0].NUM_OBJECTS  = numOfImages;
			mapEvents[0].QUANTITY     = 0;
			mapEvents[0].ELAPSED_TIME = 0;
			mapEvents[0].EVENT_INFO   = eventInfo;
			mapEvents[0].JOB_ID       = "";
			mapEvents[0].JOB_ISSUER_ID= "";
			mapEvents[0].STUDY_UID    = studyUid;
			// patientId must not be null, because its PatientId is read here before the record is
			// logged.
			mapEvents[0].PATIENT_ID   = patientId.PatientId;
			mapEvents[0].MACHINE_ID   = Environment.MachineName;
			mapEvents[0].DATA_ID      = "";

			// Write audit trail
			LogMapEvent(mapEvents);
        }
    }
}

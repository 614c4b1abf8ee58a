using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Threading;
using ZenlaDex.Data;
using ZenlaDex.Security.Audit.Data;
using ZenlaDex.Security.Audit.DataAccess;
using ZenlaDex.Security.Principal;
using log4net;

namespace ZenlaDex.Security.Audit.MapEventAuditing
{
    public class MapEventLogger : IMapEventLogger
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const int UpdateBatchSize = 10000;
        
        private readonly bool mapEventLoggingActive = true;
        private readonly IAuditEventSink eventSink;


		/// <summary>
        /// Constructor
        /// Audit Event Logging can be turned on or off using the AuditEventPublishingActive AppSetting. The valid values are true or false. 
        /// If any other value is given, the default is event logging on.
		/// </summary>
        public MapEventLogger()
        {
            //does a string exist for this setting? Must be true or false
            string auditLogging = ConfigurationManager.AppSettings["AuditEventPublishingActive"];
            if (auditLogging != null)
            {
                // An unparsable value keeps logging on, so only the literal false (any case)
                // switches it off; a missing setting also leaves it on.
                try{ mapEventLoggingActive = Convert.ToBoolean(auditLogging); }
                catch (FormatException) { mapEventLoggingActive = true; }	// default on
            }

            // eventSink is only created when logging is active, so every use of it must stay
            // behind the mapEventLoggingActive check.
            if (mapEventLoggingActive)
            {
                //create the DAC in advance in error it is not going to be used
				eventSink = new AuditEventDac();
                log.Debug("MapEventLogger: audit logging enabled");
            }
            else
            {
                log.Debug("MapEventLogger: audit logging disabled in AuditEventPublishingActive setting");
            }
        }
    
        /// <summary>
        /// Fill a MapEvent parameter with user information from threading information.
        /// </summary>
        /// <param name="mapEvent">map event to have info inserted</param>
        private void fillMapEventWithQuatenexPrincipalInformation(MapEventEntity mapEvent)
        {
            // WARNING:  If DATE_TIME_CREATED is changed here to some application DateTime the business object 'SetDateCreated' must be removed.

			// standardized epoch time, [UTC] time for start of the epoch time is 01/01/1970 00:00:00
            mapEvent.DATE_TIME_CREATED = DateTimeConverter.ConvertDateTimeToEpoch(DateTime.Now);

            //another common case, should do a null check on the CurrentPrincipal
            IQuatenexPrincipal quatenexP = Thread.CurrentPrincipal as IQuatenexPrincipal;
            if (quatenexP != null)
            {
                IQuatenexIdentity quatenexIdentity = quatenexP.Identity;
                mapEvent.USER_ID = String.Format("{0}@{1}", quatenexIdentity.UserAccount, quatenexIdentity.Domain);

                //include the host name if it exists - client overwrite if available
                if (!String.IsNullOrEmpty(quatenexIdentity.UserHostName))
                    mapEvent.HOST = quatenexIdentity.UserHostName;

                //include the host address if it exists - client overwrite if available
                if (!String.IsNullOrEmpty(quatenexIdentity.UserHostAddress))
                    mapEvent.MACHINE_ID = quatenexIdentity.UserHostAddress;
            }
            else
            {
                //print out non-error message letting user know that QuatenexPrincipal doesn't exist, then go with the regular username
                log.Info("Quatenex Principal is missing. Performing audit logging with information submitted");
            } 
        }

		/// <summary>
		/// Log a Map Event.  Thread will return after sending the create to the database. Will return false if nothing is sent.
		/// </summary>
		/// <param name="mapEvent">MapEvent to log</param>
		public bool LogEvent(MapEventEntity mapEvent)
		{
            //log the current DATE_TIME_CREATED to help multi-thread I/O be more consistent
            fillMapEventWithQuatenexPrincipalInformation(mapEvent);

            if (!mapEventLoggingActive)
            {
                log.Debug("LogEvent: event was not logged because of the AuditEventPublishingActive setting");
                // When logging is disabled this reports success so callers do not treat a skipped
                // event as a failure.
                return true;    // denote success since event log not wanted
            }
            else
            {
                MapEventEntity[] events = { mapEvent };

                // Insert returns the events that failed, and a null result counts as success; an
                // empty list returned instead would count as failure here.
                return (eventSink.Insert(events) == null);
            }
		}

		/// <summary>
		/// Logs the event via a background thread
		/// </summary>
		/// <param name="mapEvent">MapEvent to log</param>
		public void LogEventBackground(MapEventEntity mapEvent)
		{
			// If the pool rejects the work item the event is logged synchronously, so it is never
			// dropped only because queueing failed.
			if (ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadLoggerMany), new MapEventEntity[] {mapEvent}))
				log.Debug("LogEventBackground(): Background thread started to log mapEvents");
			else
			{
				log.Error("LogEventBackground(): Unable to start background thread to log mapEvents.  Will try to log them synchronously.");
				LogEvent(mapEvent);
			}
		}

		/// <summary>
		/// Logs the event via a background thread
		/// </summary>
		/// <param name="mapEvents">MapEvents to log</param>
		public void LogEventBackground(MapEventEntity[] mapEvents)
		{
			if (ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadLoggerMany), mapEvents))
				log.Debug("LogEventBackground(): Background thread started to log mapEvents");
			else
			{
				log.Error("LogEventBackground(): Unable to queue up mapEvents logging.  Will try to log them synchronously.");
				LogEvent(mapEvents);
			}
		}

		/// <summary>
		/// This call is intended to be used by a background thread.
		/// </summary>
		/// <param name="stateInfo">MapEvents []</param>
		private void ThreadLoggerMany(Object stateInfo)
		{
			// stateInfo is always a MapEventEntity array because both LogEventBackground overloads
			// queue an array.
			MapEventEntity[] mapEvents = (MapEventEntity[]) stateInfo;
			try
			{
				LogEvent(mapEvents);
			}
			catch (Exception ex)
			{
				// A failed insert loses only this audit entry; an exception left on a pool thread
				// would end the process.
				log.Error("ThreadLoggerMany(): Unable to log mapEvents in background thread.", ex);
			}
		}
		
		/// <summary>
		/// Log a Map Event.  Will block until the mapEvents are logged in the database.  Will return a list of any events that failed to be logged.
		/// </summary>
		/// <param name="mapEvents">MapEvents to log</param>
		public ArrayList LogEvent(MapEventEntity[] mapEvents)
		{
            if (!mapEventLoggingActive)
            {
                log.Debug("LogEvent: event was not logged because of the AuditEventPublishingActive setting");
                // The returned list holds the events that failed, so an empty list means all
                // succeeded.
                return new ArrayList(); // no events returned so all returned events succeeded to be logged
            }
            else
            {
                // Creation time and principal data are filled just before the insert; on a pool
                // thread Thread.CurrentPrincipal is that thread's principal, which may differ from
                // the caller's.
                foreach (MapEventEntity mapEvent in mapEvents)
                {
                    fillMapEventWithQuatenexPrincipalInformation(mapEvent);
                }

                return eventSink.Insert(mapEvents);
            }
		}

        /// <summary>
        /// Retrieves the records which have not been sent to the configured
        /// publishing repository. 
        /// <param name="maxNumberOfEvents">max number of events to return</param>
        /// <returns>the array list of mapevent types</returns>
        /// </summary>
        public static IList<KeyValuePair<long, MapEventEntity>> LoadMapEventRecords(int maxNumberOfEvents)
        {
            return new AuditEventDac().RetrieveAuditEvents(maxNumberOfEvents);
        }

        /// <summary>
        /// This method updates a set of MAPEvent records to indicate that they have been successfully sent to SNS.
        /// If the number of events are too many in one batch, this method breaks up the query into smaller batches.
        /// </summary>
        /// <param name="numEvents">The number of events to send back</param>
        public static void UpdateEventsAsTransferred(int numEvents)
        {
            AuditEventDac mapEventDac = new AuditEventDac();
            //break up the query into smaller sized batches
            int batchSize = 0;
            int numberOfBatches = 0;

            // Below UpdateBatchSize no full batches run and the whole count goes through the
            // remainder call; for example 25000 events give two calls of 10000 and one of 5000,
            // and 0 events make no call.
            if (numEvents >= UpdateBatchSize)
            {
                batchSize = UpdateBatchSize;
                numberOfBatches = numEvents / UpdateBatchSize;
            }

            int remainder = numEvents % UpdateBatchSize;

            for (int i = 0; i < numberOfBatches; i++) 
            {
                mapEventDac.MarkAuditEventsAsSent(batchSize);
            }

            if (remainder > 0) 
            {
                mapEventDac.MarkAuditEventsAsSent(remainder);
            }
        }

        /// <summary>
        /// This method updates a set of MAPEvent records to indicate that they have failed to be sent to SNS
        /// due to a specific webservice error.  
        /// </summary>
        /// <param name="mapEventKey">The key of the event that failed</param>
        public static void UpdateEventError(long mapEventKey)
        {
            AuditEventDac mapEventDac = new AuditEventDac();
            mapEventDac.MarkAuditEventsAsError(mapEventKey);
        }
        /// <summary>
        /// This method updates a set of MAPEvent records to indicate that they are in progress of being sent to SNS.
        /// If the number of events are too many in one batch, this method breaks up the query into smaller batches.
        /// </summary>
        /// <param name="numEvents">The number of events to send back</param>
        public static void UpdateEventsInProgress(int numEvents)
        {
            AuditEventDac mapEventDac = new AuditEventDac();
            //break up the query into smaller sized batches
            int batchSize = 0;
            int numberOfBatches = 0;

            // Same split as UpdateEventsAsTransferred: full batches of UpdateBatchSize followed by
            // one call for the remainder, and nothing when numEvents is 0.
            if (numEvents >= UpdateBatchSize)
            {
                batchSize = UpdateBatchSize;
                numberOfBatches = numEvents / UpdateBatchSize;
            }

            int remainder = numEvents % UpdateBatchSize;

            for (int i = 0; i < numberOfBatches; i++)
            {
                mapEventDac.UpdateMapEventRecordToProgress(batchSize);
            }

            if (remainder > 0)
            {
                mapEventDac.UpdateMapEventRecordToProgress(remainder);
            }
        }


        /// <summary>
        /// This method returns the total number of waiting records.
        /// and mark them
        /// </summary>
        /// <returns> the number of waiting records</returns>
        public static long RetrieveNumberOfEvents(string sentToArr)
        {
            AuditEventDac mapEventDac = new AuditEventDac();
            long numEvents = mapEventDac.GetNumberOfEvents(sentToArr);
            return numEvents;
        }

        /// <summary>
        /// Retrieve the patient's name based on the study_ref using the AuditEventDac
        /// </summary>
        /// <param name="studyRef">study_ref</param>
        /// <returns>Patient's name</returns>
        public static string RetrievePatientName(long studyRef)
        {
            AuditEventDac mapEventDac = new AuditEventDac();
            string result = mapEventDac.GetPatientName(studyRef);
            return result;
        }

        public static ArrayList RetrieveSopInstanceUids(long studyRef)
        {
            AuditEventDac mapEventDac = new AuditEventDac();
            ArrayList result = mapEventDac.GetListOfSopInstanceUids(studyRef);
            return result;
        }

        public static string RetrieveObjectSopInstanceUid(long objectRef)
        {
            AuditEventDac mapEventDac = new AuditEventDac();
            string result = mapEventDac.GetSopInstanceUid(objectRef);
            return result;
        }

        /// <summary>
        /// Retrieve the accession number based on the study_ref using the AuditEventDac
        /// </summary>
        /// <param name="studyRef">study_ref</param>
        /// <returns>Accession Number</returns>
        public static string RetrieveAccessionNumber(long studyRef)
        {
            AuditEventDac mapEventDac = new AuditEventDac();
            string result = mapEventDac.GetAccessionNumber(studyRef);
            return result;
        }

        public static long GetStudyRefForSeries(long seriesRef)
        {
            AuditEventDac mapEventDac = new AuditEventDac();
            long result = mapEventDac.GetStudyRefForSeries(seriesRef);
            return result;
        }

        public static long GetStudyRefForObject(long objectRef)
        {
            AuditEventDac mapEventDac = new AuditEventDac();
            long result = mapEventDac.GetStudyRefForObject(objectRef);
            return result;
        }
    }
}

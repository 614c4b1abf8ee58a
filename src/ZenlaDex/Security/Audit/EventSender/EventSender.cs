/*
 * Decides on each call to StartEventLogger whether this host should forward queued map events to
 * ARR, and if so sends one batch. StartSendingEvents picks the sending host from a shared
 * configuration record. It honours quiet time, reloads a stale record, and takes over when the
 * recorded host has not checked in within the minimum idle time. When it is this host's turn, a
 * batch is marked in progress, loaded, translated into audit events and handed to the handler one
 * at a time, and each failure is flagged by record id. The host then checks in, which updates the
 * record's check time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using Quatenex.Healthcare.AuditEventLogger;
using ZenlaDex.Data;
using ZenlaDex.Security.Audit.Data;
using ZenlaDex.Security.Audit.MapEventAuditing;
using log4net;

namespace ZenlaDex.Security.Audit.EventSender
{
    public class EventSender
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public delegate AuditEvent SetEventDelegate();

        /// <summary>
        /// RunStatus value that, together with a matching Host, lets this host keep sending without
        /// a takeover.
        /// </summary>
        private const int RUNNING_STATUS = 1;
        private const string STATUS_INPROGRESS = "P";
        /// <summary>
        /// Epoch seconds of the last configuration load, compared against the idle time to decide
        /// when to reload.
        /// </summary>
        private int lastConfigUpdateTime;
        private readonly AuditEventHandler eventHandler;
        private readonly string hostName;

        public EventSender()
        {
            // Resolved once and compared with the record's Host when deciding whose turn it is.
            hostName = Dns.GetHostName();
            eventHandler = AuditHandlerFactory.CreateAuditEventHandler();
            // Loading here sets lastConfigUpdateTime, so the refresh check in StartSendingEvents
            // is active from the first call.
            LoadConfigRecord();
        }

        public AelManagerConfig EventLoggerConfigRecord { get; private set; }

        private int GetCurrentTime()
        {
            // Local time in epoch seconds, so differences with DateTimeChecked are measured in
            // seconds.
            var currentTime = DateTimeConverter.ConvertDateTimeToEpoch(DateTime.Now);
            return currentTime;
        }

        private void LoadConfigRecord()
        {
            // The record may come back null, but the load timestamp is set either way.
            EventLoggerConfigRecord = AuditEventLogManagerConfiguration.LoadAuditEventLogManagerConfig();
            lastConfigUpdateTime = GetCurrentTime();
        }

        private bool StartSendingEvents()
        {
            // With no record held, a host where the service is reported running reloads and
            // returns true unless it is in quiet time, skipping the takeover and ownership checks.
            // Other hosts reload and fall through to the normal checks.
            if (EventLoggerConfigRecord == null)
            {
                var serviceIsRunning = AuditEventLogManagerConfiguration.ServiceIsRunning(hostName);
                if (serviceIsRunning)
                {
                    LoadConfigRecord();
                    if (EventLoggerConfigRecord == null)
                    {
                        log.DebugFormat("{0}Cannot load configuration record.", "StartSendingEvents: ");
                        return false;
                    }

                    if (EventLoggerConfigRecord.IsDuringQuietTime(DateTime.Now))
                    {
                        return false;
                    }

                    return true;
                }

                LoadConfigRecord();
            }

            if (EventLoggerConfigRecord == null)
            {
                log.DebugFormat("{0}Cannot load configuration record.", "StartSendingEvents: ");
                return false;
            }

            // Example: MinIdleTime 5 gives 300 seconds, so a record loaded 301 or more seconds ago
            // is reloaded before deciding.
            if (lastConfigUpdateTime > 0
                 && GetCurrentTime() - lastConfigUpdateTime > MinimumIdleTimeInSeconds())
            {
                log.DebugFormat("{0}Audit Event Log Manager will refresh configuration.", "StartSendingEvents: ");
                LoadConfigRecord();
                if (EventLoggerConfigRecord == null)
                {
                    log.DebugFormat("{0}Cannot load configuration record.", "StartSendingEvents: ");
                    return false;
                }
            }

            if (EventLoggerConfigRecord.IsDuringQuietTime(DateTime.Now))
            {
                return false;
            }

            // Takeover case: the recorded host last checked in longer ago than the idle time.
            // TimeToRun decides the result. The record is then reloaded so later steps see
            // whatever that call stored.
            if (GetCurrentTime() - EventLoggerConfigRecord.DateTimeChecked > MinimumIdleTimeInSeconds())
            {
                log.DebugFormat("{0}Audit Event Log Manager running on '{1}' has not been running for more than {2} minutes. AELM running on this machine will take over.",
                                "StartSendingEvents: ",
                                EventLoggerConfigRecord.Host, EventLoggerConfigRecord.MinIdleTime);
                var turn = AuditEventLogManagerConfiguration.TimeToRun(
                    EventLoggerConfigRecord.Host,
                    hostName,
                    EventLoggerConfigRecord.DateTimeChecked);
                LoadConfigRecord();
                if (EventLoggerConfigRecord == null)
                {
                    log.DebugFormat("{0}Cannot load configuration record.", "StartSendingEvents: ");
                    return false;
                }
                log.DebugFormat("{0}Audit Event Log Manager retrieved configuration for host '{1}' and date_time_checked '{2}'.",
                                "StartSendingEvents: ",
                                EventLoggerConfigRecord.Host, EventLoggerConfigRecord.DateTimeChecked);
                return turn;
            }

            if (EventLoggerConfigRecord.Host == hostName && EventLoggerConfigRecord.RunStatus == RUNNING_STATUS)
            {
                log.DebugFormat("{0}Audit Event Log Manager will continue sending event to ARR.", "StartSendingEvents: ");
                return true;
            }

            log.DebugFormat("{0}Audit Event Log Manager will not send events to ARR as there is AELM service running on {1}.",
                            "StartSendingEvents: ",
                            EventLoggerConfigRecord.Host);
            return false;
        }

        /// <summary>
        /// Converts MinIdleTime from minutes to seconds, for example 5 becomes 300. Callers must
        /// ensure EventLoggerConfigRecord is not null.
        /// </summary>
        private int MinimumIdleTimeInSeconds()
        {
            return (int) TimeSpan.FromMinutes(EventLoggerConfigRecord.MinIdleTime).TotalSeconds;
        }

        private bool SendEventToArr(SetEventDelegate theSetEventDelegate)
        {
            // Building the event runs inside the try as well, so a failing delegate is logged and
            // reported as not sent instead of ending the batch.
            try
            {
                var anEvent = theSetEventDelegate();
                eventHandler.handleEvent(anEvent);
                return true;
            }
            catch (Exception ex)
            {
                log.Error("SendEventToArr: Exception while sending event to ARR.", ex);
            }

            return false;
        }

        /// <summary>
        /// Keys are record ids, used to flag failures. Returns how many events the handler
        /// accepted. Each item is wrapped in its own try, so one bad event does not stop the rest.
        /// </summary>
        private int SendEvents(IEnumerable<KeyValuePair<long, MapEventEntity>> eventList)
        {
            var auditEventFactory = new AuditEventFactory();
            var translator = new MapEventTranslator();
            var eventSent = 0;
            foreach (var item in eventList)
            {
                var id = item.Key;
                var eventEntity = item.Value;
                var sent = false;
                var events = translator.EventHashTable;
                try
                {
                    // Looks up the message type name for this event's type in the translator's
                    // table.
                    var messageType = (string) events[eventEntity.EVENT_TYPE.ToString()];
                    var ev = auditEventFactory.CreateEvent(messageType, eventEntity);
                    // A null event from the factory counts as not sent and is flagged as an error
                    // below.
                    if (ev != null)
                    {
                        sent = SendEventToArr(ev.SetEvent);
                    }

                    if (sent)
                    {
                        eventSent++;
                    }
                    else
                    {
                        log.InfoFormat("{0}Audit Event Log Manager cannot send the following event '{1} -- {2}'",
                                       "SendEvents: ", eventEntity.EVENT_TYPE, eventEntity.EVENT_INFO);
                        MapEventLogger.UpdateEventError(id);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(string.Format("{0}Audit Event Log Manager cannot create an event for the event type '{1}'",
                                            "SendEvents: ", eventEntity.EVENT_TYPE), ex);
                    MapEventLogger.UpdateEventError(id);
                }
            }
            return eventSent;
        }

        public bool IsArrInstalled()
        {
            var auditEventLogManagerConfigDac = new AuditEventLogManagerConfigDac();
            return auditEventLogManagerConfigDac.IsArrInstalled();
        }

        /// <summary>
        /// Public entry point; it returns early and sends nothing when it is not this host's turn
        /// or the in-progress count fails.
        /// </summary>
        public void StartEventLogger()
        {
            log.DebugFormat("{0}Audit Event Log Manager will check if it should send events.", "StartEventLogger: ");
            var turn = StartSendingEvents();
            if (!turn)
            {
                return;
            }

            var numberEventsInProgress = MapEventLogger.RetrieveNumberOfEvents(STATUS_INPROGRESS);
            // A negative count is treated as a failed query.
            if (numberEventsInProgress < 0)
            {
                return;
            }

            // Example: MaxNumOfEvents 100 with 30 already in progress marks 70 more as in
            // progress. A zero or negative difference marks none.
            var remainEvents = EventLoggerConfigRecord.MaxNumOfEvents - numberEventsInProgress;
            if (remainEvents > 0)
            {
                var numEvents = (int) remainEvents;
                MapEventLogger.UpdateEventsInProgress(numEvents);
            }

            // Loads up to MaxNumOfEvents records, whatever number was just marked.
            var listEvents = MapEventLogger.LoadMapEventRecords(EventLoggerConfigRecord.MaxNumOfEvents);
            var eventSent = SendEvents(listEvents);

            // Uses the number loaded, not the number sent; failed events were already flagged
            // through UpdateEventError.
            MapEventLogger.UpdateEventsAsTransferred(listEvents.Count);
            var newDateTime = AuditEventLogManagerConfiguration.CheckIn();
            // A zero from CheckIn means no new check time came back, so the whole record is
            // reloaded. Otherwise only DateTimeChecked is updated in memory.
            if (newDateTime == 0)
            {
                LoadConfigRecord();
            }
            else
            {
                EventLoggerConfigRecord.DateTimeChecked = newDateTime;
            }

            log.DebugFormat("{0}Audit Event Log Manager sent {1} events out of loaded {2} events.",
                            "StartEventLogger: ", eventSent, listEvents.Count);
        }
    }
}

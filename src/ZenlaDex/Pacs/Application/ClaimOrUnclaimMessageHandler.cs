/*
 * Reacts to a bulk claim or unclaim notice from the PACS messaging client by refreshing the
 * reading physician shown for each affected study. Notices started by the logged-in user are
 * skipped. Every other notice turns each study UID into a study object, stamps the new physician
 * name on it, and publishes one UpdateStudyAttributeEvent through the event aggregator. The
 * publish call is run on the thread owned by the injected ISynchronizeInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZenlaDex.Framework;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
using log4net;

namespace ZenlaDex.Pacs.Application
{
    class ClaimOrUnclaimMessageHandler
    {

        private static readonly ILog log = LogManager.GetLogger(typeof(ClaimOrUnclaimMessageHandler));
        private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Used only to move the publish call onto its own thread when Handle runs on another one.
        /// </summary>
        private readonly ISynchronizeInvoke synchronizationContext;
        public ClaimOrUnclaimMessageHandler(IEventAggregator eventAggregator, ISynchronizeInvoke synchronizationContext)
        {
            this.eventAggregator = eventAggregator;
            this.synchronizationContext = synchronizationContext;
        }

        public void Handle(StudyBulkUpdateMessage message)
        {
            log.Debug("Handle: caught a message for studies claimed or unclaimed");
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();

            // The initiator counts as us if it matches either the session user name or the user
            // id, ignoring case.
            if (string.Equals(loginSession.UserName, message.UserNameOfChangeInitiator, StringComparison.OrdinalIgnoreCase)
                || string.Equals(loginSession.UserId, message.UserNameOfChangeInitiator, StringComparison.OrdinalIgnoreCase))
            {
                log.Debug("Handle: ignoring the claim or unclaim, since we did it");
                return;
            }
            log.Debug("Handle: user: " + message.UserNameOfChangeInitiator + " did the claim or unclaim, refreshing worklists");
            wlog.InfoFormat("Message received: Change to study claim/unclaim status by: {0}", message.UserNameOfChangeInitiator);

            List<PacsStudy> studies = new List<PacsStudy>();
            foreach (string studyUid in message.StudyUids)
            {
                GlobalStudyId globalStudyId = new GlobalStudyId { StudyUid = studyUid };
                // A study missing from the cache gets a new object holding only its id, so each
                // UID in the message still yields one entry in the event.
                var study = PacsStudyCache.GetInstance().GetCachedPacsStudy(globalStudyId) ?? new PacsStudy { GlobalStudyId = globalStudyId };
                study.Attributes["study.name_of_physicians_reading_study"] = message.RadName;
                studies.Add(study);
            }

            Action method = () => eventAggregator.Publish(new UpdateStudyAttributeEvent(studies, StudyUpdateAttributes.PhysicianReadingStudy, message.RadName));

            if (synchronizationContext.InvokeRequired)
            {
                // BeginInvoke queues the call and does not wait, so Handle can return before the
                // event is published.
                synchronizationContext.BeginInvoke(method, null);
            }
            else
            {
                method();
            }
        }
    }
}

/*
 * Reacts to a study-retrieved message by updating the cached study's best location and publishing
 * a StudyRetrievedFromArchiveEvent. Handle ignores the message unless the study is in the cache
 * and is either still being retrieved or is displayed for the current patient with at least one
 * prior parent. It then reloads the study from the cache, writes back the new location and
 * publishes the event, switching to the synchronization context's thread if needed. It returns
 * true only when the study was updated.
 */
using System;
using System.ComponentModel;
using ZenlaDex.Framework;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using log4net;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Application
{
	internal class StudyRetrievedMessageHandler
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(StudyRetrievedMessageHandler));
		private readonly IEventAggregator eventAggregator;
		private readonly ISynchronizeInvoke synchronizationContext;
		private readonly IPacsStudyCache pacsStudyCache;
		private readonly IStudyRetrieveManager studyRetrieveManager;
		private readonly DisplayController displayController;

		public StudyRetrievedMessageHandler(
			IEventAggregator eventAggregator,
			ISynchronizeInvoke synchronizationContext,
			IStudyRetrieveManager studyRetrieveManager,
			IPacsStudyCache pacsStudyCache,
			DisplayController displayController)
		{
			this.eventAggregator = eventAggregator;
			this.synchronizationContext = synchronizationContext;
			this.studyRetrieveManager = studyRetrieveManager;
			this.pacsStudyCache = pacsStudyCache;
			this.displayController = displayController;
		}

        /// <summary>
        /// Handler for study retrieved event.
        /// The message handler is not enforcing serialization.
        /// Therefore it relies on his proper management in the study 
        /// retrieve manager. (0013821)
        /// </summary>
        /// <param name="msg"></param>
        public bool Handle(StudyRetrievedFromArchiveMessage msg)
        {
            PacsStudy study;

            log.DebugFormat("{0}study [{1}] retrieved", "Handle: ", msg.StudyUid);

            // is our cache interested in this study - b=6534
            GlobalStudyId globalStudyId = new GlobalStudyId { StudyUid = msg.StudyUid };
            // Studies absent from the cache were never asked for by this client, so they are
            // dropped first.
            if (!pacsStudyCache.Contains(globalStudyId))
            {
                log.DebugFormat("{0}study [{1}] is not in the cache, so wasn't requested. Ignoring.", "Handle: ", msg.StudyUid);
                return false;
            }

            // was it requested - b=6559            
            if (!studyRetrieveManager.IsRetrieving(globalStudyId))
            {
                // A study no longer being retrieved is still accepted if it is displayed, has
                // prior parents and belongs to the patient currently shown.
                var displayedStudy = displayController.displayCycleController.GetStudy(globalStudyId);
                // If a study comes from pacs, it should always have a parent.
                //  a study without a patient won't have any
                if (displayedStudy == null || displayedStudy.PriorParents.Count == 0
                    || displayController.CurrentPatient == null
                    || !displayedStudy.PatientId.Equals(displayController.CurrentPatient.ThisPatient.PatientId))
                {
                    log.DebugFormat("{0}study [{1}] was not requested. Ignoring.", "Handle: ", msg.StudyUid);
                    return false;
                }
            }

            // A cache failure is logged and turns into a false return rather than propagating to
            // the message dispatcher.
            try
            {
                study = pacsStudyCache.GetPacsStudy(globalStudyId);
            }
            catch (Exception exception)
            {
                log.Error(string.Format("{0}error loading study [{1}] from cache. Ignoring.", "Handle: ", msg.StudyUid), exception);
                return false;
            }

            if (study == null)
            {
                log.DebugFormat("{0}Could not find study [{1}]. Ignoring.", "Handle: ", msg.StudyUid);
                return false;
            }

            log.InfoFormat("{0} updating newly-retrieved study [{1}].", "Handle: ", msg.StudyUid);
            // The location is changed on the loaded study and written back so later cache readers
            // see it.
            study.BestLocation = msg.BestStudyLocation;
            this.pacsStudyCache.UpdatePacsStudy(study);

            // With no synchronization context the cache is still updated but no event is
            // published.
            if (synchronizationContext != null)
            {
                Action preUpdateModelCallback = () =>
                    {
                        eventAggregator.Publish(new StudyRetrievedFromArchiveEvent(study));
                    };
                // The event is raised on the context's thread, calling synchronously when already
                // on it.
                if (synchronizationContext.InvokeRequired)
                    synchronizationContext.Invoke(preUpdateModelCallback, null);
                else
                    preUpdateModelCallback();
            }

            return true;
        }
    }
}

/*
 * Adds and removes studies on user, scheduled and local-cache worklists by calling the worklist
 * web service, and turns failures into logged errors. Synchronous methods return true when the
 * service call returns and false after any exception. Asynchronous methods only start a Begin call
 * with the caller's callback and a fixed state string; an exception while starting is logged and
 * swallowed, and the caller's callback is then not invoked. The model is used only to check
 * whether relevant prior studies should be sent along when caching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

using log4net;

namespace ZenlaDex.Pacs.Application
{
    public class WorkListStudyManager : IWorkListStudyManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WorkListStudyManager));

        private readonly IWorkListStudyManagerService workListService;
        private readonly IUserPreferences userPreferences;
        private readonly IWorkListModel workListModel;

        /// <summary>
        /// All three dependencies are required, and a null one throws at construction rather than
        /// on first use.
        /// </summary>
        public WorkListStudyManager(IWorkListStudyManagerService workListService, IUserPreferences userPreferences, IWorkListModel workListModel)
        {
            if (workListService == null)
            {
                throw new ArgumentNullException("workListService");
            }

            if (userPreferences == null)
            {
                throw new ArgumentNullException("userPreferences");
            }

            if (workListModel == null)
            {
                throw new ArgumentNullException("workListModel");
            }

            this.workListService = workListService;
            this.userPreferences = userPreferences;
            this.workListModel = workListModel;
        }

        public bool AddStudiesToUserWorkList(string listUid, List<GlobalStudyId> studies)
        {
            try
            {
                // Conversion of studies runs inside the try, so a null list is logged and returns
                // false.
                workListService.AddStudiesToUserWorkList(listUid, studies.ToArray());
                return true;
            }
            catch(Exception e)
            {
                ExceptionLogger.LogException(e, "AddStudiesToWorkList: Could not add all studies to list with uid " + listUid);
                return false;
            }
        }


        public bool RemoveStudiesFromWorkList(string listUid, List<GlobalStudyId> studies)
        {
            // The study UIDs are gathered before the try, so a null studies list throws
            // ArgumentNullException to the caller instead of returning false.
            string[] studyUids = studies.Select(s => s.StudyUid).ToArray();
            try
            {
                workListService.RemoveStudiesFromWorklist(listUid, studyUids);
                return true;
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "RemoveStudiesFromWorkList: Could not remove studies from list with uid " + listUid);
                return false;
            }
        }

        public bool RemoveAllStudiesFromWorkList(string listUid)
        {
            try
            {
                workListService.RemoveAllStudiesFromWorklist(listUid);
                return true;
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "RemoveAllStudiesFromWorkList: Could not remove all studies from list with uid " + listUid);
                return false;
            }
        }

        public void AddStudiesToWorkListAsync(string listUid, List<GlobalStudyId> studies, AsyncCallback callback)
        {
            try
            {
                workListService.BeginAddStudiesToUserWorkList(listUid, studies.ToArray(), callback, "AddStudies");
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "AddStudiesToWorkListAsync: Could not add studies to list with uid " + listUid);
            }
        }

        public void RemoveStudiesFromWorkListAsync(string listUid, List<GlobalStudyId> studies, AsyncCallback callback = null)
        {
            // Falling back to RemoveStudiesCallback makes sure EndRemoveStudiesFromWorklist is
            // still called when the caller does not care about the result.
            if (callback == null)
            {
                callback = RemoveStudiesCallback;
            }

            try
            {
                string[] studyUids = studies.Select(s => s.StudyUid).ToArray();
                workListService.BeginRemoveStudiesFromWorklist(listUid, studyUids, callback, "RemoveStudies");
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "RemoveStudiesFromWorkListAsync: Could not remove studies from worklist with uid " + listUid);
            }
        }

        public void RemoveAllStudiesFromWorkListAsync(string listUid, AsyncCallback callback)
        {
            try
            {
                workListService.BeginRemoveAllStudiesFromWorklist(listUid, callback, "RemoveAllStudies");
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "RemoveAllStudiesFromWorkListAsync: Could not remove all studies from worklist with uid " + listUid);
            }
        }

        public bool AddStudiesToScheduledWorkList(WorkListMetaData workList, List<GlobalStudyId> studies)
        {
            // With no scheduled details the list's own ScheduledListRef is used; otherwise the
            // first scheduled entry's ref wins, e.g. details null and ScheduledListRef 42 gives
            // 42. This runs outside the try, so an empty ScheduledList throws to the caller.
            long listRef = workList.ScheduledWorkListDetails == null
                               ? workList.ScheduledListRef
                               : workList.ScheduledWorkListDetails.ScheduledList[0].ScheduledListRef;
            try
            {   
                // The instance date picks which occurrence of the scheduled list receives the
                // studies.
                workListService.AddStudiesToScheduledWorkList(listRef, workList.ThisInstanceDate, studies.ToArray());
                log.DebugFormat("AddStudiesToScheduledWorkList: Added {0} studies to scheduled list with ref {1} for date {2}", studies.Count(), listRef, workList.ThisInstanceDate);
                return true;
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "AddStudiesToScheduledWorkList: Could not add all studies to scheduled worklist with ref of " + listRef);
                return false;
            }
        }

        public bool AddStudiesToLocalCacheWorkList(string listUid, List<GlobalStudyId> studies)
        {
            // An empty string is sent when relevant studies are off or no rules preference is
            // stored.
            string relevantPriorRules = string.Empty;
            if (workListModel.IncludeRelevantStudies)
            {
                // The rules come from the user's RelevantPriorRules preference, with null as the
                // default when it is absent.
                XmlElement rulesElement = userPreferences.Get<XmlElement>("zenlaDex-PreferencesImpaxRelevancyRules", "RelevantPriorRules", null);
                if (rulesElement != null)
                {
                    // The whole element, including its own tag, is passed on as an XML string.
                    relevantPriorRules = rulesElement.OuterXml;   
                }
            }

            try 
            {
                workListService.AddStudiesToCacheWorklist(listUid, studies.ToArray(), relevantPriorRules);
                log.DebugFormat("AddStudiesToLocalCacheWorkList: Added {0} studies to worklist with uid {1}",studies.Count, listUid);
                return true;
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, "AddStudiesToLocalCacheWorkList: Could not add all studies to worklist with uid " + listUid);
                return false;
            }
        }

        /// <summary>
        /// Default completion handler for RemoveStudiesFromWorkListAsync; it runs on the async
        /// completion path, so a service failure is logged here and never reaches the caller.
        /// </summary>
        private void RemoveStudiesCallback(IAsyncResult asyncResult)
        {
            try
            {
                workListService.EndRemoveStudiesFromWorklist(asyncResult);
                log.Debug("RemoveStudiesCallback: removed studies from worklist");
            }
            catch(Exception e)
            {
                ExceptionLogger.LogException(e, "RemoveStudiesCallback: EndRemoveStudiesFromWorklist failed: ");
            }
        }
    }
}

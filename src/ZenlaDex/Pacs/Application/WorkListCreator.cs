/*
 * Imports worklist and scheduled worklist definitions by finding the owning role and saving
 * through the create-worklists model. Each method rejects definitions that have no list groups. It
 * then asks the content selector model for the role DN and whether the list would be personal,
 * applies its own rules to personal lists, and saves. Both throw only for null metadata; a
 * rejection or a caught exception returns false.
 */
#region Imports

using System;
using ZenlaDex.CreateWorklists;
using ZenlaDex.Pacs.Data;
using ZenlaDex.WorkListSelector;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using log4net;
using System.Linq;
using ZenlaDex.Extensions;
#endregion
namespace ZenlaDex.Pacs.Application
{
    public class WorkListCreator : IWorkListCreator
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.Application.WorkListCreator");

        private readonly IWorkListContentSelectorModel workListContentSelectorModel;
        private readonly ICreateWorklistsModel createWorkListsModel;
        private readonly ILoginSessionStore loginSession;

        public WorkListCreator(IWorkListContentSelectorModel workListContentSelectorModel,
                               ICreateWorklistsModel createWorkListsModel, ILoginSessionStore loginSession)
        {
            this.workListContentSelectorModel = workListContentSelectorModel;
            this.createWorkListsModel = createWorkListsModel;
            this.loginSession = loginSession;
        }

        /// <summary>
        /// For a personal list, the numeric ListType of the first WorkListMetaData entry becomes a
        /// WorkListTypes value through its invariant string. A Scheduled type is refused, and the
        /// user needs the personal-worklists permission. The type is then forced to User before
        /// saving.
        /// </summary>
        public bool CreateWorkList(WorkListMetaDataData metaData, out long newListRef)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }
            // Set before the try, so every early false return leaves it at -1.
            newListRef = -1;
            log.Debug("CreateWorkList: creating worklist");

            try
            {
                if (!metaData.ListGroup.Any())
                {
                    log.Error("CreateWorkList: Can't import worklist - it isn't associated with any ListGroups");
                    return false;
                }

                bool isPersonal = false;
                var roleDN = workListContentSelectorModel.GetRoleIdForWorklist(metaData, ref isPersonal);

                if (isPersonal)
                {
                    WorkListTypes ListType = metaData.WorkListMetaData[0].ListType.ToString(System.Globalization.CultureInfo.InvariantCulture).ToEnum<WorkListTypes>();
                    if (ListType == WorkListTypes.Scheduled)
                    {
                        log.Error("CreateWorkList: Can't create a scheduled worklist without a valid roleDN");
                        return false;
                    }

                    if (!loginSession.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL"))
                    {
                        log.Info("CreateWorkList: Not authorized to import personal worklists");
                        return false;
                    }
                    // This changes the caller's metadata in place, so the list is saved as a User
                    // list whatever type it was imported as.
                    metaData.WorkListMetaData[0].ListType = (int)WorkListTypes.User;
                }
                return createWorkListsModel.SaveWorklist(metaData, roleDN, ref newListRef);
            }
            catch (Exception e)
            {
                log.Error("CreateWorkList: could not save worklist", e);
                return false;
            }
        }

        /// <summary>
        /// A scheduled list must belong to a role, so it is refused if the content selector model
        /// reports it as personal. No permission check is made on this path.
        /// </summary>
        public bool CreateScheduledWorkList(ScheduledWorkListLibraryMetaDataData metaData, out long newScheduledListRef)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }
            newScheduledListRef = -1;
            try
            {
                if (!metaData.ScheduledListGroup.Any())
                {
                    log.Error("CreateScheduledWorkList: Cannot import scheduled worklist.  It has no ScheduledWorkListGroups");
                    return false;
                }                
                bool isPersonal = false;
                var roleDN = workListContentSelectorModel.GetRoleIdForScheduledWorklist(metaData, ref isPersonal);

                if (isPersonal)
                {
                    log.Error("CreateScheduledWorkList: Can't create a personal worklist from a scheduled worklist");
                    return false;
                }
                return createWorkListsModel.SaveScheduledWorklist(metaData, roleDN, ref newScheduledListRef);

            }
            catch (Exception e)
            {
                log.Error("CreateScheduledWorkList: could not save worklist", e);
                return false;
            }
        }
    }
}

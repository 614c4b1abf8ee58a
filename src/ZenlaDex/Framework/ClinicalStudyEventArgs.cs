/*
 * Plain event payload classes that carry data about worklists, studies, chat, locking and view
 * state between parts of the client. Several have no members at all, so their type alone is the
 * message. Most others only store constructor arguments or settable properties. Beyond storing
 * values, StudyListEvent rejects a null item and derives a study id text, StatusUpdateEvent fills
 * user and station from the default login session and host DNS, and ClaimOrUnclaimStudiesEvent
 * turns a non-generic list into a typed one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Marker event with no data; receivers react to its type alone.
    /// </summary>
    public class SelectedScheduledWorkListsChangedEvent
    {
    }
    public class WorkListClosedEvent
    {
        public long ListRef { get; set; }       
    }
    public class ReloadPersonalCycleWorkListEvent
    {
    }
    public class ShowContactListEvent
    {
        /// <summary>
        /// Both flags default to false until a caller sets them.
        /// </summary>
        public bool IsFromDisplayArea
        {
            get;
            set;
        }

        public bool AutoSendShareRequest
        {
            get;
            set;
        }
    }
    public class RunScriptEvent
    {
        public string ScriptName { get; set; }        
    }
    public class CycleItemsEvent
    {
        public List<Pacs.Framework.PacsStudy> Studies { get; set; }
    }

    public class ShowWorkListsDialogEvent
    {
        public bool ShowScheduled { get; set; }

        /// <summary>
        /// Left null unless a caller sets it.
        /// </summary>
        public Clinical.Data.GlobalStudyId StudyToAddToWorkList { get; set; }
    }

    public class StudiesRemovedFromWorkListEvent
    {
        public List<Pacs.Framework.PacsStudy> Studies { get; set; }
        public bool IsCycleList { get; set; }
    }

    public class StudyClosedInWorkListEvent
    {
        public Pacs.Framework.PacsStudy Study { get; set; }
    }

    public class PriorityGroupingCountStatesUpdatedEvent
    {
        public PriorityGroupingCountStates PriorityGroupingCountsStates { get; set; }
    }

    public class ExportWorkListItemsEvent
    {
        public string QueryCriteria
        {
            get; private set;
        }

        public WorkListMetaData ExportListMetadata
        {
            get; private set;
        }

        public List<Pacs.Framework.PacsStudy> SelectedItems
        {
            get; private set;
        }

        /// <summary>
        /// All three values are fixed here; the private setters keep them from changing after the
        /// event is built.
        /// </summary>
        public ExportWorkListItemsEvent( WorkListMetaData exportListMetaData, string queryCriteria, List<Pacs.Framework.PacsStudy> selectedItems)
        {
            this.ExportListMetadata = exportListMetaData;
            this.QueryCriteria = queryCriteria;
            this.SelectedItems = selectedItems;
        }
    }

    public class AuthenticationViewShowOptionsToggleEvent
    {
    }

    public class StartChatEvent
    {
        /// <summary>
        /// Readonly fields, so study, user and share flag cannot change once the event exists.
        /// </summary>
        public readonly Pacs.Framework.PacsStudy Study;
        public readonly Messaging.Common.MessagingUser User;
        public readonly bool AutoSendShare;

        public StartChatEvent(Pacs.Framework.PacsStudy pacsStudy, Messaging.Common.MessagingUser user, bool autoSendShare)
        {
            Study = pacsStudy;
            User = user;
            AutoSendShare = autoSendShare;
        }
    }

    public class ClaimOrUnclaimStudiesEvent
    {
        public readonly ClaimOrUnclaim Action;
        public readonly List<Pacs.Framework.PacsStudy> Studies;
        public readonly string PhysicianName;

        /// <summary>
        /// Keeps only the PacsStudy elements of the ArrayList (OfType drops other types and nulls),
        /// so the Cast after it cannot fail; e.g. a list of two studies and one string gives a
        /// two-item Studies list. It then chains to the generic constructor.
        /// </summary>
        public ClaimOrUnclaimStudiesEvent(ClaimOrUnclaim action, System.Collections.ArrayList studies, string physicianName):this(action, System.Linq.Enumerable.ToList<ZenlaDex.Pacs.Framework.PacsStudy>(System.Linq.Enumerable.Cast<ZenlaDex.Pacs.Framework.PacsStudy>(System.Linq.Enumerable.OfType<ZenlaDex.Pacs.Framework.PacsStudy>(studies))), physicianName )
        {
        }

        /// <summary>
        /// The list is stored as given, not copied, so later changes by the caller show through
        /// Studies.
        /// </summary>
        public ClaimOrUnclaimStudiesEvent(ClaimOrUnclaim action, List<Pacs.Framework.PacsStudy> studies, string physicianName)
        {
            this.Action = action;
            this.Studies = studies;
            this.PhysicianName = physicianName;
        }
    }

    public class SelectedStudiesInViewChangedEvent
    {
        /// <summary>
        /// Private setters: patient and selection are fixed by the constructor.
        /// </summary>
        public Pacs.Framework.PatientStudyList CurrentPatient { get; private set; }
        public Pacs.Framework.PacsStudy[] SelectedStudiesInView { get; private set; }

        public SelectedStudiesInViewChangedEvent(Pacs.Framework.PatientStudyList patient, Pacs.Framework.PacsStudy[] studies)
        {
            this.CurrentPatient = patient;
            this.SelectedStudiesInView = studies;
        }
    }

    public class StudyListTabChangedEvent
    {
        private readonly StudyListTab activeTab;

        public StudyListTabChangedEvent(StudyListTab tab)
        {
            this.activeTab = tab;
        }
        public StudyListTab ActiveTab
        {
            get { return activeTab; }
        }
    }

    public class StudyListEvent
    {
        private readonly Object sender;
        private readonly StudyListLocation eventSource;
        private readonly StudyListAction studyListAction;
        private readonly IWorkListItem workListItem;
        private readonly bool studyLockJustEngaged;

        /// <summary>
        /// A null item throws at once, so the properties below can read it; sender may be null, and
        /// study_lock_just_engaged defaults to false.
        /// </summary>
        public StudyListEvent(Object sender, StudyListLocation location, IWorkListItem item, StudyListAction action, bool study_lock_just_engaged=false)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            this.sender = sender;
            this.eventSource = location;
            this.studyListAction = action;
            this.workListItem = item;
            this.studyLockJustEngaged = study_lock_just_engaged;
        }

        public Object Sender
        {
            get
            {
                return this.sender;
            }
        }

        public StudyListLocation EventSource
        {
            get
            {
                return this.eventSource;
            }
        }

        /// <summary>
        /// Picks the id by item type: a RIS StudyListItem gives StudyInfo.ID.IdText, any other item
        /// gives GlobalStudyId.StudyUid. A RIS item missing StudyInfo or ID returns an empty string
        /// without falling back to the UID, and a non-RIS item with no GlobalStudyId also returns
        /// empty.
        /// </summary>
        public String StudyIdText
        {
            get
            {
                if (workListItem == null)
                {
                    return "";
                }
                else if (workListItem is Ris.Framework.StudyListItem)
                {
                    Ris.Framework.StudyListItem item = (Ris.Framework.StudyListItem)workListItem;
                    if (item.StudyInfo != null && item.StudyInfo.ID != null)
                    {
                        return item.StudyInfo.ID.IdText;
                    }
                }
                else if (this.workListItem.GlobalStudyId != null)
                {
                    return this.workListItem.GlobalStudyId.StudyUid;
                }

                return "";
            }
        }

        public StudyListAction Action
        {
            get
            {
                return this.studyListAction;
            }
        }

        /// <summary>
        /// Only the item is checked in the constructor, so this can still be null.
        /// </summary>
        public Clinical.Data.GlobalStudyId GlobalStudyId
        {
            get
            {
                return this.workListItem.GlobalStudyId;
            }
        }

        public IWorkListItem ListItem
        {
            get
            {
                return this.workListItem;
            }
        }

        public Boolean StudyLockJustEngaged
        {
            get
            {
                return this.studyLockJustEngaged;
            }
        }
    }

    public class StudyAvailabilityUpdatedEvent
    {
        public Pacs.Framework.PacsStudy Study { get; set; }

        public StudyAvailabilityUpdatedEvent(Pacs.Framework.PacsStudy study)
        {
            this.Study = study;
        }
    }

    public class UpdateStudyAttributeEvent
    {
        /// <summary>
        /// Public mutable fields; Value is untyped, so readers must cast it themselves.
        /// </summary>
        public Pacs.Framework.StudyUpdateAttributes Attribute;
        public Object Value;

        public List<IWorkListItem> Items { get; set; }

        /// <summary>
        /// Wraps the single item in a new one-element list so both constructors expose a List.
        /// </summary>
        public UpdateStudyAttributeEvent(IWorkListItem item, Pacs.Framework.StudyUpdateAttributes attribute, Object value)
        {
            this.Items = new List<IWorkListItem>() { item };
            this.Attribute = attribute;
            this.Value = value;
        }

        public UpdateStudyAttributeEvent(IEnumerable<Pacs.Framework.PacsStudy> items, Pacs.Framework.StudyUpdateAttributes attribute, Object value)
        {
            // Cast copies the studies into a new list, so the caller's collection is enumerated
            // once here and later changes to it do not reach Items; an element that is not an
            // IWorkListItem makes the list construction throw.
            this.Items = new List<IWorkListItem>(items.Cast<IWorkListItem>());
            this.Attribute = attribute;
            this.Value = value;
        }
    }

    public class StudyRetrievedFromArchiveEvent
    {
        public Pacs.Framework.PacsStudy Study { get; private set; }

        public StudyRetrievedFromArchiveEvent(Pacs.Framework.PacsStudy study)
        {
            this.Study = study;
        }
    }

    /// <summary>
    /// Status Update Event Argument, it's able to hold zero, one or more study items.
    /// Note: Caller(s) that create this event should check return item list count first before reading elements from it.
    /// </summary>
    public class StatusUpdateEvent
    {
        public Object Source { get; set; }

        public Clinical.Data.PacsStudyStatus Status { get; set; }

        public List<Pacs.Framework.PacsStudy> Items { get; set; }

        public String User { get; private set; }

        public String StationIP { get; private set; }

        /// <summary>
        /// Auto navigation defaults to true, while ForceUpdate and IsBackgroundReporting stay false
        /// until set.
        /// </summary>
        private bool doAutoNavigation = true;
        public bool DoAutoNavigation
        {
            get {
                return this.doAutoNavigation;
            }
            set
            {
                this.doAutoNavigation = value;
            }
        }

        public bool ForceUpdate
        {
            get;
            set;
        }

        /// <summary>
        /// Shared by the first two constructors: stores items and status, builds User as UserId
        /// then "@" then Domain of the default login session (UserId "u1" and Domain "D" give
        /// "u1@D"), and resolves the local host name through DNS.
        /// </summary>
        private void init(List<Pacs.Framework.PacsStudy> items, Clinical.Data.PacsStudyStatus pacsStudyStatus)
        {
            this.Items = items;
            this.Status = pacsStudyStatus;
            this.User = LoginSessionManager.GetDefaultSession().UserId + "@" + LoginSessionManager.GetDefaultSession().Domain;

            //Get a client host IP by default (Note: client host can have more than one IP, return first one by default now)
            System.Net.IPAddress[] ips = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
            // With several addresses only the first is kept; with none, StationIP stays null.
            if (ips.Length > 0)
                this.StationIP = ips[0].ToString();
        }

        private static List<Pacs.Framework.PacsStudy> CreateSingleItemList(Pacs.Framework.PacsStudy item)
        {
            List<Pacs.Framework.PacsStudy> items = new List<Pacs.Framework.PacsStudy>() { item };
            return items;
        }

        public StatusUpdateEvent( object source, Pacs.Framework.PacsStudy item, Clinical.Data.PacsStudyStatus status )
        {
            this.Source = source;
            init(CreateSingleItemList(item), status);
        }

        public StatusUpdateEvent(object source, List<Pacs.Framework.PacsStudy> items, Clinical.Data.PacsStudyStatus status)
        {
            this.Source = source;
            init(items, status);
        }

        /// <summary>
        /// Takes user and station from the caller and does no session or DNS lookup, unlike the
        /// other two constructors.
        /// </summary>
        public StatusUpdateEvent(object source, Pacs.Framework.PacsStudy item, Clinical.Data.PacsStudyStatus status, String user, String station)
        {
            this.Source = source;
            this.Items = CreateSingleItemList(item);
            this.Status = status;
            this.User = user;
            this.StationIP = station;
        }

        public Boolean IsBackgroundReporting { get; set; }
    }

    public class StudyLockEvent
    {
        public StudyLockState LockState;

        public StudyLockEvent(StudyLockState lockState)
        {
            this.LockState = lockState;
        }
    }

    public class MarkItemsInViewEvent
    {
        /// <summary>
        /// For a single item this is a new one-element list; for studies it is the caller's
        /// sequence stored as is, so a lazy sequence runs again on each read.
        /// </summary>
        public IEnumerable<IWorkListItem> Items { get; private set; }

        public Boolean InView { get; private set; }

        public MarkItemsInViewEvent(IWorkListItem item, Boolean inView)
        {
            this.Items = new List<IWorkListItem>() { item };
            this.InView = inView;
        }

        public MarkItemsInViewEvent(IEnumerable<Pacs.Framework.PacsStudy> studies, Boolean inView)
        {
            this.Items = studies;
            this.InView = inView;
        }
    }

    public class MarkItemsViewableEvent
    {
        public IEnumerable<IWorkListItem> Items { get; private set; }

        public Boolean Viewable { get; private set; }

        /// <summary>
        /// Same storage rule as MarkItemsInViewEvent: one item is wrapped, any other sequence is
        /// kept without copying.
        /// </summary>
        public MarkItemsViewableEvent(IWorkListItem item, Boolean viewable)
        {
            this.Items = new List<IWorkListItem>() { item };
            this.Viewable = viewable;
        }

        public MarkItemsViewableEvent(IEnumerable<IWorkListItem> items, Boolean viewable)
        {
            this.Items = items;
            this.Viewable = viewable;
        }

        public MarkItemsViewableEvent(IEnumerable<Pacs.Framework.PacsStudy> studies, Boolean viewable)
        {
            this.Items = studies;
            this.Viewable = viewable;
        }
    }

    /// <summary>
    /// Data-free marker event.
    /// </summary>
    public class ClearAllItemsViewStateEvent
    {
    }
    public class TextAreaVisibleChangedEvent
    {
        public bool Visible;
        public TextAreaVisibleChangedEvent(bool visible)
        {
            this.Visible = visible;
        }
    }
    public class WorklistStudyRemovedEvent
    {
        public Pacs.Framework.PacsStudy Study { get; private set; }
        public WorklistStudyRemovedEvent(Pacs.Framework.PacsStudy study)
        {
            this.Study = study;
        }
    }


    public class WorklistPatientRemovedEvent
    {
        public Pacs.Framework.PatientStudyList Patient { get; private set; }
        public WorklistPatientRemovedEvent(Pacs.Framework.PatientStudyList patientStudyList)
        {
            this.Patient = patientStudyList;
        }
    }
    public class WorklistClearedEvent
    {
        public WorklistClearedEvent()
        {
        }
    }
    /// <summary>
    /// Patient is a public mutable field, first set by the constructor.
    /// </summary>
    public class RestoreMRUPatient
    {
        public Pacs.Framework.PatientStudyList Patient;

        public RestoreMRUPatient(Pacs.Framework.PatientStudyList patient)
        {
            this.Patient = patient;
        }
    }
}

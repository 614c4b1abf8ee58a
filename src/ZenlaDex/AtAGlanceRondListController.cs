/*
 * Drives the two RONDS lists of the at-a-glance drawer: one view for today and one for upcoming
 * entries, each hosted in an XPander container. SetDate and the selected-worklists change event
 * both reload the model and then rebuild both views. UpdateView moves itself to the UI thread and
 * fills each list from the model. It then adds configured selections the model did not return when
 * their date is today or one of the next two days. RondItemChangedEvent toggles an item between
 * shown and hidden against the configured selection. TodayContainer and UpcomingContainer must be
 * set before Initialize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using log4net;

namespace ZenlaDex
{
    namespace AtAGlance
    {
        /// <summary>
        /// Raised for a list item whose shown or hidden state should change; HandleEvent decides
        /// the new state from the configured selection.
        /// </summary>
        public class RondItemChangedEvent
        {
            public RondListItem Item { get; set; }
        }

        /// <summary>
        /// Carries the list item itself, whereas the added event carries the model's worklist
        /// metadata.
        /// </summary>
        public class AtAGlanceRondItemRemovedEvent
        {
            public RondListItem Item { get; set; }
        }

        /// <summary>
        /// Published by HandleEvent with the model entry matched by ListRef, for an item not yet in
        /// the configured selection.
        /// </summary>
        public class AtAGlanceRondItemAddedEvent
        {
            public WorkListMetaData Item { get; set; }
        }

        public class AtAGlanceRondListController : BaseController, IHandleLocal<RondItemChangedEvent>, IHandle<SelectedScheduledWorkListsChangedEvent>
        {
            static readonly ILog log = LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

            private IAtAGlanceRondListView todayRondListView;
            private IAtAGlanceRondListView upcomingRondListView;
 
            public Control ComponentContainer { get; set; }

            public Control TodayContainer { get; set; }

            public Control UpcomingContainer { get; set; }

            private readonly IWorkListConfiguration workListConfig;

            /// <summary>  
            /// The property CurrentDay represents the "Today" property in the model. It points always
            /// to the current day, even if the RONDS widget is hidden for a long time </summary>
            private DateTime CurrentDay {
                // The day is kept in the model rather than in the controller; UpdateView compares
                // configured instance dates against it.
                get
                {
                    return model.RondDay;
                }
                set
                {
                    model.RondDay = value;
                }
            }

            private IAtAGlanceRondListModel model;

            /// <summary>
            /// Default wiring: a new model, two separate view instances and the application's
            /// current worklist configuration.
            /// </summary>
            public AtAGlanceRondListController(IEventAggregator eventAggregator)
                : this(eventAggregator, new AtAGlanceRondListModel(), new AtAGlanceRondListView(), new AtAGlanceRondListView(), ApplicationConfiguration.Current)
            {
            }

            /// <summary>
            /// The model and both views are registered with the base controller as controller
            /// users, so they take part in this controller's event handling.
            /// </summary>
            public AtAGlanceRondListController(IEventAggregator eventAggregator, IAtAGlanceRondListModel model, IAtAGlanceRondListView todayRondListView,
                IAtAGlanceRondListView upcomingRondListView, IWorkListConfiguration workListConfig)
                : base(eventAggregator, new IControllerUser[] { model, todayRondListView, upcomingRondListView })
            {
                this.model = model;
                this.todayRondListView = todayRondListView;
                this.upcomingRondListView = upcomingRondListView;
                this.workListConfig = workListConfig;
            }

            public override bool Initialize()
            {
                log.Info("Initializesetting up at a glance contents controller");
                // The names tell apart two view instances of the same type.
                todayRondListView.Name = "Today's RONDS";
                upcomingRondListView.Name = "Upcoming RONDS";

                // Initialize the controls
                upcomingRondListView.InitializeUpcomingRondListView();

                // Add the views to a xpander
                Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander upcomingRondListViewXPander =
                    UpcomingContainer as Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander;
                // The upcoming view is attached first. If the upcoming container is not an
                // XPander, the method returns false before the today view is touched.
                if (upcomingRondListViewXPander == null)
                {
                    log.Error("InitializetomorrowContainer is not an XPander");
                    return false;
                }
                upcomingRondListViewXPander.ChildControl = (System.Windows.Forms.Control)upcomingRondListView;

                XPander todayRondListViewXPander =
                    TodayContainer as XPander;
                // If only the today container is wrong, the method returns false with the upcoming
                // view already attached.
                if (todayRondListViewXPander == null)
                {
                    log.Error("InitializetodayContainer is not an XPander");
                    return false;
                }
                todayRondListViewXPander.ChildControl = (System.Windows.Forms.Control)todayRondListView;

                log.Info("Initializefinished setting up at a glance contents controller");

                return true;
            }

            public override void ShutDown()
            {
                log.Info("ShutDownshut down at a glance contents controller");
               
                // Each view is cleared before it is disposed, then nulled so a repeated ShutDown
                // skips it.
                if (todayRondListView != null)
                {
                    todayRondListView.ClearRondItems();
                    todayRondListView.Dispose();
                    todayRondListView = null;
                }

                if (upcomingRondListView != null)
                {
                    upcomingRondListView.ClearRondItems();
                    upcomingRondListView.Dispose();
                    upcomingRondListView = null;
                }

                model = null;

                base.ShutDown();

                log.Info("ShutDownfinished shut down at a glance contents controller");
            }

            /// <summary>
            /// Linear search by ListRef that returns null when nothing matches; callers use null as
            /// the not-present test.
            /// </summary>
            private static WorkListMetaData SearchRond(IEnumerable<WorkListMetaData> ronds, long listRef)
            {
                return ronds.FirstOrDefault(r => r.ListRef == listRef);
            }

            /// <summary>  
            /// Update the views both of the RONDs lists </summary>
            private void UpdateView()
            {
                // When called from another thread, the method re-posts itself through the today
                // view and returns. The rebuild below therefore runs on the thread that owns the
                // today view.
                if (todayRondListView.InvokeRequired)
                {
                    todayRondListView.BeginInvoke(new Action(UpdateView), null);
                    return;
                }

                // Clear both of the RONDs lists
                todayRondListView.ClearRondItems();
                // Both lists are emptied and rebuilt on every call, so items from a previous day
                // or an old selection do not linger.
                upcomingRondListView.ClearRondItems();

                var todayRonds = model.AtAGlanceTodayRonds;
                var upcomingRonds = model.AtAGlanceUpcomingRonds;

                // Model entries are added in the shown or hidden state according to whether their
                // ListRef is in the configured selection.
                foreach (var rond in todayRonds)
                {
                    todayRondListView.AddRondItem(rond.WorkListName, GetScheduledWorkListComment(rond), rond.ListRef,
                                                    GetRondState(rond), rond.ThisInstanceDate);
                }
                foreach (var rond in upcomingRonds)
                {
                    upcomingRondListView.AddRondItem(rond.WorkListName, GetScheduledWorkListComment(rond), rond.ListRef,
                                                        GetRondState(rond), rond.ThisInstanceDate);
                }

                // Add the RONDS in the configuration that are not in the 
                // model, so the selected ones are shown in the lists too.

                var selectedScheduledWorklist = workListConfig.SelectedScheduledWorkListsToLoad;

                // Configured selections missing from the model are still listed, always shown. For
                // example, with CurrentDay on the 10th, a missing item dated the 10th goes to
                // today. A missing item dated the 11th or 12th goes to upcoming, and one dated the
                // 13th is not added. Only the date parts are compared.
                foreach (var rondItem in selectedScheduledWorklist)
                {
                    // Check if the RONDS in the configuration are already in the todayRonds list.
                    // If not in today's list, add them to the list as shown.
                    if (SearchRond(todayRonds, rondItem.ListRef) == null && rondItem.ThisInstanceDate.Date == CurrentDay.Date)
                    {
                        todayRondListView.AddRondItem(rondItem.WorkListName, GetScheduledWorkListComment(rondItem), rondItem.ListRef,
                                                        RondListItem.RondState.Show, rondItem.ThisInstanceDate);
                    }
                    else if (SearchRond(upcomingRonds, rondItem.ListRef) == null &&
                        (rondItem.ThisInstanceDate.Date == CurrentDay.AddDays(1).Date ||
                            rondItem.ThisInstanceDate.Date ==  CurrentDay.AddDays(2).Date))
                    {
                        upcomingRondListView.AddRondItem(rondItem.WorkListName, GetScheduledWorkListComment(rondItem), rondItem.ListRef,
                                                        RondListItem.RondState.Show, rondItem.ThisInstanceDate);
                    }
                }

                // Make the item visible in the lists. This actually centers the items in the
                // view and shows them correctly even if they are hidden by default.
                todayRondListView.UpdateView();
                upcomingRondListView.UpdateView();
            }

            private RondListItem.RondState GetRondState(WorkListMetaData item)
            {
                // Only membership in the configured selection decides the state; the instance date
                // is not checked here.
                return SearchRond(workListConfig.SelectedScheduledWorkListsToLoad.ToList(), item.ListRef) != null ? RondListItem.RondState.Show : RondListItem.RondState.Hide;
            }

            /// <summary>
            /// Returns the text of a single Comment element in the Criteria XML of the first
            /// scheduled-list row. It returns an empty string when the details, rows or criteria
            /// are missing, the criteria are blank or not well-formed, or the Comment is absent or
            /// repeated.
            /// </summary>
            public static string GetScheduledWorkListComment(WorkListMetaData list)
            {
                string Comment = string.Empty;
                if (list.ScheduledWorkListDetails == null || list.ScheduledWorkListDetails.ScheduledList == null) return Comment;

                if (list.ScheduledWorkListDetails.ScheduledList.Rows.Count <= 0 || list.ScheduledWorkListDetails.ScheduledList[0].IsCriteriaNull()) return Comment;

                string scheduledWorkListCriteria = list.ScheduledWorkListDetails.ScheduledList[0].Criteria;
                if (scheduledWorkListCriteria.Trim().Length == 0) return Comment;

                XmlDocument doc = new XmlDocument();
                // With a null resolver, LoadXml does not fetch external DTDs or entities
                // referenced by the criteria text.
                doc.XmlResolver = null;
                try
                {
                    doc.LoadXml(scheduledWorkListCriteria);
                }
                catch (Exception e)
                {
                    string msg = "fail to parse XML : " + e.Message;
                    log.Error("GetScheduledWorkListComment" + msg);
                    return Comment;
                }

                // Matches by tag name at any depth, so a Comment nested anywhere in the criteria
                // is found.
                XmlNodeList CommentList = doc.GetElementsByTagName("Comment");

                if (CommentList.Count == 1)
                {
                    // For example, a Comment containing only the text Daily review yields that
                    // text, while an empty Comment has no child and yields an empty string. A lone
                    // element child yields null, because an element node's Value is null.
                    if (CommentList[0].ChildNodes.Count == 1) // must be a text item
                    {
                        Comment = CommentList[0].ChildNodes[0].Value;
                    }
                }
                return Comment;
            }

            /// <summary>  
            /// Handler for the RondItemChangedEvent. Refresh the views when RONDS hidden state changed </summary>
            public void HandleEvent(RondItemChangedEvent e)
            {
                WorkListMetaData item;
                // The assignments inside the condition leave item pointing at the model entry from
                // today's list if found there, otherwise from the upcoming list.
                if ((item = SearchRond(model.AtAGlanceTodayRonds, e.Item.ListRef)) != null ||
                    (item = SearchRond(model.AtAGlanceUpcomingRonds, e.Item.ListRef)) != null)
                {
                    // If the item is already selected, a removal is published and the item is
                    // marked hidden. Otherwise the model entry is published as added and the item
                    // is marked shown.
                    if (SearchRond(workListConfig.SelectedScheduledWorkListsToLoad.ToList(), e.Item.ListRef) != null)
                    {
                        Publish(new AtAGlanceRondItemRemovedEvent { Item = e.Item });
                        e.Item.CurrentRondState = RondListItem.RondState.Hide;
                    }
                    else
                    {
                        Publish(new AtAGlanceRondItemAddedEvent { Item = item });
                        e.Item.CurrentRondState = RondListItem.RondState.Show;
                    }
                }
                else
                {
                    // This item is no longer in both of the RONDs model list.
                    // Remove it from the configuration and remove it from the
                    // both of the RONDs lists.
                    Publish(new AtAGlanceRondItemRemovedEvent { Item = e.Item });
                    // Which list held the item is not known here, so it is removed from both
                    // views. The toggle branches above leave the views untouched and only set
                    // CurrentRondState.
                    todayRondListView.RemoveRondItem(e.Item);
                    upcomingRondListView.RemoveRondItem(e.Item);
                }
            }

            /// <summary>  
            /// Handler for the SelectedScheduledWorkListsChangedEvent. Reloads the RONDS and refreshes the views </summary>
            public void HandleEvent(SelectedScheduledWorkListsChangedEvent e)
            {
                // The reload comes before the rebuild so that UpdateView reads the new model lists
                // together with the changed selection.
                model.LoadAtAGlanceRonds();
                UpdateView();
            }

            /// <summary>  
            /// Called from the AtAGlanceController. Called when the At a glance drawer is opened and date is changed </summary>
            public void SetDate(DateTime today)
            {
                // The day is stored before reloading. AtAGlanceController calls this once during
                // its Initialize and again on each midnight timer tick.
                CurrentDay = today;
                model.LoadAtAGlanceRonds();
                UpdateView();
            }
        }
    }
}

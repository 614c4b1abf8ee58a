/*
 * Coordinates the study list model with its view. It relays the view's requery and
 * enterprise-refresh events to its own subscribers and keeps the model's OpenStudies and
 * VisibleStudies in step with the view's markers. It also pushes reading-physician and priority
 * changes into matching list items. Initialize must run first to wire the view events; UpdateData
 * manages the subscription to the current TaskData's ShownDataModified event. ShutDown removes
 * that subscription, shuts down the view and drops the reference to it.
 */
using System.Collections;
using System.Collections.Generic;


using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Ris.Framework;

using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea
{
	public class StudyListController : TextAreaBaseController, IHandle<SelectedStudiesInViewChangedEvent>
	{
		#region members
		private readonly StudyListModel studyListModel;

		/// <summary>
		/// Set to null by ShutDown; several members check for null for that reason.
		/// </summary>
		private IStudyListView studyListView;
		#endregion

		#region delegates
		public delegate void RequerySourcesHandler (ArrayList commands);
		#endregion

		#region events
		public event RequerySourcesHandler requerySources;
		public event RefreshEnterpriseStudyListHandler refreshEnterpriseStudyList;
		public delegate void RefreshEnterpriseStudyListHandler ();
		#endregion
        
		#region constructor

		/// <summary>
		/// The base constructor receives model and view before these null checks run.
		/// </summary>
		public StudyListController (IEventAggregator eventAggregator, StudyListModel model, IStudyListView view)
			: base(eventAggregator, model, view)
		{
			if (model == null)
			{
				throw new System.ArgumentNullException("model");
			}
			
			if (view == null)
			{
				throw new System.ArgumentNullException("view");
			}
			
			studyListModel = model; studyListView = view;
		}

		#endregion

		#region functions

		/// <summary>
		/// A null value clears the open and visible lists and the view markers before being
		/// forwarded; any value is passed on only while the view and its exam list control exist.
		/// </summary>
		public ZenlaDex.Clinical.Data.GlobalStudyId CurrentGlobalStudyId
		{
			set
			{
				if (value == null)
				{
					ClearViewMarkers();
				}
				if (studyListView != null && studyListView.ExamListControl != null)
					studyListView.ExamListControl.CurrentGlobalStudyId = value;
			}
		}

		/// <summary>
		/// The view must derive from TextAreaBaseView because of the cast. "StudyList" is the key
		/// passed to InitializeView and to EmbedView.
		/// </summary>
		public override bool Initialize ()
		{
			this.Model = studyListModel;
			studyListView.requerySources += new ZenlaDex.TextArea.StudyListView.RequerySourcesHandler(this.studyListView_requerySources);
			studyListView.refreshEnterpriseStudyList += new ZenlaDex.TextArea.StudyListView.RefreshEnterpriseStudyListHandler(this.studyListView_refreshEnterpriseStudyList);

			return	this.InitializeView((TextAreaBaseView)studyListView, "StudyList", studyListModel);
		}

		/// <summary>
		/// Removes the TaskData handler so the old TaskData no longer calls into this controller
		/// after the view is released.
		/// </summary>
		public override void ShutDown ()
		{
			base.ShutDown();

			if ( studyListModel != null && studyListModel.TaskData != null )
				studyListModel.TaskData.ShownDataModified -=new TaskData.ShownDataChangeEventHandler(this.TaskData_ShownDataModified);
			if (studyListView!=null)
			{
				studyListView.ShutDown();
				studyListView = null;
			}
			base.ShutDown();
		}

        /// <summary>
        /// Returns false once ShutDown has released the view.
        /// </summary>
        public override bool EmbedView()
        {
            if(studyListView == null)
                return false;
            return this.EmbedView((TextAreaBaseView)this.studyListView, "StudyList");
        }

		/// <summary>
		/// The handler is removed from the previous TaskData before the new one is stored, so only
		/// the current TaskData raises ShownDataModified here. A null taskData leaves no
		/// subscription.
		/// </summary>
		public void UpdateData(TaskData taskData)
		{
			if ( studyListModel.TaskData != null )
				studyListModel.TaskData.ShownDataModified -=new TaskData.ShownDataChangeEventHandler(this.TaskData_ShownDataModified);
			studyListModel.TaskData = taskData;
			if ( taskData != null )
				studyListModel.TaskData.ShownDataModified +=new TaskData.ShownDataChangeEventHandler(this.TaskData_ShownDataModified);
		}
		
		// update the model and the view reading physician
		public void RefreshRadiologist( PacsStudy study, string user)
		{
			if ( studyListModel != null )
			{
				if (studyListModel.TaskData != null && studyListModel.TaskData.ShownStudyInfo != null &&
					studyListModel.TaskData.ShownStudyInfo.GlobalStudyId == study.GlobalStudyId)
					studyListModel.TaskData.ShownStudyInfo.PhysicianReadingStudy = user;
				if (studyListModel.Studies != null)
				{
					foreach (StudyListItem workListItem in studyListModel.Studies)
						if (workListItem.StudyInfo.GlobalStudyId == study.GlobalStudyId )
						{
							if (workListItem.Attributes.Contains("study.name_of_physicians_reading_study"))
								workListItem.Attributes["study.name_of_physicians_reading_study"] = user;
							else
								workListItem.Attributes.Add("study.name_of_physicians_reading_study", user);
							workListItem.StudyInfo.PhysicianReadingStudy = user;
							break;
						}
				}
			}
		}

		// update study priority 
		public void UpdateStudyPriority(PacsStudy study)
		{

			// A missing or non-string value leaves everything untouched.
			string priority = study.ColumnData["study.study_priority_id"] as string;
			if (priority != null)
			{
				// Unlike RefreshRadiologist, this assumes Studies is set.
				if (studyListModel.TaskData != null && studyListModel.TaskData.ShownStudyInfo != null &&
					studyListModel.TaskData.ShownStudyInfo.GlobalStudyId == study.GlobalStudyId )
					studyListModel.TaskData.ShownStudyInfo.PriorityID = priority;

				// Only the first matching item is updated and published, even when the same study
				// appears more than once.
				foreach (StudyListItem workListItem in studyListModel.Studies)
				{
					// currently there are studies with same globalId dispayed more than once, if they come by enterprise serach 
					if (workListItem.StudyInfo.GlobalStudyId == study.GlobalStudyId)
					{
						if (workListItem.Attributes.Contains("PriorityID"))
							workListItem.Attributes["PriorityID"] = priority;
						else
							workListItem.Attributes.Add("PriorityID",priority);
						workListItem.StudyInfo.PriorityID = priority;

						//update the database regardless study status
						this.EventAggregator.Publish<UpdateStudyAttributeEvent>(new UpdateStudyAttributeEvent(workListItem, StudyUpdateAttributes.Priority, priority));

						break;
					}
				}

			}
		}
		
		public void SetStudyId()
		{
		}
		
		public void UpdateRowStyles()
		{
			studyListView.UpdateRowStyles();
		}
		
		/// <summary>
		/// The Contains check keeps each item in OpenStudies only once.
		/// </summary>
		public void AddOpenStudy(IWorkListItem item)
		{
            if (!studyListModel.OpenStudies.Contains(item))
		        studyListModel.OpenStudies.Add(item);
            studyListView.MarkItemViewable(item, true);
		}

        /// <summary>
        /// A visible study is also recorded as open, so VisibleStudies stays a subset of
        /// OpenStudies.
        /// </summary>
        public void AddVisibleStudy(IWorkListItem item)
		{
		    if (!studyListModel.OpenStudies.Contains(item))
		        studyListModel.OpenStudies.Add(item);
            if (!studyListModel.VisibleStudies.Contains(item))
                studyListModel.VisibleStudies.Add(item);
		    studyListView.MarkItemInView(item, true);
        }

        public void ClearViewMarkers()
        {
            ClearOpenStudies();
            if (studyListView != null)
                studyListView.ClearViewMarkers();
        }

        /// <summary>
        /// Removes the item from both lists and unmarks it in the view.
        /// </summary>
        public void RemoveOpenStudy(IWorkListItem item)
		{
            if (studyListModel.VisibleStudies.Contains(item))
                studyListModel.VisibleStudies.Remove(item);
            if (studyListModel.OpenStudies.Contains(item))
                studyListModel.OpenStudies.Remove(item);
		    studyListView.MarkItemInView(item, false);
		}

        public ViewSchemas ActiveTab
        {
            set { if (studyListView != null) studyListView.ActiveTab = value; }
        }

        public bool IsVisible
        {
            get
            {
                return (studyListView != null && studyListView.IsVisible);
            }
            set
            {
                if (studyListView != null)
                    studyListView.IsVisible = value;
            }
        }

		public void EnterpriseSearchStatus(ArrayList commands, bool errorsOccurred)
		{

			studyListView.EnterpriseSearchStatus(commands, errorsOccurred);
		}

		public void EnterpriseStudyCount(int enterpriseStudyCount)
		{

			studyListView.EnterpriseStudyCount(enterpriseStudyCount);
		}

		/// <summary>
		/// Clears only the model lists; ClearViewMarkers also clears the view's markers.
		/// </summary>
		public void ClearOpenStudies()
		{
			if (studyListModel != null)
			{
			    studyListModel.VisibleStudies.Clear();
			    studyListModel.OpenStudies.Clear();
			}
		}

		/// <summary>
		/// Items that are open but not visible stay open. For example, open {A,B} and visible {B}
		/// become open {A} and visible {}.
		/// </summary>
		public void ClearVisibleStudies()
		{
			if (studyListModel != null)
			{
                foreach (IWorkListItem item in studyListModel.VisibleStudies)
                {
                    if (studyListModel.OpenStudies.Contains(item))
                        studyListModel.OpenStudies.Remove(item);
                }
			    studyListModel.VisibleStudies.Clear();
			}
		}
		
		/// <summary>
		/// Returns a new empty list after shutdown, never null.
		/// </summary>
		public List<StudyListItem> GetAllItems()
		{
			if (studyListView != null)
			{
				return	studyListView.GetAllItems();
			}

			return new List<StudyListItem>();
		}
		
        public void UpdateExams()
		{
			studyListView.UpdateExams();
		}
		
		/// <summary>
		/// The exam list is refreshed only when a Studies list exists to remove from.
		/// </summary>
		public void RemoveStudyListItemFromModel(StudyListItem item)
		{
			if (studyListModel.Studies != null)
			{
				studyListModel.Studies.Remove(item);
				studyListView.UpdateExams();
			}
		}
		
		#endregion functions

		#region handlers
		/// <summary>
		/// The event is raised only when someone has subscribed.
		/// </summary>
		private void studyListView_requerySources (ArrayList commands)
		{
			if (requerySources != null)
			{
				requerySources(commands);
			}
		}

		private void studyListView_refreshEnterpriseStudyList ()
		{
			if (refreshEnterpriseStudyList != null)
			{
				refreshEnterpriseStudyList();
			}
		}

		#endregion handlers

		/// <summary>
		/// Only a change to the shown study info triggers reselection in the view.
		/// </summary>
		private void TaskData_ShownDataModified(TextAreaItem item)
		{
			if ( item == TextAreaItem.StudyInfo )
				studyListView.SetSelection();
		}

	    #region IHandle<SelectedStudiesInViewChangedEvent> Members

	    /// <summary>
	    /// The event is passed to the view unchanged.
	    /// </summary>
	    public void HandleEvent(SelectedStudiesInViewChangedEvent e)
	    {
	        studyListView.SelectedStudiesInViewChanged(e);
	    }

	    #endregion
	}
}

using System;
using System.Collections;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Framework;

using Quatenex.FentaRa.UI;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// ExamSelectorController.
	/// </summary>
	public class ExamSelectorController : BaseTaController
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.TextArea.ExamSelectorController");

		/// <summary>
		/// Data model for ExamSelector.
		/// </summary>
		private ExamSelectorModel _examSelectorModel;

		/// <summary>
		/// View of ExamSelector.
		/// </summary>
		private ExamSelectorView _examSelectorView;

		/// <summary>
		/// ExamListcolumns contains the data columns displayed in the examlist
		/// </summary>
		private ArrayList _examListColumns; //examlist data ViewSchema definition

		/// <summary>
		/// Constructor.
		/// </summary>
		public ExamSelectorController()
		{
		}

		/// <summary>
		/// Initialize.
		/// </summary>
		/// <returns>True if the view could be initialized.</returns>
		public override bool Initialize()
		{
			_examSelectorModel = new ExamSelectorModel();
			// The model is set before the view is created so the controller's hook sees it first.
			Model = _examSelectorModel;

			_examSelectorView = new ExamSelectorView();
			_examSelectorView.requerySources += new ExamSelectorView.RequerySourcesHandler(_examSelectorView_requerySources);
			_examSelectorView.refreshEnterpriseStudyList += new ExamSelectorView.RefreshEnterpriseStudyListHandler(_examSelectorView_refreshEnterpriseStudyList);
			// Registers the view as "ExamSelector"; EmbedView uses the same ID.
			return (InitializeView(_examSelectorView, "ExamSelector", _examSelectorModel));
		}

		/// <summary>
		/// Shut down.
		/// </summary>
		public override void ShutDown()
		{
			// The base shutdown runs first and clears Views; the model's TaskData subscription is
			// removed afterwards.
			base.ShutDown();
			if ((_examSelectorModel != null) && (_examSelectorModel.TaskData != null))
			{
				// Detaching prevents TaskData from calling back into a controller whose view is
				// gone.
				_examSelectorModel.TaskData.ShownDataModified -= new TaskData.ShownDataChangeEventHandler(TaskData_ShownDataModified);
			}
			// make sure no events are callback back to us, after the controller has been shut down
			if (_examSelectorView != null)
			{
				_examSelectorView.ShutDown();
				_examSelectorView = null;				
			}
		}

		/// <summary>
		/// Embed the standard view of the controller in the active view provided by the taController.
		/// </summary>
		/// <returns>True if the emmbeding went successful.</returns>
		public override bool EmbedView()
		{
			if (_examSelectorView == null) return false; //Present for safety!
			return EmbedView(_examSelectorView, "ExamSelector");
		}

		/// <summary>
		/// Called by TaskModel whenever the current study is available.
		/// </summary>
		/// <param name="study">PacsStudy that is available.</param>
		public void OnStudyAvailable(PacsStudy study)
		{
			if(_examSelectorView != null)
			{
				_examSelectorView.OnStudyAvailable(study);
			}			
		}

		/// <summary>
		/// Gets or sets ExamListColumns.
		/// </summary>
		public ArrayList ExamlistColumns
		{
			get { return _examListColumns; }
			set { _examListColumns = value; }
		}

		/// <summary>
		/// Update data.
		/// </summary>
		/// <param name="taskData">TaskData</param>
		public void UpdateData(TaskData taskData)
		{
			// The old TaskData is unsubscribed first so a handler is never left attached to
			// replaced data.
			if(_examSelectorModel.TaskData != null)
			{
				_examSelectorModel.TaskData.ShownDataModified -= new TaskData.ShownDataChangeEventHandler(TaskData_ShownDataModified);
			}

			_examSelectorModel.TaskData = taskData;
			
			if (taskData != null)
			{
				// Passing null leaves the model without TaskData and without a subscription.
				_examSelectorModel.TaskData.ShownDataModified += new TaskData.ShownDataChangeEventHandler(TaskData_ShownDataModified);
			}
		}

		public void UpdateStudyStatus(IWorkListItem updatedItem, PacsStudyStatus status)
		{
			_examSelectorView.UpdateStudyStatus( updatedItem, status );
		}
			

		/// <summary>
		/// Refresh radiologist.
		/// </summary>
		/// <param name="study">study</param>
		/// <param name="user">user</param>
		public void RefreshRadiologist(PacsStudy study, string user)
		{
			// Try to update the one in the ShownStudyInfo
			if (_examSelectorModel != null)
			{
				// Each link is checked for null because the shown study may not be set yet.
				if ((_examSelectorModel.TaskData != null) && (_examSelectorModel.TaskData.ShownStudyInfo != null) &&
					(_examSelectorModel.TaskData.ShownStudyInfo.GlobalStudyId == study.GlobalStudyId))
				{
					_examSelectorModel.TaskData.ShownStudyInfo.PhysicianReadingStudy = user;
				}

				// Try to find the item in the exam list - from the study
				if (_examSelectorModel.Studies != null)
				{
					foreach (StudyListItem listItem in _examSelectorModel.Studies)
					{
						// Only the first list item with a matching global study ID is updated.
						if (listItem.StudyInfo.GlobalStudyId == study.GlobalStudyId)
						{
							// set the radiologist
							if (listItem.Attributes.Contains("study.name_of_physicians_reading_study"))
							{
								listItem.Attributes["study.name_of_physicians_reading_study"] = user;
							}
							else
							{
								listItem.Attributes.Add("study.name_of_physicians_reading_study", user);
							}
							listItem.StudyInfo.PhysicianReadingStudy = user;
							_examSelectorView.RefreshRadiologist(study, user);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Update study priority.
		/// </summary>
		/// <param name="study">study</param>
		public void UpdateStudyPriority(PacsStudy study)
		{
			string priorityId = study.ColumnData["study.study_priority_id"] as string;
			
			// A study without a string priority ID changes nothing.
			if (priorityId != null)
			{
				// Try to update the one in the ShownStudyInfo
				if ((_examSelectorModel.TaskData != null) && (_examSelectorModel.TaskData.ShownStudyInfo != null) &&
					(_examSelectorModel.TaskData.ShownStudyInfo.GlobalStudyId == study.GlobalStudyId))
				{
					_examSelectorModel.TaskData.ShownStudyInfo.PriorityID = priorityId;
				}

				if (_examSelectorModel.Studies != null)
				foreach (StudyListItem listItem in _examSelectorModel.Studies)
				{
					if (listItem.StudyInfo.GlobalStudyId == study.GlobalStudyId)
					{
						// set the Priority
						if (listItem.Attributes.Contains("PriorityID"))
						{
							listItem.Attributes["PriorityID"] = priorityId;
						}
						else
						{
							listItem.Attributes.Add("PriorityID", priorityId);
						}
						listItem.StudyInfo.PriorityID = priorityId;
						_examSelectorView.UpdateStudyPriority(study, priorityId);
						break;
					}
				}
			}

		}

		/// <summary>
		/// Set Study Id.
		/// </summary>
		public void SetStudyId()
		{
		}

		/// <summary>
		/// Embeds a view control into the controller's active view.
		/// </summary>
		/// <param name="childViewId">Child's Id in the Platform's view hierarchy.</param>
		/// <param name="childView">The childView that should be embedded.</param>
		/// <returns>True if the childview could be embedded.</returns>
		public bool EmbedChildView(string childViewId, System.Windows.Forms.Control childView)
		{
			return (_examSelectorView.EmbedChildView(childViewId, childView));
		}

		/// <summary>
		/// Add an item to the list of open studies
		/// </summary>
		/// <param name="item">study item</param>
		public void AddOpenStudy(IWorkListItem item)
		{
			// The check keeps OpenStudies free of duplicates when the same item is opened twice.
			if (!_examSelectorModel.OpenStudies.Contains(item))
			{
				_examSelectorModel.OpenStudies.Add(item);
			}
			_examSelectorView.MarkItemViewable(item, true);
		}

		/// <summary>
		/// Add an item to the list of viewable studies
		/// </summary>
		/// <param name="item">study item</param>
		public void AddVisibleStudy(IWorkListItem item)
		{
			// A visible study is also open, so it is added to both lists without duplicates.
			if (!_examSelectorModel.OpenStudies.Contains(item))
			{
				_examSelectorModel.OpenStudies.Add(item);
			}
			if (!_examSelectorModel.VisibleStudies.Contains(item))
			{
				_examSelectorModel.VisibleStudies.Add(item);
			}
			_examSelectorView.MarkItemInView(item, true);
		}

		/// <summary>
		/// Mark the current and priors in the view
		/// </summary>
		public void IdentifyCurrentAndPriors()
		{
			_examSelectorView.IdentifyCurrentAndPriors(currentStudy);
		}

		/// <summary>
		/// Clear the view marker
		/// </summary>
		public void ClearViewMarkers()
		{
			// Clears the model lists before the view markers so both agree afterwards.
			ClearOpenStudies();
			_examSelectorView.ClearViewMarkers();
		}

		private PacsStudy currentStudy = null;
		public PacsStudy CurrentStudy
		{
			get { return currentStudy; }
			set
			{
				currentStudy = value;
				// allow the current study to be unspecified if this is the first access or we are about to load
				// a new patient
				if (currentStudy == null)
				{
					ClearViewMarkers();
				}
			}
		}
	
		/// <summary>
		/// Remove an item to the list of open studies
		/// </summary>
		/// <param name="item">study item</param>
		public void RemoveOpenStudy(IWorkListItem item)
		{
			// Removes the item from both lists, since an open study may also be visible.
			if (_examSelectorModel.VisibleStudies.Contains(item))
			{
				_examSelectorModel.VisibleStudies.Remove(item);
			}

			if (_examSelectorModel.OpenStudies.Contains(item))
			{
				_examSelectorModel.OpenStudies.Remove(item);
			}
			_examSelectorView.MarkItemInView(item, false);
		}

		/// <summary>
		/// Update the status of the enterprise search
		/// </summary>
		/// <param name="commands">queried commands</param>
		/// <param name="errorsOccurred">was there a problem with the query</param>
		public void EnterpriseSearchStatus(ArrayList commands, bool errorsOccurred)
		{
			_examSelectorView.EnterpriseSearchStatus(commands, errorsOccurred);
		}

		/// <summary>
		/// Update the count of the enterprise search
		/// </summary>
		/// <param name="enterpriseStudyCount">counter to update with</param>
		public void EnterpriseStudyCount(int enterpriseStudyCount)
		{
			_examSelectorView.EnterpriseStudyCount(enterpriseStudyCount);
		}

		/// <summary>
		/// Get all the items in the list
		/// </summary>
		/// <returns>All items of the exam list.</returns>
		public ArrayList GetAllItems()
		{
			if (_examSelectorView != null)
			{
				return _examSelectorView.GetAllItems();
			}
			// Without a view an empty list is returned instead of null.
			return new ArrayList();
		}

		/// <summary>
		/// Gets or sets ActiveTab.
		/// </summary>
		public ViewSchemas ActiveTab
		{
			get
			{
				return _examSelectorView.ActiveTab;
			}
			set
			{
				if (_examSelectorView != null)
				{
					_examSelectorView.ActiveTab = value;
				}
			}
		}

		public bool StudyInSyncWithDisplay
		{
			set
			{
				_examSelectorView.StudyInSyncWithDisplay = value;
			}
					
		}

		/// <summary>
		/// True if the view is visible, false otherwise.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return (_examSelectorView != null && _examSelectorView.IsVisible);
			}
			set
			{
				if (_examSelectorView != null)
				{
					_examSelectorView.IsVisible = value;
				}
			}
		}

		/// <summary>
		/// Clear the remaining open studies
		/// </summary>
		public void ClearOpenStudies()
		{
			if (_examSelectorModel != null)
			{
				_examSelectorModel.VisibleStudies.Clear();
				_examSelectorModel.OpenStudies.Clear();
			}
		}

		/// <summary>
		/// Clear all the visible studies and remove them from the open studies
		/// </summary>
		public void ClearVisibleStudies()
		{
			if (_examSelectorModel != null)
			{
				// before clearing the studies - make sure they are not open
				foreach (IWorkListItem item in _examSelectorModel.VisibleStudies)
				{
					if (_examSelectorModel.OpenStudies.Contains(item))
					{
						_examSelectorModel.OpenStudies.Remove(item);
					}
				}
				_examSelectorModel.VisibleStudies.Clear();
			}
		}

		/// <summary>
		/// Update the exam list
		/// </summary>
		public void UpdateExams()
		{
			_examSelectorView.UpdateExams();
		}

		/// <summary>
		/// If the examselector requests data for its lists, this makes the taskcontroller request the mainviewcontroller to fetch data.
		/// </summary>
		/// <param name="commands">The query commands.</param>
		private void _examSelectorView_requerySources(ArrayList commands)
		{
			// The view's request is passed on only when someone has subscribed.
			if (requerySources != null)
			{
				requerySources(commands);
			}
		}

		private void _examSelectorView_refreshEnterpriseStudyList()
		{
			if (refreshEnterpriseStudyList != null)
			{
				refreshEnterpriseStudyList();
			}
		}

		public delegate void RequerySourcesHandler(ArrayList commands);
		public event RequerySourcesHandler requerySources;

		public delegate void RefreshEnterpriseStudyListHandler();
		public event RefreshEnterpriseStudyListHandler refreshEnterpriseStudyList;

		/// <summary>
		/// Update the prior and current markers if the taskdata's shownStudyInfo is modified. 
		/// </summary>
		/// <param name="item">The shown data that were modified</param>
		private void TaskData_ShownDataModified(TextAreaItem item)
		{
			// Only a change of the study info redraws the selection; other shown items are
			// ignored.
			if (item == TextAreaItem.StudyInfo)
			{
				_examSelectorView.SetSelection();
			}
		}
	}

}

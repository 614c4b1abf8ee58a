using System;
using System.Collections;

namespace ZenlaDex.TextArea
{
  public class ExamSelectorModel : BaseTaModel
  {
    private TaskData _taskData;
    public event EventHandler StartSearch;
    public event EventHandler StopSearch;

    private readonly ArrayList openStudies = new ArrayList();
    private readonly ArrayList visibleStudies = new ArrayList();

    public ExamSelectorModel()
    {
    }

    public TaskData TaskData
    {
      get
      {
        return _taskData;
      }
      set
      {
        // Detaches from a previous task data instance before subscribing to the new one, so
        // ShutDown only needs to detach the current one.
        if (_taskData != value)
        {
          if (_taskData != null)
          {
            _taskData.StartSearch -= TaskDataStartSearch;
            _taskData.StopSearch -= TaskDataStopSearch;
          }
          _taskData = value;
          if (_taskData != null)
          {
            _taskData.StartSearch += TaskDataStartSearch;
            _taskData.StopSearch += TaskDataStopSearch;
          }
        }
        // Raised even when the same instance is assigned again, so views refresh on every set.
        OnModelChanged(false);
      }
    }

    public bool DataLoaded
    {
      get
      {
        // Needs order info to be shown, then reports loaded only when a study UID is shown;
        // ShownStudyUid must be non-null once order info exists.
        if (this._taskData == null || this._taskData.ShownOrderInfo == null)
        {
          return false;
        }
        return this._taskData.ShownStudyUid.Length > 0;
      }
    }

    public bool OrderDataLoaded
    {
      get
      {
        if (this._taskData == null || this._taskData.ShownOrderInfo == null)
        {
          return false;
        }
        return this._taskData.ShownStudyUid.Length > 0;
      }
    }

    public ZenlaDex.Framework.PatientIdentifier ShownPatientId
    {
      get
      {
        if (this._taskData == null || this._taskData.ShownPatientInfo == null)
        {
          return null;
        }
        // Null when no patient is shown; otherwise a new identifier is built on each read.
        return TaskDataUtil.GetPatientIdentifierObjFromPatientObj(this._taskData.ShownPatientInfo);
      }
    }

    /// <summary>
    /// List with all studies that are opened by ZenlaDex.TextArea (in other words all studies for which a report has been created).
    /// </summary>
    public ArrayList OpenStudies
    {
      get
      {
        return this.openStudies;
      }
    }

    /// <summary>
    /// List with all studies that are opened by ZenlaDex.TextArea and which are visible (there's a radio button visible in the TextArea.TextArea.PageTop that's currently visible).<br/>
    /// Is always a subset of ExamSelectorModel.OpenStudies
    /// </summary>
    public ArrayList VisibleStudies
    {
      get
      {
        return this.visibleStudies;
      }
    }

    /// <summary>
    /// Update the model (without changing the data).
    /// </summary>
    public void UpdateReadStudies()
    {
      OnModelChanged(false);
    }

    public ArrayList Studies
    {
      get
      {
        // Throws NullReferenceException when no task data has been set; check StudyListLoaded
        // first.
        return this._taskData.ShownCurrentAndPriorStudies;
      }
    }

    /// <summary>
    /// Define if the search study list was loaded or not.
    /// </summary>
    /// <returns>Return true if it has studies, false otherwise.</returns>
    public bool StudyListLoaded
    {
      get
      {
        // Unlike DataLoaded, this does not look at order info, only at a shown study UID and the
        // study list.
        return this._taskData != null &&
          this._taskData.ShownStudyUid.Length > 0 &&
          this._taskData.ShownCurrentAndPriorStudies != null;
      }
    }

    public override void ShutDown()
    {
      // Detaches from the task data events so this model is no longer reachable from the task data
      // after shutdown.
      if (this._taskData != null)
      {
        this._taskData.StartSearch -= TaskDataStartSearch;
        this._taskData.StopSearch -= TaskDataStopSearch;
        this._taskData = null;
      }
      base.ShutDown();
    }

    private void TaskDataStartSearch(object sender, EventArgs e)
    {
      // Re-raises with this model as sender and null args, so listeners never see the task data as
      // source.
      if (StartSearch != null)
      {
        StartSearch(this, null);
      }
    }

    private void TaskDataStopSearch(object sender, EventArgs e)
    {
      if (StopSearch != null)
      {
        StopSearch(this, null);
      }
    }


  }
}

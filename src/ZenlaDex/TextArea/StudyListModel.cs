/*
 * Holds the study-list state that views read: the current TaskData it listens to, plus two lists
 * of open and visible studies. Setting TaskData moves the StartSearch and StopSearch subscriptions
 * from the old instance to the new one, logs the shown patient's identifiers when debug logging is
 * on, and then raises a model change. Search events from TaskData are raised again from this
 * model, so listeners subscribe here rather than to TaskData. The load checks and Studies read
 * straight through to the current TaskData, and ShutDown detaches from it and drops it.
 */
namespace ZenlaDex.TextArea
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using ZenlaDex.Framework;
    using ZenlaDex.Ris.Framework;
    
    /// <summary> 
    /// Model for Patient and Studies Lists. 
    /// </summary>
    public class StudyListModel : BaseTaModel
    {
        /// <summary>
        /// The getters hand out these same ArrayList instances, so callers change the model's lists
        /// directly; nothing here locks them or raises a change when they are edited.
        /// </summary>
        private readonly ArrayList openStudies = new ArrayList();
        private readonly ArrayList visibleStudies = new ArrayList();

        /// <summary>
        /// Null until TaskData is first set, and null again after ShutDown; the load checks then
        /// return false.
        /// </summary>
        private TaskData _taskData = null;

        /// <summary>
        /// This gets the Current Textarea logger. This logger is a singleton (by design of log4net) and can be retrieved at any time. 
        /// </summary>
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex.TextArea.StudyListModel");
        
        /// <summary>
        /// Both events are raised with this model as sender and null event arguments, never with
        /// the TaskData that fired them.
        /// </summary>
        public event EventHandler StartSearch;
        public event EventHandler StopSearch;

        public TaskData TaskData
        {
            get { return _taskData; }
            set
            {
                // Handlers are attached only to a new non-null TaskData; handlers on a replaced
                // TaskData are detached here before the new one is taken.
                if (_taskData != value)
                {
                    log.Debug("TaskData{set}: Updating _taskData with passed value.");
                    // Unsubscribing from the replaced TaskData stops it from calling into this
                    // model once it is no longer the current one.
                    if (_taskData != null)
                    {
                        _taskData.StartSearch -= TaskDataStartSearch;
                        _taskData.StopSearch -= TaskDataStopSearch;
                    }
                    _taskData = value;
                    if (_taskData != null)
                    {
                        // register for notifications of search start and stop in the taskdata.
                        _taskData.StartSearch += TaskDataStartSearch;
                        _taskData.StopSearch +=  TaskDataStopSearch;
                    }
                }
                else
                {
                    log.Debug("TaskData{set}: Passed value is the same object.");
                }

                // The identifier dump builds many strings, so it is skipped entirely unless debug
                // logging is enabled.
                if (log.IsDebugEnabled)
                {
                    if (_taskData != null)
                    {
                        if (_taskData.ShownPatientInfo != null)
                        {
                            if (_taskData.ShownPatientInfo.Id != null)
                            {
                                log.Debug("TaskData{set}: _taskData.ShownPatientInfo.Id.IdDomain = '" + _taskData.ShownPatientInfo.Id.IdDomain + "'");
                                log.Debug("TaskData{set}: _taskData.ShownPatientInfo.Id.IdText = '" + _taskData.ShownPatientInfo.Id.IdText + "'");
                            }
                            else
                            {
                                log.Debug("TaskData{set}: _taskData.ShownPatientInfo.Id is NULL");
                            }

                            if (_taskData.ShownPatientInfo.OtherIds != null)
                            {
                                foreach (ZenlaDex.Clinical.Data.IdType id in _taskData.ShownPatientInfo.OtherIds)
                                {
                                    log.Debug("TaskData{set}: Identifier Domain = '" + id.IdDomain + "'");
                                    log.Debug("TaskData{set}: Identifier Text = '" + id.IdText + "'");
                                }
                            }
                            else
                            {
                                log.Debug("TaskData{set}: _taskData.ShownPatientInfo.OtherIds is NULL");
                            }

                            if (_taskData.ShownPatientInfo.Identifiers != null)
                            {
                                log.Debug("TaskData{set}: _taskData.ShownPatientInfo.Identifiers.Length = " + _taskData.ShownPatientInfo.Identifiers.Length);
                                foreach (ZenlaDex.Clinical.Data.InternalIdType id in _taskData.ShownPatientInfo.Identifiers)
                                {
                                    log.Debug("TaskData{set}: Identifier Type = '" + id.Type + "'");
                                    log.Debug("TaskData{set}: Identifier Value = '" + id.Value + "'");
                                }
                            }
                            else
                            {
                                log.Debug("TaskData{set}: _taskData.ShownPatientInfo.Identifiers is NULL");
                            }
                        }
                        else
                        {
                            log.Debug("TaskData{set}: _taskData.ShownPatientInfo is NULL");
                        }
                    }
                    else
                    {
                        log.Debug("TaskData{set}: _taskData value is NULL");
                    }
                }

                // Raised on every assignment, including when the same object is passed again, so
                // setting TaskData always notifies observers.
                OnModelChanged(false);
            }
        }

        public bool DataLoaded
        {
            get
            {
                // A TaskData with no ShownOrderInfo counts as not loaded even if a study uid is
                // present; for example ShownOrderInfo set and ShownStudyUid "" gives false, "1.2"
                // gives true.
                if (((this._taskData == null) || (this._taskData.ShownOrderInfo == null)))
                {
                    return false;
                }
                else
                {
                    return (_taskData.ShownStudyUid.Length > 0);
                }
            }
        }

        /// <summary>
        /// Applies exactly the same test as DataLoaded.
        /// </summary>
        public bool OrderDataLoaded
        {
            get
            {
                if (((this._taskData == null) || (this._taskData.ShownOrderInfo == null)))
                {
                    return false;
                }
                else
                {
                    return (_taskData.ShownStudyUid.Length > 0);
                }
            }
        }

        /// <summary>
        /// Get the current patient identifier string.
        /// </summary>
        public ZenlaDex.Framework.PatientIdentifier ShownPatientId
        {
            get
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("ShownPatientId{get}: Get Request Started.");

                    if (_taskData == null)
                    {
                        log.Debug("ShownPatientId{get}: _taskData is NULL");
                    }
                    else if (_taskData.ShownPatientInfo == null)
                    {
                        log.Debug("ShownPatientId{get}: _taskData.ShownPatientInfo is NULL");
                    }
                }

                // Returns null when there is no TaskData or no shown patient; otherwise building
                // the identifier is left to TaskDataUtil.
                if ((_taskData == null) || (_taskData.ShownPatientInfo == null))
                {
                    return null;
                }
                else
                {
                    return TaskDataUtil.GetPatientIdentifierObjFromPatientObj(_taskData.ShownPatientInfo);
                }
            }
        }

        public ArrayList OpenStudies
        {
            get { return openStudies; }
        }

        public ArrayList VisibleStudies
        {
            get { return visibleStudies; }
        }

        /// <summary>
        /// Changes no state itself; it only tells observers to read the model again.
        /// </summary>
        public void UpdateReadStudies()
        {
            OnModelChanged(false);
        }

        public List<ZenlaDex.Ris.Framework.StudyListItem> Studies
        {
            // Reads _taskData without a null check, so it throws when no TaskData is set;
            // StudyListLoaded tests that TaskData is present and the list is non-null.
            get { return _taskData.ShownCurrentAndPriorStudies; }
        }

        public bool StudyListLoaded
        {
            // Unlike DataLoaded, this does not need ShownOrderInfo, but it does need a non-empty
            // study uid and a non-null current-and-prior study list.
            get { return (_taskData != null && _taskData.ShownStudyUid.Length >0 && _taskData.ShownCurrentAndPriorStudies != null); }
        }
        /// <summary>
        /// Shut down the observable and detach from anything attached.
        /// </summary>
        public override void ShutDown()
        {
            // Detaching here matters because TaskData keeps references to these handlers and would
            // keep calling this model after shutdown.
            if (_taskData != null)
            {
                _taskData.StartSearch -= TaskDataStartSearch;
                _taskData.StopSearch -= TaskDataStopSearch;
                _taskData = null;
            }
            
            base.ShutDown();
        }

        private void TaskDataStartSearch(object sender, EventArgs e)
        {
            // The null check covers the case where nobody has subscribed to this model's event, so
            // a search starting in TaskData is simply ignored.
            if (StartSearch != null)
            {
                StartSearch(this, null);
            }
        }

        private void TaskDataStopSearch(object sender, EventArgs e)
        {
            // Mirrors TaskDataStartSearch for the end of a search.
            if (StopSearch != null)
            {
                StopSearch(this, null);
            }
        }
    }
}

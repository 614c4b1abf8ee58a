/*
 * Wraps a RondView that it creates on the first Initialize call. It feeds the view the worklists,
 * groups, holidays, start date and tagging state it holds. It re-raises the view's date,
 * edit/delete, duplicate, import and export events with itself as sender. Values set before
 * Initialize are kept in fields and handed over when the view is built; after that, only some
 * setters forward to the view. ShutDown disposes the view and drops every subscriber, so a later
 * Initialize builds and wires a new view; the Get methods read straight from the view and need it
 * to exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenlaDex.WorkListSelector;
using ZenlaDex.Framework;
using ZenlaDex;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Pacs.Ronds
{
    public class RondController : BaseController
    {

        #region Members

        private List<ScheduledWorkListMetaData> scheduledWorkLists = new List<ScheduledWorkListMetaData>();
        private List<WorkListMetaData> scheduledWorkListsContainSelectedStudy = new List<WorkListMetaData>();        
        private ArrayList scheduledWorkListColumns = new ArrayList();
        /// <summary>
        /// Defaults to the moment the controller is constructed, including the time of day, until
        /// StartDate is set.
        /// </summary>
        private DateTime startDate = System.DateTime.Now;
        private ArrayList holidays = new ArrayList();
        private RondView rondView;
        #endregion Members      
        /// <summary>
        /// Raised when an Impax Client worklist is imported
        /// </summary>
        public event ImportWorklistHandler OnImportWorklist;
        public event CurrentDateChanged currentDateChanged;
        public event EditOrDeleteScheduledWorkListHandler EditOrDeleteScheduledWorkListEvent;        
        public event DuplicateScheduledWorkListHandler DuplicateScheduledWorkListEvent;
        public event ExportWorklistHandler OnExportWorklist;
        public event ExportAllWorklistsHandler OnExportAllWorklists;
        public delegate void CurrentDateChanged(object sender, DateTime newDate);
        public delegate void EditOrDeleteScheduledWorkListHandler(ScheduledWorkListMetaData editworklist, string mode);
        /// <summary>
        /// The controller always passes null for nodeToCopy, because the view's own duplicate event
        /// supplies only a caption and a worklist.
        /// </summary>
        public delegate void DuplicateScheduledWorkListHandler(object sender, string caption, WorkListMetaData worklist, string nodeToCopy);
        /// <summary>
        /// Becomes the view's parent only when Initialize creates the view; changing it afterwards
        /// does not move an existing view.
        /// </summary>
        private Control componentContainer;

        public Control ComponentContainer
        {
            get { return componentContainer; }
            set { componentContainer = value; }
        }
        /// <summary>
        /// This setter, like StartDate, SelectedGroups and Holidays, forwards to the view once it
        /// exists. The setters for the other lists and for Tagging only update their field, which
        /// the view sees only if set before Initialize builds it.
        /// </summary>
        public List<ScheduledWorkListMetaData> ScheduledWorkLists
        {
            get { return scheduledWorkLists; }
            set
            {
                scheduledWorkLists = value;
                if(rondView!=null)
                    rondView.ScheduledWorkLists = scheduledWorkLists;
            }
        }
        public List<WorkListMetaData> ScheduledWorkListsContainSelectedStudy
        {
            get { return scheduledWorkListsContainSelectedStudy; }
            set { scheduledWorkListsContainSelectedStudy = value; }
        }
        public List<WorkListMetaData> SelectedScheduledWorkLists
        {
            get { return selectedScheduledWorkLists; }
            set { selectedScheduledWorkLists = value; }
        }
        public ArrayList ScheduledWorkListColumns
        {
            get { return scheduledWorkListColumns; }
            set { scheduledWorkListColumns = value; }
        }
        private bool tagging;
        public bool Tagging
        {
            get { return tagging; }
            set { tagging = value; }
        }
        public DateTime StartDate 
        {
            get { return startDate; }
            set 
            {
                startDate = value;
                if(rondView!=null)
                    rondView.StartDate=startDate;
            }
        }
        private List<WorkListMetaData> selectedScheduledWorkLists;
        public ArrayList SelectedGroups
        {
            set
            {
                selectedGroups = value;
                if(rondView!=null)
                    rondView.SelectedGroups = selectedGroups;
            }
        }
        private ArrayList selectedGroups;
        public ArrayList Holidays
        {
            get { return holidays; }
            set 
            {
                holidays = value;
                if(rondView!=null)
                    rondView.Holidays=holidays;
            }
        }
        /// <summary>
        /// The first call builds the view, docks it to fill componentContainer, copies all held
        /// state into it and subscribes to its events. Later calls only ask the existing view to
        /// redraw and do not copy the fields again. Returns true on both paths.
        /// </summary>
        public override bool Initialize()
        {            
            if (rondView == null)
            {
                rondView = new RondView();
                rondView.Dock = DockStyle.Fill;
                rondView.Parent = componentContainer;                
                rondView.ScheduledWorkLists = scheduledWorkLists;
                rondView.SelectedScheduledWorkLists = selectedScheduledWorkLists;
                rondView.ScheduledWorkListColumns = scheduledWorkListColumns;
                rondView.SelectedGroups = selectedGroups;                
                rondView.Tagging = tagging;
                rondView.Holidays = holidays;
                rondView.StartDate = startDate;
                rondView.ScheduledWorkListsContainSelectedStudy = scheduledWorkListsContainSelectedStudy;
                // Handlers are attached before rondView.Initialize, so anything the view raises
                // while initializing is already relayed.
                rondView.currentDateChanged += new RondView.CurrentDateChanged(rondView_currentDateChanged);
                rondView.EditOrDeleteScheduledWorkListEvent += new RondView.EditOrDeleteScheduledWorkListHandler(rondView_EditOrDeleteScheduledWorklist);                
                rondView.DuplicateScheduledWorkListEvent += new RondView.DuplicateScheduledWorkListHandler(rondView_DuplicateScheduledWorklist);
                rondView.OnExportWorklist += new ExportWorklistHandler(rondView_OnExportWorklist);
                rondView.OnExportAllWorklists += new ExportAllWorklistsHandler(rondView_OnExportAllWorklists);
                rondView.OnImportWorklist += new ImportWorklistHandler(rondView_OnImportWorklist);
                rondView.Initialize();
            }
            else
            {
                rondView.UpdateView();
            }
            return true;
        }

        /// <summary>
        /// This and the other relays substitute the controller for the view as sender, and do
        /// nothing when no one has subscribed.
        /// </summary>
        void rondView_OnImportWorklist(object sender, string nodeId)
        {
            if (this.OnImportWorklist != null)
            {
                this.OnImportWorklist(this, nodeId);
            }
        }
        void rondView_OnExportWorklist(object sender, ExportWorklistEventArgs args)
        {
            if (this.OnExportWorklist != null)
            {
                this.OnExportWorklist(this, args);
            }
        }
        void rondView_OnExportAllWorklists(object sender, List<ScheduledWorkListMetaData> worklists)
        {
            if (this.OnExportAllWorklists != null)
            {
                this.OnExportAllWorklists(this, worklists);
            }
        }

        public override void ShutDown()
        {
            if (rondView != null)
            {
                // The view is shut down before it is disposed. The field is then cleared so the
                // next Initialize creates a new view instead of reusing a disposed control.
                rondView.ShutDown();
                rondView.Dispose();
                rondView = null;
            }

            // Clearing the events also removes outside subscribers; they must subscribe again
            // after the controller is restarted.
            OnImportWorklist= null;
            OnExportWorklist = null;
            OnExportAllWorklists = null;
            EditOrDeleteScheduledWorkListEvent = null;
            currentDateChanged = null;
            DuplicateScheduledWorkListEvent = null;
        }

        /// <summary>
        /// Returns the view's current selection, not the selectedScheduledWorkLists field. It needs
        /// Initialize to have run with no ShutDown since.
        /// </summary>
        public List<WorkListMetaData> GetScheduledWorkLists()
        {
            return rondView.SelectedScheduledWorkLists;
        }
        /// <summary>
        /// refresh the view component
        /// </summary>
        public void UpdateView()
        {
            // Unlike the second path of Initialize, this first copies the held worklists, groups
            // and holidays into the view again. It does nothing if no view has been created.
            if (rondView != null)
            {
                rondView.ScheduledWorkLists = scheduledWorkLists;
                rondView.SelectedGroups = selectedGroups;
                rondView.Holidays = holidays;
                rondView.UpdateView();
            }
        }

        /// <summary>
        /// Reads the view's current tagged lists; like the other getters, it needs a live view.
        /// </summary>
        public List<WorkListMetaData> GetTaggedWorkLists()
        {
            return rondView.TaggedWorkLists;
        }

        public ArrayList GetScheduledWorkListsForRemovingStudy()
        {
            return rondView.ScheduledWorkListsForRemovingStudy;
        }

        private void rondView_currentDateChanged(object sender, DateTime newDate)
        {
            if (currentDateChanged != null)
            {
                this.currentDateChanged(this, newDate);
            }
        }

        /// <summary>
        /// This relay passes no sender, matching the two-argument handler signature.
        /// </summary>
        private void rondView_EditOrDeleteScheduledWorklist(ScheduledWorkListMetaData editworklist, string mode)
        {
            if (EditOrDeleteScheduledWorkListEvent != null)            
                this.EditOrDeleteScheduledWorkListEvent(editworklist, mode);            
        }        
        private void rondView_DuplicateScheduledWorklist(object sender, string caption, WorkListMetaData worklist)
        {
            if (DuplicateScheduledWorkListEvent != null)
                this.DuplicateScheduledWorkListEvent(this, caption, worklist,null);
        }           
    }
}

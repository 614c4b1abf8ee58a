using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.DataGrid;
using ZenlaDex.Scripting;
using ZenlaDex.Clinical.Data;
using System.Drawing;
using ZenlaDex.VoiceReporting.Integration;
using LR = ZenlaDex.LanguageResources.LR;

// Patient: the framework patient of PatientStudyList.ThisPatient (ZenlaDex.Clinical.Data has one too).
using Patient = ZenlaDex.Framework.Patient;

using Utilities = ZenlaDex.Framework.Utilities;

namespace ZenlaDex.CycleControl
{
   public partial class CycleController : BaseController, ICycleController, IPatientList, IHandle<StudiesRemovedFromWorkListEvent>, IHandle<StudyClosedInWorkListEvent>
   {
      #region Public Delegates

      public delegate void AllPatientsRemovedEventDelegate(object sender);
      public delegate void BeforePatientChangeOrCloseEvent(ref bool canChangeorClose);
      public delegate void CurrentPatientChangedEvent(object sender, CurrentPatientChangedEventArgs args);
      public delegate void ItemRemovedEvent(object sender, ItemRemovedEventArgs args);
      public delegate void PatientRemovedEvent(object sender, PatientStudyList patient);
      public delegate void PatientsRemovedHandler(object sender, ArrayList patients);
      public delegate void RefreshStudy(string studyUid);
      public delegate void RequestCurrentPatientUpdateHandler(PatientStudyList currentPatient);
      public delegate void ShowStudyOnScreen(object sender, PacsStudy study, int screenNumber);
      public delegate void WorklistCleared(object sender);

      #endregion

      #region Public Events

      public event ShowStudyOnScreen showStudyOnScreen;
      public event PatientRemovedEvent patientRemovedEvent;
      public event AllPatientsRemovedEventDelegate AllPatientsRemoved;
      public event ItemRemovedEvent itemRemovedEvent;
      public event CurrentPatientChangedEvent currentPatientChanged;
      public event BeforePatientChangeOrCloseEvent beforePatientChangeOrClose;
      public event WorklistCleared worklistCleared;
      public event RollawayToolbarSettingChangedEvent rollawayToolbarSettingChanged;
      public event RefreshStudy refreshStudy;
      public event RequestCurrentPatientUpdateHandler RequestCurrentPatientUpdate;

      #endregion
      #region Private Member Variables

      private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.CycleControl.CycleController");

      private Font viewFont = null;

      private int controlHeight = 30;

      private Control componentContainer = null;

      /// <summary>
      /// The study waiting to be displayed when received from the background resolver thread.  Cannot be displayed with Control has been invoked on different thread that it was created on.  So
      /// processing has to be continued on the UI Control.
      /// </summary>
      private string pendingStudyUID;

      /// <summary>
      /// The dialog that displays the cycle list.  Can be made visible without being associated with a viewer.
      /// </summary>
      private CycleListDialog cycleListDialog = null;

      /// <summary>
      /// The dialog that displays the study list for a particular patient.  The dialog is associated with a viewer#.
      /// </summary>
      private StudyListDialog studyListDialog = null;

      /// <summary>
      /// Used tp display study list for a patient
      /// </summary>
      private StudyListEprDialog studyListEprDialog = null;

      /// <summary>
      /// The CycleModel that represents the data model
      /// </summary>
      private readonly ICycleModel cycleModel;

      /// <summary>
      /// The CycleView that represents the view
      /// </summary>
      private ICycleView cycleView;

      /// <summary>
      /// Stores the content of the last page prioritized using the bump plus offset.
      /// </summary>
      PatientStudyList lastPatientBeforePriorityBump;

      /// <summary>
      /// -1 means no position is remembered, and ActivateStudy ignores it.
      /// </summary>
      int lastPositionBeforePriorityBump = -1;
      #endregion


      #region Constructor

      public CycleController(IEventAggregator eventAggregator, ICycleModel model, ICycleView view)
         : base(eventAggregator, new IControllerUser[] { model, view })
      {
         if (model == null) { throw new ArgumentNullException("model"); }
         if (view == null) { throw new ArgumentNullException("view"); }
         cycleModel = model;
         cycleView = view;
      }

      #endregion

      #region Public Properties

      public Font ViewFont
      {
         get { return viewFont; }
         set { viewFont = value; }
      }

      public int ControlHeight
      {
         get { return this.controlHeight; }
         set { this.controlHeight = value; }
      }

      // Used by IC to set the component container
      public Control ComponentContainer
      {
         get { return componentContainer; }
         set { componentContainer = value; }
      }

      public int CycleListCount
      {
         get { return cycleModel.CycleStudies.Count; }
      }

      public int TabListCount
      {
         get { return cycleModel.SetAsidePatients.Count; }
      }

      /// <summary>
      /// The studies of all cycled patients are flattened into one new list. Changing it does not
      /// change the model.
      /// </summary>
      public ArrayList CycleList
      {
         get
         {
            ArrayList temp = new ArrayList();
            List<PatientStudyList> tempList = cycleModel.CyclePatients;
            foreach (PatientStudyList patient in tempList)
            {
               temp.AddRange(patient.StudyList);
            }
            return temp;
         }
      }

      public ArrayList TabList
      {
         get
         {
            ArrayList temp = new ArrayList();
            IList tempList = cycleModel.SetAsidePatients;
            foreach (PatientStudyList patient in tempList)
            {
               temp.AddRange(patient.StudyList);
            }
            return temp;
         }
      }

      public List<PatientStudyList> CycledPatientStudyList
      {
         get { return cycleModel.CyclePatients; }
      }

      public List<PatientStudyList> SetAsidePatientStudyList
      {
         get { return cycleModel.SetAsidePatients; }
      }

      public PatientStudyList CurrentPatient
      {
         get { return cycleModel.CurrentPatient; }
         set { cycleModel.CurrentPatient = value; }
      }

      public VisibleStudyInfo[] StudiesInView { get; set; }

      /// <summary>
      /// The type of pending load for anyone waiting for the pending load correct gets set
      /// </summary>
      public string PendingStudyUID
      {
         get { return pendingStudyUID; }
         set { pendingStudyUID = value; }
      }

      #endregion

      public override bool Initialize()
      {
         log.Info("Initialize(): setting up cycle controller");

         log.Info("Initialize(): initializing cycle model");
         // Setup model and view
         cycleModel.patientsRemoved += new CycleModel.PatientsRemoved(cycleModel_patientsRemoved);
         cycleModel.currentPatientChanged += new CycleModel.CurrentPatientChanged(cycleModel_currentPatientChanged);
         cycleModel.setAsideRestored += new CycleModel.SetAsideRestored(cycleModel_setAsideRestored);
         cycleModel.RequestCurrentPatientUpdate += new CycleModel.RequestCurrentPatientUpdateHandler(cycleModel_RequestCurrentPatientUpdate);
         log.Info("Initialize(): finished initializing cycle model");

         log.Info("Initialize(): initializing cycle view");

         cycleView.initLayout += new InitLayout(cycleView_initLayout);
         cycleView.showCycleListEvent += new CycleView.ShowCycleListEvent(cycleView_showCycleListEvent);
         cycleView.showStudyListEvent += new CycleView.ShowStudyListEvent(cycleView_showStudyListEvent);
         cycleView.showEprStudyListEvent += new CycleView.ShowStudyListEvent(cycleView_showEPRStudyListEvent);
         cycleView.activePatientChangedEvent += new CycleView.ActivePatientChangedEvent(cycleView_activePatientChangedEvent);
         cycleView.patientRemovedEvent += new CycleView.PatientRemovedEvent(cycleView_patientRemovedEvent);
         cycleView.patientSetAsideEvent += new CycleView.PatientSetAsideEvent(cycleView_patientSetAsideEvent);
         cycleView.restoreMruPatient += new CycleView.RestoreMruPatientHandler(cycleView_restoreMruPatient);
         cycleView.rollawayToolbarSettingChanged += new RollawayToolbarSettingChangedEvent(cycleView_rollawayToolbarSettingChanged);

         cycleView.OnCloseList += new CycleView.CloseHandler(cycleView_OnCloseList);

         cycleView.ViewFont = viewFont;
         cycleView.Parent = componentContainer;
         cycleView.ControlHeight = controlHeight;

         // force cycle view to show empty tabs if we did not have a cached layout (in other cases it doesn't do any harm)
         cycleView.Model = cycleModel;

         cycleModel.Initialize();
         cycleView.Initialize();
         log.Info("Initialize(): finished initializing cycle view");

         IPatientLinkManager patientLinkManager = PatientLinkManager.Instance;
         patientLinkManager.canPatientsBeLinkedEvent += CanPatientsBeLinked;

         log.Info("Initialize(): finished setting up cycle controller");
         return true;
      }


      void cycleModel_RequestCurrentPatientUpdate(PatientStudyList currentPatient)
      {
         if (this.RequestCurrentPatientUpdate != null)
         {
            RequestCurrentPatientUpdate(currentPatient);
         }
      }

      public void RequestPersonalCycleWorklistUpdate()
      {
         //first see if anything has fundamentally changed with the patient currently at the top of the worklist
         if (this.lastPatientBeforePriorityBump != null && this.lastPatientBeforePriorityBump.ThisPatient != null && this.cycleModel.CurrentPatient != null && this.cycleModel.CurrentPatient.ThisPatient != null)
         {
            // The tracked position is revisited only when both the index and the patient ID differ
            // from the last snapshot. A patient who stays at the same index, or the same patient
            // at a new index, leaves the position as it is.
            if (this.cycleModel.GetCycleIndex(this.cycleModel.CurrentPatient) != this.lastPositionBeforePriorityBump && this.lastPatientBeforePriorityBump.ThisPatient.PatientId != this.cycleModel.CurrentPatient.ThisPatient.PatientId)
            {
               //something changed at the top of the worklist - no need to stay in the same page - just worry about the first patient
               WrappedDataGrid grid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
               // The last position is kept only while the personal cycle worklist grid exists, is
               // not disposed and has priority grouping active. Otherwise it becomes -1, which
               // ActivateStudy treats as "do nothing".
               if (grid != null && !grid.IsDisposed && grid.PriorityGroupingState.Active)
               {
                  //update my last position just in case we resolve something at the top before our priority is bumped
                  this.lastPositionBeforePriorityBump = this.cycleModel.GetCycleIndex(this.cycleModel.CurrentPatient);
               }
               else
               {
                  this.lastPositionBeforePriorityBump = -1;
               }
            }
         }
         //save off the current processing study as the as the last study worked on for a comparison later
         this.lastPatientBeforePriorityBump = this.cycleModel.CurrentPatient;
         this.cycleModel.RebuildCyclePatientList();
      }

      /// <summary>
      /// Just activate first patient in cycle list regardless of whether current patient is in cycle list or not
      /// </summary>
      public void ActivateFirstCycleItem()
      {
         // Get top worklist item and set to active
         WrappedDataGrid grid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
         if (grid != null)
         {
            List<IWorkListItem> currentPageItems = grid.GetDataItems();
            if (currentPageItems != null && currentPageItems.Count > 0)
            {
               // The first grid row is assumed to be a PacsStudy that is also a WorkListItem. Any
               // other row type makes these casts throw.
               PatientStudyList patient = GetPatient(((PacsStudy)currentPageItems[0]).PatientId);
               // If the top row's patient is not held by the model, nothing is activated.
               if (patient == null)
               {
                  return;
               }

               EventContext showStudyContext = new ShowStudyInViewContextClass(this);
               // A study that is both available and already current is preferred. Otherwise the
               // first grid row is used, and it may belong to a different patient entry than the
               // one just looked up.
               PacsStudy studyToActivate = patient.StudyList.Where(study => study.IsAvailable && study.IsCurrentItem).FirstOrDefault() ?? currentPageItems[0] as PacsStudy;
               if(studyToActivate != null)
               {
                  studyToActivate.IsCurrentItem = true;
                  ActivateItem(studyToActivate, showStudyContext);
               }
            }
         }
      }

      /// <summary>
      /// Handles the close event that the CycleView class fires so that the CycleController can
      /// offload all the logic.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="whatToClose"></param>
      private void cycleView_OnCloseList(object sender, CloseWhat whatToClose)
      {
         CloseList(whatToClose);
      }

      private void CloseList(CloseWhat whatToClose)
      {
         Cursor.Current = Cursors.WaitCursor;
         bool canDoClose = true;

         if (beforePatientChangeOrClose != null)
         {
            // Any subscriber can veto the close by setting the flag to false. Subscribers run in
            // order and each one sees the value left by the one before.
            beforePatientChangeOrClose(ref canDoClose);
         }
         if (!canDoClose)
         {
            // On a veto the method returns before the cursor is reset, so the wait cursor stays
            // set until something else changes it.
            return;
         }


         if (whatToClose == CloseWhat.Cycle)
         {
            cycleModel.ClearCycleList();
            if (cycleListDialog != null)
            {
               cycleListDialog.CloseCycleList();
            }
            FireCycleListClosed();
         }

         if (whatToClose == CloseWhat.Setaside)
         {
            cycleModel.ClearSetAsideList();
         }

         if (whatToClose == CloseWhat.All)
         {
            cycleModel.CloseAllLists();

            if (cycleListDialog != null)
            {
               cycleListDialog.CloseCycleList();
            }
            FireCycleListClosed();
         }

         // If there are no more patients at all, blank the display, but do not reset the component
         if (cycleModel.CyclePatients.Count == 0 && cycleModel.SetAsidePatients.Count == 0)
         {
            if (worklistCleared != null)
            {
               worklistCleared(this);
            }
         }
         else
         {
            // Back away from edge cases so that once they think through the logic they can know it all off in
            // one place and it can be easily tested.
            ActivateSomething(cycleModel.CurrentPatient, cycleModel.CurrentCyclePatient, whatToClose);
         }

         Cursor.Current = Cursors.Default;
      }

      /// <summary>
      /// Try intelligently activate something when the current patient, current cycle patient, or any other patient is removed.
      /// </summary>
      /// <param name="currentPatient"></param>
      /// <param name="currentCyclePatient"></param>
      /// <param name="whatToClose"></param>
      private void ActivateSomething(PatientStudyList currentPatient, PatientStudyList currentCyclePatient, CloseWhat whatToClose)
      {
         // If the cycle list is empty or no patient in the cycle list is current, activate something in the tabs
         if (cycleModel.CyclePatients.Count == 0 || currentCyclePatient == null || whatToClose == CloseWhat.Cycle)
         {
            if (cycleModel.SetAsidePatients.Count > 0)
            {
               // If the current patient is not among the set-aside patients, the first set-aside
               // patient is used instead.
               if (!cycleModel.SetAsidePatients.Contains(currentPatient))
               {
                  currentPatient = cycleModel.SetAsidePatients[0];
               }

               // Some patient was current and there are patients in the tabs.  Show one of them.
               if ((currentCyclePatient != null || cycleModel.CurrentPatient != null) && currentPatient != null)
               {
                  // Pick the first current study if there are any current studies, otherwise 
                  // pick the first study in the patient
                  PacsStudy study = currentPatient.StudyList[0];
                  // With no current studies the first study is marked current. If current studies
                  // already exist their flags are left alone, but the first study is still the one
                  // passed on as pending.
                  if (!currentPatient.HasCurrentStudies())
                  {
                     study.IsCurrentItem = true;
                  }

                  cycleModel.SetPendingSelectedStudy(study, new ShowStudyInViewContextClass(this));
               }
            }
         }
         else if (cycleModel.SetAsidePatients.Count == 0 || whatToClose == CloseWhat.Setaside || cycleModel.CyclePatients.Count > 0)
         {
            if (cycleModel.CyclePatients.Count > 0)
            {
               // we are closing the cycle list and there are still patients in the 
               // cycle list to worry about
               currentPatient = currentCyclePatient;

               // Pick the first current study if there are any current studies, otherwise 
               // pick the first study in the patient.
               PacsStudy study = currentPatient.StudyList[0];
               if (!currentPatient.HasCurrentStudies())
               {
                  study.IsCurrentItem = true;
               }

               cycleModel.SetPendingSelectedStudy(study, new ShowStudyInViewContextClass(this));
            }
         }
      }

      private void FireCycleListClosed()
      {
         CycleListClosedEventArgs args = new CycleListClosedEventArgs();
         // Listeners are told both to remove the cycle studies and to disable cycling.
         args.RemoveStudies = true;
         args.DisableCycle = true;

         FireApplicationEvent(this, args);
      }

      #region ShutDown Cleanup

      public override void ShutDown()
      {
         // base.ShutDown runs both first and last, so the base class must tolerate being called
         // twice.
         base.ShutDown();
         log.Debug("ShutDown(): shutting down cycle controller");

         PatientLinkManager.Instance.canPatientsBeLinkedEvent -= CanPatientsBeLinked;

         // Release Events
         patientRemovedEvent = null;
         AllPatientsRemoved = null;
         itemRemovedEvent = null;
         currentPatientChanged = null;
         worklistCleared = null;
         rollawayToolbarSettingChanged = null;
         RequestCurrentPatientUpdate = null;
         showStudyOnScreen = null;
         refreshStudy = null;
         beforePatientChangeOrClose = null;

         // Release memory allocated resources
         if (cycleListDialog != null)
         {
            cycleListDialog.ShutDown();
            if (!cycleListDialog.IsDisposed)
            {
               cycleListDialog.Dispose();
            }
            cycleListDialog = null;
         }

         if (studyListDialog != null)
         {
            studyListDialog.ShutDown();
            if (!studyListDialog.IsDisposed)
            {
               studyListDialog.Dispose();
            }
            studyListDialog = null;
         }

         if (studyListEprDialog != null)
         {
            studyListEprDialog.ShutDown();
            if (!studyListEprDialog.IsDisposed)
            {
               studyListEprDialog.Dispose();
            }
            studyListEprDialog = null;
         }

         if (cycleView != null)
         {
            cycleView.ShutDown();
            cycleView = null;
         }

         // cycleModel is readonly and assigned from a checked non-null argument in the
         // constructor, so this test is always true.
         if (cycleModel != null)
         {
            cycleModel.ShutDown();
         }
         base.ShutDown();
      }

      #endregion

      #region Public Interface

      public void CloseCycleList()
      {
         CloseList(CloseWhat.Cycle);
      }

      public void ClearTabList()
      {
         CloseList(CloseWhat.Setaside);
      }

      public void ClearAllLists()
      {
         CloseList(CloseWhat.All);
      }

      public void BlankDisplay()
      {
         cycleModel.CurrentPatient = null;
         cycleModel.CurrentCyclePatient = null;
      }

      public void ActivateFirstPatientInCycleListIfNoneActive()
      {
         ActivateStudy(0);
      }

      public void ActivateLastPositionIfPriorityBumped()
      {
         ActivateStudy(lastPositionBeforePriorityBump);
      }

      public void ActivateStudy(int studyIndex)
      {

         // The index must lie in the range 0 to Count-1 of the flattened study list. The -1 stored
         // by RequestPersonalCycleWorklistUpdate falls outside it and is ignored.
         if (studyIndex > -1 && cycleModel.CycleStudies.Count > 0 && cycleModel.CycleStudies.Count > studyIndex)
         {
            PacsStudy study = cycleModel.CycleStudies[studyIndex];
            if (study != null && study.GlobalStudyId != null)
            {
               log.Debug("ActivateStudy(): StudyUid: " + study.GlobalStudyId.StudyUid + ", " + study.StudyDate.ToString("g") + ", " + study.Status.ToString() + ", " + study.Availability.ToString());
            }
            else
            {
               log.Debug("ActivateStudy(): study or study.GlobalStudyId is null");
            }
            // A null study at a valid index is still passed on as pending; only the log line
            // treats it specially.
            cycleModel.SetPendingSelectedStudy(study, new ShowStudyInViewContextClass(this));
         }
      }

      /// <summary>
      /// Add Items to the cycle list
      /// </summary>
      /// <param name="items">The items to add.</param>
      /// <param name="addItemAction">Define what to do when an item is added.</param>
      /// <returns></returns>
      public bool AddItems(List<PacsStudy> items, AddItemAction addItemAction, EventContext context)
      {
         // An empty list is rejected before the veto and before anything is added, so no event
         // fires and no layout runs.
         if (items.Count == 0)
         {
            log.Debug("AddItems(): No items to add!");
            return false;
         }

         // Cancle adding if current patient is being opened.
         if (this.CurrentPatient != null && (addItemAction & AddItemAction.Activate) == AddItemAction.Activate)
         {
            bool canDoActivate = true;

            if (beforePatientChangeOrClose != null)
            {
               beforePatientChangeOrClose(ref canDoActivate);
            }

            if (!canDoActivate)
            {
               return false;
            }
         }

         // Add studies to the correct list in the model.
         if ((addItemAction & AddItemAction.InSeparateTab) == AddItemAction.InSeparateTab)
         {
            cycleModel.AddSetAsideStudies(items, addItemAction, true);
         }
         else
         {
            cycleModel.AddCycleStudies(items);
         }

         cycleView.UpdateStudyList(items);

         // In arriving from the worklist, we want to activate fisrt study.
         if ((addItemAction & AddItemAction.Activate) == AddItemAction.Activate)
         {
            // Only the first study of the batch is made pending. With mixed patients, only that
            // study's patient is activated.
            PacsStudy study = items[0];
            if (study != null && study.GlobalStudyId != null)
            {
               log.Debug("AddItems(): StudyUid: " + study.GlobalStudyId.StudyUid + ", " + study.StudyDate.ToString("g") + ", " + study.Status.ToString() + ", " + study.Availability.ToString());
            }
            else
            {
               log.Debug("AddItems(): study or study.GlobalStudyId is null.");
            }
            cycleModel.SetPendingSelectedStudy(study, context);
         }

         cycleView.DoLayout();

         return true;
      }

      /// <summary>
      /// Add a single item that will move to the active patient.
      /// </summary>
      /// <param name="items">The item to add.</param>
      /// <returns></returns>
      public bool AddItem(PacsStudy study, AddItemAction addItemAction)
      {
         return AddItem(study, addItemAction, null);
      }

      /// <summary>
      /// Add a single item that will move to the active patient.
      /// </summary>
      /// <param name="items">The item to add.</param>
      /// <returns></returns>
      public bool AddItem(PacsStudy study, AddItemAction addItemAction, EventContext context)
      {
         List<PacsStudy> studies = new List<PacsStudy>();
         studies.Add(study);
         return AddItems(studies, addItemAction, context);
      }

      public void NewStudyInView()
      {
         if (CurrentPatient != null)
         {
            if (cycleListDialog != null)
            {
               cycleListDialog.ViewedList = CurrentPatient.VisibleStudyList;
            }
            if (studyListEprDialog != null)
            {
               studyListEprDialog.UpdateStudyList(CurrentPatient);
            }
         }
      }

      public bool ActivateItem(IWorkListItem item, EventContext context)
      {
         PacsStudy study = item as PacsStudy;

         if (study == null)
         {
            return false;
         }

         // The item must already be in the model. The lookup only checks membership, and the
         // caller's instance is the one made pending.
         PacsStudy tempStudy = cycleModel.GetStudy(study.GlobalStudyId);

         if (tempStudy == null)
         {
            return false;
         }

         // A null context leaves nothing pending, yet the method still returns true.
         if (context != null)
         {
            log.DebugFormat("{0}Activating item from context {1}", "ActivateItem(): ", context.initiator);
            cycleModel.SetPendingSelectedStudy(study, context);
         }

         return true;
      }

      private void AddActivateItem(IWorkListItem item)
      {
         PacsStudy study = item as PacsStudy;

         if (study != null)
         {
            cycleModel.SetPendingSelectedStudy(study, new ForceStudyIntoViewContextClass(this));
         }
      }

      public void HandleEvent(StudiesRemovedFromWorkListEvent e)
      {
         List<PacsStudy> studiesRemoved = e.Studies;
         // When a cycle-list removal covers exactly as many studies as the cycle list holds, it is
         // treated as a full close, which also asks the veto and may blank the display. The match
         // is by count alone, not by identity.
         if (e.IsCycleList && studiesRemoved.Count == CycleListCount)
         {
            CloseList(CloseWhat.Cycle);
            return;
         }
         // Multi paging case, one patient possibly having studies in both pages. Remove only studies, that are not yet in cycle controller.
         if (!e.IsCycleList) //we need to remove only non-cycled studies they will no longer appear in the list
         {
            studiesRemoved = this.EliminateCycledItemsFromList(studiesRemoved).ToList();
         }
         
         // Remove from the cycle controller
         cycleModel.RemoveItems(studiesRemoved);

         // Tell anyone interested that we have removed something.
         foreach (PacsStudy study in studiesRemoved)
         {
            if (itemRemovedEvent != null)
            {
               itemRemovedEvent(this, new ItemRemovedEventArgs(study, false, null));

            }
         }
         RefreshWorkListDialog();
      }

      public void HandleEvent(StudyClosedInWorkListEvent e)
      {
         cycleModel.RemoveItems(new List<PacsStudy> { e.Study });
         
         if (itemRemovedEvent != null)
         {
            itemRemovedEvent(this, new ItemRemovedEventArgs(e.Study, false, null));
         }
         RefreshWorkListDialog();
      }


      /// <summary>
      /// modifies the list of studies to be removed to exclude the studies still appearing in a different page
      /// </summary>
      /// <param name="itemsToRemove"></param>
      /// <returns></returns>
      private IEnumerable<PacsStudy> EliminateCycledItemsFromList(List<PacsStudy> itemsToRemove)
      {
         List<PacsStudy> notRemovedStudies = new List<PacsStudy>();
         foreach (PacsStudy item in itemsToRemove)
         {
            // A study counts as cycled if any cycled patient contains its global study ID. The
            // match is by ID, not by reference.
            if (this.CycledPatientStudyList.Any(t => t.ContainsStudy(item.GlobalStudyId)))
            {
               notRemovedStudies.Add(item);
            }
         }
         // Except compares with the studies' own equality and also removes duplicates from the
         // result.
         return itemsToRemove.Except(notRemovedStudies);
      }

      private void UpdateWorkListDialogs()
      {
         // A visible cycle list dialog is refreshed while a patient is current and hidden once
         // none is.
         if (cycleListDialog != null && cycleListDialog.Visible)
         {
            if (cycleModel.CurrentPatient != null)
            {
               cycleListDialog.WorkList = this.cycleModel.CycleStudies;
               cycleListDialog.ViewedList = cycleModel.CurrentPatient.VisibleStudyList;
            }
            else
            {
               cycleListDialog.Visible = false;
               cycleListDialog.ViewedList = null;
            }
         }

         if (cycleModel.CurrentPatient == null)
         {
            CloseStudyListDialog();
         }
      }

      private void CloseStudyListDialog()
      {
         if (studyListDialog != null)
         {
            studyListDialog.Close();
         }
         if (studyListEprDialog != null)
         {
            studyListEprDialog.Close();
         }
      }

      String GetStudyListTitleText(PatientStudyList patient)
      {
         // An empty formatted name falls back to the raw patient ID string, so the title always
         // has something to show.
         string formattedPatientName = Utilities.FormatData(ZenlaDex.Pacs.Framework.DataTypes.Name, patient.ThisPatient.PatientName);
         if (String.IsNullOrEmpty(formattedPatientName))
         {
            formattedPatientName = patient.ThisPatient.PatientId.PatientId; // backup plan
         }

         return LR.GetString("LR_STUDY_LIST_FOR_PATIENT", formattedPatientName);
      }

      public void RemoveItemsForced(List<PacsStudy> studies, EventContext eventContext)
      {
         // means, that CurrentPatient must stay unchanged.
         bool patientInWorklist = CurrentPatient == null || CurrentPatient.ThisPatient == null || studies.Count == 0 || studies[0] == null || CurrentPatient.ThisPatient.PatientId.Equals(studies[0].PatientId);
         cycleModel.RemoveItems(studies, false, patientInWorklist, eventContext);

         // Tell interested parties that studies have been removed.
         foreach (PacsStudy study in studies)
         {
            if (itemRemovedEvent != null)
            {
               itemRemovedEvent(this, new ItemRemovedEventArgs(study, false, eventContext));
            }
         }
      }

      /// <summary>
      /// Remove multiple items that came from worklist
      /// </summary>
      /// <param name="items"></param>
      public void RemoveItems(List<PacsStudy> studies)
      {
         // means, that CurrentPatient must stay unchanged.
         bool patientInWorklist = CurrentPatient == null || CurrentPatient.ThisPatient == null || studies.Count == 0 || studies[0] == null || CurrentPatient.ThisPatient.PatientId.Equals(studies[0].PatientId);
         cycleModel.RemoveItems(studies, true, patientInWorklist);

         // Tell interested parties that studies have been removed.
         foreach (PacsStudy study in studies)
         {
            if (itemRemovedEvent != null)
            {
               itemRemovedEvent(this, new ItemRemovedEventArgs(study, false, null));
            }
         }
      }

      /// <summary>
      /// Remove an item that wants to change patients.
      /// </summary>
      /// <param name="item"></param>
      /// <returns></returns>
      public bool RemoveItem(PacsStudy study)
      {
         if (cycleModel.RemoveItem(study))
         {
            if (itemRemovedEvent != null)
            {
               // The dialogs are refreshed only when a listener exists. The return value is false
               // whether or not the removal succeeded.
               itemRemovedEvent(this, new ItemRemovedEventArgs(study, true, null));
               RefreshWorkListDialog();
            }
         }

         return false;
      }

      private void RefreshWorkListDialog()
      {
         UpdateWorkListDialogs();
      }

      /// <summary>
      /// Remove an item that wasn't viewed.
      /// </summary>
      /// <param name="item"></param>
      /// <returns></returns>
      public bool RemoveItemForced(PacsStudy study)
      {
         if (cycleModel.RemoveItemForced(study))
         {
            if (itemRemovedEvent != null)
            {
               itemRemovedEvent(this, new ItemRemovedEventArgs(study, true, null));
               UpdateWorkListDialogs();
            }
         }

         return false;
      }

      /// <summary>
      /// Remove a patient from both the cycle list and the tab list
      /// </summary>
      /// <param name="patientToRemove"></param>
      /// <param name="forceActivate"></param>
      /// <returns></returns>
      public bool RemovePatient(PatientStudyList patientToRemove, bool forceActivate)
      {
         // patientToRemove must have a ThisPatient, because it is dereferenced before the model is
         // called.
         if (cycleModel.RemovePatient(patientToRemove.ThisPatient.PatientId, forceActivate))
         {
            if (patientRemovedEvent != null)
            {
               patientRemovedEvent(this, patientToRemove);
            }
            return true;
         }

         return false;
      }

      /// <summary>
      /// Update the study identified by the studyUid
      /// </summary>
      /// <param name="studyUid"></param>
      /// <returns></returns>
      public bool UpdateStudy(PacsStudy study)
      {
         return cycleModel.UpdateStudy(study);
      }

      /// <summary>
      /// Update the study identified by the studyUid and redraw since it may have changed
      /// position based on the study priority.
      /// </summary>
      /// <param name="studyUid"></param>
      /// <param name="StudyPriority"></param>
      /// <param name="RowColor"></param>
      /// <returns></returns>
      public bool UpdateStudyPriority(PacsStudy study)
      {
         if (cycleModel.UpdateStudy(study))
         {
            cycleView.DoLayout();
            return true;
         }

         return false;
      }

      public PacsStudy GetStudyByAttributes(string studyUid, PatientIdentifier patientId, string accessionNumber)
      {
         return cycleModel.GetStudyByAttributes(studyUid, patientId, accessionNumber);
      }

      public PacsStudy GetStudy(GlobalStudyId gsid)
      {
         return cycleModel.GetStudy(gsid);
      }

      public PatientStudyList GetPatient(PatientIdentifier patientId)
      {
         return cycleModel.GetPatient(patientId);
      }

      public CycleType FindPatient(PatientStudyList patient)
      {
         int index = cycleModel.GetCycleIndex(patient);
         if (index > -1)
         {
            return CycleType.Cycle;
         }

         index = cycleModel.GetSetAsideIndex(patient);
         if (index > -1)
         {
            return CycleType.SetAside;
         }

         return CycleType.Any;
      }

      public void ShowPatient(PatientIdentifier patientId)
      {
         PatientStudyList patientStudyList = GetPatient(patientId);

         if (patientStudyList != null)
         {
            cycleModel.CurrentPatient = patientStudyList;
         }
      }

      public void ShowStudyListDialog(Control sender, PatientStudyList patient, int screenNumber)
      {
         if (studyListDialog != null)
         {
            studyListDialog.itemDoubleClickEvent -= new StudyListDialog.ItemDoubleClickEvent(studyListDialog_itemDoubleClickEvent);
            studyListDialog.Dispose();
         }
         studyListDialog = new StudyListDialog(sender, EventAggregator);
         studyListDialog.FormBorderStyle = FormBorderStyle.Sizable;
         studyListDialog.MinimizeBox = false;
         studyListDialog.MaximizeBox = false;
         studyListDialog.Initialize();
         studyListDialog.itemDoubleClickEvent += new StudyListDialog.ItemDoubleClickEvent(studyListDialog_itemDoubleClickEvent);

         if (studyListDialog.Visible)
         {
            return;
         }

         studyListDialog.ScreenNumber = screenNumber;
         studyListDialog.Text = GetStudyListTitleText(patient);
         studyListDialog.UpdateStudyList(patient);

         ExceptionLogger el = new ExceptionLogger(studyListDialog);
         // ShowDialog blocks until the user closes the dialog. The field keeps pointing at the
         // closed dialog until the next call replaces it.
         studyListDialog.ShowDialog();

         if (this.studyListDialog != null)
         {
            this.studyListDialog.ShutDown();
         }
      }

      public void ShowStudyListEprDialog(Control sender, PatientStudyList patient, PacsStudy currentStudy, int screenNumber)
      {
         if (studyListEprDialog != null)
         {
            studyListEprDialog.activateStudyEvent -= new StudyListEprDialog.ActivateStudyEvent(studyListEprDialog_itemDoubleClickEvent);
            studyListEprDialog.Dispose();
         }
         studyListEprDialog = new StudyListEprDialog(sender, EventAggregator);
         studyListEprDialog.FormBorderStyle = FormBorderStyle.Sizable;
         studyListEprDialog.MinimizeBox = false;
         studyListEprDialog.MaximizeBox = false;
         List<PacsStudy> visibleStudies = new List<PacsStudy>();
         if (CurrentPatient != null)
         {
            // The visible study list always comes from the current patient, even when the dialog
            // is opened for a different patient.
            visibleStudies = CurrentPatient.VisibleStudyList;
         }
         studyListEprDialog.Initialize(patient, currentStudy, visibleStudies);
         studyListEprDialog.activateStudyEvent += new StudyListEprDialog.ActivateStudyEvent(studyListEprDialog_itemDoubleClickEvent);

         if (studyListEprDialog.Visible)
         {
            return;
         }

         studyListEprDialog.ScreenNumber = screenNumber;
         studyListEprDialog.Text = GetStudyListTitleText(patient);

         ExceptionLogger el = new ExceptionLogger(studyListEprDialog);
         studyListEprDialog.ShowDialog();

         if (this.studyListEprDialog != null)
         {
            this.studyListEprDialog.ShutDown();
         }
         // Unlike the plain study list dialog, the EPR dialog reference is cleared after it
         // closes. NewStudyInView and CloseStudyListDialog only reach it while it is open.
         studyListEprDialog = null;
      }

      public void ShowCycleListDialog(PatientStudyList patient, PacsStudy currentStudy, int screenNumber, bool useEmptySlot)
      {
         // A new dialog is built on every call. The check below only guards against the
         // constructor or Initialize leaving it visible.
         InitializeCycleListDialog();

         if (cycleListDialog.Visible)
         {
            return;
         }

         log.Debug("ShowCycleListDialog(): showing worklist dialog for cycle list items");

         cycleListDialog.UseEmptySlot = useEmptySlot;
         cycleListDialog.ScreenNumber = screenNumber;
         cycleListDialog.CurrentStudy = currentStudy;

         if (cycleModel.CurrentPatient != null)
         {
            cycleListDialog.ViewedList = cycleModel.CurrentPatient.VisibleStudyList;
         }

         cycleListDialog.WorkList = cycleModel.CycleStudies;
         cycleListDialog.Text = ApplicationConfiguration.Current.PersonalCycleListMetaData.WorkListCaption;

         ExceptionLogger el = new ExceptionLogger(cycleListDialog);
         cycleListDialog.CenterOnScreen = false;
         cycleListDialog.SyncGrids();
         cycleListDialog.ShowDialog();

         if (cycleListDialog != null)
         {
            // The dialog is disposed after ShowDialog returns, but the field keeps the reference.
            // The Closed handler and later calls rely on their IsDisposed and null checks.
            cycleListDialog.Dispose();
         }
      }

      public void ShowHistory(Control sender)
      {
         if (this.cycleView != null)
         {
            this.cycleView.ShowHistoryMenu(sender);
         }
      }

      /// <summary>
      /// Fired whenever a study is double clicked in the Work List.  Fire off rest of the control.
      /// </summary>
      /// <param name="stidy"></param>
      /// <param name="screenNumber"></param>
      public void ShowItem(IWorkListItem item)
      {
         this.ShowItem(item, null);
      }

      /// <summary>
      /// Fired whenever a study is double clicked in the Work List.  Fire off rest of the control.
      /// </summary>
      /// <param name="stidy"></param>
      /// <param name="screenNumber"></param>
      public void ShowItem(IWorkListItem item, EventContext showItemContext)
      {
         if (item != null && cycleModel != null)
         {
            cycleModel.SetPendingSelectedStudy(item as PacsStudy, showItemContext);
         }
      }

      public bool IsPatientCycled(PatientIdentifier patientId)
      {
         return cycleModel.GetCycledPatient(patientId) == null ? false : true;
      }

      public bool IsPatientSetAside(PatientIdentifier patientId)
      {
         return cycleModel.GetSetAsidePatient(patientId) == null ? false : true;
      }

      /// <summary>
      /// Display the study found in the cycle list before the current patient. If the current patient is in the tab
      /// list, then the study before the current tab study will be displayed.
      /// </summary>
      public void PreviousPatient()
      {
         PatientStudyList patient = null;

         if (cycleModel == null)
         {
            log.Error("PreviousPatient():  cannot move to the previous patient when the cycleModel does not exist.");
            return;
         }

         int currentPatientIndex = cycleModel.GetCycleIndex(cycleModel.CurrentPatient);

         // Index 0 has no previous patient and nothing wraps around. A patient absent from the
         // cycle list is looked up among the set-aside patients instead.
         if (currentPatientIndex > 0 && currentPatientIndex < cycleModel.CyclePatients.Count)
         {
            patient = cycleModel.CyclePatients[currentPatientIndex - 1];
         }

         if (currentPatientIndex < 0)
         {
            int tabPatientIndex = cycleModel.GetSetAsideIndex(cycleModel.CurrentPatient);
            if (tabPatientIndex > 0 && tabPatientIndex < cycleModel.SetAsidePatients.Count)
            {
               patient = cycleModel.SetAsidePatients[tabPatientIndex - 1];
            }
         }

         // A patient change is allowed only if the view allows it and no veto subscriber refuses.
         // If no move target exists, the veto is never asked.
         if (patient != null && CycleView.IsSwitchToOtherImageAllowed())
         {
            bool canDoClose = true;
            if (beforePatientChangeOrClose != null)
            {
               beforePatientChangeOrClose(ref canDoClose);
            }
            if (!canDoClose)
            {
               log.Debug("PreviousPatient():  not allowed to change current patient.");
               return;
            }
            cycleModel.CurrentPatient = patient;
         }
      }

      /// <summary>
      /// Display the study found in the cycle list after the current patient
      /// </summary>
      public void NextPatient()
      {
         PatientStudyList patient = null;

         if (cycleModel == null)
         {
            log.Error("NextPatient():  cannot move to the next patient when the cycleModel does not exist.");
            return;
         }

         int currentPatientIndex = cycleModel.GetCycleIndex(cycleModel.CurrentPatient);
         // The last cycle patient has no next patient, and moving forward never crosses from the
         // cycle list into the tabs.
         if (currentPatientIndex >= 0 && currentPatientIndex < cycleModel.CyclePatients.Count - 1)
         {
            patient = cycleModel.CyclePatients[currentPatientIndex + 1];
         }

         if (currentPatientIndex < 0)
         {
            int tabPatientIndex = cycleModel.GetSetAsideIndex(cycleModel.CurrentPatient);
            if (tabPatientIndex >= 0 && tabPatientIndex < cycleModel.SetAsidePatients.Count - 1)
            {
               patient = cycleModel.SetAsidePatients[tabPatientIndex + 1];
            }
         }

         if (patient != null && CycleView.IsSwitchToOtherImageAllowed())
         {
            bool canDoClose = true;
            if (beforePatientChangeOrClose != null)
            {
               beforePatientChangeOrClose(ref canDoClose);
            }
            if (!canDoClose)
            {
               log.Debug("NextPatient():  not allowed to change current patient.");
               return;
            }
            cycleModel.CurrentPatient = patient;
         }
      }

      public void NavigatePatient(NavigateDirections whichWay)
      {
         if (cycleView != null)
         {
            cycleView.NavigatePatient(whichWay);
         }
      }
      #endregion

      #region Cycle Model Event Handlers
      /// <summary>
      /// Called when patients are removed from the model since the cycle/tab list is being closed
      /// or the study list is being cleared
      /// </summary>
      /// <param name="source"></param>
      /// <param name="patients"></param>
      private void cycleModel_patientsRemoved(object source, List<PatientStudyList> patients, bool closingDisplay, CloseWhat whatToClose, bool forceActivate)
      {
         if (cycleModel.HasPatients)
         {
            // AllPatientsRemoved fires when both lists are empty or when the display is closing.
            // Individual patientRemovedEvent calls are then skipped.
            if ((cycleModel.CyclePatients.Count == 0 && cycleModel.SetAsidePatients.Count == 0) || closingDisplay)
            {
               if (AllPatientsRemoved != null)
               {
                  log.DebugFormat("{0}All patients removed.", "cycleModel_patientsRemoved(): ");
                  AllPatientsRemoved(this);
               }
            }
            else
            {
               log.DebugFormat("{0}Patient removed", "cycleModel_patientsRemoved(): ");
               foreach (PatientStudyList patient in patients)
               {
                  if (patientRemovedEvent != null)
                  {
                     patientRemovedEvent(this, patient);
                  }
               }

               PatientStudyList currentPatient = cycleModel.CurrentPatient;
               PatientStudyList currentCyclePatient = cycleModel.CurrentCyclePatient;

               // If a patient was removed, then current patients may change. If current patient has changed,
               // then this will cause it to be displayed.  This has to be conditionalized.
               if (forceActivate)
               {
                  ActivateSomething(currentPatient, currentCyclePatient, whatToClose);
               }
            }
         }
         else
         {
            // The worklist is completely cleared
            if (worklistCleared != null)
            {
               log.DebugFormat("{0}Work list cleared", "cycleModel_patientsRemoved(): ");
               // worklistCleared fires only when the display is closing, although the log line is
               // written either way.
               if (closingDisplay)
               {
                  worklistCleared(this);
               }
            }
         }
      }

      /// <summary>
      /// Called when the cycle model changed the current patient
      /// </summary>
      /// <param name="pendingStudy"></param>
      private void cycleModel_currentPatientChanged(EventContext eventContext, PacsStudy pendingSelectedStudy, bool currentStudyChanged)
      {
         if (pendingSelectedStudy == null)
         {
            log.Debug("cycleModel_currentPatientChanged(): pendingSelectedStudy is null");
         }
         else if (pendingSelectedStudy.GlobalStudyId == null)
         {

            log.Debug("cycleModel_currentPatientChanged(): pendingSelectedStudy.GlobalStudyId is null");
         }
         else
         {
            log.DebugFormat("{0}pendingSelectedStudy uid is '{1}'", "cycleModel_currentPatientChanged(): ", pendingSelectedStudy.GlobalStudyId.StudyUid);
         }


         if (currentPatientChanged != null)
         {
            using (Timestamp startTime = new Timestamp())
            {
               if (pendingSelectedStudy != null)
               {
                  String sCSLDebugMessage = "Not available, study not in cache";
                  if (PacsStudyCache.GetInstance().Contains(pendingSelectedStudy.GlobalStudyId))
                  {
                     PacsStudy study = PacsStudyCache.GetInstance().GetPacsStudy(pendingSelectedStudy.GlobalStudyId);
                     // The cache copy is read so the performance log records the modality and
                     // image count of the study being opened.
                     sCSLDebugMessage = String.Concat("modality=", study.Modality, ";numberOfImagesInStudy=", study.Attributes["study.num_images"], ";study_uid=", study.Attributes["study.study_uid"]);
                  }

                  // The first-image flag is reset before the open is timed, so the next displayed
                  // image marks the end of this measurement.
                  DisplayController.FirstImageDisplayed = false; //this does not look nice, but is fast, needs to be removed if multifile
                  ClientPerformanceLogger.LogOpenStudyBegin(startTime, sCSLDebugMessage);
                  ClientPerformanceLogger.TextAreaBegin(startTime, sCSLDebugMessage);
               }
               CurrentPatientChangedEventArgs args = new CurrentPatientChangedEventArgs(startTime, eventContext, cycleModel.CurrentPatient, pendingSelectedStudy, currentStudyChanged, true);
               currentPatientChanged(this, args);
            }
         }

         Patient patient = null;
         StudyCollection studies = null;
         if (cycleModel.CurrentPatient != null)
         {
            patient = cycleModel.CurrentPatient.ThisPatient;
            studies = cycleModel.CurrentPatient.StudyList;
         }

         // A patient change closes any study list dialog, since it described the previous patient.
         CloseStudyListDialog();

         FireApplicationEvent(this, new PatientChangedEventArgs(patient, studies));

         // In the integrated state the cycle flag and UID are reset on every patient change. The
         // controller is also hidden if it displays after dictation begins or ends.
         if (Controller.IntegratedState)
         {
            if (Controller.DisplayAfterBeginDict || Controller.DisplayAfterEndDict)
            {
               if (Controller.Visible)
               {
                  Controller.Visible = false;
               }
            }

            Controller.CycleOccurred = false;
            Controller.Uid = null;
         }
      }

      private void cycleModel_setAsideRestored(object source)
      {
         FireApplicationEvent(this, new SetAsideAvailableEventArgs());
      }

      #endregion

      #region Cycle View Event Handlers

      private void cycleView_showCycleListEvent(object sender, PatientStudyList patient)
      {
         PatientStudyList newPatient = null;

         if (patient != null)
         {
            // The patient is looked up again by ID so the dialog gets the model's own instance. A
            // patient unknown to the model yields null.
            newPatient = cycleModel.GetPatient(patient.ThisPatient.PatientId);
         }

         ShowCycleListDialog(newPatient, null, -1, false); //screen -1 might be better as -2
      }

      private void cycleView_showStudyListEvent(Control sender, PatientStudyList patient)
      {
         PatientStudyList newPatient = null;

         if (patient != null)
         {
            newPatient = cycleModel.GetPatient(patient.ThisPatient.PatientId);
         }

         ShowStudyListDialog(sender, newPatient, -1); //screen -1 might be better as -2
      }

      private void cycleView_showEPRStudyListEvent(Control sender, PatientStudyList patient)
      {
         ShowStudyListEprDialog(sender, patient, null, -1); //screen -1 might be better as -2
      }

      private void InitializeCycleListDialog()
      {
         if (cycleListDialog != null)
         {
            cycleListDialog.itemDoubleClickEvent -= new CycleListDialog.ItemDoubleClickEvent(cycleListDialog_itemDoubleClickEvent);
            cycleListDialog.Closed -= new EventHandler(cycleListDialog_Closed);
         }

         cycleListDialog = new CycleListDialog();

         cycleListDialog.ViewFont = viewFont;
         cycleListDialog.FormBorderStyle = FormBorderStyle.Sizable;

         cycleListDialog.itemDoubleClickEvent += new CycleListDialog.ItemDoubleClickEvent(cycleListDialog_itemDoubleClickEvent);
         cycleListDialog.Closed += new EventHandler(cycleListDialog_Closed);
         cycleListDialog.Initialize();
         cycleListDialog.StudiesInView = this.StudiesInView;
      }

      /// <summary>
      /// Called when a patient is clicked in the patient list
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void cycleView_activePatientChangedEvent(object sender, PatientStudyList patient)
      {
         bool canDoClose = true;

         // The veto is asked only for a real change, so clicking the already current patient never
         // prompts.
         if (beforePatientChangeOrClose != null && (cycleModel.CurrentPatient != patient))
         {
            beforePatientChangeOrClose(ref canDoClose);
         }

         if (canDoClose)
         {
            cycleModel.CurrentPatient = patient;
         }
      }

      /// <summary>
      /// Put back the patient studies into the worklist window when clicked on the mru tile
      /// </summary>
      /// <param name="patient"></param>
      private void cycleView_restoreMruPatient(PatientStudyList patient)
      {
         List<PacsStudy> itemsToRemove = new List<PacsStudy>();
         foreach (PatientStudyList tempPatient in cycleModel.CyclePatients)
         {
            if (tempPatient.ThisPatient.PatientId.Equals(patient.ThisPatient.PatientId))
            {
               // Only the first matching cycled patient's studies are copied, and the copy keeps
               // RemoveItems from changing the list being scanned.
               itemsToRemove = new List<PacsStudy>(tempPatient.StudyList);
               break;
            }
         }

         // if list of patients to be replaced in worklist is not empty, then remove from cycle
         if (itemsToRemove.Any())
         {
            RemoveItems(itemsToRemove);
         }

         // Do this after removing any studies found above
         Publish(new RestoreMRUPatient(patient));
      }

      private void cycleView_patientSetAsideEvent(object sender, PatientStudyList patient)
      {
         cycleModel.AddSetAsideStudies(patient.StudyList);
      }

      /// <summary>
      /// The user closed a patient in the view: it leaves the cycle and tab lists and the next patient becomes active.
      /// </summary>
      private void cycleView_patientRemovedEvent(object sender, PatientStudyList patient)
      {
         if (patient != null)
         {
            RemovePatient(patient, true);
         }
      }
      #endregion

      #region Worklist Dialog Event Handlers

      private void cycleListDialog_itemDoubleClickEvent(object sender, IWorkListItem item, int screenNumber, bool useEmptySlot)
      {
         if (item != null)
         {
            AddActivateItem(item);
         }
      }

      /// <summary>
      /// Called when the StudyListDialog is double clicked, if there is a reference to show the study then do that
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="item"></param>
      /// <param name="screenNumber"></param>

      private void studyListDialog_itemDoubleClickEvent(object sender, PacsStudy item, int screenNumber)
      {
         if (this.showStudyOnScreen != null)
         {
            this.showStudyOnScreen(this, item, screenNumber);
         }
      }

      /// <summary>
      /// Called when the StudyListEprDialog is double clicked, if there is a reference to show the study then do that
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="item"></param>
      /// <param name="screenNumber"></param>
      private void studyListEprDialog_itemDoubleClickEvent(object sender, PacsStudy item, int screenNumber)
      {
         if (item == null)
         {
            return;
         }

         // A study of the current patient is shown directly on the chosen screen. A study of any
         // other patient goes through the pending-study path, which switches patients.
         if (this.CurrentPatient != null && this.CurrentPatient.ThisPatient != null && item.PatientId.Equals(this.CurrentPatient.ThisPatient.PatientId))
         {
            //always show the study regardless of availability.
            if (this.showStudyOnScreen != null)
            {
               this.showStudyOnScreen(this, item, screenNumber);
            }
         }
         else
         {
            AddActivateItem(item);
         }
      }
      #endregion

      #region Private Methods

      /// <summary>
      /// Called when we are linking studies to verify the patients we are to be linking can be merged into 
      /// the cycle controller
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="patientIDs"></param>
      /// <returns></returns>
      private bool CanPatientsBeLinked(object sender, List<PatientIdentifier> patientIDs)
      {
         bool ret = true;

         foreach (PatientIdentifier pid in patientIDs)
         {
            // Linking is refused as soon as any one of the given patients is already held in
            // either list. An empty list allows it.
            if (cycleModel.ContainsPatient(pid))
            {
               ret = false;
               break;
            }
         }

         return ret;
      }
      #endregion

      #region Public Methods

      // newly viewed study is loaded -> handle in/out of view clicking
      public void OnStudyAvailable(PacsStudy study)
      {
         // get the actual study to see if the status or availabillity has changed
         PacsStudy actualStudy = cycleModel.GetStudy(study.GlobalStudyId);
         // A study no longer held by the model is ignored, and the view and snapshot stay
         // untouched.
         if (actualStudy == null)
         {
            return; //happens when a priority getting anything what appears first gets worked on
         }
         if (actualStudy.IsAvailable)  // if the study is now available, update the non-CD label for the study icon
         {
            cycleView.OnStudyAvailable(actualStudy);
         }

         // now worry about updating the study in the model that is being viewed
         PatientStudyList patient = cycleModel.GetSetAsidePatient(study.PatientId) ?? cycleModel.GetCycledPatient(study.PatientId);
         if (patient == null)
            // the patient might not be yet created in the cycle list (done in ViewerController.OnStudiesForPatientLoaded)
            return;


         // Any newly available study of a cycled or set-aside patient clears that patient's
         // snapshot, even if the patient is not current.
         patient.CurrentSnapshot = null; //reset automatic snapshot navigation
         if (actualStudy.IsAvailable && cycleModel.CurrentPatient != null && cycleModel.CurrentPatient.ThisPatient == patient.ThisPatient)
         {
            // Now the core of the processing.  See if the new available study is the one we were waiting to view.
            // if we were waiting for this study then say we can now display it
            if (study.GlobalStudyId.StudyUid == this.pendingStudyUID)
            {
               if (cycleView != null)
               {
                  using (Timestamp startTime = new Timestamp())
                  {
                     CurrentPatientChangedEventArgs args = new CurrentPatientChangedEventArgs(startTime, new ShowStudyInViewContextClass(this),
                                                                                              cycleModel.CurrentPatient, actualStudy, true, true);
                     // OnStudyAvailable can run off the UI thread, so currentPatientChanged is
                     // marshalled through the view's Invoke when it has subscribers.
                     CurrentPatientChangedEvent handler = currentPatientChanged;
                     if (handler != null)
                     {
                        cycleView.Invoke(handler, new object[] { this, args });
                     }
                  }
               }
            }
            else if (study.GlobalStudyId != null)
            {
               // Otherwise, tell somewhere off in the ether that one of the viewed studies is updated so it can be
               // updated and redisplayed.  Really should only be stuff in view?
               if (refreshStudy != null)
               {
                  refreshStudy(study.GlobalStudyId.StudyUid);
               }
            }
         }
      }
      #endregion

      public void FireActivePatientChanged(PatientStudyList patient)
      {
         this.cycleView.FireActivePatientChanged(patient);
      }

      private void cycleView_rollawayToolbarSettingChanged()
      {
         if (rollawayToolbarSettingChanged != null)
         {
            rollawayToolbarSettingChanged();
         }
      }

      private void cycleListDialog_Closed(object sender, EventArgs e)
      {
         // the dialog may already have been disposed
         if (cycleListDialog == null || cycleListDialog.IsDisposed)
         {
            return;
         }

         if (cycleListDialog.DialogResult == DialogResult.OK)
         {
            try
            {
               cycleView.DoLayout();
            }
            catch (ArgumentNullException exc)
            {
               log.Error("cycleListDialog_Closed(): Null argument exception. " + exc.Message);
            }
            catch (ArgumentException exc)
            {
               log.Error("cycleListDialog_Closed(): A bad argument was passed. " + exc.Message);
            }
         }

         // Release resources
         cycleListDialog.ShutDown();
      }

      private void cycleView_initLayout(object sender)
      {
         FireApplicationEvent(this, new InitLayoutEventArgs());
      }

      public void LayoutCycleView()
      {
         cycleView.DoLayout();
      }
   }
}

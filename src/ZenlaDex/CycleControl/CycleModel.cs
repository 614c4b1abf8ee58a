/*
 * Keeps a radiology worklist's two patient lists, the cycle list and the set-aside list, in one
 * CyclePatients instance. It tracks the patient in view (currentPatient) and the patient's
 * position in the cycle (currentCyclePatient), and it mirrors every change into the personal
 * cycle-list grid and the study retrieve manager. Adding set-aside studies moves patients out of
 * the cycle. Removing studies or patients first moves both current pointers through
 * NextPatientCalculator, then records the removed patients as MRU and raises patientsRemoved and
 * currentPatientChanged. Initialize must run before any member that touches myModelState, and
 * ShutDown saves both lists to that state and then drops it.
 */
using System.Collections.Generic;
using System.Collections;
using ZenlaDex.Framework;
using log4net;
using ZenlaDex.Pacs.Framework;
using System;
using System.Xml;
using ZenlaDex.Clinical.Data;
using System.Linq;
using System.Globalization;
using ZenlaDex.DataGrid;
using ZenlaDex.Pacs.ImageDisplay;

// Patient: the framework patient of PatientStudyList.ThisPatient (ZenlaDex.Clinical.Data has one too).
using Patient = ZenlaDex.Framework.Patient;

namespace ZenlaDex.CycleControl
{
	public class CycleModel : BaseModel, ICycleModel
	{
		private static readonly ILog log = LogManager.GetLogger( "ZenlaDex.CycleControl.CycleModel" ) ;

		/// <summary>
		/// Raised only from myModelState_Initialized, and only when restored set-aside patients
		/// exist.
		/// </summary>
		public event SetAsideRestored			setAsideRestored;
		public event PatientsRemoved			patientsRemoved;
		public event CurrentPatientChanged      currentPatientChanged;
        public event SetAsidePatientAdded       setAsidePatientAdded ;
        public event SetAsidePatientRemoved     setAsidePatientRemoved ;
        public event SetAsideAllPatientsRemoved setAsideAllPatientsRemoved ;
        /// <summary>
        /// Raised with true before and false after each bulk set-aside or removal operation,
        /// bracketing a batch of list changes.
        /// </summary>
        public event SetAsideUpdateStatus       setAsideUpdateStatus ;
        public event CycleListChanged cycleListChanged;
        /// <summary>
        /// Raised from UpdateCurrentPatient after a rebuild has re-pointed currentPatient to the
        /// rebuilt list's instance.
        /// </summary>
        public event RequestCurrentPatientUpdateHandler RequestCurrentPatientUpdate;
		
        public delegate void SetAsideRestored(object sender);
		/// <summary>
		/// Callers pass true for sortingCycleList when both lists are now empty; ClearCycleList
		/// passes it when only the set-aside list is empty.
		/// </summary>
		public delegate void PatientsRemoved(object sender, List<PatientStudyList> patients, bool sortingCycleList, CloseWhat whatToClose, bool forceActivate);
        public delegate void CycleListChanged(object sender);
		/// <summary>
		/// pendingSelectedStudy may be null; currentStudyChanged is true only when raised from
		/// SetPendingSelectedStudy.
		/// </summary>
		public delegate void CurrentPatientChanged(EventContext eventContext, PacsStudy pendingSelectedStudy, bool currentStudyChanged);
	    public delegate void RequestCurrentPatientUpdateHandler(PatientStudyList currentPatient);

		/// <summary>
		/// Returned by ChangePatientFrom: HasChanged means currentPatient was re-pointed because it
		/// was the patient being removed.
		/// </summary>
		private enum PatientInViewStatus {HasChanged, HasNotChanged}

 		/// <summary>
 		/// Created in the constructor and never replaced; NextPatientCalculator works on this same
 		/// instance.
 		/// </summary>
 		private readonly CyclePatients		 cyclePatientList;
		/// <summary>
		/// Null until Initialize runs and again after ShutDown.
		/// </summary>
		private CycleModelState				 myModelState;
		/// <summary>
		/// The patient in view; it may belong to either list, or be null.
		/// </summary>
		private PatientStudyList			 currentPatient;
        /// <summary>
        /// The patient's place in the cycle list; whenever currentPatient is in the cycle list,
        /// this field is set to it.
        /// </summary>
        private PatientStudyList             currentCyclePatient;
        private readonly IWorkListConfiguration workListConfiguration;
    private readonly IStudyRetrieveManager studyRetrieveManager;
        private readonly NextPatientCalculator nextPatientCalculator;
        /// <summary>
        /// The last patient announced with NextPatientChangedEvent, so the same patient is not
        /// published twice in a row.
        /// </summary>
        private PatientStudyList lastKnownNextPatient;

        #region constructor
        /// <summary>
        /// Subscribes to the list's events so that they are re-raised from this model by the
        /// handlers at the end of the class.
        /// </summary>
        public CycleModel(IWorkListConfiguration workListConfiguration, IStudyRetrieveManager studyRetrieveManager)
        {
            this.workListConfiguration = workListConfiguration;
            this.studyRetrieveManager = studyRetrieveManager;
            cyclePatientList = new CyclePatients();
            cyclePatientList.setAsidePatientAdded += cyclePatientList_setAsidePatientAdded;
            cyclePatientList.setAsidePatientRemoved += cyclePatientList_setAsidePatientRemoved;
            cyclePatientList.setAsideAllPatientsRemoved += cyclePatientList_setAsideAllPatientsRemoved;
            cyclePatientList.cycleListChanged += cyclePatientList_cycleListChanged;
            nextPatientCalculator = new NextPatientCalculator(cyclePatientList, workListConfiguration);
        }
        #endregion

        #region public methods

	    /// <summary>
	    /// The Initialized handler is attached before Initialize() is called, so it is already in
	    /// place if the state raises Initialized during that call.
	    /// </summary>
	    public void Initialize()
		{
			myModelState = new CycleModelState();
			myModelState.Initialized += myModelState_Initialized;
			myModelState.Initialize();
		}

        #endregion public methods

        #region public properties

		public List<PatientStudyList> CyclePatients
		{ 
			get 
			{ 
				if ( cyclePatientList != null )
				{
					return cyclePatientList.CyclePatientList;
				}
				else
				{
					return new List<PatientStudyList>();
				}
			} 
		}		

        public List<PacsStudy> CycleStudies
        {
            get { return cyclePatientList.CycleStudyList; }
        }
		
        public List<PatientStudyList> SetAsidePatients
		{ 
			get 
			{ 
				return cyclePatientList.SetAsidePatientList;
			} 
		}

		public ArrayList MruPatients
		{ 
			get 
			{ 
				return myModelState.MruPatients;
			} 
		}

		public bool HasPatients
		{
			get { return cyclePatientList.Count>0; }
		}

		/// <summary>
		/// The setter resolves the value to the list's own instance, updates the cycle position and
		/// the retrieve manager, and then, only if currentPatientChanged has subscribers, marks a
		/// first study and recomputes the next patient.
		/// </summary>
		public PatientStudyList CurrentPatient
		{
			get { return currentPatient; }

			set
			{
				// Setting the same patient again does nothing and raises no events.
				if ( currentPatient == value )
				{
					return;
				}

				currentPatient = value;

				if ( currentPatient != null )
				{   //currentPatient must be in a cycle list
					// A non-null value is swapped for the listed instance with the same patient
					// id, so callers may pass a separate PatientStudyList for a listed patient; a
					// value with no match is kept as given.
					foreach( PatientStudyList patient in cyclePatientList.PatientList )
					{
						if ( ( patient != null) && ZenlaDex.CycleControl.CyclePatients.ComparePatients( patient.ThisPatient.PatientId, currentPatient.ThisPatient.PatientId ) )
						{
							currentPatient = patient;
							break;
						}
					}
				}

				if ( cyclePatientList.Contains( currentPatient, CycleType.Cycle ) )
				{
					//make sure CurrentCyclePatitent keeps track of current patient
					currentCyclePatient = currentPatient;
				}

                // The retrieve manager is told on every real change, including a change to null.
                studyRetrieveManager.SetCurrentPatient(currentPatient);
				
				if ( currentPatientChanged != null )
				{
				    PacsStudy firstAvailableStudy = null;

				    if (currentPatient != null)
				    {
				        // The loop always stops after the first study, which is taken regardless
				        // of IsAvailable; it is null only for a null patient or an empty
				        // StudyList.
				        foreach (PacsStudy study in currentPatient.StudyList)
				        {
				            firstAvailableStudy = study;
				            // When the patient already has current studies, the first study is
				            // passed on unchanged; otherwise it is marked as the current item
				            // below.
				            if (currentPatient.HasCurrentStudies())
				            {
				                break;
				            }
				            firstAvailableStudy.IsCurrentItem = true;
				            // The matching cached copy is marked too; if there is none, this study
				            // is put into the cache.
				            PacsStudy cachedStudy = PacsStudyCache.GetInstance().GetCachedPacsStudy(firstAvailableStudy.GlobalStudyId);
				            if (cachedStudy != null)
				            {
				                cachedStudy.IsCurrentItem = true;
				            }
				            else
				            {
				                PacsStudyCache.GetInstance().UpdatePacsStudy(study);
				            }
				            break;
				        }
				    }
				    currentPatientChanged(new ShowStudyInViewContextClass(this), firstAvailableStudy, false);

					// The next patient is recomputed only on this path, so with no
					// currentPatientChanged subscribers it is not recomputed.
					UpdateNextPatient();
				}
			}
		}

        /// <summary>
        /// The setter assigns directly and raises nothing.
        /// </summary>
        public PatientStudyList CurrentCyclePatient
        {
            get { return currentCyclePatient; }
            set { currentCyclePatient = value; }
        }

      /// <summary>
      /// Makes the study's patient the patient in view without the CurrentPatient setter's id
      /// matching or first-study marking, and forwards the given study as the pending selection.
      /// </summary>
      public void SetPendingSelectedStudy(PacsStudy study, EventContext eventContext)
	    {
            if (study == null)
            {
                log.Info("SetPendingSelectedStudy():  study or currentPatient is NULL");
                return;
            }

        if (null != study.GlobalStudyId)
            log.Info ("SetPendingSelectedStudy(): Study is " + study.GlobalStudyId.StudyUid);


        // Looks in both lists; if the study's patient is in neither, the method returns without
        // changing anything.
        PatientStudyList ptStudyList = cyclePatientList.GetPatient(study.PatientId, CycleType.Any);

        if (ptStudyList == null)
                return;

            // Records whether there was no patient in view before this call; only then is the next
            // patient recomputed at the end.
            bool currentPatientSet = currentPatient == null;

		    currentPatient  = ptStudyList;

            studyRetrieveManager.SetCurrentPatient(currentPatient);

            if (cyclePatientList.Contains(currentPatient, CycleType.Cycle) )
            {
                currentCyclePatient = currentPatient;
            }


            // With a null eventContext the patient still changes, but no currentPatientChanged is
            // raised.
            if ( currentPatientChanged != null && eventContext != null )
            {
                log.DebugFormat("{0} : Setting pending study with {1}", "SetPendingSelectedStudy(): ", eventContext.ContextString);
                currentPatientChanged( eventContext, study, true );
            }

	        if (currentPatientSet)
	        {
	            UpdateNextPatient();
	        }
	    }

		/// <summary>
		/// Raises patientsRemoved with the cycle patients while they are still listed, then empties
		/// the grid and the cycle list.
		/// </summary>
		public void ClearCycleList()
		{
			List<PatientStudyList> listForClose = cyclePatientList.CyclePatientList;

			if ( patientsRemoved != null && listForClose.Count>0 )
			{
                patientsRemoved(this, listForClose, SetAsidePatients.Count==0, CloseWhat.Cycle, true );
			}

            WrappedDataGrid wrappedDataGrid = workListConfiguration.PersonalCycleListWorklist as WrappedDataGrid;
            if ((wrappedDataGrid != null) && !wrappedDataGrid.IsDisposed)
            {
                // Every row the grid currently holds is removed, not just the rows for the listed
                // cycle patients.
                wrappedDataGrid.RemoveItems (wrappedDataGrid.WorklistPacsStudies ());
            }

            // This check must come before the Clear below; after the clear the patient could no
            // longer be found as a cycle patient. currentPatient is nulled without raising
            // currentPatientChanged.
            if (cyclePatientList.Contains(currentPatient, CycleType.Cycle))
            {
                currentPatient = null;
            }

            cyclePatientList.Clear(CycleType.Cycle, false);
            currentCyclePatient = null;
		}

		/// <summary>
		/// Assigning through the property raises currentPatientChanged with a null study when there
		/// was a patient in view and there are subscribers. It does so even when that patient was
		/// in the cycle list.
		/// </summary>
		public void ClearSetAsideList()
		{
            cyclePatientList.Clear(CycleType.SetAside, true);
            CurrentPatient = null;
		}

		public int GetSetAsideIndex( PatientStudyList patient )
		{
			return cyclePatientList.GetPatientIndex( patient, CycleType.SetAside );
		}

		public int GetCycleIndex( PatientStudyList patient )
		{
			return cyclePatientList.GetPatientIndex( patient, CycleType.Cycle );
		}
		
		/// <summary>
		/// Rebuilds the cycle list from the grid's studies while keeping each patient's snapshot.
		/// Snapshots and the set-aside test are taken from the list before it is rebuilt.
		/// </summary>
		public void RebuildCyclePatientList()
		{
            WrappedDataGrid wrappedDataGrid = workListConfiguration.PersonalCycleListWorklist as WrappedDataGrid;
            if ((wrappedDataGrid != null) && !(wrappedDataGrid.IsDisposed))
            {
                // Snapshots are read from the current patient objects before the rebuild, so they
                // can be put back onto the rebuilt ones.
                Dictionary<PatientIdentifier, string> snapshotMap = MapPatientsToSnapShot();

                List<PacsStudy> worklistPacsStudies = wrappedDataGrid.WorklistPacsStudies();
                MakeStudiesAvailable(worklistPacsStudies);

                // Checked against the list as it was before the rebuild; it is true if any grid
                // study belongs to a set-aside patient.
                bool areAnyStudiesaSetAside = AreAnyStudiesAreSetAside(worklistPacsStudies);

                cyclePatientList.RebuildCyclePatientList(worklistPacsStudies);

                ReAddSnapshotsToPatients(snapshotMap);
                cyclePatientList.CycleListUpdated();

                // The set-aside list is pushed to the retrieve manager again only when a grid
                // study belonged to a set-aside patient.
                if (areAnyStudiesaSetAside)
                {
                    studyRetrieveManager.SetAsidePatients(cyclePatientList.SetAsidePatientList);
                }
            }

		    // Both updates run even when the grid is missing or disposed and nothing was rebuilt.
		    UpdateCurrentPatient();
		    UpdateNextPatient();
		}

        /// <summary>
        /// For each cycle patient that had a saved snapshot, drops the snapshot entries for studies
        /// the patient no longer has. Example: a snapshot covering studies A and B, on a rebuilt
        /// patient holding only A, keeps only A's entries.
        /// </summary>
        private void ReAddSnapshotsToPatients(Dictionary<PatientIdentifier, string> snapshotMap)
        {
            //Re-add stored snapshots
            foreach( PatientStudyList thisPatient in cyclePatientList.CyclePatientList )
            {
                List<GlobalStudyId> studyIdsForThisPatient = new List<GlobalStudyId>();
                
                foreach(PacsStudy study in thisPatient.StudyList )
                {                
                    studyIdsForThisPatient.Add( study.GlobalStudyId );
                }
                if(snapshotMap.ContainsKey(thisPatient.ThisPatient.PatientId))
                {
                    SnapshotUtility utility = new SnapshotUtility(snapshotMap[thisPatient.ThisPatient.PatientId]);
                    utility.RemoveAllStudiesExcept( studyIdsForThisPatient );
                    thisPatient.CurrentSnapshot = utility.SnapshotXml;
                }
            }
        }

        /// <summary>
        /// Maps patient id to snapshot for cycle patients with a non-empty snapshot; null entries
        /// are skipped.
        /// </summary>
        private Dictionary<PatientIdentifier, string> MapPatientsToSnapShot()
	    {
            var patientToSnapshotMap = new Dictionary<PatientIdentifier, string>();
            
            foreach (PatientStudyList ptListTmp in CyclePatients)
            {
                if (ptListTmp != null)
                {
                    if (!string.IsNullOrEmpty(ptListTmp.CurrentSnapshot))
                    {
                        // Dictionary.Add throws on a repeated key, so two cycle entries with the
                        // same patient id and snapshots would throw here.
                        patientToSnapshotMap.Add(ptListTmp.ThisPatient.PatientId, ptListTmp.CurrentSnapshot);
                    }
                }
            }
            return patientToSnapshotMap;
	    }

        /// <summary>
        /// Returns true at the first study whose patient is in the set-aside list, and false for an
        /// empty sequence.
        /// </summary>
        private bool AreAnyStudiesAreSetAside(IEnumerable<PacsStudy> worklistPacsStudies)
        {
            foreach (PacsStudy study in worklistPacsStudies)
            {
                PatientStudyList patientStudyList = cyclePatientList.GetPatient(study.PatientId, CycleType.Any);
                if (cyclePatientList.Contains(patientStudyList, CycleType.SetAside))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Studies in the Unknown, NeedsRetrieve or RETRIEVING state are sent for retrieval.
        /// Unavailable studies are only logged, and studies in any other state are left alone.
        /// </summary>
        private void MakeStudiesAvailable(IEnumerable<PacsStudy> worklistPacsStudies)
        {
            foreach (PacsStudy study in worklistPacsStudies)
            {
                if (study.Availability == StudyAvailability.Unavailable)
                {
                    log.Debug("MakeStudiesAvailable: study " + study.GlobalStudyId.StudyUid + " is unavailable");
                }

                if (study.Availability == StudyAvailability.Unknown ||
                    study.Availability == StudyAvailability.NeedsRetrieve ||
                    study.Availability == StudyAvailability.RETRIEVING)
                {
                    log.Debug("MakeStudiesAvailable: study " + study.GlobalStudyId.StudyUid + " needs retrieve");
                    studyRetrieveManager.MakeStudyAvailable(study, false);
                }
            }
        }

        /// <summary>
        /// Swaps currentPatient for the cycle-list instance whose ThisPatient is equal to it, then
        /// hands it to RequestCurrentPatientUpdate. If no instance matches, the old object is kept;
        /// a null currentPatient skips everything.
        /// </summary>
        private void UpdateCurrentPatient()
        {
            if (currentPatient != null)
            {
                foreach (PatientStudyList p in cyclePatientList.CyclePatientList)
                {
                    if (currentPatient.ThisPatient.Equals(p.ThisPatient))
                    {
                        currentPatient = p;
                        break;
                    }
                }
                if (RequestCurrentPatientUpdate != null)
                {
                    RequestCurrentPatientUpdate(currentPatient);
                }
            }
        }

        /// <summary>
        /// Asks the calculator for the patient after the current one and publishes
        /// NextPatientChangedEvent, but only for a new patient that has available studies.
        /// </summary>
        private void UpdateNextPatient()
        {
            if(currentPatient == null)
            {
                return;
            }
           
            PatientStudyList nextPatient = nextPatientCalculator.GetNextPatientToDisplay(currentPatient, currentCyclePatient);

            if (nextPatient == null || ArePatientsEqual(nextPatient, lastKnownNextPatient))
            {
                return;
            }

            // This is recorded before the availability check, so a next patient with no available
            // studies is not announced on later calls while it remains the next patient.
            lastKnownNextPatient = nextPatient;

            Patient newPatient = nextPatient.ThisPatient;
            GlobalStudyId[] gsids = (from s in nextPatient.StudyList
                                     where s.IsAvailable
                                     select s.GlobalStudyId).ToArray();
            if(gsids.Any())
            {
                Controller.Publish(new Pacs.ImageDisplay.NextPatientChangedEvent
                {
                    PatientId = newPatient.PatientId.PatientId,
                    GlobalStudyIds = gsids
                });
            }
        }

        /// <summary>
        /// Drops studies that already belong to a set-aside patient and binds the rest into the
        /// cycle-list grid. Nothing is added to cyclePatientList here; RebuildCyclePatientList is
        /// what reads the grid's studies into it.
        /// </summary>
        public void AddCycleStudies(List<PacsStudy> studies)
        {
            log.Info( "AddCycleStudies(): adding cycle studies" ) ;

            ArrayList studyList = new ArrayList();

            foreach (PacsStudy study in studies)
            {
                bool alreadyPresent = false;
                foreach (PatientStudyList ptStudylist in SetAsidePatients)
                {
                    if(ptStudylist.ContainsStudy(study) )
                    {
                        alreadyPresent = true;
                        break;
                    }
                }
                if (!alreadyPresent)
                {
                    studyList.Add(study);
                }
            }

            WrappedDataGrid wrappedDataGrid = workListConfiguration.PersonalCycleListWorklist as WrappedDataGrid;
            if ((wrappedDataGrid != null) && (studyList.Count > 0))
            {
                wrappedDataGrid.Databind(ref studyList, false, true, "System", true);
            }
        }

        /// <summary>
        /// This overload uses InSeparateTab and passes false for resetIsCurrentItemState, while the
        /// other overload defaults it to true.
        /// </summary>
        public void AddSetAsideStudies(ICollection studies)
        {
            AddSetAsideStudies(studies, AddItemAction.InSeparateTab, false);
        }

        /// <summary>
        /// Puts each study's patient into the set-aside list, moving it out of the cycle list if
        /// needed. Studies are added to patients that are already listed, and new patients are
        /// created for the others. Unavailable studies are skipped.
        /// </summary>
        public void AddSetAsideStudies(ICollection studies, AddItemAction addItemAction, bool resetIsCurrentItemState = true)
        {
            var studyList = new List<PacsStudy>();
            studyList.AddRange(studies.OfType<PacsStudy>().ToList());
            if (setAsideUpdateStatus != null)
            {
                setAsideUpdateStatus( true );
            }
            bool added = false;

            foreach (PacsStudy study in studies)
            {
                if (study.Availability == StudyAvailability.Unavailable)
                    continue;
                
                PatientStudyList ptStudyList = cyclePatientList.GetPatient(study.PatientId, CycleType.Any);

                if (ptStudyList != null)
                {
                    // patient is in cycle, move him to set aside
                    if (cyclePatientList.Contains(ptStudyList, CycleType.Cycle))
                    {
                        // The cycle position moves off this patient when it is the patient being
                        // moved or no position is set. Example: in cycle A, B, C, moving B gives
                        // C; if GetNextPatient yields null, GetPreviousPatient is used.
                        if(currentCyclePatient == null || ptStudyList.ThisPatient.Equals(currentCyclePatient.ThisPatient))
                        {
                            currentCyclePatient = cyclePatientList.GetNextPatient(ptStudyList, CycleType.Cycle) ?? cyclePatientList.GetPreviousPatient(ptStudyList, CycleType.Cycle);
                        }

                        cyclePatientList.Remove(ptStudyList,false, resetIsCurrentItemState);

                        if (currentPatient == null || currentPatient.ThisPatient.Equals(ptStudyList.ThisPatient))
                        {
                            // Reassigning the parameter also changes the action used for every
                            // later study in this call.
                            addItemAction = AddItemAction.InSeparateTab | AddItemAction.Activate;
                        }
                        cyclePatientList.AddPatient(ptStudyList, CycleType.SetAside, addItemAction);
                        added = true;

                            // remove patient from clil
                            WrappedDataGrid cycleListGrid = workListConfiguration.PersonalCycleListWorklist as WrappedDataGrid;
                            if ((cycleListGrid != null) && !cycleListGrid.IsDisposed)
                            {
                                // Copies the study list before handing it to the grid for removal.
                                var removeStudyList = new List<PacsStudy>(ptStudyList.StudyList);
                                cycleListGrid.RemoveItems(removeStudyList);
                            }
                    }
                    // This runs for patients in either list; the study is appended only if the
                    // patient does not already hold it.
                    if (!ptStudyList.ContainsStudy(study))
                    {
                        ptStudyList.StudyList.Add(study);
                        // The stored snapshot is discarded whenever the patient gains a study.
                        ptStudyList.CurrentSnapshot = null;
                        // A new study counts toward telling the retrieve manager only when the
                        // patient is now in the set-aside list.
                        if (cyclePatientList.Contains(ptStudyList, CycleType.SetAside))
                        {
                            added = true;
                        }
                    }
                }
                else
                {
                    ptStudyList = CreateNewPatient(study);
                    cyclePatientList.AddPatient(ptStudyList, CycleType.SetAside, addItemAction);
                    added = true;
                }
            }
            // The retrieve manager gets the set-aside list once, after the loop, and only if
            // something was added.
            if (added)
            {
                studyRetrieveManager.SetAsidePatients(cyclePatientList.SetAsidePatientList);
            }
            if (setAsideUpdateStatus != null)
            {
                setAsideUpdateStatus( false );
            }
        }

        public PatientStudyList GetPatient( PatientIdentifier patientId )
		{
			return cyclePatientList.GetPatient( patientId, CycleType.Any );
		}

		public PatientStudyList GetCycledPatient( PatientIdentifier patientId )
		{
			return cyclePatientList.GetPatient( patientId, CycleType.Cycle );
		}
		
		public PatientStudyList GetSetAsidePatient( PatientIdentifier patientId )
		{
			return cyclePatientList.GetPatient( patientId, CycleType.SetAside );
		}
		public bool ContainsPatient(PatientIdentifier patientId)
		{
			return cyclePatientList.Contains( patientId ) ;
		}

		/// <summary>
		/// Scans every listed patient's studies in order and returns the first study that matches.
		/// A study matches on its UID, on its patient and accession number together, or on
		/// accession number alone; null is returned when nothing matches.
		/// </summary>
		public PacsStudy GetStudyByAttributes( string studyUid, PatientIdentifier patientId, string accessionNumber )
		{
			foreach ( PatientStudyList ptStudyList in cyclePatientList.PatientList)
			{
				foreach ( PacsStudy study in ptStudyList.StudyList )
				{                                    
					if ( !String.IsNullOrEmpty(studyUid) && study.GlobalStudyId.StudyUid == studyUid  )
					{
						return study;	
					}

					if ( ( patientId != null ) && ( accessionNumber != null ) && ( accessionNumber.Length > 0 ) )
					{
						if ( ZenlaDex.CycleControl.CyclePatients.ComparePatients( study.PatientId, patientId ) && 
							(study.ColumnData["study.accession_number"]as string)== accessionNumber)
						{	
							return study;
						}
					}

					if (!string.IsNullOrEmpty(accessionNumber) && (study.ColumnData["study.accession_number"]as string)== accessionNumber)
					{
						return study;	
					}
				}
			}
			return null;
		}

		public bool UpdateStudy( PacsStudy study )
		{
			return cyclePatientList.UpdateStudy( study );
		}

        /// <summary>
        /// forceActivate stays true unless a different patient is in view. Example: with patient P
        /// in view, removing a study of Q gives false, and removing a study of P gives true.
        /// </summary>
        public bool RemoveItem(PacsStudy item)
        {
            if (item == null)
            {
                log.Debug("RemoveItem: Cannot remove null item.");
                return false;
            }

            var items = new List<PacsStudy> { item };

            var forceActivate = true;
            if (CurrentPatient != null && CurrentPatient.ThisPatient!=null && items.Count>0 && items[0]!=null)
            {
                forceActivate = CurrentPatient.ThisPatient.PatientId.Equals(items[0].PatientId);
            }
            return RemoveItems(items, true, forceActivate);
        }

        /// <summary>
        /// Skips the dictation prompt and never forces activation.
        /// </summary>
        public bool RemoveItemForced(PacsStudy item)
        {
            if (item == null)
            {
                log.Debug("RemoveItemForced: Cannot remove null item.");
                return false;
            }

            var items = new List<PacsStudy> { item};

            return RemoveItems(items, false, false);
        }

        /// <summary>
        /// Removes the first ROOT/SNAPSHOT/PATIENT/STUDY element whose study_ref equals
        /// removeStudyRef. Any exception, such as malformed XML or a STUDY element without
        /// study_ref, is logged and the input is returned unchanged.
        /// </summary>
        public static string RemoveStudyFromSnapshotDocument(string document, string removeStudyRef)
        {
            string snapshot = document;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(snapshot);
                XmlNodeList snapshotStudyNodes = xmlDoc.SelectNodes("ROOT/SNAPSHOT/PATIENT/STUDY");
                foreach (XmlNode snapshotStudyNode in snapshotStudyNodes)
                {
                    XmlAttribute study_ref = snapshotStudyNode.Attributes["study_ref"];
                    if (study_ref.Value == removeStudyRef)
                    {
                        snapshotStudyNode.ParentNode.RemoveChild(snapshotStudyNode);
                        break;
                    }
                }

                snapshot = xmlDoc.InnerXml;
            }
            catch (Exception e)
            {
                log.Error("RemoveStudyFromSnapshotDocument: " + e.Message);
                return document; // keep original snapshot
            }
            return snapshot;


        }

        /// <summary>
        /// Uses the same forceActivate rule, based on the first item; an empty list gives true.
        /// </summary>
        public bool RemoveItems(List<PacsStudy> items)
        {
            var forceActivate = true;
            var firstItem = items.FirstOrDefault();
            if (CurrentPatient != null && CurrentPatient.ThisPatient!=null && firstItem!=null)
            {
                forceActivate = CurrentPatient.ThisPatient.PatientId.Equals(firstItem.PatientId);
            }
            return RemoveItems(items, true, forceActivate);
        }

        public bool RemoveItems(List<PacsStudy> items, bool popupBusyEditReport, bool forceActivate)
        {
            return RemoveItems(items, popupBusyEditReport, forceActivate, null);
        }

        /// <summary>
        /// The first pass may end the operation: if the user cancels the dictation dialog, the
        /// method returns false before anything is removed. Otherwise the second pass removes the
        /// studies, and the method raises events in a fixed order and returns true.
        /// </summary>
        public bool RemoveItems(List<PacsStudy> items, bool popupBusyEditReport, bool forceActivate, EventContext eventContext)
        {
            //If the patient in worklist is being reported by typed/iNotes dictation 
            //then a popup is shown to confirm if he wants to save report corresponding to current exam ongoing dictation or cancel the report.
            //if he chooses to continue with report then popup will close.
            //if he chooses to save report then current study ongoing dictation will be resumed 
            //in the current report area when he goes to worklist tool again to open the corresponding study.
            foreach (PacsStudy item in items)
            {
                PatientStudyList ptStudyList = cyclePatientList.GetPatient(item.PatientId, CycleType.Any);
                if (ptStudyList != null)
                {
                    // With popupBusyEditReport false and the study's patient in view, an ongoing
                    // dictation for that same study is cancelled without asking.
                    if (popupBusyEditReport)
                    {
                        if (ptStudyList.StudyList.Count == 1)//Popup will be displayed only if single study is present for the patient in the cycle
                        {
                            if ((TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.TypedOrOnlineController != null) &&
                                (TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel != null) &&
                                TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.IsCurrentlyDictating &&
                                ptStudyList.Equals(currentPatient))
                            {
                                var endSessionDialogController = new TextArea.EmbeddedReporting.EndSessionDialog.EndSessionDialogController();

                                bool dialogResult = endSessionDialogController.DoShow();
                                if (dialogResult)
                                {
                                    endSessionDialogController.PersistOngoingDictation();
                                    TextArea.EmbeddedReporting.EndSessionDialog.EndSessionDialogController.IsCurrentPatientSwitchByWorkList = false;
                                    TextArea.EmbeddedReporting.EndSessionDialog.EndSessionDialogController.IsPatientSwitchByImageArea = true;
                                }
                                else
                                {
                                    return false;
                                }
                            }

                        }
                    }
                    else if (ptStudyList.Equals(currentPatient))
                    {
                        if ((TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.TypedOrOnlineController != null) &&
                            (TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel != null) &&
                            TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.IsCurrentlyDictating &&
                            IsSameStudyBeingReported(item))
                        {
                            TextArea.EmbeddedReporting.EndSessionDialog.EndSessionDialogController endSessionDialogController = new TextArea.EmbeddedReporting.EndSessionDialog.EndSessionDialogController();
                            endSessionDialogController.CancelOngoingDictation();
                        }
                    }
                }
            }

            if (setAsideUpdateStatus != null)
            {
                setAsideUpdateStatus(true);
            }
            List<PatientStudyList> patients = new List<PatientStudyList>();
            PatientInViewStatus patientInViewStatus = PatientInViewStatus.HasNotChanged;
            // The removal loop walks a copy of the items, so list changes made while removing
            // cannot change the sequence being read.
            ArrayList itemsList = new ArrayList();
            itemsList.AddRange(items);
            foreach ( PacsStudy item in itemsList )
			{
				PatientStudyList ptStudyList = cyclePatientList.GetPatient( item.PatientId, CycleType.Any );
                if (ptStudyList != null)
                {
                    ArrayList studylist = new ArrayList();
                    // Iterates over a copy of the patient's studies, so removals made inside the
                    // loops below do not alter the sequence being enumerated.
                    studylist.AddRange(ptStudyList.StudyList);
                    if (!string.IsNullOrEmpty(ptStudyList.CurrentSnapshot))
                    {
                        string snapshot = ptStudyList.CurrentSnapshot;

                        foreach (PacsStudy cachedStudy in studylist)
                        {
                            // A study is matched by StudyRef and ClusterId together, both here and
                            // in the removal loop below.
                            if (item.GlobalStudyId.StudyRef.Equals(cachedStudy.GlobalStudyId.StudyRef)
                                && item.GlobalStudyId.ClusterId.Equals(cachedStudy.GlobalStudyId.ClusterId))
                            {
                                snapshot = RemoveStudyFromSnapshotDocument(snapshot, cachedStudy.GlobalStudyId.StudyRef.ToString(CultureInfo.InvariantCulture) );
                                log.Debug("RemoveItems: Removed study_ref = " + cachedStudy.GlobalStudyId.StudyRef + " from snapshot :" + snapshot);
                            }
                        }

                        ptStudyList.CurrentSnapshot = snapshot;
                    }
                    
                    foreach (PacsStudy study in studylist)
                    {
                        if (item.GlobalStudyId.StudyRef.Equals(study.GlobalStudyId.StudyRef)
                            && item.GlobalStudyId.ClusterId.Equals(study.GlobalStudyId.ClusterId))
                        {
                            // A patient whose last study is being removed is removed as a whole;
                            // otherwise only the study is removed. Example: a patient holding two
                            // studies keeps one, and a patient holding one is dropped and reported
                            // in patients.
                            if (ptStudyList.StudyList.Count == 1)
                            {
                                patients.Add(ptStudyList);
                                
                                // Runs before Remove so both current pointers are moved while the
                                // patient is still listed.
                                if( ChangePatientFrom( ptStudyList ) == PatientInViewStatus.HasChanged )
                                {
                                    patientInViewStatus = PatientInViewStatus.HasChanged;
                                }
                                
                                cyclePatientList.Remove(ptStudyList, true, resetIsCurrentItemState: true);
                            }
                            else
                            {
                                cyclePatientList.RemoveStudy(study);
                            }
                        }
                    }
                }				
			}
            
            

			// If no patient is left in view, the first set-aside patient is assigned directly,
			// without the setter's events.
			if ( currentPatient == null && cyclePatientList.SetAsideCount > 0 )
			{
				currentPatient = cyclePatientList.SetAsidePatientList[0];
			}

            // When the patient in view did not change, listeners still get currentPatientChanged
            // with a null study, even if nothing was removed.
            if (patientInViewStatus == PatientInViewStatus.HasNotChanged
                    && currentPatientChanged != null)
            {
                studyRetrieveManager.SetCurrentPatient(currentPatient);
                currentPatientChanged(new PatientRemovedFromCycleListContextClass(this),
                        null, false);
            }
            foreach (PatientStudyList patient in patients)
            {
                // Every patient removed as a whole is added to the MRU list.
                myModelState.AddMruPatient(patient);
            }

			if ( patients.Count > 0 && patientsRemoved != null )
			{
				CloseWhat what = DecideWhatToClose();

                // Its third argument is true only when both lists are now empty.
                patientsRemoved( this, patients, CyclePatients.Count == 0 && SetAsidePatients.Count == 0, what, forceActivate);
			}

            // As in RemovePatient, listeners hear of the new patient in view once the removed ones are gone.
            if (patientInViewStatus == PatientInViewStatus.HasChanged)
            {
                RaisePatientChanged();
            }

            WrappedDataGrid wrappedDataGrid = workListConfiguration.PersonalCycleListWorklist as WrappedDataGrid;
            if ((wrappedDataGrid != null) && !wrappedDataGrid.IsDisposed)
            {
                // Grid rows are removed for all requested items, including ones whose patient was
                // not found.
                wrappedDataGrid.RemoveItems(items);
            } 

            if (setAsideUpdateStatus != null)
            {
                setAsideUpdateStatus( false );
            }

            return true;
		}

	    /// <summary>
        /// This method ensuring CurrentPatient and CurrentCyclePatient is up-to-date before the patient is removed.
	    /// </summary>
	    /// <param name="patientToRemove"></param>
	    /// <returns></returns>
	    private PatientInViewStatus ChangePatientFrom( PatientStudyList patientToRemove )
	    {
            // The old cycle position is saved first, because it may be overwritten below and
            // GetNextPatientToDisplay needs the value from before the removal.
            PatientStudyList currentPatientInCycle = currentCyclePatient;

            bool removingCurrentCyclePatient = ArePatientsEqual(patientToRemove, currentCyclePatient);
            bool removingCurrentPatient = ArePatientsEqual(patientToRemove, currentPatient);

            if (removingCurrentCyclePatient)
            {
                // Only when the removed patient holds the cycle position does it move to the
                // calculator's next cycle patient.
                currentCyclePatient = nextPatientCalculator.GetNextPatientToCycle(currentPatient, currentCyclePatient, patientToRemove);
            }

            if (removingCurrentPatient)
            {
                currentPatient = nextPatientCalculator.GetNextPatientToDisplay(currentPatient, currentPatientInCycle);

                // The new patient in view also becomes the cycle position when it is a cycle
                // patient.
                if (cyclePatientList.Contains(currentPatient, CycleType.Cycle))
                {
                    currentCyclePatient = currentPatient;
                }

                return PatientInViewStatus.HasChanged;
            }

			return PatientInViewStatus.HasNotChanged;
		}

        /// <summary>
        /// Returns true when any entry being edited has the same accession number and study UID as
        /// the study; a null or empty EditStudyReportInfo gives false.
        /// </summary>
        private static bool IsSameStudyBeingReported(PacsStudy study)
        {
            if ((TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.EditStudyReportInfo != null) &&
                (TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.EditStudyReportInfo.Length > 0))
            {
                foreach (StudyReportInfo studyInfo in TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.EditStudyReportInfo)
                {
                    if (study.AccessionNumber.Equals(studyInfo.AccessionNumber) &&
                        study.GlobalStudyId.StudyUid.Equals(studyInfo.StudyUID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// With set-aside patients only, cycle views close; with cycle patients only, set-aside
        /// views close; when both lists are empty, or both have patients, All is returned. Example:
        /// 0 cycle and 2 set-aside gives Cycle.
        /// </summary>
        private CloseWhat DecideWhatToClose()
        {
            CloseWhat what = CloseWhat.All;
            int numberOfSetAsidePatients = SetAsidePatients.Count;
            int numberOfCyclePatients = CyclePatients.Count;

            if ((numberOfSetAsidePatients == 0) && (numberOfCyclePatients > 0))
            {
                what = CloseWhat.Setaside;
            }
            if ((numberOfCyclePatients == 0) && (numberOfSetAsidePatients > 0))
            {
                what = CloseWhat.Cycle;
            }
            if ((numberOfCyclePatients == 0) && (numberOfSetAsidePatients == 0))
            {
                what = CloseWhat.All;
            }
            return what;
        }

        /// <summary>
        /// An unknown patient returns true with no events. Otherwise the patient is recorded as
        /// MRU, the current pointers are moved, and the patient is removed from the list and the
        /// grid. Then patientsRemoved and, if the patient in view changed, currentPatientChanged
        /// are raised; the result is always true.
        /// </summary>
        public bool RemovePatient(PatientIdentifier patientId, bool forceActivate)
        {
            PatientStudyList ptStudyList = cyclePatientList.GetPatient(patientId, CycleType.Any);
            if (ptStudyList == null)
            {
                return true; // return true cause we dont want to pop up errors
            }
            if (setAsideUpdateStatus != null)
            {
                setAsideUpdateStatus(true);
            }
            myModelState.AddMruPatient(ptStudyList);

            PatientInViewStatus patientInViewStatus = ChangePatientFrom(ptStudyList); ;

            cyclePatientList.Remove(ptStudyList, false, true);

            var removeStudyList = new List<PacsStudy>(ptStudyList.StudyList);

            WrappedDataGrid wrappedDataGrid = workListConfiguration.PersonalCycleListWorklist as WrappedDataGrid;
            if ((wrappedDataGrid != null) && !wrappedDataGrid.IsDisposed)
            {
                wrappedDataGrid.RemoveItems(removeStudyList);
            } 

			if ( patientsRemoved != null )
			{
                CloseWhat what = DecideWhatToClose();
                patientsRemoved( this, new List<PatientStudyList>{ptStudyList} , CyclePatients.Count==0 && SetAsidePatients.Count==0, what, forceActivate ) ;
			}

			if ( patientInViewStatus == PatientInViewStatus.HasChanged )
			{
				RaisePatientChanged();
			}

            if (setAsideUpdateStatus != null)
            {
                setAsideUpdateStatus(false);
            }

            return true;
		}

		/// <summary>
		/// Reports the patient in view together with a study to select: the viewer's master study
		/// if the model holds it, otherwise the patient's first available study. For a null patient
		/// the study is null.
		/// </summary>
		private void RaisePatientChanged()
		{
		    if (currentPatientChanged == null)
		    {
		        return;
		    }

            studyRetrieveManager.SetCurrentPatient(currentPatient);
		    
            PacsStudy study = null;
			if (currentPatient != null)
			{
                try
                {

                    GlobalStudyId masterStudyGsid = DisplayController.GetStudyImageViewer().GetMasterStudyGsid();
                    if ((masterStudyGsid != null) && (masterStudyGsid.StudyUid != null))
                    {
                        study = GetStudy(masterStudyGsid);
                    }
                }
                catch (Exception e)
                {
                    // Viewer failures are logged and the available-study fallback is used.
                    ExceptionLogger.LogException(e, "RaisePatientChanged: could not get study from viewer", true, true);
                }

                if (study == null)
                {
                    foreach (PacsStudy s in currentPatient.StudyList)
                    {
                        if (s.IsAvailable)
                        {
                            study = s;
                            break;
                        }
                    }
                }
			}
            
			currentPatientChanged(new PatientRemovedFromCycleListContextClass(this),
				study, false);
		}

        /// <summary>
        /// Returns false if either side is null, including when both are null; otherwise the two
        /// ThisPatient values are compared with Equals.
        /// </summary>
        private static bool ArePatientsEqual(PatientStudyList lhs, PatientStudyList rhs)
        {
            if ((lhs == null) || (rhs == null))
            {
                return false;
            }

            return lhs.ThisPatient.Equals(rhs.ThisPatient);
        }

		/// <summary>
		/// Uses the cache only to learn the study's patient. The returned study is the instance in
		/// that patient's study list, or null when the cache misses or the patient is in neither
		/// list.
		/// </summary>
		public PacsStudy GetStudy( GlobalStudyId gsid )
		{
			// make sure we grab the study from the cache and not from the class _imageDetails in StudyViewer
			PacsStudy study = PacsStudyCache.GetInstance().GetPacsStudy( gsid, PacsStudy.StudyQueryAttributes );
			if ( study != null )
			{
				PatientStudyList ptStudyList = cyclePatientList.GetPatient( study.PatientId, CycleType.Any );
				if ( ptStudyList != null )
				{
					return ptStudyList.GetStudy( gsid );
				}
			}
			return null;
		}

		/// <summary>
		/// Both pointers are nulled first, so the CurrentPatient = null inside ClearSetAsideList
		/// returns early and raises no currentPatientChanged.
		/// </summary>
		public void CloseAllLists()
		{
            currentCyclePatient = null;
            currentPatient = null;

			if ( patientsRemoved != null )
			{
			    var patients = new List<PatientStudyList>(cyclePatientList.PatientList);
                
                // Raised once for every listed patient. ClearCycleList below then raises
                // patientsRemoved again, with CloseWhat.Cycle, for any cycle patients still
                // present.
                patientsRemoved( this, patients, true, CloseWhat.All, true ) ;
			}

            // call clear methods to update clil and setaside list
		    ClearSetAsideList();
            ClearCycleList();

            // clear the cycle and set aside lists
            cyclePatientList.Clear();
		}

        /// <summary>
        /// Drops this model's subscribers and its handlers on the list, and saves both lists
        /// through the model state. After this call myModelState is null, so members that use it
        /// throw a NullReferenceException.
        /// </summary>
        public override void ShutDown()
        {
            cycleListChanged = null;
            setAsideRestored = null;
            patientsRemoved = null;
            currentPatientChanged = null;
            patientsRemoved = null;
            currentPatientChanged = null;
            RequestCurrentPatientUpdate = null;

            if (cyclePatientList != null)
            {
                cyclePatientList.setAsidePatientAdded -= cyclePatientList_setAsidePatientAdded;
                cyclePatientList.setAsidePatientRemoved -= cyclePatientList_setAsidePatientRemoved;
                cyclePatientList.setAsideAllPatientsRemoved -= cyclePatientList_setAsideAllPatientsRemoved;
                cyclePatientList.cycleListChanged -= cyclePatientList_cycleListChanged;

                // Serialization runs after the handlers are detached and before myModelState is
                // released.
                myModelState.Serialize(cyclePatientList.SetAsidePatientList, cyclePatientList.CyclePatientList);
            }

            myModelState.Initialized -= myModelState_Initialized;
            myModelState = null;

            base.ShutDown();
        }

        #endregion public methods

        #region private methods
        
		/// <summary>
		/// Builds a new patient entry from the study: only the patient id and name are copied, and
		/// the study is its only entry.
		/// </summary>
		private PatientStudyList CreateNewPatient( PacsStudy study )
		{
			Patient patient = new Patient();
                  
			patient.PatientId      = study.PatientId;
            patient.PatientName    = study.PatientName;

			PatientStudyList retPatientStudy = new PatientStudyList();
			retPatientStudy.ThisPatient = patient;
			retPatientStudy.StudyList.Add( study );
			return retPatientStudy;
		}

        /// <summary>
        /// Merges the restored set-aside patients into the lists. Patients not yet listed are added
        /// as set-aside tabs, and patients already listed in either list get any missing studies
        /// appended. When set-aside patients exist afterwards, the retrieve manager is told and
        /// setAsideRestored is raised.
        /// </summary>
        private void myModelState_Initialized(ArrayList modelStateSetAsidePatients)
        {
            if (setAsideUpdateStatus != null)
            {
                setAsideUpdateStatus(true);
            }
            foreach (PatientStudyList modelStatePatientStudyList in modelStateSetAsidePatients)
            {
                PatientStudyList patientStudyList = cyclePatientList.GetPatient(modelStatePatientStudyList.ThisPatient.PatientId, CycleType.Any);
                if (patientStudyList == null)
                {
                    cyclePatientList.AddPatient(modelStatePatientStudyList, CycleType.SetAside, AddItemAction.InSeparateTab);
                }
                else
                {
                    foreach (PacsStudy study in modelStatePatientStudyList.StudyList)
                    {
                        if (!patientStudyList.ContainsStudy(study))
                        {
                            patientStudyList.StudyList.Add(study);
                        }
                    }
                }
            }

            if (cyclePatientList.SetAsideCount > 0)
            {
                studyRetrieveManager.SetAsidePatients(cyclePatientList.SetAsidePatientList);
            }
            if (setAsideUpdateStatus != null)
            {
                setAsideUpdateStatus(false);
            }
            if (cyclePatientList.SetAsideCount > 0
                    && setAsideRestored != null)
            {
                setAsideRestored(this);
            }
        }

        /// <summary>
        /// These handlers forward CyclePatients events to this model's subscribers; the cycle-list
        /// change is re-raised with this model as sender.
        /// </summary>
        void cyclePatientList_setAsidePatientAdded(PatientStudyList patient, AddItemAction action)
        {
            if (setAsidePatientAdded != null)
            {
                setAsidePatientAdded(patient, action);
            }
        }

        void cyclePatientList_setAsidePatientRemoved(PatientStudyList patient)
        {
            if (setAsidePatientRemoved != null)
            {
                setAsidePatientRemoved(patient);
            }
        }

        void cyclePatientList_setAsideAllPatientsRemoved()
        {
            if (setAsideAllPatientsRemoved != null)
            {
                setAsideAllPatientsRemoved();
            }
        }

        void cyclePatientList_cycleListChanged()
        {
            if (cycleListChanged != null)
            {
                cycleListChanged(this);
            }
        }

        #endregion private methods
    }
}

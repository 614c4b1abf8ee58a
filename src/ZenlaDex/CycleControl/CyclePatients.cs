using System;
using System.Collections.Generic;
using System.Linq;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ILog = log4net.ILog;

namespace ZenlaDex.CycleControl {
	public class CyclePatients {

		public event SetAsidePatientAdded setAsidePatientAdded;
		public event SetAsidePatientRemoved setAsidePatientRemoved;
		public event SetAsideAllPatientsRemoved setAsideAllPatientsRemoved;
		public event CycleListChanged cycleListChanged;

		private List<CyclePatient> patientList;

		/// <summary>
		/// The number of patientstudylists in the collection
		/// </summary>
		public int Count {
			get {
				return patientList.Count;
			}
		}


		public int CycleCount {
			get {
				return patientList.Count( p => p.cycleType == CycleType.Cycle );
			}
		}


		public int SetAsideCount {
			get {
				return patientList.Count( p => p.cycleType == CycleType.SetAside );
			}
		}

		public List<PatientStudyList> PatientList {
			get {
				return patientList.Select( p => p.patientStudyList ).ToList();
			}
		}


		public List<PatientStudyList> CyclePatientList {
			get {
				return patientList.Where( p => p.cycleType == CycleType.Cycle )
					.Select( p => p.patientStudyList ).ToList();
			}
		}


		public List<PacsStudy> CycleStudyList {
			get {
				return patientList.Where( p => p.cycleType == CycleType.Cycle )
					.SelectMany( p => p.patientStudyList.StudyList ).ToList();
			}
		}

		public List<PatientStudyList> SetAsidePatientList {
			get {
				return patientList.Where( p => p.cycleType == CycleType.SetAside )
					.Select( p => p.patientStudyList ).ToList();
			}
		}
		
		/// <summary>
		/// Equal IDs match without asking the link manager; otherwise linked IDs count as the same
		/// patient everywhere in this class.
		/// </summary>
		public static bool ComparePatients( PatientIdentifier patientID, 
			PatientIdentifier patientID2 ) {

			if ( patientID.Equals( patientID2 ) ) {
				return true;
			}
			// Check if the two IDs are linked
			IPatientLinkManager manager = PatientLinkManager.Instance;

			return manager.ArePatientIdsLinked( patientID, patientID2 );
		}

		/// <summary>
		/// Default constructor for the CyclePatients class.
		/// Instantiates CyclePatients and its private members (patientList).
		/// </summary>
		public CyclePatients() {
			this.patientList = new List<CyclePatient>();
		}

		/// <summary>
		/// Adds an individual patient to the collection if they aren't already in it.
		/// </summary>
		/// <param name="patientStudyList">The Patientstudylist containing the patient to add to the collection</param>
		/// <param name="type">Type of list to add the patient to</param>
		/// <returns>True if a new patient has been added to the collection, false otherwise</returns>
		public bool AddPatient( PatientStudyList patientStudyList, CycleType type,
			AddItemAction addItemAction ) {
			if ( patientStudyList == null || patientStudyList.ThisPatient == null ||
				patientStudyList.ThisPatient.PatientId == null ) {
				return false;
			}

			CyclePatient newpatient = new CyclePatient( patientStudyList, type );

			// Duplicates are checked only within the same list type, so one patient can sit in
			// both the cycle and the set-aside list.
			foreach ( CyclePatient oldPatient in patientList.Where( p => p.cycleType == type ) ) {
				if ( ComparePatients( oldPatient.PatientID, patientStudyList.ThisPatient.PatientId ) ) {
					// Merge any studies in the PatientStudyList into existing PatientStudyList array
					oldPatient.patientStudyList.AddStudies( patientStudyList.StudyList );
					// Returns true for a merge too, and no setAsidePatientAdded event fires for
					// it.
					return true;
				}
			}

			this.patientList.Add( newpatient );

			if ( type == CycleType.SetAside &&
				this.setAsidePatientAdded != null ) {

				this.setAsidePatientAdded( newpatient.patientStudyList, addItemAction );
			}

			return true;
		}

		/// <summary>
		/// Removes the PatientStudyList with a given PatientID from PatientStudyList
		/// </summary>
		/// <param name="patient">The PatientStudyList to find and remove from the collection.</param>
		/// <returns>True if first instance of the Patient has been removed from the collection, false otherwise (ie. could not find the PatientStudyList)</returns>
		public bool Remove( PatientStudyList patient, bool suppressUpdate,
			bool resetIsCurrentItemState = true ) {

			if ( patient == null ) {
				return false;
			}

			// The entry holding this very list is removed if there is one; otherwise the match is
			// across both list types, so the first entry for the patient is removed, whichever
			// list it is in. Throws if patient.ThisPatient is null and no entry holds this list.
			CyclePatient cyclepatient = patientList.FirstOrDefault( cyclepatient2 =>
				ReferenceEquals( cyclepatient2.patientStudyList, patient ) ) ??
				patientList.FirstOrDefault( cyclepatient2 =>
				ComparePatients( cyclepatient2.PatientID, patient.ThisPatient.PatientId ) );
			if ( cyclepatient == null ) {
				return false;
			}

			patientList.Remove( cyclepatient );
			PatientStudyList patientStudyList = cyclepatient.patientStudyList;
			if ( resetIsCurrentItemState ) {
				patientStudyList.ResetCurrentItemState();
			}
			if ( cyclepatient.cycleType == CycleType.SetAside ) {
				if ( this.setAsidePatientRemoved != null ) {
					this.setAsidePatientRemoved( patientStudyList );
				}
			} else if ( !suppressUpdate && cyclepatient.cycleType == CycleType.Cycle ) {
				CycleListUpdated();
			}
			return true;
		}

		/// <summary>
		/// Clears any old studies from the cycle list which are not in the worklist any more (disregard any information
		/// which came from the old worklist such as cycle, set aside, previous studies)
		/// Adds any new studies which are now in the worklist to the cycle list
		/// Ordering is preserved in both cases
		/// </summary>
		/// <param name="worklistPacsStudies">PACS Studies which are in the new worklist.</param>
		public void RebuildCyclePatientList( IList<PacsStudy> worklistPacsStudies ) {

			// Must run before the merge below: patients left with no studies are dropped first, so
			// they are not carried into the rebuilt list.
			RemoveStudiesThatAreNoLongerCycled( worklistPacsStudies );

			List<CyclePatient> updatedPatientList = new List<CyclePatient>( patientList.Count );

			foreach ( PacsStudy study in worklistPacsStudies ) {

				// Studies for the same or a linked patient gather under the first entry seen, so
				// patient order follows the first appearance in the worklist.
				CyclePatient patient = updatedPatientList.FirstOrDefault( pat => ComparePatients( pat.PatientID, study.PatientId ) );

				if ( patient == null ) {

					// See if a cycled patient exists with this id
					patient = patientList.FirstOrDefault( pat => ComparePatients( pat.PatientID, study.PatientId ) );

					if ( patient == null ) {
						patient = new CyclePatient( CreateNewPatient( study ), CycleType.Cycle );
					} else {
						// Study is in a SetAside list
						if ( patient.cycleType == CycleType.SetAside ) {
							// Do not allow, remove again
							continue;
						}
						// Remove patient from patientList as it will be later added again
						patientList.Remove( patient );
					}
					// Add patient to new cycleList
					updatedPatientList.Add( patient );
				}

				// Add study to patient or update existing
				patient.patientStudyList.AddStudies( new PacsStudy[] { study } );
			}

			// Add all set aside patients again
			updatedPatientList.AddRange( patientList );

			patientList = updatedPatientList;
		}



		private static PatientStudyList CreateNewPatient( PacsStudy study ) {

			// Create new patient and add study to
			Patient patient = new Patient() {
				PatientId = study.PatientId,
				PatientName = study.PatientName
			};

			PatientStudyList list = new PatientStudyList() {
				ThisPatient = patient
			};
			list.StudyList.Add( study );
			return list;
		}


		/// <summary>
		/// Gets a specific patient by their patientId.
		/// </summary>
		/// <param name="patientId">The patientId of the patient to lookup</param>
		/// <returns>The patient's PatientStudyList if successfully found, null otherwise</returns>
		public PatientStudyList GetPatient( PatientIdentifier patientId, CycleType type = CycleType.Any ) {
			return this.patientList.Where(
				patient => ( type == CycleType.Any || type == patient.cycleType ) &&
					ComparePatients( patient.PatientID, patientId ) )
				.Select( patient => patient.patientStudyList ).FirstOrDefault();
		}

		public bool Contains( PatientIdentifier patientID ) {
			return patientList.Any( patient => ComparePatients( patient.PatientID, patientID ) );
		}

		public bool Contains( PatientStudyList patientStudyList, CycleType cycletype ) {
			return patientStudyList != null && patientStudyList.ThisPatient != null &&
				patientList.Where( patient => patient.cycleType == cycletype )
				.Any( patient => ComparePatients( patient.PatientID, patientStudyList.ThisPatient.PatientId ) );
		}

		/// <summary>
		/// Performs needed operations when Cycle list is cleared
		/// </summary>
		public void Clear() {
			if ( this.setAsideAllPatientsRemoved != null ) {
				this.setAsideAllPatientsRemoved();
			}

			// Find out if the cycle list holds any patients
			bool currentItemWasCycled = CycleCount > 0;

			foreach ( CyclePatient patient in patientList ) {
				PatientStudyList list = patient.patientStudyList;
				list.IsPatientViewed = false;
				StopViewingStudiesOnCD( list.StudyList );
			}
			patientList.Clear();
			if ( currentItemWasCycled ) {
				CycleListUpdated();
			}
		}


		/// <summary>
		/// Clears all PatientStudyList objects with a specific list type from patientList.
		/// </summary>
		/// <param name="type">The type of patient objects (CYCLE / SETASIDE) to clear patientList of</param>
		public void Clear( CycleType type, bool supressUpdate ) {
			List<CyclePatient> patientsToRemove = patientList.Where(
				patient => patient.cycleType == type ).ToList();

			foreach ( CyclePatient patient in patientsToRemove ) {

				// Make sure studies on CD are no longer marked as viewed
				PatientStudyList patientStudyList = patient.patientStudyList;
				patientStudyList.IsPatientViewed = false;
				StopViewingStudiesOnCD( patientStudyList.StudyList );

				// This will call out the relevant remove event
				if ( !Remove( patientStudyList, true, true ) ) {
					// If not sucessfully removed due to already removed, remove anyway
					patientList.Remove( patient );
				}
			}

			if ( !supressUpdate && type == CycleType.Cycle && patientsToRemove.Any() ) {
				CycleListUpdated();
			}
		}


		private static void StopViewingStudiesOnCD( IEnumerable<PacsStudy> studies ) {
			foreach ( PacsStudy study in studies.Where( s => s.StudyIsOnCD ) ) {
				study.IsStudyViewed = false;
			}
		}

		/// <summary>
		/// Walks backwards because Remove below can drop the patient at index a from patientList; a
		/// forward loop would then skip the next entry.
		/// </summary>
		private void RemoveStudiesThatAreNoLongerCycled( IList<PacsStudy> studiesThatAreStillCycled ) {
			for ( int a = patientList.Count - 1; a >= 0; a-- ) {
				CyclePatient patient = patientList[a];
				if ( patient.cycleType == CycleType.Cycle ) {
					StudyCollection cycleStudies = patient.patientStudyList.StudyList;
					// See if any studies should be removed from the cycle
					List<PacsStudy> studiesToRemove = cycleStudies.Except( studiesThatAreStillCycled ).ToList();

					StopViewingStudiesOnCD( studiesToRemove );

					foreach ( PacsStudy studyToRemove in studiesToRemove ) {
						// Check that study is not still in the new cycle.
						bool wasStillCycled = false;
						foreach ( PacsStudy cycledStudy in studiesThatAreStillCycled ) {
							if ( studyToRemove.GlobalStudyId.Equals( cycledStudy.GlobalStudyId ) ) {
								wasStillCycled = true;
								break;
							}
						}
						// Only remove the is current item if the study is no longer cycled
						if ( !wasStillCycled ) {
							studyToRemove.IsCurrentItem = false;
						}
						cycleStudies.Remove( studyToRemove );
					}

					// Remove patient if no studies
					if ( !patient.patientStudyList.StudyList.Any() ) {
						// The patient is removed quietly here; RebuildCyclePatientList replaces
						// the whole list right after and the caller decides when to signal.
						bool suppressUpdate = true;
						Remove( patient.patientStudyList, suppressUpdate );
					}
				}
			}
		}
		/// <summary>
		/// Gets the index of PatientStudyList in the type list, for the list of the given patient
		/// If patient is not in the given type list, index will be -1
		/// </summary>
		public int GetPatientIndex( PatientStudyList findpatient, CycleType listType ) {
			if ( findpatient == null ) {
				return -1;
			} else {
				// A patient not found in either list is treated as Cycle.
				CycleType patientType = GetCycleType( findpatient );

				if ( CycleType.Any != listType && patientType != listType ) {
					return -1;
				}

				int index = -1;

				PatientIdentifier patientID = findpatient.ThisPatient.PatientId;

				foreach ( CyclePatient patient in patientList ) {
					// index counts only entries of the patient's own type; e.g. with cycle A,
					// set-aside B and cycle C, C gets index 1.
					if ( patient.cycleType == patientType ) {
						index++;
					}
					// The comparison is not limited to patientType, but the first match is the
					// same entry GetCycleType found, so it always has that type.
					if ( ComparePatients( patient.PatientID, patientID ) ) {
						return index;
					}
				}
				return -1;
			}
		}

		public bool IsHighPriority( PatientStudyList currentPatient ) {

			bool priorityStudyExists = false;

			foreach ( PacsStudy study in currentPatient.StudyList ) {
				if ( study != null ) {
					// Throws if ColumnData has no such key, depending on its type; a value that is
					// not a string counts as not high priority.
					string priorityId = study.ColumnData["study.study_priority_id"] as string;
					// Both the HIGH priority value and StatWorkflow must agree; one such study is
					// enough to flag the patient.
					if ( priorityId == "HIGH" && StatWorkflow.EnableStatWorkflowForStudy( study ) ) {
						priorityStudyExists = true;
						break;
					}
				}
			}

			return priorityStudyExists;
		}


		/// <summary>
		/// Gets the worklist row prior to a specific record.
		/// </summary>
		/// <param name="currentPatient">The current PatientStudyList in the working worklist</param>
		/// <returns>PatientStudyList for the patient prior to the current one if found in the worklist, null otherwise</returns>
		public PatientStudyList GetPreviousPatient( PatientStudyList currentPatient, CycleType type ) {

			if ( currentPatient == null || currentPatient.ThisPatient == null ) {
				return null;
			}

			PatientStudyList previous = null;
			foreach ( CyclePatient patient in
				patientList.Where( patient => patient.cycleType == type ) ) {

				//Determine if the patient ID's are linked
				if ( ComparePatients( patient.PatientID,
					currentPatient.ThisPatient.PatientId ) ) {
					// Returns null when the current patient comes first in the list of that type.
					return previous;
				}

				previous = patient.patientStudyList;
			}

			// Also null when the current patient is not in the list of that type.
			return null;
		}


		public PatientStudyList GetFirstPatient( CycleType type, PatientStudyList currentPatient ) {

			CyclePatient first;
			if ( currentPatient == null ) {
				first = patientList.FirstOrDefault( p => p.cycleType == type );
			} else {
				// Skips the current patient, so with a current patient that is the only one of its
				// type the result is null.
				first = patientList.FirstOrDefault( p => p.cycleType == type &&
					!ComparePatients( currentPatient.ThisPatient.PatientId, p.PatientID ) );
			}

			if ( first != null ) {
				return first.patientStudyList;
			}

			return null;
		}


		/// <summary>
		/// Gets the worklist row following a specific row.
		/// 
		/// If no row follows the current one then null is returned
		/// </summary>
		/// <param name="currentPatient">The current PatientStudyList in the working worklist</param>
		/// <returns>PatientStudyList for the patient following the current one if found in the worklist, null otherwise</returns>
		public PatientStudyList GetNextPatient( PatientStudyList currentPatient, CycleType type ) {

			if ( currentPatient == null || currentPatient.ThisPatient == null ) {
				return null;
			}

			PatientStudyList next = null;
			bool takeNext = false;
			foreach ( CyclePatient patient in patientList.Where( patient => patient.cycleType == type ) ) {
				if ( takeNext ) {
					next = patient.patientStudyList;
					break;
				}

				if ( ComparePatients( patient.PatientID,
					currentPatient.ThisPatient.PatientId ) ) {
					takeNext = true;
				}
			}

			// Null when the current patient is last or not in the list of that type.
			return next;
		}


		/// <summary>
		/// Looks up and updates a particular study in the collection by match in study uid
		/// </summary>
		/// <param name="study">The study which should be updated.</param>
		/// <returns>The study successfully updated or not (might not be part of this collection)</returns>
		public bool UpdateStudy( PacsStudy study ) {
			foreach ( CyclePatient patient in patientList ) {
				PatientStudyList list = patient.patientStudyList;
				for ( int i = 0; i < list.StudyList.Count; i++ ) {
					PacsStudy foundStudy = list.StudyList[i];
					// Matches on StudyUid only; the replacement is added at the end of StudyList,
					// so study order changes.
					if ( foundStudy.GlobalStudyId.StudyUid == study.GlobalStudyId.StudyUid ) {
						list.StudyList.Remove( foundStudy );
						// Raises no cycle-changed signal, unlike RemoveStudy.
						list.StudyList.Add( study );
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Looks up and removes a particular study in the collection by match in study uid
		/// </summary>
		/// <param name="study">The study which should be removed.</param>
		/// <returns>The study successfully removed or not (might not be part of this collection)</returns>
		public bool RemoveStudy( PacsStudy study ) {
			foreach ( CyclePatient patient in patientList ) {
				PatientStudyList list = patient.patientStudyList;
				for ( int i = 0; i < list.StudyList.Count; i++ ) {
					PacsStudy existingStudy = list.StudyList[i];
					if ( existingStudy.GlobalStudyId.StudyUid == study.GlobalStudyId.StudyUid ) {
						// The patient stays in the list even if this was its last study.
						list.RemoveStudy( existingStudy );
						if ( patient.cycleType == CycleType.Cycle ) {
							CycleListUpdated();
						}
						return true;
					}
				}
			}
			return false;
		}


		/// <summary>
		/// See which type of cyclepatient patientstudylist is
		/// </summary>
		private CycleType GetCycleType( PatientStudyList patientstudylist ) {
			foreach ( CyclePatient patient in patientList ) {
				if ( ComparePatients( patient.PatientID, patientstudylist.ThisPatient.PatientId ) ) {
					return patient.cycleType;
				}
			}
			// Also the answer when the patient is in no list.
			return CycleType.Cycle;
		}


		// Called when anything which can impact the cycle list is updated
		public void CycleListUpdated() {
			// The retrieve manager gets a fresh copy of the cycled patients before listeners are
			// told.
			StudyRetrieveManager.Instance.CyclePatientList = CyclePatientList;
			if ( this.cycleListChanged != null ) {
				this.cycleListChanged();
			}
		}




		/// <summary>
		/// Class for collecting patient in types
		/// </summary>
		private class CyclePatient {

			public PatientIdentifier PatientID {
				get {
					// Throws if ThisPatient is null; AddPatient rejects such lists, but
					// RebuildCyclePatientList adds its own.
					return patientStudyList.ThisPatient.PatientId;
				}
			}

			public readonly PatientStudyList patientStudyList;


			public readonly CycleType cycleType;


			public CyclePatient( PatientStudyList patient, CycleType type ) {
				this.patientStudyList = patient;
				this.cycleType = type;
			}
		}

		/// <summary>
		/// A delegate which sets a method to assign all items in the cycled list collection
		/// </summary>
		public delegate void CycleListChanged();
	}
}

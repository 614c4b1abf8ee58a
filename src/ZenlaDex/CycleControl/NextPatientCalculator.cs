/*
 * Chooses which patient to cycle to or show next, using the cycle list and the set-aside list held
 * by CyclePatients. GetNextPatientToDisplay decides which list to try first from whether the user
 * is on the current cycle patient, and falls back to the other list when the first gives null.
 * GetNextPatientToCycle keeps the current cycle patient while a set-aside is on screen and
 * otherwise advances through the cycle list.
 */
using System.Linq;
using ZenlaDex.DataGrid;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.CycleControl
{
    public class NextPatientCalculator
    {
        private readonly CyclePatients cyclePatientList;
        private readonly IWorkListConfiguration workListConfiguration; 

        public NextPatientCalculator(CyclePatients cyclePatientList, IWorkListConfiguration workListConfiguration)
        {
            this.cyclePatientList = cyclePatientList;
            this.workListConfiguration = workListConfiguration;
        }

        public PatientStudyList GetNextPatientToCycle(PatientStudyList currentPatient, PatientStudyList currentCyclePatient, PatientStudyList patientToRemove = null)
        {
            // The current cycle patient is kept only if all three tests hold: it still matches a
            // cycle-list entry, it is not the patient being removed, and the user is viewing a
            // set-aside. The && order also means the removal check never sees a null cycle
            // patient.
            var keepCurrentCyclePatient = IsCurrentCyclePatientValid(currentCyclePatient) && !IsCurrentCyclePatientBeingRemoved(currentCyclePatient, patientToRemove) && IsViewingASetAside(currentPatient); 
            return keepCurrentCyclePatient ? currentCyclePatient : GetNextCyclePatient(currentCyclePatient); 
        }

        public PatientStudyList GetNextPatientToDisplay(PatientStudyList currentPatient, PatientStudyList currentCyclePatient)
        {
            // Example: the user views set-aside S1 while cycle patient C2 is still listed, so the
            // set-aside route is tried first. If S1 has no neighbour, the null falls through to
            // GetNextPatientToCycle, which returns C2 because a set-aside is on screen.
            return IsViewingCyclePatient(currentPatient, currentCyclePatient) ? GetNextPatientToCycle(currentPatient, currentCyclePatient) ?? GetNextSetAsidePatient(currentPatient) : GetNextSetAsidePatient(currentPatient) ?? GetNextPatientToCycle(currentPatient, currentCyclePatient);
        }

        private PatientStudyList GetNextSetAsidePatient(PatientStudyList currentPatient)
        {
            return IsViewingASetAside(currentPatient) ? GetNextSetAside(currentPatient) : GetFirstSetAside(currentPatient);
        }

        private bool IsCurrentCyclePatientValid(PatientStudyList currentCyclePatient)
        {
            // Validity is matched on ThisPatient, while set-aside membership below relies on the
            // list's own Contains.
            return currentCyclePatient != null && cyclePatientList.CyclePatientList.Cast<PatientStudyList>().Any(item => item.ThisPatient == currentCyclePatient.ThisPatient);
        }

        private bool IsCurrentCyclePatientBeingRemoved(PatientStudyList currentCyclePatient, PatientStudyList patientToRemove)
        {
            return patientToRemove != null && currentCyclePatient.ThisPatient == patientToRemove.ThisPatient; 
        }

        private bool IsViewingASetAside(PatientStudyList currentPatient)
        {
            return currentPatient != null && cyclePatientList.SetAsidePatientList.Contains(currentPatient);
        }

        private bool IsViewingCyclePatient(PatientStudyList currentPatient, PatientStudyList currentCyclePatient)
        {
            return currentPatient != null && currentCyclePatient != null && currentPatient.ThisPatient == currentCyclePatient.ThisPatient;
        }

        private PatientStudyList GetNextCyclePatient(PatientStudyList currentCyclePatient)
        {
            PatientStudyList nextCyclePatient = null;
            var priorityGroupingState = workListConfiguration.PersonalCycleListWorklist as IPriorityGroupingState;
            // When priority studies are pending, or the current cycle patient has left the list,
            // cycling starts again from the first cycle patient instead of stepping on.
            if((priorityGroupingState != null && priorityGroupingState.HasPriorityStudies) || !IsCurrentCyclePatientValid(currentCyclePatient))
            {
                nextCyclePatient = cyclePatientList.GetFirstPatient(CycleType.Cycle, currentCyclePatient);
            }
            // Otherwise the next cycle patient is used, then the previous one, so the end of the
            // list steps backwards; null results only when every lookup finds nothing.
            return nextCyclePatient ?? cyclePatientList.GetNextPatient(currentCyclePatient, CycleType.Cycle) ?? cyclePatientList.GetPreviousPatient(currentCyclePatient, CycleType.Cycle);
        }

        private PatientStudyList GetFirstSetAside(PatientStudyList currentPatient)
        {
            return cyclePatientList.GetFirstPatient(CycleType.SetAside, currentPatient);
        }

        private PatientStudyList GetNextSetAside(PatientStudyList currentPatient)
        {
            return cyclePatientList.GetNextPatient(currentPatient, CycleType.SetAside) ?? cyclePatientList.GetPreviousPatient(currentPatient, CycleType.SetAside);
        }
   }
}

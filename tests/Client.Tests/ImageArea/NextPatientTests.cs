/*
 * Builds an in-memory cycle list of patients that carry only an ID, then asks a new calculator
 * over that list and the current configuration which patient comes next. The order of the Add
 * calls is the order of the list the calculator walks.
 */
using ZenlaDex.CycleControl;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using Xunit;

namespace Client.Tests.ImageArea
{
    /// <summary>
    /// The rule of the cycle bar's next patient (NextPatientCalculator): from a cycle patient on to the next one (back
    /// to the one before at the end), from a set-aside patient to the next set-aside one, else back to the cycle.
    /// </summary>
    public class NextPatientTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test starts with an empty list.
        /// </summary>
        private readonly CyclePatients patients = new CyclePatients();

        private PatientStudyList Add(string patientId, CycleType type)
        {
            var patient = new PatientStudyList { ThisPatient = new Patient { PatientId = new PatientIdentifier(patientId) } };
            // Each patient is added in its own tab, in call order, as a cycle or set-aside
            // patient.
            patients.AddPatient(patient, type, AddItemAction.InSeparateTab);
            return patient;
        }

        private NextPatientCalculator Calculator()
        {
            return new NextPatientCalculator(patients, ApplicationConfiguration.Current);
        }

        [Fact]
        public void FromACyclePatientTheNextCyclePatientFollowsAndTheLastGoesBackToTheOneBefore()
        {
            var a = Add("P001", CycleType.Cycle);
            var b = Add("P002", CycleType.Cycle);
            var c = Add("P003", CycleType.Cycle);

            // The second argument is the cycle patient to return to. From a, the next is b. From
            // c, the last, it goes back to b.
            Assert.Same(b, Calculator().GetNextPatientToDisplay(a, a));
            Assert.Same(b, Calculator().GetNextPatientToDisplay(c, c));
        }

        [Fact]
        public void FromASetAsidePatientTheNextSetAsideFollowsThenTheCyclePatientComesBack()
        {
            var a = Add("P001", CycleType.Cycle);
            var s1 = Add("P004", CycleType.SetAside);
            var s2 = Add("P005", CycleType.SetAside);

            // With s2 removed, s1 has no set-aside patient after it, so the calculator returns the
            // cycle patient a.
            Assert.Same(s2, Calculator().GetNextPatientToDisplay(s1, a));
            patients.Remove(s2, true, false);
            Assert.Same(a, Calculator().GetNextPatientToDisplay(s1, a));
        }

        [Fact]
        public void WhenTheCyclePatientIsRemovedTheNextCyclePatientTakesItsPlace()
        {
            var a = Add("P001", CycleType.Cycle);
            var b = Add("P002", CycleType.Cycle);
            var s1 = Add("P004", CycleType.SetAside);

            Assert.Same(a, Calculator().GetNextPatientToCycle(s1, a));
            // The third argument names a as removed, so b, next in the cycle, is returned instead
            // of a.
            Assert.Same(b, Calculator().GetNextPatientToCycle(s1, a, a));
        }
    }
}

/*
 * Keeps the cycle view's most-recently-used patient list in memory and moves it, the set-aside
 * list and the current-study flags to and from user preferences as StudyList XML. Initialize reads
 * the stored MRU and set-aside fragments, rebuilds patient lists through a strategy chosen per
 * fragment, keeps the MRU list and raises Initialized with the set-aside list. AddMruPatient and
 * GetMruPatient share the MRU list under mruLock. Serialize writes the MRU, set-aside and
 * current-study entries back, and SetCurrentStudies reads that last fragment to flag cached
 * studies as current.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq; // newly added for Cycle MRU Sticky persistence XML fragments handling

namespace ZenlaDex.CycleControl
{
	public class CycleModelState
	{
		/// <summary>
		/// Upper bound on MRU entries, enforced after each insert in AddMruPatient.
		/// </summary>
		private const int MAX_MRU_ENTRIES = 25;
		ArrayList mruPatients = new ArrayList();    // List of PatientStudyList
		private readonly object mruLock = new object();
		public ArrayList MruPatients
		{
			get { return mruPatients; }
		}

		public delegate void CycleModelStateChangeHandler(ArrayList setAsidePatients);
		public event CycleModelStateChangeHandler Initialized;

		public void Initialize()
		{
			XElement mruPatientsXml = UserPreferences.Get("zenlaDex-PreferencesImpaxDisplaySticky",
				"CycleViewMruSticky");
			XElement setAsidePatientsXml = UserPreferences.Get("zenlaDex-PreferencesImpaxDisplaySticky",
				"CycleViewSetAsideSticky");

			// read MRU-list (if present)
			try
			{
				if (mruPatientsXml != null)
				{
                    IPatientStudyListStrategy strategy;
					// A fragment with no StudyList descendant is read with the cluster strategy,
					// and any other with the multi-cluster strategy.
					if (!mruPatientsXml.Descendants("StudyList").Any())
					    strategy = new PatientStudyListClusterStrategy(PacsStudyCache.GetInstance());
					else
					    strategy = new PatientStudyListMultiClusterStrategy(PacsStudyCache.GetInstance());
                    ArrayList loadedMru = strategy.GetPatientStudyLists(mruPatientsXml, true);
                    // The loaded list replaces the field as a whole under the lock, so readers
                    // that take mruLock see either the old list or the new one.
                    lock (mruLock) { mruPatients = loadedMru; }
				}
			}
			catch (Exception ex)
			{
				// Each list is loaded in its own try block, so a failed MRU load leaves the
				// previous list in place and the set-aside list is still read.
				ExceptionLogger.LogException(ex, "Initialize(): could not get logoutMruXML", true, true);
			}

			// read Auto-Cycle set-aside list (if present)
			ArrayList savedSetAside = new ArrayList();
			try
			{
				if (setAsidePatientsXml != null)
				{
                    IPatientStudyListStrategy strategy;
					if (!setAsidePatientsXml.Descendants("StudyList").Any())
                        strategy = new PatientStudyListClusterStrategy(PacsStudyCache.GetInstance());
					else
					    strategy = new PatientStudyListMultiClusterStrategy(PacsStudyCache.GetInstance());
                    savedSetAside = strategy.GetPatientStudyLists(setAsidePatientsXml, false);
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, "Initialize(): could not get logoutSetAsideXML", true, true);
			}

			// Subscribers still get an empty list if nothing was stored or loading failed.
			if (Initialized != null)
				Initialized(savedSetAside);
		}

		/// <summary>
		/// Reads the Study/Uid shape that PersistCurrentStudyData writes, and only sets
		/// IsCurrentItem to true, never clears it. Uids with no cached study are skipped.
		/// </summary>
		public static void SetCurrentStudies(XElement currentStudiesXml)
		{
			if (currentStudiesXml == null)
				return;

			IEnumerable<String> uids =
				from study in currentStudiesXml.Descendants("Study")
				select (String)study.Attribute("Uid");

			foreach (String uid in uids)
			{
                GlobalStudyId globalStudyId = new GlobalStudyId{ StudyUid = uid };
                PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetCachedPacsStudy(globalStudyId);
				if (pacsStudy != null)
				{
					pacsStudy.IsCurrentItem = true;
				}
			}
		}

		public void AddMruPatient(PatientStudyList patient)
		{
			if (patient == null)
				return;

			ArrayList ptsToRemove;
			try
			{
				// The lock is taken on mruLock; the MruPatients
				// getter returns the same list without taking it.
				System.Threading.Monitor.Enter(mruLock);

				// find patient in MRU list
				ptsToRemove = new ArrayList();
				// Matches are collected first and removed in a second loop, because removing from
				// an ArrayList while enumerating it throws.
				foreach (PatientStudyList pt in mruPatients)
				{
					// Patients are matched by PatientId, so every older entry for the same patient
					// is dropped. For example, with 25 entries and the patient at index 10, it is
					// removed and reinserted at 0, and the count stays 25. A new patient makes 26,
					// and RemoveRange(25, 1) drops the last, oldest entry.
					if (pt.ThisPatient.PatientId.Equals(patient.ThisPatient.PatientId))
					{
						ptsToRemove.Add(pt);
					}
				}

				foreach (PatientStudyList pt in ptsToRemove)
				{
					mruPatients.Remove(pt);
				}

				// re-insert patient at first position
				mruPatients.Insert(0, patient);

				// remove oldest entry: Limitation 25
				if (mruPatients.Count > MAX_MRU_ENTRIES)
					mruPatients.RemoveRange(MAX_MRU_ENTRIES, mruPatients.Count - MAX_MRU_ENTRIES);
			}
			finally
			{
				System.Threading.Monitor.Exit(mruLock);
			}
		}

		/// <summary>
		/// Returns the first entry whose PatientId equals patientId, or null if none does.
		/// </summary>
		public PatientStudyList GetMruPatient(String patientId)
		{
			lock (mruLock)
			{
				foreach (PatientStudyList pt in mruPatients)
				{
					if (pt.ThisPatient.PatientId.Equals(patientId))
						return pt;
				}
			}
			return null;
		}

		public void Serialize(IList setAsidePatients, IList cyclePatients)
		{
			ArrayList mruCopy;
			// The MRU list is copied under the lock so that the preference writes below run
			// without holding it.
			lock (mruLock) { mruCopy = new ArrayList(mruPatients); }
			PersistState("zenlaDex-PreferencesImpaxDisplaySticky", "CycleViewMruSticky", mruCopy);
            PersistState("zenlaDex-PreferencesImpaxDisplaySticky", "CycleViewSetAsideSticky", setAsidePatients);

            // With SaveCycleList off, every set-aside patient is passed on. With it on, set-aside
            // and cycle patients are both kept only if HasCurrentStudies is true.
            var concated = setAsidePatients.Cast<PatientStudyList>();
            if (GuiUtilities.SaveCycleList)
                concated = concated.Concat(cyclePatients.Cast<PatientStudyList>()).Where(patient => patient.HasCurrentStudies());
            PersistCurrentStudyData(concated.ToList());
		}

        /// <summary>
        /// An empty list is stored as an empty string rather than an empty StudyList element.
        /// </summary>
        private static void PersistState(String group, String key, IList patients)
		{
			if (patients.Count == 0)
			{
				UserPreferences.Set(group, key, "", false);
				return;
			}

            var result = new XElement("StudyList");
            foreach (PatientStudyList patient in patients)
            {
                foreach (PacsStudy pacsStudy in patient.StudyList)
                {
                    var studyXml = new XElement(
						"Study",
						new XAttribute(
							"Uid",
                            pacsStudy.GlobalStudyId.StudyUid));
                    // An Ordinal of 0 is left out of the XML.
                    if (pacsStudy.Ordinal != 0)
                        studyXml.Add(new XAttribute("Ordinal", pacsStudy.Ordinal));

                    //safe the snapshot here.
                    if (!String.IsNullOrEmpty(patient.CurrentSnapshot))
                        studyXml.Add(XElement.Parse(patient.CurrentSnapshot));

                    // A patient's snapshot is parsed and embedded in each of that patient's Study
                    // elements. A snapshot that is not well-formed XML makes XElement.Parse throw
                    // before anything is stored.
                    result.Add(studyXml);
                }
            }

			UserPreferences.Set(group, key, result, false, false);
		}

        private static void PersistCurrentStudyData(IList patients)
        {
            if (patients.Count == 0)
            {
                UserPreferences.Set("zenlaDex-PreferencesImpaxDisplaySticky", "CycleViewCurrentStudiesSticky", "", false);
                return;
            }

            var result = new XElement("StudyList");
            foreach (PatientStudyList patient in patients)
            {
                foreach (PacsStudy pacsStudy in patient.StudyList)
                {
                    // Only studies flagged IsCurrentItem are written, so a non-empty list with no
                    // current studies stores an empty StudyList element.
                    if (pacsStudy.IsCurrentItem)
                    {
                        var studyXml = new XElement(
                        "Study",
                        new XAttribute(
                        "Uid",
                        pacsStudy.GlobalStudyId.StudyUid));
                        result.Add(studyXml);
                    }
                }
            }
            UserPreferences.Set("zenlaDex-PreferencesImpaxDisplaySticky", "CycleViewCurrentStudiesSticky", result, false, false);
        }
	}
}

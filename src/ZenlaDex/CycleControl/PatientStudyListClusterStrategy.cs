/*
 * Turns an XML document of patient study lists into PatientStudyList objects whose studies come
 * from a study cache. GetPacsStudies runs first: it gathers the study UIDs of the PACS_STUDY
 * elements, fetches them from the cache in one call, copies each XML ordinal onto the returned
 * study, and keys the results by UID. GetPatientStudyLists then walks each PATIENT_STUDY_LIST and
 * looks its studies up in that table. It rejects lists that are empty, that mix patients, or that
 * repeat an earlier patient, and attaches a patient and any snapshot to each list it keeps.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ZenlaDex;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Instrumentation;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Framework.PatientEquality;
using log4net;

namespace ZenlaDex.CycleControl
{
  public class PatientStudyListClusterStrategy : IPatientStudyListStrategy
  {
    private static readonly ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    private readonly IPacsStudyCache pacsStudyCache;

    public PatientStudyListClusterStrategy(IPacsStudyCache pacsStudyCache)
    {
      this.pacsStudyCache = pacsStudyCache;
    }

    /// <summary>
    /// Returns one PatientStudyList per accepted XML list, in document order. With
    /// allowDuplicatePatients false, a list whose first study has a patient ID already seen
    /// (matched through PatientHashCodeProvider) is dropped; with true, every list with a
    /// consistent patient is kept.
    /// </summary>
    public ArrayList GetPatientStudyLists(XContainer patientXml, bool allowDuplicatePatients)
    {
      ArrayList returnList = new ArrayList();

      PatientComparer comparer = new PatientComparer();
      Hashtable duplicatePatient = new Hashtable(new PatientHashCodeProvider());

      var patientStudyLists = patientXml.Descendants("PATIENT_STUDY_LIST");

      Hashtable pacsStudies = GetPacsStudies(patientXml);

      // loop thru patients
      foreach (XElement thePatientStudyList in patientStudyLists)
      {
        PatientStudyList patientStudyList = new PatientStudyList();

        var theStudies = from study in thePatientStudyList.Descendants("PACS_STUDY")
                         select (string)study.Attribute("study_uid");

        // Dig up or create PacsStudy objects for the studies in this study list
        foreach (var studyUid in theStudies)
        {
          // Hashtable returns null for an absent key, so a UID that the cache did not return is
          // logged and skipped rather than failing the whole list.
          PacsStudy currentStudy = pacsStudies[studyUid] as PacsStudy;
          if (currentStudy == null)
          {
            log.DebugFormat("{0}Current study is null: {1}", "GetPatientStudyLists: ", studyUid);
            continue;
          }
          
          currentStudy.WorkflowSource = WorkflowSources.Pacs;

          // This check stops a UID listed twice in one study list from adding the same study a
          // second time.
          if (!patientStudyList.StudyList.Contains(currentStudy))
          {
            patientStudyList.StudyList.Add(currentStudy);
          }
        }

        // Get first PacsStudy of the list.
        PacsStudy firstStudy = patientStudyList.StudyList.Count > 0 ? patientStudyList.StudyList[0] : null;

        // A list in which no study resolved has no patient to build from, so it is skipped and not
        // recorded as seen.
        if (firstStudy == null)
          continue;

        // Generate Patient object from first study in list.
        // Check for duplicate patients
        bool validPatient = allowDuplicatePatients || !duplicatePatient.ContainsKey(firstStudy.PatientId);
        // Loop thru all studies in the study list to see
        // if a study with a different patient is present.
        if (validPatient)
        {
          // See if any of the studies in the list do not
          // have the same patientdata as the first study.
          foreach (PacsStudy study in patientStudyList.StudyList)
          {
            // A single study whose patient ID compares unequal to the first one invalidates the
            // whole list; for example, studies for IDs A and B in one list produce no entry at
            // all.
            if (comparer.Compare(study.PatientId, firstStudy.PatientId) != 0)
            {
              validPatient = false;
              break;
            }
          }
        }

        if (!validPatient)
          continue;

        var patient = new ZenlaDex.Framework.Patient()
          {
            PatientId = firstStudy.PatientId,
            PatientName = firstStudy.PatientName
          };

        patientStudyList.ThisPatient = patient;

        // Get the snapshot.
        var snapshot = thePatientStudyList.Descendants("SNAPSHOT");

        // Only the first ROOT element under the list's SNAPSHOT descendants is kept, serialized
        // without indentation; with no SNAPSHOT or ROOT, CurrentSnapshot is left unset.
        if (snapshot.Any())
        {
          var rootSnaphot = snapshot.Descendants("ROOT");
          if (rootSnaphot.Any())
          {
            patientStudyList.CurrentSnapshot = rootSnaphot.First().ToString(SaveOptions.DisableFormatting);
          }
        }

        if (!returnList.Contains(patientStudyList))
        {
          returnList.Add(patientStudyList);
        }

        // The patient is recorded only after the list is accepted, so a rejected mixed-patient
        // list does not block a later list for the same patient.
        duplicatePatient[patient.PatientId] = 0;
      }

      duplicatePatient.Clear();

      return returnList;
    }

    private Hashtable GetPacsStudies(XContainer pacsStudies)
    {
      Hashtable hashTable = new Hashtable();

      // The nested from yields one row per PATIENT_IDENTIFIER inside a study. A study with two
      // identifiers gives two rows with the same UID, and a study with none gives no row and is
      // never requested from the cache.
      var thePacsStudies = from study in pacsStudies.Descendants("PACS_STUDY")
                              from identifier in study.Descendants("PATIENT_IDENTIFIER")

                              select new
                              {
                                // Convert.ToInt32 in Ordinal below turns a missing study_ordinal
                                // (a null string) into 0 and throws FormatException on non-numeric
                                // text.
                                StudyRef = (string)study.Attribute("study_ref"),
                                Cluster = (string)study.Attribute("cluster_id"),
                                StudyUid = (string)study.Attribute("study_uid"),
                                Ordinal = Convert.ToInt32((string)study.Attribute("study_ordinal")),
                                PatientId = (string)identifier.Attribute("patient_id"),
                                GlobalPatientId = (string)identifier.Attribute("global_patient_id")
                              };

      if (!thePacsStudies.Any())
      {
        return hashTable;
      }

      // gsidArray and ordinalArray are built from the same rows in the same order, so index i
      // links each requested id to its XML ordinal.
      GlobalStudyId[] gsidArray = thePacsStudies.Select(gsid => new GlobalStudyId() { StudyUid = gsid.StudyUid }).ToArray();

      int[] ordinalArray = thePacsStudies.Select(o => o.Ordinal).ToArray();

      var pacsStudyList = pacsStudyCache.GetPacsStudies(gsidArray, PacsStudy.StudyQueryAttributes);

      foreach (PacsStudy thePacsStudy in pacsStudyList)
      {
        // The first row whose id equals the returned study's GlobalStudyId supplies the ordinal. A
        // returned study with no matching row keeps its ordinal but is still stored.
        for(int i = 0; i < thePacsStudies.Count(); i++) // Find the matching study in the xml list to take over its ordinal
        {
          if (gsidArray[i].Equals(thePacsStudy.GlobalStudyId))
          {
            thePacsStudy.Ordinal = ordinalArray[i];
            break;
          }
        }
        // The table is keyed by UID only, so a later study with the same UID overwrites an earlier
        // one.
        hashTable[thePacsStudy.GlobalStudyId.StudyUid] = thePacsStudy;
      }

      return hashTable;
    }
  }
}

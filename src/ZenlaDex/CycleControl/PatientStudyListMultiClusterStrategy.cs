/*
 * Turns an XML list of Study elements into PatientStudyList objects. Each Study's Uid attribute is
 * looked up in the injected PACS study cache. The studies found are either grouped by PatientId or
 * kept one per list. In each list the first study supplies the patient identity and picks the
 * matching Study element, whose ROOT child, if any, becomes the unformatted current snapshot.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using System.Xml.Linq;

// Patient: the framework patient of PatientStudyList.ThisPatient (ZenlaDex.Clinical.Data has one too).
using Patient = ZenlaDex.Framework.Patient;

namespace ZenlaDex.CycleControl
{
    public class PatientStudyListMultiClusterStrategy : IPatientStudyListStrategy {

        /// <summary>
        /// Source of PacsStudy records for the Uids read from the XML; it is set once, by the
        /// constructor.
        /// </summary>
        readonly IPacsStudyCache pacsStudyCache;

        public PatientStudyListMultiClusterStrategy(IPacsStudyCache pacsStudyCache)
        {
            this.pacsStudyCache = pacsStudyCache;
        }

        public ArrayList GetPatientStudyLists(XContainer patientXml, bool allowDuplicatePatients) {

            var studiesFromPatientXml = patientXml.Descendants("Study").
                                    Select(study => new GlobalStudyId{StudyUid = (string)study.Attribute("Uid")}).ToArray();

            var pacsStudies = pacsStudyCache.GetPacsStudies(studiesFromPatientXml, PacsStudy.StudyQueryAttributes);

            // Only entries that are PacsStudy instances are kept; anything else the cache returns
            // is dropped here.
            var cachedStudies = pacsStudies.OfType<PacsStudy>();
            List<List<PacsStudy>> patients;
            // When true, studies sharing a PatientId go into one list, with groups in order of
            // first appearance. When false, every study gets a list of its own, so a patient with
            // three studies yields three PatientStudyList objects.
            if (allowDuplicatePatients)
            {
                var groupedByPatient = from study in cachedStudies
                                       group study by study.PatientId
                                           into
                                               groupedStudy
                                       select groupedStudy.ToList();

                patients = groupedByPatient.Select(
                    groupedStudy => groupedStudy.ToList()).ToList();
            }
            else
            {
                patients = 
                    cachedStudies.Select(groupedStudy => new List<PacsStudy> { groupedStudy }).ToList();
            }

            var pacsPatients = new ArrayList();

            foreach (var pacsStudy in patients)
            {
                if (pacsStudy.Count() > 0)
                {
                    // The first study decides both the Uid used to find the snapshot and the
                    // patient name and ID shown for the whole list.
                    var currentStudy = new {StudyUid = pacsStudy.FirstOrDefault().GlobalStudyId.StudyUid, PatientName = pacsStudy.FirstOrDefault().PatientName, PatientId = pacsStudy.FirstOrDefault().PatientId};
                    // Takes the first Study element in document order whose Uid matches. If none
                    // matches, or that element has no ROOT child, the result is null and
                    // CurrentSnapshot becomes an empty string.
                    var pacsHangingProtocol =
                        (from snapshot in patientXml.Descendants("Study")
                         where currentStudy.StudyUid == (string) snapshot.Attribute("Uid")
                         select snapshot).Select(snapshot => snapshot.Element("ROOT")).FirstOrDefault();

                    var patientStudyList = new PatientStudyList
                                               {
                                                   ThisPatient = new Patient()
                                                                 {
                                                                     PatientId = currentStudy.PatientId, 
                                                                     PatientName = currentStudy.PatientName
                                                                 },
                                                   CurrentSnapshot = pacsHangingProtocol != null ? pacsHangingProtocol.ToString(SaveOptions.DisableFormatting) : string.Empty
                                               };
                    pacsStudy.ToList().ForEach(patientStudyList.StudyList.Add);
                    pacsPatients.Add(patientStudyList);
                }
            }
            return pacsPatients;
        }
    }
}

// Stand-in for the application server's study operations service (StudyOpsService.asmx), the operations of the
// client's proxy StudyOpsWebService that the list area calls on the studies of data/studies.xml: claim and
// unclaim (the reading physician), priority, the study's locations, delete with its reason (kept in
// data/audit.xml), merge, fix-up, split and segment (QC: objects moved between studies, those it cannot copy) and
// routing. The server keeps each change.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class StudyOpsServiceHandler
	{
		/// <summary>
		/// Sets the reading physician of the studies (claim), or clears it (unclaim: an empty name).
		/// </summary>
		public bool BulkUpdatePhysician(GlobalStudyId[] bulkStudies, string radiologistName)
		{
			return Update(bulkStudies, "study.name_of_physicians_reading_study", string.IsNullOrEmpty(radiologistName) ? null : radiologistName) == bulkStudies.Length;
		}

		/// <summary>
		/// Sets the priority of the studies as the client reads it (HIGH, SLA, MED, LOW); the number of studies changed.
		/// </summary>
		public int UpdateStudyPriority(GlobalStudyId[] gsids, StudyPriority priority)
		{
			return Update(gsids, "study.study_priority_id", priority.ToString().ToUpperInvariant());
		}

		/// <summary>
		/// Where the study is: every study of the stand-in is on the server itself (L); none for an unknown study.
		/// </summary>
		public char[] GetStudyLocations(GlobalStudyId studyId)
		{
			lock (data.SyncRoot)
				return Studies(new[] { studyId }).Any() ? new[] { 'L' } : new char[0];
		}

		/// <summary>
		/// Deletes the study, keeping the reason in the audit trail; false for an unknown study or no reason.
		/// </summary>
		public bool DeleteStudy(GlobalStudyId studyToDelete, string auditMessage)
		{
			lock (data.SyncRoot)
			{
				XElement study = Studies(new[] { studyToDelete }).FirstOrDefault();
				if (study == null || string.IsNullOrEmpty(auditMessage))
					return false;
				study.Remove();
				data["audit"].Root.Add(new XElement("DeleteStudy", new XAttribute("StudyRef", (string)study.Attribute("StudyRef")), new XAttribute("User", LoginServiceHandler.UserOfRequest(login)), new XAttribute("Reason", auditMessage)));
				data.Save("studies");
				data.Save("audit");
				return true;
			}
		}

		/// <summary>
		/// Merges the studies into the one kept (its id answers): the others, their images now the kept study's, go.
		/// </summary>
		public GlobalStudyId MergeStudies(GlobalStudyId[] studiesToMerge, GlobalStudyId studyForOverwrite)
		{
			lock (data.SyncRoot)
			{
				XElement kept = Studies(new[] { studyForOverwrite }).FirstOrDefault();
				if (kept == null)
					return null;
				foreach (XElement merged in Studies(studiesToMerge).Where(s => s != kept).ToList())
				{
					kept.Add(merged.Elements("Object"));
					merged.Remove();
				}
				CountImages(kept);
				data.Save("studies");
				return studyForOverwrite;
			}
		}

		/// <summary>
		/// Gives the study the patient and order of the fix-up (patient id and name, accession number): the patient's data
		/// (global id, birth date, sex...) are those of the patient's other studies the server holds, the RIS keys
		/// (RisStudyKey, RisOrderKey, RisPatientKey) those of the order's own study.
		/// </summary>
		public FixUpStudyStatus FixUpStudy(GlobalStudyId studyID, FixUpStudyParams fixupParams)
		{
			lock (data.SyncRoot)
			{
				XElement study = Studies(new[] { studyID }).FirstOrDefault();
				if (study == null)
					return FixUpStudyStatus.Failed;
				foreach (XAttribute a in data["studies"].Root.Elements("Study").Where(s => s != study && (string)s.Attribute("patient.patient_id") == fixupParams.PatientID).Take(1)
					.Attributes().Where(a => a.Name.LocalName.StartsWith("patient.")))
					study.SetAttributeValue(a.Name, a.Value);
				study.SetAttributeValue("patient.patient_id", fixupParams.PatientID);
				study.SetAttributeValue("patient.patient_name", fixupParams.PatientName);
				study.SetAttributeValue("study.accession_number", fixupParams.AccessionNumber);
				XElement order = data["studies"].Root.Elements("Study").FirstOrDefault(s => s != study && (string)s.Attribute("study.accession_number") == fixupParams.AccessionNumber);
				if (order != null)
				{
					study.Attributes().Where(a => a.Name.LocalName.StartsWith("Ris")).Remove();
					study.Add(order.Attributes().Where(a => a.Name.LocalName.StartsWith("Ris")).Select(a => new XAttribute(a)));
				}
				data.Save("studies");
				return FixUpStudyStatus.Success;
			}
		}

		/// <summary>
		/// The AE title of the RIS (data/ris.xml) whose orders a fix-up, split or segment of the study searches; null for an unknown study.
		/// </summary>
		public string GetHisAeTitle(GlobalStudyId gsid)
		{
			lock (data.SyncRoot)
				return Studies(new[] { gsid }).Any() ? (string)data["ris"].Root.Attribute("AeTitle") : null;
		}

		/// <summary>
		/// The objects of the study the viewer cannot show (its Object elements marked Displayable="N").
		/// </summary>
		public NonDisplayableObjectElement[] GetNonDisplayableObjects(GlobalStudyId gsid)
		{
			lock (data.SyncRoot)
				return Studies(new[] { gsid }).Elements("Object").Where(o => (string)o.Attribute("Displayable") == "N")
					.Select(o => new NonDisplayableObjectElement { ObjectRef = (long)o.Attribute("ObjectRef"), SopClassUid = (string)o.Attribute("SopClassUid"), UidTitle = (string)o.Attribute("Title") }).ToArray();
		}

		/// <summary>
		/// The objects of the study a split or segment cannot copy (its Object elements marked Cloneable="N").
		/// </summary>
		public List<NonDisplayableObjectElement> GetUncloneableObjects(GlobalStudyId gsid)
		{
			lock (data.SyncRoot)
				return Studies(new[] { gsid }).Elements("Object").Where(o => (string)o.Attribute("Cloneable") == "N")
					.Select(o => new NonDisplayableObjectElement { ObjectRef = (long)o.Attribute("ObjectRef"), SopClassUid = (string)o.Attribute("SopClassUid"), UidTitle = (string)o.Attribute("Title") }).ToList();
		}

		/// <summary>
		/// Moves the chosen objects of the study into the study of the request (as SplitSegment).
		/// </summary>
		public FixUpStudyStatus SplitStudy(GlobalStudyId studyID, SegmentSplitStudy newStudy)
		{
			return SplitSegment(studyID, new[] { newStudy });
		}

		/// <summary>
		/// Moves the chosen objects of the study into a new study the server makes (a new UID) for the request's patient:
		/// the source study's attributes but its order's, with the request's patient (id, name, birth date, sex),
		/// accession number, description, referring physician, specialty and body part where it gives them. Failed,
		/// nothing moved, for an unknown study or object, or no object.
		/// </summary>
		public FixUpStudyStatus SplitStudyNoOrder(GlobalStudyId studyID, SegmentSplitStudyNoOrder newStudy)
		{
			lock (data.SyncRoot)
			{
				XElement source = Studies(new[] { studyID }).FirstOrDefault();
				if (source == null || newStudy == null || newStudy.ObjectRefs == null || newStudy.ObjectRefs.Length == 0)
					return FixUpStudyStatus.Failed;
				List<XElement> objects = newStudy.ObjectRefs.Select(o => source.Elements("Object").FirstOrDefault(e => (long)e.Attribute("ObjectRef") == o)).ToList();
				if (objects.Contains(null))
					return FixUpStudyStatus.Failed;
				string uid = "2.25." + new BigInteger(Guid.NewGuid().ToByteArray().Concat(new byte[1]).ToArray());
				XElement destination = new XElement("Study", source.Attributes().Where(a => !a.Name.LocalName.StartsWith("Ris")));
				destination.SetAttributeValue("StudyRef", data["studies"].Root.Elements("Study").Max(s => (long)s.Attribute("StudyRef")) + 1);
				var values = new Dictionary<string, string>
				{
					{ "study.study_instance_uid", uid }, { "study.study_uid", uid },
					{ "patient.patient_id", newStudy.PatientId }, { "patient.patient_name", newStudy.PatientName },
					{ "patient.patient_birth_date", newStudy.DateOfBirth }, { "patient.patient_sex", newStudy.Gender },
					{ "study.accession_number", newStudy.AccessionNumber }, { "study.study_description", newStudy.StudyDescription },
					{ "study.referring_physician_name", newStudy.ReferringPhysician }, { "study.specialty", newStudy.Speciality },
					{ "study.body_part", newStudy.BodyPart }
				};
				foreach (var value in values.Where(v => v.Value != null))
					destination.SetAttributeValue(value.Key, value.Value);
				data["studies"].Root.Add(destination);
				MoveObjects(objects, source, destination);
				data.Save("studies");
				return FixUpStudyStatus.Success;
			}
		}

		/// <summary>
		/// Moves each request's objects out of the study into the request's study: one the server holds (by its UID) or,
		/// for an order without a study yet, a new study of the source's patient with the order's accession number.
		/// Failed, nothing moved, for an unknown study or object, or a request into the study itself.
		/// </summary>
		public FixUpStudyStatus SplitSegment(GlobalStudyId studyID, SegmentSplitStudy[] newStudies)
		{
			lock (data.SyncRoot)
			{
				XElement source = Studies(new[] { studyID }).FirstOrDefault();
				if (source == null || newStudies == null || newStudies.Length == 0)
					return FixUpStudyStatus.Failed;
				var objects = newStudies.Select(r => (r.ObjectRefs ?? new long[0]).Select(o => source.Elements("Object").FirstOrDefault(e => (long)e.Attribute("ObjectRef") == o)).ToList()).ToList();
				if (objects.Any(list => list.Count == 0 || list.Contains(null)) || newStudies.Any(r => r.StudyUID == (string)source.Attribute("study.study_instance_uid")))
					return FixUpStudyStatus.Failed;
				for (int i = 0; i < newStudies.Length; i++)
				{
					XElement destination = data["studies"].Root.Elements("Study").FirstOrDefault(s => (string)s.Attribute("study.study_instance_uid") == newStudies[i].StudyUID);
					if (destination == null)
					{
						destination = new XElement("Study", source.Attributes());
						destination.SetAttributeValue("StudyRef", data["studies"].Root.Elements("Study").Max(s => (long)s.Attribute("StudyRef")) + 1);
						destination.SetAttributeValue("study.study_instance_uid", newStudies[i].StudyUID);
						destination.SetAttributeValue("study.study_uid", newStudies[i].StudyUID);
						destination.SetAttributeValue("study.accession_number", newStudies[i].AccessionNumber);
						data["studies"].Root.Add(destination);
					}
					MoveObjects(objects[i], source, destination);
				}
				data.Save("studies");
				return FixUpStudyStatus.Success;
			}
		}

		/// <summary>
		/// Sends the (altered) study on to the site's destinations: kept in the audit trail; false for an unknown study.
		/// </summary>
		public bool RouteStudy(string studyUID)
		{
			lock (data.SyncRoot)
			{
				if (!data["studies"].Root.Elements("Study").Any(s => (string)s.Attribute("study.study_instance_uid") == studyUID))
					return false;
				data["audit"].Root.Add(new XElement("RouteStudy", new XAttribute("StudyUid", studyUID), new XAttribute("User", LoginServiceHandler.UserOfRequest(login))));
				data.Save("audit");
				return true;
			}
		}

		/// <summary>
		/// Moves the objects out of the source study into the destination; both counts follow.
		/// </summary>
		private static void MoveObjects(IEnumerable<XElement> objects, XElement source, XElement destination)
		{
			foreach (XElement o in objects)
			{
				o.Remove();
				destination.Add(o);
			}
			CountImages(destination);
			CountImages(source);
		}

		/// <summary>
		/// The study's image count (study.num_images) follows its objects.
		/// </summary>
		internal static void CountImages(XElement study)
		{
			study.SetAttributeValue("study.num_images", ImagesOf(study));
		}

		/// <summary>
		/// The study's image count: the number of its objects (none: 0).
		/// </summary>
		internal static int ImagesOf(XElement study)
		{
			return study.Elements("Object").Count();
		}

		private int Update(GlobalStudyId[] studyIds, string attribute, string value)
		{
			lock (data.SyncRoot)
			{
				List<XElement> studies = Studies(studyIds).ToList();
				foreach (XElement study in studies)
					study.SetAttributeValue(attribute, value);
				data.Save("studies");
				return studies.Count;
			}
		}

		private IEnumerable<XElement> Studies(GlobalStudyId[] studyIds)
		{
			return data["studies"].Root.Elements("Study").Where(s => studyIds.Any(id => id != null && (long)s.Attribute("StudyRef") == id.StudyRef));
		}
	}
}

// Stand-in for the application server's study operations service (StudyOpsService.asmx), the operations of the
// client's proxy StudyOpsWebService that the export jobs call: sending a study, series or object to a
// destination (transmit) and sending a study to a disc burning station (remote burn). The server takes each
// request and answers that it is under way; the requests are kept, in order, for whoever hosts the server, and queued
// as send jobs (data/jobs.xml). A study opened from the archive is retrieved into the cache (a retrieve job); one opened
// with the image compression Web is prepared for the web viewer (a send job).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class StudyOpsServiceHandler
	{
		/// <summary>
		/// One request to send DICOM objects to a destination.
		/// </summary>
		public class Transmission
		{
			public string StudyUid;
			public long SeriesRef = -1;
			public long ObjectRef = -1;
			public string Destination;
			public int Priority;
			/// <summary>
			/// The media parameters of a remote burn (null for a plain transmit).
			/// </summary>
			public string MediaParameters;
		}

		private readonly DataStore data;
		private readonly LoginServiceHandler login;

		public List<Transmission> Transmissions { get; private set; }

		/// <param name="login">Who holds the caller's ticket (the user named in a send job and the audit trail); without it, the caller's credentials.</param>
		public StudyOpsServiceHandler(DataStore data, LoginServiceHandler login = null)
		{
			this.data = data;
			this.login = login;
			Transmissions = new List<Transmission>();
		}

		public bool TransmitStudy(GlobalStudyId studyId, string destinationAETitle, int priority)
		{
			return Take(new Transmission { StudyUid = studyId.StudyUid, Destination = destinationAETitle, Priority = priority });
		}

		public bool TransmitStudyForMediaExport(GlobalStudyId studyId, string destinationAETitle, int priority, string mediaParam)
		{
			return Take(new Transmission { StudyUid = studyId.StudyUid, Destination = destinationAETitle, Priority = priority, MediaParameters = mediaParam });
		}

		public bool TransmitSeries(GlobalStudyId studyId, long seriesRef, string destinationAETitle, int priority)
		{
			return Take(new Transmission { StudyUid = studyId.StudyUid, SeriesRef = seriesRef, Destination = destinationAETitle, Priority = priority });
		}

		public bool TransmitObject(GlobalStudyId studyId, long objectRef, long kosdRef, string destinationAETitle, int priority)
		{
			return Take(new Transmission { StudyUid = studyId.StudyUid, ObjectRef = objectRef, Destination = destinationAETitle, Priority = priority });
		}

		/// <summary>
		/// Keeps the request and queues it as a new send job of the study's patient (data/jobs.xml, the job monitor's).
		/// </summary>
		private bool Take(Transmission transmission)
		{
			lock (Transmissions)
				Transmissions.Add(transmission);
			lock (data.SyncRoot)
				Queue(Study(transmission.StudyUid), "SEND", "PACS", transmission.Destination, transmission.Priority);
			return true;
		}

		/// <summary>
		/// Retrieves each study from the archive into the cache: a retrieve job of the study's patient is queued, the
		/// study's best location becomes fully cached (4), and each request comes back with its job's ref.
		/// </summary>
		public List<StudyRetrieveData> RetrieveStudies(List<StudyRetrieveData> studyRetrieveData)
		{
			lock (data.SyncRoot)
			{
				foreach (StudyRetrieveData retrieve in studyRetrieveData)
				{
					XElement study = Study(retrieve.StudyId.StudyUid);
					retrieve.JobRef = Queue(study, "RETRIEVE", "ARCHIVE", "PACS", retrieve.Priority);
					if (study != null)
						study.SetAttributeValue("study_location.best_location", (int)StudyLocation.FullyCached);
				}
				data.Save("studies");
			}
			return studyRetrieveData;
		}

		/// <summary>
		/// Prepares each study for the web viewer: a send job of the study's patient to the destination the client names is
		/// queued, the study's best location becomes fully cached and fully web (27), and each request comes back prepared.
		/// </summary>
		public StudyPrepareData[] PrepareStudies(StudyPrepareData[] studyPrepareData)
		{
			lock (data.SyncRoot)
			{
				foreach (StudyPrepareData prepare in studyPrepareData)
				{
					XElement study = Study(prepare.StudyId.StudyUid);
					if (study == null)
						continue;
					Queue(study, "SEND", "PACS", prepare.DestinationAETitle, prepare.Priority);
					study.SetAttributeValue("study_location.best_location", (int)StudyLocation.FullyCachedFullyWeb);
					prepare.Prepared = true;
				}
				data.Save("studies");
			}
			return studyPrepareData;
		}

		/// <summary>
		/// The study of the uid in data/studies.xml, or null.
		/// </summary>
		private XElement Study(string studyUid)
		{
			return data["studies"].Root.Elements("Study").FirstOrDefault(s => (string)s.Attribute("study.study_uid") == studyUid);
		}

		/// <summary>
		/// Queues a new job of the study's patient for the calling user, named as the login named the user; gives its ref.
		/// </summary>
		private int Queue(XElement study, string type, string source, string destination, int priority)
		{
			XElement jobs = data["jobs"].Root;
			int jobRef = jobs.Elements("Job").Select(j => (int)j.Attribute("job_ref")).DefaultIfEmpty(0).Max() + 1;
			jobs.Add(new XElement("Job", new XAttribute("job_ref", jobRef),
				new XAttribute("status", "NEW"), new XAttribute("type", type), new XAttribute("user", (login == null ? null : login.NameOfTicket(RequestContext.Current.Ticket)) ?? RequestContext.Current.UserName ?? ""), new XAttribute("identifier", study == null ? "" : (string)study.Attribute("patient.patient_name")),
				new XAttribute("source", source), new XAttribute("destination", destination), new XAttribute("priority", priority)));
			data.Save("jobs");
			return jobRef;
		}
	}
}

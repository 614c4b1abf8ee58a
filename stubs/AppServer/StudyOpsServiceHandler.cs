// Stand-in for the application server's study operations service (StudyOpsService.asmx), the operations of the
// client's proxy StudyOpsWebService (014) that the export jobs call: sending a study, series or object to a
// destination (transmit) and sending a study to a disc burning station (remote burn). The server takes each
// request and answers that it is under way; the requests are kept, in order, for whoever hosts the server, and queued
// as send jobs (data/jobs.xml).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;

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
		/// Keeps the request and queues it as a new send job of the study's patient for the calling user, named as the login named the user (data/jobs.xml, the job monitor's).
		/// </summary>
		private bool Take(Transmission transmission)
		{
			lock (Transmissions)
				Transmissions.Add(transmission);
			lock (data.SyncRoot)
			{
				XElement jobs = data["jobs"].Root;
				XElement study = data["studies"].Root.Elements("Study").FirstOrDefault(s => (string)s.Attribute("study.study_uid") == transmission.StudyUid);
				jobs.Add(new XElement("Job", new XAttribute("job_ref", jobs.Elements("Job").Select(j => (int)j.Attribute("job_ref")).DefaultIfEmpty(0).Max() + 1),
					new XAttribute("status", "NEW"), new XAttribute("type", "SEND"), new XAttribute("user", (login == null ? null : login.NameOfTicket(RequestContext.Current.Ticket)) ?? RequestContext.Current.UserName ?? ""), new XAttribute("identifier", study == null ? "" : (string)study.Attribute("patient.patient_name")),
					new XAttribute("source", "PACS"), new XAttribute("destination", transmission.Destination), new XAttribute("priority", transmission.Priority)));
				data.Save("jobs");
			}
			return true;
		}
	}
}

// Stand-in for the application server's study info service (StudyInfoService.asmx), the operations of the
// client's proxy EnterpriseStudyInfoService that the text area calls: the study information of a
// study of data/studies.xml (by its study instance UID), and the study comments (PACS study comments) of
// data/studycomments.xml, which the server keeps: add, edit and delete answer the study's comments. A PACS
// status change is kept in data/studies.xml. A study's procedure protocol is its Protocol there.
using System;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;

namespace AppServer
{
	public partial class StudyInfoServiceHandler
	{
		private readonly DataStore data;

		public StudyInfoServiceHandler(DataStore data)
		{
			this.data = data;
		}

		public StudyInfo GetStudy(IdType studyId)
		{
			return StudyOf(studyId);
		}

		/// <summary>
		/// The study with its comments (the client asks for parts; the study's information is small).
		/// </summary>
		public StudyInfo GetStudyPartially(IdType studyId, StudyProperty[] requestedProperties)
		{
			return StudyOf(studyId);
		}

		/// <summary>
		/// Keeps the study's new PACS status (the messaging server tells the clients, see StudyMessages).
		/// </summary>
		public void UpdatePacsStudyStatus(StudyInfo study)
		{
			lock (data.SyncRoot)
			{
				data["studies"].Root.Elements("Study").Single(s => (string)s.Attribute("study.study_instance_uid") == UidOf(study))
					.SetAttributeValue("study.status", PACSStudyStatusElement.GetElement(study.PacsStatus).DatabaseValue);
				data.Save("studies");
			}
		}

		/// <summary>
		/// The RIS, where data/ris.xml says one is connected (Connected="Y"): its studies have reports, dictations and
		/// sign-off; with its work list service too where it says WorkListService="Y" (the create dialog's sign-off
		/// lists); else no answer (the client cannot tell, as with a server that has no such operation).
		/// </summary>
		public ApplicationServiceType[] GetAccessedApplicationServices()
		{
			lock (data.SyncRoot)
			{
				XElement ris = data["ris"].Root;
				if ((string)ris.Attribute("Connected") != "Y")
					return null;
				return (string)ris.Attribute("WorkListService") == "Y" ? new[] { ApplicationServiceType.QuadratClinical, ApplicationServiceType.DalmeTro } : new[] { ApplicationServiceType.QuadratClinical };
			}
		}

		public Comment[] AddPacsStudyComment(StudyInfo study, Comment newComment)
		{
			lock (data.SyncRoot)
			{
				XElement root = data["studycomments"].Root;
				int id = root.Elements("Comment").Select(c => (int)c.Attribute("Id")).DefaultIfEmpty(0).Max() + 1;
				var comment = new XElement("Comment", new XAttribute("StudyUid", UidOf(study)), new XAttribute("Id", id));
				Fill(comment, newComment);
				root.Add(comment);
				data.Save("studycomments");
			}
			return CommentsOf(UidOf(study));
		}

		public Comment[] EditPacsStudyComment(StudyInfo study, Comment comment)
		{
			lock (data.SyncRoot)
			{
				XElement kept = Find(study, comment);
				if (kept == null)
					throw new ArgumentException("No such comment: " + comment.Id);
				Fill(kept, comment);
				data.Save("studycomments");
			}
			return CommentsOf(UidOf(study));
		}

		public Comment[] DeletePacsStudyComment(StudyInfo study, Comment comment)
		{
			lock (data.SyncRoot)
			{
				XElement kept = Find(study, comment);
				if (kept == null)
					throw new ArgumentException("No such comment: " + comment.Id);
				kept.Remove();
				data.Save("studycomments");
			}
			return CommentsOf(UidOf(study));
		}

		private XElement Find(StudyInfo study, Comment comment)
		{
			return data["studycomments"].Root.Elements("Comment")
				.FirstOrDefault(c => (string)c.Attribute("StudyUid") == UidOf(study) && (string)c.Attribute("Id") == comment.Id);
		}

		private static void Fill(XElement kept, Comment comment)
		{
			kept.SetAttributeValue("Author", comment.Author);
			kept.SetAttributeValue("AuthorRole", comment.AuthorRole);
			kept.SetAttributeValue("ChangeDate", DateTime.Now);
			kept.SetAttributeValue("IsPrivate", comment.IsPrivate);
			kept.SetAttributeValue("SopInstanceUid", comment.SopInstanceUid);
			kept.SetAttributeValue("Format", comment.Format);
			kept.Value = comment.Text ?? "";
		}

		private static string UidOf(StudyInfo study)
		{
			return study.GlobalStudyId != null && !string.IsNullOrEmpty(study.GlobalStudyId.StudyUid) ? study.GlobalStudyId.StudyUid : study.ID.IdText;
		}

		private Comment[] CommentsOf(string studyUid)
		{
			lock (data.SyncRoot)
				return data["studycomments"].Root.Elements("Comment").Where(c => (string)c.Attribute("StudyUid") == studyUid)
					.Select(c => new Comment
					{
						Id = (string)c.Attribute("Id"),
						Text = c.Value,
						Author = (string)c.Attribute("Author"),
						AuthorRole = (string)c.Attribute("AuthorRole"),
						ChangeDate = (DateTime)c.Attribute("ChangeDate"),
						ChangeDateSpecified = true,
						IsPrivate = (bool?)c.Attribute("IsPrivate") ?? false,
						SopInstanceUid = (string)c.Attribute("SopInstanceUid"),
						Format = (string)c.Attribute("Format") == "Voice" ? CommentFormat.Voice : CommentFormat.Text
					}).ToArray();
		}

		private StudyInfo StudyOf(IdType studyId)
		{
			XElement study;
			lock (data.SyncRoot)
				study = data["studies"].Root.Elements("Study").FirstOrDefault(s => (string)s.Attribute("study.study_instance_uid") == studyId.IdText);
			if (study == null)
				return null;
			string uid = (string)study.Attribute("study.study_instance_uid");
			return new StudyInfo
			{
				ID = new IdType { IdText = uid, IdDomain = studyId.IdDomain },
				GlobalStudyId = new GlobalStudyId { StudyRef = (long)study.Attribute("StudyRef"), StudyUid = uid, ClusterId = "1", Capability = WorkListServiceHandler.StudyCapability() },
				BodyPart = (string)study.Attribute("study.body_part"),
				ModalityPerformed = (string)study.Attribute("study.modality"),
				PacsStatus = PACSStudyStatusElement.GetElement((string)study.Attribute("study.status")).Status,
				PacsStatusSpecified = true,
				StudyDescription = (string)study.Attribute("study.study_description"),
				StudyDate = DateTime.ParseExact((string)study.Attribute("study.study_date"), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture),
				StudyDateSpecified = true,
				StudyTime = DateTime.ParseExact((string)study.Attribute("study.study_time"), "HHmmss", System.Globalization.CultureInfo.InvariantCulture),
				StudyTimeSpecified = true,
				NrOfImages = StudyOpsServiceHandler.ImagesOf(study),
				NrOfImagesSpecified = true,
				Keywords = ((string)study.Attribute("Keywords"))?.Split(';'),
				Order = OrderInfoServiceHandler.OrderOf(study),
				Identifiers = OrderInfoServiceHandler.RisKey(study, "RisStudyKey"),
				InstitutionalDepartment = new Department { Code = (string)study.Attribute("Department") },
				PacsStudyComments = CommentsOf(uid),
				ProcedureProtocol = study.Elements("Protocol").Select(p => new ProcedureProtocol { Key = (int)p.Attribute("Key"), Text = (string)p.Attribute("Text"), Remark = (string)p.Attribute("Remark"),
					Status = (string)p.Attribute("Status"), ChangedBy = (string)p.Attribute("ChangedBy"), ChangeDate = (DateTime)p.Attribute("ChangeDate") }).FirstOrDefault(),
				ProcedureProtocolDefinition = study.Elements("Protocol").Select(p => new ProcedureProtocolDefinition { Code = (string)p.Attribute("Code"), Name = (string)p.Attribute("Name") }).FirstOrDefault()
			};
		}
	}
}

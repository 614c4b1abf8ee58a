// Stand-in application server: the messages its study data changes cause. Whenever a handler changes a study of
// data/studies.xml, the messaging server sends every connected client what the client expects for it: a study
// status change (study.status), a priority change (study.study_priority_id) or a claim, the reading physician
// set or cleared (study.name_of_physicians_reading_study), naming the user of the request as its initiator (a status or
// priority change: the user of the request's ticket as the client names its session's user; a status change also
// the request's station), new images arrived (study.num_images, the study's image count, at its location:
// study_location.best_location), the study retrieved from the archive (study_location.best_location changed) or prepared
// for the web viewer (changed to a fully web location).
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.Pacs.Framework;

namespace AppServer
{
	public static class StudyMessages
	{
		/// <summary>
		/// From now on each change of a study attribute in the data is published through the messaging server.
		/// </summary>
		public static void Register(DataStore data, MessagingServer messaging, LoginServiceHandler login)
		{
			XDocument studies = data["studies"];
			studies.Changed += (sender, e) => Publish(messaging, login, sender as XAttribute, false);
			// A removed attribute (a claim released) is told while it still has its study.
			studies.Changing += (sender, e) => Publish(messaging, login, e.ObjectChange == XObjectChange.Remove ? sender as XAttribute : null, true);
		}

		private static void Publish(MessagingServer messaging, LoginServiceHandler login, XAttribute changed, bool removed)
		{
			if (changed == null || changed.Parent == null || changed.Parent.Name != "Study")
				return;
			string value = removed ? "" : changed.Value;
			XElement study = changed.Parent;
			string uid = (string)study.Attribute("study.study_instance_uid");
			RequestContext request = RequestContext.Current;
			string user = request != null && request.UserName != null ? request.UserName : "";
			// Status and priority changes name their initiator as user@domain, as the client names its session's user: a
			// status change by its user id, a priority change by its user name, at the domain the ticket's login went to;
			// without a ticket's login, the credentials.
			string domain = request == null ? null : login.DomainOfTicket(request.Ticket);
			string userAtDomain = user.Length > 0 ? user + "@" + request.Domain : "";
			switch (changed.Name.LocalName)
			{
				case "study.status":
					messaging.Publish(new StudyStatusChangedMessage((long)study.Attribute("StudyRef"), uid, "1", PACSStudyStatusElement.GetElement(value).Status, domain == null ? userAtDomain : login.UserOfTicket(request.Ticket) + "@" + domain, request == null ? "" : request.Station));
					break;
				case "study.study_priority_id":
					messaging.Publish(new StudyPriorityChangedMessage(new[] { uid }, value, domain == null ? userAtDomain : login.NameOfTicket(request.Ticket) + "@" + domain));
					break;
				case "study.name_of_physicians_reading_study":
					messaging.Publish(new StudyBulkUpdateMessage(value, user, "", new[] { uid }));
					break;
				case "study.num_images":
					long images = long.Parse(value);
					messaging.Publish(new NewImagesArrivedMessage((long)study.Attribute("StudyRef"), uid, "1", NewImagesArrivedMessage.SrAndImagesFlagUndefined, images, images, (StudyLocation)((int?)study.Attribute("study_location.best_location") ?? (int)StudyLocation.FullyLocal)));
					break;
				case "study_location.best_location":
					long count = (long?)study.Attribute("study.num_images") ?? 0;
					StudyLocation location = (StudyLocation)int.Parse(value);
					if (location.IsFullyWeb())
						messaging.Publish(new ImagesAvailableForWebMessage((long)study.Attribute("StudyRef"), uid, "1", location));
					else
						messaging.Publish(new StudyRetrievedFromArchiveMessage((long)study.Attribute("StudyRef"), uid, "1", count, count, location));
					break;
			}
		}
	}
}

// Stand-in application server: the messages its study data changes cause. Whenever a handler changes a study of
// data/studies.xml, the messaging server sends every connected client what the client expects for it: a study
// status change (study.status), a priority change (study.study_priority_id) or a claim, the reading physician
// set or cleared (study.name_of_physicians_reading_study), naming the user of the request as its initiator.
using System.Xml.Linq;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.Pacs.Framework;

namespace AppServer
{
	public static class StudyMessages
	{
		/// <summary>
		/// From now on each change of a study attribute in the data is published through the messaging server.
		/// </summary>
		public static void Register(DataStore data, MessagingServer messaging)
		{
			data["studies"].Changed += (sender, e) => Publish(messaging, sender as XAttribute);
		}

		private static void Publish(MessagingServer messaging, XAttribute changed)
		{
			// A removed attribute has no study any more.
			if (changed == null || changed.Parent == null || changed.Parent.Name != "Study")
				return;
			XElement study = changed.Parent;
			string uid = (string)study.Attribute("study.study_instance_uid");
			RequestContext request = RequestContext.Current;
			string user = request != null && request.UserName != null ? request.UserName : "";
			// Status and priority changes name their initiator as user@domain.
			string userAtDomain = user.Length > 0 ? user + "@" + request.Domain : "";
			switch (changed.Name.LocalName)
			{
				case "study.status":
					messaging.Publish(new StudyStatusChangedMessage((long)study.Attribute("StudyRef"), uid, "1", PACSStudyStatusElement.GetElement(changed.Value).Status, userAtDomain, ""));
					break;
				case "study.study_priority_id":
					messaging.Publish(new StudyPriorityChangedMessage(new[] { uid }, changed.Value, userAtDomain));
					break;
				case "study.name_of_physicians_reading_study":
					messaging.Publish(new StudyBulkUpdateMessage(changed.Value, user, "", new[] { uid }));
					break;
			}
		}
	}
}

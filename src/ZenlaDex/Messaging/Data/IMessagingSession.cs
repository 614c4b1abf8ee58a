/*
 * Read view of a messaging session: its id, the distinguished names of profile, station and
 * primary role, a timestamp, and a status that can also be set.
 */
namespace ZenlaDex.Messaging.Data
{
	using System;
	using ZenlaDex.Messaging.Common;

	public interface IMessagingSession
	{
		string Id {
			get;
		}
	
		string ProfileDistinguishedName {
			get;
		}

		string StationDistinguishedName
		{
			get;
		}

		string PrimaryRoleDistinguishedName
		{
			get;
		}

		MessagingStatus Status {
			get;
			set;
		}
		
		DateTime Timestamp {
			get;
		}
	}
}

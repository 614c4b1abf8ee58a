namespace ZenlaDex.Messaging.Common
{
	using System;
	using System.Xml.Serialization;

	[Serializable]
	public enum MessagingStatus
	{
		Available = 0,
		Away = 1,
		Busy = 2,
		EmergencyOnly = 3,
		Offline = 4,

		// States of the messenger UI that no member above means
		InACall = 5,
		Unavailable = 6,
		Locked = 7
	}
}

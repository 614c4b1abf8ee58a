namespace ZenlaDex.Messaging.Common
{
	using System;

	[Serializable]
	public enum MessagingStatus
	{
		Available = 0,
		Away = 1,
		Busy = 2,
		EmergencyOnly = 3,
		Offline = 4
	}
}

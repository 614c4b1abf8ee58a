/*
 * COM enumeration of 22 named values covering every number from 0 to 21 with no gaps; some are
 * written in hex (0x10 to 0x13 are 16 to 19), so check for clashes before adding a member.
 */
namespace Interop.TalkStation
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("77D6B350-F13F-463D-A7B2-2F333B5D0EFE")]
	public enum BtnActionItem : int
	{
		// Fields
		btnActAudioWizard = 0x13,
		btnActBackTab = 0x12,
		btnActChangeOrders = 11,
		btnActCodeReport = 12,
		btnActCorrectReport = 8,
		btnActDeadManCommand = 0x10,
		btnActDeadManDictate = 15,
		btnActDefault = 1,
		btnActExecuteProg = 20,
		btnActExecuteUrl = 21,
		btnActInsertMacro = 7,
		btnActKeyPress = 2,
		btnActListReport = 10,
		btnActMenuItem = 3,
		btnActNewReport = 5,
		btnActNoAction = 0,
		btnActPrintReport = 9,
		btnActSaveReport = 4,
		btnActSignOff = 6,
		btnActTab = 0x11,
		btnActToggleDictation = 13,
		btnActToggleMicrophone = 14
	}
}

using System;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
	// used by the connection to the systemdialog, when something
	// happens on the systemdialog and the callback to this class will
	//  be triggered
	// "[Hook function] An application-defined or library-defined callback
	// function that the system dialog box uses to notify a hook procedure
	// that an event has occurred for the dialog box. Hook functions are an
	// advanced feature; most applications do not use them.".
	internal delegate IntPtr OfnHookProc(IntPtr hWnd, UInt16 msg, Int32 wParam, Int32 lParam);
}

/*
 * Win32 and COM helpers that find top-level windows by class name and partial title, bring one to
 * the front, disable a dialog button, and collect objects from the running object table.
 * FindWindowTitleLike is the shared search: PutWordOnTop uses it to find the window for a
 * document, and DisableCancelButton uses it to find a dialog. GetObjectsFromROT lists registered
 * monikers and returns the objects whose display names contain the given text. Only
 * FindWindowTitleLike catches and logs errors; the other methods let exceptions propagate.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;

namespace Reporting
{
	/// <summary>
	/// Summary description for WindowsFunctions.
	/// </summary>
	internal class WindowsFunctions
	{
		private static Quatenex.Dalmetro.Common.ReportingComponent.Logging log = Quatenex.Dalmetro.Common.ReportingComponent.Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(WindowsFunctions));
    
		[DllImport("user32.dll")]
		private static extern IntPtr FindWindow(String strclassName,string strWindowName);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern long GetDesktopWindow();

		[DllImport("user32.dll")]
		private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

		/// <summary>
		/// Command for GetWindow that returns the next window in Z order.
		/// </summary>
		private const int GW_HWNDNEXT = 2;
		[DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
		private static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);

		[DllImport("user32", EntryPoint = "GetClassNameA", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern long GetClassName(IntPtr hwnd, StringBuilder text, uint nMaxCount);

		[DllImport("user32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern bool  IsIconic(IntPtr hwnd);

		[DllImport("user32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern bool SetForegroundWindow(IntPtr hwnd);

		[DllImport("user32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern long ShowWindow(
			IntPtr hwnd,
			UInt32 nCmdShow);

		[DllImport("user32")]
		public static extern int GetWindowThreadProcessId(
			int hwnd,                              // handle to window
			ref int lpdwProcessId  // process identifier
			);

		[DllImport("ole32.dll")]
		public static extern int GetRunningObjectTable(
			int reserved, 
			out System.Runtime.InteropServices.UCOMIRunningObjectTable prot);

		[DllImport("ole32.dll")]
		public static extern int CreateBindCtx(
			int reserved, 
			out System.Runtime.InteropServices.UCOMIBindCtx ppbc);

		[DllImport("user32", EntryPoint = "SendMessageA")]
		public static extern int SendMessage(
			int Hwnd,      // HWND
			int wMsg,     // UINT
			int wParam,   // WPARAM
			int lParam    // LPARAM
			);
		
		[DllImport("user32.dll")]
		public static extern int EnableWindow(IntPtr hWnd, bool bEnable);

		[DllImport("user32.dll", EntryPoint = "FindWindowExA")]
		public static extern IntPtr FindWindowEx(IntPtr hwnd1,IntPtr hwnd2, string lpsz1, string lpsz2); 

		// enumerates the child windows of a window by supplying their handles one at a time
		// to an application-defined callback function
		[DllImport("User32.dll")]
		public static extern bool EnumChildWindows(int hWndParent, Delegate lpEnumFunc, int lParam);

		/// <summary>
		/// Starts at the first top-level window of ClassName and walks the windows that follow it
		/// in Z order. It returns the first window whose class still equals ClassName and whose
		/// title contains WindowTitle, compared case-sensitively. If none matches, or if an error
		/// occurs, it returns IntPtr.Zero.
		/// </summary>
		public static IntPtr FindWindowTitleLike(String WindowTitle, string ClassName)
		{
			try 
			{
				System.Text.StringBuilder sb = new StringBuilder(255);

                IntPtr hWnd = FindWindow(ClassName, null);


				GetClassName(hWnd, sb, 255);
                int previousHandle = 0;
				log._logger.Debug("Start FindWindowTitleLike"); 
				log._logger.Debug("Parameter WindowTitle: " + WindowTitle);
				// The walk ends on a null handle, or when GetWindow gives back the handle it was
				// just given, which is the case previousHandle catches.
				while (hWnd.ToInt32() > 0 && hWnd.ToInt32() != previousHandle)
				{
					if (ClassName == sb.ToString())
					{
						System.Text.StringBuilder title = new StringBuilder(255); 
						log._logger.Debug("New window found, getting caption"); 
						GetWindowText(hWnd,title, 255); 
						log._logger.Debug("Examining window-title :"+title);
						// A substring match: a title of "Report - Word" matches the text "Report".
						if (title.ToString().IndexOf(WindowTitle) >=0)
						{
							return hWnd;
   						}
   					}   
					previousHandle = hWnd.ToInt32();
					hWnd = GetWindow(hWnd,GW_HWNDNEXT); 
					GetClassName(hWnd, sb, 255);
				} 
				
			}
			catch (Exception ex) 
			{
				log._logger.Debug("Error in FindWindowTitleLike: "+ex.Message+ex.StackTrace);
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// Drops everything from the last dot, so "Report.doc" is searched for as "Report". It then
		/// looks for an "OpusApp" window whose title contains that text and brings it to the
		/// foreground. If the window is minimized, it is restored first.
		/// </summary>
		public static void PutWordOnTop(string DocumentName)
		{
			WordFactory.Init();
			//Delete the extension (if present)
			if (DocumentName.LastIndexOf('.')>=0)
			{
				DocumentName = DocumentName.Substring(0,DocumentName.LastIndexOf('.')).Trim();
			}
			log._logger.Debug("Searching for window with title like :" + DocumentName); 
			IntPtr hWnd = FindWindowTitleLike( DocumentName, "OpusApp");			

			if (hWnd == IntPtr.Zero)
			{
				log._logger.Debug("Window NOT found ..."); 
			}
			else
			{
				if (IsIconic(hWnd))
				{
					log._logger.Debug("Word is minimized, do a show window + setforeground window"); 
					// A minimized window is restored before SetForegroundWindow is called on it.
					ShowWindow(hWnd, 9 /* SW_RESTORE */);
					if (SetForegroundWindow(hWnd))
						log._logger.Debug("SetForegroundWindow succeeded!"); 
					else
						log._logger.Debug("SetForegroundWindow failed ...");
				}
				else
				{
					log._logger.Debug("Word is not minimized, do a setforeground window"); 
					if (SetForegroundWindow(hWnd))
						log._logger.Debug("SetForegroundWindow succeeded!"); 
					else
						log._logger.Debug("SetForegroundWindow failed ...");
				}
			}
		}

		/// <summary>
		/// Takes monikers from the running object table one at a time and makes a bind context for
		/// each to read its display name. Every object whose name contains moniker, ignoring case,
		/// is added to the result. If nothing matches, the array is empty.
		/// </summary>
		public static object [] GetObjectsFromROT(string moniker)
		{
			System.Collections.ArrayList resultObjectList = new System.Collections.ArrayList();
			System.Runtime.InteropServices.UCOMIRunningObjectTable otROT; 
			GetRunningObjectTable(0, out otROT);
			System.Runtime.InteropServices.UCOMIEnumMoniker monikerEnumerator; 
			otROT.EnumRunning(out monikerEnumerator);
			monikerEnumerator.Reset();
			log._logger.Debug("Searching ROT for moniker like :" + moniker); 
			System.Runtime.InteropServices.UCOMIMoniker [] monikers = new System.Runtime.InteropServices.UCOMIMoniker[1]; 
			int number = 0;
			// Next returns 0 while it still fetches a moniker, so the loop ends when the table is
			// exhausted.
			while (monikerEnumerator.Next(1, monikers, out number) == 0)
			{
				System.Runtime.InteropServices.UCOMIBindCtx context = null; 
				CreateBindCtx(0, out context); 
				int notUsed = monikers.GetUpperBound(0); 
				string name; 
				monikers[0].GetDisplayName(context, null, out name);
				log._logger.Debug("Display name of moniker: " + name); 
				if (name.ToUpper().IndexOf(moniker.ToUpper()) >= 0)
				{
					log._logger.Debug("Moniker " + name + " found in ROT"); 
					Object comObject;
					otROT.GetObject(monikers[0], out comObject);
					resultObjectList.Add(comObject);
				}
			}
			return resultObjectList.ToArray();
		}



		/// <summary>
		/// Looks for a "#32770" dialog whose title contains "Close Dictation:" and returns quietly
		/// if none is found. Otherwise it walks the dialog's child windows, starting from the first
		/// "Button" child, until one has text containing "Cancel". EnableWindow is then called on
		/// the handle where the loop stopped.
		/// </summary>
		public static void DisableCancelButton()
		{
			int previousHandle = 0;
			
			IntPtr hWnd = FindWindowTitleLike("Close Dictation:","#32770");
			if (hWnd == IntPtr.Zero)
			{
				hWnd = FindWindowTitleLike("Close Dictation:","#32770");
			}
			if (hWnd == IntPtr.Zero)
			{
				return;
			}
			IntPtr hChildWindow = FindWindowEx(hWnd,IntPtr.Zero,"Button", null);			
			// Steps through sibling windows with GW_HWNDNEXT and stops on a null handle or a
			// repeated handle, the same guard FindWindowTitleLike uses.
			for (; hChildWindow.ToInt32() > 0 && hChildWindow.ToInt32() != previousHandle; previousHandle = hChildWindow.ToInt32(), hChildWindow = GetWindow(hChildWindow, GW_HWNDNEXT))
			{
				StringBuilder title = new StringBuilder(255); 
				GetWindowText(hChildWindow, title, 255);
				log._logger.Debug("Examining window-title :"+title);
				if (title.ToString().IndexOf("Cancel") >=0)
				{
					break;
				}
			}
			EnableWindow(hChildWindow, false);
		}
	}
}

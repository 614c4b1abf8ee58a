/*
 * Base for controllers of MCI devices that report buttons as window messages. Activate opens a
 * shareable device of the requested type and activates it with the window handle as callback
 * target. It then replaces that window's procedure with ProcessButtonClick and keeps the old
 * procedure in windowProc. Deactivate works in reverse: it deactivates the device, restores the
 * saved procedure and closes the device. Stop, Shutdown and Dispose all end in Deactivate.
 */
using System;
using System.Runtime.InteropServices;
using log4net;

namespace ZenlaDex.Pacs.Devices
{
	public abstract class BaseMCIDeviceController: BaseDeviceController
	{
		private readonly static log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.Devices.BaseMCIDeviceController");
		#region Declarations
		/// <summary>
		/// The mciSendCommand overloads differ only in the by-ref last parameter, so each parameter
		/// struct or int reaches winmm as a pointer.
		/// </summary>
		[DllImport("winmm.dll") ]
		static extern int mciSendCommand(int wDeviceID, int uMessage, int dwParam1, ref MCI_OPEN_PARMS dwParam2);
		
		[DllImport("winmm.dll")]
		static extern int mciSendCommand(int wDeviceID, int uMessage, int dwParam1, ref MCI_GENERIC_PARMS dwParam2);
		
		[DllImport("winmm.dll")]
		static extern int mciSendCommand(int wDeviceID, int uMessage, int dwParam1, ref int dwParam2);

		[DllImport("winmm.dll")]
		static extern int mciSendCommand(int wDeviceID, int uMessage, int dwParam1, ref MCI_CONTROL_DISPLAY_PARMS dwParam2);
		
		[DllImport("user32.dll")]
		private static extern int GetWindowLong(int hwnd, int nIndex);
	
		[DllImport("user32.dll")]
		private static extern int SetWindowLong(int hwnd, int nIndex, processCallbackDelegate callbackFunction);

		[DllImport("user32.dll")]
		private static extern int SetWindowLong(int hwnd, int nIndex, int dwNewint);

		/// <summary>
		/// Internal so subclasses can pass messages they don't handle on to the saved windowProc.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern int CallWindowProc(int lpPrevWndFunc, int hWnd, int Msg, int wParam, int lParam);
        
    
		const int MCI_FIRST = 0x800;  
		const int MCI_USER_MESSAGES = (0x400 + MCI_FIRST);
		const int MCI_DISPLAY_STATE = 0x00010000;
		const int MCI_OPEN  = 0x803;
		const int MCI_OPEN_TYPE = 0x00002000;
		const int MCI_OPEN_SHAREABLE = 0x00000100;
		const int MCI_CONTROL_ACTIVATE = MCI_USER_MESSAGES;
		const int MCI_CONTROL_DEACTIVATE = MCI_USER_MESSAGES + 1;
		const int MCI_CONTROL_DISPLAY = MCI_USER_MESSAGES + 3;
		const int GWL_WNDPROC = -4;
		const int MCI_CLOSE = 0x804;

		/// <summary>
		/// Sequential layout keeps fields in declaration order so they match the native MCI
		/// parameter blocks.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
			struct MCI_CONTROL_DISPLAY_PARMS 
		{
			public int dwCallback;
			public int dwState ;
		}

		[StructLayout(LayoutKind.Sequential)]
			struct MCI_OPEN_PARMS 
		{
			public int dwCallback ;
			public int wDeviceID ;
			public string lpstrDeviceType ;
			public string lpstrElementName ;
			public string lpstrAlias ;
		}
		[StructLayout(LayoutKind.Sequential)]
			struct MCI_GENERIC_PARMS 
		{
			public int dwCallback;
		}
        
		internal delegate long processCallbackDelegate(int hwnd, uint uMsg, int wParam,int lParam);

		internal const int WM_USER = 0x400; 
		#endregion
    
		#region Event Delegates
		#endregion

		#region Data Members
		int deviceID;
		int handle;
		/// <summary>
		/// Deactivate sets handle to -1, and Activate restores it from this copy so that a later
		/// Start can hook the window again.
		/// </summary>
		readonly int windowHandle;
		/// <summary>
		/// Keeping the delegate in a field stops it from being garbage collected while the window
		/// still calls through the pointer passed to SetWindowLong.
		/// </summary>
		processCallbackDelegate myCallBack;
		internal long windowProc;
		#endregion

		#region Construction
		public BaseMCIDeviceController(IntPtr hWnd)
		{
			const string METHOD = "BaseMCIDeviceController(IntPtr): ";

			handle = hWnd.ToInt32();
			windowHandle = handle;

			log.Debug(METHOD + "Window Handle: '" + hWnd.ToInt32().ToString() + "'");
		}
		#endregion

		#region KeepAlive
		#endregion

		#region Methods

		public override void Dispose()
		{
			Shutdown();
		}

		protected abstract long ProcessButtonClick(int hwnd, uint uMsg, int wParam, int lParam);

		public override void Start()
		{
			Activate("");
		}

		public override void Start(string deviceName)
		{
			Activate(deviceName);
		}

		public override void Stop()
		{
			Deactivate();
		}

		public override void Shutdown()
		{
			Stop();

			return;
		}

		protected void SetDisplayState(long state)
		{
			const string METHOD = "SetDisplayState(long): ";

			log.Debug(METHOD + "state: '" + state.ToString() + "'");

			//
			// setup control parms
			MCI_CONTROL_DISPLAY_PARMS cntlParms = new MCI_CONTROL_DISPLAY_PARMS();
			// The long state is cast to int, so only its low 32 bits reach the device.
			cntlParms.dwState = (int)state;
    
			// call the device
			int dwFlags = mciSendCommand(deviceID, MCI_CONTROL_DISPLAY, MCI_DISPLAY_STATE, ref cntlParms);
			// A nonzero return is an MCI error code, and it is only logged.
			if (0 != dwFlags)
			{
				// error setting state
				log.Error("There was a problem setting display state.  Return code was: " + dwFlags.ToString());
			}
		}

		protected void Activate(string deviceType)
		{
			deviceTypeString = deviceType;
			handle = windowHandle;
			const string METHOD = "Activate(string): ";
			int dwFlags;

			log.Debug(METHOD + "deviceType= '" + deviceType + "'");

			// setup open parms
			MCI_OPEN_PARMS openParms = new MCI_OPEN_PARMS();
			MCI_GENERIC_PARMS genParms = new MCI_GENERIC_PARMS();
			openParms.lpstrDeviceType = deviceTypeString;

			// open the device
			dwFlags = mciSendCommand(0, MCI_OPEN, MCI_OPEN_TYPE | MCI_OPEN_SHAREABLE, ref openParms);
			// On success MCI writes the new device ID into openParms.wDeviceID, and the later
			// commands use that ID.
			if (0 == dwFlags)
			{
				deviceID = openParms.wDeviceID;

				// got a device, now attach a controller
				genParms.dwCallback = handle;
				// Send MCI_CONTROL_ACTIVATE
				dwFlags = mciSendCommand(deviceID, MCI_CONTROL_ACTIVATE, 0, ref genParms);
				// The window procedure is swapped only after activation succeeds. GetWindowLong
				// runs first so that Deactivate can restore the original procedure.
				if (0 == dwFlags)
				{
					//
					// rehook a point
					windowProc = GetWindowLong(this.handle, GWL_WNDPROC);
					myCallBack = new processCallbackDelegate(this.ProcessButtonClick);
					SetWindowLong(handle, GWL_WNDPROC, myCallBack);
				}
				else
				{
					//
					// error activating the device
					log.Error(METHOD + "There was a problem activating device.  Return code: " + dwFlags.ToString());
					// When activation fails, the opened device is closed and deviceID becomes -1,
					// and the window procedure is left unchanged.
					int dwdummy = 0;
					mciSendCommand(deviceID, MCI_CLOSE, 0, ref dwdummy);
					deviceID = -1;
				}
			}
			else
			{
				//
				// error opening the device
				// couldn't process an open for that type
				log.Error(METHOD + "There was a problem opening device.  Return code: " + dwFlags.ToString());
			}
		}

		protected void Deactivate()
		{
			const string METHOD = "Deactivate: ";

			log.Debug(METHOD + "Deactivating callback connections.");

			// setup control parms
			MCI_GENERIC_PARMS cntlParms = new MCI_GENERIC_PARMS();
			cntlParms.dwCallback = handle;

			// call the device
			int dwFlags = mciSendCommand(deviceID, MCI_CONTROL_DEACTIVATE, 0, ref cntlParms);
			// If the deactivate command returns nonzero, nothing is restored or closed, and handle
			// and deviceID keep their values.
			if (0 == dwFlags)
			{
				//
				// close the hWnd
				if (this.windowProc != -1)
				{
					// Reinstalling the saved procedure removes the hook; handle and windowProc are
					// then marked -1.
					SetWindowLong(handle, GWL_WNDPROC, (int)windowProc);
					handle = -1;
					windowProc = -1;
				}
				// also close the device
				int dwdummy = 0;
				mciSendCommand(this.deviceID, MCI_CLOSE, 0, ref dwdummy);
				this.deviceID = -1;
			}
		}
		#endregion
	}
}

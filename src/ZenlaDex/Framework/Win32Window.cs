using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// A window given by its handle (of this or another program), with the few window manager
	/// calls the client makes on it: flash it, bring it to the front, show it in the task bar.
	/// </summary>
	public class Win32Window : IWin32Window
	{
		private const uint FLASHW_ALL = 0x00000003;
		private const uint FLASHW_TIMERNOFG = 0x0000000C;
		private const int GWL_EXSTYLE = -20;
		private const int WS_EX_TOOLWINDOW = 0x00000080;
		private const int WS_EX_APPWINDOW = 0x00040000;

		[StructLayout(LayoutKind.Sequential)]
		private struct FLASHWINFO
		{
			public uint cbSize;
			public IntPtr hwnd;
			public uint dwFlags;
			public uint uCount;
			public uint dwTimeout;
		}

		[DllImport("user32.dll")]
		private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
		private static extern bool NativeSetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		[DllImport("user32.dll", EntryPoint = "GetComboBoxInfo")]
		private static extern bool NativeGetComboBoxInfo(IntPtr hWnd, ref COMBOBOXINFO pcbi);

		private readonly IntPtr handle;

		public Win32Window(IntPtr handle)
		{
			this.handle = handle;
		}

		public IntPtr Handle
		{
			get { return handle; }
		}

		/// <summary>
		/// Flashes the window's caption and task bar button until the window comes to the front.
		/// </summary>
		public bool FlashWindow()
		{
			FLASHWINFO info = new FLASHWINFO();
			info.cbSize = (uint)Marshal.SizeOf(typeof(FLASHWINFO));
			info.hwnd = handle;
			info.dwFlags = FLASHW_ALL | FLASHW_TIMERNOFG;
			info.uCount = uint.MaxValue;
			info.dwTimeout = 0;
			return FlashWindowEx(ref info);
		}

		public bool SetForegroundWindow()
		{
			return NativeSetForegroundWindow(handle);
		}

		/// <summary>
		/// Makes the window an application window: it gets its own task bar button.
		/// </summary>
		public void MakeAppWindow()
		{
			int style = GetWindowLong(handle, GWL_EXSTYLE);
			SetWindowLong(handle, GWL_EXSTYLE, (style & ~WS_EX_TOOLWINDOW) | WS_EX_APPWINDOW);
		}

		/// <summary>
		/// Makes the window a tool window: it gets no task bar button.
		/// </summary>
		public void MakeToolWindow()
		{
			int style = GetWindowLong(handle, GWL_EXSTYLE);
			SetWindowLong(handle, GWL_EXSTYLE, (style & ~WS_EX_APPWINDOW) | WS_EX_TOOLWINDOW);
		}

		/// <summary>
		/// Fills in the parts (edit box, list, button) of the combo box this window is.
		/// </summary>
		public bool GetComboBoxInfo(ref COMBOBOXINFO info)
		{
			info.cbSize = Marshal.SizeOf(typeof(COMBOBOXINFO));
			return NativeGetComboBoxInfo(handle, ref info);
		}
	}
}

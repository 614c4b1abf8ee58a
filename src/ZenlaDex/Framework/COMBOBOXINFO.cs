/*
 * Sequential-layout struct mirroring Win32 COMBOBOXINFO. It holds the item and button rectangles,
 * the button state, and the combo, edit and list window handles.
 */
using System.Runtime.InteropServices;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Summary description for COMBOBOXINFO.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct COMBOBOXINFO
	{
		/// <summary>
		/// Win32 requires cbSize to hold the struct's size in bytes before GetComboBoxInfo is
		/// called.
		/// </summary>
		public int cbSize;
		public RECT rcItem;
		public RECT rcButton;
		public ComboBoxButtonState buttonState;
		public System.IntPtr hwndCombo;
		public System.IntPtr hwndEdit;
		public System.IntPtr hwndList;
	}
}

/*
 * Copies every format on the system clipboard into a private data object, which can be put back
 * later after other code has replaced the clipboard contents.
 */
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Summary description for ClipboardCopy.
	/// </summary>
	public class ClipboardCopy
	{
		private DataObject newClipboard;

		public ClipboardCopy()
		{
			newClipboard = new DataObject();
		}

		public bool CopyClipboardData()
		{
			IDataObject origObject = Clipboard.GetDataObject();

			// A fresh object per call keeps formats from an earlier snapshot out of this one.
			newClipboard = new DataObject();

			string[] listOfFormats = origObject.GetFormats();
			try
			{
				foreach (string format in listOfFormats)
				{
					newClipboard.SetData(format, origObject.GetData(format));
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		public bool ResetClipboardData()
		{
			try
			{
				// Passing true keeps the data on the clipboard after the application exits.
				Clipboard.SetDataObject(newClipboard, true);
			}
			catch
			{
				return false;
			}

			return true;
		}
	}
}

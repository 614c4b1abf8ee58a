using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Shows a generic message dialog.
	/// </summary>
	public interface IGenericDialog
	{
		/// <summary>
		/// Returns the generic dialog's own result type, not DialogResult.
		/// </summary>
		GenericDialog.GenericDialogResult Show(IWin32Window owner, string message, string caption, GenericDialog.GenericDialogButtons buttons, MessageBoxIcon icon);
	}
}

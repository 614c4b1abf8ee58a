/*
 * Implements the dialog interface by passing every argument on to the static GenericDialog.Show,
 * always with false as the final argument.
 */
using System.Windows.Forms;


namespace ZenlaDex.Framework 
{
	public class GenericDialogManager : IGenericDialog
	{
		public GenericDialog.GenericDialogResult Show(IWin32Window owner, string message, string caption, GenericDialog.GenericDialogButtons buttons, MessageBoxIcon icon)
		{

			return GenericDialog.Show(owner, message, caption, buttons, icon, false);
		}
	}
}

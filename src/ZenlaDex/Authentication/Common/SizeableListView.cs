using System.Windows.Forms;

namespace ZenlaDex.Authentication.Common
{
	/// <summary>
	/// Summary description for SizeableListView.
	/// </summary>
	public class SizeableListView : System.Windows.Forms.ListView
	{
		#region Methods

		/// <summary>
		///		Override this to get the updated size of the listview.
		/// </summary>
		protected override void WndProc(ref Message message)
		{
			int msg = message.Msg;

			// On this message, in Details view, the last column is reset every time so it keeps
			// filling the remaining width after any resize.
			if( msg == 15 && this.View == View.Details && this.Columns.Count > 0 )
				this.Columns[this.Columns.Count - 1].Width = -2;
			
			// Always forwarded, so the list view keeps its normal handling of every message.
			base.WndProc(ref message);
		}
		#endregion // Methods

	}
}

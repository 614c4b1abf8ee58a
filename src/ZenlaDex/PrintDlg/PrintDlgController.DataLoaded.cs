#region Imports
using System.Threading;
using System.Windows.Forms;
using System.Xml;
#endregion

namespace ZenlaDex.PrintDlg
{
	/// <summary>
	/// The half of the print dialog controller that hands the model's printer data to the view.
	/// </summary>
	public partial class PrintDlgController
	{
		private int dataApplied;

		/// <summary>
		/// Runs on the model's worker thread: the node, the error message and Initialize go to the
		/// view on its own thread, once its window exists.
		/// </summary>
		private void OnDataLoaded( XmlNode printerData, string errorMsg )
		{
			MethodInvoker apply = delegate
			{
				if ( Interlocked.Exchange( ref this.dataApplied, 1 ) != 0 )
					return;
				this.view.BeginInvoke( new PrintDlgView.SetNodeDelegate( this.view.SetNode ), printerData );
				this.view.BeginInvoke( new PrintDlgView.SetErrorMsgDelegate( this.view.SetErrorMsg ), errorMsg );
				this.view.BeginInvoke( new PrintDlgView.InitializeDelegate( this.view.Initialize ) );
			};
			this.view.HandleCreated += delegate { apply(); };
			if ( this.view.IsHandleCreated )
			{
				apply();
			}
		}
	}
}

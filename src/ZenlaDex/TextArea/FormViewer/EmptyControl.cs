using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using System.Windows.Forms;

namespace ZenlaDex.TextArea.FormViewer
{
	/// <summary>
	/// Blank container control for composed wrappers. The control itself serves as the work area
	/// for child controls.
	/// </summary>
	public class EmptyControl : UserControl, IComposedControl
	{
		private System.ComponentModel.Container components = null;

		public EmptyControl()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		public Control WorkArea
		{
			get { return this; }
		}
	}
}

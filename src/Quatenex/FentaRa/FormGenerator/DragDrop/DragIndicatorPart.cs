/*
 * A bare WinForms control with a black background and no other behaviour of its own; it owns a
 * component container that InitializeComponent creates and Dispose releases.
 */
namespace Quatenex.FentaRa.FormGenerator.DragDrop
{
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    
	internal class DragIndicatorPart : Control
	{
		private Container cmp = null;

		public DragIndicatorPart()
		{
			InitializeComponent();
			this.BackColor = Color.Black;
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if ( cmp != null )
				{
					cmp.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.cmp = new Container();
		}
		#endregion
	}
}

using System.ComponentModel;
using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for ConfigMenuItem.
	/// </summary>
	public class ConfigMenuItem : MenuItem
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds only the components container; a menu item has nothing else for the designer to
		/// create.
		/// </summary>
		public ConfigMenuItem()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the components container only during an explicit dispose.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}

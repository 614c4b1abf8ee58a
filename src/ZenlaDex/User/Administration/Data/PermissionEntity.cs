namespace ZenlaDex.User.Administration.Data
{
	using System.ComponentModel;
	using ZenlaDex.Data;

	/// <summary>
	/// An <see cref="EntityBase"/> implementation that holds user permission information.
	/// </summary>
	public class PermissionEntity : DataSetEntityBase
	{
		/// <summary>
		/// Public field the designer code fills; it is the same object assigned to PrimaryDataSet,
		/// so replacing it later leaves PrimaryDataSet pointing at the old set.
		/// </summary>
		public PermissionData PermissionData;
		private Container components;

		/// <summary>
		/// Adding to the container first lets the container dispose this entity along with its
		/// other components.
		/// </summary>
		public PermissionEntity(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		public PermissionEntity()
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// Always runs, even when disposing is false, so the base class releases its own
			// resources in both paths.
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.PermissionData = new PermissionData();
			((System.ComponentModel.ISupportInitialize)(this.PermissionData)).BeginInit();
			// 
			// PermissionData
			// 
			this.PermissionData.DataSetName = "PermissionData";
			this.PermissionData.Locale = new System.Globalization.CultureInfo("en-US");
			this.PrimaryDataSet = this.PermissionData;
			((System.ComponentModel.ISupportInitialize)(this.PermissionData)).EndInit();
		}
		#endregion
	}
}

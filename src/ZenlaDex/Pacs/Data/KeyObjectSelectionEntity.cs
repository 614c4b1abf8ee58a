namespace ZenlaDex.Pacs.Data
{
	/// <summary>
	/// KeyObjectSelectionEntity contains DataSet KeyObjectSelectionData
	/// </summary>
	public class KeyObjectSelectionEntity : ZenlaDex.Data.DataSetEntityBase
	{
		#region Private Data Members

		// Required designer variable.
		private System.ComponentModel.Container components = null;

		#endregion

		#region DataSet Object Properties

		/// <summary>
		/// DataSetEntity KeyObjectSelectionData
		/// </summary>
		public KeyObjectSelectionData KeyObjectSelectionData = null;

		#endregion
		#region Constructors and Dispose
		/// <summary>
		/// Initializes DataSetEntity 
		/// </summary>
		public KeyObjectSelectionEntity()
		{
			//Required for Windows.Forms Class Composition Designer support
			InitializeComponent();

		}

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit Dispose call, never from the
			// finalizer path, since they may already have been finalized there.
			if(disposing)
			{
				// The designer never fills components here, so it can be null; the check avoids a
				// NullReferenceException.
				if (components != null) 
				{
                    components.Dispose();
				}
			}
			// Always runs last so the base entity releases its own resources after this class's.
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.KeyObjectSelectionData = new ZenlaDex.Pacs.Data.KeyObjectSelectionData();
			((System.ComponentModel.ISupportInitialize)(this.KeyObjectSelectionData)).BeginInit();
			// KeyObjectSelectionData
			this.KeyObjectSelectionData.DataSetName = "KeyObjectSelectionData";
			this.KeyObjectSelectionData.Locale = new System.Globalization.CultureInfo("en-US");
			this.PrimaryDataSet = this.KeyObjectSelectionData;
			((System.ComponentModel.ISupportInitialize)(this.KeyObjectSelectionData)).EndInit();
		}
		#endregion

	}
}

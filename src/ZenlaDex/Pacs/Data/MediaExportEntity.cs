using System.ComponentModel;


using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
	/// <summary>
	/// The entity that encapsulates the media export jobs
	/// </summary>
	public class MediaExportEntity : DataSetEntityBase
	{
		private Container components = null;
		private MediaExportData mediaExportData = null;

		#region public properties

		/// <summary>
		/// The primary dataset
		/// </summary>
		/// <remarks>This is the dataset that holds this instance's data.</remarks>
		public MediaExportData MediaExportData
		{
			get
			{
				// The cast throws if PrimaryDataSet holds a DataSet of another type.
				return (MediaExportData)PrimaryDataSet;
			}
			set
			{
				PrimaryDataSet = value;
			}
		}

		public int Count
		{
			get
			{
				// Counts only ZENLADEX_BURN_JOB rows, and throws if MediaExportData is null.
				return MediaExportData.ZENLADEX_BURN_JOB.Count;
			}
		}

		#endregion

		/// <summary>
		/// Constructs the media export entity
		/// </summary>
		public MediaExportEntity() 
		{
			// This call is required by the designer.
			InitializeComponent();
		}

		public override void Clear()
		{
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit Dispose releases the container. A finalizer call skips it but still
			// reaches base.Dispose.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region InitializeComponent
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			mediaExportData = new MediaExportData();
			((System.ComponentModel.ISupportInitialize)(mediaExportData)).BeginInit();
			// 
			// mediaExportData
			// 
			mediaExportData.DataSetName = "MediaExportData";
			mediaExportData.Locale = new System.Globalization.CultureInfo("en-US");
			PrimaryDataSet = mediaExportData;
			((System.ComponentModel.ISupportInitialize)(mediaExportData)).EndInit();

		}
		#endregion
		#endregion
	}
}

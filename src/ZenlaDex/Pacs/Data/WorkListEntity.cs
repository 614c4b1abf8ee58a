using System.Data.SqlClient;
using ZenlaDex.Data;
using log4net;
using ZenlaDex.Clinical.Data;
using System.ComponentModel;


namespace ZenlaDex.Pacs.Data
{
	public class WorkListEntity : DataSetEntityBase
	{
        public WorkListData WorkListData;

        private System.ComponentModel.Container components;

		/////////////////////////////////////////////////////////////////////
		// constructors

		// Empty constructor
		public WorkListEntity()
		{
			InitializeComponent();
		}
		// Container constructor (for user-defined controls)
		public WorkListEntity(System.ComponentModel.IContainer container)
		{
			/////////////////////////////////////////////////////////////////////
			//
			// Required fÃ¼r Windows.Forms Class Composition Designer support
			//
			container.Add(this);
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			// Managed components are only released on an explicit Dispose, not from a finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/////////////////////////////////////////////////////////////////////
		// initialisation methods
		//
        /// <summary>
        /// Set the ClusterId into the default value for new-added row
        /// </summary>
        /// <param name="clusterId">cluster ID</param>
        public void SetClusterId(int clusterId)
        {
            // Only rows created after this call take the new default; rows already in the table
            // keep their ClusterId.
            WorkListData.ProcedureList.ClusterIdColumn.DefaultValue = clusterId;
        }

		// Set up custom data set and locales
		private void InitializeComponent()
		{
			this.WorkListData = new WorkListData();
			((System.ComponentModel.ISupportInitialize)(this.WorkListData)).BeginInit();

			// data set configuration
			this.WorkListData.DataSetName = "WorkListData";
			this.WorkListData.Locale = new System.Globalization.CultureInfo("en-US");

			// my primary data
			this.PrimaryDataSet = this.WorkListData;

			((System.ComponentModel.ISupportInitialize)(this.WorkListData)).EndInit();

		}
	}
}

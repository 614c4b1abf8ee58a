using System.Data;
using System.ComponentModel;
using ZenlaDex.Data;

namespace ZenlaDex.User.Data
{
	/// <summary>
	/// Summary description for StorageGroupEntity.
	/// </summary>
	public class StorageGroupEntity : DataSetEntityBase
	{
		// required designer variable
		private System.ComponentModel.Container components = null;

		private StorageGroupData storageGroups;

		/// <summary>
		/// Backed by PrimaryDataSet, not the storageGroups field; the getter's cast throws if
		/// PrimaryDataSet holds another DataSet type.
		/// </summary>
		public StorageGroupData StorageGroups
		{
			get{ return (StorageGroupData)this.PrimaryDataSet; }
			set{ this.PrimaryDataSet = (DataSet)value; }
		}

		public int Count
		{
			get
			{
				// With no data set assigned, the count is zero rather than an exception.
				if (this.StorageGroups == null)
					return 0;

				return this.StorageGroups.StorageGroup.Count;
			}
		}

		public override void Clear()
		{
			this.StorageGroups.Clear();
		}

		#region Component Designer generated code

		// <summary>
		// Clean up any resources being used.
		// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, not from a finalizer.
			if(disposing && components != null)
			{
				components.Dispose();
			}
		    
			base.Dispose( disposing );
		}

		public StorageGroupEntity()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.storageGroups = new ZenlaDex.User.Data.StorageGroupData();
            this.storageGroups.BeginInit();
            this.storageGroups.DataSetName = "StorageGroupData";
            this.storageGroups.Locale = new System.Globalization.CultureInfo("en-US");

            this.PrimaryDataSet = storageGroups;

            this.storageGroups.EndInit();
		
		}
		#endregion
	}
}

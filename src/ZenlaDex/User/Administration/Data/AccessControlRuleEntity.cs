using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Security.Principal;
using System.Runtime.Serialization.Formatters;
using ZenlaDex.Data;

namespace ZenlaDex.User.Administration.Data
{
	public class AccessControlRuleEntity : ZenlaDex.Data.DataSetEntityBase
	{		
		#region public datasets goes here...
		/// <summary>
		/// Assigned a new data set on every construction, which also becomes the PrimaryDataSet.
		/// </summary>
		public AccessControlRuleData AccessControlRuleData;
		#endregion
		
		#region private declarations go here...
		private System.ComponentModel.Container components = null;
		#endregion
       
		#region Construction/Destruction goes here...		
		/// <summary>
		/// The container is added to before initialization, so a null container throws and the data
		/// set is never built.
		/// </summary>
		public AccessControlRuleEntity(System.ComponentModel.IContainer container)
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			container.Add(this);
			InitializeComponent();
		}
		/// <summary>
		/// This overload does not join any container, so the owner must dispose it directly.
		/// </summary>
		public AccessControlRuleEntity()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not from a finalizer.
			if (disposing)
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
	
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AccessControlRuleData = new AccessControlRuleData();
			// 
			// Access Control Rule DataSet
			// 
			((System.ComponentModel.ISupportInitialize)(this.AccessControlRuleData)).BeginInit();
			this.AccessControlRuleData.DataSetName = "AccessControlRuleData";
			this.AccessControlRuleData.Locale = new System.Globalization.CultureInfo("en-US");			
			PrimaryDataSet = AccessControlRuleData;
			((System.ComponentModel.ISupportInitialize)(this.AccessControlRuleData)).EndInit();
		}
		#endregion
	}
}

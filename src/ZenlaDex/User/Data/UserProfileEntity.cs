namespace ZenlaDex.User.Data
{
	using System.ComponentModel;
	using ZenlaDex.Data;

	/// <summary>
	/// An <see cref="EntityBase"/> implementation that holds user profile information.
	/// </summary>
	public class UserProfileEntity : DataSetEntityBase
	{
		/// <summary>
		/// Same instance as PrimaryDataSet after InitializeComponent; reassigning it breaks that
		/// link.
		/// </summary>
		public UserProfileData UserProfileData;
		private Container components;

		/// <summary>
		/// The container added first can then dispose this entity with its other components.
		/// </summary>
		public UserProfileEntity(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		public UserProfileEntity()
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
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.UserProfileData = new UserProfileData();
			((System.ComponentModel.ISupportInitialize)(this.UserProfileData)).BeginInit();
			// 
			// UserProfileData
			// 
			this.UserProfileData.DataSetName = "UserProfileData";
			this.UserProfileData.Locale = new System.Globalization.CultureInfo("en-US");
			this.PrimaryDataSet = this.UserProfileData;
			((System.ComponentModel.ISupportInitialize)(this.UserProfileData)).EndInit();
		}
		#endregion

	  /// <summary>
	  /// Identifies the entity by its data source name.
	  /// </summary>
	  public string Identifier
	  {
		get
		{
		  // Only guards a null data set; an empty UserProfile table still throws on Rows[0].
		  if (this.UserProfileData != null)
		  {
			// Uses the first row only; with several profile rows the rest are ignored.
			UserProfileData.UserProfileRow row = (UserProfileData.UserProfileRow)this.UserProfileData.UserProfile.Rows[0];
			// If DataSrcName is DBNull, the typed row accessor throws rather than returning null.
			return row.DataSrcName;
		  }
		  return "";
		}
	  }
	}
}

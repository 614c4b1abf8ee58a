namespace ZenlaDex.User.Data
{
	using System.ComponentModel;
	using ZenlaDex.Data;

	/// <summary>
	/// An <see cref="EntityBase"/> implementation that holds user id information.
	/// </summary>
	public class UserEntity : DataSetEntityBase
	{
		/// <summary>
		/// Same instance as PrimaryDataSet after InitializeComponent; reassigning it breaks that
		/// link.
		/// </summary>
		public UserData UserData;
		private Container components;

		/// <summary>
		/// The container added first can then dispose this entity with its other components.
		/// </summary>
		public UserEntity(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		public UserEntity()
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
			this.UserData = new UserData();
			((System.ComponentModel.ISupportInitialize)(this.UserData)).BeginInit();
			// 
			// UserData
			// 
			this.UserData.DataSetName = "UserData";
			this.UserData.Locale = new System.Globalization.CultureInfo("en-US");
			this.PrimaryDataSet = this.UserData;
			((System.ComponentModel.ISupportInitialize)(this.UserData)).EndInit();
		}
		#endregion

	  /// <summary>
	  /// Identifies the entity by its data source name.
	  /// </summary>
	  public string Identifier
	  {
		get
		{
		  // Only guards a null data set; an empty User table still throws on Rows[0].
		  if (this.UserData != null)
		  {
			// Uses the first row only; any further user rows are ignored.
			UserData.UserRow row = (UserData.UserRow)this.UserData.User.Rows[0];
			// If DataSrcName is DBNull, the typed row accessor throws rather than returning null.
			return row.DataSrcName;
		  }
		  return "";
		}
	  }
	}
}

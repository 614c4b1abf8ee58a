namespace ZenlaDex.ColumnSelector
{
	using System.Windows.Forms;
	using ZenlaDex.Client.Core.Data;
	using ZenlaDex.Enterprise;
	using ZenlaDex.Framework;
	using ZenlaDex.GraphicsResources;
	using ZenlaDex.LanguageResources;
	using ZenlaDex.QC;
	using ZenlaDex.WorkList;

	/// <summary>
	/// This is the Column Selector controller used to customize the finder.
	/// </summary>
	public class FinderCustomizeController : ColumnSelectorController
	{
		#region public events

		/// <summary>
		/// The <see cref="InitializedEventHandler"/> is sent when the this controller has cleared and setup new columns.
		/// </summary>
        public override event InitializedEventHandler InitializedEvent;

		#endregion public events

		/// <summary>
		/// This is the view initiated by this controller that will display the columns to choose from
		/// </summary>
		private FinderCustomizeView columnSelectorView;

		#region public methods
		/// <summary>
		/// This method is called right after the ZenlaDex has instantiated the controller. This method does the
		/// actual instantiation of the view and model and returns an object that implements the Controller
		/// Interface for futher ZenlaDex manipulation of the component contained in this DLL.
		/// </summary>
		/// <returns>true on success and false on failure</returns>
		public override bool Initialize()
		{
			// There is no try/catch here, so unlike the base class, failures propagate to the
			// caller instead of returning false.
			this.InitializeColumns();

			// This builds a FinderCustomizeView in the private field below. The base class view
			// stays null, so base.ShutDown skips it.
			this.CreateView();

			// Headers must be sized before the grid width is read for the container width.
			this.columnSelectorView.SetColumnHeaders();

			this.componentContainer.Width = this.columnSelectorView.GridWidth + SystemInformation.VerticalScrollBarWidth * 2;

			if (this.InitializedEvent != null)
			{
				this.InitializedEvent(this);
			}

			return true;
		}
        
		/// <summary>
		/// This method is called after the view has finished displaying and before ZenlaDex destructs the controller.
		/// </summary>
		public override void ShutDown()
		{
			// The base call clears the events and the model. The finder view is then shut down and
			// disposed here.
			base.ShutDown();
			if (this.columnSelectorView != null)
			{
				this.columnSelectorView.ShutDown();

				this.columnSelectorView.Dispose();
				this.columnSelectorView = null;
			}
		}

		#endregion public methods

		/// <summary>
		/// This creates the appropriate view based on the controller type.
		/// </summary>
		protected override void CreateView()
		{
			// create and load the view
			this.columnSelectorView = new FinderCustomizeView();
			this.columnSelectorView.Parent = this.componentContainer;
			this.columnSelectorView.Columns = this.columns;
			this.columnSelectorView.WorklistSchema = this.WorklistSchema;
			this.columnSelectorView.AllowColumnResize = this.allowColumnResize;
			// No refresh or column-changed handlers are attached, so this view never sets
			// RefreshRequired or raises workListColumnsChanged.
			this.columnSelectorView.Initialize();
		}

		/// <summary>
		/// This updates the columns in the view after new columns have been initialized
		/// </summary>
		protected override void UpdateColumns()
		{
			this.SetSelectedColumns();
			this.columnSelectorView.Columns = this.columns;
			this.columnSelectorView.RefreshColumns();
		}
	}
}

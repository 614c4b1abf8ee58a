namespace ZenlaDex.ColumnSelector
{
    using System;
    using System.Globalization;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using ZenlaDex.Client.Core.Data;
    using ZenlaDex.Enterprise;
    using ZenlaDex.Framework;
    using ZenlaDex.GraphicsResources;
    using ZenlaDex.LanguageResources;
    using ZenlaDex.QC;
    using ZenlaDex.WorkList;
    using ZenlaDex.Clinical.Data;

    /// <summary>
    /// This is the base class for all the controllers used by the Column Selector.
    /// </summary>
    public class ColumnSelectorController : BaseController
    {
        /// <summary>
        /// This is the logger used to log this class
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The event that is sent when this controller has cleared and setup new columns
        /// </summary>
        public delegate void InitializedEventHandler(object sender);

        /// <summary>
        /// The event that is sent when the working list columns change
        /// </summary>
        public delegate void WorkListColumnsChanged(object sender);

        /// <summary>
        /// The <see cref="InitializedEventHandler"/> is sent when the this controller has cleared and setup new columns.
        /// </summary>
        public virtual event InitializedEventHandler InitializedEvent;

        /// <summary>
        /// The <see cref="WorkListColumnsChanged"/> is sent when the the working list columns change
        /// </summary>
        public event WorkListColumnsChanged workListColumnsChanged;

        #region protected global
        /// <summary>
        /// This is the view initiated by this controller that will display the columns to choose from
        /// </summary>
        private ColumnSelectorView columnSelectorView;

        /// <summary>
        /// This is the database model
        /// </summary>
        protected ColumnSelectorModel columnSelectorModel;
        
        /// <summary>
        /// This is the list of column information that will be loaded from the database model.
        /// </summary>
        protected List<ColumnStruct> columns;

        ///<summary>
        ///This is the parent container that is passed in
        /// </summary>
        protected Control componentContainer;

        /// <summary>
        /// This stores the contents of the working list.
        /// </summary>
        private WorkListMetaData worklistSchema;

        /// <summary>
        /// This flag is used to tell if we need to do a search.
        /// </summary>
        private bool refreshRequired;

        /// <summary>
        /// this flag is used to tell if column resize is allowed.
        /// </summary>
        protected bool allowColumnResize;
        #endregion protected global

        #region accessors and mutators

        #region ComponentContainer
        /// <summary>
        /// This gets or sets the container for the component
        /// </summary>
        public System.Windows.Forms.Control ComponentContainer
        {
            get
            {
                return this.componentContainer;
            }

            set
            {
                this.componentContainer = value;
            }
        }
        #endregion ComponentContainer

        #region Columns
        /// <summary>
        /// This gets or sets the value to determine the current worklist and columns that are selected.
        /// </summary>
        public WorkListMetaData WorklistSchema
        {
            get
            {
                return this.worklistSchema;
            }

            set
            {
                this.worklistSchema = value;
            }
        }
        #endregion Columns

        #region list type
        /// <summary>
        /// This is the worklist type currently being manipulated (customized, searched, merged) by the ZenlaDex. This variable, 
        /// must be passed into the column selector before it is initialized. This variable can be set to WorkListTypes.None, if
        /// it is not important and will not be used to determine what columns to initialize the column selector with.
        /// </summary>
        public WorkListTypes ListType
        {
            get;
            set;
        }
        #endregion list type

        #region RefreshRequired
        /// <summary>
        /// This gets or sets the flag that determines if we need to re-search.
        /// </summary>
        public bool RefreshRequired
        {
            get
            {
                return this.refreshRequired;
            }

            set
            {
                this.refreshRequired = value;
            }
        }
        #endregion RefreshRequired

        #region AllowColumnResize
        /// <summary>
        /// This gets or sets the flag that allows the user to resize columns.
        /// </summary>
        public bool AllowColumnResize
        {
            get
            {
                return this.allowColumnResize;
            }

            set
            {
                this.allowColumnResize = value;
            }
        }
        #endregion AllowColumnResize
        #endregion accessors and mutators

        /// <summary>
        /// This will create a new instance of the Column Selector Controller.
        /// </summary>
        public ColumnSelectorController()
        {
            this.columnSelectorModel = new ColumnSelectorModel();
        }

        #region public methods
        /// <summary>
        /// This method is called right after the ZenlaDex has instantiated the controller. This method does the
        /// actual instantiation of the view and model and returns an object that implements the Controller
        /// Interface for further ZenlaDex manipulation of the component contained in this DLL.
        /// </summary>
        /// <returns>true on success and false on failure</returns>
        public override bool Initialize()
        {
            try
            {
                log.DebugFormat("Initialize(): initializing column selector controller");

                // Columns must be loaded before the view is created, because CreateView hands
                // this.columns to the view.
                this.InitializeColumns();

                this.CreateView();

                // This leaves room for two scroll bar widths. For example, a 600 px grid with a 17
                // px scroll bar gives a container width of 634.
                this.componentContainer.Width = this.columnSelectorView.GridWidth + SystemInformation.VerticalScrollBarWidth * 2;

                if (this.InitializedEvent != null)
                {
                    this.InitializedEvent(this);
                }
            }
            catch (Exception exception)
            {
                // Any failure in loading or building the view is logged, and the method reports
                // false instead of throwing.
                ExceptionLogger.LogException(exception, "Initialize(): unable to load column selector model and view, error: ", true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// This initializes all the columns that will be displayed on the screen.
        /// </summary>
        protected virtual void InitializeColumns()
        {
            // get the columns from the database
            this.columnSelectorModel.ListType = this.ListType;
            // ListType must be set before Initialize, because the model picks the available
            // columns from it.
            this.columns = this.columnSelectorModel.GetAvailableColumns();
            // The list is kept sorted, so the view always receives the columns in comparer order.
            this.columns.Sort(new ColumnStructComparer());

            this.SetSelectedColumns();
        }

        /// <summary>
        /// This creates the appropriate view based on the controller type.
        /// </summary>
        protected virtual void CreateView()
        {
            // create and load the view
            this.columnSelectorView = new ColumnSelectorView();
            this.columnSelectorView.Parent = this.componentContainer;
            this.columnSelectorView.Columns = this.columns;
            this.columnSelectorView.WorklistSchema = this.WorklistSchema;
            this.columnSelectorView.AllowColumnResize = this.allowColumnResize;
            // These handlers are removed again in ShutDown, before the view is disposed.
            this.columnSelectorView.RefreshRequiredEvent += this.columnSelectorView_RefreshRequired;
            this.columnSelectorView.workListColumnsChangedEvent += this.columnSelectorView_workListColumnsChangedEvent;
            this.columnSelectorView.ListType = this.ListType;
            this.columnSelectorView.Initialize();

            // size the column headers to fit in the view
            this.columnSelectorView.SetColumnHeaders();
        }

        /// <summary>
        /// This method is called after the view has finished displaying and before ZenlaDex destructs the controller.
        /// </summary>
        public override void ShutDown()
        {
            if (this.columnSelectorView != null)
            {
                columnSelectorView.RefreshRequiredEvent -= this.columnSelectorView_RefreshRequired;
                columnSelectorView.workListColumnsChangedEvent -= this.columnSelectorView_workListColumnsChangedEvent;
                this.columnSelectorView.ShutDown();

                this.columnSelectorView.Dispose();
                this.columnSelectorView = null;
            }

            // Clearing the events drops subscribers so they are not called after shutdown.
            this.InitializedEvent = null;
            this.workListColumnsChanged = null;
            this.columnSelectorModel = null;
        }

        /// <summary>
        /// This is called when columns have changed
        /// </summary>
        public void ColumnsChanged()
        {
            this.UpdateColumns();
        }

        /// <summary>
        /// This updates the columns in the view after new columns have been initialized
        /// </summary>
        protected virtual void UpdateColumns()
        {
            // Selection flags are recomputed against the current WorklistSchema before the view is
            // refreshed.
            this.SetSelectedColumns();
            this.columnSelectorView.Columns = this.columns;
            this.columnSelectorView.RefreshColumns();
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// This will compare the current working list, retrieved at the beginning, to the avaialable column list
        /// and determine which columns are currently selected by the user.
        /// </summary>
        protected void SetSelectedColumns()
        {
            // WorklistSchema must be non-null here. Every column starts unselected and is marked
            // only when a schema column maps to it.
            foreach (ColumnStruct column in this.columns)
            {
                // set the column as unselected by default
                column.isSelected = false;
                foreach (WrappedDataGridColumn wrappedColumn in this.worklistSchema.WorkListColumns)
                {
                    WorkListDataColumn dataColumn = wrappedColumn as WorkListDataColumn;
                    if (dataColumn != null)
                    {
                        // if the mapping is not null
                        if (dataColumn.Mapping != null)
                        {
                            // Only mappings of the form "table.column" with exactly one dot are
                            // considered. Any other shape never selects a column.
                            string[] mapping = dataColumn.Mapping.Split('.');
                            if (mapping.Length == 2)
                            {
                                string attributeTable = mapping[0];
                                string attributeColumn = mapping[1];

                                // if the tables are the same
                                if (String.Compare(attributeTable, column.attributeClass, true, CultureInfo.InvariantCulture) == 0 &&
                                    String.Compare(attributeColumn, column.attributeName, true, CultureInfo.InvariantCulture) == 0)
                                {
                                    // ignore columns with caption == -1
                                    // This is a feature to enable adding new columns with ZenlaDex updates that will be hidden from end users
                                    // unless they are turned on in the ZenlaDex.  This makes ZenlaDex upgrades less painful from ZenlaDex perspective.
                                    if (dataColumn.Caption == "-1")
                                    {
                                        // A caption of "-1" stops the search with the column left
                                        // unselected, even though its mapping matches.
                                        break;
                                    }

                                    // set as selected
                                    column.isSelected = true;
                                    // The first matching schema column decides, and later ones are
                                    // not checked.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        #region event handlers

        /// <summary>
        /// This gets called by the view when a refresh is required.
        /// </summary>
        /// <param name="sender">The calling object</param>
        protected void columnSelectorView_RefreshRequired(Object sender)
        {
            // This only raises the flag; the search itself is left to whoever reads
            // RefreshRequired.
            this.refreshRequired = true;
        }

        /// <summary>
        /// Handle the event when the worklist columns are changed.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        protected void columnSelectorView_workListColumnsChangedEvent(Object sender)
        {
            if (workListColumnsChanged != null)
            {
                workListColumnsChanged(this);
            }
        }

        #endregion event handlers

        #endregion private methods
    }
}

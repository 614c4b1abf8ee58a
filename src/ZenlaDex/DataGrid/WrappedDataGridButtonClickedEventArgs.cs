namespace ZenlaDex.DataGrid
{
	using System;
	using System.Windows.Forms;

	using ZenlaDex;
	using ZenlaDex.Clinical;
	using ZenlaDex.Framework;
	using ZenlaDex.Pacs.Framework;
	using ZenlaDex.Clinical.Data;

	using C1.Win.C1FlexGrid;
	
    public class WrappedDataGridButtonClickedEventArgs : EventArgs
    {
        #region Public Enum ViewAction

        /// <summary>
        /// Tells the handler whether the clicked item is being opened, added to what is open, or
        /// neither.
        /// </summary>
        public enum ViewAction
        {
            NotViewing, Adding, Viewing,

            // Actions no member above means
            ViewDouble = 3,
            Edit = 4,
            Remove = 5,
            Review = 6,
            StartViewer = 7,
            CloseAll = 8
        }

        #endregion Public Enum ViewAction

        #region Public property StudyLockJustEngaged

        public bool StudyLockJustEngaged { get; private set; }

        #endregion Public property StudyLockJustEngaged

        #region Public property ActionId

        public string ActionId { get; set; }

        #endregion Public property ActionId

        #region Public property Item

        public IWorkListItem Item { get; set; }

        #endregion Public property Item

        #region Public property Viewing

        /// <summary>
        /// This can be:
        ///     - Adding
        ///     - Viewing
        ///     - NotViewing
        /// </summary>
        public ViewAction Viewing { get; set; }

        #endregion Public property Viewing

        #region Public property AccelerateViewing

        /// <summary>
        /// Accelerate viewing if this property is set to true.  When viewing from the OPEN button, it should be false
        /// because all the items in the current collection should be loaded.
        /// When user checks a check box and hits the OPEN button, the acceleration should be true and we want
        /// to avoid unchecking (hiding) of them.
        /// </summary>
        public bool AccelerateViewing { get; set; }

        #endregion Public property AccelerateViewing

        #region Public property DoubleClick

        public bool DoubleClick { get; set; }

        #endregion Public property DoubleClick

        #region Public Constructor WrappedDataGridButtonClickedEventArgs

        /// <summary>
        /// Starts with both the lock-engaged flag and acceleration off.
        /// </summary>
        public WrappedDataGridButtonClickedEventArgs(string actionId, IWorkListItem item, ViewAction viewing)
            : this(actionId, item, viewing, false)
        {
        }

        /// <summary>
        /// DoubleClick is set to false after the chained constructor runs, so every constructor
        /// leaves it false and callers must set it afterwards.
        /// </summary>
        public WrappedDataGridButtonClickedEventArgs(string actionId, IWorkListItem item, ViewAction viewing, bool studyLockJustEngaged) 
            : this(actionId, item, viewing, studyLockJustEngaged, false)
        {
            this.DoubleClick = false;
        }

        /// <summary>
        /// StudyLockJustEngaged can only be set here because its setter is private.
        /// </summary>
        public WrappedDataGridButtonClickedEventArgs(string actionId, IWorkListItem item, ViewAction viewing, bool studyLockJustEngaged, bool accelerateViewing)
        {
            this.ActionId = actionId;
            this.Item = item;
            this.Viewing = viewing;
            this.StudyLockJustEngaged = studyLockJustEngaged;
            this.AccelerateViewing = accelerateViewing;
        }

        #endregion Public Constructor WrappedDataGridButtonClickedEventArgs
    }
}

/*
 * Event data for closing a view configuration. Whether to apply changes and the modified form
 * definition set are fixed at construction and read-only. CancelClosing is a writable flag that
 * handlers can set.
 */
namespace ZenlaDex.TextArea.ViewConfiguration
{
    /// <summary>
    /// ClosingEventArgs for ApplyChanges.
    /// </summary>
    public class ClosingEventArgs : System.ComponentModel.CancelEventArgs
    {

        #region Members

        private bool _applyChanges;
        private FormDefinitionSet _modifiedFormDefinitionSet;
        private bool _cancelClosing;

        #endregion //Members

        #region Constructors

        public ClosingEventArgs(
            bool applyChanges,
            FormDefinitionSet modifiedFormDefinitionSet)
        {
            _applyChanges = applyChanges;
            _modifiedFormDefinitionSet = modifiedFormDefinitionSet;
        }

        #endregion //Constructors

        #region Properties

        public bool ApplyChanges { get { return _applyChanges; } }

        public FormDefinitionSet ModifiedFormDefinitionSet { get { return _modifiedFormDefinitionSet; } }
        
        /// <summary>
        /// Kept in its own field, separate from the inherited Cancel property; setting one does not
        /// change the other.
        /// </summary>
        public bool CancelClosing
        {
            get { return _cancelClosing; }
            set { _cancelClosing = value; }
        } 

        #endregion
    }
}

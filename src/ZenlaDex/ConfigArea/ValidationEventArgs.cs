namespace ZenlaDex.ConfigArea
{
    #region Using

    using System.Windows.Forms;
    using ZenlaDex.Framework;

    #endregion
    /// <summary>
    /// Used to handle validation for the ClientConfiguration screens.
    /// </summary>        
    public class ValidationEventArgs
    {
        /// <summary>
        /// Plain data holder; no property checks its value.
        /// </summary>
        private Control control;
        private ValidationType type;
        private ValidationResult result;
        private string message;
        private string selectedRoleDN;
        /// <summary>
        /// See Cancelling.
        /// </summary>
        private bool cancelling;
        private bool newErrorWithExistingItem;

        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>The control.</value>
        public Control Control
        {
            get { return this.control; }
            set { this.control = value; }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public ValidationType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public ValidationResult Result
        {
            get { return this.result; }
            set { this.result = value; }
        }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        /// <summary>
        /// Gets or sets the selected role DN.
        /// </summary>
        /// <value>The selected role DN.</value>
        public string SelectedRoleDN
        {
            get { return this.selectedRoleDN; }
            set { this.selectedRoleDN = value; }
        }

        /// <summary>
        /// True when the user is cancelling a change to a subcontrol and
        /// pressing yes will revals the selected item;
        /// </summary>
        /// <value><c>true</c> if cancelling; otherwise, <c>false</c>.</value>
        public bool Cancelling
        {
            // Property with no extra logic.
            get { return this.cancelling; }
            set { this.cancelling = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [new error with existing item].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [new error with existing item]; otherwise, <c>false</c>.
        /// </value>
        public bool NewErrorWithExistingItem
        {
            get { return this.newErrorWithExistingItem; }
            set { this.newErrorWithExistingItem = value; }
        }
    }
}

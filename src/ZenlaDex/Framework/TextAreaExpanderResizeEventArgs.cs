namespace ZenlaDex.Framework
{
    /// <summary>
    /// EventArgs for the TextAreaExpanderResize-event.
    /// </summary>
    public class TextAreaExpanderResizeEventArgs : ApplicationEventArgs
	{
        #region Nested enums

        /// <summary>
        /// The kind of resize being applied.
        /// </summary>
        public enum ExpanderResizeActions
        {
            /// <summary>
            /// Minimize the expander
            /// </summary>
            Minimize,

            /// <summary>
            /// Maximize the expander
            /// </summary>
            Maximize,

            /// <summary>
            /// Restore the expander
            /// </summary>
            Restore,
        }

        /// <summary>
        /// The reporting expander being resized.
        /// </summary>
        public enum TextAreaExpanders
        {
            /// <summary>
            /// Report Expander
            /// </summary>
            Report,

            /// <summary>
            /// Order Expander
            /// </summary>
            Order,

            /// <summary>
            /// Study Expander
            /// </summary>
            Study,

            // Expander no member above means
            StudyComments = 3
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The expander being resized.
        /// </summary>
        public TextAreaExpanders Expander { get; private set; }

        /// <summary>
        /// The kind of resize being applied.
        /// </summary>
        public ExpanderResizeActions Action { get; private set; }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public TextAreaExpanderResizeEventArgs(TextAreaExpanders expander, ExpanderResizeActions action)
            : base("TextAreaExpanderResize")
        {
            this.Expander = expander;
            this.Action = action;
        }
	}
}

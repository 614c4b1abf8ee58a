namespace ZenlaDex.Framework
{
    /// <summary>
    /// Class used when sending the TriggerContextActionEvent.
    /// </summary>
    public class ContextActionEventArgs : ApplicationEventArgs
    {
        #region Nested enums

        /// <summary>
        /// The kind of action
        /// </summary>
        public enum ActionType
        {
            /// <summary>
            /// Open information with active study into keyImages
            /// </summary>
            KeyImage,

            /// <summary>
            /// Open information with active study into teachingFiles
            /// </summary>
            TeachingFiles,

            /// <summary>
            /// Open information with active study into export
            /// </summary>
            Export,

            /// <summary>
            /// Open information with active study into transmit
            /// </summary>
            Transmit,

            /// <summary>
            /// Open information with active study into reading list
            /// </summary>
            Worklist,

            // Names the main controller and display use for the same actions
            AddToTeachingFile = TeachingFiles,
            AddImagesToTeachingFile = TeachingFiles,
            ExportImages = Export,
            AddToWorklist = Worklist,
            ShowWorkListDialog = Worklist
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// The type of action.
        /// </summary>
        public ActionType Action { get; set; }

        /// <summary>
        /// Selection of image(s).
        /// </summary>
        public string SelectionXML { get; set; }

        /// <summary>
        /// Description of image(s).
        /// </summary>
        public string DescriptionXML { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Both XML strings are stored as given, with no parsing or checking.
        /// </summary>
        public ContextActionEventArgs(ActionType action, string selection, string description)
            : base("ContextAction")
        {
            Action = action;
            SelectionXML = selection;
            DescriptionXML = description;
		}

        #endregion
    }
}

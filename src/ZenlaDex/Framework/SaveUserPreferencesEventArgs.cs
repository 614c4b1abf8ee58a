namespace ZenlaDex.Framework
{
    /// <summary>
    /// Class to request the save of the latest user preferences even if no changes were detected
    /// </summary>
    public class SaveUserPreferencesEventArgs : ApplicationEventArgs
    {
        #region constructor

        /// <summary>
        /// The SaveUserPreferencesEventArgs constructor
        /// </summary>
        public SaveUserPreferencesEventArgs() : base("SaveUserPreferencesEventArgs")
        {
        }

        #endregion
    }
}

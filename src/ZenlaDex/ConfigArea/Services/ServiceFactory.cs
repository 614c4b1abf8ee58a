namespace ZenlaDex.ConfigArea.Services
{
    /// <summary>
    /// Static class holder for all services used in config area.
    /// </summary>
    public static class ServiceFactory
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        static ServiceFactory()
        {
            // These default instances can be replaced through the setters, for example with stubs,
            // before or after first use, because every property is settable.
            FileDialogService = new FileDialogService();
            PasswordService = new PasswordService();
            MessageDialogService = new MessageDialogService();
            ProgressDialogService = new ProgressDialogService();
        }

        /// <summary>
        /// Gets/Sets FileDialogService instance.
        /// </summary>
        public static IFileDialogService FileDialogService { get; set; }
        /// <summary>
        /// Gets/Sets PasswordService instance.
        /// </summary>
        public static IPasswordService PasswordService { get; set; }
        /// <summary>
        /// Gets/Sets MessageDialogService instance.
        /// </summary>
        public static IMessageDialogService MessageDialogService { get; set; }
        /// <summary>
        /// Gets/Sets ProgressDialogService instance.
        /// </summary>
        public static IProgressDialogService ProgressDialogService { get; set; }
    }
}

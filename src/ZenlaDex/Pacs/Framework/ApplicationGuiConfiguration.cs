namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// A class to store GUI related configuration details.
    /// </summary>
    public sealed class ApplicationGuiConfiguration
    {
        /// <summary>
        /// If there is more than one monitor, which one should show the image display window,
        /// monitor index of 0 is found on the left (index numbering is consistent with .NET Screen.AllScreens property).
        /// </summary>
        private int showImageDisplayOnWhichScreen;

        /// <summary>
        /// In a case of multiple monitors, which monitor should we show the extended windows? 
        /// </summary>
        private int displayExtendedMonitor;


        /// <summary>
        /// The title bar on the screen.
        /// </summary>
        private string windowCaption = null;

        /// <summary>
        /// The default title bar on the screen.
        /// </summary>
        private string defaultWindowCaption;


        /// <summary>
        /// Gets/sets the index of which screen should show the image display window
        /// </summary>
        public int ShowImageDisplayOnWhichScreen
        {
            get
            {
                return showImageDisplayOnWhichScreen;
            }
            set
            {
                showImageDisplayOnWhichScreen = value;
            }
        }

        /// <summary>
        /// Gets/sets the index of which screen should show the extended windows 
        /// </summary>
        public int DisplayExtendedMonitor
        {
            get
            {
                return displayExtendedMonitor;
            }
            set
            {
                displayExtendedMonitor = value;
            }
        }
        /// <summary>
        /// Gets/sets text in the title bar
        /// </summary>
        public string WindowCaption
        {
            get
            {
                return windowCaption;
            }
            set
            {
                windowCaption = value;
            }
        }
        /// <summary>
        /// Gets/sets default text in the title bar
        /// </summary>
        public string DefaultWindowCaption
        {
            get
            {
                return defaultWindowCaption;
            }
            set
            {
                defaultWindowCaption = value;
            }
        }

		/// <summary>
		/// When number of monitors for image display has changed, everyone is informed about it
		/// using this event. Note that you can modify this proposal by the delegate, i.e.
		/// you can have multiple delegates setting the value, and in the end we take the
		/// choice given by the last delegate.
		/// </summary>
        public delegate void NumberOfMonitorsForImageDisplayChangeEvent(object sender, ref int proposedNumberOfMonitors);
        /// <summary>
        /// The event is static, so every handler sees proposals from all instances, and a
        /// subscriber stays referenced until it unsubscribes.
        /// </summary>
        public static event NumberOfMonitorsForImageDisplayChangeEvent numberOfMonitorsForImageDisplayChangeEvent;

        /// <summary>
        /// Only ever written through the property setter, so it holds the value after every handler
        /// has had its say.
        /// </summary>
        private int numberOfMonitorsForImageDisplay;

		/// <summary>
		/// This is the number of monitors which are used to display images.  If there are only two
		/// monitors in the system, then this value cannot be larger than one.
		/// </summary>
		public int NumberOfMonitorsForImageDisplay
		{
			get
			{
				return numberOfMonitorsForImageDisplay;
			}
			set
			{
				//Give chance to override the value by anyone.
				int tmpValue = value;
				// With no subscribers the proposed value is stored unchanged.
				if (numberOfMonitorsForImageDisplayChangeEvent != null)
					numberOfMonitorsForImageDisplayChangeEvent(this, ref tmpValue);
				// Handlers run in subscription order, each seeing the previous one's change, so
				// the last handler to assign wins. No range check is applied to the final value.
				numberOfMonitorsForImageDisplay = tmpValue;
			}
		}

		/// <summary>
		/// This field specify which monitor to use for displaying the main desktop (the worklist etc windows)
		/// </summary>
		private int showListOnWhichScreen;

		/// <summary>
		/// Getter and setter for which monitor to use for displaying main desktop
		/// </summary>
		public int ShowListOnWhichScreen
		{
			// Not checked against the number of screens; a caller indexing Screen.AllScreens must
			// bound it.
			get { return showListOnWhichScreen; }
			set { showListOnWhichScreen = value; }
		}

		/// <summary>
		/// Default Feature Button Bitmap width
		/// </summary>
		public static int DefaultFeatureButtonBMPWidth = 22;

		/// <summary>
		/// Default Feature Button Bitmap height
		/// </summary>
		public static int DefaultFeatureButtonBMPHeight = 22;

		/// <summary>
		/// Which window has focus
		/// </summary>
		public WhatHasFocusEnum WhatHasFocus
		{
			// Plain auto-property; it raises no notification when focus changes.
			get; set;
		}
	}
}

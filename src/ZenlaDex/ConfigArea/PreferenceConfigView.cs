/*
 * Lays out a configuration view as a navigator panel and a details panel separated by a splitter,
 * and repaints both panels whenever the splitter is resized. The constructor attaches the
 * splitter's SizeChanged handler and ShutDown detaches it, so the two must stay paired.
 */
#region

using System.ComponentModel;
using System.Reflection;
using log4net;

using System;

#endregion

namespace ZenlaDex.ConfigArea
{
	/// <summary>
    /// Class PreferenceConfigView.
	/// </summary>
	internal class PreferenceConfigView : BaseConfigView
	{
		#region Fields

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType.FullName);

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		#endregion Fields

		#region Constructors and Destructors

		/// <summary>
        /// Initializes a new instance of the <see cref="PreferenceConfigView"/> class.
		/// </summary>
		public PreferenceConfigView()
		{
			// Uses fixed sizes: the details panel starts at x 207 and is 1028 wide, so 207 + 1028
			// gives the 1235-pixel view width.
			InitializeComponent();
		}
		#endregion Constructors and Destructors

		#region Protected and Private

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (null != components)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// initialize cooperSplitter, navigatorPanel and detailsPanel. 
        /// </summary>
	    private void InitializeComponent()
        {

            cooperSplitter.MinSize = 0;
            cooperSplitter.Name = "cooperSplitter";
            cooperSplitter.SizeChanged += cooperSplitter_SizeChanged;
            this.navigatorPanel.Name = "navigatorPanel";
            this.navigatorPanel.Size = new System.Drawing.Size(200, 834);

            this.detailsPanel.Location = new System.Drawing.Point(207, 0);
            this.detailsPanel.Name = "detailsPanel";
            this.detailsPanel.Size = new System.Drawing.Size(1028, 834);

        
            this.Name = "PreferenceConfigView";
            this.Size = new System.Drawing.Size(1235, 834);
        }

        /// <summary>
        /// shutdown the page of config.
        /// </summary>
        public override void ShutDown() {
            try {
                 if (cooperSplitter != null) {
                    // Detached before the base shutdown runs, so a later resize no longer repaints
                    // these panels.
                    cooperSplitter.SizeChanged -= cooperSplitter_SizeChanged;
                }
                 base.ShutDown();
            }
		    catch(Exception e) {
                // A failure in either step goes to the helper instead of reaching the caller.
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        private void cooperSplitter_SizeChanged(object sender, EventArgs e) {
            // Passing true also invalidates the panels' child controls.
            navigatorPanel.Invalidate(true);
            detailsPanel.Invalidate(true);
        }
	    #endregion Protected and Private
    }
}

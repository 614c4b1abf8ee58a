/*
 * Builds a fill-docked view with two panels: a config panel for the configuration content, and an
 * empty panel that starts disabled and hidden and shows a localized loading label. GetContainer
 * returns one of the panels by name. showEmptyPanel switches which panel is enabled and visible.
 * ShutDown clears the child controls, runs the base shutdown, then disposes both panels, and
 * passes any exception to ConfigAreaHelper.
 */
namespace ZenlaDex.ConfigArea
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
	using System.Web.Services;

    using ZenlaDex.Framework;
    using ZenlaDex.LanguageResources;
    
	/// <summary>
	/// Main view of the ConfigArea. This view holds the config
	/// </summary>
	internal class ConfigAreaView : BaseComponentView
	{
	    private Container components;
	    private Panel configPanel;
        private Panel emptyPanel;
        private Label loadingLabel;

		public ConfigAreaView()
		{
			// must be done before setting any property so the
			// designer will work.
			this.InitializeComponent();
			
			// Because the empty panel starts disabled and hidden, the config panel is what shows
			// until GetContainer or showEmptyPanel reveals the empty one.
			emptyPanel = new Panel();
			emptyPanel.BackColor = GuiColors.TextareaBackground;
			emptyPanel.Enabled = false;
		    emptyPanel.Visible = false;
			emptyPanel.Dock = DockStyle.Fill;
			this.Controls.Add(emptyPanel);

			loadingLabel = new Label();
			emptyPanel.Controls.Add(loadingLabel);
			loadingLabel.Font = GuiFonts.LargeBold(this);
			loadingLabel.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
			loadingLabel.TextAlign = ContentAlignment.MiddleCenter;
			loadingLabel.Dock = DockStyle.Fill;
			loadingLabel.Text = LR.GetString("LR_LOADING") + "...";
			
			configPanel = new Panel();
			configPanel.Dock = DockStyle.Fill;
			configPanel.BackColor = GuiColors.TextareaBackground;
			this.Controls.Add(configPanel);

		    this.Dock = DockStyle.Fill;
		}

	/// <summary>
	/// Initialize this object
	/// </summary>
      	/// <returns>True if init was ok, false if it was not</returns>
	    public override bool Initialize()
	    {
		    return true;
	    }

        public override Control GetContainer(string whichContainer)
        {
            switch (whichContainer)
            {
                // Only the exact, case-sensitive name "ConfigArea" returns the config panel.
                case "ConfigArea":
                    return this.configPanel;
                // Any other name, including null, enables and shows the empty panel as a side
                // effect and returns it. The config panel's state is left unchanged.
                default:
                    {
                        this.emptyPanel.Enabled = true;
                        this.emptyPanel.Visible = true;
                        return this.emptyPanel;
                    }
            }
        }

        public void showEmptyPanel(bool show)
        {
            if (show)
            {
                // The view is hidden around the swap and shown again only after both panels have
                // their new state.
                this.Hide();
                this.configPanel.Enabled = false;
                this.configPanel.Visible = false;
                this.emptyPanel.Enabled = true;
                this.emptyPanel.Visible = true;
                this.Show();
            }
            else
            {
                this.Hide();
                this.emptyPanel.Enabled = false;
                this.emptyPanel.Visible = false;
                this.configPanel.Enabled = true;
                this.configPanel.Visible = true;
                this.Show();
            }
            
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
            
			base.Dispose(disposing);
		}


        public override void ShutDown()
        {
            try
            {
                // Controls.Clear removes the panels from the view without disposing them, so they
                // are disposed explicitly after the base shutdown.
                if (this.Controls != null)
                    this.Controls.Clear();
                base.ShutDown();
                this.emptyPanel.Dispose();
                this.configPanel.Dispose();
            }
            catch (Exception ex)
            {
                // An exception from any step, including disposing the panels, goes to
                // ConfigAreaHelper and is not rethrown here. Steps after the failing one are
                // skipped.
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ConfigAreaView
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "ConfigAreaView";
			this.Size = new System.Drawing.Size(748, 660);
			this.ResumeLayout(false);

		}
		#endregion
    }
}

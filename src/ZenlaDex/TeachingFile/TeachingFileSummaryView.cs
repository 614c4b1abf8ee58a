/*
 * Shows a teaching file's description, saved-in folder path and reference-link count as stacked
 * labels in a view that fills its parent. Initialize applies localized captions, colors and fonts
 * for the configured screen and blanks the detail labels, so data pushed through LoadViewData
 * before it runs would be wiped. The Layout handler repositions every label on each layout pass,
 * replacing the designer coordinates so each detail sits just right of its caption. ShutDown
 * disposes the labels themselves, while Dispose releases the designer container.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;


namespace ZenlaDex.TeachingFile
{
	/// <summary>
	/// Summary view of a teaching file: description, location and reference link count.
	/// </summary>
	public class TeachingFileSummaryView : BaseComponentView
	{
        private static readonly ILog log = LogManager.GetLogger(typeof(TeachingFileSummaryView));

		private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Label descriptionDetail;
		private System.Windows.Forms.Label locationLabel;
		private System.Windows.Forms.Label locationDetail;
		private System.Windows.Forms.Label linksLabel;
        private System.ComponentModel.Container components = null;

        // --- view port
        private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;


		public TeachingFileSummaryView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


        /// <summary>
        /// Always reports success; the view has no failing setup step here.
        /// </summary>
        public override bool Initialize()
        {
            log.Info("Initialize(): setting up TeachingFileSummary view");

            Dock = DockStyle.Fill;
            BackColor = GuiColors.TextareaBackground;
            // The font comes from the screen chosen in the GUI setup, read once when the field is
            // initialized, so a later change to that setting does not affect an existing view.
            Font = GuiFonts.NormalRegular(screenIndex);

            headerLabel.Text = LanguageResources.LR.GetString("LR_TEACHING_FILE");
            headerLabel.ForeColor = GuiColors.TextareaText;
            headerLabel.Font = GuiFonts.NormalBold(screenIndex);

            descriptionLabel.Text = LanguageResources.LR.GetString("LR_DESCRIPTION") + ":";
            descriptionLabel.ForeColor = GuiColors.TextareaTextTitle;
            descriptionDetail.Text = "";
            descriptionDetail.ForeColor = GuiColors.TextareaText;

            locationLabel.Text = LanguageResources.LR.GetString("LR_SAVED_IN") + ":";
            locationLabel.ForeColor = GuiColors.TextareaTextTitle;
            locationDetail.Text = "";
            locationDetail.ForeColor = GuiColors.TextareaText;
            locationDetail.Font = GuiFonts.SmallBoldUnderline(screenIndex);

            // Starts the count at "0" until PopulateReferenceLinkCount supplies the real value.
            linksLabel.Text = LanguageResources.LR.GetString("LR_CONTAINS_N_REF_LINKS", "0");
            linksLabel.ForeColor = GuiColors.TextareaTextTitle;

            log.Info("Initialize(): finished setting up TeachingFileSummary view");
            return true;
        }


        /// <summary>
        /// Disposes only the six labels and leaves the view itself to Dispose.
        /// </summary>
        public override void ShutDown()
        {
            log.Debug("ShutDown(): shutting down Summary View");
            this.headerLabel.Dispose();
            this.descriptionLabel.Dispose();
            this.descriptionDetail.Dispose();
            this.locationLabel.Dispose();
            this.locationDetail.Dispose();
            this.linksLabel.Dispose();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose call; a finalizer pass
			// (disposing false) goes straight to the base class.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.headerLabel = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionDetail = new System.Windows.Forms.Label();
            this.locationLabel = new System.Windows.Forms.Label();
            this.locationDetail = new System.Windows.Forms.Label();
            this.linksLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // headerLabel
            // 
            this.headerLabel.AutoSize = true;
            this.headerLabel.BackColor = System.Drawing.Color.Transparent;
            this.headerLabel.Location = new System.Drawing.Point(20, 20);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new System.Drawing.Size(109, 20);
            this.headerLabel.TabIndex = 0;
            this.headerLabel.Text = "headerLabel";
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.BackColor = System.Drawing.Color.Transparent;
            this.descriptionLabel.Location = new System.Drawing.Point(20, 50);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(75, 20);
            this.descriptionLabel.TabIndex = 0;
            this.descriptionLabel.Text = "descriptionLabel";
            // 
            // descriptionDetail
            // 
            this.descriptionDetail.AutoSize = true;
            this.descriptionDetail.BackColor = System.Drawing.Color.Transparent;
            this.descriptionDetail.Location = new System.Drawing.Point(120, 50);
            this.descriptionDetail.Name = "descriptionDetail";
            this.descriptionDetail.Size = new System.Drawing.Size(75, 20);
            this.descriptionDetail.TabIndex = 0;
            this.descriptionDetail.Text = "descriptionDetail";
            // 
            // locationLabel
            // 
            this.locationLabel.AutoSize = true;
            this.locationLabel.BackColor = System.Drawing.Color.Transparent;
            this.locationLabel.Location = new System.Drawing.Point(20, 80);
            this.locationLabel.Name = "locationLabel";
            this.locationLabel.Size = new System.Drawing.Size(75, 20);
            this.locationLabel.TabIndex = 0;
            this.locationLabel.Text = "locationLabel";
            // 
            // locationDetail
            // 
            this.locationDetail.AutoSize = true;
            this.locationDetail.BackColor = System.Drawing.Color.Transparent;
            this.locationDetail.Location = new System.Drawing.Point(120, 80);
            this.locationDetail.Name = "locationDetail";
            this.locationDetail.Size = new System.Drawing.Size(75, 20);
            this.locationDetail.TabIndex = 0;
            this.locationDetail.Text = "locationDetail";
            // 
            // linksLabel
            // 
            this.linksLabel.AutoSize = true;
            this.linksLabel.BackColor = System.Drawing.Color.Transparent;
            this.linksLabel.Location = new System.Drawing.Point(20, 110);
            this.linksLabel.Name = "linksLabel";
            this.linksLabel.Size = new System.Drawing.Size(75, 20);
            this.linksLabel.TabIndex = 0;
            this.linksLabel.Text = "linksLabel";
            // 
            // TeachingFileSummaryView
            // 
            this.Controls.Add(this.headerLabel);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.descriptionDetail);
            this.Controls.Add(this.locationLabel);
            this.Controls.Add(this.locationDetail);
            this.Controls.Add(this.linksLabel);
            this.AutoScroll = true;
            this.Name = "TeachingFileSummaryView";
            this.Size = new System.Drawing.Size(150, 200);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.TeachingFileSummaryView_Layout);
            this.ResumeLayout(false);

		}

        /// <summary>
        /// Runs on every layout pass, so sizes that AutoSize recomputes after text changes move the
        /// following rows. Example: with a header 20 high, the description row starts at 10 + 20 +
        /// 2 × 10 = 50, and its detail starts 2 pixels right of the caption's right edge.
        /// </summary>
        private void TeachingFileSummaryView_Layout(object sender, LayoutEventArgs e)
        {
            // Holds layout while six positions change, so the view does not re-lay out after each
            // move.
            SuspendLayout();

            // --- spacing
            int verticalSpace = 10;
            int horizontalSpace = 10;

            // --- tweak positions to have label and data displayed on one line
            headerLabel.Location        = new Point(horizontalSpace, verticalSpace);
            descriptionLabel.Location   = new Point(horizontalSpace, headerLabel.Top + headerLabel.Height + 2 * verticalSpace);
            descriptionDetail.Location  = new Point(descriptionLabel.Left + descriptionLabel.Width + 2, descriptionLabel.Top);
            // The location row uses a single gap, while the header and links rows are separated by
            // a double gap.
            locationLabel.Location      = new Point(horizontalSpace, descriptionLabel.Top + descriptionLabel.Height + verticalSpace);
            locationDetail.Location     = new Point(locationLabel.Left + locationLabel.Width + 2, locationLabel.Top);
            linksLabel.Location         = new Point(horizontalSpace, locationLabel.Top + locationLabel.Height + 2* verticalSpace);

            ResumeLayout();
        }
 

		#endregion


        #region Data

        public void LoadViewData(string description, string folderPath)
        {
            descriptionDetail.Text = description;
            locationDetail.Text = folderPath;
        }

        /// <summary>
        /// The count is passed as text and substituted into the localized sentence template.
        /// </summary>
        public void PopulateReferenceLinkCount(String refLinkCount)
        {
            linksLabel.Text = LanguageResources.LR.GetString("LR_CONTAINS_N_REF_LINKS", refLinkCount);
        }

        #endregion Data
	}
}

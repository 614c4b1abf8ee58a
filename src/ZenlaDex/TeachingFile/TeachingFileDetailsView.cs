/*
 * A two-column Windows Forms view that shows read-only details of a teaching-file study: study
 * fields and patient data on the left, reason for study and comments on the right.
 * InitializeComponent creates the controls and places them in the two panels. Initialize then sets
 * localized captions, colors and fonts and blanks the values. The Layout handler repositions every
 * control on each layout pass, and LoadViewData either fills the values from a DataRow or clears
 * them.
 */
using System; 
using System.Drawing; 
using System.Text;
using System.ComponentModel; 
using System.Windows.Forms; 
using System.Drawing.Drawing2D; 
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;

using log4net;

using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Instrumentation;
using System.ComponentModel.Design;

namespace ZenlaDex.TeachingFile
{
    /// <summary>
    /// TeachingFileDetailsView is the view obtained from the ViewSystem
    /// </summary>
    public class TeachingFileDetailsView : ZenlaDex.Framework.BaseComponentView
    {
        private System.Windows.Forms.Panel leftPanel;
        private System.Windows.Forms.Panel rightPanel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label studyDescriptionLabel, studyDescriptionDetails;
        private System.Windows.Forms.Label bodyPartLabel, bodyPartDetails;
        private System.Windows.Forms.Label modalityLabel, modalityDetails;
        private System.Windows.Forms.Label specialtyLabel, specialtyDetails;
        private System.Windows.Forms.Label patientAgeLabel, patientAgeDetails;
        private System.Windows.Forms.Label patientSexLabel, patientSexDetails;
        private System.Windows.Forms.Label patientHistoryLabel;
        private System.Windows.Forms.TextBox patientHistoryText;
        private System.Windows.Forms.Label reasonForStudyLabel, reasonForStudyDetails;

        private System.Windows.Forms.Label studyCommentsLabel;
        private System.Windows.Forms.RichTextBox studyCommentsText;

        /// <summary>
        /// Nothing is added to this container in the code shown, so the tooltip is disposed
        /// separately in Dispose.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private static readonly ILog log = LogManager.GetLogger(typeof(TeachingFileDetailsView));
        //Added to support multiple monitors
        private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

        /// <summary>
        /// Only builds the controls. Captions, colors and fonts come from Initialize, and the
        /// screen index used to pick fonts is read from configuration when the instance is created.
        /// </summary>
        public TeachingFileDetailsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is overriden from IView
        /// </summary>
        /// <returns>a bool value tells whether the details view is successfully initialized or not</returns>
        public override bool Initialize()
        {
            log.Info("Initialize(): setting up TeachingFileDetails view");

            // The view fills its host, and the Layout handler then splits that space into two
            // equal panels.
            Dock = DockStyle.Fill;			
            BackColor = GuiColors.TextareaBackground;

            // Adjusted font size and type of all labels and details view
            Font = GuiFonts.NormalRegular(screenIndex);

            //
            // Study Description
            //
            studyDescriptionLabel.Text = LR.GetString("LR_STUDY_DESCRIPTION") + ":";
            // This caption is the only one given a bold font; the other captions inherit the
            // regular font set on the view above.
            studyDescriptionLabel.ForeColor = GuiColors.TextareaTextTitle;
            studyDescriptionLabel.Font = GuiFonts.NormalBold(screenIndex);

            // Values are blanked here so the design-time placeholder text never shows before
            // LoadViewData runs.
            studyDescriptionDetails.Text = "";
            studyDescriptionDetails.ForeColor = GuiColors.TextareaText;
            studyDescriptionDetails.Font = GuiFonts.NormalBold(screenIndex);
            //
            // Body Part
            //
            bodyPartLabel.Text = LR.GetString("LR_BODY_PART") + ":";
            bodyPartLabel.ForeColor = GuiColors.TextareaTextTitle;
            bodyPartDetails.Text = "";
            bodyPartDetails.ForeColor = GuiColors.TextareaText;
            bodyPartDetails.Font = GuiFonts.NormalBold(screenIndex);
            //
            // Modality
            //
            modalityLabel.Text = LR.GetString("LR_MODALITY") + ":";
            modalityLabel.ForeColor = GuiColors.TextareaTextTitle;
            modalityDetails.Text = "";
            modalityDetails.ForeColor = GuiColors.TextareaText;
            modalityDetails.Font = GuiFonts.NormalBold(screenIndex);

            //
            // Specialty
            //
            specialtyLabel.Text = LR.GetString("LR_SPECIALTY") + ":";
            specialtyLabel.ForeColor = GuiColors.TextareaTextTitle;
            specialtyDetails.Text = "";
            specialtyDetails.ForeColor = GuiColors.TextareaText;
            specialtyDetails.Font = GuiFonts.NormalBold(screenIndex);

            //
            // Patient Age
            //
            patientAgeLabel.Text = LR.GetString("LR_PATIENT_AGE") + ":";
            patientAgeLabel.ForeColor = GuiColors.TextareaTextTitle;
            patientAgeDetails.Text = "";
            patientAgeDetails.ForeColor = GuiColors.TextareaText;
            patientAgeDetails.Font = GuiFonts.NormalBold(screenIndex);

            //
            // Patient Sex
            //
            patientSexLabel.Text = LR.GetString("LR_PATIENT_SEX") + ":";
            patientSexLabel.ForeColor = GuiColors.TextareaTextTitle;
            patientSexDetails.Text = "";
            patientSexDetails.ForeColor = GuiColors.TextareaText;
            patientSexDetails.Font = GuiFonts.NormalBold(screenIndex);
            
            //
            // Patient History
            //
            patientHistoryLabel.Text = LR.GetString("LR_PATIENT_HISTORY") + ":";
            patientHistoryLabel.ForeColor = GuiColors.TextareaTextTitle;            
            patientHistoryText.Text = "";
            // The box is read-only, and it is colored with the editable background so it stands
            // out as a text area.
            patientHistoryText.BackColor = GuiColors.TextareaBackgroundEditable;
            patientHistoryText.ForeColor = GuiColors.TextareaText;
            patientHistoryText.ReadOnly = true;

            //
            // Reason For Study
            //
            reasonForStudyLabel.Text = LR.GetString("LR_REASON_FOR_STUDY") + ":";
            reasonForStudyLabel.ForeColor = GuiColors.TextareaTextTitle;
            reasonForStudyDetails.Text = "";
            reasonForStudyDetails.ForeColor = GuiColors.TextareaText;
            reasonForStudyDetails.Font = GuiFonts.NormalBold(screenIndex);

            //
            //Study Comments
            //
            studyCommentsLabel.Text = LR.GetString("LR_STUDY_COMMENTS") + ":";
            studyCommentsLabel.ForeColor = GuiColors.TextareaTextTitle;
            // ReadOnly for this box is already set in InitializeComponent, so only text and colors
            // are set here.
            studyCommentsText.Text = "";
            studyCommentsText.BackColor = GuiColors.TextareaBackgroundEditable;
            studyCommentsText.ForeColor = GuiColors.TextareaText;

            log.Info("Initialize(): finished setting up TeachingFileDetails view");
            // Always reports success; no step above returns false.
            return true;
        }

        /// <summary>
        /// This is overriden from IView
        /// </summary>
        public override void ShutDown()
        {
            // Only logs; no resources are released here.
            log.Debug("ShutDown(): shutting down Details View");
        }

        /// <summary>
        /// The tooltip is created without a container, so it has to be disposed explicitly
        /// alongside components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }

                if(toolTip != null)
                {
                    toolTip.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.leftPanel = new System.Windows.Forms.Panel();
            this.rightPanel = new System.Windows.Forms.Panel();

            this.toolTip = new ToolTip();

            this.studyDescriptionLabel = new Label();
            this.studyDescriptionDetails = new Label();

            this.bodyPartLabel = new Label();
            this.bodyPartDetails = new Label();

            this.modalityLabel = new Label();
            this.modalityDetails = new Label();

            this.specialtyLabel = new Label();
            this.specialtyDetails = new Label();

            this.patientAgeLabel = new Label();
            this.patientAgeDetails = new Label();

            this.patientSexLabel = new Label();
            this.patientSexDetails = new Label();

            this.patientHistoryLabel = new Label();
            this.patientHistoryText = new TextBox();

            this.reasonForStudyLabel = new Label();
            this.reasonForStudyDetails = new Label();

            this.studyCommentsLabel = new Label();
            this.studyCommentsText = new RichTextBox();

            this.SuspendLayout();

            //
            // StudyDescription
            //
            this.studyDescriptionLabel.AutoSize = true;
            this.studyDescriptionLabel.BackColor = Color.Transparent;
            this.studyDescriptionLabel.Location = new Point(20, 20);
            this.studyDescriptionLabel.Name = "studyDescriptionLabel";
            this.studyDescriptionLabel.Size = new System.Drawing.Size(75, 20);
            this.studyDescriptionLabel.TabIndex = 0;
            this.studyDescriptionLabel.TabStop = false;
            this.studyDescriptionLabel.Text = "studyDescriptionLabel";

            this.studyDescriptionDetails.AutoSize = true;
            this.studyDescriptionDetails.BackColor = Color.Transparent;
            this.studyDescriptionDetails.Location = new Point(20, 20);
            this.studyDescriptionDetails.Name = "studyDescriptionDetails";
            this.studyDescriptionDetails.Size = new System.Drawing.Size(75, 20);
            this.studyDescriptionDetails.TabIndex = 1;
            this.studyDescriptionDetails.TabStop = false;
            this.studyDescriptionDetails.Text = "studyDescriptionDetails";

            //
            // BodyPart
            //
            this.bodyPartLabel.AutoSize = true;
            this.bodyPartLabel.BackColor = Color.Transparent;
            this.bodyPartLabel.Location = new Point(20, 50);
            this.bodyPartLabel.Name = "bodyPartLabel";
            this.bodyPartLabel.Size = new System.Drawing.Size(75, 20);
            this.bodyPartLabel.TabIndex = 2;
            this.bodyPartLabel.TabStop = false;
            this.bodyPartLabel.Text = "bodyPartLabel";

            this.bodyPartDetails.AutoSize = true;
            this.bodyPartDetails.BackColor = Color.Transparent;
            this.bodyPartDetails.Location = new Point(20, 50);
            this.bodyPartDetails.Name = "bodyPartDetails";
            this.bodyPartDetails.Size = new System.Drawing.Size(75, 20);
            this.bodyPartDetails.TabIndex = 3;
            this.bodyPartDetails.TabStop = false;
            this.bodyPartDetails.Text = "bodyPartDetails";


            //
            // Modality
            //
            this.modalityLabel.AutoSize = true;
            this.modalityLabel.BackColor = Color.Transparent;
            this.modalityLabel.Location = new Point(20, 80);
            this.modalityLabel.Name = "modalityLabel";
            this.modalityLabel.Size = new System.Drawing.Size(75, 20);
            this.modalityLabel.TabIndex = 4;
            this.modalityLabel.TabStop = false;
            this.modalityLabel.Text = "modalityLabel";


            this.modalityDetails.AutoSize = true;
            this.modalityDetails.BackColor = Color.Transparent;
            this.modalityDetails.Location = new Point(20, 80);
            this.modalityDetails.Name = "modalityDetails";
            this.modalityDetails.Size = new System.Drawing.Size(75, 20);
            this.modalityDetails.TabIndex = 5;
            this.modalityDetails.TabStop = false;
            this.modalityDetails.Text = "modalityDetails";


            //
            // Specialty
            //
            this.specialtyLabel.AutoSize = true;
            this.specialtyLabel.BackColor = Color.Transparent;
            this.specialtyLabel.Location = new Point(20, 110);
            this.specialtyLabel.Name = "specialtyLabel";
            this.specialtyLabel.Size = new System.Drawing.Size(75, 20);
            this.specialtyLabel.TabIndex = 6;
            this.specialtyLabel.TabStop = false;
            this.specialtyLabel.Text = "specialtyLabel";

            this.specialtyDetails.AutoSize = true;
            this.specialtyDetails.BackColor = Color.Transparent;
            this.specialtyDetails.Location = new Point(20, 110);
            this.specialtyDetails.Name = "specialtyDetails";
            this.specialtyDetails.Size = new System.Drawing.Size(75, 20);
            this.specialtyDetails.TabIndex = 7;
            this.specialtyDetails.TabStop = false;
            this.specialtyDetails.Text = "specialtyDetails";
         
            //
            // Patient age
            //
            this.patientAgeLabel.AutoSize = true;
            this.patientAgeLabel.BackColor = Color.Transparent;
            this.patientAgeLabel.Location = new Point(20, 150);
            this.patientAgeLabel.Name = "patientAgeLabel";
            this.patientAgeLabel.Size = new System.Drawing.Size(75, 20);
            this.patientAgeLabel.TabIndex = 8;
            this.patientAgeLabel.TabStop = false;
            this.patientAgeLabel.Text = "patientAgeLabel";
            
            this.patientAgeDetails.AutoSize = true;
            this.patientAgeDetails.BackColor = Color.Transparent;
            this.patientAgeDetails.Location = new Point(20, 150);
            this.patientAgeDetails.Name = "patientAgeDetails";
            this.patientAgeDetails.Size = new System.Drawing.Size(75, 20);
            this.patientAgeDetails.TabIndex = 9;
            this.patientAgeDetails.TabStop = false;
            this.patientAgeDetails.Text = "patientAgeDetails";

            //
            // Patient sex
            //
            this.patientSexLabel.AutoSize = true;
            this.patientSexLabel.BackColor = Color.Transparent;
            this.patientSexLabel.Location = new Point(20, 180);
            this.patientSexLabel.Name = "patientSexLabel";
            this.patientSexLabel.Size = new System.Drawing.Size(75, 20);
            this.patientSexLabel.TabIndex = 10;
            this.patientSexLabel.TabStop = false;
            this.patientSexLabel.Text = "patientSexLabel";

            this.patientSexDetails.AutoSize = true;
            this.patientSexDetails.BackColor = Color.Transparent;
            this.patientSexDetails.Location = new Point(20, 180);
            this.patientSexDetails.Name = "patientSexDetails";
            this.patientSexDetails.Size = new System.Drawing.Size(75, 20);
            this.patientSexDetails.TabIndex = 11;
            this.patientSexDetails.TabStop = false;
            this.patientSexDetails.Text = "patientSexDetails";

            //
            // Patient History
            //
            this.patientHistoryLabel.AutoSize = true;
            this.patientHistoryLabel.BackColor = Color.Transparent;
            this.patientHistoryLabel.Location = new Point(20, 210);
            this.patientHistoryLabel.Name = "patientHistoryLabel";
            this.patientHistoryLabel.Size = new System.Drawing.Size(75, 20);
            this.patientHistoryLabel.TabIndex = 12;
            this.patientHistoryLabel.TabStop = false;
            this.patientHistoryLabel.Text = "patientHistoryLabel";

            this.patientHistoryText.Location = new Point(20, 210);
            this.patientHistoryText.Name = "patientHistoryText";
            this.patientHistoryText.Size = new System.Drawing.Size(75, 20);
            this.patientHistoryText.TabIndex = 13;
            this.patientHistoryText.TabStop = false;
            this.patientHistoryText.Text = "patientHistoryText";
            this.patientHistoryText.Enter += new EventHandler(patientHistoryText_Enter);

            //
            // Reason for study
            //
            this.reasonForStudyLabel.AutoSize = true;
            this.reasonForStudyLabel.BackColor = Color.Transparent;
            this.reasonForStudyLabel.Location = new Point(200, 20);
            this.reasonForStudyLabel.Name = "reasonForStudyLabel";
            this.reasonForStudyLabel.Size = new System.Drawing.Size(75, 20);
            this.reasonForStudyLabel.TabIndex = 14;
            this.reasonForStudyLabel.TabStop = false;
            this.reasonForStudyLabel.Text = "reasonForStudyLabel";
                        
            this.reasonForStudyDetails.AutoSize = true;
            this.reasonForStudyDetails.BackColor = Color.Transparent;
            this.reasonForStudyDetails.Location = new Point(200, 20);
            this.reasonForStudyDetails.Name = "reasonForStudyDetails";
            this.reasonForStudyDetails.Size = new System.Drawing.Size(75, 20);
            this.reasonForStudyDetails.TabIndex = 15;
            this.reasonForStudyDetails.TabStop = false;
            this.reasonForStudyDetails.Text = "reasonForStudyDetails";

            //
            // Study comments
            //
            this.studyCommentsLabel.AutoSize = true;
            this.studyCommentsLabel.BackColor = Color.Transparent;
            this.studyCommentsLabel.Location = new Point(200, 50);
            this.studyCommentsLabel.Name = "studyCommentsLabel";
            this.studyCommentsLabel.Size = new System.Drawing.Size(75, 20);
            this.studyCommentsLabel.TabIndex = 16;
            this.studyCommentsLabel.TabStop = false;
            this.studyCommentsLabel.Text = "studyCommentsLabel";

            this.studyCommentsText.Location = new Point(20, 210);
            this.studyCommentsText.Name = "studyCommentsText";
            this.studyCommentsText.Size = new System.Drawing.Size(75, 20);            
            this.studyCommentsText.TabStop = false;
            this.studyCommentsText.ReadOnly = true;
            this.studyCommentsText.Text = "studyCommentsText";
            this.studyCommentsText.Enter += new System.EventHandler(studyCommentsText_Enter);

            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 500;
            this.toolTip.ShowAlways = true;

			this.leftPanel.Location = new System.Drawing.Point(20, 20);
            this.leftPanel.Name = "leftPanel";
			this.leftPanel.AutoScroll = true;
			this.leftPanel.Size = new System.Drawing.Size(50, 50);		
			this.leftPanel.Controls.Add(studyDescriptionLabel);
			this.leftPanel.Controls.Add(studyDescriptionDetails);	
			this.leftPanel.Controls.Add(bodyPartLabel);
			this.leftPanel.Controls.Add(bodyPartDetails);				
			this.leftPanel.Controls.Add(modalityLabel);
			this.leftPanel.Controls.Add(modalityDetails);				
			this.leftPanel.Controls.Add(specialtyLabel);
			this.leftPanel.Controls.Add(specialtyDetails);			
			this.leftPanel.Controls.Add(patientAgeLabel);
			this.leftPanel.Controls.Add(patientAgeDetails);						
			this.leftPanel.Controls.Add(patientSexLabel);
			this.leftPanel.Controls.Add(patientSexDetails);			
			this.leftPanel.Controls.Add(patientHistoryLabel);
			this.leftPanel.Controls.Add(patientHistoryText);			

			this.rightPanel.Location = new System.Drawing.Point(90, 20);
            this.rightPanel.Name = "rightPanel";
			this.rightPanel.AutoScroll = true;
			this.rightPanel.Size = new System.Drawing.Size(50, 50);
			this.rightPanel.Controls.Add(reasonForStudyLabel);
			this.rightPanel.Controls.Add(reasonForStudyDetails);	
			this.rightPanel.Controls.Add(studyCommentsLabel);
			this.rightPanel.Controls.Add(studyCommentsText);	

            this.Controls.Add(this.leftPanel);
            this.Controls.Add(this.rightPanel);
            this.Name = "TeachingFileDetailsView";
            this.Size = new System.Drawing.Size(150, 200);
            this.Layout += new LayoutEventHandler(this.TeachingFileDetailsView_Layout);
            this.ResumeLayout(false);
        }

        /// <summary>
		/// Handles the Layout event of the view.
		/// It takes control of the layout to lay out all the components, so that when the
		/// window is resized or child controls are added, removed, or changed, the controls
		/// can be redrawn to fit.
		/// </summary>
		/// <param name="sender">the view raising the event</param>
		/// <param name="e">a LayoutEventArgs object</param>
        private void TeachingFileDetailsView_Layout(object sender, LayoutEventArgs e)
		{
			// Layout can still be raised while the control is being torn down, and touching
			// disposed children would fail.
			if (this.Disposing || this.IsDisposed)
			{
				return;
			}

			// Moving many children would otherwise trigger nested layout passes; ResumeLayout at
			// the end applies them at once.
			this.SuspendLayout();

			int topMargin;
			int leftMargin;
			int horSpace;

			//
			// Set panels
			//
            this.leftPanel.Location = new Point(0, 0);
			this.leftPanel.Height = this.ClientSize.Height;
			// Integer halves, so with an odd width the last pixel is dropped: width 301 gives two
			// 150-pixel panels, and the right one starts at x = 150.
			this.leftPanel.Width = this.ClientSize.Width / 2;

            this.rightPanel.Location = new Point(this.ClientSize.Width / 2, 0);
			this.rightPanel.Height = this.ClientSize.Height;
			this.rightPanel.Width = this.ClientSize.Width / 2;

			//
			// Set detail view values
			//
			topMargin = 10;			
			leftMargin = 10;
			horSpace = 0;			

			this.studyDescriptionLabel.Location = new Point(leftMargin, topMargin);
			// A Graphics is needed to measure each caption's rendered width, so each value can sit
			// right after its caption.
			using (Graphics g = this.CreateGraphics())
			{
				horSpace = this.studyDescriptionLabel.Left;	
				// Value x = caption left + measured text width rounded to an int + 2 pixels of
				// gap. For example, left 10 and width 83.4 give 10 + 83 + 2 = 95.
				horSpace += Convert.ToInt32(g.MeasureString(studyDescriptionLabel.Text, studyDescriptionLabel.Font).Width, NumberFormatInfo.InvariantInfo) + 2;			
				this.studyDescriptionDetails.Location = new Point(horSpace, topMargin);

				// Each row starts one caption height plus topMargin below the previous caption, so
				// the rows stack down the left panel.
				this.bodyPartLabel.Location = new Point(leftMargin, this.studyDescriptionLabel.Top + this.studyDescriptionLabel.Height + topMargin);	
				horSpace = this.bodyPartLabel.Left;
				horSpace += Convert.ToInt32(g.MeasureString(bodyPartLabel.Text, bodyPartLabel.Font).Width, NumberFormatInfo.InvariantInfo) + 2;			
				this.bodyPartDetails.Location = new Point(horSpace, this.bodyPartLabel.Top);

				this.modalityLabel.Location = new Point(leftMargin, this.bodyPartLabel.Top + this.bodyPartLabel.Height + topMargin);	
				horSpace = this.modalityLabel.Left;
				horSpace += Convert.ToInt32(g.MeasureString(modalityLabel.Text, modalityLabel.Font).Width, NumberFormatInfo.InvariantInfo) + 2;			
				this.modalityDetails.Location = new Point(horSpace, this.modalityLabel.Top);

				this.specialtyLabel.Location = new Point(leftMargin, this.modalityLabel.Top + this.modalityLabel.Height + topMargin);	
				horSpace = this.specialtyLabel.Left;
				horSpace += Convert.ToInt32(g.MeasureString(specialtyLabel.Text, specialtyLabel.Font).Width, NumberFormatInfo.InvariantInfo) + 2;			
				this.specialtyDetails.Location = new Point(horSpace, this.specialtyLabel.Top);

				// Triple spacing (30 pixels) leaves a visible gap between the study rows and the
				// patient rows.
				this.patientAgeLabel.Location = new Point(leftMargin, this.specialtyLabel.Top + this.specialtyLabel.Height + topMargin * 3);						                
				horSpace = this.patientAgeLabel.Left;
				horSpace += Convert.ToInt32(g.MeasureString(patientAgeLabel.Text, patientAgeLabel.Font).Width, NumberFormatInfo.InvariantInfo) + 2;			
				this.patientAgeDetails.Location = new Point(horSpace, this.patientAgeLabel.Top);

				this.patientSexLabel.Location = new Point(leftMargin, this.patientAgeLabel.Top + this.patientAgeLabel.Height + topMargin);						
				horSpace = this.patientSexLabel.Left;
				horSpace += Convert.ToInt32(g.MeasureString(patientSexLabel.Text, patientSexLabel.Font).Width, NumberFormatInfo.InvariantInfo) + 2;			
				this.patientSexDetails.Location = new Point(horSpace, this.patientSexLabel.Top);

                this.patientHistoryLabel.Location = new Point(leftMargin, this.patientSexLabel.Top + this.patientSexLabel.Height + topMargin);
                // The history box goes on its own line under its caption, not beside it.
                this.patientHistoryText.Location = new Point(leftMargin, this.patientHistoryLabel.Top + this.patientHistoryLabel.Height + topMargin);
                // Half the view width minus 1.5 margins. Width / 2 is integer division first, so a
                // width of 401 gives 200 - 15 = 185.
                this.patientHistoryText.Width = Convert.ToInt32(this.Width / 2 - leftMargin * 1.5, NumberFormatInfo.InvariantInfo);

                // Coordinates are relative to the right panel, so these margins repeat the left
                // panel's offsets inside the other half.
                this.reasonForStudyLabel.Location = new Point(leftMargin, topMargin);				
                horSpace = this.reasonForStudyLabel.Left;
                horSpace += Convert.ToInt32(g.MeasureString(reasonForStudyLabel.Text, reasonForStudyLabel.Font).Width, NumberFormatInfo.InvariantInfo) + 2;                
            }
            // horSpace still holds the value measured for the reason caption inside the using
            // block.
            this.reasonForStudyDetails.Location = new Point(horSpace, this.reasonForStudyLabel.Top);

            this.studyCommentsLabel.Location = new Point(leftMargin, this.reasonForStudyLabel.Top + this.reasonForStudyLabel.Height + topMargin);

            this.studyCommentsText.Location = new Point(leftMargin, this.studyCommentsLabel.Top + this.studyCommentsLabel.Height + topMargin);
            // Copying the history width keeps both text boxes equally wide.
            this.studyCommentsText.Width = this.patientHistoryText.Width;
            // Stretches the box down to topMargin above the bottom. This is based on the whole
            // view's Height: with Height 400 and Top 80 the box is 310 high.
            this.studyCommentsText.Height = this.Height - this.studyCommentsText.Top - topMargin;

            this.ResumeLayout();
		}

        /// <summary>
        /// When the read-only box gets focus, focus is requested for its caption label instead.
        /// </summary>
        private void patientHistoryText_Enter(object sender, EventArgs e)
        {
            patientHistoryLabel.Focus();
        }

        /// <summary>
        /// Same focus redirection as the history box, applied to the comments box.
        /// </summary>
        private void studyCommentsText_Enter(object sender, EventArgs e)
        {
            studyCommentsLabel.Focus();
        }

        /// <summary>
        /// With isFolderItem true, the row must contain every column named below, because the
        /// DataRow name indexer throws for a missing column. With false, every value and its
        /// tooltip is cleared and the row is not read.
        /// </summary>
        public void LoadViewData(DataRow patientDetails, bool isFolderItem)
        {
            if (isFolderItem)
            {
                // Each single-line value is also set as its tooltip, so text cut off by the panel
                // can still be read in full.
                this.studyDescriptionDetails.Text = patientDetails["STUDY_DESCRIPTION"].ToString();
                this.toolTip.SetToolTip(studyDescriptionDetails, studyDescriptionDetails.Text);
                this.bodyPartDetails.Text = patientDetails["BODY_PART"].ToString();
                this.toolTip.SetToolTip(bodyPartDetails, bodyPartDetails.Text);
                this.modalityDetails.Text = patientDetails["MODALITY"].ToString();
                this.toolTip.SetToolTip(modalityDetails, modalityDetails.Text);
                this.specialtyDetails.Text = patientDetails["SPECIALTY"].ToString();
                this.toolTip.SetToolTip(specialtyDetails, specialtyDetails.Text);
                // Age and sex go through the shared formatting helper instead of being shown raw.
                this.patientAgeDetails.Text = Utilities.FormatData(DataTypes.Age,patientDetails["PATIENT_AGE"].ToString());
                this.toolTip.SetToolTip(patientAgeDetails, patientAgeDetails.Text);
                this.patientSexDetails.Text = Utilities.FormatData(DataTypes.Sex,"" , patientDetails["PATIENT_SEX"].ToString());
                this.toolTip.SetToolTip(patientSexDetails, patientSexDetails.Text);
                // The history and comments boxes get no tooltip; their full text can be read
                // inside the boxes.
                this.patientHistoryText.Text = patientDetails["PATIENT_HISTORY"].ToString();
                this.reasonForStudyDetails.Text = patientDetails["REASON_FOR_STUDY"].ToString();
                this.toolTip.SetToolTip(reasonForStudyDetails, reasonForStudyDetails.Text);
                this.studyCommentsText.Text = patientDetails["STUDY_COMMENTS"].ToString();
            }
            else
            {
                // Tooltips are reset along with the text so values from the previous item do not
                // linger on hover.
                this.studyDescriptionDetails.Text = "";
                this.toolTip.SetToolTip(studyDescriptionDetails, studyDescriptionDetails.Text);
                this.bodyPartDetails.Text = "";
                this.toolTip.SetToolTip(bodyPartDetails, bodyPartDetails.Text);
                this.modalityDetails.Text = "";
                this.toolTip.SetToolTip(modalityDetails, modalityDetails.Text);
                this.specialtyDetails.Text = "";
                this.toolTip.SetToolTip(specialtyDetails, specialtyDetails.Text);
                this.patientAgeDetails.Text = "";
                this.toolTip.SetToolTip(patientAgeDetails, patientAgeDetails.Text);
                this.patientSexDetails.Text = "";
                this.toolTip.SetToolTip(patientSexDetails, patientSexDetails.Text);
                this.patientHistoryText.Text = "";
                this.reasonForStudyDetails.Text = "";
                this.toolTip.SetToolTip(reasonForStudyDetails, reasonForStudyDetails.Text);
                this.studyCommentsText.Text = "";
            }
        }
    }
}

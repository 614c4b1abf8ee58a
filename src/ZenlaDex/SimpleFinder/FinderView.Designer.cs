using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;

using ZenlaDex.Framework;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Instrumentation;
using ZenlaDex.WorkList;
using ZenlaDex.DateChooserGui;
using ZenlaDex.Licensing.Data;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.ColumnSelector;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.User.Data;
using ZenlaDex.SearchLocations;

using log4net;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.SimpleFinder
{
    public partial class FinderView
    {
        private void InitializeComponent()
        {
            this.resultsPanel = new System.Windows.Forms.Panel();
            this.searchContainer = new System.Windows.Forms.Panel();
            this.addToSearchResultsCheck = new System.Windows.Forms.CheckBox();
            this.searchButton = new System.Windows.Forms.Button();
            this.resetButton = new System.Windows.Forms.Button();
            this.locationCanvasContents = new BaseComponentView();
            this.locationCanvas = new Panel();
            this.searchContainer.SuspendLayout();
            this.SuspendLayout();
            // resultsPanel
            //
            this.resultsPanel.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right;
            this.resultsPanel.Location = new System.Drawing.Point(0, 140);
            this.resultsPanel.Name = "resultsPanel";
            this.resultsPanel.Size = new System.Drawing.Size(1028, 144);
            this.resultsPanel.TabIndex = 17;
            // searchContainer
            //
            this.searchContainer.Location = new System.Drawing.Point(8, 8);
            this.searchContainer.Name = "searchContainer";
            this.searchContainer.Size = new System.Drawing.Size(892, 124);
            this.searchContainer.TabIndex = 0;
            this.searchContainer.BorderStyle = BorderStyle.Fixed3D;
            this.searchContainer.BackColor = GuiColors.WorklistLightBackground;
            // addToSearchResultsCheck
            //
            this.addToSearchResultsCheck.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.addToSearchResultsCheck.Location = new System.Drawing.Point(900, 32);
            this.addToSearchResultsCheck.Name = "addToSearchResultsCheck";
            this.addToSearchResultsCheck.Size = new System.Drawing.Size(24, 20);
            this.addToSearchResultsCheck.TabIndex = 35;
            // searchButton
            //
            this.searchButton.Location = new System.Drawing.Point(884, 104);
            this.searchButton.Name = "searchButton";
            this.searchButton.Size = new System.Drawing.Size(100, 28);
            this.searchButton.TabIndex = 33;
            this.searchButton.Text = "searchButton";
            // resetButton
            //
            this.resetButton.Location = new System.Drawing.Point(916, 76);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(100, 28);
            this.resetButton.TabIndex = 34;
            this.resetButton.Text = "resetButton";

            this.locationsButton = new Button();
            this.locationsButton.Name = "locationsButton";
            this.locationsButton.Visible = true;
            this.locationsButton.Image = (Image)ImpaxGraphics.GetBitmap("BMP_announcementdrawer-open.bmp", Color.Cyan);
            this.locationsButton.Size = new Size(this.locationsButton.Image.Width + 2, this.locationsButton.Height + 2);
            this.locationsLabel = new Label();
            this.locationsLabel.Name = "locationsLabel";
            this.locationsLabel.Visible = true;
            this.locationsLabel.Text = "locationsLabel";
            // location canvas contents
            this.locationCanvasContents.Location = new Point(8, 288);
            this.locationCanvasContents.Name = "locationCanvasContents";
            this.locationCanvasContents.Size = new Size(816, 248);
            this.locationCanvasContents.Dock = DockStyle.Fill;
            // location canvas
            this.locationCanvas.AutoScroll = false;
            this.locationCanvas.Visible = false;
            this.locationCanvas.Controls.Add(this.locationCanvasContents);
            this.locationCanvas.BringToFront();
            // FindView
            //
            this.Controls.Add(this.locationsButton);
            this.Controls.Add(this.locationsLabel);
            this.Controls.Add(this.locationCanvas);
            this.Controls.Add(this.resultsPanel);
            this.Controls.Add(this.searchContainer);
            this.Controls.Add(this.searchButton);
            this.Controls.Add(this.resetButton);
            this.Controls.Add(this.addToSearchResultsCheck);
            this.Name = "FinderView";
            this.Size = new System.Drawing.Size(1040, 292);
            this.Layout += new LayoutEventHandler(this.FinderView_Layout);
            this.searchContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        Panel resultsPanel;
        Panel searchContainer;
        CheckBox addToSearchResultsCheck;
        Button searchButton;
        Button resetButton;
        GlobalPatientIdControl globalPatientIdText;
        ModalityControl modalityCombo;
        StudyCommentsControl studyCommentsText;
        StudyDescriptionControl studyDescriptionText;
        AccessionNumberControl accessionNumberText;
        PatientNameControl patientNameText;
        PatientIdControl patientIdText;
        BodyPartControl bodyPartCombo;
        StatusControl statusCombo;
        StudyDateControl studyDateCombo;
        PatientAgeControl patientAgeCombo;
        CurrentPatientLocationControl patientLocationCombo;
        AdditionalPatientHistoryControl additionalPatientHistoryText;
        OtherPatientIdsControl otherPatientIdsText;
        InstitutionControl institutionCombo;
        DepartmentControl departmentCombo;
        RequestedProcedureCodeControl requestedProcedureCodeText;
        RequestingServiceControl requestingServiceText;
        SpecialtyControl specialtyCombo;
        DepartmentVisitNumberControl visitNumberText;
        PatientSexControl patientSexCombo;
        KeywordsControl keywordsCombo;
        PatientBirthDateControl patientBirthDateControl;
        ReferringPhysicianControl referringPhysicianCombo;
        PerformingPhysicianControl performingPhysicianCombo;
        RequestingPhysicianControl requestingPhysicianCombo;
        RadiologistControl radiologistCombo;
        OperatorControl operatorCombo;

        DocumentTitleControl docTitleCombo;

        System.Windows.Forms.Label locationsLabel;
        System.Windows.Forms.Button locationsButton;
        System.Windows.Forms.Panel locationCanvas = null;        
        BaseComponentView locationCanvasContents = null;

    }
}

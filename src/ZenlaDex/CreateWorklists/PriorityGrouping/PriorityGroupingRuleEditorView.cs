/*
 * A WinForms user control that edits one worklist priority grouping rule: its name, description,
 * background color, text color and query constraint. The constraint is edited through an embedded
 * advanced-search controller hosted in a panel. SetRule pushes a rule into the controls, and
 * UpdateRuleObject pulls the control state back into that same rule object, serializing the
 * controller's constraints into RuleText. The background color lives in picExample.BackColor and
 * the text color in picExample.Tag, which the Paint handler reads to draw sample rows. RuleChanged
 * is raised on keystrokes, color picks and constraint or search-type changes. The constructor
 * order matters, because SetupEventHandlers subscribes to a controller that SetupAdvancedSearch
 * must create first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.AdvancedSearch;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;

namespace ZenlaDex.CreateWorklists.PriorityGrouping
{
    public class PriorityGroupingRuleEditorView : BaseComponentView
    {
        #region fields
        private TextBox txtRuleName;
        private Label lblRuleName;
        private Panel panAdvanceSearchPanel;
        private AdvancedSearchController advancedSearchController;
        private Button cmdBackColor;
        private ColorDialog dlgColor;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The rule being edited. UpdateRuleObject writes into this object in place, so a caller
        /// holding the reference passed to SetRule sees the edits.
        /// </summary>
        private WorklistPriorityGroupingRule rule = null;
        /// <summary>
        /// SetRule stores the same reference here as in rule; UpdateRuleObject reads it only to
        /// decide whether to keep the existing RuleUid.
        /// </summary>
        private WorklistPriorityGroupingRule originalRule = null;
        private TextBox txtRuleDescription;
        private Label lblRuleDescription;
        private Button cmdForeColor;
        private PictureBox picExample;
        private Label lblColorExample;
        private readonly ErrorProvider errorProvider = new ErrorProvider();
        private Label lblConstraints;
        /// <summary>
        /// Six pastel presets, loaded into the color dialog's custom color slots by
        /// SetupColorsAndSizes.
        /// </summary>
        private Color RedBg = Color.FromArgb(255, 168, 168);
        private Color YellowBg = Color.FromArgb(255, 255, 138);
        private Color OrangeBg = Color.FromArgb(255, 219, 123);
        private Color GreenBg = Color.FromArgb(183, 255, 183);
        private Color PurpleBg = Color.FromArgb(168, 168, 255);
        private Color BlueBg = Color.FromArgb(176, 216, 255);
        #endregion

        /// <summary>
        /// Raised on every key release in the name or description box, but the rule object is only
        /// refreshed on focus loss, so a handler should read Rule, which refreshes it first.
        /// </summary>
        public event EventHandler RuleChanged;

        #region constructors
        public PriorityGroupingRuleEditorView()
        {
            InitializeComponent();
            SetupColorsAndSizes();            
            SetupLRStrings();
            SetupAdvancedSearch();
            SetupEventHandlers();
        }
        #endregion

        /// <summary>
        /// Detaches every handler attached in SetupEventHandlers, so neither the controller nor the
        /// child controls keep calling into a disposed view.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
              if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
                errorProvider.Dispose();

                // Dropping all subscribers keeps the host's handlers from being held alive by this
                // view after it is disposed.
                RuleChanged = null;

                Layout -= PriorityGroupingRuleEditorView_Layout;
                cmdBackColor.Click -= cmdBackColor_Click;
                cmdForeColor.Click -= cmdForeColor_Click;
                txtRuleDescription.LostFocus -= txtRuleDescription_LostFocus;
                txtRuleDescription.KeyUp -= txtRuleDescription_KeyUp;
                txtRuleName.LostFocus -= txtRuleName_LostFocus;
                txtRuleName.KeyUp -= txtRuleName_KeyUp;
                advancedSearchController.ConstraintChangedEvent -= advancedSearchController_constraintChangedEvent;
                advancedSearchController.SearchTypeChangedEvent -= advancedSearchController_SearchTypeChangedEvent;
                picExample.Paint -= picExample_Paint;
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Positions and texts set here are placeholders. ResizeView replaces the layout on every
        /// Layout event, and SetupLRStrings replaces the texts with localized strings.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblRuleName = new System.Windows.Forms.Label();
            this.txtRuleName = new System.Windows.Forms.TextBox();
            this.panAdvanceSearchPanel = new System.Windows.Forms.Panel();
            this.cmdBackColor = new System.Windows.Forms.Button();
            this.dlgColor = new System.Windows.Forms.ColorDialog();
            this.txtRuleDescription = new System.Windows.Forms.TextBox();
            this.lblRuleDescription = new System.Windows.Forms.Label();
            this.lblConstraints = new System.Windows.Forms.Label();
            this.cmdForeColor = new System.Windows.Forms.Button();
            this.picExample = new System.Windows.Forms.PictureBox();
            this.lblColorExample = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picExample)).BeginInit();
            this.SuspendLayout();
            // 
            // lblRuleName
            // 
            this.lblRuleName.AutoSize = true;
            this.lblRuleName.Location = new System.Drawing.Point(16, 14);
            this.lblRuleName.Name = "lblRuleName";
            this.lblRuleName.Size = new System.Drawing.Size(35, 13);
            this.lblRuleName.TabIndex = 0;
            this.lblRuleName.Text = "label1";
            // 
            // txtRuleName
            // 
            this.txtRuleName.Location = new System.Drawing.Point(19, 30);
            this.txtRuleName.MaxLength = 256;
            this.txtRuleName.Name = "txtRuleName";
            this.txtRuleName.Size = new System.Drawing.Size(182, 20);
            this.txtRuleName.TabIndex = 0;
            // 
            // panAdvanceSearchPanel
            // 
            this.panAdvanceSearchPanel.Location = new System.Drawing.Point(62, 150);
            this.panAdvanceSearchPanel.Name = "panAdvanceSearchPanel";
            this.panAdvanceSearchPanel.Size = new System.Drawing.Size(200, 100);
            this.panAdvanceSearchPanel.TabIndex = 4;
            // 
            // cmdBackColor
            // 
            this.cmdBackColor.Location = new System.Drawing.Point(364, 27);
            this.cmdBackColor.Name = "cmdBackColor";
            this.cmdBackColor.Size = new System.Drawing.Size(75, 23);
            this.cmdBackColor.TabIndex = 3;
            this.cmdBackColor.Text = "back color";
            this.cmdBackColor.UseVisualStyleBackColor = true;
            // 
            // txtRuleDescription
            // 
            this.txtRuleDescription.Location = new System.Drawing.Point(24, 72);
            this.txtRuleDescription.MaxLength = 256;
            this.txtRuleDescription.Name = "txtRuleDescription";
            this.txtRuleDescription.Size = new System.Drawing.Size(182, 20);
            this.txtRuleDescription.TabIndex = 1;
            // 
            // lblRuleDescription
            // 
            this.lblRuleDescription.AutoSize = true;
            this.lblRuleDescription.Location = new System.Drawing.Point(21, 56);
            this.lblRuleDescription.Name = "lblRuleDescription";
            this.lblRuleDescription.Size = new System.Drawing.Size(35, 13);
            this.lblRuleDescription.TabIndex = 7;
            this.lblRuleDescription.Text = "label1";
            // 
            // lblConstraints
            // 
            this.lblConstraints.AutoSize = true;
            this.lblConstraints.Location = new System.Drawing.Point(59, 134);
            this.lblConstraints.Name = "lblConstraints";
            this.lblConstraints.Size = new System.Drawing.Size(35, 13);
            this.lblConstraints.TabIndex = 8;
            this.lblConstraints.Text = "label1";
            // 
            // cmdForeColor
            // 
            this.cmdForeColor.Location = new System.Drawing.Point(417, 72);
            this.cmdForeColor.Name = "cmdForeColor";
            this.cmdForeColor.Size = new System.Drawing.Size(75, 23);
            this.cmdForeColor.TabIndex = 2;
            this.cmdForeColor.Text = "text color";
            this.cmdForeColor.UseVisualStyleBackColor = true;
            // 
            // picExample
            // 
            this.picExample.Location = new System.Drawing.Point(287, 72);
            this.picExample.Name = "picExample";
            this.picExample.Size = new System.Drawing.Size(100, 50);
            this.picExample.TabIndex = 10;
            this.picExample.TabStop = false;
            // 
            // lblColorExample
            // 
            this.lblColorExample.AutoSize = true;
            this.lblColorExample.Location = new System.Drawing.Point(284, 56);
            this.lblColorExample.Name = "lblColorExample";
            this.lblColorExample.Size = new System.Drawing.Size(35, 13);
            this.lblColorExample.TabIndex = 11;
            this.lblColorExample.Text = "label1";
            // 
            // PriorityGroupingRuleEditorView
            // 
            this.Controls.Add(this.lblColorExample);
            this.Controls.Add(this.picExample);
            this.Controls.Add(this.cmdForeColor);
            this.Controls.Add(this.lblConstraints);
            this.Controls.Add(this.lblRuleDescription);
            this.Controls.Add(this.txtRuleDescription);
            this.Controls.Add(this.cmdBackColor);
            this.Controls.Add(this.panAdvanceSearchPanel);
            this.Controls.Add(this.txtRuleName);
            this.Controls.Add(this.lblRuleName);
            this.Name = "PriorityGroupingRuleEditorView";
            this.Size = new System.Drawing.Size(720, 514);
            ((System.ComponentModel.ISupportInitialize)(this.picExample)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region public properties and methods
        public WorklistPriorityGroupingRule Rule
        {
            get
            {
                // Syncs the rule with the controls before returning it, so the result reflects
                // unsaved keystrokes. If no rule was ever set, a new one is created.
                UpdateRuleObject();
                return rule;
            }
        }

        /// <summary>
        /// Loads a rule into the controls and the advanced-search controller. With edit true the
        /// controller opens in Edit mode, otherwise in AdvancedSearch mode.
        /// </summary>
        public void SetRule(WorklistPriorityGroupingRule ruleToSet, bool edit)
        {
            rule = ruleToSet;
            originalRule = ruleToSet;
            // Colors are stored on the rule as ARGB integers; this reverses the ToArgb calls in
            // UpdateRuleObject.
            picExample.BackColor = Color.FromArgb(rule.BackColor);
            picExample.Tag = Color.FromArgb(rule.ForeColor);
            // Forces an immediate repaint so picExample_Paint draws the sample rows in the newly
            // loaded text color.
            picExample.Refresh();
            txtRuleName.Text = rule.Name;
            txtRuleDescription.Text = rule.Description;
            WorklistPriorityGroupingRuleConstraints rconst;

            // A rule with no RuleText gets an empty constraint set instead of being parsed.
            if (!string.IsNullOrEmpty(rule.RuleText))
            {
                rconst = new WorklistPriorityGroupingRuleConstraints(rule.RuleText);
            }
            else
            {
                rconst = new WorklistPriorityGroupingRuleConstraints();
            }
            // ByUID rules are shown with the secondary-capture worklist type, and every other
            // search type with the advanced study search type.
            advancedSearchController.WorkListType = (rule.SearchType == SearchTypes.ByUID) ? WorkListTypes.SecondaryCaptureSearch : WorkListTypes.AdvancedStudySearch;
            advancedSearchController.SetQueryCriteria(rconst.SerializedConstraints);

            // if we are showing an existing rule, turn in validation
            if (rule.RuleRef > 0)
            {
                // Only rules with a positive RuleRef are validated on load, so a new, blank rule
                // does not open already covered in error icons.
                ValidateRule();
            }

            advancedSearchController.Mode = (edit) ? WorklistModes.Edit : WorklistModes.AdvancedSearch;

        }

        /// <summary>
        /// Used for a freshly created rule: it loads in AdvancedSearch mode and puts the cursor in
        /// the name box.
        /// </summary>
        public void NewRule(WorklistPriorityGroupingRule newRule)
        {
            SetRule(newRule, false);
            txtRuleName.Focus();
        }

        /// <summary>
        /// Both checks always run, so a missing name and a missing constraint are flagged together.
        /// Each passing check clears its own icon, and the method returns false if either check
        /// fails.
        /// </summary>
        public bool ValidateRule()
        {
            bool valid = true;

            if (txtRuleName.Text.Length == 0)
            {
                // Show error to input name  
                errorProvider.SetIconAlignment(txtRuleName, ErrorIconAlignment.BottomRight);
                errorProvider.SetIconPadding(txtRuleName, 4);
                errorProvider.SetError(txtRuleName, LR.GetString("LR_NAME_CANNOT_BE_EMPTY"));
                valid = false;
            }
            else
            {
                // An empty message removes the error icon left by an earlier failed validation.
                errorProvider.SetError(txtRuleName, "");
            }

            if (advancedSearchController.GetSearchWorkListConstraint().Length == 0)
            {
                // Show error to input query constraint  
                errorProvider.SetIconAlignment(lblConstraints, ErrorIconAlignment.TopRight);
                errorProvider.SetIconPadding(lblConstraints, 4);
                errorProvider.SetError(lblConstraints, LR.GetString("LR_A_RULE_CONSTRAINT_IS_REQUIRED"));
                valid = false;
            }
            else
            {
                errorProvider.SetError(lblConstraints, "");
            }
            return valid;
        }
        #endregion

        #region private methods
        #region setup view objects
        /// <summary>
        /// Builds the embedded search controller from fresh metadata using the advanced study
        /// search type and the configured finder columns. It shares the application-wide event
        /// aggregator and worklist model, but gets its own content model and view.
        /// </summary>
        private void SetupAdvancedSearch()
        {
            WorkListMetaData mdata = new WorkListMetaData();
            mdata.WorkListType = WorkListTypes.AdvancedStudySearch;
            mdata.ListRef = -1979;
            mdata.ActiveSort = false;
            mdata.WorkListColumns = ApplicationConfiguration.Current.SimpleFinderColumns;

            advancedSearchController = new AdvancedSearchController(mdata,
                                                                     MainEventAggregator.Instance,
                                                                     MainWorkListModel.Instance,
                                                                     new WorkListContentModel(),
                                                                     new WorkListContentView());

            advancedSearchController.ComponentContainer = panAdvanceSearchPanel;
            advancedSearchController.Mode = (WorklistModes.AdvancedSearch);

            // even though the controls are hidden, we need to set them up to avoid
            // exceptions in code
            advancedSearchController.ShowContextMenu = false;
            advancedSearchController.AllowColumnResize = false;

            // Initialize comes last so the controller starts with its container, mode and
            // hidden-control settings already in place.
            advancedSearchController.Initialize();
        }
        
        private void SetupEventHandlers()
        {
            Layout += PriorityGroupingRuleEditorView_Layout;
            cmdBackColor.Click += cmdBackColor_Click;
            cmdForeColor.Click += cmdForeColor_Click;
            txtRuleDescription.LostFocus += txtRuleDescription_LostFocus;
            txtRuleDescription.KeyUp += txtRuleDescription_KeyUp;
            txtRuleName.LostFocus += txtRuleName_LostFocus;
            txtRuleName.KeyUp += txtRuleName_KeyUp;
            advancedSearchController.ConstraintChangedEvent += advancedSearchController_constraintChangedEvent;
            advancedSearchController.SearchTypeChangedEvent += advancedSearchController_SearchTypeChangedEvent;
            picExample.Paint += picExample_Paint;
        }
        
        private void SetupColorsAndSizes()
        {
            // ResizeView sizes and positions picExample from this image's dimensions, so it must
            // be set before the first Layout event.
            picExample.BackgroundImage = ImpaxGraphics.GetBitmap("BMP_priority_grouping_rule_example.bmp", Color.Cyan);
            errorProvider.Icon = ImpaxGraphics.GetIcon("ICON_ValidationError.ico");

            BackColor = GuiColors.PopupDialogBackColor;
            Font = GuiFonts.NormalRegular(this);

            lblRuleName.BackColor = Color.Transparent;
            lblRuleName.ForeColor = GuiColors.LabelForeColor;
            lblRuleName.AutoSize = true;
            
            txtRuleName.BackColor = GuiColors.GridBackColor;
            txtRuleName.ForeColor = GuiColors.GridForeColor;

            lblRuleDescription.BackColor = Color.Transparent;
            lblRuleDescription.ForeColor = GuiColors.LabelForeColor;
            lblRuleDescription.AutoSize = true;

            lblConstraints.BackColor = Color.Transparent;
            lblConstraints.ForeColor = GuiColors.LabelForeColor;
            lblConstraints.AutoSize = true;

            lblColorExample.BackColor = Color.Transparent;
            lblColorExample.ForeColor = GuiColors.LabelForeColor;
            lblColorExample.AutoSize = true;

            txtRuleDescription.BackColor = GuiColors.GridBackColor;
            txtRuleDescription.ForeColor = GuiColors.GridForeColor;

            cmdBackColor.BackColor = GuiColors.ButtonBackColor;
            cmdBackColor.ForeColor = GuiColors.ButtonForeColor;
            GuiUtilities.SizeButton(this, cmdBackColor);

            cmdForeColor.BackColor = GuiColors.ButtonBackColor;
            cmdForeColor.ForeColor = GuiColors.ButtonForeColor;
            GuiUtilities.SizeButton(this, cmdForeColor);

            // ColorDialog.CustomColors takes integers in blue-green-red order, so each color is
            // packed with blue in bits 16 to 23, green in 8 to 15 and red in 0 to 7. For RedBg
            // (255, 168, 168) that gives 168<<16 | 168<<8 | 255 = 0xA8A8FF.
            dlgColor.CustomColors = new int[] {    RedBg.B << 16 | RedBg.G << 8 | RedBg.R, 
                                                    YellowBg.B << 16 | YellowBg.G << 8 | YellowBg.R, 
                                                    OrangeBg.B << 16 | OrangeBg.G << 8 | OrangeBg.R, 
                                                    GreenBg.B << 16 | GreenBg.G << 8 | GreenBg.R, 
                                                    PurpleBg.B << 16 | PurpleBg.G << 8 | PurpleBg.R, 
                                                    BlueBg.B << 16 | BlueBg.G << 8 | BlueBg.R
                                                };
        }

        private void SetupLRStrings()
        {
            lblRuleName.Text = LR.GetString("LR_NAME");
            lblRuleDescription.Text = LR.GetString("LR_DESCRIPTION");
            lblConstraints.Text = LR.GetString("LR_CRITERIA");
            lblColorExample.Text = LR.GetString("LR_SAMPLE_COLORING");
            cmdBackColor.Text = LR.GetString("LR_BACKGROUND_COLOR");
            cmdForeColor.Text = LR.GetString("LR_TEXT_COLOR");
        }

        /// <summary>
        /// Lays out a left column (name, then description), a right column (sample picture, then
        /// color buttons), and the search panel filling everything below the criteria label. It
        /// runs on every Layout event.
        /// </summary>
        private void ResizeView()
        {
            lblRuleName.Top = 0;
            lblRuleName.Left = 0;

            txtRuleName.Top = lblRuleName.Bottom;
            txtRuleName.Left = lblRuleName.Left;
            txtRuleName.Width = 200;

            lblColorExample.Visible = true;
            lblColorExample.Top = lblRuleName.Top;
            // Together with the width on the picture line, this puts the picture's right edge at
            // the client edge. For a 300-pixel-wide image in a 720-pixel client, Left = 720 - 300
            // + 20 = 440 and Width = 280, so the right edge is at 720.
            lblColorExample.Left = this.ClientSize.Width - picExample.BackgroundImage.Width + 20;

            picExample.Top = lblColorExample.Bottom;
            picExample.Left = lblColorExample.Left;
            picExample.Width = picExample.BackgroundImage.Width - 20;
            picExample.Height = picExample.BackgroundImage.Height;

            cmdBackColor.Top = picExample.Bottom + 10;
            cmdBackColor.Left = this.ClientSize.Width - cmdBackColor.Width;
            cmdForeColor.Top = cmdBackColor.Top;
            // The text color button sits to the left of the background color button, with a
            // 10-pixel gap.
            cmdForeColor.Left = cmdBackColor.Left - cmdForeColor.Width - 10;

            lblRuleDescription.Top = txtRuleName.Bottom + 20;
            lblRuleDescription.Left = txtRuleName.Left;

            txtRuleDescription.Top = lblRuleDescription.Bottom;
            txtRuleDescription.Left = lblRuleDescription.Left;
            // The description box stretches until 20 pixels short of the sample picture.
            txtRuleDescription.Width = picExample.Left - txtRuleDescription.Left - 20;

            lblConstraints.Top = txtRuleDescription.Bottom + 20;
            lblConstraints.Left = lblRuleName.Left;

            panAdvanceSearchPanel.Top = lblConstraints.Bottom;
            panAdvanceSearchPanel.Left = lblConstraints.Left;
            panAdvanceSearchPanel.Width = this.ClientSize.Width;
            // The panel takes the full client width and all remaining height below the criteria
            // label.
            panAdvanceSearchPanel.Height = this.ClientSize.Height - panAdvanceSearchPanel.Top;
        }
        #endregion

        /// <summary>
        /// Copies the control state into rule, creating the rule if none exists. The text color
        /// falls back to black when Tag holds no Color.
        /// </summary>
        private void UpdateRuleObject()
        {
            var foreColor = Color.Black;

            if (rule == null)
            {
                rule = new WorklistPriorityGroupingRule();
            }

            if (picExample.Tag is Color)
            {
                foreColor = (Color)picExample.Tag;
            }

            rule.BackColor = picExample.BackColor.ToArgb();
            rule.ForeColor = foreColor.ToArgb();
            rule.Name = txtRuleName.Text;
            rule.Description = txtRuleDescription.Text;
            // Keeps the existing UID when the loaded rule had one. Because rule and originalRule
            // are the same object after SetRule, a GUID assigned on the first call is read back
            // and kept on later calls.
            rule.RuleUid = (originalRule == null || string.IsNullOrEmpty(originalRule.RuleUid))
                               ? Guid.NewGuid().ToString() : originalRule.RuleUid;

            // Both the constraint and its serialized query form are packed together, and their XML
            // becomes RuleText. SetRule parses this back through the constructor that takes the
            // XML.
            var ruleConstraint = new WorklistPriorityGroupingRuleConstraints();
            ruleConstraint.Constraints = advancedSearchController.GetSearchWorkListConstraint();
            ruleConstraint.SerializedConstraints = advancedSearchController.QueryConstraint;
            rule.RuleText = ruleConstraint.ToXml();
        }
        #endregion

        #region event handlers
        #region view event handlers        
        private void PriorityGroupingRuleEditorView_Layout(object sender, LayoutEventArgs e)
        {
            ResizeView();
        }

        /// <summary>
        /// The dialog opens on the current background color. Only OK applies the choice, syncs the
        /// rule and raises RuleChanged; Cancel changes nothing.
        /// </summary>
        private void cmdBackColor_Click(object sender, EventArgs e)
        {
            dlgColor.Color = picExample.BackColor;
            DialogResult dr = dlgColor.ShowDialog();
            if (dr == DialogResult.OK)
            {
                picExample.BackColor = dlgColor.Color;
                picExample.Refresh();
                UpdateRuleObject();
                if (RuleChanged != null)
                {
                    RuleChanged(this, e);
                }
            }
        }

        /// <summary>
        /// The dialog opens on the current text color from Tag, or black if Tag holds no Color. On
        /// OK the new color is stored back in Tag for the Paint handler.
        /// </summary>
        private void cmdForeColor_Click(object sender, EventArgs e)
        {
            Color fore = Color.Black;
            if (picExample.Tag is Color)
            {
                fore = (Color)picExample.Tag;
            }
            dlgColor.Color = fore;
            DialogResult dr = dlgColor.ShowDialog();
            if (dr == DialogResult.OK)
            {
                picExample.Tag = dlgColor.Color;
                picExample.Refresh();
                UpdateRuleObject();
                if (RuleChanged != null)
                {
                    RuleChanged(this, e);
                }
            }
        }

        /// <summary>
        /// The typed text reaches the rule only on focus loss, while the KeyUp handlers just signal
        /// that a change happened.
        /// </summary>
        private void txtRuleDescription_LostFocus(object sender, EventArgs e)
        {
            UpdateRuleObject();
        }

        private void txtRuleDescription_KeyUp(object sender, KeyEventArgs e)
        {
            if (RuleChanged != null)
            {
                RuleChanged(this, e);
            }
        }

        private void txtRuleName_LostFocus(object sender, EventArgs e)
        {
            UpdateRuleObject();
        }

        private void txtRuleName_KeyUp(object sender, KeyEventArgs e)
        {
            if (RuleChanged != null)
            {
                RuleChanged(this, e);
            }
        }

        /// <summary>
        /// A constraint edit in the embedded controller re-serializes RuleText before listeners are
        /// told.
        /// </summary>
        private void advancedSearchController_constraintChangedEvent()
        {
            UpdateRuleObject();
            if (RuleChanged != null)
            {
                RuleChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// SearchType is set here directly because UpdateRuleObject never writes it. The change is
        /// dropped when no rule exists yet.
        /// </summary>
        private void advancedSearchController_SearchTypeChangedEvent(SearchTypes newSearchType)
        {

            if (rule != null)
            {
                rule.SearchType = newSearchType;
                if (RuleChanged != null)
                {
                    RuleChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Draws a header row in the label color and two sample rows in the chosen text color over
        /// the background image, at fixed pixel offsets. The font is created and disposed on each
        /// paint.
        /// </summary>
        private void picExample_Paint(object sender, PaintEventArgs e)
        {
            var foreColor = Color.Black;
            if (picExample.Tag is Color)
            {
                foreColor = (Color)picExample.Tag;
            }

            using (Brush aBrush = new SolidBrush(GuiColors.LabelForeColor))
            {
                using (Brush bBrush = new SolidBrush(foreColor))
                {
                    float fontDelta = base.Font.Size;
                    Font font = new Font(base.Font.FontFamily, fontDelta, FontStyle.Regular);
                    e.Graphics.DrawString(LR.GetString("LR_STATUS"), font, aBrush, new Point(97, 4));
                    e.Graphics.DrawString(LR.GetString("LR_PATIENT_NAME"), font, aBrush, new Point(207, 4));

                    e.Graphics.DrawString(LR.GetString("LR_NEW"), font, bBrush, new Point(97, 26));
                    e.Graphics.DrawString("Doe, John", font, bBrush, new Point(207, 26));

                    e.Graphics.DrawString(LR.GetString("LR_DICTATED"), font, bBrush, new Point(97, 48));
                    e.Graphics.DrawString("Doe, Jane", font, bBrush, new Point(207, 48));
                    font.Dispose();
                }
            }
        }
        #endregion        
        #endregion
    }
}

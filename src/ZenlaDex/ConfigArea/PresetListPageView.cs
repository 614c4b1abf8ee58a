/*
 * Shows the printing presets of the installed printers in a FlexGrid, filtered by a printer
 * drop-down and, for a user profile, by a choice between user presets only and user plus system
 * presets. LoadPresets takes the printer configuration data and a profile id. It then runs
 * fillDataSet to build a PresetsData display table, binds the grid to it, picks the column set and
 * calls displayPresetType to hide rows. loadImages then marks default presets and printers with
 * indicator images. Grid clicks and key presses run manageButtons, which records the first
 * selected row and enables the buttons. The buttons only raise events, for outside handlers to act
 * on.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using log4net;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.ConfigArea.Presets;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The name says it all!
    /// </summary>
    public class PresetListPageView : SimplePresetsConfigDetailsPageView
    {
        #region member data
        /// <summary>
        /// One logger for the class, keyed by its declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Raised by Add with the current profile id, so the handler knows whose preset to create.
        /// </summary>
        public delegate void AddButtonEvent(object sender, string userProfileID);

        public event AddButtonEvent addButtonEvent;

        /// <summary>
        /// Raised by Remove, after confirmation, with the PresetRef of every selected grid row.
        /// </summary>
        public delegate void RemoveButtonEvent(object sender, long[] presetRefs);

        public event RemoveButtonEvent removeButtonEvent;

        /// <summary>
        /// Raised by Copy with the PresetRef of the first selected row and the current profile id.
        /// </summary>
        public delegate void CopyButtonEvent(object sender, long presetRef, string userProfileID);

        public event CopyButtonEvent copyButtonEvent;

        /// <summary>
        /// Raised by Edit with the printer AE ref and the PresetRef of the first selected row.
        /// </summary>
        public delegate void EditButtonEvent(object sender, long printerAERef, long presetRef);

        public event EditButtonEvent editButtonEvent;

        /// <summary>
        /// label1 is the heading; label2 holds the no-printers message, which is hidden and centred
        /// over the grid when shown.
        /// </summary>
        private Label label1;
        private Label label2;

        /// <summary>
        /// When rbShowUserPresets is checked, only user-owned rows are shown; rbShowBothPresets
        /// also shows system rows.
        /// </summary>
        private RadioButton rbShowUserPresets;
        private RadioButton rbShowBothPresets;

        /// <summary>
        /// label to be showed at left of printer list
        /// </summary>
        private Label lblPrinters;

        private ComboBox cboPrinters;

        /// <summary>
        /// legand1 sits beside pbMono and legand2 beside pbColor, explaining the grid's indicator
        /// images.
        /// </summary>
        private Label legand1;
        private Label legand2;
        /// <summary>
        /// Loaded in LoadPresets; the dual image marks a preset or printer that is both the colour
        /// and the grayscale default.
        /// </summary>
        private Image imgColorIndicator;
        private Image imgMonoIndicator;
        private Image imgDualIndicator;

        private PictureBox pbColor;
        private PictureBox pbMono;

        private Button cmdCopy;
        private Button cmdEdit;
        private Button cmdRemove;
        private Button cmdAdd;
        private C1FlexGrid presetsGrid;
        /// <summary>
        /// The caller's printer and preset tables, read by fillDataSet, displayPresetType and
        /// manageButtons, so LoadPresets must run before those.
        /// </summary>
        private PrinterConfigInstalledData pciData;
        /// <summary>
        /// Display table rebuilt on each load and bound to presetsGrid; one row per preset of an
        /// installed printer.
        /// </summary>
        private PresetsData presetData;
        /// <summary>
        /// Zero means no selection. manageButtons refills it from the first selected row, and Copy
        /// and Edit check it before raising their events.
        /// </summary>
        private long selectedPrinter;
        private long selectedPreset;
        /// <summary>
        /// Both are derived from the profile id in LoadPresets. showSystem is then replaced by the
        /// radio choice in displayPresetType.
        /// </summary>
        private bool isUser;
        private bool showSystem;
        private string userProfileID;
        /// <summary>
        /// Index 0 is the user-only button and index 1 the both button. It is filled in Initialize,
        /// so LoadPresets must come after Initialize.
        /// </summary>
        private readonly RadioButton[] arrRadio = new RadioButton[2];

        /// <summary>
        /// True while LoadPresets sets the radio buttons and combo selection, so their change
        /// handlers do nothing. When no printers are installed it is never cleared.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container components = null;
        #endregion

        #region Constructor
        public PresetListPageView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Styles the page and its controls; the presets themselves are loaded later by
        /// LoadPresets. Returns false without styling anything if the base class fails to
        /// initialize.
        /// </summary>
        public override bool Initialize()
        {
            if (base.Initialize() == false)
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // Layout stays suspended during the many property changes. ResumeLayout(false) at the
            // end does not force an immediate layout pass.
            base.SuspendLayout();

            Dock = DockStyle.Fill;
            BackColor = GuiColors.ConfigAreaBackground;

            label1.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
            label1.Font = GuiFonts.LargeBold(this); ;
            label1.BackColor = GuiColors.ConfigAreaBackground;

            label2.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
            label2.Font = GuiFonts.LargeBold(this);
            label2.BackColor = GuiColors.ConfigAreaUserControlBackColor;

            presetsGrid.FocusRect = FocusRectEnum.None;
            presetsGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;

            presetsGrid.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            presetsGrid.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
            presetsGrid.Font = GuiFonts.NormalRegular(this);

            CellStyle fixedStyle = presetsGrid.Styles.Fixed;
            fixedStyle.BackColor = GuiColors.FormBackColor;
            fixedStyle.ForeColor = GuiColors.LabelForeColor;            

            // This empty-area colour is replaced by fixLayout, which sets the same style to
            // ConfigAreaUserControlBackColor on every layout pass.
            CellStyle emptyAreaStyle = presetsGrid.Styles.EmptyArea;
            emptyAreaStyle.BackColor = GuiColors.XPanderBackColor;

            CellStyle normalStyle = presetsGrid.Styles.Normal;
            normalStyle.BackColor = GuiColors.GridBackColor;
            normalStyle.ForeColor = GuiColors.GridForeColor;            

            CellStyle highlightStyle = presetsGrid.Styles.Highlight;
            highlightStyle.BackColor = GuiColors.GridSelectedBackColor;
            highlightStyle.ForeColor = GuiColors.GridSelectedForeColor;                        

            cmdAdd.Font = GuiFonts.NormalRegular(this);
            cmdAdd.BackColor = GuiColors.ButtonBackColor;
            cmdAdd.ForeColor = GuiColors.ButtonForeColor;

            cmdCopy.BackColor = GuiColors.ButtonBackColor;
            cmdCopy.ForeColor = GuiColors.ButtonForeColor;

            cmdEdit.BackColor = GuiColors.ButtonBackColor;
            cmdEdit.ForeColor = GuiColors.ButtonForeColor;

            cmdRemove.BackColor = GuiColors.ButtonBackColor;
            cmdRemove.ForeColor = GuiColors.ButtonForeColor;

            // Fills the radio array that LoadPresets and rbShowUserPresets_CheckedChanged read
            // through arrRadio[0].
            arrRadio[0] = rbShowUserPresets;
            arrRadio[1] = rbShowBothPresets;

            rbShowUserPresets.BackColor = GuiColors.ConfigAreaBackground;
            rbShowUserPresets.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            // Both radios start disabled; LoadPresets enables them only for a user profile with at
            // least one installed printer.
            rbShowUserPresets.Enabled = false;

            rbShowBothPresets.BackColor = GuiColors.ConfigAreaBackground;
            rbShowBothPresets.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            rbShowBothPresets.Enabled = false;

            cboPrinters.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            cboPrinters.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            this.ResumeLayout(false);

            return true;
        }

        /// <summary>
        /// After the base layout, fixLayout positions every child control for the current size.
        /// </summary>
        protected override void LayoutChildControls()
        {
            base.LayoutChildControls();

            fixLayout();
        }
        #endregion

        #region Non-Public Members
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.cmdEdit = new System.Windows.Forms.Button();
            this.cmdRemove = new System.Windows.Forms.Button();
            this.cmdAdd = new System.Windows.Forms.Button();
            this.presetsGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.rbShowUserPresets = new System.Windows.Forms.RadioButton();
            this.rbShowBothPresets = new System.Windows.Forms.RadioButton();
            this.lblPrinters = new System.Windows.Forms.Label();
            this.cboPrinters = new System.Windows.Forms.ComboBox();
            this.legand1 = new System.Windows.Forms.Label();
            this.legand2 = new System.Windows.Forms.Label();
            this.pbColor = new System.Windows.Forms.PictureBox();
            this.pbMono = new System.Windows.Forms.PictureBox();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.presetsGrid)).BeginInit();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.label1);
            this.panelLeft.Controls.Add(this.label2);
            this.panelLeft.Controls.Add(this.cmdCopy);
            this.panelLeft.Controls.Add(this.cmdEdit);
            this.panelLeft.Controls.Add(this.cmdRemove);
            this.panelLeft.Controls.Add(this.cmdAdd);
            this.panelLeft.Controls.Add(this.presetsGrid);
            this.panelLeft.Controls.Add(this.rbShowUserPresets);
            this.panelLeft.Controls.Add(this.rbShowBothPresets);
            this.panelLeft.Controls.Add(this.lblPrinters);
            this.panelLeft.Controls.Add(this.cboPrinters);
            this.panelLeft.Controls.Add(this.legand1);
            this.panelLeft.Controls.Add(this.legand2);
            this.panelLeft.Controls.Add(this.pbColor);
            this.panelLeft.Controls.Add(this.pbMono);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(713, 649);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(784, 16);
            this.label1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(784, 16);
            this.label2.TabIndex = 0;
            this.label2.AutoSize = true;
            this.label2.Visible = false;
            // 
            // cmdCopy
            // 
            this.cmdCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCopy.Enabled = false;
            this.cmdCopy.Location = new System.Drawing.Point(88, 1032);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.TabIndex = 2;
            this.cmdCopy.Visible = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // cmdEdit
            // 
            this.cmdEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdEdit.Enabled = false;
            this.cmdEdit.Location = new System.Drawing.Point(168, 1032);
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.TabIndex = 3;
            this.cmdEdit.Visible = true;
            this.cmdEdit.Click += new System.EventHandler(this.cmdEdit_Click);

            // cmdRemove
            // 
            this.cmdRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRemove.Enabled = false;
            this.cmdRemove.Location = new System.Drawing.Point(248, 1032);
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.TabIndex = 4;
            this.cmdRemove.Visible = true;
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // cmdAdd
            // 
            this.cmdAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAdd.Location = new System.Drawing.Point(8, 1032);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.TabIndex = 5;
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // rbShowUserPresets
            // 
            this.rbShowUserPresets.Location = new System.Drawing.Point(16, 224);
            this.rbShowUserPresets.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbShowUserPresets.Name = "rbShowUserPresets";
            this.rbShowUserPresets.TabIndex = 0;
            this.rbShowUserPresets.CheckedChanged += new System.EventHandler(this.rbShowUserPresets_CheckedChanged);
            this.rbShowUserPresets.Click += new System.EventHandler(this.rbShowUserPresets_Click);
            // 
            // rbShowBothPresets
            // 
            this.rbShowBothPresets.Location = new System.Drawing.Point(16, 224);
            this.rbShowBothPresets.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbShowBothPresets.Name = "rbShowBothPresets";
            this.rbShowBothPresets.TabIndex = 1;
            this.rbShowBothPresets.CheckedChanged += new System.EventHandler(this.rbShowUserPresets_CheckedChanged);
            this.rbShowBothPresets.Click += new System.EventHandler(this.rbShowUserPresets_Click);
            // 
            // presetsGrid
            // 
            this.presetsGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.presetsGrid.AllowEditing = false;
            this.presetsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.presetsGrid.ColumnInfo = "10,1,0,0,0,95,Columns:";
            this.presetsGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.presetsGrid.Location = new System.Drawing.Point(8, 40);
            this.presetsGrid.Name = "presetsGrid";
            this.presetsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.presetsGrid.Size = new System.Drawing.Size(697, 544);
            this.presetsGrid.TabIndex = 1;
            this.presetsGrid.Visible = true;
            this.presetsGrid.Click += new System.EventHandler(this.presetsGrid_Click);
            this.presetsGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.presetsGrid_KeyUp);
            this.presetsGrid.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.presetsGrid_AfterSort);
            // 
            // cboPrinters
            // 
            this.cboPrinters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboPrinters.SelectedIndex = -1;
            this.cboPrinters.DataSource = null;
            this.cboPrinters.DisplayMember = "";
            this.cboPrinters.Location = new System.Drawing.Point(8, 56);
            this.cboPrinters.Name = "cboPrinters";
            this.cboPrinters.SelectedItem = null;
            this.cboPrinters.SelectedValue = null;
            this.cboPrinters.Size = new System.Drawing.Size(400, 44);
            this.cboPrinters.TabIndex = 0;
            this.cboPrinters.ValueMember = "";
            cboPrinters.BringToFront();
            this.cboPrinters.SelectedValueChanged += new System.EventHandler(this.cboPrinters_SelectedValueChanged);
            this.cboPrinters.DropDownStyle = ComboBoxStyle.DropDownList;

            this.lblPrinters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPrinters.Name = "lblPrinters";
            lblPrinters.BringToFront();
            this.legand1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbMono.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.legand2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));

            // PresetListPageView
            // 
            this.Name = "PresetListPageView";
            this.Size = new System.Drawing.Size(728, 649);
            this.panelLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.presetsGrid)).EndInit();

        }
        #endregion

        #region LayoutHelper

        /// <summary>
        /// Puts localized text on the buttons, labels and radios; LoadPresets calls it on each
        /// load.
        /// </summary>
        private void setLRStrings()
        {
            cmdAdd.Text = LR.GetString("LR_ADD");
            cmdRemove.Text = LR.GetString("LR_REMOVE");
            cmdEdit.Text = LR.GetString("LR_EDIT");
            cmdCopy.Text = LR.GetString("LR_COPY");
            label1.Text = LR.GetString("LR_AVAILABLE_PRINTING_PRESETS");
            label2.Text = LR.GetString("LR_NO_PRINTERS_CURRENTLY_INSTALLED");
            rbShowUserPresets.Text = LR.GetString("LR_SHOW_USER_PRESETS_ONLY");
            rbShowBothPresets.Text = LR.GetString("LR_SHOW_USER_AND_SYSTEM_PRESETS");
            lblPrinters.Text = LR.GetString("LR_SHOW_PRESETS_FOR_PRINTER");
            legand1.Text = LR.GetString("LR_INDICATE_GRAYSCALE");
            legand2.Text = LR.GetString("LR_INDICATE_COLOR");
        }

        /// <summary>
        /// Gives the four buttons one common width. It then places controls from the top down:
        /// heading, radios on the left, printer label and combo on the right, grid, legends, and
        /// buttons at the bottom. The buttons move onto more rows as the page narrows.
        /// </summary>
        private void fixLayout()
        {
            this.SuspendLayout();
            GuiUtilities.SizeButton(this, cmdAdd);
            GuiUtilities.SizeButton(this, cmdEdit);
            GuiUtilities.SizeButton(this, cmdCopy);
            GuiUtilities.SizeButton(this, cmdRemove);

            //Get the maximum width of all buttons
            int maxButtonWidth = cmdAdd.Width;
            // The widest button sets the shared width. For example, widths 70, 80, 60 and 90 make
            // all four 90 wide.
            if (cmdEdit.Width > maxButtonWidth)
                maxButtonWidth = cmdEdit.Width;
            if (cmdCopy.Width > maxButtonWidth)
                maxButtonWidth = cmdCopy.Width;
            if (cmdRemove.Width > maxButtonWidth)
                maxButtonWidth = cmdRemove.Width;
            cmdAdd.Width = maxButtonWidth;
            cmdEdit.Width = maxButtonWidth;
            cmdCopy.Width = maxButtonWidth;
            cmdRemove.Width = maxButtonWidth;

            label1.Location = new Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
            label1.AutoSize = true;

            //Show all user presets radio button

            rbShowUserPresets.Location = new Point(GuiUtilities.HorizontalSpacing * 2, label1.Bottom + GuiUtilities.VerticalSpacing);

            //Label for showing presets of printers

            lblPrinters.AutoSize = true;
            // Right-aligns the printer label with the grid's right edge. It uses the grid's size
            // from before this pass, because the grid is resized further down.
            lblPrinters.Location = new Point(presetsGrid.Left + presetsGrid.Width - lblPrinters.Width, rbShowUserPresets.Top);

            // Printer list

            cboPrinters.Location = new Point(lblPrinters.Left, lblPrinters.Top + lblPrinters.Height);
            // The combo takes the label's width, so it sits directly under the label and is
            // exactly as wide.
            cboPrinters.Width = lblPrinters.Width;

            // RadioButtons

            rbShowUserPresets.Width = lblPrinters.Left - rbShowUserPresets.Left;
            rbShowUserPresets.Height = GuiUtilities.ControlHeight(rbShowUserPresets);

            rbShowBothPresets.Location = new Point(rbShowUserPresets.Left, rbShowUserPresets.Bottom + GuiUtilities.VerticalSpacing / 2);
            rbShowBothPresets.Width = rbShowUserPresets.Width;
            rbShowBothPresets.Height = GuiUtilities.ControlHeight(rbShowBothPresets);

            // Grid

            presetsGrid.Location = new Point(GuiUtilities.HorizontalSpacing * 2, rbShowBothPresets.Bottom + GuiUtilities.VerticalSpacing);

            // Legends and images

            legand1.AutoSize = true;
            legand2.AutoSize = true;

            // Default is one row at the bottom: Add, Copy, Edit, Remove, with half a horizontal
            // spacing between buttons.
            cmdAdd.Location = new Point(GuiUtilities.HorizontalSpacing * 2, Bottom - GuiUtilities.HorizontalSpacing - cmdAdd.Height);
            cmdCopy.Location = new Point(cmdAdd.Left + cmdAdd.Width + GuiUtilities.HorizontalSpacing / 2, cmdAdd.Top);
            cmdEdit.Location = new Point(cmdCopy.Left + cmdCopy.Width + GuiUtilities.HorizontalSpacing / 2, cmdAdd.Top);
            cmdRemove.Location = new Point(cmdEdit.Left + cmdEdit.Width + GuiUtilities.HorizontalSpacing / 2, cmdAdd.Top);


            // Three width checks run in turn, and a later check overrides the earlier ones. With
            // spacing 8 and buttons 90 wide, one row needs 360+44=404. A page 380 wide therefore
            // puts Add, Copy and Edit above and Remove below Add. The three-button check needs 310
            // and the two-button check 216, so neither applies.
            if (maxButtonWidth * 4 + GuiUtilities.HorizontalSpacing * 11 / 2 > this.Width)
            {
                // The first row moves up by one button height plus half a spacing to make room for
                // the second row.
                cmdAdd.Top = Bottom - GuiUtilities.VerticalSpacing - cmdAdd.Height * 2 - GuiUtilities.VerticalSpacing / 2;
                cmdCopy.Top = cmdAdd.Top;
                cmdEdit.Top = cmdAdd.Top;

                cmdRemove.Location = new Point(cmdAdd.Left, cmdAdd.Bottom + 5);
            }

            // Two rows of two: Add and Copy on top, Edit and Remove below.
            if (maxButtonWidth * 3 + GuiUtilities.HorizontalSpacing * 5 > this.Width)
            {
                cmdAdd.Top = Bottom - GuiUtilities.VerticalSpacing - cmdAdd.Height * 2 - GuiUtilities.VerticalSpacing / 2;

                cmdCopy.Top = cmdAdd.Top;
                cmdEdit.Location = new Point(cmdAdd.Left, cmdAdd.Bottom + GuiUtilities.VerticalSpacing / 2);
                cmdRemove.Location = new Point(cmdEdit.Left + cmdEdit.Width + GuiUtilities.HorizontalSpacing / 2, cmdEdit.Top);
            }

            // Too narrow even for two buttons: all four are stacked in one column, with Add moved
            // up by four button heights.
            if (maxButtonWidth * 2 + GuiUtilities.HorizontalSpacing * 9 / 2 > this.Width)
            {
                cmdAdd.Top = Bottom - GuiUtilities.VerticalSpacing - cmdAdd.Height * 4 - GuiUtilities.VerticalSpacing;

                cmdCopy.Location = new Point(cmdAdd.Left, cmdAdd.Bottom + GuiUtilities.VerticalSpacing / 2);
                cmdEdit.Location = new Point(cmdAdd.Left, cmdCopy.Bottom + GuiUtilities.VerticalSpacing / 2);
                cmdRemove.Location = new Point(cmdAdd.Left, cmdEdit.Bottom + GuiUtilities.VerticalSpacing / 2);
            }

            // Each legend is measured at its natural width first. If it would not fit beside its
            // picture inside the panel, it is given a fixed width and its height comes from
            // GuiUtilities.ControlHeight.
            legand1.AutoSize = true;
            if (legand1.Width > panelLeft.Width - GuiUtilities.HorizontalSpacing * 4 - pbMono.Width)
            {
                legand1.AutoSize = false;
                legand1.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 4 - pbMono.Width;
                legand1.Height = GuiUtilities.ControlHeight(legand1);
            }
            legand2.AutoSize = true;
            if (legand2.Width > panelLeft.Width - GuiUtilities.HorizontalSpacing * 4 - pbColor.Width)
            {
                legand2.AutoSize = false;
                legand2.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 4 - pbColor.Width;
                legand2.Height = GuiUtilities.ControlHeight(legand2);
            }
            // The colour legend sits just above the top of the buttons and the grayscale legend
            // above it. Both x positions are computed from legand1's width, so the two legends
            // start at the same left edge.
            legand2.Location = new Point(panelLeft.Width - legand1.Width - GuiUtilities.HorizontalSpacing * 2 - pbMono.Width, cmdAdd.Top - GuiUtilities.VerticalSpacing - legand2.Height);
            legand1.Location = new Point(panelLeft.Width - legand1.Width - GuiUtilities.HorizontalSpacing * 2 - pbMono.Width, legand2.Top - legand1.Height);

            // Each indicator picture sits immediately to the left of its legend, top-aligned with
            // it.
            pbMono.Location = new Point(legand1.Left - pbMono.Width, legand1.Top);
            pbColor.Location = new Point(legand2.Left - pbColor.Width, legand2.Top);

            // Grid
            presetsGrid.Size = new System.Drawing.Size(
                panelLeft.Width - GuiUtilities.HorizontalSpacing * 4,
                legand1.Top - presetsGrid.Top - GuiUtilities.VerticalSpacing);

            // Above this, the grid was sized to the panel width less four spacings, ending one
            // vertical spacing above the legends. ExtendLastCol then fills any leftover width with
            // the last column.
            cmdAdd.Visible = true;
            presetsGrid.ExtendLastCol = true;
            presetsGrid.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaUserControlBackColor;

            //Align label2 which shows the `No printers...` message
            label2.Top = presetsGrid.Top + presetsGrid.Height / 2 - label2.Height / 2;
            // Centres the no-printers message over the grid's new bounds; LoadPresets repeats this
            // when it shows the message.
            label2.Left = presetsGrid.Left + presetsGrid.Width / 2 - label2.Width / 2;

            this.ResumeLayout();
        }

        /// <summary>
        /// Fills the page for one profile: builds the display table, binds the grid and chooses the
        /// columns. It then clears the selection and either shows the no-printers state or applies
        /// the row filter and indicator images.
        /// </summary>
        public void LoadPresets(PrinterConfigInstalledData printerConfigInstalledData, String userProfileGUID)
        {
            // Setting the radio Checked state and the combo index below raises change events; this
            // flag makes their handlers return early.
            isLoading = true;

            setLRStrings();
            this.userProfileID = userProfileGUID;
            // An empty id or "system" in any case, such as "SYSTEM", is treated as the system
            // view; any other id, such as "abc", is a user view.
            showSystem = (userProfileID == "" || String.Equals(userProfileID, "system", StringComparison.OrdinalIgnoreCase));
            isUser = !showSystem;

            this.imgColorIndicator = ImpaxGraphics.GetBitmap("BMP_default_color_preset.bmp");
            this.imgMonoIndicator = ImpaxGraphics.GetBitmap("BMP_default_mono_preset.bmp");
            this.imgDualIndicator = ImpaxGraphics.GetBitmap("BMP_default_c_m_preset.bmp");

            pbMono.Image = imgMonoIndicator;
            pbMono.Size = imgMonoIndicator.Size;

            pbColor.Image = imgColorIndicator;
            pbColor.Size = imgColorIndicator.Size;


            // pciData ends up referring to the caller's object, so later reads see the caller's
            // tables.
            pciData = new PrinterConfigInstalledData();
            pciData = printerConfigInstalledData;

            // A fresh display table on each load; fillDataSet fills it before the grid is bound to
            // it.
            presetData = new PresetsData();
            fillDataSet();

            // Binds through the DataSet with DataMember, so the grid's columns come from the
            // PresetDisplayList table.
            this.presetsGrid.DataSource = presetData.PresetDisplayList.DataSet;
            this.presetsGrid.DataMember = "PresetDisplayList";

            // The system view has no radio choice and no Owner column. The user view shows Owner
            // and starts with user-only presets checked.
            if (!isUser)
            {
                rbShowBothPresets.Enabled = false;
                rbShowUserPresets.Enabled = false;

                this.buildSystemDisplay();
            }
            else
            {
                rbShowBothPresets.Enabled = true;
                rbShowUserPresets.Enabled = true;

                arrRadio[0].Checked = true;
                this.buildUserDisplay();
            }

            presetsGrid.AutoSizeCols(5);

            // Clears any row selection left after binding, so the later manageButtons call sees
            // zero selections and disables Copy, Edit and Remove.
            for (int r = 0; r < presetsGrid.Rows.Count; r++)
            {
                if (presetsGrid.Rows[r].Selected)
                    presetsGrid.Rows[r].Selected = false;
            }

            // Index 0 is the upper-cased "all" entry that fillDataSet adds first.
            // displayPresetType normally finds no printer with that name and shows the presets of
            // every printer.
            cboPrinters.SelectedIndex = 0;
            label1.Visible = true;
            cmdCopy.Enabled = false;
            cmdEdit.Enabled = false;
            cmdRemove.Enabled = false;

            // With no installed printers the grid is empty, and the page shows only the message
            // with Add, the combo and the radios disabled. isLoading stays set and no row filter
            // is applied.
            if (pciData.InstalledPrinterConfig.Rows.Count == 0)
            {
                label2.Top = presetsGrid.Top + presetsGrid.Height / 2 - label2.Height / 2;
                label2.Left = presetsGrid.Left + presetsGrid.Width / 2 - label2.Width / 2;
                label2.Visible = true;

                cmdAdd.Enabled = false;

                cboPrinters.Enabled = false;
                rbShowUserPresets.Enabled = false;
                rbShowBothPresets.Enabled = false;
            }
            else
            {
                label2.Visible = false;
                presetsGrid.Visible = true;
                cmdCopy.Visible = true;
                cmdEdit.Visible = true;
                cmdRemove.Visible = true;
                cmdAdd.Visible = true;
                cmdAdd.Enabled = true;
                cboPrinters.Enabled = true;

                if (!isUser)
                {
                    rbShowBothPresets.Enabled = false;
                    rbShowUserPresets.Enabled = false;
                }
                else
                {
                    rbShowBothPresets.Enabled = true;
                    rbShowUserPresets.Enabled = true;

                    arrRadio[0].Checked = true;
                }

                // Runs while selection is empty, so the three row buttons stay disabled.
                manageButtons();

                // From here on, radio and combo changes re-filter the grid.
                isLoading = false;

                // For a system profile showSystem is true and all rows of the chosen printer show.
                // For a user profile it is false, matching the checked user-only button.
                displayPresetType(showSystem);
            }
        }

        /// <summary>
        /// Leaves only printer, preset, colour, station and format visible, all with localized
        /// captions; every other bound column is hidden.
        /// </summary>
        private void buildSystemDisplay()
        {
            for (int x = 0; x < presetsGrid.Cols.Count; x++)
            {
                if (presetsGrid.Cols[x].Name == "PrinterName" | presetsGrid.Cols[x].Name == "PresetName" | presetsGrid.Cols[x].Name == "ColorType" | presetsGrid.Cols[x].Name == "Station" | presetsGrid.Cols[x].Name == "Format")
                {
                    presetsGrid.Cols[x].Visible = true;
                }
                else
                {
                    presetsGrid.Cols[x].Visible = false;
                }
            }

            presetsGrid.Cols["PrinterName"].Caption = LR.GetString("LR_PRINTER");
            presetsGrid.Cols["PresetName"].Caption = LR.GetString("LR_PRESET");
            presetsGrid.Cols["ColorType"].Caption = LR.GetString("LR_COLOR");
            presetsGrid.Cols["Station"].Caption = LR.GetString("LR_MODALITY");
            presetsGrid.Cols["Format"].Caption = LR.GetString("LR_FORMAT");
            presetsGrid.Cols["Station"].Caption = LR.GetString("LR_STATION");
        }

        /// <summary>
        /// Same columns as the system display plus Owner, which is moved to column position 2.
        /// </summary>
        private void buildUserDisplay()
        {
            for (int x = 0; x < presetsGrid.Cols.Count; x++)
            {
                if (presetsGrid.Cols[x].Name == "PrinterName" | presetsGrid.Cols[x].Name == "PresetName" | presetsGrid.Cols[x].Name == "ColorType" | presetsGrid.Cols[x].Name == "Station" | presetsGrid.Cols[x].Name == "Format" | presetsGrid.Cols[x].Name == "Owner")
                {
                    presetsGrid.Cols[x].Visible = true;
                }
                else
                {
                    presetsGrid.Cols[x].Visible = false;
                }
            }
            presetsGrid.Cols["PrinterName"].Caption = LR.GetString("LR_PRINTER");
            presetsGrid.Cols["PresetName"].Caption = LR.GetString("LR_PRESET");
            presetsGrid.Cols["ColorType"].Caption = LR.GetString("LR_COLOR");
            presetsGrid.Cols["Station"].Caption = LR.GetString("LR_MODALITY");
            presetsGrid.Cols["Format"].Caption = LR.GetString("LR_FORMAT");
            presetsGrid.Cols["Station"].Caption = LR.GetString("LR_STATION");
            presetsGrid.Cols["Owner"].Caption = LR.GetString("LR_OWNER");
            presetsGrid.Cols["Owner"].Move(2);
        }

        /// <summary>
        /// Stores the filter choice and hides grid rows. A row is shown when it belongs to the
        /// printer chosen in the combo, or when no printer row has the combo's text, and when it is
        /// user-owned or system rows are wanted. It then redraws the indicators and refreshes the
        /// buttons.
        /// </summary>
        private void displayPresetType(Boolean showSystemIN)
        {
            showSystem = showSystemIN;

            String selectedPrinterName = cboPrinters.Text;
            // Single quotes are doubled for the DataTable.Select filter: a printer named Lab's
            // becomes Name = 'Lab''s'.
            DataRow[] selectedPrinterRow = pciData.InstalledPrinterConfig.Select("Name = '" + selectedPrinterName.Replace("'", "''") + "'");

            if (selectedPrinterRow.Length > 0)
            {
                // If several printers share the name, only the first match's AeRef is used.
                Int64 selectedPrinterAeRef = (Int64)selectedPrinterRow[0]["AeRef"];

                // Row 0 is the header, so data rows start at 1. Example: printer AeRef 7 with
                // showSystem false shows an AeRef 7 user row and hides an AeRef 7 system row and
                // any AeRef 9 row.
                for (int pGrid = 1; pGrid < presetsGrid.Rows.Count; pGrid++)
                {
                    if ((Int64)presetsGrid.GetData(pGrid, "PrinterAeRef") != selectedPrinterAeRef)
                    {
                        presetsGrid.Rows[pGrid].Visible = false;
                    }
                    else
                    {
                        Boolean isUsers = (Boolean)presetsGrid.GetData(pGrid, "User");
                        if (!showSystem && !isUsers)
                        {
                            presetsGrid.Rows[pGrid].Visible = false;
                        }
                        else
                        {
                            presetsGrid.Rows[pGrid].Visible = true;
                        }
                    }
                }
            }
            else
            {
                // No printer matched, as with the "all" entry, so only the user/system rule
                // applies.
                for (int pGrid = 1; pGrid < presetsGrid.Rows.Count; pGrid++)
                {
                    Boolean isUsers = (Boolean)presetsGrid.GetData(pGrid, "User");
                    if (!showSystem && !isUsers)
                    {
                        presetsGrid.Rows[pGrid].Visible = false;
                    }
                    else
                    {
                        presetsGrid.Rows[pGrid].Visible = true;
                    }
                }
            }
            // Indicators are redrawn because loadImages draws them only on visible rows.
            loadImages();
            presetsGrid.AutoSizeCols(5);

            this.manageButtons();
        }

        /// <summary>
        /// Rebuilds the display table and printer combo from pciData: the "all" entry first, then
        /// each printer's name. For each printer it adds one display row per preset whose
        /// RelatedAeRef equals that printer's AeRef. Presets whose RelatedAeRef matches no
        /// installed printer are never listed.
        /// </summary>
        private void fillDataSet()
        {
            PrinterConfigInstalledData.InstalledPrinterConfigRow printerRow;

            presetData.Clear();
            cboPrinters.Items.Clear();
            cboPrinters.Items.Add(LR.GetString("LR_ALL").ToUpper());
            foreach (DataRow nextPrinter in pciData.InstalledPrinterConfig.Rows)
            {
                printerRow = (PrinterConfigInstalledData.InstalledPrinterConfigRow)nextPrinter;

                cboPrinters.Items.Add(printerRow.Name);

                foreach (PrinterConfigInstalledData.PresetsRow presetRow in pciData.Presets.Rows)
                {
                    if (presetRow.RelatedAeRef == printerRow.AeRef)
                    {
                        PresetsData.PresetDisplayListRow presetDataRow = presetData.PresetDisplayList.NewPresetDisplayListRow();
                        String printerName = printerRow.Name;
                        presetDataRow.PrinterColorDefault = printerRow.DefaultColour;
                        presetDataRow.PrinterMonoDefault = printerRow.DefaultMono;
                        presetDataRow.PrinterName = printerName;
                        String presetName = presetRow["Name"].ToString();
                        // Flags are stored as "T"; any other value, including empty, reads as
                        // false.
                        presetDataRow.PresetColorDefault = presetRow["IsColourDefault"].ToString() == "T" ? true : false;
                        presetDataRow.PresetMonoDefault = presetRow["IsMonoDefault"].ToString() == "T" ? true : false;
                        presetDataRow.PresetName = presetName;
                        // "T" gives COLOR and any other value gives GRAYSCALE.
                        presetDataRow.ColorType = ((string)presetRow["IsColourPreset"] == "T") ? "COLOR" : "GRAYSCALE";
                        presetDataRow.Station = presetRow["Modality"].ToString();
                        presetDataRow.Format = presetRow["FormatName"].ToString();
                        presetDataRow.PrinterAeRef = printerRow.AeRef;
                        presetDataRow.PresetRef = (Int64)presetRow["PresetRef"];
                        String userId = presetRow["UserID"].ToString();
                        // A UserID of "system" in any case marks a system preset; every other
                        // value, empty included, counts as a user preset.
                        if (String.Equals(userId, "system", StringComparison.OrdinalIgnoreCase))
                        {
                            presetDataRow.User = false;
                            presetDataRow.Owner = "System";
                        }
                        else
                        {
                            presetDataRow.User = true;
                            presetDataRow.Owner = "User";
                        }
                        presetData.PresetDisplayList.Rows.Add(presetDataRow);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the buttons after a mouse click. It returns early when the first header cell
        /// is empty, meaning nothing is bound, or when the click is on the header row or outside
        /// the rows (MouseRow 0 or -1).
        /// </summary>
        private void presetsGrid_Click(object sender, EventArgs e)
        {
            if (presetsGrid.GetData(0, 1) == null)
            {//no data
                return;
            }

            if (presetsGrid.Rows.Count == 0)
            {
                return;
            }

            int ourRow = presetsGrid.MouseRow;

            if (ourRow <= 0)
            {
                return;
            }

            if (presetData.PresetDisplayList.Rows.Count == 0)
            {
                return;
            }

            selectedPrinter = (Int64)presetsGrid.GetData(ourRow, "PrinterAeRef");
            selectedPreset = (Int64)presetsGrid.GetData(ourRow, "PresetRef");

            manageButtons();
        }

        /// <summary>
        /// Scans every row, counts the selected ones and stores the refs of the first. It checks
        /// whether any selected preset carries one of the listed default names, which are the only
        /// presets barred from removal. Example: two user presets selected leave Copy and Edit off
        /// and Remove on; one preset named DEFAULT turns Copy and Edit on and Remove off.
        /// </summary>
        private void manageButtons()
        {
            int selections = 0;
            selectedPrinter = 0;
            selectedPreset = 0;
            bool valueToReturn = true;

            for (int i = 0; i < presetsGrid.Rows.Count; i++)
            {
                if (presetsGrid.Rows[i].Selected)
                {
                    selections++;
                    if (selectedPrinter == 0)
                    {
                        selectedPrinter = (Int64)presetsGrid.GetData(i, "PrinterAeRef");
                    }
                    if (selectedPreset == 0)
                    {
                        selectedPreset = (Int64)presetsGrid.GetData(i, "PresetRef");
                    }

                    // disable delete button always if factory presets are selected  
                    // only User preset are to be allowed to delete
                    if (valueToReturn)
                    {
                        // Looks up the preset's name in pciData by PresetRef. A ref with no
                        // matching row leaves removal allowed. Once one default is found, no
                        // further lookups run.
                        DataRow[] selPreset = pciData.Presets.Select("PresetRef = " + presetsGrid.GetData(i, "PresetRef"));
                        if (selPreset.Length > 0)
                        {
                            if (selPreset[0]["Name"].ToString() == "DEFAULT" || selPreset[0]["Name"].ToString() == "DEFAULT C " 
                                || selPreset[0]["Name"].ToString() == "DEFAULT G " || selPreset[0]["Name"].ToString() == "DEFAULT C G ")
                            {
                                valueToReturn = false;
                            }
                        }
                    }
                }
            }

            // Copy and Edit need exactly one selected row; Remove works for any number of rows as
            // long as no default preset is among them.
            switch (selections)
            {
                case 0:
                    cmdCopy.Enabled = false;
                    cmdEdit.Enabled = false;
                    cmdRemove.Enabled = false;
                    break;
                case 1:
                    cmdCopy.Enabled = true;
                    cmdEdit.Enabled = true;
                    cmdRemove.Enabled = valueToReturn;
                    break;
                default:
                    cmdCopy.Enabled = false;
                    cmdEdit.Enabled = false;
                    cmdRemove.Enabled = valueToReturn;
                    break;

            }
        }

        /// <summary>
        /// Passes the current profile id on; with no subscriber the click does nothing.
        /// </summary>
        private void cmdAdd_Click(object sender, EventArgs e)
        {
            if (addButtonEvent != null)
            {
                addButtonEvent(sender, userProfileID);
            }
        }

        /// <summary>
        /// Checks that manageButtons recorded a selected row before raising Copy for the first
        /// selected preset.
        /// </summary>
        private void cmdCopy_Click(object sender, EventArgs e)
        {
            //Just to be sure
            if (selectedPrinter != 0)
            {
                if (copyButtonEvent != null)
                {
                    //Now let somebody handle this
                    copyButtonEvent(sender, selectedPreset, userProfileID);
                }
            }
        }

        /// <summary>
        /// Same guard as Copy; passes the first selected row's printer AE ref and preset ref.
        /// </summary>
        private void cmdEdit_Click(object sender, EventArgs e)
        {
            //Just to be sure
            if (selectedPrinter != 0)
            {
                if (editButtonEvent != null)
                {
                    //Now let somebody handle this
                    editButtonEvent(sender, selectedPrinter, selectedPreset);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation first. It then raises Remove with the PresetRef of every selected
        /// row, not only the first, and only when at least one ref was gathered.
        /// </summary>
        private void cmdRemove_Click(object sender, EventArgs e)
        {
            var result = GenericDialog.Show(this,
                LR.GetString("LR_CONFIRM_DELETE_PRESET"),
                LR.GetString("LR_DELETE"),
                GenericDialog.GenericDialogButtons.YesNo,
                MessageBoxIcon.Question);

            // Anything but an explicit Yes aborts here, including closing the dialog.
            if (result != GenericDialog.GenericDialogResult.Yes)
                return;

            //Just to be sure
            if (selectedPreset == 0)
            {
                return;
            }
            if (removeButtonEvent == null)
                return;

            long[] presetRefs =
                presetsGrid.Rows.Cast<Row>().Where(row => row.Selected).Select(row => (long)row["PresetRef"]).ToArray();
            if (presetRefs.Any())
                removeButtonEvent(sender, presetRefs);
        }

        /// <summary>
        /// Keyboard selection changes, such as arrow or Shift moves, refresh the buttons; the
        /// guards match presetsGrid_Click.
        /// </summary>
        private void presetsGrid_KeyUp(object sender, KeyEventArgs e)
        {
            if (presetsGrid.GetData(0, 1) == null)
            {//no data
                return;
            }

            if (presetsGrid.Rows.Count == 0)
            {
                return;
            }

            this.manageButtons();
        }

        /// <summary>
        /// Both radios share this handler, so it can run once for each button whose state flips.
        /// Each call reads arrRadio[0], so the last call reflects the final choice.
        /// </summary>
        private void rbShowUserPresets_CheckedChanged(object sender, EventArgs e)
        {
            if (this.isLoading)
                return;

            this.displayPresetType(!arrRadio[0].Checked);
        }

        private void rbShowUserPresets_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sorting reorders the rows, so the indicators are redrawn for the new order.
        /// </summary>
        void presetsGrid_AfterSort(object sender, SortColEventArgs e)
        {
            loadImages();
        }

        /// <summary>
        /// Clears the preset and printer name images on every data row, then draws them only on
        /// visible rows. Both defaults set gives the dual image; otherwise colour or grayscale
        /// alone gives its own image. Example: colour true and mono false puts the colour image on
        /// the cell.
        /// </summary>
        private void loadImages()
        {
            for (int r = 1; r < presetsGrid.Rows.Count; r++)
            {
                presetsGrid.SetCellImage(r, this.presetsGrid.Cols["PresetName"].Index, null);
                presetsGrid.SetCellImage(r, this.presetsGrid.Cols["PrinterName"].Index, null);
                if (presetsGrid.Rows[r].Visible)
                {
                    bool presetColorDefault = (Boolean)presetsGrid.GetData(r, "PresetColorDefault");
                    bool presetMonoDefault = (Boolean)presetsGrid.GetData(r, "PresetMonoDefault");
                    bool printerColorDefault = (Boolean)presetsGrid.GetData(r, "PrinterColorDefault");
                    bool printerMonoDefault = (Boolean)presetsGrid.GetData(r, "PrinterMonoDefault");

                    if (presetColorDefault && presetMonoDefault)
                    {
                        presetsGrid.SetCellImage(r, this.presetsGrid.Cols["PresetName"].Index, this.imgDualIndicator);
                    }

                    else
                    {
                        if (presetColorDefault)
                        {
                            presetsGrid.SetCellImage(r, this.presetsGrid.Cols["PresetName"].Index, this.imgColorIndicator);
                        }
                        if (presetMonoDefault)
                        {
                            presetsGrid.SetCellImage(r, this.presetsGrid.Cols["PresetName"].Index, this.imgMonoIndicator);
                        }
                    }

                    if (printerColorDefault && printerMonoDefault)
                    {
                        presetsGrid.SetCellImage(r, this.presetsGrid.Cols["PrinterName"].Index, this.imgDualIndicator);
                    }
                    else
                    {
                        if (printerColorDefault)
                        {
                            presetsGrid.SetCellImage(r, this.presetsGrid.Cols["PrinterName"].Index, this.imgColorIndicator);
                        }
                        if (printerMonoDefault)
                        {
                            presetsGrid.SetCellImage(r, this.presetsGrid.Cols["PrinterName"].Index, this.imgMonoIndicator);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// A new printer choice re-filters the rows with the current user/system setting; during
        /// LoadPresets it is ignored.
        /// </summary>
        private void cboPrinters_SelectedValueChanged(object sender, EventArgs e)
        {
            if (this.isLoading)
                return;

            displayPresetType(showSystem);
        }

        #endregion

        #endregion
    }
}

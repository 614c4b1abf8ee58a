/*
 * Edits composite film layouts as coloured frames placed on a grid of cells, and saves each layout
 * as XML. The host passes data in with SetConfigData and SetErrorMsg before Initialize, which then
 * fills the template, film size, orientation and matrix caches and their combos and builds the
 * context menu. Choosing a template runs LoadTemplateXML: the combos set the paper and matrix,
 * DrawGrid computes the cell sizes, and frames are rebuilt from cell coordinates. Right-click
 * menus, frame drags and grab handles change the frames, with SnapToGrid and ResizeToGrid keeping
 * them on cell lines. Save runs BuildTemplateXML and raises OnSaveTemplate, reads RetVal set by
 * the host, then updates the cache and goes back to Preview.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Settings view that edits composite film layouts on a cell grid. Each placed frame is a
    /// PictureBox whose Tag holds "data_type|attribute", and that Tag is what marks a control as a
    /// layout frame everywhere else in this class.
    /// </summary>
    public class CompositeLayoutEditorView : BaseComponentViewWithErrorProvider
    {
        /// <summary>
        /// Four corner handles and four edge-centre handles. The same count sizes grabHandles and
        /// the loop in CreateGrabHandles.
        /// </summary>
        private const int NUM_GRAB_HANDLES = 8;
        private const int GRAB_HANDLE_WIDTH_HEIGHT = 8;
        private const int GRID_POINT_WIDTH_HEIGHT = 2;
        private const int GRID_BORDER_WIDTH = 5;
        /// <summary>
        /// Pixels a dragged frame may stick out past a grid edge before SnapToGrid treats it as out
        /// of bounds. IsOverlapping also uses it to shrink the other controls before testing.
        /// </summary>
        private const int GRID_SOFT_EDGE_WIDTH_HEIGHT = 8;

        /// <summary>
        /// Set true as the last step of a successful Initialize and false first thing in ShutDown.
        /// The Resize handler does nothing while it is false.
        /// </summary>
        private bool initialized = false;

		/// <summary>
		/// Each value is at once an index into grabHandles and the handle's index in Controls.
		/// Corners run clockwise from top-left (0 to 3), then edge centres clockwise from the top
		/// (4 to 7).
		/// </summary>
		private const int GRAB_HANDLE_TOP_LEFT     = 0;
		private const int GRAB_HANDLE_TOP_RIGHT    = 1;
		private const int GRAB_HANDLE_BOTTOM_RIGHT = 2;
		private const int GRAB_HANDLE_BOTTOM_LEFT  = 3;
        private const int GRAB_HANDLE_TOP_CENTER   = 4;
        private const int GRAB_HANDLE_RIGHT_CENTER = 5;
		private const int GRAB_HANDLE_BOTTOM_CENTER= 6;
        private const int GRAB_HANDLE_LEFT_CENTER  = 7;

        /// <summary>
        /// The values follow the order in which AddContextMenuAndItems adds the menu items, so
        /// casting one to int gives that item's index in mnuContextMenu. Text is 3, the submenu of
        /// text attributes, and Delete is 5.
        /// </summary>
        enum _MenuItem { ImageScaleToFit, ImageTrueSize, UserDefinedText, Text, Separator, Delete };
        enum Mode { Preview, New, Edit, Copy, Disabled };

        /// <summary>
        /// Indexes into the configData array: saved templates, template options (orientations, film
        /// sizes and matrices), and text attributes for the Text submenu.
        /// </summary>
        private const int TEMPLATES = 0;
        private const int TEMPLATE_OPTIONS = 1;
        private const int TEXT_ATTRIBUTES = 2;

        private System.ComponentModel.IContainer components;
        #region Controls
        #region Template Colum
        private System.Windows.Forms.GroupBox grpPrintTemplates;
        private System.Windows.Forms.ComboBox cmbTemplateNames;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ComboBox cmbPageSizes;
        private System.Windows.Forms.ComboBox cmbOrientations;
        private System.Windows.Forms.ComboBox cmbMatrixSizes;
        private System.Windows.Forms.Label lblTemplateName;
        private System.Windows.Forms.Label lblPageSize;
        private System.Windows.Forms.Label lblOrientation;
        private System.Windows.Forms.Label lblMatrixSizes;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.TextBox txtTemplateName;
        #endregion
        #region Graph Column
        private System.Windows.Forms.PictureBox picText;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.PictureBox picImageScaleTrueSize;
        private System.Windows.Forms.Label lblImageScaleTrueSize;
        private System.Windows.Forms.PictureBox picImageScaleToFit;
        private System.Windows.Forms.Label lblImageScaleToFit;
        #endregion
        #endregion

        #region Private memebers
        /// <summary>
        /// Checked by the mouse handlers, Save and Cancel. SetMode assigns it only after it has
        /// updated the controls.
        /// </summary>
        private CompositeLayoutEditorView.Mode mode;
        /// <summary>
        /// Grid bounds in client pixels. DrawGrid recomputes them from the paper ratio, the
        /// orientation and the space above the palette squares.
        /// </summary>
        private System.Drawing.Rectangle grid = new System.Drawing.Rectangle(0, 0, 0, 0);
        /// <summary>
        /// Columns of the cell matrix, with matrix_y_value as the rows. They stay 5 by 8 until a
        /// matrix combo choice or a loaded template sets them.
        /// </summary>
        private int matrix_x_value = 5;
        private int matrix_y_value = 8;
        /// <summary>
        /// Indexed [row, column], so matrix[0, i] is the top row and matrix[i, 0] the left column.
        /// SnapToGrid reads cell edges from those two.
        /// </summary>
        private Rectangle[,] matrix;
        /// <summary>
        /// Paper width and height from the parsed film size. Only their ratio matters to DrawGrid,
        /// so the default 8 by 10 gives a grid 0.8 times as wide as it is high in portrait.
        /// </summary>
        private int paperWidth = 8;
        private int paperHeight = 10;
        private string paperName = "";
        private string templateName = "";
        /// <summary>
        /// DrawGrid compares it in upper case with PORTRAIT and LANDSCAPE. Any other value leaves
        /// the grid size and the cell sizes as they were.
        /// </summary>
        private string orientation = "PORTRAIT";
        private Pen blackPen = new Pen(Color.Black, 1);
        /// <summary>
        /// Pixel size of one cell. Both start at 0 and are set only by DrawGrid, so nothing that
        /// divides by them or snaps to them works before the first grid is drawn.
        /// </summary>
        private int cellWidth, cellHeight = 0;
        /// <summary>
        /// Handle rectangles that DrawGrabHandles computes and then copies onto the first eight
        /// controls. ClearGrabHandles zeroes them.
        /// </summary>
        private Rectangle[] grabHandles;
        /// <summary>
        /// Client position of the last right-click inside the grid. DrawNewFrame uses it to pick
        /// the cell where a new frame starts.
        /// </summary>
        private System.Drawing.Point mousePos = new System.Drawing.Point(0, 0);
        /// <summary>
        /// Written by the host through RetVal while it handles OnSaveTemplate or OnDeleteTemplate,
        /// and read straight after the event is raised.
        /// </summary>
        private bool retVal;
        private ZenlaDex.Pacs.Data.WYSIWYGConfigData[] configData = null;
        private ContextMenu mnuContextMenu = null;
        private ArrayList submenuItems = null;
        /// <summary>
        /// Index of the last chosen item in the Text submenu. PopupEventHandler uses it to check
        /// that item again.
        /// </summary>
        private int selSubmenuItemIndex = -1;
        /// <summary>
        /// Last frame type chosen from the menu. Its default is ImageScaleToFit, the first enum
        /// value. MouseDown reuses it when a popped-up menu closes without a choice.
        /// </summary>
        private _MenuItem selMenuItemType;
        /// <summary>
        /// When nothing is selected this is a placeholder 0 by 0 PictureBox that is not in
        /// Controls, so DrawGrabHandles returns at once and DeleteFrame removes nothing from the
        /// form.
        /// </summary>
        private PictureBox selFrame = new PictureBox();
        /// <summary>
        /// Never added to Controls. It only stores the bounds of the last accepted frame position,
        /// and SnapToGrid restores those bounds when a move or resize is rejected.
        /// </summary>
        private PictureBox previousFrame = new PictureBox();
        /// <summary>
        /// Mouse offset inside the frame at MouseDown, which keeps the grabbed point under the
        /// cursor while MoveFrame drags it.
        /// </summary>
        private int xPosFrame;
        private int yPosFrame;
        /// <summary>
        /// Set when a right-click inside the grid makes the menu available. The next background
        /// MouseDown then places a frame of the last chosen type.
        /// </summary>
        private bool wasPoppedUp = false;
        private string errorMsg = "";
        private MenuItem selMenuItem = null;
        /// <summary>
        /// True until the first Paint, which sizes the view to its parent and selects the first
        /// template.
        /// </summary>
        private bool isInitializing = true;
        /// <summary>
        /// True after a frame is created or clicked. PopupEventHandler enables the Delete item only
        /// while it is set.
        /// </summary>
        private bool isSelected = false;
        /// <summary>
        /// Set by a right-click on a frame. DrawNewFrame then replaces that frame with one of the
        /// newly chosen type at the same bounds.
        /// </summary>
        private bool changeFrameType = false;
        /// <summary>
        /// The last layout XML built or loaded. InsertTemplateToCache and UpdateTemplateToCache
        /// store its OuterXml after a save.
        /// </summary>
        private XmlDocument doc = null;
        /// <summary>
        /// Frames built by the last LoadTemplateXML. DisposeToolTips disposes them before the next
        /// load.
        /// </summary>
        private Control[] templateElements = null;
        #region Template Area Cached Data
        /// <summary>
        /// XMLComboBoxItem entries sorted by name. Their indexes match cmbTemplateNames.Items one
        /// to one, which every handler that reads templates[SelectedIndex] depends on.
        /// </summary>
        private ArrayList templates = null;
        private ArrayList pageSizes = null;
        private ArrayList orientations = null;
        /// <summary>
        /// The list shown in cmbMatrixSizes: fixed matrices from the configuration plus the
        /// film-derived sizes for the current orientation. The portrait and landscape lists hold
        /// each film size unswapped and swapped.
        /// </summary>
        private ArrayList matrixSizes = null;
        private ArrayList portraitMatrixSizes = null;
        private ArrayList landscapeMatrixSizes = null;
        #endregion

        /// <summary>
        /// Tooltips created for frames, kept so DisposeToolTips can remove and dispose them.
        /// </summary>
        private ArrayList toolTips = null;
        /// <summary>
        /// Raised while LoadTemplateXML sets the combos, so the combo handlers neither freeze nor
        /// unfreeze painting around their own redraws.
        /// </summary>
        private bool isChangingComboSelection = false;
        /// <summary>
        /// Set on entering Edit mode. While it is set, Resize rebuilds the layout from the frames
        /// on screen, through XML, and not from the stored template.
        /// </summary>
        private bool isDirty = false;

        /// <summary>
        /// Maps an attribute name to its display name. The first entry for a name wins.
        /// DrawNewFrameFromTemplate reads it for text frame tooltips.
        /// </summary>
        private System.Collections.Hashtable attributeToDisplayNameTable = null;
        #endregion
        public CompositeLayoutEditorView()
		{
            // Must stay before InitializeComponent. DrawGrabHandles and GrabHandle_MouseMove read
            // handles by control index 0 to 7, so adding any control earlier would shift those
            // indexes.
            CreateGrabHandles();
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // The captions set here are what RedrawView measures when it sizes the buttons, so
            // this must come before RedrawView.
            SetupLRStrings();
            SetupFontsAndColours();
            SetupEventHandlers();
            RedrawView();
            // Disables every direct child control, the grab handles included, until a successful
            // Initialize calls EnableForm(true).
            EnableForm(false);
            // Without this right the Edit button is hidden and Copy, Delete, Save and Cancel move
            // up so no gap is left where Edit was.
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.PRINT.EDIT_COMPOSITE_LAYOUTS"))
            {
                HideEditButton();
            }
            // grabHandles holds the rectangles that DrawGrabHandles copies onto the handle
            // controls. It is allocated after RedrawView and EnableForm, and neither of them
            // touches it.
            grabHandles = new Rectangle[NUM_GRAB_HANDLES];
		}
        public delegate bool InitializeDelegate();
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
                // DisposeToolTips also disposes the frames from the last template load.
                DisposeToolTips();
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.grpPrintTemplates = new System.Windows.Forms.GroupBox();
            this.txtTemplateName = new System.Windows.Forms.TextBox();
            this.lblMode = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.lblMatrixSizes = new System.Windows.Forms.Label();
            this.lblOrientation = new System.Windows.Forms.Label();
            this.lblPageSize = new System.Windows.Forms.Label();
            this.lblTemplateName = new System.Windows.Forms.Label();
            this.cmbMatrixSizes = new System.Windows.Forms.ComboBox();
            this.cmbOrientations = new System.Windows.Forms.ComboBox();
            this.cmbPageSizes = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.cmbTemplateNames = new System.Windows.Forms.ComboBox();
            this.picImageScaleTrueSize = new System.Windows.Forms.PictureBox();
            this.lblImageScaleTrueSize = new System.Windows.Forms.Label();
            this.picImageScaleToFit = new System.Windows.Forms.PictureBox();
            this.lblImageScaleToFit = new System.Windows.Forms.Label();
            this.picText = new System.Windows.Forms.PictureBox();
            this.lblText = new System.Windows.Forms.Label();
            this.grpPrintTemplates.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPrintTemplates
            // 
            this.grpPrintTemplates.Controls.Add(this.txtTemplateName);
            this.grpPrintTemplates.Controls.Add(this.lblMode);
            this.grpPrintTemplates.Controls.Add(this.btnCancel);
            this.grpPrintTemplates.Controls.Add(this.btnDelete);
            this.grpPrintTemplates.Controls.Add(this.btnCopy);
            this.grpPrintTemplates.Controls.Add(this.btnEdit);
            this.grpPrintTemplates.Controls.Add(this.btnNew);
            this.grpPrintTemplates.Controls.Add(this.lblMatrixSizes);
            this.grpPrintTemplates.Controls.Add(this.lblOrientation);
            this.grpPrintTemplates.Controls.Add(this.lblPageSize);
            this.grpPrintTemplates.Controls.Add(this.lblTemplateName);
            this.grpPrintTemplates.Controls.Add(this.cmbMatrixSizes);
            this.grpPrintTemplates.Controls.Add(this.cmbOrientations);
            this.grpPrintTemplates.Controls.Add(this.cmbPageSizes);
            this.grpPrintTemplates.Controls.Add(this.btnSave);
            this.grpPrintTemplates.Controls.Add(this.cmbTemplateNames);
            this.grpPrintTemplates.Location = new System.Drawing.Point(16, 16);
            this.grpPrintTemplates.Name = "grpPrintTemplates";
            this.grpPrintTemplates.Size = new System.Drawing.Size(520, 608);
            this.grpPrintTemplates.TabIndex = 0;
            this.grpPrintTemplates.TabStop = false;
            // 
            // txtTemplateName
            // 
            this.txtTemplateName.Location = new System.Drawing.Point(248, 168);
            this.txtTemplateName.Name = "txtTemplateName";
            this.txtTemplateName.Size = new System.Drawing.Size(176, 28);
            this.txtTemplateName.TabIndex = 0;
            this.txtTemplateName.Text = "txtTemplateName";
            // 
            // lblMode
            // 
            this.lblMode.AutoSize = true;
            this.lblMode.Location = new System.Drawing.Point(64, 536);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(64, 24);
            this.lblMode.TabIndex = 1;
            this.lblMode.Text = "lblMode";
            this.lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(48, 464);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "btnCancel";
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(48, 400);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.TabIndex = 8;
            this.btnDelete.Text = "btnDelete";
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(48, 368);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.TabIndex = 7;
            this.btnCopy.Text = "btnCopy";
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(48, 336);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.TabIndex = 6;
            this.btnEdit.Text = "btnEdit";
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(48, 304);
            this.btnNew.Name = "btnNew";
            this.btnNew.TabIndex = 5;
            this.btnNew.Text = "btnNew";
            // 
            // lblMatrixSizes
            // 
            this.lblMatrixSizes.AutoSize = true;
            this.lblMatrixSizes.Location = new System.Drawing.Point(24, 224);
            this.lblMatrixSizes.Name = "lblMatrixSizes";
            this.lblMatrixSizes.Size = new System.Drawing.Size(108, 24);
            this.lblMatrixSizes.TabIndex = 11;
            this.lblMatrixSizes.Text = "lblMatrixSizes";
            this.lblMatrixSizes.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblOrientation
            // 
            this.lblOrientation.AutoSize = true;
            this.lblOrientation.Location = new System.Drawing.Point(24, 168);
            this.lblOrientation.Name = "lblOrientation";
            this.lblOrientation.Size = new System.Drawing.Size(108, 24);
            this.lblOrientation.TabIndex = 12;
            this.lblOrientation.Text = "lblOrientation";
            this.lblOrientation.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblPageSize
            // 
            this.lblPageSize.AutoSize = true;
            this.lblPageSize.Location = new System.Drawing.Point(24, 96);
            this.lblPageSize.Name = "lblPageSize";
            this.lblPageSize.Size = new System.Drawing.Size(91, 24);
            this.lblPageSize.TabIndex = 13;
            this.lblPageSize.Text = "lblPageSize";
            this.lblPageSize.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblTemplateName
            // 
            this.lblTemplateName.AutoSize = true;
            this.lblTemplateName.Location = new System.Drawing.Point(24, 32);
            this.lblTemplateName.Name = "lblTemplateName";
            this.lblTemplateName.Size = new System.Drawing.Size(138, 24);
            this.lblTemplateName.TabIndex = 14;
            this.lblTemplateName.Text = "lblTemplateName";
            this.lblTemplateName.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // cmbMatrixSizes
            // 
            this.cmbMatrixSizes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMatrixSizes.Location = new System.Drawing.Point(16, 248);
            this.cmbMatrixSizes.Name = "cmbMatrixSizes";
            this.cmbMatrixSizes.Size = new System.Drawing.Size(152, 29);
            this.cmbMatrixSizes.TabIndex = 4;
            // 
            // cmbOrientations
            // 
            this.cmbOrientations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOrientations.Location = new System.Drawing.Point(16, 192);
            this.cmbOrientations.Name = "cmbOrientations";
            this.cmbOrientations.Size = new System.Drawing.Size(152, 29);
            this.cmbOrientations.TabIndex = 3;
            // 
            // cmbPageSizes
            // 
            this.cmbPageSizes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPageSizes.Location = new System.Drawing.Point(16, 120);
            this.cmbPageSizes.Name = "cmbPageSizes";
            this.cmbPageSizes.Size = new System.Drawing.Size(152, 29);
            this.cmbPageSizes.TabIndex = 2;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(48, 432);
            this.btnSave.Name = "btnSave";
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "btnSave";
            // 
            // cmbTemplateNames
            // 
            this.cmbTemplateNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTemplateNames.Location = new System.Drawing.Point(16, 56);
            this.cmbTemplateNames.Name = "cmbTemplateNames";
            this.cmbTemplateNames.Size = new System.Drawing.Size(152, 29);
            this.cmbTemplateNames.TabIndex = 1;
            // 
            // picImageScaleTrueSize
            // 
            this.picImageScaleTrueSize.Location = new System.Drawing.Point(600, 424);
            this.picImageScaleTrueSize.Name = "picImageScaleTrueSize";
            this.picImageScaleTrueSize.Size = new System.Drawing.Size(32, 32);
            this.picImageScaleTrueSize.TabIndex = 4;
            this.picImageScaleTrueSize.TabStop = false;
            // 
            // lblImageScaleTrueSize
            // 
            this.lblImageScaleTrueSize.Location = new System.Drawing.Point(640, 424);
            this.lblImageScaleTrueSize.Name = "lblImageScaleTrueSize";
            this.lblImageScaleTrueSize.Size = new System.Drawing.Size(192, 23);
            this.lblImageScaleTrueSize.TabIndex = 5;
            this.lblImageScaleTrueSize.Text = "lblImageScaleTrueSize";
            // 
            // picImageScaleToFit
            // 
            this.picImageScaleToFit.BackColor = System.Drawing.Color.Black;
            this.picImageScaleToFit.Location = new System.Drawing.Point(600, 368);
            this.picImageScaleToFit.Name = "picImageScaleToFit";
            this.picImageScaleToFit.Size = new System.Drawing.Size(32, 32);
            this.picImageScaleToFit.TabIndex = 6;
            this.picImageScaleToFit.TabStop = false;
            // 
            // lblImageScaleToFit
            // 
            this.lblImageScaleToFit.Location = new System.Drawing.Point(640, 376);
            this.lblImageScaleToFit.Name = "lblImageScaleToFit";
            this.lblImageScaleToFit.Size = new System.Drawing.Size(192, 23);
            this.lblImageScaleToFit.TabIndex = 7;
            this.lblImageScaleToFit.Text = "lblImageScaleToFit";
            // 
            // picText
            // 
            this.picText.BackColor = System.Drawing.Color.White;
            this.picText.Location = new System.Drawing.Point(600, 472);
            this.picText.Name = "picText";
            this.picText.Size = new System.Drawing.Size(32, 32);
            this.picText.TabIndex = 2;
            this.picText.TabStop = false;
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(640, 480);
            this.lblText.Name = "lblText";
            this.lblText.TabIndex = 3;
            this.lblText.Text = "lblText";
            // 
            // CompositeLayoutEditorView
            // 
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.picText);
            this.Controls.Add(this.lblImageScaleToFit);
            this.Controls.Add(this.picImageScaleToFit);
            this.Controls.Add(this.lblImageScaleTrueSize);
            this.Controls.Add(this.picImageScaleTrueSize);
            this.Controls.Add(this.grpPrintTemplates);
            this.Name = "CompositeLayoutEditorView";
            this.Size = new System.Drawing.Size(864, 648);
            this.grpPrintTemplates.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        public override bool Initialize()
        {
            base.Initialize();
            // SetMode starts by clearing the error provider, so calling it before the checks
            // leaves any error set below visible.
            SetMode(Mode.Preview);
            // errorMsg holds what the host passed through SetErrorMsg before Initialize. A
            // non-empty message stops here with the form still disabled.
            if (errorMsg.Length != 0)
            {
                SetErrorProvider(errorMsg);
                return false;
            }
            // configData must have been set by SetConfigData. Template options and text attributes
            // are required; saved templates are optional.
            if (configData[TEMPLATE_OPTIONS] == null || configData[TEXT_ATTRIBUTES] == null)
            {
                errorMsg = ZenlaDex.LanguageResources.LR.GetString("LR_NO_PRINTERS_INSTALLED");
                SetErrorProvider(errorMsg);
                return false;
            }
            if (configData[TEMPLATE_OPTIONS].Orientation.Count == 0
                || configData[TEMPLATE_OPTIONS].FilmSizes.Count == 0
                || configData[TEMPLATE_OPTIONS].TemplateMatrix.Count == 0)
            {
                errorMsg = ZenlaDex.LanguageResources.LR.GetString("LR_NO_PRINTERS_INSTALLED");
                SetErrorProvider(errorMsg);
                return false;
            }
            EnableForm(true);
            submenuItems = new ArrayList();
            mnuContextMenu = new ContextMenu();
            // mode is Preview at this point, so the view starts with no context menu. SetMode
            // attaches mnuContextMenu when New or Edit begins.
            this.ContextMenu = (Mode.Preview == mode || Mode.Copy == mode) ? null : mnuContextMenu;
            mnuContextMenu.Popup += new EventHandler(PopupEventHandler);
            // Needs submenuItems and mnuContextMenu, both created just above, and the text
            // attributes from configData.
            AddContextMenuAndItems();
            templates = new ArrayList();
            if (configData[TEMPLATES] != null)
            {
                // Fills templates and the names combo in the same sorted order. No template is
                // selected yet; the first Paint selects one.
                PopulateTemplateNamesCombo();
            }
            pageSizes = new ArrayList();
            portraitMatrixSizes = new ArrayList();
            landscapeMatrixSizes = new ArrayList();
            // Also fills the portrait and landscape matrix lists from each film size, which is why
            // those lists are created first.
            PopulatePageSizesCombo();
            orientations = new ArrayList();
            PopulateOrientationsCombo();
            matrixSizes = new ArrayList();
            // matrixSizes holds only the configured matrices here. Film-derived sizes join it when
            // an orientation is chosen.
            CreateMatrixSizes();

            // Hooked after the checks pass, so the Save button follows the name box only once the
            // view is usable.
            this.txtTemplateName.TextChanged += new EventHandler(txtTemplateName_TextChanged);
            initialized = true;
            // Attached last so a resize never rebuilds the layout before the caches exist.
            this.Resize += new EventHandler(CompositeLayoutEditorView_Resize);
            return true;
        }

        public override void ShutDown()
        {
            try
            {
                // Cleared first so a Resize fired while tearing down returns at once.
                initialized = false;
                base.ShutDown();
                // Removing with a new delegate works because delegates compare equal when their
                // target and method match.
                this.Paint -= new System.Windows.Forms.PaintEventHandler(this.CompositeLayoutEditor_Paint);
                this.KeyDown -= new System.Windows.Forms.KeyEventHandler(this.CompositeLayoutEditor_KeyDown);
                this.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.CompositeLayoutEditor_MouseDown);
                this.Resize -= new EventHandler(CompositeLayoutEditorView_Resize);

                if (btnNew != null) btnNew.Click -= new EventHandler(btnNew_Click);
                if (cmbTemplateNames != null) cmbTemplateNames.SelectedIndexChanged -= new EventHandler(cmbTemplateNames_SelectedIndexChanged);
                if (cmbPageSizes != null) cmbPageSizes.SelectedIndexChanged -= new EventHandler(cmbPageSizes_SelectedIndexChanged);
                if (cmbOrientations != null) cmbOrientations.SelectedIndexChanged -= new EventHandler(cmbOrientations_SelectedIndexChanged);
                if (cmbMatrixSizes != null) cmbMatrixSizes.SelectedIndexChanged -= new EventHandler(cmbMatrixSizes_SelectedIndexChanged);
                if (btnEdit != null) btnEdit.Click -= new EventHandler(btnEdit_Click);
                if (btnCopy != null) btnCopy.Click -= new EventHandler(btnCopy_Click);
                if (btnDelete != null) btnDelete.Click -= new EventHandler(btnDelete_Click);
                if (btnSave != null) btnSave.Click -= new EventHandler(btnSave_Click);
                if (btnCancel != null) btnCancel.Click -= new EventHandler(btnCancel_Click);
                if (mnuContextMenu != null) mnuContextMenu.Popup -= new EventHandler(PopupEventHandler);
                if (txtTemplateName != null) txtTemplateName.TextChanged -= new EventHandler(txtTemplateName_TextChanged);

                matrix = null;
                blackPen = null;
                grabHandles = null;
                mnuContextMenu = null;
                selFrame = null;
                previousFrame = null;
                selMenuItem = null;
               
                doc = null;
                templates = null;
                pageSizes = null;
                orientations = null;
                matrixSizes = null;
                portraitMatrixSizes = null;
                landscapeMatrixSizes = null;
                configData = null;
                submenuItems = null;
                // Disposes the tooltips and the loaded frames before the lists holding them are
                // dropped.
                DisposeToolTips();
                templateElements = null;
                toolTips = null;
                attributeToDisplayNameTable = null;

            }
            catch (System.Exception ex)
            {
                // Any failure during teardown goes to the shared handler, so ShutDown does not
                // throw.
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        /// <summary>
        /// Same as setting ErrorMsg. Initialize shows a non-empty message and stops.
        /// </summary>
        public void SetErrorMsg(string theErrorMsg)
        {
            ErrorMsg = theErrorMsg;
        }
        public string ErrorMsg
        {
            get { return errorMsg; }
            set { errorMsg = value; }
        }
        /// <summary>
        /// The array is indexed by TEMPLATES, TEMPLATE_OPTIONS and TEXT_ATTRIBUTES, so it needs at
        /// least three entries.
        /// </summary>
        public void SetConfigData(ZenlaDex.Pacs.Data.WYSIWYGConfigData[] theConfigData)
        {
            configData = theConfigData;
        }
        public bool RetVal
        {
            get { return retVal; }
            set { retVal = value; }
        }
        public ZenlaDex.Pacs.Data.WYSIWYGConfigData[] ConfigData
        {
            get { return configData; }
            set { configData = value; }
        }
        public delegate void SetConfigDataDelegate(ZenlaDex.Pacs.Data.WYSIWYGConfigData[] configData);
        public delegate void SetErrorMsgDelegate(string theErrorMsg);
        /// <summary>
        /// Raised by btnSave_Click with the name, the layout XML and whether a new record is
        /// wanted. The host reports success through RetVal.
        /// </summary>
        public event OnSaveTemplateEventHandler OnSaveTemplate;
        public event OnDeleteTemplateEventHandler OnDeleteTemplate;
        /// <summary>
        /// Raised once, on the first paint, with the size ResizeHeight has just set.
        /// </summary>
        public event OnSizeToFitEventHandler OnSizeToFit;
        public delegate void OnSaveTemplateEventHandler(object sender, string templateName, string templateXML, bool createNew);
        public delegate void OnDeleteTemplateEventHandler(object sender, string templateName);
        public delegate void OnSizeToFitEventHandler(object sender, System.Drawing.Size theSize);

        /// <summary>
        /// Fills the captions from language resources. SetMode later replaces the name box text for
        /// each mode.
        /// </summary>
        private void SetupLRStrings()
        {
            lblTemplateName.Text = ZenlaDex.LanguageResources.LR.GetString("LR_LAYOUT_NAME");
            txtTemplateName.Text = ZenlaDex.LanguageResources.LR.GetString("LR_NEW_TEMPLATE");
            lblPageSize.Text = ZenlaDex.LanguageResources.LR.GetString("LR_FILM_SIZE");
            lblOrientation.Text = ZenlaDex.LanguageResources.LR.GetString("LR_ORIENTATION");
            lblMatrixSizes.Text = ZenlaDex.LanguageResources.LR.GetString("LR_MATRIX_SIZES");
            btnNew.Text = ZenlaDex.LanguageResources.LR.GetString("LR_NEW");
            btnEdit.Text = ZenlaDex.LanguageResources.LR.GetString("LR_EDIT");
            btnCopy.Text = ZenlaDex.LanguageResources.LR.GetString("LR_COPY");
            btnDelete.Text = ZenlaDex.LanguageResources.LR.GetString("LR_DELETE");
            btnSave.Text = ZenlaDex.LanguageResources.LR.GetString("LR_SAVE");
            btnCancel.Text = ZenlaDex.LanguageResources.LR.GetString("LR_CANCEL");
            lblText.Text = ZenlaDex.LanguageResources.LR.GetString("LR_TEXT");
            lblImageScaleTrueSize.Text = ZenlaDex.LanguageResources.LR.GetString("LR_SCALE_TRUE_SIZE");
            lblImageScaleToFit.Text = ZenlaDex.LanguageResources.LR.GetString("LR_SCALE_TO_FIT");
        }
        /// <summary>
        /// ShutDown detaches these same handlers. The menu Popup, Resize and TextChanged handlers
        /// are attached in Initialize instead.
        /// </summary>
        private void SetupEventHandlers()
        {
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CompositeLayoutEditor_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CompositeLayoutEditor_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CompositeLayoutEditor_MouseDown);

            btnNew.Click += new EventHandler(btnNew_Click);
            cmbTemplateNames.SelectedIndexChanged += new EventHandler(cmbTemplateNames_SelectedIndexChanged);
            cmbPageSizes.SelectedIndexChanged += new EventHandler(cmbPageSizes_SelectedIndexChanged);
            cmbOrientations.SelectedIndexChanged += new EventHandler(cmbOrientations_SelectedIndexChanged);
            cmbMatrixSizes.SelectedIndexChanged += new EventHandler(cmbMatrixSizes_SelectedIndexChanged);
            btnEdit.Click += new EventHandler(btnEdit_Click);
            btnCopy.Click += new EventHandler(btnCopy_Click);
            btnDelete.Click += new EventHandler(btnDelete_Click);
            btnSave.Click += new EventHandler(btnSave_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
        }
        private void SetupFontsAndColours()
        {
            this.BackColor = Color.Black;
            // The font of the tab page it is shown on, known before RedrawView sizes the buttons to their captions.
            this.Font = GuiFonts.NormalRegular(this);

            this.cmbPageSizes.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.cmbPageSizes.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.cmbOrientations.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.cmbOrientations.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.cmbMatrixSizes.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.cmbMatrixSizes.BackColor = GuiColors.ConfigAreaUserControlBackColor;

            this.cmbTemplateNames.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.cmbTemplateNames.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.txtTemplateName.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.txtTemplateName.BackColor = GuiColors.ConfigAreaUserControlBackColor;

            this.lblMatrixSizes.BackColor = System.Drawing.Color.Transparent;
            this.lblTemplateName.BackColor = System.Drawing.Color.Transparent;
            this.lblPageSize.BackColor = System.Drawing.Color.Transparent;
            this.lblOrientation.BackColor = System.Drawing.Color.Transparent;

            this.btnNew.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.btnNew.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.btnEdit.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.btnEdit.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.btnCopy.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.btnCopy.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.btnDelete.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.btnDelete.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.btnSave.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.btnSave.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.btnCancel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.btnCancel.BackColor = GuiColors.ConfigAreaUserControlBackColor;

            this.grpPrintTemplates.ForeColor = System.Drawing.SystemColors.ControlLight;
        }
        /// <summary>
        /// Lays out the left column from the font height. Example: with fontHeight 20 the gaps are
        /// 10, the combos are 200 wide and 30 high, and the group box is 220 wide.
        /// </summary>
        private void RedrawView()
        {
            int fontHeight;
            using (Graphics g = this.CreateGraphics())
            {
                // Measuring "Aq" takes in both the ascender and the descender, which gives a full
                // line height.
                fontHeight = (int)g.MeasureString("Aq", GuiFonts.NormalRegular(this)).Height;
            }

            grpPrintTemplates.Left = fontHeight / 2;
            lblTemplateName.Left = fontHeight / 2;
            cmbTemplateNames.Left = fontHeight / 2;
            txtTemplateName.Left = fontHeight / 2;
            lblPageSize.Left = fontHeight / 2;
            cmbPageSizes.Left = fontHeight / 2;
            lblOrientation.Left = fontHeight / 2;
            cmbOrientations.Left = fontHeight / 2;
            lblMatrixSizes.Left = fontHeight / 2;
            cmbMatrixSizes.Left = fontHeight / 2;
            btnNew.Left = fontHeight / 2;
            btnEdit.Left = fontHeight / 2;
            btnCopy.Left = fontHeight / 2;
            btnDelete.Left = fontHeight / 2;
            btnSave.Left = fontHeight / 2;
            btnCancel.Left = fontHeight / 2;

            grpPrintTemplates.Top = fontHeight / 2;
            lblTemplateName.Top = grpPrintTemplates.Top + (fontHeight / 4);
            cmbTemplateNames.Top = lblTemplateName.Bottom + (fontHeight / 2);
            // The name box sits at the same place as the template combo. SetMode shows it only in
            // New and Copy.
            txtTemplateName.Top = lblTemplateName.Bottom + (fontHeight / 2);
            lblPageSize.Top = cmbTemplateNames.Bottom + (fontHeight / 2);
            cmbPageSizes.Top = lblPageSize.Bottom + (fontHeight / 2);
            lblOrientation.Top = cmbPageSizes.Bottom + (fontHeight / 2);
            cmbOrientations.Top = lblOrientation.Bottom + (fontHeight / 2);
            lblMatrixSizes.Top = cmbOrientations.Bottom + (fontHeight / 2);
            cmbMatrixSizes.Top = lblMatrixSizes.Bottom + (fontHeight / 2);
            // The buttons start one whole font height below the last combo, where the combos use
            // half.
            btnNew.Top = cmbMatrixSizes.Bottom + fontHeight;
            btnEdit.Top = btnNew.Bottom + (fontHeight / 2);
            btnCopy.Top = btnEdit.Bottom + (fontHeight / 2);
            btnDelete.Top = btnCopy.Bottom + (fontHeight / 2);
            btnSave.Top = btnDelete.Bottom + (fontHeight / 2);
            btnCancel.Top = btnSave.Bottom + (fontHeight / 2);

            txtTemplateName.Width = fontHeight * 10;
            txtTemplateName.Height = (int)(fontHeight * 1.5);
            cmbTemplateNames.Width = fontHeight * 10;
            cmbTemplateNames.Height = (int)(fontHeight * 1.5);
            cmbPageSizes.Width = fontHeight * 10;
            cmbPageSizes.Height = (int)(fontHeight * 1.5);
            cmbOrientations.Width = fontHeight * 10;
            cmbOrientations.Height = (int)(fontHeight * 1.5);
            cmbMatrixSizes.Width = fontHeight * 10;
            cmbMatrixSizes.Height = (int)(fontHeight * 1.5);

            grpPrintTemplates.Width = cmbMatrixSizes.Width + fontHeight;

            int maxWidth = 0;
            System.Type controlType;
            foreach (Control c in grpPrintTemplates.Controls)
            {
                controlType = c.GetType();
                // as wide as its caption, with a margin
                if (controlType.Name == "Button")
                {
                    // Every button gets the same width: the widest caption plus one font height of
                    // margin, and never less than a button's current width. Example: a 60 px
                    // caption at fontHeight 20 needs 80.
                    maxWidth = Math.Max(maxWidth, Math.Max(c.Width, TextRenderer.MeasureText(c.Text, c.Font).Width + fontHeight));
                }
            }
            btnNew.Width = maxWidth;
            btnEdit.Width = maxWidth;
            btnCopy.Width = maxWidth;
            btnDelete.Width = maxWidth;
            btnSave.Width = maxWidth;
            btnCancel.Width = maxWidth;
            // Centres the button column under the combo column.
            btnNew.Left = cmbMatrixSizes.Right - cmbMatrixSizes.Width / 2 - btnNew.Width / 2;
            btnEdit.Left = btnNew.Left;
            btnCopy.Left = btnNew.Left;
            btnDelete.Left = btnNew.Left;
            btnSave.Left = btnNew.Left;
            btnCancel.Left = btnNew.Left;

            // Each palette square is one font height on a side and sits just right of the group
            // box, coloured like the frames of its type.
            this.picText.Size = new System.Drawing.Size(fontHeight, fontHeight);
            this.picText.Left = grpPrintTemplates.Right + fontHeight / 2;
            this.picText.BackColor = Color.WhiteSmoke;
            this.lblText.AutoSize = true;
            this.lblText.Left = picText.Right + fontHeight / 2;
            this.lblText.ForeColor = Color.WhiteSmoke;
            this.lblText.TextAlign = ContentAlignment.MiddleLeft;

            this.picImageScaleTrueSize.Size = new System.Drawing.Size(fontHeight, fontHeight);
            this.picImageScaleTrueSize.Left = grpPrintTemplates.Right + fontHeight / 2;
            this.picImageScaleTrueSize.BackColor = Color.Gray;
            this.lblImageScaleTrueSize.AutoSize = true;
            this.lblImageScaleTrueSize.Left = picImageScaleTrueSize.Right + fontHeight / 2;
            this.lblImageScaleTrueSize.ForeColor = Color.WhiteSmoke;
            this.lblImageScaleTrueSize.TextAlign = ContentAlignment.MiddleLeft;

            this.picImageScaleToFit.Size = new System.Drawing.Size(fontHeight, fontHeight);
            this.picImageScaleToFit.Left = grpPrintTemplates.Right + fontHeight / 2;
            this.picImageScaleToFit.BackColor = Color.Black;
            this.lblImageScaleToFit.AutoSize = true;
            this.lblImageScaleToFit.Left = picImageScaleToFit.Right + fontHeight / 2;
            this.lblImageScaleToFit.ForeColor = Color.WhiteSmoke;
            this.lblImageScaleToFit.TextAlign = ContentAlignment.MiddleLeft;

            // The width is fixed here. ResizeHeight sets the height once the parent is known.
            this.Width = 1200;
        }
        private void DisposeToolTips()
        {
            if (toolTips != null)
            {
                foreach (ToolTip tip in toolTips)
                {
                    // RemoveAll unhooks the tooltip from its controls before it is disposed.
                    tip.RemoveAll();
                    tip.Dispose();
                }
                toolTips.Clear();
            }
            if (templateElements != null)
            {
                // Only LoadTemplateXML fills this array, so frames made from the menu are not
                // disposed here.
                foreach (Control pb in templateElements)
                {
                    PictureBox p = (PictureBox)pb;
                    p.Dispose();
                }
                templateElements = null;
            }
        }
        /// <summary>
        /// Uses Font.Height for the gaps, which need not match the measured height RedrawView used.
        /// </summary>
        private void HideEditButton()
        {
            btnEdit.Hide();
            btnCopy.Top = btnEdit.Top;
            btnDelete.Top = btnCopy.Bottom + Font.Height / 2;
            btnSave.Top = btnDelete.Bottom + Font.Height / 2;
            btnCancel.Top = btnSave.Bottom + Font.Height / 2;
        }
        /// <summary>
        /// Builds the four frame-type items, the sorted Text submenu from the configured text
        /// attributes, a separator and Delete. The order they are added in must match _MenuItem.
        /// </summary>
        private void AddContextMenuAndItems()
        {
            MenuItem mnuScaleToFit = new MenuItem();
            mnuScaleToFit.Text = ZenlaDex.LanguageResources.LR.GetString("LR_SCALE_TO_FIT_MENU");
            MenuItem mnuTrueSize = new MenuItem();
            mnuTrueSize.Text = ZenlaDex.LanguageResources.LR.GetString("LR_TRUE_SIZE");
            MenuItem mnuUserDefined = new MenuItem();
            mnuUserDefined.Text = ZenlaDex.LanguageResources.LR.GetString("LR_USER_DEFINED_TEXT");
            MenuItem mnuText = new MenuItem();
            mnuText.Text = ZenlaDex.LanguageResources.LR.GetString("LR_TEXT");

            attributeToDisplayNameTable = new Hashtable();

            string theClass = "";
            string theAttributeName = "";
            int theMessageIndex = 0;
            string theLRMsg = "";
            TextAttribute attribute;
            // Get text attributes from database and add to our cache
            for (int i = 0; i < configData[TEXT_ATTRIBUTES].TextAreaAttribues.Count; i++)
            {
                theClass = configData[TEXT_ATTRIBUTES].TextAreaAttribues[i].AttributeClass;
                theAttributeName = configData[TEXT_ATTRIBUTES].TextAreaAttribues[i].AttributeName;
                theMessageIndex = configData[TEXT_ATTRIBUTES].TextAreaAttribues[i].AttributeMessageIndex;
                string theLRMsgId = configData[TEXT_ATTRIBUTES].TextAreaAttribues[i].AttributeMessageIdentifier;
                theLRMsg = ZenlaDex.LanguageResources.LR.GetString(theLRMsgId);
                // When the lookup gives back the identifier unchanged, the raw attribute name is
                // shown instead.
                if (theLRMsg == theLRMsgId) {
                    theLRMsg = theAttributeName;
                }
        
                attribute = new TextAttribute(theClass, theAttributeName, theMessageIndex, theLRMsg);
                submenuItems.Add(attribute);
                if (!attributeToDisplayNameTable.ContainsKey(theAttributeName))
                {
                    attributeToDisplayNameTable.Add(theAttributeName, theLRMsg);
                }
            }
            // report_text is always offered as well, with message index 999, and it is sorted in
            // with the configured attributes.
            TextAttribute reportText = new TextAttribute("study", "report_text", 999
                    , ZenlaDex.LanguageResources.LR.GetString("LR_REPORT_TEXT"));
            submenuItems.Add(reportText);
            if (!attributeToDisplayNameTable.ContainsKey(reportText.AttributeName))
            {
                attributeToDisplayNameTable.Add(reportText.AttributeName, reportText.DisplayName);
            }
            IComparer disSorter = new TextAttributeSorter();
            // Sorted by display name ignoring case, so each submenu item's Index matches its
            // position in submenuItems.
            submenuItems.Sort(0, submenuItems.Count, disSorter);
            // Create menus from the cache (sorted)
            MenuItem menuItem;
            foreach (TextAttribute attrib in submenuItems)
            {
                menuItem = new MenuItem();
                menuItem.Text = attrib.DisplayName;
                mnuText.MenuItems.Add(menuItem);
                menuItem.Click += new EventHandler(mnuItem_Click);
            }
            // Separator
            MenuItem mnuSep = new MenuItem();
            // A MenuItem whose text is "-" is drawn as a separator line.
            mnuSep.Text = "-";
            // Delete
            MenuItem mnuDelete = new MenuItem();
            mnuDelete.Text = ZenlaDex.LanguageResources.LR.GetString("LR_DELETE");

            mnuContextMenu.MenuItems.Add(mnuScaleToFit);
            mnuContextMenu.MenuItems.Add(mnuTrueSize);
            mnuContextMenu.MenuItems.Add(mnuUserDefined);
            mnuContextMenu.MenuItems.Add(mnuText);
            mnuContextMenu.MenuItems.Add(mnuSep);
            mnuContextMenu.MenuItems.Add(mnuDelete);
            //event handlers
            mnuTrueSize.Click += new EventHandler(mnuItemTrueSize_Click);
            mnuScaleToFit.Click += new EventHandler(mnuItemScaleToFit_Click);
            mnuUserDefined.Click += new EventHandler(mnuItemUserDefinedText_Click);
            mnuDelete.Click += new EventHandler(mnuItemDelete_Click);
        }

        /// <summary>
        /// Creates the eight handle controls hidden and 0 by 0. The name "grabhandle" is what
        /// HideGrabHandles finds and what IsOverlapping skips. MouseMove resizes the frame and
        /// MouseUp snaps it.
        /// </summary>
        private void CreateGrabHandles()
        {
            for (int i = 0; i < NUM_GRAB_HANDLES; i++)
            {
                PictureBox ctlGrabHandle = new PictureBox();
                ctlGrabHandle.BorderStyle = BorderStyle.FixedSingle;
                ctlGrabHandle.Left = 0;
                ctlGrabHandle.Top = 0;
                ctlGrabHandle.Width = 0;
                ctlGrabHandle.Height = 0;
                ctlGrabHandle.Name = "grabhandle";
                ctlGrabHandle.BackColor = Color.White;
                ctlGrabHandle.Visible = false;
                this.Controls.Add(ctlGrabHandle);
                ctlGrabHandle.MouseMove += new MouseEventHandler(this.GrabHandle_MouseMove);
                ctlGrabHandle.MouseUp += new MouseEventHandler(this.GrabHandle_MouseUp);
            }
        }

        private void DrawGrabHandles()
        {
            // Returns for the placeholder selection, whose size is 0, so the handles stay hidden.
            if (selFrame.Width <= 0 || selFrame.Height <= 0)
            {
                return;
            }
            // Handles sit just outside the frame. Example: a frame at (100, 50) of 40 by 30 puts
            // the top-left handle at (92, 42) and the right-centre handle at (140, 61).
            grabHandles[GRAB_HANDLE_TOP_LEFT].Y=selFrame.Top-GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_TOP_LEFT].X=selFrame.Left-GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_TOP_LEFT].Width=GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_TOP_LEFT].Height=GRAB_HANDLE_WIDTH_HEIGHT;

            grabHandles[GRAB_HANDLE_TOP_RIGHT].Y=selFrame.Top-GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_TOP_RIGHT].X=selFrame.Left+selFrame.Width;
            grabHandles[GRAB_HANDLE_TOP_RIGHT].Width=GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_TOP_RIGHT].Height=GRAB_HANDLE_WIDTH_HEIGHT;

            grabHandles[GRAB_HANDLE_BOTTOM_RIGHT].Y=selFrame.Top+selFrame.Height;
            grabHandles[GRAB_HANDLE_BOTTOM_RIGHT].X=selFrame.Left+selFrame.Width;
            grabHandles[GRAB_HANDLE_BOTTOM_RIGHT].Width=GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_BOTTOM_RIGHT].Height=GRAB_HANDLE_WIDTH_HEIGHT;
            
            grabHandles[GRAB_HANDLE_BOTTOM_LEFT].Y=selFrame.Top+selFrame.Height;
            grabHandles[GRAB_HANDLE_BOTTOM_LEFT].X=selFrame.Left-GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_BOTTOM_LEFT].Width=GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_BOTTOM_LEFT].Height=GRAB_HANDLE_WIDTH_HEIGHT;

            grabHandles[GRAB_HANDLE_TOP_CENTER].Y=selFrame.Top-GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_TOP_CENTER].X=selFrame.Left+selFrame.Width/2-GRAB_HANDLE_WIDTH_HEIGHT/2;
            grabHandles[GRAB_HANDLE_TOP_CENTER].Width=GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_TOP_CENTER].Height=GRAB_HANDLE_WIDTH_HEIGHT;

            grabHandles[GRAB_HANDLE_RIGHT_CENTER].Y=selFrame.Top+selFrame.Height/2-GRAB_HANDLE_WIDTH_HEIGHT/2;
            grabHandles[GRAB_HANDLE_RIGHT_CENTER].X=selFrame.Left+selFrame.Width;
            grabHandles[GRAB_HANDLE_RIGHT_CENTER].Width=GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_RIGHT_CENTER].Height=GRAB_HANDLE_WIDTH_HEIGHT;

            grabHandles[GRAB_HANDLE_BOTTOM_CENTER].Y=selFrame.Top+selFrame.Height;
            grabHandles[GRAB_HANDLE_BOTTOM_CENTER].X=selFrame.Left+selFrame.Width/2-GRAB_HANDLE_WIDTH_HEIGHT/2;
            grabHandles[GRAB_HANDLE_BOTTOM_CENTER].Width=GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_BOTTOM_CENTER].Height=GRAB_HANDLE_WIDTH_HEIGHT;

            grabHandles[GRAB_HANDLE_LEFT_CENTER].Y=selFrame.Top+selFrame.Height/2-GRAB_HANDLE_WIDTH_HEIGHT/2;
            grabHandles[GRAB_HANDLE_LEFT_CENTER].X=selFrame.Left-GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_LEFT_CENTER].Width=GRAB_HANDLE_WIDTH_HEIGHT;
            grabHandles[GRAB_HANDLE_LEFT_CENTER].Height=GRAB_HANDLE_WIDTH_HEIGHT;

            // Controls[0..7] are taken to be the grab handles. That holds only because
            // CreateGrabHandles runs before InitializeComponent, so the handles are the first
            // controls added and keep indexes 0 to 7, in the order of the GRAB_HANDLE_* constants.
            for (int i = 0; i < grabHandles.Length; i++)
            {
                Controls[i].Left = grabHandles[i].Left;
                Controls[i].Top = grabHandles[i].Top;
                Controls[i].Width = grabHandles[i].Width; 
                Controls[i].Height = grabHandles[i].Height;
                Controls[i].Visible = true;
            }
        }
        /// <summary>
        /// Frames are always appended after the fixed controls, so the last N controls are taken to
        /// be the N tagged frames. Counting the Tags first and then removing from the end only
        /// holds while no untagged control is added after a frame.
        /// </summary>
        private void ClearGrid()
        {
            // Counts frames by their Tag, since only frames carry one.
            int numIconTags = 0;
            foreach (Control c in this.Controls)
            {
                if (c.Tag != null)
                {
                    numIconTags++;
                }
            }
            for (int i = 0; i < numIconTags; i++)
            {
                // The removed frames are not disposed here. LoadTemplateXML disposes the frames it
                // built through DisposeToolTips before it rebuilds them.
                this.Controls.RemoveAt(this.Controls.Count - 1);
            }
            // Hides the handles and resets the selection, because the frame they belonged to is
            // gone.
            HideGrabHandles();
            ClearSelFrame();
        }
        /// <summary>
        /// Recomputes the grid rectangle, the cell sizes and the matrix of cell rectangles every
        /// time it paints. Code that reads matrix or cellWidth relies on the latest paint or on an
        /// explicit DrawGrid call.
        /// </summary>
        private void DrawGrid(System.Drawing.Graphics g)
        {
            // The grid height is capped at 85% of the space above the palette squares, so the grid
            // depends on ResizeHeight having placed them.
            int maxGridHeight = picImageScaleToFit.Top;
            // Example: with the palette top at 470 the cap is 399 px.
            maxGridHeight = (int)(0.85 * maxGridHeight);
            
            // The paper's width/height ratio sets the grid shape. Example: 8x10 portrait with a
            // cap of 400 gives a grid 320 wide and 400 high. Landscape uses the cap as the width
            // and 320 as the height.
            float aspectRatio = (float)paperWidth / (float)paperHeight;
            if (orientation.ToUpper() == "PORTRAIT")
            {
                grid.Width = (int)(aspectRatio * maxGridHeight);
                grid.Height = maxGridHeight;

                // A matrix larger than the grid in pixels makes the cell size 0. That collapses
                // the grid, and BuildTemplateXML would divide by zero.
                cellWidth = grid.Width / matrix_x_value;
                cellHeight = grid.Height / matrix_y_value;
            }
            else if (orientation.ToUpper() == "LANDSCAPE")
            {
                grid.Width = maxGridHeight;
                grid.Height = (int)(aspectRatio * maxGridHeight);

                cellWidth = grid.Width / matrix_x_value;
                cellHeight = grid.Height / matrix_y_value;
            }

            //Adjustment for rounding
            grid.Width = matrix_x_value * cellWidth;
            grid.Height = matrix_y_value * cellHeight;
           
            // The grid starts four font heights right of the group box and is centred vertically
            // in the space above the palette squares.
            grid.X = grpPrintTemplates.Right + Font.Height * 4;
            grid.Y = picImageScaleToFit.Top / 2 - grid.Height / 2;

            // Create gray/white border around grid
            Rectangle gridBorder = new System.Drawing.Rectangle(0, 0, 0, 0);
            gridBorder.X = grid.Left - GRID_BORDER_WIDTH;
            gridBorder.Y = grid.Top - GRID_BORDER_WIDTH;
            gridBorder.Width = grid.Width + 2 * GRID_BORDER_WIDTH;
            gridBorder.Height = grid.Height + 2 * GRID_BORDER_WIDTH;
            g.DrawRectangle(blackPen, gridBorder);
            using (Brush grayBrush = new SolidBrush(Color.FromKnownColor(System.Drawing.KnownColor.Control)))
            {
                g.FillRectangle(grayBrush, gridBorder.Left, gridBorder.Top, gridBorder.Width, gridBorder.Height);
            }
            g.DrawRectangle(blackPen, grid);
            using (Brush darkGrayBrush = new SolidBrush(Color.FromKnownColor(System.Drawing.KnownColor.ControlDark)))
            {
                g.FillRectangle(darkGrayBrush, grid.Left, grid.Top, grid.Width, grid.Height);
            }
            g.DrawRectangle(blackPen, grid);
            // Draw grid control points
            Rectangle cellPoint = new Rectangle(grid.X - GRID_POINT_WIDTH_HEIGHT / 2, grid.Y
                - GRID_POINT_WIDTH_HEIGHT / 2, GRID_POINT_WIDTH_HEIGHT, GRID_POINT_WIDTH_HEIGHT);
            // Draws the points at the (y+1)×(x+1) cell corners, including the outer edges.
            for (int i = 0; i < matrix_y_value + 1; i++)
            {
                for (int j = 0; j < matrix_x_value + 1; j++)
                {
                    g.DrawRectangle(blackPen, cellPoint);
                    cellPoint.X += cellWidth;
                }
                cellPoint.Y += cellHeight;
                cellPoint.X = grid.X - GRID_POINT_WIDTH_HEIGHT / 2;
            }

            // Create matrix cells
            matrix = new Rectangle[matrix_y_value, matrix_x_value];
            Rectangle cellDivide = new Rectangle(grid.X, grid.Y, cellWidth, cellHeight);
            for (int i = 0; i < matrix_y_value; i++)
            {
                for (int j = 0; j < matrix_x_value; j++)
                {
                    // Row i, column j: a cell's X grows with j and its Y with i.
                    matrix[i, j] = cellDivide;
                    cellDivide.X += cellWidth;
                }
                cellDivide.Y += cellHeight;
                cellDivide.X = grid.X;
            }
        }
        // Align frame to grid with points and on lines, adjust for long narrow frames
        private void SnapToGrid(PictureBox theFrame, bool isNewFrame)
        {
            // A frame with no overlap at all with the grid is deleted. One that only partly leaves
            // it goes through the tests below.
            if (theFrame.Right < grid.Left || theFrame.Left > grid.Right
            || theFrame.Bottom < grid.Top || theFrame.Top > grid.Bottom)
            {
                // Deletes selFrame, not theFrame. The two are the same object whenever this is
                // reached from a drag or a resize.
                DeleteFrame();
            }
            else
            {
                bool isOutOfBounds = false;
                // New frames skip the soft-edge test because they are built from a grid cell and
                // start inside the grid.
                if (!isNewFrame)
                {
                    if (theFrame.Left + 
                        GRID_SOFT_EDGE_WIDTH_HEIGHT < grid.Left || theFrame.Right - 
                        GRID_SOFT_EDGE_WIDTH_HEIGHT > grid.Right || theFrame.Top + 
                        GRID_SOFT_EDGE_WIDTH_HEIGHT < grid.Top || theFrame.Bottom - 
                        GRID_SOFT_EDGE_WIDTH_HEIGHT > grid.Bottom)
                    {
                        isOutOfBounds = true;
                    }
                }
                // Tests selFrame's bounds against every other control, however far the frame was
                // dragged.
                if (IsOverlapping())
                {
                    isOutOfBounds = true;
                }
                if (!isOutOfBounds)
                {
                    // Only the top-left corner snaps; the width and height are left alone.
                    // Example: with cellWidth 40, a Left 18 px to the right of a column line moves
                    // onto that line, because 18 <= 20.
                    for (int i = 0; i < matrix_x_value; i++)
                    {
                        Rectangle r = matrix[0, i];
                        if (Math.Abs(theFrame.Left - (r.Left)) <= cellWidth / 2)
                        {
                            theFrame.Left = r.Left;
                            break;
                        }
                    }
                    for (int i = 0; i < matrix_y_value; i++)
                    {
                        Rectangle r = matrix[i, 0];
                        if (Math.Abs(theFrame.Top - (r.Top)) <= cellHeight / 2)
                        {
                            theFrame.Top = r.Top;
                            break;
                        }
                    }
                    // New item placed, save in order to return if overlapping last frame
                    previousFrame.Left = selFrame.Left;
                    previousFrame.Top = selFrame.Top;
                    previousFrame.Width = selFrame.Width;
                    previousFrame.Height = selFrame.Height;
                }
                else
                {
                    // A rejected move or resize puts the frame back at the last accepted bounds.
                    theFrame.Left = previousFrame.Left;
                    theFrame.Top = previousFrame.Top;
                    theFrame.Width = previousFrame.Width;
                    theFrame.Height = previousFrame.Height;
                }
            }
        }

        // go larger to nearest cell
        private void ResizeToGrid()
        {
            // Snaps the position first, so the size rounding below measures from a cell line.
            SnapToGrid(selFrame, false);
            int frameSize = 0;
            int skew = 0;
            // Rounds the width to the nearest whole number of cells. Example: cellWidth 40 and
            // width 95: i=3 gives 120 > 95, i drops to 2, skew 15 < 20, width 80. Width 105 gives
            // skew 25 and width 120. A width at or above the full grid is left as it is.
            for (int i = 1; i <= matrix_x_value; i++)
            {
                frameSize = i * cellWidth;
                if (frameSize > selFrame.Width)
                {
                    i--;
                    skew = selFrame.Width - i * cellWidth;
                    if (skew >= cellWidth / 2)
                    {
                        i++;
                    }
                    selFrame.Width = i * cellWidth;
                    break;
                }
            }
            frameSize = 0;
            skew = 0;
            // Same rounding for the height, using cellHeight and the row count.
            for (int i = 1; i <= matrix_y_value; i++)
            {
                frameSize = i * cellHeight;
                if (frameSize > selFrame.Height)
                {
                    i--;
                    skew = selFrame.Height - i * cellHeight;
                    if (skew >= cellHeight / 2)
                    {
                        i++;
                    }
                    selFrame.Height = i * cellHeight;
                    break;
                }
            }
        }

        /// <summary>
        /// Makes a new frame in the clicked cell, or, when changeFrameType was set by a right-click
        /// on a frame, puts a frame of the new type at the old frame's bounds and deletes the old
        /// one.
        /// </summary>
        private void DrawNewFrame(_MenuItem theMenuItemType, MenuItem theMenuItem)
        {
            PictureBox ctlFrame = new PictureBox();
            ctlFrame.BorderStyle = BorderStyle.FixedSingle;
            // The name "selected" makes IsOverlapping skip this frame. ClearSelFrame below does
            // not touch it, because it is not in Controls yet.
            ctlFrame.Name = "selected";
            if (changeFrameType)
            {
                changeFrameType = false;
                ctlFrame.Left = selFrame.Left;
                ctlFrame.Top = selFrame.Top;
                ctlFrame.Width = selFrame.Width;
                ctlFrame.Height = selFrame.Height;
                // Removes the old frame that selFrame still points to, before selFrame moves to
                // the new frame.
                DeleteFrame();
            }
            else
            {
                // GetMouseCell returns the last cell it tested when the point is outside every
                // cell. Right-clicks are only accepted inside the grid, so the click normally
                // falls in a real cell.
                Rectangle cell = GetMouseCell(mousePos);
                ctlFrame.Left = cell.Left;
                ctlFrame.Top = cell.Top;
                // A new frame covers exactly one cell.
                ctlFrame.Width = cellWidth;
                ctlFrame.Height = cellHeight;
            }
            ClearSelFrame();
            selFrame = ctlFrame;
            // data_type | attribute
            string theDataType = "";
            string theAttribute = "";
            string theTooltip = "";
            int index;
            TextAttribute attribute;
            switch (theMenuItemType)
            {
                case _MenuItem.ImageScaleToFit:
                    theDataType = "IMAGE";
                    theAttribute = "scale_to_fit";
                    ctlFrame.Tag = theDataType + "|" + theAttribute;
                    ctlFrame.BackColor = Color.Black;
                    theTooltip = ZenlaDex.LanguageResources.LR.GetString("LR_SCALE_TO_FIT");
                    break;
                case _MenuItem.ImageTrueSize:
                    theDataType = "IMAGE";
                    theAttribute = "scale_true_size";
                    ctlFrame.Tag = theDataType + "|" + theAttribute;
                    ctlFrame.BackColor = Color.Gray;
                    theTooltip = ZenlaDex.LanguageResources.LR.GetString("LR_IMAGE_TRUE_SIZE_TOOLTIP");
                    break;
                case _MenuItem.UserDefinedText:
                    theDataType = "TEXT";
                    theAttribute = "user_defined_text";
                    ctlFrame.Tag = theDataType + "|" + theAttribute;
                    ctlFrame.BackColor = Color.WhiteSmoke;
                    theTooltip = ZenlaDex.LanguageResources.LR.GetString("LR_USER_DEFINED_TEXT");
                    break;
                case _MenuItem.Text:
                    theDataType = "TEXT";
                    // Looks up the attribute by its submenu display text. If two attributes share
                    // a display name, the first one in sorted order wins.
                    index = FindAttribute(theMenuItem.Text);
                    attribute = (TextAttribute)submenuItems[index];
                    // The text attribute is saved as "class:name:messageIndex".
                    // DrawNewFrameFromTemplate later splits on ':' and reads parts[1] as the name
                    // used for its tooltip lookup.
                    theAttribute = attribute.AttributeClass + ":"
                        + attribute.AttributeName + ":" + attribute.AttributeMessageIndex;
                    ctlFrame.Tag = theDataType + "|" + theAttribute;
                    ctlFrame.BackColor = Color.WhiteSmoke;
                    theTooltip = attribute.DisplayName;
                    break;
            }
            // This tooltip is added to toolTips, so DisposeToolTips disposes it.
            ToolTip toolTip = new ToolTip();
            toolTip.ShowAlways = true;
            toolTip.SetToolTip(ctlFrame, theTooltip);
            if (toolTips == null)
            {
                toolTips = new ArrayList();
            }
            toolTips.Add(toolTip);
            // Added after its Tag is set, so ClearGrid and BuildTemplateXML count it as a frame.
            this.Controls.Add(ctlFrame);
            ctlFrame.MouseMove += new MouseEventHandler(Frame_MouseMove);
            ctlFrame.MouseDown += new MouseEventHandler(Frame_MouseDown);
            ctlFrame.MouseUp += new MouseEventHandler(Frame_MouseUp);
            isSelected = true;
            // snap to grid              
            SnapToGrid(ctlFrame, true);
            // new item placed, save in order to return if overlapping last frame
            previousFrame.Left = ctlFrame.Left;
            previousFrame.Top = ctlFrame.Top;
            previousFrame.Width = ctlFrame.Width;
            previousFrame.Height = ctlFrame.Height;
        }
        /// <summary>
        /// Builds a frame from stored cell coordinates. The "to" values are exclusive edges: with
        /// cellWidth 40, from_x 1 and to_x 3 give Left = grid.Left+40 and Width 80. The caller must
        /// add the frame to Controls.
        /// </summary>
        private PictureBox DrawNewFrameFromTemplate(string data_type, string attribute
            , int from_x, int from_y, int to_x, int to_y)
        {
            PictureBox ctlFrame = new PictureBox();
            ctlFrame.BorderStyle = BorderStyle.FixedSingle;
            // Cell indexes times the cell size, offset by the grid origin, turn stored coordinates
            // back into pixels at the current scale.
            ctlFrame.Left = from_x * cellWidth + grid.Left;
            ctlFrame.Top = from_y * cellHeight + grid.Top;
            ctlFrame.Width = to_x * cellWidth + grid.Left - ctlFrame.Left;
            ctlFrame.Height = to_y * cellHeight + grid.Top - ctlFrame.Top;
            string theTooltip = "";
            switch (data_type)
            {
                case "IMAGE":
                    if ("scale_to_fit" == attribute)
                    {
                        ctlFrame.BackColor = Color.Black;
                        theTooltip = ZenlaDex.LanguageResources.LR.GetString("LR_SCALE_TO_FIT");
                    }
                    if ("scale_true_size" == attribute)
                    {
                        ctlFrame.BackColor = Color.Gray;
                        theTooltip = ZenlaDex.LanguageResources.LR.GetString("LR_IMAGE_TRUE_SIZE_TOOLTIP");
                    }
                    // The Tag is rebuilt unchanged from the stored values, so saving again writes
                    // the same data_type and attribute.
                    ctlFrame.Tag = data_type + "|" + attribute;
                    break;
                case "TEXT":
                    if ("user_defined_text" == attribute)
                    {
                        ctlFrame.BackColor = Color.WhiteSmoke;
                        theTooltip = ZenlaDex.LanguageResources.LR.GetString("LR_USER_DEFINED_TEXT");
                    }
                    else
                    {
                        ctlFrame.BackColor = Color.WhiteSmoke;
                        string[] parts = attribute.Split(new char[] { ':' });
                        // An unknown attribute name gives a null tooltip. A value with no ':'
                        // throws IndexOutOfRange, which the catch in LoadTemplateXML turns into an
                        // error message.
                        theTooltip = attributeToDisplayNameTable[parts[1]] as string;
                    }
                    ctlFrame.Tag = data_type + "|" + attribute;
                    break;
            }
            ToolTip toolTip = new ToolTip();
            toolTip.ShowAlways = true;
            toolTip.SetToolTip(ctlFrame, theTooltip);
            // toolTips must already have been created. LoadTemplateXML creates it just before
            // calling this.
            toolTips.Add(toolTip);
            ctlFrame.MouseMove += new MouseEventHandler(Frame_MouseMove);
            ctlFrame.MouseDown += new MouseEventHandler(Frame_MouseDown);
            ctlFrame.MouseUp += new MouseEventHandler(Frame_MouseUp);
            return ctlFrame;
        }

        /// <summary>
        /// Moves the dragged handle to the mouse only while the frame stays at least one cell wide
        /// and high and inside the grid, with an 8 px allowance on the top and left edges. The
        /// frame is then rebuilt from the handle's position, so a rejected mouse position leaves
        /// the frame as it was.
        /// </summary>
        private void DrawDragFrame(PictureBox theGrabHandle, int theGrabHandleIndex)
        {
            // Uses the screen cursor position turned into client coordinates, because the sender
            // is the handle, not the view.
            Point mousePoint = this.PointToClient(Control.MousePosition);
            switch (theGrabHandleIndex)
            {
                case GRAB_HANDLE_TOP_CENTER:
                    if (mousePoint.Y + 8 >= grid.Top && (selFrame.Bottom - mousePoint.Y - 8 >= cellHeight))
                    {
                        theGrabHandle.Top = mousePoint.Y;
                    }
                    // The top handle's bottom edge becomes the frame's new top. The frame's Bottom
                    // is read before Top changes, which keeps the bottom edge fixed.
                    selFrame.Height = selFrame.Bottom - theGrabHandle.Bottom;
                    selFrame.Top = theGrabHandle.Bottom;
                    break;
                case GRAB_HANDLE_BOTTOM_CENTER:
                    if (mousePoint.Y <= grid.Bottom && mousePoint.Y - selFrame.Top >= cellHeight)
                    {
                        theGrabHandle.Top = mousePoint.Y;
                    }
                    // The bottom handle's top edge is the new bottom. Example: Top 100, cellHeight
                    // 40, mouse Y 130: 130 - 100 < 40, so the handle stays and the height is
                    // unchanged.
                    selFrame.Height = theGrabHandle.Top - selFrame.Top;
                    break;
                case GRAB_HANDLE_LEFT_CENTER:
                    if (mousePoint.X + 8 >= grid.Left && (selFrame.Right - mousePoint.X - 8 >= cellWidth))
                    {
                        theGrabHandle.Left = mousePoint.X;
                    }
                    // The left handle's right edge becomes the frame's left, with the right edge
                    // kept fixed.
                    selFrame.Width = selFrame.Right - theGrabHandle.Right;
                    selFrame.Left = theGrabHandle.Right;
                    break;
                case GRAB_HANDLE_RIGHT_CENTER:
                    if (mousePoint.X <= grid.Right && (mousePoint.X - selFrame.Left >= cellWidth))
                    {
                        theGrabHandle.Left = mousePoint.X;
                    }
                    selFrame.Width = theGrabHandle.Left - selFrame.Left;
                    break;
                case GRAB_HANDLE_TOP_LEFT:
                    if (mousePoint.X + 8 >= grid.Left && mousePoint.Y + 8 >= grid.Top 
                        && (selFrame.Right - mousePoint.X - 8 >= cellWidth) 
                        && (selFrame.Bottom - mousePoint.Y - 8 >= cellHeight))
                    {
                        theGrabHandle.Top = mousePoint.Y;
                        theGrabHandle.Left = mousePoint.X;
                    }
                    selFrame.Width = selFrame.Right - theGrabHandle.Right;
                    selFrame.Left = theGrabHandle.Right;
                    selFrame.Height = selFrame.Bottom - theGrabHandle.Bottom;
                    selFrame.Top = theGrabHandle.Bottom;
                    break;
                case GRAB_HANDLE_TOP_RIGHT: 
                    if (mousePoint.X <= grid.Right && mousePoint.Y + 8 >= grid.Top 
                        && (mousePoint.X - selFrame.Left >= cellWidth) 
                        && (selFrame.Bottom - mousePoint.Y - 8 >= cellHeight))
                    {
                        theGrabHandle.Top = mousePoint.Y;
                        theGrabHandle.Left = mousePoint.X;
                    }
                    selFrame.Width = theGrabHandle.Left - selFrame.Left;
                    selFrame.Height = selFrame.Bottom - theGrabHandle.Bottom;
                    selFrame.Top = theGrabHandle.Bottom;
                    break;
                case GRAB_HANDLE_BOTTOM_LEFT: 
                    if (mousePoint.X + 8 >= grid.Left && mousePoint.Y <= grid.Bottom 
                        && (selFrame.Right - mousePoint.X - 8 >= cellWidth) 
                        && (mousePoint.Y - selFrame.Top >= cellHeight))
                    {
                        theGrabHandle.Left = mousePoint.X;
                        theGrabHandle.Top = mousePoint.Y;
                    }
                    selFrame.Width = selFrame.Right - theGrabHandle.Right;
                    selFrame.Left = theGrabHandle.Right;
                    selFrame.Height = theGrabHandle.Top - selFrame.Top;
                    break;
                case GRAB_HANDLE_BOTTOM_RIGHT: 
                    if (mousePoint.X <= grid.Right && mousePoint.Y <= grid.Bottom 
                        && (mousePoint.X - selFrame.Left >= cellWidth) 
                        && (mousePoint.Y - selFrame.Top >= cellHeight))
                    {
                        theGrabHandle.Top = mousePoint.Y;
                        theGrabHandle.Left = mousePoint.X;
                    }
                    selFrame.Width = theGrabHandle.Left - selFrame.Left;
                    selFrame.Height = theGrabHandle.Top - selFrame.Top;
                    break;
            }
        }
        /// <summary>
        /// Subtracts the grab offset from the cursor position. Example: grabbed at (10, 5) and
        /// cursor at (210, 105) puts the frame at (200, 100). No bounds are checked here;
        /// SnapToGrid decides on mouse up.
        /// </summary>
        private void MoveFrame(PictureBox theFrame)
        {
            Point mousePoint = this.PointToClient(Control.MousePosition);
            theFrame.Left = mousePoint.X - xPosFrame;
            theFrame.Top = mousePoint.Y - yPosFrame; 
        }

        /// <summary>
        /// Zeroes the handle rectangles only. Hiding the handle controls is done by
        /// HideGrabHandles.
        /// </summary>
        private void ClearGrabHandles()
        {
            for (int i = 0; i < grabHandles.Length; i++)
            {
                grabHandles[i] = new Rectangle(0,0,0,0);
            }
        }
        private void HideGrabHandles()
        {
            foreach (Control c in this.Controls)
            {
                if ("grabhandle" == c.Name)
                {
                    c.Visible = false;
                }
            }
            ClearGrabHandles();
        }
        private void ClearSelFrame()
        {
            // Replaces the selection with a fresh 0 by 0 placeholder that is not in Controls.
            selFrame = new PictureBox();
            selFrame.Left = 0;
            selFrame.Top = 0;
            selFrame.Width = 0;
            selFrame.Height = 0;

            // Clears the "selected" name from any control, so IsOverlapping treats every frame as
            // an obstacle again.
            foreach (Control c in this.Controls)
            {
                if ("selected" == c.Name)
                {
                    c.Name = "";
                }
            }
        }
        private void DeleteFrame()
        {
            // Only takes the frame off the form. Its tooltip and its handlers stay attached to the
            // removed control.
            this.Controls.Remove(selFrame);
            HideGrabHandles();
            ClearSelFrame();
            // Puts the cursor back to the view's own cursor after a move or resize cursor was
            // shown.
            Cursor.Current = this.Cursor;
        }

        /// <summary>
        /// Edges count as inside the grid, so a click on its border line is accepted.
        /// </summary>
        private bool IsMouseInGrid(Point theMousePoint)
        {
            bool isInGrid = false;
            if (theMousePoint.X >= grid.X && theMousePoint.X <= grid.Right
                && theMousePoint.Y >= grid.Y && theMousePoint.Y <= grid.Bottom)
            {
                isInGrid = true;
            }
            return isInGrid;
        }
        private Rectangle GetMouseCell(Point theMousePoint)
        {
            Rectangle r = new Rectangle(0,0,0,0);
            for (int i = 0; i < matrix_y_value; i++)
            {
                for (int j = 0; j < matrix_x_value; j++)
                {
                    r = matrix[i, j];
                    // Edges are inclusive and cells are searched row by row, so a point on a
                    // shared line goes to the cell above or to the left. Example: with cellWidth
                    // 40, X = grid.X + 40 matches column 0.
                    if (theMousePoint.X >= r.X && theMousePoint.X <= r.Right 
                        && theMousePoint.Y >= r.Y && theMousePoint.Y <= r.Bottom)
                    {
                        return r;
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Unchecks every top-level item and every Text submenu item before PopupEventHandler
        /// checks the current one.
        /// </summary>
        private void ClearContextMenuChecks()
        {
            foreach (MenuItem mnu in mnuContextMenu.MenuItems)
            {
                mnu.Checked = false;
            }
            MenuItem submenu = mnuContextMenu.MenuItems[(int)_MenuItem.Text];
            foreach (MenuItem mnu in submenu.MenuItems)
            {
                mnu.Checked = false;
            }
        }

        /// <summary>
        /// Uses selFrame's bounds as they stand, which may not be the frame passed to SnapToGrid.
        /// Every other control is shrunk before the test, 8 px off the left and top and 16 px off
        /// each size, so frames that only touch or overlap slightly along an edge do not count as
        /// overlapping. This includes the palette squares and the group box, not just frames.
        /// </summary>
        private bool IsOverlapping()
        {
            // Prepare a graphics object that references our window
            bool isOverlap = false;
            // Region.IsEmpty needs a Graphics, which is why one is made from the window handle.
            using (Graphics g = Graphics.FromHwnd(this.Handle))
            {
                Rectangle selFr = new Rectangle(selFrame.Left, selFrame.Top
                    , selFrame.Width, selFrame.Height);
                // Compare every control except grab handles and the selected frame
                foreach (Control c in this.Controls)
                {
                    // Grab handles and the frame tagged "selected" are skipped, so a frame never
                    // collides with itself or with its own handles.
                    if ("grabhandle" != c.Name && "selected" != c.Name)
                    {                        //    see if they intersect
                        // Example: a control at (10, 10) of 100 by 60 is tested as (18, 18) of 84
                        // by 44.
                        RectangleF r = new Rectangle(c.Left + GRAB_HANDLE_WIDTH_HEIGHT
                            , c.Top + GRAB_HANDLE_WIDTH_HEIGHT, c.Width - 2 * GRID_SOFT_EDGE_WIDTH_HEIGHT
                            , c.Height - 2 * GRID_SOFT_EDGE_WIDTH_HEIGHT);
                        // The rounded value is discarded, so r is used as is. Its values are
                        // integers already.
                        Rectangle.Round(r);
                        using (Region region = new Region(selFr))
                        {
                            region.Intersect(r);
                            bool isEmpty = region.IsEmpty(g);
                            if (false == isEmpty)
                            {
                                isOverlap = true;
                                break;
                            }
                        }
                    }
                }
            }
            return isOverlap;
        }
        /// <summary>
        /// Saves the layout to doc as ROOT/TEMPLATE_ELEMENT with one TEMPLATE_DATA_ELEMENT per
        /// tagged control. LoadTemplateXML reads the same attribute names back. Returns false and
        /// leaves doc partly built if any step throws.
        /// </summary>
        private bool BuildTemplateXML()
        {
            bool status = true;
            doc = new XmlDocument();
            try
            {
                // A ROOT wrapper element is needed because the layout element is appended beneath
                // the document element.
                doc.LoadXml("<ROOT></ROOT>");
                XmlNode rootNode = doc.CreateNode(XmlNodeType.Element, "TEMPLATE_ELEMENT", "");
                XmlAttribute rootAttr = doc.CreateAttribute("version");
                rootAttr.Value = "2.0";
                rootNode.Attributes.Append(rootAttr);
                rootAttr = doc.CreateAttribute("template_name");
                rootAttr.Value = templateName;
                rootNode.Attributes.Append(rootAttr);
                rootAttr = doc.CreateAttribute("orientation");
                rootAttr.Value = orientation;
                rootNode.Attributes.Append(rootAttr);
                rootAttr = doc.CreateAttribute("matrix_x_value");
                rootAttr.Value = matrix_x_value.ToString();
                rootNode.Attributes.Append(rootAttr);
                rootAttr = doc.CreateAttribute("matrix_y_value");
                rootAttr.Value = matrix_y_value.ToString();
                rootNode.Attributes.Append(rootAttr);
                rootAttr = doc.CreateAttribute("matrix_name");
                // The matrix name is the columns and rows joined by "x", for example "5x8".
                rootAttr.Value = matrix_x_value.ToString()
                    + "x" + matrix_y_value.ToString();
                rootNode.Attributes.Append(rootAttr);
                rootAttr = doc.CreateAttribute("paper_width");
                rootAttr.Value = paperWidth.ToString();
                rootNode.Attributes.Append(rootAttr);
                rootAttr = doc.CreateAttribute("paper_height");
                rootAttr.Value = paperHeight.ToString();
                rootNode.Attributes.Append(rootAttr);
                rootAttr = doc.CreateAttribute("paper_name");
                rootAttr.Value = paperName;
                rootNode.Attributes.Append(rootAttr);
                rootAttr = doc.CreateAttribute("paper_display_name");
                // The film combo's display text, stored next to paper_name, which is the parsed
                // name.
                rootAttr.Value = cmbPageSizes.Text;
                rootNode.Attributes.Append(rootAttr);

                XmlNode childNode = null;
                int location = 0;
                // Walks Controls in order and writes every control that carries a Tag.
                foreach (Control c in this.Controls)
                {
                    if (c.Tag != null)
                    {
                        childNode = doc.CreateNode(XmlNodeType.Element, "TEMPLATE_DATA_ELEMENT", "");
                        // Pixel edges become cell indexes by integer division. Frames are aligned
                        // to cells, so this is exact. Example: with cellWidth 40 and Right =
                        // grid.Left+120, to_x is 3.
                        int from_x = (c.Left - grid.Left) / cellWidth;
                        int from_y = (c.Top - grid.Top) / cellHeight;
                        int to_x = (c.Right - grid.Left) / cellWidth;
                        int to_y = (c.Bottom - grid.Top) / cellHeight;
                        // Example: "TEXT|study:report_text:999" splits into data type TEXT and
                        // attribute "study:report_text:999". Text attributes use ':' so they never
                        // add another '|'.
                        string[] dataType_attribute = ((String)c.Tag).Split(new char[] { '|' });
                        string dataType = dataType_attribute[0];
                        string attr = dataType_attribute[1];
                        XmlAttribute childAttr = doc.CreateAttribute("data_type");
                        childAttr.Value = dataType;
                        childNode.Attributes.Append(childAttr);
                        childAttr = doc.CreateAttribute("template_location");
                        // Numbers the elements 1, 2, 3 in Controls order, which is the order the
                        // frames were added.
                        childAttr.Value = ++location + "";
                        childNode.Attributes.Append(childAttr);
                        childAttr = doc.CreateAttribute("from_x");
                        childAttr.Value = from_x.ToString();
                        childNode.Attributes.Append(childAttr);
                        childAttr = doc.CreateAttribute("from_y");
                        childAttr.Value = from_y.ToString();
                        childNode.Attributes.Append(childAttr);
                        childAttr = doc.CreateAttribute("to_x");
                        childAttr.Value = to_x.ToString();
                        childNode.Attributes.Append(childAttr);
                        childAttr = doc.CreateAttribute("to_y");
                        childAttr.Value = to_y.ToString();
                        childNode.Attributes.Append(childAttr);
                        childAttr = doc.CreateAttribute("attribute");
                        childAttr.Value = attr;
                        childNode.Attributes.Append(childAttr);

                        rootNode.AppendChild(childNode);
                    }
                }
                // The layout element is attached last, so if any step throws, nothing is appended
                // under ROOT.
                doc.DocumentElement.AppendChild(rootNode);
            }
            catch (Exception)
            {
                status = false;
            }
            return status;
        }
        /// <summary>
        /// Loads a saved layout. It sets the size combos with isChangingComboSelection raised so
        /// their handlers skip freezing the painting, then draws the grid so the cell sizes are
        /// current before any frames are placed.
        /// </summary>
        private bool LoadTemplateXML(string theXMLString)
        {
            bool status = true;
            doc = new XmlDocument();
            try
            {
                doc.LoadXml(theXMLString);
                XmlElement root = doc.DocumentElement;
                // Only the first TEMPLATE_ELEMENT under the root is read.
                XmlNode templateElementNode = root.SelectSingleNode("TEMPLATE_ELEMENT");
                // A missing attribute throws NullReference, which ends up in the catch as an error
                // message. Note that paper_name itself is never assigned here.
                orientation = templateElementNode.Attributes["orientation"].Value;
                // These two use the current culture, while the cell coordinates below use the
                // invariant culture.
                matrix_x_value = Convert.ToInt32(templateElementNode.Attributes["matrix_x_value"].Value);
                matrix_y_value = Convert.ToInt32(templateElementNode.Attributes["matrix_y_value"].Value);
                paperWidth = Convert.ToInt32(templateElementNode.Attributes["paper_width"].Value);
                paperHeight = Convert.ToInt32(templateElementNode.Attributes["paper_height"].Value);
                // The stored paper name selects the film combo. Its handler parses the film size
                // again and sets the paper fields from it.
                string theDatabaseValue = templateElementNode.Attributes["paper_name"].Value;
                // Setting SelectedIndex fires the combo handlers right away. The orientation
                // handler rebuilds matrixSizes, and the matrix handler parses matrix_x_value and
                // matrix_y_value from the selected item.
                this.isChangingComboSelection = true;
                int itemIndex;
                if (pageSizes.Count > 0)
                {
                    itemIndex = FindItem(pageSizes, theDatabaseValue);
                    if (itemIndex == -1)
                    {
                        cmbPageSizes.SelectedIndex = -1;
                    }
                    else
                    {
                        cmbPageSizes.SelectedIndex = itemIndex;
                    }
                }
                if (orientations.Count > 0)
                {
                    itemIndex = FindItem(orientations, orientation);
                    if (itemIndex == -1)
                    {
                        cmbOrientations.SelectedIndex = -1;
                    }
                    else
                    {
                        cmbOrientations.SelectedIndex = itemIndex;
                    }
                }
                // Built from the values just read, for example "5x8", after the orientation
                // handler has rebuilt matrixSizes for the loaded orientation.
                string theMatrix = matrix_x_value + "x" + matrix_y_value;
                if (matrixSizes.Count > 0)
                {
                    itemIndex = FindItem(matrixSizes, theMatrix);
                    if (itemIndex == -1)
                    {
                        cmbMatrixSizes.SelectedIndex = -1;
                    }
                    else
                    {
                        cmbMatrixSizes.SelectedIndex = itemIndex;
                    }
                }
                this.isChangingComboSelection = false;
                // Draws the grid through a Graphics from the window handle, outside any Paint, so
                // the cell sizes are current before frames are placed.
                using (Graphics g = Graphics.FromHwnd(this.Handle))
                {
                    DrawGrid(g);
                }

                XmlNodeList templateDataElementNode = templateElementNode.SelectNodes("TEMPLATE_DATA_ELEMENT");

                string dataType = "";
                string attribute = "";
                int from_x = 0;
                int from_y = 0;
                int to_x = 0;
                int to_y = 0;
                // Disposes the frames from the previous load and their tracked tooltips before
                // building the new ones.
                DisposeToolTips();
                toolTips = new ArrayList();
                // One slot per data element, in document order.
                templateElements = new Control[templateDataElementNode.Count];
                for (int i = 0; i < templateDataElementNode.Count; i++)
                {
                    dataType = templateDataElementNode[i].Attributes["data_type"].Value;
                    attribute = templateDataElementNode[i].Attributes["attribute"].Value;
                    from_x = Convert.ToInt32(templateDataElementNode[i].Attributes["from_x"].Value
                        , NumberFormatInfo.InvariantInfo);
                    from_y = Convert.ToInt32(templateDataElementNode[i].Attributes["from_y"].Value
                        , NumberFormatInfo.InvariantInfo);
                    to_x = Convert.ToInt32(templateDataElementNode[i].Attributes["to_x"].Value
                        , NumberFormatInfo.InvariantInfo);
                    to_y = Convert.ToInt32(templateDataElementNode[i].Attributes["to_y"].Value 
                        , NumberFormatInfo.InvariantInfo);
                    PictureBox newFrame = DrawNewFrameFromTemplate(dataType, attribute, from_x, from_y, to_x, to_y);
                    templateElements[i] = newFrame;
                }
                // Appended after the fixed controls, which ClearGrid relies on.
                this.Controls.AddRange(templateElements);
                // Clears any error left from an earlier failed load.
                SetErrorProvider("");
            }
            catch (Exception ex)
            {
                SetErrorProvider(ZenlaDex.LanguageResources.LR.GetString("LR_UNEXPECTED_ERROR")
                                        + "\r\n" + ex.Message);
                status = false;
            }
            return status;
        }
        /// <summary>
        /// Pairs the text shown in a combo with the value stored in the database or the XML.
        /// </summary>
        public class ComboBoxItem
        {
            private string displayValue;
            private string databaseValue;
            public ComboBoxItem(string theDisplayValue, string theDatabaseValue)
            {
                displayValue = theDisplayValue;
                databaseValue = theDatabaseValue;
            }
            public string DisplayValue
            {
                get { return displayValue; }
                set { displayValue = value; }
            }
            public string DatabaseValue
            {
                get { return databaseValue; }
                set { databaseValue = value; }
            }
            /// <summary>
            /// Compares by both values so that ArrayList.Contains drops duplicate sizes. A null or
            /// non-ComboBoxItem argument throws. GetHashCode stays reference-based, so these items
            /// must not be used as hash keys.
            /// </summary>
            public override bool Equals(object obj)
            {
                // Example: ("8x10", "8x10") equals another ("8x10", "8x10") but not ("8x10",
                // "8X10").
                bool equal = true;
                CompositeLayoutEditorView.ComboBoxItem inObj = obj as ComboBoxItem;
                if (inObj.DisplayValue != this.DisplayValue)
                {
                    equal = false;
                }
                else if (inObj.DatabaseValue != this.DatabaseValue)
                {
                    equal = false;
                }
                return equal;
            }
            public override int GetHashCode()
            {
                return base.GetHashCode ();
            }
        }
        /// <summary>
        /// Holds a saved template: its name as both values, plus the layout XML.
        /// </summary>
        public class XMLComboBoxItem : ComboBoxItem
        {
            private string xmlString;

            public XMLComboBoxItem(string theDisplayValue, string theDatabaseValue, string theXMLString)
                : base(theDisplayValue, theDatabaseValue)
            {
                xmlString = theXMLString;
            }
            public string XMLString
            {
                get { return xmlString; }
                set { xmlString = value; }
            }
        }
        public class XMLComboBoxItemSorter : IComparer
        {
            public int Compare(Object x, Object y)
            {
                XMLComboBoxItem xItem = x as XMLComboBoxItem;
                XMLComboBoxItem yItem = y as XMLComboBoxItem;
                // Template names are sorted ignoring case. The combo index and the templates index
                // must match, and they do because both lists are filled from this one sorted list.
                return string.Compare(xItem.DatabaseValue, yItem.DatabaseValue, true);
            }
        }
        public class TextAttributeSorter : IComparer
        {
            public int Compare(Object x, Object y)
            {
                // Orders text attributes by display name, ignoring case.
                TextAttribute xItem = x as TextAttribute;
                TextAttribute yItem = y as TextAttribute;
                return string.Compare(xItem.DisplayName, yItem.DisplayName, true);
            }
        }
        /// <summary>
        /// One text attribute offered in the Text submenu. Class, name and message index become the
        /// saved attribute string "class:name:messageIndex".
        /// </summary>
        public class TextAttribute
        {
            private string attributeClass;
            public string AttributeClass
            {
                get { return attributeClass; }
                set { attributeClass = value; }
            }
            private string attributeName;
            public string AttributeName
            {
                get { return attributeName; }
                set { attributeName = value; }
            }
            private int attributeMessageIndex;
            public int AttributeMessageIndex
            {
                get { return attributeMessageIndex; }
                set { attributeMessageIndex = value; }
            }
            private string displayName;
            public string DisplayName
            {
                get { return displayName; }
                set { displayName = value; }
            }

            public TextAttribute(string theAttributeClass, string theAttributeName
                , int theAttributeMessageIndex, string theDisplayName)
            {
                attributeClass = theAttributeClass;
                attributeName = theAttributeName;
                attributeMessageIndex = theAttributeMessageIndex;
                displayName = theDisplayName;
            }
        }

        /// <summary>
        /// Matches the database value exactly, with case. Returns -1 when there is no match.
        /// </summary>
        private int FindItem(ArrayList theArrayList, string theDatabaseValue)
        {
            int index = -1;
            foreach (ComboBoxItem item in theArrayList)
            {
                int intResult = string.Compare(item.DatabaseValue, theDatabaseValue, false);
                if (intResult == 0)
                {
                    // IndexOf uses ComboBoxItem.Equals, so it returns the first item that matches
                    // on both display and database value.
                    index = theArrayList.IndexOf(item);
                    break;
                }
            }
            return index;
        }
        /// <summary>
        /// Exact, case-sensitive match on display name. Returns -1 when nothing matches.
        /// </summary>
        private int FindAttribute(string theValue)
        {
            int index = -1;
            foreach (TextAttribute attribute in submenuItems)
            {
                if (attribute.DisplayName == theValue)
                {
                    index = submenuItems.IndexOf(attribute);
                    break;
                }
            }
            return index;
        }

        private void PopulateTemplateNamesCombo()
        {
            for (int i = 0; i < configData[TEMPLATES].Templates.Count; i++)
            {
                string theDisplayValue = configData[TEMPLATES].Templates[i].Name;
                string theXMLString = configData[TEMPLATES].Templates[i].XMLString;
                // The template name is used as both the display and the database value, so
                // FindItem can find a template by name.
                XMLComboBoxItem item = new XMLComboBoxItem(theDisplayValue, theDisplayValue, theXMLString);
                templates.Add(item);
            }
            PopulateTemplateNamesComboFromCache();
        }
        private void PopulateTemplateNamesComboFromCache()
        {
            IComparer comboBoxItemSorter = new XMLComboBoxItemSorter();
            // Callers clear cmbTemplateNames.Items first. Sorting before adding keeps the combo in
            // the same order as templates.
            templates.Sort(0, templates.Count, comboBoxItemSorter);
            for (int i = 0; i < templates.Count; i++)
            {
                XMLComboBoxItem item = (XMLComboBoxItem)templates[i];
                cmbTemplateNames.Items.Add(item.DisplayValue);
            }
        }
        /// <summary>
        /// Adds the film's own size ("8x10") to the portrait matrix list and its swapped size
        /// ("10x8") to the landscape list. Both lists are free of duplicates.
        /// </summary>
        private void CreateMatrixSizeFromPaperSize(string paperSize)
        {
            //e.g. paperSize = 8x10
            int paperWidth = 0;
            int paperHeight = 0;
            string matrixSize = "";
            string swappedMatrixSize = "";
            string theName = "";
            // The locals paperWidth and paperHeight hide the fields of the same name, so this
            // parse does not change the current paper.
            if (ConfigAreaHelper.ParseFilmSize(paperSize, ref paperWidth, ref paperHeight, ref theName, true))
            {
                matrixSize = paperWidth.ToString() + "x" + paperHeight.ToString();
                ComboBoxItem item = new ComboBoxItem(matrixSize, matrixSize);
                if (!portraitMatrixSizes.Contains(item))
                {
                    portraitMatrixSizes.Add(item);
                }
                swappedMatrixSize = paperHeight.ToString() + "x" + paperWidth.ToString();
                ComboBoxItem swappedItem = new ComboBoxItem(swappedMatrixSize, swappedMatrixSize);
                if (!landscapeMatrixSizes.Contains(swappedItem))
                {
                    landscapeMatrixSizes.Add(swappedItem);
                }
            }
        }
        /// <summary>
        /// pageSizes keeps the configuration's order, so combo indexes map straight into it.
        /// </summary>
        private void PopulatePageSizesCombo()
        {
            for (int i = 0; i < configData[TEMPLATE_OPTIONS].FilmSizes.Count; i++)
            {
                string theDisplayValue = configData[TEMPLATE_OPTIONS].FilmSizes[i].guiValue;
                string theDatabaseValue = configData[TEMPLATE_OPTIONS].FilmSizes[i].dbValue;
                pageSizes.Add(new ComboBoxItem(theDisplayValue, theDatabaseValue));
                CreateMatrixSizeFromPaperSize(theDatabaseValue);
            }
            
            for (int i = 0; i < pageSizes.Count; i++)
            {
                ComboBoxItem item = (ComboBoxItem)pageSizes[i];
                cmbPageSizes.Items.Add(item.DisplayValue);
            }
        }
        private void PopulateOrientationsCombo()
        {
            for (int i = 0; i < configData[TEMPLATE_OPTIONS].Orientation.Count; i++)
            {
                string theDisplayValue = configData[TEMPLATE_OPTIONS].Orientation[i].guiValue;
                // Only the display text is translated. The database value stays as configured and
                // becomes the orientation field.
                if (theDisplayValue.ToUpper() == "PORTRAIT")
                {
                    theDisplayValue = ZenlaDex.LanguageResources.LR.GetString("LR_PORTRAIT");
                }
                else if (theDisplayValue.ToUpper() == "LANDSCAPE")
                {
                    theDisplayValue = ZenlaDex.LanguageResources.LR.GetString("LR_LANDSCAPE");
                }
                string theDatabaseValue = configData[TEMPLATE_OPTIONS].Orientation[i].dbValue;
                orientations.Add(new ComboBoxItem(theDisplayValue, theDatabaseValue));
            }

            for (int i = 0; i < orientations.Count; i++)
            {
                ComboBoxItem item = (ComboBoxItem)orientations[i];
                cmbOrientations.Items.Add(item.DisplayValue);
            }
        }
        private void CreateMatrixSizes()
        {
            for (int i = 0; i < configData[TEMPLATE_OPTIONS].TemplateMatrix.Count; i++)
            {
                int XVal = configData[TEMPLATE_OPTIONS].TemplateMatrix[i].X;
                int YVal = configData[TEMPLATE_OPTIONS].TemplateMatrix[i].Y;
                // Example: X 3 and Y 4 give "3x4". Duplicates are dropped through
                // ComboBoxItem.Equals.
                string theMatrixSize = XVal + "x" + YVal;
                ComboBoxItem item = new ComboBoxItem(theMatrixSize, theMatrixSize);
                if (!matrixSizes.Contains(item))
                {
                    matrixSizes.Add(item);
                }
            }
        }

        /// <summary>
        /// Enables the controls for each mode. Preview and Copy also make the mouse handlers ignore
        /// frame edits.
        /// </summary>
        private void SetMode(Mode theMode)
        {
            // Every mode change clears the error shown on the group box.
            SetErrorProvider("");
            switch (theMode)
            {
                case Mode.Preview:
                    cmbPageSizes.Enabled = false;
                    cmbOrientations.Enabled = false;
                    cmbMatrixSizes.Enabled = false;

                    btnNew.Enabled = true;
                    btnEdit.Enabled = true;
                    btnCopy.Enabled = true;
                    btnDelete.Enabled = true;
                    btnSave.Enabled = false;
                    btnCancel.Enabled = false;

                    txtTemplateName.Text = "";
                    txtTemplateName.Visible = false;

                    this.ContextMenu = null;
                    lblMode.Text = ZenlaDex.LanguageResources.LR.GetString("LR_PREVIEW_MODE");
                    HideGrabHandles();
                    ClearSelFrame();
                    break;
                case Mode.New:
                    cmbPageSizes.Enabled = true;
                    cmbOrientations.Enabled = true;
                    cmbMatrixSizes.Enabled = true;

                    btnNew.Enabled = false;
                    btnEdit.Enabled = false;
                    btnCopy.Enabled = false;
                    btnDelete.Enabled = false;
                    btnSave.Enabled = true;
                    btnCancel.Enabled = true;

                    txtTemplateName.Text = ZenlaDex.LanguageResources.LR.GetString("LR_NEW_TEMPLATE");
                    txtTemplateName.Visible = true;
                    // Select puts keyboard focus in the name box.
                    txtTemplateName.Select();

                    this.ContextMenu = mnuContextMenu;
                    lblMode.Text = ZenlaDex.LanguageResources.LR.GetString("LR_NEW_MODE");
                    break;
                case Mode.Edit:
                    cmbPageSizes.Enabled = false;
                    cmbOrientations.Enabled = false;
                    cmbMatrixSizes.Enabled = false;

                    btnNew.Enabled = false;
                    btnEdit.Enabled = false;
                    btnCopy.Enabled = false;
                    btnDelete.Enabled = false;
                    btnSave.Enabled = true;
                    btnCancel.Enabled = true;

                    txtTemplateName.Text = "";
                    txtTemplateName.Visible = false;
                    txtTemplateName.Select();

                    this.ContextMenu = mnuContextMenu;
                    lblMode.Text = ZenlaDex.LanguageResources.LR.GetString("LR_EDIT_MODE");
                    // Makes Resize rebuild from the layout being edited instead of the saved XML.
                    isDirty = true;
                    break;
                case Mode.Copy:
                    cmbPageSizes.Enabled = false;
                    cmbOrientations.Enabled = false;
                    cmbMatrixSizes.Enabled = false;

                    btnNew.Enabled = false;
                    btnEdit.Enabled = false;
                    btnCopy.Enabled = false;
                    btnDelete.Enabled = false;
                    btnSave.Enabled = true;
                    btnCancel.Enabled = true;

                    // Proposes the loaded template's name followed by the translated copy word in
                    // brackets.
                    txtTemplateName.Text = templateName
                        + " (" + ZenlaDex.LanguageResources.LR.GetString("LR_COPY") + ")";
                    txtTemplateName.Visible = true;
                    txtTemplateName.Select();

                    this.ContextMenu = null;
                    lblMode.Text = ZenlaDex.LanguageResources.LR.GetString("LR_COPY_MODE");
                    break;
            }
            // Centres the mode label under the combo column after its text changes.
            lblMode.Left = cmbMatrixSizes.Right - cmbMatrixSizes.Width / 2 - lblMode.Width / 2;
            // mode changes only here, so any handler fired while the controls were being updated
            // still saw the old mode.
            mode = theMode;
        }
        /// <summary>
        /// FindItem returns -1 when the name is not found, and RemoveAt(-1) would throw. The name
        /// comes from the current selection, so it is expected to be found.
        /// </summary>
        private void DeleteTemplateFromCache()
        {
            if (templates.Count > 0)
            {
                // Called after OnDeleteTemplate succeeded, so templateName is the selected
                // template's name.
                int itemIndex = FindItem(templates, templateName);
                cmbTemplateNames.Items.RemoveAt(itemIndex);
                templates.RemoveAt(itemIndex);

                if (templates.Count > 0)
                {
                    // Setting the index fires the template handler, which loads the first
                    // remaining template.
                    cmbTemplateNames.SelectedIndex = 0;
                }
                else
                {
                    GuiUtilities.FreezePainting(this, true);
                    ClearGrid();
                    GuiUtilities.FreezePainting(this, false);
                    // With no templates left, the grid is cleared and the view goes back to
                    // Preview.
                    SetMode(Mode.Preview);
                }
            }
        }
        private void InsertTemplateToCache()
        {
            // doc holds the XML that btnSave_Click built and passed to the host.
            XMLComboBoxItem newItem = new XMLComboBoxItem(templateName, templateName, doc.OuterXml);
            templates.Add(newItem);
            cmbTemplateNames.Items.Add(newItem.DisplayValue);
            // The Add just before is cleared right away. The combo is refilled from the re-sorted
            // cache so that the combo indexes match templates.
            cmbTemplateNames.Items.Clear();
            PopulateTemplateNamesComboFromCache();
            int itemIndex = FindItem(templates, templateName);
            if (itemIndex == -1)
            {
                cmbTemplateNames.SelectedIndex = 0;
            }
            else
            {
                cmbTemplateNames.SelectedIndex = itemIndex;
            }
        }
        private void UpdateTemplateToCache()
        {
            if (templates.Count > 0)
            {
                int itemIndex = FindItem(templates, templateName);
                ((XMLComboBoxItem)templates[itemIndex]).XMLString = doc.OuterXml;
                cmbTemplateNames.Items.Clear();
                PopulateTemplateNamesComboFromCache();
                // The index found before the re-sort is kept. The name is unchanged, so the sorted
                // position is the same.
                cmbTemplateNames.SelectedIndex = itemIndex;
            }
        }
        private void EnableForm(bool enable)
        {
            // Covers every direct child, including the group box, the palette, the grab handles
            // and any frames.
            foreach (Control c in this.Controls)
            {
                c.Enabled = enable;
            }
            if (enable)
            {
                txtTemplateName.Show();
            }
            else
            {
                txtTemplateName.Hide();
            }
        }
        /// <summary>
        /// Fits the view to the parent's height and stacks the palette squares upward from the
        /// bottom of the group box. DrawGrid takes its height from this layout.
        /// </summary>
        private void ResizeHeight()
        {
            int fontHeight = Font.Height;
            // Example: parent height 700 and font height 20 make the group box 680 high.
            grpPrintTemplates.Height = Parent.Height - fontHeight;
            this.Height = grpPrintTemplates.Height + grpPrintTemplates.Top;

            lblMode.Top = grpPrintTemplates.Bottom - lblMode.Height - fontHeight;

            // picText's bottom lines up with the group box bottom. The other two squares stack
            // above it with half a font height between them.
            this.picText.Top = grpPrintTemplates.Bottom - picText.Height;
            // This works out to picText.Top, so each label's top lines up with its square.
            this.lblText.Top = picText.Bottom - picText.Height;

            this.picImageScaleTrueSize.Top = picText.Top - picImageScaleTrueSize.Height - fontHeight / 2;
            this.lblImageScaleTrueSize.Top = picImageScaleTrueSize.Bottom - picImageScaleTrueSize.Height;

            this.picImageScaleToFit.Top = picImageScaleTrueSize.Top - picImageScaleTrueSize.Height - fontHeight / 2;
            this.lblImageScaleToFit.Top = picImageScaleToFit.Bottom - picImageScaleToFit.Height;
        }
        /// <summary>
        /// Checks the name ignoring case, so "Chest" and "chest" clash.
        /// </summary>
        private bool IsDuplicateName()
        {
            // templateName must already hold the new name, which btnSave_Click sets just before.
            bool isDuplicate = false;
            foreach (XMLComboBoxItem item in templates)
            {
                if (string.Compare(item.DatabaseValue, templateName, true
                    , CultureInfo.InvariantCulture) == 0)
                {
                    isDuplicate = true;
                    break;
                }
            }
            return isDuplicate;
        }
        /// <summary>
        /// Takes out every portrait and landscape film size and then adds the list for the new
        /// orientation. Fixed matrices from the configuration that are not film sizes stay. Only
        /// New mode selects the first entry; in other modes the caller picks one.
        /// </summary>
        private void UpdateMatrixSizes(ArrayList addList)
        {
            //remove old ones
            int index;
            // FindItem removes only the first equal entry on each pass.
            foreach (ComboBoxItem item in portraitMatrixSizes)
            {
                index = FindItem(matrixSizes, item.DatabaseValue);
                if (index != -1)
                {
                    matrixSizes.RemoveAt(index);
                }
            }
            foreach (ComboBoxItem item in landscapeMatrixSizes)
            {
                index = FindItem(matrixSizes, item.DatabaseValue);
                if (index != -1)
                {
                    matrixSizes.RemoveAt(index);
                }
            }
            //add new paper size
            foreach (ComboBoxItem item in addList)
            {
                matrixSizes.Add(item);
            }
            //clear combo
            cmbMatrixSizes.Items.Clear();
            //just select the first one for now
            for (int i = 0; i < matrixSizes.Count; i++)
            {
                ComboBoxItem item = (ComboBoxItem)matrixSizes[i];
                cmbMatrixSizes.Items.Add(item.DisplayValue);
            }
            // In other modes no entry is selected here. LoadTemplateXML then selects the loaded
            // matrix.
            if (Mode.New == mode)
            {
                if (matrixSizes.Count > 0)
                {
                    cmbMatrixSizes.SelectedIndex = 0;
                }
            }
             
        }        
        private void SetErrorProvider(string message)
        {
            // Clears first. An empty message leaves the error cleared.
            errProvider.SetError(grpPrintTemplates, "");
            if (message.Length > 0)
            {
                errProvider.SetError(grpPrintTemplates, message);
            }
        }

        /// <summary>
        /// Rebuilds the frames at the new grid scale. While editing, the unsaved layout goes
        /// through XML first so it survives being cleared.
        /// </summary>
        private void CompositeLayoutEditorView_Resize(object sender, EventArgs e)
        {
            if (!initialized) return;
            // The templates box and the legend follow the height the view was given.
            ResizeHeight();

            if (isDirty)
            {
                BuildTemplateXML();
                // Frames are stored in cell coordinates, so loading them again lays them out at
                // the new cell size.
                string templateXML = doc.InnerXml;
                GuiUtilities.FreezePainting(this, true);
                ClearGrid();
                LoadTemplateXML(templateXML);
                GuiUtilities.FreezePainting(this, false);
            }
            else
            {
                // Without a selected template there is nothing to rebuild, and the resize just
                // relays out the height.
                if (cmbTemplateNames.SelectedIndex != -1)
                {
                    XMLComboBoxItem item = (XMLComboBoxItem)templates[cmbTemplateNames.SelectedIndex];
                    string templateXML = item.XMLString;
                    GuiUtilities.FreezePainting(this, true);
                    ClearGrid();
                    LoadTemplateXML(templateXML);
                    GuiUtilities.FreezePainting(this, false);
                }
            }

        }

        private void CompositeLayoutEditor_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Done on the first paint because the parent's size is only known after layout. It
            // also selects the first template so the preview shows something.
            if (isInitializing)
            {
                isInitializing = false;
                ResizeHeight();
                if (OnSizeToFit != null)
                {
                    OnSizeToFit(this, this.Size);
                }
                if (cmbTemplateNames.Items.Count > 0)
                {
                    cmbTemplateNames.SelectedIndex = 0;
                    ComboBoxItem item = (ComboBoxItem)templates[cmbTemplateNames.SelectedIndex];
                    templateName = item.DatabaseValue;
                }
            }
            // The grid is drawn again on every paint. The frames are child controls and paint
            // themselves.
            DrawGrid(e.Graphics);
            // The local pen hides the field of the same name. It outlines each palette square one
            // pixel outside its edge.
            using (Pen blackPen = new Pen(Color.WhiteSmoke, 1))
            {
                Rectangle r;
                r = new System.Drawing.Rectangle(picImageScaleTrueSize.Left - 1, picImageScaleTrueSize.Top - 1
                    , picImageScaleTrueSize.Width + 1, picImageScaleTrueSize.Height + 1);
                e.Graphics.DrawRectangle(blackPen, r);
                r = new System.Drawing.Rectangle(picImageScaleToFit.Left - 1, picImageScaleToFit.Top - 1
                    , picImageScaleToFit.Width + 1, picImageScaleToFit.Height + 1);
                e.Graphics.DrawRectangle(blackPen, r);
                r = new System.Drawing.Rectangle(picText.Left - 1, picText.Top - 1
                    , picText.Width + 1, picText.Height + 1);
                e.Graphics.DrawRectangle(blackPen, r);
            }
        }
        private void CompositeLayoutEditor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // In Preview and Copy the layout is read-only.
            if (Mode.Preview == mode || Mode.Copy == mode) return;
            // A menu that was popped up without a choice still places a frame of the last chosen
            // type when the next click comes.
            if (wasPoppedUp)
            {
                if (_MenuItem.Delete != selMenuItemType)
                {
                    DrawNewFrame(selMenuItemType, selMenuItem);
                    DrawGrabHandles();
                }
                wasPoppedUp = false;
            }
            if (e.Button == MouseButtons.Right)
            {
                // Records where the click fell so a frame chosen from the menu starts in that
                // cell.
                if (IsMouseInGrid(new Point(e.X, e.Y)))
                {
                    ContextMenu = mnuContextMenu;
                    wasPoppedUp = true;
                    changeFrameType = false;
                    mousePos.X = e.X;
                    mousePos.Y = e.Y;
                }
                else
                {
                    ContextMenu = null;
                }
            }
            // Clicking the background always clears the selection after any new frame is placed.
            isSelected = false;
            this.HideGrabHandles();
            this.ClearSelFrame();
           
        }
        private void CompositeLayoutEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Deletes whatever selFrame holds. With nothing selected, it holds the placeholder.
            if (e.KeyCode == Keys.Delete)
            {
                DeleteFrame();
            }
        }
        private void Frame_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Mode.Preview == mode || Mode.Copy == mode) return;
            string theName = ((PictureBox)sender).Name;
            if ("selected" == theName)
            {
                Cursor.Current = Cursors.SizeAll;
            }
            // Dragging with the left button moves the frame and hides the handles until the mouse
            // is released.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                MoveFrame((PictureBox)sender);
                HideGrabHandles();
            }
        }
        private void Frame_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Mode.Preview == mode || Mode.Copy == mode) return;
            // Saves where inside the frame the user grabbed it, so MoveFrame keeps that offset
            // while dragging.
            xPosFrame = e.X;
            yPosFrame = e.Y;
            ClearSelFrame();
            selFrame = (PictureBox)sender;
            selFrame.Name = "selected";
            // Remembers the bounds before the drag, so a drop that overlaps or leaves the grid
            // goes back here.
            previousFrame.Left = selFrame.Left;
            previousFrame.Top = selFrame.Top;
            previousFrame.Width = selFrame.Width;
            previousFrame.Height = selFrame.Height;
            DrawGrabHandles();
            isSelected = true;
            if (e.Button == MouseButtons.Right)
            {
                // A right-click on a frame marks the next menu choice as a change of type for that
                // frame.
                changeFrameType = true;
            }
        }
        private void Frame_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Mode.Preview == mode || Mode.Copy == mode) return;
            // A drop is snapped, reverted or, when the frame ended wholly outside the grid,
            // deleted.
            SnapToGrid((PictureBox)sender, false);
            DrawGrabHandles();
        }
        private void GrabHandle_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // ResizeToGrid snaps the position first and then rounds the size to whole cells.
            ResizeToGrid();
            DrawGrabHandles();
        }
        private void GrabHandle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            PictureBox handle = (PictureBox)sender;
            // A handle's position in Controls is its GRAB_HANDLE_* index. This relies on the
            // handles being the first eight controls added.
            int index = this.Controls.IndexOf(handle);
		    // The cursor shape matches the axis a handle resizes along.
		    switch (index)
            {
                case GRAB_HANDLE_TOP_LEFT:
                case GRAB_HANDLE_BOTTOM_RIGHT:
                    Cursor.Current = Cursors.SizeNWSE;
                    break;
                case GRAB_HANDLE_TOP_CENTER:
                case GRAB_HANDLE_BOTTOM_CENTER:
                    Cursor.Current = Cursors.SizeNS;
                    break;
                case GRAB_HANDLE_TOP_RIGHT:
                case GRAB_HANDLE_BOTTOM_LEFT:
                    Cursor.Current = Cursors.SizeNESW;
                    break;
                case GRAB_HANDLE_RIGHT_CENTER:
                case GRAB_HANDLE_LEFT_CENTER:
                    Cursor.Current = Cursors.SizeWE;
                    break;
            }
			if(e.Button==System.Windows.Forms.MouseButtons.Left)
			{
				// Handles whose index is not a GRAB_HANDLE_* value match no case in DrawDragFrame.
				DrawDragFrame(handle, index);
                HideGrabHandles();
			}
        }

        protected void PopupEventHandler(Object sender, System.EventArgs e)
        {
            // Keeps the check marks from the last choice except after Delete, so the menu shows
            // the last frame type used.
            if (_MenuItem.Delete != selMenuItemType)
            {
                ClearContextMenuChecks();
            }
            // Checks the item for the last chosen frame type, so the menu shows it when it opens.
            switch (selMenuItemType)
            {
                case _MenuItem.ImageTrueSize:
                    ContextMenu.MenuItems[(int)_MenuItem.ImageTrueSize].Checked = true;
                    break;
                case _MenuItem.ImageScaleToFit:
                    ContextMenu.MenuItems[(int)_MenuItem.ImageScaleToFit].Checked = true;
                    break;
                case _MenuItem.UserDefinedText:
                    ContextMenu.MenuItems[(int)_MenuItem.UserDefinedText].Checked = true;
                    break;
                case _MenuItem.Text:
                    MenuItem submenu = mnuContextMenu.MenuItems[(int)_MenuItem.Text];
                    // selSubmenuItemIndex is -1 until a text attribute has been chosen. It is only
                    // read after mnuItem_Click has set it.
                    submenu.MenuItems[selSubmenuItemIndex].Checked = true;
                    break;
            }
            if (!isSelected)
            {
                // Delete needs a selected frame. Clicking the background clears isSelected.
                ContextMenu.MenuItems[(int)_MenuItem.Delete].Enabled = false;
            }
            else
            {
                ContextMenu.MenuItems[(int)_MenuItem.Delete].Enabled = true;
            }
        }
        public void mnuItemScaleToFit_Click(object sender, System.EventArgs e)
        {
            // DrawNewFrame places the frame in the clicked cell, or swaps the type of a
            // right-clicked frame.
            DrawNewFrame(_MenuItem.ImageScaleToFit, (MenuItem)sender);
            DrawGrabHandles();
            // Remembered so that a later MouseDown after the menu closed without a choice can
            // repeat this type.
            selMenuItemType = _MenuItem.ImageScaleToFit;
            wasPoppedUp = false;
        }
        public void mnuItemTrueSize_Click(object sender, System.EventArgs e)
        {
            DrawNewFrame(_MenuItem.ImageTrueSize, (MenuItem)sender);
            DrawGrabHandles();
            selMenuItemType = _MenuItem.ImageTrueSize;
            selMenuItem = (MenuItem)sender;
            wasPoppedUp = false;
        }
        public void mnuItemUserDefinedText_Click(object sender, System.EventArgs e)
        {
            DrawNewFrame(_MenuItem.UserDefinedText, (MenuItem)sender);
            DrawGrabHandles();
            selMenuItemType = _MenuItem.UserDefinedText;
            selMenuItem = (MenuItem)sender;
            wasPoppedUp = false;
        }
        public void mnuItem_Click(object sender, System.EventArgs e)
        {
            DrawNewFrame(_MenuItem.Text, (MenuItem)sender);
            DrawGrabHandles();
            // The item's position in the Text submenu, which PopupEventHandler uses to check it
            // again.
            selSubmenuItemIndex = ((MenuItem)sender).Index;
            selMenuItemType = _MenuItem.Text;
            selMenuItem = (MenuItem)sender;
            wasPoppedUp = false;
        }
        public void mnuItemDelete_Click(object sender, System.EventArgs e)
        {
            DeleteFrame();
            // Cleared so that the next menu choice makes a fresh frame and does not replace one.
            changeFrameType = false;
            selMenuItemType = _MenuItem.Delete;
            selMenuItem = (MenuItem)sender;
            wasPoppedUp = false;
        }

        private void btnNew_Click(object sender, System.EventArgs e)
        {
            // Index -1 makes the template handler return at once. The grid keeps its last paper,
            // orientation and matrix until the combos change.
            cmbTemplateNames.SelectedIndex = -1;
            ClearGrid();
            SetMode(Mode.New);
        }
        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            // Edit and Copy need a template to work from.
            if (templates.Count > 0)
            {
                SetMode(Mode.Edit);
            }
        }
        private void btnCopy_Click(object sender, System.EventArgs e)
        {
            if (templates.Count > 0)
            {
                SetMode(Mode.Copy);
            }
        }
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (templates.Count > 0)
            {
                GenericDialog.GenericDialogResult result;
                // The delete runs only after the user answers Yes.
                result = GenericDialog.Show(ParentForm, LR.GetString("LR_DELETE_LAYOUT_QUESTION")
                    , "", GenericDialog.GenericDialogButtons.YesNo, MessageBoxIcon.Exclamation);
                if (GenericDialog.GenericDialogResult.Yes == result)
                {
                    // The host sets RetVal from inside the event. The event must have a
                    // subscriber, or this throws.
                    OnDeleteTemplate(this, templateName);
                    if (retVal)
                    {
                        // The cache is changed only after the host reports that it deleted the
                        // record.
                        DeleteTemplateFromCache();
                        SetErrorProvider("");
                    }
                    else
                    {
                        SetErrorProvider(ZenlaDex.LanguageResources.LR.GetString("LR_TEMPLATE_DELETE_FAILED"));
                    }
                }
            }
        }
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // In Edit mode the name stays the loaded template's name, so the host updates the
            // stored record in place.
            if (Mode.New == mode || Mode.Copy == mode)
            {
                templateName = txtTemplateName.Text;
            }
            if (Mode.New == mode)
            {
                // Copy mode does not check for duplicate names. The host gets createNew=true and
                // deals with a clash.
                if (IsDuplicateName())
                {
                    templateName = "";
                    SetErrorProvider(ZenlaDex.LanguageResources.LR.GetString("LR_LAYOUT_ALREADY_EXISTS"));
                    return;
                }
            }
            BuildTemplateXML();
            bool createNew = false;
            if (Mode.New == mode || Mode.Copy == mode)
            {
                createNew = true;
            }
            // The host sets RetVal while it handles this event.
            OnSaveTemplate(this, templateName, doc.OuterXml, createNew); 
            if (retVal)
            {
                // Edit rewrites the cached XML in place. New and Copy add a new cache entry under
                // the new name.
                if (Mode.Edit == mode)
                {
                    UpdateTemplateToCache();
                }
                else
                {
                    InsertTemplateToCache();
                }
                SetMode(Mode.Preview);
            }
            else
            {
                SetErrorProvider(ZenlaDex.LanguageResources.LR.GetString("LR_TEMPLATE_SAVE_FAILED"));
            }
        }
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            bool status = true;
            if (Mode.Edit == mode)
            {
                // Edit always begins from a selected template, so the selected index is valid
                // here.
                XMLComboBoxItem item = (XMLComboBoxItem)templates[cmbTemplateNames.SelectedIndex];
                string selectedTemplateXML = item.XMLString;

                GuiUtilities.FreezePainting(this, true);
                ClearGrid();
                status = LoadTemplateXML(selectedTemplateXML);
                GuiUtilities.FreezePainting(this, false);
            }
            else
            {
                // New and Copy go back to the first template in the sorted list.
                if (0 < cmbTemplateNames.Items.Count)
                {
                    // Setting the index may already load the template through its handler. The
                    // explicit load below rebuilds it from the stored XML either way.
                    cmbTemplateNames.SelectedIndex = 0;
                    XMLComboBoxItem item = (XMLComboBoxItem)templates[0];
                    templateName = item.DatabaseValue;
                    string selectedTemplateXML = item.XMLString;
                    
                    GuiUtilities.FreezePainting(this, true);
                    ClearGrid();
                    status = LoadTemplateXML(selectedTemplateXML);
                    GuiUtilities.FreezePainting(this, false);
                }
            }
            // On a failed load the mode is kept and the error provider shows the message from
            // LoadTemplateXML.
            if (status)
            {
                SetMode(Mode.Preview);
            }
        }

        private void cmbTemplateNames_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (-1 == cmbTemplateNames.SelectedIndex)
            {
                return;
            }
            // Safe to index because templates and the combo share the same sorted order.
            XMLComboBoxItem item = (XMLComboBoxItem)templates[cmbTemplateNames.SelectedIndex];
            string newTemplateName = item.DatabaseValue;
            string selectedTemplateXML = item.XMLString;
            if (item.DatabaseValue.Length == 0) 
            {
                return;
            }
            // Reselecting the same template skips reloading it.
            if (templateName == newTemplateName)
            {
                return;
            }
            templateName = newTemplateName;
            GuiUtilities.FreezePainting(this, true);
            ClearGrid();
            // Preview is set only when the load succeeds. Otherwise the error provider keeps the
            // load message.
            if (LoadTemplateXML(selectedTemplateXML)) {
                SetMode(Mode.Preview);
            }
            GuiUtilities.FreezePainting(this, false);
        }
        private void cmbPageSizes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (-1 == cmbPageSizes.SelectedIndex)
            {
                return;
            }
            ComboBoxItem item = (ComboBoxItem)pageSizes[cmbPageSizes.SelectedIndex];
            string newDatabaseValue = item.DatabaseValue;
            // Only a film size that parses changes the current paper. A parse failure leaves the
            // grid as it was.
            if (ConfigAreaHelper.ParseFilmSize(newDatabaseValue, ref paperWidth, ref paperHeight, ref paperName, false))
            {
                if (!isChangingComboSelection) 
                {
                    GuiUtilities.FreezePainting(this, true);
                }
                // The frames are cleared because the cell size changes with the paper shape.
                ClearGrid();
                using (Graphics g = Graphics.FromHwnd(this.Handle))
                {
                    DrawGrid(g);
                }
                if (!isChangingComboSelection)
                {
                    GuiUtilities.FreezePainting(this, false);
                }
            }
        }
        private void cmbOrientations_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (-1 == cmbOrientations.SelectedIndex)
            {
                return;
            }
            ComboBoxItem item = (ComboBoxItem)orientations[cmbOrientations.SelectedIndex];
            // The database value, for example PORTRAIT, is what DrawGrid and BuildTemplateXML use.
            orientation = item.DatabaseValue;
            if (string.Compare(orientation, "PORTRAIT", true
                , CultureInfo.InvariantCulture) == 0)
            {
                // The match ignores case. Anything other than portrait gets the landscape list.
                UpdateMatrixSizes(portraitMatrixSizes);
            }
            else
            {
                UpdateMatrixSizes(landscapeMatrixSizes);
            }
            if (!isChangingComboSelection) 
            {
                GuiUtilities.FreezePainting(this, true);
            }
            ClearGrid();
            using (Graphics g = Graphics.FromHwnd(this.Handle))
            {
                DrawGrid(g);
            }
            if (!isChangingComboSelection)
            {
                GuiUtilities.FreezePainting(this, false);
            }
        }
        private void cmbMatrixSizes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (-1 == cmbMatrixSizes.SelectedIndex)
            {
                return;
            }
            ComboBoxItem item = (ComboBoxItem)matrixSizes[cmbMatrixSizes.SelectedIndex];
            string newDatabaseValue = item.DatabaseValue;
            // Example: "5x8" gives 5 columns and 8 rows.
            string[] sizes = newDatabaseValue.Split(new char[] { 'x' });
            matrix_x_value = Convert.ToInt32(sizes[0]);
            matrix_y_value = Convert.ToInt32(sizes[1]);
            if (!isChangingComboSelection) 
            {
                GuiUtilities.FreezePainting(this, true);
            }
            ClearGrid();
            // Disposed in finally, the same as a using block.
            Graphics g = Graphics.FromHwnd(this.Handle);
            try
            {
                DrawGrid(g);
            }
            finally
            {
                if (g != null)
                    ((IDisposable)g).Dispose();
            }
            if (!isChangingComboSelection)
            {
                GuiUtilities.FreezePainting(this, false);
            }
        }

        /// <summary>
        /// Save follows the name box text only, so the button turns off while the box is empty.
        /// </summary>
        private void txtTemplateName_TextChanged(object sender, EventArgs e)
        {
            // An empty name cannot be saved.
            btnSave.Enabled = (txtTemplateName.Text.Length > 0);
        }
    }
}

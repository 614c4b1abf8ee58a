/*
 * Provides a print-layout editor. A template chosen from configuration data is drawn as a grid of
 * picture frames, and the user drops or pastes images and text values into those frames. The
 * result is turned into print-job XML for DICOM film printing or a Windows paper printout.
 * Configuration comes in through Node and ConfigData before Initialize, which fills the template
 * list and selects the first entry; that selection loads the template, the matching printers and
 * their presets through the combo handlers. Host work is done through events raised synchronously,
 * and the handlers answer by setting properties such as TextValuesRelpyNode, ReportText,
 * PrintPreviewImage, PaperPrintPreviewImage and PrintOK, which the raising method reads right
 * after. Each frame keeps its own state in a PictureBoxTagData tag, while study text values live
 * in shared hashtables keyed by accession number, with a one-study clipboard for cut, copy and
 * paste.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.Text;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.CompositeLayoutChooser
{
	/// <summary>
	/// The geometry of the current template (grid rectangle, cell size, matrix, paper size and
	/// orientation) is kept in fields, so that drawing, frame placement, preview pixel spacing and
	/// print XML all derive from the same values.
	/// </summary>
	public class CompositeLayoutChooserView: BaseComponentView
	{
		#region Private constants

		/// <summary>
		/// Spacing in pixels between the form edge and the controls. DrawGrid also adds it to the
		/// grid size for the border rectangle; that is twice GRID_BORDER_WIDTH, so the border shows
		/// 5 pixels on every side.
		/// </summary>
		private const int	MARGIN =																		10;
		private const int	GRID_BORDER_WIDTH =																5;
		private const int	A4_PAPER_WIDTH =															  827;	// 8.27 inches (210mm) x 100
		private const int	A4_PAPER_HEIGHT =															 1169;	// 11.69 inches (297mm) x 100
		/// <summary>
		/// Converts whole-inch template paper sizes and measured paper-print page sizes to
		/// millimetres; for example a 10-inch height becomes (int)254.0 = 254 mm.
		/// </summary>
		private const double	INCHES_TO_MM =															 25.4;	// 1 inches = 25.4 mm
		/// <summary>
		/// Indices into the configData array: the TEMPLATES entry supplies the layout templates and
		/// the TEXT_ATTRIBUTES entry the text attribute display names. Initialize checks each entry
		/// for null separately.
		/// </summary>
		private const int	TEMPLATES =																	 0;
		private const int	TEXT_ATTRIBUTES =															 1;
		/// <summary>
		/// Values passed as the visible argument of OnSetWysiwygMarker. MARK is sent when an image
		/// is placed in a frame, and UN_MARK when the last frame showing that image is cleared.
		/// </summary>
		private const int	MARK =																		 1;
		private const int	UN_MARK =																	 0;
		/// <summary>
		/// Suffixes tested on text attribute names in CreateTextValueHashTable. Names ending in
		/// UTF8 are read from the study cache's column data, and names ending in SB_UTF8 also have
		/// carets replaced by commas.
		/// </summary>
		private const string UTF8 =															  "utf8";	
		private const string SB_UTF8 =														 "sb_utf8";

		private static readonly ILog Log = LogManager.GetLogger("ZenlaDex.CompositeLayoutChooser.CompositeLayoutChooserView");

		/// <summary>
		/// Chooses which preview pixel spacing GetPreviewPixelSpacing returns: width-based for X,
		/// height-based for Y.
		/// </summary>
		enum Axis
		{
			X,
			Y
		}

		/// <summary>
		/// Orientation strings from templates and printers are checked with Enum.IsDefined before
		/// parsing, so only these exact member names are accepted. NONE is also the value left in
		/// place when a printer orientation cannot be parsed.
		/// </summary>
		public enum OrientationEnum
		{
			LANDSCAPE = 0,
			PORTRAIT = 1,
			NONE = 2
		}
		#endregion

		# region Public delegates


		public delegate bool InitializeDelegate();

		public delegate void SetNodeDelegate( XmlNode theNode );

		public delegate void SetErrorMsgDelegate( string theErrorMsg );

		public delegate void SetConfigDataDelegate(WYSIWYGConfigData[] configData);
		
		#endregion

		#region Public events

		/*
		* Closes the view.
		*/
		public event OnClose								OnCloseEvent;
		public delegate void OnClose(						object sender);

		/*
		* Displays the text values for each series in the study. 
		*/
		public event OnGetTextElementValuesEventHandler		OnGetTextElementValues;
		/// <summary>
		/// Raised with a GET_TEXT_VALUES_REQUEST document built by BuildTextValuesRequest.
		/// LoadDropDataXML reads the answer from textValuesRelpyNode right afterwards, so a handler
		/// replies by setting TextValuesRelpyNode.
		/// </summary>
		public delegate void OnGetTextElementValuesEventHandler(
															object sender,
															string XmlTextElementRequestDoc);

		/// <summary>
		/// Raised synchronously with the print-job XML. For a dicom job, btnPrintPreview_Click then
		/// reads printPreviewImage; for a paper job, pd_PrintPage reads paperPrintPreviewImage. The
		/// handler therefore returns the rendered image through PrintPreviewImage or
		/// PaperPrintPreviewImage.
		/// </summary>
		public event OnPrintPreviewEventHandler				OnPrintPreview;
		public delegate void OnPrintPreviewEventHandler(	object	sender,
															Int64	printer_ae_ref,
															Int64	preset_ref,
															string	XmlPreviewDoc,
															PrintJobType thePrintJobType);

		/// <summary>
		/// DoDicomPrint reads printOK immediately after raising this event, so the handler reports
		/// the outcome by setting PrintOK.
		/// </summary>
		public event OnPrintEventHandler					OnPrintEvent;
		public delegate void OnPrintEventHandler(			object	sender,
															Int64	printer_ae_ref,
															Int64	preset_ref,
															string	XmlPreviewDoc,
															string	calibrationUnit,
															DefaultModalityERMFSetting[] settings);

		/// <summary>
		/// Carries a SOP instance UID and MARK or UN_MARK. UN_MARK is raised only when
		/// CanRemoveMarker finds the image in at most one frame.
		/// </summary>
		public event OnSetWysiwygMarkerHandler				OnSetWysiwygMarker;
		public delegate void OnSetWysiwygMarkerHandler(		object	sender,
															string	sop_instance_uid,
															int		visible);
		
		public event OnResetWysiwygMarkersHandler			OnResetWysiwygMarkers;
		public delegate void OnResetWysiwygMarkersHandler(	object	sender);

		/// <summary>
		/// CreateTextValueHashTable reads reportText and format after raising this event, so the
		/// handler supplies the report by setting ReportText and Format.
		/// </summary>
		public event OnGetReportTextEventHandler			OnGetReportText;	
		public delegate void OnGetReportTextEventHandler( object sender, string studyUID); 

		/// <summary>
		/// Raised with one AuditStudies entry per filled image frame. This happens when the preview
		/// dialog asks for an audit, or after a paper page has been drawn.
		/// </summary>
		public event OnAuditEventHandler					OnAudit;	
		public delegate void OnAuditEventHandler( object sender, AuditStudies[] auditStudies, AuditPrintType auditPrintType); 
		#endregion

		#region local member variables

		private System.ComponentModel.Container components = null;
		private Label		lblTemplateName;
		private Label		lblPrinter;
		private Label		lblPreset;
		private Label		lblTemplateFilmsize;
		private CheckBox	chkShowTextHeaders;
		private CheckBox	chkUseWhiteBackground;
		private CheckBox	chkIncPageNumber;
		/// <summary>
		/// True while the checkbox differs from the stored preference; the IncludePageNumberSticky
		/// setter writes only while this is true.
		/// </summary>
		private bool		chkIncPageNumberDirty;
		private ComboBox	cmbTemplateNames;
		private ComboBox	cmbPrinters;
		private ComboBox	cmbPresets;
		private Button		btnPrintPreview;
		private Button		btnPrint;
		private Button		btnPaperPrint;
		private Button		btnReset;
		private Button		btnClose;
		
		/// <summary>
		/// Parallel to cmbTemplateNames, cmbPrinters and cmbPresets: item i of each list is the
		/// object behind combo index i. Every populate method therefore clears and refills a combo
		/// and its list together.
		/// </summary>
		private ArrayList	templates;
		private ArrayList	printers;
		private ArrayList	presets;
		private string		errorMsg = "";

		/// <summary>
		/// Supplied through ConfigData or SetConfigData before Initialize, and indexed by TEMPLATES
		/// and TEXT_ATTRIBUTES.
		/// </summary>
		private WYSIWYGConfigData[] configData;
		/// <summary>
		/// Printer configuration XML with a SUCCESS element and PRINTERS/PRINTER/PRESETS/PRESET
		/// subtrees. It must be set before Initialize, which reads SUCCESS from it directly.
		/// </summary>
		private XmlNode		node;
		private string		templateName = "";
		/// <summary>
		/// The paper_name of the selected template, compared with the FILM_SIZE database values of
		/// printer presets.
		/// </summary>
		private string		filmSize = "";
		private OrientationEnum orientation = OrientationEnum.PORTRAIT;
		/// <summary>
		/// Pixel size of one template cell, recomputed by each DrawGrid call and used to place
		/// frames.
		/// </summary>
		private int			cellWidth;
		private int			cellHeight;
		private Rectangle	grid = new Rectangle(0, 0, 0, 0);
		/// <summary>
		/// Template cell counts across and down, and paper size in whole inches; these defaults
		/// apply until LoadTemplateXML reads a template.
		/// </summary>
		private int			matrix_x_value = 5;
		private int			matrix_y_value = 8;
		private int			paperWidth = 8;
		private int			paperHeight = 10;
		/// <summary>
		/// Last mouse position inside the frame being roamed. Frame_MouseDown seeds it and
		/// RoamImage advances it on each move, so offsets change only by the delta.
		/// </summary>
		private Point		mousePos = new Point(0, 0);
		/// <summary>
		/// The parsed template; BuildXml copies its root's inner XML into every print job.
		/// </summary>
		private XmlDocument layoutDoc;
		/// <summary>
		/// The frames created for the current template, kept so DisposeToolTips can dispose them
		/// when another template is loaded.
		/// </summary>
		private Control []	templateElements;
		private ArrayList	toolTips;
		/// <summary>
		/// Rebuilt by BuildXml and read by the print, preview and paper-print paths right after it
		/// is built.
		/// </summary>
		private XmlDocument	printJobDoc;
		private Label		lblMsg;
		private Bitmap		printPreviewImage;
		private Bitmap		paperPrintPreviewImage;
		private PrintDocument	printDoc;
		private PrintDialog		printDlg;
		/// <summary>
		/// Page size in inches measured during the last paper-print page; BuildXml(true) writes
		/// these values into the template copy.
		/// </summary>
		private double			paperWidthPaperPrint = 8.0;
		private double			paperHeightPaperPrint = 10.0;
		private bool			printOK = false;
		private Int64			printer_ae_ref;
		private Int64			preset_ref;
		/// <summary>
		/// Set when a paper print is started from the preview dialog, so BuildXml takes the
		/// white-background choice from useWhiteBackgroundPaperPrint instead of the checkbox;
		/// btnPaperPrint_Click clears it.
		/// </summary>
		private bool			overridenByPrintPreview = false;
		private bool			useWhiteBackgroundPaperPrint = false;

		/// <summary>
		/// Filled by pd_PrintPage: only the pair for the paper-print orientation is non-zero.
		/// BuildXml(true) sends both pairs.
		/// </summary>
		private int				paper_portrait_printable_width_mm = 0;
		private int				paper_portrait_printable_height_mm = 0;
		private int			    paper_landscape_printable_width_mm = 0;
		private int				paper_landscape_printable_height_mm = 0;
		/// <summary>
		/// Printable page size in screen pixels computed by pd_PrintPage, sent as dest_width_pixels
		/// and dest_height_pixels.
		/// </summary>
		private int				pixelsWidth = 0;
		private int				pixelsHeight = 0;
		private OrientationEnum	paperPrintOrientation;
		
		private ContextMenu		imageContextMenu;
		/// <summary>
		/// The frame last pressed with the mouse; the context menus and their click handlers act on
		/// it.
		/// </summary>
		private PictureBox		selFrame;
		/// <summary>
		/// Full-size image of the last cut or copied frame, which is replayed through DoDragDrop on
		/// paste together with copiedXmlData.
		/// </summary>
		private Bitmap			copiedImage;

		private ContextMenu		textContextMenu;

		private ContextMenu		userDefinedTextContextMenu;
		private ArrayList		submenuItems;
		private XmlNode			textValuesRelpyNode;
		/// <summary>
		/// Maps a study UID to its accession number. The next four tables are keyed by accession
		/// number and hold values by attribute name, values by submenu name, patient names, and the
		/// attribute-to-display-name map.
		/// </summary>
		private Hashtable		studyUIDs;
		private Hashtable		textElementValuesByAttributeName;
		private Hashtable		textElementValuesBySubmenuItemName;
		private Hashtable		patientNames;
		private Hashtable		attributeNameToSubmenuItemName;
		private string			copiedXmlData = "";

		/// <summary>
		/// Snapshot of one study's entries from the four live tables, taken on cut or copy and
		/// merged back on paste.
		/// </summary>
		private Hashtable		studyUIDsClipboard;
		private Hashtable		textElementValuesByAttributeNameClipboard;
		private Hashtable		textElementValuesBySubmenuItemNameClipboard;
		private Hashtable		patientNamesClipboard;

		private ReportBodyFormat	format = 0;

		private readonly int SCREEN_INDEX = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		private string			reportTextID = "";
		private string			reportText = "";
		/// <summary>
		/// -1 means no user-defined text submenu item has been chosen yet; otherwise this is the
		/// index checked when that menu pops up.
		/// </summary>
		private int				selSubmenuItemIndex = -1;
		private string			selAccessionNum = "";
		/// <summary>
		/// Computes scaled crops and roam translations. It is set through ThumbnailTransform and is
		/// needed before any magnified or true-size image is dropped.
		/// </summary>
		private IThumbnailAffineTransform thumbnailTransform;

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public CompositeLayoutChooserView()
		{
			// The controls are built disabled; Initialize enables them once the printer
			// configuration reports success.
			Init();
			EnableForm(false);
		}

		/// <summary>
		/// Overridden to free unmanaged resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

				/// <summary>
		/// Initializes the visual aspect of the chooser view.
		/// </summary>
		private void Init()
		{
			this.Font = GuiFonts.NormalRegular( SCREEN_INDEX );
			this.chkIncPageNumberDirty = false;

			this.cmbTemplateNames = new ComboBox();
			this.cmbPrinters = new ComboBox();
			this.cmbPresets = new ComboBox();

			this.chkShowTextHeaders = new CheckBox();
			this.chkUseWhiteBackground = new CheckBox();
			this.chkIncPageNumber = new CheckBox();

			this.lblTemplateName = new Label();
			this.lblPrinter = new Label();
			this.lblPreset = new Label();
			this.lblTemplateFilmsize = new Label();

			this.btnPrintPreview = new Button();
			this.btnPrint = new Button();
			this.btnPaperPrint = new Button();
			this.btnReset = new Button();
			this.btnClose = new Button();

			SuspendLayout();
			
			this.chkShowTextHeaders.Name = "chkShowTextHeaders";
			this.chkShowTextHeaders.Text = LR.GetString("LR_PRINT_TEMPLATE_SHOW_TEXT_HEADERS");
			this.chkShowTextHeaders.ForeColor = GuiColors.TextareaText;
			this.chkShowTextHeaders.BackColor = System.Drawing.Color.Transparent;
			this.chkShowTextHeaders.TabIndex = 0;
			this.chkShowTextHeaders.AutoSize = true;
			this.chkShowTextHeaders.Click += new System.EventHandler(this.chkShowTextHeaders_Click);
			
			this.chkUseWhiteBackground.Name = "chkUseWhiteBackground";
			this.chkUseWhiteBackground.Text = LR.GetString("LR_PRINT_CHOOSER_USE_WHITE_BACKGROUND");
			this.chkUseWhiteBackground.ForeColor = GuiColors.TextareaText;
			this.chkUseWhiteBackground.BackColor = System.Drawing.Color.Transparent;
			this.chkUseWhiteBackground.TabIndex = 1;
			this.chkUseWhiteBackground.AutoSize = true;
			this.chkUseWhiteBackground.Checked = true;
			
			this.chkIncPageNumber.Name = "chkIncPageNumber";
			this.chkIncPageNumber.Text = LR.GetString("LR_INCLUDE_PAGE_NUMBER");
			this.chkIncPageNumber.ForeColor = GuiColors.TextareaText;
			this.chkIncPageNumber.BackColor = System.Drawing.Color.Transparent;
			this.chkIncPageNumber.TabIndex = 2;
			this.chkIncPageNumber.AutoSize = true;
			// Checked is set from the preference before the CheckedChanged handler is attached, so
			// loading the stored value does not mark the checkbox dirty.
			this.chkIncPageNumber.Checked = this.IncludePageNumberSticky;
			this.chkIncPageNumber.CheckedChanged += new System.EventHandler(this.chkIncPageNumber_CheckedChanged);

			this.lblTemplateName.AutoSize = true;
			this.lblTemplateName.ForeColor = GuiColors.TextareaText;
			this.lblTemplateName.BackColor = System.Drawing.Color.Transparent;
			this.lblTemplateName.Name = "lblTemplateName";
			this.lblTemplateName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblTemplateName.Text = LR.GetString("LR_LAYOUT");

			this.cmbTemplateNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTemplateNames.Name = "cmbTemplateNames";
			this.cmbTemplateNames.TabIndex = 2;
			this.cmbTemplateNames.SelectedIndexChanged += new System.EventHandler(this.cmbTemplateNames_SelectedIndexChanged);

			this.lblTemplateFilmsize.AutoSize = true;
			this.lblTemplateFilmsize.ForeColor = GuiColors.TextareaText;
			this.lblTemplateFilmsize.BackColor = System.Drawing.Color.Transparent;
			this.lblTemplateFilmsize.Name = "lblTemplateFilmsize";
			this.lblTemplateFilmsize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			this.lblPrinter.AutoSize = true;
			this.lblPrinter.ForeColor = GuiColors.TextareaText;
			this.lblPrinter.BackColor = System.Drawing.Color.Transparent;
			this.lblPrinter.Name = "lblPrinter";
			this.lblPrinter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPrinter.Text = LR.GetString("LR_PRINTER");

			this.cmbPrinters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPrinters.Name = "cmbPrinters";
			this.cmbPrinters.TabIndex = 3;
			this.cmbPrinters.SelectedIndexChanged += new System.EventHandler(this.cmbPrinters_SelectedIndexChanged);

			this.lblPreset.AutoSize = true;
			this.lblPreset.ForeColor = GuiColors.TextareaText;
			this.lblPreset.BackColor = System.Drawing.Color.Transparent;
			this.lblPreset.Name = "lblPreset";
			this.lblPreset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPreset.Text = LR.GetString("LR_PRESET");

			this.cmbPresets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPresets.Name = "cmbPrinters";
			this.cmbPresets.TabIndex = 4;
			this.cmbPresets.SelectedIndexChanged += new System.EventHandler(this.cmbPresets_SelectedIndexChanged);

			this.btnPrintPreview.Name = "btnPrintPreview";
			this.btnPrintPreview.ForeColor = GuiColors.TextareaText;
			this.btnPrintPreview.BackColor = GuiColors.ButtonBackColor;
			this.btnPrintPreview.TabIndex = 5;
			this.btnPrintPreview.Text = LR.GetString("LR_PRINT_PREVIEW");
			this.btnPrintPreview.Click += new System.EventHandler(this.btnPrintPreview_Click);

			this.btnPrint.Name = "btnPrint";
			this.btnPrint.ForeColor = GuiColors.TextareaText;
			this.btnPrint.BackColor = GuiColors.ButtonBackColor;
			this.btnPrint.TabIndex = 6;
			this.btnPrint.Text = LR.GetString("LR_PRINT");
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);

			this.btnPaperPrint.Name = "btnPaperPrint";
			this.btnPaperPrint.ForeColor = GuiColors.TextareaText;
			this.btnPaperPrint.BackColor = GuiColors.ButtonBackColor;
			this.btnPaperPrint.TabIndex = 7;
			this.btnPaperPrint.Text = LR.GetString("LR_PAPER_PRINT");
			this.btnPaperPrint.Click +=new EventHandler(btnPaperPrint_Click);

			this.btnReset.Name = "btnReset";
			this.btnReset.ForeColor = GuiColors.TextareaText;
			this.btnReset.BackColor = GuiColors.ButtonBackColor;
			this.btnReset.TabIndex = 8;
			this.btnReset.Text = LR.GetString("LR_RESET");
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);

			this.btnClose.Name = "btnClose";
			this.btnClose.ForeColor = GuiColors.TextareaText;
			this.btnClose.BackColor = GuiColors.ButtonBackColor;
			this.btnClose.TabIndex = 9;
			this.btnClose.Text = LR.GetString("LR_CLOSE");
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

			this.lblMsg = new Label();
			this.lblMsg.Size = new Size(0,0);
			this.lblMsg.Location = new Point(0, 0);
			this.lblMsg.Text = "";
			this.lblMsg.BackColor = Color.Transparent;
			this.lblMsg.ForeColor = Color.WhiteSmoke;
			this.lblMsg.TextAlign = ContentAlignment.MiddleCenter;
			this.lblMsg.ForeColor = Color.WhiteSmoke;
			this.lblMsg.MouseMove += new MouseEventHandler(lblMsg_MouseMove);
			this.lblMsg.MouseDown += new MouseEventHandler(lblMsg_MouseDown);


			this.Text = LR.GetString("LR_COMPOSITE_LAYOUT_CHOOSER");
			this.BackColor = GuiColors.PopupDialogBackColor;
			this.Controls.Add(chkShowTextHeaders);
			this.Controls.Add(chkUseWhiteBackground);
			this.Controls.Add(chkIncPageNumber);
			this.Controls.Add(lblTemplateName);
			this.Controls.Add(cmbTemplateNames);
			this.Controls.Add(lblTemplateFilmsize);
			this.Controls.Add(lblPrinter);
			this.Controls.Add(cmbPrinters);
			this.Controls.Add(lblPreset);
			this.Controls.Add(cmbPresets);
			this.Controls.Add(btnPrintPreview);
			this.Controls.Add(btnPrint);
			this.Controls.Add(btnPaperPrint);
			this.Controls.Add(btnReset);
			this.Controls.Add(btnClose);
			this.Controls.Add(lblMsg);
			this.Name = "CompositeLayoutChooserView";
			this.Paint += new PaintEventHandler(CompositeLayoutChooserView_Paint);
			this.Layout += new LayoutEventHandler(CompositeLayoutChooserView_Layout);
			
			// Starting size; the Layout handler widens the form and its parent if the button row
			// needs more room.
			this.Width = 450;
			this.Height = 700;

			GuiUtilities.SizeButton(this, btnClose);
			GuiUtilities.SizeButton(this, btnReset);
			GuiUtilities.SizeButton(this, btnPaperPrint);
			GuiUtilities.SizeButton(this, btnPrint);
			GuiUtilities.SizeButton(this, btnPrintPreview);

			// Each combo spans the form width minus 20 pixels, which leaves MARGIN on both sides.
			this.cmbPresets.Width = (this.Width - 20);
			this.cmbPrinters.Width = (this.Width - 20);
			this.cmbTemplateNames.Width = (this.Width - 20);
			
			// Users without the paper-print right never see that button; HideEditButton moves
			// Print Preview into its slot.
			if(!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.PRINT.PAPER_PRINT"))
			{
				HideEditButton(btnPaperPrint);
			}
			
			ResumeLayout(false);
		}

		private void CompositeLayoutChooserView_Layout(object sender, LayoutEventArgs e)
		{
			this.SuspendLayout();

			// get the minimum width needed to show all the buttons
			int width = MARGIN + btnClose.Width + 5 + btnReset.Width + 5 + btnPaperPrint.Width + 5 + btnPrint.Width + 5 + btnPrintPreview.Width + MARGIN;
			
			// The button row needs MARGIN at both ends plus four 5-pixel gaps. With five 75-pixel
			// buttons that is 10 + 375 + 20 + 10 = 415, which fits inside the initial 450 width.
			if(width>this.Width)
			{
				this.Width = width;
				this.Parent.Width = this.Width;
			}

			// Buttons are placed right to left along the bottom edge, starting from btnClose, each
			// 5 pixels left of the previous one.
			this.btnClose.Left = this.Width - this.btnClose.Width - MARGIN;
			this.btnClose.Top = this.Height - this.btnClose.Height - MARGIN;
			this.btnReset.Left = this.btnClose.Left - this.btnReset.Width - 5;
			this.btnReset.Top = this.btnClose.Top;
			this.btnPaperPrint.Left = this.btnReset.Left - this.btnPaperPrint.Width - 5;
			this.btnPaperPrint.Top = this.btnClose.Top;
			this.btnPrint.Left = this.btnPaperPrint.Left - this.btnPrint.Width - 5;
			this.btnPrint.Top = this.btnClose.Top;
			this.btnPrintPreview.Left = this.btnPrint.Left - this.btnPrintPreview.Width - 5;
			this.btnPrintPreview.Top = this.btnClose.Top;

			// The remaining controls are stacked upward from the button row, each placed above the
			// one before, so chkShowTextHeaders ends up topmost. DrawGrid uses its Top as the
			// lower limit for the grid.
			this.cmbPresets.Left = MARGIN;
			this.cmbPresets.Top = this.btnPrintPreview.Top - MARGIN - this.cmbPresets.Height;
			this.lblPreset.Left = MARGIN;
			this.lblPreset.Top = this.cmbPresets.Top - this.lblPreset.Height;

			this.cmbPrinters.Left = MARGIN;
			this.cmbPrinters.Top = this.lblPreset.Top - 5 - this.cmbPrinters.Height;
			this.lblPrinter.Left = MARGIN;
			this.lblPrinter.Top = this.cmbPrinters.Top - this.lblPrinter.Height;
			this.lblTemplateFilmsize.Left = MARGIN;
			this.lblTemplateFilmsize.Top = this.lblPrinter.Top - this.lblTemplateFilmsize.Height;

			this.cmbTemplateNames.Left = MARGIN;
			this.cmbTemplateNames.Top = this.lblTemplateFilmsize.Top - this.cmbTemplateNames.Height;
			this.lblTemplateName.Left = MARGIN;
			this.lblTemplateName.Top = this.cmbTemplateNames.Top - this.lblTemplateName.Height;

			this.chkIncPageNumber.Left = MARGIN;
			this.chkIncPageNumber.Top = this.lblTemplateName.Top - this.chkIncPageNumber.Height;

			this.chkUseWhiteBackground.Left = MARGIN;
			this.chkUseWhiteBackground.Top = this.chkIncPageNumber.Top - this.chkUseWhiteBackground.Height;

			this.chkShowTextHeaders.Left = MARGIN;
			this.chkShowTextHeaders.Top = this.chkUseWhiteBackground.Top - this.chkShowTextHeaders.Height;
			
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Hides a button and moves Print Preview left into the gap. For btnPrint it takes
		/// btnPrint's slot, or btnPaperPrint's slot when paper print is also hidden; any other
		/// button is only hidden.
		/// </summary>
		private void HideEditButton( Button btn )
		{
			btn.Visible = false;

			switch(btn.Name)
			{
				case "btnPrint":
					if(this.btnPaperPrint.Visible)
					{
						this.btnPrintPreview.Left = this.btnPrint.Left;
					}
					else
					{
						this.btnPrintPreview.Left = this.btnPaperPrint.Left;
					}
					break;
				case "btnPaperPrint":
					this.btnPrintPreview.Left = this.btnPaperPrint.Left;
					break;
			}
		}

		/// <summary>
		/// Get property.
		/// Gets saved flag from user prefs indicating whether
		/// the user has chosen to include the page number in the print.
		/// </summary>
		private bool IncludePageNumberSticky
		{
			get
			{
				// Reads the stored flag. A missing or empty preference means false, and only text
				// equal to true.ToString() counts as true.
				XmlNode node = UserPreferences.Get("zenlaDex-PreferencesImpaxDisplayGeneral", "IncludePageNumberCompositeLayoutPrint", false);
				if(node == null || node.InnerText == null || node.InnerText.Length == 0)
					return false;
				return (0 == node.InnerText.CompareTo(true.ToString()));
			}
			set
			{
				// only save if the value has been changed by the user
				if(this.chkIncPageNumberDirty)
					UserPreferences.Set("zenlaDex-PreferencesImpaxDisplayGeneral", "IncludePageNumberCompositeLayoutPrint", value.ToString(), false);
			}
		}

		/// <summary>
		/// Switches every input and action button except Close, which stays usable.
		/// </summary>
		private void EnableForm(bool enable)
		{
			chkShowTextHeaders.Enabled = enable;
			chkUseWhiteBackground.Enabled = enable;
			chkIncPageNumber.Enabled = enable;
			cmbTemplateNames.Enabled = enable;
			cmbPrinters.Enabled = enable;
			cmbPresets.Enabled = enable;
			btnPrintPreview.Enabled = enable;
			btnPrint.Enabled = enable;
			btnPaperPrint.Enabled = enable;
			btnReset.Enabled = enable;
		}
		
		/// <summary>
		/// Enables the Print, Preview, Reset buttons if selected printer and atleast one image is present.
		/// </summary>
		private void EnableButtons()
		{
			// Print, Preview, Paper Print and Reset need both a selected printer entry and at
			// least one filled image frame.
			bool hasImages = HasImages("");
			bool enable = false;

			if(this.cmbPrinters.SelectedIndex!=-1)
			{
				if(hasImages)
				{
					enable = true;
				}
			}

			this.btnPrintPreview.Enabled = enable;
			this.btnPrint.Enabled = enable;
			this.btnPaperPrint.Enabled = enable;
			this.btnReset.Enabled = enable;
		}

		/// <summary>
		/// Populates the Template Names combobox list with values from
		/// the selected data object.
		/// </summary>
		private void PopulateTemplateNamesCombo()
		{
			// Each template becomes an XMLComboBoxItem holding its name and layout XML. Only the
			// display value goes into the combo, so the templates list keeps the XML at the same
			// index.
			this.cmbTemplateNames.Items.Clear();
			this.templates.Clear();

			for (int i = 0; i < this.configData[TEMPLATES].Templates.Count; i++) 
			{
				string name = this.configData[TEMPLATES].Templates[i].Name;
				string xmlString = this.configData[TEMPLATES].Templates[i].XMLString;
				XMLComboBoxItem   item = new XMLComboBoxItem(name, name, xmlString);
                this.cmbTemplateNames.Items.Add(item.DisplayValue);
				this.templates.Add(item);
			}		
		}

		/// <summary>
		/// Returns the localised orientation for the film-size label, or an empty string for NONE.
		/// </summary>
		private string FormatOrientation()
		{
			string displayName = "";
			if ( orientation == OrientationEnum.PORTRAIT )
			{
				displayName = LR.GetString("LR_PORTRAIT");
			}
			
			if ( orientation == OrientationEnum.LANDSCAPE )
			{
				displayName = LR.GetString("LR_LANDSCAPE");
			}
			return displayName;
		}

		/// <summary>
		/// Populates the Printers combobox list with values from
		/// the selected data object.
		/// </summary>
		private void PopulatePrintersCombo(OrientationEnum theOrientation, string theFilmSize)
		{
			this.cmbPrinters.Items.Clear();
			this.printers.Clear();
			bool filmSizeOriented = false;

			// A printer is listed when any of its presets offers the template orientation and film
			// size. filmSizeOriented is cleared for each printer, and the search of that printer's
			// presets stops at the first match.
			XmlNodeList printerNodeList =	node.SelectNodes( "PRINTERS/PRINTER" );

			for (int i = 0; i < printerNodeList.Count; i++) 
			{
				string name = printerNodeList[i].Attributes["name"].Value;
				string printer_ae_ref = printerNodeList[i].Attributes["printer_ae_ref"].Value;

				XmlNodeList presetNodeList =	printerNodeList[i].SelectNodes(	"PRESETS/PRESET" );
				filmSizeOriented = false;

				for (int j = 0; j < presetNodeList.Count && !filmSizeOriented; j++) 
				{
					XmlNodeList orientationNodeList =	presetNodeList[j].SelectNodes("PRESET_OPTIONS/ORIENTATIONS/ORIENTATION");
					for (int k = 0; k < orientationNodeList.Count && !filmSizeOriented; k++) 
					{
						OrientationEnum nodeOrientation = OrientationEnum.NONE;
						
						// Orientation text that is not an exact enum member name leaves
						// nodeOrientation at NONE.
						if (orientationNodeList[k].Attributes["database_value"].Value != null &&
							Enum.IsDefined(typeof(OrientationEnum), orientationNodeList[k].Attributes["database_value"].Value))
						{
							Log.Debug("PopulatePrintersCombo(): Orientation Node Value: " + orientationNodeList[k].Attributes["database_value"].Value);
							nodeOrientation = (OrientationEnum)Enum.Parse(typeof(OrientationEnum), orientationNodeList[k].Attributes["database_value"].Value, true);
						}
						
						if ( nodeOrientation == theOrientation )
						{
							XmlNodeList filmSizeNodeList =	orientationNodeList[k].SelectNodes("FILM_SIZES/FILM_SIZE");
							// Within the matching orientation, the film-size search stops at the
							// first equal database value, so a later non-matching size cannot
							// clear a match already found.
							for ( int m = 0; m < filmSizeNodeList.Count; m++ )
							{
								string filmSize = filmSizeNodeList[m].Attributes["database_value"].Value;
								if ( theFilmSize == filmSize )
								{
									filmSizeOriented = true;
									break;
								}
								else
								{
									filmSizeOriented = false;
								}
							}
						}
					}

				}
				if (filmSizeOriented)
				{
					printers.Add(new ComboBoxItem(name, printer_ae_ref));
				}
			}
			for (int i = 0; i < printers.Count; i++) 
			{
				ComboBoxItem   item = (ComboBoxItem)printers[i];
				this.cmbPrinters.Items.Add(item.DisplayValue);
			}

		    // After this point printers is never empty. When no printer matches, a disabled
		    // unavailable entry with reference "0" is added and selected, and the presets combo is
		    // disabled too.
		    if(printers.Count > 0)
			{
				cmbPrinters.Enabled = true;
				cmbPresets.Enabled = true;
			}
			else
			{
				printers.Add(new ComboBoxItem(LR.GetString("LR_UNAVAILABLE"), "0"));
				ComboBoxItem   item = (ComboBoxItem)printers[0];
				this.cmbPrinters.Items.Add(item.DisplayValue);
				cmbPrinters.SelectedIndex = 0;
				cmbPrinters.Enabled = false;
				cmbPresets.Enabled = false;
			}

		}

		/// <summary>
		/// Populates the Preset combobox list with values from
		/// the selected data object.
		/// </summary>
		private void PopulatePresetsCombo(string thePrinterRef)
		{
			// Scans every PRINTER child for the given printer_ae_ref and lists all presets of each
			// match, with preset_ref as the database value. An unknown reference leaves both the
			// combo and the list empty.
			this.cmbPresets.Items.Clear();
			this.presets.Clear();

			XmlNode printersNode =	node.SelectSingleNode("PRINTERS");
			if(printersNode.HasChildNodes)
			{
				for (int i = 0; i < printersNode.ChildNodes.Count; i++) 
				{
					XmlNode printerNode = printersNode.ChildNodes[i];

					string printer_ae_ref = printerNode.Attributes["printer_ae_ref"].Value;
				 
					if(printer_ae_ref == thePrinterRef)
					{
						XmlNode presetsNode = printerNode.SelectSingleNode("PRESETS");

						if(presetsNode.HasChildNodes)
						{
							for (int j = 0; j < presetsNode.ChildNodes.Count; j++) 
							{
								string presetName = presetsNode.ChildNodes[j].Attributes["name"].Value;
								string preset_ref = presetsNode.ChildNodes[j].Attributes["preset_ref"].Value;
								presets.Add(new ComboBoxItem(presetName, preset_ref));
							}
						}
					}
				}
			}

			for (int i = 0; i < presets.Count; i++) 
			{
				ComboBoxItem   item = (ComboBoxItem)presets[i];
				this.cmbPresets.Items.Add(item.DisplayValue);
			}
		}
		
		
		/// <summary>
		/// Gets the "printable area" in millimetres for the
		/// printer and preset and the paper film size. The printable
		/// area takes into account that the printer, it is doing its
		/// own margining.
		/// </summary>
		/// <param name="thePrinter_ae_ref"></param>
		/// <param name="thePreset_ref"></param>
		/// <param name="theFilmSize"></param>
		/// <param name="printable_width_mm"></param>
		/// <param name="printable_height_mm"></param>
		private void GetPrintableWidthHeight(	string thePrinter_ae_ref,
												string thePreset_ref,
												OrientationEnum theOrientation,
												string theFilmSize,
												ref int printable_width_mm,
												ref int printable_height_mm )
		{
			// The ref values are assigned only when printer, preset, orientation and film size all
			// match; otherwise they keep what the caller passed in. Every caller passes 0 and
			// treats 0 as no known printable area. If several film sizes match, the last one wins.
			XmlNodeList printerNodeList =	node.SelectNodes( "PRINTERS/PRINTER" );

			for (int i = 0; i < printerNodeList.Count; i++) 
			{
				string name = printerNodeList[i].Attributes["name"].Value;
				string printer_ae_ref = printerNodeList[i].Attributes["printer_ae_ref"].Value;

				if(printer_ae_ref == thePrinter_ae_ref)
				{
					XmlNodeList presetNodeList =	printerNodeList[i].SelectNodes(	"PRESETS/PRESET" );

					for (int j = 0; j < presetNodeList.Count; j++) 
					{
						string presetName = presetNodeList[j].Attributes["name"].Value;
						string preset_ref = presetNodeList[j].Attributes["preset_ref"].Value;
						if(preset_ref == thePreset_ref)
						{
							/*
							 * Get the printers printable width and height
							 * for the passed in orientation. Used to
							 * send the page setup xml to the printer.
							 */
							XmlNodeList orientationNodeList =	presetNodeList[j].SelectNodes(	"PRESET_OPTIONS/ORIENTATIONS/ORIENTATION" );
							for (int k = 0; k < orientationNodeList.Count; k++) 
							{
								OrientationEnum nodeOrientation = OrientationEnum.NONE;

								if (orientationNodeList[k].Attributes["database_value"].Value != null &&
									Enum.IsDefined(typeof(OrientationEnum), orientationNodeList[k].Attributes["database_value"].Value))
								{
									Log.Debug("GetPrintableWidthHeight(): Orientation Node Value: " + orientationNodeList[k].Attributes["database_value"].Value);
									nodeOrientation = (OrientationEnum)Enum.Parse(typeof(OrientationEnum), orientationNodeList[k].Attributes["database_value"].Value, true);
								}

								if ( nodeOrientation == theOrientation )
								{
									XmlNodeList printableWidthHeightNodeList = orientationNodeList[k].SelectNodes( "FILM_SIZES/FILM_SIZE" );
									for ( int l = 0; l < printableWidthHeightNodeList.Count; l++ )
									{
										string filmSize = printableWidthHeightNodeList[l].Attributes["database_value"].Value;
										if ( filmSize == theFilmSize )
										{
											// Printable area attributes are parsed with the
											// invariant culture, for example "203" gives 203 mm.
											printable_width_mm =	Convert.ToInt32(printableWidthHeightNodeList[l].Attributes["printable_area_width"].Value, 
																					NumberFormatInfo.InvariantInfo);
											printable_height_mm =	Convert.ToInt32(printableWidthHeightNodeList[l].Attributes["printable_area_height"].Value,
																					NumberFormatInfo.InvariantInfo);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the grid and removes the nodes.
		/// </summary>
		private void ClearGrid()
		{
			// remove all controls that are not the Label controls
			int count = 0;
			// Only template frames carry a Tag. The method relies on those frames being the last
			// controls in the collection, since LoadTemplateXML adds them with AddRange after the
			// fixed controls. Example: with 16 fixed controls and 6 frames, count is 6 and indices
			// 21 down to 16 are removed.
			foreach(Control c in this.Controls)
			{
				if(c.Tag!=null)
					{
						count++;
					}
			}
			for (int i = 0; i < count; i++) 
			{
				Controls.RemoveAt(Controls.Count - 1);
			}
		}

		/// <summary>
		/// Sets the associated grid dimension to the form.
		/// </summary>
		/// <param name="g"></param>
		private void DrawGrid(Graphics g)
		{
			// The grid may use 90% of the height above chkShowTextHeaders. Example: a Top of 400
			// gives 360; a portrait 8x10 template has ratio 0.8, so the grid is 288 wide by 360
			// high before cell rounding.
			int boundBottom = (int)(0.9 * this.chkShowTextHeaders.Top);
			double paperRatio = (double)paperWidth / (double)paperHeight;
			if( paperRatio == 1 )
			{
				// grid is square -> paper in a portrait format
				grid.Height = boundBottom;
				grid.Width = grid.Height;
			}
			else if ( orientation == OrientationEnum.PORTRAIT )
			{
				// paper in a portrait format
				grid.Height = boundBottom;
				grid.Width = (int)(paperRatio * boundBottom);
			}
			else if ( orientation == OrientationEnum.LANDSCAPE )
			{
				// paper in a landscape format
				grid.Width = boundBottom;
				grid.Height = (int)(paperRatio * boundBottom);
			}

			// The size is then trimmed to whole cells. With 5x8 cells, 288/5 = 57 and 360/8 = 45,
			// giving a 285 by 360 grid, so frames built from cellWidth and cellHeight tile it
			// exactly.
			cellWidth = grid.Width / this.matrix_x_value;
			cellHeight = grid.Height / this.matrix_y_value;
			grid.Width = this.matrix_x_value * cellWidth;
			grid.Height = this.matrix_y_value * cellHeight;

			// The grid is centred horizontally in the form and vertically in the area above
			// chkShowTextHeaders.
			grid.X = this.Width / 2 - grid.Width / 2;
			grid.Y = this.chkShowTextHeaders.Top / 2 - grid.Height / 2;

			// The border rectangle starts GRID_BORDER_WIDTH outside the grid and is MARGIN larger
			// in each direction.
			Rectangle borderRect = new Rectangle(0,0,0,0);
			borderRect.X = grid.Left - CompositeLayoutChooserView.GRID_BORDER_WIDTH;
			borderRect.Y = grid.Top - CompositeLayoutChooserView.GRID_BORDER_WIDTH;
			borderRect.Width = grid.Width + MARGIN;
			borderRect.Height = grid.Height + MARGIN;

			// The border is outlined and filled with the control colour. The grid is then
			// outlined, filled dark and outlined again, so its edge shows over the fill.
			using (Pen pen = new Pen(Color.Black, 1))
			{
				g.DrawRectangle(pen, borderRect);
				using (Brush br = new SolidBrush(Color.FromKnownColor(KnownColor.Control)))
				{
					g.FillRectangle(br, borderRect.Left, borderRect.Top, borderRect.Width, borderRect.Height);
				}
				g.DrawRectangle(pen, grid);
				using (Brush brush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlDark)))
				{
					g.FillRectangle(brush, grid.Left, grid.Top, grid.Width, grid.Height);
				}
				g.DrawRectangle(pen, grid);
			}
		}


		/// <summary>
		/// Loads an XML string of text elements and image elements, and creates
		/// PictureBoxes to represent these elements.
		/// </summary>
		/// <param name="theXMLString"></param>
		private void LoadTemplateXML(string theXMLString)
		{
			// Orientation is replaced only when the attribute is an exact enum member name; any
			// other value keeps the previous template's orientation.
			layoutDoc = new XmlDocument();
			layoutDoc.LoadXml(theXMLString);

			// get the root node
			XmlElement root = layoutDoc.DocumentElement;

			XmlNode layoutNode =	root.SelectSingleNode("TEMPLATE_ELEMENT");
			
			if ( layoutNode.Attributes["orientation"].Value != null &&
				Enum.IsDefined(typeof(OrientationEnum), layoutNode.Attributes["orientation"].Value) )
			{
				Log.Debug("LoadTemplateXML(): Orientation Value: " + layoutNode.Attributes["orientation"].Value);
				orientation = (OrientationEnum)Enum.Parse(typeof(OrientationEnum), layoutNode.Attributes["orientation"].Value, true);
			}

			// Matrix and paper sizes are parsed with the invariant culture; paper sizes are whole
			// inches.
			matrix_x_value =	Convert.ToInt32(layoutNode.Attributes["matrix_x_value"].Value,
												NumberFormatInfo.InvariantInfo);
			matrix_y_value =	Convert.ToInt32(layoutNode.Attributes["matrix_y_value"].Value,
												NumberFormatInfo.InvariantInfo);
			paperWidth =		Convert.ToInt32(layoutNode.Attributes["paper_width"].Value,
												NumberFormatInfo.InvariantInfo);
			paperHeight =		Convert.ToInt32(layoutNode.Attributes["paper_height"].Value,
												NumberFormatInfo.InvariantInfo);

			// DrawGrid must run before the frames are built, because it computes grid and the cell
			// sizes used by DrawNewFrameFromTemplate. A window Graphics is used because this runs
			// outside a Paint event.
			using ( Graphics g = Graphics.FromHwnd(this.Handle) )
			{
				DrawGrid(g);
			}

			// add data elements
			XmlNodeList list =	layoutNode.SelectNodes("TEMPLATE_DATA_ELEMENT");
			string data_type = "";
			string attribute = "";
			int from_x = 0;
			int from_y = 0;
			int to_x = 0;
			int to_y = 0;
			int template_location = 0;

			// The previous template's tooltips and frames are disposed first; the selection
			// handler has already removed those frames from Controls through ClearGrid.
			DisposeToolTips();
			toolTips = new ArrayList();
			templateElements = new Control[list.Count];

			// Each TEMPLATE_DATA_ELEMENT gives a data type, an attribute, a cell span from
			// (from_x, from_y) up to but not including (to_x, to_y), and the template_location
			// passed on to print jobs.
			for (int i = 0; i < list.Count; i++) 
			{
				data_type =			list[i].Attributes["data_type"].Value;
				attribute =			list[i].Attributes["attribute"].Value;
				from_x =			Convert.ToInt32(list[i].Attributes["from_x"].Value, NumberFormatInfo.InvariantInfo);
				from_y =			Convert.ToInt32(list[i].Attributes["from_y"].Value, NumberFormatInfo.InvariantInfo);
				to_x =				Convert.ToInt32(list[i].Attributes["to_x"].Value, NumberFormatInfo.InvariantInfo);
				to_y =				Convert.ToInt32(list[i].Attributes["to_y"].Value, NumberFormatInfo.InvariantInfo);
				template_location =	Convert.ToInt32(list[i].Attributes["template_location"].Value, NumberFormatInfo.InvariantInfo);
					
				PictureBox pb =	DrawNewFrameFromTemplate(	data_type,
															attribute,
															from_x,
															from_y,
															to_x,
															to_y,
															template_location);
				templateElements[i] = pb;
			}
		
			// Frames are added after all fixed controls, which is the position ClearGrid depends
			// on.
			this.Controls.AddRange(templateElements);
		}


		/// <summary>
		/// Debugging method for outputting the document to a file.
		/// </summary>
		/// <param name="theDoc"></param>
		/// <param name="fileName"></param>
		private void DebugSaveXml( XmlDocument theDoc, string fileName )
		{
			// Writes the document to the given file with indentation, then closes the writer.
			XmlTextWriter tw = new XmlTextWriter(fileName, null);
			tw.Formatting = Formatting.Indented; 
			theDoc.Save(tw);
			tw.Close();
			
		}
		
		/// <summary>
		/// Disposes every tooltip and every frame of the previous template, then drops the
		/// references, so a second call does nothing.
		/// </summary>
		private void DisposeToolTips()
		{
			if(toolTips!=null)
			{
				foreach(ToolTip tip in toolTips)
				{
					tip.RemoveAll();
					tip.Dispose();
				}
				toolTips.Clear();
			}
			if(templateElements!=null)
			{
				foreach(Control tp in templateElements)
				{
					PictureBox pb = (PictureBox)tp;
					pb.Dispose();
				}
				templateElements = null;
			}
		}
		
		/// <summary>
		/// Creates a new picturebox control from the template element
		/// info.
		/// </summary>
		/// <param name="data_type"></param>
		/// <param name="attribute"></param>
		/// <param name="from_x"></param>
		/// <param name="from_x"></param>
		/// <param name="to_x"></param>
		/// <param name="to_y"></param>
		/// <param name="template_location"></param>
		/// <returns></returns>
		private PictureBox DrawNewFrameFromTemplate(	string data_type,
														string attribute,
														int from_x,
														int from_y,
														int to_x,
														int to_y,
														int template_location)
		{
			// Cell coordinates become pixels relative to the grid. Example: from_x 1, to_x 3,
			// cellWidth 57 and grid.Left 80 give Left 137 and Width (3*57+80)-137 = 114, which is
			// two cells.
			PictureBox pictureFrame = new PictureBox();
			pictureFrame.BorderStyle = BorderStyle.FixedSingle;
			pictureFrame.Left = from_x * cellWidth + this.grid.Left;
			pictureFrame.Top = ( from_y * cellHeight + this.grid.Top);
			pictureFrame.Width = ( to_x * cellWidth + this.grid.Left ) - pictureFrame.Left;
			pictureFrame.Height = ( to_y * cellHeight + this.grid.Top ) - pictureFrame.Top;

			string tip = "";
			PictureBoxTagData tagData = null;
			// Image frames get a colour by scaling mode (black for scale to fit, gray for true
			// size) and the image menu. Text frames get WhiteSmoke and either the free-text menu
			// or the study-value menu.
			switch(data_type)
			{
				case "IMAGE":
					if("scale_to_fit" == attribute)
					{
						pictureFrame.BackColor = Color.Black; 
						tip = "Image Scale To Fit";
					}
					else if("scale_true_size" == attribute)
					{
						pictureFrame.BackColor = Color.Gray; 
						tip = "Image True Size";
					}
					tagData = new PictureBoxTagData(data_type, attribute, pictureFrame.BackColor, template_location);
					pictureFrame.ContextMenu = imageContextMenu;
					break;
				case "TEXT":
					if("user_defined_text" == attribute)
					{
						pictureFrame.BackColor = Color.WhiteSmoke;
						tip = attribute + ": ";
						pictureFrame.ContextMenu = userDefinedTextContextMenu;
					}
					else
					{
						pictureFrame.BackColor = Color.WhiteSmoke;
						// Study text attributes are colon-separated, and their second part becomes
						// the provisional tooltip; ModifyToolTipWithAttributeDisplayName replaces
						// it with the display name later.
						string [] words = attribute.Split(new char[] {':'});
						tip = words[1] + ": ";
						pictureFrame.ContextMenu = textContextMenu;
					}
					tagData = new PictureBoxTagData(data_type, attribute, pictureFrame.BackColor, template_location);

					break;
			}

			// One tooltip per frame. It is also stored in the tag so later code can change its
			// text, and the toolTips list lets DisposeToolTips release it.
			ToolTip toolTip = new ToolTip();
			toolTip.AutoPopDelay = 3000;
			toolTip.InitialDelay = 100;
			toolTip.ReshowDelay = 100;
			toolTip.ShowAlways = true;
			toolTip.SetToolTip(pictureFrame, tip);
			toolTips.Add(toolTip);
			tagData.toolTip = toolTip;
			// The tag marks the control as a template frame; ClearGrid and all the frame scans
			// select controls by a non-null Tag.
			pictureFrame.Tag = tagData;
			pictureFrame.AllowDrop = true;
			pictureFrame.DragEnter += new DragEventHandler(Frame_DragEnter);
			pictureFrame.DragDrop += new DragEventHandler(Frame_DragDrop);
			pictureFrame.MouseMove += new MouseEventHandler(Frame_MouseMove);
			pictureFrame.MouseDown += new MouseEventHandler(Frame_MouseDown);
			pictureFrame.Paint += new PaintEventHandler(Frame_Paint);
			return pictureFrame;
		}

		/// <summary>
		/// Produces a GET_TEXT_VALUES_REQUEST root holding one STUDY element, whose study_uid
		/// attribute is the given UID.
		/// </summary>
		private string BuildTextValuesRequest(string theStudyUID)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<GET_TEXT_VALUES_REQUEST></GET_TEXT_VALUES_REQUEST>");

			XmlNode studyNode = doc.CreateNode(XmlNodeType.Element, "STUDY", "");
			XmlAttribute uidAttr = doc.CreateAttribute("study_uid");
			uidAttr.Value = theStudyUID;
			studyNode.Attributes.Append(uidAttr);

			doc.DocumentElement.AppendChild(studyNode);

			return doc.OuterXml;

		}

		/// <summary>
		/// Loads reportText as RTF into a hidden RichTextBox, saves it to memory as plain text and
		/// loads that back, so Text holds the text without formatting. The result is then trimmed
		/// and tabs become spaces.
		/// </summary>
		private void ConvertRTFToPlainText()
		{
			RichTextBox		box = new RichTextBox();
			box.Hide();
			box.Rtf = this.reportText;
			MemoryStream	stream =  new MemoryStream();
			box.SaveFile(stream, RichTextBoxStreamType.PlainText);
			stream.Position = 0;
			box.LoadFile(stream, RichTextBoxStreamType.PlainText);
			this.reportText = box.Text;
			this.reportText = this.reportText.Trim();
			this.reportText = this.reportText.Replace('\t',' ');
			box.Dispose();
		}

		/// <summary>
		/// Rewraps reportText. Words are split on spaces and tabs, empty ones are dropped, and each
		/// is measured in an 8-point font; a line break follows the word that brings the running
		/// width to 800 or more. Example: three words of width 300 plus spaces break after the
		/// third word.
		/// </summary>
		private void FormatPlainText()
		{
			char [] splitters = new char [] {' ', '\t'};
			string [] words = this.reportText.Split(splitters);
			StringBuilder buffer = new StringBuilder();
			using(Graphics g = base.CreateGraphics())
			{
				Font f = new Font(Font.Name,8.0f);
				SizeF charSize = new SizeF();
				foreach(string word in words)
				{
					if (word.Length > 0 )
					{
						buffer.Append(word);
						charSize.Width += g.MeasureString(word, f).Width;
						if (charSize.Width >= 800.0f)
						{
							charSize.Width = 0;
							buffer.Append('\n');
						}
						else
						{
							buffer.Append(' ');
							charSize.Width += g.MeasureString(" ", f).Width;
						}
					}
				}
				f.Dispose();
			}
			this.reportText = buffer.ToString();
			this.reportText = this.reportText.Trim();
			this.reportText =	this.reportText.Replace('\t',' ');
		}

		/// <summary>
		/// Only text elements with an unempty attribute is
		/// included in the menu.
		/// </summary>
		private void GetAttributeDisplayNames()
		{
			// Builds attributeNameToSubmenuItemName from the text attribute configuration. When
			// the resource lookup returns the identifier unchanged, the raw attribute name is used
			// instead, and for a repeated attribute name the first entry is kept.
			for (int i = 0; i < configData[TEXT_ATTRIBUTES].TextAreaAttribues.Count; i++) 
			{
				string attributeName = configData[TEXT_ATTRIBUTES].TextAreaAttribues[i].AttributeName;
				string attributeMessageIdentifier =  configData[TEXT_ATTRIBUTES].TextAreaAttribues[i].AttributeMessageIdentifier;
				string submenuItemName = LR.GetString(attributeMessageIdentifier);

				if( submenuItemName == attributeMessageIdentifier )
				{
					submenuItemName = attributeName;
				}
				
				if( !this.attributeNameToSubmenuItemName.ContainsKey(attributeName) )
				{
					attributeNameToSubmenuItemName.Add(attributeName, submenuItemName);
				}
			}
			// report_text and user_defined_text are added after the configured names. reportTextID
			// is kept so mnuItem_Click can recognise the report submenu item.
			this.reportTextID = LR.GetString("LR_REPORT_TEXT");
			attributeNameToSubmenuItemName.Add("report_text",this.reportTextID);
			attributeNameToSubmenuItemName.Add("user_defined_text", LR.GetString("LR_FREEFORM_TEXT"));
		}

		/// <summary>
		/// Gives each text frame its display name: the localised user-defined label, or the map
		/// entry for the second colon-separated part of the attribute. The name is stored in the
		/// tag for later tooltips and for ResetRoamData.
		/// </summary>
		private void ModifyToolTipWithAttributeDisplayName()
		{
			foreach(Control control in Controls)
			{
				if(control.Tag != null &&  control.GetType().Name == "PictureBox")
				{
					PictureBox pictureBox = control as PictureBox;
					PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
					string displayName = "";
					if(tag.dataType == "TEXT")
					{
						if(tag.attribute == "user_defined_text" )
						{
							displayName = LR.GetString("LR_USER_DEFINED_TEXT");
						}
						else
						{
							string attrStr = tag.attribute;
							string [] toks = attrStr.Split(new char [] {':'});	
							displayName = attributeNameToSubmenuItemName[toks[1]] as string;
						}
						tag.displayName = displayName;
						tag.toolTip.SetToolTip(pictureBox, displayName);
					}
				}
			}
		}


		/// <summary>
		/// Turns the reply in textValuesRelpyNode for one study into the per-accession tables:
		/// submenu names, values by attribute name, values by submenu name, and the patient name.
		/// LoadDropDataXML calls it only for a study UID not yet in studyUIDs.
		/// </summary>
		private void CreateTextValueHashTable(	string studyUID,
												Int64 gsidStudyRef,
												string gsidClusterID)
		{
			XmlNode studyNode = textValuesRelpyNode.SelectSingleNode("STUDY ");
			// Carets in the patient name are replaced by commas for display.
			string patientName =	studyNode.Attributes["patient_name"].Value;
			patientName = patientName.Replace('^', ','); //remove caret
			string accNum = studyNode.Attributes["accession_number"].Value;
			
			this.studyUIDs.Add(studyUID, accNum);

			// get the report text 
			if(this.OnGetReportText != null && HasReportTextElement())
			{
				// Report text is requested only when the template has the report text element. The
				// handler's answer in reportText is then converted from RTF or rewrapped,
				// depending on format.
				this.OnGetReportText(this, studyUID);
				if(this.reportText != null && this.reportText.Length > 0)
				{
					if (ReportBodyFormat.RTF == this.format)
					{
						ConvertRTFToPlainText();
					}
					else // ReportBodyFormat.PlainText == this.format
					{
						FormatPlainText();
					}
				}
			}

			// get the text element name value pairs, add the
			// attribute display names to the sub menu items list
			// and name the text element name value pairs by their
			// display names.
			this.submenuItems.Clear();
			Hashtable nameValuePair = null;
			Hashtable displayNameValuePair = null;

			// Each child of STUDY carries a colon-separated attribute (table, then name) and its
			// attribute_value.
			if(studyNode.HasChildNodes)
			{
				ArrayList idxs = new ArrayList();
				ZenlaDex.Pacs.Framework.PacsStudy ps = null;
				
				nameValuePair = new Hashtable();
				displayNameValuePair = new Hashtable();

				for (int i = 0; i < studyNode.ChildNodes.Count; i++) 
				{
					string attrStr = studyNode.ChildNodes[i].Attributes["attribute"].Value;
					string [] toks = attrStr.Split(new char [] {':'});
					string table = toks[0];
					string attrName = toks[1];
					string submenuItemName = this.attributeNameToSubmenuItemName[attrName] as string;
					if(submenuItemName.Length > 0)
					{
						this.submenuItems.Add(submenuItemName);
					}
					string attrValue = studyNode.ChildNodes[i].Attributes["attribute_value"].Value;

					// do some replacing
					if(attrName == "patient_name")
					{
						attrValue = attrValue.Replace('^', ','); //remove caret
					}
					
					// Names ending in the UTF8 suffix are looked up in the cached study's column
					// data under table.name. A value missing from the cache is blanked for now,
					// and its key is queued in idxs for a second, keyed cache request.
					if(attrName.Substring(attrName.Length-4) == UTF8)
					{
						GlobalStudyId globalId = new GlobalStudyId();
						globalId.StudyUid = studyUID;

						ps = PacsStudyCache.GetInstance().GetPacsStudy(globalId);
						if(ps!=null && ps.ColumnData!=null)
						{
							string tempKey = table + "." + attrName;
							attrValue = (string)ps.ColumnData[tempKey];
							if(attrValue!=null)
							{
								if(attrName.Substring(attrName.Length-7) == SB_UTF8)
								{
									attrValue = attrValue.Replace('^', ','); //remove caret
								}
							}
							else
							{
								attrValue = "";
								idxs.Add(tempKey);
							}
						}
					}

					// populate name value pairs
					if(!nameValuePair.ContainsKey(attrName))
					{
						nameValuePair.Add(attrName, attrValue);
					}

					// populate display name value pairs
					if(!displayNameValuePair.ContainsKey(submenuItemName))
					{
						displayNameValuePair.Add(submenuItemName, attrValue);
					}
				}

				// The second request passes the missing keys to GetPacsStudy. Each result
				// overwrites both tables under the name after the first dot; for example, key
				// t.x_utf8 updates name x_utf8.
				if(idxs.Count > 0)
				{
					string[] sortedKeys = new string[idxs.Count];
				
					for(int i = 0; i < idxs.Count; i++)
					{
						sortedKeys[i] = idxs[i] as string;
					}

					GlobalStudyId globalId = new GlobalStudyId();
					globalId.StudyUid = studyUID;

					ps = PacsStudyCache.GetInstance().GetPacsStudy(globalId, sortedKeys);
					for (int i = 0; i < sortedKeys.Length; i++) 
					{
						string key = sortedKeys[i];
						string attrValue = string.Empty;
						if(ps!=null)
						{
							attrValue = ps.ColumnData[key] as string;
						}
	
						if(key.Substring(key.Length-7) == SB_UTF8)
						{
							attrValue = attrValue.Replace('^', ','); //remove caret
						}

						int pos = key.IndexOf('.');
						string impaxName = key.Substring(pos+1, key.Length-pos-1);

						// populate name value pairs
						nameValuePair[impaxName] = attrValue;
					
						// get the component for this attribute
						string submenuItemName =  this.attributeNameToSubmenuItemName[impaxName] as string;

						// populate name value pairs
						displayNameValuePair[submenuItemName] = attrValue;
					}
				}

				// Every study gets a report text item and a free-form text item in addition to its
				// attributes, and the whole list is sorted alphabetically.
				string reportMenuTitle  = LR.GetString("LR_REPORT_TEXT");
				this.submenuItems.Add(reportMenuTitle);

				if(!nameValuePair.ContainsKey("report_text"))
				{
					nameValuePair.Add("report_text", this.reportText);
				}

				if(!displayNameValuePair.ContainsKey(reportMenuTitle))
				{	
					displayNameValuePair.Add(reportMenuTitle, this.reportText);
				}

				this.submenuItems.Add(LR.GetString("LR_FREEFORM_TEXT"));
				this.submenuItems.Sort();
			}

			// populate all text values
			if(!this.textElementValuesByAttributeName.ContainsKey(accNum))
			{
				// The tables are stored under the accession number, and an existing entry is kept,
				// so a second study with the same accession number does not replace the first. If
				// STUDY had no children, null tables are stored.
				this.textElementValuesByAttributeName.Add(accNum, nameValuePair);
			}
			if(!this.textElementValuesBySubmenuItemName.ContainsKey(accNum))
			{
				this.textElementValuesBySubmenuItemName.Add(accNum, displayNameValuePair);
			}
			if(!this.patientNames.ContainsKey(accNum))
			{
				this.patientNames.Add(accNum, patientName);
			}
		}

		/// <summary>
		/// Loading the XML drop data 
		/// into the respective PictureBox control.
		/// </summary>
		private bool LoadDropDataXML(PictureBox pBox, string theXMLString)
		{
			// Parses the drop XML (STUDY with study_uid and gsid attributes, containing
			// SERIES/IMAGE_ELEMENT) into the frame's tag. Text values are fetched only if the
			// template has a text element, and only once per study UID; later drops reuse the
			// stored accession number.
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(theXMLString);

			// get the root node
			XmlElement root = doc.DocumentElement;

			XmlElement studyNode = root["STUDY"];
			string studyUID =		studyNode.Attributes["study_uid"].Value;
			string accessionNumber = "";
			string gsidClusterID =	studyNode.Attributes["gsid_cluster_id"].Value;
			Int64 gsidStudyRef =	Convert.ToInt64(studyNode.Attributes["gsid_study_ref"].Value, NumberFormatInfo.InvariantInfo);
			
			if(HasTextElement())
			{
				if(!this.studyUIDs.ContainsKey(studyUID))
				{
					string request = BuildTextValuesRequest(studyUID);

					if(this.OnGetTextElementValues!=null)
					{
						this.OnGetTextElementValues(this, request);
					}

					if(this.textValuesRelpyNode!=null)
					{
						CreateTextValueHashTable(studyUID, gsidStudyRef, gsidClusterID);
                       				
						// Update the PictureBoxes that depends on the element values
						// changes from patient to patient.
						accessionNumber = this.studyUIDs[studyUID] as string;
						// Non-free text frames are filled automatically only while the layout
						// holds a single study's values; values for later studies are chosen
						// through the text context menu.
						if(this.textElementValuesByAttributeName.Count == 1)
						{
							Hashtable nameValuePair = this.textElementValuesByAttributeName[accessionNumber] as Hashtable;
							foreach(Control control in Controls)
							{
								if(control.Tag != null &&  control.GetType().Name == "PictureBox")
								{
									PictureBox pictureBox = control as PictureBox;
									PictureBoxTagData textTag = pictureBox.Tag as PictureBoxTagData;
									if(textTag.dataType == "TEXT" && textTag.attribute != "user_defined_text")
									{
										string attrStr = textTag.attribute;
										string [] toks = attrStr.Split(new char [] {':'});
										string dataString = nameValuePair[toks[1]] as string;
										textTag.dataString = dataString;
									}
								}
							}
						}
					}
				}
				else
				{
					accessionNumber = this.studyUIDs[studyUID] as string;
				}
			}

			XmlElement seriesNode = studyNode["SERIES"];
			XmlElement imageNode =	seriesNode["IMAGE_ELEMENT"];
			string series_uid =		imageNode.Attributes["series_uid"].Value;
			string sop_inst_uid =	imageNode.Attributes["sop_instance_uid"].Value;
			string is_colour =		imageNode.Attributes["is_colour"].Value;
			string magnify =		imageNode.Attributes["magnify"].Value;
			int image_width =		Convert.ToInt32(imageNode.Attributes["image_width"].Value, NumberFormatInfo.InvariantInfo);
			int image_height =		Convert.ToInt32(imageNode.Attributes["image_height"].Value, NumberFormatInfo.InvariantInfo);
			double pixel_spacing_x =Convert.ToDouble(imageNode.Attributes["pixel_spacing_x"].Value, NumberFormatInfo.InvariantInfo);
			double pixel_spacing_y =Convert.ToDouble(imageNode.Attributes["pixel_spacing_y"].Value, NumberFormatInfo.InvariantInfo);
			int roam_left =			Convert.ToInt32(imageNode.Attributes["roam_left"].Value, NumberFormatInfo.InvariantInfo);
			int roam_top =			Convert.ToInt32(imageNode.Attributes["roam_top"].Value, NumberFormatInfo.InvariantInfo);
			int roam_right =		Convert.ToInt32(imageNode.Attributes["roam_right"].Value, NumberFormatInfo.InvariantInfo);
			int roam_bottom =		Convert.ToInt32(imageNode.Attributes["roam_bottom"].Value, NumberFormatInfo.InvariantInfo);
			int rotation =			Convert.ToInt32(imageNode.Attributes["rotation"].Value, NumberFormatInfo.InvariantInfo);
			double pixel_aspect_ratio_x = 0;
			double pixel_aspect_ratio_y = 0;

			// Pixel aspect ratio is optional: absent or unparseable values fall back to 1:1.
			XmlNode pixelAspectRatioNode = imageNode.Attributes.GetNamedItem("pixel_aspect_ratio_x");
			if ( pixelAspectRatioNode != null)
			{
				try
				{
					pixel_aspect_ratio_x =		Convert.ToDouble(imageNode.Attributes["pixel_aspect_ratio_x"].Value, NumberFormatInfo.InvariantInfo);
					pixel_aspect_ratio_y =		Convert.ToDouble(imageNode.Attributes["pixel_aspect_ratio_y"].Value, NumberFormatInfo.InvariantInfo);

				}
				catch(Exception ex)
				{
					Log.Debug("LoadDropDataXML(): failed to convert pixel_aspect_ratio values to Double.  Setting default values. " + ex.Message);
					pixel_aspect_ratio_x = 1d;
					pixel_aspect_ratio_y = 1d;
				}
			}
			else
			{
				pixel_aspect_ratio_x = 1d;
				pixel_aspect_ratio_y = 1d;
			}
			PictureBoxTagData tag = pBox.Tag as PictureBoxTagData;
			tag.studyUID =				studyUID;
			tag.accessionNumber =		accessionNumber;
			tag.seriesUID =				series_uid;
			tag.sopInstanceUID =		sop_inst_uid;
			tag.isColor =				is_colour;
			tag.isMagnified =			magnify;
			tag.imageWidth =			image_width;
			tag.imageHeight =			image_height;
			tag.xmlData =				theXMLString;
			tag.pixelSpacingX =			pixel_spacing_x;
			tag.pixelSpacingY =			pixel_spacing_y;
			tag.pixelAspectRatioX =		pixel_aspect_ratio_x;
			tag.pixelAspectRatioY =		pixel_aspect_ratio_y;
			tag.roamLeftUnscaled =		roam_left;
			tag.roamTopUnscaled =		roam_top;
			tag.roamRightUnscaled =		roam_right;
			tag.roamBottomUnscaled =	roam_bottom;
			tag.rotation =				rotation;

			// True-size scaling needs pixel spacing, so zero spacing returns false before the
			// marker is set, and DoDragDrop shows a message instead of scaling. The tag has
			// already been filled at this point.
			if(tag.attribute == "scale_true_size")
			{
				if(pixel_spacing_x ==0 || pixel_spacing_y == 0)
				{
					Log.Debug("LoadDropDataXML():  doing true size for zero pixel spacing");
					return false; // don't bother with true, it's not meaingful - just scale to fit
				}

			}
			if(this.OnSetWysiwygMarker != null)
			{
				this.OnSetWysiwygMarker(this, sop_inst_uid, MARK);
			}

			// create the textheader using the first slot occupied
			if(studyUIDs.Count < 2)
			{
				// The text header is built while at most one study is present, so it names the
				// first study's patient and accession number.
				CreateTextHeader(accessionNumber);
			}
			return true;
		}

		/// <summary>
		/// Creates a thumbnail image from the passed in image, and draws
		/// the thumbnail to the picturebox control, and also saves the
		/// thumbnail to the tag.
		/// </summary>
		/// <param name="pBox"></param>
		/// <param name="image"></param>
		private void ScaleImageToFit(PictureBox pBox, Bitmap image)
		{
			// Magnified images go through the transform, which returns the scaled size and a
			// starting offset. The result is kept in scaledImage and drawn by Frame_Paint at
			// scaledOffset, while Image stays null so roaming can move it.
			PictureBoxTagData tag = pBox.Tag as PictureBoxTagData;
			if(tag.isMagnified == "T")
			{
				Rectangle roamRect = new Rectangle( tag.roamLeftUnscaled,
													tag.roamTopUnscaled,
													tag.roamRightUnscaled - tag.roamLeftUnscaled,
													tag.roamBottomUnscaled - tag.roamTopUnscaled);
				
				Rectangle targetRect = new Rectangle(0,0,pBox.Width, pBox.Height);
				Point targetImageDim = new Point(0,0);
				
				if(thumbnailTransform.AddScalingCrop(tag.sopInstanceUID, roamRect, targetRect,
													ref targetImageDim, ref tag.initialScaledOffset))
				{
					image = new Bitmap(image, targetImageDim.X, targetImageDim.Y);
					tag.scaledImage = image;
					pBox.BackColor = Color.Black;
					pBox.Image = null;
					using(Graphics graphics = pBox.CreateGraphics())
					{
						graphics.DrawImageUnscaled(image, tag.initialScaledOffset.X, tag.initialScaledOffset.Y);
					}
					tag.scaledOffset = tag.initialScaledOffset;
				} 
			}
			else
			{
				int width = 0;
				int height = 0;

				// Without magnification, the thumbnail keeps the image's aspect ratio, fills the
				// cell along one side, and is centred in the cell.
				if((long)pBox.Width * image.Height > (long)pBox.Height * image.Width)
				{
					// Example: a 200x100 frame and a 512x512 image give 200*512 > 100*512, so
					// height is 100 and width is 100*512/512 = 100. The long casts keep the
					// products from overflowing, and Max(1, ...) keeps a very thin image at least
					// one pixel wide.
					height = pBox.Height;
					width = Math.Max(1, (int)((long)height * image.Width / image.Height));
				}
				else
				{
					width = pBox.Width;
					height = Math.Max(1, (int)((long)width * image.Height / image.Width));
				}

				// The unmagnified thumbnail is shown centred through Image, with scaledImage
				// cleared so Frame_Paint draws nothing over it.
				image = new Bitmap(image, width, height);
				tag.scaledImage = null;
				pBox.SizeMode = PictureBoxSizeMode.CenterImage;
				pBox.BackColor = Color.Black;
				pBox.Image = image;
			}
		}
		
		/// <summary>
		/// Scales to physical size. The source spacing of the longer image axis (X when the image
		/// is wider than tall, Y otherwise) is paired with the preview's millimetres per grid pixel
		/// on that axis, and the transform returns the resized image size and initial offset.
		/// </summary>
		private void ScaleImageTrueSize(PictureBox pBox, Bitmap image)
		{
			PictureBoxTagData tag = pBox.Tag as PictureBoxTagData;

			Rectangle roamRect = new Rectangle( tag.roamLeftUnscaled,
												tag.roamTopUnscaled,
												tag.roamRightUnscaled - tag.roamLeftUnscaled,
												tag.roamBottomUnscaled - tag.roamTopUnscaled);

			Rectangle targetRect = new Rectangle(0,0,pBox.Width, pBox.Height);
			double sourcePixelSpacing;
			double targetPixelSpacing;
			Point targetImageDim = new Point(0,0);
			if (tag.imageWidth > tag.imageHeight)
			{
				sourcePixelSpacing = tag.pixelSpacingX;
				targetPixelSpacing = GetPreviewPixelSpacing(Axis.X);
			}
			else
			{
				sourcePixelSpacing = tag.pixelSpacingY;
				targetPixelSpacing = GetPreviewPixelSpacing(Axis.Y);
			}
			
			if(thumbnailTransform.AddTrueSizeCrop(tag.sopInstanceUID, sourcePixelSpacing, targetPixelSpacing,
													roamRect, targetRect, ref targetImageDim, ref tag.initialScaledOffset))
			{
				image = new Bitmap(image, targetImageDim.X, targetImageDim.Y);
				tag.scaledImage = image;
				pBox.BackColor = Color.Black;
				using(Graphics graphics = pBox.CreateGraphics())
				{
					graphics.DrawImageUnscaled(image, tag.initialScaledOffset.X, tag.initialScaledOffset.Y);
				}
				tag.scaledOffset = tag.initialScaledOffset;
			} 
		}

		/// <summary>
		/// Uses the saved thumbnail image to update its
		/// source dimensions.
		/// </summary>
		/// <param name="pBox"></param>
		/// <param name="mPosX"></param>
		/// <param name="mPosY"></param>
		private void RoamImage(PictureBox pBox, int mPosX, int mPosY)
		{
			// Moves the scaled image by the mouse delta and clamps the offset between box size
			// minus image size and 0. Example: a 300-pixel-wide image in a 200-pixel box allows
			// -100 to 0, and dragging from x 50 to 30 subtracts 20 from the offset.
			PictureBoxTagData tag = pBox.Tag as PictureBoxTagData;

			if(tag.CanRoamX(pBox.Width))
			{
				int diffMouse = this.mousePos.X - mPosX;
				tag.scaledOffset.X = tag.scaledOffset.X - diffMouse;
				if(tag.scaledOffset.X > 0)
				{
					tag.scaledOffset.X = 0;
				}
				if(Math.Abs(tag.scaledOffset.X) + pBox.Width > tag.scaledImage.Width)
				{
					tag.scaledOffset.X = pBox.Width - tag.scaledImage.Width;
				}
				this.mousePos.X = mPosX;
			}

			if(tag.CanRoamY(pBox.Height))
			{
				int diffMouse = this.mousePos.Y - mPosY;
				tag.scaledOffset.Y = tag.scaledOffset.Y - diffMouse;
				if(tag.scaledOffset.Y > 0)
				{
					tag.scaledOffset.Y = 0;
				}
				if(Math.Abs(tag.scaledOffset.Y) + pBox.Height > tag.scaledImage.Height)
				{
					tag.scaledOffset.Y = pBox.Height - tag.scaledImage.Height;
				}
				this.mousePos.Y = mPosY;
			}

			pBox.Invalidate();
		}

		private double GetPreviewPixelSpacing( Axis theAxis )
		{
			int printArea_mm_width = 0;
			int printArea_mm_height = 0;
			int paper_width_mm = 0;
			int paper_height_mm = 0;

			if ( this.orientation == OrientationEnum.PORTRAIT )
			{
				// Example: 8 inches becomes (int)203.2 = 203 mm. Landscape swaps the two sides.
				paper_width_mm =	(int)(this.paperWidth * CompositeLayoutChooserView.INCHES_TO_MM);
				paper_height_mm =	(int)(this.paperHeight * CompositeLayoutChooserView.INCHES_TO_MM);
			}
			else if ( this.orientation == OrientationEnum.LANDSCAPE )
			{
				paper_width_mm =	(int)(this.paperHeight * CompositeLayoutChooserView.INCHES_TO_MM);
				paper_height_mm =	(int)(this.paperWidth * CompositeLayoutChooserView.INCHES_TO_MM);
			}

			if(this.cmbPrinters.SelectedIndex!=-1)
			{
				string pStr =	"";
				string prStr =	"";

				// The selected printer and preset references are also saved in fields as a side
				// effect.
				ComboBoxItem selectedPrinter =	(ComboBoxItem)this.printers[this.cmbPrinters.SelectedIndex];
				pStr =	selectedPrinter.DatabaseValue;
				this.printer_ae_ref = Convert.ToInt64(pStr);

				if(this.cmbPresets.SelectedIndex!=-1)
				{
					ComboBoxItem selectedPreset =	(ComboBoxItem)this.presets[this.cmbPresets.SelectedIndex];
					prStr =		selectedPreset.DatabaseValue;
					this.preset_ref = Convert.ToInt64(prStr);
				}

				int dicom_printable_width_mm = 0;
				int dicom_printable_height_mm = 0;
				GetPrintableWidthHeight(	pStr,
											prStr,
											this.orientation,
											this.filmSize,
											ref dicom_printable_width_mm,
											ref dicom_printable_height_mm);
				
				// Returns millimetres of print per preview grid pixel: the printer's printable
				// area when known, otherwise the whole paper. Example: 203 mm over a 285-pixel
				// grid gives about 0.712. With no printer selected the area stays 0, so the result
				// is 0.
				if(dicom_printable_width_mm != 0 && dicom_printable_height_mm != 0)
				{
					// the dicom printer does the margining in this case.
					printArea_mm_width = dicom_printable_width_mm;
					printArea_mm_height =  dicom_printable_height_mm;
					
				}
				else
				{
					/* Dicom printer does NOT do any margining in this case.
					 * The full paper size is used as the printed width and height.
					 */
					printArea_mm_width = paper_width_mm;
					printArea_mm_height = paper_height_mm;
					
				}
			}

			double factor = 0;
			// here we're calculating the preview image's
			// output pixel spacing.
			if(theAxis == CompositeLayoutChooserView.Axis.X )
			{
				factor = ((double)printArea_mm_width / (double)grid.Width);
			}
			else
			{
				factor = (((double)printArea_mm_height / (double)grid.Height));
			}

			return factor;
		}
		/// <summary>
		/// Updates unscaled image roam dimensions. Note that the zoom and magnify change
		/// is not taken into account for this method (pixel spacing is not considered).
		/// </summary>
		/// <param name="pBox"></param>
		private Rectangle UpdateUnScaledRoamDimensions(PictureBox pBox)
		{
			PictureBoxTagData tag = pBox.Tag as PictureBoxTagData;
			Rectangle roamRect = new Rectangle(	tag.roamLeftUnscaled,
												tag.roamTopUnscaled,
												tag.roamRightUnscaled - tag.roamLeftUnscaled,
												tag.roamBottomUnscaled - tag.roamTopUnscaled);
			
			if(tag.attribute == "scale_true_size" || tag.isMagnified == "T")
			{
				Rectangle scaleRect = new Rectangle(-tag.scaledOffset.X, -tag.scaledOffset.Y, pBox.Width, pBox.Height);
				Point scaleImageDim = new Point(tag.scaledImage.Width, tag.scaledImage.Height);
				thumbnailTransform.AddTranslation(tag.sopInstanceUID, scaleRect, scaleImageDim, ref roamRect);
			}
			return roamRect;
		}

		/// <summary>
		/// Builds the xml to be sent to the server before print and printpreview.
		/// </summary>
		private void BuildXml(bool isPaperPrinting)
		{
			
			// print area
			int printArea_mm_width = 0;
			// Builds the PRINT_JOB document: a DOSR_PRINT_ELEMENT with page attributes, a copy of
			// the template element, then one fragment per filled image frame and one TEXT_ELEMENT
			// per text frame. Nothing is built when no printer is selected.
			int printArea_mm_height = 0;
			int paper_width_mm = 0;
			int paper_height_mm = 0;
			XmlNode printAreaNode = null;
			XmlAttribute zoomModeAttr = null;

			if(this.cmbPrinters.SelectedIndex!=-1)
			{
				string pStr =	"";
				string prStr =	"";

				ComboBoxItem selectedPrinter =	(ComboBoxItem)this.printers[this.cmbPrinters.SelectedIndex];
				pStr =	selectedPrinter.DatabaseValue;
				// The selected printer and preset references are stored in fields for the event
				// that callers raise next.
				this.printer_ae_ref = Convert.ToInt64(pStr);

				if(this.cmbPresets.SelectedIndex!=-1)
				{
					ComboBoxItem selectedPreset =	(ComboBoxItem)this.presets[this.cmbPresets.SelectedIndex];
					prStr =		selectedPreset.DatabaseValue;
					this.preset_ref = Convert.ToInt64(prStr);
				}

				printJobDoc = new XmlDocument();
				printJobDoc.LoadXml("<PRINT_JOB></PRINT_JOB>");
				printAreaNode = printJobDoc.CreateNode(XmlNodeType.Element,"DOSR_PRINT_ELEMENT", "");

				XmlAttribute attr_FilmSize =						printJobDoc.CreateAttribute("film_size");
				XmlAttribute attr_UseWhiteBackground =				printJobDoc.CreateAttribute("white_background");
				XmlAttribute attr_FilmOrientation =					printJobDoc.CreateAttribute("film_orientation");
				XmlAttribute attr_Portrait_Printable_Width_mm =		printJobDoc.CreateAttribute("portrait_printable_width_mm");
				XmlAttribute attr_Portrait_Printable_Height_mm =	printJobDoc.CreateAttribute("portrait_printable_height_mm");
				XmlAttribute attr_Landscape_Printable_Width_mm =	printJobDoc.CreateAttribute("landscape_printable_width_mm");
				XmlAttribute attr_Landscape_Printable_Height_mm =	printJobDoc.CreateAttribute("landscape_printable_height_mm");
				XmlAttribute attr_dest_width_pixels =				printJobDoc.CreateAttribute("dest_width_pixels");
				XmlAttribute attr_dest_height_pixels =				printJobDoc.CreateAttribute("dest_height_pixels");
				XmlAttribute attr_include_page_number = null;
				
				XmlDocumentFragment docFrag =						printJobDoc.CreateDocumentFragment();
				docFrag.InnerXml =									layoutDoc.DocumentElement.InnerXml;
				XmlNode templateNode;

				if(isPaperPrinting)
				{
					// For paper printing, the portrait pair comes from the paper_portrait fields
					// and the landscape pair from the paper_landscape fields. pd_PrintPage sets
					// these so that only the pair for the page orientation is non-zero.
					printArea_mm_width =	paper_portrait_printable_width_mm;
					printArea_mm_height =	paper_portrait_printable_height_mm;
					paper_width_mm =		paper_landscape_printable_width_mm;
					paper_height_mm =		paper_landscape_printable_height_mm;
					
					attr_FilmSize.Value = "LETTER";

					// The preview dialog's background choice wins over the checkbox when the print
					// was started from that dialog.
					if(overridenByPrintPreview)
					{
						if(useWhiteBackgroundPaperPrint)
						{
							attr_UseWhiteBackground.Value = "T";
						}
						else
						{
							attr_UseWhiteBackground.Value = "F";
						}
					}
					else
					{
						if(chkUseWhiteBackground.Checked)
						{
							attr_UseWhiteBackground.Value = "T";
						}
						else
						{
							attr_UseWhiteBackground.Value = "F";
						}
					}
					
					attr_FilmOrientation.Value = paperPrintOrientation.ToString();

					templateNode = docFrag.SelectSingleNode("TEMPLATE_ELEMENT");

					// The measured page size is written into the template copy, not into
					// layoutDoc. For example, 8.5 and 11 inches give a paper_name of 8.5INX11IN,
					// formatted with the current culture's number format.
					templateNode.Attributes["paper_width"].Value = this.paperWidthPaperPrint.ToString();
					templateNode.Attributes["paper_height"].Value = this.paperHeightPaperPrint.ToString();
					templateNode.Attributes["paper_name"].Value =	this.paperWidthPaperPrint.ToString() +
																			"INX" +
																			this.paperHeightPaperPrint.ToString() +
																			"IN";
				}
				else
				{
					// For DICOM printing, the printer's printable area goes into the portrait pair
					// for a portrait template and into the landscape pair for a landscape one,
					// with the other pair 0. The film size is built from the template's inches, so
					// 8 and 10 give 8INX10IN, and the background is never white.
					int dicom_printable_width_mm = 0;
					int dicom_printable_height_mm = 0;
					// the dicom printer does the margining
					GetPrintableWidthHeight(	pStr,
												prStr,
												this.orientation,
												this.filmSize,
												ref dicom_printable_width_mm,
												ref dicom_printable_height_mm);

					if(this.orientation == OrientationEnum.PORTRAIT)
					{
						printArea_mm_width = dicom_printable_width_mm;
						printArea_mm_height = dicom_printable_height_mm;
						paper_width_mm = 0;
						paper_height_mm = 0;
					}
					else if(this.orientation == OrientationEnum.LANDSCAPE)
					{
						printArea_mm_width = 0;
						printArea_mm_height = 0;
						paper_width_mm = dicom_printable_width_mm;
						paper_height_mm = dicom_printable_height_mm;
					}

					attr_FilmSize.Value = this.paperWidth.ToString() + "INX" +
										  this.paperHeight.ToString() + "IN";
					attr_UseWhiteBackground.Value = "F";
					attr_FilmOrientation.Value = orientation.ToString();
				}

				printAreaNode.Attributes.Append(attr_FilmSize);
				printAreaNode.Attributes.Append(attr_UseWhiteBackground);
				printAreaNode.Attributes.Append(attr_FilmOrientation);	
				// include_page_number is written only when the box is checked; otherwise the
				// attribute is absent.
				if(this.chkIncPageNumber.Checked)
				{
					attr_include_page_number = printJobDoc.CreateAttribute("include_page_number");
					attr_include_page_number.Value = "T";
					printAreaNode.Attributes.Append(attr_include_page_number);
				}
				attr_Portrait_Printable_Width_mm.Value =	printArea_mm_width.ToString();
				printAreaNode.Attributes.Append(attr_Portrait_Printable_Width_mm);
				attr_Portrait_Printable_Height_mm.Value =	printArea_mm_height.ToString();
				printAreaNode.Attributes.Append(attr_Portrait_Printable_Height_mm);
				attr_Landscape_Printable_Width_mm.Value =	paper_width_mm.ToString();
				printAreaNode.Attributes.Append(attr_Landscape_Printable_Width_mm);
				attr_Landscape_Printable_Height_mm.Value =	paper_height_mm.ToString();
				printAreaNode.Attributes.Append(attr_Landscape_Printable_Height_mm);
				attr_dest_width_pixels.Value =				this.pixelsWidth.ToString();
				printAreaNode.Attributes.Append(attr_dest_width_pixels);
				attr_dest_height_pixels.Value =				this.pixelsHeight.ToString();
				printAreaNode.Attributes.Append(attr_dest_height_pixels);
				
				// The page element comes first, then the template fragment, then the frames in
				// Controls order.
				printJobDoc.DocumentElement.AppendChild(printAreaNode);
				printJobDoc.DocumentElement.AppendChild(docFrag);

				foreach(Control control in Controls)
				{
					if(control.Tag != null &&  control.GetType().Name == "PictureBox")
					{
						PictureBox pictureBox = control as PictureBox;
						PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
						if(tag.dataType == "IMAGE")
						{
							if(pictureBox.Image != null || tag.scaledImage != null)
							{
								// Roam values are recomputed from the current scaled offset so the
								// printout matches what the frame shows, and template_location
								// ties the image to its slot. The inner content of the drop XML's
								// root is what gets appended.
								Rectangle updatedUnscaledRoam = UpdateUnScaledRoamDimensions(pictureBox);
								XmlDocument tempDoc = new XmlDocument();
								tempDoc.LoadXml(tag.xmlData);
								XmlElement root = tempDoc.DocumentElement;
								XmlNode imageNode = root.SelectSingleNode("STUDY/SERIES/IMAGE_ELEMENT ");
								imageNode.Attributes["roam_left"].Value =		updatedUnscaledRoam.Left.ToString();
								imageNode.Attributes["roam_top"].Value =		updatedUnscaledRoam.Top.ToString();
								imageNode.Attributes["roam_right"].Value =		updatedUnscaledRoam.Right.ToString();
								imageNode.Attributes["roam_bottom"].Value =		updatedUnscaledRoam.Bottom.ToString();
								zoomModeAttr = tempDoc.CreateAttribute("template_location");
								zoomModeAttr.Value =tag.templateLocation.ToString();
								imageNode.Attributes.Append(zoomModeAttr);

								XmlDocumentFragment imageDocFrag =	printJobDoc.CreateDocumentFragment();
								imageDocFrag.InnerXml =				tempDoc.DocumentElement.InnerXml;
								printJobDoc.DocumentElement.AppendChild(imageDocFrag);
							}
						}
						else if(tag.dataType == "TEXT")
						{
							//
							// The text info
							//

							XmlNode textElementNode = printJobDoc.CreateNode(XmlNodeType.Element,"TEXT_ELEMENT","");
							
							// Text frames are written even when empty, carrying their slot and the
							// current data string.
							zoomModeAttr = printJobDoc.CreateAttribute("template_location");
							zoomModeAttr.Value = tag.templateLocation.ToString();
							textElementNode.Attributes.Append(zoomModeAttr);

							zoomModeAttr = printJobDoc.CreateAttribute("data_string");
							zoomModeAttr.Value = tag.dataString;
							textElementNode.Attributes.Append(zoomModeAttr);

							printJobDoc.DocumentElement.AppendChild(textElementNode);
						}
					}
				}
			}		
		}
		
		/// <summary>
		/// Called when close is hit.
		/// </summary>
		public override void ShutDown()
		{
			// Saves the page-number choice (written only if it changed) and disposes the bitmaps
			// the view still holds.
			this.IncludePageNumberSticky = this.chkIncPageNumber.Checked;
			
			if(this.copiedImage!=null)
			{
				this.copiedImage.Dispose();
			}

			if(this.paperPrintPreviewImage!=null)
			{
				this.paperPrintPreviewImage.Dispose();
			}

			if(this.printPreviewImage!=null)
			{
				this.printPreviewImage.Dispose();
			}

		}
		
		/// <summary>
		/// Resets the pictureboxes.
		/// </summary>
		/// <param name="pBox"></param>
		private void ResetRoamData(PictureBox pBox)
		{
			// Returns a frame to its template state. The tag's image data is cleared, text frames
			// get their display name back as the tooltip, the original colour is restored, and any
			// overlay message is hidden.
			PictureBoxTagData tag = pBox.Tag as PictureBoxTagData;
			tag.ResetImageData();
			
			if(tag.dataType == "TEXT")
			{
				tag.toolTip.SetToolTip(pBox, tag.displayName);
			}

			pBox.BackColor = tag.originalBackColor;
			pBox.Image = null;

			if(this.lblMsg!=null)
			{
				
				this.lblMsg.Text = "";
				this.lblMsg.Hide();
			}
		}

		/// <summary>
		/// Selects the first layout, if any.
		/// </summary>
		public void DisplayFirstLayout()
		{
			// Selecting index 0 raises cmbTemplateNames_SelectedIndexChanged, which loads the
			// layout unless it is already the current one.
			if(this.cmbTemplateNames.Items.Count > 0)
			{
				this.cmbTemplateNames.SelectedIndex = 0;
			}
		}

		#region Events and Delegates

		//
		// Event hooks
		//

		private void CompositeLayoutChooserView_Paint(object sender, PaintEventArgs e)
		{
			// The grid background is redrawn on every paint; the frames are child controls and
			// paint themselves.
			DrawGrid(e.Graphics);	
		}

		private void cmbTemplateNames_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			
			if (-1 == this.cmbTemplateNames.SelectedIndex)
				return;

			XMLComboBoxItem xmlItem = (XMLComboBoxItem)this.templates[this.cmbTemplateNames.SelectedIndex];

			string lastTemplateName = xmlItem.DatabaseValue;
			string xmlString  = xmlItem.XMLString;
			// Reloading is skipped when the selected template name equals the current one, so
			// reselecting keeps the placed images.
			if(templateName == lastTemplateName)
				return;

			this.templateName = lastTemplateName;
			
			// Painting is frozen while old frames are removed and new ones are built. Tooltips are
			// then renamed from the attribute map, which Initialize fills before the first
			// selection.
			GuiUtilities.FreezePainting(this, true);
			ClearGrid();
			LoadTemplateXML(xmlString);
			GuiUtilities.FreezePainting(this, false);

			ModifyToolTipWithAttributeDisplayName();

			layoutDoc = new XmlDocument();
			layoutDoc.LoadXml(xmlString);

			// get the root node
			XmlElement root = layoutDoc.DocumentElement;

			XmlNode layoutNode =	root.SelectSingleNode("TEMPLATE_ELEMENT");
			if ( layoutNode.Attributes["orientation"].Value != null &&
				Enum.IsDefined(typeof(OrientationEnum), layoutNode.Attributes["orientation"].Value) )
			{
				Log.Debug("cmbTemplateNames_SelectedIndexChanged(): Orientation Value: " + layoutNode.Attributes["orientation"].Value);
				orientation = (OrientationEnum)Enum.Parse(typeof(OrientationEnum), layoutNode.Attributes["orientation"].Value, true);
			}

			// paper_name selects the printers whose presets offer it; the optional
			// paper_display_name is shown in the label instead, when present.
			this.filmSize =		layoutNode.Attributes["paper_name"].Value;
			string filmSizeDisplayName = this.filmSize;

			XmlNode displayNameNode = layoutNode.Attributes.GetNamedItem("paper_display_name");

			if ( displayNameNode != null )
			{
				filmSizeDisplayName = displayNameNode.Value;
			}

			// Selecting the first printer raises cmbPrinters_SelectedIndexChanged, which fills the
			// presets and selects the first one.
			PopulatePrintersCombo(orientation, this.filmSize);

			if(printers.Count > 0)
			{
				this.cmbPrinters.SelectedIndex = 0;
			}
			else
			{
				this.cmbPresets.Items.Clear();
				this.presets.Clear();
			}

			this.lblTemplateFilmsize.Text = filmSizeDisplayName + "  [" + FormatOrientation() + "]";
			EnableButtons();
			
			// Frames, study data and host markers are cleared because the new layout starts empty.
			ResetChooser();

			if (this.OnResetWysiwygMarkers!=null)
			{
				this.OnResetWysiwygMarkers(this);
			}
		}

		/// <summary>
		/// Refills the presets for the chosen printer reference and selects the first, if any.
		/// </summary>
		private void cmbPrinters_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// populate presets combo
			if(this.cmbPrinters.SelectedIndex!=-1)
			{
				ComboBoxItem selectedPrinter =	(ComboBoxItem)this.printers[this.cmbPrinters.SelectedIndex];
				string selectedPrinter_ae_ref =	selectedPrinter.DatabaseValue;

				PopulatePresetsCombo(selectedPrinter_ae_ref);

				if(this.presets.Count>0)
				{
					this.cmbPresets.SelectedIndex = 0;
				}
			}
		}

		private void cmbPresets_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbPresets.SelectedIndex!=-1)
			{
				ComboBoxItem selectedPreset =	(ComboBoxItem)this.presets[this.cmbPresets.SelectedIndex];
			}
		}

		private void chkShowTextHeaders_Click(object sender, EventArgs e)
		{
			// Headers are re-applied only while an image is placed; otherwise the flag takes
			// effect on the next drop.
			if(HasImages(""))
			{
				ShowTextHeaders(this.chkShowTextHeaders.Checked);
			}
		}
		
		/// <summary>
		/// Rebuilds every text frame's tooltip. It starts with the optional patient header, then
		/// shows the display name alone when there is no value, the free text itself for
		/// user-defined frames, or the name and value, with a line break before report text.
		/// </summary>
		public void ShowTextHeaders(bool show)
		{
			foreach(Control control in Controls)
			{
				if(control.Tag != null &&  control.GetType().Name == "PictureBox")
				{
					PictureBox pictureBox = control as PictureBox;
					PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
					if(tag.dataType == "TEXT")
					{
						string tip = "";
						string textHeader = "";

						if(show)
						{
							textHeader = tag.textHeader;
						}

						if(tag.dataString.Length == 0)
						{
							tip = textHeader + tag.displayName;
						}
						else if (tag.attribute == "user_defined_text")
						{
							tip = textHeader + tag.dataString;
						}
						else
						{
							// this is to remove the \t + menu layout before adding it to
							// the tooltip
							string [] words = tag.attribute.Split(new char [] {':'});
							if ( words[1] == "report_text" )
							{
								tip = textHeader + tag.displayName + ":\n" + tag.dataString;
							}
							else
							{
								tip = textHeader + tag.displayName + ": " + tag.dataString;
							}
						}
						tag.toolTip.SetToolTip(pictureBox, tip);
					}
				}
			}
		}

		private void chkIncPageNumber_CheckedChanged(object sender, System.EventArgs e)
		{
			// Dirty means the current check state differs from the stored preference, so toggling
			// back clears it.
			this.chkIncPageNumberDirty = !(this.chkIncPageNumber.Checked == this.IncludePageNumberSticky);
		}

		/// <summary>
		/// Handles print requests from the preview dialog. A paper request also records the
		/// dialog's background choice and marks it as overriding the checkbox.
		/// </summary>
		private void printPreviewDlg_OnPrint(object sender, PrintJobType thePrintJobType, bool useWhiteBackground)
		{
			if(thePrintJobType == PrintJobType.dicom)
			{
				DoDicomPrint();
			}
			else if (thePrintJobType == PrintJobType.paper)
			{
				this.overridenByPrintPreview = true;
				this.useWhiteBackgroundPaperPrint = useWhiteBackground;
				DoPaperPrint();
			}
		}

		private void printPreviewDlg_OnAudit(object sender)
		{
			AuditStudies[] auditStudies = CreateAuditStudies();
			this.OnAudit(this, auditStudies, AuditPrintType.Preview);
		}

		private void btnPrintPreview_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			// Preview requires a known printable area for the printer, preset, orientation and
			// film size; otherwise a message is shown and nothing is built.
			if(this.cmbPrinters.SelectedIndex != -1)
			{
				string pStr =	"";
				string prStr =	"";

				ComboBoxItem selectedPrinter =	(ComboBoxItem)this.printers[this.cmbPrinters.SelectedIndex];
				pStr =	selectedPrinter.DatabaseValue;

				if(this.cmbPresets.SelectedIndex != -1)
				{
					ComboBoxItem selectedPreset =	(ComboBoxItem)this.presets[this.cmbPresets.SelectedIndex];
					prStr =		selectedPreset.DatabaseValue;
				}

				int dicom_printable_width_mm = 0;
				int dicom_printable_height_mm = 0;
				GetPrintableWidthHeight(	pStr,
											prStr,
											this.orientation,
											this.filmSize,
											ref dicom_printable_width_mm,
											ref dicom_printable_height_mm);
				if(dicom_printable_width_mm == 0 || dicom_printable_height_mm == 0)
				{
					GenericDialog.Show(this, LR.GetString("LR_BAD_PRINTABLE_FILM_AREA"), LR.GetString("LR_PRINT_PREVIEW"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
					return;
				}
				
				// The rendered preview is read from printPreviewImage after the event; when it is
				// null, a failure message is shown.
				BuildXml(false);
			
				if(this.OnPrintPreview!=null)
				{
					this.OnPrintPreview(this, this.printer_ae_ref, this.preset_ref, printJobDoc.InnerXml, PrintJobType.dicom);
				}

				if(this.printPreviewImage != null)
				{
					// The preview dialog can request a dicom or paper print and an audit, and both
					// are handled back in this view.
					PrintPreviewDlg ppDlg =	new PrintPreviewDlg(this.printPreviewImage, this.chkUseWhiteBackground.Checked);
					ppDlg.OnPrintPreview +=new PrintPreviewDlg.OnPrintEventHandler(printPreviewDlg_OnPrint);
					ppDlg.OnAudit +=new PrintPreviewDlg.OnAuditEventHandler(this.printPreviewDlg_OnAudit);
					ppDlg.StartPosition = FormStartPosition.CenterParent;
					new ExceptionLogger(ppDlg);
					ppDlg.ShowDialog(this);
					ppDlg.Dispose();
				}
				else
				{
					GenericDialog.Show(this, LR.GetString("LR_FAILED_PRINT_PREVIEW"), LR.GetString("LR_PRINT_PREVIEW"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
				}
			}
		}

		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			DoDicomPrint();
		}

		private void btnPaperPrint_Click(object sender, EventArgs e)
		{
			// A direct paper print uses the checkbox's background choice, so any earlier preview
			// override is cleared.
			overridenByPrintPreview = false;
			DoPaperPrint();
		}

		private void DoDicomPrint()
		{
			// Builds the job, adds the calibration unit and modality settings from user
			// preferences, and reports success or failure from printOK as set by the handler.
			// Nothing happens without a handler.
			Cursor.Current = Cursors.WaitCursor;
			if(this.OnPrintEvent!=null)
			{
				BuildXml(false);

				string calibrationUnit = UserPreferences.GetString("zenlaDex-PreferencesImpaxDisplayGeneral", "calibration_unit", false, "");
				DefaultModalityERMFSetting[] settings = UserPreferences.GetERMFSettings();

				this.OnPrintEvent(this, this.printer_ae_ref, this.preset_ref, printJobDoc.InnerXml, calibrationUnit, settings);
				if(this.printOK)
				{
					GenericDialog.Show(this, LR.GetString("LR_PRINT_JOB_SUCCESS"), LR.GetString("LR_PRINT"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
				}
				else
				{
					GenericDialog.Show(this, LR.GetString("LR_PRINT_JOB_FAILED"), LR.GetString("LR_PRINT"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
				}
			}
		}
		
		private void DoPaperPrint()
		{
			Cursor.Current = Cursors.WaitCursor;
			
			try
			{
				// Shows the Windows print dialog and prints through StandardPrintController, which
				// shows no progress dialog; all rendering happens in pd_PrintPage. Errors are
				// logged and reported, and the cursor is restored in every case.
				printDoc = new PrintDocument();
				printDoc.PrintPage +=new PrintPageEventHandler(pd_PrintPage);
				printDlg = new PrintDialog();
				printDlg.Document = printDoc;

				printDoc.PrintController = new StandardPrintController();

				if (printDlg.ShowDialog(this) == DialogResult.OK)
				{
					printDoc.Print();
				}
			}
			catch (Exception exception)
			{
				Log.Error("DoPaperPrint: Error executing paper print.", exception);
				GenericDialog.Show(this, LR.GetString("LR_PRINT_JOB_FAILED"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		// The PrintPage event is raised for each page to be printed.
		private void pd_PrintPage(object sender, PrintPageEventArgs e)
		{
			// Margin factors read from the printer's device context give the printable fraction of
			// the page on each axis.
			IntPtr hdc = e.Graphics.GetHdc();
			float printWidthFactor = 0;
			float printHeightFactor = 0;

			PrintableArea.GetPrintableAreaMarginFactors(hdc.ToInt32(), ref printWidthFactor, ref printHeightFactor);

			e.Graphics.ReleaseHdc(hdc);

			// PageBounds is in hundredths of an inch, so 850 by 1100 gives 8.5 by 11 inches.
			// Printable millimetres are inches times factor times 25.4; for example, 8.5 with a
			// factor of 1 gives 215 mm.
			paperWidthPaperPrint = e.PageBounds.Size.Width / 100.0;  // width in inches
			paperHeightPaperPrint = e.PageBounds.Size.Height / 100.0; // height in inches

			int paper_landscape_printable_width_mm = (int)(paperWidthPaperPrint * printWidthFactor * CompositeLayoutChooserView.INCHES_TO_MM);
			int paper_landscape_printable_height_mm = (int)(paperHeightPaperPrint * printHeightFactor * CompositeLayoutChooserView.INCHES_TO_MM);
			
			int xDpi = 0;
			int yDpi = 0;

			// Pixel sizes use the screen's pixels per inch taken from this window; for example,
			// 8.5 inches at 96 dpi with a factor of 1 gives 816 pixels.
			using ( Graphics g = Graphics.FromHwnd(this.Handle) )
			{
				IntPtr graphicsHandle = g.GetHdc();
				PrintableArea.GetPixelsPerInch(graphicsHandle.ToInt32(), ref xDpi, ref yDpi);
				g.ReleaseHdc(graphicsHandle);
			}

			pixelsWidth = (int)(paperWidthPaperPrint * printWidthFactor * xDpi);
			pixelsHeight = (int)(paperHeightPaperPrint * printHeightFactor * yDpi);

			// The measured area goes into the landscape fields for a landscape template and into
			// the portrait fields otherwise, with the other pair zeroed; BuildXml(true) reads
			// them.
			if ( orientation == OrientationEnum.LANDSCAPE )
			{
				this.paperPrintOrientation = OrientationEnum.LANDSCAPE;
				this.paper_portrait_printable_width_mm = 0;
				this.paper_portrait_printable_height_mm = 0;
				this.paper_landscape_printable_width_mm = paper_landscape_printable_width_mm;
				this.paper_landscape_printable_height_mm = paper_landscape_printable_height_mm;
			}
			else
			{
				this.paperPrintOrientation = OrientationEnum.PORTRAIT;
				this.paper_portrait_printable_width_mm = paper_landscape_printable_width_mm;
				this.paper_portrait_printable_height_mm = paper_landscape_printable_height_mm;
				this.paper_landscape_printable_width_mm = 0;
				this.paper_landscape_printable_height_mm = 0;
			}

			// The host renders the job during the paper-type preview event and returns the image
			// in paperPrintPreviewImage. It is drawn unscaled at the page origin, and only then is
			// the print audited.
			BuildXml(true);

			if(this.OnPrintPreview!=null)
			{
				this.OnPrintPreview(this, this.printer_ae_ref, this.preset_ref, printJobDoc.InnerXml, PrintJobType.paper);
			}

			if(this.paperPrintPreviewImage!=null)
			{
				e.Graphics.DrawImageUnscaled(paperPrintPreviewImage, 0, 0);
				AuditStudies[] auditStudies = CreateAuditStudies();
				this.OnAudit(this, auditStudies, AuditPrintType.PaperPrint);
			}
			else
			{
				GenericDialog.Show(this, LR.GetString("LR_FAILED_PAPER_PRINT_PREVIEW"), LR.GetString("LR_PRINT_PREVIEW"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
			}
			// Always a single page. The dialog and document are disposed here, after their last
			// use.
			e.HasMorePages = false;
			printDlg.Dispose();
			printDoc.Dispose();
		}

		/// <summary>
		/// Uses two passes with the same filter: the first counts the filled image frames to size
		/// the array, and the second fills it, so every slot is used. A study appears once for each
		/// frame holding one of its images.
		/// </summary>
		private AuditStudies[] CreateAuditStudies()
		{
			// first count images
			int counter = 0;
			foreach(Control control in Controls)
			{
				if(control.Tag != null &&  control.GetType().Name == "PictureBox")
				{
					PictureBox pictureBox = control as PictureBox;
					PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
					if(tag.dataType == "IMAGE")
					{
						if(pictureBox.Image != null || tag.scaledImage != null)
						{
							counter++;
						}
					}
				}
			}

			AuditStudies[] result = new AuditStudies[counter];
			counter = 0;

			foreach(Control control in Controls)
			{
				if(control.Tag != null &&  control.GetType().Name == "PictureBox")
				{
					PictureBox pictureBox = control as PictureBox;
					PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
					if(tag.dataType == "IMAGE")
					{
						if(pictureBox.Image != null || tag.scaledImage != null)
						{
							AuditStudies auditStudies = new AuditStudies();
							auditStudies.StudyUID = tag.studyUID;
							auditStudies.SopInstanceUID = tag.sopInstanceUID;
							result[counter++] = auditStudies;
						}
					}
				}
			}

			return result;

		}

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			ResetChooser();
			if(this.OnResetWysiwygMarkers!=null)
			{
				this.OnResetWysiwygMarkers(this);
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Saves the page-number choice and clears the layout before the host is told to close.
			this.IncludePageNumberSticky = this.chkIncPageNumber.Checked;
			ResetChooser();
			if(this.OnCloseEvent!=null)
			{
				this.OnCloseEvent(this);
			}
		}
		#endregion

		#region Dragging methods
		/// <summary>
		/// Resets the form as if only templates were loaded.
		/// </summary>
		private void ResetChooser()
		{
			// Resets every template frame, text and image alike, and clears the shared study
			// tables.
			foreach(Control control in Controls)
			{
				if(control.Tag != null &&  control.GetType().Name == "PictureBox")
				{
					PictureBox pictureBox = control as PictureBox;
					this.ResetRoamData(pictureBox);
					ResetStudyData();
				}
			}
		}

		public void ResetStudyData()
		{
			// The null checks cover calls made before Initialize has created the tables.
			if(this.studyUIDs != null)
			{
				this.studyUIDs.Clear();
			}
			if(this.textElementValuesByAttributeName != null)
			{
				this.textElementValuesByAttributeName.Clear();
			}
			if(this.textElementValuesBySubmenuItemName != null)
			{
				this.textElementValuesBySubmenuItemName.Clear();
			}
			if(this.patientNames != null)
			{
				this.patientNames.Clear();
			}
			this.selSubmenuItemIndex = -1;
			this.selAccessionNum = "";
		}

		/// <summary>
		/// Check the drag object is our target.
		/// </summary>
		private void Frame_DragEnter(object sender, DragEventArgs e)
		{
			// Drops are accepted only as a copy, only onto image frames, only when they carry a
			// Bitmap, and only while a real printer is selectable; the disabled unavailable
			// printer entry blocks drops.
			if(this.cmbPrinters.SelectedIndex != -1 && this.cmbPrinters.Enabled )
			{
				PictureBox pBox = (PictureBox) sender;
				PictureBoxTagData tag = pBox.Tag as PictureBoxTagData;
				if(tag.dataType == "IMAGE")
				{
					if (e.Data.GetDataPresent(DataFormats.Bitmap))
					{
						e.Effect = DragDropEffects.Copy; 
					}
					else
					{
						e.Effect = DragDropEffects.None; 
					}
				}
				else
				{
					e.Effect = DragDropEffects.None; 
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Performs processing on the data objects being dropped onto a picturebox (target control).
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Frame_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
                PictureBox pBox = (PictureBox)sender;

                // The image travels as a Bitmap and its description XML as Unicode text in the
                // same data object; a drop without a bitmap is ignored.
                string textData = e.Data.GetData(DataFormats.UnicodeText) as string;
                Bitmap img = e.Data.GetData(DataFormats.Bitmap) as Bitmap;
                if (img != null)
                {
                    PictureBoxTagData tag = pBox.Tag as PictureBoxTagData;
					
					// The study data of the image being replaced is released once this cell's tag
					// is reset below. DeleteStudy only removes it when no other image cell still
					// refers to the same accession number and study UID.
					string oldAccessionNum = tag.accessionNumber;
					string oldStudyUID = tag.studyUID;
					
					// The outgoing image is unmarked in the host only if no other frame shows it.
					if(CanRemoveMarker(tag.sopInstanceUID) && OnSetWysiwygMarker!=null)
					{
						OnSetWysiwygMarker(this, tag.sopInstanceUID, UN_MARK);
					}

					tag.ResetImageData();
					DeleteStudy(oldAccessionNum, oldStudyUID);
					// EnableButtons runs after loading, so the buttons reflect the new image.
					DoDragDrop(pBox, textData, img);
					EnableButtons();
				}
			}
			catch(Exception exception)
			{
				ExceptionLogger.LogException(exception, "Frame_DragDrop() failed", true);
			}
		}
		
		/// <summary>
		/// Loads the dropped data and image into the picturebox and scales the image.
		/// </summary>
		private void DoDragDrop(PictureBox pBox, string theXmlData, Bitmap theImage)
		{			
			// Shared by drops and paste. It keeps the full image for later copy and cut, loads the
			// XML, forces text headers on once two studies are present, and then scales by the
			// frame's mode.
			PictureBoxTagData tag = pBox.Tag as PictureBoxTagData;

			// save the full sized image
			tag.originalImage = theImage;
			
			bool validTagData = LoadDropDataXML(pBox, theXmlData);

			// always show text headers for multiple studies
			if(studyUIDs.Count > 1)
			{
				this.chkShowTextHeaders.Checked = true;
			}

			ShowTextHeaders(this.chkShowTextHeaders.Checked);

			if(tag.attribute == "scale_to_fit")
			{
				ScaleImageToFit(pBox, theImage);
			}
			else if(tag.attribute == "scale_true_size")
			{
				if(validTagData)
				{
					ScaleImageTrueSize(pBox, theImage);
				}
				else
				{
					// When true-size data is missing, a message covering the grid is shown
					// instead; clicking the message hides it.
					this.lblMsg.Size = new Size(this.grid.Width, this.grid.Height);
					this.lblMsg.Location = new Point(this.grid.Left, this.grid.Top);
					this.lblMsg.Text = LR.GetString("LR_NOT_ENOUGH_INFO_FOR_SCALE");
					this.lblMsg.Show();
					this.lblMsg.BringToFront();
				}
			}
		}
		
		/// <summary>
		/// Writes the localised header, built from the patient name and accession number, into
		/// every text frame; it is shown only while headers are enabled.
		/// </summary>
		private void CreateTextHeader(string theAccessionNum)
		{
			foreach(Control control in Controls)
			{
				if(control.Tag != null &&  control.GetType().Name == "PictureBox")
				{
					PictureBox pictureBox = control as PictureBox;
					PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
					if(tag.dataType == "TEXT")
					{
						tag.textHeader =  LR.GetString("LR_COMPOSITE_LAYOUT_HEADER", 
							Convert.ToString(this.patientNames[theAccessionNum]), theAccessionNum) + "   ";
					}
				}
			}
		}

		/// <summary>
		/// Shows a hand cursor over roamable frames; dragging with the left button moves the image.
		/// </summary>
		private void Frame_MouseMove(object sender, MouseEventArgs e)
		{
			PictureBox pBox = (PictureBox)sender;
			PictureBoxTagData tag = pBox.Tag as PictureBoxTagData;
			if(tag.CanRoamX(pBox.Width) || tag.CanRoamY(pBox.Height))
			{
	            Cursor.Current = Cursors.Hand;
	            if (e.Button == MouseButtons.Left )
				{
					Cursor.Current = Cursors.SizeAll;
					RoamImage(pBox, e.X, e.Y);
				}
			}
		}

		private void Frame_MouseDown(object sender, MouseEventArgs e)
		{
			// set cursor as hand cursor  
			PictureBox pictureBox = (PictureBox)sender;
			PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
			// Any press, including the right click that opens a context menu, makes this the
			// selected frame. On roamable frames the press point also seeds the drag.
			if(tag.CanRoamX(pictureBox.Width) || tag.CanRoamY(pictureBox.Height))
			{
				Cursor.Current = Cursors.SizeAll;
				this.mousePos.X = e.X;
				this.mousePos.Y = e.Y;
			}
			this.selFrame = pictureBox;
		}

		private void Frame_Paint(object sender, PaintEventArgs e)
		{
			PictureBox pictureBox = (PictureBox)sender;
			PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
			// Draws the scaled image at its roam offset after the PictureBox's own painting;
			// frames that show their image through Image have no scaledImage.
			if(tag.dataType == "IMAGE")
			{
				if( tag.scaledImage!=null)
				{
					e.Graphics.DrawImageUnscaled(tag.scaledImage, tag.scaledOffset.X, tag.scaledOffset.Y);
				}
			}
		}

		private void lblMsg_MouseMove(object sender, MouseEventArgs e)
		{
			Cursor.Current = Cursors.Hand;
		}

		private void lblMsg_MouseDown(object sender, MouseEventArgs e)
		{
			// Clicking the overlay message dismisses it.
			this.lblMsg.Text = "";
			this.lblMsg.Hide();
		}

		#endregion

		#region Properties
		/// <summary>
		/// Get/set the xml node.
		/// </summary>
		public XmlNode Node
		{
			get{ return this.node; }
			set{ node = value; }
		}
		
		/// <summary>
		/// Gets or sets the error msg.
		/// </summary>
		public string ErrorMsg
		{
			get{ return errorMsg; }
			set{ errorMsg = value; }
		}

		/// <summary>
		/// Public property for setting the print ok flag.
		/// </summary>
		public bool PrintOK
		{
			get {return printOK;}
			set {printOK = value;}
		}
		
		public WYSIWYGConfigData[] ConfigData
		{
			get{ return this.configData;}
			set{ this.configData = value;}
		}

		public void SetNode(XmlNode theNode)
		{
			node =	theNode;
		}

		public void SetErrorMsg(string theErrorMsg)
		{
			ErrorMsg =	theErrorMsg;
		}

		public void SetConfigData(WYSIWYGConfigData[] theConfigData)
		{
			this.configData =	theConfigData;
		}

		public XmlNode TextValuesRelpyNode
		{
			get{ return this.textValuesRelpyNode;}
			set{ this.textValuesRelpyNode = value;}
		}
		
		public Bitmap PrintPreviewImage
		{
			get{ return this.printPreviewImage; }
			set{ printPreviewImage = value ; }
		}

		public Bitmap PaperPrintPreviewImage
		{
			get {return this.paperPrintPreviewImage; }
			set {paperPrintPreviewImage = value; }
		}

		public string ReportText
		{
			get{ return this.reportText;}
			set{ this.reportText = value;}
		}

		public ReportBodyFormat Format
		{
			get { return this.format; }
			set { this.format = value; }
		}
		
		public IThumbnailAffineTransform ThumbnailTransform
		{
			set 
			{ 
				// Must be set before images are dropped, because the scaling and roam-translation
				// methods call it.
				thumbnailTransform = value;
			}
		}

		#endregion

		/// <summary>
		/// Initializes the component with the given Xml.
		/// Creates the printer and preset combos.
		/// </summary>
		/// <returns>true if init is successful else false</returns>
		public override bool Initialize()
		{
			// The configuration node must contain SUCCESS with a success value of TRUE in any
			// letter case. Otherwise a no-printers message covers the grid area and the form stays
			// disabled.
			string impresStr = this.node.SelectSingleNode("SUCCESS").Attributes["success"].Value;

			if(impresStr.ToUpper() != "TRUE")
			{
				this.lblMsg.Size = new Size(this.grid.Width, this.grid.Height);
				this.lblMsg.Location = new Point(this.grid.Left, this.grid.Top);
				this.lblMsg.Text = LR.GetString("LR_NO_PRINTERS_INSTALLED");
				this.lblMsg.Show();
				this.lblMsg.BringToFront();
				return false;
			}

			EnableForm(true);
			this.templateName = "";
			// Lists, menus and tables are created here, so no method that uses them can work
			// before Initialize succeeds.
			templates = new ArrayList();
			printers = new ArrayList();
			presets = new ArrayList();

			// image context menu
			imageContextMenu = new System.Windows.Forms.ContextMenu();
			imageContextMenu.Popup +=new EventHandler(imageContextMenu_Popup);
			
			// text context menu
			textContextMenu = new System.Windows.Forms.ContextMenu();
			textContextMenu.Popup +=new EventHandler(textContextMenu_Popup);

			//text submenu stuff
			submenuItems = new ArrayList();
			userDefinedTextContextMenu = new System.Windows.Forms.ContextMenu();
			userDefinedTextContextMenu.Popup +=new EventHandler(userDefinedTextContextMenu_Popup);

			studyUIDs = new Hashtable();
			textElementValuesByAttributeName = new Hashtable();
			textElementValuesBySubmenuItemName  = new Hashtable();
			patientNames = new Hashtable();
			attributeNameToSubmenuItemName = new Hashtable();
			studyUIDsClipboard = new Hashtable();
			textElementValuesByAttributeNameClipboard = new Hashtable();
			textElementValuesBySubmenuItemNameClipboard  = new Hashtable();
			patientNamesClipboard = new Hashtable();

			// Display names must exist before a template is selected, because the selection
			// handler renames tooltips from them.
			if(this.configData[TEXT_ATTRIBUTES]!=null)
			{
				GetAttributeDisplayNames();
			}

			if(this.configData[TEMPLATES]!=null)
			{
				// templates and attributes
				PopulateTemplateNamesCombo();

				if(this.cmbTemplateNames.Items.Count > 0)
				{
					// Selecting index 0 loads the first template, its printers and its presets
					// through the selection handlers.
					this.cmbTemplateNames.SelectedIndex = 0;
				}
				else
				{
					// Without templates, an unavailable entry is shown and the whole form is
					// disabled.
					XMLComboBoxItem xmlItem = new XMLComboBoxItem(LR.GetString("LR_UNAVAILABLE"), "", "");

					this.cmbTemplateNames.Items.Add(xmlItem.DisplayValue);
					this.templates.Add(xmlItem);

					this.cmbTemplateNames.SelectedIndex = 0;
					this.cmbTemplateNames.Enabled = false;
					this.cmbTemplateNames.Enabled = false;
					EnableForm(false);
				}
			}
			Invalidate();
			return true;
		}

		public void Reset()
		{
			// Clears the layout and tells the host to drop all its markers, as the Reset button
			// does.
			ResetChooser();
			if(this.OnResetWysiwygMarkers!=null)
			{
				this.OnResetWysiwygMarkers(this);
			}
		}

		private void imageContextMenu_Popup(object sender, EventArgs e)
		{
			// The menu is rebuilt on every opening for selFrame. A filled frame gets Cut, Copy,
			// Paste and Delete, with Paste enabled only when a study is on the clipboard; an empty
			// frame gets Paste alone when possible. Without a selected printer the menu stays
			// empty.
			PictureBoxTagData tag = selFrame.Tag as PictureBoxTagData;
			if(selFrame.Image != null || tag.scaledImage != null)
			{
				if(this.cmbPrinters.SelectedIndex != -1)
				{
					imageContextMenu.MenuItems.Clear();
					MenuItem menuItemCut = new MenuItem(LR.GetString("LR_CUT"));
					MenuItem menuItemCopy = new MenuItem(LR.GetString("LR_COPY"));
					MenuItem menuItemPaste = new MenuItem(LR.GetString("LR_PASTE"));
					MenuItem menuItemDelete = new MenuItem(LR.GetString("LR_DELETE"));

					imageContextMenu.MenuItems.Add(menuItemCut);
					imageContextMenu.MenuItems.Add(menuItemCopy);
					imageContextMenu.MenuItems.Add(menuItemPaste);
					imageContextMenu.MenuItems.Add(menuItemDelete);

					menuItemPaste.Enabled = CanPasteImage();

					menuItemCut.Click +=new EventHandler(menuItemCut_Click);
					menuItemCopy.Click +=new EventHandler(menuItemCopy_Click);
					menuItemPaste.Click +=new EventHandler(menuItemPaste_Click);
					menuItemDelete.Click +=new EventHandler(menuItemDelete_Click);
				}
				else
				{
					imageContextMenu.MenuItems.Clear();
				}
			}
			else if(CanPasteImage() && this.cmbPrinters.SelectedIndex != -1)
			{
				imageContextMenu.MenuItems.Clear();
				MenuItem menuItemPaste = new MenuItem("Paste");
				imageContextMenu.MenuItems.Add(menuItemPaste);
				menuItemPaste.Click +=new EventHandler(menuItemPaste_Click);
			}
			else
			{
				imageContextMenu.MenuItems.Clear();
			}
		}

		private void menuItemCut_Click(object sender, EventArgs e)
		{
			// The clipboard is filled before DeleteStudy, so the study's text tables survive the
			// removal. If no image remains afterwards, the whole chooser is reset.
			PictureBoxTagData tag = selFrame.Tag as PictureBoxTagData;
			copiedImage = tag.originalImage;
			copiedXmlData = tag.xmlData;

			string studyUID = tag.studyUID;
			string accessionNum = tag.accessionNumber;

			if(CanRemoveMarker(tag.sopInstanceUID) && OnSetWysiwygMarker!=null)
			{
				OnSetWysiwygMarker(this, tag.sopInstanceUID, UN_MARK);
			}

			selFrame.Image = null;
			tag.ResetImageData();
			EnableButtons();
			CopyStudyToClipboard(accessionNum, studyUID);
			DeleteStudy(accessionNum, studyUID);
			
			if(!HasImages(""))
			{
				ResetChooser();
			}	
		}

		private void menuItemCopy_Click(object sender, EventArgs e)
		{
			// Keeps a reference to the original image and its XML and snapshots the study tables;
			// the frame itself is unchanged.
			PictureBoxTagData tag = selFrame.Tag as PictureBoxTagData;
			copiedImage = tag.originalImage;
			copiedXmlData = tag.xmlData;

			string studyUID = tag.studyUID;
			string accessionNum = tag.accessionNumber;
			
			CopyStudyToClipboard(accessionNum, studyUID);
		}

		private void menuItemPaste_Click(object sender, EventArgs e)
		{
			// The old study's accession number and UID are read before DoDragDrop overwrites the
			// tag. After the clipboard entries are restored, the old study is dropped if no other
			// frame uses it.
			PictureBoxTagData tag = selFrame.Tag as PictureBoxTagData;

			string studyUID = tag.studyUID;
			string accessionNum = tag.accessionNumber;

			if(CanRemoveMarker(tag.sopInstanceUID) && OnSetWysiwygMarker!=null)
			{
				OnSetWysiwygMarker(this, tag.sopInstanceUID, UN_MARK);
			}

			DoDragDrop(selFrame, this.copiedXmlData, this.copiedImage);
			EnableButtons();
			PasteStudyFromClipboard();
			DeleteStudy(accessionNum, studyUID);
		}

		private void menuItemDelete_Click(object sender, EventArgs e)
		{
			DeleteImage();
			if(!HasImages(""))
			{
				ResetChooser();
			}
		}

		private void DeleteImage()
		{
			// Unmarks the image if this was its only frame, clears the frame, and drops its study
			// when no other frame still holds it.
			PictureBoxTagData tag = selFrame.Tag as PictureBoxTagData;

			string studyUID = tag.studyUID;
			string accessionNum = tag.accessionNumber;
			
			if(CanRemoveMarker(tag.sopInstanceUID) && OnSetWysiwygMarker!=null)
			{
				OnSetWysiwygMarker(this, tag.sopInstanceUID, UN_MARK);
			}

			tag.ResetImageData();
			selFrame.Image = null;
			EnableButtons();

			DeleteStudy(accessionNum, studyUID);
		}

		public void DeleteStudy(string theAcessionNum, string theStudyUID)
		{
            // We should only delete when there are no more frames
			// containing this accession number.
			if(CanDeleteStudy(theAcessionNum, theStudyUID))
			{
				this.studyUIDs.Remove(theStudyUID);
				this.patientNames.Remove(theAcessionNum);
				this.textElementValuesByAttributeName.Remove(theAcessionNum);
				this.textElementValuesBySubmenuItemName.Remove(theAcessionNum);
				if(this.selAccessionNum == theAcessionNum)
				{
					this.selAccessionNum = "";
				}
			}
		}

		public bool CanDeleteStudy(string theAcessionNum, string theStudyUID)
		{
			// True when no image frame has both this accession number and this study UID.
			bool canDelete = true;
			int counter = 0;
			foreach(Control control in Controls)
			{
				if(control.Tag != null &&  control.GetType().Name == "PictureBox")
				{
					PictureBox pictureBox = control as PictureBox;
					PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
					if(tag.dataType == "IMAGE" &&
						tag.accessionNumber == theAcessionNum &&
						tag.studyUID == theStudyUID)
					{
						counter++;
					}
				}
			}

			if(counter>0)
			{
				canDelete = false;
			}
			return canDelete;
		}

		/// <summary>
		/// Checks whether an image is present, optionally for the given accession number.
		/// </summary>
		/// <returns></returns>
		private bool HasImages(string theAccessionNum)
		{
			// A frame counts as filled when it has Image (unmagnified scale to fit) or scaledImage
			// (magnified or true size). A non-empty accession number restricts the search to that
			// study.
			bool hasImages = false;
			foreach(Control control in Controls)
			{
				if(control.Tag != null &&  control.GetType().Name == "PictureBox")
				{
					PictureBox pictureBox = control as PictureBox;
					PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
					if(tag.dataType == "IMAGE" )
					{
						if(pictureBox.Image != null || tag.scaledImage != null)
						{
							if(theAccessionNum.Length > 0)
							{
								if(tag.accessionNumber == theAccessionNum)
								{
									hasImages = true;
									break; 
								}
							}
							else
							{
								hasImages = true;
								break; 
							}
						}
					}
				}
			}
			return hasImages;
		}

		private bool HasTextElement()
		{
			// True as soon as any template frame holds text.
			bool hasTextElement = false;
			foreach(Control control in Controls)
			{
				if(control.Tag != null &&  control.GetType().Name == "PictureBox")
				{
					PictureBox pictureBox = control as PictureBox;
					PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
					if(tag.dataType == "TEXT" )
					{
						hasTextElement = true;
						break; 
					}
				}
			}
			return hasTextElement;
		}
		
		private bool HasReportTextElement()
		{
			// Matches only frames whose attribute is exactly the report text string below.
			bool hasReportTextElement = false;
			foreach(Control control in Controls)
			{
				if(control.Tag != null &&  control.GetType().Name == "PictureBox")
				{
					PictureBox pictureBox = control as PictureBox;
					PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
					if(tag.dataType == "TEXT" && tag.attribute == "study:report_text:999")
					{
						hasReportTextElement = true;
						break; 
					}
				}
			}
			return hasReportTextElement;
		}

		public bool CanRemoveMarker(string sop_instance_uid)
		{
			// Called before the frame is cleared, so the frame itself is counted. The result is
			// true when at most one frame shows the SOP instance, and false when it also appears
			// elsewhere or the UID is empty.
			if(sop_instance_uid.Length == 0)
			{
				return false;
			}

			bool canRemove = true;
			int counter = 0;
			foreach(Control control in Controls)
			{
				if(control.Tag != null &&  control.GetType().Name == "PictureBox")
				{
					PictureBox pictureBox = control as PictureBox;
					PictureBoxTagData tag = pictureBox.Tag as PictureBoxTagData;
					if(tag.dataType == "IMAGE" && tag.sopInstanceUID == sop_instance_uid )
					{
						counter++;
					}
				}
			}

			if(counter > 1)
			{
				canRemove = false;
			}
			
			return canRemove;
		}

		private void CopyStudyToClipboard(string theAcessionNum, string theStudyUID)
		{
			// Replaces the clipboard with the entries of one study, looked up by its UID and
			// accession number.
			studyUIDsClipboard.Clear();
			patientNamesClipboard.Clear();
			textElementValuesByAttributeNameClipboard.Clear();
			textElementValuesBySubmenuItemNameClipboard.Clear();

			studyUIDsClipboard[theStudyUID] = studyUIDs[theStudyUID];
			patientNamesClipboard[theAcessionNum] = patientNames[theAcessionNum];
			textElementValuesByAttributeNameClipboard[theAcessionNum] = textElementValuesByAttributeName[theAcessionNum];
			textElementValuesBySubmenuItemNameClipboard[theAcessionNum] = textElementValuesBySubmenuItemName[theAcessionNum];
		}

		private void PasteStudyFromClipboard()
		{
			// Merges the clipboard entries into the live tables, keeping any existing entry with
			// the same key.
			IDictionaryEnumerator idEnumerator = studyUIDsClipboard.GetEnumerator();
			while(idEnumerator.MoveNext())
			{
				if(!studyUIDs.ContainsKey(idEnumerator.Key))
				{
					studyUIDs.Add(idEnumerator.Key, idEnumerator.Value);
				}
			}

			idEnumerator = patientNamesClipboard.GetEnumerator();
			while(idEnumerator.MoveNext())
			{
				if(!patientNames.ContainsKey(idEnumerator.Key))
				{
					patientNames.Add(idEnumerator.Key, idEnumerator.Value);
				}
			}

			idEnumerator = textElementValuesByAttributeNameClipboard.GetEnumerator();
			while(idEnumerator.MoveNext())
			{
				if(!textElementValuesByAttributeName.ContainsKey(idEnumerator.Key))
				{
					textElementValuesByAttributeName.Add(idEnumerator.Key, idEnumerator.Value);
				}
			}

			idEnumerator = textElementValuesBySubmenuItemNameClipboard.GetEnumerator();
			while(idEnumerator.MoveNext())
			{
				if(!textElementValuesBySubmenuItemName.ContainsKey(idEnumerator.Key))
				{
					textElementValuesBySubmenuItemName.Add(idEnumerator.Key, idEnumerator.Value);
				}
			}
		}

		public bool CanPasteImage()
		{
			// Paste is possible once a cut or copy has stored a study on the clipboard.
			bool canPaste = false;
			if(this.studyUIDsClipboard.Count > 0)
			{
				canPaste = true;
			}

			return canPaste;
		}

		private void textContextMenu_Popup(object sender, EventArgs e)
		{
			// Lists each study present as the patient name and accession number, and checks the
			// one last chosen; GetAccessionNumberFromMenu reads the accession number back from
			// that text.
			if(HasImages(""))
			{
				textContextMenu.MenuItems.Clear();
				IDictionaryEnumerator idEnumerator =  patientNames.GetEnumerator();
				string menuItemText = "";
				while(idEnumerator.MoveNext())
				{
					menuItemText = (string)idEnumerator.Value +
						" " + (string)idEnumerator.Key;
					MenuItem mnuItem = new MenuItem();
					mnuItem.Text = menuItemText;
					textContextMenu.MenuItems.Add(mnuItem);
					mnuItem.Click +=new EventHandler(textMenu_Click);
				}

				// check the selected accession number if any
				foreach(MenuItem mnuItem in textContextMenu.MenuItems)
				{
					string accNum = GetAccessionNumberFromMenu(mnuItem);
					if(accNum == selAccessionNum)
					{
						mnuItem.Checked = true;
					}
				}
			}
			else
			{
				textContextMenu.MenuItems.Clear();
			}
		}

		private void textMenu_Click(object sender, EventArgs e)
		{
			// Fills the selected text frame with the chosen study's value for the frame's
			// attribute, then rebuilds its tooltip the same way ShowTextHeaders does.
			MenuItem mnuItem	=	sender as MenuItem;
			string	accNum		=	GetAccessionNumberFromMenu(mnuItem);
			this.selAccessionNum = accNum;

			Hashtable attributeHashTable =	this.textElementValuesByAttributeName[this.selAccessionNum] as Hashtable;
			PictureBoxTagData tag =			this.selFrame.Tag as PictureBoxTagData;
			string	attrStr				= tag.attribute;
			string[] toks				= attrStr.Split(new char [] {':'});
			string attrValue			= attributeHashTable[toks[1]] as string;
			tag.dataString = attrValue;
			
			string tip = "";
			string textHeader = "";
			if(chkShowTextHeaders.Checked)
			{
				textHeader =  tag.textHeader;
			}

			if(tag.dataString.Length == 0)
			{
				tip = textHeader + tag.displayName;
			}
			else if (toks[1] == "report_text")
			{
				tip = textHeader + tag.displayName + ":\n" + tag.dataString;
			}
			else
			{
				tip = textHeader + tag.displayName + ": " + tag.dataString;
			}

			tag.toolTip.SetToolTip(this.selFrame, tip);
		}
		
		private void AddContextMenuItems()
		{
			// primary key is accession number, user in our case
			IDictionaryEnumerator idEnumerator =  this.patientNames.GetEnumerator();
			string menuItemText = "";
			while(idEnumerator.MoveNext())
			{
				menuItemText = (string)idEnumerator.Value +
					" " + (string)idEnumerator.Key;
				MenuItem mnuItem = new MenuItem();
				mnuItem.Text = menuItemText;
				foreach(string item in this.submenuItems)
				{
					MenuItem mnuSubItem = new MenuItem();
					mnuSubItem.Text = item;
					mnuItem.MenuItems.Add(mnuSubItem);
					mnuSubItem.Click +=new EventHandler(mnuItem_Click);
				}
				userDefinedTextContextMenu.MenuItems.Add(mnuItem);
			}
		}

		private string GetAccessionNumberFromMenu(MenuItem menuItem)
		{
			// Returns the text after the last space; for example, "P,Q 4711" gives "4711". The "*"
			// or space prefix added by the popup does not change the result.
			string result = "";
			int idx = menuItem.Text.LastIndexOf(' ', menuItem.Text.Length-1);
			result = menuItem.Text.Substring(idx+1, menuItem.Text.Length-idx-1);
			return result;
		}

		/// <summary>
		/// Handles the user defined text sub menu clicks.
		/// </summary>
		public void mnuItem_Click(object sender, EventArgs e)
		{
			// The parent item identifies the study. Free-form text comes from a dialog and stays
			// empty if the dialog is cancelled; any other item takes that study's value by submenu
			// name.
			MenuItem subMenuItem =	sender as MenuItem;
			MenuItem menuItem =		subMenuItem.Parent as MenuItem;
			string dataStr =		"";
			string	accNum =		GetAccessionNumberFromMenu(menuItem);
			this.selAccessionNum = accNum;

			if(subMenuItem.Text == LR.GetString("LR_FREEFORM_TEXT"))
			{
				FreeFormTextDlg ffDlg =	 new FreeFormTextDlg();
				ffDlg.StartPosition = FormStartPosition.CenterParent;
				new ExceptionLogger(ffDlg);
				ffDlg.ShowDialog(this);
	
				if(ffDlg.DialogResult == DialogResult.OK)
				{
					dataStr = ffDlg.GetText();
				}

				ffDlg.Dispose();

			}
			else
			{
				Hashtable ht = textElementValuesBySubmenuItemName[this.selAccessionNum] as Hashtable;
				dataStr = ht[subMenuItem.Text] as string;
			}

			// The index is remembered so the next popup can check the same submenu item.
			selSubmenuItemIndex = subMenuItem.Index;

			PictureBoxTagData tag = selFrame.Tag as PictureBoxTagData;
			tag.textHeader =  LR.GetString("LR_COMPOSITE_LAYOUT_HEADER", 
				this.patientNames[accNum].ToString(), accNum) +
				"   ";
			// The data string starts with the item label; report text gets a line break after the
			// label.
			if(reportTextID == subMenuItem.Text)
			{
				tag.dataString = subMenuItem.Text + ": \n" + dataStr;
			}
			else
			{
				tag.dataString = subMenuItem.Text + ": " + dataStr;
			}

			string tip = "";
			string textHeader = "";
			if(chkShowTextHeaders.Checked)
			{
				textHeader = tag.textHeader;
			}

			if(tag.dataString.Length == 0)
			{
				tip = textHeader;
			}
			else
			{
				tip = textHeader + tag.dataString;
			}

			tag.toolTip.SetToolTip(selFrame, tip);
		}

		private void userDefinedTextContextMenu_Popup(object sender, EventArgs e)
		{
			// The menu is rebuilt on each opening. After a choice, the chosen study's item gets a
			// check on the remembered submenu index; with several studies, it also gets a "*"
			// prefix while the other items get a space.
			if(HasImages(""))
			{
				userDefinedTextContextMenu.MenuItems.Clear();
				AddContextMenuItems();
				foreach(MenuItem menuItem in userDefinedTextContextMenu.MenuItems)
				{
					string accNum = GetAccessionNumberFromMenu(menuItem);
					if(selSubmenuItemIndex >= 0)
					{
						string fst = menuItem.Text;
						if(accNum == this.selAccessionNum)
						{	
							if(this.textElementValuesBySubmenuItemName.Count > 1)
							{
							menuItem.Text = "*" + fst;
							}

							menuItem.MenuItems[selSubmenuItemIndex].Checked = true;
						}
						else
						{
							if(this.textElementValuesBySubmenuItemName.Count > 1)
							{
								menuItem.Text = " " + fst;
							}
						}
					}
				}
			}
			else
			{
				userDefinedTextContextMenu.MenuItems.Clear();
			}
		}
	}
}

/*
 * Shows the picture attachments of an attachment set one at a time in an ImageViewer. A strip of
 * controls above it steps through attachments and through the pages of multi-frame images, and
 * zooms, rotates, inverts and prints. UpdateDisplay only stores the attachment list and resets the
 * indexes; PrepareSelection then calls OnSelectedIndexChanged, which is the single place that
 * decodes and shows an image. The attachment and page arrows change _indexShownAttachment or
 * pageIndex and call it again, and each decoded Bitmap is handed to the viewer, which disposes the
 * previous one. The Layout handlers then size the panels from their children, and a ResizeRequest
 * is raised when the viewer would like more height.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Resources;
using System.Globalization;
using System.Management;
using log4net;
using System.Windows.Forms;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Instrumentation;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea
{
	public class PictureAttachmentViewer : UserControl, IAttachmentViewer
    {
        /// <summary>
        /// Screen number from the GUI configuration; in this class it only picks the font of the
        /// two attachment arrow buttons.
        /// </summary>
        private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
	
		// Declares a logger that logs with its full class name.
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.PictureAttachmentViewer");

		/// <summary>
		/// Upper bound in pixels for a displayed image; larger images are scaled down in
		/// OnSelectedIndexChanged, keeping their aspect ratio.
		/// </summary>
		const int A4_150DPI_WIDTH  = 1240;
		const int A4_150DPI_HEIGHT = 1754;

		#region IAttachmentViewer Members
		/// <summary>
		/// Raised at the end of OnSelectedIndexChanged, carrying the preferred height, when that
		/// height exceeds the control's current Height and requests are not suppressed.
		/// </summary>
		public event Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.ResizeRequestEventHandler ResizeRequest;

		/// <summary>
		/// Loads and shows the attachment that UpdateDisplay selected; UpdateDisplay loads nothing
		/// itself, so this call is what puts the first image on screen.
		/// </summary>
		public void PrepareSelection()
		{
			OnSelectedIndexChanged();
		}
		#endregion

		// members: user interface
		private ImageViewer imageViewer;
		private System.Windows.Forms.Panel controlPanel;
		private System.Windows.Forms.Label _labelSelected;
		private System.Windows.Forms.Label userLabelSelected;
		private System.Windows.Forms.Label scanLabel;
		private System.Windows.Forms.Label pageLabel;
		private System.Windows.Forms.Label pageSelector;
		private System.Windows.Forms.Panel scanPanel;
		private System.Windows.Forms.Panel userPanel;
		private System.Windows.Forms.Panel toolbarPanel;
		private System.Windows.Forms.Panel pagePanel;
		private CooperButton zoomInButton;
		private CooperButton zoomOutButton;
		private CooperButton pixelSizeButton;
		private CooperButton fitWidthButton;
		private CooperButton fitHeightButton;
		private CooperButton rotateLeftButton;
		private CooperButton rotateRightButton;
		private CooperButton invertButton;
		private CooperButton pageLeftButton;
		private CooperButton pageRightButton;
		private CooperButton printButton;
		private ZenlaDex.Framework.CustomToolTip toolTip;
		private CooperButton _buttonLeft;
		private CooperButton _buttonRight;

		// members: rest
		private SortedList _shownAtts;
		/// <summary>
		/// Position in _shownAtts of the attachment on screen, or -1 when the set is empty; the
		/// layout handler disables the whole control strip while it is -1.
		/// </summary>
		private int _indexShownAttachment;
		/// <summary>
		/// Frame count of the current image, reset to 0 on each load; it stays 0 when the item is
		/// not a byte array or fails to decode, which hides the page controls.
		/// </summary>
		private int pageCount;
        /// <summary>
        /// Zero-based frame of a multi-page image; reset to 0 whenever another attachment is
        /// chosen, so that it starts inside the new image's frame range.
        /// </summary>
        private int pageIndex;
		private bool _suppressResizeRequests;

		// constructor
		public PictureAttachmentViewer()
		{
			InitializeComponent();
			imageViewer.Initialise();
		}

		/// <summary>
		/// Releases the bitmaps loaded into the buttons by InitializeComponent and the tooltip; the
		/// tooltip field is cleared, so a second call skips it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
            {
                if (_buttonLeft.Image != null)
		        {
			        _buttonLeft.Image.Dispose();
		        }

                if (_buttonRight.Image != null)
		        {
			        _buttonRight.Image.Dispose();
		        }

                if (zoomInButton.Image != null)
		        {
			        zoomInButton.Image.Dispose();
		        }

                if (zoomOutButton.Image != null)
		        {
			        zoomOutButton.Image.Dispose();
		        }

                if (pixelSizeButton.Image != null)
		        {
			        pixelSizeButton.Image.Dispose();
		        }

                if (fitWidthButton.Image != null)
		        {
			        fitWidthButton.Image.Dispose();
		        }

                if (fitHeightButton.Image != null)
		        {
			        fitHeightButton.Image.Dispose();
		        }

                if (rotateLeftButton.Image != null)
		        {
			        rotateLeftButton.Image.Dispose();
		        }

                if (rotateRightButton.Image != null)
		        {
			        rotateRightButton.Image.Dispose();
		        }

                if (invertButton.Image != null)
		        {
			        invertButton.Image.Dispose();
		        }

                if (pageLeftButton.Image != null)
		        {
			        pageLeftButton.Image.Dispose();
		        }

                if (pageRightButton.Image != null)
		        {
			        pageRightButton.Image.Dispose();
		        }

                if (printButton.Image != null)
		        {
			        printButton.Image.Dispose();
		        }

				if (toolTip != null)
				{
					toolTip.Dispose();
					toolTip = null;
				}
			}
		
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the control tree: four grey panels inside the black controlPanel hold the user
		/// label, the toolbar, the attachment arrows and the page arrows. Most buttons start at
		/// (0,0) because the panels' Layout handlers position them.
		/// </summary>
		private void InitializeComponent()
        {
            this.imageViewer = new ImageViewer();
            this.controlPanel = new System.Windows.Forms.Panel();
            this._buttonRight = new CooperButton();
            this._labelSelected = new System.Windows.Forms.Label();
            this.userLabelSelected = new System.Windows.Forms.Label();
            this.scanLabel = new System.Windows.Forms.Label();
            this._buttonLeft = new CooperButton();
            this.zoomInButton = new CooperButton();
            this.zoomOutButton = new CooperButton();
            this.pixelSizeButton = new CooperButton();
            this.fitWidthButton = new CooperButton();
            this.fitHeightButton = new CooperButton();
            this.rotateLeftButton = new CooperButton();
            this.rotateRightButton = new CooperButton();
            this.invertButton = new CooperButton();
            this.pageLeftButton = new CooperButton();
            this.pageLabel = new System.Windows.Forms.Label();
            this.pageSelector = new System.Windows.Forms.Label();
            this.pageRightButton = new CooperButton();
            this.printButton = new CooperButton();
            this.scanPanel = new System.Windows.Forms.Panel();
            this.userPanel = new System.Windows.Forms.Panel();
            this.toolbarPanel = new System.Windows.Forms.Panel();
            this.pagePanel = new System.Windows.Forms.Panel();
            this.controlPanel.SuspendLayout();
            this.SuspendLayout();

            // imageViewer
            this.imageViewer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.imageViewer.FilterStatusInvert = true;
            this.imageViewer.Image = null;
            this.imageViewer.Location = new System.Drawing.Point(8, 40);
            this.imageViewer.Name = "imageViewer";
            this.imageViewer.Size = new System.Drawing.Size(516, 188);
            this.imageViewer.TabIndex = 2;

            // controlPanel
            this.controlPanel.BackColor = System.Drawing.Color.Black;
            this.controlPanel.Controls.Add(this.pagePanel);
            this.controlPanel.Controls.Add(this.scanPanel);
            this.controlPanel.Controls.Add(this.toolbarPanel);
            this.controlPanel.Controls.Add(this.userPanel);
            this.controlPanel.Location = new System.Drawing.Point(8, 8);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.Size = new System.Drawing.Size(516, 24);
            this.controlPanel.TabIndex = 5;

            // user panel
            this.userPanel.BackColor = CooperColors.Grey1;
            this.userPanel.Name = "userPanel";
            this.userPanel.Controls.Add(this.userLabelSelected);
            this.userPanel.Layout += new System.Windows.Forms.LayoutEventHandler(this.userPanel_Layout);

            // toolbar panel
            this.toolbarPanel.BackColor = CooperColors.Grey1;
            this.toolbarPanel.Name = "toolbarPanel";
            this.toolbarPanel.Controls.Add(this.invertButton);
            this.toolbarPanel.Controls.Add(this.rotateRightButton);
            this.toolbarPanel.Controls.Add(this.rotateLeftButton);
            this.toolbarPanel.Controls.Add(this.fitHeightButton);
            this.toolbarPanel.Controls.Add(this.fitWidthButton);
            this.toolbarPanel.Controls.Add(this.pixelSizeButton);
            this.toolbarPanel.Controls.Add(this.zoomInButton);
            this.toolbarPanel.Controls.Add(this.zoomOutButton);
            this.toolbarPanel.Controls.Add(this.printButton);
            this.toolbarPanel.Layout += new System.Windows.Forms.LayoutEventHandler(this.toolbarPanel_Layout);

            // scan panel
            this.scanPanel.BackColor = CooperColors.Grey1;
            this.scanPanel.Name = "scanPanel";
            this.scanPanel.Controls.Add(this._buttonRight);
            this.scanPanel.Controls.Add(this._buttonLeft);
            this.scanPanel.Controls.Add(this._labelSelected);
            this.scanPanel.Controls.Add(this.scanLabel);
            this.scanPanel.Layout += new System.Windows.Forms.LayoutEventHandler(this.scanPanel_Layout);

            // page panel
            this.pagePanel.BackColor = CooperColors.Grey1;
            this.pagePanel.Name = "pagePanel";
            this.pagePanel.Controls.Add(this.pageRightButton);
            this.pagePanel.Controls.Add(this.pageLeftButton);
            this.pagePanel.Controls.Add(this.pageSelector);
            this.pagePanel.Controls.Add(this.pageLabel);
            this.pagePanel.Layout += new System.Windows.Forms.LayoutEventHandler(this.pagePanel_Layout);


            // buttonRight
            this._buttonRight.BackColor = CooperColors.Grey1;
            this._buttonRight.Font = GuiFonts.NormalRegular(screenIndex);
            this._buttonRight.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this._buttonRight.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_cyclecontrol-next.bmp", System.Drawing.Color.Cyan);
            this._buttonRight.Location = new System.Drawing.Point(260, 0);
            this._buttonRight.Name = "_buttonRight";
            this._buttonRight.Size = new System.Drawing.Size(24, 24);
            this._buttonRight.TabIndex = 6;
            this._buttonRight.Text = "";
            this._buttonRight.Click += new System.EventHandler(this.OnSelectedIndexPlusOne);
            // 
            // _labelSelected
            // 
            this._labelSelected.BackColor = CooperColors.Grey1;
            this._labelSelected.Location = new System.Drawing.Point(24, 0);
            this._labelSelected.Name = "_labelSelected";
            this._labelSelected.Size = new System.Drawing.Size(236, 24);
            this._labelSelected.TabIndex = 5;
            this._labelSelected.Text = " ";
            this._labelSelected.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelSelected.AutoSize = true;
            // 
            // _buttonLeft
            // 
            this._buttonLeft.BackColor = CooperColors.Grey1;
            this._buttonLeft.Font = GuiFonts.NormalRegular(screenIndex);
            this._buttonLeft.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this._buttonLeft.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_cyclecontrol-prev.bmp", System.Drawing.Color.Cyan);
            this._buttonLeft.Location = new System.Drawing.Point(0, 0);
            this._buttonLeft.Name = "_buttonLeft";
            this._buttonLeft.Size = new System.Drawing.Size(24, 24);
            this._buttonLeft.TabIndex = 2;
            this._buttonLeft.Text = "";
            this._buttonLeft.Click += new System.EventHandler(this.OnSelectedIndexMinusOne);
            // 
            // scanLabel
            // 
            this.scanLabel.BackColor = CooperColors.Grey1;
            this.scanLabel.Location = new System.Drawing.Point(24, 0);
            this.scanLabel.Name = "scanLabel";
            this.scanLabel.Size = new System.Drawing.Size(236, 24);
            this.scanLabel.TabIndex = 5;
            this.scanLabel.Text = LR.GetString("LR_SCAN");
            this.scanLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.scanLabel.AutoSize = true;
            // 
            // userLabelSelected
            // 
            this.userLabelSelected.BackColor = CooperColors.Grey1;
            this.userLabelSelected.Location = new System.Drawing.Point(24, 0);
            this.userLabelSelected.Name = "userLabelSelected";
            this.userLabelSelected.Size = new System.Drawing.Size(236, 24);
            this.userLabelSelected.TabIndex = 5;
            this.userLabelSelected.Text = " ";
            this.userLabelSelected.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.userLabelSelected.AutoSize = true;

            // PictureAttachmentViewer
            this.Controls.Add(this.controlPanel);
            this.Controls.Add(this.imageViewer);
            this.Name = "PictureAttachmentViewer";
            this.Size = new System.Drawing.Size(532, 236);
            this.controlPanel.ResumeLayout(false);
            this.ResumeLayout(false);

            // zoomInButton
            this.zoomInButton.BackColor = CooperColors.Grey1;
            this.zoomInButton.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_zoom1.bmp", System.Drawing.Color.Cyan);
            this.zoomInButton.Location = new System.Drawing.Point(0, 0);
            this.zoomInButton.Name = "zoomInButton";
            this.zoomInButton.Size = new System.Drawing.Size(24, 24);
            this.zoomInButton.TabIndex = 1;
            this.zoomInButton.Visible = true;
            this.zoomInButton.Click += new System.EventHandler(this.zoomInButton_Click);

            // zoomOutButton
            this.zoomOutButton.BackColor = CooperColors.Grey1;
            this.zoomOutButton.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_zoom2.bmp", System.Drawing.Color.Cyan);
            this.zoomOutButton.Location = new System.Drawing.Point(0, 0);
            this.zoomOutButton.Name = "zoomInButton";
            this.zoomOutButton.Size = new System.Drawing.Size(24, 24);
            this.zoomOutButton.TabIndex = 2;
            this.zoomOutButton.Visible = true;
            this.zoomOutButton.Click += new System.EventHandler(this.zoomOutButton_Click);

            // pixelSizeButton
            this.pixelSizeButton.BackColor = CooperColors.Grey1;
            this.pixelSizeButton.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_zoom3.bmp", System.Drawing.Color.Cyan);
            this.pixelSizeButton.Location = new System.Drawing.Point(0, 0);
            this.pixelSizeButton.Name = "pixelSizeButton";
            this.pixelSizeButton.Size = new System.Drawing.Size(24, 24);
            this.pixelSizeButton.TabIndex = 3;
            this.pixelSizeButton.Visible = true;
            this.pixelSizeButton.Click += new System.EventHandler(this.pixelSizeButton_Click);

            // fitWidthButton
            this.fitWidthButton.BackColor = CooperColors.Grey1;
            this.fitWidthButton.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_geometry5.bmp", System.Drawing.Color.Cyan);
            this.fitWidthButton.Location = new System.Drawing.Point(0, 0);
            this.fitWidthButton.Name = "fitWidthButton";
            this.fitWidthButton.Size = new System.Drawing.Size(24, 24);
            this.fitWidthButton.TabIndex = 4;
            this.fitWidthButton.Visible = true;
            this.fitWidthButton.Click += new System.EventHandler(this.fitWidthButton_Click);

            // fitHeightButton
            this.fitHeightButton.BackColor = CooperColors.Grey1;
            this.fitHeightButton.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_geometry4.bmp", System.Drawing.Color.Cyan);
            this.fitHeightButton.Location = new System.Drawing.Point(0, 0);
            this.fitHeightButton.Name = "fitHeightButton";
            this.fitHeightButton.Size = new System.Drawing.Size(24, 24);
            this.fitHeightButton.TabIndex = 5;
            this.fitHeightButton.Visible = true;
            this.fitHeightButton.Click += new System.EventHandler(this.fitHeightButton_Click);

            // rotateLeftButton
            this.rotateLeftButton.BackColor = CooperColors.Grey1;
            this.rotateLeftButton.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_geometry3.bmp", System.Drawing.Color.Cyan);
            this.rotateLeftButton.Location = new System.Drawing.Point(0, 0);
            this.rotateLeftButton.Name = "rotateLeftButton";
            this.rotateLeftButton.Size = new System.Drawing.Size(24, 24);
            this.rotateLeftButton.TabIndex = 6;
            this.rotateLeftButton.Visible = true;
            this.rotateLeftButton.Click += new System.EventHandler(this.rotateLeftButton_Click);

            // rotateRightButton
            this.rotateRightButton.BackColor = CooperColors.Grey1;
            this.rotateRightButton.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_geometry1.bmp", System.Drawing.Color.Cyan);
            this.rotateRightButton.Location = new System.Drawing.Point(0, 0);
            this.rotateRightButton.Name = "rotateRightButton";
            this.rotateRightButton.Size = new System.Drawing.Size(24, 24);
            this.rotateRightButton.TabIndex = 7;
            this.rotateRightButton.Visible = true;
            this.rotateRightButton.Click += new System.EventHandler(this.rotateRightButton_Click);

            // invertButton
            this.invertButton.BackColor = CooperColors.Grey1;
            this.invertButton.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_invert.bmp", System.Drawing.Color.Cyan);
            this.invertButton.Location = new System.Drawing.Point(0, 0);
            this.invertButton.Name = "invertButton";
            this.invertButton.Size = new System.Drawing.Size(24, 24);
            this.invertButton.TabIndex = 8;
            this.invertButton.Visible = true;
            this.invertButton.Click += new System.EventHandler(this.invertButton_Click);

            // pageLeftButton
            this.pageLeftButton.BackColor = CooperColors.Grey1;
            this.pageLeftButton.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_cyclecontrol-prev.bmp", System.Drawing.Color.Cyan);
            this.pageLeftButton.Location = new System.Drawing.Point(0, 0);
            this.pageLeftButton.Name = "pageLeftButton";
            this.pageLeftButton.Size = new System.Drawing.Size(24, 24);
            this.pageLeftButton.TabIndex = 8;
            this.pageLeftButton.Visible = true;
            this.pageLeftButton.Click += new System.EventHandler(this.pageLeftButton_Click);

            // pageLabel
            this.pageLabel.BackColor = CooperColors.Grey1;
            this.pageLabel.Location = new System.Drawing.Point(24, 0);
            this.pageLabel.Name = "pageLabel";
            this.pageLabel.Size = new System.Drawing.Size(236, 24);
            this.pageLabel.TabIndex = 5;
            this.pageLabel.Text = LR.GetString("LR_PAGE");
            this.pageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pageLabel.AutoSize = true;

            // pageSelector
            this.pageSelector.BackColor = CooperColors.Grey1;
            this.pageSelector.Location = new System.Drawing.Point(24, 0);
            this.pageSelector.Name = "pageSelector";
            this.pageSelector.Size = new System.Drawing.Size(236, 24);
            this.pageSelector.TabIndex = 5;
            this.pageSelector.Text = " ";
            this.pageSelector.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pageSelector.AutoSize = true;

            // pageRightButton
            this.pageRightButton.BackColor = CooperColors.Grey1;
            this.pageRightButton.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_cyclecontrol-next.bmp", System.Drawing.Color.Cyan);
            this.pageRightButton.Location = new System.Drawing.Point(0, 0);
            this.pageRightButton.Name = "pageRightButton";
            this.pageRightButton.Size = new System.Drawing.Size(24, 24);
            this.pageRightButton.TabIndex = 8;
            this.pageRightButton.Visible = true;
            this.pageRightButton.Click += new System.EventHandler(this.pageRightButton_Click);

            // printButton
            this.printButton.BackColor = CooperColors.Grey1;
            this.printButton.Image = (System.Drawing.Image)GraphicsResources.ImpaxGraphics.GetBitmap("BMP_print.bmp", System.Drawing.Color.Cyan);
            this.printButton.Location = new System.Drawing.Point(0, 0);
            this.printButton.Name = "printButton";
            this.printButton.Size = new System.Drawing.Size(24, 24);
            this.printButton.TabIndex = 9;
            this.printButton.Visible = true;
            this.printButton.Click += new System.EventHandler(this.printButton_Click);

			// toolTip
			this.toolTip = new ZenlaDex.Framework.CustomToolTip(ZenlaDex.Framework.ToolTipType.Normal);
			this.toolTip.SetBalloonText(this.zoomInButton,    this.zoomInButton.Handle,    LR.GetString("LR_ZOOM_IN"));
			this.toolTip.SetBalloonText(this.zoomOutButton,   this.zoomOutButton.Handle,   LR.GetString("LR_ZOOM_OUT"));
			this.toolTip.SetBalloonText(this.pixelSizeButton, this.pixelSizeButton.Handle, LR.GetString("LR_ZOOM_ONE_TO_ONE"));
			this.toolTip.SetBalloonText(this.fitWidthButton,  this.fitWidthButton.Handle,  LR.GetString("LR_FIT_WIDTH"));
			this.toolTip.SetBalloonText(this.fitHeightButton, this.fitHeightButton.Handle, LR.GetString("LR_FIT_HEIGHT"));
			this.toolTip.SetBalloonText(this.rotateLeftButton,  this.rotateLeftButton.Handle,  LR.GetString("LR_ROTATE_LEFT"));
			this.toolTip.SetBalloonText(this.rotateRightButton, this.rotateRightButton.Handle, LR.GetString("LR_ROTATE_RIGHT"));
			this.toolTip.SetBalloonText(this.invertButton,  this.invertButton.Handle,  LR.GetString("LR_INVERT"));
			this.toolTip.SetBalloonText(this.printButton,  this.printButton.Handle,  LR.GetString("LR_PRINT"));

            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.PictureAttachmentViewer_Layout);
        }

		/// <summary>
		/// Chains the four panels left to right with 8-pixel gaps and makes controlPanel as wide as
		/// the last one. Example: a user panel ending at 100 puts the toolbar at x = 108.
		/// </summary>
		private void PictureAttachmentViewer_Layout(object sender, LayoutEventArgs e)
		{
            SuspendLayout();
            controlPanel.Location = new Point(8, 8);
			controlPanel.Enabled            = (_indexShownAttachment != -1);
			userPanel.Location				= new Point(0, 0);
			toolbarPanel.Location			= new Point(userPanel.Right + 8, 0);
			scanPanel.Location              = new Point(toolbarPanel.Right + 8, 0);
			pagePanel.Location              = new Point(scanPanel.Right + 8, 0);
			controlPanel.Width              = pagePanel.Right;
            imageViewer.Location			= new Point(8, 40);
            ResumeLayout();
		}

		private void userPanel_Layout(object sender, LayoutEventArgs e)
		{
            SuspendLayout();
			userLabelSelected.Location = new Point(0, 0);
			userPanel.Width = userLabelSelected.Right;
            ResumeLayout();
		}

		/// <summary>
		/// Places the nine buttons 2 pixels apart; with 24-pixel buttons the panel becomes 9*24 +
		/// 8*2 = 232 pixels wide.
		/// </summary>
		private void toolbarPanel_Layout(object sender, LayoutEventArgs e)
		{
            SuspendLayout();
			zoomInButton.Location = new Point(0, 0);
			zoomOutButton.Location = new Point(zoomInButton.Right + 2, 0);
			pixelSizeButton.Location = new Point(zoomOutButton.Right + 2, 0);
			fitWidthButton.Location = new Point(pixelSizeButton.Right + 2, 0);
			fitHeightButton.Location = new Point(fitWidthButton.Right + 2, 0);
			rotateLeftButton.Location = new Point(fitHeightButton.Right + 2, 0);
			rotateRightButton.Location = new Point(rotateLeftButton.Right + 2, 0);
			invertButton.Location = new Point(rotateRightButton.Right + 2, 0);
        	printButton.Location = new Point(invertButton.Right + 2, 0);
			toolbarPanel.Width = printButton.Right;
            ResumeLayout();
		}

		private void scanPanel_Layout(object sender, LayoutEventArgs e)
		{
            SuspendLayout();
			scanLabel.Location = new Point(0, 0);
			_labelSelected.Location = new Point(scanLabel.Right, 0);
			_buttonLeft.Location = new Point(_labelSelected.Right, 0);
			_buttonRight.Location = new Point(_buttonLeft.Right, 0);
			// The arrows are visible only for sets of more than one attachment; without them the
			// panel ends at the selection label.
			scanPanel.Width = _buttonLeft.Visible ? _buttonRight.Right : _labelSelected.Right;
            ResumeLayout();
		}

		private void pagePanel_Layout(object sender, LayoutEventArgs e)
		{
            SuspendLayout();
			pageLabel.Location = new Point(0, 0);
			pageSelector.Location = new Point(pageLabel.Right);
			pageLeftButton.Location = new Point(pageSelector.Right, 0);
			pageRightButton.Location = new Point(pageLeftButton.Right, 0);
			// Width 0 while pageLabel is hidden, that is while the image has at most one page, so
			// the panel takes no room in the strip.
			pagePanel.Width = pageLabel.Visible ? pageRightButton.Right : 0;
            ResumeLayout();
		}

		/// <summary>
		/// Steps back one attachment and restarts at its first page; on the first attachment
		/// nothing happens, so navigation stops rather than wraps.
		/// </summary>
		private void OnSelectedIndexMinusOne(object sender, EventArgs e)
		{
			if (_indexShownAttachment > 0)
			{
                pageIndex = 0;
				_indexShownAttachment -= 1;
				OnSelectedIndexChanged();
			}
		}

		/// <summary>
		/// Steps forward one attachment and restarts at its first page; on the last attachment
		/// nothing happens.
		/// </summary>
		private void OnSelectedIndexPlusOne(object sender, EventArgs e)
		{
			if (_indexShownAttachment < _shownAtts.Count -1)
			{
                pageIndex = 0;
				_indexShownAttachment += 1;
				OnSelectedIndexChanged();
			}
		}

		/// <summary>
		/// Rebuilds the display from _indexShownAttachment and pageIndex: decodes the item, updates
		/// the labels and the page controls, swaps the viewer's image, relays out, and may raise
		/// ResizeRequest.
		/// </summary>
		private void OnSelectedIndexChanged()
		{
			Image loadableImage = null;
			pageCount = 0;
			string labelText;
			string userLabelText;

			// First Check the number of attachments to see if the label should say :
			//                                                 nothing (no attachments)
			//                                                 1/1
			//                                                 x/y, where y > 1
			if (_indexShownAttachment == -1)
			{
				labelText     = "";
				userLabelText = "";
			}
			else
			{
				// GetByIndex reads the SortedList in key order, so index 0 is the attachment with
				// the smallest key.
				Attachment attachment = (Attachment) _shownAtts.GetByIndex(_indexShownAttachment);

				if (attachment.Item == null)
				{
					log.Warn("OnSelectedIndexChanged: An image attachment was recieved who's Item property is NULL.");
				}
				else if (attachment.Item is byte[])
                {
                    // try to create an image for display, if it fails, catch any exception and continue display so
                    // that the user can change to a different image if they choose to
					try
					{
						using (MemoryStream memoryStreame = new MemoryStream((byte[])attachment.Item))
						{
                            loadableImage = Image.FromStream(memoryStreame);

                            // A multi-page format reports several frames here; pageIndex is
                            // applied only when there is more than one.
                            pageCount = loadableImage.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);

                            if (pageCount > 1)
                            {
                                loadableImage.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, pageIndex);
                            }

						    // restrict the largest possible size of the image to an roughly A4 page size at 150dpi
						    if (loadableImage.Width > A4_150DPI_WIDTH || loadableImage.Height > A4_150DPI_HEIGHT)
						    {
							    int newWidth;
							    int newHeight;

							    // Scales by the larger of the two ratios so that both sides fit.
							    // Example: 2480x1754 gives ratios 2.0 and 1.0, so this branch
							    // yields 1240x877; 1000x3508 gives 0.81 and 2.0, so the other
							    // branch yields 500x1754.
							    if (((float) loadableImage.Width / (float) A4_150DPI_WIDTH) >= ((float) loadableImage.Height / (float) A4_150DPI_HEIGHT))
							    {
								    newWidth  = A4_150DPI_WIDTH;
								    newHeight = (int) ((float) loadableImage.Height / ((float) loadableImage.Width / (float) A4_150DPI_WIDTH));
							    }
							    else
							    {
								    newHeight = A4_150DPI_HEIGHT;
								    newWidth  = (int) ((float) loadableImage.Width / ((float) loadableImage.Height / (float) A4_150DPI_HEIGHT));
							    }
							    Bitmap resizedImage = new Bitmap(newWidth, newHeight);
							    using (Graphics g = Graphics.FromImage(resizedImage))
							    {
								    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
								    g.DrawImage(loadableImage, 0, 0, newWidth, newHeight);
							    }
							    loadableImage.Dispose();
							    loadableImage = resizedImage;
						    }
						    else
						    {
							    // The decoded image depends on the stream, so an independent copy is kept.
							    Image decodedImage = loadableImage;
							    loadableImage = new Bitmap(decodedImage);
							    decodedImage.Dispose();
						    }

                            pageSelector.Text = (pageIndex + 1).ToString(CultureInfo.InvariantCulture) + "/" + pageCount.ToString(CultureInfo.InvariantCulture);

							memoryStreame.Close();
						}
					}
					catch (Exception ex)
					{
						// A partly built image is disposed and the viewer is flagged; these flags
						// stay set until a later attachment loads, which clears them.
						if (loadableImage != null)
						{
							loadableImage.Dispose();
						}
						loadableImage           = null;

						if (ex is OutOfMemoryException)
						{
							imageViewer.ImageOutOfMemory = true;
						}
		
						imageViewer.ImageNotLoaded = true;

						log.Error("OnSelectedIndexChanged: Encountered exception trying to create image.", ex);
					}
                }
                else if (attachment.Item is Image)
                {
                    // Copied so that disposing the viewer's image on the next change leaves the
                    // attachment's own Image intact.
                    loadableImage = new Bitmap((Image)attachment.Item);
                } 
				else
				{
					log.Warn("OnSelectedIndexChanged: An image attachment was recieved with an 'item' object of an unexpected type =" + attachment.Item.GetType());
				}

				// Example: the third of five attachments shows "3/5"; the user label reads "
				// [Author date ]", with a localized placeholder when no timestamp is given.
				labelText     =  (_indexShownAttachment +1).ToString(CultureInfo.InvariantCulture) + "/" + _shownAtts.Count.ToString(CultureInfo.InvariantCulture);
				userLabelText = " [" + attachment.Author + " ";

				if (attachment.TimestampSpecified)
					userLabelText = userLabelText + attachment.Timestamp.ToShortDateString() + " ";
				else
					userLabelText = userLabelText + LR.GetString("LR_UNKNOWN_DATE") + " ";

				userLabelText += "]";
			}
		
			// Single-frame and undecoded images hide the page arrows and label, which also
			// collapses the page panel in its layout handler.
			if (pageCount <= 1)
			{
                pageLeftButton.Visible = false;
                pageLabel.Visible = false;
                pageRightButton.Visible = false;
			}
			else
			{
                pageLeftButton.Visible = true;
                pageLabel.Visible = true;
                pageRightButton.Visible = true;
			}

			_labelSelected.Text = labelText;
			userLabelSelected.Text = userLabelText;
			//Dispose of the resized image by the imageViewer.
			if(imageViewer.Image != null)
				imageViewer.Image.Dispose();
			imageViewer.Image = null;
			// The error flags are cleared only when a new image is available, so after a failed
			// load the viewer keeps showing the failure state.
			if (loadableImage != null)
			{
                imageViewer.ImageNotLoaded      = false;
				imageViewer.ImageOutOfMemory    = false;
				imageViewer.Image = loadableImage;
			}

			// Relayout comes before measuring, so the panel widths and the preferred height below
			// reflect the new labels and image.
			PerformLayout();
		
			// check whether the control would prefer to be bigger after this change and if
			// so then issue a resize request - not that we're not using the control's
			// resize (Layout) event because child controls may wish to change sizes
			// after they have been created and we don't want to (always) have to
			// issue resize requests just because they have been created

			if (!_suppressResizeRequests)
			{
				int preferedHeight = ((IAttachmentViewer)this).GetPreferedHeight();
				if (preferedHeight > this.Height	&&
					ResizeRequest != null)
				{
					ResizeRequest(this, new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.ResizeRequestEventArgs(preferedHeight));
				}
			}
		}

		#region IAttachmentViewer Members

		/// <summary>
		/// Only JPG and Bmp return true; every other format, whether listed here or not, falls
		/// through to false.
		/// </summary>
		bool IAttachmentViewer.CanDisplay(AttachmentFormat format)
		{
			switch(format)
			{
				case AttachmentFormat.TXT:
				case AttachmentFormat.RTF:
				case AttachmentFormat.HTML:
				case AttachmentFormat.Vbscript:
				
				case AttachmentFormat.Wav:
					// can't do it
					return (false);

				case AttachmentFormat.JPG:

				case AttachmentFormat.Bmp:
					// can do it
					return (true);
			}

			return (false);
		}

		/// <summary>
		/// Replaces the shown set: releases the current image, selects the first attachment or -1
		/// when empty, and shows the attachment arrows only for two or more attachments.
		/// </summary>
		void IAttachmentViewer.UpdateDisplay(AttachmentSet raSet)
		{
			if (imageViewer.Image != null)
				imageViewer.Image.Dispose();
			imageViewer.Image = null;
			pageIndex = 0;
						
			_shownAtts = raSet.Attachments;
			if (_shownAtts.Count > 0)
				_indexShownAttachment = 0;
			else
				_indexShownAttachment = -1;

			if (_shownAtts.Count > 1)
			{
                _buttonLeft.Visible = true;
                _buttonRight.Visible = true;
			}
			else
			{
                _buttonLeft.Visible = false;
                _buttonRight.Visible = false;
			}

			_suppressResizeRequests = true;

			_suppressResizeRequests = false;
		}

		int IAttachmentViewer.GetMinimumHeight()
		{
			return (0);
		}

		/// <summary>
		/// Adds a fixed 94 pixels to the viewer's own preferred height; OnSelectedIndexChanged
		/// compares this sum with Height to decide on a ResizeRequest.
		/// </summary>
		int IAttachmentViewer.GetPreferedHeight()
		{
			return (94 + imageViewer.GetPreferedHeight());
		}

		#endregion

		/// <summary>
		/// The toolbar handlers only forward to the viewer's view operations; they change neither
		/// the selected attachment nor the page.
		/// </summary>
		private void zoomInButton_Click(object sender, EventArgs e)
		{
			if(imageViewer != null)
				imageViewer.ZoomIn();
		}

		/// <summary>
		/// Hands the viewer the attachment's original bytes rather than the scaled display copy;
		/// attachments held as Image objects are not printed. The button lives in controlPanel,
		/// which is disabled while the index is -1.
		/// </summary>
		private void printButton_Click(object sender, EventArgs e)
		{
			if(imageViewer != null)
			{
				Attachment attachment = (Attachment) _shownAtts.GetByIndex(_indexShownAttachment);
				if (attachment.Item is byte[])
				{
					imageViewer.ImageBytes = (byte[])attachment.Item;
					imageViewer.Print();
				}
			}
		}

		private void zoomOutButton_Click(object sender, EventArgs e)
		{
			if(imageViewer != null)
				imageViewer.ZoomOut();
		}

		private void pixelSizeButton_Click(object sender, EventArgs e)
		{
			if(imageViewer != null)
				imageViewer.Zoom1To1();
		}

		private void fitWidthButton_Click(object sender, EventArgs e)
		{
			if(imageViewer != null)
				imageViewer.ZoomToFitWidth();
		}

		private void fitHeightButton_Click(object sender, EventArgs e)
		{
			if(imageViewer != null)
				imageViewer.ZoomToFitHeight();
		}

		private void rotateLeftButton_Click(object sender, EventArgs e)
		{
			if(imageViewer != null)
				imageViewer.RotateImage(false);
		}

		private void rotateRightButton_Click(object sender, EventArgs e)
		{
			if(imageViewer != null)
				imageViewer.RotateImage(true);
		}

		private void invertButton_Click(object sender, EventArgs e)
		{
			if(imageViewer != null)
				imageViewer.InvertImage();
		}

		/// <summary>
		/// Moves one page back and wraps from the first page to the last: with pageCount 3, index 0
		/// becomes 2. Each press decodes the whole attachment again.
		/// </summary>
		private void pageLeftButton_Click(object sender, EventArgs e)
		{
			if (pageIndex > 0)
			{
				pageIndex--;
			}
			else if (pageIndex == 0)
			{
				pageIndex = pageCount - 1;
			}

			OnSelectedIndexChanged();
		}

		/// <summary>
		/// Moves one page forward and wraps from the last page to the first: with pageCount 3,
		/// index 2 becomes 0.
		/// </summary>
		private void pageRightButton_Click(object sender, EventArgs e)
		{
			if (pageIndex < pageCount - 1)
			{
				pageIndex++;
			}
			else if (pageIndex == pageCount - 1)
			{
				pageIndex = 0;
			}

			OnSelectedIndexChanged();
		}
	}
}

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.IO;
using System.Reflection;
using ZenlaDex;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Web.Services.Proxy;

namespace ZenlaDex.Pacs.Application
{
	/// <summary>
	/// A modal dialog that shows information about this client.
	/// </summary>
	[DesignerCategory("Form")]
	public class AboutDialog : BaseFormView
	{
		/// <summary>
		/// Used twice by Initialize: as the form caption and as the first line of the version
		/// label.
		/// </summary>
		private string windowTitle;
		public string WindowTitle
		{
			get { return windowTitle; }
			set { windowTitle = value; }
		}

        private readonly Label productLabel;
        
        /// <summary>
        /// ProductName goes into the bold product label and ProductFullName becomes the first line
        /// of the modality box; both must be set before Initialize.
        /// </summary>
        public string ProductName { get; set; }
	    public string ProductFullName { get; set; }

        private ArrayList allowedModalities = new ArrayList();
        /// <summary>
        /// Write-only; it replaces the default empty list, and Initialize casts each entry to
        /// string, so every item must be a string and the list must be set before Initialize runs.
        /// </summary>
        public ArrayList AllowedModalities
        {
            set
            {
                this.allowedModalities = value;
            }
        }

		private readonly Label modalityLabel;
		private readonly Label copyrightLabel;
		private readonly Label idLabel;
		private readonly Label serverLabel;
		private readonly Label versionLabel;
		private readonly Label manufacturerLabel;
		private readonly Label addressLabel;
		private readonly LinkLabel websiteLabel;
	    private readonly Label ceCodeLabel;

		private readonly Button infoButton;
		private readonly Button okButton;

		/// <summary>
		/// Loaded only for the Odyssey theme and null otherwise; OnPaint and the Layout handler
		/// both branch on that null.
		/// </summary>
		private readonly Image backgroundImage;
		private readonly RichTextBox modalityTextBox;

		private readonly RichTextBox copyrightTextBox;

		// CE mark
		private Rectangle  ceMarkRect;
	    /// <summary>
	    /// Loaded in Initialize and disposed in Dispose; ceMarkRect above is recomputed on every
	    /// layout pass and read by OnPaint.
	    /// </summary>
	    private Image ceMarkImage;



		public AboutDialog()
		{
			InitializeComponent();

			if (ApplicationConfiguration.Current.Theme == GuiColors.Themes.Odyssey)
			{
				backgroundImage = ImpaxGraphics.GetBitmap("banner.jpg");

				// The form is 1.2 times the banner's width and 8 times its height, e.g. a 500x60
				// banner gives 600x480; the Layout handler later replaces the client height to fit
				// the controls.
				Size = new System.Drawing.Size(Convert.ToInt32(backgroundImage.Width * 1.2, CultureInfo.InvariantCulture), backgroundImage.Height * 8);
			}
			else
			{
				backgroundImage = null;
                // Only the width matters long-term here, since the Layout handler resets the
                // client height to the bottom of the OK button plus a margin.
                Size = new System.Drawing.Size(600, 552);
			}
	
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			MinimizeBox = false;
			MaximizeBox = false;
			// KeyPreview lets the form see the Esc key press even when a text box or button has
			// focus.
			KeyPreview = true;
			this.KeyPress += new KeyPressEventHandler(AboutDialog_KeyPress);
			ShowInTaskbar = false;

			modalityTextBox = new RichTextBox();
			modalityTextBox.TabIndex = 0;
			modalityTextBox.BackColor = GuiColors.XPanderBackColor;
			modalityTextBox.BorderStyle = BorderStyle.Fixed3D;
			modalityTextBox.ForeColor = System.Drawing.Color.White;
			modalityTextBox.Cursor = Cursors.Arrow;
			modalityTextBox.Name = "AboutDialogModalityTextBox";
			Controls.Add(modalityTextBox);

			copyrightTextBox = new RichTextBox();
			copyrightTextBox.TabIndex = 1;
			copyrightTextBox.BackColor= GuiColors.XPanderBackColor;
			copyrightTextBox.BorderStyle = BorderStyle.Fixed3D;
			copyrightTextBox.ForeColor = System.Drawing.Color.White;
			copyrightTextBox.DetectUrls = false;
			copyrightTextBox.Cursor = Cursors.Arrow;
			copyrightTextBox.Name = "AboutDialogCopyrightTextBox";
			Controls.Add(copyrightTextBox);

			okButton = new Button();
			okButton.Text = LR.GetString("LR_OK");
			okButton.ForeColor = GuiColors.ButtonForeColor;
			okButton.BackColor = GuiColors.ButtonBackColor;
			okButton.Name = "AboutDialogOkButton";
			okButton.Click += new System.EventHandler(okButton_Click);
			// Only the OK button is sized here; the info button is sized in the Layout handler to
			// its measured text width and the OK button's height.
			GuiUtilities.SizeButton(this, okButton);
			Controls.Add(okButton);

			infoButton = new Button();
			infoButton.Text = LR.GetString("LR_SYSTEM_INFORMATION");
			infoButton.BackColor = GuiColors.ButtonBackColor;
			infoButton.ForeColor = GuiColors.ButtonForeColor;
			infoButton.Name = "AboutDialogInfoButton";
			infoButton.Click += new System.EventHandler(infoButton_Click);
			Controls.Add(infoButton);

			productLabel = new Label();
			productLabel.AutoSize = true;
			productLabel.ForeColor = GuiColors.LabelForeColor;
			productLabel.BackColor = Color.Transparent;
			productLabel.Name = "AboutDialogProductLabel";
			Controls.Add(productLabel);

			versionLabel = new Label();
			versionLabel.AutoSize = false;
			versionLabel.ForeColor = GuiColors.LabelForeColor;
			versionLabel.BackColor = Color.Transparent;
			versionLabel.Name = "AboutDialogVersionLabel";
			Controls.Add(versionLabel);

			manufacturerLabel = new Label();
			manufacturerLabel.AutoSize = false;
			manufacturerLabel.ForeColor = GuiColors.LabelForeColor;
			manufacturerLabel.BackColor = Color.Transparent;
			manufacturerLabel.Name = "AboutDialogManufacturerLabel";
			Controls.Add(manufacturerLabel);

			addressLabel = new Label();
			addressLabel.AutoSize = false;
			addressLabel.ForeColor = GuiColors.LabelForeColor;
			addressLabel.BackColor = Color.Transparent;
			addressLabel.Name = "AboutDialogAddressLabel";
			Controls.Add(addressLabel);

			websiteLabel = new LinkLabel();
			websiteLabel.AutoSize = false;
			websiteLabel.ForeColor = GuiColors.LabelForeColor;
			websiteLabel.BackColor = Color.Transparent;
			websiteLabel.LinkColor = Color.White;
			websiteLabel.ActiveLinkColor = Color.White; 
			websiteLabel.DisabledLinkColor = Color.White;
			websiteLabel.VisitedLinkColor = Color.White;
			websiteLabel.LinkBehavior = LinkBehavior.NeverUnderline;
			websiteLabel.Name = "AboutDialogWebsiteLabel";
			websiteLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(websiteLabel_LinkClicked);
			Controls.Add(websiteLabel);

            ceCodeLabel = new Label();
            ceCodeLabel.AutoSize = true;
            ceCodeLabel.ForeColor = System.Drawing.Color.Black;
            ceCodeLabel.BackColor = Color.Transparent;
            ceCodeLabel.Name = "AboutDialogCECodeLabel";
            Controls.Add(ceCodeLabel);

			modalityLabel = new Label();
			modalityLabel.AutoSize = true;
			modalityLabel.ForeColor = GuiColors.LabelForeColor;
			modalityLabel.BackColor = Color.Transparent;
			modalityLabel.Name = "AboutDialogModalityLabel";
			Controls.Add(modalityLabel);

			copyrightLabel = new Label();
			copyrightLabel.AutoSize = true;
			copyrightLabel.ForeColor = GuiColors.LabelForeColor;
			copyrightLabel.BackColor = Color.Transparent;
			copyrightLabel.Name = "AboutDialgogCopyrightLabel";
			Controls.Add(copyrightLabel);

			idLabel = new Label();
			idLabel.AutoSize = true;
			idLabel.ForeColor = GuiColors.LabelForeColor;
			idLabel.BackColor = Color.Transparent;
			idLabel.Name = "AboutDialogIdLabel";
			Controls.Add(idLabel);

			serverLabel = new Label();
			serverLabel.AutoSize = true;
			serverLabel.ForeColor = GuiColors.LabelForeColor;
			serverLabel.BackColor = Color.Transparent;
			serverLabel.Name = "AboutDialogServerLabel";
			Controls.Add(serverLabel);

			// Every layout pass repositions all controls, so sizes set in Initialize take effect
			// on the next layout.
			Layout += new LayoutEventHandler(AboutDialog_Layout);
		}

		/// <summary>
		/// Fills every text and font from localized resources and runtime state, then always
		/// returns true.
		/// </summary>
		public override bool Initialize()
		{
			Font = GuiFonts.NormalRegular(this);
			BackColor = GuiColors.XPanderBackColor;

			Text = this.windowTitle;

            productLabel.Text = ProductName;
            productLabel.Font = GuiFonts.NormalBold(this);


			GregorianCalendar g=new GregorianCalendar();

			// Second line reads "Version: <client version> <year>", where the year is the creation
			// year of the main executable in the application base folder.
			versionLabel.Text = windowTitle + Environment.NewLine + LR.GetString("LR_VERSION") + ": " +
              StationInformation.Instance.ClientVersion + " " +
				g.GetYear(System.IO.File.GetCreationTime(System.IO.Path.Combine(Configuration.ConfigurationController.ApplicationBase,"impax-client-main.exe")));
			versionLabel.Font = GuiFonts.NormalRegular(this);

			manufacturerLabel.Text = LR.GetString("LR_MANUFACTURER") + ":" + Environment.NewLine;
			manufacturerLabel.Font = GuiFonts.NormalBold(this);

			addressLabel.Text = "Example Medical Systems N.V." + Environment.NewLine + "Sample Street 1" + Environment.NewLine + "0000 Sampletown" + Environment.NewLine + "Exampleland";
			addressLabel.Font = GuiFonts.NormalRegular(this);

			websiteLabel.Text = "www.vendor.example";
			websiteLabel.Font = GuiFonts.NormalRegular(this);
			// The label's single link carries the text that websiteLabel_LinkClicked passes to
			// Process.Start.
			websiteLabel.Links[0].LinkData = "www.vendor.example";

			ceMarkImage = ImpaxGraphics.GetBitmap("BMP_ce_mark.bmp", System.Drawing.Color.Cyan);
            ceCodeLabel.Text = "0413";
            ceCodeLabel.Font = GuiFonts.NormalBold(this);

			modalityLabel.Text = LR.GetString("LR_LICENSE_TYPE") + ":";
			modalityLabel.Font = GuiFonts.NormalRegular(this);

            // Product-specific
            this.modalityTextBox.AppendText(ProductFullName + Environment.NewLine);
            foreach (string currModality in allowedModalities)
            {
                this.modalityTextBox.AppendText(Environment.NewLine + currModality);
            }
            modalityTextBox.Height = modalityLabel.Height*5;
            modalityTextBox.Width = this.Width - 40;
			modalityTextBox.ReadOnly = true;
            // Moves the caret to the start so the box shows its first line with nothing selected.
            modalityTextBox.Select(0, 0);

			copyrightLabel.Text = LR.GetString("LR_COPYRIGHT_NOTICE") + ":";
			copyrightLabel.Font = GuiFonts.NormalRegular(this);

			copyrightTextBox.Height = modalityLabel.Height*10;
			copyrightTextBox.Width = modalityTextBox.Width;
			copyrightTextBox.ReadOnly = true;
			Assembly assembly = this.GetType().Assembly;
            using (Stream stream = assembly.GetManifestResourceStream("ZenlaDex.Pacs.Application.CopyrightStatements.txt"))
            {
                if (stream != null)
                {
                    using (StreamReader streamReader = new StreamReader(stream))
                    {
                        copyrightTextBox.Text = streamReader.ReadToEnd();
                    }
                }
            }

			copyrightTextBox.Select(0, 0);

            idLabel.Text = LR.GetString("LR_STATION_IDENTIFIER") + ": " + MachineSidHelper.MachineSid;

            string server = SoapProxyBase.LastKnownAppServer;
			// A null, empty or literal "unknown" server name is all shown as the localized unknown
			// text.
			if (server == null || server == "unknown" || server.Length == 0)
			{
				server = LR.GetString("LR_UNKNOWN");
			}

			serverLabel.Text = LR.GetString("LR_APPLICATION_SERVER") + ": " + server;

			return true;
		}

		/// <summary>
		/// Paints a horizontal gradient over the whole form, then the banner whose right edge sits
		/// at x equal to the modality box's width, then the CE mark at the rectangle set by the
		/// last layout pass.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Rectangle fullRectangle = new Rectangle(0, 0, Width, Height);

			using (LinearGradientBrush brush = new LinearGradientBrush(fullRectangle, GuiColors.XPanderBackColor, GuiColors.FormBackColor,
																		LinearGradientMode.Horizontal))
			{
				e.Graphics.FillRectangle(brush, fullRectangle);
			}

			if (backgroundImage != null)
			{
				e.Graphics.DrawImage(backgroundImage, modalityTextBox.Width - backgroundImage.Width, 0,
					backgroundImage.Width, backgroundImage.Height);
			}
            
            e.Graphics.DrawImage(ceMarkImage, ceMarkRect);
		}

		/// <summary>
		/// Only the CE image is disposed here; the controls are in Controls and go with the base
		/// Dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{	
			    if(ceMarkImage != null)
				ceMarkImage.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{ 
			this.SuspendLayout();
			// 
			// AboutDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 18);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "AboutDialog";
			this.Text = "AboutDialog";
			this.ResumeLayout(false);
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Each control is placed at x = 10 just below the previous one's bottom, so the order of
		/// these assignments is the vertical order on screen and moving one shifts all later ones.
		/// </summary>
		private void AboutDialog_Layout(object sender, LayoutEventArgs e)
		{
			SuspendLayout();

			using (Graphics measureGraphics = CreateGraphics())
			{
				infoButton.Size = new System.Drawing.Size(Convert.ToInt32(measureGraphics.MeasureString(infoButton.Text, infoButton.Font).Width + 20), okButton.Height);
			}

			productLabel.Location = new System.Drawing.Point(10, 10); 

			if (backgroundImage != null)
			{
				// With a banner, the modality label is pushed down so its bottom meets the
				// banner's bottom, unless the product label is lower, e.g. banner height 80 and
				// label height 15 give y = max(productBottom + 15, 65).
				modalityLabel.Location = new System.Drawing.Point(10, Math.Max(productLabel.Bottom + 15, backgroundImage.Height - modalityLabel.Height));
			}
			else
			{
				modalityLabel.Location = new System.Drawing.Point(10, productLabel.Bottom + 15);
			}
			modalityTextBox.Location = new System.Drawing.Point(10, modalityLabel.Bottom + 5);
			copyrightLabel.Location = new Point(10, modalityTextBox.Bottom + 10);
			copyrightTextBox.Location = new Point(10, copyrightLabel.Bottom + 5);

			idLabel.Location = new Point(10, copyrightTextBox.Bottom + 10);

			serverLabel.Location = new System.Drawing.Point(10, idLabel.Bottom + 10);

			Graphics g = CreateGraphics();
			versionLabel.Location = new Point(10, serverLabel.Bottom + 20);
			// These labels have AutoSize off, so their height comes from the measured text, which
			// lets the multi-line version and address texts show in full.
			versionLabel.Size = new System.Drawing.Size(versionLabel.PreferredWidth, Convert.ToInt32(g.MeasureString(versionLabel.Text, versionLabel.Font).Height));

			manufacturerLabel.Location = new Point(10, versionLabel.Bottom + 20);
			manufacturerLabel.Size = new System.Drawing.Size(manufacturerLabel.PreferredWidth, Convert.ToInt32(g.MeasureString(manufacturerLabel.Text, manufacturerLabel.Font).Height));
			addressLabel.Location = new Point(10, manufacturerLabel.Bottom + 5);
			addressLabel.Size = new System.Drawing.Size(Convert.ToInt32(g.MeasureString(addressLabel.Text, addressLabel.Font).Width+5), Convert.ToInt32(g.MeasureString(addressLabel.Text, addressLabel.Font).Height));
			websiteLabel.Location = new Point(10, addressLabel.Bottom + 20);
			websiteLabel.Size = new System.Drawing.Size(websiteLabel.PreferredWidth, Convert.ToInt32(g.MeasureString(websiteLabel.Text, websiteLabel.Font).Height));

            // The OK button sits 20 pixels from the right edge in the same row as the website
            // label; the info button is placed 20 pixels to its left.
            okButton.Location = new Point(ClientSize.Width - okButton.Width - 20, addressLabel.Bottom + 20);
			infoButton.Location = new Point(okButton.Left - infoButton.Width - 20, okButton.Top);
            // Keeps the width but sets the client height to end 20 pixels below the buttons.
            ClientSize = new System.Drawing.Size(ClientSize.Width, okButton.Bottom + 20);

            //CE mark
            ceMarkRect = new Rectangle(0, 0, 0, 0);
            if (ceMarkImage != null)
                ceMarkRect.Size = new System.Drawing.Size(Convert.ToInt32(ceMarkImage.Width * 0.7), Convert.ToInt32(ceMarkImage.Height * 0.7));

            // Whichever of mark and code label is narrower is centred over the wider one, 5 pixels
            // right of the address block, with the label's bottom on the address bottom and the
            // mark directly above it; e.g. mark 70 and label 30 wide give an offset of 20.
            if (ceMarkRect.Width > ceCodeLabel.Width)
            {
                int sideOffset = (ceMarkRect.Width - ceCodeLabel.Width) / 2;
                ceCodeLabel.Location = new Point(addressLabel.Right + 5 + sideOffset, addressLabel.Bottom - ceCodeLabel.Height);
                ceMarkRect.Location = new Point(addressLabel.Right + 5, ceCodeLabel.Top - ceMarkRect.Height);
            }
            else if (ceMarkRect.Width < ceCodeLabel.Width)
            {
                int sideOffset = (ceCodeLabel.Width - ceMarkRect.Width) / 2;
                ceCodeLabel.Location = new Point(addressLabel.Right + 5, addressLabel.Bottom - ceCodeLabel.Height);
                ceMarkRect.Location = new Point(addressLabel.Right + 5 + sideOffset, ceCodeLabel.Top - ceMarkRect.Height);
            }

		    g.Dispose();

			ResumeLayout();
		}

		private void infoButton_Click(object sender, System.EventArgs e)
		{
			// The wait cursor covers the launch; because any exception is caught and logged, the
			// cursor is always restored.
			this.Cursor = Cursors.WaitCursor;

			try
			{
				System.Diagnostics.Process.Start("MSINFO32");
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, "infoButton_Click: could not start msinfo: ", true);
			}

			this.Cursor = Cursors.Default;
		}

		private void AboutDialog_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{	
			// ESC - close dialog
			if((int)(e.KeyChar) == 27)
			{
				this.Close();
			}
		}

		/// <summary>
		/// Opens the link's LinkData through the shell, and does nothing when that text is empty.
		/// </summary>
		private static void websiteLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (!string.IsNullOrEmpty(e.Link.LinkData.ToString()))
			{
				System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
			}
		}
	}
}

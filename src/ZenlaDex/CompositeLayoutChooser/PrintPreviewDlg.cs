/*
 * Shows a dialog that previews a bitmap scaled to fit a fixed maximum window size, with buttons to
 * print, paper-print, save as JPEG or close. The constructor keeps the caller's bitmap and builds
 * the controls, and the Layout handler re-scales the preview and positions every control on each
 * layout pass. The print buttons do no printing themselves but raise OnPrintPreview with a job
 * type, and a successful save raises OnAudit, so owners must subscribe before the user clicks. The
 * source bitmap is shared by the preview, the save path and ShutDown, which disposes it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.IO;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;
using System.Drawing.Imaging;

namespace ZenlaDex.CompositeLayoutChooser
{
	public class PrintPreviewDlg:BaseFormView 
	{
		#region Delegates
		//************************************************************
		public delegate void OnAuditEventHandler(object sender);
		/// <summary>
		/// Receives the job type and, for paper printing only, the state of the white-background
		/// checkbox.
		/// </summary>
		public delegate void OnPrintEventHandler(object sender, PrintJobType thePrintJobType, bool useWhiteBackground);
		#endregion

		#region events
		public event OnPrintEventHandler OnPrintPreview;
		public event OnAuditEventHandler OnAudit;
		#endregion

		/// <summary>
		/// Read once per instance from application configuration and used to pick the font for the
		/// matching screen.
		/// </summary>
		readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Full-resolution source image; the preview control only ever holds a scaled copy of it.
		/// </summary>
		private Bitmap image;
		private Button btnPrint;
		private Button btnPaperPrint;
		private Button btnSave;
		private Button btnClose;
		private PictureBox pBox;
		private CheckBox chkUseWhiteBackground;

		#region Constructors And Destructor
		/// <summary>
		/// The bitmap is kept by reference rather than copied, so it must stay valid until ShutDown
		/// disposes it.
		/// </summary>
		public PrintPreviewDlg (Bitmap theImage,
			                bool useWhiteBackground)
		{
			image = theImage;
			Init(useWhiteBackground);
		}

		//**********************************************
		protected override void Dispose (bool disposing)
		//**********************************************
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose (disposing);
		}

		#endregion

		#region initialization
		/// <summary>
		/// Builds and styles the controls inside a SuspendLayout/ResumeLayout pair so no layout
		/// pass runs while the buttons are still unsized.
		/// </summary>
		private void Init (bool useWhiteBackground)
		{	
			this.btnSave = new Button();
			this.btnClose = new Button();
			this.btnPaperPrint = new Button();
			this.btnPrint = new Button();
			this.chkUseWhiteBackground = new CheckBox();
			this.pBox = new System.Windows.Forms.PictureBox();
			this.Font = GuiFonts.NormalRegular(screenIndex);

			this.SuspendLayout();

			// chkUseWhiteBackground checkbox
			this.chkUseWhiteBackground.Name = "chkUseWhiteBackground";
			this.chkUseWhiteBackground.AutoSize = true;
			this.chkUseWhiteBackground.Text = LR.GetString("LR_PRINT_CHOOSER_USE_WHITE_BACKGROUND");
			this.chkUseWhiteBackground.ForeColor = Color.Black;
			this.chkUseWhiteBackground.BackColor = Color.Transparent;
			// Seeds the checkbox from the caller; its state is only read when paper printing is
			// requested.
			this.chkUseWhiteBackground.Checked = useWhiteBackground;

			// btn Print
			this.btnPrint.Name = "btnPaperPrint";
			this.btnPrint.TabIndex = 1;
			this.btnPrint.Text = LR.GetString("LR_PRINT");
			this.btnPrint.BackColor = GuiColors.ButtonBackColor;
			this.btnPrint.ForeColor = GuiColors.TextareaText;
			this.btnPrint.Click += new EventHandler(this.btnPrint_Click);

			// btn Paper Print
			this.btnPaperPrint.Name = "btnPaperPrint";
			this.btnPaperPrint.TabIndex = 2;
			this.btnPaperPrint.Text = LR.GetString("LR_PAPER_PRINT");
			this.btnPaperPrint.BackColor = GuiColors.ButtonBackColor;
			this.btnPaperPrint.ForeColor = GuiColors.TextareaText;
			this.btnPaperPrint.Click += new EventHandler(this.btnPaperPrint_Click);

			// btn Save
			this.btnSave.Name = "btnSave";
			this.btnSave.TabIndex = 3;
			this.btnSave.Text = LR.GetString("LR_SAVE");
			this.btnSave.BackColor = GuiColors.ButtonBackColor;
			this.btnSave.ForeColor = GuiColors.TextareaText;
			this.btnSave.Click += new EventHandler(this.btnSave_Click);

			// btn Close
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = LR.GetString("LR_CLOSE");
			this.btnClose.BackColor = GuiColors.ButtonBackColor;
			this.btnClose.ForeColor = GuiColors.TextareaText;
			this.btnClose.Click += new EventHandler(this.btnClose_Click);

			// PictureBox
			this.pBox.Name = "pBox";
			this.pBox.BorderStyle = BorderStyle.FixedSingle;

			this.Controls.Add(this.btnPrint);
			this.Controls.Add(this.btnPaperPrint);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.pBox);
			this.Controls.Add(this.chkUseWhiteBackground);

			// dialog
			this.Location = new Point(0,0);
			this.BackColor = Color.DarkGray;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintPreview";
			this.Text = LR.GetString("LR_PRINT_PREVIEW");
			this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			this.FormBorderStyle = FormBorderStyle.FixedDialog;

			// Layout is hooked before the buttons are sized, because the layout handler derives
			// the minimum dialog width from the button widths.
			this.Layout +=new LayoutEventHandler(PrintPreviewDlg_Layout);
			GuiUtilities.SizeButton(this, chkUseWhiteBackground);
			GuiUtilities.SizeButton(this, btnClose);
			GuiUtilities.SizeButton(this, btnSave);
			GuiUtilities.SizeButton(this, btnPaperPrint);
			GuiUtilities.SizeButton(this, btnPrint);

			// Users lacking this permission lose the paper-print button, and the layout handler
			// repeats the same check when placing the print button.
			if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.PRINT.PAPER_PRINT"))
			{
				HideEditButton(this.btnPaperPrint);
			}
			
			// Passing false defers the layout pass, leaving PrintPreviewDlg_Layout to size the
			// window and place every control.
			this.ResumeLayout(false);
		}

		//***************************************************
		private void PrintPreviewDlg_Layout (object sender, 
			                         LayoutEventArgs e)
		//***************************************************
		{
			// Scales the preview so the whole dialog, border included, fits in 1024 by 734 pixels.
			// For example, with a 6-pixel horizontal border the available width is 1024 - 6 - 20 =
			// 998, so a 2000-pixel-wide image gets an x factor of 0.499.
			SuspendLayout();
			int maxImageWidth 	= 1024;
			int maxImageHeight 	= 734;
			int space			= 10;
			int btnSpace		=  5;


			Size s = this.Size;
   			int xDiffBetweenSizeAndClientSize = s.Width - this.ClientSize.Width;
			int yDiffBetweenSizeAndClientSize  = s.Height - this.ClientSize.Height;
			
			int minimum_client_size_width	= space + btnClose.Width + btnSpace + btnSave.Width + btnSpace + btnPaperPrint.Width + btnSpace + btnPrint.Width + space ;
			int available_width 			= maxImageWidth  - xDiffBetweenSizeAndClientSize - (space*2);
			// The vertical budget also subtracts three margins, the button row, the gap and the
			// checkbox, since these sit below the image.
			int available_height 			= maxImageHeight - yDiffBetweenSizeAndClientSize - (space*3) - btnClose.Height - btnSpace - chkUseWhiteBackground.Height;

			int orgImageWidth  = image.Width;
			int orgImageHeight = image.Height;

			double xFactor = (double)available_width / (double)orgImageWidth;
			double yFactor = (double)available_height / (double)orgImageHeight;
			// Taking the smaller factor keeps the aspect ratio, and a factor above 1 enlarges
			// images that are smaller than the available area.
			double factor = Math.Min(xFactor, yFactor);

			// A new scaled bitmap is made on every layout pass, so the previous preview image is
			// disposed once it has been replaced.
			Bitmap bmNew = new Bitmap( image, (int)(orgImageWidth * factor), (int)(orgImageHeight * factor));

			pBox.Width = bmNew.Width;
			pBox.Height = bmNew.Height;
			Image oldImage = pBox.Image;
			pBox.Image = bmNew;
			if (oldImage != null)
			{
				oldImage.Dispose();
			}


			int w  = space + bmNew.Width + space;
			int extrawidth = 0;
			// When the button row is wider than the image plus margins, the window is widened and
			// the picture is centred by half the extra width.
			if (minimum_client_size_width > w)
			{	
				extrawidth = minimum_client_size_width - w; 
				w = w + extrawidth;
			}
			int h  = space + bmNew.Height + space + chkUseWhiteBackground.Height + btnSpace + btnClose.Height + space;

			this.ClientSize = new System.Drawing.Size(w, h);
			this.pBox.Left = space + extrawidth /2;
			this.pBox.Top = space;
			this.chkUseWhiteBackground.Left = space;
			// Buttons are placed right to left from the close button, each one a gap plus its own
			// width left of the one before.
			this.btnClose.Left = this.ClientSize.Width - space - btnClose.Width;
			this.btnSave.Left  =  this.btnClose.Left - btnSpace - btnSave.Width;
			this.btnPaperPrint.Left  = this.btnSave.Left - btnSpace - btnPaperPrint.Width;
			// Without the paper-print permission the print button takes the slot next to save, so
			// no empty space is left for the hidden button.
			this.btnPrint.Left  = (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.PRINT.PAPER_PRINT") ? this.btnPaperPrint.Left : this.btnSave.Left) - btnSpace - btnPrint.Width;
			this.chkUseWhiteBackground.Top = this.pBox.Bottom + space;
			this.btnClose.Top = this.chkUseWhiteBackground.Bottom + btnSpace;
			this.btnSave.Top = this.btnClose.Top;
			this.btnPaperPrint.Top = this.btnClose.Top;
			this.btnPrint.Top = this.btnClose.Top;

			ResumeLayout(false);
		}

		//*************************************
		private void HideEditButton (Button btn)
		//*************************************
		{			
			btn.Visible = false;
			// Only the paper-print button gives up its slot, and the print button is shifted into
			// it.
			if ( "btnPaperPrint" == btn.Name)
			{
				btnPrint.Left = btnPaperPrint.Left;
			}
		}

		#endregion

		#region Event Handlers
		private void btnPrint_Click (object sender, EventArgs e)
		{
			// Ordinary printing always passes false for the white background and ignores the
			// checkbox.
			OnPrintPreview(this, PrintJobType.dicom, false);
		}


		private void btnPaperPrint_Click (object sender, EventArgs e)
		{
			OnPrintPreview(this, PrintJobType.paper, chkUseWhiteBackground.Checked);
		}
		

		private void btnSave_Click (object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog			= new SaveFileDialog();
			saveFileDialog.InitialDirectory			= @"c:\";
			saveFileDialog.Filter					= "JPeg Image|*.jpg";
			saveFileDialog.FilterIndex				= 1;
			saveFileDialog.FileName					= "1";
			saveFileDialog.RestoreDirectory			= true;

			try
			{
				if ( saveFileDialog.ShowDialog(this) == DialogResult.OK )
				{
					// Indexed images are written by encoding them to JPEG in memory, reloading the
					// result and saving that bitmap to the chosen file.
					switch(image.PixelFormat)
					{
						case PixelFormat.Format1bppIndexed:
						case PixelFormat.Format4bppIndexed:
						case PixelFormat.Format8bppIndexed:

							BitmapData bmpData = image.LockBits(new Rectangle(0,0, image.Width, image.Height),
															    ImageLockMode.ReadWrite, image.PixelFormat);
							MemoryStream megaStream = new MemoryStream();
							image.Save(megaStream, ImageFormat.Jpeg);
							image.UnlockBits(bmpData);
							megaStream.Position = 0;
							using (Bitmap bmp = new Bitmap(megaStream))
							{
								bmp.Save(saveFileDialog.FileName, ImageFormat.Jpeg);
							}
							megaStream.Close();
							break;
						
						case PixelFormat.Max:
						case PixelFormat.Indexed:
						case PixelFormat.Gdi:
						case PixelFormat.Extended:
						case PixelFormat.Format24bppRgb:
						case PixelFormat.Format32bppRgb:
						case PixelFormat.Format16bppRgb555:
						case PixelFormat.Format16bppRgb565:
						case PixelFormat.Format32bppArgb:
						case PixelFormat.Format32bppPArgb:
						case PixelFormat.Format64bppPArgb:
						case PixelFormat.Format64bppArgb:
						case PixelFormat.Format16bppArgb1555:
						case PixelFormat.Format16bppGrayScale:
						case PixelFormat.Format48bppRgb:
						case PixelFormat.Canonical:
						case PixelFormat.Alpha:
						case PixelFormat.PAlpha:

							// All other listed formats are drawn into a new bitmap of the same
							// size, which is then saved as JPEG.
							using (Bitmap bmNew = new Bitmap(image.Width, image.Height))
							{
								using (Graphics G = Graphics.FromImage(bmNew))
								{
									G.DrawImage(this.image, new Rectangle(0,0,bmNew.Width,bmNew.Height),0,0,image.Width,image.Height,GraphicsUnit.Pixel);
									bmNew.Save(saveFileDialog.FileName, ImageFormat.Jpeg);
								}
							}
							break;

						default:
							// An unlisted pixel format ends up in the catch block below, so the
							// user sees the save-failed message and nothing is written.
							throw new Exception("Pixel Format was not defined");
					}

					// Auditing happens only after a file has been written; cancelling the file
					// dialog raises no event.
					OnAudit(this);
				}
			}
			catch (Exception ex)
			{
				// Any failure while saving is logged and reported to the user, and the dialog
				// stays open so the save can be tried again.
				ExceptionLogger.LogException(ex, "btnSave_Click(): could not save print preview", true, true);
				GenericDialog.Show(this, LR.GetString("LR_SAVE_FAILED_TRY_AGAIN"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
			}
		}

		//*****************************************************************
		private void btnClose_Click (object sender, EventArgs e)
		//*****************************************************************
		{
			// Setting DialogResult closes a modally shown form and returns Cancel to the caller.
			DialogResult = DialogResult.Cancel;
		}
		#endregion

		/// <summary>
		/// Releases the source bitmap passed to the constructor, so neither the save path nor a
		/// later layout pass can use it after this call.
		/// </summary>
		public override void ShutDown ()
		{
			if ( image != null )
			{
				image.Dispose();
			}
		}
	}// end of class
}

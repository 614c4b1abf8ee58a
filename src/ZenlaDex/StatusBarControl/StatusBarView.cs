/*
 * Shows one screen's zoom, true-size zoom, pixel value, series description and two image-number
 * texts in a two-row status bar, with an optional history button at the left edge. The constructor
 * only builds the labels. Initialize must run once the view has a Parent: it sizes the view to
 * that parent, loads the bitmaps, creates the history button and then hooks the Layout handler.
 * Half the value given to ControlHeight becomes controlHeight, which picks a small or a high-res
 * variant in ViewFont, Initialize, OnPaint and the layout handler. Set ControlHeight before
 * ViewFont and Initialize, because both read it at call time. The Modality setter chooses which
 * top-row labels are visible, and clicks on the history button raise showHistory.
 */
using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;

using ZenlaDex;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;

using log4net;

namespace ZenlaDex.StatusBarControl
{
	/// <summary>
	/// Status bar showing zoom, pixel value, series description and image numbers of a screen.
	/// </summary>
	public class StatusBarView : BaseComponentView
	{
		static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName);

		#region data

		/// <summary>
		/// Defines the constant that will decide when Paint should switch to use a high-res layout with larger bitmap and fonts...
		/// </summary>
		private const int megaPixelMonitorControlHeight = 20;

		public delegate void RefreshViewDelegate();
		public event ShowHistory showHistory;

		private Label					ClientImageNumbers;
		private FormattedLabel			SeriesDescription;
		private readonly Container		components;
		private Font					viewFont;
		private Label					Magnification;
		private Label					TrueSizeMagnification;
		private Label					PixelValue;
		private Label					DicomImageNumbers;
		private ToolTip					toolTip;
		private Button					historyButton;

		int								controlHeight=15;
		string							modality="";
		int								bitmapSize=13;

		#endregion

		#region	properties

		public Font ViewFont
		{
			set
			{
				// The size is fixed from controlHeight when this setter runs, so changing
				// ControlHeight later does not resize an already set font. Only the family of the
				// given font is kept; its size and style are replaced.
				float fontSize = (controlHeight < megaPixelMonitorControlHeight) ? 13f : 18f;

				viewFont = new Font(value.FontFamily, fontSize, FontStyle.Regular, GraphicsUnit.Pixel);
			}
			get
			{
				return viewFont;
			}
		}

		public int ControlHeight
		{
			set
			{
				// Halved because the view has two rows of this height; integer division makes both
				// 30 and 31 give 15.
				controlHeight = (value / 2);
			}
		}

		/// <summary>
		/// Gets or sets the current screen number
		/// </summary>
		public int ScreenNumber { get; set; }

		public string Modality
		{
			set
			{
				modality = value;
				// TrueSizeMagnification and PixelValue are laid out at the same spot, so each
				// branch leaves at most one of them visible. An empty modality hides both zoom
				// labels, and "MG" swaps the pixel value for the true-size zoom.
				if (modality == "")
				{
					Magnification.Visible = false;
					PixelValue.Visible = true;
					TrueSizeMagnification.Visible = false;
				}
				else
				{
					Magnification.Visible = true;
					if (modality == "MG")
					{
						PixelValue.Visible = false;
						TrueSizeMagnification.Visible = true;
					}
					else
					{
						PixelValue.Visible = true;
						TrueSizeMagnification.Visible = false;
					}
				}
			}
		}
		#endregion

		#region	construction/destruction/initialization

		public StatusBarView(IContainer container)
		{
			// Registering with the container ties this view's disposal to the container's
			// lifetime.
			container.Add(this);
			InitializeComponent();
		}

		// due to compatibility to older software
		// we have to add a constructor without parameters
		public StatusBarView()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components !=null)
					components.Dispose();

				// Make sure images are disposed
				if (historyButton != null && historyButton.Image != null)
				{
					// These images come from GetBitmap calls in Initialize and are released here
					// together with the view.
					historyButton.Image.Dispose();
				}
				if (Magnification != null && Magnification.Image != null)
				{
					Magnification.Image.Dispose();
				}
				if (TrueSizeMagnification != null && TrueSizeMagnification.Image != null)
				{
					TrueSizeMagnification.Image.Dispose();
				}

				// Tooltips should be disposed of too
				if (toolTip != null)
				{
					toolTip.Dispose();
					toolTip = null;
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.ClientImageNumbers = new System.Windows.Forms.Label();
			this.SeriesDescription = new ZenlaDex.StatusBarControl.StatusBarView.FormattedLabel();
			this.Magnification = new System.Windows.Forms.Label();
			this.TrueSizeMagnification = new System.Windows.Forms.Label();
			this.PixelValue = new System.Windows.Forms.Label();
			this.DicomImageNumbers = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ClientImageNumbers
			// 
			this.ClientImageNumbers.Location = new System.Drawing.Point(240, 24);
			this.ClientImageNumbers.Name = "ClientImageNumbers";
			this.ClientImageNumbers.Size = new System.Drawing.Size(296, 23);
			this.ClientImageNumbers.TabIndex = 0;
			this.ClientImageNumbers.Text = "S: 30/32 Pg: 150/150 I: 10399/10450";
			this.ClientImageNumbers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SeriesDescription
			// 
			this.SeriesDescription.Location = new System.Drawing.Point(8, 24);
			this.SeriesDescription.Name = "SeriesDescription";
			this.SeriesDescription.Size = new System.Drawing.Size(224, 23);
			this.SeriesDescription.TabIndex = 1;
			this.SeriesDescription.Text = "Recon 2: AXIAL C/SP C3-TR";
			this.SeriesDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Magnification
			// 
			this.Magnification.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.Magnification.Location = new System.Drawing.Point(8, 0);
			this.Magnification.Name = "Magnification";
			this.Magnification.Size = new System.Drawing.Size(56, 23);
			this.Magnification.TabIndex = 3;
			this.Magnification.Text = "10.5";
			this.Magnification.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.Magnification.Visible = false;
			// 
			// TrueSizeMagnification
			// 
			this.TrueSizeMagnification.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.TrueSizeMagnification.Location = new System.Drawing.Point(8, 0);
			this.TrueSizeMagnification.Name = "TrueSizeMagnification";
			this.TrueSizeMagnification.Size = new System.Drawing.Size(56, 23);
			this.TrueSizeMagnification.TabIndex = 3;
			this.TrueSizeMagnification.Text = "1.5";
			this.TrueSizeMagnification.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.TrueSizeMagnification.Visible = false;
			// 
			// PixelValue
			// 
			this.PixelValue.Location = new System.Drawing.Point(70, 0);
			this.PixelValue.Name = "PixelValue";
			this.PixelValue.Size = new System.Drawing.Size(64, 23);
			this.PixelValue.TabIndex = 4;
			this.PixelValue.Text = "-1012 HU";
			this.PixelValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// DicomImageNumbers
			// 
			this.DicomImageNumbers.Location = new System.Drawing.Point(140, 0);
			this.DicomImageNumbers.Name = "DicomImageNumbers";
			this.DicomImageNumbers.Size = new System.Drawing.Size(160, 23);
			this.DicomImageNumbers.TabIndex = 5;
			this.DicomImageNumbers.Text = "DICOM S: 35 I: 10999";
			this.DicomImageNumbers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// StatusBarView
			// 
			this.Controls.Add(this.DicomImageNumbers);
			this.Controls.Add(this.PixelValue);
			this.Controls.Add(this.Magnification);
			this.Controls.Add(this.TrueSizeMagnification);
			this.Controls.Add(this.SeriesDescription);
			this.Controls.Add(this.ClientImageNumbers);
			this.Name = "StatusBarView";
			this.Size = new System.Drawing.Size(536, 56);
			this.ResumeLayout(false);

		}

		public override bool Initialize()
		{
			log.Info("Initialize: setting up status bar view");

			BackColor = GuiColors.ButtonBackColor;
			Font = viewFont;
			Dock = DockStyle.Right;

			SeriesDescription.Text = "";
			ClientImageNumbers.Text = "";
			DicomImageNumbers.Text = "";
			Magnification.Text = "";
			TrueSizeMagnification.Text = "";
			PixelValue.Text = "";

			// The button is created even without authorization so that OnPaint and the layout
			// handler can always use historyButton.Right.
			historyButton = new Button
			{
			    Image = ImpaxGraphics.GetBitmap("BMP_history.bmp", Color.Cyan),
			    Text = ""
			};
			
			if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.VIEW_HISTORY"))
			{
				// A square button spanning both rows, e.g. 30x30 when controlHeight is 15.
				historyButton.Size = new Size(controlHeight * 2, controlHeight * 2);
                historyButton.Click += historyButton_Click;
				Controls.Add(historyButton);
				historyButton.Visible = true;
			}
			else
			{
				// With zero width and no place in Controls, Right stays 0 after layout, so the
				// labels start at x = 2.
				historyButton.Size = new Size(0, (controlHeight * 2));
				historyButton.Visible = false;
			}
			
			toolTip = new ToolTip();
			toolTip.SetToolTip(historyButton, LanguageResources.LR.GetString("LR_HISTORY"));
			
			// The high-res layout switches all six labels to the title text colour.
			Color color = (controlHeight < megaPixelMonitorControlHeight) ? GuiColors.ButtonForeColor : GuiColors.TextareaTextTitle;

			SeriesDescription.ForeColor = ClientImageNumbers.ForeColor = DicomImageNumbers.ForeColor =
			Magnification.ForeColor = TrueSizeMagnification.ForeColor = PixelValue.ForeColor = color;

			Image image;
			// bitmapSize is read only by the high-res branch of the layout handler, which moves
			// Magnification right by this amount.
			if (controlHeight < megaPixelMonitorControlHeight)
			{
				bitmapSize = 13;

				image = ImpaxGraphics.GetBitmap("BMP_zoom_pixel_S.bmp", Color.Cyan);
				Magnification.Image = image;

				image = ImpaxGraphics.GetBitmap("BMP_zoom_truesize_S.bmp", Color.Cyan);
				TrueSizeMagnification.Image = image;
			}
			else
			{
				bitmapSize = 18;

				image = ImpaxGraphics.GetBitmap("BMP_zoom_pixel.bmp", Color.Cyan);
				Magnification.Image = image;

				image = ImpaxGraphics.GetBitmap("BMP_zoom_truesize.bmp", Color.Cyan);
				TrueSizeMagnification.Image = image;
			}
			Location = new Point(Parent.Left, Parent.Top);
			// The view takes the full width and height of its parent; this throws if Initialize
			// runs before a Parent is set.
			Size = new Size((Parent.Right - Parent.Left), (Parent.Bottom - Parent.Top));

			// Subscribed last because the handler uses historyButton, which is null until the code
			// above runs.
			Layout += StatusBarView_Layout;

			log.Info("Initialize: finished setting up status bar view");
			return true;
		}

		public override void ShutDown()
		{
			// Dropping all subscribers means a later click raises nothing.
			showHistory = null;
		}

		#endregion

        #region Drawing/Layout methods

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			using (SolidBrush myBrush = new SolidBrush(GuiColors.ButtonBackColor))
			{
				e.Graphics.FillRectangle(myBrush, 0, 0, ClientSize.Width, ClientSize.Height);
			}

			using (Pen myPen = new Pen(GuiColors.TextareaBorderFaint, 1))
			{
				// Draw history icon folder right line
				e.Graphics.DrawLine(myPen, (historyButton.Right + 1), 1, (historyButton.Right + 1), ClientSize.Height - 1);
				
				// Draw zoom percentage folder left line
				e.Graphics.DrawLine(myPen, (Magnification.Left - 1), 1, (Magnification.Left - 1), controlHeight - 1);
				// This separator also serves TrueSizeMagnification, which sits at the same x as
				// PixelValue.
				e.Graphics.DrawLine(myPen, (PixelValue.Left - 1), 1, (PixelValue.Left - 1), controlHeight - 1);
				
				// Draw series description left line
				e.Graphics.DrawLine(myPen, (SeriesDescription.Left - 1), 1, (SeriesDescription.Left - 1), controlHeight - 1);

				// Draw the lines splitting the view into two rectangular boxes
				e.Graphics.DrawLine(myPen, (historyButton.Right + 1), controlHeight, ClientSize.Width, controlHeight);
				
				// Draw the image number left line
				e.Graphics.DrawLine(myPen, (ClientImageNumbers.Left - 1), (controlHeight + 1), (ClientImageNumbers.Left - 1), ClientSize.Height - 1);
			}
		}

		public void	UpdateMagnificationPane(string magnification_string)
		{
			Magnification.Text = magnification_string;
		}

		public void	UpdateTrueSizeMagnificationPane(string truesize_magnification_string)
		{
			TrueSizeMagnification.Text = truesize_magnification_string;
		}

		public void UpdatePixelValuePane(string pixel_value_string)
		{
			// Any other modality blanks the pane whatever string is passed in.
			if ((modality == "CT") || (modality == "CR"))
				PixelValue.Text = pixel_value_string;
			else
				PixelValue.Text = "";
		}

		public void UpdateSeriesDescriptionPane(string series_description_string)
		{
			SeriesDescription.Text = series_description_string;
		}

		public void UpdateDicomImageNumbersPane(string dicom_image_numbers_string)
		{
			DicomImageNumbers.Text = dicom_image_numbers_string;
		}

		public void UpdateClientImageNumbersPane(string client_image_numbers_string)
		{
			ClientImageNumbers.Text = client_image_numbers_string;
		}

        /// <summary>
        /// Helper label class that supports drawing a label with ellipsis format.
        /// </summary>
	    private class FormattedLabel : Label
        {
            /// <summary>
            /// Trims with an ellipsis and no wrapping, so a long series description is cut to one
            /// line. OnPaint fills the background first to cover what base.OnPaint drew.
            /// </summary>
            readonly StringFormat format = new StringFormat();

            public FormattedLabel()
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.FormatFlags = StringFormatFlags.NoWrap;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);

                using (SolidBrush foreBrush = new SolidBrush(ForeColor))
                {
                    using (SolidBrush backBrush = new SolidBrush(BackColor))
                    {
                        e.Graphics.FillRectangle(backBrush, ClientRectangle);
                        e.Graphics.DrawString(Text, Font, foreBrush, ClientRectangle, format);
                    }
                }
            }
        }

		#endregion

		#region events

		private void StatusBarView_Layout(object sender, LayoutEventArgs e)
		{
			SuspendLayout();

			historyButton.Location = new Point(0,0);
			// Small trace with controlHeight 15 and no history button: x_pos 2, Magnification
			// covers 2–58, PixelValue 59–127, SeriesDescription from 128 to the right edge minus
			// one. The second row starts at y = 16, and every label is 14 high.
			int x_pos = historyButton.Right + 2;

			if (controlHeight < megaPixelMonitorControlHeight)
			{
				Magnification.Location = new Point(x_pos, 0);
				Magnification.Size = new Size(56, controlHeight - 1);

				TrueSizeMagnification.Location = new Point(Magnification.Right + 1, 0);
				TrueSizeMagnification.Size = new Size(68, controlHeight - 1);

				PixelValue.Location = new Point(Magnification.Right + 1, 0);
				PixelValue.Size = new Size(68, controlHeight - 1);

				SeriesDescription.Location = new Point(PixelValue.Right + 1, 0);
				SeriesDescription.Size = new Size((ClientSize.Width - SeriesDescription.Left - 1), controlHeight - 1);

				DicomImageNumbers.Location = new Point(x_pos, controlHeight + 1);
				DicomImageNumbers.Size = new Size(192, controlHeight - 1);

				ClientImageNumbers.Location = new Point(DicomImageNumbers.Right + 1, controlHeight + 1);
				ClientImageNumbers.Size = new Size((ClientSize.Width - ClientImageNumbers.Left - 1), controlHeight - 1);
			}
			else
			{
				// Magnification control positioned further to the right
				Magnification.Location = new Point((bitmapSize + x_pos), 0);
				Magnification.Size = new Size(80, controlHeight - 1);

				TrueSizeMagnification.Location = new Point(Magnification.Right + 1, 0);
				TrueSizeMagnification.Size = new Size(100, controlHeight - 1);

				PixelValue.Location = new Point(Magnification.Right + 1, 0);
				PixelValue.Size = new Size(100, controlHeight - 1);

				SeriesDescription.Location = new Point(PixelValue.Right + 1, 0);
				SeriesDescription.Size = new Size((ClientSize.Width - SeriesDescription.Left - 1), controlHeight - 1);

				DicomImageNumbers.Location = new Point(x_pos, controlHeight + 1);
				DicomImageNumbers.Size = new Size(294, controlHeight - 1);

				ClientImageNumbers.Location = new Point(DicomImageNumbers.Right + 1, controlHeight + 1);
				ClientImageNumbers.Size = new Size((ClientSize.Width - ClientImageNumbers.Left - 1), controlHeight - 1);
			}

			ResumeLayout();
		}

		private void historyButton_Click(object sender, EventArgs e)
		{
			// Authorization is checked again at click time, and the sender is passed on as a
			// Control.
			if (showHistory != null && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.VIEW_HISTORY"))
			{
				showHistory(sender as Control);
			}
		}

		#endregion
	}
}

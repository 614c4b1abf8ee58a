/*
 * Shows a topmost dialog where the user picks a non-linear look-up curve and shifts or stretches
 * its input range, sending each change to a WindowLevelDRInterface. The combo box gets the
 * interface's current curve at index 0 when that curve has points, then one entry per row of the
 * DataSet's first table. Selecting an entry sends its range and curve to the interface. Mouse
 * drags and the arrow buttons change MinX and MaxX of the selected entry. Each repaint of the
 * graph panel draws the curve in that range and sends the resulting centre and width back, so the
 * image follows every change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;


namespace ZenlaDex.Pacs.ImageDisplay
{
	public class DisplayWindowLevelDR : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button ResetButton;
		private System.Windows.Forms.Button CloseButton;
		private System.Windows.Forms.ComboBox LUTComboBox;
		private System.Data.DataSet LUTData = null;
		private System.Windows.Forms.Panel GraphPanel;
		/// <summary>
		/// Entry selected in the combo box; null until the first selection, so each handler checks
		/// it before use.
		/// </summary>
		LUTElement	currentLUT = null;
		
		/// <summary>
		/// Decides which end of the range drags and arrow buttons move, and where the circle marker
		/// is drawn; set by the last press on the graph.
		/// </summary>
		private enum AnchorChoices
		{
			BottomLeft,
			Centered,
			TopRight
		}
		AnchorChoices currentAnchor = AnchorChoices.Centered;
		/// <summary>
		/// Not null only while the interface's curve sits at combo index 0; NewImage relies on this
		/// to know whether index 0 may be removed.
		/// </summary>
		internal LUTElement imageLUTElement = null;
		private System.Windows.Forms.PictureBox MoveLeftButton;
		private System.Windows.Forms.PictureBox MoveCourseLeftButton;
		private System.Windows.Forms.PictureBox MoveCourseRightButton;
		private System.Windows.Forms.PictureBox MoveRightButton;

		/// <summary>
		/// Press position and range saved at mouse down, so a drag is measured from the press and
		/// does not build up across MouseMove events.
		/// </summary>
		int mouseDownX = 0;
		int mouseDownY = 0;
		float mouseDownMinX = 0;
		float mouseDownMaxX = 0;

		WindowLevelDRInterface drWindow = null;

		/// <summary>
		/// InitializeComponent must run first because the combo box is created there; setting
		/// SelectedIndex to 0 raises SelectedIndexChanged, which sets currentLUT, and needs at
		/// least one entry in the combo.
		/// </summary>
		public DisplayWindowLevelDR(DataSet LUTData)
		{
			this.LUTData = LUTData;
			InitializeComponent();

			drWindow = new WindowLevelDRInterface();
			imageLUTElement = new LUTElement(drWindow);
			if (imageLUTElement.xValues.Length > 0)
			{
				this.LUTComboBox.Items.Add(imageLUTElement);
			}
			else
			{
				imageLUTElement = null;
			}

			DataTable table = LUTData.Tables[0];
			foreach (DataRow row in table.Rows)
			{
				this.LUTComboBox.Items.Add(new LUTElement(row));
			}

			this.LUTComboBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Replaces only the index 0 entry; when imageLUTElement is null, index 0 holds a table row
		/// and must stay.
		/// </summary>
		public void NewImage()
		{
			// show the window - this has to because when image comes in, 
			// it is necessary to make sure this is on top
			this.Visible = true;

			// remove the old image only if it has been added to the combo so far
			if (imageLUTElement != null)
			{
				LUTComboBox.Items.RemoveAt(0);
			}
			imageLUTElement = new LUTElement(drWindow);

			if (imageLUTElement.xValues.Length > 0)
			{
				this.LUTComboBox.Items.Insert(0, imageLUTElement);
			}
			else
			{
				imageLUTElement = null;
			}

			this.LUTComboBox.SelectedIndex = 0;

			GraphPanel.Refresh();
		}

		/// <summary>
		/// Maps a curve point into panel pixels, with x stretched into MinX..MaxX and y flipped so
		/// 0 is at the bottom. With MinX 0.2, MaxX 0.6, x 0.5, y 0.25 on a 336x320 panel: x becomes
		/// 0.4, giving point (134, 239).
		/// </summary>
		private Point GetScaledPoint(float x, float y)
		{
			x = currentLUT.MinX + x * (currentLUT.MaxX - currentLUT.MinX);
			Point p = new Point((int)(x * GraphPanel.Width), (int)((GraphPanel.Height - y * GraphPanel.Height) - 1));
			return p;
		}
				
		/// <summary>
		/// Curve points plus an adjustable input range; the setters keep minX no greater than maxX
		/// by dragging the other bound along, so setting MinX to 0.7 when MaxX is 0.5 also makes
		/// MaxX 0.7.
		/// </summary>
		internal class LUTElement
		{
			DataRow dataRow = null;
			internal float[] xValues;
			internal float[] yValues;

			private float minX = 0;
			private float maxX = 0;
			private float originalMinX;
			private float originalMaxX;

			public string Name;

			public float MinX
			{
				get { return minX; }
				set 
				{
					minX = value; 
					if (maxX < minX)
					{
						maxX = minX;
					}
				}
			}
			public float MaxX
			{
				get { return maxX; }
				set 
				{
					maxX = value;
					if (minX > maxX)
					{
						minX = maxX;
					}
				}
			}

			/// <summary>
			/// The curve arrives as interleaved x,y pairs, and an odd trailing value is dropped by
			/// the integer division. A centre of 0.5 and window of 0.4 give the range 0.3 to 0.7.
			/// </summary>
			public LUTElement(WindowLevelDRInterface drWindow)
			{
				Name = drWindow.GetName();

				float[] curveData = drWindow.GetCurve();
				int dimension = curveData.GetLength(0) / 2;

				xValues = new float[dimension];
				yValues = new float[dimension];
				for (int index = 0; index < dimension; index++)
				{
					xValues[index] = curveData[(index * 2)];
					yValues[index] = curveData[(index * 2) + 1];
				}

				float fCenter = 0f;
				float fWindow = 0f;
				drWindow.GetFracWl(ref fCenter, ref fWindow);

				originalMinX = fCenter - (fWindow / 2);
				originalMaxX = originalMinX + fWindow;

				Reset();
			}

			/// <summary>
			/// LUT_DATA holds comma-separated x,y pairs parsed with the invariant culture, so the
			/// decimal mark is '.' whatever the user's locale.
			/// </summary>
			public LUTElement(DataRow row)
			{
				dataRow = row;
				Name = dataRow["LUT_NAME"].ToString();

				originalMinX = Convert.ToSingle(dataRow["LUT_LOW"]);
				originalMaxX = Convert.ToSingle(dataRow["LUT_HIGH"]);

				string[] values = (dataRow["LUT_DATA"].ToString().Split(','));
				int dimension = values.GetLength(0) / 2;

				xValues = new float[dimension];
				yValues = new float[dimension];
				for (int index = 0; index < dimension; index++)
				{
					xValues[index] = Convert.ToSingle(values[index * 2], System.Globalization.NumberFormatInfo.InvariantInfo);
					yValues[index] = Convert.ToSingle(values[index * 2 + 1], System.Globalization.NumberFormatInfo.InvariantInfo);
				}
				Reset();
			}

			/// <summary>
			/// Writes the fields directly, skipping the setters, so the saved pair comes back
			/// exactly.
			/// </summary>
			public void Reset()
			{
				minX = originalMinX;
				maxX = originalMaxX;
			}
			
			/// <summary>
			/// The combo box shows this text for each entry.
			/// </summary>
			public override string ToString()
			{
				return this.Name;
			}
		}
	
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		System.ComponentModel.Container components;

		/// <summary>
		/// This method is called from within the constructor to
		/// initialize the form's resources.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DisplayWindowLevelDR));
			this.MoveLeftButton = new System.Windows.Forms.PictureBox();
			this.MoveCourseLeftButton = new System.Windows.Forms.PictureBox();
			this.MoveCourseRightButton = new System.Windows.Forms.PictureBox();
			this.MoveRightButton = new System.Windows.Forms.PictureBox();
			this.ResetButton = new System.Windows.Forms.Button();
			this.CloseButton = new System.Windows.Forms.Button();
			this.LUTComboBox = new System.Windows.Forms.ComboBox();
			this.GraphPanel = new System.Windows.Forms.Panel();

			this.Font	= ZenlaDex.Framework.GuiFonts.NormalRegular(this);

			this.SuspendLayout();
			// 
			// MoveLeftButton
			// 
			this.MoveLeftButton.Image = ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_ITEM_LEFT.X2.0.BMP", Color.Cyan);
			this.MoveLeftButton.Location = new System.Drawing.Point(96, 24);
			this.MoveLeftButton.Name = "MoveLeftButton";
			this.MoveLeftButton.Size = new System.Drawing.Size(40, 40);
			this.MoveLeftButton.TabIndex = 0;
			this.MoveLeftButton.TabStop = false;
			this.MoveLeftButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MoveLeftButton_MouseDown);
			// 
			// MoveCourseLeftButton
			// 
			this.MoveCourseLeftButton.Image = ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_ALL_ITEMS_LEFT.X2.0.BMP", Color.Cyan);
			this.MoveCourseLeftButton.Location = new System.Drawing.Point(48, 24);
			this.MoveCourseLeftButton.Name = "MoveCourseLeftButton";
			this.MoveCourseLeftButton.Size = new System.Drawing.Size(40, 40);
			this.MoveCourseLeftButton.TabIndex = 1;
			this.MoveCourseLeftButton.TabStop = false;
			this.MoveCourseLeftButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MoveCourseLeftButton_MouseDown);
			// 
			// MoveCourseRightButton
			// 
			this.MoveCourseRightButton.Image = ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_ALL_ITEMS_RIGHT.X2.0.BMP", Color.Cyan);
			this.MoveCourseRightButton.Location = new System.Drawing.Point(208, 24);
			this.MoveCourseRightButton.Name = "MoveCourseRightButton";
			this.MoveCourseRightButton.Size = new System.Drawing.Size(40, 40);
			this.MoveCourseRightButton.TabIndex = 2;
			this.MoveCourseRightButton.TabStop = false;
			this.MoveCourseRightButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MoveCourseRightButton_MouseDown);
			// 
			// MoveRightButton
			// 
			this.MoveRightButton.Image = ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_ITEM_RIGHT.X2.0.BMP", Color.Cyan);
			this.MoveRightButton.Location = new System.Drawing.Point(152, 24);
			this.MoveRightButton.Name = "MoveRightButton";
			this.MoveRightButton.Size = new System.Drawing.Size(40, 40);
			this.MoveRightButton.TabIndex = 4;
			this.MoveRightButton.TabStop = false;
			this.MoveRightButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MoveRightButton_MouseDown);
			// 
			// ResetButton
			// 
			this.ResetButton.Font = this.Font;
			this.ResetButton.Location = new System.Drawing.Point(256, 24);
			this.ResetButton.Name = "ResetButton";
			this.ResetButton.Size = new System.Drawing.Size(80, 32);
			this.ResetButton.TabIndex = 5;
			this.ResetButton.Text = LR.GetString("LR_RESET");
			this.ResetButton.Click += new System.EventHandler(this.ResetButton_MouseDown);
			this.ResetButton.ForeColor = ZenlaDex.Framework.GuiColors.ButtonForeColor;
			this.ResetButton.BackColor=ZenlaDex.Framework.GuiColors.ButtonBackColor;
			// 
			// CloseButton
			// 
			this.CloseButton.Font = this.Font;
			this.CloseButton.Location = new System.Drawing.Point(344, 24);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(80, 32);
			this.CloseButton.TabIndex = 6;
			this.CloseButton.Text = LR.GetString("LR_CLOSE");
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_MouseDown);
			this.CloseButton.ForeColor = ZenlaDex.Framework.GuiColors.ButtonForeColor;
			this.CloseButton.BackColor=ZenlaDex.Framework.GuiColors.ButtonBackColor;
			// 
			// LUTComboBox
			// 
			this.LUTComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LUTComboBox.Location = new System.Drawing.Point(216, 456);
			this.LUTComboBox.Name = "LUTComboBox";
			this.LUTComboBox.Size = new System.Drawing.Size(200, 28);
			this.LUTComboBox.TabIndex = 7;
			this.LUTComboBox.Text = "comboBox1";
			this.LUTComboBox.SelectedIndexChanged += new System.EventHandler(this.LUTComboBox_SelectedIndexChanged);
			// 
			// GraphPanel
			// 
			this.GraphPanel.BackColor = System.Drawing.Color.Black;
			this.GraphPanel.ForeColor = this.BackColor;
			this.GraphPanel.Location = new System.Drawing.Point(24, 88);
			this.GraphPanel.Name = "GraphPanel";
			this.GraphPanel.Size = new System.Drawing.Size(336, 320);
			this.GraphPanel.TabIndex = 8;
			this.GraphPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.GraphPanel_Paint);
			this.GraphPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GraphPanel_MouseMove);
			this.GraphPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GraphPanel_MouseDown);
			// 
			// DisplayWindowLevelDR
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(432, 496);
			this.Controls.Add(this.GraphPanel);
			this.Controls.Add(this.LUTComboBox);
			this.Controls.Add(this.CloseButton);
			this.Controls.Add(this.ResetButton);
			this.Controls.Add(this.MoveRightButton);
			this.Controls.Add(this.MoveCourseRightButton);
			this.Controls.Add(this.MoveCourseLeftButton);
			this.Controls.Add(this.MoveLeftButton);
			this.Name = "DisplayWindowLevelDR";
			this.Text = "";

			this.TopMost	= true;
			this.BackColor=ZenlaDex.Framework.GuiColors.PopupDialogBackColor;
			this.ForeColor = ZenlaDex.Framework.GuiColors.TextareaText;
			this.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(this);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = ZenlaDex.LanguageResources.LR.GetString("LR_NONLINEAR_WINDOW_LEVEL");
			this.Icon = ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_Application.ico");
			this.MaximizeBox = false;

			this.ResumeLayout(false);

		}

		/// <summary>
		/// Wired to Click despite its name; restores the selected entry's saved range and repaints,
		/// and the repaint sends it to the image.
		/// </summary>
		private void ResetButton_MouseDown(object sender, System.EventArgs e)
		{
			if (currentLUT != null)
			{
				currentLUT.Reset();
				GraphPanel.Refresh();
			}
		}

		/// <summary>
		/// Hides instead of closing, so the form and its entries remain for the next NewImage,
		/// which shows it again.
		/// </summary>
		private void CloseButton_MouseDown(object sender, System.EventArgs e)
		{
			this.Visible = false;
		}

		/// <summary>
		/// Draws the curve as connected segments, then a 20-pixel circle at the anchored point. It
		/// then sends centre (MaxX+MinX)/2 and width MaxX-MinX, so MinX 0.3 and MaxX 0.7 send 0.5
		/// and 0.4.
		/// </summary>
		private void GraphPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (currentLUT == null)
			{
				return;
			}

			int dimension = currentLUT.xValues.GetLength(0);
			if (dimension == 0)
			{
				return;
			}

			Graphics g = e.Graphics;

			using (Pen pen = new Pen(this.ForeColor, 2))
			{
				Point p1 = this.GetScaledPoint(currentLUT.xValues[0], currentLUT.yValues[0]);
				for (int index = 1; index < dimension; index++)
				{
					Point p2 = this.GetScaledPoint(currentLUT.xValues[index], currentLUT.yValues[index]);
					g.DrawLine(pen, p1, p2);
					p1 = p2;
				}

				Point anchor = new Point();
				switch (currentAnchor)
				{
					case AnchorChoices.BottomLeft:
						anchor = this.GetScaledPoint(currentLUT.xValues[0], currentLUT.yValues[0]);
						break;
					case AnchorChoices.TopRight:
						anchor = this.GetScaledPoint(currentLUT.xValues[dimension - 1], currentLUT.yValues[dimension - 1]);
						break;
					case AnchorChoices.Centered:
						// The middle sample, such as index 2 of 5 points.
						anchor = this.GetScaledPoint(currentLUT.xValues[dimension / 2], currentLUT.yValues[dimension / 2]);
						break;
				}
				// Shifts by half the circle's size so it centres on the point, then clamps it to
				// stay inside the panel.
				anchor.X -= 10;
				anchor.Y -= 10;
				if (anchor.X < 0)
				{
					anchor.X = 0;
				}
				if (anchor.Y < 0)
				{
					anchor.Y = 0;
				}
				if (anchor.X > (GraphPanel.Width - 20))
				{
					anchor.X = GraphPanel.Width - 20;
				}
				if (anchor.Y > (GraphPanel.Height - 20))
				{
					anchor.Y = GraphPanel.Height - 20;
				}
				g.DrawEllipse(pen, anchor.X, anchor.Y, 20, 20);
			}

			drWindow.SetFracWl((currentLUT.MaxX + currentLUT.MinX) / 2 , currentLUT.MaxX - currentLUT.MinX);
			drWindow.RefreshScreenImage();
		}

		/// <summary>
		/// Sends the new entry's range and curve to the interface, then repaints the graph.
		/// </summary>
		private void LUTComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			currentLUT = LUTComboBox.SelectedItem as LUTElement;
			drWindow.SetFracWl((currentLUT.MaxX + currentLUT.MinX) / 2 , currentLUT.MaxX - currentLUT.MinX);
			drWindow.SetNewCurve(currentLUT.Name, currentLUT.xValues, currentLUT.yValues);
			drWindow.RefreshScreenImage();

			GraphPanel.Refresh();
		}

		private void GraphPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (currentLUT == null)
			{
				return;
			}

			this.mouseDownX = e.X;
			this.mouseDownY = e.Y;
			this.mouseDownMinX = currentLUT.MinX;
			this.mouseDownMaxX = currentLUT.MaxX;

			// Bands by quarters of the height: on a 320-pixel panel, y below 80 picks TopRight and
			// y above 240 picks BottomLeft.
			if (e.Y < (this.GraphPanel.Height / 4))
			{
				this.currentAnchor = AnchorChoices.TopRight;
			}
			else if (e.Y > (this.GraphPanel.Height * 3 / 4))
			{
				this.currentAnchor = AnchorChoices.BottomLeft;
			}
			else
			{
				this.currentAnchor = AnchorChoices.Centered;
			}

			this.GraphPanel.Refresh();
		}

		/// <summary>
		/// Centered sets MinX before MaxX, so when the step is larger than the width the setter
		/// first pulls MaxX up. With 0.5 to 0.55 and a step of 0.1, the result is 0.6 to 0.7.
		/// </summary>
		private void AdjustCurve(double Amount)
		{
			if (currentLUT == null)
			{
				return;
			}

			switch (this.currentAnchor)
			{
				case AnchorChoices.BottomLeft:
					// A positive Amount raises MinX here, so the right buttons move the lower end
					// right, as dragging does.
					currentLUT.MinX = currentLUT.MinX + (float)Amount;
					break;
				case AnchorChoices.TopRight:
					currentLUT.MaxX = currentLUT.MaxX + (float)Amount;
					break;
				case AnchorChoices.Centered:
					currentLUT.MinX = currentLUT.MinX + (float)Amount;
					currentLUT.MaxX = currentLUT.MaxX + (float)Amount;
					break;
			}

			GraphPanel.Refresh();
		}

		/// <summary>
		/// Fine step of 0.01 of the range; the coarse buttons use 0.1.
		/// </summary>
		private void MoveLeftButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			AdjustCurve(-0.01);
		}

		private void MoveCourseRightButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			AdjustCurve(0.1);
		}

		private void MoveCourseLeftButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			AdjustCurve(-0.1);
		}

		private void MoveRightButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			AdjustCurve(0.01);
		}

		/// <summary>
		/// Works only while the left button is held. Horizontal movement, as a fraction of the
		/// panel width, shifts the anchored bound. In Centered, moving up widens both sides by the
		/// fraction of height: on 336x320, 84 right and 32 up move MinX by 0.15 and MaxX by 0.35.
		/// </summary>
		private void GraphPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (currentLUT == null)
			{
				return;
			}

			if (e.Button != System.Windows.Forms.MouseButtons.Left)
			{
				return;
			}

			switch (this.currentAnchor)
			{
				case AnchorChoices.BottomLeft:
					currentLUT.MinX = this.mouseDownMinX + (float)(e.X - this.mouseDownX) / (float)(this.GraphPanel.Width);
					break;
				case AnchorChoices.TopRight:
					currentLUT.MaxX = this.mouseDownMaxX + (float)(e.X - this.mouseDownX) / (float)(this.GraphPanel.Width);
					break;
				case AnchorChoices.Centered:
					currentLUT.MinX = this.mouseDownMinX + (float)(e.X - this.mouseDownX) / (float)(this.GraphPanel.Width)
													- (float)(this.mouseDownY - e.Y) / (float)(this.GraphPanel.Height);
					currentLUT.MaxX = this.mouseDownMaxX + (float)(e.X - this.mouseDownX) / (float)(this.GraphPanel.Width)
													+ (float)(this.mouseDownY - e.Y) / (float)(this.GraphPanel.Height);
					break;
			}

			GraphPanel.Refresh();
		}
	}
}

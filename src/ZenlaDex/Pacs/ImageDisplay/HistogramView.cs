/*
 * Shows a frequency histogram from an IHistogram in a form where the user can choose bin sizes of
 * 1, 5, 10 or 50. Setting Histogram runs BinHistogram, and so does each click on a bin-size radio
 * button. BinHistogram merges raw values into bins and caches the binned value range and the
 * minimum, maximum and average frequency in fields. Each paint of the drawing label reads those
 * fields: it writes the three statistics into the labels above the drawing, then DrawHistogram
 * renders axes, ticks, labels and the curve or step outline with GDI+. The Layout handler keeps a
 * minimum form width and a drawing area at least minimumHistogramHeight tall. Histogram must be
 * set before the drawing first paints, because painting reads it directly.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// This class is the view to display the histogram.
    /// </summary>
	public class HistogramView : BaseFormView
    {
        /// <summary>
        /// Smallest height in pixels the layout allows for the drawing area. If the form is too
        /// short, the form grows and its height is stored in minimumDialogHeight.
        /// </summary>
        private const int minimumHistogramHeight = 100;
        /// <summary>
        /// These names serve both as the radio buttons' Name and as the switch cases in
        /// binsize_Click, which maps a click to its factor by name. If a name and its case stop
        /// matching, a click on that button falls to the default case and leaves binningFactor
        /// unchanged.
        /// </summary>
        private const string binSize1Name = "binSize1";
        private const string binSize5Name = "binSize5";
        private const string binSize10Name = "binSize10";
        private const string binSize50Name = "binSize50";
        
        private static readonly ILog log = LogManager.GetLogger(typeof(HistogramView));

        /// <summary>
        /// Number of raw values merged into one bin. binsize_Click sets it to 1, 5, 10 or 50, and
        /// Initialize resets it to 1.
        /// </summary>
        private int binningFactor = 1;
        /// <summary>
        /// Frequency for each bin. With factor 1 this is the histogram's Values. Otherwise each key
        /// is the first raw key met in that bin, not the bin index.
        /// </summary>
        private Dictionary<int, uint> binnedValues = new Dictionary<int, uint>();

        private Label histogramDrawing;
        private Label maxLabel;
        private Label minLabel;
        private Label avgLabel;
        private Button closeButton;
        private Label binsizePanel;
        private RadioButton binSize1;
        private RadioButton binSize5;
        private RadioButton binSize10;
        private RadioButton binSize50;
        private Label errLabel;
        private IHistogram histogram = null;
        /// <summary>
        /// Lowest raw value rounded down to a multiple of binningFactor, so the x axis starts on a
        /// bin boundary.
        /// </summary>
        private int binnedMinValue = 0;
        /// <summary>
        /// Highest raw value raised to the last value of its bin. For example, 23 with factor 5
        /// becomes 24.
        /// </summary>
        private int binnedMaxValue = 0;
        /// <summary>
        /// minFrequency and averageFrequency ignore zero bins, so empty bins do not pull them down.
        /// maxFrequency also scales the y axis.
        /// </summary>
        private uint minFrequency;
        private uint maxFrequency;
        private uint averageFrequency;
        /// <summary>
        /// Stays zero until HistogramView_Layout first has to grow the form to keep the drawing
        /// area tall enough. From then on the layout does not let the form get shorter than this.
        /// </summary>
        private int minimumDialogHeight;


        #region Windows Forms Designer generated code

        private System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            this.histogramDrawing = new System.Windows.Forms.Label();
            this.maxLabel = new System.Windows.Forms.Label();
            this.minLabel = new System.Windows.Forms.Label();
            this.avgLabel = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.binsizePanel = new System.Windows.Forms.Label();
            this.binSize50 = new System.Windows.Forms.RadioButton();
            this.binSize10 = new System.Windows.Forms.RadioButton();
            this.binSize5 = new System.Windows.Forms.RadioButton();
            this.binSize1 = new System.Windows.Forms.RadioButton();
            this.errLabel = new System.Windows.Forms.Label();
            this.binsizePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // histogramDrawing
            // 
            this.histogramDrawing.Location = new System.Drawing.Point(16, 48);
            this.histogramDrawing.Name = "histogramDrawing";
            this.histogramDrawing.Size = new System.Drawing.Size(200, 96);
            this.histogramDrawing.TabIndex = 0;
            this.histogramDrawing.TabStop = false;
            this.histogramDrawing.Paint += new System.Windows.Forms.PaintEventHandler(this.histogramDrawing_Paint);
            // 
            // maxLabel
            // 
            this.maxLabel.Location = new System.Drawing.Point(16, 16);
            this.maxLabel.Name = "maxLabel";
            this.maxLabel.Size = new System.Drawing.Size(48, 16);
            this.maxLabel.TabIndex = 1;
            this.maxLabel.Text = "maxLabel";
            // 
            // minLabel
            // 
            this.minLabel.Location = new System.Drawing.Point(80, 16);
            this.minLabel.Name = "minLabel";
            this.minLabel.Size = new System.Drawing.Size(48, 16);
            this.minLabel.TabIndex = 2;
            this.minLabel.Text = "minLabel";
            // 
            // avgLabel
            // 
            this.avgLabel.Location = new System.Drawing.Point(144, 16);
            this.avgLabel.Name = "avgLabel";
            this.avgLabel.Size = new System.Drawing.Size(48, 16);
            this.avgLabel.TabIndex = 3;
            this.avgLabel.Text = "avgLabel";
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(168, 296);
            this.closeButton.Name = "closeButton";
            this.closeButton.TabIndex = 4;
            this.closeButton.Text = "closeButton";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // binsizePanel
            // 
            this.binsizePanel.Controls.Add(this.binSize50);
            this.binsizePanel.Controls.Add(this.binSize10);
            this.binsizePanel.Controls.Add(this.binSize5);
            this.binsizePanel.Controls.Add(this.binSize1);
            this.binsizePanel.Location = new System.Drawing.Point(16, 160);
            this.binsizePanel.Name = "binsizePanel";
            this.binsizePanel.Size = new System.Drawing.Size(136, 160);
            this.binsizePanel.TabIndex = 5;
            // 
            // binSize50
            // 
            this.binSize50.Location = new System.Drawing.Point(8, 120);
            this.binSize50.Name = binSize50Name;
            this.binSize50.TabIndex = 3;
            this.binSize50.Text = binSize50Name;
            this.binSize50.Click += new System.EventHandler(this.binsize_Click);
            // 
            // binSize10
            // 
            this.binSize10.Location = new System.Drawing.Point(8, 88);
            this.binSize10.Name = binSize10Name;
            this.binSize10.TabIndex = 2;
            this.binSize10.Text = binSize10Name;
            this.binSize10.Click += new System.EventHandler(this.binsize_Click);
            // 
            // binSize5
            // 
            this.binSize5.Location = new System.Drawing.Point(8, 56);
            this.binSize5.Name = binSize5Name;
            this.binSize5.TabIndex = 1;
            this.binSize5.Text = binSize5Name;
            this.binSize5.Click += new System.EventHandler(this.binsize_Click);
            // 
            // binSize1
            // 
            this.binSize1.Location = new System.Drawing.Point(8, 24);
            this.binSize1.Name = binSize1Name;
            this.binSize1.TabIndex = 0;
            this.binSize1.Text = binSize1Name;
            this.binSize1.Click += new System.EventHandler(this.binsize_Click);
            // 
            // errLabel
            // 
            this.errLabel.Location = new System.Drawing.Point(16, 48);
            this.errLabel.Name = "errLabel";
            this.errLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // HistogramView
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 18);
            this.ClientSize = new System.Drawing.Size(272, 302);
            this.Controls.Add(this.binsizePanel);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.avgLabel);
            this.Controls.Add(this.minLabel);
            this.Controls.Add(this.maxLabel);
            this.Controls.Add(this.histogramDrawing);
            this.Controls.Add(this.errLabel);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HistogramView";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.HistogramView_Layout);
            this.binsizePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Builds the controls only. Colours, fonts, localized captions and size are applied later
        /// in Initialize.
        /// </summary>
        public HistogramView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only. Storing a histogram rebins it at once with the current binningFactor, so the
        /// cached statistics match it. It does not invalidate the drawing by itself.
        /// </summary>
        public IHistogram Histogram
        {
            set 
            {
                this.histogram = value;
                BinHistogram();
            }
        }

        /// <summary>
        /// Fills the form, sizes it to half the primary screen's working area and centres it. It
        /// then applies the shared colours and font, loads localized captions and stacks the
        /// bin-size options. Returns true.
        /// </summary>
        override public bool Initialize()
        {
            log.Debug("Initialize(): setting up histogram view");
            // Set to 1 to agree with binSize1, which is checked below without raising a click.
            binningFactor = 1;
            
            this.Dock = DockStyle.Fill;

            this.BackColor = GuiColors.FormBackColor;
            this.ForeColor = GuiColors.TextareaText;
            this.Font = GuiFonts.NormalRegular(this);
            this.Width = Screen.PrimaryScreen.WorkingArea.Width / 2;
            this.Height = Screen.PrimaryScreen.WorkingArea.Height / 2;
            this.StartPosition = FormStartPosition.CenterScreen;

            this.Text = LR.GetString("LR_HISTOGRAM");
            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

            maxLabel.ForeColor = this.ForeColor;
            maxLabel.BackColor = this.BackColor;
            maxLabel.Font = this.Font;
            maxLabel.Text = LR.GetString("LR_MAX") + ": ";

            minLabel.ForeColor = this.ForeColor;
            minLabel.BackColor = this.BackColor;
            minLabel.Font = this.Font;
            minLabel.Text = LR.GetString("LR_MIN") + ": ";

            avgLabel.ForeColor = this.ForeColor;
            avgLabel.BackColor = this.BackColor;
            avgLabel.Font = this.Font;
            avgLabel.Text = LR.GetString("LR_AVG") + ": ";

            binSize1.ForeColor = this.ForeColor;
            binSize1.BackColor = this.BackColor;
            binSize1.Font = this.Font;
            binSize1.Text = LR.GetString("LR_BIN_BY") + " 1";

            // Setting Checked here does not go through binsize_Click, so the factor above must
            // already match.
            binSize1.Checked = true;
            binSize1.Top = 0;
            binSize1.Left = 0;

            binSize5.ForeColor = this.ForeColor;
            binSize5.BackColor = this.BackColor;
            binSize5.Font = this.Font;
            binSize5.Text = LR.GetString("LR_BIN_BY") + " 5";
            // Each option sits directly below the previous one, at the panel's left edge, using
            // that option's current height.
            binSize5.Top = binSize1.Top + binSize1.Height;
            binSize5.Left = 0;

            binSize10.ForeColor = this.ForeColor;
            binSize10.BackColor = this.BackColor;
            binSize10.Font = this.Font;
            binSize10.Text = LR.GetString("LR_BIN_BY") + " 10";
            binSize10.Top = binSize5.Top + binSize5.Height;
            binSize10.Left = 0;

            binSize50.ForeColor = this.ForeColor;
            binSize50.BackColor = this.BackColor;
            binSize50.Font = this.Font;
            binSize50.Text = LR.GetString("LR_BIN_BY") + " 50";
            binSize50.Top = binSize10.Top + binSize10.Height;
            binSize50.Left = 0;

            errLabel.ForeColor = this.ForeColor;
            errLabel.BackColor = this.BackColor;
            errLabel.Font = this.Font;
            errLabel.Text = LR.GetString("LR_HISTOGRAM_NOT_AVAILABLE");
            // Stays hidden until DrawHistogram finds that the histogram has no data.
            errLabel.Visible = false;

            binsizePanel.ForeColor = this.ForeColor;
            binsizePanel.BackColor = this.BackColor;

            histogramDrawing.BorderStyle = BorderStyle.FixedSingle;

            // The panel is as wide as the "bin by 50" option plus 20 pixels. The layout uses this
            // width in its minimum form width.
            binsizePanel.Width = binSize50.Width + 20;
            
            closeButton.ForeColor = GuiColors.ButtonForeColor;
            closeButton.BackColor = GuiColors.ButtonBackColor;
            closeButton.Font = this.Font;
            closeButton.Text = LR.GetString("LR_CLOSE");
            // The close button and the drawing are brought forward over the panel and errLabel.
            // The drawing and errLabel share the location 16,48, so the drawing covers errLabel
            // until DrawHistogram brings errLabel to the front.
            closeButton.BringToFront();
            this.histogramDrawing.BringToFront();

            GuiUtilities.SizeButton(this, closeButton);

            return true;
        }

        /// <summary>
        /// Releases the designer container when disposing explicitly, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// When the histogram has no data, nothing changes and the previous binned fields stay.
        /// Otherwise it recomputes binnedValues, the aligned range and the three frequency
        /// statistics from the current binningFactor.
        /// </summary>
        private void BinHistogram()
        {
            if (histogram.HasHistogram)
            {
                binnedMinValue = histogram.MinValue;
                binnedMaxValue = histogram.MaxValue;

                if (binningFactor == 1)
                {
                    binnedValues = histogram.Values;
                }
                else
                {
                    // Math.Floor rather than integer division, so negative keys go to the lower
                    // bin: -3 with factor 5 lands in bin -1, not 0. Sums are added as long and
                    // then cast back to uint.
                    binnedValues = histogram.Values.GroupBy(pair => (int)Math.Floor((double)pair.Key / binningFactor))
                       .ToDictionary(group => group.First().Key, group => (uint)group.Sum(pair => (long)pair.Value));
                    // (x % f + f) % f gives a non-negative remainder even for negative x. For
                    // example, -7 with factor 5: -7 % 5 = -2, (-2 + 5) % 5 = 3, and -7 - 3 = -10.
                    binnedMinValue = binnedMinValue - ((binnedMinValue % binningFactor) + binningFactor) % binningFactor;
                    // For 23 with factor 5: the remainder is 3, so 23 + 5 - 3 - 1 = 24. A maximum
                    // of 25 gives 25 + 5 - 0 - 1 = 29.
                    binnedMaxValue = binnedMaxValue + binningFactor - ((binnedMaxValue % binningFactor) + binningFactor) % binningFactor - 1;
                }
                minFrequency = binnedValues.Where(pair => pair.Value != 0).Min(pair => pair.Value);
                maxFrequency = binnedValues.Max(pair => pair.Value);
                // Averages only the non-zero bins, adding them as long, and truncates the result
                // to uint.
                averageFrequency = (uint)binnedValues.Where(pair => pair.Value != 0).Average(pair => (long)pair.Value);
            }
        }

        #region Redraw the Histogram

        /// <summary>
        /// Places the controls top-down: the statistics row, the drawing, then the close button and
        /// the bin panel below it. It first enforces the minimum width and height.
        /// </summary>
        private void HistogramView_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            SuspendLayout();

            Size clientSize = this.ClientSize;
            // The minimum width keeps the close button and the bin panel side by side with 20
            // pixels to spare.
            if (clientSize.Width < closeButton.Width + binsizePanel.Width + 20)
            {
                Width = closeButton.Width + binsizePanel.Width + 20;
            }
            if (Height < minimumDialogHeight)
            {
                Height = minimumDialogHeight;
            }

            maxLabel.AutoSize = true;
            maxLabel.Top = 10;
            maxLabel.Left = 10;

            minLabel.AutoSize = true;
            minLabel.Top = 10;
            // Three equal columns across the client width minus 10-pixel margins. With a width of
            // 620, each column is 200 wide and the labels start at 10, 210 and 410.
            minLabel.Left = 10 + (ClientSize.Width - 20) / 3;

            avgLabel.AutoSize = true;
            avgLabel.Top = 10;
            avgLabel.Left = 10 + (ClientSize.Width - 20) / 3 * 2;

            histogramDrawing.Top = maxLabel.Top + maxLabel.Height + 10;
            histogramDrawing.Left = 10;
            histogramDrawing.Width = ClientSize.Width - 20;
            // Leaves room for the label row, four option heights for the bin panel and 40 pixels
            // of margins.
            histogramDrawing.Height = ClientSize.Height - 40 - maxLabel.Height - binSize1.Height * 4;
            if (histogramDrawing.Height < minimumHistogramHeight)
            {
                // Grows the form by the shortfall and records the new height, so the check above
                // keeps the form at least this tall on later layouts.
                this.Height = this.Height + minimumHistogramHeight - histogramDrawing.Height;
                minimumDialogHeight = Height;
                histogramDrawing.Height = minimumHistogramHeight;
            }

            closeButton.Left = ClientSize.Width - 10 - closeButton.Width;
            closeButton.Top = ClientSize.Height - 10 - closeButton.Height;

            binsizePanel.Top = histogramDrawing.Top + histogramDrawing.Height + 10;
            binsizePanel.Left = 10;
            // The panel stretches from 10 pixels below the drawing down to the bottom of the close
            // button.
            binsizePanel.Height = closeButton.Top + closeButton.Height - binsizePanel.Top;

            ResumeLayout();
        }

        private void closeButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Maps the clicked button to its factor, rebins, then invalidates the drawing so its Paint
        /// handler redraws the axes and refreshes the statistics labels.
        /// </summary>
        private void binsize_Click(object sender, System.EventArgs e)
        {
            RadioButton button = (RadioButton)sender;
            switch (button.Name)
            {
                case binSize1Name:
                    binningFactor = 1;
                    break;
                case binSize5Name:
                    binningFactor = 5;
                    break;
                case binSize10Name:
                    binningFactor = 10;
                    break;
                case binSize50Name:
                    binningFactor = 50;
                    break;
                default:
                    break;
            }
            BinHistogram();
            this.histogramDrawing.Invalidate();
        }

        /// <summary>
        /// The statistics labels are rewritten on every paint, so they follow rebinning without a
        /// separate update.
        /// </summary>
        private void histogramDrawing_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            maxLabel.Text = LR.GetString("LR_MAX") + ": " + maxFrequency.ToString(System.Globalization.CultureInfo.InvariantCulture);
            minLabel.Text = LR.GetString("LR_MIN") + ": " + minFrequency.ToString(System.Globalization.CultureInfo.InvariantCulture);
            avgLabel.Text = LR.GetString("LR_AVG") + ": " + averageFrequency.ToString(System.Globalization.CultureInfo.InvariantCulture);

            DrawHistogram(e.Graphics);
        }

        #endregion

        /// <summary>
        /// In every DrawLine here, topAlignYAxisLine and topAlignXAxisLine are the two x
        /// coordinates and xAxisLinePosition and yAxisLinePosition the two y coordinates, whatever
        /// their names suggest. The plot area has margins of 50 pixels on the left and right and 35
        /// pixels at the top and bottom.
        /// </summary>
        private void DrawHistogram(Graphics histogramGraphics) 
        {
            errLabel.Visible = false;

            // With no data, errLabel is centred over the drawing, made 20 pixels narrower than it
            // and tall enough for the wrapped text. Nothing else is drawn.
            if (!histogram.HasHistogram)
            {
                errLabel.Width = histogramDrawing.Width - 20;
                SizeF size = histogramGraphics.MeasureString(errLabel.Text, errLabel.Font, errLabel.Width);
                errLabel.Height = Math.Max(errLabel.Height, (int)size.Height);
                errLabel.Location = new Point(histogramDrawing.Left + (histogramDrawing.Width - errLabel.Width) / 2, histogramDrawing.Top + (histogramDrawing.Height - errLabel.Height) / 2);
                errLabel.Visible = true;
                errLabel.BringToFront();
                return;
            }
            // variables
            Int32 remainder = 0, currentValue = 0, xAxisLinePosition, yAxisLinePosition, topAlignYAxisLine, topAlignXAxisLine, xAxisStepcount, yAxisStepcount, yY, exponentCounter;
            double heightStep, width, power;
            RectangleF lastpoint = new RectangleF();

            // colors
            Pen linepen = new Pen(GuiColors.TextareaText);
            SolidBrush eraseBrush = new SolidBrush(histogramDrawing.BackColor);
            SolidBrush writeBrush = new SolidBrush(GuiColors.TextareaText);

            // draw y line
            topAlignYAxisLine = 50;
            xAxisLinePosition = 35;
            topAlignXAxisLine = 50;
            yAxisLinePosition = histogramDrawing.Height - 35;
            // Draws the y axis: a vertical line at x 50 from y 35 down to Height - 35.
            histogramGraphics.DrawLine(linepen, new Point(topAlignYAxisLine, xAxisLinePosition), new Point(topAlignXAxisLine, yAxisLinePosition));
            double maxScaleValue = maxFrequency;
            int yScale = 1;
            // yScale becomes the smallest power of ten of at least 1 with maxFrequency / 10^yScale
            // ≤ 1. A maximum of 2500 gives 4; with a single bin it stays 1.
            if (binnedValues.Count > 1)
            {
                while (maxScaleValue / Math.Pow(10, yScale) > 1)
                {
                    yScale++;
                }
            }

            // Pixels per count, used later to turn frequencies into heights.
            double scaleFactorY = Convert.ToDouble(yAxisLinePosition - xAxisLinePosition) / maxScaleValue;
            exponentCounter = yScale + 1;
            // Tries tick steps of 1, 10, 100 and so on counts until a step is more than 5 pixels
            // tall. With a 300-pixel axis and a maximum of 2500, a step of 1 gives 0.12 pixels, 10
            // gives 1.2 and 100 gives 12, so the loop stops with a step of 100 and power 2.
            do
            {
                exponentCounter--;
                heightStep = (yAxisLinePosition - xAxisLinePosition) / (maxScaleValue / Math.Pow(10, yScale - exponentCounter));
            } while ((!(heightStep > 5) && !(heightStep < 0)));

            // heightStep is negative only when the drawing is shorter than its 70 pixels of
            // vertical margins.
            if (heightStep < 0) 
            {
                heightStep = 0;
            }

            // draw the values for the y line
            power = yScale - exponentCounter;
            // Clamped to 0 so the tick step is never below one count.
            if (power < 0)
            {
                power = 0;
            }
            string aktstring = LR.GetString("LR_COUNT");
            float xString = 40;
            // Puts the "count" caption just above the top of the y axis.
            float yString = (float)xAxisLinePosition - histogramGraphics.MeasureString(aktstring, this.Font).Height - 5;

            // Label for y line
            histogramGraphics.DrawString(aktstring, this.Font, writeBrush, xString, yString, new StringFormat());
            long yPos = 0;

            // One tick per step, from 0 to two steps past maxFrequency. Ticks that would fall
            // above y 35 are clamped to the axis top.
            for (yAxisStepcount = 0; yAxisStepcount <= Convert.ToInt32(maxScaleValue / Math.Pow(10, power) + 2); yAxisStepcount++)
            {
                xAxisLinePosition = Convert.ToInt32(histogramDrawing.Height - 35 - yAxisStepcount * heightStep);

                if (yAxisStepcount > 0)
                {
                    yPos = yPos + Convert.ToInt32(Math.Pow(10, power));
                }

                Math.DivRem(Convert.ToInt32(yPos / Math.Pow(10, power)), 2, out yY);
                // Ticks at even multiples of the step, at zero and past the maximum start at x 40
                // and are 10 pixels long. The others start at x 45 and are 5 pixels long.
                if (yY == 0 | yPos == 0 | yPos > maxFrequency)
                {
                    topAlignYAxisLine = 40;
                }
                else
                {
                    topAlignYAxisLine = 45;
                }
                topAlignXAxisLine = 50;
                yAxisLinePosition = xAxisLinePosition;
                if (xAxisLinePosition < 35)																			//max Graphic Point
                {
                    xAxisLinePosition = 35;
                    yAxisLinePosition = 35;
                }

                histogramGraphics.DrawLine(linepen, topAlignYAxisLine, xAxisLinePosition, topAlignXAxisLine, yAxisLinePosition);
                // Zero and every tick past the maximum get a label, and the ticks past the maximum
                // show maxFrequency itself. A previous label within 40 pixels is erased first, so
                // the repeated maximum labels at the clamped top replace each other.
                if (yPos == 0 || yPos > maxFrequency)
                {
                    aktstring = yPos >= maxFrequency ? maxFrequency.ToString(System.Globalization.CultureInfo.InvariantCulture) : yPos.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // Centres the label horizontally in the 50-pixel left margin and vertically on
                    // its tick.
                    xString = (50f - histogramGraphics.MeasureString(aktstring, this.Font).Width) / 2;
                    yString = xAxisLinePosition - histogramGraphics.MeasureString(aktstring, this.Font).Height / 2f;
                    if (lastpoint.Y >= 0 && lastpoint.Y - 40 < yString)
                    {
                        histogramGraphics.FillRectangle(eraseBrush, lastpoint);
                    }

                    histogramGraphics.DrawString(aktstring, this.Font, writeBrush, xString, yString, new StringFormat());
                    lastpoint.X = xString; //save last Point
                    lastpoint.Y = yString;
                    SizeF s = histogramGraphics.MeasureString(aktstring, this.Font);
                    lastpoint.Width = s.Width;
                    lastpoint.Height = histogramGraphics.MeasureString(aktstring, this.Font).Height;
                }
                else
                {
                    if (yPos > 0)
                    {
                        String aktstring2 = yPos.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        int y = Convert.ToInt32(xAxisLinePosition - histogramGraphics.MeasureString(aktstring2, this.Font).Height / 2f);
                        // An intermediate label is drawn only when it is more than 40 pixels above
                        // the previous label, so the labels never crowd together.
                        if (lastpoint.Y > y + 40)															//reduce letters
                        {
                            aktstring = aktstring2;
                            xString = (50f - histogramGraphics.MeasureString(aktstring, this.Font).Width) / 2;
                            yString = xAxisLinePosition - histogramGraphics.MeasureString(aktstring, this.Font).Height / 2f;
                            if (lastpoint.Y >= 0 && lastpoint.Y - 40 < yString)
                            {
                                histogramGraphics.FillRectangle(eraseBrush, lastpoint);
                            }
                            histogramGraphics.DrawString(aktstring, this.Font, writeBrush, xString, yString, new StringFormat());
                            lastpoint.X = xString; //save last Point
                            lastpoint.Y = yString;
                            SizeF s = histogramGraphics.MeasureString(aktstring, this.Font);
                            lastpoint.Width = s.Width;
                            lastpoint.Height = histogramGraphics.MeasureString(aktstring, this.Font).Height;
                        }
                    }
                }
            }

            // x line
            topAlignYAxisLine = 50;
            xAxisLinePosition = histogramDrawing.Height - 35;
            topAlignXAxisLine = histogramDrawing.Width - 50;
            yAxisLinePosition = histogramDrawing.Height - 35;
            // Draws the x axis along the bottom of the plot area, from x 50 to Width - 50.
            histogramGraphics.DrawLine(linepen, new Point(topAlignYAxisLine, xAxisLinePosition), new Point(topAlignXAxisLine, yAxisLinePosition));


            // Starts the overlap tracking afresh for the x labels.
            lastpoint = new RectangleF();

            //draw the values for the x line
            int diff = Math.Abs(binnedMinValue - binnedMaxValue);
            yScale = 1;
            while ((diff) / Math.Pow(10, yScale) > 1)
            {
                yScale++;
            }
            // Each bin is expanded back to binningFactor pixel positions, so widthStep is the
            // width of one raw value. When numPoints is 1, the divisor is taken as 1 so
            // widthStep stays finite.
            int numPoints = binnedValues.Count * binningFactor;
            double widthStep = ((double)topAlignXAxisLine - (double)topAlignYAxisLine) / Math.Max((double)numPoints - 1, 1);
            exponentCounter = yScale + 1;
            // Same search as for the y axis, over positions instead of counts. With factor 1 and a
            // key for every value from binnedMinValue to binnedMaxValue, numPoints - 1 equals
            // diff, so each tick step of width pixels covers 10^power values.
            do
            {
                exponentCounter--;
                width = (topAlignXAxisLine - topAlignYAxisLine) / ((double)Math.Max(numPoints - 1, 1) / Math.Pow(10, yScale - exponentCounter));
            } while ((!(width > 5)) && !(width < 0));

            if (width < 0) 
            {
                width = 0;
            }

            power = yScale - exponentCounter;
            if (power < 0)
            {
                power = 0;
            }

            //erase the label area
            lastpoint.X = 50;
            aktstring = binnedMinValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
            xString = 50;
            yString = histogramDrawing.Height - histogramGraphics.MeasureString(aktstring, this.Font).Height;
            float w = histogramDrawing.Width - 50;
            float h = histogramGraphics.MeasureString(aktstring, this.Font).Height;
            histogramGraphics.FillRectangle(eraseBrush, xString, yString, w, h);

            //draw units label
            aktstring = histogram.Units;
            xString = histogramDrawing.Width - 50 + 5;
            yString = histogramDrawing.Height - 35 - histogramGraphics.MeasureString(aktstring, this.Font).Height / 2;
            histogramGraphics.DrawString(aktstring, this.Font, writeBrush, xString, yString, new StringFormat());
            int lastLabeledXPosition = 0;
            // Step 0 is a tick at binnedMinValue at x 50. Step 1 jumps to the next multiple of
            // 10^power, and each later step adds 10^power and width pixels.
            for (xAxisStepcount = 0; xAxisStepcount <= Convert.ToInt32(diff / Math.Pow(10, power) + 2); xAxisStepcount++)
            {
                if (xAxisStepcount == 1)
                {
                    if (power > 0)
                    {
                        if (binnedMinValue > 0)
                        {
                            // For example, a minimum of 1234 with power 2 gives remainder 34 and
                            // diffPower 66. The second tick is then at 1300, at x = 50 + 0.66 ×
                            // width.
                            Math.DivRem(binnedMinValue, Convert.ToInt32(Math.Pow(10, power)), out remainder);
                        }
                        else
                        {
                            // For a minimum of zero or less, the value is first shifted to
                            // positive by 10^(power+1). For example, -37 with power 1: 100 - 37 =
                            // 63, remainder 3, diffPower 7, so the next tick is -30.
                            remainder = Convert.ToInt32(Math.Pow(10, (power + 1)) - Math.Abs(binnedMinValue));
                            Math.DivRem(remainder, Convert.ToInt32(Math.Pow(10, power)), out remainder);
                        }
                    }
                    else
                    {
                        remainder = 0;
                    }
                    int diffPower = Convert.ToInt32(Math.Pow(10, power) - remainder);
                    currentValue = currentValue + diffPower;
                    lastLabeledXPosition = Convert.ToInt32(width * (diffPower / Math.Pow(10, power)));
                    topAlignYAxisLine = 50 + lastLabeledXPosition;
                }
                else if (xAxisStepcount == 0)
                {
                    currentValue = binnedMinValue;
                    topAlignYAxisLine = Convert.ToInt32(50 + lastLabeledXPosition + (xAxisStepcount) * width);
                }
                else
                {
                    currentValue = currentValue + Convert.ToInt32(Math.Pow(10, power));
                    topAlignYAxisLine = Convert.ToInt32(50 + lastLabeledXPosition + (xAxisStepcount - 1) * width);
                }

                Math.DivRem(Convert.ToInt32(currentValue / Math.Pow(10, power)), 2, out yY);
                // Ticks at even multiples, at the minimum and past the maximum hang 10 pixels
                // below the axis; the others hang 5 pixels.
                if (yY == 0 || currentValue == binnedMinValue || currentValue > binnedMaxValue)
                {
                    xAxisLinePosition = histogramDrawing.Height - 35 + 10;
                }
                else
                {
                    xAxisLinePosition = histogramDrawing.Height - 35 + 5;
                }

                topAlignXAxisLine = topAlignYAxisLine;
                yAxisLinePosition = histogramDrawing.Height - 35;
                //max Graphic Point
                if (topAlignYAxisLine > histogramDrawing.Width - 50)
                {
                    topAlignYAxisLine = histogramDrawing.Width - 50;
                    topAlignXAxisLine = histogramDrawing.Width - 50;
                }

                histogramGraphics.DrawLine(linepen, topAlignYAxisLine, xAxisLinePosition, topAlignXAxisLine, yAxisLinePosition);

                // Zero, the minimum and ticks past the maximum get labels. Past the maximum, the
                // label is binnedMaxValue, or binnedMaxValue + 1 when binning, so it shows the end
                // of the last bin: 24 with factor 5 shows 25.
                if (currentValue == 0 || currentValue == binnedMinValue || currentValue > binnedMaxValue)
                {
                    aktstring = GetXAxisLabelCaption(currentValue >= binnedMaxValue ? binningFactor == 1 ? binnedMaxValue : binnedMaxValue + 1 : currentValue);
                    xString = topAlignYAxisLine - histogramGraphics.MeasureString(aktstring, this.Font).Width / 2f;
                    yString = histogramDrawing.Height - histogramGraphics.MeasureString(aktstring, this.Font).Height;
                    // Erases the previous label when it ends within 40 pixels of where this one
                    // starts.
                    if (lastpoint.X >= 0 && lastpoint.X + lastpoint.Width + 40 > xString)
                    {
                        histogramGraphics.FillRectangle(eraseBrush, lastpoint);
                    }

                    histogramGraphics.DrawString(aktstring, this.Font, writeBrush, xString, yString, new StringFormat());
                    lastpoint.X = xString; //save last Point
                    lastpoint.Y = yString;
                    SizeF s = histogramGraphics.MeasureString(aktstring, this.Font);
                    lastpoint.Width = s.Width;
                    lastpoint.Height = histogramGraphics.MeasureString(aktstring, this.Font).Height;
                }
                else
                {
                    String aktstring2 = GetXAxisLabelCaption(currentValue);
                    // Only values strictly inside the range get intermediate labels, and only when
                    // they start more than 40 pixels right of the previous label's left edge.
                    if (currentValue > binnedMinValue && currentValue < binnedMaxValue)					//reduce letters
                    {
                        int iXString = Convert.ToInt32(topAlignYAxisLine - histogramGraphics.MeasureString(aktstring2, this.Font).Width / 2f);
                        if (lastpoint.X + 40 < iXString)						//minimum Space = 40
                        {
                            aktstring = aktstring2;
                            xString = topAlignYAxisLine - histogramGraphics.MeasureString(aktstring, this.Font).Width / 2f;
                            yString = histogramDrawing.Height - histogramGraphics.MeasureString(aktstring, this.Font).Height;
                            histogramGraphics.DrawString(aktstring, this.Font, writeBrush, xString, yString, new StringFormat());
                            lastpoint.X = xString; //save last Point
                            lastpoint.Y = yString;
                            lastpoint.Width = histogramGraphics.MeasureString(aktstring, this.Font).Width;
                            lastpoint.Height = histogramGraphics.MeasureString(aktstring, this.Font).Height;
                        }
                    }
                }
            }

            // iterate all points
            topAlignYAxisLine = 50;
            xAxisLinePosition = histogramDrawing.Height - 35;
            int iValues = 0;
            remainder = 0;
            // Values are placed by their position in the dictionary's enumeration order, one index
            // per position, not by their key.
            ArrayList values = new ArrayList(binnedValues.Values);
            for (int i = 0; i < numPoints; i++)
            {
                // With factor 1, the curve is a polyline starting at the origin (50, Height - 35)
                // and joining one point per value.
                if (binningFactor == 1)
                {
                    // draw the lines
                    topAlignXAxisLine = topAlignYAxisLine;
                    yAxisLinePosition = xAxisLinePosition;
                    topAlignYAxisLine = Convert.ToInt32(50.0 + widthStep * i);
                    xAxisLinePosition = Convert.ToInt32(histogramDrawing.Height - 35 - Convert.ToInt32(values[i]) * scaleFactorY);
                    histogramGraphics.DrawLine(linepen, topAlignXAxisLine, yAxisLinePosition, topAlignYAxisLine, xAxisLinePosition);
                }
                else
                {
                    //new index
                    if ((i > 0) & (i < numPoints - 1))
                    {
                        Math.DivRem(i, binningFactor, out remainder);
                        if ((remainder == 0))
                        {
                            iValues++;
                        }
                    }

                    // At each bin boundary and at the last position, a horizontal line runs to the
                    // boundary at the previous height. Then a vertical line rises from the
                    // baseline to the taller of the two bins on either side of the boundary. At
                    // the last position, once iValues has reached the last bin, the vertical line
                    // uses that bin's height.
                    if (( (remainder == 0)) || (numPoints - 1 == i))
                    {
                        //draw horizontal lines
                        topAlignXAxisLine = topAlignYAxisLine;
                        yAxisLinePosition = xAxisLinePosition;
                        topAlignYAxisLine = Convert.ToInt32(50.0 + widthStep * i);
                        xAxisLinePosition = yAxisLinePosition;
                        histogramGraphics.DrawLine(linepen, topAlignXAxisLine, yAxisLinePosition, topAlignYAxisLine, xAxisLinePosition);

                        //draw vertical lines
                        topAlignXAxisLine = topAlignYAxisLine;
                        yAxisLinePosition = histogramDrawing.Height - 35;
                        int maxValue = 0;
                        if ((i > 0) && (iValues < values.Count) && (values.Count > 1))
                        {
                            maxValue = Math.Max(Convert.ToInt32(values[iValues]), Convert.ToInt32(values[iValues - 1]));
                        }
                        if ((values.Count == 1) || ((numPoints - 1 == i) && (iValues == values.Count - 1)))
                        {
                            maxValue = Convert.ToInt32(values[iValues]);
                        }
                        xAxisLinePosition = Convert.ToInt32(histogramDrawing.Height - 35 - maxValue * scaleFactorY);
                        histogramGraphics.DrawLine(linepen, topAlignXAxisLine, yAxisLinePosition, topAlignYAxisLine, xAxisLinePosition);
                    }
                    else
                    {
                        //afterwards draw only the horizontal lines
                        topAlignXAxisLine = Convert.ToInt32(50.0D + widthStep * (i - 1));
                        yAxisLinePosition = Convert.ToInt32(histogramDrawing.Height - 35 - Convert.ToInt32(values[iValues]) * scaleFactorY);
                        topAlignYAxisLine = Convert.ToInt32(50.0D + widthStep * (i));
                        xAxisLinePosition = Convert.ToInt32(histogramDrawing.Height - 35 - Convert.ToInt32(values[iValues]) * scaleFactorY);
                        histogramGraphics.DrawLine(linepen, topAlignXAxisLine, yAxisLinePosition, topAlignYAxisLine, xAxisLinePosition);
                    }
                }
            }

            // Releases the pen and brushes created for this paint.
            linepen.Dispose();
            eraseBrush.Dispose();
            writeBrush.Dispose();
        }

        /// <summary>
        /// For the units "OD", the value is divided by 1000 and shown with three decimals, so 1234
        /// becomes "1.234". Any other units show the integer. Invariant culture keeps the decimal
        /// point a period.
        /// </summary>
        private string GetXAxisLabelCaption(int position)
        {
            return histogram.Units == "OD" ? (position / 1000f).ToString("f3", System.Globalization.CultureInfo.InvariantCulture) : position.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

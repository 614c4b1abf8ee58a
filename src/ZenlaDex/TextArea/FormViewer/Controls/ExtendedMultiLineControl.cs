/*
 * Extends MultiLineControl to show content up to a height limit. When the text does not fit, a
 * button appears beside the label and opens a MultilineFullContentControl with the full text. The
 * base class supplies the label, the content box, _content and the line-height fields.
 * UpdateControlLocations places the button after the label and the content box below it.
 * UpdateContentText measures the text and chooses the content height, the control height and the
 * button's visibility. The full text is copied into the drop-down only when the button is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea.FormViewer.Controls
{

    /// <summary>
    /// This control is a clone on ClinicalSummaryMultiLine, that can be used outside 
    /// the ClinicalSummary section
    /// </summary>
    public class ExtendedMultiLineControl : MultiLineControl
    {
        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperDropDownButton _showFullContentButton;
        private MultilineFullContentControl _fullContentContrl;

        public ExtendedMultiLineControl()
            : base(10)
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The button starts hidden, at the label's right edge, and the content box is placed 2
        /// pixels below the button.
        /// </summary>
        private void InitializeComponent()
        {
            _fullContentContrl = new MultilineFullContentControl();
            
            _showFullContentButton = new CooperDropDownButton();
            _showFullContentButton.Image = ImpaxGraphics.GetBitmap("BMP_more_info.bmp",
                                                                       System.Drawing.Color.Cyan);
            _showFullContentButton.FormText = LR.GetString("LR_NAME");
            _showFullContentButton.FormIcon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            _showFullContentButton.Text = "";
            _showFullContentButton.BackColor = CooperColors.Grey1;
            _showFullContentButton.ShowDropDownButton = false;
            _showFullContentButton.ShowControlBox = true;
            _showFullContentButton.Dock = DockStyle.None;

            _showFullContentButton.Location = new System.Drawing.Point(_lblMultilineLabel.Location.X + _lblMultilineLabel.Width,
                                                                                _lblMultilineLabel.Location.Y);
            _showFullContentButton.DropDownContents = _fullContentContrl;
            _showFullContentButton.Visible = false;
            _showFullContentButton.Click += OnShowFullContentButton_Clicked;

            this.Controls.Add(_showFullContentButton);
            this.multilineContent.Location = new Point(0, _showFullContentButton.Bottom + 2);
        
        }

        /// <summary>
        /// Copies _content at click time, so the drop-down shows the text as it is at that moment.
        /// </summary>
        void OnShowFullContentButton_Clicked(object sender, EventArgs e)
        {
            _fullContentContrl.Content = this._content;
        }

        /// <summary>
        /// Keeps the button after the label and the content box below it, makes the drop-down
        /// caption follow the label text, and ends the control's height at the content's bottom.
        /// </summary>
        protected override void UpdateControlLocations()
        {
            this.SuspendLayout();

            _showFullContentButton.Location = new System.Drawing.Point(_lblMultilineLabel.Location.X + _lblMultilineLabel.Width,
                                                                                _lblMultilineLabel.Location.Y);
            this.multilineContent.Location = new Point(0, _showFullContentButton.Bottom+2);
            _showFullContentButton.FormText = _lblMultilineLabel.Text;
            this.Height = this.multilineContent.Bottom;

            this.ResumeLayout();
        }

        protected override void UpdateContentText()
        {
           
            // Zero heights mean no line metrics are available yet; the method logs and leaves the
            // content unchanged.
            if (singleLineHeight == 0 || totalAllowedHeight == 0)
            {
                log.Error("UpdateContentText(): Failed to determine available height. Content will not be visible.");
                return;
            }

            using (Graphics g = multilineContent.CreateGraphics())
            {
                try
                {
                    Int32 newHeight;

                    if (_content.Length == 0)
                    {
                        newHeight = singleLineHeight;
                    }
                    else
                    {
                        multilineContent.Width = this.ClientSize.Width;
                        // Measures at the box width minus 2 and rounds the height up to whole
                        // pixels.
                        SizeF sizeTest = g.MeasureString(_content, multilineContent.Font, multilineContent.Width - 2);
                        newHeight = Convert.ToInt32(Math.Ceiling(sizeTest.Height));
                    }

                    // The room left after one line decides the branch. Example: with
                    // singleLineHeight 15 and totalAllowedHeight 150, a measured 120 fits under
                    // 135, so the full height is used and the button stays hidden. A measured 200
                    // does not fit: the box shows "..." on one line if it is under 20 pixels wide,
                    // and otherwise is clamped to 150 with the button shown. In each branch the
                    // control's height changes by the same amount as the box's height.
                    if (newHeight <= totalAllowedHeight - singleLineHeight)
                    {
                        // Content is multiline, but can fit into the limited number linesallowed, so fit the content within these settings
                        this.Height += (newHeight - multilineContent.Height);
                        multilineContent.Text = _content;
                        multilineContent.Height = newHeight;
                        multilineContent.ScrollBars = System.Windows.Forms.ScrollBars.None;
                        _showFullContentButton.Visible = false;
                        
                    }
                    else if (multilineContent.Width < 20)
                    {
                        // really tiny space available, show ellipsis
                        this.Height += (singleLineHeight - multilineContent.Height);
                        multilineContent.Text = "...";
                        multilineContent.Height = singleLineHeight;
                        multilineContent.ScrollBars = System.Windows.Forms.ScrollBars.None;
                        _showFullContentButton.Visible = true;
                    }
                    else
                    {
                        // Content is multiline, that is too large to fit the available number of lines, so fill the available space
                        // with the text
                        this.Height += (totalAllowedHeight - multilineContent.Height);
                        multilineContent.Text = _content;
                        multilineContent.Height = totalAllowedHeight;
                        multilineContent.ScrollBars = System.Windows.Forms.ScrollBars.None;
                        _showFullContentButton.Visible = true;
                    }
                }
                catch (Exception ex)
                {
                    log.Error("UpdateContentText(): could not set multiline text", ex);
                }
            }
        }
    }
}

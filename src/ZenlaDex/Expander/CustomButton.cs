/*
 * Draws a flat button with its caption, optionally followed by an image, on a dark background with
 * a one-pixel bevel. Setting Text splits it at the first space, so that when an image is present
 * OnPaint can draw the first word bold and the rest regular. OnLayout sizes the button from the
 * measured text, the current Image and the padding constants. The mouse handlers toggle a pressed
 * flag that OnPaint reads to shift the content and invert the bevel. Callers set captionheight,
 * EnabledImage and DisabledImage; OnPaint picks between the two images from Enabled on every
 * paint.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Framework;
using Brush=System.Drawing.Brush;

namespace ZenlaDex.Expander
{
    public class CustomButton : Button
    {
        /// <summary>
        /// Pixels between the left edge and the text; OnPaint starts the text here and OnLayout
        /// adds it to the width.
        /// </summary>
        private const int leftpadding = 8;
        /// <summary>
        /// Gap in pixels between the end of the text and the image, used both for the width and for
        /// placing the image.
        /// </summary>
        private const int middlepadding = 5;
        private const int rightpadding = 8;
        private const float TEXT_SIZE = 10;

        /// <summary>
        /// Image shown while enabled; when set, layout measures the text in the bold font and
        /// reserves room for the image.
        /// </summary>
        public Image EnabledImage;
        public Image DisabledImage;

        /// <summary>
        /// True between a mouse press and the matching release or leave; while set, OnPaint offsets
        /// the content by one pixel and swaps the bevel colours.
        /// </summary>
        private bool buttonPressed;
        /// <summary>
        /// Height of the surrounding caption; OnLayout makes the button 8 pixels shorter, so the
        /// default 30 gives 22.
        /// </summary>
        public int captionheight = 30;
        /// <summary>
        /// Text up to the first space, drawn bold; therest keeps everything from that space on,
        /// including the space itself.
        /// </summary>
        private string firstword = "";
        private string therest = "";

        private Brush enabledBrightTextBrush = new SolidBrush(GuiColors.CaptionTextColor);
        private Brush enabledNormalTextBrush = new SolidBrush(GuiColors.CaptionTextHighlightColor);
        private Brush disabledTextBrush = new SolidBrush(Color.FromArgb(152, 153, 153));

        private Font normalFont = new Font("Microsoft Sans Serif", TEXT_SIZE, FontStyle.Regular);
        private Font boldFont = new Font("Microsoft Sans Serif", TEXT_SIZE, FontStyle.Bold);

        public CustomButton()
        {
            Font = boldFont;
            buttonPressed = false;
        }

        /// <summary>
        /// Releases the brushes and fonts whatever the value of disposing, and sets each field to
        /// null so that a second call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (enabledBrightTextBrush != null)
            {
                enabledBrightTextBrush.Dispose();
                enabledBrightTextBrush = null;
            }
            if (enabledNormalTextBrush != null)
            {
                enabledNormalTextBrush.Dispose();
                enabledNormalTextBrush = null;
            }
            if (disabledTextBrush != null)
            {
                disabledTextBrush.Dispose();
                disabledTextBrush = null;
            }
            if (normalFont != null)
            {
                normalFont.Dispose();
                normalFont = null;
            }
            if (boldFont != null)
            {
                boldFont.Dispose();
                boldFont = null;
            }
            base.Dispose(disposing);
        }
        // ------------------------------------------------------------------------
        // OnTextChanged
        // ------------------------------------------------------------------------
        protected override void OnTextChanged(EventArgs e)
        {
            // set the firstword and the therest
            var sb = new StringBuilder();
            // Copies characters until the first space. For "Open images" firstword becomes "Open"
            // and therest " images". With no space, firstword is the whole text and therest stays
            // empty; a leading space gives an empty firstword.
            foreach (char c in Text)
            {
                if (c == ' ')
                {
                    break;
                }
                sb.Append(c);
            }
            firstword = sb.ToString();

            therest = "";
            // The substring starts where the first word ends, so it keeps the separating space and
            // drawing therest right after firstword reproduces the gap.
            if (Text.Length > firstword.Length)
            {
                therest = Text.Substring(firstword.Length, Text.Length - firstword.Length);
            }

            base.OnTextChanged(e);
        }

        // ------------------------------------------------------------------------
        // OnLayout
        // ------------------------------------------------------------------------
        protected override void OnLayout(LayoutEventArgs levent)
        {
            int textwidth = 0;

            // Height follows the caption rather than the text, so the button lines up with the
            // caption row.
            Height = captionheight - 8;

            // Empty text leaves textwidth at zero, so the width reduces to the padding, plus the
            // image when there is one.
            if (Text != "")
            {
                using (Graphics g = CreateGraphics())
                {

                    // Uses the same font choice as OnPaint's vertical measurement: bold when an
                    // enabled image exists, regular otherwise.
                    if (EnabledImage != null)
                    {
                        textwidth = GuiUtilities.MeasureDisplayStringWidth(g, Text, boldFont);
                    }
                    else
                    {
                        textwidth = GuiUtilities.MeasureDisplayStringWidth(g, Text, normalFont);
                    }
                }
            }

            int imagewidth = 0;
            // The width uses the Image assigned at this moment, and OnPaint replaces it with the
            // enabled or disabled image on every paint.
            if (Image != null)
            {
                imagewidth = Image.Width;
            }


            int buttonw;
            // Example: text 60 pixels wide and an image 16 wide give 8 + 60 + 5 + 16 + 8 = 97;
            // without EnabledImage the same text gives 8 + 60 + 8 = 76.
            if (EnabledImage != null)
            {
                buttonw = leftpadding + textwidth + middlepadding + imagewidth + rightpadding;
            }
            else
            {
                buttonw = leftpadding + textwidth + rightpadding;
            }

            Width = buttonw;

            base.OnLayout(levent);
        }

        // ------------------------------------------------------------------------
        // OnMouseDown
        // ------------------------------------------------------------------------
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Each press, release or leave repaints, so the one-pixel shift and the bevel swap
            // appear at once.
            buttonPressed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        // ------------------------------------------------------------------------
        // OnMouseUp
        // ------------------------------------------------------------------------
        protected override void OnMouseUp(MouseEventArgs e)
        {
            buttonPressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        // ------------------------------------------------------------------------
        // OnMouseLeave
        // ------------------------------------------------------------------------
        protected override void OnMouseLeave(EventArgs e)
        {
            // Clearing the flag on leave keeps the button from staying drawn pressed when the
            // mouse is released outside it.
            buttonPressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        // ------------------------------------------------------------------------
        // OnPaint
        // ------------------------------------------------------------------------
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            #region fill buttonback

            SizeF sz = g.MeasureString(Text, boldFont);
            int ypos = (int)sz.Height;
            if (EnabledImage == null)
            {
                ypos = (int)g.MeasureString(Text, normalFont).Height;
            }
            // Centres the text vertically: with Height 22 and a text height of 16, the top is at
            // (22 - 16) / 2 = 3.
            var pt = new Point(leftpadding, (Height - ypos) / 2);

            if (buttonPressed)
            {
                pt.Offset(1, 1);
            }

            Color buttonback = Color.FromArgb(82, 82, 82);
            Brush textbrush = disabledTextBrush;
            // Enabled picks both the text brush and the image assigned to Image, so the rest of
            // this paint and the next layout use that image.
            if (Enabled)
            {
                textbrush = enabledBrightTextBrush;
                Image = EnabledImage;
            }
            else
            {
                Image = DisabledImage;
            }
            using (var backbrush = new SolidBrush(buttonback))
            {
                g.FillRectangle(backbrush, ClientRectangle);
            }

            #endregion

            #region Draw 2 lines

            // The bevel is drawn only while enabled. bd runs along the left and top edges and ld
            // along the right and bottom. Pressed puts black on the top-left and the light colour
            // on the bottom-right for a sunken look; released reverses them.
            if (Enabled)
            {
                var bd = new[]
                             {
                                 new Point(0, Height - 1),
                                 new Point(0, 0),
                                 new Point(Width - 2, 0),
                             };

                var ld = new[]
                             {
                                 new Point(Width - 1, 0),
                                 new Point(Width - 1, Height - 1),
                                 new Point(1, Height - 1),
                             };

                using (var bp = new Pen(Color.Black, 1))
                using (Pen lp = new Pen(GuiColors.ButtonLightLineColor, 1))
                {
                    if (buttonPressed)
                    {
                        g.DrawLines(bp, bd);
                        g.DrawLines(lp, ld);
                    }
                    else
                    {
                        g.DrawLines(lp, bd);
                        g.DrawLines(bp, ld);
                    }
                }
            }

            #endregion

            #region Draw the text draw the image if any

            // With no image the whole text is drawn regular. Otherwise the first word is drawn
            // bold and the rest follows at the first word's bold width.
            if (Image == null)
            {
                g.DrawString(Text, normalFont, textbrush, pt);
            }
            else
            {
                g.DrawString(firstword, boldFont, textbrush, pt);

                if (therest.Length > 0)
                {
                    int x = GuiUtilities.MeasureDisplayStringWidth(g, firstword, boldFont);
                    pt.Offset(x, 0);
                    g.DrawString(therest, normalFont, textbrush, pt);
                }
            }

            if (Image != null)
            {
                // The image sits after the full text measured in bold plus middlepadding, is
                // centred vertically one pixel lower, and takes the same pressed offset.
                int w = GuiUtilities.MeasureDisplayStringWidth(g, Text, boldFont);
                var pt2 = new Point(leftpadding + w + middlepadding, (Height - Image.Height) / 2 + 1);
                if (buttonPressed)
                {
                    pt2.Offset(1, 1);
                }
                var re = new Rectangle(pt2, Image.Size);
                g.DrawImage(Image, re);
            }
            #endregion

        }
    }
}

/*
 * Draws a measuring cross on a filled background: a horizontal and a vertical line through the
 * centre, each capped at both ends by a short bar, with language-resource captions beside them.
 * The drawing is done in the Paint handler of a label docked to fill the control, because that
 * label covers the whole surface. Each appearance property stores its value and invalidates the
 * control and its children, so the next paint uses it.
 */
using ZenlaDex.LanguageResources;
using log4net;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{
  public class PixelSizeUserControl : UserControl
  {
    private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PixelSizeUserControl");
    private Label mainLabel;
    private IContainer components;
    private Color backgroundColor = Color.Black;
    private Color lineColor = Color.DarkGray;
    private float lineThickness = 2f;
    /// <summary>
    /// Full length in pixels of each end bar. It is halved with integer division on either side of
    /// the line, so 15 gives 7 pixels up and 7 down.
    /// </summary>
    private int lineEndWidth = 15;
    private Font captionFont = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold);
    private readonly Font defaultCaptionFont;
    private Color captionColor = Color.DarkGray;

    public PixelSizeUserControl()
    {
      // Keeps a reference to the font built by the field initializer, so Dispose releases that
      // font even after CaptionFont has been given another one.
      this.defaultCaptionFont = this.captionFont;
      this.InitializeComponent();
      // All the geometry comes from ClientSize, so a resize must trigger a full repaint rather
      // than only painting the newly exposed area.
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.UpdateStyles();
    }

    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing)
        {
          // The handler is detached before the container is disposed, so the label holds no
          // reference back to this control.
          if (this.mainLabel != null)
            this.mainLabel.Paint -= new PaintEventHandler(this.mainLabel_Paint);
          if (this.components != null)
            this.components.Dispose();
          if (this.defaultCaptionFont != null)
            this.defaultCaptionFont.Dispose();
        }
        base.Dispose(disposing);
      }
      catch (Exception ex)
      {
        // Exceptions during disposal go to the shared shutdown handler instead of reaching the
        // caller.
        ConfigAreaHelper.HandleShutDownException(ex);
      }
    }

    private void InitializeComponent()
    {
      this.mainLabel = new Label();
      this.SuspendLayout();
      this.mainLabel.Dock = DockStyle.Fill;
      this.mainLabel.Location = new Point(0, 0);
      this.mainLabel.Name = "mainLabel";
      this.mainLabel.Size = new Size(160, 164);
      this.mainLabel.TabIndex = 0;
      this.mainLabel.Paint += new PaintEventHandler(this.mainLabel_Paint);
      this.Controls.Add(this.mainLabel);
      this.Name = "PixelSizeUserControl";
      this.Size = new Size(160, 164);
      this.ResumeLayout(false);
    }

    public Color BackgroundColor
    {
      get
      {
        return this.backgroundColor;
      }
      set
      {
        this.backgroundColor = value;
        // The label's own background is kept in step, so it matches the rectangle the Paint
        // handler fills.
        this.mainLabel.BackColor = value;
        // Invalidate(true) is needed because the docked label does the painting; invalidating only
        // this control would not repaint the label.
        this.Invalidate(true);
      }
    }

    public Color LineColor
    {
      get
      {
        return this.lineColor;
      }
      set
      {
        this.lineColor = value;
        this.Invalidate(true);
      }
    }

    public float LineThickness
    {
      get
      {
        return this.lineThickness;
      }
      set
      {
        this.lineThickness = value;
        this.Invalidate(true);
      }
    }

    public int LineEndWidth
    {
      get
      {
        return this.lineEndWidth;
      }
      set
      {
        this.lineEndWidth = value;
        this.Invalidate(true);
      }
    }

    public Font CaptionFont
    {
      get
      {
        return this.captionFont;
      }
      set
      {
        this.captionFont = value;
        this.Invalidate(true);
      }
    }

    public Color CaptionColor
    {
      get
      {
        return this.captionColor;
      }
      set
      {
        this.captionColor = value;
        this.Invalidate(true);
      }
    }

    /// <summary>
    /// Uses this control's ClientSize rather than the label's bounds; the two match because the
    /// label is docked Fill.
    /// </summary>
    private void mainLabel_Paint(object sender, PaintEventArgs e)
    {
      using (SolidBrush solidBrush = new SolidBrush(this.backgroundColor))
        e.Graphics.FillRectangle(solidBrush, 0, 0, this.ClientSize.Width, this.ClientSize.Height);
      using (Pen pen = new Pen(this.lineColor, this.lineThickness))
      {
        e.Graphics.DrawLine(pen, new Point(0, this.ClientSize.Height / 2), new Point(this.ClientSize.Width, this.ClientSize.Height / 2));
        // The cast applies before the division, so a thickness of 2f places the bar at x = 1 and
        // keeps it inside the edge. With a height of 164 the bar runs from y = 75 to 89 around the
        // line at 82.
        e.Graphics.DrawLine(pen, new Point((int) this.lineThickness / 2, this.ClientSize.Height / 2 - this.LineEndWidth / 2), new Point((int) this.lineThickness / 2, this.ClientSize.Height / 2 + this.LineEndWidth / 2));
        e.Graphics.DrawLine(pen, new Point(this.ClientSize.Width - (int) this.lineThickness / 2, this.ClientSize.Height / 2 - this.LineEndWidth / 2), new Point(this.ClientSize.Width - (int) this.lineThickness / 2, this.ClientSize.Height / 2 + this.LineEndWidth / 2));
        // With the default width of 160 the vertical line sits at x = 80, and its end bars span x
        // = 73 to 87.
        e.Graphics.DrawLine(pen, new Point(this.ClientSize.Width / 2, 0), new Point(this.ClientSize.Width / 2, this.ClientSize.Height));
        e.Graphics.DrawLine(pen, new Point(this.ClientSize.Width / 2 - this.LineEndWidth / 2, (int) this.lineThickness / 2), new Point(this.ClientSize.Width / 2 + this.LineEndWidth / 2, (int) this.lineThickness / 2));
        e.Graphics.DrawLine(pen, new Point(this.ClientSize.Width / 2 - this.LineEndWidth / 2, this.ClientSize.Height - (int) this.lineThickness / 2), new Point(this.ClientSize.Width / 2 + this.LineEndWidth / 2, this.ClientSize.Height - (int) this.lineThickness / 2));
      }
      using (SolidBrush solidBrush = new SolidBrush(this.captionColor))
      {
        // The captions are offset 5 pixels: X sits just below the horizontal line at the left
        // edge, and Y sits just right of the vertical line at the top.
        int captionOffset = 5;
        e.Graphics.DrawString(LR.GetString("LR_X"), this.captionFont, solidBrush, captionOffset, this.ClientSize.Height / 2 + captionOffset);
        e.Graphics.DrawString(LR.GetString("LR_Y"), this.captionFont, solidBrush, this.ClientSize.Width / 2 + captionOffset, captionOffset);
      }
    }
  }
}

//ZenlaDex.TextArea.StructuredReportViewer
//Textarea WYSIWYG view of structured reports (HTML output with fonts and text color selection)

using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea
{
  /// <summary>
  /// Shows report HTML in the inherited browser and restyles every element with one font face, a
  /// user-adjustable size and a grey text color. The size is read from and written back to the user
  /// preferences.
  /// </summary>
  public class StructuredReportViewer : HtmlAttachmentViewer
  {
    private readonly CooperButton buttonUp;
    private readonly CooperButton buttonDown;
    private CustomToolTip ttTip;
    private readonly string fontFace;
    private string html;
    /// <summary>
    /// Setting this reloads the browser and reapplies the style. If the browser has no document
    /// yet, SetCssStyle does nothing and the HTML keeps its own styling.
    /// </summary>
    public string Html
    {
      get
      {
        return html;
      }
      set
      {
        html = value;
        LoadHtml(html);
        SetCssStyle();
      }
    }

    /// <summary>
    /// After button clicks the size ranges from 3 to 65 pixels, because each click checks the bound
    /// before stepping by one.
    /// </summary>
    private Int32 fontSize = 16;
    private Color textColor = CooperColors.Grey4;

    public StructuredReportViewer()
    {
      ttTip = new CustomToolTip(ToolTipType.Normal);

      fontFace = GuiFonts.NormalRegular(screenIndex).Name;
      // The stored preference is a float and is rounded to an int here, with 16 passed as the
      // fallback value.
      fontSize = Convert.ToInt32(UserPreferences.GetFloat("zenlaDex-PreferencesImpaxTextAreaSticky", "TextAreaReportFontSize", true, 16.0F));

      SetCssStyle();

      // Both buttons start at the same point; OnLayout places them side by side.
      buttonUp = new CooperButton
      {
        BackColor = CooperColors.Grey1,
        Font = GuiFonts.NormalRegular(screenIndex),
        ForeColor = textColor,
        TheImage = ImpaxGraphics.GetBitmap("BMP_arrow-up.bmp", Color.Cyan),
        Image = null, //make sure the default gets deleted
        Location = new Point(260, 0),
        Name = "buttonUp",
        Size = new Size(24, 24),
        TabIndex = 6
      };
      buttonUp.Click += buttonUp_Click;
      ttTip.SetBalloonText(buttonUp, buttonUp.Handle, LR.GetString("LR_INCREASE_FONT"));

      buttonDown = new CooperButton
      {
        BackColor = CooperColors.Grey1,
        Font = GuiFonts.NormalRegular(screenIndex),
        ForeColor = textColor,
        TheImage = ImpaxGraphics.GetBitmap("BMP_arrow-down.bmp", Color.Cyan),
        Image = null, //make sure the default gets deleted
        Location = new Point(260, 0),
        Name = "buttonDown",
        Size = new Size(24, 24),
        TabIndex = 6
      };
      buttonDown.Click += buttonDown_Click;
      ttTip.SetBalloonText(buttonDown, buttonDown.Handle, LR.GetString("LR_DECREASE_FONT"));

      buttonPanel.Controls.Add(buttonUp);
      buttonPanel.Controls.Add(buttonDown);

      Name = "StructuredReportViewer";
      Dock = DockStyle.Fill;

      // Hide some text viewer buttons and labels 
      buttonLeft.Visible = false;
      buttonRight.Visible = false;
      labelSelected.Visible = false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (ttTip != null)
        {
          ttTip.Dispose();
          ttTip = null;
        }
        // Disposes the bitmaps assigned to the two buttons as TheImage.
        buttonUp.TheImage.Dispose();
        buttonDown.TheImage.Dispose();
      }
      base.Dispose(disposing);
    }

    private void buttonUp_Click(object sender, EventArgs e)
    {
      // Example: at 64 the check passes and the size becomes 65; at 65, further clicks do nothing.
      if (fontSize <= 64)
      {
        fontSize += 1;
        SetCssStyle();
        SaveFontSize();
      }
    }

    private void buttonDown_Click(object sender, EventArgs e)
    {
      // At 4 the check passes and the size drops to 3, the lower stop.
      if (fontSize >= 4)
      {
        fontSize -= 1;
        SetCssStyle();
        SaveFontSize();
      }
    }

    /// <summary>
    /// Set up positions for the buttons
    /// </summary>
    /// <param name="e"></param>
    protected override void OnLayout(LayoutEventArgs e)
    {
      SuspendLayout();
      buttonPanel.Location = new Point(8, 4);
      // Panel height follows the print button so that the three buttons fit in one row.
      buttonPanel.Size = new Size(ClientSize.Width - 8, buttonPrint.Height + 2);
      buttonUp.Location = new Point(0, 0);
      buttonDown.Location = new Point(buttonUp.Left + buttonUp.Width + 2, 0);
      // Row order is up, a 2 px gap, down, a 4 px gap, then print.
      buttonPrint.Location = new Point(buttonDown.Left + buttonDown.Width + 4, 0);
      browserPanel.Location = new Point(8, buttonPanel.Bottom + 2);
      // The browser fills the rest of the client area below the button row.
      browserPanel.Size = new Size(ClientSize.Width - 10, ClientSize.Height - browserPanel.Top);
      ResumeLayout();
    }

    private void SetCssStyle()
    {
      if (browser.Document != null)
      {
        // HTML report fonts
        foreach (HtmlElement element in browser.Document.All)
        {
          // Overwrites each element's inline style with, for example, font-size:16px and
          // color:rgb(r, g, b), so per-element fonts and colors in the report are lost.
          element.Style = "font-family:" + fontFace + ";font-size:" + fontSize + "px;" + "color:rgb(" + textColor.R + ", " + textColor.G + ", " + textColor.B + ");";
        }
      }
    }

    private void SaveFontSize()
    {
      // Stored under the same section and key the constructor reads, so the size carries over to
      // the next viewer.
      UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "TextAreaReportFontSize", fontSize.ToString(), true);
    }

  }
}

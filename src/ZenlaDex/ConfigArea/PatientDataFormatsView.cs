/*
 * Edits the four boolean flags of a PatientDataFormats object with four radio buttons that share
 * one container. Refresh copies the model into the buttons, creating a default model if none is
 * set, and uses the inRefresh flag to silence the CheckedChanged events that its own assignments
 * raise. A user change copies all four buttons back into the model and raises FormatsUpdated with
 * that same model instance. The Layout handler stacks header, buttons and footer vertically at
 * fixed gaps, once the constructor has set initialized. ShutDown detaches the handlers and drops
 * the model.
 */
using System;
using ZenlaDex.ConfigArea.Model;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
  /// <summary>
  /// This class is used to display the PDF setup
  /// </summary>
  internal class PatientDataFormatsView : BaseComponentViewWithErrorProvider
  {
    #region declarations
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.PatientDataFormatsView");

    /// <summary>
    /// True from the end of the constructor until ShutDown; the Layout handler does nothing while
    /// it is false.
    /// </summary>
    private bool initialized = false;
    /// <summary>
    /// Backing field for inRefresh; while it is true, controlStateChanged ignores button changes.
    /// </summary>
    private bool refreshing = false;
    private PatientDataFormats formats = null;
    private System.Windows.Forms.RadioButton optPlainText;
    private System.Windows.Forms.RadioButton optSingleByte;
    private System.Windows.Forms.RadioButton optPhonetic;
    private System.Windows.Forms.RadioButton optIdeographic;
    private System.Windows.Forms.Label lblHeader;
    private System.Windows.Forms.Label lblFooter;
    private System.ComponentModel.Container components = null;
    #endregion

    #region events
    public delegate void FormatsUpdatedHandler(object sender, PatientDataFormats Formats, EventArgs args);
    /// <summary>
    /// Handlers receive the view's own formats object, not a copy, so changes they make to it show
    /// up in the view's model.
    /// </summary>
    public event FormatsUpdatedHandler FormatsUpdated = null;
    #endregion

    #region constructors
    /// <summary>
    /// Constructor
    /// </summary>
    internal PatientDataFormatsView() : base()
    {
      // The controls must exist before the calls below hook their events, set their captions and
      // style them.
      InitializeComponent();
      this.Name = "PatientDataFormatsView";

      SetupEventHandlers();
      SetupLRStrings();
      SetupControls();        

      initialized = true;

      // Attached after initialized is set, so the first layout pass can already place the
      // controls.
      this.Layout += new LayoutEventHandler(PatientDataFormatsView_Layout);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }
    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblFooter = new System.Windows.Forms.Label();
      this.lblHeader = new System.Windows.Forms.Label();
      this.optIdeographic = new System.Windows.Forms.RadioButton();
      this.optPhonetic = new System.Windows.Forms.RadioButton();
      this.optSingleByte = new System.Windows.Forms.RadioButton();
      this.optPlainText = new System.Windows.Forms.RadioButton();
      this.SuspendLayout();
      // 
      // lblFooter
      // 
      this.lblFooter.Location = new System.Drawing.Point(40, 312);
      this.lblFooter.Name = "lblFooter";
      this.lblFooter.Size = new System.Drawing.Size(184, 32);
      this.lblFooter.TabIndex = 5;
      this.lblFooter.Text = "lblFooter";
      this.lblFooter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblHeader
      // 
      this.lblHeader.Location = new System.Drawing.Point(40, 24);
      this.lblHeader.Name = "lblHeader";
      this.lblHeader.Size = new System.Drawing.Size(104, 24);
      this.lblHeader.TabIndex = 4;
      this.lblHeader.Text = "lblHeader";
      this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // optIdeographic
      // 
      this.optIdeographic.Location = new System.Drawing.Point(40, 256);
      this.optIdeographic.Name = "optIdeographic";
      this.optIdeographic.Size = new System.Drawing.Size(184, 32);
      this.optIdeographic.TabIndex = 3;
      this.optIdeographic.Text = "optIdeographic";
      // 
      // optPhonetic
      // 
      this.optPhonetic.Location = new System.Drawing.Point(56, 192);
      this.optPhonetic.Name = "optPhonetic";
      this.optPhonetic.Size = new System.Drawing.Size(160, 40);
      this.optPhonetic.TabIndex = 2;
      this.optPhonetic.Text = "optPhonetic";
      // 
      // optSingleByte
      // 
      this.optSingleByte.Location = new System.Drawing.Point(40, 128);
      this.optSingleByte.Name = "optSingleByte";
      this.optSingleByte.Size = new System.Drawing.Size(168, 32);
      this.optSingleByte.TabIndex = 1;
      this.optSingleByte.Text = "optSingleByte";
      // 
      // optPlainText
      // 
      this.optPlainText.Location = new System.Drawing.Point(48, 72);
      this.optPlainText.Name = "optPlainText";
      this.optPlainText.Size = new System.Drawing.Size(160, 32);
      this.optPlainText.TabIndex = 0;
      this.optPlainText.Text = "optPlainText";
      // 
      // PatientDataFormatsView
      // 
      this.Controls.Add(this.lblHeader);
      this.Controls.Add(this.lblFooter);
      this.Controls.Add(this.optIdeographic);
      this.Controls.Add(this.optPhonetic);
      this.Controls.Add(this.optSingleByte);
      this.Controls.Add(this.optPlainText);
      this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.Name = "PatientDataFormatsView";
      this.Size = new System.Drawing.Size(616, 528);
      this.ResumeLayout(false);
    }
    #endregion
    #endregion

    #region shutdown
    /// <summary>
    /// ShutDown performs cleanup of the view
    /// </summary>
    public override void ShutDown()
    {
      try
      {
        // Cleared before anything else so a layout pass during teardown does not reposition
        // controls.
        this.initialized = false;
        base.ShutDown();
        this.Layout -= new LayoutEventHandler(PatientDataFormatsView_Layout);

        // Unbind controls to events
        if (optIdeographic != null)
          optIdeographic.CheckedChanged -= new EventHandler(controlStateChanged);
        if (optPhonetic != null)
          optPhonetic.CheckedChanged -= new EventHandler(controlStateChanged);
        if (optSingleByte != null)
          optSingleByte.CheckedChanged -= new EventHandler(controlStateChanged);
        if (optPlainText != null)
          optPlainText.CheckedChanged -= new EventHandler(controlStateChanged);

        // After this, a Refresh would build a fresh default model instead of reusing the old one.
        formats = null;
      }
      catch (Exception exception)
      {
        ConfigAreaHelper.HandleShutDownException(exception);
      }
    }
    #endregion

    #region properties
    private bool inRefresh
    {
      get
      {
        return refreshing;
      }
      set
      {
        refreshing = value;
        // While a refresh runs, a wait cursor is shown over the view.
        if (refreshing) Cursor = Cursors.WaitCursor; else Cursor = Cursors.Default;
      }
    }
    #endregion

    #region public properties

    /// <summary>
    /// Formats
    /// </summary>
    public PatientDataFormats Formats
    {
      get
      {
        return formats;
      }
      set
      {
        // The buttons are not updated here; Refresh must be called to show the new values.
        formats = value;
      }
    }
    #endregion

    #region refresh
    /// <summary>
    /// Refresh
    /// </summary>
    public override void Refresh()
    {
      inRefresh = true;
      try
      {
        // With no model set, the buttons show whatever a new PatientDataFormats holds by default.
        if (formats == null)
          formats = new PatientDataFormats();

        // Each assignment can raise CheckedChanged; inRefresh makes controlStateChanged return
        // early, so the model is not rewritten from buttons that are only half updated.
        optPlainText.Checked = formats.PlainText;
        optSingleByte.Checked = formats.SingleByte;
        optPhonetic.Checked = formats.Phonetic;
        optIdeographic.Checked = formats.Ideographic;

        base.Refresh();
      }
      catch (Exception e)
      {
        // Errors are only logged; the finally block still clears inRefresh and restores the
        // cursor.
        log.Error("Unable to refresh patient formats view.  Reason: " + e.Message);
      }
      finally { inRefresh = false; }
    }
    #endregion

    private void UpdateFormats()
    {
      // Creates a model if needed so that a user click before any Refresh still has somewhere to
      // store the values.
      if (formats == null)
        formats = new PatientDataFormats();

      // All four flags are overwritten from the buttons each time, not just the one that changed.
      formats.PlainText = optPlainText.Checked;
      formats.SingleByte = optSingleByte.Checked;
      formats.Phonetic = optPhonetic.Checked;
      formats.Ideographic = optIdeographic.Checked;
    }

    #region setup GUI
    /// <summary>
    /// Setup the Controls with colors and fonts.
    /// </summary>
    private void SetupControls()
    {
      // These theme values replace the font and colours that InitializeComponent set.
      this.Font = GuiFonts.NormalRegular(this);
      this.ForeColor = GuiColors.ConfigAreaRegularTextColor;
      this.BackColor = GuiColors.ConfigAreaBackground;

      lblHeader.TextAlign = ContentAlignment.MiddleLeft;
      lblFooter.TextAlign = ContentAlignment.MiddleLeft;

      // Set the radio buttons to align the check box with the text.
      optPlainText.TextAlign = ContentAlignment.TopLeft;
      optPlainText.CheckAlign = ContentAlignment.TopLeft;
      optSingleByte.TextAlign = ContentAlignment.TopLeft;
      optSingleByte.CheckAlign = ContentAlignment.TopLeft;
      optPhonetic.TextAlign = ContentAlignment.TopLeft;
      optPhonetic.CheckAlign = ContentAlignment.TopLeft;
      optIdeographic.TextAlign = ContentAlignment.TopLeft;
      optIdeographic.CheckAlign = ContentAlignment.TopLeft;
    }

    /// <summary>
    /// Setup the GUI control captions.
    /// </summary>
    private void SetupLRStrings()
    {
      // Captions come from the language resources; the footer is left blank.
      lblHeader.Text = LR.GetString("LR_PDF_IN_TEXT_AND_IMAGE_AREAS");
      optPlainText.Text = LR.GetString("LR_PDF_PLAIN_TEXT");
      optSingleByte.Text = LR.GetString("LR_PDF_SINGLE_BYTE");
      optPhonetic.Text = LR.GetString("LR_PDF_PHONETIC");
      optIdeographic.Text = LR.GetString("LR_PDF_IDEOGRAPHIC");
      lblFooter.Text = "";
    }
    #endregion

    #region update data
    /// <summary>
    /// Setup event handlers for controls.
    /// </summary>
    private void SetupEventHandlers()
    {
      // hook down value changed events and pass them up the chain
      optIdeographic.CheckedChanged += new System.EventHandler(controlStateChanged);
      optPhonetic.CheckedChanged += new System.EventHandler(controlStateChanged);
      optSingleByte.CheckedChanged += new System.EventHandler(controlStateChanged);
      optPlainText.CheckedChanged += new System.EventHandler(controlStateChanged);
    }
    #endregion

    #region drawing and event handlers
    /// <summary>
    /// When a control state changes update the data elements.
    /// </summary>
    private void controlStateChanged(object sender, EventArgs e)
    {
      // Clicking a grouped radio button raises CheckedChanged on both the button losing its check
      // and the one gaining it, so FormatsUpdated can fire twice for one click.
      if (inRefresh) return;
      // pass changes up the chain
      UpdateFormats();
      if (FormatsUpdated != null)
        FormatsUpdated(this, formats, e);
    }

    /// <summary>
    /// Redraw the view.
    /// </summary>
    private void PatientDataFormatsView_Layout(object sender, LayoutEventArgs e)
    {
      if (!initialized) return;

      this.SuspendLayout();
      // Every control gets a left margin of 10 and a width of the client width minus 20; for a
      // client width of 616 that is 596.
      lblHeader.Location = new Point(10, 10);
      lblHeader.Size = new System.Drawing.Size(ClientSize.Width - (lblHeader.Left * 2), ConfigAreaHelper.ControlHeight(lblHeader));

      // Each option starts 20 pixels below the bottom of the one above; the first option gets 10
      // pixels of extra height and the others get 5.
      optPlainText.Location = new Point(10, lblHeader.Bottom + 20);
      optPlainText.Size = new Size(this.ClientSize.Width - (optPlainText.Left * 2),
                                    ConfigAreaHelper.ControlHeight(optPlainText) + 10);
      optSingleByte.Location = new Point(10, optPlainText.Bottom + 20);
      optSingleByte.Size = new Size(this.ClientSize.Width - (optSingleByte.Left * 2),
                                    ConfigAreaHelper.ControlHeight(optSingleByte) + 5);
      optPhonetic.Location = new Point(10, optSingleByte.Bottom + 20);
      optPhonetic.Size = new Size(this.ClientSize.Width - (optPhonetic.Left * 2),
                                    ConfigAreaHelper.ControlHeight(optPhonetic) + 5);
      optIdeographic.Location = new Point(10, optPhonetic.Bottom + 20);
      optIdeographic.Size = new Size(this.ClientSize.Width - (optIdeographic.Left * 2),
                                    ConfigAreaHelper.ControlHeight(optIdeographic) + 5);

      // The footer is placed 80 pixels below the last option.
      lblFooter.Location = new Point(10, optIdeographic.Bottom + 80);
      lblFooter.Size = new System.Drawing.Size(ClientSize.Width - (lblFooter.Left * 2), ConfigAreaHelper.ControlHeight(lblFooter));
      this.ResumeLayout();
    }
    #endregion
  }
}

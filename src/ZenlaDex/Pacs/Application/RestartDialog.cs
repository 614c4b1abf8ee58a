using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.Application
{
//******************************************************************************
/// <summary>
/// Dialog asking the user whether to restart with the available version.
/// </summary>
//******************************************************************************
[DesignerCategory("Form")]
public class RestartDialog : BaseFormView
{
    //**************************************************************************
    #region Public properties
    //**************************************************************************
    //**************************************************************************
    /// <summary>
    /// Installed version.
    /// </summary>
    //**************************************************************************
    public string Installed
    {
        // Only stored here; the label text is built in Initialize, so set this before Initialize
        // is called. A later value does not update the label.
        set
        {
            installed = value;
        }
    }
    //**************************************************************************
    /// <summary>
    /// Available version.
    /// </summary>
    //**************************************************************************
    public string Available
    {
        set
        {
            available = value;
        }
    }
    #endregion // Public properties

    //**************************************************************************
    #region Public methods

    //**************************************************************************
    /// <summary>
    /// RestartDialog constructor
    /// </summary>
    //**************************************************************************
    public RestartDialog()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        // Fixed width. The buttons are right-aligned against ClientSize.Width in the layout
        // handler, so changing this moves them.
        Width = 600;
        TopMost = true;
        Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
        StartPosition = FormStartPosition.CenterScreen;
        Text = LR.GetString("LR_RESTART");
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        BackColor = GuiColors.PopupDialogBackColor; 
        // Lets the form see key presses before the focused button, so Escape works whichever
        // control has focus.
        KeyPreview = true;
        KeyPress += new KeyPressEventHandler(RestartDialog_KeyPress);
        this.Layout += new LayoutEventHandler(RestartDialog_Layout);
        
        // Restart now button
        nowButton = new Button();
        nowButton.Text = LR.GetString("LR_RESTART_NOW");
        nowButton.Click += new EventHandler(nowButton_Click);
        nowButton.ForeColor = GuiColors.ButtonForeColor;
        nowButton.BackColor = GuiColors.ButtonBackColor;
        // The later button has the lower TabIndex, so the first focus lands on it rather than on
        // the restart-now button.
        nowButton.TabIndex=1;
        // Get the size of the control
        GuiUtilities.SizeButton(this, nowButton);

        // Restart later button
        laterButton = new Button();
        laterButton.Text = LR.GetString("LR_RESTART_LATER");
        laterButton.Click += new EventHandler(laterButton_Click);
        laterButton.ForeColor = GuiColors.ButtonForeColor;
        laterButton.BackColor = GuiColors.ButtonBackColor;
        laterButton.TabIndex=0;
        // Get the size of the control
        GuiUtilities.SizeButton(this, laterButton);

        // Not AutoSize: the layout handler gives it a fixed 500 x 80 box, so longer text must fit
        // in that area.
        messageLabel = new Label();
        messageLabel.Text = LR.GetString("LR_RESTART_MESSAGE");
        messageLabel.ForeColor = GuiColors.LabelForeColor; 

        //Info on the installed version.
        installedLabel = new Label();
        // AutoSize makes Bottom follow the text height, which the layout uses to stack the
        // available label underneath.
        installedLabel.AutoSize = true;
        installedLabel.ForeColor = GuiColors.LabelForeColor; 

        //Info on the available version.
        availableLabel = new Label();
        availableLabel.AutoSize = true;
        availableLabel.ForeColor = GuiColors.LabelForeColor; 

        Controls.Add(messageLabel);
        Controls.Add(installedLabel);
        Controls.Add(availableLabel);
        Controls.Add(nowButton);
        Controls.Add(laterButton);
    }

    //**************************************************************************
    /// <summary>
    /// Initializes the dialog.
    /// Fills the labels with the installed and the available version.
    /// </summary>
    /// <returns>
    /// True if success
    /// False if error
    /// </returns>
    //**************************************************************************
    public override bool Initialize()
    {
        // A null version concatenates as empty, giving just the caption and ": ".
        installedLabel.Text = LR.GetString("LR_INSTALLED_VERSION")+ ": " + installed;
        availableLabel.Text = LR.GetString("LR_AVAILABLE_VERSION")+ ": " + available;

		return true;	
    }
    #endregion // Public methods

    //**************************************************************************
    #region Protected methods

    //**************************************************************************
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    //**************************************************************************
    protected override void Dispose(bool disposing)
    {
        // When disposing is false, this is a finalizer call, and the managed components must not
        // be touched.
        if (disposing)
        {
            if(components != null)
                components.Dispose();
        }
        base.Dispose( disposing );
    }
    #endregion // Protected methods

    //**************************************************************************
    #region Private methods

    //**************************************************************************
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    //**************************************************************************
    private void InitializeComponent()
    {
        components = new Container();
        //
        // RestartDialog
        //
        Size = new Size(300,300);
        Text = "RestartDialog";
    }

    //******************************************************************************
    /// <summary> 
    /// Called when a key is pressed
    /// </summary>
    //******************************************************************************
    private void RestartDialog_KeyPress(object sender, KeyPressEventArgs e) 
    { 
        // KeyPress carries characters only; Escape arrives as char 27. It sets the same result as
        // the later button.
        if(e.KeyChar == 27) // = escape
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }

    //**************************************************************************
    /// <summary>
    /// Called when the restart now button is clicked
    /// </summary>
    //**************************************************************************
    private void nowButton_Click(object sender, System.EventArgs e)
    {
        // OK means restart now; Cancel, from the later button or Escape, means later.
        DialogResult = DialogResult.OK;
        Close();
    }

    //**************************************************************************
    /// <summary>
    /// Called when the restart later button is clicked
    /// </summary>
    //**************************************************************************
    private void laterButton_Click(object sender, System.EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    //**************************************************************************
    /// <summary>
    /// Performs the layout by adjusting the size and location of all controls
    /// according to the size of the main form.
    /// </summary>
    //**************************************************************************
    private void RestartDialog_Layout(object sender, LayoutEventArgs e)
    {
        // All positions depend only on the control sizes, so the pass triggered by setting Height
        // gives the same values again.
        SuspendLayout();
        messageLabel.Location = new Point(10, 10);
        messageLabel.Size = new Size(500, 80);
        // y = 100 puts the versions just below the message area, which ends at 10 + 80 = 90.
        installedLabel.Location = new Point(10, 100);
        availableLabel.Location = new Point(10, installedLabel.Bottom + 5);

        // Right-aligned with a 20 px margin. For example, a client width of 584 and a button width
        // of 100 put its left edge at 464.
        laterButton.Location = new Point (ClientSize.Width - laterButton.Width - 20, availableLabel.Bottom + 20);
        // The now button sits 10 px to the left on the same row: with width 100, its left edge is
        // at 464 - 100 - 10 = 354. The form height then ends 40 px below this row.
        nowButton.Location = new Point(laterButton.Left - nowButton.Width - 10, laterButton.Top);

        // Dynamically set the height of the window
        Height = nowButton.Bottom + 40;
        ResumeLayout();
    }
    #endregion // Private methods

    //**************************************************************************
    #region Private data

    private Container components;

    private string installed;
    private string available;

    private Label messageLabel;
    private Label installedLabel;
    private Label availableLabel;
    private Button nowButton;
    private Button laterButton;
    #endregion // Private data

} // End of class
} // End of namespace

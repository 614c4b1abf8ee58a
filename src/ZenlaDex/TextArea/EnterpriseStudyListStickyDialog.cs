/*
 * Builds a fixed-size modal dialog with one checkbox for the enterprise search sticky setting,
 * exposed through EnterpriseSticky, plus OK and Cancel buttons. The constructor first creates the
 * controls in InitializeComponent, then Initialize replaces their placeholder texts with localized
 * strings and applies colors and fonts for the configured screen. A Layout handler repositions the
 * controls on every layout pass, so their placement follows the client size. The OK and Cancel
 * buttons carry DialogResult values, so clicking either closes a dialog shown with ShowDialog and
 * reports which one was chosen.
 */
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea
{
    public class EnterpriseStudyListStickyDialog : Form
    { 
        #region Properties
        /// <summary>
        /// Reads and writes the checkbox directly, so a value set before showing is what the user
        /// sees, and after closing it holds whatever the user left checked.
        /// </summary>
        public bool EnterpriseSticky
        {
            get
            {
                return this.enterpriseStickySetting.Checked;
            }
            set
            {
                this.enterpriseStickySetting.Checked = value;
            }
        }
        #endregion
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.CheckBox enterpriseStickySetting;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Read once from the configuration when the instance is created, before the constructor
        /// body runs.
        /// </summary>
        private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

        
        public EnterpriseStudyListStickyDialog()
        {
            InitializeComponent();
            // Must follow InitializeComponent because it dereferences the controls created there.
            this.Initialize();
        }
        #region Private and protected methods
        private void Initialize()
        {
            this.Text = LanguageResources.LR.GetString("LR_ENTERPRISE_BEHAVIOR_CONFIG");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.BackColor = Framework.GuiColors.PopupDialogBackColor;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;                        

            this.okButton.Font = GuiFonts.NormalRegular(screenIndex);
            this.okButton.BackColor = Framework.GuiColors.ButtonBackColor;
            this.okButton.ForeColor = Framework.GuiColors.ButtonForeColor;
            this.okButton.Text = LanguageResources.LR.GetString("LR_OK");

            this.cancelButton.Font = GuiFonts.NormalRegular(screenIndex);
            this.cancelButton.BackColor = Framework.GuiColors.ButtonBackColor;
            this.cancelButton.ForeColor = Framework.GuiColors.ButtonForeColor;
            this.cancelButton.Text = LanguageResources.LR.GetString("LR_CANCEL");

            this.enterpriseStickySetting.Font = GuiFonts.NormalRegular(screenIndex);
            this.enterpriseStickySetting.BackColor = this.BackColor;
            this.enterpriseStickySetting.ForeColor = Framework.GuiColors.LabelForeColor;
            this.enterpriseStickySetting.Text = LanguageResources.LR.GetString("LR_ENTERPRISE_SEARCH_AUTO_STICKY");

            // Runs after each button's final font and text are assigned.
            GuiUtilities.SizeButton(this, this.okButton);
            GuiUtilities.SizeButton(this, this.cancelButton);
        }
        #endregion Private and protected methods

        #region Disposing

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Disposing
        
        #region InitializeComponent
        private void InitializeComponent()
        {
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.enterpriseStickySetting = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(10,100);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 1;
            this.okButton.Text = "okButton";
            this.okButton.DialogResult = DialogResult.OK;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(100,100);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "cancelButton";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            // 
            // enterpriseStickySetting
            // 
            this.enterpriseStickySetting.Location = new System.Drawing.Point(10,10);
            this.enterpriseStickySetting.Name = "enterpriseStickySetting";
            this.enterpriseStickySetting.TabIndex = 0;
            this.enterpriseStickySetting.Text = "enterpriseStickySetting";
            this.enterpriseStickySetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EnterpriseStudyListStickyDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            this.ClientSize = new System.Drawing.Size(400, 150);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.EnterpriseStudyListStickyDialog_Layout);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.enterpriseStickySetting);
            this.Name = "EnterpriseStudyListStickyDialog";
            this.Text = "EnterpriseStudyListStickyDialog";
            this.ResumeLayout(false);
        }
        #endregion InitializeComponent
        
        /// <summary>
        /// With a 400x150 client area and a 75x23 Cancel button, Cancel lands at (315, 117), OK at
        /// (230, 117), and the checkbox becomes 380 wide and 97 high.
        /// </summary>
        private void EnterpriseStudyListStickyDialog_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            this.SuspendLayout();
            
            this.enterpriseStickySetting.Location = new System.Drawing.Point(10, 10);
            this.enterpriseStickySetting.Width = this.ClientSize.Width - 20;
            this.cancelButton.Location = new System.Drawing.Point(this.ClientSize.Width - 10 - this.cancelButton.Width, this.ClientSize.Height - 10 - this.cancelButton.Height);
            this.okButton.Location = new System.Drawing.Point(this.cancelButton.Left - 10 - this.okButton.Width, this.cancelButton.Top);
            // Top 10 plus a height of cancelButton.Top - 20 ends the checkbox 10 pixels above the
            // buttons.
            this.enterpriseStickySetting.Height = this.cancelButton.Top - 20;
            this.ResumeLayout();
        }
    }
}

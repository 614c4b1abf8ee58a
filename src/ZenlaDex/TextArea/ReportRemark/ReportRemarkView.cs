using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using System.Drawing;

namespace ZenlaDex.TextArea.ReportRemark
{
    /// <summary>
    /// View of the ReportRemarkController class.
    /// </summary>
    internal class ReportRemarkView : BaseFormView
    {
        /// <summary>
        /// CooperButton for adding new remarks.
        /// </summary>
        private CooperButton addButton;

        /// <summary>
        /// CooperButton for closing popup.
        /// </summary>
        private CooperButton closeButton;
	
        /// <summary>
        /// Readonly textbox with remarks for current study.
        /// </summary>
        private TextBox remarkBox;
	
        /// <summary>
        /// Text box for additing new remarks.
        /// </summary>
        private TextBox newRemarkBox;

        /// <summary>
        /// Null until AttachContext runs; every event handler dereferences it.
        /// </summary>
        private ReportRemarkContext context;

        public bool AlreadyShown { get; set; }

        public bool IsShownModal { get; set; }

        private bool closing;

        /// <summary>
        /// Initializes a new instance of the ReportRemarkView class.
        /// </summary>
        public ReportRemarkView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Any close not started by CloseFromController (title-bar X, Alt+F4) is vetoed and passed
        /// to the current state as a cancel, so only the state decides when the form really closes.
        /// A hidden window's close is let through: it ends the modal window's dialog (see OnVisibleChanged).
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!this.closing && this.Visible)
            {
                this.context.CurrentState.Cancel(new CancelEvent(this, e));
                e.Cancel = true;
            } 
            else
            {
                base.OnClosing(e);
            }
        }

        /// <summary>
        /// Under Mono a window shown once and then shown modal (as the send-back remark is) comes up disabled, as
        /// its owner is disabled for the modal loop; the modal remark window takes input again. Hidden, its dialog
        /// ends cancelled, as in .NET: Mono gives the owner (the main window) its input back only when a dialog closes
        /// with a result.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible && Modal)
            {
                Enabled = true;
            }
            else if (Modal)
            {
                DialogResult = DialogResult.Cancel;
            }
            base.OnVisibleChanged(e);
        }

        public void CloseFromController()
        {
            // The flag must be set before Close so that OnClosing lets this close through instead
            // of cancelling it again.
            this.closing = true;
            this.Close();
        }
        
        #region Component Designer generated code
        /// <summary>
        /// Initializes this view.
        /// </summary>
        private void InitializeComponent()
        {
            Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            ForeColor = GuiColors.TextareaText;
            BackColor = GuiColors.TextareaBackground;
            MaximizeBox = false;
            MinimizeBox = false;
            Size = new Size(308, 360);
            Text = "Report Remarks";

            this.SuspendLayout();

            remarkBox = new TextBox();
            remarkBox.Multiline = true;
            remarkBox.ReadOnly = true;
            remarkBox.Enabled = true;
            remarkBox.ScrollBars = ScrollBars.Vertical;
            remarkBox.Size = new Size(296, 148);
            remarkBox.Location = new Point(2, 2);
            remarkBox.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            remarkBox.ForeColor = GuiColors.TextareaText;
            remarkBox.BackColor = CooperColors.Grey1;
            remarkBox.TabStop = false;
            
            this.Controls.Add(remarkBox);
            
            newRemarkBox = new TextBox();
            newRemarkBox.Multiline = true;
            newRemarkBox.ScrollBars = ScrollBars.Vertical;
            newRemarkBox.Size = new Size(296, 148);
            newRemarkBox.Location = new Point(2, 152);
            newRemarkBox.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            newRemarkBox.ForeColor = GuiColors.TextareaText;
            newRemarkBox.BackColor = GuiColors.TextareaBackground;
            newRemarkBox.TextChanged += new EventHandler(NewRemarkChanged);
            newRemarkBox.TabIndex = 0;

            this.Controls.Add(newRemarkBox);
            
            this.addButton = new CooperButton();
            addButton.Text = LR.GetString("LR_ADD");
            addButton.BackColor = CooperColors.Grey1;
            addButton.ForeColor = CooperColors.Grey4;
            addButton.Size = new Size(80, 24);
            addButton.Location = new Point(2, 302);
            addButton.Click += new EventHandler(this.AddButtonClicked);
            addButton.TabIndex = 1;
            
            this.Controls.Add(addButton);
            
            this.closeButton = new CooperButton();
            closeButton.Text = LR.GetString("LR_CLOSE");
            closeButton.Size = new Size(80, 24);
            closeButton.Location = new Point(219, 302);
            closeButton.Click += new EventHandler(this.CloseButtonClicked);
            closeButton.TabIndex = 2;
            
            this.Controls.Add(closeButton);
            
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            this.ResumeLayout();
        }
        #endregion
        
        public void AttachContext(ReportRemarkContext contextParam)
        {
            this.context = contextParam;
            // The handler is added on every call and never removed, so attaching a context twice
            // makes each model change refresh the boxes twice.
            context.ReportRemarkModel.ModelChanged+=new EventHandler(ReportRemark_ModelChanged);
        }


        public bool EnableAdd
        {
            set
            {
                addButton.Enabled = value;
            }
        }

        public bool NewReportEnabled
        {
            set
            {
                // The box is made read-only rather than disabled, so its text stays readable while
                // no remark can be entered.
                newRemarkBox.ReadOnly = ! value;
            }
        }

        public string NewRemark
        {
            get
            {
                return newRemarkBox.Text;
            }
        }

        /// <summary>
        /// Only true clears the box; setting false does nothing.
        /// </summary>
        public bool ClearNewRemark
        {
            set
            {
                if (value)
                {
                    newRemarkBox.Clear();
                }
            }
        }

        private void ReportRemark_ModelChanged(object sender, EventArgs e)
        {
            remarkBox.Text = this.context.ReportRemarkModel.Remark;
            // Setting the text here raises TextChanged, so a model refresh also reaches the state
            // through NewRemarkChanged (null as the empty text, which Mono's text box would take as a change).
            newRemarkBox.Text = this.context.ReportRemarkModel.NewRemark ?? "";
        }


        #region Event handling

        private void NewRemarkChanged(object sender, EventArgs e)
        {
            this.context.CurrentState.NewRemarkChanged(new NewRemarkChangedArgument(sender, e));
        }

        private void AddButtonClicked(object sender, EventArgs e)
        {
            this.context.CurrentState.AddRemark(new AddRemarkArgument(sender, e));
        }


        private void CloseButtonClicked(object sender, EventArgs e)
        {
            // Confirmation is asked only when a remark can still be edited and has text; a
            // read-only or empty box closes straight away through Ok.
            if(! newRemarkBox.ReadOnly && ! Utilities.IsStringNullOrEmpty(newRemarkBox.Text))
            {
                const GenericDialog.GenericDialogButtons buttons = GenericDialog.GenericDialogButtons.YesNo; 
                string text = LR.GetString("LR_CLOSE_REMARK_POPUP_CONFIRMATION");
                GenericDialog.GenericDialogResult result = GenericDialog.Show(this, text, LR.GetString("LR_WARNING"), buttons, true); 
                // Yes closes through Ok; any other answer from the dialog goes to the state as a
                // cancel.
                if(result == GenericDialog.GenericDialogResult.Yes)
                {
                    this.context.CurrentState.Ok(new OkEvent(sender, e));
                }
                else
                {
                    this.context.CurrentState.Cancel(new CancelEvent(sender, e));
                }
                
            }
            else
            {
                this.context.CurrentState.Ok(new OkEvent(sender, e));
            }
        }
        #endregion

    }
}

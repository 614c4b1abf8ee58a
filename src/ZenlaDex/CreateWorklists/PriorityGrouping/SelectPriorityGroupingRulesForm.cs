/*
 * A dialog that hosts a SelectPriorityGroupingRulesView, bound to the shared
 * PriorityGroupingRulesModel instance, above OK and Cancel buttons. Callers assign ViewFont and
 * SelectedRules, then call Initialize, which applies localized text, wires the handlers, applies
 * colors and sizes and docks the view into the panel. OK stores the view's selected rules through
 * CycleListGroupingRulesPreference, raises RulesChanged with them and closes with DialogResult.OK,
 * while Cancel closes with DialogResult.Cancel. Each layout pass repositions the controls so the
 * buttons stay at the bottom right and the panel fills the rest.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using ZenlaDex.Framework;
using LR = ZenlaDex.LanguageResources.LR;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.CreateWorklists.PriorityGrouping
{
    public class SelectPriorityGroupingRulesForm
        : BaseFormView
    {
        #region Private fields

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.CycleControl.SelectPriorityGroupingRulesForm");

        /// <summary>
        /// Created along with the form, so SelectedRules can be read or set before Initialize;
        /// Dispose shuts it down, disposes it and nulls it so that a repeated Dispose skips it.
        /// </summary>
        SelectPriorityGroupingRulesView priorityGroupingRulesView = new SelectPriorityGroupingRulesView(PriorityGroupingRulesModel.Instance);

        System.Drawing.Font viewFont;

        /// <summary>
        /// Cast to a Size in SetupColorsAndSizes, replacing the designer's ClientSize with a 700 by
        /// 400 outer window size.
        /// </summary>
        private System.Drawing.Point DefaultWindowSize = new System.Drawing.Point(700, 400);

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Panel panSelectorView;
        public delegate void RulesChangedDelegate(List<WorklistPriorityGroupingRule> rules);
        /// <summary>
        /// Raised only from the OK handler, after the preference has been stored, with the list the
        /// view reports at that moment.
        /// </summary>
        public event RulesChangedDelegate RulesChanged;

        private System.Windows.Forms.Button cmdOk;
        private System.Windows.Forms.Button cmdCancel;

        #endregion

        public SelectPriorityGroupingRulesForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (priorityGroupingRulesView != null)
                {
                    priorityGroupingRulesView.ShutDown();
                    priorityGroupingRulesView.Dispose();
                    priorityGroupingRulesView = null;
                }

                // Event handlers
                this.Layout -= new LayoutEventHandler(CyclePriorityGroupingRulesDialog_Layout);
                cmdOk.Click -= new EventHandler(cmdOk_Click);
                cmdCancel.Click -= new EventHandler(cmdCancel_Click);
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
            this.panSelectorView = new System.Windows.Forms.Panel();
            this.cmdOk = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // panSelectorView
            // 
            this.panSelectorView.Location = new System.Drawing.Point(12, 12);
            this.panSelectorView.Name = "panSelectorView";
            this.panSelectorView.Size = new System.Drawing.Size(552, 256);
            this.panSelectorView.TabIndex = 2;
            // 
            // cmdOk
            // 
            this.cmdOk.Location = new System.Drawing.Point(411, 290);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(79, 24);
            this.cmdOk.TabIndex = 3;
            this.cmdOk.Text = "okButton";
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(510, 290);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(79, 24);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "cmdCancel";
            // 
            // SelectPriorityGroupingRulesForm
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(684, 362);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.panSelectorView);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectPriorityGroupingRulesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TaskListDialog";
            this.ResumeLayout(false);

        }
        #endregion

        public override bool Initialize()
        {
            log.Debug("Initialize(): setting up worklist dialog");

            SetupLRStrings();
            SetupEventHandlers();
            // viewFont is read only here, so ViewFont must be assigned before Initialize for the
            // form to use it.
            SetupColorsAndSizes();
            SetupGroupingView();

            return base.Initialize();
        }

        public override void ShutDown()
        {
            log.Debug("ShutDown(): Shutting Down");

            base.ShutDown();
        }

        #region Public properties

        public Font ViewFont
        {
            get { return viewFont; }
            set { viewFont = value; }
        }

        public List<WorklistPriorityGroupingRule> SelectedRules
        {
            get { return priorityGroupingRulesView.SelectedRules; }
            set { priorityGroupingRulesView.SelectedRules = value; }
        }

        #endregion

        #region Private methods

        private void SetupGroupingView()
        {
            priorityGroupingRulesView.Initialize();
            panSelectorView.Controls.Add(priorityGroupingRulesView);
            priorityGroupingRulesView.Dock = System.Windows.Forms.DockStyle.Fill;
            priorityGroupingRulesView.Visible = true;
        }

        private void RefreshLayout()
        {
            // Suspending layout stops each position change from raising the Layout event again
            // while the batch of changes runs.
            SuspendLayout();

            panSelectorView.Top = 10;
            panSelectorView.Left = 10;
            panSelectorView.Width = this.ClientSize.Width - panSelectorView.Left - 10;
            // With the designer values, a 684 by 362 client area and 79 by 24 buttons, Cancel
            // lands at 595,328 and OK at 506,328.
            cmdCancel.Top = this.ClientSize.Height - cmdCancel.Height - 10;
            cmdCancel.Left = this.ClientSize.Width - cmdCancel.Width - 10;
            cmdOk.Top = cmdCancel.Top;
            cmdOk.Left = cmdCancel.Left - cmdOk.Width - 10;

            // The extra 30 pixels give 10-pixel margins above the panel, between the panel and the
            // buttons, and below the buttons; in the example above the panel is 664 by 308 and
            // ends at 318, ten pixels above the buttons at 328.
            panSelectorView.Height = this.ClientSize.Height - cmdCancel.Height - 30;

            ResumeLayout();
        }

        private void SetupEventHandlers()
        {
            // Window events
            this.Layout += new LayoutEventHandler(CyclePriorityGroupingRulesDialog_Layout);
            cmdOk.Click += new EventHandler(cmdOk_Click);
            cmdCancel.Click += new EventHandler(cmdCancel_Click);
        }

        private void SetupLRStrings()
        {
            Text = LR.GetString("LR_PRIORITY_GROUPING_RULES");
            cmdOk.Text = LR.GetString("LR_OK");
            cmdCancel.Text = LR.GetString("LR_CANCEL");
        }

        private void SetupColorsAndSizes()
        {
            Size = (System.Drawing.Size)DefaultWindowSize;
            Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            this.Font = viewFont;
            this.BackColor = GuiColors.PopupDialogBackColor;
            cmdOk.BackColor = GuiColors.ButtonBackColor;
            cmdOk.ForeColor = GuiColors.ButtonForeColor;
            cmdCancel.BackColor = GuiColors.ButtonBackColor;
            cmdCancel.ForeColor = GuiColors.ButtonForeColor;

            GuiUtilities.SizeButton(this, cmdOk);
            GuiUtilities.SizeButton(this, cmdCancel);
        }

        #endregion

        #region Window Event Handlers

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // The view's SelectedRules is read here and again for the event, so the stored
            // preference and the event can each get a separate result from the getter.
            CycleListGroupingRulesPreference.SetCycleListRulesPreference(priorityGroupingRulesView.SelectedRules);

            if (RulesChanged != null)
            {
                RulesChanged(priorityGroupingRulesView.SelectedRules);
            }

            // Setting DialogResult already ends a modal dialog; Close then also closes the form
            // when it is shown modelessly.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void CyclePriorityGroupingRulesDialog_Layout(object sender, LayoutEventArgs e)
        {
            RefreshLayout();
        }
        #endregion
    }
}

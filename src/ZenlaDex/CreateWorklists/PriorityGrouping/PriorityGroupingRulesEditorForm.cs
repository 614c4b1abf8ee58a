/*
 * Hosts a rules editor view that fills a top-most dialog and passes rules in and out through it.
 * When the view's close button is clicked, it asks whether to save unsaved edits. The constructor
 * must create the view before SetupEventHandlers, which subscribes to the view's CloseClick. The
 * icon, colors, size limits and localized title are set once at construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.CreateWorklists.PriorityGrouping
{
    class PriorityGroupingRulesEditorForm : BaseFormView
    {
        private System.ComponentModel.Container components;

        #region Private Fields
        private PriorityGroupingRulesEditorView editorView;
        #endregion

        #region Constructors

        /// <summary>
        /// SetupEditorView runs first because the later setup steps and the event wiring use
        /// editorView.
        /// </summary>
        public PriorityGroupingRulesEditorForm()
        {
            // Init default gui
            InitializeComponent();

            // Setup view components.
            SetupEditorView();

            // Initialize gui
            SetupColorsAndSizes();
            SetupLRStrings();

            // Setup event handlers
            SetupEventHandlers();
        }

        #endregion Constructors

        #region Utility Methods

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Detaches the Layout handler added in SetupEventHandlers.
                this.Layout -= new LayoutEventHandler(PriorityGroupingRulesEditorForm_Layout);
            }
            base.Dispose(disposing);
        }

        // Required method for Designer support - do not modify 
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PriorityGroupingRulesEditorForm
            // 
            this.ClientSize = new Size(521, 486);
            this.Name = "PriorityGroupingRulesEditorForm";
            this.ResumeLayout(false);

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A null value loads the shared rules from PriorityGroupingRulesModel.Instance instead, so
        /// this setter never passes null to the view.
        /// </summary>
        public List<WorklistPriorityGroupingRule> Rules
        {
            get { return editorView.Rules; }
            set
            {
                if (value == null)
                {
                    editorView.Rules = PriorityGroupingRulesModel.Instance.Rules;
                }
                else
                {
                    editorView.Rules = value;
                }
            }
        }

        /// <summary>
        /// Write-only; the rule goes straight to the editor view.
        /// </summary>
        public WorklistPriorityGroupingRule Rule
        {
            set
            {
                editorView.Rule = value;
            }
        }

        #endregion

        #region Private Methods

        private void SetupEditorView()
        {
            editorView = new PriorityGroupingRulesEditorView();
            editorView.Initialize();
            editorView.Dock = DockStyle.Fill;
            // Clicks on the view's close button are handled by editorView_CloseClick, which asks
            // about saving before the form closes.
            editorView.ShowCloseButton = true;

            this.Controls.Add(editorView);
        }

        private void SetupEventHandlers()
        {
            this.Layout += new LayoutEventHandler(PriorityGroupingRulesEditorForm_Layout);
            editorView.CloseClick += new EventHandler(editorView_CloseClick);
        }

        private void SetupColorsAndSizes()
        {
            this.Icon = ImpaxGraphics.GetIcon(@"ICON_Application.ico");
            // The form stays above other windows and has no taskbar entry.
            this.TopMost = true;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;

            // This minimum is larger than the designer's 521 by 486 client size, so Windows Forms
            // enlarges the form to at least 1026 by 600.
            this.MinimumSize = new System.Drawing.Size(1026, 600);
            this.BackColor = GuiColors.PopupDialogBackColor;
            this.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(this);
        }
        private void SetupLRStrings()
        {
            this.Text = LR.GetString("LR_PRIORITY_GROUPING_RULE_EDITOR");
        }

        private void ResizeView()
        {
            
        }


        #endregion Private Methods

        #region Eventhandler Methods

        private void PriorityGroupingRulesEditorForm_Layout(
            object sender,
            LayoutEventArgs e)
        {
            ResizeView();
        }

        /// <summary>
        /// With unsaved changes, Yes saves and closes, No closes without saving, and Cancel leaves
        /// the form open; with no changes the form closes at once.
        /// </summary>
        private void editorView_CloseClick(object sender, EventArgs e)
        {
            if (editorView.Dirty)
            {
                GenericDialog.GenericDialogResult dr = GenericDialog.Show(
                    this,
                    LR.GetString("LR_DO_YOU_WANT_TO_SAVE_THE_CHANGES"),
                    LR.GetString("LR_CHANGES_NOT_SAVED"),
                    GenericDialog.GenericDialogButtons.YesNoCancel,
                    MessageBoxIcon.Question,
                    true);

                if (dr == GenericDialog.GenericDialogResult.Yes)
                {
                    // SaveRule runs before Close, so the edits are saved while the view is still
                    // on the open form.
                    editorView.SaveRule();
                }

                if (dr != GenericDialog.GenericDialogResult.Cancel)
                {
                    this.Close();
                }
            }
            else
            {
                this.Close();
            }
        }
       
        #endregion Eventhandler Methods
    }
}

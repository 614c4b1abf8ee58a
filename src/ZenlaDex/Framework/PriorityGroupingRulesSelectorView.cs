/*
 * Shows a resizable dialog in which the user picks worklist priority grouping rules from an
 * embedded selector control, shown either as a plain list or with check boxes. The form keeps its
 * own copy of the rule list and passes the selection and multi-select setting straight through to
 * the selector. Changing ListType rebuilds the selector in place, keeping the current selection,
 * and then reapplies styling, handlers and layout. A select-all check box and the selector's
 * item-state event keep each other in step, and every layout pass repositions the controls from
 * the client size.
 */
using ZenlaDex.Pacs.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Instrumentation;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.Framework
{
    public partial class PriorityGroupingRulesSelectorView : BaseFormView
    {
        #region Constants

        /// <summary>
        /// These Points are used as width and height; SetupColorsAndSizes turns them into the
        /// form's Size (200 by 400) and MinimumSize (200 by 200).
        /// </summary>
        Point DefaultWindowSize = new Point(200, 400);
        Point MinimumWindowSize = new Point(200, 200);
       
        #endregion

        #region Control fields
        public enum ListTypes { Checkbox, Listbox,
            // List kind no member above means
            AllRules = 2
        };

        /// <summary>
        /// Starts as Listbox, which matches the designer setting CheckBoxes to false.
        /// </summary>
        private ListTypes listType = ListTypes.Listbox;
        #endregion

        /// <summary>
        /// SetupListType reads this field rather than the selector, so rules must be set through
        /// Rules to survive a list-type change.
        /// </summary>
        private List<WorklistPriorityGroupingRule> rules = new List<WorklistPriorityGroupingRule>();
      
        #region Public Properties

        public ListTypes ListType
        {
            get { return listType; }
            // Every assignment rebuilds the selector, even when the value has not changed.
            set { listType = value; SetupListType(); }
        }

        public List<WorklistPriorityGroupingRule> Rules
        {
            get { return rules; }
            set { rules = value; priorityGroupingRulesSelector.Rules = value; }
        }

        public List<WorklistPriorityGroupingRule> SelectedRules
        {
            // The selection is not stored on the form; reads and writes go directly to the
            // selector.
            get { return priorityGroupingRulesSelector.SelectedRules; }
            set { priorityGroupingRulesSelector.SelectedRules = value; }
        }

        public bool MultiSelect
        {
            get { return priorityGroupingRulesSelector.MultiSelect; }
            set { priorityGroupingRulesSelector.MultiSelect = value; }
        }
        #endregion

        public PriorityGroupingRulesSelectorView()
        {
            // Must come first, because the later setup steps use the controls it creates.
            InitializeComponent();
            SetupLRStrings();
            SetupColorsAndSizes();
            SetupEventHandlers();
        }

        /// <summary>
        /// Determines the type of list to be used
        /// </summary>
        private void SetupListType()
        {
            // The selection is saved before the rebuild and reapplied after Rules, so it survives
            // a change of list type.
            List<WorklistPriorityGroupingRule> selectedRules = priorityGroupingRulesSelector.SelectedRules;
            Controls.Remove(priorityGroupingRulesSelector);

            // AllRules has no case, so for it CheckBoxes keeps whatever value it already had.
            switch (listType)
            {
                case ListTypes.Checkbox:
                    priorityGroupingRulesSelector.CheckBoxes = true;                    
                    break;
                case ListTypes.Listbox:
                    priorityGroupingRulesSelector.CheckBoxes = false;
                    break;
            }

            priorityGroupingRulesSelector.Rules = rules;
            priorityGroupingRulesSelector.SelectedRules = selectedRules;

            // Setting Parent puts the selector back among this form's controls after the Remove
            // above.
            priorityGroupingRulesSelector.Parent = this;
            // This also resets the form to the default 200 by 400 size.
            SetupColorsAndSizes();
            SetupSelectorViewEventHandlers();
            ResizeForm();
        }
        /// <summary>
        /// this method sets up all the display strings
        /// </summary>
        private void SetupLRStrings()
        {
            Text = LR.GetString("LR_PRIORITY_GROUPING_RULES_SELECTOR");
            lblSelectNote.Text = LR.GetString("LR_SELECT_RULES");
            cmdOk.Text = LR.GetString("LR_OK");
            cmdCancel.Text = LR.GetString("LR_CANCEL");
            chkSelectAll.Text = LR.GetString("LR_SELECT_ALL");
        }

        /// <summary>
        /// this method sets up all the display colours and fonts
        /// </summary>
        private void SetupColorsAndSizes()
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

            Size = new Size(DefaultWindowSize.X, DefaultWindowSize.Y);
            MinimumSize = new Size(MinimumWindowSize.X, MinimumWindowSize.Y);
            Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            Font = GuiFonts.SmallRegular(ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);
            BackColor = GuiColors.PopupDialogBackColor;
            ForeColor = GuiColors.LabelForeColor;

            lblSelectNote.AutoSize = true;

            cmdOk.BackColor = GuiColors.ButtonBackColor;
            cmdOk.ForeColor = GuiColors.ButtonForeColor;
            // Once DialogResult is set, clicking OK on a modally shown form closes it with OK as
            // the result.
            cmdOk.DialogResult = DialogResult.OK;

            cmdCancel.BackColor = GuiColors.ButtonBackColor;
            cmdCancel.ForeColor = GuiColors.ButtonForeColor;
            cmdCancel.DialogResult = DialogResult.Cancel;

            GuiUtilities.SizeButton(this, cmdOk);
            GuiUtilities.SizeButton(this, cmdCancel);
        }

        /// <summary>
        /// this method sets up the event handlers
        /// </summary>
        private void SetupEventHandlers()
        {
            Layout += new LayoutEventHandler(PriorityGroupingRulesSelectorView_Layout);
            cmdOk.Click += new System.EventHandler(cmdOk_Click);
            chkSelectAll.Click += new EventHandler(chkSelectAll_Click);
            SetupSelectorViewEventHandlers();
        }
        /// <summary>
        /// this method sets up the event handlers specific to the PriorityGroupingRulesSelector view
        /// </summary>
        private void SetupSelectorViewEventHandlers()
        {
            // Removing the handler before adding it keeps exactly one subscription, since this
            // runs from the constructor and again on every ListType change.
            priorityGroupingRulesSelector.ItemStateChanged -= priorityGroupingRulesSelector_ItemSelectionChanged;
            priorityGroupingRulesSelector.ItemStateChanged += priorityGroupingRulesSelector_ItemSelectionChanged;
        }

        /// <summary>
        ///  resize all the controls on the form
        /// </summary>
        private void ResizeForm()
        {
            // For example, with a 200 by 400 client area, a 13 pixel label, 75 by 23 buttons and a
            // 17 pixel check box: the selector is 180 wide at top 23, Cancel sits at (115, 367),
            // OK at (30, 367), and the selector is 367 - 23 - 17 - 10 = 317 high.
            int tenPixels = 10;
            lblSelectNote.Top = tenPixels;
            lblSelectNote.Left = tenPixels;
            priorityGroupingRulesSelector.Left = lblSelectNote.Left;
            priorityGroupingRulesSelector.Top = lblSelectNote.Bottom;
            priorityGroupingRulesSelector.Width = ClientSize.Width - priorityGroupingRulesSelector.Left * 2;

            cmdCancel.Top = ClientSize.Height - cmdCancel.Height - tenPixels;
            cmdCancel.Left = ClientSize.Width - cmdCancel.Width - tenPixels;
            cmdOk.Top = cmdCancel.Top;
            cmdOk.Left = cmdCancel.Left - cmdOk.Width - tenPixels;
            // The list fills the space between the label and the buttons, leaving room for the
            // select-all box and a 10 pixel gap above the buttons.
            priorityGroupingRulesSelector.Height = cmdCancel.Top - priorityGroupingRulesSelector.Top - chkSelectAll.Height - tenPixels;

            chkSelectAll.Left = lblSelectNote.Left;
            // The select-all box sits directly under the list, above the 10 pixel gap over the
            // buttons.
            chkSelectAll.Top = priorityGroupingRulesSelector.Bottom;
        }
        
        #region Event handlers
        private void PriorityGroupingRulesSelectorView_Layout(object sender, LayoutEventArgs e)
        {
            // Runs on every layout pass, including resizes, so the controls follow the client
            // size.
            ResizeForm();
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void chkSelectAll_Click(object sender, EventArgs e)
        {
            // Click is raised after the check box has toggled, so Checked already holds the new
            // state.
            if (chkSelectAll.Checked)
                priorityGroupingRulesSelector.SelectAll();
            else
                priorityGroupingRulesSelector.UnSelectAll();
        }

        void priorityGroupingRulesSelector_ItemSelectionChanged(object sender, EventArgs e)
        {
            // Setting Checked in code does not raise Click, so this does not call SelectAll or
            // UnSelectAll back on the selector.
            chkSelectAll.Checked = priorityGroupingRulesSelector.AllSelected;
        }
        #endregion
    }
}

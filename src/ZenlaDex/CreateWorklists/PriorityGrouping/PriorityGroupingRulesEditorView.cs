/*
 * Edits the list of worklist priority grouping rules: a selector in the left split panel lists
 * them and an editor in the right panel shows a clone of the selected one. Comparing that clone
 * with currentRule gives Dirty, and UpdateButtonStates uses Dirty to switch the buttons between a
 * clean mode and an editing mode, where Delete turns into Cancel. SaveRule picks update, insert or
 * delete from saveState, calls the PriorityGroupingRulesModel singleton, then patches the local
 * rules list, reselects and reloads the model. The ignoreChanges flag wraps every selection change
 * made from code, so the unsaved-changes prompt appears only for user clicks.
 */
namespace ZenlaDex.CreateWorklists.PriorityGrouping {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Drawing;
  using System.Text;
  using System.Windows.Forms;
  using ZenlaDex;
  using ZenlaDex.Framework;
  using ZenlaDex.Pacs.Data;
  
  
  /// <summary>
  /// Hosts the selector, the editor and the button row, and places all of them itself in ResizeView
  /// on every Layout event.
  /// </summary>
  internal class PriorityGroupingRulesEditorView : BaseComponentView {
    
    private System.ComponentModel.Container components;
    
    private Label lblRules;
    
    private Button cmdNew;
    
    private Button cmdClose;
    
    private Button cmdDelete;
    
    private Button cmdSave;
    
    /// <summary>
    /// Set true around any selection or list change made from code, so
    /// ruleSelector_ItemStateChanged skips the unsaved-changes prompt and only loads the rule.
    /// </summary>
    private bool ignoreChanges = false;
    
    private bool showCloseButton = false;
    
    /// <summary>
    /// Created here rather than in InitializeComponent. The constructor puts it into Panel2, and
    /// Dispose disposes and nulls it; Dirty treats a null editor as not dirty.
    /// </summary>
    private PriorityGroupingRuleEditorView ruleEditor = new PriorityGroupingRuleEditorView();
    
    private PriorityGroupingRulesSelector ruleSelector;
    
    private List<WorklistPriorityGroupingRule> rules = new List<WorklistPriorityGroupingRule>();
    
    /// <summary>
    /// The stored version of the rule being edited. The editor always holds a clone, so comparing
    /// the two tells whether there are unsaved edits; null means there is nothing to compare.
    /// </summary>
    private WorklistPriorityGroupingRule currentRule = null;
    
    /// <summary>
    /// Chooses what SaveRule does: CreateNewRule sets Insert, EditCurrentRule resets it to Update,
    /// and cmdDelete_Click sets Delete only for the length of one SaveRule call.
    /// </summary>
    private SaveStates saveState = SaveStates.Update;
    
    private SplitContainer splitContainer;
    
    private Button cmdImport;
    
    private Button cmdExport;
    
    /// <summary>
    /// Stored in cmdDelete.Tag, so one button acts as Delete while the editor is clean and as
    /// Cancel while it holds unsaved edits.
    /// </summary>
    private enum DeleteButtonStates {
      Delete = 0,
      Cancel = 1,
    }
    
    private enum SaveStates {
      Update = 0,
      Insert = 1,
      Delete = 2,
    }
    
    /// <summary>
    /// Set by ResizeView while it changes the split container's width, so
    /// splitContainer_SplitterMoved does not start another ResizeView from inside the first one.
    /// </summary>
    private bool ignoreEvent;
    
    /// <summary>
    /// InitializeComponent has to run first, because every later step uses the controls it creates.
    /// Handlers are wired last, so the SplitterDistance change in SetupColorsAndSizes reaches no
    /// handler.
    /// </summary>
    public PriorityGroupingRulesEditorView() {
      this.InitializeComponent();
      this.splitContainer.Panel2.Controls.Add(this.ruleEditor);
      this.SetupColorsAndSizes();
      this.SetupLRStrings();
      this.SetupEventHandlers();
    }
    
    public event EventHandler CloseClick;
    
    /// <summary>
    /// Besides the designer components, this unhooks the button, layout and splitter handlers,
    /// disposes the editor and clears CloseClick, so this control no longer holds the close event's
    /// subscribers.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (this.components != null) {
          this.components.Dispose();
        }
        this.Layout -= PriorityGroupingRuleEditorContainer_Layout;
        cmdClose.Click -= cmdClose_Click;
        cmdNew.Click -= cmdNew_Click;
        cmdDelete.Click -= cmdDelete_Click;
        cmdSave.Click -= cmdSave_Click;
        cmdImport.Click -= cmdImport_Click;
        cmdExport.Click -= cmdExport_Click;
        splitContainer.SplitterMoved -= splitContainer_SplitterMoved;
        ruleEditor.Dispose();
        ruleEditor = null;
        CloseClick = null;
      }
      base.Dispose(disposing);
    }
    
    /// <summary>
    /// Designer layout. ResizeView replaces these positions and sizes on every layout, and
    /// SetupLRStrings replaces the placeholder texts; the selector's initial Rules and
    /// SelectedRules are read from the resources.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PriorityGroupingRulesEditorView));
      this.lblRules = new System.Windows.Forms.Label();
      this.cmdNew = new System.Windows.Forms.Button();
      this.cmdClose = new System.Windows.Forms.Button();
      this.cmdDelete = new System.Windows.Forms.Button();
      this.cmdSave = new System.Windows.Forms.Button();
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.ruleSelector = new ZenlaDex.Framework.PriorityGroupingRulesSelector();
      this.cmdImport = new System.Windows.Forms.Button();
      this.cmdExport = new System.Windows.Forms.Button();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblRules
      // 
      this.lblRules.AutoSize = true;
      this.lblRules.Location = new System.Drawing.Point(4, 7);
      this.lblRules.Name = "lblRules";
      this.lblRules.Size = new System.Drawing.Size(35, 13);
      this.lblRules.TabIndex = 1;
      this.lblRules.Text = "label1";
      // 
      // cmdNew
      // 
      this.cmdNew.Location = new System.Drawing.Point(27, 462);
      this.cmdNew.Name = "cmdNew";
      this.cmdNew.Size = new System.Drawing.Size(75, 23);
      this.cmdNew.TabIndex = 4;
      this.cmdNew.Text = "new";
      this.cmdNew.UseVisualStyleBackColor = true;
      // 
      // cmdClose
      // 
      this.cmdClose.Location = new System.Drawing.Point(433, 462);
      this.cmdClose.Name = "cmdClose";
      this.cmdClose.Size = new System.Drawing.Size(75, 23);
      this.cmdClose.TabIndex = 7;
      this.cmdClose.Text = "cancel";
      this.cmdClose.UseVisualStyleBackColor = true;
      // 
      // cmdDelete
      // 
      this.cmdDelete.Location = new System.Drawing.Point(108, 462);
      this.cmdDelete.Name = "cmdDelete";
      this.cmdDelete.Size = new System.Drawing.Size(75, 23);
      this.cmdDelete.TabIndex = 6;
      this.cmdDelete.Text = "delete";
      this.cmdDelete.UseVisualStyleBackColor = true;
      // 
      // cmdSave
      // 
      this.cmdSave.Location = new System.Drawing.Point(189, 462);
      this.cmdSave.Name = "cmdSave";
      this.cmdSave.Size = new System.Drawing.Size(75, 23);
      this.cmdSave.TabIndex = 5;
      this.cmdSave.Text = "save";
      this.cmdSave.UseVisualStyleBackColor = true;
      // 
      // splitContainer
      // 
      this.splitContainer.Location = new System.Drawing.Point(113, 150);
      this.splitContainer.Name = "splitContainer";
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.Controls.Add(this.ruleSelector);
      this.splitContainer.Panel1.Controls.Add(this.lblRules);
      this.splitContainer.Size = new System.Drawing.Size(395, 241);
      this.splitContainer.SplitterDistance = 186;
      this.splitContainer.TabIndex = 1;
      // 
      // ruleSelector
      // 
      this.ruleSelector.ComponentName = null;
      this.ruleSelector.ContainerDetail = null;
      this.ruleSelector.Font = new System.Drawing.Font("Tahoma", 10.66667F);
      this.ruleSelector.IdentifyYourself = false;
      this.ruleSelector.Location = new System.Drawing.Point(17, 23);
      this.ruleSelector.Name = "ruleSelector";
      this.ruleSelector.Rules = ((System.Collections.Generic.List<ZenlaDex.Pacs.Data.WorklistPriorityGroupingRule>)(resources.GetObject("ruleSelector.Rules")));
      this.ruleSelector.SelectedRules = ((System.Collections.Generic.List<ZenlaDex.Pacs.Data.WorklistPriorityGroupingRule>)(resources.GetObject("ruleSelector.SelectedRules")));
      this.ruleSelector.MultiSelect = false;
      this.ruleSelector.HideSelection = false;
      this.ruleSelector.Size = new System.Drawing.Size(151, 178);
      this.ruleSelector.TabIndex = 0;
      // 
      // cmdImport
      // 
      this.cmdImport.Location = new System.Drawing.Point(27, 422);
      this.cmdImport.Name = "cmdImport";
      this.cmdImport.Size = new System.Drawing.Size(75, 23);
      this.cmdImport.TabIndex = 2;
      this.cmdImport.Text = "import";
      this.cmdImport.UseVisualStyleBackColor = true;
      // 
      // cmdExport
      // 
      this.cmdExport.Location = new System.Drawing.Point(108, 422);
      this.cmdExport.Name = "cmdExport";
      this.cmdExport.Size = new System.Drawing.Size(75, 23);
      this.cmdExport.TabIndex = 3;
      this.cmdExport.Text = "export";
      this.cmdExport.UseVisualStyleBackColor = true;
      // 
      // PriorityGroupingRulesEditorView
      // 
      this.Controls.Add(this.cmdExport);
      this.Controls.Add(this.cmdImport);
      this.Controls.Add(this.splitContainer);
      this.Controls.Add(this.cmdSave);
      this.Controls.Add(this.cmdDelete);
      this.Controls.Add(this.cmdClose);
      this.Controls.Add(this.cmdNew);
      this.Name = "PriorityGroupingRulesEditorView";
      this.Size = new System.Drawing.Size(529, 520);
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel1.PerformLayout();
      this.splitContainer.ResumeLayout(false);
      this.ResumeLayout(false);
      
    }
    
    /// <summary>
    /// Setting null loads the list from the model. A non-null list is kept by reference, so later
    /// saves, inserts and deletes change the caller's list too. ignoreChanges keeps the refill of
    /// the selector from prompting.
    /// </summary>
    public List<WorklistPriorityGroupingRule> Rules {
      get {
        return this.rules;
      }
      set {
        this.ignoreChanges = true;

        if (value == null) {
          this.rules = PriorityGroupingRulesModel.Instance.Rules;
        }
        else {
          this.rules = value;
        }
        this.ruleSelector.Rules = this.rules;
        this.ignoreChanges = false;
      }
    }
    
    /// <summary>
    /// Sets the buttons from the current Dirty state before the base initialisation runs.
    /// </summary>
    public override bool Initialize() {
      this.UpdateButtonStates();
      return base.Initialize();
    }
    
    /// <summary>
    /// Write-only. Through EditCurrentRule it also resets saveState to Update, so the next Save
    /// updates this rule even if a new rule was being inserted.
    /// </summary>
    public WorklistPriorityGroupingRule Rule {
      set {
        // The selection is set from code, so ignoreChanges keeps ruleSelector_ItemStateChanged
        // from prompting; the editor is given the rule here, as a click on it does.
        this.ignoreChanges = true;
        List<WorklistPriorityGroupingRule> list = new List<WorklistPriorityGroupingRule>(
          new WorklistPriorityGroupingRule[] {
                value});
        this.ruleSelector.SelectedRules = list;
        this.currentRule = value; 
        this.EditCurrentRule();
        this.ignoreChanges = false;
      }
    }
    
    /// <summary>
    /// Update and Insert first validate the editor; a rule that fails validation returns false with
    /// no dialog from here. Delete asks for confirmation, and a No leaves saveState at Delete for
    /// the caller to restore. Only after success are the selection, the selector's list and the
    /// buttons refreshed (under ignoreChanges), and then the model reloads.
    /// </summary>
    public bool SaveRule() {
      bool saveSuccessful = false;
      switch (this.saveState) {
        case SaveStates.Update:
          if (this.ruleEditor.ValidateRule()) {
            // The saved object is a clone of the editor's rule, so after the save currentRule
            // matches the editor's data and Dirty turns false, while the editor keeps its own
            // instance.
            this.currentRule = this.ruleEditor.Rule.Clone() as WorklistPriorityGroupingRule;
            saveSuccessful = this.UpdateCurrentRule();
            if (!saveSuccessful) {
              GenericDialog.Show(this, LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_RULE_SAVE_FAILED"), LanguageResources.LR.GetString("LR_FAILED"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, true);
            }
          }
          break;
        case SaveStates.Insert:
          if (this.ruleEditor.ValidateRule()) {
            this.currentRule = this.ruleEditor.Rule.Clone() as WorklistPriorityGroupingRule;
            // currentRule is passed by ref, so the model may replace it with another instance;
            // UpdateAllRules and SelectRule then work with the returned rule.
            saveSuccessful = this.InsertCurrentRule();
            if (!saveSuccessful) {
              GenericDialog.Show(this, LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_RULE_SAVE_FAILED"), LanguageResources.LR.GetString("LR_FAILED"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, true);
            }
            else {
              // Only a successful insert switches to Update, so the next save of the same rule
              // updates it rather than inserting it again; after a failure the state stays Insert
              // and a retry inserts again.
              this.saveState = SaveStates.Update;
            }
          }
          break;
        case SaveStates.Delete:
          GenericDialog.GenericDialogResult answer = GenericDialog.Show(this, LanguageResources.LR.GetString("LR_ARE_YOU_SURE"), LanguageResources.LR.GetString("LR_ARE_YOU_SURE"), GenericDialog.GenericDialogButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, true);
          if (answer == GenericDialog.GenericDialogResult.Yes) {
            saveSuccessful = this.DeleteCurrentRule();
            if (saveSuccessful) {
              // A null currentRule makes SelectRule below clear the selection rather than reselect
              // the deleted rule.
              currentRule = null;
            }
            else {
              GenericDialog.Show(this, LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_RULE_DELETE_FAILED"), LanguageResources.LR.GetString("LR_FAILED"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, true);
              // After a failed delete the state goes to Update, so cmdDelete_Click sees it is no
              // longer Delete and leaves it as Update.
              this.saveState = SaveStates.Update;
            }
          }
          break;
      }
      if (saveSuccessful) {
        this.ignoreChanges = true;
        this.SelectRule(currentRule);
        this.ruleSelector.Rules = rules;
        this.UpdateButtonStates();
        this.ignoreChanges = false;
        // Runs after the local list and the selector have been updated, so the model picks up the
        // stored change.
        PriorityGroupingRulesModel.Instance.ReloadRules();
      }
      return saveSuccessful;
    }
    
    /// <summary>
    /// Reading this has a side effect: it locks the selector whenever the editor differs from
    /// currentRule. Because UpdateButtonStates and the selection handler both read it, every button
    /// refresh also updates that lock.
    /// </summary>
    public bool Dirty {
      get {
        if ((this.ruleEditor == null || this.currentRule == null)) {
          return false;
        }
        else {
          // This writes to the stored rule itself: a null description is replaced with an empty
          // one before the data comparison.
          if ((this.currentRule.Description == null)) {
            this.currentRule.Description = "";
          }
          bool retval = !this.currentRule.DataEquals(this.ruleEditor.Rule);
          this.ruleSelector.Locked = retval;
          return retval;
        }
      }
    }
    
    /// <summary>
    /// Setting this also lays the view out again, because Delete moves into Close's right-edge slot
    /// when Close is hidden.
    /// </summary>
    public bool ShowCloseButton {
      get {
        return this.showCloseButton;
      }
      set {
        this.showCloseButton = value;
        this.SetCloseButtonState();
        this.ResizeView();
      }
    }
    
    private void SetupEventHandlers() {
        this.Layout += new System.Windows.Forms.LayoutEventHandler(this.PriorityGroupingRuleEditorContainer_Layout);
        this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
        this.cmdNew.Click += new System.EventHandler(this.cmdNew_Click);
        this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
        this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
        this.cmdImport.Click += new System.EventHandler(this.cmdImport_Click);
        this.cmdExport.Click += new System.EventHandler(this.cmdExport_Click);
        this.ruleSelector.ItemStateChanged += new System.EventHandler(this.ruleSelector_ItemStateChanged);
      this.ruleEditor.RuleChanged += new System.EventHandler(this.ruleEditor_RuleChanged);
      this.splitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
    }
    
    /// <summary>
    /// The 100-pixel splitter distance replaces the designer's 186 and is applied before any
    /// splitter handler is wired.
    /// </summary>
    private void SetupColorsAndSizes() {
        // Form: set backcolor and minimum size
        this.MinimumSize = new Size(800, 400);
      this.BackColor = GuiColors.PopupDialogBackColor;
      this.Font = GuiFonts.NormalRegular(this);

      splitContainer.SplitterDistance = 100;
      splitContainer.SplitterWidth = 10;
        // Labels: forecolor
        //
      lblRules.BackColor = Color.Transparent;
        this.lblRules.ForeColor = GuiColors.LabelForeColor;
      this.lblRules.AutoSize = true;
      
        // Buttons: set forecolor, backcolor and size
      this.cmdImport.BackColor = GuiColors.ButtonBackColor;
      this.cmdImport.ForeColor = GuiColors.ButtonForeColor;
      GuiUtilities.SizeButton(this, cmdImport);
      this.cmdExport.BackColor = GuiColors.ButtonBackColor;
      this.cmdExport.ForeColor = GuiColors.ButtonForeColor;
      GuiUtilities.SizeButton(this, cmdExport);
      this.cmdNew.BackColor = GuiColors.ButtonBackColor;
      this.cmdNew.ForeColor = GuiColors.ButtonForeColor;
      GuiUtilities.SizeButton(this, cmdNew);
      this.cmdClose.BackColor = GuiColors.ButtonBackColor;
      this.cmdClose.ForeColor = GuiColors.ButtonForeColor;
      GuiUtilities.SizeButton(this, cmdClose);
      // cmdNew gets the same colours and size a second time.
      this.cmdNew.BackColor = GuiColors.ButtonBackColor;
      this.cmdNew.ForeColor = GuiColors.ButtonForeColor;
      GuiUtilities.SizeButton(this, cmdNew);
      this.cmdDelete.BackColor = GuiColors.ButtonBackColor;
      this.cmdDelete.ForeColor = GuiColors.ButtonForeColor;
      GuiUtilities.SizeButton(this, cmdDelete);
      this.cmdSave.BackColor = GuiColors.ButtonBackColor;
      this.cmdSave.ForeColor = GuiColors.ButtonForeColor;
      GuiUtilities.SizeButton(this, cmdSave);
        // Applies the default of false, so Close stays hidden until ShowCloseButton is set.
        this.SetCloseButtonState();
    }
    
    private void SetupLRStrings() {
      this.Text = LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_RULE_EDITOR");
      this.lblRules.Text = LanguageResources.LR.GetString("LR_RULES");
      this.cmdImport.Text = LanguageResources.LR.GetString("LR_IMPORT");
      this.cmdExport.Text = LanguageResources.LR.GetString("LR_EXPORT");
      this.cmdClose.Text = LanguageResources.LR.GetString("LR_CLOSE");
      this.cmdNew.Text = LanguageResources.LR.GetString("LR_NEW");
      this.cmdDelete.Text = LanguageResources.LR.GetString("LR_DELETE");
      this.cmdSave.Text = LanguageResources.LR.GetString("LR_SAVE");
    }
    
    private void SetCloseButtonState() {
      this.cmdClose.Visible = this.showCloseButton;
    }
    
    /// <summary>
    /// Everything is placed from ClientSize with 10-pixel margins. For example, with an 800x400
    /// client and 75x23 buttons: split width 780, button row top 400-23-10=367, Close left 715,
    /// Delete 630 (715 if Close is hidden), Save 545, New 460, and split height 367-10-10=347.
    /// </summary>
    private void ResizeView() {
      this.splitContainer.Top = 10;
      this.splitContainer.Left = 10;

      // Changing the width can raise SplitterMoved, and its handler would call this method again.
      this.ignoreEvent = true;
      this.splitContainer.Width = this.ClientSize.Width - this.splitContainer.Left - 10;
      this.ignoreEvent = false;


      // Labels
      this.lblRules.Top = 0;
      this.lblRules.Left = 0;

      // List
      this.ruleSelector.Top = this.lblRules.Bottom;
      this.ruleSelector.Left = this.lblRules.Left;
      this.ruleSelector.Width = this.splitContainer.Panel1.ClientSize.Width ;
      this.ruleSelector.Height = this.splitContainer.Panel1.ClientSize.Height;  

      // Import and export buttons
      this.cmdImport.Top = this.ClientSize.Height - this.cmdClose.Height - 10;
      this.cmdImport.Left = this.splitContainer.Left;

      this.cmdExport.Top = cmdImport.Top;
      // Aligns Export's right edge with the selector's right edge unless that overlaps Import. For
      // example, a selector 90 wide gives 10+90-75=25, which is less than Import.Right+10=95, so
      // Export goes to 95.
      int minExportButtonLeft = this.splitContainer.Left + this.ruleSelector.Width - this.cmdExport.Width;
      if (minExportButtonLeft < cmdImport.Right + 10) {
        this.cmdExport.Left = cmdImport.Right + 10;
      }
      else {
        this.cmdExport.Left = minExportButtonLeft;
      }
            
      // Editor
      this.ruleEditor.Top = 0;
      this.ruleEditor.Left = 0;
      this.ruleEditor.Width = this.splitContainer.Panel2.ClientSize.Width;
      this.ruleEditor.Height = this.splitContainer.Panel2.ClientSize.Height;

      // Right side buttons, working backwards from right to left. 
      this.cmdClose.Top = cmdImport.Top;
      this.cmdClose.Left = this.ClientSize.Width - this.cmdClose.Width - 10;
      
      this.cmdDelete.Top = this.cmdClose.Top;
      // With Close hidden, Delete takes the right-most slot and the buttons to its left shift with
      // it.
      if (this.cmdClose.Visible) {
        this.cmdDelete.Left = this.cmdClose.Left - this.cmdDelete.Width - 10;
      }
      else {
        this.cmdDelete.Left = this.ClientSize.Width - this.cmdDelete.Width - 10;
      }

      this.cmdSave.Top = this.cmdClose.Top;
      this.cmdSave.Left = this.cmdDelete.Left - this.cmdSave.Width - 10;
      
      this.cmdNew.Top = this.cmdClose.Top;
      this.cmdNew.Left = this.cmdSave.Left - this.cmdNew.Width - 10;

      // Set last, because it depends on the button row's position; the split container stretches
      // down to 10 pixels above the buttons.
      this.splitContainer.Height = this.cmdNew.Top - this.splitContainer.Top - 10;

    }

    /// <summary>
    /// Loads the first selected rule. With an empty selection, currentRule and the editor stay as
    /// they were. Cancel also uses this to discard edits by reloading the stored rule.
    /// </summary>
    private void PopulateRule() {
      if (this.ruleSelector.SelectedRules.Count > 0) {
        this.currentRule = this.ruleSelector.SelectedRules[0];
        this.EditCurrentRule();
      }
    }

    private void EditCurrentRule() {
      // The user wants to edit a rule
      if (this.currentRule != null) {
        this.cmdDelete.Enabled = this.currentRule.RuleRef >= 0;

        this.saveState = SaveStates.Update;
        // The editor gets a clone, so edits never touch currentRule, which stays the baseline that
        // Dirty compares against.
        this.ruleEditor.SetRule((WorklistPriorityGroupingRule) this.currentRule.Clone(), true);
        this.UpdateButtonStates();
      }
    }

    /// <summary>
    /// For null, this only clears the selection and leaves currentRule and the editor unchanged.
    /// Otherwise PopulateRule reloads from the selector's first selected rule, which also resets
    /// saveState to Update.
    /// </summary>
    private void SelectRule(WorklistPriorityGroupingRule rule) {
      if(rule == null) {
        this.ruleSelector.SelectedRules = new List<WorklistPriorityGroupingRule>();
      }
      else {
        List<WorklistPriorityGroupingRule> ruleToSelect = new List<WorklistPriorityGroupingRule>(
          new WorklistPriorityGroupingRule[] {rule});
        this.ruleSelector.SelectedRules = ruleToSelect;
        this.currentRule = rule;
        this.ruleEditor.SetRule((WorklistPriorityGroupingRule) rule.Clone(), false);     
        this.PopulateRule();
      }
    }

    /// <summary>
    /// Matches on RuleRef and skips null entries. A match is removed, the new rule is appended and
    /// the list is sorted, and then the loop stops at once because the list has changed. For
    /// example, with RuleRefs 1, 2 and 3, saving RuleRef 2 replaces it and sorts the list; RuleRef
    /// 7 is simply appended at the end without sorting.
    /// </summary>
    private void UpdateAllRules(WorklistPriorityGroupingRule updateRule) {
      bool insert = true;
      for (int i = 0; i < this.rules.Count; i++ ) {
        WorklistPriorityGroupingRule checkRule = rules[i];
        if (checkRule == null) continue;
        if (checkRule.RuleRef.Equals(updateRule.RuleRef)) {
          this.rules.Remove(checkRule);
          this.rules.Add(updateRule);
          this.rules.Sort();
          insert = false;
          break;
        }
      }

      if (insert) {
        this.rules.Add(updateRule);
      }
    }

    /// <summary>
    /// While dirty, only Save and Cancel (the Delete button with its Tag set to Cancel) are usable.
    /// When clean, Save is disabled and the button turns back into Delete. PerformLayout raises
    /// Layout, so ResizeView places the buttons again.
    /// </summary>
    private void UpdateButtonStates() {
      if (this.Dirty) {
        this.cmdExport.Enabled = false;
        this.cmdImport.Enabled = false;
        this.cmdSave.Enabled = true;
        this.cmdNew.Enabled = false;
        this.cmdDelete.Text = LanguageResources.LR.GetString("LR_CANCEL");
        this.cmdDelete.Enabled = true;
        this.cmdDelete.Tag = DeleteButtonStates.Cancel;
      }
      else {
        this.cmdExport.Enabled = true;
        this.cmdImport.Enabled = true;
        this.cmdSave.Enabled = false;
        this.cmdNew.Enabled = true;
        this.cmdDelete.Text = LanguageResources.LR.GetString("LR_DELETE");
        this.cmdDelete.Enabled = true;
        this.cmdDelete.Tag = DeleteButtonStates.Delete;
      }

      this.PerformLayout();
    }
    
    /// <summary>
    /// The model object gets a fresh RuleUid plus default colours and is marked modified; the
    /// editor receives a clone, and saveState becomes Insert, so the next Save inserts it.
    /// </summary>
    private void CreateNewRule() {
      this.currentRule = new WorklistPriorityGroupingRule();
      this.currentRule.Modified = true;
      this.currentRule.BackColor = Color.Black.ToArgb();
      this.currentRule.ForeColor = Color.White.ToArgb();
      this.currentRule.RuleUid = Guid.NewGuid().ToString();
      this.ruleEditor.NewRule(this.currentRule.Clone() as WorklistPriorityGroupingRule);
      this.saveState = SaveStates.Insert;
      this.UpdateButtonStates();
    }
    
    private bool UpdateCurrentRule() {
      bool retval = PriorityGroupingRulesModel.Instance.UpdateRule(currentRule);
      if (retval) {
        UpdateAllRules(currentRule);
      }
      return retval;
    }
    
    private bool InsertCurrentRule() {
      if (this.currentRule != null) {
        // Keeps the RuleUid set by CreateNewRule and generates one only when it is missing.
        currentRule.RuleUid = currentRule.RuleUid ?? Guid.NewGuid().ToString();
      }
      bool retval = PriorityGroupingRulesModel.Instance.InsertRule(ref currentRule);
      if (retval) {
        UpdateAllRules(currentRule);
      }
      return retval;
    }
    
    /// <summary>
    /// Only after the model deletes the rule is it removed from the local list, so a failed delete
    /// leaves the list as it was.
    /// </summary>
    private bool DeleteCurrentRule() {
      bool retval = PriorityGroupingRulesModel.Instance.DeleteRule(currentRule);
      if (retval) {
        rules.Remove(currentRule);
      }
      return retval;
    }
        
    /// <summary>
    /// Nothing happens when the selection dialog is cancelled or returns no rules. Otherwise the
    /// finally block shows a result in every case, so cancelling the file dialog also shows the
    /// failure message, because retval stays false.
    /// </summary>
    private void ExportRules() {
      List<WorklistPriorityGroupingRule> exportRules = this.SelectExportRules();
      if (exportRules.Count > 0) {
        bool retval = false;
        try {
          SaveFileDialog saveFileDialog = new SaveFileDialog();
          saveFileDialog.DefaultExt = ".xml";
          saveFileDialog.Title = LanguageResources.LR.GetString("LR_EXPORT");
          saveFileDialog.Filter = LanguageResources.LR.GetString("LR_XML_FILES_FILTER"); 
          saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
          saveFileDialog.FileName = LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_RULES") + ".xml";
          if (saveFileDialog.ShowDialog(this) == DialogResult.OK) {
            retval = PriorityGroupingRulesModel.Instance.ExportRulesXmlToFile(exportRules, saveFileDialog.FileName);
          }
        }
        catch (Exception e) {
          ExceptionLogger.LogException(e, "ExportRules(): could not export priority grouping rules", true, true);
        }
        finally {
          if (retval) {
            GenericDialog.Show(this, LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_EXPORT_SUCCESSFUL"), LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_RULES"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Information, true);
          }
          else {
            GenericDialog.Show(this, LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_EXPORT_FAILED"), LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_RULES"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, true);
          }
        }
      }
    }
    
    /// <summary>
    /// Opens a multi-select dialog over the local list; when it is not confirmed with OK, this
    /// returns an empty list.
    /// </summary>
    private List<WorklistPriorityGroupingRule> SelectExportRules() {
      List<WorklistPriorityGroupingRule> retval = new List<WorklistPriorityGroupingRule>();
     
      PriorityGroupingRulesSelectorView exportSelectorView = new PriorityGroupingRulesSelectorView();
      exportSelectorView.MultiSelect = true;
      exportSelectorView.ListType = PriorityGroupingRulesSelectorView.ListTypes.AllRules;
      exportSelectorView.Rules = this.rules;
      
      DialogResult result = exportSelectorView.ShowDialog(this);
      if (result == DialogResult.OK) {
        retval = exportSelectorView.SelectedRules;
      }

      return retval;
    }
    
    /// <summary>
    /// showResult becomes true only when an import ran or threw. A cancelled file dialog, or a No
    /// to the overwrite question, ends without any message.
    /// </summary>
    private void ImportRules() {
      bool retval = false;
      bool showResult = false;
      try {
        OpenFileDialog openFileDialog = new OpenFileDialog();
        openFileDialog.RestoreDirectory = true;
        openFileDialog.Title = LanguageResources.LR.GetString("LR_IMPORT");
        openFileDialog.DefaultExt = ".xml";
        openFileDialog.Filter = LanguageResources.LR.GetString("LR_XML_FILES_FILTER");
        openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        openFileDialog.FileName = LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_RULES") + ".xml";
        if (openFileDialog.ShowDialog(this) == DialogResult.OK) {
          List<WorklistPriorityGroupingRule> importRules = PriorityGroupingRulesModel.Instance.GetRulesXmlFromFile(openFileDialog.FileName);
          // If imported rules share names with existing ones, the user must confirm before the
          // existing rules are updated.
          if (PriorityGroupingRulesModel.Instance.DuplicateNameExists(importRules)) {
            GenericDialog.GenericDialogResult answer = GenericDialog.Show(this, LanguageResources.LR.GetString("LR_UPDATE_EXISTING_RULES"), LanguageResources.LR.GetString("LR_ARE_YOU_SURE"), GenericDialog.GenericDialogButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, true);
            if (answer == GenericDialog.GenericDialogResult.Yes) {
              retval = this.HandleImport(importRules);
              showResult = true;
            }
          }
          else {
            retval = this.HandleImport(importRules);
            showResult = true;
          }
        }
      }
      catch (Exception e) {
        retval = false;
        showResult = true;
        ExceptionLogger.LogException(e, "ImportRules(): could not import rules", true, true);
      }
      finally {
        if (showResult) {
          if (retval) {
            GenericDialog.Show(this, LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_IMPORT_SUCCESSFUL"), LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_RULES"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Information, true);
            // After a successful import, the first rule of the refreshed list is loaded into the
            // editor.
            if (ruleSelector.Rules.Count > 0) {
              SelectRule(ruleSelector.Rules[0]);
            }
          }
          else {
            GenericDialog.Show(this, LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_IMPORT_FAILED"), LanguageResources.LR.GetString("LR_PRIORITY_GROUPING_RULES"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, true);
          }
        }
      }
    }
    
    /// <summary>
    /// The model reloads whether or not the import succeeded. Rules = null then refills the local
    /// list and the selector from the model without prompting.
    /// </summary>
    private bool HandleImport(List<WorklistPriorityGroupingRule> importRules ) {
      bool retval = PriorityGroupingRulesModel.Instance.ImportRules(importRules);
      PriorityGroupingRulesModel.Instance.ReloadRules();

      this.Rules = null;

      return retval;
    }
    
    private void PriorityGroupingRuleEditorContainer_Layout(object sender, LayoutEventArgs e) {
      ResizeView();
    }
    
    private void cmdClose_Click(object sender, EventArgs e) {
      // Same as Cancel, we don't save any changes, just close
      if (this.CloseClick != null) {
        this.CloseClick(this, e);
      }
    }
    
    /// <summary>
    /// A missing or unexpected Tag counts as Delete.
    /// </summary>
    private void cmdDelete_Click(object sender, EventArgs e) {
      // Are we deleting or cancelling ?
      DeleteButtonStates deleteButtonState = DeleteButtonStates.Delete;
      if ((this.cmdDelete.Tag != null) && (cmdDelete.Tag is DeleteButtonStates)) {
        deleteButtonState = (DeleteButtonStates) cmdDelete.Tag;
      }

      switch (deleteButtonState) {
        case DeleteButtonStates.Delete:
          // The user wants to delete a rule
          SaveStates previousState = saveState;
          saveState = SaveStates.Delete;
          bool deleted = SaveRule();
          // A declined delete leaves the next Save to update or insert the rule as before.
          if (saveState == SaveStates.Delete) {
            saveState = previousState;
          }
          // After a delete, the first remaining rule is shown. If none is left, a new rule is
          // started, so the editor does not keep showing the deleted one.
          if (deleted && ruleSelector.Rules.Count > 0) {
            SelectRule(ruleSelector.Rules[0]);
          }
          else if (deleted) {
            this.CreateNewRule();
          }

          break;
        case DeleteButtonStates.Cancel:
          GenericDialog.GenericDialogResult answer = GenericDialog.Show(this, LanguageResources.LR.GetString("LR_ARE_YOU_SURE"), LanguageResources.LR.GetString("LR_ARE_YOU_SURE"), GenericDialog.GenericDialogButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, true);
          if (answer == GenericDialog.GenericDialogResult.Yes) {
            // Reloads the stored selected rule into the editor, discarding the edits.
            this.PopulateRule();
          }
          break;
      }
    }
    
    private void cmdNew_Click(object sender, EventArgs e) {
      this.CreateNewRule();
    }
    
    private void cmdSave_Click(object sender, EventArgs e) {
      this.SaveRule();
    }
    
    private void cmdExport_Click(object sender, EventArgs e) {
      this.ExportRules();
    }
    
    private void cmdImport_Click(object sender, EventArgs e) {
      this.ImportRules();
    }
    
    private void ruleEditor_RuleChanged(object sender, EventArgs e) {
      this.UpdateButtonStates();
    }
    
    private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e) {
      if (ignoreEvent) return;
      this.ResizeView();
    }
    
    /// <summary>
    /// Prompts only when there are unsaved edits and the change came from the user. Yes saves and
    /// then loads the newly selected rule, No discards the edits and loads it, and Cancel reverts
    /// the selector to its previous selection.
    /// </summary>
    private void ruleSelector_ItemStateChanged(object sender, EventArgs e) {
      if (this.Dirty && !this.ignoreChanges) {
        GenericDialog.GenericDialogResult answer = GenericDialog.Show(this, LanguageResources.LR.GetString("LR_DO_YOU_WANT_TO_SAVE_THE_CHANGES"), LanguageResources.LR.GetString("LR_CHANGES_NOT_SAVED"), GenericDialog.GenericDialogButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, true);
        if (answer == GenericDialog.GenericDialogResult.Yes) {
          this.SaveRule();
          this.PopulateRule();
        }
        else if (answer == GenericDialog.GenericDialogResult.No) {
          this.PopulateRule();
        }
        else if (answer == GenericDialog.GenericDialogResult.Cancel) {
          ruleSelector.CancelSelection();
        }
      }
      else {
        this.PopulateRule();
      }
    }
  }
}

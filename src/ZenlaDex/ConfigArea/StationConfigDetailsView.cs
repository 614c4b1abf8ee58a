/*
 * Shows a station's configuration in two collapsible panels, a general area and an image area,
 * whose views share one StationConfigDetailsModel. Initialize builds both panels and their area
 * views, and most other members need it to have run first. DisplayStation reloads the model and
 * pushes its values into every bound control. Editing, validation and error reset are delegated to
 * both area views. A panel change can be vetoed by subscribers through LeavingXPander, which is
 * raised from the list's resize check. ShutDown unhooks that check, shuts down the area views and
 * disposes the panels.
 */
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.User.Data;
using log4net;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{
  public class StationConfigDetailsView : BaseComponentView
  {
    private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.StationConfigDetailsView");
    private XPanderList xPanderList;
    private XPander generalXPander;
    private XPander displayXPander;
    private StationConfigGeneralAreaView stationConfigGeneralAreaView;
    private StationConfigDisplayAreaView stationConfigDisplayAreaView;
    private System.Windows.Forms.Label stationNameLabel;
    private readonly IContainer components;
    private System.Windows.Forms.Label stationModifiedLabel;
    /// <summary>
    /// Set only by the model constructor; the parameterless one leaves it null. Initialize passes
    /// it to both area views.
    /// </summary>
    private readonly StationConfigDetailsModel stationConfigDetailsModel;
    private NodeItemArgs.ENodeItemType nodeItemType;
    private bool standalone;

    public event CancelEventHandler LeavingXPander;

    public event EventHandler OnViewLogFiles;

    public NodeItemArgs.ENodeItemType NodeItemType
    {
      get
      {
        return this.nodeItemType;
      }
      set
      {
        this.nodeItemType = value;
        // The value is forwarded to the general area view, which exists only after Initialize, so
        // setting this earlier dereferences null.
        this.stationConfigGeneralAreaView.NodeItemType = this.nodeItemType;
      }
    }

    public bool Standalone
    {
      get
      {
        return this.standalone;
      }
      set
      {
        // Read only in Initialize, so it must be set before Initialize to hide the header labels.
        this.standalone = value;
      }
    }

    public StationConfigDetailsView()
    {
      this.InitializeComponent();
    }

    public StationConfigDetailsView(StationConfigDetailsModel stationConfigDetailsModel)
    {
      this.InitializeComponent();
      this.Dock = DockStyle.Fill;
      this.stationConfigDetailsModel = stationConfigDetailsModel;
    }

    public override bool Initialize()
    {
      // When the base fails, no panels or area views are built, and the methods that use them must
      // not be called.
      if (!base.Initialize())
      {
        StationConfigDetailsView.log.Error("Initialize: call to base.Initialize() failed");
        return false;
      }
      this.stationNameLabel.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
      this.stationNameLabel.Font = GuiFonts.NormalBold(this);
      this.stationNameLabel.BackColor = GuiColors.ConfigAreaBackground;
      this.stationNameLabel.AutoSize = true;
      this.stationModifiedLabel.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
      this.stationModifiedLabel.Font = GuiFonts.NormalBold(this);
      this.stationModifiedLabel.BackColor = GuiColors.ConfigAreaBackground;
      // && binds tighter than ||, so the labels are hidden when the user may configure users but
      // not clients, or in standalone mode regardless of rights. OnLayout then moves the panel
      // list up to y = 8.
      if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.ALLOW_USER_CONFIG") && !LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.CLIENTS") || this.standalone)
      {
        this.stationNameLabel.Visible = false;
        this.stationModifiedLabel.Visible = false;
      }
      // Layouting is suspended while both panels are added, and drag-and-drop reordering of the
      // panels is switched off.
      this.xPanderList.SuspendXPanderLayouting();
      this.generalXPander = new XPander()
      {
        Name = "General",
        Caption = LR.GetString("LR_GENERAL")
      };
      this.xPanderList.AddXPander(this.generalXPander);
      this.displayXPander = new XPander()
      {
        Name = "Display",
        Caption = LR.GetString("LR_IMAGE_AREA")
      };
      this.xPanderList.AddXPander(this.displayXPander);
      this.xPanderList.EnableDragDropBehaviour = false;
      this.xPanderList.ResumeXPanderLayouting();
      // The general panel opens maximised, so by default GetActiveXPanderTabName reports it.
      this.generalXPander.Maximize();
      this.stationConfigGeneralAreaView = new StationConfigGeneralAreaView(this.stationConfigDetailsModel);
      this.stationConfigGeneralAreaView.OnViewLogFiles += new EventHandler(this.stationConfigGeneralAreaView_OnViewLogFiles);
      this.stationConfigGeneralAreaView.Initialize();
      this.generalXPander.ChildControl = this.stationConfigGeneralAreaView;
      this.stationConfigDisplayAreaView = new StationConfigDisplayAreaView(this.stationConfigDetailsModel);
      this.stationConfigDisplayAreaView.Initialize();
      this.displayXPander.ChildControl = this.stationConfigDisplayAreaView;
      // Hooked last, so whatever the list raises while the general panel is maximised above
      // reaches no handler.
      this.xPanderList.CheckResizeAllowed += new CheckResizeAllowedEventHandler(this.xPanderList_CheckResizeAllowed);
      return true;
    }

    private void stationConfigGeneralAreaView_OnViewLogFiles(object sender, EventArgs e)
    {
      if (this.OnViewLogFiles == null)
        return;
      // Forwarded with this view as sender and null event data.
      this.OnViewLogFiles(this, null);
    }

    public override void ShutDown()
    {
      try
      {
        // Once xPanderList is nulled below, OnLayout returns early, so layout after shutdown does
        // nothing.
        if (this.xPanderList != null)
          this.xPanderList.CheckResizeAllowed -= new CheckResizeAllowedEventHandler(this.xPanderList_CheckResizeAllowed);
        if (this.stationConfigGeneralAreaView != null)
          this.stationConfigGeneralAreaView.ShutDown();
        if (this.stationConfigDisplayAreaView != null)
          this.stationConfigDisplayAreaView.ShutDown();
        if (this.generalXPander != null)
        {
          this.generalXPander.Dispose();
          this.generalXPander = null;
        }
        if (this.displayXPander != null)
        {
          this.displayXPander.Dispose();
          this.displayXPander = null;
        }
        this.stationConfigGeneralAreaView = null;
        this.stationConfigDisplayAreaView = null;
        this.xPanderList = null;
        base.ShutDown();
      }
      catch (Exception ex)
      {
        ConfigAreaHelper.HandleShutDownException(ex);
      }
    }

    public void GetActiveXPanderTabName(out string xPanderName, out string tabName)
    {
      // Returns the first maximised panel whose child is a tab view. A maximised panel with
      // another kind of child is skipped, and the search goes on.
      foreach (XPander xPander in this.xPanderList.XPanders)
      {
        if (xPander.IsMaximised)
        {
          xPanderName = xPander.Name;
          if (xPander.ChildControl is BaseConfigDetailsTabView)
          {
            BaseConfigDetailsTabView childControl = (BaseConfigDetailsTabView) xPander.ChildControl;
            tabName = childControl.CurrentTabPageName;
            return;
          }
        }
      }
      // Empty strings, not null, are returned when nothing matches. ReloadTab's null check
      // therefore passes, and its SelectXPanderTab call then matches neither "General" nor
      // "Display".
      xPanderName = "";
      tabName = "";
    }

    public void SelectXPanderTab(string xPanderName, string tabPageName)
    {
      foreach (XPander xPander in this.xPanderList.XPanders)
      {
        // The name comparison is ordinal and case-sensitive.
        if (xPander.Name == xPanderName)
        {
          if (!xPander.IsMaximised)
            xPander.Maximize();
          if (xPander.ChildControl is BaseConfigDetailsTabView)
            ((BaseConfigDetailsTabView) xPander.ChildControl).SelectTab(tabPageName);
          // Stops at the first panel with the name, even when its child is not a tab view.
          return;
        }
      }
    }

    public void UpdateStationLabel(string stationName)
    {
      this.stationNameLabel.Text = stationName;
    }

    public void ReloadTab()
    {
      string xPanderName;
      string tabName;
      // Re-selects the panel and tab that are already active, so the tab view runs its SelectTab
      // logic again.
      this.GetActiveXPanderTabName(out xPanderName, out tabName);
      if (tabName == null || xPanderName == null)
        return;
      this.SelectXPanderTab(xPanderName, tabName);
    }

    public void UpdateStationLabelModified(bool modifiedFlag)
    {
      // When the station is not modified, the label is blanked rather than hidden.
      this.stationModifiedLabel.Text = modifiedFlag ? LR.GetString("LR_MODIFIED") : "";
    }

    public bool DisplayStation(string nodeID)
    {
      // Reloads the model that both area views were built with and shows its values in their bound controls (the
      // controls' change handlers mark it modified meanwhile: it is as loaded).
      BaseConfigDetailsPageView.ReadingValues = true;
      try
      {
        // LoadItem's result is passed through, but the values are read into the controls even when
        // it returns false. The finally block clears ReadingValues even if loading or a binding
        // throws.
        bool loaded = this.stationConfigDetailsModel.LoadItem();
        StationConfigDetailsView.ReadValues(this);
        this.stationConfigDetailsModel.IsModified = false;
        return loaded;
      }
      finally
      {
        BaseConfigDetailsPageView.ReadingValues = false;
      }
    }

    /// <summary>
    /// Walks depth-first. Binding.ReadValue copies each data source value into its control
    /// property.
    /// </summary>
    private static void ReadValues(Control control)
    {
      foreach (Binding binding in control.DataBindings)
        binding.ReadValue();
      foreach (Control child in control.Controls)
        StationConfigDetailsView.ReadValues(child);
      // A tab view's pages of another kind of node are out of its tab control here (the tabs are toggled after the load):
      // they are read as well, or they keep the values last read into them, which the next save pulls into the model.
      if (control is BaseConfigDetailsTabView)
      {
        foreach (Control page in ((BaseConfigDetailsTabView) control).AllTabPages)
        {
          // Only detached pages are read here; attached pages were already reached through
          // Controls, so no page is read twice.
          if (page.Parent == null)
            StationConfigDetailsView.ReadValues(page);
        }
      }
    }

    public void EndCurrentEdit()
    {
      // Both area views must exist, so this needs Initialize first. The same holds for the
      // validation and tab methods below.
      this.stationConfigGeneralAreaView.EndCurrentEdit();
      this.stationConfigDisplayAreaView.EndCurrentEdit();
    }

    public void ResetErrorProviders()
    {
      this.stationConfigGeneralAreaView.ResetErrorProviders();
      this.stationConfigDisplayAreaView.ResetErrorProviders();
    }

    public void SelectInvalidTab()
    {
      // Only one area is selected: the general area is preferred, and the image area is checked
      // only when the general one is hidden or valid.
      if (this.stationConfigGeneralAreaView.Visible && !this.stationConfigGeneralAreaView.IsValid())
        this.stationConfigGeneralAreaView.SelectInvalidTab();
      else if (this.stationConfigDisplayAreaView.Visible && !this.stationConfigDisplayAreaView.IsValid())
        this.stationConfigDisplayAreaView.SelectInvalidTab();
    }

    public bool IsValid()
    {
      // Short-circuits, so the image area is not validated when the general area already fails.
      if (!this.stationConfigGeneralAreaView.IsValid())
        return false;
      return this.stationConfigDisplayAreaView.IsValid();
    }

    public void ToggleConfigurableItems(StationEntity stationEntity)
    {
      // A null entity leaves the tabs shown as they were.
      if (stationEntity == null)
        return;
      this.stationConfigGeneralAreaView.ShowTabs(stationEntity.ObjectClass);
      this.stationConfigDisplayAreaView.ShowTabs(stationEntity.ObjectClass);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
          this.components.Dispose();
        // Clearing the events drops the references this view holds to its subscribers.
        this.LeavingXPander = null;
        this.OnViewLogFiles = null;
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.xPanderList = new XPanderList();
      this.stationNameLabel = new System.Windows.Forms.Label();
      this.stationModifiedLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      this.xPanderList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.xPanderList.BackColor = Color.FromArgb(0, 0, 0);
      this.xPanderList.Location = new Point(4, 36);
      this.xPanderList.Name = "xPanderList";
      this.xPanderList.Size = new Size(768, 508);
      this.xPanderList.TabIndex = 0;
      this.stationNameLabel.Location = new Point(8, 8);
      this.stationNameLabel.Name = "stationNameLabel";
      this.stationNameLabel.TabIndex = 3;
      this.stationNameLabel.AutoSize = true;
      this.stationNameLabel.TextAlign = ContentAlignment.MiddleLeft;
      this.stationModifiedLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.stationModifiedLabel.ImageAlign = ContentAlignment.MiddleRight;
      this.stationModifiedLabel.Location = new Point(656, 8);
      this.stationModifiedLabel.Name = "stationModifiedLabel";
      this.stationModifiedLabel.Size = new Size(112, 23);
      this.stationModifiedLabel.TabIndex = 4;
      this.stationModifiedLabel.TextAlign = ContentAlignment.MiddleRight;
      this.Controls.Add(this.stationModifiedLabel);
      this.Controls.Add(this.stationNameLabel);
      this.Controls.Add(this.xPanderList);
      this.Name = "StationConfigDetailsView";
      this.Size = new Size(776, 548);
      this.ResumeLayout(false);
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
      // Guards against layout before InitializeComponent has created the list and after ShutDown
      // has released it.
      if (this.xPanderList == null)
        return;
      this.SuspendLayout();
      this.stationNameLabel.Location = new Point(8, 8);
      if (this.stationNameLabel.Visible)
      {
        this.xPanderList.Location = new Point(4, 36);
        // For 776 × 548, the list sits at (4, 36) with size 768 × 504. With the label hidden it
        // sits at (4, 8) with size 768 × 532.
        this.xPanderList.Size = new Size(this.Width - 8, this.Height - 44);
      }
      else
      {
        this.xPanderList.Location = new Point(4, 8);
        this.xPanderList.Size = new Size(this.Width - 8, this.Height - 16);
      }
      base.OnLayout(levent);
      this.ResumeLayout();
    }

    private bool HandleXPanderChange()
    {
      // Cancel starts false, so with no subscriber the change is allowed; any handler that sets it
      // blocks the change.
      CancelEventArgs args = new CancelEventArgs();
      this.OnLeavingXPander(args);
      return !args.Cancel;
    }

    protected void OnLeavingXPander(CancelEventArgs args)
    {
      if (this.LeavingXPander == null)
        return;
      this.LeavingXPander(this, args);
    }

    private void xPanderList_CheckResizeAllowed(object sender, CheckResizeAllowedEventArgs crea)
    {
      // The veto is inverted into CancelResize, so the list refuses to resize panels while a
      // subscriber cancels leaving.
      crea.CancelResize = !this.HandleXPanderChange();
    }
  }
}

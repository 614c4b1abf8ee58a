/*
 * Hosts the user configuration editors in a tab control inside an expander panel. It has an
 * optional information tab and a mapping tab, and shows a prompt message in their place until a
 * node is first selected. NodeChanged swaps the message for the tabs and passes the change to each
 * editor. ValidateAndSave defers to the information editor. When the information tab is shown, the
 * last active tab is saved and restored as a user preference. ShutDown unhooks the events, shuts
 * down the child controls, disposes the tabs and then calls the base shutdown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using Crownwood.Magic.Controls;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using TabControl = Crownwood.Magic.Controls.TabControl;
using TabPage = Crownwood.Magic.Controls.TabPage;

namespace ZenlaDex.ConfigArea
{
  public class UserConfigGeneral : GeneralParentControl, IXPanderContent
  {
    #region Constructor

    public TabControl tabControl;
    public UserConfigEditUser EditUserCtl;
    public UserConfigEnterpriseMapping EnterpriseCtl;
    MessageView messageView;


    /// <summary>
    /// Kept so that the sticky-tab load and save do nothing when only the mapping tab exists.
    /// </summary>
    private bool ShowUserTab;

    /// <summary>
    /// By default both the information and mapping tabs are shown.
    /// </summary>
    public UserConfigGeneral()
      : this(true)
    {
    }

    public UserConfigGeneral(bool showUserTab)
    {
      CommonInit(showUserTab);
    }

    private void CommonInit(bool showUserTab)
    {
      ShowUserTab = showUserTab;
      // This call is required by the Windows Form Designer.
      InitializeComponent();
      tabControl = new TabControl();
      tabControl.Name = "tabControl";
      tabControl.Dock = DockStyle.Fill;
      tabControl.SelectedIndex = 0;
      tabControl.InsetBorderPagesOnly = true;
      tabControl.PositionTop = true;
      tabControl.Style = Crownwood.Magic.Common.VisualStyle.Plain;
      tabControl.InsetPlain = false;
      tabControl.BackColor = GuiColors.TextareaBackground;
      tabControl.ForeColor = GuiColors.TextareaText;
      tabControl.TextColor = GuiColors.TextareaTextTitle;
      tabControl.TextInactiveColor = GuiColors.TextareaTextTitle;
      tabControl.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.ShowAlways;
      tabControl.HotTextColor = System.Drawing.Color.Empty;
      tabControl.BoldSelectedPage = true;
      tabControl.Font = GuiFonts.NormalRegular(this);
      Controls.Add(tabControl);

      // set UC properties
      Name = "UserConfigGeneral";
      Size = new System.Drawing.Size(1235, 834);
      ResumeLayout(false);

      // add tab pages
      if (showUserTab)
      {
        var editUserTab = new TabPage(LR.GetString("LR_INFORMATION"));
        editUserTab.Name = "editUser";
        // The assignment inside Add makes the field and the page's child the same instance; Tag
        // points back to this host.
        editUserTab.Controls.Add(EditUserCtl = new UserConfigEditUser());
        EditUserCtl.Tag = this;
        tabControl.TabPages.Add(editUserTab);
        editUserTab.ResumeLayout();
      }

      TabPage enterpriseTab = new TabPage(LR.GetString("LR_MAPPING"));
      enterpriseTab.Name = "enterprise";
      // showUserTab is passed on so the mapping control knows whether the information tab exists.
      enterpriseTab.Controls.Add(EnterpriseCtl = new UserConfigEnterpriseMapping(showUserTab));
      EnterpriseCtl.Tag = this;
      tabControl.TabPages.Add(enterpriseTab);
      enterpriseTab.ResumeLayout();

      messageView = new MessageView(LR.GetString("LR_PLEASE_SELECT_ROLE"));
      messageView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      messageView.Initialize();
      Controls.Add(messageView);
      // Parent is set only by the Controls.Add above, so this line must come after it.
      messageView.Location = new Point(0, messageView.Parent.Height);
      messageView.Dock = DockStyle.Fill;
      // Starting state is the prompt visible and the tabs hidden, until NodeChanged runs.
      tabControl.Hide();
      messageView.Show();

      XpanderCaptionRequest += new XpanderCaptionRequestEventHandler(UserConfigGeneral_XpanderCaptionRequest);
      ResizeRequest += new ResizeRequestEventHandler(UserConfigGeneral_ResizeRequest);
    }


    #endregion Constructor

    #region initialize

    public override void Initialize()
    {
      // The editors can be null because EditUserCtl exists only with the information tab, and
      // ShutDown nulls both.
      if (EditUserCtl != null)
      {
        EditUserCtl.Initialize();
      }
      if (EnterpriseCtl != null)
      {
        EnterpriseCtl.Initialize();
      }
      UserPreferences.GetString("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastActiveUserTab", false, "");
    }

    public void LoadStickyTab()
    {
      if (!ShowUserTab) return;
      // An empty string is the default and means no tab was saved; stored values are page names
      // such as "editUser" or "enterprise".
      string userTab = UserPreferences.GetString("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastActiveUserTab", false, "");
      if (userTab != "")
      {
        foreach (Crownwood.Magic.Controls.TabPage tp in this.tabControl.TabPages)
        {
          // The first page whose name matches is selected; an unknown name leaves the selection
          // unchanged.
          if (tp.Name.CompareTo(userTab) == 0)
          {
            tabControl.SelectedTab = tp;
            break;
          }
        }
      }
    }

    public void SaveStickyTab()
    {
      if (!ShowUserTab) return;
      string userTab = "";
      // With no selected tab the name stays empty and nothing is written, so the previously saved
      // value remains.
      if (tabControl.SelectedTab != null) userTab = tabControl.SelectedTab.Name;
      try
      {
        if (userTab != null && userTab.Length > 0)
        {
          UserPreferences.Set("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastActiveUserTab", userTab, false);
        }
      }
      catch (Exception ex)
      {
        // A failed preference write goes to the helper instead of reaching the caller.
        ConfigAreaHelper.HandleSetStickyException(ex);
      }
    }

    #endregion initialize

    #region shutdown

    public override void ShutDown()
    {
      try
      {
        // Removing with a new delegate works because delegate equality compares the target and the
        // method.
        XpanderCaptionRequest -= new XpanderCaptionRequestEventHandler(UserConfigGeneral_XpanderCaptionRequest);
        ResizeRequest -= new ResizeRequestEventHandler(UserConfigGeneral_ResizeRequest);

        if (EditUserCtl != null)
        {
          EditUserCtl.ShutDown();
          EditUserCtl = null;
        }
        if (EnterpriseCtl != null)
        {
          EnterpriseCtl.ShutDown();
          EnterpriseCtl = null;
        }
        if (messageView != null)
        {
          messageView.ShutDown();
          messageView = null;
        }
        if (tabControl != null)
        {
          // Each page is disposed before the collection is cleared, so no page is left undisposed.
          for (int i = 0; i < tabControl.TabPages.Count; i++)
          {
            TabPage tabPage = tabControl.TabPages[i];
            tabPage.Dispose();
          }
          tabControl.TabPages.Clear();
          tabControl.Dispose();
          tabControl = null;
        }
       

        // The base shutdown disposes the service agent last; an exception in any earlier step
        // skips the remaining steps.
        base.ShutDown();
      }
      catch (Exception ex)
      {
        ConfigAreaHelper.HandleShutDownException(ex);
      }
    }

    #endregion shutdown

    #region dispose

    // Clean up any resources being used.
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion dispose

    #region Component Designer generated code

    //Required by the Windows Form Designer
    private Container components = null;

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    private void InitializeComponent()
    {

    }

    #endregion Component Designer generated code

    #region IXpanderContent Members

    /// <summary>
    /// The wide height range lets the expander size this content freely.
    /// </summary>
    public int MaxHeight { get { return 10000; } }
    public int MinHeight { get { return 0; } }

    public void NodeChanged()
    {
      // messageView is removed here but not nulled, so this branch runs on every call until
      // ShutDown.
      if (messageView != null)
      {
        messageView.Hide();
        tabControl.Show();
        this.Controls.Remove(messageView);
      }
      if (EditUserCtl != null)
      {
        EditUserCtl.NodeChanged();
      }
      if (EnterpriseCtl != null)
      {
        EnterpriseCtl.NodeChanged();
      }
    }
    public bool ValidateAndSave()
    {
      // With no information tab there is nothing to validate, so the result is true.
      return EditUserCtl == null || EditUserCtl.ValidateAndSave();
    }

    /// <summary>
    /// Reports no caption; subclasses can override this to supply one.
    /// </summary>
    public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested, out string subCaption)
    {
      mainCaptionRequested = false;
      mainCaption = "";
      subCaptionRequested = false;
      subCaption = "";
    }

    public event ResizeRequestEventHandler ResizeRequest;
    public event XpanderCaptionRequestEventHandler XpanderCaptionRequest;

    private void UserConfigGeneral_XpanderCaptionRequest(object sender, XpanderCaptionRequestEventArgs rrea)
    {
      if (XpanderCaptionRequest != null)
        XpanderCaptionRequest(sender, rrea);
    }

    private void UserConfigGeneral_ResizeRequest(object sender, ResizeRequestEventArgs rrea)
    {
      if (ResizeRequest != null) ResizeRequest(sender, rrea);
    }


    #endregion
  }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.User.Administration.Web.Services.Proxy;

namespace ZenlaDex.ConfigArea
{
  public class GeneralParentControl : UserControl
  {
    #region Constructor

    static readonly ILog log
    = LogManager.GetLogger(typeof(GeneralParentControl));

    public GeneralParentControl()
    {
      // This call is required by the Windows Form Designer.
      InitializeComponent();
      this.Dock = DockStyle.Fill;
      this.ForeColor = Color.WhiteSmoke;
      this.BackColor = Color.Black;
      this.Dock = DockStyle.Fill;
    }

    private Container components = null;
    private Uri adminServiceUrl = null;
    public Uri AdminServiceUrl
    {
      get { return adminServiceUrl; }
      set { adminServiceUrl = value; }
    }

    public UserConfigAgent userConfigAgent;
    protected UserAdminWebService userAdminService;

    public bool InitServiceAgent()
    {
      userConfigAgent = new UserConfigAgent();
      userConfigAgent.AdminServiceUrl = adminServiceUrl;
      userConfigAgent.Initialize();
      return true;
    }

    public virtual void Initialize()
    {
    }

    public virtual void ShutDown()
    {
      try
      {
        
        if (userConfigAgent != null)
        {
          userConfigAgent.Dispose();
          userConfigAgent = null;
        }
      }
      catch (Exception ex)
      {
        ConfigAreaHelper.HandleShutDownException(ex);
      }
    }

    #endregion Constructor

    #region Dispose Control

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Dispose Control

    #region Control Designer (generated)

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }

    #endregion Control Designer (generated)
  }
}

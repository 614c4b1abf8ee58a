/*
 * Hosts a composite layout chooser view in a fixed dialog and passes its events on to outside
 * listeners. The constructor sets up the form, creates the controller with both service URLs and
 * this form, then finds the view among the form's controls by name, sizes the form to it and
 * subscribes to its events. Marker events are forwarded with the view's own sender, while a close
 * from the view is raised as OnResetToDefaultMode. The form refuses every close request, so
 * ShutDown is how the controller and view are released.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.CompositeLayoutChooser
{
  public enum PrintJobType { dicom, paper}

  public class CompositeLayoutChooser : ZenlaDex.Framework.BaseFormView
  {
    private System.ComponentModel.Container components=null;
    private CompositeLayoutChooserController controller;
    private CompositeLayoutChooserView chooserView; 

    #region Public Methods
    public CompositeLayoutChooser(string thePrinterServiceUrl, string theReportServiceUrl, IThumbnailAffineTransform thumbnailTransform )
    {
      // Init runs first so the title, icon, border style and Closing handler are set before the
      // controller and view are wired.
      this.Init();

      this.controller = new CompositeLayoutChooserController(thePrinterServiceUrl, theReportServiceUrl, this);

      foreach( Control ctrl in Controls )
      {
        if ( ctrl.Name == "CompositeLayoutChooserView" )
        {          
          // The client area takes the view's exact size, so the view fills the fixed-size dialog.
          ClientSize = new Size(ctrl.Width, ctrl.Height);
          this.chooserView = ctrl as CompositeLayoutChooserView;
          this.chooserView.ThumbnailTransform = thumbnailTransform;
          this.chooserView.OnCloseEvent += new CompositeLayoutChooserView.OnClose(chooserView_OnCloseEvent);
          this.chooserView.OnSetWysiwygMarker += new CompositeLayoutChooserView.OnSetWysiwygMarkerHandler(chooserView_OnSetWysiwygMarker);
          this.chooserView.OnResetWysiwygMarkers += new CompositeLayoutChooserView.OnResetWysiwygMarkersHandler(chooserView_OnResetWysiwygMarkers);
        }
      }
    }
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    /// <summary>
    /// The visible value is an int, passed on unchanged to subscribers.
    /// </summary>
    public delegate void OnSetWysiwygMarkerHandler(object sender, string sop_instance_uid, int visible);
    public event OnSetWysiwygMarkerHandler OnSetWysiwygMarker;
    public delegate void OnResetWysiwygMarkersHandler(object sender);
    public event OnResetWysiwygMarkersHandler OnResetWysiwygMarkers;
    public delegate void OnResetToDefaultModeHandler(object sender);
    public event OnResetToDefaultModeHandler OnResetToDefaultMode;
    #endregion Public Methods

    #region Private Methods
    private void chooserView_OnSetWysiwygMarker(object sender, string sop_instance_uid, int visible)
    {
      if (this.OnSetWysiwygMarker != null)
      {
        this.OnSetWysiwygMarker(sender, sop_instance_uid, visible);
      }
    }
    private void chooserView_OnResetWysiwygMarkers(object sender)
    {
      if (this.OnResetWysiwygMarkers != null)
      {
        this.OnResetWysiwygMarkers(sender);
      }
    }
    private void chooserView_OnCloseEvent(object sender)
    {
      if (this.OnResetToDefaultMode != null)
      {
        // This form, not the view, is passed as the sender.
        this.OnResetToDefaultMode(this);
      }
    }
    private void CompositeLayoutChooser_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Cancelling every close keeps the form and its view alive; with the control box hidden, the
      // view's close event is the exit path.
      e.Cancel = true;
    }
    private void Init()
    {
      this.components = new System.ComponentModel.Container();

      // Set the window title
      this.Text = LanguageResources.LR.GetString("LR_COMPOSITE_LAYOUT_CHOOSER");

      Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ControlBox = false;

      this.Closing += new CancelEventHandler(CompositeLayoutChooser_Closing);
    }
    #endregion Private Methods

    #region Public Methods
    public void LoadData()
    {
      // The view is reset before the controller loads, so earlier content is cleared before new
      // data arrives.
      this.chooserView.Reset();
      this.controller.LoadData();
    }
    public override void ShutDown()
    {
      if (this.controller != null)
      {
        this.controller.ShutDown();
      }

      if (this.chooserView != null)
      {
        // The view is shut down before it is disposed.
        this.chooserView.ShutDown();
        this.chooserView.Dispose();
      }
    }
    #endregion Public Methods
  }
}

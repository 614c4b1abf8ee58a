/*
 * Ties a toolbar button to one feature's state on one screen. The constructor reads that state to
 * set the enabled flag and the SetAsSelectedFeature attribute, then subscribes to the state's
 * change notification. Each notification is passed on as featureStateChanged with the button
 * itself, which the owning strip uses to restyle it. ShutDown removes that subscription.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using ZenlaDex.GraphicsResources;

namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu
{
  internal class FeatureButton : ToolStripButton
  {
    public delegate void FeatureStateChangedEvent(FeatureButton button);

    private int featureID;
    private ScreenFeatureState screenFeatureState;
    private bool setAsSelectedFeature;
    private FeatureStateChangeHandler stateChangeHandler;
    private int screenNumber = -1;

    public event FeatureStateChangedEvent featureStateChanged;

    public int FeatureID
    {
      get { return featureID; }
    }
    public int StateIndex
    {
      // The index is read from the state each time, so it reflects the latest change; -1 is
      // returned only when no screen state is held.
      get { return screenFeatureState != null ? screenFeatureState.StateIndex : -1; }
    }
    public bool SetAsSelectedFeature
    {
      get { return setAsSelectedFeature; }
    }

    public FeatureButton(int featureId, int screen) 
      : base() 
    {
      this.featureID = featureId;
      this.screenNumber = screen;
      this.setAsSelectedFeature = false;

      FeatureState featureState = FeatureStateProvider.GetFeature(this.featureID);
      this.screenFeatureState = featureState.GetStateForScreen(screenNumber);
      this.Enabled = this.screenFeatureState.Enabled;
      this.screenFeatureState = featureState.GetStateForScreen(screen);

      object attributeValue = featureState.GetAttribute("SetAsSelectedFeature");
      if (attributeValue != null)
      {
        // The attribute is unboxed straight to bool, so a stored value of any other type throws
        // InvalidCastException.
        this.setAsSelectedFeature = (bool)attributeValue;
      }

      // The delegate is kept in a field so that ShutDown can remove this exact instance.
      this.stateChangeHandler = new FeatureStateChangeHandler(OnFeatureStateChange);
      this.screenFeatureState.FeatureStateChange += this.stateChangeHandler;
    }

    public void ShutDown()
    {
      if (this.screenFeatureState != null)
      {
        this.screenFeatureState.FeatureStateChange -= this.stateChangeHandler;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.Image != null)
          this.Image.Dispose();
        // Clearing the subscribers stops notifications from reaching the owning strip after
        // disposal.
        this.featureStateChanged = null;
      }
      base.Dispose(disposing);
    }

    public void OnFeatureStateChange()
    {
      if (this.featureStateChanged != null)
        this.featureStateChanged(this);
    }
  }
}

/*
 * Builds a toolbar of feature buttons placed at fixed column positions, filling any gaps with
 * plain filler buttons. AddButton creates a FeatureButton from one ButtonStruct, styles it through
 * UpdateButton and puts it at its column. Whenever that button's feature state changes,
 * UpdateButton runs again to refresh the tooltip, enabled state and image. Mouse presses on
 * feature buttons become FeatureClick events carrying the feature ID, the state index and whether
 * a context menu should show. RemoveButtons, also reached through ShutDown and Dispose, unhooks
 * and disposes the button items and their images.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu
{
  /// <summary>
  /// Holds placement data for one button; AddButton reads buttonId and the whole-number part of
  /// positionX, which it uses as the item index.
  /// </summary>
  class ButtonStruct
  {
    public int buttonId = -1;
    public double positionX = 0;
    public double positionY = 0;
    public double scaleX = 0;
    public double scaleY = 0;
    public string anchor;
  }

  class ContextMenuToolStrip : ToolStrip
  {
    public static readonly float DISABLED_IMAGE_TRANSPARENCY = 0.25f;
    /// <summary>
    /// Stays -1 until the constructor sets it; every FeatureButton and every feature state lookup
    /// here uses this screen.
    /// </summary>
    private int screenNumber = -1;
    private static readonly int WL_PRESET_FEATURE_ID = 2065;
    private static readonly int WL_FEATURE_ID = 2004;

    public event FeatureClickEventHandler FeatureClick;

    public ContextMenuToolStrip(int screenNumber)
      : base()
    {
      this.screenNumber = screenNumber;
    }

    public void ShutDown()
    {
      RemoveButtons();
      // Dropping all FeatureClick subscribers means a strip that has been shut down raises no
      // further clicks.
      this.FeatureClick = null;
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.ShutDown();
      }
      base.Dispose(disposing);
    }

    public void AddButton(ButtonStruct b)
    {
      FeatureButton button = new FeatureButton(b.buttonId, this.screenNumber);
      button.BackColor = System.Drawing.Color.Purple;
      button.Margin = new Padding(0);
      button.Padding = new Padding(0);

      button.featureStateChanged += new FeatureButton.FeatureStateChangedEvent(button_featureStateChanged);
      button.ImageScaling = ToolStripItemImageScaling.None;
      button.MouseDown += new MouseEventHandler(button_MouseDown);
      button.MouseEnter += new EventHandler(button_MouseEnter);
      button.AutoSize = false;

      UpdateButton(button);

      // The cast truncates, so a positionX of 2.7 targets index 2.
      int buttonPositionX = (int) b.positionX;

      // The loop walks indices 0 to buttonPositionX: existing items before the target are kept, an
      // existing item at the target is swapped out, and missing indices are padded. For example,
      // with 1 item and positionX 3, index 0 is kept, indices 1 and 2 get fillers, and index 3
      // gets the button.
      for (int i = 0; i < buttonPositionX + 1; i++)
      {        
        if (this.Items.Count > i)
        {
          if (i == buttonPositionX)
          {
            // The replaced item is unhooked and disposed together with its image, so a later
            // feature state change cannot reach it.
            ToolStripItem replaced = this.Items[i];
            this.Items.RemoveAt(i);
            this.Items.Insert(i, button);
            FeatureButton replacedFeature = replaced as FeatureButton;
            if (replacedFeature != null)
              replacedFeature.featureStateChanged -= this.button_featureStateChanged;
            if (replaced.Image != null)
              replaced.Image.Dispose();
            replaced.Dispose();
          }
          continue;
        }
        
        if (i == buttonPositionX)
        {
          this.Items.Add(button);
          continue;
        }

        ToolStripButton fillerButton = new ToolStripButton();
        fillerButton.AutoSize = false;
        // The filler image is derived from the new button's image through GetDisabledImage at
        // transparency 0.0f, and the filler is sized to ButtonPixelSize like a real button.
        fillerButton.Image = GuiUtilities.GetDisabledImage(
          button.Image as Bitmap, 0.0f);
        fillerButton.ImageScaling = ToolStripItemImageScaling.None;
        // Marks fillers apart from real feature buttons; RemoveButtons unhooks only FeatureButton
        // items.
        fillerButton.Tag = "filler";
        fillerButton.Margin = new Padding(0);
        fillerButton.Padding = new Padding(0);
        fillerButton.Size = new System.Drawing.Size(DisplayBaseToolbar.ButtonPixelSize, DisplayBaseToolbar.ButtonPixelSize);

        this.Items.Add(fillerButton);     
      }
    }

    private void UpdateButton(FeatureButton button)
    {
      // The tooltip and enabled state come from the state info that matches the feature's current
      // state index for this screen.
      FeatureState feature = FeatureStateProvider.GetFeature(button.FeatureID);
      ScreenFeatureState screenFeatureState = feature.GetStateForScreen(this.screenNumber);
      int state = screenFeatureState.StateIndex;
      FeatureStateInfo info = feature.GetInfo(state);
      
      button.ToolTipText = info.Tooltip;
      button.Enabled = screenFeatureState.Enabled;

      // The old image is disposed before a new one is chosen, so repeated state changes do not
      // accumulate bitmaps.
      if (button.Image != null)
      {
        button.Image.Dispose();
        button.Image = null;
      }

      System.Drawing.Bitmap bitmap = null;

      // A named image identifier takes precedence over a supplied button image; with neither, the
      // button is left without an image.
      if (!string.IsNullOrEmpty(info.ImageIdentifier))
      {
        bitmap = ZenlaDex.GraphicsResources.ImpaxGraphics.GetScaledBitmap(info.ImageIdentifier,
          DisplayBaseToolbar.BitmapScale, System.Drawing.Color.Cyan);
      }
      else if (info.ButtonImage != null)
      {
        // The width is used for both sides, so a supplied 32x24 image is scaled to 32x32.
        int dimension = info.ButtonImage.Width;
        bitmap = ZenlaDex.GraphicsResources.ImpaxGraphics.ScaleBitmap(info.ButtonImage, dimension, dimension);
      }

      if (bitmap != null)
      {
        if (button.Enabled)
        {
          button.Image = bitmap;
        }
        else
        {
          // A disabled button gets a derived image at 0.25 transparency; the source bitmap is then
          // disposed because only the derived image is kept.
          button.Image = GuiUtilities.GetDisabledImage(bitmap, DISABLED_IMAGE_TRANSPARENCY);
          bitmap.Dispose();
        }
      }

      button.Size = new System.Drawing.Size(DisplayBaseToolbar.ButtonPixelSize, 
        DisplayBaseToolbar.ButtonPixelSize);
    }

    /// <summary>
    /// Unhooks and disposes feature buttons before clearing the item list; fillers are disposed
    /// with their images.
    /// </summary>
    public void RemoveButtons()
    {
      // The loop runs from the end so that indices stay valid if disposing an item changes the
      // collection.
      for (int i = this.Items.Count - 1; i >= 0; i--)
      {
        ToolStripButton button = this.Items[i] as ToolStripButton;
        if (button != null)
        {
          FeatureButton fb = button as FeatureButton;
          if (fb != null)
          {
            if (fb.Image != null)
              fb.Image.Dispose();
            fb.featureStateChanged -= this.button_featureStateChanged;
            fb.Dispose();
          }
          else
          {
            if (button.Image != null)
              button.Image.Dispose();
            button.Dispose();
          }
        }
      }        
      // Clear removes whatever remains, so a later AddButton starts again from index 0.
      this.Items.Clear();
    }

    private void button_MouseEnter(object sender, EventArgs e)
    {
      // Only FeatureButtons have this handler, so the strip takes focus as soon as the pointer
      // moves over a feature button.
      this.Focus();
    }

    private void button_featureStateChanged(FeatureButton button)
    {
      this.UpdateButton(button);
    }

    private void button_MouseDown(object sender, MouseEventArgs e)
    {
      FeatureButton b = sender as FeatureButton;

      // A press is dropped when nobody subscribes or when the sender is not a FeatureButton.
      if (this.FeatureClick != null && b != null)
      {
        int featureID = b.FeatureID;
        int stateIndex = b.StateIndex;
        bool setAsSelectedFeature = b.SetAsSelectedFeature;
        bool showContextMenu = false;

        // Only a single right click asks for a context menu; a left click or a double right click
        // leaves showContextMenu false.
        if (e.Button == MouseButtons.Right && e.Clicks == 1)
        {
          showContextMenu = true;
        }

        // A hack to make the wl preset button on the display
        // mimic the behaviour of the right-click on the W/L text on the image.
        if (featureID == ContextMenuToolStrip.WL_FEATURE_ID)
        {
          // A right click on feature 2004 is sent as feature 2065 with state 0, no selection and
          // no context menu; any other click on 2004 passes through unchanged.
          if (showContextMenu)
          {
            featureID = ContextMenuToolStrip.WL_PRESET_FEATURE_ID;
            stateIndex = 0;
            setAsSelectedFeature = false;
            showContextMenu = false;
          }
        }

        FeatureClickEventArgs p = new FeatureClickEventArgs(featureID, stateIndex,
            FeatureClickEventArgs.INVALID, FeatureClickEventArgs.INVALID, null, setAsSelectedFeature, showContextMenu);

        p.SetAsSelectedFeature = setAsSelectedFeature;

        this.FeatureClick(this, p);
      }
    }
  }
}

/*
 * Shows one feature of a screen as a context-menu item whose enabled state, text, name and image
 * follow that feature's state on the chosen screen. The constructor picks the screen's state,
 * subscribes to its change event and draws the item; every change re-reads the state info and
 * redraws. For the scope feature id an extra handler raises scopeChanged with the screen state.
 * ShutDown must be called before the item is discarded, since the screen state's event otherwise
 * keeps the item subscribed and updating.
 */
using log4net;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu
{
	public class FeatureMenuItem : ToolStripMenuItem
	{
		private const int ScopeFeatureId = 2400;

		private FeatureState featureState;

		private ScreenFeatureState screenFeatureState;

		private FeatureStateInfo featureStateInfo;

		/// <summary>
		/// Kept in a field so the same delegate instance can be removed in ShutDown.
		/// </summary>
		private FeatureStateChangeHandler stateChangeHandler;

		public FeatureState FeatureState
		{
			get
			{
				return this.featureState;
			}
		}

		public ScreenFeatureState ScreenFeatureState
		{
			get
			{
				return this.screenFeatureState;
			}
		}

		public event FeatureMenuItem.ScopeChanged scopeChanged;

		public FeatureMenuItem(FeatureState state, int screen)
		{
			this.AutoSize = true;
			this.ImageScaling = ToolStripItemImageScaling.None;
			this.featureState = state;
			// The state index of this screen selects which FeatureStateInfo supplies the tooltip
			// and image.
			this.screenFeatureState = this.featureState.GetStateForScreen(screen);
			this.featureStateInfo = this.featureState.GetInfo(this.screenFeatureState.StateIndex);
			this.stateChangeHandler = new FeatureStateChangeHandler(this.OnFeatureStateChange);
            this.screenFeatureState.FeatureStateChange += this.stateChangeHandler;
			if (featureState.FeatureId == ScopeFeatureId)
			{
				this.screenFeatureState.FeatureStateChange += new FeatureStateChangeHandler(this.OnScopeStateChanged);
			}
			this.UpdateMenu();
		}

		public void ShutDown()
		{
            if (this.screenFeatureState != null)
            {
                // Only this item's handlers are removed; other owners of this screen state keep theirs.
                this.screenFeatureState.FeatureStateChange -= this.stateChangeHandler;
                this.screenFeatureState.FeatureStateChange -= new FeatureStateChangeHandler(this.OnScopeStateChanged);
            }
			if (this.Image != null)
			{
				this.Image.Dispose();
			}
			// Clearing the event drops all scopeChanged subscribers.
			this.scopeChanged = null;
		}

		public void OnFeatureStateChange()
		{
			this.featureStateInfo = this.featureState.GetInfo(this.screenFeatureState.StateIndex);
			this.UpdateMenu();
		}

		public void OnScopeStateChanged()
		{
			if (this.scopeChanged != null)
			{
				this.scopeChanged(this.screenFeatureState);
			}
		}

		/// <summary>
		/// The tag keeps the current text as originalText, created on first call and updated
		/// afterwards.
		/// </summary>
		private void UpdateMenu()
		{
			this.Enabled = this.screenFeatureState.Enabled;
			this.Text = this.featureStateInfo.Tooltip;
			this.Name = this.FeatureState.ShortText;
			MenuItemTag menuItemTag = this.Tag as MenuItemTag;
			if (menuItemTag == null)
			{
				menuItemTag = new MenuItemTag(MenuType.FeatureMenuItem, this.Text);
				this.Tag = menuItemTag;
			}
			else
			{
				menuItemTag.originalText = this.Text;
			}
			// Width and height use the same product, so the image is square; the cast drops any
			// fraction.
			int width = (int)(DisplayButtonFactory.DefaultScaledBitmapPixelSize * FeatureStateProvider.MenuBitmapScale);
			int height = (int)(DisplayButtonFactory.DefaultScaledBitmapPixelSize * FeatureStateProvider.MenuBitmapScale);
			// The previous bitmap is disposed before a newly scaled one from MenuImage replaces
			// it.
			if (this.Image != null)
			{
				this.Image.Dispose();
			}
			this.Image = new Bitmap(this.featureStateInfo.MenuImage, new Size(width, height));
		}

		public delegate void ScopeChanged(ScreenFeatureState screenFeatuerState);
	}
}

using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Special flavor of the toolbar button for activation/deactivation of the 
	/// WindowLevel menu
	/// </summary>
	public class DisplayToolbarButtonWL : DisplayToolbarButton
	{

        private static readonly int WL_PRESET_FEATURE_ID = 2065;




		/// <summary>
		/// Constructor with dependency injection
		/// </summary>
		public DisplayToolbarButtonWL( DisplayButtonFactory buttonFactory, FeatureState featureState, int screen ) :
			base( buttonFactory, featureState, screen )
		{
		}

		/// <summary>
		/// Overridden mousedown method to show the menu.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			// fire the event to bring up the menu on a single right click
			if ( e.Button == System.Windows.Forms.MouseButtons.Right &&
				e.Clicks == 1 /* single click */ )
			{
                // A single right press raises the preset feature directly, with state index 0,
                // instead of this button's own feature; other presses fall through to normal
                // handling.
                FireFeatureClick(new FeatureClickEventArgs(WL_PRESET_FEATURE_ID, 0,
                    FeatureClickEventArgs.INVALID, FeatureClickEventArgs.INVALID,
                    null,	// drop targetString coordinates
                    false, false));
			}
			else
				base.OnMouseDown (e);
		}
	}
}

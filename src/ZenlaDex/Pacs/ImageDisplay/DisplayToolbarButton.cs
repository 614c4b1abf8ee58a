using System;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Base class for toolbar button flavours.
	/// </summary>
	public class DisplayToolbarButton : Button, IButton
	{
		/// <summary>
		/// Raised for left clicks from OnClick and for right mouse-ups; a right click on a button
		/// also passing through OnClick can raise it twice.
		/// </summary>
		public event FeatureClickEventHandler FeatureClick;
		public event TooltipChangedHandler TooltipChanged;

		/// <summary>
		/// Shared by every button; changing the static property affects buttons on their next
		/// UpdateButton, not immediately.
		/// </summary>
		private static Color m_unhighlightedBackColor = SystemColors.Control;
		private static Color m_highlightedBackColor = SystemColors.ControlLight;
		/// <summary>
		/// Passed to GetDisabledImage when the button is disabled, so the icon is drawn faded
		/// rather than hidden.
		/// </summary>
		private static readonly float DISABLED_IMAGE_TRANSPARENCY = 0.25f;

		private FeatureStateChangeHandler stateChangeHandler;
		private DisplayButtonFactory m_buttonFactory;
		private ScreenFeatureState m_featureState;
		private FeatureStateInfo m_featureInfo;

		private bool setAsSelectedFeature = false;
		private string accesFunction;
		private string accessMode;

		/// <summary>
		/// Don't allow creation of the button without a feature state.
		/// </summary>
		private DisplayToolbarButton()
		{
		}

		/// <summary>
		/// Backcolor for unhighlighted buttons
		/// </summary>
		public static Color UnhighlightedBackColor
		{
			get { return m_unhighlightedBackColor; }
			set { m_unhighlightedBackColor = value; }
		}

		/// <summary>
		/// Backcolor for highlighted buttons
		/// </summary>
		public static Color HighlightedBackColor
		{
			get { return m_highlightedBackColor; }
			set { m_highlightedBackColor = value; }
		}

		/// <summary>
		/// Provides the FeatureID of the button. This method is used to enable a keyboard
		/// which can be plugged into the image viewer to activate features.
		/// </summary>
		public int FeatureID
		{
			get { return m_featureState.FeatureId; }
		}

		/// <summary>
		/// Gets the access function for this button
		/// </summary>
		public string AccessFunction
		{
			get { return accesFunction; }
		}

		/// <summary>
		/// Gets the access mode for the button
		/// </summary>
		public string AccessMode
		{
			get { return accessMode; }
		}

		/// <summary>
		/// Constructor - can't create a button without a feature state
		/// </summary>
		public DisplayToolbarButton( DisplayButtonFactory buttonFactory, FeatureState featureState, int screen )
		{
			m_buttonFactory = buttonFactory;
			// The button tracks the per-screen state, so StateIndex and Enabled come from that
			// screen, while info and attributes come from the shared feature state.
			m_featureState = featureState.GetStateForScreen(screen);
			m_featureInfo = featureState.GetInfo(m_featureState.StateIndex);
			accesFunction = featureState.AccessFunction;
			accessMode = featureState.AccessMode.ToString();

			// The attribute is optional; when absent the field keeps its false default. A non-bool
			// value would throw on the cast.
			object o = featureState.GetAttribute("SetAsSelectedFeature");
			if( o != null )
				setAsSelectedFeature = (bool)o;

			// Kept in a field so the same delegate instance can be removed later in Dispose,
			// ShutDown and CurrentFeature.
			stateChangeHandler = new FeatureStateChangeHandler(OnFeatureStateChange);
			m_featureState.FeatureStateChange += stateChangeHandler;

			// Must run before UpdateButton, which copies m_featureState.Enabled onto the control.
			SetEnabledState();

			UpdateButton();
		}

		/// <summary>
		/// Determine the ApplicationState and set the enabled state of 
		/// the feature states relevant to the ApplicationState
		/// </summary>
		private void SetEnabledState()
		{
			ApplicationConfiguration.ApplicationStates appState = ApplicationConfiguration.ApplicationState;

			// Outside the ShortLayout state features 10000 and 10004 are switched off on the
			// shared screen state, which affects every holder of that state, not just this button.
			if ( appState != ApplicationConfiguration.ApplicationStates.ShortLayout )
			{
				if ( m_featureState.FeatureId == 10000 )
				{
					m_featureState.Enabled = false;
				}
				if ( m_featureState.FeatureId == 10004 ) 
				{
					m_featureState.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Override for the Dispose
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				m_featureState.FeatureStateChange  -= stateChangeHandler;
				stateChangeHandler = null;
			}

			base.Dispose( disposing );
		}

		#region IButton

		/// <summary>
		/// Handles the change of FeatureState
		/// </summary>
		public virtual void OnFeatureStateChange()
		{
			// State changes may be raised off the UI thread; the call is re-queued onto the
			// control's thread and returns at once without waiting.
			if( this.InvokeRequired )
			{
				this.BeginInvoke( new FeatureStateChangeHandler(OnFeatureStateChange) );
				return;
			}

			// Info is re-read from the provider rather than the field, so a feature no longer
			// known to the provider leaves the button unchanged.
			FeatureState fs = FeatureStateProvider.GetFeature(m_featureState.FeatureId);
			if( fs != null )
			{
				m_featureInfo = fs.GetInfo(m_featureState.StateIndex);
				UpdateButton();
			}
		}

		/// <summary>
		/// Force disabled behavior
		/// </summary>
		public new bool Enabled
		{
			// The setter ignores callers so enabled state can only follow the feature state;
			// UpdateButton writes base.Enabled directly.
			get { return base.Enabled; }
			set 
			{
				//do nothing
			}
		}

		/// <summary>
		/// Hide the text property, we'll never be using it in these buttons.
		/// </summary>
		public override string Text
		{
			// Always reports empty text, although UpdateButton stores the image identifier through
			// the setter.
			get { return ""; }
			set { base.Text = value; }
		}

		/// <summary>
		/// Gets the Screen feature state contained by this button
		/// </summary>
		public ScreenFeatureState Feature
		{
			get { return m_featureState; }
		}

		/// <summary>
		/// Sets the screen feature state for this button.
		/// </summary>
		public FeatureState CurrentFeature
		{
			set
			{
				//use remove to prevent duplicated events being handled
				m_featureState.FeatureStateChange -= stateChangeHandler;

				// The screen number is taken from the old state before it is replaced, so the
				// button stays bound to the same screen.
				int iChangingScreen = m_featureState.ScreenNumber;
				m_featureState = value.GetStateForScreen(iChangingScreen);
				m_featureInfo = value.GetInfo(m_featureState.StateIndex);

				object o = value.GetAttribute("SetAsSelectedFeature");
				// Reset first so a flag from the previous feature does not carry over.
				setAsSelectedFeature = false;	// default to false in case new feature doesn't have this setting
				if( o != null )
					setAsSelectedFeature = (bool)o;

				// Re-subscribed only after the new state is in place, so the handler is attached
				// to exactly one state.
				m_featureState.FeatureStateChange += stateChangeHandler;

				UpdateButton();
			}
		}

		/// <summary>
		/// Sets the physical size of the button
		/// </summary>
		public Size ButtonSize
		{
			get { return Size; }
			set { Size = value; }
		}

		/// <summary>
		/// Provides the tooltip text for the button
		/// </summary>
		public string TooltipText
		{
			get { return m_featureInfo.Tooltip; }
		}

		/// <summary>
		/// Sets the button location (linear, assuming a square layout).
		/// </summary>
		public Point ButtonLocation
		{
			get { return Location; }
			set { Location = value; }
		}

		/// <summary>
		/// Provides the button instance.
		/// </summary>
		public Button Button
		{
			get { return this; }
		}

		/// <summary>
		/// Event handler for handling mouse down events
		/// </summary>
		public virtual void HandleMouseDown( MouseEventArgs args )
		{
		}
		#endregion

		#region Methods

		/// <summary>
		/// Fires the feature click for the button.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick(EventArgs e)
		{
			// Coordinates are INVALID because a toolbar click has no image position.
			OnFeatureClickEvent( new FeatureClickEventArgs(
				m_featureState.FeatureId,
				m_featureState.StateIndex,
				FeatureClickEventArgs.INVALID,
				FeatureClickEventArgs.INVALID,
				null,	// drop targetString
				setAsSelectedFeature,
				false /* rightClick */ ) );

            // A FeatureClick handler may dispose this button, for example by rebuilding the
            // toolbar; base.OnClick must not run on a disposed control.
            if (this.IsDisposed)
            {
                return;
            }

            base.OnClick(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Right mouse-up is reported as a separate click with rightClick set, letting handlers
			// offer alternate behaviour.
			if ( e.Button == MouseButtons.Right )
			{
				OnFeatureClickEvent( new FeatureClickEventArgs(
					this.FeatureID,
					m_featureState.StateIndex,
					FeatureClickEventArgs.INVALID,
					FeatureClickEventArgs.INVALID,
                    null,	// drop targetString coordinates
					setAsSelectedFeature,
					true /* rightClick */ ) );
			}

			base.OnMouseUp(e);
		}


		/// <summary>
		/// Fires the feature click event
		/// </summary>
		protected virtual void OnFeatureClickEvent( FeatureClickEventArgs e )
		{
			if( FeatureClick != null )
			{
				// Overwrites whatever the caller put in the args with this button's flag.
				e.SetAsSelectedFeature = setAsSelectedFeature;
				FeatureClick( this, e );
			}
		}

		/// <summary>
		/// Fires the feature click event, intended for use by derived classes when
		/// they want to fire a feature click with their own feature click args.
		/// </summary>
		/// <param name="e"></param>
		protected void FireFeatureClick( FeatureClickEventArgs e)
		{
			// Unlike OnFeatureClickEvent this neither checks for subscribers nor overrides
			// SetAsSelectedFeature, so the caller's args are sent unchanged.
			FeatureClick( this, e );
		}

		/// <summary>
		/// Updates the toolbar button to match the feature state.
		/// </summary>
		private void UpdateButton()
		{
			// Setting Text also runs UpdateButton's other steps in order: tooltip, enabled, then
			// colours and image.
			Text = m_featureInfo.ImageIdentifier;

			if( TooltipChanged != null )
			{
				TooltipChanged( this, m_featureInfo.Tooltip );
			}

			base.Enabled = m_featureState.Enabled;
			
			// Reads base.Enabled, just set from the feature state.
			if ( !Enabled )
			{
				BackColor = GuiColors.DisableButtonBackColor;
				// A new faded image is created each time the button is updated while disabled.
				Image = (Image) GuiUtilities.GetDisabledImage( m_featureInfo.ButtonImage, DISABLED_IMAGE_TRANSPARENCY );
			}
			else
			{
				if( m_featureInfo.Highlight )
				{
					BackColor = m_highlightedBackColor;
				}
				else
				{
					BackColor = m_unhighlightedBackColor;
				}
				Image = (Image) m_featureInfo.ButtonImage;
			}
		}

		/// <summary>
		/// Overriden behavior for OnPaint
		/// </summary>
		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint (e);

			Rectangle bound = new Rectangle( 0, 0, Width, Height );
			Color topLeftButtonColor;
			Color bottomRightButtonColor;
			
			//draw the border for disabled button, which is different from enabled
			//buttons, it has only one border
			if (!Enabled) 
			{
				topLeftButtonColor = GuiColors.DisableButtonTopLeftBorderColor;
				bottomRightButtonColor = GuiColors.DisableButtonBottomRightBorderColor;

				DrawBorder( e.Graphics, bound, topLeftButtonColor, 
					bottomRightButtonColor, 1, 1);
				       
			}
			else  //enabled button
			{

				if (m_featureInfo.Highlight) 
				{
					topLeftButtonColor = GuiColors.ActiveButtonTopLeftBorderColor;
					bottomRightButtonColor = GuiColors.ActiveButtonBottomRightBorderColor;

					DrawBorder( e.Graphics, bound, topLeftButtonColor, 
						bottomRightButtonColor, 1, 1);
				}
				else   //availabe button
				{
					topLeftButtonColor = GuiColors.AvailableButtonTopLeftBorderColor;

					//first draw outsider
					Color bottomRightColor = GuiColors.AvailableButtonBottomRightOutsiderBorderColor;
					// Available buttons get a two-pixel frame: an outer ring, then an inner ring
					// one pixel in, with no top-left width so only the inner bottom-right edge is
					// drawn.
					DrawBorder( e.Graphics, bound, topLeftButtonColor, 
						bottomRightColor, 1, 1);
					//then draw insider
					bottomRightColor = GuiColors.AvailableButtonBottomRightInsiderBorderColor;
					// For a 32x32 button the inner ring covers (1,1) to 30x30.
					bound.X = 1;
					bound.Y = 1;
					bound.Width = bound.Width - 2;
					bound.Height = bound.Height - 2;
					DrawBorder( e.Graphics, bound, topLeftButtonColor, 
						bottomRightColor, 0, 1 );
					
				}
			}
		} //end of OnPaint

		/// <summary>
		/// Draw the border topLeftColor each
		/// </summary>
		private void DrawBorder( Graphics g, Rectangle bound, Color topLeftColor, 
			Color bottomRightColor, int wTopLeft, int wBottomRight ) 
		{
			// Top-left colour and width are applied to the left and top edges; bottom-right to the
			// right and bottom edges.
			ControlPaint.DrawBorder( g, bound, topLeftColor, wTopLeft, 
				ButtonBorderStyle.Solid, topLeftColor, wTopLeft, 
				ButtonBorderStyle.Solid, bottomRightColor, wBottomRight, 
				ButtonBorderStyle.Solid, bottomRightColor, wBottomRight, 
				ButtonBorderStyle.Solid); 		
		} //end of DrawBorder


		/// <summary>
		/// Shutdown the the button.
		/// </summary>
		public virtual void ShutDown( )
		{
			// Removes the handler without clearing the field, so a later Dispose removes it again
			// harmlessly.
			if( stateChangeHandler != null )
				m_featureState.FeatureStateChange -= stateChangeHandler;

			// cut back memory area
			if (Image != null && Image != m_featureInfo.ButtonImage)
			{
				// Disposes the faded image the button made for itself; the feature's own image is
				// shared with other buttons and states. The property keeps referencing it.
				Image.Dispose();
			}

			// Dropping subscribers releases references to the owning classes.
			FeatureClick = null;
			TooltipChanged = null;
		}


		#endregion Methods
	}
}

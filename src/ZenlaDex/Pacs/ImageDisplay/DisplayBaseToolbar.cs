/*
 * Builds toolbars from a shared XML layout. InitializeToolbars parses that layout once, reads the
 * scale and button size settings, and primes the shared button factory. Each named toolbar builds
 * its buttons and labels when its ScreenNumber is first set. It finds its <toolbar> element and
 * places every control on a grid of ButtonPixelSize cells, offset by the border width. Clicks from
 * buttons and palette handlers all pass through button_FeatureClick, which stamps the screen, the
 * study number and the study context before raising FeatureClick. Auto-expanding toolbars grow on
 * mouse enter, and a one-second timer collapses them once the pointer leaves; CleanUpToolbars
 * resets the static state.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using System.IO;

using ZenlaDex.Pacs.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;

using log4net;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Toolbar whose buttons and labels are created from XML. The layout document, the button
	/// factory, the grid unit and the scale are static, so every instance shares them.
	/// </summary>
	public class DisplayBaseToolbar : BaseToolbar
	{
		private static readonly ILog log = LogManager.GetLogger( "ZenlaDex.Pacs.ImageDisplay.DisplayBaseToolbar" );	// use for logging/trace 
		
		/// <summary>
		/// Reapplied to the tooltip every time SetToolTip assigns text.
		/// </summary>
		const int MAXIMUM_TOOLTIP_WIDTH = 200;

		//
		//	Attributes - static
		//

		private static XPathDocument	s_ToolbarsDocument = null;
		/// <summary>
		/// Set only by InitializeToolbars. A named toolbar's constructor throws while this is null.
		/// </summary>
		private static DisplayButtonFactory	s_buttonFactory = null;
		/// <summary>
		/// Makes repeated InitializeToolbars calls return at once, ignoring their arguments, until
		/// CleanUpToolbars clears it.
		/// </summary>
		private static bool s_isInitialized = false;
		/// <summary>
		/// Weak references to constructed toolbars, so the list never keeps a toolbar alive. The
		/// list exists only between InitializeToolbars and CleanUpToolbars.
		/// </summary>
		private static ArrayList s_toolbars = null;
		/// <summary>
		/// Added to the left and top of every control position, and to the right and bottom edges
		/// when the toolbar is sized.
		/// </summary>
		private static int s_borderWidth = 4;
		/// <summary>
		/// Read from the bitmapScale attribute, defaulting to 1.0. It is passed to the factory and
		/// to the palette button image.
		/// </summary>
		private static double s_bitmapScale = 1.0;
		/// <summary>
		/// Grid unit for layout. With 32, positionX="1.5" becomes 48 pixels, and the border brings
		/// the final X to 52.
		/// </summary>
		private static int s_buttonPixelSize = 32;
		/// <summary>
		/// Fixed at 20; nothing in this class changes either limit.
		/// </summary>
		private static int s_max_toolbar_columns = 20;
		private static int s_max_toolbar_rows = 20;


		//
		//	Types - nested classes
		//

		private class PaletteToolbarHandler : System.IDisposable
		{
			/// <summary>
			/// Toolbar button whose CurrentFeature follows the palette selection.
			/// </summary>
			private IButton m_lastToolButton;
			/// <summary>
			/// One palette per handler, created for the parent's screen.
			/// </summary>
			private DisplayToolPalette m_paletteToolbar;
			private System.Windows.Forms.Button m_showPaletteButton;

			/// <summary>
			/// Places a show-palette button directly right of the tool button, with the same height
			/// and the given width. Example: a tool at (4,4) sized 32x32 gives a show button at
			/// (36,4).
			/// </summary>
			public PaletteToolbarHandler( IButton lastToolButton, String paletteToolbarName, int showPaletteButtonWidth, double bitmapScale, DisplayBaseToolbar parent )
			{
				// Read from the parent, so the parent's ScreenNumber must already be set.
				// SetupButtons runs only after it is.
				int screenNumber = parent.ScreenNumber;

				m_lastToolButton = lastToolButton;

				m_paletteToolbar = DisplayToolPaletteFactory.Instance().CreateToolPalette( paletteToolbarName, screenNumber );
				m_paletteToolbar.FeatureClick += new FeatureClickEventHandler( PaletteFeatureClick );
				
				Size lastToolSize = m_lastToolButton.ButtonSize;
				Point lastToolLocation = m_lastToolButton.ButtonLocation;

				m_showPaletteButton = new System.Windows.Forms.Button();
				m_showPaletteButton.Name = paletteToolbarName;
				// Assigning Parent adds the button to the toolbar's Controls, so no Controls.Add
				// is needed.
				m_showPaletteButton.Parent = parent;
				m_showPaletteButton.Size = new System.Drawing.Size( showPaletteButtonWidth, lastToolSize.Height );
				m_showPaletteButton.Image = ImpaxGraphics.GetScaledBitmap( "BMP_announcementdrawer-open.bmp", bitmapScale, Color.Cyan );
				m_showPaletteButton.Location = new Point( lastToolLocation.X + lastToolSize.Width, lastToolLocation.Y );
				m_showPaletteButton.Click += new EventHandler( showPaletteButton_Click );
			}

			/// <summary>
			/// Relays palette clicks. The owning toolbar subscribes its button_FeatureClick here.
			/// </summary>
			public event FeatureClickEventHandler FeatureClick;

			/// <summary>
			/// When the click marks a selected feature, the tool button adopts it, so the last
			/// palette choice shows on the toolbar. The event is then forwarded either way.
			/// </summary>
			public void PaletteFeatureClick( object source, FeatureClickEventArgs eventArgs )
			{
				if( eventArgs.SetAsSelectedFeature )
				{
					m_lastToolButton.CurrentFeature = FeatureStateProvider.GetFeature( eventArgs.FeatureID );
				}
				
				if( FeatureClick != null )
				{
					FeatureClick( source, eventArgs );
				}
			}

			private void showPaletteButton_Click( object sender, System.EventArgs e )
			{
				m_paletteToolbar.ShowPalette();
			}

			/// <summary>
			/// Called by ShowControls so the show button follows the toolbar's other controls.
			/// </summary>
			public void ShowPaletteButton( bool bShow )
			{
				m_showPaletteButton.Visible = bShow;
			}

			#region IDisposable Members

			/// <summary>
			/// Disposes the button image before the button and drops relay subscribers. The palette
			/// object is not touched here.
			/// </summary>
			public void Dispose()
			{
				if( m_showPaletteButton != null
					&& m_showPaletteButton.Image != null )
				{
					m_showPaletteButton.Image.Dispose();
				}
				if( m_showPaletteButton != null )
				{
					m_showPaletteButton.Dispose();
				}
				FeatureClick = null;
			}

			#endregion
		}

		//
		//	Attributes
		//

		private ArrayList m_hiddenControls = new ArrayList();
		/// <summary>
		/// -1 means not yet recorded. The first UpdateToolbarFromXML call captures Height here, and
		/// every later call keeps it.
		/// </summary>
		private int m_collapsedHeight = -1;
		/// <summary>
		/// -1 until ScreenNumber is assigned, which can happen only once.
		/// </summary>
		protected int m_screenNumber = -1;
		protected int m_studyNumber = -1;
		protected String m_toolbarName = "";
		/// <summary>
		/// When true, setting ScreenNumber shrinks the window to the created buttons.
		/// </summary>
		private bool m_sizeToTools; // size to fit tools?
		protected bool m_showControls = true;
		/// <summary>
		/// Enables hover expansion. No code in this class sets it true.
		/// </summary>
		protected bool m_autoExpand = false;
		/// <summary>
		/// Non-null only while a hover expansion is active. UpdateToolbarFromXML reads that to
		/// choose expand or collapse after a rebuild.
		/// </summary>
		System.Windows.Forms.Timer m_collapseTimer = null;
		/// <summary>
		/// Reset to the collapsed height on each layout rebuild. It then grows to the lowest
		/// control bottom plus the border.
		/// </summary>
		private int m_expandedHeight = 0;
		protected PacsStudy m_studyContext;
		private ArrayList m_paletteToolbarHandlers;
		private CustomToolTip m_toolTip;
		/// <summary>
		/// Keyed by the XML buttonId. Hashtable.Add throws ArgumentException if an id repeats.
		/// </summary>
		private Hashtable m_buttons;
		/// <summary>
		/// Keyed by the identifier attribute, or by the label itself when there is none. A repeated
		/// identifier overwrites the table entry, but both labels stay in Controls.
		/// </summary>
		protected Hashtable m_labels;

		//
		//	Events
		// Declare the delegate for the event handlers
		public delegate void NeedResizeHandler( DisplayBaseToolbar source, int width, int height );
		/// <summary>
		/// Raised by CheckResize only when controls extend past the current width.
		/// </summary>
		public event NeedResizeHandler NeedResize;

		public delegate void ExpandOverStudyViewerHandler( 
			int ScreenNumber, 
			String ToolbarName, 
			Rectangle OverlappedRegion );
		/// <summary>
		/// Carries the screen rectangle newly covered on expand, and an empty rectangle on
		/// collapse.
		/// </summary>
		public event ExpandOverStudyViewerHandler ExpandOverStudyViewer;

		public int BorderWidth { get { return s_borderWidth; } }
		public static double BitmapScale { get { return s_bitmapScale; } }

		public static int ButtonPixelSize { get { return s_buttonPixelSize; } }

		public static int MaxToolbarColumns { get { return s_max_toolbar_columns; } }
		public static int MaxToolbarRows { get { return s_max_toolbar_rows; } }

		public int ExpandedHeight
		{
			get{ return m_expandedHeight; }
			set{ m_expandedHeight = value; }
		}

		private static IImageAreaStudies imageAreaStudies = null;

		public static IImageAreaStudies ImageAreaStudies
		{
			set { imageAreaStudies = value; }
		}
        

		/// <summary>
		/// The setter fires OnStudyContextChanged. Study-based authorization in SetupButtons only
		/// affects buttons created after the context is set.
		/// </summary>
		public PacsStudy StudyContext
		{
			get
			{
				return m_studyContext;
			}
			set
			{
				m_studyContext = value;
				OnStudyContextChanged();
			}
		}

		protected virtual void OnStudyContextChanged()
		{

		}

		/// <summary>
		/// Buttons are built here, not in the constructor, because the factory needs the screen
		/// number. A second assignment throws, even with the same value.
		/// </summary>
		public int ScreenNumber
		{
			get { return m_screenNumber; }
			set
			{
				if( m_screenNumber == -1 )
				{
					m_screenNumber = value;
					// Reads s_ToolbarsDocument, so InitializeToolbars must have run before this
					// point.
					SetupButtons();

					if( m_sizeToTools )
					{
						Size = new Size( 0, 0 );
						ResizeWindowToFitTools();
					}
				}
				else
				{
					throw new ApplicationException( "The toolbar ScreenNumber property may be set only once!" );
				}
			}
		}

		/// <summary>
		/// Copied into every FeatureClickEventArgs by button_FeatureClick.
		/// </summary>
		public int StudyNumber
		{
			get { return m_studyNumber; }
			set { m_studyNumber = value; }
		}

		/// <summary>
		/// Exposes the live table, keyed by buttonId.
		/// </summary>
		public Hashtable Buttons
		{
			get { return m_buttons; }
		}

        
		///-----STATIC METHODS

		public static void InitializeToolbars( DisplayButtonFactory buttonFactory, string toolbarXML, bool isFile )
		{
			// A repeat call returns here without reading the new factory or XML.
			if( s_isInitialized )
            {
                log.Debug("InitializeToolbars(): Toolbars already initialized doing nothing");
				return;
            }

            // Recreated before the argument checks. A failure below leaves s_isInitialized false,
            // so a later call can retry.
            s_toolbars = new ArrayList(10);

			if( buttonFactory == null )
			{
				throw new ArgumentNullException( "buttonFactory must not be null");
			}
			s_buttonFactory = buttonFactory;

            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Parse;
            readerSettings.XmlResolver = null;

            // isFile decides whether toolbarXML is a location to open or the XML text itself.
            if (isFile)
            {
                using (XmlReader reader = XmlReader.Create(toolbarXML, readerSettings))
                {
                    s_ToolbarsDocument = new XPathDocument(reader);
                }
            }
            else
            {
                StringReader xmlString = new StringReader(toolbarXML);
                using (XmlReader reader = XmlReader.Create(xmlString, readerSettings))
                {
                    s_ToolbarsDocument = new XPathDocument(reader);
                }
            }

			XPathNavigator navigator = s_ToolbarsDocument.CreateNavigator();
			XPathNodeIterator iterator;
            // Only the first DISPLAY/toolbars match anywhere in the document is read.
            String xpression = "descendant::DISPLAY/toolbars";

			iterator = navigator.Select( xpression );
				
			if( iterator.MoveNext() == false )
			{
				throw new ApplicationException( "No toolbars in XML - there needs to be some" );
			}

			// must load these entries from configuration file
			XPathNodeIterator iterator1 = iterator.Current.Select( "@bitmapScale" );
			if( iterator1.MoveNext() )
			{
				// Invariant culture makes "1.5" parse the same on every system locale.
				s_bitmapScale = Convert.ToDouble( iterator1.Current.Value, NumberFormatInfo.InvariantInfo );
			}
			else
			{
				s_bitmapScale = 1.0f;
			}

			iterator1 = iterator.Current.Select( "@buttonSizePixels" );
			if( iterator1.MoveNext() )
			{
				// buttonSizePixels is required, and there is no default.
				s_buttonPixelSize = Convert.ToInt32( iterator1.Current.Value, System.Globalization.NumberFormatInfo.InvariantInfo );
			}
			else
			{
				throw new XmlException( "must set base button size for toolbar buttons in pixels - \"buttonSizePixels\" attribute" );
			}

			// must load these entries from configuration file
			int defaultScaledBitmapPixelSize = 0;
			// Required. It is passed to the factory only and not kept.
			iterator1 = iterator.Current.Select( "@defaultScaledBitmapPixelSize" );
			if( iterator1.MoveNext() )
			{
				defaultScaledBitmapPixelSize = Convert.ToInt32( iterator1.Current.Value, System.Globalization.NumberFormatInfo.InvariantInfo );
			}
			else
			{
				throw new XmlException( "must set the reference (scaled) bitmap size in pixels - \"defaultScaledBitmapPixelSize\" attribute" );
			}

            log.Info("InitializeToolbars(): Initializing Button Factory");
			// Runs only after every attribute parsed. Any exception above leaves the flag false.
			buttonFactory.InitializeFactory( s_bitmapScale, defaultScaledBitmapPixelSize );
			
			s_isInitialized = true;
		}

		/// <summary>
		/// After this call, constructing a named toolbar throws until InitializeToolbars runs
		/// again. Existing toolbars are not disposed.
		/// </summary>
		public static void CleanUpToolbars()
		{
            s_isInitialized = false;
			s_ToolbarsDocument = null;
            if (s_toolbars != null)
            {
                s_toolbars.Clear();
                s_toolbars = null;
            }
			s_buttonFactory = null;
            imageAreaStudies = null;
		}

         //
		// Methods
		//

		public DisplayBaseToolbar( String toolbarName, bool sizeToTools ) : base()
		{
			m_toolbarName = toolbarName;
			ComponentName = toolbarName;

			m_screenNumber = -1;
			m_sizeToTools = sizeToTools;

			// Allocated before the named-toolbar check, so a toolbar that throws has its
			// collections set.
			m_paletteToolbarHandlers = new ArrayList( 3 );

			m_buttons = new Hashtable( 10 );
			m_labels = new Hashtable();

            m_toolTip = new CustomToolTip(ToolTipType.Normal);
            m_toolTip.AutoPop = 32;

			
			
			// Named toolbars need the shared XML document and button factory, so
			// InitializeToolbars must have run first. Both constructors register the instance, once
			// the list exists, through a WeakReference, which keeps the static list from holding toolbars alive.
			if( m_toolbarName != "" )
			{
				if( s_buttonFactory == null
					|| s_ToolbarsDocument == null )
				{
					throw new ApplicationException( "InitializeToolbars must be called before a named toolbar (i.e, toolbarName != null) is created" );
				}

				s_toolbars.Add( new WeakReference( this ) );
			}
		}

		/// <summary>
		/// Creates no label table, palette handler list or tooltip. That is why ShowControls,
		/// ShutDown and SetToolTip check those for null.
		/// </summary>
		public DisplayBaseToolbar() : base()
		{
			m_toolbarName = "";
			m_buttons = new Hashtable( 10 );
			if( s_toolbars != null )
			{
				s_toolbars.Add( new WeakReference( this ) );
			}
			// InitializeComponent only calls ResumeLayout(false).
			InitializeComponent();
		}

		/// <summary>
		/// Returns early when nothing changes. Otherwise it toggles buttons, palette show buttons
		/// and labels together.
		/// </summary>
		public virtual void ShowControls( bool bShow )
		{
			if( bShow == m_showControls )
			{
				return;
			}
			m_showControls = bShow;

			// hide/show buttons
			if( m_buttons != null )
			{
				foreach( Control c in m_buttons.Values )
				{
					c.Visible = bShow;
				}
			}

			// hide/ show palette button
			if( m_paletteToolbarHandlers != null )
			{
				foreach( PaletteToolbarHandler pHandler in m_paletteToolbarHandlers )
				{
					if( pHandler != null )
					{
						pHandler.ShowPaletteButton( bShow );
					}
				}
			}

			// hide/show labels
			if( m_labels != null )
			{
				foreach( Control c in m_labels.Values )
				{
					c.Visible = bShow;
				}
			}
		}

		/// <summary>
		/// Counts only IButton children; labels and palette show buttons are ignored. Example: one
		/// button at (4,4) sized 32x32 has Right 36, giving a 40x40 client area.
		/// </summary>
		public void ResizeWindowToFitTools()
		{
			SuspendLayout();
            
			 Size toolsSize = new Size( 0, 0 );

			foreach( Control c in Controls )
			{
				if( c as IButton != null )
				{
					if( toolsSize.Width < ( c.Right + s_borderWidth ) )
					{
						toolsSize.Width = c.Right + s_borderWidth;
					}
					if( toolsSize.Height < ( c.Bottom + s_borderWidth ) )
					{
						toolsSize.Height =  c.Bottom + s_borderWidth;
					}
					ClientSize = toolsSize;
				}
			}
			ResumeLayout();
		}

		public virtual void FitButtonsToWindow()
		{
		}

		/// <summary>
		/// The name is uppercased before the lookup, so a toolbar named "Main" matches name="MAIN"
		/// in the XML. With no match, it logs and keeps the existing controls.
		/// </summary>
		protected void SetupButtons()
		{
			XPathNavigator navigator = s_ToolbarsDocument.CreateNavigator();
			XPathNodeIterator iterator;
			String xpression = "descendant::DISPLAY/toolbars/toolbar[@name = \"" +
				m_toolbarName.ToUpper() + "\"]";

			iterator = navigator.Select( xpression );
				
			if( iterator.MoveNext() == false )
			{
				log.Debug( "No buttons for toolbar : " + m_toolbarName  );
				return;
			}
			
			// Buttons come first, then labels, then the hook, so overrides see the full control
			// set.
			SetupButtons( iterator.Current );
			SetupLabels(  iterator.Current );
			OnAfterSetupControls();
		}

		/// <summary>
		/// Applies both layout and data from the descriptor.
		/// </summary>
		public virtual void SetupButtons( string xmlDescriptor )
		{
			UpdateToolbarFromXML( xmlDescriptor, false );
		}

		/// <summary>
		/// Update the toolbar with the given data.  This data can contain both toolbar layout and data
		/// or just data for the current toolbar.
		/// </summary>
		/// <param name="xmlDescriptor">The toolbar layout in xml format.</param>
		/// <param name="dataOnly">If true, only data will be used and the layout ignored.  False means
		/// the data and the layout will be used.</param>
		protected void UpdateToolbarFromXML( string xmlDescriptor, bool dataOnly )
		{
			// Compared by string value, and the descriptor is stored before parsing. Resending the
			// same string, even one that failed to load, returns here.
			if( xmlDescriptor == null || xmlDescriptor == "" || xmlDescriptor == currentXmlDescriptor )
			{
				return;
			}
			currentXmlDescriptor = xmlDescriptor;

			// The first height seen before any layout is applied becomes the collapsed height, and
			// every later call keeps it. When the layout is used, the expanded height then restarts
			// from that value and only grows while buttons and labels are added.
			if( m_collapsedHeight == -1 )
			{
				m_collapsedHeight = Height;
			}

			// A data-only update keeps the existing controls and the expanded height.
			if( dataOnly == false )
			{
				m_expandedHeight = m_collapsedHeight;
			}

			XPathNavigator navigator;
			XPathNodeIterator iterator;

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			// Malformed XML throws XmlException here, before any control changes.
			xmlDoc.LoadXml( xmlDescriptor );

			navigator = xmlDoc.CreateNavigator();
			// Takes the first toolbar element anywhere in the descriptor.
			iterator = navigator.Select( "descendant::toolbar" );
				
			if( iterator.MoveNext() == false )
			{
				log.Debug( "SetupButtons: <toolbar> element not found!" );

				return;
			}
			
			bool controlsSetup = false;
			if( dataOnly == false )
			{
				controlsSetup = true;
				
				SetupButtons( iterator.Current );
				SetupLabels(  iterator.Current );
			}
			
			// After a rebuild, a running timer means the pointer is over the toolbar, so the
			// toolbar shows in full; otherwise it collapses.
			if( m_autoExpand )
			{
				if( controlsSetup )
				{
					if( m_collapseTimer != null )
					{
						ExpandToolbar();
					}
					else
					{
						CollapseToolbar();
					}
				}
			}
			
			// The hook runs only when exactly one customData element exists. Zero or several skip
			// it.
			XmlNodeList customDataNodeList = xmlDoc.GetElementsByTagName( "customData" );
			if( customDataNodeList.Count == 1 )
			{
                OnParseCustomData(customDataNodeList[0] as XmlElement);
			}
			if( controlsSetup )
			{
				OnAfterSetupControls();
			}

            // These three steps also run for data-only updates.
            ResetTooltips();
            CheckResize();
			Refresh();
		}

		/// <summary>
		/// Resets the tooltips of all toolbar buttons.
		/// </summary>
		public virtual void ResetTooltips()
		{
			foreach( Control c in Controls )
			{
				DisplayToolbarButton db = c as DisplayToolbarButton;
				if( db != null )
				{
					SetToolTip( db, db.TooltipText );
				}
			}
		}

		/// <summary>
		/// Starts from the current size, and the height never changes. Each child whose Right
		/// exceeds the running width sets it to Right plus the border. Example: width 100 and
		/// children with Right 90 and 120 give 124.
		/// </summary>
		public Size GetSizeIfAllButtonsVisible()
		{
			Size requiredSize = new Size( 0, 0 );
			requiredSize.Width = Width;
			requiredSize.Height = Height;
			foreach( Control c in Controls )
			{
				if( c.Right > requiredSize.Width )
				{
					requiredSize.Width = c.Right + BorderWidth;
				}
			}

			return requiredSize;
		}

		/// <summary>
		/// Reports growth only; a shrinking need raises nothing.
		/// </summary>
		public void CheckResize()
		{
			Size requiredSize = GetSizeIfAllButtonsVisible();
			if( NeedResize != null )
			{
				if( requiredSize.Width > Width )
				{
					NeedResize( this, requiredSize.Width, requiredSize.Height );
				}
			}
		}

		/// <summary>
		/// Removing before adding keeps exactly one subscription of the static handler across
		/// repeated rebuilds. Overrides must call base to keep this.
		/// </summary>
		protected virtual void OnAfterSetupControls()
		{
			ExpandOverStudyViewer -= new ExpandOverStudyViewerHandler( DisplayController.OnToolbarExpandOverStudyViewer );
			ExpandOverStudyViewer += new ExpandOverStudyViewerHandler( DisplayController.OnToolbarExpandOverStudyViewer );
            
		}

		protected virtual void OnParseCustomData( XmlElement customDataNode )
		{

		}

		/// <summary>
		/// Tears down first: palette handlers are disposed, and every old button is removed from
		/// Controls and disposed when it is a Button.
		/// </summary>
		protected void SetupButtons(  XPathNavigator selectedToolbar )
		{
			// clear out any existing buttons
			foreach( PaletteToolbarHandler pHandler in m_paletteToolbarHandlers )
			{
				pHandler.Dispose();
			}
			m_paletteToolbarHandlers.Clear();
			System.Collections.IEnumerator myEnumerator = m_buttons.Values.GetEnumerator();
			while ( myEnumerator.MoveNext() )
			{
				Controls.Remove( (Control) myEnumerator.Current );
                Button removedButton = myEnumerator.Current as Button;
                if (removedButton != null)
                {
                    removedButton.Dispose();
                }
			}
			m_buttons.Clear();

			if ( selectedToolbar == null )
			{
				log.Debug( "No buttons for toolbar : " + m_toolbarName );
				return;
			}

			// Only direct child button elements of the toolbar node are read.
			XPathNodeIterator iterator = selectedToolbar.Select( "button" );
			while ( iterator.MoveNext() )
			{
				// Get the button ID
				int buttonID;
				XPathNodeIterator iteration;
				iteration = iterator.Current.Select( "@buttonId" );
				if( iteration.MoveNext() )
				{
					buttonID = Convert.ToInt32( iteration.Current.Value, NumberFormatInfo.InvariantInfo );
				}
				else
				{
					// Buttons created before the bad entry stay in place.
					throw new XmlException( "must set button ID for button - \"buttonId\" attribute" );
				}

				// Get the Location
				double positionX;
				iteration = iterator.Current.Select( "@positionX" );
				if( iteration.MoveNext() )
				{
					positionX = Convert.ToDouble( iteration.Current.Value, System.Globalization.NumberFormatInfo.InvariantInfo );
				}
				else
				{
					positionX = 0.0f;
				}

				double positionY;
				
				iteration = iterator.Current.Select( "@positionY" );
				if( iteration.MoveNext() )
				{
					positionY = Convert.ToDouble( iteration.Current.Value, NumberFormatInfo.InvariantInfo );
				}
				else
				{
					positionY = 0.0f;
				}

				// Get the size
				double scaleX;
				iteration = iterator.Current.Select( "@scaleX" );
				if( iteration.MoveNext() )
				{
					scaleX = Convert.ToDouble( iteration.Current.Value, NumberFormatInfo.InvariantInfo );
				}
				else
				{
					scaleX = 1.0f;
				}

				double scaleY;
				iteration = iterator.Current.Select( "@scaleY" );
				if( iteration.MoveNext() )
				{
					scaleY = Convert.ToDouble( iteration.Current.Value, NumberFormatInfo.InvariantInfo );
				}
				else
				{
					scaleY = 1.0f;
				}

				// Get the palettetoolbar
				String paletteToolbar = "";
				iteration = iterator.Current.Select( "@paletteToolbar" );
				if( iteration.MoveNext() )
				{
					paletteToolbar = iteration.Current.Value;
				}
				else
				{
					paletteToolbar = "";
				}

				// Example: positionX 2 and positionY 0 with a 32-pixel unit and a border of 4
				// place the button at (68,4). The int casts truncate.
				Point location = new Point( (int)( s_buttonPixelSize * positionX ) + BorderWidth, (int)( s_buttonPixelSize * positionY ) + BorderWidth );
				Size size = new Size( (int)( s_buttonPixelSize * scaleX ), (int)( s_buttonPixelSize * scaleY ) );
				IButton button = null;
				// A factory exception is logged and that entry skipped. A null result is skipped
				// further down.
				try
				{
					button = s_buttonFactory.CreateButton( buttonID, m_screenNumber, location, size, this );
				}
				catch(Exception e)
				{
                    ExceptionLogger.LogException(e,"Unable to create button: "+ buttonID,true,true);
					
                    continue;
				}

				if ( button != null )
				{
					DisplayToolbarButton toolbarButton = button as DisplayToolbarButton;
					// AccessMode must equal "STUDY" exactly, case included. The feature state then
					// follows the session's authorization for the study.
					if( toolbarButton != null && StudyContext != null )
					{
						if ( toolbarButton.AccessFunction != null && toolbarButton.AccessMode.Equals("STUDY") )
						{
							toolbarButton.Feature.set_state( LoginSessionManager.IsAuthorizedForStudy( toolbarButton.AccessFunction, StudyContext.GlobalStudyId ), true );
						}

                    }
						
					// increase height if needed
					if( m_expandedHeight < ( location.Y + size.Height + BorderWidth ) )
					{
						m_expandedHeight = location.Y + size.Height + BorderWidth;
					}

					// Throws on a duplicate buttonId after the button was created.
					m_buttons.Add( buttonID, button );
					button.FeatureClick += new FeatureClickEventHandler( button_FeatureClick );
                        
					if( paletteToolbar != "" )
					{
						// The handler adds a show-palette button, one grid unit wide, to the right
						// of this button.
						PaletteToolbarHandler paletteToolbarHandler = new PaletteToolbarHandler( button, paletteToolbar, s_buttonPixelSize, s_bitmapScale, this );
						m_paletteToolbarHandlers.Add( paletteToolbarHandler );
						paletteToolbarHandler.FeatureClick += new FeatureClickEventHandler( button_FeatureClick );
					}
					OnAddFeatureButton( button );

					// connect button's tooltip events
					button.TooltipChanged += new TooltipChangedHandler( button_TooltipChanged );
				}
			}
		}

		/// <summary>
		/// Removes and disposes every existing label before reading new ones.
		/// </summary>
		protected void SetupLabels( XPathNavigator selectedToolbar )
		{
			System.Collections.IEnumerator myEnumerator = m_labels.Values.GetEnumerator();
			while ( myEnumerator.MoveNext() )
			{
				Controls.Remove( (Control) myEnumerator.Current );
				((Control) myEnumerator.Current).Dispose();
			}
			m_labels.Clear();

			if ( selectedToolbar == null )
			{
				log.Debug( "No labels for toolbar : " + m_toolbarName );
				return;
			}

			XPathNodeIterator iteration;
			XPathNodeIterator iterator; 
			// Only direct child label elements are read.
			iterator = selectedToolbar.Select( "label" );
			while ( iterator.MoveNext() )
			{
				// Get the Location
				double positionX;
				iteration = iterator.Current.Select( "@positionX" );
				if( iteration.MoveNext() )
				{
					positionX = Convert.ToDouble( iteration.Current.Value, NumberFormatInfo.InvariantInfo );
				}
				else
				{
					positionX = 0.0f;
				}

				double positionY;
				
				iteration = iterator.Current.Select( "@positionY" );
				if( iteration.MoveNext() )
				{
					positionY = Convert.ToDouble( iteration.Current.Value, NumberFormatInfo.InvariantInfo );
				}
				else
				{
					positionY = 0.0f;
				}

				// Get the size
				double scaleX;
				iteration = iterator.Current.Select( "@scaleX" );
				if( iteration.MoveNext() )
				{
					scaleX = Convert.ToDouble( iteration.Current.Value, NumberFormatInfo.InvariantInfo );
				}
				else
				{
					scaleX = 1.0f;
				}

				double scaleY;
				iteration = iterator.Current.Select( "@scaleY" );
				if( iteration.MoveNext() )
				{
					scaleY = Convert.ToDouble( iteration.Current.Value, NumberFormatInfo.InvariantInfo );
				}
				else
				{
					scaleY = 1.0f;
				}

				// Get the text
				String text;
				iteration = iterator.Current.Select( "@text" );
				if( iteration.MoveNext() )
				{
					text = iteration.Current.Value;
				}
				else
				{
					text = "";
				}

				// Get the identifier
				String identifier = "";
				iteration = iterator.Current.Select( "@identifier" );
				if( iteration.MoveNext() )
				{
					identifier = iteration.Current.Value;
				}
				
				// Uses the same grid and border as buttons.
				Point location = new Point( (int)( s_buttonPixelSize * positionX ) + BorderWidth, (int)( s_buttonPixelSize * positionY ) + BorderWidth );
				Size size = new Size( (int)( s_buttonPixelSize * scaleX ), (int)( s_buttonPixelSize * scaleY ) );
				
				// increase height if needed
				if( m_expandedHeight < ( location.Y + size.Height + BorderWidth ) )
				{
					m_expandedHeight = location.Y + size.Height + BorderWidth;
				}

				Label label = new Label();
				label.SetBounds( location.X, location.Y, size.Width, size.Height );
				label.Text = text;
				label.BackColor = GuiColors.ButtonBackColor;
				label.ForeColor = GuiColors.ButtonForeColor;

				// Get the smallest font that will fit the label.
				// This might still allow it to expand out of the bounds though...
				if (labelFont == null)
				{
					// Computed once per toolbar and reused for every later label. It is sized by
					// the first label's text and height: starting from the font's line height, the
					// size drops by 1 until the measured text height fits.
					labelFont = GuiFonts.SmallRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);
					float scaledFontSize = labelFont.Height;
				
					using( Graphics graphics = this.CreateGraphics() )
					{
						Font temp = new Font(labelFont, labelFont.Style);
						while (Convert.ToInt32(graphics.MeasureString(text, temp).Height) > label.Height)
						{
							scaledFontSize -= 1.0f;							
							FontFamily fontFamily = temp.FontFamily;
							temp.Dispose();
							temp = new Font(fontFamily, scaledFontSize);
						}
						labelFont = temp;
					}
					
				}
				label.Font = labelFont;
                
				// A label without an identifier is keyed by itself, so it is never replaced.
				if( identifier != "" )
				{
					m_labels[identifier] = label;
				}
				else
				{
					m_labels[ label ] = label;
				}

				Controls.Add( label );
			}
		}
        
		/// <summary>
		/// Last descriptor passed to UpdateToolbarFromXML.
		/// </summary>
		protected String currentXmlDescriptor;
		protected Font labelFont = null;
		/// <summary>
		/// True once SetParentToolTipControl installs a tooltip; Dispose then leaves that tooltip
		/// alone.
		/// </summary>
		bool m_bExternalTooltip = false;

		private void InitializeComponent()
		{
			// 
			// DisplayBaseToolbar
			// 
			ResumeLayout(false);
		}

		public event FeatureClickEventHandler FeatureClick;


		/// <summary>
		/// The Handled flag lets a given args object pass through here once. The toolbar's screen,
		/// study number and study context are stamped first.
		/// </summary>
		protected void button_FeatureClick( object source, FeatureClickEventArgs eventArgs )
		{
			if( eventArgs.Handled == false )
			{
				eventArgs.FeatureScreenNumber = m_screenNumber;
				eventArgs.FeatureStudyNumber = m_studyNumber;
				eventArgs.FeatureStudy = m_studyContext;

				OnFeatureClick( source, eventArgs );
				eventArgs.Handled = true;

			}
		}

		/// <summary>
		/// Raised with the stamped args; overrides can intercept before subscribers see them.
		/// </summary>
		protected virtual void OnFeatureClick( object source, FeatureClickEventArgs eventArgs )
		{
			if( FeatureClick != null )
			{
				FeatureClick( source, eventArgs );
			}
		}

		/// <summary>
		/// A press on the toolbar surface inside a visible DisplayToolbarButton is forwarded to
		/// that button. The point is translated via screen coordinates: a button at (36,4) clicked
		/// at (40,10) receives (4,6). Only the first match is used.
		/// </summary>
		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );

			Point point = new Point( e.X, e.Y );
			foreach( Control c in Buttons.Values )
			{
				if( c.Visible
					&& c as DisplayToolbarButton != null )
				{
					if( c.Bounds.Contains( point ) )
					{
						point = PointToScreen( point );
						point = c.PointToClient( point );

						MouseEventArgs mouseEventArgs = new MouseEventArgs( e.Button, e.Clicks, point.X, point.Y, e.Delta );
 						
						// Found the button
						(c as DisplayToolbarButton).HandleMouseDown( mouseEventArgs );
						break;
					}
				}
			}
		}

		
		/// <summary>
		/// Reuses one timer and restarts it on every entry, so the one-second check starts over.
		/// </summary>
		protected override void OnMouseEnter( EventArgs e )
		{
			base.OnMouseEnter( e );
			if( m_autoExpand == false )
			{
				return;
			}
			if ( m_collapseTimer == null )
			{
				m_collapseTimer = new System.Windows.Forms.Timer();
				m_collapseTimer.Tick += new EventHandler(m_collapseTimer_Tick);
			}

			m_collapseTimer.Interval = 1000;	// 1 second
			m_collapseTimer.Start();

			ExpandToolbar();
		}

        
		/// <summary>
		/// Outside the toolbar, it stops and drops the timer, which marks the collapsed state, then
		/// collapses. Inside, it re-expands if the height fell short.
		/// </summary>
		private void m_collapseTimer_Tick(object source, EventArgs e)
		{

			if ( Disposing || IsDisposed )
			{
				return;
			}
			if ( ClientRectangle.Contains( PointToClient( Control.MousePosition ) ) == false )
			{
				if ( m_collapseTimer != null )
				{
					m_collapseTimer.Stop();
					m_collapseTimer.Dispose();
					m_collapseTimer = null;
				}

				CollapseToolbar();
			}
			else
			{
				if ( Height < m_expandedHeight )
				{
					ExpandToolbar();
				}
			}
		}

        /// <summary>
        /// Called When a new button is added
        /// </summary>
        /// <param name="b">the added button</param>
		protected virtual void OnAddFeatureButton( IButton b )
		{
		}

		/// <summary>
		/// The tooltip is disposed only if this toolbar owns it. Events are cleared whether or not
		/// disposing is true.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( m_collapseTimer != null )
				{
					m_collapseTimer.Stop();
					m_collapseTimer.Dispose();
					m_collapseTimer = null;
				}
                if (m_toolTip != null && m_bExternalTooltip == false)
                {
                    m_toolTip.Dispose();
                }

			}

			NeedResize = null;
			ExpandOverStudyViewer = null;
			base.Dispose( disposing );
		}

		/// <summary>
		/// Hides every control whose bottom reaches the collapsed height and remembers it for
		/// ExpandToolbar. The container bottom moves by the height change: collapsing from 80 to 40
		/// subtracts 40. Subscribers then get an empty rectangle.
		/// </summary>
		protected void CollapseToolbar()
		{
			SuspendLayout();
			foreach( Control c in Controls )
			{
				if( c.Bottom >= m_collapsedHeight )
				{
					c.Visible = false;
					m_hiddenControls.Add( c );
				}
			}
			ResumeLayout();

			int WorklistHeightToReshow = ContainerDetail.BottomAbsolute;
			WorklistHeightToReshow += m_collapsedHeight - Height;
			ContainerDetail.BottomAbsolute = WorklistHeightToReshow;

			ContainerDetail.UpdateContainerLocationAndSize();
			Height = m_collapsedHeight;

			if ( ExpandOverStudyViewer != null )
			{
				Rectangle emptyRectangle = new Rectangle( 0, 0, 0, 0 );
				ExpandOverStudyViewer( m_screenNumber, m_toolbarName, emptyRectangle );
			}
			Refresh();
		}

		/// <summary>
		/// Shows the remembered controls, moves the container bottom by the gained height, and
		/// reports the strip below the old height. Example: expanding from 40 to 80 reports a
		/// 40-pixel band starting 40 pixels below the toolbar's screen top.
		/// </summary>
		protected void ExpandToolbar()
		{
			

			int oldHeight = Height;
			int heightDelta = m_expandedHeight - Height;
			SuspendLayout();
			foreach( object o in m_hiddenControls )
			{
				(o as Control).Visible = true;				
			}
			m_hiddenControls.Clear();
			ResumeLayout();

			int WorklistHeightToReshow = ContainerDetail.BottomAbsolute;
			WorklistHeightToReshow += heightDelta;
			ContainerDetail.BottomAbsolute = WorklistHeightToReshow;
			ContainerDetail.UpdateContainerLocationAndSize();

			Height = m_expandedHeight;

			// No event when the height did not grow.
			if ( ExpandOverStudyViewer != null && heightDelta > 0 )
			{
				Rectangle overlappedRectangle = RectangleToScreen( ClientRectangle );
				overlappedRectangle.Y += oldHeight;
				overlappedRectangle.Height = heightDelta;
				ExpandOverStudyViewer( m_screenNumber, m_toolbarName, overlappedRectangle );
			}
			Refresh();
		}


		/// <summary>
		/// Reading c.Handle creates the control's window handle if it does not exist yet.
		/// </summary>
		protected void SetToolTip( Control c, string tooltip )
		{
			if ( m_toolTip != null )
			{
				m_toolTip.SetBalloonText( c, c.Handle, tooltip );
                m_toolTip.MaximumWidth = MAXIMUM_TOOLTIP_WIDTH; 
			}
		}

		/// <summary>
		/// Keeps the tooltip in sync when a button changes its text.
		/// </summary>
		private void button_TooltipChanged( IButton source, string tooltip )
		{
			Control c = source as Control;
			if ( c != null )
			{
				SetToolTip( c, tooltip );
			}
		}

		/// <summary>
		/// Sets another toolTip control to be used.  Useful in cases where a toolbar exists outside of a control
		/// that it can contain its toolTips; the tooltips window is controlled externally and passed in here
		/// </summary>
		/// <param name="parentTooltips">control that will act act as the parent for the toolbars tooltips</param>
		public void SetParentToolTipControl( CustomToolTip parentTooltips )
		{
			// A null argument leaves the current tooltip in use.
			if ( parentTooltips == null )
				return;

			// An owned tooltip is disposed before replacement. An external one is never disposed
			// here.
			if ( m_bExternalTooltip == false && m_toolTip != null )
			{
				m_toolTip.Dispose();
			}
			this.m_bExternalTooltip = true;

			m_toolTip = parentTooltips;


			// Reapplies every button's text to the new tooltip.
			ResetTooltips();
		}
        /// <summary>
        /// Called when you no longer wish the toolbar to be used.
        /// </summary>
        public override void ShutDown()
        {
            // The timer is stopped first so a tick cannot run collapse logic during teardown.
            if (m_collapseTimer != null)
            {
                m_collapseTimer.Stop();
                m_collapseTimer.Dispose();
                m_collapseTimer = null;
            }
            base.ShutDown();

            #region RemoveDanglingEventRegistrations
            //This was done following the discovery of a memory leak. It is unclear whether this
            //fixes the problem

            foreach(Control c in Controls)
            {
                // Every DisplayToolbarButton child gets ShutDown before the collections are
                // cleared.
                DisplayToolbarButton button = c as DisplayToolbarButton;
                if (button != null)
                {
                    button.ShutDown();
                }
            }
            // Handlers are disposed, which removes their show buttons and relay subscribers.
            if (m_paletteToolbarHandlers != null)
            {
                for (int i = 0; i < m_paletteToolbarHandlers.Count; i++)
                {
                    PaletteToolbarHandler  pth = m_paletteToolbarHandlers[i] as PaletteToolbarHandler;
                    if (pth != null)
                        pth.Dispose();

                }
            }
          
            // Button images are disposed before their buttons, and the table is emptied.
            if (m_buttons != null)
            {
                System.Collections.IEnumerator myEnumerator = m_buttons.Values.GetEnumerator();
                while (myEnumerator.MoveNext())
                {
                    Button b = myEnumerator.Current as Button;
                    if (b != null)
                    {
                        if (b.Image != null)
                        {
                            b.Image.Dispose();
                        }
                       b.Dispose();
                    }
                }
                m_buttons.Clear();
            }
            // Clearing these drops every subscriber, including the static controller handler.
            NeedResize = null;
            ExpandOverStudyViewer = null;
            #endregion
        }
	}



}

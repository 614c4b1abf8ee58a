using System;
using System.Xml;
using System.IO;
using System.Xml.XPath;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using ZenlaDex.Pacs.Framework;


using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using Quatenex.Healthcare.Impax.Integrations.PluginFramework;
using Quatenex.Healthcare.Impax.Integrations.ViewerPlugin;
namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// This factory encapsulates the creation and intialization of Features into
	/// buttons, plugin tools menu, and other tools.
	/// </summary>
	public class DisplayButtonFactory 
	{
		/// <summary>
		/// Stores the IXPathNavigable metadata from the XML file.
		/// </summary>
		static XPathDocument	s_buttonDetailDocument;

		/// <summary>
		/// Logging.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(DisplayButtonFactory));

		/// <summary>
		/// Ensure singleton.
		/// </summary>
		static bool	s_isInitialized = false;

		/// <summary>
		/// Store some common expressions in a hash table to avoid parsing each one.
		/// </summary>
		static Hashtable s_featureGroupExpressions = new Hashtable();

		/// <summary>
		/// Map from feature group value to label.
		/// </summary>
		static Hashtable s_menuFeatureGroups = new Hashtable();

		/// <summary>
		/// For DPI Support
		/// </summary>
		private static double s_bitmapScale = 1.0;
		/// <summary>
		/// Zero until InitializeFactory runs; icon and menu sizes are derived from it, so a button
		/// built before initialization gets zero-sized bitmaps.
		/// </summary>
		private static int 	  s_defaultScaledBitmapPixelSize = 0;
		public static int DefaultScaledBitmapPixelSize
		{
			get { return s_defaultScaledBitmapPixelSize; }
		}

		/// <summary>
		/// Creates the factory from the button specifications.
		/// </summary>
		/// <param name="buttonDetailsXML">File from which to read the button specifications</param>
		/// <param name="isFile">specifies wheter the buttonDetailsXML param is a path to a file (XML file), 
		/// 					 or the string contain the button specs</param>
		/// 
		public DisplayButtonFactory(string buttonDetailsXML, bool isFile)
		{
			// The parsed document is static, so a second factory replaces the first one's document
			// even though an already initialized factory will not read it again.
			if (isFile) {
				s_buttonDetailDocument = new XPathDocument(buttonDetailsXML);
			} else {
				StringReader stringReader = new StringReader(buttonDetailsXML);
				s_buttonDetailDocument = new XPathDocument(stringReader);
			}
		}
		/// <summary>
		/// return the factory into its static uninitialized state.
		/// </summary>
		static public void Cleanup()
		{
			// Clearing the flag lets the next InitializeFactory reread the XML; the cached
			// expressions must go with it or stale group values would be reused.
			s_isInitialized = false;
			s_menuFeatureGroups.Clear();
			s_featureGroupExpressions.Clear();
			s_buttonDetailDocument = null;
		}

		/// <summary>
		/// Create a factory with a list of valid features in a provided XML file.
		/// </summary>
		/// <param name="bitmapScale">The bitmap scale</param>
		/// <param name="defaultScaledBitmapPixelSize">The default pixel size of the scaled image</param>
		public void InitializeFactory(double bitmapScale, int defaultScaledBitmapPixelSize)
		{
			// Don't create again
			if (s_isInitialized) 
			{
				log.Debug("InitializeFactory(): Button factory already initialized doing nothing");
				return;
			}
			// The bitmap provider and the button colours are set before any XML is read, so they
			// are in place even if parsing throws below.
			BitmapResourceProvider.Instance.Initialize(bitmapScale,defaultScaledBitmapPixelSize);
			DisplayToolbarButton.UnhighlightedBackColor = ZenlaDex.Framework.GuiColors.AvailableButtonBackColor;
			DisplayToolbarButton.HighlightedBackColor	= ZenlaDex.Framework.GuiColors.ActiveButtonBackColor;
			
			s_bitmapScale = bitmapScale;
			s_defaultScaledBitmapPixelSize = defaultScaledBitmapPixelSize;
			
			XPathNavigator		navigator = s_buttonDetailDocument.CreateNavigator();
			// Feature groups are read before buttons because button featureGroups expressions can
			// only refer to group ids already in the cache.
			XPathNodeIterator buttonNodes = navigator.Select("descendant::DISPLAY/FEATURE_GROUPS/FEATURE_GROUP");
			
			string id, expressionText, label;
			int featureGroupValue;
			XPathNodeIterator matchingValues;
			
			// Evaluate all feature group expressions as we read them
			while (buttonNodes.MoveNext())
			{
				matchingValues = buttonNodes.Current.Select("@id");
				if (!matchingValues.MoveNext())
				{
					// A group without id or value stops initialization; s_isInitialized stays
					// false, so a later call tries again from the start.
					throw new XmlException("must set feature group identifier - \"id\" attribute");
				}
				id = matchingValues.Current.Value;
				
				matchingValues = buttonNodes.Current.Select("@value");
				if (!matchingValues.MoveNext())
				{
					throw new XmlException("must set feature group value - \"value\" attribute");
				}
				expressionText = matchingValues.Current.Value;

				// Will get entered as an ID expression
				featureGroupValue = EvaluateFeatureGroupExpression(id, expressionText);

				matchingValues = buttonNodes.Current.Select("@lrIdentifier");
				if (matchingValues.MoveNext())
				{
					label = matchingValues.Current.Value;
					if (label != "") 
					{
						// Groups without a label still count for expressions but never appear in
						// the menu label map.
						s_menuFeatureGroups[featureGroupValue] = label;
					}
				}
			}

			buttonNodes = navigator.Select("descendant::DISPLAY/BUTTON_DETAIL/BUTTON");
			// These locals live outside the loop, so an optional attribute a button leaves out
			// (accessMode) keeps the previous button's value.
			int featureID = 0;
			int numStates = 0;
			string accessFunction = "";
			string shortText = "";
			int featureGroups = -1;

			FeatureAccessMode mode = FeatureAccessMode.USER;
			string buttonImage = "";

			string toolTip ="";
			bool highlight = false;

			string buttonName="";
			/* Create the feature state container for each state of this feature */
			while (buttonNodes.MoveNext()){

				XPathNodeIterator buttonProperties = buttonNodes.Current.Select("@id");
				if (buttonProperties.MoveNext()){
					// Convert.ToInt32 throws FormatException on a non-numeric id, which aborts the
					// whole initialization.
					featureID = System.Convert.ToInt32(buttonProperties.Current.Value);
				}
				else{
					throw new System.Xml.XmlException("must have featureID for button - \"id\" attribute");
				}

				buttonProperties = buttonNodes.Current.Select("@name");
				if (buttonProperties.MoveNext())
				{
					buttonName = LR.GetString(buttonProperties.Current.Value);
				}
				else
				{
					buttonName ="";
				}

				buttonProperties = buttonNodes.Current.Select("@numberOfStates");
				if (buttonProperties.MoveNext()){
					numStates = System.Convert.ToInt32(buttonProperties.Current.Value);
				}
				else{
					throw new System.Xml.XmlException("must set number of states for button - \"numberOfStates\" attribute");
				}

				buttonProperties = buttonNodes.Current.Select("@accessFunction");
				if (buttonProperties.MoveNext()){
					accessFunction = buttonProperties.Current.Value;
				}
				else
				{
					accessFunction = null;
				}

				buttonProperties = buttonNodes.Current.Select("@accessMode");
				if (buttonProperties.MoveNext()){
					if (buttonProperties.Current.Value == "USER")
					{
						mode = FeatureAccessMode.USER;
					}
					else if (buttonProperties.Current.Value == "STUDY")
					{
						mode = FeatureAccessMode.STUDY;
					}
					else
					{
						// An unknown mode is only logged; the button keeps whatever mode the
						// previous button had.
						log.Error("Invalid access mode specified in list of feature buttons.");
					}
				}
				else if (accessFunction != null)
				{
					// Only log if the user is trying to set an access function without setting access mode.
					log.Error("Access function was specified without providing Access mode in list of feature buttons.");
				}
				

				buttonProperties = buttonNodes.Current.Select("@featureGroups");
				if (buttonProperties.MoveNext()){
					expressionText = buttonProperties.Current.Value.ToString();
					// An empty key means the button's expression is cached under its own text
					// only; -1 comes back if any group id is unknown.
					featureGroups = EvaluateFeatureGroupExpression("", expressionText);
				}
				else
				{
					featureGroups = -1;
				}
				

				buttonProperties = buttonNodes.Current.Select("@shortText");
				if (buttonProperties.MoveNext())
				{
					shortText = buttonProperties.Current.Value;
				}
				else
				{
					shortText = "";
				}
				// Registered before images are loaded, so a failure in the image loop leaves a
				// registered state with unset infos.
				FeatureState state = new FeatureState (featureID, FeatureStateProvider.NumberOfScreens, numStates, shortText, featureGroups, accessFunction, mode, buttonName);
				FeatureStateProvider.RegisterFeature(featureID, state);

				/* Store a custom Button Class Name */
				buttonProperties = buttonNodes.Current.Select("@guiClass");
				if (buttonProperties.MoveNext()){
					state.SetAttribute("GuiClass", buttonProperties.Current.Value);
				}


				/* Store if this featureID should be set as the selected featureID, 
				 * default is true. */
				buttonProperties = buttonNodes.Current.Select("@setAsSelectedFeature");
				if (buttonProperties.MoveNext())
				{
					// Only the exact lowercase "true" counts; any other value, including "True",
					// means false.
					state.SetAttribute("SetAsSelectedFeature", buttonProperties.Current.Value.Equals("true"));
				}
				else
				{
					// The value will be true by default if the attribute is not specified.
					state.SetAttribute("SetAsSelectedFeature", true);
				}

				/* Load each image for the different states of this feature */
				int stateNum = 0;
				XPathNodeIterator images = buttonNodes.Current.Select("IMAGE");
				while (images.MoveNext()){
					buttonProperties = images.Current.Select("@identifier");
					if (buttonProperties.MoveNext()){
						buttonImage = buttonProperties.Current.Value;
					}
					else{
						throw new System.Xml.XmlException("must specify \"identifer\" attribute for button image");
					}

					buttonProperties = images.Current.Select("@highlight");
					if (buttonProperties.MoveNext()){
						// Any nonzero integer turns highlight on; a non-numeric value throws.
						highlight = System.Convert.ToInt32(buttonProperties.Current.Value) != 0;
					}
					else{
						highlight = false;
					}

					buttonProperties = images.Current.Select("@tooltipID");
					if (buttonProperties.MoveNext())
					{
						toolTip = LR.GetString(buttonProperties.Current.Value);
					}


					bool preserveSize = false;
					buttonProperties = images.Current.Select("@preserveSize");
					if (buttonProperties.MoveNext())
					{
						preserveSize = buttonProperties.Current.Value.Equals("true");
					}
					/* Retrieve the high res image used as the feature's button icon */
					Bitmap _featureBitmap = ImpaxGraphics.GetScaledBitmap(buttonImage,s_bitmapScale, Color.Cyan);
					// Icons not matching the default square size are reloaded at that size unless
					// preserveSize is set; e.g. default 32 and scaled 40x40 gives a reload at
					// 32x32.
					if(!preserveSize && _featureBitmap != null){
						if (_featureBitmap.Width != s_defaultScaledBitmapPixelSize
						|| _featureBitmap.Height != s_defaultScaledBitmapPixelSize)
							_featureBitmap = ImpaxGraphics.GetBitmap(buttonImage, s_defaultScaledBitmapPixelSize, s_defaultScaledBitmapPixelSize, Color.Cyan);
					}
					/* Retrieve the low res image used in the feature's drop down menu */
					
					int bitmapSizeOfMenuX = (int)(s_defaultScaledBitmapPixelSize * FeatureStateProvider.MenuBitmapScale);
					// The menu size follows the default pixel size times the menu scale, e.g. 32 *
					// 0.5 gives 16x16.
					int bitmapSizeOfMenuY = (int)(s_defaultScaledBitmapPixelSize * FeatureStateProvider.MenuBitmapScale);

					if(preserveSize && _featureBitmap != null)
					{
						bitmapSizeOfMenuX = _featureBitmap.Width;
						bitmapSizeOfMenuY = _featureBitmap.Height;
					}

				// A missing icon leaves _featureBitmap null, and then no menu bitmap is made.
				Bitmap	_menuBitmap = _featureBitmap != null ? new Bitmap(_featureBitmap,new Size(bitmapSizeOfMenuX,bitmapSizeOfMenuY)) : null;

					FeatureStateInfo info = new FeatureStateInfo (_featureBitmap, _menuBitmap, 
									  					buttonImage, 
									  					toolTip, highlight);
					state.SetInfo(stateNum, info);
					stateNum++;
					// IMAGE elements beyond numberOfStates are ignored.
					if (stateNum >= numStates)
						break;
				}
				/* Assume lower bitmaps are images of off for the rest of the states */
				for (int i=stateNum; stateNum > 0 && i<numStates; i++)
				{
					// Missing states reuse the last loaded image; with no IMAGE at all, no state
					// info is set here.
					state.SetInfo(i, state.GetInfo(i-1));
				}
			}


			// Create the GII toolbar buttons in order to add into the display toolbar
			CreateGIIPluginButtons();


			log.Info("InitializeFactory(): Initialized");
			s_isInitialized = true;
		}



		/// <summary>
		/// Creates ALL GII feature buttons (and state controllers).
		/// This method works as follows:
		/// 1. queries the ZenlaDex.Framework.LoginSessionManager.GetDefaultSession().LoginResult is querried for licensed
		/// GII Plugins
		/// 2. creates an instance of the GII infrastructure.
		/// 3. queries the plugin infrastructure for the installed plugins.
		/// 4. creates the buttons and state(controllers) for the licensed GII plugins.
		/// </summary>
		private void CreateGIIPluginButtons()
		{
			log.Debug("CreateGIIPluginButtonsAbout to create local instance of ImpaxViewerPlugins");
			ArrayList licensedPluginsList = new ArrayList();
			// This test plugin id is always passed as licensed, whatever the login license says.
			licensedPluginsList.Add("GII_QUATENEX_TEST"); 
			string licensedFeatures = ZenlaDex.Framework.LoginSessionManager.GetDefaultSession().LoginResult.LicenseTicket.LicensedFeatures;
			char[] seperators = new	Char [] {'^', '|'};
			// Both '^' and '|' separate license entries; empty pieces are dropped by the length
			// check below.
			string[] listOfLicensedFeatures = licensedFeatures.Split(seperators);
			foreach(string feature in listOfLicensedFeatures)
			{
				// GII must be the 1st 4 characters in the name.
				if(feature.Length > 3)
					if(((feature.Substring(0,4)).ToUpper() == "GII_"))
						licensedPluginsList.Add(feature);
			}

			//	ImpaxViewerPlugins implmenets a singleton architecture
			ImpaxViewerPlugins giiPluginInfrastructure = 
						ImpaxViewerPlugins.GetInstance(new GenericImagingIntegration.GIILogger("Quatenex.Healthcare.Impax.Integrations.PluginFramework"));

			string licensedPluginsText = "";
			foreach (string licensedPlugin in licensedPluginsList)
			{
				licensedPluginsText += licensedPlugin;
				licensedPluginsText += "\t";
			}
			log.Debug("CreateGIIPluginButtonsAbout to setup the 'allowed' plugins' IDs to the ImpaxViewerPlugins instance. The list of licensed GII plugins is: "+licensedPluginsText);
			giiPluginInfrastructure.SetLicensedPlugins(
				(string[])licensedPluginsList.ToArray(typeof(string)));

			ImpaxViewerPluginInstance[] giiLicensedAndInstalledPluginsList;
			string buttonToolTipText;
			string buttonShortText;
			FeatureState fetaureState;
			Bitmap pluginIcon;
			Bitmap featureBitmap;
			Bitmap featureMenuBitmap;
			FeatureStateInfo featureStateInfo;
			bool toHighlight;
			try
			{
				log.Debug("CreateGIIPluginButtonsAbout to retrieve the list of all installed (and licensed) plugins");
				giiLicensedAndInstalledPluginsList = giiPluginInfrastructure.GetPlugins();

				/* Create the feature state container for each state of GII features */
				log.Debug("CreateGIIPluginButtonsFound "+giiLicensedAndInstalledPluginsList.Length+" licensed plugins installed");
				foreach (ImpaxViewerPluginInstance plugin in giiLicensedAndInstalledPluginsList)
				{
					log.Debug("CreateGIIPluginButtonsAbout to setup feature button for the plugin found: \nPluginID: "+plugin.PluginId+ "\nfeatureID: "+plugin.FeatureId+
						"\nand tooltip: "+plugin.ToolTip);

					buttonToolTipText = "";
					buttonShortText ="";
					
					if (plugin.ToolTip!= null)
					{
						buttonToolTipText = plugin.ToolTip;
						buttonShortText = plugin.ToolTip;
					}
					
					if (buttonShortText.Length == 0)
					{
						log.Debug("CreateGIIPluginButtonsAn empty tooltip exists for the feature.");
					}
					
					// Create the feature state object encapsulating the GII feature.
					// Access mode is USER (now) because the display of the GII features will be controlled by the administrator.
					log.Debug("CreateGIIPluginButtonsAbout to create featureState for the feature");
					// Plugin buttons always have two states and feature group value 2; the tooltip
					// also serves as short text.
					fetaureState = new FeatureState(plugin.FeatureId, FeatureStateProvider.NumberOfScreens, 2, buttonToolTipText, 
						2, null, FeatureAccessMode.USER, null);
					if (fetaureState== null )
					{
						log.Error("CreateGIIPluginButtonsFail to create a feature state for the feature - featureID="+plugin.FeatureId);
						continue;
					}
					
					// Register the state object 
					log.Debug("CreateGIIPluginButtonsAbout to register the feature into the FeatureProvider.");
					FeatureStateProvider.RegisterFeature(plugin.FeatureId, fetaureState);

					/* Store if the 'featureID' should be set as the selected featureID. */
					fetaureState.SetAttribute("SetAsSelectedFeature", false);
					fetaureState.SetAttribute("IsGiiFeature", true);
					fetaureState.SetAttribute("PluginId", plugin.PluginId);
					
					
					// Create the feature button (encapsulated object for the feature) and store it in the  'fetaureState'
					// variable encapsulating the current GII feature.
					log.Debug("CreateGIIPluginButtonsAbout to retrieve the feature bitmap (for the state)");
					try
					{
						pluginIcon = plugin.Icon;
						// A failing icon getter skips just this plugin; its state stays registered
						// but without infos.
						pluginIcon.MakeTransparent(Color.Cyan);
					}
					catch (Exception ex)
					{
						log.Error("CreateGIIPluginButtonsFailed get the feature's bitmap/icon. Exception message: " + ex.Message+
							"\nException source: "+ex.Source+"\nException Stack Trace: "+ex.StackTrace);
						continue;
					}
					int bitmapSizeOfMenuX = (int)(s_defaultScaledBitmapPixelSize * FeatureStateProvider.MenuBitmapScale);
					int bitmapSizeOfMenuY = (int)(s_defaultScaledBitmapPixelSize * FeatureStateProvider.MenuBitmapScale);
					log.Debug(string.Format("{0} About to create a bitmap for the menu of size: sizeX - {1}; sizey - {2}",
						"CreateGIIPluginButtons", bitmapSizeOfMenuX, bitmapSizeOfMenuY));
					// Plugin icons are always forced to the default square size, with no
					// preserveSize option.
					featureBitmap = new Bitmap(pluginIcon, new Size(s_defaultScaledBitmapPixelSize,s_defaultScaledBitmapPixelSize));
					featureMenuBitmap = new Bitmap (pluginIcon, new Size(bitmapSizeOfMenuX,bitmapSizeOfMenuY));
					
					// Create the feature state tooltip and highlight status (normal mode)
					// The 'button tooltip' is placed in the 'service' tooltip of the feature state infrastructure
					log.Debug("CreateGIIPluginButtonsAbout to create and set the FeatureStateInfo for the feature");
					toHighlight = false;
					try
					{
						featureStateInfo = new FeatureStateInfo(featureBitmap,featureMenuBitmap, 
							"", buttonShortText, toHighlight);
					}
					catch (System.Exception ex)
					{
						log.Error("CreateGIIPluginButtonsFail to create the feature's FeatureStateInfo.\nException message: "
							+ex.Message+"\nException source: "+ex.Source+"\nException Stack Trace: "+
							ex.StackTrace);
						continue;
					}
					if (fetaureState!= null)
					{
						// Both states share one info, so the button looks the same in either
						// state.
						fetaureState.SetInfo(0, featureStateInfo);
						fetaureState.SetInfo(1, featureStateInfo);
					}
					else
					{
						log.Error("CreateGIIPluginButtonsFail to create the FeatureStateInfo.");
					}
				}
			}
			catch (Exception ex)
			{
				// A failure from GetPlugins or any uncaught error ends plugin setup silently,
				// apart from the log, and initialization still completes.
				log.Error("CreateGIIPluginButtonsFail to GetPlugins. Exception message: " + ex.Message+ "\nException source: "+ex.Source+"\nException Stack Trace: "+ex.StackTrace);
			}
		}		


		/// <summary>
		/// Returns a mapping between DisplayMenu feature group values and the strings that
		/// should be used to identify the category in the menu.
		/// </summary>
		/// <returns>The mapping</returns>
		public static Hashtable GetFeatureGroupLabels()
		{
			// Labels exist only after a full initialization; the live table is returned, not a
			// copy.
			if (!s_isInitialized)
			{
				throw new ApplicationException("Display Button Factory not initialized!");
			}

			return s_menuFeatureGroups;
		}

		/// <summary>
		/// Simple function to test whether a string represents a numerical value.
		/// </summary>
		/// <returns>true if numeric, false otherwise.</returns>
		public bool IsNumeric(string input)
		{
			bool isNumeric = true;
			bool isPoint = false;
			// Null or empty is false; one '.' is allowed, so "." alone counts as numeric.
			if (input == null || input.Length < 1) 
			{
				isNumeric = false;
			}
			else 
			{
				for(int i=0; i < input.Length; i++)
				{
					if (!Char.IsNumber(input[i]))
					{
						if (input[i] == '.' && !isPoint)
						{
							isPoint = true;
						}
						else 
						{
							isNumeric = false;
						}
					}
				}
			}
			return isNumeric;
		}

		/// <summary>
		/// Evaluate the meaning of a FeatureGroup expression.  
		/// The format is: FEATURE_GROUP_ID {(|^) FEATURE_GROUP_ID}*.  
		/// For instance, 'a | b ^ c' means join 'a' and 'b' with logical 'OR' and the result with 'c' with logical 'XOR'.
		/// Expression can't be empty and must always start with a feature group ID.  Only one logical operator
		/// '|' or '^' can exist between feature group IDs.
		/// <code>EvaluateFeatureGroupExpression("", "a | b ^ c")</code>
		/// </summary>
		/// <param name="id">An id to use as a key into the hash table, so the expression doesn't need to be evaluated again.</param>
		/// <param name="expression">The above-mentioned expression</param>
		/// <returns>-1 for error, an integer value otherwise</returns>
		public static int EvaluateFeatureGroupExpression(String id, String expression)
		{
			// Guard
			if (expression.Trim() == "") 
			{
				return -1;
			}
	
			// Check if this one was already evaluated for a key
			if (s_featureGroupExpressions.ContainsKey(id))
			{
				return (int) s_featureGroupExpressions[id];
			}

			int value=0;	// Store result

			// Perhaps it's only a number?
			if (Utilities.IsNumeric(expression)) 
			{
				// Utilities.IsNumeric, not this class's IsNumeric, decides this step; a cached id
				// added again here throws on the duplicate key.
				value = System.Convert.ToInt32(expression);
				if (id.Length > 0)
				{
					s_featureGroupExpressions.Add(id, value);
				}
				return value;
			}

			// Perhaps it was already evaluated as an expression?
			if (s_featureGroupExpressions.ContainsKey(expression)) 
			{
				return (int) s_featureGroupExpressions[expression];
			} 

			int i=0;		// iterator			
			int idx=0;		// Index of next operator
			int nextFeature=0;	// The next feature ID

			char nextOp = '|';	// Operator before the group just read
			// Evaluate an expression
			char op = '|';	// Operation
			while (i < expression.Length) 
			{	
				// Each group is applied on the following step, together with the operator that
				// preceded it.
				idx = expression.IndexOfAny(new Char[] {'|', '^'}, i);			

				String featureGroup;
				if (idx == -1) 
				{
					// Without a further operator the rest of the text from i is the last token.
					featureGroup = expression.Substring(i).Trim();
				} 
				else 
				{
					// The token runs from i up to the operator.
					featureGroup = expression.Substring(i, idx-i).Trim();
				}
				// Every token must already be a cached group id, so groups can only refer to
				// groups defined earlier in the XML.
				if (!s_featureGroupExpressions.ContainsKey(featureGroup))
				{
					return -1;
				}
				if (op == '|') 
				{
					value |= nextFeature;
				}
				else 
				{
					value ^= nextFeature;
				}
				
				op = nextOp;
				nextFeature = (int) s_featureGroupExpressions[featureGroup];
				if (idx < 0) 
				{  // At the end
					break;
				}
				nextOp = expression[idx];
				i = idx + 1;
			}

			// Last bit of unprocessed expression
			if (nextFeature > 0) 
			{
				if (op == '|') 
				{
					value |= nextFeature;
				}
				else 
				{
					value ^= nextFeature;
				}
			}
	

			if (id.Length > 0) 
			{
				s_featureGroupExpressions.Add(id, value);
			}
			// Caching by expression text throws if the same text arrives with a different id after
			// its first evaluation.
			s_featureGroupExpressions.Add(expression, value);
			
			return value;
		}


		/// <summary>
		/// 	Create A DisplayToolbarButton object from a feature id, screen number, location, size, and
		/// 	parent control.
		/// </summary>
		/// <param name="featureID"> The identifer for the feature. </param>
		/// <param name="screen"> The screen number. </param>
		/// <param name="location"> The location on the display for the button. </param>
		/// <param name="size"> The size of the button on the.  </param>
		/// <param name="parent"> The parent control for the button.  </param>
		/// <returns>	</returns>
		public IButton CreateButton(int featureID, int screen, Point location, System.Drawing.Size size, Control parent)
		{
			if (!s_isInitialized) 
			{
				throw new ApplicationException ("InitializeFactory must be called before attempting to CreateButton");
			}

			FeatureState state = FeatureStateProvider.GetFeature(featureID);
			if (state == null) 
			{
				log.Debug("Unable to load state information for feature: " + featureID+", Screen: " + screen);
				return null;
			}

			DisplayToolbarButton newButton = null;

			/* If the button supports a custom derived class, then use that, else
			 * create a regular DisplayToolbarButton */
			string customClass = state.GetAttribute("GuiClass") as string;
			if (customClass != null)
			{
				// Type.GetType needs an assembly-qualified name unless the type is in the calling
				// assembly or mscorlib.
				Type newClass = Type.GetType(customClass);
				if (newClass != null)
				{
					// The custom class must have a (DisplayButtonFactory, FeatureState, int)
					// constructor; without it guiConstructor is null and the plain button is used.
					ConstructorInfo guiConstructor =newClass.GetConstructor(new Type[]{typeof(DisplayButtonFactory),
																					  typeof(FeatureState),
																					  typeof(int)});
					if (guiConstructor != null)
						newButton = guiConstructor.Invoke(new object[]{this,state,screen}) as DisplayToolbarButton;
				}
				else
				{
					log.Error("Unable to create custom Button " + customClass);
				}
			}

			// A failed or non-DisplayToolbarButton custom class falls back to the plain button.
			if (newButton == null)
				newButton = new DisplayToolbarButton(this, state, screen);

			newButton.Parent = parent;
			newButton.Location = location;
			newButton.Size = size;
			return newButton;
		}
	}
}

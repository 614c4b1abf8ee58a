/*
 * Holds an application colour scheme as public Color fields and converts it to and from XML by
 * reflection. Each field becomes one element, named exactly after the field, with red, green and
 * blue attributes. Serialize walks a Theme's fields into that XML, and Deserialize parses it back,
 * setting each field whose name matches an element. LoadNamedTheme reads an embedded XML resource
 * named after a theme value, deserializes it, and falls back to the Odyssey theme when that yields
 * nothing. Field names are therefore the stored format: after a rename the saved colour goes
 * unread and the field keeps its default.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Every public field must be a Color, because Serialize casts each public field's value to
	/// Color; any other type makes the cast throw, which is logged and yields an empty string.
	/// </summary>
	public class Theme
	{
		// non-gui-specific colors
		public Color lightGradientColor;
		public Color darkGradientColor;
		public Color actionButtonBackColor;
		public Color buttonBackColor;
		public Color buttonForeColor;
		public Color buttonDarkLineColor;
		public Color buttonLightLineColor;
		public Color formBackColor;
		public Color frameForeColor;
		public Color labelForeColor;
		public Color lightLine;
		public Color darkLine;
		public Color captionTextColor;
		public Color captionBackColor;
		public Color captionTextHighlightColor;
		public Color threeDLineLight;
		public Color threeDLineDark;
		public Color captionThreeDLineLight;
		public Color captionThreeDLineDark;
		public Color captionThreeDLineDarkDark;
		public Color popupDialogBackColor;
		public Color xPanderBackColor;
		public Color xPanderCaptionLines;
		public Color xPanderCaptionLinesGradient;
			
		// 'CE' control colors
		public Color gridBackColor;
		public Color gridForeColor;
		public Color gridSelectedBackColor;
		public Color gridSelectedForeColor;

		// 'Textarea Box' control colors
		public Color textareaBackground; //Textarea Box background
		public Color textareaBackgroundTitle;
		public Color textareaBorderRegular;
		public Color textareaBorderFaint;
		public Color textareaBackgroundEditable;
		public Color textareaBackgroundEditingActive;
		public Color textareaText; //Textarea Box text
		public Color textareaTextTitle;
		public Color textareaTextEditingActive;
		public Color textareaStudyCommentText;
		public Color textareaStudyCommentBackColor;
		public Color textareaStudyCommentLinkColor;
		public Color textareaStudyCommentBackColorHighlight;
			
		// 'Config Area' control colors
		public Color configAreaBackground;
		public Color configAreaRegularTextColor;
		public Color configAreaHighlightTextColor;
		public Color configAreaBackgroundEditingActive;

		public Color configAreaXPanderBackColor;
		public Color configAreaXPanderCaptionLines;
		public Color configAreaXPanderCaptionBackColor;
		public Color configAreaXPanderCaptionTextBackColor;
		public Color configAreaXPanderCaptionTextColor;
		public Color configAreaXPanderCaptionTextHighlightColor;
		public Color configAreaXPanderInsetPenTop;
		public Color configAreaXPanderInsetPenLeft;
		public Color configAreaXPanderInsetPenBottom;
		public Color configAreaXPanderInsetPenRight;

		public Color configAreaUserControlLabelColor;
		public Color configAreaUserControlTextColor;
		public Color configAreaUserControlBackColor;
		public Color configAreaUserControlBorderColor;

		public Color configAreaTabTitleColor;

		public Color configAreaNavigatorTextColor;
		public Color configAreaNavigatorBackColor;
		public Color configAreaNavigatorItemNotConfiguredTextColor;
		public Color configAreaNavigatorConfigOverridenTextColor;

		public Color configAreaGridLinesFaint;
			
		public Color configAreaListBoxBackColor;
		public Color configAreaListBoxForeColorNormal;
		public Color configAreaListBoxForeColorInherited;
		public Color configAreaListBoxSelectedItemBackColor;

		// 'Active Patient Bar'                               // Patient 1     Patient 2           Patient 3      Patient 4     Patient 5     X
		// 'Active Patient Inset'                             // ___________________________________________________________________________|
		public Color activeButtonBackColor;                   // |            |            |            |             |             |      |
		public Color activeButtonTopLeftBorderColor;          // |            |            |            |             |             |      |
		public Color activeButtonBottomRightBorderColor;      // |    Name    |    Name    |    Name    |    Name     |    Name     | 31.5 |
																											   // |            |            |            |             |             |      |
		public Color availableButtonBackColor;                // |            |            |            |             |             |      |
		public Color availableButtonTopLeftBorderColor;       // |            |            |            |             |             |      |
		public Color availableButtonBottomRightInsiderBorderColor;  // |    Name           |            |             |             |      |
		public Color availableButtonBottomRightOutsiderBorderColor; // |____________________________________________________________________|
																											   
		// 'Active Patient Bar' - disable button states                                            
		public Color disableButtonBackColor;                  // |              Cycle                                            |      |
		public Color disableButtonTopLeftBorderColor;         // |           Disable Off                                         |      |
		public Color disableButtonBottomRightBorderColor;     // |_______________________________________________________________|______|

		public Color cycleListInactivePatient;

		//Query/Retrieve Tool / QC
		public Color qcFormBackgroundColor;
		public Color qcLabelForeColor;
		public Color qcSearchLabelForeColor;
		public Color qcGridTitleColor;
		public Color qcRecentSearchButtonBackColor;
		public Color qcRecentSearchButtonForeColor;
		public Color qcLabelUnverifiedStudyColor;
		public Color qcResultsBackColor;
		public Color qcResultsForeColor;
		public Color qcResultsSelectedForeColor;
		public Color qcResultsSelectedBackColor;

		//Worklist
		public Color worklistDarkBackground;
		public Color worklistLightBackground;
		public Color worklistEditControlsBackColor;
		public Color worklistEditControlsForeColor;
		public Color worklistDarkTextColor;
		public Color worklistGridBackColor;
		public Color worklistCacheFillColor;
		
		//login dialog
		public Color loginImageBackground;

	
	}

	public class ThemeSerializer
	{
		/* XML Example...
		 *
		 *	<Theme>
		 *      <lightGradientColor red="225" green="224" blue="211" />
		 *      <darkGradientColor red="146" green="167" blue="192" />
		 *      <someColor red="00" green="00" blue="00" />
		 *  </Theme>
		 *  
		 */

		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ThemeSerializer));

        /// <summary>
        /// Returns an empty string for a null theme or when building the elements fails, since text
        /// reaches sb only through the writer created after all elements are built.
        /// </summary>
        public string Serialize(Theme theme)
        {
            StringBuilder sb = new StringBuilder();
 
            if ( theme != null )
            {
                XmlWriter writer = null;
                try
                {
                    // make the XML header...
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml ( "<Theme></Theme>" );
                    XmlWriterSettings xmlSettings = new XmlWriterSettings();
                    xmlSettings.OmitXmlDeclaration = true;
                    xmlSettings.Indent = true;

                    // copy the File properties from the theme into the StringBuilder...
                    FieldInfo[] fields = typeof ( Theme ).GetFields();
                    foreach ( FieldInfo curInfo in fields )
                    {
                        // make the element...
                        XmlElement xmlElem = xmlDoc.CreateElement ( curInfo.Name );
                        XmlAttribute redAttr = xmlDoc.CreateAttribute ( "red" );
                        XmlAttribute greenAttr = xmlDoc.CreateAttribute ( "green" );
                        XmlAttribute blueAttr = xmlDoc.CreateAttribute ( "blue" );

                        Color currentColor = new Color();
                        currentColor = (Color) curInfo.GetValue ( theme );
                    
                        // Only the colour channels are written, so alpha is lost. A field holding
                        // Color.Transparent (A 0, R 255, G 255, B 255) writes 255, 255, 255 and
                        // reads back as opaque white, and an unset Color.Empty comes back as
                        // opaque black.
                        redAttr.Value		= currentColor.R.ToString();
                        greenAttr.Value		= currentColor.G.ToString();
                        blueAttr.Value		= currentColor.B.ToString();

                        xmlElem.Attributes.Append ( redAttr );
                        xmlElem.Attributes.Append ( greenAttr );
                        xmlElem.Attributes.Append ( blueAttr );

                        // finally - add this to the document element...
                        xmlDoc.DocumentElement.AppendChild ( xmlElem );
                    }

                    // The output has no XML declaration and is indented. The writer fills sb, and
                    // closing it in the finally block flushes the text before sb is read.
                    writer = XmlWriter.Create ( sb, xmlSettings );
                    xmlDoc.WriteTo(writer);
                }
                catch(Exception e)
                {
                    log.Error("Serialize(): could not serialize theme", e);
                }
                finally
                {
                    if(writer != null)
                        writer.Close();
                }
            }

            return sb.ToString();
        }
		
		public Theme Deserialize(string serializedTheme)
		{
			Theme theme = new Theme();
			try
			{
                // move the "xml-ized" string into an xmlDoc and use IEnumerator to get 
                // the properties, converting same into FieldInfos and populating our theme
                // object along the way..
                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver stops LoadXml from fetching any external resource, such as a
                // DTD, that the text refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml ( serializedTheme );

                // The loop casts each child of the root to XmlElement, so a comment or text node
                // there throws and the whole result becomes null; the root element's own name is
                // never checked.
                foreach ( XmlElement xmlElem in xmlDoc.DocumentElement.ChildNodes )
                {
                    // A missing channel attribute stays 0 and unknown attributes are ignored, so
                    // an element with only red="10" gives (10, 0, 0).
                    int redValue	= 0;
                    int greenValue	= 0;
                    int blueValue	= 0;

                    foreach ( XmlAttribute xmlNode in xmlElem.Attributes )
                    {
                        if ( xmlNode.Name == "red")
                            redValue = Convert.ToInt32(xmlNode.Value);
                        else if  ( xmlNode.Name == "green")
                            greenValue = Convert.ToInt32(xmlNode.Value);
                        else if  ( xmlNode.Name == "blue")
                            blueValue = Convert.ToInt32(xmlNode.Value);
                    }

                    // Non-numeric text makes Convert.ToInt32 throw, and a value outside 0 to 255,
                    // such as red="300", makes FromArgb throw; either ends in the catch. The
                    // three-channel FromArgb always gives alpha 255.
                    Color color = Color.FromArgb(redValue, greenValue, blueValue);
                    // Lookup is by exact, case-sensitive name. Elements with no matching public
                    // field are skipped, and fields with no element keep their default Color.
                    FieldInfo fieldInfo = typeof(Theme).GetField ( xmlElem.Name );
                    if(fieldInfo != null)
    					fieldInfo.SetValue(theme, color);
                }
			}
			catch(Exception e)
			{
				log.Error("Deserialize(): could not deserialize theme: " + serializedTheme, e);
				// Any failure discards the partly filled theme, so callers get either a full parse
				// or null.
				theme = null;
			}

			return theme;

		}

		/// <summary>
		/// While the configured theme setting is "Custom", only an Odyssey request is read from
		/// resources; any other request goes straight to the fallback and so returns Odyssey.
		/// </summary>
		public Theme LoadNamedTheme(GuiColors.Themes theme)
		{
			Theme newTheme = null;
			if(ApplicationConfiguration.Current.Theme.ToString() != "Custom" || theme == GuiColors.Themes.Odyssey)
			{
				// load the theme from the embedded .xml resource...
				string themeName = "ZenlaDex.GraphicsResources." + theme.ToString() + ".xml";
				try
				{
					Assembly thisAssembly = Assembly.GetExecutingAssembly();
					log.Debug("LoadNamedTheme(): loading " + themeName + " from " + thisAssembly.Location);
                    string serializedTheme = "";
					try
					{
						// Resource names follow the enum text, so Odyssey maps to
						// ZenlaDex.GraphicsResources.Odyssey.xml. A missing resource gives a null
						// stream, the StreamReader constructor throws, and serializedTheme stays
						// empty. Deserialize then fails in LoadXml on the empty string and returns
						// null, which leads to the fallback.
						Stream s = thisAssembly.GetManifestResourceStream(themeName);
						StreamReader reader = new StreamReader(s);
						serializedTheme = reader.ReadToEnd();
						reader.Close();
					}
					catch(Exception e)
					{
						log.Error("LoadNamedTheme(): could not read theme: " + themeName, e);
					}
					
					newTheme = this.Deserialize(serializedTheme);
				}
				catch(Exception e)
				{
					log.Error("LoadNamedTheme(): could not read theme: " + themeName, e);
				}
			}
			// A null result here, from a read or parse failure or from the "Custom" setting,
			// triggers the Odyssey fallback, unless Odyssey itself was requested.
			if(newTheme == null && theme != GuiColors.Themes.Odyssey)
			{
				// This recursive call cannot repeat, because an Odyssey request never enters this
				// branch.
				ThemeSerializer themeSer = new ThemeSerializer();
				newTheme = themeSer.LoadNamedTheme(GuiColors.Themes.Odyssey);
			}
			
			// The result is null only when Odyssey itself could not be read or parsed.
			return newTheme;
		}

	}
	
}

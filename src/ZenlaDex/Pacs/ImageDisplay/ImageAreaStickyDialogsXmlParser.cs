using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Loads and stores sticky end user dialog positions from and into available preferences. The prefrences are loaded
    /// with <see cref="LoadStickySettings"/>. The dialogs can then inquire setting for any given identifier or its UI state settings.    
    /// </summary>
    public class ImageAreaStickyDialogsXmlParser
    {
        /// <summary>
        /// Super type for setting containers containing various sticky dialog settings. 
        /// </summary>
        protected class StickyDialogSettings
        {
            // ReSharper disable MemberCanBePrivate.Global

            public RelativeWindowPosition WindowPosition;
            /// <summary>
            /// Null means no slider position was stored or it failed to parse; the store step then
            /// writes no SliderPosition attribute.
            /// </summary>
            public int? SliderPosition;
            /// <summary>
            /// Null means no report state was stored or it failed to parse; the store step then
            /// writes no ReportState attribute.
            /// </summary>
            public int? ReportState;

            public override string ToString()
            {
                return "StickyDialogSettings{WindowPosition[" + WindowPosition + "]:SliderPosition[" + SliderPosition +
                       "]:ReportState[" + ReportState + "]}";
            }
            // ReSharper restore MemberCanBePrivate.Global
        }

        /// <summary>
        /// Window position record that gets stored into user preferences.
        /// </summary>
        protected class RelativeWindowPosition
        {
            // ReSharper disable MemberCanBePrivate.Global

            /// <summary> Floating rational percentage of the image area width where left bound of the dialog is located.
            /// 0.75 is 75% to the right of the current image area client area. </summary>
            public float RelativeLeft;
            /// <summary> Floating rational percentage of the image area height where top bound of the dialog is located.
            /// 0.5 is 50% the down from the top of the current image area client area. </summary>
            public float RelativeTop;
            /// <summary> User selected width of the dialog. </summary>
            public float ActualWidth;
            /// <summary> User selected height of the dialog. </summary>
            public float ActualHeight;
            // ReSharper restore MemberCanBePrivate.Global

            public override string ToString()
            {
                return "RelativeWindowPosition{RelativeLeft[" + RelativeLeft + "]:RelativeTop[" + RelativeTop +
                       "]:ActualWidth[" + ActualWidth + "]:ActualHeight[" + ActualHeight + "]}";
            }
        }

        /// <summary> Xml file schema setting ( node/attribute names ), that are loaded and stored from preferences. </summary>
        internal sealed class XmlNames
        {
            // ReSharper disable InconsistentNaming

            public const string WindowPositionsNode = "ImageAreaWindowPositions";
            /// <summary>
            /// These names form the stored XML schema, so renaming any of them stops settings saved
            /// earlier from loading.
            /// </summary>
            public const string WindowNode = "Window";
            public const string WindowIdAttribute = "WindowId";
            public const string PositionNode = "Position";
            public const string RelativeLeftAttribute = "RelativeLeft";
            public const string RelativeTopAttribute = "RelativeTop";
            public const string ActualWidthAttribute = "ActualWidth";
            public const string ActualHeightAttribute = "ActualHeight";
            public const string SliderPositionAttribute = "SliderPosition";
            public const string ReportStateAttribute = "ReportState";

            // ReSharper restore InconsistentNaming
        }

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.ImageAreaStickyDialogsXmlParser");

        /// <summary>
        /// Sticky settings, which are loaded by <see cref="LoadStickySettings"/> and stored having being changed. 
        /// </summary>
        protected readonly IDictionary<string, StickyDialogSettings> stickyDialogSettings = new Dictionary<string, StickyDialogSettings>();

        /// <summary>
        /// Loads the sticky dialog settings from users preferences. This method must be called before any other use of this class, since otherwise
        /// this class contains no settings at all. If there are no settings stored in the preferences, this method silently exits. If the settings 
        /// are in invalid format, exceptions are logged and the affected values are ignored.
        /// </summary>
        public void LoadStickySettings()
        {
            // Read user preferences.
            XElement windowPositions = UserPreferences.Get("zenlaDex-PreferencesImpaxDisplaySticky", "ImageAreaStickyDialogs");
            // Null means the user has no stored sticky settings, so the dictionary stays empty and
            // every lookup returns false.
            if (windowPositions == null)
            {
                return;
            }

            // Search and iterate through all window positions
            foreach (XElement windowNode in windowPositions.Descendants(XmlNames.WindowNode))
            {
                // Window identifier is required.
                XAttribute windowIdAttribute = windowNode.Attribute(XmlNames.WindowIdAttribute);
                // A window node without an identifier cannot be keyed in the dictionary, so only
                // that node is skipped.
                if (windowIdAttribute == null)
                {
                    log.Error("LoadStickySettings: " + XmlNames.WindowIdAttribute + " attribute was not found in the window node. The XML is [" + windowNode + "], ignoring.");
                    continue;
                }

                // Earlier versions were not backwards compatible. One window position node must
                // be read after another. Nowadays error due to one wrong position node only
                // effects to that position node only and others can be successfully parsed.
                foreach (XElement positionNode in windowNode.Descendants(XmlNames.PositionNode))
                {
                    // Each attribute group is parsed on its own, so a bad slider value still lets
                    // the window position and report state load.
                    StickyDialogSettings settings = new StickyDialogSettings
                                                        {
                                                            WindowPosition = LoadWindowPosition(positionNode),
                                                            SliderPosition = LoadSliderPosition(positionNode),
                                                            ReportState = LoadReportState(positionNode)
                                                        };

                    // Replace previous settings.
                    stickyDialogSettings[windowIdAttribute.Value] = settings;
                }
            }

            // The guard avoids building the ToString text of every setting when debug logging is
            // off.
            if (log.IsDebugEnabled)
            {
                foreach (KeyValuePair<string, StickyDialogSettings> setting in stickyDialogSettings)
                {
                    log.Debug("LoadStickySettings: Loaded sticky dialog settings for [" + setting.Key + "]. The settings are [" + setting.Value + "].");
                }
            }
        }

        /// <summary>
        /// Stores current sticky settings into the users preferences.
        /// </summary>
        public void StoreStickySettings()
        {
            // Transform settings into Xml document.
            XElement windowsNode = new XElement(XmlNames.WindowPositionsNode);
            // Every window is written with exactly one Position node, so a later load gets back
            // the same settings per key.
            foreach (KeyValuePair<string, StickyDialogSettings> setting in stickyDialogSettings)
            {
                StickyDialogSettings stickySetting = setting.Value;

                // Create a new window node
                XElement windowNode = new XElement(XmlNames.WindowNode, new XAttribute(XmlNames.WindowIdAttribute, setting.Key));
                windowsNode.Add(windowNode);

                // Create a position node
                XElement positionNode = new XElement(XmlNames.PositionNode);
                windowNode.Add(positionNode);

                // Add window position record
                if (stickySetting.WindowPosition != null)
                {
                    RelativeWindowPosition position = stickySetting.WindowPosition;
                    // The float values are written by XAttribute in invariant XML format, which
                    // matches the InvariantInfo parsing on load.
                    positionNode.Add(new XAttribute(XmlNames.RelativeLeftAttribute, position.RelativeLeft),
                                     new XAttribute(XmlNames.RelativeTopAttribute, position.RelativeTop),
                                     new XAttribute(XmlNames.ActualWidthAttribute, position.ActualWidth),
                                     new XAttribute(XmlNames.ActualHeightAttribute, position.ActualHeight));
                }

                // Add slider and report positions
                if (stickySetting.SliderPosition.HasValue)
                {
                    positionNode.Add(new XAttribute(XmlNames.SliderPositionAttribute, stickySetting.SliderPosition.Value));
                }
                if (stickySetting.ReportState.HasValue)
                {
                    positionNode.Add(new XAttribute(XmlNames.ReportStateAttribute, stickySetting.ReportState.Value));
                }
            }

            // Store values.
            UserPreferences.Set("zenlaDex-PreferencesImpaxDisplaySticky", "ImageAreaStickyDialogs", windowsNode, false, false);

            if (log.IsDebugEnabled)
            {
                log.Debug("StoreStickySettings: Stored following [" + windowsNode.ToString(SaveOptions.DisableFormatting) + "] sticky dialogs settings.");
            }
        }

        /// <summary>
        /// Parses window position out of the give Xml node.
        /// </summary>
        /// <param name="positionNode"> Parsed positions node. </param>
        /// <returns> Found window position or null, if one could not be found. </returns>
        private RelativeWindowPosition LoadWindowPosition(XElement positionNode)
        {
            XAttribute left = positionNode.Attribute(XmlNames.RelativeLeftAttribute);
            // All four attributes are needed; if any one is missing the whole position is dropped
            // rather than partly filled.
            if (left == null)
            {
                return null;
            }
            XAttribute top = positionNode.Attribute(XmlNames.RelativeTopAttribute);
            if (top == null)
            {
                return null;
            }
            XAttribute width = positionNode.Attribute(XmlNames.ActualWidthAttribute);
            if (width == null)
            {
                return null;
            }
            XAttribute height = positionNode.Attribute(XmlNames.ActualHeightAttribute);
            if (height == null)
            {
                return null;
            }

            try
            {
                // A malformed number in any of the four attributes throws here and discards the
                // entire position.
                return new RelativeWindowPosition
                           {
                               RelativeLeft = Single.Parse(left.Value, NumberFormatInfo.InvariantInfo),
                               RelativeTop = Single.Parse(top.Value, NumberFormatInfo.InvariantInfo),
                               ActualWidth = Single.Parse(width.Value, NumberFormatInfo.InvariantInfo),
                               ActualHeight = Single.Parse(height.Value, NumberFormatInfo.InvariantInfo)
                           };
            }
            catch (Exception e)
            {
                string message = "LoadWindowPosition: Failed to parse one of the relative window position values. The XML is [" + positionNode + "].";
                ExceptionLogger.LogException(e, message, true);
                return null;
            }
        }

        /// <summary>
        /// Parses ImageAreaVerticalSlider slider position out of the give Xml node.
        /// </summary>
        /// <param name="positionNode"> Parsed positions node. </param>
        /// <returns> Slider position or null, if one could not be found. </returns>
        private int? LoadSliderPosition(XElement positionNode)
        {
            XAttribute slider = positionNode.Attribute(XmlNames.SliderPositionAttribute);
            if (slider == null)
            {
                return null;
            }

            try
            {
                // Parsing uses the invariant culture, so the stored text does not depend on the
                // user's regional settings.
                return Int32.Parse(slider.Value, NumberFormatInfo.InvariantInfo);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "LoadSliderPosition: Failed to parse slider position value. The XML is [" + slider + "].", true);
                return null;
            }
        }

        /// <summary>
        /// Parses report view state out of the give Xml node.
        /// </summary>
        /// <param name="positionNode"> Parsed positions node. </param>
        /// <returns> Report view state or null, if one could not be found. </returns>
        private int? LoadReportState(XElement positionNode)
        {
            XAttribute state = positionNode.Attribute(XmlNames.ReportStateAttribute);
            if (state == null)
            {
                return null;
            }

            try
            {
                return Int32.Parse(state.Value, NumberFormatInfo.InvariantInfo);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "LoadReportState: Failed to parse report state value. The XML is [" + state + "].", true);
                return null;
            } 
        }
    }
}

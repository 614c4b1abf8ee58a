/*
 * Picks one of the layout XML documents embedded in this assembly and returns its text. LayoutXML
 * branches three ways. It first looks at the monitor count (4, 2, anything else). It then uses the
 * two static flags set by SetButtonSizeInfom, or the screen size when manual configuration is off.
 * Last, the navigation-at-top preference selects the matching Top variant. The flags are static,
 * so every user of Instance shares them, and they stay false until SetButtonSizeInfom runs, which
 * leaves the choice to screen size. GetXMLResource does the reading and yields an empty string
 * when it fails.
 */
using System;
using System.IO;
using System.Reflection;
using ZenlaDex.Framework;
using ZenlaDex.Client.Core.Data;
using log4net;

namespace ZenlaDex.Pacs.Application
{
    public sealed class ApplicationDefaultXML
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ApplicationDefaultXML));
        /// <summary>
        /// When true, the screen size is ignored and isSmallButton alone chooses between the
        /// standard and HiRes layouts.
        /// </summary>
        private static bool enableManualConfig;
        /// <summary>
        /// Read only while enableManualConfig is true; true picks the standard layouts, false the
        /// HiRes ones.
        /// </summary>
        private static bool isSmallButton;
        /// <summary>
        /// Created on the first call to Instance and returned by every later call.
        /// </summary>
        private static ApplicationDefaultXML applicationDefaultXML = null;

        /// <summary>
        /// Returns the embedded layout XML based on resolution.        
        /// </summary>
        /// <param name="numberOfMonitorsForImageDisplay">The number of monitors used for image display.</param>
        /// <param name="screenHeight">The screen height in pixels.</param>
        /// <param name="screenWidth">The screen width in pixels.</param>
        /// <returns>The layout XML.</returns>
        public string LayoutXML(int  numberOfMonitorsForImageDisplay,int screenHeight, int screenWidth)
        {
            // Product of the pixel dimensions; for 1920 by 1080 it is 2,073,600.
            long area = screenHeight * screenWidth;

            // Low resolution means narrower than 1500 pixels or fewer than 2,200,000 pixels. For
            // example, 1920 by 1080 passes the width test, but its area of 2,073,600 still makes
            // it low resolution, while 2560 by 1440 (3,686,400) is not. Low resolution selects the
            // standard layouts; anything else gets the HiRes ones.
            Boolean lowResolutionScreen = ((screenWidth < 1500) || (area < 2200000));

            // Read on every call, so a changed preference applies to the next layout requested;
            // when true, each branch returns the Top variant of the same layout.
            bool showNavigationControlsAtTheTop = UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxDisplaySticky", "ShowNavigationControlsAtTheTop",
                false, false/* do not synchronize */);

            // Only 4 and 2 have their own layouts; 1 and every other count, such as 0, 3 or 5,
            // fall to the single-monitor layouts.
            switch (numberOfMonitorsForImageDisplay)
            {
                case 4:
                    // Manual configuration replaces the screen-size test with the stored
                    // isSmallButton flag.
                    if (enableManualConfig)
                    {
                        if (isSmallButton)
                        {
                            if (showNavigationControlsAtTheTop)                           
                                return GetXMLResource("ZenlaDex.Pacs.Application.Layout_4MonitorTop.xml");                                                           
                            return GetXMLResource("ZenlaDex.Pacs.Application.Layout_4Monitor.xml");
                        }
                        else
                        {
                            if (showNavigationControlsAtTheTop)
                                return GetXMLResource("ZenlaDex.Pacs.Application.Layout_4HiResMonitorTop.xml");

                            return GetXMLResource("ZenlaDex.Pacs.Application.Layout_4HiResMonitor.xml");
                        }
                    }
                    else
                    {
                        if (lowResolutionScreen)
                        {
                            if (showNavigationControlsAtTheTop)
                                return GetXMLResource("ZenlaDex.Pacs.Application.Layout_4MonitorTop.xml");
                            return GetXMLResource("ZenlaDex.Pacs.Application.Layout_4Monitor.xml");
                        }
                        else
                        {
                            if (showNavigationControlsAtTheTop)
                                return GetXMLResource("ZenlaDex.Pacs.Application.Layout_4HiResMonitorTop.xml");

                            return GetXMLResource("ZenlaDex.Pacs.Application.Layout_4HiResMonitor.xml");
                        }
                    }
                   
                // Same decision tree as the four-monitor case, using the two-monitor resources.
                case 2:
                    if (enableManualConfig)
                    {
                        if (isSmallButton)
                        {
                            if (showNavigationControlsAtTheTop)
                                return GetXMLResource("ZenlaDex.Pacs.Application.Layout_2MonitorTop.xml");
                            return GetXMLResource("ZenlaDex.Pacs.Application.Layout_2Monitor.xml");
                        }
                        else
                        {
                            if (showNavigationControlsAtTheTop)
                                return GetXMLResource("ZenlaDex.Pacs.Application.Layout_2HiResMonitorTop.xml");
                            return GetXMLResource("ZenlaDex.Pacs.Application.Layout_2HiResMonitor.xml");
                        }
                    }
                    else
                    {
                        // !enableManualConfig
                        if (lowResolutionScreen)
                        {
                            if (showNavigationControlsAtTheTop)
                                return GetXMLResource("ZenlaDex.Pacs.Application.Layout_2MonitorTop.xml");
                            return GetXMLResource("ZenlaDex.Pacs.Application.Layout_2Monitor.xml");
                        }
                        else
                        {
                            if (showNavigationControlsAtTheTop)
                                return GetXMLResource("ZenlaDex.Pacs.Application.Layout_2HiResMonitorTop.xml");
                            return GetXMLResource("ZenlaDex.Pacs.Application.Layout_2HiResMonitor.xml");
                        }
                    }
                   
                case 1:
                default:
                    if (enableManualConfig)
                    {
                        if (isSmallButton)
                        {
                            if (showNavigationControlsAtTheTop)
                                return GetXMLResource("ZenlaDex.Pacs.Application.Layout_1MonitorTop.xml");
                            return GetXMLResource("ZenlaDex.Pacs.Application.Layout_1Monitor.xml");
                        }
                        else
                        {
                            if (showNavigationControlsAtTheTop)
                                return GetXMLResource("ZenlaDex.Pacs.Application.Layout_1HiResMonitorTop.xml");

                            return GetXMLResource("ZenlaDex.Pacs.Application.Layout_1HiResMonitor.xml");
                        }
                    }
                    else
                    {
                        // A low-resolution screen returns here; every other screen reaches the
                        // HiRes choice below.
                        if (lowResolutionScreen)
                        {
                            if (showNavigationControlsAtTheTop)
                                return GetXMLResource("ZenlaDex.Pacs.Application.Layout_1MonitorTop.xml");
                            return GetXMLResource("ZenlaDex.Pacs.Application.Layout_1Monitor.xml");

                        }

                        if (showNavigationControlsAtTheTop)
                            return GetXMLResource("ZenlaDex.Pacs.Application.Layout_1HiResMonitorTop.xml");

                        return GetXMLResource("ZenlaDex.Pacs.Application.Layout_1HiResMonitor.xml");
                    }                    

            }
        }
        
        /// <summary>
        /// Copies the two layout flags from the first station configuration entry into the shared
        /// static fields; later entries are not read. Call this before LayoutXML for manual
        /// configuration to take effect.
        /// </summary>
        public void SetButtonSizeInfom(StationConfig stationConfigData)
        {
            StationConfigEntity entity = stationConfigData.StationConfigData[0];
            enableManualConfig = entity.EnableManualConfig;
            isSmallButton = entity.IsSmallButton;
        }
        public static ApplicationDefaultXML Instance()
        {
            if (applicationDefaultXML == null)
            {
                applicationDefaultXML = new ApplicationDefaultXML();
            }
            return applicationDefaultXML;
        }
        /// <summary>
        /// The name must be the full manifest resource name, namespace prefix plus file name, as in
        /// the LayoutXML calls.
        /// </summary>
        private static string GetXMLResource(string resourceName)
        {
            // Stays empty if reading fails, so callers get an empty string instead of an
            // exception.
            string xmlResource = "";

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            log.Debug("GetXMLResource: loading " + resourceName + " from " + executingAssembly.Location);

            try
            {
                // For an unknown name GetManifestResourceStream returns null, and the StreamReader
                // constructor then throws ArgumentNullException, which the catch below logs.
                Stream xmlStream = executingAssembly.GetManifestResourceStream(resourceName);
                StreamReader xmlSteamReader = new StreamReader(xmlStream);
                xmlResource = xmlSteamReader.ReadToEnd();
                xmlSteamReader.Close();

            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "GetXMLResource: Unable to read assembly resource [" + resourceName + "]: ", false);
            }

            return xmlResource;   
        }
    }
}

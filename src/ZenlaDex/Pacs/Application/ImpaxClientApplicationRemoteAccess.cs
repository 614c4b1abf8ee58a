using System;
using System.Collections;
using System.Windows.Forms;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Application.ApplicationStates;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.IO;
using System.Runtime.Remoting.Channels.Ipc;
using lanrovel;

namespace ZenlaDex.Pacs.Application
{
    class ImpaxClientApplicationRemoteAccess : MarshalByRefObject
    {
        #region Private Member Variables

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ImpaxClientApplicationRemoteAccess));

        private const string REMOTING_URI = "163F9864-F75C-4092-B983-0315F5C44CBA";
        private const int REMOTING_PORT = 0;
        private const int REMOTING_LEASE = 1;
        private const string REMOTING_SERVER_CHANNEL_NAME = "DEB1D814-0EF5-4b92-8B3F-EDE44C41FD29";

        private const string SAVED_URL_KEY = "QuatenexRemoteUrl.dat";

        private static IChannel remotingChannel = null;
        private static bool isRemotingEnabled = false;
        private static ImpaxClientApplication clientApplication = null;

        #endregion Private Member Variables

        #region Public Methods

        // Provides a mechanism for sending a worklist of studies of interest to the remote client to view.
        // The remote client is brought to the front of any windows, before the list is displayed.
        [OneWay]
        public void AddToDisplayList(WorkListContents workListContents, bool clearExistingDisplayList)
        {
            //Check to see if we are initialized
            if (clientApplication == null)
            {
                log.Error("AddToDisplayList: No remote application to add worklist to");
                return;
            }
            //Check to see if we are on the UI thread and we must invoke it
            if (clientApplication.ApplicationController.MainWindow != null && clientApplication.ApplicationController.MainWindow.InvokeRequired)
            {
                //On some occasions we get called on the UI thread before the main window exists so we will not display list
                clientApplication.ApplicationController.MainWindow.Invoke(new AddToDisplayListCall(clientApplication.AddToDisplayList), new object[] { workListContents, clearExistingDisplayList });
            }
            else
            {
                // Just call the regular method
                clientApplication.AddToDisplayList(workListContents, clearExistingDisplayList);
            }
        }

        // Provides a mechanism for sending a worklist of studies of interest to the remote client to view.
        // The remote client is brought to the front of any windows, before the list is displayed.
        [OneWay]
        public void AddToDisplayList(WorkListContents workListContents, bool clearExistingDisplayList, ClientRemoteLaunchParameters parameters)
        {
            //Check to see if we are initialized
            if (clientApplication == null)
            {
                log.ErrorFormat("{0} No remote application to add worklist to", "AddToDisplayList: ");
                return;
            }
            if (parameters.DefaultSession != null)
            {
                SetDefaultSession(parameters.DefaultSession);
            }
            if (parameters.ImageRepresentation != null)
            {
                SetImageRepresentation(parameters.ImageRepresentation);
            }
            if (parameters.LicenseType != null)
            {
                SetLicenseType(parameters.LicenseType);
            }
            if (parameters.LoggingLevel != null)
            {
                SetLoggingLevel(parameters.LoggingLevel);
            }
            if (parameters.ServerName != null)
            { 
                SetServerName(parameters.ServerName);
            }
            if (clientApplication.ApplicationController.MainWindow != null && clientApplication.ApplicationController.MainWindow.InvokeRequired)
            {
                //On some occasions we get called on the UI thread before the main window exists so we will not display list
                clientApplication.ApplicationController.MainWindow.Invoke(new AddToDisplayListCall(clientApplication.AddToDisplayList), new object[] { workListContents, clearExistingDisplayList });
            }
            else
            {
                // Just call the regular method
                clientApplication.AddToDisplayList(workListContents, clearExistingDisplayList);
            }
        }

        [OneWay]
        public void SetLicenseType(string licenseType)
        {
            //Check to see if we are initialized
            if (clientApplication == null)
            {
                log.Error("SetLicenseType: No remote application to add worklist to");
                return;
            }
            //Check to see if we are on the UI thread and we must invoke it
            if (clientApplication.ApplicationController.MainWindow != null && clientApplication.ApplicationController.MainWindow.InvokeRequired)
            {
                //On some occasions we get called on the UI thread before the main window exists so we will not display list
                clientApplication.ApplicationController.MainWindow.Invoke(new SetRemoteApplicationSetting(clientApplication.SetLicenseType), new object[] { licenseType });
            }
            else
            {
                // Just call the regular method
                clientApplication.LicenseType = licenseType;
            }
        }

        [OneWay]
        public void SetServerName(string serverName)
        {
            //Check to see if we are initialized
            if (clientApplication == null)
            {
                log.ErrorFormat("{0} No remote application to set the server name for.", "SetServerName: ");
                return;
            }
            //Check to see if we are on the UI thread and we must invoke it
            if (clientApplication.ApplicationController.MainWindow != null && clientApplication.ApplicationController.MainWindow.InvokeRequired)
            {
                //On some occasions we get called on the UI thread before the main window exists so we will not display list
                clientApplication.ApplicationController.MainWindow.Invoke(new SetRemoteApplicationSetting(clientApplication.SetServerName), new object[] { serverName });
            }
            else
            {
                // Just call the regular method
                clientApplication.ServerName = serverName;
            }
        }

        [OneWay]
        public void SetDefaultSession(string session)
        {
            //Check to see if we are initialized
            if (clientApplication == null)
            {
                log.ErrorFormat("{0} No remote application to set the server name for.", "SetServerName: ");
                return;
            }
            //Check to see if we are on the UI thread and we must invoke it
            if (clientApplication.ApplicationController.MainWindow != null && clientApplication.ApplicationController.MainWindow.InvokeRequired)
            {
                //On some occasions we get called on the UI thread before the main window exists so we will not display list
                clientApplication.ApplicationController.MainWindow.Invoke(new SetRemoteApplicationSetting(clientApplication.SetDefaultSession), new object[] { session });
            }
            else
            {
                // Just call the regular method
                clientApplication.SetDefaultSession(session);
            }
        }

        [OneWay]
        public void SetLoggingLevel(string logLevel)
        {
            //Check to see if we are initialized
            if (clientApplication == null)
            {
                log.Error("SetLoggingLevel: No remote application to add worklist to");
                return;
            }
            //Check to see if we are on the UI thread and we must invoke it
            if (clientApplication.ApplicationController.MainWindow != null && clientApplication.ApplicationController.MainWindow.InvokeRequired)
            {
                //On some occasions we get called on the UI thread before the main window exists so we will not display list
                clientApplication.ApplicationController.MainWindow.Invoke(new SetRemoteApplicationSetting(clientApplication.SetLogLevel), new object[] { logLevel });
            }
            else
            {
                // Just call the regular method
                clientApplication.SetLogLevel(logLevel);
            }
        }

        [OneWay]
        public void SetImageViewerLoggingLevel(string logLevel)
        {
            //Check to see if we are initialized
            if (clientApplication == null)
            {
                log.Error("SetLoggingLevel: No remote application to add worklist to");
                return;
            }
            //Check to see if we are on the UI thread and we must invoke it
            if (clientApplication.ApplicationController.MainWindow != null && clientApplication.ApplicationController.MainWindow.InvokeRequired)
            {
                //On some occasions we get called on the UI thread before the main window exists so we will not display list
                clientApplication.ApplicationController.MainWindow.Invoke(new SetRemoteApplicationSetting(clientApplication.SetImageViewerLogLevel), new object[] { logLevel });
            }
            else
            {
                // Just call the regular method
                clientApplication.SetImageViewerLogLevel(logLevel);
            }
        }

        [OneWay]
        public void SetImageRepresentation(string imageRepresentation)
        {
            //Check to see if we are initialized
            if (clientApplication == null)
            {
                log.Error("SetImageRepresentation: No remote application to add worklist to");
                return;
            }
            //Check to see if we are on the UI thread and we must invoke it
            if (clientApplication.ApplicationController.MainWindow != null && clientApplication.ApplicationController.MainWindow.InvokeRequired)
            {
                //On some occasions we get called on the UI thread before the main window exists so we will not display list
                clientApplication.ApplicationController.MainWindow.Invoke(new SetRemoteApplicationSetting(clientApplication.SetImageRepresentation), new object[] { imageRepresentation });
            }
            else
            {
                // Just call the regular method
                clientApplication.ImageRepresentation = imageRepresentation;
            }
        }

        [OneWay]
        public void ShutDownApplication()
        {
            if (clientApplication == null)
            {
                log.Error("ShutDownApplication: No remote application");
                return;
            }

            // Invoke on the UI thread
            if (clientApplication.ApplicationController.MainWindow != null && clientApplication.ApplicationController.MainWindow.InvokeRequired)
            {
                // On some occasions we get called on the UI thread before the main window exists so we will not do anything
                clientApplication.ApplicationController.MainWindow.Invoke(new ShutDownApplicationHandler(clientApplication.ShutDown), null);
            }
            else
            {
                // Just call the regular method
                clientApplication.ShutDown();
            }
        }

        #endregion Public Methods

        #region Private Helper Methods and Classes

        public static void EnableServerRemoteAccess(ImpaxClientApplication application)
        {
            if (!isRemotingEnabled)
            {
                //Create the TCP channel for remoting access for creator process
                IDictionary serverChannelProperties = new Hashtable();

                //  Prevents tampering from other apps.
                serverChannelProperties["rejectRemoteRequests"] = true;

                // Name it so we can find it later.
                serverChannelProperties["name"] = REMOTING_SERVER_CHANNEL_NAME;

                // Let OS select port for us.
                serverChannelProperties["port"] = REMOTING_PORT;

                //Set up the typeFilterLevel on the server side to be Low
                IDictionary formatterProperties = new Hashtable();

                formatterProperties["typeFilterLevel"] = "Low";

                BinaryServerFormatterSinkProvider serverProvider =
                    new BinaryServerFormatterSinkProvider(formatterProperties, null);

                LifetimeServices.LeaseTime = TimeSpan.FromDays(1); // Jira PACI-5470.

                //Apply channel properties
                remotingChannel = new TcpServerChannel(
                    serverChannelProperties, serverProvider);

                clientApplication = application;

                // register remoting.
                ChannelServices.RegisterChannel(remotingChannel, false);

                //Create the custom remoting connection where the client will target
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(ImpaxClientApplicationRemoteAccess), REMOTING_URI, WellKnownObjectMode.Singleton);

                // Jira PACI-5233 : Don't assume exactly one URL. When the fail-over check-in code
                // was written, we discovered that more than one URL could be generated.
                string [] urls = ((TcpServerChannel)remotingChannel).GetUrlsForUri(REMOTING_URI);
                SaveUrl(urls[0]);

                isRemotingEnabled = true;
            }
        }


        /// <summary>
        /// Save the url to the file so that the client can be returned again.
        /// </summary>
        public static void SaveUrl(string url)
        {

            try
            {
                // Jira PACI-1085.
                KeyValueStore kvs = new KeyValueStore(Path.GetDirectoryName(ImpaxSettings.PublicConfigFile));
                using (StreamWriter writer = kvs.CreateWriter(SAVED_URL_KEY))
                {
                    writer.WriteLine(url);
                }
            }
            catch (Exception e)
            {
                log.Debug("Problem while trying to save remote url.", e);
            }
        }

        /// <summary>
        /// Reads the saved url location from the file.
        /// </summary>
        public static string ReadSavedUrl()
        {
            try
            {
                KeyValueStore kvs = new KeyValueStore(Path.GetDirectoryName(ImpaxSettings.PublicConfigFile));
                using (StreamReader reader = kvs.CreateReader(SAVED_URL_KEY))
                {
                    if (reader != null)
                    {
                        return reader.ReadLine();
                    }
                }
            }
            catch (Exception e)
            {
                log.Debug("Unable to read saved URL. Informing user.", e);
                MessageBox.Show("LR_REMOTE_CONNECTION_MSG");
            }
            return "";
        }

        public static ImpaxClientApplicationRemoteAccess GetRemoteAccessInstance()
        {
            string remoteUrl = ReadSavedUrl();
            return Activator.GetObject(
                typeof(ImpaxClientApplicationRemoteAccess),
                remoteUrl) as ImpaxClientApplicationRemoteAccess;


        }

        #endregion Private Helper Methods and Classes

        #region Private Delegates

        private delegate void AddToDisplayListCall(WorkListContents workListContents, bool clearExistingDisplayList);
        private delegate void SetRemoteApplicationSetting(string newSetting);
        private delegate void ShutDownApplicationHandler();

        #endregion Private Delegates
    }
}

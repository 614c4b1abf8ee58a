using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Application.ApplicationStates;
using ZenlaDex.Pacs.Framework;

using ZenlaDex.Configuration.Manager;
using Microsoft.Win32;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Collections;

namespace Quatenex.Healthcare.Impax.Integrations.Embedded
{

    /// <summary>
    /// This enumeration indicates the status of a call to the
    /// RunViewer method.
    /// </summary>
    public enum IntegratedViewerStatus
    {
        Success = 0,				/* Indicates the request was successfully processed */
        LoginFailed = 1,			/* Indicates the login request failed */
        ProgramException = 2, 		/* Indicates a general program exception */
        InvalidLicense = 3,			/* Indicates an invalid license */
        NotInitialized = 4,			/* Indicates the viewer was not initialized */
        /// <summary>
        /// 9999 comes only from RunApplication after a CredentialsRequested listener cancels. The
        /// other values come from the RunState that the application returns.
        /// </summary>
        LoginRequestCancelled = 9999 /* Indicates the login request was cancelled */
    };


    /// <summary>
    /// Event signalled when user name and password are required.
    /// </summary>
    /// <param name="userID">User ID</param>
    /// <param name="password">Password</param>
    /// <param name="domain">Domain</param>
    /// <param name="promptUser">
    /// Set this to true to request the viewer present 
    /// the login screen for the user to enter user ID,
    /// password and domain. If false, then the viewer uses
    /// the information supplied by the application to
    /// validate against the directory specified.
    /// </param>
    /// <param name="cancel">
    /// Set this to true to cancel the login request.
    /// </param>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("918D3B56-4F68-4742-AF50-13A001B9FA98")]
    public interface DIntegratedViewer
    {
        /// <summary>
        /// The DispIds must stay fixed, because COM hosts bind to these numbers.
        /// </summary>
        [DispId(1610743808)]
        void CredentialsRequested(
            ref string userID,
            ref string password,
            ref string domain,
            ref bool promptUser,
            ref bool cancel);

        [DispId(1610743809)]
        void PasswordChangeRequested(
            ref string userID,
            ref string oldPassword,
            ref string newPassword,
            ref bool promptUser);
    }

    /* Interface for external access to IntegratedViewer.
     * Required for COM-interop. See .NET documentation for
     * additional information regarding this feature
     */
    [Guid("50A65B95-6219-4444-A5D8-ED818C97CE3A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IIntegratedViewer
    {
        [DispId(1610743808)]
        int Top { get; set; }

        [DispId(1610743810)]
        int Left { get; set; }

        [DispId(1610743812)]
        int Width { get; set; }

        [DispId(1610743814)]
        int Height { get; set; }

        [DispId(1610743816)]
        IntPtr Handle { get; }

        [DispId(1610743817)]
        bool Visible { get; set; }

        /* Gets or sets the logging threshold of the embedded viewer using
         * RFC 3424 severity terminology.
	    */
        [DispId(1610743819)]
        string LogLevel { get; set; }

        /* Gets or sets the license type of the embedded viewer.
	    */
        [DispId(1610743821)]
        string LicenseType { get; set; }

        /* Gets or sets the image representation of the embedded viewer.
	    */
        [DispId(1610743823)]
        string ImageRepresentation { get; set; }

        /* Gets the authorization ticket held by the embedded viewer, which identifies the
         * viewer user to the IMPAX system security components.
	    */
        [DispId(1610743825)]
        string Ticket { get; }

        /* Gets the ticket ID corresponding to the authentication ticket held by
         * the embedded viewer, which identifies the viewer user to the IMPAX security
         * components.
	    */
        [DispId(1610743826)]
        string TicketID { get; }

        /* Get the error message (if any) from the last error */
        [DispId(1610743827)]
        string LastErrorMessage { get; }
        
        /* Get the stack trace (if any) from the last error */
        [DispId(1610743828)]
        string LastStackTrace { get; }

        /* Set the global and default local authentication ticket for use by the
         * embedded viewer. Call this method before initializing the embedded viewer
         * to set the default authentication ticket before supplying display list information.
         * Call this method immediately before adding display list information to set the 
         * local authentication ticket to the required value.  
         */
        [DispId(1610743829)]
        void SetAuthenticationTicket(string ticket, string ticketID);

        /* Initialize the embedded viewer before it is called to add display
         * list information or to display images.
         */
        [DispId(1610743830)]
        void Initialize();

        /* Shutdown the application and close any system resources that
         * are no longer needed.
         */
        [DispId(1610743831)]
        void ShutDown();

        /* Adds a (global) patient ID and accession number to the list of Patient
         * and Study objects to be displayed.
         */
        [DispId(1610743832)]
        void AddGlobalPatientIDAndAccessionNumber(string globalPatientID, string accessionNumber);

        /* Adds a patient ID and accession number to the list of Patient and Study
         * objects to be displayed.
         */
        [DispId(1610743833)]
        void AddPatientIDAndAccessionNumber(string patientID, string accessionNumber);

        /* Adds a study instance UID to the list of Patient and Study objects
         * to be displayed.
         */
        [DispId(1610743834)]
        void AddStudyUID(string studyUID);

        /* Clears the image in the viewer window */
        [DispId(1610743835)]
        void BlankDisplay();

        [DispId(1610743836)]
        void Refresh();

        /* Clears the embedded viewer display list. Use this method between successive
         * calls to RunViewer() to display different display lists without re-launching 
         * the embedded viewer or logging in again.
         */
        [DispId(1610743837)]
        void ResetDisplayList();

        /* Run the embedded viewer application */
        [DispId(1610743838)]
        int RunApplication();

        /* Show the list of Patient and Study objects to be displayed in a normal viewing
         * list that may include a heading and footer.
         */
        [DispId(1610743839)]
        void ShowDisplayList();

        /* Set the RGB color as the default background color of the display */
        [DispId(1610743840)]
        void SetBackColor(
          Int32 red,
          Int32 green,
          Int32 blue);

    }

    /// <summary>
    /// An Integrated Viewer. You use an Integrated Viewer to
    /// embed an IMPAX viewer in another Windows
    /// application, including those written in ActiveX.
    /// </summary>
    [ComSourceInterfaces(typeof(DIntegratedViewer))]
    [Guid("DD79A70C-2A95-4753-AF41-C81BC20B7934")]
    [ProgId("Quatenex.Healthcare.IntegratedViewer")]
    [ClassInterface(ClassInterfaceType.None)]
    public class IntegratedViewer : System.Windows.Forms.UserControl, IIntegratedViewer, IEmbeddedViewer 
    {
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string IMPAX_EMBEDDED_DIAGNOSTICS_LOG_LOCATION = "IMPAX_EMBEDDED_DIAGNOSTICS_LOG_LOCATION";

        private Lazy<IEmbeddedImpaxClientApplication> applicationFactory;
        private RunState currentRunState = RunState.NotInitialized;
        private WorkListContents worklist;
        private String imageRepresentation = CompressionTypes.Original.ToString();
        private String logLevel = "DEBUG";
        private Boolean applicationInitializing = false;
        private Hashtable loadedAssemblies = null;
        private String licenseType;
        private static String installationDirectory = null;
        bool cancellingLoginRequest = false;

        #region DLL imports
        /* Define DLLImports to underlying API methods */
        [DllImport("Kernel32.DLL", SetLastError = true)] private static extern bool SetEnvironmentVariable(String lpName, String lpValue);
        #endregion

        /* CredentialsRequested */
        public event CredentialsRequestedHandler CredentialsRequested;
        public event PasswordChangeRequestedHandler PasswordChangeRequested;

        #region COM Registration and Unregistration
     
	    /// <summary>
	    /// Registration function that should be called when
        /// this control is registered as a COM control.
        /// For additional information, see the COM documentation.
	    /// </summary>
        /// <param name="key">The registry key passed in by COM.</param>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // COM passes the full key path. HKEY_CLASSES_ROOT is stripped so the rest can be
            // opened under Registry.ClassesRoot.
            StringBuilder sb = new StringBuilder(key);
            sb.Replace (@"HKEY_CLASSES_ROOT\", "");
            
            RegistryKey ck = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // An empty Control subkey marks the class as an ActiveX control for hosts that list
            // controls.
            RegistryKey ctrl = ck.CreateSubKey ("Control");
            ctrl.Close();
                   
            RegistryKey ms = ck.CreateSubKey("MiscStatus");
            // The default value of MiscStatus holds the OLEMISC flags that hosts read for this
            // control.
            ms.SetValue("", "131457");
            ms.Close();

            RegistryKey inprocServer32 = ck.OpenSubKey("InprocServer32", true);
            // Windows Forms controls need an STA host, so the class is registered as Apartment.
            // CodeBase lets the CLR and InstallationDirectory find the assembly outside the GAC.
            inprocServer32.SetValue("ThreadingModel", "Apartment");
            inprocServer32.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();
            
            ck.Close();
        }


	    /// <summary>
	    /// This function is called to unregister this control 
        /// as a COM control.
        /// </summary>
        /// <param name="key">The key that was passed in.</param>
        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            StringBuilder sb = new StringBuilder(key);
            sb.Replace (@"HKEY_CLASSES_ROOT\", "");
            RegistryKey ck = Registry.ClassesRoot.OpenSubKey (sb.ToString(), true);
            if (ck != null)
            {
                ck.DeleteSubKey ("Control", false);
                ck.DeleteSubKey ("MiscStatus", false);

                RegistryKey inprocServer32 = ck.OpenSubKey("InprocServer32", true);
                // DeleteValue is used here with throwOnMissingValue false, so a missing entry is
                // not an error.
                inprocServer32.DeleteValue ("CodeBase", false);
                inprocServer32.Close();

                ck.Close();   
            }
        }
        #endregion


	    /// <summary>
	    /// Constructs a new instance of the IntegratedViewer class
	    /// using default settings.
	    /// </summary>
        public IntegratedViewer() : this(new Lazy<IEmbeddedImpaxClientApplication>(() => new ImpaxClientApplication()))
        {
        }

	    /// <summary>
	    /// Constructs a new instance of the IntegratedViewer class
	    /// using the supplied <code>IEmbeddedImpaxClientApplication</code> factory for the
	    /// application instance.
	    /// </summary>
        /// <param name="applicationFactory">
        /// The factory of the embedded IMPAX client application to use.
        /// </param>
        internal IntegratedViewer(Lazy<IEmbeddedImpaxClientApplication> applicationFactory)
        {
            // The factory is Lazy, so no client application exists until Application is first
            // read.
            this.applicationFactory = applicationFactory;
            // Set the UI culture from the thread's culture. This is done
            // so that changing the Thread's culture will automatically
            // change the UI culture of any form the Thread starts.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

            InitializeComponent();
        }

        /// <summary>
        /// Shuts the application down
        /// </summary>
        public void ShutDown()
        {
            log.InfoFormat("{0} shutdown requested", "ShutDown:");
            try
            {
                /* Sleep so the thread can flush and/or zero out any outstanding async events */
                while (applicationInitializing)
                {
                    log.DebugFormat("{0} Sleeping to allow the application time to finish initializing before shutting down", "ShutDown:");
                    Thread.Sleep(250);
                }

                // Reading Application forces the Lazy value to be created, so this null check only
                // catches a factory that returns null. On a viewer that was never initialized, it
                // still builds an instance just to shut it down.
                if (Application != null)
                {
                    // remove login event handlers
                    Application.RemoveCredentialsRequestedEventHandler(application_CredentialsRequested);
                    Application.RemovePasswordChangeRequestedEventHandler(application_PasswordChangeRequested);

                    // restore app.config
                    String configFile = Path.Combine(InstallationDirectory, "impax-client-main.exe.config");
                    String configDir = InstallationDirectory;

                    ClientConfigurationManager.ConfigureCustom(configFile, configDir);

                    Application.ShutDown();
                }

                /* Remove the assembly handler that was associated during initialization */
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            }
            catch (Exception e)
            {
                SetErrorMessages(e);
                log.ErrorFormat("{0} Error shutting down the IntegratedViewer{1}", "ShutDown:", FormatException(e));
            }
            finally
            {
                // This reset runs even if shutdown throws. A fresh Lazy factory makes the next
                // Application access build a new client application instead of reusing the one
                // that was shut down.
                this.worklist = null;
                this.applicationFactory = new Lazy<IEmbeddedImpaxClientApplication>(() => new ImpaxClientApplication());
                this.loadedAssemblies = null;
                this.currentRunState = RunState.NotInitialized;
            }
        }

        /// <summary>
        /// Gets or sets the application's logging threshold with respect to
        /// recording events based on their severity. This is using the nomenclature
        /// from RFC 3424. 
        /// </summary>
        public String LogLevel
        {
            get { return Application.LogLevel; }

            set
            {
                // A null value is ignored, and the stored level stays as it was. It is stored so
                // Initialize can apply it to each newly created application.
                if (value != null)
                {
                    this.logLevel = value;
                    Application.LogLevel = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the license type of the embedded application
        /// </summary>
        public String LicenseType
        {
            get 
            {
                return Application.LicenseType;
            }

            set
            {   
                licenseType = value;
                Application.LicenseType = value;
            }
        }


        /// <summary>
        /// Gets or sets the image representation of the application.
        /// </summary>
        public String ImageRepresentation
        {
            // These getters read from Application, so reading them also creates the Lazy instance.
            get { return Application.ImageRepresentation; }

            set
            {
                if (value != null)
                {
                    this.imageRepresentation = value;
                    Application.ImageRepresentation = value;
                }
            }
        }

        /// <summary>
        /// Gets the authentication ticket. Use this in a deployment
        /// configured for IMPAX authentication.
        /// </summary>
        public String Ticket
        {
            // This is read-only
            get { return Application.Ticket; }
        }

        /// <summary>
        /// Gets the authentication ticket ID. Use this in
        /// a deployment configured for IMPAX authentication.
        /// </summary>
        public String TicketID
        {
            // This is read-only
            get { return Application.TicketID; }
        }

        /// <summary>
        /// Gets the last error message from the viewer.
        /// </summary>
        public String LastErrorMessage
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the last stack trace message from the viewer.
        /// </summary>
        public String LastStackTrace
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes the Viewer.
        /// </summary>
        public void Initialize()
        {
            try
            {
                WriteEmbeddedDiagnostics("Initialize: Beginning Initialization");

                /* Setup the configuration first */
                String configFile = Path.Combine(InstallationDirectory, "impax-client-main.exe.config");
                String configDir = InstallationDirectory;

                /* Add an assembly resolve method to resolve against the installation folder */
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

				/* Set the win32 path */
				SetWin32Path();

                // The resolver cache is set up after the handler is attached. This is fine on one
                // thread, because CurrentDomain_AssemblyResolve would throw if it ran while
                // loadedAssemblies was still null.
                loadedAssemblies = new Hashtable();

                /* Create a new worklist */
                worklist = new WorkListContents();

                /* Configure the environment */
                ClientConfigurationManager.ConfigureCustom(configFile, configDir);

                log.InfoFormat("{0} initializing viewer", "Initialize:");
                log.DebugFormat("{0} runtime is [{1}], config file is [{2}]", "Initialize:", Environment.Version, configFile);
                WriteEmbeddedDiagnostics("Initialize: loaded " + configFile);
                WriteEmbeddedDiagnostics("Initialize: Creating ImpaxClientApplication");

                /* Document that we are using the WinForm host as the Control */
                Application.DisplayContainer = this;
                
                WriteEmbeddedDiagnostics("Initialize: Initializing ImpaxClientApplication");
                Application.Initialize();                
                // These values are copied in after Initialize, so settings made through the
                // properties before Initialize take effect. Setting LicenseType before Initialize
                // creates the application early through the Lazy factory.
                Application.ImageRepresentation = imageRepresentation;
                Application.LicenseType = licenseType;
                Application.LogLevel = logLevel;

                Application.AddCredentialsRequestedEventHandler(application_CredentialsRequested);
                Application.AddPasswordChangeRequestedEventHandler(application_PasswordChangeRequested);


            }
            catch (Exception e)
            {
                SetErrorMessages(e);
                string message = "Initialize: Error initializing embedded application" + FormatException(e);
                WriteEmbeddedDiagnostics(message);

                log.Error(message);

                // The exception is rethrown after LastErrorMessage is recorded. COM callers
                // therefore see both a failed HRESULT and the text in LastErrorMessage.
                throw;
            }

            WriteEmbeddedDiagnostics("Initialize: Finished Initialization");
        }


        /// <summary>
        /// Sets the authentication ticket.
        /// </summary>
        /// <param name="ticket">The new ticket</param>
        /// <param name="ticketID">The ID that was generated for this ticket</param>
        public void SetAuthenticationTicket(String ticket,
            String ticketID)
        {
            log.InfoFormat("{0} new ticket set. ID is [{1}]", "SetAuthenticationTicket:", ticketID);
            try
            {
                // A ticket is only taken before the viewer runs. Tickets that apply to added
                // studies must be set between runs, not while one is active.
                if (currentRunState.Equals(RunState.Success))
                {
                    throw new InvalidOperationException("Ticket cannot be set while application is running");
                }

                if (this.Application != null)
                {
                    Application.SetAuthenticationTicket(ticket, ticketID);
                }
            }
            catch (Exception e)
            {
                SetErrorMessages(e);
                log.ErrorFormat("{0} Error setting authentication ticket{1}", "SetAuthenticationTicket:", FormatException(e));

                throw;
            }
        }


        /// <summary>
        /// Adds a Patient and Study to the Display List. This method will add
        /// all of the data needed in the PatientFolder and the StudyFolder
        /// respectively to display the folder, but will omit all other data
        /// required by either object.
        /// 
        /// Note that the global and local authentication tickets in effect when
        /// you add a Patient and Study to the display list are those used to
        /// retrieve the associated folders.
        /// </summary>
        /// <param name="globalPatientID">The global patient ID</param>
        /// <param name="accessionNumber">The accession number</param>
        /// <exception cref="ArgumentNullException">
        /// If the patientID or accessionNumber are null.
        /// </exception>
        public void AddGlobalPatientIDAndAccessionNumber(String globalPatientID,
                                                        String accessionNumber)
        {
            log.InfoFormat("{0} adding patient [{1}] with accessionNumber [{2}]", "AddGlobalPatientIDAndAccessionNumber:", globalPatientID, accessionNumber);
            try
            {
                if (globalPatientID == null || accessionNumber == null)
                {
                    throw new ArgumentNullException();
                }

                // worklist is null until Initialize runs and again after ShutDown. Adding before
                // Initialize throws NullReferenceException, which is recorded and rethrown.
                this.worklist.AddGlobalPatientIDAndAccessionNumber(globalPatientID, accessionNumber);
            }
            catch (Exception e)
            {
                SetErrorMessages(e);
                log.ErrorFormat("{0} Error adding global patient ID and accession number{1}", "AddGlobalPatientIDAndAccessionNumber:", FormatException(e));

                throw;
            }
        }


        /// <summary>
        /// Adds a Patient and Study to the Display List. This method will add
        /// all of the data needed in the PatientFolder and the StudyFolder 
        /// respectively to display the folder, but will omit all other data
        /// required by either object.
        /// 
        /// Note that the global and local authentication tickets in effect when
        /// you add a Patient and Study to the display list are those used to
        /// retrieve the associated folders.
        /// </summary>
        /// <param name="patientID">The patient ID</param>
        /// <param name="accessionNumber">The accession number</param>
        /// <exception cref="ArgumentNullException">
        /// If the patientID or accessionNumber are null.
        /// </exception>
        public void AddPatientIDAndAccessionNumber(String patientID,
                                                    String accessionNumber)
        {
            log.InfoFormat("{0} adding patient [{1}] with accessionNumber [{2}]", "AddPatientIDAndAccessionNumber:", patientID, accessionNumber);
            try
            {
                if (patientID == null || accessionNumber == null)
                {
                    throw new ArgumentNullException();
                }

                this.worklist.AddPatientIDAndAccessionNumber(patientID, accessionNumber);
            }
            catch (Exception e)
            {
                SetErrorMessages(e);
                log.ErrorFormat("{0} Error adding patient ID and accession number{1}", "AddPatientIDAndAccessionNumber:", FormatException(e));
                throw;
            }
        }

        /// <summary>
        /// Adds a Study to the Display List. The study UID is a DICOM Study Instance
        /// UID, and the parameter is required. This method will
        /// add all of the data needed in the Study object required to display 
        /// it, but will omit all other data required by it.
        /// 
        /// Note that the global and local authentication tickets in effect when
        /// you add a Study to the display list are those used to retrieve the
        /// associated folder.
        /// </summary>
        /// <param name="studyUID">The study</param>
        /// <exception cref="ArgumentNullException">If studyUID is null</exception>
        public void AddStudyUID(String studyUID)
        {
            log.InfoFormat("{0} adding study [{1}]", "AddStudyUID:", studyUID);
            try
            {
                if (studyUID == null)
                {
                    throw new ArgumentNullException("studyUID");
                }

                this.worklist.AddStudyUID(studyUID);
            }
            catch (Exception e)
            {
                SetErrorMessages(e);
                log.ErrorFormat("{0} error adding study UID [{1}]{2}", "AddStudyUID:", studyUID, FormatException(e));
                throw;
            }
        }

        /// <summary>
        /// Clears the image in the viewer window
        /// </summary>
        public void BlankDisplay()
        {
            log.InfoFormat("{0} blanking display", "BlankDisplay:");
            try
            {
                // If the viewer is not running, it is started first. When the login is cancelled
                // or fails, the method returns without error, and the caller has to check
                // LastErrorMessage or the RunApplication status.
                if (!currentRunState.Equals(RunState.Success))
                {
                    if (RunApplication() != 0)
                    {
                        return;
                    }
                }


                if (this.Application != null)
                {
                    // An empty WorkListContents is passed with true. This blanks the display,
                    // while the caller's worklist is kept for later ShowDisplayList calls.
                    Application.AddToDisplayList(new WorkListContents(), true);
                }
            }
            catch (Exception e)
            {
                SetErrorMessages(e);
                log.ErrorFormat("{0} Error blanking display{1}", "BlankDisplay:", FormatException(e));
                throw;
            }
        }


        /// <summary>
        /// Resets the display list so any previously added studies will be removed.
        /// </summary>
        public void ResetDisplayList()
        {
            log.InfoFormat("{0} resetting display list", "ResetDisplayList:");
            // The old list is replaced, not cleared. Before Initialize this is the only
            // assignment, and afterwards Initialize replaces it again.
            worklist = new WorkListContents();
        }

        /// <summary>
        /// Executes the Viewer using the provided ticket (which may have been
        /// changed with the SetAuthenticationTicket call) prior to making this call.
        /// </summary>
        public Int32 RunApplication()
        {
            log.InfoFormat("{0} running", "RunApplication:");

            try
            {
                // Any state other than NotInitialized means an earlier run left an application
                // instance behind. ShutDown swaps in a new factory and Initialize rebuilds the
                // worklist, the handlers and the configuration on that new instance, so each run
                // starts from a clean application.
                if (RunState.NotInitialized != currentRunState)
                {
                    ShutDown();
                    Initialize();
                }

                // While this flag is set, ShutDown waits in 250 ms steps. The finally block always
                // clears it, even if RunApplication throws, so ShutDown cannot spin forever after
                // a failed run.
                applicationInitializing = true;

                // Application.RunApplication runs the login flow, so the CredentialsRequested
                // listener can set cancellingLoginRequest during this call. The flag is checked
                // straight after it, cleared, and the run state is forced back to NotInitialized
                // so the next call starts fresh.
                currentRunState = Application.RunApplication();

                if (cancellingLoginRequest)
                {
                    cancellingLoginRequest = false;
                    currentRunState = RunState.NotInitialized;
                    return (Int32)IntegratedViewerStatus.LoginRequestCancelled;
                }
            }
            catch (Exception e)
            {
                SetErrorMessages(e);
                log.ErrorFormat("{0} Error running application{1}", "RunApplication:", FormatException(e));
                throw;
            }
            finally
            {
                applicationInitializing = false;
            }
            // The RunState value is returned as the status integer, so its numbers have to match
            // IntegratedViewerStatus, where 0 means Success. BlankDisplay and ShowDisplayList
            // treat any non-zero result as a reason to stop.
            return (Int32)currentRunState;
        }


        /// <summary>
        /// Displays the Study list in the current Window or in a new Window depending on
        /// if viewing information was set when logging in. This viewing list will include
        /// any background graphics, headers and footers that are identified in the IMPAX
        /// client's configuration.
        /// </summary>
        public void ShowDisplayList()
        {
            log.InfoFormat("{0} showing display list", "ShowDisplayList:");
            try
            {
                if (!currentRunState.Equals(RunState.Success))
                {
                    if (RunApplication() != 0)
                    {
                        return;
                    }
                }

                if (this.Application != null)
                {
                    // The accumulated worklist is sent with false, so entries added since the last
                    // reset are displayed.
                    Application.AddToDisplayList(worklist, false);
                }
            }
            catch (Exception e)
            {
                SetErrorMessages(e);
                log.ErrorFormat("{0} Error showing display list{1}", "ShowDisplayList:", FormatException(e));
                throw;
            }
        }

        /// <summary>
        /// Sets the back color of the control
        /// </summary>
        /// <param name="red">The value of the red component</param>
        /// <param name="green">The value of the green component</param>
        /// <param name="blue">The value of the blue component</param>
        public void SetBackColor(Int32 red,
          Int32 green,
          Int32 blue)
        {
            // X2 formatting logs each component as two hex digits, for example 255, 128, 0 is
            // logged as (FF, 80, 00). Color.FromArgb throws ArgumentException for any value
            // outside 0 to 255.
            log.InfoFormat("{0} setting back color to ({1:X2}, {2:X2}, {3:X2})", "SetBackColor:", red, green, blue);
            this.BackColor = Color.FromArgb(red, green, blue);
        }

        private void OnCredentialsRequested(ref string userID, 
                                            ref string password, 
                                            ref string domain,
                                            ref bool promptUser)
        {
            log.InfoFormat("{0} credentials requested", "OnCredentialsRequested:");
            // check that listener was defined
            if (CredentialsRequested == null)
            {
                log.ErrorFormat("{0} there's no listener for the event - returning without requesting credentials", "OnCredentialsRequested:");
                return;
            }
            // invoke listener to get event data
            CredentialsRequested(ref userID, ref password, ref domain, ref promptUser, ref cancellingLoginRequest);

            if (cancellingLoginRequest)
            {
                log.InfoFormat("{0} CredentialsRequested listener cancelled the login request", "OnCredentialsRequested:");
                // On cancel, the credentials are filled with "*" and promptUser is cleared. The
                // non-empty checks in application_CredentialsRequested then pass, and no login
                // dialog is shown.
                userID = "*";
                password = "*";
                domain = "*";
                promptUser = false;
            }
        }

        private void OnPasswordChangeRequested(ref string userID, ref string oldPassword, ref string newPassword, ref Boolean promptUser)
        {
            log.InfoFormat("{0} password change requested", "OnPasswordChangeRequested:");
            if (PasswordChangeRequested == null)
            {
                log.WarnFormat("{0} there's no listener for the event - returning without propagating password change request", "OnPasswordChangeRequested:");
                return;
            }

            PasswordChangeRequested(ref userID, ref oldPassword, ref newPassword, ref promptUser);
        }

        
		/// <summary>
		/// Writes the specified string to the embedded diagnostics log, if the embedded diagnostics log
        /// environment variable is set.  A timestamp is prepended to the string.
		/// </summary>
		private static void WriteEmbeddedDiagnostics(string s)
		{
			// Diagnostics are written only when this environment variable names a file. The file
			// is opened for append on each call, so separate calls never hold it open between
			// writes.
			string emfile = Environment.GetEnvironmentVariable	(IMPAX_EMBEDDED_DIAGNOSTICS_LOG_LOCATION);
			if (null != emfile) 
			{
				using (StreamWriter emlog = new StreamWriter(emfile, true))
				{
					String timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff");
					emlog.WriteLine(timestamp + " " + s);
					emlog.Flush();
				}
			}
		}

        /// <summary>
        /// Returns the installation folder
        /// </summary>
        private static String InstallationDirectory
        {
            get 
            {
                // The folder is looked up once per process and kept in a static. It stays null,
                // and is retried on each access, until a registered CodeBase points to a file that
                // exists.
                if (installationDirectory == null)
                {
                    // This CLSID matches the Guid on this class, and CodeBase is the value
                    // RegisterClass writes.
                    using (RegistryKey localKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID\\{DD79A70C-2A95-4753-AF41-C81BC20B7934}\\InprocServer32"))
                    {
                        if (localKey != null)
                        {
                            String fileLocation = (String)localKey.GetValue("CodeBase");

                            if (fileLocation != null)
                            {

                                // CodeBase is a file URI, and LocalPath turns it into a normal
                                // file system path.
                                FileInfo fileInfo = new FileInfo(new Uri(fileLocation).LocalPath);

                                if (fileInfo.Exists)
                                {
                                    installationDirectory = fileInfo.DirectoryName;
                                }
                            }
                        }
                    }
                }

                return installationDirectory;
            }
        }

        /// <summary>
        /// Returns the Application object for the Viewer.
        /// </summary>
        private IEmbeddedImpaxClientApplication Application
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return applicationFactory.Value; }
        }

        /// <summary>
        /// Private method used to set the win32 path to include the assembly installation directory
        /// </summary>
        private void SetWin32Path()
        {
            try
            {
                WriteEmbeddedDiagnostics("SetWin32Path: Beginning to set the win32 path");

				if (InstallationDirectory != null)
				{   
                    String path = System.Environment.GetEnvironmentVariable("Path");


					// The folder is prepended only if it is not already first in Path, so repeated
					// Initialize calls do not keep adding it.
					if (!path.StartsWith(InstallationDirectory + ";"))
					{
						// The Win32 call changes the process environment block that native
						// LoadLibrary searches use. Environment.GetEnvironmentVariable below reads
						// back the new value.
						SetEnvironmentVariable("Path", InstallationDirectory + ";" + path);
						
						log.InfoFormat("{0} Path modified to {1}", "SetWin32Path:", System.Environment.GetEnvironmentVariable("Path"));
						WriteEmbeddedDiagnostics("SetWin32Path: Path modified to " + System.Environment.GetEnvironmentVariable("Path"));
					}

					WriteEmbeddedDiagnostics("SetWin32Path: Finished setting the win32 path");
					/* We're done */
					return;
				}

			}
			catch (Exception e)
			{
                string stackTrace = FormatException(e);
                WriteEmbeddedDiagnostics("SetWin32Path: Error setting win32 Path environment variable" + stackTrace);
				log.ErrorFormat("{0} Error setting win32 Path environment variable{1}", "SetWin32Path:", stackTrace);
				return;
			}

			// This point is reached only when InstallationDirectory is null. The success path and
			// the error path both return earlier.
			WriteEmbeddedDiagnostics("SetWin32Path: Path not modified to accommodate win32 dlls - embedded viewer may not function as a result");
			log.InfoFormat("{0} Path not modified to accommodate win32 dlls - embedded viewer may not function as a result", "SetWin32Path:");
		}

        /// <summary>
        /// Method to handle resolution of assembly references.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="args">The arguments to the event</param>
        /// <returns>The assembly if located</returns>
        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            System.Reflection.Assembly assembly;
            
            // A Hashtable indexer returns null for a missing key, so a cache miss falls through to
            // the file search. The cache is keyed by the full display name in args.Name.
            if ((assembly = (System.Reflection.Assembly)loadedAssemblies[args.Name]) != null)
            {
                return assembly;
            }

            log.DebugFormat("{0} {1} not resolved", "CurrentDomain_AssemblyResolve:", args.Name);
                        
            /* Find the path to the executing assembly: It is either the directory we're currently executing in, or the
             * installation directory */
            FileInfo executingAssemblyInfo = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);

            string assemblyFile = args.Name;
            
            if (assemblyFile.IndexOf(',') != -1)
            {
                assemblyFile = args.Name.Split(',')[0] + ".dll";
            }
            else
            {
                assemblyFile = args.Name + ".dll";
            }
            
            log.DebugFormat("{0} Looking in {1}", "CurrentDomain_AssemblyResolve:", executingAssemblyInfo.Directory.FullName);
            assembly = LoadFrom(executingAssemblyInfo.Directory.FullName, assemblyFile);

            // The installation folder is searched only when it differs from the executing
            // assembly's folder, compared without regard to case.
            if (assembly == null && InstallationDirectory != null && InstallationDirectory.ToLower() != executingAssemblyInfo.Directory.FullName.ToLower())
            {
                log.DebugFormat("{0} Looking in {1}", "CurrentDomain_AssemblyResolve:", InstallationDirectory);
                assembly = LoadFrom(InstallationDirectory, assemblyFile);
            }

            if (assembly != null)
            {
                // A failed lookup is not cached, so later requests for the same name search the
                // disk again.
                loadedAssemblies[args.Name] = assembly;
            }

            return assembly;
        }

        private System.Reflection.Assembly LoadFrom(String directoryName, String fileName)
        {
            var fullName = Path.Combine(directoryName, fileName);
            var fileInfo = new FileInfo(fullName);

            if (fileInfo.Exists)
            {
                   
                log.DebugFormat("{0} Loading Assembly {1}", "LoadFrom:", fullName);
                // Since we're in a 4.0 execution host, load the assembly that runs against the 4.0 CLR
                return Assembly.LoadFile(fullName);
            }

            return null;
        }

        private void SetErrorMessages(Exception e)
        {
            this.LastErrorMessage = e.Message;
            // LastStackTrace uses "\n" for COM callers, while log text uses "\r\n" through
            // FormatException.
            this.LastStackTrace = this.FormatStackTrace(e, "\n");
        }


        private String FormatException(Exception e)
        {
            return "\r\n" + e.Message + "\r\n" + FormatStackTrace(e, "\r\n");
        }

        private String FormatStackTrace(Exception e, String crlfString)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(e.StackTrace);
            // append inner exception data 
            for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
            {
                // Each inner exception is added with a blank line and a "Nested Exception:"
                // heading, working from the outermost to the innermost.
                builder.AppendFormat("{0}{0}Nested Exception:{0}{0}{1}{0}{2}", crlfString, inner.Message, inner.StackTrace);
            }
            return builder.ToString();
        }

        private void application_CredentialsRequested(object sender, ref String userID, ref String password, ref String domain, ref bool performModalRequest)
        {
            OnCredentialsRequested(ref userID, ref password, ref domain, ref performModalRequest);

            // These checks run after the listener has had a chance to fill the values. Blank or
            // whitespace-only credentials raise ArgumentException back into the application's
            // login request.
            if (userID == null || userID.Trim().Length == 0)
            {
                throw new ArgumentException("User ID cannot be null or empty");
            }

            if (password == null || password.Trim().Length == 0)
            {
                throw new ArgumentException("Password cannot be null or empty");
            }

            if (domain == null || domain.Trim().Length == 0)
            {
                throw new ArgumentException("Domain cannot be null or empty");
            }
        }


        /// <summary>
        /// userID arrives by value, so any change the listener makes to it is only seen by the
        /// checks below and never goes back to the caller.
        /// </summary>
        private void application_PasswordChangeRequested(object sender,String userID, ref String oldPassword,ref String newPassword, ref bool performModalRequest)
        {
            OnPasswordChangeRequested(ref userID, ref oldPassword, ref newPassword, ref performModalRequest);

            if (userID == null || userID.Trim().Length == 0)
            {
                throw new ArgumentException("User ID cannot be null or empty");
            }

            if (oldPassword == null || oldPassword.Trim().Length == 0)
            {
                throw new ArgumentException("Old password cannot be null or empty");
            }

            if (newPassword == null || newPassword.Trim().Length == 0)
            {
                throw new ArgumentException("New password cannot be null or empty");
            }
        }


        #region Forwarding for properties and methods that exist for both COM compatibility and .NET embedding control.  
        /// <summary>
        /// Explicit implementations send COM dispatch calls to the UserControl members, so the
        /// DispIds are met without hiding the inherited properties.
        /// </summary>
        int IIntegratedViewer.Top
        {
            get { return this.Top; }
            set { this.Top = value; }
        }

        int IIntegratedViewer.Left
        {
            get { return this.Left; }
            set { this.Left = value; }
        }

        int IIntegratedViewer.Width
        {
            get { return this.Width; }
            set { this.Width = value; }
        }

        int IIntegratedViewer.Height
        {
            get { return this.Height; }
            set { this.Height = value; }
        }


        bool IIntegratedViewer.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
        #endregion

        #region Forwarding for properties and methods that exist for .NET embedded but not for COM compatibility.  
        int IEmbeddedViewer.Top
        {
            get { return this.Top; }
            set { this.Top = value; }
        }

        int IEmbeddedViewer.Left
        {
            get { return this.Left; }
            set { this.Left = value; }
        }

        int IEmbeddedViewer.Width
        {
            get { return this.Width; }
            set { this.Width = value; }
        }

        int IEmbeddedViewer.Height
        {
            get { return this.Height; }
            set { this.Height = value; }
        }


        bool IEmbeddedViewer.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
#endregion

		#region Component Designer generated code
        
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            // no UI is presented by this class
            this.Name = "IntegratedViewer";
			this.Size = new System.Drawing.Size(176, 40);
		}
        #endregion
    }
}

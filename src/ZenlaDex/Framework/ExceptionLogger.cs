/*
 * Logs client exceptions through log4net and passes each one to every handler on a static event.
 * The handlers come from ExceptionLogger instances, one per form, and each instance also takes
 * over Application.ThreadException for as long as its form is open. A handler counts the
 * exceptions it sees and, for the first unhandled one, shows an error dialog, reports the
 * exception to the audit web service and closes its form. Closing the form runs Cleanup, which
 * puts back the form and thread-exception handler saved when the logger was built. This means
 * loggers are expected to be cleaned up in the reverse order of their creation.
 * SendExceptionToServer creates the audit web service from configuration the first time it is
 * needed. It then sends the exception asynchronously, together with key/value diagnostics.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Web.Services.Protocols;
using System.Web.Services;
using log4net;
using ZenlaDex.Pacs.Data.Gateway;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Web.Services.Proxy;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
	public class ExceptionLogger
	{
        /// <summary>
        /// One log4net logger for this class, found through the declaring type of the static
        /// initializer.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Shared by the whole process and created on first use in SendExceptionToServer; it stays
        /// null, and is set up again on the next call, if the configuration has no URL or setup
        /// throws.
        /// </summary>
        private static AuditWebService auditWebService;

        /// <summary>
        /// The form of the most recently constructed logger; WarnUser closes this one, not
        /// necessarily the form of the instance doing the warning.
        /// </summary>
        private static Form form;
        /// <summary>
        /// The static form as it was before this instance replaced it; Cleanup restores it.
        /// </summary>
        private Form lastForm;

        private System.Threading.ThreadExceptionEventHandler threadExceptionHandler;
        private System.Threading.ThreadExceptionEventHandler lastthreadExceptionHandler;
        /// <summary>
        /// Static, so across all loggers at most one WarnUser dialog is shown until Cleanup or a
        /// new thread exception resets the flag.
        /// </summary>
        private static bool userWarned;

        /// <summary>
        /// Write-only: setting it records the handler the next constructed logger will detach and
        /// save, but does not attach it to Application.ThreadException.
        /// </summary>
        public static System.Threading.ThreadExceptionEventHandler CurrentThreadExceptionHandler
        {
            set { currentThreadExceptionHandler = value; }
        }
        private static System.Threading.ThreadExceptionEventHandler currentThreadExceptionHandler;

        /// <summary>
        /// The identifier of the ExceptionLogger (can be used for logging and debugging purposes)
        /// </summary>
        public string Name;
        /// <summary>
        /// Makes Cleanup run once, whether called directly or from form_Closed.
        /// </summary>
        private bool cleanedUp = false;
        /// <summary>
        /// Counts every exception this instance's handler received, handled or not; Cleanup passes
        /// it to WarnUserAboutExceptions.
        /// </summary>
        private int exceptionsRaised = 0;
        private bool unhandledExceptionRaised = false;
        /// <summary>
        /// The delegate attached to the static event in the constructor, kept so Cleanup removes
        /// this instance's handler.
        /// </summary>
        private ExceptionHandler exceptionHandler;
        public int ExceptionsRaised { get { return exceptionsRaised; } }
        public bool UnhandledExceptionRaised { get { return unhandledExceptionRaised; } }

        #region Resource stuff 
        // the ExceptionLogger class has got a static event ResourceUseGatherer 
        //If one or more functions attach to this event then the functions can gather information about resource usage such as GDI stuff etc. The event is then triggered by SendExceptionToServer. The object sent to the application server will then include a new string named ResourceUsage
        //Please let the method name start with PerformResourceUseDump_ ..in order to make it easy to see in the code where this method is performed.
        //  example:        [MethodName]<--->          [Output (resourceUseDumpInfo) example]
        //                  PerformResourceUseDump  <--->   GDIObjects: 282, some other data: 17, etc..

        public static event ResourceUseDumpGatherer ResourceUseDumpGathererEvent
        {
            // Lock-free add: combines the new gatherer with the value last read and swaps it in
            // only if the field still holds that value, otherwise it retries with the value
            // another thread stored.
            add
            {
                ResourceUseDumpGatherer gathererIn;
                ResourceUseDumpGatherer gathererCurrentValue = _ResourceUseDumpGathererEvent;
                do
                {
                    gathererIn = gathererCurrentValue;
                    ResourceUseDumpGatherer gathererNewValue = (ResourceUseDumpGatherer)System.Delegate.Combine(gathererIn, value);
                    gathererCurrentValue = System.Threading.Interlocked.CompareExchange<ResourceUseDumpGatherer>(ref _ResourceUseDumpGathererEvent, gathererNewValue, gathererIn);
                } while (gathererCurrentValue != gathererIn);
            }

            // Same compare-and-swap loop as add, using Delegate.Remove.
            remove
            {
                ResourceUseDumpGatherer gathererIn;
                ResourceUseDumpGatherer gathererCurrentValue = _ResourceUseDumpGathererEvent;
                do
                {
                    gathererIn = gathererCurrentValue;
                    ResourceUseDumpGatherer gathererNewValue = (ResourceUseDumpGatherer)System.Delegate.Remove(gathererIn, value);
                    gathererCurrentValue = System.Threading.Interlocked.CompareExchange<ResourceUseDumpGatherer>(ref _ResourceUseDumpGathererEvent, gathererNewValue, gathererIn);
                } while (gathererCurrentValue != gathererIn);
            }
        }
        static ResourceUseDumpGatherer _ResourceUseDumpGathererEvent = null;

        /// <summary>
        /// Because the parameter is out, every handler assigns it, and after a multicast call the
        /// caller sees only the value written by the last handler invoked.
        /// </summary>
        public delegate void ResourceUseDumpGatherer(out string resourceUseDumpInfo);
        #endregion Resource stuff

        #region Public

        #region LogException
        /// <summary>
        /// Logs an exception the caller has handled, with its message.
        /// </summary>
        public static void LogException(Exception exception, string message)
        {
            // This overload marks the exception as handled.
            LogException(exception, message, true);
        }

        public static void LogException(Exception exception, bool handled)
        {
            // This overload passes an empty message.
            LogException(exception, "", handled);
        }

        /// <summary>
        /// Writes to the log first, so the entry exists even if a handler or the no-handler branch
        /// throws afterwards. Win32 exceptions also log a resource dump. If no logger is attached
        /// and the exception is unhandled, it throws an ApplicationException after logging.
        /// </summary>
        public static void LogException(Exception exception, string message, bool handled)
        {
            log.Error(message, exception);
            if (exception is System.ComponentModel.Win32Exception)
            {
                // The returned dump is ignored here; it only goes to the error log.
                PerformResourceUseDumpToErrorLog();
            }

            if (_ExceptionHandlerEvent != null)
            {
                _ExceptionHandlerEvent(exception, message, handled);
            }
            else //no class has got handler attached..
            {
                if (handled == false)
                {
                    string eMsg = "No ExceptionHandler defined and received unhandled exception";
                    log.Error(eMsg);
                    throw new ApplicationException(eMsg);
                }
            }
        }

        #endregion LogException

        #region PerformResourceUseDump

        /// <summary>
        /// Logs the dump with a fixed prefix and also returns it to the caller.
        /// </summary>
        public static string PerformResourceUseDumpToErrorLog()
        {
            string resourceUseDump;
            PerformResourceUseDump(out resourceUseDump);
            log.Error("Resource Use Dump: " + resourceUseDump);
            return resourceUseDump;
        }

        public static void PerformResourceUseDump(out string resourceUseDumpInfo)
        {
            // The GDI object count is the default text when no gatherer is attached.
            int gdiCount = GuiUtilities.GetGDIObjects();
            resourceUseDumpInfo = "GDI Objects: " + gdiCount;

            if (_ResourceUseDumpGathererEvent != null)
            {
                // A gatherer's output replaces the GDI line rather than adding to it, and with
                // several gatherers only the last one's text remains.
                _ResourceUseDumpGathererEvent(out resourceUseDumpInfo);
            }
        }

        #endregion PerformResourceUsageDump

        #region LogException including sendToAppServer
        /// <summary>
        /// The server send happens only after LogException returns; if that call throws because the
        /// exception is unhandled and no handler exists, nothing is sent.
        /// </summary>
        public static void LogException(Exception exception, string message, bool handled, bool sendToAppServer)
        {
            LogException(exception, message, handled);
            if (sendToAppServer)
            {
                SendExceptionToServer(exception, false, handled);
            }
        }
        #endregion LogException

        /// <summary>
        /// Reports the exception to the server as handled and non-terminating, then blocks on a
        /// modal dialog showing the mapped server message.
        /// </summary>
        public static void DisplayAppServerException(SoapProxyBaseException exception)
        {
            string errMsg = GetAppServerMessage(exception);
            SendExceptionToServer(exception, false, true);
            ErrorDialog errDlg = new ErrorDialog(LR.GetString("LR_ERROR_OCCURRED"), errMsg, MessageBoxButtons.OK);
            errDlg.ShowDialog();
        }

        /// <summary>
        /// Starts from the unknown-server-error text and replaces it for each listed exception
        /// type; other types keep that text and write an error to the log.
        /// </summary>
        internal static string GetAppServerMessage(SoapProxyBaseException exception)
        {
            string ret = LR.GetString("LR_UNKNOWN_SERVER_ERROR");

            switch (exception.ExceptionType)
            {
                case SoapProxyBaseException.ExceptionTypes.InvalidServer:
                    ret = LR.GetString("LR_INVALID_SERVER");
                    break;
                case SoapProxyBaseException.ExceptionTypes.BadURL:
                    ret = LR.GetString("LR_BAD_URL");
                    break;
                case SoapProxyBaseException.ExceptionTypes.ServerError:
                    ret = LR.GetString("LR_INTERNAL_SERVER_ERROR");
                    break;
                case SoapProxyBaseException.ExceptionTypes.TimeOut:
                    ret = LR.GetString("LR_TIME_OUT");
                    break;
                case SoapProxyBaseException.ExceptionTypes.TrustFailure:
                    ret = LR.GetString("LR_TRUST_FAILURE");
                    break;
                case SoapProxyBaseException.ExceptionTypes.ModalityError:
                    // ModalityError keeps the unknown-server-error text without writing to the
                    // log.
                    break;
                default:
                    log.Error("GetAppServerMessage(): Unsupported exceptiontype" + exception.ExceptionType.ToString());
                    break;
            }

            return ret;
        }
        #endregion Public


        #region Non-public

        /// <summary>
        /// Puts this logger on top of the static form and thread-exception handler, saving the
        /// previous ones, and subscribes this instance to the static exception event.
        /// </summary>
        public ExceptionLogger(Form newForm)
        {
            if (newForm == null)
            {
                // A form is required because WarnUser closes it and its Closed event drives
                // Cleanup.
                throw new ApplicationException("ExceptionLogger form can't be null");
            }

            lastForm = form;
            form = newForm;

            // The previous handler is kept so Cleanup can reattach it; it is detached
            // meanwhile, so only this logger's handler receives thread exceptions until then.
            lastthreadExceptionHandler = currentThreadExceptionHandler;
            if (lastthreadExceptionHandler != null)
                Application.ThreadException -= lastthreadExceptionHandler;
            Application.ThreadException += threadExceptionHandler =
                new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            // Recorded so the next logger constructed can detach this handler and restore it
            // later.
            currentThreadExceptionHandler = threadExceptionHandler;

            //attach handler
            _ExceptionHandlerEvent += exceptionHandler = new ExceptionHandler(ExceptionLogger_ExceptionHandlerEvent);

            // Closing the form cleans up automatically, which undoes everything the constructor
            // set up.
            form.Closed += form_Closed;
        }

        public void Cleanup()
        {
            if (cleanedUp)
                return;
            cleanedUp = true;
            // Resets the shared flag so the next logger can show a warning dialog again.
            userWarned = false;

            form = lastForm;

            Application.ThreadException -= threadExceptionHandler;
            currentThreadExceptionHandler = lastthreadExceptionHandler;
            if (currentThreadExceptionHandler != null)
                Application.ThreadException += currentThreadExceptionHandler;

            //remove the handler..
            _ExceptionHandlerEvent -= exceptionHandler;

            // The base WarnUserAboutExceptions does nothing; subclasses can override it to report
            // the count.
            if (exceptionsRaised > 0)
                WarnUserAboutExceptions(exceptionsRaised);
        }

        /// <summary>
        /// Matches Form.Close so the close can be queued with BeginInvoke.
        /// </summary>
        private delegate void CloseHandler();
        /// <summary>
        /// Shows one dialog until userWarned is reset. An empty message becomes the generic text.
        /// For a SoapProxyBaseException the caller's message is logged and then replaced by the
        /// server-specific text. The exception message and stack trace are appended, the exception
        /// is sent to the server as handled, and the form is closed once the dialog is dismissed.
        /// </summary>
        protected virtual void WarnUser(Exception thrownException, string message)
        {
            if (userWarned)
                return;
            userWarned = true;

            if (message == null || message.Length == 0)
            {
                message = LR.GetString("LR_UNEXPECTED_ERROR");
            }

            if (thrownException is SoapProxyBaseException)
            {
                log.Error(message, thrownException);
                message = GetAppServerMessage(thrownException as SoapProxyBaseException);
            }
            // For example "Unexpected error" becomes that text, a blank line, the exception
            // message, a new line and the stack trace.
            message = message + System.Environment.NewLine + System.Environment.NewLine + thrownException.Message + System.Environment.NewLine + thrownException.StackTrace;
            SendExceptionToServer(thrownException, false, true);
            ErrorDialog errDlg = new ErrorDialog(LR.GetString("LR_ERROR_OCCURRED"), message, MessageBoxButtons.OK);
            errDlg.ShowDialog();

            if ((thrownException is System.ComponentModel.Win32Exception) && (thrownException.StackTrace.Contains("CreateCompatibleDIB")))
            {
                // special case: with hardware graphics acceleration this error can occur, and it's usually better shut down
                log.Error("CreateCompatibleDIB error, terminating application");
                // Ends the process right after the dialog, so the form close below never runs in
                // this case.
                Environment.Exit(-1);
            }

            // Queues Close on the form's thread so it runs after the current handler returns;
            // closing then raises Closed, which runs Cleanup.
            form.BeginInvoke(new CloseHandler(form.Close));
        }

		/// <summary>
		/// Displays a generic Exception msg 
		/// </summary>
		public static void DisplayGenericExceptionError(Exception ex)
		{
            // Uses the generic unexpected-error text as the message.
            DisplayGenericExceptionError(ex, LR.GetString("LR_UNEXPECTED_ERROR") );
		}

        /// <summary>
        /// Displays a generic Exception msg 
        /// </summary>
        public static void DisplayGenericExceptionError(Exception ex, string message)
        {
            // The send is asynchronous and starts before the modal dialog blocks the caller.
            SendExceptionToServer(ex, false, true);

            ErrorDialog errDlg = new ErrorDialog(LR.GetString("LR_ERROR_OCCURRED"), message, MessageBoxButtons.OK);
            errDlg.ShowDialog();
        }

        /// <summary>
		/// Displays a generic Exception msg 
		/// </summary>
		public static void DisplayModelessGenericExceptionError(Exception ex, string caption, string message)
		{
            // Unlike the modal variants, Show returns at once; the button handler closes the
            // dialog and the Closed handler detaches the button handler.
            SendExceptionToServer(ex, false, true);

			ErrorDialog errDlg = new ErrorDialog( caption, message, MessageBoxButtons.OK );
			errDlg.buttonClick += new ErrorDialog.ButtonClick( errDialog_buttonClick );
			errDlg.Closed += new EventHandler( errDialog_Closed );
			errDlg.Show();
		}
        

        /// <summary>
        /// An empty hook that Cleanup calls only when at least one exception was counted.
        /// </summary>
        protected virtual void WarnUserAboutExceptions(int exceptionsRaised)
        {
        }

        #endregion Non-public

        #region private

        /// <summary>
        /// The first thread exception is logged as unhandled, so the event handlers warn the user.
        /// Later ones are logged as handled, so they are only counted and logged. Logging them as
        /// handled also avoids the ApplicationException thrown when no handler exists.
        /// </summary>
        void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Clears the shared flag so this new exception can produce a dialog even if an earlier
            // one already did.
            userWarned = false;
            if (unhandledExceptionRaised)
            {
                LogException(e.Exception, true);//sometimes this happens..
            }
            else
            {
                LogException(e.Exception, false);
            }

            unhandledExceptionRaised = true;
        }

        /// <summary>
        /// Every live logger is subscribed, so each one counts the exception. Only an instance that
        /// has not yet seen an unhandled exception calls WarnUser, and the static userWarned flag
        /// limits the dialogs to one.
        /// </summary>
        private void ExceptionLogger_ExceptionHandlerEvent(Exception thrownException, string message, bool handled)
        {
            exceptionsRaised++;

            if (!handled)
            {
                if (!unhandledExceptionRaised)
                    WarnUser(thrownException, message);
                unhandledExceptionRaised = true;
            }
        }

        /// <summary>
        /// Ties the logger's lifetime to its form.
        /// </summary>
        private void form_Closed(object sender, EventArgs e)
        {
            this.Cleanup();
        }

        public delegate void ExceptionHandler(Exception ThrownException, string LogMessage, bool Handled);
        /// <summary>
        /// Same compare-and-swap add/remove pattern as ResourceUseDumpGathererEvent.
        /// </summary>
        public static event ExceptionHandler ExceptionHandlerEvent
        {
            add
            {
                ExceptionHandler handlerIn;
                ExceptionHandler handlerCurrentValue = _ExceptionHandlerEvent;
                do
                {
                    handlerIn = handlerCurrentValue;
                    ExceptionHandler handlerNewValue = (ExceptionHandler)System.Delegate.Combine(handlerIn, value);
                    handlerCurrentValue = System.Threading.Interlocked.CompareExchange<ExceptionHandler>(ref _ExceptionHandlerEvent, handlerNewValue, handlerIn);
                } while (handlerCurrentValue != handlerIn);
            }

            remove
            {
                ExceptionHandler handlerIn;
                ExceptionHandler handlerCurrentValue = _ExceptionHandlerEvent;
                do
                {
                    handlerIn = handlerCurrentValue;
                    ExceptionHandler handlerNewValue = (ExceptionHandler)System.Delegate.Remove(handlerIn, value);
                    handlerCurrentValue = System.Threading.Interlocked.CompareExchange<ExceptionHandler>(ref _ExceptionHandlerEvent, handlerNewValue, handlerIn);
                } while (handlerCurrentValue != handlerIn);
            }
        }
        static ExceptionHandler _ExceptionHandlerEvent = null;

        /// <summary>
        /// Resource-use information is included by default.
        /// </summary>
        public static void SendExceptionToServer(Exception ex, bool isTerminating, bool isHandled)
        {
            // by default include this info when we send this exception
            bool gatherResourceUsageInfo = true;

            SendExceptionToServer(ex, isTerminating, isHandled, gatherResourceUsageInfo);
        }

        /// <summary>
        /// Builds the service on first use, then sends the exception with diagnostic key/value
        /// pairs. Setup and send failures are written to the log and never thrown to the caller.
        /// </summary>
        public static void SendExceptionToServer(Exception ex, bool isTerminating, bool isHandled, bool gatherResourceUseInfo)
        {
            if (auditWebService == null)
            {
                // get from cfg
                string url = null;
                Uri uri = ApplicationConfiguration.Current.GetUri("AuditWebService");
                if (uri != null)
                {
                    url = uri.ToString();
                }

                // With no URL the service stays null, so each later call looks up the
                // configuration again and logs that it could not send.
                if (url != null && url.Length > 0)
                {
                    log.Debug("SendExceptionToServer(): setting up audit web service with url: " + url);
                    try
                    {
                        LoginSession session = LoginSessionManager.GetDefaultSession();
                        auditWebService = new AuditWebService(session);
                        auditWebService.Url = url;
                    }
                    catch (Exception err)
                    {
                        log.Error("SendExceptionToServer(): could not set up audit web service with url: " + url, err);
                    }
                }
            }
            if (auditWebService == null)
            {
                log.Error("SendExceptionToServer(): audit web service not set up - could not send exception to app server");
            }
            else
            {
                // A null exception is checked only once the service exists; without a service the
                // call logs only the not-set-up error.
                if (ex == null)
                {
                    log.Error("SendExceptionToServer(): the exception is null");
                    return;
                }
                try
                {
                    // Parallel lists: keys[i] names values[i], so each Add to one must be matched
                    // by an Add to the other.
                    ArrayList keys = new ArrayList();
                    ArrayList values = new ArrayList();
                    Win32Exception win32Exception = ex as Win32Exception;
                    if (win32Exception != null)
                    {
                        keys.Add("ErrorCode");
                        values.Add(win32Exception.ErrorCode);

                        keys.Add("NativeErrorCode");
                        values.Add(win32Exception.NativeErrorCode);
                    }

                    keys.Add("ClientVersion");
                    // The file version of the process's main module, not of this assembly.
                    values.Add(FileVersionInfo.GetVersionInfo(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName).FileVersion);

                    keys.Add("StationName");
                    values.Add(Environment.MachineName);

                    keys.Add("OperatingSystem");
                    values.Add(Environment.OSVersion.ToString());

                    //--------------- Resource use -------------------
                    if (gatherResourceUseInfo)
                    {
                         // Starts empty, so without gatherers ResourceUsage is an empty string;
                         // the GDI count from PerformResourceUseDump is not used here.
                         string resourceUsageString = "";
                        if (_ResourceUseDumpGathererEvent != null)
                        {
                            _ResourceUseDumpGathererEvent(out resourceUsageString);
                        }
                        keys.Add("ResourceUsage");
                        // Strips CR and LF, so "GDI: 5\r\nPens: 2" is sent as "GDI: 5Pens: 2".
                        values.Add( resourceUsageString.ToString().Replace("\r", "").Replace("\n", "") );
                    }
                         //--------------- Resource use -------------------

                    log.Debug("SendExceptionToServer(): sending exception to app server: " + ex.ToString());
                    // Fire-and-forget: the service instance is passed as the async state so the
                    // callback can finish the call on it.
                    auditWebService.BeginLogException(ex.ToString(), isTerminating, isHandled, keys, values, new AsyncCallback(LogExceptionCallback), auditWebService);
                }
                catch (Exception e)
                {
                    log.Error("SendExceptionToServer(): could not send exception to app server", e);
                }
            }
        }

        /// <summary>
        /// Completes the asynchronous call; an error raised by EndLogException is written to the
        /// log instead of being thrown on the callback thread.
        /// </summary>
        private static void LogExceptionCallback(IAsyncResult result)
        {
            try
            {
                AuditWebService service = result.AsyncState as AuditWebService;
                if (service != null)
                {
                    service.EndLogException(result);
                }
            }
            catch (Exception e)
            {
                log.Error("LogExceptionCallback(): could not send exception to server", e);
            }
        }

        #endregion private

        #region private event handlers
        /// <summary>
        /// Any button closes the modeless dialog.
        /// </summary>
        private static void errDialog_buttonClick(ErrorDialog errDlg, Button button)
        {
            errDlg.Close();
        }

        /// <summary>
        /// Detaches the button handler added in DisplayModelessGenericExceptionError once the
        /// dialog has closed.
        /// </summary>
        private static void errDialog_Closed(object sender, EventArgs e)
        {
            ErrorDialog errDialog = sender as ErrorDialog;
            if (errDialog != null)
            {
                errDialog.buttonClick -= new ErrorDialog.ButtonClick(errDialog_buttonClick);
            }
        }
        #endregion
	}
}

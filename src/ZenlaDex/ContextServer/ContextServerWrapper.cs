/*
 * Wraps a context_server object so the rest of the program can use plain .NET events and
 * properties instead of the server's own handler delegate types. The constructor creates the
 * server and subscribes a private callback to each of its eighteen events. Each callback re-raises
 * the matching public event with the same arguments, changing only the integer always-on-top value
 * into a bool. Public methods and properties forward straight to the server. After Dispose the
 * server reference is null, so every method and setter does nothing and every getter returns a
 * fixed fallback: -1 for numbers, an empty string for text, false for the flag.
 */
using System;
using System.Reflection;
using allaro;

namespace ZenlaDex.ContextServer
{
    /// <summary>
    /// Owns one context_server for its whole life. Callers subscribe to the public events below and
    /// read or write the properties; they never touch the server directly.
    /// </summary>
    public class ContextServerWrapper : IDisposable
    {
        /// <summary>
        /// The argument order matches the server's ScreenAttributeChange callback, so values pass
        /// through unchanged: x count, then y count, then the screen to centre on.
        /// </summary>
        public delegate void ScreenAttributeChangeHandler(int numXMonitors, int numYMonitors, int screenToCentreOn);

        public delegate void FontChangeHandler(string fontName, int fontSize);

        public delegate void IconSizeChangeHandler(string iconSize);

        public delegate void StudyIdentifierChangeHandler(string studyID);

        public delegate void PatientIdentifierChangeHandler(string patientID);

        public delegate void AccessionNumberChangeHandler(string accessionNumber);

        public delegate void ApplicationNameChangeHandler(string exeName);

        public delegate void UserNameChangeHandler(string userName);

        public delegate void PasswordChangeHandler(string passwordString);

        /// <summary>
        /// Takes a bool, although the server reports this value as an int;
        /// contextServer_AlwaysOnTopChange does the conversion.
        /// </summary>
        public delegate void AlwaysOnTopChangeHandler(bool alwaysOnTop);

        /// <summary>
        /// The trigger delegates carry no data. A subscriber learns only that the server fired the
        /// trigger and must read any state it needs from the properties.
        /// </summary>
        public delegate void PerformUserValidationTriggerHandler();

        public delegate void LaunchApplicationTriggerHandler();

        public delegate void ResetDisplayListTriggerHandler();
        
        public delegate void AddToDisplayListTriggerHandler();

        public delegate void StudyReadTriggerHandler();

        public delegate void ShowDisplayListTriggerHandler();

        public delegate void StudyStatusChangeHandler(string studyStatus);
        
        /// <summary>
        /// The four strings are passed on exactly as the server delivers them, with no parsing;
        /// DoAction sends four strings the other way.
        /// </summary>
        public delegate void actionHandler(string prm1, string prm2, string prm3, string prm4);


        #region Events

        /// <summary>
        /// Each public event is raised only from the callback of the same name below. If nothing is
        /// subscribed, the server's notification is silently dropped.
        /// </summary>
        public event ScreenAttributeChangeHandler ScreenAttributeChange;

        public event FontChangeHandler FontChange;

        public event IconSizeChangeHandler IconSizeChange;

        public event StudyIdentifierChangeHandler StudyIdentifierChange;

        public event PatientIdentifierChangeHandler PatientIdentifierChange;

        public event AccessionNumberChangeHandler AccessionNumberChange;

        public event ApplicationNameChangeHandler ApplicationNameChange;

        public event UserNameChangeHandler UserNameChange;

        public event PasswordChangeHandler PasswordChange;

        public event AlwaysOnTopChangeHandler AlwaysOnTopChange;

        public event PerformUserValidationTriggerHandler PerformUserValidationTrigger;

        public event LaunchApplicationTriggerHandler LaunchApplicationTrigger;

        public event ResetDisplayListTriggerHandler ResetDisplayListTrigger;

        public event AddToDisplayListTriggerHandler AddToDisplayListTrigger;

        public event StudyReadTriggerHandler StudyReadTrigger;

        public event ShowDisplayListTriggerHandler ShowDisplayListTrigger;

        public event StudyStatusChangeHandler StudyStatusChange;

        public event actionHandler action;
        
        #endregion

        /// <summary>
        /// Logger for this type. In the shown code it is used only by Dispose.
        /// </summary>
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set by the first Dispose call. It keeps later calls from repeating the cleanup, although
        /// the debug line is still logged every time.
        /// </summary>
        private bool disposed;

        private connector_class connector;

        /// <summary>
        /// Null once Dispose has run. Every public member checks it first, which is why calls after
        /// disposal are quiet no-ops and not exceptions.
        /// </summary>
        private context_server contextServer;

        /// <summary>
        /// Connects to the context server and forwards its events to this wrapper's events through
        /// the callbacks below.
        /// </summary>
        public ContextServerWrapper()
        {
            // The server must exist before its events can be subscribed to, so it is created
            // first.
            contextServer = new context_server();
            // Each line ties one server event to one private forwarding callback. Adding a new
            // server event needs a delegate, a public event, a callback and a line here.
            contextServer.ScreenAttributeChange += new __context_server_ScreenAttributeChangeEventHandler(contextServer_ScreenAttributeChange);
            contextServer.FontChange += new __context_server_FontChangeEventHandler(contextServer_FontChange);
            contextServer.IconSizeChange += new __context_server_IconSizeChangeEventHandler(contextServer_IconSizeChange);
            contextServer.StudyIdentifierChange += new __context_server_StudyIdentifierChangeEventHandler(contextServer_StudyIdentifierChange);
            contextServer.PatientIdentifierChange += new __context_server_PatientIdentifierChangeEventHandler(contextServer_PatientIdentifierChange);
            contextServer.AccessionNumberChange += new __context_server_AccessionNumberChangeEventHandler(contextServer_AccessionNumberChange);
            contextServer.ApplicationNameChange += new __context_server_ApplicationNameChangeEventHandler(contextServer_ApplicationNameChange);
            contextServer.UserNameChange += new __context_server_UserNameChangeEventHandler(contextServer_UserNameChange);
            contextServer.PasswordChange += new __context_server_PasswordChangeEventHandler(contextServer_PasswordChange);
            contextServer.AlwaysOnTopChange += new __context_server_AlwaysOnTopChangeEventHandler(contextServer_AlwaysOnTopChange);
            contextServer.PerformUserValidationTrigger += new __context_server_PerformUserValidationTriggerEventHandler(contextServer_PerformUserValidationTrigger);
            contextServer.LaunchApplicationTrigger += new __context_server_LaunchApplicationTriggerEventHandler(contextServer_LaunchApplicationTrigger);
            contextServer.ResetDisplayListTrigger += new __context_server_ResetDisplayListTriggerEventHandler(contextServer_ResetDisplayListTrigger);
            contextServer.AddToDisplayListTrigger += new __context_server_AddToDisplayListTriggerEventHandler(contextServer_AddToDisplayListTrigger);
            contextServer.StudyReadTrigger += new __context_server_StudyReadTriggerEventHandler(contextServer_StudyReadTrigger);
            contextServer.ShowDisplayListTrigger += new __context_server_ShowDisplayListTriggerEventHandler(contextServer_ShowDisplayListTrigger);
            contextServer.StudyStatusChange += new __context_server_StudyStatusChangeEventHandler(contextServer_StudyStatusChange);
            // After this line, events are flowing. A handler attached to the wrapper later misses
            // any event the server raised before that.
            contextServer.action += new __context_server_actionEventHandler(contextServer_action);
        }

        /// <summary>
        /// Callback for ScreenAttributeChange
        /// </summary>
        private void contextServer_ScreenAttributeChange(int Number_of_x_monitors, int number_of_y_screens,
                                                         int Screen_to_centre_on)
        {
            // The null check skips the call when no one has subscribed; invoking a null event
            // would throw NullReferenceException.
            if (ScreenAttributeChange != null)
            {
                // The server's parameter names differ, for example number_of_y_screens, but the
                // values are forwarded in the same order, so the y count arrives as numYMonitors.
                ScreenAttributeChange(Number_of_x_monitors, number_of_y_screens, Screen_to_centre_on);
            }
        }

        /// <summary>
        /// Callback for FontChange
        /// </summary>
        private void contextServer_FontChange(string Font_name, int Font_size)
        {
            if (FontChange != null)
            {
                // Name and size are forwarded together in a single call, so a subscriber sees both
                // values at once.
                FontChange(Font_name, Font_size);
            }
        }

        /// <summary>
        /// Callback for IconSizeChange
        /// </summary>
        private void contextServer_IconSizeChange(string Icon_size)
        {
            if (IconSizeChange != null)
            {
                // The icon size is a string here, so no numeric conversion takes place.
                IconSizeChange(Icon_size);
            }
        }

        /// <summary>
        /// Callback for StudyIdentifierChange
        /// </summary>
        private void contextServer_StudyIdentifierChange(string Study_id)
        {
            if (StudyIdentifierChange != null)
            {
                // No filtering happens on the way in: an unchanged or empty study id from the
                // server is still raised.
                StudyIdentifierChange(Study_id);
            }
        }

        /// <summary>
        /// Callback for PatientIdentifier
        /// </summary>
        private void contextServer_PatientIdentifierChange(string patient_id)
        {
            if (PatientIdentifierChange != null)
            {
                // Forwarded as is; empty or repeated values are not filtered.
                PatientIdentifierChange(patient_id);
            }
        }

        /// <summary>
        /// Callback for AccessionNumberChange
        /// </summary>
        private void contextServer_AccessionNumberChange(string accession_number)
        {
            if (AccessionNumberChange != null)
            {
                // Same pattern as the other string callbacks: one string is passed through if
                // anyone is listening.
                AccessionNumberChange(accession_number);
            }
        }

        /// <summary>
        /// Callback for ApplicationNameChange
        /// </summary>
        private void contextServer_ApplicationNameChange(string Exe_name)
        {
            if (ApplicationNameChange != null)
            {
                // Passes on the executable name string unchanged.
                ApplicationNameChange(Exe_name);
            }
        }

        /// <summary>
        /// Callback for UserNameChange
        /// </summary>
        private void contextServer_UserNameChange(string user_name)
        {
            if (UserNameChange != null)
            {
                // Passes the user name through unchanged.
                UserNameChange(user_name);
            }
        }

        /// <summary>
        /// Callback for PasswordChange
        /// </summary>
        private void contextServer_PasswordChange(string Password_string)
        {
            if (PasswordChange != null)
            {
                // The password string is forwarded as received; this wrapper does not log it.
                PasswordChange(Password_string);
            }
        }

        /// <summary>
        /// Callback for AlwaysOnTopChange
        /// </summary>
        private void contextServer_AlwaysOnTopChange(int Always_on_top)
        {
            // The subscriber check comes before the conversion, so the int is not inspected when
            // no one is listening.
            if (AlwaysOnTopChange != null)
            {
                // Only the value 1 counts as true. A server value of 0, 2 or -1 all produce false.
                if (Always_on_top == 1)
                {
                    AlwaysOnTopChange(true);
                }
                else
                {
                    AlwaysOnTopChange(false);
                }
            }
        }

        /// <summary>
        /// Callback for PerformUserValidationTrigger
        /// </summary>
        private void contextServer_PerformUserValidationTrigger()
        {
            if (PerformUserValidationTrigger != null)
            {
                // Trigger callbacks have no arguments to forward; they only signal.
                PerformUserValidationTrigger();
            }
        }

        /// <summary>
        /// Callback for LaunchApplicationTrigger
        /// </summary>
        private void contextServer_LaunchApplicationTrigger()
        {
            if (LaunchApplicationTrigger != null)
            {
                // Forwards the server's launch trigger to the wrapper's subscribers.
                LaunchApplicationTrigger();
            }
        }

        /// <summary>
        /// Callback for ResetDisplayListTrigger
        /// </summary>
        private void contextServer_ResetDisplayListTrigger()
        {
            if (ResetDisplayListTrigger != null)
            {
                // Forwards the reset trigger.
                ResetDisplayListTrigger();
            }
        }

        /// <summary>
        /// Callback for AddToDisplayListTrigger
        /// </summary>
        private void contextServer_AddToDisplayListTrigger()
        {
            if (AddToDisplayListTrigger != null)
            {
                // Forwards the add trigger.
                AddToDisplayListTrigger();
            }
        }

        /// <summary>
        /// Callback for StudyReadTrigger
        /// </summary>
        private void contextServer_StudyReadTrigger()
        {
            if (StudyReadTrigger != null)
            {
                // Forwards the study-read trigger.
                StudyReadTrigger();
            }
        }

        /// <summary>
        /// Callback for ShowDisplayListTrigger
        /// </summary>
        private void contextServer_ShowDisplayListTrigger()
        {
            if (ShowDisplayListTrigger != null)
            {
                // Forwards the show trigger.
                ShowDisplayListTrigger();
            }
        }

        /// <summary>
        /// Callback for StudyStatusChange
        /// </summary>
        private void contextServer_StudyStatusChange(string study_status)
        {
            if (StudyStatusChange != null)
            {
                // Passes the status string through; the StudyStatus setter, by contrast, skips
                // writes of an unchanged value.
                StudyStatusChange(study_status);
            }
        }

        /// <summary>
        /// Callback for action
        /// </summary>
        private void contextServer_action(string prm1, string prm2, string prm3, string prm4)
        {
            if (action != null)
            {
                // All four strings are forwarded in order, prm1 to prm4, without inspection.
                action(prm1, prm2, prm3, prm4);
            }
        }
        
        /// <summary>
        /// Wrapper method for the context server method PerformUserValidation
        /// just calls the underlying api call
        /// </summary>
        public void PerformUserValidation()
        {
            // After Dispose this returns without doing anything, so callers get no sign that the
            // request was not sent.
            if (contextServer != null)
            {
                contextServer.PerformUserValidation();
            }
        }

        /// <summary>
        /// Wrapper method for the context server method LaunchApplication
        /// just calls the underlying api call
        /// </summary>
        public void LaunchApplication()
        {
            // Same guard: a no-op once the server reference is gone.
            if (contextServer != null)
            {
                contextServer.LaunchApplication();
            }
        }

        /// <summary>
        /// Wrapper method for the context server method ResetDisplayList
        /// just calls the underlying api call
        /// </summary>
        public void ResetDisplayList()
        {
            // Forwards to the server's ResetDisplayList only while the server reference is still
            // held.
            if (contextServer != null)
            {
                contextServer.ResetDisplayList();
            }
        }

        /// <summary>
        /// Wrapper method for the context server method AddToDisplayList
        /// just calls the underlying api call
        /// </summary>
        public void AddToDisplayList()
        {
            // Takes no arguments, so it relies on whatever state was set on the server through the
            // properties.
            if (contextServer != null)
            {
                contextServer.AddToDisplayList();
            }
        }

        /// <summary>
        /// Wrapper method for the context server method StudyRead
        /// just calls the underlying api call
        /// </summary>
        public void StudyRead()
        {
            // Guarded forward to StudyRead; a no-op after disposal.
            if (contextServer != null)
            {
                contextServer.StudyRead();
            }
        }

        /// <summary>
        /// Wrapper method for the context server method ShowDisplayList
        /// just calls the underlying api call
        /// </summary>
        public void ShowDisplayList()
        {
            // Guarded forward to ShowDisplayList.
            if (contextServer != null)
            {
                contextServer.ShowDisplayList();
            }
        }

        /// <summary>
        /// Wrapper method for the context server method DoAction
        /// just calls the underlying api call
        /// </summary>
        public void DoAction(string arg1, string arg2, string arg3, string arg4)
        {
            if (contextServer != null)
            {
                // Arguments go to the server in the order given, with nothing checked or changed.
                contextServer.DoAction(arg1, arg2, arg3, arg4);
            }
        }

        /// <summary>
        /// Wrapper method to get and return the NumberOfXMonitors
        /// </summary>
        public int NumberOfXMonitors
        {
            get
            {
                // The server is read each time; the wrapper keeps no cached copy.
                if (contextServer != null)
                {
                    return contextServer.NumberOfXMonitors;
                }
                else
                {
                    // -1 is the fallback after disposal. Callers that need to tell this apart from
                    // a real count must not treat negative values as valid.
                    return -1;
                }
            }
            set
            {
                if (contextServer != null)
                {
                    // The setter has no change check, so assigning the current value still writes
                    // to the server.
                    contextServer.NumberOfXMonitors = value;
                }
            }
        }

        /// <summary>
        /// Wrapper method to get and return the NumberOfYMonitors
        /// </summary>
        public int NumberOfYMonitors
        {
            get
            {
                if (contextServer != null)
                {
                    return contextServer.NumberOfYMonitors;
                }
                else
                {
                    // Same -1 fallback as NumberOfXMonitors.
                    return -1;
                }
            }
            set
            {
                if (contextServer != null)
                {
                    contextServer.NumberOfYMonitors = value;
                }
            }
        }

        /// <summary>
        /// Wrapper method to get and return the ScreenToCentreOn
        /// </summary>
        public int ScreenToCentreOn
        {
            get
            {
                if (contextServer != null)
                {
                    return contextServer.ScreenToCentreOn;
                }
                else
                {
                    // -1 is returned when the server reference is null, not a screen index.
                    return -1;
                }
            }
            set
            {
                if (contextServer != null)
                {
                    contextServer.ScreenToCentreOn = value;
                }
            }
        }

        /// <summary>
        /// Wrapper method to get and return the FontName
        /// </summary>
        public string FontName
        {
            get
            {
                if (contextServer != null)
                {
                    return contextServer.FontName;
                }
                else
                {
                    // An empty string is the fallback after disposal, so it cannot be told apart
                    // from the server really reporting an empty font name.
                    return "";
                }
            }
            set
            {
                if (contextServer != null)
                {
                    contextServer.FontName = value;
                }
            }
        }

        /// <summary>
        /// Wrapper method to get and return the FontSize
        /// </summary>
        public int FontSize
        {
            get
            {
                if (contextServer != null)
                {
                    return contextServer.FontSize;
                }
                else
                {
                    // -1 fallback, matching the other integer properties.
                    return -1;
                }
            }
            set
            {
                if (contextServer != null)
                {
                    contextServer.FontSize = value;
                }
            }
        }

        /// <summary>
        /// Wrapper method to get and return the IconSize
        /// </summary>
        public string IconSize
        {
            get
            {
                if (contextServer != null)
                {
                    return contextServer.IconSize;
                }
                else
                {
                    // An empty string is returned once the server reference is null.
                    return "";
                }
            }
            set
            {
                if (contextServer != null)
                {
                    contextServer.IconSize = value;
                }
            }
        }

        /// <summary>
        /// Wrapper method to get and return the StudyId
        /// </summary>
        public string StudyId
        {
            get
            {
                if (contextServer != null)
                {
                    return contextServer.StudyId;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // The server is read first and written only when the value differs. For example,
                // setting "A" when the server already holds "A" makes no write, while the FontName
                // setter writes every time.
                if ((contextServer != null) && (contextServer.StudyId != value))
                {
                    contextServer.StudyId = value;
                }
            }
        }

        /// <summary>
        /// Wrapper method to get and return the PatientId
        /// </summary>
        public string PatientId
        {
            get
            {
                if (contextServer != null)
                {
                    return contextServer.PatientId;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // Same compare-before-write as StudyId: an unchanged patient id is not written
                // back to the server.
                if ((contextServer != null) && (contextServer.PatientId != value))
                {
                    contextServer.PatientId = value;
                }
            }
        }

        /// <summary>
        /// Wrapper method to get and return the AccessionNumber
        /// </summary>
        public string AccessionNumber
        {
            get
            {
                if (contextServer != null)
                {
                    return contextServer.AccessionNumber;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // Compare-before-write again; the string comparison is by value, so an equal but
                // separate string instance is also skipped.
                if ((contextServer != null) && (contextServer.AccessionNumber != value))
                {
                    contextServer.AccessionNumber = value;
                }
            }
        }

        /// <summary>
        /// Wrapper method to get and return the ApplicationName
        /// </summary>
        public string ApplicationName
        {
            get
            {
                if (contextServer != null)
                {
                    return contextServer.ApplicationName;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (contextServer != null)
                {
                    // Writes without comparing, unlike the identifier setters.
                    contextServer.ApplicationName = value;
                }
            }
        }

        /// <summary>
        /// Wrapper method to get and return the UserName
        /// </summary>
        public string UserName
        {
            get
            {
                if (contextServer != null)
                {
                    return contextServer.UserName;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (contextServer != null)
                {
                    // Writes without comparing first.
                    contextServer.UserName = value;
                }
            }
        }

        /// <summary>
        /// Wrapper method to get and return the Password
        /// </summary>
        public string Password
        {
            get
            {
                if (contextServer != null)
                {
                    // Reads the server's lowercase password member; the wrapper exposes it under
                    // the name Password.
                    return contextServer.password;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (contextServer != null)
                {
                    contextServer.password = value;
                }
            }
        }

        /// <summary>
        /// Wrapper for the AlwaysOnTopFlag
        /// </summary>
        public bool AlwaysOnTopFlag
        {
            get
            {
                if (contextServer != null)
                {
                    // The same rule as the callback: only 1 maps to true.
                    if (contextServer.AlwaysOnTopFlag == 1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // After disposal the flag reads as false, the same as a server value of 0.
                    return false;
                }
            }
            set
            {
                if (contextServer != null)
                {
                    // Only 1 or 0 are ever written, so a round trip through this property keeps
                    // the server value within those two.
                    if (value)
                    {
                        contextServer.AlwaysOnTopFlag = 1;
                    }
                    else
                    {
                        contextServer.AlwaysOnTopFlag = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Wrapper for the Study Status
        /// </summary>
        public string StudyStatus
        {
            get
            {
                if (contextServer != null)
                {
                    return contextServer.StudyStatus;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // Compare-before-write, as with the identifier setters: an unchanged status is not
                // written.
                if ((contextServer != null) && (contextServer.StudyStatus != value))
                {
                    contextServer.StudyStatus = value;
                }
            }
        }

        /// <summary>
        /// Wrapper for the BrokerDSN
        /// </summary>
        public string BrokerDSN
        {
            get
            {
                if (contextServer != null)
                {
                    // Passes through the server's BrokerDSN string; an empty string is returned
                    // after disposal.
                    return contextServer.BrokerDSN;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (contextServer != null)
                {
                    // Writes without comparing first.
                    contextServer.BrokerDSN = value;
                }
            }
        }

        /// <summary>
        /// Implement IDisposable
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) must run before SuppressFinalize; once it has, the finalizer would
            // only repeat the null assignments, so it is skipped.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implement IDisposable
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Logged on every call, including repeated Dispose calls and the finalizer path.
            log.Debug("Dispose(): cleaning up context server");

            // The disposing argument is not read, so explicit disposal and finalization take the
            // same path.
            if (!disposed)
            {
                // Only the references are dropped; the callbacks subscribed in the constructor are
                // not removed here.
                contextServer = null;
                connector = null;
            }
            // Set after the branch, so it is true after any call whatever its earlier value.
            disposed = true;
        }

        /// <summary>
        /// destructor
        /// </summary>
        ~ContextServerWrapper()
        {
            // Runs only if Dispose was never called, since Dispose suppresses finalization.
            Dispose(false);
        }
    }
}

/*
 * Wraps a swappable preference type so callers can load, save, copy and clear preferences against
 * a web service location. Failures are logged and turned into localized service-agent exceptions.
 * Most operations first point the type's store at LocationUri and then delegate to the type.
 * Loading goes through RetrievePreferences, which reads the entity and preference keys left in
 * fields by the GetPreferences overloads. The result lands in PreferenceData, either directly or
 * on a background worker that raises GetPreferencesCompleted when it finishes. Saving sends
 * whatever PreferenceData holds, so callers fill that property before calling SetPreferences.
 */
using System;
using System.Text;
using System.Collections;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using ZenlaDex.Threading;
using ZenlaDex.Framework;

using log4net;
using ZenlaDex.LanguageResources;
using System.Web.Services.Protocols;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
    /// <summary>
    /// PreferencesAgent is a Web Service proxy layer for preferences.
    /// Use to transparently execute web service requests.
    /// </summary>
    public class PreferencesAgent : ServiceAgentBase, IPreferencesAgent
    {
        public const string CACHE_KEY_PREFIX = "Preferences";

        /// <summary>
        /// The sender is the agent itself, so a handler reads the loaded text from its
        /// PreferenceData.
        /// </summary>
        public delegate void GetPreferencesCompletedHandler(PreferencesAgent sender);

        /// <summary>
        /// One worker per agent. Starting a second asynchronous fetch while it is still busy makes
        /// RunWorkerAsync throw InvalidOperationException.
        /// </summary>
        private readonly BackgroundWorker backgroundWorker;
        /// <summary>
        /// Written by every GetPreferences overload and read later by RetrievePreferences, possibly
        /// on the worker thread. It is also used in error log text.
        /// </summary>
        private string entityKey;
        /// <summary>
        /// The two-argument GetPreferences overloads clear this, so no preference key is passed
        /// on to the type.
        /// </summary>
        private string preferenceKey;
        private readonly ServiceAgentExceptionFactory exceptionFactory;
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PreferencesAgent");

        /// <summary>
        /// Raised only from WorkerCompleted, so a synchronous fetch never calls it.
        /// </summary>
        public GetPreferencesCompletedHandler GetPreferencesCompleted;

        /// <summary>
        /// initialType may be null; operations then fail or return false, depending on the method.
        /// </summary>
        public PreferencesAgent(IPreferenceType initialType)
        {
            Type = initialType;

            exceptionFactory = new ServiceAgentExceptionFactory();

            backgroundWorker = new BackgroundWorker {WorkerReportsProgress = false, WorkerSupportsCancellation = false};
            backgroundWorker.DoWork += WorkerStart;
            backgroundWorker.RunWorkerCompleted += WorkerCompleted;
        }

        #region IPreferencesAgent Members

        public IPreferenceType Type { get; set; }

        public Uri LocationUri { get; set; }

        public string PreferenceData { get; set; }

        /// <summary>
        /// Picks asynchronous mode from the type's own setting. A null Type means a synchronous
        /// call, which then fails inside RetrievePreferences.
        /// </summary>
        public void GetPreferences(string key)
        {
            GetPreferences(key, Type != null && Type.AsynchronousFetch);
        }

        public void GetPreferences(string key, bool asynchronous)
        {
            entityKey = key;
            preferenceKey = null;

            // In asynchronous mode PreferenceData keeps its old value until the worker finishes.
            // Read the new value in GetPreferencesCompleted.
            if (asynchronous)
                backgroundWorker.RunWorkerAsync();
            else
                PreferenceData = RetrievePreferences();
        }

        /// <summary>
        /// Like the two-argument form, but keeps a specific preference key that RetrievePreferences
        /// passes on to the type.
        /// </summary>
        public void GetPreferences(string forEntityKey, string forPreferenceKey, bool asynchronous)
        {
            entityKey = forEntityKey;
            preferenceKey = forPreferenceKey;

            if (asynchronous)
                backgroundWorker.RunWorkerAsync();
            else
                PreferenceData = RetrievePreferences();
        }

        /// <summary>
        /// Goes straight to the user admin web service with the default login session instead of
        /// through Type. LocationUri is read before the try block, so a null LocationUri fails here
        /// without being wrapped.
        /// </summary>
        public void CopyAllPreferences(string srcKey, string destKey)
        {
            SecureUserAdminWebService userAdminWebService = new SecureUserAdminWebService(LoginSessionManager.GetDefaultSession());
            userAdminWebService.Url = LocationUri.AbsoluteUri;
            try
            {
                userAdminWebService.CopyAllPreferences(srcKey, destKey);
            }
            catch (ValidationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error("CopyAllPreferences: Exception copying preferences from " + srcKey + " to " + destKey + ".  Reason: " + ex.Message);
                throw exceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_SAVE_GUI_MESSAGE"), ex, "CopyAllPreferences: ", "UserAdminWebService.CopyAllPreferences", LocationUri.AbsoluteUri);
            }
        }
        /// <summary>
        /// Runs synchronously and returns the text instead of storing it in PreferenceData.
        /// entityKey appears only in the error log.
        /// </summary>
        public string GetAllPreferencesForGroup()
        {
            try
            {
                if (Type == null)
                    throw new InvalidOperationException("Preference Type is null.");

                Type.Store.LocationUri = LocationUri;
                string retrievedPreferences = Type.GetAllPreferencesForGroup();

                log.Debug("Retrieval complete");

                return retrievedPreferences;
            }
            catch (Exception ex)
            {
                log.Error("GetAllPreferencesForGroup: Exception retrieving " + (Type != null ? Type.Name : "null") + " preferences rules for " + entityKey + ".  Reason: " + ex.Message);
                throw exceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_LOAD_GUI_MESSAGE"), ex, "GetAllPreferencesForGroup: ", "UserAdminWebService.GetAllPreferencesForGroup", LocationUri.AbsoluteUri);
            }
        }
        /// <summary>
        /// Runs on the caller's thread or on the worker thread, using the keys saved by the last
        /// GetPreferences call.
        /// </summary>
        private string RetrievePreferences()
        {
            try
            {
                if (Type == null)
                    throw new InvalidOperationException("Preference Type is null.");

                // Set on each call so the store of whichever Type is currently assigned uses the
                // current LocationUri.
                Type.Store.LocationUri = LocationUri;
                string retrievedPreferences = Type.GetPreferences(entityKey, preferenceKey);

                log.Debug("Retrieval complete");

                return retrievedPreferences;
            }
            catch (Exception ex)
            {
                log.Error("RetrievePreferences: Exception retrieving " + (Type != null ? Type.Name : "null") + " preferences rules for " + entityKey + ".  Reason: " + ex.Message);
                throw exceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_LOAD_GUI_MESSAGE"), ex, "RetrievePreferences: ", "UserAdminWebService.GetPreferences", LocationUri.AbsoluteUri);
            }
        }

        /// <summary>
        /// A null Type raises NullReferenceException, which the general handler below catches and
        /// wraps like any other failure.
        /// </summary>
        public void SetPreferences(string key, ArrayList childDNs)
        {
            try
            {
                if (Type == null)
                    throw new NullReferenceException("Preference Type is null.");

                Type.Store.LocationUri = LocationUri;
                Type.SetPreferences(key, PreferenceData, childDNs);
            }
            catch (ValidationException)
            {
                throw;
            }
            catch (Exception Ex)
            {
                log.Error("SetPreferences: Exception updating " + (Type != null ? Type.Name : "null") + " preferences rules for " + key + ".  Reason: " + Ex.Message);
                throw exceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_SAVE_GUI_MESSAGE"), Ex, "SetPreferences: ", "UserAdminWebService.UpdatePreferences", LocationUri.AbsoluteUri);
            }
        }

        /// <summary>
        /// Reports failure through the return value instead of throwing: a null Type, a false
        /// result from the type, or any caught exception all give false.
        /// </summary>
        public bool SetPreferences(string forEntityKey, string forPreferenceKey, ArrayList childDNs)
        {
            try
            {
                if (Type == null)
                    return false;

                Type.Store.LocationUri = LocationUri;
                if (!Type.SetPreferences(forEntityKey, forPreferenceKey, PreferenceData, childDNs))
                    return false;
            }
            catch (ValidationException ex)
            {
                log.Error("SetPreferences: unable to set preferences", ex);
                return false;

            }
            catch (Exception ex)
            {
                // Type was checked for null above, so Name can be read here.
                log.Error("Exception updating " + Type.Name + " preferences rules for " + forEntityKey + ".  Reason: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// There is no validation pass-through here, so every failure, validation included, comes
        /// back wrapped.
        /// </summary>
        public void ClearPreferences(string key, ArrayList childDNs)
        {
            try
            {
                if (Type == null)
                    throw new NullReferenceException("Preference Type is null.");

                Type.Store.LocationUri = LocationUri;
                Type.ClearPreferences(key, childDNs);
            }
            catch (Exception ex)
            {
                log.Error("ClearPreferences: Exception clearing " + (Type != null ? Type.Name : "null") + " preferences rules for " + key + ".  Reason: " + ex.Message);
                throw exceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_SAVE_GUI_MESSAGE"), ex, "ClearPreferences: ", "UserAdminWebService.UpdatePreferences", LocationUri.AbsoluteUri);
            }
        }
        /// <summary>
        /// Same flow as ClearPreferences, but calls the type's ClearAllPreferences.
        /// </summary>
        public void ClearAllPreferences(string key, ArrayList childDNs)
        {
            try
            {
                if (Type == null)
                    throw new NullReferenceException("Preference Type is null.");

                Type.Store.LocationUri = LocationUri;
                Type.ClearAllPreferences(key, childDNs);
            }
            catch (Exception ex)
            {
                log.Error("ClearAllPreferences: Exception clearing " + (Type != null ? Type.Name : "null") + " preferences rules for " + key + ".  Reason: " + ex.Message);
                throw exceptionFactory.Create(LR.GetString("LR_MODEL_ERROR_SAVE_GUI_MESSAGE"), ex, "ClearAllPreferences: ", "UserAdminWebService.UpdatePreferences", LocationUri.AbsoluteUri);
            }
        }

        #endregion

        #region Asynchronous operations

        private void WorkerStart(object sender, DoWorkEventArgs e)
        {
            // Need to set the current thread's UI/Culture info to that of the 
            // application, so that we get the right resources for the current culture.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            // An exception here is not rethrown by the worker; it ends up in
            // RunWorkerCompletedEventArgs.Error, where WorkerCompleted clears PreferenceData
            // before the handler runs.
            PreferenceData = RetrievePreferences();
        }
        /// <summary>
        /// When the worker was started from a thread with a synchronization context, such as a UI
        /// thread, this runs back on that thread. The handler never sees the exception itself. A
        /// null PreferenceData is the only sign of failure, and it looks the same as a type that
        /// returned null.
        /// </summary>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                PreferenceData = null;
            if (GetPreferencesCompleted != null)
                GetPreferencesCompleted(this);
        }

        #endregion



    }
}

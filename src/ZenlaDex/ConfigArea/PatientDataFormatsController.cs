using System;
using ZenlaDex.ConfigArea.Model;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using log4net;
using System.Collections;
using System.Reflection;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Controller for Patient Data Formats settings
    /// </summary>
    public class PatientDataFormatsController : BaseConfigController
    {
        // Logger
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// isDirty is set only by view_FormatsUpdated. It is cleared after a successful retrieve,
        /// save or clear, and Save does nothing while it is false.
        /// </summary>
        private bool isDirty = false;
        private ThrowableCallWrapper callWrapper = new ThrowableCallWrapper();
        private PatientDataFormats formats;

        private PatientDataFormatsView view;

        string entityKey;
        ArrayList childDNs; // This is the full list of possible children to a node regardless if this customer return in db or not.

        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
        }

        /// <summary>
        /// Liberate the memory when being shutdown.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                base.ShutDown();
                if (View != null)
                {
                    // The handler is detached through View before view is nulled below. Reading
                    // View while view is already null would create a new view only to unsubscribe
                    // from it.
                    View.FormatsUpdated -= new PatientDataFormatsView.FormatsUpdatedHandler(view_FormatsUpdated);
                }
                if (view != null)
                {
                    view.ShutDown();
                }
                // References are dropped so that a shut-down controller holds no view, data or
                // child list. After this, further calls on callWrapper will fail.
                formats = null;
                view = null;
                callWrapper = null;
                childDNs = null;
            }
            catch (Exception exc)
            {
                ConfigAreaHelper.HandleShutDownException(exc);
            }
        }



        public override bool Initialize()
        {
            View.Parent = ComponentContainer;
            View.FormatsUpdated += new PatientDataFormatsView.FormatsUpdatedHandler(view_FormatsUpdated);
            return callWrapper.WrapCall(new DelegateViewInitialize(View.Initialize)) == ThrowableCallWrapperResult.Success;
        }

        /// <summary>
        /// Retrieve the Patient Data Formats settings from the remote service
        /// </summary>
        /// <exception cref="Framework.Exception">Something went wrong while trying to retrieve the settings</exception>
        public void Retrieve()
        {
            try
            {
                ServiceAgents.PreferencesAgent agent = new ServiceAgents.PreferencesAgent(ServiceAgents.PreferenceTypes.PatientDataFormats);
                agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
                log.Debug("Agent created"); 
                
                // The key is checked after the agent is built but before any remote call. The
                // generic exception is wrapped as a ModelException by the catch below.
                if (EntityKey == null || EntityKey.Length == 0)
                {
                    throw new Exception("EntityKey not set");
                }
                agent.GetPreferences(EntityKey, false);               

                // Here we don't want to throw an error if null, as
                // the formats will be null if the worklist item isn't checked.
                try
                {
                    // A parse failure is not an error. formats becomes null, which the view
                    // receives as "no formats", for example when no worklist item is active.
                    formats = PatientDataFormats.CreateFromXml(agent.PreferenceData);
                }
                catch (Exception xmlExc)
                {
                    formats = null;
                    log.Debug("Unable to create PatientDataFormats object from " + agent.PreferenceData + "  Reason: " 
                        + xmlExc.Message + ". This might occur if the user doesn't have any of the worklist items active.");
                }

                log.Debug("Formats created");
                // Freshly loaded data is clean, so a later Save with no edits sends nothing.
                isDirty = false;
                
            }
            catch (Exception exc)
            {
                
                log.Error("Unable to retrieve worklist Formats settings for " + EntityKey + ".  Reason: " + exc.Message);
                throw new ModelException(LR.GetString("LR_MODEL_ERROR_LOAD_GUI_MESSAGE"), exc);
            }
            
            // This runs only if the try block succeeded. The refresh goes through callWrapper, so
            // a refresh error is not thrown from Retrieve.
            View.Formats = formats;
            callWrapper.WrapCall(new DelegateViewRefresh(View.Refresh));
        }

        /// <summary>
        /// Validate and Save the current changes; return false if they are invalid.
        /// </summary>
        /// <exception cref="Framework.Exception">Something went wrong while trying to save the settings</exception>
        public override bool ValidateAndSave()
        {
            bool isValid = true;

            // Invalid input is never saved. The caller gets false and can keep the user on the
            // page.
            isValid = view.CheckValidity();

            if (isValid)
            {
                Save();
                // A save the service refused leaves the changes pending, and returns false.
                isValid = !isDirty;
            }

            return isValid;
        }

        /// <summary>
        /// Clear the error provider of the view.
        /// </summary>
        public void ClearErrorProvider()
        {
            view.ClearErrorProvider();
        }

        /// <summary>
        /// Clear the Patient Data Formats settings of the remote service
        /// </summary>
        /// <exception cref="Framework.Exception">Something went wrong while trying to clear the settings</exception>
        public void Clear()
        {
            // The XML is computed before the try block so the error log can include it. A null
            // formats value yields an empty string.
            string clearedXML = formats == null ? "" : formats.ToXml();
            try
            {
                ServiceAgents.PreferencesAgent agent = new ServiceAgents.PreferencesAgent(ServiceAgents.PreferenceTypes.PatientDataFormats);
                agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
                log.Debug("Agent created"); 
                
                if (EntityKey == null || EntityKey.Length == 0)
                {
                    throw new Exception("EntityKey not set");
                }     
                agent.PreferenceData = clearedXML;
                log.Debug("Agent's data is " + agent.PreferenceData);
            
                // isDirty is cleared only when the wrapped call reports Success. Other results leave
                // pending edits marked and throw nothing here.
                if(callWrapper.WrapCall(new DelegateAgentClearPreferences(agent.ClearPreferences), EntityKey, childDNs) == ThrowableCallWrapperResult.Success)
                {
                    isDirty = false;
                }
            }
            catch (Exception exc)
            {
                log.Error("Unable to clear worklist Formats (" + clearedXML + ") settings for " + EntityKey + ".  Reason: " + exc.Message);
                throw new ModelException(LR.GetString("LR_VIEW_ERROR_CLEAR_GUI_MESSAGE"), exc);
            }
        }

        /// <summary>
        /// Clear All the Patient Data Formats settings of the remote service
        /// </summary>
        /// <exception cref="Framework.Exception">Something went wrong while trying to clear the settings</exception>
        public void ClearAll()
        {
            // This behaves like Clear, except that it calls ClearAllPreferences, still with the
            // same EntityKey and childDNs.
            string clearedXML = formats == null ? "" : formats.ToXml();
            try
            {
                ServiceAgents.PreferencesAgent agent = new ServiceAgents.PreferencesAgent(ServiceAgents.PreferenceTypes.PatientDataFormats);
                agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
                log.Debug("Agent created"); 
                
                if (EntityKey == null || EntityKey.Length == 0)
                {
                    throw new Exception("EntityKey not set");
                }     
                agent.PreferenceData = clearedXML;
                log.Debug("Agent's data is " + agent.PreferenceData);
            
                if(callWrapper.WrapCall(new DelegateAgentClearPreferences(agent.ClearAllPreferences), EntityKey, childDNs) == ThrowableCallWrapperResult.Success)
                {
                    isDirty = false;
                }
            }
            catch (Exception exc)
            {
                log.Error("Unable to clear worklist Formats (" + clearedXML + ") settings for " + EntityKey + ".  Reason: " + exc.Message);
                throw new ModelException(LR.GetString("LR_VIEW_ERROR_CLEAR_GUI_MESSAGE"), exc);
            }
        }

        /// <summary>
        /// Property ChildDNs: Array of the list of child dn with which we call the service
        /// </summary>
        public ArrayList ChildDNs
        {
            get
            {
                return childDNs;
            }
            set
            {
                childDNs = value;
            }
        }

        /// <summary>
        /// Discard the Patient Data Formats changes
        /// </summary>
        public override void DiscardChanges()
        {
            // Discarding reloads from the service, which replaces formats and resets isDirty. It
            // throws ModelException if loading fails.
            Retrieve();
        }

        /// <summary>
        /// Save the current changes to the remote service
        /// </summary>
        /// <exception cref="Framework.Exception">Something went wrong while trying to save the settings</exception>
        private void Save()
        {
            string savedXML = formats == null ? "" : formats.ToXml();
            try
            {
                // Nothing is sent unless view_FormatsUpdated has fired since the last successful
                // load, save or clear.
                if (isDirty)
                {
                    ServiceAgents.PreferencesAgent agent = new ServiceAgents.PreferencesAgent(ServiceAgents.PreferenceTypes.PatientDataFormats);
                    agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
                    log.Debug("Agent created"); 
                    if (EntityKey == null || EntityKey.Length == 0)
                    {
                        throw new Exception("EntityKey not set");
                    }     
                    agent.PreferenceData = savedXML;
                    log.Debug("Agent's data is " + agent.PreferenceData);
                    
                    if(callWrapper.WrapCall(new DelegateAgentSetPreferences(agent.SetPreferences), EntityKey, childDNs) == ThrowableCallWrapperResult.Success)
                    {
                        isDirty = false;
                        // The tree is refreshed only after a successful save, so it reflects what
                        // the service now holds.
                        PreferenceConfigController.RequestTreeRefresh();
                    }
                }
            }
            catch (Exception exc)
            {
                log.Error("Unable to save worklist Formats (" + savedXML + ") settings for " + EntityKey + ".  Reason: " + exc.Message);
                throw new ModelException(LR.GetString("LR_MODEL_ERROR_SAVE_GUI_MESSAGE"), exc);
            }
        }

        /// <summary>
        /// The view is created lazily on first access. Retrieve and ShutDown go through this
        /// property, while ValidateAndSave and ClearErrorProvider use the field and assume a view
        /// already exists.
        /// </summary>
        internal PatientDataFormatsView View
        {
            get
            {
                if (view == null)
                {
                    view = new PatientDataFormatsView();
                }
                return view;
            }
        }

        public string EntityKey
        {
            get { return entityKey; }
            set { entityKey = value; }
        }

        private delegate bool DelegateViewInitialize();
        private delegate void DelegateViewRefresh();
          
        private delegate void DelegateAgentClearPreferences(string entityKey, ArrayList childDNs);
        private delegate void DelegateAgentSetPreferences(string entityKey, ArrayList childDNs);

        // Events
        // ***  FormatsUpdated  ***
        /// <summary>
        /// Called when the Formats have been updated.
        /// </summary>
        private void view_FormatsUpdated(object sender, PatientDataFormats updatedFormats, EventArgs args)
        { 
            // The view's latest formats become what Save will send. Any update marks the data
            // dirty, even if the values are the same.
            formats = updatedFormats;
            isDirty = true;
        }
    }
}

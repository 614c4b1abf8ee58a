using System;
using System.Collections;

using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.ConfigArea
{
    /// <summary>When loaded by a tree control, this class offers
    /// MVC representation of a particular model.</summary>
    public class ReportingController : BaseConfigController
    {
        /// <summary>Event delegate for a failed validation on the view.</summary>
        public delegate void DelegateValidationFailed( object sender, string reason, string preferenceName );

        /// <summary>XFilter preferences update delegate.</summary>
        /// <param name="entityKey">The entity key.</param>
        /// <param name="preferencesKey">The preferences key.</param>
        /// <param name="childDNs">The users child DNs.</param>
        /// <returns><c>true</c> if the call was a success</returns>
        private delegate bool DelegateAgentSetPreferences( string entityKey, string preferencesKey, ArrayList childDNs );

        /// <summary>View initialization for this controller.
        /// This is which is the responsibility of the caller.</summary>
        private delegate bool DelegateViewInitialize();

        /// <summary>Refresh the control.</summary>
        private delegate void DelegateViewRefresh();

        /// <summary>Event delegate for the Reporting view EmbeddedWordSelected event.</summary>
        public delegate void EmbeddedWordSelectedHandler( object sender, bool embeddedIsChecked, System.EventArgs args );

        /// <summary>
        /// Wraps delegate calls and reports a ThrowableCallWrapperResult; only Success counts as
        /// completed.
        /// </summary>
        private ThrowableCallWrapper callWrapper = new ThrowableCallWrapper();

        /// <summary>Are we dirty?</summary>
        private bool isDirty;

        /// <summary>Holds preference data.</summary>
        private ReportingConfiguration configuration;

        /// <summary>The view object.</summary>
        private ReportingView view;

        /// <summary>Log4net logger.</summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger( "ZenlaDex.ConfigArea.ReportingController" );

        /// <summary>Entity key.</summary>
        private string entityKey;

        /// <summary>Network group members.</summary>
        private ArrayList childDNs;

        /// <summary>Construct a ready to rock controller in this MVC trio.</summary>
        public ReportingController()
            : base()
        {
        }

        #region Object Events
        /// <summary>Object event - a validation on the view failed.</summary>
        public event DelegateValidationFailed ValidationFailed;

        /// <summary>Object event - the use of embedded mode was selected or deselected.</summary>
        public event EmbeddedWordSelectedHandler EmbeddedWordSelected;
        #endregion

        /// <summary>Has this controller been altered since it was last saved?
        /// <c>true</c> if changed; otherwise <c>false</c>.</summary>
        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
        }

        /// <summary>The entity we're working on</summary>
        /// <value>The entity key.</value>
        public string EntityKey
        {
            get
            {
                return entityKey;
            }
            set
            {
                entityKey = value;
            }
        }

        /// <summary>Puts the view in the container and listens to it.</summary>
        public override bool Initialize()
        {
            View.Parent = ComponentContainer;
            View.ReportingUpdated += new ReportingView.ReportingUpdateHandler( View_ReportingUpdated );
            View.ValidationFailed += new ReportingView.DelegateValidationFailed( View_ValidationFailed );
            View.EmbeddedWordSelected += new ReportingView.EmbeddedWordSelectedHandler( View_EmbeddedWordSelected );
            return this.callWrapper.WrapCall( new DelegateViewInitialize( View.Initialize ) ) == ThrowableCallWrapperResult.Success;
        }

        /// <summary>
        /// Get the preference data from the service.
        /// </summary>
        public void Retrieve()
        {
            try
            {
                // A new agent is built per call, pointed at the administration web service each
                // time.
                PreferencesAgent agent = new PreferencesAgent( PreferenceTypes.Reporting );
                agent.LocationUri = ApplicationConfiguration.Current.GetUri( "UserAdminWebService" );
                // The key is checked after the agent is set up but before any service call; an
                // empty key surfaces as a ModelException through the catch below.
                if ( EntityKey == null || EntityKey.Length == 0 )
                {
                    throw new Exception( "EntityKey not set" );
                }
                agent.GetPreferences( entityKey, "ReportingPreferences", false );
                configuration = new ReportingConfiguration();
                // A fresh configuration replaces any edited one, which is what lets DiscardChanges
                // drop unsaved edits.
                configuration.LoadXml( agent.PreferenceData );
                // Subscribers learn the loaded word-integration state before the view gets the
                // configuration; args is passed as null here.
                if ( EmbeddedWordSelected != null )
                {
                    EmbeddedWordSelected( this, configuration.WordIntegration, null );
                }
            }
            catch ( Exception e )
            {
                log.Error( "Unable to retrieve worklist behaviour settings for " + EntityKey + ".  Reason: " + e.Message );
                // Every load failure, including a missing key, is rethrown as a ModelException
                // with a localised message and the original as inner exception.
                throw new ModelException( LR.GetString( "LR_MODEL_ERROR_LOAD_GUI_MESSAGE" ), e );
            }

            // View is used rather than the field so the view exists even if nothing has touched it
            // yet. A failed load throws above, so this is reached only with a loaded
            // configuration.
            View.Configuration = configuration;
            this.callWrapper.WrapCall( new DelegateViewRefresh( View.Refresh ) );
            // Dirty is cleared only after the view has been given the loaded data.
            isDirty = false;
        }    // public void Retrieve()


        /// <summary>Called indirectly by the selected <see cref="MainController"/> to validate
        /// the contents of this controller/view ready to persist.</summary>
        /// <returns><c>true</c> if the form is valid and saved, otherwise <c>false</c>.</returns>
        public override bool ValidateAndSave()
        {
            bool validity = true;

            // These values get set on validation-set values.
            view.ValidateForm();
            // ValidateForm runs first so the validity check sees values set during validation.
            validity = view.CheckValidity();

            if ( validity )
            {
                // A failed save leaves the controller dirty, and false is returned.
                Save();
            }

            return validity && !isDirty;
        }

        /// <summary>Clear any data holding up validation from the view.</summary>
        public void ClearErrorProvider()
        {
            // These values get set on validation-set values.
            view.ResetErroredValues();
            view.ClearErrorProvider();
        }

        /// <summary>Gets or sets a list of distinguished names.</summary>
        /// <value>A list of distinguished names.</value> 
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

        /// <summary>User has asked to discard changes since last save,
        /// so re-retrieve data from the service.</summary>
        public override void DiscardChanges()
        {
            Retrieve();
        }

        /// <summary>
        /// Configuration UI is asking to save the configuration data.
        /// </summary>
        private void Save()
        {
            // Serialised before the try so the log message below can include what was being saved;
            // a null configuration is sent as an empty string.
            string prefValue = configuration == null ? "" : configuration.ToXml();
            try
            {
                // A clean controller makes no service call.
                if ( isDirty )
                {
                    PreferencesAgent agent = new PreferencesAgent( PreferenceTypes.Reporting );
                    agent.LocationUri = ApplicationConfiguration.Current.GetUri( "UserAdminWebService" );
                    if ( EntityKey == null || EntityKey.Length == 0 )
                    {
                        throw new Exception( "EntityKey not set" );
                    }
                    agent.PreferenceData = prefValue;
                    // A failed wrapped call leaves the controller dirty and raises nothing here;
                    // only exceptions thrown outside the wrapper reach the catch.
                    ThrowableCallWrapperResult result = this.callWrapper.WrapCall( new DelegateAgentSetPreferences( agent.SetPreferences ), EntityKey, "ReportingPreferences", childDNs );
                    if ( result == ThrowableCallWrapperResult.Success )
                    {
                        isDirty = false;
                        // Notify other config controllers that they need to refresh because their settings may have changed in this save.
                        PreferenceConfigController.RequestTreeRefresh();
                    }
                }
            }
            catch ( Exception e )
            {
                log.Error( "Unable to save reporting (" + prefValue + ") settings for " + EntityKey + ".  Reason: " + e.Message );
                throw new ModelException( LR.GetString( "LR_MODEL_ERROR_SAVE_GUI_MESSAGE" ), e );
            }
        }

        /// <summary>
        /// The view object we've been working with.
        /// </summary>
        internal ReportingView View
        {
            get
            {
                // The view is created lazily on first access and reused afterwards.
                return view ?? ( view = new ReportingView() );
            }
        }

        /// <summary>
        /// The view reports a change to the configuration.
        /// Keep the new configuration and mark the controller dirty.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="config"></param>
        /// <param name="args"></param>
        private void View_ReportingUpdated( object sender, ReportingConfiguration config, System.EventArgs args )
        {
            // Set a flag when the model changes.
            isDirty = true;
            // The view's configuration object replaces the held one, so Save serialises whatever
            // the view last reported.
            configuration = config;
        }

        /// <summary>A request to validate some data on the view failed.</summary>
        /// <param name="sender"></param>
        /// <param name="reason"></param>
        /// <param name="preferenceName"></param>
        private void View_ValidationFailed( object sender, string reason, string preferenceName )
        {
            // The event is re-raised with the view as sender, not this controller.
            if ( ValidationFailed != null )
            {
                ValidationFailed( sender, reason, preferenceName );
            }
        }

        /// <summary>A request to ajjust the view's use of embedded mode has been made.</summary>
        /// <param name="sender"></param>
        /// <param name="embeddedIsChecked"></param>
        /// <param name="args"></param>
        private void View_EmbeddedWordSelected( object sender, bool embeddedIsChecked, System.EventArgs args )
        {
            if ( EmbeddedWordSelected != null )
            {
                // Unlike validation failures, this event is re-raised with the controller as
                // sender.
                EmbeddedWordSelected( this, embeddedIsChecked, args );
            }
        }
    }    // public class ReportingController : BaseConfigController
}

using System;
using System.Collections;
using System.Data;

using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.User.Data;

namespace ZenlaDex.ConfigArea
{
    /// <summary>When loaded by a tree control, this class offers
    /// MVC representation of a particular model.</summary>
    public class VirtualLocationsController : BaseConfigController
    {
        /// <summary>XFilter preferences update delegate.</summary>
        private delegate void DelegateModelAdd( ISearchLocation location );

        /// <summary>XFilter preferences update delegate.</summary>
        private delegate void DelegateModelRemove( ISearchLocation location );

        /// <summary>XFilter preferences update delegate.</summary>
        private delegate void DelegateModelRetrieve();

        /// <summary>XFilter preferences update delegate.</summary>
        private delegate void DelegateModelSave( ArrayList childDNs );

        /// <summary>View initialization for this controller.
        /// This is which is the responsibility of the caller.</summary>
        private delegate bool DelegateViewInitialize();

        /// <summary>Refresh the display grid.</summary>
        private delegate void DelegateViewRefresh();

        /// <summary>Reset the display grid.</summary>
        private delegate void DelegateViewReset();

        /// <summary>The config details view</summary>
        private VirtualLocationsConfigView view;

        /// <summary>
        /// Wraps delegate calls and reports a ThrowableCallWrapperResult; only Success is treated
        /// as a completed call here.
        /// </summary>
        private ThrowableCallWrapper callWrapper = new ThrowableCallWrapper();

        /// <summary>Are we dirty?</summary>
        private bool isDirty;

        /// <summary>The model responsible for accessing the service.</summary>
        private VirtualLocationsModel model;

        /// <summary>Network group members.</summary>
        private ArrayList childDNs;

        /// <summary>Log4net logger instance.</summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger( "ZenlaDex.ConfigArea.UserConfigDetailsView" );

        /// <summary>Entity key.</summary>
        private string entityKey;

        /// <summary>Construct a ready to rock controller
        /// in this MVC trio.</summary>
        public VirtualLocationsController() : base()
        {
        }

        /// <summary>Creates the model, puts the view in the container and listens to both.</summary>
        public override bool Initialize()
        {
            model = new VirtualLocationsModel();
            model.LocationsRetrieved += new EventHandler( model_LocationsRetrieved );
            model.PreferencesRetrieved += new EventHandler( model_PreferencesRetrieved );
            View.Parent = ComponentContainer;
            View.LocationDisabled += new VirtualLocationsConfigView.LocationClickedHandler( view_LocationDisabled );
            View.LocationEnabled += new VirtualLocationsConfigView.LocationClickedHandler( view_LocationEnabled );
            return this.callWrapper.WrapCall( new DelegateViewInitialize( View.Initialize ) ) == ThrowableCallWrapperResult.Success;
        }

        #region Tidy up code

        /// <summary>Relinquish control of assets when the application shuts down.</summary>
        public override void ShutDown()
        {
            try
            {
                // The base is shut down first; if it throws, nothing below runs and the handlers
                // stay attached.
                base.ShutDown();
                // Handlers are detached before the model and view are shut down, so neither can
                // raise into this controller while it is being torn down.
                if ( model != null )
                {
                    model.LocationsRetrieved -= new EventHandler( model_LocationsRetrieved );
                    model.PreferencesRetrieved -= new EventHandler( model_PreferencesRetrieved );
                }
                if ( view != null )
                {
                    view.LocationDisabled -= new VirtualLocationsConfigView.LocationClickedHandler( view_LocationDisabled );
                    view.LocationEnabled -= new VirtualLocationsConfigView.LocationClickedHandler( view_LocationEnabled );
                }

                if ( view != null )
                {
                    view.ShutDown();
                }
                if ( model != null )
                {
                    model.ShutDown();
                }

                // The fields are cleared so a later call fails fast rather than touching shut-down
                // objects.
                view = null;
                model = null;
                callWrapper = null;
                childDNs = null;
            }
            catch ( Exception e )
            {
                // Any failure during shutdown is passed to the shared handler instead of escaping
                // to the caller.
                ConfigAreaHelper.HandleShutDownException( e );
            }
        }
        #endregion Tidy up code


        /// <summary>Has this controller been altered since it was last saved?
        /// <c>true</c> if changed; otherwise <c>false</c>.</summary>
        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
        }

        /// <summary>Retrieve all the Locations and preferences from the
        /// model, and report to the view to refresh after reset.</summary>
        public void Retrieve()
        {
            // The view is cleared before the model retrieve so stale locations never show
            // alongside freshly loaded ones. This dereferences the view field directly, so View
            // must have created it before the first Retrieve.
            this.callWrapper.WrapCall( new DelegateViewReset( view.Reset ) );
            // The key has to be pushed to the model before Retrieve, because the model loads for
            // whatever key it holds at call time.
            model.EntityKey = this.EntityKey;
            // Results come back through the LocationsRetrieved and PreferencesRetrieved handlers,
            // which fill and refresh the view and clear the dirty flag.
            this.callWrapper.WrapCall( new DelegateModelRetrieve( model.Retrieve ) );
        }

        /// <summary>Called indirectly by the selected
        /// <see cref="MainController"/> to validate
        /// the contents of this controller/view ready
        /// to persist.</summary>
        /// <returns><c>true</c> if the form is valid, otherwise
        /// <c>false</c>.</returns>
        public override bool ValidateAndSave()
        {
            bool validity = true;
            // Invalid input is not saved; a failed save returns false as well.
            validity = this.view.CheckValidity();

            if ( validity )
            {
                validity = Save();
            }

            return validity;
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

        /// <summary>Clear any data holding up validation from the view.</summary>
        public void ClearErrorProvider()
        {
            view.ClearErrorProvider();
        }

        /// <summary>User has asked to discard changes since last save,
        /// so re-retrieve data from the service.</summary>
        public override void DiscardChanges()
        {
            Retrieve();
        }

        /// <summary>The view instance we are working with.</summary>
        internal VirtualLocationsConfigView View
        {
            get
            {
                // The view is created lazily on first access and reused afterwards.
                return view ?? ( view = new VirtualLocationsConfigView() );
            }
        }

        /// <summary>Persist the data through the model.</summary>
        /// <returns><c>true</c> if the save was successful</returns>
        private bool Save()
        {
            bool success = true;

            // A clean controller skips the service call and counts as a successful save.
            if ( this.isDirty )
            {
                // childDNs are passed through with the save; a null list goes to the model
                // unchanged.
                ThrowableCallWrapperResult result = this.callWrapper.WrapCall( new DelegateModelSave( model.Save ), childDNs );
                if ( result != ThrowableCallWrapperResult.Success )
                {
                    success = false;
                }
                else
                {
                    // Notify other config controllers that they need to refresh because their settings may have changed in this save.
                    PreferenceConfigController.RequestTreeRefresh();
                }
            }

            // Clears the flag only on success, so a failed save leaves the edits pending for the
            // next attempt.
            this.isDirty = !success;

            return success;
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

        /// <summary>Remove the Location from the enabled list.</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void view_LocationDisabled( object sender, LocationEventArgs e )
        {
            // The controller is marked dirty only when the model accepted the change; a failed
            // remove leaves the dirty state as it was.
            if ( this.callWrapper.WrapCall( new DelegateModelRemove( model.Remove ), e.Location ) == ThrowableCallWrapperResult.Success )
            {
                isDirty = true;
            }
        }

        /// <summary>Add the Location to the enabled list.</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void view_LocationEnabled( object sender, LocationEventArgs e )
        {
            // As with removal, a failed add does not mark the controller dirty.
            if ( this.callWrapper.WrapCall( new DelegateModelAdd( model.Add ), e.Location ) == ThrowableCallWrapperResult.Success )
            {
                isDirty = true;
            }
        }

        /// <summary>Update the view with the retrieved Locations list,
        /// then ask for a refresh.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void model_LocationsRetrieved( object sender, System.EventArgs e )
        {
            // The full location list is set before the refresh so the grid draws against the
            // current set.
            view.Locations = model.Locations;
            this.callWrapper.WrapCall( new DelegateViewRefresh( view.Refresh ) );
        }

        /// <summary>Update the view with the enabled Location list,
        /// set the flag to say we're not dirty, then ask for a refresh.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void model_PreferencesRetrieved( object sender, System.EventArgs e )
        {
            view.EnabledLocations = model.EnabledLocations;
            // Loaded preferences match the service, so any earlier edits no longer count as
            // unsaved.
            isDirty = false;
            this.callWrapper.WrapCall( new DelegateViewRefresh( view.Refresh ) );
        }
    }
}

using System;

using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Summary description for LocationsController.
    /// </summary>
    public class LocationsController : BaseConfigController
    {
        private LocationsView view;
        private ILocationsModel model;

        #region Properties

        /// <summary>
        /// Gets or sets the configuration key id for the current view.
        /// </summary>
        /// <value>
        /// The configuration key id for the current view.
        /// </value>
        public string EntityKey { get; set; }

        /// <summary>
        /// Gets or sets the help text associated with the current view.
        /// </summary>
        /// <value>
        /// The help text associated with the current view.
        /// </value>
        public string HelpText { get; set; }

        /// <summary>
        /// Gets a bool indicating whether or not a save will have any effect.
        /// </summary>
        /// <value>
        /// <b>true</b> when a save will lead to commiting changes on database;
        /// <b>false</b> otherwise.
        /// </value>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Gets or sets the child configuration keys id's.
        /// </summary>
        public System.Collections.ArrayList ChildDNs { get; set; }

        #endregion Properties

        //do not use anywhere

        private LocationsController()
        {
        }

        /// <summary>
        /// The model handlers are attached here and detached in ShutDown. Retrieve results arrive
        /// only through these events.
        /// </summary>
        public LocationsController(ILocationsModel initialModel)
            : this()
        {
            model = initialModel;

            model.LocationsRetrieved += model_LocationsRetrieved;
            model.PreferencesRetrieved += model_PreferencesRetrieved;

            // The view is built over the same model instance that the controller edits.
            view = new LocationsView(initialModel);

            view.UpdateLocation += view_UpdateLocation;
            view.RemoveLocation += view_RemoveLocation;

            view.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        public override void ShutDown()
        {
            try
            {
                // Handlers are detached before the view and model are shut down, so no callback
                // runs on a component that is being torn down.
                base.ShutDown();

                if (model != null)
                {
                    model.LocationsRetrieved -= model_LocationsRetrieved;
                    model.PreferencesRetrieved -= model_PreferencesRetrieved;
                }

                if (view != null)
                {
                    view.UpdateLocation -= view_UpdateLocation;
                    view.RemoveLocation -= view_RemoveLocation;
                }

                if (view != null)
                    view.ShutDown();

                if (model != null)
                    model.ShutDown();

                // After this, Retrieve, Save and Initialize would throw a NullReferenceException.
                view = null;
                model = null;
                ChildDNs = null;
            }
            catch (Exception ex)
            {
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        /// <summary>
        /// Retrieve the location information.
        /// </summary>
        public void Retrieve()
        {
            // The view is cleared before the request. New data reaches it later through
            // model_LocationsRetrieved and model_PreferencesRetrieved.
            view.Reset();

            model.EntityKey = EntityKey;
            model.Retrieve();
        }

        /// <summary>
        /// Validates the changes.
        /// It then commits the changes to the database.
        /// </summary>
        public override bool ValidateAndSave()
        {
            // On invalid input nothing is saved and false is returned.
            if (view.CheckValidity())
            {
                Save();
                // Returns true when Save wrote or skipped the write, false when the write failed.
                return !IsDirty;
            }
            return false;
        }

        /// <summary>
        /// Clears errors from error provider.
        /// </summary>
        public void ClearErrorProvider()
        {
            view.ClearErrorProvider();
        }

        /// <summary>
        /// Discards the commitment of any changes previously made to the database.
        /// </summary>
        public override void DiscardChanges()
        {
            // Discarding reloads from the model. IsDirty is cleared only when PreferencesRetrieved
            // fires.
            Retrieve();
        }

        /// <summary>
        /// Commits the changes to the database.
        /// </summary>
        private void Save()
        {
            // With no edits since the last load or save, no write happens.
            if (!IsDirty) return;

            try
            {
                model.Save(ChildDNs);
                // IsDirty is cleared only on success. On failure it stays true, the exception is
                // not rethrown, and a tree refresh is requested instead.
                IsDirty = false;
            }
            catch (Exception)
            {
                PreferenceConfigController.RequestTreeRefresh();
            }
        }
        
        /// <summary>
        /// Invoked when the UpdateLocation event fires. Updates the current location based on 
        /// the data entered.
        /// </summary>
        /// <param name="sender">The ILocation object to update</param>
        private void view_UpdateLocation(object sender, LocationEventArgs e)
        {
            model.Update(e.Location);
            IsDirty = true;
        }

        /// <summary>
        /// Invoked when the RemoveLocation event fires. Removes the invoked location from 
        /// the model and from the master list.
        /// </summary>
        /// <param name="sender">The Checkbox with the location to remove</param>
        private void view_RemoveLocation(object sender, LocationEventArgs e)
        {
            model.Remove(e.Location);
            IsDirty = true;
        }

        /// <summary>
        /// Invoked when the LocationsRetrieved event fires. Updates the model with the
        /// retrieved information and sets the locations and enabled locations on the view.
        /// </summary>
        /// <param name="sender">Always null</param>
        private void model_LocationsRetrieved(object sender, EventArgs e)
        {
            view.Locations = model.Locations;
            view.Refresh();
        }

        /// <summary>
        /// Invoked when the PreferencesRetrieved event fires. Sets the modified locations on
        /// the view.
        /// </summary>
        private void model_PreferencesRetrieved(object sender, EventArgs e)
        {
            view.EnabledLocations = model.EnabledLocations;
            // Freshly loaded preferences count as unchanged.
            IsDirty = false;

            view.Refresh();
        }

        public override void ShowView()
        {
            if (view != null)
                view.Visible = true;
        }

        public override void HideView()
        {
            if (view != null)
                view.Visible = false;
        }

        public override bool Initialize()
        {
            // ComponentContainer must be set before Initialize, or the view gets a null parent.
            view.Parent = ComponentContainer;
            view.HelpText = HelpText;
            return view.Initialize();
        }
    }
}

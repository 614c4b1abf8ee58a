/*
 * Creates a LocationsView docked in ComponentContainer and a LocationsModel loaded from
 * SearchLocationsUri, then relays events between them. Initialize reads ComponentContainer,
 * SearchLocationsUri and AllowedLocations, so set them first. Selection changes in the view go
 * into a static field shared by every controller and are forwarded through
 * searchLocationsModified. Model updates to the available locations are moved onto the view's UI
 * thread, pushed into the view, then raised through availableSearchLocationsUpdated. The set and
 * get members near the end delegate to the view, so they work only between Initialize and
 * ShutDown.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Framework;

namespace ZenlaDex.SearchLocations
{
    public class LocationsController : BaseController
    {
        public delegate void AvailableSearchLocationsUpdated(ArrayList availableSearchLocationsUpdated, SearchLocationInfo searchLocationInfo);
        public event AvailableSearchLocationsUpdated availableSearchLocationsUpdated;
        private static readonly ILog log = log4net.LogManager.GetLogger("ZenlaDex.SearchLocations.LocationsController");

        public delegate void SearchLocationsModified(SearchLocationInfo searchLocationResults);
        public event SearchLocationsModified searchLocationsModified;


        private LocationsView view;
        private LocationsModel model;

        private Boolean    initialized = false;
        private Control     componentContainer;
        private Uri         searchLocationsUri;

        /// <summary>
        /// Because this field is static, the latest selection from any controller's view overwrites
        /// it. SearchLocationResults returns it even before this instance is initialized.
        /// </summary>
        private static SearchLocationInfo searchLocationResults = null;


        /// <summary>
        /// By default, system, local CD and remote PACS locations are allowed. The value is copied
        /// into the view during Initialize, so later changes do not reach a view that already
        /// exists.
        /// </summary>
        private AllowedLocationTypes allowedLocations = AllowedLocationTypes.SystemLocation |
                                                        AllowedLocationTypes.LocalCDs       |
                                                        AllowedLocationTypes.RemotePacs;


        public Control ComponentContainer
        {
            get { return this.componentContainer; }
            set { this.componentContainer = value; }
        }

        public Uri SearchLocationsUri
        {
            get { return this.searchLocationsUri; }
            set { this.searchLocationsUri = value; }
        }

        public SearchLocationInfo SearchLocationResults
        {
            get { return LocationsController.searchLocationResults; }
        }

        public AllowedLocationTypes AllowedLocations
        {
            get { return this.allowedLocations; }
            set { this.allowedLocations = value; }
        }

        public override Boolean Initialize()
        {
            this.view = new LocationsView();

            this.view.Dock = DockStyle.Fill;
            this.view.Parent = componentContainer;
            this.view.AllowedLocationTypes = this.allowedLocations;

            // The handler is attached before view.Initialize runs. While that call is running,
            // initialized is still false, so a change raised during it is stored but not
            // forwarded.
            this.view.searchLocationsChanged += new LocationsView.SearchLocationsChanged(view_searchLocationsChanged);

            // Initialize returns only the view's result; the model's initialization does not
            // affect it.
            this.initialized =  this.view.Initialize();

            this.model = new LocationsModel();
            // The handler is attached before model.Initialize, so it is already in place for any
            // update raised during that call.
            this.model.availableSearchLocationsUpdated += new LocationsModel.AvailableSearchLocationsUpdated(model_availableSearchLocationsUpdated);
            this.model.Initialize(this.SearchLocationsUri);

            return this.initialized;
        }

        public override void ShutDown()
        {
            if (this.view != null)
            {
                this.view.Dispose();
                this.view = null;
            }

            if (this.model != null)
            {
                // After ShutDown the view is null, so any later model callback is dropped by the
                // null check in model_availableSearchLocationsUpdated.
                this.model.ShutDown();
            }

            this.searchLocationsModified        = null;
            this.availableSearchLocationsUpdated = null;
        }

        private void view_searchLocationsChanged(SearchLocationInfo searchLocations)
        {
            LocationsController.searchLocationResults = searchLocations;

            // Subscribers hear about a change only after initialization has succeeded; the static
            // field is updated either way.
            if (this.initialized && this.searchLocationsModified != null)
            {
                this.searchLocationsModified(LocationsController.searchLocationResults);
            }
        }

        // Delegate necessary for automatic cross thread invoke
        public delegate void SearchLocationsUpdatedDelegate(ArrayList availableLocations, ArrayList lastSelected);
        /// <summary>
        /// When called off the UI thread, the method re-posts itself to the view with the same
        /// arguments and returns at once without waiting. The queued call then runs on the view's
        /// thread, where InvokeRequired is false, and takes the else branch.
        /// </summary>
        private void model_availableSearchLocationsUpdated(ArrayList availableLocations, ArrayList lastSelected)
        {
            if (this.view != null)
            {
                if (this.view.InvokeRequired)
                {
                    this.view.BeginInvoke(new SearchLocationsUpdatedDelegate(model_availableSearchLocationsUpdated), new Object[] {availableLocations, lastSelected} );
                    return;
                }
                else
                {
                    this.view.updateAvailableSearchLocations(availableLocations, lastSelected);

                    if (this.availableSearchLocationsUpdated != null)
                    {
                        // Subscribers receive the view's LocationInfo as it stands after the
                        // update, not the lastSelected list from the model.
                        this.availableSearchLocationsUpdated(availableLocations, this.view.LocationInfo);
                    }
                }
            }
        }

        public void SetToSystemSearchLocation()
        {
            // view is null before Initialize and after ShutDown, so call this only between the
            // two.
            this.view.SetToSystemSearchLocation();
        }

        public void SetSearchLocation(Int64 aeRef, Boolean systemDefault)
        {
            this.view.SetSearchLocation(aeRef, systemDefault);
        }


        public Int64 CurrentLocationAeRef
        {
            get
            {
                return view.CurrentLocationAeRef;
            }
        }
    }
}

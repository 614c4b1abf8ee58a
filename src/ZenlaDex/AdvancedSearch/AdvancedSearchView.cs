/*
 * Hosts the advanced search form and turns what the user builds there into events for a
 * controller; the view runs no search itself. Criteria are Query controls kept in the queries
 * list, whose order is both their stacking order in the criteria panel and their Index. Every add,
 * remove or reload goes through AddQuery or RemoveQuery, then LayoutQueries and the constraint
 * changed event. The search button, PerformSearch, a criterion's search request and a favourite
 * search all end in DoQuery. DoQuery raises the CD query or query event from the stored location
 * info and marks the view busy until QueryComplete or Stop. A change to a list type of another
 * search type saves the current criteria through the sticky save event and loads the new search
 * type's criteria through the load event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.Xml.Serialization;

namespace ZenlaDex.AdvancedSearch
{
    /// <summary>
    /// The advanced finder: a tool bar (list type, add criteria, favourite searches, add to
    /// results, search and stop), the criteria (one Query control per attribute), the search
    /// locations container ("LOCATIONS") and the results container ("WORKLIST") that the
    /// AdvancedSearchController fills with its grid.
    /// </summary>
    public class AdvancedSearchView : BaseComponentView
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(AdvancedSearchView).FullName);
        /// <summary>
        /// Preference area under which SaveFavourites stores the favourite searches.
        /// </summary>
        private const string StickyPreferencesArea = "zenlaDex-PreferencesImpaxListAreaSticky";

        private readonly IAvailableColumnsModel availableColumnsModel;
        private readonly IAvailableColumnsGuiHelper availableColumnsGuiHelper;
        private readonly ApplicationConfiguration configuration;
        private readonly FavouriteSearches favouriteSearches;

        /// <summary>
        /// Display order of the criteria: LayoutQueries stacks them in this order and renumbers
        /// each Query's Index to its position, which query_QueryItemRemovedEvent relies on to find
        /// the one to remove.
        /// </summary>
        private readonly List<Query> queries = new List<Query>();
        /// <summary>
        /// Set only by searchLocationsChanged and searchLocationsUpdated; null until then, in which
        /// case DoQuery sends null locations and ContainsRemoteQuery is false.
        /// </summary>
        private SearchLocations.SearchLocationInfo searchLocationInfo;
        private WorkListTypes worklistType = WorkListTypes.Radiology;
        private WorklistModes mode;
        /// <summary>
        /// Set while the list type combo is filled or set from code, so no change event is raised.
        /// </summary>
        private bool updatingTypeCombo;
        /// <summary>
        /// Set once the criteria of the list type's search type are loaded (the sticky ones, or the edited list's).
        /// </summary>
        private bool criteriaLoaded;

        private Panel toolPanel;
        private ComboBox worklistTypeCombo;
        private ComboBox criteriaCombo;
        private CheckBox addToResultsCheckBox;
        private Button searchButton;
        private Button stopButton;
        private Panel criteriaPanel;
        private Panel locationsPanel;
        private Panel worklistPanel;

        /// <summary>
        /// Dependencies are stored before InitializeComponent because the tool bar built there
        /// places the favouriteSearches control in its flow panel.
        /// </summary>
        public AdvancedSearchView(IAvailableColumnsModel availableColumnsModel,
                                  IAvailableColumnsGuiHelper availableColumnsGuiHelper,
                                  ApplicationConfiguration configuration,
                                  FavouriteSearches favouriteSearches)
        {
            this.availableColumnsModel = availableColumnsModel;
            this.availableColumnsGuiHelper = availableColumnsGuiHelper;
            this.configuration = configuration;
            this.favouriteSearches = favouriteSearches;
            InitializeComponent();
            // The finders' font, as the simple finder (FinderView) takes it: the criteria's buttons are sized for it.
            Font = ApplicationConfiguration.Current.UseNormalFonts ? GuiFonts.NormalRegular(this) : GuiFonts.SmallRegular(this);
        }

        #region Delegates and events
        /// <summary>
        /// DoQuery raises this with a null emergency reason and waitForCompletion false;
        /// clearResults comes from ClearResults.
        /// </summary>
        public delegate void QueryEventHandler(object sender, string query, ArrayList searchLocations, bool clearResults, string emergencyReason, bool waitForCompletion);
        public delegate bool StopQueryEventHandler();
        public delegate void LocalCDQueryHandler(string cdDriveLocation, bool clearResults);
        public delegate void AdvancedSearchQueryCDHandler(bool queryCd);
        public delegate void ConstraintChangedHandler();
        public delegate void SearchLocationsChangedHandler();
        public delegate void UpdateResultsLabel(string msg);
        public delegate void SearchTypeChangedDelegate(SearchTypes newSearchType);
        public delegate void SaveWorklistSticky(SearchTypes searchType, XElement xml);
        /// <summary>
        /// The handler hands back the stored criteria XML through the out parameter; LoadCriteria
        /// starts it at "" so without a handler the criteria are cleared.
        /// </summary>
        public delegate void LoadWorklistSticky(SearchTypes searchType, out string constraint);
        public delegate void SearchLocationsChanged(SearchLocations.SearchLocationInfo searchLocationInfo);
        public delegate void QueryCompleteDelegate();

        public event QueryEventHandler QueryEvent;
        public event StopQueryEventHandler StopQueryEvent;
        public event LocalCDQueryHandler LocalCDQueryEvent;
        public event AdvancedSearchQueryCDHandler AdvancedSearchQueryCDEvent;
        public event AdvancedSearchController.WorklistTypeChangeHandler WorklistTypeChangeEvent;
        public event ConstraintChangedHandler ConstraintChangedEvent;
        public event SearchLocationsChangedHandler SearchLocationsChangedEvent;
        public event UpdateResultsLabel UpdateResultsLabelEvent;
        public event SearchTypeChangedDelegate SearchTypeChangedEvent;
        public event SaveWorklistSticky SaveWorklistStickyEvent;
        public event LoadWorklistSticky LoadWorklistStickyEvent;
        #endregion

        #region Properties
        public WorklistModes Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                // Adding to the results is only offered in plain search mode.
                addToResultsCheckBox.Visible = mode == WorklistModes.Query;
            }
        }

        public bool AddToSearchResultsChecked
        {
            get { return addToResultsCheckBox.Checked; }
            set { addToResultsCheckBox.Checked = value; }
        }

        /// <summary>
        /// A query replaces the results unless add to results is checked.
        /// </summary>
        public bool ClearResults
        {
            get { return !addToResultsCheckBox.Checked; }
        }

        /// <summary>
        /// True when the selected location is a remote archive rather than the system itself.
        /// </summary>
        public bool ContainsRemoteQuery
        {
            get
            {
                // Only the first location is inspected; a missing or empty list counts as no
                // remote query.
                ArrayList locations = searchLocationInfo == null ? null : searchLocationInfo.Locations;
                if (locations == null || locations.Count == 0)
                {
                    return false;
                }
                SearchLocationData location = locations[0] as SearchLocationData;
                return location != null && location.AeRef != AdvancedSearchController.SYSTEM_AE_REF;
            }
        }

        /// <summary>
        /// The constraint text of the criteria; setting an empty string clears the criteria,
        /// setting criteria XML builds the controls from it.
        /// </summary>
        public string QueryConstraint
        {
            // The getter gives the built query text while the setter expects criteria XML, so the
            // two are not round-trip values; SerializeConstraints gives the XML form.
            get { return BuildQuery(); }
            set { GenerateQueryControlsFromXML(value); }
        }

        public bool QueryConstraintExists
        {
            get { return queries.Count > 0; }
        }

        public WorkListTypes WorklistType
        {
            get { return worklistType; }
            set
            {
                // The comparison is taken before the field is overwritten so the change event
                // fires only on a real change.
                bool changed = value != worklistType;
                worklistType = value;
                favouriteSearches.WorkListType = value;
                // Goes through SelectTypeInCombo so the combo's change handler does not call
                // ChangeWorklistType again.
                SelectTypeInCombo(value);
                // A new type is told as the type combo tells it (a group of the create dialog chooses its type).
                if (changed && WorklistTypeChangeEvent != null)
                    WorklistTypeChangeEvent(value);
                // The type the controller gives at the end of its Initialize brings the criteria of its search type.
                if (!criteriaLoaded && LoadWorklistStickyEvent != null)
                {
                    criteriaLoaded = true;
                    LoadCriteria(Utilities.GetSearchType(value));
                }
            }
        }

        public bool LockSearchLocations
        {
            // Disabling the panel disables every location control hosted in it.
            set { locationsPanel.Enabled = !value; }
        }
        #endregion

        #region Methods
        public override bool Initialize()
        {
            // Handlers are attached before the saved favourites are assigned and before the combo
            // is filled; ShutDown detaches both.
            favouriteSearches.OnGetQueryCriteria += favouriteSearches_OnGetQueryCriteria;
            favouriteSearches.OnSearchFavourite += favouriteSearches_OnSearchFavourite;
            favouriteSearches.SavedFavouriteSearches = SavedFavouriteSerializer.DeserializeFavourites();
            FillWorklistTypeCombo();
            return base.Initialize();
        }

        public override void ShutDown()
        {
            // Favourites are written before the handlers go and the criteria controls are
            // disposed.
            SaveFavourites();
            favouriteSearches.OnGetQueryCriteria -= favouriteSearches_OnGetQueryCriteria;
            favouriteSearches.OnSearchFavourite -= favouriteSearches_OnSearchFavourite;
            RemoveAllQueries();
            base.ShutDown();
        }

        /// <summary>
        /// The controller asks for containers by these identifiers; any other identifier gets null.
        /// </summary>
        public override Control GetContainer(string componentIdentifier)
        {
            switch (componentIdentifier)
            {
                case "WORKLIST":
                    return worklistPanel;
                case "LOCATIONS":
                    return locationsPanel;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Refills the add criteria combo with the attributes of the current list type.
        /// </summary>
        public void UpdateCriteriaCombo()
        {
            criteriaCombo.Items.Clear();
            // Index 0 is the prompt string; the selection handler acts only on AttributeStruct
            // items, so the prompt never adds a criterion.
            criteriaCombo.Items.Add(LR.GetString("LR_ADD_CRITERIA"));
            availableColumnsGuiHelper.AddAvailableColumns(criteriaCombo, availableColumnsModel.GetAvailableAttributes(worklistType));
            criteriaCombo.SelectedIndex = 0;
        }

        public QueryContentData GetQueryContentData()
        {
            // One QueryData per criterion, in display order.
            return new QueryContentData { queryData = queries.Select(q => q.GetQueryData()).ToArray() };
        }

        public string BuildQuery()
        {
            return GetQueryContentData().BuildQuery();
        }

        /// <summary>
        /// The criteria as QueryContentData XML, or an empty string when there are none.
        /// </summary>
        public string SerializeConstraints()
        {
            // The empty string for no criteria is what SaveStickySettings turns into an empty
            // QueryContentData element.
            return queries.Count == 0 ? "" : availableColumnsGuiHelper.SerializeFromQueryControls(queries.ToArray());
        }

        public bool ContainsNegativeSearch()
        {
            // True if any item of any criterion is a negative search; with no criteria it is
            // false.
            return queries.Any(q => q.QueryItems.Any(item => item.IsNegativeSearch));
        }

        /// <summary>
        /// Replaces the criteria by the ones in the QueryContentData XML; anything else clears them.
        /// </summary>
        public void GenerateQueryControlsFromXML(string xml)
        {
            // The old criteria are removed first, so unreadable XML or an empty string leaves the
            // panel with no criteria.
            RemoveAllQueries();
            Query[] controls = null;
            try
            {
                controls = availableColumnsGuiHelper.DeserializeToQueryControls(availableColumnsModel, xml, DicomWarningsToDisplay.NoConnection);
            }
            catch (Exception ex)
            {
                // A failed read is logged and treated as no criteria, so the layout and change
                // event below still run.
                log.Error("GenerateQueryControlsFromXML(): could not read the criteria", ex);
            }
            if (controls != null)
            {
                foreach (Query query in controls)
                {
                    AddQuery(query);
                }
            }
            LayoutQueries();
            OnConstraintChanged();
        }

        public void DoQuery()
        {
            // A CD location bypasses the criteria entirely: only the drive's AE title and the
            // clear flag are sent.
            if (searchLocationInfo != null && searchLocationInfo.QueryType == SearchLocations.SearchLocationType.CdQuery)
            {
                SearchLocations.SearchLocationKey cdDrive = searchLocationInfo.CdDrive;
                if (cdDrive != null && LocalCDQueryEvent != null)
                {
                    SetQueryRunning(true);
                    LocalCDQueryEvent(cdDrive.AeTitle, ClearResults);
                }
                // Returns even when no drive is set or no handler is attached, so a CD location
                // never falls through to a normal query.
                return;
            }
            // One invalid criterion blocks the whole search without entering the busy state; with
            // no criteria Any is false and the search runs.
            if (queries.Any(q => !q.ConstraintsValid()))
            {
                if (UpdateResultsLabelEvent != null)
                    UpdateResultsLabelEvent(LR.GetString("LR_INVALID_SEARCH_CRITERIA"));
                return;
            }
            if (QueryEvent != null)
            {
                // The busy state is set before the handler runs; QueryComplete or the stop button
                // clears it.
                SetQueryRunning(true);
                QueryEvent(this, BuildQuery(), searchLocationInfo == null ? null : searchLocationInfo.Locations, ClearResults, null, false);
            }
        }

        public void PerformSearch()
        {
            DoQuery();
        }

        /// <summary>
        /// Leaves the busy state of a query.
        /// </summary>
        public void QueryComplete()
        {
            SetQueryRunning(false);
        }

        /// <summary>
        /// A scanned bar code goes into the first criterion.
        /// </summary>
        public void BarcodeActive()
        {
            // With no criteria nothing takes the focus.
            if (queries.Count > 0)
                queries[0].Focus();
        }

        public void SaveStickySettings(SearchTypes searchType)
        {
            // Without a handler nothing is serialized.
            if (SaveWorklistStickyEvent == null)
                return;
            string xml = SerializeConstraints();
            try
            {
                // No criteria still stores an empty QueryContentData element, so loading that
                // search type later clears the criteria; a parse error or a handler failure is
                // logged here.
                SaveWorklistStickyEvent(searchType, xml.Length == 0 ? new XElement("QueryContentData") : XElement.Parse(xml));
            }
            catch (Exception ex)
            {
                log.Error("SaveStickySettings(): could not save the criteria", ex);
            }
        }

        /// <summary>
        /// Picks the first list type offered for the search type.
        /// </summary>
        public void SetSearchType(SearchTypes searchType)
        {
            // Items are checked in combo order, so the first list type whose search type matches
            // wins; if none matches, nothing changes.
            foreach (WorkListTypes type in worklistTypeCombo.Items)
            {
                if (Utilities.GetSearchType(type) == searchType)
                {
                    // Picking the current type again would redo nothing, so the change is skipped.
                    if (type != worklistType)
                        ChangeWorklistType(type);
                    return;
                }
            }
        }

        /// <summary>
        /// The kind of work list of the group, for the search type chosen (RIS lists for a RIS search).
        /// </summary>
        public WorkListTypes GetWorkListTypeForGroup(WorkListGroups group)
        {
            // The group's type depends on the current list type's search type, so a RIS search
            // maps Scheduled to RisScheduled and Personal to RisUser; Signature and LocalCache
            // ignore it.
            bool ris = Utilities.GetSearchType(worklistType) == SearchTypes.Ris;
            switch (group)
            {
                case WorkListGroups.Scheduled:
                    return ris ? WorkListTypes.RisScheduled : WorkListTypes.Scheduled;
                case WorkListGroups.Standard:
                    return ris ? WorkListTypes.RisStandardInterpretation : WorkListTypes.StandardInterpretation;
                case WorkListGroups.Personal:
                    return ris ? WorkListTypes.RisUser : WorkListTypes.User;
                case WorkListGroups.Signature:
                    return WorkListTypes.StandardSignature;
                case WorkListGroups.LocalCache:
                    return WorkListTypes.LocalCache;
                default:
                    // Groups not listed keep the current list type.
                    return worklistType;
            }
        }

        public void searchLocationsChanged(SearchLocations.SearchLocationInfo searchLocationInfo)
        {
            this.searchLocationInfo = searchLocationInfo;
            // A CD location disables the criteria and the add-criteria combo, since DoQuery's CD
            // branch sends none of them.
            bool cd = searchLocationInfo != null && searchLocationInfo.QueryType == SearchLocations.SearchLocationType.CdQuery;
            criteriaPanel.Enabled = !cd;
            criteriaCombo.Enabled = !cd;
            if (AdvancedSearchQueryCDEvent != null)
                AdvancedSearchQueryCDEvent(cd);
        }

        /// <summary>
        /// The locations offered changed: told on, so that a chosen location is chosen again.
        /// </summary>
        public void searchLocationsUpdated(ArrayList availableLocations, SearchLocations.SearchLocationInfo searchLocationInfo)
        {
            this.searchLocationInfo = searchLocationInfo;
            // The locations view lists its radio buttons under its CD drive list: room for each location and the
            // system and enterprise ones, as the simple finder's locations drop-down gives them.
            if (availableLocations != null)
                locationsPanel.Height = (int)(searchButton.Height + (availableLocations.Count + 2 + 3.5) * searchButton.Height);
            // Raised even when the location list is null and the height is left as it was.
            if (SearchLocationsChangedEvent != null)
                SearchLocationsChangedEvent();
        }
        #endregion

        #region Private
        private void SetQueryRunning(bool running)
        {
            searchButton.Enabled = !running;
            stopButton.Enabled = running;
            // AppStarting shows the busy pointer while the view stays usable, so Stop can still be
            // pressed.
            Cursor = running ? Cursors.AppStarting : Cursors.Default;
        }

        private void OnConstraintChanged()
        {
            if (ConstraintChangedEvent != null)
                ConstraintChangedEvent();
        }

        private void FillWorklistTypeCombo()
        {
            // The flag covers Clear and the Adds so selection changes they cause do not reach the
            // type change handler.
            updatingTypeCombo = true;
            worklistTypeCombo.Items.Clear();
            worklistTypeCombo.Items.Add(WorkListTypes.Radiology);
            worklistTypeCombo.Items.Add(WorkListTypes.RadiologyStarred);
            worklistTypeCombo.Items.Add(WorkListTypes.PersonalCycle);
            // RIS and teaching file types are offered only when the configuration enables them;
            // the first three are always listed.
            if (configuration.UsingImpaxRisWorklists)
                worklistTypeCombo.Items.Add(WorkListTypes.ImpaxRis);
            if (configuration.UsingImpaxTeachingFiles)
                worklistTypeCombo.Items.Add(WorkListTypes.TeachingFile);
            updatingTypeCombo = false;
            // Runs after the flag is cleared; SelectTypeInCombo sets it again for its own
            // assignment.
            SelectTypeInCombo(worklistType);
        }

        private void SelectTypeInCombo(WorkListTypes type)
        {
            updatingTypeCombo = true;
            worklistTypeCombo.SelectedItem = type;
            updatingTypeCombo = false;
        }

        /// <summary>
        /// A new list type keeps the criteria unless its search type differs: then the criteria of
        /// the old search type are kept sticky and those of the new one are loaded.
        /// </summary>
        private void ChangeWorklistType(WorkListTypes newType)
        {
            // Both search types are taken before the type changes, because the setter overwrites
            // worklistType.
            SearchTypes oldSearchType = Utilities.GetSearchType(worklistType);
            SearchTypes newSearchType = Utilities.GetSearchType(newType);
            if (oldSearchType != newSearchType)
                SaveStickySettings(oldSearchType);

            // The setter updates the favourites, the combo and raises the type change event.
            WorklistType = newType;

            if (oldSearchType != newSearchType)
            {
                if (SearchTypeChangedEvent != null)
                    SearchTypeChangedEvent(newSearchType);
                LoadCriteria(newSearchType);
            }
            // Runs after the type is set because the attributes offered depend on worklistType.
            UpdateCriteriaCombo();
        }

        private void LoadCriteria(SearchTypes searchType)
        {
            string constraint = "";
            if (LoadWorklistStickyEvent != null)
                LoadWorklistStickyEvent(searchType, out constraint);
            GenerateQueryControlsFromXML(constraint);
        }

        private void AddQuery(Query query)
        {
            // Provisional index at the end of the list; LayoutQueries renumbers all of them.
            query.Index = queries.Count;
            // Each criterion keeps its OR split (break) in its splitter.
            if (query.SplitControl == null)
                query.SplitControl = new QuerySplitter();
            // The check keeps a query already in the list from being listed twice.
            if (!queries.Contains(query))
                queries.Add(query);
            query.QueryItemAddedEvent += query_QueryItemAddedEvent;
            query.QueryItemRemovedEvent += query_QueryItemRemovedEvent;
            query.QueryItemChanged += query_QueryItemChanged;
            query.PerformSearchEvent += query_PerformSearchEvent;
            // Colours are taken from the criteria panel so each criterion blends into it.
            query.BackColor = criteriaPanel.BackColor;
            query.ForeColor = GuiColors.WorklistEditControlsForeColor;
            query.EmbeddedControlBackColor = GuiColors.WorklistEditControlsBackColor;
            query.EmbeddedControlForeColor = GuiColors.WorklistEditControlsForeColor;
            criteriaPanel.Controls.Add(query);
        }

        private void RemoveQuery(Query query)
        {
            query.QueryItemAddedEvent -= query_QueryItemAddedEvent;
            query.QueryItemRemovedEvent -= query_QueryItemRemovedEvent;
            query.QueryItemChanged -= query_QueryItemChanged;
            query.PerformSearchEvent -= query_PerformSearchEvent;
            criteriaPanel.Controls.Remove(query);
            // The control is disposed here, so a removed Query cannot be added again.
            query.Dispose();
        }

        private void RemoveAllQueries()
        {
            foreach (Query query in queries)
            {
                RemoveQuery(query);
            }
            // Cleared after the loop because the list cannot change while it is enumerated.
            queries.Clear();
        }

        /// <summary>
        /// Stacks the criteria from the top of the panel in their order, across its width (again when the panel is resized,
        /// so criteria loaded into a dialog before it shows span it too).
        /// </summary>
        private void LayoutQueries()
        {
            // AutoScrollPosition.Y is zero or negative, so when scrolled 40 pixels down the first
            // criterion sits at -38 and the stack scrolls with the panel.
            int top = criteriaPanel.AutoScrollPosition.Y + 2;
            for (int i = 0; i < queries.Count; i++)
            {
                queries[i].Index = i;
                // The 25 pixels leave room for the vertical scroll bar; a panel 600 wide gives
                // criteria 575 wide.
                queries[i].Width = criteriaPanel.ClientSize.Width - 25;
                queries[i].Location = new Point(2, top);
                top += queries[i].Height + 2;
            }
            // Their lines in the columns measured over all criteria (a QueryItem places its controls only by them), as
            // the access rule dialog does.
            QueryControlLayoutDetails layoutDetails = new QueryControlLayoutDetails { ControlPadding = 10, FillOperatorColumn = true, MaxOperatorColumnRatio = 0.4 };
            // A screen device context is used only to measure text, and the using block releases
            // it.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                // Every criterion is measured into one shared details object first, so all of them
                // get the same column widths.
                foreach (Query query in queries)
                    query.SetupLayoutDetails(layoutDetails, g);
            }
            // The operator combo's minimum width grows by the scroll bar width before the common
            // layout is applied.
            layoutDetails.MinOperatorComboWidth += SystemInformation.VerticalScrollBarWidth;
            foreach (Query query in queries)
                query.ApplyLayoutDetails(layoutDetails);
        }

        private void SaveFavourites()
        {
            try
            {
                // Stored as the preference's child element, the element DeserializeFavourites reads.
                XElement favourites = XElement.Parse(SerializationHelper.ToXml(favouriteSearches.SavedFavouriteSearches));
                UserPreferences.Set(StickyPreferencesArea, "FavouriteSearches", favourites, false, false);
            }
            catch (Exception ex)
            {
                log.Error("SaveFavourites(): could not save favourite searches", ex);
            }
        }

        /// <summary>
        /// Gives the favourites control the current criteria as XML when a favourite is to be
        /// saved.
        /// </summary>
        private void favouriteSearches_OnGetQueryCriteria(object sender, out string queryCriteria)
        {
            queryCriteria = SerializeConstraints();
        }

        private void favouriteSearches_OnSearchFavourite(SearchTypes searchType, string criteria)
        {
            // The type is switched first, since that may load the new search type's sticky
            // criteria; the favourite's criteria then replace them before the search.
            SetSearchType(searchType);
            GenerateQueryControlsFromXML(criteria);
            DoQuery();
        }

        private void criteriaCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Ignores the prompt item and anything else not an attribute.
            if (!(criteriaCombo.SelectedItem is AttributeStruct))
                return;
            AttributeStruct attr = (AttributeStruct)criteriaCombo.SelectedItem;
            try
            {
                // The operator is chosen from the attribute's match type with empty values, as for
                // a new blank criterion.
                QueryOperator queryOperator = QueryOperator.GetSelectedOperatorForConstraint(attr.attributeMatchType, "", "");
                Query query = availableColumnsGuiHelper.CreateQueryControl(availableColumnsModel, attr, queryOperator, null, DicomWarningsToDisplay.NoConnection, queries);
                // A new criterion starts with its first item's default selections.
                query.QueryItemAt(0).SetDefaultSelections();
                AddQuery(query);
                LayoutQueries();
                query.Focus();
                OnConstraintChanged();
            }
            catch (Exception ex)
            {
                // A failure to build the criterion is logged and nothing is added, but the combo
                // is still reset below.
                ExceptionLogger.LogException(ex, "criteriaCombo_SelectionChangeCommitted(): ", true, true);
            }
            // Returning to the prompt lets the same attribute be chosen again to add another
            // criterion.
            criteriaCombo.SelectedIndex = 0;
        }

        private void worklistTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips changes made from code and a cleared selection.
            if (updatingTypeCombo || !(worklistTypeCombo.SelectedItem is WorkListTypes))
                return;
            WorkListTypes newType = (WorkListTypes)worklistTypeCombo.SelectedItem;
            if (newType != worklistType)
                ChangeWorklistType(newType);
        }

        private void query_QueryItemAddedEvent()
        {
            LayoutQueries();
            OnConstraintChanged();
        }

        /// <summary>
        /// Index -1: an item of a criterion went, the criterion stays; otherwise the criterion at
        /// the index is removed.
        /// </summary>
        private void query_QueryItemRemovedEvent(int index)
        {
            // Any index out of range, such as -1 for an item removed within a criterion, only
            // relayouts the remaining criteria.
            if (index >= 0 && index < queries.Count)
            {
                Query query = queries[index];
                // Removed from the list before RemoveQuery disposes it; LayoutQueries then
                // renumbers the rest.
                queries.RemoveAt(index);
                RemoveQuery(query);
            }
            LayoutQueries();
            OnConstraintChanged();
        }

        private void query_QueryItemChanged(object sender, EventArgs e)
        {
            OnConstraintChanged();
        }

        private void query_PerformSearchEvent(object sender, EventArgs e)
        {
            DoQuery();
        }

        private void searchButton_Click(object sender, EventArgs e)
        {
            DoQuery();
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            // The busy state is cleared even when no handler is attached.
            if (StopQueryEvent != null)
                StopQueryEvent();
            SetQueryRunning(false);
        }

        /// <summary>
        /// Builds the tool bar, criteria, locations and results panels and wires their handlers;
        /// the stop button starts disabled until a query runs.
        /// </summary>
        private void InitializeComponent()
        {
            toolPanel = new Panel();
            worklistTypeCombo = new ComboBox();
            criteriaCombo = new ComboBox();
            addToResultsCheckBox = new CheckBox();
            searchButton = new Button();
            stopButton = new Button();
            criteriaPanel = new Panel();
            locationsPanel = new Panel();
            worklistPanel = new Panel();
            SuspendLayout();

            worklistTypeCombo.Name = "worklistTypeCombo";
            worklistTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            worklistTypeCombo.Width = 150;
            worklistTypeCombo.SelectedIndexChanged += worklistTypeCombo_SelectedIndexChanged;

            criteriaCombo.Name = "criteriaCombo";
            criteriaCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            criteriaCombo.Width = 180;
            criteriaCombo.SelectionChangeCommitted += criteriaCombo_SelectionChangeCommitted;
            // Mono commits only a mouse choice; a choice by the arrow keys is committed by Enter.
            criteriaCombo.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Enter) criteriaCombo_SelectionChangeCommitted(sender, e); };

            addToResultsCheckBox.Name = "addToResultsCheckBox";
            addToResultsCheckBox.Text = LR.GetString("LR_ADD_TO_SEARCH_RESULTS");
            addToResultsCheckBox.AutoSize = true;

            searchButton.Name = "searchButton";
            searchButton.Text = LR.GetString("LR_SEARCH");
            searchButton.BackColor = GuiColors.ButtonBackColor;
            searchButton.ForeColor = GuiColors.ButtonForeColor;
            searchButton.Click += searchButton_Click;

            stopButton.Name = "stopButton";
            stopButton.Text = LR.GetString("LR_STOP");
            stopButton.BackColor = GuiColors.ButtonBackColor;
            stopButton.ForeColor = GuiColors.ButtonForeColor;
            stopButton.Enabled = false;
            stopButton.Click += stopButton_Click;

            FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            flow.Controls.AddRange(new Control[] { worklistTypeCombo, criteriaCombo, favouriteSearches, addToResultsCheckBox, searchButton, stopButton });
            toolPanel.Name = "toolPanel";
            toolPanel.Dock = DockStyle.Top;
            toolPanel.Height = 30;
            toolPanel.BackColor = GuiColors.WorklistDarkBackground;
            toolPanel.Controls.Add(flow);

            criteriaPanel.Name = "criteriaPanel";
            criteriaPanel.Dock = DockStyle.Top;
            criteriaPanel.Height = 120;
            criteriaPanel.AutoScroll = true;
            criteriaPanel.Resize += (sender, e) => LayoutQueries();

            locationsPanel.Name = "locationsPanel";
            locationsPanel.Dock = DockStyle.Top;
            locationsPanel.Height = 30;

            worklistPanel.Name = "worklistPanel";
            worklistPanel.Dock = DockStyle.Fill;

            // Docked controls are laid out from the last added, so the fill panel goes first.
            Controls.Add(worklistPanel);
            Controls.Add(locationsPanel);
            Controls.Add(criteriaPanel);
            Controls.Add(toolPanel);
            Name = "AdvancedSearchView";
            Dock = DockStyle.Fill;
            ResumeLayout(false);
        }
        #endregion
    }
}

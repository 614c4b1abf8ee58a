/*
 * Hosts seven page views for editing one printer preset, one per tab, and coordinates them.
 * Initialize builds the tabs and pages and wires their events, so it must run before any load
 * call. Preset data comes from LoadPresetData and supported-printer data from
 * UpdateSupportedPrinterData, in either order; the pages are filled only once both have arrived.
 * Each page reports edits through its own modified flag, and those flags decide the modified label
 * and whether the save buttons are on. Saving validates every modified page, merges the results
 * into the shared installed data, and then raises saveEditEvent.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;
using log4net;

using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
	public class PresetDetailsTabView : BaseConfigDetailsTabView 
	{
	    /// <summary>Log for the class</summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(PresetDetailsTabView));

        /// <summary>
        /// Raised when any page's cancel button fires, passing that page as sender rather than this
        /// view.
        /// </summary>
        public delegate void CancelEditEvent(object sender);

        public event CancelEditEvent cancelEditEvent;

        /// <summary>
        /// Raised only at the end of a SaveAll run in which every modified page validated, carrying
        /// the merged installed data.
        /// </summary>
        public delegate void SaveEditEvent(object sender,
                                           PrinterConfigInstalledData printerConfigInstalledData);

        public event SaveEditEvent saveEditEvent;

        /// <summary>
        /// Raised from UpdateLabel with true while any page is modified or the last save stopped
        /// early, and with false otherwise.
        /// </summary>
        public delegate void DisplayModifiedEvent(object sender,
                                           bool displayModifiedLabel);

        public event DisplayModifiedEvent displayModifiedEvent;

        private Container components = null;
        private PresetDetailsMainPageView mainView;
        private PresetFilmFormatPageView filmView;
        private PresetMagnificationPageView magnificationView;
        private PresetDensityPageView densityView;
        private PresetLutsPageView lutsView;
        private PresetLogosPageView logosView;
		private PresetCustomConfigStringPageView customView;

        /// <summary>
        /// Holds the same object the caller passed to LoadPresetData, so merges in SaveAll change
        /// the caller's data in place.
        /// </summary>
        private PrinterConfigInstalledData pciData;
        /// <summary>
        /// Pushed only to the film, density and luts pages in updateTabs.
        /// </summary>
        private PrinterConfigSupportedData pcsData;

		/// <summary>
		/// PresetRef of the first Presets row from the last load, used only to decide whether to
		/// return to the first tab.
		/// </summary>
		private long currentPresetRef;
		/// <summary>
		/// Taken from the UserId column of the row matching the requested preset; it keeps its old
		/// value when no row matches.
		/// </summary>
		private string userProfileID;

		// flags marking a page as modified
		private bool mainIsModified;
		private bool filmIsModified;
		private bool magnificationIsModified;
		private bool densityIsModified;
		private bool lutsIsModified;
		private bool logosIsModified;
		private bool customIsModified;
        /// <summary>
        /// This flag and the one below gate LoadData, so the pages load only after both kinds of
        /// data have been received.
        /// </summary>
        private bool haveInstalledData;
        private bool haveSupportedData;
        /// <summary>
        /// The preset passed to every page, kept so a later UpdateSupportedPrinterData call can
        /// reload the same preset.
        /// </summary>
        private long selectedPresetRef;
		/// <summary>
		/// False while SaveAll is running and after a page fails validation, which keeps the label
		/// and save buttons on even when every page flag is clear.
		/// </summary>
		private bool successfullSave = true;

        public PresetDetailsTabView()
        {
            InitializeComponent();
            SuspendLayout();
            Dock = DockStyle.Fill;
            ResumeLayout(false);
        }

        /// <summary>
        /// Returns false as soon as the base or any page fails to initialize; pages built before
        /// the failure stay wired.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // create the tabs
            AddTabPage("tabPageMain", LR.GetString("LR_IDENTIFICATION"));
            // Tabs are added before the pages so that GetTabPage can find them when each page's
            // Parent is set.
            AddTabPage("tabPageFilm", LR.GetString("LR_FILM_FORMAT"));
            AddTabPage("tabPageMagnification", LR.GetString("LR_MAGNIFICATION"));
            AddTabPage("tabPageDensity", LR.GetString("LR_DENSITY"));
            AddTabPage("tabPageLuts", LR.GetString("LR_LUTS"));
            AddTabPage("tabPageLogo", LR.GetString("LR_LOGO"));
            AddTabPage("tabPageCustom", LR.GetString("LR_CUSTOM"));

            bool returnValue = false;

            mainView = new PresetDetailsMainPageView();
            returnValue = mainView.Initialize();
            if (returnValue == false)
            {
                log.Error("Initialize(): general mainView page view initialization failed");
                return false;
            }
            // Every page shares the cancel, save and tab-focus handlers but has its own modified
            // handler, so each edit sets only that page's flag.
            mainView.cancelButtonEvent += general_cancelButtonEvent;
            mainView.dataModifiedEvent += mainView_dataModifiedEvent;
            mainView.saveButtonEvent += mainView_saveButtonEvent;
            mainView.tabFocusEvent += general_tabFocusEvent;
            // Links the main page to the film page, so a modality change there updates the film
            // page.
            mainView.modalityUpdateEvent += mainView_modalityUpdateEvent;
            mainView.Parent = GetTabPage("tabPageMain");

            filmView = new PresetFilmFormatPageView();
            returnValue = filmView.Initialize();
            if (returnValue == false)
            {
                log.Error("Initialize(): general filmView page view initialization failed");
                return false;
            }
            filmView.cancelButtonEvent += general_cancelButtonEvent;
            filmView.dataModifiedEvent += filmView_dataModifiedEvent;
            filmView.saveButtonEvent += general_saveButtonEvent;
            filmView.tabFocusEvent += general_tabFocusEvent;
            // Links the film page to the luts page, so a film medium change updates the luts page.
            filmView.updateFilmMediumEvent += filmView_updateFilmMediumEvent;
            filmView.Parent = GetTabPage("tabPageFilm");

            magnificationView = new PresetMagnificationPageView();
            returnValue = magnificationView.Initialize();
            if (returnValue == false)
            {
                log.Error("Initialize(): general magnificationView page view initialization failed");
                return false;
            }
            magnificationView.cancelButtonEvent += general_cancelButtonEvent;
            magnificationView.dataModifiedEvent += magnificationView_dataModifiedEvent;
            magnificationView.saveButtonEvent += general_saveButtonEvent;
            magnificationView.tabFocusEvent += general_tabFocusEvent;
            magnificationView.Parent = GetTabPage("tabPageMagnification");

            densityView = new PresetDensityPageView();
            returnValue = densityView.Initialize();
            if (returnValue == false)
            {
                log.Error("Initialize(): general densityView page view initialization failed");
                return false;
            }
            densityView.cancelButtonEvent += general_cancelButtonEvent;
            densityView.dataModifiedEvent += densityView_dataModifiedEvent;
            densityView.saveButtonEvent += general_saveButtonEvent;
            densityView.tabFocusEvent += general_tabFocusEvent;
            densityView.Parent = GetTabPage("tabPageDensity");

            lutsView = new PresetLutsPageView();
            returnValue = lutsView.Initialize();
            if (returnValue == false)
            {
                log.Error("Initialize(): general filmView page view initialization failed");
                return false;
            }
            lutsView.cancelButtonEvent += general_cancelButtonEvent;
            lutsView.dataModifiedEvent += lutsView_dataModifiedEvent;
            lutsView.saveButtonEvent += general_saveButtonEvent;
            lutsView.tabFocusEvent += general_tabFocusEvent;
            lutsView.Parent = GetTabPage("tabPageLuts");

            logosView = new PresetLogosPageView();
            returnValue = logosView.Initialize();
            if (returnValue == false)
            {
                log.Error("Initialize(): general logosView page view initialization failed");
                return false;
            }
            logosView.cancelButtonEvent += general_cancelButtonEvent;
            logosView.dataModifiedEvent += logosView_dataModifiedEvent;
            logosView.saveButtonEvent += general_saveButtonEvent;
            logosView.tabFocusEvent += general_tabFocusEvent;
            logosView.Parent = GetTabPage("tabPageLogo");

            customView = new PresetCustomConfigStringPageView();
            returnValue = customView.Initialize();
            if (returnValue == false)
            {
                log.Error("Initialize(): general customView page view initialization failed");
                return false;
            }
            customView.cancelButtonEvent += general_cancelButtonEvent;
            customView.dataModifiedEvent += customView_dataModifiedEvent;
            customView.saveButtonEvent += general_saveButtonEvent;
            customView.tabFocusEvent += general_tabFocusEvent;
            customView.Parent = GetTabPage("tabPageCustom");

            ShowTabs();

            // initialize the variables
            haveInstalledData = false;
            haveSupportedData = false;
            selectedPresetRef = 0;

            return true;
        }

        /// <summary>
        /// Presets must hold at least one row, since its first row is read to decide whether to
        /// keep the current tab.
        /// </summary>
        public void LoadPresetData(PrinterConfigInstalledData printerConfigInstalledData, long presetRef)
        {
            // hide the control while loading
            // this prevents flickering
            Hide();

            // reset modified flags
            mainIsModified = false;
            filmIsModified = false;
            magnificationIsModified = false;
            densityIsModified = false;
            lutsIsModified = false;
            logosIsModified = false;
            customIsModified = false;
			// Any failed save from an earlier preset is forgotten, so the label starts clear.
			successfullSave = true;

			// get preset user id
			DataRow[] presetRows = printerConfigInstalledData.Presets.Select("PresetRef = " + presetRef);
			if (presetRows.Length > 0) {
				userProfileID = presetRows[0]["UserId"].ToString();
			}
			
            // get installed printer data
            pciData = new PrinterConfigInstalledData();
            pciData = printerConfigInstalledData;
            haveInstalledData = true;

            // check whether this is the same preset. Only then reset the tabview to first tab
            bool resetTab = true;
            // Example: the first load with Presets[0].PresetRef 7 stores 7 and goes to tab 0;
            // reloading 7 keeps the current tab; loading 9 stores 9 and goes back to tab 0.
            if (currentPresetRef == 0)
            {
                currentPresetRef = pciData.Presets[0].PresetRef;
            }
            else if (currentPresetRef == pciData.Presets[0].PresetRef)
            {
                resetTab = false;
            }
            else
            {
                currentPresetRef = pciData.Presets[0].PresetRef;
            }

            if (resetTab)
            {
                SetTabIndex(0);
            }
            // LoadData may do nothing yet if supported data is missing; the control is shown again
            // either way.
            selectedPresetRef = presetRef;
            LoadData();
            Show();
        }

        /// <summary>
        /// Whichever of the two data calls arrives second triggers the page load, and every later
        /// call reloads the pages.
        /// </summary>
        private void LoadData()
        {
            // only load when do have all the data
            if (haveInstalledData && haveSupportedData)
            {
                updateTabs(selectedPresetRef);
            }
        }

        /// <summary>
        /// The modified flags are not reset here, unlike in LoadPresetData.
        /// </summary>
        public void UpdateSupportedPrinterData(PrinterConfigSupportedData printerConfigSupportedData)
        {
            // get supported printer data
            pcsData = new PrinterConfigSupportedData();
            pcsData = printerConfigSupportedData;
            haveSupportedData = true;
            LoadData();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Name = "PrinterDetailsTabView";
            this.Size = new System.Drawing.Size(472, 312);
        }

        /// <summary>
        /// The main page's save takes the same path as every other page, saving all pages.
        /// </summary>
        private void mainView_saveButtonEvent(object sender)
        {
            general_saveButtonEvent(sender);
        }	

		/// <summary>
		/// Supported data goes in first, so the film, density and luts pages already hold their
		/// supported choices when the preset values arrive; every page loads in edit mode.
		/// </summary>
		private void updateTabs(long presetRef) 
		{
			// set the supported printer data to the different tabs
			filmView.LoadSupportedPrinterData(pcsData);
			densityView.LoadSupportedPrinterData(pcsData);
			lutsView.LoadSupportedPrinterData(pcsData);
			
			// load preset data in tabs
			mainView.LoadPresetData(pciData, PresetDetailsEditMode.EDIT, presetRef);
			filmView.LoadPresetData(pciData, PresetDetailsEditMode.EDIT, presetRef);
			magnificationView.LoadPresetData(pciData, PresetDetailsEditMode.EDIT, presetRef);
			densityView.LoadPresetData(pciData, PresetDetailsEditMode.EDIT, presetRef);
			lutsView.LoadPresetData(pciData, PresetDetailsEditMode.EDIT, presetRef);
			logosView.LoadPresetData(pciData, PresetDetailsEditMode.EDIT, presetRef);
			customView.LoadPresetData(pciData, PresetDetailsEditMode.EDIT, presetRef);
		}


		#region dataModifiedEvent handling

		/// <summary>
		/// Each page handler stores the page's own flag and then recomputes the combined state in
		/// UpdateLabel.
		/// </summary>
		private void mainView_dataModifiedEvent(object sender, bool displayModifiedLabel)
		{
			mainIsModified = displayModifiedLabel;
			UpdateLabel();
		}

		private void filmView_dataModifiedEvent(object sender, bool displayModifiedLabel)
		{
			filmIsModified = displayModifiedLabel;
			UpdateLabel();
		}

		private void magnificationView_dataModifiedEvent(object sender, bool displayModifiedLabel)
		{
			magnificationIsModified = displayModifiedLabel;
			UpdateLabel();
		}

		private void densityView_dataModifiedEvent(object sender, bool displayModifiedLabel)
		{
			densityIsModified = displayModifiedLabel;
			UpdateLabel();
		}

		private void lutsView_dataModifiedEvent(object sender, bool displayModifiedLabel)
		{
			lutsIsModified = displayModifiedLabel;
			UpdateLabel();
		}

		private void logosView_dataModifiedEvent(object sender, bool displayModifiedLabel)
		{
			logosIsModified = displayModifiedLabel;
			UpdateLabel();
		}

		private void customView_dataModifiedEvent(object sender, bool displayModifiedLabel)
		{
			customIsModified = displayModifiedLabel;
			UpdateLabel();
		}

		/// <summary>
		/// The second condition is the exact negation of the first, so exactly one branch runs: any
		/// true flag or an unfinished save turns the label and save buttons on, and otherwise both
		/// go off.
		/// </summary>
		private void UpdateLabel()
		{
			if (mainIsModified || filmIsModified || densityIsModified || lutsIsModified || magnificationIsModified || logosIsModified || customIsModified || !successfullSave) {
				if (this.displayModifiedEvent != null)
					this.displayModifiedEvent(this, true);
				EnableSaveButtons(true);
			}

			else if (!mainIsModified && !filmIsModified && !densityIsModified && !lutsIsModified && !magnificationIsModified && !logosIsModified && !customIsModified && successfullSave) {
				if (this.displayModifiedEvent != null)
					this.displayModifiedEvent(this, false);
				EnableSaveButtons(false);
			}
		}

		/// <summary>
		/// All pages share one enabled state, so a change on one tab enables saving from every tab.
		/// </summary>
		private void EnableSaveButtons (bool enabled)
		{
			mainView.EnableSaveButton(enabled);
			filmView.EnableSaveButton(enabled);
			magnificationView.EnableSaveButton(enabled);
			densityView.EnableSaveButton(enabled);
			lutsView.EnableSaveButton(enabled);
			logosView.EnableSaveButton(enabled);
			customView.EnableSaveButton(enabled);
		}
		#endregion

		#region tabItem event handling
		/// <summary>
		/// A save from any tab saves all modified pages, not just the one whose button was pressed.
		/// </summary>
		private void general_saveButtonEvent(object sender)
		{
			SaveAll();
		}

        private void general_tabFocusEvent(object sender, int tabIndex)
        {
			SetTabIndex(tabIndex);
		}

        private void general_cancelButtonEvent(object sender)
        {
            if (this.cancelEditEvent != null)
                this.cancelEditEvent(sender);
		}
		#endregion

		#region save functions
	
		/// <summary>
		/// Pages are checked in a fixed order and the run stops at the first page whose
		/// ValidateChanges returns null. Example: main and film are valid but density returns null,
		/// so main and film are merged and cleared while density stays flagged, and no event is
		/// raised. The next save retries only the pages still flagged.
		/// </summary>
		private void SaveAll() 
		{

			// Set first so that an early return leaves the save marked as unfinished, which keeps
			// the save buttons on through UpdateLabel.
			successfullSave = false;
			// check and save if the data on the page is modified
			if (mainIsModified)
			{
				PrinterConfigInstalledData mainChanges = new PrinterConfigInstalledData();
				mainChanges = mainView.ValidateChanges();
				if (mainChanges == null)
				{
					return;
				}
				else
				{
					// merge with existing data
					pciData.Merge(mainChanges);
					mainIsModified = false;
				}
			}

			if (filmIsModified) {
				PrinterConfigInstalledData filmChanges = new PrinterConfigInstalledData();
				filmChanges = filmView.ValidateChanges();
				if (filmChanges == null) 
				{
					return;
				}
				else 
				{
					// merge with existing data
					pciData.Merge(filmChanges);
					filmIsModified = false;
				}
			}

			if (magnificationIsModified)
			{
				PrinterConfigInstalledData magnificationChanges = new PrinterConfigInstalledData();
				magnificationChanges = magnificationView.ValidateChanges();
				if (magnificationChanges == null)
				{
					return;
				}
				else
				{
					// merge with existing data
					pciData.Merge(magnificationChanges);
					magnificationIsModified = false;
				}
			}

			if (densityIsModified)
			{
				PrinterConfigInstalledData densityChanges = new PrinterConfigInstalledData();
				densityChanges = densityView.ValidateChanges();
				if (densityChanges == null)
				{
					return;
				}
				else
				{
					// merge with existing data
					pciData.Merge(densityChanges);
					densityIsModified = false;
				}
			}

			if (lutsIsModified)
			{
				PrinterConfigInstalledData lutsChanges = new PrinterConfigInstalledData();
				lutsChanges = lutsView.ValidateChanges();
				if (lutsChanges == null)
				{
					return;
				}
				else
				{
					// merge with existing data
					pciData.Merge(lutsChanges);
					lutsIsModified = false;
				}
			}

			if (logosIsModified)
			{
				PrinterConfigInstalledData logosChanges = new PrinterConfigInstalledData();
				logosChanges = logosView.ValidateChanges();
				if (logosChanges == null)
				{
					return;
				}
				else
				{
					// merge with existing data
					pciData.Merge(logosChanges);
					logosIsModified = false;
				}
			}

			if (customIsModified)
			{
				PrinterConfigInstalledData customChanges = new PrinterConfigInstalledData();
				customChanges = customView.ValidateChanges();
				if (customChanges == null)
				{
					return;
				}
				else
				{
					// merge with existing data
					pciData.Merge(customChanges);
					customIsModified = false;
				}
			}

			// Reached only when every flagged page validated, so all flags are now clear.
			successfullSave = true;

			// With all flags clear and the save marked complete, this raises displayModifiedEvent
			// with false and turns off every save button.
			UpdateLabel();

            // raise saveEditEvent;  notify parent form that saving is complete
            if (this.saveEditEvent != null)
                this.saveEditEvent(this, pciData);
		}
		#endregion

        /// <summary>
        /// Forwards the main page's new modality to the film page.
        /// </summary>
        private void mainView_modalityUpdateEvent(object sender, string newModality)
        {
            // update supported filmSizes view based on new modality
            filmView.UpdateModality(newModality);
        }

        /// <summary>
        /// Forwards the film page's new medium to the luts page.
        /// </summary>
        private void filmView_updateFilmMediumEvent(object sender, string newMedium)
        {
            // update supported luts view based on new filmMedium
            lutsView.UpdateFilmMedium(newMedium);
        }
    }
}

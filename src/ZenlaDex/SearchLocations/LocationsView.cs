/*
 * Shows a panel of radio buttons for choosing one search location (system, enterprise or remote
 * locations), plus a check box and drop-down for querying a local CD drive instead. The caller
 * must run Initialize once the view has a Parent, which builds the controls and leaves them
 * disabled; updateAvailableSearchLocations then fills the buttons, lists the CD drives and
 * restores a remembered selection. Every change, whether a button click, toggling the check box,
 * picking a drive or a SetSearchLocation call, is written into the one shared locationInfo object.
 * That object is then passed to subscribers of searchLocationsChanged. Each button's Tag holds its
 * location object, which is how selections are read back and matched by aeRef.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Enterprise;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

using log4net;

namespace ZenlaDex.SearchLocations
{

	internal class LocationsView : BaseComponentView
	{

		private static readonly log4net.ILog log = 
			log4net.LogManager.GetLogger( "ZenlaDex.SearchLocations.LocationsView");

		internal delegate void SearchLocationsChanged( SearchLocationInfo newLocationInfo);

		#region Constant and read-only fields
		// Drive type returned by GetDriveType for CD-ROM drives.
		private const int DRIVE_CDROM = 5;
		#endregion

		#region Editable fields
		/// <summary>
		/// The same instance is mutated and handed to every listener, so subscribers get the live
		/// object rather than a snapshot.
		/// </summary>
		private SearchLocationInfo locationInfo = new SearchLocationInfo();
		/// <summary>
		/// Gates most change notifications, so events raised while controls are being built or
		/// filled reach no listener.
		/// </summary>
		private bool initialized = false;
		/// <summary>
		/// Bit flags; each feature is enabled only when its flag is fully set, tested as (types
		/// &amp; flag) == flag.
		/// </summary>
		private AllowedLocationTypes types = AllowedLocationTypes.All;
		private SearchLocationsChanged searchLocationsChangedHandler;

		// GUI
		private Panel locationsPanel;
		/// <summary>
		/// Holds only the location radio buttons, so they form a single group where checking one
		/// clears the others.
		/// </summary>
		private BaseComponentView locationsPanelContents;
		private CheckBox queryCdCheckBox;
		private ComboBox cdDrivesComboBox;
		#endregion

		#region Constructors & Destructors
		internal LocationsView()
		{
			// Empty constructor.
		}
		#endregion

		#region Public Properties
		internal SearchLocationInfo LocationInfo
		{
			get { return locationInfo; }
			set { locationInfo = value; }
		}

		internal AllowedLocationTypes AllowedLocationTypes
		{
			get { return types; }
			set { types = value; }
		}
		#endregion // Public Properties

		#region Events

		/// <summary>
		/// Delegate.Combine and Remove accept a null field, so the first add simply stores the
		/// handler and removing the last one leaves null.
		/// </summary>
		internal event SearchLocationsChanged searchLocationsChanged 
		{
			add {searchLocationsChangedHandler = (SearchLocationsChanged) Delegate.Combine(searchLocationsChangedHandler, value);}
			remove {searchLocationsChangedHandler = (SearchLocationsChanged) Delegate.Remove(searchLocationsChangedHandler, value);}	
		}

		/// <summary>
		/// Matches the signature of updateAvailableSearchLocations, so that method can be passed
		/// wherever this delegate is expected.
		/// </summary>
		public delegate void UpdateAvailableSearchLocations(
			ArrayList availableSearchLocations,ArrayList stickSearchLocations);

		#endregion // Events

		#region Methods
		
		#region Initialize()

		/// <summary>
		/// Returns false without changes if already initialized or if there is no Parent. In that
		/// case initialized stays false, so a later call can still succeed. Parent is needed
		/// because the control fonts are taken from it.
		/// </summary>
		public override bool Initialize()
		{
			if (initialized)
				return false;

			if (Parent == null)
			{
				log.Error("Initialize(): Not initializing view, we haven't been given anything to draw in.");
				return false;
			}

			// Controls must exist before their state can be set below; they start disabled until
			// updateAvailableSearchLocations supplies locations.
			drawMainFormElements();

			queryCdCheckBox.Checked = false;
			queryCdCheckBox.Enabled = false;
			cdDrivesComboBox.Enabled = false;
			locationsPanel.Enabled = false;

			initialized = true;
			return true;
		}

		#endregion // Initialize()

		public void updateAvailableSearchLocations(ArrayList availableSearchLocations,ArrayList stickSearchLocations)
		{
			// Each refresh starts in PACS mode; the CD state below is derived from
			// locationInfo.QueryType after this.
			locationInfo.SetQueryType = SearchLocationType.PacsQuery;
			// Earlier buttons are disposed before the current set is added to locationsPanelContents.
			while (locationsPanelContents.Controls.Count > 0)
				locationsPanelContents.Controls[0].Dispose();
			// Buttons are added before the sticky selection is applied, because
			// updatePacsLocationList only touches existing buttons.
			AddSearchLocations(availableSearchLocations);
			if((this.types & AllowedLocationTypes.LocalCDs) == AllowedLocationTypes.LocalCDs)
				updateCdDriveLetter();			
			updatePacsLocationList(stickSearchLocations);

			// Assign the return objects.
			locationInfo.CdDrive = SelectedCdDrive();
			// Read back only after the drive list and sticky selection are applied, so
			// locationInfo reflects what is actually shown.
			locationInfo.PacsLocations = SelectedPacsLocations();

			queryCdCheckBox.Checked = locationInfo.QueryType == SearchLocationType.CdQuery;
			cdDrivesComboBox.Enabled = locationInfo.QueryType == SearchLocationType.CdQuery;
			locationsPanel.Enabled = locationInfo.QueryType == SearchLocationType.PacsQuery;

			queryCdCheckBox.Enabled = (this.types & AllowedLocationTypes.LocalCDs) == AllowedLocationTypes.LocalCDs;
			// Set here as well, so notifications from clicks and drive changes are enabled after a
			// refresh.
			initialized = true;

			if (searchLocationsChangedHandler != null)
				searchLocationsChangedHandler(locationInfo);
		}

		#region drawMainFormElements()

		private void drawMainFormElements()
		{
			// CD Drives combo box.
			cdDrivesComboBox = new ComboBox();
			cdDrivesComboBox.Name = "cdDrivesComboBox";
			cdDrivesComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			cdDrivesComboBox.Font = GuiFonts.NormalRegular(this.Parent);
			// The combo is shortened by twice its height to leave room on the left for the square
			// check box; e.g. Width 300 and height 21 give width 238 at x 52, with the box at x 20
			// to 41.
			cdDrivesComboBox.Size = new Size(this.Width - 20 - cdDrivesComboBox.Height*2, cdDrivesComboBox.Height);
			cdDrivesComboBox.Location = new Point(this.Width - 10 - cdDrivesComboBox.Width, 10);
			cdDrivesComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left |AnchorStyles.Right;
			cdDrivesComboBox.BackColor = GuiColors.WorklistEditControlsBackColor;
			cdDrivesComboBox.SelectedIndexChanged += new EventHandler(cdDrivesComboBox_SelectedIndexChanged);

			this.Controls.Add(cdDrivesComboBox);

			// CD query check box.
			queryCdCheckBox = new CheckBox();
			queryCdCheckBox.Name = "queryCdCheckBox";
			queryCdCheckBox.Font = GuiFonts.NormalRegular(this.Parent);
			queryCdCheckBox.BackColor = Color.Transparent;
			queryCdCheckBox.Size = new Size(cdDrivesComboBox.Height, cdDrivesComboBox.Height);
			// Sized as a square of the combo height and vertically centred against it.
			queryCdCheckBox.Location = new Point(20, cdDrivesComboBox.Top + (cdDrivesComboBox.Height - queryCdCheckBox.Height)/2);
			queryCdCheckBox.CheckedChanged += new EventHandler(queryCdCheckBox_CheckedChanged);

			this.Controls.Add(queryCdCheckBox);

			// Panel for the location radio buttons.
			locationsPanel = new Panel();
			locationsPanel.Name = "locationsPanel";
			locationsPanel.BorderStyle = BorderStyle.Fixed3D;
			locationsPanel.Location = new Point(10, cdDrivesComboBox.Bottom + 20);
			// Fills the remaining height below the combo, less the 20 pixel gap above and a 10
			// pixel bottom margin.
			locationsPanel.Size = new Size(this.Width - 20, this.Height - cdDrivesComboBox.Bottom - 30);
			locationsPanel.Anchor = AnchorStyles.Top |AnchorStyles.Bottom| AnchorStyles.Left | AnchorStyles.Right;

			locationsPanelContents = new BaseComponentView();
			locationsPanelContents.Name = "locationsPanelContents";
			locationsPanelContents.Size = new Size(816, 248);
			locationsPanelContents.Location = new Point(0, 0);
			// Dock Fill overrides the fixed size above, and AutoScroll lets a long list of buttons
			// scroll inside the bordered panel.
			locationsPanelContents.Dock = DockStyle.Fill;
			locationsPanelContents.AutoScroll = true;
			
			locationsPanel.Controls.Add(locationsPanelContents);

			this.Controls.Add(locationsPanel);
		}

		#endregion // drawMainFormElements()

		#region AddSearchLocations(ArrayList)

		/// <summary>
		/// A null list adds nothing, not even the system or enterprise entries. Otherwise buttons
		/// are stacked in order: system, enterprise, then each remote location.
		/// </summary>
		private void AddSearchLocations(ArrayList availableSearchLocations)
		{
			if (availableSearchLocations != null)
			{
				int comboTop = 0;
				if ((types & AllowedLocationTypes.SystemLocation) == AllowedLocationTypes.SystemLocation)
					addLocationCombo(LocationsModel.SystemSearchLocation, ref comboTop);

                // The enterprise entry also needs enterprise enabled in the site configuration and
                // configured enterprise utilities, not only its flag.
                if ((types & AllowedLocationTypes.EnterpriseLocation) == AllowedLocationTypes.EnterpriseLocation &&
                    ApplicationConfiguration.Current.SiteInformation.EnterpriseEnabled && EnterpriseUtilities.IsEnterpriseConfigured)
					addLocationCombo(LocationsModel.EnterpriseSearchLocation, ref comboTop);

				if ((types & AllowedLocationTypes.RemotePacs) == AllowedLocationTypes.RemotePacs)
				{
					foreach (SearchLocationData locationData in availableSearchLocations)
					{
						addLocationCombo(locationData, ref comboTop);
					}
				}
			}
		}

		#endregion // AddSearchLocations(ArrayList)

		#region addLocationCombo(SearchLocationData, int)

		/// <summary>
		/// comboTop is advanced to the new button's bottom, so successive calls stack buttons
		/// directly under one another.
		/// </summary>
		private void addLocationCombo(SearchLocationData location, ref int comboTop)
		{
			RadioButton radioButton = new RadioButton();
			//Take care of search locations containing 'ampersand' '&' to display characters correctly. 
			if (location.Alias.IndexOf("&") > -1 && location.Alias.IndexOf("&&") == -1)
			{
				// Windows Forms treats a single & as a mnemonic marker, so doubling shows it
				// literally; e.g. "R&D" becomes "R&&D". The alias object itself is changed, and
				// text already containing "&&" is left as is.
				location.Alias = location.Alias.Replace("&","&&");
			}
			radioButton.Text = location.Alias;
			radioButton.Font = GuiFonts.NormalRegular(this.Parent);
			radioButton.Parent = this.locationsPanelContents;
			radioButton.Location = new Point(5, comboTop);
			// The Tag is what selection, sticky matching and aeRef lookup read later.
			radioButton.Tag = location;
			GuiUtilities.SizeButton(locationsPanelContents, radioButton);
			// Narrowed by the scroll bar width so a vertical scroll bar does not cover the
			// button's right edge.
			radioButton.Width = locationsPanel.Width - SystemInformation.VerticalScrollBarWidth;
			radioButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			radioButton.BackColor = Color.Transparent;
			radioButton.ForeColor = GuiColors.WorklistDarkTextColor;
			radioButton.Click += new EventHandler(locationCombo_Click);
			this.locationsPanelContents.Controls.Add(radioButton);
			comboTop = radioButton.Bottom;
		}

		#endregion // addLocationCombo(SearchLocationData)

		#region updateCdDriveLetter()

		private void updateCdDriveLetter()
		{
			if (cdDrivesComboBox != null)
			{
				cdDrivesComboBox.Items.Clear();
				
				// Drives are tested one by one and only CD-ROM drives are listed; an empty list
				// leaves the combo empty and nothing selected.
				string[] drives = Directory.GetLogicalDrives();

				if (drives.Length > 0)
				{
					foreach (string drive in drives)
					{
						if (GetDriveType(drive) == DRIVE_CDROM)
						{
							cdDrivesComboBox.Items.Add(new CDDropDownEntry(drive));	
						}
					}
				}

				// If we have some entries, then automatically select the first one.
				if (cdDrivesComboBox.Items.Count > 0)
				{
					// Setting the index raises SelectedIndexChanged, which stores that drive in
					// locationInfo.CdDrive.
					cdDrivesComboBox.SelectedIndex = 0;
				}
			}
		}

		#endregion // updateCdDriveLetter()

		#region updatePacsLocationList(ArrayList)

		/// <summary>
		/// Each button is checked only when some sticky item equals its Tag, and all others are
		/// cleared. A null list therefore unchecks every button.
		/// </summary>
		private void updatePacsLocationList(ArrayList stickySelections)
		{
			foreach (Control controlItem in this.locationsPanelContents.Controls) 
			{
				RadioButton radioButtonItem = controlItem as RadioButton;
				if (radioButtonItem != null)
				{
					bool checkedCondition = false;
					if(radioButtonItem.Tag != null && radioButtonItem.Tag is SearchLocationData && stickySelections != null)
					{
						AdvancedSearchLocation advanceLocation = radioButtonItem.Tag as AdvancedSearchLocation;
						foreach(AdvancedSearchLocation stickySelectionItem in stickySelections)
						{
							if(stickySelectionItem.Equals(advanceLocation))
							{
								checkedCondition = true;
								break;
							}
						}
					}
					radioButtonItem.Checked = checkedCondition;
				}
			}			
		}

		#endregion // updatePacsLocationList(ArrayList)

		#region Event Handlers

		#region locations combo event handlers

		private void locationCombo_Click(object sender, System.EventArgs e)
		{
			// Radio buttons check themselves on click before this runs, so the selection read next
			// is already current.
			ReportSelectionChange();
		}

		private void ReportSelectionChange()
		{
			// Stored even before initialization, though listeners are told only once initialized.
			locationInfo.PacsLocations = SelectedPacsLocations();

			if (initialized && searchLocationsChangedHandler != null)
				searchLocationsChangedHandler(locationInfo);
		}

		private void queryCdCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (queryCdCheckBox.Checked)
			{
				locationInfo.SetQueryType = SearchLocationType.CdQuery;
			}
			else
			{
				locationInfo.SetQueryType = SearchLocationType.PacsQuery;
			}

			if (initialized)
			{
				// Resyncs the check box and enables either the drive combo or the location panel,
				// never both, according to the mode locationInfo reports.
				queryCdCheckBox.Checked = locationInfo.QueryType == SearchLocationType.CdQuery;
				cdDrivesComboBox.Enabled = locationInfo.QueryType == SearchLocationType.CdQuery;
				locationsPanel.Enabled = locationInfo.QueryType == SearchLocationType.PacsQuery;

				if (searchLocationsChangedHandler != null)
					searchLocationsChangedHandler(locationInfo);
			}
		}

		private void cdDrivesComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cdDrivesComboBox.SelectedItem == null)
				return;
			// The drive is recorded even when no notification follows.
			locationInfo.CdDrive = ((CDDropDownEntry)cdDrivesComboBox.SelectedItem).Key;

			// No notification is sent while locationInfo has no locations.
			if(locationInfo.Locations == null)
				return;

			if (initialized && searchLocationsChangedHandler != null)
				searchLocationsChangedHandler(locationInfo);

		}

		#endregion // locations combo event handlers

		#endregion // Event Handlers

		#region SelectedCdDrive()

		/// <summary>
		/// Returns null when no drive is selected, or after logging any exception.
		/// </summary>
		internal SearchLocationKey SelectedCdDrive()
		{
			try
			{
				if (cdDrivesComboBox.SelectedItem != null && (cdDrivesComboBox.SelectedItem is CDDropDownEntry))
					return ((CDDropDownEntry) cdDrivesComboBox.SelectedItem).Key;
				return null;
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, "SelectedCdDrive(): Unable to get currently selected CD Drive.", true);
				return null;
			}
		}

		#endregion // SelectedCdDrive()

		/// <summary>
		/// Returns at most one element, the Tag of the first checked button, or an empty list when
		/// none is checked or an error occurs.
		/// </summary>
		private ArrayList SelectedPacsLocations()
		{
			try
			{
				ArrayList output = new ArrayList();

				foreach (Control myControl in locationsPanelContents.Controls)
				{
					RadioButton radioButtonItem  = myControl as RadioButton;
					if (radioButtonItem != null)
					{
						if (radioButtonItem.Checked )
						{
							output.Add(radioButtonItem.Tag);
							break;
						}
					}
				}

				return output;
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, "SelectedPacsLocations()Encountered an error building selection list.", true);
				return new ArrayList();
			}
		}

		#region Change search location methods

		public void SetToSystemSearchLocation()
		{
			// Passing systemDefault false here means a failed lookup is only logged, so a fallback
			// from SetSearchLocation happens at most once.
			SetSearchLocation(0, false);
		}

		public void SetToEnterpriseSearchLocation()
		{
			// Falls back to the system location if no button carries aeRef -2.
			SetSearchLocation(-2, true);
		}

		public void SetSearchLocation(long aeRef, bool systemDefault)
		{
			// Only buttons already created by updateAvailableSearchLocations can be found.
			AdvancedSearchLocation anAdvancedSearchLocation = FindSearchLocationObject(aeRef);

			if (anAdvancedSearchLocation != null)
			{
				ArrayList stickSelections = new ArrayList();
				stickSelections.Add(anAdvancedSearchLocation);
				// A one-item sticky list checks the matching button and clears the rest before the
				// change is reported.
				updatePacsLocationList(stickSelections);
				ReportSelectionChange();
			}
			else if (systemDefault)
			{
				log.Error("SetSearchLocation(): Could not find '" + aeRef + "' aeref search location. " +
					"Defaulting to 'System' search location.");
				SetToSystemSearchLocation();
			}
			else
			{
				log.Error("SetSearchLocation(): Could not find '" + aeRef + "' aeref search location.");
			}
		}

		/// <summary>
		/// Returns the first button Tag that is an AdvancedSearchLocation with the given aeRef, or
		/// null if there is none.
		/// </summary>
		private AdvancedSearchLocation FindSearchLocationObject(long aeRef)
		{
			AdvancedSearchLocation anAdvancedSearchLocation = null;

			//loop to find the Search location object from aeref-results in output
			for (int i = 0; i < this.locationsPanelContents.Controls.Count; i++)
			{
				if (this.locationsPanelContents.Controls[i] is RadioButton)
				{
					RadioButton aRadioButton = this.locationsPanelContents.Controls[i] as RadioButton;
					if (aRadioButton.Tag is AdvancedSearchLocation)
					{
						AdvancedSearchLocation anAdvanceSearchLocation = aRadioButton.Tag as AdvancedSearchLocation;
						if (anAdvanceSearchLocation.AeRef == aeRef)
						{
							anAdvancedSearchLocation = anAdvanceSearchLocation;
							break;
						}
					}
				}
			}
			return anAdvancedSearchLocation;
		}

		#endregion // Change search location methods

        #region Current Search location aeRef property accessor

        public long CurrentLocationAeRef
        {
            get
            {
                // Stays 0 when no button is checked or the checked Tag is not an
                // AdvancedSearchLocation.
                long aeRef = 0;

                //loop to find the Search location object from aeref-results in output
                for (int i = 0; i < this.locationsPanelContents.Controls.Count; i++)
                {
                    if (this.locationsPanelContents.Controls[i] is RadioButton)
                    {
                        RadioButton aRadioButton = this.locationsPanelContents.Controls[i] as RadioButton;

                        if (aRadioButton.Checked && aRadioButton.Tag is AdvancedSearchLocation)
                        {
                            AdvancedSearchLocation anAdvanceSearchLocation = aRadioButton.Tag as AdvancedSearchLocation;
                            aeRef = anAdvanceSearchLocation.AeRef;
                            break;
                        }
                    }
                }

                return aeRef;
            }
        }

        #endregion // Current Search location aeRef property accessor

		#endregion // Methods

		#region Nested Classes

		/// <summary>
		/// Combo box item for one drive; the combo displays it through ToString.
		/// </summary>
		private class CDDropDownEntry
		{
			private string cdDriveLetter = "";
		
			public CDDropDownEntry(string cdDriveLetter)
			{
				this.cdDriveLetter = cdDriveLetter;
			}

			public string CDDriveLetter
			{
				get {return cdDriveLetter;}
			}

			public SearchLocationKey Key
			{
				get
				{
					// Built on each access from the "LOCAL_CD" type and the drive string as
					// returned by Directory.GetLogicalDrives.
					return new SearchLocationKey("LOCAL_CD", cdDriveLetter);
				}
			}

			public override string ToString()
			{
				// An empty drive string shows as a blank entry instead of going through the
				// localized format.
				if (CDDriveLetter.Length == 0)
				{
					return "";
				}
				else
				{
					return LR.GetString("LR_CD_DRIVE_ENTRY", cdDriveLetter);
				}
			}


		}
		#endregion

		#region Externals members

		/// <summary>
		/// Gets the type of the specified drive.
		/// </summary>
		/// <param name="nDrive">Drive Letter.</param>
		/// <returns>Value indicating the drive type.</returns>
		/// <remarks>
		/// The return value can be one of the following values:
		/// DRIVE_UNKNOWN 
		/// DRIVE_NO_ROOT_DIR
		/// DRIVE_REMOVABLE
		/// DRIVE_FIXED
		/// DRIVE_REMOTE
		/// DRIVE_CDROM
		/// DRIVE_RAMDISK
		/// </remarks>
		[DllImport("kernel32.dll", EntryPoint="GetDriveTypeA", SetLastError=true)] 
		private static extern int GetDriveType(string nDrive);
	
		#endregion // External Members

	}
}

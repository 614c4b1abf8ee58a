using ZenlaDex.Cache;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{
    public class PresetConfigDetailsController : BaseConfigController, IPresetConfigDetailsController, IHandleLocal<PresetListingFetchedEvent>
    {
		private const string CACHE_KEY_PRINTER_PRESETS = "PrinterPresets";

        private readonly IPresetConfigDetailsModel presetConfigDetailsModel;
        private readonly PresetConfigDetailsContainer presetConfigContainer;
        private string userProfileGUID;
        private long selectedPresetRef;
        private PresetDetailsEditMode editMode;
		private PrinterConfigInstalledData pciData;
		private PrinterConfigInstalledData pciOriginalData; // this is used to raise the dirty flag and save any updates
		///////////
		//  Simple methods. 

	    /// <summary>
	    /// Creates a new <see cref="PresetConfigDetailsController"/>.
	    /// </summary>
	    /// <param name="eventAggregator">The event aggregator.</param>
	    /// <param name="configDetailsModel">The data model for this controller.</param>
	    public PresetConfigDetailsController(IEventAggregator eventAggregator, IPresetConfigDetailsModel configDetailsModel)
            : base(eventAggregator, new IControllerUser[] { configDetailsModel })
		{
			presetConfigDetailsModel = configDetailsModel;
			presetConfigContainer = new PresetConfigDetailsContainer();
	    }

		///////////
		//  Property accessors. 
		static readonly ILog log = LogManager.GetLogger(typeof(PresetConfigDetailsController));
		public bool IsDirty { get; private set; }

	
		/// <summary >
		/// Check that we don't have missing details, then save all details to the presets dataset
		/// </summary>
		/// <returns >
		/// <c >true</c >
		/// 
		/// </returns >
		public override bool ValidateAndSave()
		{
			// With nothing loaded there is nothing to save, which counts as success.
			if (presetConfigDetailsModel == null || pciOriginalData == null)
			{
				return true;
			}

			if (! pciOriginalData.HasChanges())
			{
			    IsDirty = false;
			    return true;
			}

			try
			{
				// First the deletes, which we protect by removing from the dataset and changing individually  
				PrinterConfigInstalledData.PresetsDataTable deletedRows = (PrinterConfigInstalledData.PresetsDataTable)pciOriginalData.Presets.GetChanges(System.Data.DataRowState.Deleted);

                if (deletedRows != null)
				{
				    deletedRows.RejectChanges();
					// RejectChanges restores the deleted rows so their PresetRef values can be
					// read again; a deleted row throws on field access. Only refs of zero or more
					// go to the model, because negative refs are local additions that were never
					// stored.
					PrinterConfigInstalledData.PresetsRow[] rows = (PrinterConfigInstalledData.PresetsRow[])deletedRows.Select("PresetRef >= 0");
				    if (rows.Length > 0)
					{
						long[] presetRefs = new long[rows.Length];
						int index = 0;
						foreach (PrinterConfigInstalledData.PresetsRow row in rows)
						{
							presetRefs[index] = row.PresetRef;
							// Deleting again marks the row for removal in this detached copy only;
							// pciOriginalData is cleared later by AcceptChanges.
							row.Delete();
							index++;
						}

						// Remove these presets.
                        presetConfigDetailsModel.RemovePresets(presetRefs);
					}
				}

				// Now the adds and modifies, one pci data set at a time.
				PrinterConfigInstalledData changes = (PrinterConfigInstalledData)pciOriginalData.GetChanges(DataRowState.Added | DataRowState.Modified);
				if (changes != null)
				{
					presetConfigDetailsModel.UpdatePreset(changes);
				}

				// Accepting only after both model calls succeed means a throw in either call
				// leaves the pending changes in place for a later save.
				pciOriginalData.AcceptChanges();
				IsDirty = false;

			    string cacheKey = CACHE_KEY_PRINTER_PRESETS + this.userProfileGUID;
			    CacheManager cache = CacheManager.GetCacheManager();
			    // The cache entry is removed before the forced listing fetch, so the fetch refills
			    // it and the read below sees fresh data.
			    cache.Remove(cacheKey);
				this.presetConfigDetailsModel.GetPresetListing(userProfileGUID, true);

				// Get our newly updated pci data to show the user
				pciOriginalData = CopyOf((PrinterConfigInstalledData)cache.GetData(cacheKey));
				// The container gets its own copy, so edits in the view do not touch
				// pciOriginalData until a save event merges them.
				presetConfigContainer.LoadPresetListData(CopyOf(pciOriginalData), userProfileGUID);

			}
			catch (Exception e)
			{
				log.Error("ValidateAndSave: unable to validate and save - continuing without save", e);
				return false;
			}

			return true;
		}

	    /// <summary >
	    /// Sub-classes are responsible for registration of event handlers, creating controls as necessary and
	    /// introducing them to their parents.
	    /// Initialization begins at the children-most controller / controller user and propagates to parents, and
	    /// thereafter continues top-down so controllers and controller users are initialized once as many times
	    /// as it takes for all ancestors in the controller / controller user graph to be fully initialized.
	    /// </summary >
	    /// <returns >
	    /// <c >true</c >
	    /// if initialization succeeded; otherwise<c >false</c >
	    /// .
	    /// </returns >
	    public override bool Initialize()
		{
			// The model events are hooked before the container is set up, so they stay attached
			// even when its Initialize fails.
			presetConfigDetailsModel.getInstalledPrinterListWorkCompletedEvent += presetConfigDetailsModel_getInstalledPrinterListWorkCompletedEvent;
			presetConfigDetailsModel.removePresetWorkCompletedEvent +=                       presetConfigDetailsModel_removePresetWorkCompletedEvent;
			presetConfigDetailsModel.getInstalledPrinterWorkCompletedEvent +=              presetConfigDetailsModel_getInstalledPrinterWorkCompletedEvent;
			presetConfigDetailsModel.getSupportedPrinterWorkCompletedEvent +=              presetConfigDetailsModel_getSupportedPrinterWorkCompletedEvent;

			presetConfigContainer.Parent = ComponentContainer;
			if ( ! presetConfigContainer.Initialize())
			{
				log.Error("Initialize: initializing the preset config details container view failed");
				return false;
			}

			presetConfigContainer.listRemovePresetsEvent +=       presetConfigContainer_listRemovePresetsEvent;
			presetConfigContainer.listEditButtonEvent +=          presetConfigContainer_listEditButtonEvent;
			presetConfigContainer.listAddButtonEvent +=           presetConfigContainer_listAddButtonEvent;
			presetConfigContainer.listCopyButtonEvent +=          presetConfigContainer_listCopyButtonEvent;
			presetConfigContainer.refreshEvent +=                 presetConfigContainer_refreshEvent;
			presetConfigContainer.saveEditEvent +=               presetConfigContainer_saveEditEvent;
			presetConfigContainer.getPrinterDetailsWizardRequestEvent += presetConfigContainer_getPrinterDetailsWizardRequestEvent;
            presetConfigContainer.wizardCancelEditEvent           += presetConfigContainer_wizardCancelEditEvent;
			
			return true;
		}

		/// <summary>
		/// Slot called whenever the model determines that details about a new printer have been fetched
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="supportedPrinterData">The printer details.</param>
		private void presetConfigDetailsModel_getSupportedPrinterWorkCompletedEvent(object sender, PrinterConfigSupportedData supportedPrinterData)
		{
			// Supported-printer details only matter while editing or adding; in any other mode
			// they are dropped.
			switch(editMode)
			{
				case PresetDetailsEditMode.EDIT:
				    presetConfigContainer.UpdateSupportedPrinterData(supportedPrinterData);
				break;

				case PresetDetailsEditMode.ADD:
					presetConfigContainer.ContinueAddNewPreset(pciData, supportedPrinterData);
				break;
				default:
					// Ignore anything else.
				break;
			}
		}

	    /// <summary >
	    /// Show the child <see cref="PresetConfigDetailsContainer"/> view.
	    /// </summary >
        public override void ShowView()
		{
            if (presetConfigContainer != null)
            {
                presetConfigContainer.Show();
            }
		}

	    /// <summary >
	    /// Hide the child <see cref="PresetConfigDetailsContainer"/> view.
	    /// </summary >
        public override void HideView()
		{
            if (presetConfigContainer != null)
            {
                presetConfigContainer.Hide();
            }
		}

		// The name of the preset has changed, so change the label accordingly.
		private void UpdatePresetNameLabel(string presetName)
		{
			log.Debug("UpdatePresetNameLabel: updating preset name label to '" + presetName + "'");
            presetConfigContainer.UpdatePresetLabel(presetName);
		}

        public void LoadPresetList(string userProfileID)
	    {
		  if (presetConfigDetailsModel != null)
		  {
			userProfileGUID = userProfileID;
			editMode = PresetDetailsEditMode.DISPLAY;
			presetConfigDetailsModel.GetPresetListing(userProfileID, false);
		  }
	    }

	    public override void DiscardChanges()
	    {
	        // This throws if nothing has been loaded yet, because pciOriginalData is then null.
	        pciOriginalData.RejectChanges();
	        IsDirty = false;
            // Update the client cache too.
            UpdatePresetCache();
	    }

	    public override void RefreshViewContent()
	    {
	        // This will force the data to be re-fetched.
	        ForgetViewContent();
	        LoadPresetList(userProfileGUID);
	    }

	    private void ForgetViewContent()
	    {
	        if (pciOriginalData != null)
	        {
	            CacheManager cache = CacheManager.GetCacheManager();
	            cache.Remove(CACHE_KEY_PRINTER_PRESETS + userProfileGUID);

	            // Dispose the data to force sub-view to requery it. 
	            // We need to be careful with copies of the dataset too; these are effectively
	            // copies of the pciOriginalData and need re-do.
	            pciOriginalData.Dispose();
	            pciOriginalData = null;
	        }
	    }

        /// <summary>
        /// Updates the preset cache with the current state of the data.
        /// </summary>
        private void UpdatePresetCache()
	    {
            string cacheKey =  CACHE_KEY_PRINTER_PRESETS + userProfileGUID;
            CacheManager cache = CacheManager.GetCacheManager();
            cache.Remove(cacheKey);
            // A copy with changes accepted goes into the cache, so other pages see pending adds
            // and edits as current rows while deleted rows are left out. pciOriginalData keeps its
            // own change state for the save.
            PrinterConfigInstalledData copy = CopyOf(pciOriginalData);
            copy.AcceptChanges(); 
            cache.Add(cacheKey, copy);
	    }

        /// <summary>
        /// Slot called to add new presets.
        /// </summary>
        /// <param name="sender" >The sender.</param>
		/// <param name="userProfileID">The id of the associated user profile.</param>
        private void presetConfigContainer_listAddButtonEvent(object sender, string userProfileID)
		{
			if (presetConfigDetailsModel != null)
			{
				userProfileGUID = userProfileID;
				editMode = PresetDetailsEditMode.ADD;
				selectedPresetRef = 0;
				presetConfigDetailsModel.GetPresetListing(userProfileID, false);
			}
		}

		private void presetConfigContainer_listCopyButtonEvent(object sender, long presetRef, string userProfileID)
		{
			if (presetConfigDetailsModel != null)
			{
				editMode = PresetDetailsEditMode.COPY;
				selectedPresetRef = presetRef;
				// An empty profile id is stored as "system", but the listing is still fetched with
				// the id as given.
				userProfileGUID = userProfileID == "" ? "system" :userProfileID;
				presetConfigDetailsModel.GetPresetListing(userProfileID, false);
			}
		}

        /// <summary>
        /// Slot called when edit button is pressed and triggers a request for the installed printer info.
        /// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="printerAERef">The reference number (key) of the printer to be edited.</param>
		/// <param name="presetRef">The reference number of the preset to be edited.</param>
		private void presetConfigContainer_listEditButtonEvent(object sender, long printerAERef, long presetRef)
		{
			selectedPresetRef = presetRef;
			editMode = PresetDetailsEditMode.EDIT;
			if (presetConfigDetailsModel != null)
			{
				presetConfigDetailsModel.GetInstalledPrinter(printerAERef, presetRef, false);
			}
		}

		/// <summary>
		/// Slot called when the model receives a list of printer configuration data 
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="printerConfigInstalledData">The configuration data we need for the view.</param>
	    private void presetConfigDetailsModel_getInstalledPrinterListWorkCompletedEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
	    {
            // Pass this data to the view
			log.Debug("presetConfigDetailsModel_getInstalledPrinterListWorkCompletedEvent: Obtained Data, Loading presetConfigContainer.");
			presetConfigContainer.LoadPresetListData(printerConfigInstalledData, userProfileGUID);
			UpdatePresetNameLabel("");
	    }

		/// <summary>
		/// Slot called when the model has fetched the details of an installed printer.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="printerConfigDataSet">The installed and supported printer data.</param>
		private void presetConfigDetailsModel_getInstalledPrinterWorkCompletedEvent(object sender, PrinterConfigDataSets printerConfigDataSet)
		{
			// Fall back to the plain listing when no usable printer data came back.
			if (printerConfigDataSet.PrinterConfigInstalledEntity == null)
			{
				editMode = PresetDetailsEditMode.DISPLAY;
				HandleEvent(new PresetListingFetchedEvent(null));
			}
			else if (printerConfigDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData.InstalledPrinterConfig.Rows.Count == 0)
			{
				editMode = PresetDetailsEditMode.DISPLAY;
				HandleEvent(new PresetListingFetchedEvent(printerConfigDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData));
			}

			// When the entity is null, editMode has just been set to DISPLAY, so the switch below
			// never dereferences it.
			if (presetConfigContainer == null)
				return;

			switch (editMode)
			{
				// A new or copied preset: carry the preset being built over to the fetched printer data.
				case PresetDetailsEditMode.ADD:
				case PresetDetailsEditMode.COPY:
				{
					PrinterConfigInstalledData addData = printerConfigDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData;
					addData.Presets.Clear();
					// pciData is the dataset handed over by the wizard request; its first preset
					// row is carried onto the fetched printer data.
					addData.Presets.ImportRow(pciData.Presets.Rows[0]);
					pciData = addData;
					presetConfigContainer.ContinueAddNewPreset(pciData, printerConfigDataSet.PrinterConfigSupportedEntity.printerConfigSupportedData);
				}
				break;

				// Editing: show the fetched printer data with our own presets.
				case PresetDetailsEditMode.EDIT:
				{
					PrinterConfigInstalledData editData = printerConfigDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData;
					editData.Presets.Clear();
					// All presets come from pciOriginalData, so pending local changes are shown,
					// not the server's copy.
					foreach (PrinterConfigInstalledData.PresetsRow row in pciOriginalData.Presets)
					{
						editData.Presets.ImportRow(row);
					}
					presetConfigContainer.LoadPresetEditData(editData, selectedPresetRef);
					presetConfigContainer.UpdateSupportedPrinterData(printerConfigDataSet.PrinterConfigSupportedEntity.printerConfigSupportedData);
				}
				break;

				default:
					break;
			}
		}
		
		/// <summary>
		/// Slot called when the model receives a list of presets.
		/// </summary>
		/// <param name="e">The event holding the presets to be shown.</param>
		public void HandleEvent(PresetListingFetchedEvent e)
		{
			log.Debug("presetConfigDetailsModel_getPresetListingWorkCompletedHandler: Obtained Data, Loading presetConfigContainer.");

			// Handle the various types of editing of the data
			PrinterConfigInstalledData displayDataSet = e.PrinterConfigInstalledData ?? new PrinterConfigInstalledData();

			// Better correct for the possibility that we got passed a listing with no preset rows.  This should not happen.
			if (displayDataSet.InstalledPrinterConfig.Rows.Count == 0)
			{
			  editMode = PresetDetailsEditMode.DISPLAY;
			}

			// Update the 'original' presets for this user
			if (pciOriginalData == null)
				pciOriginalData = CopyOf(displayDataSet);

			switch(editMode)
			{
				//Display only
				case PresetDetailsEditMode.DISPLAY:
					presetConfigContainer.LoadPresetListData(displayDataSet, userProfileGUID);
				break;

				// Edit an existing preset.
				case PresetDetailsEditMode.EDIT:
					presetConfigContainer.LoadPresetEditData(displayDataSet, selectedPresetRef);
				break;

				// Add a new preset.
				case PresetDetailsEditMode.ADD:
					presetConfigContainer.LoadNewPresetAddData(displayDataSet, userProfileGUID);
				break;

				// Copy an existing preset.
				case PresetDetailsEditMode.COPY:
					presetConfigContainer.LoadCopyPresetData(displayDataSet, userProfileGUID, selectedPresetRef);
				break;

				default:
					break;
			}
		}

		private PrinterConfigInstalledData CopyOf(PrinterConfigInstalledData printerConfigInstalledData)
		{
			return (PrinterConfigInstalledData)printerConfigInstalledData.Copy();
		}

		/// <summary>
		/// Slot called when the user decides to remove presets.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="presetRefs">The reference numbers of the presets to be removed.</param>
		private void presetConfigContainer_listRemovePresetsEvent(object sender, long[] presetRefs)
		{
			// An empty selection still reloads the listing but leaves IsDirty unchanged.
			if (presetRefs.Length == 0)
			{
               presetConfigDetailsModel_removePresetWorkCompletedEvent(this, false);
			   return;
			}

			// Just delete the rows in the original data set - we'll save later.
			PrinterConfigInstalledData.PresetsRow[] preseList = (PrinterConfigInstalledData.PresetsRow[])pciOriginalData.Presets.Select("PresetRef in (" + string.Join(",", presetRefs) + ")");
			foreach (PrinterConfigInstalledData.PresetsRow row in preseList)
			{
				row.Delete();
			}
			
			// Update the client cache too.
            UpdatePresetCache();

            // Reload the data, and set the dirty flag.
			IsDirty = true;
            presetConfigDetailsModel_removePresetWorkCompletedEvent(this, true);
		}

		private void presetConfigDetailsModel_removePresetWorkCompletedEvent(object sender, bool removeSuccess)
		{
			log.Debug("presetConfigDetailsModel_removePresetWorkCompletedEvent: Obtained Data, Loading presetConfigContainer.");
			if (presetConfigDetailsModel != null)
			{
				presetConfigDetailsModel.GetPresetListing(userProfileGUID, false);
			}
		}

	    /// <summary>
	    /// A sub view has informed us that it will need fresh data; get it.
	    /// </summary>
	    /// <param name="sender">The sender.</param>
	    private void presetConfigContainer_refreshEvent(object sender)
	    {
	        // We are freshing the list of entries.
            UpdatePresetNameLabel("");
            LoadPresetList(userProfileGUID);
	    }

		private void presetConfigContainer_saveEditEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
		{
			switch (editMode)
			{
				case PresetDetailsEditMode.ADD:
				case PresetDetailsEditMode.COPY:
					// Clear any defaults so we can merge in the new settings.
					pciOriginalData.SelectedFormatsAndModalities.Rows.Clear();
					
					// Import the row as the new preset row.
					foreach (System.Data.DataRow row in printerConfigInstalledData.SelectedFormatsAndModalities.Rows)
					{
						pciOriginalData.SelectedFormatsAndModalities.ImportRow(row);
					}

					// Assign a preset ref and make this row look like it is new. Must do the AcceptChanges before setAdded
					// otherwise the row will get added by status 'Unchanged'
					printerConfigInstalledData.Presets[0].PresetRef = GetNewPresetId();
					foreach (System.Data.DataRow row in printerConfigInstalledData.Presets.Rows)
					{
						row.AcceptChanges();
						row.SetAdded();
					}
					pciOriginalData.Presets.Merge(printerConfigInstalledData.Tables["Presets"]);

                    break;
				case PresetDetailsEditMode.EDIT:
					UpdateEditedRow(printerConfigInstalledData);
					break;
			}
            // Update the cache - this ensures that the preset is available on the printer page
            UpdatePresetCache();

		    LoadPresetList(userProfileGUID);
		    // IsDirty is set after the reload request. A save or a discard clears it.
		    IsDirty = true;
		}

		/// <summary>
		/// This method updates the pciOriginalData to reflect the changes that we made during an 'edit' operation
		/// </summary>
		/// <param name="printerConfigInstalledData">Dataset received from config panel that indictates the changes made</param>
		private void UpdateEditedRow(PrinterConfigInstalledData printerConfigInstalledData)
		{
           
			// Find the row and update the cache.
			string filterString = "PresetRef = " + printerConfigInstalledData.Presets[0].PresetRef;

			// Find the row...
			PrinterConfigInstalledData.PresetsRow[] origPreset = (PrinterConfigInstalledData.PresetsRow[]) pciOriginalData.Presets.Select(filterString);
			if (origPreset.Length == 0)
			{
			    log.ErrorFormat("{0}Unable to find original row with PresetRef = {1}", "UpdateEditedRow: ", printerConfigInstalledData.Presets[0].PresetRef);
                return;
			}
			
			PrinterConfigInstalledData.PresetsRow presetToUpdate = origPreset[0];
			for (int i = 0; i < pciOriginalData.Presets.Columns.Count; i++)
			{
				// Columns are compared by hash code, so only fields that look changed are written
				// and untouched columns keep their Unchanged state. Two different values with the
				// same hash are treated as equal and are not copied.
				if (presetToUpdate[i].GetHashCode() != printerConfigInstalledData.Presets[0][i].GetHashCode())
				{
					presetToUpdate.SetField(i, printerConfigInstalledData.Presets[0].Field<object>(i));
				}
			}
		}

		private void presetConfigContainer_getPrinterDetailsWizardRequestEvent(object sender, long printerAeRef, PrinterConfigInstalledData printerConfigInstalledData)
		{
           	if (presetConfigDetailsModel != null)
			{
                pciData = printerConfigInstalledData;
				presetConfigDetailsModel.GetInstalledPrinter(printerAeRef, 0, false);
			}
		}

        private void presetConfigContainer_wizardCancelEditEvent(object sender)
	    {
            // Make sure that the cache is correct.
            UpdatePresetCache();
	    }

		/// <summary>
		/// Gets the new preset id for use when adding a preset
		/// </summary>
		/// <returns></returns>
		private long GetNewPresetId()
		{
			// Preset references for new entities grow down from -1, so get the lowest one.
			PrinterConfigInstalledData.PresetsRow[] presetResults = (PrinterConfigInstalledData.PresetsRow[])pciOriginalData.Presets.Select("PresetRef < 0", "PresetRef asc");
			if (presetResults.Length == 0)
				return -1L;

		    var presRow = presetResults[0];
		    var newPresetId = presRow.PresetRef - 1;
		    return newPresetId;
		}

	    public void PreparePresetListForNewEntity()
	    {
            // Make sure that any changes are saved away; the user will not have been prompted for save
            // if they are modifying the name of the entity.
            ValidateAndSave();

            // We need to clear the view content, because our 'next preset listing' must only
            // be for the new entity.
            ForgetViewContent();
	    }
    }
}

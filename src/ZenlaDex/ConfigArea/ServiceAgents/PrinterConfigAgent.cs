using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Windows;
using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Cache;
using ZenlaDex.Pacs.Data;
using LR = ZenlaDex.LanguageResources.LR;
using log4net;

using System.Data;


namespace ZenlaDex.ConfigArea.ServiceAgents
{
	/// <summary>
	/// ServiceAgent created for Printer Configuration Tasks
	/// </summary>
    public class PrinterConfigAgent : ZenlaDex.Framework.ServiceAgentBase
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterConfigAgent");
        public const String CACHE_KEY_PRINTER_PRESETS = "PrinterPresets";
        public const String CACHE_KEY_PRINTER_PREFERENCES = "PrinterPrefences";

        private readonly ServiceAgentExceptionFactory exceptionFactory;
        private readonly IPrinterService printerService;
        private String currentCacheKey;

        #region Public Events

        /// <summary>
		/// Event Handler called when the getListOfInstalledPrinters Web Service call has been completed
		/// </summary>
		public delegate void GetInstalledPrinterListWorkCompletedHandler(object sender, PrinterConfigInstalledData printerConfigInstalledData, PrinterConfigInstalledData printerConfigSystemInstalledData);
		public event GetInstalledPrinterListWorkCompletedHandler getInstalledPrinterListWorkCompleted;


        /// <summary>
		/// Event Handler called when the GetInstalledPrinterList Web Service call has been completed
		/// </summary>
        public delegate void GetPresetListingWorkCompletedHandler(object sender, PrinterConfigInstalledData printerConfigInstalledData);
		public event GetPresetListingWorkCompletedHandler getPresetListingWorkCompletedHandler;


		/// <summary>
		/// Event Handler called when the getListOfSupportedPrinters Web Service call has been completed
		/// </summary>
        public delegate void GetSupportedPrinterListWorkCompletedHandler(object sender, PrinterConfigSupportedData printerConfigSupportedData);
		public event GetSupportedPrinterListWorkCompletedHandler getSupportedPrinterListWorkCompleted;


		/// <summary>
		/// Event Handler called when the printTestPages Web Service call has been completed
		/// </summary>
        public delegate void PrintTestPagesWorkCompletedHandler(object sender, bool result);
		public event PrintTestPagesWorkCompletedHandler printTestPagesWorkCompletedHandler;


        /// <summary>
        /// Event Handler called when the GetPrinterByReference Web Service call has been completed
        /// </summary>
        public delegate void GetPrinterByRefWorkCompletedHandler(object sender, PrinterConfigDataSets printerConfigDataSet, bool copyMode);
		public event GetPrinterByRefWorkCompletedHandler getPrinterByRefWorkCompleted;


        /// <summary>
        /// Event Handler called when the GetPrinterTypeWorkCompleted Web Service call has been completed
        /// </summary>
        public delegate void GetPrinterByTypeWorkCompletedHandler(object sender, PrinterConfigSupportedData printerConfigSupportedData);
		public event GetPrinterByTypeWorkCompletedHandler getPrinterByTypeWorkCompleted;


		/// <summary>
		/// Event Handler called when the AddPrinter Web Service call has been completed
		/// </summary>
		public delegate void AddPrinterWorkCompletedHandler(object sender, bool result);
		public event AddPrinterWorkCompletedHandler addPrinterWorkCompleted;


		/// <summary>
		/// Event Handler called when the RemovePrinter Web Service call has been completed
		/// </summary>
        public delegate void RemovedPrinterWorkCompletedHandler(object sender, bool result, long[] failedPrinterRefs);
		public event RemovedPrinterWorkCompletedHandler removedPrinterWorkCompleted;


        /// <summary>
        /// Event Handler called when the RemovePresets Web Service call has been completed
        /// </summary>
        public delegate void RemovedPresetWorkCompletedHandler(object sender, bool result, long[] failedPresetRefs);
        public event RemovedPresetWorkCompletedHandler removedPresetWorkCompletedHandler;

		/// <summary>
		/// Event Handler called when the UpdatePrinter Web Service call has been completed
		/// </summary>
        public delegate void UpdatePrinterWorkCompletedHandler(object sender, bool result, long printerRef);
		public event UpdatePrinterWorkCompletedHandler updatePrinterWorkCompletedHandler;


		/// <summary>
		/// Event Handler called when the UpdatePrinterDefaults Web Service call has been completed
		/// </summary>
		public delegate void UpdatePrinterDefaultsWorkCompletedHandler(object sender, bool result);
		public event UpdatePrinterDefaultsWorkCompletedHandler updatePrinterDefaultsWorkCompletedHandler;

        /// <summary>
        /// Event Handler called when failed to connect
        /// </summary>
        public delegate void ConnectionFailedEvent(object sender, string message);
        public event ConnectionFailedEvent connectionFailedEvent;

        #endregion Public Events


        #region Private Event Handling function

        /// <summary>
        /// This function is used to record system/debug performance and determinte how long functions take to execute.
        /// It will emit information to the log in the format of:
        /// ClientConfigPerformance,PrinterConfigAgent,FUNCT_NAME,STATE,ITEM 
        /// </summary>
        /// <param name="fn">Function Name</param>
        /// <param name="state">State Name</param>
        /// <param name="item">Additional Info (typically the service agent name</param>
        private static void PerfLog(string fn, string state, string item)
        {
            // log out the important info, for searching purposes
            log.InfoFormat("{0},{1},{2},{3},{4}", "ClientConfigPerformance", "PrinterConfigAgent", fn, state, item);
        }

        /// <summary>
        /// Performs the GetInstalledPrinterList Web Service call
        /// </summary>
        public void GetInstalledPrinterList()
        {
            GetInstalledPrinterListHelper(null);
        }

        /// <summary>
        /// Performs the GetInstalledPrinterList Web Service call
        /// </summary>
        public void GetInstalledPrinterList(String userProfileID)
        {
            GetInstalledPrinterListHelper(userProfileID);
        }

        /// <summary>
        /// Helper to perform the installed printer list MW call
        /// </summary>
        /// <param name="userProfileID"></param>
        private void GetInstalledPrinterListHelper(String userProfileID)
        {
            #region setup vars
            PerfLog("GetInstalledPrinterListHelper: ", "BEGIN", String.Empty);
            CacheManager cacheManager;
            PrinterConfigInstalledData systemData;
            PrinterConfigInstalledData data;
            #endregion
            #region get installedPrinter data
            try
            {
                cacheManager = CacheManager.GetCacheManager();
                // Get the system profile
                systemData = cacheManager.GetData<PrinterConfigInstalledData>(CACHE_KEY_PRINTER_PREFERENCES + "SYSTEM", () => { return printerService.GetListOfInstalledPrintersById("SYSTEM"); });
                // A null, empty or "SYSTEM" profile reuses the system data instead of making a
                // second call. Any other ID gets its own cache entry, e.g. "abc" is cached under
                // "PrinterPrefencesabc".
                if (!String.IsNullOrEmpty(userProfileID) && !userProfileID.Equals("SYSTEM"))
                {
                    data = cacheManager.GetData<PrinterConfigInstalledData>(CACHE_KEY_PRINTER_PREFERENCES + userProfileID, () => { return printerService.GetListOfInstalledPrintersById(userProfileID); });            
                }
                else
                    data = systemData;
            }
            catch (Exception connectionException)
            {
                // Connection failures are logged and reported through connectionFailedEvent. With no
                // subscriber the exception is not rethrown, and the caller just
                // gets no completion event.
                log.Error("GetInstalledPrinterListHelper: Unable to Connect to App Server. Cannot load installed printer list.", connectionException);
                if (this.connectionFailedEvent != null)
                {
                    this.connectionFailedEvent(this, LR.GetString("LR_PRINTER_CONFIG_CONNECTION_ERROR_MESSAGE"));
                }
                PerfLog("GetInstalledPrinterListHelper: ", "END", connectionException.Message);
                return;
            }
            #endregion
            #region Fire invoke
            // The completion event is raised only when the installed table and its row collection
            // exist. Otherwise the method ends quietly with no event.
            if (data != null && (data.InstalledPrinterConfig != null && data.InstalledPrinterConfig.Rows != null))
                this.OnGetInstalledPrinterListWorkCompleted(data, systemData);

            PerfLog("GetInstalledPrinterListHelper: ", "END", String.Empty);
            #endregion
        }

        /// <summary>
        /// Performs the GetSupportedPrinterList Web Service call
        /// </summary>
        public void GetSupportedPrinterList()
        {
            PerfLog("GetSupportedPrinterList: ", "BEGIN", String.Empty);
            
            PrinterConfigSupportedData data;

            try
            {
                log.Debug("GetSupportedPrinterList: immediately before calling GetListOfPrinters web service method");
                data = printerService.GetListOfSupportedPrinters();
                log.Debug("GetSupportedPrinterList: immediately after calling GetListOfPrinters web service method");
            }
            catch (Exception connectionException)
            {
                if (this.connectionFailedEvent != null)
                {
                    log.Error("GetSupportedPrinterList: Unable to Connect to App Server : Exception: " + connectionException.Message);
                    this.connectionFailedEvent(this, LR.GetString("LR_PRINTER_CONFIG_CONNECTION_ERROR_MESSAGE"));
                }
                log.Error("GetSupportedPrinterList: call to GetListOfSupportedPrinters web service method failed");
                PerfLog("GetSupportedPrinterList: ", "END", connectionException.Message);
                return;
            }
         
            // An empty supported list raises no event at all, so listeners cannot tell an empty
            // result from a failed call.
            if (data != null && (data.AvailablePrinterData != null && data.AvailablePrinterData.Rows != null && data.AvailablePrinterData.Rows.Count > 0))
                this.OnGetSupportedPrinterListWorkCompleted(data);
            
            PerfLog("GetSupportedPrinterList: ", "END", String.Empty);
        }

        /// <summary>
        /// Performs the GetPrinterByReference Web Service call
        /// </summary>
        public void GetPrinterByRef(long printerAeRef, bool copyMode)
        {
            PerfLog("GetPrinterByRef: ", "BEGIN", String.Empty);

            try
            {
                this.PrinterConfigDataSets = printerService.GetPrinterDetailsByAERef(printerAeRef);
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR : " + ex.Message);
                log.Error("GetPrinterByRef: call to GetPrinterDetailsByAERef web service method failed");
                if (this.connectionFailedEvent != null)
                    this.connectionFailedEvent(this, LR.GetString("LR_PRINTER_CONFIG_CONNECTION_ERROR_MESSAGE"));
                PerfLog("GetPrinterByRef: ", "END", ex.Message);
                return;
            }
            if (this.PrinterConfigDataSets != null)
                this.OnGetPrinterByRefWorkCompleted(copyMode);

            PerfLog("GetPrinterByRef: ", "END", String.Empty);
        }

        /// <summary>
        /// Performs the GetPrinterDetailsByType Web Service call
        /// </summary>
        public void GetPrinterType(string printerType)
        {
            PerfLog("GetPrinterType: ", "BEGIN", String.Empty);
            
            PrinterConfigSupportedData data;
            
            try
            {
                data = printerService.GetPrinterDetailsByType(printerType);
                // This line dereferences the result, so a null result throws here. That exception
                // is then rethrown through the exception factory as a server error.
                Console.WriteLine(data.AvailablePrinterData.Rows.Count);
            }
            catch (Exception exc)
            {
                // call to the application server failed
                log.Error("GetPrinterType: : A call to GetPrinterDetailsByType on the application server failed. The Printer Type selected is '" + printerType + "'.");
                Console.WriteLine("Exception : " + exc.Message);
                PerfLog("GetPrinterType: ", "END", exc.Message);
                // Unlike the list methods, a failure here is thrown to the caller rather than
                // reported by event.
                throw this.exceptionFactory.Create(LR.GetString("LR_SERVER_ERROR"), exc,
                    "GetPrinterType: ", String.Format("{0}.GetPrinterDetailsByType()", printerService.Url), printerService.Url);
            }
                
            // Zero matching rows is treated as a server error, so callers get either the event or
            // an exception, never both.
            if (data.AvailablePrinterData != null && (data.AvailablePrinterData.Rows != null && data.AvailablePrinterData.Rows.Count > 0))
                this.OnGetPrinterByTypeWorkCompleted(data) ;
            else
            {
                Exception exc = new Exception();
                throw this.exceptionFactory.Create(LR.GetString("LR_SERVER_ERROR"), exc,
                    "GetPrinterType: ", String.Format("{0}.GetPrinterType()", printerService.Url), printerService.Url);
            }
            
            PerfLog("GetPrinterType: ", "END", String.Empty);
        }


        /// <summary>
        /// Performs the AddPrinter Web Service call
        /// </summary>
        public void AddPrinter(String printerXML)
        {
            PerfLog("AddPrinter: ", "BEGIN", String.Empty);

            // The flag is cleared before the call so that a thrown or false result never leaves an
            // earlier success in place for addPrinterWorkCompleted.
            this.PrinterAddResult = false;

            try
            {
                log.Debug("AddPrinter: immediately before calling CreatePrinter web service method");
                this.PrinterAddResult = printerService.CreatePrinter(printerXML);
                log.Debug("AddPrinter: immediately after calling CreatePrinter web service method");
            }
            catch (Exception ex)
            {
                log.Error("AddPrinter: Error creating Printer. Ex: " + ex.Message);
                PerfLog("AddPrinter: ", "END", ex.Message);
                // The original exception is rethrown unchanged. Neither the completion event nor
                // the cache invalidation runs.
                throw;
            }
            
            // A false reply from the server becomes an exception, so addPrinterWorkCompleted only
            // ever reports true.
            if (this.PrinterAddResult == false)
            {
                log.Error("AddPrinter: Error creating Printer. Application server returned: " + this.PrinterAddResult);
                PerfLog("AddPrinter: ", "END", String.Empty);
                Exception exc = new Exception();
                throw this.exceptionFactory.Create(LR.GetString("LR_SERVER_ERROR"), exc,
                    "AddPrinter: ", String.Format("{0}.CreatePrinter()", printerService.Url), printerService.Url);
            }
            
            // Raising the event also clears the system printer caches. This happens before
            // listeners run, so any reload they trigger fetches fresh data.
            OnAddPrinterWorkCompleted();
            
            PerfLog("AddPrinter: ", "END", String.Empty);
        }


        /// <summary>
        /// Performs the UpdatePrinter Web Service call
        /// </summary>
        public void UpdatePrinter(PrinterConfigInstalledData printerConfigInstalledData)
        {
            PerfLog("UpdatePrinter: ", "BEGIN", String.Empty);

            // The field is reset so that a failed call is never read as success.
            printerUpdateResult = false;

            try
            {
                log.Debug("UpdatePrinter: immediately before calling UpdatePrinter web service method");
                printerUpdateResult = printerService.UpdatePrinter(printerConfigInstalledData);
                log.Debug("UpdatePrinter: immediately after calling UpdatePrinter web service method");
            }
            catch (Exception ex)
            {
                log.Error("UpdatePrinter: call to CreatePrinter web service method failed " + ex.Message);
                PerfLog("UpdatePrinter: ", "END", ex.Message);
                // A failed call is rethrown. No event is raised and no cache is cleared.
                throw;
            }

            // Row 0 of InstalledPrinterConfig supplies the printer reference passed to listeners.
            // Data with no installed rows (a preset copied from a profile without any) passes -1.
            Int64 PrinterAeRef = printerConfigInstalledData.InstalledPrinterConfig.Rows.Count > 0 ? printerConfigInstalledData.InstalledPrinterConfig[0].AeRef : -1;

            // A false reply raises no event, and the cache clearing done inside the event does not
            // happen either.
            if (printerUpdateResult)
                this.OnUpdatePrinterWorkCompleted(printerUpdateResult, PrinterAeRef);

            // Caches for the user who owns the first preset row are cleared even when the update
            // returned false. With no preset rows, only the event path clears caches.
            if (printerConfigInstalledData.Presets.Rows.Count > 0)
            {
                // invalidate cache

                PrinterConfigInstalledData.PresetsRow presets = (PrinterConfigInstalledData.PresetsRow) printerConfigInstalledData.Presets.Rows[0];
                // A null or "SYSTEM" user ID is mapped to the system keys by invalidateAllCache.
                string guid = presets.UserID;

                invalidateAllCache(guid);

            }
            PerfLog("UpdatePrinter: ", "END", String.Empty);
        }



        /// <summary>
        /// Performs the DeletePrinter Web Service call for each printer
        /// </summary>
        public void RemovePrinters(long[] printerAERefs)
        {
            PerfLog("RemovePrinters: ", "BEGIN", String.Empty);

            Boolean result;
            
            long[] failedPrinterRefs;

            ArrayList failedToRemovePrinters = new ArrayList();
            
            // Each reference is deleted separately, so one failure does not stop the rest.
            foreach (long ar in printerAERefs)
            {
                try
                {
                    log.Debug("RemovePrinters: immediately before calling DeletePrinter web service method to delete printerAEREF : " + ar);
                    Boolean res = printerService.DeletePrinter(ar);
                    if (!res)
                        failedToRemovePrinters.Add(ar);

                    log.Debug("RemovePrinters: immediately after calling DeletePrinter web service method");
                }
                catch
                {
                    // A reference whose call threw is logged and added to the failed list.
                    log.Error("RemovePrinters: call to DeletePrinter web service method failed for printer: " + ar);
                    failedToRemovePrinters.Add(ar);
                }
            }

            if (failedToRemovePrinters.Count != 0)
            {
                failedPrinterRefs = new long[failedToRemovePrinters.Count];
                for (int i = 0; i < failedToRemovePrinters.Count; i ++)
                {
                    failedPrinterRefs[i] = (long)failedToRemovePrinters[i];
                }
                result = false;
            }
            else
            {
                // Success still passes a one-element array, which holds 0. Listeners should check
                // the result flag rather than the array length.
                failedPrinterRefs = new long[1];
                result = true;
            }

            OnRemovePrinterWorkCompleted(result, failedPrinterRefs);
            PerfLog("RemovePrinters: ", "END", String.Empty);
        }

        /// <summary>
        /// Performs the DeletePreset Web Service call for each preset
        /// </summary>
        public void RemovePresets(long[] presetRefs)
        {
            PerfLog("RemovePresets: ", "BEGIN", String.Empty);

            Boolean result;

            long[] failedPresetRefs;

            ArrayList failedToRemovePresets = new ArrayList();

            // Each preset is deleted separately, so one failure does not stop the rest. A call
            // that throws is logged and counted as failed.
            foreach (long ar in presetRefs)
            {
                try
                {
                    log.Debug("RemovePresets: immediately before calling DeletePreset web service method to delete printerAEREF : " + ar);
                    Boolean res = printerService.DeletePreset(ar);
                    if (!res)
                        failedToRemovePresets.Add(ar);

                    log.Debug("RemovePresets: immediately after calling DeletePreset web service method");
                }
                catch
                {
                    log.Error("RemovePresets: call to DeletePreset web service method failed for preset: " + ar);
                    failedToRemovePresets.Add(ar);
                }
            }

            if (failedToRemovePresets.Count != 0)
            {
                failedPresetRefs = new long[failedToRemovePresets.Count];
                for (int i = 0; i < failedToRemovePresets.Count; i++)
                {
                    failedPresetRefs[i] = (long)failedToRemovePresets[i];
                }
                result = false;
            }
            else
            {
                // On success the array has one element holding 0, the same as in RemovePrinters.
                failedPresetRefs = new long[1];
                result = true;
            }

            OnRemovePresetWorkCompleted(result, failedPresetRefs);
            PerfLog("RemovePresets: ", "END", String.Empty);
        }

        /// <summary>
        /// Performs the printTestPages Web Service call
        /// </summary>
        public void PrintTestPages(long printerAeRef, string filmSize)
        {
            
            PerfLog("PrintTestPages: ", "BEGIN", String.Empty);

            Boolean results;

            try
            {
                log.Debug("PrintTestPages: immediately before calling PrintTestPages web service method");
                results = printerService.PrintTestPages(printerAeRef, filmSize);
                log.Debug("PrintTestPages: immediately after calling PrintTestPages web service method");
            } 
            catch (Exception connectionException)
            {
                if (connectionFailedEvent != null)
                {
                    log.Error("PrintTestPages: Unable to Connect to App Server : Exception: " + connectionException.Message);
                    connectionFailedEvent(this, LR.GetString("LR_PRINTER_CONFIG_CONNECTION_ERROR_MESSAGE"));
                }
                else
                {
                    log.Error("PrintTestPages: call to PrintTestPages web service method failed, " + connectionException.Message);
                }
                
                results = false;
            }

        	OnPrintTestPagesWorkCompleted(results);

            PerfLog("PrintTestPages: ", "END", String.Empty);
        }


        /// <summary>
        /// Retrieves the preset listing, from the cache or the GetListOfPresets Web Service call
        /// </summary>
        public void GetPresetListing(String userProfileID, Boolean suppressCallBack)
        {
            PerfLog("GetPresetListing: ", "BEGIN", String.Empty);

            // The key is the prefix followed by the profile ID, e.g. "abc" gives
            // "PrinterPresetsabc". A null or empty ID gives the bare "PrinterPresets".
            String cacheKey = CACHE_KEY_PRINTER_PRESETS + userProfileID;

            // The delegate runs only when the cache has no entry for the key.
            Func<PrinterConfigInstalledData> getDataFunc = delegate
              {
                  return GetListOfPresets(cacheKey);
              };

            CacheManager cacheManager = CacheManager.GetCacheManager();
            PrinterConfigInstalledData printerConfigInstalledData = cacheManager.GetData<PrinterConfigInstalledData>(cacheKey, getDataFunc);
            // The key is remembered so that later remove and update completions can clear this
            // same entry.
            this.currentCacheKey = cacheKey;

            // An empty installed table, or suppressCallBack set to true, loads or refreshes the
            // cache without raising the event.
            if (printerConfigInstalledData.InstalledPrinterConfig.Rows.Count != 0 && suppressCallBack == false)
                this.OnGetPresetListingWorkCompleted(printerConfigInstalledData);

            PerfLog("GetPresetListing: ", "END", String.Empty);

        }

        private PrinterConfigInstalledData GetListOfPresets(String cacheKey)
        {
            // The prefix is stripped to recover the profile ID, e.g. "PrinterPresetsabc" gives
            // "abc". Replace removes every occurrence of the prefix, not just the leading one.
            String userProfileId = cacheKey.Replace(CACHE_KEY_PRINTER_PRESETS, "");
            return printerService.GetListOfPresets(userProfileId);

        }

        /// <summary>
        /// Copies the users printer Preferences
        /// </summary>
        /// <param name="srcProfileID"></param>
        /// <param name="destProfileID"></param>
        public void CopyUserPrinterSettingsAndPresets(String srcProfileID, String destProfileID)
        {
            PerfLog("CopyUserPrinterSettingsAndPresets: ", "BEGIN", String.Empty);
            // This read bypasses the cache so that the copy always starts from current server
            // data. Exceptions here are not caught.
            PrinterConfigInstalledData data = printerService.GetListOfInstalledPrintersById(srcProfileID);
            // UpdatePreferences
            
            if (data != null && data.PrinterDefaults.Rows.Count > 0)
            {
                // Only the first defaults row is used. Both references are cast to long and
                // written to the destination profile.
                PrinterConfigInstalledData.PrinterDefaultsRow printerDefaults = (PrinterConfigInstalledData.PrinterDefaultsRow)data.PrinterDefaults.Rows[0];
                printerService.UpdateUserDefaultPrinter(destProfileID, (long)printerDefaults.DefaultColourPrinterAERef, (long)printerDefaults.DefaultGreyScalePrinterAERef);
                data.AcceptChanges();
            }
            #region Presets
            // Presets to clone
            PrinterConfigInstalledData presets = printerService.GetListOfPresets(srcProfileID);
            if (presets != null)
            {
                // The profile ID is escaped before it goes into the Select filter expression. Only
                // presets owned by the source profile are copied.
                PrinterConfigInstalledData.PresetsRow[] presetsToDup = presets.Presets.Select("UserId ='" + DataSetHelper.EscapeString(srcProfileID) + "'") as PrinterConfigInstalledData.PresetsRow[];
                if (presetsToDup != null)
                {
                    foreach (PrinterConfigInstalledData.PresetsRow row in presetsToDup)
                    {
                        // Clone the datatset
                        PrinterConfigInstalledData destPresets = new PrinterConfigInstalledData();
                        // The clone starts from the source installed data because UpdatePrinter
                        // reads InstalledPrinterConfig row 0. Without any installed data, the
                        // clone starts empty.
                        if (data != null)
                        {
                            destPresets = (PrinterConfigInstalledData)data.Copy();
                        }
                        // Add the row
                       PrinterConfigInstalledData.PresetsRow newRow =  destPresets.Presets.NewPresetsRow();
                        // copy the source values
                       for (int i = 0; i < row.ItemArray.Length; i++)
                           if (!row.IsNull(i))
                               newRow[i] = row[i];
                       newRow.UserID = destProfileID;
                       // -1 marks the new row, so the loop below can delete every preset that came
                       // over with the copy.
                       newRow.PresetRef = -1;
                       // The loop deletes every other preset. AcceptChanges then drops the deleted
                       // rows, leaving the new preset at index 0.
                       destPresets.Presets.AddPresetsRow(newRow);
                        // the dataset is clone so we can set the presetref to be new and strip the other presets that 
                        // we added when we cloned the dataset initially
                        foreach (PrinterConfigInstalledData.PresetsRow drv in destPresets.Presets.Rows)
                            if (drv.PresetRef != -1)
                                drv.Delete();

                        // accept changes
                        destPresets.AcceptChanges();
                        // The new preset's reference is set to -1 again after AcceptChanges, for
                        // the update call that follows.
                        destPresets.Presets[0].PresetRef = -1;
                        // call for an update on the printers
                        this.UpdatePrinter(destPresets);
                    }
                }
            }
            #endregion
            PerfLog("CopyUserPrinterSettingsAndPresets: ", "END", String.Empty);
        }


        /// <summary>
        /// Updates the user's default printers and the printer details
        /// </summary>
        public void UpdatePrinterDetails(PrinterConfigInstalledData pciData, String ProfileId, long ColorAeRef,long MonoAeRef)
        {
            PerfLog("UpdatePrinterDetails: ", "BEGIN", String.Empty);
            Boolean res = false;

            try
            {
                // The default printers are updated first. If that call throws, the details are not
                // sent and the event reports false, and the caches below are still cleared.
                printerService.UpdateUserDefaultPrinter(ProfileId, ColorAeRef, MonoAeRef);
                
                
                // With no details supplied, the event still fires, reporting false.
                if (pciData != null)
		        {
                    res = printerService.UpdatePrinterDetails(pciData);
		        }
                // Trigger Delegate
                this.OnUpdatePrinterDefaultsWorkCompleted(res);


            }
            catch (Exception er)
            {
                String error = "UpdatePrinterDetails: Printer Service failed to Update User Default Printers: " + er.Message;
                log.Error(error);
                this.OnUpdatePrinterDefaultsWorkCompleted(false);
            } 
            #region Remove Cache Key For Printer Preferences
            // This cache clearing runs whether or not the updates succeeded.
            String cacheKey = CACHE_KEY_PRINTER_PREFERENCES + ProfileId;
            invalidateCache(cacheKey);

            // invalidate the system cached item
            if (ProfileId != "")
            {
                invalidateCache(CACHE_KEY_PRINTER_PREFERENCES + "SYSTEM");
            }
            #endregion
            PerfLog("UpdatePrinterDetails: ", "END", String.Empty);
        }

        #endregion Private Event Handling function


        /// <summary>
        /// The printer details returned by the latest GetPrinterByRef call.
        /// </summary>
        private PrinterConfigDataSets PrinterConfigDataSets
        {
            get;
            set;
        }


        /// <summary>
        /// Creates PrinterConfigAgent instances. Requires the printer service data source to execute the required queries.
        /// </summary>
        /// <param name="printerService">The printer service source of the printer configuration data.</param>
        public PrinterConfigAgent(IPrinterService printerService)
        {
            // A null service is rejected here because every operation depends on it.
            Guard.AgainstNull(printerService, "printerService");
            this.printerService = printerService;
            this.exceptionFactory = new ServiceAgentExceptionFactory();
        }

        /// <summary>
        /// The result of the latest AddPrinter call.
        /// </summary>
        private Boolean PrinterAddResult
        {
            get;
            set;
        }

        private Boolean printerUpdateResult;

        /// <summary>
        /// Systems that have not been written to use events can call this method to get the same behaviour as using the events.
        /// Intended to serve as a stop gap to migrate systems to an event driven approach.
        /// </summary>
        /// <remarks>
        /// This method also invalidates the printer caches since the prescribed configuration
        /// of the printer has been invalidated.
        /// </remarks>
        public void FakeOnAddPrinterWorkCompleted()
        {
            this.OnAddPrinterWorkCompleted();
        }

        /// <summary>
        /// Private method to invalidate all of the printer caches related to
        /// a specified user.
        /// </summary>
        /// <param name="userProfileGuid">
        /// This parameter is allowed to be either <code>String.Empty</code>,
        /// <code>null</code> or a String containing a profileGUID.
        /// Passing either a empty string or null will invalidate the printer
        /// caches for the system profile.
        /// </param>
        private static void invalidateAllCache(String userProfileGuid)
        {
            // A null ID, or "SYSTEM" in any letter case, selects the system keys. For "SYSTEM" the
            // entries removed are "PrinterPresets", "PrinterPrefences" and
            // "PrinterPrefencesSYSTEM".
            if (userProfileGuid == null || userProfileGuid.Equals("SYSTEM", StringComparison.OrdinalIgnoreCase))
            {
                userProfileGuid = String.Empty;
            }

            String cacheKey = CACHE_KEY_PRINTER_PRESETS + userProfileGuid;
            invalidateCache(cacheKey);

            // The system preferences entry is always cleared, because
            // GetInstalledPrinterListHelper returns it alongside every user's list.
            invalidateCache(CACHE_KEY_PRINTER_PREFERENCES + userProfileGuid);

            // invalidate the system cached item
            invalidateCache(CACHE_KEY_PRINTER_PREFERENCES + "SYSTEM");
            
            // invalidate the system cached item
            if (userProfileGuid != String.Empty)
            {
                // For a specific user the system preset list is cleared as well. For "abc" that
                // means "PrinterPresetsabc", "PrinterPrefencesabc", "PrinterPrefencesSYSTEM" and
                // "PrinterPresets".
                invalidateCache(CACHE_KEY_PRINTER_PRESETS);
            }
        }

        /// <summary>
        /// Private method to invalidate a single printer cache for a single
        /// user. Should only be used to invalidate caches in this context.
        /// </summary>
        /// <param name="cacheKeyIn">
        /// The cacheKey <code>String</code> of the cache
        /// that's to be invalidated.
        /// </param>
        private static void invalidateCache(String cacheKeyIn)
        {
            // A null key is ignored, for example currentCacheKey before GetPresetListing has ever
            // run.
            if (String.IsNullOrEmpty(cacheKeyIn))
            {
                return;
            }

            CacheManager cm;
            try
            {
                cm = CacheManager.GetCacheManager();
            }
            catch (Exception ex)
            {
                // Cache clearing is best effort. If no cache manager can be obtained, the skipped
                // clearing is only logged.
                log.Debug("invalidateCache: Unable to get the running instance of cache manager.", ex);
                return;
            }

            if (cm != null)
            {
                CacheItem cacheItem = cm.GetItem(cacheKeyIn);
                // Only entries holding a value are removed. A missing entry is not an error.
                if (cacheItem != null && cacheItem.Value != null)
                {
                    // remove the cached item
                    try
                    {
                        log.Debug("invalidateCache: removing cache key '" + cacheKeyIn + "'");
                        cm.Remove(cacheKeyIn);
                    }
                    catch (Exception ex)
                    {
                        log.Error("invalidateCache: unable to remove '" + cacheKeyIn + "' from the cache:\n" + ex.Message);
                        // A failed removal is logged and not rethrown, so callers carry on with
                        // the stale entry still in place.
                        return;
                    }
                    log.Debug("invalidateCache: removed cache key '" + cacheKeyIn + "' successfully");
                }
            }
        }

        /// <summary>
        /// Raises an event containing the printer configuration data from the installed printers data source.
        /// </summary>
        private void OnGetInstalledPrinterListWorkCompleted(PrinterConfigInstalledData printerConfigInstalledData, PrinterConfigInstalledData printerConfigSystemInstalledData)
        {
            if (this.getInstalledPrinterListWorkCompleted != null)
            {
                this.getInstalledPrinterListWorkCompleted(this, printerConfigInstalledData, printerConfigSystemInstalledData);
            }
        }

        private void OnGetPresetListingWorkCompleted(PrinterConfigInstalledData printerConfigInstalledData)
        {
            if (this.getPresetListingWorkCompletedHandler != null)
            {
                this.getPresetListingWorkCompletedHandler(this, printerConfigInstalledData);
            }
        }

 
        /// <summary>
        /// Raises an event containing the printer configuration data from the supported printers data source.
        /// </summary>
        private void OnGetSupportedPrinterListWorkCompleted(PrinterConfigSupportedData printerConfigSupportedData)
        {
            if (this.getSupportedPrinterListWorkCompleted != null)
            {
                this.getSupportedPrinterListWorkCompleted(this, printerConfigSupportedData);
            }
        }

        /// <summary>
        /// Raises an event containing the print test results from the query executed.
        /// </summary>
        private void OnPrintTestPagesWorkCompleted(bool results)
        {
            if (this.printTestPagesWorkCompletedHandler != null)
            {
                this.printTestPagesWorkCompletedHandler(this, results);
            }
        }

        /// <summary>
        /// Raises an event containing the printer configuration as identified by the printer reference supplied.
        /// </summary>
        private void OnGetPrinterByRefWorkCompleted(bool copyMode)
        {
            if (this.getPrinterByRefWorkCompleted != null)
            {
                this.getPrinterByRefWorkCompleted(this, this.PrinterConfigDataSets, copyMode);
            }
        }

        /// <summary>
        /// Raises an event containing the printer configuration matching the requested printer type
        /// </summary>
        private void OnGetPrinterByTypeWorkCompleted(PrinterConfigSupportedData printerConfigSupportedData)
        {
            if (this.getPrinterByTypeWorkCompleted != null)
            {
                this.getPrinterByTypeWorkCompleted(this, printerConfigSupportedData);
            }
        }

        /// <summary>
        /// Raises an event notifying a successful printer addition from the installed printer source.
        /// </summary>
        private void OnAddPrinterWorkCompleted()
        {
            // Adding a printer affects the system lists, so the system caches are cleared before
            // listeners are told.
            invalidateAllCache(null);

            if (this.addPrinterWorkCompleted != null)
            {
                this.addPrinterWorkCompleted(this, this.PrinterAddResult);
            }
        }

        /// <summary>
        /// Raises an event notifying a removal of a list of printers has completed to the data source
        /// </summary>
        private void OnRemovePrinterWorkCompleted(bool result, long[] failedPrinterRefs)
        {
            // This runs even when some deletions failed, because others may have succeeded.
            invalidateAllCache(null);

            if (this.removedPrinterWorkCompleted != null)
            {
                this.removedPrinterWorkCompleted(this, result, failedPrinterRefs);
            }
        }

        /// <summary>
        /// Raises an event notifying a removal of a list of presets has completed to the data source
        /// </summary>
        private void OnRemovePresetWorkCompleted(bool result, long[] failedPresetRefs)
        {
            // Both the bare preset key and the listing key last used here are cleared. The listing
            // key can belong to a different profile than the deleted presets.
            invalidateCache(CACHE_KEY_PRINTER_PRESETS);
            invalidateCache(this.currentCacheKey);
            if (this.removedPresetWorkCompletedHandler != null)
            {
                this.removedPresetWorkCompletedHandler(this, result, failedPresetRefs);
            }
        }

        /// <summary>
        /// Raises an event notifying an update to the printer configuration has completed in the data source
        /// </summary>
        private void OnUpdatePrinterWorkCompleted(bool result, long printerRef)
        {
            invalidateCache(CACHE_KEY_PRINTER_PRESETS);
            invalidateCache(this.currentCacheKey);

            // The system preset and preference entries are cleared too, because the updated
            // printer may appear in the system lists.
            invalidateAllCache(null);
         
            if (this.updatePrinterWorkCompletedHandler != null)
            {
                this.updatePrinterWorkCompletedHandler(this, result, printerRef);
            }
        }

        /// <summary>
        /// Raises an event notifying an update to the printer defaults has completed to the installed printer data source
        /// </summary>
        private void OnUpdatePrinterDefaultsWorkCompleted(bool result)
        {
            // Only the preset entries are cleared here. UpdatePrinterDetails clears the preference
            // entries after the event has been raised.
            invalidateCache(CACHE_KEY_PRINTER_PRESETS);
            invalidateCache(this.currentCacheKey);

            if (this.updatePrinterDefaultsWorkCompletedHandler != null)
            {
                this.updatePrinterDefaultsWorkCompletedHandler(this, result);
            }
        }


    }
}

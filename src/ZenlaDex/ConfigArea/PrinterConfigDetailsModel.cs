/*
 * Sits between callers and a PrinterConfigAgent: public methods forward requests to the agent, and
 * the agent's completion callbacks are raised again as this model's own events, some after the
 * data is reshaped. Initialize must run first, since it creates the agent and subscribes all nine
 * handlers. Until then, and after ShutDown sets the agent to null, each request method skips its
 * agent call. Two results are rebuilt before they are raised. A printer fetched in copy mode has
 * its reference keys reset by SetupDataSetForCopy. A supported printer type is turned into a
 * default installed-printer dataset, built inside the object that GetSupportedPrinter stored in
 * newPrinterInstalledData.
 */
namespace ZenlaDex.ConfigArea
{
    using ZenlaDex.ConfigArea.ServiceAgents;
    using ZenlaDex.Framework;
    using ZenlaDex.Framework.Services;
    using ZenlaDex.Pacs.Data;
    using log4net;
    using System;
    using System.ComponentModel;
    using System.Data;

    public class PrinterConfigDetailsModel
    {
        /// <summary>
        /// Created by Initialize and set to null by ShutDown. Every public request checks it for
        /// null, so a call made outside that window has no effect and raises no event.
        /// </summary>
        private PrinterConfigAgent printerConfigAgent;
        /// <summary>
        /// Reference to the caller's dataset handed to GetSupportedPrinter.
        /// printerConfigAgent_getPrinterByTypeWorkCompleted clears and refills its tables in place,
        /// so that caller sees the changes on its own object.
        /// </summary>
        private PrinterConfigInstalledData newPrinterInstalledData;
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterConfigDetailsModel");

        /// <summary>
        /// The public events below are raised only from inside this class, and each raise is
        /// guarded by a null check, so a result that arrives while an event has no subscriber is
        /// dropped.
        /// </summary>
        public event AddNewPrinterWorkCompletedEvent addNewPrinterWorkCompletedEvent;

        public event ConnectionFailedEvent connectionFailedEvent;

        public event GetInstalledPrinterListWorkCompletedEvent getInstalledPrinterListWorkCompletedEvent;

        public event GetInstalledPrinterWorkCompletedEvent getInstalledPrinterWorkCompletedEvent;

        public event GetPrinterForCopyWorkCompletedEvent getPrinterForCopyWorkCompletedEvent;

        public event GetSupportedPrinterListWorkCompletedEvent getSupportedPrinterListWorkCompletedEvent;

        public event GetSupportedPrinterTypeWorkCompletedEvent getSupportedPrinterTypeWorkCompletedEvent;

        public event PrintTestWorkCompletedEvent printTestWorkCompletedEvent;

        public event RemoveInstalledPrinterWorkCompletedEvent removeInstalledPrinterWorkCompletedEvent;

        public event UpdatePrinterWorkCompletedEvent updatePrinterWorkCompletedEvent;

        public void AddNewPrinter(string printerXML)
        {
            if (this.printerConfigAgent != null)
            {
                ThrowableCallWrapper wrapper = new ThrowableCallWrapper();
                // The agent's AddPrinter is invoked through the wrapper with printerXML as its
                // single argument. On any result other than Success this method does not throw,
                // unlike GetSupportedPrinter; it calls the agent's FakeOnAddPrinterWorkCompleted
                // instead.
                if (wrapper.WrapCall(new DelegateAddPrinter(this.printerConfigAgent.AddPrinter), new object[] { printerXML }) != ThrowableCallWrapperResult.Success)
                {
                    this.printerConfigAgent.FakeOnAddPrinterWorkCompleted();
                }
            }
        }

        private void configAgent_addNewPrinterResult(object sender, bool addResult)
        {
            if (this.addNewPrinterWorkCompletedEvent != null)
            {
                this.addNewPrinterWorkCompletedEvent(sender, addResult);
            }
        }

        private void configAgent_connectionFailedEvent(object sender, string message)
        {
            if (this.connectionFailedEvent != null)
            {
                this.connectionFailedEvent(sender, message);
            }
        }

        /// <summary>
        /// failedRefs from the agent is not forwarded; subscribers learn only the overall boolean.
        /// </summary>
        private void configAgent_removedPrintersResult(object sender, bool removeResult, long[] failedRefs)
        {
            if (this.removeInstalledPrinterWorkCompletedEvent != null)
            {
                this.removeInstalledPrinterWorkCompletedEvent(sender, removeResult);
            }
        }

        /// <summary>
        /// Prepares a fetched printer for copying by editing the dataset in place. Every ref column
        /// in the installed tables is set to -1, the same value
        /// printerConfigAgent_getPrinterByTypeWorkCompleted gives to fresh rows. The name and alias
        /// are blanked, and the result is raised through getPrinterForCopyWorkCompletedEvent
        /// together with the source alias.
        /// </summary>
        private void SetupDataSetForCopy(PrinterConfigDataSets printerConfigDataSets)
        {
            // Keeps the alias before it is blanked. With several printer rows the last row's alias
            // wins, and with no rows the empty string is passed on.
            string alias = "";
            foreach (PrinterConfigInstalledData.InstalledPrinterConfigRow installedPrinter in printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.InstalledPrinterConfig.Rows)
            {
                installedPrinter.AeRef = -1L;
                installedPrinter.Name = "";
                alias = installedPrinter.Alias;
                installedPrinter.Alias = "";
            }
            // AcceptsColour rows carry only AeRef. The remaining tables also reset their own row
            // ref, so no copied row keeps a reference value of the source printer.
            foreach (PrinterConfigInstalledData.AcceptsColourRow acceptsColour in printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.AcceptsColour.Rows)
            {
                acceptsColour.AeRef = -1L;
            }
            foreach (PrinterConfigInstalledData.InstalledLogosRow installedLogo in printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.InstalledLogos.Rows)
            {
                installedLogo.AeRef = -1L;
                installedLogo.LogoRef = -1L;
            }
            foreach (PrinterConfigInstalledData.InstalledWYSIWYGFilmBordersRow wYSIWYGFilmBorders in printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.InstalledWYSIWYGFilmBorders.Rows)
            {
                wYSIWYGFilmBorders.AeRef = -1L;
                wYSIWYGFilmBorders.BorderRef = -1L;
            }
            foreach (PrinterConfigInstalledData.SelectedFilmDestinationsRow selectedFilmDest in printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.SelectedFilmDestinations.Rows)
            {
                selectedFilmDest.AeRef = -1L;
                selectedFilmDest.FilmDestRef = -1L;
            }
            foreach (PrinterConfigInstalledData.SelectedFilmSizeRow selectedFilmSize in printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.SelectedFilmSize.Rows)
            {
                selectedFilmSize.AeRef = -1L;
                selectedFilmSize.FilmSizeRef = -1L;
            }
            foreach (PrinterConfigInstalledData.SelectedFormatsAndModalitiesRow formatsAndModalities in printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.SelectedFormatsAndModalities.Rows)
            {
                formatsAndModalities.AeRef = -1L;
                formatsAndModalities.SelectedRef = -1L;
            }
            foreach (PrinterConfigInstalledData.SelectedMagnificationsRow selectedMagnification in printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.SelectedMagnifications.Rows)
            {
                selectedMagnification.AeRef = -1L;
                selectedMagnification.SmoothingRef = -1L;
            }
            foreach (PrinterConfigInstalledData.SelectedTasteLutsRow selectedTasteLut in printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.SelectedTasteLuts.Rows)
            {
                selectedTasteLut.AeRef = -1L;
                selectedTasteLut.TLRef = -1L;
            }
            // AcceptChanges commits these edits, so each row reads as Unchanged with the -1 values
            // as both its current and original versions. Without it, receivers would see every row
            // as Modified.
            printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.AcceptChanges();
            if (this.getPrinterForCopyWorkCompletedEvent != null)
            {
                this.getPrinterForCopyWorkCompletedEvent(this, printerConfigDataSets, alias);
            }
        }

        /// <summary>
        /// copyMode decides which event the result arrives on; see
        /// printerConfigAgent_getPrinterByRefWorkCompleted.
        /// </summary>
        public void GetInstalledPrinter(long printerAERef, bool copyMode)
        {
            if (this.printerConfigAgent != null)
            {
                this.printerConfigAgent.GetPrinterByRef(printerAERef, copyMode);
            }
        }

        public void GetInstalledPrinterList()
        {
            if (this.printerConfigAgent != null)
            {
                this.printerConfigAgent.GetInstalledPrinterList();
            }
        }

        /// <summary>
        /// The second dataset, printerConfigSystemInstalledData, is not forwarded; subscribers
        /// receive only the first.
        /// </summary>
        private void printerConfigAgent_getInstalledPrinterListWorkCompleted(object sender, PrinterConfigInstalledData printerConfigInstalledData, PrinterConfigInstalledData printerConfigSystemInstalledData)
        {
            if (this.getInstalledPrinterListWorkCompletedEvent != null)
            {
                this.getInstalledPrinterListWorkCompletedEvent(sender, printerConfigInstalledData);
            }
        }

        private void printerConfigAgent_getPrinterByRefWorkCompleted(object sender, PrinterConfigDataSets printerConfigDataSet, bool copyMode)
        {
            // Both branches sit inside this check. A copy-mode result therefore reaches
            // getPrinterForCopyWorkCompletedEvent only when getInstalledPrinterWorkCompletedEvent
            // also has a subscriber.
            if (this.getInstalledPrinterWorkCompletedEvent != null)
            {
                // copyMode comes from the agent callback; GetInstalledPrinter passes a flag of the
                // same name to GetPrinterByRef. True sends the data through SetupDataSetForCopy
                // instead of raising getInstalledPrinterWorkCompletedEvent.
                if (copyMode)
                {
                    this.SetupDataSetForCopy(printerConfigDataSet);
                }
                else
                {
                    log.Debug("printerConfigAgent_getPrinterByRefWorkCompleted: details obtained event raised.");
                    this.getInstalledPrinterWorkCompletedEvent(sender, printerConfigDataSet);
                }
            }
        }

        /// <summary>
        /// Builds the default installed configuration for a chosen printer type. The supported data
        /// from the agent is wrapped in a new PrinterConfigDataSets, and the tables of
        /// newPrinterInstalledData are emptied and refilled from it. GetSupportedPrinter must have
        /// set newPrinterInstalledData to a dataset first; if it is null, the first access to it
        /// throws NullReferenceException.
        /// </summary>
        private void printerConfigAgent_getPrinterByTypeWorkCompleted(object sender, PrinterConfigSupportedData printerConfigSupportedData)
        {
            PrinterConfigDataSets printerConfigDataSets = new PrinterConfigDataSets();
            printerConfigDataSets.PrinterConfigSupportedEntity = new PrinterConfigSupportedEntity();
            printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData = printerConfigSupportedData;
            // One DataRow variable is reused for every table below, so columns are set by name. A
            // misspelt column name fails only at run time, with an ArgumentException from the
            // indexer.
            DataRow newInstalledSimplificationRow = this.newPrinterInstalledData.InstalledSimplificationData.NewInstalledSimplificationDataRow();
            // Only the first AvailablePrinterData row is read; an empty table makes this indexer
            // throw.
            PrinterConfigSupportedData.AvailablePrinterDataRow availablePrinterData = printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData.AvailablePrinterData[0];
            // Only an exact, case-sensitive "T" becomes true. For example, Simplification "T" sets
            // ApplySimplification true, while "F" or "t" sets it false. The four flags after these
            // three are fixed defaults and do not come from the printer type.
            newInstalledSimplificationRow["ApplySimplification"] = availablePrinterData.Simplification == "T";
            newInstalledSimplificationRow["IsEightBit"] = availablePrinterData.EightBit == "T";
            newInstalledSimplificationRow["BurnDemographics"] = availablePrinterData.BurnDemographics == "T";
            newInstalledSimplificationRow["IsMonoChrome"] = true;
            newInstalledSimplificationRow["AutoRotateCT"] = false;
            newInstalledSimplificationRow["ForceRGBToPixelInterleave"] = false;
            newInstalledSimplificationRow["ConvertToVideo"] = false;
            // Existing rows are removed before the new one is added. The table therefore ends with
            // exactly this single simplification row, even when the same dataset is reused for a
            // second printer type.
            if (this.newPrinterInstalledData.InstalledSimplificationData.Rows.Count >= 1)
            {
                this.newPrinterInstalledData.InstalledSimplificationData.Rows.Clear();
            }
            this.newPrinterInstalledData.InstalledSimplificationData.Rows.Add(newInstalledSimplificationRow);
            if (this.newPrinterInstalledData.SelectedMagnifications.Rows.Count >= 1)
            {
                this.newPrinterInstalledData.SelectedMagnifications.Rows.Clear();
            }
            // Adds one row for each supported magnification, copying its magnification and
            // smoothing types and its default, minimum and maximum values, with both refs set to
            // -1.
            foreach (PrinterConfigSupportedData.SupportedMagnificationsRow supportedMagnification in printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData.SupportedMagnifications.Rows)
            {
                newInstalledSimplificationRow = this.newPrinterInstalledData.SelectedMagnifications.NewSelectedMagnificationsRow();
                newInstalledSimplificationRow["SmoothingRef"] = -1;
                newInstalledSimplificationRow["AeRef"] = -1;
                newInstalledSimplificationRow["MagnificationType"] = supportedMagnification.Magnification_DB;
                newInstalledSimplificationRow["SmoothingType"] = supportedMagnification.Smoothing_DB;
                newInstalledSimplificationRow["DefaultValue"] = supportedMagnification.DefaultValue;
                newInstalledSimplificationRow["MinValue"] = supportedMagnification.Min;
                newInstalledSimplificationRow["MaxValue"] = supportedMagnification.Max;
                // Selected holds the "T"/"F" text form of the choice and SelectedB the boolean
                // form. The two are always written together so they agree.
                newInstalledSimplificationRow["Selected"] = "F";
                newInstalledSimplificationRow["SelectedB"] = false;
                this.newPrinterInstalledData.SelectedMagnifications.Rows.Add(newInstalledSimplificationRow);
            }
            if (this.newPrinterInstalledData.SelectedFilmDestinations.Rows.Count >= 1)
            {
                this.newPrinterInstalledData.SelectedFilmDestinations.Rows.Clear();
            }
            foreach (PrinterConfigSupportedData.SupportedFilmDestinationsRow supportedFilmDest in printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData.SupportedFilmDestinations.Rows)
            {
                newInstalledSimplificationRow = this.newPrinterInstalledData.SelectedFilmDestinations.NewSelectedFilmDestinationsRow();
                newInstalledSimplificationRow["FilmDestRef"] = -1;
                newInstalledSimplificationRow["AeRef"] = -1;
                newInstalledSimplificationRow["Destination_DB"] = supportedFilmDest.Destination_DB;
                newInstalledSimplificationRow["Destination_GUI"] = supportedFilmDest.Destination_GUI;
                newInstalledSimplificationRow["Selected"] = "F";
                newInstalledSimplificationRow["SelectedB"] = false;
                this.newPrinterInstalledData.SelectedFilmDestinations.Rows.Add(newInstalledSimplificationRow);
            }
            if (this.newPrinterInstalledData.SelectedTasteLuts.Rows.Count >= 1)
            {
                this.newPrinterInstalledData.SelectedTasteLuts.Rows.Clear();
            }
            foreach (PrinterConfigSupportedData.SupportedTasteLutsRow supportedTasteLut in printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData.SupportedTasteLuts.Rows)
            {
                newInstalledSimplificationRow = this.newPrinterInstalledData.SelectedTasteLuts.NewSelectedTasteLutsRow();
                newInstalledSimplificationRow["TLRef"] = -1;
                newInstalledSimplificationRow["AeRef"] = -1;
                newInstalledSimplificationRow["TasteLutID"] = supportedTasteLut.TasteLutID_DB;
                // Taste LUTs are the one list here that can start preselected. A supported LUT
                // with SelectedByDefault "T" gets Selected "T" and SelectedB true, while
                // magnification, destination and film size rows all start unselected.
                if (supportedTasteLut.SelectedByDefault == "T")
                {
                    newInstalledSimplificationRow["Selected"] = "T";
                    newInstalledSimplificationRow["SelectedB"] = true;
                }
                else
                {
                    newInstalledSimplificationRow["Selected"] = "F";
                    newInstalledSimplificationRow["SelectedB"] = false;
                }
                this.newPrinterInstalledData.SelectedTasteLuts.Rows.Add(newInstalledSimplificationRow);
            }
            if (this.newPrinterInstalledData.SelectedFilmSize.Rows.Count >= 1)
            {
                this.newPrinterInstalledData.SelectedFilmSize.Rows.Clear();
            }
            foreach (PrinterConfigSupportedData.SupportedMediumAndFilmSizeRow supportedMediumFilmSize in printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData.SupportedMediumAndFilmSize.Rows)
            {
                newInstalledSimplificationRow = this.newPrinterInstalledData.SelectedFilmSize.NewSelectedFilmSizeRow();
                newInstalledSimplificationRow["FilmSizeRef"] = -1;
                newInstalledSimplificationRow["AeRef"] = -1;
                newInstalledSimplificationRow["Medium_DB"] = supportedMediumFilmSize.Medium_DB;
                newInstalledSimplificationRow["Medium_GUI"] = supportedMediumFilmSize.Medium_GUI;
                newInstalledSimplificationRow["FilmSize_DB"] = supportedMediumFilmSize.FilmSize_DB;
                newInstalledSimplificationRow["FilmSize_GUI"] = supportedMediumFilmSize.FilmSize_GUI;
                newInstalledSimplificationRow["Selected"] = "F";
                newInstalledSimplificationRow["SelectedB"] = false;
                this.newPrinterInstalledData.SelectedFilmSize.Rows.Add(newInstalledSimplificationRow);
            }
            // Formats and modalities, WYSIWYG film borders and logos are only emptied, not
            // refilled, so a new printer starts with none of them.
            if (this.newPrinterInstalledData.SelectedFormatsAndModalities.Rows.Count >= 1)
            {
                this.newPrinterInstalledData.SelectedFormatsAndModalities.Rows.Clear();
            }
            if (this.newPrinterInstalledData.InstalledWYSIWYGFilmBorders.Rows.Count >= 1)
            {
                this.newPrinterInstalledData.InstalledWYSIWYGFilmBorders.Rows.Clear();
            }
            if (this.newPrinterInstalledData.InstalledLogos.Rows.Count >= 1)
            {
                this.newPrinterInstalledData.InstalledLogos.Rows.Clear();
            }
            // Committing here makes the rebuilt tables read as Unchanged; the rows added above
            // would otherwise stay in the Added state.
            this.newPrinterInstalledData.AcceptChanges();
            printerConfigDataSets.PrinterConfigInstalledEntity = new PrinterConfigInstalledEntity();
            printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData = new PrinterConfigInstalledData();
            printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData = this.newPrinterInstalledData;
            if (this.getSupportedPrinterTypeWorkCompletedEvent != null)
            {
                this.getSupportedPrinterTypeWorkCompletedEvent(sender, printerConfigDataSets);
            }
        }

        private void printerConfigAgent_getSupportedPrinterListWorkCompleted(object sender, PrinterConfigSupportedData printerConfigSupportedData)
        {
            if (this.getSupportedPrinterListWorkCompletedEvent != null)
            {
                this.getSupportedPrinterListWorkCompletedEvent(sender, printerConfigSupportedData);
            }
        }

        private void printerConfigAgent_printTestPagesWorkCompletedHandler(object sender, bool result)
        {
            if (this.printTestWorkCompletedEvent != null)
            {
                this.printTestWorkCompletedEvent(sender, result);
            }
        }

        private void printerConfigAgent_updatePrinterWorkCompletedHandler(object sender, bool result, long printerRef)
        {
            if (this.updatePrinterWorkCompletedEvent != null)
            {
                this.updatePrinterWorkCompletedEvent(sender, result, printerRef);
            }
        }

        /// <summary>
        /// The caller's dataset is stored by reference before the request is made, because the
        /// completion handler fills it. If the agent is null, the reference is still stored but no
        /// request is sent. A non-Success wrapped call throws WizardStopException to the caller
        /// instead of raising any event.
        /// </summary>
        public void GetSupportedPrinter(string printerType, PrinterConfigInstalledData newPrinterInstalledConfigData)
        {
            this.newPrinterInstalledData = new PrinterConfigInstalledData();
            this.newPrinterInstalledData = newPrinterInstalledConfigData;
            if (this.printerConfigAgent != null)
            {
                ThrowableCallWrapper wrapper = new ThrowableCallWrapper();
                if (wrapper.WrapCall(new DelegateGetPrinterType(this.printerConfigAgent.GetPrinterType), new object[] { printerType }) != ThrowableCallWrapperResult.Success)
                {
                    throw new WizardStopException();
                }
            }
        }

        public void GetSupportedPrinterList()
        {
            if (this.printerConfigAgent != null)
            {
                this.printerConfigAgent.GetSupportedPrinterList();
            }
        }

        /// <summary>
        /// Creates a fresh agent over a new PrinterService and subscribes each handler of this
        /// class to the matching agent event. It must run before any request, and UpdatePrinter
        /// also calls it right after ShutDown to rebuild the agent.
        /// </summary>
        public void Initialize()
        {
            this.printerConfigAgent = new PrinterConfigAgent(new PrinterService());
            this.printerConfigAgent.getInstalledPrinterListWorkCompleted += new PrinterConfigAgent.GetInstalledPrinterListWorkCompletedHandler(this.printerConfigAgent_getInstalledPrinterListWorkCompleted);
            this.printerConfigAgent.getSupportedPrinterListWorkCompleted += new PrinterConfigAgent.GetSupportedPrinterListWorkCompletedHandler(this.printerConfigAgent_getSupportedPrinterListWorkCompleted);
            this.printerConfigAgent.removedPrinterWorkCompleted += new PrinterConfigAgent.RemovedPrinterWorkCompletedHandler(this.configAgent_removedPrintersResult);
            this.printerConfigAgent.getPrinterByRefWorkCompleted += new PrinterConfigAgent.GetPrinterByRefWorkCompletedHandler(this.printerConfigAgent_getPrinterByRefWorkCompleted);
            this.printerConfigAgent.addPrinterWorkCompleted += new PrinterConfigAgent.AddPrinterWorkCompletedHandler(this.configAgent_addNewPrinterResult);
            this.printerConfigAgent.updatePrinterWorkCompletedHandler += new PrinterConfigAgent.UpdatePrinterWorkCompletedHandler(this.printerConfigAgent_updatePrinterWorkCompletedHandler);
            this.printerConfigAgent.connectionFailedEvent += new PrinterConfigAgent.ConnectionFailedEvent(this.configAgent_connectionFailedEvent);
            this.printerConfigAgent.getPrinterByTypeWorkCompleted += new PrinterConfigAgent.GetPrinterByTypeWorkCompletedHandler(this.printerConfigAgent_getPrinterByTypeWorkCompleted);
            this.printerConfigAgent.printTestPagesWorkCompletedHandler += new PrinterConfigAgent.PrintTestPagesWorkCompletedHandler(this.printerConfigAgent_printTestPagesWorkCompletedHandler);
        }

        public void PrintTestPages(long printerAeRef, string filmSize)
        {
            if (this.printerConfigAgent != null)
            {
                this.printerConfigAgent.PrintTestPages(printerAeRef, filmSize);
            }
        }

        /// <summary>
        /// Unsubscribing with newly built delegates works because delegate equality compares target
        /// and method, so each -= removes the handler Initialize added. Any exception goes to
        /// ConfigAreaHelper.HandleShutDownException. If one is thrown before the field is nulled,
        /// the field keeps its old agent.
        /// </summary>
        public void ShutDown()
        {
            try
            {
                if (this.printerConfigAgent != null)
                {
                    this.printerConfigAgent.getInstalledPrinterListWorkCompleted -= new PrinterConfigAgent.GetInstalledPrinterListWorkCompletedHandler(this.printerConfigAgent_getInstalledPrinterListWorkCompleted);
                    this.printerConfigAgent.getSupportedPrinterListWorkCompleted -= new PrinterConfigAgent.GetSupportedPrinterListWorkCompletedHandler(this.printerConfigAgent_getSupportedPrinterListWorkCompleted);
                    this.printerConfigAgent.removedPrinterWorkCompleted -= new PrinterConfigAgent.RemovedPrinterWorkCompletedHandler(this.configAgent_removedPrintersResult);
                    this.printerConfigAgent.getPrinterByRefWorkCompleted -= new PrinterConfigAgent.GetPrinterByRefWorkCompletedHandler(this.printerConfigAgent_getPrinterByRefWorkCompleted);
                    this.printerConfigAgent.addPrinterWorkCompleted -= new PrinterConfigAgent.AddPrinterWorkCompletedHandler(this.configAgent_addNewPrinterResult);
                    this.printerConfigAgent.updatePrinterWorkCompletedHandler -= new PrinterConfigAgent.UpdatePrinterWorkCompletedHandler(this.printerConfigAgent_updatePrinterWorkCompletedHandler);
                    this.printerConfigAgent.connectionFailedEvent -= new PrinterConfigAgent.ConnectionFailedEvent(this.configAgent_connectionFailedEvent);
                    this.printerConfigAgent.getPrinterByTypeWorkCompleted -= new PrinterConfigAgent.GetPrinterByTypeWorkCompletedHandler(this.printerConfigAgent_getPrinterByTypeWorkCompleted);
                    this.printerConfigAgent.printTestPagesWorkCompletedHandler -= new PrinterConfigAgent.PrintTestPagesWorkCompletedHandler(this.printerConfigAgent_printTestPagesWorkCompletedHandler);
                    this.printerConfigAgent.Dispose();
                }
                this.printerConfigAgent = null;
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        /// <summary>
        /// Exceptions from the update are written to the console and not rethrown; the caller hears
        /// of the result only through updatePrinterWorkCompletedEvent, raised with false for them.
        /// </summary>
        public void UpdatePrinter(PrinterConfigInstalledData printerConfigInstalledData)
        {
            if (this.printerConfigAgent != null)
            {
                try
                {
                    // The agent is torn down and rebuilt before each update, so the update runs on
                    // a fresh agent with freshly subscribed handlers. Because of the entry check,
                    // this happens only when an agent already exists.
                    this.ShutDown();
                    this.Initialize();
                    this.printerConfigAgent.UpdatePrinter(printerConfigInstalledData);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    // Failure is reported with printerRef -1 through the same handler the agent
                    // uses. It still reaches listeners only when updatePrinterWorkCompletedEvent
                    // has a subscriber.
                    this.printerConfigAgent_updatePrinterWorkCompletedHandler(this.printerConfigAgent, false, -1L);
                }
            }
        }

        public delegate void AddNewPrinterWorkCompletedEvent(object sender, bool addSuccess);

        public delegate void ConnectionFailedEvent(object sender, string message);

        /// <summary>
        /// Private delegate shapes matching AddPrinter and GetPrinterType, used only to hand those
        /// agent methods to ThrowableCallWrapper.WrapCall.
        /// </summary>
        private delegate void DelegateAddPrinter(string printerXML);

        private delegate void DelegateGetPrinterType(string printerType);

        public delegate void GetInstalledPrinterListWorkCompletedEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);

        public delegate void GetInstalledPrinterWorkCompletedEvent(object sender, PrinterConfigDataSets printerConfigDataSets);

        /// <summary>
        /// originalAlias carries the alias SetupDataSetForCopy read from the source printer before
        /// blanking it.
        /// </summary>
        public delegate void GetPrinterForCopyWorkCompletedEvent(object sender, PrinterConfigDataSets printerConfigDataSets, string originalAlias);

        public delegate void GetSupportedPrinterListWorkCompletedEvent(object sender, PrinterConfigSupportedData printerConfigSupportedData);

        public delegate void GetSupportedPrinterTypeWorkCompletedEvent(object sender, PrinterConfigDataSets printerConfigDataSets);

        public delegate void PrintTestWorkCompletedEvent(object sender, bool printSuccess);

        public delegate void RemoveInstalledPrinterWorkCompletedEvent(object sender, bool removeSuccess);

        /// <summary>
        /// printerRef is the value the agent reports; the failure path in UpdatePrinter sends -1.
        /// </summary>
        public delegate void UpdatePrinterWorkCompletedEvent(object sender, bool updateSuccess, long printerRef);
    }
}

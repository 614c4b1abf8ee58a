/*
 * Connects the printer configuration details view to its data model and to the host that owns this
 * controller. Initialize creates the model and starts a worker thread that wires the model's
 * completion events and initializes it. It then builds the container view under the component
 * container and subscribes to the view's user-action events. Each user action is either sent to
 * the model as a request or re-raised as one of this class's own events for the host, and each
 * model completion either loads data into the view or raises refresh. Two fields carry data from a
 * request to its later completion, and ShutDown waits for the worker thread, detaches every
 * handler, shuts down model and view, and disposes held data.
 */
#region Using References

using System;
using System.Reflection;
using System.Windows.Forms;
using ZenlaDex.Pacs.Data;
using System.Text;

#endregion

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Sits between a PrinterConfigDetailsContainer and a PrinterConfigDetailsModel: requests go
    /// out as model calls, and their results come back through the model completion events handled
    /// in the private methods below.
    /// </summary>
    public class PrinterConfigDetailsController: BaseConfigController
    {
        #region Constants

        /// <summary>
        /// Logger named after the declaring type, which is found through reflection when the type
        /// is initialized.
        /// </summary>
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        #region Delegates

        /// <summary>
        /// Signatures of the events raised to the host; every handler below passes on the sender it
        /// received from the view or model.
        /// </summary>
        public delegate void RefreshEvent(object sender);
        public delegate void UpdateNavigatorSelectionEvent(object sender, long printerAERef);
        public delegate void RemoveSelectedPrintersEvent(object sender, long[] printerAERefs);

        #endregion

        #region Events

        /// <summary>
        /// Raised with a printer reference by the edit handler and with -1 after a save; when no
        /// handler is attached, an edit loads the item here instead.
        /// </summary>
        public event UpdateNavigatorSelectionEvent updateNavigatorSelectionEvent;
        /// <summary>
        /// Raised after a remove or add completes, whatever its result flag, and when the view
        /// itself asks for a refresh.
        /// </summary>
        public event RefreshEvent refreshEvent;
        /// <summary>
        /// Hands the references chosen in the view's remove action to the host; this controller
        /// never calls a remove method on the model itself.
        /// </summary>
        public event RemoveSelectedPrintersEvent removeSelectedPrintersEvent;

        #endregion
        #region Private member variables
        /// <summary>
        /// Created on the calling thread in Initialize, but its completion events are wired and its
        /// Initialize runs on the worker thread.
        /// </summary>
        PrinterConfigDetailsModel printerConfigDetailsModel = null;
        PrinterConfigDetailsContainer printerConfigContainer = null;
        /// <summary>
        /// Built by the two list-completion handlers to feed the add wizard; reused by
        /// installed-list results, replaced by each supported-list result, disposed at ShutDown.
        /// </summary>
        PrinterConfigDataSets printerConfigDataSets=null;
        /// <summary>
        /// Installed list captured when an edit, copy or LoadItem request starts and handed to the
        /// view when the matching result arrives; cleared after a copy result and by LoadList.
        /// </summary>
        PrinterConfigInstalledData installedPrinterListForCopy = null;
        /// <summary>
        /// Kept so ShutDown can Join it before detaching the model events this thread wires.
        /// </summary>
        System.Threading.Thread modelInitializationThread = null;
        #endregion
        #region BaseConfigController Implementation

        /// <summary>
        /// Initialize the instance
        /// </summary>
        /// <returns>'true' on successful initialization else 'false'</returns>
        public override bool Initialize()
        {
            
                // The model must exist before the thread starts, because the thread body uses this
                // field straight away.
                printerConfigDetailsModel = new PrinterConfigDetailsModel();
            
                // The model's wiring and initialization run on their own thread, so the view is
                // created and Initialize returns without waiting for them.
                System.Threading.Thread dicomAETitlesImportBackgroundThread =
                    new System.Threading.Thread(new System.Threading.ThreadStart(
                                                    this.StartPrinterConfigDetailsModelInitializationThread));
                dicomAETitlesImportBackgroundThread.Name = "PrinterConfigDetailsModelInitializationThread";
                dicomAETitlesImportBackgroundThread.Start();
                modelInitializationThread = dicomAETitlesImportBackgroundThread;

                printerConfigContainer = new PrinterConfigDetailsContainer();
                printerConfigContainer.Parent = ComponentContainer;

                // On failure the method returns before any view event is subscribed; the worker
                // thread has already started and is stored, so ShutDown still joins it.
                if (!printerConfigContainer.Initialize())
                {
                    log.Error("Initialize(): initializing the printer config details container view failed");
                    return false;
                }
                // Each subscription here has a matching removal in ShutDown; a new view event
                // needs both.
                printerConfigContainer.listRemoveButtonEvent += new PrinterConfigDetailsContainer.ListRemoveButtonEvent(container_listRemovePrintersEvent);
                printerConfigContainer.newPrinterAddEvent += new PrinterConfigDetailsContainer.NewPrinterAddEvent(container_addNewPrinterEvent);
                printerConfigContainer.refreshEvent += new PrinterConfigDetailsContainer.RefreshEvent(container_refreshEvent);
                printerConfigContainer.listEditButtonEvent += new PrinterConfigDetailsContainer.ListEditButtonEvent(container_listEditEvent);
                printerConfigContainer.saveEditEvent += new PrinterConfigDetailsContainer.SaveEditEvent(container_saveEditEvent);
                printerConfigContainer.listAddButtonEvent += new PrinterConfigDetailsContainer.ListAddButtonEvent(printerConfigContainer_listAddButtonEvent);
                printerConfigContainer.getPrinterTypeDetailsRequestEvent += new PrinterConfigDetailsContainer.GetPrinterTypeDetailsRequestEvent(printerConfigContainer_getPrinterTypeDetailsRequestEvent);
                printerConfigContainer.listCopyButtonEvent += new PrinterConfigDetailsContainer.ListCopyButtonEvent(printerConfigContainer_listCopyButtonEvent);
                printerConfigContainer.printTestEvent += new PrinterConfigDetailsContainer.PrintTestEvent(printerConfigContainer_printTestEvent);
            
            return true;
        }

        /// <summary>
        /// Runs on the worker thread started in Initialize. The model's completion events are wired
        /// before the model's own Initialize runs, so results raised from then on reach their
        /// handlers here.
        /// </summary>
        private void StartPrinterConfigDetailsModelInitializationThread()
        {
            // Any handler added here must also be removed in the model block of ShutDown.
            printerConfigDetailsModel.getInstalledPrinterListWorkCompletedEvent += new PrinterConfigDetailsModel.GetInstalledPrinterListWorkCompletedEvent(printerConfigDetailsModel_getInstalledPrinterListWorkCompletedEvent);
            printerConfigDetailsModel.getSupportedPrinterListWorkCompletedEvent += new PrinterConfigDetailsModel.GetSupportedPrinterListWorkCompletedEvent(printerConfigDetailsModel_getSupportedPrinterListWorkCompletedEvent);
            printerConfigDetailsModel.removeInstalledPrinterWorkCompletedEvent += new PrinterConfigDetailsModel.RemoveInstalledPrinterWorkCompletedEvent(model_removedPrintersResult);
            printerConfigDetailsModel.getInstalledPrinterWorkCompletedEvent += new PrinterConfigDetailsModel.GetInstalledPrinterWorkCompletedEvent(model_getInstalledPrinterResult);
            printerConfigDetailsModel.addNewPrinterWorkCompletedEvent += new PrinterConfigDetailsModel.AddNewPrinterWorkCompletedEvent(model_addNewPrinterResult);
            printerConfigDetailsModel.updatePrinterWorkCompletedEvent += new PrinterConfigDetailsModel.UpdatePrinterWorkCompletedEvent(model_updatePrinterResult);
            printerConfigDetailsModel.getSupportedPrinterTypeWorkCompletedEvent += new PrinterConfigDetailsModel.GetSupportedPrinterTypeWorkCompletedEvent(printerConfigDetailsModel_getSupportedPrinterTypeWorkCompletedEvent);
            printerConfigDetailsModel.getPrinterForCopyWorkCompletedEvent += new PrinterConfigDetailsModel.GetPrinterForCopyWorkCompletedEvent(printerConfigDetailsModel_getPrinterForCopyWorkCompletedEvent);
            printerConfigDetailsModel.printTestWorkCompletedEvent += new PrinterConfigDetailsModel.PrintTestWorkCompletedEvent(printerConfigDetailsModel_printTestWorkCompletedEvent);

            printerConfigDetailsModel.Initialize();
        }
        /// <summary>
        /// Show component's view
        /// </summary>
        public override void ShowView()
        {
            // The container is null until Initialize creates it and again after ShutDown, so
            // showing and hiding do nothing then.
            if (printerConfigContainer != null)
            {
                printerConfigContainer.Show();
            }
        }

        /// <summary>
        /// Hide component's view
        /// </summary>
        public override void HideView()
        {
            if (printerConfigContainer != null)
            {
                printerConfigContainer.Hide();
            }
        }

        /// <summary>
        /// Update the printer name label
        /// </summary>
        /// <param name="printerName">printername</param>
        public void UpdatePrinterNameLabel(string printerName)
        {
            log.Debug("UpdatePrinterNameLabel(): updating printer name label '" + printerName + "'");

            // Unlike ShowView, this calls the container with no null check, so it is only valid
            // after Initialize has created the container.
            printerConfigContainer.UpdatePrinterLabel(printerName);
        }

        /// <summary>
        /// Update the printer name label modified flag
        /// </summary>
        /// <param name="modifiedFlag">'true' if list modified flag is to be shown else 'false'</param>
        public void UpdatePrinterNameLabelModified(bool modifiedFlag)
        {
            log.Debug("UpdatePrinterNameLabelModified(): updating printer name label modified flag");

            // Called with false after a successful update, so the marker clears once the saved
            // printer is reloaded.
            printerConfigContainer.UpdatePrinterLabelModified(modifiedFlag);
        }

        /// <summary>
        /// Display error
        /// </summary>
        /// <param name="message">errror message to display</param>
        public void DisplayError(string message)
        {
            // The view is shown after the message is set, so the error is displayed even if the
            // view had been hidden.
            printerConfigContainer.DisplayError(message);
            printerConfigContainer.Show();
        }

        /// <summary>
        /// Load display list
        /// </summary>
        /// <param name="printerConfigInstalledData">Installed printers data</param>
        public void LoadList(PrinterConfigInstalledData printerConfigInstalledData)
        {
           if (printerConfigContainer != null)
            {
               // A list captured by an earlier edit or copy request is dropped when fresh list
               // data is loaded.
               installedPrinterListForCopy = null;
                printerConfigContainer.LoadPrinterListData(printerConfigInstalledData);
            }
        }

        /// <summary>
        /// Load app entity config item
        /// </summary>
        /// <param name="printerAERef">application entity's reference number</param>
        public void LoadItem(long printerAERef)
        {
            // The list handed to the edit view comes from PrinterListPageView.pciData, replacing
            // any list stored by container_listEditEvent just before this call.
            installedPrinterListForCopy = PrinterListPageView.pciData;
            // A reference of 99 requests the whole installed list instead of one printer; that
            // result goes to the installed-list handler, which loads the add-printer data rather
            // than edit data.
            if (printerAERef == 99)
            {
                printerConfigDetailsModel.GetInstalledPrinterList();
                return;
            }   
            // The copy handler passes true for this flag; here it is false, and the printer's data
            // returns through a model completion event.
            printerConfigDetailsModel.GetInstalledPrinter(printerAERef, false);
       
        }

        /// <summary>
        /// Shut down component
        /// </summary>
        public override void ShutDown()
        {
            // Any exception during teardown goes to ConfigAreaHelper.HandleShutDownException
            // instead of propagating; steps after the failing one are then skipped.
            try
            {
                // The model initialization thread is waited for first, so its wiring and the
                // model's own initialization have finished before anything is detached.
                if (modelInitializationThread != null)
                {
                    modelInitializationThread.Join();
                    modelInitializationThread = null;
                }

                if (printerConfigContainer != null)
                {
                    // Removing with a new delegate instance works because delegates compare equal
                    // by target and method.
                    printerConfigContainer.listRemoveButtonEvent -= new PrinterConfigDetailsContainer.ListRemoveButtonEvent(container_listRemovePrintersEvent);
                    printerConfigContainer.newPrinterAddEvent -= new PrinterConfigDetailsContainer.NewPrinterAddEvent(container_addNewPrinterEvent);
                    printerConfigContainer.refreshEvent -= new PrinterConfigDetailsContainer.RefreshEvent(container_refreshEvent);
                    printerConfigContainer.listEditButtonEvent -= new PrinterConfigDetailsContainer.ListEditButtonEvent(container_listEditEvent);
                    printerConfigContainer.saveEditEvent -= new PrinterConfigDetailsContainer.SaveEditEvent(container_saveEditEvent);
                    printerConfigContainer.listAddButtonEvent -= new PrinterConfigDetailsContainer.ListAddButtonEvent(printerConfigContainer_listAddButtonEvent);
                    printerConfigContainer.getPrinterTypeDetailsRequestEvent -= new PrinterConfigDetailsContainer.GetPrinterTypeDetailsRequestEvent(printerConfigContainer_getPrinterTypeDetailsRequestEvent);
                    printerConfigContainer.listCopyButtonEvent -= new PrinterConfigDetailsContainer.ListCopyButtonEvent(printerConfigContainer_listCopyButtonEvent);
                    printerConfigContainer.printTestEvent -= new PrinterConfigDetailsContainer.PrintTestEvent(printerConfigContainer_printTestEvent);
                }

                if (printerConfigDetailsModel != null)
                {
                    printerConfigDetailsModel.getInstalledPrinterListWorkCompletedEvent -= new PrinterConfigDetailsModel.GetInstalledPrinterListWorkCompletedEvent(printerConfigDetailsModel_getInstalledPrinterListWorkCompletedEvent);
                    printerConfigDetailsModel.getSupportedPrinterListWorkCompletedEvent -= new PrinterConfigDetailsModel.GetSupportedPrinterListWorkCompletedEvent(printerConfigDetailsModel_getSupportedPrinterListWorkCompletedEvent);
                    printerConfigDetailsModel.removeInstalledPrinterWorkCompletedEvent -= new PrinterConfigDetailsModel.RemoveInstalledPrinterWorkCompletedEvent(model_removedPrintersResult);
                    printerConfigDetailsModel.getInstalledPrinterWorkCompletedEvent -= new PrinterConfigDetailsModel.GetInstalledPrinterWorkCompletedEvent(model_getInstalledPrinterResult);
                    printerConfigDetailsModel.addNewPrinterWorkCompletedEvent -= new PrinterConfigDetailsModel.AddNewPrinterWorkCompletedEvent(model_addNewPrinterResult);
                    printerConfigDetailsModel.updatePrinterWorkCompletedEvent -= new PrinterConfigDetailsModel.UpdatePrinterWorkCompletedEvent(model_updatePrinterResult);
                    printerConfigDetailsModel.getSupportedPrinterTypeWorkCompletedEvent -= new PrinterConfigDetailsModel.GetSupportedPrinterTypeWorkCompletedEvent(printerConfigDetailsModel_getSupportedPrinterTypeWorkCompletedEvent);
                    printerConfigDetailsModel.getPrinterForCopyWorkCompletedEvent -= new PrinterConfigDetailsModel.GetPrinterForCopyWorkCompletedEvent(printerConfigDetailsModel_getPrinterForCopyWorkCompletedEvent);
                    printerConfigDetailsModel.printTestWorkCompletedEvent -= new PrinterConfigDetailsModel.PrintTestWorkCompletedEvent(printerConfigDetailsModel_printTestWorkCompletedEvent); 
                }
                

                // With its handlers already detached, completions raised while the model shuts
                // down no longer reach this controller or the view.
                if (printerConfigDetailsModel != null)
                {
                    printerConfigDetailsModel.ShutDown();
                }

                if (printerConfigContainer != null)
                {
                    printerConfigContainer.ShutDown();
                }

                // Disposed here because this controller builds the object in its list handlers.
                if (printerConfigDataSets != null)
                {
                    printerConfigDataSets.Dispose();
                }

                // When LoadItem set this field it refers to the same object as
                // PrinterListPageView.pciData, so that object is disposed as well.
                if (installedPrinterListForCopy != null)
                {
                    installedPrinterListForCopy.Dispose();
                }

                // Nulling the fields makes the null checks in ShowView, HideView and the handlers
                // treat the controller as shut down.
                printerConfigDetailsModel = null;
                printerConfigContainer = null;
                printerConfigDataSets = null;
                installedPrinterListForCopy=null;

                // The base class is shut down only after this controller's own teardown.
                base.ShutDown();
            }
            catch (Exception exception)
            {
                ConfigAreaHelper.HandleShutDownException(exception);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The removal is not started from here; the host receives the references and drives it.
        /// </summary>
        private void container_listRemovePrintersEvent(object sender, long[] printerAERefs)
        {
            if (removeSelectedPrintersEvent != null)
            {
                removeSelectedPrintersEvent(sender, printerAERefs);
            }
        }

        /// <summary>
        /// removeResult is not checked; the host is asked to refresh whether or not the removal
        /// succeeded.
        /// </summary>
        private void model_removedPrintersResult(object sender, bool removeResult)
        {
            if (refreshEvent != null)
            {
                refreshEvent(sender);
            }
        }

        private void model_getInstalledPrinterResult(object sender, PrinterConfigDataSets thePrinterConfigDataSets)
        {
              // Pairs the printer's data with the list captured when the request started; unlike
              // after a copy result, the list is kept.
              printerConfigContainer.LoadPrinterEditData(thePrinterConfigDataSets,installedPrinterListForCopy);          
               
        }

        /// <summary>
        /// As with removal, addResult is ignored and refresh is raised either way.
        /// </summary>
        private void model_addNewPrinterResult(object sender, bool addResult)
        {
            if (refreshEvent != null)
            {
                refreshEvent(sender);
            }
        }

        /// <summary>
        /// On failure nothing happens and the modified marker stays set; on success the printer is
        /// reloaded through LoadItem, which captures the list from PrinterListPageView.pciData
        /// again.
        /// </summary>
        private void model_updatePrinterResult(object sender, bool updateResult, long printerRef)
        {
            if (updateResult)
            {
                UpdatePrinterNameLabelModified(false);
                LoadItem(printerRef);
            }
        }
        private void container_addNewPrinterEvent(object sender, string newPrinterXML)
        {
            // After ShutDown the model is null and the request is dropped.
            if (printerConfigDetailsModel != null)
            {
                printerConfigDetailsModel.AddNewPrinter(newPrinterXML);
            }
        }
        /// <summary>
        /// With a host subscribed, loading the item is left to the host; without one, the item is
        /// loaded directly, and LoadItem then replaces the list stored here with
        /// PrinterListPageView.pciData.
        /// </summary>
        private void container_listEditEvent(object sender, long printerAERef,PrinterConfigInstalledData installedPrinterList)
        {
            installedPrinterListForCopy = installedPrinterList;
            if (updateNavigatorSelectionEvent != null)
            {
                updateNavigatorSelectionEvent(sender, printerAERef);
            }
            else
            {
                LoadItem(printerAERef);
            }
        }

        private void container_refreshEvent(object sender)
        {
            if (refreshEvent != null)
            {
                refreshEvent(sender);
            }
        }

        /// <summary>
        /// Sends the edited data to the model and raises navigator selection with -1 straight away,
        /// without waiting for the update result that arrives in model_updatePrinterResult.
        /// </summary>
        private void container_saveEditEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            if (printerConfigDetailsModel != null)
            {
                printerConfigDetailsModel.UpdatePrinter(printerConfigInstalledData);
                if (updateNavigatorSelectionEvent != null)
                {
                    updateNavigatorSelectionEvent(sender, -1);
                }

            }
        }  

        /// <summary>
        /// Shows the add wizard first, then requests the supported and the installed lists; the two
        /// list handlers below combine their results in printerConfigDataSets.
        /// </summary>
        private void printerConfigContainer_listAddButtonEvent(object sender)
        {
            if (printerConfigDetailsModel != null)
            {
                printerConfigContainer.LoadAddWizardView();
                printerConfigDetailsModel.GetSupportedPrinterList();
                printerConfigDetailsModel.GetInstalledPrinterList();
            }
        }
        /// <summary>
        /// Forwards the chosen type and the new printer's data; the model's answer arrives in the
        /// next handler and goes to LoadSupportedPrinterData.
        /// </summary>
        private void printerConfigContainer_getPrinterTypeDetailsRequestEvent(object sender, string printerType, PrinterConfigInstalledData newPrinterInstalledConfigData)
        {
            if (printerConfigDetailsModel != null)
            {
                printerConfigDetailsModel.GetSupportedPrinter(printerType, newPrinterInstalledConfigData);
            }
        }
        private void printerConfigDetailsModel_getSupportedPrinterTypeWorkCompletedEvent(object sender, Pacs.Data.PrinterConfigDataSets thePrinterConfigDataSets)
        {
            printerConfigContainer.LoadSupportedPrinterData(thePrinterConfigDataSets);
        }
        /// <summary>
        /// The list is stored before the request so the copy result handler can pass it to the
        /// view; this request passes true where LoadItem passes false.
        /// </summary>
        private void printerConfigContainer_listCopyButtonEvent(object sender, long printerAERef, PrinterConfigInstalledData installedPrinterList)
        {
            installedPrinterListForCopy = installedPrinterList;
            if (printerConfigDetailsModel != null)
            {
                
               printerConfigDetailsModel.GetInstalledPrinter(printerAERef, true);
                
               
            }
        }
        private void printerConfigDetailsModel_getInstalledPrinterListWorkCompletedEvent(object sender, Pacs.Data.PrinterConfigInstalledData printerConfigInstalledData)
        {

            log.Debug("printerConfigDetailsModel_getInstalledPrinterListWorkCompletedEvent(): Obtained Data, Loading PrinterConfigContainer.");
            // Existing data sets are reused, so a supported entity set by the other list handler
            // is kept, while the installed entity is replaced on every result. Only this handler
            // passes the data sets to the view, so the supported list reaches the wizard only if
            // its handler ran first.
            if (printerConfigDataSets == null)
            {
                printerConfigDataSets = new PrinterConfigDataSets();
            }
            printerConfigDataSets.PrinterConfigInstalledEntity=new PrinterConfigInstalledEntity();
            printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData=new PrinterConfigInstalledData();
            printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;
            printerConfigContainer.LoadNewPrinterAddData(printerConfigDataSets);
           
        }
        private void printerConfigDetailsModel_getSupportedPrinterListWorkCompletedEvent(object sender, Pacs.Data.PrinterConfigSupportedData printerConfigSupportedData)
        {
            log.Debug("printerConfigDetailsModel_getSupportedPrinterListWorkCompletedEvent(): Obtained Data, Loading PrinterConfigContainer.");
            // A new PrinterConfigDataSets replaces any earlier one and drops an installed entity
            // already stored; this data is only held here and reaches the view when the next
            // installed-list result loads it.
            printerConfigDataSets = new PrinterConfigDataSets();
            printerConfigDataSets.PrinterConfigSupportedEntity=new PrinterConfigSupportedEntity();
            printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData=new PrinterConfigSupportedData();
            printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData = printerConfigSupportedData;
            
        }
        private void printerConfigDetailsModel_getPrinterForCopyWorkCompletedEvent(object sender, Pacs.Data.PrinterConfigDataSets thePrinterConfigDataSets,string originalAlias)
        {
            // The captured list is used once and then cleared, so each copy request must capture
            // its own list.
            printerConfigContainer.LoadCopyPrinterAddData(thePrinterConfigDataSets, originalAlias, installedPrinterListForCopy);
            installedPrinterListForCopy = null;
        }
        private void printerConfigContainer_printTestEvent(object sender, long printerAeRef, string filmSize)
        {
            if (printerConfigDetailsModel != null)
            {
                // filmSize is passed on unchanged; the model reports success or failure through
                // the handler below.
                printerConfigDetailsModel.PrintTestPages(printerAeRef, filmSize);
            }
        }
        private void printerConfigDetailsModel_printTestWorkCompletedEvent(object sender, bool printSuccess)
        {
            if (printerConfigContainer != null)
            {
                // Only a failure is shown, with text looked up by resource key; a successful test
                // print produces no message here.
                if (!printSuccess)
                {
                    printerConfigContainer.DisplayErrorMsg(LanguageResources.LR.GetString("LR_PRINT_TEST_FAILED"));
                }
            }
        }
        #endregion
    }
}

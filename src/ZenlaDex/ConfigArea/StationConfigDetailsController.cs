/*
 * Drives the station configuration details pane. Initialize builds one StationConfigAgent, a
 * details model on it and a details view placed in ComponentContainer, plus a no-configuration
 * model and view that ShowNoConfigurationView swaps in and out of that same container. Changes to
 * the model's modified flag flow back to the station label and on to
 * detailsModelModifiedFlagChanged subscribers, and the view's leaving and log-file events are
 * raised again to outside listeners. Loading, validating, saving, discarding and clearing an item
 * are forwarded to the model and view; saving the workstation's own station can also fire
 * log-level application events. ShutDown saves valid pending changes before tearing everything
 * down.
 */
using System;
using System.ComponentModel;
using System.Text;
using ZenlaDex.Framework;
using log4net;
using Model = ZenlaDex.ConfigArea.ServiceAgents;
using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{
    public class StationConfigDetailsController : BaseConfigController
    {
        #region Event Handler Declarations

        /// <summary>
        /// Handlers receive the details model as sender together with its new modified flag.
        /// </summary>
        public delegate void DetailsModelModifiedFlagChanged(object sender, bool modifiedFlag);

        #endregion

        #region Events

        /// <summary>
        /// Raised with this controller as sender and null event args whenever the details view
        /// raises its own OnViewLogFiles.
        /// </summary>
        public event EventHandler OnViewLogFiles;
        /// <summary>
        /// This is an event that is called when the modified flag within the StationConfigDetailsModel class 
        /// has changed.  This allows the detail modules (or whatever controller code that has 
        /// subscribed to the event).
        /// </summary>
        public event DetailsModelModifiedFlagChanged detailsModelModifiedFlagChanged;

        /// <summary>
        /// This is an event that is called when the modified flag within the StationConfigDetailsModel class 
        /// has changed and the Station Configuation controller needs to perform a validate and save operation.
        /// </summary>
        public event CancelEventHandler ValidateAndSaveRequired;

        #endregion

        #region Contructor

        public StationConfigDetailsController()
        {
        }

        #endregion

        #region Properties

        public NodeItemArgs.ENodeItemType NodeItemType
        {
            get
            {
                return nodeItemType; 
            }
            set
            {
                nodeItemType = value;
                // The view is null until Initialize runs, so setting this property earlier throws
                // a NullReferenceException.
                stationConfigDetailsView.NodeItemType = nodeItemType;
            }
        }

        public bool Standalone
        {
            get
            {
                return standalone;
            }
            set
            {
                // This value is copied to the view only inside Initialize, so a change made after
                // Initialize does not reach the view.
                standalone = value;
            }
        }

        #endregion
        
        #region Public Methods

        public override bool Initialize()
        {
            // This one agent backs the details model; the no-configuration model creates its own
            // agent.
            ServiceAgents.StationConfigAgent stationConfigAgent = new ServiceAgents.StationConfigAgent();
            stationConfigAgent.Initialize();

            stationConfigDetailsModel = new StationConfigDetailsModel(stationConfigAgent);
            // The handler is subscribed before the model's Initialize runs, so any flag change
            // raised during initialization is already forwarded.
            stationConfigDetailsModel.modifiedFlagChangedEvent += new StationConfigDetailsModel.ModifiedFlagChangedEvent(stationConfigDetailsModel_modifiedFlagChangedEvent);
            stationConfigDetailsModel.Initialize();

            stationConfigDetailsView = new StationConfigDetailsView(stationConfigDetailsModel);
            stationConfigDetailsView.Standalone = standalone;
            stationConfigDetailsView.LeavingXPander += new CancelEventHandler(stationConfigDetailsView_LeavingXPander);
            stationConfigDetailsView.OnViewLogFiles +=new EventHandler(stationConfigDetailsView_OnViewLogFiles);
            stationConfigDetailsView.Parent = ComponentContainer;
                     
            if (!stationConfigDetailsView.Initialize())
            {
                log.Error("Initialize: initializing the station config details view failed");
                return false;
            }

            // A failure at any step returns false with the earlier objects already built.
            // callWrapper is assigned only when every step succeeds, which is why ShutDown falls
            // back to a fresh wrapper.
            noConfigurationModel = new NoConfigurationModel();
            if (!noConfigurationModel.Initialize())
            {
                log.Error("Initialize: initializing the no configuration model failed");
                return false;
            }
            noConfigurationView = new NoConfigurationView(noConfigurationModel);
            if (!noConfigurationView.Initialize())
            {
                log.Error("Initialize: initializing the no configuration view failed");
                return false;
            }
            callWrapper = new ThrowableCallWrapper();
            return true;
        }

        private void stationConfigDetailsView_OnViewLogFiles(object sender, EventArgs e)
        {
            if (OnViewLogFiles != null )
            {
                OnViewLogFiles(this, null);
            }      
        }

        public override void ShutDown()
        {
            try
            {
                try
                {
                    // Validate returns true when nothing was modified, so SaveItem still runs in
                    // that case; it saves without firing application events. When validation
                    // fails, only the dialog is shown and the changes are not saved.
                    if (Validate())
                        SaveItem();
                    else
                    {
                        GenericDialog.Show(
                            null,
                            ZenlaDex.LanguageResources.LR.GetString("LR_MODEL_VALIDATION_ERROR_NON_RECOVERABLE_GUI_MESSAGE"),
                            ZenlaDex.LanguageResources.LR.GetString("LR_INVALID_FIELD_ENTRY"),
                            GenericDialog.GenericDialogButtons.OK,
                            GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico"));
                    }
                }
                catch (ServiceAgentException sae)
                {
                    // A communication failure during the save is wrapped and reported, and
                    // teardown then continues below.
                    ModelExceptionFactory mef = new ModelExceptionFactory();
                    ModelException me = mef.Create(ZenlaDex.LanguageResources.LR.GetString("LR_MODEL_COMMUNICATION_ERROR_NON_RECOVERABLE_GUI_MESSAGE"),
                        new InvalidOperationException("Communications error prevented Stations from saving", sae), "ShutDown: ");
                    (callWrapper ?? new ThrowableCallWrapper()).HandleClientException(me);
                }

                if (stationConfigDetailsModel != null)
                {
                    stationConfigDetailsModel.modifiedFlagChangedEvent -= new StationConfigDetailsModel.ModifiedFlagChangedEvent(stationConfigDetailsModel_modifiedFlagChangedEvent);
                }
                if (stationConfigDetailsView != null)
                {
                    stationConfigDetailsView.LeavingXPander -= new CancelEventHandler(stationConfigDetailsView_LeavingXPander);
                }
                if (stationConfigDetailsView != null)
                {
                    stationConfigDetailsView.ShutDown();
                }
                if (stationConfigDetailsModel != null)
                {
                    stationConfigDetailsModel.ShutDown();
                }

                // Setting these events to null drops every outside subscriber, so none of them is
                // called after shutdown.
                this.detailsModelModifiedFlagChanged = null;

                this.OnViewLogFiles = null;
            
                base.ShutDown();
            }
            catch (Exception ex)
            {
                // An exception from any earlier step skips the steps after it and is handed to
                // this helper instead.
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        public override void ShowView()
        {
            if (stationConfigDetailsView != null)
            {
                stationConfigDetailsView.Show();
            }
        }

        public override void HideView()
        {
            if (stationConfigDetailsView != null)
            {
                stationConfigDetailsView.Hide();
            }
        }

        public void GetActiveXPanderTabName(out string xPanderName, out string tabName)
        {
            stationConfigDetailsView.GetActiveXPanderTabName(out xPanderName, out tabName);
        }
       
        public void SelectXPanderTab(string xPanderName, string tabPageName)
        {
            stationConfigDetailsView.SelectXPanderTab(xPanderName, tabPageName);
        }

        public void ShowNoConfigurationView(bool direction)
        {
            // With true, the no-configuration view takes the container and its grid is refreshed;
            // with false, the details view takes it back. The outgoing view is detached first, so
            // only one of the two sits in the container at a time.
            if (direction)
            {
                stationConfigDetailsView.Parent = null;
                noConfigurationView.Parent = ComponentContainer;
                noConfigurationView.RefreshGrid();
            }
            else
            {
                noConfigurationView.Parent = null;
                stationConfigDetailsView.Parent = ComponentContainer;
            }
        }

        public void UpdateStationNameLabel(string stationName)
        {
            stationConfigDetailsView.UpdateStationLabel(stationName);
        }

        public void ReloadTab()
        {
            stationConfigDetailsView.ReloadTab();
        }

        public void UpdateStationNameLabelModified(bool modifiedFlag)
        {
            stationConfigDetailsView.UpdateStationLabelModified(modifiedFlag);
        }

        public bool LoadItem(ZenlaDex.User.Data.StationEntity stationEntity)
        {
            // Stale error markers are cleared first. The entity is set on the model before
            // DisplayStation runs, and DisplayStation looks it up by DataSrcName.
            // ToggleConfigurableItems runs whatever DisplayStation returns, and the method returns
            // DisplayStation's result.
            stationConfigDetailsView.ResetErrorProviders();
            stationConfigDetailsModel.CurrentStationEntity = stationEntity;
            bool retVal = stationConfigDetailsView.DisplayStation(stationEntity.DataSrcName);
            stationConfigDetailsView.ToggleConfigurableItems(stationEntity);
            return retVal;
        }

        public bool SaveItem(ref string savedNodeID)
        {
            // This public save can fire log-level application events, unlike the private SaveItem
            // used by ShutDown.
            return SaveItemCommon(ref savedNodeID, true);
        }

        public bool Validate()
        {
            // An unmodified model counts as valid without consulting the view; otherwise
            // view.Validate and then view.IsValid must both pass.
            if (!stationConfigDetailsModel.IsModified)
            {
                return true;
            }

            bool generalValidateSuccessful = stationConfigDetailsView.Validate();
            if (!generalValidateSuccessful)
            {
                return false;
            }

            if (!stationConfigDetailsView.IsValid())
            {
                return false;
            }

            return true;
        }

        public void SelectInvalidTab()
        {
            stationConfigDetailsView.SelectInvalidTab();
        }

        public void RejectAllChanges()
        {
            stationConfigDetailsView.ResetErrorProviders();
            stationConfigDetailsModel.ReloadItem();
        }

        public override void DiscardChanges()
        {
            // The flag is set around the reload, and because the catch takes every Exception, it
            // is reset even when LoadItem fails. Such a failure is only logged at debug level.
            stationConfigDetailsModel.IsDiscardingChanges = true;

            try
            {
                stationConfigDetailsModel.LoadItem();
            }
            catch (Exception ex)
            {
                // There was no data to reload.
                log.DebugFormat("{0} There was no data to reload. {1}", "DiscardChanges:", ex);
            }

            stationConfigDetailsModel.IsDiscardingChanges = false;
        }

        public bool ClearItem(ref string clearedNodeID)
        {
            return stationConfigDetailsModel.ClearItem(ref clearedNodeID);
        }

        public bool ClearItem(ZenlaDex.User.Data.StationEntity stationEntity)
        {
            return stationConfigDetailsModel.ClearItem(stationEntity);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The view's pending edit is ended before the model saves. The method returns the model's
        /// result; events can fire only after a successful save and only when fireApplicationEvent
        /// is true.
        /// </summary>
        private bool SaveItemCommon(ref string savedNodeID, bool fireApplicationEvent)
        {
            stationConfigDetailsView.EndCurrentEdit();

            bool itemSaved = stationConfigDetailsModel.SaveItem(ref savedNodeID);

            if (itemSaved)
            {
                if (fireApplicationEvent)
                {
                    // Events fire only when a current application configuration exists and the
                    // saved node is this workstation's own station (NodeID equals StationDN). Each
                    // of the two log levels is sent only if it changed; the image viewer level is
                    // converted first, while the timing level is passed as it is.
                    if (ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current != null &&
                        stationConfigDetailsModel.NodeID == ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.StationDN)
                    {
                        if (stationConfigDetailsModel.ImageViewerLogLeveChanged())
                        {
                            FireApplicationEvent(
                                this,
                                new LogLevelEventArgs(
                                LogLevelEventArgs.LogFileEnum.mtkJPIP,
                                Utilities.ConvertMtkLogLevel(stationConfigDetailsModel.ImageViewerLogLevel)));
                        }
                        if (stationConfigDetailsModel.TimingLogLeveChanged())
                        {
                            FireApplicationEvent(
                                this,
                                new LogLevelEventArgs(
                                LogLevelEventArgs.LogFileEnum.dajilog,
                                stationConfigDetailsModel.TimingLogLevel));
                        }
                    }
                }  // end fire application event: 
                
                return true;
            }
            return false;
        }

        private void SaveItem()
        {
            // The saved node ID is not needed here, so a throwaway string takes it.
            string clearedNodeID = "";            
            SaveItemCommon(ref clearedNodeID, false);
        }

        private void stationConfigDetailsModel_modifiedFlagChangedEvent(object sender, bool statusFlag)
        {
            // The label is updated only once the view exists; subscribers then receive the model
            // as sender, not this controller.
            if (stationConfigDetailsView != null)
            {
                UpdateStationNameLabelModified(statusFlag);
            }

            if (detailsModelModifiedFlagChanged != null)
            {
                detailsModelModifiedFlagChanged(sender, statusFlag);
            }
        }

        private void stationConfigDetailsView_LeavingXPander(object sender, CancelEventArgs e)
        {
            if (ValidateAndSaveRequired != null)
            {
                // The same CancelEventArgs is passed on, so a subscriber that sets Cancel controls
                // whether the view lets the user leave.
                ValidateAndSaveRequired(this, e);
            }
        }
        #endregion


        #region Private Data Members

        private StationConfigDetailsModel stationConfigDetailsModel = null;
        private StationConfigDetailsView stationConfigDetailsView = null;

        private NoConfigurationModel noConfigurationModel = null;
        private NoConfigurationView noConfigurationView = null;

        /// <summary>
        /// Null until Initialize succeeds.
        /// </summary>
        private ThrowableCallWrapper callWrapper;

        private NodeItemArgs.ENodeItemType nodeItemType;

        private bool standalone;

		#endregion

        #region Logging

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.StationConfigDetailsController");

        #endregion

    }
}
